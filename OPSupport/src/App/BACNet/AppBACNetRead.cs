using System;
using System.Collections.Generic;
using TObjectModel;
using TOPBase;
using TObjectModel.TObjectMgr;
using TOPKernel;
using System.ComponentModel;

namespace OPSupport.App.BACNet
{
    /// <summary>
    /// Handles reads for BACNet properties using the evoxBACRead RESTful API from the server.
    /// </summary>
    public class AppBACNetRead : AppBase
    {
        /// <summary>
        /// Gets or sets the device ID of the BACNet device location.
        /// </summary>
        public int DeviceID { get; private set; }

        /// <summary>
        /// Gets or sets the BACNet URI of the device location.
        /// </summary>
        public string BACNetAddress { get; private set; }

        /// <summary>
        /// Gets or sets a list of added URIs.
        /// </summary>
        public TSmartData SmartdataCollection { get; private set; }

        /// <summary>
        /// Gets the set of added URIs.
        /// </summary>
        public ICollection<string> AddedURIList
        {
            get
            {
                // Keys are the full URIs including the device prefix, not the bare property URIs.
                return SmartdataCollection.ConstituantSmartValueKeys;
            }
        }

        /// <summary>
        /// Gets the list of BACNet read properties added.
        /// </summary>
        public List<BACNetReadObject> BACNetReadList { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AppBACNetRead"/> class.
        /// </summary>
        /// <param name="a_DeviceID">Device ID of the location.</param>
        public AppBACNetRead(int a_DeviceID)
        {
            this.DeviceID = a_DeviceID;
            // e.g. device 1234 gives "/evox/bacnet/1234/".
            this.BACNetAddress = string.Format("/evox/bacnet/{0}/", a_DeviceID);
            SmartdataCollection = TSmartDataFactory.CreateSmartData();
            BACNetReadList = new List<BACNetReadObject>();
        }



        /// <summary>
        /// Add a BACNet device property to read.
        /// </summary>
        /// <param name="a_BACNetReadObject">The BACNet read object.</param>
        public void AddReadProperty(BACNetReadObject a_BACNetReadObject)
        {
            // Internal URI with BACNet address
            string fullUri = this.FormatFullUri(a_BACNetReadObject.URI);
            // Values are stored under the device-prefixed URI, so lookups must format the URI the
            // same way.
            lock (SmartdataCollection)
            {
                SmartdataCollection.AddSmartValue(fullUri, a_BACNetReadObject.SmartValue);
            }
            lock (BACNetReadList)
            {
                BACNetReadList.Add(a_BACNetReadObject);
            }
        }

        /// <summary>
        /// Gets the smart value of a BACNet Read Object.
        /// </summary>
        /// <param name="a_BACNetReadObject">BACNet Read Object.</param>
        /// <returns>The smart value, or null if the smart value has not finished read process.</returns>
        public TSmartValue GetObjectSmartValue(BACNetReadObject a_BACNetReadObject)
        {
            // Internal URI with BACNet address
            string fullUri = this.FormatFullUri(a_BACNetReadObject.URI);
            TSmartValue value;
            lock (SmartdataCollection)
            {
                value = SmartdataCollection.GetSmartValue(fullUri);
            }
            return value;
        }

        /// <summary>
        /// Determines whether the BACNet Read Object has a value after the read.
        /// </summary>
        /// <param name="a_BACNetReadObject">BACNet Read Object.</param>
        /// <returns><c>true</c> if there is a value; otherwise<c>false</c>.</returns>
        public bool HasValue(BACNetReadObject a_BACNetReadObject)
        {
            bool hasObject = false;
            TSmartValue readSmartValue = this.GetObjectSmartValue(a_BACNetReadObject);
            if (null != readSmartValue)
            {
                TMetadata.TEvoxMetadata readMetadata = readSmartValue.Metadata as TMetadata.TEvoxMetadata;
                if (null != readMetadata)
                {
                    hasObject = readMetadata.IsValType();
                }
            }
            return hasObject;
        }

        /// <summary>
        /// Gets the value of the BACNet Read Object.
        /// </summary>
        /// <param name="a_BACNetReadObject">BACNet Read Object.</param>
        /// <returns>The value, or null.</returns>
        public object GetObjectValue(BACNetReadObject a_BACNetReadObject)
        {
            object value = null;
            TSmartValue readSmartValue = this.GetObjectSmartValue(a_BACNetReadObject);
            if (null != readSmartValue && 
                !(readSmartValue is TSmartError) &&                
                null == readSmartValue.Error)
            {
                value = readSmartValue.GetValue();
            }
            return value;
        }

        /// <summary>
        /// Determines whether the BACNet Read Object has an error after the read.
        /// </summary>
        /// <param name="a_BACNetReadObject">BACNet Read Object.</param>
        /// <returns><c>true</c> if there is an error; otherwise<c>false</c>.</returns>
        public bool HasError(BACNetReadObject a_BACNetReadObject)
        {
            bool hasError = false;
            TSmartValue readSmartValue = this.GetObjectSmartValue(a_BACNetReadObject);
            if (null != readSmartValue)
            {
                if (readSmartValue is TSmartError || null != readSmartValue.Error)
                {
                    hasError = true;
                }
            }
            return hasError;
        }

        /// <summary>
        /// Gets the error message of the BACNet Read Object.
        /// </summary>
        /// <param name="a_BACNetReadObject">BACNet Read Object.</param>
        /// <returns>The error message, or null.</returns>
        public string GetErrorMessage(BACNetReadObject a_BACNetReadObject)
        {
            string errorMessage = null;
            TSmartValue readSmartValue = this.GetObjectSmartValue(a_BACNetReadObject);
            if (null != readSmartValue)
            {
                TSmartError errVal = readSmartValue as TSmartError;
                if (null == errVal && null != readSmartValue.Error)
                {
                    errVal = readSmartValue.Error;
                }
                if (null != errVal)
                {
                    errorMessage = errVal.ErrorMessage;
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Removes every URI added from the smart value collection.
        /// </summary>
        public void ClearAllUri()
        {
            // BACNetReadList is left as is; only the smart value collection is emptied.
            lock (SmartdataCollection)
            {
                SmartdataCollection.ClearContents();
            }
        }

        /// <summary>
        /// Does the Read operation with values which are previously built by
        /// AddReadProperty.
        /// </summary>
        /// <param name="a_backgroundWorker">Background Worker.</param>
        /// <param name="a_eventArgs">Event arguments.</param>
        /// <returns>Status of Read Operation.</returns>
        public TStatus Read(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            // With nothing added, no command is sent, OK is returned, read objects are not
            // refreshed and the event args stay untouched.
            if (this.SmartdataCollection.PropertyCount == 0)
            {
                return TStatus.OK;
            }

            TStatus m_OperationStatus = TStatus.UNINITIALIZED;

            // Perform the command.
            lock (SmartdataCollection)
            {
                // The lock is held for the whole read, so other threads adding or fetching values
                // wait until it ends. InstanceURI is set on every read, so ServerAddress changes
                // take effect.
                SmartdataCollection.InstanceURI = new TEvoxURI(this.ServerAddress);
                TReadCommand readCommand = (TReadCommand)CommunicationLink.CreateCommand(TCommand.CommandType.eReadCommand);
                readCommand.AddItem(this.SmartdataCollection);
                m_OperationStatus = readCommand.Execute();
            }

            // Update BACNet read objects.
            this.UpdateBACNetReadObjects();

            if (null != a_eventArgs && null != a_backgroundWorker)
            {
                // Report back the result.
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = m_OperationStatus;
                }
            }
            return m_OperationStatus;
        }

        private void UpdateBACNetReadObjects()
        {
            lock (BACNetReadList)
            {
                foreach (var item in this.BACNetReadList)
                {
                    // An object whose URI is not in the collection gets whatever GetSmartValue returns
                    // for a missing key.
                    item.SetSmartValue(this.GetObjectSmartValue(item));
                }
            }
        }

        private string FormatFullUri(string a_BacnetPropertyUri)
        {
            // Joins the property URI under the device address from the constructor.
            return URI.Add(this.BACNetAddress, a_BacnetPropertyUri);
        }
    }
}
