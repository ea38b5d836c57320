/*
 * Exposes a device's maximum APDU length and segmentation support as read-only integers.
 */
namespace TOPKernel.TCommunicationMgr
{
    public interface IBACnetDeviceEventArgs
    {
        int MaxApduLength { get; }

        int SegmentationSupported { get; }
    }
}
