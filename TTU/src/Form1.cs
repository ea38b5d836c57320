/*
 * Sets up the host window, loads the plug-ins and switches between offline and online modes,
 * rebuilding the menu, the category tabs and the device tree each time. OnLoad starts offline with
 * a UC400 device created offline, loads every plug-in and subscribes to each one's
 * InvokeMainRaised. Connect goes online, and after either switch LoadPlugins sorts the plug-ins
 * into per-category lists and BuildMenu rebuilds the menu. Choosing a right-bar category fills the
 * top tabs from that category's list, and choosing a top tab, a menu item or a SwitchPlugin
 * request goes through ShowPlugin. Plugin_InvokeMainRaised marshals plug-in requests onto the UI
 * thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Functions.Utilities;
using Melremex.TracerTU;
using Melremex.TracerTU.Enums;
using Melremex.TracerTU.Help;
using Melremex.TracerTU.Logger;
using Melremex.TracerTU.Strings;
using Melremex.TracerTU.Support;
using Melremex.TTU.TTUFramework;
using OPSupport;
using PluginInterface;
using TTU.support;
using DeviceDiscoveredEventArgs = Melremex.TTU.Data.DeviceDiscoveredEventArgs;
using DeviceDiscoveredHandler = Melremex.TTU.Data.DeviceDiscoveredHandler;
using IDevice = Melremex.TTU.Data.IDevice;
using Utility = Melremex.TracerTU.Enums.Utility;

namespace TTU
{
    /// <summary>
    /// The main window. It loads the plug-ins, builds the menu for the mode it is in (offline, or
    /// online for the connected device's family) and shows the chosen plug-in's screen in the work
    /// area, with Save and Cancel routed to that plug-in.
    /// </summary>
    public class Form1 : Form
    {
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly TopTabButtons topTabButtons = new TopTabButtons();
        private readonly RightButtonBar rightButtonBar = new RightButtonBar();
        private readonly TreeView tvDevices = new TreeView();
        private readonly Panel pnlWork = new Panel();
        private readonly Button btnSave = new Button();
        private readonly Button btnCancel = new Button();
        private readonly ToolStripStatusLabel lblStatus = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar progressBar = new ToolStripProgressBar();
        private ImageList m_TreeImages = new ImageList();
        private TDeviceManager m_DeviceManager;
        /// <summary>
        /// Null until the first successful ShowPlugin. Save and Cancel call through it, which is
        /// why they start disabled and are enabled only once a plug-in is shown.
        /// </summary>
        private IPlugin m_CurrentPlugin;

        public Form1()
        {
            Text = Application.ProductName;
            Size = new Size(1024, 700);
            tvDevices.Dock = DockStyle.Left;
            tvDevices.ImageList = m_TreeImages;
            tvDevices.Visible = Services.DeviceTreeVisible;
            pnlWork.Dock = DockStyle.Fill;
            rightButtonBar.Dock = DockStyle.Right;
            topTabButtons.Dock = DockStyle.Top;
            // The captions are the enum member names, "Save" and "Cancel".
            btnSave.Text = nameof(ActionTypes.Save);
            btnCancel.Text = nameof(ActionTypes.Cancel);
            btnSave.Enabled = btnCancel.Enabled = false;
            btnSave.Click += delegate { m_CurrentPlugin.DoAction(m_CurrentPlugin.MyWorkingControl, ActionTypes.Save, null); };
            btnCancel.Click += delegate { m_CurrentPlugin.DoAction(m_CurrentPlugin.MyWorkingControl, ActionTypes.Cancel, null); };
            // With right-to-left flow the first control added sits at the far right, so Cancel is
            // rightmost and Save is to its left.
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnSave });
            StatusStrip statusStrip = new StatusStrip();
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Visible = false;
            statusStrip.Items.AddRange(new ToolStripItem[] { lblStatus, progressBar });
            // Docking goes from the last control added inwards: the menu is outermost, the work area fills the rest.
            Controls.AddRange(new Control[] { pnlWork, tvDevices, rightButtonBar, pnlButtons, statusStrip, topTabButtons, menuStrip });
            MainMenuStrip = menuStrip;
            // A new category replaces the top tabs with that category's plug-ins. Tab i stands for
            // element i of CategoryPlugins, and the top-tab handler below depends on that same
            // order to find the plug-in.
            rightButtonBar.SelectedIndexChanged += delegate
            {
                ArrayList subCategories = new ArrayList();
                foreach (ControllerPluginsInfo info in CategoryPlugins(rightButtonBar.SelectedCategory))
                    subCategories.Add(info.pluginSubCategory);
                topTabButtons.UpdateButtons(subCategories);
            };
            // The bar raises this also to repaint the button already selected (old index = new index).
            topTabButtons.SelectedIndexChanged += (sender, e) =>
            {
                // The index is looked up in the current category's list again, so the list must
                // not change between building the tabs and clicking one.
                if (e.OldSelectedIndex != e.NewSelectedIndex)
                    ShowPlugin(((ControllerPluginsInfo)CategoryPlugins(rightButtonBar.SelectedCategory)[e.NewSelectedIndex]).pluginName);
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The palette is loaded before the colours below are read from it, and the archive
            // setting is read only after loadUserPreferences has run.
            Startup startup = new Startup();
            startup.loadPalletteColors();
            startup.loadUserPreferences();
            if (PluginHead.HostConfig.shallWePurgeOldArchiveFilesSelection)
                startup.purgeArchivedLogfiles();
            startup.loadTreeImageList(ref m_TreeImages);
            BackColor = PluginHead.Plugins.ColorPallette.background5;
            menuStrip.BackColor = PluginHead.Plugins.ColorPallette.background1;
            HelpManager.SetControlsHelp("ttu-help-controls");
            PluginHead.HostConfig.SetActiveLicense(LicenseType.ChillerBasic);
            PluginHead.CreateMainWindow();
            PluginHead.HostConfig.NewActiveDevice();
            PluginHead.HostConfig.SetModeChoice(PluginHead.Plugins.ModeOffline);
            // The first device is an offline UC400 with no connection, so the first BuildMenu call
            // below gets null and builds an offline menu.
            m_DeviceManager = new TDeviceManager();
            PluginHead.HostConfig.SetDevice(m_DeviceManager.CreateOffline(null, DeviceType.UC400));
            // Handlers are attached only after LoadAvailablePlugins, so they cover exactly the
            // plug-ins loaded at this point.
            PluginHead.LoadedPlugins.LoadAvailablePlugins();
            foreach (IPlugin plugin in PluginHead.LoadedPlugins)
                plugin.InvokeMainRaised += Plugin_InvokeMainRaised;
            // SetResources tags each right-bar button with its Category. Until then a click leaves
            // SelectedCategory at its initial Status.
            rightButtonBar.SetResources();
            LoadPlugins();
            BuildMenu(null);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            PluginHead.LoadedPlugins.ClosePlugins();
            // The manager is null only if the form closes before OnLoad has created it.
            if (m_DeviceManager != null)
                m_DeviceManager.Dispose();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// DynamicMenu binds every item's click here; the item's name says what it does. Names that
        /// are none of the host's own are plug-in names.
        /// </summary>
        public void Menu_Click(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            switch (item.Name)
            {
                case "mnuConnectMain":
                    Connect(item.Text);
                    break;
                case "mnuExit":
                    Close();
                    break;
                case "mnuAbout":
                    Services.Show(Dialog.About);
                    break;
                case "mnuDeviceDiscovery":
                    Services.Show(Dialog.DeviceDiscovery);
                    break;
                case "mnuSpecificTechInfo":
                    Services.ShowHelp();
                    break;
                case "mnuUserPreferences":
                    TMessageBox.Show(this, string.Format("{0} = {1}\nData_Refresh_Interval = {2}\nShallWePurgeOldArchiveFiles = {3}\nDaysArchiveFilesExist = {4}",
                        TUStrings.GetString("s100022"), PluginHead.Plugins.languageSelection, PluginHead.Plugins.refreshRateSelection,
                        PluginHead.HostConfig.shallWePurgeOldArchiveFilesSelection, PluginHead.HostConfig.daysArchiveFilesExistSelection), item.Text);
                    break;
                case "mnuViewChange":
                    Services.DeviceTreeVisible = tvDevices.Visible = !tvDevices.Visible;
                    break;
                case "mnuChillerReport":
                case "mnuAshraeReport":
                case "mnuAlarmsReport":
                case "mnuLLIDBindingReport":
                case "mnuEventLogsReport":
                case "mnuTGPConvertionUtility":
                case "mnuGraphicUtilityEditor":
                    // The name without its "mnu" prefix must be a Utility member name, e.g.
                    // "mnuAlarmsReport" gives Utility.AlarmsReport. A name with no matching member
                    // makes Enum.Parse throw ArgumentException.
                    Services.Show((Utility)Enum.Parse(typeof(Utility), item.Name.Substring("mnu".Length)));
                    break;
                default:
                    // ShowPlugin returns quietly when no loaded plug-in has this name.
                    ShowPlugin(item.Name);
                    break;
            }
        }

        /// <summary>
        /// Asks for the controller's address and connects to it; an empty or malformed address, or
        /// one where no controller answers, is refused with a message, and the controller connected
        /// before stays the connection.
        /// </summary>
        private void Connect(string title)
        {
            string address = AskAddress(title);
            // Null means the dialog was cancelled, and nothing changes.
            if (address == null)
                return;
            address = IpUtility.RemoveProtocol(address.Trim()).TrimEnd('/');
            string error;
            // An empty address is passed on without the HTTP prefix, so the check sees it empty
            // and reports it as an error.
            if (!IpUtility.IsValidAddress(address.Length == 0 ? address : IpUtility.HttpProtocol + address, out error))
            {
                TMessageBox.Show(this, error, title, TMessageBoxButtons.OK, TMessageBoxIcon.Error);
                return;
            }
            // Captured before PrepareConnection so the earlier connection's type, name and address
            // are still at hand for the fallback below.
            FacilityConnectInfo previous = PluginHead.Plugins.FacilityInfo;
            PluginHead.ms_Host.PrepareConnection(ConnectionType.Direct, address, address);
            if (m_DeviceManager == null)
                m_DeviceManager = new TDeviceManager();
            IDevice device = m_DeviceManager.Create(PluginHead.Plugins.Connection);
            if (device == null)
            {
                TMessageBox.Show(this, address, title, TMessageBoxButtons.OK, TMessageBoxIcon.Error);
                // Online, the connection goes back to the previous address, and that device is made
                // again on it (the Tools menu asks that the device's connection be the host's).
                if (PluginHead.Plugins.ModeChoice != PluginHead.Plugins.ModeLive)
                    return;
                // Setting address to the previous one keeps the tree node, status text and
                // ActiveDevice naming consistent with the connection actually in use.
                PluginHead.ms_Host.PrepareConnection(previous.connectionType, previous.facilityName, address = previous.connectAddress);
                if ((device = m_DeviceManager.Create(PluginHead.Plugins.Connection)) == null)
                    return;
            }
            // Devices without a Discovery object get no tree children.
            if (device.Discovery != null)
            {
                device.Discovery.DeviceDiscovered += Discovery_DeviceDiscovered;
                device.Discovery.ClearTree += Discovery_ClearTree;
            }
            m_DeviceManager.SetConnect(device);
            PluginHead.HostConfig.SetDevice(device);
            PluginHead.HostConfig.SetModeChoice(PluginHead.Plugins.ModeLive);
            PluginHead.HostConfig.NewActiveDevice();
            // These ActiveDevice fields are written after NewActiveDevice. LoadPlugins reads
            // unitControllerVariantType and ModeChoice, so both are set before it runs.
            PluginHead.Plugins.ActiveDevice.objectName = PluginHead.Plugins.ActiveDevice.objectAddress = address;
            PluginHead.Plugins.ActiveDevice.buildPartNumber = device.About.BuildInformation.PartNumber.Value as string;
            // Device types other than the four listed become Unknown.
            PluginHead.Plugins.ActiveDevice.unitControllerVariantType =
                device.DeviceType == DeviceType.UC400 ? UnitControllerVariantType.UC400 :
                device.DeviceType == DeviceType.UC600 ? UnitControllerVariantType.UC600 :
                device.DeviceType == DeviceType.UC800 ? UnitControllerVariantType.UC800 :
                device.DeviceType == DeviceType.SC ? UnitControllerVariantType.SC : UnitControllerVariantType.Unknown;
            tvDevices.Nodes.Clear();
            // The single root node is keyed by the address, the same key the discovery and refresh
            // handlers look up through FacilityInfo.connectAddress. Image index 1 is also used for
            // discovered children.
            tvDevices.Nodes.Add(address, address, 1, 1);
            lblStatus.Text = address;
            LoadPlugins();
            BuildMenu(device);
        }

        private string AskAddress(string title)
        {
            using (Form dialog = new Form())
            {
                // The field starts filled with the current connection address.
                TextBox txtAddress = new TextBox { Dock = DockStyle.Top, Text = PluginHead.Plugins.FacilityInfo.connectAddress };
                Button btnOk = new Button { Dock = DockStyle.Left, Text = DialogResult.OK.ToString(), DialogResult = DialogResult.OK };
                Button btnNo = new Button { Dock = DockStyle.Right, Text = DialogResult.Cancel.ToString(), DialogResult = DialogResult.Cancel };
                dialog.Text = title;
                dialog.ClientSize = new Size(320, 50);
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.AcceptButton = btnOk;
                dialog.CancelButton = btnNo;
                dialog.Controls.AddRange(new Control[] { txtAddress, btnOk, btnNo });
                // The text is read while the dialog is still inside the using block, before it is
                // disposed.
                return dialog.ShowDialog(this) == DialogResult.OK ? txtAddress.Text : null;
            }
        }

        /// <summary>
        /// Files the plug-ins the device's family gets by category and shows the categories that
        /// have any. A plug-in is the family's when it is active for the device's variant and
        /// loadable for its type: offline, those available offline; a Tracer SC is its site's
        /// controller, whose plug-ins name its application; a WTU is of no type a plug-in loads for.
        /// </summary>
        private void LoadPlugins()
        {
            // A fresh manager each time drops the lists from the previous mode, so plug-ins of the
            // old device family do not linger.
            Services.PluginManager = new PluginManager();
            UnitControllerVariantType variant = PluginHead.Plugins.ActiveDevice.unitControllerVariantType;
            // Offline gives "Offline", a live SC gives "SiteSC", and any other live variant gives
            // its enum name, e.g. "UC600".
            string deviceType = PluginHead.Plugins.ModeChoice != PluginHead.Plugins.ModeLive ? "Offline"
                : variant == UnitControllerVariantType.SC ? "SiteSC" : variant.ToString();
            foreach (IPlugin plugin in PluginHead.LoadedPlugins)
                if (plugin.IsActive && plugin.IsLoadable(PluginHead.Plugins.ActiveDevice.unitControllerType.ToString(), deviceType))
                    Services.PluginManager.AddPluginToArray(plugin);
            Services.PluginManager.SortMyList();
            // A category tab shows only when its list is non-empty.
            rightButtonBar.TabStatusVisible = Services.PluginManager.StatusPluginsArray.Count > 0;
            rightButtonBar.TabGraphingVisible = Services.PluginManager.GraphingPluginsArray.Count > 0;
            rightButtonBar.TabSettingsVisible = Services.PluginManager.ControllerPluginsArray.Count > 0;
            rightButtonBar.TabEquipmentVisible = Services.PluginManager.EquipmentPluginsArray.Count > 0;
            // An empty list clears the top tabs until a category is chosen again.
            topTabButtons.UpdateButtons(new ArrayList());
        }

        private static ArrayList CategoryPlugins(Category category)
        {
            // Settings, and any category not named here, maps to the controller list.
            return category == Category.Status ? Services.PluginManager.StatusPluginsArray
                : category == Category.Graphing ? Services.PluginManager.GraphingPluginsArray
                : category == Category.Equipment ? Services.PluginManager.EquipmentPluginsArray
                : Services.PluginManager.ControllerPluginsArray;
        }

        /// <summary>
        /// Offline, or online for the connected device's family; the licence chooses basic or advanced.
        /// </summary>
        private void BuildMenu(IDevice device)
        {
            // The items are cleared first so the new mode's menu replaces the old one rather than
            // adding to it.
            menuStrip.Items.Clear();
            DynamicMenu menu = new DynamicMenu(this);
            // Example: a connected UC600 without the CompleteAdvanced licence falls through to the
            // chiller basic online menu.
            bool advanced = PluginHead.Plugins.ActiveLicenseType == LicenseType.CompleteAdvanced;
            if (device == null && advanced)
                menu.CreateAdvancedMenuOffline(menuStrip);
            else if (device == null)
                menu.CreateBasicMenuOffline(menuStrip);
            else if (device.DeviceType == DeviceType.UC400)
                menu.CreateUC400MenuOnline(menuStrip);
            else if (device.DeviceType == DeviceType.SC)
                menu.CreateSCMenuOnline(menuStrip);
            else if (advanced)
                menu.CreateTTUCompleteAdvMenuOnline(menuStrip);
            else
                menu.CreateChillerBasicMenuOnline(menuStrip);
        }

        private void ShowPlugin(string pluginName)
        {
            try
            {
                IPlugin plugin = PluginHead.LoadedPlugins.Find(pluginName);
                if (plugin == null)
                    return;
                // The new control is created before the old one is disposed, so if creation
                // throws, the current plug-in and its screen stay.
                Control control = plugin.CreateMainControl();
                if (m_CurrentPlugin != null)
                    m_CurrentPlugin.MyWorkingControl.Dispose();
                m_CurrentPlugin = plugin;
                plugin.MyWorkingControl = control;
                plugin.MyWorkingControl.Dock = DockStyle.Fill;
                pnlWork.Controls.Add(plugin.MyWorkingControl);
                Services.PluginManager.CurrentWorkingControl = plugin.MyWorkingControl;
                // Load runs after the control is docked and registered as the manager's current
                // working control.
                plugin.Load();
                btnSave.Enabled = btnCancel.Enabled = true;
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user sees no error and the previous screen
                // state may remain.
                LogWriter.WriteErrorLogItem("Form1.ShowPlugin - " + ex.Message);
            }
        }

        private void Plugin_InvokeMainRaised(object sender, InvokeEventArgs e)
        {
            if (InvokeRequired)
            {
                // Plug-ins may raise from worker threads, so the call is re-posted to the UI
                // thread without waiting and handled there.
                BeginInvoke(new EventHandler<InvokeEventArgs>(Plugin_InvokeMainRaised), sender, e);
                return;
            }
            // Convert.ToString gives an empty string for a null parameter, so the text branches
            // show or log an empty string.
            string text = Convert.ToString(e.InvokeParam);
            string[] addressAndName = e.InvokeParam as string[];
            InvokeType type = e.InvokeType;
            // A string[] parameter is read as address then new name and renames the matching tree
            // nodes. setPluginTitle with any other parameter falls through to the status-label
            // branch below.
            if (addressAndName != null && (type == InvokeType.setPluginTitle || type == InvokeType.DeviceNameChanged))
                foreach (TreeNode node in tvDevices.Nodes.Find(addressAndName[0], false))
                    node.Text = addressAndName[1];
            else if (type == InvokeType.showErrorDlg)
                TMessageBox.Show(this, text, ((IPlugin)sender).Name, TMessageBoxButtons.OK, TMessageBoxIcon.Error);
            else if (type == InvokeType.Write || type == InvokeType.WriteErrorLog)
                LogWriter.WriteErrorLogItem(text);
            else if (type == InvokeType.SwitchPlugin)
                ShowPlugin(text);
            else if (type == InvokeType.ShowConnectDialog)
                Connect(TUStrings.GetString("s100344"));
            else if (type == InvokeType.startProgressBar || type == InvokeType.stopProgressBar || type == InvokeType.setMarqueeProgressVisibility || type == InvokeType.ProgressBarMax)
                progressBar.Visible = e.InvokeParam is bool ? (bool)e.InvokeParam : type == InvokeType.startProgressBar;
            else if (type == InvokeType.showInfoMsg || type == InvokeType.Status || type == InvokeType.StatusMessage || type == InvokeType.setPluginTitle)
                lblStatus.Text = text;
            else if (type == InvokeType.refreshPluginTitle || type == InvokeType.refreshParentTreeNodeAtIndex)
            {
                // The device's node and the title line take the name the device holds now.
                PluginHead.Plugins.Device.Refresh();
                foreach (TreeNode node in tvDevices.Nodes.Find(PluginHead.Plugins.FacilityInfo.connectAddress, false))
                    node.Text = lblStatus.Text = PluginHead.Plugins.Device.BacnetName;
            }
            else if (type == InvokeType.resetPluginRegions)
            {
                LoadPlugins();
                // Online, the parameter is cast to IDevice and picks the menu. A null parameter
                // gives the offline menu even while online.
                BuildMenu(PluginHead.Plugins.ModeChoice == PluginHead.Plugins.ModeLive ? (IDevice)e.InvokeParam : null);
            }
        }

        /// <summary>
        /// A device found behind the connected one goes under its node; ClearTree, raised before a
        /// discovery starts, empties that node.
        /// </summary>
        private void Discovery_DeviceDiscovered(DeviceDiscoveredEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DeviceDiscoveredHandler(Discovery_DeviceDiscovered), e);
                return;
            }
            // A null discovered device is ignored. Each child is keyed by its DeviceUri and the
            // parent node is expanded to show it.
            if (e.DiscoveredDevice != null)
                foreach (TreeNode node in tvDevices.Nodes.Find(PluginHead.Plugins.FacilityInfo.connectAddress, false))
                {
                    node.Nodes.Add(e.DiscoveredDevice.DeviceUri, e.DiscoveredDevice.DeviceName, 1, 1);
                    node.Expand();
                }
        }

        private void Discovery_ClearTree()
        {
            // Only the children of the connected device's node are removed; the root node stays.
            foreach (TreeNode node in tvDevices.Nodes.Find(PluginHead.Plugins.FacilityInfo.connectAddress, false))
                node.Nodes.Clear();
        }
    }
}
