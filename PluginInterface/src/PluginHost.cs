/*
 * Holds the host-side state that plugins read: operating mode, active device, connection details,
 * language, refresh and archive settings, license and UI messages. Plugins reach it through
 * IPluginHost, and the shell writes it through the IHostConfiguration setters. Both interfaces are
 * implemented explicitly, so those members are reachable only through an interface reference.
 * PrepareConnection builds the facility and connection records from the chosen connection type.
 * Plugin checks such as IsActive and IsLoadable read the active device set through NewActiveDevice
 * or MakeActiveDeviceCopy.
 */
using System;
using System.IO;
using System.Globalization;
using System.Resources; // This code file & Plugins
using System.Windows.Forms;  // This code file and Plugins
using Melremex.TTU.Data;
using OPSupport;
using TObjectMgr = TObjectModel.TObjectMgr;
using IDevice = Melremex.TTU.Data.IDevice;

namespace PluginInterface
{
	public class PluginHost : IPluginHost, IHostConfiguration
	{
		/// <summary>
		/// Index 0 is the live mode and index 1 is offline. ModeLive, ModeOffline and the default
		/// of m_operationMode all read from here, and SetModeChoice accepts only these exact
		/// strings.
		/// </summary>
		static private readonly string[] m_mode_List = new string[] { "Live", "Offline" };

		private FacilityConnectInfo m_FacilityConnectInfo;
		const string TTUMAIN_PATH = "\\build_folder\\Tracer TU\\Program";
		private readonly ResourceManager m_stringRes = null;// String table resources
		private IConnectionInfo m_ConnectionInfo = null;
		private string m_connectFacilityName = "";
		private string m_LanguageChoice = "en";
		/// <summary>
		/// These defaults hold until the shell calls the matching setters. None of the setters
		/// checks ranges, so any int, including zero or a negative value, is stored as given.
		/// </summary>
		private int m_refreshRateChoice = 5;
		private int m_daysArchiveFilesExist = 90;
		private bool m_shallWePurgeOldArchiveFilesChoice = true;
		private bool m_disableNavigationButtonsAndMenusChoice = false;
		private bool m_melremexProgrammersFlagEnabled = false;// Programmer's flag for additional UI help
		private readonly string m_XmlEncryptionUserNameChoice = "YOUR_XML_ENCRYPTION_USERNAME";
		private readonly string m_XmlEncryptionPasswordChoice = "YOUR_XML_ENCRYPTION_PASSWORD";
		private string m_currentTUversion;
		// Controller Information Part 1
		private string m_operationMode = PluginHost.m_mode_List[0];

		// Controller Information Part 2
		private IDevice m_device;
		private DeviceObjectInfo m_activeObject;
		private HostMessagingStruct m_fsuHostMessage;
		private HostMessagingStruct m_pluginBootupMessage;
		private ColorPalletteStruct m_FsuColorPallette;

		// Active License
		private LicenseType m_activeLicense = LicenseType.ChillerBasic;

		private readonly System.Globalization.CultureInfo thisCulture = new System.Globalization.CultureInfo("en");

		public PluginHost()
		{
			// Builds a resource manager over resource files with the base name TTU_strings in the
			// I18N Resources folder under the startup directory.
			m_stringRes = ResourceManager.CreateFileBasedResourceManager("TTU_strings", Application.StartupPath + "\\I18N Resources", null);
		}


		public event EventHandler<UpgradeStateEventArgs> Upgrade_Started;
		void IPluginHost.RaiseUpgradeStarted(bool bFlag)
		{
			// Copying the delegate to a local before the null check means a handler removed on
			// another thread between the check and the call cannot cause a null invocation.
			EventHandler<UpgradeStateEventArgs> upgradeStartedEvent = Upgrade_Started;
			UpgradeStateEventArgs eventArgs = new UpgradeStateEventArgs(bFlag);
			if (upgradeStartedEvent != null) upgradeStartedEvent(this, eventArgs);
		}

		#region IPluginHost Members

		string IPluginHost.languageSelection { get { return m_LanguageChoice; } }
		int IPluginHost.refreshRateSelection { get { return m_refreshRateChoice; } }
		LicenseType IPluginHost.ActiveLicenseType { get { return m_activeLicense; } }
		string IPluginHost.ModeChoice { get { return m_operationMode; } }
		string IPluginHost.ModeLive { get { return m_mode_List[0]; } }
		string IPluginHost.ModeOffline { get { return m_mode_List[1]; } }
		HostMessagingStruct IPluginHost.hostMsg { get { return m_fsuHostMessage; } set { m_fsuHostMessage = value; } }
		HostMessagingStruct IPluginHost.bootupMsg { get { return m_pluginBootupMessage; } set { m_pluginBootupMessage = value; } }
		ColorPalletteStruct IPluginHost.ColorPallette { get { return m_FsuColorPallette; } }
		DeviceObjectInfo IPluginHost.ActiveDevice { get { return m_activeObject; } }
		IDevice IPluginHost.Device { get { return m_device; } }
		FacilityConnectInfo IPluginHost.FacilityInfo { get { return m_FacilityConnectInfo; } }
		IConnectionInfo IPluginHost.Connection { get { return m_ConnectionInfo; } }
		/// <summary>
		/// If the startup folder does not end with Program, TTUMAIN_PATH is appended and the result
		/// is normalised through DirectoryInfo.FullName, so a startup of C:\App becomes C:\App
		/// followed by TTUMAIN_PATH. The path is written to the console on every read.
		/// </summary>
		string IPluginHost.HostExeLocationPath { get { string m_currentApplicationStartPath = System.Windows.Forms.Application.StartupPath; if (!m_currentApplicationStartPath.EndsWith("Program")) { DirectoryInfo hostEXEPathInfo = new DirectoryInfo( m_currentApplicationStartPath + TTUMAIN_PATH); m_currentApplicationStartPath = hostEXEPathInfo.FullName; } Console.WriteLine("Tracer TU Main Folder Path  : " + m_currentApplicationStartPath); return m_currentApplicationStartPath; } }
		bool IPluginHost.disableNavigationButtonsAndMenus { get { return m_disableNavigationButtonsAndMenusChoice; } set { m_disableNavigationButtonsAndMenusChoice = value; } }
		bool IPluginHost.MelremexProgrammersFlagEnabled { get { return m_melremexProgrammersFlagEnabled; } }


		#endregion
		#region IHostConfiguration Members
		string IHostConfiguration.CurrentTUversion { get { return m_currentTUversion; } }
		void IHostConfiguration.NewActiveDevice() { m_activeObject = new DeviceObjectInfo(); }
		/// <summary>
		/// Replaces the active device with a new DeviceObjectInfo built from nodeDevInfo. Plugins
		/// pick it up on their next read of ActiveDevice, for example in IsActive.
		/// </summary>
		void IHostConfiguration.MakeActiveDeviceCopy(DeviceObjectInfo nodeDevInfo) { m_activeObject = new DeviceObjectInfo(nodeDevInfo); }
		string IHostConfiguration.cnxFacilityName { get { return m_connectFacilityName; } set { m_connectFacilityName = value; } }
		void IHostConfiguration.SetDevice(IDevice device) { m_device = device; }
		void IHostConfiguration.SetConnectInfo(FacilityConnectInfo connectInfo) { m_FacilityConnectInfo = connectInfo; }
		void IHostConfiguration.SetColorPallette(ColorPalletteStruct colorPallette) { m_FsuColorPallette = colorPallette; }
		void IHostConfiguration.SetLanguageSelection(string languageSelection) { m_LanguageChoice = languageSelection; }
		void IHostConfiguration.SetCurrentTUversion(string currentTUversion) { m_currentTUversion = currentTUversion; }
		int IHostConfiguration.daysArchiveFilesExistSelection { get { return m_daysArchiveFilesExist; } set { m_daysArchiveFilesExist = value; } }
		/// <summary>
		/// Compares with case-sensitive Equals against m_mode_List. An unknown or differently cased
		/// value such as live is ignored and the previous mode is kept, and the caller gets no sign
		/// of this.
		/// </summary>
		void IHostConfiguration.SetModeChoice(string modeChoice)
		{
			string modeChoiceString = modeChoice;
			foreach (string s in m_mode_List)
			{
				if (s.Equals(modeChoiceString))
				{
					m_operationMode = modeChoice;
					break;
				}
			}
		}

		void IHostConfiguration.SetRefreshRateSelection(int refreshRateSelection) { m_refreshRateChoice = refreshRateSelection; }
		bool IHostConfiguration.shallWePurgeOldArchiveFilesSelection { get { return m_shallWePurgeOldArchiveFilesChoice; } set { m_shallWePurgeOldArchiveFilesChoice = value; } }
		void IHostConfiguration.SetMelremexProgrammersFlagEnabled(bool melremexProgrammersFlagEnabled) { m_melremexProgrammersFlagEnabled = melremexProgrammersFlagEnabled; }
		void IHostConfiguration.SetActiveLicense(LicenseType licenseType) { m_activeLicense = licenseType; }

		/// <summary>
		/// Always starts from a new FacilityConnectInfo, so no address or name carries over from an
		/// earlier call.
		/// </summary>
		public void PrepareConnection(ConnectionType connectType, string facility, string IpAddress)
		{
			m_FacilityConnectInfo = new FacilityConnectInfo();
			m_FacilityConnectInfo.connectionType = connectType;
			if (connectType == ConnectionType.Local)
			{
				// For Local, facility and IpAddress are ignored: the name and address come from
				// the new ConnectionInfo, and the facility name is cleared.
				m_ConnectionInfo = new ConnectionInfo(ConnectionType.Local);
				m_FacilityConnectInfo.facilityName = m_ConnectionInfo.ConnectionName;
				m_FacilityConnectInfo.connectAddress = m_ConnectionInfo.Address;
				m_connectFacilityName = string.Empty;
			}
			else
			{
				m_connectFacilityName = facility;
				m_FacilityConnectInfo.facilityName = facility;
				// Only a Direct connection takes IpAddress; for any other non-Local type,
				// connectAddress keeps the default of the fresh FacilityConnectInfo.
				if (connectType == ConnectionType.Direct)
				{
					m_FacilityConnectInfo.connectAddress = IpAddress;
				}
				// Built with ConnectionType.Direct for every non-Local type, using the facility
				// name and whatever address was set above.
				m_ConnectionInfo = new ConnectionInfo(m_FacilityConnectInfo.facilityName, ConnectionType.Direct, m_FacilityConnectInfo.connectAddress);
			}
		}

		#endregion IHostConfiguration Members

		#region IWTUHostConfiguration Members

		public void PrepareWTUConnection(ConnectionType connectType, string facility, string IpAddress)
		{
		}

		#endregion IWTUHostConfiguration Members
	}
}
