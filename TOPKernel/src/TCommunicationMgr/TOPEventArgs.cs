using System;

namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Represents operation plugin event args base class.
    /// </summary>
    public abstract class OPEventArgs : EventArgs
    {
        /// ----------------------------------------------------------------------------------
        /// <summary>
        /// Dispatches the event arguments to the correct handler in the Link.
        /// </summary>
        /// ----------------------------------------------------------------------------------
        internal abstract void Dispatch();
    }

    /// <summary>
    /// Implement OpEventArgs for protocol event
    /// </summary>
    public class ProtocolEventArgs: LinkEventArgs
    {
        /// <summary>
        /// The type of protocol service event
        /// </summary>
        public enum ProtocolServiceEventType
        {
            /// <summary> The type of protocol service event. </summary>
            EventNotification = 0,
            /// <summary> The type of protocol service event. </summary>
            PrivateTransfer = 1,
            /// <summary> The type of protocol service event. </summary>
            Read = 2,
            /// <summary> The type of protocol service event. </summary>
            Write = 3,
            /// <summary> The type of protocol service event. </summary>
            WhoIs = 4
		}
		
        /// <summary>
        /// Set once in the constructor and exposed read-only through the properties.
        /// </summary>
        TCommand m_Command;
        ProtocolServiceEventType m_EventType;

        /// <summary>
        /// ProtocolOpEventArgs ctor
        /// </summary>
        /// <param name="a_Command">OP command</param>
        /// <param name="a_ProtocolServiceEventType">Type of protocol event</param>
        public ProtocolEventArgs(TCommand a_Command, ProtocolServiceEventType a_ProtocolServiceEventType)
        {
            // Both values are stored as given, with no null check on the command.
            m_EventType = a_ProtocolServiceEventType;
            m_Command = a_Command;
        }

        /// ----------------------------------------------------------------------------------
        /// <summary>
        /// Dispatches the event arguments to the correct handler in the Link
        /// </summary>
        /// ----------------------------------------------------------------------------------
        override internal void Dispatch()
        {
            // Uses the Link inherited from LinkEventArgs, which must be set before dispatch or
            // this throws. The Link decides how each ProtocolServiceEventType is handled.
            this.Link.ProtocolEvent(this);
        }
		
        /// ----------------------------------------------------------------------------------
        /// <summary>
        /// Access the operational plugin command
        /// </summary>
        /// ----------------------------------------------------------------------------------
        public TCommand Command
        {
            get { return m_Command; }
        }

        /// ----------------------------------------------------------------------------------
        /// <summary>
        /// Access the service event type.
        /// </summary>
        /// ----------------------------------------------------------------------------------
        public ProtocolServiceEventType ServiceEventType
        {
            get { return m_EventType; }
        }
    }
}
