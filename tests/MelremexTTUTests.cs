using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ControllerStub;
using Melremex.TTU.Data;
using Melremex.TTU.Data.Config;
using Melremex.TTU.TTUFramework;
using OPSupport;
using TOPBase;
using Xunit;
using IDevice = Melremex.TTU.Data.IDevice;

namespace TTU.Tests
{
    /// <summary>
    /// Stand-in controllers of the UC400, UC600, SC and WTU families, each on a free 127.0.0.1
    /// port, and the device manager the host makes.
    /// </summary>
    public class DeviceManagerFixture : IDisposable
    {
        public StubController Uc400 { get; private set; }
        public StubController Uc600 { get; private set; }
        public StubController Sc { get; private set; }
        public StubController Wtu { get; private set; }
        public StubController Uc800 { get; private set; }
        /// <summary>
        /// One manager for all tests of the class, so a device it is told to treat as connected
        /// (SetConnect) stays so until it is cleared again.
        /// </summary>
        public TDeviceManager Manager { get; private set; }

        public DeviceManagerFixture()
        {
            Uc400 = Start("uc400.xml");
            Uc600 = Start("uc600.xml");
            Sc = Start("sc.xml");
            Wtu = Start("wtu.xml");
            Uc800 = Start("uc800.xml");
            Manager = new TDeviceManager();
        }

        private static StubController Start(string a_DataFile)
        {
            StubController stub = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", a_DataFile), StubControllerFixture.FreePort());
            stub.Start();
            return stub;
        }

        /// <summary>The device the manager makes for a stand-in, of whatever family it answers.</summary>
        public IDevice Create(StubController a_Stub)
        {
            return Manager.Create(new ConnectionInfo("stand-in", ConnectionType.IP, a_Stub.Address));
        }

        public IPointDevice Connect(StubController a_Stub)
        {
            // A null from Create casts to null; a device that is not an IPointDevice throws
            // InvalidCastException here.
            return (IPointDevice)Create(a_Stub);
        }

        public void Dispose()
        {
            Manager.Dispose();
            Uc400.Stop();
            Uc600.Stop();
            Sc.Stop();
            Wtu.Stop();
            Uc800.Stop();
        }
    }

    [Collection("TMetadata")]
    public class MelremexTTUTests : IClassFixture<DeviceManagerFixture>
    {
        private readonly DeviceManagerFixture m_Fixture;

        public MelremexTTUTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        [Fact]
        public void CreateGivesTheFamilyTheAboutNames()
        {
            IDevice uc400 = m_Fixture.Connect(m_Fixture.Uc400);
            Assert.IsAssignableFrom<IUC400Device>(uc400);
            Assert.Equal(DeviceType.UC400, uc400.DeviceType);

            IDevice uc600 = m_Fixture.Connect(m_Fixture.Uc600);
            Assert.IsAssignableFrom<IUC600Device>(uc600);
            Assert.Equal(DeviceType.UC600, uc600.DeviceType);
            Assert.Equal("UC600-Stub", uc600.BacnetName);
        }

        [Fact]
        public void CreateWithNothingAtTheAddressGivesNull()
        {
            // A fresh free port has no listener, so the manager finds no controller there.
            Assert.Null(m_Fixture.Manager.Create(new ConnectionInfo("nobody", ConnectionType.IP, "127.0.0.1:" + StubControllerFixture.FreePort())));
        }

        [Fact]
        public void PointsLoadSaveAndRefresh()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            // Both arguments are null here, and the load still reports OK.
            Assert.Equal(TStatus.OK, device.LoadPointsData(null, null));

            IPointBase setpoint = device.Points.GetPoint("/evox/point/av/1/");
            Assert.Equal("Cooling Setpoint", setpoint.PointStatusInfo.Name);

            setpoint.PointStatusInfo.Name = "Zone Cooling Setpoint";
            Assert.Equal(TStatus.OK, setpoint.Save());
            Assert.Equal(TStatus.OK, device.SavePoints());
            Assert.Equal("Zone Cooling Setpoint", m_Fixture.Uc600.GetValue("/evox/point/av/1/name/"));

            // A loaded point keeps its cached value until the point is refreshed from the controller.
            m_Fixture.Uc600.SetValue("/evox/point/ai/1/value/", "23.5");
            Assert.Equal(TStatus.OK, device.PointsLight.Refresh("/evox/point/ai/1/", null, null));
            Assert.Equal("23.5", device.Points.GetPoint("/evox/point/ai/1/").PointStatusInfo.Value);
        }

        /// <summary>
        /// Connected as the host connects, an analog value written out of service reaches the
        /// controller in its unit and reads back as written; in service it is not written.
        /// </summary>
        [Fact]
        public void AnalogValueWriteAfterConnectReachesTheController()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc400);
            // Registers the device as the connected one, as the host does; the finally block
            // clears it again.
            m_Fixture.Manager.SetConnect(device);
            try
            {
                Assert.Equal(TStatus.OK, device.LoadPointsData(null, null));
                IPointBaseLight setpoint = device.Points.GetPoint("/evox/point/av/1/").PointStatusInfo;
                // While the point is in service the write is refused with NotSet, and nothing is
                // changed.
                Assert.Equal(TStatus.NotSet, setpoint.SetValueOnDevice("21.5"));
                Assert.Equal(TStatus.OK, setpoint.SetOutOfServiceOnDevice(true, false));
                Assert.Equal(TStatus.OK, setpoint.SetValueOnDevice("21.5"));
                Assert.Equal("21.5", setpoint.Value);
                // Only checks that the controller's stored text differs from 70.0, not an exact
                // number.
                Assert.NotEqual("70.0", m_Fixture.Uc400.GetValue("/evox/point/av/1/value/"));
            }
            finally
            {
                // The unit table is the process's: the next test connects afresh.
                m_Fixture.Manager.SetConnect(null);
            }
        }

        [Fact]
        public void PointsLoadIntoTheCacheWithTheMembersTheCodeReads()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            Assert.Equal(TStatus.OK, device.LoadPointsData(null, null));
            // The batch read caches each point under the href it is looked up by.
            Assert.Contains("/evox/point/ao/1/", device.AppConfig.SWPointData.ConstituantSmartValueKeys.Cast<string>());
            Assert.Equal(TStatus.OK, device.Points.GetPoint("/evox/point/av/2/").Validate());
            // States closer than the deadband fail the check and stay as the user set them.
            var fan = (IMultistateInputPoint)device.Points.GetPoint("/evox/point/mi/1/");
            fan.StateValue = new Dictionary<int, string> { { 1, "1" }, { 2, "1.5" } };
            // The states 1 and 1.5 are 0.5 apart, below the deadband of 2, so Validate answers
            // E_INVALID_DATA.
            fan.DeadBand = 2;
            Assert.Equal(TStatus.E_INVALID_DATA, fan.Validate());
            Assert.Equal("1.5", fan.StateValue[2]);
            IPointBase valve = device.Points.GetPoint("/evox/point/ao/1/");
            Assert.Equal(3.5, ((IAnalogHwPointBase)device.GetHwPoint(valve)).AnalogValue);
            Assert.Equal(TStatus.OK, valve.PointStatusInfo.SetOutOfServiceOnDevice(true, false));
            Assert.Equal("true", m_Fixture.Uc600.GetValue("/evox/point/ao/1/outOfService/"));
        }

        [Fact]
        public void ImcModulesAreReadAndAMissingOneIsMadeAndRestored()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            Assert.Equal(TStatus.OK, device.LoadPointsData(null, null));
            OPSupport.App.AppIMCDeviceConfig imc = device.AppConfig.IMCDeviceConfig;
            Assert.Equal(OPSupport.App.XMDeviceTypes.XM32, imc.GetDeviceType("/evox/imc/config/1/"));

            // Module 1 goes from the controller and an XM30 is added as module 4: the send makes
            // both, module 1 with what was read and module 4 with the XM30's defaults.
            Assert.Equal(TStatus.OK, imc.DeleteIMCDeviceInstanceInDevice(1));
            // The XM30 entry is put straight into the reference list, so the send below is what
            // makes module 4 on the controller.
            imc.IMCDevicesReferenceList["/evox/imc/config/4/"] = OPSupport.App.XMDeviceTypes.XM30;
            Assert.Equal(TStatus.OK, imc.SendIMCDeviceConfigToDevice(imc.IMCDevicesReferenceList, true, true));
            // reqHwNum holds the module type's enum integer as text.
            Assert.Equal(((int)OPSupport.App.XMDeviceTypes.XM32).ToString(), m_Fixture.Uc600.GetValue("/evox/imc/config/1/reqHwNum/"));
            Assert.Equal(((int)OPSupport.App.XMDeviceTypes.XM30).ToString(), m_Fixture.Uc600.GetValue("/evox/imc/config/4/reqHwNum/"));
        }

        [Fact]
        public void ConfigReadsRefusesAndSaves()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc400);
            IConfig config = device.Config;
            Assert.Equal("UC400-Stub", config.BacnetGlobal.Name);
            Assert.Equal("12", config.BacnetGlobal.DeviceID);

            // The id is accepted locally even when it is -1; the refusal comes only from the
            // controller at Save.
            Assert.True(config.SetDeviceID("77"));
            Assert.True(config.Save());
            Assert.Equal("77", m_Fixture.Uc400.GetValue("/evox/config/bacnet_global/deviceId/"));

            // The controller refuses an id outside its deviceId's range: Save reports the error.
            Assert.True(config.SetDeviceID("-1"));
            // After the refused save, the controller keeps 77 from the earlier save.
            Assert.False(config.Save());
            Assert.Equal("77", m_Fixture.Uc400.GetValue("/evox/config/bacnet_global/deviceId/"));
        }

        [Fact]
        public void TimeConfigReadsAndSetsTheTime()
        {
            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc400);
            ITimeConfig time = device.Config.Time;
            Assert.Equal(new DateTime(2024, 1, 15), time.CurrentTime.Date);

            time.CurrentTime = new DateTime(2025, 6, 1, 12, 30, 0);
            Assert.True(time.Save());
            Assert.StartsWith("2025-06-01", m_Fixture.Uc400.GetValue("/evox/config/time/1/currentTime/"));
        }

        // A point configuration file as the program writes it: one new analog value point.
        private const string PointsFile =
            "<PointsConfiguration>" +
            "<ControllerInfo><ControllerType>UC600</ControllerType></ControllerInfo>" +
            "<SoftwarePoints><point href=\"/evox/point/av/3/\">" +
            "<obj href=\"/evox/point/av/3/\" is=\"melremex:analogValue_v2\"><str name=\"name\" val=\"Mixed Air Setpoint\"/>" +
            "<real name=\"value\" val=\"13.0\"/><int name=\"dimensionality\" val=\"1\"/></obj>" +
            "</point></SoftwarePoints>" +
            "<HardwarePoints/>" +
            "<DataLogs><datalog href=\"/evox/trend/log/1/\"><obj is=\"melremex:trendLogDefinition_v1\"><str name=\"name\" val=\"Mixed Air Log\"/>" +
            "<uri name=\"property\" val=\"/point/av/3/value\"/><int name=\"bufferSize\" val=\"100\"/></obj></datalog></DataLogs>" +
            "</PointsConfiguration>";

        [Fact]
        public void PointsConfigurationFileIsSentAndOpenedOffline()
        {
            // The same temp path is overwritten on each run.
            string file = Path.Combine(Path.GetTempPath(), "MelremexTTUTests.pts");
            File.WriteAllText(file, PointsFile);

            IPointDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            IPointsConfigurationFile configuration = device.PointsConfigurationFile;
            configuration.PointConfigFileName = file;
            configuration.Load();
            Assert.True(configuration.SaveToDevice(null, new DoWorkEventArgs(null)));
            Assert.Equal("Mixed Air Setpoint", m_Fixture.Uc600.GetValue("/evox/point/av/3/name/"));
            // The file's log is made anew on the controller.
            Assert.Contains("Mixed Air Log", m_Fixture.Uc600.Find("/evox/trend/log/").Elements("obj").Select(l => m_Fixture.Uc600.GetValue("/evox/trend/log/" + (string)l.Attribute("name") + "/name/")));

            // The offline device is built from the same file with its family given, and its
            // connection is a File connection, not IP.
            IPointDevice offline = (IPointDevice)m_Fixture.Manager.CreateOffline(file, DeviceType.UC600);
            Assert.Equal(ConnectionType.File, offline.ConnectionInfo.ConnectionType);
            Assert.Equal("Mixed Air Setpoint", offline.Points.GetPoint("/evox/point/av/3/").PointStatusInfo.Name);
        }
    }
}
