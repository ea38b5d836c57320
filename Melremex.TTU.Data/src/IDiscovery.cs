/*
 * Declares device discovery. IDiscoveredDevice exposes read-only facts about one found device.
 * IDiscovery runs a search through a BackgroundWorker, exposes the results in DiscoveredDevices,
 * and declares DeviceDiscovered and ClearTree events.
 */
namespace Melremex.TTU.Data
{
    using System.Collections.Generic; 
    using System.ComponentModel;

    public interface IDiscoveredDevice
    {
        #region Properties

        string DeviceUri { get; }
        string DeviceName { get; }
        OPSupport.DeviceType DeviceType { get; }
        int RotarySetting { get; }
        int DeviceID { get; }
        LinkType Link { get; }
        OPSupport.TObixLobby Lobby { get; }
        OPSupport.IAbout About { get; }

        #endregion Properties
    }

    public interface IDiscovery
    {
        #region Properties

        bool IsRetrieveAllEnabled { get; set; }

        IList<IDiscoveredDevice> DiscoveredDevices { get; }

        #endregion Properties

        #region Methods

        void Start(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);

        /// <summary>
        /// Variant bounded by a start and end ID; the other Start takes no range.
        /// </summary>
        void Start(int a_StartID, int a_EndID, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        void Stop();

        /// <summary>
        /// Looks up a found device by its URI string.
        /// </summary>
        IDiscoveredDevice FindInDiscoveredDevices(string aDevURI);

        #endregion Methods

        #region Event Handling
        event DeviceDiscoveredHandler DeviceDiscovered; 

        event ClearDeviceTree ClearTree;

        /// <summary>
        /// Declared next to ClearTree, whose ClearDeviceTree delegate takes no arguments.
        /// </summary>
        void DoClearTree();
        #endregion
    }
}
