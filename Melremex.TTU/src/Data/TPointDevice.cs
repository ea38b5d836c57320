/*
 * Models a controller that holds configurable points, either live at a connection address or
 * offline in an XML points file, with the connection type choosing the path. The constructors
 * build one helper per concern and, for a connection, set up AppConfig plus either a TGP object
 * (live) or TTUConfiguration (file). The config, unit converter, equipment role, repository
 * manager and notification class list are cached in fields and created on first read. Restores,
 * database resets and ConfigurationChanged null or replace these caches so the next read rebuilds
 * them. Saving either sends point, lock, hardware and IMC configuration to the device in sequence,
 * or writes points, dimensions, datalogs and display settings into the file. Derived devices fill
 * in hardware point lists, reference names and URI handling through virtual hooks whose bodies
 * here are empty or return empty results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Functions;
using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using OPSupport.Roles.Documents;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPBase.TLogMgr;
using TOPKernel;
using Melremex.TracerTU.Logger;
using Melremex.TracerTU.Strings;
using Melremex.TTU.Data.Config;
using Melremex.TTU.Data.IMC;
using Melremex.TTU.Data.UC400;
using Melremex.TTU.Helper;
using Melremex.TTU.TTUFramework;
using IConfig = Melremex.TTU.Data.Config.IConfig;
using TDevice = Melremex.TTU.TTUFramework.TDevice;
using TDimension = OPSupport.TDimension;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// Derived devices must supply GetAvailablePointURIs and override the virtual hooks below to
	/// report their hardware point types, reference names and URI handling; the base versions
	/// return empty or neutral results.
	/// </summary>
	internal abstract class TPointDevice : TDevice, IPointDevice
	{
		/// <summary>
		/// Backing field for Config. It stays null until Config is first read, and successful
		/// restores and ConfigurationChanged set it back to null so the next read builds a fresh
		/// TConfig and subscribes its dimension event again. Methods that use this field directly
		/// need Config to have been read first.
		/// </summary>
		private TConfig m_Config;

	    /// <summary>
	    /// Created once in the parameterless constructor. An offline connection with a file name
	    /// sets its file name at construction, and SaveOfflineConfiguration sets the name and
	    /// dimensions again before each write.
	    /// </summary>
	    private TPointsConfigurationFile m_PointsConfigurationFile;

		/// <summary>
		/// Built on the first read of UnitConverter. Its source side holds the user's preferred
		/// units and its destination side holds the device dimensions; the two change handlers at
		/// the end of the class reload each side.
		/// </summary>
		private TUnitConverter m_UnitConverter = null;

        /// <summary>
        /// Stays null when LoadEquipmentRoles finds no role, so every EquipmentRole read on such a
        /// device tries loading the role document again.
        /// </summary>
        private IRole m_equipmentRole;

        /// <summary>
        /// Cached after the first read of NotificationClassList, so the extra "None" entry is added
        /// only once.
        /// </summary>
        private Dictionary<string, string> m_notificationClassList = null;

        protected int m_outOfServicePointCount = 0;

        /// <summary>
        /// Created on the first RepositoryManager read and cleared by ConfigurationChanged.
        /// </summary>
        private IRepositoryManager m_repoManager;
        /// <summary>
        /// Created on the first WCIInfo read from the connection address and then kept for the life
        /// of the device.
        /// </summary>
        private TTUFramework.Interface.IWCI m_wci;
        /// <summary>
        /// Manifest name that GetSystemBuildNumber looks for in the ControllerBuilds plugin folder
        /// under the startup directory.
        /// </summary>
        private const string m_ManifestFile = "TU_UT_Manifest.xml";
        /// <summary>
        /// Set by UpdateMaxInfoFrames once the write succeeds so later calls return at once; an
        /// exception during the write leaves it false so the next call retries.
        /// </summary>
        protected bool m_IsMaxInfoFramesUpdated;

        /// <summary>
        /// Each derived device lists its own point URIs; nothing in this class calls it.
        /// </summary>
        internal abstract ArrayList GetAvailablePointURIs();

		#region " PROPERTIES "

        /// <summary>
        /// One instance, created in the constructor, serves both Backup and both Restore overloads.
        /// The synchronous overloads attach their progress handlers to it.
        /// </summary>
        private TPointDeviceBackupRestore BackupandRestore { get; set; }

		/// <summary>
		/// Raised only through BreakPointsFactorySeal, which passes the worker and its DoWork
		/// arguments on to the subscribers.
		/// </summary>
		public event BreakSeal BreakPointsSeal;

        /// <summary>
        /// Gets the datalogs
        /// </summary>
        public IDataLogs Datalogs { get; private set; }

		/// <summary>
		/// Replaced with a new TPoints after a successful restore, by ResetPoints and by
		/// ConfigurationChanged. Callers should read Points again after those calls and not keep an
		/// earlier collection.
		/// </summary>
		internal virtual TPoints PointsImpl { get; private set; }

		/// <summary>
		/// Gets the points
		/// </summary>
		public IPoints Points
		{
			// Reads PointsImpl on every access, so it always returns the current collection after
			// a replacement.
			get { return this.PointsImpl; }
		}

        /// <summary>
        /// Gets the application point configuration
        /// </summary>
        public IAppPointConfig AppConfig { get; private set; }

        /// <summary>
        /// Gets the HwSupport object
        /// </summary>
        public IHwSupport HwSupport { get; private set; }

        /// <summary>
		/// Gets the PointsLight
		/// </summary>
		public IPointsLight PointsLight
		{
            get { return PointsLightImpl; }
		}

        /// <summary>
        /// Gets the points light
        /// </summary>
        public TPointsLight PointsLightImpl { get; protected set; }

        /// <summary>
        /// Created in the constructor whatever the connection type; GetSupportedHwPoints asks it
        /// whether IMC is supported.
        /// </summary>
        public TImc IMC { get; private set; }

        /// <summary>
        /// Created only for connections that are not FILE, so it stays null for offline devices and
        /// for devices built without connection info. TransferFile refreshes it after tgp
        /// transfers.
        /// </summary>
        public Melremex.TTU.Data.TGP.ITGP TGP { get; private set; }

        public IUnitSummary UnitSummary { get; private set; }

        public IUnitConverter UnitConverter
        {
            get
            {
                // Built once. The source side gets the user dimensions and the destination side
                // gets Config.Dimensions, and reading Config here can itself create the TConfig
                // and hook its dimension change event.
                if (m_UnitConverter == null)
                {
                    m_UnitConverter = new TUnitConverter();
                    m_UnitConverter.AddToSource(TUserPreferences.UserDimensions);
                    m_UnitConverter.AddToDestination(Config.Dimensions);
                }
                return m_UnitConverter;
            }
        }

        public Dictionary<string, string> NotificationClassList
        {
            get
            {
                if (m_notificationClassList == null)
                {
                    // The list comes from the application config. A "0" key mapped to "None" is
                    // then added through Dictionary.Add, which throws if the config list already
                    // contains key "0".
                    m_notificationClassList = TPointUtilitiesInternal.GetAppConfigInstance(this).GetNotificationClassList();
                    m_notificationClassList.Add("0", "None");
                }
                return m_notificationClassList;
            }
        }

        public bool IsFactoryConfigurationLoaded
        {
            // True once the application config finds at least one point in the device, so a
            // freshly reset device reports false.
            get { return AppConfig.IsAlteastSinglePointExistInDevice(); }
        }

        public override bool IsControllerSupportIMC
        {
            get
            {
                // A FILE connection reports IMC support without contacting anything, so offline
                // files can hold IMC settings; live devices take the answer from the lobby.
                // CompareTo returns 0 only when the two connection types are equal.
                if (ConnectionInfo.ConnectionType.CompareTo(ConnectionType.FILE) == 0)
                {
                    return true;
                }
                else
                {
                    return EvoxLobby.IsIMCSupported;
                }
            }
        }

        public IRole EquipmentRole
        {
            get
            {
                // LoadEquipmentRoles fills the field only for MPC devices on a live connection.
                // Every other device gets null, and each read tries loading again.
                if (m_equipmentRole == null)
                    LoadEquipmentRoles();
                return m_equipmentRole;
            }
        }

        public IConfig Config
        {
            get
            {
                if (m_Config == null)
                {
                    // Subscribing here means every rebuilt TConfig gets its own handler, so a
                    // dimension change in any new config updates the converter and refreshes point
                    // values.
                    m_Config = new TConfig(this);
                    m_Config.DeviceDimensoinsChanged += new DeviceDimensionChangedHandler(this.m_Config_DeviceDimensoinsChanged);
                }
                return m_Config;
            }
        }

        public IPointsConfigurationFile PointsConfigurationFile
        {
            get { return m_PointsConfigurationFile; }
        }

        public override bool SupportsTrend
        {
            get
            {
                // Trend support depends only on whether the lobby lists a "trend" URI; without a
                // lobby the answer is false.
                if (Lobby == null)
                    return false;
                else
                    return Lobby.ContainsThisURI("trend");
            }
        }

        public IRepositoryManager RepositoryManager
        {
            // The null-coalescing assignment creates the manager on first read. Because
            // ConfigurationChanged sets the field back to null, the next read after it builds a
            // new manager.
            get { return m_repoManager ?? (m_repoManager = new RepositoryManager(this)); }
        }

        public override TTUFramework.Interface.IWCI WCIInfo
        {
            // Built from the connection address the first time it is read; the same object is
            // returned afterwards.
            get { return m_wci ?? (m_wci = new TWCI(ConnectionInfo.Address)); }
        }

        #endregion

		#region "Constructors"

		internal TPointDevice()
		{
			// Subscribes this instance to the user-dimension change event on TUserPreferences,
			// accessed through the type; nothing in this class removes the subscription.
			TUserPreferences.UserDimensionsChanged += new UserDimensionsChangedHandler(this.TUserPreferences_UserDimensionsChanged);
            // Every helper receives this device and is created here, before any connection info
            // exists, so the helpers are present even on a device built without a connection.
            PointsImpl = new TPoints(this);
            PointsLightImpl = new TPointsLight(this);
			Datalogs = new TDataLogs(this);
			HwSupport = new THwSupport(this);
			BackupandRestore = new TPointDeviceBackupRestore(this);
            m_PointsConfigurationFile = new TPointsConfigurationFile(this);
            IMC = new TImc(this);
            UnitSummary = new TUnitSummary(this);
		}

        /// <summary>
        /// Chains to the parameterless constructor first, so the helpers exist before the
        /// connection is examined. For a FILE connection that has a file name, the points file
        /// takes that name and TTUConfiguration is built at once. Any other connection type gets a
        /// TGP object built from the address.
        /// </summary>
        internal TPointDevice(IConnectionInfo a_connectionInfo) : this()
		{
            ConnectionInfo = a_connectionInfo;
            // A null connection skips this whole block, leaving AppConfig, TGP and
            // TTUConfiguration unset.
            if (ConnectionInfo != null)
            {
                if (ConnectionInfo.ConnectionType.Equals(ConnectionType.FILE) && !string.IsNullOrEmpty(ConnectionInfo.FileName))
                {
                    m_PointsConfigurationFile.PointConfigFileName = ConnectionInfo.FileName;
                }
                if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.FILE))
                {
                    TGP = new TGP.TTgp(ConnectionInfo.Address);
                }

                // AppConfig is created for both live and offline connections; later it is replaced
                // only through SetAppConfigInstance or RefreshAppConfigInstance.
                AppConfig = new AppPointConfig(this);
                //Code Added for Offline configuration:Online Mode handling is present in TDevice.cs Initialize Function.
                if (a_connectionInfo.ConnectionType == ConnectionType.FILE)
                {
                    TTUConfiguration = new Config.TTUConfig(this);
                }

            }
		}

		#endregion

		#region "IDevice MEMBER IMPLEMENTATION"
		#region public methods
		/// <summary>
		/// Returns the UOM Symbol based on the given Dimensionality
		/// </summary>
		/// <param name="a_Dimensionality">Enum Dimensionality</param>
		/// <returns>UOM Symbol</returns>
		public string GetSymbolForDimension(int a_Dimensionality)
		{
            // The symbol is looked up on the destination side of the converter, so it shows the
            // controller's unit for that dimensionality rather than the user's preferred unit.
            return this.UnitConverter.GetUnitSymbolFromDestination(a_Dimensionality);
		}
		#endregion

        /// <summary>
        /// Backup the device. This function should be only for backuping the device thru Worker thread.
        /// </summary>
        /// <param name="worker">Reference to BackgroundWork object</param>
        /// <param name="folderName">Path to Backup</param>
        /// <returns>Returns Device Status</returns>
        public override TStatus Backup(BackgroundWorker a_workerThread, string a_folderName)
        {
            // Unlike the synchronous overload, no progress handler is attached and child discovery
            // is not reset after a successful backup.
            return BackupandRestore.Backup(a_workerThread, a_folderName);
        }

		/// <summary>
		/// Backup the device.
		/// </summary>
		/// <param name="a_folderName">Path to Backup</param>
		/// <returns>Returns Device Status</returns>
		public override TStatus Backup(string a_folderName)
		{
			// The handler is attached only for the length of the call, so BackupProgress follows
			// this backup alone.
			BackupandRestore.BackupProgressChanged += this.backupProgressChanged;
			TStatus result = BackupandRestore.Backup(a_folderName);
			BackupandRestore.BackupProgressChanged -= this.backupProgressChanged;

			// We need to discover only if the backup was succesful. Since the device has been affected, the discovery will updrade it
			if (result == TStatus.OK)
			{
				IsChildDiscoveryDone = false;
			}

			return result;
		}

		/// <summary>
		/// The event function to notify of changes in the progress value.
		/// </summary>
		/// <param name="sender">The event sender object.</param>
		/// <param name="e">The argument object of the event.</param>
		private void backupProgressChanged(object sender, EventArgs e)
		{
            // Dividing by 100d turns the percentage into a fraction even when it is an integer: 45
            // becomes 0.45, where integer division would give 0.
            BackupProgress = BackupandRestore.ProgressPercentage/100d;
		}

        /// <summary>
        /// Restore the Device. This function should be only for restoring the device thru Worker thread.
        /// </summary>
        /// <param name="worker">Reference to BackgroundWork object</param>
        /// <param name="sourcepath">Path from which file transfer will take place</param>
        /// <param name="destinationpath">Path where file will be saved</param>
        /// <returns>Returns Device Status</returns>
        public override TStatus Restore(BackgroundWorker a_workerThread, DoWorkEventArgs evargs, string a_folderName)
        {
            TStatus l_Result = TStatus.UK_ERROR;
            /*TPR2589: Added WCI Firmware */
            if (a_folderName.Contains("WCI Firmware Package"))
            {
                l_Result = BackupandRestore.RestoreWCIFirmware(a_workerThread, a_folderName);
            }
            else
            {
                l_Result = BackupandRestore.Restore(a_workerThread, a_folderName);
                // On success the cached config and role are dropped and the points rebuilt, so the
                // next reads reload from the restored device. Unlike the synchronous overload,
                // child discovery is not reset here.
                if (TStatus.OK == l_Result)
                {
                    //Refresh Config class
                    this.m_Config = null;
                    //Refresh Points class
                    PointsImpl = new TPoints(this);
                    //Refresh the equipment role
                    m_equipmentRole = null;
                }
            }
            return l_Result;
        }

        /// <summary>
        /// Restore the device
        /// </summary>
        /// <param name="a_folderName">Full path to the Backup folder</param>
        /// <returns>Device Status</returns>
        public override TStatus Restore(string a_folderName, bool l_IsRequired)
        {
            TStatus l_Result = TStatus.UK_ERROR;
            /*TPR2589: Added WCI Firmware */
            if (!a_folderName.Contains("WCI Firmware Package"))
            {
                // The caller's flag must reach BackupandRestore before the restore starts. The
                // progress handler then copies the percentage and status text into the file
                // transfer properties.
                this.BackupandRestore.IsCommRestoreRequired = l_IsRequired;
                this.BackupandRestore.RestoreProgressChanged += BackupandRestoreOnRestoreProgressChanged;
                l_Result = BackupandRestore.Restore(a_folderName);
                if (TStatus.OK == l_Result)
                {
                    //Refresh Config class
                    this.m_Config = null;
                    //Refresh Points class
                    PointsImpl = new TPoints(this);
                    //Refresh the equipment role
                    m_equipmentRole = null;
                    //Will force discovery on the device. It is not intial discovery but just to
                    //Refresh the device in TTU
                    IsChildDiscoveryDone = false;
                }
            }
            return l_Result;
        }

        private void BackupandRestoreOnRestoreProgressChanged(object sender, EventArgs eventArgs)
        {
            // Restore progress goes to the file transfer properties, not to BackupProgress, scaled
            // from percent to a 0 to 1 fraction in the same way as backup progress.
            this.FileTransferProgress = this.BackupandRestore.ProgressPercentage / 100d;
            this.FileTransferStatusText = BackupandRestore.StatusText;
        }

        /// <summary>
        /// Refresh the device type and version information, This information is used during software discovery.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                // After the base refresh, the old TTUConfiguration unregisters its events before
                // it is replaced, so the discarded object stops reacting to them. UnitData is then
                // rebuilt from the address. Any exception, including one from a null
                // TTUConfiguration, is logged and swallowed, so callers cannot tell whether the
                // refresh finished.
                base.Refresh();

                this.TTUConfiguration.UnRegisterEvents();
                this.TTUConfiguration = new Config.TTUConfig(this);

                this.UnitData = new TUnitData(this.ConnectionInfo.Address);
            }
            catch (Exception ex)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }

		/// <summary>
		/// Resets the device
		/// </summary>
		/// <returns>If ok TStatusCode.OK, else error code</returns>
		public TStatus ClearDeviceDb()
		{
			TStatus ret = TStatus.OK;
			// The reset and refresh run under a lock on the device. The config is created first
			// if it does not exist yet.
			lock (this)
			{
                // The cast through Config ensures m_Config exists for the rest of the block. After
                // a successful reset, communication is checked again and the reset name is
                // announced. UC600 devices then have their TD7 display instance values cleared,
                // and finally the device and then the config are refreshed, in that order.
                if (((TConfig)this.Config).ResetDb() == true)
                {
                    ret = TStatus.OK;

                    // The communication check is called directly as an event handler, with a null
                    // sender and null arguments.
                    CheckDeviceForCommunication(null, null);
                    DeviceName_Changed(this.m_Config.BacnetGlobal.Name);
                    if (this as IUC600Device != null && (this as IUC600Device).TD7DisplaySettings != null)
                    {
                        (this as IUC600Device).TD7DisplaySettings.ClearInstanceValues();
                    }
                    //Refresh Tracer TU Device.
                    Refresh();
                    this.m_Config.Refresh();
                }
                else
                {
                    ret = TStatus.UK_ERROR;
                }
			}
			return ret;
		}

        /// <summary>
        /// Save "dimension" info in controller
        /// </summary>
        /// <returns>True if save the data was completed OR false if data not saved</returns>
        public bool SaveDimensions()
        {
            // Uses the field rather than the Config property, so Config must have been read at
            // least once before this is called; otherwise m_Config is null.
            return m_Config.SaveDimensions();
        }

        /// <summary>
        /// Creates a point based on smart Value.
        /// </summary>
        /// <param name="a_pointSV">point's smart value</param>
        /// <returns>Point</returns>
        public IPointBase CreatePoint(TSmartValue a_pointSV)
        {
            // The factory decides the concrete point class from the smart value's content; the
            // device is passed so the point belongs to it.
            return PointFactory.CreatePoint(this, a_pointSV);
        }

        /// <summary>
        /// Creates a point based on smart Value.
        /// </summary>
        /// <param name="a_pointSv">point's smart value</param>
        /// <returns>Point</returns>
        public IPointBaseLight CreatePointLight(TSmartValue a_pointSv)
        {
            return PointFactory.CreatePointLight(this, a_pointSv);
        }

        public string GetPointValueUsingRoleKey(string a_key)
        {
            // Maps the role key to the point URI and reads that URI with "value" appended, so role
            // URIs are expected to end in a slash. It returns null when there is no role, the key
            // is unknown or the read returns nothing.
            if (EquipmentRole != null)
            {
                if (EquipmentRole.HasRoleKey(a_key))
                {
                    string l_uri = EquipmentRole.GetPointUri(a_key);
                    TSmartValue l_data = ReadSingleURI(l_uri + "value");
                    if (l_data != null)
                    {
                        return l_data.GetValue().ToString();
                    }
                }
            }
            return null;
        }

        public string GetPointPropertyValueUsingRoleKey(string a_key, string a_property)
        {
            // Same lookup as GetPointValueUsingRoleKey, except that the caller's property name is
            // appended instead of "value".
            if (EquipmentRole != null)
            {
                if (EquipmentRole.HasRoleKey(a_key))
                {
                    string l_uri = EquipmentRole.GetPointUri(a_key);
                    TSmartValue l_data = ReadSingleURI(l_uri + a_property);
                    if (l_data != null)
                    {
                        return l_data.GetValue().ToString();
                    }
                }
            }
            return null;
        }

        public ArrayList GetUsedIndexList(TPointType a_pointType)
        {
            ArrayList l_indexList = new ArrayList();
            // An offline file has no device to read instances from, so an empty list is returned.
            if (ConnectionInfo.ConnectionType == ConnectionType.FILE)
            {
                return l_indexList;
            }
            //Reading all the Instances which are non factory
            string l_uri = TPointUtilities.GetPointUriByType(a_pointType);
            TSmartValue l_data = ReadSingleURI(l_uri);
            TSmartValue l_instances = null;
            // Only the "instances" member of the point type object is used; a missing object or
            // member leaves the list empty.
            if (l_data != null && l_data.ConstituantSmartValues.Contains("instances"))
            {
                l_instances = l_data.GetSmartValue("instances");
            }

            if (l_instances != null)
            {
                foreach (TSmartValue l_sv in l_instances.ConstituantSmartValues.Values)
                {
                    // Each instance value is an index text with a trailing slash, for example "5/"
                    // becomes 5. Text that is not a number makes Convert.ToInt32 throw out of this
                    // method.
                    int l_index = Convert.ToInt32(l_sv.GetValue().ToString().TrimEnd('/'));
                    l_indexList.Add(l_index);
                }
            }
            // Sorted in ascending order, so callers get the indexes in numeric order whatever
            // order the device returned them in.
            l_indexList.Sort();

            return l_indexList;
        }

        public int GetEquipUIType(string a_equipUri)
        {
            int temp = 255;

            // The equipment URI is placed under the fixed root path before reading. When the
            // object cannot be read or has no uiType member, 255 is returned as the fallback.
            TSmartValue sv = ReadSingleURI("/evox" + a_equipUri);

            if (sv != null && sv.Contains("uiType"))
                temp = Convert.ToInt32(sv.ConstituantSmartValues["uiType"].GetValue());

            return temp;
        }
        #endregion

        #region "IPointDevice MEMBERS"

        /// <summary>
        /// Creates the point using Point type.
        /// </summary>
        /// <param name="a_PointType">Point Type</param>
        /// <returns>Created Point</returns>
        public IPointBase CreatePoint(TPointType a_PointType)
        {
            return PointFactory.CreatePoint(a_PointType, this);
        }

        /// <summary>
        /// Both registration hooks are empty here; derived devices can override them to track
        /// points as they are added or removed.
        /// </summary>
        public virtual void RegisterAddedPoint(IPointBase point)
        {
        }

        public virtual void RegisterRemovedPoint(IPointBase point)
        {
        }

        /// <summary>
        /// Clears software points data
        /// </summary>
        /// <returns>TStatus value</returns>
        public virtual TStatus ClearSoftwarePointsData()
        {
            // Base devices have no software points data to clear and report success.
            return TStatus.OK;
        }

        /// <summary>
        /// Breaks the Point Factory seal
        /// </summary>
        /// <param name="bgWorker">Background Worker Instance</param>
        /// <param name="evtArgs">Event Arguments</param>
        public void BreakPointsFactorySeal(BackgroundWorker bgWorker, DoWorkEventArgs evtArgs)
		{
			// The event is raised only when something is subscribed; with no subscribers the call
			// does nothing.
			if (BreakPointsSeal != null)
			{
				BreakPointsSeal(bgWorker, evtArgs);
			}
		}

        internal TStatus SendConfigurationToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // The steps run in a fixed order: point configuration without locks, then locks, then
            // hardware points, then IMC, then a points reset. Each step runs only if every earlier
            // one returned OK, so the first failing status comes back unchanged.
            TStatus l_Result = AppConfig.SendPointConfigToDeviceWithoutLocks(a_BgWorker, a_DoArgs);
            if (l_Result.Equals(TStatus.OK))
            {
                l_Result = AppConfig.SendConfigLocksToDevice(a_BgWorker, a_DoArgs);
            }
            if (l_Result.Equals(TStatus.OK))
            {
                l_Result = SendHardwareConfigToDevice(a_BgWorker, a_DoArgs);
            }
            if (l_Result.Equals(TStatus.OK))
            {
                l_Result = SendIMCConfigToDevice(a_BgWorker, a_DoArgs);
            }
            if (l_Result.Equals(TStatus.OK))
            {
                //Device Points has been sent to device successfully, reseting the points to point factory
                l_Result = this.ResetPoints();
                /* The passed background worker can be null sometimes. Hence the null check here.
                 * This is very bad. Lesser of the two evils. */
                if (a_BgWorker != null && a_BgWorker.CancellationPending)
                {
                    if (a_DoArgs != null)
                        a_DoArgs.Cancel = true;
                    l_Result = TStatus.UK_ERROR;
                }
            }
            return l_Result;
        }

        protected TStatus SendIMCConfigToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            TStatus l_Result = TStatus.OK;
            // Devices without IMC support skip this whole step and return OK.
            if (this.IsControllerSupportIMC)
            {
                // We shouldn't use the reference of the collection, since we make changes
                // inside the foreach.
                Dictionary<string, XMDeviceTypes> l_imcXMDevicesMap = new Dictionary<string, XMDeviceTypes>();
                foreach (string uriKey in AppConfig.IMCDeviceConfig.IMCDevicesReferenceList.Keys)
                {
                    l_imcXMDevicesMap.Add(uriKey, AppConfig.IMCDeviceConfig.IMCDevicesReferenceList[uriKey]);
                }
                // An empty reference list sends nothing and returns OK.
                if (l_imcXMDevicesMap.Count > 0)
                {
                    //This is IMC XM Device Configuration Update
                    l_Result = AppConfig.IMCDeviceConfig.SendIMCDeviceConfigToDevice(l_imcXMDevicesMap, true, a_BgWorker, a_DoArgs, true);
                    // Cancellation is checked only after the send returns, so a pending cancel
                    // replaces even a successful result with UK_ERROR.
                    if (a_BgWorker != null && a_BgWorker.CancellationPending)
                    {
                        if (a_DoArgs != null)
                            a_DoArgs.Cancel = true;
                        l_Result = TStatus.UK_ERROR;
                    }
                }
            }
            return l_Result;
        }

        protected TStatus SendHardwareConfigToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // The hardware send always runs. A cancel pending afterwards replaces its result with
            // UK_ERROR and sets Cancel when arguments were given.
            TStatus l_Result = AppConfig.SendHWPtConfigToDevice(a_BgWorker, a_DoArgs);
            if (a_BgWorker != null && a_BgWorker.CancellationPending)
            {
                if (a_DoArgs != null)
                    a_DoArgs.Cancel = true;
                l_Result = TStatus.UK_ERROR;
            }
            return l_Result;
        }

        private bool SaveOfflineConfiguration()
        {
			// A target file is needed. With no stored name the user is asked through GetFileName,
			// and cancelling the dialog returns false without writing anything. With a name, the
			// points file gets the name and the current config dimensions, and SavePointsToFile
			// writes everything without a worker.
			bool l_Result = false;
			string l_filename = ConnectionInfo.FileName;
            if (string.IsNullOrEmpty(l_filename))
            {
                l_filename = GetFileName();
                if (!l_filename.Equals(string.Empty))
                {
                    ConnectionInfo.FileName = l_filename;
                    l_Result = true;
                }
            }
            else
            {
                l_Result = true;
            }

            if(true == l_Result)
            {
                m_PointsConfigurationFile.PointConfigFileName = l_filename;
                m_PointsConfigurationFile.Dimensions = ((TConfig)Config).Dimensions;
                l_Result = (this.SavePointsToFile(null, null) == TStatus.OK);
            }

            return l_Result;
        }

        /// <summary>
        /// Save the Config
        /// </summary>
        /// <returns>boolean</returns>
        public bool SaveConfig()
        {
            // FILE connections write into the points file; live connections ask Config to save to
            // the device. The device name change is announced only when the save succeeded and the
            // global name was changed.
            var l_retVal = ConnectionInfo.ConnectionType.Equals(ConnectionType.FILE) ? SaveOfflineConfiguration() : Config.Save();

            BacnetGlobalConfig l_GlobalConfig = (BacnetGlobalConfig)m_Config.BacnetGlobal;

            if (l_retVal == true && l_GlobalConfig.NameChanged == true )
            {
                DeviceName_Changed(l_GlobalConfig.Name);
            }

            if (l_retVal == true)
            {
                if (ConnectionInfo.ConnectionType.Equals(ConnectionType.FILE))
                {
                    // Offline saves call the dimension handler directly, so the converter's
                    // destination units and the shown point values follow the dimensions just
                    // saved.
                    this.m_Config_DeviceDimensoinsChanged();
                }
            }

            return l_retVal;
        }

        private bool SaveOfflineDimensions()
        {
	        bool l_retVal;
            // Builds a dimension list XML fragment in a fixed temp file, one dimension element per
            // device dimension. Each element's href is the dimensionality config path plus the
            // dimension key and wraps the encoded write request for its value. The fragment is
            // then merged into the connection's file under the dimension section and the temp file
            // is deleted. Any exception returns false.
            string l_TempFilePath = Path.Combine(Path.GetTempPath(), "temp_Dimensions.xml");
	        try
	        {
		        //Get the TempFile Path
		        FileStream l_tempFileStream = File.Create(l_TempFilePath);
		        byte[] l_Info = TOfflineUtilities.ConverttoByteArray("<DimensionList>\r\n");
		        l_tempFileStream.Write(l_Info, 0, l_Info.Length);

		        foreach (TDimension l_dim in m_Config.Dimensions)
		        {
			        TSmartValue l_dimSV = l_dim.DimesionSV;
			        string l_Uri = "/evox/config/dimensionality/" + l_dim.Key;

			        l_Info =
				        TOfflineUtilities.ConverttoByteArray("<dimension href=\"" + l_Uri + "\">\r\n");
			        l_tempFileStream.Write(l_Info, 0, l_Info.Length);
			        TObixEncoder.EncodeWriteRequest(l_tempFileStream, l_dimSV);
			        l_Info = TOfflineUtilities.ConverttoByteArray("\r\n" + "</dimension>\r\n");
			        l_tempFileStream.Write(l_Info, 0, l_Info.Length);
		        }

                l_Info = TOfflineUtilities.ConverttoByteArray("</DimensionList>\r\n");
		        l_tempFileStream.Write(l_Info, 0, l_Info.Length);
		        // Flushing and closing before UpdatePtConfigFile makes sure the whole fragment is
		        // on disk before the merge reads the temp file.
		        l_tempFileStream.Flush();
		        l_tempFileStream.Close();

		        TOfflineUtilities.UpdatePtConfigFile(ConnectionInfo.FileName, l_TempFilePath,
			        TPtConfigInfo.PTCONFIGINFO_DIM, this);

		        File.Delete(l_TempFilePath);

	            l_retVal = true;
	        }
	        catch (Exception)
	        {
		        l_retVal = false;
	        }
            return l_retVal;
        }

        /// <summary>
        /// NoDimension is always the first entry. The loop leaves out NoDimension, which is already
        /// present, and EvX_UT27. Keys are the integer dimensionality values and values are their
        /// display names.
        /// </summary>
        public IDictionary<int, string> GetSupportedDimensionList()
        {
            IDictionary<int, string> l_DimensionalitList = new Dictionary<int, string>();
            AddDimensionalityToArrayList(ref l_DimensionalitList, Dimensionality.NoDimension);
            foreach (IDimension l_Dimensions in this.Config.Dimensions)
            {
                Dimensionality l_Dimensionality = l_Dimensions.Dimensionality;

                if (!(l_Dimensionality.Equals(Dimensionality.EvX_UT27) || l_Dimensionality.Equals(Dimensionality.NoDimension)))
                {
                    AddDimensionalityToArrayList(ref l_DimensionalitList, l_Dimensionality);
                }
            }
            return l_DimensionalitList;
        }

        public IDictionary<int, string> GetSupportedDimensionList(string a_terminationType, int a_selType, TPointType a_pointType)
        {
            // The choice runs in order. A known hardware type with a nonzero selection uses the
            // hardware-specific list. Otherwise ECMVar gives only NoDimension, and MODTRI analog
            // outputs or any zero selection give the full device list. Everything else gives only
            // NoDimension. For example, an unknown termination type with selection 3 reaches the
            // last case.
            Type hwType = THwIOTypes.GetHwType(a_terminationType);

            IDictionary<int, string> l_DimensionalitList = new Dictionary<int, string>();


            if (hwType != null && a_selType != 0)
            {
                l_DimensionalitList = GetSupportedDimensionList(hwType, a_selType, a_pointType);
            } else if (a_terminationType == "ECMVar")
            {
                AddDimensionalityToArrayList(ref l_DimensionalitList, Dimensionality.NoDimension);
            }
            else if ((a_terminationType == "MODTRI" && a_pointType == TPointType.AnalogOutput) || a_selType == 0)
            {
                l_DimensionalitList = GetSupportedDimensionList();
            }
            else
            {
                AddDimensionalityToArrayList(ref l_DimensionalitList, Dimensionality.NoDimension);
            }

            return l_DimensionalitList;
        }

        private IDictionary<int, string> GetSupportedDimensionList(Type a_hwType, int a_selVal, TPointType a_pointType)
        {
            IDictionary<int, string> l_DimensionalitList = new Dictionary<int, string>();
            Enum l_EnumVal = null;

            // The selection becomes a hardware enum value only if it is defined for that type; an
            // undefined value is treated the same as an empty list.
            if (Enum.IsDefined(a_hwType, a_selVal))
            {
                l_EnumVal = (Enum)Enum.ToObject(a_hwType, a_selVal);
            }

            string strSupportedDimensions = string.Empty;
            if (l_EnumVal != null)
                strSupportedDimensions = TSupportedDimensions.GetSupportedDimensions(l_EnumVal);

            // Analog outputs enter the parsing branch even without a list. With an empty string
            // they get an empty dictionary rather than NoDimension, while other point types fall
            // back to NoDimension.
            if (((l_EnumVal != null) && (!string.IsNullOrEmpty(strSupportedDimensions))) || a_pointType == TPointType.AnalogOutput)
            {
                //Get the supported dimensionality
                if (strSupportedDimensions != null)
                {
                    // "-1" selects the full device list. Any other text is a comma-separated list
                    // of dimensionality numbers, so "3,7" adds entries for 3 and 7, and empty
                    // parts such as in "3,,7" are dropped.
                    if (strSupportedDimensions.Equals("-1"))
                    {
                        l_DimensionalitList = GetSupportedDimensionList();
                    }
                    else
                    {
                        string[] ListOfDimnesionality = strSupportedDimensions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string hwSepDimen in ListOfDimnesionality)
                        {
                            // Convert.ChangeType parses each entry as an int, which is then cast
                            // to the enum; an entry that is not a number throws.
                            Dimensionality dimen = (Dimensionality)Convert.ChangeType(hwSepDimen, typeof(int));
                            AddDimensionalityToArrayList(ref l_DimensionalitList, dimen);
                        }
                    }
                }
            }
            else
            {
                AddDimensionalityToArrayList(ref l_DimensionalitList, Dimensionality.NoDimension);
            }

            return l_DimensionalitList;
        }

        public int GetDefaultDimension(string a_terminationType, int a_selType)
        {
            // Returns 0 when the termination type has no hardware type or the selection is not a
            // defined value of it.
            int l_DimensionVal = 0;
            //Get the hardware point type
            Type hwType = THwIOTypes.GetHwType(a_terminationType);
            if (hwType != null)
            {
                Enum l_EnumVal = null;
                if (Enum.IsDefined(hwType, a_selType))
                {
                    l_EnumVal = (Enum)Enum.ToObject(hwType, a_selType);
                }

                if (l_EnumVal != null)
                {
                    l_DimensionVal = TSupportedDimensions.GetDefaultDimension(l_EnumVal);
                }
            }
            return l_DimensionVal;
        }

        public int GetRawValueAssociateDimensionality(string a_terminationType, int a_sensorType)
        {
            //Get Default Dimension
            int l_DimensionVal = 0;
            try
            {
                string l_hwType = THwIOTypes.GetHwType(a_terminationType).Name;

                //Find Dimensionality 
                foreach (KeyValuePair<KeyValuePair<string, string>, string> kvp in AppConfig.RawValueDimensionalityMapping)
                {
                    int sensorTypeVal;
                    int.TryParse(kvp.Key.Value, out sensorTypeVal);
                    if ((kvp.Key.Key == l_hwType) && (sensorTypeVal == a_sensorType))
                    {
                        int.TryParse(kvp.Value, out l_DimensionVal);
                    }
                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteErrorLogItem("TPointDevice.GetRawValueAssociateDimensionality - " + ex.Message);
            }

            return l_DimensionVal;
        }

        private static void AddDimensionalityToArrayList(ref IDictionary<int, string> a_Arralist, Dimensionality a_Dimensionality)
        {
            // The dictionary is passed by ref although only its contents change. Dictionary.Add
            // throws if the dimensionality is already present, so callers add each value only
            // once.
            int l_Dimension = (int)a_Dimensionality;
            string l_strVal = TDimensionStrings.GetDisplayName(l_Dimension);
            a_Arralist.Add(l_Dimension, l_strVal);
        }

        /// <summary>
        /// Reset the points in the device
        /// </summary>
        /// <returns>Status of the operation</returns>
        public virtual TStatus ResetPoints()
        {
            // Discards every loaded or edited point by replacing the collection; nothing is read
            // from the device here, so the next load starts from scratch.
            PointsImpl = new TPoints(this);
            return TStatus.OK;
        }

        /// <summary>
        /// Loads the points light
        /// </summary>
        /// <param name="a_worker">Instance of background worker</param>
        /// <param name="a_evtArgs">Instance of background event arguments</param>
		/// <returns>Success if the points are successfully retrieved; Otherwise the appropriate TStatus value.</returns>
        public virtual TStatus LoadPointsLight(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            return PointsLightImpl.LoadPoints(a_worker, a_evtArgs);
        }

        /// <summary>
        /// Loads the points along with flags objects.
        /// </summary>
        /// <param name="a_worker">Instance of background worker</param>
        /// <param name="a_evtArgs">Instance of background event arguments</param>
        /// <returns>Success if the points and flags are successfully retrieved; Otherwise the appropriate TStatus value.</returns>
        public virtual TStatus LoadPointsData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // A pending cancel returns BW_CANCEL before anything is loaded. This sets Cancel on
            // the event arguments, so a worker with a cancel pending must be passed together with
            // arguments.
            if (a_worker != null && a_worker.CancellationPending)
            {
                //Cancel the operation
                a_evtArgs.Cancel = true;
                return TStatus.BW_CANCEL;
            }

            if (a_worker != null)
            {
                // Reports 15 percent before the full load; SavePointsToFile relies on this step
                // between its own 10 and 50 percent reports.
                a_worker.ReportProgress(15, TPointUtilities.GetResourceString("s100117"));
            }
            
            return PointsImpl.LoadAllPoints(a_worker, a_evtArgs);
        }
        /// <summary>
        /// Saves the points to file.
        /// </summary>
        /// <param name="a_worker">Instance of background worker</param>
        /// <param name="a_evtArgs">Instance of background event arguments</param>
        /// <returns>Success if the points are successfully saved; Otherwise the appropriate TStatus value.</returns>
        public virtual TStatus SavePointsToFile(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            TStatus l_Result = TStatus.OK;
            string l_filename = ConnectionInfo.FileName;
            // With no file name on the connection nothing is written and OK is returned.
            if (!string.IsNullOrEmpty(l_filename))
            {
                if (a_worker != null)
                {
                    a_worker.ReportProgress(10, TPointUtilities.GetResourceString("s100116"));
                }

                //Load points from device so that all the points information is available in memory
                if (ConnectionInfo.ConnectionType != ConnectionType.FILE)
                {
                    l_Result = LoadPointsData(a_worker, a_evtArgs);

                    if (l_Result != TStatus.OK)
                    {
                        return l_Result;
                    }

                    if (a_worker != null)
                    {
                        a_worker.ReportProgress(50, TPointUtilities.GetResourceString("s100119"));
                    }
                    Datalogs.LoadDatalogs();
                }

                //Delete the Existing point from Config file
                PointsImpl.DeletePointFromFile();

                // Save all the software points to the file.
                if (a_worker != null)
                {
                    a_worker.ReportProgress(60, TPointUtilities.GetResourceString("s100120"));
                }
                // The existing points were removed from the file just before this, so the software
                // point data is written fresh from memory.
                l_Result = AppConfig.SaveSwPtsInfoToFile(l_filename, this);

                // After a successful offline write, memory matches the file, so every point's new
                // and modified flags are cleared and it no longer counts as unsaved.
                if (ConnectionInfo.ConnectionType == ConnectionType.FILE && l_Result == TStatus.OK)
                {
                    foreach (TPointBase l_point in PointsImpl.PointList)
                    {
                        l_point.IsNew = false;
                        l_point.IsModified = false;
                    }
                }

                if (a_worker != null)
                {
                    a_worker.ReportProgress(70, TPointUtilities.GetResourceString("s100120"));
                }
                // The result of the dimension write is not used, so l_Result still holds the
                // status of the point write at this step.
                SaveOfflineDimensions();

                //Save the datalogs
                if (a_worker != null)
                {
                    a_worker.ReportProgress(80, TPointUtilities.GetResourceString("s100121"));
                }

                if (ConnectionInfo.ConnectionType == ConnectionType.FILE)
                {
                    // Offline datalogs are saved straight into the file from memory.
                    l_Result = Datalogs.SaveDatalogs(true);
                }
                else
                {
                    // On a live connection, each datalog whose index is not yet in the cached log
                    // data is first fetched from the device by its URI, so the file gets every
                    // log.
                    foreach (IDataLog l_Datalogs in Datalogs.DataLogs)
                    {
                        if (!Datalogs.AppDL.LogsData.ConstituantSmartValueKeys.Contains(l_Datalogs.LogIndex.ToString()))
                        {
                            Datalogs.AppDL.RetrieveLogDetailsFromDevice(l_Datalogs.LogURI);
                        }
                    }
                    l_Result = Datalogs.AppDL.WriteDataLogsToFile(l_filename);
                }

                // Display, home page and custom report settings are added only for EvX_UC400l
                // devices, and only offline, or on a live device whose product version is 2 or
                // above and which serves /index.html. Each later assignment overwrites l_Result,
                // so the custom report save decides the status of this block.
                if (DeviceType == DeviceType.EvX_UC400l)
                {
                    if ((ConnectionInfo.ConnectionType != ConnectionType.FILE &&
                        ((XmlConvert.ToDouble(this.About.ProductVersion.Value.ToString() ) >= 2)
                        && TControllerInfo.isFileExists(ConnectionInfo.Address, "/index.html")))
                        || ConnectionInfo.ConnectionType == ConnectionType.FILE)
                    {
                        if (ConnectionInfo.ConnectionType != ConnectionType.FILE)
                        {
                            // Live devices read the display settings from the controller before
                            // writing them; offline devices write what is already in memory.
                            l_Result = (this as IUC600Device).TD7DisplaySettings.ReadDisplaySettings();
                        }

                        l_Result = (this as IUC600Device).TD7DisplaySettings.WriteDisplaySettingsToFile(ConnectionInfo.FileName);
                        l_Result = (this as IUC600Device).TD7DisplaySettings.WriteHomePageSettingsToFile(ConnectionInfo.FileName);

                        // Custom reports are loaded from the device only on a live connection;
                        // offline they are saved from memory with the same forced flag.
                        if (ConnectionInfo.ConnectionType != ConnectionType.FILE)
                        {
                            (this as IUC600Device).CustomReports.LoadCustomReports();
                        }
                        
                        // We are going to force an override here, because 
                        // TID 6406 requires that we have the new 3.13 format
                        // that includes unit enumerations, serial number, etc.
                        // If we don't do this, and we are saving a pre-3.13 backup,
                        // then we're going to end up without any reports in the XML.
                        l_Result = (this as IUC600Device).CustomReports.SaveCustomReports(true);
                    }
                }

                // Progress climbs through 10, 15, 50, 60, 70, 80 and 100 percent over the whole
                // save; offline saves skip 15 and 50.
                if (a_worker != null)
                {
                    a_worker.ReportProgress(100, TPointUtilities.GetResourceString("s100122"));
                }
            }
            return l_Result;
        }

        /// <summary>
        /// Saves the points
        /// </summary>
        /// <param name="a_worker">Background worker instance</param>
        /// <param name="a_evtArgs">Background event arguments instance</param>
        /// <param name="a_saveToFile">True if save has to be done on offline mode
        /// false otherwise.</param>
        /// <returns>Success if the points were saved.
        /// Reason for failure otherwise.</returns>
        public virtual TStatus SavePoints(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, bool a_saveToFile = false)
        {
            TStatus l_Result;
            // A live save first lets the device refresh URI names for each new, modified or
            // deleted point, and then writes the points. User-created objects and the base
            // software points are refreshed only when that write returns OK. The worker arguments
            // are used only by the file path.
            if (!a_saveToFile)
            {
                foreach (TPointBase l_point in PointsImpl.PointList)
                {
                    if (l_point.IsNew || l_point.IsModified || l_point.IsDeleted)
                    {
                        RefreshUriName(l_point.PointUri);
                    }
                }

                l_Result = PointsImpl.SavePointToDevice();
                if (l_Result.Equals(TStatus.OK))
                {
                    RefreshUserCreatedObjects();
                    base.SwPointRefresh();
                }
            }
            else
            {
                l_Result = SavePointsToFile(a_worker, a_evtArgs);
            }
            return l_Result;
        }

        /// <summary>
        /// Saves the points
        /// </summary>
        /// <returns>TStatus error code</returns>
        public virtual TStatus SavePoints(bool a_saveToFile = false)
        {
            // Passes a null worker and null arguments, so no progress is reported and the save
            // cannot be cancelled.
            return SavePoints(null,null, a_saveToFile);
        }

        public string GetFileName()
        {
            string l_fileName = string.Empty;
            // A modal save dialog appears only when the connection has no file name, so this must
            // run on an STA thread, as SaveFileDialog requires. Cancelling returns an empty string
            // and also stores it as the connection's file name.
            if (string.IsNullOrEmpty(ConnectionInfo.FileName))
            {
                SaveFileDialog l_saveFileDialog = new SaveFileDialog();
                l_saveFileDialog.Filter = "XML file (*.xml)|*.xml";
                l_saveFileDialog.ValidateNames = true;
                l_saveFileDialog.SupportMultiDottedExtensions = false;
                l_saveFileDialog.DefaultExt = "xml";
                l_saveFileDialog.AddExtension = true;

                string l_baseDir = String.Empty;
                // The dialog starts in a Backup folder under the user's documents, followed by
                // BackupSubpath. The folder is created if missing, and with the base class's empty
                // subpath it ends directly at Backup.
                l_baseDir = String.Format("{0}\\Tracer TU\\Backup\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), BackupSubpath);
                if (!Directory.Exists(l_baseDir))
                {
                    Directory.CreateDirectory(l_baseDir);
                }
                l_saveFileDialog.InitialDirectory = l_baseDir;

                if (l_saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    l_fileName = l_saveFileDialog.FileName;
                }
            }
            else
            {
                l_fileName = ConnectionInfo.FileName;
            }
            
            ConnectionInfo.FileName = l_fileName;

            return l_fileName;
        }

        private void LoadEquipmentRoles()
        {
            // Only MPC devices on a live connection read the role document from the controller
            // address. The first role found becomes the equipment role and is given the server
            // address. Any exception is swallowed and leaves the role null.
            if (this.DeviceType == DeviceType.EvX_MPC && ConnectionInfo.ConnectionType != ConnectionType.FILE)
            {
                try
                {
                    //Create an instance of Role
                    RoleHelper.UniqueInstance();
                    //Create an instance of Role
                    EquipmentRoleCollection l_equipRoles = new EquipmentRoleCollection(this.DeviceType);
                    l_equipRoles.ServerAddress = ConnectionInfo.Address;
                    l_equipRoles.ReadRoleDocument(null, null);

                    if (l_equipRoles.AllRoles.Count > 0)
                    {
                        m_equipmentRole = l_equipRoles.AllRoles[0];
                        m_equipmentRole.SetServerAddress(ConnectionInfo.Address);
                    }
                }
                catch
                {
                }
            }
        }

        private bool AddCustomKeys()
        {
            // Reads CustomKey elements from CustomKeys.xml in the role directory, taking each
            // element's keyword and uri attributes. A key the equipment role does not have yet
            // gets its URI read and is added as a RoleInfo to both the role and the shared custom
            // key table. Every path returns false, and any exception is swallowed.
            bool l_retVal = false;
            //User created keys - Tracer TU User created points
            try
            {
                string l_nodeName = "CustomKey";
                string l_fileName = RoleHelper.GetRoleDirectoryPath() + "CustomKeys.xml";
                string l_keyAttr = "keyword";
                string l_uriAttr = "uri";

                // A missing file makes the FileStream constructor throw, which the catch below
                // swallows.
                FileStream l_fs = new FileStream(l_fileName, FileMode.Open, FileAccess.Read);
                if (l_fs != null)
                {
                    XmlDocument l_XmlRoleDoc = new XmlDocument();
                    // With a null resolver the loader does not fetch external DTDs or entities
                    // while parsing.
                    l_XmlRoleDoc.XmlResolver = null;
                    l_XmlRoleDoc.Load(l_fs);
                    // The last top-level node is taken as the root, which steps past a leading XML
                    // declaration or comment.
                    XmlNodeList l_keyNodeList = l_XmlRoleDoc.ChildNodes[l_XmlRoleDoc.ChildNodes.Count - 1].SelectNodes(l_nodeName);
                    if (l_keyNodeList.Count > 0)
                    {
                        foreach (XmlNode l_keyNode in l_keyNodeList)
                        {
                            string l_KeyName = null;
                            string l_RoleUri = null;
                            XmlAttribute l_XmlKeyAttr = l_keyNode.Attributes[l_keyAttr];
                            XmlAttribute l_XmlUriAttr = l_keyNode.Attributes[l_uriAttr];
                            if (l_XmlKeyAttr != null && l_XmlUriAttr != null)
                            {
                                l_KeyName = l_XmlKeyAttr.Value;
                                l_RoleUri = l_XmlUriAttr.Value;

                                //check if it is already in the list
                                if (!m_equipmentRole.HasRoleKey(l_KeyName))
                                {
                                    RoleInfo l_RoleInfo = new RoleInfo(l_KeyName);
                                    l_RoleInfo.Uri = l_RoleUri;
                                    TSmartValue l_data = ReadSingleURI(l_RoleUri);
                                    l_RoleInfo.SmartValue = l_data;

                                    //Add the point to list of Complex reference points for update
                                    if (!BaseDocument.CustomKeys.ContainsKey(l_KeyName))
                                        BaseDocument.CustomKeys.Add(l_KeyName, l_RoleInfo);

                                    m_equipmentRole.AddRole(l_RoleInfo);
                                }
                            }

                            string l_retVal1 = l_keyNode.OuterXml;
                            byte[] l_bytes = System.Text.Encoding.UTF8.GetBytes(l_retVal1);
                            MemoryStream l_ms = new MemoryStream();
                            l_ms.Write(l_bytes, 0, l_bytes.Length);
                            l_ms.Position = 0;
                            l_ms.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return l_retVal;
        }

        public override void ConfigurationChanged()
        {
            // Builds a new AppConfig, then drops or replaces every cached object tied to the
            // configuration: config, points, light points, equipment role, datalogs and repository
            // manager. The ones created lazily are rebuilt on their next read. The unit converter,
            // IMC, hardware support and points file are kept.
            RefreshAppConfigInstance();
            m_Config = null;
            PointsImpl = new TPoints(this);
            PointsLightImpl = new TPointsLight(this);
            m_equipmentRole = null;
            Datalogs = new TDataLogs(this);
            m_repoManager = null;
        }

        public override string GetCurrentTime()
        {
            string l_timeStr = "";

            // Reads the controller's current time object straight from the address, without using
            // the cached config; an unreadable value gives an empty string.
            TSmartValue l_currentTme = TControllerInfo.ReadController(ConnectionInfo.Address, "/evox/config/time/1/currentTime/");
            if (l_currentTme != null)
            {
                l_timeStr = l_currentTme.GetValue().ToString();
            }

            return l_timeStr;
        }

        public virtual string BackupSubpath
        {
            // Empty here; derived devices return a subfolder, which GetFileName appends to the
            // backup folder.
            get { return string.Empty; }
        }

        #region "IAppConnect MEMBERS"

        /// <summary>
        /// Set the AppPointConfig instance.
        /// </summary>
        /// <param name="a_appPointConfig">AppPointConfig instance</param>
        public override void SetAppConfigInstance(IAppPointConfig a_appPointConfig)
        {
            AppConfig = a_appPointConfig;
        }

        /// <summary>
        /// Refresh the AppPointConfig instance.
        /// </summary>
        /// <returns>The refreshed AppPointConfig instance.</returns>
        public override IAppPointConfig RefreshAppConfigInstance()
        {
            // Each refresh creates a new AppPointConfig, so code that kept the previous instance
            // no longer sees what this device uses.
            AppConfig = new AppPointConfig(this);
            return AppConfig;
        }

        /// <summary>
        /// Gets the AppPointConfig instance.
        /// </summary>
        /// <param name="a_refresh">True to refresh the AppPointConfig instance; otherwise false.</param>
        /// <returns>The AppPointConfig instance.</returns>
        public override IAppPointConfig GetAppConfigInstance(bool a_refresh)
        {
            // Returns the current instance unless a refresh is asked for; a device built without
            // connection info returns null here until one is set.
            if (a_refresh == false)
            {
                return AppConfig;
            }
            else
            {
                return RefreshAppConfigInstance();
            }
        }
        #endregion

        #region "REFERENCE CONVERT METHODS"

        public string GetReferenceName(string a_referenceUri, TPointType a_pointType)
        {
            string temp;
            // An empty URI gives "None". Otherwise the device-specific name is taken and, unless
            // the URI is a TGP program path, adjusted. On binary points AO1 and AO2 become BI4 and
            // BI5, and one property name found in the URI is appended. Finally slashes become dots
            // except for URIs under /uio/ or /imc/. Example: name "UI1" for a URI containing
            // "analogValue" gives "UI1.analogValue".
            if (string.IsNullOrEmpty(a_referenceUri))
            {
                temp = "None";
            }
            else
            {
                temp = GetDeviceSpecificReferenceName(a_referenceUri, a_pointType);
                // Program references keep the device-specific name as returned, even an empty one,
                // which then skips the dotting below.
                if (!a_referenceUri.Contains("/tgp/progs/"))
                {
                    if (a_pointType == TPointType.BinaryInput || a_pointType == TPointType.BinaryOutput)
                    {
                        if (temp == "AO1")
                        {
                            temp = "BI4";
                        }
                        else if (temp == "AO2")
                        {
                            temp = "BI5";
                        }
                    }

                    // The property checks are ordered and only the first one found in the URI is
                    // appended, and only if the name does not already contain it. Contains is
                    // case-sensitive, so "analogValue" does not match the final lowercase "value"
                    // check.
                    if (!string.IsNullOrEmpty(temp.Trim()))
                    {
                        if (a_referenceUri.Contains("analogValue") && !temp.Contains("analogValue"))
                        {
                            temp = string.Format("{0}.{1}", temp, "analogValue");
                        }
                        else if (a_referenceUri.Contains("binaryValue") && !temp.Contains("binaryValue"))
                        {
                            temp = string.Format("{0}.{1}", temp, "binaryValue");
                        }
                        else if (a_referenceUri.Contains("rawValue") && !temp.Contains("rawValue"))
                        {
                            temp = string.Format("{0}.{1}", temp, "rawValue");
                        }
                        else if (a_referenceUri.Contains("modulatingTriac") && !temp.Contains("modulatingTriac"))
                        {
                            temp = string.Format("{0}.{1}", temp, "modulatingTriac");
                        }
                        else if (a_referenceUri.Contains("mode") && !temp.Contains("mode"))
                        {
                            temp = string.Format("{0}.{1}", temp, "mode");
                        }
                        else if (a_referenceUri.Contains("minDriveTime") && !temp.Contains("minDriveTime"))
                        {
                            temp = string.Format("{0}.{1}", temp, "minDriveTime");
                        }
                        else if (a_referenceUri.Contains("strokeTime") && !temp.Contains("strokeTime"))
                        {
                            temp = string.Format("{0}.{1}", temp, "strokeTime");
                        }
                        else if (a_referenceUri.Contains("value") && !temp.EndsWith("value"))
                        {
                            temp = string.Format("{0}.{1}", temp, "value");
                        }
                    }
                    else
                    {
                        // With no device-specific name the raw URI is used and then dotted below,
                        // so "/a/b/" becomes "a.b".
                        temp = !string.IsNullOrEmpty(a_referenceUri) ? a_referenceUri : "None";
                    }
                }
            }

            if (!string.IsNullOrEmpty(temp))
            {
                // The && binds tighter than ||, so dotting applies when the URI is empty or
                // contains neither /uio/ nor /imc/.
                if (string.IsNullOrEmpty(a_referenceUri) || !a_referenceUri.Contains("/uio/")
                    && !a_referenceUri.Contains("/imc/"))
                {
                    temp = temp.Trim('/').Replace("/", ".");
                }
            }

            return temp;
        }

        /// <summary>
        /// Builds the string name for the point reference.
        /// This function will be always over-ridden.
        /// </summary>
        /// <param name="a_hardWarePointRef">Hardware point reference.</param>
        /// <param name="a_pointType">Point Type</param>
        /// <returns>String name.</returns>
        protected virtual string GetDeviceSpecificReferenceName(string a_referenceUri, TPointType a_pointType)
        {
            // Base devices return an empty name, so GetReferenceName falls back to the raw URI.
            return string.Empty;
        }

        #endregion
        #region REVERT POINT METHODS
        public virtual IHardwarePointBase CreatePointByRefUri(string a_referenceUri)
        {
            // Base devices wrap the URI in a hardware point of Unknown type.
            return new THardwarePointBase(a_referenceUri, TPointType.Unknown);
        }

        public void CheckDeviceUnitsChanged()
        {
            // Reading Config first guarantees m_Config is set for the update below. One dirty
            // dimension is enough to reload the destination units, the units helper and all point
            // values.
            bool l_dirty = false;
            foreach (IDimension l_Dimension in this.Config.Dimensions)
            {
                if (((TDimension)l_Dimension).IsDirty)
                {
                    l_dirty = true;
                    break;
                }
            }

            if (l_dirty)
            {
                UnitConverter.AddToDestination(m_Config.Dimensions);
                TUnitsHelper.Refresh();
                Points.RefreshPointsValues();
            }
        }

        private void m_Config_DeviceDimensoinsChanged()
        {
            // Runs when the TConfig raises its dimension change event and after an offline
            // SaveConfig. It does the same refresh as CheckDeviceUnitsChanged, but without
            // checking for dirty dimensions.
            UnitConverter.AddToDestination(m_Config.Dimensions);
            TUnitsHelper.Refresh();
            Points.RefreshPointsValues();
        }

        private void TUserPreferences_UserDimensionsChanged()
        {
            // Runs when the user preferences change; only the converter's source side is reloaded
            // before the same refresh.
            UnitConverter.AddToSource(TUserPreferences.UserDimensions);
            TUnitsHelper.Refresh();
            Points.RefreshPointsValues();
        }

        public TStatus SaveImcDeviceDetailsToConfigFile()
        {
            // Writes the IMC device details into the connection's file; with no file name the
            // outcome depends on AppConfig.
            return AppConfig.SaveIMCDeviceDetailsToConfigFile(ConnectionInfo.FileName, this);
        }
        #endregion

        public override TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // After a successful base transfer, a tgp location refreshes TGP at 85 percent and an
            // app location refreshes the config only if it was already created. The location check
            // ignores case. Progress ends at 100 with a completed or failed message either way.
            TStatus retVal = base.TransferFile(a_FilePath, a_fileUri, a_fileLocation, a_BgWorker, a_DoArgs);
            if (retVal.Equals(TStatus.OK))
			{
				if (a_fileLocation.ToLower().Equals("tgp"))
				{
					TTUFrameworkUtility.SetProgress(a_BgWorker, 85, "Refreshing TGP apps in the controller...");
					TGP.Refresh();
                }
                else if (a_fileLocation.ToLower().Equals("app"))
                {
                    if (m_Config != null)
                    {
                        m_Config.Refresh();
                    }
                }

                TTUFrameworkUtility.SetProgress(a_BgWorker, 100, "File transfer completed.");
            }
            else
            {
                TTUFrameworkUtility.SetProgress(a_BgWorker, 100, "File transfer failed.");
            }
            return retVal;
        }

        public override TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, int a_MillisecondDelay)
        {
            // Same steps as the overload without a delay; the delay is only passed on to the base
            // transfer.
            TStatus retVal = base.TransferFile(a_FilePath, a_fileUri, a_fileLocation, a_BgWorker, a_DoArgs, a_MillisecondDelay);
            if (retVal.Equals(TStatus.OK))
            {
                if (a_fileLocation.ToLower().Equals("tgp"))
                {
                    TTUFrameworkUtility.SetProgress(a_BgWorker, 85, "Refreshing TGP apps in the controller...");
                    TGP.Refresh();
                }
                else if (a_fileLocation.ToLower().Equals("app"))
                {
                    if (m_Config != null)
                    {
                        m_Config.Refresh();
                    }
                }

                TTUFrameworkUtility.SetProgress(a_BgWorker, 100, "File transfer completed.");
            }
            else
            {
                TTUFrameworkUtility.SetProgress(a_BgWorker, 100, "File transfer failed.");
            }
            return retVal;
        }

        public override TStatus TransferFile(string a_FilePath, string a_fileUri, string a_fileLocation, int a_MillisecondDelay)
        {
            // Without a worker no progress is set, and only tgp transfers trigger a refresh; app
            // transfers leave the config as it was.
            TStatus retVal = base.TransferFile(a_FilePath, a_fileUri, a_fileLocation, a_MillisecondDelay);
            if (retVal.Equals(TStatus.OK) && a_fileLocation.ToLower().Equals("tgp"))
            {
                TGP.Refresh();
            }
            return retVal;
        }
        
        internal TStatus RevertModifiedPoint(TPointBase a_Point, bool a_fromDevice)
        {
            // Deletes the point from the device or the file, removes it from the list, re-reads
            // its data by URI, and rebuilds both its light and full forms. Derived devices can
            // hook in before the point is added back. The point stays modified only when a file
            // revert is applied to a modified point, and it keeps its original new flag and
            // datalog index. When no data is found, only the delete status is returned.
            bool isNew = a_Point.IsNew;
            //Delete the point before reverting it
            TStatus l_retVal = a_Point.Delete(a_fromDevice);

            //Remove the original point from the point list
            PointsImpl.RemovePoint(a_Point);

            //Recreate the Point again from device or from file
            string l_POintUri = a_Point.PointUri;
            TSmartValue pointSmartValue = AppConfig.GetDataForPt(l_POintUri, a_fromDevice);

            if (pointSmartValue != null)
            {
                // The light point is created from the same data, but its return value is not kept
                // here.
                CreatePointLight(pointSmartValue);
                IPointBase l_RevertedPoint = CreatePoint(pointSmartValue);
                AddBackRevertedPoint(l_POintUri, l_RevertedPoint);
                l_RevertedPoint.IsModified = !a_fromDevice && a_Point.IsModified;
                Points.AddPoint(l_RevertedPoint);

                // Handle special cases on the AI reverts to make sure that the MI gets undeleted.
                if (a_Point is IAnalogInputPoint)
                {
                    IAnalogInputPoint l_ip = a_Point as IAnalogInputPoint;
                    if (l_ip.HasAssociatedMIPoint())
                    {
                        if (!string.IsNullOrEmpty(l_ip.AssociatedMultiStatePointUri))
                        {
                            // Reverting an analog input also undeletes its associated multistate
                            // point through that point's light view, so the pair comes back
                            // together.
                            PointsImpl.GetPointImpl(l_ip.AssociatedMultiStatePointUri).PointBaseLight.IsDeleted = false;
                        }
                    }
                }

                l_RevertedPoint.IsNew = isNew;
                //Associate the point to its datalogs 
                if (a_Point.AssociatedDataLogIndex > 0)
                {
                    l_RevertedPoint.AssociatedDataLogIndex = a_Point.AssociatedDataLogIndex;
                }

                if (l_RevertedPoint == null)
                    l_retVal = TStatus.UK_ERROR;
            }
            return l_retVal;
        }
        /// <summary>
        /// Empty hook; derived devices can register the rebuilt point before it is added back to
        /// Points.
        /// </summary>
        protected virtual void AddBackRevertedPoint(string pointUri, IPointBase a_RevertedPoint)
        {
            //Do nothing
        }
        #region SUPPORT NEW OBIX OBJECT FOR REFERENCE METHODS
        /// <summary>
        /// The reference hooks below are empty or pass values through unchanged; derived devices
        /// that support newer reference objects override them.
        /// </summary>
        public virtual void PreUpdateReference(IPointBaseLight a_ReferencingPoint)
        {
            //do nothing
        }
        public virtual void PostUpdateReference(string a_PointUri, string a_ReferenceUri)
        {
            //do nothing
        }
        /// <summary>
        /// Returns the reference URI unchanged, ignoring the name.
        /// </summary>
        public virtual string ConvertUri(string a_ReferenceUri, string a_RefName)
        {
            //do nothing
            return a_ReferenceUri;
        }
        /// <summary>
        /// Empty results mean base devices report no references, hardware points or hardware point
        /// entries in use.
        /// </summary>
        public virtual ArrayList GetUsedReference()
        {
            return new ArrayList();
        }

        public virtual ArrayList GetUsedHardwarePoints()
        {
            return new ArrayList();
        }

        public virtual Dictionary<string, string> GetUsedHwPtList()
        {
            return new Dictionary<string, string>();
        }

        public virtual IHardwarePointBase GetHwPoint(string a_referenceUri, TPointType a_pointType = TPointType.Unknown)
        {
            // Both GetHwPoint overloads return an empty hardware point rather than null, so
            // callers can use the result without a null check.
            return HardwarePointFactory.CreateEmptyHardwarePoint();
        }

        public virtual IHardwarePointBase GetHwPoint(IPointBase a_point)
        {
            return HardwarePointFactory.CreateEmptyHardwarePoint();
        }

        protected virtual void RefreshUriName(string a_Uri)
        {
            //Do nothing
        }

        public virtual void RefreshUserCreatedObjects()
        {
            //Do nothing
        }
        #endregion
        #region ANALOG OUTPUT DIMENSIONALITY SUPPORT METHODS

        public void SetAbsoluteDimensions(List<IDimension> a_dimensions)
        {
            // Links the percent dimension to the boolean dimension as its absolute dimension. This
            // happens only when both exist and the boolean dimension has no absolute dimension of
            // its own; otherwise nothing changes.
            IDimension l_Abs = a_dimensions.Find(delegate(IDimension l_Dimension) { return l_Dimension.Dimensionality == Dimensionality.EvX_Bool; });
            IDimension l_Rel = a_dimensions.Find(delegate(IDimension l_Dimension) { return l_Dimension.Dimensionality == Dimensionality.EvX_Percent; });
            if (l_Rel != null && l_Abs != null && l_Abs.AbsoluteDimension == null)
            {
                l_Rel.AbsoluteDimension = l_Abs;
            }
        }
        #endregion

        public IEnumerable<THwPointTypes> GetSupportedHwPoints(IPointBase a_point)
        {
            // Derived hooks fill the list for the point's type, and IMC-capable devices then add
            // IMC entries. Analog input, analog output, binary input and multistate output get
            // thermistor and setpoint, binary output gets raw binary/analog and setpoint, and
            // multistate input gets setpoint only. Any other point type yields an empty list.
            TPointType l_type = a_point.PointStatusInfo.PointType;
            List<THwPointTypes> l_SupportedPoints = new List<THwPointTypes>();

            switch (l_type)
            {
                case TPointType.AnalogInput:
                    this.AddSupportedAnalogInputHwPoints(l_SupportedPoints);

                    /* TPR26655: To get to the IMC Configurator, you must set the 
                     * Hardware Point Type to Thermistor (Cx) or Setpoint. Selecting the Setpoint 
                     * Hardware Point Type puts the IMC-5 Configurator in the TTU Point Configurator.
                    */
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.IMCThermistor);
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }

                    break;

                case TPointType.AnalogOutput:
                    this.GetSupportedAnalogOutputHwPoints(l_SupportedPoints);

                    /* TPR26655: To get to the IMC Configurator, you must set the 
                     * Hardware Point Type to Thermistor (Cx) or Setpoint. Selecting the Setpoint 
                     * Hardware Point Type puts the IMC-5 Configurator in the TTU Point Configurator.
                    */
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.IMCThermistor);
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }

                    break;

                case TPointType.BinaryInput:
                    this.GetSupportedBinaryInputHwPoints(l_SupportedPoints);

                    /* TPR26655: To get to the IMC Configurator, you must set the 
                     * Hardware Point Type to Thermistor (Cx) or Setpoint. Selecting the Setpoint 
                     * Hardware Point Type puts the IMC-5 Configurator in the TTU Point Configurator.
                    */
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.IMCThermistor);
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }

                    break;

                case TPointType.BinaryOutput:
                    this.GetSupportedBinaryOutputHwPoints(l_SupportedPoints);

                    /* TPR26655: To get to the IMC Configurator, you must set the 
                     * Hardware Point Type to Raw Binary/Raw Analog or Setpoint. Selecting the Setpoint 
                     * Hardware Point Type puts the IMC-5 Configurator in the TTU Point Configurator.
                    */
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.IMCRawBinaryAnalog);
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }

                    break;

                case TPointType.MultiStateInput:
                    this.GetSupportedMultiStateInputHwPoints(l_SupportedPoints);
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }
                    break;

                case TPointType.MultiStateOutput:
                    this.GetSupportedMultiStateOututHwPoints(l_SupportedPoints);

                    /* TPR26655: To get to the IMC Configurator, you must set the 
                     * Hardware Point Type to Thermistor (Cx) or Setpoint. Selecting the Setpoint 
                     * Hardware Point Type puts the IMC-5 Configurator in the TTU Point Configurator.
                    */
                    if (this.IMC.SupportsIMC)
                    {
                        l_SupportedPoints.Add(THwPointTypes.IMCThermistor);
                        l_SupportedPoints.Add(THwPointTypes.Setpoint);
                    }

                    break;
            }

            return l_SupportedPoints;
        }

        /// <summary>
        /// All six hooks are empty here, so a base device reports only the IMC types added above.
        /// </summary>
        protected virtual void GetSupportedMultiStateInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        protected virtual void GetSupportedMultiStateOututHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        protected virtual void GetSupportedBinaryInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        protected virtual void GetSupportedBinaryOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        protected virtual void GetSupportedAnalogOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        protected virtual void AddSupportedAnalogInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
        }

        /// <summary>
        /// Gets the supported HW feedback for BO points 
        /// </summary>
        /// <returns>Supported HW Feedback types for BO points</returns>
        public virtual void GetSupportedBOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            //Do nothing here. Derived class should implement this function based on the derived classes
        }

        /// <summary>
        /// Gets the supported HW feedback for MO points
        /// </summary>
        /// <returns>Supported HW feedback types for MO points</returns>
        public virtual void GetSupportedMOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            //Do nothing here. Derived class should implement this function based on the derived classes
        }

        public virtual ITimeConfig GetTimeConfigInstance()
        {
            // Each call returns a new TimeConfig, so no state is shared between callers.
            return new TimeConfig();
        }

        /// <summary>
        /// This method is to find whether program supports for reference.
        /// <para> Overrided in Derived class.(TUC400 Device)</para>
        /// </summary>
        /// <returns>true </returns>
        public virtual bool Tgp2ProgramSupportForReference()
        {
            // Base devices report no program support for references.
            return false;
        }
        #region Offline Configuration

        public UC400_Configurator_Type ConfigurationType
        {
            get
            {
                // The configurator comes from substrings of the equipment role's type, checked in
                // order: Space/Blower_Coil, VAV/, Space/WSHP, Space/Fan_Coil, Space/Unit_Vent. No
                // role, an empty type or no match gives UC400_Evalution. Since only MPC devices on
                // a live connection load a role, all other devices get UC400_Evalution.
                UC400_Configurator_Type l_configurationType = UC400_Configurator_Type.UC400_Evalution;
                if (this.EquipmentRole != null && !string.IsNullOrEmpty(this.EquipmentRole.EquipmentType))
                {
                    if (this.EquipmentRole.EquipmentType.Contains("Space/Blower_Coil"))
                    {
                        l_configurationType = UC400_Configurator_Type.UC400_BlowerCoil;
                    }
                    else if (this.EquipmentRole.EquipmentType.Contains("VAV/"))
                    {
                        l_configurationType = UC400_Configurator_Type.VAV;
                    }
                    else if (this.EquipmentRole.EquipmentType.Contains("Space/WSHP"))
                    {
                        l_configurationType = UC400_Configurator_Type.WSHP;
                    }
                    else if (this.EquipmentRole.EquipmentType.Contains("Space/Fan_Coil"))
                    {
                        l_configurationType = UC400_Configurator_Type.FC;
                    }
                   else if (this.EquipmentRole.EquipmentType.Contains("Space/Unit_Vent"))
                    {
                        l_configurationType = UC400_Configurator_Type.UV;
                    }
                }
                return l_configurationType;
            }
        }

        private string GetSystemBuildNumber(UC400_Configurator_Type configuratorType)
        {
            // WSHP reads the VS_WSHP node under NonSystemBuilds, and every other type reads
            // CurrentSystemBuild; XPath allows the spaces around the slash. A missing file, a
            // missing node or an XML parse error leaves "1". Only XmlException is caught, so other
            // load errors propagate.
            string l_sysBuildNumber = "1";
            string l_ManifestPath = Utilities_Directory.StartupDirectory + "\\Plugins\\ControllerBuilds\\";
            l_ManifestPath += m_ManifestFile;
            if (File.Exists(l_ManifestPath))
            {
                try
                {
                    XmlDocument l_XmlRoleDoc = new XmlDocument();
                    l_XmlRoleDoc.XmlResolver = null;
                    l_XmlRoleDoc.Load(l_ManifestPath);
                    if (configuratorType == UC400_Configurator_Type.WSHP)
                    {
                        XmlNode l_MemberNode = l_XmlRoleDoc.DocumentElement.SelectSingleNode("NonSystemBuilds / VS_WSHP");
                        if (l_MemberNode != null)
                        {
                            l_sysBuildNumber = l_MemberNode.InnerText.Trim();
                        }
                    }
                    else
                    {
                        XmlNode l_MemberNode = l_XmlRoleDoc.DocumentElement.SelectSingleNode("CurrentSystemBuild");
                        if (l_MemberNode != null)
                        {
                            l_sysBuildNumber = l_MemberNode.InnerText.Trim();
                        }
                    }
                    l_XmlRoleDoc = null;
                }
                catch (XmlException)
                { }
            }

            return l_sysBuildNumber;
        }

        //Returns the programs path based on configurator type. e.g.:UC400_BlowerCoil, UC400_Evalution,UC400_Evalution_v3.2
        public string ConfigurationPath
        {
            get
            {
                // ConfigurationType and the manifest are read again on every get. WSHP gives the
                // device type folder followed by WSHP and the build number. Every other type gives
                // SystemBuild_ plus the build, then the device type, the configurator type and
                // TGP2Apps. For example, build 5 with a blower coil yields SystemBuild_5, then the
                // device type, then UC400_BlowerCoil, then TGP2Apps.
                string l_PluginPath = string.Format("{0}\\Plugins\\ControllerBuilds\\", Utilities_Directory.StartupDirectory);
                string l_ConfigurationFilepath;
                if (ConfigurationType == UC400_Configurator_Type.WSHP)
                {
                    l_ConfigurationFilepath = string.Format("{0}{1}\\{2}_{3}\\", l_PluginPath, DeviceType, ConfigurationType, GetSystemBuildNumber(ConfigurationType));
                }
                else
                {
                    l_ConfigurationFilepath = string.Format("{0}SystemBuild_{1}\\{2}\\{3}\\TGP2Apps\\", l_PluginPath, GetSystemBuildNumber(ConfigurationType), DeviceType, ConfigurationType);
                }
                return l_ConfigurationFilepath;
            }
        }

        public bool IsUnlockableDevice
        {
            get
            {
                // True for the blower coil, fan coil and unit ventilator configurators; each
                // comparison evaluates ConfigurationType again.
                return ((this.ConfigurationType == UC400_Configurator_Type.UC400_BlowerCoil) ||
                        (this.ConfigurationType == UC400_Configurator_Type.FC) ||
                        (this.ConfigurationType == UC400_Configurator_Type.UV));
            }
        }

        public ProgramOrigination GetProgramOrigination(string programName)
        {
            // A program whose .bc file is absent from the configuration path is ProgramNotExisit.
            // One whose file exists is BuildPackage, unless a TGP2 program state with exactly the
            // same name exists, in which case it is PreviouslyInstalledPackage.
            string programPath = this.ConfigurationPath + programName + ".bc";
            ProgramOrigination retVal = ProgramOrigination.ProgramNotExisit;
            if (Utilities_Files.fileExists(programPath))
            {
                retVal = ProgramOrigination.BuildPackage;
                foreach (ITGPProgramState programState in TTUConfiguration.TGP2ProgramsState)
                {
                    if (programState.ProgramName.Equals(Path.GetFileNameWithoutExtension(programPath)))
                    {
                        retVal = ProgramOrigination.PreviouslyInstalledPackage;
                    }
                }
            }
            return retVal;
        }

        public ProgramUpdateStatus GetProgramUpdate(string programName)
        {
            ProgramUpdateStatus retVal = ProgramUpdateStatus.UpToDate;
            // Only the program with the given name decides the result. An empty list, or no
            // matching program, returns UpToDate.
            foreach (ITGPProgramState programState in TTUConfiguration.TGP2ProgramsState)
            {
                ProgramOrigination programOrigination = this.GetProgramOrigination(programState.ProgramName);
                // A matching program is UpdateAvailable when its state text is exactly "Saved",
                // and UpdateNotAvailable otherwise; when several entries share the name, the last
                // one decides.
                if (programState.ProgramName.Equals(programName))
                {
                    if (programState.ProgramState.Value.ToString() == "Saved")
                    {
                        retVal = ProgramUpdateStatus.UpdateAvailable;
                    }
                    else
                    {
                        retVal = ProgramUpdateStatus.UpdateNotAvailable;
                    }

                }
            }
            return retVal;
        }

        #endregion
        protected virtual void UpdateMaxInfoFrames()
        {
            // Writes 10 to the controller at the address and copies the same value into the cached
            // config's MS/TP section when a config exists. An exception leaves the flag false so a
            // later call tries again.
            if (m_IsMaxInfoFramesUpdated)
                return;

            try
            {
                Melremex.TTU.Data.Config.TConfig.UpdateMaxInfoFrames(this.ConnectionInfo.Address, 10);

                if (m_Config != null)
                {
                    ((BacnetMstpConfig)m_Config.BacnetMstp).MaxInfoframs = 10;
                }

                m_IsMaxInfoFramesUpdated = true;
            }
            catch
            {
                m_IsMaxInfoFramesUpdated = false;
            }
        }
        #endregion

        /// <summary>
        /// The explicit IDevice members forward straight to the base class properties, events and
        /// handler, so values set through the interface are the same ones the base class reads and
        /// raises.
        /// </summary>
        double IDevice.FileTransferProgress
        {
            get { return base.FileTransferProgress;}
            set { base.FileTransferProgress = value;}
        }

        double IDevice.BackupProgress
        {
            get { return base.BackupProgress; }
            set { base.BackupProgress = value;}
        }

        string IDevice.FileTransferStatusText
        {
            get { return base.FileTransferStatusText;}
            set { base.FileTransferStatusText = value;}
        }

        event EventHandler IDevice.FileTransferProgressChanged
        {
            add{ base.FileTransferProgressChanged += value;}
            remove{ base.FileTransferProgressChanged -= value;}
        }

        event EventHandler IDevice.BackupProgressChanged
        {
            add{ base.BackupProgressChanged += value;}
            remove{ base.BackupProgressChanged -= value;}
        }

        void IDevice.TGP2Program_StatusChanged(string a_TGP2ProgramName, TGP2ProgramState a_programState)
        {
            base.TGP2Program_StatusChanged(a_TGP2ProgramName, a_programState);
        }

        event TGP2ProgramStatus IDevice.TGP2ProgramStatusChanged
        {
            add{ base.TGP2ProgramStatusChanged += value;}
            remove{ base.TGP2ProgramStatusChanged -= value;}
        }
    }
}
