using OPSupport;
using OPSupport.App;
using System.Collections;
using System.Collections.Generic;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// This class encapsulates the behavior of CustomReports
    /// </summary>
    internal class TCustomReports : ICustomReports
    {
        public bool IsEditMode = false;

        public TCustomReport m_TCustomReport;

        /// <summary>
        /// Reference of custom report in AppCore layer
        /// </summary>
        private AppCustomReport m_AppReports;

        /// <summary>
        /// List of ICustomReport objects
        /// </summary>
        public List<ICustomReport> m_customReports = new List<ICustomReport>();

        /// <summary>
        /// Uri for headerpoint report
        /// </summary>
        private string m_headerPointDataUri = "/uidata/customReport-persistentDataReport.xml";

        /// <summary>
        /// Points to the TPointDevice object upon which this object operates
        /// </summary>
        private TPointDevice m_device;
        private IPointBaseLight m_headerPointData;
        private bool m_isHeaderPointModified;

        private const string UI_DATA_COUNTER_URI = "/evox/config/displays/tags/uiData";
        private int m_uiDataCounter = 0;

        /// <summary>
        /// Constructor that sets device reference
        /// </summary>
        /// <param name="a_device"></param>
        public TCustomReports(TPointDevice a_device)
        {
            m_device = a_device;
        }

        /// <summary>
        /// List of ICustomReport objects
        /// </summary>
        public List<ICustomReport> CustomReports
        {
            get
            {
                return m_customReports;
            }
        }

        /// <summary>
        /// Method to get a AppCustomReport object from TPointDevice.
        /// </summary>
        public AppCustomReport AppCustomReport
        {
            get
            {
                if (m_AppReports == null)
                {
                    m_AppReports = new AppCustomReport(m_device);
                }
                return m_AppReports;
            }
        }

        /// <summary>
        /// PointBaseLight object representing header point data
        /// </summary>
        public IPointBaseLight HeaderPointData
        {
            get { return m_headerPointData; }
            // Setting the header point, even to the same value, marks it to be written on the next
            // save to the device.
            set { m_headerPointData = value; m_isHeaderPointModified = true; }
        }

        /// <summary>
        /// Method to return fix number of custom reports supported in TPointDevice
        /// </summary>
        private List<string> GetCustomReportsList()
        {
            return new List<string>()
            {
                "/uidata/customReport-customReport1.xml",
                "/uidata/customReport-customReport2.xml",
                "/uidata/customReport-customReport3.xml"
            };
        }

        /// <summary>
        /// Method to load three custom report names and header point data from tpointdevice.
        /// </summary>
        public void LoadCustomReports()
        {
            if (m_device.ConnectionInfo.ConnectionType == ConnectionType.File)
            {
                LoadHeaderPointDataFromFile();
                LoadCustomReportsFromFile();
            }
            else
            {
                LoadHeaderPointDataFromDevice();
                LoadCustomReportsFromDevice();
            }
        }

        /// <summary>
        /// Method to load header point data from file.
        /// </summary>
        private void LoadHeaderPointDataFromFile()
        {
            AppCustomReport.LoadHeaderPointDataFromFile(m_device.ConnectionInfo.FileName);
            RetrieveHeaderPointData();
        }

        /// <summary>
        /// Method to get CustomReport object using its uri
        /// </summary>
        /// <param name="a_reportUri"></param>
        public ICustomReport GetCustomReportUsingUri(string a_reportUri)
        {
            foreach (ICustomReport report in CustomReports)
            {
                if (report.ReportUri == a_reportUri)
                {
                    return report;
                }
            }
            return null;
        }

        /// <summary>
        /// Method to get a uri for the index
        /// </summary>
        /// <param name="index"></param>
        private string GetCustomReporUriUsingIndex(int index)
        {
            // index is 1-based, from 1 to 3; any other value throws.
            return GetCustomReportsList()[index - 1];
        }

        /// <summary>
        /// Method to create custom report using fix uri and index
        /// </summary>
        /// <param name="index"></param>
        public ICustomReport CreateCustomReportUsingIndex(int index)
        {
            ICustomReport customReport = new TCustomReport(AppCustomReport);
            customReport.ReportUri = GetCustomReporUriUsingIndex(index);

            // Contains compares by reference, and customReport was just created, so the new report
            // is always added, even if another report already uses the same URI.
            if (!CustomReports.Contains(customReport))
            {
                CustomReports.Add(customReport);
            }
            return customReport;
        }

        /// <summary>
        /// Method to load custom report data from device.
        /// </summary>
        private void LoadCustomReportsFromDevice()
        {
            List<string> dataUri = GetCustomReportsList();
            AppCustomReport.ReadCustomReportXmlFromDevice(dataUri);

            // Reports that are already in CustomReports are refreshed in place, so existing
            // references to them stay valid.
            foreach (string reportUri in AppCustomReport.CustomReportData.ConstituantSmartValueKeys)
            {
                ICustomReport report = GetCustomReportUsingUri(reportUri);
                if (report == null)
                {
                    report = new TCustomReport(AppCustomReport);
                }
                report.RetrieveCustomReportData(reportUri);
                if (!CustomReports.Contains(report))
                {
                    CustomReports.Add(report);
                }
            }
        }

        /// <summary>
        /// Method to load header point data from device.
        /// </summary>
        private void LoadHeaderPointDataFromDevice()
        {
            var returnCode = AppCustomReport.ReadHeaderPointDataFromDevice(m_headerPointDataUri);
            // The header point is only refreshed after a successful read; on failure the earlier
            // value is kept.
            if (returnCode == TStatus.OK)
            {
                RetrieveHeaderPointData();
            }
        }

        /// <summary>
        /// Method to load custom report data from file.
        /// </summary>
        private void LoadCustomReportsFromFile()
        {
            AppCustomReport.LoadCustomReportsFromFile(m_device.ConnectionInfo.FileName);

            foreach (string reportUri in AppCustomReport.CustomReportData.ConstituantSmartValueKeys)
            {
                ICustomReport report = GetCustomReportUsingUri(reportUri);
                if (report == null)
                {
                    report = new TCustomReport(AppCustomReport);
                }
                report.RetrieveCustomReportData(reportUri);
                if (!CustomReports.Contains(report))
                {
                    CustomReports.Add(report);
                }
            }
        }

        /// <summary>
        /// Method to retrieve points for custom report.
        /// </summary>
        public void RetrieveHeaderPointData()
        {
            List<string> uriCollection = new List<string>();

            TSmartValue reportData = AppCustomReport.HeaderPointData;

            if (reportData != null)
            {
                foreach (TSmartValue eachUriSV in reportData.ConstituantSmartValues["dataItems"].ConstituantSmartValues.Values)
                {
                    uriCollection.Add(eachUriSV.GetValue().ToString());
                }
            }

            // The point data is fetched first and then loaded from the same URI list. If the fetch
            // fails, m_headerPointData is left unchanged.
            var rc = m_device.AppConfig.GetLimitedDataForUriCollection(new ArrayList(uriCollection));
            if (rc == TStatus.OK)
            {
                List<IPointBaseLight> pointData = m_device.PointsLight.LoadCustomReportPoints(uriCollection);
                if (pointData.Count == 0)
                {
                    m_headerPointData = null;
                }
                else if (pointData.Count > 1)
                {
                    System.Console.WriteLine("More than one point exists");
                }
                else
                {
                    foreach (var point in pointData)
                    {
                        m_headerPointData = point;
                    }
                }
            }
        }

        /// <summary>
        /// Method to save data and report names in file and device
        /// </summary>
        /// <param name="isFile">True to save to file, false to save to device</param>
        public TStatus SaveCustomReports(bool isFile)
        {
            TStatus status = TStatus.OK;

            if (isFile)
            {
                status = SaveCustomReportsToFile();
            }
            else
            {
                status = SaveCustomReportsToDevice();
            }

            return status;
        }

        /// <summary>
        /// Method to increment uidatacounter in the device (if exists).
        /// </summary>
        private TStatus UpdateUIDataCounter()
        {
            TStatus status = TStatus.ERROR;

            // Devices without the counter tag are treated as a success.
            if (TControllerInfo.isURIExists(((AppBase)AppCustomReport).ServerAddress, UI_DATA_COUNTER_URI))
            {
                TSmartValue uidataCounter = TControllerInfo.ReadController(((AppBase)AppCustomReport).ServerAddress, UI_DATA_COUNTER_URI);
                m_uiDataCounter = (int)uidataCounter.GetValue();

                // Incremented on every save to the device that succeeds.
                uidataCounter.SetValue(m_uiDataCounter + 1);
                status = TControllerInfo.WriteController(((AppBase)AppCustomReport).ServerAddress, UI_DATA_COUNTER_URI, uidataCounter);
                m_uiDataCounter = (int)uidataCounter.GetValue();
            }
            else
            {
                status = TStatus.OK;
            }

            return status;
        }

        /// <summary>
        /// Method to save data and report names in filesystem
        /// </summary>
        private TStatus SaveCustomReportsToFile()
        {
            // Writes every report to file, whether or not it was modified.
            SaveHeaderPointData();
            // write in files
            foreach (var customreport in CustomReports)
            {
                customreport.SaveCustomReportData();
            }

            return AppCustomReport.WriteCustomReportsToFile();
        }

        /// <summary>
        /// Method to save data and report names in device
        /// </summary>
        private TStatus SaveCustomReportsToDevice()
        {
            TStatus status = TStatus.OK;

            if (m_isHeaderPointModified)
            {
                SaveHeaderPointData();
                status = AppCustomReport.WriteHeaderPointDataToDevice();
                if (status == TStatus.OK)
                {
                    m_isHeaderPointModified = false;
                }
            }

            foreach (var customreport in CustomReports)
            {
                if (customreport.IsModified)
                {
                    customreport.SaveCustomReportData();
                    // status keeps a failure from any earlier write; a later success does not hide it.
                    TStatus writeStatus = AppCustomReport.WriteCustomReportsToDevice(customreport.ReportUri);
                    if (writeStatus == TStatus.OK)
                    {
                        customreport.IsModified = false;
                    }
                    else
                    {
                        status = writeStatus;
                    }
                }
            }
            // The counter is updated only when all writes succeeded; its result does not
            // affect the status that is returned.
            if (status == TStatus.OK)
            {
                UpdateUIDataCounter();
            }

            return status;
        }

        /// <summary>
        /// Method to save header point data
        /// </summary>
        private void SaveHeaderPointData()
        {
            try
            {
                TSmartValue reportData = AppCustomReport.HeaderPointData;
                if (reportData == null)
                {
                    reportData = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:OD/ui/customReport_v1/");
                }

                if (HeaderPointData == null)
                {
                    // A null header point clears the stored item instead of removing the whole
                    // header point data.
                    reportData.GetSmartValue("dataItems").ConstituantSmartValues.Clear();
                }
                else
                {
                    if (reportData.GetSmartValue("dataItems").ConstituantSmartValues.Count > 0)
                    {
                        // Only the first item is replaced, so just one header point is kept.
                        reportData.GetSmartValue("dataItems").GetSmartValue(0).SetValue(HeaderPointData.PointUri);
                    }
                    else
                    {
                        TSmartValue dataUri = reportData.GetSmartValue("dataItems");
                        TSmartString ss = TConnectionManager.UniqueInstance.CreateStringSmartValue();
                        ss.SetValue(HeaderPointData.PointUri);
                        dataUri.ConstituantSmartValues.Add("0", ss);
                    }
                }
                // Assigned back in case a new value was created above.
                AppCustomReport.HeaderPointData = reportData;

            }
            catch { }

        }

        /// <summary>
        /// Method to cancel all user changes 
        /// </summary>
        public void CancelChanges()
        {
            // Reloads the header point even if it was not modified, but it does not reset the
            // modified flag.
            RetrieveHeaderPointData();
            foreach (var customReport in CustomReports)
            {
                // Only modified reports are reloaded; their IsModified flag is left set.
                if (customReport.IsModified)
                {
                    customReport.RetrieveCustomReportData(customReport.ReportUri);
                }
            }
        }
    }
}
