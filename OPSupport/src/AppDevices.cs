/*
 * Reads the facility name and the list of devices the controller reports as installed.
 * GetInstalledDevices reads /evox/equipment/installed, whose child values are device object URIs.
 * It queues those URIs on the same AppObjectRead and reads them all in a second request. From each
 * device it takes the name, the deviceUri and the link to fill the scDevicesFound struct, then
 * adds that struct to the ArrayList. Because the struct is a value type, each Add boxes a separate
 * copy. Exceptions are swallowed, and whatever has been collected is returned; an optional
 * BackgroundWorker can cancel after the first read and after each device.
 */
using System;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using System.Collections;
using TOPBase;
using System.ComponentModel;

namespace OPSupport
{
    /// <summary>
    /// This class contains operations to read smart connects
    /// installed on the controller.
    /// </summary>

    public class AppDevices : AppBase
    {
    /// <summary>
        /// A member variable for holding the devices
        /// </summary>
        public struct InstalledSCDevices
        {
            public String linkType;
            public String deviceID;
            public String deviceName;
            public String deviceAddress;
            public String USBAddress;
            /// This contains all the about node implementations
            public IAbout nodeAbout ;
        }

        /// <summary>
        /// A member variable for holding remote read object
        /// </summary>
        private AppObjectRead l_ObjectReader;
        /// <summary>
        /// member variable for holding smart devices
        /// </summary>
        public InstalledSCDevices scDevicesFound;
        
        #region Public methods
    
        /// <summary>
        /// Gets Facility Name on which smart connect device is connected
        /// </summary>
        public String GetConnectedFacilityName()
        {
            // An empty string is returned when the read fails, returns an error value or throws.
            string facilityName = string.Empty;

            try
            {
                TSmartValue facilityNameValue = TControllerInfo.ReadController(this.ServerAddress, "/evox/facility/name/");

                if (facilityNameValue != null && !(facilityNameValue is TSmartError) && facilityNameValue.Error == null)
                    facilityName = facilityNameValue.GetValue().ToString();

            }
            catch (Exception)
            {
            }


            return facilityName;
        }

        /// <summary>
        /// This method reads the installed smart connect devices
        /// from \EVOX\equipment\installed location on the controller.
        /// </summary>
        /// <returns>Arraylist of InstalledSCDevices</returns>
        public ArrayList GetInstalledDevices(BackgroundWorker a_bgWorker = null, DoWorkEventArgs a_DoArgs = null)
        {
            l_ObjectReader = new AppObjectRead();
            ArrayList devList = new ArrayList();
            l_ObjectReader.ServerAddress = ServerAddress;
            try
            {
                String uri = "/evox/equipment/installed";
                l_ObjectReader.AddObject(uri);
                if (l_ObjectReader.Read(null, null) == TStatus.OK)
                {
                    // Callers passing a BackgroundWorker must also pass its DoWorkEventArgs,
                    // because cancellation sets Cancel on it.
                    if (a_bgWorker != null && a_bgWorker.CancellationPending) { a_DoArgs.Cancel = true; return devList; }
                    if (!l_ObjectReader.HasError(uri))
                    {
                        TSmartValue scValue = (TSmartValue)l_ObjectReader.GetObjectSmartValue(uri);
                        // Clear previous data.
                        l_ObjectReader.ClearAllUri();
                        // Add all the devices
                        foreach (TSmartValue listVal in scValue.ConstituantSmartValues.Values)
                        {
                            // Each child value of the installed list is a device object URI, and
                            // each one is queued for the second read.
                            l_ObjectReader.AddObject((listVal.GetValue()).ToString());
                        }
                        // Read the device and populate the values.
                        if (l_ObjectReader.SmartdataCollection.ConstituantSmartValueKeys.Count > 0)
                        {
                            if (l_ObjectReader.Read(null, null) == TStatus.OK)
                            {
                                // Extract the user needed information.
                                foreach (String url in l_ObjectReader.SmartdataCollection.ConstituantSmartValueKeys)
                                {
                                    TSmartValue scDevice = (TSmartValue)l_ObjectReader.GetObjectSmartValue(url);
                                    // Add the extracted values to the member variable.
                                    scDevicesFound.deviceName =
                                        ((TSmartValue)scDevice.ConstituantSmartValues["name"]).GetValue().ToString();

                                    // A device with an empty deviceUri is skipped and is not added
                                    // to the list.
                                    string deviceUri = (((TSmartValue)scDevice.ConstituantSmartValues["deviceUri"]).GetValue()).ToString();
                                    if (!string.IsNullOrEmpty(deviceUri))
                                    {
                                        // "!\d+/" finds a '!' followed by digits and a '/', and a
                                        // second match keeps only the digits: in "abc!12/def" the
                                        // match "!12/" gives deviceID "12".
                                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("!\\d+/");
                                        System.Text.RegularExpressions.Match match = regex.Match(deviceUri);
                                        if (match.Success)
                                        {
                                            string subDeviceID = match.Value;
                                            regex = new System.Text.RegularExpressions.Regex("\\d+"); match = regex.Match(subDeviceID); if (match.Success) { scDevicesFound.deviceID = match.Value; }
                                        }

                                        // Normalizes the device path: "//" becomes "/" and "!"
                                        // becomes "/", so "abc!12/def" becomes "abc/12/def".
                                        if (deviceUri.Contains("//")) { deviceUri = deviceUri.Replace("//", "/"); }
                                        if (deviceUri.Contains("!")) { deviceUri = deviceUri.Replace("!", "/"); }

                                        if (!string.IsNullOrEmpty(l_ObjectReader.ServerAddress) && (!l_ObjectReader.ServerAddress.EndsWith("/")))
                                        { scDevicesFound.deviceAddress = l_ObjectReader.ServerAddress + "/evoproxy" + deviceUri; }

                                        if (!string.IsNullOrEmpty(l_ObjectReader.ServerAddress) && (l_ObjectReader.ServerAddress.EndsWith("/")))
                                        { scDevicesFound.deviceAddress = l_ObjectReader.ServerAddress + "evoproxy" + deviceUri; }

                                        scDevicesFound.USBAddress = scDevicesFound.deviceAddress.Replace(@"http://", "");

                                        string linkType = ((TSmartValue)scDevice.ConstituantSmartValues["link"]).GetValue().ToString();
                                        if (linkType.Contains(@"/")) { linkType = linkType.Replace(@"/", ""); }
                                        scDevicesFound.linkType = linkType;

                                        // Add to the arraylist returned
                                        devList.Add(this.scDevicesFound);
                                        // Cancellation is checked after each device is added, so
                                        // the returned list keeps the devices read so far.
                                        if (a_bgWorker != null && a_bgWorker.CancellationPending) { a_DoArgs.Cancel = true; return devList; }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            return devList;
        }
       
        #endregion
    }
}
