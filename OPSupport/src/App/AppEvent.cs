/*
 * Reads event-log data from the server by relative path and runs the event-log entry operation.
 * GetEventLogList reads the list atom, builds one path per instance child, then reads all of them
 * together in a single batch. Each private helper builds a new AppObjectRead or AppOperation that
 * carries this object's ServerAddress and runs it. The helper reports success as a bool and hands
 * the result back through a ref parameter, and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using TObjectModel;
using TOPBase;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    public class AppEvent : AppBase
    {
        public AppEvent()
        {

        }
        #region Public Methods
        public bool GetEventLogList(ref TSmartData a_EventLogSmartData)
        {
            bool SmartValue = false;
            TSmartValue ListSmartVaue = null;
            // Each instance value is appended straight onto this path.
            string EventListUri = "/evox/eventLog/eventLog/";
            // The list atom is read first; if that read fails, false is returned and
            // a_EventLogSmartData is left as the caller passed it.
            SmartValue = ExecuteEventRead(EventListUri, ref ListSmartVaue);
            if (SmartValue)
            {
                List<string> urilist = new List<string>();
                // Without an "instances" child, urilist stays empty and the batch read still runs
                // with no objects added.
                if (ListSmartVaue.Contains("instances"))
                {
                    foreach (TSmartValue SubValue in ListSmartVaue.GetSmartValue("instances").ConstituantSmartValues.Values)
                    {
                        // Example: an instance value of 3 gives "/evox/eventLog/eventLog/3".
                        urilist.Add(EventListUri + SubValue.GetValue());
                    }
                }
                SmartValue = ExecuteEventReadinBatch(urilist, ref a_EventLogSmartData);
            }
            return SmartValue;
        }
        public bool GetEventLogBuffer(string a_EventLogUri, ref TSmartValue a_EventSmartValue)
        {
            // The caller's path must end with a slash, because "logBuffer" is appended directly:
            // "/evox/eventLog/eventLog/3/" becomes "/evox/eventLog/eventLog/3/logBuffer".
            string EvoxUri = string.Format("{0}logBuffer", a_EventLogUri);
            return ExecuteEventRead(EvoxUri, ref a_EventSmartValue);
        }
        public bool GetEventLogEntry(ref TSmartValue a_EventSmartValue)
        {
            int a_nRecordRequest = 1;
            // The path always targets instance 1, and the request count of 1 is sent as the
            // obix:int input.
            string EvoxUri = string.Format("/evox/eventLog/eventLog/{0}/getEventLogEntry/", 1);

            TSmartValue inputSmartValue = TSmartValueFactory.CreateSmartValue("obix:int");
            inputSmartValue.SetValue(a_nRecordRequest);

            return ExecuteEventOperation(EvoxUri, inputSmartValue, ref a_EventSmartValue);
        }
        public bool SendAcknowledgement(ref TSmartValue a_ScheduleSmartValue)
        {
            return false;
        }
        #endregion Public Methods

        #region Private Methods 

        private bool ExecuteEventRead(string a_EvoxUri, ref TSmartValue a_SmartValue)
        {
            bool ExecutionResult = false;
            AppObjectRead ReadObject = new AppObjectRead() { ServerAddress = this.ServerAddress };
            ReadObject.AddObject(a_EvoxUri);
            // Success needs both a BAD_OK status and no error recorded for this path; otherwise
            // a_SmartValue keeps the caller's value.
            if (TStatus.BAD_OK == ReadObject.Read(null, null) && !ReadObject.HasError(a_EvoxUri))
            {
                ExecutionResult = true;
            }
            if (ExecutionResult)
            {
                a_SmartValue = ReadObject.GetObjectSmartValue(a_EvoxUri);
            }
            return ExecutionResult;
        }

        private bool ExecuteEventOperation(string a_EvoxUri, TSmartValue a_InputSV, ref TSmartValue a_OutputSV)
        {
            bool ExecutionResult = false;
            AppOperation EventStatusOperation = new AppOperation() { ServerAddress =  this.ServerAddress};
            EventStatusOperation.RelativeLocation = a_EvoxUri;
            // A null input is replaced by a new obix:int, so the operation always has an input
            // value.
            EventStatusOperation.InputValue = (a_InputSV == null) ? TSmartValueFactory.CreateSmartValue("obix:int") : a_InputSV;
            EventStatusOperation.OutputValue = a_OutputSV;

            if (TStatus.BAD_OK == EventStatusOperation.PerformOperation(null, null) && !EventStatusOperation.HasOutputError())
            {
                a_OutputSV = EventStatusOperation.OutputValue;
                ExecutionResult = true;
            }
            else
            {
                // On failure the caller receives the output's Error object in place of a result.
                a_OutputSV = EventStatusOperation.OutputValue.Error;
            }
            return ExecutionResult;
        }

        private bool ExecuteEventReadinBatch(List<string> EvoxUrilist, ref TSmartData a_SmartData)
        {
            bool ExecutionResult = false;
            AppObjectRead ReadObject = new AppObjectRead() { ServerAddress = this.ServerAddress };
            foreach (string EvoxUri in EvoxUrilist)
            {
                ReadObject.AddObject(EvoxUri);
            }

            // Unlike ExecuteEventRead, there is no per-path HasError check here, so success
            // depends only on the overall read status.
            if (TStatus.BAD_OK == ReadObject.Read(null, null))
            {
                a_SmartData = ReadObject.SmartdataCollection;
                ExecutionResult = true;
            }
            return ExecutionResult;
        }

        #endregion Private Methods
    }
}
