using System;
using System.Data;
using System.Linq;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines the methods and properties of a Schedule Log.
    /// </summary>
    public interface IScheduleLog
    {
        /// <summary>
        /// Method to clone the schedule activity log.
        /// </summary>
        IScheduleLog Copy();

        /// <summary>
        /// Gets/Sets the duration value.
        /// </summary>
        TimeSpan? Duration { get; set; }

        /// <summary>
        /// Indicates whether the schedule is Advanced or Simple
        /// </summary>
        bool IsAdvanced { get; set; }

        /// <summary>
        /// Indicates whether the values have been modified
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// Populates the values into the instance from the DataTable
        /// </summary>
        /// <param name="a_svScheduledLog">The DataTable contained the values to be populated.</param>
        void Populate(TSmartValue a_svScheduledLog);

        /// <summary>
        /// Gets/Sets the recurrence schedule for this activity log.
        /// </summary>
        IRecurrenceSchedule ScheduledRecurrence { get; set; }

        /// <summary>
        /// Gets/Sets the start date
        /// </summary>
        DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets/Sets the start time
        /// </summary>
        DateTime? StartTime { get; set; }

        /// <summary>
        /// Gets/Sets the stop date
        /// </summary>
        DateTime? StopDate { get; set; }

        /// <summary>
        /// Gets/Sets the stop time.
        /// </summary>
        DateTime? StopTime { get; set; }

        /// <summary>
        /// Method to update the values in the Smart value with the current instance values.
        /// </summary>
        /// <param name="a_svScheduledLog">The Smart value to be updated.</param>

        void UpdateSmartValue(TObjectModel.TObjectMgr.TSmartValue a_svScheduledLog);
    }
}
