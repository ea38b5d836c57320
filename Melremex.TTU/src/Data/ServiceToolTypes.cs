namespace Melremex.TTU.Data
{
    /// <summary>
    /// The "type" of a hardware universal input that is a binary contact.
    /// </summary>
    internal enum ReadWriteServiceToolType
    {
        Boolean = (int)TUniversalHwInputType.Binary_Input
    }

    /// <summary>
    /// The "serviceToolType" of an expansion module input that is a binary (relay) contact.
    /// </summary>
    internal enum IMC_ServiceToolType
    {
        RELAY = (int)TUC600TUniversalHwType.Binary_Input
    }
}
