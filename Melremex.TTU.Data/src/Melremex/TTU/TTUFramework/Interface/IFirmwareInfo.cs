/*
 * Firmware queries: a nullable latest-firmware check, the name of the latest firmware file, and
 * string-to-string version maps read from a named file, from the latest file or from the device.
 */
using System;
using System.Collections.Generic;

namespace Melremex.TTU.TTUFramework.Interface
{
  public interface IFirmwareInfo 
  {
    Boolean? HasLatestFirmware();
    String LatestFirmwareFile { get; }
    Dictionary<string, string> LatestFileFirmwareVersions();
    Dictionary<string, string> GetFileFirmwareVersions(string a_fileName);
    Dictionary<string, string> CurrentDeviceFirmwareVersions();
  }
}
