namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Enum which defines the types of points.
    /// </summary>
    public enum TPointType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [TEnumDescriptionAttribute("s100034")]
        Unknown = 0,

        /// <summary>
        /// Analog input point type
        /// </summary>
        [TEnumDescriptionAttribute("s100007")]
        Analog_Input,

        /// <summary>
        /// Analog output point type
        /// </summary>
        [TEnumDescriptionAttribute("s100008")]
        Analog_Output,

        /// <summary>
        /// Analog variable point type
        /// </summary>
        [TEnumDescriptionAttribute("s100009")]
        Analog_Variable,

        /// <summary>
        /// Binary input point type
        /// </summary>
        [TEnumDescriptionAttribute("s100010")]
        Binary_Input,

        /// <summary>
        /// Binary Output point type
        /// </summary>
        [TEnumDescriptionAttribute("s100011")]
        Binary_Output,

        /// <summary>
        /// Binary Variable point type
        /// </summary>
        [TEnumDescriptionAttribute("s100012")]
        Binary_Variable,

        /// <summary>
        /// MultiState_Input point type
        /// </summary>
        [TEnumDescriptionAttribute("s100013")]
        MultiState_Input,

        /// <summary>
        /// MultiState_Output point type
        /// </summary>
        [TEnumDescriptionAttribute("s100014")]
        MultiState_Output,

        /// <summary>
        /// MultiState_Variable point type
        /// </summary>
        [TEnumDescriptionAttribute("s100015")]
        MultiState_Variable,

        /// <summary>
        /// HardwarePint Point Type
        /// </summary>
        [TEnumDescriptionAttribute("s100104")]
        Hardware_Point,

        /// <summary>
        /// Every point type at once
        /// </summary>
        All,

        /// <summary>
        /// Display data, command, feedback, terminating, differential pressure, interlock and
        /// UC600 output point types
        /// </summary>
        DisplayData,
        Command,
        Feedback,
        TERMINATING,
        PT_DIFFP,
        Interlock,
        TTU_UC600OutputType,

        // Other names the parts use for the same types.
        None = Unknown, NOPOINT = Unknown, Undefined = Unknown, eUnknown = Unknown, DEFAULT = Unknown, Generic = Unknown,
        Unconfigured = Unknown, NotReferenced = Unknown, STANDARD = Unknown, BASIC_POINT = Unknown, ePhysical = Unknown, ptPhysical = Unknown,
        AI = Analog_Input, ANALOG_INPUT = Analog_Input, AnalogInput = Analog_Input, Analog = Analog_Input, Input = Analog_Input, PT_AI = Analog_Input, APR = Analog_Input,
        AO = Analog_Output, ANALOG_OUTPUT = Analog_Output, ANALOG_OUTPUT_POINT = Analog_Output, AnalogOutput = Analog_Output, OutputAnalog = Analog_Output,
        eAnalog_Output = Analog_Output, ModTriacOutput = Analog_Output, BOC = Analog_Output,
        AV = Analog_Variable, ANALOG_VALUE_POINT = Analog_Variable, AnalogValue = Analog_Variable, AnalogVariable = Analog_Variable, Value = Analog_Variable,
        AnalogValueSetpoint = Analog_Variable,
        BI = Binary_Input, BINARY_INPUT = Binary_Input, BinaryInput = Binary_Input, Binary = Binary_Input, POINT_BINARYINPUT = Binary_Input, BIR = Binary_Input,
        BO = Binary_Output, BINARY_OUTPUT = Binary_Output, BinaryOutput = Binary_Output, OutputBinary = Binary_Output, POINT_BINARYOUTPUT = Binary_Output,
        eBinary_Output = Binary_Output, BOR = Binary_Output,
        BV = Binary_Variable, BinaryValue = Binary_Variable, BinaryVariable = Binary_Variable, POINT_BINARYVARIABLE = Binary_Variable,
        MI = MultiState_Input, MULTISTATE_INPUT = MultiState_Input, MultiStateInput = MultiState_Input, MultistateInput = MultiState_Input,
        multistateInput = MultiState_Input, EnumeratedInput = MultiState_Input, Multistate = MultiState_Input, PT_MI = MultiState_Input, MPR = MultiState_Input,
        MixedAnalogInput = MultiState_Input,
        MO = MultiState_Output, MULTISTATE_OUTPUT = MultiState_Output, MultiStateOutput = MultiState_Output, MultistateOutput = MultiState_Output,
        multistateOutput = MultiState_Output, EnumeratedOutput = MultiState_Output, eMulti_State_Output = MultiState_Output, MOC = MultiState_Output,
        MV = MultiState_Variable, MULTISTATE_VALUE = MultiState_Variable, MultiStateValue = MultiState_Variable, MultistateValue = MultiState_Variable,
        EnumeratedVariable = MultiState_Variable,
        Hardware = Hardware_Point,
        PointCollection = All
    }
}
