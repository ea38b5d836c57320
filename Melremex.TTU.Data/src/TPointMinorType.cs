namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion
    /// <summary>
    /// Enum for the points Minor type 
    /// </summary>
    public enum TPointMinorType
    {
        /// <summary>
        /// Input type point
        /// </summary>
        [TEnumDescriptionAttribute("s100050")]
        Input = 0,

        /// <summary>
        /// Output type point
        /// </summary>
        [TEnumDescriptionAttribute("s100051")]
        Output,

        /// <summary>
        /// Varaiable type point
        /// </summary>
        [TEnumDescriptionAttribute("s100052")]
        Variable,

        /// <summary>
        /// Unknown type of point
        /// </summary>
        [TEnumDescriptionAttribute("s100034")]
        Unknown,
        NCIdatalog,
        Value = Variable
    }
}
