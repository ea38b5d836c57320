/*
 * Collects device object URIs in a TSmartData, reads their values from the device, and answers
 * per-URI questions about the result. Callers add URIs with AddObject, call Read, then use
 * HasError, GetErrorMessage, HasValue or GetObjectValue; ClearAllUri empties the set for reuse.
 * Read sends everything in a single read command unless CalculateBatchSize gives a limit that the
 * set exceeds. In that case BatchRead splits the set into groups inside one command and copies the
 * returned values back by key. Adding, lookup, clearing and Read lock the collection itself, and
 * Read and both BatchRead overloads record connection liveness in ConnectionLiveStatus.
 */
namespace OPSupport.App
{
    using OPSupport.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using TOPBase;
    using TOPKernel;
	using TMetadata;

    public class AppObjectRead : AppBase
    {
        public AppObjectRead()
        {
            // Each instance owns its collection, and the setter is private, so the object used as
            // the lock does not change after construction.
            SmartdataCollection = TObjectModel.TSmartDataFactory.CreateSmartData();
        }

        public ICollection<string> AddedURIList
        {
            get
            {
                return this.SmartdataCollection.ConstituantSmartValueKeys;
            }
        }

        public TSmartData SmartdataCollection
        {
            get;
            private set;
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        public void AddObject(string a_strRelativeLocation)
        {
            // Calls the two-argument overload, which takes the same lock again; this does not
            // block because Monitor locks are re-entrant.
            lock (this.SmartdataCollection)
            {
                this.AddObject(a_strRelativeLocation, null);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_SV">The a_ SV.</param>
        public void AddObject(string a_strRelativeLocation, TSmartValue a_SV)
        {
            // The one-argument overload passes null here, which queues a URI for reading without a
            // starting value.
            lock (this.SmartdataCollection)
            {
                this.SmartdataCollection.AddSmartValue(a_strRelativeLocation, a_SV);
            }
        }

        /// <summary>
        /// Determines whether [has error] [the specified a_str relative location].
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <returns>
        /// 	<c>true</c> if [has error] [the specified a_str relative location]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasError(string a_strRelativeLocation)
        {
            // An error shows up in two ways: the stored value is itself a TSmartError, or it
            // carries one in Error. An unknown URI gives false.
            bool hasError = false;
            TSmartValue sv = this.GetObjectSmartValue(a_strRelativeLocation);
            if (sv != null)
            {
                if (sv is TSmartError || sv.Error != null)
                {
                    hasError = true;
                }
            }
            return hasError;
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        public string GetErrorMessage(string a_strRelativeLocation)
        {
            // Uses the value itself when it is a TSmartError, and otherwise its Error. Returns
            // null for unknown URIs and for values without an error.
            string errorMsg = null;
            TSmartValue sv = this.GetObjectSmartValue(a_strRelativeLocation);
            if (sv != null)
            {
                TSmartError error = sv as TSmartError;
                if (error == null && sv.Error != null)
                {
                    error = sv.Error;
                }
                if (error != null)
                {
                    errorMsg = error.ErrorMessage;
                }
            }
            return errorMsg;
        }

        /// <summary>
        /// Gets the object SmartValue.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <returns>TSmartValue</returns>
        public TSmartValue GetObjectSmartValue(string a_strRelativeLocation)
        {
            // The lookup runs under the collection lock so it cannot interleave with Read or
            // ClearAllUri.
            TSmartValue value2;
            lock (this.SmartdataCollection)
            {
                value2 = this.SmartdataCollection.GetSmartValue(a_strRelativeLocation);
            }
            return value2;
        }

        /// <summary>
        /// Determines whether [has value] [the specified a_str relative location].
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <returns>
        /// 	<c>true</c> if [has value] [the specified a_str relative location]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasValue(string a_strRelativeLocation)
        {
            // True only when the metadata is TEvoxMetadata and it reports a value type; other
            // metadata or an unknown URI gives false.
            bool hasValue = false;
            TSmartValue smartvalue = this.GetObjectSmartValue(a_strRelativeLocation);
            if (smartvalue != null)
            {
                TEvoxMetadata evoxmetaData = smartvalue.Metadata as TEvoxMetadata;
                if (evoxmetaData != null)
                {
                    hasValue = evoxmetaData.IsValType();
                }
            }
            return hasValue;
        }

        /// <summary>
        /// Gets the object value.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        public object GetObjectValue(string a_strRelativeLocation)
        {
            // Returns null both for unknown URIs and for values with errors, so a null result
            // alone does not say which; HasError does.
            object objValue = null;
            TSmartValue sv = this.GetObjectSmartValue(a_strRelativeLocation);
            if (sv != null && !(sv is TSmartError) && sv.Error == null)
            {
                objValue = sv.GetValue();
            }
            return objValue;
        }

        /// <summary>
        /// Clears all URI.
        /// </summary>
        public void ClearAllUri()
        {
            lock (this.SmartdataCollection)
            {
                this.SmartdataCollection.ClearContents();
            }
        }

        /// <summary>Reads every added URI, with no worker.</summary>
        public TStatus Read()
        {
            return Read(null, null);
        }

        /// <summary>
        /// An empty collection returns OK at once, sends nothing and leaves ConnectionLiveStatus
        /// unchanged.
        /// </summary>
        public TStatus Read(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus ts = TStatus.OK;
            if (this.SmartdataCollection.PropertyCount == 0)
            {
                return TStatus.OK;
            }
            bool flag = true;
            if ((this.m_ConnectionInfo != null) && (this.m_ConnectionInfo.ConnectionType == ConnectionType.Offline))
            {
                flag = false;

                this.ReadOffline();
                ts = TStatus.OK;
              
            }
            if (flag)
            {
                lock (this.SmartdataCollection)
                {
                    // A batch size of -1 means no limit. With a limit of 50, 30 URIs go in one
                    // read command and 120 go through BatchRead.
                    int batchSize = this.CalculateBatchSize();
                    int tempCount = this.SmartdataCollection.PropertyCount;

                    if (batchSize == -1 || tempCount <= batchSize)
                    {
                        this.SmartdataCollection.InstanceURI = new TEvoxURI(base.ServerAddress);
                        TReadCommand command = (TReadCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Read);
                        command.AddItem(this.SmartdataCollection);
                        ts = command.Execute();
                    }
                    else
                    {
                        
                        ts = this.BatchRead(batchSize);
                    }

                }

                // Cancellation is checked only after the read has run. If cancellation is pending,
                // Cancel is set and Result is left unset; otherwise Result carries the status.
                if ((a_eventArgs != null) && (a_backgroundWorker != null))
                {
                    if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                    {
                        a_eventArgs.Cancel = true;
                    }
                    else
                    {
                        a_eventArgs.Result = ts;
                    }
                }
            }
            //added code for connection issue detection behavior
            ConnectionLiveStatus.IsConnectionAlive = (!ts.Equals(TStatus.ConnectionError));
            // The time is recorded for every attempt, failed or not, next to the liveness flag set
            // just above, which is false only for ConnectionError.
            ConnectionLiveStatus.LastCommTime = DateTime.Now;
            return ts;
        }

        /// <summary>
        /// Always sends one read command for the whole collection, with no batching, no empty check
        /// and no ConnectionLiveStatus update; it handles the worker the same way as Read.
        /// </summary>
        public TStatus UniqueRead(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus ts;
            lock (this.SmartdataCollection)
            {
                this.SmartdataCollection.InstanceURI = new TEvoxURI(base.ServerAddress);
                TReadCommand command = (TReadCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Read);
                command.AddItem(this.SmartdataCollection);
                ts = command.Execute();
            }

            if ((a_eventArgs != null) && (a_backgroundWorker != null))
            {
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = ts;
                }
            }
            return ts;
        }

        /// <summary>
        /// Puts each group in its own TSmartData but all groups in one command, which runs once.
        /// With 120 URIs and a size of 50, the groups are 50, 50 and 20. With exactly 100, no new
        /// group opens at the 100th URI because allReadCount is no longer greater than the count,
        /// so no empty group is sent.
        /// </summary>
        public TStatus BatchRead(int a_iBatchSize)
        {
            this.SmartdataCollection.InstanceURI = new TEvoxURI(base.ServerAddress);
            TReadCommand command = (TReadCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Read);
            TSmartData tempData = TSmartDataFactory.CreateSmartData();
            int allReadCount = this.SmartdataCollection.PropertyCount;
            tempData.InstanceURI = new TEvoxURI(base.ServerAddress);
            command.AddItem(tempData);
            int iCount = 0;
         
            foreach (string listItem in this.SmartdataCollection.ConstituantSmartValueKeys)
            {
                tempData.AddSmartValue(listItem,this.SmartdataCollection.GetSmartValue(listItem));
                iCount = iCount + 1;
                if ((iCount % a_iBatchSize == 0) && (allReadCount>iCount) )
                {
                    tempData = TSmartDataFactory.CreateSmartData();
                    tempData.InstanceURI = new TEvoxURI(base.ServerAddress);
                    command.AddItem(tempData);     
                }
            }
            TStatus ts = command.Execute();
            // Returned values are copied back by key only on OK; any other status leaves the
            // collection as it was.
            if (ts == TStatus.OK)
            {
                for (int data = 0; data < command.ItemCount; data++)
                {
                    TSmartData sd = command.GetItem(data);
                    if (sd != null)
                    {
                        foreach (string itemKey in sd.ConstituantSmartValueKeys)
                        {
                            this.SmartdataCollection.SetSmartValue(itemKey, sd.GetSmartValue(itemKey));
                        }
                    }
                }
            }
            //added code for connection issue detection behavior
            ConnectionLiveStatus.IsConnectionAlive = (!ts.Equals(TStatus.ConnectionError));
            ConnectionLiveStatus.LastCommTime = DateTime.Now;
            return ts;
        }

        /// <summary>
        /// Reads the whole collection in one command with no batch limit, and still updates
        /// ConnectionLiveStatus.
        /// </summary>
        public TStatus BatchRead()
        {
            this.SmartdataCollection.InstanceURI = new TEvoxURI(base.ServerAddress);

            TReadCommand command = (TReadCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Read);
            command.AddItem(this.SmartdataCollection);
            TStatus ts = command.Execute();
            ConnectionLiveStatus.IsConnectionAlive = (!ts.Equals(TStatus.ConnectionError));
            ConnectionLiveStatus.LastCommTime = DateTime.Now;
            return ts;
        }

        private void ReadOffline()
        {
            throw new NotSupportedException("BWO Removed");
        }
    }
}
