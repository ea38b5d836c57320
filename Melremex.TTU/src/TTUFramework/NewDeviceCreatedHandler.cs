/*
 * Callback signature taking an address and DiscoveryProgressArgs for a newly created device.
 */
namespace Melremex.TTU.TTUFramework
{
    public delegate void NewDeviceCreatedHandler(string a_Address, DiscoveryProgressArgs a_DiscoveryProgressArgs);
}
