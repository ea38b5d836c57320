/*
 * Reads a controller's wireless communication interface objects under /evox/wci/, building each
 * object URI from a base path plus an optional link number. The short address and device list are
 * read afresh on every property get. The sensor type is read only by ReadWirelessSensorInformation
 * and kept in WirelessSensorDetails. Every read goes through TControllerInfo.ReadController and is
 * checked with TControllerInfo.IsValidSmartValue before its value is used.
 */
using System;
using System.Collections.Generic;
using Melremex.TTU.TTUFramework.Interface;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// The wireless communication interface (WCI) of a controller, read from its /evox/wci/ objects
    /// (/evox/wci/&lt;link number&gt;/ once a link number is set, as on a SC).
    /// </summary>
    internal class TWCI : IWCI
    {
        private const string WCI_URI = "/evox/wci/";
        /// <summary>
        /// Controller address passed to every read; it is fixed at construction.
        /// </summary>
        private string m_address;

        public TWCI(string a_address)
        {
            m_address = a_address;
        }

        private string WCIUri
        {
            // With WCILinkNumber "2" this gives "/evox/wci/2/", so the sensor type is read from
            // "/evox/wci/2/sensorType"; with a null or empty link number it stays "/evox/wci/".
            get { return string.IsNullOrEmpty(WCILinkNumber) ? WCI_URI : WCI_URI + WCILinkNumber + "/"; }
        }

        /// <summary>
        /// Each read rebuilds its URI from this value, so setting it changes where later reads go
        /// but not values already stored.
        /// </summary>
        public string WCILinkNumber { get; set; }

        public IWirelessSensorInformation WirelessSensorDetails { get; private set; }

        /// <summary>
        /// Must succeed before WirelessSensorDetails holds anything; until then it is null.
        /// </summary>
        public TStatus ReadWirelessSensorInformation()
        {
            TSmartValue l_sensorType = TControllerInfo.ReadController(m_address, WCIUri + "sensorType");
            // On a rejected read, any WirelessSensorDetails from an earlier success is left in
            // place.
            if (!TControllerInfo.IsValidSmartValue(l_sensorType))
                return TStatus.Fail;
            // Only the value's string form is kept.
            WirelessSensorDetails = new TWirelessSensorInformation(l_sensorType.GetValue().ToString());
            return TStatus.Ok;
        }

        public Int32? ShortAddress
        {
            get
            {
                // Nothing is cached, so each get is a new read of the controller.
                TSmartValue l_shortAddress = TControllerInfo.ReadController(m_address, WCIUri + "shortAddress");
                if (!TControllerInfo.IsValidSmartValue(l_shortAddress))
                    return null;
                // The value is converted with Convert.ToInt32, so a value that cannot convert
                // throws here rather than returning null.
                return Convert.ToInt32(l_shortAddress.GetValue());
            }
        }

        /// <summary>
        /// The BACnet addresses of the devices on the wireless mesh, from the WCI's node list.
        /// </summary>
        public List<string> DeviceList
        {
            get
            {
                List<string> l_devices = new List<string>();
                // The nodes/ object is a container; each of its constituent values is one device.
                TSmartValue l_nodes = TControllerInfo.ReadController(m_address, WCIUri + "nodes/");
                // A rejected read gives the same empty list as a mesh with no nodes.
                if (TControllerInfo.IsValidSmartValue(l_nodes))
                {
                    // The list follows the order of the keys as the container enumerates them.
                    foreach (string eKey in l_nodes.ConstituantSmartValues.Keys)
                        l_devices.Add(l_nodes.GetSmartValue(eKey).GetValue().ToString());
                }
                return l_devices;
            }
        }

        /// <summary>
        /// Holds only the sensor type string read by ReadWirelessSensorInformation.
        /// </summary>
        private class TWirelessSensorInformation : IWirelessSensorInformation
        {
            public TWirelessSensorInformation(string a_sensorType) { SensorType = a_sensorType; }
            public string SensorType { get; private set; }
            public int? BatteryPower { get { throw new NotImplementedException(); } }
            public int? SignalStrength { get { throw new NotImplementedException(); } }
        }

        #region Members no caller uses

        public string VmacURI { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public string HostSoftwareInfo { get { throw new NotImplementedException(); } }
        public string FSPSoftwareInfo { get { throw new NotImplementedException(); } }
        public string FreeStarSoftwareInfo { get { throw new NotImplementedException(); } }
        public string HostHardwareInfo { get { throw new NotImplementedException(); } }
        public string FSPHardwareInfo { get { throw new NotImplementedException(); } }
        public string FreeStarHardwareInfo { get { throw new NotImplementedException(); } }
        public string MACAddress { get { throw new NotImplementedException(); } }
        public Int32? UnitRotary { get { throw new NotImplementedException(); } }
        public Int32? NetworkID { get { throw new NotImplementedException(); } }
        public Int32? SubNetworkID { get { throw new NotImplementedException(); } }
        public string NodesCount { get { throw new NotImplementedException(); } }
        public TStatus ReadWCIVersionInfo() { throw new NotImplementedException(); }
        public TStatus ReadWCIAddressInfo() { throw new NotImplementedException(); }
        public TSmartValue ReadWCINodes() { throw new NotImplementedException(); }
        public bool IsNetworkOpen() { throw new NotImplementedException(); }
        public bool IsZigbeeMember() { throw new NotImplementedException(); }
        public TSmartValue ReadSCwCIProperties(string SCID) { throw new NotImplementedException(); }
        public List<string> GetVmacInfo() { throw new NotImplementedException(); }
        public Dictionary<int, VMacEntry> WirelessDeviceDesc { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Boolean? HasLatestFirmware() { throw new NotImplementedException(); }
        public String LatestFirmwareFile { get { throw new NotImplementedException(); } }
        public Dictionary<string, string> LatestFileFirmwareVersions() { throw new NotImplementedException(); }
        public Dictionary<string, string> GetFileFirmwareVersions(string a_fileName) { throw new NotImplementedException(); }
        public Dictionary<string, string> CurrentDeviceFirmwareVersions() { throw new NotImplementedException(); }

        #endregion
    }
}
