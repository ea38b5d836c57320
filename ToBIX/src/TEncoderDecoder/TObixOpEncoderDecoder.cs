/*
 * Relies entirely on inherited encoding and decoding, declaring no members.
 */
using TObjectModel.TObjectMgr;
using TOPBase;
namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixOpEncoderDecoder : TObixEncoderDecoder
    {
      
    }

}
