namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Interface should be implemented by the classes who want to send something to a specific location.
    /// </summary>
    public interface ISendInfo
    {
        /// <summary>
        /// Performs the send the implementing class was set up with.
        /// </summary>
        void Process();
    }
}
