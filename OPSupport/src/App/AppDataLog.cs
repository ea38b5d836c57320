/*
 * Manages a device's trend logs (datalogs). It reads log objects from the device's
 * /evox/trend/log/ tree into a shared TSmartData store (m_LogsmartData) and a list of trended
 * point URIs (m_LogsList). It can save that store into a points configuration file, load it back,
 * and push stored logs to the device as new log instances. Different methods key the store
 * differently: ReadAllLogsFromDevice uses the trended point URI,
 * RetrieveLogDetailsFromDevice(string) uses the log index, and LoadDataLogsFromFile uses the href
 * from the file. WriteAllLogsToDevice and WriteLogs expect the keying that matches them. Device
 * calls go through AppObjectRead, AppObjectWrite and AppOperation, each pointed at ServerAddress.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    public class AppDataLog : AppBase
    {
        #region Private Variables

        /// <summary>
        /// Shared store of log objects that every read, load and write method here works on; what
        /// its keys mean depends on which method last filled it.
        /// </summary>
        TSmartData m_LogsmartData;
        /// <summary>
        /// Trended point URIs already taken by a log; used to drop a second log for the same point,
        /// and exposed live through LogsUriList.
        /// </summary>
        private readonly ArrayList m_LogsList;
        private readonly IDevice m_device;
        private string m_loguri=string.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AppDataLog"/> class.
        /// </summary>
        public AppDataLog(IDevice a_device)
        {
            m_device = a_device;
            // ServerAddress is copied only for connected devices; an offline device keeps the
            // inherited value, and several methods below return early for offline devices before
            // any device call.
            if (m_device.ConnectionInfo.ConnectionType != ConnectionType.Offline)
            {
                ServerAddress = a_device.ConnectionInfo.Address;
            }
            m_LogsList = new ArrayList();
            m_LogsmartData = TSmartDataFactory.CreateSmartData();
        }

        public string LOG_URI
        {
            get { return m_loguri; }
            set { m_loguri = value; }
        }

        /// <summary>
        /// Gets a private variable having the logs data
        /// </summary>
        public TSmartData LogsData
        {
            get
            {
                return m_LogsmartData;
            }

            set
            {
                // Replacing the store leaves m_LogsList unchanged, so the point list can then
                // describe logs that are no longer in the store.
                m_LogsmartData = value;
            }
        }

        /// <summary>
        /// Gets the logs uri list.
        /// </summary>
        public ArrayList LogsUriList
        {
            get
            {
                // Returns the list itself rather than a copy, so entries a caller adds or removes
                // change the duplicate checks in the read methods.
                return m_LogsList;
            }
        }
        /// <summary>
        /// Pass the Device 
        /// </summary>
        public IDevice Device
        {
            get
            {
                return m_device;
            }
        }

        /// <summary>
        /// Write the Logs along with device configurations to configuration file.
        /// </summary>
        /// <param name="configFileName">The config file name.</param>
        /// <returns></returns>
        public TStatus WriteDataLogsToFile(string configFileName)
        {
            // The DataLogs fragment is built in a temporary file, merged into the config file by
            // UpdatePtConfigFile, and the temporary file is then deleted on both the success and
            // failure paths.
            string filePath = Path.Combine(Path.GetTempPath(), "Temp_DataLogs.xml");
            FileStream xmlWriter = File.Create(filePath);
            try
            {
                byte[] fullxml = AppPointConfig.ConverttoByteArray("<DataLogs>" + "\r\n");
                xmlWriter.Write(fullxml, 0, fullxml.Length);
                
                // Each store entry becomes <datalog href="key"> holding the oBIX encoding of its
                // value, which is the shape LoadDataLogsFromFile reads back under
                // PointsConfiguration/DataLogs.
                foreach (string href in m_LogsmartData.ConstituantSmartValueKeys)
                {
                    fullxml = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<datalog href=\"" + href + "\">" + "\r\n");
                    xmlWriter.Write(fullxml, 0, fullxml.Length);
                    //---- write the smartValue as xml string 
                    TSmartValue logSmartValue = m_LogsmartData.GetSmartValue(href);
                    //Encode the result to the text streame
                    TObixEncoder.EncodeWriteRequest((Stream)xmlWriter, logSmartValue);
                    fullxml = AppPointConfig.ConverttoByteArray("\r\n" + "</datalog>" + "\r\n");
                    xmlWriter.Write(fullxml, 0, fullxml.Length);
                }
                fullxml = AppPointConfig.ConverttoByteArray("\r\n" + "</DataLogs>" + "\r\n");
                xmlWriter.Write(fullxml, 0, fullxml.Length);

                // The stream is closed before UpdatePtConfigFile reads the file and before
                // File.Delete, because File.Create opens the file without sharing.
                xmlWriter.Flush();
                xmlWriter.Close();

                TOfflineUtilities.UpdatePtConfigFile(configFileName, filePath,
                    TPtConfigInfo.DataLogs, m_device);

                File.Delete(filePath);
                return TStatus.Ok;
            }
            catch (Exception)
            {
                // If the failure happened after the stream was already closed, CanWrite is false
                // so Flush is skipped, and a second Close has no effect.
                if (xmlWriter.CanWrite) xmlWriter.Flush();
                xmlWriter.Close();

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // Any exception, from encoding or from merging into the config file, is reported
                // only as Unknown.
                return TStatus.Unknown;
            }
        }
        /// <summary>
        /// Reads the DatasLogs from the configuration file.
        /// </summary>
        /// <param name="ptConfigFileName">Name of the pt config file.</param>
        /// <returns></returns>
        public TStatus LoadDataLogsFromFile(string ptConfigFileName)
        {

            // A missing file gives ErrorConfigNotFound and an unparseable one gives ErrorRead;
            // both return before the store is cleared, so existing logs survive.
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.ErrorConfigNotFound;
            }

            XmlDocument document = new XmlDocument();

            try
            {
                document.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                return TStatus.ErrorRead;
            }

            // From here on the store is replaced: it is emptied even when the file has no DataLogs
            // section, and the method still returns Ok. m_LogsList is not touched.
            m_LogsmartData.ClearContents();

            //There is no strong typed way of reading the DataLogs object.
            if (document.DocumentElement != null)
            {
                // The leading // matches a PointsConfiguration element at any depth in the
                // document, not only at the root.
                XmlNodeList dataLogXmlNodes = document.DocumentElement.SelectNodes("//PointsConfiguration/DataLogs/datalog");

                if (dataLogXmlNodes != null)
                {
                    foreach (XmlNode dataLogXmlnode in dataLogXmlNodes)
                    {
                        //Read the <LogRecord> Xml Child Node
                        TSmartValue logrecordobj = null;
                        // The inner XML of each datalog element is turned back into bytes and
                        // decoded into a TSmartValue, which is stored under the element's href
                        // attribute.
                        TObixDecoder.DecodeReadRequest(new MemoryStream(AppPointConfig.ConvertToByteArrayUsingUTFEncoding(dataLogXmlnode.InnerXml)),
                            ref logrecordobj);
                        m_LogsmartData.AddSmartValue(dataLogXmlnode.Attributes["href"].Value, logrecordobj);
                    }
                }
            }
            return TStatus.Ok;
        }

        /// <summary>
        /// Reads all the Logs with specific properties from the device
        /// </summary>
        public TSmartData ReadAllLogsWithLimitedDetailsFromDevice()
        {

            // Reads in three stages: the log root to get its "instances", then every instance in
            // one batch, then six properties per readable instance with a separate reader. Results
            // go into a new TSmartData keyed by instance number, and m_LogsmartData is left alone.
            // Any failed stage leaves the result empty or partial.
            const string logUri = "/evox/trend/log/";
            AppObjectRead appObjectRead = new AppObjectRead();
            ArrayList logUriList = new ArrayList();
            TSmartData logsData = TSmartDataFactory.CreateSmartData();

            appObjectRead.ServerAddress = this.ServerAddress;
            appObjectRead.AddObject(logUri);
            if (appObjectRead.Read() == TStatus.Ok)
            {
                if (!appObjectRead.HasError(logUri))
                {                    
                    TSmartValue rootSmartValue = appObjectRead.GetObjectSmartValue(logUri);
                    TSmartValue instanceValue = rootSmartValue.GetSmartValue("instances");
                    // Clearing the queued URIs lets the same reader fetch the instance batch
                    // without fetching the root again.
                    appObjectRead.ClearAllUri();
                    foreach (string k in instanceValue.ConstituantSmartValues.Keys)
                    {
                        string uri = logUri + instanceValue.ConstituantSmartValues[k].GetValue();
                        appObjectRead.AddObject(uri);
                        logUriList.Add(uri);
                    }
                    if (logUriList.Count > 0)
                    {
                        if (appObjectRead.Read() == TStatus.Ok)
                        {
                            foreach (string eachLog in logUriList)
                            {
                                if (!appObjectRead.HasError(eachLog))
                                {
                                    TSmartValue innerLogData = new TSmartValue();
                                    AppObjectRead propReader = new AppObjectRead();
                                    propReader.ServerAddress = this.ServerAddress;
                                    // Each log gets its own reader, so a failing property read
                                    // affects only that log's entry.
                                    ArrayList innerLogProperty = GetLimitedPropUriList(ref propReader, eachLog);
                                    if (innerLogProperty.Count > 0)
                                    {
                                        if (propReader.Read() == TStatus.Ok)
                                        {
                                            foreach (string innerProp in innerLogProperty)
                                            {
                                                if (!propReader.HasError(innerProp))
                                                {
                                                    // The key is the text after the last slash, so
                                                    // "/evox/trend/log/3/bufferSize" is stored as
                                                    // "bufferSize"; properties that returned an error
                                                    // are left out.
                                                    string keyName = innerProp.Substring(innerProp.LastIndexOf('/') + 1);
                                                    TSmartValue innerpropSv = propReader.GetObjectSmartValue(innerProp);
                                                    innerLogData.AddSmartValue(keyName, innerpropSv);
                                                }
                                            }
                                        }
                                    }
                                    string logIndexId = eachLog.Substring(logUri.Length);
                                    // Each entry in "instances" ends in a slash, so the last
                                    // character is dropped before parsing. For example,
                                    // "/evox/trend/log/3/" gives "3/" and then 3. Index 0 is never
                                    // added to the result, nor a log whose point is in m_LogsList.
                                    int loginstanceid = Convert.ToInt32(logIndexId.Remove(logIndexId.Length - 1));
                                    // When "property" was not read, the point URI is null, and the
                                    // m_LogsList check then passes because this class only adds
                                    // non-empty URIs to that list.
                                    string trendedPointUri = innerLogData.Contains("property") ? Convert.ToString(innerLogData.GetSmartValue("property").GetValue()) : null;
                                    if (loginstanceid > 0 && !m_LogsList.Contains(trendedPointUri))
                                    {
                                        logsData.AddSmartValue(loginstanceid.ToString(), innerLogData);
                                    }
                                }
                            }
                        }
                    }
                }
            }            
            return logsData;
        }
        /// <summary>
        /// Queues six child URIs on the caller's reader and returns the same URIs in the same order
        /// so the caller can check each result. a_logUri must end with a slash, because the names
        /// are appended directly.
        /// </summary>
        private ArrayList GetLimitedPropUriList(ref AppObjectRead a_objReader, string a_logUri)
        {
            ArrayList property = new ArrayList();
            a_objReader.AddObject(a_logUri + "name");
            property.Add(a_logUri + "name");
            a_objReader.AddObject(a_logUri + "property");
            property.Add(a_logUri + "property");
            a_objReader.AddObject(a_logUri + "config");
            property.Add(a_logUri + "config");
            a_objReader.AddObject(a_logUri + "bufferSize");
            property.Add(a_logUri + "bufferSize");
            a_objReader.AddObject(a_logUri + "sinceNotification");
            property.Add(a_logUri + "sinceNotification");
            a_objReader.AddObject(a_logUri + "enabled");
            property.Add(a_logUri + "enabled");
            return property;
        }
        
        /// <summary>
        /// Read all the Logs from the device
        /// </summary>
        public TStatus ReadAllLogsFromDevice()
        {
            // Unlike the limited read, this clears both the store and m_LogsList before contacting
            // the device, so a failed read leaves them empty.
            const string logUri = "/evox/trend/log/";
            TStatus status = TStatus.Unknown;
            AppObjectRead appObjectRead = new AppObjectRead();
            ArrayList logUriList = new ArrayList();

            appObjectRead.ServerAddress = this.ServerAddress;
            appObjectRead.AddObject(logUri);
            m_LogsmartData.ClearContents();
            m_LogsList.Clear();
            // status keeps the result of the last read made. An error on the root object turns it
            // into Unknown, and an empty "instances" list leaves it at Ok from the first read.
            if ((status = appObjectRead.Read()) == TStatus.Ok)
            {
                if (!appObjectRead.HasError(logUri))
                {
                    TSmartValue rootSmartValue = appObjectRead.GetObjectSmartValue(logUri);
                    TSmartValue instanceValue = rootSmartValue.GetSmartValue("instances");
                    appObjectRead.ClearAllUri();
                    foreach (string k in instanceValue.ConstituantSmartValues.Keys)
                    {
                        string uri = logUri + instanceValue.ConstituantSmartValues[k].GetValue();
                        appObjectRead.AddObject(uri);
                        logUriList.Add(uri);
                    }

                    if (logUriList.Count > 0)
                    {
                        if ((status = appObjectRead.Read()) == TStatus.Ok)
                        {
                            foreach (string eachLog in logUriList)
                            {
                                if (!appObjectRead.HasError(eachLog))
                                {
                                    TSmartValue sv = appObjectRead.GetObjectSmartValue(eachLog);
                                    // Logs are keyed by the point they trend. When two logs trend
                                    // the same point, only the one met first in the instances
                                    // order is kept, and logs with an empty property are skipped.
                                    string trendedPointUri = sv.ConstituantSmartValues["property"].GetValue().ToString();
                                    if(!string.IsNullOrEmpty(trendedPointUri) && !m_LogsList.Contains(trendedPointUri))
                                    { 
                                        m_LogsmartData.AddSmartValue(trendedPointUri, sv); 
                                        m_LogsList.Add(trendedPointUri); 
                                    }
                                }
                            }
                        }
                    }
                    
                }
                else
                {
                    status = TStatus.Unknown;
                    
                }
            }
            return status;
        }
        /// <summary>
        /// Deletes the datalog from the device
        /// </summary>
        /// <param name="logUri">The log URI.</param>
        /// <returns></returns>
        public TStatus DeleteDatalog(string logUri)
        {
            // For an offline device nothing is deleted, yet Ok is returned, so callers see
            // success.
            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                return TStatus.Ok;
            }
            // perform the "delete" operation of the log
            TSmartValue inputVal = null;
            TSmartValue outputVal = null;

            AppOperation opsObj = new AppOperation();
            opsObj.ServerAddress = this.ServerAddress;
            // Invokes the log's delete operation at the URI built from logUri and "/delete", with
            // no input or output value.
            string point_uri = URI.Add(logUri, "/delete");
            return opsObj.PerformOperation(point_uri, inputVal, outputVal);
        }



        /// <summary>
        /// Retrieves the Log details from the device, also the Logstatus.
        /// </summary>
        /// <param name="a_logUri">The log URI.</param>
        /// <returns></returns>
        public TStatus RetrieveLogDetailsFromDevice(string a_logUri)
        {
            //no point in the URI , declaring the internal error
            if (string.IsNullOrEmpty(a_logUri))
            {
                return TStatus.Unknown;
            }

            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = this.ServerAddress;
            appObjectRead.AddObject(a_logUri);
            // The read status is returned even when the object itself had an error, so Ok can come
            // back with nothing stored.
            TStatus currentStatus = appObjectRead.Read();
            if (currentStatus == TStatus.Ok && !appObjectRead.HasError(a_logUri))
            {
                TSmartValue smValue = appObjectRead.GetObjectSmartValue(a_logUri);
                // The skipped prefix has no leading slash, so a_logUri must look like
                // "evox/trend/log/3", which gives 3. A leading or trailing slash would leave
                // non-digits, and Convert.ToInt32 would throw a FormatException.
                int logIndex = Convert.ToInt32(a_logUri.Substring("evox/trend/log/".Length));
                // The store is keyed by index string here: an existing entry is replaced and a new
                // one is added. m_LogsList is not updated, unlike in the private overload.
                if (m_LogsmartData.ConstituantSmartValueKeys.Contains(logIndex.ToString()))
                {
                    m_LogsmartData.SetSmartValue(logIndex.ToString(), smValue);
                }
                else
                {
                    m_LogsmartData.AddSmartValue(logIndex.ToString(), smValue);
                }
            }
            return currentStatus;
        }

        /// <summary>
        /// Same read as the public overload, but the result is stored under the given point URI and
        /// that log's trended point is recorded in m_LogsList.
        /// </summary>
        private TStatus RetrieveLogDetailsFromDevice(string log_uri, string point_uri)
        {
            //no point in the URI , declaring the internal error
            if (string.IsNullOrEmpty(log_uri))
            {
                return TStatus.Unknown;
            }
            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = this.ServerAddress;
            appObjectRead.AddObject(log_uri);
            TStatus currentStatus = appObjectRead.Read();
            if (currentStatus == TStatus.Ok && !appObjectRead.HasError(log_uri))
            {
                TSmartValue smValue = appObjectRead.GetObjectSmartValue(log_uri);
                if (m_LogsmartData.ConstituantSmartValueKeys.Contains(point_uri))
                {
                    m_LogsmartData.SetSmartValue(point_uri, smValue);
                }
                else
                {
                    m_LogsmartData.AddSmartValue(point_uri, smValue);
                }
                // The point URI is taken from the device's answer, so it is recorded even when it
                // differs from point_uri.
                string trendedPointUri = smValue.ConstituantSmartValues["property"].GetValue().ToString();
                if (!string.IsNullOrEmpty(trendedPointUri) && !m_LogsList.Contains(trendedPointUri))
                {
                    m_LogsList.Add(trendedPointUri);
                }
            }
            return currentStatus;
        }

        /// <summary>
        /// Writes particular log instance item to the device
        /// </summary>
        /// <param name="logList">The log index list.</param>
        /// <returns></returns>
        public TStatus WriteLogs(ArrayList logList)
        {
            bool isAnyObjectAdded = false;
            TStatus status = TStatus.Ok;

            AppObjectWrite appObjectWrite = new AppObjectWrite();
            appObjectWrite.ServerAddress = this.ServerAddress;
            // An empty list gives Unknown. A negative index also gives Unknown as soon as it is
            // reached, before anything is written, even if earlier indexes were already queued.
            if (logList.Count < 1)
                return TStatus.Unknown;

            // Every element must be a boxed int, because the foreach casts each one.
            foreach (int logIndex in logList)
            {
                if (logIndex < 0)
                    return TStatus.Unknown;

                TSmartValue logData = m_LogsmartData.GetSmartValue(logIndex);
                // Read-only status fields are stripped so that the write carries only configurable
                // fields.
                RemoveNonWritablePropertiesFromSmartValue(ref logData);
                string point_uri = String.Format("/evox/trend/log/{0}", logIndex);
                // The target URI has no trailing slash, for example "/evox/trend/log/3". All
                // queued logs are then sent in a single Write.
                appObjectWrite.AddObject(point_uri, logData);
                isAnyObjectAdded = true;
            }

            if (isAnyObjectAdded == true)
            {
                status = appObjectWrite.Write();
            }

            return status;
        }

        /// <summary>
        /// Writes all the Logs to the Device
        /// </summary>
        public List<int> WriteAllLogsToDevice()
        {
            // Same work without progress reporting; SetProgress ignores a null worker.
            return WriteAllLogsToDevice(null, null);
        }

        /// <summary>
        /// Writes all the Logs to the Device
        /// </summary>
        public List<int> WriteAllLogsToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // Progress reports 0 with a message, then 25, then 50/totalCount per log, then 75,
            // then 100 or -1. With 4 logs the integer step is 12, giving 37, 49, 61 and 73. With
            // more than 50 logs the step is 0. An empty store skips the loop, so there is no
            // division by zero.
            SetProgress(a_BgWorker, 0, "Sending datalogs to the device...");

            bool isAnyObjectAdded = false;
            TStatus status = TStatus.Ok;

            AppObjectWrite appObjectWrite = new AppObjectWrite();
            appObjectWrite.ServerAddress = this.ServerAddress;

            int progress = 25;
            SetProgress(a_BgWorker, progress);

            int totalCount = m_LogsmartData.ConstituantSmartValueKeys.Count;
            List<int> newlyCreatedLogIds = new List<int>();
            foreach (string point_uri in m_LogsmartData.ConstituantSmartValueKeys)
            {
                // Each stored log gets a fresh instance from the make operation before any data is
                // written. If one make fails, null is returned, and the instances already made
                // stay on the device without data.
                string log_uri = CreateLogInstanceInDevice();
                if (string.IsNullOrEmpty(log_uri))
                {
                    return null;
                }
                TSmartValue logData = m_LogsmartData.GetSmartValue(point_uri);
                RemoveNonWritablePropertiesFromSmartValue(ref logData);
                appObjectWrite.AddObject(log_uri, logData);
                // The new id is what remains after removing the prefix, so "/evox/trend/log/7"
                // gives 7. The URI returned by CreateLogInstanceInDevice must therefore end in
                // digits only.
                newlyCreatedLogIds.Add(Convert.ToInt32(log_uri.Replace("/evox/trend/log/", "")));
                isAnyObjectAdded = true;

                SetProgress(a_BgWorker, progress += (50 / totalCount));
            }

            SetProgress(a_BgWorker, 75);

            if (isAnyObjectAdded == true)
            {
                status = appObjectWrite.Write();
            }

            SetProgress(a_BgWorker, status.Equals(TStatus.Ok) ? 100 : -1);

            // The new ids are returned only if the single batched write succeeds; otherwise null
            // is returned, even though the instances were created.
            if (status == TStatus.Ok)
            {
                return newlyCreatedLogIds;
            }
            else
            {
                return null;
            }
        }

        #region Log DataType

        /// <summary>
        /// Checks for the existense of log for the given point uri
        /// </summary>
        /// <param name="point_uri">The point URI.</param>
        /// <returns></returns>
        public string CheckLogExists(string point_uri)
        {
            // Three outcomes: an empty string when offline, null when the find fails or finds
            // nothing, otherwise the first log found, prefixed with "/evox".
            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                return string.Empty;
            }
            TSmartValue outVal = null;
            AppOperation opsObj = new AppOperation();
            opsObj.ServerAddress = ServerAddress;
            TSmartValue inVal = TSmartValueFactory.CreateSmartValue("obix:uri");
            inVal.SetValue(point_uri);
            // outVal is passed as null, and the result is read from OutputValue afterwards. The
            // status check comes first, so a failed operation never touches outVal.
            TStatus status = opsObj.PerformOperation("/evox/trend/log/find", inVal, outVal);
            outVal = opsObj.OutputValue;
            if (status == TStatus.Ok && outVal.ConstituantSmartValues.Count > 0)
            {
                return "/evox" + outVal.ConstituantSmartValues["0"].GetValue().ToString();
            }
            return null;
        }

        #endregion

        public string CreateLogInstanceInDevice()
        {
            // perform "/evox/trend/log/make" operations
            TSmartValue outputVal;

            AppOperation opsObj = new AppOperation();
            opsObj.ServerAddress = this.ServerAddress;
            // The make operation returns a path that lacks the "/evox" prefix, which is added
            // before returning. Null on failure signals WriteAllLogsToDevice to stop.
            TStatus status = opsObj.PerformOperation("/evox/trend/log/make");
            outputVal = opsObj.OutputValue;

            if (status == TStatus.Ok)
            {
                return "/evox" + outputVal.GetValue().ToString();
            }
            return null;
        }




        #region Utility Methods

        /// <summary>
        /// This is safe & avoid's unnecessary null reference checks.
        /// </summary>
        /// <param name="a_BgWorker">The BG worker.</param>
        /// <param name="a_ProgressPercentage">The progress percentage.</param>
        private static void SetProgress(BackgroundWorker a_BgWorker, int a_ProgressPercentage)
        {
            // Only values above 100 are capped; negative values such as the -1 failure report pass
            // through unchanged.
            if (a_BgWorker == null || !a_BgWorker.WorkerReportsProgress)
            {
                return;
            }
            if (a_ProgressPercentage > 100)
            {
                a_ProgressPercentage = 100;
            }
            a_BgWorker.ReportProgress(a_ProgressPercentage);
        }

        /// <summary>
        /// This is safe & avoid's unnecessary null reference checks.
        /// </summary>
        /// <param name="a_BgWorker">The BG worker.</param>
        /// <param name="a_ProgressPercentage">The progress percentage.</param>
        /// <param name="a_Message">The progress message.</param>
        private static void SetProgress(BackgroundWorker a_BgWorker, int a_ProgressPercentage, string a_Message)
        {
            if (a_BgWorker == null || !a_BgWorker.WorkerReportsProgress)
            {
                return;
            }
            if (a_ProgressPercentage > 100)
            {
                a_ProgressPercentage = 100;
            }
            // The message travels as the ReportProgress user state for the ProgressChanged
            // handler.
            a_BgWorker.ReportProgress(a_ProgressPercentage, a_Message);
        }
        #endregion

        /// <summary>
        /// Checks the presence of data logs for a particular measure log point.
        /// </summary>
        /// <param name="a_pointUri">The point URI.</param>
        /// <returns>Returns the dictionary of loguri and lognames associated with it.</returns>
        public Dictionary<int, string> GetDataLogInfo(string a_pointUri)
        {
            // Returns null when offline or when no log is found. Otherwise each log from the find
            // is read by itself, and logs whose read fails are left out of the map of index to
            // name.
            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                return null;
            }
            TSmartValue outVal = null;
            AppOperation opsObj = new AppOperation();
            opsObj.ServerAddress = ServerAddress;
            TSmartValue inVal = TSmartValueFactory.CreateSmartValue("obix:uri");
            inVal.SetValue(a_pointUri);
            TStatus status = opsObj.PerformOperation("/evox/trend/log/find", inVal, outVal);
            outVal = opsObj.OutputValue;
            if (status == TStatus.Ok && outVal.ConstituantSmartValues.Count > 0)
            {
                Dictionary<int, string> logInfo = new Dictionary<int, string>();
                foreach (TSmartValue eachlogUri in outVal.ConstituantSmartValues.Values)
                {
                    string log_uri = "/evox" + eachlogUri.GetValue().ToString();
                    AppObjectRead obj = new AppObjectRead();
                    obj.ServerAddress = ServerAddress;
                    obj.AddObject(log_uri);
                    if (obj.Read() == TStatus.Ok && !obj.HasError(log_uri))
                    {
                        TSmartValue smValue = obj.GetObjectSmartValue(log_uri);
                        // The index follows "/evox/trend/log/", so the found URI must end in
                        // digits with no trailing slash. A repeated index would make
                        // Dictionary.Add throw.
                        int logIndex = Convert.ToInt32(log_uri.Substring("/evox/trend/log/".Length));
                        logInfo.Add(logIndex, (string)smValue.ConstituantSmartValues["name"].GetValue());
                    }
                }
                return logInfo;
            }
            return null;
        }

        public ArrayList GetDataLogInstanceList()
        {
            // Returns instance numbers as boxed ints, or an empty list when the root read fails.
            const string logUri = "/evox/trend/log/";

            AppObjectRead objectReader = new AppObjectRead();
            ArrayList listInstance = new ArrayList();
            objectReader.ServerAddress = this.ServerAddress;
            objectReader.AddObject(logUri);
            if (objectReader.Read() == TStatus.Ok)
            {
                if (!objectReader.HasError(logUri))
                {
                    TSmartValue rootSmartValue = objectReader.GetObjectSmartValue(logUri);
                    TSmartValue instanceValue = rootSmartValue.GetSmartValue("instances");
                    objectReader.ClearAllUri();
                    foreach (string k in instanceValue.ConstituantSmartValues.Keys)
                    {
                        string uri = instanceValue.ConstituantSmartValues[k].GetValue().ToString();
                        listInstance.Add(Convert.ToInt32(uri.Substring(0,uri.LastIndexOf('/'))));//Eg: "0/" is replaced to "0" 
                    }
                }
            }
            return listInstance;
        }
        /// <summary>
        /// Removes the non writable properties from smart value.
        /// </summary>
        /// <param name="a_tSmartVal">The a_t smart val.</param>
        private void RemoveNonWritablePropertiesFromSmartValue(ref TSmartValue a_tSmartVal)
        {
            // Removes ten read-only status fields from the object passed in, changing it in place
            // before it is queued for a write.
            a_tSmartVal.ConstituantSmartValues.Remove("recordCount");
            a_tSmartVal.ConstituantSmartValues.Remove("totalCount");
            a_tSmartVal.ConstituantSmartValues.Remove("sinceNotification");
            a_tSmartVal.ConstituantSmartValues.Remove("lastNotification");
            a_tSmartVal.ConstituantSmartValues.Remove("eventState");
            a_tSmartVal.ConstituantSmartValues.Remove("data");
            a_tSmartVal.ConstituantSmartValues.Remove("eventTimeDelay");
            a_tSmartVal.ConstituantSmartValues.Remove("ackedTransitions");
            a_tSmartVal.ConstituantSmartValues.Remove("eventTimeStamps");
            a_tSmartVal.ConstituantSmartValues.Remove("dimensionality");
        }

        /// <summary>
        /// Returns the dictionary of loguri and lognames associated with it, for specified log indexes.
        /// </summary>
        /// <param name="a_logIndexList">The log index list.</param>
        /// <returns>Returns the dictionary of loguri and lognames associated with it.</returns>
        public Dictionary<int, string> GetDataLogInfo(List<int> a_logIndexList)
        {
            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                return null;
            }

            // Reads the "name" child of every given index in one batched read, then rebuilds the
            // same URIs to look up each result. An empty map is returned on read failure, and a
            // repeated index makes Dictionary.Add throw.
            Dictionary<int, string> logInfoContainer = new Dictionary<int, string>();
            AppObjectRead objectReader = new AppObjectRead();
            objectReader.ServerAddress = ServerAddress;

            //Forming uri to read the log name for each log info object properties.
            foreach (int eachLogIndex in a_logIndexList)
            {                
                string log_uri = URI.Add(string.Format("/evox/trend/log/{0}", eachLogIndex), "name");
                objectReader.AddObject(log_uri);
            }

            if (objectReader.Read() == TStatus.Ok)
            {
                foreach (int eachLogIndex in a_logIndexList)
                {
                    string log_uri = URI.Add(string.Format("/evox/trend/log/{0}", eachLogIndex), "name");
                    TSmartValue smValue = objectReader.GetObjectSmartValue(log_uri);
                    logInfoContainer.Add(eachLogIndex, (string)smValue.GetValue());
                }
            }
            return logInfoContainer;
        }

        /// <summary>
        /// Read the top most node value of the log instances from the device
        /// </summary>
        public TSmartValue GetMemoryStatusofTrend()
        {
            // Returns the whole trend status object, or null if the read or the object failed.
            const string logstatus = "/evox/trend/status/";
            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = this.ServerAddress;
            appObjectRead.AddObject(logstatus);
            if (appObjectRead.Read() == TStatus.Ok)
            {
                if (!appObjectRead.HasError(logstatus))
                {
                    TSmartValue rootSmartValue = appObjectRead.GetObjectSmartValue(logstatus);
                    appObjectRead.ClearAllUri();
                    return rootSmartValue;
                }
            }
            return null;
        }
        /// <summary>
        /// Read the buffersize of the particular log instance from the device
        /// </summary>
        public int GetBufferSizeOfDataLog(int a_index)
        {
            const string logstatus = "/evox/trend/log/";
            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead.ServerAddress = this.ServerAddress;
            // For index 4 this reads "/evox/trend/log/4/bufferSize". A failure returns 0, which
            // cannot be told apart from a real size of 0.
            string bufferSizelogstatus = logstatus + a_index.ToString() + "/bufferSize";
            appObjectRead.AddObject(bufferSizelogstatus);
            if (appObjectRead.Read() == TStatus.Ok)
            {
                if (!appObjectRead.HasError(bufferSizelogstatus))
                {
                    TSmartValue supportedLogsValue = appObjectRead.GetObjectSmartValue(bufferSizelogstatus);
                appObjectRead.ClearAllUri();
                return Convert.ToInt32(supportedLogsValue.GetValue().ToString());
                }
            }
            return 0;
        }
    }
}
