/*
 * Tests the plug-in layer against the fixture's stub controllers and the shared plug-in services.
 * The sample plug-in classes at the top are declared with attributes and feed the loader, the
 * plug-in manager and the loadability check. Dialog tests go through ShowModal: the dialog blocks
 * its own UI thread while a 200 ms WinForms timer on that thread finds the open forms by name and
 * clicks their buttons. A step counter kept in each test tells the timer which click comes next.
 * Tests that change shared services (PluginHead.HostConfig, Services.PluginManager) put them back
 * in finally blocks so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ControllerStub;
using Melremex.TracerTU;
using Melremex.TracerTU.Enums;
using Melremex.TracerTU.Support;
using OPSupport;
using PluginInterface;
using Xunit;

namespace TTU.Tests
{
    // Plug-ins as a plug-in DLL declares them; PluginCollection takes only public, concrete IPlugin
    // types with an (IPluginHost) constructor.
    [PluginIdentity("Test Status A")]
    [PluginCategorization(Category = Category.Status, SubCategory = "A")]
    [PluginUI(TopTabIndex = 1)]
    public class TestStatusPluginA : PluginBase, IPlugin
    {
        /// <summary>
        /// Each sample passes the host on to PluginBase; the loader accepts a type only if it has
        /// this (IPluginHost) constructor.
        /// </summary>
        public TestStatusPluginA(IPluginHost a_Host) : base(a_Host) { }
        public override Control CreateMainControl() { return null; }
        public override bool DoAction(Control mainControl, ActionTypes actionType, object objInfo) { return false; }
        public override void Dispose() { }
    }

    /// <summary>
    /// Inherits A's behaviour but carries its own attributes; its TopTabIndex of 0.5 sorts it ahead
    /// of A's 1.
    /// </summary>
    [PluginIdentity("Test Status B")]
    [PluginCategorization(Category = Category.Status, SubCategory = "B")]
    [PluginUI(TopTabIndex = 0.5)]
    public class TestStatusPluginB : TestStatusPluginA
    {
        public TestStatusPluginB(IPluginHost a_Host) : base(a_Host) { }
    }

    /// <summary>
    /// The Graphing category keeps it out of the status list that the manager sorts.
    /// </summary>
    [PluginIdentity("Test Graphing")]
    [PluginCategorization(Category = Category.Graphing, SubCategory = "G")]
    public class TestGraphingPlugin : TestStatusPluginA
    {
        public TestGraphingPlugin(IPluginHost a_Host) : base(a_Host) { }
    }

    /// <summary>
    /// Declares a UC800 controller type and the application type "All", which the IsLoadable test
    /// checks against.
    /// </summary>
    [PluginIdentity("Data Log Setup")]
    [PluginHWControllerType("UC800")]
    [PluginCategorization(ApplicationType = "All")]
    public class TestDataLogPlugin : TestStatusPluginA
    {
        public TestDataLogPlugin(IPluginHost a_Host) : base(a_Host) { }
    }

    /// <summary>No (IPluginHost) constructor: not a plug-in.</summary>
    public class TestNoHostPlugin : TestStatusPluginA
    {
        /// <summary>
        /// Has only a parameterless constructor, so the loader's constructor rule leaves it out.
        /// </summary>
        public TestNoHostPlugin() : base(null) { }
    }

    /// <summary>Abstract: not a plug-in.</summary>
    public abstract class TestAbstractPlugin : TestStatusPluginA
    {
        /// <summary>
        /// Has the host constructor but is abstract, so the concreteness rule alone leaves it out.
        /// </summary>
        protected TestAbstractPlugin(IPluginHost a_Host) : base(a_Host) { }
    }

    [Collection("TMetadata")]
    public class PluginInterfaceTests : IClassFixture<DeviceManagerFixture>
    {
        /// <summary>
        /// The shared fixture that provides the Uc400 and Uc600 stub addresses and connected
        /// devices.
        /// </summary>
        private readonly DeviceManagerFixture m_Fixture;

        public PluginInterfaceTests(DeviceManagerFixture a_Fixture)
        {
            m_Fixture = a_Fixture;
        }

        /// <summary>
        /// Runs a modal dialog on its own STA thread; the timer acts on the open forms as a user would.
        /// </summary>
        static DialogResult ShowModal(Func<DialogResult> a_Show, Action<System.Windows.Forms.Timer> a_Tick)
        {
            // Set inside the UI-thread delegate and read after UiThread.Run returns; it stays None
            // if the dialog never returns.
            DialogResult result = DialogResult.None;
            UiThread.Run(() =>
            {
                // Created on the dialog's thread, so its ticks arrive through the message loop
                // that the modal dialog runs; 200 ms gives the form time to appear between ticks.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                // The timer is passed to the callback so the callback can stop it once it has what
                // it needs.
                timer.Tick += delegate { a_Tick(timer); };
                timer.Start();
                // Blocks until the dialog closes, while the timer keeps firing.
                result = a_Show();
                timer.Stop();
            }, TimeSpan.FromSeconds(60), "the dialog");
            return result;
        }

        /// <summary>
        /// Posts to the form's own thread. Mono's WindowsFormsSynchronizationContext posts through
        /// one control made on the first UI thread of the process, which an earlier test may have ended.
        /// </summary>
        class FormContext : SynchronizationContext
        {
            /// <summary>
            /// Every posted callback runs on the thread that owns this form's handle.
            /// </summary>
            private readonly Control m_Form;

            public FormContext(Control a_Form) { m_Form = a_Form; }

            /// <summary>
            /// BeginInvoke queues the callback on the form's thread and returns at once; Send is
            /// not overridden, so the base class runs it on the caller's thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) { m_Form.BeginInvoke(d, state); }
        }

        static Form OpenForm(string a_Name)
        {
            // Null while no open form has the name; callers then return and wait for the next
            // tick.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == a_Name);
        }

        static Control Child(Form a_Form, string a_Name)
        {
            // Searches all nested controls; Single throws unless exactly one control has the name.
            return a_Form.Controls.Find(a_Name, true).Single();
        }

        /// <summary>
        /// Mono's OpenFileDialog: types the file name and presses Open.
        /// </summary>
        static bool AnswerFileDialog(string a_File)
        {
            // The file dialog is found by its type name; false tells the caller that no file
            // dialog is open and the tick may go on.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
            if (dialog == null)
                return false;
            IEnumerable<Control> all = UiThread.All(dialog);
            // The exact-type check skips ComboBox subclasses, so only the plain drop-down box for
            // the file name matches.
            all.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = a_File;
            all.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            // True means this tick was spent on the file dialog, and the caller returns.
            return true;
        }

        [Fact]
        public void LoadAvailablePluginsLoadsThePluginTypesOfThePluginsFolder()
        {
            // A plug-in DLL in the run folder's Plugins directory, beside OPSupport.dll and the others.
            string copy = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "TestPlugins.dll");
            // The test assembly itself serves as the plug-in DLL; overwrite is allowed in case an
            // earlier run left a copy.
            File.Copy(typeof(TestStatusPluginA).Assembly.Location, copy, true);
            // The collection is built around the shared host, and every loaded plug-in must
            // receive that host.
            PluginCollection plugins = new PluginCollection(PluginHead.Plugins);
            try
            {
                plugins.LoadAvailablePlugins();
            }
            finally
            {
                // Deleted in finally so a failed load still leaves the folder as it was.
                File.Delete(copy);
            }

            // Other DLLs in the folder add plug-ins too, so only types from this assembly are
            // compared, sorted by name. The abstract sample and the sample without a host
            // constructor must be absent, and the four attributed samples present.
            string[] mine = plugins.Where(p => p.GetType().Assembly == typeof(TestStatusPluginA).Assembly).Select(p => p.GetType().Name).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "TestDataLogPlugin", "TestGraphingPlugin", "TestStatusPluginA", "TestStatusPluginB" }, mine);
            // Every loaded plug-in, whichever DLL it came from, must hold the host the collection
            // was given.
            Assert.All(plugins, p => Assert.Same(PluginHead.Plugins, p.Host));
        }

        [Fact]
        public void PluginManagerFilesSortsFindsAndRemovesPluginsByName()
        {
            // A shared service instance, so every addition is undone in finally.
            PluginManager manager = Services.PluginManager;
            // A is added before B, so the sort, not the order of insertion, must decide the
            // result.
            foreach (IPlugin plugin in new IPlugin[] { new TestStatusPluginA(PluginHead.Plugins), new TestGraphingPlugin(PluginHead.Plugins), new TestStatusPluginB(PluginHead.Plugins) })
                manager.AddPluginToArray(plugin);
            try
            {
                manager.SortMyList();
                // After sorting, B (top tab index 0.5) comes before A (1.0); the graphing plug-in
                // is not in the status list.
                Assert.Equal(new[] { "Test Status B", "Test Status A" }, manager.StatusPluginsArray.Cast<ControllerPluginsInfo>().Select(i => i.pluginName).ToArray());
                Assert.Equal(Category.Graphing, manager.GetPluginInfo("Test Graphing").pluginCategory);
                // The value comes from A's PluginUI attribute.
                Assert.Equal(1.0, manager.GetPluginInfo("Test Status A").topTabIndex);

                manager.RemoveSpecificPluginFromArray("Test Status B");
                Assert.Null(manager.GetPluginInfo("Test Status B"));
                // With B removed, A is first in the status list.
                Assert.Equal("Test Status A", ((ControllerPluginsInfo)manager.StatusPluginsArray[0]).pluginName);
            }
            finally
            {
                // B is removed again here in case an assertion failed before the removal in the
                // body.
                manager.RemoveSpecificPluginFromArray("Test Status A");
                manager.RemoveSpecificPluginFromArray("Test Status B");
                manager.RemoveSpecificPluginFromArray("Test Graphing");
            }
        }

        [Fact]
        public void PrepareConnectionForADirectAddressBuildsADirectConnection()
        {
            PluginHost host = new PluginHost();
            // A direct connection given a name and an address in "host:port" form.
            host.PrepareConnection(ConnectionType.Direct, "Building 7", "127.0.0.1:8099");

            IPluginHost plugins = host;
            Assert.Equal("Building 7", plugins.Connection.ConnectionName);
            Assert.Equal(ConnectionType.Direct, plugins.Connection.ConnectionType);
            Assert.Equal("127.0.0.1:8099", plugins.Connection.Address);
            // The same address also reaches the facility info, and the name reaches the host
            // configuration.
            Assert.Equal("127.0.0.1:8099", plugins.FacilityInfo.connectAddress);
            Assert.Equal("Building 7", ((IHostConfiguration)host).cnxFacilityName);
        }

        [Fact]
        public void IsLoadableLoadsDataLogSetupOnlyWhereTheDeviceHasDataLogs()
        {
            PluginHost host = new PluginHost();
            ((IHostConfiguration)host).NewActiveDevice();
            TestDataLogPlugin plugin = new TestDataLogPlugin(host);

            ((IPluginHost)host).ActiveDevice.objectAddress = m_Fixture.Uc600.Address;
            Assert.True(plugin.IsLoadable("Simplex", "UC800"));
            ((IPluginHost)host).ActiveDevice.objectAddress = m_Fixture.Uc400.Address;
            Assert.False(plugin.IsLoadable("Simplex", "UC800"));
        }

        [Fact]
        public void NotifyDeviceNameChangeSendsTheAddressAndTheDeviceName()
        {
            PluginHost host = new PluginHost();
            ((IHostConfiguration)host).SetDevice(m_Fixture.Connect(m_Fixture.Uc600));
            host.PrepareConnection(ConnectionType.Direct, "stand-in", m_Fixture.Uc600.Address);
            TestStatusPluginA plugin = new TestStatusPluginA(host);
            InvokeEventArgs raised = null;
            // Keeps the args of the last raise; raised stays null if the event never fires, and
            // the next assertion then throws.
            plugin.InvokeMainRaised += (sender, e) => raised = e;

            plugin.NotifyDeviceNameChange();

            Assert.Equal(InvokeType.DeviceNameChanged, raised.InvokeType);
            // The event parameter is a two-item string array: the address first, then the device
            // name.
            Assert.Equal(new[] { m_Fixture.Uc600.Address, "UC600-Stub" }, (string[])raised.InvokeParam);
        }

        [Fact]
        public void ShowDeviceDiscoveryFindsTheDevicesBehindTheConnectedController()
        {
            Melremex.TTU.Data.IDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            // Makes the connected Uc600 device the shared host configuration's device, which the
            // dialog uses.
            PluginHead.HostConfig.SetDevice(device);
            string status = null, found = null;
            bool startAgain = false;
            // Tick state: 0 until Start is posted, 1 while discovery runs.
            int step = 0;
            try
            {
                DialogResult result = ShowModal(() => Services.Show(Dialog.DeviceDiscovery), timer =>
                {
                    Form form = OpenForm("DeviceDiscovery");
                    if (form == null)
                        return;
                    if (step == 0)
                    {
                        // Runs on the form's thread: the FormContext is installed there before
                        // Start, so callbacks the dialog posts go to this live form.
                        form.BeginInvoke(new Action(() =>
                        {
                            SynchronizationContext.SetSynchronizationContext(new FormContext(form));
                            ((Button)Child(form, "btnStart")).PerformClick();
                        }));
                        // Set at once so the next tick waits for the result instead of pressing
                        // Start again.
                        step = 1;
                    }
                    else if (Child(form, "btnClose").Enabled && Child(form, "lblStatusText").Text.Length > 0)
                    {
                        // An enabled Close button together with status text marks the end of
                        // discovery; the timer stops before anything is read so no later tick acts
                        // on the closing form.
                        timer.Stop();
                        // The labels are read before Close is clicked, while the form still
                        // exists.
                        status = Child(form, "lblStatusText").Text;
                        found = Child(form, "lblDeviceFound").Text;
                        startAgain = Child(form, "btnStart").Enabled;
                        ((Button)Child(form, "btnClose")).PerformClick();
                    }
                });

                // Closing the dialog through Close gives Cancel.
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal("Discovery Completed", status);
                Assert.Equal("1", found);
                // A finished discovery can be started again.
                Assert.True(startAgain);
                // The one child found, with rotary setting 27, is recorded on the device itself.
                Assert.Equal(27, device.Discovery.DiscoveredDevices.Single().RotarySetting);
            }
            finally
            {
                // Clears the shared device so later tests do not connect through it.
                PluginHead.HostConfig.SetDevice(null);
            }
        }

        [Fact]
        public void DiscoveryOverAMacRangeRaisesDeviceDiscoveredForEachProxiedDevice()
        {
            Melremex.TTU.Data.IDevice device = m_Fixture.Connect(m_Fixture.Uc600);
            var found = new List<Melremex.TTU.Data.IDiscoveredDevice>();
            // The handler is kept in a local so it can be detached afterwards.
            Melremex.TTU.Data.DeviceDiscoveredHandler handler = e => found.Add(e.DiscoveredDevice);
            device.Discovery.DeviceDiscovered += handler;
            try
            {
                // The results are read right after Start returns, so the test relies on Start
                // finishing the scan before it returns; the range 20 to 30 covers the stub's child
                // at 27.
                device.Discovery.Start(20, 30, null, null);
            }
            finally
            {
                // Detached in finally so the fixture's shared device keeps no handler from this
                // test.
                device.Discovery.DeviceDiscovered -= handler;
            }

            // Exactly one event was raised, and the device it carried is the same object that
            // DiscoveredDevices holds.
            Melremex.TTU.Data.IDiscoveredDevice child = Assert.Single(found);
            Assert.Same(child, device.Discovery.DiscoveredDevices.Single());
            Assert.Equal(27, child.RotarySetting);
            Assert.Equal("VAV-27", child.DeviceName);
            Assert.Equal(27, child.DeviceID);
            Assert.Equal(DeviceType.UC400_MSTP, child.DeviceType);
            Assert.Equal("UC400", child.About.ProductName.Value);
        }

        [Fact]
        public void StartDiscoveryUnderAUc400CreatesTheMelremexDevicesOfItsInstalledList()
        {
            // The test uses its own manager rather than the fixture's, so discovery state starts
            // fresh.
            Melremex.TTU.TTUFramework.TDeviceManager manager = new Melremex.TTU.TTUFramework.TDeviceManager();
            var added = new List<Tuple<string, Melremex.TTU.TTUFramework.DiscoveryProgressArgs>>();
            var done = new ManualResetEvent(false);
            // The event may be raised on a discovery thread, so the list is locked, and the wait
            // handle is set on the first report.
            manager.NewDeviceAdded += (address, args) => { lock (added) added.Add(Tuple.Create(address, args)); done.Set(); };
            try
            {
                manager.SetConnect(manager.Create(new ConnectionInfo("stand-in", ConnectionType.IP, m_Fixture.Uc400.Address)));
                // An IP connection to the Uc400 stub is expected to select pass-through discovery.
                Assert.Equal(Melremex.TTU.TTUFramework.DiscoveryMode.SCPassthrough, manager.DiscoveryMode);

                manager.StartDiscovery();
                // Waits up to 30 s for the first report.
                Assert.True(done.WaitOne(30000), "no device was reported");
                // Then polls every 100 ms, at most 300 times (30 s), until discovery ends.
                for (int i = 0; i < 300 && manager.IsDiscoveryActive(); i++)
                    Thread.Sleep(100);
                Assert.False(manager.IsDiscoveryActive());
            }
            finally
            {
                // Not disposed: TDeviceManager.Dispose closes the child-discovery event before it
                // stops the thread that sets it, which throws while that thread runs.
                manager.CancelDiscovery();
            }

            var found = Assert.Single(added);
            // The child is reported under a URL built on the Uc400 stub's address.
            Assert.Equal("http://" + m_Fixture.Uc400.Address + "/evoproxy/bacnet/0.1E/30/", found.Item1);
            Assert.True(found.Item2.IsMelremexDevice);
            Assert.Equal(1, found.Item2.TotalDevicesDiscovered);
            Assert.Equal(DeviceType.UC400, found.Item2.CurrentDiscoveredDevice.DeviceType);
            Assert.Equal("VAV-30", found.Item2.CurrentDiscoveredDevice.About.UnitName.Value);
        }

        [Fact]
        public void ShowAboutOpensFormInfoWithTheHostVersion()
        {
            // The About form is expected to show this text unchanged.
            PluginHead.HostConfig.SetCurrentTUversion("Version - 9.8.7");
            string shown = null;
            DialogResult result = ShowModal(() => Services.Show(Dialog.About), timer =>
            {
                Form about = OpenForm("FormInfo");
                if (about == null)
                    return;
                // Stopped first so a later tick cannot act on the closing form.
                timer.Stop();
                shown = Child(about, "lblVersion").Text;
                ((Button)Child(about, "btnOK")).PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Version - 9.8.7", shown);
        }

        static string LicenseFolder()
        {
            // The licenses folder under the user's documents folder; both license tests check it
            // and clean it up.
            return Path.Combine(Functions.Utilities.Utilities_Directory.MyDocumentFolderPath, "Tracer TU", "Licenses");
        }

        [Fact]
        public void RegisterLicenseCopiesTheChosenFileIntoTheLicensesFolder()
        {
            // The GUID in "N" form gives a file name that no other run or test uses.
            string name = "ttu-test-" + Guid.NewGuid().ToString("N") + ".lic";
            string chosen = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(chosen, "licence");
            int step = 0;
            try
            {
                DialogResult result = ShowModal(() => Services.Show(Dialog.RegisterLicense), timer =>
                {
                    Form form = OpenForm("frmRegisterLicense");
                    // While the file dialog is open, each tick answers it and returns.
                    if (form == null || AnswerFileDialog(chosen))
                        return;
                    // Browse opens the modal file dialog, so it is clicked through BeginInvoke; a
                    // direct click would block this tick until the dialog closed, and no tick
                    // could answer it.
                    if (step == 0)
                        form.BeginInvoke(new Action(((Button)Child(form, "btnBrowse")).PerformClick));
                    else if (Child(form, "btnRegister").Enabled)
                    {
                        timer.Stop();
                        ((Button)Child(form, "btnRegister")).PerformClick();
                    }
                    // Counts the ticks that reach this point, so any count above 0 means Browse
                    // was already posted.
                    step++;
                });

                Assert.Equal(DialogResult.OK, result);
                // The file is copied under its own name with its content intact.
                Assert.Equal("licence", File.ReadAllText(Path.Combine(LicenseFolder(), name)));
            }
            finally
            {
                File.Delete(chosen);
                // File.Delete does not throw for a missing file, so cleanup works even when the
                // copy never happened.
                File.Delete(Path.Combine(LicenseFolder(), name));
            }
        }

        [Fact]
        public void RegisterLicenseRefusesAChosenFileThatIsGone()
        {
            string name = "ttu-test-" + Guid.NewGuid().ToString("N") + ".lic";
            string chosen = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(chosen, "licence");
            string message = null;
            bool registerEnabled = true;
            int step = 0;
            DialogResult result = ShowModal(() => Services.Show(Dialog.RegisterLicense), timer =>
            {
                Form form = OpenForm("frmRegisterLicense");
                if (form == null || AnswerFileDialog(chosen))
                    return;
                // The validation message box is found by its caption; setting its DialogResult
                // closes it.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "License Validation");
                if (box != null)
                {
                    message = box.Text;
                    box.DialogResult = DialogResult.OK;
                }
                else if (step == 0)
                {
                    // Posted for the same reason as in the test above; step 1 then waits for
                    // Register to become enabled, meaning a file was chosen.
                    form.BeginInvoke(new Action(((Button)Child(form, "btnBrowse")).PerformClick));
                    step = 1;
                }
                else if (step == 1 && Child(form, "btnRegister").Enabled)
                {
                    // The chosen file is deleted after the choice but before Register, so
                    // registration finds it missing; Register is posted because it opens the
                    // message box.
                    File.Delete(chosen);
                    form.BeginInvoke(new Action(((Button)Child(form, "btnRegister")).PerformClick));
                    step = 2;
                }
                else if (step == 2 && message != null)
                {
                    // The box has been seen and closed, so the Register state is read and the
                    // dialog is cancelled.
                    timer.Stop();
                    registerEnabled = Child(form, "btnRegister").Enabled;
                    ((Button)Child(form, "btnCancel")).PerformClick();
                }
            });

            // Cancel closes the dialog, a message was shown, Register is disabled and nothing
            // reached the licenses folder.
            Assert.Equal(DialogResult.Cancel, result);
            Assert.NotNull(message);
            Assert.False(registerEnabled);
            Assert.False(File.Exists(Path.Combine(LicenseFolder(), name)));
        }

        [Fact]
        public void ShowOfADialogWithoutACaseReturnsCancel()
        {
            // 99 matches no Dialog case, so Show returns Cancel.
            Assert.Equal(DialogResult.Cancel, Services.Show((Dialog)99));
        }
    }
}
