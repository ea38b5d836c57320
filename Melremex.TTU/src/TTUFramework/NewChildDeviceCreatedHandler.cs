/*
 * Callback signature taking a device URI and DiscoveryProgressArgs for a newly created child
 * device.
 */
using System;

namespace Melremex.TTU.TTUFramework
{
    public delegate void NewChildDeviceCreatedHandler(String a_DeviceURI, DiscoveryProgressArgs a_DiscoveryProgressArgs);
}
