/*
 * Declares the fixed numeric codes used across the TOPBase namespace: application service types,
 * BACnet data types, event, reliability, life-safety and device states, engineering units,
 * dimensions, equipment, family and panel kinds, and object type numbers. Nothing here has methods
 * or state. Each value is either written out or takes the previous member's value plus one, so
 * moving a member in an implicit run renumbers every member after it. Several enums add alias
 * names that repeat an existing value, and Enum.ToString or Enum.GetName on such a value can
 * return any of the names that share it. Some enums mark an unknown value with -1 and others with
 * 0, so the meaning of default(T) differs from one enum to the next. The single using directive
 * supplies the SuppressMessage attribute.
 */
using System.Diagnostics.CodeAnalysis;

namespace TOPBase
{
    /// <summary>
    /// CA1008 is suppressed because the values start at 4096 and no member is zero, so
    /// default(TApplicationServiceType) is not a named member.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum TApplicationServiceType : int
    {
        /// <summary>
        /// Values start at 4096, which is 0x1000, and otherwise run up by one.
        /// </summary>
        ALARM = 4096,
        /// <summary>
        /// Every member from ALARM (0x1000) to CONTROLMODE (0x1010) has the 0x1000 bit set, and
        /// GENERIC_REQUEST is the only member without it.
        /// </summary>
        TREND = 4097,
        SCHEDULE = 4098,
        NOTIFICATION = 4099,
        TEXTMESSAGE = 4100,
        SYNCHRONIZETIME = 4101,
        READ = 4102,
        WRITE = 4103,
        CREATE_OBJECT = 4104,
        DELETE_OBJECT = 4105,
        ADD_LIST_ELEMENT = 4106,
        REMOVE_LIST_ELEMENT = 4107,
        FILE = 4108,
        RESETDEVICE = 4109,
        /// <summary>
        /// 4111 is not used. CONTROLMODE jumps to 4112.
        /// </summary>
        AUTHENTICATE = 4110,
        /// <summary>
        /// Because CONTROLMODE has an explicit value, a member added after AUTHENTICATE without a
        /// number would take 4111, and one added after CONTROLMODE would take 4113.
        /// </summary>
        CONTROLMODE = 4112,
        /// <summary>
        /// GENERIC_REQUEST is 0x2000, a single bit set above the 0x1000 block that the other
        /// members use.
        /// </summary>
        GENERIC_REQUEST = 8192,  // 0x00002000
    }

    /// <summary>
    /// The values are not in numeric order and have gaps. The numbers matter, not the order of
    /// declaration, so a new member needs an unused value that is written out explicitly.
    /// </summary>
    public enum TBACnetDataType : int
    {
        /// <summary>
        /// Since Undefined is -1 and not 0, default(TBACnetDataType) is Null and its aliases, not
        /// Undefined. A field that must start out undefined has to be set to -1 explicitly.
        /// </summary>
        Undefined = -1,
        Null = 0,
        Boolean = 1,
        UnsignedInt = 2,
        SignedInt = 3,
        Real = 4,
        Double = 5,
        OctetString = 6,
        CharString = 7,
        BitString = 8,
        Enumeration = 9,
        Date = 10,
        Time = 11,
        BacnetObjectId = 12,
        /// <summary>
        /// Reserved1 and Reserved2 fill 13 and 14, so the run from Null = 0 to MaxPrim = 15 has no
        /// gaps. Both pass a 15-or-less test, and so does Undefined at -1.
        /// </summary>
        Reserved1 = 13,
        Reserved2 = 14,
        /// <summary>
        /// MaxPrim = 15 comes after the primitive codes 0 to 14. All the constructed types below
        /// use values above it, so a value of 15 or less can be taken as primitive.
        /// </summary>
        MaxPrim = 15,
        /// <summary>
        /// From here the constructed types are ordered by name and not by number. BacnetActionList
        /// = 97 follows 71, and numbers such as 16 to 50, 63 and 80 have no member, so the next
        /// free value has to be found by searching the whole list rather than by adding one to the
        /// last entry.
        /// </summary>
        BacnetAction = 70,
        BacnetActionCommand = 71,
        BacnetActionList = 97,
        BacnetAddress = 72,
        BacnetAddressBinding = 56,
        BacnetBinaryPV = 57,
        BacnetCalendarEntry = 73,
        BacnetDailySchedule = 96,
        BacnetDateTime = 60,
        BacnetDateRange = 61,
        /// <summary>
        /// BacnetDestination, BacnetDeviceObjPropReference and BacnetLogRecord take 500, 501 and
        /// 503, so 502 has no member in this small block.
        /// </summary>
        BacnetDestination = 500,
        BacnetDeviceStatus = 64,
        BacnetDeviceObjectReference = 102,
        BacnetDeviceObjPropReference = 501,
        BacnetEngineeringUnits = 58,
        BacnetEventParameter = 74,
        BacnetEventState = 54,
        BacnetEventTransition = 75,
        BacnetEventType = 55,
        BacnetFileAccessMethod = 76,
        BacnetLogRecord = 503,
        BacnetMail = 77,
        BacnetNotificationRule = 78,
        BacnetObjPropReference = 62,
        BacnetObjPropValue = 79,
        BacnetObjectType = 51,
        BacnetObjTypesSupported = 114,
        BacnetPolarity = 59,
        BacnetPriorityValue = 81,
        BacnetProgramError = 82,
        BacnetProgramRequest = 83,
        BacnetProgramState = 84,
        BacnetPropertyId = 52,
        BacnetPropertyReference = 85,
        BacnetPropertyStates = 86,
        BacnetPropertyValue = 87,
        BacnetReliability = 53,
        BacnetSegmentation = 88,
        BacnetServicesSupported = 89,
        BacnetSpecialEvent = 90,
        BacnetStatusFlags = 122,
        BacnetTimestamp = 91,
        BacnetTimeValue = 92,
        BacnetVTClass = 93,
        BacnetVTSession = 94,
        BacnetWeekNDay = 95,
        ObjectConstant = 100,
        AEIndicator = 141,
        SnvtHvacOverride = 138,
        AnalogLimitBlock = 111,
        AnalogType = 116,
        TrackerEnumWithFloat = 140,
        ApexEventEnableSelect = 113,
        ApexModemState = 124,
        ModemDevicePhone = 128,
        ModemProtocol = 129,
        SummitOPMode = 105,
        ApplicationMember = 139,
        AreaMember = 106,
        DimensionPacket = 130,
        EventClass = 110,
        /// <summary>
        /// The typed variants of ObjectConstant = 100 sit at 131 to 135 (Real, Int, Uint, Enum,
        /// Bool) rather than next to it. The alias block at the end gives each of them further
        /// names.
        /// </summary>
        ObjectConstantReal = 131,
        ObjectConstantInt = 132,
        ObjectConstantUint = 133,
        ObjectConstantEnum = 134,
        ObjectConstantBool = 135,
        PcmOperatingMode = 115,
        PropertyReference = 101,
        ScheduleMember = 109,
        SpecialEvent = 108,
        TimeEventValue = 107,
        UcmChannelInformation = 119,
        VasVotes = 117,
        Vav1FlowControl = 121,
        Vav2And3FlowControl = 123,
        /// <summary>
        /// Object to Feed form a dense run from 200 to 206, and no other member uses a number in
        /// the 200s.
        /// </summary>
        Object = 200,
        Operation = 201,
        RelativeTime = 202,
        Uri = 203,
        Reference = 204,
        List = 205,
        Feed = 206,
        // Generic Types
        AnyPrimitive = 1000,
        /// <summary>
        /// The generic types run from AnyPrimitive = 1000 to SmartReadAccessNotification = 1007,
        /// above every other number in this enum, so they cannot meet the 300 or 500 blocks.
        /// </summary>
        Address = 1001,
        DateTimeEvent = 1002,
        Recipient = 1003,
        RecipientStruct = 1004,
        RecipientProcess = 1005,
        Error = 1006,
        SmartReadAccessNotification = 1007,
        // Further types named by the object model and the metadata, from 300 up.
        AccessEvent = 300,
        /// <summary>
        /// The block from AccessEvent = 300 runs without gaps to BACnetVAVReference = 358, so a new
        /// member here would take 359.
        /// </summary>
        DoorStatus = 301,
        DoorValue = 302,
        LifeSafetyMode = 303,
        LifeSafetyOperation = 304,
        LifeSafetyState = 305,
        LimitEnable = 306,
        LockStatus = 307,
        LoggingType = 308,
        Maintenance = 309,
        NotifyType = 310,
        SilencedState = 311,
        BACnetAPDUSize = 312,
        BACnetActionOnStartup = 313,
        BACnetActivity = 314,
        BACnetCOVSubscription = 315,
        BACnetCOVSubscriptionSpecification = 316,
        BACnetChannelValue = 317,
        BACnetCommunicationStates = 318,
        BACnetCoolingSequenceMode = 319,
        BACnetCountryCode = 320,
        /// <summary>
        /// BACnetDatetimeRange (321) is a separate member from BacnetDateRange (61) and its alias
        /// BACnetDaterange. Enum.Parse without ignoreCase matches only the exact spelling, so these
        /// near-identical names resolve to different numbers.
        /// </summary>
        BACnetDatetimeRange = 321,
        BACnetDiagnosticCode = 322,
        BACnetDiagnosticState = 323,
        BACnetDimensionInfo = 324,
        BACnetEchoBacAction = 325,
        BACnetEnrollListType = 326,
        BACnetExtendedReference = 327,
        BACnetFlaggedObjectReference = 328,
        BACnetHeatingSequenceMode = 329,
        BACnetIPConfigurationType = 330,
        BACnetLSP_Process = 331,
        BACnetLimitClass = 332,
        BACnetListOfTypeOut = 333,
        BACnetListOfTypeOut2 = 334,
        BACnetLoopControlType = 335,
        BACnetMACAddress = 336,
        BACnetMessagePriority = 337,
        BACnetModeSetpoint = 338,
        BACnetModemConfiguration = 339,
        BACnetModemType = 340,
        BACnetNotificationClassList = 341,
        BACnetObjectReference = 342,
        BACnetOptimalStartReference = 343,
        BACnetOverrideType = 344,
        BACnetPairNumber = 345,
        BACnetPhysicalPort = 346,
        BACnetPortPermission = 347,
        BACnetReadRange = 348,
        BACnetReferencePoint = 349,
        BACnetSV2Flags = 350,
        BACnetSequenceDef = 351,
        BACnetSessionObject = 352,
        BACnetSilenceLevel = 353,
        BACnetSiteNumber = 354,
        BACnetSummaryListType = 355,
        BACnetUnsigned8Array = 356,
        BACnetVAVPosState = 357,
        BACnetVAVReference = 358,
        // Other spellings used across the parts; each shares the value of the member it names.
        UNKNOWN = Undefined,
        BACNET_DATA_TYPE_INVALID = Undefined,
        NO_TYPE = Undefined,
        BAC_NULL = Null,
        BACnetNull = Null,
        BOOLEAN = Boolean,
        BAC_BOOLEAN = Boolean,
        BACNET_APPLICATION_TAG_BOOLEAN = Boolean,
        BACnetBoolean = Boolean,
        Unsigned = UnsignedInt,
        BAC_UNSIGNED = UnsignedInt,
        BACNET_UNSIGNED_INTEGER = UnsignedInt,
        BACnetUnsigned = UnsignedInt,
        Signed = SignedInt,
        SIGNED_INT = SignedInt,
        BAC_INTEGER = SignedInt,
        BACnetSigned = SignedInt,
        REAL = Real,
        BAC_REAL = Real,
        BACNET_APPLICATION_TAG_REAL = Real,
        BACnetReal = Real,
        BACNET_APPLICATION_TAG_DOUBLE = Double,
        BACnetDouble = Double,
        BAC_OCTET_STRING = OctetString,
        BACnetOctetString = OctetString,
        CharacterString = CharString,
        CHARACTER_STRING = CharString,
        BACNET_CHARACTER_STRING = CharString,
        TEXT = CharString,
        BACnetString = CharString,
        BACNET_APPLICATION_TAG_BIT_STRING = BitString,
        BACnetBitstring = BitString,
        Enumerated = Enumeration,
        ENUMERATED = Enumeration,
        BAC_ENUM = Enumeration,
        BACNET_APPLICATION_TAG_ENUMERATED = Enumeration,
        BACnetEnumeration = Enumeration,
        DATE = Date,
        BACNET_APPLICATION_TAG_DATE = Date,
        BACnetDate = Date,
        TIME = Time,
        BACNET_TIME = Time,
        BACnetTime = Time,
        ObjectId = BacnetObjectId,
        BAC_OBJECT_ID = BacnetObjectId,
        BACnetObjectIdentifier = BacnetObjectId,
        Action = BacnetAction,
        /// <summary>
        /// BACnetAddress and BacnetAddress differ only in case. C# treats them as two identifiers
        /// with the same value 72, and neither is linked to the generic Address = 1001.
        /// </summary>
        BACnetAddress = BacnetAddress,
        BACnetAddressBinding = BacnetAddressBinding,
        BinaryPV = BacnetBinaryPV,
        BACnetBinaryPV = BacnetBinaryPV,
        DateTime = BacnetDateTime,
        /// <summary>
        /// ABSOLUTE_TIME is another name for BacnetDateTime = 60, not for the primitive Time = 11.
        /// </summary>
        ABSOLUTE_TIME = BacnetDateTime,
        BACNET_APPLICATION_TAG_DATETIME = BacnetDateTime,
        BACnetDateTime = BacnetDateTime,
        BACnetDaterange = BacnetDateRange,
        BACnetDestination = BacnetDestination,
        DeviceStatus = BacnetDeviceStatus,
        DeviceObjectReference = BacnetDeviceObjectReference,
        /// <summary>
        /// BAC_REFERENCE resolves to BacnetDeviceObjectReference = 102, while
        /// BAC_DEVICE_OBJECT_PROPERTY_REFERENCE resolves to BacnetDeviceObjPropReference = 501, so
        /// the two are different values.
        /// </summary>
        BAC_REFERENCE = BacnetDeviceObjectReference,
        DeviceObjectPropertyReference = BacnetDeviceObjPropReference,
        BAC_DEVICE_OBJECT_PROPERTY_REFERENCE = BacnetDeviceObjPropReference,
        EngineeringUnits = BacnetEngineeringUnits,
        BACnetEngineeringUnits = BacnetEngineeringUnits,
        EventState = BacnetEventState,
        BACnetEventState = BacnetEventState,
        EventTransitionBits = BacnetEventTransition,
        EventType = BacnetEventType,
        BACnetEventType = BacnetEventType,
        FileAccessMethod = BacnetFileAccessMethod,
        ObjectPropertyReference = BacnetObjPropReference,
        BACNET_APPLICATION_TAG_OBJECTPROPERTYREFERENCE = BacnetObjPropReference,
        ObjectType = BacnetObjectType,
        Polarity = BacnetPolarity,
        BACnetPolarity = BacnetPolarity,
        ProgramError = BacnetProgramError,
        ProgramRequest = BacnetProgramRequest,
        ProgramState = BacnetProgramState,
        BACnetPropertyReference = BacnetPropertyReference,
        Reliability = BacnetReliability,
        BACnetReliability = BacnetReliability,
        Segmentation = BacnetSegmentation,
        BACnetSpecialEvent = BacnetSpecialEvent,
        StatusFlags = BacnetStatusFlags,
        BACnetStatusFlags = BacnetStatusFlags,
        BACnetTimeStamp = BacnetTimestamp,
        BACnetTimeValue = BacnetTimeValue,
        BACnetVTSession = BacnetVTSession,
        BACnetWeekNDay = BacnetWeekNDay,
        BAC_OBJECT_CONSTANT = ObjectConstant,
        BACnetHVACoverride = SnvtHvacOverride,
        BAC_SCHEDULE_MEMBER = ScheduleMember,
        BAC_OBJECT_CONSTANT_REAL = ObjectConstantReal,
        ObjectConstantSigned = ObjectConstantInt,
        BAC_OBJECT_CONSTANT_INTEGER = ObjectConstantInt,
        ObjectConstantUnsigned = ObjectConstantUint,
        BAC_OBJECT_CONSTANT_UNSIGNED = ObjectConstantUint,
        ObjectConstantEnumerated = ObjectConstantEnum,
        BAC_OBJECT_CONSTANT_ENUM = ObjectConstantEnum,
        ObjectConstantBoolean = ObjectConstantBool,
        BAC_OBJECT_CONSTANT_BOOLEAN = ObjectConstantBool,
        OBJECT = Object,
        OPERATOR = Operation,
        RELTIVE_TIME = RelativeTime,
        URI = Uri,
        REF = Reference,
        LIST = List,
        FEED = Feed,
        /// <summary>
        /// In the generic block, only AnyPrimitive (ANY), Recipient, RecipientProcess and Error
        /// have second names. Address, DateTimeEvent, RecipientStruct and
        /// SmartReadAccessNotification keep a single name.
        /// </summary>
        ANY = AnyPrimitive,
        BACnetRecipient = Recipient,
        BACnetRecipientProcess = RecipientProcess,
        BAC_ERROR = Error,
        BACNET_ERROR = Error,
        /// <summary>
        /// BACnetLimitEnableFlags resolves to LimitEnable = 306. It is the only alias in this list
        /// that points into the 300 block.
        /// </summary>
        BACnetLimitEnableFlags = LimitEnable,
    }

    /// <summary>
    /// Implicit numbering gives DEVICE = 0 and ADDRESS = 1. default(TBACnetRecipientEnumeration) is
    /// therefore DEVICE, and no member means unset.
    /// </summary>
    public enum TBACnetRecipientEnumeration : int
    {
        DEVICE,
        ADDRESS
    }

    /// <summary>
    /// Any int read from elsewhere, for example 2, still casts to this type without error.
    /// Enum.IsDefined then reports it as undefined, because only -1, 0 and 1 are members.
    /// </summary>
    public enum TBacnetBinaryPV : int
    {
        /// <summary>
        /// UNDEFINED = -1 sits below the wire values, so INACTIVE and ACTIVE keep 0 and 1.
        /// </summary>
        UNDEFINED = -1,
        INACTIVE = 0,
        ACTIVE = 1,
    }

    /// <summary>
    /// default(TBacnetDeviceStatus) is OPERATIONAL, because OPERATIONAL holds 0. Only an explicit
    /// -1 yields UNDEFINED.
    /// </summary>
    public enum TBacnetDeviceStatus : int
    {
        /// <summary>
        /// The members after UNDEFINED are implicit, so OPERATIONAL becomes 0. An explicit value
        /// here would shift every status after it.
        /// </summary>
        UNDEFINED = -1,
        OPERATIONAL,
        OPERATIONAL_READ_ONLY,
        DOWNLOAD_REQUIRED,
        DOWNLOAD_IN_PROGRESS,
        NON_OPERATIONAL,
        BACKUP_IN_PROGRESS
    }

    /// <summary>
    /// Numbered 0 to 9 with no gaps, so from CHANGE_OF_LIFESAFETY onward these values differ from
    /// TBacnetEventType. CHANGE_OF_LIFESAFETY is 6 here but 8 there, so the two enums cannot be
    /// cast into each other.
    /// </summary>
    public enum TBacnetEventParameterEnumeration : int
    {
        CHANGE_OF_BITSTRING,
        CHANGE_OF_STATE,
        CHANGE_OF_VALUE,
        COMMAND_FAILURE,
        FLOATING_LIMIT,
        OUT_OF_RANGE,
        CHANGE_OF_LIFESAFETY,
        /// <summary>
        /// Traced from 0, EXTENDED = 7, BUFFER_READY = 8 and UNSIGNED_RANGE = 9. Cast to
        /// TBacnetEventType, 7 would read as DEPRECATED_BUFFER_READY and 8 as
        /// CHANGE_OF_LIFE_SAFETY.
        /// </summary>
        EXTENDED,
        BUFFER_READY,
        UNSIGNED_RANGE
    }

    /// <summary>
    /// default(TBacnetEventState) is NORMAL, because UNDEFINED is reached only through its explicit
    /// -1.
    /// </summary>
    public enum TBacnetEventState : int
    {
        /// <summary>
        /// NORMAL is pinned to 0, and the later states count up from it, so LIFE_SAFETY_ALARM is 5.
        /// </summary>
        UNDEFINED = -1,
        NORMAL = 0,
        FAULT,
        OFFNORMAL,
        HIGH_LIMIT,
        LOW_LIMIT,
        LIFE_SAFETY_ALARM
    }

    public enum TBacnetEventType : int
    {
        /// <summary>
        /// CHANGE_OF_BITSTRING is pinned to 0 regardless of UNDEFINED, so the first six event types
        /// are 0 to 5 and default(TBacnetEventType) is CHANGE_OF_BITSTRING.
        /// </summary>
        UNDEFINED = -1,
        CHANGE_OF_BITSTRING = 0,
        CHANGE_OF_STATE,
        CHANGE_OF_VALUE,
        COMMAND_FAILURE,
        FLOATING_LIMIT,
        OUT_OF_RANGE,
        /// <summary>
        /// Setting 8 explicitly skips 6 and 7, so EXTENDED, BUFFER_READY and UNSIGNED_RANGE come
        /// out as 9, 10 and 11.
        /// </summary>
        CHANGE_OF_LIFE_SAFETY = 8,
        EXTENDED,
        BUFFER_READY,
        /// <summary>
        /// DEPRECATED_BUFFER_READY after this member has an explicit 7, so declaring it last
        /// neither shifts these values nor clashes with them. Of the numbers 0 to 11, only 6 has no
        /// member.
        /// </summary>
        UNSIGNED_RANGE,
        // deprecated types
        DEPRECATED_BUFFER_READY = 7,
    }

    /// <summary>
    /// Every value from OFF = 0 to DEFAULT = 14 is written out, so the members can be reordered
    /// without changing any number. default(TBacnetLifeSafetyMode) is OFF.
    /// </summary>
    public enum TBacnetLifeSafetyMode : int
    {
        OFF = 0,
        ON = 1,
        TEST = 2,
        MANNED = 3,
        UNMANNED = 4,
        ARMED = 5,
        DISARMED = 6,
        PREARMED = 7,
        SLOW = 8,
        FAST = 9,
        DISCONNECTED = 10,
        ENABLED = 11,
        DISABLED = 12,
        AUTOMATIC_RELEASE_DISABLED = 13,
        DEFAULT = 14
    }

    /// <summary>
    /// NONE is pinned to 0, and the operations after it count up to RESET_FAULT = 6.
    /// default(TBacnetLifeSafetyOperation) is NONE.
    /// </summary>
    public enum TBacnetLifeSafetyOperation : int
    {
        NONE = 0,
        SILENCE,
        SILENCE_AUDIBLE,
        SILENCE_VISUAL,
        RESET,
        RESET_ALARM,
        RESET_FAULT
    }

    /// <summary>
    /// No value is explicit, so QUIET = 0 and TEST_SUPERVISORY = 23, and
    /// default(TBacnetLifeSafetyStateEnumeration) is QUIET. A state inserted anywhere but the end
    /// would renumber every state after it.
    /// </summary>
    public enum TBacnetLifeSafetyStateEnumeration : int
    {
        QUIET,
        PRE_ALARM,
        ALARM,
        FAULT,
        FAULT_PRE_ALARM,
        FAULT_ALARM,
        NOT_READY,
        ACTIVE,
        TAMPER,
        TEST_ALARM,
        TEST_ACTIVE,
        TEST_FAULT,
        TEST_FAULT_ALARM,
        HOLDUP,
        DURESS,
        TAMPER_ALARM,
        ABNORMAL,
        EMERGENCY_POWER,
        DELAYED,
        BLOCKED,
        LOCAL_ALARM,
        GENERAL_ALARM,
        SUPERVISORY,
        TEST_SUPERVISORY
    }

    /// <summary>
    /// The values agree with TBacnetEventType for 0 to 5 and 7 to 11. Here 6 is COMPLEX_EVENT_TYPE,
    /// which has no member there, and 4 is spelled FLOATING_LIMITS instead of FLOATING_LIMIT. A
    /// cast keeps those values, but converting by name fails for 4.
    /// </summary>
    public enum TBacnetNotificationParameter : int
    {
        CHANGE_OF_BITSTRING = 0,
        CHANGE_OF_STATE,
        CHANGE_OF_VALUE,
        COMMAND_FAILURE,
        FLOATING_LIMITS,
        OUT_OF_RANGE,
        COMPLEX_EVENT_TYPE,
        /// <summary>
        /// The explicit 8 keeps the following members in step with TBacnetEventType: EXTENDED = 9,
        /// BUFFER_READY = 10 and UNSIGNED_RANGE = 11.
        /// </summary>
        CHANGE_OF_LIFE_SAFETY = 8,
        EXTENDED,
        BUFFER_READY,
        UNSIGNED_RANGE,
        // deprecated types
        DEPRECATED_BUFFER_READY = 7
    }

    /// <summary>
    /// REVERSE_POLARITY follows the pinned 0 and comes out as 1. default(TBacnetPolarity) is
    /// NORMAL_POLARITY.
    /// </summary>
    public enum TBacnetPolarity : int
    {
        UNDEFINED = -1,
        NORMAL_POLARITY = 0,
        REVERSE_POLARITY
    }

    /// <summary>
    /// The run ends with UNLOADING = 5, and default(TBacnetProgramState) is IDLE rather than
    /// UNDEFINED.
    /// </summary>
    public enum TBacnetProgramState : int
    {
        /// <summary>
        /// IDLE follows UNDEFINED = -1, so it comes out as 0.
        /// </summary>
        UNDEFINED = -1,
        IDLE,
        LOADING,
        RUNNING,
        WAITING,
        HALTED,
        UNLOADING
    }

    /// <summary>
    /// All values are implicit, from BOOLEAN = 0 to BACNET_LIFE_SAFETY_STATE = 13, so each member's
    /// number is its position. For example, BACNET_RELIABILITY is 7 and UNSIGNED is 11, and a new
    /// choice keeps the others stable only if it is added at the end.
    /// </summary>
    public enum TBacnetPropertyStatesEnumeration : int
    {
        BOOLEAN,
        BACNET_BINARY_PV,
        BACNET_EVENT_TYPE,
        BACNET_POLARITY,
        BACNET_PROGRAM_REQUEST,
        BACNET_PROGRAM_STATE,
        BACNET_PROGRAM_ERROR,
        BACNET_RELIABILITY,
        BACNET_EVENT_STATE,
        BACNET_DEVICE_STATUS,
        BACNET_ENGINEERING_UNITS,
        UNSIGNED,
        BACNET_LIFE_SAFETY_MODE,
        BACNET_LIFE_SAFETY_STATE,
    }

    /// <summary>
    /// default(TBacnetReliabilityEnumeration) is NO_FAULT_DETECTED, not UNDEFINED.
    /// </summary>
    public enum TBacnetReliabilityEnumeration : int
    {
        /// <summary>
        /// NO_FAULT_DETECTED = 0, and the members after it run up to MULTI_STATE_FAULT = 9.
        /// </summary>
        UNDEFINED = -1,
        NO_FAULT_DETECTED = 0,
        NO_SENSOR,
        OVER_RANGE,
        UNDER_RANGE,
        OPEN_LOOP,
        SHORTED_LOOP,
        NO_OUTPUT,
        UNRELIABLE_OTHER,
        PROCESS_ERROR,
        MULTI_STATE_FAULT
    }

    /// <summary>
    /// TComponent, TLayer and TElementsUsedType each give 0 to an unknown or undefined member, so
    /// default(T) reads as unset.
    /// </summary>
    public enum TComponent
    {
        UNKNOWN = 0,
        BASE = 1,
        METADATA = 2,
        OBJMODEL = 3,
        BACNET = 4,
        LON = 5,
        /// <summary>
        /// The component values run without gaps from 0 to 6, so the next free number is 7.
        /// </summary>
        EVOX = 6
    }

    public enum TDataType
    {
        /// <summary>
        /// Here Null is 0 and Undefined is 1. This differs from TBACnetDataType, where Undefined is
        /// -1 and Null is 0.
        /// </summary>
        Null = 0,
        Undefined = 1,
        /// <summary>
        /// The primary values from Null = 0 to TSESSIONID = 26 are explicit and consecutive, so a
        /// new primary type takes 27.
        /// </summary>
        Byte = 2,
        Boolean = 3,
        Char = 4,
        Date = 5,
        DateTime = 6,
        Float = 7,
        Double = 8,
        Integer = 9,
        String = 10,
        Time = 11,
        UnsignedInt = 12,
        Short = 13,
        UnsignedShort = 14,
        Object = 15,
        SystemEnum = 16,
        Bitstring = 17,
        OctetString = 18,
        BACnetObjectIdentifier = 19,
        BACnetDeviceObjectReference = 20,
        BACnetDeviceObjectPropertyReference = 21,
        PropertyReference = 22,
        ObjectProperty = 23,
        TBYTEARRAY = 24,
        TOBJECTREFERENCE = 25,
        TSESSIONID = 26,
        // Other spellings used across the parts; each shares the value of the member it names.
        NULL = Null,
        /// <summary>
        /// dtdNULL shares 1 with Undefined, while NULL in upper case shares 0 with Null. A lookup
        /// by name that ignores case therefore matches both Null and NULL, and both give 0.
        /// </summary>
        dtdNULL = Undefined,
        BitString = Bitstring,
        /// <summary>
        /// The same names carry different numbers in the two type enums: CharacterString is 10 here
        /// and 7 in TBACnetDataType, and ObjectId is 19 here and 12 there. A cast between the two
        /// enums does not keep the meaning.
        /// </summary>
        CharacterString = String,
        SignedInteger = Integer,
        UnsignedInteger = UnsignedInt,
        ObjectId = BACnetObjectIdentifier,
        DeviceObject = BACnetDeviceObjectReference,
        ObjectDeviceProperty = BACnetDeviceObjectPropertyReference,
        TBOOLEAN = Boolean,
        TDATE = Date,
        TDATETIME = DateTime,
        TREAL = Float,
        TDOUBLE = Double,
        TINT = Integer,
        TSHORT = Short,
        TSTRING = String,
        TTIME = Time,
        TUINT = UnsignedInt,
        TUNSIGNED = UnsignedInt,
        TBITSTRING = Bitstring,
        TOCTETSTRING = OctetString,
        TOBJECTID = BACnetObjectIdentifier,
        TPROPERTYREFERENCE = PropertyReference,
    }

    public enum TDimension : int
    {
        /// <summary>
        /// The implicit values run from DIMENSIONLESS = 0. DIMENSION_COUNT = 12 sits in the middle
        /// and the members after it continue from 13, so only MAX_DIMENSION_COUNT = 21 is one past
        /// the last member.
        /// </summary>
        DIMENSIONLESS,
        TEMPERATURE,
        PRESSURE_GASEOUS,
        PRESSURE_FLUIDIC,
        FLOW_GASEOUS,
        FLOW_FLUIDIC,
        COOLING_CAPACITY,
        ENTHALPY,
        TEMPERATURE_DELTA,
        THERMAL_RAMP_RATE_BY_TIME,
        THERMAL_RAMP_RATE_BY_TEMPERATURE,
        MASS,
        /// <summary>
        /// DIMENSION_COUNT is 12, the number of members declared before it. Used as a count, it
        /// covers DIMENSIONLESS to MASS and leaves out SECONDS_TO_MINUTES (13) through TIME (20).
        /// </summary>
        DIMENSION_COUNT,
        SECONDS_TO_MINUTES,
        PERCENTAGE,
        CONCENTRATION,
        SECONDS,
        TEMPERATURE_OFFSET,
        PRESSURE_GENERIC,
        FLOW_GENERIC,
        TIME,
        /// <summary>
        /// MAX_DIMENSION_COUNT equals the number of dimensions above it. A dimension inserted
        /// before it raises it by one automatically, but one added after it does not.
        /// </summary>
        MAX_DIMENSION_COUNT,
    }

    /// <summary>
    /// Each ByProperty member is its plain counterpart plus 4: Reference 1 and ReferenceByProperty
    /// 5, Name 2 and 6, Value 3 and 7. ExceptionByProperty = 8 and ExceptionValue = 9 have no plain
    /// counterpart.
    /// </summary>
    public enum TElementsUsedType
    {
        Unknown = 0,
        Reference = 1,
        Name = 2,
        Value = 3,
        AllElements = 4,
        ReferenceByProperty = 5,
        NameByProperty = 6,
        ValueByProperty = 7,
        ExceptionByProperty = 8,
        ExceptionValue = 9,
    }

    /// <summary>
    /// CA1717 is suppressed because the plural name is kept even though this is not a flags enum.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TEngineeringUnits : int
    {
        /// <summary>
        /// UNDEFINED = -1 lies outside every defined unit, so it can mark a missing unit without
        /// clashing with SQUARE_METERS at 0.
        /// </summary>
        UNDEFINED = -1,
        /// <summary>
        /// SQUARE_METERS is pinned to 0, and each later member up to THOUSANDS_OF_BTUH takes the
        /// previous value plus one. For example, DEGREES_PHASE is 14 and DEGREES_CELSIUS is 62.
        /// </summary>
        SQUARE_METERS = 0,
        SQUARE_FEET,
        MILLIAMPERES,
        AMPERES,
        OHMS,
        VOLTS,
        KILOVOLTS,
        MEGAVOLTS,
        VOLT_AMPERES,
        KILOVOLT_APMERES,
        MEGAVOLT_AMPERES,
        VOLT_AMPERS_REACTIVE,
        KILOVOLT_AMPERES_REACTIVE,
        MEGAVOLT_AMPERES_REACTIVE,
        DEGREES_PHASE,
        POWER_FACTOR,
        JOULES,
        KILOJOULES,
        WATT_HOURS,
        KILOWATT_HOURS,
        BTU,
        THERM,
        TON_HOUR,
        JOULES_PER_KILOGRAM_DRY_AIR,
        BTU_PER_POUND_DRY_AIR,
        CYCLES_PER_HOUR,
        CYCLES_PER_MINUTE,
        HERTZ,
        GRAMS_WATER_PER_KILOGRAM_DRYAIR,
        PERCENT_RELATIVE_HUMIDITY,
        MILLIMETER,
        METERS,
        INCH,
        FEET,
        WATTS_PER_SQAURE_FOOT,
        WATTS_PER_SQAURE_METER,
        LUMEN,
        LUX,
        FOOT_CANDLES,
        KILOGRAMS,
        POUNDS_MASS,
        TONS,
        KILOGRAMS_PER_SECOND,
        KILOGRAMS_PER_MINUTE,
        KILOGRAMS_PER_HOUR,
        POUNDS_MASS_PER_MINUTE,
        POUNDS_MASS_PER_HOUR,
        WATTS,
        KILOWATTS,
        MEGAWATTS,
        BTU_PER_HOUR,
        HORSEPOWER,
        TONS_REFRIGERATION,
        PASCALS,
        KILOPASCALS,
        BAR,
        POUNDS_FORCE_PER_SQUARE_INCH,
        CENTIMETERS_OF_WATER,
        INCHES_OF_WATER,
        MILLIMETERS_OF_MERCURY,
        CENTIMETERS_OF_MERCURY,
        INCHES_OF_MERCURY,
        DEGREES_CELSIUS,
        DEGREES_KELVIN,
        DEGREES_FAHRENHEIT,
        DEGREE_DAYS_CELSIUS,
        DEGREE_DAYS_FAHRENHEIT,
        YEAR,
        MONTH,
        WEEK,
        DAY,
        HOUR,
        MINUTE,
        SECOND,
        METERS_PER_SECOND,
        KILOMETERS_PER_HOUR,
        FEET_PER_SECOND,
        FEET_PER_MINUTE,
        MILES_PER_HOUR,
        CUBIC_FEET,
        CUBIC_METERS,
        IMPERIAL_GALLONS,
        LITERS,
        GALLONS,
        CUBIC_FEET_PER_MINUTE,
        CUBIC_METERS_PER_SECOND,
        IMPERIAL_GALLONS_PER_MINUTE,
        LITERS_PER_SECOND,
        LITERS_PER_MINUTE,
        GALLONS_PER_MINUTE,
        DEGREES_ANGULAR,
        DEGREES_CELSIUS_PER_HOUR,
        DEGREES_CELSIUS_PER_MINUTE,
        DEGREES_FAHRENHEIT_PER_HOUR,
        DEGREES_FAHRENHEIT_PER_MINUTE,
        NO_UNIT,
        PARTS_PER_MILLION,
        PARTS_PER_BILLION,
        PERCENT,
        PERCENT_PER_SECOND,
        PER_MINUTE,
        PER_SECOND,
        PSI_PER_DEGREE_FAHRENHEIT,
        RADIANS,
        REVOLUTIONS_PER_MINUTE,
        /// <summary>
        /// Counted from SQUARE_METERS = 0, REVOLUTIONS_PER_MINUTE is 104 and this member is 105,
        /// the same number that CURRENCY1 is given below.
        /// </summary>
        THOUSANDS_OF_BTUH,
        /// <summary>
        /// From here the values are set by hand. The implicit run above ends at THOUSANDS_OF_BTUH =
        /// 104, which leaves 105 to 109 for CURRENCY1 to CURRENCY5 further down.
        /// </summary>
        MINUTES_PER_DEGREES_FAHRENHEIT = 110,
        MINUTES_PER_DEGREES_CELSIUS = 111,
        KILOGRAMS_FORCE_PER_SQUARE_CENTIMETER = 112,
        FEET_OF_WATER_COLUMN = 113,
        MILLIMETERS_OF_WATER = 114,
        /// <summary>
        /// The _SUMMIT members have numbers different from their plain namesakes further down: 115
        /// against CUBIC_METERS_PER_MINUTE = 165, 116 against CUBIC_METERS_PER_HOUR = 135, and
        /// KILOJOULES_PER_KILOGRAM_DRY_AIR_SUMMIT = 118 against 149.
        /// </summary>
        CUBIC_METERS_PER_MINUTE_SUMMIT = 115,
        CUBIC_METERS_PER_HOUR_SUMMIT = 116,
        KILOCALORIE_PER_KILOGRAM_DRY_AIR = 117,
        KILOJOULES_PER_KILOGRAM_DRY_AIR_SUMMIT = 118,
        BLANK_UNITS = 119,
        /// <summary>
        /// CURRENCY1 to CURRENCY10 take the values 105 to 114, so from 110 upward they share
        /// numbers with the entries above, and the names that follow reuse 115 to 119 as well.
        /// Converting one of these numbers back to the enum gives just one of the names that share
        /// it, so code that switches on these members cannot rely on the name it gets back.
        /// </summary>
        CURRENCY1 = 105,
        CURRENCY2 = 106,
        CURRENCY3 = 107,
        CURRENCY4 = 108,
        CURRENCY5 = 109,
        CURRENCY6 = 110,
        CURRENCY7 = 111,
        CURRENCY8 = 112,
        CURRENCY9 = 113,
        CURRENCY10 = 114,
        SQUARE_INCHES = 115,
        SQUARE_CENTIMETERS = 116,
        PTUS_PER_POUND = 117,
        CENTIMETERS = 118,
        POUNDS_MASS_PER_SECOND = 119,
        /// <summary>
        /// From 120 the explicit values run up to 189 without a gap. Each number from 120 to 188
        /// names exactly one member.
        /// </summary>
        DELTA_DEGREES_FAHRENHEIT = 120,
        DELTA_DEGREES_KELVIN = 121,
        KILOHMS = 122,
        MEGOHMS = 123,
        MILLIVOLTS = 124,
        KILOJOULES_PER_KILOGRAM = 125,
        MEGAJOULES = 126,
        JOULES_PER_DEGREE_KELVIN = 127,
        JOULES_PER_KILOGRAM_DEGREE_KELVIN = 128,
        KILOHERTZ = 129,
        MEGAHERTZ = 130,
        PER_HOUR = 131,
        MILLIWATTS = 132,
        HECTOPASCALS = 133,
        MILLIBARS = 134,
        CUBIC_METERS_PER_HOUR = 135,
        LITERS_PER_HOUR = 136,
        KILOWATT_HOURS_PER_SQUARE_METER = 137,
        KILOWATT_HOURS_PER_SQUARE_FOOT = 138,
        MEGAJOULES_PER_SQUARE_METER = 139,
        MEGAJOULES_PER_SQUARE_FOOT = 140,
        WATTS_PER_SQUARE_METER_DEGREE_KELVIN = 141,
        CUBIC_FEET_PER_SECOND = 142,
        PERCENT_OBSCURATION_PER_FOOT = 143,
        PERCENT_OBSCURATION_PER_METER = 144,
        MILLIOHMS = 145,
        MEGAWATT_HOURS = 146,
        KILO_BTUS = 147,
        MEGA_BTUS = 148,
        KILOJOULES_PER_KILOGRAM_DRY_AIR = 149,
        MEGAJOULES_PER_KILOGRAM_DRY_AIR = 150,
        KILOJOULES_PER_DEGREE_KELVIN = 151,
        MEGAJOULES_PER_DEGREE_KELVIN = 152,
        NEWTON = 153,
        GRAMS_PER_SECOND = 154,
        GRAMS_PER_MINUTE = 155,
        TONS_PER_HOUR = 156,
        KILO_BTUS_PER_HOUR = 157,
        HUNDREDTHS_SECONDS = 158,
        MILLISECONDS = 159,
        NEWTON_METERS = 160,
        MILLIMETERS_PER_SECOND = 161,
        MILLIMETERS_PER_MINUTE = 162,
        METERS_PER_MINUTE = 163,
        METERS_PER_HOUR = 164,
        CUBIC_METERS_PER_MINUTE = 165,
        METERS_PER_SECOND_PER_SECOND = 166,
        AMPERES_PER_METER = 167,
        AMPERES_PER_SQUARE_METER = 168,
        AMPERE_SQUARE_METERS = 169,
        FARADS = 170,
        HENRYS = 171,
        OHM_METERS = 172,
        SIEMANS = 173,
        SIEMANS_PER_METER = 174,
        TESLAS = 175,
        VOLTS_PER_DEGREE_KELVIN = 176,
        VOLTS_PER_METER = 177,
        WEBERS = 178,
        CANDELAS = 179,
        CANDELAS_PER_SQUARE_METER = 180,
        DEGREES_KELVIN_PER_HOUR = 181,
        DEGREES_KELVIN_PER_MINUTE = 182,
        JOULE_SECONDS = 183,
        RADIANS_PER_SECOND = 184,
        SQUARE_METERS_PER_NEWTON = 185,
        KILOGRAMS_PER_CUBIC_METER = 186,
        NEWTON_SECONDS = 187,
        NEWTONS_PER_METER = 188,
        WATTS_PER_METER_PER_DEGREE_KELVIN = 189,
        /// <summary>
        /// MAX_ENG_UNITS shares the value 189 with WATTS_PER_METER_PER_DEGREE_KELVIN, so it is the
        /// highest defined unit and not one past it; a range check that treats it as exclusive
        /// would reject that last unit.
        /// </summary>
        MAX_ENG_UNITS = 189,
    }

    public enum TEquipmentType : int
    {
        /// <summary>
        /// The -1 value here is separate from UNKNOWN, which is 0.
        /// </summary>
        EQUIPMENT_TYPE_NOT_TO_ALTER = -1,
        /// <summary>
        /// From UNKNOWN = 0 every value is implicit, ending at MODEM = 26, so inserting a type
        /// anywhere renumbers all the types after it. AIR_HANDLER (1) and AHU (2) are distinct
        /// values, as are ROOF_TOP (16) and RTU (17); neither pair is an alias.
        /// </summary>
        UNKNOWN,
        AIR_HANDLER,
        AHU,
        BACNET_DEVICE,
        BLOWER_COIL,
        CHILLED_CEILING,
        CHILLER,
        CHILLER_PLANT,
        FAN_COIL,
        FAN_COIL_GENERIC,
        GENERIC,
        HEAT_PUMP,
        HEAT_PUMP_LOOP,
        MP580_581,
        PCM,
        RADIATOR,
        ROOF_TOP,
        RTU,
        SELF_CONTAINED,
        TWO_HEAT_TWO_COOL,
        UNIT_VENTILATOR,
        UPCM,
        VARIBALE_AIR_SYSTEM,
        VARITRAC_SYSTEM,
        VAV,
        TCM,
        MODEM,
    }

    public enum TEventTransition : int
    {
        /// <summary>
        /// The standard transitions run from 0 to 10 and stop at NormalToNormal.
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// Because Undefined is -1, NormalToAlarm is 0, and default(TEventTransition) reads as
        /// NormalToAlarm rather than Undefined.
        /// </summary>
        NormalToAlarm,
        NormalToHighLimit,
        NormalToLowLimit,
        AlarmToNormal,
        HighLimitToNormal,
        LowLimitToNormal,
        NormalToLowAlarm,
        NormalToHighAlarm,
        LowAlarmToNormal,
        HighAlarmToNormal,
        NormalToNormal,
        /// <summary>
        /// The block restarts at 100, and the implicit members after it reach
        /// EventTransitionGenericCommFailure = 136.
        /// </summary>
        EventTransitionPowerfail = 100,
        EventTransitionWatchdogTimeout,
        EventTransitionAnalogControl,
        EventTransitionBinaryControl,
        EventTransitionBinaryFeedbackFail,
        EventTransitionBinaryFeedbackNormal,
        EventTransitionModeControl,
        EventTransitionUcmCommFailure,
        EventTransitionUcmCommRestore,
        EventTransitionDeviceCommFailure,
        EventTransitionDeviceCommRestore,
        EventTransitionLogOn,
        EventTransitionLogOff,
        EventTransitionAutoLogOff,
        EventTransitionUcmDiagnostic,
        EventTransitionUcmDiagnosticOk,
        EventTransitionOperatorAction,
        EventTransitionCpcText,
        EventTransitionRefChangeOfState,
        EventTransitionCpcEvent,
        EventTransitionModemOk,
        EventTransitionModemFailed,
        EventTransitionModemNotResponding,
        EventTransitionModemInitFailure,
        EventTransitionModemNoDialtone,
        EventTransitionModemBusySignal,
        EventTransitionModemNoAnswer,
        EventTransitionModemNoCarrier,
        EventTransitionModemAnswerFailure,
        EventTransitionPtpOutboundFailure,
        EventTransitionPtpInboundFailure,
        EventTransitionSiteMatchFailure,
        EventTransitionFirmwareIncompatible,
        EventTransitionSuccessfulConnection,
        EventTransitionSuccessfulDisconnect,
        EventTransitionPortUnavailable,
        EventTransitionCallFromSite,
        /// <summary>
        /// Counting from EventTransitionWatchdogTimeout = 101, this member comes out as 137. That
        /// leaves 138 and 139 free before the explicit 140, and a third member added here would
        /// take 140 and share it with EventTransitionCpcAlarm.
        /// </summary>
        EventTransitionGenericCommFailure,
        /// <summary>
        /// The block restarts at 140, and EventTransitionComm5Database comes out as 150.
        /// </summary>
        EventTransitionCpcAlarm = 140,
        EventTransitionRefEvaluation,
        EventTransitionDcoSnapshot,
        EventTransitionReportingText,
        EventTransitionAlarmMessage,
        EventTransitionPriorityShutdown,
        EventTransitionTimedOverride,
        EventTransitionTimedOverrideCancel,
        EventTransitionTimedOverrideTimeout,
        EventTransitionSystemError,
        /// <summary>
        /// No member uses the numbers from 151 to 1000, between this block and
        /// EventTransitionSystem.
        /// </summary>
        EventTransitionComm5Database,
        /// <summary>
        /// The block restarts at 1001, so EventTransitionServerDriver is 1002.
        /// </summary>
        EventTransitionSystem = 1001,
        EventTransitionServerDriver
    }

    public enum TFamilyType : int
    {
        /// <summary>
        /// The -1 value is likewise separate from FAMILYTYPE_UNKNOWN, which is 0.
        /// </summary>
        FAMILY_TYPE_NOT_TO_ALTER = -1,
        /// <summary>
        /// The implicit run from FAMILYTYPE_UNKNOWN = 0 gives SPACE = 1, CHILLER = 2 and SUBSYSTEM
        /// = 12. CHILLER is 2 here but 6 in TEquipmentType, so the two kinds do not convert by
        /// cast.
        /// </summary>
        FAMILYTYPE_UNKNOWN,
        SPACE,
        CHILLER,
        AIRHANDLER,
        PROGRAMMABLECONTROLLER,
        CHILLERPLANT,
        HEATPUMPLOOP,
        INPUTOUTPUT,
        BUILDINGCONTROLLER,
        VARIABLEAIRSYSTEM,
        GENERIC_PROGRAMMABLE_CONTROLLER,
        AREA,
        SUBSYSTEM,
        /// <summary>
        /// NONE is declared last with an explicit value, so it shares 0 with FAMILYTYPE_UNKNOWN
        /// without shifting any member. default(TFamilyType) is that 0.
        /// </summary>
        NONE = FAMILYTYPE_UNKNOWN,
    }

    /// <summary>
    /// UI, APP and KERNEL take 1 to 3, leaving 0 to UNKNOWN.
    /// </summary>
    public enum TLayer
    {
        UNKNOWN = 0,
        UI = 1,
        APP = 2,
        KERNEL = 3
    }
    /// <summary>
    /// Each member except Undefined and WalkChildSearch has a second name with a Rule suffix and
    /// the same value. The aliases come after the primary members and use explicit values, so they
    /// do not change the numbering.
    /// </summary>
    public enum TListOfChildrenType
    {
        Undefined = 0,
        MemberList = 1,
        WalkChildSearch = 2,
        ArrayOfReferences = 3,
        ArrayListPosition = 4,
        ObjectReference = 5,
        AllObjects = 6,
        SpecificObject = 7,
        ArrayListBoolean = 8,
        MemberListRule = MemberList,
        ArrayOfReferencesRule = ArrayOfReferences,
        ArrayListPositionRule = ArrayListPosition,
        ObjectReferenceRule = ObjectReference,
        AllObjectsRule = AllObjects,
        SpecificObjectRule = SpecificObject,
        ArrayListBooleanRule = ArrayListBoolean,
    }

    /// <summary>
    /// Implicit values run from LOG_STATUS = 0 to ANY_VALUE = 10, so NULL_VALUE is 7 and FAILURE is
    /// 8. default(TLogDatumEnumeration) is LOG_STATUS.
    /// </summary>
    public enum TLogDatumEnumeration : int
    {
        LOG_STATUS,
        BOOLEAN_VALUE,
        REAL_VALUE,
        ENUM_VALUE,
        UNSIGNED_VALUE,
        SIGNED_VALUE,
        BITSTRING_VALUE,
        NULL_VALUE,
        FAILURE,
        TIME_CHANGE,
        ANY_VALUE
    }

    /// <summary>
    /// These are int constants and not an enum, so object type numbers that are not listed here
    /// still pass as plain ints.
    /// </summary>
    public static class TObjectType
    {
        /// <summary>
        /// 0 to 24 form one continuous block. After that the numbers jump to 130, and 222 to 252
        /// are unused.
        /// </summary>
        public const int UNDEFINED = -1;
        /// <summary>
        /// As const fields, these numbers are compiled into every assembly that uses them, so
        /// changing one takes effect there only after that assembly is rebuilt. Being constants,
        /// they can also serve directly as case labels.
        /// </summary>
        public const int AnalogInput = 0;
        public const int AnalogOutput = 1;
        public const int AnalogValue = 2;
        public const int BinaryInput = 3;
        public const int BinaryOutput = 4;
        public const int BinaryValue = 5;
        public const int Calendar = 6;
        public const int Command = 7;
        public const int Device = 8;
        public const int EventEnrollment = 9;
        public const int File = 10;
        public const int Group = 11;
        public const int Loop = 12;
        public const int MultistateInput = 13;
        public const int MultistateOutput = 14;
        public const int NotificationClass = 15;
        public const int Program = 16;
        public const int Schedule = 17;
        public const int Averaging = 18;
        public const int MultistateValue = 19;
        public const int TrendLog = 20;
        public const int LifeSafetyPoint = 21;
        public const int LifeSafetyZone = 22;
        public const int Accumulator = 23;
        public const int PulseConverter = 24;
        /// <summary>
        /// The second block runs from Area = 130 to Pager = 137, and 138 to 149 have no constant
        /// before TCM = 150.
        /// </summary>
        public const int Area = 130;
        public const int SummitSchedule = 131;
        public const int SiteLayout = 132;
        public const int ExpandedMessage = 133;
        public const int CPLProgram = 134;
        public const int Modem = 135;
        public const int PhoneList = 136;
        public const int Pager = 137;
        /// <summary>
        /// From TCM = 150 to TRACER_CCPIII_PANEL = 221, each number is assigned to exactly one
        /// constant.
        /// </summary>
        public const int TCM = 150;
        public const int PCM = 151;
        public const int Chiller = 152;
        public const int VAVAirSystem = 153;
        public const int VAV1 = 154;
        public const int VAV2_3 = 155;
        public const int VAV4 = 156;
        public const int VASECTO = 157;
        public const int UCP1 = 158;
        public const int UCP2Centrifugal = 159;
        public const int UCP2Absorption = 160;
        public const int UCP2HelocalRotary = 161;
        public const int UPCM = 162;
        public const int RTX = 163;
        public const int TUC = 164;
        public const int IPK = 165;
        public const int XCVR = 166;
        public const int TRS = 167;
        public const int LCP = 168;
        public const int VOY = 169;
        public const int CSC = 170;
        public const int CGX = 171;
        public const int Calculation = 172;
        public const int CPC = 173;
        public const int DataCollection = 174;
        public const int CCP = 175;
        public const int CCPGroupie = 176;
        public const int TEC = 177;
        public const int CCPUCM = 178;
        public const int Brick = 179;
        public const int LCD = 180;
        public const int SCC = 181;
        public const int C_LoopController = 182;
        public const int HPLC = 183;
        public const int DAC = 184;
        public const int VOY_COMM3 = 185;
        public const int BCUEventLog = 186;
        public const int MPC = 187;
        public const int Holiday = 188;
        public const int Tracker2Panel = 189;
        public const int VAS_COMM5 = 190;
        public const int HAC = 191;
        public const int UserSecurity = 192;
        public const int CustomGraphic = 193;
        public const int Equation = 194;
        public const int NTBD_PSEUDO_OBJECT = 195;
        public const int EventLog = 196;
        public const int Comm5Chiller = 197;
        public const int EVENT_LOG_BINARY = 198;
        public const int EVENT_LOG_TIME = 199;
        public const int EVENT_LOG_MODE = 200;
        public const int EVENT_LOG_COMM = 201;
        public const int EVENT_LOG_UCM_DIAGNOSTIC = 202;
        public const int EVENT_LOG_OPERATOR_ACTION = 203;
        public const int EVENT_LOG_SERVER = 204;
        public const int EVENT_LOG_GETPROP = 205;
        public const int EVENT_LOG_TEXT = 206;
        public const int EVENT_LOG_PROPERTY_STATE = 207;
        public const int SUMMIT_EXCEPTION_TEMPLATE = 208;
        public const int HTMLGraphic = 209;
        public const int GLD = 210;
        public const int CustomScreen = 211;
        public const int CustomBitmap = 212;
        public const int IOModule = 213;
        public const int CCP3 = 214;
        public const int CCP3_Group = 215;
        public const int CCP3_UCM = 216;
        public const int TRACKER_CCPIII_PANEL = 217;
        public const int CCPIII_GROUP_PANEL = 218;
        public const int CCPIII_VAV_PANEL = 219;
        public const int CCPIII_BYPASS_PANEL = 220;
        public const int TRACER_CCPIII_PANEL = 221;
        /// <summary>
        /// AUTHORITY_LEVEL and WebUser take 253 and 254 at the top of the range.
        /// </summary>
        public const int AUTHORITY_LEVEL = 253;
        public const int WebUser = 254;
    }

    /// <summary>
    /// PANELTYPE_UNKNOWN = 0 is the default. The listed values are not in order: 4 to 7 come after
    /// 100 to 900, and the whole set is sparse.
    /// </summary>
    public enum TPanelType : int
    {
        PANELTYPE_UNKNOWN = 0,
        BACNET_TRACER = 100,
        BACNET_TRACKER = 200,
        BACNET_UC400 = 400,
        BACNET_UC800 = 800,
        BACNET_SC = 900,
        /// <summary>
        /// GENERIC_BACNET to BACNET_MELREMEX_APPLICATION take 4 to 7, so 1 to 3 and 8 to 99 have no
        /// member.
        /// </summary>
        GENERIC_BACNET = 4,
        BMN_TRACKER = 5,
        BACNET_NON_MELREMEX = 6,
        BACNET_MELREMEX_APPLICATION = 7,
        /// <summary>
        /// NONE, UC400, UC800 and SC are alternate names that reuse 0, 400, 800 and 900. Converting
        /// 400 back to text may give either BACNET_UC400 or UC400.
        /// </summary>
        NONE = PANELTYPE_UNKNOWN,
        UC400 = BACNET_UC400,
        UC800 = BACNET_UC800,
        SC = BACNET_SC,
    }
}
