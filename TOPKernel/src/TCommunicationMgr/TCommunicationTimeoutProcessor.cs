/*
 * Polls registered timeout tasks from a single process-wide System.Threading.Timer, calling
 * TimerProcess on each task every tick. The tick period starts at 10000 ms. Register lowers it to
 * any smaller period it is given and never raises it, so the period argument sets only the polling
 * rate. A tick that arrives while the previous one is still running is skipped and traced.
 */
using System;
using System.Collections.Generic ;
using System.Threading ;

using TOPBase;
using TOPBase.TLogMgr;

namespace TOPKernel.TCommunicationMgr
{
    public sealed class TCommunicationTimeoutProcessor : IDisposable
    {
        public static TCommunicationTimeoutProcessor UniqueInstance
        {
            get
            {
                // If privateInitialize fails, null is returned and the reference stays null, so
                // the next access tries again.
                lock (m_pInitObj)
                {
                    if (m_pUniqueInstance == null)
                    {
                        m_pUniqueInstance = new TCommunicationTimeoutProcessor();

                        if (m_pUniqueInstance.privateInitialize() != TStatus.OK)
                        {
                            m_pUniqueInstance = null;
                        }
                    }

                    return m_pUniqueInstance;
                }
            }
        }

        #region  constructor & destructor

        /// <summary>
        /// Two-phase construction - #1, so constructor is private
        ///
        /// </summary>
        private TCommunicationTimeoutProcessor()
        {
        }

        private TStatus privateInitialize()
        {
            TStatus eStatus = TStatus.FAILED;

            try
            {
                // m_bInitialized keeps a second call from building another list and timer.
                if (m_bInitialized == false)
                {
                    m_pTimeoutTaskList = new List<ICommunicationTimeoutTask>();
                    TimerCallback Callback = new TimerCallback(privateCommunicationTimeoutCallback);
                    if ( m_iCurrentLapsePeriod == 0 )
                    {
                        m_iCurrentLapsePeriod = 10000;
                    }
                    // The first tick comes one period after creation and then repeats every
                    // period.
                    m_pTimer = new Timer(Callback, this, m_iCurrentLapsePeriod, m_iCurrentLapsePeriod);

                    m_bInitialized = true;

                    eStatus = TStatus.OK;
                }
            }
            catch (Exception ex)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }

            return eStatus;
        }
        #endregion

        public void Register(ICommunicationTimeoutTask pTimeoutTask, int iTimeoutPeriod)
        {
            if (pTimeoutTask != null)
            {
                lock (m_pTimeoutTaskList)
                {
                    // List.Add accepts duplicates, so a task registered twice is processed twice
                    // per tick.
                    m_pTimeoutTaskList.Add(pTimeoutTask);
                }
            }

            // For example, at 10000 ms a Register with 2000 restarts the timer to fire at once and
            // then every 2000 ms. A later Register with 5000 leaves it unchanged. The period check
            // runs even for a null task.
            if (iTimeoutPeriod < m_iCurrentLapsePeriod)
            {
                m_iCurrentLapsePeriod = iTimeoutPeriod;
                m_pTimer.Change(0, m_iCurrentLapsePeriod);
            }

            return;
        }

        public void Unregister(ICommunicationTimeoutTask timeoutTask)
        {
            if (timeoutTask != null)
            {
                lock (m_pTimeoutTaskList)
                {
                    // Removes only the first occurrence and leaves the tick period as it is.
                    m_pTimeoutTaskList.Remove(timeoutTask);
                }
            }
        }

        /// <summary> Performs the timer task.</summary>
        /// <param name="state">unused
        /// </param>
        private void privateCommunicationTimeoutCallback(System.Object state)
        {
            // This flag skips a tick that fires while the previous callback is still looping over
            // tasks.
            if ( m_TimerInProgress == false )
            {
                m_TimerInProgress = true;
                try
                {
                    // Count is read without the lock, and each item is fetched under its own short
                    // lock. TimerProcess therefore runs unlocked, and tasks can register or
                    // unregister meanwhile. A removal can push the index past the end, which is
                    // caught below.
                    for (int i = 0; i < m_pTimeoutTaskList.Count; i++)
                    {
                        try
                        {
                            ICommunicationTimeoutTask pTimeoutTask = null;
                            lock (m_pTimeoutTaskList)
                            {
                                pTimeoutTask = m_pTimeoutTaskList[i];
                            }
                            pTimeoutTask.TimerProcess();
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // ignore range exceptions since intertask may remove items
                        }
                        catch (Exception ex)
                        {
                            // An exception in one task is logged, and the remaining tasks still
                            // run.
                            TLogManager.UniqueInstance.WriteToSystemLog(ex);
                        }
                    }
                }
                catch ( Exception e )
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);
                }
                m_TimerInProgress = false;
            }
            else
            {
                TLogManager.UniqueInstance.WriteToTraceLog("CommunicationManager", System.Diagnostics.TraceLevel.Info, "TCommunicationTimeoutProcessor Timer stacked");
            }
        }

        public void Dispose()
        {
            // Only the timer is disposed. The static instance reference is kept.
            m_pTimer.Dispose();
        }

        private static object m_pInitObj = new Object();

        private static TCommunicationTimeoutProcessor m_pUniqueInstance = null;
        private Timer m_pTimer = null;
        private List<ICommunicationTimeoutTask> m_pTimeoutTaskList = null;
        private bool m_bInitialized = false ;
        /// <summary>
        /// The current tick period in milliseconds.
        /// </summary>
        private int m_iCurrentLapsePeriod = 0;
        private bool m_TimerInProgress = false ;
    }
}
