using System;
using Melremex.TTU.Data;

namespace Melremex.TTU.TTUFramework
{
	/// <summary>
	/// Provide data when new device is discovered
	/// </summary>
	public class DiscoveryProgressArgs : EventArgs
	{
		/// <summary>
		/// Gets number of total devices to be discovered
		/// </summary>
		public int TotalDevicesForDiscovery { get; internal set; }

		/// <summary>
		/// Gets number of total devices discovered
		/// </summary>
		public int TotalDevicesDiscovered { get; internal set; }

		/// <summary>
		/// Gets number of missing devices
		/// </summary>
		public int TotalMissingDevices { get; internal set; }

		/// <summary>
		/// Gets current discovered device
		/// </summary>
		public IDevice CurrentDiscoveredDevice { get; internal set; }

		/// <summary>
		/// Gets or sets the value if device type is Melremex
		/// </summary>
		public bool IsMelremexDevice { get; internal set; }
	}
}
