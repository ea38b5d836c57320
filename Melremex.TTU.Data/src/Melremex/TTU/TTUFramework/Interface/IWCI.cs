/*
 * Describes a wireless interface that is also a firmware source, adding host, FSP and FreeStar
 * version and hardware text, address and network IDs, node and device lists, and network state
 * checks. It also holds a settable map from integer keys to VMacEntry.
 */
using System.Collections.Generic;
using System;
using TOPBase;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.TTUFramework.Interface
{
  /// <summary>
  /// Battery power and signal strength are nullable, so a missing reading can be told apart from a
  /// reading of zero.
  /// </summary>
  public interface IWirelessSensorInformation
  {
    string SensorType { get; }
    int? BatteryPower { get; }
    int? SignalStrength { get; }
  }

  public interface IWCI : IFirmwareInfo
  {
    string VmacURI { get; set;}
    string HostSoftwareInfo { get; }
    string FSPSoftwareInfo { get; }
    string FreeStarSoftwareInfo { get; }
    string HostHardwareInfo { get; }
    string FSPHardwareInfo { get; }
    string FreeStarHardwareInfo { get; }
    string WCILinkNumber { get; set; }
    string MACAddress { get; }
    /// <summary>
    /// Rotary, address and network numbers are nullable, which lets a value that is absent differ
    /// from zero.
    /// </summary>
    Int32? UnitRotary { get; }
    Int32? ShortAddress { get; }
    Int32? NetworkID { get; }
    Int32? SubNetworkID { get; }
    string NodesCount { get; }
    IWirelessSensorInformation WirelessSensorDetails { get; }
    TStatus ReadWirelessSensorInformation();
    TStatus ReadWCIVersionInfo();
    TStatus ReadWCIAddressInfo();
    TSmartValue ReadWCINodes();
    bool IsNetworkOpen();
    bool IsZigbeeMember();
    TSmartValue ReadSCwCIProperties(string SCID);
    List<string> GetVmacInfo();
    List<string> DeviceList { get; }

    Dictionary<int, VMacEntry> WirelessDeviceDesc { get; set; }
  }
}
