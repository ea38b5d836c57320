/*
 * Implements the IP medium on top of a UDP socket wrapper. Initialize builds the local endpoint
 * from LocalIPAddress and UDPPort, creates a broadcast-enabled socket that starts receiving
 * immediately, and derives the subnet broadcast address. Incoming datagrams arrive in
 * ProcessReceivedData, which picks a protocol receiver by the sender's IP address, lets that
 * receiver build a PDU, and passes the PDU to the communication manager. A receiver registered for
 * IPAddress.Any serves as the fallback. RegisterReceiver fills the address-to-receiver map and
 * UnregisterReceiver empties it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TOPBase;
using TOPBase.TLogMgr;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
	public class TIPInterface : TCommunicationInterface, IIPInterface
	{
		private TBaseSocket m_socket;

		/// <summary>
		/// Maps a remote IP address to the protocol receiver that parses its datagrams, with
		/// IPAddress.Any as the catch-all entry. The map is recreated by every Initialize, so
		/// earlier registrations are lost.
		/// </summary>
		private Dictionary<IPAddress, IProtocolDataReceiver> m_pAddressToProtocolMap;

        /// <summary>
        /// Passed to the base constructor, so every instance reports IP as its media type.
        /// </summary>
        internal static EMediaType InterfaceType = EMediaType.IP;

        IPEndPoint m_endpoint;
        public TIPInterface()
            : base(InterfaceType)
		{
		}

        public override TStatus Initialize(IComponentParameters configParams)
        {
            // The map is created before the socket, so a datagram that arrives as soon as the
            // socket starts receiving finds it.
            m_pAddressToProtocolMap = new Dictionary<IPAddress, IProtocolDataReceiver>();
            return CreateEndPointAndSocket(configParams);
        }

        public TStatus CreateEndPointAndSocket(IComponentParameters configParams)
        {
            // Create our local endpoint
            m_endpoint = EndPointFromParams(configParams);
            Socket = CreateSocket(m_endpoint);
            Socket.ProtocolType = TProtocolType.ASYNCHRONOUS;
            Address = new TAddress();
            Address.Set(m_endpoint.Address, m_endpoint.Port);

            // Also create our global broadcast address rep     
            IPAddress subnet = configParams.GetParameter("SubnetMask") as IPAddress;

            byte[] tempAddr = m_endpoint.Address.GetAddressBytes();
            byte[] tempMask = subnet.GetAddressBytes();

            for( int i = 0; i < tempMask.Length; ++i )
                tempAddr[i] = (byte)((tempMask[i] ^ 0xFF) | tempAddr[i]);

            m_broadcast = new IPEndPoint(new IPAddress(tempAddr), m_endpoint.Port); 
            
            return TStatus.OK;
        }
   
        static IPEndPoint EndPointFromParams(IComponentParameters configParams)
        {
            IPEndPoint ep = new IPEndPoint(configParams.GetParameter("LocalIPAddress") as IPAddress,
                                           configParams.GetAsInt("UDPPort"));
            return ep;
        }

        internal override TStatus Receive(TPdu pdu)
        {
            // IP traffic does not enter through Receive, which always returns FAIL; received data
            // comes in through ProcessReceivedData instead.
            return TStatus.FAIL;
        }

        internal override TStatus Send(TAddress address, TPdu pdu)
        {
            // Sends the PDU's occupied bytes, Size bytes starting at MinIndex, through the same
            // socket.
            return m_socket.Send(address, pdu.Buffer(), pdu.MinIndex, pdu.Size);
        }

		internal override TStatus Send(TAddress address, Byte[] data, Int32 offset, Int32 count)
		{
			return m_socket.Send(address, data, offset, count);
		}

		public override bool Open()
		{
			// Open does not open anything; it only reports whether the socket created during
			// Initialize is bound.
			return Socket.TheSocket.IsBound;
		}

		public override void Close()
		{
			Socket.CloseSocket();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override TStatus RegisterReceiver(TAddress address, IProtocolDataReceiver receiver, TAddress lookupaddress)
		{
            TStatus status = TStatus.OK;
			try
			{
                // A null address leaves the map untouched and still reports OK.
                if (address != null)
                {
                    // When no receiver is given, the one already registered for lookupaddress is
                    // reused, which lets a second address share an existing receiver. If none is
                    // found, receiver stays null, the ProtocolType access below throws, and the
                    // catch returns FAIL.
                    if (receiver == null)
                    {
                        if (lookupaddress == null)
                            throw new ArgumentNullException();
                            
                        m_pAddressToProtocolMap.TryGetValue(lookupaddress.IPAddress, out receiver);
                    }

                    // The first receiver binds this interface's protocol type, and later receivers
                    // must match it or the call returns FAIL without registering. The indexer
                    // replaces any existing entry for the same address.
                    if (ProtocolType == TProtocolType.NONE)
                    {
                        ProtocolType = receiver.ProtocolType;
                    }

                    if (ProtocolType == receiver.ProtocolType)
                    {
                        if (address != null)
                            lock (m_pAddressToProtocolMap)
                                m_pAddressToProtocolMap[address.IPAddress] = receiver;
                        else
                            return TStatus.FAIL;
                    }
                    else
                    {
                        status = TStatus.FAIL;
                    }
                }
			}
			catch(System.Exception e)
			{
                TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TStatus.FAIL;
			}
            return status;
		}

        public virtual TStatus UnregisterReceiver(TAddress address, IProtocolDataReceiver receiver)
		{
            TStatus status = TStatus.OK;
			try
			{
                if (receiver != null)
                {
    				// A null receiver does nothing and returns OK, and a receiver of another
    				// protocol type returns FAIL.
    				if (ProtocolType == receiver.ProtocolType)
    				{
                        if (address != null)
                        {
                            lock (m_pAddressToProtocolMap)
                                m_pAddressToProtocolMap.Remove(address.IPAddress);
                        }
                        else
                        {
                            // Keys are collected first and removed afterwards, because removing
                            // from a Dictionary while enumerating it throws
                            // InvalidOperationException. Example: a receiver R mapped at addresses
                            // A and B is collected as [A, B], then both entries are removed.
                            IList<IPAddress> addrs = new List<IPAddress>(m_pAddressToProtocolMap.Count);
                            try
                            {
                                lock (m_pAddressToProtocolMap)
                                {
                                    IEnumerator<KeyValuePair<IPAddress, IProtocolDataReceiver>> enumerator = m_pAddressToProtocolMap.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        if (enumerator.Current.Value.Equals(receiver))
                                            addrs.Add(enumerator.Current.Key);
                                    }
                                }
                            }
                            catch(System.Exception) { }
                            
                            lock (m_pAddressToProtocolMap)
                            for (int i = 0; i < addrs.Count; ++i)
                                m_pAddressToProtocolMap.Remove(addrs[i]);
                        }
    				}
    				else
    				{
    					status = TStatus.FAIL;
    				}
                }
			}
			catch(System.Exception e)
			{
                TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TStatus.FAIL;
			}
            return status;
		}

        public override int MaxTransmittableLength
        {
            get { return 1500; }
        }

        public System.Net.IPEndPoint LocalEndpoint
        {
            get { return m_endpoint;  } 
        }

        IPEndPoint m_broadcast;
        public System.Net.IPEndPoint BroadcastAddress
        {
            get { return m_broadcast; }
        }

        internal TBaseSocket Socket
        {
            get { return m_socket; }
            set { m_socket = value; }
        }

        internal static Int32 InterfaceIdFromParams(IComponentParameters configParams)
        {
            // Returns the UDP port as the interface id, so the interface manager caches one IP
            // interface per port; null parameters give 0. TCommunicationInterfaceManager calls
            // this method by reflection.
            Int32 iParam = 0;// UDPPort
            if (configParams != null)
            {
                iParam = configParams.GetAsInt("UDPPort");
            }
            return iParam;
        }

        private TBaseSocket CreateSocket(IPEndPoint endPoint)
        {
            TSocket socket = new TSocket();

            try
            {
                // The socket is returned even if its Initialize fails. Only a successful
                // initialization links the socket back to this interface, enables broadcast and
                // starts receiving.
                if (socket.Initialize(endPoint, endPoint.Port, TProtocolType.NONE) == TStatus.OK)
                {
                    socket.MediaInterface = this;
                    socket.EnableBroadcast = true;
                    socket.Receive();
                }
            }
            catch (Exception e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            return socket;
        }
        
        public void ProcessReceivedData(Byte[] dataBuffer, Int32 dataLength, IPEndPoint sourceEP, IPEndPoint destinationEP)
        {
            try
            {
                if (sourceEP != null)
                {
                    IProtocolDataReceiver receiver = null;

                    // The lock covers only the lookup, and the receiver parses the datagram
                    // outside it. The exact source address is tried first, then IPAddress.Any; a
                    // datagram with no matching receiver, or one whose receiver returns a null
                    // PDU, is dropped.
                    lock (m_pAddressToProtocolMap)
                    if (!m_pAddressToProtocolMap.TryGetValue(sourceEP.Address, out receiver))
                    {
                        m_pAddressToProtocolMap.TryGetValue(IPAddress.Any, out receiver);
                    }

                    if (receiver != null)
                    {
                        TPdu pPdu = receiver.ProcessReceivedData(dataBuffer, dataLength, sourceEP, destinationEP);
                        if (pPdu != null)
                        {
                            Manager.ProcessIncomingData(pPdu);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
        }

        public static IComponentParameters CreateParameters()
        {
            return new IPInterfaceConfigParams();
        }
        
        public override bool IsOpen
        {
            // Unlike Open, this property checks the socket for null first.
            get { return Socket != null  && Socket.TheSocket.IsBound; }
        }
	}
}
