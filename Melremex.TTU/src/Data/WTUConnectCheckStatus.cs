using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
  public sealed class WTUConnectCheckStatus
  {
    /// <summary>
    /// The event to be fired when the connection status changes
    /// </summary>
    public event EventHandler ConnectCheckStatus_Changed;

    /// <summary>
    /// Address of the server to check
    /// </summary>
    string m_serverAddress = string.Empty;
    /// <summary>
    /// Indicator if the connection state changed
    /// </summary>
    public bool IsConnectionStateChanged
    {
      get { return mConnectionStateChanged; }
    }

    /// <summary>
    /// Indicator for having a connection
    /// </summary>
    public bool Connected
    {
      get { return mConnected; }
    }

    /// <summary>
    /// URI to read for connection check. Using this URI to reduce load,
    /// only read one data point.
    /// </summary>
    string uriToRead = "/evox/wtu";

    /// <summary>
    /// The refresh time in Seconds
    /// </summary>
    private int mRefreshTimeinSeconds = 5; // set the refresh time

    /// <summary>
    /// Refresh seconds
    /// </summary>
    public int RefreshTimeInSeconds
    {
      get { return mRefreshTimeinSeconds; }
      // The value is multiplied by 1000 into an int of milliseconds, so it must stay between 0 and
      // 2147483. A value of 0 makes the loop check without pausing.
      set { mRefreshTimeinSeconds = value; }
    }

    /// <summary>
    /// Address of the server to check
    /// </summary>
    public string ServerAddress
    {
      get { return m_serverAddress; }
      set { m_serverAddress = value; }
    }

    /// <summary>
    /// The event to signal the thread to exit
    /// </summary>
    AutoResetEvent m_ExitEvent = new AutoResetEvent(false);

    /// <summary>
    /// The thread for checking the connection
    /// </summary>
    Thread checkStatusThread = null;

    /// <summary>
    /// Flag to indicate that the connection check thread is paused
    /// </summary>
    private bool bPaused = false;

    /// <summary>
    /// Indicator for having a connection
    /// </summary>
    bool mConnected = false;

    /// <summary>
    /// Flag to detect if connection state changed
    /// </summary>
    bool mConnectionStateChanged = false;

    /// <summary>
    /// Cached Connection state
    /// </summary>
    bool cachedConnectedState = false;

    /// <summary>
    /// Flag to indicate whether this object has been disposed
    /// </summary>
    bool disposed = false;

    /// <summary>
    /// Set up the WTUConnectCheckStatus object
    /// </summary>
    public void Init()
    {
      this.disposed = false;
      ThreadStart threadDelegate = new ThreadStart(DoCheck);
      this.checkStatusThread = new Thread(threadDelegate);
      this.checkStatusThread.Name = "WTUConnectionCheckThread";
    }

    /// <summary>
    /// Start the connection status thread
    /// </summary>
    public void StartCheck()
    {
      try
      {
        // Init must run first because it creates the thread, and a thread can be started only
        // once.
        this.checkStatusThread.Start();
      }
      catch (ThreadStartException tse)
      {
        Console.WriteLine(tse + Environment.NewLine + "Unable to start connection check");
      }
    }

    /// <summary>
    /// Pause Checking
    /// </summary>
    public void Pause()
    {
      this.bPaused = true;
    }

    /// <summary>
    /// Resume Checking
    /// </summary>
    public void Resume()
    {
      this.bPaused = false;
    }

    /// <summary>
    /// Singleton Declaration
    /// </summary>
    private static WTUConnectCheckStatus m_pUniqueInstance;

    /// <summary>
    /// Singleton Instance of the WTUConnectCheckStatus
    /// </summary>
    public static WTUConnectCheckStatus UniqueInstance
    {
      get
      {
        if (m_pUniqueInstance == null)
          if (m_pUniqueInstance == null)
            m_pUniqueInstance = new WTUConnectCheckStatus();
        return m_pUniqueInstance;
      }
    }

    /// <summary>
    /// Do the work in the thread
    /// </summary>
    private void DoCheck()
    {
      while (!this.disposed) // check not disposed
      {
        if (!bPaused) // not paused
        {
          // check the connection status
          CheckStatus();

        }
        // WaitOne returns true only when Dispose sets the exit event, so shutdown does not wait
        // out the interval. The interval is re-read every pass, so 5 seconds gives a 5000 ms wait.
        // A paused loop keeps waking without reading.
        if (m_ExitEvent.WaitOne(this.mRefreshTimeinSeconds * 1000)) //refresh time
        {
          break;
        }
      }
    }

    /// <summary>
    /// Indicates whether the last read of the connection check URI failed
    /// </summary>
    public Boolean ErrorReading { get; private set; }

    /// <summary>
    /// Check the status of the connection using read.
    /// </summary>
    private void CheckStatus()
    {
      try
      {
        // std read and exception handling
        TStatus status = Read();
        // Only a clean read marks the link as up, and only cNotFound marks it as down. Any other
        // status, such as cError or an item-level error, leaves the previous state unchanged.
        if ((ErrorReading == false) && (status == TStatus.cOK))
          SetConnected();
        else if (status == TStatus.cNotFound)
          SetDisconnected();

      }
      catch (TimeoutException te)
      {
        Console.WriteLine(te.Message);
        SetDisconnected();
      }
      catch (Exception e)
      {
        // Any failure during a check is treated as a lost link, which keeps the worker thread
        // alive for the next interval.
        Console.WriteLine(e.Message);
        SetDisconnected();
      }
    }

    /// <summary>
    /// Set the connection state to connected
    /// </summary>
    void SetConnected()
    {
      this.mConnected = true;
      // This is true whenever the current state differs from the last state that was reported
      // through the event.
      this.mConnectionStateChanged = !(this.cachedConnectedState == this.mConnected);

      // if event is available, and connection changed
      if (ConnectCheckStatus_Changed != null && mConnectionStateChanged)
      {
        // The cached state only moves when a handler is attached. A change that happens with no
        // subscriber is therefore reported to the first handler attached later, at the next check.
        this.cachedConnectedState = this.mConnected; // update state
        ConnectCheckStatus_Changed(this, new EventArgs());
      }
    }

    /// <summary>
    /// Set the connection status to disconnected
    /// </summary>
    void SetDisconnected()
    {
      this.mConnected = false;
      this.mConnectionStateChanged = !(this.cachedConnectedState == this.mConnected);

      // if event is available, and connection changed
      if (ConnectCheckStatus_Changed != null && mConnectionStateChanged)
      {
        this.cachedConnectedState = this.mConnected; // update state
        ConnectCheckStatus_Changed(this, new EventArgs());
      }
    }

    /// <summary>
    /// Read from the connection check URI
    /// </summary>
    /// <returns>The status of the read</returns>
    private TStatus Read()
    {
      TStatus retval;
      AppObjectRead objRead = new AppObjectRead();
      objRead.ServerAddress = this.ServerAddress;
      objRead.AddObject(this.uriToRead);
      retval = objRead.Read(null, null);

      // check retval
      if (retval == TOPBase.TStatus.cOK)
      {
        // check item level error
        if (objRead.HasError(this.uriToRead))
        {
          ErrorReading = true;
        }
        else
        {
          ErrorReading = false;
          TObjectMgr.TSmartValue val = objRead.GetObjectSmartValue(this.uriToRead);
          // An OK transport status counts only if the item holds a value that is neither a
          // TSmartError nor carries an Error. Otherwise the result becomes cError, which
          // CheckStatus ignores.
          retval = (val != null && (!(val is TObjectMgr.TSmartError) && val.Error == null)) ? TStatus.cOK : TStatus.cError;
        }
      }
      else
      {
        ErrorReading = true;
      }
      return retval;
   }
    #region IDisposable and Finalize
    /// <summary>
    /// Clean up resources
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Signal the worker thread to exit and reset the connection state
    /// </summary>
    /// <param name="disposing">True when called from Dispose</param>
    private void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing && this.checkStatusThread != null)
        {
          // Dispose returns without waiting for the worker, which exits after its wait ends or its
          // current check finishes.
          m_ExitEvent.Set();// exit flag to worker thread
          this.checkStatusThread = null;
        }
      }
      // This reset runs on every call, including repeated Dispose calls.
      this.ResetConnectionFlags();
      this.disposed = true;
    }

    /// <summary>
    /// Reset the connection flags
    /// </summary>
    private void ResetConnectionFlags()
    {
      // With the cached state back at false, the first successful read after a new Init raises the
      // change event again.
      this.bPaused = this.mConnected = this.cachedConnectedState = false;
    }
    #endregion // IDisposable and Finalize
  }
}
