/*
 * Alarm severity and alarm state enums; severity numbers rise as urgency falls.
 */
namespace OPSupport.App
{
    public enum AlarmSevierity
    {
        Critical = 1,
        ServiceRequired,
        Warning,
        Information,
        None,
        /// <summary>
        /// High, Medium and Low equal 2, 3 and 4.
        /// </summary>
        High = ServiceRequired,
        Medium = Warning,
        Low = Information
    }

    public enum AlarmState
    {
        normal,
        fault,
        offNormal
    }
}
