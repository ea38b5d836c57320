/*
 * Keeps a controller's software point, hardware point, data log and dimension configuration as
 * smart data. It fills that data from the device by batch URI reads and merges configuration read
 * from a points file into it. It also writes the data back out as a tagged points file. A device
 * read runs the software read and then the hardware read; each clears its store, follows the
 * listing's hrefs to type objects and then to instances, and on success keeps a deep copy in a
 * retr_ field. A merge reads the file into fresh stores and snapshots the live ones. It then
 * compares key by key, and on any conflict it restores the snapshot and throws. Writing either
 * builds a whole file in one pass, or writes one section to a temp file that
 * TOfflineUtilities.UpdatePtConfigFile folds into an existing file. m_swPtData serves as its own
 * lock object for clearing, adding and copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using OPSupport.Exceptions;
using System.Collections.Concurrent;
using System.Linq;

using TMetadata;
using TOPBase;
using TOPKernel;
using TObjectModel;
using ToBIX;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace OPSupport.App
{
    /// <summary>
    /// Access point database
    /// </summary>
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {

        #region - Constructors for the Class

        /// <summary>
        /// Constructor
        /// </summary>
        public AppPointConfig()
            : base()
        {
            Initialize();
        }
        /// <summary>
        /// Constructor for a given device
        /// </summary>
        /// <param name="l_device"></param>
        public AppPointConfig(IDevice l_device)
            : base()
        {
            // Assigning through the _TDevice property also sets _DeviceType and ServerAddress.
            // l_device must not be null, because the next line reads its ConnectionInfo.
            // Initialize runs last, so it sees the device and address already set.
            _TDevice = l_device;
            ServerAddress = l_device.ConnectionInfo.Address;
            Initialize();
        }
        #endregion

        #region private member data
        /// <summary>
        /// SmartData pointer that holds software point information light
        /// </summary>
        private TSmartData m_pointSmartDataLight = null;
        /// <summary>
        /// public bool indicating point and data log config is allowed or not
        /// </summary>
        static bool m_allowDatalogConfig = false;
        /// <summary>
        /// Device type written to the ControllerInfo section by CreatePtConfigFile when no device
        /// is set.
        /// </summary>
        private DeviceType m_ControllerType = DeviceType.Undefined;

        /// <summary>
        /// Enterprise URI for EVOX requests
        /// </summary>
        private const string EVOX_URI = "/evox";
        /// <summary>
        /// SoftWare URI
        /// </summary>
        private const string SOFTWARE_URI = "/point";
        /// <summary>
        /// Indicates whether dimensions in the point is used by the controller or not
        /// </summary>
        bool m_IsControllerDimensionsUsed = false;
        /// <summary>
        /// Hardware URI
        /// </summary>
        string m_HardwareUri = "/hardware";
        //Add the configuartion file that is read/written from/to
        string m_ptConfigFileName = "";
        private readonly Dictionary<string, string> m_usedHwPtList = new Dictionary<string, string>();

        /// <summary>
        /// Created lazily by IMCDeviceConfig. The file writers test it for null and write an empty
        /// IMCDeviceConfig section when it was never created.
        /// </summary>
        AppIMCDeviceConfig m_appIMCDeviceConfig = null;
        AppTGP2Info m_appTGP2Info = null;

        /// <summary>
        /// SmartData to temporarily store the dataLog content of the point that is to be imported
        /// </summary>
        TSmartData m_dataLogData = null;

        /// <summary>
        ///  private reference to the point dimension list manager.
        /// </summary>
        private AppPointDimensionList m_dimensionList = null;

        /// <summary>
        /// SmartData of all the dimensions in the point that is imported
        /// </summary>
        TSmartData m_dimensionsInFile = null;
        /// <summary>
        /// SmartData to temporarily store the dimension information
        /// </summary>
        TSmartData m_DimensionsData = null;
        /// <summary>
        /// Store from the server that only works for hardware points
        /// </summary>
        ArrayList m_hardwareList = null;

        /// <summary>
        /// Hardware point values keyed by instance URI, filled by ReadHWPtConfigFromDevice and
        /// written in the HardwarePoints section.
        /// </summary>
        TSmartData m_hwPtData = null;
        /// <summary>
        /// Maps each software point type URI to its parsed "max" facet. It is cleared at the start
        /// of every software read, and MAX_POINTSLIST reloads it while it has fewer than 9 entries.
        /// </summary>
        Hashtable m_maxPoints = null;
        List<string> m_pointURIs = null;
        /// <summary>
        /// List of software points that have this property lockConfig = true
        /// </summary>
        List<string> m_nonConfigLockPtURIs = null;
        /// <summary>
        /// Software point values keyed by instance URI with a trailing "/". This object is also the
        /// lock taken around its own clear, add and deep-copy steps.
        /// </summary>
        TSmartData m_swPtData = null;
        IDevice m_tdevice = null;
        /// <summary>
        /// Deep copies of the hardware and software stores, taken only after a read that ends with
        /// TStatus.OK.
        /// </summary>
        TSmartData retr_hwPtData = null;
        TSmartData retr_swPtData = null;
        /// <summary>
        /// Created on first use by the AppRegistry property.
        /// </summary>
        IAppRegistry m_AppRegistry = null;
        /// <summary>
        /// Filled on first use by the UserCreatedPts property.
        /// </summary>
        TSmartValue m_svUserCreatedPts = null;
        /// <summary>
        /// List of dimensions  used by software points on point configuration panes
        /// </summary>
        List<TDimension> m_MergedDimension = new List<TDimension>();

        /// <summary>
        /// This Dictionary is the Raw : {Dimensionality + Units} Map
        /// </summary>
        Dictionary<KeyValuePair<string, string>, string> m_dimensionalityMapping;
        private int m_pointDownloadBatchSize = 10;
        #endregion
                
        #region Properties

        /// <summary>
        /// Property indicating whether point and data log config is allowed or not
        /// </summary>
        public static bool AllowDatalogConfig
        {
            // The backing field is static, so a value set through any instance is seen by all
            // instances.
            get
            {
                return m_allowDatalogConfig;
            }
            set
            {
                m_allowDatalogConfig = value;
            }
        }

        /// <summary>
        /// Property to access the Point data light that has 
        /// minimal information about points required for TGP2 Editor
        /// </summary>
        public TSmartData SWPointDataForTgp2Editor
        {
            get
            {
                // Online connections get the light point data and offline ones get the full
                // software point data. _TDevice must be set before this get, since its
                // ConnectionInfo is read.
                if (!_TDevice.ConnectionInfo.ConnectionType.Equals(ConnectionType.Offline))
                    return m_pointSmartDataLight;
                else
                    return m_swPtData;
            }
        }
        /// <summary>
        /// Property to access the software point data populated using obix
        /// </summary>
        public TSmartData SWPointData
        {
            get
            {
                return m_swPtData;
            }
            set
            {
                m_swPtData = value;
            }
        }
        public TSmartData SWPointLightData
        {
            get
            {
                return m_pointSmartDataLight;
            }
        }

        /// <summary>
        /// Property to access the hardware point data populated using obix
        /// </summary>
        public TSmartData HWPointData
        {
            get
            {
                return m_hwPtData;
            }
            set
            {
                m_hwPtData = value;
            }
        }

        /// <summary>
        /// Property to get the app imc device instance
        /// </summary>
        public AppIMCDeviceConfig IMCDeviceConfig
        {
            get
            {
                // The child is created once, but ServerAddress is copied on every get when it is
                // non-empty, so a later address change reaches the child on its next use.
                if (m_appIMCDeviceConfig == null)
                    m_appIMCDeviceConfig = new AppIMCDeviceConfig();
                if (!string.IsNullOrEmpty(ServerAddress))
                    m_appIMCDeviceConfig.ServerAddress = ServerAddress;
                // The device type is copied only while the child's type is still Undefined. A child
                // that already has a type keeps it after this get.
                if (m_appIMCDeviceConfig._DeviceType == DeviceType.Undefined)
                    m_appIMCDeviceConfig._DeviceType = this._DeviceType;
                
                return m_appIMCDeviceConfig;
            }
        }

        /// <summary>
        /// Property to get the app tgp2 Info
        /// </summary>
        public AppTGP2Info TGP2Info
        {
            get
            {
                // Same lazy pattern as IMCDeviceConfig: the address is copied on each get, and the
                // device type only while the child's type is still Undefined.
                if (m_appTGP2Info == null)
                    m_appTGP2Info = new AppTGP2Info();
                if (!string.IsNullOrEmpty(ServerAddress))
                    m_appTGP2Info.ServerAddress = ServerAddress;
                if (m_appTGP2Info._DeviceType == DeviceType.Undefined)
                    m_appTGP2Info._DeviceType = this._DeviceType;
               
                return m_appTGP2Info;
            }
        }

        /// <summary>
        /// This Dictionary is the Raw : {Dimensionality + Units} Map
        /// </summary>
        public Dictionary<KeyValuePair<string, string>, string> RawValueDimensionalityMapping
        {
            get
            {
                // The mapping is rebuilt when it is null or empty. If
                // GetRawValueDimensionalityMapping returns an empty map, every get builds it
                // again.
                if (m_dimensionalityMapping == null || m_dimensionalityMapping.Count == 0)
                    m_dimensionalityMapping = GetRawValueDimensionalityMapping();
                return m_dimensionalityMapping;
            }
        }

        public List<string> PointURIs
        {
            get { return m_pointURIs; }
        }

        /// <summary>
        /// Property released only to get the hashtable, pages will handle updates
        /// </summary>
        public List<string> NonConfigLocksPointURIs
        {
            get { return m_nonConfigLockPtURIs; }
        }

        public IDevice _TDevice
        {
            get { return m_tdevice; }
            // A null device resets the device type to Undefined and returns before ServerAddress
            // is touched, so the previous address stays. A non-null device copies both its type
            // and its connection address.
            set
            {
                m_tdevice = value;
                if (m_tdevice == null)
                {
                    _DeviceType = DeviceType.Undefined;
                    return;
                }

                _DeviceType = m_tdevice.DeviceType;
                ServerAddress = m_tdevice.ConnectionInfo.Address;
            }
        }
        /// <summary>
        /// Property to get the datalog configuration
        /// </summary>
        public TSmartData LogData
        {
            get { return m_dataLogData; }
            set { m_dataLogData = value; }
        }

        /// <summary>
        /// The registry is queried with an empty owner the first time. If the query leaves the
        /// value null, the next get queries again.
        /// </summary>
        private TSmartValue UserCreatedPts
        {
            get
            {
                if (m_svUserCreatedPts == null)
                    this.AppRegistry.QueryForOwner(string.Empty, out m_svUserCreatedPts);
                return m_svUserCreatedPts;
            }
        }
        private IAppRegistry AppRegistry
        {
            // The registry is created once with the ServerAddress current at that moment. Later
            // address changes do not reach it.
            get { return m_AppRegistry ?? (m_AppRegistry = AppFactory.CreateAppRegistry(ServerAddress)); }
        }
        /// <summary>
        /// Point Configuration File Name
        /// </summary>
        public string PointConfigFileName
        {
            get { return m_ptConfigFileName; }
            set { m_ptConfigFileName = value; }
        }
        /// <summary>
        /// Hardware URI
        /// </summary>
        public string Hardware_URI
        {
            get { return m_HardwareUri; }
            set { m_HardwareUri = value; }
        }
        /// <summary>
        /// Filled by ReadSWPtConfigFromDevice with the non-blank "reference" values of the software
        /// point instances.
        /// </summary>
        public ArrayList UsedHardwarePoints
        {
            get { return this.m_hardwareList; }
            set { this.m_hardwareList = value; }
        }
        /// <summary>
        /// Property to access DimensionsData
        /// </summary>
        public TSmartData DimensionDataList
        {
            get { return m_DimensionsData; }
        }
        /// <summary>
        /// Property to access list of all Units which are merged from 
        /// multiple points
        /// </summary>
        public IList<TDimension> MergedDimension
        {
            // Returns the list object itself, so the caller sees later merges and rollbacks, which
            // refill this same list.
            get { return m_MergedDimension; }
        }
        /// <summary>
        /// Property to access IsControllerDimensionsUsed
        /// </summary>
        public bool IsControllerDimensionsUsed
        {
            // Set to true by both ReadPtConfigFromDevice and ReadSWPtConfigFromDevice, whatever
            // their status.
            get
            {
                return m_IsControllerDimensionsUsed;
            }
            set
            {
                m_IsControllerDimensionsUsed = value;
            }
        }
        /// <summary>
        /// Property to find if there is change in dimensions used by points and
        /// dimensions used by controller
        /// </summary>
        public bool IsDimensionsChanged
        {
            // Recomputed on every get by IsChangeInDimensionsForPoints; nothing is cached.
            get
            {
                return IsChangeInDimensionsForPoints();
            }
        }

        /// <summary>
        /// Any count below 9 triggers a reload, so a device exposing max facets for only 5 point
        /// types keeps the count at 5. In that case every get calls the loader again. A missing
        /// device or an offline connection uses GetMaximumPoints, otherwise the values come from
        /// the device.
        /// </summary>
        public Hashtable MAX_POINTSLIST
        {
            get
            {
                if (m_maxPoints == null)
                {
                    m_maxPoints = new Hashtable();
                }
                if (m_maxPoints.Count < 9)
                {
                    // this method will not be called for offline
                    if (this._TDevice == null || this._TDevice.ConnectionInfo.ConnectionType == ConnectionType.Offline)
                    {
                        GetMaximumPoints();
                    }
                    else
                        GetMaximumPointsFromDevice();
                }
                return m_maxPoints;
            }
        }
        public DeviceType ControllerType
        {
            get { return m_ControllerType; }
            set { m_ControllerType = value; }
        }

        #endregion

        #region PrivateMethods
        /// <summary>
        /// Walks the keys of the second argument. A key present in both is checked with DoCompare,
        /// and on mismatch it is added to a_conflictingPtList and the result becomes false. The
        /// loop keeps going, so every conflict is collected. A key missing from the first argument
        /// is copied into it, so the first argument changes even when the result is false. Example:
        /// first {a, b}, second {b, c}, with b differing: the list gains "b", c is added to first,
        /// and false is returned.
        /// </summary>
        public bool CompareSmartData(TSmartData cmp_tsmartData, TSmartData cmpto_tsmartData, ref List<string> a_conflictingPtList)
        {
            bool isMerge = true;
            foreach (string key in cmpto_tsmartData.ConstituantSmartValueKeys)
            {
                if (cmp_tsmartData.ConstituantSmartValueKeys.Contains(key))
                {

                    TSmartValue value = cmp_tsmartData.GetSmartValue(key);
                    TSmartValue comapreValue = cmpto_tsmartData.GetSmartValue(key);

                    if (!DoCompare(value, comapreValue))
                    {
                        a_conflictingPtList.Add(key);
                        isMerge = false;
                    }
                }
                else
                {
                    //it does not have so comparison should not break
                    TSmartValue comapreValue = cmpto_tsmartData.GetSmartValue(key);
                    cmp_tsmartData.AddSmartValue(key, comapreValue);
                    continue;
                }
            }
            return isMerge;
        }
        /// <summary>
        /// The store fields are pointed back at the snapshot objects. The dimension list is cleared
        /// and refilled in place, so the reference handed out by MergedDimension stays the same
        /// list.
        /// </summary>
        private void RestoreMergeSnapshot(TSmartData a_swPtData, TSmartData a_hwPtData, TSmartData a_dataLogData, List<TDimension> a_mergedDimension)
        {
            m_swPtData = a_swPtData;
            m_hwPtData = a_hwPtData;
            m_dataLogData = a_dataLogData;
            m_MergedDimension.Clear();
            m_MergedDimension.AddRange(a_mergedDimension);
        }
        /// <summary>
        /// Merge Point Data between offline config file and current point configuration
        /// </summary>
        public TStatus MergePtConfigFromFile(string a_ptConfigFilePath, ref List<string> a_conflictingPtList)
        {
            // The file is read into fresh stores so the live configuration is untouched until the
            // comparisons run.
            TSmartData swptData = TSmartDataFactory.CreateSmartData();
            TSmartData hwptData = TSmartDataFactory.CreateSmartData();
            TSmartData dataLog = TSmartDataFactory.CreateSmartData();
            List<TDimension> readDimensionList = new List<TDimension>();
            try
            {
                // A status other than OK is returned as is, without comparing or merging anything.
                TStatus lStatus = PopulateSmartDataFromFile(a_ptConfigFilePath, ref swptData, ref hwptData, ref dataLog, readDimensionList);
                if (lStatus == TStatus.OK)
                {
                    // The deep copies are needed because CompareSmartData adds missing keys
                    // straight into the live stores. Restoring these copies undoes any additions
                    // from compares that ran before a failure. m_dataLogData must be non-null
                    // here.
                    TSmartData localm_swPtData = m_swPtData.DeepCopy();

                    TSmartData localm_hwPtData = m_hwPtData.DeepCopy();

                    TSmartData localm_dataLogData = m_dataLogData.DeepCopy();

                    // Only the list is copied; the TDimension items are shared with
                    // m_MergedDimension.
                    List<TDimension> localm_MergedDimension = new List<TDimension>();
                    localm_MergedDimension.AddRange(this.m_MergedDimension);

                    // Software, hardware, data log and dimensions are checked in that order, and
                    // the first failure rolls back all four and throws. a_conflictingPtList
                    // accumulates keys from each compare up to and including the failing one.
                    if (!CompareSmartData(m_swPtData, swptData, ref a_conflictingPtList))
                    {
                        RestoreMergeSnapshot(localm_swPtData, localm_hwPtData, localm_dataLogData, localm_MergedDimension);
                        throw new TMergePointConfigExceptions(string.Format("AppPointConfig.MergePtConfigFromFile() --> Software Point mismatch while merging points from {0} ", a_ptConfigFilePath), a_conflictingPtList);
                    }

                    if (!CompareSmartData(m_hwPtData, hwptData, ref a_conflictingPtList))
                    {
                        RestoreMergeSnapshot(localm_swPtData, localm_hwPtData, localm_dataLogData, localm_MergedDimension);
                        throw new TMergePointConfigExceptions(string.Format("AppPointConfig.MergePtConfigFromFile() --> Hardware Point mismatch while merging points from {0} ", a_ptConfigFilePath), a_conflictingPtList);
                    }

                    if (!CompareSmartData(m_dataLogData, dataLog, ref a_conflictingPtList))
                    {
                        RestoreMergeSnapshot(localm_swPtData, localm_hwPtData, localm_dataLogData, localm_MergedDimension);
                        throw new TMergePointConfigExceptions(string.Format("AppPointConfig.MergePtConfigFromFile() --> Data Log mismatch while merging points from {0} ", a_ptConfigFilePath), a_conflictingPtList);
                    }

                    // A false result from MergeDimension rolls back all four stores like a point
                    // conflict does.
                    if (!MergeDimension(readDimensionList, m_MergedDimension))
                    {
                        RestoreMergeSnapshot(localm_swPtData, localm_hwPtData, localm_dataLogData, localm_MergedDimension);
                        throw new TMergePointConfigExceptions(string.Format("AppPointConfig.MergeDimension() --> Merge Dimension Exception while merging dimensions from {0} ", a_ptConfigFilePath), a_conflictingPtList);
                    }
                }
                return lStatus;
            }
            catch (Exception e)
            {
                // The merge exceptions thrown above are caught here too and become the inner
                // exception of this one. Callers that need the conflicting keys can read them from
                // a_conflictingPtList.
                throw new TMergePointConfigExceptions("AppPointConfig.MergePtConfigFromFile() --> Exception ", e);
            }
        }

        /// <summary>
        /// Read the Point configuration from the device 
        /// </summary>
        public TStatus ReadPtConfigFromDevice()
        {
            // A software read failure returns before the hardware read starts.
            TStatus lStatus = ReadSWPtConfigFromDevice();
            if (lStatus != TStatus.OK)
                return lStatus;
            // The hardware read's status is what is returned when the software read succeeded.
            lStatus = ReadHWPtConfigFromDevice();

            // IR 1005028
            // Read the dimension this controller supports from the controller so that
            // the dimension list is complete, however the controller might have less
            // dimensions that points, so flag it as controller dimensions don't match
            // points, but do not save the controller dimensions.
            m_IsControllerDimensionsUsed = true;

            return lStatus;
        }


        /// <summary>
        /// Read udc file references that is present in m_pointURIs which identifies the count as well as the source of point.
        /// </summary>
        public ArrayList GetSwPtReferenceList()
        {
            // Reads the software point listing, then each type object, then the "reference/" child
            // of each instance, and collects the non-empty reference values. An unreadable listing
            // yields an empty list rather than an error.
            ArrayList retObj = new ArrayList();
            TSmartValue lsv;
            TStatus lStatus = ReadSingleURI(EVOX_URI + SOFTWARE_URI, out lsv);
            if (lStatus != TStatus.OK || lsv == null)
                return retObj;
            {
                ArrayList references = new ArrayList();
                foreach (TSmartValue sv in lsv.ConstituantSmartValues.Values)
                {
                    string value = sv.PropertyAttributes.Href;
                    if (value != null)
                    {
                        string uri = TOPBase.URI.Add(lsv.RelativeURI, value);
                        references.Add(uri);
                    }
                }
                TSmartData localdata;
                // Processing stops only when the batch read both fails and returns no data. A
                // failed status that still carries data is used as a partial result.
                if (ReadBatchURI(references, out localdata) != TStatus.OK && localdata == null)
                    return retObj;
                ArrayList getIndices = new ArrayList();
                foreach (string item in references)
                {
                    TSmartValue subitem = localdata.GetSmartValue(item);
                    if (IsValidSmartValue(subitem))
                    {
                        if (subitem.ConstituantSmartValues.Contains("instances"))
                        {
                            TSmartValue instances = subitem.GetSmartValue("instances");
                            string loc = subitem.RelativeURI;
                            foreach (string key in instances.ConstituantSmartValues.Keys)
                            {
                                // The instance value is appended to the type's relative URI, then
                                // "reference/" is appended to that, giving the URI of the
                                // instance's reference child.
                                string uri = TOPBase.URI.Add(TOPBase.URI.Add(loc, instances.ConstituantSmartValues[key].GetValue().ToString()), "reference/");
                                //skip analog, binary and multistate value objects
                                const string av = "/evox/point/av/";
                                const string bv = "/evox/point/bv/";
                                const string mv = "/evox/point/mv/";
                                // Matched as substrings anywhere in the URI, so any reference
                                // under the av, bv or mv point paths is left out.
                                if (!(uri.Contains(av) || uri.Contains(bv) || uri.Contains(mv)))
                                    getIndices.Add(uri);
                            }
                        }
                    }
                }
                if (getIndices.Count > 0)
                {
                    TSmartData data;
                    if (ReadBatchURI(getIndices, out data) == TStatus.OK && data != null)
                    {
                        foreach (string item in getIndices)
                        {
                            TSmartValue subitem = data.GetSmartValue(item);
                            if (IsValidSmartValue(subitem))
                            {
                                //parse only those references which have file references
                                string strref = subitem.GetValue().ToString();
                                // Instances whose reference is empty are not returned.
                                if (!string.IsNullOrEmpty(strref))
                                    retObj.Add(subitem.GetValue().ToString());
                            }
                        }
                    }
                }
            }

            return retObj;
        }

        /// <summary>
        /// Read all the software point configuration from the controller
        /// </summary>
        public TStatus ReadSWPtConfigFromDevice()
        {
            // Both the software store and the max-points table are cleared before the read, so a
            // read that fails later leaves them empty. m_maxPoints must already exist, since Clear
            // is called on it directly.
            lock (m_swPtData)
            {
                m_swPtData.ClearContents();
            }

            m_maxPoints.Clear();
            TSmartValue swPts;
            TStatus lStatus = ReadSingleURI(EVOX_URI + SOFTWARE_URI, out swPts);
            if (lStatus != TStatus.OK)
                return lStatus;
            if (IsValidSmartValue(swPts))
            {
                // Every non-empty href in the listing becomes the URI of one point type object.
                ArrayList uris = new ArrayList();
                foreach (TSmartValue sv in swPts.ConstituantSmartValues.Values)
                {
                    if (sv.PropertyAttributes.Href != null)
                    {
                        string s = sv.PropertyAttributes.Href;
                        if (!string.IsNullOrEmpty(s))
                        {
                            string uri = TOPBase.URI.Add(swPts.RelativeURI, s);
                            uris.Add(uri);
                        }
                    }
                }
                TSmartData data;
                lStatus = ReadBatchURI(uris, out data);
                // As in GetSwPtReferenceList, a failed status with data still present goes on with
                // the partial data.
                if (lStatus != TStatus.OK && data == null)
                    return lStatus;
                ArrayList getIndices = new ArrayList();
                foreach (string uri in uris)
                {
                    TSmartValue sv = data.GetSmartValue(uri);
                    // Only type objects that have an "instances" child contribute points or max
                    // counts.
                    if (IsValidSmartValue(sv) && sv.ConstituantSmartValues.Contains("instances"))
                    {
                        TSmartValue instances = sv.GetSmartValue("instances");
                        string loc = sv.RelativeURI;
                        // The "max" facet of the instances metadata is parsed with int.Parse. A
                        // non-numeric facet throws FormatException, and nothing here catches it.
                        string result = ((IEvoxMetadata)instances.InstanceMetadata).GetFacetValue("max");
                        if (result != null)
                            m_maxPoints.Add(uri, int.Parse(result));

                        // Each instance value is appended to the type's relative URI to form the
                        // URI of one point instance.
                        foreach (string key in instances.ConstituantSmartValues.Keys)
                        {
                            string uri1 = TOPBase.URI.Add(loc, instances.ConstituantSmartValues[key].GetValue().ToString());
                            getIndices.Add(uri1);
                        }
                    }
                }
                if (getIndices.Count > 0)
                {
                    TSmartData data1;
                    lStatus = ReadBatchURI(getIndices, out data1);
                    if (lStatus != TStatus.OK && data1 == null)
                        return lStatus;
                    // Cleared here, just before it is refilled from this read's instances.
                    m_hardwareList.Clear();
                    foreach (string uri in getIndices)
                    {
                        TSmartValue sv = data1.GetSmartValue(uri);
                        if (IsValidSmartValue(sv))
                        {
                            string s = uri;
                            // Keys are stored with a trailing slash, e.g. "/evox/point/ai/1"
                            // becomes "/evox/point/ai/1/", so keys from this read share one form.
                            if (!s.EndsWith("/"))
                                s += "/";
                            lock (m_swPtData)
                            {
                                m_swPtData.AddSmartValue(s, sv);
                            }
                            // Non-blank "reference" values are collected as hardware points in use
                            // by software points; whitespace-only values are skipped.
                            if (sv.ConstituantSmartValues.Contains("reference"))
                            {
                                string val = sv.ConstituantSmartValues["reference"].GetValue().ToString();
                                if (val.Trim().Length > 0)
                                    m_hardwareList.Add(val);
                            }
                        }
                    }
                }
            }
            // The snapshot is taken only on OK, so a failed read keeps the previous retr_swPtData.
            if (lStatus == TStatus.OK)
            {
                lock (m_swPtData)
                {
                    retr_swPtData = m_swPtData.DeepCopy();
                }
            }

            // IR 1005028
            // Read the dimension this controller supports from the controller so that
            // the dimension list is complete, however the controller might have less
            // dimensions that points, so flag it as controller dimensions don't match
            // points, but do not save the controller dimensions.
            m_IsControllerDimensionsUsed = true;

            return lStatus;

        }

        /// <summary>
        /// Read all the hardware point configuration from the controller
        /// </summary>
        public TStatus ReadHWPtConfigFromDevice()
        {
            // The store is emptied first, so each early return below leaves it empty.
            m_hwPtData.ClearContents();

            //Absence of the "hardwareType" constituant in the "about" object means the read fails.
            //If "hardwareType" exists and has a zero value, there are no hardware points to be loaded from the controller.
            var hwConstituantData = TConnectionManager.UniqueInstance.ReadSmartValueFromController("obix:About", new TOPBase.TEvoxURI(new Uri(ServerAddress)), @"/evox/about/");
            // An about object with no "hardwareType" returns BAD_STATUS. A value of "0" returns OK
            // with no hardware points, and retr_hwPtData stays unchanged. If the about object
            // itself is not valid, the read goes on to the listing. ServerAddress must parse as an
            // absolute Uri.
            if (IsValidSmartValue(hwConstituantData))
            {
                if (hwConstituantData.ConstituantSmartValues.Contains("hardwareType"))
                {
                    string hardwareType = hwConstituantData.ConstituantSmartValues["hardwareType"].GetValue().ToString();
                    if (hardwareType.Equals("0"))
                        return TStatus.OK;
                }
                else
                    return TStatus.BAD_STATUS;
            }
            TSmartValue swPts;
            // The listing is read at "/evox" plus m_HardwareUri, which defaults to "/hardware" and
            // can be changed through Hardware_URI.
            TStatus lStatus = ReadSingleURI(EVOX_URI + m_HardwareUri, out swPts);
            if (lStatus != TStatus.OK)
                return lStatus;

            if (IsValidSmartValue(swPts))
            {
                ArrayList uris = new ArrayList();
                foreach (TSmartValue sv in swPts.ConstituantSmartValues.Values)
                {
                    if (sv.PropertyAttributes.Href != null)
                    {
                        string s = sv.PropertyAttributes.Href;
                        if (!string.IsNullOrEmpty(s))
                        {
                            string uri = TOPBase.URI.Add(swPts.RelativeURI, s);
                            uris.Add(uri);
                        }
                    }
                }
                TSmartData data;
                lStatus = ReadBatchURI(uris, out data);
                if (lStatus != TStatus.OK && data == null)
                    return lStatus;
                ArrayList getIndices = new ArrayList();
                foreach (string uri in uris)
                {
                    TSmartValue sv = data.GetSmartValue(uri);
                    if (IsValidSmartValue(sv))
                    {
                        // Unlike the software read, every constituent of a type object is taken as
                        // an instance. Its value is appended to the type URI itself rather than to
                        // the object's RelativeURI.
                        foreach (string key in sv.ConstituantSmartValues.Keys)
                        {
                            string uri1 = TOPBase.URI.Add(uri, sv.ConstituantSmartValues[key].GetValue().ToString());
                            getIndices.Add(uri1);
                        }
                    }
                }
                TSmartData data1;
                lStatus = ReadBatchURI(getIndices, out data1);
                if (lStatus != TStatus.OK && data1 == null)
                    return lStatus;
                foreach (string uri in getIndices)
                {
                    TSmartValue sv = data1.GetSmartValue(uri);
                    if (IsValidSmartValue(sv))
                        m_hwPtData.AddSmartValue(uri, sv);
                }
            }
            if (lStatus == TStatus.OK)
                retr_hwPtData = m_hwPtData.DeepCopy();

            return lStatus;
        }

        /// <summary>
        /// Create Point Configuration file
        /// </summary>
        /// <param name="ptConfigFilePath"></param>
        /// <param name="replaceExisting"></param>
        public TStatus CreatePtConfigFile(string ptConfigFilePath, bool replaceExisting)
        {
            try
            {
                // When replaceExisting is false, GetPointsFileName picks the path to write. The
                // chosen path is also kept in m_ptConfigFileName.
                if (!replaceExisting)
                    ptConfigFilePath = GetPointsFileName(ptConfigFilePath);
                m_ptConfigFileName = ptConfigFilePath;

                //Fill the array with all constituantnames that write point should not use.

                string[] array = new string[] {	"priorityArray",
													"priorityOwners",
													"controlTimes",
													"controlTimeRemaining",
													"alarmMessageSource",
													"ackedTransitions",
													"eventTimeStamps",
													"value",
													"eventState",
													"reliability",
													"statusFlags",
													"acknowledgeAlarm",
													"delete",
													"command",
													"lastControlTime",
													"activePriority",
													"activeTime",
													"activeResetTime",
													"cosTime",
													"cosCount",
													"cosCountResetTime",
                                                    "feedback"};

                // File.Create truncates an existing file. Sections follow in this order:
                // ControllerInfo, SoftwarePoints, HardwarePoints, IMCDeviceConfig, DataLogs,
                // DimensionList.
                FileStream lfs = File.Create(ptConfigFilePath);
                // Fixed markup goes through ConverttoByteArray. Text carrying keys or the device
                // type goes through ConvertToByteArrayUsingUTFEncoding.
                byte[] btarray = ConverttoByteArray("<PointsConfiguration>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("<ControllerInfo>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("<ControllerType>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // The type comes from the attached device when there is one, otherwise from
                // ControllerType.
                if (m_tdevice != null)
                {
                    DeviceType deviceType = m_tdevice.DeviceType;
                    btarray = ConvertToByteArrayUsingUTFEncoding(deviceType.ToString());
                    lfs.Write(btarray, 0, btarray.Length);
                }
                else
                {
                    btarray = ConvertToByteArrayUsingUTFEncoding(m_ControllerType.ToString());
                    lfs.Write(btarray, 0, btarray.Length);
                }
                btarray = ConverttoByteArray("</ControllerType>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("</ControllerInfo>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("<SoftwarePoints>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // The lock is held for the whole software section, so clears and adds from a
                // software read cannot interleave with it.
                lock (m_swPtData)
                {
                    foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                    {
                        btarray = ConvertToByteArrayUsingUTFEncoding("<point href=\"" + key + "\">\r\n");
                        lfs.Write(btarray, 0, btarray.Length);

                        TSmartValue val = m_swPtData.GetSmartValue(key);

                        // The names are removed from the value returned by GetSmartValue just
                        // before it is encoded.
                        foreach (var el in array)
                        {
                            if (val.ConstituantSmartValues.Contains(el))
                                val.ConstituantSmartValues.Remove(el);
                        }

                        // Each point is written as its key in a point tag, wrapping the
                        // write-request encoding of its value.
                        TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                        btarray = ConverttoByteArray("\r\n</point>\r\n");
                        lfs.Write(btarray, 0, btarray.Length);
                    }
                }
                btarray = ConverttoByteArray("</SoftwarePoints>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("<HardwarePoints>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // Hardware points are written like software points but without lock and without
                // removing any constituents.
                foreach (string key in m_hwPtData.ConstituantSmartValueKeys)
                {
                    btarray = ConvertToByteArrayUsingUTFEncoding("<point href=\"" + key + "\">\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                    TSmartValue val = m_hwPtData.GetSmartValue(key);
                    TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                    btarray = ConverttoByteArray("\r\n</point>\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                }

                btarray = ConverttoByteArray("</HardwarePoints>\r\n");
                lfs.Write(btarray, 0, btarray.Length);

                //Write IMCDeviceConfig info
                btarray = ConverttoByteArray("<IMCDeviceConfig>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                if (m_appIMCDeviceConfig != null)
                {
                    foreach (string key in m_appIMCDeviceConfig.IMCConfigDeviceList.ConstituantSmartValueKeys)
                    {
                        btarray = ConvertToByteArrayUsingUTFEncoding("<device href=\"" + key + "\">\r\n");
                        lfs.Write(btarray, 0, btarray.Length);
                        TSmartValue val = m_appIMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(key);
                        TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                        btarray = ConverttoByteArray("\r\n</device>\r\n");
                        lfs.Write(btarray, 0, btarray.Length);
                    }
                }
                btarray = ConverttoByteArray("</IMCDeviceConfig>\r\n");
                lfs.Write(btarray, 0, btarray.Length);

                btarray = ConverttoByteArray("<DataLogs>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // m_dataLogData must be non-null here; each log is written in a datalog tag keyed
                // by its href.
                foreach (string key in m_dataLogData.ConstituantSmartValueKeys)
                {
                    btarray = ConvertToByteArrayUsingUTFEncoding("<datalog href=\"" + key + "\">\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                    TSmartValue val = m_dataLogData.GetSmartValue(key);
                    TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                    btarray = ConverttoByteArray("\r\n</datalog>\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                }

                btarray = ConverttoByteArray("\r\n</DataLogs>\r\n");
                lfs.Write(btarray, 0, btarray.Length);

                btarray = ConverttoByteArray("<DimensionList>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // Dimensions come from DimensionDataList, not from MergedDimension.
                foreach (string key in DimensionDataList.ConstituantSmartValueKeys)
                {
                    btarray = ConvertToByteArrayUsingUTFEncoding("<dimension href=\"" + key + "\">\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                    TSmartValue val = DimensionDataList.GetSmartValue(key);
                    TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                    btarray = ConverttoByteArray("\r\n</dimension>\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                }
                btarray = ConverttoByteArray("</DimensionList>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                btarray = ConverttoByteArray("</PointsConfiguration>");
                lfs.Write(btarray, 0, btarray.Length);

                lfs.Flush();
                lfs.Close();
            }
            catch (Exception)
            {
                // Any exception becomes BAD_STATUS, and whatever was already written to the file
                // stays on disk.
                return TStatus.BAD_STATUS;
            }
            return TStatus.OK;
        }

        /// <summary>
        /// method to save points(Sw and HW) to a config file
        /// </summary>
        /// <param name="a_ptConfigFilePath"></param>
        /// <param name="a_device"></param>
        public TStatus SaveSwPtsInfoToFile(string a_ptConfigFilePath, IDevice a_device)
        {
            try
            {                
                // The controller info, software points, hardware points and IMC devices are saved
                // in that order. The first status other than OK is returned and the later steps
                // are skipped.
                TStatus status = SaveCtlInfoToConfigFile(a_ptConfigFilePath, a_device);
                if (status != TStatus.OK)
                    return status;

                status = SaveSwPtsToConfigFile(a_ptConfigFilePath, a_device);
                if (status != TStatus.OK)
                    return status;
                
                status = SaveHwPtsToConfigFile(a_ptConfigFilePath, a_device);
                if (status != TStatus.OK)
                    return status;
                
                status = SaveIMCDeviceDetailsToConfigFile(a_ptConfigFilePath, a_device);
                return status;
            }
            catch (Exception e)
            {
                // Exceptions from any step are wrapped, not turned into a status.
                throw new TPointConfigExceptions("AppPointConfig.SaveSwPtsInfoToFile() --> Exception! ", e);
            }
        }
        /// <summary>
        /// method to Save IMC Devices to a config file
        /// </summary>
        /// <param name="a_ptConfigFilePath"></param>
        /// <param name="a_device"></param>
        public TStatus SaveIMCDeviceDetailsToConfigFile(string a_ptConfigFilePath, IDevice a_device)
        {
            try
            {               
                // The temp file has a fixed name in the user's temp folder, so each call
                // overwrites the one from the previous call.
                string tempFile = Path.Combine(Path.GetTempPath(), "temp_IMC.xml");
                FileStream lfs = File.Create(tempFile);
                byte[] btarray;                

                //Write IMCDeviceConfig details
                btarray = ConverttoByteArray("<IMCDeviceConfig>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                // A never-created IMC config still writes the opening and closing tags with no
                // devices between them.
                if (m_appIMCDeviceConfig != null)
                {
                    foreach (string key in m_appIMCDeviceConfig.IMCConfigDeviceList.ConstituantSmartValueKeys)
                    {
                        btarray = ConvertToByteArrayUsingUTFEncoding("<device href=\"" + key + "\">\r\n");
                        lfs.Write(btarray, 0, btarray.Length);
                        TSmartValue val = m_appIMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(key);
                        TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                        btarray = ConverttoByteArray("\r\n</device>\r\n");
                        lfs.Write(btarray, 0, btarray.Length);
                    }
                }
                btarray = ConverttoByteArray("</IMCDeviceConfig>\r\n");
                lfs.Write(btarray, 0, btarray.Length);

                lfs.Flush();
                lfs.Close();
                
                
                // The temp file's section is passed to UpdatePtConfigFile tagged as
                // IMCDeviceDetails, together with the target path and device.
                TOfflineUtilities.UpdatePtConfigFile(a_ptConfigFilePath, tempFile, TPtConfigInfo.IMCDeviceDetails, a_device);
                
                // The temp file is deleted only after a successful update; an exception before
                // this line leaves it in place and returns BAD_STATUS.
                File.Delete(tempFile);
            }
            catch (Exception)
            {
                return TStatus.BAD_STATUS;
            }

            return TStatus.OK;
        }
        /// <summary>
        /// method to Save Dimensions to a config file
        /// </summary>
        /// <param name="a_ptConfigFilePath"></param>
        /// <param name="a_device"></param>
        public TStatus SaveDimensionsToConfigFile(string a_ptConfigFilePath, IDevice a_device)
        {
            try
            {
                // Same temp-file pattern as the IMC save, with a fixed dimensions file name and
                // only the DimensionList section.
                string tempFile = Path.Combine(Path.GetTempPath(), "temp_Dimensions.xml");
                FileStream lfs = File.Create(tempFile);
                byte[] btarray;
                btarray = ConverttoByteArray("<DimensionList>\r\n");
                lfs.Write(btarray, 0, btarray.Length);
                foreach (string key in DimensionDataList.ConstituantSmartValueKeys)
                {
                    btarray = ConvertToByteArrayUsingUTFEncoding("<dimension href=\"" + key + "\">\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                    TSmartValue val = DimensionDataList.GetSmartValue(key);
                    TObixEncoder.EncodeWriteRequest(lfs, (TSmartValue)val);
                    btarray = ConverttoByteArray("\r\n</dimension>\r\n");
                    lfs.Write(btarray, 0, btarray.Length);
                }
                btarray = ConverttoByteArray("</DimensionList>\r\n");
                lfs.Write(btarray, 0, btarray.Length);

                lfs.Flush();
                lfs.Close();              
                
                
                // The section is handed over tagged as DimensionList; any exception up to the
                // delete returns BAD_STATUS.
                TOfflineUtilities.UpdatePtConfigFile(a_ptConfigFilePath, tempFile, TPtConfigInfo.DimensionList, a_device);
                
                File.Delete(tempFile);
            }
            catch (Exception)
            {
                return TStatus.BAD_STATUS;
            }

            return TStatus.OK;
        }        
         #endregion

    }
}
