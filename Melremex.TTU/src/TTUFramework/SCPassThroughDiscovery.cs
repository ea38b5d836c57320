using System;
using System.Collections;
using System.ComponentModel;
using OPSupport;
using OPSupport.App;
using OPSupport.App.BACNet;
using Melremex.TTU.Data;
using TOPBase;
using static OPSupport.AppDevices;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Handles discovery of devices through Category SC connection passthrough
    /// </summary>
    internal class SCPassThroughDiscovery : DiscoveryBase
    {
        # region Constants

        // We are using device id and matching first part with the device list
        private const string MELREMEX_DEVICE = "2-E";
        private const string MELREMEX_DEVICE_CHILLER = "2-U";

        # endregion

        # region Constructors
        
        /// <summary>
        /// Prepares an instance of <see cref="SCPassThroughDiscovery"/>
        /// </summary>
        /// <param name="connectedDeviceConnectionInfo">ConnectionInfo of device connected to TU</param>
        internal SCPassThroughDiscovery(IConnectionInfo connectedDeviceConnectionInfo) : base(connectedDeviceConnectionInfo)
        {
        }

        # endregion

        # region Overridden Methods

        /// <summary>
        /// Walks the installed device list and reports each BACnet device whose model name marks it
        /// as Melremex. Counters are adjusted so that discovered plus missing tracks the devices
        /// checked.
        /// </summary>
        protected override void StartDiscover(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            ArrayList list = GetList();
            TotalDevicesForDiscovery = list.Count;

            foreach (InstalledSCDevices installedSCDevice in list)
            {
                // Cancellation is checked before and after each slow network step so a cancel
                // takes effect between reads.
                if (a_BgWorker.CancellationPending) { break; }

                if (installedSCDevice.linkType.ToLower().Equals("bacnet")) // Only BACNet devices are of interest
                {
				    # region Discovery Process

                    string deviceAddress = installedSCDevice.deviceAddress;
                    // Throws if deviceID is not numeric, which ends the whole walk.
                    int deviceID = Convert.ToInt32(installedSCDevice.deviceID);

                    if (IsMelremexDevice(deviceID))
                    {
                        if (a_BgWorker.CancellationPending) { break; }

                        IDevice device = CreateChildDevice(deviceAddress);

                        if (device == null)
                        {
                            TotalMissingDevices++;
                            // A failed or non-Melremex device is removed from the expected total,
                            // so progress can still reach the total.
                            TotalDevicesForDiscovery--;
                        }
                        else
                        {
                            TotalDevicesDiscovered++;
                        }

                        if (a_BgWorker.CancellationPending) { break; }

                        // A null device is still reported so listeners see the missing count
                        // change.
                        a_BgWorker.ReportProgress(-1, device); // There'll be more discovered; set value to -1
                    }
                    else
                    {
                        TotalMissingDevices++;
                        TotalDevicesForDiscovery--;
                    }

                    # endregion
                }

                # region Pause Discovery Process
                // Handles Pausing of process
                // If discovery was paused, wait for the resume flag to set;
                // This code is intentionally kept inside both if conditin and look
                // to be avoided getting queued by multiple continuous checks

                if (this.IsPaused && this.DiscoveryProcess != null)
                {
                    // Blocks until resume sets the handle; Reset rearms it so the next pause
                    // blocks again.
                    DiscoveryProcess.WaitOne();
                    DiscoveryProcess.Reset();
                    if (a_BgWorker.CancellationPending) { break; }
                }

                // Completed handling of Pausing of process
                # endregion
            }


            // a_DoArgs may be null when the method is called directly rather than from the worker.
            if (a_DoArgs != null)
            {
                a_DoArgs.Result = true;
            }
        }
        private ArrayList GetList()
        {
            AppDevices appDevices = new AppDevices();
            appDevices.ServerAddress = ConnectedDeviceConnectionInfo.Address;
            // The device list is requested as UC400 because only UC400 controllers hold child
            // devices.
            appDevices._DeviceType = OPSupport.DeviceType.UC400; // Only UC400 is allowed to have child devices

            return appDevices.GetInstalledDevices(null, null);
        }

        /// <summary>
        /// Checks if device type is Melremex
        /// </summary>
        /// <param name="a_DeviceID">device id</param>
        /// <returns>Is Melremex</returns>
        private bool IsMelremexDevice(int a_DeviceID)
        {
            bool isMelremexDevice = false;

            BACNetReadObject deviceTypeProp = new BACNetReadObject(BACNetObject.BacnetDevice, BACNetProperty.ModelName, a_DeviceID);
            AppBACNetRead appRead = new AppBACNetRead(a_DeviceID);
            appRead.ServerAddress = ConnectedDeviceConnectionInfo.Address;
            appRead.AddReadProperty(deviceTypeProp);

            // Any read failure or property error counts as not Melremex, so the device is tallied
            // as missing.
            if (appRead.Read(null, null) == TStatus.OK && !deviceTypeProp.HasError())
            {
                string modelName = deviceTypeProp.GetValue().ToString();
                
                // Only the model name prefix is compared; the rest of the name is ignored.
                isMelremexDevice = modelName.StartsWith(MELREMEX_DEVICE) || modelName.StartsWith(MELREMEX_DEVICE_CHILLER);
            }

            return isMelremexDevice;
        }
        # endregion

		# region Public methods

        /// <summary>
        /// Finalizes an instance of the <see cref="SCPassThroughDiscovery" /> class.
        /// </summary>
        ~SCPassThroughDiscovery()
        {
            Dispose(false);
        }
		# endregion
	}
}
