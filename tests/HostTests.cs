using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ControllerStub;
using Melremex.TracerTU;
using Melremex.TracerTU.Support;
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
