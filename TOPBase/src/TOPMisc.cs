/*
 * Named constants shared across the library: enums for schedule events, virtual value kinds,
 * timestamp forms, unused-object selection, protocols, service choices, private service numbers
 * and unit systems, plus a struct of vendor id constants. Several enums give one value more than
 * one name. Some mark the unknown case with -1 and others with 0, so a field left at its zero
 * default means something different from type to type.
 */
using System.Diagnostics.CodeAnalysis;

namespace TOPBase {

    /// <summary>
    /// No member is 0, so a zeroed or default field of this type holds no named event and is not
    /// equal to Undefined, which is -1.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum TSummitTodEventType {
        Undefined = -1,
        NormalStart = 1,
        NormalStop = 2,
        OptimalStart = 3,
        OptimalStop = 4,
        LightingStart = 5,
        LightingStop = 6,
        NightEconStart = 7,
        SetAnalog = 8,
        GenericStart = 10,
        GenericStop = 11
    }

    public enum TVirtualType {
        UNDEFINED = -1,
        CALCULATION = 0,
        ARRAY = 1,
        COMPLEX_OCTET_STRING = 2,
        CONDITION = 3,
        COMPLEX_STRUCTURE_MEMBER = 4,
        COMPLEX_BIT_STRING = 5,
        REFERENCER = 6,
        CAST_AS_BOOL = 7,
        APPLICATION_CHOICE = 8,
        PRIVATE_TRANSFER = 9,
        CombinedString = 10,
        SingleSource = 11,
        Constant = 12,
        CurrentDate = 13,
        CurrentTime = 14,
        /// <summary>
        /// These aliases share values with the upper-case members above, so turning such a value
        /// into text may give either name; compare by value, not by string.
        /// </summary>
        Calculation = CALCULATION,
        Condition = CONDITION,
        Cast = CAST_AS_BOOL,
        AppChoice = APPLICATION_CHOICE
    }

    /// <summary>
    /// TIME is 0, so a field left at its default reads as TIME rather than UNDEFINED.
    /// </summary>
    public enum TTimestampEnumeration {
        UNDEFINED = -1,
        TIME = 0,
        SEQUENCE_NUMBER = 1,
        DATE_TIME = 2
    }

    public enum TUnusedObjectsType {
        Undefined = 0,
        BlankNames = 1,
        ByNamePrefix = 2,
        ByInstance = 3,
        BlankName = BlankNames,
        Prefix = ByNamePrefix,
        Instance = ByInstance
    }

    /// <summary>
    /// Members after UNKNOWN count up from 0, so BACnet is 1 and EVOX is 4; COUNT is 5, one past
    /// the last real protocol, and can size arrays indexed by this enum. The members after COUNT
    /// are other spellings of the ones above or the link kinds of the communication kernel.
    /// </summary>
    public enum TProtocolType {
        UNKNOWN = 0,
        BACnet,
        BMN,
        LON,
        EVOX,
        COUNT,
        /// <summary>
        /// These members keep counting up from COUNT, so PROTOCOL_IP is 6 and ASYNCHRONOUS is 8,
        /// and none of them fits as an index into an array sized by COUNT.
        /// </summary>
        PROTOCOL_IP,
        TCPIP_CHIL_INTERNAL,
        ASYNCHRONOUS,
        NONE = UNKNOWN,
        PROTOCOL_NONE = UNKNOWN,
        PROTOCOL_NULL = UNKNOWN,
        BACNET = BACnet,
        eProtocol_EVOX = EVOX,
        ETOBIX = EVOX,
        PROTOCOL_OBIX = EVOX
    } //enum TProtocolType

    /// <summary>
    /// Members below 0x100 and members from 0x100 up form two ranges that never overlap, and
    /// NO_CHOICE at 0xFFFF lies above both. A field left at its default is 0, which is
    /// ACKNOWLEDGE_ALARM, not NO_CHOICE.
    /// </summary>
    public enum TServiceType {
        NO_CHOICE = 0xFFFF,
        ACKNOWLEDGE_ALARM = 0,
        CONFIRMED_COV_NOTIFICATION = 1,
        CONFIRMED_EVENT_NOTIFICATION = 2,
        GET_ALARM_SUMMARY = 3,
        GET_ENROLLMENT_SUMMARY = 4,
        SUBSCRIBE_COV = 5,
        ATOMIC_READ_FILE = 6,
        ATOMIC_WRITE_FILE = 7,
        ADD_LIST_ELEMENT = 8,
        REMOVE_LIST_ELEMENT = 9,
        CREATE_OBJECT = 10,
        DELETE_OBJECT = 11,
        READ_PROPERTY = 12,
        READ_PROPERTY_CONDITIONAL = 13,
        READ_PROPERTY_MULTIPLE = 14,
        WRITE_PROPERTY = 15,
        WRITE_PROPERTY_MULTIPLE = 16,
        DEVICE_COMMUNICATION_CONTROL = 17,
        CONFIRMED_PRIVATE_TRANSFER = 18,
        CONFIRMED_TEXT_MESSAGE = 19,
        REINITIALIZE_DEVICE = 20,
        VT_OPEN = 21,
        VT_CLOSE = 22,
        VT_DATA = 23,
        AUTHENTICATE = 24,
        REQUEST_KEY = 25,
        READ_RANGE = 26,
        LIFE_SAFETY_OPERATION = 27,
        SUBSCRIBE_COV_PROPERTY = 28,
        GET_EVENT_INFORMATION = 29,
        BACNET_I_AM = 0x100,
        BACNET_I_HAVE = 0x101,
        UNCONFIRMED_COV_NOTIFICATION = 0x102,
        UNCONFIRMED_EVENT_NOTIFICATION = 0x103,
        UNCONFIRMED_PRIVATE_TRANSFER = 0x104,
        UNCONFIRMED_TEXT_MESSAGE = 0x105,
        TIME_SYNCHRONIZATION = 0x106,
        BACNET_WHO_HAS = 0x107,
        BACNET_WHO_IS = 0x108,
        UTC_TIME_SYNCHRONIZATION = 0x109
    } //enum TServiceType

    /// <summary>
    /// Only the unknown case is 0; every named service lies between 0x80 and 0x87.
    /// </summary>
    public enum TMelremexPrivateServiceNumber {
        UNKNOWN_SERVICE = 0x00,
        GET_TYPE_TAGS = 0x80,
        GET_INSTANCE_TAGS = 0x81,
        BLOCK_TRANSFER = 0x82,
        REGISTER_FOR_COMM5_SERVICE_PIN = 0x83,
        COMM5_SERVICE_PIN_REGISTRATION_ENDED = 0x84,
        COMM5_SERVICE_PIN_NOTIFICATION = 0x85,
        COMM5_CHANNEL_STATUS_REGISTER = 0x86,
        COMM5_CHANNEL_PHASE_I_INITIATE = 0x87
    } //enum TMelremexPrivateServiceNumber

    public enum TUnitCategory {
        UNIT_UNKNOWN = 0,
        IP_UNITS = 1,
        SI_UNITS = 2,
        IP_CUSTOM_UNITS = 3,
        SI_CUSTOM_UNITS = 4
    }

    /// <summary>
    /// Holds only int constants rather than enum members, so these ids compare directly with plain
    /// int vendor ids, with no cast.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct TSpecialVendorId {
        public const int Undefined = -1;
        public const int Generic = 0;
        public const int Melremex = 2;
    }

}
