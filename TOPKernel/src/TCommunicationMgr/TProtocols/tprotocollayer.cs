using System;

using TOPBase;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    /// <summary>
    /// Summary description for TProtocolLayer.
    /// </summary>
    public abstract class TProtocolLayer
    {
        private TProtocolLayer m_nextLayer;
        private TProtocolLayer m_previousLayer;

        public abstract TStatus Destroy();

        /// <param name="previousLayer">The components parent layer to use for scanning its existing connections.</param>
        /// <param name="nextLayer">The component to use to in its event set up.</param>
        /// <returns></returns>
        public virtual TStatus Initialize(TProtocolLayer previousLayer, TProtocolLayer nextLayer)
        {
            // Both neighbours are stored as given; a null here makes the default forwarding
            // members below throw when called.
            m_nextLayer = nextLayer;
            m_previousLayer = previousLayer;
            return (TStatus.STATUS_OK);
        }

        /// <param name="previousLayer">The components parent layer to use for scanning its existing connections.</param>
        /// <param name="nextLayer">The component to use to in its event set up.</param>
        /// <param name="parameters">The components configuration from which to extract various settings, etc.</param>
        /// <returns></returns>
        public virtual TStatus Initialize(TProtocolLayer previousLayer, TProtocolLayer nextLayer, IComponentParameters parameters)
        {
            // The parameters are ignored at this level; layers that need settings must override
            // this overload.
            return Initialize(previousLayer, nextLayer);
        }

        /// <summary>
        /// Connect, Disconnect and Connected travel down the stack, so the bottom layer must
        /// override them or it will dereference a null NextLayer.
        /// </summary>
        public virtual TStatus Connect(IProtocolDataReceiver receiver)
        {
            return NextLayer.Connect(receiver);
        }

        public virtual TStatus Disconnect(IProtocolDataReceiver receiver)
        {
            return NextLayer.Disconnect(receiver);
        }

        public virtual bool Connected
        {
            get
            {
                return NextLayer.Connected;
            }
        }

        /// <summary>
        /// Connection events travel up the stack, so the top layer must override these or it will
        /// dereference a null PreviousLayer.
        /// </summary>
        public virtual void ConnectEvent(LinkStateChangeEventArgs connect)
        {
            PreviousLayer.ConnectEvent(connect);
        }

        public virtual void IncomingConnectEvent(IncomingConnectionEventArgs.State state, Object data)
        {
            PreviousLayer.IncomingConnectEvent(state, data);
        }

        /// <summary>
        /// Receive and Send have no default behaviour, so any layer that takes part in data
        /// transfer must override the overloads it uses.
        /// </summary>
        internal virtual TStatus Receive(TPdu receivedPdu)
        {
            throw new NotImplementedException();
        }

        internal virtual TStatus Receive(TPdu receivedPdu, TProtocolLayer dataLink)
        {
            throw new NotImplementedException();
        }

        internal virtual TStatus Send(TAddress address, TPdu pdu)
        {
            throw new NotImplementedException();
        }

        internal virtual TStatus Send(TPdu pdu, Boolean expectReply)
        {
            throw new NotImplementedException();
        }

        #region Implementation Only
        public TProtocolLayer NextLayer
        {
            get { return (m_nextLayer); }
            protected set { m_nextLayer = value; }
        }
        public TProtocolLayer PreviousLayer
        {
            get { return (m_previousLayer); }
            // Unlike NextLayer, this setter is public, so a layer above can be attached after
            // Initialize has run.
            set { m_previousLayer = value; }
        }

        /// <summary>
        /// Determines how much data any message instantiated with this config could possibly handle.
        /// </summary>
        /// <returns>A number that represents how much data could possibly be handled when creating a send message.</returns>
        public virtual int TransmittableLength
        {
            // By default a layer adds no overhead and passes on the limit of the layer beneath it;
            // layers that add headers should override this.
            get { return (NextLayer.TransmittableLength); }
        }
        #endregion
    }
}
