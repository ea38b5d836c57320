namespace TOPBase.Queues {
    /// <summary>
    /// Ability to prioritize by implementing a Priority property indicating the
    /// priority level of the class.
    /// </summary>
    public interface IPrioritizable {
        /// <summary>
        /// Only a settable int is required; whether higher or lower means more urgent is left to
        /// the queue.
        /// </summary>
        int Priority { get; set; }
    }
}
