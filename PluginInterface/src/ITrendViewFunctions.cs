namespace PluginInterface
{
    /// <summary>
    /// Implemented by the trend plug-in so the host menu can drive charts without knowing the
    /// control type.
    /// </summary>
    public interface ITrendViewFunctions
    {
        /// <summary>
        /// Process any residuals on chart syncronization when plugined in
        /// </summary>
        bool SynchronizeChart { get; set; }

        /// <summary>
        /// Process any residuals on auto refresh mode, when plugined in
        /// </summary>
        bool AutoRefreshMode { get; set; }

        /// <summary>
        /// Process any residuals on auto reset yaxes maximum and minimum values, when plugined in
        /// </summary>
        bool AutoResetYAxesMode { get; set; }

        /// <summary>
        /// The Stripchart's number
        /// </summary>
        int TabCount { get; }

        /// <summary>
        /// Checks wether if trend is created for the archieved log file or a device connected to ACP
        /// </summary>
        bool IsArchievedLogFile { get; }

        /// <summary>
        ///  Add a new stripchart
        /// </summary>
        void AddNewStripChart();

        /// <summary>
        ///  Load a stripchart from a previously saved file
        /// </summary>
        void LoadStripChart();

        /// <summary>
        /// Add a new TabPage to the Trend main control.
        /// </summary>
        void AddNewtTab();

        /// <summary>
        /// Rename the existing TabPages
        /// </summary>
        void RenameTab();

        /// <summary>
        /// Remove a tab page
        /// </summary>
        void RemoveTab();

        /// <summary>
        /// Sets the refresh to auto refresh mode
        /// </summary>
        void AutoRefresh();

        /// <summary>
        /// Sets the yaxsis maximum and minimum values to auto reset mode, 
        /// so that the plugin adjusts itself to accommodate new values.
        /// </summary>
        void AutoResetYAxes();

        /// <summary>
        /// Syncronize the trend graph for the current group tab
        /// </summary>
        void SynchAllCharts();

        /// <summary>
        /// Syncronizes the time stamp 
        /// </summary>
        void AdjustTimeZone();

        /// <summary>
        /// Save the stripcharts in the existing tabpages of the trend plugin
        /// </summary>
        void SaveChartImages();

        /// <summary>
        /// Print the stripcharts
        /// </summary>
        void PrintCharts();
    }
}
