using TOPBase;

namespace Melremex.TTU.Data
{
   /// <summary>
   /// Overrideable points are points to which dynamic commands can be
   /// sent. Overrideable points have 17 priorities.
   /// </summary>
   public interface IPointOverrideable
    {
        /// <summary>
        /// The value the point goes back to once every priority is released.
        /// </summary>
        string RelinquishDefault { get; }
        IPointOverride OverrideInfo { get; }
        TStatus Override(object a_value, string a_priority, System.TimeSpan a_ctlTimeRem, bool a_IsDelayRead);
    }
}
