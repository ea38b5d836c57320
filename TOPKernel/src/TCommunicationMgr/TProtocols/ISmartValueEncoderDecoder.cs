namespace TOPKernel.TCommunicationMgr.TProtocols {

    using TOPBase;
    using TObjectModel.TObjectMgr;

    /// <summary>
    /// ISmartValueEncoderDecoder defines encoding and decoding of smart values to and from a Pdu.
    /// </summary>
    public interface ISmartValueEncoderDecoder {
        /// <summary>
        /// Decoding may replace the caller's value, which is why it is passed by ref.
        /// </summary>
        TStatus Decode(ref TSmartValue smartValue, IPdu pduInterface);
        /// <summary>
        /// The tagValue overloads expect the value under that context tag rather than untagged.
        /// </summary>
        TStatus Decode(ref TSmartValue smartValue, IPdu pduInterface, ushort tagValue);
        TStatus Encode(TSmartValue smartValue, IPdu pduInterface);
        TStatus Encode(TSmartValue smartValue, IPdu pduInterface, ushort tagValue);
    }

}
