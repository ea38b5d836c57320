/*
 * Factory for SpaceCommander devices built as TSCDevice. CreateDevice constructs the device with
 * the connection info and then calls Initialize with connection info, about data and lobby.
 * CreateOffline skips Initialize, and CreateEmpty passes no arguments at all.
 */
using Melremex.TTU.Data;
using Melremex.TTU.TTUFramework;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework.SC
{
    public class TDeviceFactory : Melremex.TTU.TTUFramework.TDeviceFactory
    {
        #region TDeviceFactory Members

        public override DeviceType DeviceFactoryType
        {
            get { return DeviceType.SpaceCommander; }
        }

        public override IDevice CreateDevice(OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
        {
            TSCDevice l_UCDevice = null;

            // Null connection info returns null instead of throwing.
            if(a_connectionInfo != null)
            {
                l_UCDevice = new TSCDevice(a_connectionInfo);

                l_UCDevice.Initialize(a_connectionInfo, a_about, a_Lobby);

            }

            return l_UCDevice;
        }

		/// <summary>
		/// bacnetName is dropped, and this delegates to the three-argument overload.
		/// </summary>
		public override IDevice CreateDevice(string bacnetName, OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
		{
			return CreateDevice(a_connectionInfo, a_about, a_Lobby);
		}
 
		/// <summary>
		/// Built without Initialize, about data or lobby.
		/// </summary>
		public override IDevice CreateOffline(OPSupport.IConnectionInfo a_connectionInfo)
		{
			return new TSCDevice(a_connectionInfo);
		}

		public override IDevice CreateEmpty()
		{
			return new TSCDevice();
		}

		#endregion
	}
}
