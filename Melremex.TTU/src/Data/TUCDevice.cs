/*
 * Implements the shared device logic for controllers that carry hardware points and IMC child
 * devices. It turns reference URIs into display names and back, lists point URIs, builds
 * child-device entries and re-commissions points after a units change. The main path is
 * SavePointWithNewUnits: it loads points by type and captures out-of-service analog values in the
 * old units. It then switches units, saves the points, and sends points, locks, hardware and IMC
 * configuration through SendConfigurationToDevice. Finally it writes back the captured values and
 * rebuilds priority arrays in the new units. Names built by GetDeviceSpecificReferenceName and
 * GetReferenceName, such as "XM.70.3.…" or "AO1/UI09", are parsed back into IMC device URIs by
 * ConvertUri, so these formats must stay in step; hardware points and XM70 support are created or
 * read on first use and cached in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Functions;
using Functions.Utilities;
using Melremex.TracerTU.Logger;
using Melremex.TTU.Helper;
using Melremex.TTU.TTUFramework;
using Melremex.TTU.TTUFramework.Interface;
using OPSupport;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TMetadata;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines a class for T-Series Controller based devices.
    /// </summary>
    internal abstract class TUCDevice : TPointDevice, IUCDevice, IFirmwareInfo
    {
        /// <summary>
        /// Backing store for HardwarePointsImpl; null until the first read, when the getter creates
        /// a THwPoints bound to this device.
        /// </summary>
        private THwPoints m_hwPoints = null;
        /// <summary>
        /// Cached result of GetXM70SupportStatus; null means the device has not been asked yet.
        /// </summary>
        private bool? m_supportXM70 = null;
        /// <summary>
        /// Returned by IsWCICommUp; starts false and is only ever assigned true, inside that
        /// getter.
        /// </summary>
        private bool m_wciCommStatus = false;
        /// <summary>
        /// Prefixes placed before IMC reference names by GetDeviceSpecificReferenceName; XM is also
        /// the fallback prefix and the test ConvertUri uses to decide whether a reference name
        /// belongs to an IMC device.
        /// </summary>
        private const string XM_30 = "XM.30";
        private const string XM_32 = "XM.32";
        private const string XM_70 = "XM.70";
        private const string XM = "XM";

        /// <summary>
        /// Gets the termination type of the binary output with the given index.
        /// </summary>
        /// <param name="a_pointIndex">Index of the binary output.</param>
        /// <returns>The termination type text.</returns>
        protected internal abstract string GetBOTerminationType(int a_pointIndex);

        /// <summary>
        /// Sends the point configuration, locks, hardware and IMC configuration to device.
        /// </summary>
        /// <param name="a_BgWorker">Reference of the background worker thread.</param>
        /// <param name="a_DoArgs">Event argument while processing the point configuration.</param>
        /// <param name="l_PointUriList">List of point uri's for sending point configuration to device</param>
        /// <returns></returns>
        internal TStatus SendConfigurationToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, List<string> l_PointUriList)
        {
             // Send Points
            TStatus l_Status = AppConfig.SendPointConfigToDeviceWithoutLocks(a_BgWorker, a_DoArgs, l_PointUriList);
            // Each step runs only when every earlier step returned OK, so the caller gets the
            // status of the first step that failed and none of the later parts are sent.
            if (l_Status.Equals(TStatus.OK))
            {
                // Send Locks
                l_Status = AppConfig.SendConfigLocksToDevice(a_BgWorker, a_DoArgs);
            }
            if (l_Status.Equals(TStatus.OK))
            {
                l_Status = SendHardwareConfigToDevice(a_BgWorker, a_DoArgs);
            }
            if (l_Status.Equals(TStatus.OK))
            {
                // IMC configuration goes last, after hardware; with all four steps OK the result
                // is TStatus.OK.
                l_Status = SendIMCConfigToDevice(a_BgWorker, a_DoArgs);
            }
            return l_Status;
        }

        /// <summary>
        /// Updates the point priority with new units.
        /// </summary>
        /// <param name="a_Bgworker">Reference of the background worker thread.</param>
        /// <param name="a_DoEventArgs">Event argument while updating point priority.</param>
        private bool UpdatePointPriorityWithNewUnits(BackgroundWorker a_Bgworker, DoWorkEventArgs a_DoEventArgs)
        {
            // Progress runs from 82 to 85 inside this method, continuing the sequence
            // SavePointWithNewUnits reaches at 80 before calling it.
            UpdateProgress(a_Bgworker, 82);
            // Selects analog inputs and analog outputs whose dimensionality is above zero and not
            // 20. The query is deferred, so each foreach below re-evaluates it against
            // Points.PointList.
            var l_AIAOPoints = from l_point in Points.PointList
                               where ((l_point.PointStatusInfo.PointType.Equals(TPointType.Analog)
                               || l_point.PointStatusInfo.PointType.Equals(TPointType.OutputAnalog))
                               && (((IAnalogPointBaseLight)l_point.PointBaseLight).Dimensionality > 0
                               && ((IAnalogPointBaseLight)l_point.PointBaseLight).Dimensionality != 20))
                               select new
                               {
                                   // Child URIs are formed by appending names to the point URI;
                                   // the three read URIs end with '/', the command URI does not.
                                   Point = l_point,
                                   ActivePriorityUri = l_point.PointStatusInfo.PointUri + "activePriority" + "/",
                                   PriorityOwners = l_point.PointStatusInfo.PointUri + "priorityOwners" + "/",
                                   ControlTimeRemainingUri = l_point.PointStatusInfo.PointUri + "controlTimeRemaining" + "/",
                                   CommandUri = l_point.PointStatusInfo.PointUri + "command"
                               };

            // One batch read gathers three children for every selected point, so the loop below
            // can look each value up by URI without another round trip.
            AppObjectRead l_AppObjectRead = new AppObjectRead();
            l_AppObjectRead.ServerAddress = ConnectionInfo.Address;
            l_AppObjectRead._DeviceType = DeviceType;

            foreach (var item in l_AIAOPoints)
            {
                l_AppObjectRead.AddObject(item.ActivePriorityUri);
                l_AppObjectRead.AddObject(item.PriorityOwners);
                l_AppObjectRead.AddObject(item.ControlTimeRemainingUri);
            }
            UpdateProgress(a_Bgworker, 83);
            l_AppObjectRead.Read(a_Bgworker, a_DoEventArgs);
            UpdateProgress(a_Bgworker, 84);
            // Collects one command per priority-array slot of every overridden point and sends
            // them all in a single Execute call.
            AppCompositeCommand l_priorityArrayUpdateCommmand = new AppCompositeCommand();
            l_priorityArrayUpdateCommmand.ServerAddress = ConnectionInfo.Address;
            // Maps each point's priorityArray URI to its point so the array can be re-read and
            // stored once the commands succeed; the many slots of one point all write the same
            // key.
            Dictionary<string, IPointBase> l_PriorityArrayUriPointBaseMap = new Dictionary<string, IPointBase>();

            foreach (var item in l_AIAOPoints)
            {
                IPointBaseLight l_pointBaseLight = item.Point.PointBaseLight;
                // Only overrideable points whose active priority reads above zero are rewritten;
                // the cast expects activePriority to come back as an int value.
                if (l_pointBaseLight is IPointOverrideable && ((int)l_AppObjectRead.GetObjectSmartValue(item.ActivePriorityUri).GetValue()) > 0)
                {
                    // Get Build Priority Array
                    TPointOverride l_pointOverrideInfo = (TPointOverride)((IPointOverrideable)l_pointBaseLight).OverrideInfo;
                    TSmartValue l_tSmartValue_ControlTimeRemaining = l_AppObjectRead.GetObjectSmartValue(item.ControlTimeRemainingUri);
                    TSmartValue l_tSmartValue_PriorityOwners = l_AppObjectRead.GetObjectSmartValue(item.PriorityOwners);
                    // For every slot held in the override info, a realCommand_v1 value is filled
                    // with value, priority, user and, when the contract has it, overrideTime.
                    foreach (var PPAPair in l_pointOverrideInfo.PriorityArray)
                    {
                        TSmartValue l_SaveCommand = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:realCommand_v1/");
                        TSmartValue l_SingleSmartContract = TConnectionManager.UniqueInstance.CreateSmartValue("obix:real");
                        // The stored local-control value for this priority is converted with
                        // GetValueForDevice and the point's dimensionality before it becomes the
                        // command value.
                        double l_PriorityArrayDeviceValue = l_pointOverrideInfo.PriorityArrayLocalControl[PPAPair.Key];
                        double l_PriorityArrayDisplayValue = TUnitsHelper.GetValueForDevice(((IAnalogPointBaseLight)l_pointBaseLight).Dimensionality, l_PriorityArrayDeviceValue);
                        l_SaveCommand.GetSmartValue("value").SetValue(l_PriorityArrayDisplayValue);
                        l_SaveCommand.GetSmartValue("priority").SetValue(PPAPair.Key);
                        // Priorities start at one while the priorityOwners and
                        // controlTimeRemaining children are keyed from zero, so priority 8 reads
                        // owner entry "7".
                        string l_TSmartValueKeyForUserString = (PPAPair.Key - 1).ToString();
                        string l_UserString = l_tSmartValue_PriorityOwners.ConstituantSmartValues[l_TSmartValueKeyForUserString].GetValue().ToString();
                        l_SaveCommand.GetSmartValue("user").SetValue(l_UserString);
                        // overrideTime is only set when the created command has that child; a
                        // negative remaining time is clamped, so -00:00:05 is sent as 00:00:00.
                        if (l_SaveCommand.GetSmartValue("overrideTime") != null)
                        {
                            TimeSpan l_ControlTimeRemaining = (TimeSpan)l_tSmartValue_ControlTimeRemaining.ConstituantSmartValues[l_TSmartValueKeyForUserString].GetValue();
                            l_SaveCommand.GetSmartValue("overrideTime").SetValue(
                                (l_ControlTimeRemaining > TimeSpan.Zero ? l_ControlTimeRemaining : TimeSpan.Zero));
                        }
                        // Each command targets the point's command URI and is paired with an
                        // obix:real contract value.
                        l_priorityArrayUpdateCommmand.AddOperationCommand(item.CommandUri, l_SaveCommand, l_SingleSmartContract);
                        string l_priorityArrayUri = l_pointBaseLight.PointUri + "priorityArray" + "/";
                        l_PriorityArrayUriPointBaseMap[l_priorityArrayUri] = item.Point;
                    }
                }
            }
            UpdateProgress(a_Bgworker, 85);
            // The priority arrays are read back only if the composite command returns OK;
            // otherwise that status decides the result.
            TStatus l_Status = l_priorityArrayUpdateCommmand.Execute();
            if (l_Status.Equals(TStatus.OK))
            {
                // The same reader is reused; clearing it drops the three-per-point URIs read
                // earlier before the priorityArray URIs are added.
                l_AppObjectRead.ClearAllUri();
                foreach (var item in l_PriorityArrayUriPointBaseMap.Keys)
                {
                    l_AppObjectRead.AddObject(item);
                }
                l_Status = l_AppObjectRead.Read(null, null);
                if (l_Status.Equals(TStatus.OK))
                {
                    foreach (var key in l_PriorityArrayUriPointBaseMap.Keys)
                    {
                        // A URI that failed on its own is skipped, leaving that point's override
                        // info as it was, while the other points are still updated.
                        if (!l_AppObjectRead.HasError(key))
                        {
                            // The freshly read array is stored in the point's override info so
                            // local state matches what the device now holds.
                            TSmartValue l_priorityArraySV = l_AppObjectRead.GetObjectSmartValue(key);
                            ((IPointOverrideable)l_PriorityArrayUriPointBaseMap[key].PointBaseLight).OverrideInfo.SetPriorityArray(l_priorityArraySV);
                        }
                    }
                }
            }
            // True only when both the command and the follow-up read returned OK.
            return l_Status.Equals(TStatus.OK);
        }

        /// <summary>
        /// Writes the captured out-of-service analog values back in one batch, converting each with
        /// GetValueForDevice and the dimensionality saved at capture time; entries still NaN, whose
        /// read failed, are skipped. Returns true only when Write returns OK.
        /// </summary>
        private bool UpdateOutOfServiceAnalogPoints(Dictionary<string, double> a_OutOfServicesAnalogPointValues,
            Dictionary<string, int> a_PointDimensionality)
        {
            AppObjectWrite l_appObjectWrite = new AppObjectWrite();
            l_appObjectWrite.ServerAddress = ConnectionInfo.Address;
            l_appObjectWrite._DeviceType = DeviceType;

            foreach (string l_ObjectUri in a_OutOfServicesAnalogPointValues.Keys)
            {
                double l_Value = a_OutOfServicesAnalogPointValues[l_ObjectUri];
                if (!double.IsNaN(l_Value))
                {
                    // a_PointDimensionality must hold every key of the value map;
                    // GetOutOfServiceAIPointsValues fills both maps with the same keys, so its
                    // output never misses here.
                    double l_DeviceValue = TUnitsHelper.GetValueForDevice(a_PointDimensionality[l_ObjectUri], l_Value);
                    l_appObjectWrite.AddObject(l_ObjectUri, l_DeviceValue);
                }
            }
            return l_appObjectWrite.Write(null, null).Equals(TStatus.OK);
        }

        /// <summary>
        /// Gets the out of service AI points values.
        /// </summary>
        /// <param name="a_OutOfServicesPointValues">The out of services point values.</param>
        /// <param name="a_PointDimensionality">The dimensionality of each point value.</param>
        private void GetOutOfServiceAIPointsValues(out Dictionary<string, double> a_OutOfServicesPointValues,
            out Dictionary<string, int> a_PointDimensionality)
        {
            // Both out maps are always created, even when no point qualifies or the read fails.
            a_OutOfServicesPointValues = new Dictionary<string, double>();
            a_PointDimensionality = new Dictionary<string, int>();
            AppObjectRead l_appObjectRead = new AppObjectRead();
            l_appObjectRead.ServerAddress = ConnectionInfo.Address;
            l_appObjectRead._DeviceType = DeviceType;
            foreach (IPointBase item in Points.PointList)
            {
                // Only points of TPointType.Analog are considered, not OutputAnalog, and only when
                // flagged out of service with dimensionality above zero and not 20, the same
                // filter UpdatePointPriorityWithNewUnits applies.
                if (item.PointStatusInfo.PointType.Equals(TPointType.Analog))
                {
                    if (item.PointStatusInfo.OutOfService.Equals(true))
                    {
                        int l_Dimensionality = ((IAnalogPointBaseLight)item.PointBaseLight).Dimensionality;
                        if (l_Dimensionality > 0 && l_Dimensionality != 20)
                        {
                            string l_AIValueUri = item.PointStatusInfo.PointUri + "value" + "/";
                            // NaN marks a value not yet read; it stays NaN if the batch read fails
                            // or the URI reports an error, and UpdateOutOfServiceAnalogPoints then
                            // skips it.
                            a_OutOfServicesPointValues[l_AIValueUri] = double.NaN;
                            a_PointDimensionality[l_AIValueUri] = l_Dimensionality;
                            l_appObjectRead.AddObject(l_AIValueUri);
                        }
                    }
                }
            }
            if (l_appObjectRead.Read(null, null).Equals(TStatus.OK))
            {
                // Only URIs added above are visited; each one with an error keeps its NaN.
                foreach (string l_ObjectUri in l_appObjectRead.AddedURIList)
                {
                    if (!l_appObjectRead.HasError(l_ObjectUri))
                    {
                        double l_PointValue = (double)l_appObjectRead.GetObjectSmartValue(l_ObjectUri).GetValue();
                        // Converted with GetValueForDisplay while the old units are still current,
                        // since SavePointWithNewUnits calls this before changing units; the value
                        // can then be written back in the new units.
                        a_OutOfServicesPointValues[l_ObjectUri] = TUnitsHelper.GetValueForDisplay(a_PointDimensionality[l_ObjectUri], l_PointValue);
                    }
                }
            }
        }

        internal TUCDevice(IConnectionInfo a_connectionInfo)
            : base(a_connectionInfo)
        {
            // Unit data is keyed by the connection address; the parameterless constructor below
            // leaves UnitData as the base sets it.
            UnitData = new TUnitData(ConnectionInfo.Address);
        }

        internal TUCDevice()
            : base()
        {
        }
        #region IUCDevice Members

        /// <summary>
        /// The interface view and the concrete property share one lazily created instance.
        /// </summary>
        public IHwPoints HardwarePoints { get { return HardwarePointsImpl; } }

        public THwPoints HardwarePointsImpl
        {
            get
            {
                // Created on first read with this device as owner; assigning null through the
                // setter makes the next read create a new one.
                return m_hwPoints ?? (m_hwPoints = new THwPoints(this));
            }
            set { m_hwPoints = value; }
        }

        public bool? SupportsXM70
        {
            get
            {
                // The first read calls GetXM70SupportStatus, which reads the device, and caches
                // its bool; later reads return the cache without contacting the device, so the
                // property never yields null.
                return m_supportXM70 ?? (m_supportXM70 = GetXM70SupportStatus());
            }
        }

        /// <summary>
        /// Enum item BASCommunicationStatus description string
        /// </summary>
        /// <value>The BAS comm status string.</value>
        public string BASCommStatusString
        {
            get
            {
                // The enum description is itself a resource key, which GetResourceString turns
                // into the display text.
                string l_commString = TEnumDescription.GetDescription(Config.BASCommunicationStatus);
                l_commString = TPointUtilities.GetResourceString(l_commString);
                return l_commString;
            }
        }

        #endregion IUCDevice Members

        #region IFirmwareInfo Members

        /// <summary>
        /// Virtual so subclasses can report otherwise; at this level it is always false.
        /// </summary>
        public virtual bool IsUnitConfigurationSaved { get { return false; } }

        #endregion IFirmwareInfo Members

        /// <summary>
        /// Whether the WCI communication is up.
        /// </summary>
        /// <value>The wci comm status.</value>
        public bool IsWCICommUp
        {
            get
            {
                // Without WCI support the stored status is returned with no device read.
                if (HasWCISupport)
                {                    
                    // Every read of the property queries the controller for the WCI short address
                    // whenever WCI is supported.
                    TSmartValue l_shortAddress = TControllerInfo.ReadController(ConnectionInfo.Address, "/evox/wci/shortAddress");                    
                    if (l_shortAddress != null && TControllerInfo.IsValidSmartValue(l_shortAddress) &&
                        l_shortAddress.State != TSmartValue.TPropertyStatus.Invalid)
                    {
                        // The field is only set to true here and never set back, so after one
                        // valid read the property keeps returning true even if later reads find no
                        // valid address.
                        m_wciCommStatus = true;
                    }                                                       
                }
                return m_wciCommStatus;
            }
        }

        #region Creating POI File Methods

        /// <summary>
        /// Gets the device specific references.
        /// </summary>
        /// <param name="a_referenceUri">a_referenceUri</param>
        /// <param name="a_pointType">a_pointType</param>
        /// <returns></returns>
        protected override string GetDeviceSpecificReferenceName(string a_referenceUri, TPointType a_pointType)
        {
            // Dispatches on which segment the reference contains: "/imc/" first, then "/point/",
            // then "/tgp/progs/", and anything else goes to GetReferenceName, so a reference with
            // both "/imc/" and "/point/" takes the IMC branch.
            string l_deviceSpecificReference = string.Empty;

            if (a_referenceUri.Contains("/imc/"))
            {
                if (a_referenceUri.Contains("status"))
                {
                    string l_commStatus = string.Empty;
                    // For "/imc/devices/3/status/" the parts are imc, devices, 3, status, so
                    // l_sa[2] is "3" and the config URI becomes "/evox/imc/config/3/".
                    string[] l_sa = a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    string l_imcDeviceUri = string.Format("{0}{1}/", "/evox/imc/config/", l_sa[2].Trim());
                    XMDeviceTypes l_xmDeviceType = AppConfig.IMCDeviceConfig.GetDeviceType(l_imcDeviceUri);
                    // The device type picks the prefix: with XM70 that example yields "XM.70.3."
                    // followed by the Communication_Status resource text, and types without a case
                    // fall back to "XM.3.…".
                    switch (l_xmDeviceType)
                    {
                        case XMDeviceTypes.XM30:
                            l_commStatus = string.Format(@"{0}.{1}.{2}", XM_30, l_sa[2], TPointUtilities.GetResourceString("Communication_Status"));
                            break;
                        case XMDeviceTypes.XM32:
                            l_commStatus = string.Format(@"{0}.{1}.{2}", XM_32, l_sa[2], TPointUtilities.GetResourceString("Communication_Status"));
                            break;
                        case XMDeviceTypes.XM70:
                            l_commStatus = string.Format(@"{0}.{1}.{2}", XM_70, l_sa[2], TPointUtilities.GetResourceString("Communication_Status"));
                            break;
                        default:
                            l_commStatus = string.Format(@"{0}.{1}.{2}", XM, l_sa[2], TPointUtilities.GetResourceString("Communication_Status"));
                            break;
                    }
                    l_deviceSpecificReference = l_commStatus;
                }
                else
                {
                    // IMC references that are not status references are named by the XM support
                    // helper.
                    l_deviceSpecificReference = HwSupport.XMSupport.GetXMSpecificReferenceName(a_referenceUri);
                }
            }
            else if (a_referenceUri.Contains("/point/"))
            {
                // Get the point name for part 3 references.
                string l_pointUri = "/evox" + a_referenceUri;

                // Searches the point lists of each software feedback type for a point whose URI is
                // contained in the prefixed reference; break leaves only the inner loop, so a
                // match in a later type overwrites an earlier one, and no match leaves the empty
                // string.
                foreach (TPointType l_pointType in TPointBase.GetSwFeedbackPointTypes(a_pointType))
                {
                    foreach (TPointBaseLight l_pt in PointsLight.GetPointList(l_pointType))
                    {
                        if (l_pointUri.Contains(l_pt.PointUri))
                        {
                            l_deviceSpecificReference = l_pt.Name;
                            break;
                        }
                    }
                }
            }
            else if (a_referenceUri.Contains("/tgp/progs/"))
            {
                // For "/tgp/progs/5/result/" the parts are tgp, progs, 5, result, giving the
                // Custom_Programs resource text, then "5", then the resource text found under the
                // key "result".
                string[] l_sa = a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                l_deviceSpecificReference = string.Format(@"{0}.{1}.{2}", TPointUtilities.GetResourceString("Custom_Programs"), l_sa[2],
                    TPointUtilities.GetResourceString(l_sa[3]));
            }
            else
            {
                // All other references, including hardware and commLoss ones, are named by
                // GetReferenceName, which returns an empty string for shapes it does not
                // recognise.
                l_deviceSpecificReference = GetReferenceName(a_referenceUri);
            }
            return l_deviceSpecificReference;
        }

        /// <summary>
        /// Gets the available point URI's.
        /// </summary>
        /// <returns></returns>
        internal override ArrayList GetAvailablePointURIs()
        {
            // Collects full point URIs by reading the instance lists of all nine point kinds in
            // one batch call.
            ArrayList l_PointUris = new ArrayList();
            ArrayList l_PointRelativeUris = new ArrayList();
            l_PointRelativeUris.Add("/evox/point/ai/");
            l_PointRelativeUris.Add("/evox/point/ao/");
            l_PointRelativeUris.Add("/evox/point/av/");
            l_PointRelativeUris.Add("/evox/point/bi/");
            l_PointRelativeUris.Add("/evox/point/bo/");
            l_PointRelativeUris.Add("/evox/point/bv/");
            l_PointRelativeUris.Add("/evox/point/mi/");
            l_PointRelativeUris.Add("/evox/point/mo/");
            l_PointRelativeUris.Add("/evox/point/mv/");
            TSmartData l_PointInstanceSmartData;
            // The empty list is returned only when the read fails and also gives no data; a failed
            // read that still yields data continues with whatever it holds.
            if (ReadUserConfiguredBatchURI(l_PointRelativeUris, out l_PointInstanceSmartData) != TStatus.OK &&
                l_PointInstanceSmartData == null)
            {
                return l_PointUris;
            }
            foreach (string l_PointTypeUri in l_PointRelativeUris)
            {
                TSmartValue l_PointIndex = l_PointInstanceSmartData.GetSmartValue(l_PointTypeUri);
                // Kinds missing from the result, or lacking an "instances" child, add nothing.
                if (TPointUtilitiesInternal.IsValidSmartValue(l_PointIndex) && l_PointIndex.ConstituantSmartValues.Contains("instances"))
                {
                    TSmartValue l_SmartValueInstances = l_PointIndex.GetSmartValue("instances");
                    string l_PointHeader = l_PointIndex.RelativeURI;
                    foreach (string key in l_SmartValueInstances.ConstituantSmartValues.Keys)
                    {
                        // Each instance value is appended as it stands to the relative URI
                        // reported by the kind's smart value; no separator or trailing slash is
                        // added here.
                        string l_PointUri = l_PointHeader + l_SmartValueInstances.ConstituantSmartValues[key].GetValue();
                        l_PointUris.Add(l_PointUri);
                    }
                }
            }

            return l_PointUris;
        }

        /// <summary>
        /// Converts the URI.
        /// </summary>
        /// <param name="a_ReferenceUri">The reference URI.</param>
        /// <param name="a_RefName">The reference name.</param>
        /// <returns></returns>
        public override string ConvertUri(string a_ReferenceUri, string a_RefName)
        {
            // The URI is returned unchanged when it is null, is the commLoss status reference, or
            // comes with no reference name.
            if (a_ReferenceUri != null && !a_ReferenceUri.Equals("/config/commLoss/status/") && !string.IsNullOrEmpty(a_RefName))
            {
                // Names not starting with "XM" are resolved from the name alone; "XM" matches
                // every IMC prefix ("XM.30", "XM.32", "XM.70") as well as the bare fallback.
                if (!a_RefName.StartsWith(XM))
                {
                    a_ReferenceUri = TPointUtilities.GetReferenceURI(a_RefName);
                }
                else
                {
                    // The third segment of the existing URI selects the IMC config key; if that
                    // key is not in the reference list, the URI is returned as passed in.
                    string[] l_Ref = a_ReferenceUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    Dictionary<string, XMDeviceTypes> l_IMCRefList = AppConfig.IMCDeviceConfig.IMCDevicesReferenceList;
                    string l_RefKey = "/evox/imc/config/" + l_Ref[2] + "/";
                    if (l_IMCRefList.ContainsKey(l_RefKey))
                    {
                        if (l_IMCRefList[l_RefKey] == XMDeviceTypes.XM70)
                        {
                            // The name is split on dots, so for "XM.70.4.UI3" s[2] is "4" and s[3]
                            // is "UI3"; these indexes rely on the prefix holding exactly one dot,
                            // as the XM.nn constants do.
                            string[] s = a_RefName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            // Branch order matters: any name containing "BO" is taken first, so
                            // "BO2 (Relay)" becomes "/imc/devices/4/2/".
                            if (s[3].Contains("BO"))
                            {
                                a_ReferenceUri = "/imc/devices/" + s[2] + "/" +
                                                s[3].Replace("BO", string.Empty).Replace(" (Relay)", string.Empty) + "/";
                            }
                            else if (s[3].Contains("UI") && s[3].Contains("AO"))
                            {
                                string l_stmp = string.Empty;
                                // Combined names such as "AO1/UI09" are read by their third
                                // character, the AO number; AO1 to AO6 map to 5 to 10, so
                                // "AO3/UI11" becomes "/imc/devices/4/7/". Any other character
                                // leaves l_stmp empty.
                                switch (s[3].Substring(2, 1))
                                {
                                    case "1":
                                        l_stmp = "5";
                                        break;
                                    case "2":
                                        l_stmp = "6";
                                        break;
                                    case "3":
                                        l_stmp = "7";
                                        break;
                                    case "4":
                                        l_stmp = "8";
                                        break;
                                    case "5":
                                        l_stmp = "9";
                                        break;
                                    case "6":
                                        l_stmp = "10";
                                        break;
                                }
                                a_ReferenceUri = "/imc/devices/" + s[2] + "/" + l_stmp + "/";
                            }
                            else if (s[3].Contains("UI"))
                            {
                                string l_stmp = string.Empty;
                                // Plain universal inputs UI1 to UI8 map to 11 to 18, so "UI3"
                                // gives "/imc/devices/4/13/"; any other suffix leaves l_stmp
                                // empty.
                                switch (s[3].Replace("UI", string.Empty))
                                {
                                    case "1":
                                        l_stmp = "11";
                                        break;
                                    case "2":
                                        l_stmp = "12";
                                        break;
                                    case "3":
                                        l_stmp = "13";
                                        break;
                                    case "4":
                                        l_stmp = "14";
                                        break;
                                    case "5":
                                        l_stmp = "15";
                                        break;
                                    case "6":
                                        l_stmp = "16";
                                        break;
                                    case "7":
                                        l_stmp = "17";
                                        break;
                                    case "8":
                                        l_stmp = "18";
                                        break;
                                }
                                a_ReferenceUri = "/imc/devices/" + s[2] + "/" + l_stmp + "/";
                            }
                            else if (s[3].Contains("PRESS"))
                            {
                                // A name containing "PRESS" maps to index 19; names matching none
                                // of these branches leave the URI unchanged.
                                a_ReferenceUri = "/imc/devices/" + s[2] + "/" + "19" + "/";
                            }
                        }
                        else
                        {
                            // Other IMC types keep the name's own number: "XM.30.2.UIO5" loses
                            // "UIO" to give "/imc/devices/2/5/", and "XM.30.2.BO1 (Relay)" gives
                            // "/imc/devices/2/1/".
                            string[] l_sa = a_RefName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            a_ReferenceUri = "/imc/devices/" + l_sa[2] + "/" +
                                                l_sa[3].Replace("UIO", string.Empty).Replace("BO", string.Empty).Replace(" (Relay)", string.Empty) + "/";
                        }
                    }
                }
            }
            return (a_ReferenceUri);
        }

        /// <summary>
        /// Is Tgp2ProgramSupport Available For Reference (NOT available for UCM devices.)
        /// </summary>
        /// <returns>bool</returns>
        public override bool Tgp2ProgramSupportForReference()
        {
            bool l_TGP2Support = false;
            // Controllers reached over a UC connection report false without consulting the TGP2
            // information.
            if (ConnectionInfo.ConnectionType.CompareTo(ConnectionType.UC) != 0)
            {
                l_TGP2Support = AppConfig.TGP2Info.IsTgp2ProgResultHref();
            }
            return (l_TGP2Support);
        }

        #endregion Creating POI File Methods

        /// <summary>
        /// Gets the reference name for the reference.
        /// </summary>
        /// <param name="a_reference"> (Example:/config/point/ai/1/)</param>
        /// <returns> reference Name</returns>
        private string GetReferenceName(string a_reference)
        {
            // Stays empty for null, empty or unrecognised references.
            string l_referenceName = "";
            string l_ref = a_reference;
            try
            {
                if (!string.IsNullOrEmpty(l_ref))
                {
                    // Only mode, minDriveTime and strokeTime may remain as a fourth segment; the
                    // list is built anew on each call.
                    var m_AllowedReferenceExtension = LoadAllowedReferenceExtensions();

                    string[] l_referenceParts = l_ref.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    // A four-segment reference with any other last segment is cut back to its
                    // first three, e.g. "/hardware/bi/2/value/" becomes "/hardware/bi/2/".
                    // l_referenceParts is not rebuilt, which leaves index 2, the only one read
                    // below, the same.
                    if (l_referenceParts.Length == 4)
                    {
                        if (!m_AllowedReferenceExtension.Contains(l_referenceParts[3]))
                        {
                            l_ref = "/" + string.Join("/", l_referenceParts, 0, 3) + "/";
                        }
                    }

                    // Appending the slash lets a reference written without one still match the
                    // patterns below, which all end in '/'.
                    if (!l_ref.EndsWith("/"))
                    {
                        l_ref += "/";
                    }

                    // Tests run in order and the first match wins; each name is a type tag plus
                    // the third segment, so "/hardware/ai/4/" gives "AI4".
                    if (l_ref.Contains("/hardware/ao/"))
                    {
                        l_referenceName = "AO" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/ai/"))
                    {
                        l_referenceName = "AI" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/ui/"))
                    {
                        l_referenceName = "UI" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/uio/"))
                    {
                        // This is tricky for XM70, determine it is an AO or UI
                        switch (l_referenceParts[2])
                        {
                            // Indexes 1 to 6 get a combined AO/UI label, e.g. 3 gives "AO3/UI11",
                            // which ConvertUri later reads by its third character; any other index
                            // falls back to "UIO" plus the index.
                            case "1":
                                l_referenceName = "AO1/UI09";
                                break;
                            case "2":
                                l_referenceName = "AO2/UI10";
                                break;
                            case "3":
                                l_referenceName = "AO3/UI11";
                                break;
                            case "4":
                                l_referenceName = "AO4/UI12";
                                break;
                            case "5":
                                l_referenceName = "AO5/UI13";
                                break;
                            case "6":
                                l_referenceName = "AO6/UI14";
                                break;
                            default:
                                l_referenceName = "UIO" + l_referenceParts[2];
                                break;
                        }
                    }
                    else if (l_ref.Contains("/hardware/bi/"))
                    {
                        l_referenceName = "BI" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/bo/"))
                    {
                        l_referenceName = "BO" + l_referenceParts[2];
                        int l_boIndex;
                        // Only a numeric index gets the suffix from the abstract
                        // GetBOTerminationType, e.g. "BO2 (Relay)" when it returns "Relay"; a
                        // non-numeric index leaves just "BO" plus the segment.
                        if (int.TryParse(l_referenceParts[2], out l_boIndex))
                        {
                            l_referenceName += " (" + GetBOTerminationType(l_boIndex) + ")";
                        }
                    }
                    else if (l_ref.Contains("/hardware/press/"))
                    {
                        l_referenceName = "P" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/modTri/"))
                    {
                        l_referenceName = "ModTriac" + l_referenceParts[2];
                    }
                    else if (l_ref.Contains("/hardware/outSelect/"))
                    {
                        l_referenceName = "OutSelect" + l_referenceParts[2];
                    }
                    else if (l_ref.Equals("/config/commLoss/status/") || l_ref.Equals("/config/commLoss/status"))
                    {
                        // The commLoss status reference gets a fixed display name; ConvertUri
                        // leaves that reference untouched in the other direction.
                        l_referenceName = "Tracer SC Comm Status";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an index read on a reference with fewer than three
                // segments, is logged and the empty name is returned.
                TPointUtilities.Log.writeLog(string.Format("GetReferenceName: - {0}", ex.Message), LogType.ERROR);
            }
            return l_referenceName;
        }

        public override TStatus SavePointsToFile(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // Hardware points are saved only after the base save returns OK; a failing base status
            // is returned as it is.
            TStatus l_status = base.SavePointsToFile(a_worker, a_evtArgs);
            if (l_status != TStatus.OK)
            {
                return l_status;
            }
            // The hardware save's status becomes the overall result.
            l_status = HardwarePointsImpl.SaveHwPoints(true);

            return l_status;
        }

        /// <summary>
        /// Check whether XM70 is supported or not.
        /// returns true or false
        /// </summary>
        /// <returns></returns>
        private bool GetXM70SupportStatus()
        {
            bool l_supportXM70 = false;
            // Reads the IMC root; XM70 counts as supported when that object's metadata lists the
            // imcApplication_v2 contract, and a missing object counts as no support.
            TSmartValue l_sv = ReadSingleURI("/evox/imc/");
            if (l_sv != null && ((IPropertyAttributes)l_sv.InstanceMetadata).Is.Contains("melremex:imcApplication_v2"))
            {
                l_supportXM70 = true;
            }
            return l_supportXM70;
        }

        private ArrayList LoadAllowedReferenceExtensions()
        {
            // Extensions that GetReferenceName keeps as a fourth reference segment instead of
            // cutting it off.
            ArrayList l_AllowedExtensions = new ArrayList(3);
            l_AllowedExtensions.Add("mode");
            l_AllowedExtensions.Add("minDriveTime");
            l_AllowedExtensions.Add("strokeTime");

            return l_AllowedExtensions;
        }

        protected List<IChildDevice> GetIMCDevices()
        {
            var l_IMCConfig = AppConfig.IMCDeviceConfig;
            List<IChildDevice> l_IMCChildDevices = new List<IChildDevice>();
            // Controllers without IMC support, or a discovery read that does not return OK, yield
            // an empty list.
            if (IsControllerSupportIMC)
            {
                if (l_IMCConfig.GetIMCDiscoveredDevicesListFromDevice() == TStatus.OK)
                {
                    foreach (string l_ReferenceUri in l_IMCConfig.IMCDiscoveredDeviceList.ConstituantSmartValueKeys)
                    {
                        TSmartValue l_IMCConfiguration = l_IMCConfig.IMCDiscoveredDeviceList.GetSmartValue(l_ReferenceUri);
                        // Discovered entries without a configuration are skipped.
                        if (l_IMCConfiguration == null)
                        {
                            continue;
                        }
                        string[] l_SplitReferenceUri = l_ReferenceUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        XMDeviceTypes l_IMCDeviceType = AppIMCDeviceConfig.GetIMCDeviceType(l_IMCConfiguration);
                        ChildDeviceType l_ChildDeviceType = ChildDeviceType.UNKNOWN;
                        string l_IMCReferenceIndex = null;
                        string l_ReferenceMarker = string.Empty;
                        // continue inside the switch moves to the next discovered device, so
                        // Unknown and Unsupported devices never become children.
                        switch (l_IMCDeviceType)
                        {
                            case XMDeviceTypes.Unknown:
                            case XMDeviceTypes.Unsupported:
                                continue;
                            default:
                                break;
                        }
                        // XM70 children carry no index and no name marker; every other type
                        // becomes a REFERENCE child whose index is the fourth slash-separated
                        // segment of its discovery key.
                        if (l_IMCDeviceType == XMDeviceTypes.XM70)
                        {
                            l_ChildDeviceType = ChildDeviceType.XM70;
                        }
                        else
                        {
                            l_ChildDeviceType = ChildDeviceType.REFERENCE;
                            l_IMCReferenceIndex = l_SplitReferenceUri[3];
                            l_ReferenceMarker = " " + l_IMCReferenceIndex;
                        }
                        string l_Marker = Utilities_Reflection.GetDescription(l_IMCDeviceType);

                        // Types whose enum description is empty are left out; others are named
                        // "<description> <index> for <BacnetName>", or without the index for XM70.
                        if (!string.IsNullOrEmpty(l_Marker))
                        {
                            string l_Name = string.Format(@"{0}{1} for {2}", l_Marker, l_ReferenceMarker, BacnetName);
                            IChildDevice l_ChildDevice = new TChildDevice();
                            l_ChildDevice.ChildDeviceType = l_ChildDeviceType;
                            l_ChildDevice.Name = l_Name;
                            l_ChildDevice.IMCIndex = l_IMCReferenceIndex;
                            l_ChildDevice.DeviceType = l_IMCDeviceType;
                            l_IMCChildDevices.Add(l_ChildDevice);
                        }
                    }
                }
            }
            return l_IMCChildDevices;
        }

        public override TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, int a_MillisecondDelay)
        {
            // While the inherited flag reports max info frames as not updated, they are updated
            // before the transfer, which the base then performs.
            if (!m_IsMaxInfoFramesUpdated)
            {
                UpdateMaxInfoFrames();
            }

            return base.TransferFile(a_FilePath, a_fileUri, a_fileLocation, a_MillisecondDelay);
        }

        #region Commissioning POI

        /// <summary>
        /// Save device points with new units
        /// </summary>
        /// <param name="a_Bgworker">Background worker thread.</param>
        /// <param name="a_DoEventArgs">Event arguments for background process.</param>
        /// <param name="a_NewUnits">New Units.</param>
        /// <returns>Returns True when sucessfully save new changes else false.</returns>
        public bool SavePointWithNewUnits(BackgroundWorker a_Bgworker, DoWorkEventArgs a_DoEventArgs,
            Dictionary<Dimensionality, IUnit> a_NewUnits)
        {
            // Clears the light point list's load status before the points are reloaded below.
            PointsLightImpl.LoadStatus = null;
            bool l_IsSuccess;
            try
            {
                List<TPointType> l_PointTypesToLoad = new List<TPointType> { TPointType.Analog, TPointType.Binary,
                    TPointType.Multistate,TPointType.OutputAnalog, TPointType.OutputBinary};
                // Progress starts at 5 and rises by 5 before each of the five types, reporting 10,
                // 15, 20, 25 and 30.
                int l_totalProgress = 5;
                foreach (TPointType l_PointType in l_PointTypesToLoad)
                {
                    UpdateProgress(a_Bgworker, l_totalProgress += 5);
                    // Executing the commands separately instead of just calling 'GetPointDetails()'
                    // which would only get the points in batches.
                    // Getting the points in one batch using AppCompositeCommand makes it more reliable
                    // when something doesnt work quite right
                    TStatus l_loadStatus = PointsImpl.LoadPointsByType(a_Bgworker, a_DoEventArgs, l_PointType);
                    l_IsSuccess = l_loadStatus.Equals(TStatus.OK);
                    if (!l_IsSuccess)
                    {
                        // A failed load stops here, and the steps below do not run.
                        return false;
                    }
                }

                // Gets the hardware Points.
                foreach (IPointBase l_Point in PointsImpl.PointList)
                {
                    if (l_PointTypesToLoad.Contains(l_Point.PointStatusInfo.PointType))
                    {
                        // Every loaded point of the five types marks the hardware point it
                        // references as modified.
                        HardwarePoints.GetHwPoint(l_Point.PointStatusInfo.ReferenceUri, l_Point.PointStatusInfo.PointType).Modified = true;
                    }
                }

                //Only get the points on IMC devices that are not analogs, binaries or multistates
                ArrayList l_PointsToRead = new ArrayList();
                foreach (KeyValuePair<string, string> l_HwPtPair in HardwarePoints.UsedHwPtList)
                {
                    var l_PointType = TPointUtilities.GetPointTypeByUri(l_HwPtPair.Key);
                    if (!l_PointTypesToLoad.Contains(l_PointType) && l_HwPtPair.Value.Contains("/imc/"))
                    {
                        l_PointsToRead.Add(l_HwPtPair.Key);
                    }
                }
                if (l_PointsToRead.Count > 0)
                {
                    PointsImpl.GetPoints(l_PointsToRead, null, null);
                }

                UpdateProgress(a_Bgworker, 38);
                // Handling Out Of Service Analog Points
                Dictionary<string, double> l_OutOfServicesAnalogPoints;
                Dictionary<string, int> l_PointDimensionality;
                // Captured before the unit change below, so values come back in the old display
                // units and can be rewritten in the new ones once the configuration is sent.
                GetOutOfServiceAIPointsValues(out l_OutOfServicesAnalogPoints, out l_PointDimensionality);
                UpdateProgress(a_Bgworker, 40);
                // Only dimensions present in a_NewUnits change unit; the rest keep theirs.
                // TUnitsHelper.Refresh is called right after, before any point is saved.
                foreach (IDimension l_Dimension in Config.Dimensions)
                {
                    if (a_NewUnits.ContainsKey(l_Dimension.Dimensionality))
                    {
                        l_Dimension.CurrentUnit = a_NewUnits[l_Dimension.Dimensionality];
                    }
                }
                UpdateProgress(a_Bgworker, 45);
                TUnitsHelper.Refresh();
                UpdateProgress(a_Bgworker, 50);

                List<string> l_SendUriNames = new List<string>();
                List<string> l_DontRemove = new List<string>();
                // Each point of the five types is saved, marked modified and queued for sending,
                // together with the hardware point it references; every other point is marked
                // unmodified.
                foreach (IPointBase l_point in Points.PointList)
                {
                    if (l_PointTypesToLoad.Contains(l_point.PointStatusInfo.PointType))
                    {
                        l_point.Save();
                        l_point.IsModified = true;
                        l_SendUriNames.Add(l_point.PointUri);
                        if (!string.IsNullOrEmpty(l_point.PointStatusInfo.ReferenceUri))
                        {
                            IHardwarePointBase hwPt = HardwarePoints.GetHwPoint(l_point.PointStatusInfo.ReferenceUri);
                            hwPt.Save();
                            // Recording the actual hardware URI stops the next loop from saving
                            // the same hardware point a second time.
                            l_DontRemove.Add(hwPt.ActualHwPointUri);
                        }
                    }
                    else
                        l_point.IsModified = false;
                }
                //Save the remaining used hardware points that were not handled above
                foreach (IHardwarePointBase l_pt in HardwarePoints.HwPointList)
                {
                    // A hardware point is saved here only if it was not saved above and its
                    // reference URI is among the used hardware points.
                    if (!l_DontRemove.Contains(l_pt.ActualHwPointUri) && HardwarePoints.UsedHwPtList.ContainsValue(l_pt.ReferenceUri))
                    { l_pt.Save(); }
                }
                UpdateProgress(a_Bgworker, 60);
                // The TGP runtime is paused before any configuration is sent.
                TGP.PauseRuntime();
                UpdateProgress(a_Bgworker, 70);
                // Only the URIs queued above are sent as points, with null passed for the worker
                // and event args.
                TStatus m_Status = SendConfigurationToDevice(null, null, l_SendUriNames);

                l_IsSuccess = m_Status.Equals(TStatus.OK);

                // Modified flags on the five point types and on every hardware point are cleared
                // only after a successful send; on failure they stay set.
                if (l_IsSuccess)
                {
                    var l_modifiedPoints = Points.PointList.Where(l_Point =>
                        l_PointTypesToLoad.Contains(l_Point.PointStatusInfo.PointType));
                    foreach (IPointBase l_Point in l_modifiedPoints)
                    {
                        l_Point.IsModified = false;
                    }
                    foreach (IHardwarePointBase l_Point in HardwarePoints.HwPointList)
                    {
                        l_Point.Modified = false;
                    }
                }

                if (l_IsSuccess)
                {
                    UpdateProgress(a_Bgworker, 78);
                    // Out-of-service values and then priority arrays are rewritten only while
                    // every earlier step has succeeded, each step feeding l_IsSuccess to the next.
                    l_IsSuccess = UpdateOutOfServiceAnalogPoints(l_OutOfServicesAnalogPoints, l_PointDimensionality);
                }

                if (l_IsSuccess)
                {
                    UpdateProgress(a_Bgworker, 80);
                    l_IsSuccess = UpdatePointPriorityWithNewUnits(a_Bgworker, a_DoEventArgs);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace and makes the result false.
                LogWriter.WriteErrorLogItem("TUCDevice.SavePointWithNewUnits() -> Exception: " + ex.Message + "\n StackTrace: " + ex.StackTrace);
                Console.WriteLine(ex.Message);
                l_IsSuccess = false;
            }
            finally
            {
                // Runs on every exit, including the early return after a failed load, so the
                // worker always ends at 90 percent when it reports progress.
                UpdateProgress(a_Bgworker, 90);
            }
            return l_IsSuccess;
        }

        private void UpdateProgress(BackgroundWorker a_Bgworker, int a_ProgressPercentage)
        {
            // A null worker, one that does not report progress, or a pending cancellation skips
            // the report; internal calls pass null to run without progress.
            if (a_Bgworker != null && a_Bgworker.WorkerReportsProgress && !a_Bgworker.CancellationPending)
            {
                a_Bgworker.ReportProgress(a_ProgressPercentage, string.Empty);
            }
        }

        #endregion Commissioning POI

        public override void PopulateChildDevices()
        {
            // Each call replaces the list rather than adding to it, so repeated calls do not
            // duplicate IMC children.
            m_ChildDeviceList = new List<IChildDevice>();
            m_ChildDeviceList.AddRange(GetIMCDevices());
        }

        #region IDevice

        /// <summary>
        /// These explicit IDevice members forward straight to the inherited members of the same
        /// name, so interface callers and base callers share the same values and handlers.
        /// </summary>
        double IDevice.FileTransferProgress
        {
            get
            {
                return base.FileTransferProgress;
            }
            set
            {
                base.FileTransferProgress = value;
            }
        }
        double IDevice.BackupProgress
        {
            get
            {
                return base.BackupProgress;
            }
            set
            {
                base.BackupProgress = value;
            }
        }

        string IDevice.FileTransferStatusText
        {
            get
            {
                return base.FileTransferStatusText;
            }
            set
            {
                base.FileTransferStatusText = value;
            }
        }

        event EventHandler IDevice.FileTransferProgressChanged
        {
            add
            {
                base.FileTransferProgressChanged += value;
            }
            remove
            {
                base.FileTransferProgressChanged -= value;
            }
        }
        event EventHandler IDevice.BackupProgressChanged
        {
            add
            {
                base.BackupProgressChanged += value;
            }
            remove
            {
                base.BackupProgressChanged -= value;
            }
        }

        /// <summary>
        /// Hands program status changes to the base handler unchanged.
        /// </summary>
        void IDevice.TGP2Program_StatusChanged(string a_TGP2ProgramName, TGP2ProgramState a_programState)
        {
            base.TGP2Program_StatusChanged(a_TGP2ProgramName, a_programState);
        }

        event TGP2ProgramStatus IDevice.TGP2ProgramStatusChanged
        {
            add
            {
                base.TGP2ProgramStatusChanged += value;
            }
            remove
            {
                base.TGP2ProgramStatusChanged -= value;
            }
        }
        #endregion IDevice
    }
}
