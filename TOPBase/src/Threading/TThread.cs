/*
 * Runs a caller-supplied callback on a named background thread once for each signal of an
 * AutoResetEvent, and measures how much of the thread's running time is spent inside that
 * callback. Initialize must be called first: it creates the thread, the exit event and both
 * stopwatches, and starts the loop unless it is asked to stay paused. The loop blocks on the start
 * event, runs the callback each time it is woken, and leaves once Stop has set the stop flag and
 * signalled the event. Dispose stops the loop, waits up to a second for it to signal its exit, and
 * aborts the thread if it is still alive.
 */
using System;
using System.Threading;
using System.Diagnostics;
using TOPBase;
using TOPBase.TLogMgr;

namespace TOPBase.Threading
{
    public sealed class TThread : IDisposable
    {
        #region Attributes
        /// <summary>
        /// Milliseconds that Dispose waits for the loop to signal its exit before checking whether
        /// the thread is still alive.
        /// </summary>
        private const Int32 m_WaitOnExitInterval = 1000;
        private Boolean m_Disposed;
        private Boolean m_StopThread;
        private Boolean m_IsBusy;
        /// <summary>
        /// Set only by the overload that creates its own start event; Start then signals that
        /// event, so each Start call runs the callback once.
        /// </summary>
        private Boolean m_RequiresEventOnStart;
        private Thread m_Thread;
        private ThreadStart m_WorkCallback;
        /// <summary>
        /// An AutoResetEvent releases one wait per Set, so each signal runs the callback at most
        /// once.
        /// </summary>
        private AutoResetEvent m_StartEvent;
        private AutoResetEvent m_ExitEvent;
        private Stopwatch m_DurationWatch;
        private Stopwatch m_TaskWatch;
        #endregion

        #region IDispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean a_Disposing)
        {
            if (!m_Disposed)
            {
                if (a_Disposing)
                {
                    // Stop sets the flag and wakes the loop; without the wait on the exit event,
                    // the thread would likely still be alive and would be aborted.
                    if (IsBusy)
                    {
                        Stop();
                        m_ExitEvent.WaitOne(m_WaitOnExitInterval, true);
                    }

                    Thread.Sleep(10);

                    if (m_Thread.IsAlive)
                    {
                        m_Thread.Abort();
                        m_Thread.Join();                        
                        m_IsBusy = false;                        
                    }

                    if (m_StartEvent != null) 
                    {
                        m_StartEvent.Close();
                        m_StartEvent = null;
                    }

                    if (m_ExitEvent != null) 
                    {
                        m_ExitEvent.Close();
                        m_ExitEvent = null;
                    }

                    m_Thread = null;
                    m_WorkCallback = null;
                }
                m_Disposed = true;
            }
        }
        #endregion

        #region Public Methods
        public void Initialize(String a_ThreadName, ThreadStart a_WorkCallback, AutoResetEvent a_WorkEvent, Boolean a_Paused)
        {
            m_WorkCallback = a_WorkCallback;
            m_StartEvent = a_WorkEvent;
            m_ExitEvent = new AutoResetEvent(false);
            m_DurationWatch = new Stopwatch();
            m_TaskWatch = new Stopwatch();
            m_Thread = new Thread(privateWaitOnEvent);
            m_Thread.IsBackground = true;
            m_Thread.Name = a_ThreadName;

            if (!a_Paused) 
            {
                Start();
            }
        }

        /// <summary>
        /// No outside code holds this start event, so the callback only runs when Start signals it.
        /// </summary>
        public void Initialize(String a_ThreadName, ThreadStart a_WorkCallback, Boolean a_Paused)
        {
            m_RequiresEventOnStart = true;
            Initialize(a_ThreadName, a_WorkCallback, new AutoResetEvent(false), a_Paused);        
        }

        public void Start()
        {
            // A thread that has never run is started directly. A finished thread cannot be
            // restarted, so a new one with the same name is created and the stop flag is cleared
            // first. If the thread is still running, neither branch applies.
            if ((m_Thread.ThreadState & System.Threading.ThreadState.Unstarted) != 0) 
            {
                m_Thread.Start();
            }
            else if (!m_Thread.IsAlive) 
            {
                String name = m_Thread.Name;
                m_StopThread = false;
                m_Thread = new Thread(privateWaitOnEvent);
                m_Thread.IsBackground = true;
                m_Thread.Name = name;
                m_Thread.Start();
            }

            if (m_RequiresEventOnStart) 
            {
                m_StartEvent.Set();
            }
        }

        public void Stop()
        {
            // The flag must be set before the event, so that the woken loop sees it and breaks
            // instead of running the callback.
            m_StopThread = true;

            if (m_StartEvent != null) 
            {
                m_StartEvent.Set();
            }
        }
        #endregion
      
        #region Private Methods
        private void privateWaitOnEvent() 
        {
            m_IsBusy = true;
            m_DurationWatch.Start();

            try 
            {
                while (!m_StopThread) 
                {
                    if (m_StartEvent != null) 
                    {
                        m_StartEvent.WaitOne();

                        // Tells a wake-up from Stop apart from a work signal.
                        if (m_StopThread) 
                        {
                            break;
                        }
                        else if (m_WorkCallback != null) 
                        {
                            m_TaskWatch.Start();

                            // Work
                            m_WorkCallback();

                            m_TaskWatch.Stop();
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                TLogManager.UniqueInstance.WriteToSystemLog("TOPBase.TThread", TraceLevel.Error, ex);
            }
            finally
            {
                // Stops the task watch even when the callback throws. Neither watch is ever reset,
                // so their times add up across restarts.
                m_TaskWatch.Stop();
            }

            // Lets the bounded wait in Dispose return as soon as the loop has ended.
            if (m_ExitEvent != null) 
            {
                m_ExitEvent.Set();
            }

            m_IsBusy = false;
            m_DurationWatch.Stop();
        }
        #endregion

        #region Properties
        public String Name
        {
            get
            {
                return (m_Thread != null) ? m_Thread.Name : String.Empty;
            }
        }

        public Boolean IsBusy  
        {
            get
            {
                return m_IsBusy;
            }
        }

        /// <summary>
        /// Callback time as a percentage of the loop's accumulated running time; for example, 250
        /// ms of callback work in 1000 ms gives 25.0. Returns 0 until the loop has run for at least
        /// a millisecond.
        /// </summary>
        public Double PercentUtilization 
        {
            get 
            {
                Double perc= 0.0D;
                if (m_DurationWatch != null && m_TaskWatch != null) 
                {
                    // Calc Thread Time
                    Int64 taskRuningTime = m_TaskWatch.ElapsedMilliseconds;
                    Int64 totalRunningTime = m_DurationWatch.ElapsedMilliseconds;

                    // Calc Thread Load
                    if (totalRunningTime > 0) 
                    {
                        perc = (Double)taskRuningTime / (Double)totalRunningTime;
                    }
                }

                return perc * 100D;
            }
        }
        #endregion
    }
}
