/*
 * Declares the contract for a connected controller as one large interface. It covers identity and
 * naming properties and links to related objects such as discovery, lobby, trends, unit data and
 * configuration. It also covers operations for backup, restore, file transfer, reset, network
 * control and point change notices. Many long-running operations come in pairs, one taking a
 * BackgroundWorker and DoWorkEventArgs for worker-thread use and one without. Point change notices
 * appear both as methods and as events with matching names; how each pair is connected is left to
 * implementations.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;


    using OPSupport;
    using OPSupport.App;

    using TObjectModel;
    using TObjectModel.TObjectMgr;

    using TOPBase;

    using Melremex.TTU.TTUFramework.Interface;

    /// <summary>
    /// Inherits IFirmwareInfo, so implementers also supply the members that interface declares.
    /// </summary>
    public interface IDevice : IFirmwareInfo
    {
        #region Properties

        OPSupport.TEvoxLobby EvoxLobby { get; }

        /// <summary>
        /// TSessionDataLoggerUtility uses the string form of this value as a per-type subfolder
        /// name in its paths.
        /// </summary>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Gets or sets the name of the bacnet.
        /// </summary>
        /// <value>The name of the bacnet.</value>
        string BacnetName { get; set; }

        /// <summary>
        /// Read-only here; name changes go through the DeviceName_Changed method and the
        /// DeviceNameChanged event declared below.
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Gets the hardware part num.
        /// </summary>
        /// <value>The hardware part num.</value>
        string HardwarePartNum { get; }

        bool DisableNotificationClassForDatalog { get; }

        bool Logging_Notification_Done { get; set; }

        /// <summary>
        /// SessionLog/Trend flag
        /// </summary>
        /// <value><c>true</c> if [data logging_ ON]; otherwise, <c>false</c>.</value>
        bool SessionLogging_ON { get; set; }

        bool SupportsTrend { get; }

        /// <summary>
        /// Gets the WCI info.
        /// </summary>
        /// <value>The WCI info.</value>
        Melremex.TTU.TTUFramework.Interface.IWCI WCIInfo { get; }

        bool IsWTUSupported { get; set; }

        bool HasWCISupport { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IDevice"/> has changes.
        /// </summary>
        /// <value><c>true</c> if this instance has changes; otherwise, <c>false</c>.</value>
        bool HasChanges { get; set; }

        bool IsConnectedViaMSTP { get; }

        bool IsControllerSupportIMC { get; set; }

        int WirelessDeviceNodeId { get; set; }

        /// <summary>
        /// FileTransferProgress and BackupProgress are settable doubles paired by name with the
        /// FileTransferProgressChanged and BackupProgressChanged events.
        /// </summary>
        double FileTransferProgress { get; set; }

        double BackupProgress { get; set; }

        string FileTransferStatusText { get; set; }

        /// <summary>
        /// TSessionDataLoggerUtility reads About.HardwareSerialNumber.Value to name and verify its
        /// per-device config file.
        /// </summary>
        OPSupport.IAbout About { get; set; }

        OPSupport.IConnectionInfo ConnectionInfo { get; }

        OPSupport.TObixLobby Lobby { get; set; }

        /// <summary>
        /// TSessionDataLoggerUtility.GetTemplateFileName reads AutoName and DataLogName from this
        /// object to choose a template path.
        /// </summary>
        OPSupport.ISessionDataLogger SessionDataLogger { get; }

        OPSupport.IDeviceTrends Trends { get; }

        IDiscovery Discovery { get; }

        string ModelName { get; }

        ITTUConfig TTUConfiguration { get; }

        OPSupport.IUnitData UnitData { get; }

        System.Collections.Generic.IList<IOperatorDisplay> OperatorDisplays { get; }

        /// <summary>
        /// Mainly Used for BacNet Protocol
        /// </summary>
        /// <value>The name of the job.</value>
        string JobName
        {
            get;
            set;
        }

        /// <summary>
        /// Mainly Used for BacNet Protocol
        /// </summary>
        /// <value>The name of the chiller.</value>
        string ChillerName
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        void CheckDeviceForCommunication(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        void ConfigurationChanged();
        void DvTimeChanged(DateTime newTime);
        void DeviceName_Changed(string a_Name);

        void Refresh();

        /// <summary>
        /// Both return an IAppPointConfig. GetAppConfigInstance takes a flag to request a refresh,
        /// and SetAppConfigInstance supplies an instance from outside.
        /// </summary>
        IAppPointConfig RefreshAppConfigInstance();
        IAppPointConfig GetAppConfigInstance(bool a_refresh);

        void SetAppConfigInstance(IAppPointConfig a_appPointConfig);

        /// <summary>
        /// The status is the return value, the read values come out through the out TSmartData, and
        /// the URIs to read are passed as an untyped ArrayList.
        /// </summary>
        TStatus ReadUserConfiguredBatchURI(System.Collections.ArrayList a_UrisToRead, out TSmartData a_smartData);

        /// <summary>
        /// Single-URI counterpart that returns the TSmartValue directly instead of a status.
        /// </summary>
        TSmartValue ReadSingleURI(string uriToRead);

        /// <summary>
        /// Backup and BackupToZipFile each have an overload taking a BackgroundWorker and one
        /// without; all four return TStatus.
        /// </summary>
        TStatus BackupToZipFile(System.ComponentModel.BackgroundWorker a_workerThread, string folderPath);

        TStatus BackupToZipFile(string folderPath);

        TStatus Backup(System.ComponentModel.BackgroundWorker a_workerThread, string a_folderName);

        TStatus Backup(string a_folderName);

        /// <summary>
        /// RestoreDevice and Restore likewise pair worker overloads with ones taking a file name
        /// and an isRequired flag.
        /// </summary>
        TStatus RestoreDevice(System.ComponentModel.BackgroundWorker a_workerThread, System.ComponentModel.DoWorkEventArgs a_evtArgs);

        TStatus Restore(System.ComponentModel.BackgroundWorker a_workerThread, System.ComponentModel.DoWorkEventArgs evargs, string a_folderName);

        TStatus RestoreDevice(string a_filename, bool isRequired);

        TStatus Restore(string a_filename, bool isRequired);

        AppAlarms GetAlarms(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs e);

        /// <summary>
        /// Creates the application point config.
        /// </summary>
        IAppPointConfig CreateAppPointConfig();

        /// <summary>
        /// Creates the app data log.
        /// </summary>
        AppDataLog CreateAppDataLog();

        /// <summary>
        /// SwPointRefresh and SwPointReload take no URI and match by name the SoftwarePointRefresh
        /// and SoftwarePointReload events.
        /// </summary>
        void SwPointRefresh();

        void SwPointReload();

        #region V1 Specific OBIX methods

        /// <summary>
        /// Each Hw and Sw Added, Deleted and Updated method takes the URI of the point concerned
        /// and matches by name an event in the Event Handling region.
        /// </summary>
        void HwPointAdded(string curr_uri);

        void HwPointDeleted(string curr_uri);

        void HwPointUpdated(string curr_uri);

        #endregion V1 Specific OBIX methods

        void SwPointAdded(string curr_uri);

        void SwPointDeleted(string curr_uri);

        void SwPointUpdated(string curr_uri);

        string GetCurrentTime();

        string GetLocationForFileTransfer(string fileNameWithExtension);

        System.Collections.Generic.ICollection<string> ValidExtensionsForFileTransfer { get; }

        bool IsChiller();

        bool IsVAVApp();

        bool CheckWCISupport();

        bool IsFileValidForTransfer(string a_FileName);

        bool IsRunningBackupApp();

        bool IsValidFileExtension(string a_FileExtension);

        /// <summary>
        /// Reports the reason for rejecting a file through the out ValidationError; the other
        /// validity checks above return only a bool.
        /// </summary>
        bool IsValidFirmwareForDevice(string a_FileName,out ValidationError a_ValidationError);

        /// <summary>
        /// Reset comes in a worker overload and a plain one, and both return bool rather than
        /// TStatus.
        /// </summary>
        bool Reset(System.ComponentModel.BackgroundWorker bgWorker, System.ComponentModel.DoWorkEventArgs doArgs);

        bool Reset();

        /// <summary>
        /// Three overloads: with a worker and no timeout, with a worker and an int timeout, and
        /// with a timeout but no worker.
        /// </summary>
        TOPBase.TStatus TransferFile(System.String a_FilePath, System.String a_fileUri, System.String a_fileLocation, System.ComponentModel.BackgroundWorker a_BgWorker, System.ComponentModel.DoWorkEventArgs a_DoArgs);
        TOPBase.TStatus TransferFile(System.String a_FilePath, System.String a_fileUri, System.String a_fileLocation, System.ComponentModel.BackgroundWorker a_BgWorker, System.ComponentModel.DoWorkEventArgs a_DoArgs, int timeout);
        TOPBase.TStatus TransferFile(System.String a_FilePath, System.String a_fileUri, System.String a_fileLocation, int timeout);

        event EventHandler FileTransferProgressChanged;

        event EventHandler BackupProgressChanged;

        string getDefaultFirmwareLocation();

        /// <summary>
        /// Returns a RemoteConnectionStatus rather than a bool, so it can describe more than two
        /// outcomes for the given device URI.
        /// </summary>
        RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI);

        /// <summary>
        /// Getter and setter written as a pair of methods instead of a property.
        /// </summary>
        bool SupportsMSTPDiscovery();

        void SetSupportsMSTPDiscovery(bool a_value);

        /// <summary>
        /// Takes a program name and state and matches by name the TGP2ProgramStatusChanged event
        /// below.
        /// </summary>
        void TGP2Program_StatusChanged(string a_TGP2ProgramName, TGP2ProgramState a_programState);

        #region TGP2 Network support methods

        /// <summary>
        /// The six network operations take no arguments and each return a TStatus.
        /// </summary>
        TOPBase.TStatus CreateNetwork();

        TOPBase.TStatus OpenNetwork();

        TOPBase.TStatus CloseNetwork();

        TOPBase.TStatus ExitNetwork();

        TOPBase.TStatus DestroyNetwork();

        TOPBase.TStatus JoinNetwork();
        #endregion // TGP2 Network support methods

        /// <summary>
        /// Each of these three lookups is keyed by a file service type string.
        /// </summary>
        string GetFileServiceName(string a_fileServiceType);

        string GetDefaultFileServiceFolderPath(string a_fileServiceType);

        string GetFileServiceFolderPathWithJobNameChillerName(string a_fileServiceType);

        bool DoesSupportSchedule();

        string GetVersionNumbersFromFileName(string a_fileName);

        #endregion Methods

        #region Event Handling

        event PointAdded HardwarePointAdded;

        event PointAdded SoftwarePointAdded;

        event PointDeleted HardwarePointDeleted;

        event PointDeleted SoftwarePointDeleted;

        event PointUpdated HardwarePointUpdated;

        event PointUpdated SoftwarePointUpdated;

        event PointRefresh SoftwarePointRefresh;

        event PointReload SoftwarePointReload;

        event TimeChanged DeviceTimeChanged;

        event DeviceNameChangedHandler DeviceNameChanged;

        event TGP2ProgramStatus TGP2ProgramStatusChanged;

        #endregion Event Handling

        /// <summary>
        /// Holds IChildDevice entries, each of which carries its own IDevice reference.
        /// </summary>
        List<IChildDevice> ChildDeviceList { get;}

        bool IsChildDiscoveryDone { get; set; }

        /// <summary>
        /// Takes the BACnet name to store and a dirty flag alongside it.
        /// </summary>
        void SaveConfiguration(string bacNetname, bool isDirty);

    }
}
