namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;

    using TOPBase;

    /// <summary>
    /// Live status of a binary point, holding its runtime counters and state texts.
    /// </summary>
    public interface IBinaryPointBaseLight : IPointBaseLight, IEquatable<IPointBaseLight>
    {
        #region Properties
        string ActiveText { get; set; }
        bool ActualValue { get; set; }
        /// <summary>
        /// Accumulated time in the active state. It is cleared by ResetActiveTime.
        /// </summary>
        TimeSpan ActiveTime { get; }
        
        /// <summary>
        /// Gets the available value list.
        /// </summary>
        /// <value>The available value list.</value>
        Dictionary<bool, string> AvailableValueList { get; }
        
        /// <summary>
        /// Gets the change of state count.
        /// </summary>
        /// <value>The change of state count.</value>
        int ChangeOfStateCount { get; }
        
        /// <summary>
        /// Gets or sets the inactive text.
        /// </summary>
        /// <value>The inactive text.</value>
        string InactiveText { get; set; }
        
        /// <summary>
        /// The number of starts counted for the point. It is separate from ChangeOfStateCount,
        /// which ResetCosCount clears.
        /// </summary>
        int NumOfStarts { get; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Gets the value text.
        /// </summary>
        /// <param name="a_value">if set to <c>true</c> [a_value].</param>
        /// <returns>Value Text for the Value</returns>
        string GetValueText(bool a_value);

        /// <summary>
        /// Resets the active time.
        /// </summary>
        TOPBase.TStatus ResetActiveTime();

        /// <summary>
        /// Resets the cos count.
        /// </summary>
        TOPBase.TStatus ResetCosCount();

        #endregion
    }
}
