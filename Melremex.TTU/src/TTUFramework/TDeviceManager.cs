using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OPSupport;
using OPSupport.App;
using Melremex.TTU.Data;
using Melremex.TTU.Helper;
using TOPBase.Threading;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
	public class TDeviceManager
	{
		#region Constructors

		/// <summary>
		/// The child-discovery thread is started here, so every instance owns a running thread
		/// until Dispose is called.
		/// </summary>
		public TDeviceManager()
		{
			m_DeviceList = new Dictionary<string, IDevice>();
			DiscoveryMode = DiscoveryMode.None;
			InitializeChildDiscoveryThread();
		}

		#endregion

		#region CustomEvents

		public event NewDeviceCreatedHandler NewDeviceAdded;

		public event NewChildDeviceCreatedHandler NewChildDeviceAdded;

		#endregion

		#region PublicProperties

		public IDevice ConnectedDevice
		{
			get { return m_ConnectedDevice; }
			// Each assignment recomputes DiscoveryMode; for example a PointDevice with
			// IsWTUSupported true gets Wireless, a UC400 gets SCPassthrough, and a PointDevice
			// without WTU support stays None.
			private set
			{
				m_ConnectedDevice = value;
				DiscoveryMode = DiscoveryMode.None;

				if (m_ConnectedDevice == null)
				{
					return;
				}

				// The discovery mode follows the connected device's type; a type matching neither
				// branch leaves the mode at None.
				if (m_ConnectedDevice.DeviceType.Equals(DeviceType.UC400))
				{
					DiscoveryMode = DiscoveryMode.SCPassthrough;
				}
				else if (m_ConnectedDevice.DeviceType.Equals(DeviceType.WTU)
					|| (m_ConnectedDevice.IsWTUSupported
					&& (m_ConnectedDevice.DeviceType.Equals(DeviceType.PointDevice) || (m_ConnectedDevice.DeviceType.Equals(DeviceType.UC600)))))
				{
					DiscoveryMode = DiscoveryMode.Wireless;
				}
			}
		}

		public DiscoveryMode DiscoveryMode { get; private set; }

		#endregion PublicProperties

		#region PublicMethods

		public void Dispose()
		{
			DisposeChildDiscoveryThread();
		}

		public IDeviceFactory GetInstance(DeviceType a_DeviceType)
		{
			return TDeviceFactory.GetInstance(a_DeviceType);
		}

		public IDevice Create(string a_DeviceAddress)
		{
			IConnectionInfo connectionInfo = new ConnectionInfo(ConnectedDevice.ConnectionInfo.ConnectionName,
																ConnectedDevice.ConnectionInfo.ConnectionType,
																a_DeviceAddress.Replace(HttpProtocol, string.Empty));
			return Create(connectionInfo);
		}

		public IDevice Create(IConnectionInfo a_ConnectionInfo)
		{
			IDevice device = null;

			// Any exception in reading or building the device, including a null result reaching
			// device.ConnectionInfo, makes Create return null.
			try
			{
				if (a_ConnectionInfo != null)
				{
					IAbout about;
					TObixLobby lobby;

					DeviceManagerUtilty.TryGetLobbyAndAbout(a_ConnectionInfo.Address, out lobby, out about);
					if (lobby != null && about != null)
					{
						device = DeviceManagerUtilty.CreateDevice(a_ConnectionInfo, lobby, about);

						SaveDevice(device.ConnectionInfo.Address, device);
					}
				}
			}
			catch (Exception)
			{
				device = null;
			}

			return device;
		}

		public void SetConnect(IDevice a_device)
		{
			ConnectedDevice = a_device;
			// TUnitsHelper receives the connected device as an IPointDevice, or null when it is
			// not one.
			TUnitsHelper.Initialize(GetConnectedPointDevice());
		}

		public IDevice CreateEmpty(DeviceType a_DeviceType)
		{
			return DeviceManagerUtilty.CreateEmpty(a_DeviceType);
		}

		public IDevice CreateOffline(string a_FileName, DeviceType a_DeviceType)
		{
			// A failed file read yields null, which still replaces ConnectedDevice and sets
			// DiscoveryMode to None.
			return ConnectedDevice = DeviceManagerUtilty.CreateOffline(a_FileName, a_DeviceType);
		}

		public DeviceType GetDeviceType(IAbout a_About)
		{
			return DeviceManagerUtilty.GetDeviceType(a_About);
		}

		public void SaveDevice(string serverAddress, IDevice a_Device, bool a_AddDevice = true)
		{
			if (string.IsNullOrEmpty(serverAddress))
			{
				return;
			}

			string key = serverAddress.StartsWith(HttpProtocol) ? serverAddress : HttpProtocol + serverAddress;
			if (!key.EndsWith("/"))
			{
				key += "/";
			}

			// An existing key leaves the first stored device in place and skips registration. With
			// a_AddDevice false the device is stored but not added to TConnectionManager.
			if (!m_DeviceList.ContainsKey(key))
			{
				if (a_AddDevice)
				{
					TObixLobby lobby = a_Device.Lobby;
					if (lobby != null)
					{
						TConnectionManager.UniqueInstance.AddDevice(key, lobby.LobbySV, lobby.SupportsBinary);
					}
					else
					{
						TConnectionManager.UniqueInstance.AddDevice(key);
					}
				}

				lock (m_DeviceList)
				{
					m_DeviceList.Add(key, a_Device);
				}
			}
		}

		public IDevice getDevice(string serverAddress)
		{
			IDevice foundDevice;
			if (m_DeviceList.TryGetValue(serverAddress, out foundDevice))
			{
				return foundDevice;
			}
			
			if (m_DeviceList.TryGetValue(serverAddress + "/", out foundDevice))
			{
				return foundDevice;
			}

			return null;
		}

		public bool HasDevice(string serverAddress)
		{
			// Like getDevice, this checks the given string and its slash-terminated form without
			// adding the protocol prefix.
			bool found = m_DeviceList.ContainsKey(serverAddress);
			if (!found && !serverAddress.EndsWith("/"))
			{
				found = m_DeviceList.ContainsKey(serverAddress + "/");
			}

			return found;
		}

		public void clearDeviceList()
		{
			m_DeviceList.Clear();
		}

		public List<IDevice> getAllDevices()
		{
			return m_DeviceList.Values.ToList();
		}

		public IPointDevice GetConnectedPointDevice()
		{
			if (!(ConnectedDevice is IPointDevice))
			{
				return null;
			}
			return ConnectedDevice as IPointDevice;
		}

		/// <summary>
		/// SCPassthrough and SingleLinkAccess each build a fresh discovery over the connected
		/// device's connection; Wireless throws NotSupportedException before any discovery starts.
		/// </summary>
		public void StartDiscovery()
		{
			// Check for discoveryType of device connected
			switch (DiscoveryMode)
			{
				case DiscoveryMode.SCPassthrough:
					m_Discovery = new SCPassThroughDiscovery(ConnectedDevice.ConnectionInfo);
					break;
				case DiscoveryMode.SingleLinkAccess:
					m_Discovery = new SingleLinkAccessDiscovery(ConnectedDevice.ConnectionInfo);
					break;
				case DiscoveryMode.Wireless:
					throw new NotSupportedException("Wireless not supported!");
			}

			if (m_Discovery != null)
			{
				// The handler is attached before StartAsync so progress reported by the worker
				// reaches this manager.
				m_Discovery.NewDeviceCreated += OnDiscovery_NewDeviceCreated;
				m_Discovery.StartAsync();
			}
		}

		public void CancelDiscovery()
		{
			if (m_Discovery != null && !m_Discovery.IsDiscoveryCompleted)
			{
				m_Discovery.CancelDiscovery();
			}
		}

		public void PauseDiscovery()
		{
			if (m_Discovery != null && !m_Discovery.IsDiscoveryCompleted)
			{
				m_Discovery.PauseDiscovery();
			}
		}

		public void ResumeDiscovery()
		{
			if (m_Discovery != null)
			{
				m_Discovery.ResumeDiscovery();
			}
		}

		public bool IsDiscoveryActive()
		{
			return m_Discovery != null && !m_Discovery.IsDiscoveryCompleted;
		}

		public void SetChildDiscoveryRequired(bool a_Value)
		{
			m_ChildDiscoveryRequired = a_Value;
			// Turning the flag on while no pass runs wakes the thread; otherwise the event is
			// reset so a pending signal is dropped.
			if (CheckForChildDiscovery())
			{
				SetChildDiscoveryEvent();
			}
			else
			{
				ResetChildDiscoveryEvent();
			}
		}

		#endregion

		#region PrivateMethods

		/// <summary>
		/// Discovered devices are saved without TConnectionManager registration.
		/// </summary>
		private void OnDiscovery_NewDeviceCreated(string a_Address, DiscoveryProgressArgs a_DicoveryProgressArgs)
		{
			if (!string.IsNullOrEmpty(a_Address) && a_DicoveryProgressArgs.CurrentDiscoveredDevice != null)
			{
				IDevice device = a_DicoveryProgressArgs.CurrentDiscoveredDevice;
				SaveDevice(a_Address, device, false);
			}

			// The thread is woken when child discovery is wanted and idle, or once the discovered
			// count reaches the total; for example a total of 5, reduced to 4 by one missing
			// device, is met after 4 discoveries.
			if (CheckForChildDiscovery()
				|| (a_DicoveryProgressArgs.TotalDevicesDiscovered >= a_DicoveryProgressArgs.TotalDevicesForDiscovery))
			{
				SetChildDiscoveryEvent();
			}

			if (NewDeviceAdded != null)
			{
				NewDeviceAdded.Invoke(a_Address, a_DicoveryProgressArgs);
			}
		}

		private void InitializeChildDiscoveryThread()
		{
			m_DeviceChildDiscoveryEvent = new AutoResetEvent(false);
			m_ChildDiscoveryThread = new TThread();
			m_ChildDiscoveryThread.Initialize("DeviceChildDiscovery", PopulateChildDevices, m_DeviceChildDiscoveryEvent, true);
			m_ChildDiscoveryThread.Start();
		}

		private void SetChildDiscoveryEvent()
		{
			m_DeviceChildDiscoveryEvent.Set();
		}

		private void ResetChildDiscoveryEvent()
		{
			m_DeviceChildDiscoveryEvent.Reset();
		}

		/// <summary>
		/// Runs on the child-discovery thread. The list is copied under the same lock SaveDevice
		/// uses, so devices added during the pass do not disturb the loop and are handled in a
		/// later pass.
		/// </summary>
		private void PopulateChildDevices()
		{
			m_ChildDiscoveryStarted = true;
			try
			{
				Dictionary<string, IDevice> cloneList;
				lock (m_DeviceList)
				{
					cloneList = new Dictionary<string, IDevice>(m_DeviceList);
				}
				foreach (KeyValuePair<string, IDevice> item in cloneList)
				{
					// A stored device that is not a TDevice throws here; the empty catch ends the
					// whole pass and the started flag is still cleared.
					TDevice device = (TDevice)item.Value;
					if (!device.IsChildDiscoveryDone)
					{
						lock (m_LockObject)
						{
							device.PopulateChildDevices();
							device.IsChildDiscoveryDone = true;
						}

						if (NewChildDeviceAdded != null)
						{
							NewChildDeviceAdded.Invoke(device.ConnectionInfo.Address.ToString(), null);
						}
					}

					// Clearing the required flag stops the pass after the current device, which is
					// still finished and marked done.
					if (!m_ChildDiscoveryRequired)
					{
						break;
					}
				}

				cloneList.Clear();
				cloneList = null;
			}
			catch (Exception)
			{
			}

			m_ChildDiscoveryStarted = false;
		}

		private bool IsChildDiscoveryInProgress()
		{
			return m_ChildDiscoveryStarted;
		}

		/// <summary>
		/// True only when child discovery is required and no pass is currently running.
		/// </summary>
		private bool CheckForChildDiscovery()
		{
			bool check = false;
			if (m_ChildDiscoveryRequired && !IsChildDiscoveryInProgress())
			{
				check = true;
			}
			return check;
		}

		private void DisposeChildDiscoveryThread()
		{
			// Clearing the flag first makes a running pass stop after its current device.
			m_ChildDiscoveryRequired = false;
			// The thread is stopped first: stopping sets the event, so it must still be open.
			m_ChildDiscoveryThread.Dispose();
			m_DeviceChildDiscoveryEvent.Close();
			m_DeviceChildDiscoveryEvent = null;
		}

		#endregion

		#region Constants

		public const string HttpProtocol = "http://";

		public const string HttpProtocolSecure = "https://";

		#endregion

		#region Variables

		private readonly Dictionary<string, IDevice> m_DeviceList;
		private IDevice m_ConnectedDevice;
		private readonly object m_LockObject = new object();

		private TThread m_ChildDiscoveryThread;
		private AutoResetEvent m_DeviceChildDiscoveryEvent;

		private bool m_ChildDiscoveryRequired;
		/// <summary>
		/// True only while PopulateChildDevices is executing.
		/// </summary>
		private bool m_ChildDiscoveryStarted;

		/// <summary>
		/// Holds the most recently created discovery; it is never cleared, so IsDiscoveryActive
		/// depends on its completion flag.
		/// </summary>
		private DiscoveryBase m_Discovery;

		#endregion
	}
}
