namespace Melremex.TTU.Data
{
    /// <summary>
    /// Frequency of a recurrence
    /// </summary>
    public enum RecurrenceFrequency
    {
        /// <summary>Every minute</summary>
        MINUTELY = 0,

        /// <summary>Every hour</summary>
        HOURLY = 1,

        /// <summary>Every day</summary>
        DAILY = 2,

        /// <summary>Every week</summary>
        WEEKLY = 3,

        /// <summary>Every month</summary>
        MONTHLY = 4,

        /// <summary>Every year</summary>
        YEARLY = 5
    }
}
