/*
 * Reads the list of data logs from a device's web API at /evox/dataLogs/ and backs those logs up
 * to, or restores them from, a DataLogs.xml file in a given folder. Outside this class,
 * GetDataLogsListFromDevice is the only way to get an instance, and it records the read status
 * that Backup and Restore check first. Backup fetches every non-reserved log and its log items
 * from the device and writes them under a dataLogs root element. Restore deletes the device's
 * non-reserved logs, then rebuilds logs and items from that file. Both report progress through an
 * optional BackgroundWorker, and both catch any exception, log it and return FAIL.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Xml;
using System.Resources;

using Functions.Utilities;
using OPSupport.App;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Collection of data log references for one device, keyed by the full href of each log; both
    /// constructors are private, so instances come from the static factory or from inside Restore.
    /// </summary>
    internal class TUC800DataLogs
    {
        #region constants
        //The web API URI used to calculate the DataLogs Info.
        public const string DATALOG_URI = "/evox/dataLogs/";
        public const string DATALOGS = "dataLogs";
        public const string DATALOG = "dataLog";
        /// <summary>
        /// A child entry must carry this contract, compared without regard to case, to be kept as a
        /// data log in the list.
        /// </summary>
        public const string DATALOG_CONTRACT = "melremex:LargeUC/dataLog_v1/";
        public const string DATALOG_IN_CONTRACT = "melremex:LargeUC/dataLogIn_v1/";
        public const string DATALOG_ITEM_IN_CONTRACT = "melremex:LargeUC/dataLogItemIn_v1/";

        public const string LOGITEMS = "logItems";

        public const string LOGNAME = "logName";
        public const string DISPLAY_NAME = "displayName";
        public const string HREF = "href";
        public const string ENABLED = "enabled";
        public const string CHANGE_OF_VALUE = "changeOfValue";
        public const string STOP_WHEN_FULL = "stopWhenFull";
        public const string IS_FULL = "isFull";
        public const string IS_CONTRACT = "contract";
        public const string START_TIME = "startTime";
        public const string STOP_TIME = "stopTime";
        public const string SAMPLE_FREQUENCY = "sampleFrequency";
        /// <summary>
        /// Display names of the two reserved logs, which Backup skips and Restore never deletes;
        /// the loops compare them exactly, case included.
        /// </summary>
        public const string DEFAULT_DATALOG = "Default";
        public const string DATA_RECORDER_DATALOG = "Data Recoder";
        /// <summary>
        /// File name used in the backup folder by both Backup and Restore; Restore matches it
        /// exactly against the names of the folder's files.
        /// </summary>
        private const string BACKUP_FILE = "DataLogs.xml";
        #endregion constants

        #region properties
        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller that adds or removes entries
        /// changes this object; keys are hrefs.
        /// </summary>
        public Dictionary<string, TUC800DataLogUri> DataLogList
        {
            get { return m_DataLogList; }
        }

        internal IDevice ParentDevice { get; set; }

        /// <summary>
        /// True when a key equal to the default log's name is present; Backup uses this and
        /// ContainsDataRecorderLog only to lower the count it divides progress by.
        /// </summary>
        private bool ContainsDefaultLog
        {
            get
            {
                bool retVal = false;
                if (DataLogList != null && DataLogList.ContainsKey(DEFAULT_DATALOG))
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        private bool ContainsDataRecorderLog
        {
            get
            {
                bool retVal = false;
                if (DataLogList != null && DataLogList.ContainsKey(DATA_RECORDER_DATALOG))
                {
                    retVal = true;
                }

                return retVal;
            }
        }
        #endregion properties

        #region private fields
        private readonly ResourceManager m_stringRes;
        /// <summary>
        /// Starts as English, but the device constructor replaces it with the culture from the
        /// utilities; an instance built with the parameterless constructor keeps English and has no
        /// resource manager.
        /// </summary>
        private readonly CultureInfo thisCulture = new CultureInfo("en");
        private readonly Dictionary<string, TUC800DataLogUri> m_DataLogList = new Dictionary<string, TUC800DataLogUri>();
        /// <summary>
        /// Result of the device read in GetDataLogsListFromDevice; any value other than OK makes
        /// Backup return FAIL before writing and Restore return FAIL before deleting anything.
        /// </summary>
        private TStatus m_readStatus = TStatus.OK;
        #endregion private fields

        #region constructors
        //  Default constructor is private and cannot be used.
        private TUC800DataLogs() { }

        //  Only access is thru private constructor.
        private TUC800DataLogs(IDevice a_device)
        {
            // Loads localized strings from the TTU_strings resources in the I18N Resources folder
            // under the startup directory; Backup takes its progress messages from here.
            m_stringRes = ResourceManager.CreateFileBasedResourceManager("TTU_strings", Utilities_Directory.StartupDirectory + "\\I18N Resources", null);
            thisCulture = Utilities_Globalization.getCulturalInfo();
            ParentDevice = a_device;
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Builds an instance for the device, reads the data log collection from the device's
        /// address and fills the list; a failed read is recorded rather than thrown.
        /// </summary>
        internal static TUC800DataLogs GetDataLogsListFromDevice(IDevice a_device)
        {
            //  Create the global object
            TUC800DataLogs dataLogs = new TUC800DataLogs(a_device);

            // create the AppObjectRead object
            AppObjectRead webAPIModel = new AppObjectRead();
            webAPIModel.ServerAddress = dataLogs.ParentDevice.ConnectionInfo.Address;

            // set the object to read from
            webAPIModel.AddObject(TUC800DataLogs.DATALOG_URI);
            

            // read the object from the device
            TStatus ret = webAPIModel.Read(null, null);
            // Logged and kept so Backup and Restore can report it. A failed read leaves the list empty.
            if(ret != TStatus.OK) {
                // if a read error occurred, display msg
                Console.WriteLine(@"Error reading DataLog information");
                dataLogs.m_readStatus = ret;
            }

            // get the list of the datalogs from the webapi model collection
            TSmartValue smartValue = webAPIModel.GetObjectSmartValue(TUC800DataLogs.DATALOG_URI);
            // Parsing runs even after a failed read; a missing result or missing dataLogs member
            // simply leaves the list empty.
            if (smartValue != null && smartValue.Contains(TUC800DataLogs.DATALOGS))
            {
                TSmartValue sv = smartValue.GetSmartValue(TUC800DataLogs.DATALOGS);
                if (sv != null)
                {
                    foreach (TSmartValue sv2 in sv.ConstituantSmartValues.Values)
                    {
                        // Only children whose contract matches the dataLog_v1 string, ignoring
                        // case, become entries; all others are skipped.
                        if (string.Compare(sv2.InstanceMetadata.Is, TUC800DataLogs.DATALOG_CONTRACT, true, CultureInfo.InvariantCulture) == 0)
                        {
                            // The key is the result's relative URI followed directly by the
                            // child's href; Dictionary.Add throws on a duplicate key, and this
                            // method has no try block to catch it.
                            string href = smartValue.RelativeURI + sv2.InstanceMetadata.Href;
                            string displayName = sv2.InstanceMetadata.DisplayName;
                            string isContract = sv2.InstanceMetadata.Is;

                            TUC800DataLogUri newLog = new TUC800DataLogUri(dataLogs, displayName, href, isContract);
                            dataLogs.DataLogList.Add(href, newLog);
                        }
                    }
                }
            }
            return dataLogs;
        }

        /// <summary>
        /// Fetches each non-reserved log and its items from the device one by one and writes them
        /// into a single XML document saved in the folder.
        /// </summary>
        internal TStatus Backup(BackgroundWorker a_worker, string a_folderName)
        {
            TStatus retVal = TStatus.OK;
            try
            {
                if (m_readStatus != TStatus.OK) return TStatus.FAIL;
                BGWorkerEventArgs e = new BGWorkerEventArgs();
                XmlDocument doc = new XmlDocument();

                //Generate XML
                XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                XmlElement root = doc.CreateElement(DATALOGS);
                doc.InsertBefore(declaration, doc.DocumentElement);
                doc.AppendChild(root);

                e.msg = m_stringRes.GetString("s100584", thisCulture);//"Processing DataLogs";
                if (a_worker != null)
                {
                    a_worker.ReportProgress(0, e.msg);
                }

                int logsToBackupCount = DataLogList.Count;
                // Lowers the count used for progress when the reserved names appear as keys; the
                // loop below skips logs by display name.
                if (ContainsDataRecorderLog) logsToBackupCount--;
                if (ContainsDefaultLog) logsToBackupCount--;

                // With no logs left to back up, it returns OK before saving, so no DataLogs.xml is
                // written in that case.
                if (logsToBackupCount <= 0) return TStatus.OK;
                // With 3 logs to back up, progressPerLog is 100 / 3 = 33 and each quarter step
                // adds 33 / 4 = 8; integer division drops the remainders, so the total never
                // exceeds 100.
                int progressPerLog = (100 / logsToBackupCount);
                int progressSoFar = 0;
                int logProgressPerLog = (progressPerLog - progressSoFar) / 4;
                // progressOfThisLog is never reset between logs, so it keeps rising over the whole
                // backup.
                int progressOfThisLog = progressSoFar;

                foreach (KeyValuePair<string, TUC800DataLogUri> dataLog in DataLogList)
                {
                    // Reporting threshold as a fraction of this log's items; it starts at a
                    // quarter and grows by a quarter after each report.
                    double percentageComplete = .25;
                    if (dataLog.Value.DisplayName != DEFAULT_DATALOG && dataLog.Value.DisplayName != DATA_RECORDER_DATALOG)
                    {
                        e.msg = string.Format("{0} {1}", m_stringRes.GetString("s100585", thisCulture), dataLog.Value.DisplayName); //Retrieving data from
                        if (a_worker != null)
                        {
                            a_worker.ReportProgress(progressOfThisLog, e.msg);
                        }
                        // Each log is read again from the device in full, using its entry from the
                        // list.
                        TUC800DataLog logToBackup = TUC800DataLog.GetDataLogFromDevice(dataLog.Value);
                        XmlElement newDataLog = doc.CreateElement(DATALOG);

                        // The fetched log writes itself into the new element first; its items are
                        // then appended to that element as logItems children.
                        logToBackup.GetDataLogAsXML(ref newDataLog);
                        int itemCountProcessed = 0;

                        int logItemsInLog = logToBackup.LogItemList.Count;

                        foreach (KeyValuePair<string, TUC800LogItemUri> logItem in logToBackup.LogItemList)
                        {
                            TUC800LogItem logItemToBackup = TUC800LogItem.GetLogItemFromDevice(logItem.Value);
                            XmlElement newLog = doc.CreateElement(TUC800DataLogs.LOGITEMS);
                            logItemToBackup.GetLogItemAsXML(ref newLog);
                            newDataLog.AppendChild(newLog);
                            itemCountProcessed++;
                            // For a log with 10 items the thresholds are 2.5, 5 and 7.5, so
                            // progress is reported after items 3, 6 and 8; each item can pass at
                            // most one threshold.
                            if (itemCountProcessed > logItemsInLog * percentageComplete && itemCountProcessed <= logItemsInLog)
                            {
                                //Report progress every 25%
                                progressOfThisLog += logProgressPerLog;

                                if(percentageComplete == 1 /*100%*/){
                                    e.msg = String.Format("{0} {1}",  m_stringRes.GetString("s100586", thisCulture), dataLog.Value.DisplayName);
                                } else {
                                    e.msg = String.Format("{0} {1}",  m_stringRes.GetString("s100587", thisCulture), dataLog.Value.DisplayName);
                                }
                                if (a_worker != null)
                                {
                                    a_worker.ReportProgress(progressOfThisLog, e.msg);
                                }
                                percentageComplete = percentageComplete + .25;
                            }
                        }
                        root.AppendChild(newDataLog);
                    }
                }
                
                // The path is joined with a backslash and saved only after all logs are added, so
                // an exception part way through leaves no file written by this run.
                doc.Save(a_folderName + "\\" + TUC800DataLogs.BACKUP_FILE);


            }
            catch (Exception ex)
            {
                // Any exception, from the device reads or from the save, is logged with its
                // message and turns into FAIL.
                retVal = TStatus.FAIL;
                Utilities_Logger logger = new Utilities_Logger();
                logger.writeLog("TUC800DataLogs.Backup - " + ex.Message, LogType.LOG_ERROR);
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the device's non-reserved data logs with those in the folder's DataLogs.xml,
        /// saving each log and then its items, with progress reported like Backup.
        /// </summary>
        internal static TStatus Restore(BackgroundWorker a_worker, IDevice a_device, string a_folderName)
        {
            TStatus retVal = TStatus.OK;
            try
            {
                //Delete all existing dataLogs
                TUC800DataLogs currentDataLogs = TUC800DataLogs.GetDataLogsListFromDevice(a_device);
                // A failed read stops the restore before any log is deleted.
                if (currentDataLogs.m_readStatus != TStatus.OK) return TStatus.FAIL;
                // Deletion happens before the backup file is looked for, so a folder without the
                // file still ends with the non-reserved logs removed and OK returned.
                foreach (KeyValuePair<string, TUC800DataLogUri> dataLog in currentDataLogs.DataLogList)
                {
                    if (dataLog.Value.DisplayName != DEFAULT_DATALOG && dataLog.Value.DisplayName != DATA_RECORDER_DATALOG)
                    {
                        TUC800DataLog.DeleteDataLogFromDevice(dataLog.Value.Href, currentDataLogs.ParentDevice.ConnectionInfo.Address);
                    }
                }

                // Looks for the backup file by exact name among the folder's files before trying
                // to load it.
                FileInfo[] allFiles = Utilities_Files.getAllFilesInDirectory(a_folderName);
                bool gotBackupFile = false;
                foreach (FileInfo file in allFiles)
                {
                    if (file.Name == TUC800DataLogs.BACKUP_FILE)
                    {
                        gotBackupFile = true;
                        break;
                    }
                }
                
                if (gotBackupFile)
                {
                    XmlDocument doc = new XmlDocument();
                    // No resolver means external resources such as DTDs are not fetched while the
                    // file is loaded.
                    doc.XmlResolver = null;
                    doc.Load(a_folderName + "\\" + TUC800DataLogs.BACKUP_FILE);


                    // Parent object for the restored log references, built without a device read,
                    // so it has no resource manager or read status of its own.
                    TUC800DataLogs backupLogs = new TUC800DataLogs {ParentDevice = a_device};
                    XmlNodeList dataLogList = doc.SelectNodes(TUC800DataLogs.DATALOGS + "/" + TUC800DataLogs.DATALOG);

                    BGWorkerEventArgs e = new BGWorkerEventArgs();
                    int logsToRestoreCount = dataLogList.Count;
                    // An empty backup file returns OK after the deletions above.
                    if (logsToRestoreCount <= 0) return TStatus.OK;
                    int progressPerLog = (100 / logsToRestoreCount);
                    int progressSoFar = 0;
                    int logProgressPerLog = (progressPerLog - progressSoFar) / 4;
                    int progressOfThisLog = progressSoFar;
                    
                    // The method is static, so it loads its own resource manager and culture
                    // rather than using instance fields.
                    ResourceManager lang_strRes = ResourceManager.CreateFileBasedResourceManager("TTU_strings", Utilities_Directory.StartupDirectory + "\\I18N Resources", null);
                    CultureInfo lang_thisCulture = Utilities_Globalization.getCulturalInfo();
                    foreach (XmlNode node in dataLogList)
                    {
                        double percentageComplete = .25;
                        // The selected nodes are dataLog elements, so this cast succeeds for each
                        // of them.
                        XmlElement dataLogNode = (XmlElement)node;
                        if (dataLogNode != null)
                        {
                            String logName = dataLogNode.GetAttribute(TUC800DataLogs.LOGNAME);
                            String Href = dataLogNode.GetAttribute(TUC800DataLogs.HREF);
                            String isContract = dataLogNode.GetAttribute(TUC800DataLogs.IS_CONTRACT);


                            // Rebuilds a log reference from the logName, href and contract
                            // attributes of the backed-up element.
                            TUC800DataLogUri dataLogUri = new TUC800DataLogUri(backupLogs, logName, Href, isContract);
                            e.msg = String.Format("{0} {1}", lang_strRes.GetString("s100588", lang_thisCulture), dataLogUri.DisplayName);//"Processing datalog"
                            if (a_worker != null)
                            {
                                a_worker.ReportProgress(progressOfThisLog, e.msg);
                            }
                            TUC800DataLog logToRestore = TUC800DataLog.GetDataLogFromXml(dataLogUri, dataLogNode);
                            // The log is saved to the device before any of its items, and each
                            // item is built with this log as its parent.
                            logToRestore.SaveDataLogToDevice();
                            // The path is relative to this dataLog element, so only its own
                            // logItems children are selected.
                            XmlNodeList logItemList = node.SelectNodes(TUC800DataLogs.LOGITEMS);
                            int logItemsProcessed = 0;
                            int logItemCount = logItemList.Count;

                            foreach (XmlElement logItemNode in logItemList)
                            {
                                String displayName = logItemNode.GetAttribute(TUC800DataLogs.DISPLAY_NAME);
                                String href = logItemNode.GetAttribute(TUC800DataLogs.HREF);
                                TUC800LogItem logItemToRestore = TUC800LogItem.GetLogItemFromXML(new TUC800LogItemUri(logToRestore, displayName, href), logItemNode);
                                logItemToRestore.SaveLogItemToDevice();
                                logItemsProcessed++;
                                // Same quarter-threshold scheme as Backup: 10 items give reports
                                // after items 3, 6 and 8.
                                if (logItemsProcessed > logItemCount * percentageComplete && logItemsProcessed <= logItemCount)
                                {
                                    //Report progress every 25%
                                    progressOfThisLog += logProgressPerLog;
                                    e.msg = String.Format("{0} {1}", (percentageComplete == 1 /*100%*/ ? lang_strRes.GetString("s100589", lang_thisCulture) : lang_strRes.GetString("s100590", lang_thisCulture)), dataLogUri.DisplayName); 
                                    if (a_worker != null)
                                    {
                                        a_worker.ReportProgress(progressOfThisLog, e.msg);
                                    }
                                    percentageComplete = percentageComplete + .25;
                                }

                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                retVal = TStatus.FAIL;
                Utilities_Logger logger = new Utilities_Logger();
                logger.writeLog("TUC800DataLogs.Restore - " + ex.Message, LogType.LOG_ERROR);
            }


            return retVal;
        }
        #endregion methods

        #region sub-classes
        /// <summary>
        /// Holds the message text passed to ReportProgress; one instance is reused for every report
        /// in a run.
        /// </summary>
        private class BGWorkerEventArgs
        {
            public string msg = string.Empty;
        }
        #endregion sub-classes
    }

    /// <summary>
    /// Light reference to one data log on the device: its href, display name, contract and the
    /// collection it belongs to.
    /// </summary>
    internal class TUC800DataLogUri
    {
        #region properties
        public string Href { get; private set; }
        public string DisplayName { get; private set; }
        public TUC800DataLogs ParentLog { get; private set; }
        #endregion properties

        #region private fields
        /// <summary>
        /// Contract string given at construction; it stays private to this class.
        /// </summary>
        private string m_isContract = string.Empty;
        #endregion private fields

        #region constructors
        internal TUC800DataLogUri(TUC800DataLogs a_dataLog, string a_displayName, string a_href, string a_isContract)
        {
            ParentLog = a_dataLog;
            DisplayName = a_displayName;
            Href = a_href;
            m_isContract = a_isContract;
        }
        #endregion constructors
    }
}
