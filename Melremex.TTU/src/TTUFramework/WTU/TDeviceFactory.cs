/*
 * Builds WTU devices by passing the connection info, About and lobby to the device constructor. It
 * returns null when the connection info is null, and the name overload ignores the BACnet name.
 */
using OPSupport;


namespace Melremex.TTU.TTUFramework.WTU
{
    public class TDeviceFactory : TTUFramework.TDeviceFactory
    {
        #region Public Overrides

        public override DeviceType DeviceFactoryType
        {
            get { return DeviceType.WTU; }
        }

        public override Data.IDevice CreateDevice(IConnectionInfo a_connectionInfo, IAbout a_about,TObixLobby a_Lobby)
        {
            Data.TWTUDevice device = null;

            if (a_connectionInfo != null)
            {
                device = new Data.TWTUDevice(a_connectionInfo,a_about,a_Lobby);
            }
            return device;
        }

        public override Data.IDevice CreateDevice(string a_bacnetName, IConnectionInfo a_connectionInfo, IAbout a_about,TObixLobby a_Lobby)
        {
            return this.CreateDevice(a_connectionInfo,a_about,a_Lobby);
        }
        #endregion
    }
}
