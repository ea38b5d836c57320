namespace OPSupport
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.ServiceProcess;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;
    using TOPBase;
    using TOPKernel;
    using TObjectModel;

    /// <summary>
    /// Logs chosen points from a device during a session and reads archived logs back.
    /// </summary>
    public interface ISessionDataLogger
    {
        /// <summary>
        /// Gets or sets Sample Rate
        /// </summary>
        TimeSpan SampleRate { get; set; }

        /// <summary>
        /// Holds the Auto Name flag to determine whether the data log gets auto named
        /// </summary>
        bool AutoName { get; set; }

        /// <summary>
        /// This property is used to set the name of the data log. This is the file name of the active data log file on the controller.
        /// </summary>
        string DataLogName { get; set; }

        /// <summary>
        /// This method starts data logging with all the variable points which are in the Logging_Points_State_config object.
        /// </summary>
        void StartDataLoggingWithAllVariables(BackgroundWorker aBgWorker, DoWorkEventArgs aArgs);

        /// <summary>
        /// This method stops the data logging when it finish collecting data.
        /// </summary>
        void StopDataLogging();

        /// <summary>
        /// This method starts data logging. This methods relies on the caller 
        /// implementation to send the list of points to log.
        /// </summary>
        void StartDataLogging();

        /// <summary>
        /// This method is used to enable or disable a data log after a data log has been created.
        /// </summary>
        /// <param name="dataLogEnableFlag">True if the data log has to be enabled and False if has to be disabled.</param>
        void EnableOrDisableDataLog(bool dataLogEnableFlag);

        /// <summary>
        /// This method saves the existing data log
        /// </summary>
        bool SaveDataLog();

        /// <summary>
        /// This method is used to continue with the data log session.
        /// This is used after a data log has been saved of after an archived
        /// data has been read.
        /// </summary>
        /// <param name="latestJobNme">Job Name</param>
        /// <param name="latestChillNme">File Name</param>
        void ContinueDataLogwithChngdJobChillName(string latestJobNme, string latestChillNme);

        /// <summary>
        /// This method reads the archived data log .csv file
        /// </summary>
        /// <param name="a_archivedDataLogFileName">archived Data Log CSV file path</param>
        void ReadArchivedDataLogFile(string a_archivedDataLogFileName);

        /// <summary>
        /// Gets device against which session data logger is configured.
        /// </summary>
        IDevice Device { get; }

        /// <summary>
        /// Gets all the points that have been selected
        /// for data logging.
        /// </summary>
        List<object> LoggingPoints { get; }

        /// <summary>
        /// Gets an array of object representing all the data log points read
        /// from the controller
        /// </summary>
        List<object> ArchivedDataLogPoints { get; }

        /// <summary>
        /// Gets or sets object that represents the item selected in the list.
        /// </summary>
        IList<object> SelectedObjects { get; set; }

        /// <summary>
        /// This property lists the URI's that are invalid for plotting.
        /// </summary>
        IList<string> CannotPlot_UriList { get;}

        /// <summary>
        /// Gets a list of all the available classification categories
        /// </summary>
        /// <returns>a list of categories</returns>
        IList<object> GetCategories();

        /// <summary>
        /// Gets a list of registry points that belongs to the selected container.
        /// </summary>
        /// <returns>a list of points belonging to a container</returns>
        IList<object> GetSelectedCategoryItems(object aSelectedCategory);

        /// <summary>
        /// Gets all the variable points from controller
        /// </summary>
        /// <returns>Returns all the variable points from controller</returns>
        IList<object> GetAllCategoryItems();

        /// <summary>
        /// defines two charts for more drill down details
        /// </summary>
        Dictionary<string, Dictionary<string, List<string>>> UserAddedContainerAndChartsList { get; set; }

       
        /// <summary>
        /// Takes the UserAdded color code table to plot 
        /// the chart whenever requires
        /// </summary>
        Dictionary<string, string> UserAddedPlotColorTable { get; set; }
        /// <summary>
        /// This event handler is used to notify application
        /// when data log file is deleted
        /// </summary>
        event DataLogFileDeletedHandler DataLogFileDeleted;

        /// <summary>
        ///  Tells whether a session data log exists
        /// </summary>
        bool isSessoionLogExists();

        /// <summary>
        /// This method restores the existing template file 
        /// when all the point in the session is deleted
        /// 
        /// </summary>
         void ReadTemplateFile();
        /// <summary>
        /// Holds sample rate settings next to the SampleRate value.
        /// </summary>
        SetSampleRateProperties SampleRateProperty { get; }

    }
}
