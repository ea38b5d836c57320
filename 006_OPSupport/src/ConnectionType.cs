namespace OPSupport
{
    /// <summary>
    /// This enumeration gives the possible connection types between GUI and host.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Connection is established between GUI and Host using USB.
        /// </summary>
        USB,

        /// <summary>
        /// Connection is established between GUI and Host using ethernet.
        /// </summary>
        IP,

        /// <summary>
        /// Connection is established between GUI and Host using modem connection.
        /// </summary>
        DialUp,

        /// <summary>
        /// Connection is offline.
        /// </summary>
        Offline,

        /// <summary>
        /// Connection is not defined.
        /// </summary>
        Undefined,
    };
}
