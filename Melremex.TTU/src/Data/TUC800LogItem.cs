/*
 * Represents one item of a device data log and moves its settings between three forms: the
 * in-memory properties, an XML element, and the device itself. Items are built either by reading
 * the device object at the parent log's Href plus the entry's Href, or from XML attributes;
 * GetLogItemAsXML writes the attribute names that GetLogItemFromXML reads. Saving converts the
 * properties to a smart value and posts it to the parent log's "addItems" operation. Every item
 * reaches its device through ParentDataLog, so the parent set at construction must already be
 * linked to a device.
 */
using System;
using System.Linq;
using OPSupport;
using OPSupport.App;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using System.Xml;
using TOPKernel;

using TOPBase;

using System.ComponentModel;


using Functions.Utilities;


namespace Melremex.TTU.Data
{
    /// <summary>
    /// Holds one log item's settings. A zero StartTime or StopTime is treated as "not set" when the
    /// item is sent to the device.
    /// </summary>
    internal class TUC800LogItem
    {
        internal string Href
        {
            get;
            set;
        }
        internal string DisplayName
        {
            get;
            set;
        }
        internal Int64 SampleFrequency
        {
            get;
            set;
        }
        internal bool Enabled
        {
            get;
            set;
        }
        internal bool ChangeOfValue
        {
            get;
            set;
        }
        internal TimeSpan StartTime
        {
            get;
            set;
        }
        internal TimeSpan StopTime
        {
            get;
            set;
        }

        internal TUC800DataLog ParentDataLog { get; private set; }
        /// <summary>
        /// Resolved on each access through ParentDataLog.ParentLog, so it needs the whole parent
        /// chain to be set.
        /// </summary>
        private IDevice ParentDevice
        {
            get
            {
                return this.ParentDataLog.ParentLog.ParentDevice;
            }
        }
        internal TUC800LogItem(TUC800DataLog a_dataLog)
        {
            this.ParentDataLog = a_dataLog;
        }

        /// <summary>
        /// Method to create a log item as a smart value to be persisted to device
        /// </summary>
        /// <returns></returns>
        private TSmartValue CreateLogItemAsSmartValue()
        {
            // Creates an empty value of the device's log-item input type; if it comes back null,
            // the fields are left unset, null is returned and no add operation is sent.
            TSmartValue retVal = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/dataLogItemIn_v1/");
            try {
                if (retVal != null)
                {
                    TSmartValue modHref = retVal.GetSmartValue("href");
                    // set the value
                    modHref.SetValue(this.Href);
                    // create instance metadata and set the display name
                    modHref.InstanceMetadata = (modHref.Metadata as IEvoxMetadata).CreateInstanceMetadata();
                    ((IPropertyAttributes)modHref.InstanceMetadata).DisplayName = this.DisplayName;

                    retVal.GetSmartValue("sampleFrequency").SetValue(this.SampleFrequency);
                    retVal.GetSmartValue("enabled").SetValue(this.Enabled);
                    retVal.GetSmartValue("changeOfValue").SetValue(this.ChangeOfValue);
                    // A zero time means "not set": 00:00:00 marks startTime as missing instead of
                    // sending it, while 08:30:00 is converted with TimeToDateTime and sent.
                    if (this.StartTime != new TimeSpan(0, 0, 0))
                    {
                        retVal.GetSmartValue("startTime").SetValue(Utilities_DateTime.TimeToDateTime(this.StartTime));
                    }
                    else
                    {
                        retVal.GetSmartValue("startTime").State = TSmartValue.TPropertyStatus.enMissing;
                    }
                    // Same zero check as StartTime, applied to stopTime.
                    if (this.StopTime != new TimeSpan(0, 0, 0))
                    {
                        retVal.GetSmartValue("stopTime").SetValue(Utilities_DateTime.TimeToDateTime(this.StopTime));
                    }
                    else
                    {
                        retVal.GetSmartValue("stopTime").State = TSmartValue.TPropertyStatus.enMissing;
                    }
                }
            } catch (Exception ex)
            {
             // Any failure while filling the fields prints the message and returns null, which
             // AddLogItemToDevice reports as eERR.
             Console.WriteLine(ex.Message);
             retVal = null;
            }
            return retVal;
        }

        #region Static

        /// <summary>
        /// Static method to instantiate a log item and populate it with data read from device
        /// </summary>
        /// <param name="a_logItemEntry"></param>
        /// <returns></returns>
        static internal TUC800LogItem GetLogItemFromDevice(TUC800LogItemUri a_logItemEntry)
        {
            // The new item hangs off the entry's parent log, so ParentDevice and
            // ParentDataLog.Href below resolve through it.
            TUC800LogItem retVal = new TUC800LogItem(a_logItemEntry.ParentLog);

            AppObjectRead appRead = new AppObjectRead();
            appRead.ServerAddress = retVal.ParentDevice.ConnectionInfo.Address;
            // The object path is the parent log's Href with the entry's Href appended, with no
            // separator added.
            string relativeLocation = retVal.ParentDataLog.Href + a_logItemEntry.Href;
            appRead.AddObject(relativeLocation);
            TStatus status = appRead.Read(null, null);
            // If the read fails, the item is returned with only its parent set; Href and
            // DisplayName stay null and the other values keep their defaults.
            if (status == TStatus.enGood)
            {
                TSmartValue entryVal = appRead.GetObjectSmartValue(relativeLocation);

                if (entryVal.Contains("href"))
                {
                    TSmartValue modHref = entryVal.GetSmartValue("href");
                    if (modHref != null)
                    {
                        // Both the name and the Href are taken from the instance metadata of the
                        // "href" property, not from its value.
                        retVal.DisplayName = ((IPropertyAttributes)modHref.InstanceMetadata).DisplayName;
                        retVal.Href = ((IPropertyAttributes)modHref.InstanceMetadata).Href;
                    }
                }
                if (entryVal.Contains("sampleFrequency"))
                {
                    TSmartInteger sampleFrequency = entryVal.GetSmartValue("sampleFrequency") as TSmartInteger;
                    if (sampleFrequency != null)
                    {
                        // The device integer is cast to Int32 and then widened into the Int64
                        // property.
                        retVal.SampleFrequency = (Int32)sampleFrequency.GetValue();
                    }
                }
                // If startTime or stopTime is absent, the property stays at zero, which means "not
                // set" when saving.
                if (entryVal.Contains("startTime"))
                {
                    TSmartTime modTime = entryVal.GetSmartValue("startTime") as TSmartTime;
                    if (modTime != null)
                    {
                        TimeSpan ts = (TimeSpan)modTime.GetValue();
                        retVal.StartTime = ts;
                    }
                }
                if (entryVal.Contains("stopTime"))
                {
                    TSmartTime modTime = entryVal.GetSmartValue("stopTime") as TSmartTime;
                    if (modTime != null)
                    {
                        TimeSpan ts = (TimeSpan)modTime.GetValue();
                        retVal.StopTime = ts;
                    }
                }
            }
            return retVal;
        }
        internal static TUC800LogItem GetLogItemFromXML(TUC800LogItemUri a_logItemUri, XmlElement a_logItemElement)
        {
            TUC800LogItem retVal = new TUC800LogItem(a_logItemUri.ParentLog);

            retVal.DisplayName = a_logItemElement.GetAttribute("displayName");
            // The display name and Href are also copied back onto the URI entry, so the entry
            // matches the loaded item.
            a_logItemUri.DisplayName = retVal.DisplayName;
            retVal.Href = a_logItemElement.GetAttribute("href");
            a_logItemUri.Href = retVal.Href;
            // GetAttribute returns an empty string for a missing attribute, and Convert.ToInt64
            // throws FormatException on an empty string, so sampleFrequency must be present.
            retVal.SampleFrequency = Convert.ToInt64(a_logItemElement.GetAttribute("sampleFrequency"));
            retVal.Enabled = Utilities_String.StringToBool(a_logItemElement.GetAttribute("enabled"));
            retVal.ChangeOfValue = Utilities_String.StringToBool(a_logItemElement.GetAttribute("changeOfValue"));
            retVal.StartTime = Utilities_String.StringToTimeSpan(a_logItemElement.GetAttribute("startTime"));
            retVal.StopTime = Utilities_String.StringToTimeSpan(a_logItemElement.GetAttribute("stopTime"));

            return retVal;
        }
        #endregion

        /// <summary>
        /// Method to dump log item to Xml Element
        /// </summary>
        /// <param name="a_logItemElement"></param>
        /// <returns></returns>
        internal TStatus GetLogItemAsXML(ref XmlElement a_logItemElement)
        {
            // Writes the attribute names that GetLogItemFromXML reads, so an element written here
            // can be loaded again. Null properties are written as empty attributes.
            a_logItemElement.SetAttribute("displayName", this.DisplayName);
            a_logItemElement.SetAttribute("href", this.Href);
            a_logItemElement.SetAttribute("sampleFrequency", this.SampleFrequency.ToString());
            // Booleans are written in lowercase, giving "true" or "false".
            a_logItemElement.SetAttribute("enabled", this.Enabled.ToString().ToLower());
            a_logItemElement.SetAttribute("changeOfValue", this.ChangeOfValue.ToString().ToLower());
            // TimeSpan.ToString gives the constant format, for example "08:30:00", or "00:00:00"
            // when the time is not set.
            a_logItemElement.SetAttribute("startTime", this.StartTime.ToString());
            a_logItemElement.SetAttribute("stopTime", this.StopTime.ToString());

            // The status is always enGood; the element is only changed through its attributes.
            return TStatus.enGood;
        }

        /// <summary>
        /// Method to persist log item to Device
        /// </summary>
        /// <returns></returns>
        internal TStatus SaveLogItemToDevice()
        {
            // Saving always adds a new item through AddLogItemToDevice.
            return AddLogItemToDevice();
        }

        /// <summary>
        /// Add log item to device
        /// </summary>
        private TStatus AddLogItemToDevice()
        {
            AppOperation addLogOperation = new AppOperation();
            addLogOperation.ServerAddress = this.ParentDevice.ConnectionInfo.Address;
            // The operation's path is the parent log's Href followed by "addItems".
            addLogOperation.RelativeLocation = this.ParentDataLog.Href + "addItems";
            TSmartValue dataLog = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/dataLog_v1/");
            TSmartValue logItemIn = this.CreateLogItemAsSmartValue();
            // Returns eERR without performing the operation when the input value could not be
            // created or filled.
            if (logItemIn == null)
            {
                return TStatus.eERR;
            }
            addLogOperation.InputValue = logItemIn;
            addLogOperation.OutputValue = dataLog;
            TStatus status = addLogOperation.PerformOperation(null, null);
            // Success needs both a good transport status and no error reported in the output
            // value.
            if (status == TStatus.enGood && !addLogOperation.HasOutputError())
            {
                TSmartValue newDataLog = addLogOperation.OutputValue;
                return status;
            }
            return TStatus.eERR;
        }
    }
}
