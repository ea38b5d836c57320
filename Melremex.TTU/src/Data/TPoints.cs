/*
 * Keeps the in-memory cache of full point objects for one parent device, and moves points between
 * that cache, the device's application configuration (AppConfig) and the device itself. Lookups
 * check the cache first. Otherwise they fetch point data through AppConfig, create a light point
 * when none exists, and then create a full point through the parent device. Editing works through
 * flags on each point: at save time new, modified and deleted points are gathered, deletes are
 * sent first, datalogs are saved, and updated points are sent by one of two paths chosen by
 * product name. Per-type loaded flags decide which point-type URIs still need fetching and how
 * datalog URIs are built.
 */
namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.ComponentModel;

    using OPSupport;
    using OPSupport.App;
    using TOPBase;

    using Functions.Utilities;

    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using System.Linq;


    #endregion

    #region Helping Calss

    /// <summary>
    /// Implements IPoints for a single TPointDevice. Every entry of the point list is expected to
    /// be a TPointBase, because several members iterate the list with a TPointBase loop variable,
    /// and any other IPointBase would throw InvalidCastException there.
    /// </summary>
    internal class TPoints : IPoints
    {
        #region Private memberes

        /// <summary>
        /// Built lazily by ReConfigurableFactoryPoints, and stays null until the parent device has
        /// an equipment role.
        /// </summary>
        private List<string> m_reConfigurableFactoryPoints;

        /// <summary>
        /// Cache of full point objects. Lookups compare PointUri with exact string equality, so
        /// URIs must already carry the trailing slash that ValidatePrepareUri adds.
        /// </summary>
        private List<IPointBase> m_pointList
            = new List<IPointBase>();

        private TPointDevice m_ParentDevice;

        /// <summary>
        /// Per-type status flags. InitilizeDataForNewConfiguration sets them to true, and
        /// DatalogPointURIs reads them to decide whether datalog URIs can be built from the cached
        /// points.
        /// </summary>
        private bool m_isAIStatusInfoLoaded;
        private bool m_isAOStatusInfoLoaded;
        private bool m_isAVStatusInfoLoaded;
        private bool m_isBIStatusInfoLoaded;
        private bool m_isBOStatusInfoLoaded;
        private bool m_isMIStatusInfoLoaded;
        private bool m_isMOStatusInfoLoaded;
        private bool m_isMVStatusInfoLoaded;

        /// <summary>
        /// Per-type config flags. PreparePointTypeList leaves out a type's URI prefix while its
        /// flag is true, and DatalogPointURIs uses them as the alternative to the status flags.
        /// </summary>
        private bool m_isAIConfigInfoLoaded;
        private bool m_isAOConfigInfoLoaded;
        private bool m_isAVConfigInfoLoaded;
        private bool m_isBIConfigInfoLoaded;
        private bool m_isBOConfigInfoLoaded;
        private bool m_isBVConfigInfoLoaded;
        private bool m_isMIConfigInfoLoaded;
        private bool m_isMOConfigInfoLoaded;
        private bool m_isMVConfigInfoLoaded;

        /// <summary>
        /// Cache behind DatalogPointURIs. A null or empty dictionary is rebuilt on the next get,
        /// and the setter can replace it directly.
        /// </summary>
        private Dictionary<string, string> m_datalogPointURIs;

        /// <summary>
        /// Substring that marks a reference URI as one that needs reference point details during
        /// SavePointToDevice.
        /// </summary>
        private const string BACNET = "bacnet";
        /// <summary>
        /// Suffix that ValidatePrepareUri guarantees at the end of every URI used for a cache
        /// lookup.
        /// </summary>
        private const string ForwardSlashString = "/";

        #endregion Private memberes

        #region Constructors

        /// <summary>
        /// Stores the parent device, which gives access to AppConfig, connection info, light points
        /// and datalogs for all later calls. No point data is loaded here.
        /// </summary>
        public TPoints(TPointDevice a_device)
        {
            System.Resources.ResourceManager l_resourceMang = System.Resources.ResourceManager.CreateFileBasedResourceManager("TTUFramework_strings", Utilities_Directory.StartupDirectory + "\\I18N Resources", null);
            Utilities_Globalization.getCulturalInfo();

            m_ParentDevice = a_device;
        }

        #endregion Constructors

        #region Properties

        internal TPointDevice ParentdeviceImpl
        {
            get { return m_ParentDevice; }
        }

        public IPointDevice Parentdevice
        {
            get
            {
                return m_ParentDevice;
            }
        }

		/// <summary>
		/// This property returns appConfig.
		/// </summary>
		/// <returns>appConfig</returns>
        public OPSupport.App.IAppPointConfig AppConfig
        {
            // Read from the device on every access rather than kept here, so a replaced AppConfig
            // on the device takes effect at once.
            get { return m_ParentDevice.AppConfig; }
        }

        internal List<IPointBase> PointListImpl
        {
            get
            {
                // Recreates the list when the field is null, so callers always get a usable list.
                return m_pointList ?? (m_pointList = new List<IPointBase>());
            }
        }

        #region IPoints Members

        /// <summary>
        /// This method clears all device points
        /// </summary>
        public void Clear()
        {
            // Empties only the local cache. Nothing is removed from the device or from the light
            // point list.
            if (m_pointList != null)
                m_pointList.Clear();
        }

		/// <summary>
		/// This property returns PointList.
		/// </summary>
		/// <returns>PointList</returns>
        public IEnumerable<IPointBase> PointList
        {
            get
            {
                return this.PointListImpl;
            }
        }

        /// <summary>
        /// List of the Configurable Factory Points
        /// </summary>
        public List<string> ReConfigurableFactoryPoints
        {
            get
            {
                // Built once. After the first get with an equipment role present, later gets
                // return the same list even if the role changes. With no role and no list yet,
                // null is returned.
                if (Parentdevice.EquipmentRole != null && m_reConfigurableFactoryPoints == null)
                {
                    m_reConfigurableFactoryPoints = new List<string>();

                    //Discharge Air Temp Uri
                    string l_discAirTempUri = Parentdevice.EquipmentRole.GetUri("DischargeAirTemp");
                    // Null or empty role URIs are skipped. Replace removes every "value/"
                    // occurrence, so a URI such as "/evox/point/ai/3/value/" would be stored as
                    // "/evox/point/ai/3/".
                    if (l_discAirTempUri != null && !l_discAirTempUri.Equals(string.Empty))
                    {
                        m_reConfigurableFactoryPoints.Add(l_discAirTempUri.Replace("value/", string.Empty));
                    }

                    //Supply Air Temp Uri
                    l_discAirTempUri = Parentdevice.EquipmentRole.GetUri("SupplyAirTempLocal");
                    // Same trimming as above, applied to the supply air temperature role URI; the
                    // local variable is reused for each role.
                    if (l_discAirTempUri != null && !l_discAirTempUri.Equals(string.Empty))
                    {
                        m_reConfigurableFactoryPoints.Add(l_discAirTempUri.Replace("value/", string.Empty));
                    }

                    //Space CO2 Concentration Uri
                    l_discAirTempUri = Parentdevice.EquipmentRole.GetUri("SpaceCO2ConcentrationLocal");
                    // Third and last role looked up; the list can therefore hold zero to three
                    // entries.
                    if (l_discAirTempUri != null && !l_discAirTempUri.Equals(string.Empty))
                    {
                        m_reConfigurableFactoryPoints.Add(l_discAirTempUri.Replace("value/", string.Empty));
                    }
                }

                return m_reConfigurableFactoryPoints;
            }
        }

		/// <summary>
		/// This function returns Data Logs URIs.
		/// </summary>
        public Dictionary<string, string> DatalogPointURIs
        {
            get
            {
                // Rebuilt when null or empty, so a lookup that finds nothing is tried again on
                // every get.
                if (m_datalogPointURIs == null ||
                        m_datalogPointURIs.Count == 0)
                {
                    m_datalogPointURIs = new Dictionary<string, string>();
                    // When all config flags, or all the listed status flags, are set, the URIs
                    // come from the cached point list. Otherwise, unless the connection is Box2,
                    // AppConfig fills them for every point type. On a Box2 connection without the
                    // flags, the result stays empty.
                    if ((m_isAIConfigInfoLoaded &&
                            m_isAOConfigInfoLoaded &&
                            m_isAVConfigInfoLoaded &&
                            m_isBIConfigInfoLoaded &&
                            m_isBOConfigInfoLoaded &&
                            m_isBVConfigInfoLoaded &&
                            m_isMIConfigInfoLoaded &&
                            m_isMOConfigInfoLoaded &&
                            m_isMVConfigInfoLoaded) ||
                        (m_isAIStatusInfoLoaded &&
                            m_isAOStatusInfoLoaded &&
                            m_isAVStatusInfoLoaded &&
                            m_isBIStatusInfoLoaded &&
                            m_isBOStatusInfoLoaded &&
                            m_isBOStatusInfoLoaded &&
                            m_isMIStatusInfoLoaded &&
                            m_isMOStatusInfoLoaded &&
                            m_isMVStatusInfoLoaded))
                    {
                        foreach (IPointBase point in PointList)
                        {
                            // Maps the value URI to "<point name>.value". Example: PointUri
                            // "/evox/point/ai/1/" becomes "/point/ai/1/" before URI.Add appends
                            // "value". Dictionary.Add throws on a repeated key, so two points that
                            // yield the same URI end the getter with an exception.
                            m_datalogPointURIs.Add(URI.Add(point.PointUri.Replace("/evox/", "/"), "value"), string.Format("{0}.value", point.PointStatusInfo.Name));
                        }
                    }
                    else if (m_ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.Box2)
                    {
                        // TPointType.All adds all nine prefixes whatever the config flags say.
                        ArrayList a_PointTypeList = PreparePointTypeList(TPointType.All);
                        AppConfig.GetDatalogPointURI(ref m_datalogPointURIs, a_PointTypeList);
                    }
                }
                return m_datalogPointURIs;
            }
            set
            {
                m_datalogPointURIs = value;
            }
        }
        
		/// <summary>
		/// This function returns device's UsedReference.
		/// </summary>
        public ArrayList UsedReference
        {
            get
            {
                // Not cached here; each get asks the parent device again.
                return m_ParentDevice.GetUsedReference();
            }
        }

		/// <summary>
		/// This function returns device's UsedHwPtList.
		/// </summary>
        public Dictionary<string, string> UsedHwPtList
        {
            get
            {
                // Also fetched from the parent device on every get, so the caller receives
                // whatever the device currently reports.
                return m_ParentDevice.GetUsedHwPtList();
            }
        }

        #endregion IPoints Members

        #endregion Properties

        #region Public Methods

        #region IPoints Members

        /// <summary>
        /// This function will returns the filtered list of points from the input list based on PointType.
        /// </summary>
        /// <param name="a_PointList">The list of points which needs to be filtered.</param>
        /// <param name="a_pointType">TPointType for which the filtration needs to be perform</param>
        /// <returns>
        /// A <see cref="System.Collections.Generic.IList{IPointBase}"/>
        /// which has the filtered list of point for mentioned TPointType.
        /// </returns>
        public virtual IList<IPointBase> GetPointList(ref List<IPointBase> a_PointList, TPointType a_pointType)
        {
            IList<IPointBase> l_subsetPointList;

            // Filters the caller's list, not the cache. The ref parameter is never reassigned, and
            // FindAll returns a new list, so changes to the result do not touch a_PointList.
            l_subsetPointList = a_PointList.FindAll(delegate(IPointBase l_point)
            {
                return l_point.PointStatusInfo.PointType == a_pointType;
            });

            return l_subsetPointList;
        }

        /// <summary>
        /// This function will returns the filtered list of points based on PointType.
        /// </summary>
        /// <param name="a_pointType">TPointType for which the filtration needs to be perform</param>
        /// <returns>
        /// A <see cref="System.Collections.Generic.IList{IPointBase}"/>
        /// which has the filtered list of point for mentioned TPointType.
        /// </returns>
        public virtual IEnumerable<IPointBase> GetPointList(TPointType a_pointType)
        {
            // Filters the cache into a new List, so the caller may change the result without
            // altering m_pointList.
            return m_pointList.FindAll(delegate(IPointBase l_point)
            {
                return l_point.PointStatusInfo.PointType == a_pointType;
            });
        }

        /// <summary>
        /// ReturnGetPointList the matched point based on Point URI
        /// </summary>
        /// <param name="a_uri">unique Point URI</param>
        /// <returns>
        /// A <see cref="IPointBase"/> TPoint from local memory, Null if matching TPoint is not found
        /// </returns>
        public IPointBase GetPoint(string a_uri, bool a_refresh)
        {
            try
            {
                // A null URI throws ArgumentNullException, which the catch below turns into a
                // logged null result.
                a_uri = ValidatePrepareUri(a_uri);

                IPointBase l_point = m_pointList.Find(delegate(IPointBase l_returnpoint)
                {
                    return l_returnpoint.PointUri == a_uri;
                });

                // The cached point is taken out of the list before the reload, and is put back if
                // no new point comes from the reload.
                m_pointList.Remove(l_point);

                // a_refresh is passed on to AppConfig, which decides whether fresh data is read.
                TSmartValue l_pointSmartValue = AppConfig.GetDataForPt(a_uri, a_refresh);
                if (l_pointSmartValue != null)
                {
                    // A light point is created first when none exists for the URI, before the full
                    // point is made from the same data.
                    if (ParentdeviceImpl.PointsLight.PointList.Find(delegate(IPointBaseLight l_returnpoint)
                    {
                        return l_returnpoint.PointUri == a_uri;
                    }) == null)
                    {
                        ParentdeviceImpl.CreatePointLight(l_pointSmartValue);
                    }

                    // When CreatePoint yields null, the cached point taken out above is reused.
                    l_point = ParentdeviceImpl.CreatePoint(l_pointSmartValue) ?? l_point;

                    if (l_point != null && !m_pointList.Contains(l_point))
                    {
                        m_pointList.Add(l_point);
                    }

                    return l_point;
                }
                // No data came back. The cached point, if any, is put back at the end of the list
                // and returned; with no cached point, null is returned.
                if (l_point != null)
                {
                    m_pointList.Add(l_point);
                }
                return l_point;
            }
            catch (Exception ex)
            {
                // Any exception, including one for a null URI, is logged and gives a null result.
                TPointUtilities.Log.writeLog(string.Format("TPoints.GetPoint with Refresh: - {0}", ex.Message), LogType.FILE);
                return null;
            }
        }

        /// <summary>
        /// URIs of points that are new or modified and not flagged deleted. Deleted points go only
        /// to DeletedPointList, so the two lists never share a URI.
        /// </summary>
        private ArrayList UpdatedPointList
        {
            get
            {
                ArrayList l_pointList = new ArrayList();

                foreach (TPointBase l_point in PointListImpl)
                {
                    if ((l_point.IsNew || l_point.IsModified))
                    {
                        if (!l_point.IsDeleted)
                        {
                            l_pointList.Add(l_point.PointUri);
                        }
                    }
                }

                return l_pointList;
            }
        }

        /// <summary>
        /// URIs of every point flagged deleted, whatever its new or modified state.
        /// </summary>
        private ArrayList DeletedPointList
        {
            get
            {
                ArrayList l_pointList = new ArrayList();
                foreach (TPointBase l_point in PointListImpl)
                {
                    if (l_point.IsDeleted)
                    {
                        l_pointList.Add(l_point.PointUri);
                    }
                }

                return l_pointList;
            }
        }

		/// <summary>
		/// This Method returns the IPoint Base.
		/// </summary>
		/// <param name="a_uri">a_uri</param>
		/// <returns>IPointBase</returns>
        public IPointBase GetPoint(string a_uri)
        {
            // Never forces a refresh, unlike the two-argument overload.
            return GetPointImpl(a_uri);
        }

		/// <summary>
		/// This method returns IPointBase.
		/// </summary>
		/// <param name="a_uri">a_uri</param>
		/// <returns>IPointBase</returns>
        internal IPointBase GetPointImpl(string a_uri)
        {
            try
            {
                a_uri = ValidatePrepareUri(a_uri);

                IPointBase l_point = m_pointList.Find(delegate(IPointBase l_returnpoint)
                {
                    return l_returnpoint.PointUri == a_uri;
                });

                // A cached point is returned without contacting AppConfig, so its data may be
                // older than the device's.
                if (l_point != null)
                {
                    return l_point;
                }

                // No refresh flag is passed. If AppConfig has no data, the method falls through to
                // the final return null.
                TSmartValue l_pointSmartValue = AppConfig.GetDataForPt(a_uri);
                if (l_pointSmartValue != null)
                {
                    if (ParentdeviceImpl.PointsLight.PointList.Find(delegate(IPointBaseLight l_returnpoint)
                    {
                        return l_returnpoint.PointUri == a_uri;
                    }) == null)
                    {
                        ParentdeviceImpl.CreatePointLight(l_pointSmartValue);
                    }

                    l_point = ParentdeviceImpl.CreatePoint(l_pointSmartValue);

                    // CreatePoint may return an instance that is already cached; the Contains
                    // check keeps the list free of duplicates.
                    if (l_point != null && !m_pointList.Contains(l_point))
                    {
                        m_pointList.Add(l_point);
                    }

                    return l_point;
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPoints.GetPoint: - {0}", ex.Message), LogType.FILE);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Load the list of references which are not visible in TTU
        /// </summary>
        /// <returns>
        /// Arraylist of reference extension which are not visible in TTU
        /// </returns>
        private ArrayList LoadExcludedReferenceExtensions()
        {
            // Reference extensions that CreateHardwareDataUsingContracts still treats as hardware
            // points, even though their references have four segments.
            ArrayList l_excludedRef = new ArrayList(3);

            l_excludedRef.Add("mode");
            l_excludedRef.Add("minDriveTime");
            l_excludedRef.Add("strokeTime");

            return l_excludedRef;
        }

        /// <summary>
        /// Create the hardware data using contracts
        /// </summary>
        private void CreateHardwareDataUsingContracts()
        {
            // Reads the point file into a DataSet and expects a "References" table with a
            // "terminationReference" column. A missing table or column throws, which
            // InitilizeDataForNewConfiguration catches and reports as E_Fail.
            DataSet l_HWPoints = new DataSet();
            l_HWPoints.ReadXml(TPointUtilitiesInternal.GetPointFilePath());

            // Existing hardware data is cleared before rebuilding, so each run starts from the
            // file alone.
            AppConfig.HWPointData.ClearContents();

            ArrayList l_excludedRef = LoadExcludedReferenceExtensions();

            foreach (DataRow l_reference in l_HWPoints.Tables["References"].Rows)
            {
                TSmartValue l_pointSmartValue = null;

                string l_terminationReference = l_reference["terminationReference"].ToString();
                if (!string.IsNullOrEmpty(l_terminationReference))
                {
                    // Example: "/hardware/ai/1" splits into 3 segments and is processed.
                    // "/hardware/ai/1/mode" has 4 segments with "mode" excluded, so it is also
                    // processed. "/hardware/ai/1/value" has 4 segments with a non-excluded
                    // extension, so it is skipped.
                    string[] l_str = l_terminationReference.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    if (l_str.Length != 4 || l_excludedRef.Contains(l_str[3]))
                    {
                        // The prefix picks the hardware smart value template. A reference that
                        // matches none of the seven prefixes leaves the value null and is not
                        // added.
                        if (l_terminationReference.StartsWith("/hardware/ai/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwInput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/ao/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwOutput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/ui/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/universalHwInput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/bi/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwInput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/bo/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/binaryHwOutput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/press/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/pressureHwInput_v1/");
                        }
                        else if (l_terminationReference.StartsWith("/hardware/modTri/"))
                        {
                            l_pointSmartValue = TSmartValueFactory.CreateSmartValue("melremex:uc400/modulatingTriacOutput_v1/");
                        }

                        if (l_pointSmartValue != null && !AppConfig.HWPointData.ConstituantSmartValueKeys.Contains(l_terminationReference))
                        {
                            // Stored under the reference with "/evox" in front, so
                            // "/hardware/ai/1" becomes "/evox/hardware/ai/1".
                            AppConfig.HWPointData.AddSmartValue("/evox" + l_terminationReference, l_pointSmartValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function will updates the points metadata information read from the offline datafile
        /// </summary>
        /// <param name="a_deviceType">TDeviceType of the connected device</param>
        /// <returns>
        /// <see cref="TStatus"/>
        /// <seealso cref="E_Success"/> if this function known value.
        /// Otherwise, one of <see cref="TStatus"/> values.
        /// </returns>
        public TStatus InitilizeDataForNewConfiguration(DeviceType a_deviceType)
        {
            try
            {
                // Setting these flags satisfies the status condition in DatalogPointURIs, so later
                // datalog URIs come from the cached points.
                m_isAIStatusInfoLoaded = true;
                m_isAOStatusInfoLoaded = true;
                m_isAVStatusInfoLoaded = true;
                m_isBIStatusInfoLoaded = true;
                m_isBOStatusInfoLoaded = true;
                m_isMIStatusInfoLoaded = true;
                m_isMOStatusInfoLoaded = true;
                m_isMVStatusInfoLoaded = true;

                // Hardware data from the point file is built only for UC400 devices; other device
                // types only get the flags set.
                if (a_deviceType == DeviceType.UC400)
                {
                    CreateHardwareDataUsingContracts();
                }

                return TStatus.E_Success;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPoints.LoadDataFromDevice: - {0}", ex.Message), LogType.FILE);
                return TStatus.E_Fail;
            }
        }

		/// <summary>
		/// This method removes point from point list.
		/// </summary>
		/// <param name="a_point">a_point</param>
		/// <returns>TStatus</returns>
        public TStatus RemovePoint(IPointBase a_point)
        {
            // Marks the point deleted instead of erasing it from the cache.
            return RemovePoint(a_point, false);
        }

		/// <summary>
		/// This method deletes/remove point.
		/// </summary>
		/// <param name="a_point">a_point</param>
		/// <param name="a_erase">a_erase</param>
		/// <returns>TStatus</returns>
        internal TStatus RemovePoint(IPointBase a_point, bool a_erase)
        {
            TStatus l_retVal = TStatus.E_Success;

            // A point that is not cached gives E_Fail and is left untouched. Erasing removes the
            // entry at once; otherwise only IsDeleted is set, and the point stays in the list for
            // the save or cancel steps.
            if (PointListImpl.Contains(a_point))
            {
                if (a_erase)
                {
                    PointListImpl.Remove(a_point);
                }
                else
                {
                    a_point.PointBaseLight.IsDeleted = true;
                }
            }
            else
            {
                l_retVal = TStatus.E_Fail;
            }

            return l_retVal;
        }

		/// <summary>
		/// This Methods cancels update of the device.
		/// </summary>
        public void CancelUpdate()
        {
            // Reverts modified and deleted points. Points that are only new do not match this
            // filter and stay in the list unchanged.
            foreach (TPointBase l_point in m_pointList.FindAll(delegate(IPointBase l_point)
                {
                    return (l_point.IsModified || l_point.IsDeleted);
                }))
            {
                l_point.RevertChanges(true);
            }

            // Runs after all reverts so the parent device sees the restored state.
            Parentdevice.RefreshUserCreatedObjects();
        }

        /// <summary>
        /// Prepare the list of point URIs based on the point type specified
        /// </summary>
        /// <param name="a_pointType">TPointType of the point</param>
        /// <returns>list of point URIs</returns>
        private ArrayList PreparePointTypeList(TPointType a_pointType)
        {
            // For a single type, its prefix is added only while that type's config flag is false,
            // and Input covers both AI and MI. All and Hardware ignore the flags, and Hardware
            // leaves out the AV, BV and MV prefixes. Any other type yields an empty list.
            ArrayList l_pointType = new ArrayList();

            if (a_pointType == TPointType.Input)
            {
                if (!m_isAIConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/ai/");
                }

                if (!m_isMIConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/mi/");
                }
            }
            else if (a_pointType == TPointType.AnalogOutput)
            {
                if (!m_isAOConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/ao/");
                }
            }
            else if (a_pointType == TPointType.Value)
            {
                if (!m_isAVConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/av/");
                }
            }
            else if (a_pointType == TPointType.BinaryInput)
            {
                if (!m_isBIConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/bi/");
                }
            }
            else if (a_pointType == TPointType.BinaryOutput)
            {
                if (!m_isBOConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/bo/");
                }
            }
            else if (a_pointType == TPointType.BinaryValue)
            {
                if (!m_isBVConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/bv/");
                }
            }
            else if (a_pointType == TPointType.MultiStateInput)
            {
                if (!m_isMIConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/mi/");
                }
            }
            else if (a_pointType == TPointType.MultiStateOutput)
            {
                if (!m_isMOConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/mo/");
                }
            }
            else if (a_pointType == TPointType.MultiStateValue)
            {
                if (!m_isMVConfigInfoLoaded)
                {
                    l_pointType.Add("/evox/point/mv/");
                }
            }
            else if (a_pointType == TPointType.All)
            {
                l_pointType.Add("/evox/point/ai/");
                l_pointType.Add("/evox/point/ao/");
                l_pointType.Add("/evox/point/av/");
                l_pointType.Add("/evox/point/bi/");
                l_pointType.Add("/evox/point/bo/");
                l_pointType.Add("/evox/point/bv/");
                l_pointType.Add("/evox/point/mi/");
                l_pointType.Add("/evox/point/mo/");
                l_pointType.Add("/evox/point/mv/");
            }
            else if (a_pointType == TPointType.Hardware)
            {
                l_pointType.Add("/evox/point/ai/");
                l_pointType.Add("/evox/point/ao/");
                l_pointType.Add("/evox/point/bi/");
                l_pointType.Add("/evox/point/bo/");
                l_pointType.Add("/evox/point/mi/");
                l_pointType.Add("/evox/point/mo/");
            }

            return l_pointType;
        }

		/// <summary>
		/// This Method delete pointes from the device.
		/// </summary>
        private void DeletePointFromDevice()
        {
            // Works on the deleted points gathered before the loop, because the loop reverts each
            // one.
            List<IPointBase> l_pointList = m_pointList.FindAll(delegate(IPointBase l_point)
            {
                return (l_point.IsDeleted);
            });

            var l_pointListToUnseal = new List<string>();
            foreach (TPointBase l_point in l_pointList)
            {
                // Each point is deleted on the device one at a time and then reverted locally.
                AppConfig.DeletePointsFromDevice(l_point.PointUri);
                l_point.RevertChanges(true);

                // Unsealed URIs are collected here and sent in a single UpdateUnsealedPoints call
                // after the loop.
                if (Parentdevice.TTUConfiguration.UnSealedPoints.Count > 0 && 
                    Parentdevice.TTUConfiguration.UnSealedPoints.Contains(l_point.PointUri))
                {
                    l_pointListToUnseal.Add(l_point.PointUri);
                }
            }
            if (l_pointListToUnseal.Count > 0 && Parentdevice.TTUConfiguration.UnSealedPoints.Count > 0)
            {
                Parentdevice.TTUConfiguration.UpdateUnsealedPoints(l_pointListToUnseal, UserAction.Delete);

            }
        }

		/// <summary>
		/// This method delete points from file.
		/// </summary>
        internal void DeletePointFromFile()
        {
            // Calls Delete(true) on each point flagged deleted; no device call is made here.
            List<IPointBase> l_pointList = m_pointList.FindAll(delegate(IPointBase l_point)
            {
                return (l_point.IsDeleted);
            });

            foreach (TPointBase l_point in l_pointList)
            {
                l_point.Delete(true);
            }
        }

		/// <summary>
		/// This method adds points to the TPoints list.
		/// </summary>
		/// <param name="a_point">a_point</param>
		/// <returns>TStatus</returns>
        public TStatus AddPoint(IPointBase a_point)
        {
            TStatus l_retVal = TStatus.E_Success;
            try
            {
                // Removing first means that re-adding an equal point moves it to the end instead
                // of adding a duplicate.
                if (PointListImpl.Contains(a_point))
                {
                    PointListImpl.Remove(a_point);
                }

                PointListImpl.Add(a_point);
            }
            catch (Exception)
            {
                // Any exception during the list update yields E_Fail instead of propagating.
                l_retVal = TStatus.E_Fail;
            }
            return l_retVal;
        }

		/// <summary>
		/// This method loads the points from device.
		/// </summary>
		/// <param name="a_worker">a_worker</param>
		/// <param name="a_evtArgs">a_evtArgs</param>
		/// <returns>TStatus</returns>
        internal TStatus LoadAllPoints(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            // Check for the cancel event               
            if (a_worker != null && a_worker.CancellationPending == true)
            {
                a_evtArgs.Cancel = true;
                return TStatus.E_Cancelled;
            }

            ArrayList l_pointUriList = new ArrayList();

            // Distinct guards against enum members that share a value, so no type is visited
            // twice. All and Hardware are skipped because they stand for several types, as in
            // PreparePointTypeList.
            foreach (TPointType l_pointType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                if (l_pointType != TPointType.All && l_pointType != TPointType.Hardware)
                {
                    bool l_lightLoaded;
                    // When a type's light list is loaded, its URIs that are not yet in the full
                    // point list are queued. Otherwise the device is asked for that type's
                    // instances. The status of GetPointsToLoad is not checked, so a failed type
                    // simply adds no URIs.
                    if (ParentdeviceImpl.PointsLightImpl.LoadStatus.TryGetValue(l_pointType, out l_lightLoaded) && l_lightLoaded)
                    {
                        foreach (TPointBaseLight l_pointLightBaseLight in ParentdeviceImpl.PointsLightImpl.GetAllPointList(l_pointType))
                        {
                            bool l_pointAlreadyLoaded = false;

                            // Linear search for each light point, so the cost grows with light
                            // points times cached points.
                            foreach (IPointBase l_point in ParentdeviceImpl.PointsImpl.PointList)
                            {
                                if (l_point.PointUri == l_pointLightBaseLight.PointUri)
                                {
                                    l_pointAlreadyLoaded = true;
                                    break;
                                }
                            }

                            if (l_pointAlreadyLoaded == false)
                            {
                                l_pointUriList.Add(l_pointLightBaseLight.PointUri);
                            }
                        }
                    }
                    else
                    {
                        GetPointsToLoad(l_pointType, ref l_pointUriList);
                    }
                }
            }

            // All queued URIs are fetched in one call, and its status becomes the result. The
            // cancel check runs only once, at the start.
            return this.Parentdevice.AppConfig.GetSWPointFromDeviceByPointUri(a_worker, a_evtArgs, l_pointUriList);
        }

        /// <summary>
        /// This Method gets the points to load.
        /// </summary>
        /// <param name="a_pointType">a_pointType</param>
        /// <param name="a_pointUriList">a_pointUriList</param>
        /// <returns>TStatus</returns>
        private TStatus GetPointsToLoad(TPointType a_pointType, ref ArrayList a_pointUriList)
        {
            TStatus l_retVal = TStatus.E_Success;
            try
            {
                // Reads the type's URI and expects an "instances" child. Each instance value is
                // joined to the type URI by URI.Add, so a type with instance values 1 and 2 adds
                // two URIs.
                string l_uri = TPointUtilitiesInternal.GetPointUriByType(a_pointType);

                TSmartValue l_smartValue = Parentdevice.ReadSingleURI(l_uri);
                if (l_smartValue == null)
                {
                    // Without data, or without "instances" below, the caller's list is left
                    // unchanged and E_Fail is returned.
                    return TStatus.E_Fail;
                }

                TSmartValue l_instances;

                if (l_smartValue.ConstituantSmartValues.Contains("instances"))
                {
                    l_instances = l_smartValue.GetSmartValue("instances");
                }
                else
                {
                    return TStatus.E_Fail;
                }

                foreach (string l_key in l_instances.ConstituantSmartValues.Keys)
                {
                    string l_pointUri = URI.Add(l_uri, l_instances.ConstituantSmartValues[l_key].GetValue().ToString());
                    a_pointUriList.Add(l_pointUri);
                }
            }
            catch (Exception)
            {
                // URIs added before an exception stay in the caller's list.
                l_retVal = TStatus.E_Fail;
            }

            return l_retVal;
        }

        /// <summary>
		/// This methods sends points to the device.
		/// </summary>
		/// <returns>TStatus</returns>
        internal TStatus SavePointToDevice()
        {
            TStatus l_retVal;
            // Both lists are captured before DeletePointFromDevice reverts the deleted points, so
            // they reflect the edits pending when the save began.
            ArrayList l_updatedPointList = UpdatedPointList;
            ArrayList l_deletedPointList = new ArrayList();

            l_deletedPointList.AddRange(DeletedPointList);

            DeletePointFromDevice();

            // Save Datalog to device
            TStatus l_datalogRetVal = m_ParentDevice.Datalogs.SaveDatalogs(false);

            // The status of SaveDatalogs is kept apart, so a failed datalog save is still
            // reported in the result.
            l_retVal = ((TDataLogs)m_ParentDevice.Datalogs).DeleteRelatedDataLogsFromDevice(l_deletedPointList);
            // End of Save dataLog to device

            if (l_updatedPointList.Count != 0)
            {
                OPSupport.TAbout.AboutItem l_productName = m_ParentDevice.About.ProductName;

                // Products named "BCI-R" get only alarm configuration sent and only IsModified
                // cleared. All other products get software point configuration sent, new values
                // refreshed, IsNew and IsModified cleared, and BACnet references resolved.
                if (l_productName.Value.ToString() == "BCI-R")
                {
                    l_retVal = AppConfig.SendAlarmConfigToDevice(l_updatedPointList);

                    if (l_retVal == TStatus.E_Success)
                    {
                        foreach (string l_pointUri in l_updatedPointList)
                        {
                            IPointBase l_point = GetPointImpl(l_pointUri);
                            l_point.IsModified = false;
                        }
                    }
                }
                else
                {
                    List<IPointBaseLight> l_pointList = new List<IPointBaseLight>();

                    l_retVal = AppConfig.SendSWPtConfigToDevice(l_updatedPointList);

                    if (l_retVal == TStatus.E_Success)
                    {
                        // Runs while the points are still flagged new or modified, because
                        // RefreshNewPointValue works from UpdatedPointList and sets initial values
                        // only for new points.
                        RefreshNewPointValue();

                        foreach (string l_pointUri in l_updatedPointList)
                        {
                            string uri = l_pointUri;

                            // Looks the point up by the URI captured in this iteration.
                            IPointBase point = PointListImpl.Find(delegate(IPointBase l_pointToFind)
                            {
                                return l_pointToFind.PointUri == uri;
                            });

                            point.IsNew = false;
                            point.IsModified = false;

                            IPointBaseLight l_pointLight = point.PointBaseLight;

                            string l_reference = l_pointLight.ReferenceUri;

                            if (!string.IsNullOrEmpty(l_reference) && l_reference.Contains(BACNET))
                            {
                                if (point.PointBaseLight.PointReferenceDetails == null)
                                {
                                    // Example: "/a/b/c/d/e/f" splits into ["", "a", "b", "c", "d",
                                    // "e", "f"], and indexes 2, 5, 6 and 4 pass "b", "e", "f" and
                                    // "d". The reference needs at least seven parts after the
                                    // split.
                                    string[] l_referenceValues = l_reference.Split('/');
                                    l_pointLight.CreateNewReferencePoint(l_referenceValues[2], l_referenceValues[5], l_referenceValues[6], l_referenceValues[4]);
                                }
                                // Every BACnet-referenced point is collected, whether or not
                                // details were just created, and all of them are passed in the
                                // single call below.
                                l_pointList.Add(l_pointLight);
                            }
                        }

                        TReferenceDeviceList.GetUniqueInstance().ReadOffBoxReferenceInformation(l_pointList, this.m_ParentDevice);
                    }
                }

                // A failed send returns its own status, and the datalog status is not reported.
                if (l_retVal != TStatus.E_Success)
                {
                    TPointUtilities.Log.writeLog(string.Format("TPoints.SavePointToDevice: Sending Software Point to device failed"), LogType.FILE);
                    return l_retVal;
                }
            }
            // Once the points are sent, or with nothing updated, the status of the datalog save
            // is returned.
            return l_datalogRetVal;
        }

		/// <summary>
		/// This method sends Datalogs to the device.
		/// </summary>
		/// <returns>TSatus</returns>
        public TStatus SaveDataLogsToDevice()
        {
            // Saves datalogs only, with the same false argument that SavePointToDevice uses.
            return m_ParentDevice.Datalogs.SaveDatalogs(false);
        }

        /// <summary>
        /// This methods refreshes point values.
        /// </summary>
        /// <returns> It retrun Status of operation</returns>
        public TStatus RefreshPointsValues()
        {
            TStatus l_retStatus = TStatus.E_Fail;

            // Returns E_Fail only when AppConfig is null; otherwise it returns E_Success even if
            // no point was refreshed.
            if (AppConfig != null)
            {
                foreach (IPointBase l_point in PointListImpl.FindAll(
                    delegate(IPointBase l_pointToSearch)
                    {
                        // Covers the Input, AnalogOutput and Value types; binary and multistate
                        // points are not refreshed here.
                        return (l_pointToSearch.PointStatusInfo.PointType == TPointType.Input ||
                                l_pointToSearch.PointStatusInfo.PointType == TPointType.AnalogOutput ||
                                l_pointToSearch.PointStatusInfo.PointType == TPointType.Value);
                    }))
                {
                    TSmartValue l_pointData = AppConfig.SWPointData.GetSmartValue(l_point.PointUri);
                    // Points with no cached data, with a TSmartError, or with an error set are
                    // skipped.
                    if (l_pointData != null && !(l_pointData is TSmartError) && l_pointData.Error == null)
                    {
                        // Only these three concrete classes are refreshed; points of other classes
                        // with a matching type are passed over.
                        if (l_point is TAnalogInputPoint)
                        {
                            ((TAnalogInputPoint)l_point).RefreshValue(l_pointData);
                        }
                        else if (l_point is TAnalogOutputPoint)
                        {
                            ((TAnalogOutputPoint)l_point).RefreshValue(l_pointData);
                        }
                        else if (l_point is TAnalogVariablePoint)
                        {
                            ((TAnalogVariablePoint)l_point).RefreshValue(l_pointData);
                        }
                    }
                }

                l_retStatus = TStatus.E_Success;
            }

            return l_retStatus;
        }

		/// <summary>
		/// This method refreshes the point value when added for first time.
		/// </summary>
        private void RefreshNewPointValue()
        {
            try
            {
                // UpdatedPointList builds a new list on each access, so the count check and the
                // loop each work on their own copy.
                if (UpdatedPointList.Count > 0)
                {
                    foreach (string l_uri in UpdatedPointList)
                    {
                        if (l_uri != null)
                        {
                            IPointBase l_point = GetPointImpl(l_uri);
                            // Reads the "value" child of the cached software point data. A missing
                            // entry throws, and the catch below then ends the whole loop.
                            TSmartValue l_pointValue = AppConfig.SWPointData.GetSmartValue(l_point.PointUri).GetSmartValue("value");

                            if (l_point.IsNew)
                            {
                                if (l_point.PointStatusInfo.MajorType.Equals(TPointMajorType.AnalogPoint))
                                {
                                    // Unboxing casts need the exact boxed type (double, bool or
                                    // int). Any other type throws InvalidCastException, which is
                                    // logged and stops the remaining points.
                                    double l_doublePointValue = (double)l_pointValue.GetValue();
                                    ((TAnalogPointBase)l_point).PointStatusInfoImpl.ActualValue = l_doublePointValue;
                                }
                                else if (l_point.PointStatusInfo.MajorType.Equals(TPointMajorType.BinaryPoint))
                                {
                                    ((TBinaryPointBase)l_point).PointStatusInfoImpl.ActualValue = (bool)l_pointValue.GetValue();
                                }
                                else if (l_point.PointStatusInfo.MajorType.Equals(TPointMajorType.MultiStatePoint))
                                {
                                    ((TMultistatePointBase)l_point).PointStatusInfoImpl.ActualValue = (int)l_pointValue.GetValue();
                                }
                            }
                            // Runs for every updated point, new or not: the status is recomputed
                            // from the "statusFlags" entry of freshly fetched point data.
                            l_point.PointBaseLight.PointStatus = l_point.PointBaseLight.GetPointStatus(Parentdevice.AppConfig.GetDataForPt(l_point.PointUri).ConstituantSmartValues["statusFlags"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPoints.RefreshNewPointValue: - {0}", ex.Message), LogType.FILE);
            }
        }

        /// <summary>
        /// Get the list of used references
        /// </summary>
        /// <param name="a_pointType">TPointType of the poinit</param>
        /// <returns></returns>
        public ArrayList GetUsedReferenceList(TPointType a_pointType)
        {
            ArrayList l_usedReference = new ArrayList();

            // The foreach casts each entry to string, so UsedReference may hold only strings or
            // nulls; nulls and empty strings are dropped.
            foreach (string l_reference in UsedReference)
            {
                if (!string.IsNullOrEmpty(l_reference))
                {
                    l_usedReference.Add(l_reference);
                }
            }

            // For Input, references of AnalogOutput points are dropped and those of Input points
            // added; AnalogOutput does the reverse. Example: used [r1, r2], an AO point on r1 and
            // an Input point on r3 give [r2, r3] for Input. Other types get the plain copy.
            if (a_pointType == TPointType.Input)
            {
                UpdateReferenceList(TPointType.AnalogOutput, ref l_usedReference, false);
                UpdateReferenceList(TPointType.Input, ref l_usedReference, true);
            }
            else if (a_pointType == TPointType.AnalogOutput)
            {
                UpdateReferenceList(TPointType.Input, ref l_usedReference, false);
                UpdateReferenceList(TPointType.AnalogOutput, ref l_usedReference, true);
            }

            return l_usedReference;
        }

        /// <summary>
        /// This function validates the specified input point URI 
        /// by appending the ForwardSlashString to the end of the URI if needed.
        /// </summary>
        /// <param name="a_uri">specified point URI to validate</param>
        /// <returns>Prepared URI</returns>
        private static string ValidatePrepareUri(string a_uri)
        {

            // GetPoint and GetPointImpl catch this exception and return null.
            if (a_uri == null)
            {
                throw new ArgumentNullException("a_uri");
            }

            if (a_uri.EndsWith(ForwardSlashString))
            {
                return a_uri;
            }

            // Example: "point/ai/3" becomes "point/ai/3/", while "/point/ai/3/" is returned as it
            // is. At most one slash is appended.
            return a_uri += ForwardSlashString;
        }

        /// <summary>
        /// Update the reference point list
        /// </summary>
        /// <param name="a_pointType">TPointType of the point</param>
        /// <param name="a_usedRefernceList">exisiting reference list</param>
        /// <param name="addReference">if true new reference will be added to a_usedRefernceList</param>
        private void UpdateReferenceList(TPointType a_pointType, ref ArrayList a_usedRefernceList, bool addReference)
        {
            foreach (IPointBase point in PointListImpl.FindAll(delegate(IPointBase l_point)
                                   {
                                       return l_point.PointStatusInfo.PointType == a_pointType;
                                   }))
            {
                if (!addReference)
                {
                    // ArrayList.Remove drops only the first matching entry, so a reference listed
                    // twice keeps one copy.
                    if (a_usedRefernceList.Contains(point.PointStatusInfo.ReferenceUri))
                        a_usedRefernceList.Remove(point.PointStatusInfo.ReferenceUri);
                }
                else
                {
                    // Empty references and ones already listed are skipped when adding, so each
                    // added reference appears once.
                    if (!a_usedRefernceList.Contains(point.PointStatusInfo.ReferenceUri) && !string.IsNullOrEmpty(point.PointStatusInfo.ReferenceUri))
                    {
                        a_usedRefernceList.Add(point.PointStatusInfo.ReferenceUri);
                    }
                }
            }
        }

        /// <summary>
        /// this Method loads points according to point type
        /// </summary>
        /// <param name="a_worker"><see cref="BackgroundWorker"/> which represents the current instance</param>
        /// <param name="a_evtArgs">a instance of the DoWorkEventArgs</param>
        /// <param name="a_PointType"><see cref="TPointType"/> of the point</param>
        /// <returns>
        /// <see cref="TStatus"/>
        /// <seealso cref="E_Success"/> if this function known value.
        /// Otherwise, one of <see cref="TStatus"/> values.
        /// <seealso cref="E_Cancelled"/> if the thread is cancelled.
        /// </returns>
        internal TStatus LoadPointsByType(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, TPointType a_PointType)
        {
            if (a_worker != null && a_worker.CancellationPending == true)
            {
                a_evtArgs.Cancel = true;
                return TStatus.E_Cancelled;
            }

            ArrayList l_pointsUriList;

            // The fetch status decides the rest; on failure, the cache and LoadStatus are left as
            // they were.
            TStatus l_retVal = LoadPointsDataByType(a_worker, a_evtArgs, a_PointType, out l_pointsUriList);

            if (l_retVal.Equals(TStatus.E_Success))
            {
                foreach (string l_point in l_pointsUriList)
                {
                    // GetPointImpl already adds new points to the cache; the Contains check avoids
                    // adding them twice.
                    IPointBase l_returnPoint = GetPointImpl(l_point);
                    if (l_returnPoint != null && !m_pointList.Contains(l_returnPoint))
                    {
                        m_pointList.Add(l_returnPoint);
                    }
                }

                // Marks the type as loaded, so later loads take their URIs from the light list
                // instead of querying the device for instances.
                ParentdeviceImpl.PointsLightImpl.LoadStatus[a_PointType] = true;
            }

            return l_retVal;
        }

        /// <summary>
        /// This Method loads the points data according to point type.
        /// </summary>
        /// <param name="a_worker">a_worker</param>
        /// <param name="a_evtArgs">a_evtArgs</param>
        /// <param name="a_PointType">a_PointType</param>
        /// <param name="a_PointUriList">a_PointUriList</param>
        /// <returns>TStatus</returns>
        private TStatus LoadPointsDataByType(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, TPointType a_PointType, out ArrayList a_PointUriList)
        {
            a_PointUriList = new ArrayList();

            // Types that stand for several types are refused, and the caller receives an empty
            // list.
            if (a_PointType == TPointType.Hardware || a_PointType == TPointType.All)
            {
                return TStatus.E_Fail;
            }

            if (a_worker != null && a_worker.CancellationPending == true)
            {
                a_evtArgs.Cancel = true;
                return TStatus.E_Cancelled;
            }

            TPointsLight pointsLight = ParentdeviceImpl.PointsLightImpl;

            // Uses the indexer, so LoadStatus needs an entry for this type at this point.
            if (pointsLight.LoadStatus[a_PointType])
            {
                foreach (TPointBaseLight l_pointBaseLight in pointsLight.GetAllPointList(a_PointType))
                {
                    // Light points already present in the full cache are not fetched again.
                    if (PointListImpl.Find(delegate(IPointBase point)
                    {
                        return point.PointUri.Equals(l_pointBaseLight.PointUri);
                    }) == null)
                    {
                        a_PointUriList.Add(l_pointBaseLight.PointUri);
                    }
                }
            }
            else
            {
                GetPointsToLoad(a_PointType, ref a_PointUriList);
            }

            // The fetch status becomes the result; an empty URI list still goes through this call.
            return this.Parentdevice.AppConfig.GetSWPointFromDeviceByPointUri(a_worker, a_evtArgs, a_PointUriList);
        }

	    /// <summary>
	    /// This function will returns the ArrayList of point which corresponds to passed point Uri.
	    /// </summary>
	    /// <param name="a_pointURIs">Uri for the points which required to be refreshed.</param>
	    /// <param name="sender">The sender.</param>
	    /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
	    /// <returns>
	    /// <see cref="TStatus"/>
	    /// <seealso cref="E_Success"/> if this function known value.
	    /// Otherwise, one of <see cref="TStatus"/> values.
	    /// <seealso cref="E_Cancelled"/> if the thread is cancelled.
	    /// </returns>
	    public TStatus GetPoints(ArrayList a_pointURIs, object sender, DoWorkEventArgs e)
        {
            try
            {

                ArrayList l_pointDetails = new ArrayList();

                // Only URIs that are not already cached are gathered, and they are requested from
                // AppConfig in one batch.
                foreach (string a_uri in a_pointURIs)
                {
                    string l_uri = TPointUtilities.ValidatePrepareUri(a_uri);

                    IPointBase l_point = m_pointList.Find(delegate(IPointBase l_returnpoint)
                    {
                        return l_returnpoint.PointUri == l_uri;
                    });

                    if (l_point == null)
                    {
                        l_pointDetails.Add(l_uri);
                    }
                }

                AppConfig.GetDataForPts(l_pointDetails, sender, e);

                // This second pass covers every given URI, cached or not, and builds points from
                // SWPointData; entries without data are skipped.
                foreach (string l_uri in a_pointURIs)
                {
                    TSmartValue l_pointSmartValue = AppConfig.SWPointData.GetSmartValue(l_uri);
                    if (l_pointSmartValue != null)
                    {
                        if (ParentdeviceImpl.PointsLight.PointList.Find(delegate(IPointBaseLight l_returnpoint)
                        {
                            return l_returnpoint.PointUri == l_uri;
                        }) == null)
                        {
                            ParentdeviceImpl.CreatePointLight(l_pointSmartValue);
                        }

                        IPointBase l_point = ParentdeviceImpl.CreatePoint(l_pointSmartValue);

                        if (l_point != null && !m_pointList.Contains(l_point))
                        {
                            m_pointList.Add(l_point);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPoints.GetPoint with Refresh: - {0}", ex.Message), LogType.FILE);
            }

            // Always returns E_Success, even after a logged exception or a cancellation, so
            // callers learn of failures only through the log.
            return TStatus.E_Success;
        }

        #endregion IPoints Members

        #endregion Public Methods
    }
    #endregion
}
