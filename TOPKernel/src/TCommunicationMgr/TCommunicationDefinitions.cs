namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Communication definitions.
    /// </summary>
    public class TCommunicationDefinitions
    {
        /// <summary>
        /// Unknown protocol type.
        /// </summary>
        public const int PROTOCOLTYPE_UNKNOWN = 0;
    }
}
