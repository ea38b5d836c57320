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
        Hardware_Point
    }
}
