using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ControllerStub;
using OPSupport;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using TOPBase;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// The stand-in controller, started once on a free 127.0.0.1 port for all OPSupport tests.
    /// </summary>
    public class StubControllerFixture : IDisposable
    {
        public StubController Stub { get; private set; }

        public StubControllerFixture()
        {
            Stub = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), FreePort());
            Stub.Start();
            // The program reads the lobby when it connects; file transfer needs it registered.
            TLobby.ReadLobby(Stub.Address);
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Stub.Stop();
        }
    }

    [Collection("TMetadata")]
    public class OPSupportTests : IClassFixture<StubControllerFixture>
    {
        private readonly StubController m_Stub;

        public OPSupportTests(StubControllerFixture a_Fixture)
        {
            m_Stub = a_Fixture.Stub;
        }

        [Fact]
        public void ConnectReadsLobbyAndAbout()
        {
            ConnectionInfo info = new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address);

            TObixLobby lobby = TLobby.ReadLobby(info.Address);
            Assert.IsType<TEvoxLobby>(lobby);

            TAbout about = new TAbout(info.Address);
            about.ReadLobbyAbout();
            Assert.Equal("UC600", about.ProductName.Value);
            Assert.Equal("UC600-Stub", about.UnitName.Value);
            Assert.Equal("X13651579-03", about.HardwarePartNumber.Value);
            Assert.Equal("4.10", about.ApplicationSoftware.Version.Value);
            Assert.Equal("UC600 application", about.BuildInformation.Description.Display);
            Assert.False(about.IsRunningBackupApp);
        }

        [Fact]
        public void ConnectToAnAddressWhereNothingListensGivesNoLobby()
        {
            Assert.Null(TLobby.ReadLobby("127.0.0.1:" + StubControllerFixture.FreePort()));
        }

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
            Assert.Equal(26, batch.GetObjectValue("/evox/config/bacnet_mstp/link0/macAddress/"));
            Assert.Equal("UC600-Stub", batch.GetObjectValue("/evox/config/bacnet_global/name/"));
            Assert.Equal("UC600", batch.GetObjectValue("/evox/about/hardwareType/"));
        }

        [Fact]
        public void ObjectWriteChangesTheController()
        {
            AppObjectWrite write = new AppObjectWrite { ServerAddress = m_Stub.Address };
            write.AddObject("/evox/config/bacnet_global/location/", "Plant room");
            Assert.Equal(TStatus.OK, write.Write());
            Assert.False(write.HasError("/evox/config/bacnet_global/location/"));
            Assert.Equal("Plant room", m_Stub.GetValue("/evox/config/bacnet_global/location/"));

            AppObjectWriteNoEcho noEcho = new AppObjectWriteNoEcho("/evox/config/bacnet_global/description/") { ServerAddress = m_Stub.Address };
            noEcho.SetValue("Roof unit");
            Assert.Equal(TStatus.OK, noEcho.Write());
            Assert.Equal("Roof unit", m_Stub.GetValue("/evox/config/bacnet_global/description/"));
        }

        [Fact]
        public void OperationMakesAnObjectOnTheController()
        {
            AppOperation operation = new AppOperation { ServerAddress = m_Stub.Address };
            TStatus status = operation.PerformOperation("/evox/point/bv/make",
                TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil"), TConnectionManager.UniqueInstance.CreateSmartValue("obix:obj"));
            Assert.Equal(TStatus.OK, status);
            Assert.False(operation.HasOutputError());
            Assert.NotNull(m_Stub.Find("/evox/point/bv/2/"));
        }

        [Fact]
        public void CompositeCommandReadsWritesAndInvokes()
        {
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
            byte[] content = new byte[3000];
            new Random(6).NextBytes(content);
            AppFileTransfer transfer = new AppFileTransfer { ServerAddress = m_Stub.Address };
            Assert.Equal(TStatus.OK, transfer.SendFileToDevice("settings.bin", "data", new MemoryStream(content)));
            Assert.Equal(content, m_Stub.Files["data/settings.bin"]);

            MemoryStream back = new MemoryStream();
            Assert.Equal(TStatus.OK, transfer.GetFileFromDevice("settings.bin", back));
            Assert.Equal(content, back.ToArray());
        }

        [Fact]
        public void ControllerInfoGivesTheBacnetName()
        {
            Assert.Equal("UC600-Stub", TControllerInfo.GetBacnetName(m_Stub.Address));
            Assert.Equal(string.Empty, TControllerInfo.GetBacnetName(string.Empty));
        }

        [Fact]
        public void UnitDataIsReadAndSaved()
        {
            TUnitData unitData = new TUnitData(m_Stub.Address);
            Assert.Equal("SO-0001", unitData.OrderNumber.Value);
            Assert.Equal("MODEL-A", unitData.ModelNumber.Value);

            TUnitData.UnitDataItem tag = unitData.TagNumber;
            tag.Value = "TAG-7";
            unitData.TagNumber = tag;
            Assert.True(unitData.SaveUnitData());
            Assert.Equal("TAG-7", m_Stub.GetValue("/evox/config/unitData/tagNumber/"));
        }

        [Fact]
        public void UserPreferencesAreSavedAndReloaded()
        {
            // The file sits in the Personal folder, whose subfolders Save does not create.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Tracer TU", "User Preferences");
            string file = Path.Combine(folder, "UserPreferences.xml");
            Directory.CreateDirectory(folder);
            try
            {
                TUserPreferences.TUHeartBeatInterval = 9;
                TUserPreferences.UnitSystem = TUnitSystem.IP;
                TUserPreferences.ShowStartDialog = false;
                TUserPreferences.Save();
                Assert.True(File.Exists(file));

                TUserPreferences.TUHeartBeatInterval = 5;
                TUserPreferences.UnitSystem = TUnitSystem.SI;
                TUserPreferences.ShowStartDialog = true;
                TUserPreferences.Load();
                Assert.Equal(9, TUserPreferences.TUHeartBeatInterval);
                Assert.Equal(TUnitSystem.IP, TUserPreferences.UnitSystem);
                Assert.False(TUserPreferences.ShowStartDialog);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UnitConversionBetweenTwoTemperatureUnits()
        {
            Assert.Equal(100.0, AppUnitConversion.ConvertUnit("melremex:Unit/degF_v1/", "melremex:Unit/degC_v1/", 212.0, 3));
            Assert.Equal(212.0, TUnitConverter.Convert("melremex:Unit/degC_v1/", "melremex:Unit/degF_v1/", 100.0), 6);
            Assert.Throws<ArgumentException>(() => AppUnitConversion.ConvertUnit("melremex:Unit/degC_v1/", "melremex:Unit/pa_v1/", 1.0, 3));
        }

        [Fact]
        public void ConfigurationIsReadAndSaved()
        {
            AppConfiguration config = new AppConfiguration { ServerAddress = m_Stub.Address };
            Assert.Equal(TStatus.OK, config.ReadConfig());
            Assert.Equal(1001, config.BacnetGlobal.GetSmartValue("deviceId").GetValue());
            Assert.Equal(76800, config.BacnetMstp.GetSmartValue("baudRate").GetValue());
            Assert.Equal(5, config.Dimensions.Count);

            config.BacnetGlobal.GetSmartValue("deviceId").SetValue(1002);
            config.BacnetMstp.GetSmartValue("baudRate").SetValue(38400);
            Assert.Equal(TStatus.OK, config.SaveConfig());
            Assert.Equal("1002", m_Stub.GetValue("/evox/config/bacnet_global/deviceId/"));
            Assert.Equal("38400", m_Stub.GetValue("/evox/config/bacnet_mstp/link0/baudRate/"));
        }

        [Fact]
        public void RegistryAnswersAQueryForName()
        {
            TSmartValue result;
            Assert.Equal(TStatus.OK, AppFactory.CreateAppRegistry(m_Stub.Address).QueryForName("Space Temperature", out result));
            Assert.NotNull(result);
        }

        [Fact]
        public void WatchIsMadeFilledPolledAndDeleted()
        {
            AppWatchService watch = new AppWatchService(m_Stub.Address);
            Assert.Equal(TStatus.OK, watch.MakeWatch());
            Assert.Equal(TStatus.OK, watch.AddUriToWatch("/evox/hardware/ai/1/value/"));
            m_Stub.SetValue("/evox/hardware/ai/1/value/", "2.25");
            Assert.Equal(TStatus.OK, watch.pollChanges());
            Assert.Contains("/evox/hardware/ai/1/value/", watch.ChangedUriList);
            Assert.Equal(TStatus.OK, watch.DeleteWatch());
        }

        [Fact]
        public void HeartbeatNoticesWhenTheControllerStopsAnswering()
        {
            StubController second = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), StubControllerFixture.FreePort());
            second.Start();
            ConnectCheckStatus check = ConnectCheckStatus.UniqueInstance;
            check.ServerAddress = second.Address;
            check.RefreshTimeInSeconds = 1;
            check.Init();
            check.StartCheck();
            try
            {
                ConnectionLiveStatus.IsConnectionAlive = false;
                Assert.True(SpinWait.SpinUntil(() => check.Connected, 10000));

                second.Stop();
                // Ordinary traffic finds the link dead first; the heartbeat then polls.
                Assert.NotEqual(TStatus.OK, TControllerInfo.Ping(second.Address));
                Assert.True(SpinWait.SpinUntil(() => !check.Connected, 10000));
            }
            finally
            {
                check.Dispose();
            }
        }

        [Fact]
        public void DataLogIsMadeFoundAndDeleted()
        {
            AppDataLog dataLog = new AppDataLog(new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address)));
            string made = dataLog.CreateLogInstanceInDevice();
            Assert.Equal("/evox/trend/log/2/", made);
            Assert.NotNull(m_Stub.Find(made));

            Assert.Equal("/evox/trend/log/1/", dataLog.CheckLogExists("/evox/point/ai/1/"));

            Assert.Equal(TStatus.OK, dataLog.DeleteDatalog(made));
            Assert.Null(m_Stub.Find(made));
        }

        [Fact]
        public void PointConfigReadsCreatesAndDeletesPoints()
        {
            AppPointConfig points = new AppPointConfig(new StandInDevice(new ConnectionInfo("stand-in", ConnectionType.IP, m_Stub.Address)));
            Assert.Equal(TStatus.OK, points.ReadSWPtConfigFromDevice());
            Assert.True(points.PointExistsInDevice("/evox/point/ai/1/"));

            Assert.Equal(TStatus.OK, points.CreateNewPoint("/evox/point/ao/"));
            Assert.NotNull(m_Stub.Find("/evox/point/ao/2/"));
            Assert.Equal(TStatus.OK, points.DeletePointsFromDevice("/evox/point/ao/2/"));
            Assert.Null(m_Stub.Find("/evox/point/ao/2/"));
        }

        /// <summary>A device as the device model gives it to the application classes.</summary>
        private class StandInDevice : TDevice
        {
            public StandInDevice(IConnectionInfo a_ConnectionInfo)
            {
                ConnectionInfo = a_ConnectionInfo;
            }
        }
    }
}
