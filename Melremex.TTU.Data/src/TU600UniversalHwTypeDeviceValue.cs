namespace Melremex.TTU.Data
{
    #region Namespaces


    #endregion

    /// <summary>
    /// Returns UC600 Universal Hardware type(value only)
    /// </summary>
    public enum TU600UniversalHwTypeDeviceValue
    {
        /// <summary>Non_Melremex_Thermistor</summary>
        Non_Melremex_Thermistor = 16,

        /// <summary>RTD</summary>
        RTD = 17,

        Thermistor = Non_Melremex_Thermistor, RTD1KPlatinum1Input = Non_Melremex_Thermistor, Thermistor1Input = RTD
    }
}
