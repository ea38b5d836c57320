/*
 * Describes the serial line configuration under the component name "serialInterface". The
 * constructor adds eight named parameters, each with an initial value and a type: 9600 baud,
 * XOnXOff, 8 data bits, no parity, one stop bit, port "COM1", RTS on and DTR off. Typed read-only
 * properties return the current values by name.
 */
using System;
using System.Collections.ObjectModel;
using BrilaLio;
using System.IO.Ports;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  public class SerialInterfaceConfigParams : TComponentParameters
  {
    /// <summary>
    /// Constructor and BaudRate index this array, while the other properties use literal names.
    /// Both must keep matching these entries.
    /// </summary>
    private static string[] ParamNames = { "BaudRate", "Handshake", "DataBits", "Parity", "StopBits", "PortName", "RtsEnabled", "DtrEnabled" };

    public override ReadOnlyCollection<string> ParameterNames
    {
      get { return new ReadOnlyCollection<string>(ParamNames); }
    }

    public Int32 BaudRate
    {
      get { return GetAsInt(ParamNames[0]); }
    }

    public Handshake Handshake
    {
      // The direct cast unboxes whatever GetParameter returns, so a stored value of another type
      // throws InvalidCastException. Parity and StopBits below behave the same way.
      get { return (Handshake)GetParameter("Handshake"); }
    }

    public int DataBits
    {
      get { return GetAsInt("DataBits"); }
    }

    public Parity Parity
    {
      get { return (Parity)GetParameter("Parity"); }
    }

    public StopBits StopBits
    {
      get { return (StopBits)GetParameter("StopBits"); }
    }

    public String PortName
    {
      get { return GetParameter("PortName") as String; }
    }

    public bool RtsEnabled
    {
      get { return GetAsBoolean("RtsEnabled"); }
    }

    public bool DtrEnabled
    {
      get { return GetAsBoolean("DtrEnabled"); }
    }

    public SerialInterfaceConfigParams() :
      base("serialInterface")
    {
      // Setup the contained parameter name object names and default values
      ParameterBlock baudRate = new ParameterBlock(ParamNames[0], (Int32)9600, typeof(Int32));
      this.Add(baudRate.Name, baudRate);

      ParameterBlock handshake = new ParameterBlock(ParamNames[1], Handshake.XOnXOff, typeof( Handshake ));
      this.Add(handshake.Name, handshake);

      ParameterBlock dataBits = new ParameterBlock(ParamNames[2], 8, typeof(int));
      this.Add(dataBits.Name, dataBits);

      ParameterBlock parity = new ParameterBlock(ParamNames[3], Parity.None, typeof(Parity));
      this.Add(parity.Name, parity);

      ParameterBlock stopBits = new ParameterBlock(ParamNames[4], StopBits.One, typeof(StopBits));
      this.Add(stopBits.Name, stopBits);

      ParameterBlock portName = new ParameterBlock(ParamNames[5], "COM1", typeof(String));
      this.Add(portName.Name, portName);

      ParameterBlock rtsEnabled = new ParameterBlock(ParamNames[6], true, typeof(Boolean));
      this.Add(rtsEnabled.Name, rtsEnabled);

      // Stored with the other settings, so callers can read it through DtrEnabled.
      ParameterBlock dtrEnabled = new ParameterBlock(ParamNames[7], false, typeof(Boolean));
      this.Add(dtrEnabled.Name, dtrEnabled);
    }    
  }
}
