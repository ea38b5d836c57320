/*
 * Declares an empty public class with only a default constructor.
 */
using System.Net.Sockets;

namespace TOPKernel.TCommunicationMgr
{
    public class TRawSocket
    {
        public TRawSocket()
        {
        }
    }
}
