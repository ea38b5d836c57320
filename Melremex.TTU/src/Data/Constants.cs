/*
 * Defines the string keys by which the program reads and writes named children of smart values,
 * such as the TYPE, FILTER, LINEAR_PTS and DIMENSIONALITY entries that TAnalogHwInputPoint looks
 * up in ConstituantSmartValues and the MODE and RAW_VALUE names given to its TSupports attributes,
 * plus numeric bounds for PWM output settings. Every member is a public const, so C# copies each
 * value into every caller at compile time: a change here reaches another assembly only after that
 * assembly is rebuilt. Lookups match the value text, not the field name, so a key must keep its
 * exact spelling and case.
 */
namespace Melremex.TTU.Data
{
    /// <summary>
    /// Serves only as a holder for const members; every value is reached through the type name, as
    /// in Constants.FILTER, and there is no instance state.
    /// </summary>
    public sealed class Constants
    {
        public const string KEY = "key";
        public const string NAME = "name";
        public const string DATA = "data";
        public const string INDEX = "index";
        public const string STATUS = "status";
        public const string DESCRIPTION = "description";
        public const string BACNET = "bacnet";
        public const string LOCATION = "location";
        public const string CURRENT_TIME = "currentTime";
        public const string NTP_SERVER = "ntpServer";
        public const string TIME_ZONE = "timeZone";
        public const string TZ_OFFSET = "tzOffset";
        public const string DST_START = "dstStart";
        public const string DST_END = "dstEnd";
        /// <summary>
        /// Holds the same text as UNTIL further down, so both fields address one and the same key;
        /// editing either value alone would make them point at different keys.
        /// </summary>
        public const string UNITL = "until";
        public const string PROFILE_NAME = "profileName";
        public const string ENABLE = "enable";
        /// <summary>
        /// Distinct from ENABLE on the line above ("enable" versus "enabled"); the two address
        /// different keys.
        /// </summary>
        public const string ENABLED = "enabled";
        public const string ADDRES = "address";
        public const string NETWORK_NUMBER = "networkNumber";
        public const string BAUD_RATE = "baudRate";
        public const string MAX_MASTERS = "maxMasters";
        public const string MAX_INFO_FRAMES = "maxInfoFrames";
        /// <summary>
        /// TAnalogHwInputPoint writes its Dimensionality into the child with this key when saving,
        /// and only when the smart value already has that child.
        /// </summary>
        public const string DIMENSIONALITY = "dimensionality";
        public const string MAXIMUM_VALUE = "maximumValue";
        public const string MINIMUM_VALUE = "minimumValue";
        public const string OFFSET = "offset";
		public const string MULTIPLIER = "multiplier";
        public const string OUT_OF_SERVICE = "outOfService";
        public const string RELIABILITY = "reliability";
        public const string REFERENCE = "reference";
        public const string RELINQUISH_DEFAULT = "relinquishDefault";
        public const string HEARTBEAT_INTERVAL = "heartbeatInterval";
        public const string UPDATE_INTERVAL = "updateInterval";
        public const string UPDATE_PRIORITY = "updatePriority";
        public const string HIGH_LIMIT = "highLimit";
        public const string LOW_LIMIT = "lowLimit";
        public const string DEADBAND = "deadband";
        public const string OFF_NORMAL = "offNormal";
        public const string FAULT = "fault";
        public const string FAULT_VALUES = "faultValues";
        public const string NORMAL = "normal";
        public const string IN_ALARM = "inAlarm";
        public const string VALUE = "value";
        public const string LIMIT_ENABLE = "limitEnable";
        public const string LOW_LIMIT_ENABLE = "lowLimitEnable";
        public const string HIGH_LIMIT_ENABLE = "highLimitEnable";
        public const string TGP_PROGRAM = "tgpProgram";
        public const string TGP_EVENT_ENABLE = "tgpEventEnable";
        public const string ACTIVE_TEXT = "activeText";
        public const string INACTIVE_TEXT = "inactiveText";
        public const string REVERSE_POLARITY = "reversePolarity";
        public const string TGP_BINARY_ENABLE = "tgpBinaryEnable";
        public const string ACTIVE = "active";
        public const string INACTIVE = "inactive";
        public const string ALARM = "alarm";
        public const string ALARM_VALUE = "alarmValue";
        public const string ALARM_VALUES = "alarmValues";
        public const string ANALOG_VALUE = "analogValue";
        public const string ANALOG_DEADBAND = "analogDeadband";
        public const string ANALOG_VALUE_TABLE = "analogValueTable";
        public const string BINARY_VALUE = "binaryValue";
        public const string FEEDBACK = "feedback";
        public const string FEEDBACK_REFERENCE = "feedbackReference";
        public const string MINIMUM_ON_TIME = "minimumOnTime";
        public const string MINIMUM_OFF_TIME = "minimumOffTime";
        public const string REPORT_NAME = "reportName";
        public const string DATA_ITEMS = "dataItems";
        public const string RECURRENCE = "recurrence";
        public const string NUMBER_OF_STATES = "numberOfStates";
        public const string STATE_TEXT = "stateText";
        public const string STATUS_FLAGS = "statusFlags";
        public const string OBJECT_OWNED = "objectOwned";
        public const string OBJECT_NAME = "objectName";
        public const string OBJECT_NAME_LOCALIZE = "objectNameLocalize";
        public const string OWNER = "owner";
        public const string OWNER_URI = "ownerUri";
        public const string OWNER_NAME = "ownerName";
        public const string PROPERTY = "property";
        public const string CONFIG = "config";
        public const string SAMPLING_PERIOD = "samplingPeriod";
        public const string STOP_WHEN_FULL = "stopWhenFull";
        public const string START_DATE = "startDate";
        public const string STOP_DATE = "stopDate";
        public const string START_TIME = "startTime";
        public const string STOP_TIME = "stopTime";
        public const string PRE_DELAY = "preDelay";
        public const string POST_DELAY = "postDelay";
        public const string FREQUENCY = "frequency";
        /// <summary>
        /// Its value equals UNITL's, so a lookup through either field finds the same child.
        /// </summary>
        public const string UNTIL = "until";
        public const string INTERVAL = "interval";
        public const string BY_MINUTE = "byMinute";
        public const string BY_HOUR = "byHour";
        public const string BY_MONTH = "byMonth";
        public const string BY_DAY = "byDay";
        public const string BY_MONTH_DAY = "byMonthDay";
        public const string SINCE_NOTIFICATION = "sinceNotification";
        public const string THRESHOLD = "threshold";
        public const string RECORD_COUNT = "recordCount";
        public const string CREATOR = "creator";
        public const string BUFFER_SIZE = "bufferSize";
        public const string PROPERTY_NAME = "propertyName";
        /// <summary>
        /// Used as the property name in the TSupports attribute on TAnalogHwInputPoint.Mode, next
        /// to the point kinds "AI,MI".
        /// </summary>
        public const string MODE = "mode";
        /// <summary>
        /// Named in the TSupports attribute on TAnalogHwInputPoint.RawValue with the same "AI,MI"
        /// list as MODE.
        /// </summary>
        public const string RAW_VALUE = "rawValue";
        public const string PRIORITY = "priority";
        public const string USER = "user";
        public const string OVERRIDE_TIME = "overrideTime";
        public const string COMMAND = "command";
        public const string PRIORITY_ARRAY = "priorityArray";
        public const string PRIORITY_OWNERS = "priorityOwners";
        public const string CONTROL_TIME_REMAINING = "controlTimeRemaining";
        public const string LAST_CONTROL_TIME = "lastControlTime";
        public const string ACTIVE_PRIORITY = "activePriority";
        public const string NOTIFICATION_CLASS = "notificationClass";
        public const string NOTIFY_TYPE = "notifyType";
        public const string EVENT_ENABLE = "eventEnable";
        public const string EVENT_TIME_DELAY = "eventTimeDelay";
		public const string FACTORY_LOCKS = "factoryLocks";
        public const string INSTANCES = "instances";
        /// <summary>
        /// Key of the connected sensor type: TAnalogHwInputPoint parses this child as an int into
        /// its THwInputType when loading and writes ConnectedSensorType back under it when saving.
        /// </summary>
        public const string TYPE = "type";
        public const string IO_DESC = "ioDesc";
        public const string IO_TYPE = "ioType";
        public const string POINT_NUMBER = "pointNumber";
        public const string SERVICE_TOOL_TYPE = "serviceToolType";
        public const string CONFIGURATION = "configuration";
        public const string TEMP_OVERRIDES = "tempOverrides";
        public const string UI_TYPE = "uiType";
        public const string MODULATING_TRIAC = "modulatingTriac";
        public const string MIN_DRIVE_TIME = "minDriveTime";
        public const string STROKE_TIME = "strokeTime";
        public const string DEVICE_ID = "deviceId";
        public const string DEVICE_NAME = "deviceName";
        public const string SEGMENT_TIMEOUT = "segmentTimeout";
        public const string APDU_TIMEOUT = "apduTimeout";
        public const string APDU_RETRIES = "apduRetries";
        public const string ATTRIBUTE_REFERENCE = "attributeReference";
        public const string IS_POINT = "isPoint";
        public const string MEMBER_REF = "memberRef";
        public const string MEMBER_INDEX = "memberIndex";
        public const string MEMBER_TYPE = "memberType";
        /// <summary>
        /// Key of the linear points child, which TAnalogHwInputPoint fills from its
        /// LinearPointsImpl for every sensor type except qTOV.
        /// </summary>
        public const string LINEAR_PTS = "linearPts";
        public const string SECONDARY_PTS = "secondaryPts";
        public const string SECONDARY_CTRL = "secondaryCtrl";
        public const string SECONDARY_DIMENSION = "secondaryDimension";
        /// <summary>
        /// Key of the filter weight; TAnalogHwInputPoint reads it with int.TryParse, so a
        /// non-numeric value leaves Filter unchanged, and its validation accepts only 0 to 99.
        /// </summary>
        public const string FILTER = "filter";
        public const string NV_DATA = "nvData";
		/// <summary>
		/// The value ends in upper-case "ID", unlike the "Id" in the DEVICE_ID value; keys match by
		/// exact text, so the two styles are not interchangeable.
		/// </summary>
		public const string LOGICAL_ID = "logicalID";
		public const string COMM_LOSS_TIME = "commLossTime";
        public const string COUNTS_IN = "countsIn";
        public const string RESISTANCE_IN = "resistanceIn";
        public const string VOLTAGE_IN = "voltageIn";
        public const string VOLTAGE_OUT = "voltageOut";
        public const string CURRENT_IN = "currentIn";
        public const string CURRENT_OUT = "currentOut";
        public const string BINARY_COUNTER_IN = "binaryCounterIn";
        public const string BINARY_SWITCH_IN = "binarySwitchIn";
        public const string BINARY_OUT = "binaryOut";
        public const string TEMPERATURE_IN = "temperatureIn";
        public const string PERCENT_OUT = "percentOut";
        public const string INC_TRIAC = "incTriac";
        public const string DEC_TRIAC = "decTriac";
        public const string TRIAC = "triac";
        public const string PERIOD = "period";
        public const string STATE_DELAY = "stateDelay";
        public const string WARMUP_TIME = "warmupTime";
        public const string WARMUP_OUTPUTS = "warmupOutputs";
        public const string STATE_OUTPUTS = "stateOutputs";
        public const string PWM_VOLTAGE = "pwmVoltage";
        public const string PWM_FREQUENCY = "pwmFrequency";
        public const string LOG_NAME = "logName";
        public const string DURATION = "duration";
        public const string STOP_WHEN_FALSE = "stopWhenFalse";
        public const string TRIGGER_POINT = "triggerPoint";
        public const string REAL_TRIGGER_VALUE = "realTriggerValue";
        public const string INT_TRIGGER_VALUE = "intTriggerValue";
        public const string BOOL_TRIGGER_VALUE = "boolTriggerValue";
        public const string ALLOW_RESTART = "allowRestart";
        public const string TRIGGER_CONDITION = "triggerCondition";
        public const string KEY_NAME = "keyName";
        public const string DISPLAY_NAME = "displayName";
        public const string COUNT = "count";
        public const string START = "start";
        public const string END = "end";
        public const string LIMIT = "limit";
        public const string TIMESTAMP = "timestamp";
        public const string ContainerName = "containerName";
        public const string RAMP_TIME = "rampTime";
        public const string RAMP_ENABLE = "rampEnable";
        public const string X1 = "x1";
        public const string X2 = "x2";
        public const string Y1 = "y1";
        public const string Y2 = "y2";
        // UC400 PWM Out constants
        public const int UC400_PWM_VOLTAGE_LOWERLIMIT = 0;
        /// <summary>
        /// Upper bound of the voltage range whose lower bound of 0 is an int on the line above;
        /// because this bound is a double, a check such as voltage &lt;=
        /// UC400_PWM_VOLTAGE_UPPERLIMIT runs in double arithmetic, so an int voltage of 21 passes
        /// and 22 fails.
        /// </summary>
        public const double UC400_PWM_VOLTAGE_UPPERLIMIT = 21.384;
        /// <summary>
        /// Frequency bounds come as two separate pairs, one named for seconds (1 to 60) and one for
        /// milliseconds (12.5 to 1000); a caller must compare a value with the pair that matches
        /// the unit the value is held in.
        /// </summary>
        public const int PWM_FREQUENCY_SECS_LOWERLIMIT = 1;
        public const int PWM_FREQUENCY_SECS_UPPERLIMIT = 60;
        /// <summary>
        /// A double, unlike its int partner below, so the millisecond frequency range can start at
        /// a fractional value such as 12.5.
        /// </summary>
        public const double PWM_FREQUENCY_MILLISECS_LOWERLIMIT = 12.5;
        public const int PWM_FREQUENCY_MILLISECS_UPPERLIMIT = 1000;
        /// <summary>
        /// Period bounds in seconds; the millisecond pair that follows equals these times 1000, so
        /// 1 s maps to 1000 and 900 s to 900000, and both pairs cover the same span.
        /// </summary>
        public const int PWM_PERIOD_SECS_LOWERLIMIT = 1;
        public const int PWM_PERIOD_SECS_UPPERLIMIT = 900;
        public const int PWM_PERIOD_MILLISECS_LOWERLIMIT = 1000;
        public const int PWM_PERIOD_MILLISECS_UPPERLIMIT = 900000;
        // End of UC400 PWM Out constants
        // Constants for actuator transition UDM to IMC
        public const string PWM_Output = "pwmOutput";
        /// <summary>
        /// The key text is "PWMValue" with an upper-case start, unlike "pwmOutput" on the line
        /// above, so lookups must use this exact casing.
        /// </summary>
        public const string PWM_Value = "PWMValue";
        // End of Constants for actuator transition UDM to IMC
    }
}
