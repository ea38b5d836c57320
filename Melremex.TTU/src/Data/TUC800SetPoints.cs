/*
 * Backs up a controller's configuration to two XML files in a folder, and later writes it back
 * over the device connection. Backup collects point URIs from the device's variable list, its
 * network node and a fixed preference list. It reads each point and saves variables to
 * Setpoints.xml, and network points, preferences and operator-display PIN entries to Others.xml.
 * Restore reads those files and writes back mostly the points whose live display differs. Device
 * ID and baud-rate points form their own batch, which is written first and may trigger a device
 * reset. The m_setpoints, m_netwkpref and m_smValues collections are instance state that these
 * passes fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Resources;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using TOPKernel;
using TOPBase;
using OPSupport;
using OPSupport.App;
using Functions.Utilities;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Class to manage the set point backup and restore
    /// </summary>
    internal class TUC800SetPoints : IDisposable
    {
        /// <summary>
        /// Holds the full href of one point. It is the value type of both URI dictionaries, whose
        /// keys are either a relative href or the full URI itself.
        /// </summary>
        internal struct TUC800URI
        {
            internal string href;
        };

        /// <summary>
        /// Pairs a point read during Restore with its saved string value. AddPoints queues these,
        /// and WritePointAndReset writes them after looking each point up again by its Href.
        /// </summary>
        private class PointReset
        {
            internal object value;
            internal TSmartValue TsmartObject;
        }

        #region constants
        /// <summary>
        /// Base of the variable tree. GetSetpointsfromDevice reads it and prefixes each child's
        /// relative href with it.
        /// </summary>
        private const string SETPOINTS_URI = "/evox/var/";
        /// <summary>
        /// Network node whose direct children become entries of m_netwkpref during Backup.
        /// </summary>
        private const string NETWORK_URI = "/evox/network/ICSNet/";
        private const string LARGE_UC_LANGUAGE_URI = "/evox/preference/languageLocale/";
        private const string LARGE_UC_SERVER_NAME_URI = "/evox/about/unitName";
        private const string LARGE_UC_STANDARD_UTC_OFFSET = "/evox/time/standardUTCOffset/";
        private const string LARGE_UC_SUMMER_HOURS = "/evox/time/summertimeEnabled/";

        /// <summary>
        /// Operation locations for reading and setting an operator display PIN. The auth level
        /// strings below select which display.
        /// </summary>
        private const string LARGE_UC_OD_PWD_READ_URI = "/evox/preference/readAuthorizationLevelPW";
        private const string LARGE_UC_OD_PWD_WRITE_URI = "/evox/preference/setAuthorizationLevelPW";
        /// <summary>
        /// Sent as the level argument of the PIN operations. od2 is always read on backup; od1 only
        /// when two PINs are supported. The level also becomes the Name of the read result, which
        /// is saved as DisplayName.
        /// </summary>
        private const string LARGE_UC_PIN2_AUTH_LEVEL = "od2";
        private const string LARGE_UC_PIN1_AUTH_LEVEL = "od1";

        private const string LARGE_UC_UNIT_SYSTEM_URI = "/evox/preference/unitSystem/";
        private const string LARGE_UC_DATE_FORMAT_URI = "/evox/preference/dateFormat/";
        private const string LARGE_UC_TIME_FORMAT_URI = "/evox/preference/timeFormat/";
        private const string LARGE_UC_DATE_SEPARATOR_URI = "/evox/preference/dateSeparator/";
        private const string LARGE_UC_UNIT_OF_ABS_PRESS_URI = "/evox/preference/unitsOfAbsPress/";

        //------------------------------------------------------------------//
        // File Constants
        //------------------------------------------------------------------//
        internal const string FILE_SETPOINTS = @"Setpoints.xml";
        /// <summary>
        /// Both file names are joined to the backup folder with a backslash in Backup and Restore.
        /// </summary>
        internal const string FILE_OTHER_POINTS = @"Others.xml";

        /// <summary>
        /// Child name under the variables URI that holds the list of points.
        /// </summary>
        private const string VAR = "variables";
        /// <summary>
        /// ELEM_OTHERS marks network and preference points in Others.xml, and ELEM_ODSECURITY marks
        /// PIN entries. Restore finds them by tag name.
        /// </summary>
        private const string ELEM_OTHERS = "Others";
        private const string ELEM_ODSECURITY = "ODSecurity";

        /// <summary>
        /// Substrings matched case-insensitively against hrefs. The first four pick Modbus points
        /// whose empty display is filled in on backup. DEVICE_ID and BAUD_RATE pick the points
        /// restored through the reset path.
        /// </summary>
        private const string BAUD_RATE = "baudrate";
        private const string PARITY = "parity";
        private const string STOP_BITS = "stopbits";
        private const string ADDRESS = "address";
        private const string DEVICE_ID = "deviceid";

        /// <summary>
        /// Points Restore handles apart. FPCW_STPT is matched exactly and written in its own batch
        /// after the main one. RFL_STPT is matched as a substring and written last, after a
        /// ten-second pause.
        /// </summary>
        const string FPCW_STPT = "/evox/var/EvpWtrLp1FrntPnlChilledWtrStpt/";
        const string RFL_STPT = "/evox/var/Pur1RfrigLife/";

        #endregion constants

        #region Variables
        /// <summary>
        /// Holds the operation most recently made by ReadODPIN, so GetOperatorDisplayData can take
        /// its OutputValue.
        /// </summary>
        private AppOperation opODPIN = null;
        private IDevice m_device = null;

        /// <summary>
        /// Fixed preference URIs, appended to m_netwkpref after the network URIs. Each one serves
        /// as both key and href.
        /// </summary>
        private readonly string[] PreferenceUris = new string[] { LARGE_UC_TIME_FORMAT_URI,
                                                              LARGE_UC_DATE_SEPARATOR_URI,
                                                              LARGE_UC_UNIT_OF_ABS_PRESS_URI,
                                                              LARGE_UC_DATE_FORMAT_URI,
                                                              LARGE_UC_SERVER_NAME_URI,
                                                              LARGE_UC_STANDARD_UTC_OFFSET,
                                                              LARGE_UC_SUMMER_HOURS,
                                                              LARGE_UC_UNIT_SYSTEM_URI,
                                                              LARGE_UC_LANGUAGE_URI
                                                            };
        /// <summary>
        /// Starts at 2. GetNumODPINsSupported sets it to 1 for a matching part and version, and
        /// once it is 1 it stays 1 for this instance.
        /// </summary>
        private int numODPINs = 2;

        /// <summary>
        /// String to store the set points
        /// </summary>
        private Dictionary<string, TUC800URI> m_setpoints = new Dictionary<string, TUC800URI>();

        /// <summary>
        /// String to store the devicename,UIDK and CommModule URIs
        /// </summary>
        private readonly Dictionary<string, TUC800URI> m_netwkpref = new Dictionary<string, TUC800URI>();

        /// <summary>
        /// store the culture Information
        /// </summary>
        private readonly CultureInfo thisCulture = new CultureInfo("en");

        //---------------------Logger--------------------------------------//
        // Log an error message if it occurs 
        //-----------------------------------------------------------------// 
        private readonly Utilities_Logger log = new Utilities_Logger();

        /// <summary>
        /// Loads localized progress messages from the TTU_strings resources in the I18N Resources
        /// folder under the startup directory.
        /// </summary>
        private readonly ResourceManager m_stringRes;
        private readonly List<PointReset> m_smValues = new List<PointReset>();
        #endregion Variables

        #region Methods

        /// <summary>
        /// This is the constructure for the TUC800Setpoints Class
        /// </summary>
        /// <param name="device"></param>
        internal TUC800SetPoints(IDevice device)
        {
            m_device = device;
            m_stringRes = ResourceManager.CreateFileBasedResourceManager("TTU_strings", Utilities_Directory.StartupDirectory + @"\I18N Resources", null);
            // Replaces the "en" culture set by the field initializer; a readonly field may still
            // be assigned in the constructor.
            thisCulture = Utilities_Globalization.getCulturalInfo();
        }

        /// <summary>
        /// Restores the setpoints back to the universal controller
        /// </summary>
        /// <param name="bw">worker object</param>
        /// <param name="folderName">Folder name to to restore from</param>
        /// <returns>TStatus.eOK if the restore is successful,TStatus.eERROR if failed</returns>
        internal TStatus Restore(BackgroundWorker bw, string folderName)
        {
            // Set to false when Others.xml is absent, so that only Setpoints.xml is restored.
            bool exists = true;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlDocument xmlOtherDoc = new XmlDocument();
                // A missing or malformed Setpoints.xml throws here, and Restore logs it and
                // returns eERROR.
                xmlDoc.Load(folderName + @"\" + FILE_SETPOINTS);
                int setpointscount;
                if (File.Exists(folderName + @"\" + FILE_OTHER_POINTS))
                {
                    xmlOtherDoc.Load(folderName + @"\" + FILE_OTHER_POINTS);
                    // Progress total is the child count of each document's first node.
                    setpointscount = xmlDoc.FirstChild.ChildNodes.Count + xmlOtherDoc.FirstChild.ChildNodes.Count;
                }
                else
                {
                    exists = false;
                    setpointscount = xmlDoc.FirstChild.ChildNodes.Count;
                }

                // writeApp collects ordinary changed points, appInfo collects FPCW_STPT and
                // writeWithoutReset collects RFL_STPT. Each is sent in a separate call after the
                // reset batch.
                AppObjectWrite writeApp = new AppObjectWrite();
                AppObjectWrite appInfo = new AppObjectWrite();
                AppObjectWrite writeWithoutReset = null;
                string serverAddress = m_device.ConnectionInfo.Address;
                writeApp.ServerAddress = serverAddress;
                appInfo.ServerAddress = serverAddress;

                if (bw != null)
                {
                    bw.ReportProgress(0, m_stringRes.GetString("s100580", thisCulture));
                }

                int count = 0;

                // Each Setpoint element must carry Href, Value and Display attributes. A missing
                // one throws a NullReferenceException, which ends the restore with eERROR.
                foreach (XmlNode node in xmlDoc.FirstChild.ChildNodes)
                {
                    count++;
                    TSmartValue smVal = TUC800SetPoint.GetSetPointValue(node.Attributes["Href"].Value, serverAddress);
                    // The element type is read only when the live point exists. A point is skipped
                    // if it is missing, typed err, has no display, or its saved href contains
                    // notevoxed.
                    string elementType = null != smVal ? ((IEvoxMetadata)smVal.InstanceMetadata).ElementTypeName : null;
                    if (null != smVal && !(elementType.ToLower() == "err") && smVal.InstanceMetadata.Display != null && !node.Attributes["Href"].Value.ToLower().Contains("notevoxed"))
                    {

                        // This point is written with its saved value even when the display already
                        // matches.
                        if (smVal.InstanceMetadata.Href.Equals(FPCW_STPT))
                        {
                            object msg = node.Attributes["Value"].Value;
                            smVal.SetValue(msg);
                            appInfo.AddObject(smVal.InstanceMetadata.Href, smVal);

                        }
                        else if (smVal.InstanceMetadata.Href.Contains(RFL_STPT))
                        {
                            object value = node.Attributes["Value"].Value;
                            // A new writer is made for each matching node, so if several nodes
                            // match, only the last one is sent.
                            writeWithoutReset = new AppObjectWrite();
                            writeWithoutReset.ServerAddress = serverAddress;
                            smVal.SetValue(value);
                            writeWithoutReset.AddObject(smVal.InstanceMetadata.Href, smVal);
                        }
                        else
                        {
                            // Writes only when the live display differs, compared
                            // case-insensitively. For example, a saved "Auto" against a live
                            // "AUTO" is skipped.
                            if (smVal.InstanceMetadata.Display.ToLower() != node.Attributes["Display"].Value.ToLower())
                            {
                                object msg = node.Attributes["Value"].Value;
                                smVal.SetValue(msg);
                                writeApp.AddObject(smVal.InstanceMetadata.Href, smVal);
                            }
                            if (bw != null)
                            {
                                // Integer percentage: count 3 of a total of 8 reports 37. Only
                                // this branch reports progress in the first loop.
                                bw.ReportProgress(count * 100 / setpointscount, m_stringRes.GetString("s100581", thisCulture));
                            }
                        }
                    }
                }

                if (exists)
                {
                    XmlNodeList othersList;
                    // GetElementsByTagName searches the whole document, not only the root's direct
                    // children.
                    if ((othersList = xmlOtherDoc.GetElementsByTagName(ELEM_OTHERS)).Count > 0)
                    {
                        foreach (XmlNode childOtherNode in othersList)
                        {
                            TSmartValue smOthersValue;
                            string elementType;
                            // Device ID and baud-rate points are not written here. They are queued
                            // for WritePointAndReset and do not advance count at this point.
                            if (childOtherNode.Attributes["Href"].Value.ToLower().Contains(DEVICE_ID) ||
                                childOtherNode.Attributes["Href"].Value.ToLower().Contains(BAUD_RATE))
                            {
                                TSmartValue smValue = TUC800SetPoint.GetSetPointValue(childOtherNode.Attributes["Href"].Value, serverAddress);
                                if (null != smValue)
                                    AddPoints(smValue, childOtherNode.Attributes["Value"].Value);
                            }
                            else
                            {
                                count++;
                                smOthersValue = TUC800SetPoint.GetSetPointValue(childOtherNode.Attributes["Href"].Value, serverAddress);
                                elementType = null != smOthersValue ? ((IEvoxMetadata)smOthersValue.InstanceMetadata).ElementTypeName : null;
                                // Unlike the Setpoints pass, these points are written without
                                // comparing displays.
                                if (null != smOthersValue && !(elementType.ToLower() == "err"))
                                {

                                    object msg = childOtherNode.Attributes["Value"].Value;
                                    smOthersValue.SetValue(msg);

                                    writeApp.AddObject(smOthersValue.InstanceMetadata.Href, smOthersValue);
                                    if (bw != null)
                                    {
                                        bw.ReportProgress(count * 100 / setpointscount, m_stringRes.GetString("s100581", thisCulture));
                                    }


                                }
                            }
                        }
                    }

                    if ((othersList = xmlOtherDoc.GetElementsByTagName(ELEM_ODSECURITY)).Count > 0)
                    {
                        foreach (XmlNode childNode in othersList)
                        {
                            count++;
                            // DisplayName holds the auth level saved by Backup (od1 or od2),
                            // passed back as the level for the set operation.
                            WriteODPIN(childNode.Attributes["DisplayName"].Value, childNode.Attributes["Value"].Value);
                            if (bw != null)
                            {
                                bw.ReportProgress(count * 100 / setpointscount, m_stringRes.GetString("s100581", thisCulture));
                            }
                        }
                    }
                }
                // Runs before any point is written.
                TControllerInfo.SetFSUAuthrozationLevel(serverAddress);
                // The reset batch goes first: if any queued point changed, the device is reset
                // before the other batches are written. count and total are passed by ref so its
                // progress continues from the loops.
                WritePointAndReset(bw, serverAddress, ref count, ref setpointscount);
                writeApp.Write(null, null);
                appInfo.Write(null, null);
                if(null != writeWithoutReset)
                {   
                    // The RFL batch waits ten seconds and is written after all other batches.
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));
                    writeWithoutReset.Write(null, null);
                    writeWithoutReset.ClearAllUri();
                }
               
                writeApp.ClearAllUri();
                appInfo.ClearAllUri();
                return TStatus.eOK;
            }
            catch (Exception ex)
            {
                // An exception in any step is logged with its message only and reported as eERROR.
                // Writes already sent stay on the device.
                log.writeLog(string.Format("TUC800SetPoints.Restore - {0}", ex.Message), LogType.FILE);
                return TStatus.eERROR;
            }
        }

        /// <summary>
        /// Queues a point with its saved value for WritePointAndReset.
        /// </summary>
        private void AddPoints(TSmartValue smVal,string value)
        {
            PointReset pointRest = new PointReset();
            pointRest.TsmartObject = smVal;
            pointRest.value = value;
            m_smValues.Add(pointRest);
        }

        /// <summary>
        /// Re-reads each queued point and adds it to a single write only if its display differs
        /// from the saved value. This comparison is case-sensitive, unlike the main Restore loop.
        /// </summary>
        private void WritePointAndReset(BackgroundWorker bw, string SrvAddress,ref int count,ref int total)
        {
            bool changesMade = false;
            AppObjectWrite write = new AppObjectWrite();
            foreach(PointReset reset in m_smValues)
            {
                write.ServerAddress = SrvAddress;
                count++;
                // The point is fetched again rather than reusing the stored object, so the
                // comparison uses the device's current display.
                TSmartValue smValue = TUC800SetPoint.GetSetPointValue(reset.TsmartObject.InstanceMetadata.Href, SrvAddress);
                if(smValue.InstanceMetadata.Display != reset.value.ToString())
                {
                    smValue.SetValue(reset.value);
                    write.AddObject(smValue.InstanceMetadata.Href, smValue);
                    changesMade = true;
                }
            }

            // When nothing changed, no write, progress report or reset happens.
            if(changesMade)
            {
                write.Write(null, null);
                write.ClearAllUri();
                if(bw != null)
                {
                    bw.ReportProgress((count*100/total),m_stringRes.GetString("s100611",thisCulture));
                }
                // Waits two seconds after the write before resetting the device. The reset
                // receives the worker for its own progress reporting.
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                m_device.Reset(bw, null);
            }
        }
        /// <summary>
        /// Backs up the setpoints from the device.
        /// </summary>
        /// <param name="bw">worker object</param>
        /// <param name="folderName">Folder name to backup to</param>
        /// <returns>TStatus.eOK if the back up is successful,TStatus.eERROR if failed</returns> 
        internal TStatus Backup(BackgroundWorker bw, string folderName)
        {
            try
            {
                //backup the setpoints
                XmlDocument xmlDoc = new XmlDocument();
                // Restore counts and iterates the children of this root.
                XmlElement root = xmlDoc.CreateElement("SetPoints");
                xmlDoc.AppendChild(root);
                string serverAddress = m_device.ConnectionInfo.Address;

                if (bw != null)
                {
                    bw.ReportProgress(0, m_stringRes.GetString("s100582", thisCulture));
                }

                //Get machine  setpoints 
                GetSetpointsfromDevice();

                // GetNetWorkURIFromDevice clears m_netwkpref, so it must run before
                // GetPreferencesFromDevice, which appends to it. In the reverse order the
                // preferences would be lost.
                GetNetWorkURIFromDevice();

                GetPreferencesFromDevice();

                int count = 0;
                // Computed after all three fills. PIN entries are not counted.
                int totalcount = m_setpoints.Count + m_netwkpref.Count;
                foreach (KeyValuePair<string, TUC800URI> pair in m_setpoints)
                {
                    count++;
                    //get the setpoint value associated with the URI.
                    TUC800SetPoint setpoint = TUC800SetPoint.GetSetPoint(pair.Value.href, serverAddress, true);

                    if (setpoint != null)
                    {
                        XmlElement node = xmlDoc.CreateElement("Setpoint");
                        TUC800SetPoint.ConvertToXML(setpoint, ref node);
                        root.AppendChild(node);
                    }
                    if (bw != null)
                    {
                        bw.ReportProgress(count * 100 / totalcount, m_stringRes.GetString("s100583", thisCulture));
                    }

                    // The point is disposed after its progress report. A null point still advances
                    // count.
                    if (setpoint != null)
                        setpoint.Dispose();
                }

                // Setpoints.xml is saved before Others.xml is built, so a later failure leaves
                // only this file written.
                xmlDoc.Save(folderName + @"\" + FILE_SETPOINTS);
                XmlDocument xmlDocOthers = new XmlDocument();
                XmlElement root1 = xmlDocOthers.CreateElement("NetPrefOD");
                xmlDocOthers.AppendChild(root1);
                foreach (KeyValuePair<string, TUC800URI> pair in m_netwkpref)
                {
                    count++;
                    //get the net and pref value associated with the URI.
                    TUC800SetPoint setpoint = TUC800SetPoint.GetSetPoint(pair.Value.href, serverAddress, true);
                    if (setpoint != null)
                    {
                        // Modbus points with an empty display get their display name and value
                        // read separately, so the saved Display attribute is filled.
                        if (pair.Value.href.ToLower().Contains(BAUD_RATE) || pair.Value.href.ToLower().Contains(STOP_BITS) ||
                            pair.Value.href.ToLower().Contains(PARITY) || pair.Value.href.ToLower().Contains(ADDRESS))
                        {
                            if (string.IsNullOrEmpty(setpoint.Display))
                            {
                                string display;
                                string dispName;
                                AddDisplayForModBus(pair.Value.href, out display, out dispName);
                                setpoint.DisplayName = dispName;
                                setpoint.Display = display;
                            }
                        }
                        XmlElement node = xmlDocOthers.CreateElement(ELEM_OTHERS);
                        TUC800SetPoint.ConvertToXML(setpoint, ref node);
                        root1.AppendChild(node);
                        // Progress is reported only for points that were read, though unread
                        // points still advance count.
                        if (bw != null)
                        {
                            bw.ReportProgress(count * 100 / totalcount, m_stringRes.GetString("s100583", thisCulture));
                        }
                        if (setpoint != null)
                            setpoint.Dispose();
                    }
                }
                //Now store the OD Passwords.
                var odObjects = GetOperatorDisplayData();
                foreach (TSmartValue value in odObjects)
                {
                    // The cast throws if the PIN value is not a string, which ends the backup with
                    // eERROR.
                    string odpin = (string)value.GetValue();
                    string uri = value.Name;
                    XmlElement node = xmlDocOthers.CreateElement(ELEM_ODSECURITY);
                    // The output value's Name is the auth level set in ReadODPIN, so DisplayName
                    // holds od1 or od2.
                    node.SetAttribute("DisplayName", uri);
                    node.SetAttribute("Value", odpin);
                    root1.AppendChild(node);
                }
                
                xmlDocOthers.Save(folderName + @"\" + FILE_OTHER_POINTS);

                return TStatus.eOK;
            }
            catch (Exception ex)
            {
                log.writeLog(string.Format("TUC800SetPoints.Backup - {0}", ex.Message), LogType.FILE);
                return TStatus.eERROR;
            }
        }

        /// <summary>
        /// Reads the display value and display name of a Modbus network point.
        /// </summary>
        private void AddDisplayForModBus(string uri, out string display, out string dispName)
        {
            // Reads one point and derives a display name from the keyword its URI contains. Both
            // outputs stay empty strings if the read fails or the point reports an error.
            AppObjectRead read = new AppObjectRead();
            read.ServerAddress = m_device.ConnectionInfo.Address;
            read.AddObject(uri);
            dispName = display = "";

            TStatus status = read.Read(null, null);
            if (status == TStatus.eOK)
            {
                // Errors go to the console only, and the outputs stay empty.
                if (read.HasError(uri))
                {
                    Console.WriteLine(read.GetErrorMessage(uri));
                    return;
                }

                TSmartValue smv = read.GetObjectSmartValue(uri);

                // Checks baudrate, parity, stopbits and then address; the first match decides the
                // name.
                if (uri.ToLower().Contains(BAUD_RATE))
                {
                    dispName = "Baud Rate";
                }
                else if (uri.ToLower().Contains(PARITY))
                {
                    dispName = "Parity";
                }
                else if (uri.ToLower().Contains(STOP_BITS))
                {
                    dispName = "Stop Bits";
                }
                else if (uri.ToLower().Contains(ADDRESS))
                {
                    dispName = "Address";
                    // Address values are shown through ToString without underscore processing.
                    object value = smv.GetValue();
                    display = value.ToString();
                    return;
                }
                // Other values must be strings; the cast throws otherwise, and the exception
                // propagates to Backup.
                string val = (string)smv.GetValue();
                if (val.Contains("_"))
                {
                    // Keeps the text after the last underscore, so "a_b_9600" becomes "9600".
                    // Without an underscore the whole value is kept.
                    string[] s = val.Split(new char[] { '_' });
                    display = s[s.Length - 1];
                    return;
                }

                display = val;
                return;
            }
            Console.WriteLine( "Read Failed"+status);
        }

        /// <summary>
        /// get the setpoints associtaed with the variables URI of the device.
        /// </summary>
        internal void GetSetpointsfromDevice()
        {
            // Rebuilds m_setpoints from the children of the variables node under the variables
            // URI. Each key is the relative href and each value the full URI. If the read or the
            // variables child is missing, m_setpoints stays empty.
            AppObjectRead read = new AppObjectRead();
            m_setpoints.Clear();
            read.ServerAddress = m_device.ConnectionInfo.Address;
            read.CommunicationLink = TConnectionManager.UniqueInstance.Link;
            read.AddObject(SETPOINTS_URI);
            read.Read(null, null);
            TSmartValue smvar = null;
            TSmartValue smv = read.GetObjectSmartValue(SETPOINTS_URI);
            if (smv != null)
            {
                if (smv.Contains(VAR))
                {
                    smvar = smv.GetSmartValue(VAR);
                }
                if (smvar != null)
                {
                    foreach (TSmartValue smValue in smvar.ConstituantSmartValues.Values)
                    {
                        if (smValue.InstanceMetadata != null)
                        {
                            TUC800URI urlvar = new TUC800URI();

                            urlvar.href = SETPOINTS_URI + smValue.InstanceMetadata.Href;

                            // Dictionary.Add throws on a duplicate href, which Backup catches.
                            m_setpoints.Add(smValue.InstanceMetadata.Href, urlvar);
                        }
                    }
                }
            }
        }

        private void GetPreferencesFromDevice()
        {
            // Adds each fixed preference URI, using its full URI as the key. A key already present
            // throws ArgumentException.
            foreach (string s in PreferenceUris)
            {
                TUC800URI uriVar = new TUC800URI();
                uriVar.href = s;
                m_netwkpref.Add(s, uriVar);
            }
        }
        /// <summary>
        /// get the network URIs of the device.
        /// </summary>
        private void GetNetWorkURIFromDevice()
        {
            // Clears m_netwkpref and refills it with the direct children of the network node,
            // keyed by relative href.
            AppObjectRead read = new AppObjectRead();
            m_netwkpref.Clear();
            read.ServerAddress = m_device.ConnectionInfo.Address;
            read.CommunicationLink = TConnectionManager.UniqueInstance.Link;
            read.AddObject(NETWORK_URI);
            read.Read(null, null);
            TSmartValue smv = read.GetObjectSmartValue(NETWORK_URI);
            if (smv != null)
            {
                foreach (TSmartValue smValue in smv.ConstituantSmartValues.Values)
                {
                    if (smValue.InstanceMetadata != null)
                    {
                        TUC800URI urlvar = new TUC800URI();
                        urlvar.href = NETWORK_URI + smValue.InstanceMetadata.Href;
                        m_netwkpref.Add(smValue.InstanceMetadata.Href, urlvar);
                    }
                }
            }
        }

        private List<TSmartValue> GetOperatorDisplayData()
        {
            // Collects PIN results for od2 and then od1; od1 is read only when two PINs are
            // supported.
            List<TSmartValue> retVal = new List<TSmartValue>();
            numODPINs = GetNumODPINsSupported();
            //Get Data of display 2 as stored on the Unit.
            ReadODPIN(LARGE_UC_PIN2_AUTH_LEVEL);
            if (null != opODPIN)
                retVal.Add(opODPIN.OutputValue);

            //Get Data of display 1 as stored on the Unit.
            //If there are two displays then only need to do it.
            if (numODPINs == 2)
            {
                ReadODPIN(LARGE_UC_PIN1_AUTH_LEVEL);
                if (null != opODPIN)
                    retVal.Add(opODPIN.OutputValue);
            }
            return retVal;

        }

        private void ReadODPIN(string authLevel)
        {
            // Builds the auth-level input and a string output named after the level. The result is
            // left in the field's OutputValue for the caller to collect.
            TSmartValue smAuthorizationLevel = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/AuthLevel_v1/");
            smAuthorizationLevel.SetValue(authLevel);
            TSmartValue readValue = TConnectionManager.UniqueInstance.CreateStringSmartValue();
            readValue.Name = authLevel;
            opODPIN = new AppOperation();
            opODPIN.ServerAddress = m_device.ConnectionInfo.Address;
            opODPIN.RelativeLocation = LARGE_UC_OD_PWD_READ_URI;
            opODPIN.InputValue = smAuthorizationLevel;
            opODPIN.OutputValue = readValue;
            opODPIN.PerformOperation(null, null);
        }

        private void WriteODPIN(string authLevel, string value)
        {
            // This local opODPIN shadows the field, so the field still refers to the last read
            // operation.
            AppOperation opODPIN = new AppOperation();
            opODPIN.ServerAddress = m_device.ConnectionInfo.Address;
            opODPIN.RelativeLocation = LARGE_UC_OD_PWD_WRITE_URI;
            TSmartValue smAuthorizationLevelWithPW = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/AuthLevelAndPW_v1/");
            if (null != smAuthorizationLevelWithPW)
            {
                smAuthorizationLevelWithPW.GetSmartValue("level").SetValue(authLevel);
                // An empty value marks pw as not available instead of setting it. Both comparisons
                // test the same empty string.
                if (value == "" || value == String.Empty)
                {
                    smAuthorizationLevelWithPW.GetSmartValue("pw").State = TSmartValue.TPropertyStatus.eNOT_AVAILABLE;
                }
                else
                {
                    smAuthorizationLevelWithPW.GetSmartValue("pw").SetValue(value);
                }
            }
            // The boolean feedback from the set operation is not examined.
            TSmartValue setAuthLevelFeedBack = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();
            opODPIN.InputValue = smAuthorizationLevelWithPW;
            opODPIN.OutputValue = setAuthLevelFeedBack;
            opODPIN.PerformOperation(null, null);
        }

        private int GetNumODPINsSupported()
        {
            // Only for this part number does a version at or below 1.11, parsed with invariant
            // culture, lower the count to 1. For example, "1.10" gives 1 and "1.2" leaves the
            // count unchanged. A non-numeric version throws.
            if ((m_device.About.BuildInformation.PartNumber.Value).Equals("6200-0456"))
            {
                if (Convert.ToDouble(m_device.About.BuildInformation.Version.Value, CultureInfo.InvariantCulture) <= 1.11)
                    numODPINs = 1;
            }
            return numODPINs;
        }
        #endregion // Methods

        #region IDisposable Members

        public void Dispose()
        {
            // After Dispose, m_setpoints and m_device are null. Backup and Restore then fail
            // inside their try blocks and return eERROR.
            if (m_setpoints != null)
            {
                m_setpoints.Clear();
                m_setpoints = null;
            }
            if(null != m_device )
            {
                m_device = null;
            }
        }

        #endregion // IDisposable Members
    }
}
