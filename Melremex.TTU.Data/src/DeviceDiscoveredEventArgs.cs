using System;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Extends the event args to pass a DiscoveredDevice to the DeviceDiscovered event.
    /// </summary>
    public class DeviceDiscoveredEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the discovered device associated with the event
        /// </summary>
        public IDiscoveredDevice DiscoveredDevice { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceDiscoveredEventArgs(IDiscoveredDevice a_DiscoveredDevice)
        {
            // The device is stored as it is given, and nothing here checks it for null.
            DiscoveredDevice = a_DiscoveredDevice;
        }
    }

    /// <summary>
    /// This exception adds nothing to Exception. It exists so that callers can catch discovery
    /// failures apart from other errors.
    /// </summary>
    public class DiscoveryException : Exception
    {
        public DiscoveryException() : base()
        {

        }

        public DiscoveryException(string a_message)
            : base(a_message)
        {

        }

        /// <summary>
        /// Pass the original exception here so that its stack trace is kept as the inner exception.
        /// </summary>
        public DiscoveryException(string a_message, Exception a_innerException)
            : base(a_message, a_innerException)
        {

        }
    }
}
