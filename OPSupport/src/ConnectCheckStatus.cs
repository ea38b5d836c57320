/*
 * Polls a controller on a background thread to track whether it can be reached, through one shared
 * instance. Init creates the thread and chooses the URI to read, then StartCheck starts it. Each
 * pass of the loop reads the URI, unless checking is paused or ConnectionLiveStatus already
 * reports the link alive. It maps the result to connected or disconnected and raises
 * ConnectCheckStatus_Changed on a transition. Dispose signals the exit event so the loop stops
 * without waiting out its interval.
 */
using System;
using System.Threading;

namespace OPSupport
{
    /// <summary>
    /// Singleton class keeps track of connectivity status of a device
    /// </summary>
    public sealed class ConnectCheckStatus
    {
        #region private member fields & methods

        private string mIPAddress = string.Empty;
        /// <summary>
        /// Defaults to the lobby URI. Init switches it to the retries URI when m_readRetries is
        /// true, so that flag must be set before Init.
        /// </summary>
        private string uriToRead = "/evox/";
        /// <summary>
        /// Read on every pass, so a change applies from the next wait. A value of 0 makes the wait
        /// return at once and the loop polls without pause.
        /// </summary>
        private int mRefreshTimeinSeconds = 5;

        private const string LOBBY = "/evox/";
        private const string RETRIES = "/evox/config/bacnet_global/apduRetries/";

        public bool m_readRetries = false;

        private bool mConnected; 
        private bool bPaused;
        private bool mConnectionStateChanged;
        /// <summary>
        /// Starts false, so the first successful check counts as a change and raises the event,
        /// while a first failure raises nothing.
        /// </summary>
        private bool cachedConnectedState;
        private Thread checkStatusThread;
        private bool disposed = false;
        /// <summary>
        /// Set only by Dispose, to wake the polling wait early.
        /// </summary>
        private AutoResetEvent m_ExitEvent = new AutoResetEvent(false);

        #endregion

        #region public member fields & methods

        /// <summary>
        /// fires when connection state has been changed to connected or disconnected
        /// </summary>
        public event EventHandler ConnectCheckStatus_Changed;

        /// <summary>
        /// Property which returns Connection status
        /// </summary>
        public bool IsConnectionStateChanged
        {
            get { return mConnectionStateChanged;}
        }

        /// <summary>
        /// Property which returns Connection status
        /// </summary>
        public bool Connected
        {
            get { return mConnected; }            
        }

        /// <summary>
        /// IP address of the controller
        /// </summary>
        public string ServerAddress
        {
            get { return mIPAddress; }
            set { mIPAddress = value; }
        }

        /// <summary>
        /// Time interval specified between checks (in seconds)
        /// </summary>
        public int RefreshTimeInSeconds
        {
            get { return mRefreshTimeinSeconds; }
            set { mRefreshTimeinSeconds = value; }
        }


        private static ConnectCheckStatus m_pUniqueInstance;
        /// <summary>
        /// The instance is created on first access and then reused.
        /// </summary>
        public static ConnectCheckStatus UniqueInstance
        {
            get
            {
                if (m_pUniqueInstance == null)
                {
                    if (m_pUniqueInstance == null)
                    {
                        m_pUniqueInstance = new ConnectCheckStatus();
                    }
                }
                return m_pUniqueInstance;
            }
        }


        /// <summary>
        /// initializes thread used to check status
        /// </summary>
        public void Init()
        {
            // Init must run before StartCheck. A second Init replaces the thread object with a
            // new, unstarted one.
            ThreadStart checkStatusThreadStart = new ThreadStart(DoCheck);
            checkStatusThread = new Thread(checkStatusThreadStart);

            if (m_readRetries)
                this.uriToRead = RETRIES;
        }

        /// <summary>
        /// Starts thread which checks for connectivity status
        /// </summary>
        public void StartCheck()
        {
            try
            {
                // Only ThreadStartException is caught here. Starting a thread that has already
                // been started raises ThreadStateException to the caller.
                checkStatusThread.Start();
            }
            catch (System.Threading.ThreadStartException e)
            {
                Console.WriteLine(e + Environment.NewLine + "Unable to start connection check");
            }
        }

        /// <summary>
        /// Pauses check until Resume() is called
        /// </summary>
        public void Pause()
        {
            // The loop keeps running and waiting while paused; it only skips the read.
            bPaused = true;
        }

        /// <summary>
        /// Resumes check that was previously paused
        /// </summary>
        public void Resume()
        {            
            bPaused = false;
        }        
        /// <summary>
        /// performs a check
        /// </summary>
        private void DoCheck()
        {
            while (!this.disposed)
            {
                if (!bPaused)
                {
                    // While ConnectionLiveStatus reports the link alive, no read is made and the
                    // connected state is not updated.
                    if (!OPSupport.ConnectionLiveStatus.IsConnectionAlive)
                                CheckStatus();
                }

                // WaitOne returns true when Dispose sets the event, which ends the loop at once.
                // Otherwise it times out after the interval: 5 seconds gives 5000 ms.
                if (m_ExitEvent.WaitOne(mRefreshTimeinSeconds * 1000))
                    break;
            }
        }

        /// <summary>
        /// checks connection status and updates member field appropriately
        /// </summary>
        private void CheckStatus()
        {
            try
            {
                // Only OK and CONNECTION_FAILED change state. BAD, which Read returns for an error
                // value, leaves the current state as it is.
                TOPBase.TStatus status = Read();
                if (status == TOPBase.TStatus.OK)                
                    SetConnected();                
                else if (status == TOPBase.TStatus.CONNECTION_FAILED)
                    SetDisconnected();                
            }
            catch (TimeoutException e)
            {
                Console.WriteLine(e.Message);
                SetDisconnected();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                SetDisconnected();
            }
        }

        private void SetConnected()
        {
            mConnected = true;

            // The cached state is updated only when a handler is attached. With no subscriber, a
            // transition stays pending and is raised at the first check after one subscribes.
            mConnectionStateChanged = !(cachedConnectedState == mConnected);
            if (ConnectCheckStatus_Changed != null && mConnectionStateChanged)
            {
                cachedConnectedState = mConnected;
                ConnectCheckStatus_Changed(this, new EventArgs());
            }
        }

        private void SetDisconnected()
        {
            mConnected = false;
            mConnectionStateChanged = !(cachedConnectedState == mConnected);
            if (ConnectCheckStatus_Changed != null && mConnectionStateChanged)
            {
                cachedConnectedState = mConnected;
                ConnectCheckStatus_Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// makes a call to controller to get lobby URI which is used to check for connection
        /// </summary>
        private TOPBase.TStatus Read()
        {
            TOPBase.TStatus status = TOPBase.TStatus.OK;
            App.AppObjectRead objectReader = new App.AppObjectRead();

            objectReader.ServerAddress = mIPAddress;
            objectReader.AddObject(uriToRead);

            status = objectReader.Read(null, null);
            // OK is returned only when the request succeeds and the value read is not an error.
            // Any other status from the request is passed through unchanged.
            if (status == TOPBase.TStatus.OK && !objectReader.HasError(uriToRead))
            {
                TObjectModel.TObjectMgr.TSmartValue lobbyUriSmartValue = objectReader.GetObjectSmartValue(uriToRead);
               if (lobbyUriSmartValue != null && 
                    !(lobbyUriSmartValue is TObjectModel.TObjectMgr.TSmartError) &&
                    lobbyUriSmartValue.Error == null)
                    status = TOPBase.TStatus.OK;                
                else
                    status = TOPBase.TStatus.BAD;
            }
            return status;
        }

        #endregion

        #region IDispsable Members with Dispose pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// The thread reference is dropped without being joined. The loop exits on the event or on
        /// its next check of disposed, which is set on every call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.checkStatusThread != null)
                    {

                        m_ExitEvent.Set();
                        checkStatusThread = null;

                    }

                }

            }
            disposed = true;
        }

        #endregion

    }
}
