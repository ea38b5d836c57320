/*
 * Holds a point's event enable flags, event time delay, notification class and notify type; Copy
 * returns a separate IPointAlarmingInfo instance.
 */
using System;

namespace Melremex.TTU.Data
{
    public interface IPointAlarmingInfo
    {
        IPointAlarmingInfo Copy();
        bool EventEnableFault { get; set; }
        bool EventEnableNormal { get; set; }
        bool EventEnableOffNormal { get; set; }
        TimeSpan EventTimeDelay { get; set; }
        int NotificationClass { get; set; }
        string NotifyType { get; set; }
    }
}
