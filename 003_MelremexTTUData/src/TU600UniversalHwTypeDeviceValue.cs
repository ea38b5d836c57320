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
        RTD = 17
    }
}
