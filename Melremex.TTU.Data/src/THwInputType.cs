namespace Melremex.TTU.Data
{
    #region Namespace


    #endregion

    /// <summary>
    /// Hardware type of the Input
    /// </summary>
    public enum THwInputType
    {
        /// <summary> 
        /// Resistive type 
        /// </summary>
        [TSupportedDimensions("-1",19)]
        [TEnumDescriptionAttribute("s100037")]
        Resistive = 1,

        /// <summary>
        /// Thermister type 
        /// </summary>
        [TSupportedDimensions("1, 2")]
        [TEnumDescriptionAttribute("s100038")]
        Thermister,

        /// <summary>
        /// ThumbWheel 
        /// </summary>
        [TSupportedDimensions("1,2")]
        [TEnumDescriptionAttribute("s100039")]
        Thumbwheel,

        /// <summary>
        /// Input not used 
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100040")]
        NotUsed = 255,

        /// <summary>
        /// UnKnown hardware type
        /// </summary>
        [TSupportedDimensions("0")]
        [TEnumDescriptionAttribute("s100034")]
        Unknown = 0,
        qSWITCH = 4,
        qTOV = 5,
        NONE = NotUsed, Unused = NotUsed, NoneAssigned = NotUsed, eUnknown = Unknown, qNOT_CHOOSEN = Unknown,
        qSENSOR = Resistive, TemperatureSetpoint = Thumbwheel
    }
}
