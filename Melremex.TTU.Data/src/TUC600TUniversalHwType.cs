namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Universal hardware types in Controller.
    /// </summary>
    public enum TUC600TUniversalHwType
    {
        /// <summary>
        /// Input is connected with Resistive Sensor type.
        /// </summary>
        [TSupportedDimensions("-1",19)]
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
        [TSupportedDimensions("1,2",1)]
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
        /// Input is connected with BinaryInput   type.
        /// </summary>
        [TEnumDescriptionAttribute("s100010")]
        Binary_Input,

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
        /// Input is connected with Thermister_10_TypeIII
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("Enum_HWType_Thermister_10_TypeIII")]
        Thermistor10 = 16,

        /// <summary>
        /// Output connected with Voltage Sensor Type
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("Enum_HWType_Voltage_Output")]
        Voltage_Output = 32,

        /// <summary>
        /// Output connected with Current Sensor Type
        /// </summary>
        [TSupportedDimensions("-1", 25)]
        [TEnumDescriptionAttribute("Enum_HWType_Current_Output")]
        Current_Output,

        /// <summary>
        /// Output connected with PWM Sensor Type
        /// </summary>
        [TSupportedDimensions("25")]
        [TEnumDescriptionAttribute("Enum_HWType_PWM_Output")]
        PWM_Output,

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
        BinaryOutput = 35,
        TriStateOutput,
        ThermistorInput,
        GPThermistorInput,
        ExpansionResistiveInput,
        ResistiveAn3K,
        ResistiveAn10K,
        ExponentialCurve,
        NAEngUnits,
        Pressure4_20mA,
        Pressure0_10V,
        Pressure0_5V,
        TemperatureOutSide,
        TemperatureLTG,
        TemperatureLid,
        TemperatureDuct,
        TemperatureWaterIntlc,
        TemperatureLTGWaterIntlc,
        TemperatureReturn,
        TemperatureSuction,
        TemperatureSpace,
        TemperatureWaterEntering,
        LowTempThermostat,
        HighTempThermostat,
        None = NotUsed, NotUsedZero = Unknown, Unconfigured = Unknown,
        Resistance = Resistive, ResistiveInput = Resistive, Universal0_10 = Voltage, VDCInput = Voltage,
        Universal4_20 = Current, Current0_20mA = Current, AnalogOutput = Voltage_Output, PWM = PWM_Output,
        Thermistor10k = Thermister, Thermistor10kTypeIII = Thermistor10, Thermistor20k = Thermistor20, Thermistor100k = Thermistor100,
        RTD375_1k = RTD375, RTD385_1k = RTD385, RTD672_1k = RTD672, RTDBalco_1k = RTDBalco,
        // Expansion module names for the same curves.
        ExpansionThermistorInput = Thermister, ExpansionThermistor1Input = Thermistor2252, ExpansionThermistor2Input = Thermistor20,
        ExpansionThermistor3Input = Thermistor100, RTD1KP385Input = Thermistor10,
        Thermistor1Input = RTD375, Thermistor2Input = RTD385, Thermistor3Input = RTD672, RTD100Input = RTDBalco
    }
}
