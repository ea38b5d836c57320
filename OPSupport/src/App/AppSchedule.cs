using System;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using System.Text;
namespace OPSupport.App
{
    /// <summary>
    /// Wraps schedule create, read, write and delete calls against the server's schedule area, plus
    /// exceptions, members, weekly events and effective views. Every call returns true only when
    /// both the transport status and the per-object or output error check pass.
    /// </summary>
    public class AppSchedule : AppBase
    {
        /// <summary>
        /// Calls the Evox URI to create a new Schedule object 
        /// </summary>
        /// <param name="a_ScheduleSmartValue">Returns Schedule SV</param>
        /// <returns>returns true if operation completes without error</returns>
        public bool CreateSchedule(ref TSmartValue a_ScheduleSmartValue)
        {
            string l = "/evox/schedule/schedule/make";
            // The make operation takes no argument, so an obix:Nil input is sent.
            TSmartValue l_InputSV = TObjectModel.TSmartValueFactory.CreateSmartValue("obix:Nil");
            return this.MakeSchedule(l, l_InputSV, ref a_ScheduleSmartValue);
        }
        /// <summary>
        /// Calls the Evox URI to create a new Schedule Instance at a given instance number 
        /// </summary>
        /// <param name="a_ScheduleInstance">instance number</param>
        /// <param name="a_ScheduleSmartValue">Returns Schedule SV</param>
        /// <returns>returns true if operation completes without error</returns>
        public bool CreateScheduleInstance(int a_ScheduleInstance, ref TSmartValue a_ScheduleSmartValue)
        {
            string l = "/evox/schedule/schedule/makeInstance";
            // The instance number travels as an obix:int input, so the server creates the schedule
            // at that number.
            TSmartValue l_InputSV = TObjectModel.TSmartValueFactory.CreateSmartValue("obix:int");
            l_InputSV.SetValue(a_ScheduleInstance);
            return this.MakeSchedule(l, l_InputSV, ref a_ScheduleSmartValue);
        }
        /// <summary>
        /// Utility method to create a Schedule
        /// </summary>
        private bool MakeSchedule(string a_EvoxUri, TSmartValue a_InputSV, ref TSmartValue a_ScheduleSmartValue)
        {
            // Creation is a two-step call: the operation returns only a relative uri of the new
            // schedule, which is then read back to hand the caller the full object.
            bool l_IsScheduleCreated = false;
            TSmartValue l_OutputSV = TSmartValueFactory.CreateSmartValue("obix:uri");
            if (this.ExecuteOperation(a_EvoxUri, a_InputSV, ref l_OutputSV))
            {
                string l_AbsoluteUri = l_OutputSV.GetValue().ToString();
                // The returned uri is relative to the /evox/ root and must be joined to it before
                // reading, or the read targets the wrong path.
                l_AbsoluteUri = URI.Add("/evox/", l_AbsoluteUri);
                l_IsScheduleCreated = this.ExecuteRead(l_AbsoluteUri, ref a_ScheduleSmartValue);
            }
            else
            {
                // On failure the caller gets the error value from ExecuteOperation instead of a
                // schedule.
                a_ScheduleSmartValue = l_OutputSV;
            }
            return l_IsScheduleCreated;
        }

        /// <summary>
        /// Calls the Evox Uri to read Schedule object
        /// </summary>
        /// <param name="a_ScheduleInstance">Instance number of schedule to read</param>
        /// <param name="a_ScheduleSmartValue">Return Schedule SV </param>
        /// <returns>returns true if operation completes without error</returns>
        public bool ReadSchedule(int a_ScheduleInstance, ref TSmartValue a_ScheduleSmartValue)
        {
            // Produces "/evox/schedule/schedule/{n}/". For instance 5 this gives
            // "/evox/schedule/schedule/5/".
            string l_EvoxUri = BuildScheduleUri(a_ScheduleInstance);
            return this.ExecuteRead(l_EvoxUri, ref a_ScheduleSmartValue);
        }

        /// <summary>
        /// Calls the Evox Uri to write Schedule object
        /// </summary>
        /// <param name="a_ScheduleInstance">Instance number of schedule to write</param>
        /// <param name="a_ScheduleSmartValue">Schedule SV to write</param>
        public bool WriteSchedule(int a_ScheduleInstance, ref TSmartValue a_ScheduleSmartValue)
        {
            string l_EvoxUri = BuildScheduleUri(a_ScheduleInstance);
            // The ref parameter is never reassigned here, so the caller's value is not replaced
            // with the server error on failure.
            return this.ExecuteWrite(l_EvoxUri, a_ScheduleSmartValue);
        }
        /// <summary>
        /// Reads schedule lobby
        /// </summary>
        public bool ReadScheduleLobby(ref TSmartValue a_ScheduleLobbySV)
        {
            return this.ExecuteRead("/evox/schedule/schedule/", ref a_ScheduleLobbySV);
        }
        /// <summary>
        /// Utility method to build Schedule Uri
        /// </summary>
        private string BuildScheduleUri(int a_ScheduleInstance)
        {
            System.Text.StringBuilder l_ScheduleUri = new System.Text.StringBuilder();

            // The trailing slash is kept because other uris are built by appending straight onto
            // this result.
            l_ScheduleUri.AppendFormat("{0}{1}{2}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "/");
            return l_ScheduleUri.ToString();
        }
        public bool DeleteSchedule(int a_ScheduleInstance, ref TSmartValue l_ErrorSV)
        {
            StringBuilder l_Uri = new StringBuilder();
            // For instance 5 this gives "/evox/schedule/schedule/5/delete/".
            l_Uri.AppendFormat("{0}{1}{2}",
               this.BuildScheduleUri(a_ScheduleInstance),
               "delete",
               "/");
            string l_UriString = l_Uri.ToString();
            TSmartValue l_InputSV = TObjectModel.TSmartValueFactory.CreateSmartValue("obix:Nil");
            // The error value is reset first, so a stale value from the caller never survives the
            // call.
            l_ErrorSV = TSmartValueFactory.CreateSmartValue("obix:Nil");
            return this.ExecuteOperation(l_UriString, l_InputSV, ref l_ErrorSV);
        }

        /// <summary>
        /// Calls the Evox Uri to write Schedule Exceptions
        /// </summary>
        public bool WriteException(int a_ScheduleInstance, ref TSmartValue a_ScheduleSmartValue)
        {
            string l_EvoxUri = this.BuildExceptionUri(a_ScheduleInstance);
            return this.ExecuteWrite(l_EvoxUri, a_ScheduleSmartValue);
        }

        /// <summary>
        /// Calls the Evox Uri to Read Schedule Exception
        /// </summary>
        public bool ReadException(int a_ScheduleInstance, ref TSmartValue a_ScheduleSmartValue)
        {
            string l_EvoxUri = this.BuildExceptionUri(a_ScheduleInstance);
            return this.ExecuteRead(l_EvoxUri, ref a_ScheduleSmartValue);
        }

        /// <summary>
        /// Utility method to build Exception Uri
        /// </summary>
        private string BuildExceptionUri(int a_ScheduleInstance)
        {
            System.Text.StringBuilder l_ExceptionUri = new System.Text.StringBuilder();

            // For instance 5 this gives "/evox/schedule/schedule/5/exceptionSchedule/".
            l_ExceptionUri.AppendFormat("{0}{1}{2}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "/exceptionSchedule/");
            return l_ExceptionUri.ToString();
        }


        /// <summary>
        /// Calls the Evox Uri to Add Schedule Members
        /// </summary>
        public bool AddMembers(int a_ScheduleInstance, ref TSmartValue a_MemberListSV)
        {
            StringBuilder l_Uri = new StringBuilder();
            // Format item {2} is used twice, giving "/evox/schedule/schedule/5/memberList/" for
            // instance 5.
            l_Uri.AppendFormat("{0}{1}{2}{3}{2}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "/",
                "memberList");
            string l_UriString = l_Uri.ToString();

            return this.ExecuteWrite(l_UriString, a_MemberListSV);
        }

        /// <summary>
        /// Calls the Evox  Uri to add weeklyschedule day events.
        /// </summary>
        public bool AddWeeklyScheduleEvents(int a_ScheduleInstance, DayOfWeek a_DayOfWeek, ref TSmartValue a_DailySchedule)
        {
            // The server path uses lower-case day names, for example DayOfWeek.Monday becomes
            // "monday".
            string l_DayOfWeekstring = a_DayOfWeek.ToString();
            l_DayOfWeekstring = l_DayOfWeekstring.ToLower();

            System.Text.StringBuilder l_Evoxuri = new StringBuilder();
            // For instance 5 on Monday this gives
            // "/evox/schedule/schedule/5/weeklySchedule/monday/".
            l_Evoxuri.AppendFormat("{0}{1}{4}{2}{4}{3}{4}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "weeklySchedule",
                l_DayOfWeekstring,
                "/");
            string l_EvoxUri = l_Evoxuri.ToString();
            return this.ExecuteWrite(l_EvoxUri, a_DailySchedule);
        }


        /// <summary>
        /// Calls the Evox  Uri to add weeklyschedule events.
        /// </summary>
        public bool AddWeeklyScheduleEvents(int a_ScheduleInstance, ref TSmartValue a_WeeklySchedule)
        {
            System.Text.StringBuilder l_Evoxuri = new StringBuilder();
            // For instance 5 this gives "/evox/schedule/schedule/5/weeklySchedule/", which writes
            // the whole week at once.
            l_Evoxuri.AppendFormat("{0}{1}{3}{2}{3}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "weeklySchedule",
                "/");
            string l_EvoxUri = l_Evoxuri.ToString();
            return this.ExecuteWrite(l_EvoxUri, a_WeeklySchedule);
        }

        /// <summary>
        /// Calls the Evox Uri to view allowed members;
        /// to filter current members pass in all current members uris.
        /// </summary>
        public bool ReadAllowedMembers(int a_ScheduleInstance, TSmartValue a_FilterListSV, ref TSmartValue a_AllowedMembersSV)
        {
            // The uri does not include a_ScheduleInstance, so the same lobby-level operation is
            // called for every schedule.
            string l_EvoxUri = string.Format("{0}{1}", "/evox/schedule/schedule/", "allowedMembers/");
            // The result is preset to Nil before the call, and ExecuteOperation then overwrites it
            // with either output or error.
            a_AllowedMembersSV = TObjectModel.TSmartValueFactory.CreateSmartValue("obix:Nil");
            return this.ExecuteOperation(l_EvoxUri, a_FilterListSV, ref a_AllowedMembersSV);
        }

        /// <summary>
        /// Calls the Evox Uri to read effective schedule
        /// </summary>
        public bool ReadEffectiveSchedule(int a_ScheduleInstance, TSmartValue a_DateRangeSV, ref TSmartValue a_EffectiveScheduleSV)
        {
            StringBuilder l_Uri = new StringBuilder();
            // BuildScheduleUri already ends in "/", so for instance 5 this yields
            // "/evox/schedule/schedule/5/viewEffectiveSchedule/".
            l_Uri.AppendFormat("{0}{1}{2}",
                this.BuildScheduleUri(a_ScheduleInstance),
                "viewEffectiveSchedule",
                "/");
            string l_UriString = l_Uri.ToString();
            return this.ExecuteOperation(l_UriString, a_DateRangeSV, ref a_EffectiveScheduleSV);
        }

        /// <summary>
        /// Calls the Evox Uri for Deleting expired exceptions
        /// </summary>
        public bool DeleteExpiredExceptions(int a_ScheduleInstance, TSmartValue a_DateSV, ref TSmartValue l_ErrorSV)
        {
            StringBuilder l_Uri = new StringBuilder();
            // For instance 5 this gives "/evox/schedule/schedule/5/delExpiredExceptions/".
            l_Uri.AppendFormat("{0}{1}",
                this.BuildScheduleUri(a_ScheduleInstance),
                "delExpiredExceptions/");
            string l_UriString = l_Uri.ToString();
            l_ErrorSV = TSmartValueFactory.CreateSmartValue("obix:Nil");
            return this.ExecuteOperation(l_UriString, a_DateSV, ref l_ErrorSV);
        }


        /// <summary>
        /// Calls the evox Uri to read wwekly schedule for a day.
        /// </summary>
        /// <param name="a_ScheduleInstance">Instance of the schedule to be read</param>
        /// <param name="a_DayOfWeek">weekday whose events are to be read</param>
        /// <param name="a_DailySchedule">Events per day</param>
        /// <returns>returns true if operation completes succecssfully</returns>
        public bool ReadWeeklyScheduleEvents(int a_ScheduleInstance, DayOfWeek a_DayOfWeek, ref TSmartValue a_DailySchedule)
        {
            string l_DayOfWeekstring = a_DayOfWeek.ToString();
            l_DayOfWeekstring = l_DayOfWeekstring.ToLower();

            System.Text.StringBuilder l_Evoxuri = new StringBuilder();
            // This path must match the one built in AddWeeklyScheduleEvents, so that what is read
            // is what was written.
            l_Evoxuri.AppendFormat("{0}{1}{4}{2}{4}{3}{4}",
                "/evox/schedule/schedule/",
                a_ScheduleInstance,
                "weeklySchedule",
                l_DayOfWeekstring,
                "/");
            string l_EvoxUri = l_Evoxuri.ToString();
            return this.ExecuteRead(l_EvoxUri, ref a_DailySchedule);
        }
        /// <summary>
        /// Utility Method to read sv
        /// </summary>
        private bool ExecuteRead(string a_EvoxUri, ref TSmartValue a_SmartValue)
        {
            bool l_IsScheduleRead = false;
            OPSupport.App.AppObjectRead l_appObjectRead = new OPSupport.App.AppObjectRead();
            // A fresh reader is created per call, and it takes this instance's server address and
            // connection info.
            l_appObjectRead.ServerAddress = this.ServerAddress;
            l_appObjectRead.AddObject(a_EvoxUri);

            l_appObjectRead.ConnectionInfo = this.m_ConnectionInfo;

            //Object is added, read from server
            if (l_appObjectRead.Read(null ,null) == TStatus.OK && !l_appObjectRead.HasError(a_EvoxUri))
            {
                l_IsScheduleRead = true;
            }
            // The object value is returned even on failure, so the caller can inspect the error
            // result.
            a_SmartValue = l_appObjectRead.GetObjectSmartValue(a_EvoxUri);
            return l_IsScheduleRead;
        }
        /// <summary>
        /// Utility Method to write sv 
        /// </summary>
        private bool ExecuteWrite(string a_EvoxUri, TSmartValue a_SmartValue)
        {
            bool l_IsSvWritten = false;
            OPSupport.App.AppObjectWrite l_AppObjectWrite = new OPSupport.App.AppObjectWrite();
            l_AppObjectWrite.ServerAddress = this.ServerAddress;
            l_AppObjectWrite.AddObject(a_EvoxUri, a_SmartValue);

            l_AppObjectWrite.ConnectionInfo = this.m_ConnectionInfo;

            // As with reads, the overall status and the per-uri error are both checked.
            if (l_AppObjectWrite.Write(null, null) == TStatus.OK
                && !l_AppObjectWrite.HasError(a_EvoxUri))
            {
                l_IsSvWritten = true;
            }
            else
            {
                // This assignment changes only the local parameter. The caller never sees the
                // error value from a failed write.
                a_SmartValue = l_AppObjectWrite.GetObjectSmartValue(a_EvoxUri);
            }
            return l_IsSvWritten;
        }
        /// <summary>
        /// Utility method to Execute Operation
        /// </summary>
        private bool ExecuteOperation(string a_EvoxUri, TSmartValue a_InputSV, ref TSmartValue a_OutputSV)
        {
            bool l_IsOperationSuccessful = false;
            OPSupport.App.AppOperation l_AppOperation = new OPSupport.App.AppOperation();
            l_AppOperation.ServerAddress = this.ServerAddress;
            l_AppOperation.ConnectionInfo = this.m_ConnectionInfo;
            l_AppOperation.RelativeLocation = a_EvoxUri;
            // A null input is replaced with obix:Nil, so the operation always receives a value.
            l_AppOperation.InputValue = a_InputSV ?? TSmartValueFactory.CreateSmartValue("obix:Nil");
            l_AppOperation.OutputValue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            if (l_AppOperation.PerformOperation(null, null) == TStatus.OK
                && !l_AppOperation.HasOutputError())
            {
                a_OutputSV = l_AppOperation.OutputValue;
                l_IsOperationSuccessful = true;
            }
            else
            {
                // On failure only the Error part of the output is handed back, not the whole
                // output value.
                a_OutputSV = l_AppOperation.OutputValue.Error;
            }
            return l_IsOperationSuccessful;
        }
    }
}
