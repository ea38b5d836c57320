/*
 * Ways a device can be reached for discovery, with None meaning no mode.
 */
namespace Melremex.TTU.TTUFramework
{
    public enum DiscoveryMode
    {
        SCPassthrough,
        SingleLinkAccess,
        Wireless,
        None
    }
}
