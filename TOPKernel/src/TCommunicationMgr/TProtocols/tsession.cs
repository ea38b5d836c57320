/*
 * Provides an abstract protocol session that pairs a request PDU with its reply, carries opaque
 * service data, and holds its session manager and the next protocol layer. Subclasses decide
 * whether the session is a server session, when its data has arrived, how incoming PDUs are
 * processed, and which key files it in the manager's dictionaries. Lock and Unlock give subclasses
 * a monitor on the session object itself.
 */
using System;
using System.Threading;

using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    /// <summary>
    /// Summary description for TSession.
    /// </summary>
    public abstract class TSession
    {
        private byte m_sessionID = (byte)0;
        private TPdu m_replyPDU;
        private TPdu m_requestPDU;
        private object m_pServiceData;
        private TProtocolLayer m_nextLayer;
        private TSessionManager m_sessionManager;

        protected TSession()
        {
        }

        protected TSession(int sessionId, TSessionManager manager)
        {
            // In the default unchecked context the cast keeps only the low eight bits, so a
            // sessionId of 300 becomes 44.
            m_sessionID = (byte)sessionId;
            m_sessionManager = manager;
        }

        public object ServiceData
        {
            get { return (m_pServiceData); }
            set { m_pServiceData = value; }
        }
        public abstract bool DataArrived
        {
            get;
        }
        public TPdu ReplyPdu
        {
            get { return (m_replyPDU); }
            set { m_replyPDU = value; }
        }
        public TPdu RequestPdu
        {
            get { return (m_requestPDU); }
            set { m_requestPDU = value; }
        }
        /// <summary>
        /// SessionID number
        /// </summary>
        public byte SessionId
        {
            get { return (m_sessionID); }
        }
        /// <summary>
        /// Stores both values and returns STATUS_OK; the error status is returned only if an
        /// exception is caught and logged.
        /// </summary>
        public virtual TStatus Initialize(object serviceData, TPdu requestPdu)
        {
            TStatus ret = TOPBase.TStatus.STATUS_ERROR;

            try
            {
                m_pServiceData = serviceData;
                m_requestPDU = requestPdu;

                ret = TStatus.STATUS_OK;
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
            return (ret);
        }

        /// <summary>
        /// Replaces only the request PDU; any service data set earlier is kept.
        /// </summary>
        public virtual TStatus Initialize(TPdu requestPdu)
        {
            TStatus ret = TOPBase.TStatus.STATUS_ERROR;

            try
            {
                m_requestPDU = requestPdu;
                ret = TStatus.STATUS_OK;
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
            return (ret);
        }

        public virtual void Destroy()
        {
        }
        /// <summary>
        /// Defined as the negation of ServerSession, so every session is exactly one of client or
        /// server.
        /// </summary>
        public virtual bool ClientSession
        {
            get { return (!ServerSession); }
        }
        public TSessionManager SessionManager
        {
            get { return (m_sessionManager); }
            protected set { m_sessionManager = value; }
        }
        public TProtocolLayer NextLayer
        {
            get { return (m_nextLayer); }
            set { m_nextLayer = value; }
        }
        public abstract bool ServerSession
        {
            get;
        }

        public abstract TStatus Process(TPdu dataPdu, int pduType);

        public abstract long SessionIdKey { get; }

        /// <summary>
        /// Lock and Unlock must be paired, and Unlock must run on the thread that called Lock, or
        /// Monitor.Exit throws SynchronizationLockException.
        /// </summary>
        protected void Lock()
        {
            Monitor.Enter(this);
        }
        protected void Unlock()
        {
            Monitor.Exit(this);
        }
    }
}
