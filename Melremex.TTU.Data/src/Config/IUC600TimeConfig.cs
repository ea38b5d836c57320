namespace Melremex.TTU.Data.Config
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
   
    /// <summary>
    /// Represents the time configuration of UC600.
    /// </summary>
    public interface IUC600TimeConfig : ITimeConfig
    {
        /// <summary>
        /// Gets or sets the time zone offset.
        /// </summary>
        /// <value>The time zone offset.</value>
        int TimeZoneOffset { get; set; }

        /// <summary>
        /// Gets or sets the day light start.
        /// </summary>
        /// <value>The day light start.</value>
        IRecurrenceSchedule DayLightStart { get; set; }

        /// <summary>
        /// Gets or sets the day light end.
        /// </summary>
        /// <value>The day light end.</value>
        IRecurrenceSchedule DayLightEnd { get; set; }

        /// <summary>
        /// Retrieves the TimeZones enumerator type
        /// </summary>
        /// <returns>Colleaction of TimeZones instances</returns>
        ICollection GetTimeZones();

        /// <summary>
        /// Returns the collection of UTC time offsets
        /// </summary>
        /// <returns>Dictionary of time zones and utc time offsets</returns>
        Dictionary<string, string> GetTimeOffset();

        /// <summary>
        /// Returns the time zone description
        /// </summary>
        /// <returns>returns time zone description</returns>
        string GetCurrentTimeZoneDescription(String city);

        /// <summary>
        /// Converts to UTC time.
        /// </summary>
        /// <param name="timeZoneTime">Current Time Zone's Time</param>
        /// <returns>UTC time adjusted for Time Zone</returns>
        DateTime ConvertToUtcTime(DateTime timeZoneTime);

        /// <summary>
        /// Gets the time zone time.
        /// </summary>
        /// <returns>DateTime of respective Time Zone</returns>
        DateTime GetTimeZoneTime();

        /// <summary>
        /// Gets the time zone time from local time.
        /// </summary>
        /// <param name="localTime">The local time.</param>
        /// <returns>The time zone time from the local time.</returns>
        DateTime GetTimeZoneTimeFromLocalTime(DateTime localTime);
    }
}
