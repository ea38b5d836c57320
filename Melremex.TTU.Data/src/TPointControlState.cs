namespace Melremex.TTU.Data
{
    #region Namespace

    using System;

    #endregion

    /// <summary>
    /// Enum for Points Control state.
    /// </summary>
    public enum TPointControlState
    {
        /// <summary>
        /// Out Of Service  (Out of Service)
        /// </summary>
        [TEnumDescriptionAttribute("s100053")]
        OutofService = 0,

        /// <summary>
        /// Normal state (Normal)
        /// </summary>
        [TEnumDescriptionAttribute("s100054")]
        Normal,

        /// <summary>
        /// Overridden  (Overridden)
        /// </summary>
        [TEnumDescriptionAttribute("s100055")]
        Overridden,

        /// <summary>
        /// Timed Override (TimedOverride)
        /// </summary>
        [TEnumDescriptionAttribute("s100056")]
        TimedOverride,

        /// <summary>
        /// Alarm(Alarm)
        /// </summary>
        [TEnumDescriptionAttribute("s100057")]
        Alarm,

        /// <summary>
        /// Faulty (Fault)
        /// </summary>
        [TEnumDescriptionAttribute("s100058")]
        Fault,

        /// <summary>
        /// Locked Out Of State (Locked)
        /// </summary>
        [TEnumDescriptionAttribute("s100059")]
        Locked,

        /// <summary>
        /// Group Override (GroupOverride)
        /// </summary>
        [TEnumDescriptionAttribute("s100564")]
        GroupOverride,
        SensorError,
        PointNotResponding,
        Undefined,
        OutOfService = OutofService, NoOverride = Normal, None = Normal, Override = Overridden, AutoExemption = Overridden,
        ControlTimeRemaining = TimedOverride, Lock = Locked
    }
}
