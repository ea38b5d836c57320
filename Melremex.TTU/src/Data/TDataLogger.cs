namespace Melremex.TTU.Data
{
	using System;
	using System.Collections.Generic;
    using System.ComponentModel;
	using System.Threading;
	using System.IO;
	using Melremex.TTU.TTUFramework;
	using OPSupport;
	using TDevice = Melremex.TTU.TTUFramework.TDevice;

	/// <summary>
	/// Periodically logs points specified in the .LOG file (for the matching configuration) to a comma delimited .CSV file
	/// </summary>
	internal abstract class TDataLogger : ISessionDataLogger, IDisposable
	{
		protected Thread loggerThread;
		protected readonly TDevice m_ParentDevice;
		protected TimeSpan m_SampleRate;
		protected bool m_AutoName = true;
		protected string m_DataLogName;
		protected IList<object> m_SelectedObjects;
		protected List<object> m_LoggingPoints;
		protected List<object> m_archivedDataLogPoints;
		protected bool bStopLogging;
        protected bool disposed;
		public abstract IList<object> GetCategories();
        public abstract IList<object> GetSelectedCategoryItems(object aSelectedCategory);
		public abstract IList<object> GetAllCategoryItems();
		public abstract void ReadTemplateFile();
        public abstract Boolean isSessoionLogExists();
        public abstract void StartDataLoggingWithAllVariables(BackgroundWorker aBgWorker, DoWorkEventArgs aArgs);
        public abstract bool SaveDataLog();

        public event DataLogFileDeletedHandler DataLogFileDeleted;
		
		protected TDataLogger(TDevice parentDevice)
		{
			m_ParentDevice = parentDevice;
            CannotPlot_UriList = new List<string>();
		}

		#region ISessionDataLogger Members
		/// <summary>
		/// Returns the parent device associated with this dataLogger.
		/// </summary>
		public OPSupport.IDevice Device { get { return m_ParentDevice; } }

        /// <summary>
        /// Gets/sets the sample rate for the SessionDataLogger
        /// </summary>
		public TimeSpan SampleRate { get { return m_SampleRate; } set { m_SampleRate = value; } }

        /// <summary>
        /// Gets/Sets Data logfile generate with Auto name format.
        /// </summary>
        public bool AutoName { get { return m_AutoName; } set { m_AutoName = value; } }

        /// <summary>
        /// Gets/Sets name of the Data log file name.
        /// </summary>
        public string DataLogName { get { return m_DataLogName; } set { m_DataLogName = value; } }

        /// <summary>
        /// The base ignores sets and returns null; derived loggers override this to keep the data.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, List<string>>> UserAddedContainerAndChartsList { get { return null; } set { } }

        public virtual Dictionary<string, string> UserAddedPlotColorTable { get { return null; } set { } }
        
        public List<object> LoggingPoints
		{
			// Created on first read, so callers never get null.
			get { return m_LoggingPoints ?? (m_LoggingPoints = new List<object>()); }
		}

        public List<object> ArchivedDataLogPoints
        {
            get { return m_archivedDataLogPoints ?? (m_archivedDataLogPoints = new List<object>()); }
        }

		public IList<object> SelectedObjects
		{
			get { return m_SelectedObjects; }
            set { m_SelectedObjects = value;  }
		}

        /// <summary>
        /// Read a template file (.log)
        /// </summary>
        protected abstract void ReadTemplateFile(string aTemplateFile);

        /// <summary>
        /// Get the list of points in the DataLog file for Plotting
        /// </summary>
        public abstract void ReadArchivedDataLogFile(string a_archivedDataLogFileName);

        public virtual SetSampleRateProperties SampleRateProperty { get { return null; } }

        /// <summary>
        /// Stores ArchivedDataLog points plot
        /// </summary>
        public IList<string> CannotPlot_UriList
        {
            get;
            internal set;
        }

        #endregion


		/// <summary>
		/// Creates a CSV file for the logged values listed in the template file.
		/// </summary>
        protected abstract void CreateCSVFile();

		/// <summary>
		/// Starts logging.
		/// </summary>
		public void StartDataLogging()
		{
			try
			{
                // A session already running is stopped first, which may offer to save its log
                // before the new thread starts.
                if (Device.SessionLogging_ON)
                {
                    StopDataLogging();
                }
                
                StartThread();
				// The flag is set only after the thread starts, so a failed start leaves logging
				// off.
				Device.SessionLogging_ON = true;
			}
			catch (Exception )
			{
				Device.SessionLogging_ON = false;
			}
		}
        /// <summary>
        /// Continue Datalog with changed Job and Chiller name
        /// </summary>
        public void ContinueDataLogwithChngdJobChillName(string latestJobNme, string latestChillNme)
        {
            m_ParentDevice.JobName = latestJobNme;
            m_ParentDevice.ChillerName = latestChillNme;
            // The names always change, but logging restarts only if a live logger thread is
            // already running.
            if (loggerThread != null && loggerThread.IsAlive&& Device.SessionLogging_ON)
            {
                // Clearing the flag first makes StartDataLogging skip StopDataLogging, so the
                // restart under the new names never asks to save.
                Device.SessionLogging_ON = false;
                loggerThread.Abort();
                loggerThread = null;
                StartDataLogging();                
            }
        }

        /// <summary>
        /// Enables the data log file generation while going from Offline to online
        /// </summary>
        public void EnableOrDisableDataLog(bool dataLogEnableFlag)
        {
            if (!dataLogEnableFlag)
            {
                if (loggerThread != null && loggerThread.IsAlive && Device.SessionLogging_ON)
                {
                    Device.SessionLogging_ON = false;
                    loggerThread.Abort();
                    loggerThread = null;
                }
            }
            else
            {
                if (!Device.SessionLogging_ON)
                {
                    StartDataLogging();
                }
            }
        }

		/// <summary>
		/// Stops logging
		/// </summary>
		public void StopDataLogging()
		{
			// The flag is set before the abort so the loop stops at its next check even if the
			// abort is not reached.
			bStopLogging = true;
            Device.SessionLogging_ON = false;
            if (loggerThread != null && loggerThread.IsAlive)
		    {
		        loggerThread.Abort();

                // The save prompt runs on the calling thread after the logger is aborted, and only
                // if the logger was still alive.
                ConfirmSaveDataLog();

		        loggerThread = null;
		    }
		}

        /// <summary>
		/// Starts the (worker) thread used for logging
		/// </summary>
		private void StartThread()
		{
			ThreadStart job = DoLogging;
			loggerThread = new Thread(job);
			// The flag is reset before Start so a stop request left from the last run cannot end
			// the new loop.
			bStopLogging = false;
			
			loggerThread.Start();
		}

		/// <summary>
		/// Logs data samples (every SampleRate milliseconds) and takes care of initialization and saving. 
		/// </summary>
		private void DoLogging()
		{
			string templateFileName = TSessionDataLoggerUtility.GetTemplateFileName(m_ParentDevice);
		
			// A missing template file is skipped, and the CSV file is still created from whatever
			// points are loaded.
			if (File.Exists(templateFileName))
			{
				ReadTemplateFile(templateFileName);
			}
			
			CreateCSVFile();
			Initlogging();
			
			// The loop ends at the next check once Dispose has run or a stop is requested.
			while (!disposed)
			{
				if (bStopLogging)
				{
				    if (loggerThread != null && loggerThread.IsAlive)
				    {
				        loggerThread.Abort();
				        loggerThread = null;
				    }

				    break;
				}
				
				// The interval is refreshed before each sample so a changed rate takes effect on
				// the sleep that follows.
				UpdateLoggingInterval();

				GetValueAndSave();

				// Thread.Sleep rejects a negative TimeSpan other than -1 ms, and a zero rate only
				// yields between samples.
				Thread.Sleep(m_SampleRate);
			}
		}

        internal void DataLogFile_Deleted()
        {
            if (DataLogFileDeleted != null)
            {
                // Handlers see the log name before StopDataLogging runs and may offer to save.
                DataLogFileDeleted(new DataLogFileDeletedArgs(this.DataLogName));
            }
            StopDataLogging();
        }
		protected abstract void Initlogging();

		protected abstract void GetValueAndSave();

        protected virtual void ConfirmSaveDataLog() { }

        /// <summary>
        /// Updates the logging interval
        /// </summary>
        protected virtual void UpdateLoggingInterval()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        		
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!(this.disposed))
            {
                if (disposing)
                {
                    if (this.loggerThread != null && this.loggerThread.IsAlive)
                    {
                        this.loggerThread.Abort();
                        this.loggerThread = null;
                    }
                    bStopLogging = true;
                }
            }
            // This is set even when disposing is false, so any later call does nothing.
            this.disposed = true;
        }
        
        #endregion
    }  
} // End of File
