namespace OPSupport
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using TMetadata;
    using TOPBase;
    using TOPKernel;
    using TObjectModel;
    using TObjectMgr = TObjectModel.TObjectMgr;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    /// <summary>
    /// Point delegates identify a point only by its URI string; PointRefresh and PointReload carry
    /// no URI and so name no single point.
    /// </summary>
    public delegate void PointAdded(string pointUri);
    public delegate void PointDeleted(string pointUri);
    public delegate void PointRefresh();
    public delegate void PointReload();
    public delegate void PointUpdated(string pointUri);
    public delegate void TimeChanged(DateTime newDeviceTime);

    public interface IDevice
    {
        DeviceType DeviceType { get; }
        string BacnetName { get; set; }
        string DeviceName { get; }
        string HardwarePartNum { get; }
        bool DisableNotificationClassForDatalog { get; }
        bool Logging_Notification_Done { get; set; }
        bool SessionLogging_ON { get; set; }
        bool SupportsTrend { get; }
        bool IsWTUSupported { get; set; }
        bool IsConnectedViaMSTP { get; }
        IAbout About { get; set; }
        IConnectionInfo ConnectionInfo { get; }
        TObixLobby Lobby { get; set; }
        ISessionDataLogger SessionDataLogger { get; }
        IDeviceTrends Trends { get; }
        string GetUniqueId();
        /// <summary>
        /// DoWorkEventArgs belongs to BackgroundWorker.DoWork, so CheckDeviceForCommunication,
        /// Reset and TransferFile are meant to be called from inside a DoWork handler on the worker
        /// thread.
        /// </summary>
        void CheckDeviceForCommunication(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        void ConfigurationChanged();
        void DvTimeChanged(DateTime newTime);
        void DeviceName_Changed(string a_Name);
        /// <summary>
        /// Hardware and software points get separate added, deleted and updated events, so a
        /// subscriber wanting both must attach to each pair.
        /// </summary>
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
        void Refresh();
        OPSupport.App.IAppPointConfig RefreshAppConfigInstance();
        OPSupport.App.IAppPointConfig GetAppConfigInstance(bool a_refresh);
        void SetAppConfigInstance(OPSupport.App.IAppPointConfig a_appPointConfig);
        /// <summary>
        /// Returns a TStatus and hands the values back through the out TSmartData, while
        /// ReadSingleURI returns its TObjectMgr.TSmartValue directly.
        /// </summary>
        TStatus ReadUserConfiguredBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData);
        TObjectMgr.TSmartValue ReadSingleURI(string uriToRead);
        void SwPointRefresh();
        void SwPointReload();
        void HwPointAdded(string curr_uri);
        void HwPointDeleted(string curr_uri);
        void HwPointUpdated(string curr_uri);
        void SwPointAdded(string curr_uri);
        void SwPointDeleted(string curr_uri);
        void SwPointUpdated(string curr_uri);
        string GetCurrentTime();
        string GetLocationForFileTransfer(string fileNameWithExtension);
        bool IsChiller();
        bool IsFileValidForTransfer(string a_FileName);
        bool IsRunningBackupApp();
        bool IsVAVApp();
        bool IsValidFileExtension(string a_FileExtension);
        bool Reset(BackgroundWorker bgWorker, DoWorkEventArgs doArgs);
        TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
    }

}
