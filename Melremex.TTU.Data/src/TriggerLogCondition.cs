namespace Melremex.TTU.Data
{
    /// <summary>
    /// Condition that triggers a log
    /// </summary>
    public enum TriggerLogCondition
    {
        /// <summary>Less than</summary>
        lessThan = 0,

        /// <summary>Greater than</summary>
        greaterThan = 1,

        /// <summary>Equal to</summary>
        equalTo = 2,

        /// <summary>Not equal to</summary>
        notEqualTo = 3,
        Default = 4
    }
}
