namespace Melremex.TTU.Data
{
    /// <summary>
    /// Constants shared by the hardware points.
    /// </summary>
    internal static class THardwarePointConstants
    {
        /// <summary>
        /// Linear points of resistive and output curves are held in kilo units for display and
        /// sent to the device in base units.
        /// </summary>
        internal const double SCALING_FACTOR_KILO = 1000d;
    }
}
