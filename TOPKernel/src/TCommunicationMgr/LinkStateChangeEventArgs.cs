using TOPBase;
using TOPKernel.TCommunicationMgr;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    public class LinkStateChangeEventArgs : LinkEventArgs
    {
        public enum ChangeType
        {
            /// <summary>
            /// Indicates a connection was established with the link
            /// </summary>
            Connected,

            /// <summary>
            /// Indicates the link was disconnected
            /// </summary>
            Disconnected,
            
            /// <summary>
            /// Indicates the link aborted the connection. If this event type is received, then 
            /// the ILink interface method ForceDisconnect() needs to be called, prior to 
            /// using the link again.
            /// </summary>
            ProtocolDisconnect,
            /// <summary>
            /// Indicates identity of controller that originated incoming connection
            /// </summary>
            IncomingConnect
        };

        private ChangeType m_type;
        private object m_data;

        public ChangeType EventType
        {
            get { return m_type; }
            internal set { m_type = value; }
        }

        /// <summary>
        /// The contents depend on EventType and are not typed here.
        /// </summary>
        public object EventData
        {
            get { return m_data; }
            internal set { m_data = value; }
        }

        /// <summary>
        /// Assumes Link has already been set; a null link throws.
        /// </summary>
        internal override void Dispatch()
        {
            Link.LinkStateChangeEvent(this); 
        }
    }
}
