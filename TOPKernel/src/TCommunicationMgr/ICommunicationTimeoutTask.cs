namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Interface should be implemented by the classes who want to be called periodically by the timer.
    /// It should have only the timer methods inside.
    /// </summary>
    public interface ICommunicationTimeoutTask
    {
        /// <summary>
        /// Called on every timer tick, so it should return quickly.
        /// </summary>
        void TimerProcess();
    }
}
