/*
 * Runs the device jobs (backup and restore, data logs, trends, custom reports, session logging,
 * display settings, TTU.xml, TGP, users, event log, WTU restore) on devices built by
 * DeviceManagerFixture for its stub controllers. Being in the "TMetadata" collection, the class
 * runs one at a time with the other classes of that collection. Most tests share one device per
 * stub, taken from a static cache. To check that something was really stored on the controller, a
 * test calls m_Fixture.Connect for a new device and reads it back. Long jobs run under Bounded,
 * and scratch files go to a fixed temp folder that is reused between runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ControllerStub;
using Melremex.TTU.Data;
using OPSupport;
using OPSupport.App;
using TOPBase;
using Xunit;
using IDevice = Melremex.TTU.Data.IDevice;

namespace TTU.Tests
{
    /// <summary>
    /// The device jobs of 018 (backup/restore, data logs, trends, reports, session log, displays,
    /// TTU.xml, TGP, event log) through the devices TDeviceManager creates for the stand-in.
    /// </summary>
    [Collection("TMetadata")]
    public class DeviceJobsTests : IClassFixture<DeviceManagerFixture>
    {
        private readonly DeviceManagerFixture m_Fixture;

        public DeviceJobsTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        // Every device stays subscribed to the user preferences for the life of the process, so
        // the tests share one device for the stand-in and make a fresh one only to read back.
        private static readonly ConcurrentDictionary<StubController, IPointDevice> s_Devices = new ConcurrentDictionary<StubController, IPointDevice>();

        private IPointDevice Device
        {
            // GetOrAdd calls Connect only when the stub has no device yet. When callers race,
            // ConcurrentDictionary may run Connect more than once but keeps a single device.
            get { return s_Devices.GetOrAdd(m_Fixture.Uc600, m_Fixture.Connect); }
        }

        /// <summary>
        /// Only the parent folder is created; the path itself is left alone. Names are fixed, so
        /// callers delete files left over from earlier runs before use.
        /// </summary>
        private static string TempPath(string a_Name)
        {
            string path = Path.Combine(Path.GetTempPath(), "DeviceJobsTests", a_Name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        [Fact]
        public void BackupToZipAndRestoreBringsBackThePoints()
        {
            IPointDevice device = Device;
            // A path without an extension: the backup writes folder + ".zip", as the next
            // assertion checks.
            string folder = TempPath("uc600backup");
            File.Delete(folder + ".zip");
            // The name is taken before the backup so the restore can be checked against it after
            // the name is changed.
            string before = m_Fixture.Uc600.GetValue("/evox/point/av/2/name/");

            // The backup waits on the controller's status code with no limit of its own.
            Assert.Equal(TStatus.OK, Bounded(() => device.BackupToZipFile(folder)));
            Assert.True(File.Exists(folder + ".zip"));
            // The UC600's own check of a backup file takes the stand-in's backup.
            Assert.True(device.IsFileValidForTransfer(folder + ".zip"));

            // The change comes after the backup, so the only way to see the old name again is
            // through the restore.
            m_Fixture.Uc600.SetValue("/evox/point/av/2/name/", "Changed after backup");
            Assert.Equal(TStatus.OK, Bounded(() => device.RestoreDevice(folder + ".zip", false)));
            Assert.Equal(before, m_Fixture.Uc600.GetValue("/evox/point/av/2/name/"));
        }

        // A job that loops on the controller's answers is bounded: it fails the test instead of hanging.
        private static T Bounded<T>(Func<T> a_Job)
        {
            // Task.Run moves the job off the test thread so the wait can time out. On timeout the
            // task keeps running in the background. A job that throws makes Wait throw an
            // AggregateException before Result is read.
            Task<T> job = Task.Run(a_Job);
            Assert.True(job.Wait(TimeSpan.FromSeconds(120)), "the job did not end");
            return job.Result;
        }

        [Fact]
        public void DataLogsLoadCreateScheduleAndTriggerSaveAndDelete()
        {
            IPointDevice device = Device;
            device.Datalogs.LoadDatalogs();
            // Single requires exactly one log with index 1 in the stub's data before anything is
            // created.
            IDataLog existing = device.Datalogs.DataLogs.Single(l => l.LogIndex == 1);
            Assert.Equal("Space Temperature Log", existing.DataLogName);
            // The data log layer uses paths without "/evox" and without a trailing slash, unlike
            // the stub's node paths.
            Assert.Equal("/point/ai/1/value", existing.PropertyURI);

            IDataLog scheduled = device.Datalogs.CreateDatalog();
            scheduled.DataLogName = "Cooling Setpoint Log";
            scheduled.PropertyURI = "/point/av/1/value";
            scheduled.LogType = DatalogType.SimpleLog;
            scheduled.ScheduledLog.ScheduledRecurrence.RecurFrequency = RecurrenceFrequency.DAILY;
            // ByHour is a string, so the hour is set as the text "6".
            scheduled.ScheduledLog.ScheduledRecurrence.ByHour = "6";

            IDataLog triggered = device.Datalogs.CreateDatalog();
            triggered.DataLogName = "Heating Setpoint Log";
            triggered.PropertyURI = "/point/av/2/value";
            triggered.LogType = DatalogType.AdvancedLog;
            triggered.TriggeredLog.TriggerPoint = "/point/bi/1/value";
            triggered.TriggeredLog.BoolTriggerValue = true;
            triggered.TriggeredLog.TriggerCondition = TriggerLogCondition.equalTo;

            Assert.Equal(TStatus.OK, device.Datalogs.SaveDatalogs(false));
            // The node URIs are built from LogIndex after the save, under /evox/trend/log/.
            string scheduledUri = "/evox/trend/log/" + scheduled.LogIndex + "/";
            string triggeredUri = "/evox/trend/log/" + triggered.LogIndex + "/";
            Assert.Equal("Cooling Setpoint Log", m_Fixture.Uc600.GetValue(scheduledUri + "name/"));
            Assert.Equal("Heating Setpoint Log", m_Fixture.Uc600.GetValue(triggeredUri + "name/"));

            // A device made afresh reads both kinds back from the controller.
            IPointDevice again = m_Fixture.Connect(m_Fixture.Uc600);
            again.Datalogs.LoadDatalogs();
            IDataLog readScheduled = again.Datalogs.GetDataLog(scheduled.LogIndex);
            IDataLog readTriggered = again.Datalogs.GetDataLog(triggered.LogIndex);
            Assert.Equal(DatalogType.SimpleLog, readScheduled.LogType);
            Assert.Equal(RecurrenceFrequency.DAILY, readScheduled.ScheduledLog.ScheduledRecurrence.RecurFrequency);
            Assert.Equal("6", readScheduled.ScheduledLog.ScheduledRecurrence.ByHour);
            Assert.Equal(DatalogType.AdvancedLog, readTriggered.LogType);
            Assert.Equal("/point/bi/1/value", readTriggered.TriggeredLog.TriggerPoint);

            // Deleting only marks the logs; the controller nodes go away with the save that
            // follows.
            again.Datalogs.DeleteDatalog(readScheduled);
            again.Datalogs.DeleteDatalog(readTriggered);
            Assert.Equal(TStatus.OK, again.Datalogs.SaveDatalogs(false));
            Assert.Null(m_Fixture.Uc600.Find(scheduledUri));
            Assert.Null(m_Fixture.Uc600.Find(triggeredUri));
        }

        [Fact]
        public void APointFindsItsDataLogOnTheController()
        {
            IPointDevice device = Device;
            device.Datalogs.LoadDatalogs();
            IDataLog log = device.Datalogs.CreateDatalog();
            log.DataLogName = "Log_Cooling Setpoint";
            log.PropertyURI = "/point/av/1/value";
            Assert.Equal(TStatus.OK, device.Datalogs.SaveDatalogs(false));

            // A device made afresh asks the controller for the logs of the point's value.
            IPointDevice again = m_Fixture.Connect(m_Fixture.Uc600);
            // The point is looked up by its "/evox/point/av/1/" node path, while the log names it
            // "/point/av/1/value". The lookup still has to find the log just saved.
            IDataLog found = again.Points.GetPoint("/evox/point/av/1/").DataLog;
            Assert.Equal(log.LogIndex, found.LogIndex);
            Assert.Equal("Log_Cooling Setpoint", found.DataLogName);

            // The log is deleted again so later tests that load logs don't see it.
            again.Datalogs.DeleteDatalog(found);
            Assert.Equal(TStatus.OK, again.Datalogs.SaveDatalogs(false));
        }

        [Fact]
        public void TrendsListTheLoggedPointsAndWriteTheHistory()
        {
            IPointDevice device = Device;
            // Single requires exactly one trending point with this log name in the stub.
            TrendLogPoint log = device.Trends.GetTrendingPointsList().Single(p => p.LogName == "Space Temperature Log");
            Assert.Equal("/point/ai/1/", log.PointUri);
            Assert.Equal("Space Temperature", log.PointName);
            Assert.Equal("value", log.Property);

            // The folder the program names for data logs, under the documents folder.
            string file = device.Trends.DataLogDefaultPath + log.LogName + ".csv";
            Assert.True(Bounded(() => device.Trends.RetrieveSelectedDataLog(log, file, null)));
            // Blank lines are dropped before counting. The test expects a header of device type
            // and point name, six lines in all, and a last line ending in ",22".
            string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
            Assert.Equal(device.DeviceType + ",Space Temperature", lines[0]);
            Assert.Equal(6, lines.Length);
            Assert.EndsWith(",22", lines[5]);

            // Every log at once is a UC800 routine.
            Assert.Throws<NotSupportedException>(() => device.Trends.RetrieveAllDataLogs(file, null, null));
        }

        [Fact]
        public void CustomReportIsCreatedSavedAndLoadedBack()
        {
            IUC600Device device = (IUC600Device)Device;
            device.CustomReports.LoadCustomReports();
            // Index 2 maps to the stub file "uidata/customReport-customReport2.xml", which is
            // looked up without a leading slash. The reload below uses the URI with one.
            ICustomReport report = device.CustomReports.CreateCustomReportUsingIndex(2);
            report.ReportName = "Zone Summary";
            Assert.Equal(TStatus.OK, device.CustomReports.SaveCustomReports(false));
            Assert.True(m_Fixture.Uc600.Files.ContainsKey("uidata/customReport-customReport2.xml"));

            IUC600Device again = (IUC600Device)m_Fixture.Connect(m_Fixture.Uc600);
            again.CustomReports.LoadCustomReports();
            Assert.Equal("Zone Summary", again.CustomReports.GetCustomReportUsingUri("/uidata/customReport-customReport2.xml").ReportName);
        }

        [Fact]
        public void SessionDataLoggerWritesTheValuesToTheCsv()
        {
            IPointDevice device = Device;
            ISessionDataLogger logger = device.SessionDataLogger;
            // Both arguments are passed as null.
            logger.StartDataLoggingWithAllVariables(null, null);
            try
            {
                // The first row comes as soon as the logger thread has written the header.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(logger.DataLogName) && ReadShared(logger.DataLogName).Length > 3, 30000));
                // Stopping aborts the logger thread: let it reach its wait between samples first.
                Thread.Sleep(1000);
            }
            finally
            {
                logger.StopDataLogging();
            }
            // Separators are made uniform on both sides so the prefix check holds whichever slash
            // the path uses.
            Assert.StartsWith(Path.Combine(TSessionDataLoggerUtility.DATALOG_FOLDER, device.DeviceType.ToString()).Replace('\\', '/'), logger.DataLogName.Replace('\\', '/'));
            // Rows: the names, the uris, the properties, then the time and each point's value.
            string[] lines = ReadShared(logger.DataLogName);
            string[] uris = lines[1].Split(','), properties = lines[2].Split(','), values = lines[3].Split(',');
            Assert.True(uris.Length > 1);
            Assert.Contains(uris, u => u.StartsWith("/evox/point/ai/", StringComparison.Ordinal));
            // All variables: the instances of every point type, not only the user-created points.
            Assert.Contains("/evox/point/bi/1/", uris);
            // Column 0 is the time, so the point columns start at 1.
            for (int i = 1; i < uris.Length; i++)
            {
                // The stub path is the uri, the property and a closing slash, for example
                // "/evox/point/bi/1/" + "value" + "/".
                string expected = m_Fixture.Uc600.GetValue(uris[i] + properties[i] + "/");
                double number;
                // Numeric values are compared as doubles: the stub text is parsed with the
                // invariant culture, while the CSV cell is parsed with the current culture. Other
                // values are compared ignoring case, so "true" matches "True".
                if (double.TryParse(expected, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    Assert.Equal(number, double.Parse(values[i]));
                else
                    Assert.Equal(expected, values[i], true);
            }
            // Attributes are reset first so File.Delete does not fail on a read-only log file.
            File.SetAttributes(logger.DataLogName, FileAttributes.Normal);
            File.Delete(logger.DataLogName);
            File.Delete(TSessionDataLoggerUtility.GetTemplateFileName(device));
        }

        private static string[] ReadShared(string a_File)
        {
            // FileShare.ReadWrite lets this read open the file while the logger still holds it
            // open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(a_File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Splitting on both CR and LF with RemoveEmptyEntries keeps "\r\n" line ends from
                // producing empty rows.
                return reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void DisplaySettingsGoToTheControllerAndToAFile()
        {
            IUC600Device device = (IUC600Device)Device;
            // The settings object is one for the process; a new one reads this stand-in.
            TTD7DisplaySettings.CreateInstance(device);
            ITD7DisplaySettings settings = new TTD7DisplaySettings(device.ConnectionInfo.Address);
            settings.Unit = 2;
            settings.Language = "fr-FR";
            // The counter is read before the write so the two counted changes can be checked as a
            // difference.
            int counter = int.Parse(m_Fixture.Uc600.GetValue("/evox/config/displays/tags/uiData/"));
            // The page name contains XML special characters, so reading it back checks that they
            // survive the round trip.
            settings.PageName = "Zone <A&B>";
            settings.Context = "/evox/point/av/1/";
            Assert.Equal(TStatus.OK, settings.WriteDisplaySettings());
            // The home page file and the preferences file: each change is counted.
            Assert.True(m_Fixture.Uc600.Files.ContainsKey("uidata/homePage-homePage.xml"));
            Assert.True(m_Fixture.Uc600.Files.ContainsKey("uidata/odPreferences-odPreferences.xml"));
            // Both files are written and each raises the counter by one, for example 5 before
            // gives 7 after.
            Assert.Equal(counter + 2, int.Parse(m_Fixture.Uc600.GetValue("/evox/config/displays/tags/uiData/")));

            ITD7DisplaySettings read = new TTD7DisplaySettings(device.ConnectionInfo.Address);
            Assert.Equal(TStatus.OK, read.ReadDisplaySettings());
            Assert.Equal(2, read.Unit);
            Assert.Equal("fr-FR", read.Language);
            Assert.Equal("Zone <A&B>", read.PageName);

            string file = TempPath("display.pts");
            File.Delete(file);
            Assert.Equal(TStatus.OK, read.WriteDisplaySettingsToFile(file));
            // An empty address: this instance gets its settings only from the file.
            ITD7DisplaySettings fromFile = new TTD7DisplaySettings(string.Empty);
            Assert.Equal(TStatus.OK, fromFile.ReadDisplaySettingsFromFile(file));
            Assert.Equal(2, fromFile.Unit);
            Assert.Equal("fr-FR", fromFile.Language);
            // A file that isn't XML is refused, and nothing is thrown.
            File.WriteAllText(file, "not xml");
            // Returns TS_BAD, not an exception, once the target file has been overwritten with
            // non-XML text.
            Assert.Equal(TStatus.TS_BAD, read.WriteDisplaySettingsToFile(file));

            // Asked for by another controller, the shared settings read that controller.
            ITD7DisplaySettings other = TTD7DisplaySettings.CreateInstance(m_Fixture.Create(m_Fixture.Uc400));
            Assert.Equal(TStatus.OK, other.ReadDisplaySettings());
            Assert.Equal(0, other.Unit);
        }

        [Fact]
        public void TTUConfigKeepsTheUnsealedPointsInTTUxmlOnTheController()
        {
            IPointDevice device = Device;
            // The call returns a bool, and the point list ends up in cfg/TTU.xml in the stub's
            // files.
            Assert.True(device.TTUConfiguration.UpdateUnsealedPoints(new List<string> { "/evox/point/av/2/" }));
            Assert.True(m_Fixture.Uc600.Files.ContainsKey("cfg/TTU.xml"));

            // A device made afresh reads TTU.xml back from the controller.
            IPointDevice again = m_Fixture.Connect(m_Fixture.Uc600);
            Assert.Contains("/evox/point/av/2/", again.TTUConfiguration.UnSealedPoints);
        }

        [Fact]
        public void TgpRefreshPauseAndResume()
        {
            IPointDevice device = Device;
            Assert.Equal(TStatus.OK, device.TGP.Refresh());
            device.TGP.PauseRuntime();
            // Each runtime call is checked through the stub's "/evox/tgp/paused/" node, stored as
            // lower-case text.
            Assert.Equal("true", m_Fixture.Uc600.GetValue("/evox/tgp/paused/"));
            device.TGP.ResumeRuntime();
            Assert.Equal("false", m_Fixture.Uc600.GetValue("/evox/tgp/paused/"));
        }

        [Fact]
        public void UsersAreReadThroughTheDevice()
        {
            // m_appSecurity is a public field of the device; its admin list must end up with the
            // single user the stub holds.
            AppSecurity security = ((IUC600Device)Device).m_appSecurity;
            Assert.Equal(TStatus.OK, security.GetUsersListFromDevice());
            Assert.Equal(1, security.m_AdminUsersList.PropertyCount);
        }

        [Fact]
        public void EventLogIsCleared()
        {
            IUC600Device device = (IUC600Device)Device;
            // The buffer is first checked to be non-empty, so the empty result after ClearLog
            // shows that something was cleared.
            Assert.NotEmpty(m_Fixture.Uc600.Find("/evox/eventLog/eventLog/1/logBuffer/").Elements());
            Assert.True(device.EventLog.ClearLog());
            Assert.Empty(m_Fixture.Uc600.Find("/evox/eventLog/eventLog/1/logBuffer/").Elements());
        }

        [Fact]
        public void WtuRestoreSendsTheFirmwareFilesOfThePackage()
        {
            StubController wtu = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "wtu.xml"), StubControllerFixture.FreePort());
            wtu.Start();
            try
            {
                // This device comes straight from Manager.Create with an IP ConnectionInfo, not
                // from the device cache, and the test asserts it is typed as WTU.
                IDevice device = m_Fixture.Manager.Create(new ConnectionInfo("wtu", ConnectionType.IP, wtu.Address));
                Assert.Equal(DeviceType.WTU, device.DeviceType);

                string package = TempPath("wtupackage");
                Directory.CreateDirectory(package);
                byte[] firmware = { 1, 2, 3, 4 };
                // The package folder holds the firmware file, and the folder is then zipped, so
                // the restore receives a zip that contains a zip.
                File.WriteAllBytes(Path.Combine(package, "wtu_1.21.zip"), firmware);
                File.Delete(package + ".zip");
                // The empty filter is passed as the third argument.
                Functions.Utilities.Utilities_Files.Zip(package, package + ".zip", "");

                // The restore is given a progress-reporting worker, and the package path is
                // carried as the DoWorkEventArgs argument.
                BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
                Assert.Equal(TStatus.OK, Bounded(() => device.RestoreDevice(worker, new DoWorkEventArgs(package + ".zip"))));
                // A zip of the package goes to the "zip" location.
                Assert.Equal(firmware, wtu.Files["zip/wtu_1.21.zip"]);
            }
            finally
            {
                wtu.Stop();
            }
        }
    }
}
