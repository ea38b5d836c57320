namespace Melremex.TTU.Data.Config
{
    /// <summary>
    /// Interface for BACnet global configuration.
    /// </summary>
    public interface IBacnetGlobalConfig
    {
        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        string DeviceID { get; set; }

        /// <summary>
        /// Gets the amount of time allowed between successive packets within segmented BACnet message.
        /// </summary>
        /// <value>The segment timeout.</value>
        int SegmentTimeout { get; }

        /// <summary>
        /// Gets the amount of time thte device will wait for an acknowledgement to confirmed service request protocol data unit.
        /// </summary>
        /// <value>The APDU timeout.</value>
        int ApduTimeout { get; }

        /// <summary>
        /// Gets or sets the number of times the device will retry an unacknowledged confirmed service request protocol data unit.
        /// </summary>
        /// <value>The APDU retries.</value>
        int ApduRetries { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>The location.</value>
        string Location { get; }

        /// <summary>
        /// Gets the name of the profile.
        /// </summary>
        /// <value>The name of the profile.</value>
        string ProfileName { get; }
    }
}
