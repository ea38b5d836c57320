namespace Melremex.TTU.Data
{
    #region Namespaces

    using System;

    #endregion

    /// <summary>
    /// Enum for SSC communication state
    /// </summary>
    public enum TSCCommunicationStatus
    {
        /// <summary>SC communication is up</summary>
        Communications_Up,
        
        /// <summary>SC communication is down</summary>
        Communications_Down,

        /// <summary>SC communication is not configured</summary>
        Not_Configured
    }
}
