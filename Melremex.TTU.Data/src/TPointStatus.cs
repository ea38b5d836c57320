namespace Melremex.TTU.Data
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Point status
    /// </summary>
    public enum TPointStatus
    {
        /// <summary>
        /// Alarm Status
        /// </summary>
        [TEnumDescriptionAttribute("s100057")]
        Alarm = 0,

        /// <summary>
        /// Fault Status
        /// </summary>
        [TEnumDescriptionAttribute("s100058")]
        Fault = 1,

        /// <summary>
        ///  Override Status 
        /// </summary>
        [TEnumDescriptionAttribute("s100055")]
        Override,

        /// <summary>
        /// Sensor Out Of Service
        /// </summary>
        [TEnumDescriptionAttribute("s100053")]
        Out_Of_Service,

        /// <summary>
        /// Sensor Normal
        /// </summary>
        [TEnumDescriptionAttribute("s100054")]
        Normal,
        sensorError,
        pointNotResponding,
        pointInError = Fault
    }
}
