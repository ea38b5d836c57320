using System.Collections.Generic;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Interface that defines the methods for getting and setting protocol data on the device.
    /// </summary>
    public interface IProtocolInfo
    {
        /// <summary>
        /// Gets the applicable baud rates for this device information
        /// </summary>
        IList<int> ApplicableBaudRates { get; }

        /// <summary>
        /// Protocol Device ID
        /// </summary>
        string DeviceId { get; set; }
        
        /// <summary>
        /// Protocol Baud rate.
        /// </summary>
        string  BaudRate { get; set; }

        /// <summary>
        /// Gets the protocol information from device.
        /// </summary>
        void GetProtocolInfoFromDevice();

        /// <summary>
        /// Resets the device ID.
        /// </summary>
        /// <returns>TStatus status object determining success.</returns>
        TStatus ResetDeviceID();
    }
}
