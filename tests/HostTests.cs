using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ControllerStub;
using Melremex.TracerTU;
using Functions.Utilities;
using Melremex.TracerTU.Enums;
using Melremex.TracerTU.Support;
using OPSupport;
using PluginInterface;
using Xunit;

namespace TTU.Tests
{
    [Collection("TMetadata")]
    public class HostTests : IClassFixture<DeviceManagerFixture>
    {
        private const string SettingsPlugin = "Settings Base Module Config";
        private readonly StubController stub;
        private readonly DeviceManagerFixture families;

        public HostTests(StubControllerFixture a_Fixture, DeviceManagerFixture a_Families)
        {
            stub = a_Fixture.Stub;
            families = a_Families;
        }

        /// <summary>
        /// The host from the run folder: its offline menu, then Connect through Menu_Click (the
        /// address prompt answered with the stand-in's address) gives the online menu, which lists
        /// the loaded plug-ins.
        /// </summary>
        [Fact]
        public void ConnectToTheStandInGivesTheOnlineMenuWithThePlugins()
        {
            string[] offline = null, online = null;
            ToolStripItem pluginItem = null;
            WithHost(form =>
            {
                offline = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray();
                Connect(form, stub.Address);
                online = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray();
                string plugin = ((ControllerPluginsInfo)Services.PluginManager.ControllerPluginsArray[0]).pluginName;
                pluginItem = Find(form.MainMenuStrip.Items, plugin);
            });
            Assert.DoesNotContain("mnuView", offline);
            Assert.Contains("mnuView", online);
            Assert.Contains("mnuUtilities", online);
            Assert.NotNull(pluginItem);
        }

        /// <summary>
        /// The host from the run folder, shown on a test's own UI thread; while the body runs, a box
        /// that opens is closed, and the address prompt of Connect is answered first.
        /// </summary>
        private static void WithHost(Action<Form1> a_Body)
        {
            UiThread.Run(() =>
            {
                using (var form = new Form1())
                {
                    form.Show();
                    Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                    var closer = new System.Windows.Forms.Timer { Interval = 100 };
                    closer.Tick += delegate
                    {
                        Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !before.Contains(f));
                        if (modal != null && modal.GetType() == typeof(Form) && s_Address != null)
                        {
                            modal.Controls.OfType<TextBox>().Single().Text = s_Address;
                            s_Address = null;
                            ((Button)modal.AcceptButton).PerformClick();
                        }
                        else if (modal != null)
                            modal.Close();
                    };
                    closer.Start();
                    try { a_Body(form); }
                    finally { form.Close(); closer.Stop(); }
                }
            }, TimeSpan.FromSeconds(60), "the host");
        }

        private static string s_Address;

        /// <summary>File > Connect, the prompt answered with the address.</summary>
        private static void Connect(Form1 a_Form, string a_Address)
        {
            s_Address = a_Address;
            a_Form.Menu_Click(Find(a_Form.MainMenuStrip.Items, "mnuConnectMain"), EventArgs.Empty);
        }

        private static bool Offers(Form1 a_Form, string a_Plugin)
        {
            return Services.PluginManager.ControllerPluginsArray.Cast<ControllerPluginsInfo>().Any(p => p.pluginName == a_Plugin)
                && Find(a_Form.MainMenuStrip.Items, a_Plugin) != null;
        }

        /// <summary>
        /// A refused address leaves the host on the controller it was connected to: the address
        /// the plug-ins talk through, and the device's connection still the host's own.
        /// </summary>
        [Fact]
        public void ARefusedConnectKeepsTheControllerConnectedBefore()
        {
            string address = null, deviceAddress = null;
            bool sameConnection = false;
            WithHost(form =>
            {
                Connect(form, stub.Address);
                Connect(form, "127.0.0.1:" + StubControllerFixture.FreePort());
                address = PluginHead.Plugins.FacilityInfo.connectAddress;
                deviceAddress = PluginHead.Plugins.Device.ConnectionInfo.Address;
                sameConnection = PluginHead.Plugins.Connection.DeviceURI == PluginHead.Plugins.Device.ConnectionInfo.DeviceURI;
            });
            Assert.Equal(stub.Address, address);
            Assert.Equal(stub.Address, deviceAddress);
            Assert.True(sameConnection);
        }

        /// <summary>A UC800 simplex chiller: its build part number makes the chiller's plug-ins offered.</summary>
        [Fact]
        public void AUc800GetsItsBuildPartNumberAndThePluginsOfItsChillerKind()
        {
            string partNumber = null;
            bool offered = false;
            WithHost(form =>
            {
                Connect(form, families.Uc800.Address);
                partNumber = PluginHead.Plugins.ActiveDevice.buildPartNumber;
                offered = Offers(form, SettingsPlugin);
            });
            Assert.Equal("6200-0456", partNumber);
            Assert.True(offered);
        }

        /// <summary>
        /// The UC settings plug-in is offered to a UC600, and not to an SC (a site's controller) nor
        /// to a WTU, whose devices it cannot take.
        /// </summary>
        [Fact]
        public void AnScAndAWtuAreOfferedNoUcSettings()
        {
            bool uc600 = false, sc = true, wtu = true;
            WithHost(form =>
            {
                Connect(form, stub.Address);
                uc600 = Offers(form, SettingsPlugin);
                Connect(form, families.Sc.Address);
                sc = Offers(form, SettingsPlugin);
                Connect(form, families.Wtu.Address);
                wtu = Offers(form, SettingsPlugin);
            });
            Assert.True(uc600);
            Assert.False(sc);
            Assert.False(wtu);
        }

        /// <summary>
        /// Discovery on the connected controller: the devices found go under the controller's node,
        /// and the clearing its dialog does before a new scan empties that node.
        /// </summary>
        [Fact]
        public void DiscoveredDevicesGoUnderTheConnectedDevicesNode()
        {
            string[] found = null;
            int afterClear = -1;
            WithHost(form =>
            {
                Connect(form, stub.Address);
                Melremex.TTU.Data.IDiscovery discovery = PluginHead.Plugins.Device.Discovery;
                discovery.Start(20, 30, null, null);
                TreeNode node = form.Controls.OfType<TreeView>().Single().Nodes[stub.Address];
                found = node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                discovery.DoClearTree();
                afterClear = node.Nodes.Count;
            });
            Assert.Equal(new[] { "VAV-27" }, found);
            Assert.Equal(0, afterClear);
        }

        /// <summary>
        /// What the settings screen raises after a save: the node and the title line take the name
        /// the device holds now, and the plug-in lists and the menu are built again.
        /// </summary>
        [Fact]
        public void AfterASaveTheNodeTakesTheDevicesNameAndTheMenuIsBuiltAgain()
        {
            string node = null;
            bool offered = false;
            try
            {
                WithHost(form =>
                {
                    Connect(form, stub.Address);
                    IPlugin plugin = PluginHead.LoadedPlugins.Find(SettingsPlugin);
                    stub.SetValue("/evox/config/bacnet_global/name/", "AHU-7");
                    plugin.InvokeMain(InvokeType.refreshParentTreeNodeAtIndex, plugin.Name);
                    node = form.Controls.OfType<TreeView>().Single().Nodes[stub.Address].Text;
                    Services.PluginManager = new PluginManager();
                    form.MainMenuStrip.Items.Clear();
                    plugin.InvokeMain(InvokeType.resetPluginRegions, PluginHead.Plugins.Device);
                    offered = Offers(form, SettingsPlugin);
                });
            }
            finally
            {
                stub.SetValue("/evox/config/bacnet_global/name/", "UC600-Stub");
            }
            Assert.Equal("AHU-7", node);
            Assert.True(offered);
        }

        /// <summary>One click on a top tab shows its plug-in's screen once.</summary>
        [Fact]
        public void OneClickOnATopTabBuildsTheScreenOnce()
        {
            int built = 0;
            WithHost(form =>
            {
                Connect(form, stub.Address);
                form.Controls.OfType<RightButtonBar>().Single().SelectButtonByCategory(Category.Settings);
                Panel work = form.Controls.OfType<Panel>().Single(p => p.GetType() == typeof(Panel));
                work.ControlAdded += delegate { built++; };
                Control tab = UiThread.All(form.Controls.OfType<TopTabButtons>().Single()).OfType<CustomTopButton>().First(b => b.Visible);
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { EventArgs.Empty });
            });
            Assert.Equal(1, built);
        }

        /// <summary>A handler that refuses the first right button leaves none selected.</summary>
        [Fact]
        public void RefusingTheFirstRightButtonLeavesNoneSelected()
        {
            UiThread.Run(() =>
            {
                var bar = new RightButtonBar();
                bar.SetResources();
                bar.SelectedIndexChanging += (s, e) => e.Cancel = true;
                bar.SelectButtonByCategory(Category.Settings);
                Assert.Equal(-1, bar.SelectedIndex);
            }, TimeSpan.FromSeconds(30), "the right button bar");
        }

        /// <summary>
        /// Offline, Utilities > Controller > Settings opens on the offline device the host makes:
        /// its units panel lists the device's dimensions, and Save writes them to the device's
        /// configuration file (named here, where the program would ask for it).
        /// </summary>
        [Fact]
        public void OfflineSettingsShowsTheUnitsAndSavesThem()
        {
            string file = Path.Combine(Path.GetTempPath(), "HostTests-offline.xml");
            File.Delete(file);
            int units = 0;
            UiThread.Run(() =>
            {
                using (var form = new Form1())
                {
                    form.Show();
                    // The screen's worker reports through Mono's one invoke control: made this thread's (as PluginsTests.OnScreen does).
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, form);
                    // The screen's question about its empty name, when the form closes, is answered by closing it.
                    Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                    var answer = new System.Windows.Forms.Timer { Interval = 100 };
                    answer.Tick += delegate
                    {
                        Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !before.Contains(f) && !(f is Utilities_ProgressWindow));
                        if (modal != null)
                            modal.Close();
                    };
                    answer.Start();
                    form.Menu_Click(Find(form.MainMenuStrip.Items, "Settings Base Module Config"), EventArgs.Empty);
                    // The screen reads the device on a worker and shows its panel when that is done.
                    for (DateTime end = DateTime.Now.AddSeconds(30); !UiThread.All(form).Any(c => c.Name == "devicePanel" && c.Visible) && DateTime.Now < end; Thread.Sleep(20))
                        Application.DoEvents();
                    units = UiThread.All(form).OfType<ComboBox>().Count(c => c.Tag is TDimension);
                    PluginHead.Plugins.Device.ConnectionInfo.FileName = file;
                    UiThread.All(form).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    form.Close();
                    answer.Stop();
                }
            }, TimeSpan.FromSeconds(60), "the offline settings");
            Assert.Equal(4, units);
            Assert.Contains("melremex:Dimensionality/temperature_v1/", File.ReadAllText(file));
        }

        /// <summary>The menu item of that name at any depth (Mono's Items.Find does not search drop-downs).</summary>
        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Name == name ? item : item is ToolStripMenuItem ? Find(((ToolStripMenuItem)item).DropDownItems, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
