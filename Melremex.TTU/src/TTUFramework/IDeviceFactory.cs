/*
 * Contract for factories bound to one DeviceType: they build full devices from connection info,
 * about data and a TObixLobby, with an optional bacnet name, plus offline and empty devices.
 */
using OPSupport;

namespace Melremex.TTU.TTUFramework
{
	public interface IDeviceFactory
	{
		DeviceType DeviceFactoryType { get; }
		Melremex.TTU.Data.IDevice CreateDevice(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby);
		Melremex.TTU.Data.IDevice CreateDevice(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby);
		Melremex.TTU.Data.IDevice CreateOffline(IConnectionInfo a_connectionInfo);
		Melremex.TTU.Data.IDevice CreateEmpty();
	}
}
