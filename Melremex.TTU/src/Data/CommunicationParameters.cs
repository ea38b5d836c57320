namespace Melremex.TTU.Data
{
    /// <summary>
    /// This class holds the Id and name for a device
    /// </summary>
    public class CommunicationParameters
    {
        /// <summary>
        /// Holds the device identity; neither value is checked here.
        /// </summary>
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
    }
}
