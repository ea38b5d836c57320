namespace Melremex.TTU.Data
{
    #region Namespace


    #endregion

    /// <summary>
    /// Types of factory locks
    /// </summary>
    public enum TFactoryLocks
    {
        /// <summary>
        /// Locks Configuration tab
        /// </summary>
        Configuration = 0,

        /// <summary>
        /// Locks Alarm tab
        /// </summary>
        Alarm,

        /// <summary>
        /// Locks Tgp Tab
        /// </summary>
        Tgp,

        /// <summary>
        /// Locks Commands to Unit.
        /// </summary>
        Command,
        FactoryLock,
        ForceableDisableLock,
        ReferenceLock,
        ConfigurationLock = Configuration, configuration = Configuration, priorityArrayLock = Command
    }
}
