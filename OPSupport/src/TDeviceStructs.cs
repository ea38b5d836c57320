namespace OPSupport
{
    /// <summary>
    /// Values are set explicitly, with Undefined last at 4.
    /// </summary>
    public enum EquipmentType
    {
        Chiller = 0,
        VAV = 1,
        BCII = 2,
        BC = 3,
        Undefined = 4
    }

    /// <summary>
    /// Zero means success; every other value is a separate failure reason.
    /// </summary>
    public enum RemoteConnectionStatus
    {
        Remote_OK = 0,                  // remote SC/SF is OK
        Remote_Err_Not_Found = 1,       // respective SC/SF Sc.exe/Sf.exe  is not found
        Remote_Err_Other = 2,           // Other error messages
        Remote_No_Security = 3,         // remote SC is not running Security
        Remote_No_Safety = 4,           // remote SF is not running Safety
        Remote_No_LON = 5,              // remote SC is not running LON
        Remote_No_NonMelremex = 6,         // remote SC is not running NonMelremex
        NotSupported,
        GATEWAY_CONNECTION,
        GatewaySelf,
        LAST_USED,
        NO_DISCOVERY_EXISTS,
        NotConnected,
        Possibly,
        AlreadyConnected,
        UC400,
        UC600,
        Unknown,
        eConfiguredB3dx,
        eRouterXmNotConfigured,
        eRouterXmNotFound,
        eRouterXmXm,

        // Other names for the members above.
        REMOTE_CONNECTION_SUPPORTED = Remote_OK,
        eOk = Remote_OK,
        UNSUPPORTED_CONNECTION = NotSupported
    }
}
