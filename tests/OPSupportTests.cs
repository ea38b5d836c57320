/*
 * Runs the OPSupport application classes against a StubController and checks both what each class
 * returns and what the stub then holds, through its GetValue, Find and Files members. xUnit passes
 * in a StubControllerFixture, and every test takes that fixture's one stub, so any change a test
 * writes to the stub is still there for the tests after it. For that reason the alarm test puts
 * back the event state it changes and the wireless test puts back the static server address. Most
 * tests point an object at the stub through ServerAddress. Others pass the address to a
 * constructor or factory, or wrap it in a StandInDevice.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using ControllerStub;
using OPSupport;
using OPSupport.App;
using OPSupport.App.BACNet;
using OPSupport.Roles.Documents;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// In xUnit, test classes that share a collection name run one after another rather than in
    /// parallel, so the shared stub and the static settings used below are never changed by two
    /// tests at once.
    /// </summary>
    [Collection("TMetadata")]
    public class OPSupportTests
    {
        /// <summary>
        /// Set once from the fixture, so each test instance gets the same running controller and
        /// sees what earlier tests wrote to it.
        /// </summary>
        private readonly StubController m_Stub;

        /// <summary>
        /// xUnit makes a new instance of this class for each test and passes the same fixture each
        /// time.
        /// </summary>
        public OPSupportTests(StubControllerFixture a_Fixture)
        {
            m_Stub = a_Fixture.Stub;
        }

        /// <summary>
        /// Checks that the lobby read gives the concrete TEvoxLobby type and that TAbout fills its
        /// properties from the stub's about data.
        /// </summary>
        [Fact]
        public void ConnectReadsLobbyAndAbout()
        {
            // Only the Address of this ConnectionInfo is used below; the other constructor
            // arguments play no part in the reads.
            ConnectionInfo info = new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address);

            TObixLobby lobby = TLobby.ReadLobby(info.Address);
            Assert.IsType<TEvoxLobby>(lobby);

            TAbout about = new TAbout(info.Address);
            // Constructing TAbout does not fill its values; the properties asserted below are read
            // only after this call.
            about.ReadLobbyAbout();
            Assert.Equal("UC600", about.ProductName.Value);
            Assert.Equal("UC600-Stub", about.UnitName.Value);
            Assert.Equal("X13651579-03", about.HardwarePartNumber.Value);
            Assert.Equal("4.10", about.ApplicationSoftware.Version.Value);
            Assert.Equal("UC600 application", about.BuildInformation.Description.Display);
            Assert.False(about.IsRunningBackupApp);
        }

        /// <summary>
        /// Asks for a port that nothing listens on and expects a null lobby, so a failed connection
        /// comes back as null rather than as an exception.
        /// </summary>
        [Fact]
        public void ConnectToAnAddressWhereNothingListensGivesNoLobby()
        {
            Assert.Null(TLobby.ReadLobby("127.0.0.1:" + StubControllerFixture.FreePort()));
        }

        /// <summary>
        /// The single read and the batched read both look up values by the same URI string they
        /// added, trailing slash included.
        /// </summary>
        [Fact]
        public void ObjectReadSingleAndBatched()
        {
            AppObjectRead single = new AppObjectRead { ServerAddress = m_Stub.Address };
            single.AddObject("/evox/about/productName/");
            Assert.Equal(TStatus.OK, single.Read());
            Assert.Equal("UC600", single.GetObjectValue("/evox/about/productName/"));

            // Three URIs in batches of two take the batched path.
            AppObjectRead batch = new AppObjectRead { ServerAddress = m_Stub.Address, BatchSize = 2 };
            batch.AddObject("/evox/config/bacnet_mstp/link0/macAddress/");
            batch.AddObject("/evox/config/bacnet_global/name/");
            batch.AddObject("/evox/about/hardwareType/");
            Assert.Equal(TStatus.OK, batch.Read());
            // GetObjectValue returns typed values: the compare is made on object, so macAddress
            // must come back as a boxed int 26, while the name and hardware type come back as
            // strings.
            Assert.Equal(26, batch.GetObjectValue("/evox/config/bacnet_mstp/link0/macAddress/"));
            Assert.Equal("UC600-Stub", batch.GetObjectValue("/evox/config/bacnet_global/name/"));
            Assert.Equal("UC600", batch.GetObjectValue("/evox/about/hardwareType/"));
        }

        /// <summary>
        /// The stub keeps values as text, so each check compares the written string with what the
        /// stub now holds.
        /// </summary>
        [Fact]
        public void ObjectWriteChangesTheController()
        {
            AppObjectWrite write = new AppObjectWrite { ServerAddress = m_Stub.Address };
            write.AddObject("/evox/config/bacnet_global/location/", "Plant room");
            Assert.Equal(TStatus.OK, write.Write());
            // HasError is asked per URI and reports the outcome for that single write within the
            // batch.
            Assert.False(write.HasError("/evox/config/bacnet_global/location/"));
            Assert.Equal("Plant room", m_Stub.GetValue("/evox/config/bacnet_global/location/"));

            // This writer takes its one URI in the constructor and its value through SetValue
            // instead of AddObject.
            AppObjectWriteNoEcho noEcho = new AppObjectWriteNoEcho("/evox/config/bacnet_global/description/") { ServerAddress = m_Stub.Address };
            noEcho.SetValue("Roof unit");
            Assert.Equal(TStatus.OK, noEcho.Write());
            Assert.Equal("Roof unit", m_Stub.GetValue("/evox/config/bacnet_global/description/"));
        }

        /// <summary>
        /// Invokes the bv make operation and expects the stub to add the new object at index 2.
        /// </summary>
        [Fact]
        public void OperationMakesAnObjectOnTheController()
        {
            AppOperation operation = new AppOperation { ServerAddress = m_Stub.Address };
            // The operation gets an obix:Nil input and an obix:obj output value, both made by the
            // shared connection manager.
            TStatus status = operation.PerformOperation("/evox/point/bv/make",
                TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil"), TConnectionManager.UniqueInstance.CreateSmartValue("obix:obj"));
            Assert.Equal(TStatus.OK, status);
            Assert.False(operation.HasOutputError());
            // The new object's URI is not read from the operation; the test looks for index 2 on
            // the stub directly.
            Assert.NotNull(m_Stub.Find("/evox/point/bv/2/"));
        }

        [Fact]
        public void CompositeCommandReadsWritesAndInvokes()
        {
            // The read, the write and the operation are queued first and all sent by the one
            // Execute call. Only the effects of the write and the make are checked against the
            // stub.
            AppCompositeCommand composite = new AppCompositeCommand { ServerAddress = m_Stub.Address };
            composite.AddReadCommand("/evox/about/unitName/");
            composite.AddWriteCommand("/evox/config/bacnet_global/profileName/", "Profile A");
            composite.AddOperationCommand("/evox/point/mi/make");
            Assert.Equal(TStatus.OK, composite.Execute());
            Assert.Equal("Profile A", m_Stub.GetValue("/evox/config/bacnet_global/profileName/"));
            Assert.NotNull(m_Stub.Find("/evox/point/mi/2/"));
        }

        [Fact]
        public void FileTransferSendsAFileAndReadsItBack()
        {
            // A fixed seed gives the same 3000 bytes on every run.
            byte[] content = new byte[3000];
            new Random(6).NextBytes(content);
            AppFileTransfer transfer = new AppFileTransfer { ServerAddress = m_Stub.Address };
            // The name and the folder are passed separately, and the stub stores the file under
            // the key folder/name, here data/settings.bin.
            Assert.Equal(TStatus.OK, transfer.SendFileToDevice("settings.bin", "data", new MemoryStream(content)));
            Assert.Equal(content, m_Stub.Files["data/settings.bin"]);

            MemoryStream back = new MemoryStream();
            // The read back names only the file, not the folder, and must still return the same
            // bytes.
            Assert.Equal(TStatus.OK, transfer.GetFileFromDevice("settings.bin", back));
            Assert.Equal(content, back.ToArray());
        }

        [Fact]
        public void ControllerInfoGivesTheBacnetName()
        {
            Assert.Equal("UC600-Stub", TControllerInfo.GetBacnetName(m_Stub.Address));
            // An empty address gives an empty name rather than an exception.
            Assert.Equal(string.Empty, TControllerInfo.GetBacnetName(string.Empty));
        }

        [Fact]
        public void UnitDataIsReadAndSaved()
        {
            // No read call comes between construction and the asserts, so the constructor itself
            // reads the unit data from the stub.
            TUnitData unitData = new TUnitData(m_Stub.Address);
            Assert.Equal("SO-0001", unitData.OrderNumber.Value);
            Assert.Equal("MODEL-A", unitData.ModelNumber.Value);

            // The item is read out, changed and assigned back through TagNumber before the save,
            // and the stub then holds the new tag.
            TUnitData.UnitDataItem tag = unitData.TagNumber;
            tag.Value = "TAG-7";
            unitData.TagNumber = tag;
            Assert.True(unitData.SaveUnitData());
            Assert.Equal("TAG-7", m_Stub.GetValue("/evox/config/unitData/tagNumber/"));
        }

        /// <summary>
        /// Works on the real preferences file in the user's Personal folder, so it removes that
        /// folder first and deletes the file when done.
        /// </summary>
        [Fact]
        public void UserPreferencesAreSavedAndReloaded()
        {
            // The file sits in the Personal folder; Save makes its folder where there is none.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Tracer TU", "User Preferences");
            string file = Path.Combine(folder, "UserPreferences.xml");
            // Deleting the folder before the first save means the save has to make it again, which
            // the File.Exists check then proves.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            try
            {
                TUserPreferences.TUHeartBeatInterval = 9;
                TUserPreferences.UnitSystem = TUnitSystem.IP;
                TUserPreferences.ShowStartDialog = false;
                // The preferences are static, so these values live for the rest of the process and
                // not only for this test.
                TUserPreferences.Save();
                Assert.True(File.Exists(file));

                // The values are changed before Load, so the asserts below can only pass if Load
                // put back the saved 9, IP and false.
                TUserPreferences.TUHeartBeatInterval = 5;
                TUserPreferences.UnitSystem = TUnitSystem.SI;
                TUserPreferences.ShowStartDialog = true;
                TUserPreferences.Load();
                Assert.Equal(9, TUserPreferences.TUHeartBeatInterval);
                Assert.Equal(TUnitSystem.IP, TUserPreferences.UnitSystem);
                Assert.False(TUserPreferences.ShowStartDialog);

                // A dimension with no unit stops the save, and the file saved before stays whole.
                TUserPreferences.UserDimensions.Add(new OPSupport.TDimension(Dimensionality.None));
                // If the failing save had written anything, Load would bring back 5; getting 9
                // shows that the file from the first save was left as it was.
                TUserPreferences.TUHeartBeatInterval = 5;
                TUserPreferences.Save();
                TUserPreferences.Load();
                Assert.Equal(9, TUserPreferences.TUHeartBeatInterval);
            }
            finally
            {
                // Only the file is deleted; the folder made by Save stays.
                File.Delete(file);
            }
        }

        [Fact]
        public void UnitConversionBetweenTwoTemperatureUnits()
        {
            // 212 degrees F gives 100 degrees C. The last argument is passed through as the test
            // gives it, 3 here and -1 on the same-unit case.
            Assert.Equal(100.0, AppUnitConversion.ConvertUnit("melremex:Unit/degF_v1/", "melremex:Unit/degC_v1/", 212.0, 3));
            // Here 6 is xUnit's precision, so the double result only has to match 212.0 to six
            // decimal places.
            Assert.Equal(212.0, TUnitConverter.Convert("melremex:Unit/degC_v1/", "melremex:Unit/degF_v1/", 100.0), 6);
            // Units of different kinds, a temperature and a pressure, make ConvertUnit throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => AppUnitConversion.ConvertUnit("melremex:Unit/degC_v1/", "melremex:Unit/pa_v1/", 1.0, 3));
            Assert.Equal(21.537, AppUnitConversion.ConvertUnit("melremex:Unit/degC_v1/", "melremex:Unit/degC_v1/", 21.537, -1));
            // A unit name that cannot be found makes TUnitConverter throw TNotFoundException
            // instead.
            Assert.Throws<TNotFoundException>(() => TUnitConverter.Convert("melremex:Unit/degC_v1/", "melremex:Unit/nothing_v1/", 1.0));
        }

        [Fact]
        public void ConfigurationIsReadAndSaved()
        {
            AppConfiguration config = new AppConfiguration { ServerAddress = m_Stub.Address };
            // One ReadConfig call fills BacnetGlobal, BacnetMstp and the Dimensions list that the
            // asserts below read.
            Assert.Equal(TStatus.OK, config.ReadConfig());
            Assert.Equal(1001, config.BacnetGlobal.GetSmartValue("deviceId").GetValue());
            Assert.Equal(76800, config.BacnetMstp.GetSmartValue("baudRate").GetValue());
            Assert.Equal("UC600-Stub", config.BacnetGlobal.GetSmartValue("name").GetValue());
            Assert.Equal(5, config.Dimensions.Count);
            Assert.Equal("melremex:Unit/degC_v1/", config.Dimensions[0].GetSmartValue("unit").GetValue());

            // Changes are made on the smart values held by the config object and reach the stub
            // only when SaveConfig runs.
            config.BacnetGlobal.GetSmartValue("deviceId").SetValue(1002);
            config.BacnetMstp.GetSmartValue("baudRate").SetValue(38400);
            Assert.Equal(TStatus.OK, config.SaveConfig());
            Assert.Equal("1002", m_Stub.GetValue("/evox/config/bacnet_global/deviceId/"));
            // The baud rate is stored under the MS/TP link0 path and not under the global
            // settings.
            Assert.Equal("38400", m_Stub.GetValue("/evox/config/bacnet_mstp/link0/baudRate/"));

            // The time is read first, and the next line reaches currentTime through config.Time.
            Assert.Equal(TStatus.OK, config.ReadCurrentTime());
            config.Time.GetSmartValue("currentTime").SetValue(new DateTime(2025, 6, 1, 12, 0, 0, DateTimeKind.Utc));
            Assert.Equal(TStatus.OK, config.SaveCurrentTime());
            // The stub stores the time as text; parsing with AdjustToUniversal turns it into UTC,
            // so it compares equal to the UTC value whatever offset the text carries.
            Assert.Equal(new DateTime(2025, 6, 1, 12, 0, 0, DateTimeKind.Utc), DateTime.Parse(m_Stub.GetValue("/evox/config/time/1/currentTime/"), null, System.Globalization.DateTimeStyles.AdjustToUniversal));
        }

        [Fact]
        public void RegistryAnswersQueriesForNameUriAndOwner()
        {
            // The registry is reached through the interface that the factory returns for the
            // address.
            IAppRegistry registry = AppFactory.CreateAppRegistry(m_Stub.Address);
            TSmartValue result;
            Assert.Equal(TStatus.OK, registry.QueryForName("Space Temperature", out result));
            // Registry hrefs come back without the /evox prefix, and QueryForUri below takes that
            // same short form.
            Assert.Equal("/point/ai/1/", result.GetSmartValue("objectOwned").GetValue());

            Assert.Equal(TStatus.OK, registry.QueryForUri("/point/av/1/", out result));
            Assert.Equal("Cooling Setpoint", result.GetSmartValue("name").GetValue());

            // The points the user made: those with no owner.
            Assert.Equal(TStatus.OK, registry.QueryForOwner(string.Empty, out result));
            // Assert.Equal on sequences compares element by element, so the two names must come
            // back in this order.
            Assert.Equal(new[] { "Space Temperature", "Heating Setpoint" }, result.ConstituantSmartValues.Values.Cast<TSmartValue>().Select(e => e.GetSmartValue("name").GetValue()));

            // A name with no match gives a status other than OK rather than throwing.
            Assert.NotEqual(TStatus.OK, registry.QueryForName("No Such Point", out result));
        }

        [Fact]
        public void WatchIsMadeFilledPolledAndDeleted()
        {
            AppWatchService watch = new AppWatchService(m_Stub.Address);
            Assert.Equal(TStatus.OK, watch.MakeWatch());
            // Two members of one name: each change is reported under its own href.
            Assert.Equal(TStatus.OK, watch.AddUriToWatch("/evox/point/ai/1/value/"));
            Assert.Equal(TStatus.OK, watch.AddUriToWatch("/evox/point/av/2/value/"));
            m_Stub.SetValue("/evox/point/ai/1/value/", "2.25");
            m_Stub.SetValue("/evox/point/av/2/value/", "19.5");
            Assert.Equal(TStatus.OK, watch.pollChanges());
            // The changed URIs are sorted before the compare, so the order in which the poll
            // reports them does not matter.
            Assert.Equal(new[] { "/evox/point/ai/1/value/", "/evox/point/av/2/value/" }, watch.ChangedUriList.OrderBy(u => u));
            // The watch is deleted at the end so that it does not stay on the shared stub.
            Assert.Equal(TStatus.OK, watch.DeleteWatch());
        }

        [Fact]
        public void HeartbeatNoticesWhenTheControllerStopsAnswering()
        {
            // A second stub on its own free port, so stopping it does not affect the shared stub
            // the other tests use.
            StubController second = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), StubControllerFixture.FreePort());
            second.Start();
            // UniqueInstance is one object for the whole process, so the address and refresh time
            // set here stay on it for any later user.
            ConnectCheckStatus check = ConnectCheckStatus.UniqueInstance;
            check.ServerAddress = second.Address;
            // A one-second refresh keeps both state changes well inside the ten-second waits
            // below.
            check.RefreshTimeInSeconds = 1;
            // Init is called before StartCheck, in that order, after the address and refresh time
            // are set.
            check.Init();
            check.StartCheck();
            try
            {
                // The static flag is cleared first; the wait then needs check.Connected to become
                // true on its own.
                ConnectionLiveStatus.IsConnectionAlive = false;
                // SpinUntil returns false once 10000 ms pass without the condition holding, and
                // that fails the assert.
                Assert.True(SpinWait.SpinUntil(() => check.Connected, 10000));

                second.Stop();
                // Ordinary traffic finds the link dead first; the heartbeat then polls.
                Assert.NotEqual(TStatus.OK, TControllerInfo.Ping(second.Address));
                Assert.True(SpinWait.SpinUntil(() => !check.Connected, 10000));
            }
            finally
            {
                // Disposed in finally so that the shared instance stops checking even when an
                // assert fails.
                check.Dispose();
            }
        }

        [Fact]
        public void DataLogIsMadeFoundAndDeleted()
        {
            // AppDataLog takes a device instead of an address and reaches the stub through the
            // device's ConnectionInfo.
            AppDataLog dataLog = new AppDataLog(new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address)));
            // The new log's path comes back without a trailing slash, and the stub makes it as log
            // 2.
            string made = dataLog.CreateLogInstanceInDevice();
            Assert.Equal("/evox/trend/log/2", made);
            Assert.NotNull(m_Stub.Find(made));

            // Looks up the log that records the given point and returns its path, also without a
            // trailing slash.
            Assert.Equal("/evox/trend/log/1", dataLog.CheckLogExists("/evox/point/ai/1/"));

            // The buffer size is asked for by log index and not by path.
            Assert.Equal(100, dataLog.GetBufferSizeOfDataLog(1));
            Assert.Equal(1, dataLog.GetMemoryStatusofTrend().GetSmartValue("logCount").GetValue());

            Assert.Equal(TStatus.OK, dataLog.DeleteDatalog(made));
            Assert.Null(m_Stub.Find(made));

            // The short list leaves out a log whose point has been read in already.
            Assert.Contains("1", dataLog.ReadAllLogsWithLimitedDetailsFromDevice().ConstituantSmartValueKeys);
            Assert.Equal(TStatus.OK, dataLog.ReadAllLogsFromDevice());
            Assert.DoesNotContain("1", dataLog.ReadAllLogsWithLimitedDetailsFromDevice().ConstituantSmartValueKeys);
        }

        /// <summary>
        /// One test walks the whole point flow: read from the device, change and send, create, then
        /// delete.
        /// </summary>
        [Fact]
        public void PointConfigReadsChangesSendsCreatesAndDeletesPoints()
        {
            AppPointConfig points = new AppPointConfig(new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address)));
            // The read must come first: PointExistsInDevice and SWPointData below both work from
            // what it loaded.
            Assert.Equal(TStatus.OK, points.ReadSWPtConfigFromDevice());
            Assert.True(points.PointExistsInDevice("/evox/point/ai/1/"));

            // The device model changes a point and sends the points it changed.
            points.SWPointData.GetSmartValue("/evox/point/av/2/").GetSmartValue("name").SetValue("Heating Setpoint B");
            // The ArrayList lists the URIs of the points to send; here it holds only the point
            // changed above.
            Assert.Equal(TStatus.OK, points.SendSWPtConfigToDevice(new ArrayList { "/evox/point/av/2/" }));
            Assert.Equal("Heating Setpoint B", m_Stub.GetValue("/evox/point/av/2/name/"));

            // CreateNewPoint is given the point-type folder, and the stub adds the new point as
            // index 2.
            Assert.Equal(TStatus.OK, points.CreateNewPoint("/evox/point/ao/"));
            Assert.NotNull(m_Stub.Find("/evox/point/ao/2/"));
            // Deletion takes the full URI of the point that was made.
            Assert.Equal(TStatus.OK, points.DeletePointsFromDevice("/evox/point/ao/2/"));
            Assert.Null(m_Stub.Find("/evox/point/ao/2/"));
        }

        [Fact]
        public void PointConfigFileIsWrittenAndReadBack()
        {
            StandInDevice device = new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address));
            AppPointConfig points = new AppPointConfig(device);
            Assert.Equal(TStatus.OK, points.ReadSWPtConfigFromDevice());
            string file = Path.Combine(Path.GetTempPath(), "opsupport-points.xml");
            // File.Delete does not throw when the file is absent, so this clears any file from an
            // earlier run before the save.
            File.Delete(file);
            try
            {
                // The device is passed to the save, which writes its DeviceType into the file's
                // ControllerType element.
                Assert.Equal(TStatus.OK, points.SaveSwPtsInfoToFile(file, device));

                // A fresh object, so the name checked next can only have come from the file.
                AppPointConfig fromFile = new AppPointConfig(device);
                Assert.Equal(TStatus.OK, fromFile.ReadPtConfigFromFile(file));
                Assert.Equal("Space Temperature", fromFile.SWPointData.GetSmartValue("/evox/point/ai/1/").GetSmartValue("name").GetValue());

                // A controller type the program does not know is a bad entry.
                File.WriteAllText(file, File.ReadAllText(file).Replace(device.DeviceType.ToString() + "</ControllerType>", "NoSuchController</ControllerType>"));
                // The replace matches the type followed by the closing tag, so only the
                // ControllerType value is changed, and the read then throws.
                Assert.Throws<OPSupport.Exceptions.TPointConfigExceptions>(() => fromFile.ReadPtConfigFromFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AlarmSummaryListsThePointsInAlarmAndWhetherToAcknowledge()
        {
            // As the device model's GetAlarms calls it.
            AppAlarms alarms = new AppAlarms { ServerAddress = m_Stub.Address };
            // This call returns TStatus.Success rather than TStatus.OK, and both arguments are
            // null.
            Assert.Equal(TStatus.Success, alarms.ReadAlarmSummary(null, null));
            // Assert.Single fails unless exactly one alarm is listed, and it returns that alarm
            // for the checks that follow.
            AppAlarms.AlarmPoint alarm = Assert.Single(alarms.AlarmSummary);
            Assert.Equal("/evox/point/ai/2/", alarm.PointURI);
            Assert.Equal("Discharge Air Temperature", alarm.PointName);
            Assert.Equal("Service Required", alarm.NotificationClassName);
            Assert.Equal(AlarmState.offNormal, alarm.AlarmState);
            Assert.True(alarm.AckRequired);
            Assert.Equal(AlarmSevierity.ServiceRequired, alarms.GetHighiestAlarm());
            Assert.Equal(1, alarms.GetActiveAlarmsCount());
            // A read again lists the alarms of now alone.
            Assert.Single(alarms.AlarmSummary);
            // Setting the point's event state to 0 clears its alarm on the stub.
            m_Stub.SetValue("/evox/point/ai/2/eventState/", "0");
            try
            {
                // No ReadAlarmSummary call comes between the change and these asserts, yet the
                // highest alarm becomes None and the summary empties, so these members read the
                // stub again.
                Assert.Equal(AlarmSevierity.None, alarms.GetHighiestAlarm());
                Assert.Empty(alarms.AlarmSummary);
            }
            finally
            {
                // Puts the event state back to 2 so that later tests still find the point in alarm
                // on the shared stub.
                m_Stub.SetValue("/evox/point/ai/2/eventState/", "2");
            }
        }

        [Fact]
        public void EventLogListsItsLogsAndGivesTheNewestEntry()
        {
            AppEvent events = new AppEvent { ServerAddress = m_Stub.Address };
            TSmartData logs = null;
            // The list comes back through the ref argument, and the bool result reports whether
            // the read succeeded.
            Assert.True(events.GetEventLogList(ref logs));
            // Logs are keyed by path without a trailing slash, while the buffer read below takes
            // the path with one.
            Assert.Equal("Controller Events", logs.GetSmartValue("/evox/eventLog/eventLog/1").GetSmartValue("name").GetValue());
            Assert.Equal("Alarm Events", logs.GetSmartValue("/evox/eventLog/eventLog/2").GetSmartValue("name").GetValue());

            TSmartValue buffer = null;
            Assert.True(events.GetEventLogBuffer("/evox/eventLog/eventLog/1/", ref buffer));
            Assert.Equal(2, buffer.ConstituantSmartValues.Count);

            TSmartValue entry = null;
            // The entry read takes no log path; the test expects one entry whose first item
            // carries the event text.
            Assert.True(events.GetEventLogEntry(ref entry));
            Assert.Equal(1, entry.ConstituantSmartValues.Count);
            Assert.Equal("Application started", entry.GetSmartValue(0).GetSmartValue("event").GetValue());
        }

        [Fact]
        public void ScheduleIsMadeAndGetsExceptionsAndMembers()
        {
            AppSchedule schedules = new AppSchedule { ServerAddress = m_Stub.Address };
            TSmartValue made = null;
            // The stub makes the new schedule as index 2, and the made value comes back through
            // the ref argument.
            Assert.True(schedules.CreateSchedule(ref made));
            Assert.Equal("Occupancy Schedule", made.GetSmartValue("name").GetValue());
            Assert.NotNull(m_Stub.Find("/evox/schedule/schedule/2/"));

            // The new schedule, copied from schedule 1, is emptied on the stand-in; then the
            // exceptions and members of schedule 1 are written to it.
            TSmartValue exceptions = null;
            Assert.True(schedules.ReadException(1, ref exceptions));
            // Find returns the stub's XML element; clearing it means the check below can only pass
            // if WriteException put the exception back.
            m_Stub.Find("/evox/schedule/schedule/2/exceptionSchedule/").RemoveNodes();
            Assert.True(schedules.WriteException(2, ref exceptions));
            // Reads the val attribute of the first str element found anywhere under the exception
            // schedule.
            Assert.Equal("New Year", m_Stub.Find("/evox/schedule/schedule/2/exceptionSchedule/").Descendants("str").Select(e => (string)e.Attribute("val")).FirstOrDefault());

            TSmartValue members = null;
            Assert.True(schedules.ReadSchedule(1, ref members));
            TSmartValue memberList = members.GetSmartValue("memberList");
            m_Stub.Find("/evox/schedule/schedule/2/memberList/").RemoveNodes();
            // Only the memberList part of the schedule read above is passed to AddMembers.
            Assert.True(schedules.AddMembers(2, ref memberList));
            Assert.Equal("/evox/point/mv/1/", (string)m_Stub.Find("/evox/schedule/schedule/2/memberList/").Elements().First().Attribute("href"));

            TSmartValue error = null;
            // Schedules are deleted by index, and the error value comes back through the ref
            // argument.
            Assert.True(schedules.DeleteSchedule(2, ref error));
            Assert.Null(m_Stub.Find("/evox/schedule/schedule/2/"));
        }

        [Fact]
        public void RangeIsReadFromTheControllersContract()
        {
            AppRange range = new AppRange("melremex:Range/occupancy_v1/", m_Stub.Address);
            Assert.Equal(TStatus.OK, range.ReadRangesFromContract());
            // RangeCollection maps each enum value to its display name, and
            // FindEnumValueForDisplayName maps a display name back to its enum value.
            Assert.Equal(3, range.RangeCollection.Count);
            Assert.Equal("Unoccupied", range.RangeCollection["unoccupied"]);
            Assert.Equal("bypass", range.FindEnumValueForDisplayName("Bypass"));
            // xUnit's Assert.Throws needs the exact type, so an unknown range must throw Exception
            // itself and not a subclass of it.
            Assert.Throws<Exception>(() => new AppRange("melremex:Range/noSuchRange_v1/", m_Stub.Address).ReadRangesFromContract());
        }

        [Fact]
        public void InstalledSubDevicesAreListed()
        {
            AppDevices devices = new AppDevices { ServerAddress = m_Stub.Address };
            Assert.Equal("Plant A", devices.GetConnectedFacilityName());
            // GetInstalledDevices gives items that must be cast, and Assert.Single requires
            // exactly one of them.
            AppDevices.InstalledSCDevices device = (AppDevices.InstalledSCDevices)Assert.Single(devices.GetInstalledDevices());
            Assert.Equal("VAV-26", device.deviceName);
            Assert.Equal("26", device.deviceID);
            // The address of the sub-device is the stub address followed by the proxy path that
            // ends in the device ID.
            Assert.Equal(m_Stub.Address + "/evoproxy/bacnet/0.1A/26/", device.USBAddress);
            Assert.Equal("mstp", device.linkType);
        }

        [Fact]
        public void BacnetPropertiesAreReadThroughObix()
        {
            // Each BACNetReadObject receives its own result after Read, so the values are read
            // back from the same objects that were added.
            AppBACNetRead read = new AppBACNetRead(1001) { ServerAddress = m_Stub.Address };
            BACNetReadObject name = new BACNetReadObject(BACNetObject.Device, BACNetProperty.Name, 1001);
            BACNetReadObject vendor = new BACNetReadObject(BACNetObject.Device, BACNetProperty.VendorID, 1001);
            BACNetReadObject missing = new BACNetReadObject(BACNetObject.AnalogInput, BACNetProperty.Name, 99);
            read.AddReadProperty(name);
            read.AddReadProperty(vendor);
            read.AddReadProperty(missing);
            Assert.Equal(TStatus.OK, read.Read(null, null));
            Assert.Equal("UC600-Stub", name.GetValue());
            Assert.Equal(2, vendor.GetValue());
            // An object that cannot be found is flagged on its own read object, while the Read as
            // a whole still returns OK.
            Assert.True(missing.HasError());
        }

        [Fact]
        public void UsersOnTheDeviceAreListedMadeSavedAndDeleted()
        {
            AppSecurity security = new AppSecurity { ServerAddress = m_Stub.Address };
            // The support check takes the address as an argument even though ServerAddress is
            // already set.
            Assert.True(security.CheckControllerSupportforSecurity(m_Stub.Address));
            Assert.Equal(TStatus.OK, security.GetUsersListFromDevice());
            Assert.Equal(1, security.m_AdminUsersList.PropertyCount);
            Assert.Equal(1, security.m_StdUsersList.PropertyCount);

            string reference;
            // The reference comes back without the /evox prefix, but m_UsersRefList keys the same
            // user with it.
            Assert.Equal(TStatus.OK, security.CreateUserInstanceInDevice(out reference));
            Assert.Equal("/user/user/3/", reference);
            Assert.True(security.m_UsersRefList.ContainsKey("/evox/user/user/3/"));

            // The change is made on the listed user's smart value and reaches the stub only
            // through SendUsersListToDevice.
            security.m_UsersRefList["/evox/user/user/3/"].GetSmartValue("userId").SetValue("service");
            Assert.Equal(TStatus.OK, security.SendUsersListToDevice());
            Assert.Equal("service", m_Stub.GetValue("/evox/user/user/3/userId/"));

            // Users are deleted by index, here 3.
            Assert.Equal(TStatus.OK, security.DeleteUserInstanceInDevice(3));
            Assert.Null(m_Stub.Find("/evox/user/user/3/"));
            // The listed users are kept under the keys the delete takes them out by.
            Assert.Equal(new[] { "/evox/user/user/1/", "/evox/user/user/2/" }, security.m_UsersRefList.Keys.OrderBy(k => k));
        }

        [Fact]
        public void TgpProgramsArePausedAndDeleted()
        {
            AppTGP2Info tgp = new AppTGP2Info { ServerAddress = m_Stub.Address };
            Assert.True(tgp.CheckControllerSupportforTGP(m_Stub.Address));
            Assert.Equal(TStatus.OK, tgp.GetTGPProgramList());
            // Tgp2ProgramExists takes the bare program name, while PauseProgram and
            // DeleteTGPProgram below take the name with .bc.
            Assert.True(tgp.Tgp2ProgramExists("pump"));
            Assert.True(tgp.IsTgp2ProgResultHref());
            Assert.Equal(25.0, AppTGP2Info.GetTGP2ResourceUsed(m_Stub.Address));

            Assert.True(tgp.PauseProgram("pump.bc", true));
            Assert.True(tgp.IsProgramPaused("pump.bc"));
            // PauseRuntime is set back to false right after the status call, so the object is left
            // as it was before.
            tgp.PauseRuntime = true;
            Assert.True(AppTGP2Info.GetTGP2Status(m_Stub.Address));
            tgp.PauseRuntime = false;

            Assert.True(new ControllerOperation { ServerAddress = m_Stub.Address }.DeleteTGPProgram("pump.bc"));
            // The delete removes the program's folder, which is named without the .bc ending.
            Assert.Null(m_Stub.Find("/evox/tgp/progs/pump/"));
        }

        [Fact]
        public void WirelessOperationModeIsSetAndReadBack()
        {
            // The wireless server is set to the stand-in the way the program's setting points it.
            string saved = AppWireless.WtuServerAddress;
            AppWireless.WtuServerAddress = m_Stub.Address;
            try
            {
                AppWireless wireless = new AppWireless { ServerAddress = m_Stub.Address };
                // The mode is sent as an obix:int smart value, and the stub stores it as the text
                // 1.
                TSmartValue mode = TSmartValueFactory.CreateSmartValue("obix:int");
                mode.SetValue(1);
                Assert.Equal(TStatus.OK, wireless.OperationMode(mode));
                Assert.Equal("1", m_Stub.GetValue("/evox/wtu/opMode/"));

                TSmartValue read;
                // The status GetOpMode returns is not checked; the test only reads the out value.
                wireless.GetOpMode(out read);
                Assert.Equal(1, read.GetValue());
                wireless.GetSourceRoutes(out read);
                Assert.Equal(1, read.ConstituantSmartValues.Count);
            }
            finally
            {
                AppWireless.WtuServerAddress = saved;
            }
        }

        [Fact]
        public void CustomReportIsMadeFromItsTemplateChangedAndWrittenBack()
        {
            // The controller holds the default report template in its file area.
            m_Stub.Files["uidata/default/customReport-customReport2_default.xml"] = System.Text.Encoding.UTF8.GetBytes(
                "<obj name=\"customReport2\"><str name=\"reportName\" val=\"Report 2\"/><list name=\"dataItems\" of=\"obix:ref\"><ref href=\"/evox/point/ai/1/\"/></list></obj>");
            AppCustomReport reports = new AppCustomReport(new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address)));
            const string report = "/uidata/customReport-customReport2.xml";
            // After the read, the stub holds the report file under its own name, next to the
            // template.
            Assert.Equal(TStatus.OK, reports.ReadCustomReportXmlFromDevice(new System.Collections.Generic.List<string> { report }));
            Assert.True(m_Stub.Files.ContainsKey("uidata/customReport-customReport2.xml"));
            Assert.Equal("Report 2", reports.CustomReportData.GetSmartValue(report).GetSmartValue("reportName").GetValue());

            reports.CustomReportData.GetSmartValue(report).GetSmartValue("reportName").SetValue("Zone temperatures");
            // The written file must hold the new name and still keep the dataItems reference from
            // the template.
            Assert.Equal(TStatus.OK, reports.WriteCustomReportsToDevice(report));
            string written = System.Text.Encoding.UTF8.GetString(m_Stub.Files["uidata/customReport-customReport2.xml"]);
            Assert.Contains("val=\"Zone temperatures\"", written);
            Assert.Contains("href=\"/evox/point/ai/1/\"", written);
        }

        [Fact]
        public void ImcDevicesAreListedMadeAndDeleted()
        {
            AppIMCDeviceConfig imc = new AppIMCDeviceConfig { ServerAddress = m_Stub.Address };
            Assert.Equal(TStatus.OK, imc.GetIMCDevicesListFromDevice());
            // The device type is looked up by the config URI of the IMC device.
            Assert.Equal(XMDeviceTypes.XM32, imc.GetDeviceType("/evox/imc/config/1/"));

            string reference;
            // The index is chosen by the caller and passed in, and the reference comes back
            // without the /evox prefix.
            Assert.Equal(TStatus.OK, imc.CreateIMCDeviceInstanceInDevice(3, out reference));
            Assert.Equal("/imc/config/3/", reference);
            Assert.NotNull(m_Stub.Find("/evox/imc/config/3/"));
            Assert.Equal(TStatus.OK, imc.DeleteIMCDeviceInstanceInDevice(3));
            Assert.Null(m_Stub.Find("/evox/imc/config/3/"));
        }

        [Fact]
        public void PointsRoleMapsKeysToUrisAndReadsAndWritesTheirValues()
        {
            // The role is built for the controller type given as a string, with the stub as its
            // server.
            PointsRole role = new PointsRole("UC600") { ServerAddress = m_Stub.Address };
            // Reading the role document reports DHS_SUCCESS and not TStatus.OK.
            Assert.Equal(TStatus.DHS_SUCCESS, role.ReadRoleDocument(null, null));
            Assert.True(role.HasUriForKey("/evox/point/av/1/name"));
            Assert.True(role.HasUriForKey("/evox/point/av/2/value"));
            // Keys have no trailing slash, and the ai value point is not among this role's keys.
            Assert.False(role.HasRoleKey("/evox/point/ai/1/value"));

            Assert.Equal(TStatus.OK, role.ReadAllValues(null, null));
            // The stub's text is parsed with InvariantCulture so that the decimal point does not
            // depend on the machine's culture, and GetValue has to return that double.
            Assert.Equal(double.Parse(m_Stub.GetValue("/evox/point/av/2/value/"), System.Globalization.CultureInfo.InvariantCulture), role.GetValue("/evox/point/av/2/value"));

            TSmartValue value = TSmartValueFactory.CreateSmartValue("obix:real");
            value.SetValue(23.5);
            Assert.True(role.SetSmartValue("/evox/point/av/1/value", value));
            // Only the keys in the list are written, here the one value set just above.
            Assert.Equal(TStatus.OK, role.WriteValueForKeys(new System.Collections.Generic.List<string> { "/evox/point/av/1/value" }, null, null));
            Assert.Equal("23.5", m_Stub.GetValue("/evox/point/av/1/value/"));
        }

        [Fact]
        public void EquipmentRoleMapsTheControllersVariablesAndReadsAndWritesThem()
        {
            AppRole role = new AppRole { ServerAddress = m_Stub.Address };
            Assert.Equal(TStatus.OK, role.ReadEquipmentRole(null, null));
            // Equipment role keys end in a slash and map to paths under /evox/var/.
            Assert.Equal("/evox/var/chilledWaterSetpoint/", role.GetUriForKey("chilledWaterSetpoint/"));

            Assert.Equal(TStatus.OK, role.ReadRoleValues(null, null));
            Assert.Equal(6.5, role.GetObjectValue("chilledWaterSetpoint/"));

            role.GetSmartValue("chilledWaterSetpoint/").SetValue(7.0);
            Assert.Equal(TStatus.OK, role.WriteRoleValues(null, null));
            // The stub stores the written 7.0 as the text 7.
            Assert.Equal("7", m_Stub.GetValue("/evox/var/chilledWaterSetpoint/"));
        }

        [Fact]
        public void ChillerStatusRoleFileKeepsTheKeywordsTheControllerKnows()
        {
            AppRole role = new AppRole { ServerAddress = m_Stub.Address };
            // This overload reads the role file chosen by role type and device type and gives one
            // group named Chiller Status.
            Assert.Equal(TStatus.OK, role.ReadRoleDocument(AppRole.RoleType.Status, AppRole.DeviceType.Chiller, null, null));
            Assert.Equal("Chiller Status", Assert.Single(role.RoleGroups).Name);
            Assert.Equal("/evox/var/leavingWaterTemp/", role.GetUriForKey("leavingWaterTemp/"));
            Assert.Equal(TStatus.OK, role.ReadRoleValues(null, null));
            Assert.Equal(7.2, role.GetObjectValue("leavingWaterTemp/"));

            // A role type with no local file reads nothing.
            Assert.NotEqual(TStatus.OK, new AppRole { ServerAddress = m_Stub.Address }.ReadRoleDocument(AppRole.RoleType.CustomRole, AppRole.DeviceType.Chiller, null, null));
        }

        /// <summary>A device as the device model gives it to the application classes.</summary>
        private class StandInDevice : TDevice
        {
            /// <summary>
            /// The constructor only sets ConnectionInfo; every other member comes from TDevice.
            /// </summary>
            public StandInDevice(IConnectionInfo a_ConnectionInfo)
            {
                ConnectionInfo = a_ConnectionInfo;
            }
        }
    }
}
