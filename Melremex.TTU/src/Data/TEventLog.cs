/*
 * Clears a server's event log by sending one operation to a fixed relative location, with nil
 * input and output values, and reports the result as a boolean. The constructor checks and stores
 * the server address, and ClearLog reads it on each call. ClearLog does not let exceptions escape:
 * it prints their message to the console and returns false.
 */
using System;
using OPSupport.App;
using TOPBase;
using TObjectModel;

namespace Melremex.TTU.Data
{
    internal class TEventLog : IEventLog
    {
        private const string EVENT_LOG_1_CLEAR_LOG = "/evox/eventLog/eventLog/1/clearLog/";

        // Properties
        // ------------------------------------------------------------------

        internal string ServerAddress { get; private set; }

        // Constructors and destructors
        // ------------------------------------------------------------------

        internal TEventLog(string a_ServerAddress)
        {
            // Empty strings are rejected as well as null, so ServerAddress is never empty once an
            // instance exists.
            if (string.IsNullOrEmpty(a_ServerAddress)) throw new ArgumentNullException("a_ServerAddress");

            //  Success
            ServerAddress = a_ServerAddress;
        }

        // Public methods
        // ------------------------------------------------------------------

        public bool ClearLog()
        {
            bool l_Status;

            try
            {
                AppOperation l_ClearLogOp = new AppOperation();
                l_ClearLogOp.ServerAddress = this.ServerAddress;
                l_ClearLogOp.RelativeLocation = TEventLog.EVENT_LOG_1_CLEAR_LOG;
                l_ClearLogOp.InputValue = TSmartValueFactory.CreateSmartValue("obix:Nil");
                l_ClearLogOp.OutputValue = TSmartValueFactory.CreateSmartValue("obix:Nil");

                // Success needs an OK status from the operation and also no error in its output;
                // the output check runs only when the status is already OK.
                l_Status = l_ClearLogOp.PerformOperation(null, null).Equals(TStatus.STATUS_OK);
                if (l_Status) l_Status = !l_ClearLogOp.HasOutputError();
            }
            catch (Exception l_e)
            {
                // The exception is not rethrown, so callers can only tell a failure from the false
                // result.
                Console.WriteLine(string.Format("Error while clearing log: {0}", l_e.Message));
                l_Status = false;
            }

            return l_Status;
        }
    }
}
