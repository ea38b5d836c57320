/*
 * Callback signature receiving a uint service type and untyped data, returning nothing.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols {

    public delegate void ProcessReceivedDataFunction(uint uiServiceType, object data);
}
