/*
 * Creates HttpWebRequest objects that share one setup: default proxy credentials, an optional
 * timeout, keep-alive off, HTTP 1.0, and optionally one connection per service point. In Single
 * mode at most one request is live at a time. CreateWebRequest returns null while one is
 * outstanding, and the caller must pass it back to DisposeWebRequest before another can be
 * created. Both methods lock SyncRoot, so checking and setting the active request happens as one
 * step across threads.
 */
using System;
using System.Threading;
using System.Net;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    internal sealed class TWebRequestFactory
    {
        public enum FactoryType {Single, Multiple}

        private FactoryType m_factoryType;
        private object m_syncRoot = new object();
        private System.Net.HttpWebRequest m_ActiveWebRequest;
        private int m_iTimeOutMilliseconds;
        private bool m_bSerialize;

        public TWebRequestFactory(FactoryType a_factoryType,
            int a_iTimeOutMilliseconds, bool a_bSerialize)                    
        {
            m_factoryType = a_factoryType;
            m_bSerialize = a_bSerialize;
            if (a_iTimeOutMilliseconds > 0)
            {
                m_iTimeOutMilliseconds = a_iTimeOutMilliseconds;
            }
            else
            {
                // Any zero or negative timeout is stored as -1, and CreateWebRequest then leaves
                // the request's own default timeout alone. For example, 0 becomes -1 and no
                // Timeout is assigned.
                m_iTimeOutMilliseconds = -1;
            }
        }

        public object SyncRoot
        {
            get { return m_syncRoot; }
        }

        public HttpWebRequest CreateWebRequest(System.Uri uri)
        {
            HttpWebRequest webRequest = null;
            lock (SyncRoot)
            {
                if (m_factoryType == FactoryType.Single)
                {
                    // Only allow one singleton webRequest object
                    if (m_ActiveWebRequest == null)
                    {
                        webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
                        m_ActiveWebRequest = webRequest;
                    }
                }   
                else
                {
                    webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
                }
            }

            if (webRequest != null)
            {
                // Setup runs outside the lock because it only touches the new object, which no
                // other thread has yet.
                webRequest.Proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                if (m_iTimeOutMilliseconds > 0)
                {
                    webRequest.Timeout = m_iTimeOutMilliseconds;
                }
                webRequest.KeepAlive = false;
                if (m_bSerialize)
                {
                    // The ServicePoint is shared by requests to the same host, so this limit
                    // queues every request to that host, not only those from this factory.
                    webRequest.ServicePoint.ConnectionLimit = 1;
                }
                webRequest.ProtocolVersion = HttpVersion.Version10;
            }
            return webRequest;
        }

        public void DisposeWebRequest(ref HttpWebRequest a_webRequest)
        {
            lock (SyncRoot)
            {
                // Only the request that was handed out frees the slot. Any other reference just
                // has the caller's variable cleared, and the slot stays taken.
                if (m_factoryType == FactoryType.Single && a_webRequest == m_ActiveWebRequest)
                {
                    m_ActiveWebRequest = null;
                }
                a_webRequest = null;
            }
        }
    }
}
