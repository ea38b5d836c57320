/*
 * Tests the UC800 device's data-log backup and restore, and its full zip backup, against a stub
 * controller from a shared fixture. The data-log types are reached by reflection on the device's
 * assembly, so the Call helper and property lookups stand in for direct calls. Each test makes a
 * unique temp path and removes what it wrote in a finally block, so files are cleaned up even when
 * an assertion fails.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using ControllerStub;
using Melremex.TTU.Data;
using OPSupport;
using TOPBase;
using Xunit;
using IDevice = Melremex.TTU.Data.IDevice;

namespace TTU.Tests
{
    [Collection("TMetadata")]
    public class UC800DataLogsTests : IClassFixture<DeviceManagerFixture>
    {
        /// <summary>
        /// Covers public, non-public, static and instance members, so Call and the property lookups
        /// can reach private members of the device types.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        private readonly DeviceManagerFixture m_Fixture;

        public UC800DataLogsTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        /// <summary>
        /// Calls a method found by name and argument count only, taking the first match, so
        /// overloads with equal counts are not told apart; a null target calls a static method.
        /// </summary>
        private static object Call(Type a_Type, object a_Target, string a_Name, params object[] a_Args)
        {
            return a_Type.GetMethods(Any).First(m => m.Name == a_Name && m.GetParameters().Length == a_Args.Length).Invoke(a_Target, a_Args);
        }

        [Fact]
        public void UC800DataLogsBackUpAndRestoreThroughTheDevice()
        {
            StubController stub = m_Fixture.Uc800;
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder
            // name.
            string folder = Path.Combine(Path.GetTempPath(), "uc800logs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                IDevice device = m_Fixture.Create(stub);
                Assert.Equal("TUC800Device", device.GetType().Name);
                Type logsType = device.GetType().Assembly.GetType("Melremex.TTU.Data.TUC800DataLogs");
                Type logType = device.GetType().Assembly.GetType("Melremex.TTU.Data.TUC800DataLog");
                object logs = device.GetType().GetProperty("DataLogs", Any).GetValue(device);
                IDictionary list = (IDictionary)logsType.GetProperty("DataLogList").GetValue(logs);
                // The stub starts with two logs, Default and one user log.
                Assert.Equal(2, list.Count);

                // Backup writes the user log (not Default); Restore deletes it on the device and makes it anew
                // from the file, under the number freed.
                Assert.Equal(TStatus.OK, Call(logsType, logs, "Backup", null, folder));
                // Changes the user log's name on the device after the backup, so the "Chiller
                // Temps" check below shows the name came from the file.
                stub.SetValue("/evox/dataLogs/2/logName/", "Renamed");
                Assert.Equal(TStatus.OK, Call(logsType, null, "Restore", null, device, folder));

                // Reads a fresh list from the device instead of reusing logs, so the checks see
                // the device's state after Restore.
                object reread = Call(logsType, null, "GetDataLogsListFromDevice", device);
                IDictionary relist = (IDictionary)logsType.GetProperty("DataLogList").GetValue(reread);
                Assert.Equal(2, relist.Count);
                // Takes the last entry as the re-created user log, relying on the list's
                // enumeration order.
                object made = relist.Values.Cast<object>().Last();
                object log = Call(logType, null, "GetDataLogFromDevice", made);
                Assert.Equal("Chiller Temps", logType.GetProperty("LogName").GetValue(log));
                Assert.Equal(true, logType.GetProperty("Enabled").GetValue(log));
                Assert.Equal(true, logType.GetProperty("StopWhenFull").GetValue(log));
                // An Href ending in dataLogs/2/ shows the log came back under number 2.
                Assert.EndsWith("dataLogs/2/", (string)made.GetType().GetProperty("Href").GetValue(made));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UC800BackupGivesItsZip()
        {
            // The folder is not created here; BackupToZipFile writes folder plus ".zip", which is
            // the path read and deleted below.
            string folder = Path.Combine(Path.GetTempPath(), "uc800backup" + Guid.NewGuid().ToString("N"));
            try
            {
                IDevice device = m_Fixture.Create(m_Fixture.Uc800);
                Assert.Equal(TStatus.OK, device.BackupToZipFile(folder));
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(folder + ".zip"))
                {
                    Assert.Contains("Setpoints.xml", zip.EntryFileNames);
                    Assert.Contains("DataLogs.xml", zip.EntryFileNames);
                    Assert.Contains("Others.xml", zip.EntryFileNames);
                }
            }
            finally
            {
                File.Delete(folder + ".zip");
            }
        }
    }
}
