namespace Functions.Utilities
{
    /// <summary>
    /// Device whose firmware .mod files Utilities_Files.GetLatestFirmwareFile looks up. eNone is the
    /// default value and has no firmware folder.
    /// </summary>
    public enum FirmwareTargetType
    {
        eNone,
        BCI_C,
        eBCIC = BCI_C,
        BCI_I,
        eBCIE = BCI_I,
        BCI_R,
        eBCIR = BCI_R,
        UC400,
        UC600,
        SC,
        TD7,
        TD12,
        WCI,
        WTU,
        XM30,
        XM32,
        XM70
    }
}
