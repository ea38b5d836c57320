/*
 * Takes received bytes, the count of valid bytes in the buffer, and the source and destination IP
 * endpoints.
 */
using System.Net;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    internal interface IIPInterface
    {
        void ProcessReceivedData(byte[] dataBuffer, int dataLength, IPEndPoint sourceEP, IPEndPoint destinationEP);
    }
}
