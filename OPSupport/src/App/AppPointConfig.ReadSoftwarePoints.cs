/*
 * Reads software point data from the device in batches and merges it into the class's shared
 * caches. There are two caches: the full cache m_swPtData, with its key list m_pointURIs and its
 * snapshot retr_swPtData, and the light cache m_pointSmartDataLight, which holds one property map
 * per point. Most methods follow the same path: build a list of URIs, call ReadBatchURI or
 * ReadUserConfiguredBatchURI, then walk the list and merge each value that IsValidSmartValue
 * accepts, replacing existing keys and adding new ones. Reads by point type go through each type's
 * "instances" child to expand instance URIs, and they record the type's "max" facet in
 * m_maxPoints. UpdateUriWithLimitedProperties picks which properties to request from the /ai/,
 * /bo/ and similar path segments, and the property readers split each returned URI back into a
 * point key and a property name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

using TOPBase;

using TMetadata;

using TObjectModel;
using TObjectModel.TObjectMgr;

using OPSupport.Exceptions;
using System.Linq;


namespace OPSupport.App
{
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        /// <summary>
        /// Reads only the URIs that are not yet cached, or are cached with no value, and merges
        /// them into m_swPtData. It returns CancelCommand if the worker asked to cancel,
        /// ErrorinReadingPoint if the read failed or returned null data, and otherwise the status
        /// from ReadBatchURI. It takes the lock on m_swPtData only for the merge, not for the
        /// filtering pass.
        /// </summary>
        public TStatus GetSWPointFromDeviceByPointUri(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, ArrayList a_pointUriList)
        {
            var urisNotListedInMetadata = new ArrayList();
            foreach (string swpointuri in a_pointUriList)
            {
                // Cache keys always end in a slash, so "/evox/point/ao/1" and "/evox/point/ao/1/"
                // both look up the key "/evox/point/ao/1/".
                string cacheKey = swpointuri.EndsWith("/") ? swpointuri : swpointuri + "/";
                TSmartValue existingValue = m_swPtData.GetSmartValue(cacheKey);
                //fix for bug no.SAS 13878: unable to  change values for ctrl in Databuilder.
                if (!m_pointURIs.Contains(cacheKey) || existingValue == null)
                {
                    // The URI is queued in the form the caller gave; the merge loop below
                    // normalizes it again before it uses it as a key.
                    urisNotListedInMetadata.Add(swpointuri);
                }
            }
            TSmartData swPointData;
            var returnStatus = ReadBatchURI(urisNotListedInMetadata, out swPointData);
            // Cancellation is checked only after the batch read has returned. A cancelled worker
            // still pays for the read, but nothing is merged and the caches stay unchanged.
            if (a_worker != null && a_worker.CancellationPending)
            {
                a_evtArgs.Cancel = true;
                return TStatus.CancelCommand;
            }

            if (returnStatus != TStatus.Success || swPointData == null)
            {
                return TStatus.ErrorinReadingPoint;
            }
            else
            {
                // The merge runs under the same lock that GetSwPointDataFromDevice and
                // GetUsedHardwarePointsFromDevice take on m_swPtData, so those merges do not
                // interleave.
                lock (m_swPtData)
                {
                    foreach (string swpointuri in urisNotListedInMetadata)
                    {
                        string expandedUri = swpointuri;
                        if (!expandedUri.EndsWith("/"))
                            expandedUri = expandedUri + "/";

                        // Values are looked up by the slash-terminated key. A missing or invalid
                        // value is not stored, but the URI is still recorded in m_pointURIs below.
                        TSmartValue x = swPointData.GetSmartValue(expandedUri);

                        if (IsValidSmartValue(x))
                        {
                            // The existing-key test accepts either the key itself or the key with
                            // one more slash appended. In both cases the write goes through
                            // SetSmartValue under expandedUri; otherwise a new entry is added.
                            if (m_swPtData.ConstituantSmartValueKeys.Contains(expandedUri)
                                || m_swPtData.ConstituantSmartValueKeys.Contains(expandedUri + "/"))
                            {
                                m_swPtData.SetSmartValue(expandedUri, x);
                            }
                            else
                            {
                                m_swPtData.AddSmartValue(expandedUri, x);
                            }
                        }

                        //fix for bug no.SAS 13878: unable to  change values for ctrl in Databuilder.
                        if (!m_pointURIs.Contains(expandedUri))
                        {
                            // A URI whose value came back invalid still has no entry in
                            // m_swPtData. Because the filter at the top also checks for a null
                            // cached value, the next call reads it again.
                            m_pointURIs.Add(expandedUri);
                        }
                    }
                    // The snapshot is deep-copied inside the lock, so retr_swPtData reflects a
                    // finished merge and later writes to m_swPtData do not reach it through this
                    // copy.
                    m_IsControllerDimensionsUsed = true;
                    retr_swPtData = m_swPtData.DeepCopy();
                }
            }
            return returnStatus;
        }

        /// <summary>
        /// Takes a dictionary keyed by point-type URI and replaces each value with the list of
        /// instance URIs the device reports for that type. It also records each type's "max" facet
        /// in m_maxPoints. It returns ErrorinReadingPoint if the read fails or if any type lacks an
        /// "instances" child; in that case, entries for types handled before the failing one have
        /// already been replaced.
        /// </summary>
        public TStatus GetPointsList(ref IDictionary<string, ArrayList> a_ListOfPointUris)
        {
            // The keys are copied into a separate list that feeds both the batch read and the loop
            // below. The loop writes into the dictionary while it walks this list rather than the
            // dictionary's own Keys.
            ArrayList identifierUri = new ArrayList();
            foreach (string key in a_ListOfPointUris.Keys)
            {
                identifierUri.Add(key);
            }

            TSmartData tsData;
            TStatus tStatus = ReadBatchURI(identifierUri, out tsData);
            if (tStatus != TStatus.Success || tsData == null)
            {
                return TStatus.ErrorinReadingPoint;
            }
            else
            {
                foreach (string identifier in identifierUri)
                {
                    TSmartValue pointTypeWithInstance = tsData.GetSmartValue(identifier);
                    TSmartValue instance;
                    // A type without an "instances" child stops the whole call at once; any later
                    // types are left untouched.
                    if (pointTypeWithInstance.ConstituantSmartValues.Contains("instances"))
                    {
                        instance = pointTypeWithInstance.GetSmartValue("instances");
                    }
                    else
                    {
                        return TStatus.ErrorinReadingPoint;
                    }
                    string identifierUriPointType = pointTypeWithInstance.RelativeURI;
                    // The "max" facet comes from the metadata of the instances value. int.Parse
                    // throws on text that is not an integer, and a null facet leaves m_maxPoints
                    // unchanged for this type.
                    string maxStr = ((IEvoxMetadata)instance.InstanceMetadata).GetFacetValue("max");
                    if (maxStr != null)
                    {
                        if (m_maxPoints.Contains(identifier))
                        {
                            m_maxPoints[identifier] = int.Parse(maxStr);
                        }
                        else
                        {
                            m_maxPoints.Add(identifier, int.Parse(maxStr));
                        }
                    }
                    ArrayList instanceUriList = new ArrayList();
                    foreach (string constituentSVKey in instance.ConstituantSmartValues.Keys)
                    {
                        // Each child of "instances" holds an instance id as its value. URI.Add
                        // joins that id onto the type's relative URI to form the instance URI.
                        string relativeUri = URI.Add(identifierUriPointType, instance.ConstituantSmartValues[constituentSVKey].GetValue().ToString());
                        instanceUriList.Add(relativeUri);
                    }
                    // The caller's list for this key is replaced, not appended to, so each call
                    // reflects only the instances read now.
                    a_ListOfPointUris[identifier] = instanceUriList;
                }

                return TStatus.Success;
            }
        }

        /// <summary>
        /// Reads every given URI with no cache filtering and merges the results into the light
        /// cache m_pointSmartDataLight. Unlike GetSWPointFromDeviceByPointUri, it checks only the
        /// exact slash-terminated key and does not touch m_pointURIs, m_IsControllerDimensionsUsed
        /// or retr_swPtData. It returns CancelCommand, ErrorinReadingPoint or the read status, in
        /// the same way as that method.
        /// </summary>
        public TStatus GetSWPointLimitedFromDeviceByPointUri(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, ArrayList a_pointUriList)
        {
            TSmartData swPointData;
            TStatus returnStatus = ReadBatchURI(a_pointUriList, out swPointData);
            if (a_worker != null && a_worker.CancellationPending)
            {
                a_evtArgs.Cancel = true;
                return TStatus.CancelCommand;
            }

            if (returnStatus != TStatus.Success || swPointData == null)
            {
                return TStatus.ErrorinReadingPoint;
            }
            else
            {
                lock (m_pointSmartDataLight)
                {
                    foreach (string swpointuri in a_pointUriList)
                    {
                        string expandedUri = swpointuri;
                        if (!expandedUri.EndsWith("/"))
                            expandedUri = expandedUri + "/";

                        TSmartValue x = swPointData.GetSmartValue(expandedUri);

                        if (IsValidSmartValue(x))
                        {
                            if (m_pointSmartDataLight.ConstituantSmartValueKeys.Contains(expandedUri))
                            {
                                m_pointSmartDataLight.SetSmartValue(expandedUri, x);
                            }
                            else
                            {
                                m_pointSmartDataLight.AddSmartValue(expandedUri, x);
                            }
                        }
                    }
                }
            }
            return returnStatus;
        }

        /// <summary>
        /// Returns the controll point data of the device in a smart data
        /// </summary> 
        public TSmartData GetSwPointDataFromDevice(ArrayList a_pointTypeUriList)
        {
            // The result container is created up front, so both read-failure paths return an empty
            // container rather than null.
            TSmartData swPointData = TSmartDataFactory.CreateSmartData();

            // The first read receives a copy of the caller's list; the caller's list itself is
            // walked again below to look up each type.
            ArrayList pointTypeUriList = new ArrayList();
            foreach (string pointTypeUri in a_pointTypeUriList)
            {
                pointTypeUriList.Add(pointTypeUri);
            }

            TSmartData tsData;
            TStatus tStatus = ReadBatchURI(pointTypeUriList, out tsData);
            if (tStatus != TStatus.Success || tsData == null)
            {
                return swPointData;
            }
            else
            {
                // Instance URIs from every type are gathered into one list, so that the second
                // stage is a single batch read.
                ArrayList identifierUri = new ArrayList();
                foreach (string pointTypeUri in a_pointTypeUriList)
                {
                    TSmartValue pointTypeWithInstance = tsData.GetSmartValue(pointTypeUri);
                    TSmartValue instance;
                    // A type without "instances" makes the method return null rather than the
                    // empty container, so callers see two different failure results.
                    if (pointTypeWithInstance.ConstituantSmartValues.Contains("instances"))
                    {
                        instance = pointTypeWithInstance.GetSmartValue("instances");
                    }
                    else
                    {
                        return null;
                    }
                    string identifierUriPointType = pointTypeWithInstance.RelativeURI;
                    string maxStr = ((IEvoxMetadata)instance.InstanceMetadata).GetFacetValue("max");
                    if (maxStr != null)
                    {
                        // Same "max" bookkeeping as GetPointsList; types without a "max" facet
                        // keep whatever m_maxPoints already held.
                        if (m_maxPoints.Contains(pointTypeUri))
                        {
                            m_maxPoints[pointTypeUri] = int.Parse(maxStr);
                        }
                        else
                        {
                            m_maxPoints.Add(pointTypeUri, int.Parse(maxStr));
                        }
                    }
                    foreach (string constituentSVKey in instance.ConstituantSmartValues.Keys)
                    {
                        string relativeUri = URI.Add(identifierUriPointType, instance.ConstituantSmartValues[constituentSVKey].GetValue().ToString());
                        identifierUri.Add(relativeUri);
                    }
                }

                TSmartData tsDataSWPt;
                // Second stage: reads the points themselves, using the instance URIs built above.
                tStatus = ReadBatchURI(identifierUri, out tsDataSWPt);
                if (tStatus != TStatus.Success || tsDataSWPt == null)
                {
                    return swPointData;
                }
                // Each valid value goes into the returned container under its URI as read. The
                // same value is also merged into m_swPtData, and retr_swPtData is refreshed, so
                // this method updates the shared cache as well as returning data.
                lock (m_swPtData)
                {
                    foreach (string uri in identifierUri)
                    {
                        TSmartValue x = tsDataSWPt.GetSmartValue(uri);
                        if (IsValidSmartValue(x))
                        {
                            swPointData.AddSmartValue(uri, x);

                            if (m_swPtData.ConstituantSmartValueKeys.Contains(uri)
                                || m_swPtData.ConstituantSmartValueKeys.Contains(uri + "/"))
                            {
                                m_swPtData.SetSmartValue(uri, x);
                            }
                            else
                            {
                                // New cache keys get a trailing slash to match the key convention
                                // used by GetSWPointFromDeviceByPointUri.
                                string new_uri = uri;
                                if (!new_uri.EndsWith("/"))
                                {
                                    new_uri = new_uri + "/";
                                }
                                m_swPtData.AddSmartValue(new_uri, x);
                            }
                        }
                    }

                    m_IsControllerDimensionsUsed = true;
                    retr_swPtData = m_swPtData.DeepCopy();
                }
                return swPointData;
            }
        }

        /// <summary>
        /// For each point type, builds the limited property URIs for both the device's instances
        /// and the user-created points of that type. It then reads all of them in one call to
        /// ReadLimitedProperites. Cancellation is checked before the type read and again for each
        /// type, and returns OperationCancelled; if it fires partway through, nothing is merged
        /// because the property read happens only after the loop.
        /// </summary>
        public TStatus GetSwPointLimitedDataFromDevice(ArrayList a_pointTypeUriList, BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs)
        {
            if (a_worker != null && a_worker.CancellationPending)
            {
                a_evtArgs.Cancel = true;
                return TStatus.OperationCancelled;
            }
            TSmartData swPointData;
            TStatus returnStatus = ReadBatchURI(a_pointTypeUriList, out swPointData);
            // A failed type read returns ReadBatchURI's own status, not ErrorinReadingPoint as the
            // other methods do.
            if (returnStatus != TStatus.Success || swPointData == null)
            {
                return returnStatus;
            }

            ArrayList identifierUri = new ArrayList();
            foreach (string pointTypeUri in a_pointTypeUriList)
            {
                TSmartValue pointTypeWithInstance = swPointData.GetSmartValue(pointTypeUri);
                TSmartValue instance;
                if (pointTypeWithInstance.ConstituantSmartValues.Contains("instances"))
                {
                    instance = pointTypeWithInstance.GetSmartValue("instances");
                }
                else
                {
                    return TStatus.ErrorinReadingPoint;
                }
                // Records the type's "max" facet the same way GetPointsList does; int.Parse throws
                // on text that is not an integer.
                string maxStr = ((IEvoxMetadata)instance.InstanceMetadata).GetFacetValue("max");
                if (maxStr != null)
                {
                    if (m_maxPoints.Contains(pointTypeUri))
                    {
                        m_maxPoints[pointTypeUri] = int.Parse(maxStr);
                    }
                    else
                    {
                        m_maxPoints.Add(pointTypeUri, int.Parse(maxStr));
                    }
                }
                if (a_worker != null && a_worker.CancellationPending)
                {
                    a_evtArgs.Cancel = true;
                    return TStatus.OperationCancelled;
                }
                var userDefinedPointsList = new ArrayList();
                var pointUri = string.Empty;
                // Scans every entry in UserCreatedPts that has an "objectOwned" child; entries
                // without one are skipped.
                foreach (TSmartValue pointSmartValue in UserCreatedPts.ConstituantSmartValues.Values)
                {
                    if (pointSmartValue.ConstituantSmartValues.Contains("objectOwned"))
                    {
                        pointUri = pointSmartValue.ConstituantSmartValues["objectOwned"].GetValue().ToString();
                        // The EVOX_URI prefix is removed from the type URI before matching. The
                        // match is a substring test, so an owned point is counted for every type
                        // whose stripped URI occurs inside its "objectOwned" value.
                        var tUri = pointTypeUri.Replace(EVOX_URI, string.Empty);
                        if (pointUri.Contains(tUri))
                        {
                            userDefinedPointsList.Add(pointUri);
                        }
                    }
                }
                // The device instances read above and the user-created points of this type are
                // appended.
                var instanceUriList = new ArrayList();
                foreach (string constituentSVKey in instance.ConstituantSmartValues.Keys)
                {
                    // Builds instance URIs the same way as GetPointsList, from the type's relative
                    // URI and each instance id.
                    instanceUriList.Add(URI.Add(pointTypeWithInstance.RelativeURI, instance.ConstituantSmartValues[constituentSVKey].GetValue().ToString()));
                }
                // identifierUri keeps growing across all types. Device instances are added before
                // user-created points, so a point that appears in both lists keeps the property
                // set it got as a device instance.
                UpdateUriWithLimitedProperties(ref identifierUri, instanceUriList);
                UpdateUriWithLimitedProperties(ref identifierUri, userDefinedPointsList);
            }
            // One property read covers every type. Its status becomes the method's result, and
            // per-property failures inside it are not reported.
            returnStatus = ReadLimitedProperites(identifierUri);
            return returnStatus;
        }

        /// <summary>
        /// Reads the limited property set for the given point URIs and merges it into the light
        /// cache. With an Offline connection it returns Success without reading anything.
        /// </summary>
        public TStatus GetLimitedDataForUriCollection(ArrayList a_pointUris)
        {
            TStatus returnStatus = TStatus.Success;
            if (_TDevice.ConnectionInfo.ConnectionType != ConnectionType.Offline)
            {
                var uriList = new ArrayList();
                UpdateUriWithLimitedProperties(ref uriList, a_pointUris);
                returnStatus = ReadLimitedProperites(uriList);
            }
            return returnStatus;
        }

        /// <summary>
        /// Reads property URIs such as ".../ao/2/value" and files each value under its point's map
        /// in m_pointSmartDataLight. It returns the read status if the read failed or returned null
        /// data; otherwise it returns Success, even when some values were invalid and skipped.
        /// </summary>
        private TStatus ReadLimitedProperites(ArrayList l_pointUriList)
        {
            TSmartData swPointData;
            TStatus returnStatus = ReadUserConfiguredBatchURI(l_pointUriList, out swPointData);
            if (returnStatus != TStatus.Success || swPointData == null)
            {
                return returnStatus;
            }
            lock (m_pointSmartDataLight)
            {
                foreach (string swpointuri in l_pointUriList)
                {
                    TSmartValue x = swPointData.GetSmartValue(swpointuri);

                    if (IsValidSmartValue(x))
                    {
                        // Worked example: for "/evox/point/ao/2/value", the last slash splits the
                        // URI into the point key "/evox/point/ao/2/" and the property name
                        // "value". UpdateUriWithLimitedProperties never appends a trailing slash
                        // after a property name, so the name is not empty.
                        int indexOfSep = swpointuri.LastIndexOf('/');
                        string urisToUpdate = swpointuri.Substring(0, indexOfSep) + "/";
                        string propertyName = swpointuri.Substring(indexOfSep + 1);
                        if (m_pointSmartDataLight.ConstituantSmartValueKeys.Contains(urisToUpdate))
                        {
                            TSmartValue pointUriMap = m_pointSmartDataLight.GetSmartValue(urisToUpdate);
                            // A freshly read value with no Name takes over the Name of the value
                            // it replaces, so a display name survives a refresh.
                            if (string.IsNullOrEmpty(x.Name) && pointUriMap.Contains(propertyName))
                            {
                                x.Name = pointUriMap.GetSmartValue(propertyName).Name;
                            }
                            pointUriMap.SetSmartValue(propertyName, x);
                            // The map is written back under the same key after it has been
                            // changed.
                            m_pointSmartDataLight.SetSmartValue(urisToUpdate, pointUriMap);
                        } else {
				            // For a point that has no map yet, a new map is created whose type is
				            // chosen from the first path segment that matches, tested in the order
				            // ai, ao, av, bi, bo, bv, mi, mo, mv. A URI that matches none of these
				            // segments is dropped without notice.
				            TSmartValue pointUriMap = null;
				            if (urisToUpdate.Contains("/ai/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogInput_v2");
				            }else if (urisToUpdate.Contains("/ao/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogOutput_v2");
				            }else if (urisToUpdate.Contains("/av/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogValue_v2");
				            }else if (urisToUpdate.Contains("/bi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");
				            }else if (urisToUpdate.Contains("/bo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");
				            }else if (urisToUpdate.Contains("/bv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryValue_v2");
				            }else if (urisToUpdate.Contains("/mi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateInput_v1");
				            }else if (urisToUpdate.Contains("/mo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateOutput_v2");
				            }else if (urisToUpdate.Contains("/mv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateValue_v2");
				            }

				            if (pointUriMap != null) {
					            pointUriMap.RelativeURI = urisToUpdate;
					            pointUriMap.SetSmartValue(propertyName, x);
					            m_pointSmartDataLight.AddSmartValue(urisToUpdate,pointUriMap);
				            }
			            }
                    }
                }
            }
            return TStatus.Success;
        }

        /// <summary>
        /// Appends the property URIs to request for each point, based on the point's kind. Every
        /// point gets name, statusFlags, factoryLocks and value. Worked example: a "/bo/" point
        /// gets name, reference, activePriority, priorityOwners, priorityArray,
        /// controlTimeRemaining, activeText, inactiveText, statusFlags, factoryLocks, value and
        /// relinquishDefault, which is 12 entries. A point with no recognized segment gets 9
        /// entries.
        /// </summary>
        private static void UpdateUriWithLimitedProperties(ref ArrayList l_pointUriList, ArrayList l_uriList)
        {
            foreach (string pointUri in l_uriList)
            {
                string pointExpandedUri = string.Empty;
                // Relative URIs are joined onto EVOX_URI, so point URIs with and without the
                // prefix produce the same property URIs.
                if (!pointUri.StartsWith(EVOX_URI))
                {
                    pointExpandedUri = URI.Add(EVOX_URI, pointUri);
                }
                else
                {
                    pointExpandedUri = pointUri;
                }
                if (!pointExpandedUri.EndsWith("/"))
                    pointExpandedUri = pointExpandedUri + "/";
                // A point that is both a device instance and user-created is listed once.
                if (l_pointUriList.Contains(pointExpandedUri + "name"))
                    continue;
                // The "name" entry is added first because it is the marker for the duplicate check
                // above; reordering the additions would break that check.
                l_pointUriList.Add(pointExpandedUri + "name");
                // The av, bv and mv kinds get no "reference" entry, and the ai, bi and mi kinds
                // get no priority entries.
                if (!(pointExpandedUri.Contains("/av/") || pointExpandedUri.Contains("/bv/") || pointExpandedUri.Contains("/mv/")))
                {
                    l_pointUriList.Add(pointExpandedUri + "reference");
                }
                if (!(pointExpandedUri.Contains("/ai/") || pointExpandedUri.Contains("/bi/") || pointExpandedUri.Contains("/mi/")))
                {
                    l_pointUriList.Add(pointExpandedUri + "activePriority");
                    l_pointUriList.Add(pointExpandedUri + "priorityOwners");
                    l_pointUriList.Add(pointExpandedUri + "priorityArray");
                    l_pointUriList.Add(pointExpandedUri + "controlTimeRemaining");
                }
                if (pointExpandedUri.Contains("/bi/") || pointExpandedUri.Contains("/bo/") || pointExpandedUri.Contains("/bv/"))
                {
                    l_pointUriList.Add(pointExpandedUri + "activeText");
                    l_pointUriList.Add(pointExpandedUri + "inactiveText");
                }
                if (pointExpandedUri.Contains("/mi/") || pointExpandedUri.Contains("/mo/") || pointExpandedUri.Contains("/mv/"))
                {
                    l_pointUriList.Add(pointExpandedUri + "stateText");
                }
                l_pointUriList.Add(pointExpandedUri + "statusFlags");
                l_pointUriList.Add(pointExpandedUri + "factoryLocks");
                l_pointUriList.Add(pointExpandedUri + "value");
                // Only the analog kinds (ai, ao and av) get dimensionality and the value limits.
                if (pointExpandedUri.Contains("/ai/") || pointExpandedUri.Contains("/ao/") || pointExpandedUri.Contains("/av/"))
                {
                    l_pointUriList.Add(pointExpandedUri + "dimensionality");
                    l_pointUriList.Add(pointExpandedUri + "minimumValue");
                    l_pointUriList.Add(pointExpandedUri + "maximumValue");
                    l_pointUriList.Add(pointExpandedUri + "lowLimit");
                    l_pointUriList.Add(pointExpandedUri + "highLimit");
                }

                if (pointExpandedUri.Contains("/ao/") || pointExpandedUri.Contains("/av/") ||
                    pointExpandedUri.Contains("/bo/") || pointExpandedUri.Contains("/bv/") ||
                        pointExpandedUri.Contains("/mo/") || pointExpandedUri.Contains("/mv/"))
                {
                    l_pointUriList.Add(pointExpandedUri + "relinquishDefault");
                }
            }
        }

        /// <summary>
        /// Refreshes the user created points, same process will executed currenlty executed before building 
        /// the Mp tree. <remarks>Needed to get configured values if any.</remarks>
        /// </summary>
        /// <returns>The status. <c>TStatus</c>, specifies the status of the operation.</returns>
        public TStatus RefreshUserCreatedPts()
        {
            // Replaces m_svUserCreatedPts with the registry's answer for an empty owner string and
            // returns the status of that query.
            return m_AppRegistry.QueryForOwner(string.Empty, out m_svUserCreatedPts);
        }

        /// <summary>
        /// Reads the instances of each given point type, then reads their changing properties
        /// (value, statusFlags, and the priority set for types that are not inputs), and merges
        /// them into m_pointSmartDataLight. It returns the read status on failure,
        /// ErrorinReadingPoint if a type lacks "instances", and Success otherwise.
        /// </summary>
        public TStatus RefreshSWPtStatusInfo(ArrayList a_pointTypeUriList)
        {
            TSmartData tsData;
            TStatus tStatus = ReadBatchURI(a_pointTypeUriList, out tsData);
            if (tStatus != TStatus.Success || tsData == null)
            {
                return tStatus;
            }
          
            ArrayList identifierUri = new ArrayList();

            foreach (string pointTypeUri in a_pointTypeUriList)
            {
                TSmartValue pointTypeWithInstance = tsData.GetSmartValue(pointTypeUri);
                TSmartValue instance;
                if (pointTypeWithInstance.ConstituantSmartValues.Contains("instances"))
                {
                    instance = pointTypeWithInstance.GetSmartValue("instances");
                }
                else
                {
                    // A type without "instances" stops the call before any properties have been
                    // read, so the light cache stays unchanged.
                    return TStatus.ErrorinReadingPoint;
                }
                string identifierUriPointType = pointTypeWithInstance.RelativeURI;

                foreach (string constituentSVKey in instance.ConstituantSmartValues.Keys)
                {
                    string relativeUri = URI.Add(identifierUriPointType, instance.ConstituantSmartValues[constituentSVKey].GetValue().ToString());
                    // Property names are appended to the instance URI by plain concatenation,
                    // unlike RefreshMultiTypeSWPtStatusInfo, which joins them with URI.Add.
                    identifierUri.Add(relativeUri + "value");
                    identifierUri.Add(relativeUri + "statusFlags");
                    if (!(relativeUri.Contains("/ai/") || relativeUri.Contains("/bi/") || relativeUri.Contains("/mi/")))
                    {
                        identifierUri.Add(relativeUri + "activePriority");
                        identifierUri.Add(relativeUri + "priorityOwners");
                        identifierUri.Add(relativeUri + "priorityArray");
                        identifierUri.Add(relativeUri + "controlTimeRemaining");
                    }
                }
            }

            TSmartData tsDataSWPt;
            // Uses ReadUserConfiguredBatchURI rather than ReadBatchURI for the property read, as
            // ReadLimitedProperites does.
            tStatus = ReadUserConfiguredBatchURI(identifierUri, out tsDataSWPt);
            if (tStatus != TStatus.Success || tsDataSWPt == null)
            {
                return tStatus;
            }
            lock (m_pointSmartDataLight)
            {
                foreach (string swpointuri in identifierUri)
                {
                    TSmartValue x = tsDataSWPt.GetSmartValue(swpointuri);

                    if (IsValidSmartValue(x))
                    {
                        // Uses the same split, name carry-over and map creation as
                        // ReadLimitedProperites, applied to this method's smaller property set.
                        int indexOfSep = swpointuri.LastIndexOf('/');
                        string urisToUpdate = swpointuri.Substring(0, indexOfSep) + "/";
                        string propertyName = swpointuri.Substring(indexOfSep + 1);
                        if (m_pointSmartDataLight.ConstituantSmartValueKeys.Contains(urisToUpdate))
                        {
                            TSmartValue pointUriMap = m_pointSmartDataLight.GetSmartValue(urisToUpdate);
                            if (string.IsNullOrEmpty(x.Name) && pointUriMap.Contains(propertyName))
                            {
                                x.Name = pointUriMap.GetSmartValue(propertyName).Name;
                            }
                            pointUriMap.SetSmartValue(propertyName, x);
                            m_pointSmartDataLight.SetSmartValue(urisToUpdate, pointUriMap);
                        } else {
				            TSmartValue pointUriMap = null;
				            if (urisToUpdate.Contains("/ai/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogInput_v2");
				            }else if (urisToUpdate.Contains("/ao/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogOutput_v2");
				            }else if (urisToUpdate.Contains("/av/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogValue_v2");
				            }else if (urisToUpdate.Contains("/bi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");
				            }else if (urisToUpdate.Contains("/bo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");
				            }else if (urisToUpdate.Contains("/bv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryValue_v2");
				            }else if (urisToUpdate.Contains("/mi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateInput_v1");
				            }else if (urisToUpdate.Contains("/mo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateOutput_v2");
				            }else if (urisToUpdate.Contains("/mv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateValue_v2");
				            }

				            if (pointUriMap != null) {
					            pointUriMap.RelativeURI = urisToUpdate;
					            pointUriMap.SetSmartValue(propertyName, x);
					            m_pointSmartDataLight.AddSmartValue(urisToUpdate,pointUriMap);
				            }
			            }
                    }
                }
            }
            return TStatus.Success;
        }

        /// <summary>
        /// Treats each entry as a point URI, not a type: properties are joined onto it with URI.Add
        /// and no instances are expanded. It also requests name, and for points that are not inputs
        /// it adds lastControlTime on top of the priority set. The results are merged into
        /// m_pointSmartDataLight.
        /// </summary>
        public TStatus RefreshMultiTypeSWPtStatusInfo(IEnumerable<string> a_pointTypeUriList)
        {
            ArrayList identifierUri = new ArrayList();
            foreach (string pointTypeUri in a_pointTypeUriList)
            {
                identifierUri.Add(URI.Add(pointTypeUri, "name"));
                identifierUri.Add(URI.Add(pointTypeUri, "value"));
                identifierUri.Add(URI.Add(pointTypeUri, "statusFlags"));
                if (!(pointTypeUri.Contains("/ai/") || pointTypeUri.Contains("/bi/") || pointTypeUri.Contains("/mi/")))
                {
                    identifierUri.Add(URI.Add(pointTypeUri, "activePriority"));
                    identifierUri.Add(URI.Add(pointTypeUri, "priorityOwners"));
                    identifierUri.Add(URI.Add(pointTypeUri, "priorityArray"));
                    identifierUri.Add(URI.Add(pointTypeUri, "controlTimeRemaining"));
                    identifierUri.Add(URI.Add(pointTypeUri, "lastControlTime"));

                }
            }

            TSmartData tsDataSWPt;
            // A failed or empty read returns its status without changing the cache; after a
            // successful read the method always returns Success.
            var tStatus = ReadUserConfiguredBatchURI(identifierUri, out tsDataSWPt);
            if (tStatus != TStatus.Success || tsDataSWPt == null)
            {
                return tStatus;
            }
            lock (m_pointSmartDataLight)
            {
                foreach (string swpointuri in identifierUri)
                {
                    TSmartValue x = tsDataSWPt.GetSmartValue(swpointuri);

                    if (IsValidSmartValue(x))
                    {
                        // Merges into the light cache by the same point-key and property split as
                        // ReadLimitedProperites; invalid values are skipped.
                        int indexOfSep = swpointuri.LastIndexOf('/');
                        string urisToUpdate = swpointuri.Substring(0, indexOfSep) + "/";
                        string propertyName = swpointuri.Substring(indexOfSep + 1);
                        if (m_pointSmartDataLight.ConstituantSmartValueKeys.Contains(urisToUpdate))
                        {
                            TSmartValue pointUriMap = m_pointSmartDataLight.GetSmartValue(urisToUpdate);
                            if (string.IsNullOrEmpty(x.Name) && pointUriMap.Contains(propertyName))
                            {
                                x.Name = pointUriMap.GetSmartValue(propertyName).Name;
                            }
                            pointUriMap.SetSmartValue(propertyName, x);
                            m_pointSmartDataLight.SetSmartValue(urisToUpdate, pointUriMap);
                        } else {
				            TSmartValue pointUriMap = null;
				            if (urisToUpdate.Contains("/ai/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogInput_v2");
				            }else if (urisToUpdate.Contains("/ao/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogOutput_v2");
				            }else if (urisToUpdate.Contains("/av/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogValue_v2");
				            }else if (urisToUpdate.Contains("/bi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");
				            }else if (urisToUpdate.Contains("/bo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");
				            }else if (urisToUpdate.Contains("/bv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryValue_v2");
				            }else if (urisToUpdate.Contains("/mi/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateInput_v1");
				            }else if (urisToUpdate.Contains("/mo/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateOutput_v2");
				            }else if (urisToUpdate.Contains("/mv/")) {
					            pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateValue_v2");
				            }

				            if (pointUriMap != null) {
					            pointUriMap.RelativeURI = urisToUpdate;
					            pointUriMap.SetSmartValue(propertyName, x);
					            m_pointSmartDataLight.AddSmartValue(urisToUpdate,pointUriMap);
				            }
			            }
                    }
                }
            }
            return TStatus.Success;
        }

        /// <summary>
        /// Reads a small property set (name, statusFlags, factoryLocks, value, and reference unless
        /// the URI contains "/av/") and merges it into the full cache m_swPtData rather than the
        /// light cache. Property names are appended by plain concatenation, so each entry should
        /// already end in a slash for the split below to find the point key.
        /// </summary>
        public TStatus RefreshSwPointLimitedDataFromDevice(ArrayList a_pointUriList)
        {
            ArrayList identifierUri = new ArrayList();
            foreach (string pointTypeUri in a_pointUriList)
            {
                identifierUri.Add(pointTypeUri + "name");
                if (!pointTypeUri.Contains("/av/"))
                {
                    identifierUri.Add(pointTypeUri + "reference");
                }
                identifierUri.Add(pointTypeUri + "statusFlags");
                identifierUri.Add(pointTypeUri + "factoryLocks");
                identifierUri.Add(pointTypeUri + "value");
            }

            TSmartData tsDataSWPt;
            TStatus tStatus = ReadUserConfiguredBatchURI(identifierUri, out tsDataSWPt);
            if (tStatus != TStatus.Success || tsDataSWPt == null)
            {
                return tStatus;
            }
            foreach (string swpointuri in identifierUri)
            {
                TSmartValue x = tsDataSWPt.GetSmartValue(swpointuri);

                if (IsValidSmartValue(x))
                {
                    // Same split as ReadLimitedProperites. Points that are not yet in m_swPtData
                    // get a new typed map only if a kind segment matches.
                    int indexOfSep = swpointuri.LastIndexOf('/');
                    string urisToUpdate = swpointuri.Substring(0, indexOfSep) + "/";
                    string propertyName = swpointuri.Substring(indexOfSep + 1);
                    if (m_swPtData.ConstituantSmartValueKeys.Contains(urisToUpdate))
                    {
                        TSmartValue pointUriMap = m_swPtData.GetSmartValue(urisToUpdate);
                        if (string.IsNullOrEmpty(x.Name) && pointUriMap.Contains(propertyName))
                        {
                            x.Name = pointUriMap.GetSmartValue(propertyName).Name;
                        }
                        pointUriMap.SetSmartValue(propertyName, x);
                        m_swPtData.SetSmartValue(urisToUpdate, pointUriMap);
                    } else {
				    TSmartValue pointUriMap = null;
				    if (urisToUpdate.Contains("/ai/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogInput_v2");
				    }else if (urisToUpdate.Contains("/ao/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogOutput_v2");
				    }else if (urisToUpdate.Contains("/av/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:analogValue_v2");
				    }else if (urisToUpdate.Contains("/bi/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");
				    }else if (urisToUpdate.Contains("/bo/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");
				    }else if (urisToUpdate.Contains("/bv/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:binaryValue_v2");
				    }else if (urisToUpdate.Contains("/mi/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateInput_v1");
				    }else if (urisToUpdate.Contains("/mo/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateOutput_v2");
				    }else if (urisToUpdate.Contains("/mv/")) {
					    pointUriMap = TSmartValueFactory.CreateSmartValue("melremex:multiStateValue_v2");
				    }

				    if (pointUriMap != null) {
					    pointUriMap.RelativeURI = urisToUpdate;
					    pointUriMap.SetSmartValue(propertyName, x);
					    m_swPtData.AddSmartValue(urisToUpdate,pointUriMap);
				    }
			    }
                }
            }
            return TStatus.Success;
        }

        /// <summary>
        /// Returns the list of hardware URIs that points on the device refer to. When offline, it
        /// returns the existing list, first loading from the connection's file when the list is
        /// null. When online, it rebuilds the list from the references of ao, bi, bo and mo
        /// instances and from the triac assignments of modTri 1 to 3.
        /// </summary>
        public ArrayList GetUsedHardwarePointsFromDevice()
        {
            if (_TDevice.ConnectionInfo.ConnectionType == OPSupport.ConnectionType.Offline)
            {
                if (m_hardwareList == null)
                {
                    // PopulateSwPointsFromFile is given the connection's file name and m_swPtData;
                    // whatever m_hardwareList holds afterwards is returned.
                    PopulateSwPointsFromFile(_TDevice.ConnectionInfo.FileName, ref m_swPtData);
                }
                return m_hardwareList;
            }
            // The list is cleared before any reads, so a failure at any later step returns it
            // empty, and a type without "instances" returns null.
            m_hardwareList.Clear();
            ArrayList pointTypeUri = new ArrayList();
            ArrayList identifierUri = new ArrayList();
            pointTypeUri.Add("/evox/point/ao/");
            pointTypeUri.Add("/evox/point/bi/");
            pointTypeUri.Add("/evox/point/bo/");
            pointTypeUri.Add("/evox/point/mo/");
            TSmartData tsData;
            TStatus tStatus = ReadBatchURI(pointTypeUri, out tsData);
            if (tStatus != TStatus.Success || tsData == null)
            {
                return m_hardwareList;
            }
            ArrayList instanceList = new ArrayList();
            foreach (string pointTypeUriString in pointTypeUri)
            {
                TSmartValue pointTypeWithInstance = tsData.GetSmartValue(pointTypeUriString);
                TSmartValue instance;
                if (pointTypeWithInstance.ConstituantSmartValues.Contains("instances"))
                {
                    instance = pointTypeWithInstance.GetSmartValue("instances");
                }
                else
                {
                    return null;
                }
                string identifierUriPointType = pointTypeWithInstance.RelativeURI;
                foreach (string constituentSVKey in instance.ConstituantSmartValues.Keys)
                {
                    string relativeUri = URI.Add(identifierUriPointType, instance.ConstituantSmartValues[constituentSVKey].GetValue().ToString());
                    // Each instance's "reference" child is read in the second batch to find what
                    // the point refers to.
                    instanceList.Add(relativeUri + "reference/");
                }
            }

            TSmartData tsDataRef;
            tStatus = ReadBatchURI(instanceList, out tsDataRef);
            if (tStatus != TStatus.Success || tsDataRef == null)
            {
                return m_hardwareList;
            }
            // Builds six URIs: incTriac and decTriac for modTri 1, 2 and 3.
            for (int i = 1; i <= 3; i++)
            {
                string modtriStr = "/evox/hardware/modTri/" + i;
                identifierUri.Add(modtriStr + "/incTriac/");
                identifierUri.Add(modtriStr + "/decTriac/");
            }
            TSmartData smartData;
            tStatus = ReadBatchURI(identifierUri, out smartData);
            if (tStatus != TStatus.Success || smartData == null)
            {
                return m_hardwareList;
            }
            lock (m_swPtData)
            {
                foreach (string instanceUri in instanceList)
                {
                    string pointUri = tsDataRef.GetSmartValue(instanceUri).GetValue().ToString();
                    // The slash is appended before the length test, so an empty reference becomes
                    // "/". That passes the length test but fails the path test below, so it is not
                    // added.
                    if (!pointUri.EndsWith("/"))
                        pointUri = pointUri + "/";
                    if (pointUri.Trim().Length > 0)
                    {
                        // Only references into /hardware/ or /imc/devices/ count as used hardware,
                        // and the Contains check keeps each URI once.
                        if (pointUri.Contains("/hardware/") || pointUri.Contains("/imc/devices/"))
                        {
                            if (!m_hardwareList.Contains(pointUri))
                            {
                                m_hardwareList.Add(pointUri);
                            }

                        }
                    }
                }

                foreach (string modtriIdUri in identifierUri)
                {
                    // The value is unboxed as int, so the device must return an int here.
                    int value = (int)smartData.GetSmartValue(modtriIdUri).GetValue();
                    // Values 0 and 255 add nothing; any other value n adds
                    // "/hardware/bo/n/binaryValue/". For example, 5 gives
                    // "/hardware/bo/5/binaryValue/".
                    if (value != 0 && value != 255)
                    {
                        string uri = "/hardware/bo/" + value + "/binaryValue/";
                        if (uri.Trim().Length > 0 && !m_hardwareList.Contains(uri))
                        {
                            m_hardwareList.Add(uri);
                        }
                    }
                }
            }

            return m_hardwareList;
        }

    }
}
