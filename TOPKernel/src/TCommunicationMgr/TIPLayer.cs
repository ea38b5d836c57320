/*
 * Declares an empty public class with only a default constructor.
 */
using TOPKernel.TCommunicationMgr.TProtocols ;

namespace TOPKernel.TCommunicationMgr
{
    public class TIPLayer
    {
        public TIPLayer()
        {
        }
    }
}
