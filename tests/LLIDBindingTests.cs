using System;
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
    }
}
