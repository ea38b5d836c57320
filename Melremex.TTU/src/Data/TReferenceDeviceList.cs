/*
 * Caches names of off-box BACnet devices and their points, keyed by device id, and uses them to
 * fill in the reference details of points that point at those devices.
 * ReadOffBoxReferenceInformation drives the flow. First, CreateOffboxReferenceListForRead resolves
 * what it can from the cache, builds per-device lists of URIs still to read, and parks the
 * unresolved points in a temporary per-device map. Next, the device reads each list, and
 * SetReferenceInformation applies the results to the parked points and adds the names to the
 * cache. Finally, ClearTempUriCache drops the temporary map. One shared instance from
 * GetUniqueInstance keeps the cache between calls.
 */
namespace Melremex.TTU.Data
{
    using System.Text;
    using TObjectModel;
    using System.Collections;
    using System.Collections.Generic;
    using OPSupport;
    using OPSupport.App;
    using System;
    using TObjectMgr = TObjectModel.TObjectMgr;
    using TOPBase;

    /// <summary>
    /// Holds one off-box device's id and name plus its point names, keyed by full point-name URI.
    /// </summary>
    internal class TDeviceInformation
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_DeviceId;

        public string DeviceId
        {
            get { return m_DeviceId; }
            set { m_DeviceId = value; }
        }

        private Dictionary<String, String> m_pointTable = new Dictionary<String, String>();

        public TDeviceInformation()
        {
        }

        /// <summary>
        /// The first name stored for a URI wins: a repeated URI is ignored and returns false.
        /// </summary>
        public bool AddAPointName(string pointNameURI, string pointName)
        {
            bool result = false;
            // Add if the URI is not there
            if (!m_pointTable.ContainsKey(pointNameURI))
            {
                m_pointTable.Add(pointNameURI, pointName);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns null for a URI that has no stored name.
        /// </summary>
        public String GetPointName(String pointNameURI)
        {
            String result = null;
            if (m_pointTable.ContainsKey(pointNameURI))
            {
                result = m_pointTable[pointNameURI];
            }

            return result;
        }
    }

    /// <summary>
    /// The temporary point map is only valid between building a read list and clearing it; the
    /// device cache lives as long as the shared instance.
    /// </summary>
    internal class TReferenceDeviceList
    {
        private const String VALUE = "value";
        private const String NAME_URI = "/name/";
        private const String NAME = "name";
        private const String BACNET = "bacnet";
        private const String EVOX_POINT = "/point";
        /// <summary>
        /// Combined with the device id and property suffix by GetBACnetDeviceURI into the
        /// device-name URI.
        /// </summary>
        private const String BACNET_DEVICE_TYPE = "/8/";
        private const String BACNET_PROPERTY_NAME = "/77";
        private const String EVOX_BACNET = "/evox/bacnet/";
        private const String AI_POINT = "ai";
        private const String AO_POINT = "ao";
        private const String AV_POINT = "av";
        private const String BI_POINT = "bi";
        private const String BO_POINT = "bo";
        private const String BV_POINT = "bv";
        private const String MI_POINT = "mi";
        private const String MO_POINT = "mo";
        private const String MV_POINT = "mv";  




        /// <summary>
        /// Global object
        /// </summary>
        private Dictionary<String, TDeviceInformation> m_DeviceList;

        /// <summary>
        /// Global point list object
        /// </summary>
        private Dictionary<String, Dictionary<String, IPointBaseLight>> m_referencePointUris;

        /// <summary>
        /// Private member to cache the unique instance
        /// </summary>
        private static TReferenceDeviceList m_UniqueInstance;

        /// <summary>
        /// Dispose flag.
        /// </summary>
        private bool disposed = false;


        /// <summary>
        /// The temporary point map stays null until CreateOffboxReferenceListForRead creates it.
        /// </summary>
        private TReferenceDeviceList()
        {
            m_DeviceList = new Dictionary<String, TDeviceInformation>();
        }

        /// <summary>
        /// After a disposing call the device list is null, so the cache methods below cannot be
        /// used on this instance again.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    m_DeviceList.Clear();
                    m_DeviceList = null;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Created on first call and returned on every later call, so all callers share one cache.
        /// </summary>
        public static TReferenceDeviceList GetUniqueInstance()
        {
            if (m_UniqueInstance == null)
            {
                m_UniqueInstance = new TReferenceDeviceList();
            }
            return m_UniqueInstance;
        }

        /// <summary>
        /// An id that is already cached keeps its first name; a later different name is ignored.
        /// </summary>
        public void AddDevice(String deviceId, String deviceName)
        {
            if (!m_DeviceList.ContainsKey(deviceId))
            {
                TDeviceInformation device = new TDeviceInformation();
                device.Name = deviceName;
                device.DeviceId = deviceId;
                m_DeviceList.Add(deviceId, device);
            }
        }

        public bool IsDeviceNameInCache(String deviceId)
        {
            bool result = false;

            if (m_DeviceList.ContainsKey(deviceId))
            {
                result = true;
            }

            return result;
        }

        public String GetDeviceName(String deviceId)
        {
            String result = null;
            if (m_DeviceList.ContainsKey(deviceId))
            {
                result = m_DeviceList[deviceId].Name;
            }

            return result;
        }

        /// <summary>
        /// Point names are stored only for devices already added; for an unknown id the call does
        /// nothing.
        /// </summary>
        public void AddAPointName(String deviceId, String pointNameURI, string pointName)
        {
            if (m_DeviceList.ContainsKey(deviceId))
            {
                m_DeviceList[deviceId].AddAPointName(pointNameURI, pointName);
            }
        }

        public String GetPointName(String deviceId, String pointURI)
        {
            String result = null;

            if (m_DeviceList.ContainsKey(deviceId))
            {
                TDeviceInformation device = m_DeviceList[deviceId];
                if (device != null)
                {
                    result = device.GetPointName(pointURI);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces the temporary point map on every call. Only points whose reference URI contains
        /// "bacnet" and that have reference details are handled. For a cached device, the device
        /// name is filled in and the device is marked valid. A cached point name is applied
        /// directly, and a missing one is queued. Any exception is swallowed, leaving the map and
        /// the read list partly built.
        /// </summary>
        public void CreateOffboxReferenceListForRead(IEnumerable<IPointBaseLight> pointList, Dictionary<String, ArrayList> offBoxDevicePointNameMap)
        {
            try
            {
                lock (this)
                {
                    //Create a new list, replacing the previously created one
                    m_referencePointUris = new Dictionary<string, Dictionary<string, IPointBaseLight>>();

                    StringBuilder pointURI = new StringBuilder();

                    foreach (IPointBaseLight basicPoint in pointList)
                    {
                        IPointReferenceDetails referencePoint = basicPoint.PointReferenceDetails;
                        String referenceUri = basicPoint.ReferenceUri;
                        if (referenceUri != null && referenceUri.Contains(BACNET) && referencePoint != null)
                        {
                            string deviceId = referencePoint.DeviceId;

                            //Create the full name URI for the point
                            string fullNameURI = GetPointNameURI(deviceId, referencePoint);
                            pointURI.Remove(0, pointURI.Length);

                            // For an uncached device, both its device-name URI and the point-name
                            // URI go into the same read list, so a single batch read can resolve
                            // both.
                            if (IsDeviceNameInCache(deviceId))
                            {
                                referencePoint.DeviceName = GetDeviceName(deviceId);
                                referencePoint.ValidDevice = true;
                                String pointName = GetPointName(deviceId, fullNameURI);
                                if (pointName != null)
                                {
                                    referencePoint.PointName = pointName;
                                }
                                else
                                {
                                    AddPoinToTempCache(deviceId, referenceUri, basicPoint);
                                    AddURIToReadMap(deviceId, fullNameURI, offBoxDevicePointNameMap);

                                }
                            }
                            else
                            {
                                // Create a new device
                                string deviceURI = GetBACnetDeviceURI(deviceId);
                                AddPoinToTempCache(deviceId, referenceUri, basicPoint);
                                AddURIToReadMap(deviceId, deviceURI, offBoxDevicePointNameMap);
                                AddURIToReadMap(deviceId, fullNameURI, offBoxDevicePointNameMap);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Null URIs are ignored. A URI already listed for a device is not added twice, and the
        /// list keeps first-seen order.
        /// </summary>
        private void AddURIToReadMap(String deviceId, String pointNameURI, Dictionary<String, ArrayList> offBoxDevicePointNameMap)
        {
            if (pointNameURI != null)
            {
                ArrayList uris = null;

                // Check to see if key exists or not
                if (offBoxDevicePointNameMap.ContainsKey(deviceId))
                {
                    uris = offBoxDevicePointNameMap[deviceId];

                    // Check to see if the URI is present or not. If not add the URI
                    if (!uris.Contains(pointNameURI))
                    {
                        uris.Add(pointNameURI);
                    }
                }
                else //Key does not exist then simple add a new key
                {
                    uris = new ArrayList();
                    uris.Add(pointNameURI);
                    offBoxDevicePointNameMap[deviceId] = uris;
                }
            }
        }

        /// <summary>
        /// A later point with the same reference URI on the same device replaces the earlier one in
        /// the temporary map.
        /// </summary>
        private void AddPoinToTempCache(String deviceId, String pointURI, IPointBaseLight point)
        {
            Dictionary<string, IPointBaseLight> points = null;
            if (m_referencePointUris.ContainsKey(deviceId))
            {
                points = m_referencePointUris[deviceId];
            }
            else
            {
                points = new Dictionary<string, IPointBaseLight>();
            }

            points[pointURI] = point;
            m_referencePointUris[deviceId] = points;
        }

        /// <summary>
        /// Works only on the points parked for this device; an unknown device gives an empty map
        /// and no changes. The device name is read from the batch result only when a point has none
        /// yet. Success caches the device and marks the point valid; otherwise ValidDevice becomes
        /// false. For a valid device, a missing point name sets ValidInstance to false. Exceptions
        /// are swallowed.
        /// </summary>
        public void SetReferenceInformation(String deviceId, ArrayList offBoxPointNameUris, TSmartData offBoxSmartData)
        {
            try
            {
                lock (this)
                {
                    Dictionary<string, IPointBaseLight> points = null;
                    if (m_referencePointUris.ContainsKey(deviceId))
                    {
                        points = m_referencePointUris[deviceId];
                    }
                    else
                    {
                        points = new Dictionary<string, IPointBaseLight>();
                    }

                    StringBuilder pointURI = new StringBuilder();

                    foreach (KeyValuePair<string, IPointBaseLight> kp in points)
                    {
                        bool valid = false;
                        IPointReferenceDetails referencePoint = kp.Value.PointReferenceDetails;

                        if (referencePoint != null)
                        {
                            if (referencePoint.DeviceName == null)
                            {
                                string deviceURI = GetBACnetDeviceURI(deviceId);
                                TObjectMgr.TSmartValue deviceName = offBoxSmartData.GetSmartValue(deviceURI);

                                if (TTUFrameworkUtility.IsValidSmartValue(deviceName))
                                {
                                    referencePoint.DeviceName = deviceName.GetValue() as String;
                                    AddDevice(deviceId, referencePoint.DeviceName);
                                    valid = true;
                                }

                                referencePoint.ValidDevice = valid;
                            }

                            if (referencePoint.ValidDevice)
                            {
                                string fullNameURI = GetPointNameURI(deviceId, referencePoint);
                                pointURI.Remove(0, pointURI.Length);
                                TObjectMgr.TSmartValue pointName = offBoxSmartData.GetSmartValue(fullNameURI);
                                if (pointName != null && TTUFrameworkUtility.IsValidSmartValue(pointName))
                                {
                                    referencePoint.PointName = pointName.GetValue() as String;
                                    AddAPointName(deviceId, fullNameURI, referencePoint.PointName);
                                }
                                else
                                {
                                    referencePoint.ValidInstance = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For example, "ai" becomes "/ai/", which is the segment GetPointNameURI places between
        /// "/point" and the instance.
        /// </summary>
        private String GetPointTypeString(String pointType)
        {
            StringBuilder pointURI = new StringBuilder();
            pointURI.AppendFormat("/{0}/", pointType);
            return pointURI.ToString();
        }

        /// <summary>
        /// Locks the shared instance for the whole read. Only devices whose batch read returns OK
        /// have results applied; points of other devices keep whatever the cache pass set. The
        /// temporary map is cleared only when something was queued for reading. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public void ReadOffBoxReferenceInformation(List<IPointBaseLight> referencePointList, TPointDevice device)
        {
            lock (GetUniqueInstance())
            try
            {
                //Get points to read from the device
                Dictionary<String, ArrayList> devicePointNames = new Dictionary<string, ArrayList>();
                GetUniqueInstance().CreateOffboxReferenceListForRead(referencePointList, devicePointNames);

                if (devicePointNames.Count > 0)
                {
                    TSmartData offBoxSmartData;
                    TStatus operationStatus = TStatus.OK;

                    foreach (KeyValuePair<String, ArrayList> kp in devicePointNames)
                    {
                        String deviceId = kp.Key;
                        ArrayList pointURIList = kp.Value;

                        //send to the get function
                        operationStatus = device.ReadExternalBACnetBatchURI(deviceId, pointURIList, out offBoxSmartData);
                        if (operationStatus == TStatus.OK)
                        {
                            GetUniqueInstance().SetReferenceInformation(deviceId, pointURIList, offBoxSmartData);
                        }
                    }
                    //Clear temp cache
                    GetUniqueInstance().ClearTempUriCache();
                }
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TReferenceDeviceList.ReadOffBoxReferenceInformation: - {0}", ex.Message), Functions.Utilities.LogType.Error);
            }
        }


        /// <summary>
        /// For example, device id "1001" gives "/evox/bacnet/1001/8/1001/77", with the id appearing
        /// twice.
        /// </summary>
        private String GetBACnetDeviceURI(String a_DeviceId)
        {
            StringBuilder deviceURI = new StringBuilder();
            deviceURI.AppendFormat("{0}{1}{2}{1}{3}", EVOX_BACNET, a_DeviceId, BACNET_DEVICE_TYPE, BACNET_PROPERTY_NAME);
            return deviceURI.ToString();
        }

        /// <summary>
        /// For example, device "1001" with type "ai" and instance 3 gives
        /// "/evox/bacnet/1001/point/ai/3/name/", the key used both for reads and for the point-name
        /// cache.
        /// </summary>
        private String GetPointNameURI(String a_DeviceId, IPointReferenceDetails a_ReferencePointDetails)
        {
            StringBuilder pointURI = new StringBuilder();
            pointURI.AppendFormat("{0}{1}{2}{3}{4}{5}", EVOX_BACNET, a_DeviceId, EVOX_POINT, GetPointTypeString(a_ReferencePointDetails.PointType), a_ReferencePointDetails.Instance, NAME_URI);
            return pointURI.ToString();
        }
        /// <summary>
        /// Leaves the temporary map null, so SetReferenceInformation must run before this and after
        /// CreateOffboxReferenceListForRead.
        /// </summary>
        public void ClearTempUriCache()
        {
            lock (this)
            {
                m_referencePointUris.Clear();
                m_referencePointUris = null;
            }
        }
    }
}
