/*
 * Wraps a UDP socket for datagram exchange. Initialize opens the socket, adjusts its options,
 * binds it to the local endpoint and sets up a 1500-byte receive buffer. It records the local port
 * as the port every send targets. Send writes a datagram to a given address and reports OK only
 * for a complete write. Receive starts one asynchronous read, which TBaseSocket.ReceiveCallback
 * completes.
 */
using System;
using System.Net ;
using System.Net.Sockets ;
using System.Text;

using TOPBase;
using TOPBase.TLogMgr;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    internal class TSocket : TBaseSocket
    {
        const int SIO_UDP_CONNRESET = -1744830452;
        public override TStatus Initialize(IPEndPoint localEP, int remotePort, TProtocolType protocolType)
        {
            TStatus eStatus = TStatus.FAILED;
            ProtocolType = protocolType;

            // m_destEP holds the local endpoint passed in. It is the endpoint the error log below
            // prints.
            m_destEP = localEP;

            try
            {
                if (localEP != null)
                {
                    TheSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                    if ( Valid )
                    {
                        try
                        {
                            // SIO_UDP_CONNRESET with a single zero byte asks the socket not to
                            // report a failed earlier send as a connection reset on later calls.
                            TheSocket.IOControl(SIO_UDP_CONNRESET, new Byte[1], null);
                            TheSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);
                        }
                        catch (SocketException se)
                        {
                            // A failure to set either option is only logged. Binding and buffer
                            // setup continue.
                            TLogManager.UniqueInstance.WriteToSystemLog("SIO_UDP_CONNRESET not supported");
                            StringBuilder infoString = new StringBuilder();
                            if ( m_destEP != null )
                            {
                                infoString.Append("Remote Host : ");
                                infoString.AppendLine(m_destEP.ToString());
                            }
                            infoString.Append("ErrorCode: ");
                            infoString.AppendLine(se.ErrorCode.ToString());
                            if ( string.IsNullOrEmpty(se.Message) == false )
                            {
                                infoString.AppendLine(se.Message);
                            }
                            infoString.Append("NativeErrorCode: ");
                            infoString.AppendLine(se.NativeErrorCode.ToString());

                            infoString.Append("SocketErrorCode: ");
                            infoString.AppendLine(se.SocketErrorCode.ToString());

                            TLogManager.UniqueInstance.WriteToSystemLog(infoString.ToString());
                            TLogManager.UniqueInstance.WriteToSystemLog(se);
                        }
                        
                        TheSocket.Bind(localEP);
                        m_srcEP = new IPEndPoint(IPAddress.Any, 0);
                        // Receive reads up to BufferSize bytes into the buffer from
                        // NewReceiveBuffer, so both are set before any Receive call.
                        BufferSize = 1500;
                        NewReceiveBuffer();
                        // Every send goes to the local port number. For example, a socket bound to
                        // port 5000 sends to remote address port 5000.
                        RemotePort = localEP.Port;
                        eStatus = TStatus.OK;
                    }
                }
                else
                {
                    TLogManager.UniqueInstance.WriteToSystemLog("Local IP Address for opening socket is not specified in Configurable File");
                }
            }
            catch ( Exception e )
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }

            return eStatus;
        }

        public override TStatus Send(TAddress remoteAddress, byte[] bufSendData, int dataLength )
        {
            return Send(remoteAddress, bufSendData, 0, dataLength);
        }


        public override TStatus Send(TAddress remoteAddress, byte[] bufSendData, int offset, int dataLength)
        {
            TStatus eStatus = TStatus.FAILED;
            // Returns FAILED for a null address, a null IP, IPAddress.Any, a short write, or any
            // exception.
            if (remoteAddress != null)
            {
                IPAddress remoteIP = remoteAddress.IPAddress;
                if (remoteIP != null)
                {
                    EndPoint remoteEP = null;
                    try
                    {
                        remoteEP = new IPEndPoint(remoteIP, RemotePort);
                        if (!remoteIP.Equals(IPAddress.Any))
                        {
                            int sendlength = TheSocket.SendTo(bufSendData, offset, dataLength, SocketFlags.None, remoteEP);
                            if (sendlength == dataLength)
                            {
                                eStatus = TStatus.OK;
                            }
                        }
                    }
                    catch (SocketException se)
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog("SocketException occurred while sending. " + se.Message);
                    }
                    catch (Exception e)
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog("SocketException occurred while sending. " + e.Message);
                    }
                }
            }
            return eStatus;
        }

        public override void Receive()
        {
            try
            {
                // Starts one asynchronous read, with this socket as the callback state. Each
                // completed read needs another Receive call, and a failure to start is only
                // logged.
                TheSocket.BeginReceiveFrom(ReceiveBuffer(), 0, BufferSize, SocketFlags.None, ref m_srcEP,
                    new AsyncCallback(TBaseSocket.ReceiveCallback), this);
            }
            catch (Exception e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
        }
    }
}
