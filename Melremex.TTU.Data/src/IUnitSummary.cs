namespace Melremex.TTU.Data
{
    #region Using Directives
    using System.ComponentModel;
    using Melremex.TTU.Data;
    using OPSupport.App;

    #endregion
    /// <summary>
    /// Interface for device summary
    /// </summary>
    public interface IUnitSummary
    {
        /// <summary>
        /// Gets summary of out of service points
        /// </summary>
        /// <value>The out of service point count.</value>
        int OutOfServicePointCount { get; }

        /// <summary>
        /// Gets a count of the points that are overriden.
        /// </summary>
        /// <value>The override point count.</value>
        int OverridePointCount { get; }

        /// <summary>
        /// Gets count of the Points that have timed overridden
        /// </summary>
        /// <value>The timed override point count.</value>
        int TimedOverridePointCount { get; }

        /// <summary>
        /// Gets summary count of alarms
        /// </summary>
        /// <value>The active alarm count.</value>
        int ActiveAlarmCount { get; }

        /// <summary>
        /// Gets the Highest active alarm.
        /// </summary>
        /// <value>The active highiest alarm.</value>
        AlarmSevierity ActiveHighiestAlarm { get; }

        /// <summary>
        /// Load the Summary information from the device
        /// </summary>
        /// <param name="a_worker">Background Worker thread</param>
        /// <param name="a_evtArgs">The event args indicates that the progress is done during download.</param>
        /// <returns>Status</returns>
        /// <remarks>Sets all the summary properties</remarks>
        TOPBase.TStatus LoadSummaryData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);
    }
}
