namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Indicates the type of the Hardware connected to input
    /// </summary>
    public enum TUniversalHwInputType
    {
        /// <summary>
        /// Input is connected with Resistive Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 19)]
        [TEnumDescriptionAttribute("s100037")]
        Resistive = 1,

        /// <summary>
        /// Input is connected with Thermister type.
        /// </summary>
        [TSupportedDimensions("1, 2")]
        [TEnumDescriptionAttribute("s100038")]
        Thermister,

        /// <summary>
        /// Input is connected with ThumbWheel type.
        /// </summary>
        [TSupportedDimensions("1")]
        [TEnumDescriptionAttribute("s100039")]
        Thumbwheel,

        /// <summary>
        /// Input is connected with Voltage Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("s100041")]
        Voltage,

        /// <summary>
        /// Input is connected with Current Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("s100042")]
        Current,

        /// <summary>
        /// Input is connected with Binary Input type.
        /// </summary>
        [TEnumDescriptionAttribute("s100010")]
        Binary_Input,

        /// <summary>
        /// Input is connected with Pulse Accumulator Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 14)]
        [TEnumDescriptionAttribute("s100044")]
        Pulse_Accumulator,

        /// <summary>
        /// Input not used.
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100040")]
        NotUsed = 255,

        /// <summary>
        /// Unknown input
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100034")]
        Unknown = 0,
        ExponentialCurve = 8,
        NONE = NotUsed, AI_INVALID = Unknown, RESISTIVE_TEMPERATURE = Resistive, SENSOR_TEMPERATURE = Thermister,
        Temperature = Thermister, VOLTAGE = Voltage, CURRENT = Current, DRY_CONTACT = Binary_Input,
        HIGH_TEMPERATURE_LOW = Pulse_Accumulator
    }
}
