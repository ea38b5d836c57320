using System;
using System.Collections.Generic;
using OPSupport;
using OPSupport.App;
using Functions;
using TObjectModel.TObjectMgr;
using Melremex.TTU.TTUFramework;
using TDevice = Melremex.TTU.TTUFramework.TDevice;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// This is the WTU-specific abstract device for Commissioning Tool
    /// </summary>
    /// <remarks>
    /// 
    ///         <pre>
    ///         Invariants
    ///             The TWTUDevice will inherit the properties and methods from TTUFramework.TDevice class.
    ///             Any updates implementing or unique to WTU should be applied to this class.
    ///         </pre>
    /// </remarks>    
    /// 
    internal class TWTUDevice : TDevice
    {
        #region Constructors
        /// <summary>
        /// Parameterless construction performs no lobby or about read, so Initialize must be called
        /// before the device is used.
        /// </summary>
        internal TWTUDevice()
            : base()
        { 
        
        }

        /// <summary>
        /// This constructor is used for HTTP mode commissioning - web client, BACnet 
        /// </summary>
        /// <param name="a_connectionInfo">
        /// A HTTP IP Address used to connect to the WTU
        /// </param>
        public TWTUDevice(IConnectionInfo a_connectionInfo) 
        {
            //if connection Info is null or connection is not serial; then get the Lobby
            if (ConnectionInfo == null || !ConnectionInfo.ConnectionType.Equals(ConnectionType.Serial))
            {
                // Lobby and About are read from the device over the given address before
                // Initialize, because Initialize receives both and the version checks below read
                // About.SoftwareItems.
                Lobby = TLobby.ReadLobby(a_connectionInfo.Address);
                About = new TAbout(a_connectionInfo.Address);
                About.ReadLobbyAbout();

                Initialize(a_connectionInfo, About, Lobby);
            }
        }

        /// <summary>
        /// This constructor is used for Serial mode commissioning
        /// </summary>
        /// <param name="a_connectionInfo">
        /// HTTP IP Address used to connect to the WTU
        /// </param>
        /// <param name="a_about">
        /// An instance of the TAbout class
        /// </param>
        /// <param name="a_Lobby">
        /// An instance of the TLobby class
        /// </param>
        public TWTUDevice(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {//if connection Info is null or connection is not serial; then use the given Lobby
            // Same test as the HTTP constructor: it checks the property, not the argument, and
            // only when it passes are the supplied lobby and about stored and Initialize run.
            if (ConnectionInfo == null || !ConnectionInfo.ConnectionType.Equals(ConnectionType.Serial))
            {
                Lobby = a_Lobby;
                About = a_about;

                Initialize(a_connectionInfo, About, Lobby);
            }
        }
        #endregion

        #region public implemented members

        /// <summary>
        /// Initialize the WTU
        /// </summary>
        /// <param name="a_connectionInfo">
        /// IConnectionInfo interface that specifies the connection parameters
        /// used in connecting to WTU
        /// </param> 
        /// <param name="a_Lobby">
        /// An instance of the TObixLobby class
        /// </param>
        public override void Initialize(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            // An empty string is passed as the first base argument; the WTU adds nothing of its
            // own on top of the base setup.
            base.Initialize(string.Empty, a_connectionInfo, a_about ,a_Lobby);
        }

        public override DeviceType DeviceType
        {
            get { return DeviceType.Wtu; }
        }
        #endregion
        #region unique protected members
        private delegate bool FileTransferValidator(string a_FileName);

        /// <summary>
        /// Keys are bare, lower-case extensions without a leading dot, because IsValidFileExtension
        /// normalizes with GetBareExtension before the lookup.
        /// </summary>
        private static readonly IDictionary<string, FileTransferValidator> m_FileTransferValidators =
            new Dictionary<string, FileTransferValidator>
            {
                { "mod", IsModFileValidForTransfer },
            };

        private static readonly char[] m_DotCharSet = new char[] { '.' };
        #endregion

        #region unique public members
        public override bool IsValidFileExtension(string a_FileExtension)
        {
            var deviceName = DeviceName;
            // Null and empty extensions throw, never returning false, so callers must check before
            // asking.
            if (string.IsNullOrEmpty(a_FileExtension))
            {
                throw new ArgumentNullException("a_FileExtension");
            }
            // Only the extension is checked here; the validator stored against it is not called.
            // For example ".MOD" becomes "mod" and is found.
            return m_FileTransferValidators.ContainsKey(GetBareExtension(a_FileExtension));
        }

        private string GetBareExtension(string a_FileExtension)
        {
            // All leading dots are trimmed and the result is lower-cased, so "..Mod" and "mod"
            // give the same key.
            return a_FileExtension.TrimStart(m_DotCharSet).ToLower();
        }

        private static bool IsModFileValidForTransfer(string a_FileName)
        {
            return true;
        }

        /// <summary>
        /// Gets the default location for auto-detect/discovery
        /// </summary>
        /// <returns>The default location for auto-detect/discovery</returns>
        public override string getDefaultFirmwareLocation()
        {
            // The WTU default firmware folder is the base default with the "\TU Adapter" subfolder
            // appended.
            return base.getDefaultFirmwareLocation() + @"\TU Adapter";
        }

        protected override bool CheckVersionMatch(string a_wtuVersionDetails)
        {
            bool isMatch = false;
            int current_swMajorVersion = 0;
            int current_swMinorVersion = 0;
            int current_swBuildNumber = 0;
            int file_swMajorVersion = 0;
            int file_swMinorVersion = 0;
            int file_swBuildNumber = 0;
            string strToFind = string.Empty;
            string[] arrRet = null;
            string[] arrRetV = null;

            //FSP = firmware support package. Zigbee module
            if (a_wtuVersionDetails.ToUpper().Contains("ZBFLASH_"))
            {
                strToFind = "ZBFLASH_";
                // File name "ZBFLASH_1.2.34.BIN" becomes ["1","2","34"], compared against the "WTU
                // ZigBee app" version and build from About.
                arrRetV = a_wtuVersionDetails.ToUpper().Replace(strToFind, string.Empty).Replace(".BIN", string.Empty).Split(new char[] { '.' });
                arrRet = About.SoftwareItems["WTU ZigBee app"].Version.Value.ToString().Split(new char[] { '.' });
                if (arrRet != null && arrRet.Length > 1)
                {
                    // Only the first two version parts are read from the device; the build number
                    // comes separately from BuildNumber. Unparsable parts stay 0.
                    int.TryParse(arrRet[0], out current_swMajorVersion);
                    int.TryParse(arrRet[1], out current_swMinorVersion);
                }

                int.TryParse(About.SoftwareItems["WTU ZigBee app"].BuildNumber.Value.ToString(), out current_swBuildNumber);
            }
            else if (a_wtuVersionDetails.Contains("WTU_")) // Host software
            {
                strToFind = "WTU_";
                arrRetV = a_wtuVersionDetails.Replace(strToFind, string.Empty).Replace(".BIN", string.Empty).Split(new char[] { '.' });
                arrRet = About.SoftwareItems["WTU host app"].Version.Value.ToString().Split(new char[] { '.' });
                if (arrRet != null && arrRet.Length > 1)
                {
                    int.TryParse(arrRet[0], out current_swMajorVersion);
                    int.TryParse(arrRet[1], out current_swMinorVersion);
                }
                int.TryParse(About.SoftwareItems["WTU host app"].BuildNumber.Value.ToString(), out current_swBuildNumber);
            }

            // A file name must yield at least three dotted parts; otherwise, or when neither
            // prefix matches, the result is false.
            if (arrRetV != null && arrRetV.Length > 2)
            {
                int.TryParse(arrRetV[0], out file_swMajorVersion);
                int.TryParse(arrRetV[1], out file_swMinorVersion);
                int.TryParse(arrRetV[2], out file_swBuildNumber);
                isMatch = CompareDeviceFileVersion(current_swMajorVersion, current_swMinorVersion, current_swBuildNumber,
                                                   file_swMajorVersion, file_swMinorVersion, file_swBuildNumber);
            }
            return isMatch;
        }

        /// <summary>
        /// Returns Device's current firmware versions
        /// </summary>
        /// <returns>key value pair of file name indicator and its current firmware version</returns>
        public override Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            // Keys "Host" and "FSP" name the file indicators; each value is the About version
            // followed by "." and the build number, e.g. "1.2" and 34 give "1.2.34".
            return new Dictionary<string, string>()
                { 
                    { "Host" , About.SoftwareItems["WTU host app"].Version.Value.ToString() + "." + About.SoftwareItems["WTU host app"].BuildNumber.Value.ToString() },
                    { "FSP" , About.SoftwareItems["WTU ZigBee app"].Version.Value.ToString() + "." + About.SoftwareItems["WTU ZigBee app"].BuildNumber.Value.ToString() }                    
                };
        }
        #endregion
    }
}
