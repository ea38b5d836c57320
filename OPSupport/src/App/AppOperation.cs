using System;
 using System.ComponentModel;
 using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;
using TMetadata;

namespace OPSupport.App
{
    /// <summary>
    /// This AppOperation associates with a single data in remote OpenProtocol OPServer. Application can use properties
    /// in this class to configure the relative parameters for this data, and it will fetch the resulting data as
    /// a TSmartValue object upon a successful communication.
    /// 
    /// This AppOperation class will issue a Operation call to OPServer.
    /// </summary>
    public class AppOperation: AppBase
    {
        #region PROPERTIES

        #region PUBLIC
       
        /// <summary>Gets or sets the relative location e.g. /presentValue to the server address.</summary>
        /// <value>The full path to the method or operation. For a frame as follows: myFolder/setName/localVariables/milk, a valid
        /// relative location is localVariables/milk The name of the set is not included in the relative name. 
        /// This string is relative to the server address and may not start with a slash</value>
        public String RelativeLocation { get; set; }

        /// <summary>Gets or sets the input TSmartValue .</summary>
        public TSmartValue InputValue { get; set; }

        /// <summary>Gets or sets the output TSmartValue .</summary>
        public TSmartValue OutputValue { get; set; }

        /// <summary>
        /// Check whether there is error from the output value. 
        /// </summary>
        /// <returns>true if error.</returns>
        public bool HasOutputError()
        {
            bool bError = false;
            // Reads the property once so both checks test the same object.
            TSmartValue output = this.OutputValue;
            if (output != null && (output is TSmartError || output.Error != null))
            {
                bError = true;
            }
            return bError;
        }

        /// <summary>
        /// Get the output error message.
        /// </summary>
        /// <returns>error message, null if not error.</returns>
        public string GetOutputErrorMessage
        {
            get 
            {
                string strError = null;
                TSmartValue output = this.OutputValue;
                if (output != null)
                {
                    // A TSmartError output takes precedence over an Error attached to an ordinary
                    // output value.
                    TSmartError error = output as TSmartError;
                    if (error == null && output.Error != null)
                    {
                        error = output.Error;
                    }
                    if (error != null)
                    {
                        strError = error.ErrorMessage;
                    }
                }
                return strError;
            }

        }

        #endregion

        #endregion

        #region METHODS

         #region PRIVATE
        /// <summary>A private method so that the background worker thread can perform the Operation call.</summary>
        private TStatus DoOperation()
        {
            TStatus status = TStatus.Ok;

            bool bOnline = true;

            // Offline mode skips the network entirely and reports Ok, so callers cannot tell an
            // offline no-op from a real success by status alone.
            if (m_ConnectionInfo != null)
            {
                if (m_ConnectionInfo.ConnectionType == ConnectionType.Offline)
                {
                    bOnline = false;
                    DoOfflineOperation();
                    status = TStatus.Ok;
                }
            }

            if (bOnline)
            {
                TOperationCommand operationCommand = (TOperationCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.OPERATION);

                // The relative location is joined to ServerAddress, so it should not start with a
                // slash; a null RelativeLocation reaches here from the first PerformOperation
                // overload because that overload does not check it.
                string oComURIStr = URI.Add(ServerAddress, RelativeLocation);

                operationCommand.URI = new TEvoxURI(oComURIStr);
                operationCommand.InputValue = this.InputValue;
                operationCommand.OutputValue = this.OutputValue;

                status = operationCommand.Execute();
                // The command may replace the output object; the property is updated so callers
                // read the server's result rather than the object they passed in.
                if (OutputValue != operationCommand.OutputValue)
                {
                    OutputValue = operationCommand.OutputValue;
                }
            }

            // Only ComFailed marks the link as dead; the time stamp is updated even in offline
            // mode, where status is always Ok.
            ConnectionLiveStatus.IsConnectionAlive = !(TStatus.ComFailed.Equals(status));
            ConnectionLiveStatus.LastCommTime = DateTime.Now;

            return status;
        }
         #endregion

         #region PUBLIC 
        /// <summary>Perform  Operation. 
        /// For Information on Object Types, see documentation for each Object Type
        /// This method creates network traffic and blocks until it completes, therefore, it should be called on a background thread.
        /// A worker thread can be provided here via the BackgroundWorker parameter.</summary>
        /// <param name="a_strRelativeLocation">Relative location</param>
        /// <param name="a_InputSV">Input TsmartValue</param>
        /// <param name="a_OutputSV">output TsmartValue</param>
        /// <param name="a_backgroundWorker">The BackgroundWorker.</param>
        /// <param name="a_eventArgs">Any event args from the BackgroundWorker.</param>
        /// <returns>status of the communications processing</returns>
        public TStatus PerformOperation(String a_strRelativeLocation, TSmartValue a_InputSV, TSmartValue a_OutputSV, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            // Only ServerAddress is checked here; the relative location, input and output are
            // taken as given and overwrite any values set before.
            if (this.ServerAddress == null)
            {
                throw new ArgumentException("Set Server address and try again");
            }

            RelativeLocation = a_strRelativeLocation;
            InputValue = a_InputSV;
            OutputValue = a_OutputSV;

            TStatus status = DoOperation();

            // The result is set only when both worker and args are given, and a pending cancel
            // replaces it.
            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>Perform Operations. 
        /// For Information on Object Types, see documentation for each Object Type
        /// This method creates network traffic and blocks until it completes, therefore, it should be called on a background thread.
        /// A worker thread can be provided here via the BackgroundWorker parameter.</summary>
        /// <param name="a_backgroundWorker">The BackgroundWorker.</param>
        /// <param name="a_eventArgs">Any event args from the BackgroundWorker.</param>
        /// <returns>status of the communications processing</returns>
        public TStatus PerformOperation(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            if (this.ServerAddress == null)
            {
                throw new ArgumentException("Set Server address and try again");
            }

            // This overload relies on properties set beforehand, so it also requires
            // RelativeLocation; InputValue and OutputValue may still be null.
            if (RelativeLocation == null)
            {
                throw new ArgumentException("Relative Location not set");
            }

            TStatus status = DoOperation();

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>Performs the operation set up in the properties, with no worker.</summary>
        public TStatus PerformOperation()
        {
            return PerformOperation(null, null);
        }

        /// <summary>Performs the operation at a relative location, with no input or output value.</summary>
        public TStatus PerformOperation(String a_strRelativeLocation)
        {
            return PerformOperation(a_strRelativeLocation, null, null, null, null);
        }

        /// <summary>Performs the operation at a relative location, with no worker.</summary>
        public TStatus PerformOperation(String a_strRelativeLocation, TSmartValue a_InputSV, TSmartValue a_OutputSV)
        {
            return PerformOperation(a_strRelativeLocation, a_InputSV, a_OutputSV, null, null);
        }

          #endregion

        #endregion

        #region Offline related methods

        private void DoOfflineOperation()
        {
            
        }

        #endregion

    }
}
