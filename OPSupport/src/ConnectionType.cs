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

        Serial,
        Simulator,
        Box2,
        RemoteTAV,
        SITEOPTIONSERVER,
        UC,

        // Other names for the types above.
        Local = USB,
        Direct = IP,
        OFFLINE = Offline,
        File = Offline,
        FILE = Offline,
        ConnectionOfflineConfig = Offline,
        LocalPort = Offline,
        eNone = Offline,
        COM = Serial,
        SERIAL = Serial,
        eSerial = Serial,
        SIMULATOR = Simulator,
    };
}
