using System;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.TTUFramework.Interface
{
    /// <summary>
    /// Model class for a TD-7 schedule
    /// </summary>
    public class TD7Schedule
    {

        /// <summary>
        /// String containing the name of the schedule as native language
        /// only.
        /// </summary>
        /// <example>TD7 Schedule</example>
        public string ScheduleName { get; set; }
        
        /// <summary>
        /// Integer value represents the instance of the TD-7 schedule configured in the
        /// system configuration
        /// </summary>
        public int ScheduleInstance { get; set; }

        /// <summary>
        /// Contains the URI to get the row of the TD-7 schedule instance as an
        /// XDocument.
        /// </summary>
        public string ScheduleUri { get; set; }

        /// <summary>
        /// Basic constructor
        /// </summary>
        public TD7Schedule()
        {

        }
    }
}
