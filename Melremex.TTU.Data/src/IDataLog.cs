/*
 * Declares one data log's settings (name, type, sampling, buffer size, notification, and scheduled
 * or triggered sub-logs). It also declares the state flags IsNew, IsModified, IsCopied and
 * IsDeleted, and the read, save, copy, delete and remove operations.
 */
namespace Melremex.TTU.Data
{
    using System;
    using TObjectModel;

    public interface IDataLog
    {
        #region Properties

        int BufferSize { get; set; }
        string DataLogName { get; set; }
        bool DisableNotificationClass { get; }
        bool LogEnabled { get; set; }
        /// <summary>
        /// DatalogType has two values; SimpleLog and AdvancedLog are aliases of Scheduled and
        /// Triggered.
        /// </summary>
        DatalogType LogType { get; set; }
        bool IsAdvanced { get; set; }
        int LogIndex { get; set; }
        string LogURI { get; }
        int NotificationClass { get; set; }
        string PropertyName { get; }
        string PropertyURI { get; set; }
        TimeSpan SamplingPeriod { get; set; }
        IScheduleLog ScheduledLog { get; set; }
        int SinceNotice { get; set; }
        bool StopWhenFull { get; set; }
        ITriggerLog TriggeredLog { get; set; }
        bool HasRegisteredStateText { get; }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns a new IDataLog rather than copying into this one, unlike the Copy methods on the
        /// alarm info interfaces.
        /// </summary>
        IDataLog Copy();

        TOPBase.TStatus Delete();

        string GetLogUri(string pointUri);
        void Save();

        #endregion Methods

        bool IsDeleted { get; set; }

        bool IsCopied { get; set; }

        bool IsNew { get; set; }

        bool IsModified { get; set; }

        bool IsDuplicateLogName(string a_logName);

        TOPBase.TStatus UpdateSmartDataBeforeEdit();

        /// <summary>
        /// ReadDataLogLight works from TSmartData the caller has already fetched, plus an index.
        /// The two ReadDataLog overloads locate the log themselves, by index or by point URI.
        /// </summary>
        void ReadDataLogLight(TSmartData a_LogData, int a_logIndex);
        void ReadDataLog(int a_logIndex);
        void ReadDataLog(string point_uri);
        TOPBase.TStatus Remove();

    }
}
