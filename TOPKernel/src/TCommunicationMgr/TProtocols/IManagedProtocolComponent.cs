/*
 * Gives a protocol component a settable reference to its communication manager.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols
{
    public interface IManagedProtocolComponent
    {
        TCommunicationManager Manager { get; set; }
    }
}
