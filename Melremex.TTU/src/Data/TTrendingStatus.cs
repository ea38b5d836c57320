namespace Melremex.TTU.Data
{
    /// <summary>
    /// Unit kinds the hardware points convert locally.
    /// </summary>
    internal static class TTrendingStatus
    {
        internal static class LOCAL_UNIT_TYPES
        {
            /// <summary>
            /// Secondary-control X values are pressures.
            /// </summary>
            internal const OPSupport.Dimensionality PRESSURE = OPSupport.Dimensionality.PressureGaseous;
        }
    }
}
