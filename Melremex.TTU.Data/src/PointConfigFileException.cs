using System;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Exception generated when a problem is found in the config file when loading it.
    /// </summary>
    public class PointConfigFileException : Exception
    {
        /// <summary>
        /// Enumeration with possible configuration file exceptions.
        /// </summary>
        public enum Errors
        {
            /// <summary>
            /// The names here are the only detail the exception carries. No message is set, so
            /// callers have to read ErrorType to learn what went wrong.
            /// </summary>
            InvalidFile,

            DeviceMismatch,

            InvalidData,

            /// <summary>
            /// UC600InvalidData lets a caller tell bad data for that device apart from the general
            /// InvalidData case.
            /// </summary>
            UC600InvalidData,

            UNSUPPORTED_DEVICE_SW,

            TEUpgradeRequired,

            FILE_FORMAT_INVALID = InvalidFile,

            DEVICE_TYPE_NOT_MATCHING = DeviceMismatch
        }

        /// <summary>
        /// The Error Type is that identifies the actual problem.
        /// </summary>
        public Errors ErrorType { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PointConfigFileException(Errors error)
        {
            ErrorType = error;
        }
    }
}
