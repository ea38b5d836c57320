using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Define shared TOPBase classes and interfaces for metadata
/// </summary>
namespace TMetadata
{
    /// <summary>
    /// Passes information about trace and error information to the caller via the event
    /// handler
    /// </summary>
    public class TMetadataTrace
    {
        /// <summary>
        /// Bitmask of trace types
        /// </summary>
        [Flags]
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        public enum TraceTypes
        {
            /// <summary>
            /// The trace is not enabled. This is an error and should not be used in
            /// a release version.
            /// </summary>
            Unknown = 0x01,
            /// <summary>
            /// Error or exception caught. Check the description for details
            /// </summary>
            Error = 0x02,
            /// <summary>
            /// Trace information sent with description. No error occurred
            /// </summary>
            Trace = 0x04,
            /// <summary>
            /// Progress of task
            /// </summary>
            Progress = 0x08,
        };

        private TraceTypes m_type;
        private string m_sDesc;
        private string m_sOrigin;
        /// <summary>
        /// 0x02 | 0x01 | 0x08 | 0x04 = 0x0F. This is every defined type, and the default scope in
        /// TMetadataManager.
        /// </summary>
        private static int m_allTrace = (int)TraceTypes.Error | (int)TraceTypes.Unknown | 
                                               (int)TraceTypes.Progress | (int)TraceTypes.Trace;

        public static int AllTrace
        {
            get { return TMetadataTrace.m_allTrace; }
        }

        /// <summary>
        /// Instantiates a new TMetadataTrace object with no properties set
        /// </summary>
        public TMetadataTrace()
        {
            // Unknown passes the default scope, so a trace built this way is still delivered.
            m_type = TraceTypes.Unknown;
            m_sDesc = "";
            m_sOrigin = "";
        }
        /// <summary>
        /// Instantiates a new TMetadataTrace object with all properties set.
        /// </summary>
        /// <param name="nType">Trace type from TraceTypes defining this object. See
        /// Helper.SetTraceScope(). Default setting is Trace.</param>
        /// <param name="sOrigin">Origin class or function that called the trace function</param>
        /// <param name="sDesc">Description of trace information. Alternately, you can
        /// set the property.</param>
        public TMetadataTrace(TraceTypes nType, string sOrigin, string sDesc)
        {
            m_type = nType;
            m_sDesc = sDesc;
            m_sOrigin = sOrigin;
        }

        /// <summary>
        /// Read or set the trace type. See TraceTypes for available settings
        /// </summary>
        public TraceTypes Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Read or set the description content. The description is important
        /// to allow identification of the cause of the trace event
        /// </summary>
        public string Description
        {
            get { return m_sDesc; }
            set { m_sDesc = value; }
        }

        /// <summary>
        /// Read or set the origin content. The origin should be set to which class and
        /// function (or thread) the trace and error information is being sent from
        /// </summary>
        public string Origin
        {
            get { return m_sOrigin; }
            set { m_sOrigin = value; }
        }
    }
}
