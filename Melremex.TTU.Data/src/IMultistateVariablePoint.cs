/*
 * Adds alarm and fault value sets, a heartbeat interval and a relinquish default to a multistate
 * point.
 */
using System;
using System.Collections.Generic;
using TOPBase;

namespace Melremex.TTU.Data
{
    public interface IMultistateVariablePoint : IMultistatePointBase
    {
        ICollection<int> AlarmValues { get; set; }
        ICollection<int> FaultValues { get; set; }
        TimeSpan HeartBeatInterval { get; set; }
        /// <summary>
        /// This hides the base PointStatusInfo, so the member returned depends on which interface
        /// type the caller uses.
        /// </summary>
        new IMultistateValuePointLight PointStatusInfo { get; }
        int RelinquishDefault { get; set; } 
    }
}
