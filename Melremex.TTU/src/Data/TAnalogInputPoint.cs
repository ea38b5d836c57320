/*
 * Represents an analog input point that ties a configured point to a hardware input and keeps a
 * multiplier alongside the base analog point data. The constructor, RefreshValue and
 * SetConfigDataToSmartValue share one multiplier rule. The multiplier is converted between device
 * and display units only when the linked hardware input is analog with a temperature sensor, and
 * dimensionalities 1 and 2 are then treated as offset temperature. HasAssociatedMIPoint scans the
 * used hardware point list for a multistate point on the same hardware input and records its key
 * in AssociatedMultiStatePointUri; Delete and the validation rule then rely on that value. Save,
 * RevertChanges and Validate extend the base behaviour to cover the hardware point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TOPBase;
using OPSupport;
using TObjectModel;
using TObjectModel.TObjectMgr;
using Functions;
using OPSupport.App;
using H = Melremex.TTU.Helper;

namespace Melremex.TTU.Data
{
    internal class TAnalogInputPoint : TAnalogPointBase, IAnalogInputPoint
    {
        #region private fields

        /// <summary>
        /// Reference URIs containing this segment are program points, and the multistate
        /// association search skips them.
        /// </summary>
        private const string TGP_PROGS_URI = "/tgp/progs/";

        #endregion

        #region VALIDATION

        /// <summary>
        /// Rules subscribed here run from Validate. InitializeValidationRules adds
        /// IsValidMultiStateName.
        /// </summary>
        protected override event ValidationHandlerDelegate validate;

        #endregion
        #region public properties

        public IAnalogInputPointLight PointStatusInfo
        {
            get
            {
                return (IAnalogInputPointLight)this.PointBaseLight;
            }
        }
        
        public string AssociatedMultiStatePointUri { get; set; }

        /// <summary>
        /// Looked up from the parent device on every access rather than stored. Callers check it
        /// for null before use.
        /// </summary>
        public IHardwarePointBase HwPoint
        {
            get
            {
                return this.ParentDevice.GetHwPoint(this);
            }
        }

        public double Multiplier { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Loads a point from its smart value. Validation rules and the default multiplier of 1.0
        /// are set first, so a missing multiplier key leaves the multiplier at 1.0.
        /// </summary>
        internal TAnalogInputPoint(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            this.InitializeValidationRules();
            this.InitializeProperties();

            if (a_pointSV.Contains("multiplier"))
            {
                if (IsMultiplerConversionNeeded())
                {
                    double multiplier = (double)a_pointSV.ConstituantSmartValues["multiplier"].GetValue();

                    // Dimensionalities 1 and 2 are mapped to OffsetTemperature, as for the
                    // deadband, so no temperature offset is added to the multiplier. The converted
                    // result passes through a float, so it carries float precision.
                    if (this.PointStatusInfo.Dimensionality == 1 || this.PointStatusInfo.Dimensionality == 2)
                    {

                        this.Multiplier =
                             Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay(( int )Dimensionality.OffsetTemperature, multiplier), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        this.Multiplier =
                     Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay(( int )this.PointStatusInfo.Dimensionality, multiplier), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Without conversion, the multiplier is kept exactly as read, at full double
                    // precision.
                    double multiplier = (double)a_pointSV.ConstituantSmartValues["multiplier"].GetValue();
                    this.Multiplier = multiplier;
                }
            }
        }

        /// <summary>
        /// Creates a new, unsaved point at a_relativeURI. IsNew is set and IsModified cleared, so
        /// the point counts as new rather than edited.
        /// </summary>
        internal TAnalogInputPoint(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            this.InitializeValidationRules();
            this.InitializeProperties();

            this.IsNew = true;
            this.IsModified = false;
        }
        #endregion

        #region public methods

        #region INTERNAL METHODS

        private void InitializeValidationRules()
        {
            this.validate += new ValidationHandlerDelegate(this.IsValidMultiStateName);
        }

        private void InitializeProperties()
        {
            this.Multiplier = 1.0;
        }

        #endregion

        /// <summary>
        /// The base class writes first, and a non-OK status from it is returned before any key of
        /// this class is written. The multiplier is converted back to device units by the same
        /// temperature rule the constructor uses to convert it for display.
        /// </summary>
        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            TStatus success = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (success != TStatus.OK)
            {
                return success;
            }

            if (a_pointSV.Contains("reference"))
            {
                a_pointSV.ConstituantSmartValues["reference"].SetValue(PointStatusInfo.ReferenceUri);
                
            }

            if (a_pointSV.Contains("multiplier"))
            {
                if (IsMultiplerConversionNeeded())
                {
                    double multiplier = this.Multiplier;
                    if (this.PointStatusInfo.Dimensionality == 1 || this.PointStatusInfo.Dimensionality == 2)
                    {

                        multiplier = H.TUnitsHelper.GetValueForDevice( ( int ) Dimensionality.OffsetTemperature, multiplier);

                    }
                    else
                    {
                        multiplier = H.TUnitsHelper.GetValueForDevice( ( int ) this.PointStatusInfo.Dimensionality, multiplier);

                    }
                    a_pointSV.ConstituantSmartValues["multiplier"].SetValue(multiplier);
                }
                else
                {
                    a_pointSV.ConstituantSmartValues["multiplier"].SetValue(this.Multiplier);
                }
            }

            return TStatus.OK;
        }

        #region IRefreshProperties Members

        /// <summary>
        /// Re-reads the multiplier the same way as the constructor, then refreshes the linked
        /// hardware point from the application's configuration data.
        /// </summary>
        public override void RefreshValue(TSmartValue a_pointSV)
        {
            base.RefreshValue(a_pointSV);

            if (a_pointSV.Contains("multiplier") && IsMultiplerConversionNeeded())
            {
                double multiplier = (double)a_pointSV.ConstituantSmartValues["multiplier"].GetValue();

                if (this.PointStatusInfo.Dimensionality == 1 || this.PointStatusInfo.Dimensionality == 2)
                {

                    this.Multiplier =
                         Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay(( int )Dimensionality.OffsetTemperature, multiplier),System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    this.Multiplier =
                 Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay(( int )this.PointStatusInfo.Dimensionality, multiplier),System.Globalization.CultureInfo.InvariantCulture);

                }
            }
            else if (a_pointSV.Contains("multiplier"))
            {
                this.Multiplier = (double)a_pointSV.ConstituantSmartValues["multiplier"].GetValue();
            }

            if (this.HwPoint != null)
            {
                TSmartValue hwAnalogInputSV = null;

                // IMC inputs are looked up in the IMC device config by reference name. Other
                // inputs are looked up under /evox plus the reference URI with analogValue/
                // removed; for example, /a/b/analogValue/ becomes /evox/a/b/.
                if (this.HwPoint is IIMCHwInput)
                {
                    hwAnalogInputSV = this.Points.AppConfig.IMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(AppIMCDeviceConfig.GetConfigUriForReferenceName(this.PointStatusInfo.Reference));
                }
                else
                {

                    if (this.PointStatusInfo.ReferenceUri != null)
                    {
                        string evoxHwURI = "/evox" + (this.PointStatusInfo.ReferenceUri.EndsWith("analogValue/") ? 
                            this.PointStatusInfo.ReferenceUri.Replace("analogValue/", "") : this.PointStatusInfo.ReferenceUri);

                        hwAnalogInputSV = this.Points.AppConfig.HWPointData.GetSmartValue(evoxHwURI);
                    
                    }

                }

                // With no matching configuration entry, the hardware point is not refreshed.
                if(hwAnalogInputSV != null)
                    this.ParentDevice.GetHwPoint(this).Refresh(hwAnalogInputSV);

            }
        }

        #endregion

        /// <summary>
        /// Any exception from the base save or the hardware point checks is logged and reported as
        /// Failure.
        /// </summary>
        public override TStatus Save()
        {
            TStatus tStatus = TStatus.OK;

            try
            {
                tStatus = base.Save();

                //If point's related hardware point is needed to
                //saved, then the hardware point is marked as modified
                //so that both related point and hardware point are saved.
                //With this, if output is Universal_Input, the correct unit and referenceUri are mentioned in configDocument file.

                if (this.HwPoint != null && !this.HwPoint.Modified)
                {
                    // An already modified hardware point is left as it is. Otherwise it is flagged
                    // only when its reference is configurable.
                    if (IsReferenceConfigurable(this.PointBaseLight.ReferenceUri))
                    {
                        this.HwPoint.Modified = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogInputPoint.Save: - {0}", ex.Message), Functions.Utilities.LogType.Exception);
                tStatus = TStatus.Failure;
            }
            return tStatus;
        }

        public override IPointBase Copy(IPointBase a_point)
        {
            // The incoming a_point is replaced by a new point of the same PointType created on the
            // parent device. That point gets this multiplier and is passed to base.Copy for the
            // remaining values.
            a_point = this.ParentDevice.CreatePoint(this.PointStatusInfo.PointType);
            if (a_point != null)
            {
                ((IAnalogInputPoint)a_point).Multiplier = this.Multiplier;
            }

            return base.Copy(a_point);
        }

        public override TStatus Delete(bool a_permanent)
        {
            TStatus hasError = TStatus.OK;

            THwIOTypes.GetHwTerminationType(this.PointStatusInfo.ReferenceUri);

            if (hasError != TStatus.OK)
            {
                return hasError;
            }

            // HasAssociatedMIPoint sets AssociatedMultiStatePointUri when it finds a match, and
            // the next check reads that value. When the reference is configurable, the associated
            // multistate point is deleted before this one.
            if (this.HasAssociatedMIPoint())
            {
                if (!string.IsNullOrEmpty(this.AssociatedMultiStatePointUri))
                {
                    if (IsReferenceConfigurable(this.PointBaseLight.ReferenceUri))
                    {
                        IPointBase associatedMIPoint = PointsImpl.GetPointImpl(this.AssociatedMultiStatePointUri);
                        if (associatedMIPoint != null)
                        {
                            hasError = associatedMIPoint.Delete(a_permanent);
                        }
                    }
                }
            }

            // The method returns the status of base.Delete.
            hasError = base.Delete(a_permanent);
            
            return hasError;
        }

        /// <summary>
        /// Returns true, and stores the matching key in AssociatedMultiStatePointUri, when
        /// UsedHwPtList holds another entry whose key contains mi and whose URI points at the same
        /// hardware input. The first match wins. Empty references and program references return
        /// false.
        /// </summary>
        public bool HasAssociatedMIPoint()
        {
            bool hasMIAssociation = false;

            if (!string.IsNullOrEmpty(this.PointStatusInfo.ReferenceUri))
            {
                if (this.PointStatusInfo.ReferenceUri.Contains(TGP_PROGS_URI))
                {
                    // This is a program point so hardware port info will not be cheked.
                    return hasMIAssociation;
                }

                //Using UsedHwPtList property to get Reference instead of this.PointStatusInfo.Reference
               
                System.Collections.Generic.Dictionary<string, string> hwUris = this.Points.UsedHwPtList;
                
                // Empty entries are removed, so a URI such as /x/y/z/ yields x, y, z, and index 1
                // is the second path segment.
                string[] newReferenceUri = this.PointStatusInfo.ReferenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                string newCurrentPoint = string.Empty;
                string newModule = string.Empty;
                string newSlot = string.Empty;
                string oldSlot = string.Empty;
                string oldCurrentPoint = string.Empty;
                string oldModule = string.Empty;


                // For wci references, segment 1 is mapped to the segment a partner multistate
                // point would carry: spaceTemp maps to tovMode and coolSetpt to airFlowOverride.
                // Any other value maps to an empty string, which never equals a split segment, so
                // no match is found.
                if (this.PointStatusInfo.ReferenceUri.Contains("wci"))
                {
                    string evoxCurrentPoint = newReferenceUri[1];
                    string currentPoint = "";
                     switch (evoxCurrentPoint)
                    {
                        case "spaceTemp":
                            currentPoint = "tovMode";
                             break;
                        case "coolSetpt":
                            currentPoint = "airFlowOverride";
                             break;
                        default:
                            break;

                    }
                    foreach (System.Collections.Generic.KeyValuePair<string, string> hwUri in hwUris)
                    {
                        string[] tempReferenceUri = hwUri.Value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        // A candidate must have a different URI, a key containing mi, no
                        // /imc/devices/ in its URI, and must also be a wci reference. For example,
                        // this point at /wci/spaceTemp/ matches an entry at /wci/tovMode/.
                        if (this.PointStatusInfo.ReferenceUri != hwUri.Value && hwUri.Key.Contains("mi") && !hwUri.Value.Contains("/imc/devices/") && this.PointStatusInfo.ReferenceUri.Contains("wci") && hwUri.Value.Contains("wci"))
                        {
                            string tempCurrentPoint = tempReferenceUri[1];
                            if (currentPoint == tempCurrentPoint)
                            {
                                hasMIAssociation = true;
                                AssociatedMultiStatePointUri = hwUri.Key;
                                break;

                            }
                        }

                    }
                    return hasMIAssociation;
                }

                newCurrentPoint = string.Empty;
                newModule = string.Empty;
                newSlot = string.Empty;
                oldSlot = string.Empty;
                oldCurrentPoint = string.Empty;
                oldModule = string.Empty;


                // IMC references compare module and slot at segments 2 and 3; for example,
                // /imc/devices/4/7/ gives module 4 and slot 7. Other references compare the point
                // at segment 1 and, when present, the module at segment 2.
                if (this.PointStatusInfo.ReferenceUri.Contains("imc"))
                {
                    newModule = newReferenceUri[2];
                    newSlot = newReferenceUri[3];
                }
                else
                {
                    newCurrentPoint = newReferenceUri[1];
                   
                    if(newReferenceUri.Length >= 3)
                        newModule = newReferenceUri[2];
                }

                foreach (System.Collections.Generic.KeyValuePair<string, string> hwUri in hwUris)
                {
                    string[] tempNewReferenceUri = hwUri.Value.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                    if (this.PointStatusInfo.ReferenceUri != hwUri.Value && hwUri.Key.Contains("mi"))
                    {
                        if (this.PointStatusInfo.ReferenceUri.Contains("imc"))
                        {
                            // An IMC point matches only IMC entries, while a non-IMC point is
                            // compared with every mi entry.
                            if (!hwUri.Value.Contains("imc"))
                            {
                                continue;
                            }

                            oldModule = tempNewReferenceUri[2];
                            oldSlot = tempNewReferenceUri[3];

                            if (newModule.Equals(oldModule) && newSlot.Equals(oldSlot))
                            {
                                hasMIAssociation = true;
                                AssociatedMultiStatePointUri = hwUri.Key;
                                break;
                            }
                        }
                        else
                        {

                            oldCurrentPoint = tempNewReferenceUri[1];
                            
                            if (tempNewReferenceUri.Length >= 3)
                                oldModule = tempNewReferenceUri[2];

                            if (newModule.Equals(oldModule) && oldCurrentPoint.Equals(newCurrentPoint))
                            {
                                hasMIAssociation = true;
                                AssociatedMultiStatePointUri = hwUri.Key;
                                break;
                            }

                        }
                    }
                }


            }
            return hasMIAssociation;
        }

        /// <summary>
        /// The hardware point is reverted only on a permanent revert and when it lists hardware
        /// points. Exceptions are logged and reported as Failure.
        /// </summary>
        public override TStatus RevertChanges(bool a_permanent)
        {
            try
            {
                if (this.ParentDevice.GetHwPoint(this).HardwarePoints != null && a_permanent)
                {
                    this.HwPoint.RevertChanges();
                }
                return base.RevertChanges(a_permanent);
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogInputPoint.RevertChanges: - {0}", ex.Message),
                    Functions.Utilities.LogType.Exception);
                return TStatus.Failure;
            }
        }

        /// <summary>
        /// Both broken-rule lists are cleared first, so the result reflects this call only.
        /// Subscribed rules run first, then base validation, then hardware validation for non-empty
        /// references that do not contain bacnet.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                TStatus hasError = TStatus.OK;
                if (validate != null)
                {
                    if (this.BrokenRuleList != null)
                    {
                        this.BrokenRuleList.Clear();
                    }

                    if (this.HwPoint.BrokenRuleList != null)
                    {
                        this.HwPoint.BrokenRuleList.Clear();
                    }

                    validate(new ValidationEventArgs());
                    base.Validate();

                    //validate internal brokenlist.
                    if (!string.IsNullOrEmpty(PointStatusInfo.ReferenceUri) && !PointStatusInfo.ReferenceUri.Contains("bacnet"))
                    {
                        THwIOTypes.GetHwTerminationType(this.PointStatusInfo.ReferenceUri);
                        this.HwPoint.Validate();
                    }

                }

                // Error is returned when either list has entries. If either list is null, the
                // result stays OK.
                if (this.BrokenRuleList != null && this.HwPoint.BrokenRuleList != null)
                {
                    if (this.BrokenRuleList.Count > 0 || this.HwPoint.BrokenRuleList.Count > 0)
                    {
                        hasError = TStatus.Error;
                    }
                }

                return hasError;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogInputPoint.Validate: - {0}", ex.Message), Functions.Utilities.LogType.Exception);
                return TStatus.Error;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Passes when no associated multistate point is recorded. Otherwise it fails when that
        /// point exists and DoesNameAlreadyExist reports its name as taken, and the message is
        /// added to this point's BrokenRuleList entry.
        /// </summary>
        private bool IsValidMultiStateName(ValidationEventArgs e)
        {
            bool isAvailable = true;
            IPointBase pointBase;
            if (!string.IsNullOrEmpty(this.AssociatedMultiStatePointUri))
            {
                pointBase = this.ParentDeviceImpl.PointsImpl.GetPointImpl(this.AssociatedMultiStatePointUri);
                isAvailable = pointBase != null && pointBase.DoesNameAlreadyExist(pointBase.PointStatusInfo.Name);
                }
            else
            {
                e.ErrorDescription = "No Error";
                return true;
            }

            if (isAvailable && pointBase != null)
            {
                pointBase.Delete();
                e.ErrorDescription = "Associated Multistate Point Name: \"" + pointBase.PointStatusInfo.Name + "\" already exists";
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    // An existing entry is an array, so it is copied into an array one slot longer
                    // with the message appended last; two messages become three.
                    string[] strBrokenRuleList = new string[this.BrokenRuleList[this].Length + 1];
                    this.BrokenRuleList[this].CopyTo(strBrokenRuleList, 0);
                    strBrokenRuleList[strBrokenRuleList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = strBrokenRuleList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }

            e.ErrorDescription = "No Error";
            return true;
        }

        #endregion

        #region INTERNAL METHODS

        /// <summary>
        /// True only for an analog hardware input with a temperature sensor, whether universal or
        /// IMC. It is false when there is no hardware point.
        /// </summary>
        private bool IsMultiplerConversionNeeded()
        {
            bool isMultiplierConversionNeeded = false;
            if (this.HwPoint != null && this.HwPoint.HwPointType == THwPointTypes.Analog)
            {
                IHardwarePointBase m_Hwpoint = this.HwPoint;
                if (m_Hwpoint is IUniversalHwInput)
                {
                     isMultiplierConversionNeeded = (((IUniversalHwInput)m_Hwpoint).ConnectedSensorType == TUniversalHwInputType.Temperature);
                }
                else if (m_Hwpoint is TIMCHwInput)
                {
                    isMultiplierConversionNeeded = (((TIMCHwInput)m_Hwpoint).ConnectedSensorType == TIMCInputType.Temperature);
                }
            }
            return isMultiplierConversionNeeded;
        }

        /// <summary>
        /// Creates a new analog input point on the specified device.
        /// </summary>
        /// <param name="a_device">The device that receives the point.</param>
        /// <returns>The new analog input point.</returns>
        /// <exception cref="System.Exception">Thrown when the maximum point count is exceeded.</exception>
        internal static TAnalogInputPoint Create(TPointDevice a_device)
        {
            // Takes the next free AI index and throws only when it exceeds the configured maximum,
            // so an index equal to the maximum is allowed. The URI and default name are built from
            // that index; for example, index 5 gives the name Analog Input 5, and the light record
            // is created under the same URI.
            int index = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.AI);
            int maxPointCount = (int)a_device.Points.AppConfig.MAX_POINTSLIST[
                            "/evox/point/ai/"];
            if (index > maxPointCount)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100074"), maxPointCount));
            }

            string uri = TTUFrameworkUtility.FomatUri("/evox/point/ai/", index.ToString());
            string name = string.Format("Analog Input {0}", index);
            TAnalogInputPoint retPoint = new TAnalogInputPoint(a_device, uri);

            TAnalogInputPointLight.Create(a_device, uri, name);
            return retPoint;
        }


        #endregion
    }
}
