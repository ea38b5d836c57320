using System;
using System.Linq;
using Melremex.TTU.Data;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// IMultistateOutputPoint will be derived from IMultistateHwPoint and
    /// IMultistateHwPoint will be derived from IHardwarePointBase which
    /// inherits IHwPoint. Any methods / properties common to all hardware
    /// points should be included in IHwPoint. Any methods / properties
    /// common to input hardware points should be included
    /// in IOutputHwPoint and Any methods / properties common to output 
    /// points should be included in IMultistateHwPoint.
    /// </summary>
    public interface IMultistateOutputPoint : IMultistatePointBase, IFeedbackData
    {
        /// <summary>
        /// This deadband is held as a string, while the input point holds its DeadBand as a double.
        /// </summary>
        string Deadband { get; set; } 
        TimeSpan HeartBeatInterval { get; set; }
        IHardwarePointBase HwPoint { get; }
        /// <summary>
        /// The state value that is used when no priority slot is commanded.
        /// </summary>
        int RelinquishDefault { get; set; } 
        int Type { get; set; }
        /// <summary>
        /// The priority level at which this output is written.
        /// </summary>
        int UpdatePriority { get; set; }
        string FeedbackReference { get; set; }
    }
}
