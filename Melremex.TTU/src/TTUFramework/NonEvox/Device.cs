using Melremex.TTU.Data;
using OPSupport;

namespace Melremex.TTU.TTUFramework.NonEvox
{
    class Device : TDevice
    {
        public override void Initialize(IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, TObixLobby a_Lobby)
		{
			ConnectionInfo = a_connectionInfo;
			About = a_about;
			Lobby = a_Lobby;
		}

        public override DeviceType DeviceType
        {
            // Matches the NonEvox factory's DeviceFactoryType.
            get { return DeviceType.HardwareControl; }
        }
    }
}
