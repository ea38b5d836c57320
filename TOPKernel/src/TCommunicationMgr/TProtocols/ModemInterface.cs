using System;
using System.Text;
using BrilaLio;
using System.IO.Ports;
using TOPBase.TLogMgr;
using System.Globalization;
using System.Threading;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  /// <summary>
  /// Serial interface that drives a modem with AT commands; while InCommandMode is true, received
  /// text goes to ProcessModemResponse instead of the registered receiver.
  /// </summary>
  public class ModemInterface : SerialInterface
  {
    private const int CommandModeTimeout = 10000; //10 seconds

    private string m_phoneNumber;
    private bool m_allocated;

    private string m_portName;

    private bool m_dialing;
    private bool m_wakingUpModem;
    private int m_modemPool;

    private bool m_acceptCalls;
    private bool m_inboundCallInProgress;

    ///<summary>
    /// Constructor that accepts...
    ///</summary>
    public ModemInterface( TCommunicationManager a_mgr, String a_portName ) :
      base( EMediaType.MODEM )
    {
      if ( a_mgr == null )
        throw new ArgumentNullException( "a_mgr" );

      if ( String.IsNullOrEmpty( a_portName ) )
        throw new ArgumentNullException( "a_portName" );

      Manager = a_mgr;
      m_portName = a_portName;
    }
      
    ///<summary>
    /// Initialization routine that accepts a TComponentParameters parameter that is used to configure the modem...
    ///</summary>
    public override TOPBase.TStatus Initialize( IComponentParameters configParams )
    {
      if ( configParams == null )
        throw new ArgumentNullException( "configParams" );

      // The port name given to the constructor always overrides any PortName already in
      // configParams, so the base class opens this port.
      configParams.SetParameter("PortName", m_portName);

      TOPBase.TStatus status = base.Initialize( configParams );

      if ( TOPBase.TStatus.STATUS_SUCCESS == status )
      {
        m_phoneNumber = "";
        Object param = configParams.GetParameter("PhoneNumber");

        if ( param != null )
        {
          // A non-string PhoneNumber value turns into null here and Trim then throws.
          m_phoneNumber = param as string;
          m_phoneNumber = m_phoneNumber.Trim();
        }

        m_modemPool = configParams.GetAsInt("Pool");
       
        // Subscribed in addition to the base handler, so each port error is logged twice, and a
        // framing error also closes the port.
        Port.ErrorReceived += new SerialErrorReceivedEventHandler(Port_ErrorReceived);
      }

      // The base initialization status is returned; Port may be null when it failed.
      return status;
    }

    private void Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
      Log("ModemInterface - Comm error received: {0}", e.EventType);
      if ( e.EventType == SerialError.Frame )
      {
        Log("Closing the port: {0}", Port.PortName);
        // Close hangs up and, unless calls are accepted, closes the port.
        this.Close();
      }
    }

    ///<summary>
    /// Opens a physical connection to a modem. This method sets the port in the open state and the modem in command to allow the modem to establish the physical connection...
    ///</summary>
    public override bool Open()
    {
      bool opened = false;

      if( this.IsOpen == false )
      {
        opened = base.Open();

        if( opened == true )
        {
          // Stale bytes are dropped before the wake-up so an old response is not taken for the
          // expected OK.
          Port.DiscardInBuffer();
          Port.DiscardOutBuffer();

          MakeCall();
        }
      }

      return opened;
    }

    ///<summary>
    /// Disconnects and closes the serial port used for the modem communications...
    ///</summary>
    public override void Close()
    {      
      HangUp();

      // if not waiting for the incoming call - close it.
      // the only time we don't want to close it is if it is open to listen for an incoming call.
      ClosePort();

      // Allocated is cleared whether or not the port actually closed.
      Allocated = false;
    }

    private void MakeCall()  //open
    {
      // Order matters: wake, then reset and configure, then dial; a failure at any step reports
      // CDL_NO_RESPONSE instead of dialing.
      bool valid = WakeUpModem();

      if ( valid == true )
        valid = InitializeModem();
      

      if ( valid == true )
      {
        // Set before writing ATDT so the response handler treats the next lines as dial results.
        m_dialing = true;

        // Example: number "5551234" gives "ATDT5551234\r"; an empty number sends plain "ATDT\r".
        String dialCommand = "ATDT" + m_phoneNumber + "\r";

        WriteString(dialCommand);
      }
      else
        SendDisconnectionNotice(CDL_NO_RESPONSE);
    }

    private bool WakeUpModem()
    {
      bool valid = false;

      //assume we need to wake it up
      InCommandMode = true;
      m_dialing = false;
      m_wakingUpModem = true;
      // The previous timeout is restored afterwards so normal reads keep the 60 s base timeout.
      int oldTimeout = Port.ReadTimeout;
      // With a 10 s read timeout, each WaitFor can block about 30 s, so six retries can take
      // minutes.
      Port.ReadTimeout = CommandModeTimeout;

      //just in case it was already awake - try it here with no commands.  If this doesn't work - send the difficult commands.
      if ( Port.DtrEnable == true )
      {
        Port.DiscardInBuffer();
        Port.DiscardOutBuffer();
        Port.DtrEnable = false; // bring this line down - could put the modem to sleep after 5 minutes of silence

        // Dropping DTR while the modem has a call hangs it up, and the modem is expected to answer
        // OK.
        valid = WaitFor("OK");
      }

      if ( valid == false )
      { // this counts heavily on the ReadTimeout property being set to what we want.
        // if it isn't - this routine could take a long time to end.
        for ( int i = 0; i < 6; ++i )
        {//pummel the modem with commands until we get an OK response
          WriteString( "ATH\r" );

          valid = WaitFor("OK");

          if ( valid == true )
            break;
        }
      }
       
      Port.ReadTimeout = oldTimeout;

      m_wakingUpModem = false;

      return valid;
    }

    private bool InitializeModem()
    {
      bool valid = true;

      // Sent in this order; the first missing OK stops the sequence and the remaining commands are
      // not sent.
      string[] commands = new string[] { "ATZ\r", "ATE0V1&C0&D2S0=0\r", "ATM1X4\r",  "ATS0=0\r" };
      int oldTimeout = Port.ReadTimeout;
      Port.ReadTimeout = CommandModeTimeout;

      foreach ( string command in commands )
      {
        WriteString( command );

        valid = WaitFor("OK");

        if ( valid == false )
          break;
      }

      Port.ReadTimeout = oldTimeout;

      if ( valid == false )
        Log("Error initializing modem");

      return valid;
    }

    private void HangUp()
    {
      // Set first so any bytes still arriving are handled as modem responses and not passed to the
      // receiver.
      InCommandMode = true;

      m_dialing = false;

      try
      {
        if ( Port != null && Port.IsOpen == true )
        {
          Port.DiscardInBuffer();
          Port.DiscardOutBuffer();
          Port.DtrEnable = false; // bring this line down - could put the modem to sleep after 5 minutes of silence
        }
      }
      catch ( System.Exception ex )
      {
        Log( ex, "Error in HangUp");
      }
    }

    internal override void ProcessModemResponse()
    {
      if ( m_dialing == true )
      {
        // The pre-decrement allows only three reads, each blocking up to Port.ReadTimeout.
        int counter = 4;
        string firstResponseLine = string.Empty;

        //read lines until we find the response
        while ( String.IsNullOrEmpty(firstResponseLine) && --counter > 0 )
        {
          string[] lines = ReadResponse();

          if ( lines != null )
          {
            foreach ( string respLine in lines )
            {
              if ( !String.IsNullOrEmpty(respLine) )
                firstResponseLine = respLine;

              // Each of these result lines ends the call and goes up as the disconnect reason.
              if ( respLine == NO_CARRIER || respLine == BUSY || respLine == ABORTED || respLine == NO_ANSWER )
                SendDisconnectionNotice(respLine);
              else
                if ( respLine.Contains(V90_NONE) )
                {
                  Log("No error correction...disconnecting ");
                  // The port is closed directly, so Allocated and AcceptCalls handling in Close
                  // are skipped.
                  Port.Close();

                  SendDisconnectionNotice(respLine);
                }
            }
          }

          if ( String.IsNullOrEmpty(firstResponseLine) )
            Thread.Sleep(250); // just wait a little bit rather than spinning through the read as fast as possible
        }
      }
    }

    internal override void ProcessIncomingCall()
    {
      // Ring events during an answered call are ignored so the manager is not notified again.
      if ( m_inboundCallInProgress == false )
      {
        Log("Got incoming call");

        Manager.IncomingConnection( this );
      }
    }

    internal override void NotifyConnectionStatusChanged()
    {
      if ( CarrierDetect == true )
      {
        InCommandMode = false;
        base.NotifyConnectionStatusChanged();
      }
      else
      {
        InCommandMode = true;

        // On carrier loss with AcceptCalls set, the port is reopened to listen and no disconnect
        // notice is sent up.
        if ( AcceptCalls == true )
        {
          WaitForCall();
        }
        else
        {       
          base.NotifyConnectionStatusChanged();
        }
      }
    }

    private bool WaitFor(string a_str)
    {
      bool valid = false;
      // After a non-empty read the counter goes back to 3, so a chatty modem can keep this
      // waiting; it ends on a null read (timeout or closed port) or after three reads without a
      // match.
      int counter = 3;

      do
      {
        string[] lines = ReadResponse();

        if ( lines == null )
          break;

        counter = 3; // if we got something - reset the counter.

        //process the lines
        foreach ( string line in lines )
        {
          if ( !String.IsNullOrEmpty(line) )
          {
            Log(line);

            // Prefix match, so "CONNECT 9600" satisfies "CONNECT".
            if ( line.StartsWith( a_str ) )
            {
              valid = true;
            }
          }
        }

        if ( valid == false )
          Thread.Sleep(250); // just wait a little bit rather than spinning through the read as fast as possible

      } while ( valid == false && --counter > 0 );

      return valid;
    }

    private string[] ReadResponse()
    {
      string[] lines = null;

      try
      {
        //could block if nothing is there...blocks for "m_port.ReadTimeout"
        if ( Port != null )
        {
          if ( Port.IsOpen == true )
            lines = Port.ReadLine().Split(new char[] { '\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
          else
            Log("ReadResponse ignored, as port '{0}' is closed.", Port.PortName);
        }
      }
      catch ( TimeoutException tex )
      {
        // Timeouts are expected while waking the modem, so they are not logged then.
        if ( m_wakingUpModem == false )
          Log(tex, "ReadResponse failed.");
      }
      catch ( System.Exception ex )
      {
        Log(ex, "ReadResponse failed.");
      }

      return lines;
    }
    
    private void WriteString(string a_dataString)
    {
      if ( Port != null && Port.IsOpen == true )
      {
        byte[] data = System.Text.Encoding.ASCII.GetBytes( a_dataString );
        // Goes through the retrying Write with no retry count, so a timed-out command is retried
        // after 2 s.
        this.Write( data, 0, data.Length, null );
      }
    }


    public bool Allocated
    {
      get { return m_allocated; }
      set { m_allocated = value; }
    }

    public bool AcceptCalls
    {
      get { return m_acceptCalls; }
      set
      {
        // Only a real change acts: true opens the port to wait, false closes it.
        if ( m_acceptCalls != value )
        {
          m_acceptCalls = value;

          if ( m_acceptCalls == true )
            WaitForCall();
          else
            ClosePort();
        }
      }
    }

    internal void ClosePort()
    {
      if ( AcceptCalls == true )
        m_inboundCallInProgress = false; // It doesn't want to be closed - but they should be closed after the inbound communications are done.
      else
        base.Close();
    }

    internal bool WaitForCall()
    {
      Log("Waiting for call on {0}", m_portName);

      m_inboundCallInProgress = false;
      // The base Open is used on purpose so no wake-up or dial is done.
      return base.Open(); //this will open the port and cause it to just sit and wait for incoming call
    }

    internal bool Answer()
    {
      // called after incoming call.
      Log("Answering call on {0}", m_portName);

      // Set before ATA so the ring events that follow are ignored.
      m_inboundCallInProgress = true;
      WriteString("ATA\r");   //answer

      return WaitFor("CONNECT");  //finish waiting for the CONNECT response after the ATA.
    }

    public static IComponentParameters CreateParameters()
    {
      return new ModemConfigParams();
    }

    /// <summary>
    /// Multi-threaded log method.
    /// </summary>
    /// <param name="fmt"></param>
    /// <param name="args"></param>
    protected override void Log(string fmt, params object[] args)
    {
      StringBuilder logStr = new StringBuilder();

      logStr.Append(m_portName);
      logStr.AppendFormat("(threadId={0}) ", Thread.CurrentThread.ManagedThreadId);
      logStr.Append(m_phoneNumber);
      logStr.Append(": ");

      try
      {
        // A bad format string is ignored so logging never throws; the prefix is still written.
        logStr.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, fmt, args);
      }
      catch { }

      // Messages are cut at 8000 characters.
      if ( logStr.Length > 8000 )
        logStr.Length = 8000;

      string theString = logStr.ToString();

      TLogManager logMgr = TLogManager.UniqueInstance;
      if ( logMgr != null )
        logMgr.WriteToSystemLog(theString);

      Console.WriteLine("ModemInterface: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " - " + theString);
    }

    protected override void Log(Exception e)
    {
      StringBuilder logStr = new StringBuilder();

      logStr.Append(m_portName);
      logStr.Append(" ");
      logStr.Append(m_phoneNumber);
      logStr.Append(": ");
      logStr.Append(e.Message);

      string theString = logStr.ToString();

      TLogManager logMgr = TLogManager.UniqueInstance;
      if ( logMgr != null )
      {
        logMgr.WriteToSystemLog(theString);
        logMgr.WriteToSystemLog(e);
      }

      Console.WriteLine("ModemInterface: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " - " + theString);
    }

  }
}
