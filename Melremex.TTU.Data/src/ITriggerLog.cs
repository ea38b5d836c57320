using System;
using System.Data;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Define the methods and Properties for a Point Triggered Activity Logs.
    /// </summary>
    public interface ITriggerLog 
    {
        /// <summary>
        /// Gets and Sets the AllowRestart flag.
        /// </summary>
        bool AllowRestart { get; set; }

        /// <summary>
        /// Gets or Sets the Bool trigger value.
        /// </summary>
        bool? BoolTriggerValue { get; set; }

        /// <summary>
        /// Method to clone the current Triggered activity log.
        /// </summary>
        ITriggerLog Copy();

        /// <summary>
        /// Gets or Sets the Integer trigger value.
        /// </summary>
        int? IntTriggerValue { get; set; }

        /// <summary>
        /// Gets and Sets whether the values are modified.
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// Method to Populate the values in the Triggerlog with that of the DataTable.
        /// </summary>
        /// <param name="l_svTriggeredLog">The Data Table which should be populated.</param>
        void Populate(TSmartValue l_svTriggeredLog);

        /// <summary>
        /// Gets or Sets the Post Delay value
        /// </summary>
        TimeSpan PostDelay { get; set; }

        /// <summary>
        /// Gets or sets the Pre Delay value
        /// </summary>
        TimeSpan PreDelay { get; set; }
        
        /// <summary>
        /// Gets or Sets the Real Trigger value
        /// </summary>
        double? RealTriggerValue { get; set; }

        /// <summary>
        /// Gets or Sets the start Date
        /// </summary>
        DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or Sets the start Time
        /// </summary>
        DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or Sets the Stop Date
        /// </summary>
        DateTime StopDate { get; set; }

        /// <summary>
        /// Gets or Sets the Stop Time
        /// </summary>
        DateTime StopTime { get; set; }

        /// <summary>
        /// Gets or Sets the StopWhenFalse Flag
        /// </summary>
        bool StopWhenFalse { get; set; }

        /// <summary>
        /// Gets or Sets the Trigger Condition
        /// </summary>
        TriggerLogCondition? TriggerCondition { get; set; }

        /// <summary>
        /// Gets or Sets the Trigger Point URI
        /// </summary>
        string TriggerPoint { get; set; }

        /// <summary>
        /// Method to update the values in a Smartvalue with the current values in the instance.
        /// </summary>
        /// <param name="a_svTriggerSchedule">The Smart value to be updated.</param>
        void UpdateSmartValue(TSmartValue a_svTriggerSchedule);
    }
}
