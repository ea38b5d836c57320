namespace Melremex.TTU.Data
{
    #region Namespaces


    #endregion

    /// <summary>
    /// Enumeration indicates the Current fixed providers state
    /// </summary>
    public enum TTgp2ProgCurrentState
    {
        /// <summary>Program is idle</summary>
        Program_is_idle,

        /// <summary>Program is waiting to be started</summary>
        Program_is_waiting_to_be_started,

        /// <summary>Program is running</summary>
        Program_is_running
    }
}
