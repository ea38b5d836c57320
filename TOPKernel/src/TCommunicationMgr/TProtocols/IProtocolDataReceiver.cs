namespace TOPKernel.TCommunicationMgr.TProtocols {
    using System.Net;
    using TPluginInterface;
    using TOPKernel;

    /// <summary>
    /// IProtocolDataReceiver provides the interface between a protocol and received raw data.
    /// </summary>
    public interface IProtocolDataReceiver {                             
        /// <summary>
        /// Only the first dataLength bytes of dataBuffer hold the packet; the rest may be stale
        /// buffer content.
        /// </summary>
        TPdu ProcessReceivedData(System.Array dataBuffer, int dataLength, IPEndPoint sourceEP, IPEndPoint destinationEP);
        /// <summary>
        /// The data describing the disconnect is untyped, so receivers must check its type before
        /// use.
        /// </summary>
        void InterfaceDisconnected(object disconnectData);
        void InterfaceConnected();
        TOPBase.TProtocolType ProtocolType {
            get;
        }
        
    }
}
