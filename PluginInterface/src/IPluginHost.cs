using System;
using Melremex.TTU.Data;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace PluginInterface
{
    //The need for this Host interface is to provide abstraction for the getting the host operations

    public interface IPluginHost
    {
        //PluginHost is the one which is implementing IPluginHost
        //Properties

        //Language selected by User in the configuration
        string languageSelection { get; }

        //The refresh rate selection by the user
        int refreshRateSelection { get; }

        //The license value depending on which level of functionality will the plugin execute after loading.
        LicenseType ActiveLicenseType { get; }

        //The last mode selection by the user. Offline[Default], Live, None
        string ModeChoice { get; }

        //Constant string value representing ModeChoice value of Live
        string ModeLive { get; }

        //Constant string value representing ModeChoice value of Offline
        string ModeOffline { get; }

        //Struct variable through which the Host posts the message to the plugin for consumption as part of the plugin load operation
        HostMessagingStruct hostMsg { get; set; }

        //All the plugin for is loaded, finally the bootup plugin will pass the control to any of such loaded plugin
        //where this dummy struct variable never gets filled with some proper message struct.
        HostMessagingStruct bootupMsg { get; set; }

        //Struct varibale which is having the colors of all the controls
        ColorPalletteStruct ColorPallette { get; }

        //Colection varibale for the DeviceObejct to host the selected object information
        DeviceObjectInfo ActiveDevice { get; }

        //Device information which is loaded as part of the core module
        IDevice Device { get; }

        //Connection object to use for the facility, in order to open, or validate the selection
        IConnectionInfo Connection { get; }

        //Faclity object variable which holds the master device facility information
        FacilityConnectInfo FacilityInfo { get; }

        //Holds the path from where the .EXE is executed and from where all the configurations files are read and written.
        //The plugins use the same location for reading and writing thier own configuration files
        string HostExeLocationPath { get; }

        /// <summary>
        /// Writable by plug-ins so a screen can lock navigation while it is busy; whoever sets it
        /// is responsible for clearing it.
        /// </summary>
        bool disableNavigationButtonsAndMenus { get; set;}

        //flag for Melremex Programmer
        bool MelremexProgrammersFlagEnabled
        {
            get;
        }

        //Event Handling
        event EventHandler<UpgradeStateEventArgs> Upgrade_Started;

        //Raise Event
        void RaiseUpgradeStarted(bool bFlag);
    }

    /// <summary>
    /// Write side of the host state; the IPluginHost getters return what these setters store.
    /// </summary>
    public interface IHostConfiguration
    {
        /// <summary>
        /// Name of the facility used for the current connection.
        /// </summary>
        string cnxFacilityName { get; set; }

        /// <summary>
        /// Paired with daysArchiveFilesExistSelection, which supplies the age limit for purging.
        /// </summary>
        bool shallWePurgeOldArchiveFilesSelection { get; set; }

        /// <summary>
        /// No. of days the files exist
        /// </summary>
        int daysArchiveFilesExistSelection { get; set; }

        /// <summary>
        /// Read-only here; changed only through SetCurrentTUversion.
        /// </summary>
        string CurrentTUversion { get; }

        /// <summary>
        /// Stores a copy of the node's device info as the active device, so later edits to the tree
        /// node do not leak into it.
        /// </summary>
        void MakeActiveDeviceCopy(DeviceObjectInfo nodeDevInfo);

        /// <summary>
        /// Create Empty ActiveDevice Object
        /// </summary>
        void NewActiveDevice();

        /// <summary>
        /// Sets the selection of the Color Palette form configuration
        /// </summary>
        /// <param name="colorPallette"></param>
        void SetColorPallette(ColorPalletteStruct colorPallette);

        /// <summary>
        /// Stores the Connection info in the Host
        /// </summary>
        /// <param name="connectInfo"></param>
        void SetConnectInfo(FacilityConnectInfo connectInfo);

        /// <summary>
        /// Sets the CurrentTU version selection from the setting Configuration
        /// </summary>
        /// <param name="currentTUversion"></param>
        void SetCurrentTUversion(string currentTUversion);

        /// <summary>
        /// Depending on the connection type the new instance of the device is created
        /// </summary>
        void SetDevice(IDevice device);

        /// <summary>
        /// Stores the Language selection of the configuration
        /// </summary>
        /// <param name="languageSelection"></param>
        void SetLanguageSelection(string languageSelection);

        /// <summary>
        /// Stores the Mode selection of the user
        /// </summary>
        /// <param name="modeChoice"></param>
        void SetModeChoice(string modeChoice);

        /// <summary>
        /// Sets the Active license of the software in the host
        /// </summary>
        /// <param name="licenseType"></param>
        void SetActiveLicense(LicenseType licenseType);


        /// <summary>
        /// Sets the refresh rate selection of the user in the host
        /// </summary>
        /// <param name="refreshRateSelection"></param>
        void SetRefreshRateSelection(int refreshRateSelection);
        
        /// <summary>
        /// Backs IPluginHost.MelremexProgrammersFlagEnabled, which has no setter of its own.
        /// </summary>
        void SetMelremexProgrammersFlagEnabled(bool melremexProgrammersFlagEnabled);

        /// <summary>
        /// This will stabilize the existing connection, like closing and opening for new session,
        /// or if the similar session if exists then it will involved with the same existing connection
        /// without opening as new instance.
        /// </summary>
        /// <param name="connectType"></param>
        /// <param name="facility"></param>
        /// <param name="IpAddress"></param>
        void PrepareConnection(ConnectionType connectType, string facility, string IpAddress);

        /// <summary>
        /// Same arguments as PrepareConnection, used for the WTU connection path.
        /// </summary>
        void PrepareWTUConnection(ConnectionType connectType, string facility, string IpAddress);

    }

    /// <summary>
    /// Provides the Color scheme to the users for easy idenification of the Windows Controls
    /// </summary>
    public struct ColorPalletteStruct
    {
        // Control Component Colors
        public System.Drawing.Color background1;
        public System.Drawing.Color background2;
        public System.Drawing.Color background3;
        public System.Drawing.Color background4;
        public System.Drawing.Color background5;
        public System.Drawing.Color accent1;

        public System.Drawing.Color indication1;    // ON
        public System.Drawing.Color indication2;    // OFF

        // Mode Type Colors
        public System.Drawing.Color modeLabel1;     // Auto
        public System.Drawing.Color modeLabel2;     // Non- Auto

        // Graphing Colors
        public System.Drawing.Color graphing1;
        public System.Drawing.Color graphing2;
        public System.Drawing.Color graphing3;
        public System.Drawing.Color graphing4;
        public System.Drawing.Color graphing5;
        public System.Drawing.Color graphing6;
        public System.Drawing.Color graphing7;
        public System.Drawing.Color graphing8;
        public System.Drawing.Color graphing9;
        public System.Drawing.Color graphing10;
        public System.Drawing.Color graphing11;
        public System.Drawing.Color graphing12;
        public System.Drawing.Color graphing13;
        public System.Drawing.Color graphing14;
        public System.Drawing.Color graphing15;
        public System.Drawing.Color graphing16;
    }

    //Host Messaging is the communication method adopted by the Host to post to the plugin, the custom messages for
    //interactivity prior to loading the plugin.
    //This is the one time set of messages only before the plugin loadig, if the communication is required other than
    //loadtime, than the generic MessageProcessedHandler to be raised by the plugin with thier specific operation
    //name mentioned in the HostMessageStruct.type varibale.
    public struct HostMessagingStruct
    {
        public string type;
        /// <summary>
        /// Holds 32 bits only, so a pointer passed this way fits a 32-bit process alone.
        /// </summary>
        public int type2;  // this is used for passing an enum or a 32 bit pointer  
        public string param1;
        public string param2;
    }

    /// <summary>
    /// Marked not CLS compliant because it exposes OPSupport.ConnectionType.
    /// </summary>
    [CLSCompliant(false)]
    public struct FacilityConnectInfo
    {
        public string facilityName;
        public OPSupport.ConnectionType connectionType;
        public string connectAddress;
    }

    //Convert the IPlugin screen to view layer and bassed only on IPluginActivity interface
    //If the host correlates on the IPlugin, then all the composite interfaces will be lost, so a more reusable interface,
    //minimal and isolated than the IPlugin, is recommended for passing around plugins, to enable easy view layer checks and loading
    //i.e all Configuration loading in the host by passing the IPlugIn, and casting to view layer
    public interface IPluginActivity
    {
        //will maintain whether the plugin is having any changes to be saved or not
        //for eg. changes in the device address or name of the selection from the plugin
        //might cause the change in the host's attributes so Host can check this flag
        //and the host can do save changes on application closing part [along with plugin changes which are saved via plugin.DoAction]

        /// <summary>
        /// allows host to check for any changes are made in the plugin's settings 
        /// </summary>
        bool HasChanges
        {
            set;
            get;
        }

        /// <summary>
        /// Plugin have 3 modes New[First time addition], Edit[Modification], View[Review changes]
        /// This property will help to distinguish each mode and can give 
        /// distinct action for each mode
        /// </summary>
        PluginMode Mode
        {
            set;
            get;
        }

        /// <summary>
        /// Untyped payload; host and plug-in must agree on its runtime type and cast it themselves.
        /// </summary>
        object PluginDataObject
        {
            set;
            get;
        }

        System.Windows.Forms.Control MyWorkingControl
        {
            get;
            set;
        }

        /// <summary>
        /// This method will be called by host machine after IPlugin.CreateMainControl.
        /// if IPlugin.CreateMainControl is not returning Windows Mian control, host MIGHT call 
        /// REcreateMainControl and will call Load method
        /// </summary>
        void Load();

        /// <summary>
        /// Tells the plug-in whether Load runs on a fresh control or a reused one, so one-time
        /// setup can be skipped.
        /// </summary>
        bool IsReloaded
        {
            set;
            get;
        }

    }


    /// <summary>
    /// Implemented by screens whose periodic refresh can be paused by the host during other work.
    /// </summary>
    public interface IRefreshControl
    {
        /// <summary>
        /// if true Caller can Suspend refresh operation.
        /// </summary>
        bool IsFormRefresh
        {
            get;
        }

        /// <summary>
        /// Every SuspendRefresh call should be matched by a ResumeRefresh call, or the screen stops
        /// updating.
        /// </summary>
        void SuspendRefresh();
        void ResumeRefresh();
    }

    /// <summary>
    /// This interface is to be used by Plugins for reporting back any logging activities to the host consumption
    /// For e.g the plugin increments the waiting Chriller requests, this to be easily reported back to host and shows in the loaded
    /// status section with relevant icon.
    /// </summary>
    public interface IMainInvoker
    {
        /// <summary>
        /// Plug-ins raise this through InvokeMain; the host acts on InvokeType and casts the
        /// message to the type that action expects.
        /// </summary>
        event EventHandler<InvokeEventArgs> InvokeMainRaised;
        void InvokeMain(InvokeType invokeType, object message);
    }


    /// <summary>
    /// Members are matched by value across assemblies, so new entries go at the end to keep
    /// existing values.
    /// </summary>
    public enum InvokeType
    {
        None,
        StatusMessage,
        StatusMessasgeWithColor,
        ShowStatusProgressUI,
        SwitchPlugin,
        ShowFullMenu,
        SetAuthorityLevel,
        DeviceNameChanged,
        DeviceIdChanged,
        StartSessionLogging,
        StopSessionLogging,
        StartGraph,
        WriteErrorLog,
        WriteAppLog,
        WriteSystemLog,
        WriteFileTransferLog,
        StartConnectionCheck,
        PauseConnectionCheck,
        ResumeConnectionCheck,
        CancelDiscovery,
        PauseDiscovery,
        ResumeDiscovery,
        EnableTreeNavigation,
        DisableTreeNavigation,
        ConfigurationChanged,
        ShowConnectDialog,
        StartChillerDataLog,
        ShowFullView,
        RunningChillerReport,
        showErrorDlg,
        setPluginTitle,
        refreshPluginTitle,
        setResetType,
        refreshParentTreeNodeAtIndex,
        resetPluginRegions,
        startProgressBar,
        stopProgressBar,
        // Other spellings of the plug-ins (015 is a copy of 009 under these names).
        showInfoMsg = StatusMessage,
        Status = StatusMessage,
        setMarqueeProgressVisibility = ShowStatusProgressUI,
        ProgressBarMax = ShowStatusProgressUI,
        Write = showErrorDlg
    }


    public class UpgradeStateEventArgs : System.EventArgs
    {
        public UpgradeStateEventArgs(bool a_input)
        {
            IsUpgradeStarted = a_input;
        }

        public bool IsUpgradeStarted { get; set; }

    }

    /// <summary>
    /// Order matters to any code that stores or compares licenses as integers.
    /// </summary>
    public enum LicenseType
    {
        ChillerBasic,
        ControlsBasic,
        CompleteBasic,
        CompleteAdvanced,
        AWB,
        License_Unlimited
    }

    public enum PluginMode
    {
        New,
        Edit,
        View
    }

    public class InvokeEventArgs : EventArgs
    {
        /// <summary>
        /// InvokeParam has no fixed type; its meaning depends on InvokeType.
        /// </summary>
        public InvokeType InvokeType { get; set; }
        public Object InvokeParam { get; set; }

        public InvokeEventArgs(InvokeType invokeType, Object InvokeParam)
        {
            this.InvokeType = invokeType;
            this.InvokeParam = InvokeParam;
        }
    }

    public interface IConfigSaveToFile
    {
        void SaveConfigurationToFile();
        void SaveAll();
    }

}
