/*
 * Factory for TUC600 devices, where each device is built by a constructor alone, with no
 * Initialize call from here. The bacnet-name overload forwards the name to its own constructor
 * instead of dropping it. CreateOffline passes only the connection info, and CreateEmpty passes
 * nothing.
 */
using Melremex.TTU.Data;
using Melremex.TTU.TTUFramework;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework.UC_600
{
    public class TDeviceFactory : Melremex.TTU.TTUFramework.TDeviceFactory
    {
        #region TDeviceFactory Members

        public override OPSupport.DeviceType DeviceFactoryType
        {
            get { return DeviceType.TUC600; }
        }

        public override IDevice CreateDevice(OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
        {
            TUC600Device l_UCDevice = null;

            // Returns null when connection info is missing.
            if(a_connectionInfo != null)
            {
                // The argument order is connection info, about, lobby, which differs from the
                // TUC400 constructor.
                l_UCDevice = new TUC600Device(a_connectionInfo, a_about, a_Lobby);
            }

            return l_UCDevice;
        }
		public override IDevice CreateDevice(string a_bacnetName, OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
		{
			TUC600Device l_UCDevice = null;

			if (a_connectionInfo != null)
			{
				l_UCDevice = new TUC600Device(a_bacnetName, a_connectionInfo, a_about, a_Lobby);
			}

			return l_UCDevice;
		}
		public override IDevice CreateOffline(OPSupport.IConnectionInfo a_connectionInfo)
		{
			return new TUC600Device(a_connectionInfo);
		}

		public override IDevice CreateEmpty()
		{
			return new TUC600Device();
		}

		#endregion
	}
}
