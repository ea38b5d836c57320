/*
 * Carries bytes over a System.IO.Ports.SerialPort. Initialize must run first: it builds the port
 * from configuration parameters and hooks its events, and until then Port is null and Open, Write
 * and Close do nothing. After RegisterReceiver stores the upper layer, incoming data,
 * carrier-detect changes and ring signals reach it through the port's event handlers. While
 * InCommandMode is set, those handlers and Send treat the line as talking to a modem rather than
 * carrying payload, and the virtual hooks let a derived class handle modem replies and calls. The
 * port object itself is the lock that serializes writes, reads, closing and state queries.
 */
using System;
using System.Text;
using System.IO.Ports;
using BrilaLio;
using TOPBase.TLogMgr;
using System.Threading;
using System.Globalization;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  public class SerialInterface : TCommunicationInterface
  {
    /// <summary>
    /// The first five strings are reply lines matched against modem output. The two "NO RESPONSE"
    /// strings are produced locally as disconnect data.
    /// </summary>
    public const String NO_CARRIER = "NO CARRIER";
    public const String BUSY = "BUSY";
    public const String ABORTED = "ABORTED";
    public const String NO_ANSWER = "NO ANSWER";
    public const String V90_NONE = "V90/NONE";
    public const String CL_NO_RESPONSE = "CARRIER LOST: NO RESPONSE";
    public const String CDL_NO_RESPONSE = "CARRIER DETECT: LOW - NO RESPONSE";
    public const String UNKNOWN = "UNKNOWN";

    /// <summary>
    /// Set on the port in Initialize. The 500 ms write value is also reused as the settling pause
    /// in SendConnectionNotice.
    /// </summary>
    private const int NormalReadTimeout = 60000;  //milliseconds
    private const int NormalWriteTimeout = 500;  //milliseconds

    private SerialPort m_port;

    private IProtocolDataReceiver m_receiver;

    /// <summary>
    /// When true, incoming bytes are routed to ProcessModemResponse instead of the receiver, and
    /// Send refuses payload.
    /// </summary>
    private bool m_inCommandMode;


    ///<summary>
    ///
    ///</summary>
    public SerialInterface() :
      base(EMediaType.SERIAL)
    {
    }

    ///<summary>
    /// This constructor is for the ModemInterface so we can report the right media type.
    ///</summary>
    protected SerialInterface(EMediaType a_interfaceType) :
      base(a_interfaceType)
    {
    }

    /// <summary>
    /// Called by protocols stacked upon the interface to receive data. Currently, we dont have this usage,
    /// so following code is not complete.
    /// </summary>
    /// <param name="pdu"></param>
    /// <returns></returns>
    internal override TOPBase.TStatus Receive(TPdu pdu)
    {
      // Always throws. Inbound data is pushed to the registered receiver from Port_DataReceived
      // instead.
      throw new NotSupportedException();
    }

    internal override TOPBase.TStatus Send(TAddress address, TPdu pdu)
    {
      // Sends the PDU's bytes starting at MinIndex for Size bytes through the byte-array overload.
      return this.Send(address, pdu.Buffer(), pdu.MinIndex, pdu.Size);
    }

    internal override TOPBase.TStatus Send(TAddress address, byte[] data, int offset, int count)
    {
      TOPBase.TStatus status = TOPBase.TStatus.InvalidStatus;

      if ( this.InCommandMode == true )
      {
        status = TOPBase.TStatus.STATUS_NO_CONNECTION;
      }
      else
      {
        // A null retry count starts the full retry sequence. Any failed write leaves the status at
        // InvalidStatus.
        if ( this.Write(data, offset, count, null) == true )
          status = TOPBase.TStatus.STATUS_SUCCESS;
      }

      return status;
    }

    /// <summary>
    /// Returns true only if a write completes. On a timeout it waits 2 s and retries with the count
    /// null, then 0, 1, 2, 3, giving five attempts and 8 s of sleep in total. The timeout is logged
    /// only on the last attempt. Other exceptions are logged at once and not retried. A null Port
    /// returns false.
    /// </summary>
    internal bool Write(byte[] data, int offset, int count, int? retryCount)
    {
      bool valid = false;
      bool timedOut = false;

      if ( this.Port != null )
      {
        // Shares the port lock with Close, the DataReceived read and the state getters, so a write
        // never overlaps them.
        lock ( this.Port )
        {
          try
          {
            Port.Write(data, offset, count);
            valid = true;
          }
          catch ( System.TimeoutException tex )
          {
            timedOut = true;

            if ( retryCount >= 3 )
              Log(tex, WriteError(data) );
          }
          catch ( System.Exception ex )
          {
            Log(ex, WriteError(data));
          }
        }


        // The retry runs after the lock is released, so the 2 s sleep does not block readers or
        // Close.
        if ( timedOut == true )
        {
          if ( retryCount == null )
          {
            System.Threading.Thread.Sleep(2000);
            valid = Write(data, offset, count, 0);
          }
          else
            if ( retryCount < 3 )
            {
              System.Threading.Thread.Sleep(2000);
              valid = Write(data, offset, count, retryCount + 1);
            }
        }
      }

      return valid;
    }

    /// <summary>
    /// Dumps at most 20 bytes as hex. For example, 25 bytes gives 20 pairs followed by "...", while
    /// exactly 20 bytes gives no ellipsis.
    /// </summary>
    private static string WriteError(byte[] data)
    {
      StringBuilder strData = new StringBuilder();
      strData.Append("Error writing data to serial port:");

      int loopLimit = (data.Length < 20) ? data.Length : 20;

      for ( int i = 0; i < loopLimit; ++i )
      {
        strData.AppendFormat(" {0:X2}", data[i]);
      }

      if ( data.Length > 20 )
        strData.Append("...");

      return strData.ToString();
    }

    ///<summary>
    ///Initialization routine that accepts an IComponentParameters parameter that is used to configure the protocol ...
    ///</summary>
    public override TOPBase.TStatus Initialize(IComponentParameters configParams)
    {
      // Returns InvalidStatus and leaves Port unchanged when the parameters are null or PortName
      // is null or empty.
      TOPBase.TStatus status = TOPBase.TStatus.InvalidStatus;

      if ( configParams != null )
      {
        String portName = configParams.GetParameter("PortName") as String;

        if ( String.IsNullOrEmpty(portName) == false )
        {
          // Each local default applies only when the parameter returns null: 38400 baud, XOnXOff,
          // 8 data bits, no parity, one stop bit and RTS on.
          int baudRate = 38400;
          Object value = configParams.GetParameter("BaudRate");
          if ( value != null )
            baudRate = Convert.ToInt32(value);

          Handshake handshake = Handshake.XOnXOff;
          value = configParams.GetParameter("Handshake");
          // Handshake, Parity, StopBits and RtsEnabled are unboxed with direct casts, so they must
          // already hold those types. BaudRate and DataBits go through Convert.ToInt32 and also
          // accept other numeric forms.
          if ( value != null )
            handshake = (Handshake)value;

          int dataBits = 8;
          value = configParams.GetParameter("DataBits");
          if ( value != null )
            dataBits = Convert.ToInt32(value);

          Parity parity = Parity.None;
          value = configParams.GetParameter("Parity");
          if ( value != null )
            parity = (Parity)value;

          StopBits stopBits = StopBits.One;
          value = configParams.GetParameter("StopBits");
          if ( value != null )
            stopBits = (StopBits)value;

          bool rtsEnabled = true;
          value = configParams.GetParameter("RtsEnabled");
          if ( value != null )
            rtsEnabled = (bool)value;

          // Each call builds a fresh SerialPort and attaches handlers to it. The previous port, if
          // any, is simply replaced.
          Port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
          Port.Handshake = handshake;
          Port.RtsEnable = rtsEnabled;
          Port.ReadTimeout = NormalReadTimeout;
          Port.WriteTimeout = NormalWriteTimeout;

          // SerialPort raises these events on a secondary thread, so the handlers below run
          // concurrently with callers of Write and Close.
          Port.DataReceived += new SerialDataReceivedEventHandler(Port_DataReceived);
          Port.ErrorReceived += new SerialErrorReceivedEventHandler(Port_ErrorReceived);
          Port.PinChanged += new SerialPinChangedEventHandler(Port_PinChanged);

          status = TOPBase.TStatus.STATUS_SUCCESS;
        }
      }

      return status;
    }

    ///<summary>
    /// Opens a physical connection to a device...
    ///</summary>
    public override bool Open()
    {
      bool opened = false;

      // Returns false before Initialize. It returns true without discarding buffers if the port is
      // already open. Exceptions from Port.Open propagate to the caller.
      if ( Port != null )
      {
        opened = Port.IsOpen;

        if ( opened == false )
        {
          Port.Open();
          // Drops any bytes left in the driver buffers so the session starts empty.
          Port.DiscardOutBuffer();
          Port.DiscardInBuffer();

          opened = Port.IsOpen;
        }
      }

      return opened;
    }

    ///<summary>
    /// Disconnects and closes the physical connection to a device...
    ///</summary>
    public override void Close()
    {
      // Does nothing when the port is absent or already closed.
      if ( Port != null )
      {
        lock ( Port )
        {
          if ( Port.IsOpen == true )
            Port.Close();
        }
      }
    }

    public override int MaxTransmittableLength
    {
      // Always throws; no maximum length is defined for this interface.
      get { throw new NotSupportedException(); }
    }

    internal SerialPort Port
    {
      get { return m_port; }
      // Only Initialize assigns the port.
      private set { m_port = value; }
    }

    private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      if ( this.InCommandMode == true )
      {
        ProcessModemResponse();
      }
      else
      {
        if ( m_receiver != null )
        {
          if ( Port != null )
          {
            lock ( Port )
            {
              if ( Port.IsOpen == true )
              {
                try
                {
                  // Reads only what is buffered at this moment. The count actually read is passed
                  // on, since it may be smaller than the buffer.
                  int totalBytes = Port.BytesToRead;

                  byte[] buf = new byte[totalBytes];

                  int bytesRead = Port.Read(buf, 0, totalBytes);

                  // sending the data to the next handler
                  m_receiver.ProcessReceivedData(buf, bytesRead, null, null);
                }
                catch ( System.Exception ex )
                {
                  Log(ex, "Error reading data");
                }
              }
            }
          }
        }
        else
        {
          // In payload mode with no receiver the bytes are not read and stay in the port's input
          // buffer.
          Log("Data received, but receiver not registered"); // this should never happen    - but just in case.
        }
      }
    }

    internal virtual void ProcessModemResponse()
    {
    }

    internal virtual void ProcessIncomingCall()
    {
    }

    private void Port_PinChanged(object sender, SerialPinChangedEventArgs e)
    {
      // Only carrier-detect and ring changes are acted on; every other pin change is ignored.
      switch ( e.EventType )
      {
        case SerialPinChange.CDChanged:
          NotifyConnectionStatusChanged();
          break;

        case SerialPinChange.Ring:
          ProcessIncomingCall();
          break;
      }
    }

    internal virtual void NotifyConnectionStatusChanged()
    {
      // Carrier present means connected. Carrier lost reports CL_NO_RESPONSE as the disconnect
      // data.
      if ( this.CarrierDetect == true )
      {
        SendConnectionNotice();
      }
      else
      {
        SendDisconnectionNotice(CL_NO_RESPONSE);
      }
    }

    internal void SendConnectionNotice()
    {
      // Blocks the calling event thread for 500 ms before telling the receiver.
      Thread.Sleep(NormalWriteTimeout); // yikes!  this is needed because CD goes up right away on the other side, before it is ready to accept more chars and the modem gets confused

      // RegisterReceiver must have run first: both notices call m_receiver without a null check.
      m_receiver.InterfaceConnected();
    }

    internal void SendDisconnectionNotice(object disconnectData)
    {
      m_receiver.InterfaceDisconnected(disconnectData);
    }

    private void Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
      Log("Comm error received: {0}", e.EventType);
    }

    ///<summary>
    ///Registers the upper protocols with the communication interface...
    ///</summary>
    public override TOPBase.TStatus RegisterReceiver(TAddress address, IProtocolDataReceiver receiver, TAddress lookupaddress)
    {
      // Keeps a single receiver, and a later call replaces it. Both address arguments are ignored.
      m_receiver = receiver;

      return TOPBase.TStatus.STATUS_SUCCESS;
    }

    public static IComponentParameters CreateParameters()
    {
      return new SerialInterfaceConfigParams();
    }

    public override bool IsOpen
    {
      get
      {
        // Any exception from the port is swallowed and reported as false. CarrierDetect below
        // follows the same rule.
        bool isOpen = false;

        if ( Port != null )
        {
          lock ( Port )
          {
            try
            {
              isOpen = Port.IsOpen;
            }
            catch
            {
            }
          }
        }

        return isOpen;
      }
    }

    public bool CarrierDetect
    {
      get
      {
        bool carrierDetected = false;

        if ( Port != null )
        {
          lock ( Port )
          {
            try
            {
              // CDHolding gives the current state of the Carrier Detect line.
              carrierDetected = Port.CDHolding;
            }
            catch
            {
            }
          }
        }

        return carrierDetected;
      }
    }

    internal bool InCommandMode
    {
      get { return m_inCommandMode; }
      set { m_inCommandMode = value; }
    }

    ///<summary>
    ///
    ///</summary>
    protected virtual void Log(String fmt, params object[] args)
    {
      // Uses the invariant culture so numbers format the same on every machine. The message goes
      // to the system log when a log manager exists and always to the console.
      String theString = String.Format(CultureInfo.InvariantCulture, fmt, args);

      TLogManager logMgr = TLogManager.UniqueInstance;
      if ( logMgr != null )
        logMgr.WriteToSystemLog(theString);

      Console.WriteLine("SerialInterface: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " - " + theString);
    }

    protected virtual void Log(Exception e)
    {
      TLogManager logMgr = TLogManager.UniqueInstance;
      if ( logMgr != null )
        logMgr.WriteToSystemLog(e);

      Console.WriteLine("SerialInterface: " + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " - " + e.Message);
    }

    protected virtual void Log(Exception e, String fmt, params object[] args)
    {
      // Produces two entries: the formatted message first, then the exception.
      Log(fmt, args);
      Log(e);
    }
  }
}
