namespace Melremex.TTU.Data
{
    /// <summary>
    /// Units of a PWM value
    /// </summary>
    public enum TPWMUnitTypes
    {
        /// <summary>
        /// Milliseconds
        /// </summary>
        ms = 0,

        /// <summary>
        /// Seconds
        /// </summary>
        seconds = 1
    }
}
