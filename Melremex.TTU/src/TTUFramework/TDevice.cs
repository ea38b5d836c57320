/*
 * Models one connected controller for the application: it holds the connection, the About data,
 * the lobby and the BACnet name, and it builds a list of operator displays from About. Initialize
 * sets this state up, and Refresh reloads it. Other members build folder paths and file names for
 * file services, read firmware versions from a .mod package unzipped into a temp folder, and wrap
 * the virtual Backup and Restore calls with zip and unzip steps. The many virtual members that
 * return NOT_AVAILABLE, null or false are the defaults that device-specific subclasses override.
 * The explicit IDevice members pass straight through to the base class, so both views share the
 * same progress state and events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using OPSupport;
using OPSupport.App;
using TMetadata;
using TOPBase;
using TObjectModel.TObjectMgr;
using Melremex.TTU.Data;
using Melremex.TTU.TTUFramework.Interface;
using Functions.Utilities;
using System.Xml;
using TOPBase.TLogMgr;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows.Forms;
using Melremex.TTU.Data.Config;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
    internal partial class TDevice : OPSupport.TDevice, IDevice, IFirmwareInfo
    {
        #region Private Fields
        /// <summary>
        /// Only the property below reads or writes this flag; nothing in this class sets it during
        /// discovery.
        /// </summary>
        protected bool m_IsChildDiscoveryDone;
        /// <summary>
        /// ClearChildDeviceList calls Clear on this list, so the list must be assigned before that
        /// call.
        /// </summary>
        protected List<IChildDevice> m_ChildDeviceList;
        /// <summary>
        /// Holds the display wrappers built by UpdateOperatorDisplayList. The list is cleared and
        /// refilled in place, so its reference never changes.
        /// </summary>
        readonly IList<IOperatorDisplay> m_OperatorDisplays = new List<IOperatorDisplay>();
        private string m_jobName = string.Empty;
        private string m_chillerName = string.Empty;
        private string m_latestXMFirmwareFileName = string.Empty;
        private bool m_hasWCISupport = false;
        /// <summary>
        /// Default folders for each file-service type, all under the user's Documents folder. Each
        /// ends in a backslash, so a subfolder or file name can be added to it directly.
        /// </summary>
        readonly string ImageFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracer TU\\Images\\UC800\\";
        readonly string DataLogFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracer TU\\Data Logs\\UC800\\";
        readonly string BackUpFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracer TU\\Backup\\UC800\\";
        readonly string ReportFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracer TU\\Reports\\UC800\\";
        readonly string EventLogsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracer TU\\Event Logs\\UC800\\";
        /// <summary>
        /// Matches only when the first character is whitespace, so " Unit1" is rejected and "Unit
        /// 1" is accepted.
        /// </summary>
        private readonly Regex unitNameRegex = new Regex(@"^[\s]");
        private int m_wirelessDeviceID;
        #endregion

        #region Public Properties

        public bool IsChildDiscoveryDone
        {
            get
            {
                return m_IsChildDiscoveryDone;
            }

            set
            {
                m_IsChildDiscoveryDone = value;
            }
        }

        public List<IChildDevice> ChildDeviceList
        {
            get
            {
                return m_ChildDeviceList;
            }
        }
        /// <summary>
        /// Casts the base lobby to TEvoxLobby. A null lobby gives null, but a lobby of any other
        /// type throws InvalidCastException.
        /// </summary>
        public TEvoxLobby EvoxLobby
        {
            get
            {
                return (TEvoxLobby)base.Lobby;
            }
        }

        public System.Collections.Generic.IList<IDiscoveredDevice> DiscoveredDevices { get; protected set; }

        /// <summary>
        /// Maps a file-service type to its default folder and ignores case. An unknown type, a null
        /// type or an empty type each give an empty string.
        /// </summary>
        public string GetDefaultFileServiceFolderPath(string a_fileServiceType)
        {
            string l_defaultfileServFolderPath = string.Empty;
            if (!string.IsNullOrEmpty(a_fileServiceType))
            {
                switch (a_fileServiceType.ToLower().ToString())
                {
                    case "backup":
                        l_defaultfileServFolderPath = BackUpFolderName;
                        break;
                    case "datalogs":
                    // "datalogs" and "chartlog" share one data log folder.
                    case "chartlog":
                        l_defaultfileServFolderPath = DataLogFolderName;
                        break;
                    case "images":
                        l_defaultfileServFolderPath = ImageFolderName;
                        break;
                    case "reports":
                        l_defaultfileServFolderPath = ReportFolderName;
                        break;
                    case "eventlogs":
                        l_defaultfileServFolderPath = EventLogsPath;
                        break;
                }
            }
            return l_defaultfileServFolderPath;
        }

        /// <summary>
        /// Returns a folder under the default one, named "&lt;JobName&gt; &lt;ChillerName&gt;\",
        /// and creates it first if needed. For example, "backup" with job "Plant" and chiller "CH1"
        /// gives the backup folder plus "Plant CH1\". If the type, job or chiller is empty, it
        /// falls back to the default folder and creates that instead.
        /// </summary>
        public string GetFileServiceFolderPathWithJobNameChillerName(string a_fileServiceType)
        {
            if (!string.IsNullOrEmpty(a_fileServiceType)
                && !string.IsNullOrEmpty(JobName)
                && !string.IsNullOrEmpty(ChillerName))
            {
                string l_FileServiceDefaultFolderPath = GetDefaultFileServiceFolderPath(a_fileServiceType) + JobName + " " + ChillerName + "\\";
                if (!Directory.Exists(l_FileServiceDefaultFolderPath))
                {
                    Directory.CreateDirectory(l_FileServiceDefaultFolderPath);
                }
                return l_FileServiceDefaultFolderPath;
            }
            else
            {
                if (!Directory.Exists(GetDefaultFileServiceFolderPath(a_fileServiceType)))
                {
                    Directory.CreateDirectory(GetDefaultFileServiceFolderPath(a_fileServiceType));
                }
                return GetDefaultFileServiceFolderPath(a_fileServiceType);
            }
        }

        public ITTUConfig TTUConfiguration
        {
            get;
            protected set;
        }

        public IUnitData UnitData
        {
            get;
            protected set;
        }

        /// <summary>
        /// The base device has no WCI data. Subclasses that support WCI return their own object.
        /// </summary>
        public virtual IWCI WCIInfo
        {
            get { return null; }
        }


        public virtual Boolean HasChanges { get; set; }

        /// <summary>
        /// Reads the description from About, so About must be set before this is read.
        /// </summary>
        public virtual String ModelName
        {
            get { return base.About.BuildInformation.Description.Display; }
        }

        public String JobName
        {
            get { return m_jobName; }
            set { m_jobName = value; }
        }
        public String ChillerName
        {
            get { return m_chillerName; }
            set { m_chillerName = value; }
        }

        public int WirelessDeviceNodeId
        {
            get
            {
                return m_wirelessDeviceID;
            }
            set
            {
                m_wirelessDeviceID = value;
            }
        }  
        #region Virtual Properties
        public virtual IList<IOperatorDisplay> OperatorDisplays
        {
            get { return m_OperatorDisplays; }
        }

        protected internal virtual string OperatorDisplayProxyURI
        {
            get { return "evoproxy"; }
        }

        public virtual bool IsControllerSupportIMC
        {
            get; set;
        }
        #endregion

        #endregion

        #region Public Methods

        ///<summary>
        /// For online discover, this will be the way the derived object is built. 
        ///</summary>
        public virtual void Initialize(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            // With both a lobby and About, the name lookup uses them as well as the address.
            // Otherwise only the address is used. a_connectionInfo must not be null in either
            // case.
            String l_bacnetName = null;
            if (a_Lobby != null && a_about != null)
            {
                l_bacnetName = TControllerInfo.GetBacnetName(a_connectionInfo.Address, a_Lobby, a_about);
            }
            else
            {
                l_bacnetName = TControllerInfo.GetBacnetName(a_connectionInfo.Address);
            }
            Initialize(l_bacnetName, a_connectionInfo, a_about, a_Lobby);
        }
        ///<summary>
        /// For online discover, this will be the way the derived object is built. 
        ///</summary>
        public virtual void Initialize(String a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            // About is assigned before UpdateOperatorDisplayList runs at the end, because that
            // method loops over About.OperatorDisplays and needs a non-null About.
            this.About = a_about;
            ConnectionInfo = a_connectionInfo;
            BacnetName = a_bacnetName;
            // The configuration object is built with this device before Lobby is assigned below.
            TTUConfiguration = new TTUConfig(this);
            Lobby = a_Lobby;

            // WCI support is taken from whether the lobby exposes a "wci" URI. With no lobby, the
            // flag keeps its previous value.
            if (a_Lobby != null)
            {
                m_hasWCISupport = a_Lobby.ContainsThisURI("wci");
            }
            UpdateOperatorDisplayList();
        }

        /// <summary>
        /// Works only for non-file connections on devices that are IUCDevice. It returns early if
        /// there is no BACnet global config.
        /// </summary>
        public virtual void SaveConfiguration(string bacNetname, bool isDirty)
        {
            try
            {
                if (!base.ConnectionInfo.ConnectionType.Equals(ConnectionType.File))
                {
                    IUCDevice l_ucDevice = this as IUCDevice;
                    if (l_ucDevice != null)
                    {
                        if (l_ucDevice.Config.BacnetGlobal == null)
                            return;
                        (l_ucDevice.Config.BacnetGlobal as BacnetGlobalConfig).Name = bacNetname;
                        if (isDirty && IsValidateUnitName(bacNetname))
                        {
                            // After a successful save, DeviceName_Changed passes on the new name.
                            // After a failed save, the user sees an error box and the name is not
                            // passed on.
                            if (l_ucDevice.Config.Save())
                            {
                                DeviceName_Changed(bacNetname);
                            }
                            else
                            {
                                TMessageBox.Show(String.Format("Failed to update the controller name : {0}", bacNetname), "Error",
                                                 TMessageBoxButtons.OK, TMessageBoxIcon.Error);
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here goes only to the console, and the caller learns nothing about
                // it.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Validates a name and shows the user a message box when it fails. The message box is a
        /// side effect, so calling this method alone has visible results. A null or empty name
        /// fails, and so does a name whose first character is whitespace.
        /// </summary>
        public Boolean IsValidateUnitName(String unitDeviceName)
        {
            bool valid = true;

            if (string.IsNullOrEmpty(unitDeviceName))
            {
                TMessageBox.Show(@"Empty Unit name is not allowed. Please Enter valid controller name..", Application.ProductName,
                                 TMessageBoxButtons.OK, TMessageBoxIcon.Error);
                valid = false;
            }
            else if (unitNameRegex.IsMatch(unitDeviceName))
            {
                TMessageBox.Show(@"Unit name contains invalid characters.", Application.ProductName,
                                TMessageBoxButtons.OK, TMessageBoxIcon.Error);
               valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Rebuilds the display list from About. Entries for which TOperatorDisplay.Create returns
        /// null are skipped. It goes through the virtual OperatorDisplays property, so an override
        /// changes which list is cleared and filled.
        /// </summary>
        private void UpdateOperatorDisplayList()
        {
            OperatorDisplays.Clear();
            foreach (TAbout.AboutOperatorDisplay Display in About.OperatorDisplays)
            {
                IOperatorDisplay l_OperatorDisplay = TOperatorDisplay.Create(Display, this);
                if (l_OperatorDisplay != null)
                    OperatorDisplays.Add(l_OperatorDisplay);
            }
        }

        /// <summary>
        /// For UC800, the base refresh is used. For other types, the lobby and About are looked up
        /// again by host address, and the BACnet name is rebuilt. The old values stay if the lookup
        /// gives no About.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                if(DeviceType.Equals(DeviceType.UC800))
                {
                    base.Refresh();
                }
                else
                {
                    TObixLobby l_Lobby = null;
                    IAbout l_about = null;
                    String l_hostName = this.ConnectionInfo.Address;
                    DeviceManagerUtilty.TryGetLobbyAndAbout(l_hostName, out l_Lobby, out l_about);
                
                    if (l_about != null)
                    {
                        base.Lobby = l_Lobby;
                        base.About = l_about;
                        base.BacnetName = TControllerInfo.GetBacnetName(l_hostName, l_Lobby, l_about);
                    }
                }
                
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the display list below is rebuilt even
                // after a failed refresh.
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }

            UpdateOperatorDisplayList();
        }
        /// <summary>
        /// Reads the "/evox" folder from the controller and sets the flag if the reply contains
        /// "wci". This call never sets the flag back to false, so once the flag is true it stays
        /// true.
        /// </summary>
        public bool CheckWCISupport()
        {
            var folderValue = TControllerInfo.ReadController(ConnectionInfo.Address, "/evox");
            if (folderValue != null && TControllerInfo.IsValidSmartValue(folderValue))
            {
                if (folderValue.Contains("wci"))
                {
                    m_hasWCISupport = true;
                }
            }
            return m_hasWCISupport;
        }
        /// <summary>
        /// Builds an alarm object for this device's address and reads the alarm summary on the
        /// caller's background worker before returning it.
        /// </summary>
        public virtual AppAlarms GetAlarms(BackgroundWorker bw, DoWorkEventArgs e)
        {
            AppAlarms appAlarms = new AppAlarms();
            appAlarms.ServerAddress = this.ConnectionInfo.Address;
            appAlarms.Device = this;
            appAlarms.ReadAlarmSummary(bw, e);
            return appAlarms;
        }

        public virtual IAppPointConfig CreateAppPointConfig()
        {
            return new AppPointConfig(this);
        }

        public virtual AppDataLog CreateAppDataLog()
        {
            return new AppDataLog(this);
        }

        /// <summary>
        /// By default backup and restore report NOT_AVAILABLE, as do the network operations and
        /// discovery. BackupToZipFile checks for this status before zipping.
        /// </summary>
        public virtual TStatus Backup(BackgroundWorker a_workerThread, string a_folderName)
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus Backup(string a_folderName)
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus CreateNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus OpenNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus CloseNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus ExitNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus JoinNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus DestroyNetwork()
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus Restore(BackgroundWorker a_workerThread, DoWorkEventArgs evargs, string a_folderName)
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus Restore(String a_folderName, bool l_IsRequired)
        {
            return TStatus.NOT_AVAILABLE;
        }

        public virtual TStatus DoDiscovery(BackgroundWorker a_BgWorker,DoWorkEventArgs a_DoWorkEventArgs)
        {
            return TStatus.NOT_AVAILABLE;
        }

        /// <summary>
        /// One static empty list is shared by every instance that does not override
        /// ValidExtensionsForFileTransfer.
        /// </summary>
        static readonly ICollection<String> m_NoValidFileTransferExtensions = new List<String>();
        public virtual ICollection<String> ValidExtensionsForFileTransfer
        {
            get { return m_NoValidFileTransferExtensions; }
        }

        /// <summary>
        /// The default accepts any firmware file and reports no error.
        /// </summary>
        public virtual bool IsValidFirmwareForDevice(string a_FileName, out ValidationError a_ValidationError)
        {
            a_ValidationError = ValidationError.NoError;
            return true;
        }

        public virtual string LatestFirmwareFile
        {
            get { return m_LatestFirmwareFile; }
        }
        /// <summary>
        /// Derived types set this field. HasLatestFirmware and LatestFileFirmwareVersions read it
        /// through the virtual property.
        /// </summary>
        protected string m_LatestFirmwareFile;

        /// <summary>
        /// Gives false unless LatestFirmwareFile names a .mod package. Any exception while
        /// unzipping or parsing also gives false.
        /// </summary>
        public virtual Nullable<bool> HasLatestFirmware()
        {
            Nullable<bool> isUpToDate = false;
            if (!string.IsNullOrEmpty(this.LatestFirmwareFile) && this.LatestFirmwareFile.ToLower().EndsWith(".mod"))
            {
                // HasLatestFirmware and GetFileFirmwareVersions both use this same temp folder and
                // wipe it first. Each call therefore replaces whatever the other one last
                // extracted.
                string l_tempLocation = System.IO.Path.GetTempPath() + @"TU_Transfer_Files\";
                try
                {
                    if (Utilities_Files.folderExists(l_tempLocation))
                    {
                        Utilities_Files.deleteFolder(l_tempLocation);
                    }
                    Utilities_Files.UnZip(this.LatestFirmwareFile, l_tempLocation);

                    string manifestContent = Utilities_Files.streamReaderReadFromFile(l_tempLocation + "manifest.xml");
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(manifestContent);

                    // Selects the File elements under Operations in the package's manifest.xml.
                    XmlNodeList operationNodes = xDoc.DocumentElement.SelectNodes("Operations/*[self::File]");//Device information

                    Dictionary<string, bool> versionMatchInfo = new Dictionary<string, bool>(operationNodes.Count);
                    foreach (XmlNode fileInfo in operationNodes)
                    {
                        string nodeName = fileInfo.Name;
                        if (nodeName == "File")
                        {
                            // Entries with the same content are checked only once.
                            if (!versionMatchInfo.ContainsKey(fileInfo.InnerXml))
                            {
                                versionMatchInfo.Add(fileInfo.InnerXml, CheckVersionMatch(fileInfo.InnerXml));
                            }
                        }
                    }
                    // True only if no File entry fails CheckVersionMatch. A manifest with no File
                    // entries gives true. The base CheckVersionMatch always returns false, so on
                    // the base class any File entry makes the result false.
                    isUpToDate = !(versionMatchInfo.Values.Contains(false));
                }
                catch (System.Xml.XmlException)
                {
                    return false;
                }
                catch (System.IO.IOException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return isUpToDate;
        }

        protected virtual bool CheckVersionMatch(String a_VersionDetails)
        {
            return false;
        }
        /// <summary>
        /// Returns a map from each File entry's name attribute to the version taken from its text.
        /// A name that is not .mod, or an empty name, gives an empty map. Any failure gives null,
        /// including a File entry without a name attribute. Only the first entry for each name is
        /// kept.
        /// </summary>
        public Dictionary<String, String> GetFileFirmwareVersions(String a_fileName)
        {
            Dictionary<String, String> fileVersion = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(a_fileName) && a_fileName.ToLower().EndsWith(".mod"))
            {                
                string l_tempLocation = System.IO.Path.GetTempPath() + @"TU_Transfer_Files\";
                try
                {
                    if (Utilities_Files.folderExists(l_tempLocation))
                    {
                        Utilities_Files.deleteFolder(l_tempLocation);
                    }
                    Utilities_Files.UnZip(a_fileName, l_tempLocation);
                    string manifestContent = Utilities_Files.streamReaderReadFromFile(l_tempLocation + "manifest.xml");
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(manifestContent);

                    XmlNodeList operationNodes = xDoc.DocumentElement.SelectNodes("Operations/*[self::File]");//Device information
                    
                    foreach (XmlNode fileInfo in operationNodes)
                    {
                        string nodeName = fileInfo.Name;
                        if (nodeName == "File")
                        {
                            if (!fileVersion.ContainsKey(fileInfo.Attributes["name"].Value))
                            {
                                fileVersion.Add(fileInfo.Attributes["name"].Value, GetVersionNumbersFromFileName(fileInfo.InnerText));
                            }
                        }
                    }

                }
                catch (System.Xml.XmlException)
                {
                    return null;
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return fileVersion;
        }
        /// <summary>
        /// Takes a version out of a firmware file name. With "_", it takes the second part and
        /// drops ".bin", so "abc_1.2.3.bin" gives "1.2.3". With "-" and at least three parts, it
        /// takes the third part and removes every "v" and then ".bin" or ".ui", so "x-y-v1.2.bin"
        /// gives "1.2". A name that fits neither pattern gives an empty string.
        /// </summary>
        public string GetVersionNumbersFromFileName(String a_fileName)
        {
            String l_FileVersion = string.Empty;
            String[] l_vaeraionInfoDetails = null;
            if (!string.IsNullOrEmpty(a_fileName))
            {
                if (a_fileName.Contains(@"_"))
                {
                    // The split is done on the lower-cased name, so the result is lower case.
                    l_vaeraionInfoDetails = a_fileName.ToLower().Split('_');
                    if (l_vaeraionInfoDetails != null && l_vaeraionInfoDetails.Length > 0)
                    {
                        l_FileVersion = l_vaeraionInfoDetails[1].Replace(".bin", string.Empty);
                    }
                }
                else if (a_fileName.Contains(@"-"))
                {
                    l_vaeraionInfoDetails = a_fileName.ToLower().Split('-');
                    if (l_vaeraionInfoDetails != null && l_vaeraionInfoDetails.Length > 2)
                    {
                        if (a_fileName.Contains(".bin"))
                        {
                            l_FileVersion = l_vaeraionInfoDetails[2].Replace(@"v", string.Empty).Replace(".bin", string.Empty);
                        } 
                        else if (a_fileName.Contains(".ui"))
                        {
                            l_FileVersion = l_vaeraionInfoDetails[2].Replace(@"v", string.Empty).Replace(".ui", string.Empty);
                        }
                    }
                }

            }

            return l_FileVersion;
        }

        public Dictionary<string, string> LatestFileFirmwareVersions()
        {
            return GetFileFirmwareVersions(this.LatestFirmwareFile);
        }

        ///<summary>
        /// For backup devices 
        ///</summary>
        public TStatus BackupToZipFile(BackgroundWorker a_workerThread, String folderPath)
        {
            TStatus l_Status = TStatus.FAIL;
            Utilities_Files.createFolder(folderPath);

            l_Status = Backup(a_workerThread, folderPath);
            if (l_Status != TStatus.NOT_AVAILABLE)
            {
                Utilities_Files.Zip(folderPath, folderPath + ".zip", "");
            }
            Utilities_Files.deleteFolder(folderPath);


            return l_Status;
        }

        public TStatus BackupToZipFile(String folderPath)
        {
            TStatus l_Status = TStatus.FAIL;
            Utilities_Files.createFolder(folderPath);

            l_Status = Backup(folderPath);
            // This overload is stricter than the worker one and zips only when the backup returns
            // NORMAL.
            if (l_Status == TStatus.NORMAL)
            {
                Utilities_Files.Zip(folderPath, folderPath + ".zip", "");
            }
            Utilities_Files.deleteFolder(folderPath);


            return l_Status;
        }

        /// <summary>
        /// For Restoring Device 
        /// </summary>
        /// <returns>Status Message</returns>
        public TStatus RestoreDevice(BackgroundWorker a_workerThread, DoWorkEventArgs a_evtArgs)
        {
            //extract the zip 
            string l_RestoreFilePath = a_evtArgs.Argument.ToString();
            string l_fileName = Utilities_Files.getFileNameFromPath(l_RestoreFilePath);
            
            string l_UnzippedFolderPath;

            if (Path.GetExtension(l_fileName).ToLower().Equals(".tgz"))
            {
                l_UnzippedFolderPath = string.Format("{0}\\{1}", Path.GetTempPath(), l_fileName.Substring(0, l_fileName.LastIndexOf(".tgz")));
                if (Utilities_Files.folderExists(l_UnzippedFolderPath))
                {
                    Utilities_Files.deleteFolder(l_UnzippedFolderPath);
                }
                Utilities_Files.createFolder(l_UnzippedFolderPath);
                File.Copy(l_RestoreFilePath, string.Format("{0}\\{1}", l_UnzippedFolderPath, l_fileName));
            }
            else // for .zip or .tgz.zip file
            {
                l_UnzippedFolderPath = string.Format("{0}\\{1}", Path.GetTempPath(), l_fileName.Substring(0, l_fileName.LastIndexOf(".zip")));
                Utilities_Files.UnZip(l_RestoreFilePath, l_UnzippedFolderPath);
            }

            TStatus l_Status = TStatus.FAIL;
            // WTU devices go through RestoreWTUFirmware. All other types use the virtual Restore.
            if (DeviceType == DeviceType.WTU)
            {
                l_Status = RestoreWTUFirmware(a_workerThread, a_evtArgs, l_UnzippedFolderPath);
            }
            else
            {
                l_Status = Restore(a_workerThread, a_evtArgs, l_UnzippedFolderPath);
            }
            // The temp folder is deleted after the restore, whatever status it returns.
            Utilities_Files.deleteFolder(l_UnzippedFolderPath);

            return l_Status;
        }

        public TStatus RestoreDevice(String fileName, bool a_RetainCom)
        {
            //extract the zip 
            string l_RestoreFilePath = fileName;
            string l_fileName = Utilities_Files.getFileNameFromPath(l_RestoreFilePath);
            
            string l_UnzippedFolderPath;

            if (Path.GetExtension(l_fileName).ToLower().Equals(".tgz"))
            {
                l_UnzippedFolderPath = string.Format("{0}\\{1}", Path.GetTempPath(), l_fileName.Substring(0, l_fileName.LastIndexOf(".tgz")));
                if (Utilities_Files.folderExists(l_UnzippedFolderPath))
                {
                    Utilities_Files.deleteFolder(l_UnzippedFolderPath);
                }
                Utilities_Files.createFolder(l_UnzippedFolderPath);
                File.Copy(l_RestoreFilePath, string.Format("{0}\\{1}", l_UnzippedFolderPath, l_fileName));
            }
            else // for .zip or .tgz.zip file
            {
                l_UnzippedFolderPath = string.Format("{0}\\{1}", Path.GetTempPath(), l_fileName.Substring(0, l_fileName.LastIndexOf(".zip")));
                Utilities_Files.UnZip(l_RestoreFilePath, l_UnzippedFolderPath);
            }

            TStatus l_Status = TStatus.FAIL;
            // This overload has no WTU path, so a WTU device gets FAIL and nothing is restored.
            if (DeviceType != DeviceType.WTU)
            {
                l_Status = Restore(l_UnzippedFolderPath, a_RetainCom);
            }
            Utilities_Files.deleteFolder(l_UnzippedFolderPath);


            return l_Status;
        }

        public bool HasWCISupport
        {
            get
            {
                return m_hasWCISupport;
            }
        }
        /// <summary>
        /// Builds a name of the form "site~chiller~serial~type~timestamp". The timestamp uses the
        /// pattern yyyy-MM-dd-HH-mm-ss in the invariant culture. An empty job, chiller or serial
        /// becomes "[..]", and so does a serial of "unspecified". For example, job "Plant" with no
        /// chiller and no serial gives "Plant~[..]~[..]~backup~" followed by the time.
        /// </summary>
        public string GetFileServiceName(string a_fileServiceType)
        {
            String site = "[..]";
            String chiller = "[..]";
            String serial = "[..]";
            if (JobName.Length != 0)
            {
                site = JobName;
            }
            if (ChillerName.Length != 0)
            {
                chiller = ChillerName;
            }

            if (null != About)
            {
                if (About.UnitSerialNumber.Value.ToString().Length != 0 && !About.UnitSerialNumber.Value.ToString().Equals("unspecified", StringComparison.OrdinalIgnoreCase))
                {
                    serial = About.UnitSerialNumber.Value.ToString();
                }
            }

            return site + "~" + chiller + "~" + serial + "~" + a_fileServiceType + "~" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture);
        }
        #endregion

        public virtual bool DoesSupportSchedule()
        {
            return false;
        }

        #region protected services
        //compare controller firmware version with .mod file (verion) extracted from zip file
        protected bool CompareDeviceFileVersion(int a_DeviceVersionMajorNumber, int a_DeviceVersionMinorNumber, int a_DeviceBuildNumber
         , int a_FileVersionMajorNumber, int a_FileVersionMinorNumber, int a_FileBuildNumber)
        {
            bool isVersionMatch = false;

            if (a_DeviceVersionMajorNumber > a_FileVersionMajorNumber)
            {
                isVersionMatch = true;
            }
            else if (a_DeviceVersionMajorNumber == a_FileVersionMajorNumber)
            {
                if (a_DeviceVersionMinorNumber > a_FileVersionMinorNumber)
                {
                    isVersionMatch = true;
                }
                else if (a_DeviceVersionMinorNumber == a_FileVersionMinorNumber)
                {
                    if (a_DeviceBuildNumber >= a_FileBuildNumber)
                    {
                        isVersionMatch = true;
                    }
                }
            }
            return isVersionMatch;
        }
        #endregion

        public virtual void PopulateChildDevices()
        {
           
        }

        /// <summary>
        /// Calls Refresh first, so the display list reflects the controller's current About data.
        /// Only displays with a non-empty path, name and type become child devices.
        /// </summary>
        protected List<IChildDevice> GetOperatorDisplays()
        {
            List<IChildDevice> l_OperatorDisplays = new List<IChildDevice>();
            Refresh();
           
            foreach (IOperatorDisplay l_Display in this.OperatorDisplays)
            {
                TAbout.AboutOperatorDisplay l_displayInformation = l_Display.AboutDisplay;
                if (!String.IsNullOrEmpty(l_displayInformation.Path.Value.ToString()))
                {
                    string l_Name = l_displayInformation.Name.Value.ToString();
                    if (!String.IsNullOrEmpty(l_Name))
                    {
                        if (!String.IsNullOrEmpty(l_displayInformation.Type.Value.ToString()))
                        {
                            IChildDevice l_childDevice = new TChildDevice();
                            l_childDevice.ChildDeviceType = ChildDeviceType.OperatorDisplay;
                            l_childDevice.Name = l_Name;
                            // Going through object lets the cast compile. At run time the display
                            // object must implement IDevice, or the cast throws
                            // InvalidCastException.
                            l_childDevice.Device = (IDevice)(object)l_Display;
                            l_OperatorDisplays.Add(l_childDevice);
                        }
                    }
                }
            }
            
            return l_OperatorDisplays;
        }

        protected virtual List<IChildDevice> GetWirelessDevices()
        {
            return null;
        }
        
        public void ClearChildDeviceList()
        {
            m_ChildDeviceList.Clear();
        }

        
        #region IDevice.Members
        /// <summary>
        /// Each explicit IDevice member passes through to the matching base member, so progress
        /// values, status text and event subscriptions are shared with the base class.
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
