/*
 * Keeps the hardware I/O points of a UC400 or UC600 device and of the XM devices configured under
 * IMC. It knows how many slots of each kind the device has, builds point objects from the device's
 * application configuration, and writes changes back. Slot counts are held in m_HwPointInfo, keyed
 * by a relative path such as "/hardware/bo/", and each entry expands into slot URIs of the form
 * "/evox/hardware/bo/3/". InitializeHwPoints seeds a blank smart value for every slot and loads
 * each one into HwPointList; GetHwPoint returns a loaded point or loads one on demand, and builds
 * XM terminations under "/evox/imc/" directly from the IMC device configuration. SaveHwPoints sets
 * defaults on unused points, saves modified ones and resets every slot that no used-point entry
 * names, then either sends the changed URIs to the device or writes them to the connection's
 * config file. The cached UsedHwPtList decides throughout what counts as used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OPSupport;
using Melremex.TTU.TTUFramework;
using Melremex.TTU.TTUFramework.WirelessSensors;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;
using App = OPSupport.App;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Implements IHwPoints for the single device passed at construction; every cache below belongs
    /// to that device and is filled lazily.
    /// </summary>
    internal class THwPoints : IHwPoints
    {
        /// <summary>
        /// Backing store for HwPointList. It is created empty on first read and cleared after a
        /// successful send to the device, so later lookups reload points from the configuration.
        /// </summary>
        private System.Collections.Generic.IList<IHardwarePointBase> m_hwPointList;

        /// <summary>
        /// The device whose configuration every lookup, reset and save goes through; fixed for the
        /// object's life.
        /// </summary>
        private readonly TUCDevice m_device;

        /// <summary>
        /// Cache for UsedHardwarePoints, fetched from the device on first read unless a caller has
        /// already set it.
        /// </summary>
        private System.Collections.ArrayList m_UsedHardwarePoints;

        /// <summary>
        /// Cache of used-point entries: each key is a point reference and each value is text naming
        /// the hardware termination it uses, which the code tests with Contains. Once loaded, it is
        /// not reset anywhere in this class.
        /// </summary>
        private Dictionary<string, string> m_usedHwPtList;

        /// <summary>
        /// Point type chosen by the user, -1 until SwPointType is set; it is passed to every XM
        /// point built here.
        /// </summary>
        private int m_PointType = -1;

        /// <summary>
        /// Maps a relative hardware path to its slot count, for example "/hardware/bo/" to 9 on a
        /// UC400, which yields the slots "/evox/hardware/bo/1/" through "/evox/hardware/bo/9/". The
        /// constructor fills it for file connections, and MaxHwPointCount fills it for any other
        /// connection on first read.
        /// </summary>
        private readonly Dictionary<string, int> m_HwPointInfo = new Dictionary<string, int>();

        private static Functions.Utilities.Utilities_Logger logger = new Functions.Utilities.Utilities_Logger();

        internal THwPoints(TUCDevice a_device)
        {
            // Only file connections get their slot table here; for any other connection
            // m_HwPointInfo stays empty until MaxHwPointCount fills it. Either way, a UC400 ends
            // up with the same eight paths and counts, a UC600 with the same four, and any other
            // device type with none.
            m_device = a_device;

            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.FILE)
            {
                switch (m_device.DeviceType)
                {
                    case DeviceType.UC400:
                        m_HwPointInfo.Add("/hardware/ai/", 5);
                        m_HwPointInfo.Add("/hardware/ao/", 2);
                        m_HwPointInfo.Add("/hardware/bi/", 3);
                        m_HwPointInfo.Add("/hardware/bo/", 9);
                        m_HwPointInfo.Add("/hardware/ui/", 2);
                        m_HwPointInfo.Add("/hardware/press/", 2);
                        m_HwPointInfo.Add("/hardware/modTri/", 3);
                        break;

                    case DeviceType.UC600:
                        m_HwPointInfo.Add("/hardware/bo/", MAX_HwBOPoints_UC600);
                        m_HwPointInfo.Add("/hardware/ui/", MAX_HwUIPoints_UC600);
                        m_HwPointInfo.Add("/hardware/uio/", MAX_HwUIOPoints_UC600);
                        m_HwPointInfo.Add("/hardware/press/", MAX_HwPRESSPoints_UC600);
                        break;
                }

                if (a_device.DeviceType.Equals(DeviceType.UC400))
                {
                    m_HwPointInfo.Add("/hardware/outSelect/", 3);
                }
            }
        }

        #region IHwPoints Members

        public System.Collections.Generic.ICollection<IHardwarePointBase> HwPointList
        {
            // Never null, because the list is created empty on first read. Callers may Clear it,
            // as InitializeHwPoints and both save paths do.
            get { return m_hwPointList ?? (m_hwPointList = new List<IHardwarePointBase>()); }
        }

        public System.Collections.ArrayList UsedHardwarePoints
        {
            // The device is asked only while the cache is null, so assigning null through the
            // setter makes the next read fetch again.
            get { return m_UsedHardwarePoints ?? (m_UsedHardwarePoints = m_device.GetUsedHardwarePoints()); }
            set { m_UsedHardwarePoints = value; }
        }

        public Dictionary<string, string> UsedHwPtList
        {
            get
            {
                if (m_usedHwPtList == null)
                {
                    // Only UC400 and UC600 devices get entries from the application configuration;
                    // every other type gets an empty map that no used-check below can match.
                    if (Parentdevice.DeviceType == DeviceType.UC400 || Parentdevice.DeviceType == DeviceType.UC600)
                    {
                        m_usedHwPtList = Parentdevice.AppConfig.GetUsedHardwarePoints();
                    }
                    else
                        m_usedHwPtList = new Dictionary<string, string>();
                }
                return m_usedHwPtList;
            }
        }

        private Dictionary<string, int> MaxHwPointCount
        {
            get
            {
                // Fills the table only while it is empty, so a table already built by the
                // constructor is kept. Any other device type leaves it empty, and every loop over
                // MaxHwPointCount then does nothing.
                if (m_HwPointInfo.Count == 0)
                {
                    if (m_device.DeviceType.Equals(DeviceType.UC400))
                    {
                        m_HwPointInfo.Add("/hardware/ai/", 5);
                        m_HwPointInfo.Add("/hardware/ao/", 2);
                        m_HwPointInfo.Add("/hardware/bi/", 3);
                        m_HwPointInfo.Add("/hardware/bo/", 9);
                        m_HwPointInfo.Add("/hardware/ui/", 2);
                        m_HwPointInfo.Add("/hardware/press/", 2);
                        m_HwPointInfo.Add("/hardware/modTri/", 3);
                        m_HwPointInfo.Add("/hardware/outSelect/", 3);

                    }
                    else if (m_device.DeviceType.Equals(DeviceType.UC600))
                    {
                        m_HwPointInfo.Add("/hardware/bo/", MAX_HwBOPoints_UC600);
                        m_HwPointInfo.Add("/hardware/ui/", MAX_HwUIPoints_UC600);
                        m_HwPointInfo.Add("/hardware/press/", MAX_HwPRESSPoints_UC600);
                        m_HwPointInfo.Add("/hardware/uio/", MAX_HwUIOPoints_UC600);
                    }
                }
                return m_HwPointInfo;
            }
        }

        /// <summary>
        /// Hardware Point type selected by User
        /// </summary>
        public int SwPointType
        {
            get { return m_PointType; }
            set { m_PointType = value; }
        }

        internal ArrayList UpdatedHwPointList
        {
            get
            {
                // Built afresh on each read from the distinct base-stripped URIs of points whose
                // Modified flag is set; two modified points with the same actual URI add it once.
                // The result therefore changes whenever a point's Modified flag changes.
                var updatedHwPointList = new ArrayList();
                foreach (var hwPoint in HwPointList)
                {
                    if (hwPoint.Modified)
                    {
                        var actualRefUri = TPointUtilities.GetActualRefUri(hwPoint.ReferenceUri);
                        if (!updatedHwPointList.Contains(actualRefUri))
                        {
                            updatedHwPointList.Add(actualRefUri);
                        }
                    }
                }
                return updatedHwPointList;
            }
        }

        /// <summary>
        /// Returns the parent device
        /// </summary>
        public IPointDevice Parentdevice
        {
            get { return m_device; }
        }

        /// <summary>
        /// Gets the list of all hardware points to load
        /// </summary>
        /// <returns></returns>
        private ArrayList GetPointsToLoad()
        {
            // Expands every path and count pair into slot URIs such as "/evox/hardware/ai/1/" and
            // keeps only those whose ActualHwPointUri matches no point in HwPointList. Each listed
            // point is cast to THardwarePointBase for that check.
            var hwPointsToLoad = new ArrayList();
            foreach (var hwPoint in MaxHwPointCount)
            {
                for (ushort counter = 1; counter <= hwPoint.Value; counter++)
                {
                    var isLoaded = false;
                    var pointUri = "/evox" + hwPoint.Key + counter + "/";
                    foreach (var hw in HwPointList)
                    {
                        var hwPoint1 = (THardwarePointBase)hw;
                        if (hwPoint1.ActualHwPointUri == pointUri)
                            isLoaded = true;
                        if (isLoaded)
                            break;
                    }
                    if (!isLoaded)
                        hwPointsToLoad.Add(pointUri);
                }
            }
            return hwPointsToLoad;
        }

        public TStatus LoadAllHwPoints()
        {
            var hwPointsToLoad = GetPointsToLoad();
            // Asks the configuration to fetch only the slots not yet loaded; when every slot is
            // loaded, the list passed is empty. The status of that call is returned unchanged.
            return Parentdevice.AppConfig.GetHwPointFromDeviceByPointUri(hwPointsToLoad);
        }

        public void InitializeHwPoints()
        {
            // Returns at once when a file name is set, leaving the list and HWPointData untouched;
            // the rest runs only for connections without a file name.
            if (!string.IsNullOrEmpty(m_device.ConnectionInfo.FileName)) return;
       
            // Both caches are emptied first, so the keys loaded at the end come only from the
            // steps below.
            HwPointList.Clear();
            m_device.AppConfig.HWPointData.ClearContents();

            // Iterates MaxHwPointCount, so the table is filled on demand for every connection.
            foreach (var device in MaxHwPointCount)
            {
                // Adds one blank smart value per slot, keyed by slot URI, so that LoadHwPoint
                // later finds each one in HWPointData.
                CreateHwPointFromContract(device.Key, device.Value);
            }

            // Wireless zone sensor values are added only for non-ISC devices on non-file
            // connections. Because they join HWPointData before the loop below, they are loaded as
            // points too.
            if (!(m_device is ISCDevice) && m_device.ConnectionInfo.ConnectionType != ConnectionType.FILE)
            {
                UpdateZoneSensorSmartValues();
            }

            //Get the Point info to UI
            foreach (var key in m_device.AppConfig.HWPointData.ConstituantSmartValueKeys)
            {
                // Each key, whether a slot or a sensor, becomes a point in HwPointList through
                // LoadHwPoint, which reads its value from HWPointData.
                LoadHwPoint(key);
            }
        }
        
        /// <summary>
        /// Updates the Zone Sensors Info to Device
        /// </summary>
        private void UpdateZoneSensorSmartValues()
        {
            // Sensor values are created when the read returns 0, unless the details report a
            // sensor type of "NoSensor" or "Undefined".
            if (m_device.WCIInfo.ReadWirelessSensorInformation() == 0)
            {
                // A read of 0 with null sensor details still creates the values; only the two
                // named sensor types stop it.
                if (m_device.WCIInfo.WirelessSensorDetails != null)
                {
                    if (m_device.WCIInfo.WirelessSensorDetails.SensorType.Equals("NoSensor") || m_device.WCIInfo.WirelessSensorDetails.SensorType.Equals("Undefined"))
                        return;                    
                }
                CreateWirelessSensorSmartValues();
             }
        }

        /// <summary>
        /// creating Zone Sensor Smartvalues to Device
        /// </summary>
        private void CreateWirelessSensorSmartValues()
        {
            // Analog sensor URIs get real-valued smart values and multi-state URIs get
            // integer-valued ones. Existing keys are skipped, so the repeated calls from
            // InitializeHwPoints and from both save paths add each key at most once.
            foreach (string sensorKey in WirelessSensorUris.AnalogZoneSensorURIs.Keys)
            {
                var smartValue = TSmartValueFactory.CreateSmartValue("obix:real");

                if (!m_device.AppConfig.HWPointData.ConstituantSmartValueKeys.Contains(sensorKey))
                {
                    m_device.AppConfig.HWPointData.AddSmartValue(sensorKey, smartValue);
                }
            }

            foreach (string sensorKey in WirelessSensorUris.MultiStateZoneSensorURIs.Keys)
            {
                var smartValue = TSmartValueFactory.CreateSmartValue("obix:int");

                if (!m_device.AppConfig.HWPointData.ConstituantSmartValueKeys.Contains(sensorKey))
                {
                    m_device.AppConfig.HWPointData.AddSmartValue(sensorKey, smartValue);
                }
            }
        }

        /// <summary>
        /// Create hw point to UC and add to hw point collection
        /// </summary>
        /// <param name="a_relativeUri"></param>
        /// <param name="a_count"></param>
        private void CreateHwPointFromContract(string a_relativeUri, int a_count)
        {
            // Declared outside the loops, so a path that matches no template leaves it null and
            // nothing is added. A matching path creates a new value on each pass, giving every
            // slot its own instance.
            TSmartValue hwPoint = null;

            switch (m_device.DeviceType)
            {
                case DeviceType.UC400:
                    for (uint counter = 1; counter <= a_count; counter++)
                    {
                        // For example, path "/hardware/bo/" with counter 3 gives
                        // "/evox/hardware/bo/3/". A slot already present in HWPointData keeps its
                        // existing value.
                        var hardwarePointAttributeURI = "/evox" + a_relativeUri + counter + "/";

                        // Each UC400 path maps to one template chosen by substring.
                        // GetCleanHWSmartValue builds the same templates when a slot is reset.
                        if (a_relativeUri.Contains("/ai/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwInput_v1/");
                        else if (a_relativeUri.Contains("/ao/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwOutput_v1/");
                        else if (a_relativeUri.Contains("/ui/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/universalHwInput_v1/");
                        else if (a_relativeUri.Contains("/bi/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwInput_v1/");
                        else if (a_relativeUri.Contains("/bo/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwOutput_v1/");
                        else if (a_relativeUri.Contains("/press/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/pressureHwInput_v1/");
                        else if (a_relativeUri.Contains("/modTri/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/modulatingTriacOutput_v1/");
                        else if (a_relativeUri.Contains("/outSelect/")) hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/outputSelector_v1/");

                        if (hwPoint != null)
                        {
                            if (!m_device.AppConfig.HWPointData.ConstituantSmartValueKeys.Contains(hardwarePointAttributeURI))
                            {
                                m_device.AppConfig.HWPointData.AddSmartValue(hardwarePointAttributeURI, hwPoint);
                            }
                        }
                    }
                    break;

                case DeviceType.UC600:
                    for (uint counter = 1; counter <= a_count; counter++)
                    {
                        var hardwarePointAttributeURI = "/evox" + a_relativeUri + counter + "/";

                        // "/ui/" does not occur inside "/uio/", so the order of these substring
                        // tests does not change which template a UC600 path gets.
                        if (a_relativeUri.Contains("/ui/")) { hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/universalHwInput_v1/"); }
                        else if (a_relativeUri.Contains("/uio/")) { hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/universalHwInputOutput_v1/"); }
                        else if (a_relativeUri.Contains("/bo/")) { hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/binaryHwOutput_v1/"); }
                        else if (a_relativeUri.Contains("/press/")) { hwPoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/pressureHwInput_v1/"); }

                        if (hwPoint != null)
                        {
                            if (!m_device.AppConfig.HWPointData.ConstituantSmartValueKeys.Contains(hardwarePointAttributeURI))
                            {
                                m_device.AppConfig.HWPointData.AddSmartValue(hardwarePointAttributeURI, hwPoint);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Retrieves hw point
        /// If returned point is null, hw point is retrieved although it's not present in hw point collection.
        /// </summary>
        /// <param name="a_hwPointUri"></param>
        /// <param name="a_pointType"></param>
        /// <returns></returns>
        public IHardwarePointBase GetHwPoint(string a_hwPointUri, TPointType a_pointType = TPointType.Generic)
        {
            // Thin public wrapper whose result is never null, because GetHwPointImpl substitutes
            // an empty placeholder point for any miss.
            return GetHwPointImpl(a_hwPointUri, a_pointType);
        }
        /// <summary>
        /// Retrieves all XM HW points.
        /// </summary>
        /// <param name="s_baseHwPointUri"></param>        
        /// <returns></returns>
        public IList<IHardwarePointBase> GetAllXM70HwPoints(string s_baseHwPointUri)
        {
            // Checks terminations 1 through 19 of one XM device and returns, in termination order,
            // the points it can supply. Terminations with neither a loaded point nor a registered
            // XM70 device are left out.
            IList<IHardwarePointBase> xmHWPointList = new List<IHardwarePointBase>();
            for (int i = 1; i <= 19; i++)
            {
                // Example: base "/evox/imc/devices/3/" and i = 12 give "/evox/imc/devices/3/12/",
                // split into evox, imc, devices, 3 and 12. Part 3 then gives config
                // "/evox/imc/config/3/" and part 4 gives termination 12, which fits a base of four
                // segments as in this example.
                string strHwPointUri = s_baseHwPointUri + i + "/";
                string[] uriParts = strHwPointUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var imcConfigURI = "/evox/imc/config/" + uriParts[3] + "/";

                TSmartValue svImcDevice = m_device.AppConfig.IMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(imcConfigURI);
                IHardwarePointBase hwPoint = null;
                // A point already in HwPointList with exactly this reference is reused rather than
                // rebuilt; unlike GetHwPointImpl, this match is by equality, not by substring.
                foreach (IHardwarePointBase hw in HwPointList)
                {
                    if (hw.ReferenceUri == strHwPointUri)
                    {
                        hwPoint = hw;
                        break;
                    }
                }

               if(hwPoint ==null)
               {
                    var deviceType = App.XMDeviceTypes.INVALID;
                    // New points are built only when the config URI is registered as an XM70, with
                    // the termination number choosing the class. Points built here are returned
                    // but not added to HwPointList.
                    if (m_device.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.TryGetValue(imcConfigURI, out deviceType) && deviceType == App.XMDeviceTypes.XM70)
                    {
                        if ((Convert.ToInt32(uriParts[4]) >= 11) && (Convert.ToInt32(uriParts[4]) <= 18))
                        {
                            //Terminations 11-18 are UI
                            hwPoint = new TIMCUniversalHwInput(strHwPointUri, svImcDevice, this, m_PointType, TPointType.Generic);
                        }
                        else if ((Convert.ToInt32(uriParts[4]) >= 5) && (Convert.ToInt32(uriParts[4]) <= 10))
                        {
                            //Terminations 5-10 are UIO
                            hwPoint = new TIMCUniversalHwInputOutput(strHwPointUri, svImcDevice, this, m_PointType, TPointType.Generic);
                        }
                        else if ((Convert.ToInt32(uriParts[4]) >= 1) && (Convert.ToInt32(uriParts[4]) <= 4))
                        {
                            //Terminations 1-4 are BO
                            hwPoint = new TIMCBinaryHwOutputPoint(strHwPointUri, svImcDevice, this, m_PointType);
                        }
                        else if (Convert.ToInt32(uriParts[4]) == 19)
                        {
                            //Termination 19 is PS
                            hwPoint = new TIMCPressureHwInputPoint(strHwPointUri, svImcDevice, this, m_PointType, deviceType);
                        }
                    }
                }

                if (hwPoint != null)
                {
                    xmHWPointList.Add(hwPoint);
                }
            }
            return xmHWPointList;
        }

        public IHardwarePointBase CreateHardwarePoint(string a_referenceUri)
        {
            // Creates a bare point for the reference without consulting the configuration or
            // adding it to HwPointList.
            return new THardwarePointBase(a_referenceUri);
        }

        public IHardwarePointBase LoadHwPoint(string a_referenceUri, TPointType a_pointType = TPointType.Generic)
        {
            IHardwarePointBase curHwPoint = null;

            // The base reference is stripped for the lookup, while the point keeps the caller's
            // original reference; both forms are stored on the point below.
            string hwPointUri = TPointUtilities.GetActualRefUri(a_referenceUri);
            TSmartValue svHardwarePoint;

            // HWPointData, as seeded by InitializeHwPoints, is checked first; only keys missing
            // there are fetched through GetDataForPt.
            var appConfig = m_device.GetAppConfigInstance(false);
            if (appConfig.HWPointData.ConstituantSmartValueKeys.Contains(hwPointUri))
                svHardwarePoint = appConfig.HWPointData.GetSmartValue(hwPointUri);
            else
            {
                svHardwarePoint = appConfig.GetDataForPt(hwPointUri);
            }

            // When neither source has data, the method returns null and the list is left
            // unchanged.
            if (svHardwarePoint != null)
            {
                curHwPoint = HardwarePointFactory.CreateHwPoint(a_referenceUri, svHardwarePoint, this, m_device.DeviceType, a_pointType);
                // The reference, actual URI and Modified flag are set after the factory call, so a
                // freshly loaded point never counts toward UpdatedHwPointList.
                curHwPoint.ReferenceUri = a_referenceUri;
                curHwPoint.ActualHwPointUri = hwPointUri;
                curHwPoint.Modified = false;
            }

            // Only a non-null point is added, and only when the list's Contains does not already
            // report it.
            if ((!HwPointList.Contains(curHwPoint)) && (curHwPoint != null))
            {
                HwPointList.Add(curHwPoint);
            }

            return curHwPoint;
        }

        /// <summary>
        /// Retrieves hw point
        /// </summary>
        /// <param name="a_hwPointUri"></param>
        /// <param name="a_pointType"></param>
        /// <returns></returns>
        internal IHardwarePointBase GetHwPointImpl(string a_hwPointUri, TPointType a_pointType = TPointType.Generic)
        {
            IHardwarePointBase curHwPoint = null;
            //Remove base reference
            string a_strHwPointUri = TPointUtilities.GetActualRefUri(a_hwPointUri);

            // HwPointList is never null, so the else branch below is reached only when the
            // stripped URI is empty, which returns a placeholder.
            if ((HwPointList != null) && (!string.IsNullOrEmpty(a_strHwPointUri)))
            {
                // Matching is by substring, so a loaded point whose reference contains the
                // stripped URI, such as one carrying a base prefix, is returned. The first such
                // point in list order wins, and each point is cast to THardwarePointBase.
                foreach (THardwarePointBase hwPoint in HwPointList)
                {
                    //To get XmDevice100 HwPoint
                    if (hwPoint.ReferenceUri.Contains(a_strHwPointUri))
                    {
                        curHwPoint = hwPoint;
                        break;
                    }
                }

                // If the Hw point was not loaded and it's not a HW Rel point
                if (curHwPoint == null && !a_strHwPointUri.Contains("/rel/"))
                {
                    if (!a_strHwPointUri.StartsWith("/evox/imc/"))
                    {
                        // Non-IMC URIs go through LoadHwPoint, which returns null when the
                        // configuration has no data, leading to the placeholder below.
                        curHwPoint = LoadHwPoint(a_strHwPointUri, a_pointType);
                    }
                    else if ((!a_strHwPointUri.EndsWith("/status/"))
                        && (a_strHwPointUri.StartsWith("/evox/imc/")))
                    {
                        App.AppIMCDeviceConfig appIMCDeviceConfigObj = m_device.AppConfig.IMCDeviceConfig;
                        // Part 3 of the split is the IMC device number and part 4 the termination;
                        // for example, "/evox/imc/devices/2/19/" gives config
                        // "/evox/imc/config/2/" and a pressure input. A non-numeric part 4 makes
                        // Convert.ToInt32 throw.
                        string[] strHwTerminationSplit = a_strHwPointUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        var imcConfigURI = "/evox/imc/config/" + strHwTerminationSplit[3] + "/";

                        TSmartValue svImcDevice = appIMCDeviceConfigObj.IMCConfigDeviceList.GetSmartValue(imcConfigURI);

                        var deviceType = App.XMDeviceTypes.INVALID; 
                        // Devices that are not XM70, including config URIs missing from the
                        // reference list, get a generic TIMCHwInput. An XM70 termination outside 1
                        // to 19 gets no point at all.
                        if (m_device.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.TryGetValue(imcConfigURI, out deviceType) && deviceType == App.XMDeviceTypes.XM70)
                        {
                            if ((Convert.ToInt32(strHwTerminationSplit[4]) >= 11) && (Convert.ToInt32(strHwTerminationSplit[4]) <= 18))
                            {
                                //Terminations 11-18 are UI
                                curHwPoint = new TIMCUniversalHwInput(a_strHwPointUri, svImcDevice, this, m_PointType, a_pointType);
                            }
                            else if ((Convert.ToInt32(strHwTerminationSplit[4]) >= 5) && (Convert.ToInt32(strHwTerminationSplit[4]) <= 10))
                            {
                                //Terminations 5-10 are UIO
                                curHwPoint = new TIMCUniversalHwInputOutput(a_strHwPointUri, svImcDevice, this, m_PointType, a_pointType);
                            }
                            else if ((Convert.ToInt32(strHwTerminationSplit[4]) >= 1) && (Convert.ToInt32(strHwTerminationSplit[4]) <= 4))
                            {
                                //Terminations 1-4 are BO
                                curHwPoint = new TIMCBinaryHwOutputPoint(a_strHwPointUri, svImcDevice, this, m_PointType);
                            }
                            else if (Convert.ToInt32(strHwTerminationSplit[4]) == 19)
                            {
                                //Termination 19 is PS
                                curHwPoint = new TIMCPressureHwInputPoint(a_strHwPointUri, svImcDevice, this, m_PointType, deviceType);
                            }
                        }
                        else
                        {
                            curHwPoint = new TIMCHwInput(a_strHwPointUri, svImcDevice, this, m_PointType);
                        }

                        // Only newly built IMC points are added. Each add for an XM30 or XM32
                        // device also pulls in the used terminations 1 to 4 of that device that
                        // are not yet loaded.
                        if ((curHwPoint != null) && (!HwPointList.Contains(curHwPoint)))
                        {
                            HwPointList.Add(curHwPoint);

                            if (deviceType == App.XMDeviceTypes.XM30 || deviceType == App.XMDeviceTypes.XM32)
                            {
                                LoadOtherXMTerminationInfo(strHwTerminationSplit[3], svImcDevice);
                            }
                        }
                    }
                }
            }
            else
            {
                curHwPoint = new THardwarePointBase(string.Empty);
            }

            // Callers therefore never see null: every miss ends as a point with an empty
            // reference.
            if (curHwPoint == null)
            {
                curHwPoint = new THardwarePointBase(string.Empty);
            }

            return curHwPoint;
        }

        /// <summary>
        /// Adds the used terminations 1-4 of an XM device that are not yet loaded
        /// </summary>
        /// <param name="a_ImcDevNumber"></param>
        /// <param name="a_SVDevice"></param>
        private void LoadOtherXMTerminationInfo(string a_ImcDevNumber, TSmartValue a_SVDevice)
        {
            // Two forms of the same device path: the unprefixed one is matched against point
            // references and used-entry values, and the "/evox" one becomes the URI of each new
            // point.
            var imcDevPath = "/imc/devices/" + a_ImcDevNumber + "/";
            var imcHWPath = "/evox/imc/devices/" + a_ImcDevNumber + "/";
            for (int i = 1; i <= 4; i++)
            {
                // Example: device 2 with i = 3 gives "/imc/devices/2/3/". A listed point whose
                // reference contains that text means this termination is already loaded.
                var path = imcDevPath + i + "/";
                bool pointExists = false;
                foreach (var hw in HwPointList)
                {
                    var hwPoint = (THardwarePointBase)hw;
                    if (hwPoint.ReferenceUri.Contains(path))
                    {
                        pointExists = true;
                        break;
                    }
                }

                if (!pointExists)
                {
                    // A generic input is added only when some used entry names this termination;
                    // one match is enough.
                    foreach (var x in UsedHwPtList)
                    {
                        if (x.Value.Contains(path))
                        {
                            var hwPoint = new TIMCHwInput(imcHWPath + i + "/", a_SVDevice, this, m_PointType);
                            HwPointList.Add(hwPoint);
                            break;
                        }
                    }
                }
            }
        }

        public TStatus SaveHwPoints(bool l_saveToFile)
        {
            TStatus status = TStatus.NOERROR;

            // UC600 devices take their own save path and return its status; everything below is
            // the UC400 path.
            if (Parentdevice.DeviceType == DeviceType.UC600)
            {
                status = SaveUC600HwPoints(l_saveToFile);
                return status;
            }

            #region handle for UC400

            #region Disable ModTriac Enable Bit which is not used

            // Each of the three modulating triacs counts as used only if a used entry names it and
            // that entry's key is itself a modulating triac output point; a reference from any
            // other point type does not keep it enabled.
            var modTriacReferenceList = GetModTriacReferenceList();

            foreach (string reference in modTriacReferenceList)
            {
                //Check if this has been used... if not, then disable it...
                bool isUsed = false;
                foreach (var x in UsedHwPtList)
                {
                    if (x.Value.Contains(reference))
                    {
                        var referenceUri = x.Key;
                        if (TPointUtilities.GetPointTypeByUri(referenceUri) == TPointType.ModTriacOutput)
                        {
                            isUsed = true;
                        }
                    }
                }

                // The point is fetched whether or not it is used, so this may load it. The
                // placeholder returned for a miss fails the cast and is skipped.
                var boPoint = GetHwPoint(reference) as TModTriacOutputPoint;

                //Disable this modTriac if it is not used by another point..
                if (!isUsed && boPoint != null)
                {
                    boPoint.Enable = false;
                    boPoint.Modified = true;

                    //Reset THIS modtriac's references
                    if ((boPoint.DecrementingTriac) > 0 && (boPoint.DecrementingTriac != 255))
                    {
                        var assocBO = GetHwPoint("/hardware/bo/" + boPoint.DecrementingTriac + "/") as IBinaryHwOutputPoint;
                        if (assocBO != null)
                        {
                            assocBO.ModulatingTriac = 255;
                            assocBO.Modified = true;
                        }
                    }
                    if ((boPoint.IncrementingTriac) > 0 && (boPoint.IncrementingTriac != 255))
                    {
                        var assocBO = GetHwPoint("/hardware/bo/" + boPoint.IncrementingTriac + "/") as IBinaryHwOutputPoint;
                        if (assocBO != null)
                        {
                            assocBO.ModulatingTriac = 255;
                            assocBO.Modified = true;
                        }
                    }
                    // The triac's own links are cleared only after both outputs have been looked
                    // up, because those lookups read the old values.
                    boPoint.IncrementingTriac = 255;
                    boPoint.DecrementingTriac = 255;

                }
            }

            #endregion


            #region Setup defaults for UI points (Needs to be Thermistor)

            // Only UI 1 and 2 of a UC400 are checked. An unused one gets filter 0 and is marked
            // modified, so it is saved below.
            ArrayList uiReferenceList = new ArrayList(2);
            uiReferenceList.Add(string.Format("{0}1/", "/hardware/ui/"));
            uiReferenceList.Add(string.Format("{0}2/", "/hardware/ui/"));

            foreach (string reference in uiReferenceList)
            {
                //Check if this has been used... if not, then disable it...
                bool isUsed = false;
                foreach (var x in UsedHwPtList)
                {
                    // Any used entry naming the reference counts, whatever its point type, unlike
                    // the triac check above.
                    if (x.Value.Contains(reference))
                    {
                        isUsed = true;
                        break;
                    }
                }
                if (!isUsed)
                {
                    var uiPoint = GetHwPoint(reference) as IUniversalHwInputBase;
                    if (uiPoint != null)
                    {
                        uiPoint.Filter = 0; //Filter of 0 max
                        uiPoint.Modified = true;
                    }
                }
            }

            #endregion

            // Saves happen only when at least one point is modified, and points whose actual URI
            // contains "/wci/" are never saved on this path.
            if (UpdatedHwPointList.Count > 0)
            {
                foreach (THardwarePointBase hwPoint in HwPointList)
                {
                    if (!hwPoint.ActualHwPointUri.Contains("/wci/"))
                    {
                        if (hwPoint.Modified)
                            hwPoint.Save();
                    }
                }
            }

            // Runs after the saves: every slot that no used entry names is rewritten in the
            // configuration with a clean template, and its URI is returned for sending.
            var refPointList = ResetHwPoints();
            // XM references that no used entry names are reset as well, and XM70 message-time
            // settings are refreshed.
            RemoveXMDescription();

            // Adds the modified points' URIs not already listed, so the send covers both reset and
            // edited slots.
            foreach (string i in UpdatedHwPointList)
            {
                if (!refPointList.Contains(i))
                {
                    refPointList.Add(i);
                }
            }

            // When not saving to a file, the IMC configuration is sent first if any XM device is
            // registered, and then the hardware points; when both run, the hardware send's status
            // replaces the IMC one.
            if (!l_saveToFile)
            {
                if (m_device.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.Count > 0)
                {
                    status = m_device.AppConfig.IMCDeviceConfig.SendIMCDeviceConfigToDevice(m_device.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList, false, false);
                }

                if (refPointList.Count > 0)
                {
                    // Sensor values are refreshed before the send for every non-ISC device,
                    // regardless of connection type.
                    if (!(m_device is ISCDevice))
                    {
                        UpdateZoneSensorSmartValues();
                    }

                    status = m_device.AppConfig.SendHWPtConfigToDevice(refPointList);
                    // Flags are cleared and the list is emptied only on success, so later lookups
                    // reload points from the updated configuration. On failure, the modified
                    // points stay in the list.
                    if (status == TStatus.NOERROR)
                    {
                        foreach (IHardwarePointBase hardwarePoint in HwPointList)
                        {
                            ((THardwarePointBase)hardwarePoint).Modified = false;
                        }
                        HwPointList.Clear();
                    }
                }
            }
            else if (!string.IsNullOrEmpty(m_device.ConnectionInfo.FileName))
            {
                var fileName = m_device.ConnectionInfo.FileName;
                status = m_device.AppConfig.SaveHwPtsToConfigFile(fileName, m_device);
                var imcStatus = m_device.AppConfig.SaveIMCDeviceDetailsToConfigFile(fileName, m_device);
                if (status == TStatus.NOERROR)
                    status = imcStatus;
            }

            #endregion //end of handling UC400 devices

            return status;
        }

        /// <summary>
        /// Save UC600 HW Points
        /// </summary>
        /// <param name="l_saveToFile"></param>
        /// <returns></returns>
        private TStatus SaveUC600HwPoints(bool l_saveToFile)
        {
            TStatus status = TStatus.NOERROR;

            #region handle for UC600

            // Fourteen references: UI 1 to 8 and then UIO 1 to 6, each formatted like
            // "/hardware/uio/3/". Unused ones get filter 0 and are marked modified, as on the
            // UC400 path.
            ArrayList uiuioReferenceList = new ArrayList(MAX_HwUIPoints_UC600 + MAX_HwUIOPoints_UC600);

            //Setup defaults for UI point (Needs to be Thermistor)
            for (int i = 1; i <= MAX_HwUIPoints_UC600; i++)
            {
                string reference = String.Format("{0}{1}/", "/hardware/ui/", i);
                uiuioReferenceList.Add(reference);
            }

            //Setup defaults for UIO point (Needs to be Thermistor)
            for (int i = 1; i <= MAX_HwUIOPoints_UC600; i++)
            {
                string reference = String.Format("{0}{1}/", "/hardware/uio/", i);
                uiuioReferenceList.Add(reference);
            }

            foreach (string reference in uiuioReferenceList)
            {
                //Check if this has been used... if not, then disable it...
                bool isUsed = false;
                foreach (var x in UsedHwPtList)
                {
                    if (x.Value.Contains(reference))
                    {
                        isUsed = true;
                        break;
                    }
                }

                if (!isUsed)
                {
                    var uiPoint = GetHwPoint(reference) as IUniversalHwInputBase;
                    if (uiPoint != null)
                    {
                        uiPoint.Filter = 0; //Filter of 0 max
                        uiPoint.Modified = true;
                    }
                }
            }

            // Unlike the UC400 path, modified points are collected first and then saved, without
            // excluding "/wci/" URIs.
            if (UpdatedHwPointList.Count > 0)
            {
                var lstHWPts = new List<THardwarePointBase>();

                foreach (var hwPoint in HwPointList)
                {
                    if (hwPoint.Modified)
                        lstHWPts.Add((THardwarePointBase)hwPoint);
                }

                if (lstHWPts.Count > 0)
                {
                    foreach (var hwPoint in lstHWPts)
                    {
                        hwPoint.Save();
                    }
                }
            }

            // From here the steps match the UC400 path: reset unused slots, reset XM descriptions,
            // merge the modified URIs, then send or write to file with the same status rules.
            ArrayList refPointList = ResetHwPoints();
            RemoveXMDescription();

            foreach (string i in UpdatedHwPointList)
            {
                if (!refPointList.Contains(i))
                {
                    refPointList.Add(i);
                }
            }

            if (!l_saveToFile)
            {
                var appConfig = m_device.AppConfig;
                var appIMCDeviceConfigObj = appConfig.IMCDeviceConfig;

                if (appIMCDeviceConfigObj.IMCDevicesReferenceList.Count > 0)
                {
                    status = appIMCDeviceConfigObj.SendIMCDeviceConfigToDevice(appIMCDeviceConfigObj.IMCDevicesReferenceList, false, false);
                }

                if (refPointList.Count > 0)
                {
                    if (!(m_device is ISCDevice))
                    {
                        UpdateZoneSensorSmartValues();
                    }

                    status = appConfig.SendHWPtConfigToDevice(refPointList);
                    if (status == TStatus.NOERROR)
                    {
                        foreach (IHardwarePointBase hardwarePoint in HwPointList)
                        {
                            ((THardwarePointBase)hardwarePoint).Modified = false;
                        }
                        HwPointList.Clear();
                    }
                }
            }
            else if (!string.IsNullOrEmpty(m_device.ConnectionInfo.FileName))
            {
                var fileName = m_device.ConnectionInfo.FileName;
                status = m_device.AppConfig.SaveHwPtsToConfigFile(fileName, m_device);
                var imcStatus = m_device.AppConfig.SaveIMCDeviceDetailsToConfigFile(fileName, m_device);
                if (status == TStatus.NOERROR)
                    status = imcStatus;
            }

            #endregion

            return status;
        }

        /// <summary>
        /// Removes the x m description.
        /// </summary>
        private void RemoveXMDescription()
        {
            // An IMC reference with an empty URI is never treated as used, so it goes straight to
            // the reset, which then acts on the placeholder point.
            foreach (TPointReference x in Parentdevice.HwSupport.XMSupport.IMCReferences)
            {
                bool pointExists = false;

                if (!string.IsNullOrEmpty(x.ReferenceUri))
                {
                    string xmHwConfigURI = x.ReferenceUri;
                    foreach (var y in UsedHwPtList)
                    {
                        if (y.Value.Contains(xmHwConfigURI))
                        {
                            pointExists = true;
                            break;
                        }
                    }
                }

                if (!pointExists)
                {
                    // GetHwPointImpl may load or build the point, so an unused reference can end
                    // up in HwPointList before its reset.
                    IHardwarePointBase hw = GetHwPointImpl(x.ReferenceUri);
                    if (hw != null)
                    {
                        hw.ResetHwPoint("XM");
                    }
                }
            }

            // Each IMC config value is looked up by its relative URI in the reference list. Only
            // XM70 devices get their send time recomputed and stored as configuration entry 45 in
            // that value's nvData.
            foreach (TSmartValue x in m_device.AppConfig.IMCDeviceConfig.IMCConfigDeviceList)
            {
                //For XM devices, reset the maximum message time
                string xmDevicePath = x.RelativeURI;
                var deviceType = App.XMDeviceTypes.INVALID;
                if (m_device.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.TryGetValue(xmDevicePath, out deviceType)
                    && deviceType == App.XMDeviceTypes.XM70)
                {
                    string strMaxSendTime = GetMaxSendTime(xmDevicePath);
                    var NVDataConfigSvLocalRefsSetting = x.GetSmartValue("nvData");
                    m_device.AppConfig.IMCDeviceConfig.SetConfigurationData("45", ref NVDataConfigSvLocalRefsSetting, m_device.AppConfig.IMCDeviceConfig.PopulateConfigData(45, strMaxSendTime));
                }
            }
        }

        #region Calculate Max Send Time
        /// <summary>
        /// False by default, and nothing in this class sets it, so GetMaxSendTime then returns the
        /// fixed MAX_SEND_TIME.
        /// </summary>
        protected bool CalculateMaxSendTime { get; set; }

        private string GetMaxSendTime(string a_baseIMCRef)
        {
            // The result is two uppercase hex digits. "0A" survives only when calculation is on
            // and no used termination is found.
            var strMaxSendTime = "0A";

            if (CalculateMaxSendTime)
            {
                ArrayList lMaxSendTimes = new ArrayList();

                for (int i = 1; i <= 19; i++)
                {
                    // Turns the config URI into the used-entry form, for example
                    // "/evox/imc/config/3/" with i = 5 into "/imc/devices/3/5/". The trailing
                    // slash keeps termination 1 from matching 10 to 19.
                    string refForImcPt = a_baseIMCRef.Replace("/evox/imc/config", "/imc/devices") + i + "/";
                    foreach (var x in UsedHwPtList)
                    {
                        if (x.Value.Contains(refForImcPt))
                        {
                            IPointBase strPtRef = Parentdevice.Points.GetPoint(x.Key);
                            // Each used point's update interval is rounded to whole seconds by
                            // Convert.ToInt32.
                            lMaxSendTimes.Add(Convert.ToInt32((strPtRef).UpdateInterval.TotalSeconds));
                        }
                    }
                }

                // The ascending sort puts the shortest interval first. Example: 30 s gives
                // floor(15) - 1 = 14, formatted "0E"; 4 s gives 1, which is raised to the minimum
                // of 2 and formatted "02".
                lMaxSendTimes.Sort();
                if (lMaxSendTimes.Count > 0)
                {
                    //Per ICD18 3.7.1, Max Send Time of XM Device = min(UI poll time)/2 -1, if any slave has a no NOT poll time of less than 2 seconds, xm device max send time = 2 seconds
                    strMaxSendTime = Convert.ToInt32(Math.Max(Math.Floor(Convert.ToInt32(lMaxSendTimes[0]) / 2.0) - 1, 2)).ToString("X2");
                }
            }
            else
            {
                strMaxSendTime = App.AppIMCDeviceConfig.MAX_SEND_TIME.ToString("X2");
            }

            return strMaxSendTime;
        }
        #endregion Calculate Max Send Time

        private static ArrayList GetModTriacReferenceList()
        {
            // The three UC400 modulating triac references, "/hardware/modTri/1/" through
            // "/hardware/modTri/3/", matching MAX_HwMODTRIPoints.
            var modTriacReferenceList = new ArrayList(3);

            modTriacReferenceList.Add(string.Format("{0}1/", "/hardware/modTri/"));
            modTriacReferenceList.Add(string.Format("{0}2/", "/hardware/modTri/"));
            modTriacReferenceList.Add(string.Format("{0}3/", "/hardware/modTri/"));

            return modTriacReferenceList;
        }

        private ArrayList ResetHwPoints()
        {
            // Walks every slot of MaxHwPointCount and returns the "/evox" URIs of the slots it
            // reset. A slot is used when a used entry whose termination type is not "TOV" contains
            // its path, such as "/hardware/bo/3/"; the trailing slash keeps slot 1 from matching
            // slot 10 or higher.
            var refPointList = new ArrayList();

            foreach (KeyValuePair<string, int> nextPoint in MaxHwPointCount)
            {
                string strHardwareUri = nextPoint.Key;
                int maxhardware = nextPoint.Value;
                for (ushort counter = 1; counter <= maxhardware; counter++)
                {
                    bool isUsed = false;
                    string strHardwarePointUri = "/evox" + strHardwareUri + counter + "/";
                    string strTerminationFormatted = strHardwareUri + counter + "/";

                    foreach (var partialRef in UsedHwPtList)
                    {
                        //If point doesn't have a Termination reference to its node, do not consider it as used
                        if (THwIOTypes.GetHwTerminationType(partialRef.Value) != "TOV")
                        {
                            if (partialRef.Value.Contains(strTerminationFormatted))
                            {
                                isUsed = true;
                                break;
                            }
                        }
                    }

                    if (!isUsed)
                    {
                        // Each unused slot is rewritten with a fresh template from
                        // GetCleanHWSmartValue. A path with no template is skipped and not
                        // returned.
                        var svHardwarePoint = GetCleanHWSmartValue(strHardwareUri);
                        if (svHardwarePoint != null)
                        {
                            m_device.AppConfig.UpdateDataForHardwarePt(strHardwarePointUri, svHardwarePoint);
                            refPointList.Add(strHardwarePointUri);
                        }
                    }
                }
            }

            return refPointList;
        }


        /// <summary>
        /// Resets the hardware points based on a list of used hardware points.
        /// The list passed in should contain the hwPt details that were determined
        /// being used for pt calibration. Returns true is resetting hw points is successful
        /// </summary>
        /// <param name="a_HwPtList"></param>
        /// <returns></returns>
        public bool ResetHwPoints(List<string> a_HwPtList)
        {
            // Takes the opposite selection to the overload above: slots named in the given list
            // are reset and only those are sent. It returns true only if at least one slot was
            // reset and the send reported NOERROR, so an empty list gives false without any send.
            bool status = false;
            var refPointList = new ArrayList();

            foreach (KeyValuePair<string, int> nextPoint in MaxHwPointCount)
            {
                string strHardwareUri = nextPoint.Key;
                int maxhardware = nextPoint.Value;
                for (ushort counter = 1; counter <= maxhardware; counter++)
                {
                    bool isUsed = false;
                    string strHardwarePointUri = "/evox" + strHardwareUri + counter + "/";
                    string strTerminationFormatted = strHardwareUri + counter + "/";

                    foreach (string partialRef in a_HwPtList)
                    {
                        //If point doesn't have a Termination reference to its node, do not consider it as used
                        if (THwIOTypes.GetHwTerminationType(partialRef) != "TOV")
                        {
                            if (partialRef.Contains(strTerminationFormatted))
                            {
                                isUsed = true;
                                break;
                            }
                        }
                    }

                    if (isUsed && !refPointList.Contains(strHardwarePointUri))
                    {
                        var svHardwarePoint = GetCleanHWSmartValue(strHardwareUri);
                        if (svHardwarePoint != null)
                        {
                            m_device.AppConfig.UpdateDataForHardwarePt(strHardwarePointUri, svHardwarePoint);
                            refPointList.Add(strHardwarePointUri);
                        }
                    }
                }
            }

            if (refPointList.Count > 0)
            {
                var stat = m_device.AppConfig.SendHWPtConfigToDevice(refPointList);

                if (stat == TStatus.NOERROR)
                    status = true;
            }

            return status;
        }

        /// <summary>
        /// Gets the Clean SmartValue to construct Hardware Points
        /// </summary>
        /// <param name="refUri"></param>
        /// <returns></returns>
        private TSmartValue GetCleanHWSmartValue(string refUri)
        {
            // Returns a new template for the path, or null for a path or device type it does not
            // handle. Some templates are pre-set below so that a reset slot carries no linear
            // points and no triac links.
            TSmartValue svHardwarePoint = null;

            if (m_device.DeviceType == DeviceType.UC400)
            {
                if (refUri.Contains("/ai/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwInput_v1/"); }
                else if (refUri.Contains("/ao/"))
                {
                    svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwOutput_v1/");
                    var linearPoints = svHardwarePoint.GetSmartValue("linearPts");
                    ResetLinearPoint(linearPoints);

                    var secondaryPoints = svHardwarePoint.GetSmartValue("secondaryPts");
                    ResetLinearPoint(secondaryPoints);
                }
                else if (refUri.Contains("/ui/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/universalHwInput_v1/"); }
                else if (refUri.Contains("/bi/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwInput_v1/"); }
                else if (refUri.Contains("/bo/"))
                {
                    svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwOutput_v1/");
                    // 255 is the same no-link value that SaveHwPoints writes when it unlinks an
                    // output from a triac.
                    svHardwarePoint.ConstituantSmartValues["modulatingTriac"].SetValue(255);
                }
                else if (refUri.Contains("/press/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/pressureHwInput_v1/"); }
                else if (refUri.Contains("/modTri/"))
                {
                    svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/modulatingTriacOutput_v1/");
                    // Both triac links are marked NotDefined rather than given a value.
                    svHardwarePoint.ConstituantSmartValues["incTriac"].State = TSmartValue.TPropertyStatus.NotDefined;
                    svHardwarePoint.ConstituantSmartValues["decTriac"].State = TSmartValue.TPropertyStatus.NotDefined;
                }
                else if (refUri.Contains("/outSelect/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc400/outputSelector_v1/"); }


            }
            else if (m_device.DeviceType == DeviceType.UC600)
            {
                if (refUri.Contains("/ui/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/universalHwInput_v1/"); }
                else if (refUri.Contains("/uio/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/universalHwInputOutput_v1/"); }
                else if (refUri.Contains("/bo/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/binaryHwOutput_v1/"); }
                else if (refUri.Contains("/press/")) { svHardwarePoint = TSmartValueFactory.CreateSmartValue("melremex:uc600/pressureHwInput_v1/"); }
            }
            return svHardwarePoint;
        }

        private void ResetLinearPoint(TSmartValue a_SmartValue)
        {
            // A null argument is ignored.
            if (a_SmartValue != null)
            {
                a_SmartValue.ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.NotDefined;
                a_SmartValue.ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.NotDefined;
                a_SmartValue.ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.NotDefined;
                a_SmartValue.ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.NotDefined;
            }
        }

        public ICollection<IPointReference> GetReferencePoints(DeviceType a_DeviceType, THwPointTypes a_pointType)
        {
            // Builds references by point type. The device type changes only the counts for BO,
            // press and UI; AI, AO, modulating triac and output selector always use UC400 counts,
            // UIO always uses the UC600 count, and any type not listed yields an empty collection.
            ICollection<IPointReference> refCol = new List<IPointReference>();
            switch (a_pointType)
            {
                case THwPointTypes.AI:
                    for (ushort i = 1; i <= MAX_HwAIPoints; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/ai/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    break;
                case THwPointTypes.AO:
                    for (ushort i = 1; i <= MAX_HwAOPoints; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/ao/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    break;
                case THwPointTypes.BI:
                    for (ushort i = 1; i <= MAX_HwBIPoints; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/bi/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    // BI also lists the two AO slots after its three BI slots, giving five
                    // references in all.
                    for (ushort i = 1; i <= MAX_HwAOPoints; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/ao/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    break;
                case THwPointTypes.BO:
                    int maxCount = (DeviceType.UC600.Equals(a_DeviceType)) ? MAX_HwBOPoints_UC600 : MAX_HwBOPoints;
                    for (ushort i = 1; i <= maxCount; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/bo/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    break;
                case THwPointTypes.ModulatingTriac:
                    {
                        for (ushort i = 1; i <= MAX_HwMODTRIPoints; i++)
                        {
                            TPointReference pointReference = new TPointReference("/hardware/modTri/" + i + "/", m_device);
                            refCol.Add(pointReference);
                        }
                    }
                    break;
                case THwPointTypes.Press:
                    {
                        int maxpressCount = (DeviceType.UC600.Equals(a_DeviceType)) ? MAX_HwPRESSPoints_UC600 : MAX_HwPRESSPoints;
                        for (ushort i = 1; i <= maxpressCount; i++)
                        {
                            TPointReference pointReference = new TPointReference("/hardware/press/" + i + "/", m_device);
                            refCol.Add(pointReference);
                        }
                    }
                    break;
                case THwPointTypes.UI: 
                    {
                        int maxUICount = (DeviceType.UC600.Equals(a_DeviceType)) ? MAX_HwUIPoints_UC600 : MAX_HwUIPoints;
                        for (ushort i = 1; i <= maxUICount; i++)
                        {
                            TPointReference pointReference = new TPointReference("/hardware/ui/" + i + "/", m_device);
                            refCol.Add(pointReference);
                        }
                    }
                    break;
                case THwPointTypes.UIO:
                    for (ushort i = 1; i <= MAX_HwUIOPoints_UC600; i++)
                    {
                        TPointReference pointReference = new TPointReference("/hardware/uio/" + i + "/", m_device);
                        refCol.Add(pointReference);
                    }
                    break;
                case THwPointTypes.OutSelector:
                    {
                        for (ushort i = 1; i <= MAX_OutputSelectorPoints; i++)
                        {
                            TPointReference pointReference = new TPointReference("/hardware/outSelect/" + i + "/", m_device);
                            refCol.Add(pointReference);
                        }
                    }
                    break;
            }
            return refCol;
        }

        //UC400
        private const int MAX_HwAIPoints = 5;
        /// <summary>
        /// UC400 slot counts used by GetReferencePoints; m_HwPointInfo repeats the same values as
        /// literals, so any change must be made in both places.
        /// </summary>
        private const int MAX_HwAOPoints = 2;
        private const int MAX_HwBIPoints = 3;
        private const int MAX_HwBOPoints = 9;
        private const int MAX_HwPRESSPoints = 2;
        private const int MAX_HwUIPoints = 2;
        private const int MAX_HwMODTRIPoints = 3;
        private const int MAX_OutputSelectorPoints = 3;

        //UC600
        private const int MAX_HwBOPoints_UC600 = 4;
        /// <summary>
        /// UC600 slot counts, shared by m_HwPointInfo, the UC600 save path and GetReferencePoints.
        /// </summary>
        private const int MAX_HwPRESSPoints_UC600 = 1;
        private const int MAX_HwUIPoints_UC600 = 8;
        private const int MAX_HwUIOPoints_UC600 = 6;

        #endregion
    }
}
