namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines a mutex that indicates that the datalog queue is available to accept more
    /// logs.
    /// </summary>
    public class DatalogsMutex
    {
        /// <summary>
        /// This is one static flag for the whole process, not a real mutex. Reading and setting it
        /// are separate steps, so two threads can both see it clear before either one sets it.
        /// </summary>
        static bool m_isBusy;
        /// <summary>
        /// Gets/sets whether or not a thread has access to insert new datalogs in the
        /// queue.
        /// </summary>
        public static bool IsBusy
        {
            get { return m_isBusy; }
            set { m_isBusy = value; }
        }
    }
}
