namespace Melremex.TTU.Data
{
    /// <summary>
    /// Types of UC hardware points known to TTU
    /// </summary>
    public enum THwPointTypes
    {
        /// <summary>
        /// Analog input
        /// </summary>
        [TEnumDescriptionAttribute("s100007")]
        AnalogInput = 0,

        /// <summary>
        /// Analog output
        /// </summary>
        [TEnumDescriptionAttribute("s100008")]
        AnalogOutput,

        /// <summary>
        /// Binary input
        /// </summary>
        [TEnumDescriptionAttribute("s100010")]
        BinaryInput,

        /// <summary>
        /// Binary Output
        /// </summary>
        [TEnumDescriptionAttribute("s100011")]
        BinaryOutput,

        /// <summary>
        /// Modulated triac
        /// </summary>
        [TEnumDescriptionAttribute("s100124")]
        ModTriac,

        /// <summary>
        /// UniversalInput
        /// </summary>
        [TEnumDescriptionAttribute("s100032")]
        UniversalInput,

        /// <summary>
        /// Universal Input Output
        /// </summary>
        [TEnumDescriptionAttribute("s100469")]
        UniversalInputOutput,

        /// <summary>
        /// 5" Water column (inH2O) sensor.
        /// </summary>
        [TEnumDescriptionAttribute("s100033")]
        PressureInput,

        /// <summary>
        /// IMC Point
        /// </summary>
        [TEnumDescriptionAttribute("s100123")]
        IMC,
        
        /// <summary>
        /// XM Point
        /// </summary>
        [TEnumDescriptionAttribute("s100123")]
        XM30,
              
        /// <summary>
        /// XM Point
        /// </summary>
        [TEnumDescriptionAttribute("s100123")]
        XM32,

        /// <summary>
        /// XM Point
        /// </summary>
        [TEnumDescriptionAttribute("s100123")]
        XM70,

        /// <summary>
        /// Output Selector hardware point
        /// </summary> 
        [TEnumDescriptionAttribute("s100475")]
        OutputSelctor,

        /// <summary>
        /// Unknown hardware type
        /// </summary>
        [TEnumDescriptionAttribute("s100034")]
        UnKnown,

        IMCPointBi,
        IMCPointBo,
        IMCThermistor,
        Setpoint,
        IMCRawBinaryAnalog,
        UC600_Thermistor,
        UC600_DAT,
        UC600_Dry_Contacts,

        // Other names the parts use for the same hardware types.
        AI = AnalogInput, ANALOG_INPUT = AnalogInput, Analog = AnalogInput, eAnalogInput = AnalogInput, HardwareAi = AnalogInput, HwInput = AnalogInput,
        AO = AnalogOutput, eAnalogOutput = AnalogOutput, HardwareAo = AnalogOutput, eOutput = AnalogOutput, HwOutput = AnalogOutput,
        BI = BinaryInput, eBinaryInput = BinaryInput, HardwareBi = BinaryInput, BIHwInput = BinaryInput,
        BO = BinaryOutput, eBinaryOutput = BinaryOutput, HardwareBo = BinaryOutput, BIHwOutput = BinaryOutput, UC600_Relays = BinaryOutput,
        ModulatingTriac = ModTriac, MODMUTRIAC_OUTPUT = ModTriac, eModTriac = ModTriac, HardwareModTri = ModTriac,
        UI = UniversalInput, UNIVERSAL_INPUT = UniversalInput, eUniversalInput = UniversalInput, HardwareUi = UniversalInput,
        UIO = UniversalInputOutput, HardwareUio = UniversalInputOutput, UniversalAsInput = UniversalInputOutput, UC600_Universals = UniversalInputOutput,
        Press = PressureInput, Pressure = PressureInput, PRESSURE_INPUT = PressureInput, ePressure = PressureInput, HardwarePress = PressureInput,
        OutSelector = OutputSelctor, hwtOutputSelector = OutputSelctor, eOutputSelect = OutputSelctor, HardwareOutSelect = OutputSelctor,
        IMCPointAi = IMC, IMCHardwareInput = IMC,
        eUnknown = UnKnown, NONE = UnKnown
    }
}
