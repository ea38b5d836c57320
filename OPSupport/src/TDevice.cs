/*
 * Models one connected controller and the operations the tool runs against it: reading its About
 * data and names, sending files, waiting for it to answer again after a reboot, and reading point
 * values by URI. Most members are virtual with simple defaults for device-specific subclasses to
 * override, and instances come from NewDevice because the constructor is protected. Every network
 * call builds a fresh AppFileTransfer or AppObjectRead aimed at ConnectionInfo.Address, so
 * ConnectionInfo must be set before any transfer or read. Progress is published through
 * FileTransferProgress and BackupProgress, whose setters raise change events, while the point,
 * time, name and program events are fired from outside through the public raiser methods.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Threading;

using TObjectModel;
using TObjectModel.TObjectMgr;

using TOPBase;
using TOPBase.TLogMgr;

using TOPKernel;
using TOPKernel.TCommunicationMgr;

using OPSupport.App;
using OPSupport;

using ToBIX;

namespace OPSupport
{
    /// <summary>
    /// Implementation of IDevice
    /// </summary>
    public class TDevice : OPSupport.IDevice
    {
        #region Constructors

        //Constructor is protected in order to enforce the use of the static factory ( NewDevice() )
        protected TDevice() 
        {
            // Both WTU flags start false; a subclass or caller turns them on for devices that
            // support it.
            WTUFileTransfer = false;
            IsWTUSupported = false;
        }
        #endregion

        #region Event Handler Function Defines

        /// <summary>
        /// These public raisers let other components fire the device's events. Each one checks for
        /// subscribers first, so calling it on a device with no listeners does nothing.
        /// </summary>
        public void HwPointAdded(string curr_uri)
        {
            if (this.HardwarePointAdded != null)
            {
                this.HardwarePointAdded(curr_uri);
            }
        }

        public void SwPointAdded(string curr_uri)
        {
            if (this.SoftwarePointAdded != null)
            {
                this.SoftwarePointAdded(curr_uri);
            }
        }

        public void HwPointUpdated(string curr_uri)
        {
            if (this.HardwarePointUpdated != null)
            {
                this.HardwarePointUpdated(curr_uri);
            }
        }

        public void SwPointUpdated(string curr_uri)
        {
            if (this.SoftwarePointUpdated != null)
            {
                this.SoftwarePointUpdated(curr_uri);
            }
        }

        public void SwPointDeleted(string curr_uri)
        {
            if (this.SoftwarePointDeleted != null)
            {
                this.SoftwarePointDeleted(curr_uri);
            }
        }


        public void SwPointRefresh()
        {
            if (this.SoftwarePointRefresh != null)
            {
                this.SoftwarePointRefresh();
            }
        }

        public void SwPointReload()
        {
            if (this.SoftwarePointReload != null)
            {
                this.SoftwarePointReload();
            }
        }

        public void HwPointDeleted(string curr_uri)
        {
            if (this.HardwarePointDeleted != null)
            {
                this.HardwarePointDeleted(curr_uri);
            }
        }


        public void DvTimeChanged(DateTime newTime)
        {
            if (this.DeviceTimeChanged != null)
            {
                this.DeviceTimeChanged(newTime);
            }
        }

        public void DeviceName_Changed(String a_Name)
        {
            if (DeviceNameChanged != null)
            {
                DeviceNameChanged(a_Name);
            }
        }

        public void TGP2Program_StatusChanged(string a_programName, TGP2ProgramState a_programState)
        {
            if (this.TGP2ProgramStatusChanged != null)
            {
                this.TGP2ProgramStatusChanged(a_programName, a_programState);
            }
        }

        #endregion

        #region Properties
        public bool IsWTUSupported { get; set; }
        public bool WTUFileTransfer { get; set; }

        public IAbout About { get; set; }

        /// <summary>
        /// Shown as "---" until Refresh fills in a real BACnet name.
        /// </summary>
        private String m_bacnetName = "---";
        public String BacnetName
        {
            get { return m_bacnetName; }
            set { m_bacnetName = value; }
        }

        public TObixLobby Lobby { get; set; }
        
        public virtual DeviceType DeviceType
        {
            get;
            set;
        }

        /// <summary>
        /// The base device always reports true; subclasses may override it.
        /// </summary>
        public virtual bool DisableNotificationClassForDatalog
        {
            get { return true;}
        }

        /// <summary>
        /// Convenience property for getting the device name.  Checks About variables for:
        /// UnitName, ServerName, then ProductName.
        /// </summary>
        public String  DeviceName
        {
            // Tries UnitName, then ServerName, then ProductName, taking the first whose value is
            // non-null and formats to a non-empty string. The assignment inside each condition
            // keeps the formatted text when it is usable. Example: UnitName empty and ServerName
            // "AHU-1" gives "AHU-1". With About null, or with none of the three usable, the result
            // is "UNKNOWN".
            get 
            {
                string  name =  String.Empty;
                name = "UNKNOWN";//don't localize
                if (this.About != null)
                {
                    if (this.About.UnitName.Value == null || String.IsNullOrEmpty( name = String.Format("{0}", this.About.UnitName.Value)))
                    {
                        if (this.About.ServerName.Value == null || String.IsNullOrEmpty(name = String.Format("{0}", this.About.ServerName.Value)))
                        {
                            if (this.About.ProductName.Value == null || String.IsNullOrEmpty(name = String.Format("{0}", this.About.ProductName.Value)))
                            {
                                name = "UNKNOWN";//don't localize
                            }
                        }
                    }
                }
                return name;
            }
        }

        public String HardwarePartNum
        {
            get 
            {
                // About must be set; a null About throws here.
                String test =  String.Format("{0}", this.About.HardwarePartNumber.Value);

                if ( test.Contains("-") )
                {
                    Int32 pos = test.LastIndexOf("-")-1;
                    test = test.Substring(1,pos);
                }

                return test;
                
            }
        }

        public IConnectionInfo ConnectionInfo { get; protected set; }

        /// <summary>
        /// True when the device URI text contains "evoproxy". Reading DeviceURI throws if the
        /// connection has no address.
        /// </summary>
        public bool IsConnectedViaMSTP
        {
            get 
            {
                if (!this.ConnectionInfo.DeviceURI.ToString().Contains("evoproxy"))  return false;
                return true;
            }
        }

        public ISessionDataLogger SessionDataLogger { get; protected set; }

        public IDeviceTrends Trends { get; protected set; }

        public bool SessionLogging_ON { get; set; }
        public bool Logging_Notification_Done { get; set; }
        #endregion

        #region Events
        //! Gives the URI of a configured point that was added
        public event PointAdded SoftwarePointAdded   = null;

        //! Gives the URI of a configured point that was updated
        public event PointUpdated SoftwarePointUpdated = null;

        //! Gives the URI of a configured point that was deleted
        public event PointDeleted SoftwarePointDeleted = null;

        //! Triggered when a new hardware point is added
        public event PointAdded HardwarePointAdded   = null;

        //! Triggered when a hardware point is updated
        public event PointUpdated HardwarePointUpdated = null;

        //! Triggered when a hardware point is deleted
        public event PointDeleted HardwarePointDeleted = null;

        //! Triggered for a refresh on software points
        public event PointRefresh SoftwarePointRefresh = null;

        //! Triggered for a reload on software points
        public event PointReload SoftwarePointReload = null;

        //! Triggered when the device time has changed
        public event TimeChanged DeviceTimeChanged = null;


        public event OPSupport.DeviceNameChangedHandler DeviceNameChanged = null;

        public event TGP2ProgramStatus TGP2ProgramStatusChanged = null;

        public event EventHandler FileTransferProgressChanged;

        public event EventHandler BackupProgressChanged;

        #endregion

        #region Member Variables
        /// <summary>
        /// Nullable so that "not yet known" can be told apart from false; the base SupportsTrend
        /// getter sets it to true on every read.
        /// </summary>
        protected Boolean? m_supportsTrend = null;

        protected bool m_supportsMSTPDiscovery = false;

        /// <summary>
        /// Fraction of the current transfer done; TransferFile and Reset set it to 1 on completion.
        /// </summary>
        private double fileTransferProgress;
        private double backupProgress;

        private const string EVOXPROXY_BACNET_URI = "/evoproxy/bacnet/";
        private const string EVOX_BACNET_URI = "/evox/bacnet/";

        /// <summary>
        /// Needs About to be set; a null About throws.
        /// </summary>
        public bool IsRunningBackupApp()
        {
            return this.About.IsRunningBackupApp;
        }

        public virtual bool IsVAVApp()
        {
            return false;
        }

        /// <summary>
        ///  Method to re-read the About object (in cases where About object is not read 100% for some reason and also after a reset without downloading a project).
        /// </summary>
        public virtual void Refresh()
        {
            // Re-reads the About data from the lobby, then picks the BACnet name. UC800 devices
            // use the UnitName display text; other types look the name up by connection address.
            // Any failure is only logged, so BacnetName and About keep whatever values they
            // already had.
            try
            {
                this.About.ReadLobbyAbout();
                this.BacnetName = this.DeviceType.Equals(DeviceType.UC800) ? this.About.UnitName.Display : App.TControllerInfo.GetBacnetName(this.ConnectionInfo.Address);
            }
            catch (Exception ex)
            {
                //! Failure is only logged; the application continues to work as normal.
                TLogManager.UniqueInstance.WriteToSystemLog(ex);

            }
        }

        public virtual string GetLocationForFileTransfer(string fileNameWithExtension)
        {
            string fileLocation = String.Empty;

            // Only WTU devices with a name containing ".zip" (case-insensitive) get the "zip"
            // location. Every other case returns an empty string, meaning no specific location.
            if ((this.DeviceType == DeviceType.WTU) && (fileNameWithExtension.ToLower().Contains(".zip")))
            {
                fileLocation = "zip";
            }
            return fileLocation;
        }

        public virtual bool Reset(BackgroundWorker bgWorker,DoWorkEventArgs doArgs)
        {
            return true;
        }

        public virtual void ConfigurationChanged()
        {

        }

        public virtual string GetCurrentTime()
        {
            return String.Empty;
        }

        /// <summary>
        /// Argument and file-existence checks throw before the file is opened. Once the file is
        /// open, any exception from the send becomes TStatus.FAIL and its message goes into
        /// a_DoArgs.Result for the worker's completion handler. The finally block closes the stream
        /// on both paths. Progress is reported as 0, 25 and 100 when a worker is supplied.
        /// </summary>
        public virtual TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {


            if (String.IsNullOrEmpty(a_FilePath))
            {
                throw new ArgumentNullException("a_FilePath");
            }

            if (String.IsNullOrEmpty(a_fileUri))
            {
                throw new ArgumentNullException("a_fileUri");
            }

            if (!File.Exists(a_FilePath))
            {
                throw new FileNotFoundException("File not exists in the specified path", Path.GetFileName(a_FilePath));
            }

            if (a_BgWorker != null)
            {
                a_BgWorker.ReportProgress(0, "Transferring file to the device...");
            }

            TStatus l_Status;
            FileStream l_FileStream = new FileStream(a_FilePath, FileMode.Open, FileAccess.Read);
            try
            {
                if (a_BgWorker != null)
                {
                    a_BgWorker.ReportProgress(25);
                }

                var l_AppFileTransfer = new AppFileTransfer();
                l_AppFileTransfer.ServerAddress = ConnectionInfo.Address;
                // GetFileUri is the hook through which subclasses rewrite the target URI before
                // sending.
                l_Status = l_AppFileTransfer.SendFileToDevice(GetFileUri(a_fileUri), a_fileLocation, l_FileStream, a_BgWorker, a_DoArgs);

                if (a_BgWorker != null)
                {
                    a_BgWorker.ReportProgress(100, "File transfer completed.");
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                l_Status = TStatus.FAIL;
                if (a_DoArgs != null)
                {
                    a_DoArgs.Result = ex.Message;
                }
            }
            finally
            {
                l_FileStream.Close();
            }

            return l_Status;
        }

        /// <summary>
        /// The base version returns the URI unchanged.
        /// </summary>
        protected virtual string GetFileUri(string a_fileUri)
        {
            return a_fileUri;
        }

        /// <summary>
        /// Same flow as the overload above; the extra delay value is passed through to
        /// SendFileToDevice.
        /// </summary>
        public virtual TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, int a_MillisecondDelay)
        {
            if (String.IsNullOrEmpty(a_FilePath))
            {
                throw new ArgumentNullException("a_FilePath");
            }

            if (String.IsNullOrEmpty(a_fileUri))
            {
                throw new ArgumentNullException("a_fileUri");
            }

            if (!File.Exists(a_FilePath))
            {
                throw new FileNotFoundException("File not exists in the specified path", Path.GetFileName(a_FilePath));
            }

            if (a_BgWorker != null)
            {
                a_BgWorker.ReportProgress(0, "Transferring file to the device...");
            }

            TStatus l_Status;
            FileStream l_FileStream = new FileStream(a_FilePath, FileMode.Open, FileAccess.Read);
            try
            {
                if (a_BgWorker != null)
                {
                    a_BgWorker.ReportProgress(25);
                }

                var l_AppFileTransfer = new AppFileTransfer();
                l_AppFileTransfer.ServerAddress = ConnectionInfo.Address;
                l_Status = l_AppFileTransfer.SendFileToDevice(GetFileUri(a_fileUri), a_fileLocation, l_FileStream, a_BgWorker, a_DoArgs, a_MillisecondDelay);

                if (a_BgWorker != null)
                {
                    a_BgWorker.ReportProgress(100, "File transfer completed.");
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                l_Status = TStatus.FAIL;
                if (a_DoArgs != null)
                {
                    a_DoArgs.Result = ex.Message;
                }
            }
            finally
            {
                l_FileStream.Close();
            }

            return l_Status;
        }

        /// <summary>
        /// Variant for callers without a BackgroundWorker: progress is published through
        /// FileTransferProgress and FileTransferStatusText instead. A missing file returns
        /// TStatus.FILENOTFOUND rather than throwing, but null or empty arguments still throw.
        /// </summary>
        public virtual TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, int timeout)
        {
            if (String.IsNullOrEmpty(a_FilePath))
            {
                throw new ArgumentNullException("a_FilePath");
            }

            if (String.IsNullOrEmpty(a_fileUri))
            {
                throw new ArgumentNullException("a_fileUri");
            }

            TStatus l_Status;
            if (File.Exists(a_FilePath))
            {
                FileTransferStatusText = "Preparing to Transfer";
                var l_FileStream = new FileStream(a_FilePath, FileMode.Open, FileAccess.Read);
                try
                {
                    var l_AppFileTransfer = new AppFileTransfer();
                    l_AppFileTransfer.ServerAddress = ConnectionInfo.Address;
                    // The handler copies each progress report into FileTransferProgress, which
                    // raises FileTransferProgressChanged for this device's listeners.
                    l_AppFileTransfer.FileTransferProgressChanged += fileTransfer_FileTransferProgressChanged;
                    l_Status = l_AppFileTransfer.SendFileToDevice(GetFileUri(a_fileUri), a_fileLocation, l_FileStream, null, null, timeout);
                    // Marks completion as 1 after SendFileToDevice returns without throwing,
                    // whatever status it returned.
                    FileTransferProgress = 1d;
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                    l_Status = TStatus.FAIL;
                }
                finally
                {
                    l_FileStream.Close();
                }
            }
            else
            {
                l_Status = TStatus.FILENOTFOUND;
            }
            return l_Status;
        }

        private void fileTransfer_FileTransferProgressChanged(object sender, FileTransferArgs e)
        {
            // Stores the ratio of transferred size to file size, so FileTransferProgress stays in
            // the 0 to 1 range.
            FileTransferProgress = e.TransferredSize/e.FileSize;
            FileTransferStatusText = e.StatusText;
            
        }

        /// <summary>
        /// Method to Reset the Device
        /// </summary>
        public virtual bool Reset()
        {
            // Setting progress to 1 raises FileTransferProgressChanged, so listeners see the
            // operation as finished.
            FileTransferProgress = 1d;
            return true;
        }

        public virtual bool IsFileValidForTransfer(string a_FileName)
        {
            // Only WTU devices accept files. The name must end exactly (case-sensitive) in
            // "WTUFirmware.zip" or ".mod".
            if (this.DeviceType == DeviceType.WTU)
            {
                if (a_FileName.EndsWith("WTUFirmware.zip") || a_FileName.EndsWith(".mod"))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool IsValidFileExtension(string a_FileExtension)
        {
            if (this.DeviceType == DeviceType.WTU)
            {
                // Unlike IsFileValidForTransfer, this check ignores case and tests for
                // containment, so ".ZIP" also passes.
                if (a_FileExtension.ToLower().Contains(".zip") || a_FileExtension.ToLower().Contains(".mod"))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual string getDefaultFirmwareLocation()
        {
            // Builds the path under the user's Personal (documents) folder.
            return string.Format("{0}\\Tracer TU\\Firmware", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }


        public virtual void CheckDeviceForCommunication(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            bool isControllerRebooted = false;
            // Starting value for the reported percentage; each poll adds 5 until 100 is reached.
            int retryCount = 25;
            
            // Polls once per second until the "/evox/" URI answers, with no retry limit. Example:
            // the reports go 30, 35, and so on up to 100 after fifteen polls, then stay at 100
            // until the device responds.
            while (!isControllerRebooted)
            {
                if (a_BgWorker != null)
                {
                    a_BgWorker.ReportProgress(retryCount >= 100 ? retryCount : retryCount += 5, "Verifying device for communication...");
                }
                Thread.Sleep(1000);
                //! Checking uri as "/evox" due to version difference
                isControllerRebooted = TControllerInfo.isURIExists(ConnectionInfo.Address, "/evox/");
            }
                        
            // Waits one more second after the first successful answer before reporting the device
            // ready.
            Thread.Sleep(1000);

            if (a_BgWorker != null)
            {
                a_BgWorker.ReportProgress(100, "Device ready for communication.");
            }

        }

        public virtual bool IsChiller()
        {
            if (this.DeviceType == DeviceType.UC800) return true;
            // A non-UC800 device counts as a chiller only when its ProductName is exactly "BCI-C".
            if (About != null) return (String.Equals( About.ProductName.Value.ToString(), "BCI-C", StringComparison.Ordinal));
            return false;
        }

        public virtual IAppPointConfig RefreshAppConfigInstance()
        {
            return new AppPointConfig(this);
        }

        /// <summary>
        /// Returns null unless a_refresh is true; a refresh builds a new AppPointConfig every time
        /// rather than reusing one.
        /// </summary>
        public virtual IAppPointConfig GetAppConfigInstance(bool a_refresh)
        {
            IAppPointConfig l_AppPointConfig = null;
            if (a_refresh)
            {
                l_AppPointConfig = RefreshAppConfigInstance();
            }
            
            return l_AppPointConfig;
        }

        public virtual void SetAppConfigInstance(IAppPointConfig a_appPointConfig)
        {

        }

        public virtual RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI)
        {
            return RemoteConnectionStatus.Remote_OK;
        }

        public virtual bool SupportsMSTPDiscovery()
        {
            return m_supportsMSTPDiscovery;
        }

        public virtual void SetSupportsMSTPDiscovery(bool a_bool)
        {
            m_supportsMSTPDiscovery = a_bool;
        }

        #endregion

        #region Factory

        //!  Static method to create a new TDevice Instance
        public static TDevice NewDevice()
        {
            // Only way for outside code to get a base TDevice, since the constructor is protected.
            TDevice k4_device = new TDevice();
            return k4_device;
        }
        #endregion

        #region IDiscoveryInfo Members
        
        /// <summary>
        /// The base device always reports trend support.
        /// </summary>
        public virtual bool SupportsTrend 
        {
            get 
            {
                this.m_supportsTrend = true;
                return m_supportsTrend.Value;
            }
        }

     #endregion

        #region IDevice Members


        public double FileTransferProgress
        {
            get { return fileTransferProgress; }
            // Raises FileTransferProgressChanged on every assignment, even when the value is
            // unchanged.
            set
            {
                fileTransferProgress = value;
                if (FileTransferProgressChanged != null)
                {
                    FileTransferProgressChanged(this, EventArgs.Empty);
                }
            }
        }

        public double BackupProgress
        {
            get { return backupProgress; }
            // Unlike FileTransferProgress, raises BackupProgressChanged only when the value
            // actually changes.
            set
            {
                if (backupProgress != value)
                {
                    backupProgress = value;
                    if (BackupProgressChanged != null)
                    {
                        BackupProgressChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public String FileTransferStatusText { get; set; }

        #endregion

        #region URI Reading members

        /// <summary>
        /// Queues every URI on the reader and then reads them as one batch with the argument 25.
        /// a_smartData stays null unless the batch returns TStatus.OK, so callers must check the
        /// status before using it.
        /// </summary>
        private TStatus ReadBatchURI(AppObjectRead objReader, ArrayList a_UrisToRead, out TSmartData a_smartData)
        {

            a_smartData = null;
            TStatus l_Result;

            foreach (String l_Uri in a_UrisToRead)
            {
                objReader.AddObject(l_Uri);
            }

            l_Result = objReader.BatchRead(25);
            if (l_Result.Equals(TStatus.OK))
            {
                a_smartData = objReader.SmartdataCollection;
            }

            return l_Result;

        }

        public TStatus ReadExternalBACnetBatchURI(string bacnetDeviceId, ArrayList a_UrisToRead, out TSmartData a_smartData)
        {
            StringBuilder strURI = new StringBuilder();
            string update_ExtServerAddress = ConnectionInfo.Address;

            // Drops "/evoproxy/bacnet/" and everything after it from the address, so external
            // reads go straight to the host. Example: "host/evoproxy/bacnet/12" becomes "host".
            if (update_ExtServerAddress != null && update_ExtServerAddress.Contains(EVOXPROXY_BACNET_URI))
            {
                update_ExtServerAddress = update_ExtServerAddress.Substring(0, update_ExtServerAddress.IndexOf(EVOXPROXY_BACNET_URI));
            }

            AppObjectRead objReader = new AppObjectRead();
            objReader.ServerAddress = update_ExtServerAddress;
            // External devices are read with DeviceType.Undefined rather than this device's type.
            objReader._DeviceType = DeviceType.Undefined;
            strURI.Remove(0, strURI.Length);
            strURI = null;
            return ReadBatchURI(objReader, a_UrisToRead, out a_smartData);

        }

        public TStatus ReadUserConfiguredBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData)
        {
            AppObjectRead objReader = new AppObjectRead();
            objReader.ServerAddress = ConnectionInfo.Address;
            // Reads on this device's own address, tagged with its type.
            objReader._DeviceType = DeviceType;
            return ReadBatchURI(objReader, a_UrisToRead, out a_smartData);

        }


        /// <summary>
        /// a_DeviceUri is used directly as the server address. Returns null when the read fails or
        /// reports an error for that URI.
        /// </summary>
        public TSmartValue ReadExternalSingleURI(String a_UriToRead, String a_DeviceUri)
        {
            TSmartValue value = null;
            AppObjectRead objReader = new AppObjectRead();

            objReader.ServerAddress = a_DeviceUri;
            objReader.AddObject(a_UriToRead);

            if (objReader.Read(null, null) == TStatus.OK && !objReader.HasError(a_UriToRead))
            {
                value = objReader.GetObjectSmartValue(a_UriToRead);
            }

            return value;

        }

        /// <summary>
        /// Returns null when the read fails or the reader reports an error for this URI, so callers
        /// must check for null.
        /// </summary>
        public TSmartValue ReadSingleURI(String uriToRead)
        {
            TSmartValue value = null;
            AppObjectRead objReader = new AppObjectRead();

            objReader.ServerAddress = ConnectionInfo.Address.ToString();
            objReader.AddObject(uriToRead);         
            
            if (objReader.Read(null, null) == TStatus.OK && !objReader.HasError(uriToRead))
            {         
					value = objReader.GetObjectSmartValue(uriToRead);
            }

            return value;

        }

        #endregion

        #region TDevice Members

        /// <summary>
        /// The id is the decimal text of GetHashCode(), so it identifies this object rather than
        /// the physical controller.
        /// </summary>
        public string GetUniqueId()
        {
            return Convert.ToString(GetHashCode());
        }

        #endregion
    }
}
