/*
 * Session data logging for a point device. Every point type except None and All is offered as a
 * category, and its points are loaded from the device and wrapped as LoggingItem entries that log
 * the "value" property. StartDataLoggingWithAllVariables names a timestamped CSV, fixes a
 * five-second sample rate, selects every item, saves a key = value template (.tpl) and then starts
 * logging. ReadTemplateFile parses such a template back into LoggingPoints and LoggingPointUris.
 * CreateCSVFile then builds the header rows from those points, and GetValueAndSave builds each
 * sample row. DataLogName, SampleRate, AutoName, SelectedObjects and LoggingPoints are state
 * shared with the base logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using OPSupport;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using Functions.Utilities;
using System.Linq;

namespace Melremex.TTU.Data
{
    internal class TPointDeviceSessionDataLogger : TDataLogger
    {

        #region Fields - Internal

        /// <summary>
        /// Kept parallel to LoggingPoints: ReadTemplateFile clears both and adds one URI per
        /// LoggingItem, so entry i of each describes the same point.
        /// </summary>
        internal ArrayList LoggingPointUris
        {
            get
            {
                return m_LoggingPointsUri;
            }
        }
        #endregion

        #region Fields - Readonly

        readonly ArrayList m_LoggingPointsUri = new ArrayList();

        #endregion

        #region Constructors

        public TPointDeviceSessionDataLogger(TTUFramework.TDevice parentDevice) : base(parentDevice)
        {
        }

        #endregion

        #region Properties - Overriding

        /// <summary>
        /// This logger keeps no user-added containers, charts or plot colors: both getters return
        /// null and both setters discard the value.
        /// </summary>
        public override Dictionary<string, Dictionary<string, List<string>>> UserAddedContainerAndChartsList
        {
            get
            {
                return null;
            }
            set
            {
                return;
            }
        }

        public override Dictionary<string, string> UserAddedPlotColorTable
        {
            get
            {
                return null;
            }
            set
            {
                return;
            }
        }

        public override SetSampleRateProperties SampleRateProperty { get { return null; } }

        #endregion

        #region Methods - Overriding

        public override IList<object> GetCategories()
        {
            // hard coding all possible point categories, returning only those which the device supports.
            IList<object> returnValue = new List<object>();

            // Enum.GetValues yields one entry per enum member, so Distinct drops repeats when two
            // members share a value. The result holds every remaining TPointType except None and
            // All, boxed as object, in the order Enum.GetValues gives.
            foreach (TPointType pointdData in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                // Ignoring the None and All types
                if (pointdData.Equals(TPointType.None) || pointdData.Equals(TPointType.All))
                {
                    continue;
                }

                returnValue.Add(pointdData);
            }

            return returnValue;
        }

        public override IList<object> GetSelectedCategoryItems(object aSelectedCategory)
        {
            IList<object> returnValue = new List<object>();

            // aSelectedCategory must be a boxed TPointType, as GetCategories returns; any other
            // type makes this cast throw InvalidCastException, and Device must be a TPointDevice
            // for the casts below.
            var pType = (TPointType)aSelectedCategory;

            // load point details on the fly for this point type.
            // Note: We are expecting that this call will load the point details required for session datalogging.
            ((TPointDevice)Device).PointsLightImpl.LoadPoints(null, new DoWorkEventArgs((TPointType)pType));

            // Points are listed only after LoadPoints above has filled PointsLight for this type.
            // Each point becomes a LoggingItem for its "value" property, and a null point adds a
            // null entry.
            foreach (var point in ((TPointDevice)Device).PointsLight.GetPointList(pType))
            {
                // Create OPSupport.LoggingItem for each point.
                var logItem = GetLogitem((TPointBaseLight)point);

                returnValue.Add(logItem);
            }

            return returnValue;
        }

        public override IList<object> GetAllCategoryItems()
        {
            var returnValue = new List<object>();

            // Each type triggers its own LoadPoints through GetSelectedCategoryItems, so this
            // costs one device load per point type, with items appended type by type.
            foreach (TPointType pType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                // ignore None & All point types
                if (pType.Equals(TPointType.All) || pType.Equals(TPointType.None))
                {
                    continue;
                }

                // Add the items
                returnValue.AddRange(GetSelectedCategoryItems(pType));
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the template for the current selection and registers it. The result is whatever
        /// CreateConfigLog returns, and any exception is written to debug output and gives false.
        /// </summary>
        public override bool SaveDataLog()
        {
            bool retVal = false;
            try
            {
                string displayNames = "";
                string uris = "";
                StringBuilder templateContents;

                string propertyNames = "";

                // Only LoggingItem entries count; other objects in SelectedObjects are skipped.
                // Each field gets a trailing comma, trimmed below, so items u1 and u2 give
                // "u1,u2".
                foreach (var item in SelectedObjects)
                {
                    if ((item is LoggingItem))
                    {
                        var log_item = (LoggingItem)item;

                        uris = uris + log_item.Uri + ",";
                        displayNames = displayNames + log_item.Name + ",";
                        propertyNames = propertyNames + log_item.Property + ",";
                    }
                }

                // With no LoggingItem selected all three lists stay empty, and ReadTemplateFile
                // then leaves its point lists untouched because it needs all three non-empty.
                if (uris.EndsWith(","))
                {
                    uris = uris.Substring(0, uris.LastIndexOf(","));
                }

                if (displayNames.EndsWith(","))
                {
                    displayNames = displayNames.Substring(0, displayNames.LastIndexOf(","));
                }

                if (propertyNames.EndsWith(","))
                {
                    propertyNames = propertyNames.Substring(0, propertyNames.LastIndexOf(","));
                }

                templateContents = new StringBuilder("");
                // The key names and the " = " separator must match the prefixes ReadTemplateFile
                // strips; ServerAddress and DeviceName are written but not read back there.
                templateContents.Append("SampleRate = " + SampleRate + System.Environment.NewLine);
                templateContents.Append("AutoName = " + AutoName.ToString() + System.Environment.NewLine);
                templateContents.Append("ServerAddress = " + Device.ConnectionInfo.Address + System.Environment.NewLine);
                templateContents.Append("DeviceName = " + Device.BacnetName + System.Environment.NewLine);
                templateContents.Append("DatafileName = " + DataLogName + System.Environment.NewLine);
                templateContents.Append("Datapoints = " + uris + System.Environment.NewLine);
                templateContents.Append("DisplayNames = " + displayNames + System.Environment.NewLine);
                templateContents.Append("PropertyNames = " + propertyNames + System.Environment.NewLine);


                // Create The Template File and Write To It

                var templateFileName = Utilities_Files.getFileNameFromPath(this.DataLogName);
                // The template name follows the CSV name, e.g. Session_Data_Dev_MMddyyyy_HHmm.csv
                // becomes Session_Template_Dev_MMddyyyy_HHmm.tpl.
                templateFileName = templateFileName.Replace(".csv", ".tpl");
                templateFileName = templateFileName.Replace("Session_Data", "Session_Template");

                string path = string.Empty;
                // When the parent device's session logger is in auto-name mode, the template goes
                // to <datalog folder>\<device type>\<name>. Otherwise it sits beside the path held
                // in DataLogName.
                if (m_ParentDevice.SessionDataLogger.AutoName)
                {
                    path = String.Format("{0}\\{1}\\{2}", TSessionDataLoggerUtility.GetDatalogFolderPath(), m_ParentDevice.DeviceType.ToString(), templateFileName);
                }
                else
                {
                    path = this.DataLogName.Replace(".csv", ".tpl");
                    path = path.Replace("Session_Data", "Session_Template");
                }

                // Delete the file if it already exists
                if (Utilities_Files.fileExists(path))
                {
                    Utilities_Files.deleteFile(path, false);
                }

                Utilities_Files.appendTextToFile(path, templateContents.ToString());
                // Only the bare template file name, not the full path, is passed to
                // CreateConfigLog.
                retVal = TSessionDataLoggerUtility.CreateConfigLog(templateFileName, m_ParentDevice);

            }
            catch (Exception cEx)
            {
                System.Diagnostics.Debug.WriteLine(cEx.Message);
            }
            return retVal;
        }

        public override bool isSessoionLogExists()
        {
            return TSessionDataLoggerUtility.IsSessionLogExists(m_ParentDevice);
        }

        protected override void Initlogging()
        {
            // Writes one sample row at once through GetValueAndSave, which needs DataLogName and
            // LoggingPoints already set.
            GetValueAndSave();
        }

        /// <summary>
        /// Progress goes 25, 50, 75 and 80 when aBgWorker is given, and every step still runs when
        /// it is null. DataLogName and SelectedObjects must both be set before SaveDataLog, because
        /// the template name is derived from DataLogName and its contents from SelectedObjects.
        /// </summary>
        public override void StartDataLoggingWithAllVariables(BackgroundWorker aBgWorker, DoWorkEventArgs aArgs)
        {
            if (aBgWorker != null)
            {
                aBgWorker.ReportProgress(25, "Gettings points list for logging...");
            }

            // The <datalog folder>\<device type> folder is created if missing so the template and
            // CSV can be written into it.
            string datalogFolder = String.Format("{0}\\{1}", TSessionDataLoggerUtility.GetDatalogFolderPath(), m_ParentDevice.DeviceType.ToString());
            if (!Utilities_Files.folderExists(datalogFolder))
            {
                Utilities_Files.createFolder(datalogFolder);
            }

            // Session_Data_xxx_MMddyyyy_HHmm.csv
            DataLogName = string.Format("{0}\\Session_Data_{1}_{2:MM}{2:dd}{2:yyyy}_{2:HH}{2:mm}.csv",
                                        datalogFolder,
                                        Device.BacnetName,
                                        DateTime.Now);
            // "00:00:05" parses to a five-second sample interval.
            SampleRate = TimeSpan.Parse("00:00:05");
            AutoName = true;

            if (aBgWorker != null)
            {
                aBgWorker.ReportProgress(50);
            }

            SelectedObjects = GetAllCategoryItems();

            if (aBgWorker != null)
            {
                aBgWorker.ReportProgress(75, "Saving configuration....");
            }

            SaveDataLog();

            if (aBgWorker != null)
            {
                aBgWorker.ReportProgress(80, "Starting session logging...");
            }
            // Now start logging.
            StartDataLogging();
        }


        public override void ReadTemplateFile()
        {
            // The template file name comes from TSessionDataLoggerUtility for this device; a null
            // or empty result makes the overload below throw ArgumentNullException.
            ReadTemplateFile(TSessionDataLoggerUtility.GetTemplateFileName(m_ParentDevice));
        }

        #endregion

        #region Methods - Private

        private static LoggingItem GetLogitem(TPointBaseLight point)
        {
            return GetLogitem(point, "value");
        }

        private static LoggingItem GetLogitem(TPointBaseLight point, string logProperty)
        {
            if (point != null)
            {
                return new LoggingItem(point.PointUri, point.Name, logProperty);
            }
            return null;
        }

        public override void ReadArchivedDataLogFile(string a_archivedDataLogFileName)
        {
        }
        /// <summary>
        /// Parses a key = value template into the sample rate, auto-name flag, data file name and
        /// point lists. A null or empty name throws ArgumentNullException, and a missing file
        /// throws FileNotFoundException.
        /// </summary>
        protected override void ReadTemplateFile(string aTemplateFile)
        {
            //Clear old strings
            string uris = "";
            string displayNames = "";
            string propertyNames = "";

            if (string.IsNullOrEmpty(aTemplateFile))
            {
                throw new System.ArgumentNullException("aTemplateFile");
            }

            if (!Utilities_Files.fileExists(aTemplateFile))
            {
                throw new System.IO.FileNotFoundException("File not found", aTemplateFile);
            }

            //get the template file contents
            var text = Utilities_Files.getStringArrayFromTextFile(aTemplateFile);

            //parse the contents of the file

            foreach (var item in text)
            {
                // Lines are matched by substring in this order and only the first matching branch
                // runs, so a line holding two key names is read as the earlier key. Unmatched
                // lines such as ServerAddress are ignored.
                if (item.Contains("SampleRate"))
                {
                    // TimeSpan.Parse throws on a malformed rate, and Convert.ToBoolean below
                    // throws on anything but true or false text, ending the read before the point
                    // lists change.
                    m_SampleRate = TimeSpan.Parse(item.Replace("SampleRate =", "").Trim());
                }
                else if (item.Contains("AutoName"))
                {
                    m_AutoName = Convert.ToBoolean(item.Replace("AutoName =", "").Trim());
                }
                else if (item.Contains("DatafileName"))
                {
                    m_DataLogName = item.Replace("DatafileName =", "").Trim();
                }
                else if (item.Contains("Datapoints"))
                {
                    uris = item.Replace("Datapoints =", "").Trim();
                }
                else if (item.Contains("DisplayNames"))
                {
                    displayNames = item.Replace("DisplayNames =", "").Trim();
                }
                else if (item.Contains("PropertyNames"))
                {
                    propertyNames = item.Replace("PropertyNames =", "").Trim();
                }
            }

            //Split the PointUris and NameDisplays into an array from the template file
            if (!string.IsNullOrEmpty(uris)
                && !string.IsNullOrEmpty(displayNames)
                && !string.IsNullOrEmpty(propertyNames))
            {
                var newUris = uris.Split(',');
                var newPointNames = displayNames.Split(',');
                var newPropertyNames = propertyNames.Split(',');

                LoggingPoints.Clear();
                LoggingPointUris.Clear();

                // The URI count drives the loop, so names and properties need at least as many
                // comma-separated entries or indexing throws IndexOutOfRangeException. For
                // example, "u1,u2" / "n1,n2" / "value,value" gives two items.
                for (int i = 0; i < newUris.Length; i++)
                {
                    var pt = new LoggingItem(newUris[i], newPointNames[i], newPropertyNames[i]);
                    LoggingPoints.Add(pt);
                    LoggingPointUris.Add(pt.Uri);
                }
            }


        }

        /// <summary>
        /// Chooses the CSV name and writes its header. Illegal characters in the device name are
        /// replaced with '_', and if a file with that name already exists m_DataLogName is taken
        /// from GenerateCSVFileName instead.
        /// </summary>
        protected override void CreateCSVFile()
        {
            string datalogFolder = String.Format("{0}\\{1}", TSessionDataLoggerUtility.GetDatalogFolderPath(), m_ParentDevice.DeviceType.ToString());

            string deviceName = Utilities_Files.ReplaceIllegalCharacters(this.Device.BacnetName, '_');

            //Session_Data_xxx_MMddyyyy_HHmm.csv
            DataLogName = string.Format("{0}\\Session_Data_{1}_{2:MM}{2:dd}{2:yyyy}_{2:HH}{2:mm}.csv",
                                        datalogFolder,
                                        deviceName,
                                        DateTime.Now);

            // Check if the file already exists


            if (Utilities_Files.fileExists(this.DataLogName))
            {
                m_DataLogName = TSessionDataLoggerUtility.GenerateCSVFileName(m_ParentDevice);
            }

            // Create Display Names String, Point Uri String, Property String
            string names = Device.DeviceType.ToString();
            // Each header row starts with the device type, then one column per LoggingPoint. With
            // points n1 at u1 and n2 at u2, the rows are "<type>,n1,n2", "<type>,u1,u2" and
            // "<type>,value,value".
            string uris = Device.DeviceType.ToString();
            string properties = Device.DeviceType.ToString();


            foreach (LoggingItem pt in this.LoggingPoints)
            {
                uris = uris + "," + pt.Uri;
                names = names + "," + pt.Name;
                properties = properties + "," + pt.Property;
            }

            // Write Display Names and Point Uri Strings
            string initString = string.Format("{0}{1}{2}{1}{3}",
                                              names,
                                              Environment.NewLine,
                                              uris,
                                              properties);
            Utilities_Files.appendTextToFile(DataLogName, initString);

        }

        /// <summary>
        /// Appends one sample row: the device's current time, then one column per LoggingPoint in
        /// list order, matching the header CreateCSVFile built from the same list.
        /// </summary>
        protected override void GetValueAndSave()
        {
            string _strOutput = Device.GetCurrentTime();

            // Get the values of every logging point
            AppObjectRead aApp = new AppObjectRead();

            aApp.ServerAddress = Device.ConnectionInfo.Address;

            foreach (LoggingItem _loggingPoint in this.LoggingPoints)
            {
                // All points are read in one request. Each key is URI plus property, and the loop
                // below must build the same key to fetch the result.
                aApp.AddObject(_loggingPoint.Uri + _loggingPoint.Property);
            }


            var status = aApp.Read(null, null);
            if (status != TOPBase.TStatus.basSUCCESS)
            {
                // A failed request writes nothing, so that sample interval leaves no row in the
                // file.
                return;
            }


            foreach (LoggingItem _loggingPoint in this.LoggingPoints)
            {
                string uri = _loggingPoint.Uri + _loggingPoint.Property;

                TSmartValue TSV = aApp.GetObjectSmartValue(uri);

                if (TSV != null && !(TSV is TSmartError) && TSV.Error == null)
                {
                    // add the value, seperated by comma
                    _strOutput = _strOutput + "," +  TSV.GetValue().ToString();
                }
                else
                {
                    // An unreadable point still gets an empty column so later values stay under
                    // their headers.
                    _strOutput += ",";
                }

            } //end foreach loop

            _strOutput = _strOutput + System.Environment.NewLine;//Correct the end of line chars
            
            // Put at the end of the file
            System.IO.File.SetAttributes(DataLogName, System.IO.FileAttributes.Normal);
            // The file is made writable just for this append and set read-only again afterwards,
            // so it stays read-only between samples; FileShare.Read lets others read it meanwhile.
            using (FileStream fs = System.IO.File.Open(DataLogName, FileMode.Append, FileAccess.Write, FileShare.Read))
            {
                Byte[] outstring = new System.Text.UTF8Encoding(true).GetBytes(_strOutput.ToString());
                if (fs.CanWrite)
                {
                    fs.Write(outstring, 0, outstring.Length);
                    fs.Flush();
                    fs.Dispose();
                }
                
            }
            System.IO.File.SetAttributes(DataLogName, System.IO.FileAttributes.ReadOnly);
        }


        #endregion

    }
}
