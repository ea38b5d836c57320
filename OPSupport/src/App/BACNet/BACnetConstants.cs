/*
 * Names BACnet object types and property identifiers by their standard BACnet numbers, which are
 * not contiguous.
 */
namespace OPSupport.App.BACNet
{
    public enum BACNetObject
    {
        AnalogInput = 0,
        AnalogOutput = 1,
        AnalogValue = 2,
        BinaryInput = 3,
        BinaryOuput = 4,
        BinaryValue = 5,
        Device = 8,
        MultiStateInput = 13,
        MultiStateOutput = 14,
        MultistateValue = 19,
        NotificationClass = 15,
        Schedule = 17,
        /// <summary>
        /// Second name for value 8, so Enum.ToString on a device type may return either name.
        /// </summary>
        BacnetDevice = Device,
    }

    public enum BACNetProperty
    {
        ModelName = 70,
        Name = 77,
        VendorID = 120,
        VendorName = 121,
        ProfileName = 168,
    }
}
