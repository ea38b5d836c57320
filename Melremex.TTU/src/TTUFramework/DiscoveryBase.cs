using System;
using System.ComponentModel;
using Melremex.TTU.Data;
using System.Threading;
using OPSupport;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Subclasses implement StartDiscover, which runs on the worker thread. Progress reports should
    /// carry an IDevice for a found device or a null UserState for a counts-only update, because
    /// any other UserState is dropped.
    /// </summary>
    internal abstract class DiscoveryBase : IDisposable
    {
        #region member declaration

        private BackgroundWorker m_bgWorker;
        /// <summary>
        /// This starts unsignalled and only ResumeDiscovery signals it.
        /// </summary>
        protected ManualResetEvent DiscoveryProcess;
        protected int TotalDevicesForDiscovery;
        protected int TotalDevicesDiscovered;
        protected int TotalMissingDevices;
        protected bool IsPaused;
        private bool IsDisposed;
        #endregion
        #region abstract method
        protected abstract void StartDiscover(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        #endregion
        #region Protected Properties
        protected IConnectionInfo ConnectedDeviceConnectionInfo { get; private set; }
        #endregion
        #region Public Properties

        internal event NewDeviceCreatedHandler NewDeviceCreated;
		
        public bool IsDiscoveryCompleted { get; protected set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor is private as discovery is always done in respect to the current device
        /// </summary>
        private DiscoveryBase()
        {
            //Initialize the handle with an un-signaled state
            DiscoveryProcess = new ManualResetEvent(false);
        }
        /// <summary>
        /// Create the discovery object.
        /// </summary>
        /// <param name="a_ConnectedDeviceConnectionInfo"></param>
        protected DiscoveryBase(OPSupport.IConnectionInfo a_ConnectedDeviceConnectionInfo)
            : this()
        {
            this.ConnectedDeviceConnectionInfo = a_ConnectedDeviceConnectionInfo;
        }


        /// <summary>
        /// This call the discovery in an asynchronous manner
        /// </summary>
        public void StartAsync()
        {
            //Create the worker
            if ((m_bgWorker = CreatWorker()) != null)
            {
                //start the worker async
                m_bgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Cancels the ongoing discovery process
        /// </summary>
        public void CancelDiscovery()
        {
            if (m_bgWorker != null)
            {
                m_bgWorker.CancelAsync();
                // Resuming signals DiscoveryProcess so that anything waiting on it while paused is
                // released and can see the cancellation request.
                if (IsPaused)
                    this.ResumeDiscovery();
            }
        }

        public void PauseDiscovery()
        {
            // Pausing only sets the flag. It does nothing once discovery has completed, and
            // repeated calls have no further effect.
            if (!IsDiscoveryCompleted && !IsPaused)
            {
                IsPaused = true;
            }
        }

        public void ResumeDiscovery()
        {
            // The flag is cleared before signalling, so a waiter released by Set does not see
            // IsPaused still true. The event is manual-reset and stays signalled until it is
            // reset.
            IsPaused = false;
            if (DiscoveryProcess != null)
                DiscoveryProcess.Set();
        }

        #endregion

        #region Protected
        /// <summary>
        /// Create Child Device
        /// </summary>
        /// <param name="a_connectionAddress">connectionAddress</param>
        /// <returns>returns create child device(IDevice)</returns>
        protected IDevice CreateChildDevice(string a_connectionAddress)
        {
            IDevice device = null;
            IAbout about;
            TObixLobby lobby;
            DeviceManagerUtilty.TryGetLobbyAndAbout(a_connectionAddress, out lobby, out about);
            // A device is created only when both lobby and about are found. Otherwise null is
            // returned, and callers must handle that.
            if (lobby != null && about != null)
            {
                IConnectionInfo connectedDeviceConnectionInfo = this.ConnectedDeviceConnectionInfo.Clone();
                // The address is set on the clone, not on ConnectedDeviceConnectionInfo.
                connectedDeviceConnectionInfo.Address = a_connectionAddress;
                // The address is registered with the connection manager before CreateDevice is
                // called.
                OPSupport.TConnectionManager.UniqueInstance.AddDevice(a_connectionAddress, lobby.LobbySV, lobby.SupportsBinary);
                System.Threading.Thread.Sleep(1);
                device = DeviceManagerUtilty.CreateDevice(connectedDeviceConnectionInfo, lobby, about);
            }
            return device;
        }
        #endregion
        #region Background worker
        private void m_bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This is reset on each run, so a restarted discovery reads as not completed until
            // RunWorkerCompleted fires again.
            IsDiscoveryCompleted = false;
            BackgroundWorker bgWorker = sender as BackgroundWorker;
            //Call the start which will call the calling class to sart the discovery
            this.StartDiscover(bgWorker, e);
        }

        private void l_bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null && !(e.UserState is IDevice))
                return;
            // ProgressChanged is handled after the report is sent, so the counts copied below are
            // their values at handling time, not at the moment of ReportProgress.
            if (NewDeviceCreated != null)
            {
                DiscoveryProgressArgs dsArgs = new DiscoveryProgressArgs();
                dsArgs.TotalDevicesDiscovered = TotalDevicesDiscovered;
                dsArgs.TotalDevicesForDiscovery = TotalDevicesForDiscovery;
                dsArgs.TotalMissingDevices = TotalMissingDevices;
                // A null UserState produces a counts-only notification with an empty address and
                // IsMelremexDevice set to false.
                if (e.UserState == null)
                {

                    dsArgs.CurrentDiscoveredDevice = null;
                    dsArgs.IsMelremexDevice = false;
                    NewDeviceCreated(string.Empty, dsArgs);
                    return;
                }
                if (e.UserState is IDevice)
                {
                    //Invoke the hander with the user state as a param

                    IDevice discoveredDevice = e.UserState as IDevice;

                    dsArgs.CurrentDiscoveredDevice = discoveredDevice;
                    dsArgs.IsMelremexDevice = true;
                    NewDeviceCreated(discoveredDevice.ConnectionInfo.Address, dsArgs);

                }

            }
        }

        private void m_bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted fires after a normal end, a cancellation or an error alike, so
            // all three mark discovery as completed.
            IsDiscoveryCompleted = true;
            //Destroy the worker
            BackgroundWorker bgWorker = sender as BackgroundWorker;
            this.DestroyWorker(bgWorker);
        }

        /// <summary>
        /// Creates a new background worker and bind the events that it exposes
        /// </summary>
        private BackgroundWorker CreatWorker()
        {
            //Create the worker
            BackgroundWorker bgWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

            //bind the events
            bgWorker.DoWork += new DoWorkEventHandler(this.m_bgWorker_DoWork);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(this.l_bgWorker_ProgressChanged);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.m_bgWorker_RunWorkerCompleted);

            return bgWorker;
        }

        /// <summary>
        /// Destroys the background worker after its work is done
        /// </summary>
        /// <param name="a_BgWorker"></param>
        private void DestroyWorker(BackgroundWorker a_BgWorker)
        {
            //unbind the events
            a_BgWorker.DoWork -= new DoWorkEventHandler(this.m_bgWorker_DoWork);
            a_BgWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.m_bgWorker_RunWorkerCompleted);
            a_BgWorker.Dispose();

        }


        #endregion
        #region IDisposable Members
        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///  Protected implementation of Dispose pattern
        /// </summary>
        /// <param name="Disposing">Disposed status</param>
        protected void Dispose(bool Disposing)
        {
            // Repeated Dispose calls return here without disposing anything twice.
            if (this.IsDisposed)
                return;
            //release managed resources if disposing is true
            if (Disposing)
            {
                if (m_bgWorker != null)
                    m_bgWorker.Dispose();
                if (DiscoveryProcess != null)
                {
                    DiscoveryProcess.Dispose();
                }
            }
            IsDisposed = true;
        }

        #endregion
        #region Ddestructor
        /// <summary>
        /// Deconstructor
        /// </summary>
        ~DiscoveryBase()
        {
            // Passing false leaves the worker and the event untouched, since during finalization
            // they may already have been finalized.
            Dispose(false);
        }
        #endregion
    }
}
