using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.XPath;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    public class TLLIDBindingInterface : IDisposable
    {
        #region Member Variables

        private LLIDDeviceLists m_DeviceListDataSet;
        bool disposed;
        private const string PROFILES_SMARTVAL_TYPE = "melremex:LargeUC/IMC/profiles_v1/";
        private const string DEVICELIST_SMARTVAL_TYPE = "melremex:LargeUC/IMC/deviceList_v1/";
        private const string BINDIN_SMARTVAL_TYPE = "melremex:LargeUC/IMC/bindIn_v1/";
        private const string BINDOUT_SMARTVAL_TYPE = "melremex:LargeUC/IMC/bindOut_v1/";
        private const string UNBINDOUT_SMARTVAL_TYPE = "melremex:LargeUC/IMC/unbindOut_v1/";
        private const string INDEX_AND_VALUE_SMARTVAL_TYPE = "melremex:LargeUC/IMC/indexAndValue_v1/";
        private const string UPGRADE_LLID_FIRMWARE_IN_SMARTVAL_TYPE = "melremex:LargeUC/IMC/upgradeLLIDFirmwareIn_v1/";
        private const string OPERATION_PROGRESS_SMARTVAL_TYPE = "melremex:LargeUC/IMC/OperationProgress_v1/";

        // OBIX paths for Discover and Resequence operations
        private const string RELATIVE_URI_SERVICE_ENABLED = "/evox/network/exp1Net/serviceEnabled/write";
        private const string RELATIVE_URI_DISCOVER = "/evox/network/exp1Net/discover";
        // OBIX paths for reading output lists and profiles
        private const string RELATIVE_URI_PROFILES = "/evox/network/exp1Net/profiles/";
        private const string RELATIVE_URI_REQUIRED_DEVICES = "/evox/network/exp1Net/devices/requiredDevices/";
        private const string RELATIVE_URI_DISCOVERED_DEVICES = "/evox/network/exp1Net/devices/discoveredDevices/";
        private const string RELATIVE_URI_MISSING_DEVICES = "/evox/network/exp1Net/devices/missingDevices/";
        private const string RELATIVE_URI_EXTRA_DEVICES = "/evox/network/exp1Net/devices/extraDevices/";

        // OBIX paths for Bind, unbind and other selective service operations
        private const string RELATIVE_URI_BIND = "/evox/network/exp1Net/devices/bind";
        private const string RELATIVE_URI_UNBIND = "/evox/network/exp1Net/devices/unbind";
        private const string RELATIVE_URI_REBIND = "/evox/network/exp1Net/devices/rebind";
        private const string RELATIVE_URI_REASSIGN = "/evox/network/exp1Net/devices/reassign";
        private const string RELATIVE_URI_TALK_ONLY_TO_DRN = "/evox/network/exp1Net/talkOnlyToDRN";
        private const string RELATIVE_URI_SERVICE_SELECTALL = "/evox/network/exp1Net/serviceSelectAll";
        private const string RELATIVE_URI_UNSERVICE_SELECTALL = "/evox/network/exp1Net/unServiceSelectAll";
        private const string RELATIVE_URI_SERVICE_SELECTALL_WITH_NODE = "/evox/network/exp1Net/serviceSelectAllWithNodeNumber";
        private const string RELATIVE_URI_SERVICE_SELECTALL_WITHOUT_NODE = "/evox/network/exp1Net/serviceSelectAllWithoutNodeNumber";
        private const string RELATIVE_URI_RESEQUENCE = "/evox/network/exp1Net/reSequence";
        private const string RELATIVE_URI_SET_NODE_NUMBER = "/evox/network/exp1Net/setNodeNumber";
        private const string RELATIVE_URI_CLEAR = "/evox/network/exp1Net/clear";
        private const string RELATIVE_URI_READINDEX = "/evox/network/exp1Net/readIndex";
        private const string RELATIVE_URI_WRITEINDEX = "/evox/network/exp1Net/writeIndex";
        private const string RELATIVE_URI_ISNODESELECETED = "/evox/network/exp1Net/isNodeSelected";
        private const string RELATIVE_URI_UPGRADE_LLIDFirmware = "/evox/network/exp1Net/upgradeLLIDFirmware";
        private const string RELATIVE_URI_SERVICE_SELECT_BY_NODENUMBER = "/evox/network/exp1Net/serviceSelectByNodeNumber";
        private const string RELATIVE_URI_UNSERVICE_SELECT_BY_NODENUMBER = "/evox/network/exp1Net/unServiceSelectByNodeNumber";
        private const string RELATIVE_URI_SET_SERVICE_LOCK = "/evox/fileService/lock";

        private string m_ServerInstanceURI;
        private BindOut m_BindOut;
        private string currOperationStatusValue;
     
        #endregion //Member Variables

        #region Native Methods

        // Stopwatch reads the same performance counter, and has one where Kernel32.dll is absent (Mono).
        private static bool QueryPerformanceCounter(out long lpPerformanceCount) { lpPerformanceCount = System.Diagnostics.Stopwatch.GetTimestamp(); return true; }

        private static bool QueryPerformanceFrequency(out long lpFrequency) { lpFrequency = System.Diagnostics.Stopwatch.Frequency; return true; }

        #endregion //Native Methods

        #region Constructor/Destructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TLLIDBindingInterface()
        {
            // The field is always null at this point, so every new instance starts with an empty
            // dataset.
            if (m_DeviceListDataSet == null)
            {
                m_DeviceListDataSet = new LLIDDeviceLists();
            }
        }

        #region IDISPOSABLE Pattern Implementation

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Disposing or not</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call a no-op. The dataset is only disposed on the
            // managed path.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    if (m_DeviceListDataSet != null)
                    {
                        m_DeviceListDataSet.Dispose();
                    }
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

        /// <summary>
        /// IDisposable.Dispose implementation
        /// </summary>
        public void Dispose()
        {
            // Call the virtual dispose method; specify true for disposing
            Dispose(true);
        }

        #endregion //IDISPOSABLE Pattern Implementation

        #endregion //Constructor/Destructor

        #region Properties

        /// <summary>
        /// Dataset storing the parsed operator platform data
        /// </summary>
        public LLIDDeviceLists DeviceListDataSet
        {
            get { return m_DeviceListDataSet; }
        }

        // <summary>
        /// Gets or Sets the Server URI
        /// </summary>
        public string ServerInstanceURI
        {
            get { return m_ServerInstanceURI; }
            set
            {
                string LstrURI = value;

                //the value should not be null
                if (string.IsNullOrEmpty(LstrURI))
                {
                    throw new ArgumentNullException("ServerInstanceURI");
                }

                //Add http, if its not present in the string
                if (LstrURI.StartsWith("http://", StringComparison.Ordinal) != true)
                {
                    LstrURI = "http://" + LstrURI;
                }

                m_ServerInstanceURI = LstrURI;
            }
        }

        public BindOut BindOut
        {
            get { return m_BindOut; }
            protected set { m_BindOut = value; }
        }

        private string CurrentOperationStatusValue
        {
            get { return currOperationStatusValue; }
            set { currOperationStatusValue = value; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// This should be called before performing a discover activity - starting a discover or resequence
        /// </summary>
        /// <returns>'True' if the operation performed successfully</returns>
        public bool EnableService(bool pEnable)
        {
            bool bret = false;

            //Create the required OBIX object for writing to servicedEnabled element.
            AppOperation lAppWriteServiceInput = new AppOperation();
            lAppWriteServiceInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svWriteServiceEnabledInput = TSmartValueFactory.CreateSmartValue("obix:bool");
            TObjectMgr.TSmartValue svWriteServiceEnabledOutput = TSmartValueFactory.CreateSmartValue("obix:bool");

            svWriteServiceEnabledInput.SetValue(pEnable);
            lAppWriteServiceInput.InputValue = svWriteServiceEnabledInput;
            lAppWriteServiceInput.OutputValue = svWriteServiceEnabledOutput;
            lAppWriteServiceInput.RelativeLocation = RELATIVE_URI_SERVICE_ENABLED;

            TOPBase.TStatus lStatus = lAppWriteServiceInput.PerformOperation(null, null);
            // The call status and the output error are separate. A good status can still carry an
            // error, and that error is raised as an exception.
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppWriteServiceInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppWriteServiceInput.GetOutputErrorMessage);

                // The returned flag is the server's echo of the written value, not the requested
                // value.
                bret = (bool)lAppWriteServiceInput.OutputValue.GetValue();
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus);
            }

            return bret;
        }

        /// <summary>
        ///  this function checks whether the unit controller is running
        /// </summary>
        /// <returns>true, if the operation performed successfully</returns>
        public bool IsMachineRunning()
        {
            bool bIsRunning = false;
            AppOperation lAppServicePermitInput = new AppOperation();
            lAppServicePermitInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svServicePermitInput = TSmartValueFactory.CreateSmartValue("obix:bool");
            TObjectMgr.TSmartValue svServicePermitOutput = TSmartValueFactory.CreateSmartValue("obix:bool");
            svServicePermitInput.SetValue(true);
            //service
            lAppServicePermitInput.InputValue = svServicePermitInput;
            lAppServicePermitInput.OutputValue = svServicePermitOutput;
            lAppServicePermitInput.RelativeLocation = RELATIVE_URI_SET_SERVICE_LOCK;
            TOPBase.TStatus lStatus = lAppServicePermitInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppServicePermitInput.HasOutputError() == true)
                {
                    string sError = lAppServicePermitInput.GetOutputErrorMessage;
                    TObjectMgr.TSmartValue svError = lAppServicePermitInput.OutputValue.Error as TObjectMgr.TSmartValue;
                    // Instance metadata is checked first. Type metadata is consulted only when no
                    // instance metadata exists.
                    if (svError.InstanceMetadata != null)
                    {
                        // An output error means "running" only when it is tagged
                        // "melremex:err/MachineIsRunning". Any other error, or no error at all,
                        // returns false.
                        if ((svError.InstanceMetadata as TMetadata.IPropertyAttributes).Is.Equals("melremex:err/MachineIsRunning"))
                            bIsRunning = true;
                    }
                    else if (svError.Metadata != null && (svError.Metadata as TMetadata.IPropertyAttributes).Is.Equals("melremex:err/MachineIsRunning"))
                    {
                        bIsRunning = true;
                    }
                }
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bIsRunning;
        }

        /// <summary>
        /// This method does Operator Platform discovery and then reads all the lists 
        /// </summary>
        public void DiscoverAndReadAllLists(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs)
        {
            // A fresh dataset discards every list parsed earlier, so profiles, required devices
            // and the discovery results are all reloaded together.
            m_DeviceListDataSet = new LLIDDeviceLists();

            a_pWorker.ReportProgress(0, "Reading and parsing Profiles...");
            ReadProfilesList();

            a_pWorker.ReportProgress(0, "Reading and parsing Required devices...");
            ReadRequiredDeviceList();
            Discover(a_pWorker, a_pEventArgs);
        }

        /// <summary>
        /// This method does Operator Platform discovery and then reads the DiscoveredDevices, MissingDevices & ExtraDevices Lists 
        /// Assumption: The profiles and required devices list is already read in a separate operation.
        /// </summary>
        /// <param name="a_pWorker">Backgroundworker to report progress</param>
        /// <param name="a_pEventArgs">Work arguments to used to cancel the discover in case of failure</param>
        /// <returns>True on success</returns>
        public bool Discover(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs)
        {
            bool lRet = false;

            // Reads only append rows, so the discovered tables are emptied first. Otherwise a
            // repeated discovery would duplicate every device.
            DeviceListDataSet.Tables["DiscoveredDevHeader"].Clear();
            DeviceListDataSet.Tables["DiscDevVarList"].Clear();

            // The lists are read only when the job completes. If it fails, the discovered tables
            // stay empty after the clear above.
            lRet = DiscoverHelper(a_pWorker, a_pEventArgs, false);

            if (lRet)
            {
                a_pWorker.ReportProgress(100, "Reading and parsing Discovered devices...");
                ReadDiscoveredDeviceList();
                a_pWorker.ReportProgress(100, "Reading and parsing Missing devices...");
                ReadMissingDeviceList();
                a_pWorker.ReportProgress(100, "Reading and parsing Extra devices...");
                ReadExtraDeviceList();
                a_pWorker.ReportProgress(100, "Discovery and reading lists completed.");
            }

            return lRet;
        }

        /// <summary>
        /// This method does Resequence devices in Operator Platform
        /// </summary>
        /// <returns></returns>
        public bool ResequenceNodes(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs)
        {
            bool lRet = false;

            DeviceListDataSet.Tables["DiscoveredDevHeader"].Clear();
            DeviceListDataSet.Tables["DiscDevVarList"].Clear();

            lRet = DiscoverHelper(a_pWorker, a_pEventArgs, true);

            if (lRet)
            {
                // Resequencing reads the same three lists as a discovery, with the missing list
                // first.
                a_pWorker.ReportProgress(100, "Reading and parsing Missing devices...");
                ReadMissingDeviceList();
                a_pWorker.ReportProgress(100, "Reading and parsing Discovered devices...");
                ReadDiscoveredDeviceList();
                a_pWorker.ReportProgress(100, "Reading and parsing Extra devices...");
                ReadExtraDeviceList();
                a_pWorker.ReportProgress(100, "Resequencing Nodes completed.");
            }

            return lRet;
        }

        /// <summary>
        /// This sends the job to operator platform and keeps polling till the operation completes.
        /// </summary>
        /// <param name="pWorker"></param>
        /// <param name="pEventArgs"></param>
        /// <returns></returns>
        private bool DiscoverHelper(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs, bool a_bIsResequence)
        {
            bool lRet = false;
            #region Validation

            if (a_pWorker == null)
            {
                throw new ArgumentNullException("a_pWorker");
            }
            if (a_pEventArgs == null)
            {
                throw new ArgumentNullException("a_pEventArgs");
            }
            #endregion


            //Create the required OBIX object for Discover
            AppOperation lDiscoverInput = new AppOperation();
            lDiscoverInput.ServerAddress = this.ServerInstanceURI;
            lDiscoverInput.InputValue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            lDiscoverInput.OutputValue = TSmartValueFactory.CreateSmartValue("obix:ref");
            if (a_bIsResequence)
            {
                lDiscoverInput.RelativeLocation = RELATIVE_URI_RESEQUENCE;
                a_pWorker.ReportProgress(0, "Starting Resequencing...");
            }
            else
            {
                lDiscoverInput.RelativeLocation = RELATIVE_URI_DISCOVER;
                a_pWorker.ReportProgress(0, "Initiating Discovery...");
            }

            TOPBase.TStatus lStatus = lDiscoverInput.PerformOperation(null, null);

            // This is reported as soon as the request returns, before its status is checked.
            a_pWorker.ReportProgress(0, "Discovery started...");
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lDiscoverInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lDiscoverInput.GetOutputErrorMessage);

                // can also get href from OutputValue.Metadata.
                TMetadata.IMetadata IMetadata = lDiscoverInput.OutputValue.InstanceMetadata;
                string sHref = "";
                // The job href is taken from instance metadata when present, otherwise from the
                // type metadata. The same fallback is used for every href and display name in this
                // class.
                if (IMetadata != null)
                {
                    sHref = (IMetadata as TMetadata.IPropertyAttributes).Href;
                }
                else
                {
                    sHref = (lDiscoverInput.OutputValue.Metadata as TMetadata.IPropertyAttributes).Href;
                }

                // The server answers the start request with a reference to a progress object.
                // Polling that reference is what makes this call wait for the job.
                lRet = ActiveJobProgress(a_pWorker, a_pEventArgs, sHref);
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }

            return lRet;
        }

        /// <summary>
        /// This method waits for discover job to complete.
        /// </summary>
        /// <param name="pWorker"></param>
        /// <param name="pEventArgs"></param>
        /// <param name="path"></param>
        private bool ActiveJobProgress(BackgroundWorker pWorker, DoWorkEventArgs pEventArgs, string sProgressHref)
        {
            AppObjectRead lOperationRead = new AppObjectRead();
            lOperationRead.ServerAddress = this.ServerInstanceURI;

            TObjectMgr.TSmartValue lSVOperationProgress = TSmartValueFactory.CreateSmartValue(OPERATION_PROGRESS_SMARTVAL_TYPE);
            lOperationRead.AddObject(sProgressHref, lSVOperationProgress);

            int iProgress = 0;
            // Polling ends only when the server reports progress of 100 or more, or when a read or
            // job error throws. Nothing in this loop limits the number of iterations.
            while (iProgress < 100)
            {

                TOPBase.TStatus lReadStatus = lOperationRead.Read(null, null);

                if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
                {
                    // A job error is reported against the progress href and turns into an
                    // exception, which stops polling at once.
                    if (lOperationRead.HasError(sProgressHref))
                    {
                        throw new TLLIDBindingInterfaceException(lOperationRead.GetErrorMessage(sProgressHref));
                    }
                    else
                    {
                        iProgress = (int)lSVOperationProgress.GetSmartValue("progress").GetValue();
                        // The last status text is kept on the instance because UpgradeLLIDFirmware
                        // parses it once polling finishes. Only the value from the final poll
                        // survives.
                        CurrentOperationStatusValue = (string)lSVOperationProgress.GetSmartValue("status").GetValue();
                        TObjectMgr.TSmartValue svStatus = lSVOperationProgress.GetSmartValue("status");
                        TMetadata.IMetadata IMetadata = svStatus.InstanceMetadata;
                        string sDisplay;
                        if (IMetadata != null)
                        {
                            sDisplay = (IMetadata as TMetadata.IPropertyAttributes).Display;
                        }
                        else
                        {
                            sDisplay = (svStatus.Metadata as TMetadata.IPropertyAttributes).Display;
                        }
                        
                        pWorker.ReportProgress(iProgress, sDisplay);
                        Console.WriteLine(sDisplay + " : " + iProgress.ToString());
                        // The half-second pause sets the polling rate to about two reads per
                        // second for as long as the job runs.
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lReadStatus.ToString());
                }//else of (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            }//while

            //report 100%
            pWorker.ReportProgress(100, "Active job completed");
            return true;
        }//end of ActiveJobProgress(

        /// <summary>
        /// This method reads the Profile Lists from the LLID Operator Platform
        /// </summary>
        public bool ReadProfilesList()
        {
            long nStart = 0, nEnd = 0;
            long nFrequency;
            // A zero or unavailable frequency would make the division meaningless, so the read
            // stops here instead.
            if (!QueryPerformanceFrequency(out nFrequency))
                throw new TLLIDBindingInterfaceException("Failed to query frequency");

            QueryPerformanceCounter(out nStart);

            bool bret;
            //Create the required OBIX object for reading profile list
            AppObjectRead lReadProfilesList = new AppObjectRead();
            lReadProfilesList.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svProfiles = TSmartValueFactory.CreateSmartValue(PROFILES_SMARTVAL_TYPE);
            lReadProfilesList.AddObject(RELATIVE_URI_PROFILES, svProfiles);
            
            //Read Profiles From the Server
            TOPBase.TStatus lReadStatus = lReadProfilesList.Read(null, null);
            QueryPerformanceCounter(out nEnd);

            // Elapsed seconds equal the counter ticks divided by the tick frequency. For example,
            // 2,500,000 ticks at 10,000,000 per second is 0.25 s. The timing covers only the
            // server read, not the parsing.
            double dif = (double)(nEnd - nStart) / (double)nFrequency;
            Console.WriteLine(String.Format("Profile Read - UC Time taken = {0} seconds", dif));

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                //Check for the Error
                if (lReadProfilesList.HasError(RELATIVE_URI_PROFILES))
                {
                    throw new TLLIDBindingInterfaceException(lReadProfilesList.GetErrorMessage(RELATIVE_URI_PROFILES));
                }

                //Parse Profiles
                TObjectMgr.TSmartValue svIndexTypeList = svProfiles.GetSmartValue("indexTypeList");
                // The index types are parsed before the profiles. Their DataType depends only on
                // the index type's own multiplier.
                int iIndx = svIndexTypeList.Count;
                int iCnt = 0;
                foreach (TObjectMgr.TSmartValue sv in svIndexTypeList.ConstituantSmartValues.Values)
                {
                    string str = "";
                    ParseIndexTypeList(sv, out str);
                    iCnt++;
                    Console.WriteLine("Copying done for IndexType name: " + str + " Count: " + iCnt.ToString() + " of " + iIndx.ToString());
                }

                TObjectMgr.TSmartValue svProfileList = svProfiles.GetSmartValue("profileList");
                iIndx = svProfileList.Count;
                iCnt = 0;
                foreach (TObjectMgr.TSmartValue sv in svProfileList.ConstituantSmartValues.Values)
                {
                    string str = "";
                    ParseEachProfile(sv, out str);
                    iCnt++;
                    Console.WriteLine("Copying done for Profile name: " + str + " Count: " + iCnt.ToString() + " of " + iIndx.ToString());
                }

                bret = true;
                //profile map and profile data set is now set
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }
            return bret;
        }

        /// <summary>
        /// This method reads the RequiredDevice List from the LLID Operator Platform
        /// </summary>
        public void ReadRequiredDeviceList()
        {
            ReadRequiredDeviceList(null, null);
        }

        public void ReadRequiredDeviceList(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs)
        {
            long nStart = 0, nEnd = 0;
            long nFrequency;
            if (!QueryPerformanceFrequency(out nFrequency))
                throw new TLLIDBindingInterfaceException("Failed to query frequency");

            QueryPerformanceCounter(out nStart);
            //Create the required OBIX object for reading Required Device List
            AppObjectRead lReadRequiredDevicesList = new AppObjectRead();
            lReadRequiredDevicesList.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svRequiredDevices = TSmartValueFactory.CreateSmartValue(DEVICELIST_SMARTVAL_TYPE);
            lReadRequiredDevicesList.AddObject(RELATIVE_URI_REQUIRED_DEVICES, svRequiredDevices);
            
            //Read RequiredDeviceList From the Server
            TOPBase.TStatus lReadStatus = lReadRequiredDevicesList.Read(null, null);

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                svRequiredDevices = lReadRequiredDevicesList.GetObjectSmartValue(RELATIVE_URI_REQUIRED_DEVICES);
                //Check for the Error
                if (lReadRequiredDevicesList.HasError(RELATIVE_URI_REQUIRED_DEVICES))
                {
                    throw new TLLIDBindingInterfaceException(lReadRequiredDevicesList.GetErrorMessage(RELATIVE_URI_REQUIRED_DEVICES));
                }

                //Parse Required Devices
                ParseDeviceList(svRequiredDevices, TLLIDBindingInterface.LLID_DeviceListsType.REQUIRED, a_pWorker, a_pEventArgs);
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }
            // In this read the end time is taken after parsing, so the logged time includes
            // filling the dataset.
            QueryPerformanceCounter(out nEnd);

            double dif = (double)(nEnd - nStart) / (double)nFrequency;
            Console.WriteLine(String.Format("Read Required Devices - Total Time taken = {0} seconds", dif));
            
        }

        /// <summary>
        /// This method reads the DiscoveredDevice List from the LLID Operator Platform
        /// </summary>
        private void ReadDiscoveredDeviceList()
        {
            long nStart = 0, nEnd = 0;
            long nFrequency;
            if (!QueryPerformanceFrequency(out nFrequency))
                throw new TLLIDBindingInterfaceException("Failed to query frequency");

            QueryPerformanceCounter(out nStart);
            //Create the required OBIX object for reading Discovered Device List
            AppObjectRead lReadDiscoveredDevicesList = new AppObjectRead();
            lReadDiscoveredDevicesList.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svDiscoveredDevices = TSmartValueFactory.CreateSmartValue(DEVICELIST_SMARTVAL_TYPE);
            lReadDiscoveredDevicesList.AddObject(RELATIVE_URI_DISCOVERED_DEVICES, svDiscoveredDevices);
            
            //Read DiscoveredDeviceList From the Server
            TOPBase.TStatus lReadStatus = lReadDiscoveredDevicesList.Read(null, null);

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                svDiscoveredDevices = lReadDiscoveredDevicesList.GetObjectSmartValue(RELATIVE_URI_DISCOVERED_DEVICES);
                //Check for the Error
                if (lReadDiscoveredDevicesList.HasError(RELATIVE_URI_DISCOVERED_DEVICES))
                {
                    throw new TLLIDBindingInterfaceException(lReadDiscoveredDevicesList.GetErrorMessage(RELATIVE_URI_DISCOVERED_DEVICES));
                }

                //Parse Discovered Devices
                ParseDeviceList(svDiscoveredDevices, TLLIDBindingInterface.LLID_DeviceListsType.DISCOVERED, null, null);

            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }
            QueryPerformanceCounter(out nEnd);

            double dif = (double)(nEnd - nStart) / (double)nFrequency;
            Console.WriteLine(String.Format("Read Discovered Devices - Total Time taken = {0} seconds", dif));
        }
        
        /// <summary>
        /// This method reads the MissingDevices List from the LLID Operator Platform
        /// </summary>
        private void ReadMissingDeviceList()
        {
            long nStart = 0, nEnd = 0;
            long nFrequency;
            if (!QueryPerformanceFrequency(out nFrequency))
                throw new TLLIDBindingInterfaceException("Failed to query frequency");

            QueryPerformanceCounter(out nStart);

            //Create the required OBIX object for reading Missing Device List
            AppObjectRead lReadMissingDevicesList = new AppObjectRead();
            lReadMissingDevicesList.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svMissingDevices = TSmartValueFactory.CreateSmartValue(DEVICELIST_SMARTVAL_TYPE);
            lReadMissingDevicesList.AddObject(RELATIVE_URI_MISSING_DEVICES, svMissingDevices);
            
            //Read MissingDeviceList From the Server
            TOPBase.TStatus lReadStatus = lReadMissingDevicesList.Read(null, null);

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                svMissingDevices = lReadMissingDevicesList.GetObjectSmartValue(RELATIVE_URI_MISSING_DEVICES);
                //Check for the Error
                if (lReadMissingDevicesList.HasError(RELATIVE_URI_MISSING_DEVICES))
                {
                    throw new TLLIDBindingInterfaceException(lReadMissingDevicesList.GetErrorMessage(RELATIVE_URI_MISSING_DEVICES));
                }

                //Parse Missing Devices
                ParseDeviceList(svMissingDevices, TLLIDBindingInterface.LLID_DeviceListsType.MISSING, null, null);
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }

            QueryPerformanceCounter(out nEnd);

            double dif = (double)(nEnd - nStart) / (double)nFrequency;
            Console.WriteLine(String.Format("Read Missing Devices - Total Time taken = {0} seconds", dif));
        }
        
        /// <summary>
        /// This method reads the ExtraDevices List from the LLID Operator Platform
        /// </summary>
        private void ReadExtraDeviceList()
        {
            long nStart = 0, nEnd = 0;
            long nFrequency;
            if (!QueryPerformanceFrequency(out nFrequency))
                throw new TLLIDBindingInterfaceException("Failed to query frequency");

            QueryPerformanceCounter(out nStart);

            //Create the required OBIX object for reading Extra Device List
            AppObjectRead lReadExtraDevicesList = new AppObjectRead();
            lReadExtraDevicesList.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svExtraDevices = TSmartValueFactory.CreateSmartValue(DEVICELIST_SMARTVAL_TYPE);
            lReadExtraDevicesList.AddObject(RELATIVE_URI_EXTRA_DEVICES, svExtraDevices);
            
            //Read ExtraDeviceList From the Server
            TOPBase.TStatus lReadStatus = lReadExtraDevicesList.Read(null, null);

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                svExtraDevices = lReadExtraDevicesList.GetObjectSmartValue(RELATIVE_URI_EXTRA_DEVICES);
                //Check for the Error
                if (lReadExtraDevicesList.HasError(RELATIVE_URI_EXTRA_DEVICES))
                {
                    throw new TLLIDBindingInterfaceException(lReadExtraDevicesList.GetErrorMessage(RELATIVE_URI_EXTRA_DEVICES));
                }

                //Parse Extra Devices
                ParseDeviceList(svExtraDevices, TLLIDBindingInterface.LLID_DeviceListsType.EXTRA, null, null);
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }
            QueryPerformanceCounter(out nEnd);

            double dif = (double)(nEnd - nStart) / (double)nFrequency;
            Console.WriteLine(String.Format("Read Extra Devices - Total Time taken = {0} seconds", dif));
        }

        /// <summary>
        /// THis method performs Bind operation for the specified DRN. 
        /// </summary>
        /// <param name="a_pReferenceNumber">The DRN of the specific device that needs to be bound.</param>
        /// <returns>True/False to indicate success/failure.</returns>
        public bool Bind(int a_pReferenceNumber)
        {
            // The single-argument overload passes the -1 sentinel, so the node number is omitted
            // from the bind request.
            return Bind(a_pReferenceNumber, -1);
        }

        /// <summary>
        ///  THis method performs Bind operation for the specified DRN. 
        /// </summary>
        /// <param name="a_pReferenceNumber">The DRN of the specific device that needs to be bound.</param>
        /// <param name="a_nNodeNumber">The Node Number for the LLID.</param>
        /// <returns>True/False to indicate success/failure.</returns>
        public bool Bind(int a_pReferenceNumber, int a_nNodeNumber)
        {
            bool bret = false;

            //Create the required OBIX object for bind operation.
            AppOperation lAppBindInput = new AppOperation();
            lAppBindInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svBindIn = TSmartValueFactory.CreateSmartValue(BINDIN_SMARTVAL_TYPE);
            TObjectMgr.TSmartValue svBindOut = TSmartValueFactory.CreateSmartValue(BINDOUT_SMARTVAL_TYPE);
            svBindIn.GetSmartValue("DRN").SetValue(a_pReferenceNumber);
            // -1 means no node number was given. The field is marked notPresent so it is left out
            // of the request rather than sent as -1.
            if (a_nNodeNumber == -1)
            {
                svBindIn.GetSmartValue("nodeNumber").State = TObjectMgr.TSmartValue.TPropertyStatus.notPresent;
            }
            else
            {
                svBindIn.GetSmartValue("nodeNumber").SetValue(a_nNodeNumber);
            }

            lAppBindInput.InputValue = svBindIn;
            lAppBindInput.OutputValue = svBindOut;
            lAppBindInput.RelativeLocation = RELATIVE_URI_BIND;

            TOPBase.TStatus lStatus = lAppBindInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppBindInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppBindInput.GetOutputErrorMessage);

                svBindOut = lAppBindInput.OutputValue;

                BindOut outData = new BindOut();
                SetBindOutData(svBindOut, ref outData);

                // BindOut is replaced only after a successful reply. After a failure, it still
                // holds the result of the previous bind, unbind, rebind or reassign.
                this.BindOut = outData; //We need to store the BindOut in this object to provider our consumer the AppBindOut data.

                // The old rows for the DRN are removed before the device is re-read from its
                // returned reference, so the dataset keeps one current copy under the discovered
                // type.
                RemoveDevice(outData.DRN);
                AddDevice(outData.DeviceObjectRef, TLLIDBindingInterface.LLID_DeviceListsType.DISCOVERED);
                bret = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bret;
        }

        private static void SetBindOutData(TObjectMgr.TSmartValue svBindOut, ref BindOut bindOut)
        {
            // Replies without a nodeNumber are stored as -1, the same sentinel the Bind overload
            // uses for "none".
            int nodeNum = -1;
            if (svBindOut.Contains("nodeNumber"))
            {
                nodeNum = (int)svBindOut.GetSmartValue("nodeNumber").GetValue();
            }
            bindOut.NodeNumber = nodeNum;
            int DRN = (int)svBindOut.GetSmartValue("DRN").GetValue();
            bindOut.DRN = DRN;
            string DeviceObject = (string)svBindOut.GetSmartValue("deviceObject").GetValue();
            bindOut.DeviceObjectRef = DeviceObject;
        }

        /// <summary>
        /// Connect to Operator Platform and perform Unbind for the DRN
        /// </summary>
        /// <param name="a_pNodeNumber"></param>
        /// <returns></returns>
        public bool Unbind(int a_nNodeNumber)
        {
            bool bret = false;

            //Create the required OBIX object for unbind operation.
            AppOperation lAppUnbindInput = new AppOperation();
            lAppUnbindInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svUnbindIn = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svUnbindOut = TSmartValueFactory.CreateSmartValue(UNBINDOUT_SMARTVAL_TYPE);
            svUnbindIn.SetValue(a_nNodeNumber);

            lAppUnbindInput.InputValue = svUnbindIn;
            lAppUnbindInput.OutputValue = svUnbindOut;
            lAppUnbindInput.RelativeLocation = RELATIVE_URI_UNBIND;

            TOPBase.TStatus lStatus = lAppUnbindInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppUnbindInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppUnbindInput.GetOutputErrorMessage);

                svUnbindOut = lAppUnbindInput.OutputValue;

                BindOut outData = new BindOut();
                SetBindOutData(svUnbindOut, ref outData);

                this.BindOut = outData; //We need to store the BindOut in this object to provider our consumer the AppBindOut data.

                // The duplicate check reads the dataset as it was before the unbind, so it must
                // run before any rows are removed. A duplicate DRN cannot be fixed up locally, so
                // the discovered, extra and missing lists are all reloaded from the server.
                if (IsDuplicateDevice(a_nNodeNumber))
                {
                    // Since we cleared previous DiscoveredDevices & Extra Devices from the data model for Duplicate Bind, 
                    // we are now reading the DiscoveredDevices & Extra Devices from the new Operator Platform.
                    DeviceListDataSet.Tables["DiscoveredDevHeader"].Clear();
                    DeviceListDataSet.Tables["DiscDevVarList"].Clear();
                    ReadDiscoveredDeviceList();
                    ReadExtraDeviceList();
                    ReadMissingDeviceList();
                }
                else if (string.IsNullOrEmpty(outData.DeviceObjectRef))
                {
                    RemoveExtraDevice(a_nNodeNumber);
                }
                else
                {
                    // Otherwise the device moves to the missing list: its rows are dropped and it
                    // is re-read under the MISSING type.
                    RemoveDevice(outData.DRN);
                    AddDevice(outData.DeviceObjectRef, TLLIDBindingInterface.LLID_DeviceListsType.MISSING);
                }
                bret = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bret;
        }//end of method Unbind(NodeNumber)

        /// <summary>
        /// THis method performs rebind operation for the specified DRN. 
        /// </summary>
        /// <param name="a_pReferenceNumber">The DRN of the specific device that needs to be rebound.</param>
        /// <returns>True/False to indicate success/failure.</returns>
        public bool Rebind(int a_pReferenceNumber)
        {
            bool bret = false;

            //Create the required OBIX object for bind operation.
            AppOperation lAppReBindInput = new AppOperation();
            lAppReBindInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svReBindIn = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svReBindOut = TSmartValueFactory.CreateSmartValue(BINDOUT_SMARTVAL_TYPE);
            svReBindIn.SetValue(a_pReferenceNumber);

            lAppReBindInput.InputValue = svReBindIn;
            lAppReBindInput.OutputValue = svReBindOut;
            lAppReBindInput.RelativeLocation = RELATIVE_URI_REBIND;

            TOPBase.TStatus lStatus = lAppReBindInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppReBindInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppReBindInput.GetOutputErrorMessage);

                svReBindOut = lAppReBindInput.OutputValue;

                BindOut outData = new BindOut();
                SetBindOutData(svReBindOut, ref outData);

                this.BindOut = outData; //We need to store the BindOut in this object to provider our consumer the AppBindOut data.

                //Remove and add the device
                RemoveDevice(outData.DRN);
                AddDevice(outData.DeviceObjectRef, TLLIDBindingInterface.LLID_DeviceListsType.DISCOVERED);

                // Unlike the other operations, a failed call status is not raised here. Rebind
                // returns false instead.
                bret = true;
            }
            return bret;
        }//end of method Rebind

        /// <summary>
        /// THis method performs reassign operation for the specified DRN and Node number.
        /// </summary>
        /// <param name="a_pReferenceNumber">The DRN of the specific device that needs to be bound.</param>
        /// <param name="a_nodeNumber">The Node Number for the LLID.</param>
        /// <returns>True/False to indicate success/failure.</returns>
        public bool Reassign(int a_pReferenceNumber, int a_nodeNumber)
        {
            bool bret = false;

            // Create the required OBIX object for bind operation.
            AppOperation lAppReassignInput = new AppOperation();
            lAppReassignInput.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svBindIn = TSmartValueFactory.CreateSmartValue(BINDIN_SMARTVAL_TYPE);
            TObjectMgr.TSmartValue svBindOut = TSmartValueFactory.CreateSmartValue(BINDOUT_SMARTVAL_TYPE);
            svBindIn.GetSmartValue("DRN").SetValue(a_pReferenceNumber);
            svBindIn.GetSmartValue("nodeNumber").SetValue(a_nodeNumber);

            lAppReassignInput.InputValue = svBindIn;
            lAppReassignInput.OutputValue = svBindOut;
            lAppReassignInput.RelativeLocation = RELATIVE_URI_REASSIGN;

            TOPBase.TStatus lStatus = lAppReassignInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppReassignInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppReassignInput.GetOutputErrorMessage);

                svBindOut = lAppReassignInput.OutputValue;

                BindOut outData = new BindOut();
                SetBindOutData(svBindOut, ref outData);

                this.BindOut = outData; //We need to store the BindOut in this object to provider our consumer the AppBindOut data.

                // Since we cleared previous DiscoveredDevices & Extra Devices from the data model for Duplicate Bind, 
                // we are now reading the DiscoveredDevices & Extra Devices from the new Operator Platform.
                DeviceListDataSet.Tables["DiscoveredDevHeader"].Clear();
                DeviceListDataSet.Tables["DiscDevVarList"].Clear();
                ReadDiscoveredDeviceList();
                ReadExtraDeviceList();
                ReadMissingDeviceList();
                
                bret = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }

            return bret;
        }//end of method Reassign

        /// <summary>
        /// This method searches the device in  the OperatorPlatform and adds the device to the specified list in the application model
        /// </summary>
        /// <param name="a_sDevRef">The device reference of the device to be added</param>
        /// <param name="a_ListType">Type of the list to which the device is to be added</param>
        private void AddDevice(string a_sDevRef, TLLIDBindingInterface.LLID_DeviceListsType a_ListType)
        {
            //Create the required OBIX object for reading device
            AppObjectRead lRead = new AppObjectRead();
            lRead.ServerAddress = this.ServerInstanceURI;
            lRead.AddObject(a_sDevRef, null);

            //Read the device From the Server
            TOPBase.TStatus lReadStatus = lRead.Read(null, null);

            if (lReadStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                TObjectMgr.TSmartValue svDevice = lRead.GetObjectSmartValue(a_sDevRef);
                //Check for the Error
                if (lRead.HasError(a_sDevRef))
                {
                    throw new TLLIDBindingInterfaceException(lRead.GetErrorMessage(a_sDevRef));
                }

                //Parse the device
                ParseEachDevice(svDevice, a_ListType);

            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Read command failed, Error code : " + lReadStatus.ToString());
            }
        }

        /// <summary>
        /// This method removes the device from the DiscoveredDevices list in the application model and  removes the device (I/O + Header) from the DataSet
        /// </summary>
        /// <param name="a_nDRN">The reference number of the device to be removed</param>
        private void RemoveDevice(int a_nDRN)
        {
            const string lDevHeaderTable = "DiscoveredDevHeader";
            const string lDevVarTable = "DiscDevVarList";

            string relationShipData = " DRN = " + a_nDRN.ToString();

            // Variable rows are deleted before header rows so that no variable rows remain for a
            // DRN once its header is gone. Delete marks the rows and Select skips deleted rows, so
            // a second call for the same DRN finds nothing.
            foreach (DataRow dr in m_DeviceListDataSet.Tables[lDevVarTable].Select(relationShipData))
            {
                dr.Delete();
            }

            foreach (DataRow dr in m_DeviceListDataSet.Tables[lDevHeaderTable].Select(relationShipData))
            {
                dr.Delete();
            }
        }

        /// <summary>
        /// Removes the device with the given node number (I/O + Header) from the DataSet
        /// </summary>
        /// <param name="a_nNodeNumber"></param>
        private void RemoveDeviceByNodeNumber(int a_nNodeNumber)
        {
            const string lDevHeaderTable = "DiscoveredDevHeader";
            const string lDevVarTable = "DiscDevVarList";

            string relationShipData = " NodeNumber = " + a_nNodeNumber.ToString();

            // The DRN is looked up from the first header row with that node number. The variable
            // rows for that DRN are then deleted, whatever node they belong to.
            DataRow[] drPrimary = m_DeviceListDataSet.Tables[lDevHeaderTable].Select(relationShipData);
            if (drPrimary.Length != 0)
            {
                int DRN = (int)drPrimary[0]["DRN"];
                relationShipData = " DRN = " + DRN.ToString();
                foreach (DataRow dr in m_DeviceListDataSet.Tables[lDevVarTable].Select(relationShipData))
                {
                    dr.Delete();
                }

                // Header deletion is limited to rows matching both the node and the DRN. Another
                // header sharing the DRN under a different node number is kept.
                relationShipData = " NodeNumber = " + a_nNodeNumber.ToString() + " AND DRN = " + DRN.ToString();
                foreach (DataRow dr in m_DeviceListDataSet.Tables[lDevHeaderTable].Select(relationShipData))
                {
                    dr.Delete();
                }
            }
            else
            {
                // An unknown node number throws instead of being ignored, so the view is never
                // silently left out of step with the server.
                throw new TLLIDBindingInterfaceException("Unable to refresh the screen data, please rebuild view.");
            }
        }

        /// <summary>
        /// Checks whether the device with the given node number shares its DRN with a duplicate device
        /// </summary>
        /// <param name="a_nNodeNumber"></param>
        /// <returns></returns>
        private bool IsDuplicateDevice(int a_nNodeNumber)
        {
            bool bRet = false;
            const string lDevTable = "DiscoveredDevHeader";

            string relationShipData = " NodeNumber = " + a_nNodeNumber;
            DataRow[] dr = m_DeviceListDataSet.Tables[lDevTable].Select(relationShipData);


            if (dr.Length != 0)
            {
                relationShipData = " DRN = " + dr[0]["DRN"].ToString();
                DataRow[] drPrimary = m_DeviceListDataSet.Tables[lDevTable].Select(relationShipData);
                // A DRN counts as a duplicate only if more than one header row carries it and at
                // least one of them has the BindingStatus "v8_Duplicate". A single row is never
                // treated as a duplicate.
                if (drPrimary.Length > 1)
                {
                    foreach (DataRow drcurr in drPrimary)
                    {
                        if (drcurr["BindingStatus"].ToString().Equals("v8_Duplicate"))
                        {
                            bRet = true;
                            break;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Removes an element from Extra Device list
        /// </summary>
        /// <param name="a_nNodeNum">Node number of the device to be removed</param>
        private void RemoveExtraDevice(int a_nNodeNum)
        {
            const string lDevHeaderTable = "DiscoveredDevHeader";
            // The filter includes DeviceListsType, so only the extra-list row for the node is
            // removed. A discovered row with the same node number stays.
            string relationShipData = "DeviceListsType = "
                                      + ((int)TLLIDBindingInterface.LLID_DeviceListsType.EXTRA).ToString() + " AND NodeNumber = " + a_nNodeNum;

            foreach (DataRow dr in m_DeviceListDataSet.Tables[lDevHeaderTable].Select(relationShipData))
            {
                dr.Delete();
            }
        }

        /// <summary>
        /// Runs serviceSelectAll command on the OperatorPlatform
        /// </summary>
        /// <returns>True when the command runs</returns>
        public bool ServiceSelectAll()
        {
            return ExecuteGenericCommands(RELATIVE_URI_SERVICE_SELECTALL);
        }

        /// <summary>
        /// Runs the unserviceSelectAll command on the OperatorPlatform
        /// </summary>
        /// <returns>True when the command runs</returns>
        public bool UnserviceSelectAll()
        {
            return ExecuteGenericCommands(RELATIVE_URI_UNSERVICE_SELECTALL);
        }

        /// <summary>
        /// Runs the serviceSelectAllWithNodeNumber command on OperatorPlatform
        /// </summary>
        /// <returns>True when the command runs</returns>
        public bool ServiceSelectAllWithNodeNumber()
        {
            return ExecuteGenericCommands(RELATIVE_URI_SERVICE_SELECTALL_WITH_NODE);
        }

        /// <summary>
        /// Runs the serviceSelectAllWithoutNodeNumber command on OperatorPlatform
        /// </summary>
        /// <returns>True when the command runs</returns>
        public bool ServiceSelectAllWithoutNodeNumber()
        {
            return ExecuteGenericCommands(RELATIVE_URI_SERVICE_SELECTALL_WITHOUT_NODE);
        }

        /// <summary>
        /// Runs the serviceSelectByNodeNumber command on OperatorPlatform.
        /// </summary>
        /// <param name="A_nNodeNum"> Node Number for the required LLID</param>
        /// <returns>True when the command runs successfully</returns>
        public bool ServiceSelectByNodeNumber(int a_nNodeNum)
        {
            return ServiceSelectByNodeNumberHelper(a_nNodeNum, true);
        }

        /// <summary>
        /// Runs the unServiceSelectByNodeNumber command on OperatorPlatform.
        /// </summary>
        /// <param name="A_nNodeNum"> Node Number for the required LLID</param>
        /// <returns>True when the command runs successfully</returns>
        public bool UnserviceSelectByNodeNumber(int a_nNodeNum)
        {
            return ServiceSelectByNodeNumberHelper(a_nNodeNum, false);
        }

        /// <summary>
        /// This method helps ServiceSelect and UnServiceSelect.
        /// </summary>
        /// <param name="a_nNodeNum">The Node number for which Unservice select need to be done.</param>
        /// <param name="IsServiceSelect">Boolean to indicate Service select / Unservice select .
        /// Default is Service select.
        /// </param>
        /// <returns> True/False to indicate Success/failure</returns>
        private bool ServiceSelectByNodeNumberHelper(int a_nNodeNum, bool IsServiceSelect)
        {
            bool bRet = false;

            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svOutput = TSmartValueFactory.CreateSmartValue("obix:Nil");

            svInput.SetValue(a_nNodeNum);

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            // Both directions use the same integer input and Nil output. Only the target path
            // differs.
            if (IsServiceSelect)
                appOperation.RelativeLocation = RELATIVE_URI_SERVICE_SELECT_BY_NODENUMBER;
            else
                appOperation.RelativeLocation = RELATIVE_URI_UNSERVICE_SELECT_BY_NODENUMBER;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError())
                {
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);
                }
                bRet = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Runs the setNodeNumber command on OperatorPlatform.
        /// </summary>
        /// <returns>True when the command runs successfully</returns>
        public bool SetNodeNumber()
        {
            return ExecuteGenericCommands(RELATIVE_URI_SET_NODE_NUMBER);
        }

        /// <summary>
        /// Runs the clear command on OperatorPlatform
        /// </summary>
        /// <returns>True when the command runs successfully</returns>
        public bool ClearSelectedLLIDs()
        {
            return ExecuteGenericCommands(RELATIVE_URI_CLEAR);
        }

        /// <summary>
        /// Runs the clear command on OperatorPlatform. Takes an array of NodeNumbers 
        /// to be selected.
        /// </summary>
        /// <returns>True when the command runs successfully</returns>
        public bool ClearSelectedLLIDs(System.Collections.ArrayList a_nNodeNumbers)
        {
            string sErrorMsg = "";
            // Each listed node is service-selected first so that the clear command that follows
            // covers all of them.
            for (int i = 0; i < a_nNodeNumbers.Count; i++)
            {
                if (!ServiceSelectByNodeNumber(Convert.ToInt32(a_nNodeNumbers[i])))
                {
                    sErrorMsg = sErrorMsg + a_nNodeNumbers[i].ToString() + ", ";
                }
            }
            // The clear runs after the selection loop has completed, so it is only reached if no
            // selection call has thrown.
            bool bret = ExecuteGenericCommands(RELATIVE_URI_CLEAR);
            if (!string.IsNullOrEmpty(sErrorMsg))
            {
                sErrorMsg.Substring(0, (sErrorMsg.LastIndexOf(",") - 1));
                throw new TLLIDBindingInterfaceException("Service select LLID failed for Node Number : " + sErrorMsg + " All other selected extra devices were cleared.");
            }
            return bret;
        }

        /// <summary>
        /// Calls talk only to DRN operation
        /// </summary>
        /// <param name="nRefNum">Reference Number</param>
        /// <returns>True/False to indicate Success/Failure</returns>
        public bool TalkOnlyToDRN(int nRefNum)
        {
            bool bRet = false;

            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svOutput = TSmartValueFactory.CreateSmartValue("obix:Nil");

            svInput.SetValue(nRefNum);

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            appOperation.RelativeLocation = RELATIVE_URI_TALK_ONLY_TO_DRN;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError())
                {
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);
                }
                bRet = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Runs a generic command on OperatorPlatform
        /// </summary>
        /// <param name="a_sRelativeUri">Uri for which the OperatorPlatform command is run</param>
        /// <returns>True when the command runs successfully</returns>
        private bool ExecuteGenericCommands(string a_sRelativeUri)
        {
            bool bRet = false;

            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue("obix:Nil");
            // The input and output are the same obix:Nil object. These commands send and return
            // nothing beyond success or an error.
            TObjectMgr.TSmartValue svOutput = svInput;

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            appOperation.RelativeLocation = a_sRelativeUri;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError())
                {
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);
                }
                bRet = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// This method checks whether the node number selected for read write operations
        /// </summary>
        /// <param name="a_nNodeNumber">Node number of the selected LLID</param>
        /// <returns>True if the node is selected, False if not</returns>
        public bool IsNodeSelected(Int32 a_nNodeNumber)
        {
            bool bRet = false;

            //Create the required OBIX object for isNodeSelected operation.
            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svOutput = TSmartValueFactory.CreateSmartValue("obix:bool");

            svInput.SetValue(a_nNodeNumber);

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            appOperation.RelativeLocation = RELATIVE_URI_ISNODESELECETED;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);

                // A true result means the node is currently selected for index reads and writes.
                bRet = (bool)appOperation.OutputValue.GetValue();
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Upgrade LLID Firmware will read/write back with Link or other reason.
        /// </summary>
        /// <param name="a_pWorker"></param>
        /// <param name="a_pEventArgs"></param>
        /// <param name="a_pReferenceNumber"></param>
        /// <param name="a_nNodeNumber"></param>
        /// <returns>success operation - true/false</returns>
        public TLLIDBindingInterface.UpgradeLLIDFirmwareStatus  UpgradeLLIDFirmware(BackgroundWorker a_pWorker, DoWorkEventArgs a_pEventArgs, int a_pReferenceNumber, int a_nNodeNumber)
        {
            UpgradeLLIDFirmwareStatus lRet = TLLIDBindingInterface.UpgradeLLIDFirmwareStatus.v10_Initialized;

            //Create the OBIX locator to do upgrade.
            AppOperation lAppWriteServiceInput = new AppOperation();
            
            lAppWriteServiceInput.ServerAddress = this.ServerInstanceURI;
            
            TObjectMgr.TSmartValue svUpgradeIn = TSmartValueFactory.CreateSmartValue(UPGRADE_LLID_FIRMWARE_IN_SMARTVAL_TYPE);
            TObjectMgr.TSmartValue svUpgradeOut = TSmartValueFactory.CreateSmartValue("obix:ref");
            // The upgrade request sends both the DRN and the node number. Unlike Bind, there is no
            // sentinel to omit the node.
            svUpgradeIn.GetSmartValue("DRN").SetValue(a_pReferenceNumber);
            svUpgradeIn.GetSmartValue("nodeNumber").SetValue(a_nNodeNumber);

            lAppWriteServiceInput.InputValue = svUpgradeIn;
            lAppWriteServiceInput.OutputValue = svUpgradeOut;
            lAppWriteServiceInput.RelativeLocation = RELATIVE_URI_UPGRADE_LLIDFirmware;
            
            TOPBase.TStatus lStatus = lAppWriteServiceInput.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (lAppWriteServiceInput.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(lAppWriteServiceInput.GetOutputErrorMessage);

                svUpgradeOut = lAppWriteServiceInput.OutputValue;

                // can also get the output metaData or Instance metaData          
                TMetadata.IMetadata lIMetadata = lAppWriteServiceInput.OutputValue.InstanceMetadata;
                string lHref = "";
                if (lIMetadata != null)
                {
                    lHref = (lIMetadata as TMetadata.IPropertyAttributes).Href;
                }
                else
                {
                    lHref = (lAppWriteServiceInput.OutputValue.Metadata as TMetadata.IPropertyAttributes).Href;
                }
                
                
                //ActiveJobProgress
                if (ActiveJobProgress(a_pWorker, a_pEventArgs, lHref))
                {
                    // The status string is expected to look like "v<number>_<reason>". The number
                    // is the text between the first character and the first underscore. For
                    // example, "v12_UpgradeSucceed" has its underscore at index 3, so Substring(1,
                    // 2) gives "12", which casts to v12_UpgradeSucceed. If there is no underscore,
                    // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                    int idxLast = CurrentOperationStatusValue.IndexOf("_", System.StringComparison.OrdinalIgnoreCase);
                    // This cast depends on the enum values matching the number after the "v"
                    // prefix in the status text. Renumbering UpgradeLLIDFirmwareStatus would
                    // change how server statuses are read here.
                    lRet = (TLLIDBindingInterface.UpgradeLLIDFirmwareStatus)Convert.ToInt32(CurrentOperationStatusValue.Substring(1, (idxLast - 1)));
                    // Any status other than v12_UpgradeSucceed is raised as an exception, so a
                    // caller only receives a return value on success.
                    if (lRet != TLLIDBindingInterface.UpgradeLLIDFirmwareStatus.v12_UpgradeSucceed)
                    {
                        // The reason is everything after the first underscore. For "v3_WrongHWPN"
                        // that is "WrongHWPN".
                        string strReason = CurrentOperationStatusValue.Substring(idxLast + 1);
                        throw new TLLIDBindingInterfaceException("Upgrade not succeeded : " + strReason);
                        
                    }
                    
                    
                }
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }

            return lRet;

            }

        /// <summary>
        /// reads index from device
        /// </summary>
        /// <param name="a_nIndex">index</param>
        /// <param name="a_nValue">Outputs index name&int value Dictionary</param>
        /// <returns>Returns a dictionary with index name as key and int value as value</returns>
        public bool ReadIndex(int a_nIndex, out System.Collections.Generic.Dictionary<string,int> a_nValue)
        {
            bool bRet = false;

            //Create the required OBIX object for readIndex operation.
            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue("obix:int");
            TObjectMgr.TSmartValue svOutput = TSmartValueFactory.CreateSmartValue(INDEX_AND_VALUE_SMARTVAL_TYPE);

            svInput.SetValue(a_nIndex);

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            appOperation.RelativeLocation = RELATIVE_URI_READINDEX;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            svOutput = appOperation.OutputValue;
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);
                //now parse the  output
                a_nValue = ParseIndexOut(svOutput);
                bRet = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }
            return bRet;
        }

        /// <summary>
        /// Parses Index Out Smart Value from the operator platform and returns value for the index number
        /// requested.
        /// </summary>
        /// <param name="a_SVIndexOut">typed OBIX Smart Value containing Index out info</param>
        /// <returns></returns>
        private static  System.Collections.Generic.Dictionary<string, int> ParseIndexOut(TObjectMgr.TSmartValue svOut)
        {
            System.Collections.Generic.Dictionary<string, int> retDict = new System.Collections.Generic.Dictionary<string, int>();

            // Results for a plain integer value use the key "index<n>", the same form WriteIndex
            // expects, so a ReadIndex result can be passed straight back.
            string sIndex = "index" + svOut.GetSmartValue("index").GetValue().ToString();
            if (svOut.Contains("value"))
            {
                TObjectMgr.TSmartValue svValue = svOut.GetSmartValue("value");
                TMetadata.IMetadata metadata = svValue.Metadata;
                TMetadata.IEvoxMetadata evoxMetadata = metadata as TMetadata.IEvoxMetadata;
                string elementType = evoxMetadata.ElementTypeName;


                if (evoxMetadata.ElementTypeName.Equals("int"))
                {
                    int nValue = Convert.ToInt32(svValue.GetValue());
                    retDict.Add(sIndex, nValue);
                }
                else if (evoxMetadata.ElementTypeName.Equals("list")) 
                {
                    // For compound defs value returned is an obix list. So parse the list and extract value.
                    foreach (TObjectMgr.TSmartValue lsvOut in svValue.ConstituantSmartValues.Values)
                    {
                        if ((lsvOut.Metadata as TMetadata.IEvoxMetadata).ElementTypeName.Equals("int"))
                        {
                            retDict.Add(lsvOut.Name, Convert.ToInt32(lsvOut.GetValue()));
                        }
                    }
                }
                else if ((svOut.Metadata as TMetadata.IEvoxMetadata).ElementTypeName.Equals("int"))
                {
                    retDict.Add(sIndex, Convert.ToInt32(svOut.GetSmartValue("value").GetValue()));
                }

                // bit defs not handled here
            }
            else
            {
                string elementType = (svOut.Metadata as TMetadata.IEvoxMetadata).ElementTypeName;
                retDict.Add(svOut.Name, Convert.ToInt32(svOut.GetValue()));

            }

            return retDict;
        }


        /// <summary>
        /// writes to index in device
        /// </summary>
        /// <param name="a_nIndex">index</param>
        /// <param name="a_nVaue">Outputs index name&int value Dictionary</param>
        /// <returns>Out value</returns>
        public bool WriteIndex(int a_nIndex, System.Collections.Generic.Dictionary<string, int> a_nInValue, out System.Collections.Generic.Dictionary<string, int> a_nOutValue)
        {
            bool bRet = false;
            
            //Create the required OBIX object for writeIndex operation.
            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = this.ServerInstanceURI;
            TObjectMgr.TSmartValue svInput = TSmartValueFactory.CreateSmartValue(INDEX_AND_VALUE_SMARTVAL_TYPE);
            TObjectMgr.TSmartValue svOutput = TSmartValueFactory.CreateSmartValue(INDEX_AND_VALUE_SMARTVAL_TYPE);
            int nValue;
            string strKey = "index" + a_nIndex.ToString();
            // The input dictionary is keyed as "index" plus the number. For example, index 7 reads
            // key "index7". A missing key throws before anything is sent.
            if (!a_nInValue.TryGetValue(strKey, out nValue))
            {
                throw new TLLIDBindingInterfaceException("Index not found in the a_nInValue dictionary");
            }
            TObjectMgr.TSmartValue svInValue = TSmartValueFactory.CreateSmartValue("obix:int");
            svInValue.SetValue(nValue);
            // The value element is named "value" so that it replaces the "value" member of the
            // indexAndValue input.
            svInValue.Name = "value";

            svInput.GetSmartValue("index").SetValue(a_nIndex); 
            svInput.SetSmartValue("value", svInValue); 

            appOperation.InputValue = svInput;
            appOperation.OutputValue = svOutput;
            appOperation.RelativeLocation = RELATIVE_URI_WRITEINDEX;

            TOPBase.TStatus lStatus = appOperation.PerformOperation(null, null);
            if (lStatus == TOPBase.TStatus.STATUS_GOOD)
            {
                if (appOperation.HasOutputError() == true)
                    throw new TLLIDBindingInterfaceException(appOperation.GetOutputErrorMessage);

                svOutput = appOperation.OutputValue;

                a_nOutValue = ParseIndexOut(svOutput);

                bRet = true;
            }
            else
            {
                throw new TLLIDBindingInterfaceException("Operator Platform Operation command failed, Error code : " + lStatus.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// converts Bitdef index into respective strings of bits
        /// </summary>
        /// <param name="a_nProfileId">Profile Id</param>
        /// <param name="a_nIndex">Index</param>
        /// <param name="a_nValue">int value queried</param>
        /// <returns>Dictionary of subindex name as key and On/Off as bool value as bits and another string value</returns>
        public System.Collections.Generic.Dictionary<string, string> ConvertIntToBits(int a_nProfileId, 
                                                                                int a_nIndex, 
                                                                                int a_nValue)
        {
            System.Collections.Generic.Dictionary<string, string> dictBits = new System.Collections.Generic.Dictionary<string, string>();
            // access the Profile dataset
            string strIndexName;
            string strIndex = "index" + a_nIndex.ToString();
            //fictitious WHERE clause
            strIndexName = " ProfileId = " + a_nProfileId.ToString() + " AND IndexName = '" + strIndex +"'";
            foreach (DataRow dr in m_DeviceListDataSet.Tables["ProfileVarBitCompoundDef"].Select(strIndexName))
            {
                string strSubIndextName = dr["SubIndexName"].ToString();
                int nBitDefValue = Convert.ToInt32(dr["BitDefValue"]);
                // Each bit definition is a mask. It is "On" only when every bit of the mask is set
                // in the value. For example, mask 4 with value 6 gives 4 & 6 = 4, so "On". Mask 1
                // with value 6 gives 0, so "Off". The cast keeps only the low 8 bits of the AND.
                byte nBitOnVale =  (byte) (nBitDefValue & a_nValue);
                
                string strBit;
                if (nBitDefValue == nBitOnVale)
                    {
                        strBit = "On";
                    }
                else
                    {
                        strBit = "Off";
                    }
                dictBits.Add(strSubIndextName, strBit);
               
            }
            return dictBits;       
        }

        /// <summary>
        /// converts Bitdef index into respective strings of bits
        /// </summary>
        /// <param name="a_nProfileId">Profile Id</param>
        /// <param name="a_nIndex">Index</param>
        /// <param name="a_nValue">int value queried</param>
        /// <returns>Dictionary of subindex name as key and On/Off as bool value as bits and another string value</returns>
        public int ConvertBitsToInt(int a_nProfileId,
                                    int a_nIndex,
                                    System.Collections.Generic.Dictionary<string, string> a_bitValue)
        {
            int nBitNumber = 0;
            const int BITVALUE_SHIFTFACTOR = 2;
            // access the Profile dataset
            string strIndexName;
            string strIndex = "index" + a_nIndex.ToString();
            //fictitious WHERE clause
            strIndexName = " ProfileId = " + a_nProfileId.ToString() + " AND IndexName = '" + strIndex + "'";
            DataRow[] drBit = m_DeviceListDataSet.Tables["ProfileVarBitCompoundDef"].Select(strIndexName);
            int nSum = 0;
            int n = 1;
            foreach (DataRow dr in drBit)
            {
                string strSubIndextName = dr["SubIndexName"].ToString();
                string strBitValue;
                    a_bitValue.TryGetValue(strSubIndextName, out strBitValue);
                    byte nBitValue;
                    // set this BitValue
                    if (strBitValue == "On")
                    {
                        nBitValue = 1;
                    }
                    else
                    {
                        nBitValue = 0;
                    }
                    nBitNumber = nBitNumber + nBitValue * Convert.ToInt32(dr["BitDefValue"]);
                    n++;

                nSum = nSum + Convert.ToInt32(dr["BitDefValue"]);
            }

            return nBitNumber;
        }        
        
        /// <summary>
        /// Parses the specified Device List SmartValue and stores the data in the specified Device list in the application model
        /// </summary>
        /// <param name="a_SmartValue">Device List that is to be parsed</param>
        /// <param name="a_ListType">Type of the device list being parsed, This determines the list in the app model to store the data</param>
        private void ParseDeviceList(TObjectMgr.TSmartValue a_smartValue, TLLIDBindingInterface.LLID_DeviceListsType a_ListType,
                                     BackgroundWorker a_bg, DoWorkEventArgs a_ea)
        {
            int iDeviceCount = a_smartValue.ConstituantSmartValues.Count;
            int iCount = 0;
            foreach (TObjectMgr.TSmartValue sv in a_smartValue.ConstituantSmartValues.Values)
            {
                // Progress is only reported when a worker is passed. The discovered, missing and
                // extra reads pass null and parse silently.
                if (a_bg != null)
                {
                    string sStatus;
                    iCount++;
                    sStatus = @"Reading device: " + iCount + @" of " + iDeviceCount;
                    // Integer division rounds down before the conversion. For example, device 3 of
                    // 8 reports 300 / 8 = 37 percent. The loop body only runs when the count is at
                    // least 1, so the divisor is never 0 here.
                    int percentComplete = Convert.ToInt32(iCount * 100 / iDeviceCount);
                    a_bg.ReportProgress(percentComplete, sStatus);
                }

                ParseEachDevice(sv, a_ListType);
            }
            if (a_bg != null)
            {
                a_bg.ReportProgress(100, "Completed.");
            }
        }

        /// <summary>
        /// Parses each device and copies to the Application model and also to the App view 
        /// by populating the dataset.
        /// </summary>
        /// <param name="a_SVDevice">Device in a SmartValue rep</param>
        /// <param name="a_ListType">List which this device belongs to</param>
        private void ParseEachDevice(TObjectMgr.TSmartValue a_SVDevice, TLLIDBindingInterface.LLID_DeviceListsType a_ListType)
        {
            DataRow drDev;
            string sDevHeaderTable;
            if (a_ListType == LLID_DeviceListsType.REQUIRED)
            {
                sDevHeaderTable = @"RequiredDevHeader";
            }
            else
            {
                sDevHeaderTable = @"DiscoveredDevHeader";
            }

           
                TMetadata.IMetadata IMetadata = a_SVDevice.InstanceMetadata;
                string sHref = "";
                if (IMetadata != null)
                {
                    sHref = (IMetadata as TMetadata.IPropertyAttributes).Href;
                }
                else
                {
                    sHref = (a_SVDevice.Metadata as TMetadata.IPropertyAttributes).Href;
                }
                int nDRN = (int)a_SVDevice.GetSmartValue("DRN").GetValue();

            // In the discovered list, a device whose href contains "E" gets no row in either
            // table, and its varVals are not parsed. Other list types are not filtered this way.
            if (a_ListType.Equals(TLLIDBindingInterface.LLID_DeviceListsType.DISCOVERED) && sHref.Contains("E"))
            {
                // do not process the discordance(reserved DRN) while parsing discovered devices
                // DO NOT create a dataset row
            }
            else
            {
                drDev = m_DeviceListDataSet.Tables[sDevHeaderTable].NewRow();
                string sDisplayName;
                if (IMetadata != null)
                {
                    sDisplayName = (IMetadata as TMetadata.IPropertyAttributes).DisplayName;
                }
                else
                {
                    sDisplayName = (a_SVDevice.Metadata as TMetadata.IPropertyAttributes).DisplayName;
                }
                 if ((a_ListType.Equals(TLLIDBindingInterface.LLID_DeviceListsType.EXTRA)) &&
                     string.IsNullOrEmpty(sDisplayName))
                {
                    // Extra devices without a display name get a placeholder so the row is not
                    // shown blank.
                    drDev["DisplayName"] = "Extra Device (Unspecified)";
                }
                else
                {
                    drDev["DisplayName"] = sDisplayName;
                }
                    drDev["Href"] = sHref;

                int nHWRev = (int)a_SVDevice.GetSmartValue("HWRev").GetValue();
                drDev["HWRev"] = nHWRev;

                int nSWRev = (int)a_SVDevice.GetSmartValue("SWRev").GetValue();
                drDev["SWRev"] = nSWRev;

                // profile element
                TMetadata.IMetadata IMetadataProfile = a_SVDevice.GetSmartValue("profile").InstanceMetadata;
                string sProfileRef = "";
                if (IMetadataProfile != null)
                {
                    sProfileRef = (IMetadataProfile as TMetadata.IPropertyAttributes).Href;
                }
                else
                {
                    sProfileRef = (a_SVDevice.GetSmartValue("profile").Metadata as TMetadata.IPropertyAttributes).Href;
                }
               
                // A device with no profile href is stored with an empty ProfileRef and ProfileId
                // 0.
                if (string.IsNullOrEmpty(sProfileRef))
                {
                    drDev["ProfileRef"] = "";
                    drDev["ProfileId"] = 0;
                }
                else
                {
                    drDev["ProfileRef"] = sProfileRef;
                    // ProfileId is the last path segment of the profile href. For example,
                    // ".../profiles/17" gives 17. The segment must be numeric or Convert.ToInt32
                    // throws FormatException.
                    int nIndex = sProfileRef.LastIndexOf("/", System.StringComparison.OrdinalIgnoreCase);
                    int nProfileId = Convert.ToInt32(sProfileRef.Substring(nIndex + 1));
                    drDev["ProfileId"] = nProfileId;
                }

                drDev["DRN"] = nDRN;
                drDev["HWPartNum"] = a_SVDevice.GetSmartValue("HWPartNum").GetValue();
                drDev["SWPartNum"] = a_SVDevice.GetSmartValue("SWPartNum").GetValue();

                /// Additional Columns specifically for Discovered
                object ovalue = System.DBNull.Value;
                switch (a_ListType)
                {
                    case TLLIDBindingInterface.LLID_DeviceListsType.REQUIRED:
                        {
                            // do nothing - no additional columns to store.
                            break;
                        }
                    case TLLIDBindingInterface.LLID_DeviceListsType.MISSING:
                        {
                            // Missing devices have no date code from the server, so "0" is stored.
                            drDev["SerializedDateCode"] = "0";

                            object value;
                            if (a_SVDevice.Contains("status"))
                            {
                                value = a_SVDevice.GetSmartValue("status").GetValue();
                                // A missing device with no status, or an empty status, is shown as
                                // "v0_NotDiscovered".
                                if ((string)value == "")
                                {
                                    value = "v0_NotDiscovered";
                                }
                            }
                            else
                            {
                                value = "v0_NotDiscovered";
                            }
                            drDev["BindingStatus"] = value;
                            break;
                        }
                    // The default case covers the discovered and extra lists. Only these carry
                    // nodeNumber, serializedDateCode and status, and they store the node number on
                    // each variable row too. For required and missing devices, ovalue stays
                    // DBNull.
                    default:
                        {
                            ovalue = a_SVDevice.GetSmartValue("nodeNumber").GetValue();
                            drDev["NodeNumber"] = ovalue;
                            drDev["SerializedDateCode"] = a_SVDevice.GetSmartValue("serializedDateCode").GetValue();
                            drDev["BindingStatus"] = a_SVDevice.GetSmartValue("status").GetValue();
                            break;
                        }
                }

                // DeviceListsType is only written for the shared discovered table, where it
                // separates discovered, missing and extra rows. The required table holds a single
                // list and is not tagged.
                if (a_ListType != TLLIDBindingInterface.LLID_DeviceListsType.REQUIRED)
                {
                    drDev["DeviceListsType"] = a_ListType;
                }
                // The header row is added before its variable rows, which share its DRN.
                m_DeviceListDataSet.Tables[sDevHeaderTable].Rows.Add(drDev);

                // varVals property
                TObjectMgr.TSmartValue svVarVals = a_SVDevice.GetSmartValue("varVals");
                foreach (TObjectMgr.TSmartValue sv in svVarVals.ConstituantSmartValues.Values)
                {
                    ParseEachVarListItem(sv, (int)nDRN, a_ListType, ovalue);
                }
            }
        }

        /// <summary>
        /// Parses the VarList of each device
        /// </summary>
        /// <param name="a_SVVarItem">SmartValue that contains an element of VarVals</param>
        /// <param name="a_RefNum">Reference number of the device containing this variable item</param>
        /// <param name="a_ListType">List that contains the device containing this VarItem</param>
        private void ParseEachVarListItem(TObjectMgr.TSmartValue a_SVVarItem, int a_RefNum, TLLIDBindingInterface.LLID_DeviceListsType a_ListType, object a_nNodeNum)
        {
            DataRow drDevVarItem;
            string sDevVarTable;
            if (a_ListType == LLID_DeviceListsType.REQUIRED)
            {
                sDevVarTable = @"ReqDevVarList";
            }
            else
            {
                sDevVarTable = @"DiscDevVarList";
            }
            drDevVarItem = m_DeviceListDataSet.Tables[sDevVarTable].NewRow();
            drDevVarItem["DRN"] = (int)a_RefNum;

            string sIndexName = a_SVVarItem.Name;
            drDevVarItem["IndexName"] = sIndexName;
            int nValue = (int)a_SVVarItem.GetValue();
            drDevVarItem["IndexValue"] = nValue;

            // adding nodenumber only for Discovered and Extra devices.
            if (a_ListType != LLID_DeviceListsType.REQUIRED)
            {
                drDevVarItem["NodeNumber"] = a_nNodeNum;
            }

            m_DeviceListDataSet.Tables[sDevVarTable].Rows.Add(drDevVarItem);
        }

        /// <summary>
        /// Parses the Profile List from the output of evoxService discover api
        /// </summary>
        /// <param name="a_SVProfile">SmartValue that contains the profile list</param>
        /// <param name="sProfDisplayName">Out param - can be getter/setter</param>
        private void ParseEachProfile(TObjectMgr.TSmartValue a_SVProfile, out string sProfDisplayName)
        {
            DataRow drProfile;
            string sProfileHeaderTable = "ProfileHeader";

            drProfile = m_DeviceListDataSet.Tables[sProfileHeaderTable].NewRow();

            TMetadata.IMetadata IMetadata = a_SVProfile.InstanceMetadata;
            // Get sDisplayVal
            string sDisplayVal = "";
            if (IMetadata != null)
            {
                sDisplayVal = (IMetadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            else
            {
                sDisplayVal = (a_SVProfile.Metadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            drProfile["DisplayName"] = sDisplayVal;
            sProfDisplayName = sDisplayVal;

            // Get href
            string sHref = "";
            if (IMetadata != null)
            {
                sHref = (IMetadata as TMetadata.IPropertyAttributes).Href;
            }
            else
            {
                sHref = (a_SVProfile.Metadata as TMetadata.IPropertyAttributes).Href;
            }
            drProfile["Href"] = sHref;

            // A profile href is expected to start with "<id>/". For example, "17/" gives 17.
            // Without a "/", IndexOf returns -1 and Substring throws.
            int nProfileID = Convert.ToInt32(sHref.Substring(0, sHref.IndexOf("/")));
            drProfile["ProfileId"] = nProfileID;


            int nHWPartNum = (int)a_SVProfile.GetSmartValue("HWPartNum").GetValue();
            drProfile["HWPartNum"] = nHWPartNum;

            int nSWPartNum = (int)a_SVProfile.GetSmartValue("SWPartNum").GetValue();
            drProfile["SWPartNum"] = nSWPartNum;

            drProfile["FullHWPartNum"] = a_SVProfile.GetSmartValue("FullHWPartNum").GetValue();
            drProfile["FullSWPartNum"] = a_SVProfile.GetSmartValue("FullSWPartNum").GetValue();


            m_DeviceListDataSet.Tables[sProfileHeaderTable].Rows.Add(drProfile);

            //Get varDefs
            TObjectMgr.TSmartValue svVarDefs = a_SVProfile.GetSmartValue("varDefs");
            foreach (TObjectMgr.TSmartValue sv in svVarDefs.ConstituantSmartValues.Values)
            {
                ParseEachProfVarListItem(sv, nProfileID);
            }
        }

        /// <summary>
        /// Parses the VarList of each Profile
        /// </summary>
        /// <param name="a_SVVarItem">SmartValue that contains an element of VarDefs</param>
        /// <param name="a_nProfileId">Profile Id of the profile containing this variable item</param>
        private void ParseEachProfVarListItem(TObjectMgr.TSmartValue a_SVVarItem, int a_nProfileId)
        {
            DataRow drProfileVarItem;
            string sProfileVarTable = "ProfileVarList";
            drProfileVarItem = m_DeviceListDataSet.Tables[sProfileVarTable].NewRow();
            drProfileVarItem["ProfileId"] = (int)a_nProfileId;

            string sIndexName = a_SVVarItem.Name;
            drProfileVarItem["IndexName"] = sIndexName;

            TMetadata.IMetadata IMetadata = a_SVVarItem.InstanceMetadata;
            string sDisplayVal = "";

            if (IMetadata != null)
            {
                sDisplayVal = (IMetadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            else
            {
                sDisplayVal = (a_SVVarItem.Metadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            drProfileVarItem["DisplayName"] = sDisplayVal;

            object oValue;
            // When absent, isInput, isOutput and nonVolatile default to true, while
            // isUserAccessible defaults to false.
            if (a_SVVarItem.Contains("isInput"))
            {
                oValue = a_SVVarItem.GetSmartValue("isInput").GetValue();
            }
            else
            {
                oValue = true;
            }
            drProfileVarItem["IsInput"] = oValue;

            if (a_SVVarItem.Contains("isOutput"))
            {
                oValue = a_SVVarItem.GetSmartValue("isOutput").GetValue();
            }
            else
            {
                oValue = true;
            }
            drProfileVarItem["IsOutput"] = oValue;

            if (a_SVVarItem.Contains("nonVolatile"))
            {
                oValue = a_SVVarItem.GetSmartValue("nonVolatile").GetValue();
            }
            else
            {
                oValue = true;
            }
            drProfileVarItem["NonVolatile"] = oValue;

            oValue = a_SVVarItem.GetSmartValue("byteLength").GetValue();
            drProfileVarItem["ByteLength"] = oValue;

            if (a_SVVarItem.Contains("isUserAccessible"))
            {
                oValue = a_SVVarItem.GetSmartValue("isUserAccessible").GetValue();
            }
            else
            {
                oValue = false;
            }
            drProfileVarItem["IsUserAccessible"] = oValue;

            if (a_SVVarItem.Contains("indexType"))
            {
                oValue = a_SVVarItem.GetSmartValue("indexType").GetValue();
            }
            else 
            {
                // An absent indexType is stored as an empty string rather than DBNull.
                oValue = "";
            }
            drProfileVarItem["IndexTypeVal"] = oValue;


            // update this for bit/ compound def. 
            DeviceVarDefType lDefNonBitCompound = DeviceVarDefType.NONE;
            if (a_SVVarItem.Contains("bitDef"))
            {
                lDefNonBitCompound = DeviceVarDefType.BIT_DEF;
            }
            else if (a_SVVarItem.Contains("compoundDef"))
            {
                lDefNonBitCompound = DeviceVarDefType.COMPOUND_DEF;
                // Only compound definitions store a compound count. Bit and plain definitions
                // leave NumberOfCompounds unset.
                int nNumberOfCompounds = (int)a_SVVarItem.GetSmartValue("numberOfCompoundValues").GetValue();
                drProfileVarItem["NumberOfCompounds"] = nNumberOfCompounds;
            }

            drProfileVarItem["BitCompoundType"] = lDefNonBitCompound;
            // The variable row is added before its bit or compound sub-rows. Those sub-rows point
            // back through ProfileId and IndexName.
            m_DeviceListDataSet.Tables[sProfileVarTable].Rows.Add(drProfileVarItem);


            if (lDefNonBitCompound.Equals(DeviceVarDefType.BIT_DEF))
            {
                TObjectMgr.TSmartValue svVarItem = a_SVVarItem.GetSmartValue("bitDef");
                foreach (TObjectMgr.TSmartValue sv in svVarItem.ConstituantSmartValues.Values)
                {
                    ParseEachProfVarDefIndex(sv, a_nProfileId, sIndexName, lDefNonBitCompound);
                }
            }

            else if (lDefNonBitCompound.Equals(DeviceVarDefType.COMPOUND_DEF))
            {
                TObjectMgr.TSmartValue svVarItem = a_SVVarItem.GetSmartValue("compoundDef");
                foreach (TObjectMgr.TSmartValue sv in svVarItem.ConstituantSmartValues.Values)
                {
                    ParseEachProfVarDefIndex(sv, a_nProfileId, sIndexName, lDefNonBitCompound);
                }
            }
        }

        /// <summary>
        /// Copies the Var processed Def for each sub index
        /// </summary>
        /// <param name="a_nProfileId">Profile Id which contains the var</param>
        /// <param name="a_nBDefValue">Var processed value that can be stored in the variable</param>
        /// <param name="a_nByteLen">Byte Length in case of a compound var</param>
        /// <param name="a_nByteOffset">Offset in case of a compound var</param>
        private void ParseEachProfVarDefIndex(TObjectMgr.TSmartValue a_SmartVal, 
                        int a_nProfileId, string a_sIndexName, DeviceVarDefType bVarDefType)
        {
            DataRow drProfVarDefain;
            string sProfVarDefain = "ProfileVarBitCompoundDef";
            drProfVarDefain = m_DeviceListDataSet.Tables[sProfVarDefain].NewRow();
            drProfVarDefain["ProfileId"] = (int)a_nProfileId;
            drProfVarDefain["IndexName"] = a_sIndexName;

            string sIndexName = a_SmartVal.Name;
            drProfVarDefain["SubIndexName"] = sIndexName;

            TMetadata.IMetadata IMetadata = a_SmartVal.InstanceMetadata;
            string sDisplayName = "";

            if (IMetadata != null)
            {
                sDisplayName = (IMetadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            else
            {
                sDisplayName = (a_SmartVal.Metadata as TMetadata.IPropertyAttributes).DisplayName;
            }
            drProfVarDefain["DisplayName"] = sDisplayName;

            // Bit sub-rows hold only a mask in BitDefValue. Compound sub-rows hold only a byte
            // length and offset. The other columns stay empty.
            if (bVarDefType.Equals(DeviceVarDefType.BIT_DEF))
            {
                int nBitDefValue = (int)a_SmartVal.GetValue();
                drProfVarDefain["BitDefValue"] = nBitDefValue;
            }
            else // COMPOUND_DEF
            {
                int nByteLength = (int)a_SmartVal.GetSmartValue("byteLength").GetValue();
                drProfVarDefain["CompoundByteLength"] = nByteLength;
                int nByteOffSet = (int)a_SmartVal.GetSmartValue("byteOffset").GetValue();
                drProfVarDefain["CompoundOffSet"] = nByteOffSet;
            }
            m_DeviceListDataSet.Tables[sProfVarDefain].Rows.Add(drProfVarDefain);
        }

        /// <summary>
        /// Parsesthe index type lis
        /// </summary>
        /// <param name="a_svIndexType">SmartValue contains the index type list</param>
        /// <param name="sProfDisplayName">Out param to retrieve display name for indexType</param>
        private void ParseIndexTypeList(TObjectMgr.TSmartValue a_svIndexType, out string sProfDisplayName)
        {
            DataRow drIndexType;
            drIndexType = m_DeviceListDataSet.Tables["IndexTypeList"].NewRow();

            string strIndexType = a_svIndexType.Name;
            drIndexType["IndexTypeName"] = strIndexType;

            TMetadata.IMetadata IMetadata = a_svIndexType.InstanceMetadata;
            string sDisplayName = IMetadata != null ? (IMetadata as TMetadata.IPropertyAttributes).DisplayName :
                                      (a_svIndexType.Metadata as TMetadata.IPropertyAttributes).DisplayName;
            drIndexType["DisplayName"] = sDisplayName;
            sProfDisplayName = sDisplayName;

            // isSigned defaults to false when absent. The && means the value is only unboxed when
            // the element exists.
            object value = a_svIndexType.Contains("isSigned") && (bool)a_svIndexType.GetSmartValue("isSigned").GetValue();
            drIndexType["IsSigned"] = value;
            
            // When absent, length defaults to 1 and offset to 0.
            value = a_svIndexType.Contains("length") ? a_svIndexType.GetSmartValue("length").GetValue() : 1;
            drIndexType["Length"] = value;

            value = a_svIndexType.Contains("offset") ? a_svIndexType.GetSmartValue("offset").GetValue() : 0;
            drIndexType["Offset"] = value;

            const int MULTIPLIER_DEFAULT = 1;
            // When absent, the multiplier defaults to 1, which InterpretDataType treats as an
            // integral or boolean type.
            value = a_svIndexType.Contains("multiplier") ? a_svIndexType.GetSmartValue("multiplier").GetValue() : MULTIPLIER_DEFAULT;
            drIndexType["Multiplier"] = value;

            // An absent invalidValue is stored as DBNull, not 0, so 0 remains usable as a real
            // value.
            drIndexType["InvalidVal"] = a_svIndexType.Contains("invalidValue") ? a_svIndexType.GetSmartValue("invalidValue").GetValue() : System.DBNull.Value;

            drIndexType["Description"] = a_svIndexType.Contains("description") ? a_svIndexType.GetSmartValue("description").GetValue() : "";

            drIndexType["UnitText"] = a_svIndexType.Contains("unit") ? a_svIndexType.GetSmartValue("unit").GetValue() : "";

            // At this point "value" still holds the multiplier assigned just above, not the type
            // name. This line must stay after the multiplier step. The (int) unbox also requires
            // the server's multiplier to arrive as a boxed int.
            drIndexType["DataType"] = InterpretDataType(strIndexType, (int)value);

            m_DeviceListDataSet.Tables["IndexTypeList"].Rows.Add(drIndexType);
        }

        /// <summary>
        /// Derives the data type of an index type from its name and multiplier
        /// </summary>
        /// <param name="a_sIndexTypeName">Index whose type is to be interpreted</param>
        /// <param name="a_nMultiplifier">Multiplier of the index</param>
        /// <returns></returns>
        private static string InterpretDataType(string a_sIndexTypeName, int a_nMultiplifier)
        {
            string sRet;
            if (a_nMultiplifier == 1)
            {
                // Only a multiplier of exactly 1 gives an integral type. The index type named "v5"
                // is then "bool" and every other name is "int". Any other multiplier gives "real",
                // for example 10 gives "real".
                sRet = a_sIndexTypeName == "v5" ? "bool" : "int";
            }
            else
            {
                sRet = "real";
            }
            return sRet;
        }

        #endregion //Methods

        #region Enums

        /// <summary>
        /// These values are stored in the BitCompoundType column. NONE is 1, not 0.
        /// </summary>
        private enum DeviceVarDefType : int
        {
            NONE = 1,
            BIT_DEF = 2,
            COMPOUND_DEF = 3,
        }

        /// <summary>
        /// These values are stored in DeviceListsType and used in row filters such as
        /// RemoveExtraDevice, so they must stay stable.
        /// </summary>
        private enum LLID_DeviceListsType : int
        {
            REQUIRED = 1,
            DISCOVERED = 2,
            MISSING = 3,
            EXTRA = 4,
        }

        /// <summary>
        /// Each value equals the number after the "v" in the server's status text.
        /// UpgradeLLIDFirmware converts the text to this enum by that number.
        /// </summary>
        public enum UpgradeLLIDFirmwareStatus : int
        {
            v0_NoApp = 0,
            v1_WrongNodeNumber = 1,
            v2_WrongDRN = 2,
            v3_WrongHWPN = 3,
            v4_NoNodeSelected = 4,
            v5_FailToSetNodeNo = 5,
            v6_FailToEnableProgramming = 6,
            v7_FailToRetrieveInfo = 7,
            v9_FailToFinishProgramming = 9,
            v10_Initialized = 10,
            v11_FailtoVerifySoftwarePartNumber = 11,
            v12_UpgradeSucceed = 12,
        }

        #endregion //Enums
    }
}
