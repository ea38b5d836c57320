using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using OPSupport;
using OPSupport.App;
using TObjectModel;
using TObjectModel.TObjectMgr;
using System.Windows.Forms;
using System.Drawing;
using TOPBase;
using System.Linq;


namespace Melremex.TTU.Data
{
	/// <summary>
	/// Wrapper clas for the TPoint, TPointi, TPointo, TPointv classes.  
	/// These classes are all lists of the corresponding point type.
	/// </summary>
	internal class TPointsLight : IPointsLight
	{
        /// <summary>
        /// Reference to the parent device of these points
        /// </summary>
        private TPointDevice m_ParentDevice;       

        private Dictionary<TPointType, bool> m_loadStatus;

        /// <summary>
        /// Flag to indicate whether the data has been read from the device.
        /// </summary>
        internal Dictionary<TPointType, bool> LoadStatus
        {
            get
            {
                // Built lazily with every listed type set to false. Types not listed here, such as
                // PointCollection, only get an entry once something writes one. Until then,
                // reading LoadStatus for them throws KeyNotFoundException.
                if(m_loadStatus == null)
                {
                    m_loadStatus = new Dictionary<TPointType, bool>();
                    m_loadStatus[TPointType.AnalogInput] = false;
                    m_loadStatus[TPointType.AnalogOutput] = false;
                    m_loadStatus[TPointType.AnalogValue] = false;
                    m_loadStatus[TPointType.BinaryInput] = false;
                    m_loadStatus[TPointType.BinaryOutput] = false;
                    m_loadStatus[TPointType.BinaryValue] = false;
                    m_loadStatus[TPointType.MultiStateInput] = false;
                    m_loadStatus[TPointType.MultiStateOutput] = false;
                    m_loadStatus[TPointType.MultiStateValue] = false;
                }
                return m_loadStatus;
            }
            set
            {
                m_loadStatus = value;
            }
        }

		#region IPointsLight Members

        /// <summary>
        /// Gets the Points List
        /// </summary>
        public List<IPointBaseLight> PointList { get; private set; }

		public IPointDevice ParentDevice
		{
			get { return m_ParentDevice; }
		}
		
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="a_device">device this point collection exists on</param>
        public TPointsLight(TPointDevice a_device)
        {
            m_ParentDevice = a_device;
            PointList = new List<IPointBaseLight>();
        }

        /// <summary>
        /// clears cached Software Point Data
        /// </summary>
        public virtual void ClearSoftwarePointLightData()
        {
            PointList.Clear();
            m_ParentDevice.AppConfig.SWPointLightData.ClearContents();
            // Resets every enum value, unlisted ones included, so those keys exist from here on.
            foreach (TPointType pointType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                this.LoadStatus[pointType] = false;
            }
        }		

        /// <summary>
        /// Verifies that points exist within this collection.
        /// </summary>
        /// <param name="a_pointType">Type of point to check for existance.</param>
        /// <param name="a_isCheckInDevice">false: will check in Point Collection List only, true: will check in the device.</param>
        /// <returns>True if points exist in the collection, false otherwise.</returns>
        public bool HasPoints(TPointType a_pointType, bool a_isCheckInDevice)
        {
            bool hasPoints = false;

            // The local list is searched first. The device is asked only when no local point of
            // this type is found and the caller asked for a device check.
            if (PointList != null &&
                PointList.FindAll(delegate(IPointBaseLight l_point) { return l_point.PointType == a_pointType; }).Count > 0)
            {
                return true;
            }
			else
			{
				if (a_isCheckInDevice)
				{
					hasPoints = m_ParentDevice.AppConfig.ISSwPointAvailableInDevice(TPointUtilitiesInternal.GetPointURIByEnumType(a_pointType));
				}
			}

            return hasPoints;
        }

        /// <summary>
        /// Get an available index for the given TPointType.
        /// </summary>
        /// <param name="a_pointType">Object Type of Point we are trying to get an index for</param>
        /// <returns>the available index</returns>
        internal int GetAvailPointIndex(TPointType a_pointType)
        {
            int retVal = 1;

            // Starts from the indexes the device reports as used and then adds the local points of
            // this type. An index held only locally is therefore never handed out twice.
            ArrayList usedInDeviceList =
                ParentDevice.GetUsedIndexList(a_pointType);
            foreach (TPointBaseLight ptItem in
                this.PointList.FindAll(delegate(IPointBaseLight l_point)
                                        {
                                            return l_point.PointType == a_pointType;
                                        }))
            {
                // Against a live device a soft-deleted point gives its index back, since it is not
                // counted as used. In a file every point in the list still holds its index,
                // deleted or not.
                if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File)
                {
                    if (!usedInDeviceList.Contains(ptItem.Index) &&
                        !ptItem.IsDeleted)
                        usedInDeviceList.Add(ptItem.Index);
                }
				else
				{
					if (!usedInDeviceList.Contains(ptItem.Index))
						usedInDeviceList.Add(ptItem.Index);
				}
            }

            usedInDeviceList.Sort();

            foreach (object indexInList in usedInDeviceList)
            {
                // Walks the sorted used indexes from 1 and stops at the first gap. Used {1,2,4}
                // gives 3, used {2,3} gives 1, and an empty list gives 1. Sorting first is what
                // makes the first gap the lowest free index.
                if ((int)indexInList == retVal)
                    retVal++;
                else
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets a list of used indexes in the device for the given TPointType. 
        /// </summary>
        /// <param name="a_pointType">Object Type of Point we are trying to get an index for</param>
        /// <returns>List of indexes being used by the given point type in the device</returns>
        public virtual ArrayList GetUsedIndexList(TPointType a_pointType)
        {
			// For a device connection the local points are added with no filter on type, so
			// indexes of other point types also end up in the list. The inner File branch cannot
			// be reached, because the outer test already rules File out.
			if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File) {
				ArrayList usedInDeviceList =
					ParentDevice.GetUsedIndexList(a_pointType);
				foreach (TPointBaseLight ptItem in this.PointList) {
					if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File) {
                    if (!usedInDeviceList.Contains(ptItem.Index) &&
                        !ptItem.IsDeleted)
                        usedInDeviceList.Add(ptItem.Index);
                }
					else
					{
						if (!usedInDeviceList.Contains(ptItem.Index))
							usedInDeviceList.Add(ptItem.Index);
					}
                }
				return usedInDeviceList;
			}
			else
			{
				// For a file only the non-deleted local points of the requested type count, and
				// the device is never asked.
				ArrayList usedInFileList = new ArrayList();
				foreach (TPointBaseLight ptItem in
					this.PointList.FindAll(delegate(IPointBaseLight l_point)
											{
												return l_point.PointType == a_pointType &&
													!l_point.IsDeleted;
											}))
				{
					usedInFileList.Add(ptItem.Index);
				}
				return usedInFileList;
			}
		}

        /// <summary>
        /// Checks of the given point index is valid for the given point
        /// </summary>
        /// <param name="a_pointIndex">Index that we are checking</param>
        /// <param name="a_point">Point that we are checkinf for validaty</param>
        /// <returns>
        /// true: given index is valid for the given point
        /// false: given index is not valid for the given point
        /// </returns>
        public bool IsValidPointIndex(int a_pointIndex, IPointBase a_point)
        {
            int instancesOfPoint = 0;
            foreach (IPointBaseLight item in
                PointList.FindAll(delegate(IPointBaseLight l_point)
                                  {
                                      return l_point.PointType == a_point.PointStatusInfo.PointType &&
                                             !l_point.IsDeleted;
                                  }))
            {
                // The point itself is left out, so keeping its own index is not counted as a
                // clash. Both branches below then come to the same rule: the index is valid only
                // when no other live point of the same type uses it.
                if (item != a_point.PointStatusInfo &&
                    item.Index == a_pointIndex &&
                    !item.IsDeleted)
                {
                    instancesOfPoint++;
                }
            }
			
            if (a_point.IsNew)
            {
                if (instancesOfPoint == 0)
                    return true;
            }
            else
            {
                if (instancesOfPoint < 1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a point to the PointList collection.
        /// </summary>
        /// <param name="a_point">Point to be added to the collection.</param>
        /// <returns>
        /// TStatus.OK if the point was added, TStatus.DATA_VALUE_OUT_OF_RANGE if the point could not be added.
        /// </returns>
        public TStatus AddPoint(IPointBaseLight a_point)
        {
            TStatus status = TStatus.OK;

            try
            {
                // Removing before adding means a point already in the list is moved to the end
                // rather than stored twice. Contains and Remove go by the point's equality, so an
                // equal point counts as the same one.
                if (PointList.Contains(a_point))
                    PointList.Remove(a_point);

                PointList.Add(a_point);
            }
            catch (Exception)
            {
                status = TStatus.DATA_VALUE_OUT_OF_RANGE;
            }
            return status;
        }

        /// <summary>
        /// Gets the Count of the Collection by Point Type
        /// </summary>
        /// <param name="a_pointType">Point type to count</param>
        /// <returns>Point type list count</returns>
        public int GetCountByPointType (TPointType a_pointType)
        {
            return PointList.FindAll(
                delegate(IPointBaseLight pointLight)
                        { return pointLight.PointType.Equals(a_pointType); }).Count;
        }
        

        /// <summary>
        /// Removes a point from the PointList collection.
        /// </summary>
        /// <param name="a_point">Point to be removed from the collection.</param>
        /// <returns>
        /// TStatus.OK if the point was removed, 
        /// TStatus.DATA_VALUE_OUT_OF_RANGE if the point does not exist in the collection.</returns>
        internal TStatus RemovePoint(IPointBaseLight a_point)
        {
            return RemovePoint(a_point, false);
        }

        /// <summary>
        /// Removes a point from the collection. 
        /// </summary>
        /// <param name="a_point">Point to be removed.</param>
        /// <param name="a_erase">True:existing point is deleted physically, 
        /// false:existing point is markec as deleted, 
        /// it might get deleted physically, when committed.</param>
        /// <returns>
        /// TStatus.OK if the point was removed, 
        /// TStatus.DATA_VALUE_OUT_OF_RANGE if the point does not exist in the collection.</returns>
        internal TStatus RemovePoint(IPointBaseLight a_point, bool a_erase)
        {
            TStatus status = TStatus.OK;
            if (PointList.Contains(a_point))
            {
                // When not erasing, the point stays in the list and only its IsDeleted flag is
                // set. It then still shows up in lookups that include deleted points, and in a
                // file it still holds its index.
                if (a_erase)
                    PointList.Remove(a_point);
                else
                    a_point.IsDeleted = true;
            }
            else
            {                
                status = TStatus.DATA_VALUE_OUT_OF_RANGE;
            }
            return status;
        }

        /// <summary>
        /// Gets all points of the given type in the device.
        /// </summary>
        /// <param name="a_pointType">Type of point list to get.</param>
        /// <returns>
        /// A list of points <see cref="List<IPointBaseLight>"/>
        /// </returns>
        public virtual ICollection<IPointBaseLight> GetPointList(TPointType a_pointType)
        {
            return GetPointList(a_pointType, false);
        }

        /// <summary>
        /// Gets all points of the given type in the device.
        /// </summary>
        /// <param name="a_pointType">Type of point list to get.</param>
        /// <returns>
        /// A list of points <see cref="List<IPointBaseLight>"/>
        /// </returns>
        internal IList<IPointBaseLight> GetAllPointList(TPointType a_pointType)
        {
            return GetPointList(a_pointType, false);
        }

        /// <summary>
        /// Gets all points of the given type in the device.
        /// </summary>
        /// <param name="a_pointType">Type of point list to get.</param>
        /// <param name="a_includeDeleted">Include deleted points</param>
        /// <param name="a_includeConfigured">Include configured points</param>
        /// <param name="sortByIndex">Sort by Index number</param>
        /// <returns>A list of points</returns>
        internal IList<IPointBaseLight> GetPointList(TPointType a_pointType, bool a_includeDeleted, bool a_includeConfigured = true, bool sortByIndex = true)
        {
            List<IPointBaseLight> pointList =
                a_includeDeleted ? 
                    PointList.FindAll(delegate(IPointBaseLight l_point) { return l_point.PointType == a_pointType; }) : 
                    PointList.FindAll(delegate(IPointBaseLight l_point) { return l_point.PointType == a_pointType && !l_point.IsDeleted; });
			
			// The configured filter always applies: the default keeps only configured points, and
			// false keeps only unconfigured ones. No flag returns both, so the two public wrappers
			// never return unconfigured points.
			pointList = a_includeConfigured ?
				pointList.FindAll(delegate(IPointBaseLight l_point) { return l_point.IsConfigured; }) :
				pointList.FindAll(delegate(IPointBaseLight l_point) { return !l_point.IsConfigured; });

            if(sortByIndex)
            {
                pointList.Sort(CompareByPointIndex);
            }

		    return pointList;
        }

        /// <summary>
        /// Ascending order by Index, used by GetPointList when sorting is asked for.
        /// </summary>
        public static Comparison<IPointBaseLight> CompareByPointIndex = delegate(IPointBaseLight a_obj1, IPointBaseLight a_obj2)
        {
            return a_obj1.Index.CompareTo(a_obj2.Index);
        };

	    /// <summary>
        /// Implementation of the Break Points seal
        /// </summary>
        /// <param name="a_worker">BackgroundWorker that handles updating the GUI</param>
        /// <param name="a_evtArgs">DoWorkEventArgs pointer that allows for early termination of this call</param>
        private void BreakPointsSealImpl(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            if ((a_worker != null) && (a_worker.CancellationPending))
            {
                a_evtArgs.Cancel = true;
                return;
            }
            // Locking on this instance keeps two seal breaks from running over the same PointList
            // at once. Points must be fully loaded first, or locked points not yet read would keep
            // their lock.
            lock (this)
            {
                List<string> pointIdList = new List<string>();
                // When the load fails or is cancelled, nothing is unlocked and no progress is
                // reported.
                if (LoadAllPoints(a_worker, a_evtArgs) == TStatus.OK)
                {                    
                    List<IPointBaseLight> configuredPointList = new List<IPointBaseLight>();
                    foreach (IPointBaseLight currentPoint in PointList)
                    {
                        if (currentPoint.ConfigurationLock)
                        {
                            if(a_worker != null)
                            {
                                a_worker.ReportProgress(90, TPointUtilities.GetResourceString("s100480"));
                            }
							pointIdList.Add(currentPoint.PointUri);
                            // The lock flag is cleared on the local point first. UpdateConfigLocks
                            // then copies that flag into the light data and writes it to the
                            // device.
                            currentPoint.FactoryLocks[TFactoryLocks.configuration] = false;                            
                            configuredPointList.Add(currentPoint);
                        }
                    }
                    this.UpdateConfigLocks(configuredPointList);
                    this.ParentDevice.TTUConfiguration.UpdateUnsealedPoints(pointIdList);                    
                    // Also clears the configuration lock in the full point data of the device's
                    // points collection, so that data does not go on showing the old lock.
                    foreach (IPointBase currentPoint in this.m_ParentDevice.Points.PointList)
                    {
                        TSmartValue pointSmartValue = this.m_ParentDevice.AppConfig.SWPointData.GetSmartValue(currentPoint.PointUri).ConstituantSmartValues["factoryLocks"];
                        if (pointSmartValue != null)
                        {
                            if (pointSmartValue.ConstituantSmartValues.Contains("configuration"))
                            {
                                pointSmartValue.GetSmartValue("configuration").SetValue(false);
                            }
                        }
                    }
                    if (a_worker != null)
                    {
                        a_worker.ReportProgress(100, TPointUtilities.GetResourceString("s100480"));
                    }
                }
            }
            
        }

        /// <summary>
        /// Updates configurations locks in device
        /// </summary>
        /// <param name="a_pointList">Points whose configuration locks are written</param>
        private void UpdateConfigLocks(List<IPointBaseLight> a_pointList)
        {
            AppObjectWrite appWrite = new AppObjectWrite();
            appWrite.ServerAddress = this.ParentDevice.ConnectionInfo.Address;
            try
            {
                foreach (IPointBaseLight currentPoint in a_pointList)
                {
                    // The write address is the point URI with "factoryLocks" appended and no
                    // separator between them.
                    string pointAdd = string.Format("{0}{1}", currentPoint.PointUri, "factoryLocks");
                    TSmartValue pointSmartValue = this.ParentDevice.AppConfig.SWPointLightData.GetSmartValue(currentPoint.PointUri).ConstituantSmartValues["factoryLocks"];
                    if (pointSmartValue != null)
                    {
                        if (pointSmartValue.ConstituantSmartValues.Contains("configuration"))
                        {
                            pointSmartValue.GetSmartValue("configuration").SetValue(currentPoint.FactoryLocks[TFactoryLocks.configuration]);
                        }
                    }
                    // The value is added even when null, that is when the point has no
                    // factoryLocks entry. Any write error is only logged, so the caller cannot
                    // tell whether the device got the change.
                    appWrite.AddObject(pointAdd, pointSmartValue);
                }
                appWrite.Write(null, null);
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointsLight.SetFactoryLocks: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Registers this object to break seals
        /// </summary>
        public void RegisterBreakPointsSealEvent()
        {
            this.m_ParentDevice.BreakPointsSeal += BreakPointsSealImpl;
        }

        /// <summary>
        /// Unregisters this object 
        /// </summary>
        public void UnregisterBreakPointsSealEvent()
        {
            this.m_ParentDevice.BreakPointsSeal -= BreakPointsSealImpl;
        }

        /// <summary>
        /// Loads all of the devices points, from the device or file
        /// </summary>
        /// <param name="a_worker">Reference to the background worker that handles updating the GUI</param>
        /// <param name="a_evtArgs">References to event argumens that allow for early termination of the load</param>
        /// <returns>The status of reading the points, TStatus.OK meas the operation was successful.</returns>
        private TStatus LoadAllPoints(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            TStatus retVal = TStatus.OK;
            if ((a_worker != null) && (a_worker.CancellationPending))
            {
                a_evtArgs.Cancel = true;
                return TStatus.ABORTED_BY_USER;
            }
            int totalProgress = 0;
            // Each loaded type adds 10 to the progress. retVal only keeps the last type's status,
            // so a failure on an earlier type is lost when a later one succeeds.
            foreach (TPointType loadPointType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                if ((loadPointType != TPointType.PointCollection) &&
                        (loadPointType != TPointType.DisplayData))
                {
                    if(a_worker != null)
                    {
                        a_worker.ReportProgress(totalProgress += 10, TPointUtilities.GetResourceString("s100479"));
                    }
                    retVal = LoadPoints_ByType(a_worker, a_evtArgs, loadPointType);
                }
            }            
            return retVal;
        }

        /// <summary>
        /// Loads all points of a given type.
        /// </summary>
        /// <param name="a_worker">BackgroundWorker used to update status of event if in async mode, otherwise null.</param>
        /// <param name="a_evtArgs">DoWorkEventArgs used to terminate the lead.  If a_pointType == TPointType.PointCollection, a_pointType will be set to the specific point type being loaded.</param>
        /// <returns>TStatus.OK if points were loaded successfully.  Some other TStatus otherwise.</returns>
        internal virtual TStatus LoadPoints(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            TStatus stat = TStatus.OK;
            try
            {
                // A cancel before loading starts still returns OK. Callers have to check Cancel as
                // well as the status.
                if ((a_worker != null) && (a_worker.CancellationPending))
                {
                    a_evtArgs.Cancel = true;
                    return stat;
                }
                TPointType pType = TPointType.PointCollection;
				// With no argument every type is loaded at once as PointCollection. The Argument
				// is taken to be a TPointType, and any other value throws here and ends in the
				// catch below.
				if (a_evtArgs.Argument != null)
				{
					pType = (TPointType)a_evtArgs.Argument;
				}
                stat = LoadPoints_ByType(a_worker, a_evtArgs, pType);
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPoints.LoadPoints: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                stat = TStatus.DATA_VALUE_OUT_OF_RANGE;
            }
            return stat;
        }

        /// <summary>
        /// Loads points for a given point type.
        /// </summary>
        /// <param name="a_worker">Background worker to report progress status</param>
        /// <param name="a_evtArgs">DoWorkEventArgs to cancel worker if requrested by user</param>
        /// <param name="l_type">Point type to load points for.</param>
        /// <returns>Load operation staus</returns>
        private TStatus LoadPoints_ByType(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, TPointType l_type)
        {
            TStatus retVal = TStatus.OK;
            // A type already marked as loaded is skipped, so loading twice needs
            // ClearSoftwarePointLightData to reset the flags.
            bool l_loaded;
            LoadStatus.TryGetValue(l_type, out l_loaded);
            if (!l_loaded)
            {
				if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.File)
				{
					// A file is read whole whatever type was asked for. The list is then cleared
					// and rebuilt below from every type.
					retVal = ParentDevice.AppConfig.ReadPtConfigFromFile(ParentDevice.ConnectionInfo.FileName);
					PointList.Clear();
				}
				else
				{
                    ArrayList pointTypeIndexUriList = new ArrayList();
					retVal = LoadPoints_Begin(l_type, out pointTypeIndexUriList);

					// Indictae to the caller that we were interupted
					if((a_worker != null) && (a_worker.CancellationPending))
					{
						a_evtArgs.Cancel = true;
						return retVal;
					}

				    retVal = this.ParentDevice.AppConfig.GetSwPointLimitedDataFromDevice(pointTypeIndexUriList,
				                                                                  a_worker, a_evtArgs);
				}

				// A whole-collection or file load rebuilds every type and the datalogs. Only the
				// status of the last type is kept in retVal.
				if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.File ||
					l_type == TPointType.PointCollection)
				{
					foreach (TPointType loadType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
					{
						retVal = LoadPoints_After(loadType);
					}
					ParentDevice.Datalogs.LoadDatalogs();
				}
				else if (retVal == TStatus.OK)
				{
					retVal = LoadPoints_After(l_type);
				}
			}

            return retVal;
        }

        /// <summary>
        /// Subscribe - get point data from device for given type
        /// </summary>
        /// <param name="a_pointType">user reqested point type</param>
        /// <param name="a_pointTypeUriList">list of kaythes</param>
        /// <returns>status</returns>
		private TStatus LoadPoints_Begin(TPointType a_pointType, out ArrayList a_pointTypeUriList)
        {
        	a_pointTypeUriList = new ArrayList();

			// A request for AnalogInput also subscribes MixedAnalogInput, so mixed analog points
			// load together with plain ones.
			if (a_pointType == TPointType.PointCollection)
			{
				foreach (TPointType pType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
				{
					a_pointTypeUriList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(pType));
				}
			}
			else if (a_pointType == TPointType.AnalogInput)
			{
				a_pointTypeUriList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(a_pointType));
				a_pointTypeUriList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(TPointType.MixedAnalogInput));
			}
			else
			{
                a_pointTypeUriList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(a_pointType));
            }


            if (a_pointType == TPointType.PointCollection)
            {
                // The list is cleared only for a full collection load. A load of one type adds to
                // what is already there.
                PointList.Clear();
            }
        	
        	return TStatus.OK;
        }

        /// <summary>
        /// Finish filling the point properties of the points currently in PointList.
        /// </summary>
        /// <param name="a_pointType">point type to load</param>
        /// <returns>status</returns>
        private TStatus LoadPoints_After(TPointType a_pointType)
		{
			TStatus retval = TStatus.OK;
            string pointUri = TPointUtilitiesInternal.GetPointURIByEnumType(a_pointType);
            TSmartData localLSmartDataList = null;

            if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File)
            {
                localLSmartDataList = this.ParentDevice.AppConfig.SWPointLightData;
            }
            else
            {
                localLSmartDataList = this.ParentDevice.AppConfig.SWPointData;
            }

            List<IPointBaseLight> pointLightList = new List<IPointBaseLight>();
            foreach (string myKey in localLSmartDataList.ConstituantSmartValueKeys)
            {
                // Keys are matched by URI prefix. Any key holding "mi" is also taken for a type
                // whose URI holds "ai", which matches the MixedAnalogInput pairing in
                // LoadPoints_Begin.
                if (myKey.StartsWith(pointUri) ||
                  (pointUri.Contains("ai") &&
                   myKey.Contains("mi")))
                {
                    TSmartValue pointData = localLSmartDataList.GetSmartValue(myKey);
                    IPointBaseLight currentPoint = m_ParentDevice.CreatePointLight(pointData);
                    if (currentPoint == null)
                    {
                        TPointUtilities.Log.writeLog(string.Format("TPointLightLists.LoadPoints_After: - Point already exists in collection", new object[0]), Functions.Utilities.LogType.FILE);
                        retval = TStatus.DATA_VALUE_OUT_OF_RANGE;
                    }
                    else
                    {
                        string referenceUri = currentPoint.ReferenceUri;
                        if (!string.IsNullOrEmpty(referenceUri) &&
							referenceUri.Contains("bacnet"))
                        {
                            // The split indexes take the reference URI to have at least seven
                            // '/'-separated parts. A shorter reference containing "bacnet" throws
                            // here.
                            string[] uri = referenceUri.Split('/');
                            currentPoint.CreateNewReferencePoint(uri[2], uri[5], uri[6], uri[4]);
                            // Only points that refer to another device are collected for the
                            // network read below.
                            pointLightList.Add(currentPoint);
                        }
                    }
                }
            }

            //load references from network information
            Dictionary<string, ArrayList> referenceUriList = new Dictionary<string, ArrayList>();
            TReferenceDeviceList.GetUniqueInstance().CreateOffboxReferenceListForRead(pointLightList, referenceUriList);
            // For a file, references are built but never read from the network.
            if (referenceUriList.Count > 0 &&
                this.ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File)
            {
                foreach (KeyValuePair<string, ArrayList> refList in referenceUriList)
                {
                    string referenceUri = refList.Key;
                    ArrayList pointURIList = refList.Value;
                    try
                    {
                        TSmartData referenceSmartData;
                        TStatus status = m_ParentDevice.ReadExternalBACnetBatchURI(referenceUri, pointURIList,
                                                                                 out referenceSmartData);
                        if (status == TStatus.OK)
                        {
                            TReferenceDeviceList.GetUniqueInstance().SetReferenceInformation(referenceUri,
                                                                                             pointURIList,
                                                                                             referenceSmartData);
                        }
                    }
                    catch (Exception)
                    {
                        TPointUtilities.Log.writeLog(string.Format("TPointLightLists.LoadCustomReportPoints: - Point already exists in collection", new object[0]), Functions.Utilities.LogType.FILE);
                    }
                }
                TReferenceDeviceList.GetUniqueInstance().ClearTempUriCache();
            }

        	// The type is marked as loaded even if some points failed to be created, so a failed
        	// point is not retried until the flags are reset.
        	LoadStatus[a_pointType] = true;
        	return retval;
		}


        /// <summary>
        /// Loads a group of custom report points from the device.
        /// </summary>
        /// <param name="a_pointUriList">List of points to load from the device.</param>
        /// <returns>List of points that were loaded.</returns>
        public List<IPointBaseLight> LoadCustomReportPoints(List<string> a_pointUriList)
        {
            List<IPointBaseLight> retVal = new List<IPointBaseLight>();            
            
            TSmartData localLSmartDataList = null;
            if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File)
            {
                localLSmartDataList = this.ParentDevice.AppConfig.SWPointLightData;
            }
            else
            {
                localLSmartDataList = this.ParentDevice.AppConfig.SWPointData;
            }

            foreach (string pointUri in a_pointUriList)
            {
                if (localLSmartDataList.ConstituantSmartValueKeys.Contains(pointUri))
                {
                    TSmartValue pointData = localLSmartDataList.GetSmartValue(pointUri);
                    if (pointData != null)
                    {
                        IPointBaseLight currentPoint = m_ParentDevice.CreatePointLight(pointData);
                        if (currentPoint != null)
                        {
                            retVal.Add(currentPoint);
                        }
                        else
                        {
                            TPointUtilities.Log.writeLog(string.Format("TPointLightLists.LoadCustomReportPoints: - Point already exists in collection", new object[0]), Functions.Utilities.LogType.FILE);
                            // The first point that cannot be created stops the whole list, so the
                            // URIs after it are never tried.
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Refreshes the status info of one type of points.        
        /// </summary>
        /// <param name="a_worker">BackgroundWorker to handling updating the GUI.</param>
        /// <param name="a_evtArgs">TPointType to refresh list of points.</param>
        /// <returns>
        /// TStatus.OK if refreshing point data successfully. TStatus.DATA_VALUE_OUT_OF_RANGE if refreshing point data failed.
        /// </returns>
        public virtual TStatus Refresh(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
		{
			TStatus status = TStatus.OK;
			if (a_evtArgs.Argument != null)
			{
				TPointType targetPointType = (TPointType)a_evtArgs.Argument;

				// This overload uses a_worker without a null check, so it needs a real
				// BackgroundWorker.
				if (TPointUtilities.IsBusy || a_worker.CancellationPending)
				{
					a_evtArgs.Cancel = true;
					return status;
				}

                ArrayList pointEnumTypeList = new ArrayList();
                pointEnumTypeList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(targetPointType));

				// If there are no points, there is nothing to refresh, but no error
				if ((status = this.ParentDevice.AppConfig.RefreshSWPtStatusInfo(pointEnumTypeList)) == TStatus.OK)
				{
					ICollection<IPointBaseLight> pointList = GetPointList(targetPointType);
					if (pointList != null && pointList.Count > 0)
					{
						RefreshStatusInfo(pointList, a_worker);
					}

					// Cancel is set when the user cancelled, even after a complete refresh. The
					// status can still be OK.
					if (a_worker.CancellationPending)
					{
						a_evtArgs.Cancel = true;
					}
				}
			} 
			return status;
        }

		/// <summary>
		/// Updates Status info on a group of points from the device.
		/// </summary>
		/// <param name="a_pointURI">The point URI for the point whose StatusInfo is to be updated.</param>
		/// <param name="a_worker">BackgroundWorker handling updates to the GUI</param>
		/// <param name="a_evtArgs">DoWorkEventArgs used to terminate the refresh if necessary</param>
		/// <returns>TStatus.OK if the refresh was successful.  Some other status otherwise.</returns>
		public TStatus Refresh(string a_pointURI, BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
		{
			ICollection<string> pointURIList = new List<string>();
			pointURIList.Add(a_pointURI);
			return Refresh(pointURIList, a_worker, a_evtArgs);
		}

		/// <summary>
		/// Updates Status info on a group of points from the device.
		/// </summary>
		/// <param name="a_pointList">List of point URI for the points whose StatusInfo is to be updated.</param>
		/// <param name="a_worker">BackgroundWorker handling updates to the GUI</param>
		/// <param name="a_evtArgs">DoWorkEventArgs used to terminate the refresh if necessary</param>
		/// <returns>TStatus.OK if the refresh was successful.  Some other status otherwise.</returns>
		public TStatus Refresh(ICollection<string> a_pointList, BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
		{
			TStatus status = TStatus.OK;

			if ((a_pointList != null) && (a_pointList.Count > 0))
			{
				// When a refresh is already running the call quietly returns OK, with Cancel set
				// if event args were given.
				if (TPointUtilities.IsBusy || (a_worker != null && a_worker.CancellationPending))
				{
					if (a_evtArgs != null)
					{
						a_evtArgs.Cancel = true;
					}
					return status;
				}

                //Re-new the device status before do refresh, but doesn't re-new the above pcuStatus displayed in the AI Main Generic View tab
                if ((status = this.ParentDevice.AppConfig.RefreshMultiTypeSWPtStatusInfo(a_pointList)) == TStatus.OK)
				{
					ICollection<IPointBaseLight> pointlist = new List<IPointBaseLight>();
					foreach (string pointURI in a_pointList)
					{
						// Check for a local version of the point first
						string pointuri = pointURI;
						IPointBaseLight currentPoint =
							PointList.Find(
								delegate(IPointBaseLight l_returnpoint)
								{ return l_returnpoint.PointUri == pointuri; });
						
						// If there is no local version, grab it from the device.  Please note this can
						//	be quite slow and non-responsive
						if (currentPoint == null)
						{
                            TSmartValue pointData = this.ParentDevice.AppConfig.SWPointLightData.GetSmartValue(pointURI);
                            if (pointData != null)
                            {
                                currentPoint = m_ParentDevice.CreatePointLight(pointData);
                            }							
						}
						if (currentPoint != null)
						{
							pointlist.Add(currentPoint);
						}
					}
					RefreshStatusInfo(pointlist, a_worker);

					if (a_worker != null && a_worker.CancellationPending && a_evtArgs != null)
					{
						a_evtArgs.Cancel = true;
					}
				}
			}
			return status;
        }

        /// <summary>
        /// Automatically updates list of points by type provided from to last time update was completed, when 
        /// worker has finished the loop of updates.
        /// this method will be called by the CCRT in order to refresh
        /// the current list of points or a number of points in the tree view.
        /// </summary>
        /// <param name="a_pointList">the reference list we will use for updating
        /// each one of the current points in the Points Light List</param>
        /// <param name="a_bgWorker">BackgroundWorker used to stop the update early</param>
        protected void RefreshStatusInfo(IEnumerable<IPointBaseLight> a_pointList, BackgroundWorker a_bgWorker)
        {
            try
            {
                // The cast to TPointBaseLight throws for any other IPointBaseLight, and the catch
                // then ends the loop.
                foreach (TPointBaseLight point in a_pointList)
                {
                    if ((a_bgWorker != null) && (a_bgWorker.CancellationPending))
                    {
                        break;
                    }

                    TSmartValue pointData = this.ParentDevice.AppConfig.SWPointLightData.GetSmartValue(point.PointUri);
                    if (pointData != null)
                    {
						// set value first
						if (point.MajorType.Equals(TPointMajorType.Analog))
						{
							// The casts take the stored value to be exactly double, bool or int.
							// Any other boxed type throws InvalidCastException, which the catch
							// below logs, and the remaining points are then left unrefreshed.
							double v = (double)pointData.GetSmartValue("value").GetValue();
							((TAnalogPointBaseLight)point).ActualValue = v;
						}
						else if (point.MajorType.Equals(TPointMajorType.Binary))
						{
							((TBinaryPointBaseLight)point).ActualValue = (bool)pointData.GetSmartValue("value").GetValue();
						}
						else if (point.MajorType.Equals(TPointMajorType.MultiState))
						{
							((TMultistatePointBaseLight)point).ActualValue = (int)pointData.GetSmartValue("value").GetValue();
						}

						// now status flags
						TSmartValue statusFlags = pointData.GetSmartValue("statusFlags");
						point.PointStatus = point.GetPointStatus(statusFlags);

                        //Only for objects that have priority arrray
                        if (point.MinorType == TPointMinorType.Output ||
                            point.MinorType == TPointMinorType.Value)
                        {
                            IPointOverrideable currentPoint = (IPointOverrideable)point;
                            // The active priority is reset before the new one is read. Without
                            // this, a point whose device data has no active priority would keep
                            // its old override.
                            currentPoint.OverrideInfo.ActivePriority = 0;
                            currentPoint.OverrideInfo.SetActivePriority(pointData.GetSmartValue("activePriority"));
                            currentPoint.OverrideInfo.SetPriorityArray(pointData.GetSmartValue("priorityArray"));
                            currentPoint.OverrideInfo.SetPriorityOwners(pointData.GetSmartValue("priorityOwners"));
                            if (currentPoint.OverrideInfo.ActivePriority > 0)
                            {
                                // Priorities start at 1, while the controlTimeRemaining keys start
                                // at "0". For example, active priority 8 reads key "7".
                                currentPoint.OverrideInfo.ControlTimeRemaining =
                                    (TimeSpan)
                                    pointData.GetSmartValue("controlTimeRemaining").ConstituantSmartValues[
                                        (currentPoint.OverrideInfo.ActivePriority - 1).ToString()].GetValue();
                            }
                            else
                            {
                                currentPoint.OverrideInfo.ControlTimeRemaining = new TimeSpan(0, 0, 0);
                            }
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointsLight.RefreshStatusInfo: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Gets the point relating to the given uri.
        /// </summary>
        /// <param name="a_pointUri">point uri of the point requested.</param>
        /// <returns>An instance of IPointBaseLight, if it exists, in the device. Null otherwise.</returns>
        public IPointBaseLight GetPoint(string a_pointUri)
        {
            return GetPointImpl(a_pointUri);
        }

        /// <summary>
        /// Gets the point relating to the given uri.
        /// </summary>
        /// <param name="a_pointUri">point uri of the point requested.</param>
        /// <returns>An instance of IPointBaseLight, if it exists, in the device. Null otherwise.</returns>
        internal IPointBaseLight GetPointImpl(string a_pointUri)
        {
            IPointBaseLight pointBaseLight =
                PointList.Find(
                    delegate(IPointBaseLight l_returnpoint)
                    { return l_returnpoint.PointUri == a_pointUri; });

            // When the point is not in the list, a live device is asked for this one URI. For a
            // file the saved data is searched, but only when the device type is unknown.
            if (pointBaseLight == null && ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.File)
            {
                ArrayList pointInfo = new ArrayList(1);
                pointInfo.Add(a_pointUri);
                TSmartValue pointData = this.ParentDevice.ReadSingleURI(a_pointUri);
                if (pointData != null)
                {
                    pointBaseLight = m_ParentDevice.CreatePointLight(pointData);
                }
            }
            else if (pointBaseLight == null && ParentDevice.DeviceType == DeviceType.Unkown &&
                this.ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.File)
            {
                TSmartData localData = this.ParentDevice.AppConfig.SWPointData;
                if (localData.ConstituantSmartValueKeys.Contains(a_pointUri))
                {
                    TSmartValue pointData = localData.GetSmartValue(a_pointUri);
                    if (pointData != null)
                    {
                        pointBaseLight = m_ParentDevice.CreatePointLight(pointData);
                    }
                }
            }
            return pointBaseLight;
        }

        /// <summary>
        /// Gets all names of points, in the device or file, of the given type.
        /// </summary>
        /// <remarks>The dictionary returned consists of a key val pair with the point URI as the key, and the point name as the data value.
        /// Values are shown as they are stored in the Point Collection.</remarks>
        /// <param name="a_pointType">Point type of the point names requested.</param>
        /// <returns>Dictionary of point uri and point name key value pairs.</returns>
        public virtual Dictionary<string, string> GetAllPointsName(TPointType a_pointType)
        {
            try
            {
                ArrayList pointTypesList = new ArrayList();
                // The whole collection asks for every point type apart from the DisplayData and
                // PointCollection entries.
                if (a_pointType == TPointType.PointCollection)
                {
                    foreach (TPointType pType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
                    {
                        switch (pType)
                        {
                            case TPointType.DisplayData:
                                continue;//skip..
                            case TPointType.PointCollection:
                                continue;//skip..
                            default:
                                pointTypesList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(pType));
                                break;
                        }
                    }
                }
                else
                {
                    pointTypesList.Add(TPointUtilitiesInternal.GetPointURIByEnumType(a_pointType));
                }

                return this.ParentDevice.AppConfig.GetPointsNameListByType(pointTypesList);
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointsLight.GetAllPointName: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                // Returns null on any error rather than an empty dictionary, so callers must check
                // for null.
                return null;
            }
        }

        /// <summary>
        /// Gets all names of points, in the device or file, of the given type.
        /// </summary>
        /// <remarks>The dictionary returned consists of a key val pair with the point URI as the key, and the point name as the data value.</remarks>
        /// <param name="a_pointType">Point type of the point names requested.</param>
        /// <param name="a_namesInPoints">A dictionary with the Points URI and point name stored as in the Points Collection.</param>
        /// <returns>Dictionary of point uri and point name key value pairs.</returns>
        public virtual Dictionary<string, string> GetAllPointsRealAndDisplayNames(TPointType a_pointType, out Dictionary<string, string> a_namesInPoints)
        {
			// Always null, since only the names from GetAllPointsName are returned.
			a_namesInPoints = null;
            return GetAllPointsName(a_pointType);
        }

        #endregion

		#region IEnumerable<IPointBaseLight> Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return PointList.GetEnumerator();
		} 
		#endregion

	}
}
