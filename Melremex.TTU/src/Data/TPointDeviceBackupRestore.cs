/*
 * Backs up and restores a connected controller's files through its service URIs, and reflashes WCI
 * firmware, reporting progress through two events and an optional BackgroundWorker. A backup or
 * restore first sends a start operation. Its output becomes the session value held in sessionIDsv.
 * The code then polls the status code until the device is ready and moves each file between the
 * device and a local folder through AppFileTransfer. The end operation runs in a finally block.
 * Backup also writes a ControllerInfo.bak XML file from the device's About data, and Restore skips
 * that file. Restore reads the BACnet name, the device id and the unit data before sending files
 * and writes them back afterwards; the overload without a worker does this only when
 * IsCommRestoreRequired is set.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.IO;
    using System.ComponentModel;
    using System.Collections;
    using System.Threading;
    using System.Collections.Generic;

    using TOPBase;
    using TObjectModel.TObjectMgr;
    using OPSupport.App;
    using OPSupport;
    using TObjectModel;

    using Functions.Utilities;
    using System.Resources;
    using System.Globalization;
    using System.Xml;
    using System.Text.RegularExpressions;

    /// <summary>
    /// One instance serves the single device given to its constructor. The session value from
    /// Inititate lives in a field, and the next end operation reads it, so operations run at the
    /// same time on one instance would share that value.
    /// </summary>
    internal class TPointDeviceBackupRestore
    {
        /// <summary>
        /// Holds the localized strings; only the BackgroundWorker Restore overload looks up a
        /// message here, under key s100907.
        /// </summary>
        private ResourceManager m_stringRes;

        /// <summary>
        /// These paths are relative to the device's server address. Start, status and end together
        /// form one backup or restore session.
        /// </summary>
        private const string BACKUP_START_URI = "/evox/backup/start/";
        private const string STATUSCODE_URI = "/evox/backup/status/status_code";
        private const string FILES_URI = "/evox/backup/status/files";
        private const string RESTORE_START_URI = "/evox/backup/restore/";
        private const string END_OP_URI = "/evox/backup/end/";
        private const string FILE_RECEIVE_URI = "/evox/fileTransfer/send/";
        private const string FILE_SEND_URI = "/evox/fileTransfer/receive/";
        private const string UNITDATA_MODELNUMBER_URI = "/evox/config/unitData/modelNumber/";
        private const string UNITDATA_SERIALNUMBER_URI = "/evox/config/unitData/serialNumber/";
        private const string UNITDATA_UNITSALESORDERNUMBER_URI = "/evox/config/unitData/orderNumber/";
        private const string UNITDATA_UNITTAGNUMBER_URI = "/evox/config/unitData/tagNumber/";
        private const string BACNET_NAME_URI = "/evox/config/bacnet_global/name";
        private const string BACNET_DEVICEID_URI = "/evox/config/bacnet_global/deviceId";

        private const string DeviceIdKey = "DeviceId";
        private const string DeviceNameKey = "DeviceName";

        /// <summary>
        /// Raised together with RestoreProgressChanged on every set of ProgressPercentage or
        /// StatusText, whichever operation is running. Handlers read the new values from the
        /// sender.
        /// </summary>
        public event EventHandler BackupProgressChanged;

        public event EventHandler RestoreProgressChanged;

        /// <summary>
        /// The device every operation targets; set once by the constructor.
        /// </summary>
        IDevice m_ParentDevice;
        int m_ProgressPercentage;
        string m_statusText;
        /// <summary>
        /// Session value left by the last Inititate, or null. EndBackupRestoreOperation sends it as
        /// its input.
        /// </summary>
        TSmartValue sessionIDsv;
        /// <summary>
        /// Read only by the Restore overload without a worker. That overload writes the BACnet data
        /// and unit data back only when this is true.
        /// </summary>
        bool m_IsDeviceComRestoreRequired;
        /// <summary>
        /// Starts as English, but the constructor replaces it with the application's culture before
        /// any lookup.
        /// </summary>
        CultureInfo thisCulture = new CultureInfo("en");
        #region Public Methods

        /// <summary>
        /// Failures are written to the log file here; every catch in this class logs except the one
        /// in AddControllerInfo.
        /// </summary>
        private Utilities_Logger log = new Utilities_Logger();

        public bool IsCommRestoreRequired
        {
            get { return m_IsDeviceComRestoreRequired; }
            set { m_IsDeviceComRestoreRequired = value; }
        }

        private IDevice ParentDevice
        {
            get { return m_ParentDevice; }
            set { m_ParentDevice = value; }
        }

        /// <summary>
        /// Setting this raises RestoreProgressChanged and then BackupProgressChanged, even when the
        /// value has not changed. Each reset or cap below therefore also notifies listeners. The
        /// BackgroundWorker overloads report the same number a second time through ReportProgress.
        /// </summary>
        public int ProgressPercentage
        {
            get { return this.m_ProgressPercentage; }
            set
            {
                this.m_ProgressPercentage = value;

                if (RestoreProgressChanged != null)
                {
                    RestoreProgressChanged(this, EventArgs.Empty);
                }

                if (BackupProgressChanged != null)
                {
                    BackupProgressChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Setting this raises both events, as ProgressPercentage does. Only the Restore overload
        /// without a worker sets it; the worker overloads pass their text to ReportProgress and
        /// leave this unchanged.
        /// </summary>
        public string StatusText
        {
            set
            {
                this.m_statusText = value;

                if (RestoreProgressChanged != null)
                {
                    RestoreProgressChanged(this, EventArgs.Empty);
                }

                if (BackupProgressChanged != null)
                {
                    BackupProgressChanged(this, EventArgs.Empty);
                }
            }

            get { return this.m_statusText; }
        }

        #endregion Public Methods

        #region Public Constructors

        /// <summary>
        /// Loads the TTU_strings resources from the I18N Resources folder under the startup
        /// directory, then keeps the device whose connection address later operations use.
        /// </summary>
        public TPointDeviceBackupRestore(IDevice device)
        {
            m_stringRes = ResourceManager.CreateFileBasedResourceManager(
                @"TTU_strings",
                Utilities_Directory.StartupDirectory + @"\I18N Resources", // FXCop: This is already an absolute path do not use the Path class.
                null);

            // Replaces the English default from the field initializer.
            thisCulture = Utilities_Globalization.getCulturalInfo();
            this.ParentDevice = device;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Sends an 'Open' operation on the given url of the module.
        /// </summary>
        /// <param name="relativeLocation">The URI.</param>
        /// <returns>Returns TStatus.OK if successful, TStatus.BAD
        /// otherwise.</returns>
        private TStatus Inititate(string relativeLocation)
        {
            // This integer value receives the start operation's output, which is kept as the
            // session on success.
            TSmartValue outputSV = TConnectionManager.UniqueInstance.CreateIntegerSmartValue();

            AppOperation beginBackupRestoreOp = new AppOperation();
            beginBackupRestoreOp.ServerAddress = ParentDevice.ConnectionInfo.Address;
            beginBackupRestoreOp.RelativeLocation = relativeLocation;
            beginBackupRestoreOp.OutputValue = outputSV;
            // The operation is sent to the given start URI with no input value.
            TStatus status = beginBackupRestoreOp.PerformOperation(relativeLocation, null, outputSV, null, null);
            // For LonWorksPablo and BacnetPablo devices, or when the output is not GOOD, the
            // session is cleared, and the later end operation is sent with a null input. The
            // returned status comes from PerformOperation alone, whatever happens to the session.
            // Each call overwrites the field, so only the latest start's session gets ended.
            if (ParentDevice.DeviceType.Equals(DeviceType.LonWorksPablo) ||
                ParentDevice.DeviceType.Equals(DeviceType.BacnetPablo) ||
                outputSV.State != TSmartValue.TPropertyStatus.GOOD)
            {
                sessionIDsv = null;
            }
            else
            {
                sessionIDsv = outputSV;
            }
            // If the OPERATION started success, the output is a SessionId

            return status;
        }

        /// <summary>
        /// Reads the status code once and returns -1 when the read fails. The callers' polling
        /// loops treat -1 like any other code that is not the one they wait for. Backup waits for
        /// 3; Restore waits for 3, or 2 on LonWorksPablo.
        /// </summary>
        private int GetStatus(string relativeLocation)
        {
            int status = -1;

            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = ParentDevice.ConnectionInfo.Address;

            appObjectRead.AddObject(relativeLocation);
            appObjectRead.Read(null, null);

            if (!appObjectRead.HasError(relativeLocation))
            {
                // The cast unboxes, so the value must be a boxed Int32 or the cast throws. Callers
                // make this call inside their try blocks, so such a throw ends in their catch.
                status = (int)appObjectRead.GetObjectSmartValue(relativeLocation).GetValue();
            }

            return status;
        }

        /// <summary>
        /// Performs a read and gets the list of names from the controller.
        /// </summary>
        private ArrayList GetFilesNames(string relativeLocation)
        {
            // Reads the files object once. A read error yields an empty list, and both Backup
            // overloads fail on an empty list.
            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = ParentDevice.ConnectionInfo.Address;
            appObjectRead.AddObject(relativeLocation);
            appObjectRead.Read(null, null);

            ArrayList result = new ArrayList();
            if (!appObjectRead.HasError(relativeLocation))
            {
                // Each constituent holds one file name, taken in the order of the Values
                // collection. Empty values are skipped.
                foreach (TSmartValue sv in appObjectRead.GetObjectSmartValue(relativeLocation).ConstituantSmartValues.Values)
                {
                    string value = sv.GetValue().ToString();
                    if (!string.IsNullOrEmpty(value))
                    {
                        result.Add(value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Performs the 'Close' operation to end the Backup and Restore.
        /// </summary>
        /// <returns>Returns the TStatus.</returns>
        private TStatus EndBackupRestoreOperation()
        {
            // Sends the session value saved by the last Inititate. Backup and Restore call this
            // from finally, so it runs even when the start failed or a step threw.
            AppOperation endOperationOP = new AppOperation();
            endOperationOP.ServerAddress = ParentDevice.ConnectionInfo.Address;
            endOperationOP.RelativeLocation = END_OP_URI;

            return endOperationOP.PerformOperation(END_OP_URI, sessionIDsv, null, null, null);
        }

        // Refreshes the TGP application on the device
        private void RefreshTGP()
        {
            // Both Restore overloads call this after the end operation and before they write
            // BACnet and unit data back.
            ControllerOperation myCtrlOperation = new ControllerOperation();

            myCtrlOperation.RefreshTGPApp(ParentDevice.ConnectionInfo.Address);
        }

        #endregion Private Methods

        #region PantherService Backup Restore
        /// <summary>
        /// Performs backup from controller and saves the received backup files
        /// into the folder path specified with progress bar.
        /// </summary>
        /// <param name="a_folderName">Folder path to save the received files.</param>
        /// <returns>Returns the success or failure of the backup.</returns>
        public TStatus Backup(BackgroundWorker a_worker, string a_folderName)
        {
            // Stays OK when the start operation fails. In that case the method returns the end
            // operation's status.
            TStatus status = TStatus.OK;

            try
            {
                // Progress goes to 0, to 5 after the start, and to 10 once the device is ready.
                // Each file then adds a share of the remaining 90.
                ProgressPercentage = 0;
                a_worker.ReportProgress(ProgressPercentage, "Starting to backup");

                // Start the Backup process
                if (Inititate(BACKUP_START_URI) == TStatus.OK)
                {
                    ProgressPercentage = 5;
                    a_worker.ReportProgress(ProgressPercentage, "Getting the device status");

                    // Waits for status code 3, polling as Restore does, and gives up with BAD
                    // after about 60 seconds. GetStatus returns -1 on a read error.
                    int deviceStatus = -1;
                    while (GetStatus(STATUSCODE_URI) != 3)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(10));
                        if ((++deviceStatus) >= 5)
                        {
                            status = TStatus.BAD;
                            return status;
                        }
                    }

                    ProgressPercentage = 10;
                    a_worker.ReportProgress(ProgressPercentage, "Getting the backup file names");

                    ArrayList filesNamesArray = new ArrayList();

                    // Begin file transfers
                    filesNamesArray = GetFilesNames(FILES_URI);

                    AppFileTransfer appFileTransfer = new AppFileTransfer();
                    appFileTransfer.ServerAddress = ParentDevice.ConnectionInfo.Address;

                    // An empty file list fails the backup before this division. With more
                    // than 90 files each step is 0, so progress stays at 10 until the end.
                    if (filesNamesArray.Count == 0)
                    {
                        status = TStatus.BAD;
                        return status;
                    }

                    // Integer division: 4 files give 22 each and end at 10 + 88 = 98; 3 files give
                    // 30 each and end at 100.
                    int eachPercentage = 90 / filesNamesArray.Count;

                    foreach (string fileName in filesNamesArray)
                    {
                        a_worker.ReportProgress(ProgressPercentage, string.Format("Starting to backup {0}", fileName));

                        // Each name comes from the device and is joined to the folder path, so it
                        // is checked before anything is written. A bad name stops the backup, and
                        // files saved before it stay in the folder.
                        if (!IsPlainFileName(fileName))
                        {
                            log.writeLog(string.Format("TUC400BackupRestore.Backup - invalid file name {0}", fileName), LogType.FILE);
                            status = TStatus.BAD;
                            return status;
                        }

                        // The whole file is received into memory first, so nothing reaches disk
                        // for a file whose transfer fails.
                        MemoryStream mStream = new MemoryStream();

                        // 'backup' is the same argument that Restore passes to SendFileToDevice.
                        status = appFileTransfer.GetFileFromDevice(fileName, "backup", mStream);
                        if (status != TStatus.OK)
                        {
                            // Return bad status
                            return status;
                        }

                        // FileMode.Create overwrites a file with the same name left in the folder
                        // by an earlier backup.
                        FileStream fs = new FileStream(string.Format("{0}\\{1}", a_folderName, fileName), FileMode.Create, FileAccess.ReadWrite);

                        int readChunkSize;
                        byte[] chunk = new byte[1024];
                        // Rewinds the stream so the copy starts at the first byte, whatever
                        // position the transfer left.
                        mStream.Position = 0;

                        while ((readChunkSize = mStream.Read(chunk, 0, chunk.Length)) > 0)
                        {
                            fs.Write(chunk, 0, readChunkSize);
                        }

                        fs.Close();
                        mStream.Close();

                        a_worker.ReportProgress(ProgressPercentage, string.Format("Completed backing up {0}", fileName));
                        // Added after the file is saved, so the 'Completed' report above still
                        // shows the value from before this file.
                        ProgressPercentage += eachPercentage;

                        if (ProgressPercentage > 100)
                        {
                            ProgressPercentage = 100;
                        }
                    }

                    // ControllerInfo.bak is written for every device type except LonRD. Its status
                    // is not read, so it cannot change the backup result.
                    if (!ParentDevice.DeviceType.Equals(DeviceType.LonRD))
                    {
                        AddControllerInfo(a_folderName);
                    }

                }
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("TUC400BackupRestore.Backup - {0}", ex.Message), LogType.FILE);
                status = TStatus.BAD;
            }
            finally
            {
                // The end-operation status is kept only when no earlier step has failed, so an
                // earlier BAD, including one set for an exception caught above, is not replaced.
                TStatus endStatus = EndBackupRestoreOperation();
                if (status == TStatus.OK)
                {
                    status = endStatus;
                }
                if (status == TStatus.OK)
                {
                    // Sent only for an OK result; a failed backup reports no final message here.
                    a_worker.ReportProgress(ProgressPercentage, "Backup completed");
                }
                
            }

            return status;
        }

        /// <summary>
        /// Performs backup from controller and saves the received backup files
        /// into the folder path specified.
        /// </summary>
        /// <param name="a_folderName">Folder path to save the received files.</param>
        /// <returns>Returns the success or failure of the backup.</returns>
        public TStatus Backup(string a_folderName)
        {
            // Follows the same steps as the BackgroundWorker overload, with progress available
            // only through ProgressPercentage and its events.
            TStatus status = TStatus.OK;

            try
            {
                ProgressPercentage = 0;

                // Start the Backup process
                if (Inititate(BACKUP_START_URI) == TStatus.OK)
                {
                    ProgressPercentage = 5;

                    // deviceStatus counts sleeps starting from -1. After the sixth 10-second sleep
                    // it reaches 5 and the backup fails, so the status code is read at most six
                    // times.
                    int deviceStatus = -1;
                    while (GetStatus(STATUSCODE_URI) != 3)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(10));
                        if ((++deviceStatus) >= 5)
                        {
                            status = TStatus.BAD;
                            return status;
                        }
                    }

                    ProgressPercentage = 10;

                    ArrayList filesNamesArray = new ArrayList();

                    // Begin file transfers
                    filesNamesArray = GetFilesNames(FILES_URI);

                    AppFileTransfer appFileTransfer = new AppFileTransfer();
                    appFileTransfer.ServerAddress = ParentDevice.ConnectionInfo.Address;

                    if (filesNamesArray.Count == 0)
                    {
                        status = TStatus.BAD;
                        return status;
                    }

                    // With 2 files each step is 45, so progress ends at 100.
                    int eachPercentage = 90 / filesNamesArray.Count;

                    foreach (string fileName in filesNamesArray)
                    {
                        // The name is joined to the folder path below, so it must name a single
                        // file inside that folder.
                        if (!IsPlainFileName(fileName))
                        {
                            log.writeLog(string.Format("TUC400BackupRestore.Backup - invalid file name {0}", fileName), LogType.FILE);
                            status = TStatus.BAD;
                            return status;
                        }

                        MemoryStream mStream = new MemoryStream();

                        status = appFileTransfer.GetFileFromDevice(fileName, "backup", mStream);
                        if (status != TStatus.OK)
                        {
                            // Return bad status
                            return status;
                        }

                        FileStream fs = new FileStream(string.Format("{0}\\{1}", a_folderName, fileName), FileMode.Create, FileAccess.ReadWrite);
                        int readChunkSize;
                        byte[] chunk = new byte[1024];
                        mStream.Position = 0;
                        while ((readChunkSize = mStream.Read(chunk, 0, chunk.Length)) > 0)
                        {
                            fs.Write(chunk, 0, readChunkSize);
                        }

                        fs.Close();
                        mStream.Close();

                        ProgressPercentage += eachPercentage;

                        if (ProgressPercentage > 100)
                        {
                            ProgressPercentage = 100;
                        }
                    }

                    // As in the other overload, the ControllerInfo.bak result is ignored.
                    if (!ParentDevice.DeviceType.Equals(DeviceType.LonRD))
                    {
                        AddControllerInfo(a_folderName);
                    }
                }
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("TUC400BackupRestore.Backup - {0}", ex.Message), LogType.FILE);
                status = TStatus.BAD;
            }
            finally
            {
                // A return inside the try has already fixed its value. Assigning status here only
                // changes the result when control reaches the end of the method.
                TStatus endStatus = EndBackupRestoreOperation();
                if (status == TStatus.OK)
                {
                    status = endStatus;
                }
            }

            return status;
        }

        /// <summary>
        /// Reads the connect controller information and creates a Controller Info backup file.
        /// </summary>
        /// <param name="a_FolderName">The backup file path.</param>
        /// <returns>The backup status.</returns>
        private TStatus AddControllerInfo(string a_FolderName)
        {
            // Writes ControllerInfo.bak as XML. The ControllerInfo root holds one Hardware
            // element, one SoftwareItem per entry in the device's software items, and a
            // Configuration element holding the profile name.
            TStatus status = TStatus.OK;
            try
            {
                string backupFilename = a_FolderName + "/ControllerInfo.bak";

                // An existing ControllerInfo.bak is left untouched and BAD is returned. A second
                // backup into the same folder therefore keeps the earlier file's controller info.
                if (File.Exists(backupFilename))
                {
                    status = TStatus.BAD;
                }
                else
                {
                    
                    XmlDocument backupDoc = new XmlDocument();
                    // The writer only creates the declaration and the root element. Close ends the
                    // open root, so the file can be loaded and filled in through the DOM.
                    XmlTextWriter backupWriter = new XmlTextWriter(backupFilename, System.Text.Encoding.UTF8);
                    backupWriter.Formatting = System.Xml.Formatting.Indented;
                    // Attribute values use single quotes, matching the declaration text written
                    // next.
                    backupWriter.QuoteChar = "'".ToCharArray()[0];

                    backupWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    backupWriter.WriteStartElement("ControllerInfo");
                    backupWriter.Close();

                    backupDoc.Load(backupFilename);

                    XmlNode rootNode = backupDoc.DocumentElement;
                    XmlElement hardware = backupDoc.CreateElement("Hardware");
                    rootNode.AppendChild(hardware);

                    XmlElement productName = backupDoc.CreateElement("productName");
                    hardware.AppendChild(productName);
                    // InnerXml parses its string as markup, so a value containing '<' or '&'
                    // becomes nodes or throws. A throw returns BAD, and the file the writer made
                    // stays on disk holding only the empty root.
                    productName.InnerXml = ParentDevice.About.ProductName.Value.ToString();

                    XmlElement productVersion = backupDoc.CreateElement("productVersion");
                    productVersion.InnerXml = ParentDevice.About.ProductVersion.Value.ToString();
                    hardware.AppendChild(productVersion);

                    XmlElement hardwareType = backupDoc.CreateElement("hardwareType");
                    hardware.AppendChild(hardwareType);
                    hardwareType.InnerXml = ParentDevice.About.HardwareType.Value.ToString();

                    XmlElement hardwareRevisionNumber = backupDoc.CreateElement("hardwarePartNumber");
                    hardware.AppendChild(hardwareRevisionNumber);
                    hardwareRevisionNumber.InnerXml = ParentDevice.About.HardwarePartNumber.Value.ToString();

                    // The dictionary key becomes Name; the part number, version and build number
                    // come from the entry's value.
                    foreach (KeyValuePair<string, TAbout.AboutSoftware> entry in ParentDevice.About.SoftwareItems)
                    {
                        TAbout.AboutSoftware aboutSoftware = entry.Value;
                       
                        
                        XmlElement softwareItem = backupDoc.CreateElement("SoftwareItem");
                        rootNode.AppendChild(softwareItem);

                        XmlElement softwareItemName = backupDoc.CreateElement("Name");
                        softwareItem.AppendChild(softwareItemName);
                        softwareItemName.InnerXml = entry.Key;

                        XmlElement softwareItemPartNumber = backupDoc.CreateElement("PartNumber");
                        softwareItem.AppendChild(softwareItemPartNumber);
                        softwareItemPartNumber.InnerXml = aboutSoftware.PartNumber.Value.ToString();

                        XmlElement softwareItemVersion = backupDoc.CreateElement("Version");
                        softwareItem.AppendChild(softwareItemVersion);
                        softwareItemVersion.InnerXml = aboutSoftware.Version.Value.ToString();

                        XmlElement softwareItemBuildNumber = backupDoc.CreateElement("BuildNumber");
                        softwareItem.AppendChild(softwareItemBuildNumber);
                        softwareItemBuildNumber.InnerXml = aboutSoftware.BuildNumber.Value.ToString();
                    }

                    // The profile name is read from the device at its connection address, not from
                    // the About data.
                    var configProGraphicProfile = TControllerInfo.GetProfileName(ParentDevice.ConnectionInfo.Address);
                    XmlElement controllerProfile = backupDoc.CreateElement("Configuration");
                    rootNode.AppendChild(controllerProfile);
                    controllerProfile.InnerXml = configProGraphicProfile;
                    // Saved once at the end, so the details reach disk only if every read above
                    // succeeds.
                    backupDoc.Save(backupFilename);
                    
                }
            }
            catch (Exception)
            {
                // Unlike the other catches in this class, this one does not log.
                status = TStatus.BAD;
            }

            return status;
        }

        /// <summary>
        /// Sends every file in the folder to the device's WCI and reflashes after each one. No
        /// start, status or end operation is used, and no session is kept. Files go in the order
        /// getFileNamesInDirectory returns. The first failed send or reflash stops the run and
        /// returns that status.
        /// </summary>
        public TStatus RestoreWCIFirmware(BackgroundWorker a_worker, string a_folderName)
        {
            TStatus status = TStatus.OK;
            try
            {
                string wciReflashURI = "wci";
                ProgressPercentage = 0;
                a_worker.ReportProgress(ProgressPercentage, "Starting to restore");

                ProgressPercentage = 10;
                a_worker.ReportProgress(ProgressPercentage, "Reading the WCI firmware files");
                string[] fileNamesArray = Utilities_Files.getFileNamesInDirectory(a_folderName);

                AppFileTransfer appFileTransfer = new AppFileTransfer();
                appFileTransfer.ServerAddress = ParentDevice.ConnectionInfo.Address;

                if (ParentDevice.DeviceType == DeviceType.BtuC300)
                {
                    // On BtuC300 the target is the selected WCI, so the file goes to 'wci/' plus
                    // that number, and WCIReflash builds the matching reflash path. If the device
                    // is not an ISCDevice, the as-cast yields null, and the resulting exception
                    // ends in the catch with BAD.
                    wciReflashURI = wciReflashURI + "/" + (m_ParentDevice as ISCDevice).SelectedWCINumber;
                }

                foreach (string fileName in fileNamesArray)
                {
                    a_worker.ReportProgress(ProgressPercentage, string.Format("Restoring {0}...", fileName));

                    MemoryStream mStream = new MemoryStream();
                    // The whole file is copied into memory before it is sent.
                    FileStream fStream = new FileStream(string.Format("{0}\\{1}", a_folderName, fileName), FileMode.Open, FileAccess.Read);
                    int readChunkSize;
                    byte[] chunk = new byte[1024];
                    mStream.Position = 0;
                    while ((readChunkSize = fStream.Read(chunk, 0, chunk.Length)) > 0)
                    {
                        mStream.Write(chunk, 0, readChunkSize);
                    }

                    status = appFileTransfer.SendFileToDevice(fileName, wciReflashURI, mStream);
                    if (status != TStatus.OK)
                    {
                        return status;
                    }

                    status = WCIReflash(fileName, wciReflashURI);
                    if (status != TStatus.OK)
                    {
                        return status;
                    }
                    // After reflashing a known image, the thread waits a fixed time: 14 s for
                    // st9flash.bin, 10 s for fspflash.bin and 65 s for freestar.bin. Names are
                    // matched in lower case, and any other name continues at once.
                    if(fileName.ToLower().ToString().Equals("st9flash.bin"))
                    {
                        a_worker.ReportProgress(ProgressPercentage, "Re Flashing Host Micro...");
                        Thread.Sleep(14000);
                    }
                    else if (fileName.ToLower().ToString().Equals("fspflash.bin"))
                    {
                        a_worker.ReportProgress(ProgressPercentage, "Re Flashing FSP Micro...");
                        Thread.Sleep(10000);
                    }
                    else if (fileName.ToLower().ToString().Equals("freestar.bin"))
                    {
                        a_worker.ReportProgress(ProgressPercentage, "Re Flashing FreeStar Micro...");
                        Thread.Sleep(65000);
                    }
                    
                    // Each file adds 15 twice, 30 in all, around its 'Completed' report. One file
                    // shows 10, then 25, then 40; three files reach 100.
                    ProgressPercentage += 15;
                    fStream.Close();
                    mStream.Close();

                    if (status != TStatus.OK)
                    {
                        // Return bad status
                        return TStatus.BAD;
                    }
                    a_worker.ReportProgress(ProgressPercentage, string.Format("Completed restoring {0}", fileName));
                    ProgressPercentage += 15;
                }

                // Set to 100 once every file is done, whatever the file count.
                ProgressPercentage = 100;
                a_worker.ReportProgress(ProgressPercentage, "WCI Firmware Update completed");
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("WCI.RestoreFirmware - {0}", ex.Message), LogType.FILE);
                status = TStatus.BAD;
            }

            return status;
        }

        /// <summary>
        /// Starts the reflash of one file through the wireless service. The file name selects which
        /// part is updated.
        /// </summary>
        private TStatus WCIReflash(string a_fileName, string a_wciReflashURI)
        {
            try
            {
                // Without BtuC300 the path is fixed at /wci/reflash. With BtuC300, the URI passed
                // in gives '/wci/<number>/reflash'.
                string reflashUri = "/wci/reflash";
                if (ParentDevice.DeviceType == DeviceType.BtuC300)
                {
                    reflashUri = "/" + a_wciReflashURI + "/reflash";
                }
                AppWireless appWireless = AppWireless.GetUniqueInstance();
                TSmartValue ipSV = TSmartValueFactory.CreateSmartValue("melremex:wciCodeUpdate_v1");
                TSmartValue sessionIDSV= null;

                // Exactly one of host, zigbee or sensor is set to 2, chosen by file name
                // regardless of case. For any other name the value is sent with none of them set.
                if (a_fileName.ToLower().ToString().Equals("st9flash.bin"))
                {
                    ipSV.ConstituantSmartValues["host"].SetValue((Int32)2);
                }
                else if (a_fileName.ToLower().ToString().Equals("fspflash.bin"))
                {
                    ipSV.ConstituantSmartValues["zigbee"].SetValue((Int32)2);
                }
                else if (a_fileName.ToLower().ToString().Equals("freestar.bin"))
                {
                    ipSV.ConstituantSmartValues["sensor"].SetValue((Int32)2);
                }

                // The session output of the reflash is not used.
                return appWireless.ReFlashWCIFirmware(reflashUri, ipSV, out sessionIDSV);
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("WCIReflash - {0}", ex.Message), LogType.FILE);
                return TStatus.BAD; 
            }
         }

        /// <summary>
        /// Performs restore to controller by sending the files from the folder to the controller with progress bar.
        /// </summary>
        /// <param name="a_worker">Background worker</param>
        /// <param name="a_folderName">Folder path to get the files for sending to the controller</param>   
        /// <returns>Returns the success or failure of the restore.</returns>
        public TStatus Restore(BackgroundWorker a_worker, string a_folderName)
        {
            // Same outcome rules as Backup for early returns. After the try, though, the end
            // operation's status always replaces status.
            TStatus status = TStatus.OK;
            // Read before any backup file is sent, so the finally block writes back the BACnet
            // name and id as they were before the restore.
            CommunicationParameters communicationParameters = GetCommunicationParameters();
            UnitDataInformation unitDataInformation = null;

            // Unit data is captured only when the device has it, and is written back only in that
            // case.
            if (this.m_ParentDevice.UnitData != null)
            {
                unitDataInformation = GetUnitDataInformation();
            }

            try
            {
                ProgressPercentage = 0;
                a_worker.ReportProgress(ProgressPercentage, "Starting to restore");
                
                // Start the Restore process
                if (Inititate(RESTORE_START_URI) == TStatus.OK)
                {
                    ProgressPercentage = 5;
                    a_worker.ReportProgress(ProgressPercentage, "Getting the device status");

                    // LonWorksPablo devices signal readiness for restore with status 2, other
                    // devices with 3. Either wait gives up after six 10-second sleeps.
                    if (m_ParentDevice.DeviceType.Equals(DeviceType.LonWorksPablo))
                    {
                        int deviceStatus = -1;
                        while (GetStatus(STATUSCODE_URI) != 2)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(10));
                            if ((++deviceStatus) >= 5)
                                return TStatus.BAD;
                        }
                    }
                    else
                    {
                        int deviceStatus = -1;
                        while (GetStatus(STATUSCODE_URI) != 3)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(10));
                            if ((++deviceStatus) >= 5)
                                return TStatus.BAD;
                        }
                    }

                    ProgressPercentage = 10;
                    a_worker.ReportProgress(ProgressPercentage, "Getting the backup files");
                    // Every file in the folder is sent except ControllerInfo.bak, which Backup
                    // builds from About data rather than receiving from the device.
                    string[] fileNamesArray = Utilities_Files.getFileNamesInDirectory(a_folderName);

                    AppFileTransfer appFileTransfer = new AppFileTransfer();
                    appFileTransfer.ServerAddress = ParentDevice.ConnectionInfo.Address;

                    // The count includes ControllerInfo.bak even though it is skipped. With 3
                    // files, one of them ControllerInfo.bak, each step is 30 and progress reaches
                    // 70 before the final 100.
                    int eachPercentage = 90 / fileNamesArray.GetLength(0);

                    foreach (string fileName in fileNamesArray)
                    {
                        if (!fileName.Equals("ControllerInfo.bak")) // Skip the Backup ControllerInfo File
                        {
                            a_worker.ReportProgress(ProgressPercentage, string.Format("Starting to restore {0}", fileName));

                            MemoryStream mStream = new MemoryStream();
                            FileStream fStream = new FileStream(string.Format("{0}\\{1}", a_folderName, fileName), FileMode.Open, FileAccess.Read);
                            int readChunkSize;
                            byte[] chunk = new byte[1024];
                            mStream.Position = 0;
                            while ((readChunkSize = fStream.Read(chunk, 0, chunk.Length)) > 0)
                            {
                                mStream.Write(chunk, 0, readChunkSize);
                            }

                            // Uses the same 'backup' argument that Backup passes to
                            // GetFileFromDevice.
                            status = appFileTransfer.SendFileToDevice(fileName, "backup", mStream);
                            fStream.Close();
                            mStream.Close();

                            // The first failed file stops the loop. The finally block still ends
                            // the session and writes the saved values back.
                            if (status != TStatus.OK)
                            {
                                // Return bad status
                                return TStatus.BAD;
                            }
                            a_worker.ReportProgress(ProgressPercentage, string.Format("Completed restoring {0}", fileName));
                            ProgressPercentage += eachPercentage;

                            if (ProgressPercentage > 100)
                            {
                                ProgressPercentage = 100;
                            }
                        }
                    }

                    if (m_ParentDevice.DeviceType != DeviceType.LonRD)
                    {
                        // Reports the localized message with key s100907 for every device type
                        // except LonRD.
                        a_worker.ReportProgress(ProgressPercentage, string.Format(m_stringRes.GetString("s100907", thisCulture)));
                    }

                    ProgressPercentage = 100;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged but status is not set here, because the finally block
                // replaces it with the end operation's status.
                log.writeLog(string.Format("TUC400BackupRestore.Restore - {0}", ex.Message), LogType.FILE);
            }
            finally
            {
                // On every path that reaches the method's end, the result is the end operation's
                // status, whatever happened in the try. Returns inside the try keep their BAD.
                status = EndBackupRestoreOperation();
                ApplyBackupRestoreDelay(status, a_worker);
                RefreshTGP();
                // In this overload the write-back is unconditional and its results are discarded,
                // unlike the overload without a worker.
                RestoreComInfo(communicationParameters);

                if (unitDataInformation != null)
                {
                    RestoreUnitDataInformation(unitDataInformation);
                }
            }

            return status;
        }
        #endregion PantherService Backup Restore
        /// <summary>
        /// Performs restore to controller by sending the files from the folder to the controller.
        /// </summary>
        /// <param name="a_folderName">Folder path to get the files for sending to the controller.</param>
        /// <returns>Returns the success or failure of the restore.</returns>
        public TStatus Restore(string a_folderName)
        {
            // Follows the same steps as the BackgroundWorker overload, reporting its text through
            // StatusText so both events fire for each message.
            TStatus status = TStatus.OK;
            CommunicationParameters communicationParameters = GetCommunicationParameters();
            UnitDataInformation unitDataInformation = null;

            if (this.m_ParentDevice.UnitData != null)
            {
                 unitDataInformation = GetUnitDataInformation();
            }

            try
            {
                ProgressPercentage = 0;
                StatusText = "Starting to restore";

                // Start the Restore process
                if (Inititate(RESTORE_START_URI) == TStatus.OK)
                {
                    ProgressPercentage = 5;
                    StatusText = "Getting the device status";

                    if (m_ParentDevice.DeviceType.Equals(DeviceType.LonWorksPablo))
                    {
                        int deviceStatus = -1;
                        // Same wait as in the other overload: status 2 for LonWorksPablo, 3
                        // otherwise, and at most six sleeps of 10 seconds.
                        while (GetStatus(STATUSCODE_URI) != 2)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(10));
                            if ((++deviceStatus) >= 5)
                                return TStatus.BAD;
                        }
                    }
                    else
                    {
                        int deviceStatus = -1;
                        while (GetStatus(STATUSCODE_URI) != 3)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(10));
                            if ((++deviceStatus) >= 5)
                                return TStatus.BAD;
                        }
                    }

                    ProgressPercentage = 10;
                    StatusText = "Getting the backup files";

                    string[] fileNamesArray = Utilities_Files.getFileNamesInDirectory(a_folderName);

                    AppFileTransfer appFileTransfer = new AppFileTransfer();
                    appFileTransfer.ServerAddress = ParentDevice.ConnectionInfo.Address;

                    int eachPercentage = 90 / fileNamesArray.GetLength(0);

                    foreach (string fileName in fileNamesArray)
                    {
                        // As in the other overload, ControllerInfo.bak stays in the divisor for
                        // eachPercentage but is not sent.
                        if (!fileName.Equals("ControllerInfo.bak")) // Skip the Backup ControllerInfo File
                        {
                            StatusText = string.Format("Starting to restore {0}", fileName);

                            MemoryStream mStream = new MemoryStream();
                            FileStream fStream = new FileStream(string.Format("{0}\\{1}", a_folderName, fileName), FileMode.Open, FileAccess.Read);
                            int readChunkSize;
                            byte[] chunk = new byte[1024];
                            mStream.Position = 0;
                            while ((readChunkSize = fStream.Read(chunk, 0, chunk.Length)) > 0)
                            {
                                mStream.Write(chunk, 0, readChunkSize);
                            }

                            status = appFileTransfer.SendFileToDevice(fileName, "backup", mStream);
                            fStream.Close();
                            mStream.Close();

                            if (status != TStatus.OK)
                            {
                                // Return bad status
                                return TStatus.BAD;
                            }

                            ProgressPercentage += eachPercentage;

                            if (ProgressPercentage > 100)
                            {
                                ProgressPercentage = 100;
                            }
                        }
                    }

                    // Progress is set to 100 only for device types other than LonRD. For LonRD it
                    // stays where the file loop left it.
                    if (m_ParentDevice.DeviceType != DeviceType.LonRD)
                    {
                        ProgressPercentage = 100;
                    }
                }
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("TUC400BackupRestore.Restore - {0}", ex.Message), LogType.FILE);
            }
            finally
            {
                // Replaces any earlier status, as in the other overload, before the write-back
                // results are checked.
                status = EndBackupRestoreOperation();
                ApplyBackupRestoreDelay(status);
                RefreshTGP();

                // The saved BACnet data and unit data are written back only when
                // IsCommRestoreRequired is set. A failed write makes the result BAD even if the
                // end operation succeeded.
                if (m_IsDeviceComRestoreRequired)
                {
                    TStatus result = RestoreComInfo(communicationParameters);

                    if (result != TStatus.OK)
                    {
                        status = result;
                    }

                    if (unitDataInformation != null)
                    {
                        result = RestoreUnitDataInformation(unitDataInformation);

                        if (result != TStatus.OK)
                        {
                            status = result;
                        }
                    }
                }   
            }

            return status;
        }


        /// <summary>
        /// Restores the communication info.
        /// </summary>
        /// <param name="communicationParameters">The communication parameters used to restore the com info.</param>
        /// <returns>Returns TStatus.OK if restore succeeded, otherwise TStatus.BAD.</returns>
        private TStatus RestoreComInfo(CommunicationParameters communicationParameters)
        {
            // Builds both values first, then writes the name and then the id. Each write is
            // attempted even if the other fails, and the result is OK only when both return OK.
            TSmartValue bacnetNameSV = TSmartValueFactory.CreateSmartValue("obix:str");
            TSmartValue bacnetIDSV = TSmartValueFactory.CreateSmartValue("obix:int");
            TStatus statusResult = TStatus.BAD;

            bacnetNameSV.SetValue(communicationParameters.DeviceName);

            // An id that is empty or not a 32-bit integer is sent with state NOT_SUPPORTED instead
            // of a value. For example, "1234" is sent, while "12a" and "9999999999" are not. The
            // value set is the original string, not the parsed number.
            if (string.IsNullOrEmpty(communicationParameters.DeviceId))
            {
                bacnetIDSV.State = TSmartValue.TPropertyStatus.NOT_SUPPORTED;
            }
            else
            {
                int result = -1;

                if (Int32.TryParse(communicationParameters.DeviceId, out result))
                {
                    bacnetIDSV.SetValue(communicationParameters.DeviceId);
                }
                else
                {
                    bacnetIDSV.State = TSmartValue.TPropertyStatus.NOT_SUPPORTED;
                }
            }

            // Uses the WTU or MS/TP routed address when the device is reached that way, rather
            // than the plain connection address.
            string serverAddress = GetServerAddress();

            TStatus bacnetNameStatus = TControllerInfo.WriteController(serverAddress, BACNET_NAME_URI, bacnetNameSV);
            TStatus bacnetIDStatus = TControllerInfo.WriteController(serverAddress, BACNET_DEVICEID_URI, bacnetIDSV);

            if (bacnetNameStatus == TStatus.OK &&
                bacnetIDStatus == TStatus.OK)
            {
                statusResult = TStatus.OK;
            }
            return statusResult;
        }
        /// <summary>
        /// Restores the unit data information.
        /// </summary>
        /// <param name="unitDataInformation">The unit data information used to restore the unit data information.</param>
        /// <returns>Returns TStatus.OK if restore succeeded, otherwise TStatus.BAD.</returns>
        private TStatus RestoreUnitDataInformation(UnitDataInformation unitDataInformation)
        {
            // Writes the model, serial, sales order and tag values in that order. Each write is
            // attempted regardless of the others, and the result is BAD if any write fails.
            string serverAddress = GetServerAddress();

            TSmartValue modelSV = TSmartValueFactory.CreateSmartValue("obix:str");
            modelSV.SetValue(unitDataInformation.ModelNumber);
            TStatus modelSVStatus = TControllerInfo.WriteController(serverAddress, UNITDATA_MODELNUMBER_URI, modelSV);

            TSmartValue serialSV = TSmartValueFactory.CreateSmartValue("obix:str");
            serialSV.SetValue(unitDataInformation.SerialNumber);
            TStatus serialSVStatus = TControllerInfo.WriteController(serverAddress, UNITDATA_SERIALNUMBER_URI, serialSV);

            TSmartValue orderSV = TSmartValueFactory.CreateSmartValue("obix:str");
            orderSV.SetValue(unitDataInformation.SalesOrderNumber);
            TStatus orderSVStatus = TControllerInfo.WriteController(serverAddress, UNITDATA_UNITSALESORDERNUMBER_URI, orderSV);

            TSmartValue tagSV = TSmartValueFactory.CreateSmartValue("obix:str");
            tagSV.SetValue(unitDataInformation.TagNumber);
            TStatus tagSVStatus = TControllerInfo.WriteController(serverAddress, UNITDATA_UNITTAGNUMBER_URI, tagSV);

            if (modelSVStatus == TStatus.OK &&
                serialSVStatus == TStatus.OK &&
                orderSVStatus == TStatus.OK &&
                tagSVStatus == TStatus.OK)
            {
                return TStatus.OK;
            }

            return TStatus.BAD;
        }

        /// <summary>
        /// Picks the address for the write-back calls by checking, in this order: a WTU proxy path,
        /// an MS/TP rewrite of the connection address, or the connection address itself.
        /// </summary>
        private string GetServerAddress()
        {
            string serverAddress;

            if (m_ParentDevice.IsWTUSupported)
            {
                // A direct cast, so a WTU-supported device that is not an IUCDevice throws
                // InvalidCastException here.
                IUCDevice parentDevice = (IUCDevice)m_ParentDevice;
                serverAddress = AppWireless.WtuServerAddress + @"/evoproxy/wtu/" + parentDevice.WCIInfo.ShortAddress;
            }
            else if (m_ParentDevice.IsConnectedViaMSTP)
            {
                // Uses network 0 and the rotary setting as two uppercase hex digits; a rotary
                // value of 26 gives /evoproxy/bacnet/0.1A. The X2 format needs an integral value.
                string mstpRelativeLocation = string.Format(@"/evoproxy/bacnet/{0}.{1:X2}", 0, m_ParentDevice.About.RotarySettings.Value);
                serverAddress = m_ParentDevice.ConnectionInfo.Address;

                // Replaces everything from /evoproxy/bacnet/ to the end of the address, in any
                // letter case, so an existing target and any trailing path are dropped. An address
                // without that segment comes back unchanged.
                serverAddress = Regex.Replace(serverAddress, @"/evoproxy/bacnet/.*", mstpRelativeLocation, RegexOptions.IgnoreCase);
            }
            else
            {
                serverAddress = m_ParentDevice.ConnectionInfo.Address;
            }

            return serverAddress;
        }


        /// <summary>
        /// Reads the communication information from the device and returns all relevant information in a communicationParameters object.
        /// </summary>
        /// <returns>The communicationParameters valid if the communication information could be read; communicationParameters with empty strings if communication could not be read.</returns>
        private CommunicationParameters GetCommunicationParameters()
        {
            // Only IPointDevice devices supply BACnet values here. For other devices both fields
            // are empty strings, which RestoreComInfo writes as an empty name and an unsupported
            // id.
            IPointDevice pointDevice = m_ParentDevice as IPointDevice;

            if (pointDevice != null)
            {
                return new CommunicationParameters
                            {
                                DeviceId = pointDevice.Config.BacnetGlobal.DeviceID,
                                DeviceName = m_ParentDevice.BacnetName 
                            };
            }

            return new CommunicationParameters
                            {
                                DeviceId = string.Empty,
                                DeviceName = string.Empty
                            };

        }

        /// <summary>
        /// Reads the unit data information from the device and returns all relevant information in a unitDataInformation object.
        /// </summary>
        /// <returns>The unitDataInformation with the values read from the device's unit data.</returns>
        private UnitDataInformation GetUnitDataInformation()
        {
            // Dereferences UnitData without a check, which is why both Restore overloads test it
            // for null before calling.
            string modelNumber = Convert.ToString(m_ParentDevice.UnitData.ModelNumber.Value);
            string serialNumber = Convert.ToString(m_ParentDevice.UnitData.SerialNumber.Value);
            string salesOrderNumber = Convert.ToString(m_ParentDevice.UnitData.OrderNumber.Value);
            string tagNumber = Convert.ToString(m_ParentDevice.UnitData.TagNumber.Value);

            return new UnitDataInformation
            {
                ModelNumber = modelNumber,
                SerialNumber = serialNumber,
                SalesOrderNumber = salesOrderNumber,
                TagNumber = tagNumber
            };

        }

        private void ApplyBackupRestoreDelay(TStatus status, BackgroundWorker backgroundWorker = null)
        {
        }

        // A backup file name must name a single file directly inside the backup folder.
        private static bool IsPlainFileName(string fileName)
        {
            // Rejects null or empty names, names with any invalid file-name character ('/' on
            // every platform, and '\' on Windows among them), and '.' or '..', either of which
            // would make the joined path the folder itself or its parent.
            return !string.IsNullOrEmpty(fileName) &&
                   fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                   fileName != "." &&
                   fileName != "..";
        }
    }
}
