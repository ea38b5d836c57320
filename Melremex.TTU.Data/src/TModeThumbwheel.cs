namespace Melremex.TTU.Data
{
    #region Namespace


    #endregion

    /// <summary>
    /// Mode of ThumbWheel
    /// </summary>
    public enum TModeThumbwheel
    {
        /// <summary>
        /// Sensor operates normally.
        /// </summary>
        Normal_Operation = 0,

        /// <summary>
        /// Sets a flag indicating that the sensor is in Visible Mode.
        /// </summary>
        A = 1,

        /// <summary>
        /// It means that the sensor is in Visible Mode A and in Test Mode A with no PGT override.
        /// </summary>
        AA = 2,
    }
}
