/*
 * Reads a point device's trend logs from the /evox/trend/log/ container and exports one log to
 * CSV. GetTrendingPointsList makes two batched reads, first the log instances and then each
 * instance's name and property, and resolves a display name for each trended point.
 * RetrieveSelectedDataLog writes three header lines and then the timestamp,value rows that
 * GetLogData fetches through repeated obix history queries. Progress goes to an optional
 * BackgroundWorker through SetProgress, which caps it at 100.
 */
using OPSupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Functions.Utilities;
using OPSupport.App;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    internal class TPointDeviceTrends : IDeviceTrends
    {

        #region Fields
        private readonly TTUFramework.TDevice m_ParentDevice;
        public OPSupport.IDevice ParentDevice
        {
            get { return this.m_ParentDevice; }
        }
        #endregion


        #region Properties

        /// <summary>
        /// Builds &lt;DATALOG_FOLDER&gt;\&lt;device type&gt;\ with a trailing backslash and creates
        /// the folder if missing, so reading this property can touch the file system.
        /// </summary>
        public string DataLogDefaultPath
        {
            get
            {
                string dataLogFolderPath = String.Format("{0}\\{1}\\", TSessionDataLoggerUtility.DATALOG_FOLDER, this.m_ParentDevice.DeviceType);

                if (!Utilities_Files.folderExists(dataLogFolderPath))
                {
                    Utilities_Files.createFolder(dataLogFolderPath);
                }

                return dataLogFolderPath;
            }
        }


        #endregion

        #region Constructors

        public TPointDeviceTrends(TTUFramework.TDevice a_ParentDevice)
        {
            // The parent device is required because every read in this class uses its connection
            // address.
            if (a_ParentDevice == null)
            {
                throw new System.ArgumentNullException("a_ParentDevice");
            }

            this.m_ParentDevice = a_ParentDevice;
        }
        #endregion

        #region Methods - Public

        /// <summary>
        /// Returns one TrendLogPoint per log instance. An empty list means the container read
        /// failed, reported no instances, or the second read failed.
        /// </summary>
        public IList<TrendLogPoint> GetTrendingPointsList()
        {
            List<TrendLogPoint> returnValue = new List<TrendLogPoint>();

            var aApp = new AppObjectRead();
            aApp.ServerAddress = this.ParentDevice.ConnectionInfo.Address;
            aApp.AddObject("/evox/trend/log/");

            var status = aApp.Read(null, null);

            // Check Status
            if (status != TOPBase.TStatus.basSUCCESS || aApp.HasError("/evox/trend/log/"))
            {
                // Error While reading History Container
                return returnValue;
            }

            TSmartValue TSV_Log = aApp.GetObjectSmartValue("/evox/trend/log/");

            if (TSV_Log != null)
            {
                if (TSV_Log is TSmartError
                    || TSV_Log.Error != null
                    || !TSV_Log.Contains("instances")
                    || TSV_Log.ConstituantSmartValues["instances"].Count <= 0)
                {
                    return returnValue;
                }

                // The first read's URI is dropped so the second read fetches only the name and
                // property paths.
                aApp.ClearAllUri();

                var instanceList = TSV_Log.ConstituantSmartValues["instances"];

                foreach (TSmartValue instance in instanceList.ConstituantSmartValues.Values)
                {
                    // Href is appended directly, so an Href of "3/" gives
                    // "/evox/trend/log/3/name/".
                    string namePath = string.Format("{0}{1}{2}/", "/evox/trend/log/", instance.InstanceMetadata.Href, "name");
                    string propertyPath = string.Format("{0}{1}{2}/", "/evox/trend/log/", instance.InstanceMetadata.Href, "property");

                    aApp.AddObject(namePath);
                    aApp.AddObject(propertyPath);
                }

                status = aApp.Read(null, null);
                if (status != TOPBase.TStatus.basSUCCESS)
                {
                    return returnValue;
                }

                // The same paths are rebuilt to look up results. A record is added even when its
                // name or property read failed, with those fields left unset.
                foreach (TSmartValue instance in instanceList.ConstituantSmartValues.Values)
                {
                    string namePath = string.Format("{0}{1}{2}/", "/evox/trend/log/", instance.InstanceMetadata.Href, "name");
                    string propertyPath = string.Format("{0}{1}{2}/", "/evox/trend/log/", instance.InstanceMetadata.Href, "property");

                    var record = new TrendLogPoint();

                    // Get Log Name
                    TSmartValue TSV_tmp = aApp.GetObjectSmartValue(namePath);

                    if (TSV_tmp != null && !(TSV_tmp is TSmartError) && TSV_tmp.Error == null)
                    {
                        // LogUri is set only when the name is readable, and
                        // RetrieveSelectedDataLog appends "data/" to it.
                        record.LogUri = "/evox/trend/log/" + instance.InstanceMetadata.Href;
                        record.LogName = TSV_tmp.GetValue().ToString();
                    }

                    // Get Property'
                    TSmartValue TSV_Property = aApp.GetObjectSmartValue(propertyPath);

                    if (TSV_Property != null && !(TSV_Property is TSmartError) && TSV_Property.Error == null)
                    {
                        string deviceTrendUri = TSV_Property.GetValue().ToString();
                        //Trim for ending in '/'
                        deviceTrendUri = deviceTrendUri.TrimEnd('/');

                        // For a property value of "/point/ai/5/value/", the trimmed text gives
                        // propertyName "value" and pointUri "/point/ai/5/", which is then read
                        // under the "/evox" prefix.
                        string propertyName = deviceTrendUri.Substring(deviceTrendUri.LastIndexOf('/') + 1);
                        string pointUri = deviceTrendUri.Substring(0, deviceTrendUri.LastIndexOf('/') + 1);//include '/'
                        string pointPath;
                        string pointDisplayName = string.Empty;

                        // Equipment points on a TSCDevice are named by reading the equipment
                        // object and looking up its "key" in EquipmentPtsDisplayNames. An unknown
                        // key or a failed read leaves the name empty.
                        if (pointUri.Contains("equipment") && this.ParentDevice is TSCDevice)
                        {
                            pointPath = string.Format("/evox{0}", pointUri);
                            var TSV_EquipmentKey = TControllerInfo.ReadController(this.ParentDevice.ConnectionInfo.Address, pointPath);
                            if (TSV_EquipmentKey != null && !(TSV_EquipmentKey is TSmartError) && TSV_EquipmentKey.Error == null)
                            {
                                if (TSV_EquipmentKey.Contains("key"))
                                {
                                    string keyEquipmentPoint = TSV_EquipmentKey.ConstituantSmartValues["key"].GetValue().ToString();

                                    if (((TSCDevice)this.ParentDevice).EquipmentPtsDisplayNames.ContainsKey(keyEquipmentPoint))
                                    {
                                        pointDisplayName = ((TSCDevice)this.ParentDevice).EquipmentPtsDisplayNames[keyEquipmentPoint];
                                    }
                                }
                            }
                        }
                        else // for all others
                        {
                            // Other points are named by reading the point's "name" child, e.g.
                            // "/evox/point/ai/5/name/".
                            pointPath = string.Format("/evox{0}{1}/", pointUri, "name");

                            var TSV_TrendPointName = TControllerInfo.ReadController(this.ParentDevice.ConnectionInfo.Address, pointPath);
                            if (TSV_TrendPointName != null && !(TSV_TrendPointName is TSmartError) && TSV_TrendPointName.Error == null)
                            {
                                pointDisplayName = TSV_TrendPointName.GetValue().ToString();
                            }
                        }

                        record.PointName = pointDisplayName;
                        record.PointUri = pointUri;
                        record.Property = propertyName;
                    }

                    returnValue.Add(record);
                }
            }//End TSV_Log

            return returnValue;
        }
        /// <summary>
        /// Writes the selected log to a_fileName: three header lines pair the device type with the
        /// point name, URI and property, then the data rows follow. Returns true when the whole
        /// sequence finishes without an exception, even if no data rows were written. Returns
        /// false, after reporting progress -1, when any exception occurs.
        /// </summary>
        public bool RetrieveSelectedDataLog(TrendLogPoint trendLogPoint, string a_fileName, BackgroundWorker a_bgWorker)
        {
            var toReturn = false;
            var strLogs = trendLogPoint.LogUri + "data/";

            System.Text.StringBuilder sBExport = new System.Text.StringBuilder();

            try
            {
                sBExport.Append(this.ParentDevice.DeviceType + "," + trendLogPoint.PointName + System.Environment.NewLine);
                sBExport.Append(this.ParentDevice.DeviceType + "," + trendLogPoint.PointUri + System.Environment.NewLine);
                sBExport.Append(this.ParentDevice.DeviceType + "," + trendLogPoint.Property + System.Environment.NewLine);

                // Reading LogUri + "data/" fetches the log's summary object with its record count
                // and time range.
                var TSV_TrendData = TControllerInfo.ReadController(this.ParentDevice.ConnectionInfo.Address, strLogs);

                SetProgress(a_bgWorker, 10);

                // Data is queried only when the summary has count, start and end and count is
                // above 0; otherwise only the header is written.
                if (TSV_TrendData != null
                    && !(TSV_TrendData is TSmartError)
                    && TSV_TrendData.Error == null
                    && TSV_TrendData.Contains("count")
                    && TSV_TrendData.Contains("start")
                    && TSV_TrendData.Contains("end")
                    )
                {
                    // The count must be a boxed int; any other type throws InvalidCastException,
                    // which the catch below turns into a false result.
                    var intCount = (int)TSV_TrendData.ConstituantSmartValues["count"].GetValue();

                    if (intCount > 0)
                    {
                        SetProgress(a_bgWorker, 20);

                        var startTimestamp = (DateTime)TSV_TrendData.ConstituantSmartValues["start"].GetValue();
                        var endTimestamp = (DateTime)TSV_TrendData.ConstituantSmartValues["end"].GetValue();
                        var strPointData = GetLogData(trendLogPoint.LogUri, intCount, startTimestamp, endTimestamp, a_bgWorker, 0);

                        //strPointData could be empty string, so no more loop required, just remove the progress expectations.

                        sBExport.Append(strPointData);
                    }
                }

                // A file already at that path is deleted first so the export replaces it.
                if (Utilities_Files.fileExists(a_fileName))
                {
                    Utilities_Files.deleteFile(a_fileName, false);
                }

                Utilities_Files.appendTextToFile(a_fileName, sBExport.ToString());

                // Now we are done.
                SetProgress(a_bgWorker, 100);

                // Whatever logic lays here, toReturn must be set to true always.
                toReturn = true;
            }
            catch (Exception)
            {
                // Tell the progress bar we failed.
                SetProgress(a_bgWorker, -1);

                // Send the fail stamp
                toReturn = false;
            }

            return toReturn;
        }

        public bool RetrieveAllDataLogs(string a_filename, BackgroundWorker a_bgWorker, DoWorkEventArgs a_doArgs)
        {
            // Always throws, since this class offers no export of all logs at once.
            throw new NotSupportedException("This routine is implemented for UC800 only");
        }


        #endregion

        #region Methods - Private

        /// <summary>
        /// Fetches one page of up to a_count records from LogUri + "data/query/" between the two
        /// times, then recurses for the next page. a_count must be above 0 for the progress step. A
        /// failed query, error output or missing data gives an empty string for that page and stops
        /// further pages.
        /// </summary>
        private string GetLogData(string a_pointUri, int a_count, 
            DateTime a_DataLogStartTime, DateTime a_DataLogEndTime,
            BackgroundWorker bgWorker, int progressCount)
        {
            string returnValue = string.Empty;
            
            var SV_HistoryFilter = TSmartValueFactory.CreateSmartValue("obix:HistoryFilter");
            SV_HistoryFilter.ConstituantSmartValues["limit"].SetValue(a_count);
            SV_HistoryFilter.ConstituantSmartValues["start"].SetValue(a_DataLogStartTime);
            SV_HistoryFilter.ConstituantSmartValues["end"].SetValue(a_DataLogEndTime);

            var SV_QueryOut = TSmartValueFactory.CreateSmartValue("obix:HistoryQueryOut");

            var aApp = new AppOperation();
            aApp.ServerAddress = this.ParentDevice.ConnectionInfo.Address;
            aApp.InputValue = SV_HistoryFilter;
            aApp.OutputValue = SV_QueryOut;
            aApp.RelativeLocation = a_pointUri + "data/query/";

            var status = aApp.PerformOperation(null, null);

            if (status != TOPBase.TStatus.basSUCCESS || aApp.HasOutputError())
            {
                return returnValue;
            }

            SV_QueryOut = aApp.OutputValue;

            if (SV_QueryOut == null || SV_QueryOut is TSmartError || SV_QueryOut.Error != null)
            {
                return returnValue;
            }

            if (!SV_QueryOut.Contains("data"))
            {
                // There is no data in the datalog.
                return string.Empty;
            }

            System.Text.StringBuilder sBExport = new System.Text.StringBuilder();
            var dataSmartValue = SV_QueryOut.ConstituantSmartValues["data"];

            int progressValue = progressCount;
            // Each record moves progress from 20 toward 100 by 80 / a_count. With a_count 200 each
            // record adds 0.4, so after 100 records progress is 20 + 40 = 60.
            double progressChunkSize = 80D / (Convert.ToDouble(a_count, CultureInfo.InvariantCulture));
            
            System.DateTime lastTimestampValue = new DateTime();
            string timestamp;
            object timestampRaw;
            object value;

            foreach (TSmartValue data in dataSmartValue.ConstituantSmartValues.Values)
            {
                timestamp = string.Empty;
                timestampRaw = null;
                value = null;

                if (data.Contains("timestamp"))
                {
                    timestampRaw = data.ConstituantSmartValues["timestamp"].GetValue();
                    timestamp = timestampRaw.ToString(); 
                }
                
                if (data.Contains("value"))
                {
                    value = data.ConstituantSmartValues["value"].GetValue(); 
                }

                // A record lacking a timestamp or value is not written but still advances
                // progress.
                if (!string.IsNullOrEmpty(timestamp) && value != null)
                {
                    sBExport.Append(timestamp + "," + value + System.Environment.NewLine);
                }
                
                progressValue++;
                var progressCounter = 20 + (int)(progressChunkSize * progressValue);
                SetProgress(bgWorker, progressCounter);

                // Read the last datalog entry if valid.
                if (!string.IsNullOrEmpty(timestamp))
                {
                    // Uses the DateTime value directly, or parses the timestamp string with the
                    // current culture. If no record has a timestamp, this stays at
                    // DateTime.MinValue and no further page is queried.
                    lastTimestampValue = timestampRaw is DateTime ? (DateTime)timestampRaw : System.DateTime.Parse(timestamp);
                }
                
            }//end foreach

            // Continue from just after the last entry read until the datalog ends
            if (lastTimestampValue != DateTime.MinValue && lastTimestampValue < a_DataLogEndTime)
            {
                // progressValue is passed on so later pages keep counting from where this page
                // stopped, and SetProgress caps the result at 100 when pages return more records
                // than a_count. Each further page adds one level of recursion.
                string childTrendData = GetLogData(a_pointUri, a_count, lastTimestampValue.AddMilliseconds(1), a_DataLogEndTime, bgWorker, progressValue);

                sBExport.Append(childTrendData);
            }

            returnValue = sBExport.ToString();

            return returnValue;
        }


        

        /// <summary>
        /// Reports only when a worker is given, it reports progress, and no cancellation is
        /// pending. Values above 100 are capped, and lower ones such as -1 pass through unchanged.
        /// </summary>
        private static void SetProgress(BackgroundWorker a_BackgroundWorker, int a_ProgressPercent)
        {
            if (a_BackgroundWorker != null
                && a_BackgroundWorker.WorkerReportsProgress
                && !a_BackgroundWorker.CancellationPending)
            {
                if (a_ProgressPercent > 100)
                {
                    a_ProgressPercent = 100;
                }
                
                a_BackgroundWorker.ReportProgress(a_ProgressPercent);
            }

            return;
        }


        #endregion
    }
}
