/*
 * Reads the alarm state of a controller. Notification classes are fetched from /evox/alarm/nc and
 * cached in NotificationClassList. The getAlarmSummary operation then lists the points in alarm,
 * their data is read in one batch, and each point becomes an AlarmPoint row in AlarmSummary. Each
 * row's class name and acknowledgement flag come from matching its class ID against the cached
 * classes, so ReadAlarmSummary loads that cache first when it is empty. GetHighiestAlarm reruns
 * the whole read and returns the severity kept in m_higestAlarm. The read methods swallow
 * exceptions and report only through TStatus or a zero count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    public class AppAlarms : OPSupport.App.AppBase
    {

        /// <summary>
        /// One row of the alarm summary, built by ReadAlarmSummary from a point's smart value and
        /// its matching notification class.
        /// </summary>
        public struct AlarmPoint
        {
            /// <summary>
            /// 1-based position in the order rows were added during the read that built this
            /// summary.
            /// </summary>
            public int Index;
            public string PointURI;
            public string PointName;
            public AlarmState AlarmState;
            /// <summary>
            /// Zero when the point has no readable int notificationClass value; a class name is
            /// then found only if some cached class has ID 0.
            /// </summary>
            public int NotificationClassID ;
            public string NotificationClassName;
            /// <summary>
            /// Taken from the class's ackRequired entry for this row's state; false when the class
            /// or that entry is missing.
            /// </summary>
            public Boolean AckRequired;
            /// <summary>
            /// default(DateTime) when the point has no time stamp for its state.
            /// </summary>
            public DateTime AlarmTimeStamp;
        }


        #region Members
        private IDevice m_Device;
        /// <summary>
        /// Reset by each successful summary read, only ever lowered by row class IDs, and read back
        /// by GetHighiestAlarm.
        /// </summary>
        private AlarmSevierity m_higestAlarm = AlarmSevierity.None;
        List<AlarmPoint> m_AlarmSummary;
        private List <NotificationClass> m_NotificationClassList;
        Dictionary <string,  TSmartValue>  m_PointsInAlarms;
        #endregion

        #region Constructors
        public AppAlarms()
            : base()
        {
        }
        #endregion
        public IDevice Device
        {
            set
            {
                m_Device = value;
            }
            get
            {
                return m_Device;
            }
        }

        /// <summary>
        /// Created lazily so callers never get null. Each ReadAlarmSummary call that gets the
        /// summary replaces the rows here.
        /// </summary>
        public List <AlarmPoint> AlarmSummary
        {
            get
            {
                if(m_AlarmSummary == null)
                    m_AlarmSummary = new List<AlarmPoint>();       
                return m_AlarmSummary;
            }
            protected set
            {
                m_AlarmSummary = value;
            }
        }

        /// <summary>
        /// Created lazily; ReadNotificationClass appends to this list, and ReadAlarmSummary treats
        /// an empty list as not yet loaded.
        /// </summary>
        public List<NotificationClass> NotificationClassList
        {
            get
            {
                if (m_NotificationClassList == null)
                    m_NotificationClassList = new List<NotificationClass>();
                return m_NotificationClassList; 
            }
            internal set
            {
                m_NotificationClassList = value;
            }
        }

        public Dictionary<string, TSmartValue> PointsInAlarms
        {
            get
            {
                if (m_PointsInAlarms == null)
                    m_PointsInAlarms = new Dictionary<string, TSmartValue>();
                return m_PointsInAlarms;
            }
            internal set
            {
                m_PointsInAlarms = value;
            }
        }

        /// <summary>
        /// Reads the class summary, then all listed instances in one batched read, and appends a
        /// NotificationClass for each instance that came back without error. Success means only
        /// that the batch read returned data, even if no instance passed the checks. Entries are
        /// added to any already present, and ReadAlarmSummary calls this only while the list is
        /// empty.
        /// </summary>
        public TStatus ReadNotificationClass()
        {
            TStatus status = TStatus.Failure;
            try
            {
                TSmartValue ncSummary = TControllerInfo.ReadController(ServerAddress, "/evox/alarm/nc");

                if (ncSummary != null)
                {

                    // get all the instance URIs from the summary result
                    ArrayList ncRelativeURIs = new ArrayList();
                    if (ncSummary.ConstituantSmartValues.Contains("instances"))
                    {
                        TSmartValue instancesSV = ncSummary.GetSmartValue("instances");

                        foreach (string key in instancesSV.ConstituantSmartValues.Keys)
                        {
                            string instanceURI = instancesSV.ConstituantSmartValues[key].GetValue().ToString();
                            // Instance values are relative names; e.g. a value of "x" becomes
                            // "/evox/alarm/nc/x", which is also the key used to pick that instance
                            // out of the batch result below.
                            ncRelativeURIs.Add("/evox/alarm/nc/" + instanceURI);
                        }
                    }

                    TSmartData nc = TControllerInfo.ReadController(ServerAddress,ncRelativeURIs);

                    if (nc != null)
                    {
                        foreach (string ncRelativeURI in ncRelativeURIs)
                        {
                            TSmartValue ncInstanceSV = nc.GetSmartValue(ncRelativeURI);

                            if (ncInstanceSV != null && 
                                ((ncInstanceSV as TSmartError) == null) &&
                                ((ncInstanceSV.Error) == null))
                            {
                                TSmartValue priority = ncInstanceSV.GetSmartValue("priority");

                                NotificationClass notificationInfo = new NotificationClass();
                                // These unboxing casts throw when a field is missing or not of
                                // that type. The catch below then ends the loop with Failure,
                                // keeping the classes already added.
                                notificationInfo.ID = (int) GetValueFromConstituentSV(ncInstanceSV, "ID");
                                notificationInfo.Name = (string)GetValueFromConstituentSV(ncInstanceSV, "name");
                                // The priority is the offNormal entry of the instance's priority
                                // value. A null priority makes the helper return null, so this
                                // cast throws as well.
                                notificationInfo.priority  = (int)GetValueFromConstituentSV(priority, "offNormal");
                                // Kept so ReadAlarmSummary can later read ackRequired from the
                                // class.
                                notificationInfo.NCSmartValue = ncInstanceSV;

                                NotificationClassList.Add(notificationInfo);
                            }
                        }
                        status = TStatus.Success;
                    }
                }
            }
            catch (Exception)
            {
            }
            return status;
        }

        /// <summary>
        /// Counts the summary entries that carry an initiator, without reading any points. Unlike
        /// ReadAlarmSummary, it keeps duplicate initiators, so a point listed twice counts twice.
        /// Any failure gives 0.
        /// </summary>
        public int GetActiveAlarmsCount()
        {
            int alarmCount = 0;
            try
            {
                TSmartValue outSV = null;
                TSmartValue inSV = TSmartValueFactory.CreateSmartValue("obix:Nil");
                TStatus status = DoOperation("/evox/alarm/getAlarmSummary", inSV, ref outSV);
                if (status == TStatus.Success)
                {
                    if (outSV != null)
                    {
                        foreach (TSmartValue sv in outSV.ConstituantSmartValues.Values)
                        {
                            if (sv != null && sv.Contains("initiator"))
                            {
                                alarmCount++;
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }

            return alarmCount;
        }


        /// <summary>
        /// Method queries the Server and reads the list of active alarms available on the server
        /// </summary>
        /// <returns>Status of the operation</returns>
        public TStatus ReadAlarmSummary(BackgroundWorker backgroundWorker, DoWorkEventArgs doworkEventArgs)
        {
            TStatus status = TStatus.Failure;

            try
            {
                // Class names and ack flags below come from this cache, so it is loaded first. Its
                // status is ignored; if loading failed, rows get empty names and false ack flags.
                if (NotificationClassList.Count == 0)
                {
                    // The worker may be null, as GetHighiestAlarm passes. ReportProgress throws
                    // unless the worker has WorkerReportsProgress set, and that exception would
                    // end this method with Failure.
                    if(backgroundWorker !=null)
                        backgroundWorker.ReportProgress(25, "Getting notification class list...");
                    ReadNotificationClass();
                }
                TSmartValue outSV = null;
                if (backgroundWorker != null)
                    backgroundWorker.ReportProgress(40, "Getting alarm summary list...");
                // outSV stays null unless the operation succeeds without an output error (see
                // DoOperation), hence the null check below.
                status = DoOperation("/evox/alarm/getAlarmSummary", null , ref outSV);

                if (status == TStatus.Success)
                {
                    if (outSV != null)
                    {
                        int sno = 0;
                        // Each read lists the alarms of now alone.
                        AlarmSummary.Clear();
                        // Reset before the rows are rebuilt, so the stored severity reflects only
                        // this read.
                        m_higestAlarm = AlarmSevierity.None;

                        ArrayList relativeURIList = new ArrayList();
                        foreach (TSmartValue sv in outSV.ConstituantSmartValues.Values)
                        {
                            if (sv != null && sv.Contains("initiator"))
                            {
                                string alarmRelativeURI = (string)sv.GetSmartValue("initiator").GetValue();
                                // An initiator is a path below /evox; e.g. "/p" becomes "/evox/p".
                                // A point named by several summary entries is read and listed only
                                // once.
                                if (!relativeURIList.Contains("/evox" + alarmRelativeURI))
                                    relativeURIList.Add("/evox" + alarmRelativeURI);
                            }
                        }

                        if (backgroundWorker != null)
                            backgroundWorker.ReportProgress(60, "Getting alarm points data ...");
                        // All points are read in one batched call. The list is empty when no entry
                        // has an initiator.
                        TSmartData pointList = TControllerInfo.ReadController(ServerAddress, relativeURIList);

                        if (pointList != null)
                        {
                            foreach (string pointURI in relativeURIList)
                            {
                                // pointSV may be null or an error. The helpers then yield null, so
                                // the row still gets added with a null name and class ID 0 rather
                                // than being skipped.
                                TSmartValue pointSV = pointList.GetSmartValue(pointURI);

                                AlarmPoint ap = new AlarmPoint();
                                ap.Index = ++sno;
                                ap.PointURI = pointURI;
                                ap.PointName = (string)GetValueFromConstituentSV(pointSV, "name");
                                // as int? gives null for a missing or non-int value, so the ??
                                // falls back to 0.
                                ap.NotificationClassID = (GetValueFromConstituentSV(pointSV, "notificationClass") as int?) ?? 0;


                                string notificationClassName = string.Empty;
                                TSmartValue ncSmartValue = null;
                                // Linear search where the first class with an equal ID wins.
                                // Boxing ncinfo.ID into object still compares by value, because
                                // both sides are int.
                                foreach (NotificationClass ncinfo in NotificationClassList)
                                {
                                    object id = ncinfo.ID;
                                    if (id.Equals(ap.NotificationClassID))
                                    {
                                        notificationClassName = ncinfo.Name ;
                                        ncSmartValue = ncinfo.NCSmartValue;
                                        break;
                                    }
                                }
                                
                                ap.NotificationClassName = notificationClassName;


                                int eventState = (GetValueFromConstituentSV(pointSV, "eventState") as int?) ?? 0;
                                // Values below 3 are cast directly, e.g. 1 becomes (AlarmState)1;
                                // every value of 3 or more becomes offNormal.
                                if (eventState < 3)
                                {
                                    ap.AlarmState = (AlarmState)eventState;
                                }
                                else
                                {
                                    ap.AlarmState = AlarmState.offNormal;
                                }
                                // ncSmartValue is null when no class matched, which makes the flag
                                // false.
                                ap.AckRequired = GetAcknowledgementStatus(ncSmartValue, ap.AlarmState);
                                // GetEventTimeStamp returns string.Empty when the point has no
                                // time stamps. as DateTime? turns that, or any non-DateTime value,
                                // into null, so the row gets default(DateTime).
                                ap.AlarmTimeStamp = (GetEventTimeStamp(pointSV, ap.AlarmState) as DateTime?) ?? default(DateTime);

                                AlarmSummary.Add(ap);

                                // The class ID serves as the severity number. It replaces the
                                // stored value only when it is positive and below it as an int, so
                                // across rows the stored value can only go down.
                                int currentAlarmSev = ap.NotificationClassID  ;

                                if(currentAlarmSev > 0 && currentAlarmSev < (int)m_higestAlarm)
                                {
                                    m_higestAlarm = (AlarmSevierity)currentAlarmSev;
                                }
                            }
                        }

                        // Success is reported even when the batched point read returned null,
                        // which leaves AlarmSummary empty.
                        status = TStatus.Success;
                    }

                }

            }
            catch (Exception)
            {
            }
            return status;
        }

        /// <summary>
        /// Rereads the summary from the server before returning the stored severity, which replaces
        /// the rows in AlarmSummary.
        /// </summary>
        public AlarmSevierity GetHighiestAlarm()
        {
            ReadAlarmSummary(null,null);
            return m_higestAlarm;
        }

        /// <summary>
        /// Looks up the eventTimeStamps child keyed by the state's enum name, e.g. "offNormal". It
        /// returns null when that key is absent, and string.Empty when the point or its
        /// eventTimeStamps entry is missing or an error.
        /// </summary>
        static object GetEventTimeStamp(TObjectModel.TObjectMgr.TSmartValue smartvalue, AlarmState alarmState)
        {
            if (smartvalue != null && ((smartvalue as TSmartError) == null) &&
                ((smartvalue.Error) == null))
            {
                if (smartvalue.ConstituantSmartValues.Contains("eventTimeStamps"))
                    return GetValueFromConstituentSV(smartvalue.ConstituantSmartValues["eventTimeStamps"], alarmState.ToString());
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the ackRequired child keyed by the state's enum name; a missing, error or non-bool
        /// value gives false.
        /// </summary>
        static bool GetAcknowledgementStatus(TSmartValue ncSV, AlarmState alarmState)
        {
            if (ncSV != null && ((ncSV as TSmartError) == null) &&
                ((ncSV.Error) == null))
            {
                if (ncSV.ConstituantSmartValues.Contains("ackRequired"))
                    return (GetValueFromConstituentSV(ncSV.ConstituantSmartValues["ackRequired"], alarmState.ToString()) as bool?) ?? false;
            }

            return false;
        }

        /// <summary>
        /// Returns the raw value of a named child. It returns null when the parent or the child is
        /// null, is a TSmartError, or carries an Error, so callers must cast or use as on the
        /// result.
        /// </summary>
        static object GetValueFromConstituentSV(TObjectModel.TObjectMgr.TSmartValue smartvalue, string subkey)
        {
            if (smartvalue != null && ((smartvalue as TSmartError) == null) &&
                ((smartvalue.Error) == null))
            {
                if (smartvalue.ConstituantSmartValues.Contains(subkey))
                {
                    TSmartValue sv = smartvalue.ConstituantSmartValues[subkey];
                    if (sv != null && ((sv as TSmartError) == null) &&
                        ((sv.Error) == null))
                    {
                        return sv.GetValue();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs one operation call through a new AppOperation against this ServerAddress. OutSV is
        /// replaced only when the call succeeds and reports no output error, so in every other case
        /// it keeps the caller's value. Because the status comes from PerformOperation, Success can
        /// come back with OutSV unchanged; an exception yields Failure.
        /// </summary>
        private TStatus DoOperation(string relativeLocation, TSmartValue InSV, ref TSmartValue OutSV)
        {
            TStatus status = TStatus.Failure;

            try
            {
                AppOperation app = new AppOperation();
                app.ServerAddress = this.ServerAddress;
                app.InputValue = InSV;
                app.OutputValue = OutSV;
                app.RelativeLocation = relativeLocation;

                status = app.PerformOperation(null, null);

                if (status == TStatus.Success)
                {
                    if (!app.HasOutputError())
                    {
                        OutSV = app.OutputValue;
                    }
                }

            }
            catch (Exception)
            {
            }
            return status;
        }

    }


}
