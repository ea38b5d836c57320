using System;
using System.Collections.Generic;
using OPSupport;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// State Point Operations
    /// </summary>
    public interface IMultistatePointBase : IEquatable<IPointBase>, IPointBase
    {
        /// <summary>
        /// Number of states. It should agree with the number of entries in StateValue.
        /// </summary>
        int NoOfStates { get; set; }
        IMultistatePointBaseLight PointStatusInfo { get; } 
        /// <summary>
        /// Maps each state value to its state text.
        /// </summary>
        Dictionary<int, string> StateValue { get; set; } 
    }

    /// <summary>
    /// State Point Operations common for all software routines
    /// </summary>
    public interface IMultistatePointBaseLight : IPointBaseLight
    {
        // Only includes methods / properties common to all software state points      
        string GetStateTextForValue(int a_value); //Gets the state text for the Value
        /// <summary>
        /// Maps each state value to its display text.
        /// </summary>
        Dictionary<int, string> StateText { get; set; } //holds the int values and the value definitions
    }
}
