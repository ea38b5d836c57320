/*
 * Works out which hardware points a controller's software points use, and keeps two shared point
 * caches, m_swPtData for software points and m_hwPtData for hardware points, in step with the
 * device. Reads go either to the device, as batch or single URI reads, or, when the connection is
 * offline, to data loaded from a file. Results are merged into the caches, adding missing keys or
 * overwriting existing ones. Every access to m_swPtData is made under a lock on that object, so
 * other threads that lock it see a consistent store. The hardware cache is read and written
 * without a lock.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Collections;
using TOPBase;
using TOPBase.TLogMgr;
using TMetadata;
using TOPKernel;
using TObjectModel;
using TObjectModel.TObjectMgr;
using System.ComponentModel;
#endregion Namespaces

namespace OPSupport.App
{
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        #region Public Methods
        /// <summary>
        /// Gets all the hardware points that are to be configured.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetUsedHardwarePoints()
        {
            // When offline, the device cannot be queried, so the hardware list comes from the
            // file. The file is parsed only while m_hardwareList is still null. After that,
            // m_usedHwPtList is returned as it is, without being cleared or rebuilt.
            if (this._TDevice.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                if (m_hardwareList == null)
                {
                    // The file parse is given the software, hardware and datalog stores by ref, so
                    // it can fill them in place.
                    PopulateSmartDataFromFile(this._TDevice.ConnectionInfo.FileName, ref m_swPtData,
                                              ref m_hwPtData, ref m_dataLogData, null);
                }
                return m_usedHwPtList;
            }
            // The online path rebuilds the list from scratch. The dictionary returned is this
            // shared field itself, so a later call also clears what an earlier caller holds.
            m_usedHwPtList.Clear();
            // Only the six input and output point types (analog, binary, multistate) are queried.
            // Their instance lists come back in one batch read.
            ArrayList batchList1 = new ArrayList(6);
            ArrayList batchList2 = new ArrayList();
            batchList1.Add("/evox/point/ai/");
            batchList1.Add("/evox/point/ao/");
            batchList1.Add("/evox/point/bi/");
            batchList1.Add("/evox/point/bo/");
            batchList1.Add("/evox/point/mi/");
            batchList1.Add("/evox/point/mo/");

            // The first round trip reads each point type object, so its "instances" child can be
            // listed.
            TSmartData sd;
            if (ReadBatchURI(batchList1, out sd) != TStatus.OK || sd == null)
            {
                // A failed first read leaves the list empty, because it was cleared above.
                return m_usedHwPtList;
            }
            ArrayList uriList = new ArrayList();
            foreach (string ptType in batchList1)
            {
                TSmartValue ptTypeSV = sd.GetSmartValue(ptType);
                TSmartValue refSV;
                // If any one point type lacks an "instances" child, the whole method returns null
                // instead of the list. Callers must handle both null and empty results.
                if (ptTypeSV.ConstituantSmartValues.Contains("instances"))
                {
                    refSV = ptTypeSV.GetSmartValue("instances");
                }
                else
                {
                    return null;
                }
                string ptTypeURI = ptTypeSV.RelativeURI;
                // Each instance value is appended to the type's relative URI. "reference/" is then
                // added, so the second batch read fetches every point's reference target in one
                // go.
                foreach (string item in refSV.ConstituantSmartValues.Keys)
                {
                    String uri = URI.Add(ptTypeURI,
                                            refSV.ConstituantSmartValues
                                                        [item].GetValue().ToString());
                    uriList.Add(uri + "reference/");
                }
            }
            TSmartData dataObj;
            if (ReadBatchURI(uriList, out dataObj) != TStatus.OK || dataObj == null)
            {
                return m_usedHwPtList;
            }
            lock (m_swPtData)
            {
                foreach (String item in uriList)
                {
                    // Each read value is the URI that the software point refers to. A trailing
                    // slash is added so later Contains checks and stored values have a uniform
                    // shape.
                    string uriValue = dataObj.GetSmartValue(item).GetValue().ToString();
                    if (!uriValue.EndsWith("/"))
                    {
                        uriValue = uriValue + "/";
                    }
                    if (uriValue.Trim().Length > 0)
                    {
                        // Only references that lead into the hardware tree or the IMC device tree
                        // count as used hardware. Points that refer to other software points are
                        // dropped.
                        if (uriValue.Contains(@"/hardware/") ||
                            uriValue.Contains(@"/imc/devices/"))
                        {
                            if (!m_usedHwPtList.ContainsKey(item))
                            {
                                // The key is the point URI with "reference/" removed, so the
                                // dictionary maps each software point to the hardware URI it
                                // drives.
                                m_usedHwPtList.Add(item.Replace("reference/", String.Empty), uriValue);
                            }
                        }
                    }
                }
                // For every modulating triac there is a need to reset the inc and dec
                for (int i = 1; i <= 3; i++)
                {
                    string modTriacUri = "/evox/hardware/modTri/" + i;
                    bool include = false;
                    foreach (KeyValuePair<string, string> item in m_usedHwPtList)
                    {
                        if (item.Key.Contains("ao") && item.Value.Contains("/hardware/modTri/" + i))
                        {
                            include = true;
                            break;
                        }
                    }
                    if (include)
                    {
                        batchList2.Add(modTriacUri + "/incTriac/");
                        batchList2.Add(modTriacUri + "/decTriac/");
                    }
                }
                TSmartData modTriList;
                // If no triac was included, batchList2 is empty, and the outcome depends on how
                // ReadBatchURI treats an empty list. A failed read returns the software-derived
                // entries found so far.
                if (ReadBatchURI(batchList2, out modTriList) != TStatus.OK || (modTriList == null))
                {
                    return m_usedHwPtList;
                }
                foreach (string item in batchList2)
                {
                    // Each triac property holds the index of a hardware binary output. Values 0
                    // and 255 are skipped and add no entry. Any other value, for example 5, maps
                    // to "/hardware/bo/5/binaryValue/", keyed by the full incTriac or decTriac
                    // URI.
                    int index = (int)modTriList.GetSmartValue(item).GetValue();
                    if ((index != 0) && (index != 255))
                    {
                        string newModTriacBo = "/hardware/bo/" + index + "/binaryValue/";
                        if (newModTriacBo.Trim().Length > 0)
                        {
                            if (!m_usedHwPtList.ContainsKey(item))
                            {
                                m_usedHwPtList.Add(item, newModTriacBo);
                            }
                        }
                    }
                }
            }
            return m_usedHwPtList;
        }

        /// <summary>
        /// This method gets hardware points (along with full URI reference) used by the controller from pointsCollection structure. 
        /// This structure holds the hardware list, which needs updating everytime we connect to the controller.
        /// It contains hw point only if corresponding sw pt reference points to a hw pt, else its ignored. 
        /// (Eg : binary input1 b/binary output1 not include ref to hw..so it is ignored)
        /// </summary>
        /// <returns>Returns all hardware points with full URI reference, present in the controller.
        /// </returns>
        public Dictionary<string, string> GetUsedHardwarePointsFromSmartData()
        {
            // Unlike GetUsedHardwarePoints, this method reads nothing from the device. It derives
            // the same kind of list from the cached m_swPtData and m_hwPtData, so it only reflects
            // data that is already loaded.
            m_usedHwPtList.Clear();
            lock (m_swPtData)
            {
                // Every cached software point that has a "reference" child is checked. Points
                // without one are skipped instead of ending the scan.
                foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                {
                    TSmartValue refVal = m_swPtData.GetSmartValue(key);
                    if (refVal.ConstituantSmartValues.Contains("reference"))
                    {
                        string uriValue = refVal.GetSmartValue("reference").GetValue().ToString();
                        if (!uriValue.EndsWith("/"))
                        {
                            uriValue = uriValue + "/";
                        }
                        if (uriValue.Trim().Length > 0)
                        {
                            if (uriValue.Contains(@"/hardware/") ||
                                uriValue.Contains(@"/imc/devices/"))
                            {
                                if (!m_usedHwPtList.ContainsKey(key))
                                {
                                    // The key shape matches GetUsedHardwarePoints: the software
                                    // point URI with any "reference/" removed, mapped to a
                                    // slash-terminated hardware URI.
                                    m_usedHwPtList.Add(key.Replace("reference/", String.Empty),
                                        uriValue);
                                }
                            }
                        }
                    }
                }
                // The triac step runs only when at least one hardware reference was found, since a
                // triac needs an analog output that refers to it.
                if (m_usedHwPtList.Count > 0)
                {
                    ArrayList modTriacLists = new ArrayList();
                    for (int i = 1; i <= 3; i++)
                    {
                        // Keys here end in a slash, for example "/evox/hardware/modTri/2/". This
                        // must match the key form in m_hwPtData for the Contains lookup below to
                        // find cached triac data.
                        string modTriacUri = string.Format("/evox/hardware/modTri/{0}/", i);
                        bool include = false;
                        foreach (KeyValuePair<string, string> item in m_usedHwPtList)
                        {
                            if (item.Key.Contains("ao") && item.Value.Contains("/hardware/modTri/" + i))
                            {
                                include = true;
                                break;
                            }
                        }
                        if (include)
                        {
                            modTriacLists.Add(modTriacUri);
                        }
                    }
                    string[] bosToZero = { "incTriac", "decTriac" };
                    foreach (string item in modTriacLists)
                    {
                        if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(item))
                        {
                            TSmartValue modTriacInfo = this.m_hwPtData.GetSmartValue(item);
                            // Both incTriac and decTriac must be present in the cached triac. A
                            // triac with only one of them contributes nothing.
                            if (modTriacInfo.ConstituantSmartValues.Contains("incTriac") &&
                                modTriacInfo.ConstituantSmartValues.Contains("decTriac"))
                            {
                                foreach (string bo in bosToZero)
                                {
                                    // The same index rule as the device path applies. For item
                                    // "/evox/hardware/modTri/2/" and incTriac = 7, the key is
                                    // "/evox/hardware/modTri/2/incTriac" and the value is
                                    // "/hardware/bo/7/binaryValue/".
                                    int index = (int)modTriacInfo.GetSmartValue(bo).GetValue();
                                    if ((index != 0) && (index != 255))
                                    {
                                        string newModTriacBo = "/hardware/bo/" + index + "/binaryValue/";
                                        string modtriBoComb = string.Format("{0}{1}", item, bo);
                                        if (newModTriacBo.Trim().Length > 0)
                                        {
                                            if (!m_usedHwPtList.ContainsKey(modtriBoComb))
                                            {
                                                m_usedHwPtList.Add(modtriBoComb, newModTriacBo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return m_usedHwPtList;
        }

        /// <summary>
        /// Fills the list of datalog point value URIs and their names.
        /// </summary>
        public void GetDatalogPointURI(ref Dictionary<string, string> a_datalogPointUriList,
                                                ArrayList a_pointTypeUriList)
        {
            // The method makes two round trips: one reads the given point type objects, and one
            // reads the "name" of every instance found. Each named point's value URI is then added
            // to the caller's dictionary. Any failure returns early, leaving the dictionary as
            // filled so far.
            TSmartData sd;
            if (ReadBatchURI(a_pointTypeUriList, out sd) != TStatus.OK || sd == null)
            {
                return;
            }
            ArrayList uriList = new ArrayList();
            foreach (string currPointType in a_pointTypeUriList)
            {
                TSmartValue ptTypeSV = sd.GetSmartValue(currPointType);
                TSmartValue refSV;
                if (ptTypeSV.ConstituantSmartValues.Contains("instances"))
                {
                    refSV = ptTypeSV.GetSmartValue("instances");
                }
                else
                {
                    // A point type without "instances" stops the method. Types processed before it
                    // have only built URIs, so no entries have been added yet.
                    return;
                }
                string ptTypeURI = ptTypeSV.RelativeURI;
                foreach (string item in refSV.ConstituantSmartValues.Keys)
                {
                    string uri = URI.Add(ptTypeURI,
                                            refSV.ConstituantSmartValues
                                                        [item].GetValue().ToString());
                    // The method asks for the name child of each instance, because the name
                    // becomes the display text stored as the dictionary value.
                    uriList.Add(URI.Add(uri, "name"));
                }
            }
            TSmartData dataObj;
            if (ReadBatchURI(uriList, out dataObj) != TStatus.OK || dataObj == null)
            {
                return;
            }
            lock (m_swPtData)
            {
                foreach (String item in uriList)
                {
                    string uriValue = dataObj.GetSmartValue(item).GetValue().ToString();
                    // Instances whose name is blank are left out of the datalog list.
                    if (uriValue.Trim().Length > 0)
                    {
                        // The key is built from the name URI by turning "name" into "value" and
                        // shortening a leading "/evox/" to "/". For example,
                        // "/evox/point/ai/3/name" becomes "/point/ai/3/value" with the value
                        // "<name>.value". Dictionary.Add throws if the caller's dictionary already
                        // holds that key.
                        string valueUri = item.Replace("name", "value");
                        if (valueUri.StartsWith("/evox/"))
                        {
                            valueUri = valueUri.Replace("/evox/", "/");
                        }
                        a_datalogPointUriList.Add(valueUri, string.Format("{0}.value", uriValue));
                    }
                }
            }
        }

        /// <summary>
        /// This method gets the names of the points of the given point types.
        /// </summary>
        /// <param name="a_pointsTypeURI"> point type uri </param>
        /// <returns>list with URI as key and point name as value</returns>
        public Dictionary<string, string> GetPointsNameListByType(ArrayList a_pointsTypeURI)
        {
            try
            {
                // We will get the point names and point URI
                // in the form of a dictionary
                Dictionary<string, string> ptUriNameList = new Dictionary<string, string>();
                // Online, names are read live in two batch reads. Offline, they are taken from the
                // cached software points, which must already be loaded.
                if (m_tdevice.ConnectionInfo.ConnectionType != ConnectionType.Offline)
                {
                    TSmartData sd;
                    if (ReadBatchURI(a_pointsTypeURI, out sd) != TStatus.OK || sd == null)
                    {
                        return null;
                    }
                    ArrayList uriList = new ArrayList();
                    foreach (string currPointType in a_pointsTypeURI)
                    {
                        TSmartValue ptTypeSV = sd.GetSmartValue(currPointType);
                        TSmartValue refSV;
                        if (ptTypeSV.ConstituantSmartValues.Contains("instances"))
                        {
                            refSV = ptTypeSV.GetSmartValue("instances");
                        }
                        else
                        {
                            // As in the other type scans, one point type without "instances" makes
                            // the whole result null.
                            return null;
                        }
                        string ptTypeURI = ptTypeSV.RelativeURI;
                        foreach (string item in refSV.ConstituantSmartValues.Keys)
                        {
                            string uri = URI.Add(ptTypeURI,
                                                    refSV.ConstituantSmartValues
                                                                [item].GetValue().ToString());
                            uriList.Add(URI.Add(uri, "name"));
                        }
                    }
                    // Fetching the point names by batchread
                    TSmartData dataObj;
                    if (ReadBatchURI(uriList, out dataObj) != TStatus.OK || dataObj == null)
                    {
                        return null;
                    }
                    lock (m_swPtData)
                    {
                        foreach (String item in uriList)
                        {
                            string value = dataObj.GetSmartValue(item).GetValue().ToString();
                            // Removing "name" from the read URI leaves the instance URI as the
                            // key, so keys match the form used to address the point itself.
                            ptUriNameList.Add(item.Replace("name", string.Empty), value);
                        }
                    }
                }
                else
                {
                    // Offline matching is by substring: every cached key that contains the type
                    // URI anywhere is taken, and only entries that have a cached "name" are
                    // listed.
                    foreach (string currPointType in a_pointsTypeURI)
                    {
                        foreach (string item in m_swPtData.ConstituantSmartValueKeys)
                        {
                            if (item.Contains(currPointType))
                            {
                                TSmartValue namePropSV = m_swPtData.GetSmartValue(item);
                                if (namePropSV.ConstituantSmartValues.Contains("name"))
                                {
                                    string value = namePropSV.GetSmartValue("name").GetValue().ToString();
                                    ptUriNameList.Add(item, value);
                                }
                            }
                        }
                    }

                }
                return ptUriNameList;
            }
            catch (Exception ex)
            {
                // Any exception, including a duplicate key from Dictionary.Add, is logged and
                // turned into a null result, so callers see null for both failure and error.
                TLogManager.UniqueInstance.WriteToSystemLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This method check weather given virtual pt are availble in device or not.
        /// </summary>
        /// <param name="a_pointTypeURI"></param>
        /// <returns></returns>
        public bool ISSwPointAvailableInDevice(string a_pointTypeURI)
        {
            // The result is true only when the read succeeds and the type's "instances" child has
            // at least one entry. A failed read or empty instances yields false.
            bool isSwPointPresent = false;
            ArrayList uriList = new ArrayList();
            uriList.Add(a_pointTypeURI);
            TSmartData sd;
            if (ReadBatchURI(uriList, out sd) == TStatus.OK)
            {
                if (sd != null)
                {
                    // This assumes the returned type object has an "instances" child; its absence
                    // is not checked here.
                    if (sd.GetSmartValue(a_pointTypeURI).GetSmartValue("instances").ConstituantSmartValues.Count > 0)
                    {
                        isSwPointPresent = true;
                    }
                }
            }
            return isSwPointPresent;
        }

        /// <summary>
        /// This method reads the software point instances of a point type from the device.
        /// </summary>
        /// <param name="curr_uri"> point type uri</param>
        /// <returns> retrieved point data </returns>
        public TSmartData GetDataForSwPtTypeFromDevice(string curr_uri)
        {
            // The method follows the type's "instances" list to each software point, batch-reads
            // them, and merges every valid one into m_swPtData. It returns only the freshly read
            // points.
            TSmartData retrievedSD = TSmartDataFactory.CreateSmartData();
            TSmartValue sv;
            TStatus status = ReadSingleURI(curr_uri, out sv);
            // Null means the type itself could not be read. An empty result means the type was
            // read but no instance data came back.
            if (status != TStatus.OK || sv == null)
            {
                return null;
            }
            if (IsValidSmartValue(sv))
            {
                TSmartValue objSV;
                if (sv.ConstituantSmartValues.Contains("instances"))
                {
                    objSV = sv.GetSmartValue("instances");
                }
                else
                {
                    // A type without "instances" also returns null, so it cannot be told apart
                    // from a failed read.
                    return null;
                }
                string relaURI = sv.RelativeURI;
                ArrayList uriList = new ArrayList();
                foreach (string item in objSV.ConstituantSmartValues.Keys)
                {
                    // Each instance value is appended to the type's relative URI to form the point
                    // URI used as the batch key.
                    string uri = URI.Add(relaURI, objSV.ConstituantSmartValues[item].GetValue().ToString());
                    uriList.Add(uri);
                }
                TSmartData dataObj;
                status = ReadBatchURI(uriList, out dataObj);
                if (status != TStatus.OK || dataObj == null)
                {
                    // A failed batch read returns the still-empty result and skips the snapshot
                    // below, because status is no longer OK.
                    return retrievedSD;
                }
                foreach (string item in uriList)
                {
                    TSmartValue newSV = dataObj.GetSmartValue(item);
                    if (IsValidSmartValue(newSV))
                    {
                        retrievedSD.AddSmartValue(item, newSV);
                        lock (this.m_swPtData)
                        {
                            // Existing keys are overwritten in place. New keys are stored with a
                            // trailing slash, the form that other lookups in this class test for.
                            if (this.m_swPtData.ConstituantSmartValueKeys.Contains(item))
                            {
                                this.m_swPtData.SetSmartValue(item, newSV);
                            }
                            else
                            {
                                string uri = item;
                                if (!uri.EndsWith(@"/"))
                                {
                                    uri = uri + @"/";
                                }
                                this.m_swPtData.AddSmartValue(uri, newSV);
                            }
                        }
                    }
                }
            }
            // Status stays OK when the batch read succeeds, and also when the type value is not
            // valid and no batch read happens. Both cases mark controller dimensions as used and
            // take a deep-copy snapshot into retr_swPtData under the lock.
            if (status == TStatus.OK)
            {
                m_IsControllerDimensionsUsed = true;
                lock (this.m_swPtData)
                {
                    retr_swPtData = this.m_swPtData.DeepCopy();
                }
            }
            return retrievedSD;
        }

        /// <summary>
        /// This is the hardware counterpart of GetDataForSwPtTypeFromDevice. Here the type object's
        /// own children, not an "instances" child, give the point suffixes. Valid results are
        /// merged into m_hwPtData without a lock and without adding a trailing slash.
        /// </summary>
        public TSmartData GetDataForHwPtTypeFromDevice(string curr_uri)
        {
            TSmartData retrievedSD = TSmartDataFactory.CreateSmartData();
            TSmartValue sv;
            TStatus status = ReadSingleURI(curr_uri, out sv);
            if (status != TStatus.OK || sv == null)
            {
                return null;
            }
            if (IsValidSmartValue(sv))
            {
                string relaURI = sv.RelativeURI;
                ArrayList uriList = new ArrayList();
                foreach (string item in sv.ConstituantSmartValues.Keys)
                {
                    string uri = URI.Add(relaURI, sv.ConstituantSmartValues[item].GetValue().ToString());
                    uriList.Add(uri);
                }
                TSmartData dataObj;
                status = ReadBatchURI(uriList, out dataObj);
                if (status != TStatus.OK || dataObj == null)
                {
                    // A failed batch read returns an empty result and leaves the retr_hwPtData
                    // snapshot untouched.
                    return retrievedSD;
                }
                foreach (string item in uriList)
                {
                    TSmartValue newSV = dataObj.GetSmartValue(item);
                    if (IsValidSmartValue(newSV))
                    {
                        retrievedSD.AddSmartValue(item, newSV);
                        // Existence is tested on ConstituantSmartData here, while most other
                        // methods test ConstituantSmartValueKeys.
                        if (this.m_hwPtData.ConstituantSmartData.Contains(item))
                        {
                            this.m_hwPtData.SetSmartValue(item, newSV);
                        }
                        else
                        {
                            this.m_hwPtData.AddSmartValue(item, newSV);
                        }
                    }
                }
            }
            if (status == TStatus.OK)
            {
                // When status is OK, a deep copy of the whole hardware cache is saved in
                // retr_hwPtData.
                retr_hwPtData = this.m_hwPtData.DeepCopy();
            }
            return retrievedSD;
        }

        /// <summary>
        /// Pt Type Uri should contain /point/<pttype>/ format
        /// </summary>
        /// <param name="ptTypeURI"></param>
        /// <returns></returns>
        public IList<string> GetUriListForPtType(string ptTypeURI)
        {
            IList<string> retList = new List<string>();
            // Each call refreshes m_pointURIs from the device and then keeps the URIs that begin
            // with ptTypeURI. For example, "/evox/point/ai/" keeps the analog input instances. If
            // the refresh fails, the result is empty.
            if (GetPointInstancesFromDevice() == TStatus.OK)
            {
                foreach (string uri in m_pointURIs)
                {
                    if (uri.StartsWith(ptTypeURI))
                    {
                        retList.Add(uri);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// This method update point data in the point list.
        /// </summary>
        /// <param name="ptUri"> point uri</param>
        /// <param name="ptData"> structure of properties </param>
        /// <returns></returns>
        public TStatus UpdateDataForSoftwarePt(string ptUri, TSmartValue ptData)
        {
            // BAD_PARAMETER is returned only when the key exists but SetSmartValue reports
            // failure. Adding a new key always returns OK.
            TStatus cres = TStatus.BAD_PARAMETER;
            lock (this.m_swPtData)
            {
                if (this.m_swPtData.ConstituantSmartValueKeys.Contains(ptUri))
                {
                    if (this.m_swPtData.SetSmartValue(ptUri, ptData))
                    {
                        return TStatus.OK;
                    }
                }
                else
                {
                    // New software entries get a trailing slash so they match the key form used
                    // across this class. Existing entries are updated under the key exactly as
                    // given.
                    if (!ptUri.EndsWith(@"/"))
                    {
                        ptUri = ptUri + @"/";
                    }
                    this.m_swPtData.AddSmartValue(ptUri, ptData);
                    cres = TStatus.OK;
                }
            }
            return cres;
        }

        /// <summary>
        /// This method update point data in the point list.
        /// </summary>
        /// <param name="ptUri"> point uri</param>
        /// <param name="ptData"> structure of properties </param>
        /// <returns></returns>
        public TStatus UpdateDataForHardwarePt(string ptUri, TSmartValue ptData)
        {
            // The hardware version does the same without a lock, and it stores new keys exactly as
            // given, without adding a slash.
            TStatus cres = TStatus.BAD_PARAMETER;
            if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptUri))
            {
                if (this.m_hwPtData.SetSmartValue(ptUri, ptData))
                {
                    return TStatus.OK;
                }
            }
            else
            {
                this.m_hwPtData.AddSmartValue(ptUri, ptData);
                cres = TStatus.OK;
            }
            return cres;
        }

        /// <summary>
        /// The string value goes through ConvertToSmartValue before it is stored. OK is returned
        /// only when an existing entry is set. Adding a new entry still returns BAD_PARAMETER, so
        /// OK cannot be used to confirm an add.
        /// </summary>
        public TStatus UpdateDataForSoftwarePt(string ptUri, string ptData)
        {
            lock (this.m_swPtData)
            {
                if (this.m_swPtData.ConstituantSmartValueKeys.Contains(ptUri))
                {
                    if (this.m_swPtData.SetSmartValue(ptUri, ConvertToSmartValue(ptData)))
                    {
                        return TStatus.OK;
                    }
                }
                else
                {
                    this.m_swPtData.AddSmartValue(ptUri, ConvertToSmartValue(ptData));
                }
            }
            return TStatus.BAD_PARAMETER;
        }

        /// <summary>
        /// This loads point data for several URIs in one batch and merges the results into the
        /// caches. It returns nothing, and it swallows every exception.
        /// </summary>
        public void GetDataForPts(ArrayList a_pointsURIs, object sender, DoWorkEventArgs e)
        {
            try
            {
                AppObjectRead objRead = new AppObjectRead();
                objRead.ServerAddress = this.ServerAddress;
                // URIs already in the software or hardware cache are not queued again, so only
                // missing points cost a device read.
                foreach (string item in a_pointsURIs)
                {
                    lock (this.m_swPtData)
                    {
                        if (this.m_swPtData.ConstituantSmartValueKeys.Contains(item))
                        {
                            continue;
                        }
                    }
                    if (!this.m_hwPtData.ConstituantSmartValueKeys.Contains(item))
                    {
                        objRead.AddObject(item);
                    }
                }
                // Offline, no batch read is issued. The merge below then runs only if the reader's
                // SmartdataCollection is not null.
                if (this._TDevice.ConnectionInfo.ConnectionType != ConnectionType.Offline)
                {
                    objRead.BatchRead(m_pointDownloadBatchSize);
                }
                if (objRead.SmartdataCollection == null)
                {
                    return;
                }
                // The loop covers all requested URIs, not just the queued ones, so cached entries
                // may be overwritten by returned data. Each URI has its own try block, so one bad
                // entry does not stop the rest.
                foreach (string pt in a_pointsURIs)
                {
                    try
                    {
                        string uri = pt;
                        TSmartValue retrValue = objRead.SmartdataCollection.GetSmartValue(uri);
                        if (IsValidSmartValue(retrValue))
                        {
                            // The target store is chosen by path: "/point/" goes to the software
                            // cache and "/hardware/" to the hardware cache. A URI with neither
                            // part is read but not stored.
                            if (uri.Contains("/point/"))
                            {
                                lock (this.m_swPtData)
                                {
                                    // A match is accepted with or without a trailing slash. The
                                    // update, however, uses the URI as given, which may differ
                                    // from the stored key by that slash.
                                    if (this.m_swPtData.ConstituantSmartValueKeys.Contains(uri) ||
                                        this.m_swPtData.ConstituantSmartValueKeys.Contains(uri + "/"))
                                    {
                                        this.m_swPtData.SetSmartValue(uri, retrValue);
                                    }
                                    else
                                    {
                                        if (!uri.EndsWith("/"))
                                        {
                                            uri = uri + "/";
                                        }
                                        this.m_swPtData.AddSmartValue(uri, retrValue);
                                    }
                                }
                            }
                            else if (uri.Contains("/hardware/"))
                            {
                                if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(uri) ||
                                    this.m_hwPtData.ConstituantSmartValueKeys.Contains(uri + "/"))
                                {
                                    this.m_hwPtData.SetSmartValue(uri, retrValue);
                                }
                                else
                                {
                                    this.m_hwPtData.AddSmartValue(uri, retrValue);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This mirrors the string overload for software points. OK is returned only when an
        /// existing key is set, and adding a new hardware key still returns BAD_PARAMETER.
        /// </summary>
        public TStatus UpdateDataForHardwarePt(string ptUri, string ptData)
        {
            if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptUri))
            {
                if (this.m_hwPtData.SetSmartValue(ptUri, ConvertToSmartValue(ptData)))
                {
                    return TStatus.OK;
                }
            }
            else
            {
                this.m_hwPtData.AddSmartValue(ptUri, ConvertToSmartValue(ptData));
            }
            return TStatus.BAD_PARAMETER;
        }


        /// <summary>
        /// The default is to serve from cache, with no device read when the point is already held.
        /// </summary>
        public TSmartValue GetDataForPt(string ptName)
        {
            return GetDataForPt(ptName, false);
        }

        #region GetPointData, RemovePointData
        /// <summary>
        /// This method gets point data from the point list.
        /// </summary>
        /// <param name="ptName"> point uri</param>
        /// <returns> structure of properties </returns>
        public TSmartValue GetDataForPt(string ptName, bool a_refresh)
        {
            // Without a refresh, the software cache is checked first, then the hardware cache.
            // Only a miss in both goes to the file or the device. With a refresh, both caches are
            // skipped.
            TSmartValue ptDataSV;
            if (!a_refresh)
            {
                lock (this.m_swPtData)
                {
                    if (this.m_swPtData.ConstituantSmartValueKeys.Contains(ptName))
                    {
                        return this.m_swPtData.GetSmartValue(ptName);
                    }
                }
                if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptName))
                {
                    return this.m_hwPtData.GetSmartValue(ptName);
                }
            }
            TStatus res = TStatus.OK;
            // Offline reads come from the loaded file, and res stays OK, so only a null result
            // counts as failure.
            if (this._TDevice.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                ptDataSV = this.ReadSinglePointFromFile(ptName);
            }
            else
            {
                res = this.ReadSingleURI(ptName, out ptDataSV);
            }
            if (res != TStatus.OK || ptDataSV == null)
            {
                return null;
            }
            // A valid value is cached and returned. An invalid value is returned as null and not
            // cached.
            if (IsValidSmartValue(ptDataSV))
            {
                // The store is chosen by path, as in GetDataForPts. A valid value whose name
                // contains neither "/point/" nor "/hardware/" is returned but not cached.
                if (ptName.Contains("/point/"))
                {
                    lock (this.m_swPtData)
                    {
                        if (this.m_swPtData.ConstituantSmartValueKeys.Contains(ptName) ||
                             this.m_swPtData.ConstituantSmartValueKeys.Contains(ptName + "/"))
                        {
                            this.m_swPtData.SetSmartValue(ptName, ptDataSV);
                        }
                        else
                        {
                            if (!ptName.EndsWith("/"))
                            {
                                ptName = ptName + "/";
                            }
                            this.m_swPtData.AddSmartValue(ptName, ptDataSV);
                        }
                    }
                }
                else if (ptName.Contains("/hardware/"))
                {
                    if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptName) ||
                        this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptName + "/"))
                    {
                        this.m_hwPtData.SetSmartValue(ptName, ptDataSV);
                    }
                    else
                    {
                        this.m_hwPtData.AddSmartValue(ptName, ptDataSV);
                    }
                }
                return ptDataSV;
            }
            return null;
        }

        public TStatus RemoveDataForPt(string ptName)
        {
            // The software cache is tried first. A removed software point is also removed from
            // SWPointLightData, so the two stay in step. Only then is the hardware cache checked.
            lock (this.m_swPtData)
            {
                if (this.m_swPtData.ConstituantSmartValueKeys.Contains(ptName))
                {
                    if (this.m_swPtData.RemoveSmartValue(ptName))
                    {
                        if (this.SWPointLightData.ConstituantSmartValueKeys.Contains(ptName))
                        {
                            this.SWPointLightData.RemoveSmartValue(ptName);
                        }
                        return TStatus.OK;
                    }
                }
            }
            if (this.m_hwPtData.ConstituantSmartValueKeys.Contains(ptName))
            {
                if (this.m_hwPtData.RemoveSmartValue(ptName))
                {
                    return TStatus.OK;
                }
            }
            // BAD_PARAMETER covers both a URI that is in neither cache and a removal the store
            // reports as failed.
            return TStatus.BAD_PARAMETER;
        }
        #endregion GetPointData, RemovePointData

        #region AddPointData
        /// <summary>
        /// This method does a make operation on the URI "/make" to add this point in the device.
        /// </summary>
        /// <param name="ptUri"> actual point type uri. eg.: /uncPt1/uncPt1/ </param>
        /// <returns> status of the operation </returns>
        public TStatus CreateNewPoint(string ptUri)
        {
            // The device creates the point through an obix "make" operation on the type URI, with
            // a Nil input. Success needs both an OK transport status and an output that is neither
            // a TSmartError nor carrying an Error.
            AppOperation objOp = new AppOperation();
            objOp.ServerAddress = this.ServerAddress;
            TSmartValue opReferenceInData = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue opReferenceOutData = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            // URI.Add joins "/make" onto the given type URI, for example "/uncPt1/uncPt1/".
            TStatus res = objOp.PerformOperation(URI.Add(ptUri, "/make"), opReferenceInData, opReferenceOutData, null, null);
            if (res == TStatus.OK && opReferenceOutData != null)
            {
                if ((opReferenceOutData is TSmartError) || opReferenceOutData.Error != null)
                {
                    res = TStatus.WEB_Comm_Error;
                }
            }
            return res;
        }

        /// <summary>
        /// This method does a makeInstance operation on the URI "/makeInstance" to add this point in the device.
        /// </summary>
        /// <param name="ptUri"> actual point type uri </param>
        /// <param name="ptIndex"> index of the point </param>
        /// <returns> status of the operation </returns> 
        public TStatus CreateNewPoint(string ptUri, string ptIndex)
        {
            // The instance index goes to "makeInstance" as an obix:int. Convert.ToInt32 throws on
            // a non-numeric ptIndex, so the caller must pass digits.
            TSmartValue opReferenceInData = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            AppOperation objOp = new AppOperation();
            objOp.ServerAddress = this.ServerAddress;
            TSmartValue newMakeInstaceIndex = TSmartValueFactory.CreateSmartValue("obix:int");
            newMakeInstaceIndex.SetValue(Convert.ToInt32(ptIndex));
            // Here opReferenceInData is passed as the output argument, so the error check below
            // inspects what the operation wrote into it.
            TStatus res = objOp.PerformOperation(URI.Add(ptUri, "/makeInstance"), newMakeInstaceIndex, opReferenceInData, null, null);
            if (res == TStatus.OK && opReferenceInData != null)
            {
                if ((opReferenceInData is TSmartError) || opReferenceInData.Error != null)
                {
                    res = TStatus.WEB_Comm_Error;
                }
            }
            return res;
        }
        #endregion AddPointData

        /// <summary>
        /// This method gets point instances list from device under "/evox/point"
        /// </summary>
        /// <returns>status of operation</returns>
        public TStatus GetPointInstancesFromDevice()
        {
            // m_pointURIs is cleared first, so a failed read leaves it empty, not stale.
            // GetUriListForPtType depends on this.
            m_pointURIs.Clear();
            TSmartValue sd;
            TStatus res = ReadSingleURI("/evox/point", out sd);
            if (res != TStatus.OK || sd == null)
            {
                return res;
            }
            if (IsValidSmartValue(sd))
            {
                // Each point type code appears with and without a trailing slash, so a child href
                // in either form is accepted. Any other child of "/evox/point" is ignored.
                string[] arCountList =
                { 
                "ai", "ai/", 
                "ao", "ao/", 
                "av", "av/", 
                "bi", "bi/", 
                "bo", "bo/", 
                "bv", "bv/", 
                "mi", "mi/", 
                "mo", "mo/", 
                "mv", "mv/", 
                };

                ArrayList uriList = new ArrayList();
                foreach (TSmartValue item in sd.ConstituantSmartValues.Values)
                {
                    string hRef = item.PropertyAttributes.Href;
                    if (hRef != null)
                    {
                        string valid = null;
                        foreach (string temp in arCountList)
                        {
                            // The match is exact, not a prefix match. For example, "ai/" is kept
                            // and "ai/extra" is not.
                            if (temp.Equals(hRef))
                            {
                                valid = hRef;
                                break;
                            }
                        }
                        if (valid != null)
                        {
                            string uri = URI.Add(sd.RelativeURI, valid);
                            uriList.Add(uri);
                        }
                    }
                }
                TSmartData dataObj;
                res = ReadBatchURI(uriList, out dataObj);
                // A failed batch read returns its status, and m_pointURIs stays empty.
                if (res != TStatus.OK)
                {
                    return res;
                }

                foreach (string item in uriList)
                {
                    TSmartValue sv = dataObj.GetSmartValue(item);
                    if (IsValidSmartValue(sv))
                    {
                        if (sv.ConstituantSmartValues.Contains("instances"))
                        {
                            TSmartValue objSV = sv.GetSmartValue("instances");
                            string relaURI = sv.RelativeURI;
                            // Each instance value is appended to its type URI, giving one full
                            // instance URI per point in m_pointURIs.
                            foreach (string key in objSV.ConstituantSmartValues.Keys)
                            {
                                string uri = URI.Add(relaURI, objSV.ConstituantSmartValues
                                                                    [key].GetValue().ToString());
                                m_pointURIs.Add(uri);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// This method gets the list of points without configuration lock.
        /// </summary>
        /// <param name="a_pointURIs">List of all instances</param>
        /// <returns>status of operation</returns>
        public TStatus GetPointsWithoutConfigurationLock(List<string> a_pointURIs)
        {
            // The status stays WEB_Comm_Error unless the read succeeds. m_nonConfigLockPtURIs is
            // replaced with a new empty list on every call, even a failed one.
            TStatus operationStatus = TStatus.WEB_Comm_Error;
            AppObjectRead objRead = new AppObjectRead();
            objRead.ServerAddress = this.ServerAddress;
            m_nonConfigLockPtURIs = new List<string>();
            foreach (string item in a_pointURIs)
            {
                // For each point, its "factoryLocks" child is queued. The "configuration" flag
                // inside it decides whether the point can be configured.
                objRead.AddObject(URI.Add(item, "factoryLocks"));
            }
            operationStatus = objRead.Read(null, null);
            if (operationStatus == TStatus.OK)
            {
                foreach (string uri in objRead.AddedURIList)
                {
                    // This assumes every returned factoryLocks object has a boolean
                    // "configuration" child. If it is missing or not boolean, the cast or index
                    // throws.
                    bool isLocked = (bool)(objRead.GetObjectSmartValue(uri).
                                    ConstituantSmartValues["configuration"].GetValue());
                    if (isLocked == false)
                    {
                        // The last path segment is cut off to get the point URI back. For example,
                        // "/evox/point/ai/3/factoryLocks/" is trimmed to ".../ai/3/factoryLocks",
                        // the last '/' is found before "factoryLocks", and Substring gives
                        // "/evox/point/ai/3/".
                        int ptTypeEndIndex = uri.TrimEnd('/').LastIndexOf('/') + 1;
                        m_nonConfigLockPtURIs.Add(uri.Substring(0, ptTypeEndIndex));
                    }
                }
                operationStatus = TStatus.OK;
            }
            return operationStatus;
        }

        /// <summary>
        /// This method gets name of the points from the device.
        /// </summary>
        /// <param name="a_pointURIs"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetPointNames(List<string> a_pointURIs)
        {
            Dictionary<string, string> ptInstNamePair = new Dictionary<string, string>();
            AppObjectRead objRead = new AppObjectRead();
            objRead.ServerAddress = this.ServerAddress;
            foreach (string uri in a_pointURIs)
            {
                // Each point's "name/" child is queued so that all names come back in one read.
                objRead.AddObject(URI.Add(uri, "name/"));
            }
            if (objRead.Read(null, null) == TStatus.OK)
            {
                foreach (string uri in objRead.AddedURIList)
                {
                    TSmartValue svName = objRead.GetObjectSmartValue(uri);
                    // The same trimming as in GetPointsWithoutConfigurationLock turns each "name/"
                    // URI back into its point URI key. Dictionary.Add throws if two URIs reduce to
                    // the same point.
                    int ptTypeEndIndex = uri.TrimEnd('/').LastIndexOf('/') + 1;
                    ptInstNamePair.Add(uri.Substring(0, ptTypeEndIndex), (string)svName.GetValue());
                }
            }
            return ptInstNamePair;
        }

        /// <summary>
        /// This method gets the reference & OOS info for all points.
        /// </summary>
        /// <param name="a_pointURIs">List of all instances</param>
        /// <returns>Structure with reference & OOS info of the points</returns>
        public TStatus GetReferenceAndOOSInfo(ArrayList a_pointURIs,
                                             out TSmartData a_specialPtsSD)
        {
            // The output is null and the status is WEB_Comm_Error until a read runs. An empty
            // input list therefore returns that status without contacting the device.
            a_specialPtsSD = null;
            TStatus operationStatus = TStatus.WEB_Comm_Error;
            ArrayList uriList = new ArrayList();
            foreach (string uri in a_pointURIs)
            {
                // Three child URIs are queued per point, so every point's name, reference and
                // out-of-service state are read together in one batch into a_specialPtsSD.
                uriList.Add(URI.Add(uri, "name/"));
                uriList.Add(URI.Add(uri, "reference/"));
                uriList.Add(URI.Add(uri, "outOfService/"));
            }
            if (uriList.Count > 0)
            {
                operationStatus = ReadBatchURI(uriList, out a_specialPtsSD);
            }
            return operationStatus;
        }

        #endregion Public Methods
    }
}
