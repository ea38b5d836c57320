namespace TOPKernel.TCommunicationMgr.TProtocols {

    /// <summary>
    /// IProtocolControllerFactory defines the service provider interface for creation of a protocol controller.
    /// </summary>
    public interface IProtocolControllerFactory {
        /// <summary>
        /// Each call should return a controller ready for use; callers hold the only reference.
        /// </summary>
        TProtocolController Create();
    }
}
