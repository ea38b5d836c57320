namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Enum for Pressure Hardware type
    /// </summary>
    public enum TPressureHwInputType
    {
        /// <summary>
        /// 0-5 'H20 Sensor connection.
        /// </summary>
        [TSupportedDimensions("5,21,22")]
        [TEnumDescriptionAttribute("Enum_HWType_0to5_inH20")]
        H2O0to5 = 1,

        /// <summary>
        /// Input not used.
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100040")]
        NotUsed = 255
    }
}
