/*
 * Creates devices from the fixture's Sc and Wtu endpoints and checks what they report: member
 * lists with their URIs, owner references, the credentials sent after Refresh, firmware versions
 * and the WTU connect check. Sc tests go through ConnectSc. One test rewrites the Sc product
 * version and restores it in a finally block, so later tests see the original. Both connect-check
 * tests use WTUConnectCheckStatus.UniqueInstance, and each one sets its address and interval,
 * starts the check and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Melremex.TTU.Data;
using OPSupport;
using Xunit;
using IDevice = Melremex.TTU.Data.IDevice;

namespace TTU.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so these tests never overlap
    /// other TMetadata classes while they change the Sc product version or drive the connect-check
    /// instance. IClassFixture gives every test here one fixture object.
    /// </summary>
    [Collection("TMetadata")]
    public class ScWtuTests : IClassFixture<DeviceManagerFixture>
    {
        private readonly DeviceManagerFixture m_Fixture;

        public ScWtuTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        /// <summary>
        /// Assert.IsAssignableFrom fails the test when the created device is not an ISCDevice, and
        /// otherwise returns it already cast.
        /// </summary>
        private ISCDevice ConnectSc()
        {
            return Assert.IsAssignableFrom<ISCDevice>(m_Fixture.Create(m_Fixture.Sc));
        }

        [Fact]
        public void ScAreasListTheirMembers()
        {
            ISCDevice sc = ConnectSc();
            Assert.Equal(DeviceType.SC, sc.DeviceType);
            Assert.Equal(SCVersion.v3, sc.SCVersion);

            List<ISystemInfo> areas = sc.AreaInfoList.ToList();
            Assert.Equal(new[] { "North Wing", "South Wing" }, areas.Select(a => a.Name));
            Assert.Equal("/evox/area/area/1/", areas[0].Uri);
            Assert.True(areas[0].HasMembers);
            Assert.False(areas[1].HasMembers);

            ISystemMember member = areas[0].Members.Single();
            Assert.Equal("VAV 1-01", member.MemberName);
            Assert.Equal("North Wing.VAV 1-01", member.MemberFullName);
            // A v1 area numbers its members in list order.
            Assert.Equal("/area/area/1/memberList/1/", member.MemberUri);
            Assert.Empty(areas[1].Members);
        }

        [Fact]
        public void ScVersion2AreasNumberMembersByTheirIndex()
        {
            // The current version is saved so the finally block can put it back. Every test in the
            // class shares the fixture, and a leftover v2 would break the list-order URIs the
            // other tests expect.
            string version = m_Fixture.Sc.GetValue("/evox/about/productVersion/");
            m_Fixture.Sc.SetValue("/evox/about/productVersion/", "v2.10.0003 (release)");
            try
            {
                ISCDevice sc = ConnectSc();
                Assert.Equal(SCVersion.v2, sc.SCVersion);
                ISystemMember member = sc.AreaInfoList.First().Members.Single();
                // Under v2 the member URI uses the member's index (4) instead of its list position
                // (1), which the v1 test above expects.
                Assert.Equal("/area/area/1/memberList/4/", member.MemberUri);
            }
            finally
            {
                m_Fixture.Sc.SetValue("/evox/about/productVersion/", version);
            }
        }

        [Fact]
        public void ScVasListsItsTerminalMembers()
        {
            ISCDevice sc = ConnectSc();
            ISystemInfo vas = sc.VasInfoList.Single();
            Assert.Equal("Air System 1", vas.Name);
            Assert.Equal(SystemType.Vas, vas.Type);
            Assert.True(vas.HasMembers);

            ISystemMember member = vas.Members.Single();
            Assert.Equal("VAV 1-01", member.MemberName);
            Assert.Equal("/vas/vas/1/vasVavMemberList/1/", member.MemberUri);
        }

        [Fact]
        public void ScCpcInfoListsItsChillers()
        {
            ISCDevice sc = ConnectSc();
            ISystemInfo cpc = sc.CPCInfoList.Single();
            Assert.Equal("Chiller Plant", cpc.Name);
            Assert.True(cpc.HasMembers);

            ISystemMember chiller = cpc.Members.Single();
            Assert.Equal("Chiller 1", chiller.MemberName);
            Assert.Equal("Chiller Plant.Chiller 1", chiller.MemberFullName);
            Assert.Equal("/cpc/cpc/1/members/1/", chiller.MemberUri);
        }

        [Fact]
        public void ScRegistryGivesTheReferencesOfAnOwner()
        {
            ISCDevice sc = ConnectSc();
            // The owner URI is passed without a trailing slash. An owner with no references gives
            // an empty sequence, not null.
            List<ISoftwareReference> references = sc.GetReferences("/area/area/1").ToList();
            Assert.Equal(new[] { "North Wing Occupancy", "North Wing Schedule" }, references.Select(r => r.ReferenceName));
            Assert.Equal("/point/bv/1/", references[0].ReferenceUri);
            Assert.Empty(sc.GetReferences("/area/area/2"));
        }

        [Fact]
        public void ScRefreshSetsTheNetworkCredentials()
        {
            ISCDevice sc = ConnectSc();
            sc.UserId = "operator";
            sc.Password = "secret";
            sc.Refresh();
            // Operations carry the credentials (single reads go without them).
            sc.GetReferences("/area/area/1").ToList();
            // The expected header follows HTTP Basic authentication: the scheme name, a space,
            // then Base64 of the UTF-8 text of the user id, a colon and the password.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("operator:secret")), m_Fixture.Sc.Authorization);
        }

        [Fact]
        public void WtuIsCreatedWithItsFirmwareVersions()
        {
            IDevice wtu = m_Fixture.Create(m_Fixture.Wtu);
            Assert.Equal(DeviceType.WTU, wtu.DeviceType);
            Assert.Equal("1.20.0034 (release)", wtu.About.ProductVersion.Value);

            // Versions are keyed by part name. The Host entry is the product version written as
            // 1.20.34: the third part loses its zero padding and the release suffix is dropped.
            Dictionary<string, string> versions = wtu.CurrentDeviceFirmwareVersions();
            Assert.Equal("1.20.34", versions["Host"]);
            Assert.Equal("2.05.7", versions["FSP"]);
            Assert.True(wtu.IsValidFileExtension(".MOD"));
            Assert.False(wtu.IsValidFileExtension(".bin"));
        }

        [Fact]
        public void WtuConnectCheckReportsTheLinkUp()
        {
            // Both connect-check tests reuse this instance, so each sets its own address and
            // interval and disposes it at the end.
            WTUConnectCheckStatus check = WTUConnectCheckStatus.UniqueInstance;
            ManualResetEvent changed = new ManualResetEvent(false);
            EventHandler handler = (s, e) => changed.Set();
            check.ServerAddress = m_Fixture.Wtu.Address;
            check.RefreshTimeInSeconds = 1;
            check.ConnectCheckStatus_Changed += handler;
            try
            {
                check.Init();
                check.StartCheck();
                // WaitOne returns false after 20 seconds with no change, which fails the assert
                // instead of hanging the run.
                Assert.True(changed.WaitOne(TimeSpan.FromSeconds(20)));
                Assert.True(check.Connected);
                Assert.False(check.ErrorReading);
            }
            finally
            {
                // The handler is removed before Dispose, so the reused instance keeps no reference
                // to this test's event.
                check.ConnectCheckStatus_Changed -= handler;
                check.Dispose();
            }
            Assert.False(check.Connected);
        }

        [Fact]
        public void WtuConnectCheckDoesNotCountAControllerWithoutTheWtu()
        {
            WTUConnectCheckStatus check = WTUConnectCheckStatus.UniqueInstance;
            // Pointing the checker at the Sc endpoint gives it a controller that answers but has
            // no WTU.
            check.ServerAddress = m_Fixture.Sc.Address;
            check.RefreshTimeInSeconds = 1;
            try
            {
                check.Init();
                check.StartCheck();
                // No change event is hooked here, so the test polls every 100 ms until
                // ErrorReading turns true or 20 seconds pass.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (!check.ErrorReading && DateTime.Now < end)
                {
                    Thread.Sleep(100);
                }
                Assert.True(check.ErrorReading);
                Assert.False(check.Connected);
            }
            finally
            {
                check.Dispose();
            }
        }
    }
}
