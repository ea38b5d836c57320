namespace Melremex.TTU.Data.Config
{
    using System.Collections.Generic;
    using OPSupport;
    using Melremex.TTU.Data;

    /// <summary>
    /// Interface for configuration.
    /// </summary>
    public interface IConfig
    {
        /// <summary>
        /// Gets or sets the dimensions.
        /// </summary>
        /// <value>The dimensions.</value>
        List<IDimension> Dimensions { get; set; }

        /// <summary>
        /// Gets the BACnet global.
        /// </summary>
        /// <value>The BACnet global.</value>
        IBacnetGlobalConfig BacnetGlobal { get; }

        /// <summary>
        /// Gets the BACnet mstp.
        /// </summary>
        /// <value>The BACnet mstp.</value>
        IBacnetMstpConfig BacnetMstp { get; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        ITimeConfig Time { get; }

        /// <summary>
        /// Gets the baud rates.
        /// </summary>
        /// <value>The baud rates.</value>
        List<int> ApplicableBaudRates { get; }

        /// <summary>
        /// Gets the BAS communication status.
        /// </summary>
        /// <value>The BAS communication status.</value>
        TBASCommStatus BASCommunicationStatus { get; }

        /// <summary>
        /// Sets the device ID.
        /// </summary>
        /// <param name="a_deviceID">The device ID.</param>
        /// <returns>true/false</returns>
        bool SetDeviceID(string a_deviceID);

        /// <summary>
        /// Sets the baud rate.
        /// </summary>
        /// <param name="a_BaudRate">The baud rate.</param>
        /// <returns>true/false</returns>
        bool SetBaudRate(int a_BaudRate);

        /// <summary>
        /// Resets the device ID.
        /// </summary>
        /// <returns>true/false</returns>
        bool ResetDeviceID();

        /// <summary>
        /// Saves the configuration to the device.
        /// </summary>
        /// <returns>true/false</returns>
        bool Save();
    }
}
