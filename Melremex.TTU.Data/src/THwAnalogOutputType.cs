namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Enum for the Analog Hardware Output type.
    /// </summary>
    public enum THwAnalogOutputType
    {
        /// <summary>
        /// Voltage.
        /// </summary>
        [TSupportedDimensions("-1")]
        [TEnumDescriptionAttribute("s100041")]
        Voltage = 1,

        /// <summary>
        /// Current.
        /// </summary>
        [TSupportedDimensions("-1")]
        [TEnumDescriptionAttribute("s100042")]
        Current,

        /// <summary>
        /// PWM.
        /// </summary>
        [TSupportedDimensions("-1")]
        [TEnumDescriptionAttribute("s100043")]
        PWM,

        /// <summary>
        /// Binary Input.
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100010")]
        BinaryInput,

        /// <summary>
        /// Not used.
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100040")]
        NotUsed = 255,
        eUnknown = 0,
        Exponential = 5,
        e0To10V = Voltage, e4To20MA = Current, eDig = BinaryInput
    }
}
