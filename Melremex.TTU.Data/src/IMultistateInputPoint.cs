using System.Collections.Generic;
using OPSupport;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// IMultistateInputPoint will be derived from IMultistateHwPoint and
    /// IMultistateHwPoint will be derived from IHardwarePointBase which
    /// inherits IHwPoint. Any methods / properties common to all hardware
    /// points should be included in IHwPoint. Any methods / properties
    /// common to input hardware points should be included
    /// in IMultistateInputPoint. Any methods / properties common to output 
    /// points should be included in IMultistateHwPoint.
    /// </summary>
    public interface IMultistateInputPoint : IMultistatePointBase
    {
        /// <summary>
        /// State values that count as alarm states for this input.
        /// </summary>
        ICollection<int> AlarmValues { get; set; } 
        double DeadBand { get; set; } 
        /// <summary>
        /// State values that count as fault states for this input.
        /// </summary>
        ICollection<int> FaultValues { get; set; } 
        IHardwarePointBase HwPoint { get; } 
        /// <summary>
        /// Hides the base PointStatusInfo and narrows it to the input-specific light type.
        /// </summary>
        new IMultistateInputPointLight PointStatusInfo { get; } 
    }
}
