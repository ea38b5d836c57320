using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using System.Xml.XPath;
using System.ComponentModel;
using TObjectModel.TObjectMgr;
using Melremex.TTU.TTUFramework;
using Melremex.TTU.TTUFramework.Interface;
using TOPBase;
using System.Globalization;
using System.Reflection;
using TDevice = Melremex.TTU.TTUFramework.TDevice;

namespace Melremex.TTU.Data
{
    #region TUC800Device
    /// <summary>
    /// Manages the UC800 Device. This object can be used to retrieve all
    /// application data from the actual device that this object represents.
    /// </summary>
    class TUC800Device : TDevice, IUC800Device, IFirmwareInfo
    {
        #region Attributes

        readonly Utilities_Logger log = new Utilities_Logger();

        private TDiscovery m_Discovery;
        private TUC800DataLogs m_dataLogs;
        private TUC800Configuration m_configs;
        private TUC800SetPoints m_setpoints;
        UC800AppType m_AppType = UC800AppType.TYPE_2_OR_4_PIPE;

        /// <summary>
        /// Config Assembly Part Number
        /// </summary>
        string configAssemblyPartNumber = string.Empty;
        /// <summary>
        /// Config Software Part Number
        /// </summary>
        string configSoftwarePartNumber = string.Empty;
        /// <summary>
        /// Config Firmware Major Version
        /// </summary>
        string configFirmwareMajorVersion = string.Empty;
        /// <summary>
        /// Config Firmware Build Version
        /// </summary>
        string configFirmwareBuildVersion = string.Empty;

        //Defined to get the CultureInfo of the current culture
        readonly CultureInfo thisCulture = Utilities_Globalization.getCulturalInfo();

        #endregion

        #region Properties

        public IAuditTrends AuditTrends { get; private set; }

        /// <summary>
        /// The type of device.
        /// </summary>
        public override DeviceType DeviceType
        {
            get
            {
                return DeviceType.UC800;
            }
        }
        
        System.Resources.ResourceManager m_stringRes;
        System.Resources.ResourceManager ResourceStrings
        {
            get
            {
                if (m_stringRes == null)
                {
                    m_stringRes = System.Resources.ResourceManager.CreateFileBasedResourceManager("TTU_strings",
                            Utilities_Directory.StartupDirectory + @"\I18N Resources", null);
                }
                return m_stringRes;
            }
        }

        /// <summary>
        /// Returns the DataLog Object.
        /// Please make sure the object is non null before calling any of its methods or properties.
        /// </summary>
        internal TUC800DataLogs DataLogs
        {
            get
            {
                // Built lazily on first access and cached; the list is read from the device only
                // once per instance.
                return m_dataLogs ?? (m_dataLogs = TUC800DataLogs.GetDataLogsListFromDevice(this));
            }
        }
        /// <summary>
        /// Returns the Configuration Object.
        /// Please make sure the object is non null before calling any of its methods or properties.
        /// </summary>
        internal TUC800Configuration Configuration
        {
            get
            {
                return m_configs ?? (m_configs = new TUC800Configuration(this));
            }
        }
        /// <summary>
        /// Returns the Setpoint Object.
        /// Please make sure the object is non null before calling any of its methods or properties.
        /// </summary>
        internal TUC800SetPoints SetPoints
        {
            get
            {
                return m_setpoints ??(m_setpoints=new TUC800SetPoints(this));
            }
        }

        public UC800AppType AppType
        {
            get
            {
                // Unrecognised or missing part numbers leave the previously cached type, which
                // starts as TYPE_2_OR_4_PIPE.
                if (About != null && About.BuildInformation.PartNumber.Value != null)
                {
                    String sPartnumber = About.BuildInformation.PartNumber.Value.ToString();

                    // Two different part numbers both map to TYPE_2_OR_4_PIPE.
                    if (sPartnumber.Equals("6200-0456"))
                    {
                        m_AppType = UC800AppType.TYPE_2_OR_4_PIPE;
                    }
                    else if (sPartnumber.Equals("6200-0481"))
                    {
                        m_AppType = UC800AppType.LVG_MULTI_EVAP;
                    }
                    else if (sPartnumber.Equals("6200-0495"))
                    {
                        m_AppType = UC800AppType.LAGAPP_NONINTEGRATED;
                    }
                    else if (sPartnumber.Equals("6200-0528"))
                    {
                        m_AppType = UC800AppType.TYPE_2_OR_4_PIPE;
                    }
                }

              return m_AppType;
            }
            
        }

        public override bool SupportsTrend
        {
            get
            {
                // Trend support is forced to true on every read, whatever the base value was.
                m_supportsTrend = true;
                return m_supportsTrend.Value;
            }
        }

        public override bool SupportsMSTPDiscovery()
        {
            return m_supportsMSTPDiscovery;
        }

        public override void SetSupportsMSTPDiscovery(bool a_value)
        {
            m_supportsMSTPDiscovery = a_value;
        }

        public override bool IsControllerSupportIMC
        {
            get
            {
                // A simulator connection never reports IMC support, regardless of what the lobby
                // says.
                if (this.ConnectionInfo.ConnectionType.CompareTo(ConnectionType.SIMULATOR) == 0)
                {
                    return false;
                }
                return EvoxLobby.IsIMCSupported;
            }
        }

        public override IDiscovery Discovery
        {
            get { return this.m_Discovery; }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// Creates an instance of the UC800 device.
        /// </summary>
        internal TUC800Device()
        {
            initializeProp();
            return;
        }

        /// <summary>
        /// Creates an instance of the UC800 device.
        /// </summary>
        /// <param name="a_connectionInfo">Contains information related to the connection such as Address.</param>
        internal TUC800Device(IConnectionInfo a_connectionInfo)
        {
            ConnectionInfo = a_connectionInfo;
            initializeProp();
            return;
        }
        /// <summary>
        /// Initializes the properties to the device.
        /// </summary>
        private void initializeProp()
        {
            // The null checks keep any logger or trend object already set from being replaced;
            // audit trends are always recreated.
            if (SessionDataLogger == null)
            {
                SessionDataLogger = new TUC800SessionDataLogger(this);
            }
            if (Trends == null)
            {
                Trends = new TUC800DeviceTrends(this);
            }
            AuditTrends = new TAuditTrends();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Populates information to the fields.
        /// </summary>
        /// <param name="a_connectionInfo">ip address</param>
        /// <param name="a_about">Description</param>
        /// <param name="a_Lobby">To hold the device.</param>
        public override void Initialize(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            base.Initialize(a_connectionInfo, a_about, a_Lobby);
            // Discovery exists only after Initialize, so members that use it must handle a null
            // before then.
            m_Discovery = new TDiscovery(this);
        }

        /// <summary>
        /// Backs up the current UC800 device.
        /// The caller must specify the directory where
        /// the files should be written to.
        /// </summary>
        /// <param name="a_workerThread">Thread the files are copied to.</param>
        /// <param name="a_folderName">Specifies the directory where
        /// the files should be written to.</param>
        /// <returns>Returns true if the unit is successfully backed-up.</returns>
        public override TStatus Backup(BackgroundWorker a_workerThread, string a_folderName)
        {
            // Backup the UC800's Configuration (real, options and nameplate).
            TStatus result = Configuration.BackUp(a_workerThread, a_folderName);

            // Each stage runs only if the previous one did not fail, in the order configuration,
            // setpoints, data logs; the last status is returned.
            if (result != TStatus.DIB_FAIL)
            {
                result = SetPoints.Backup(a_workerThread, a_folderName);

                if (result != TStatus.DIB_FAIL)
                {
                    // Backup all the UC800's data logs.
                    result = DataLogs.Backup(a_workerThread, a_folderName);
                }
            }

            return result;
        }
        /// <summary>
        /// Backup function without passing the background worker
        /// </summary>
        /// <param name="a_folderName">Specifies the directory where the files should be written to.</param>
        /// <returns>The status of the file transfer</returns>
        public override TStatus Backup(string a_folderName)
        {
            // Backup the UC800's Configuration (real, options and nameplate).
            TStatus result = Configuration.BackUp(null, a_folderName);

            if (result != TStatus.DIB_FAIL)
            {
                // Progress steps of 0.33, 0.66 and 0.99 mark the three stages; 0.99 is set even
                // when setpoints fail.
                BackupProgress = 0.33;
                result = SetPoints.Backup(null, a_folderName);
                if (result != TStatus.DIB_FAIL)
                {
                    BackupProgress = 0.66;
                    // Backup all the UC800's data logs.
                    result = DataLogs.Backup(null, a_folderName);
                }
                BackupProgress = 0.99;
            }
            return result;
        }

        private void GetConfigDetailsFromFile(string a_folderName)
        {
            string conigFilePath = string.Format("{0}\\ConfigurationRecord.xml", a_folderName);
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the loader from fetching external entities referenced by the
            // file.
            xmlDoc.XmlResolver = null;

            xmlDoc.Load(conigFilePath);

            // Each /obj/int element is expected to carry the field name as its first attribute and
            // the value as the next one.
            XPathNodeIterator nodeIterator = xmlDoc.CreateNavigator().Select("/obj/int");
            while (nodeIterator.MoveNext())
            {
                nodeIterator.Current.MoveToFirstAttribute();

                if (nodeIterator.Current.Value.Equals("AssemblySoftwarePartNumber"))
                {
                    configAssemblyPartNumber = GetAttributeValue(nodeIterator);
                }
                else if (nodeIterator.Current.Value.Equals("SoftwarePartNumber"))
                {
                    configSoftwarePartNumber = GetAttributeValue(nodeIterator);
                }
                else if (nodeIterator.Current.Value.Equals("SoftwareMajorRev"))
                {
                    configFirmwareMajorVersion = GetAttributeValue(nodeIterator);
                }
                else if (nodeIterator.Current.Value.Equals("BuildNumber"))
                {
                    configFirmwareBuildVersion = GetAttributeValue(nodeIterator);
                }
            }//while
        }

        private static string GetAttributeValue(XPathNodeIterator iterator)
        {
            // Relies on the value attribute directly following the name attribute in the element.
            iterator.Current.MoveToNextAttribute();
            return iterator.Current.Value;
        }

        private TStatus CompareConfigDetails(string a_folderName)
        {
            TStatus result = TStatus.DIB_SUCCESS;

            GetConfigDetailsFromFile(a_folderName);

            IAbout EvoxLobbyAbout = new TAbout(this.ConnectionInfo.Address);
            EvoxLobbyAbout.ReadLobbyAbout();

            // Dashes are removed so "6200-0528" compares equal to "62000528" as stored in the
            // backup file.
            string buildInformationPartNumber = EvoxLobbyAbout.BuildInformation.PartNumber.Value.ToString().Replace("-", "");

            //We should not check "deviceIdentity" and "settings" partnumbers. They may not be valid in all cases.
            string appFirmwarePartNumber = EvoxLobbyAbout.SoftwareItems["applicationFirmware"].PartNumber.Value.ToString().Replace("-", "");
            string buildInformationVersion = EvoxLobbyAbout.BuildInformation.Version.Value.ToString();

            // Major and build are compared as separate whole numbers, so build 12 is newer than
            // build 5, parsed with the invariant culture.
            string[] aFirmwareParts = buildInformationVersion.Split('.');
            int cFirmwareMajor = Convert.ToInt32(configFirmwareMajorVersion, CultureInfo.InvariantCulture);
            int cFirmwareBuild = Convert.ToInt32(configFirmwareBuildVersion, CultureInfo.InvariantCulture);
            int aFirmwareMajor = Convert.ToInt32(aFirmwareParts[0], CultureInfo.InvariantCulture);
            int aFirmwareBuild = aFirmwareParts.Length > 1 ? Convert.ToInt32(aFirmwareParts[1], CultureInfo.InvariantCulture) : 0;
            bool isConfigFirmwareNewer = !CompareDeviceFileVersion(aFirmwareMajor, aFirmwareBuild, 0, cFirmwareMajor, cFirmwareBuild, 0);

            // A backup is rejected on any part number mismatch or when it comes from newer
            // firmware than the unit runs; older firmware is accepted.
            if ((!configAssemblyPartNumber.Equals(buildInformationPartNumber)) ||
                (!configSoftwarePartNumber.Equals(appFirmwarePartNumber)) || isConfigFirmwareNewer)
            {
                string fileInvalid = ResourceStrings.GetString("s100579", thisCulture);
                string errHeader = ResourceStrings.GetString("s100020", thisCulture);
                MessageBox.Show(fileInvalid, errHeader);
                result = TStatus.DIB_FAIL;
            }

            return result;
        }
        private TStatus CheckBackupFileValidity(string a_folderName)
        {
            TStatus result = TStatus.DIB_SUCCESS;
            try
            {
                // The part number and version check runs before the file list check, so a mismatch
                // shows a message box even if files are also missing.
                result = CompareConfigDetails(a_folderName);

                if (result == TStatus.DIB_FAIL) return TStatus.DIB_FAIL;

                // All six files must be present by exact name; extra files are ignored.
                string[] inputFilesArray = {"ConfigurationRecord.xml",
                "NameplateRecord.xml",
                "NameplateVariableRecord.xml",
                "QuestionRecord.xml",
                "RequiredDevices.xml",
                "Setpoints.xml"};

                FileInfo[] allFiles = Utilities_Files.getAllFilesInDirectory(a_folderName);
                ArrayList arrList = new ArrayList();

                foreach (FileInfo fileInfo in allFiles)
                {
                    arrList.Add(fileInfo.Name);
                }

                foreach (string fileName in inputFilesArray)
                {
                    if (!arrList.Contains(fileName))
                    {
                        result = TStatus.DIB_FAIL;
                        string fileInvalid = ResourceStrings.GetString("s100597", thisCulture);
                        log.writeLog(fileInvalid, LogType.ERROR_LOG);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                log.writeLog(string.Format("BackupRestoreHandler.CheckBackupFileValidity - {0}", e.Message),
                    LogType.ERROR_LOG);
                result = TStatus.DIB_FAIL;
            }
            return result;
        }

        /// <summary>
        /// Restores the previously backed-up UC800 device.
        /// The caller must specify the directory where the files are located.
        /// </summary>
        /// <param name="a_workerThread">Thread the files are copied from.</param>
        /// <param name="l_folderName">Specifies the directory where the files are located.</param>
        /// <returns>Returns true if the configuration was successfully restored.</returns>
        public override TStatus Restore(BackgroundWorker a_workerThread, DoWorkEventArgs evargs, string l_folderName)
        {
           TStatus result = CheckBackupFileValidity(l_folderName);
           if (result==TStatus.DIB_FAIL)
           {
               return TStatus.DIB_FAIL;
           }

            // Connection status checks are paused for the whole restore because the controller is
            // stopped and reset; every early return after this point resumes them.
            ConnectCheckStatus.UniqueInstance.Pause();

            // Restoring needs the chiller stopped; declining the prompt aborts with a
            // connect-failed status rather than a plain failure.
            if (!TConnectionManager.UniqueInstance.IsChillerStopped(this.ConnectionInfo.Address))
            {
                string alarmSourceStop = ResourceStrings.GetString("s100612", thisCulture);

                DialogResult dr = MessageBox.Show(alarmSourceStop, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    TConnectionManager.UniqueInstance.SendFrontPanelStopCommand(
                                this.ConnectionInfo.Address, a_workerThread, evargs);
                }
                else
                {
                    ConnectCheckStatus.UniqueInstance.Resume();
                    return TStatus.DIB_SIMPLE_CONNECT_FAILED;
                }
            }

            //Restore all the configuration,  the Setpoints, the datalogs.

            //Configuration.
            result = Configuration.Restore(a_workerThread, l_folderName);

            if (result == TStatus.DIB_FAIL)
            {
                ConnectCheckStatus.UniqueInstance.Resume();
                return result;
            }

            // after changing RCWR configuration, we need to wait for "60" minutes for controller to update the
            // Field commanded chilled water supply temperature set point in Configuration.
            // However the commanded value decays in 5 mins. to reflect a better value and if user decides to change the setpoint.
            // we would end up sending the incorrect commanded setpoint value.
            // Thus, resetting the authorization level to FSU will reset the device internally the commanded chilled water supply temperature value

            TControllerInfo.SetFSUAuthrozationLevel(this.ConnectionInfo.Address);

            // Stopped state is checked again because the configuration restore may have started
            // the chiller.
            if (!TConnectionManager.UniqueInstance.IsChillerStopped(this.ConnectionInfo.Address))
            {
                TConnectionManager.UniqueInstance.SendFrontPanelStopCommand(
                           this.ConnectionInfo.Address, a_workerThread, evargs);
            }
            // The service lock is held only around setpoint and data log restore; a setpoint
            // failure releases it before returning.
            TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, true);


            //Setpoints.
            result = SetPoints.Restore(a_workerThread, l_folderName);

            if (result == TStatus.DIB_FAIL)
            {
                TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, false);
                ConnectCheckStatus.UniqueInstance.Resume();
                return result;
            }

            //Data Logs.
            result = TUC800DataLogs.Restore(a_workerThread, this, l_folderName);

            TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, false);

            // The waits around the reset give the controller time to settle before rebooting and
            // to come back before status checks resume, adding 90 seconds to every restore.
            Thread.Sleep(TimeSpan.FromSeconds(40));
            Reset(a_workerThread, evargs);

            Thread.Sleep(TimeSpan.FromSeconds(50));

            ConnectCheckStatus.UniqueInstance.Resume();

            return result;
        }

        /// <summary>
        /// Restores the previously backed-up UC800 device.
        /// The caller must specify the directory where the files are located.
        /// The progress of the File Transfer cannot be monitored using this function.
        /// To use this function there is no need to pass the Background worker.
        /// </summary>
        /// <param name="l_folderName">Specifies the directory where the files are located.</param>
        /// <param name="l_IsRequired">Not used.</param>
        /// <returns>The Status of the File Transfer indicating success or failure.</returns>
        public override TStatus Restore(string l_folderName, bool l_IsRequired)
        {
            // Same sequence as the worker-based restore, but with no worker to report or cancel
            // progress; progress is exposed through the transfer properties instead.
            TStatus result = CheckBackupFileValidity(l_folderName);
            if (result == TStatus.DIB_FAIL)
            {
                return TStatus.DIB_FAIL;
            }

            ConnectCheckStatus.UniqueInstance.Pause();

            if (!TConnectionManager.UniqueInstance.IsChillerStopped(this.ConnectionInfo.Address))
            {
                string alarmSourceStop = ResourceStrings.GetString("s100612", thisCulture);

                DialogResult dr = MessageBox.Show(alarmSourceStop, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    TConnectionManager.UniqueInstance.SendFrontPanelStopCommand(
                            this.ConnectionInfo.Address, null, null);
                }
                else
                {
                    ConnectCheckStatus.UniqueInstance.Resume();
                    return TStatus.DIB_SIMPLE_CONNECT_FAILED;
                }

            }

            //Restore all the configuration,  the Setpoints, the datalogs.
            FileTransferStatusText = "Restoring Configuration";
            FileTransferProgress = 0.2;

            //Configuration.
            result = Configuration.Restore(null, l_folderName);

            if (result == TStatus.DIB_FAIL)
            {
                ConnectCheckStatus.UniqueInstance.Resume();
                return result;
            }

            // after changing RCWR configuration, we need to wait for "60" minutes for controller to update the
            // Field commanded chilled water supply temperature set point in Configuration.
            // However the commanded value decays in 5 mins. to reflect a better value and if user decides to change the setpoint.
            // we would end up sending the incorrect commanded setpoint value.
            // Thus, resetting the authorization level to FSU will reset the device internally the commanded chilled water supply temperature value
                            
            TControllerInfo.SetFSUAuthrozationLevel(this.ConnectionInfo.Address);

            if (!TConnectionManager.UniqueInstance.IsChillerStopped(this.ConnectionInfo.Address))
            {
                            TConnectionManager.UniqueInstance.SendFrontPanelStopCommand(
                            this.ConnectionInfo.Address, null, null);
            }
            TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, true);


            //Setpoints.
            FileTransferStatusText = "Restoring SetPoints";
            FileTransferProgress = 0.5;
            result = SetPoints.Restore(null, l_folderName);

            if (result == TStatus.DIB_FAIL)
            {
                TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, false);
                ConnectCheckStatus.UniqueInstance.Resume();
                return result;
            }

            //Data Logs.
            FileTransferStatusText = "Restoring DataLogs";
            FileTransferProgress = 0.8;
            result = TUC800DataLogs.Restore(null, this, l_folderName);

            TControllerInfo.SetSoftwareServiceLock((OPSupport.IDevice)this, false);

            FileTransferStatusText = "Resetting Controller";
            Thread.Sleep(TimeSpan.FromSeconds(40));
            // Reset reports failure by returning false, which is ignored here, so the restore
            // result does not reflect it.
            Reset(null, null);
            
            Thread.Sleep(TimeSpan.FromSeconds(50));
            
            ConnectCheckStatus.UniqueInstance.Resume();

            return result;
        }

        public override string GetLocationForFileTransfer(string fileNameWithExtension)
        {
            string l_fileLocation;
            string fileExtn = Path.GetExtension(fileNameWithExtension);
            // Only the lower-case ".zip" extension maps to the zip location here, while validation
            // compares case-insensitively.
            if (fileExtn == ".zip")
            {
                l_fileLocation = "zip";
            }
            else
            {
                //This is for DCP firmware updates to work. 
                l_fileLocation = "";
            }
            return l_fileLocation;
        }

        /// <summary>
        /// Throws for a null, empty or missing path instead of returning false; only zip archives
        /// can pass.
        /// </summary>
        public override bool IsFileValidForTransfer(string a_FileName)
        {
            if(string.IsNullOrEmpty(a_FileName))
            {
                 throw new ArgumentNullException("a_FileName");
            }
            if(false==File.Exists(a_FileName))
            {
                throw new FileNotFoundException("File not found.",a_FileName);
            }

            bool result = false;

            string fileExtn = Path.GetExtension(a_FileName);
            result = IsValidFileExtension(fileExtn);

            if (result)
            {
                if (fileExtn.ToLower().Equals(".zip")) //Check the file structure
                {
                    result = IsValidRestoreFileForUC800(a_FileName);
                }
            }

            return result;
        }

        public override bool IsValidFileExtension(string a_FileExtension)
        {
            if (string.IsNullOrEmpty(a_FileExtension))
            {
                throw new ArgumentNullException("a_FileExtension");
            }
            return (a_FileExtension.ToLower().Equals(".zip"));
        }

        private bool IsValidRestoreFileForUC800(string a_FileName)
        {
            bool result = false;
            
            string shortFileName = Path.GetFileName(a_FileName);
            // The archive is unpacked into a temp folder named after the file, so two archives
            // with the same name share one folder and a stale copy is deleted first.
            string tempDirectory = string.Format(@"{0}\{1}\", 
                Path.GetTempPath(), Path.GetFileNameWithoutExtension(shortFileName));
            try
            {
                if (Directory.Exists(tempDirectory))
                {
                    Utilities_Files.deleteFolder(tempDirectory);
                }
                Utilities_Files.UnZip(a_FileName, tempDirectory);
                result = File.Exists(string.Format(@"{0}{1}", tempDirectory, "ConfigurationRecord.xml"));
                if (result)
                {
                    result = File.Exists(string.Format(@"{0}{1}", tempDirectory, "QuestionRecord.xml"));                
                }
                if (result)
                {
                    result = File.Exists(string.Format(@"{0}{1}", tempDirectory, "NameplateRecord.xml"));
                }

                if (result)
                {
                    result = File.Exists(string.Format(@"{0}{1}", tempDirectory, "NameplateVariableRecord.xml"));
                }

                if (result)
                {
                    result = File.Exists(string.Format(@"{0}{1}", tempDirectory, "RequiredDevices.xml"));                
                }

                // Setpoints.xml is not required at this stage, unlike the restore-time check.
                if (!result) return result;

                TAbout.AboutSoftware aboutInfo = base.About.BuildInformation;
                string currentAssemblyPartNumber = aboutInfo.PartNumber.Value.ToString();
                string currentSoftwarePartnumber =  string.Empty;

                if (About.SoftwareItems.ContainsKey("applicationFirmware"))
                {
                    currentSoftwarePartnumber = About.SoftwareItems["applicationFirmware"].PartNumber.Value.ToString();
                }

                if (!string.IsNullOrEmpty(currentAssemblyPartNumber))
                {
                    currentAssemblyPartNumber = currentAssemblyPartNumber.Replace("-", "");
                }
                if (!string.IsNullOrEmpty(currentSoftwarePartnumber))
                {
                    currentSoftwarePartnumber = currentSoftwarePartnumber.Replace("-", "");
                }
                
                string assemblyPartNumber = string.Empty, softwarePartNumber = string.Empty;
                GetPartnumbersFromXMLFile(string.Format(@"{0}{1}", tempDirectory, "ConfigurationRecord.xml"), out assemblyPartNumber,out softwarePartNumber);
                // Every record in the archive must carry the same assembly and software part
                // numbers as the connected unit, compared without dashes.
                result =  (assemblyPartNumber.Equals(currentAssemblyPartNumber) && softwarePartNumber.Equals(currentSoftwarePartnumber));

                if (result)
                {
                    // These two records use the older element-based layout and need the other
                    // parser.
                    GetPartnumbersFromXMLFileV1(string.Format(@"{0}{1}", tempDirectory, "QuestionRecord.xml"), out assemblyPartNumber, out softwarePartNumber);
                    result = (assemblyPartNumber.Equals(currentAssemblyPartNumber) && softwarePartNumber.Equals(currentSoftwarePartnumber));                
                }

                if (result)
                {
                    
                    GetPartnumbersFromXMLFileV1(string.Format(@"{0}{1}", tempDirectory, "NameplateRecord.xml"), out assemblyPartNumber, out softwarePartNumber);
                    result = (assemblyPartNumber.Equals(currentAssemblyPartNumber) && softwarePartNumber.Equals(currentSoftwarePartnumber));
                }

                if (result)
                {
                    GetPartnumbersFromXMLFile(string.Format(@"{0}{1}", tempDirectory, "NameplateVariableRecord.xml"), out assemblyPartNumber, out softwarePartNumber);
                    result = (assemblyPartNumber.Equals(currentAssemblyPartNumber) && softwarePartNumber.Equals(currentSoftwarePartnumber));
                }

                if (result)
                {
                    GetPartnumbersFromXMLFile(string.Format(@"{0}{1}", tempDirectory, "RequiredDevices.xml"), out assemblyPartNumber, out softwarePartNumber);
                    result = (assemblyPartNumber.Equals(currentAssemblyPartNumber) && softwarePartNumber.Equals(currentSoftwarePartnumber));
                }
             }

            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (Directory.Exists(tempDirectory))
                {
                    Utilities_Files.deleteFolder(tempDirectory);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the part numbers from the input new structured XML.
        /// </summary>
        /// <param name="configFile">The config file.</param>
        /// <param name="assemblyPartNumber">The assembly part number.</param>
        /// <param name="softwarePartNumber">The software part number.</param>
        private static void GetPartnumbersFromXMLFile(string configFile, out string assemblyPartNumber, out string softwarePartNumber)
        {
            // Empty strings are the result when the attributes are absent or the file cannot be
            // read, which then fail the comparison.
            assemblyPartNumber = string.Empty;
            softwarePartNumber = string.Empty;

            XmlReader reader = XmlReader.Create(configFile);
            try
            {
                bool isPartnumberFound = false;
                bool isSoftwarePartnumberFound = false;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        //<int name="AssemblySoftwarePartNumber" val="6200-0528" />
                        string outputAttribute = reader.GetAttribute("name");

                        if (!string.IsNullOrEmpty(outputAttribute) && outputAttribute.Equals("AssemblySoftwarePartNumber"))
                        {
                            assemblyPartNumber = reader.GetAttribute("val");
                            isPartnumberFound = true;
                        }
                        else if (!string.IsNullOrEmpty(outputAttribute) && outputAttribute.Equals("SoftwarePartNumber"))
                        {
                            softwarePartNumber = reader.GetAttribute("val");
                            isSoftwarePartnumberFound = true;
                        }
                    }

                    // Reading stops once both values are found; if either is missing the whole
                    // file is read.
                    if (isPartnumberFound && isSoftwarePartnumberFound)
                    {
                        break;
                    }
                }
            }
            catch
            {
                assemblyPartNumber = string.Empty;
                softwarePartNumber = string.Empty;
            }
            finally
            {
                if (reader != null) reader.Close();
            }

        }

         /// <summary>
        /// Gets the part numbers from the input old structured XML.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="assemblyPartNumber">The assembly part number.</param>
        /// <param name="softwarePartNumber">The software part number.</param>
        private static void GetPartnumbersFromXMLFileV1(string fileName, out string assemblyPartNumber, out string softwarePartNumber)
        {
            assemblyPartNumber = string.Empty;
            softwarePartNumber = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileName);

                bool isPartnumberFound = false;
                bool isSoftwarePartnumberFound = false;
                //QuestionHeader               
                foreach (XmlNode node in xmlDoc.GetElementsByTagName("QuestionHeader"))
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("AssemblyPartNumber"))
                        {
                            // Assumes the element has a text child; an empty element throws and is
                            // caught, leaving both values empty.
                            assemblyPartNumber = childNode.FirstChild.Value;
                            isPartnumberFound = true;
                        }
                        else if (childNode.Name.Equals("SWPartNumber"))
                        {
                            softwarePartNumber = childNode.FirstChild.Value;
                            isSoftwarePartnumberFound = true;
                        }

                        if (isPartnumberFound && isSoftwarePartnumberFound)
                        {
                            break;
                        }
                    }
                    if (isPartnumberFound && isSoftwarePartnumberFound)
                    {
                        break;
                    }
                }
            }
            catch
            {
                assemblyPartNumber = string.Empty;
                softwarePartNumber = string.Empty;
            }
        }

        /// <summary>
        /// Reboots the device.
        /// </summary>
        public override bool Reset(BackgroundWorker bgWorker, DoWorkEventArgs doArgs)
        {
            try
            {
                TControllerInfo.ResetDevice(this.ConnectionInfo.Address, bgWorker, doArgs);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// gets the current system time from controller.
        /// </summary>
        public override string GetCurrentTime()
        {
            String returnStr = "";

            TSmartValue smartValue = TControllerInfo.ReadController(this.ConnectionInfo.Address, "/evox/time/DateTime/");
            if (smartValue != null)
            {
                returnStr = smartValue.GetValue().ToString();
            }
            return returnStr;
        }

        /// <summary>
        /// Checks if the Remote connection is supported or not
        /// </summary>
        /// <param name="a_DeviceURI">URI of the device to which the remote connecion is to be made.</param>
        /// <returns>Enum indicating if remote connection is supported and if so in what capacity.</returns>
        public override RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI)
        {
            // The gateway's own URI is recognised before discovery is consulted, so it works even
            // before Initialize.
            if (a_DeviceURI == this.ConnectionInfo.DeviceURI.ToString())
            {
                return RemoteConnectionStatus.GatewaySelf;
            }

            if (this.m_Discovery != null)
            {
                IDiscoveredDevice dev = m_Discovery.FindInDiscoveredDevices(a_DeviceURI);
                if (dev == null)
                    return RemoteConnectionStatus.NotConnected;
                switch (dev.DeviceType)
                {
                    case DeviceType.UC800:
                        // A discovered UC800 is reported with the UC400 status value.
                        return RemoteConnectionStatus.UC400;
                    case DeviceType.UC600:
                        return RemoteConnectionStatus.UC600;
                    case DeviceType.UC800Computer:
                    case DeviceType.BalancerReversing:
                        return RemoteConnectionStatus.GatewaySelf;
                    default:
                        return RemoteConnectionStatus.NotSupported;
                }
            }
            else
                return RemoteConnectionStatus.NotSupported;
        }

        public override string getDefaultFirmwareLocation()
        {
            // Example: job "Plant" and chiller "CH1" give Documents\Tracer TU\Backup\UC800\Plant
            // CH1.
            return string.Format(@"{0}\Tracer TU\Backup\UC800\{1}",
                            Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                            JobName + " " + this.ChillerName);
        }

        public override void PopulateChildDevices()
        {
            // The child list is rebuilt from scratch on each call, containing only operator
            // displays.
            m_ChildDeviceList = new List<IChildDevice>();
            m_ChildDeviceList.AddRange(this.GetOperatorDisplays());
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
                base.TGP2ProgramStatusChanged+=value;
            }
            remove
            {
                base.TGP2ProgramStatusChanged-=value;
            }
        }

        #endregion
        #endregion
    }
    #endregion
}
