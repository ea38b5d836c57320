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
        seconds = 1,
        Hz = 2,
        KHZ = 3,
        Millisecond = ms, Second = seconds, HZ = Hz
    }
}
