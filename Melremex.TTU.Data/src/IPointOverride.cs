/*
 * Declares override control for a point: it exposes the active priority, the priority array and
 * owners, and the time left on control, and it commands or releases a priority. Priorities appear
 * as strings in some members and as ints in others. The three Set methods take TSmartValue inputs
 * rather than plain values.
 */
using System;
using System.Collections.Generic;
using TOPBase;
using OPSupport;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    public interface IPointOverride
    {
        int Reliability { get; set; }
        int ActivePriority {get; set;}
        /// <summary>
        /// This is nullable, but OverridePoint takes a non-nullable TimeSpan for the control time.
        /// </summary>
        TimeSpan? ControlTimeRemaining { get; set; }
        TPointControlState GetControlState();
        TPointControlState GetAWBControlState();
        string GetPointStatusAsString();
        bool isManualOverride();
        bool IsAWBOverride { get; }
        DateTime? LastControlTime { get;}
        void ReadOverrideInfo();
        string RelinquishDefaultValue { get; }
        Dictionary<int, string> OverridablePriorities { get; }
        /// <summary>
        /// One overload takes the priority as a string and no owner; the other takes an int
        /// priority plus an owner string.
        /// </summary>
        TStatus OverridePoint(object a_value, string a_priority, TimeSpan a_ctlTimeRem, bool a_IsDelayRead);
        TStatus OverridePoint(object a_value, int a_priority, string a_owner, TimeSpan a_ctlTimeRem, bool a_IsDelayRead);
        Dictionary<int, string> PriorityArray { get; }
        Dictionary<int, string> PriorityOwners { get; }
        TStatus ReleasePriority(string a_priorityValue, bool a_IsDelayRead);
        void SetActivePriority(TSmartValue a_pointSV);
        void SetPriorityArray(TSmartValue a_svPriorityArray);
        void SetPriorityOwners(TSmartValue a_svPriorityOwners);
    }
}
