using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using OPSupport.App;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// IMC and LLID binding through TLLIDBindingInterface against the stand-in controller.
    /// </summary>
    [Collection("TMetadata")]
    public class LLIDBindingTests
    {
        private const string DISCOVERED = "/evox/network/exp1Net/devices/discoveredDevices/";
        private readonly StubControllerFixture m_Fixture;

        public LLIDBindingTests(StubControllerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        /// <summary>Runs a job on a link to the stand-in, off the test thread, for a minute at most.</summary>
        private void OnLink(Action<TLLIDBindingInterface> a_Job)
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                Assert.True(Task.Run(() => a_Job(llid)).Wait(TimeSpan.FromSeconds(60)));
            }
        }

        /// <summary>
        /// The required LLIDs are read into LLIDDeviceLists; binding one under a node number makes
        /// the controller list it as discovered and the dataset hold it so; unbinding takes it off
        /// the controller again and the dataset keeps it as missing.
        /// </summary>
        [Fact]
        public void RequiredDevices_BindAndUnbind_FollowTheController()
        {
            OnLink(llid =>
            {
                llid.ReadRequiredDeviceList();
                DataRow required = llid.DeviceListDataSet.Tables["RequiredDevHeader"].Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { 101, "Supply fan LLID", 3 }, new[] { required["DRN"], required["DisplayName"], required["ProfileId"] });
                Assert.Equal(7, llid.DeviceListDataSet.Tables["ReqDevVarList"].Rows[0]["IndexValue"]);

                Assert.True(llid.Bind(101, 5));
                Assert.Equal(new[] { 101, 5 }, new[] { llid.BindOut.DRN, llid.BindOut.NodeNumber });
                Assert.Single(m_Fixture.Stub.Find(DISCOVERED).Elements());
                Assert.Equal("v1_Bound", llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("NodeNumber = 5").Single()["BindingStatus"]);

                Assert.True(llid.Unbind(5));
                Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
                Assert.Equal("v0_NotDiscovered", llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("DRN = 101").Single()["BindingStatus"]);
            });
        }

        /// <summary>
        /// The profiles object gives the index types (a multiplier other than 1 makes a real, v5 a
        /// bool) and each profile with its variables and their bit definitions.
        /// </summary>
        [Fact]
        public void ReadProfilesList_FillsIndexTypesAndProfiles()
        {
            OnLink(llid =>
            {
                Assert.True(llid.ReadProfilesList());
                DataTable types = llid.DeviceListDataSet.Tables["IndexTypeList"];
                DataRow v1 = types.Select("IndexTypeName = 'v1'").Single();
                Assert.Equal(new object[] { "real", 10, true, 2 }, new[] { v1["DataType"], v1["Multiplier"], v1["IsSigned"], v1["Length"] });
                Assert.Equal("bool", types.Select("IndexTypeName = 'v5'").Single()["DataType"]);
                DataRow profile = llid.DeviceListDataSet.Tables["ProfileHeader"].Rows.Cast<DataRow>().Single();
                Assert.Equal(new object[] { 3, "Fan module", "4021-02", "6021-05" }, new[] { profile["ProfileId"], profile["DisplayName"], profile["FullHWPartNum"], profile["FullSWPartNum"] });
                Assert.Equal(new[] { "running", "alarm" }, llid.DeviceListDataSet.Tables["ProfileVarBitCompoundDef"].Select("ProfileId = 3 AND IndexName = 'index1'").Select(r => (string)r["SubIndexName"]));
            });
        }

        /// <summary>
        /// Discover runs the controller's job until its progress is 100, then reads the lists: the
        /// unbound required device comes back missing, the unnamed device on the link extra. A
        /// missing worker is refused before anything is sent.
        /// </summary>
        [Fact]
        public void Discover_ReadsMissingAndExtraDevices()
        {
            DoWorkEventArgs args = new DoWorkEventArgs(null);
            OnLink(llid =>
            {
                Assert.Throws<ArgumentNullException>(() => llid.Discover(null, args));
                Assert.True(llid.Discover(new BackgroundWorker { WorkerReportsProgress = true }, args));
                DataTable found = llid.DeviceListDataSet.Tables["DiscoveredDevHeader"];
                DataRow missing = found.Select("DRN = 101").Single();
                Assert.Equal(new object[] { 3, "v0_NotDiscovered" }, new[] { missing["DeviceListsType"], missing["BindingStatus"] });
                DataRow extra = found.Select("DRN = 202").Single();
                Assert.Equal(new object[] { 4, 9, "Extra Device (Unspecified)" }, new[] { extra["DeviceListsType"], extra["NodeNumber"], extra["DisplayName"] });
            });
        }

        /// <summary>Resequencing numbers the bound devices' nodes from 1 and reads them back so.</summary>
        [Fact]
        public void ResequenceNodes_RenumbersTheBoundDevices()
        {
            OnLink(llid =>
            {
                Assert.True(llid.Bind(101, 9));
                Assert.True(llid.ResequenceNodes(new BackgroundWorker { WorkerReportsProgress = true }, new DoWorkEventArgs(null)));
                Assert.Equal(1, llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("DRN = 101 AND DeviceListsType = 2").Single()["NodeNumber"]);
                Assert.True(llid.Unbind(1));
                Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
            });
        }

        /// <summary>
        /// Rebind answers the bound device of a DRN and keeps one row of it; reassign moves it to
        /// another node number and the lists are read again.
        /// </summary>
        [Fact]
        public void RebindAndReassign_FollowTheController()
        {
            OnLink(llid =>
            {
                Assert.True(llid.Bind(101, 7));
                Assert.True(llid.Rebind(101));
                Assert.Equal(new[] { 101, 7 }, new[] { llid.BindOut.DRN, llid.BindOut.NodeNumber });
                Assert.Equal("v1_Bound", llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("DRN = 101").Single()["BindingStatus"]);

                Assert.True(llid.Reassign(101, 8));
                Assert.Equal(8, llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("DRN = 101 AND DeviceListsType = 2").Single()["NodeNumber"]);
                Assert.True(llid.Unbind(8));
                Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
            });
        }

        /// <summary>
        /// The service lock is refused while the controller's application runs, which reads as
        /// running; enabling the service answers the value the controller holds.
        /// </summary>
        [Fact]
        public void EnableService_AndMachineRunning_FollowTheController()
        {
            OnLink(llid =>
            {
                Assert.True(llid.IsMachineRunning());
                m_Fixture.Stub.SetValue("/evox/fileService/appRunning/", "false");
                Assert.False(llid.IsMachineRunning());
                m_Fixture.Stub.SetValue("/evox/fileService/appRunning/", "true");

                Assert.True(llid.EnableService(true));
                Assert.Equal("true", m_Fixture.Stub.GetValue("/evox/network/exp1Net/serviceEnabled/"));
                Assert.False(llid.EnableService(false));
            });
        }

        /// <summary>
        /// Service select by node number, of all nodes and of those with node numbers marks them
        /// selected as IsNodeSelected reads back, and unselecting drops them; the commands that
        /// only answer ok run; selecting a node no device has is refused by the controller.
        /// </summary>
        [Fact]
        public void ServiceSelect_MarksNodesSelected()
        {
            OnLink(llid =>
            {
                Assert.True(llid.Bind(101, 5));
                Assert.True(llid.ServiceSelectByNodeNumber(5));
                Assert.True(llid.IsNodeSelected(5));
                Assert.False(llid.IsNodeSelected(9));
                Assert.True(llid.UnserviceSelectByNodeNumber(5));
                Assert.False(llid.IsNodeSelected(5));

                Assert.True(llid.ServiceSelectAll());
                Assert.True(llid.IsNodeSelected(5) && llid.IsNodeSelected(9));
                Assert.True(llid.UnserviceSelectAll());
                Assert.False(llid.IsNodeSelected(9));
                Assert.True(llid.ServiceSelectAllWithNodeNumber());
                Assert.True(llid.IsNodeSelected(9));

                Assert.True(llid.ServiceSelectAllWithoutNodeNumber());
                Assert.True(llid.SetNodeNumber());
                Assert.True(llid.TalkOnlyToDRN(101));
                Assert.True(llid.ClearSelectedLLIDs(new System.Collections.ArrayList { 9 }));
                Assert.True(llid.ClearSelectedLLIDs());
                Assert.Throws<TLLIDBindingInterfaceException>(() => llid.ServiceSelectByNodeNumber(42));

                Assert.True(llid.UnserviceSelectAll());
                Assert.True(llid.Unbind(5));
                Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
            });
        }

        /// <summary>
        /// An index read gives its value, its bit definitions turn it into On/Off bits and back
        /// into the value to write; the written value is read back. A value not keyed by the
        /// index is refused before anything is sent.
        /// </summary>
        [Fact]
        public void ReadAndWriteIndex_ThroughBitDefs()
        {
            OnLink(llid =>
            {
                Dictionary<string, int> value, written;
                Assert.True(llid.ReadProfilesList());
                Assert.True(llid.ReadIndex(1, out value));
                Assert.Equal(1, value["index1"]);
                Dictionary<string, string> bits = llid.ConvertIntToBits(3, 1, value["index1"]);
                Assert.Equal(new[] { "On", "Off" }, new[] { bits["running"], bits["alarm"] });

                bits["alarm"] = "On";
                Assert.True(llid.WriteIndex(1, new Dictionary<string, int> { { "index1", llid.ConvertBitsToInt(3, 1, bits) } }, out written));
                Assert.Equal(3, written["index1"]);
                Assert.True(llid.ReadIndex(1, out value));
                Assert.Equal(3, value["index1"]);
                Assert.Throws<TLLIDBindingInterfaceException>(() => llid.WriteIndex(2, value, out written));

                Assert.True(llid.WriteIndex(1, new Dictionary<string, int> { { "index1", 1 } }, out written));
            });
        }

        /// <summary>
        /// A firmware upgrade runs the controller's job to its end: the bound device at its node
        /// answers success; another node makes the controller report a wrong DRN, which is thrown.
        /// </summary>
        [Fact]
        public void UpgradeLLIDFirmware_ReadsTheJobOutcome()
        {
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            DoWorkEventArgs args = new DoWorkEventArgs(null);
            OnLink(llid =>
            {
                Assert.True(llid.Bind(101, 5));
                TLLIDBindingInterfaceException refused = Assert.Throws<TLLIDBindingInterfaceException>(() => llid.UpgradeLLIDFirmware(worker, args, 101, 6));
                Assert.Equal("Upgrade not succeeded : WrongDRN", refused.Message);
                Assert.Equal(TLLIDBindingInterface.UpgradeLLIDFirmwareStatus.v12_UpgradeSucceed, llid.UpgradeLLIDFirmware(worker, args, 101, 5));
                Assert.True(llid.Unbind(5));
                Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
            });
        }
    }
}
