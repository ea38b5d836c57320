/*
 * Models one controller of the UC400 family and adapts the shared TUCDevice behaviour to it.
 * Constructors choose a setup path by connection type. Network connections read lobby and About
 * data, and Initialize then derives HardwareVersion from the part number suffix, UC400ProductType
 * from the product name and, for eUC400FP, the firmware version. Serial and file connections use
 * the parameterless Initialize instead. Point load and save run the base step first and the
 * hardware point step second, while PreUpdateReference and PostUpdateReference keep
 * HardwarePoints.UsedHwPtList in step as references change. File transfer checks go through the
 * static m_FileTransferValidators table, keyed by bare lowercase extension, and firmware checks
 * compare version text in file names against About.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Net.NetworkInformation;

using Functions.Utilities;
using OPSupport.App;
using OPSupport;

using TOPKernel;

using ShrdFileUtil = Functions.Utilities.Utilities_Files;
using Melremex.TTU.TTUFramework.PointDevice;
using Melremex.TTU.Data.UC400;
using Melremex.TTU.TTUFramework.Interface;
using System.Globalization;
using Melremex.TTU.Helper;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// UC400 point device.
    /// </summary>
    internal class TUC400Device : TUCDevice, IUC400Device, Melremex.TTU.TTUFramework.Interface.IFirmwareInfo
    {
        #region Data Members

        /// <summary>
        /// The UC 400 hardware_ partnumber
        /// </summary>
        private const string UC400_HARDWARE_PARTNUMBER = "X13651492";
		/// <summary>
		/// The BCI-R hardware_ partnumber
		/// </summary>
        private const string BCIR_HARDWARE_PARTNUMBER = "X13651546";

		/// <summary>
		/// is UC 400 unit configuration saved
		/// </summary>
        private bool m_isUC400UnitConfigurationSaved = false;
		/// <summary>
		/// The version ch ar
		/// </summary>
        private const char VERSION_CHAR = 'v';
		/// <summary>
		/// The file extensio n_ BIN
		/// </summary>
        private const string FILE_EXTENSION = ".bin";
		/// <summary>
		/// The do t_ ch ar
		/// </summary>
        private const char DOT_CHAR = '.';

        /// <summary>
        /// The discovery.
        /// </summary>
        private Melremex.TTU.Data.UC400.TUC400Discovery m_Discovery;

        /// <summary>
        /// The custom keys.
        /// </summary>
        private Dictionary<string, string> m_CustomerKeys;

        /// <summary>
        /// The file config.
        /// </summary>
        protected IFileConfig m_FileConfig = new TFileConfig();

        /// <summary>The file transfer validator delegate prototype.</summary>
        /// <param name="a_FileName">The name of the file.</param>
        /// <returns>true if valid.</returns>
        private delegate bool FileTransferValidator(string a_FileName);

        /// <summary>Completely defines the set of valid dynamic file transfer types.</summary>
        private static readonly IDictionary<string, FileTransferValidator> m_FileTransferValidators = 
            new Dictionary<string, FileTransferValidator>()
            {
                { "bc",   null },
                { "zip",  IsZipfileValidForTransfer },
                { "bin",  null },
                { "role", null },
                { "hex",  null },
                { "mod",  IsModFileValidForTransfer }
            };

        /// <summary>
        /// Leading characters that GetBareExtension strips before lowercasing, so ".ZIP" and "zip"
        /// both become the key "zip". The key can then be looked up in m_FileTransferValidators,
        /// which accepts bc, zip, bin, role, hex and mod. Only zip and mod have a content
        /// validator; the other entries are null and pass on extension alone.
        /// </summary>
        private static readonly char[] m_DotCharSet = new char[] { '.' };

		/// <summary>
		/// The device type
		/// </summary>
        public override DeviceType DeviceType { get { return DeviceType.eUC400; } }

		/// <summary>
		/// The hardware version
		/// </summary>
		public HardwareVersion HardwareVersion { get; protected set; }

		/// <summary>
		/// The uc400 product type
		/// </summary>
		public UC400ProductType UC400ProductType { get; protected set; }

		/// <summary>
		/// Gets the discovery.
		/// </summary>
		/// <value>
		/// The discovery.
		/// </value>
        public override IDiscovery Discovery { get { return this.m_Discovery; } }

		/// <summary>
		/// Gets a value indicating whether [disable notification class for datalog].
		/// </summary>
		/// <value>
		/// <c>true</c> if [disable notification class for datalog]; otherwise, <c>false</c>.
		/// </value>
        public override bool DisableNotificationClassForDatalog
        {
            // True only for a non-serial connection whose application software version is below 2,
            // or exactly 2 with a build number below 18. Example: version "2" with build "17"
            // gives true, "2" with build "18" gives false, and "2.1" with any build gives false,
            // because 2.1 is neither below 2 nor equal to 2.
            get
            {
                bool isDisableNotificationClassForDatalog = false;

                // Serial connections skip the version test and always report false, so About is
                // never read on that path.
                if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.eSerial))
                {
                    // Parsing uses the invariant culture, so "2.1" reads with a dot as the decimal
                    // separator on any machine. Version or build text that is not numeric makes
                    // double.Parse throw out of the getter.
                    if ((double.Parse((About.ApplicationSoftware.Version.Value).ToString(), CultureInfo.InvariantCulture) < 2) || (
                         (double.Parse((About.ApplicationSoftware.Version.Value).ToString(), CultureInfo.InvariantCulture) == 2) && 
                         (double.Parse((About.ApplicationSoftware.BuildNumber.Value).ToString(), CultureInfo.InvariantCulture) < 18)))
                    {
                        isDisableNotificationClassForDatalog = true;
                    } 
                }

                return isDisableNotificationClassForDatalog;
            }
        }

		/// <summary>
		/// Gets the backup subpath.
		/// </summary>
		/// <value>
		/// The backup subpath.
		/// </value>
        public override string BackupSubpath
        {
            // Relative backup folder name with a trailing backslash.
            get { return "UC400" + "\\"; }
        }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>
        /// The firmware version.
        /// </value>
        public FirmwareVersion FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the measured minimum air flow.
        /// </summary>
        /// <value>
        /// The measured minimum air flow.
        /// </value>
        public double MeasuredMinimumAirFlow { get; set; }
        /// <summary>
        /// Gets or sets the measured maximum air flow.
        /// </summary>
        /// <value>
        /// The measured maximum air flow.
        /// </value>
        public double MeasuredMaximumAirFlow { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is unit configuration saved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is unit configuration saved; otherwise, <c>false</c>.
        /// </value>
        public override bool IsUnitConfigurationSaved { get { return CheckUC400UnitConfiguration(); } }

        /// <summary>
        /// Marks the configuration cleared.
        /// </summary>
        public void MarkConfigurationCleared()
        {
            // Clears the cached flag, so the next IsUnitConfigurationSaved read runs the full
            // checks in CheckUC400UnitConfiguration again instead of returning the cached true.
            m_isUC400UnitConfigurationSaved = false;
        }


        /// <summary>
        /// Gets the custom keys.
        /// </summary>
        /// <value>
        /// The custom keys.
        /// </value>
        public Dictionary<string, string> CustomKeys
        {
            get
            {
                // Keys are loaded on the first read only; later reads return the same dictionary
                // instance.
                if (m_CustomerKeys == null)
                {
                    LoadCustomKeys();
                }
                return m_CustomerKeys;
            }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TUC400Device"/> class.
		/// </summary>
        internal TUC400Device() 
        {
            // This constructor passes no connection info to the base, so only the local helpers
            // are set up and the airflow values are zeroed.
            Initialize();
            InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TUC400Device"/> class.
		/// </summary>
		/// <param name="a_connectionInfo">The a_connection information.</param>
        public TUC400Device(IConnectionInfo a_connectionInfo)
            : base(a_connectionInfo)
		{
            // Only network connections (neither serial nor File) read the lobby and About from the
            // device address. About must be read before Initialize, because Initialize parses the
            // part number, product name and version from it.
            if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.eSerial) && !ConnectionInfo.ConnectionType.Equals(ConnectionType.File))
            {
                Lobby = TLobby.ReadLobby(a_connectionInfo.Address);
                About = new TAbout(a_connectionInfo.Address);
                About.ReadLobbyAbout();
                Initialize(a_connectionInfo, About, Lobby);
            }
            else
            {
                Initialize();
            }
            // Hardware points are built locally only for a serial connection with no file name. A
            // serial connection that names a file skips this step.
            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.eSerial)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }
            // Runs last on every path, so both measured airflow values start at 0 whatever branch
            // was taken.
            InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TUC400Device"/> class.
		/// </summary>
		/// <param name="a_connectionInfo">The a_connection information.</param>
		/// <param name="a_lobby">a_lobby.</param>
		/// <param name="a_about">a_about.</param>
		public TUC400Device(IConnectionInfo a_connectionInfo, TObixLobby a_lobby, IAbout a_about)
            : base(a_connectionInfo)
        {
            // Unlike the single-argument constructor, only serial is excluded here. A File
            // connection also takes this branch, using the lobby and About supplied by the caller
            // without reading from the device.
            if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.eSerial))
            {
                Lobby = a_lobby;
                About = a_about;

                Initialize(a_connectionInfo, About, Lobby);
            }
            else
            {
                Initialize();
            }
            // Same rule as the other constructors: local hardware points only for a serial
            // connection with no file name.
            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.eSerial)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }
            InitializeProperties();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="TUC400Device"/> class.
		/// </summary>
		/// <param name="a_bacnetName">Name of the a_bacnet.</param>
		/// <param name="a_connectionInfo">The a_connection information.</param>
		/// <param name="a_lobby">a_lobby.</param>
		/// <param name="a_about">a_about.</param>
		public TUC400Device(string a_bacnetName, IConnectionInfo a_connectionInfo, TObixLobby a_lobby, IAbout a_about)
            : base(a_connectionInfo)
        {
            // Same branching as the constructor above, but the BACnet name is forwarded to the
            // matching Initialize overload.
            if (!ConnectionInfo.ConnectionType.Equals(ConnectionType.eSerial))
            {
                Lobby = a_lobby;
                About = a_about;

                Initialize(a_bacnetName, a_connectionInfo, About, Lobby);
            }
            else
            {
                Initialize();
            }
            if (string.IsNullOrEmpty(ConnectionInfo.FileName) && ConnectionInfo.ConnectionType == ConnectionType.eSerial)
            {
                HardwarePointsImpl.InitializeHwPoints();
            }

            InitializeProperties();
        }

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        private void InitializeProperties()
        {
            // ConfigurationChanged resets these to 0 as well, so measured values never survive a
            // configuration change.
            MeasuredMinimumAirFlow = 0;
            MeasuredMaximumAirFlow = 0;
        }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
            // Builds the session logger, trends and discovery objects bound to this device and
            // marks MS/TP discovery as supported. These are the same four steps the network
            // Initialize overloads run before calling the base.
            SessionDataLogger = new TPointDeviceSessionDataLogger(this);
            Trends = new TPointDeviceTrends(this);
            m_Discovery = new Melremex.TTU.Data.UC400.TUC400Discovery(this);
            SetSupportsMSTPDiscovery(true);

            LoadFileConfiguration();
		}

		/// <summary>
		/// Initializes the specified a_connection information.
		/// </summary>
		/// <param name="a_connectionInfo">The a_connection information.</param>
		/// <param name="a_about">a_about.</param>
		/// <param name="a_Lobby">a_Lobby.</param>
		public override void Initialize(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            // These helpers are created before base.Initialize is called, in the same order as the
            // parameterless Initialize.
            SessionDataLogger = new TPointDeviceSessionDataLogger(this);
            Trends = new TPointDeviceTrends(this);
            m_Discovery = new Melremex.TTU.Data.UC400.TUC400Discovery(this);
            SetSupportsMSTPDiscovery(true);

            base.Initialize(a_connectionInfo, a_about, a_Lobby);
            // Because && binds tighter than ||, the test reads (non-empty and contains the UC400
            // part number and a dash) or (contains the BCI-R part number and a dash). A part
            // number without a dash leaves HardwareVersion unchanged.
            string hardwarePartNumberInfo = (About.HardwarePartNumber.Value).ToString();
            if (!string.IsNullOrEmpty(hardwarePartNumberInfo) && hardwarePartNumberInfo.Contains(UC400_HARDWARE_PARTNUMBER) && hardwarePartNumberInfo.Contains("-") ||
                hardwarePartNumberInfo.Contains(BCIR_HARDWARE_PARTNUMBER) && hardwarePartNumberInfo.Contains("-"))
            {
                // RemoveEmptyEntries drops empty pieces, so both "P-3" and "P--3" yield ["P",
                // "3"]. The second piece must be an integer, otherwise int.Parse throws out of
                // Initialize. Example: "P-3" gives hardwareRevNo 3, which is then cast to
                // HardwareVersion.
                string[] hwRevLetter = hardwarePartNumberInfo.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                int hardwareRevNo = int.Parse(hwRevLetter[1], CultureInfo.InvariantCulture);
                HardwareVersion = (HardwareVersion)hardwareRevNo;
            }

            // The enum members are walked in declaration order, and the first one whose
            // description equals the product name exactly (ordinal, case-sensitive) wins. If
            // nothing matches, UC400ProductType keeps its current value.
            string productName = (About.ProductName.Value).ToString();
            foreach (UC400ProductType enuProductType in Enum.GetValues(typeof(UC400ProductType)))
            {
                if (Utilities_Reflection.GetDescription(enuProductType).Equals(productName))
                {
                    UC400ProductType = enuProductType;
                    break;
                }
            }

            // For eUC400FP, an application version that parses to 4 or more, such as "4.1", sets
            // eFirmwareV4. A version such as "3.7" leaves FirmwareVersion unchanged. Parse
            // failures are swallowed so that initialization finishes.
            if (UC400ProductType.Equals(UC400ProductType.eUC400FP))
            {
                try
                {
                    string hardwareVersion = (About.ApplicationSoftware.Version.Value).ToString();
                    if (!string.IsNullOrEmpty(hardwareVersion) && double.Parse(hardwareVersion, CultureInfo.InvariantCulture) >= 4)
                        FirmwareVersion = FirmwareVersion.eFirmwareV4;
                }
                catch (Exception)
                {
                    // Leave default to be eFirmwareV3_7;
                }
            }
        }

		/// <summary>
		/// Initializes the specified a_bacnet name.
		/// </summary>
		/// <param name="a_bacnetName">Name of the a_bacnet.</param>
		/// <param name="a_connectionInfo">The a_connection information.</param>
		/// <param name="a_about">a_about.</param>
		/// <param name="a_Lobby">a_Lobby.</param>
		public override void Initialize(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            // Mirrors the other Initialize overload step for step apart from the BACnet name
            // passed to the base, so any change to the part-number, product-type or firmware logic
            // must be made in both.
            SessionDataLogger = new TPointDeviceSessionDataLogger(this);
            Trends = new TPointDeviceTrends(this);
            m_Discovery = new Melremex.TTU.Data.UC400.TUC400Discovery(this);
            SetSupportsMSTPDiscovery(true);

            base.Initialize(a_bacnetName, a_connectionInfo, a_about, a_Lobby);
            // Same part-number parsing as the other overload; a non-integer piece after the first
            // dash throws here too.
            string hardwarePartNumberInfo = (About.HardwarePartNumber.Value).ToString();
            if (!string.IsNullOrEmpty(hardwarePartNumberInfo) && hardwarePartNumberInfo.Contains(UC400_HARDWARE_PARTNUMBER) && hardwarePartNumberInfo.Contains("-") ||
                hardwarePartNumberInfo.Contains(BCIR_HARDWARE_PARTNUMBER) && hardwarePartNumberInfo.Contains("-"))
            {
                string[] hwRevLetter = hardwarePartNumberInfo.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                int hardwareRevNo = int.Parse(hwRevLetter[1], CultureInfo.InvariantCulture);
                HardwareVersion = (HardwareVersion)hardwareRevNo;
            }

            string productName =(About.ProductName.Value).ToString();
            foreach (UC400ProductType enuProductType in Enum.GetValues(typeof(UC400ProductType)))
            {
                if (Utilities_Reflection.GetDescription(enuProductType).Equals(productName))
                {
                    UC400ProductType = enuProductType;
                    break;
                }
            }

            if (UC400ProductType.Equals(UC400ProductType.eUC400FP))
            {
                try
                {
                    string hardwareVersion = (About.ApplicationSoftware.Version.Value).ToString();
                    if (!string.IsNullOrEmpty(hardwareVersion) && double.Parse(hardwareVersion, CultureInfo.InvariantCulture) >= 4)
                        FirmwareVersion = FirmwareVersion.eFirmwareV4;
                }
                catch (Exception)
                {
                    // Leave default to be eFirmwareV3_7;
                }
            }
        }

		/// <summary>
		/// Loads the points data.
		/// </summary>
		/// <param name="a_worker">a_worker.</param>
		/// <param name="a_evtArgs">a_evt arguments.</param>
		/// <returns></returns>
        public override TStatus LoadPointsData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // Cancellation is checked only once, before any loading starts. a_evtArgs must be
            // non-null whenever a worker is supplied, because Cancel is set on it.
            if (a_worker != null)
            {
                if (a_worker.CancellationPending)
                {
                    a_evtArgs.Cancel = true;
                    return TStatus.eResourceNotAvailable;
                }
            }

            // Software points load through the base first. Progress 25 is reported before the
            // status is checked, so it is also reported when the base load fails.
            TStatus status = base.LoadPointsData(a_worker, a_evtArgs);

            if (a_worker != null)
                a_worker.ReportProgress(25, TPointUtilities.GetResourceString("s100117"));

            if (status != TStatus.eOk)
                return status;

            // Hardware points load only after the base step succeeded. Its status becomes the
            // method's result.
            status = HardwarePointsImpl.LoadAllHwPoints();
            if (a_worker != null)
                a_worker.ReportProgress(50, TPointUtilities.GetResourceString("s100118"));

            // The IMC device list is refreshed even when the hardware load failed, and its own
            // outcome does not affect the returned status.
            AppConfig.IMCDeviceConfig.GetIMCDevicesListFromDevice();

            return status;
        }


        /// <summary>
        /// Loads the points light.
        /// </summary>
        /// <param name="a_worker">a_worker.</param>
        /// <param name="a_evtArgs">a_evt arguments.</param>
        /// <returns></returns>
        public override TStatus LoadPointsLight(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // Can only raise FirmwareVersion from eFirmwareV3_7 to eFirmwareV4, and only after a
            // successful base load whose worker argument is a TPointType.
            TStatus a_status = base.LoadPointsLight(a_worker, a_evtArgs);
            if (a_status.Equals(TStatus.eOk))
            {
                if (this.FirmwareVersion.Equals(FirmwareVersion.eFirmwareV3_7))
                {
                    if (a_evtArgs.Argument is TPointType)
                    {
                        TPointType searchType = (TPointType)a_evtArgs.Argument;
                        // For an analog output search, any used reference string containing
                        // "/hardware/outSelect" counts as V4 evidence.
                        if (searchType.Equals(TPointType.eAnalog_Output))
                        {
                            foreach (var item in GetUsedReference())
                            {
                                // GetUsedReference returns an untyped ArrayList, so each item is
                                // type-checked before its text is searched.
                                if (item is string && item.ToString().Contains("/hardware/outSelect"))
                                {
                                    this.FirmwareVersion = FirmwareVersion.eFirmwareV4;
                                    break;
                                }
                            }
                        }
                        else if (searchType.Equals(TPointType.eMulti_State_Output))
                        {
                            // More than 16 multi-state outputs means V4. Example: 17 promotes the
                            // version, 16 does not.
                            if (PointsLight.GetCountByPointType(TPointType.eMulti_State_Output) > 16)
                                this.FirmwareVersion = FirmwareVersion.eFirmwareV4;
                        }
                    }
                }
            }

            return a_status;
        }

		/// <summary>
		/// Saves the points.
		/// </summary>
		/// <param name="a_saveToFile">if set to <c>true</c> [a_save to file].</param>
		/// <returns></returns>
        public override TStatus SavePoints(bool a_saveToFile)
        {
            // The hardware point save is skipped when the base save fails, and the base status is
            // returned unchanged in that case.
            TStatus status = base.SavePoints(a_saveToFile);

            if (status != TStatus.eOk)
                return status;
            status = HardwarePointsImpl.SaveHwPoints(a_saveToFile);
         
            return status;
        }

		/// <summary>
		/// Adds the back reverted point.
		/// </summary>
		/// <param name="pointUri">The point URI.</param>
		/// <param name="a_RevertedPoint">a_ reverted point.</param>
        protected override void AddBackRevertedPoint(string pointUri, IPointBase a_RevertedPoint)
        {
            // Restores the mapping from pointUri to the reverted point's reference. An existing
            // key is overwritten even with an empty reference, while a new key is added only when
            // the reference is non-empty.
            if (Points.UsedHwPtList.ContainsKey(pointUri))
            {
                Points.UsedHwPtList[pointUri] = a_RevertedPoint.PointStatusInfo.ReferenceUri;
            }
            else
            {
                if (!string.IsNullOrEmpty(a_RevertedPoint.PointStatusInfo.ReferenceUri))
                {
                    Points.UsedHwPtList.Add(pointUri, a_RevertedPoint.PointStatusInfo.ReferenceUri);
                }
            }
        }

        /// <summary>
        /// Used to Maintain Unused Hardware Points in Device Level.
        /// </summary>
        /// <param name="a_ReferencingPoint">The referencing point.</param>
		public override void PreUpdateReference( IPointBaseLight a_ReferencingPoint)
        {
            // Runs before a point's reference changes. It drops the point's own entry, then checks
            // whether any other point still maps to the same hardware asset. If none does, it
            // frees that hardware point and any sub-output entries that belong to it.
            IHwPoints hwPoints = HardwarePoints;

            bool isPointUsed = false;

            // Removing the entry first means that the point itself can never count as a remaining
            // user of its old hardware.
            if (hwPoints.UsedHwPtList.ContainsKey(a_ReferencingPoint.PointUri))
               hwPoints.UsedHwPtList.Remove(a_ReferencingPoint.PointUri);

            if (!string.IsNullOrEmpty(a_ReferencingPoint.ReferenceUri))
            {              
                // The asset path is the resolved reference with "/evox" removed. The match below
                // is a substring test, so any entry whose value contains this path keeps the
                // hardware marked as used.
                string strAsset = (TPointUtilities.GetActualRefUri((a_ReferencingPoint.ReferenceUri))).Replace("/evox", string.Empty);

                foreach(KeyValuePair<string, string> item in hwPoints.UsedHwPtList)
                {
                    if(item.Key != a_ReferencingPoint.PointUri && item.Value.Contains(strAsset))
                    {
                        isPointUsed = true;
                        break;
                    }
                }
            }

            // A point with an empty reference skips the search above, so it always reaches this
            // cleanup with that empty reference.
            if (!isPointUsed)
            {
                // The hardware point is removed from HwPointList only when a lookup finds it and
                // the list holds it.
                IHardwarePointBase hwPoint = hwPoints.GetHwPoint(a_ReferencingPoint.ReferenceUri);

                if (hwPoint != null && hwPoints.HwPointList.Contains(hwPoint))
                    hwPoints.HwPointList.Remove(hwPoint);

               string terminationType = THwIOTypes.GetHwTerminationType(a_ReferencingPoint.ReferenceUri);
             
                // A MODTRI binary output also owns the incTriac and decTriac sub-URIs. Each is
                // formed as the resolved reference plus the name plus "/", and its used entry is
                // dropped if present.
                if (a_ReferencingPoint.PointType == TPointType.eBinary_Output && terminationType == "MODTRI")
                {
                    string refUri = TPointUtilities.GetActualRefUri((a_ReferencingPoint.ReferenceUri));
                    string incTRIACUri = string.Format("{0}{1}/", refUri, "incTriac");

                    if (hwPoints.UsedHwPtList.ContainsKey(incTRIACUri))
                    {
                        hwPoints.UsedHwPtList.Remove(incTRIACUri);
                    }

                    string decTRIACUri = string.Format("{0}{1}/", refUri, "decTriac");

                    if (hwPoints.UsedHwPtList.ContainsKey(decTRIACUri))
                    {
                        hwPoints.UsedHwPtList.Remove(decTRIACUri);
                    }
                } 
                else if (a_ReferencingPoint.PointType == TPointType.eMulti_State_Output && terminationType == "OUTSELECT")
                {
                    string refUri = TPointUtilities.GetActualRefUri((a_ReferencingPoint.ReferenceUri));
                    // An OUTSELECT multi-state output owns warmupOutputs/1/ to /9/ and
                    // stateOutputs/w/s/ for w and s from 1 to 9. That gives 9 + 81 = 90 candidate
                    // keys to remove.
                    for (int warmupIndex = 1; warmupIndex <= 9; warmupIndex++)
                    {
                        string warmupOutUri = string.Format("{0}warmupOutputs/{1}/", refUri, warmupIndex);

                        if (hwPoints.UsedHwPtList.ContainsKey(warmupOutUri))
                            hwPoints.UsedHwPtList.Remove(warmupOutUri);

                        for (int stateIndex = 1; stateIndex <= 9; stateIndex++)
                        {
                            string stateOutUri = string.Format("{0}stateOutputs/{1}/{2}/", refUri, warmupIndex, stateIndex);

                            if (hwPoints.UsedHwPtList.ContainsKey(stateOutUri))
                                hwPoints.UsedHwPtList.Remove(stateOutUri);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Used to Maintain Unused Hardware Points in Device Level.
        /// </summary>
        /// <param name="a_PointUri"></param>
        /// <param name="a_ReferenceUri"></param>
        public override void PostUpdateReference(string a_PointUri, string a_ReferenceUri)
        {
            // Runs after a reference change and settles the pointUri entry. An existing key with a
            // non-empty reference is overwritten, an existing key with an empty reference is
            // removed, a missing key with a non-empty reference is added, and a missing key with
            // an empty reference is left alone.
            Dictionary<string, string> UsedHwPtList = HardwarePoints.UsedHwPtList;
            if (UsedHwPtList.ContainsKey(a_PointUri))
            {
                if (!string.IsNullOrEmpty(a_ReferenceUri))
                    UsedHwPtList[a_PointUri] = a_ReferenceUri;
                else
                    UsedHwPtList.Remove(a_PointUri);
            }
            else
            {
                if (!string.IsNullOrEmpty(a_ReferenceUri))
                    UsedHwPtList.Add(a_PointUri, a_ReferenceUri);
            }
        }

		/// <summary>
		/// Gets the used reference.
		/// </summary>
		/// <returns></returns>
        public override ArrayList GetUsedReference()
        {
            // LoadPointsLight scans this list for outSelect references when it decides whether to
            // promote the firmware version.
            return HardwarePointsImpl.UsedHardwarePoints;
        }

		/// <summary>
		/// Gets the used hardware points.
		/// </summary>
		/// <returns></returns>
        public override ArrayList GetUsedHardwarePoints()
        {
            // The used hardware points are read through AppConfig rather than from the local
            // hardware point cache.
            return AppConfig.GetUsedHardwarePointsFromDevice();
        }

		/// <summary>
		/// Gets the used hw point list.
		/// </summary>
		/// <returns></returns>
        public override Dictionary<string, string> GetUsedHwPtList()
        {
            return HardwarePoints.UsedHwPtList;
        }

		/// <summary>
		/// Gets the hw point.
		/// </summary>
		/// <param name="a_referenceUri">The a_reference URI.</param>
		/// <returns></returns>
        public override IHardwarePointBase GetHwPoint(string a_referenceUri, TPointType a_pointType = TPointType.eUnknown)
        {
            // Delegates directly. The point type defaults to eUnknown when the caller gives none.
            return HardwarePoints.GetHwPoint(a_referenceUri, a_pointType);
        }

		/// <summary>
		/// Gets the hw point.
		/// </summary>
		/// <param name="a_point">The a_point.</param>
		/// <returns></returns>
        public override IHardwarePointBase GetHwPoint(IPointBase a_point)
        {
           // When the point carries a non-empty reference, the lookup uses that reference and its
           // point type; otherwise the base lookup decides. a_point itself must not be null.
           IHardwarePointBase hwPoint;
            IPointBaseLight pointStatusInfo = a_point.PointStatusInfo;
            if (pointStatusInfo != null && !String.IsNullOrEmpty(pointStatusInfo.ReferenceUri))
            {
                hwPoint = HardwarePoints.GetHwPoint(pointStatusInfo.ReferenceUri, pointStatusInfo.PointType);
            }
            else
            {
                hwPoint = base.GetHwPoint(a_point);
            }

            return hwPoint;
        }

		#endregion

		#region Methods
		/// <summary>
		/// Gets the supported multi state input hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void GetSupportedMultiStateInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            // Each supported-types method appends to the caller's collection without clearing it
            // or checking for duplicates, so calling one twice on the same list repeats its
            // entries.
            a_SupportedPoints.Add(THwPointTypes.eAnalogInput);
            a_SupportedPoints.Add(THwPointTypes.eAnalogOutput);
            a_SupportedPoints.Add(THwPointTypes.eBinaryOutput);
            a_SupportedPoints.Add(THwPointTypes.eUniversalInput);
            a_SupportedPoints.Add(THwPointTypes.ePressure);
            a_SupportedPoints.Add(THwPointTypes.eModTriac);
        }

		/// <summary>
		/// Gets the supported multi state output hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void GetSupportedMultiStateOututHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            // Analog output is always offered.
            a_SupportedPoints.Add(THwPointTypes.eAnalogOutput);

            // Output select is always offered on serial connections. On other connections it is
            // offered only when the product version converts to a decimal whose integer part is 4
            // or more. Example: "4.2" becomes 4 and is accepted, while "3.9" becomes 3 and is not.
            // Text that is not numeric makes Convert.ToDecimal throw.
            if (ConnectionInfo.ConnectionType.Equals(ConnectionType.eSerial))
            {
                a_SupportedPoints.Add(THwPointTypes.eOutputSelect);
            }
            else
            {
                if ((int)Convert.ToDecimal((About.ProductVersion.Value).ToString(), CultureInfo.InvariantCulture) >= 4)
                {
                    a_SupportedPoints.Add(THwPointTypes.eOutputSelect);
                }
            }
        }

		/// <summary>
		/// Gets the supported binary input hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void GetSupportedBinaryInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.eBinaryInput);
            a_SupportedPoints.Add(THwPointTypes.eBinaryOutput);
            a_SupportedPoints.Add(THwPointTypes.eUniversalInput);
        }

		/// <summary>
		/// Gets the supported binary output hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void GetSupportedBinaryOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.eBinaryOutput);
        }

		/// <summary>
		/// Gets the supported analog output hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void GetSupportedAnalogOutputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.eAnalogOutput);
            a_SupportedPoints.Add(THwPointTypes.eModTriac);
        }

		/// <summary>
		/// Gets the supported bohw feedback points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        public override void GetSupportedBOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.eBinaryInput);
            a_SupportedPoints.Add(THwPointTypes.eUniversalInput);
        }

		/// <summary>
		/// Gets the supported mohw feedback points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        public override void GetSupportedMOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            a_SupportedPoints.Add(THwPointTypes.eAnalogInput);
        }

		/// <summary>
		/// Adds the supported analog input hw points.
		/// </summary>
		/// <param name="a_SupportedPoints">The a_ supported points.</param>
        protected override void AddSupportedAnalogInputHwPoints(ICollection<THwPointTypes> a_SupportedPoints)
        {
            // Holds the same six types as the multi-state input list, in a different order.
            a_SupportedPoints.Add(THwPointTypes.eAnalogInput);
            a_SupportedPoints.Add(THwPointTypes.eAnalogOutput);
            a_SupportedPoints.Add(THwPointTypes.eBinaryOutput);
            a_SupportedPoints.Add(THwPointTypes.eModTriac);
            a_SupportedPoints.Add(THwPointTypes.eUniversalInput);
            a_SupportedPoints.Add(THwPointTypes.ePressure);
        }

		/// <summary>
		/// Configurations the changed.
		/// </summary>
        public override void ConfigurationChanged()
        {
            // Order matters here: the base handler runs first, then units are reinitialized and
            // the device is refreshed. Only after that are the hardware points dropped and the
            // measured airflow values reset to 0.
            base.ConfigurationChanged();

            TUnitsHelper.Initialize(this);

            Refresh();

            HardwarePointsImpl = null;
            MeasuredMaximumAirFlow = 0;
            MeasuredMinimumAirFlow = 0;
        }

        public override TStatus ClearSoftwarePointsData()
        {
            // Software point data and the point cache are cleared before the user-created points
            // are refreshed. The light data is cleared whatever the refresh returns, and the
            // method returns the refresh status.
            AppConfig.SWPointData.ClearContents();
            PointsImpl.Clear();

            TStatus status = AppConfig.RefreshUserCreatedPts();
 
            PointsLight.ClearSoftwarePointLightData();

            return status;
        }

		/// <summary>
		/// Checks the UC 400 unit configuration.
		/// </summary>
		/// <returns></returns>
        private bool CheckUC400UnitConfiguration()
        {
            // A cached true short-circuits every check. Only the network branch that finds at
            // least one point sets this cache.
            if (this.m_isUC400UnitConfigurationSaved)
                return this.m_isUC400UnitConfigurationSaved;

            // Starts at true, so a network device whose product name is not in the list below
            // counts as configured.
            bool isUnitConfigurationSaved = true;
     
            // A serial or File connection is configured exactly when a file name is set. This
            // result is never cached.
            if (ConnectionInfo.ConnectionType == ConnectionType.eSerial || ConnectionInfo.ConnectionType == ConnectionType.File)
            {
                // A serial or offline device counts as configured only if a file name is set.
                isUnitConfigurationSaved = !string.IsNullOrEmpty(ConnectionInfo.FileName);
            }
            else if (string.CompareOrdinal((About.ProductName.Value).ToString(), "UC400") == 0 ||
                     string.CompareOrdinal((About.ProductName.Value).ToString(), "BCI-I") == 0 ||
                     string.CompareOrdinal((About.ProductName.Value).ToString(), "BCI-C") == 0 ||
                     string.CompareOrdinal((About.ProductName.Value).ToString(), "BCI-R") == 0)
            {
                // For the listed product names, an empty device counts as configured only when
                // TTUConfiguration.DeviceUnit has a value. A device with points counts as
                // configured, and that result is cached.
                if (!AppConfig.IsAlteastSinglePointExistInDevice())
                {
                    if (!TTUConfiguration.DeviceUnit.HasValue)
                        isUnitConfigurationSaved = false;
                }
                else
                {
                    this.m_isUC400UnitConfigurationSaved = true;
                }
            }

            return isUnitConfigurationSaved;
        }

        protected internal override string GetBOTerminationType(int a_pointIndex)
        {
            // Index 0 to 3 maps to "Relay" and 4 or above to "triac". Example: index 3 gives
            // "Relay" and index 4 gives "triac".
            if (a_pointIndex > 3)
                return "triac";
            else
                return "Relay";
        }

		/// <summary>
		/// Gets the imc communication status.
		/// </summary>
		/// <returns></returns>
        public string GetIMCCommunicationStatus()
        {
            // Returns "Error" when IMC is unsupported or discovery fails, and "No XMs Configured"
            // when discovery finds no devices.
            string connectionInfo = "Error";
            OPSupport.App.AppIMCDeviceConfig imcDeviceConfig = AppConfig.IMCDeviceConfig;

            if (!this.IsControllerSupportIMC)
                return connectionInfo;

            if (imcDeviceConfig.GetIMCDiscoveredDevicesListFromDevice() == TStatus.eOk)
            {
                connectionInfo = "No XMs Configured";

                if (imcDeviceConfig.IMCDiscoveredDeviceList.ConstituantSmartValueKeys.Count > 0)
                {
                    connectionInfo = "Error";
                    // Each recognised status overwrites the result, so the last recognised device
                    // in list order decides it. Example: [ok, commloss] gives "Comm Down", while
                    // [commloss, ok] gives "Comm Up". Unrecognised statuses keep the previous
                    // value.
                    foreach (TObjectModel.TObjectMgr.TSmartValue value in imcDeviceConfig.IMCDiscoveredDeviceList)
                    {
                        string IMCStatus = (value.ConstituantSmartValues["status"].GetValue()).ToString();
                        if (IMCStatus.ToLower().Equals("commloss"))
                        {
                            connectionInfo = "Comm Down";
                        }
                        else if (IMCStatus.ToLower().Equals("extradevice"))
                        {
                            connectionInfo = "Comm Up";
                        }
                        else if (IMCStatus.ToLower().Equals("ok"))
                        {
                            connectionInfo = "Comm Up";
                        }
                    }
                }
            }

            return connectionInfo;
        }

		/// <summary>
		/// Determines whether [is va v_ app].
		/// </summary>
		/// <returns><c>true</c> if [is va v_ app]; otherwise, <c>false</c>.</returns>
        public override bool IsVAVApp()
        {
            // True only when an equipment role exists and its type contains "VAV/" with that exact
            // case.
            if (null == EquipmentRole || !EquipmentRole.EquipmentType.Contains("VAV/"))
                return false;

            return true;
        }

        public override string GetLocationForFileTransfer(string fileNameWithExtension)
        {
            string locationForFileTransfer;
            // The extension is matched exactly, dot included and case-sensitive. Example: ".bin"
            // maps to app, while ".BIN", an unknown extension or no extension maps to cfg.
            switch (Path.GetExtension(fileNameWithExtension))
            {
                case FILE_EXTENSION:
                    locationForFileTransfer = "app";
                    break;
                case ".bc":
                    locationForFileTransfer = "tgp";
                    break;
                case ".zip":
                    locationForFileTransfer = "zip";
                    break;
                default:
                    locationForFileTransfer = "cfg";
                    break;
            }
            return locationForFileTransfer;
        }

        public override string getDefaultFirmwareLocation()
        {
            // Appends a subfolder chosen by exact DeviceName match. Any other name keeps the base
            // path unchanged.
            string defaultFirmwarePathLocation = base.getDefaultFirmwareLocation();

            if (this.DeviceName.Equals("UC400"))
            {
                defaultFirmwarePathLocation += @"\UC400";
            }
            else if (this.DeviceName.Equals("BCI-E"))
            {
                defaultFirmwarePathLocation += @"\BCI-E";
            }
            else if (this.DeviceName.Equals("BCI-C"))
            {
                defaultFirmwarePathLocation += @"\BCI-C";
            }
            else if (this.DeviceName.Equals("BCI-R"))
            {
                defaultFirmwarePathLocation += @"\BCI-R";
            }

            return defaultFirmwarePathLocation;
        }


        

        /// <summary>
        /// Names starting with "XM" in any case are always valid, and Rev_X or Rev_Y hardware
        /// accepts any file. Rev_Z needs a product description prefix and, when present, a large
        /// enough version. Any other hardware version returns false with error eNone.
        /// </summary>
        public override bool IsValidFirmwareForDevice(string a_FileName, out ValidationError a_ValidationError)
        {
            bool isValidFirmwareForDevice = false;
            a_ValidationError = ValidationError.eNone;

            string file = Path.GetFileNameWithoutExtension(a_FileName);

            if (file.ToUpper().StartsWith("XM"))
                isValidFirmwareForDevice = true;
            else if (this.HardwareVersion.Equals(HardwareVersion.Rev_X) || 
                     this.HardwareVersion.Equals(HardwareVersion.Rev_Y))
                isValidFirmwareForDevice = true;
            else if(this.HardwareVersion.Equals(HardwareVersion.Rev_Z))
            {         
                // This is only a starting value; it is read only after a description prefix has
                // matched and replaced it.
                UC400ProductType currentProduct = UC400ProductType.eUC400FP;

                foreach (UC400ProductType enuProductType in Enum.GetValues(typeof(UC400ProductType)))
                {
                    string currentProductString = Utilities_Reflection.GetDescription(enuProductType);
                    // The prefix test is case-sensitive, and the first enum member whose
                    // description starts the file name wins.
                    if (file.StartsWith(currentProductString))
                    {
                        currentProduct = enuProductType;

                        isValidFirmwareForDevice = true;
                        break;
                    }
                }

                if (!isValidFirmwareForDevice)          
                    a_ValidationError = ValidationError.eFileNotFromValidProduct;
                else
                {
                    // A Rev_Z file with a product prefix but no "-v" is accepted without a version
                    // check.
                    if (file.ToLower().Contains("-v"))
                    {
                        // The major version is the text after the last "-v" up to its first dot.
                        // Example: "name-v4.02.001" gives "4.02.001" and then major 4. Text after
                        // "-v" that is not a number makes int.Parse throw out of the method.
                        int fileMajorVersion = int.Parse(file.ToLower().Substring(file.ToLower().LastIndexOf("-v") + 2).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0]);

                        // eUC400EP and eUC400FP need a major version of 4 or more, the BCI types
                        // need 2 or more, and any other product is rejected with
                        // eUnsupportedFileVersion.
                        switch (currentProduct)
                        {
                            case UC400ProductType.eUC400EP:
                            case UC400ProductType.eUC400FP:
                                isValidFirmwareForDevice = (fileMajorVersion >= 4);
                                break;
                            case UC400ProductType.eBCIR:
                            case UC400ProductType.eBCIE:
                            case UC400ProductType.eBCIC:
                                isValidFirmwareForDevice = (fileMajorVersion >= 2);
                                break;
                            default:
                                isValidFirmwareForDevice = false;
                                break;
                        }

                        a_ValidationError = isValidFirmwareForDevice ? ValidationError.eNone : ValidationError.eUnsupportedFileVersion;
                    }
                }

            }
         
            return isValidFirmwareForDevice;
        }

        public override bool IsFileValidForTransfer(string a_FileName)
        {
            // A null or empty name, or a file that does not exist, throws instead of returning
            // false.
            if (string.IsNullOrEmpty(a_FileName))
                throw new ArgumentNullException("a_FileName");

            if (!File.Exists(a_FileName))
                throw new FileNotFoundException("File not found.", a_FileName);
            
            bool isValidTransfer = false;
            // Example: "Backup.ZIP" becomes "zip", which has a validator and is therefore scanned.
            // A ".hex" file has a null validator and passes on extension alone, and any extension
            // not in the table returns false.
            string fileExtension = GetBareExtension(Path.GetExtension(a_FileName));

            if (m_FileTransferValidators.ContainsKey(fileExtension))
            {
                FileTransferValidator validator = m_FileTransferValidators[fileExtension];

                isValidTransfer = (validator == null || validator(a_FileName));
            }

            return isValidTransfer;

        }

        /// <summary>method for validating file that needs content scan</summary>
        /// <param name="a_FileName">The zip file fully qualified path.</param>
        /// <returns>true if the file passes a validity check</returns>
        private static bool IsZipfileValidForTransfer(string a_FileName)
        {
            // Extracts the archive into a temp folder named after the file and deletes any stale
            // folder of that name first. The archive passes only if cfg.bak, data.bak and tgp.bak
            // all exist; each check runs only while the earlier ones passed.
            bool isValidZipForTransfer = false;

            string tempExtracted = string.Format(@"{0}\{1}\", Path.GetTempPath(), Path.GetFileNameWithoutExtension(a_FileName));

            try
            {
                if (Directory.Exists(tempExtracted))
                {
                    ShrdFileUtil.deleteFolder(tempExtracted);
                }

                ShrdFileUtil.UnZip(a_FileName, tempExtracted);

               isValidZipForTransfer = File.Exists(string.Format(@"{0}{1}", tempExtracted, "cfg.bak"));

                if (isValidZipForTransfer)
                {
                    isValidZipForTransfer = File.Exists(string.Format(@"{0}{1}", tempExtracted, "data.bak"));
                }

                if (isValidZipForTransfer)
                {
                    isValidZipForTransfer = File.Exists(string.Format(@"{0}{1}", tempExtracted, "tgp.bak"));
                }

                // For names containing "wci" in any case, the result is replaced by whether any
                // one of the three BIN files exists, whatever the backup file checks found.
                if (Path.GetFileNameWithoutExtension(a_FileName).ToLower().Contains("wci"))
                {
                    isValidZipForTransfer = File.Exists(string.Format(@"{0}{1}", tempExtracted, "FREESTAR.BIN")) ||
                        File.Exists(string.Format(@"{0}{1}", tempExtracted, "FSPFLASH.BIN")) ||
                        File.Exists(string.Format(@"{0}{1}", tempExtracted, "ST9FLASH.BIN"));
                }
                
            }
            catch (Exception)
            {
            }
            finally
            {
                // The extracted folder is removed in finally on every outcome, and any exception
                // during extraction or checking leaves the result false.
                if (Directory.Exists(tempExtracted))
                {
                    ShrdFileUtil.deleteFolder(tempExtracted);
                }

            }
         
            return isValidZipForTransfer;
        }
       

        /// <summary>method for validating file that needs content scan</summary>
        /// <param name="a_FileName">The mod file fully qualified path.</param>
        /// <returns>true if the file passes a validity check</returns>
        private static bool IsModFileValidForTransfer(string a_FileName)
        {
            // Accepts every .mod file without scanning its contents.
            return true;
        }

        /// <summary>Used to validate the file extension to see if it is supported by this device.</summary>
        /// <param name="a_FileExtension">The file extension to test.</param>
        /// <returns>true if the file extension is supported.</returns>
        public override bool IsValidFileExtension(string a_FileExtension)
        {
            // The extension may be given with or without its leading dot and in any case. Example:
            // ".HEX" becomes "hex", which returns true.
            if (string.IsNullOrEmpty(a_FileExtension))
                throw new ArgumentNullException("a_FileExtension");

            return m_FileTransferValidators.ContainsKey(GetBareExtension(a_FileExtension));
        }


        private string GetBareExtension(string a_FileExtension)
        {
           // TrimStart removes every leading dot, so "..bin" also becomes "bin".
           return  a_FileExtension.TrimStart(m_DotCharSet).ToLower();
        }


        /// <summary>
        /// Substring tests run in a fixed order and the first match wins. A "/tgp/progs/" reference
        /// becomes a plain base point even if it also contains "ai" or "bo". A URI containing both
        /// "ai" and "bo" becomes an analog input, and "modTri" is tested before "bi" and "bo". All
        /// tests are case-sensitive.
        /// </summary>
        public override IHardwarePointBase CreatePointByRefUri(string a_referenceUri)
        {
            THardwarePointBase retVal;

            if (a_referenceUri.Contains("/tgp/progs/"))
            {
                retVal = new THardwarePointBase(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("ai"))
            {
                retVal = new TAnalogHwInputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("ao"))
            {
                retVal = new TAnalogHwOutputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("modTri"))
            {
                retVal = new TModTriacOutputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("bi"))
            {
                retVal = new TBinaryHwInputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("bo"))
            {
                retVal = new TBinaryHwOutputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("ui"))
            {
                retVal = new TUniversalHwInput(a_referenceUri, HardwarePointsImpl);
            }
            else if (a_referenceUri.Contains("press"))
            {
                retVal = new TPressureHwInputPoint(a_referenceUri, HardwarePointsImpl);
            }
            else
            {
                // A URI that matches none of the tests gets the plain base point type.
                retVal = new THardwarePointBase(a_referenceUri, HardwarePointsImpl);
            }

            return retVal;
        }


        /// <summary>
        /// A URI equal to this device's own URI string is accepted at once. Otherwise the
        /// discovered devices decide: not found gives eRouterXmNotFound, B3DX and XM have their own
        /// statuses, and every other type gives eOk. Without a discovery object the result is
        /// eRouterXmNotConfigured.
        /// </summary>
        public override RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI)
        {
            string TPAddress = null;

            TPAddress = ConnectionInfo.DeviceURI.ToString();

            if (a_DeviceURI == TPAddress)
            {
                return RemoteConnectionStatus.eOk;
            }
            else if (null != m_Discovery)
            {
                IDiscoveredDevice zone = m_Discovery.FindInDiscoveredDevices(a_DeviceURI);

                if (null == zone)
                {
                    return RemoteConnectionStatus.eRouterXmNotFound;
                }

                switch (zone.DeviceType)
                {
                    case DeviceType.eB3DX:
                        return RemoteConnectionStatus.eConfiguredB3dx;
                    case DeviceType.eXM:
                        return RemoteConnectionStatus.eRouterXmXm;
                    case DeviceType.eTD7:
                    case DeviceType.eUC400:
                        return RemoteConnectionStatus.eOk;
                    default:
                        return RemoteConnectionStatus.eOk;
                }
            }

            return RemoteConnectionStatus.eRouterXmNotConfigured;

        }

       

        /// <summary>
        /// Gets or sets the file config.
        /// </summary>
        /// <value>
        /// The file config.
        /// </value>
        public IFileConfig FileConfig { get { return m_FileConfig; } set { m_FileConfig = value; } }

        private void LoadFileConfiguration()
        {
        }

        private void LoadCustomKeys()
        {
        }

        protected override bool CheckVersionMatch(string  a_uc400VersionDetails)
        {
            bool isVersionMatched = false;

            try
            {
                int Major = 0;
                int Minor = 0;
                int Build = 0;

                string[] uc400Version = null;
                string[] connectedUCVersion = null;

                // The version text lies between the first 'v' and the first ".bin". Example:
                // "app_v6.10.0032.bin" gives "6.10.0032" and then Major 6, Minor 10, Build 32.
                // With no 'v', posStart is 0.
                int posStart = a_uc400VersionDetails.IndexOf(VERSION_CHAR) + 1;
                // Without ".bin", posEnd is -1 and Substring throws; the catch below then returns
                // false.
                int posEnd = a_uc400VersionDetails.IndexOf(FILE_EXTENSION);

                uc400Version = a_uc400VersionDetails.Substring(posStart, posEnd - posStart).Split(DOT_CHAR);

                int deviceMajor = 0;
                int deviceMinor = 0;
                int deviceBuild = 0;

                // The device's major and minor come from the version text and its build from the
                // separate build number, so a version "6.10" with build "32" gives 6, 10 and 32.
                // Parts that are not numeric stay 0.
                connectedUCVersion = ((About.ApplicationSoftware.Version.Value).ToString()).Split(DOT_CHAR);

                if (connectedUCVersion != null && connectedUCVersion.Length > 0)
                {
                    int.TryParse(connectedUCVersion[0], out deviceMajor);
                    if (connectedUCVersion.Length > 1)
                        int.TryParse(connectedUCVersion[1], out deviceMinor);
                }

                int.TryParse(((About.ApplicationSoftware.BuildNumber.Value).ToString()), out deviceBuild);

                if (uc400Version != null)
                {
                    int.TryParse(uc400Version[0], out Major);
                    // Three or more parts read as major.minor.build. Two parts read as major.build
                    // with Minor 0, for example "6.32" gives 6, 0 and 32. One part sets only
                    // Major.
                    if (uc400Version.Length > 2)
                    {
                        int.TryParse(uc400Version[1], out Minor);
                        int.TryParse(uc400Version[2], out Build);
                    }
                    else if (uc400Version.Length > 1)
                    {
                        Minor = 0;
                        int.TryParse(uc400Version[1], out Build);
                    }
                    isVersionMatched = CompareDeviceFileVersion(deviceMajor, deviceMinor, deviceBuild, Major, Minor, Build);
                }
            }
            catch (Exception)
            {
            }

            return isVersionMatched;
        }

        public override Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            // One entry joins version and build with a dot. Example: "6.10" with build "32" gives
            // "6.10.32".
            return new Dictionary<string, string>() {
             { "Application Code", (About.ApplicationSoftware.Version.Value).ToString() + "." + (About.ApplicationSoftware.BuildNumber.Value).ToString() }
            };
        }

        public override string LatestFirmwareFile
        {
            get
            {
                // The lookup result is cached after the first read. A null result is not cached,
                // so the lookup runs again on the next read.
                if (null == m_LatestFirmwareFile)
                {
                    FirmwareTargetType firmwareTargetType = GetFirmwareTargetType();
                    m_LatestFirmwareFile = ShrdFileUtil.GetLatestFirmwareFile(firmwareTargetType);
                }

                return m_LatestFirmwareFile;
            }
        }

        private FirmwareTargetType GetFirmwareTargetType()
        {
            // Only the three BCI product types map to a target; eUC400EP, eUC400FP and any other
            // value give eNone.
            FirmwareTargetType firmwareTargetType = FirmwareTargetType.eNone;
            switch (UC400ProductType)
            {
                case UC400ProductType.eBCIR:
                    firmwareTargetType = FirmwareTargetType.eBCIR;
                    break;
                case UC400ProductType.eBCIE:
                    firmwareTargetType = FirmwareTargetType.eBCIE;
                    break;
                case UC400ProductType.eBCIC:
                    firmwareTargetType = FirmwareTargetType.eBCIC;
                    break;
            }
            return firmwareTargetType;
        }
      
        #endregion
    }
}
