using System;

namespace OPSupport
{
    /// <summary>
    /// This class make sure that the connection to the remote service is alive
    /// </summary>
    public class ConnectionLiveStatus
    {
        #region public Member Variables
        /// <summary>
        /// This field indicate that the connection is alive or dead.
        /// Other class can make use of this value to know the connection status.
        /// True - Communication still possible
        /// False - Communication not possible.
        /// </summary>
        static public bool IsConnectionAlive;
        /// <summary>
        /// The time stamp of the last message received from the remote service.
        /// This field is used to determine when was the last time 
        /// the sysmon application had communication with the target service. 
        /// </summary>
        static public DateTime LastCommTime;
        #endregion
   

    }
}
