namespace Melremex.TTU.Data
{
    using System.Collections.Generic;

    using TOPBase;

    /// <summary>
    /// A named report made of data points and identified by ReportUri. IsModified tracks unsaved
    /// edits.
    /// </summary>
    public interface ICustomReport
    {
        #region Properties
        /// <summary>
        /// Gets or sets the data point list.
        /// </summary>
        /// <value>The data point list.</value>
        List<IPointBaseLight> DataPointList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the report.
        /// </summary>
        /// <value>The name of the report.</value>
        string ReportName
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the report's points from the given report URI.
        /// </summary>
        TStatus RetrieveCustomReportData(string a_reportUri);

        TStatus SaveCustomReportData();
        #endregion

        string ReportUri { get; set; }

        bool IsModified { get; set; }
    }

    /// <summary>
    /// The collection of custom reports for a device, with load, save and cancel.
    /// </summary>
    public interface ICustomReports
    {
        #region Methods
        void LoadCustomReports();

        /// <summary>
        /// The flag selects whether the reports are saved to a file instead of the device.
        /// </summary>
        TStatus SaveCustomReports(bool IsFile);
        #endregion

        #region Properties
        /// <summary>
        /// Gets the custom reports.
        /// </summary>
        /// <value>The custom reports.</value>
        List<ICustomReport> CustomReports
        {
            get;
        }

        /// <summary>
        /// Gets or sets the header point data.
        /// </summary>
        /// <value>The header point data.</value>
        IPointBaseLight HeaderPointData
        {
            get;
            set;
        }
        #endregion

        ICustomReport GetCustomReportUsingUri(string a_reportUri);
        /// <summary>
        /// Creates a report for the given slot index.
        /// </summary>
        ICustomReport CreateCustomReportUsingIndex(int index);
        /// <summary>
        /// Discards unsaved edits made to the reports.
        /// </summary>
        void CancelChanges();
    }
}
