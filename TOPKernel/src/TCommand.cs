/*
 * Base for every command kind. It holds status, mode and type, and offers virtual item-list
 * members that act as an empty collection until a subclass overrides them. It also turns the
 * asynchronous run started by ExecuteAsync into a blocking call: Execute arms SyncWait, starts the
 * run, and waits until OnExecutionComplete raises ExecutionComplete and sets the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TOPBase;
using TObjectModel;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for TCommand.
    /// </summary>
    public abstract partial class TCommand
    {
        protected AutoResetEvent _syncWait;
        /// <summary>
        /// Status starts at BUSY and is the value Execute returns once completion has been
        /// signalled.
        /// </summary>
        private TStatus m_Status = TStatus.BUSY;
        private CallbackNotificationType m_CallbackType;
        private Mode m_mode;
        private CommandType m_Type;
        
        public enum CallbackNotificationType
        {
            Unknown,
            Progress,
            Error
        }

        /// <summary>
        /// Completion types.
        /// </summary>
        public enum CompleteType 
        {
            NotComplete,
            Complete,
            Error
        }

        public enum CommandType
        {
            Read, 
            Write,
            ReadFile, 
            WriteFile,
            CreateObject, 
            DeleteObject,
            Discover,
            Operation,
            PrivateTransfer,
            AckAlarm,
            Composite, //Maps to all resuse within a network handler
            /// <summary>
            /// The extra names are aliases with the same values, so CT_READ, READ and Read compare
            /// equal, and a switch cannot list two of them as separate cases.
            /// </summary>
            CT_READ = Read, READ = Read, eTypeRead = Read, eReadCommand = Read,
            CT_WRITE = Write, WRITE = Write, eTypeWrite = Write,
            CT_READ_FILE = ReadFile,
            CT_WRITE_FILE = WriteFile,
            CT_OPERATION = Operation, OPERATION = Operation, INVOKE = Operation, eTypeOperation = Operation,
            CT_COMPOSITE = Composite, COMPOSITE = Composite
        }

        public enum Mode
        {
            Auto,
            RawSingle,
            RawMultiple
        }
        #region Constructors
        
        
        protected TCommand()
        {
            m_CallbackType = CallbackNotificationType.Unknown;
        }
        #endregion
        #region General Methods and Properties

        /// <summary>
        /// SyncWait is assigned before ExecuteAsync so that a completion arriving before WaitOne
        /// still leaves the AutoResetEvent signalled, and WaitOne then returns at once.
        /// </summary>
        public virtual TStatus Execute()
        {
            SyncWait = new System.Threading.AutoResetEvent(false);
            ExecuteAsync(null);
            SyncWait.WaitOne();
            return Status;
        }

        /// <summary>
        /// Handlers run on the calling thread before SyncWait is set, so a blocked Execute returns
        /// only after they finish. Every call reports Progress and Complete, and Execute callers
        /// read the outcome from Status.
        /// </summary>
        public void OnExecutionComplete()
        {
            if (ExecutionComplete != null)
            {
                ExecutionComplete(this, new CommandExecutionEventArgs(TCommand.CallbackNotificationType.Progress,
                                TCommand.CompleteType.Complete));
            }
            // Set Enevtas Signaled 
            if (SyncWait != null)
            {
                SyncWait.Set();
            }
        }

        public event EventHandler<CommandExecutionEventArgs> ExecutionComplete;

        public virtual TOPBase.TStatus ProcessComplete(TCommand.CompleteType a_CompleteType)
        {
            return TStatus.OK;
        }
        /// <summary>
        /// The virtual item members below return -1 for index lookups and adds, null for items and
        /// the enumerator, zero for the count, and false for the next item.
        /// </summary>
        public virtual int IndexOfItem(TSmartData a_smartData)
        {
            return -1;
        }
        public virtual TSmartData GetItem(int a_index)
        {            
            return null;
        }
        public virtual IEnumerator RefreshDataItemEnumerator()
        {
            return null;
        }
        public virtual int AddItem(TSmartData a_smartData)
        {
            return -1;
        }
        public virtual void RemoveItem(int a_index)
        {
        }
        public virtual void ClearAllItems()
        {
        }
        public virtual int ItemCount
        {
            get { return 0; }
        }
        public virtual bool ProcessNextCommandItem()
        {
            return false;
        }
        #endregion //General Methods and Properties
        #region Properties
        public TStatus Status
        {
            get{ return m_Status;}
            set{ m_Status = value; }
        }

        public Mode ModeChoice
        {
            get{ return m_mode; }
            set{ m_mode = value; }
        }

        public CallbackNotificationType CallbackType
        {
            get { return m_CallbackType; }
            set { m_CallbackType = value; }
        }

        protected virtual IList<TSmartData> SmartDataList
        {
            get
            {
                return null;
            }
        }
        public virtual CommandType TypeChoice
        {
            get { return m_Type; }
            // Only code in this assembly can assign the command type.
            internal set { m_Type = value; }
            
        }

        /// <summary>
        /// properties specific to service if any
        /// </summary>
        public virtual object ServiceData
        {
            // Without an override, assigned values are discarded and reads return null.
            get { return null; }
            set { }
        }

        protected  AutoResetEvent SyncWait
        {
            get { return _syncWait; }
            set { _syncWait = value; }
        }

        #endregion
    }
   
}
