/*
 * Sends one UDP datagram over loopback to a TIPInterface and checks that the registered receiver
 * gets the same bytes and the sender's address. It also checks the CRC helpers against two fixed
 * frames. The interface is closed in a finally block, so its socket is released even when an
 * assertion fails.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TOPBase;
using TOPKernel.TCommunicationMgr.TProtocols;
using Xunit;

namespace TTU.Tests
{
    public class TOPKernelTests
    {
        /// <summary>
        /// Copies only the first dataLength bytes of the buffer, since the array passed in may be
        /// longer. It then sets the event the test thread waits on.
        /// </summary>
        class Receiver : IProtocolDataReceiver
        {
            public readonly ManualResetEvent Got = new ManualResetEvent(false);
            public byte[] Data;
            public IPEndPoint Source;

            public TPdu ProcessReceivedData(Array dataBuffer, int dataLength, IPEndPoint sourceEP, IPEndPoint destinationEP)
            {
                Data = new byte[dataLength];
                Array.Copy(dataBuffer, Data, dataLength);
                Source = sourceEP;
                Got.Set();
                return null;
            }
            public void InterfaceDisconnected(object disconnectData) { }
            public void InterfaceConnected() { }
            public TProtocolType ProtocolType { get { return TProtocolType.BACnet; } }
        }

        static int FreeUdpPort()
        {
            // Binding to port 0 lets the operating system choose an unused port, which is read
            // back before the probe socket is disposed.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        [Fact]
        public void DatagramOnLoopbackIsReceivedThroughTheInterface()
        {
            int port = FreeUdpPort();
            var parameters = TIPInterface.CreateParameters();
            parameters.SetParameter("LocalIPAddress", IPAddress.Loopback);
            parameters.SetParameter("UDPPort", port);
            var ip = new TIPInterface();
            Assert.Equal(TStatus.OK, ip.Initialize(parameters));
            try
            {
                Assert.True(ip.IsOpen);
                var receiver = new Receiver();
                var from = new TAddress();
                from.Set(IPAddress.Loopback, 0);
                // The receiver is registered for loopback with port 0, and the datagram comes from
                // an ephemeral sender port.
                Assert.Equal(TStatus.OK, ip.RegisterReceiver(from, receiver, null));

                byte[] sent = { 0x81, 0x0A, 0x00, 0x08, 0x01, 0x00, 0x10, 0x08 };
                using (var sender = new UdpClient())
                    sender.Send(sent, sent.Length, new IPEndPoint(IPAddress.Loopback, port));

                // Waits at most 5000 ms, so a datagram that never arrives fails the test instead
                // of hanging it.
                Assert.True(receiver.Got.WaitOne(5000));
                Assert.Equal(sent, receiver.Data);
                Assert.Equal(IPAddress.Loopback, receiver.Source.Address);
            }
            finally
            {
                ip.Close();
            }
        }

        [Fact]
        public void CrcOfTheStandardsExampleFrames()
        {
            // Header CRC of a token frame 00 10 05 00 00 and data CRC of 01 22 30, both started
            // from all ones and sent as the ones' complement.
            byte crc8 = 0xFF;
            // Each byte is folded into the running value, and the result feeds the next call.
            foreach (byte b in new byte[] { 0x00, 0x10, 0x05, 0x00, 0x00 })
                crc8 = CRC.Compute08(b, crc8);
            Assert.Equal(0x8C, (byte)~crc8);

            int crc16 = 0xFFFF;
            foreach (byte b in new byte[] { 0x01, 0x22, 0x30 })
                crc16 = CRC.Compute16(b, crc16);
            // ~ on an int also flips the upper 16 bits, so & 0xFFFF keeps only the 16-bit CRC
            // before comparing.
            Assert.Equal(0xBD10, ~crc16 & 0xFFFF);
        }
    }
}
