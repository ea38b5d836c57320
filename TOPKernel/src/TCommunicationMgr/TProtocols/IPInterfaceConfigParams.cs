/*
 * Describes the IP interface configuration under the component name "ipInterface". It holds three
 * named parameters, local address, port and subnet mask, each added with an initial value and a
 * type, and exposes the same name array as the parameter list.
 */
using System.Collections.ObjectModel;
using BrilaLio;
using System.Net;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  class IPInterfaceConfigParams : TComponentParameters
  {
    private static string[] ParamNames = { "LocalIPAddress", "UDPPort", "SubnetMask" };

    public override ReadOnlyCollection<string> ParameterNames
    {
      // A new read-only wrapper is built on each read, so callers can list the names but cannot
      // change the static array.
      get { return new ReadOnlyCollection<string>(ParamNames); }
    }

    public IPInterfaceConfigParams()
      : base("ipInterface")
    {
      ParameterBlock ipAddress = new ParameterBlock(ParamNames[0], IPAddress.Any, typeof(IPAddress));
      this.Add(ipAddress.Name,ipAddress);

      ParameterBlock port = new ParameterBlock(ParamNames[1], 47808, typeof(int));
      this.Add(port.Name, port);
    
      ParameterBlock mask = new ParameterBlock(ParamNames[2], IPAddress.Parse("255.255.255.0"), typeof(IPAddress));
      this.Add(mask.Name, mask);
    }
  }
}
