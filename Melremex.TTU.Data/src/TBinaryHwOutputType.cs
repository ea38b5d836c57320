namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Enum for the binary Hardware output type 
    /// </summary>
    public enum TBinaryHwOutputType
    {
        /// <summary>
        /// Relay 
        /// </summary>
        [TEnumDescriptionAttribute("s100035")]
        Relay = 1,

        /// <summary>
        /// Triac
        /// </summary>
        [TEnumDescriptionAttribute("s100036")]
        Triac
    }
}
