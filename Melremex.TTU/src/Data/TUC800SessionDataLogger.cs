namespace Melremex.TTU.Data
{
    /// <summary>
    /// Session data logger of the UC800: logs like the point devices' logger, into the UC800
    /// folder its device type names.
    /// </summary>
    internal class TUC800SessionDataLogger : TPointDeviceSessionDataLogger
    {
        public TUC800SessionDataLogger(TTUFramework.TDevice parentDevice) : base(parentDevice)
        {
        }
    }
}
