namespace Melremex.TTU.Data
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Enumeration for the Point type
    /// </summary>
    public enum TPointMajorType
    {
        /// <summary>
        /// Analog type point
        /// </summary>
        [TEnumDescriptionAttribute("s100047")]
        Analog = 0,

        /// <summary>
        /// Binary type point
        /// </summary>
        [TEnumDescriptionAttribute("s100048")]
        Binary,

        /// <summary>
        /// Multi state type point
        /// </summary>
        [TEnumDescriptionAttribute("s100049")]
        MultiState,

        /// <summary>
        /// Unkown point type
        /// </summary>
        [TEnumDescriptionAttribute("s100034")]
        Unknown,
        AnalogPoint = Analog, BinaryPoint = Binary, MultiStatePoint = MultiState, Multistate = MultiState
    }
}
