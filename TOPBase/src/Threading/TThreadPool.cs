/*
 * Builds a named group of TThread workers that share one work callback and one AutoResetEvent, and
 * shuts them down together. Initialize fills the worker list, and StartThreads then starts each
 * worker. Destroy stops every worker, disposes them, and drops the list.
 */
using System;
using System.Threading;
using System.Text;
using System.Configuration;
using System.Collections.Generic;

namespace TOPBase.Threading {
    /// <summary>
    /// Summary description for TOPSThreadPool.
    /// </summary>
    public sealed class TThreadPool {

        #region Methods
        public void Initialize(string a_ThreadPoolName, int a_WorkerThreads,
            ThreadStart a_WorkCallback, AutoResetEvent a_WorkEvent,
            bool a_PauseThreads) {

            m_ThreadPoolName = a_ThreadPoolName;

            for (int i = 0; i < a_WorkerThreads; i++) {
                StringBuilder lb_ThreadName = new StringBuilder();
                // Each name is the pool name, "_" and the index. For example, pool "Log" with 3
                // workers gets Log_0, Log_1 and Log_2.
                lb_ThreadName.AppendFormat("{0}{1}{2}", m_ThreadPoolName,
                    LOG_THREAD_NAME_SEPERATOR, i.ToString());

                privateMakeThread(lb_ThreadName.ToString(),
                    a_WorkCallback, a_WorkEvent, a_PauseThreads);
            }
        }

        public bool Destroy() {
            bool lb_Return = true;

            if (m_ThreadList != null) {
                // Stop runs on every worker before the second loop disposes any of them.
                foreach (TThread lt_TOPSThread in m_ThreadList) {
                    lt_TOPSThread.Stop();
                }

                foreach (TThread lt_TOPSThread in m_ThreadList) {
                    lt_TOPSThread.Dispose();
                }

                m_ThreadList.Clear();
                // After this line the list is null. A second Destroy skips the whole block, and
                // StartThreads and Initialize must not be called once Destroy has run.
                m_ThreadList = null;

            }

            return lb_Return;
        }

        #region Configuration Methods

        public void StartThreads() {
            foreach (TThread thread in m_ThreadList) {
                thread.Start();
            }
        }

        /// <summary>
        /// Simple helper to allocate and cache a thread.
        /// </summary>
        /// <param name="a_ThreadName">Name of the thread to create.</param>
        private void privateMakeThread(string a_ThreadName,
            ThreadStart a_WorkCallback, AutoResetEvent a_WorkEvent,
            bool a_Paused) {

            TThread lt_TOPSThread = new TThread();
            // Workers are created here but not started. a_Paused is handed to TThread.Initialize
            // unchanged.
            lt_TOPSThread.Initialize(a_ThreadName, a_WorkCallback, a_WorkEvent, a_Paused);

            m_ThreadList.Add(lt_TOPSThread);
        }


        #endregion
        #endregion

        #region Attributes
        private const String LOG_THREAD_NAME_SEPERATOR = "_";

        private string m_ThreadPoolName = String.Empty;

        // Track the worker threads
        private List<TThread> m_ThreadList = new List<TThread>();

        #endregion
    }
}
