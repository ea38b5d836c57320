/*
 * Feed elements use the base decoder and encoder unchanged.
 */
using TObjectModel;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    class TObixFeedEncoderDecoder : TObixEncoderDecoder
    {
    }
}
