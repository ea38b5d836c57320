using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines the data structures and method signatures for the differential pressure 
    /// inputs in a device supporting differential pressure inputs.
    /// </summary>
    public interface IPressureHwInputPoint : IHardwarePointBase, IDimensionality
    {
        /// <summary>
        /// The filter setting of the pressure input.
        /// </summary>
        int Filter { get; set; }
    }
}
