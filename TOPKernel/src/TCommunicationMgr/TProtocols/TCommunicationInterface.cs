/*
 * Abstract base that every media-specific communication interface derives from. It fixes the media
 * kind at construction, binds a protocol type at most once, and holds the owning communication
 * manager and the local address. It declares the open, close, send and receive operations that a
 * concrete medium supplies.
 */
using System;
using System.Runtime.CompilerServices;
using BrilaLio;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    public abstract class TCommunicationInterface : IManagedProtocolComponent
    {
        /// <summary>
        /// The names, as produced by ToString, are the keys under which interface factories are
        /// registered, for example "IP". UNKNOWN is -1, so the valid kinds start at zero.
        /// </summary>
        public enum EMediaType
        {
            UNKNOWN = -1,

            IP = 0,

            SERIAL = 1,

            MODEM = 2,

            RAW_IP = 3,
        }

        private TProtocolType m_tProtocolType;


        private EMediaType m_tMediaType;

        private TCommunicationManager m_manager;

        private TAddress m_address;

        protected TCommunicationInterface(EMediaType mediaType)
        {
            m_tProtocolType = TProtocolType.NONE;
            m_tMediaType = mediaType;
        }

        public virtual TAddress Address
        {
            get { return m_address; }
            protected set { m_address = value; }
        }

        public TProtocolType ProtocolType
        {
            get { return m_tProtocolType; }
            // The protocol type starts at NONE, and the first assignment binds it. Assigning the
            // same value again does nothing, while a different value throws ArgumentException, so
            // an interface never carries two protocols. Example: starting at NONE, setting
            // ASYNCHRONOUS binds it; setting ASYNCHRONOUS again is ignored; setting any other
            // value throws.
            set
            {
                if (m_tProtocolType == TProtocolType.NONE)
                {
                    m_tProtocolType = value;
                }
                else if (m_tProtocolType != value)
                {
                    throw new ArgumentException(String.Format("{0}", "Wrong type"), "value");
                }
            }
        }

        public EMediaType MediaType
        {
            get { return m_tMediaType; }
            set { m_tMediaType = value; }
        }

        internal abstract TStatus Receive(TPdu pdu);

        internal abstract TStatus Send(TAddress address, TPdu pdu);

        internal abstract TStatus Send(TAddress address, byte[] data, int offset, int count);

        public abstract TStatus Initialize(IComponentParameters configParams);

        public TCommunicationManager Manager
        {
            get
            {
                return m_manager;
            }
            set
            {
                m_manager = value;
            }
        }

        public abstract TStatus RegisterReceiver(TAddress address, IProtocolDataReceiver receiver, TAddress lookupaddress);

        public abstract bool Open();

        public abstract void Close();

        public abstract bool IsOpen { get; }

        public abstract int MaxTransmittableLength { get; }
    }
}
