namespace TOPBase
{
  /// <summary>
  /// The values are the service numbers, so members are in logical groups rather than numeric
  /// order; a member must not be renumbered.
  /// </summary>
  public enum BACnetServicesSupported
  {    
    AcknowledgeAlarm = 0,    
    ConfirmedCovNotification = 1,    
    ConfirmedEventNotification = 2,    
    GetAlarmSummary = 3,    
    GetEnrollmentSummary = 4,    
    GetEventInformation = 39,    
    SubscribeCov = 5,    
    SubscribeCovProperty = 38,    
    LifeSafetyOperation = 37,    
    AtomicReadFile = 6,    
    AtomicWriteFile = 7,    
    AddListElement = 8,    
    RemoveListElement = 9,    
    CreateObject = 10,    
    DeleteObject = 11,    
    ReadProperty = 12,    
    ReadPropertyConditional = 13,    
    ReadPropertyMultiple = 14,    
    ReadRange = 35,    
    WriteProperty = 15,    
    WritePropertyMultiple = 16,    
    DeviceCommunicationControl = 17,    
    ConfirmedPrivateTransfer = 18,    
    ConfirmedTextMessage = 19,    
    ReinitializeDevice = 20,    
    VTOpen = 21,    
    VTClose = 22,    
    VTData = 23,    
    Authenticate = 24,    
    RequestKey = 25,    
    IAm = 26,    
    IHave = 27,    
    UnconfirmedCovNotification = 28,    
    UnconfirmedEventNotification = 29,    
    UnconfirmedPrivateTransfer = 30,    
    UnconfirmedTextMessage = 31,    
    TimeSynchronization = 32,    
    WhoHas = 33,    
    WhoIs = 34,    
    UtcTimeSynchronization = 36,
  } // BACnetServicesSupported

  /// <summary>
  /// Each variant group adds 16 to the base value: e.g. HVO_POSITION 1 becomes 17 for _1 and 33 for
  /// _2. HVO_NUL is the 255 sentinel.
  /// </summary>
  public enum LM_HVAC_OVERID
  {
    HVO_OFF                = (0),
    HVO_POSITION           = (1),
    HVO_FLOW_VALUE         = (2),
    HVO_FLOW_PERCENT       = (3),
    HVO_OPEN               = (4),
    HVO_CLOSE              = (5),
    HVO_MINIMUM            = (6),
    HVO_MAXIMUM            = (7),
    HVO_POSITION_1         = (17),
    HVO_FLOW_VALUE_1       = (18),
    HVO_FLOW_PERCENT_1     = (19),
    HVO_OPEN_1             = (20),
    HVO_CLOSE_1            = (21),
    HVO_MINIMUM_1          = (22),
    HVO_MAXIMUM_1          = (23),
    HVO_POSITION_2         = (33),
    HVO_FLOW_VALUE_2       = (34),
    HVO_FLOW_PERCENT_2     = (35),
    HVO_OPEN_2             = (36),
    HVO_CLOSE_2            = (37),
    HVO_MINIMUM_2          = (38),
    HVO_MAXIMUM_2          = (39),
    HVO_NUL                = (255),
  } // LM_HVAC_OVERID

  /// <summary>
  /// Denotes which modem protocol is set to use.
  /// </summary>
  public enum SummitModemProtocol
  {
    /// <summary>
    /// an invalid value
    /// </summary>
    UNDEFINED = -1,

    /// <summary>
    /// BACnet Protocol
    /// </summary>
    MODEM_PROTOCOL_BACNET = 0,

    /// <summary>
    /// Provides backward compatibility for current communications
    /// </summary>
    MODEM_PROTOCOL_BMN = 1,

    /// <summary>
    /// Telocator Alpha Paging
    /// </summary>
    MODEM_PROTOCOL_TAP = 2,

    /// <summary>
    /// NUMERIC paging
    /// </summary>
    MODEM_PROTOCOL_NUMERIC_PAGER = 3
  } // enum SummitModemProtocol

  /// <summary>
  /// UNDEFINED (-1) and MAX_OP_MODE (32767) are range markers, not real modes; real modes run from
  /// 0 to 8.
  /// </summary>
  public enum SummitOperatingMode
  {
    /// <summary>
    /// default position
    /// </summary>
    UNDEFINED = -1,

    /// <summary>
    /// These are least efficient and should be used only in an emergency situation where a reduction
    /// in the use of energy is more important than the health and productivity of the occupants.
    /// </summary>
    UNOCCUPIED_MODE = 0,

    /// <summary>
    /// Start earlier on hotter days and later on cooler days to achieve the occupied setpoints at the beginning of occupancy.
    /// </summary>
    OPTIMAL_START_MODE = 1,

    /// <summary>
    /// Normal occupied mode will be used.
    /// </summary>
    OCCUPIED_MODE = 2,

    /// <summary>
    /// Shut down early on hot days and later on cooler days to maximize comfort and avoid extra conditioning.
    /// </summary>
    OPTIMAL_STOP_MODE = 3,

    /// <summary>
    /// Unnecessary equipment will be shut down during expected peak demand periods as set in the peak
    /// demand mode parameters.  Minimum ventilation will be maintained.
    /// </summary>
    DEMAND_LIMIT_MODE = 4,

    /// <summary>
    /// These 'unoccupied equipment cycling' cycle equipment on and off at specified intervals in up to four time periods.
    /// The minimum 'on' time of these cycles will be honored in addition to the specified cycles time.
    /// </summary>
    DUTY_CYCLE_MODE = 5,

    /// <summary>
    /// equipment will be shut down during any occupied modes if starvation of adjacent building
    /// pressure control zones is present in both exhausting and supplying zones.
    /// </summary>
    PRIORITY_SHUTDOWN_MODE = 6,

    /// <summary>
    /// free cooling will be used when possible during unoccupied modes.
    /// </summary>
    NIGHT_ECONOMIZE_MODE = 7,

    /// <summary>
    /// equipment will cycle to achieve unoccupied setpoints, chose Unoccupied Setback , Night Setup
    /// or Night Setback using the Smart Start program.
    /// </summary>
    NIGHT_HEAT_COOL_MODE = 8,

    MAX_OP_MODE = 32767
  } // SummitOperatingMode
}
