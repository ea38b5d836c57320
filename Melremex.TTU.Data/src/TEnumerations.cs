namespace Melremex.TTU.Data
{
    #region Enumerations

    public enum ChildDeviceType
    {
        Undefined,
        IMC,
        Wireless,
        OperatorDisplay,
        XM70,
        UNKNOWN = Undefined, REFERENCE = IMC, WCI = Wireless
    }

    /// <summary>
    /// The member spelling "Unkown" is part of the public enum, and renaming it breaks every
    /// reference to it.
    /// </summary>
    public enum DataType { Unkown, Integer, Double, Boolean, Reference, Invalid = Unkown, Real = Double, Point = Reference }

    public enum DatalogType { Scheduled, Triggered, SimpleLog = Scheduled, AdvancedLog = Triggered }

    /// <summary>
    /// The order sets the underlying values: Former_V4 = 0 and Version_V4 = 1. Comparisons or
    /// stored values depend on this order.
    /// </summary>
    public enum FirmwareVersion
    {
        /// <summary>
        /// Firmware earlier to EVOX Firmware V4 (ACP5)
        /// </summary>
        Former_V4,

        /// <summary>
        /// EVOX Firmware V4 (ACP5)
        /// </summary>
        Version_V4,

        eFirmwareV3_7 = Former_V4,
        eFirmwareV4 = Version_V4
    }

    /// <summary>
    /// The underlying values are 0 to 2 in declaration order. Insert new versions only at the end.
    /// </summary>
    public enum HardwareVersion
    {
        /// <summary>
        /// Hardware Version V0 (Vstart)
        /// </summary>
        V0,

        /// <summary>
        /// Hardware Version V1 (Acp5 / Eagle)
        /// </summary>
        V1,

        /// <summary>
        /// Hardware Version V2 (Wireless)
        /// </summary>
        V2,

        /// <summary>
        /// Hardware revisions X, Y and Z
        /// </summary>
        Rev_X,
        Rev_Y,
        Rev_Z
    }

    /// <summary>
    /// Chooses whether dimension units are converted for the device's representation or for a
    /// file's representation.
    /// </summary>
    public enum ConvertType { DeviceDimensions, FileDimensions, AbsoluteToDevice = DeviceDimensions }

    #endregion Enumerations

    #region Delegates

    public delegate void ClearDeviceTree();

    public delegate void DeviceDiscoveredHandler(DeviceDiscoveredEventArgs e);

    #endregion Delegates
}
