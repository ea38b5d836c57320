using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// A framework interface that creates an abstraction for a UC 600 device.
    /// </summary>
    public interface IUC600Device : IUCDevice
    {
        /// <summary>
        /// The application security settings of this device.
        /// </summary>
        AppSecurity m_appSecurity { get; }
        ITD7DisplaySettings TD7DisplaySettings { get; }
        IEventLog EventLog { get; }
        string GetIMCCommunicationStatus();
        /// <summary>
        /// The custom reports held on the device.
        /// </summary>
        ICustomReports CustomReports { get; }
    }
}
