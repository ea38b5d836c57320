namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Communication status with the Parent
    /// </summary>
    public enum TBASCommStatus
    {
        /// <summary>
        /// Communication is up
        /// </summary>
        [TEnumDescriptionAttribute("CommUp")]
        CommUp = 1,

        /// <summary>
        /// Communication is down
        /// </summary>
        [TEnumDescriptionAttribute("CommDown")]
        CommDown = 2,

        /// <summary>
        /// NoBASParent is configured
        /// </summary>
        [TEnumDescriptionAttribute("NoBASParent")]
        NoParentConfigured = 3,
        Unknown = 0
    }
}
