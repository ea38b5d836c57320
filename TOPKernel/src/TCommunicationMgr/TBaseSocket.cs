using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using TOPBase;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
	/// <summary>
    /// Base class of TSocket and TMultiSocket.
	/// </summary>
	internal abstract class TBaseSocket
	{
		#region Public Member Functions

		/// <summary>
		/// Initialize socket.
		/// </summary>
        /// <param name="localEP">local end point information</param>
        /// <param name="remotePort">remote port of this socket</param>
		/// <param name="protocolType">protocol type</param>
        /// <returns>
        /// <list type="table">
        /// <item>
        /// <description>Success</description>
        /// <description>TOPErrors.ERR_NO_ERROR</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SOCKET_CREATION_FAILED</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_SOCKET_CREATION_FAILED</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_COULD_NOT_BIND_TO_LOCAL_EP</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SET_SOCKET_OPTION_FAIL</description>
        /// </item>
        /// </list>
        /// </returns>
        public abstract TStatus Initialize(IPEndPoint localEP, int remotePort, TProtocolType protocolType);

        /// <summary>
        /// Begin receive
        /// </summary>
        public abstract void Receive();

        /// <summary>
        /// Send UDP message
        /// </summary>
        /// <param name="remoteAddress">Destination EP</param>
        /// <param name="bufSendData">Send buffer</param>
        /// <param name="dataLength">Buffer length</param>
        /// <returns>
        /// <list type="table">
        /// <item>
        /// <description>Success</description>
        /// <description>TOPErrors.ERR_NO_ERROR</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_BAD_ARGUMENT</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_TO_FAILED</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_PARAM_BAD</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_INVALID_SOCKET_HANDLE</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_FAILED</description>
        /// </item>
        /// </list>
        /// </returns>
        public abstract TStatus Send(TAddress remoteAddress, byte[] bufSendData, int dataLength);

        /// <summary>
        /// Send UDP message
        /// </summary>
        /// <param name="remoteAddress">Destination EP</param>
        /// <param name="bufSendData">Send buffer</param>
        /// <param name="offset">Start addrress</param>
        /// <param name="dataLength">Buffer length</param>
        /// <returns>
        /// <list type="table">
        /// <item>
        /// <description>Success</description>
        /// <description>TOPErrors.ERR_NO_ERROR</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_BAD_ARGUMENT</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_TO_FAILED</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_PARAM_BAD</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_INVALID_SOCKET_HANDLE</description>
        /// </item>
        /// <item>
        /// <description>Failed</description>
        /// <description>TOPErrors.ERR_COMMUNICATION_SEND_FAILED</description>
        /// </item>
        /// </list>
        /// </returns>
        public abstract TStatus Send(TAddress remoteAddress, byte[] bufSendData, int offset, int dataLength);
		#endregion Public Member Functions

		#region Public Properties
        /// <summary>
        /// This Socket's Protocol Type
        /// </summary>
        public TProtocolType ProtocolType
        {
            get { return m_tProtocolType; }
            set { m_tProtocolType = value; }
        }

        /// <summary>
        /// This Socket's Remote Port
        /// </summary>
        public int RemotePort
        {
            get { return m_iRemotePort; }
            set { m_iRemotePort = value; }
        }

        /// <summary>
        /// This Socket Object for UDP Communication
        /// </summary>
        public Socket TheSocket
        {
            // The setter is protected, so only derived sockets create or replace the socket.
            // CloseSocket sets it back to null.
            get { return m_socket; }
            protected set { m_socket = value; }
        }

        /// <summary>
        /// This Object is valid or not
        /// </summary>
        public bool Valid
        {
            // Turns false after a successful CloseSocket, because that step clears m_socket.
            get { return m_socket != null; }
        }

        /// <summary>
        /// Enable Broadcast
        /// </summary>
        /// <remarks>
		/// Broadcast support is disabled by default. Applications that need broadcast support set this value to <see langword="true"/>.
		/// </remarks>
        public virtual bool EnableBroadcast
        {
            get
            {
                // Reports false while there is no socket, so callers can read this before
                // Initialize without checking.
                bool retValue = false;
                if (TheSocket != null)
                {
                    retValue = TheSocket.EnableBroadcast;
                }
                return retValue;
            }
            set
            {
                // A value set while there is no socket is dropped, not stored. Set it again after
                // the socket is created.
                if (TheSocket != null)
                {
                    TheSocket.EnableBroadcast = value;
                }
            }
        }

		/// <summary>
		/// Get Receive Buffer
		/// </summary>
        public byte[] ReceiveBuffer()
        {
            return m_bufReceiveBuffer;
        }

		#endregion Public Properties

		#region Protected Methods
		/// <summary>
		/// Allocate New Receive Buffer
		/// </summary>
		protected void NewReceiveBuffer()
		{
			// Reallocates using the current BufferSize, so BufferSize must be set first. Otherwise
			// the buffer has zero length.
			m_bufReceiveBuffer = new byte[BufferSize];
		}		
		#endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Close socket
        /// </summary>
        /// <returns>Status 0 if the socket was closed, otherwise status -1</returns>
        public TStatus CloseSocket()
        {
            // Starts at -1 and becomes 0 only if close succeeds. Any other exception,
            // including a null socket, is logged and returns -1.
            TStatus retValue = TStatus.Error;
			try
			{
				// Shutdown throws if the socket is not connected. That exception is ignored, so
				// Close and clearing the field still run.
				try
				{
					m_socket.Shutdown( SocketShutdown.Both );
				}
				catch( SocketException )
				{
				}
				m_socket.Close();
				m_socket = null;
				retValue = (TStatus)0;
			}
			catch( Exception ex )
			{
				TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog( ex );
			}
            return retValue;
        }

        /// ----------------------------------------------------------------------------------
        /// <summary>
        /// receive call back
        /// </summary>
        /// ----------------------------------------------------------------------------------
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected static void ReceiveCallback( IAsyncResult result )
        {
			if( result != null )
			{
                // AsyncState must be the TBaseSocket passed to BeginReceiveFrom. The re-arm below
                // passes this same object.
                TBaseSocket socket = ( TBaseSocket )result.AsyncState;
                try
                {
                    // Store length of data.
                    int dataLength = 0;

                    // Try to receive from socket.
                    try
                    {
                        // A failed receive is logged only. dataLength stays 0 and the buffer is
                        // still handed on for processing.
                        dataLength = socket.m_socket.EndReceiveFrom(result, ref socket.m_srcEP);
                    }
                    catch (Exception ex)
                    {
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
                    }

                    // Process received data.
                    try
                    {
                        // Both endpoints are cast to IPEndPoint, so they must hold IP addresses.
                        // m_destEP is never set in this class, so it may be null.
                        IPEndPoint srcEP = (IPEndPoint)socket.m_srcEP;
                        IPEndPoint destEP = (IPEndPoint)socket.m_destEP;
                        socket.MediaInterface.ProcessReceivedData(socket.ReceiveBuffer(), dataLength, srcEP, destEP);
                    }
                    catch (Exception ex)
                    {
                        System.Text.StringBuilder sb = new StringBuilder("Remote Host : ");

                        // The source endpoint may still be null if no receive ever completed.
                        if (socket.m_srcEP != null)
                        {
                            sb.Append(socket.m_srcEP.ToString());
                        }

                        // The remote host is logged before the exception so the failing peer can
                        // be identified. Processing errors never stop the receive loop.
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(sb.ToString());
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
                    }

                    // Start waiting to receive again.
                    socket.m_socket.BeginReceiveFrom(socket.ReceiveBuffer(),
                                                     0,
                                                     socket.m_iBufferSize,
                                                     SocketFlags.None,
                                                     ref socket.m_srcEP,
                                                     new AsyncCallback(ReceiveCallback),
                                                     socket);

                }
                catch (Exception ex)
                {
                    // Reached if re-arming fails, for example after CloseSocket has cleared
                    // m_socket. No further receive is then posted.
                    System.Text.StringBuilder sb = new StringBuilder("Remote Host : ");

                    if (socket.m_srcEP != null)
                    {
                        sb.Append(socket.m_srcEP.ToString());
                    }

                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(sb.ToString());
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
                }
			}
        }
        #endregion Private Methods

        #region Public Properties
        /// <summary>
        /// Gets or Sets Media
        /// </summary>
        public TOPKernel.TCommunicationMgr.TProtocols.IIPInterface MediaInterface
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        #endregion Public Properties
        #region Private Fields

        /// <summary>
        /// Remote port.
        /// </summary>
        private Int32 m_iRemotePort;

        /// <summary>
        /// Protocol type.
        /// </summary>
        private TProtocolType m_tProtocolType;

        /// <summary>
        /// Buffer size.
        /// </summary>
        private int m_iBufferSize;

        /// <summary>
        /// Buffer to store receive data.
        /// </summary>
        private byte[] m_bufReceiveBuffer;

        /// <summary>
        /// UDP socket.
        /// </summary>
        private Socket m_socket;

        /// <summary>
        /// Source End Point.
        /// </summary>
        internal EndPoint m_srcEP;

        /// <summary>
        /// Destination End Point.
        /// </summary>
        internal EndPoint m_destEP;

        /// <summary>
        /// IP parent
        /// </summary>
        private TOPKernel.TCommunicationMgr.TProtocols.IIPInterface m_parent;

        /// <summary>
        /// Buffer Size
        /// </summary>
        protected int BufferSize { get { return m_iBufferSize; } set { m_iBufferSize = value; } }
        #endregion Private Fields
    }
}
