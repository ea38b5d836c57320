/*
 * Collects device object URIs with values to write in a TSmartData, sends them to the device, and
 * lets callers inspect per-URI results afterwards. Typed AddObject overloads wrap int, bool,
 * double, string and DateTime in smart values of a matching obix type before storing them. Write
 * sends everything in one write command unless CalculateBatchSize gives a limit that the set
 * exceeds. In that case BatchWrite splits the set into groups within one command and copies the
 * returned values back by key, where HasError and GetErrorMessage can read them. The collection is
 * guarded by a lock on itself, and each Write records connection liveness in ConnectionLiveStatus.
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
    public class AppObjectWrite : AppBase
    {
        /// <summary>
        /// Created once and never replaced, so it also serves as the lock object for adding,
        /// lookup, clearing and writing.
        /// </summary>
        private readonly TSmartData smartData = TObjectModel.TSmartDataFactory.CreateSmartData();

        public ICollection<string> AddedURIList
        {
            get
            {
                return this.smartData.ConstituantSmartValueKeys;
            }
        }


       

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_SV">The a_ SV.</param>
        public void AddObject(string a_strRelativeLocation, TSmartValue a_SV)
        {
            // Both arguments are checked before the lock is taken, so a null throws
            // ArgumentNullException and nothing is stored.
            if (a_strRelativeLocation == null)
            {
                throw new ArgumentNullException("a_strRelativeLocation");
            }
            if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }
            lock (this.smartData)
            {
                this.smartData.AddSmartValue(a_strRelativeLocation, a_SV);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_value">The a_value.</param>
        public void AddObject(string a_strRelativeLocation, int a_value)
        {
            // The factory is given the obix type name, and if it returns null the value is dropped
            // without an error. The overloads below follow the same pattern with "obix:bool",
            // "obix:real", "obix:str" and "obix:abstime".
            TSmartValue sValue = TSmartValueFactory.CreateSmartValue("obix:int");
            if (sValue != null)
            {
                sValue.SetValue(a_value);
                AddObject(a_strRelativeLocation, sValue);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_value">The a_value.</param>
        public void AddObject(string a_strRelativeLocation, bool a_value)
        {
            TSmartValue sValue = TSmartValueFactory.CreateSmartValue("obix:bool");
            if (sValue != null)
            {
                sValue.SetValue(a_value);
                AddObject(a_strRelativeLocation, sValue);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_value">The a_value.</param>
        public void AddObject(string a_strRelativeLocation, double a_value)
        {
            TSmartValue sValue = TSmartValueFactory.CreateSmartValue("obix:real");
            if (sValue != null)
            {
                sValue.SetValue(a_value);
                AddObject(a_strRelativeLocation, sValue);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_value">The a_value.</param>
        public void AddObject(string a_strRelativeLocation, string a_value)
        {
            TSmartValue sValue = TSmartValueFactory.CreateSmartValue("obix:str");
            if (sValue != null)
            {
                sValue.SetValue(a_value);
                AddObject(a_strRelativeLocation, sValue);
            }
        }

        /// <summary>
        /// Adds the object.
        /// </summary>
        /// <param name="a_strRelativeLocation">The a_str relative location.</param>
        /// <param name="a_value">The a_value.</param>
        public void AddObject(string a_strRelativeLocation, DateTime a_value)
        {
            TSmartValue sValue = TSmartValueFactory.CreateSmartValue("obix:abstime");
            if (sValue != null)
            {
                sValue.SetValue(a_value);
                AddObject(a_strRelativeLocation, sValue);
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
            // True when the stored value is a TSmartError or carries one in Error; unknown URIs
            // give false.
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
            string errorMsg = null;
            TSmartValue sv = this.GetObjectSmartValue(a_strRelativeLocation);
            if (sv != null)
            {
                // Prefers the value itself as the error and falls back to its Error property.
                // Returns null when neither is present or the URI is unknown.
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
            TSmartValue value2;
            // The lookup runs under the collection lock so it cannot interleave with Write or
            // ClearAllUri.
            lock (this.smartData)
            {
                value2 = this.smartData.GetSmartValue(a_strRelativeLocation);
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
            bool hasValue = false;
            TSmartValue smartvalue = this.GetObjectSmartValue(a_strRelativeLocation);
            if (smartvalue != null)
            {
                // False unless the metadata is TEvoxMetadata that reports a value type.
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
            object objValue = null;
            TSmartValue sv = this.GetObjectSmartValue(a_strRelativeLocation);
            // Null for unknown URIs and for values with errors alike; use HasError to tell them
            // apart.
            if (sv != null && !(sv is TSmartError) && sv.Error == null)
            {
                 objValue=sv.GetValue();
            }
            return objValue;
        }

        /// <summary>
        /// Clears all URI.
        /// </summary>
        public void ClearAllUri()
        {
            // Empties the collection so the instance can be reused for a new set of writes.
            lock (this.smartData)
            {
                this.smartData.ClearContents();
            }
        }

        /// <summary>Writes every added value, with no worker.</summary>
        public TStatus Write()
        {
            return Write(null, null);
        }

        /// <summary>
        /// Unlike Read, there is no early return for an empty collection, so an empty set still
        /// goes through the batch-size check and a write command.
        /// </summary>
        public TStatus Write(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus ts = TStatus.OK;
            // The lock covers the whole write, including BatchWrite, so no value can be added or
            // cleared while the command runs.
            lock (this.smartData)
            {
                bool flag = true;
                if ((this.m_ConnectionInfo != null) && (this.m_ConnectionInfo.ConnectionType == ConnectionType.Offline))
                {
                    flag = false;
                    this.WriteOffline();
                    ts = TStatus.OK;
                   
                }
                if (flag)
                {
                    int batchSize = this.CalculateBatchSize();
                    int tempCount = this.smartData.PropertyCount;
                    // A batch size of -1 means no limit. With a limit of 50, 30 values go in one
                    // command and 120 go through BatchWrite.
                    if (batchSize == -1 || tempCount <= batchSize)
                    {
                        this.smartData.InstanceURI = new TEvoxURI(base.ServerAddress);
                        TWriteCommand command = (TWriteCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Write);
                        command.AddItem(this.smartData);
                        ts = command.Execute();
                    }
                    else
                    {
                        
                        ts = this.BatchWrite(batchSize);
                    }
                }
            }
            // This check runs only after the write has been sent, so cancellation cannot stop it;
            // a pending cancellation sets Cancel instead of Result.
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
            //added code for connection issue detection behavior
            ConnectionLiveStatus.IsConnectionAlive = (!ts.Equals(TStatus.ConnectionError));
            // The time is stamped for every attempt, and liveness is false only for
            // ConnectionError. On the batched path BatchWrite has already set both, and they are
            // set again here from the same status.
            ConnectionLiveStatus.LastCommTime = DateTime.Now;
            return ts;
        }

        /// <summary>
        /// Groups the values into separate TSmartData items of up to a_iBatchSize within one
        /// command that runs once. 120 values at a size of 50 make groups of 50, 50 and 20, and
        /// exactly 100 make two groups because no group opens once the last value is placed.
        /// </summary>
        private TStatus BatchWrite(int a_iBatchSize)
        {
            this.smartData.InstanceURI = new TEvoxURI(base.ServerAddress);

            TWriteCommand command = (TWriteCommand)this.CommunicationLink.CreateCommand(TCommand.CommandType.Write);
            int allWriteCount = this.smartData.PropertyCount;
            TSmartData tempData = TSmartDataFactory.CreateSmartData();
            tempData.InstanceURI = new TEvoxURI(base.ServerAddress);
            command.AddItem(tempData);
            int iCount = 0;
          
            foreach (string itemKey in this.smartData.ConstituantSmartValueKeys)
            {
                tempData.AddSmartValue(itemKey, this.smartData.GetSmartValue(itemKey));
                iCount = iCount + 1;
                if ((iCount % a_iBatchSize == 0) && ( allWriteCount>iCount) )
                {
                    tempData = TSmartDataFactory.CreateSmartData();
                    tempData.InstanceURI = new TEvoxURI(base.ServerAddress);
                    command.AddItem(tempData); 
                }
            }
            TStatus status = command.Execute();
            // On OK, the values returned in each group replace the collection's entries by key, so
            // per-URI results can be queried afterwards; other statuses leave the collection
            // unchanged.
            if (status == TStatus.OK)
            {
                for (int j = 0; j < command.ItemCount; j++)
                {
                    TSmartData data = command.GetItem(j);
                    if (data != null)
                    {
                        foreach (string str in data.ConstituantSmartValueKeys)
                        {
                            this.smartData.SetSmartValue(str, data.GetSmartValue(str));
                        }
                    }
                }
            }
            //added code for connection issue detection behavior
            ConnectionLiveStatus.IsConnectionAlive = (!status.Equals(TStatus.ConnectionError));
            ConnectionLiveStatus.LastCommTime = DateTime.Now;
            return status;
        }

 

        private void WriteOffline()
        {
            throw new NotSupportedException("BWO Removed");
        }
    }
}
