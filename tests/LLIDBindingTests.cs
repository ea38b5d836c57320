using System;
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

        /// <summary>
        /// The required LLIDs are read into LLIDDeviceLists; binding one under a node number makes
        /// the controller list it as discovered and the dataset hold it so; unbinding takes it off
        /// the controller again and the dataset keeps it as missing.
        /// </summary>
        [Fact]
        public void RequiredDevices_BindAndUnbind_FollowTheController()
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                Task job = Task.Run(() =>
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
                Assert.True(job.Wait(TimeSpan.FromSeconds(60)));
            }
        }

        /// <summary>
        /// The profiles object gives the index types (a multiplier other than 1 makes a real, v5 a
        /// bool) and each profile with its variables and their bit definitions.
        /// </summary>
        [Fact]
        public void ReadProfilesList_FillsIndexTypesAndProfiles()
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                Task job = Task.Run(() =>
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
                Assert.True(job.Wait(TimeSpan.FromSeconds(60)));
            }
        }

        /// <summary>
        /// Discover runs the controller's job until its progress is 100, then reads the lists: the
        /// unbound required device comes back missing, the unnamed device on the link extra. A
        /// missing worker is refused before anything is sent.
        /// </summary>
        [Fact]
        public void Discover_ReadsMissingAndExtraDevices()
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                DoWorkEventArgs args = new DoWorkEventArgs(null);
                Task job = Task.Run(() =>
                {
                    Assert.Throws<ArgumentNullException>(() => llid.Discover(null, args));
                    Assert.True(llid.Discover(new BackgroundWorker { WorkerReportsProgress = true }, args));
                    DataTable found = llid.DeviceListDataSet.Tables["DiscoveredDevHeader"];
                    DataRow missing = found.Select("DRN = 101").Single();
                    Assert.Equal(new object[] { 3, "v0_NotDiscovered" }, new[] { missing["DeviceListsType"], missing["BindingStatus"] });
                    DataRow extra = found.Select("DRN = 202").Single();
                    Assert.Equal(new object[] { 4, 9, "Extra Device (Unspecified)" }, new[] { extra["DeviceListsType"], extra["NodeNumber"], extra["DisplayName"] });
                });
                Assert.True(job.Wait(TimeSpan.FromSeconds(60)));
            }
        }

        /// <summary>Resequencing numbers the bound devices' nodes from 1 and reads them back so.</summary>
        [Fact]
        public void ResequenceNodes_RenumbersTheBoundDevices()
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                Task job = Task.Run(() =>
                {
                    Assert.True(llid.Bind(101, 9));
                    Assert.True(llid.ResequenceNodes(new BackgroundWorker { WorkerReportsProgress = true }, new DoWorkEventArgs(null)));
                    Assert.Equal(1, llid.DeviceListDataSet.Tables["DiscoveredDevHeader"].Select("DRN = 101 AND DeviceListsType = 2").Single()["NodeNumber"]);
                    Assert.True(llid.Unbind(1));
                    Assert.Empty(m_Fixture.Stub.Find(DISCOVERED).Elements());
                });
                Assert.True(job.Wait(TimeSpan.FromSeconds(60)));
            }
        }

        /// <summary>
        /// Rebind answers the bound device of a DRN and keeps one row of it; reassign moves it to
        /// another node number and the lists are read again.
        /// </summary>
        [Fact]
        public void RebindAndReassign_FollowTheController()
        {
            using (TLLIDBindingInterface llid = new TLLIDBindingInterface { ServerInstanceURI = m_Fixture.Server })
            {
                Task job = Task.Run(() =>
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
                Assert.True(job.Wait(TimeSpan.FromSeconds(60)));
            }
        }
    }
}
