using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using OPSupport;
using OPSupport.App;
using static OPSupport.TAbout;
using Melremex.TTU.Data;
using Melremex.TTU.Data.Config;
using Melremex.TTU.TTUFramework.Interface;
using TOPBase;
using TOPKernel;
using Utilities = Functions.Utilities.Utilities_Files;
using IDevice = Melremex.TTU.Data.IDevice;


namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Uniquely defined operator display's firmware.  Used to test firmware and hardware compatibility.
    /// </summary>
    internal abstract class TOperatorDisplay : TDevice, IDevice, IFirmwareInfo, IOperatorDisplay
    {
        #region Member Variables

        private readonly TDevice m_CommProxy;
        private string m_ServerAddress;
        private TEvoxURI m_DeviceURI;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the about node contents.
        /// </summary>
        public abstract AboutOperatorDisplay AboutDisplay { get; }

        /// <summary>
        /// Gets the Path string for the operator display.
        /// </summary>
        protected abstract string PathURI { get; }
        #endregion

        #region Constructors

        /// <summary>
        /// Factory method to create the appropriate operator display device.
        /// </summary>
        /// <param name="about">The OperatorDisplay's about object.</param>
        /// <param name="commProxy">The connected device about object.</param>
        /// <returns>An instance of IOperatorDisplay.</returns>
        internal static IOperatorDisplay Create(AboutOperatorDisplay about, TDevice commProxy)
        {
            // Stays null when the contract is not the v2 display contract, when the proxy is
            // neither a TUC600Device nor a TUC800Device, or when a TUC800 display fails the checks
            // below, so callers must handle a null result.
            TOperatorDisplay displayInstance = null;
            // The contract string must match exactly, including the trailing slash; Equals here is
            // ordinal and case-sensitive.
            if (about.Metadata.Of.Equals("melremex:AboutOperatorDisplay_v2/"))
            {
                // The proxy's runtime type decides the model: a TUC600 always gets a TD7, and its
                // about fields are not checked.
                if (commProxy is TUC600Device)
                {
                    displayInstance = new TOperatorDisplay_TD7(about, commProxy);
                }
                else if (commProxy is TUC800Device)
                {
                    // A TUC800 display is modelled only when Type and Version are present and Type
                    // is exactly "Local".
                    if (about.Type.Value != null && about.Version.Value!= null && about.Type.Value.ToString().Equals("Local"))
                    {
                        // BuildNumber is not null-checked here, so a missing build number throws
                        // instead of returning null; any other prefix leaves the result null.
                        if (about.BuildNumber.Value.ToString().StartsWith("6200-0609-"))
                        {
                            displayInstance = new TOperatorDisplay_TD12(about, commProxy);
                        }
                    }
                }
            }
            return displayInstance;
        }

        /// <summary>
        /// Initializes a new instance of the TOperatorDisplay class.
        /// </summary>
        /// <param name="commProxy">the connected device</param>
        protected TOperatorDisplay(TDevice commProxy)
        {
            // The proxy is kept because communication, time and connection details are all
            // delegated to the parent device.
            m_CommProxy = commProxy;

            IsWTUSupported = false;

            // This reads AboutDisplay through a virtual call from the base constructor; in
            // TOperatorDisplay_v2 the about field is assigned only after this constructor returns,
            // so AboutDisplay is still null at this point.
            BacnetName = ((IOperatorDisplay)this).BacnetName;
            IConnectionInfo connInfo = commProxy.ConnectionInfo;
            // A new ConnectionInfo is built so the display can hold its own Address (set by
            // TOperatorDisplay_v2) without changing the parent's.
            ConnectionInfo = new ConnectionInfo(connInfo.ConnectionName, connInfo.ConnectionType, connInfo.Address);

            SessionDataLogger = null;
            Trends = null;
            TTUConfiguration = new TTUConfig(commProxy);
        }

        #endregion

        #region Interface: IOperatorDisplay

        /// <summary>
        /// Gets the BacnetName of the OperatorDisplay.
        /// </summary>
        /// <value>The BACnet name.</value>
        string IOperatorDisplay.BacnetName
        {
            get
            {
                return this.AboutDisplay.Type.Value as string;
            }
        }

        /// <summary>
        /// Gets the contract.
        /// </summary>
        /// <value>The contract.</value>
        public string Contract
        {
            get
            {
                return this.AboutDisplay.Metadata.Of;
            }
        }

        /// <summary>
        /// Determines whether [is file valid for transfer] [the specified a_ FileName].
        /// </summary>
        /// <param name="a_FileName">Name of the a_ file.</param>
        /// <returns>
        /// 	<c>true</c> if [is file valid for transfer] [the specified a_ FileName]; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsFileValidForTransfer(string a_FileName)
        {
            // Null and empty are both reported as ArgumentNullException.
            if (string.IsNullOrEmpty(a_FileName))
            {
                throw new ArgumentNullException("a_FileName");
            }

            if (!File.Exists(a_FileName))
            {
                throw new FileNotFoundException("File not found.", a_FileName);
            }

            // GetExtension keeps the dot, e.g. "C:\fw\disp.MOD" gives ".MOD"; the subclass
            // compares in lower case.
            return IsValidFileExtension(Path.GetExtension(Path.GetFileName(a_FileName)));
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string DeviceName
        {
            get
            {
                return BacnetName;
            }
        }

        /// <summary>
        /// Gets the hardware part num.
        /// </summary>
        /// <value>The hardware part num.</value>
        public string HardwarePartNum
        {
            get { return AboutDisplay.PartNumber.Value as string; }
        }

        #endregion

        #region Overrides of TDevice

        /// <summary>
        /// Gets a value indicating whether this device supports trend.
        /// </summary>
        /// <value><c>true</c> if this device supports trend; otherwise, <c>false</c>.</value>
        public override bool SupportsTrend
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether this instance has changes.
        /// Operator displays do not support dirty logic (aka HasChanges).
        /// </summary>
        public override bool HasChanges
        {
            get { return false; }

            set { }
        }

        /// <summary>
        /// Gets ModelName of this instance.
        /// </summary>
        public override string ModelName
        {
            // Any caller reading ModelName on a display gets an exception.
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the OperatorDisplays attached to this device.
        /// </summary>
        public override IList<IOperatorDisplay> OperatorDisplays
        {
            get { return null; }
        }

        /// <summary>
        /// Checks the device for communication.
        /// </summary>
        /// <param name="a_BgWorker">The a_ bg worker.</param>
        /// <param name="a_DoArgs">The a_ do args.</param>
        public override void CheckDeviceForCommunication(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            m_CommProxy.CheckDeviceForCommunication(a_BgWorker, a_DoArgs);
        }

        /// <summary>
        /// Refreshes the current instance.
        /// </summary>
        public override void Refresh()
        {
        }

        /// <summary>
        /// Refreshes the app config instance.
        /// </summary>
        /// <returns></returns>
        public override IAppPointConfig RefreshAppConfigInstance()
        {
            return null;
        }

        /// <summary>
        /// Gets the app config instance.
        /// </summary>
        /// <param name="a_refresh">if set to <c>true</c> [a_refresh].</param>
        /// <returns></returns>
        public override IAppPointConfig GetAppConfigInstance(bool a_refresh)
        {
            return null;
        }

        /// <summary>
        /// Gets the alarms.
        /// </summary>
        /// <param name="bw">The BW.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        public override AppAlarms GetAlarms(BackgroundWorker bw, DoWorkEventArgs e)
        {
            return null;
        }

        /// <summary>
        /// Creates an App Point Configuration (Currently used for App Interview).
        /// </summary>
        public override IAppPointConfig CreateAppPointConfig()
        {
            return null;
        }

        /// <summary>
        /// Creates an App Data Log (Currently used for Historical Data Export).
        /// </summary>
        public override AppDataLog CreateAppDataLog()
        {
            return null;
        }

        /// <summary>
        /// Gets the current time of the device in UTC.
        /// </summary>
        /// <returns>String</returns>
        public override string GetCurrentTime()
        {
            return m_CommProxy.GetCurrentTime();
        }

        #endregion

        #region IOperatorDisplay Members

        /// <summary>
        /// Gets or sets the Address.
        /// </summary>
        public string Address
        {
            get
            {
                return this.ServerAddress;
            }

            // Setters here and below ignore the value; all of these are derived from the parent or
            // from ServerAddress.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the ConnectionName.
        /// </summary>
        public string ConnectionName
        {
            get
            {
                return m_CommProxy.ConnectionInfo.ConnectionName;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the type of the connecstion for this device.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get
            {
                return m_CommProxy.ConnectionInfo.ConnectionType;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the name of the file
        /// </summary>
        public string FileName
        {
            get
            {
                return m_CommProxy.ConnectionInfo.FileName;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the TUniformResourceIdentifier of the operator display.
        /// </summary>
        public TEvoxURI DeviceURI
        {
            get
            {
                // Built once and cached, so later changes to ServerAddress parts are not
                // reflected.
                return m_DeviceURI ?? (m_DeviceURI = new TEvoxURI(ServerAddress));
            }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Gets the server address.
        /// </summary>
        private string ServerAddress
        {
            get
            {
                // Built lazily because PathURI comes from the about object, which subclasses
                // supply after construction; an empty result is rebuilt on every read.
                if (string.IsNullOrEmpty(m_ServerAddress))
                {
                    StringBuilder buffer = new StringBuilder();
                    // Order matters: parent device URI, then its display proxy URI, then the
                    // display's own path, joined without separators, so each part must carry its
                    // own slashes.
                    buffer.Append(m_CommProxy.ConnectionInfo.DeviceURI);
                    buffer.Append(m_CommProxy.OperatorDisplayProxyURI);

                    buffer.Append(this.PathURI);

                    m_ServerAddress = buffer.ToString();
                }
                return m_ServerAddress;
            }
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Method to verify the app file version against the device version. 
        /// </summary>
        /// <param name="a_odVersionDetails">File version details.</param>
        /// <returns> True if versions matched else False.</returns>
        protected override bool CheckVersionMatch(string a_odVersionDetails)
        {
            bool isVersionMatch = false;
            Int32 appMajorVersion = 0;
            Int32 appMinorVersion = 0;
            Int32 appBuildVersion = 0;
            Int32 fileMajorVersion = 0;
            Int32 fileMinorVersion = 0;
            Int32 fileBuildVersion = 0;
            string[] appVersion = null;
            string[] fileVersion = null;

            // Only the first two dot-separated parts of Version are used; a failed parse leaves
            // the value 0.
            appVersion = AboutDisplay.Version.Value.ToString().Split('.');
            if (appVersion != null && appVersion.Length > 1)
            {
                Int32.TryParse(appVersion[0], out appMajorVersion);
                Int32.TryParse(appVersion[1], out appMinorVersion);
            }

            // The build is the part after the last dash, so a dashed prefix such as "6200-0609-" is
            // skipped; a non-numeric build parses to 0.
            string buildNumber = AboutDisplay.BuildNumber.Value.ToString();
            Int32.TryParse(buildNumber.Substring(buildNumber.LastIndexOf('-') + 1), out appBuildVersion);

            fileVersion = a_odVersionDetails.Split('.');
            if (fileVersion != null)
            {
                // Three or more parts are read as major.minor.build, e.g. "2.1.45" gives 2, 1, 45;
                // extra parts are ignored.
                if (fileVersion.Length > 2)
                {
                    Int32.TryParse(fileVersion[0], out fileMajorVersion);
                    Int32.TryParse(fileVersion[1], out fileMinorVersion);
                    Int32.TryParse(fileVersion[2], out fileBuildVersion);
                }
                else if (fileVersion.Length > 1)
                {
                    // Two parts are read as major.build with minor 0, e.g. "2.45" gives 2, 0, 45.
                    fileMinorVersion = 0;
                    Int32.TryParse(fileVersion[0], out fileMajorVersion);
                    Int32.TryParse(fileVersion[1], out fileBuildVersion);
                }

                // A one-part string falls through with all file values at 0.
                isVersionMatch = Utilities.CompareDeviceFileVersion(appMajorVersion, appMinorVersion, appBuildVersion,
                                                                    fileMajorVersion, fileMinorVersion,
                                                                    fileBuildVersion);
            }
            return isVersionMatch;
        }


        /// <summary>
        /// Unpacks the latest firmware bundle and checks the version in its manifest file.
        /// </summary>
        /// <returns>
        /// Nullable True or False from the version check, False when no firmware bundle is set,
        /// Nullable Empty if the bundle or its manifest could not be read.
        /// </returns>
        public override Nullable<bool> HasLatestFirmware()
        {
            // Starts as false and holds the version comparison result after a completed check.
            Nullable<bool> resultNullable = false;
            const string tempFolder = "TU_Transfer_Files\\";
            string pathOutputFolder = null;
            string manifestFile = null;
            string nodeName = null;

            try
            {
                // Only bundles with a ".mod" ending, in any case, are unpacked; otherwise false is
                // returned without any file work.
                if (!string.IsNullOrEmpty(LatestFirmwareFile) && LatestFirmwareFile.ToLower().EndsWith(".mod"))
                {
                    pathOutputFolder = Path.GetTempPath() + tempFolder;

                    if (Utilities.folderExists(pathOutputFolder))
                    {
                        // The shared temp folder is cleared first so files from an earlier bundle
                        // cannot be read as this one's manifest.
                        Utilities.deleteFolder(pathOutputFolder);
                    }

                    Utilities.UnZip(LatestFirmwareFile, pathOutputFolder);

                    manifestFile = Utilities.streamReaderReadFromFile(pathOutputFolder + "manifest.xml");
                    XmlDocument doc = new XmlDocument();
                    // Clearing the resolver stops the manifest from loading external DTDs or
                    // entities.
                    doc.XmlResolver = null;
                    doc.LoadXml(manifestFile);

                    // Only Version elements directly under a Module child of the root are visited;
                    // none found still yields false.
                    foreach (XmlNode node in doc.DocumentElement.SelectNodes("Module/*[self::Version]"))
                    {
                        nodeName = node.Name;
                        switch (nodeName)
                        {
                            case "Version":
                                //Check the version against the device.
                                resultNullable = CheckVersionMatch(node.InnerXml);
                                break;
                        }
                    }
                }
            }
            catch (XmlException)
            {
                resultNullable = null;
            }
            catch (System.IO.IOException)
            {
                resultNullable = null;
            }
            catch (Exception)
            {
                // Any failure while unpacking or reading, not only XML or IO errors, yields null.
                resultNullable = null;
            }
            return resultNullable;
        }

        /// <summary>
        /// This function Creates the dictionary containing connected device name and its version.
        /// </summary>
        /// <returns>a dictionary containing device name and corresponding firmware versions.</returns>
        public override Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            // The key keeps its trailing space; the value is Version, a dot, then BuildNumber,
            // e.g. "2.1" and "45" give "2.1.45".
            return new Dictionary<string, string> { { "Operator Display ", AboutDisplay.Version.Value.ToString() + "." + AboutDisplay.BuildNumber.Value.ToString() } };
        }

        #endregion
        #region Interface IDevice
        /// <summary>
        /// Explicit interface members forward to the inherited TDevice members so either view
        /// shares one state.
        /// </summary>
        double IDevice.FileTransferProgress
        {
            get { return FileTransferProgress; }
            set { FileTransferProgress = value; }
        }

        double IDevice.BackupProgress
        {
            get { return BackupProgress; }
            set { BackupProgress = value; }
        }

        string IDevice.FileTransferStatusText
        {
            get { return FileTransferStatusText; }
            set { FileTransferStatusText = value; }
        }

        event EventHandler IDevice.FileTransferProgressChanged
        {
            add { FileTransferProgressChanged += value; }
            remove { FileTransferProgressChanged -= value; }
        }

        event EventHandler IDevice.BackupProgressChanged
        {
            add { BackupProgressChanged += value; }
            remove { BackupProgressChanged -= value; }
        }

        /// <summary>
        /// Applications that are going to execute TGP2Programs will subscribe to this event so they can respond to Status Changed events.
        /// </summary>
        /// <param name="a_TGP2ProgramName">name of the program whos state is changing</param>
        /// <param name="a_programState">the new state of the program</param>
        void IDevice.TGP2Program_StatusChanged(string a_TGP2ProgramName, TGP2ProgramState a_programState)
        {
            base.TGP2Program_StatusChanged(a_TGP2ProgramName, a_programState);
        }

        event TGP2ProgramStatus IDevice.TGP2ProgramStatusChanged
        {
            add { base.TGP2ProgramStatusChanged += value; }
            remove { base.TGP2ProgramStatusChanged -= value; }
        }
        #endregion
    }
}
