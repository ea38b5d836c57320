using OPSupport;
using OPSupport.App;
using Melremex.TTU.Data;
using TOPBase;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
	internal static class DeviceManagerUtilty
	{
		# region Private Variables

		private const string UC400HardwareProductName = "UC400 Hardware";
		private const string DashString = "-";
		private const string UC400HardwareType = "UC400";
		private const string HighPowerUC400HardwareProductName = "BCI-I";
		private const string LowPowerUC400HardwareProductName = "BCI-C";
		private const string UC400BCIRProductName = "BCI-R";
		private const string UC400UC400ProductName = "UC400";
		private const string UC800_Hardware_PartNum = "13651144";
		private const string UC600HardwareType = "UC600";
		private const string UC600ProductName = "UC600";
		private const string UC600HardwareProductName = "UC600 Hardware";
		private const string WTUHardwareType = "TU Adapter";
		private const string SCProductName = "Tracer SC";

		# endregion

		# region Internal Methods

		/// <summary>
		/// This method returns the created device object
		/// </summary>
		/// <param name="connectionInfo">Object contains connection info</param>
		/// <param name="lobby">TLobby object</param>
		/// <param name="about">about object</param>
		/// <returns>Instance of IDevice</returns>
		internal static IDevice CreateDevice(IConnectionInfo connectionInfo, TObixLobby lobby, IAbout about)
		{
			// Only an EVOX lobby gets a type derived from its about data; any other lobby always
			// gets the generic Controllers factory.
			IDeviceFactory deviceFactory = lobby is TEvoxLobby
												? TDeviceFactory.GetInstance(GetDeviceType(about))
												: TDeviceFactory.GetInstance(DeviceType.Controllers);

			// No factory is registered for the derived type, so no device is created.
			if (deviceFactory == null) { return null; }

			return deviceFactory.CreateDevice(connectionInfo, about, lobby);
		}

		/// <summary>
		/// This method returns the created device object
		/// </summary>
		/// <param name="deviceType">Types of device</param>
		/// <returns>Instance of IDevice</returns>
		internal static IDevice CreateEmpty(DeviceType deviceType)
		{
			IDevice device = null;
			IDeviceFactory deviceFactory = TDeviceFactory.GetInstance(deviceType);

			if (deviceFactory != null)
			{
				device = deviceFactory.CreateEmpty();
			}

			return device;
		}

		/// <summary>
		/// This method returns the created device object
		/// </summary>
		/// <param name="fileName">file name to be opened</param>
		/// <param name="deviceType">type of instance to be created</param>
		/// <returns>Instance of IDevice</returns>
		internal static IDevice CreateOffline(string fileName, DeviceType deviceType)
		{
			IDevice device = null;

			// An empty file name skips the config read and still yields an offline device; a named
			// file must read with OK status or null is returned.
			if (string.IsNullOrEmpty(fileName) || new AppPointConfig().ReadPtConfigFromFile(fileName) == TStatus.OK)
			{
				IConnectionInfo connectionInfo = new ConnectionInfo(ConnectionType.File) { FileName = fileName };
				IDeviceFactory deviceFactory = TDeviceFactory.GetInstance(deviceType);

				if (deviceFactory != null)
				{
					device = deviceFactory.CreateOffline(connectionInfo);
				}
			}

			return device;
		}

		/// <summary>
		/// This method returns the device type
		/// </summary>
		/// <param name="about">about instance</param>
		/// <returns>DeviceType</returns>
		internal static DeviceType GetDeviceType(IAbout about)
		{
			DeviceType deviceType;
			// Throws if HardwarePartNumber or its Value is null; callers get no guard here.
			string aboutHardwarePartNumberValue = about.HardwarePartNumber.Value.ToString();

			if (aboutHardwarePartNumberValue.Contains(DashString))
			{
				// Keeps the text between the first character and the last dash, e.g.
				// "X13651144-01" gives "13651144". The first character is always dropped.
				int lastIndexOf = aboutHardwarePartNumberValue.LastIndexOf(DashString) - 1;
				aboutHardwarePartNumberValue = aboutHardwarePartNumberValue.Substring(1, lastIndexOf);
			}

			// The part number decides first; hardware type and product name are only consulted
			// when it matches neither value.
			if (aboutHardwarePartNumberValue == UC800_Hardware_PartNum)
			{
				deviceType = DeviceType.CVLegacyUC800;
			}
			else if (aboutHardwarePartNumberValue == "0")
			{
				deviceType = DeviceType.UC400;
			}
			else
			{
				string hardwareType = about.HardwareType.Value.ToString();
				if (hardwareType == UC400HardwareType)
				{
					deviceType = DeviceType.PointDevice;
				}
				else if (hardwareType == WTUHardwareType)
				{
					deviceType = DeviceType.WTU;
				}
				else if (hardwareType == UC600HardwareType)
				{
					// Both UC600 product names map to UC600; any other UC600 product falls back to
					// the generic Controllers type.
					string productName = about.ProductName.Value.ToString();
					if (productName == UC600ProductName)
					{
						deviceType = DeviceType.UC600;
					}
					else if (productName == UC600HardwareProductName)
					{
						deviceType = DeviceType.UC600;
					}
					else
					{
						deviceType = DeviceType.Controllers;
					}
				}
				else if (about.ProductName.Value.ToString() == SCProductName)
				{
					deviceType = DeviceType.SC;
				}
				else
				{
					// Unrecognised hardware types are treated as point devices, the same as UC400
					// hardware.
					deviceType = DeviceType.PointDevice;
				}
			}

			return deviceType;
		}

		/// <summary>
		/// This method returns about and lobby object
		/// </summary>
		/// <param name="serverAddress">IP address of device being created</param>
		/// <param name="lobby">TObixLobby instance</param>
		/// <param name="about">Object about instance</param>
		internal static void TryGetLobbyAndAbout(string serverAddress, out TObixLobby lobby, out IAbout about)
		{
			// A null lobby means the address did not answer, and about is then left null as well.
			lobby = TLobby.ReadLobby(serverAddress);
			if (lobby != null)
			{
				System.Threading.Thread.Sleep(1);

				about = new TAbout(serverAddress);
				// Only EVOX lobbies have their about data read here; for other lobbies the about
				// object is returned unread.
				if (lobby is TEvoxLobby)
				{
					about.ReadLobbyAbout();

					System.Threading.Thread.Sleep(1);
				}
			}
			else
			{
				about = null;
			}
		}

		# endregion
	}
}
