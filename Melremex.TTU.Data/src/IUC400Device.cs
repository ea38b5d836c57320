using Melremex.TTU.TTUFramework;
using Melremex.TTU.TTUFramework.PointDevice;
using TOPBase;

namespace Melremex.TTU.Data
{

    /// <summary>
    /// A frame work interface that creates an abstraction for a UC 400 device.
    /// </summary>
    public interface IUC400Device : IUCDevice
    {
        /// <summary>
        /// Returns the IMC communication status as text.
        /// </summary>
        string GetIMCCommunicationStatus();
        /// <summary>
        /// Measured airflow limits that are stored on the device.
        /// </summary>
        double MeasuredMaximumAirFlow { get; set; }
        double MeasuredMinimumAirFlow { get; set; }
        FirmwareVersion FirmwareVersion { get; set; }
        HardwareVersion HardwareVersion { get; }
        UC400ProductType UC400ProductType { get; }
        IFileConfig FileConfig { get;}
        /// <summary>
        /// Marks the configuration as cleared.
        /// </summary>
        void MarkConfigurationCleared();

    }
}
