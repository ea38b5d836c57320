/*
 * Keeps client and server sessions in two dictionaries keyed by a long session key and provides
 * lookup, removal and teardown over them. Subclasses create and search sessions, and they handle
 * timeouts in DoTimeoutWork. The registration methods here only toggle the Registered flag.
 * Removals lock the dictionary they change, while GetSession and Destroy take no lock.
 * RemoveSession routes a session to the right table by its ServerSession flag and removes it by
 * its SessionIdKey.
 */
using System;
using System.Collections.Generic;

using TOPBase;
using TOPBase.TLogMgr;
using TOPKernel.Properties;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    /// <summary>
    /// Summary description for TSessionManager.
    /// </summary>
    public abstract class TSessionManager
    {
        /// <summary>
        /// Client sessions are filed by SessionIdKey; the removal methods lock this dictionary
        /// instance.
        /// </summary>
        private IDictionary<long, TSession> m_pClientSessionList = new Dictionary<long, TSession>();
        private IDictionary<long, TSession> m_pServerSessionList = new Dictionary<long, TSession>();
        /// <summary>
        /// A byte-sized id that subclasses reach through SessionId; nothing in this class changes
        /// it.
        /// </summary>
        private byte m_sessionId;
        private bool m_bIsRegistered;

        public abstract TSession CreateClientSession();
        public abstract TSession CreateServerSession(int sessionId);
        public abstract TSession CreateServerSession(int sessionId, TAddress sourceAddress);
        public abstract TSession SearchClientSession(TAddress sourceAddress, TAddress destinationAddress, int sessionId);
        public abstract TSession SearchServerSession(TAddress sourceAddress, int sessionId);
        protected byte SessionId
        {
            get { return m_sessionId; }
            set { m_sessionId = value; }
        }
        /// <summary>
        /// Has no setup of its own and returns STATUS_OK; subclasses may override it.
        /// </summary>
        public virtual TStatus Initialize()
        {
            TStatus ret = TOPBase.TStatus.STATUS_ERROR;

            try
            {
                ret = TStatus.STATUS_OK;
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
            return (ret);
        }
        public IDictionary<long, TSession> ClientSessions
        {
            get { return (m_pClientSessionList); }
        }

        public IDictionary<long, TSession> ServerSessions
        {
            get { return (m_pServerSessionList); }
        }

        /// <summary>
        /// Search client and server session.
        /// </summary>
        /// <param name="sessionId">Session ID is used to index an existing session.</param>
        /// <returns></returns>
        public TSession GetSession(long sessionId)
        {
            TSession session = null;

            try
            {
                // The client table is checked first, so a key present in both tables yields the
                // client session; a key in neither leaves session null, and null is returned.
                if (!ClientSessions.TryGetValue(sessionId, out session))
                {
                    ServerSessions.TryGetValue(sessionId, out session);
                }
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
            return session;
        }

        /// <summary>
        /// Remove a client session.
        /// </summary>
        /// <param name="sessionId"></param>
        public void RemoveClientSession(int sessionId)
        {
            try
            {
                lock (m_pClientSessionList)
                {
                    // The int id widens to long, so it matches only a client session whose
                    // SessionIdKey equals that value; Remove ignores a missing key.
                    ClientSessions.Remove(sessionId);
                }
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }
        /// <summary>
        /// Remove a server session.
        /// </summary>
        /// <param name="sessionId"></param>
        public void RemoveServerSession(int sessionId)
        {
            try
            {
                lock (m_pServerSessionList)
                {
                    ServerSessions.Remove(sessionId);
                }
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }
        /// <summary>
        /// Remove a server session by session key.
        /// </summary>
        /// <param name="tsm"></param>
        public void RemoveServerSession(TSession tsm)
        {
            if (tsm == null)
            {
                // A null session throws here, outside the try, so the caller gets
                // ArgumentNullException instead of a logged error.
                throw new ArgumentNullException(String.Format(Resources.NullReference, "TSession=tsm"));
            }

            try
            {
                lock (m_pServerSessionList)
                {
                    // Removal uses the session's own key, so the session is found only if it was
                    // stored under its SessionIdKey.
                    m_pServerSessionList.Remove(tsm.SessionIdKey);
                }
            }
            catch (Exception ex)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }
        /// <summary>
        /// Remove a session already added into client/server session table.
        /// </summary>
        /// <param name="tsm"></param>
        public void RemoveSession(TSession tsm)
        {
            // A null session is ignored without error, unlike RemoveServerSession, which throws.
            if (tsm != null)
            {
                // Client and server sessions are both removed by their SessionIdKey.
                if (tsm.ServerSession == true)
                {
                    RemoveServerSession(tsm);
                }
                else
                {
                    // A client session whose data has not arrived is still removed; only a console
                    // notice marks the case.
                    if (!tsm.DataArrived)
                    {
                        Console.WriteLine("----> Data arrival has not been signaled <-----------------");
                    }

                    lock (m_pClientSessionList)
                    {
                        m_pClientSessionList.Remove(tsm.SessionIdKey);
                    }
                }
            }
        }
        /// <summary>
        /// Destructor work on client and server sessions.
        /// </summary>
        public virtual void Destroy()
        {
            // Each session is destroyed before its table is cleared. If a Destroy override changes
            // the dictionary during this foreach, InvalidOperationException is thrown. If any
            // Destroy throws, the remaining sessions and the clearing are skipped.
            foreach (KeyValuePair<long, TSession> pair in ClientSessions)
            {
                pair.Value.Destroy();
            }
            ClientSessions.Clear();

            foreach (KeyValuePair<long, TSession> pair in ServerSessions)
            {
                pair.Value.Destroy();
            }
            ServerSessions.Clear();
        }

        /// <summary>
        /// This methos is used to handle sessions timeout.
        /// </summary>
        public abstract void DoTimeoutWork();

        /// <summary>
        /// Register current instance with timer thread.
        /// </summary>
        /// <returns></returns>
        protected TStatus RegisterWithTimerThread()
        {
            // Only sets Registered and always returns STATUS_OK; no timer work happens here.
            Registered = true;
            return TStatus.STATUS_OK;
        }

        /// <summary>
        /// Unregister current instance from timer thread.
        /// </summary>
        /// <returns></returns>
        protected TStatus UnregisterFromTimerThread()
        {
            // Mirrors registration: it only clears the flag and always returns STATUS_OK.
            Registered = false;
            return TStatus.STATUS_OK;
        }

        /// <summary>
        /// Registered flag.
        /// </summary>
        protected bool Registered
        {
            get { return m_bIsRegistered; }
            set { m_bIsRegistered = value; }
        }
    }
}
