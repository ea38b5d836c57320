namespace Melremex.TTU.Data
{
    /// <summary>
    /// BACnet reliability of a point; a point put out of service is written as having no fault.
    /// </summary>
    internal enum TReliability
    {
        NoFaultDetected = 0
    }
}
