/*
 * Extends the firmware queries with a settable XM device number string.
 */
namespace Melremex.TTU.TTUFramework.Interface
{
  public interface IXMFirmwareVersionInfo : IFirmwareInfo
  {
    string XMDeviceNumber { get; set; }
  }
}
