namespace Melremex.TTU.Data
{
    using System;

    /// <summary>
    /// Binary output contract: heartbeat, minimum on and off times, a relinquish default flag,
    /// update priority and the linked hardware point, plus the feedback members of IFeedbackData.
    /// </summary>
    public interface IBinaryOutputPoint : IBinaryPointBase, IPointBase, IEquatable<IPointBase>,IFeedbackData
    {
        #region Properties

        System.TimeSpan HeartBeatInterval { get; set; }

        IHardwarePointBase HwPoint { get; }

        System.TimeSpan MinOffTime { get; set; }

        System.TimeSpan MinOnTime { get; set; }

        IBinaryOutputPointLight PointStatusInfo { get; }
        bool RelinquishDefaultFlag { get; set; }

        int UpdatePriority { get; set; }

        #endregion Properties

        #region Properties
        /// <summary>
        /// Settable here although IFeedbackData declares it get-only; one public read-write
        /// property in a class satisfies both.
        /// </summary>
        string FeedbackReference { get; set; }
        #endregion

    }
}
