using System;
using System.Diagnostics;

namespace TOPBase.TLogMgr {
    /// <summary>
    /// Interface for general purpose logging services
    /// See also TLogMgr.LogLine
    /// </summary>
    public interface ILogger {

        /// <summary>
        /// Overloads differ only in whether a message, an exception or both are given.
        /// </summary>
        void Log(string a_ComponentName, Exception a_Exception);

        //Log with Message
        void Log(string a_ComponentName, string a_Message, Exception a_Exception);
        void Log(string a_ComponentName, string a_Message);

        //Conditional log
        void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, string a_Message);
        /// <summary>
        /// The LogIf overloads take a TraceLevel, which the implementation can compare to decide
        /// whether to write the entry.
        /// </summary>
        void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, Exception a_Exception);
        void LogIf(string a_ComponentName, TraceLevel a_TraceLevel, string a_Message, Exception a_Exception);

    }

}
