/*
 * Drives two plug-in screens, a controller settings screen and a BAS control selection screen,
 * against stub controllers that serve XML state. xUnit builds the class once per test, so each
 * test gets a fresh Uc400 stub from the constructor, which Dispose stops. OnScreen runs a test's
 * body on a UI thread: it connects a new host to a stub, creates the plug-in's screen on a shown
 * form, and waits until the screen has loaded. Meanwhile a timer closes every modal box and
 * records its text. Each test acts through DoAction or control events, then often checks what the
 * stub holds after the screen is gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ControllerStub;
using Melremex.TTU.Data;
using OPSupport;
using PluginInterface;
using Plugin_New_Plugin;
using Plugin_Settings_Base_Module_Config;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// The plug-ins 009 (controller settings) and 015 (BAS control selection): each screen shown on a
    /// form, for a host connected to its own UC400 stand-in.
    /// </summary>
    [Collection("TMetadata")]
    public class PluginsTests : IClassFixture<DeviceManagerFixture>, IDisposable
    {
        /// <summary>
        /// Provides the shared device manager and the Uc600 stub used directly by one test.
        /// </summary>
        private readonly DeviceManagerFixture m_Fixture;
        private readonly StubController m_Stub;

        public PluginsTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
            // Loaded from the stubs folder beside the test binaries, on a free port so stubs do
            // not clash.
            m_Stub = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc400.xml"), StubControllerFixture.FreePort());
            m_Stub.Start();
        }

        public void Dispose()
        {
            m_Stub.Stop();
        }

        /// <summary>
        /// The host connected to the stand-in, the plug-in's screen on a shown form, loaded; modal
        /// boxes are answered (closed) and their texts kept in boxes.
        /// </summary>
        private void OnScreen(StubController a_Stub, Func<IPluginHost, IPlugin> a_Plugin, Func<Control, bool> a_Loaded, Action<IPlugin, Control, List<string>> a_Body)
        {
            UiThread.Run(() =>
            {
                var host = new PluginHost();
                IHostConfiguration config = host;
                config.NewActiveDevice();
                // The fixture's manager creates the device for the stub's address; the connection
                // then uses the same address.
                config.SetDevice(m_Fixture.Manager.Create(new ConnectionInfo("stand-in", ConnectionType.IP, a_Stub.Address)));
                host.PrepareConnection(ConnectionType.Direct, "stand-in", a_Stub.Address);
                IPlugin plugin = a_Plugin(host);
                // Created on this UI thread, which then owns the screen's handles.
                Control screen = plugin.CreateMainControl();
                var boxes = new List<string>();
                // Every 50 ms it closes each modal form except the progress window, so message
                // boxes cannot block the body; the list is copied first because closing a form
                // changes OpenForms.
                var answer = new System.Windows.Forms.Timer { Interval = 50 };
                answer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is Functions.Utilities.Utilities_ProgressWindow)).ToList())
                    {
                        // A custom message box yields its message text and any other form its
                        // caption, so tests can count and compare them.
                        boxes.Add(box is SkinControls.TCustomMessagebox ? ((SkinControls.TCustomMessagebox)box).MessageText : box.Text);
                        box.Close();
                    }
                };
                answer.Start();
                // Sized to hold the screen, and disposed when the body ends.
                using (var form = new Form { Width = 1200, Height = 950 })
                {
                    form.Controls.Add(screen);
                    form.Show();
                    // Mono's WindowsFormsSynchronizationContext posts to one control made on the first UI
                    // thread of the process: the screen's background workers report to this thread instead.
                    typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, form);
                    // Pumps messages until the screen reports loaded, then runs the body on this
                    // same thread.
                    Until(() => a_Loaded(screen));
                    a_Body(plugin, screen, boxes);
                    form.Close();
                }
                answer.Stop();
            }, TimeSpan.FromSeconds(120), "the screen's thread");
        }

        private static void Until(Func<bool> a_Done)
        {
            // Gives up after 30 s without throwing; the body's assertions then fail instead.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!a_Done() && DateTime.Now < end)
            {
                // DoEvents lets posted callbacks and both timers run while this thread waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // One more pump so that work queued when the condition became true is handled.
            Application.DoEvents();
        }

        private static T Find<T>(Control a_Screen, string a_Name) where T : Control
        {
            // Searches nested controls; Single needs exactly one match, and the cast throws if the
            // control has another type.
            return (T)a_Screen.Controls.Find(a_Name, true).Single();
        }

        private void OnSettings(Action<IPlugin, Control, List<string>> a_Body)
        {
            OnSettings(m_Stub, a_Body);
        }

        private void OnSettings(StubController a_Stub, Action<IPlugin, Control, List<string>> a_Body)
        {
            // The settings screen counts as loaded once the unit name box is enabled and filled.
            OnScreen(a_Stub, h => new PluginUC400BaseModuleConfig(h), s => Find<TextBox>(s, "txtUnitName").Enabled && Find<TextBox>(s, "txtUnitName").Text.Length > 0, a_Body);
        }

        /// <summary>The settings screen on a UC600 stand-in of the test's own.</summary>
        private void OnUc600Settings(Action<StubController, IPlugin, Control, List<string>> a_Body)
        {
            // A second stub owned by the test, stopped in finally even if the body fails.
            var uc600 = new StubController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "uc600.xml"), StubControllerFixture.FreePort());
            uc600.Start();
            try
            {
                OnSettings(uc600, (plugin, screen, boxes) => a_Body(uc600, plugin, screen, boxes));
            }
            finally
            {
                uc600.Stop();
            }
        }

        [Fact]
        public void PluginCollectionTakesBothPlugins()
        {
            var plugins = new PluginCollection(new PluginHost());
            // LoadIfValid is private, so reflection hands it each type directly instead of
            // scanning a folder.
            MethodInfo loadIfValid = typeof(PluginCollection).GetMethod("LoadIfValid", BindingFlags.NonPublic | BindingFlags.Instance);
            loadIfValid.Invoke(plugins, new object[] { typeof(PluginUC400BaseModuleConfig) });
            loadIfValid.Invoke(plugins, new object[] { typeof(PluginBaseNewPlugin) });

            // Both types are accepted and keep the order they were given in.
            Assert.Equal(new[] { "Settings Base Module Config", "New Plugin" }, plugins.Select(p => p.Name));
        }

        [Fact]
        public void SettingsScreenLoadsNameDeviceIdBaudRateTimeAndUnits()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                Assert.Equal("UC400-Stub", Find<TextBox>(screen, "txtUnitName").Text);
                Assert.Equal("12", Find<TextBox>(screen, "deviceIDValue").Text);
                Assert.Equal("38400", Find<ComboBox>(screen, "baudRateValue").Text);
                Assert.Equal(new DateTime(2024, 1, 15), Find<DateTimePicker>(screen, "dtServerDate").Value.Date);
                // The stub's unit system shows as IP, and the two default unit boxes hold the
                // listed unit contracts.
                Assert.True(Find<RadioButton>(screen, "IPRadioButton").Checked);
                Assert.Equal(new[] { "melremex:Unit/degF_v1/", "melremex:Unit/percent_v1/" },
                    Find<GroupBox>(screen, "defaultUnitsGroupBox").Controls.OfType<ComboBox>().Select(c => ((IUnit)c.SelectedValue).UnitContract));
                // Nothing has been edited yet, so Save is disabled.
                Assert.False(Find<Button>(screen, "saveButton").Enabled);
            });
        }

        [Fact]
        public void RenamingTheControllerSavesTheNewName()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                Find<TextBox>(screen, "txtUnitName").Text = "AHU-2";
                // An edit enables Save, and a successful save disables it again.
                Assert.True(Find<Button>(screen, "saveButton").Enabled);

                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
                Assert.False(Find<Button>(screen, "saveButton").Enabled);
            });
            // Read after the screen has closed: the stub holds the new name.
            Assert.Equal("AHU-2", m_Stub.GetValue("/evox/config/bacnet_global/name/"));
        }

        /// <summary>
        /// 33 two-byte characters are 66 bytes; a leading space is put back to the stored name when
        /// the box is left; a point's name is one the controller's registry owns already.
        /// </summary>
        [Fact]
        public void ANameOver64BytesALeadingSpaceOrAnOwnedNameIsRefused()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                TextBox name = Find<TextBox>(screen, "txtUnitName");
                name.Text = new string('\u00e9', 33);
                // 33 two-byte characters exceed 64 bytes, so the save is refused.
                Assert.False(plugin.DoAction(screen, ActionTypes.SAVE, null));

                name.Text = " AHU-2";
                // Validating is raised by reflection, as leaving the box would raise it.
                name.GetType().GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { new System.ComponentModel.CancelEventArgs() });
                Assert.Equal("UC400-Stub", name.Text);

                name.Text = "Space Setpoint";
                Assert.False(plugin.DoAction(screen, ActionTypes.SAVE, null));
                // Three modal boxes were closed during the body.
                Assert.Equal(3, boxes.Count);
            });
            // None of the refused names reached the stub.
            Assert.Equal("UC400-Stub", m_Stub.GetValue("/evox/config/bacnet_global/name/"));
        }

        /// <summary>
        /// On a controller that holds no points yet, the new units go straight into its
        /// dimensionality objects.
        /// </summary>
        [Fact]
        public void ChangingTheDeviceIdAndTheUnitSystemSaves()
        {
            // SyncRoot is locked because the stub serves requests on other threads while its XML
            // is edited.
            lock (m_Stub.SyncRoot)
            {
                // Empties every list under /evox/point/, so the controller holds no points.
                foreach (var instances in m_Stub.Find("/evox/point/").Descendants("list"))
                    instances.RemoveNodes();
            }
            OnSettings((plugin, screen, boxes) =>
            {
                Find<TextBox>(screen, "deviceIDValue").Text = "4100";
                // Choosing SI is expected to store the Celsius unit for temperature.
                Find<RadioButton>(screen, "SIRadioButton").PerformClick();

                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
            });
            Assert.Equal("4100", m_Stub.GetValue("/evox/config/bacnet_global/deviceId/"));
            Assert.Equal("melremex:Unit/degC_v1", m_Stub.GetValue("/evox/config/dimensionality/temperature/unit/"));
        }

        /// <summary>
        /// On a UC600 that holds analog points, the new units go through the points: their active
        /// priorities are read back to re-send any overridden slot.
        /// </summary>
        [Fact]
        public void AUnitSystemChangeOnAControllerWithPointsSavesThePoints()
        {
            // Runs without a screen: the device is cast to IUCDevice and its save is called
            // directly with a fresh BackgroundWorker.
            var device = (IUCDevice)m_Fixture.Connect(m_Fixture.Uc600);
            // One dimension, temperature, mapped to the Fahrenheit unit.
            var units = new Dictionary<OPSupport.Dimensionality, IUnit> { { OPSupport.Dimensionality.Temperature, new TUnit("melremex:Unit/degF_v1/") } };

            Assert.True(device.SavePointWithNewUnits(new System.ComponentModel.BackgroundWorker(), null, units));
        }

        /// <summary>
        /// The box is left as a user leaves it (Leave, then Validating): the screen's own range check
        /// refuses the id with its warning and puts back the current one.
        /// </summary>
        [Fact]
        public void ADeviceIdOutOfRangeIsRefusedWithTheWarning()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                TextBox deviceId = Find<TextBox>(screen, "deviceIDValue");
                // An id outside the screen's allowed range.
                deviceId.Text = "5000000";
                // Leave and then Validating are raised by reflection, in the order a user leaving
                // the box raises them.
                deviceId.GetType().GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(deviceId, new object[] { EventArgs.Empty });
                deviceId.GetType().GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(deviceId, new object[] { new System.ComponentModel.CancelEventArgs() });
                // The warning may appear after these calls return, so the body waits for the
                // answering timer to record it.
                Until(() => boxes.Count > 0);

                // Exactly one box was shown, with the screen's range warning text.
                Assert.Equal(new[] { "s100051" }, boxes);
                // The box shows the loaded id again.
                Assert.Equal("12", deviceId.Text);
                plugin.DoAction(screen, ActionTypes.SAVE, null);
            });
            // The save after the refusal still writes 12.
            Assert.Equal("12", m_Stub.GetValue("/evox/config/bacnet_global/deviceId/"));
        }

        /// <summary>
        /// On a UC400 that holds points, the new units go through its points, whose hardware
        /// references are read from every point list first.
        /// </summary>
        [Fact]
        public void AUnitSystemChangeOnAUC400WithPointsSaves()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                // The stub keeps its points here, unlike the test that empties them first.
                Find<RadioButton>(screen, "SIRadioButton").PerformClick();

                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
            });
            Assert.Equal("melremex:Unit/degC_v1", m_Stub.GetValue("/evox/config/dimensionality/temperature/unit/"));
        }

        /// <summary>
        /// The screen shows the UC600's own clock (read from the device, in the device's zone),
        /// and a rename writes that clock back unchanged.
        /// </summary>
        [Fact]
        public void RenamingAUC600KeepsItsClock()
        {
            OnUc600Settings((stub, plugin, screen, boxes) =>
            {
                // The date shown is the Uc600 stub's clock.
                Assert.Equal(new DateTime(2024, 1, 15), Find<DateTimePicker>(screen, "dtServerDate").Value.Date);
                Find<TextBox>(screen, "txtUnitName").Text = "AHU-2";

                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
                Assert.Equal("AHU-2", stub.GetValue("/evox/config/bacnet_global/name/"));
                // DateTimeOffset equality compares instants, so the written clock matches even if
                // it is written with another offset.
                Assert.Equal(DateTimeOffset.Parse("2024-01-15T10:00:00-05:00"), DateTimeOffset.Parse(stub.GetValue("/evox/config/time/1/currentTime/")));
            });
        }

        /// <summary>
        /// The zone list holds the controller's zones, each under its offset; the chosen zone is
        /// written with its offset and shown again after the screen reloads, and a later edit
        /// still saves.
        /// </summary>
        [Fact]
        public void AChosenUC600TimeZoneIsWrittenAndShownAfterTheReload()
        {
            OnUc600Settings((stub, plugin, screen, boxes) =>
            {
                ComboBox zones = Find<ComboBox>(screen, "cb_timeZone");
                // The Uc600 stub's zone list gives 75 entries.
                Assert.Equal(75, zones.Items.Count);
                // The value pairs a zone name with its offset, which the save writes as separate
                // values.
                zones.SelectedValue = "PARIS,60";

                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
                Assert.Equal("PARIS", stub.GetValue("/evox/config/time/1/timeZone/"));
                Assert.Equal("60", stub.GetValue("/evox/config/time/1/tzOffset/"));
                // After the reload the list shows the chosen zone's text again.
                Assert.Equal("s100514", zones.Text);
                // No modal box appeared during the save.
                Assert.Empty(boxes);

                Find<TextBox>(screen, "txtUnitName").Text = "AHU-3";
                // A second save after the reload still succeeds.
                Assert.True(plugin.DoAction(screen, ActionTypes.SAVE, null));
                Assert.Equal("AHU-3", stub.GetValue("/evox/config/bacnet_global/name/"));
            });
        }

        [Fact]
        public void CancelPutsBackWhatWasLoaded()
        {
            OnSettings((plugin, screen, boxes) =>
            {
                Find<TextBox>(screen, "txtUnitName").Text = "AHU-2";
                Find<TextBox>(screen, "deviceIDValue").Text = "4100";

                // Cancel is clicked directly, without DoAction.
                Find<Button>(screen, "cancelButton").PerformClick();
                Assert.Equal("UC400-Stub", Find<TextBox>(screen, "txtUnitName").Text);
                Assert.Equal("12", Find<TextBox>(screen, "deviceIDValue").Text);
                Assert.False(Find<Button>(screen, "saveButton").Enabled);
            });
            // The stub still holds the original name.
            Assert.Equal("UC400-Stub", m_Stub.GetValue("/evox/config/bacnet_global/name/"));
        }

        /// <summary>
        /// The controller's equipment role: the master point, one setpoint and one sensor of
        /// keyList.xml (its outdoor air sensor is not in the role).
        /// </summary>
        private const string Roles = "<roles><role equipmentType=\"BAS\">" +
            "<roleitem keyword=\"LocalorRemoteControlCommand\" uri=\"/evox/point/bv/1/\"/>" +
            "<roleitem keyword=\"SpaceTemperatureSetpointBAS\" uri=\"/evox/point/av/1/\"/>" +
            "<roleitem keyword=\"SpaceTemperatureBAS\" uri=\"/evox/point/ai/1/\"/>" +
            "</role></roles>";

        private void OnBasControl(Action<IPlugin, Control, List<string>> a_Body)
        {
            // Placed in the stub's files before the screen loads, so the screen reads these roles.
            m_Stub.Files["equipment.role"] = Encoding.UTF8.GetBytes(Roles);
            // The BAS screen counts as loaded once the unit name label is filled.
            OnScreen(m_Stub, h => new PluginBaseNewPlugin(h), s => Find<Label>(s, "lblUnitName").Text.Length > 0, a_Body);
        }

        /// <summary>A group's BAS-control boxes: role key and whether it is checked.</summary>
        private static Dictionary<string, bool> Boxes(Control a_Screen, string a_Group)
        {
            // Keyed by each box's Tag, its role key; ToDictionary throws on a duplicate key, and
            // Single needs exactly one group with that caption.
            return UiThread.All(a_Screen).OfType<GroupBox>().Single(g => g.Text == a_Group).Controls.OfType<CheckBox>().ToDictionary(c => (string)c.Tag, c => c.Checked);
        }

        private static CheckBox Box(Control a_Screen, string a_Key)
        {
            return UiThread.All(a_Screen).OfType<CheckBox>().Single(c => (string)c.Tag == a_Key);
        }

        [Fact]
        public void BasControlListsTheKeyListPointsTheRoleKnows()
        {
            OnBasControl((plugin, screen, boxes) =>
            {
                // Each group lists only the role's point of its own kind, and the box is checked.
                Assert.Equal(new Dictionary<string, bool> { { "SpaceTemperatureSetpointBAS", true } }, Boxes(screen, "Setpoints"));
                Assert.Equal(new Dictionary<string, bool> { { "SpaceTemperatureBAS", true } }, Boxes(screen, "Sensors"));
                Assert.True(Box(screen, "LocalorRemoteControlCommand").Checked);
                // A label shows the setpoint's name.
                Assert.Contains(UiThread.All(screen).OfType<Label>(), l => l.Text == "Space Setpoint");
            });
        }

        [Fact]
        public void BasControlSaveWritesTheMasterRelinquishDefaultAndTheChangedOutOfService()
        {
            OnBasControl((plugin, screen, boxes) =>
            {
                Box(screen, "SpaceTemperatureBAS").Checked = false;
                Box(screen, "LocalorRemoteControlCommand").Checked = false;
                // With the master box unchecked, the setpoint box is disabled.
                Assert.False(Box(screen, "SpaceTemperatureSetpointBAS").Enabled);

                Assert.True(plugin.DoAction(screen, ActionTypes.Save, null));
            });
            // The master point's relinquish default becomes false and the unchecked sensor goes
            // out of service, while the setpoint stays in service.
            Assert.Equal("false", m_Stub.GetValue("/evox/point/bv/1/relinquishDefault/"));
            Assert.Equal("true", m_Stub.GetValue("/evox/point/ai/1/outOfService/"));
            Assert.Equal("false", m_Stub.GetValue("/evox/point/av/1/outOfService/"));
        }

        [Fact]
        public void BasControlSelectAllAndUnselectAll()
        {
            OnBasControl((plugin, screen, boxes) =>
            {
                GroupBox sensors = UiThread.All(screen).OfType<GroupBox>().Single(g => g.Text == "Sensors");
                // Unselect All unchecks the group's boxes and counts as a change, enabling Save.
                sensors.Controls.OfType<Button>().Single(b => b.Text == "Unselect All").PerformClick();
                Assert.False(Box(screen, "SpaceTemperatureBAS").Checked);
                Assert.True(Find<Button>(screen, "saveButton").Enabled);

                // Select All brings back the loaded state, so Save is disabled again.
                sensors.Controls.OfType<Button>().Single(b => b.Text == "Select All").PerformClick();
                Assert.True(Box(screen, "SpaceTemperatureBAS").Checked);
                Assert.False(Find<Button>(screen, "saveButton").Enabled);
            });
        }
    }
}
