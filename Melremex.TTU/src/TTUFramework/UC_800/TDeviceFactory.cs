/*
 * Builds UC800 devices from connection data. Each new device is initialized and told whether the
 * controller supports MS/TP discovery. It returns null when there is no connection info. The
 * overload that takes a BACnet name ignores the name and forwards to the other overload.
 */
using OPSupport;

using OPSupport.App;
namespace Melremex.TTU.TTUFramework.UC_800
{
    public class TDeviceFactory : TTUFramework.TDeviceFactory
    {
        #region Public Overrides

        public override DeviceType DeviceFactoryType
        {
            get { return DeviceType.UC800; }
        }
        //UC800r2 
        public override Data.IDevice CreateDevice(IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            Data.TUC800Device l_device = null;

            if (a_connectionInfo != null)
            {
                l_device = new Data.TUC800Device(a_connectionInfo);
                l_device.Initialize(a_connectionInfo, a_about, a_Lobby);
                // a_Lobby must not be null here. MS/TP discovery support depends on whether the
                // lobby exposes a "config" URI.
                bool isSupportsMSTP = a_Lobby.ContainsThisURI("config");
                l_device.SetSupportsMSTPDiscovery(isSupportsMSTP);
            }

            return l_device;
        }

        public override Data.IDevice CreateDevice(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about, TObixLobby a_Lobby)
        {
            return this.CreateDevice(a_connectionInfo,a_about,a_Lobby);
        }

        //------for discovery creating the device
        public override Data.IDevice CreateEmpty()
        {
            return new Data.TUC800Device();
        }

        #endregion
    }
}
