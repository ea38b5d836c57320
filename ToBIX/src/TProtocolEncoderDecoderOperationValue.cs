/*
 * Declares two enums: value outcome states, and batch kinds numbered from Read at zero.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    public enum SpecializeValueStatus
    {
        Error,
        SpecialValue,
        NoOperation
    }
}

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    public enum EncDecBatchType
    {
        Read = 0,
        Write,
        Operation,
        Composite
    }
}
