namespace Melremex.TTU.Data.Config
{
    #region Using Directives

    using System;
    using Melremex.TTU.Data;

    #endregion

    /// <summary>
    /// Represents the time settings of the device.
    /// </summary>
    public interface ITimeConfig
    {
        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>The time zone.</value>
        string TimeZone { get; set; }

        /// <summary>
        /// Gets the SNTP server.
        /// </summary>
        /// <value>The NTP server.</value>
        string NTPServer { get; }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>The current time.</value>
        DateTime CurrentTime { get; set; }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>returns true/false</returns>
        bool Save();
    }
}
