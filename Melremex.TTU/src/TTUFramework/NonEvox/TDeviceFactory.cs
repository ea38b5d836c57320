/*
 * Factory for hardware-control devices: it builds a Device and initializes it with the caller's
 * connection info, about data and lobby, returning null when no connection info is given.
 */
using Melremex.TTU.Data;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework.NonEvox
{
    public class TDeviceFactory : Melremex.TTU.TTUFramework.TDeviceFactory
    {
        #region TDeviceFactory Members

        public override DeviceType DeviceFactoryType
        {
            get { return DeviceType.HardwareControl; }
        }

        public override IDevice CreateDevice(OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
        {
            Device l_UCDevice = null;

            // A null connection info yields a null result rather than an uninitialized device.
            if(a_connectionInfo != null)
            {
                l_UCDevice = new Device();

				// The device information passed here is the one the caller supplies.
				l_UCDevice.Initialize(a_connectionInfo, a_about, a_Lobby);

            }

            return l_UCDevice;
        }

		/// <summary>
		/// The bacnetName argument is ignored, so both overloads produce the same device.
		/// </summary>
		public override IDevice CreateDevice(string bacnetName, OPSupport.IConnectionInfo a_connectionInfo, OPSupport.IAbout a_about, OPSupport.TObixLobby a_Lobby)
		{
			return CreateDevice(a_connectionInfo, a_about, a_Lobby);
		}

        #endregion
    }
}
