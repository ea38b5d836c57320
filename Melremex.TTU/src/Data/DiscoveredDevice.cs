/*
 * Holds what is known about one device found on a link; only this assembly can set the values, and
 * a new instance marks type, rotary setting and ID as not yet known (Unknown, -1, -1) until they
 * are filled in.
 */
using OPSupport;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal class DiscoveredDevice : IDiscoveredDevice
    {
        public string DeviceUri { get; internal set; }
        public string DeviceName { get; internal set; }
        public DeviceType DeviceType { get; internal set; }
        public int RotarySetting { get; internal set; }
        public int DeviceID { get; internal set; }
        public LinkType Link { get; internal set; }
        public TObixLobby Lobby { get; internal set; }
        public IAbout About { get; internal set; }

        internal DiscoveredDevice()
        {
            DeviceType = DeviceType.Unknown;
            RotarySetting = -1;
            DeviceID = -1;
        }
    }
}
