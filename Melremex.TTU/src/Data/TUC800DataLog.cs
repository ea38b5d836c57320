using System;

using System.Collections.Generic;
using System.Xml;

using Functions.Utilities;

using OPSupport;

using OPSupport.App;

using TObjectModel.TObjectMgr;


using TOPBase;

namespace Melremex.TTU.Data
{
	[CLSCompliant(false)]
	internal class TUC800DataLog
	{
		private readonly Dictionary<string, TUC800LogItemUri> m_LogItems = new Dictionary<string, TUC800LogItemUri>();
		private bool m_stopWhenFull = false;


		internal TUC800DataLog(TUC800DataLogUri a_dataLogUri)
		{
			this.ParentLog = a_dataLogUri.ParentLog;
			this.Href = a_dataLogUri.Href;
			this.LogName = a_dataLogUri.DisplayName;
		}

		/// <summary>
		/// Get datalog info as SmartValue in order to
		/// save it to device via Achieve operation.
		/// </summary>
		public TSmartValue DataLogAsSmartValue
		{
			get
			{
				TSmartValue returnDataLog = new TSmartValue();

				return returnDataLog;
			}
		}

		public string DataLogAsXML { get { return string.Empty; } }

		public Dictionary<string, TUC800LogItemUri> LogItemList { get { return this.m_LogItems; } }

		public string LogName { get; set; }

		public string Href { get; set; }

		public bool Enabled { get; set; }

		public bool IsFull { get; set; }

		public bool StopWhenFull
		{
			get { return m_stopWhenFull; }
			set { m_stopWhenFull = value; }
		}

		/// <summary>
		/// The log is treated as FIFO exactly when it does not stop when full.
		/// </summary>
		public bool FIFO { get { return !this.m_stopWhenFull; } }

		public TimeSpan StartTime { get; set; }

		public TimeSpan StopTime { get; set; }

		internal TUC800DataLogs ParentLog { get; private set; }

		/// <summary>
		/// Saves the Log information to the device. This will save all of the Log related
		/// data including the LogItems
		/// </summary>
		/// <returns>A result status object indicating success or failure.</returns>
		internal TStatus SaveDataLogToDevice()
		{
			return this.AddDataLogToDevice();
		}

		/// <param name="a_dataLogElement"></param>
		internal TStatus GetDataLogAsXML(ref XmlElement a_dataLogElement)
		{
			a_dataLogElement.SetAttribute("logName", this.LogName);
			a_dataLogElement.SetAttribute("href", this.Href);
			a_dataLogElement.SetAttribute("enabled", this.Enabled.ToString().ToLower());
			a_dataLogElement.SetAttribute("stopWhenFull", this.StopWhenFull.ToString().ToLower());
			a_dataLogElement.SetAttribute("isFull", this.IsFull.ToString().ToLower());
			// TimeSpan default formatting is used here; GetDataLogFromXml parses it back with
			// StringToTimeSpan.
			a_dataLogElement.SetAttribute("startTime", this.StartTime.ToString());
			a_dataLogElement.SetAttribute("stopTime", this.StopTime.ToString());
			return TStatus.eOK;
		}

		/// <summary>
		/// Gets a instance TUC800DataLog from the device.
		/// </summary>
		/// <param name="a_logEntry"></param>
		/// <returns></returns>
		internal static TUC800DataLog GetDataLogFromDevice(TUC800DataLogUri a_logEntry)
		{
			TUC800DataLog retDataLog = new TUC800DataLog(a_logEntry);
			AppObjectRead aor = new AppObjectRead();

			aor.ServerAddress = a_logEntry.ParentLog.ParentDevice.ConnectionInfo.Address;
			aor.AddObject(a_logEntry.Href);

			TStatus status = aor.Read(null, null);
			if (status == TStatus.eOK)
			{
				TSmartValue dataLogSV = aor.GetObjectSmartValue(retDataLog.Href);
				if (dataLogSV != null)
				{
					#region Get the meat of the data log.
					if (dataLogSV.Contains("logName"))
					{
						// Some devices return the logName as an empty string. Check this case.
						TSmartValue logName = dataLogSV.GetSmartValue("logName");
						// Takes the value that CreateDataLogAsSmartValue writes.
						if (logName != null) retDataLog.LogName = Convert.ToString(logName.GetValue());
					}
					if (dataLogSV.Contains("enabled"))
					{
						TSmartBoolean smartEnabled = dataLogSV.GetSmartValue("enabled") as TSmartBoolean;
						if (smartEnabled != null)
						{
							if ((bool)smartEnabled.GetValue())
							{
								retDataLog.Enabled = true;
							}
							else retDataLog.Enabled = false;
						}
					}
					if (dataLogSV.Contains("stopWhenFull"))
					{
						TSmartBoolean smartStopWhenFull = dataLogSV.GetSmartValue("stopWhenFull") as TSmartBoolean;
						// Only a true value is applied; otherwise StopWhenFull keeps its default
						// false.
						if (smartStopWhenFull != null && (bool)smartStopWhenFull.GetValue()) retDataLog.StopWhenFull = true;
					}
					if (dataLogSV.Contains("startTime"))
					{
						TSmartTime startTime = dataLogSV.GetSmartValue("startTime") as TSmartTime;
						if (startTime != null)
						{
							TimeSpan startTimeValue = (TimeSpan)startTime.GetValue();
							retDataLog.StartTime = startTimeValue;
						}
					}
					if (dataLogSV.Contains("stopTime"))
					{
						TSmartTime stopTime = dataLogSV.GetSmartValue("stopTime") as TSmartTime;
						if (stopTime != null)
						{
							TimeSpan stopTimeValue = (TimeSpan)stopTime.GetValue();
							retDataLog.StopTime = stopTimeValue;
						}
					}
					#endregion
					#region Get all of the LogItems for this DataLog
					if (dataLogSV.Contains("logItems"))
					{
						TSmartValue logItemCollection = dataLogSV.GetSmartValue("logItems");
						if (logItemCollection != null)
						{
							foreach (TSmartValue logItem in logItemCollection.ConstituantSmartValues.Values)
							{
								string displayName = logItem.InstanceMetadata.DisplayName;
								string href = logItem.InstanceMetadata.Href;
								TUC800LogItemUri logItemUri = new TUC800LogItemUri(retDataLog, displayName, href);
								// Keyed by href, so two items sharing an href throw on Add.
								retDataLog.m_LogItems.Add(logItem.InstanceMetadata.Href, logItemUri);
							}
						}
					}
					#endregion

				}
			}

			return retDataLog;
		}

		/// <summary>
		/// Used by the ConfigurationManager to instantiate TUC800DataLog instances from
		/// the saved XML configuration.
		/// </summary>
		/// <param name="a_dataLogUri"></param>
		/// <param name="a_dataLogElement"></param>
		/// <param name="a_loadLogItems"></param>
		/// <returns></returns>
		internal static TUC800DataLog GetDataLogFromXml(TUC800DataLogUri a_dataLogUri, XmlElement a_dataLogElement, bool a_loadLogItems)
		{
			TUC800DataLog retDataLog = new TUC800DataLog(a_dataLogUri);
			#region Parse information from the XMLElement and fill in the TUC800DataLog object.
			retDataLog.LogName = a_dataLogElement.GetAttribute("logName");
			retDataLog.Href = a_dataLogElement.GetAttribute("href");
			retDataLog.Enabled = Utilities_String.StringToBool(a_dataLogElement.GetAttribute("enabled"));
			retDataLog.StopWhenFull = Utilities_String.StringToBool(a_dataLogElement.GetAttribute("stopWhenFull"));
			retDataLog.IsFull = Utilities_String.StringToBool(a_dataLogElement.GetAttribute("isFull"));
			retDataLog.StartTime = Utilities_String.StringToTimeSpan(a_dataLogElement.GetAttribute("startTime"));
			retDataLog.StopTime = Utilities_String.StringToTimeSpan(a_dataLogElement.GetAttribute("stopTime"));

			if (a_loadLogItems)
			{
				// Relative XPath, evaluated against this element.
				XmlNodeList logItems = a_dataLogElement.SelectNodes("logItems");
				foreach (XmlElement logItem in logItems)
				{
					TUC800LogItemUri newLogItemUri = new TUC800LogItemUri(retDataLog, logItem.GetAttribute("displayName"), logItem.GetAttribute("href"));
					// Keyed by display name here, unlike the device read which keys by href; a
					// duplicate name throws.
					retDataLog.LogItemList.Add(logItem.GetAttribute("displayName"), newLogItemUri);
				}
			}

			#endregion
			return retDataLog;
		}

		/// <summary>
		/// Used by the ConfigurationManager to instantiate TUC800DataLog instances from
		/// the saved XML configuration. This overload does not load the LogItems.
		/// </summary>
		/// <param name="a_dataLogUri"></param>
		/// <param name="a_dataLogElement"></param>
		/// <returns></returns>
        internal static TUC800DataLog GetDataLogFromXml(TUC800DataLogUri a_dataLogUri, XmlElement a_dataLogElement)
        {
            return GetDataLogFromXml(a_dataLogUri, a_dataLogElement, false);
        }

		/// <summary>
		/// Wraps this TUC800DataLog as a TSmartValue that can be sent to the device.
		/// </summary>
		/// <returns></returns>
		private TSmartValue CreateDataLogAsSmartValue()
		{
			TSmartValue retDataLog = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/dataLogIn_v1/");
			if (retDataLog != null)
			{
				retDataLog.GetSmartValue("logName").SetValue(this.LogName);
				retDataLog.GetSmartValue("enabled").SetValue(this.Enabled);
				retDataLog.GetSmartValue("stopWhenFull").SetValue(this.StopWhenFull);

				// A zero TimeSpan means unset and is sent as NotUsed, so midnight cannot be given
				// as a start or stop time.
				if (this.StartTime != new TimeSpan(0, 0, 0))
				{
					retDataLog.GetSmartValue("startTime").SetValue(Utilities_DateTime.TimeToDateTime(this.StartTime));
				}
				else
				{
					retDataLog.GetSmartValue("startTime").State = TSmartValue.TPropertyStatus.NotUsed;
				}
				if (this.StopTime != new TimeSpan(0, 0, 0))
				{
					retDataLog.GetSmartValue("stopTime").SetValue(Utilities_DateTime.TimeToDateTime(this.StopTime));
				}
				else
				{
					retDataLog.GetSmartValue("stopTime").State = TSmartValue.TPropertyStatus.NotUsed;
				}
			}
			return retDataLog;
		}

		/// <summary>
		/// Deletes the specified DataLog object from the Device.
		/// Does not delete it from the manager. Should only be called when the
		/// TUC800DataLog or its children are being manipulated.
		/// 
		/// If you need to permanently remove it from the device AND
		/// the manager, call DeleteDataLog() from the TUC800DataLogs collection.
		/// </summary>
		/// <returns></returns>
		internal TStatus DeleteDataLogFromDevice()
		{
			TSmartValue boolReturn = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();

			AppOperation delete = new AppOperation();
			delete.ServerAddress = this.ParentLog.ParentDevice.ConnectionInfo.Address;
			// The operation address is the log href with "delete" appended, so the href is
			// expected to end in a separator.
			delete.RelativeLocation = this.Href + "delete";
			delete.OutputValue = boolReturn;
			TStatus status = delete.PerformOperation(null, null);
			// Success needs a transport OK, no output error and a true boolean result from the
			// device.
			if ((status == TStatus.eOK) && !delete.HasOutputError() && (bool)delete.OutputValue.GetValue())
			{
				return TStatus.eOK;
			}
			else
			{
				return TStatus.eERR;
			}
		}

		/// <summary>
		/// Deletes the specified DataLog object from the Device.
		/// Does not delete it from the manager. Should only be called when the
		/// TUC800DataLog or its children are being manipulated.
		/// 
		/// If you need to permanently remove it from the device AND
		/// the manager, call DeleteDataLog() from the TUC800DataLogs collection.
		/// </summary>
		/// <param name="a_logUri"></param>
		/// <param name="a_connectionAddress"></param>
		/// <returns></returns>
		internal static TStatus DeleteDataLogFromDevice(string a_logUri, string a_connectionAddress)
		{
			TSmartValue boolReturn = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();
			AppOperation delete = new AppOperation();
			delete.ServerAddress = a_connectionAddress;
			delete.RelativeLocation = a_logUri + "delete";
			delete.OutputValue = boolReturn;
			TStatus status = delete.PerformOperation(null, null);
			if ((status == TStatus.eOK) && !delete.HasOutputError() && (bool)delete.OutputValue.GetValue())
			{
				return TStatus.eOK;
			}
			else
			{
				return TStatus.eERR;
			}
		}

		/// <summary>
		/// Adds the TUC800DataLog object itself to the device.
		/// </summary>
		/// <returns></returns>
		private TStatus AddDataLogToDevice()
		{
			TStatus statOut = TStatus.eOK;
			try
			{
				// statOut is still eOK here, so this branch is never taken.
				if (statOut == TStatus.eERR)
				{
					throw new Exception("Error while deleting existing dataLog");
				}
				// First perform the actual Actions.Make operation.
				TSmartValue boolReturn = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/dataLog_v1/");
				TSmartValue inputValue = this.CreateDataLogAsSmartValue();
				AppOperation create = new AppOperation();
				create.ServerAddress = this.ParentLog.ParentDevice.ConnectionInfo.Address;
				create.RelativeLocation = "/evox/dataLogs/make";
				create.InputValue = inputValue;
				create.OutputValue = boolReturn;
				statOut = create.PerformOperation(null, null);
				if (statOut == TStatus.eOK && !create.HasOutputError() && create.OutputValue != null)
				{
					// The output value for the Make operation() is a TSmartValue that references the uri of
					// the newly minted object. We need to retrieve that uri and save it to the
					// TUC800 instance so that the newly minted DataLog is properly saved as a child.
					this.Href = create.OutputValue.InstanceMetadata.Href;
					return statOut;
				}
				statOut = TStatus.eERR;
			}
			catch (Exception e)
			{
				// Exceptions are written to the console and an error status is returned.
				Console.WriteLine("TUC800DataLog - createNewLog : " + e.Message);
				statOut = TStatus.eERR;
			}
			return statOut;
		}
	}
}
