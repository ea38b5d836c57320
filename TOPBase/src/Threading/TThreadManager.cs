/*
 * Keeps program-wide registries of the threads and thread pools it creates, held in two static
 * lists that live as long as the process. Callers create objects through it and must pass the same
 * instances back to the Destroy methods. Those methods dispose each object and drop it from its
 * list.
 */
using System;
using System.Collections.Generic;  
using System.Threading;
using TOPBase;

namespace TOPBase.Threading {
    /// <summary>
    /// Summary description for TThreadManager.
    /// </summary>
    public static class TThreadManager {

        #region Methods
        public static TThread CreateThread() {
            TThread lt_TOPSThread = new TThread();
            m_ThreadList.Add(lt_TOPSThread);

            return lt_TOPSThread;
        }

        public static TThreadPool CreateThreadPool(string a_ThreadPoolName, 
            int a_WorkerThreads, ThreadStart a_WorkCallback, 
            AutoResetEvent a_WorkEvent) {

            TThreadPool lt_TOPSThreadPool = new TThreadPool();
            // Every worker in a pool made here receives true as its pause flag.
            lt_TOPSThreadPool.Initialize(a_ThreadPoolName, a_WorkerThreads,
                a_WorkCallback, a_WorkEvent, true); 
            m_ThreadPoolList.Add(lt_TOPSThreadPool);

            return lt_TOPSThreadPool;
        }

        /// Deallocate the thread
        public static bool DestroyThread(TThread a_Thread)
        {
            bool lb_Return = true;

            a_Thread.Dispose();
            m_ThreadList.Remove(a_Thread);

            return lb_Return;
        }

        /// Deallocate the threadpool and all its threads
        public static bool DestroyThreadPool(TThreadPool a_ThreadPool)
        {
            bool lb_Return = true;

            // TThreadPool does not override Equals, so only the same instance matches. A pool
            // whose Destroy returns false stays in the list. The method returns true in every
            // case, including when no pool matches.
            for (int i = 0; i < m_ThreadPoolList.Count; i++)
            {
                TThreadPool lt_ThreadPool = (TThreadPool)m_ThreadPoolList[i];
                if (lt_ThreadPool.Equals(a_ThreadPool)) 
                {
                    if (!lt_ThreadPool.Destroy())
                        break;

                    m_ThreadPoolList.RemoveAt(i);

                    break;
                }
            }

            return lb_Return;
        }
        #endregion

        #region Attributes
        private static List<TThread> m_ThreadList = 
            new List<TThread>();

        private static List<TThreadPool> m_ThreadPoolList = 
            new List<TThreadPool>();
        #endregion
    }
}
