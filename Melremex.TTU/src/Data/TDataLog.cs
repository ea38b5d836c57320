/*
 * Holds the editable settings of one trend log on a point device and moves them between its own
 * fields and a smart-data record kept in the owning AppDataLog's LogsData under the log index.
 * ReadDataLogLight and the two ReadDataLog overloads fill the fields from a record and pick
 * scheduled or triggered configuration from the first "config" child. Save writes the fields back,
 * builds a new record when none exists, and asks the device for a new log instance when the log is
 * new and the connection is not offline. Setters raise the modified flag only on a real change,
 * and clearing IsModified also clears the flag of the active sub-log. TScheduleLog keeps optional
 * start and stop dates, times, a duration and a recurrence, and converts them to and from a
 * schedule smart value.
 */
using System;
using TOPBase;
using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using TMetadata;
using TObjectModel;
using System.Text.RegularExpressions;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Log settings are plain fields, so reading from smart data never raises the modified flag;
    /// only the public setters do, and only when the new value differs from the stored one.
    /// </summary>
    internal class TDataLog : IDisposable, IDataLog
    {
        #region ---------------------------------------- MEMBERS -----------------------------------------

        private bool m_enabled;
        private TimeSpan m_samplingPeriod;
        private bool m_stopWhenFull;
        private int m_bufferSize;
        private int m_notificationClass;
        /// <summary>
        /// Count of records since the last notification, read from the "sinceNotification" entry.
        /// </summary>
        private int m_sinceNotice;
        /// <summary>
        /// Raised by each setter on a real change and read by Save to decide whether the record is
        /// put back into LogsData.
        /// </summary>
        private bool m_modified = false;
        /// <summary>
        /// URI of the logged property as stored; the PropertyURI getter strips trailing slashes
        /// from this field when it is read.
        /// </summary>
        private string m_propertyURI = string.Empty;
        private readonly IPointDevice m_device;
        private readonly AppDataLog m_objDataLog;
        /// <summary>
        /// Set by Save and by the read methods; the LogURI property does not read it and rebuilds
        /// the URI from LogIndex instead.
        /// </summary>
        private string m_logUri = string.Empty;
        private string m_name = string.Empty;
        /// <summary>
        /// Cached display name, refreshed by the PropertyName getter from the device's point map or
        /// from the URI.
        /// </summary>
        private string m_propertyName = string.Empty;

        //Advanced Logging
        private IScheduleLog m_ScheduledLog;
        /// <summary>
        /// Trigger configuration, used when LogType is AdvancedLog; created lazily by the
        /// TriggeredLog getter or by a read.
        /// </summary>
        private ITriggerLog m_triggeredLog;
        private DatalogType m_logType;
        /// <summary>
        /// Sticky flag: once the IsAdvanced getter computes true it stays true until the setter
        /// clears it.
        /// </summary>
        private bool m_isAdvanced;

        /// <summary>
        /// Writes the messages of exceptions caught in Save and the read methods to a file, since
        /// those methods do not rethrow.
        /// </summary>
        private readonly Utilities_Logger m_errorLog = new Utilities_Logger();

        #endregion ------------------------------------- MEMBERS -----------------------------------------

        #region ( --------------------- CONSTRUCTORS ---------------------- )

        /// <summary>
        /// Defaults are a simple log, a 15-minute sampling period, a buffer of 350 records and no
        /// stop when full. They are assigned to fields directly, so a fresh object does not start
        /// out modified. The device is cast to IPointDevice, and the cast throws if it is not one.
        /// </summary>
        internal TDataLog(AppDataLog a_datalog)
        {
            m_device = (IPointDevice)a_datalog.Device;
            m_objDataLog = a_datalog;
            m_logType = DatalogType.SimpleLog;
            m_samplingPeriod = new TimeSpan(0, 15, 0);
            m_bufferSize = 350;
            m_stopWhenFull = false;
        }

        #endregion ( ------------------- CONSTRUCTORS ---------------------- )

        #region ( ---------------------- PROPERTIES ----------------------- )

        /// <summary>
        /// This is a number that shows logical order of the datalog
        /// </summary>
        public int LogIndex
        {
            // Setting the index does not mark the log modified; it decides LogURI and the key the
            // record uses in LogsData.
            get; set;
        }

        /// <summary>
        /// Gets the property name of the point
        /// </summary>
        public string PropertyName
        {
            // Resolution order: take the name from the device's map of logged point URIs when it
            // has the URI; if the name is still empty and the device is an ISCDevice, ask its URI
            // name resolver; if that yields nothing, turn the URI itself into a dotted name. With
            // an empty PropertyURI the cached name is returned unchanged.
            get
            {

                if (!string.IsNullOrEmpty(PropertyURI))
                {
                    if (m_device.Points.DatalogPointURIs.ContainsKey(PropertyURI))
                    {
                        // The cached name is replaced whenever the map holds a different name, so
                        // a renamed point shows its new name.
                        if (string.IsNullOrEmpty(m_propertyName) || m_propertyName != m_device.Points.
                            DatalogPointURIs[PropertyURI])
                        {
                            m_propertyName = m_device.Points.DatalogPointURIs[PropertyURI];
                        }
                    }

                    // Reached when the point is not in the map; a device that is not an ISCDevice
                    // leaves the name empty here.
                    if (string.IsNullOrEmpty(m_propertyName))
                    {
                        /* May come here in case some other point is not loaded into memory.
                         * Here we parse the URI and decipher the name of the point and property
                         */
                        if (m_device is ISCDevice)
                        {
                            INameForUri nameResolver =
                                ((ISCDevice)m_device).GetUriNameResolver(PropertyURI);

                            if (nameResolver == null || string.IsNullOrEmpty(nameResolver.FullName))
                            {
                                // Fallback name from the URI: outer slashes are trimmed and inner
                                // ones become dots, so "/a/b/c" gives "a.b.c".
                                m_propertyName = m_propertyURI.Trim(new char[] {'/'}).Replace("/", ".");
                            }
                            else
                            {
                                m_propertyName = nameResolver.FullName;
                            }
                        }
                    }
                }
                return m_propertyName;
            }
        }

        /// <summary>
        /// True if log object is deleted.
        /// </summary>
        public bool IsDeleted
        {
            get; set;
        }

        /// <summary>
        /// True if log object is modified.
        /// </summary>
        public bool IsModified
        {
            get { return m_modified; }
            // Setting true only raises this flag; setting false also clears the flags of the
            // sub-log that matches LogType.
            set
            {
                m_modified = value;

                if (m_modified == false)
                {
                    switch (LogType)
                    {
                        case DatalogType.SimpleLog:
                            // ScheduledLog and its ScheduledRecurrence are created lazily by their
                            // getters, so clearing the flag here may create empty ones.
                            ScheduledLog.IsModified = false;
                            ScheduledLog.ScheduledRecurrence.IsModified = false;
                            break;
                        case DatalogType.AdvancedLog:
                            TriggeredLog.IsModified = false;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// True if the data log is new
        /// </summary>
        public bool IsNew
        {
            get;
            set;
        }

        /// <summary>
        /// True if the logged point's values carry state texts.
        /// </summary>
        public bool HasRegisteredStateText { get; set; }

        /// <summary>
        /// True if notification setting is disabled for this datalog.
        /// </summary>
        public bool DisableNotificationClass
        {
            get
            {
                // The device is reached through IDevice because the setting lives on the device,
                // not on the log.
                return ((IDevice)m_device).DisableNotificationClassForDatalog;
            }
        }

        #region [ Publicly Accessible Properties ]
        /// <summary>
        /// Data Log's name.
        /// </summary>
        public string DataLogName
        {
            get
            {
                return m_name;
            }
            set
            {
                // Assigning the same name again returns early so the modified flag is not raised;
                // the other setters follow the same pattern.
                if (m_name == value)
                {
                    return;
                }
                m_name = value;
                m_modified = true;
            }
        }
        #endregion

        #region [ Internal Properties ]

        /// <summary>
        /// Notification class for data log.
        /// </summary>
        public int NotificationClass
        {
            get
            {
                return m_notificationClass;
            }
            set
            {
                if (m_notificationClass == value)
                {
                    return;
                }
                m_notificationClass = value;
                m_modified = true;
            }
        }

        /// <summary>
        /// Sampling period for data log.
        /// </summary>
        public TimeSpan SamplingPeriod
        {
            get
            {
                return m_samplingPeriod;
            }
            set
            {
                if (m_samplingPeriod == value)
                {
                    return;
                }
                m_samplingPeriod = value;
                m_modified = true;
            }
        }

        /// <summary>
        /// Property that returns Log's URI.
        /// </summary>
        public string LogURI
        {
            get
            {
                // Rebuilt from LogIndex on each read, for example index 5 gives
                // "evox/trend/log/5", with no leading slash.
                return GetLogUri(LogIndex);
            }
        }

        /// <summary>
        /// Data Log's enable setting.
        /// </summary>
        public bool LogEnabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                m_modified = true;
            }
        }

        #region ( --------------------- BufferSize ------------------------ )

        /// <summary>
        /// Datalog's buffer size setting.
        /// </summary>
        public int BufferSize
        {
            get
            {
                return m_bufferSize;
            }
            set
            {
                if (m_bufferSize == value)
                {
                    return;
                }
                m_bufferSize = value;
                m_modified = true;
            }
        }

        #endregion ( ------------------ BufferSize ------------------------ )

        /// <summary>
        /// Buffer full setting.
        /// </summary>
        public bool StopWhenFull
        {
            get
            {
                return m_stopWhenFull;
            }
            set
            {
                if (m_stopWhenFull == value)
                {
                    return;
                }
                m_stopWhenFull = value;
                m_modified = true;
            }
        }

        /// <summary>
        /// Records since notification.
        /// </summary>
        public int SinceNotice
        {
            get
            {
                return m_sinceNotice;
            }
            set
            {
                if (m_sinceNotice == value)
                {
                    return;
                }
                m_sinceNotice = value;
                m_modified = true;
            }
        }

        #region ( ---------------- PointURI ------------------------------- )

        /// <summary>
        /// PointURI setting.
        /// </summary>
        public string PropertyURI
        {
            get
            {
                // Reading the URI also trims trailing slashes from the stored field, so "a/b//"
                // becomes "a/b" from then on.
                if (m_propertyURI.EndsWith("/"))
                {
                    m_propertyURI = m_propertyURI.TrimEnd(new char[] { '/' });
                }
                return m_propertyURI;
            }
            set
            {
                // The comparison uses the stored value, so setting the same URI with a trailing
                // slash still counts as a change.
                if (m_propertyURI == value)
                {
                    return;
                }
                m_propertyURI = value;
                m_modified = true;
            }
        }

        #endregion ( ------------- PointURI -------------------------------- )

        #region ( -------------- Advanced DataLog Members ------------------- )
        public IScheduleLog ScheduledLog
        {
            get
            {
                // Created on first access, so callers never get null from this getter.
                return m_ScheduledLog ?? (m_ScheduledLog = new TScheduleLog());
            }
            set
            {
                // Replacing the schedule marks this log modified only when the incoming schedule
                // itself reports a change.
                m_ScheduledLog = value;
                if (m_ScheduledLog.IsModified)
                {
                    m_modified = true;
                }
            }
        }

        public ITriggerLog TriggeredLog
        {
            get
            {
                // Created on first access, like ScheduledLog.
                return m_triggeredLog ?? (m_triggeredLog = new TTriggerLog());
            }
            set
            {
                m_triggeredLog = value;
                if (m_triggeredLog.IsModified)
                {
                    m_modified = true;
                }
            }
        }

        /// <summary>
        /// Changing the type marks the log modified; Save and IsModified use it to choose which
        /// sub-log to write or clear.
        /// </summary>
        public DatalogType LogType
        {
            get
            {
                return m_logType;
            }
            set
            {
                if (m_logType == value)
                {
                    return;
                }
                m_logType = value;
                m_modified = true;
            }
        }

        public bool IsAdvanced
        {
            get
            {
                // Recomputed only while the cached flag is false. A simple log takes the answer
                // from its schedule (creating one if needed), and an advanced log is always
                // advanced.
                if (m_isAdvanced == false)
                {
                    switch (LogType)
                    {
                        case DatalogType.SimpleLog:
                            m_isAdvanced = ScheduledLog.IsAdvanced;
                            break;
                        case DatalogType.AdvancedLog:
                            m_isAdvanced = true;
                            break;
                        default:
                            break;
                    }
                }

                return m_isAdvanced;
            }
            set
            {
                m_isAdvanced = value;
            }
        }
        #endregion ( ----------- Advanced DataLog Members ------------------- )

        #endregion

        public bool IsCopied
        {
            get;
            set;
        }

        #endregion

        #region ( ------------------------PUBLIC METHODS-------------------------------- )

        /// <summary>
        /// Builds the relative URI of a log from its index, for example 3 gives "evox/trend/log/3".
        /// </summary>
        public string GetLogUri(int a_logIndex)
        {
            return string.Format("evox/trend/log/{0}", a_logIndex);
        }

        /// <summary>
        /// Looks the point URI up through AppDataLog.CheckLogExists and returns whatever that call
        /// reports.
        /// </summary>
        public string GetLogUri(string pointUri)
        {
            return m_objDataLog.CheckLogExists(pointUri);
        }

        /// <summary>
        /// Removes the record from local smart data only, and returns OP_OK whether or not a record
        /// was present.
        /// </summary>
        public TStatus Delete()
        {
            TStatus status = TStatus.OP_OK;

            // Delete will only remove it from the smart data.
            if (m_objDataLog.LogsData.GetSmartValue(LogIndex) != null)
            {
                m_objDataLog.LogsData.RemoveSmartValue(LogIndex);
            }
            return status;
        }

        /// <summary>
        /// Builds or updates the smart-data record from the fields and puts it into LogsData under
        /// the log index. Exceptions are logged to file and not rethrown, so the caller gets no
        /// sign of failure.
        /// </summary>
        public void Save()
        {
            try
            {
                TObjectMgr.TSmartValue smartValue =
                    m_objDataLog.LogsData.GetSmartValue(LogIndex);
                // A new record is built when the log is new or no record exists at this index;
                // otherwise the existing record is edited in place.
                if (IsNew || smartValue == null)
                {
                    // A new record gets the trend-log definition type, its offNormal, fault and
                    // normal event flags set to false, and a creator string.
                    smartValue =
                        TConnectionManager.UniqueInstance.CreateSmartValue(
                            "melremex:trendLogDefinition_v1/");
 
                    (smartValue.GetSmartValue("eventEnable")).ConstituantSmartValues["offNormal"].SetValue(false);
                    (smartValue.GetSmartValue("eventEnable")).ConstituantSmartValues["fault"].
                      SetValue(false);
                    (smartValue.GetSmartValue("eventEnable")).ConstituantSmartValues["normal"].
                      SetValue(false);

                    // An ISCDevice records its user id with a "(TU)" suffix as creator; any other
                    // device gets a fixed creator string.
                    if (m_device is ISCDevice)
                    {
                        smartValue.GetSmartValue("creator").
                          SetValue(((ISCDevice)m_device).UserId + "(TU)");
                    }
                    else
                    {
                        smartValue.GetSmartValue("creator").SetValue("Melremex(TU)");
                    }
                }

                // These seven settings are written on every save, whether or not they changed.
                smartValue.GetSmartValue("enabled").SetValue(m_enabled);
                smartValue.GetSmartValue("name").SetValue(m_name);
                smartValue.GetSmartValue("bufferSize").SetValue(m_bufferSize);
                smartValue.GetSmartValue("property").SetValue(m_propertyURI);
                smartValue.GetSmartValue("samplingPeriod").
                  SetValue(m_samplingPeriod);
                smartValue.GetSmartValue("stopWhenFull").
                  SetValue(m_stopWhenFull);
                smartValue.GetSmartValue("notificationClass").
                  SetValue(m_notificationClass);

                // For a new log on a connected device, the device creates the log first and the
                // index is parsed from the returned URI: "/evox/trend/log/12/" gives "12/" after
                // the prefix and 12 after trimming. A URI without that prefix makes Substring or
                // Convert throw, which is caught below, so the record is not stored.
                if (IsNew && (m_objDataLog.Device.ConnectionInfo.ConnectionType != ConnectionType.Offline))
                {
                    // Create the log in the device and take its index from the returned URI
                    m_logUri = m_objDataLog.CreateLogInstanceInDevice();
                    LogIndex = Convert.ToInt32(m_logUri.Substring("/evox/trend/log/".Length).TrimEnd('/'));
                }
                else
                {
                    // Offline or existing logs keep their current index.
                    m_logUri = GetLogUri(LogIndex);

                }

                // Threshold is 90% of the buffer size in integer arithmetic, with a floor of 1: a
                // buffer of 350 gives 315, and a buffer of 1 gives 0, which is raised to 1.
                int threshold = 1;
                if (((m_bufferSize * 90) / 100) > 1)
                {
                    threshold = (m_bufferSize * 90) / 100;
                }
                smartValue.GetSmartValue("threshold").SetValue(threshold);

                // Checks the field rather than the property so that saving does not create an
                // empty schedule. Config child 0 is reused when present; a new schedule value is
                // built and inserted at position 0 only when the log is new or config is empty.
                if (m_ScheduledLog != null && m_logType == DatalogType.SimpleLog)
                {
                    TObjectMgr.TSmartValue svSchedule;
                    if (IsNew || smartValue.GetSmartValue("config").ConstituantSmartValues.Count == 0)
                    {
                        svSchedule =
                            TConnectionManager.UniqueInstance.CreateSmartValue(
                            "melremex:activitySchedule_v1/");
                    }
                    else
                    {
                        svSchedule = smartValue.GetSmartValue("config").GetSmartValue(0);
                    }

                    m_ScheduledLog.UpdateSmartValue(svSchedule);

                    if (IsNew || smartValue.GetSmartValue("config").ConstituantSmartValues.Count == 0)
                    {
                        smartValue.GetSmartValue("config").AddSmartValue(0, svSchedule);
                    }
                }

                // Same handling as the schedule, for trigger configuration; saving a triggered log
                // also marks it advanced.
                if (m_triggeredLog != null && m_logType == DatalogType.AdvancedLog)
                {
                    IsAdvanced = true;
                    TObjectMgr.TSmartValue svTrigger;
                    if (IsNew || smartValue.GetSmartValue("config").ConstituantSmartValues.Count == 0)
                    {
                        svTrigger =
                            TConnectionManager.UniqueInstance.CreateSmartValue(
                            "melremex:trendLogTrigger_v1/");
                    }
                    else
                    {
                        svTrigger = smartValue.GetSmartValue("config").GetSmartValue(0);
                    }

                    m_triggeredLog.UpdateSmartValue(svTrigger);

                    if (IsNew || smartValue.GetSmartValue("config").ConstituantSmartValues.Count == 0)
                    {
                        smartValue.GetSmartValue("config").AddSmartValue(0, svTrigger);
                    }
                }

                // The record goes into LogsData when the log is new, the URI is empty or the log
                // is modified. It is added under the index text when that key is absent and
                // replaced when it is present.
                if (IsNew || String.IsNullOrEmpty(LogURI) || IsModified)
                {
                    if (!(m_objDataLog.LogsData.ConstituantSmartValueKeys.Contains(LogIndex.ToString())))
                    {
                        m_objDataLog.LogsData.AddSmartValue(LogIndex.ToString(), smartValue);
                    }
                    else
                    {
                        m_objDataLog.LogsData.
                          SetSmartValue(LogIndex.ToString(), smartValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message carries the method name so the file log shows where a save failed.
                m_errorLog.writeLog (string.Format("TDataLog.Save - {0}", ex.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Reads the shared settings through ReadDataLogLight, then the sampling period,
        /// stop-when-full flag and notification class from the same record. A missing record leaves
        /// all fields as they were, and a value of an unexpected type makes the cast throw, which
        /// is logged here.
        /// </summary>
        public void ReadDataLog(int a_logIndex)
        {
            try
            {
                if (m_objDataLog.LogsData != null)
                {
                    // Runs first so that LogIndex, the URI and the sub-log are set before the
                    // extra fields are read.
                    ReadDataLogLight(m_objDataLog.LogsData, a_logIndex);

                    TObjectMgr.TSmartValue logsInfo = m_objDataLog.LogsData.GetSmartValue(a_logIndex);

                    if (logsInfo != null)
                    {
                        m_samplingPeriod =
                          (TimeSpan)logsInfo.ConstituantSmartValues["samplingPeriod"].GetValue();
                        m_stopWhenFull = (bool)logsInfo.ConstituantSmartValues["stopWhenFull"].GetValue();
                        m_notificationClass =
                          (int)logsInfo.ConstituantSmartValues["notificationClass"].GetValue();
                    }
                }
            }
            catch (Exception ex)
            {
                m_errorLog.writeLog(string.Format("TDataLog.ReadDataLog - {0}", ex.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Fills name, enabled flag, buffer size, property URI and since-notice count from the
        /// record at the given index, then sets LogIndex and the URI. Fields are assigned directly,
        /// so the log does not become modified.
        /// </summary>
        public void ReadDataLogLight(TSmartData a_LogData, int a_logIndex)
        {
            try
            {
                if (a_LogData != null)
                {
                    TObjectMgr.TSmartValue logsInfo = a_LogData.GetSmartValue(a_logIndex);

                    if (logsInfo != null)
                    {
                        m_name = (string)logsInfo.ConstituantSmartValues["name"].GetValue();
                        m_enabled = (bool)logsInfo.ConstituantSmartValues["enabled"].GetValue();
                        m_bufferSize = (int)logsInfo.ConstituantSmartValues["bufferSize"].GetValue();
                        m_propertyURI = (string)logsInfo.ConstituantSmartValues["property"].GetValue();
                        m_sinceNotice =
                          (int)logsInfo.ConstituantSmartValues["sinceNotification"].GetValue();
                        LogIndex = a_logIndex;
                        m_logUri = GetLogUri(a_logIndex);

                        // The kind of configuration is inferred from the entries of config child
                        // 0: a "recurrence" entry means a scheduled log.
                        if (logsInfo.ConstituantSmartValues.Contains("config") && logsInfo.ConstituantSmartValues[
                          "config"].GetSmartValue(0).ConstituantSmartValues.Contains("recurrence"))
                        {
                            m_logType = DatalogType.SimpleLog;

                            TObjectMgr.TSmartValue svConfig = logsInfo.ConstituantSmartValues["config"].GetSmartValue(0);

                            if (svConfig != null)
                            {
                                if (m_ScheduledLog == null)
                                {
                                    m_ScheduledLog = new TScheduleLog();
                                }

                                // An existing schedule object is reused, and its Populate skips
                                // entries in NULL state, so earlier values survive for those
                                // entries.
                                m_ScheduledLog.Populate(svConfig);
                            }
                        }
                        // Checked independently of the schedule test: when child 0 holds both
                        // entries, this block runs last and the log ends up advanced. When it
                        // holds neither, LogType keeps its previous value.
                        if (logsInfo.ConstituantSmartValues.Contains("config") && logsInfo.ConstituantSmartValues[
                          "config"].GetSmartValue(0).ConstituantSmartValues.Contains("triggerPoint"))
                        {
                            // Goes through the setter so the sticky advanced flag is set directly.
                            IsAdvanced = true;
                            m_logType = DatalogType.AdvancedLog;

                            TObjectMgr.TSmartValue svConfig = logsInfo.ConstituantSmartValues["config"].GetSmartValue(0);

                            if (svConfig != null)
                            {
                                if (m_triggeredLog == null)
                                {
                                    m_triggeredLog = new TTriggerLog();
                                }

                                m_triggeredLog.Populate(svConfig);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_errorLog.writeLog (string.Format("TDataLog.ReadDataLogLight - {0}", ex.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Reads every setting from the record keyed by point URI in one pass. LogIndex is left
        /// unchanged, and the URI comes from CheckLogExists rather than from the index.
        /// </summary>
        public void ReadDataLog(string point_uri)
        {
            try
            {
                if (m_objDataLog.LogsData != null)
                {
                    TObjectMgr.TSmartValue logsInfo = m_objDataLog.LogsData.GetSmartValue(point_uri);

                    if (logsInfo != null)
                    {
                        m_name = (string)logsInfo.ConstituantSmartValues["name"].GetValue();
                        m_enabled = (bool)logsInfo.ConstituantSmartValues["enabled"].GetValue();
                        m_bufferSize = (int)logsInfo.ConstituantSmartValues["bufferSize"].GetValue();
                        m_propertyURI = (string)logsInfo.ConstituantSmartValues["property"].GetValue();
                        m_samplingPeriod =
                          (TimeSpan)logsInfo.ConstituantSmartValues["samplingPeriod"].GetValue();
                        m_stopWhenFull = (bool)logsInfo.ConstituantSmartValues["stopWhenFull"].GetValue();
                        m_notificationClass =
                          (int)logsInfo.ConstituantSmartValues["notificationClass"].GetValue();
                        m_sinceNotice =
                          (int)logsInfo.ConstituantSmartValues["sinceNotification"].GetValue();
                        m_logUri = GetLogUri(point_uri);

                        // This overload picks the configuration kind from the declared type of
                        // config child 0, matched against the schedule type id, rather than from
                        // the entry names.
                        if (((IPropertyAttributes)logsInfo.ConstituantSmartValues["config"].GetSmartValue(0).InstanceMetadata).Is.Equals(
                          "melremex:activitySchedule_v1/"))
                        {
                            m_logType = DatalogType.SimpleLog;
                            TObjectMgr.TSmartValue svConfig = logsInfo.ConstituantSmartValues["config"].
                              GetSmartValue(0);

                            if (svConfig != null)
                            {
                                if (m_ScheduledLog == null)
                                {
                                    m_ScheduledLog = new TScheduleLog();
                                }

                                m_ScheduledLog.Populate(svConfig);
                            }
                        }

                        // Same test against the trigger type id, which makes the log advanced.
                        if (((IPropertyAttributes)logsInfo.ConstituantSmartValues["config"].GetSmartValue(0).InstanceMetadata).Is.Equals(
                          "melremex:trendLogTrigger_v1/"))
                        {
                            IsAdvanced = true;
                            m_logType = DatalogType.AdvancedLog;
                            TObjectMgr.TSmartValue svConfig = logsInfo.ConstituantSmartValues["config"].
                              GetSmartValue(0);
                            if (svConfig != null)
                            {
                                if (m_triggeredLog == null)
                                {
                                    m_triggeredLog = new TTriggerLog();
                                }

                                m_triggeredLog.Populate(svConfig);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other read methods, the logged message has no method prefix.
                m_errorLog.writeLog (ex.Message, Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Reloads the log from the device before editing, but only for a saved, unmodified log
        /// whose details the device returns with OP_OK. Because the conditions short-circuit, new
        /// or modified logs are not fetched and their local edits are not overwritten. In every
        /// other case it returns OP_OK without reading.
        /// </summary>
        public TStatus UpdateSmartDataBeforeEdit()
        {
            TStatus status;

            if (!IsNew && !IsModified &&
              m_device.Datalogs.AppDL.RetrieveLogDetailsFromDevice(LogURI) == TStatus.OP_OK)
            {
                try
                {
                    ReadDataLog(LogIndex);
                    status = TStatus.OP_OK;
                }
                catch
                {
                    status = TStatus.OP_STATUS_UNKNOWN;
                }
            }
            else
            {
                return TStatus.OP_OK;
            }
            return status;
        }


        /// <summary>
        /// Creates a new log through the device's factory and copies the settings through its
        /// setters, with the name prefixed, so "Boiler" becomes "Copy of Boiler". PropertyURI and
        /// LogIndex are not copied. The sub-log matching LogType is copied, and clearing IsModified
        /// at the end drops the flags the setters raised. A null result from the factory is
        /// returned as is.
        /// </summary>
        public IDataLog Copy()
        {
            IDataLog result = m_device.Datalogs.CreateDatalog();

            if (result != null)
            {
                result.IsCopied = true;
                result.LogEnabled = LogEnabled;
                result.DataLogName = "Copy of " + DataLogName;
                result.SamplingPeriod = SamplingPeriod;
                result.StopWhenFull = StopWhenFull;
                result.NotificationClass = NotificationClass;
                result.BufferSize = BufferSize;
                result.SinceNotice = SinceNotice;
                result.LogType = LogType;
                if (result.LogType == DatalogType.SimpleLog)
                {
                    result.ScheduledLog = ScheduledLog.Copy();
                }
                else if (result.LogType == DatalogType.AdvancedLog)
                {
                    result.TriggeredLog = TriggeredLog.Copy();
                }
                result.IsModified = false;
            }
            return result;
        }

        /// <summary>
        /// Scans the device's logs for another named log whose name matches, ignoring case, and
        /// skips this log by comparing LogURI values. The loop stops at the first match, so the
        /// count is 0 or 1 and both branches below return true exactly when a match was found.
        /// </summary>
        internal bool DoesNameAlreadyExist(string a_name)
        {
            int sameNameCount = 0;

            foreach (IDataLog dataLog in m_device.Datalogs.DataLogs)
            {
                if (dataLog.DataLogName != string.Empty && dataLog.LogURI != LogURI &&
                  dataLog.DataLogName.ToLower() == a_name.ToLower())
                {
                    sameNameCount++;
                    break;
                }
            }

            if (IsNew)
            {
                if (sameNameCount == 0)
                {
                    return false;
                }
            }
            else if (sameNameCount < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the device registry which object owns the name and treats the answer as a duplicate
        /// unless it is this log. An offline connection, a failed operation or an error in the
        /// output returns false.
        /// </summary>
        private bool DoesCreateDuplicateNameInDevice(string a_name)
        {
            bool foundDLogWithSameName = false;

            if (((IDevice)m_device).ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                return false;
            }

            AppOperation operation = new AppOperation();
            operation.ServerAddress = ((IDevice)m_device).ConnectionInfo.Address;
            operation.RelativeLocation = "/evox/registry/queryForName/";

            operation.InputValue = (TObjectMgr.TSmartValue)TConnectionManager.UniqueInstance.
              CreateStringSmartValue();
            operation.InputValue.SetValue(a_name);

            if (operation.PerformOperation(null, null) == TStatus.OP_OK &&
              operation.HasOutputError() != true)
            {
                if (operation.OutputValue.ConstituantSmartValues.Contains("objectOwned"))
                {
                    string point_uri = operation.OutputValue.
                      ConstituantSmartValues["objectOwned"].GetValue().ToString();

                    // Checked before "trend", so a URI containing both words is handled as a
                    // point; the point is looked up at "/evox" plus the URI plus "/" and its
                    // trimmed name compared.
                    if (point_uri.Contains("point"))
                    {
                        if (m_device.PointsLight.GetPoint("/evox" + point_uri + "/").Name.Trim().
                          Equals(a_name.Trim()))
                        {
                            foundDLogWithSameName = true;
                        }
                    }
                    else if (point_uri.Contains("trend"))
                    {
                        // The index is the fourth part after splitting on '/': "/trend/log/4"
                        // splits into "", "trend", "log", "4", giving 4. The owner is a duplicate
                        // only when that log exists locally and IsSameDataLog says it is not this
                        // one.
                        if (m_device.Datalogs.DataLogs.Count > 0 &&
                          m_device.Datalogs.GetDataLog(Convert.ToInt32(point_uri.Split(new char[] { '/' })[3]))
                          != null)
                        {
                            foundDLogWithSameName = (IsSameDataLog(point_uri, this.LogURI) == false);
                        }
                    }

                    else
                    {
                        // Any other kind of owner holds the name, so it counts as a duplicate.
                        foundDLogWithSameName = true;
                    }
                }
            }
            return foundDLogWithSameName;
        }

        /// <summary>
        /// Check to see if another datalog exists with the same name.
        /// </summary>
        /// <param name="a_name">name of the datalog</param>
        /// <returns>True iff DL with the same name exists.
        /// False iff either same Dlog is being edited or no other Dlog with same name
        /// exists.
        /// </returns>
        public bool IsDuplicateLogName(string a_name)
        {
            bool foundDLogWithSameName = false;

            // Offline, only the local list is checked.
            if (((IDevice)m_device).ConnectionInfo.ConnectionType == ConnectionType.Offline)
            {
                foundDLogWithSameName = DoesNameAlreadyExist(a_name);
            }
            else
            {
                // Connected, the local list is checked first, and the device is queried only when
                // no local match was found.
                if (DoesNameAlreadyExist(a_name) || DoesCreateDuplicateNameInDevice(a_name))
                {
                    foundDLogWithSameName = true;
                }
            }
            return foundDLogWithSameName;
        }

        /// <summary>
        /// Two URLs can provide different addresses to a particular trend log
        /// This method returns true if they match to the same trend log
        /// </summary>
        /// <param name="a_uri1">pointUri of the datalog</param>
        /// <param name="a_uri2">pointUri of the datalog</param>
        /// <returns>True if both match to the same datalof.
        /// False otherwise.
        /// </returns>
        private static bool IsSameDataLog(string a_uri1, string a_uri2)
        {
            bool matchFound = false;

            if (string.CompareOrdinal(a_uri1, a_uri2) == 0)
            {
                matchFound = true;
            }
            else if (!string.IsNullOrEmpty(a_uri1) && !string.IsNullOrEmpty(a_uri2))
            {
                MatchCollection collection1 = m_regExPointUri.Matches(a_uri1);
                MatchCollection collection2 = m_regExPointUri.Matches(a_uri2);

                if (collection1.Count > 0 && collection2.Count > 0)
                {
                    Match firstMatch = collection1[0];
                    Match secondMatch = collection2[0];

                    matchFound = (Convert.ToInt32(firstMatch.Result("${LogIndex}")) ==
                      Convert.ToInt32(secondMatch.Result("${LogIndex}")));
                }
            }
            return matchFound;
        }

        /// <summary>
        /// Hands this log to the device's collection for deletion and turns any exception into
        /// OP_STATUS_UNKNOWN.
        /// </summary>
        public TStatus Remove()
        {
            try
            {
                m_device.Datalogs.DeleteDatalog(this);
                return TStatus.OP_OK;
            }
            catch
            {
                return TStatus.OP_STATUS_UNKNOWN;
            }
        }

        #endregion ( ------------------ PUBLIC METHODS ------------------ )

        /// <summary>
        /// Captures the digits after "trend/log/" in the LogIndex group that IsSameDataLog reads
        /// back. The pattern is compiled once and shared by all instances.
        /// </summary>
        private static readonly Regex m_regExPointUri = new Regex
          (@"trend/log/(?<LogIndex>[\d]+)",
          RegexOptions.Compiled | RegexOptions.CultureInvariant);
        #region IDisposable Members

        /// <summary>
        /// No resources are held, so disposal does nothing.
        /// </summary>
        public void Dispose()
        {

        }

		#endregion

		
	}

    /// <summary>
    /// Scheduled Datalog defines all the properties of a Scheduled Log
    /// </summary>
    internal class TScheduleLog : IScheduleLog
    {
        #region ( ----------------------------MEMBERS---------------------------- )

        /// <summary>
        /// A null value means unset, and UpdateSmartValue writes such an entry as NULL state.
        /// </summary>
        private DateTime? m_startDate;
        private DateTime? m_stopDate;
        private DateTime? m_startTime;
        private DateTime? m_stopTime;
        private TimeSpan? m_duration;
        private IRecurrenceSchedule m_scheduledRecurrence;
        private bool m_isAdvanced;

        #endregion ( -------------------------MEMBERS---------------------------- )

        #region ( ------------------------- PROPERTIES -------------------------- )

        public DateTime? StartDate
        {
            get
            {
                return m_startDate;
            }
            set
            {
                if (m_startDate == value)
                {
                    return;
                }
                // Each setter below raises IsModified and the advanced flag on a real change, but
                // the IsAdvanced getter recomputes the flag on its next read.
                m_startDate = value;
                IsModified = true;
                m_isAdvanced = true;
            }
        }

        public DateTime? StopDate
        {
            get
            {
                return m_stopDate;
            }
            set
            {
                if (m_stopDate == value)
                {
                    return;
                }
                m_stopDate = value;
                IsModified = true;
                m_isAdvanced = true;
            }
        }

        public DateTime? StartTime
        {
            get
            {
                return m_startTime;
            }
            set
            {
                if (m_startTime == value)
                {
                    return;
                }
                m_startTime = value;
                IsModified = true;
                m_isAdvanced = true;
            }
        }

        public DateTime? StopTime
        {
            get
            {
                return m_stopTime;
            }
            set
            {
                if (m_stopTime == value)
                {
                    return;
                }
                m_stopTime = value;
                IsModified = true;
                m_isAdvanced = true;
            }
        }

        public TimeSpan? Duration
        {
            get
            {
                return m_duration;
            }
            set
            {
                if (m_duration == value)
                {
                    return;
                }
                m_duration = value;
                IsModified = true;
                m_isAdvanced = true;

            }
        }

        public IRecurrenceSchedule ScheduledRecurrence
        {
            // Created on first access, so the getter never returns null.
            get { return m_scheduledRecurrence ?? (m_scheduledRecurrence = new TRecurrenceSchedule()); }
            set
            {
                // The assignment takes effect only when a recurrence already exists, for example
                // after the getter has run, and the value is not null; otherwise it is silently
                // ignored.
                if (m_scheduledRecurrence == null || value == null)
                {
                    return;
                }
                m_scheduledRecurrence = value;
                // The new recurrence marks this schedule modified only when it reports a change
                // itself.
                if (m_scheduledRecurrence.IsModified)
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Plain flag raised by setters; Populate does not change it, and TDataLog clears it.
        /// </summary>
        public bool IsModified
        {
            get;
            set;
        }

        public bool IsAdvanced
        {
            get
            {
                // The result is true when the recurrence is advanced or StartDate is set, whatever
                // earlier setters stored.
                if (ScheduledRecurrence.IsAdvanced)
                {
                    m_isAdvanced = true;
                }
                else if (m_startDate != null)
                {
                    m_isAdvanced = true;
                }
                else
                {
                    m_isAdvanced = false;
                }
                return m_isAdvanced;
            }
            set
            {
                m_isAdvanced = value;
            }
        }

        #endregion ( --------------------- PROPERTIES ------------------------- )

        #region ( ---------------------------- METHODS --------------------------- )

        /// <summary>
        /// Does nothing for a null value or one with no entries. Each field is assigned only when
        /// its entry is not in NULL state, so NULL entries keep the values from before. Fields are
        /// assigned directly, so IsModified is untouched.
        /// </summary>
        public void Populate(TObjectMgr.TSmartValue a_svScheduledLog)
        {
            if (a_svScheduledLog != null)
            {
                if (a_svScheduledLog.ConstituantSmartValues.Count > 0)
                {
                    if (a_svScheduledLog.ConstituantSmartValues["startDate"].State !=
                      TObjectMgr.TSmartValue.TPropertyStatus.NULL)
                    {
                        m_startDate =
                          (DateTime)a_svScheduledLog.ConstituantSmartValues["startDate"].
                          GetValue();
                    }

                    if (a_svScheduledLog.ConstituantSmartValues["stopDate"].State !=
                      TObjectMgr.TSmartValue.TPropertyStatus.NULL)
                    {
                        m_stopDate =
                          (DateTime)a_svScheduledLog.ConstituantSmartValues["stopDate"].
                          GetValue();
                    }

                    if (a_svScheduledLog.ConstituantSmartValues["startTime"].State !=
                      TObjectMgr.TSmartValue.TPropertyStatus.NULL)
                    {
                        m_startTime =
                          (DateTime)a_svScheduledLog.ConstituantSmartValues["startTime"].
                          GetValue();
                    }

                    if (a_svScheduledLog.ConstituantSmartValues["stopTime"].State !=
                      TObjectMgr.TSmartValue.TPropertyStatus.NULL)
                    {
                        m_stopTime =
                          (DateTime)a_svScheduledLog.ConstituantSmartValues["stopTime"].
                          GetValue();
                    }

                    if (a_svScheduledLog.ConstituantSmartValues["duration"].State !=
                      TObjectMgr.TSmartValue.TPropertyStatus.NULL)
                    {
                        m_duration =
                          (TimeSpan)a_svScheduledLog.ConstituantSmartValues["duration"].
                          GetValue();
                    }

                    // The recurrence is read only when its entry reports a Count of exactly 8; any
                    // other count leaves the current recurrence unchanged.
                    if (a_svScheduledLog.ConstituantSmartValues["recurrence"].Count == 8)
                    {
                        TObjectMgr.TSmartValue recSchedule = a_svScheduledLog.
                          ConstituantSmartValues["recurrence"];

                        if (recSchedule != null)
                        {
                            // An existing recurrence object is reused and refilled rather than
                            // replaced.
                            if (m_scheduledRecurrence == null)
                            {
                                m_scheduledRecurrence = new TRecurrenceSchedule();
                            }

                            m_scheduledRecurrence.Populate(recSchedule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes each optional field as a value, or puts its entry into NULL state when unset, so
        /// clearing a field here also clears it in the record. The recurrence is written only when
        /// one exists; the field is read rather than the property, so no empty recurrence is
        /// created.
        /// </summary>
        public void UpdateSmartValue(TObjectMgr.TSmartValue a_svScheduledLog)
        {
            if (m_startDate != null)
            {
                a_svScheduledLog.GetSmartValue("startDate").
                  SetValue(m_startDate);
            }
            else
            {
                a_svScheduledLog.ConstituantSmartValues["startDate"].State =
                  TObjectMgr.TSmartValue.TPropertyStatus.NULL;
            }

            if (m_stopDate != null)
            {
                a_svScheduledLog.GetSmartValue("stopDate").
                  SetValue(m_stopDate);
            }
            else
            {
                a_svScheduledLog.ConstituantSmartValues["stopDate"].State =
                  TObjectMgr.TSmartValue.TPropertyStatus.NULL;
            }

            if (m_startTime != null)
            {
                a_svScheduledLog.GetSmartValue("startTime").
                  SetValue(m_startTime);
            }
            else
            {
                a_svScheduledLog.ConstituantSmartValues["startTime"].State =
                  TObjectMgr.TSmartValue.TPropertyStatus.NULL;
            }

            if (m_stopTime != null)
            {
                a_svScheduledLog.GetSmartValue("stopTime").
                  SetValue(m_stopTime);
            }
            else
            {
                a_svScheduledLog.ConstituantSmartValues["stopTime"].State =
                  TObjectMgr.TSmartValue.TPropertyStatus.NULL;
            }

            if (m_duration != null)
            {
                a_svScheduledLog.GetSmartValue("duration").
                  SetValue(m_duration);
            }
            else
            {
                a_svScheduledLog.ConstituantSmartValues["duration"].State =
                  TObjectMgr.TSmartValue.TPropertyStatus.NULL;
            }

            if (m_scheduledRecurrence != null)
            {
                TObjectMgr.TSmartValue recSchedule =
                  a_svScheduledLog.GetSmartValue("recurrence");
                if (recSchedule != null)
                {
                    m_scheduledRecurrence.UpdateSmartValue(recSchedule);
                }
            }
        }

        /// <summary>
        /// Copies the values straight into the new object's fields, so the copy starts unmodified;
        /// its advanced flag is recomputed when IsAdvanced is read. Reading ScheduledRecurrence
        /// creates a recurrence on the source when it has none, so the copy receives a recurrence
        /// copy even then.
        /// </summary>
        public IScheduleLog Copy()
        {
            TScheduleLog result = new TScheduleLog();

            result.m_duration = Duration;
            result.m_startDate = StartDate;
            result.m_startTime = StartTime;
            result.m_stopDate = StopDate;
            result.m_stopTime = StopTime;
            if (ScheduledRecurrence != null)
            {
                result.m_scheduledRecurrence = ScheduledRecurrence.Copy();
            }
            return result;
        }

        #endregion ( ------------------------METHODS--------------------------- )
    }
}
