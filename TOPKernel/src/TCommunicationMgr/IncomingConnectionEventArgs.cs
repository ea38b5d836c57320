/*
 * Describes an incoming connection attempt on a link and, when the raw connection bytes have a
 * recognised shape, pulls a site name out of them. Dispatch hands the event to the link's manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TOPBase;
using TOPKernel.TCommunicationMgr;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    public class IncomingConnectionEventArgs : LinkEventArgs
    {
        public enum State
        {
            Connected,   // Incoming connection attempt was successful
            ConnectFailed // Incoming connection attempt failed
        }

        private string m_phone;
        private string m_siteName;
        private State m_state;
        private Byte[] _data;

        internal IncomingConnectionEventArgs(State state, Byte[] data)
        {
            ConnectionState = state;
            _data = data;

            // Only a 14-byte payload with '.' at index 9 or 10 yields a site name. The name is the
            // first eight bytes as ASCII with trailing zero bytes dropped, so five text bytes
            // followed by three zeros give a five-character name. Otherwise SiteName stays null.
            if (data != null && data.Length == 14)
            {
                if (data[9] == '.' || data[10] == '.')
                {
                    int i = 7;
                    for (; i >= 0 && data.Length > i && data[i] == 0; i--) ;

                    SiteName = System.Text.Encoding.ASCII.GetString(data, 0, i + 1);
                }
            }

        }

        public string PhoneNumber
        {
            get { return m_phone; }
            internal set { m_phone = value; }
        }

        public string SiteName
        {
            get { return m_siteName; }
            internal set { m_siteName = value; }
        }

        public IList<Byte> ConnectionData
        {
            // Returns the stored array itself, not a copy.
            get { return _data; }
        }

        public State ConnectionState
        {
            get { return m_state; }
            internal set { m_state = value; }
        }

        internal override void Dispatch()
        {
            // The event is skipped when there is no link or the link's manager is null, and the
            // cast requires Link to implement IManagedProtocolComponent.
            if (Link != null && ((IManagedProtocolComponent)Link).Manager != null)
            {
                ((IManagedProtocolComponent)Link).Manager.FireIncomingConnectionEvent(this);
            }
        }
    }
}
