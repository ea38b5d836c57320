using System;
 using System.ComponentModel;
 using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;
using TMetadata;

namespace OPSupport.App {
    /// <summary>
    /// This AppObjectWriteNoEcho associates with a single data in remote OpenProtocol OPServer. Application can use properties
    /// in this class to configure the relative parameters for this data, and it will fetch the resulting data as
    /// a TSmartValue object upon a successful communication.
    /// 
    /// This AppWriteObject class will issue a Write call to OPServer.
    /// </summary>
    public class AppObjectWriteNoEcho : AppBase {
        private string m_writeUri;
        private TSmartValue m_writeSmartValue;       

        #region PROPERTIES
        /// <summary>Gets or sets full Write object URI.
        /// E.g. "obix://localhost/optest/controllerobject/Benign/value"
        /// </summary>
        public string WriteUri {
            get { return m_writeUri; }
            set {
                // Null or empty is rejected here as in the constructor, so m_writeUri is never
                // null or empty.
                if(String.IsNullOrEmpty(value)) {
                    throw new ArgumentException("value");
                }
                m_writeUri = value;
            }
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Constructor, using Full Object URI (e.g. "obix://localhost/optest/controllerobject/Benign/value")
        /// </summary>
        /// <param name="a_WriteUri">The object URI of the Write.</param>
        public AppObjectWriteNoEcho(string a_WriteUri) {
            if(String.IsNullOrEmpty(a_WriteUri)) {
                throw new ArgumentException("a_WriteUri should not be null or empty.");
            }
            m_writeUri = a_WriteUri;
        }

        /// <summary>
        /// Check whether there is error from the last operation. 
        /// </summary>
        /// <returns>true if error.</returns>
        public bool HasError() {
            bool bError = false;
            // A value is in error either when it is itself a TSmartError or when it carries an
            // attached Error; a null value counts as no error.
            if( m_writeSmartValue != null && (m_writeSmartValue is TSmartError || m_writeSmartValue.Error != null)) {
                    bError = true;
            }
            return bError;
        }

        /// <summary>
        /// Get the error message.
        /// </summary>
        /// <returns>error message, null if not error.</returns>
        public string GetErrorMessage() {
            string strError = null;
            if( m_writeSmartValue != null ) {
                TSmartError error = m_writeSmartValue as TSmartError;
                // A TSmartError takes precedence over an Error attached to an ordinary value.
                if(error == null && m_writeSmartValue.Error != null) {
                    error = m_writeSmartValue.Error;
                }
                if(error != null) {
                    strError = error.ErrorMessage;
                }
            }
            return strError;
        }

        /// <summary>
        /// Get the native TSmartValue class on this Write object. This method should be called after a successful
        /// Write operation.
        /// </summary>
        /// <returns>Native TSmartValue class, null if something wrong, such as IO error, invalid URI.</returns>
        public TSmartValue GetSmartValue() {
            return m_writeSmartValue;
        }

        /// <summary>
        /// Get the object value. This method should be called after a successful Write operation.
        /// Due to the different type of object, this method returns a generic type object.
        /// To get the resulting value, simply cast the result value into the type you retrieved.
        /// 
        /// eg. If you retrieve an integer value, then you should write the following code
        /// 
        ///     object genvalue = a_AppObjectWrite.GetObjectValue();
        ///     if(genvalue != null) {
        ///         int wri_val = (int)genvalue;
        ///     }
        /// </summary>
        /// <returns>The resulting value, null if something wrong, such as IO error, invalid URI.</returns>
        public object GetObjectValue() {
            object val = null;
            // Returns a plain value only for a non-error value whose metadata is a value type; the
            // cast assumes Metadata implements IEvoxMetadata and throws otherwise.
            if( m_writeSmartValue != null && (!(m_writeSmartValue is TSmartError)) && 
                m_writeSmartValue.Error == null && 
                ((IEvoxMetadata)m_writeSmartValue.Metadata).IsValType()) {
                val = m_writeSmartValue.GetValue();
            }
            return val;
        }

        /// <summary>
        /// Set TSmartValue
        /// </summary>
        /// <param name="a_value"></param>
        public void SetValue(TSmartValue a_value) {
            // Stores the reference given, including null; a later Write then adds that value as
            // is.
            m_writeSmartValue = a_value;
        }

        /// <summary>
        /// Set value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of int type.</param>
        public void SetValue(int a_val) {
            // If the factory returns null the previously set value is left unchanged, so a failed
            // SetValue silently keeps the old one; the same holds for every typed overload below.
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:int");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>
        /// SetValue value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of boolean type.</param>
        public void SetValue(bool a_val) {
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:bool");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>
        /// SetValue value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of double type.</param>
        public void SetValue(double a_val) {
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:real");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>
        /// SetValue value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of string type.</param>
        public void SetValue(string a_val) {
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:str");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>
        /// SetValue value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of DateTime type.</param>
        public void SetValue(DateTime a_val) {
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:abstime");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>
        /// SetValue value to be written to OpenProtocol OPServer
        /// </summary>
        /// <param name="a_val">The value of TimeSpan type.</param>
        public void SetValue(TimeSpan a_val) {
            TSmartValue oTSmartValue = TSmartValueFactory.CreateSmartValue("obix:reltime");
            if(oTSmartValue != null) {
                oTSmartValue.SetValue(a_val);
                m_writeSmartValue = oTSmartValue;
            }
        }

        /// <summary>Writes the value, with no worker.</summary>
        public TStatus Write()
        {
            return Write(null, null);
        }

        /// <summary>Write the value to the parameter. This method creates network traffic and blocks until it completes,
        /// therefore, it should be called on a background thread. A worker thread can be
        /// provided here via the BackgroundWorker parameter.</summary>
        /// <param name="a_backgroundWorker">The BackgroundWorker.</param>
        /// <param name="a_eventArgs">Any event args from the BackgroundWorker.</param>
        /// <returns>status</returns>
        public TStatus Write(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs) {
            // The payload holds exactly one value, keyed by m_writeUri, under an instance URI
            // built from ServerAddress; the same key is used below to read the result back.
            TSmartData rWriteSmartData = TSmartDataFactory.CreateSmartData();   
            rWriteSmartData.InstanceURI = new TEvoxURI(this.ServerAddress);
            // If no SetValue call has succeeded, m_writeSmartValue is still null and is added as
            // is.
            rWriteSmartData.AddSmartValue(m_writeUri, m_writeSmartValue);

            TWriteCommand writeCommand = (TWriteCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.WRITE);
            // NoEcho asks the command not to return the written value, so the value read back
            // after a successful write is whatever the payload holds once Execute returns.
            writeCommand.NoEcho = true;
            writeCommand.AddItem(rWriteSmartData);
            TStatus status = writeCommand.Execute();
            // On a non-Ok status the value set before the call is kept, so HasError and
            // GetErrorMessage only reflect errors carried inside the value, not the failed status
            // itself.
            if(status == TStatus.Ok) {
                m_writeSmartValue = rWriteSmartData.GetSmartValue(m_writeUri);
            }

            // The status is copied to the worker result only when both worker and event args are
            // given; a pending cancel replaces the result, so callers must read Cancelled before
            // Result.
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

            // Only ComFailed marks the link as dead; any other failing status still counts as a
            // live connection, and the time stamp is updated on every call, successful or not.
            ConnectionLiveStatus.IsConnectionAlive = !(TStatus.ComFailed.Equals(status));
            ConnectionLiveStatus.LastCommTime = DateTime.Now;

            return status;
        }
        #endregion        
    }
}
