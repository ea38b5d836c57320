/*
 * Manages the collection of data logs: load, create, fetch by index, delete, save and cancel.
 * AppDL exposes the application data log object.
 */
namespace Melremex.TTU.Data
{
    using System.Collections.Generic;

    using OPSupport.App;

    public interface IDataLogs
    {
        #region Properties

        AppDataLog AppDL { get; }

        ICollection<IDataLog> DataLogs { get; }

        #endregion Properties

        #region Methods

        void CancelDatalogChanges();
        IDataLog CreateDatalog();

        void DeleteDatalog(IDataLog a_datalog);

        IDataLog GetDataLog(int a_logIndex);

        bool GetRegisteredStateText(int a_logIndex);

        /// <summary>
        /// objDataLog is passed by ref, so an implementation may replace the caller's reference
        /// rather than only fill it.
        /// </summary>
        void LoadDataLog(ref IDataLog objDataLog, string pointUri);
        void LoadDatalogs();

        /// <summary>
        /// The flag selects whether saving targets a file; the result is a TStatus.
        /// </summary>
        TOPBase.TStatus SaveDatalogs(bool a_IsSaveToFile);

        #endregion Methods
    }
}
