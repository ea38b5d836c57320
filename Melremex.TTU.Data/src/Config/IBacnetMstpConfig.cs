namespace Melremex.TTU.Data.Config
{
    /// <summary>
    /// Interface for BACnet MS/TP Configuration.
    /// </summary>
    public interface IBacnetMstpConfig
    {
        /// <summary>
        /// Gets the href.
        /// </summary>
        /// <value>The href.</value>
        string Href { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IBacnetMstpConfig"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        bool Enabled { get; }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        int Address { get; }

        /// <summary>
        /// Gets the network number.
        /// </summary>
        /// <value>The network number.</value>
        int NetworkNumber { get; }

        /// <summary>
        /// Gets or sets the baud rate.
        /// </summary>
        /// <value>The baud rate.</value>
        int BaudRate { get; set; }

        /// <summary>
        /// Gets the max masters.
        /// </summary>
        /// <value>The max masters.</value>
        int MaxMasters { get; }

        /// <summary>
        /// Gets the max infoframs.
        /// </summary>
        /// <value>The max infoframs.</value>
        int MaxInfoframs { get; }
    }
}
