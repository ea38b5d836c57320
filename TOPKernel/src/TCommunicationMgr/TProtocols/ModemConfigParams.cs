/*
 * Describes the modem configuration under the component name "modemInterface". Phone number and
 * port name start as null strings and the pool starts at 0. The constructor is internal, so only
 * this assembly can create the set.
 */
using System.Collections.ObjectModel;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  public class ModemConfigParams : TComponentParameters
  {
    private static string[] ParamNames = { "PhoneNumber", "Pool", "PortName" };

    public override ReadOnlyCollection<string> ParameterNames
    {
      get { return new ReadOnlyCollection<string>(ParamNames); }
    }

    internal ModemConfigParams() :
      base("modemInterface")
    {
      ParameterBlock phoneNumber = new ParameterBlock(ParamNames[0], null, typeof(string));
      this.Add(phoneNumber.Name, phoneNumber);

      ParameterBlock pool = new ParameterBlock(ParamNames[1], 0, typeof(int));
      this.Add(pool.Name, pool);

      ParameterBlock portName = new ParameterBlock(ParamNames[2], null, typeof(string));
      this.Add(portName.Name, portName);
    }
  }
}
