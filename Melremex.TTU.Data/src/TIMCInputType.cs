namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Indicates the type of the Hardware connected to input.
    /// </summary>
    public enum TIMCInputType
    {
        /// <summary>
        /// Input is connected with Resistive Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 19)]
        [TEnumDescriptionAttribute("Enum_HWType_Resistive")]
        Resistive = 1,

        /// <summary>
        /// Input is connected with Thermister type.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thermister")]
        Thermister,

        /// <summary>
        /// Input is connected with ThumbWheel type.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thumbweel")]
        Thumbwheel,

        /// <summary>
        /// Input is connected with Voltage Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("Enum_HWType_Voltage")]
        Voltage,

        /// <summary>
        /// Input is connected with Current Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("Enum_HWType_Current")]
        Current,

        /// <summary>
        /// Input is connected with Pulse Accumulator Sensor type.
        /// </summary>
        [TSupportedDimensions("-1", 14)]
        [TEnumDescriptionAttribute("Enum_HWType_PulseAccumulator")]
        Pulse_Accumulator,

        /// <summary>
        /// Input is connected with RTD_375.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_RTD_375")]
        RTD375,

        /// <summary>
        /// Input is connected with RTD_385.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_RTD_385")]
        RTD385,

        /// <summary>
        /// Input is connected with RTD_672.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_RTD_672")]
        RTD672,

        /// <summary>
        /// Input is connected with RTD_Balco_500.
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_RTD_Balco")]
        RTDBalco,

        /// <summary>
        /// Input is connected with 2.252kOhm_@_25deg_Thermister
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thermister_2252")]
        Thermistor2252,

        /// <summary>
        /// Input is connected with 20kOhm_@_25deg_Thermister
        /// </summary>
        [TSupportedDimensions("1, 2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thermister_20")]
        Thermistor20,

        /// <summary>
        /// Input is connected with 100kOhm_@_25deg_Thermister
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thermister_100")]
        Thermistor100,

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
        Thermistor10K = 14,
        Thermistor20K,
        ExponentialCurve,
        ResistiveAn3K,
        None = Unknown, VoltageRange = Voltage, CurrentRange = Current, Discrete = Pulse_Accumulator, Temperature = Thermister,
        SchaevitzLVDT = RTD375, SchaevitzLVIT = RTD385, SchaevitzHATS = RTD672, SchaevitzL2K = RTDBalco,
        SchaevitzHSCA = Thermister, SchaevitzHSCR = Thermistor2252, ValcomVPT1001 = Thermistor100, ValcomVPT3001 = Thermistor20
    }
}
