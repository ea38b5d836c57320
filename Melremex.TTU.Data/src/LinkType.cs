namespace Melremex.TTU.Data
{
    /// <summary>
    /// Type of the communication link
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// BACnet link
        /// </summary>
        BACnet = 0,

        /// <summary>
        /// LON link
        /// </summary>
        LON = 1
    }
}
