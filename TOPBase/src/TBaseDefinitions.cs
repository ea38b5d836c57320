/*
 * Holds shared constants and fixed strings: a -1 index sentinel, unit and offset values, two
 * delimiter characters, XML names for error details, and a placeholder text for null. The private
 * constructor means the type is never instantiated, so every member is reached statically.
 */
namespace TOPBase
{
    public sealed class TBaseDefinitions
    {
        #region Module Member
        /// <summary>
        /// Negative, so it can never clash with a valid zero-based index.
        /// </summary>
        public const int InvalidIndex = -1;
        public const uint SecondsToMinutesConstant = 60;
        /// <summary>
        /// BACnet dates store the year relative to 1900, so this is added to the stored value to
        /// get the calendar year.
        /// </summary>
        public const uint BacnetYearOffset = 1900;
        /// <summary>
        /// Byte count of an IPv4 address.
        /// </summary>
        public const uint IPAddressLength = 4;
        #endregion

        #region Constructor
        private TBaseDefinitions()
        {
        }
        #endregion

        #region Public Properties
        public static char DelimiterAppCommaCharacter
        {
            get
            {
                return ',';
            }
        }
        public static char DelimiterAppColonCharacter
        {
            get
            {
                return ':';
            }
        }
        public static string XmlErrorClass
        {
            get
            {
                return "errorclas";
            }
        }
        public static string XmlErrorCode
        {
            get
            {
                return "errorcode";
            }
        }
        public static string XmlAbortReason
        {
            get
            {
                return "abort_reason";
            }
        }
        public static string XmlRejectReason
        {
            get
            {
                return "reject_reason";
            }
        }
        public static string XmlErrorValueType
        {
            get
            {
                return "error_value_type";
            }
        }
        public static string XmlVirtualErrorType
        {
            get
            {
                return "virtual_error_type";
            }
        }

        public static string AppNullString
        {
            get
            {
                return "[null]";
            }
        }
        #endregion
    }
}
