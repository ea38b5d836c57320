/*
 * Parameterless, no-result callback signature for device dimension change notices.
 */
namespace Melremex.TTU.Data.Config
{
	internal delegate void DeviceDimensionChangedHandler();
}
