using System.ComponentModel;
using OPSupport;
using Melremex.TTU.Data;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Handles discovery of devices through Single Link Access
    /// </summary>
    internal class SingleLinkAccessDiscovery : DiscoveryBase
    {
        # region Constructors
        
        /// <summary>
        /// Prepares an instance of <see cref="SingleLinkAccessDiscovery"/>
        /// </summary>
        /// <param name="connectedDeviceConnectionInfo">ConnectionInfo of device connected to TU</param>
        internal SingleLinkAccessDiscovery(IConnectionInfo connectedDeviceConnectionInfo)
            : base(connectedDeviceConnectionInfo)
        {
        }

        # endregion

        # region Public Methods

        /// <summary>
        /// Does nothing, so discovery in this mode finishes at once with no devices reported.
        /// </summary>
        protected override void StartDiscover(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
        }

        # endregion

        # region Public methos

        /// <summary>
        /// Finalizes an instance of the <see cref="SingleLinkAccessDiscovery" /> class.
        /// </summary>
        ~SingleLinkAccessDiscovery()
        {
            // Called with false because a finalizer must not touch other managed objects.
            Dispose(false);
        }

        # endregion

    }
}
