namespace Melremex.TTU.Data
{
    /// <summary>
    /// Mode of the output selector
    /// </summary>
    public enum OutputSelectorMode
    {
        /// <summary>
        /// Unknown mode
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// Idle
        /// </summary>
        Idle = 1,

        /// <summary>
        /// Delay between states
        /// </summary>
        Delay_Between_States = 2,

        /// <summary>
        /// Warm up
        /// </summary>
        WarmUp = 3,
        Sequence = 4
    }
}
