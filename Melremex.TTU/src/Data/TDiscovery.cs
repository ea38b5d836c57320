/*
 * Scans the addresses behind a parent controller for devices and collects what it finds. Start
 * stores the BackgroundWorker and its DoWork arguments, creates an empty result list, reports zero
 * progress and runs Discover, then always calls Finish. Discover probes either each address in the
 * parent's wireless device list or each MS/TP address in the rotary range, through the parent's
 * proxy path. For each device that answers, read builds a DiscoveredDevice, fills in its type,
 * name, id and URI with GetDiscoveredDeviceInfo, stores it and raises DeviceDiscovered. The cancel
 * flag is set by Stop or by a pending worker cancellation, and it is checked after each device.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.ComponentModel;
    using OPSupport;
    using OPSupport.App;
    using TObjectModel.TObjectMgr;
    using TOPBase;

    internal class TDiscovery : IDiscovery
    {
        /// <summary>
        /// Inclusive range of MS/TP addresses to probe. The defaults 0 to 127 give 128 addresses.
        /// </summary>
        protected int rotaryStartID = 0;
        protected int rotaryEndID = 127;
        protected int timeout = 12000;

        /// <summary>
        /// Address that Discover skips. At -1 no address in the range is skipped.
        /// </summary>
        protected int currentDeviceRotary = -1;
        protected bool cancelDiscovery = false;
        protected BackgroundWorker m_BgWorker = null;
        protected DoWorkEventArgs m_DoArgs = null;
        protected IDevice m_parentDevice;

        public IList<IDiscoveredDevice> DiscoveredDevices { get; private set; }
        
        public event DeviceDiscoveredHandler DeviceDiscovered;
        public event ClearDeviceTree ClearTree;

        /// <summary>
        /// Network number placed before the hex address in each wired proxy path.
        /// </summary>
        protected int LinkNumber = 0;
        protected bool m_WirelessOnly;
        /// <summary>
        /// Set to 10 here. WriteMaxInfoFrames writes only when this value is negative, so with 10
        /// nothing is written.
        /// </summary>
        protected int m_maxFrames = 0;

        public TDiscovery(IDevice a_ParentDevice)
        {
            if (a_ParentDevice == null)
            {
                throw new ArgumentNullException("a_ParentDevice");
            }

            m_parentDevice = a_ParentDevice;
            m_maxFrames = 10;
        }

        /// <summary>
        /// Reads and writes the same flag as m_WirelessOnly. In wireless discovery it chooses
        /// whether every listed device is read or only those whose rotary setting falls in range.
        /// </summary>
        public bool IsRetrieveAllEnabled
        {
            get { return m_WirelessOnly; }
            set { m_WirelessOnly = value; }
        }

        /// <summary>
        /// Sets the rotary range before delegating, so later Start calls without a range reuse
        /// these bounds.
        /// </summary>
        public virtual void Start(int a_StartID, int a_EndID, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            this.rotaryStartID = a_StartID;
            this.rotaryEndID = a_EndID;
            this.Start(a_BgWorker, a_DoArgs);
        }

        /// <summary>
        /// Exceptions from Prepare or Discover are caught and not rethrown. Finish still runs, so
        /// the worker references and the cancel flag are reset on every exit.
        /// </summary>
        public virtual void Start(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            m_BgWorker = a_BgWorker;
            m_DoArgs = a_DoArgs;

            try
            {
                // Each run gets a new list, so devices found by an earlier run are not kept.
                DiscoveredDevices = new List<IDiscoveredDevice>();

                this.Prepare();
                
                this.Discover();          
            }
            catch (Exception)
            {
                // no op
            }
            finally
            {
                Finish();
            }
        }

        /// <summary>
        /// Only raises the flag. Discovery stops at the next cancellation check, which comes after
        /// the current device's read returns.
        /// </summary>
        public virtual void Stop()
        {            
            this.cancelDiscovery = true;
            this.SetProgress("Stopping the discovery", 0);            
        }
        
        /// <summary>
        /// Brings the flag and the worker into line. A cancellation requested on the worker sets
        /// the flag, and a flag set by Stop asks the worker to cancel.
        /// </summary>
        private void CancelDiscovery()
        {
            if (this.cancelDiscovery || (this.m_BgWorker != null && this.m_BgWorker.CancellationPending))
            {
                if (this.m_BgWorker != null)
                {
                    this.m_BgWorker.CancelAsync();
                }
                this.cancelDiscovery = true;
            }
        }

        private void discoverWireless()
        {
            float prog = 0F;           
            List<string> devList = null;

            devList = m_parentDevice.WCIInfo.DeviceList;
            string tu = string.Empty;
            string uri1 = string.Empty;
            int tot = devList.Count;
            // Each device adds an equal share of 100. With 4 devices that is 25 each, and the
            // fourth would reach 100, but the cap below holds it at 99 until Finish reports 100.
            float divisor = 100F / tot;
            int rotary = 0;

            // In the read-all case the rotary setting is not looked up, so every device is passed
            // rotary 0.
            if (IsRetrieveAllEnabled == true)
            {
                foreach (string devAddress in devList)
                {
                    tu = "/evoproxy/bacnet/" + devAddress + "/";
                    uri1 = tu + "evox/";
                    read(uri1, tu, rotary);
                    prog = prog + divisor;
                    int progi = (int)(prog + .5F);
                    SetProgress(string.Format("Scanning Wireless Mesh", 0), progi > 99 ? 99 : progi);

                    CancelDiscovery();
                    // stop if the discovery has been cancelled
                    if (this.cancelDiscovery == true)
                    {
                        return;
                    }
                }
            }
            else
            {
                foreach (string devAddress in devList)
                {
                    tu = "/evoproxy/bacnet/" + devAddress + "/";
                    uri1 = tu + "evox/";
                    // Reads the device's about object only to get its rotary setting, which
                    // decides whether the device lies inside the requested range.
                    TSmartValue sv = m_parentDevice.ReadSingleURI(uri1 + "about");
                    if (sv != null)
                    {
                        rotary = Convert.ToInt32(sv.ConstituantSmartValues["rotarySetting"].GetValue());
                    }
                    // Devices outside the range are neither read nor counted in progress, so
                    // progress can end below 99 here.
                    if (rotary >= rotaryStartID && rotary <= rotaryEndID)
                    {
                        read(uri1, tu, rotary);
                        prog = prog + divisor;
                        int progi = (int)(prog + .5F);
                        SetProgress(string.Format("Scanning Wireless Mesh", 0), progi > 99 ? 99 : progi);
                    }

                    CancelDiscovery();
                    // stop if the discovery has been cancelled
                    if (this.cancelDiscovery == true)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a device record only if the lobby at the parent address plus the proxy path can
        /// be read. When no lobby is returned, nothing is added and no event is raised.
        /// </summary>
        public void read(string a_ProxLobbyUri, string absoluteUri, int rotary)
        {
            TObixLobby discoveredLobby = null;
            discoveredLobby = TLobby.ReadLobby(string.Format("{0}{1}", m_parentDevice.ConnectionInfo.Address, absoluteUri));
            if (discoveredLobby != null)
            {
                DiscoveredDevice discoveredDevice = new DiscoveredDevice();
                discoveredDevice.Lobby = discoveredLobby;
                discoveredDevice.RotarySetting = rotary;

                GetDiscoveredDeviceInfo(discoveredDevice, absoluteUri);
                
                // for just revealing wireless nodes, we will see duplicates if some devices are registered as 
                // wireless and some as wired.  If a duplicate is detected, omit from list
                if (DiscoveredDevices.Contains(discoveredDevice) == false)
                {
                    DiscoveredDevices.Add(discoveredDevice);
                }                

                // Raise the event
                this.RaiseEvent(discoveredDevice);
            }
        }

        protected void Discover()
        {
            // Divides progress evenly over the range. For 0 to 127 each address adds 0.78125, so
            // after the first address the rounded value is 1.
            float increment = 100F / ( rotaryEndID - rotaryStartID + 1 );
            float prog = 0F;
            string uri1 = string.Empty;
            //// write the max info frames if the parent is a UC400 or UC600
            if (m_parentDevice.DeviceType == DeviceType.UC400_MSTP || m_parentDevice.DeviceType == DeviceType.UC600_MSTP)
            {
                this.WriteMaxInfoFrames("");
            }
            IUCDevice ucdev = m_parentDevice as IUCDevice;
            // When the parent's wireless link is up, only the wireless list is scanned and the
            // wired address loop is skipped.
            if (ucdev != null && ucdev.IsWCICommUp == true)
            {
                this.discoverWireless();
                m_WirelessOnly = false;  // this enables only going into loop one time.  nothing after discoverWireless should even be potentially effected
            }
            else
            {
                for (int rotary = rotaryStartID; rotary <= rotaryEndID; rotary++)
                {
                    if (rotary != currentDeviceRotary)
                    {
                        string tu = string.Empty;
                        int irotary = rotary;
                        // Builds the proxy path from the network number and a two-digit hex
                        // address. For LinkNumber 0 and rotary 10 it gives
                        // "/evoproxy/bacnet/0.0A/".
                        tu = string.Format("/evoproxy/bacnet/{0}.{1:X2}/", LinkNumber, rotary);
                        uri1 = tu + "evox/";
                        prog = prog + increment;
                        int progi = (int)(prog + .5F);
                        SetProgress(string.Format("Checking for device {0}", rotary), progi > 99 ? 99 : progi);

                        read(uri1, tu, irotary);

                        // The same check as CancelDiscovery. Here it also ends the loop, so no
                        // further addresses are probed once cancellation is seen.
                        if (this.cancelDiscovery || (this.m_BgWorker != null && this.m_BgWorker.CancellationPending))
                        {
                            if (this.m_BgWorker != null)
                            {
                                this.m_BgWorker.CancelAsync();
                            }
                            this.cancelDiscovery = true;
                            break;
                        }
                    }
                }
            }

            // Gives the worker's DoWork result, so whoever handles completion can tell a cancelled
            // run from a finished one.
            if (m_DoArgs != null)
            {
                m_DoArgs.Result = this.cancelDiscovery ? "Cancelled" : "Completed";
            }
        }

        protected void RaiseEvent(IDiscoveredDevice a_DiscoveredDevice)
        {
            if (this.DeviceDiscovered != null)
            {
                DeviceDiscoveredEventArgs ddea = new DeviceDiscoveredEventArgs(a_DiscoveredDevice);
                this.DeviceDiscovered(ddea);
            }            
        }

        public void DoClearTree()
        {
            if (this.ClearTree != null)
            {
                this.ClearTree();
            }
        }

        /// <summary>
        /// Reads the device's about object to find its product type. UC800 devices keep their proxy
        /// URI and get their id from ICSNet. Other devices take their name and id from the BACnet
        /// global config, and their URI is based on that id. If the resulting URI differs from the
        /// one the device was reached by, the connection manager is told of the change.
        /// </summary>
        protected void GetDiscoveredDeviceInfo(DiscoveredDevice a_discoveredDevice, string a_absURI)
        {
            // Get the device name and the device id         
            string oldDeviceUri = URI.Add(m_parentDevice.ConnectionInfo.DeviceURI.ToString(), a_absURI);
            // Read the about URI
            string aboutURI = a_absURI + "evox/about/";
            AppObjectRead objReadApp = new AppObjectRead();
            objReadApp.ServerAddress = m_parentDevice.ConnectionInfo.Address;
            objReadApp.TimeoutInMilliseconds = 40000;
            objReadApp.AddObject(aboutURI);
            TStatus readStatus = objReadApp.Read(null, null);

            // this failing happens in heavy discovery cycles on slow pc's
            for (int x = 1; (readStatus == TStatus.SERVICE_UNAVAILABLE || readStatus == TStatus.RESOURCE_UNAVAILABLE) && x < 3; x++)
            {
                System.Threading.Thread.Sleep(1000 * x);
                readStatus = objReadApp.Read(null, null);
            }

            if (readStatus == TStatus.NO_ERROR && !objReadApp.HasError(aboutURI))
            {
                TSmartValue sv = objReadApp.GetObjectSmartValue(aboutURI);
                if (sv.Contains("productName"))
                {
                    string productName = sv.ConstituantSmartValues["productName"].GetValue().ToString();
                    DeviceType devType = this.GetDeviceType(productName);
                    string deviceName = string.Empty;
                    int deviceID = -1;
                    if (devType.Equals(DeviceType.UC800))
                    {
                        // Get the unitname
                        if (sv.Contains("unitName"))
                        {
                            deviceName = sv.ConstituantSmartValues["unitName"].GetValue().ToString();
                        }

                        // Get the deviceID by just reading the device id URI
                        string deviceIdUri = a_absURI + "evox/network/ICSNet/deviceID/";
                        AppObjectRead objRead = new AppObjectRead();
                        objRead.ServerAddress = m_parentDevice.ConnectionInfo.Address;
                        objRead.AddObject(deviceIdUri);
                        TStatus readStatus2 = objRead.Read(null, null);

                        // This is the same value as oldDeviceUri, so for a UC800 the later id
                        // change is not triggered.
                        string newDeviceUri = URI.Add(m_parentDevice.ConnectionInfo.DeviceURI.ToString(), a_absURI);
                        a_discoveredDevice.DeviceUri = newDeviceUri;

                        if (readStatus2 == TStatus.NO_ERROR && !objRead.HasError(deviceIdUri))
                        {
                            deviceID = (int)objRead.GetObjectSmartValue(deviceIdUri).GetValue();
                        }
                        else
                        {
                            System.Console.WriteLine("Got error reading UC800 device ID.");
                            System.Console.WriteLine("Read status is: " + readStatus2.ToString());
                        }
                    }
                    else
                    {
                        // On failure this leaves the name empty and the id at -1, which chooses
                        // the rotary-based URI below.
                        this.GetBacnetGlobalInfo(a_absURI, ref deviceName, ref deviceID);

                        string uri;
                        if (deviceID != -1)
                        {
                            string proxyAddress = string.Format("/evoproxy/bacnet/{0}/", deviceID);
                            uri = URI.Add(m_parentDevice.ConnectionInfo.DeviceURI.ToString(), proxyAddress);
                        }
                        else
                        {
                            // if the device id is not specified then default to the rotarysetting which will be the mstp address
                            string proxyAddress = string.Format("/evoproxy/bacnet/{0}/", a_discoveredDevice.RotarySetting);
                            uri = URI.Add(m_parentDevice.ConnectionInfo.DeviceURI.ToString(), proxyAddress);
                        }

                        a_discoveredDevice.DeviceUri = uri;
                    }
                    
                    a_discoveredDevice.DeviceName = deviceName;
                    a_discoveredDevice.DeviceType = devType;
                    a_discoveredDevice.DeviceID = deviceID;
                    TAbout newAbout = new TAbout(a_discoveredDevice.DeviceUri);
                    try
                    {
                        newAbout.parseAbout(sv);
                    }
                    catch
                    {
                        // Items whose about cannot be parsed get no about information
                        newAbout = null;
                    }
                    a_discoveredDevice.About = newAbout;

                    // Discovered UC400 and UC600 devices get the same max info frames write as the
                    // parent, sent to their own proxy path.
                    if (devType == DeviceType.UC400_MSTP || devType == DeviceType.UC600_MSTP)
                    {
                        WriteMaxInfoFrames(a_absURI);
                    }
                }
                else
                {
                    System.Console.WriteLine("Did not find product name for:" + a_absURI);
                }
            }
            else
            {
                System.Console.WriteLine("Got error reading about for device with URI:" + a_absURI);
                System.Console.WriteLine("Read status is: " + readStatus.ToString());
            }

            if (a_discoveredDevice != null)
            {
                string newDeviceUri = a_discoveredDevice.DeviceUri;
                // When the about read failed, this method sets no URI, so the rename is skipped
                // unless the device already held a different one.
                if (newDeviceUri != null && !newDeviceUri.Equals(oldDeviceUri))
                {
                    TConnectionManager cm = TConnectionManager.UniqueInstance;
                    if (cm != null)
                    {
                        bool updateDeviceIdTree = true;
                        cm.ChangeDeviceId(oldDeviceUri, newDeviceUri, updateDeviceIdTree);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the magnitude of a negative m_maxFrames to the MS/TP link 0 setting at the parent
        /// address plus the given path. For example, -3 writes 3.
        /// </summary>
        private void WriteMaxInfoFrames(string a_absURI)
        {
            // if they have limited the max from 0 to a min, we need to write out the info frames property        
            if (m_maxFrames < 0)
            {
                int inverse = -m_maxFrames;

                AppObjectWrite objWriteApp = new AppObjectWrite();
                string uri = "/evox/config/bacnet_mstp/link0/maxInfoFrames/";
                objWriteApp.ServerAddress = m_parentDevice.ConnectionInfo.Address + a_absURI;
                objWriteApp.AddObject(uri, inverse);
                objWriteApp.Write(null, null);
            }
        }

        
        /// <summary>
        /// Resets both outputs first, so any failed read or missing property leaves an empty name
        /// and an id of -1.
        /// </summary>
        protected void GetBacnetGlobalInfo(string a_ProxyAddress, ref string a_deviceName, ref int a_deviceID)
        {
            a_deviceName = string.Empty;
            a_deviceID = -1;
            string bgURI = a_ProxyAddress + "evox/config/bacnet_global/";
            AppObjectRead objReadApp = new AppObjectRead();
            objReadApp.ServerAddress = m_parentDevice.ConnectionInfo.Address;
            objReadApp.AddObject(bgURI);
            TStatus readStatus = objReadApp.Read(null, null);

            if (readStatus.Equals(TStatus.NO_ERROR) && !objReadApp.HasError(bgURI))
            {
                TSmartValue sv = objReadApp.GetObjectSmartValue(bgURI);
                if (sv.Contains("name"))
                {
                    a_deviceName = sv.ConstituantSmartValues["name"].GetValue().ToString();
                }
                if (sv.Contains("deviceId"))
                {
                    TSmartValue deviceIdVal = sv.ConstituantSmartValues["deviceId"];
                    if (deviceIdVal != null)
                    {
                        // An id is taken only when the value is present and initialised. Otherwise
                        // the id stays at -1.
                        if (deviceIdVal.GetValue() != null && deviceIdVal.State != TSmartValue.TPropertyStatus.notInitialised)
                        {
                            object val = deviceIdVal.GetValue();
                            a_deviceID = (int)val;
                        }
                    }
                }
            }
        }

        protected virtual void Prepare()
        {
            this.SetProgress("", 0);
        }

        /// <summary>
        /// Reports 100% only when the run was not cancelled. It then clears the flag and drops the
        /// worker references, so the instance can be started again and later progress calls do
        /// nothing.
        /// </summary>
        protected virtual void Finish()
        {
            if (this.cancelDiscovery == false)
            {
                this.SetProgress("Finishing the discovery process", 100);
            }
            this.cancelDiscovery = false;
            this.m_BgWorker = null;
            this.m_DoArgs = null;
        }

        /// <summary>
        /// Matches product names exactly and case-sensitively. The BCI names count as UC400, and
        /// any name that is not listed becomes OTHER_BACNET_DEVICE.
        /// </summary>
        protected DeviceType GetDeviceType(string a_productName)
        {
            DeviceType devType = DeviceType.OTHER_BACNET_DEVICE;
            if (a_productName.Equals("UC400") || a_productName.Equals("BCI-C") || a_productName.Equals("BCI-R") || a_productName.Equals("BCI-I"))
            {
                devType = DeviceType.UC400_MSTP;
            }
            else if (a_productName.Equals("Tracer SC"))
            {
                devType = DeviceType.TRACER_SC;
            }
            else if (a_productName.Equals("Tracer UC800"))
            {
                devType = DeviceType.UC800;
            }
            else if (a_productName.Equals("UC600"))
            {
                devType = DeviceType.UC600_MSTP;	
            }
            return devType;
        }


        /// <summary>
        /// Does nothing when there is no worker. An empty message reports only the percentage.
        /// </summary>
        protected void SetProgress(string message, int progress)
        {
            if(this.m_BgWorker != null)
            {
                if (string.IsNullOrEmpty(message) == false)
                {
                    this.m_BgWorker.ReportProgress(progress, message);
                }
                else
                {
                    this.m_BgWorker.ReportProgress(progress);
                }
            }
        }

        /// <summary>
        /// Compares URIs as ordinal strings and returns the first match, or null when none matches.
        /// </summary>
        public IDiscoveredDevice FindInDiscoveredDevices(string aDevURI)
        {
            // Navigator search main list
            IDiscoveredDevice foundDevice = null;
            foreach(IDiscoveredDevice aDevice in this.DiscoveredDevices)
            {
                if(aDevice.DeviceUri == aDevURI)
                {
                    foundDevice = aDevice;
                    break;
                }
            }
            return foundDevice;
        }
    }
}
