/*
 * Factory for TUC400 devices, whose constructors take the inputs directly, so no separate
 * Initialize call is made here. The two CreateDevice overloads differ only in whether a BACnet
 * name is passed on. CreateOffline uses just the connection info, and CreateEmpty uses nothing.
 */
using Melremex.TTU.Data;
using Melremex.TTU.TTUFramework;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework.UC_400
{
    public class TDeviceFactory : Melremex.TTU.TTUFramework.TDeviceFactory
    {
        #region TDeviceFactory Members

        public override DeviceType DeviceFactoryType
        {
            get { return DeviceType.TUC400; }
        }

        public override IDevice CreateDevice(OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
        {
            TUC400Device l_UCDevice = null;

            // Null connection info gives a null device from both CreateDevice overloads.
            if (a_connectionInfo != null)
            {
                // The argument order here is connection info, lobby, about, unlike the factory
                // method's signature.
                l_UCDevice = new TUC400Device(a_connectionInfo, a_Lobby, a_about);
            }

            return l_UCDevice;
        }
		public override IDevice CreateDevice(string a_bacnetName, OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
		{
			TUC400Device l_UCDevice = null;

			if (a_connectionInfo != null)
			{
				l_UCDevice = new TUC400Device(a_bacnetName, a_connectionInfo, a_Lobby, a_about);
			}

			return l_UCDevice;
		}
		public override IDevice CreateOffline(OPSupport.IConnectionInfo a_connectionInfo)
		{
			return new TUC400Device(a_connectionInfo);
		}

		public override IDevice CreateEmpty()
		{
			return new TUC400Device();
		}
		#endregion
	}
}
