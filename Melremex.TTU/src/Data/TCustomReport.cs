using OPSupport;
using System.Collections.Generic;
using System.Collections;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// This class encapsulates properties of a Custom Report
    /// </summary>
    internal class TCustomReport : ICustomReport
    {

        /// <summary>
        /// List of TPointBase objects as the data of the custom report
        /// </summary>
        private List<IPointBaseLight> m_dataPointList = new List<IPointBaseLight>();

        /// <summary>
        /// Custom report name
        /// </summary>
        private string m_reportName = string.Empty;

        /// <summary>
        /// Reference to app device object
        /// </summary>
        private AppCustomReport m_appReport;

        /// <summary>
        /// Reference to device object
        /// </summary>
        private IPointDevice m_device;

        /// <summary>
        /// Parametered Constructor
        /// </summary>
        public TCustomReport(AppCustomReport a_customReport)
        {
            ReportUri = string.Empty;
            IsModified = false;
            // The device comes from the shared AppCustomReport, so every report built from it
            // works on the same device data.
            m_device = (IPointDevice)(IDevice)a_customReport.Device;
            m_appReport = a_customReport;
        }

        /// <summary>
        /// List of TPointBase objects as the data of the custom report
        /// </summary>
        public List<IPointBaseLight> DataPointList
        {
            get
            {
                return m_dataPointList;
            }
            set
            {
                m_dataPointList = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Boolean flag to indicate changes
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Custom report name
        /// </summary>
        public string ReportName
        {
            get
            {
                return m_reportName;
            }
            set
            {
                m_reportName = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Uri of custom report using smartvalue path
        /// </summary>
        public string ReportUri { get; set; }

        /// <summary>
        /// Retrieve custom report data from smartvalue
        /// </summary>
        /// <param name="a_reportUri"></param>
        public TStatus RetrieveCustomReportData(string a_reportUri)
        {
            List<string> dataUriList = new List<string>();
            ReportUri = a_reportUri;

            TSmartValue reportData = null;
            reportData = m_appReport.CustomReportData.GetSmartValue(a_reportUri);
            if (reportData != null)
            {
                // A stored report is expected to hold both "reportName" and "dataItems"; if either
                // is missing, the indexer may throw.
                m_reportName
                    = (string)reportData.ConstituantSmartValues["reportName"].GetValue();
                TSmartValue dataUriSV = reportData.ConstituantSmartValues["dataItems"];

                foreach (TSmartValue eachUriSV in dataUriSV.ConstituantSmartValues.Values)
                {
                    dataUriList.Add(eachUriSV.GetValue().ToString());
                }
            }

            // Runs even when no stored report was found, in which case it gets an empty URI list
            // and DataPointList ends up empty.
            var status
                = m_device.AppConfig.GetLimitedDataForUriCollection(new ArrayList(dataUriList));
            m_dataPointList = m_device.PointsLight.LoadCustomReportPoints(dataUriList);
            return status;
        }

        /// <summary>
        /// Save custom report data into smartvalue
        /// </summary>
        public TStatus SaveCustomReportData()
        {
            try
            {
                TSmartValue reportData = null;
                reportData = m_appReport.CustomReportData.GetSmartValue(ReportUri);
                if (reportData == null)
                {
                    // Used when no stored data exists for ReportUri yet; a new report value of
                    // this type is created and added to the data below.
                    reportData = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:OD/ui/customReport_v1/");
                }
                if (reportData.GetSmartValue("reportName") != null)
                {
                    reportData.GetSmartValue("reportName").SetValue(ReportName);
                }
                if (reportData.GetSmartValue("dataItems") != null)
                {
                    TSmartValue dataUri = reportData.GetSmartValue("dataItems");

                    // Clear the all the previous set.
                    dataUri.ConstituantSmartValues.Clear();

                    for (int i = 0; i < DataPointList.Count; i++)
                    {
                        TSmartString ss = TConnectionManager.UniqueInstance.CreateStringSmartValue();
                        ss.SetValue(DataPointList[i].PointUri);
                        // Items are keyed "0", "1" and so on in list order, and every earlier item
                        // is removed first.
                        dataUri.ConstituantSmartValues.Add(i.ToString(), ss);
                    }
                }
                // Adds the report the first time it is saved and replaces it on later saves.
                if (!m_appReport.CustomReportData.ConstituantSmartValueKeys.Contains(ReportUri))
                {
                    m_appReport.CustomReportData.AddSmartValue(ReportUri, reportData);
                }
                else
                {
                    m_appReport.CustomReportData.SetSmartValue(ReportUri, reportData);
                }
            }
            catch
            {
                throw;
            }

            return TStatus.OK;
        }
    }
}
