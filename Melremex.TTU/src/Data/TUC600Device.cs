using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using TOPBase;
using Melremex.TTU.Data.Config;
using Melremex.TTU.Data.UC400;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// UC600 Device Implementation
    /// </summary>
    internal class TUC600Device : TUCDevice, IUC600Device, TTUFramework.Interface.IFirmwareInfo
    {
        #region Private Fields

        /// <summary>
        /// TD7 display settings.
        /// </summary>
        private ITD7DisplaySettings m_displaySettings;

        /// <summary>
        /// UC400 Discovery.
        /// </summary>
        private UC400.TUC400Discovery m_Discovery;

        /// <summary>
        /// Custom Reports.
        /// </summary>
        private TCustomReports m_customReports;

        private const double UC600_SCHEDULE_FIRMWARE_VERSION = 3.0;

        private AppSecurity appSecurity = null;

        #endregion Private Fields

        #region Properties

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        public override DeviceType DeviceType
        {
            get { return DeviceType.UC600; }
        }

        public ITD7DisplaySettings TD7DisplaySettings
        {
            get { return m_displaySettings ?? (m_displaySettings = TTD7DisplaySettings.CreateInstance((IDevice)AppConfig._TDevice)); }
        }

        /// <summary>
        /// Gets the discovery.
        /// </summary>
        public override IDiscovery Discovery
        {
            get { return m_Discovery; }
        }
        /// <summary>
        /// Gets the disable notification class for datalog.
        /// </summary>
        /// <value>The boolean value True if notification class is disabled.</value>
        public override bool DisableNotificationClassForDatalog
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the event log associated with the device.
        /// </summary>
        public IEventLog EventLog { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Device configuration is set.
        /// </summary>
        public override bool IsUnitConfigurationSaved
        {
            get
            {
                return CheckUC600UnitConfiguration();
            }
        }

        /// <summary>
        /// Get Reports instance of the device.
        /// </summary>
        public ICustomReports CustomReports
        {
            get { return m_customReports ?? (m_customReports = new Data.TCustomReports(this)); }
        }


        #endregion Properties

        #region Constructor

        /// <summary>
        /// device constructor
        /// </summary>
        public TUC600Device()
        {
            InitializeObjects();
        }

        /// <summary>
        /// GUI constructor
        /// </summary>
        /// <param name="a_connectionInfo">device connectionInfo</param>
        public TUC600Device(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_lobby)
            : base(a_connectionInfo)
        {
            InitializeObjects();

            // A simulator without a loaded file starts from freshly initialised hardware points
            // instead of loading them.
            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.Simulator)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }

            Initialize(a_connectionInfo, a_about, a_lobby);
        }

        /// <summary>
        /// device constructor
        /// </summary>
        /// <param name="a_connectionInfo">device connectionInfo</param>
        public TUC600Device(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_lobby)
            : base(a_connectionInfo)
        {
            InitializeObjects();

            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.Simulator)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }
            
            Initialize(a_bacnetName, a_connectionInfo, a_about, a_lobby);
        }

        /// <summary>
        /// Distributed System constructor
        /// </summary>
        /// <param name="a_connectionInfo">device connectionInfo</param>
        public TUC600Device(IConnectionInfo a_connectionInfo)
            : base(a_connectionInfo)
        {
            // Set again before InitializeObjects because that method reads ConnectionInfo to
            // decide whether to create the event log.
            ConnectionInfo = a_connectionInfo;
            InitializeObjects();

            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.Simulator)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }
        }

        /// <summary>
        /// This function initializes the common objects needed for all constructors
        /// </summary>
        private void InitializeObjects()
        {
            SessionDataLogger = new TPointDeviceSessionDataLogger(this);
            Trends = new TPointDeviceTrends(this);
            m_Discovery = new UC400.TUC400Discovery(this);
            SetSupportsMSTPDiscovery(true);

            // Simulator connections, and file connections, which have no address, get no event
            // log, so EventLog stays null for them.
            if (ConnectionInfo != null)
            {
                if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.Simulator) && !string.IsNullOrEmpty(ConnectionInfo.Address))
                {
                    EventLog = new TEventLog(ConnectionInfo.Address);
                }
            }
        }
        #endregion Constructor

        /// <summary>
        /// This function loads the definitions of all the existing points in this device
        /// </summary>
        /// <param name="a_worker">BackgroundWorker class instance.</param>
        /// <param name="a_evtArgs">DoPointConfigLoadWork Event Args</param>
        public override TStatus LoadPointsData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // Cancellation is checked only before loading starts; once base loading begins it runs
            // to completion.
            if ((null != a_worker) && a_worker.CancellationPending)
            {
                a_evtArgs.Cancel = true;
                return TStatus.CANCELED;
            }
            TStatus retVal = base.LoadPointsData(a_worker, a_evtArgs);

            if (null != a_worker)
                a_worker.ReportProgress(25, TPointUtilities.GetResourceString("s100117"));
            // Hardware points are loaded only after the base points succeed; their status becomes
            // the result, while the IMC device list load is not checked.
            if (TStatus.OK != retVal)
                return retVal;

            //Load hw points
            retVal = HardwarePointsImpl.LoadAllHwPoints();
            
            if (null != a_worker)
                a_worker.ReportProgress(50, TPointUtilities.GetResourceString("s100118"));

            //load IMCDevicesList
            AppConfig.IMCDeviceConfig.GetIMCDevicesListFromDevice();

            return retVal;
        }

        /// <summary>
        /// Pre update reference.
        /// </summary>
        /// <param name="a_ReferencingPoint">Referencing Point.</param>
        public override void PreUpdateReference(IPointBaseLight a_ReferencingPoint)
        {
            IHwPoints hwPt = HardwarePoints;
            bool pointExits = false;

            // The referencing point's own entry is dropped first so it does not count as another
            // user of the hardware point below.
            if (hwPt.UsedHwPtList.ContainsKey(a_ReferencingPoint.PointUri))
            {
                hwPt.UsedHwPtList.Remove(a_ReferencingPoint.PointUri);
            }

            if (!string.IsNullOrEmpty(a_ReferencingPoint.ReferenceUri))
            {
                string actualPtRefUri = TPointUtilities.GetActualRefUri(a_ReferencingPoint.ReferenceUri).Replace("/evox", string.Empty);
                // Matching is a substring test on the stored reference with "/evox" removed, so
                // one stored reference may match several points.
                foreach (KeyValuePair<string, string> hwRef in hwPt.UsedHwPtList)
                {
                    if (hwRef.Key != a_ReferencingPoint.PointUri && hwRef.Value.Contains(actualPtRefUri))
                    {
                        pointExits = true;
                        break;
                    }
                }
            }

            // The hardware point is removed from the list only when no other point still
            // references it.
            if (!pointExits)
            {
                IHardwarePointBase hwPoint = hwPt.GetHwPoint(a_ReferencingPoint.ReferenceUri, TPointType.DEFAULT);
                if (null != hwPoint && hwPt.HwPointList.Contains(hwPoint))
                {
                    hwPt.HwPointList.Remove(hwPoint);
                }
            }
        }

        /// <summary>
        /// Post update reference.
        /// </summary>
        /// <param name="a_PointUri">Point Uri.</param>
        /// <param name="a_ReferenceUri">Referenced hw point path.</param>
        public override void PostUpdateReference(string a_PointUri, string a_ReferenceUri)
        {
            // Keeps the used list in step with the new reference: an empty reference removes the
            // entry, a non-empty one adds or replaces it.
            Dictionary<string, string> usedPtList = HardwarePoints.UsedHwPtList;
            if (usedPtList.ContainsKey(a_PointUri))
            {
                if (!string.IsNullOrEmpty(a_ReferenceUri))
                {
                    usedPtList[a_PointUri] = a_ReferenceUri;
                }
                else
                {
                    usedPtList.Remove(a_PointUri);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(a_ReferenceUri))
                {
                    usedPtList.Add(a_PointUri, a_ReferenceUri);
                }
            }
        }

        /// <summary>
        /// Overriden to save points to either the device or file.
        /// </summary>
        /// <param name="a_saveToFile">boolean to indicate whether the points should be saved to file</param>
        /// <returns>
        /// operation status
        /// </returns>
        public override TStatus SavePoints(bool a_saveToFile)
        {
            //save generic points
            TStatus retVal = base.SavePoints(a_saveToFile);
            // Hardware points are saved only after the generic points save succeeds.
            if (retVal != TStatus.OK)
            {
                return retVal;
            }

            //save hw points
            retVal = HardwarePointsImpl.SaveHwPoints(a_saveToFile);

            return retVal;
        }

        /// <summary>
        /// Adds the supported analog input hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void AddSupportedAnalogInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Universals);
            a_SupportedPoints.Add(THwPointTypes.UC600_Thermistor);
            a_SupportedPoints.Add(THwPointTypes.UC600_DAT);
        }

        /// <summary>
        /// Gets the supported analog output hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void GetSupportedAnalogOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Thermistor);
        }

        /// <summary>
        /// Gets the supported binary input hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void GetSupportedBinaryInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Universals);
            a_SupportedPoints.Add(THwPointTypes.UC600_Thermistor);
            a_SupportedPoints.Add(THwPointTypes.UC600_Relays);
        }

        /// <summary>
        /// Gets the supported binary output hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void GetSupportedBinaryOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Relays);
        }

        /// <summary>
        /// Gets the supported multi state input hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void GetSupportedMultiStateInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Universals);
            a_SupportedPoints.Add(THwPointTypes.UC600_Thermistor);
            a_SupportedPoints.Add(THwPointTypes.UC600_DAT);
        }

        /// <summary>
        /// Gets the supported multi state output hw points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        protected override void GetSupportedMultiStateOututHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Thermistor);
        }

        /// <summary>
        /// Gets the supported BO hw feedback points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        public override void GetSupportedBOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Universals);
            a_SupportedPoints.Add(THwPointTypes.UC600_Dry_Contacts);
        }

        /// <summary>
        /// Gets the supported MO hw feedback points.
        /// </summary>
        /// <param name="a_SupportedPoints">The supported points.</param>
        public override void GetSupportedMOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.UC600_Universals);
        }

        /// <summary>
        ///  Return the type of the DO relay/Dry Contact, SSR Output, MOD Out etc
        /// </summary>
        /// <param name="a_pointIndex">Point Index</param>
        /// <returns>String containing Hardware Type</returns>
        protected internal override string GetBOTerminationType(int a_pointIndex)
        {
            return "Relay";
        }

        /// <summary>
        /// Gets the used hw point list.
        /// </summary>
        /// <returns>Used hardware point list.</returns>
        public override Dictionary<string, string> GetUsedHwPtList()
        {
            return HardwarePoints.UsedHwPtList;
        }

        /// <summary>
        /// Get Hw point for the specified reference uri.
        /// </summary>
        /// <param name="a_referenceUri">Uri to be hooked on to.</param>
        /// <param name="a_pointType">Point Type.</param>
        /// <returns>Hardware point object.</returns>
        public override IHardwarePointBase GetHwPoint(string a_referenceUri, TPointType a_pointType = TPointType.DEFAULT)
        {
            return HardwarePoints.GetHwPoint(a_referenceUri, a_pointType);
        }

        /// <summary>
        /// Get Hw point for the specified point.
        /// </summary>
        /// <param name="a_point">Point.</param>
        /// <returns>Hardware point object.</returns>
        public override IHardwarePointBase GetHwPoint(IPointBase a_point)
        {
            IHardwarePointBase hwPoint;
            IPointBaseLight pointLite = a_point.PointStatusInfo;
            if ((null != pointLite) && !string.IsNullOrEmpty(pointLite.ReferenceUri))
            {
                hwPoint = GetHwPoint(pointLite.ReferenceUri, pointLite.PointType);
            }
            else
            {
                hwPoint = base.GetHwPoint(a_point);
            }

            return hwPoint;
        }

        /// <summary>
        /// Provides the instance of the time configurationclass
        /// </summary>
        /// <returns>A time configuration object, specific to this device</returns>
        public override ITimeConfig GetTimeConfigInstance()
        {
            return new UC600TimeConfig();
        }

        /// <summary>
        /// This method is implemented by checking the IMCDevicesList SmartInstances
        /// </summary>
        /// <returns>IMC Communication status of the device with connected modules</returns>
        public string GetIMCCommunicationStatus()
        {
            string imcStatus = "Error";
            AppIMCDeviceConfig imcDeviceConfig = AppConfig.IMCDeviceConfig;
            // Controllers without expansion-module support always report "Error" without querying
            // the device.
            if (!IsControllerSupportIMC)
            {
                return imcStatus;
            }
            // get discovered imc devices list
            if (imcDeviceConfig.GetIMCDiscoveredDevicesListFromDevice() == TStatus.OK)
            {
                imcStatus = "No XMs Configured";
                // Discovery succeeding with no modules is reported as no XMs configured rather
                // than an error.
                if (imcDeviceConfig.IMCDiscoveredDeviceList.ConstituantSmartValueKeys.Count > 0)
                {
                    imcStatus = "Error";
                    // The status of the last discovered module wins; an unknown status leaves
                    // "Error" only if no earlier module set a value.
                    foreach (TObjectModel.TObjectMgr.TSmartValue smImcId in imcDeviceConfig.IMCDiscoveredDeviceList)
                    {
                        string status = smImcId.ConstituantSmartValues["status"].GetValue().ToString();

                        if (status.ToLower().Equals("commloss"))
                        {
                            imcStatus = "Comm Down";
                        }
                        else if (status.ToLower().Equals("extradevice"))
                        {
                            imcStatus = "Comm Up";
                        }
                        else if (status.ToLower().Equals("ok"))
                        {
                            imcStatus = "Comm Up";
                        }
                    }
                }
            }

            return imcStatus;
        }

        /// <summary>
        /// Get the Location for the FileName specified for the UC600 Device
        /// </summary>
        /// <param name="fileNameWithExtension">File name with extension</param>
        /// <returns>The location where the file needs to be transferred</returns>
        public override string GetLocationForFileTransfer(string fileNameWithExtension)
        {
            string transferLocation;
            string extension = Path.GetExtension(fileNameWithExtension);
            // The extension match is case-sensitive, so ".BIN" falls through to "cfg".
            switch (extension)
            {
                case ".bin":
                case ".uc8":
                    transferLocation = "app";
                    break;
                case ".bc":
                    transferLocation = "tgp";
                    break;
                case ".zip":
                    transferLocation = "zip";
                    break;
                case ".ui":
                    transferLocation = "ui";
                    break;
                default:
                    transferLocation = "cfg";
                    break;
            }
            return transferLocation;
        }

        /// <summary>
        /// Check if the selected file is valid for the selected backup
        /// </summary>
        /// <param name="a_FileName">File Path</param>
        /// <returns> true if the extension is valid and, for a .zip, the backup contents are valid, else false</returns>
        public override bool IsFileValidForTransfer(string a_FileName)
        {
            // Empty names throw rather than return false, so callers must guard before calling.
            if (string.IsNullOrEmpty(a_FileName))
            {
                throw new ArgumentNullException("a_FileName");
            }

            if (!File.Exists(a_FileName))
            {
                throw new FileNotFoundException("File not found.", a_FileName);
            }

            bool isFileValid = false;

            string fileName = Path.GetFileName(a_FileName);
            string fileExtension = Path.GetExtension(fileName);
            if (IsValidFileExtension(fileExtension))
            {
                if (fileExtension.ToLower().Equals(".zip"))
                {
                    // The archive is unpacked into a temp folder named after the zip, cleared
                    // first so files left by an earlier run cannot make an incomplete backup look
                    // complete.
                    string tempPath = string.Format(@"{0}\{1}\", Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName));
                    try
                    {
                        if (Directory.Exists(tempPath))
                        {
                            Utilities_Files.deleteFolder(tempPath);
                        }
                        Utilities_Files.UnZip(a_FileName, tempPath);
                        // Each required backup file is checked only while all earlier ones were
                        // found, so the first missing file leaves the result false.
                        bool backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "cfg.bak"));
                        if (backupValid) backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "data.bak"));
                        if (backupValid) backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "tgp.bak"));
                        if (backupValid) backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "custom.bak"));
                        if (backupValid)
                        {
                            backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "uidata.bak"));
                            if (backupValid)
                            {
                                backupValid = File.Exists(string.Format(@"{0}{1}", tempPath, "ControllerInfo.bak"));
                                if (backupValid)
                                {
                                    double uc600FirmwareVersion = 0;
                                    double.TryParse(this.About.ApplicationSoftware.Version.Value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out uc600FirmwareVersion);
                                    XmlReader reader = XmlReader.Create(tempPath + "ControllerInfo.bak");
                                    XmlDocument xdoc = new XmlDocument();
                                    xdoc.Load(reader);
                                    XmlNodeList softwareItems = xdoc.SelectNodes("ControllerInfo/*[self::SoftwareItem]");
                                    double fileFirmwareVersion = 0;
                                    foreach (XmlNode softwareItem in softwareItems)
                                    {
                                        // If several UC600 items exist, the last one read decides
                                        // the file version.
                                        if (softwareItem.SelectSingleNode("*[self::Name]").InnerText.Equals("UC600"))
                                        {
                                            double.TryParse(softwareItem.SelectSingleNode("*[self::Version]").InnerText.ToString(), NumberStyles.Any,
                                                CultureInfo.InvariantCulture, out fileFirmwareVersion);
                                        }
                                    }
                                    reader.Close();
                                    // A backup made by firmware newer than the device's is
                                    // rejected; equal or older passes. A version that fails to
                                    // parse stays 0, so an unreadable file version passes and an
                                    // unreadable device version rejects any file version above 0.
                                    backupValid = (fileFirmwareVersion <= uc600FirmwareVersion);
                                }
                            }
                        }
                        isFileValid = backupValid;
                        // A file name containing "wci" overrides the backup result: only one of
                        // the listed flash images must be present.
                        if (Path.GetFileNameWithoutExtension(a_FileName).ToLower().Contains("wci"))
                        {
                            isFileValid = File.Exists(string.Format(@"{0}{1}", tempPath, "FREESTAR.BIN")) ||
                                          File.Exists(string.Format(@"{0}{1}", tempPath, "FSPFLASH.BIN")) ||
                                          File.Exists(string.Format(@"{0}{1}", tempPath, "ST9FLASH.BIN"));
                        }
                    }
                    catch (Exception) { }
                    finally
                    {
                        // The temp folder is removed whether or not validation succeeded.
                        if (Directory.Exists(tempPath))
                        {
                            Utilities_Files.deleteFolder(tempPath);
                        }
                    }
                }
                else
                {
                    // Non-zip extensions that pass the extension check are accepted without
                    // looking at their contents.
                    isFileValid = true;
                }
            }

            return isFileValid;
        }

        /// <summary>
        /// Check if the selected file extension is valid
        /// </summary>
        /// <param name="a_FileExtension">File extension</param>
        /// <returns> true if extension is .bc/.zip/.uc8/.role/.bin/.ui/.mod else false</returns>
        public override bool IsValidFileExtension(string a_FileExtension)
        {
            if (string.IsNullOrEmpty(a_FileExtension))
            {
                throw new ArgumentNullException("a_FileExtension");
            }

            return (a_FileExtension.ToLower().Equals(".bc") || a_FileExtension.ToLower().Equals(".zip")
                || a_FileExtension.ToLower().Equals(".uc8") || a_FileExtension.ToLower().Equals(".role")
                || a_FileExtension.ToLower().Equals(".bin") || a_FileExtension.ToLower().Equals(".ui")
                || a_FileExtension.ToLower().Equals(".mod"));
        }

        /// <summary>
        /// remote conection support
        /// </summary>
        /// <param name="a_DeviceURI">device URI</param>
        public override RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI)
        {
            // The device itself always supports a remote connection, before any discovery lookup.
            if (a_DeviceURI == ConnectionInfo.DeviceURI.ToString())
            {
                return RemoteConnectionStatus.REMOTE_CONNECTION_SUPPORTED;
            }
            if (null != m_Discovery)
            {
                IDiscoveredDevice discDevice = m_Discovery.FindInDiscoveredDevices(a_DeviceURI);

                // A device not found in discovery is reported as last used instead of unsupported.
                if (null == discDevice)
                {
                    return RemoteConnectionStatus.LAST_USED;
                }

                switch (discDevice.DeviceType)
                {
                    case DeviceType.OTHER:
                        return RemoteConnectionStatus.UNSUPPORTED_CONNECTION;
                    case DeviceType.UC400:
                        return RemoteConnectionStatus.GATEWAY_CONNECTION;
                    case DeviceType.UC600:
                    case DeviceType.ChillerTGP:
                    case DeviceType.AirSideCtrl:
                        return RemoteConnectionStatus.REMOTE_CONNECTION_SUPPORTED;
                    default:
                        return RemoteConnectionStatus.REMOTE_CONNECTION_SUPPORTED;
                }
            }

            return RemoteConnectionStatus.NO_DISCOVERY_EXISTS;
        }

        #region IUC600Device Members

        /// <summary>
        /// Checks if the unit configuration is saved for the device
        /// </summary>
        /// <returns>true if the unit configuration is saved</returns>
        private bool CheckUC600UnitConfiguration()
        {
            bool isUnitConfigSaved = true;
            // For the simulator, the configuration is saved if a cfg file is loaded
            if (ConnectionInfo.ConnectionType == ConnectionType.Simulator)
            {
                isUnitConfigSaved = !string.IsNullOrEmpty(ConnectionInfo.FileName);
            }
            //For a connected device without any point and without a DEVICE UNIT
            // the device settings are not updated
            else if (!AppConfig.IsAlteastSinglePointExistInDevice())
            {
                if (!TTUConfiguration.DeviceUnit.HasValue)
                {
                    isUnitConfigSaved = false;
                }
            }
            return isUnitConfigSaved;
        }
        #endregion

        /// <summary>
        /// Configuration has changed, UC600 must also clear hardware points.
        /// </summary>
        public override void ConfigurationChanged()
        {
            base.ConfigurationChanged();
            // Cleared so hardware points are rebuilt for the new configuration rather than reused.
            HardwarePointsImpl = null;
        }
        public AppSecurity m_appSecurity
        {
            get { return appSecurity ?? (appSecurity = new AppSecurity { ServerAddress = ConnectionInfo.Address }); }
        }

        /// <summary>
        /// Is UC600 scheduling supported ?
        /// </summary>
        /// <returns>true or false</returns>
        public override bool DoesSupportSchedule()
        {
            bool retVal = false;
            // If Simulator return true (so that a utu schedule file will use the default schedule attributes for UC600)
            if (ConnectionInfo.ConnectionType == ConnectionType.Simulator)
            {
                // The simulator always reports schedule support so a schedule file uses the
                // default UC600 attributes.
                retVal = true;
            }
            // Else check the version's from About
            else if (this.About != null)
            {
                TAbout.AboutItem aboutItem = this.About.ApplicationSoftware.Version;
                if (Convert.ToDouble(aboutItem.Value, CultureInfo.InvariantCulture) >= UC600_SCHEDULE_FIRMWARE_VERSION)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get the Default  Target Folder Where the Firmware Files will be present
        /// </summary>
        /// <returns>The default firmware folder</returns>
        public override string getDefaultFirmwareLocation()
        {
            return base.getDefaultFirmwareLocation() + "\\UC600";
        }
        /// <summary>
        /// Check if the Version Matches or Exceeds for the provided application software version
        /// </summary>
        /// <param name="a_uc600VersionDetails">Firmware file name with version</param>
        /// <returns>Result of the device and file version comparison</returns>
        protected override bool CheckVersionMatch(string a_uc600VersionDetails)
        {
            int iDevMajorVer = 0;
            int iDevMinorVer = 0;
            int iDevBuildVerP1 = 0;
            int iFileMajorVer = 0;
            int iFileMinorVer = 0;
            int iFileBuildVer = 0;
            string DevicePreParts = string.Empty;
            string[] fileVersioN = null;
            string strBuildNumber = null;
            string strVersion = null;
            string aboutFileName = null;
            // Names matching neither prefix leave strVersion null, so the Split below throws.
            if (a_uc600VersionDetails.ToUpper().Contains("UC600-FIRMWARE"))
            {
                DevicePreParts = "UC600-firmware-v";
                aboutFileName = ".bin";
                strVersion = this.About.ApplicationSoftware.Version.Value.ToString();
                strBuildNumber = this.About.ApplicationSoftware.BuildNumber.Value.ToString();
            }
            else if (a_uc600VersionDetails.ToUpper().Contains("UC600-UI"))
            {
                // With no operator display there is nothing to compare against, so a UI file is
                // accepted.
                if (OperatorDisplays == null || OperatorDisplays.Count < 1)
                    return true;
                DevicePreParts = "UC600-UI-v";
                aboutFileName = ".ui";
                strVersion = OperatorDisplays[0].AboutDisplay.Version.Value.ToString();
                strBuildNumber = OperatorDisplays[0].AboutDisplay.BuildNumber.Value.ToString();
            }
            // Strips the prefix and extension and splits the rest, e.g.
            // "UC600-firmware-v4.2.17.bin" gives major 4, minor 2, build 17.
            fileVersioN = a_uc600VersionDetails.Replace(DevicePreParts, string.Empty).Replace(aboutFileName, string.Empty).Split('.');
            // The device version must contain a dot, since index 1 is read without a length check.
            string[] strVersions = strVersion.Split('.');
            int.TryParse(strVersions[0], out iDevMajorVer);
            int.TryParse(strVersions[1], out iDevMinorVer);
            int.TryParse(strBuildNumber, out iDevBuildVerP1);
            int.TryParse(fileVersioN[0], out iFileMajorVer);
            if (null != fileVersioN && fileVersioN.Length > 2)
            {
                int.TryParse(fileVersioN[1], out iFileMinorVer);
                int.TryParse(fileVersioN[2], out iFileBuildVer);
            }
            else if (fileVersioN.Length > 1)
            {
                iFileMinorVer = 0;
                int.TryParse(fileVersioN[1], out iFileBuildVer);
            }


            return CompareDeviceFileVersion(iDevMajorVer, iDevMinorVer, iDevBuildVerP1, iFileMajorVer, iFileMinorVer, iFileBuildVer);

        }
        /// <summary>
        /// Current Device Firmware Versions
        /// </summary>
        /// <returns>The firmware versions by component</returns>
        public override Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            Dictionary<string, string> versions = new Dictionary<string, string>();
            // The version and build are joined with a dot, e.g. version "3.1" and build "45" give
            // "3.1.45".
            versions.Add("Application Code", this.About.ApplicationSoftware.Version.Value.ToString() + "." + this.About.ApplicationSoftware.BuildNumber.Value.ToString());
            if (OperatorDisplays != null && OperatorDisplays.Count > 0)
            {
                versions.Add("Local Display UI", OperatorDisplays[0].AboutDisplay.Version.Value.ToString() + "." + OperatorDisplays[0].AboutDisplay.BuildNumber.Value.ToString());
            }
            return versions;

        }
        /// <summary>
        /// Populates all the Child devices of this Device into the ChildDeviceList
        /// In UC600 we need to add the Operator Displays(TD7/1024) also!
        /// </summary>
        public override void PopulateChildDevices()
        {
            base.PopulateChildDevices();
            // Operator displays are appended after the base child devices so they appear as
            // children too.
            this.m_ChildDeviceList.AddRange(GetOperatorDisplays());
        }

        #region IDevice Members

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

        #endregion
    }
}
