namespace Melremex.TTU.Data
{
    #region Namespace

    using System;

    #endregion

    /// <summary>
    /// Enum for Visible Thermister mode
    /// </summary>
    public enum TModeThermister
    {
        /// <summary>
        /// To put the device in Idle mode
        /// </summary>
        Idle = 0,

        /// <summary>
        /// To request for timed override
        /// </summary>
        Timed_Override_Requested,

        /// <summary>
        /// To request timed override cancel 
        /// </summary>
        Timed_Override_Request_Cancelled,
    }
}
