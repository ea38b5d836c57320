using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ControllerStub;
using Melremex.TracerTU;
using Functions.Utilities;
using Melremex.TracerTU.Support;
using OPSupport;
using PluginInterface;
using Xunit;

namespace TTU.Tests
{
    [Collection("TMetadata")]
    public class HostTests
    {
        private readonly StubController stub;

        public HostTests(StubControllerFixture a_Fixture)
        {
            stub = a_Fixture.Stub;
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
            string plugin = null;
            ToolStripItem pluginItem = null;
            UiThread.Run(() =>
            {
                using (var form = new Form1())
                {
                    form.Show();
                    // Forms another test left open are not this test's dialogs.
                    Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                    offline = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray();
                    // The address prompt gets the stand-in's address; a refusal message after it is closed.
                    bool answered = false;
                    var answer = new System.Windows.Forms.Timer { Interval = 100 };
                    answer.Tick += delegate
                    {
                        Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !before.Contains(f));
                        if (modal == null)
                            return;
                        if (answered)
                        {
                            modal.Close();
                            return;
                        }
                        answered = true;
                        modal.Controls.OfType<TextBox>().Single().Text = stub.Address;
                        ((Button)modal.AcceptButton).PerformClick();
                    };
                    answer.Start();
                    form.Menu_Click(Find(form.MainMenuStrip.Items, "mnuConnectMain"), EventArgs.Empty);
                    answer.Stop();
                    online = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray();
                    plugin = ((ControllerPluginsInfo)Services.PluginManager.ControllerPluginsArray[0]).pluginName;
                    pluginItem = Find(form.MainMenuStrip.Items, plugin);
                    form.Close();
                }
            }, TimeSpan.FromSeconds(60), "the host");
            Assert.DoesNotContain("mnuView", offline);
            Assert.Contains("mnuView", online);
            Assert.Contains("mnuUtilities", online);
            Assert.NotNull(pluginItem);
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
                    for (DateTime end = DateTime.Now.AddSeconds(30); !Controls(form).Any(c => c.Name == "devicePanel" && c.Visible) && DateTime.Now < end; Thread.Sleep(20))
                        Application.DoEvents();
                    units = Controls(form).OfType<ComboBox>().Count(c => c.Tag is TDimension);
                    PluginHead.Plugins.Device.ConnectionInfo.FileName = file;
                    Controls(form).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    form.Close();
                    answer.Stop();
                }
            }, TimeSpan.FromSeconds(60), "the offline settings");
            Assert.Equal(4, units);
            Assert.Contains("melremex:Dimensionality/temperature_v1/", File.ReadAllText(file));
        }

        private static IEnumerable<Control> Controls(Control a_Parent)
        {
            return a_Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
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
