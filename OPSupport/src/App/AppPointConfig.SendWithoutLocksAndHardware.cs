/*
 * Sends cached point configuration to the device and refreshes cached hardware points from it.
 * Software point sends work on m_swPtData: they create any missing point instance, take each
 * point's factoryLocks and value out before the configuration write, then put the locks back and
 * either merge each point's write result or restore its value. A separate method sends the factory
 * locks on their own. Hardware sends batch entries of m_hwPtData and can skip entries equal to
 * retr_hwPtData; GetHwPointFromDeviceByPointUri refreshes that copy and sets the dimensions flag
 * that IsChangeInDimensionsForPoints reads. Progress overloads report through Utility.SetProgress
 * and return FAIL once it reports cancellation.
 */
using System;
using System.Collections.Generic;
using OPSupport.Exceptions;
using System.Collections;
using System.ComponentModel;
using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    /// <summary>
    /// This class performs the operations on the point's config
    /// </summary>
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        #region V475 SW Config API

        #region SW Config
        /// <summary>
        /// Send Point config to device
        /// </summary>
        /// <param name="a_BgWorker"></param>
        /// <param name="a_DoArgs"></param>
        /// <param name="a_PointUriList"></param>
        /// <returns></returns>
        public TStatus SendPointConfigToDeviceWithoutLocks(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, List<string> a_PointUriList)
        {
            // Only the points in a_PointUriList are sent. The status comes from the first failing
            // CreateNewPoint, or else from the batch Write. A later per-point write error turns an
            // OK status into FAIL.
            TStatus returnStatus;
            bool isCancelled = false;
            // One batch write collects every listed point and is sent once, after the preparation
            // loop has finished.
            var objectWrite = new AppObjectWrite { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
            // These dictionaries hold the factoryLocks and value members taken off each point,
            // keyed by point URI. They let the members be put back after the write, or on cancel.
            var dictionaryLocks = new Dictionary<string, TSmartValue>();
            var dictionaryValues = new Dictionary<string, TSmartValue>();

            // A cancellation reported here returns before the device is read and before any cached
            // point is changed.
            Utility.SetProgress(a_BgWorker, a_DoArgs, 0, "Sending software points to the device...", out isCancelled);
            if (isCancelled) return TStatus.FAIL;

            //Get the point instances from the device
            GetPointInstancesFromDevice();

            // The cache stays locked across preparation, write and merge. Other code that locks
            // m_swPtData therefore never sees points with members stripped or a cache that is only
            // partly merged.
            lock (m_swPtData)
            {
                double progressRatio = 10;
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)progressRatio, out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                // count is used as a divisor only inside loops, so an empty list never divides by
                // zero. Each point adds 50/count to progress; with 4 points the reported values
                // are 22, 35, 47 and 60 after truncation to int.
                int count = a_PointUriList.Count;
                foreach (string pointUri in a_PointUriList)
                {
                    #region 1. Create a point if the point is not created
                    // A point missing from m_pointURIs is created first. Its URI is split at the
                    // last slash after trailing slashes are trimmed, so "/a/b/3/" gives index 4,
                    // type "/a/b" and instance "3". A URI with no slash gives -1, and Substring(0,
                    // -1) then throws ArgumentOutOfRangeException.
                    if (!m_pointURIs.Contains(pointUri))
                    {
                        int indexBeforeInstance = pointUri.TrimEnd('/').LastIndexOf('/');
                        returnStatus = CreateNewPoint(
                            pointUri.Substring(0, indexBeforeInstance),
                            pointUri.Substring(indexBeforeInstance).Trim('/'));

                        // A failed creation ends the method with the creation status; neither the
                        // batch write nor the final progress call runs.
                        if (returnStatus != TStatus.OK)
                            return returnStatus;

                        // Recording the URI means later calls that check m_pointURIs do not create
                        // this instance again.
                        m_pointURIs.Add(pointUri);
                    }
                    #endregion
                    TSmartValue smartvalue = m_swPtData.GetSmartValue(pointUri);

                    #region 2. Factory locks
                    // The point's real factoryLocks are swapped for a newly created factoryLocks
                    // value, so the configuration write carries the new value. The original is
                    // kept in dictionaryLocks. Dictionary.Add throws ArgumentException on a
                    // duplicate key, so a URI listed twice fails at this point.
                    if (smartvalue.Contains("factoryLocks"))
                    {
                        TSmartValue fl = smartvalue.ConstituantSmartValues["factoryLocks"];

                        TSmartValue newTWrapper = TSmartValueFactory.CreateSmartValue("melremex:factoryLocks_v1");
                        newTWrapper.Name = "factoryLocks";

                        smartvalue.SetSmartValue("factoryLocks", newTWrapper);
                        dictionaryLocks.Add(pointUri, fl);
                    }
                    #endregion

                    #region 3. Values

                    // Only a value that is present is set aside. If a point had no value and its
                    // write fails, it gets one from GetSmartValueForPointValue.
                    if (smartvalue.ConstituantSmartValues.Contains("value"))
                    {
                        TSmartValue val = smartvalue.ConstituantSmartValues["value"];
                        dictionaryValues.Add(pointUri, val);
                        // The value is taken out of the write. It is put back into the cache for
                        // points whose write reported an error, or for all points on cancel.
                        smartvalue.ConstituantSmartValues.Remove("value");
                    }

                    #endregion

                    // alarmMessageSource is removed from the cached point so it is not sent, and
                    // this method does not put it back.
                    if (smartvalue.ConstituantSmartValues.Contains("alarmMessageSource"))
                    {
                        smartvalue.ConstituantSmartValues.Remove("alarmMessageSource");
                    }

                    // The same object that stays in the cache is handed to the batch. Its stripped
                    // state is what gets sent.
                    objectWrite.AddObject(pointUri, smartvalue);
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 50d / count), out isCancelled);
                    // A cancel before the write restores every lock and value taken so far. The
                    // points created on the device and the removed alarmMessageSource members stay
                    // as they are.
                    if (isCancelled) { RestoreSwLocksAndValues(dictionaryLocks, dictionaryValues); return TStatus.FAIL; }
                }
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                if (isCancelled) { RestoreSwLocksAndValues(dictionaryLocks, dictionaryValues); return TStatus.FAIL; }

                // BatchSize is set just before Write. Write returns one status for the whole
                // batch; per-URI errors are read afterwards with HasError.
                objectWrite.BatchSize = 10;
                returnStatus = objectWrite.Write();
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                if (isCancelled) { RestoreSwLocksAndValues(dictionaryLocks, dictionaryValues); return TStatus.FAIL; }

                // Locks go back into every sent point, whether or not its write succeeded. Each
                // locked point adds 50/count and then 10/count to progress; with 4 locked points
                // that is 12.5 and 2.5 per point.
                count = dictionaryLocks.Keys.Count;
                foreach (string uri in dictionaryLocks.Keys)
                {
                    m_swPtData.GetSmartValue(uri).SetSmartValue("factoryLocks", dictionaryLocks[uri]);
                    progressRatio += 50d / count;
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10d / count), out isCancelled);
                    if (isCancelled) { RestoreSwLocksAndValues(dictionaryLocks, dictionaryValues); return TStatus.FAIL; }
                }

                // The result loop works per URI in the order the batch recorded them, adding
                // 10/count to progress for each.
                count = objectWrite.AddedURIList.Count;
                foreach (string strPt in objectWrite.AddedURIList)
                {
                    // A failed point keeps its cached entry and is logged. It gets back the value
                    // that was set aside, or a new one from GetSmartValueForPointValue if none was
                    // taken.
                    if (objectWrite.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(objectWrite.GetErrorMessage(strPt));
                        TSmartValue sendSmartData = m_swPtData.GetSmartValue(strPt);

                        if (!sendSmartData.ConstituantSmartValues.Contains("value"))
                        {
                            if (dictionaryValues.ContainsKey(strPt))
                            {
                                sendSmartData.SetSmartValue("value", dictionaryValues[strPt]);
                            }
                            else
                            {
                                sendSmartData.AddSmartValue("value", GetSmartValueForPointValue(strPt));
                            }
                        }
                        if (returnStatus == 0)//If any point has a problem indicate fail
                            returnStatus = TStatus.FAIL;
                    }
                    else //updated software point has no errors
                    {
                        // A successful point takes the object that the write holds for its URI.
                        // When that is a different object from the cached one, it replaces the
                        // entry in both m_swPtData and m_pointSmartDataLight; when it is the same
                        // object, nothing changes.
                        TSmartValue newValue = objectWrite.GetObjectSmartValue(strPt);
                        if (!Object.ReferenceEquals(m_swPtData.GetSmartValue(strPt), newValue))
                        {
                            m_swPtData.SetSmartValue(strPt, newValue);
                            m_pointSmartDataLight.SetSmartValue(strPt, newValue);
                        }
                    }
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10d / count), out isCancelled);
                    // A cancel here returns FAIL at once. Points not yet reached in this loop are
                    // neither merged nor given their values back.
                    if (isCancelled) return TStatus.FAIL;
                }
            }

            // Final progress is 100 for OK and -1 otherwise. A cancellation reported by this last
            // call still turns the result into FAIL.
            Utility.SetProgress(a_BgWorker, a_DoArgs, returnStatus.Equals(TStatus.OK) ? 100 : -1, out isCancelled);
            if (isCancelled) returnStatus = TStatus.FAIL;

            return returnStatus;
        }

        /// <summary>
        /// Writes each saved lock and value back under its member name, through
        /// m_swPtData.GetSmartValue. Only entries actually taken off are in the dictionaries, so
        /// points that had no lock or value are left untouched.
        /// </summary>
        private void RestoreSwLocksAndValues(Dictionary<string, TSmartValue> locks, Dictionary<string, TSmartValue> values)
        {
            foreach (KeyValuePair<string, TSmartValue> pair in locks)
                m_swPtData.GetSmartValue(pair.Key).SetSmartValue("factoryLocks", pair.Value);
            foreach (KeyValuePair<string, TSmartValue> pair in values)
                m_swPtData.GetSmartValue(pair.Key).SetSmartValue("value", pair.Value);
        }

        /// <summary>
        /// Follows the same steps as the list overload, but over every key in m_swPtData. It does
        /// not update m_pointSmartDataLight, and every cancellation check returns FAIL directly
        /// without putting members back.
        /// </summary>
        public TStatus SendPointConfigToDeviceWithoutLocks(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            TStatus returnStatus;
            bool isCancelled = false;
            var objectWrite = new AppObjectWrite { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
            var dictionaryLocks = new Dictionary<string, TSmartValue>();
            Dictionary<string, TSmartValue> tmpDict = new Dictionary<string, TSmartValue>();
            Utility.SetProgress(a_BgWorker, a_DoArgs, 0, "Sending software points to the device...", out isCancelled);
            if (isCancelled) return TStatus.FAIL;

            //Get the point instances from the device
            GetPointInstancesFromDevice();

            lock (m_swPtData)
            {
                double progressRatio = 10;
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)progressRatio, out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                // Each cached key adds 50/count to progress; count is read before the loop and is
                // only divided inside it.
                int count = m_swPtData.ConstituantSmartValueKeys.Count;
                foreach (string pointUri in m_swPtData.ConstituantSmartValueKeys)
                {
                    #region 1. Create a point if the point is not created
                    if (!m_pointURIs.Contains(pointUri))
                    {
                        // The same split as in the list overload: "/a/b/3/" gives the type "/a/b"
                        // and the instance "3".
                        int indexBeforeInstance = pointUri.TrimEnd('/').LastIndexOf('/');
                        returnStatus = CreateNewPoint(
                            pointUri.Substring(0, indexBeforeInstance),
                            pointUri.Substring(indexBeforeInstance).Trim('/'));

                        if (returnStatus != TStatus.OK)
                            return returnStatus;

                        m_pointURIs.Add(pointUri);
                    }
                    #endregion
                    TSmartValue smartvalue = m_swPtData.GetSmartValue(pointUri);

                    #region 2. Factory locks
                    // The real locks go into dictionaryLocks and a newly created factoryLocks
                    // value is sent in their place. They come back after the write.
                    if (smartvalue.Contains("factoryLocks"))
                    {
                        TSmartValue flocks = smartvalue.ConstituantSmartValues["factoryLocks"];

                        TSmartValue newTWrapper = TSmartValueFactory.CreateSmartValue("melremex:factoryLocks_v1");
                        newTWrapper.Name = "factoryLocks";

                        smartvalue.SetSmartValue("factoryLocks", newTWrapper);
                        dictionaryLocks.Add(pointUri, flocks);
                    }
                    #endregion

                    #region 3. Values

                    // The value is kept in tmpDict and returns to the cache only for points whose
                    // write reports an error.
                    if (smartvalue.ConstituantSmartValues.Contains("value"))
                    {
                        TSmartValue val = smartvalue.ConstituantSmartValues["value"];
                        tmpDict.Add(pointUri, val);
                        smartvalue.ConstituantSmartValues.Remove("value");
                    }

                    #endregion

                    if (smartvalue.ConstituantSmartValues.Contains("alarmMessageSource"))
                    {
                        smartvalue.ConstituantSmartValues.Remove("alarmMessageSource");
                    }

                    objectWrite.AddObject(pointUri, smartvalue);
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 50d / count), out isCancelled);
                    if (isCancelled) return TStatus.FAIL;
                }
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                objectWrite.BatchSize = 10;
                returnStatus = objectWrite.Write();
                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                // Every set-aside lock is put back after the write, whatever the per-point
                // outcome.
                count = dictionaryLocks.Keys.Count;
                foreach (string uri in dictionaryLocks.Keys)
                {
                    m_swPtData.GetSmartValue(uri).SetSmartValue("factoryLocks", dictionaryLocks[uri]);
                    progressRatio += 50d / count;
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10d / count), out isCancelled);
                    if (isCancelled) return TStatus.FAIL;
                }

                count = objectWrite.AddedURIList.Count;
                foreach (string strPt in objectWrite.AddedURIList)
                {
                    if (objectWrite.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(objectWrite.GetErrorMessage(strPt));
                        TSmartValue sendSmartData = m_swPtData.GetSmartValue(strPt);
                        // Only an error point that has no value gets one: the saved one if there
                        // is one, else a new one from GetSmartValueForPointValue.
                        if (!sendSmartData.ConstituantSmartValues.Contains("value"))
                        {
                            if (tmpDict.ContainsKey(strPt))
                            {
                                sendSmartData.SetSmartValue("value", tmpDict[strPt]);
                            }
                            else
                            {
                                sendSmartData.AddSmartValue("value", GetSmartValueForPointValue(strPt));
                            }
                        }
                        if (returnStatus == 0)//If any point has a problem indicate fail
                            returnStatus = TStatus.FAIL;
                    }
                    else //updated software point has no errors
                    {
                        // The returned object replaces the cache entry only when it is a different
                        // instance.
                        TSmartValue newValue = objectWrite.GetObjectSmartValue(strPt);
                        if (!Object.ReferenceEquals(m_swPtData.GetSmartValue(strPt), newValue))
                        {
                            m_swPtData.SetSmartValue(strPt, newValue);
                        }
                    }
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10d / count), out isCancelled);
                    if (isCancelled) return TStatus.FAIL;
                }
            }

            Utility.SetProgress(a_BgWorker, a_DoArgs, returnStatus.Equals(TStatus.OK) ? 100 : -1, out isCancelled);
            if (isCancelled) returnStatus = TStatus.FAIL;

            return returnStatus;
        }

        /// <summary>
        /// Method to send points config to the device without waiting for echo 
        /// </summary>
        /// <returns></returns>
        public TStatus SendPointConfigToDeviceUsingBatchNoEcho()
        {
            // -1 means no explicit batch size, because only a positive size is applied to the
            // composite command.
            return SendPointConfigToDeviceUsingBatchNoEcho(-1);
        }

        /// <summary>
        /// Method to send points config to the device without waiting for echo using specified batch size
        /// </summary>
        /// <param name="batchsize">the number of point to send config including make point</param>
        /// <returns></returns>
        public TStatus SendPointConfigToDeviceUsingBatchNoEcho(int batchSize)
        {
            // There are two phases. One composite command makes every instance; then each point is
            // written on its own without echo.
            TStatus returnStatus = TStatus.OK;
            lock (m_swPtData)
            {
                AppCompositeCommand cmdCompsiteCmd = new AppCompositeCommand();
                cmdCompsiteCmd.ServerAddress = ServerAddress;
                // A batchSize of 0 or less leaves BatchSize unset on the composite command.
                if (batchSize > 0)
                    cmdCompsiteCmd.BatchSize = batchSize;
                cmdCompsiteCmd._DeviceType = _DeviceType;

                foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                {
                    // Here index + 1 keeps the slash on the type URI: "/a/b/3/" gives "/a/b/", the
                    // operation URI "/a/b/makeInstance" and the int value 3. A non-numeric
                    // instance makes Convert.ToInt32 throw FormatException.
                    int index = key.TrimEnd('/').LastIndexOf('/');
                    string pointTypeUri = key.Substring(0, index + 1);
                    string instanceNum = key.Substring(index).Trim('/');

                    TSmartValue smartValue = TSmartValueFactory.CreateSmartValue("obix:int");
                    smartValue.SetValue(System.Convert.ToInt32(instanceNum));
                    string strMakeInstanceUri = pointTypeUri + "makeInstance";
                    cmdCompsiteCmd.AddOperationCommand(strMakeInstanceUri, smartValue);
                }

                // All make-instance operations run in one Execute. No point is written unless it
                // returns OK.
                returnStatus = cmdCompsiteCmd.Execute();

                if (returnStatus.Equals(TStatus.OK))
                {
                    foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                    {
                        // Every key is added to m_pointURIs before its own write, so a point whose
                        // write later fails is still listed as created.
                        m_pointURIs.Add(key);
                        TSmartValue sendSmartData = m_swPtData.GetSmartValue(key);

                        // value, priorityArray, priorityOwners, controlTimes and
                        // alarmMessageSource are removed from the cached point before the write.
                        // This method does not put them back.
                        if (sendSmartData.ConstituantSmartValues.Contains("value"))
                        {
                            sendSmartData.ConstituantSmartValues.Remove("value");
                        }

                        if (sendSmartData.ConstituantSmartValues.Contains("priorityArray"))
                        {
                            sendSmartData.ConstituantSmartValues.Remove("priorityArray");
                        }

                        if (sendSmartData.ConstituantSmartValues.Contains("priorityOwners"))
                        {
                            sendSmartData.ConstituantSmartValues.Remove("priorityOwners");
                        }

                        if (sendSmartData.ConstituantSmartValues.Contains("controlTimes"))
                        {
                            sendSmartData.ConstituantSmartValues.Remove("controlTimes");
                        }

                        if (sendSmartData.ConstituantSmartValues.Contains("alarmMessageSource"))
                        {
                            sendSmartData.ConstituantSmartValues.Remove("alarmMessageSource");
                        }

                        // factoryLocks is taken off so the first write sends the point without it.
                        // The variable stays null when the point has no locks.
                        TSmartValue factoryLocks = null;

                        if (sendSmartData.Contains("factoryLocks"))
                        {
                            factoryLocks = sendSmartData.ConstituantSmartValues["factoryLocks"];
                            sendSmartData.ConstituantSmartValues.Remove("factoryLocks");
                        }

                        AppObjectWriteNoEcho cmdObjectWriteNoEcho = new AppObjectWriteNoEcho(key);
                        cmdObjectWriteNoEcho.SetValue(sendSmartData);
                        cmdObjectWriteNoEcho.ServerAddress = ServerAddress;
                        cmdObjectWriteNoEcho._DeviceType = _DeviceType;

                        // A non-OK first write puts the locks back and ends the loop. Later points
                        // are not written, and that status is returned.
                        returnStatus = cmdObjectWriteNoEcho.Write();
                        if (!returnStatus.Equals(TStatus.OK))
                        {
                            if (factoryLocks != null)
                                sendSmartData.SetSmartValue("factoryLocks", factoryLocks);
                            break;
                        }

                        // The same command object is reused for a second write, which sends the
                        // saved locks to the point's factoryLocks child URI.
                        cmdObjectWriteNoEcho.WriteUri = URI.Add(key, "factoryLocks/");
                        cmdObjectWriteNoEcho.SetValue(factoryLocks);
                        returnStatus = cmdObjectWriteNoEcho.Write();
                        if (!returnStatus.Equals(TStatus.OK))
                        {
                            if (factoryLocks != null)
                                sendSmartData.SetSmartValue("factoryLocks", factoryLocks);
                            break;
                        }
                        // Once both writes return OK, the locks go back into the cached point.
                        sendSmartData.SetSmartValue("factoryLocks", factoryLocks);
                    }
                }
            }
            return returnStatus;
        }

        /// <summary>
        /// Method to send points config to the device without Locks and no user echo
        /// </summary>
        /// <returns></returns>
        public TStatus SendPointConfigToDeviceWithoutLocksNoEcho()
        {
            // Every cached point goes through CreateNewPoint here, without the m_pointURIs check
            // the progress overloads use. Each point is then written with its own no-echo command.
            TStatus returnStatus = TStatus.OK;
            Dictionary<string, TSmartValue> dictLocks = new Dictionary<string, TSmartValue>();
            Dictionary<string, TSmartValue> dictValues = new Dictionary<string, TSmartValue>();
            try
            {
                lock (m_swPtData)
                {
                    foreach (string pointUri in m_swPtData.ConstituantSmartValueKeys)
                    {
                        #region 1. Create a point if the point is not created

                        // The URI is split at the last slash, as in the other overloads, to get
                        // the type URI and the instance text.
                        int indexBeforeInstance = pointUri.TrimEnd('/').LastIndexOf('/');
                        TStatus status = CreateNewPoint(
                                    pointUri.Substring(0, indexBeforeInstance),
                                    pointUri.Substring(indexBeforeInstance).Trim('/'));

                        // On a failed creation, locks saved for earlier points are put back and
                        // that status is returned. The current point has not been changed yet.
                        if (status != TStatus.OK)
                        {
                            foreach (string uri in dictLocks.Keys)
                            {
                                m_swPtData.GetSmartValue(uri).SetSmartValue("factoryLocks", dictLocks[uri]);
                            }
                            return status;
                        }

                        m_pointURIs.Add(pointUri);

                        #endregion

                        TSmartValue smartvalue = m_swPtData.GetSmartValue(pointUri);

                        #region 2. Factory locks
                        if (smartvalue.Contains("factoryLocks"))
                        {
                            TSmartValue flocks = smartvalue.ConstituantSmartValues["factoryLocks"];

                            TSmartValue newTWrapper = TSmartValueFactory.CreateSmartValue("melremex:factoryLocks_v1");
                            newTWrapper.Name = "factoryLocks";

                            smartvalue.SetSmartValue("factoryLocks", newTWrapper);
                            dictLocks.Add(pointUri, flocks);
                        }
                        #endregion

                        #region 3. Values

                        // The value is removed from the cached point before the write and kept in
                        // dictValues.
                        if (smartvalue.ConstituantSmartValues.Contains("value"))
                        {
                            TSmartValue val = smartvalue.ConstituantSmartValues["value"];
                            dictValues.Add(pointUri, val);
                            smartvalue.ConstituantSmartValues.Remove("value");
                        }

                        #endregion

                        // priorityArray, priorityOwners, controlTimes and alarmMessageSource are
                        // removed before the write and are not put back.
                        if (smartvalue.ConstituantSmartValues.Contains("priorityArray"))
                        {
                            smartvalue.ConstituantSmartValues.Remove("priorityArray");
                        }

                        if (smartvalue.ConstituantSmartValues.Contains("priorityOwners"))
                        {
                            smartvalue.ConstituantSmartValues.Remove("priorityOwners");
                        }

                        if (smartvalue.ConstituantSmartValues.Contains("controlTimes"))
                        {
                            smartvalue.ConstituantSmartValues.Remove("controlTimes");
                        }

                        if (smartvalue.ConstituantSmartValues.Contains("alarmMessageSource"))
                        {
                            smartvalue.ConstituantSmartValues.Remove("alarmMessageSource");
                        }

                        AppObjectWriteNoEcho cmd = new AppObjectWriteNoEcho(pointUri);
                        cmd.SetValue(smartvalue);
                        cmd.ServerAddress = ServerAddress;
                        cmd._DeviceType = _DeviceType;

                        // A non-OK Write status overwrites returnStatus, so after several failures
                        // the last one is returned. A command error after an OK write sets FAIL
                        // only if returnStatus is still OK.
                        status = cmd.Write();
                        if (status != TStatus.OK)
                        {
                            returnStatus = status;
                        }
                        else if (returnStatus == TStatus.OK && cmd.HasError())
                        {
                            returnStatus = TStatus.FAIL;
                        }
                    }
                    // Locks go back only after every point is written. An exception skips this
                    // step, and the catch wraps it in TPointConfigExceptions.
                    foreach (string uri in dictLocks.Keys)
                    {
                        m_swPtData.GetSmartValue(uri).SetSmartValue("factoryLocks", dictLocks[uri]);
                    }
                }
            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendPointConfigToDeviceWithoutLocksNoEcho() -> Exception ", e);
            }
            return returnStatus;
        }
        #endregion
        #region Data Log
        public TStatus SendDataLogConfigToDevice()
        {
            TStatus iRet = TStatus.OK;
            try
            {
                // Each cached data log entry creates a new data log on the device, then sends its
                // own settings to that new log.
                lock (m_dataLogData)
                {
                    string newUri = string.Empty;

                    foreach (string key in m_dataLogData.ConstituantSmartValueKeys)
                    {
                        // An empty URI from CreateNewDataLog ends the method with FAIL, and later
                        // entries are not sent.
                        newUri = CreateNewDataLog();
                        if (string.IsNullOrEmpty(newUri))
                            return TStatus.FAIL;

                        TSmartValue sendSmartData = m_dataLogData.GetSmartValue(key);

                        // These members are removed from the cached entry before sending, and they
                        // stay removed afterwards.
                        sendSmartData.ConstituantSmartValues.Remove("recordCount");
                        sendSmartData.ConstituantSmartValues.Remove("totalCount");
                        sendSmartData.ConstituantSmartValues.Remove("sinceNotification");
                        sendSmartData.ConstituantSmartValues.Remove("lastNotification");
                        sendSmartData.ConstituantSmartValues.Remove("eventState");
                        sendSmartData.ConstituantSmartValues.Remove("data");
                        sendSmartData.ConstituantSmartValues.Remove("eventTimeDelay");
                        sendSmartData.ConstituantSmartValues.Remove("ackedTransitions");
                        sendSmartData.ConstituantSmartValues.Remove("eventTimeStamps");
                        sendSmartData.ConstituantSmartValues.Remove("dimensionality");

                        // The target is EVOX_URI plus the new data log's URI, not the cache key.
                        AppObjectWriteNoEcho cmd = new AppObjectWriteNoEcho(EVOX_URI + newUri);
                        cmd.SetValue(sendSmartData);
                        cmd.ServerAddress = ServerAddress;
                        cmd._DeviceType = _DeviceType;

                        TStatus writeStatus = cmd.Write();
                        if (iRet == TStatus.OK)
                            iRet = writeStatus;
                        // A non-OK Write status does not stop the loop. The first non-OK status
                        // is returned.
                        if (writeStatus == TStatus.OK && cmd.HasError())
                        {
                            // A command error after an OK write returns FAIL at once, and the
                            // remaining entries are not sent.
                            return TStatus.FAIL;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendDataLogConfigToDevice() --> Exception! ", ex);
            }
            return iRet;
        }
        #endregion
        /// <summary>
        /// This method is to send config locks to the device.
        /// </summary>
        /// <returns></returns>
        public TStatus SendConfigLocksToDevice()
        {
            // Passes a null worker and null args to the progress overload.
            return SendConfigLocksToDevice(null, null);
        }

        public TStatus SendConfigLocksToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // returnStatus stays OK when no cached point has locks, because no write is made then.
            TStatus returnStatus = TStatus.OK;
            bool isCancelled = false;
            var objectWrite = new AppObjectWrite { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
            // factoryLock holds the last locks found. A non-null value after the loop means at
            // least one point has locks to send.
            TSmartValue factoryLock = null;

            Utility.SetProgress(a_BgWorker, a_DoArgs, 0, "Sending factory locks to the device...", out isCancelled);
            if (isCancelled) return TStatus.FAIL;

            try
            {
                lock (m_swPtData)
                {
                    double progressRatio = 10;
                    Utility.SetProgress(a_BgWorker, a_DoArgs, (int)progressRatio, out isCancelled);
                    if (isCancelled) return TStatus.FAIL;

                    int count = m_swPtData.ConstituantSmartValueKeys.Count;
                    foreach (string pointUri in m_swPtData.ConstituantSmartValueKeys)
                    {
                        TSmartValue sendSmartData = m_swPtData.GetSmartValue(pointUri);

                        if (sendSmartData.Contains("factoryLocks"))
                        {
                            factoryLock = sendSmartData.ConstituantSmartValues["factoryLocks"];
                            // Each point's locks are queued at its factoryLocks child, built by
                            // URI.Add from the point URI and "factoryLocks/".
                            objectWrite.AddObject(URI.Add(pointUri, "factoryLocks/"), factoryLock);
                        }
                        // Each cached point adds 50/count to progress, whether or not it has
                        // locks.
                        Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 50d / count), out isCancelled);
                        if (isCancelled) return TStatus.FAIL;
                    }
                    if (factoryLock != null)
                    {
                        Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                        if (isCancelled) return TStatus.FAIL;

                        // A single batch write sends all queued locks; this method sets no
                        // BatchSize.
                        returnStatus = objectWrite.Write();
                        Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 10), out isCancelled);
                        if (isCancelled) return TStatus.FAIL;

                        count = objectWrite.AddedURIList.Count;
                        foreach (string strPt in objectWrite.AddedURIList)
                        {
                            // Each error is logged; it changes the status to FAIL only while the
                            // status is still OK.
                            if (objectWrite.HasError(strPt))
                            {
                                TLogManager.UniqueInstance.WriteToSystemLog(objectWrite.GetErrorMessage(strPt));
                                if (returnStatus == 0)//If any point has a problem indicate fail
                                    returnStatus = TStatus.FAIL;
                            }
                            Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressRatio += 50d / count), out isCancelled);
                            if (isCancelled) return TStatus.FAIL;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendConfigLocksToDevice() -> Exception ", e);
            }
            // When there were no locks, the status is still OK, so progress ends at 100.
            Utility.SetProgress(a_BgWorker, a_DoArgs, returnStatus.Equals(TStatus.OK) ? 100 : -1, out isCancelled);
            if (isCancelled) returnStatus = TStatus.FAIL;

            return returnStatus;
        }

        /// <summary>
        /// Sends HW Program point definitions to the device
        /// </summary>
        /// <returns>OK or FAIL</returns>
        public TStatus SendHWPtConfigToDevice()
        {
            // The plain overload passes checkChanges as false and no progress worker.
            return SendHWPtConfigToDevice(null, null);
        }

        /// <summary>
        /// Sends HW Program point definitions to the device
        /// </summary>
        /// <returns>OK or FAIL</returns>
        public TStatus SendHWPtConfigToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // With checkChanges false, every cached hardware point is queued.
            return SendHWPtConfigToDevice(false, a_BgWorker, a_DoArgs);
        }

        public TStatus SendHWPtConfigToDevice(bool checkChanges)
        {
            return SendHWPtConfigToDevice(checkChanges, null, null);
        }

        public TStatus SendHWPtConfigToDevice(bool checkChanges, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // Progress moves in fixed steps of 25, 50 and 75, then ends at 100 or -1. Per-URI
            // errors are logged, and the returned status is the one from Write.
            bool isCancelled = false;
            try
            {
                AppObjectWrite cmd = new AppObjectWrite { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
                cmd.ClearAllUri();

                Utility.SetProgress(a_BgWorker, a_DoArgs, 25, "Sending hardware points to the device...", out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                foreach (string key in m_hwPtData.ConstituantSmartValueKeys)
                {
                    // With checkChanges, a point is skipped only when retr_hwPtData holds its key
                    // and DoCompare returns true for the read and current values. A point with no
                    // read copy is sent.
                    if (checkChanges)
                    {
                        if (retr_hwPtData.ConstituantSmartData.Contains(key))
                        {
                            TSmartValue retr_value = retr_hwPtData.GetSmartValue(key);
                            TSmartValue current_value = m_hwPtData.GetSmartValue(key);
                            if (DoCompare(retr_value, current_value))
                                continue;
                        }
                    }
                    TSmartValue smartvalue = m_hwPtData.GetSmartValue(key);
                    cmd.AddObject(key, smartvalue);
                }

                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(50), out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                // Write is called even when the loop queued no point.
                TStatus iStatus = cmd.Write();

                Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(75), out isCancelled);
                if (isCancelled) return TStatus.FAIL;

                foreach (string strPt in cmd.AddedURIList)
                {
                    if (cmd.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(cmd.GetErrorMessage(strPt));
                    }
                }

                Utility.SetProgress(a_BgWorker, a_DoArgs, iStatus.Equals(TStatus.OK) ? 100 : -1, out isCancelled);
                if (isCancelled) iStatus = TStatus.FAIL;

                return iStatus;
            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendHWPtConfigToDevice(checkChanges) --> Exception! ", e);
            }
        }

        /// <summary>
        /// Sends every entry of the given hwPtData rather than the cache. A per-URI error turns an
        /// OK status into FAIL.
        /// </summary>
        public TStatus SendHWPtConfigToDevice(TSmartData hwPtData)
        {
            try
            {
                AppObjectWrite cmd = new AppObjectWrite();
                cmd.ServerAddress = ServerAddress;
                cmd._DeviceType = _DeviceType;
                cmd.ClearAllUri();

                foreach (string key in hwPtData.ConstituantSmartValueKeys)
                {
                    TSmartValue smartvalue = hwPtData.GetSmartValue(key);
                    cmd.AddObject(key, smartvalue);

                }
                TStatus iStatus = cmd.Write();

                foreach (string strPt in cmd.AddedURIList)
                {
                    if (cmd.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(cmd.GetErrorMessage(strPt));
                        if (iStatus == 0) //If any point has a problem indicate fail
                            iStatus = TStatus.FAIL;
                    }
                }

                return iStatus;

            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendHWPtConfigToDevice(hwPtData) --> Exception! ", e);
            }
        }

        /// <summary>
        /// Send current hardware pt config whose URI is in the URI array
        /// </summary>
        /// <param name="pointsUriList">Point URI List </param>        
        /// <returns>OK or FAIL</returns>
        public TStatus SendHWPtConfigToDevice(ArrayList pointsUriList)
        {
            AppObjectWrite cmd = new AppObjectWrite();
            cmd.ServerAddress = ServerAddress;
            cmd._DeviceType = _DeviceType;
            try
            {
                // An empty list returns INVALID_UTF8 without writing anything.
                if (pointsUriList.Count < 1) return TStatus.INVALID_UTF8; //No points in the given list
                foreach (string key in pointsUriList)
                {
                    // URIs containing "/evox/imc/", "bacnet", "/evox/tgp/progs/" or "/wci/" are
                    // skipped without notice. Any other URI must be an exact key of m_hwPtData;
                    // otherwise URI_NOT_FOUND is returned before the write, and nothing from the
                    // list is sent.
                    if (!(key.Contains("/evox/imc/") || key.Contains("bacnet") || key.Contains("/evox/tgp/progs/") || key.Contains("/wci/")))
                    {
                        if (!m_hwPtData.ConstituantSmartValueKeys.Contains(key))
                            return TStatus.URI_NOT_FOUND;

                        TSmartValue smartvalue = m_hwPtData.GetSmartValue(key);
                        cmd.AddObject(key, smartvalue);
                    }
                }
                // Per-URI errors are only logged; the returned status is the one from Write.
                TStatus iStatus = cmd.Write();

                foreach (string strPt in cmd.AddedURIList)
                {
                    if (cmd.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(cmd.GetErrorMessage(strPt));
                    }
                }

                return iStatus;
            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendHWPtConfigToDevice(pointsUriList) --> Exception! ", e);
            }
        }

        /// <summary>
        /// Send current hardware pt config whose URI starts with the given pt type URI
        /// </summary>
        /// <param name="ptTypeUri">Pt type URI</param>        
        /// <returns>OK or FAIL</returns>
        public TStatus SendHWPtConfigToDevice(string ptTypeUri)
        {
            try
            {
                AppObjectWrite cmd = new AppObjectWrite();
                cmd.ServerAddress = ServerAddress;
                cmd._DeviceType = _DeviceType;
                cmd.ClearAllUri();

                foreach (string key in m_hwPtData.ConstituantSmartValueKeys)
                {
                    // A prefix match: "/a/b/" selects "/a/b/3/" and "/a/b/12/". An empty prefix
                    // matches every key.
                    if (key.StartsWith(ptTypeUri))
                    {
                        TSmartValue smartvalue = m_hwPtData.GetSmartValue(key);
                        cmd.AddObject(key, smartvalue);
                    }
                }
                TStatus iStatus = cmd.Write();

                foreach (string strPt in cmd.AddedURIList)
                {
                    if (cmd.HasError(strPt))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(cmd.GetErrorMessage(strPt));
                    }
                }

                return iStatus;

            }
            catch (Exception e)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendHWPtConfigToDevice(ptTypeUri) --> Exception! ", e);
            }
        }
        /// <summary>
        /// Check to see if dimensions have changed for points
        /// Used to refresh points in UI
        /// </summary>
        /// <returns></returns>
        public bool IsChangeInDimensionsForPoints()
        {

            // Dimension checks run only while m_IsControllerDimensionsUsed is false.
            // GetHwPointFromDeviceByPointUri sets it to true, and from then on this method returns
            // false.
            if (!m_IsControllerDimensionsUsed)
            {
                foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                {
                    TSmartValue mySmartValue = m_swPtData.GetSmartValue(key);
                    // The first software point that has a dimensionality member and for which
                    // IsSinglePointDimensionsChanged returns true ends the search with true.
                    if (mySmartValue.ConstituantSmartValues.Contains("dimensionality") && IsSinglePointDimensionsChanged(mySmartValue))
                        return true;
                }
            }
            return false;

        }

        #endregion V475 SW Config API

        #region V475 xx shared APIs
        /// <summary>
        /// Get point data for PointType uri
        /// 1. Software points of PointType TSmartData from Software TSmartValue
        /// 2. Hardware points of PointType TSmartData from Hardware TSmartValue
        /// </summary>
        /// <param name="ptTypeURI"></param>
        /// <returns></returns>
        public TSmartData GetDataForPtType(string ptTypeURI)
        {
            // The result holds the cached objects, added by key. Software keys are read under the
            // m_swPtData lock, hardware keys without a lock.
            TSmartData smartData = TSmartDataFactory.CreateSmartData();
            lock (m_swPtData)
            {
                foreach (string key in m_swPtData.ConstituantSmartValueKeys)
                {
                    if (key.StartsWith(ptTypeURI))
                    {
                        TSmartValue smartvalue = m_swPtData.GetSmartValue(key);
                        smartData.AddSmartValue(key, smartvalue);
                    }
                }
            }
            // Hardware matches are added after the software matches, using the same prefix test.
            foreach (string key in m_hwPtData.ConstituantSmartValueKeys)
            {
                if (key.StartsWith(ptTypeURI))
                {
                    TSmartValue smartvalue = m_hwPtData.GetSmartValue(key);
                    smartData.AddSmartValue(key, smartvalue);
                }
            }

            return smartData;
        }
        #endregion V475 xx shared APIs

        #region "Utility APIs"

        /// <summary>
        /// This API get the points for points URI list in a smartdata
        /// </summary>        
        /// <param name="a_pointUriList">arraylist of points</param>
        /// <returns></returns>
        public TStatus GetHwPointFromDeviceByPointUri(ArrayList a_pointUriList)
        {
            TSmartData hwPointsFromDev;
            // The requested URIs are read in one batch into a separate TSmartData before the cache
            // is touched.
            TStatus iRet = ReadBatchURI(a_pointUriList, out hwPointsFromDev);
            // Only a non-OK status with no data returns early. A non-OK status with data still
            // merges what was read, and that status is returned.
            if (iRet != TStatus.OK && hwPointsFromDev == null)
            {
                return iRet;
            }
            lock (m_hwPtData)
            {
                foreach (String uri in a_pointUriList)
                {
                    TSmartValue point = hwPointsFromDev.GetSmartValue(uri);

                    // A requested URI is merged only when IsValidSmartValue accepts its read
                    // value; other requested URIs leave the cache unchanged.
                    if (IsValidSmartValue(point))
                    {
                        // An existing entry matches with or without a trailing slash. For "/x/1",
                        // a key "/x/1" is replaced first, else "/x/1/"; a point not yet cached is
                        // added as "/x/1/".
                        if (m_hwPtData.ConstituantSmartValueKeys.Contains(uri) || m_hwPtData.ConstituantSmartValueKeys.Contains(uri + @"/"))
                        {
                            m_hwPtData.SetSmartValue(m_hwPtData.ConstituantSmartValueKeys.Contains(uri) ? uri : uri + @"/", point);
                        }
                        else
                        {
                            string key = uri;
                            if (!key.EndsWith(@"/"))
                                key = key + @"/";
                            m_hwPtData.AddSmartValue(key, point);
                        }
                    }
                }

                // After a read, dimensions count as coming from the controller, which turns off
                // IsChangeInDimensionsForPoints. A deep copy of the read data replaces
                // retr_hwPtData, the baseline that SendHWPtConfigToDevice compares against when
                // checkChanges is set.
                m_IsControllerDimensionsUsed = true;
                retr_hwPtData = hwPointsFromDev.DeepCopy();
            }

            return iRet;
        }
        #endregion
    }
}
