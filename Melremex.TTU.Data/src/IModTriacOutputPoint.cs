namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines the data structures and method signatures for the modulating triac outputs in
    /// a device supporting modulating triacs.
    /// </summary>
    public interface IModTriacOutputPoint : IHardwarePointBase
    {
        /// <summary>
        /// Index of the triac that drives the output down. It pairs with IncrementingTriac.
        /// </summary>
        int DecrementingTriac { get; set; }
        bool Enable { get; set; }
        int IncrementingTriac { get; set; }
        /// <summary>
        /// MinDriveTime and StrokeTime are held as long values; their units are set by the
        /// implementation.
        /// </summary>
        long MinDriveTime { get; set; }
        long StrokeTime { get; set; }
    }
}
