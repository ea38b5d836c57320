using System;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Define the methods for getting and setting the Recurrence Schedule
    /// </summary>
    public interface IRecurrenceSchedule
    {
        /// <summary>
        /// Gets or Sets the ByDay value.
        /// </summary>
        string ByDay { get; set; }
        /// <summary>
        /// ByHour, ByMinute and ByMonth are held as strings, in the same way as ByDay.
        /// </summary>
        string ByHour { get; set; }
        string ByMinute { get; set; }
        string ByMonth { get; set; }

        /// <summary>
        /// Gets or Sets the ByMonthDay value.
        /// </summary>
        string ByMonthDay { get; set; }

        /// <summary>
        /// Method to clear all the values in the Recurrence schedule
        /// </summary>
        void Clear();

        /// <summary>
        /// Method to copy the values in the Recurrence schedule
        /// </summary>
        IRecurrenceSchedule Copy();
        /// <summary>
        /// The number of periods of RecurFrequency between occurrences.
        /// </summary>
        int Interval { get; set; }

        /// <summary>
        /// Indicates whether the Recurrence schedule is Advanced or Simple
        /// </summary>
        bool IsAdvanced { get; set; }

        /// <summary>
        /// Gets and sets the IsModified flag
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// Method to Populate the values from the DataTable
        /// </summary>
        void Populate(TObjectModel.TObjectMgr.TSmartValue a_svRecurrence);

        /// <summary>
        /// Gets and Sets the RecurrenceFrequecy value.
        /// </summary>
        RecurrenceFrequency? RecurFrequency { get; set; }

        /// <summary>
        /// Gets and Sets the Until value
        /// </summary>
        DateTime? Until { get; set; }

        /// <summary>
        /// Method to Update the smart value with the Recurrence values
        /// </summary>
        /// <param name="a_svScheduledRecurrence">The Smart value to be updated.</param>
        void UpdateSmartValue(TObjectModel.TObjectMgr.TSmartValue a_svScheduledRecurrence);
    }
}
