/*
 * Holds string constants used as keys, names and labels by the role document code. Each is a C#
 * const, so referencing code embeds its value at build time.
 */
namespace OPSupport.Roles.Documents
{
    public class Constants
    {
        public const string DIMENSIONALITY = "dimensionality";
        public const string ACTIVE_PRIORITY = "activePriority";
        public const string USER = "user";
        public const string PRIORITY = "priority";
        public const string CONTROL_TIME_REMAINING = "controlTimeRemaining";
        public const string STATUS_FLAGS = "statusFlags";
        /// <summary>
        /// Unlike the camelCase keys around them, these two values contain spaces and capitals, so
        /// ordinal comparisons against them must match case and spacing exactly.
        /// </summary>
        public const string TU_GROUP_OVERRIDE_USER = "TU Grouping";
        public const string AWB_GROUP_OVERRIDE_USER = "TU AWB Grouping";
        public const string PRIORITY_ARRAY = "priorityArray";
        public const string PRIORITY_OWNERS = "priorityOwners";
        public const string LAST_CONTROL_TIME = "lastControlTime";
        public const string VALUE = "value";
        public const string NAME = "name";
        public const string FACTORY_LOCKS = "factoryLocks";
        public const string COMMAND = "command";
        public const string EVOX = "evox";
        public const string CONFIG = "config";
        public const string UNIT = "unit";
        public const string UNITS = "units";
    }
}
