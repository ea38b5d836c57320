/*
 * Builds the main menu bar at run time for one of several modes. Each public Create method takes a
 * MenuStrip, styles it, and appends top-level menus in a fixed order, with File first and Help
 * last. The mode string passed to the helpers decides which menus and entries appear, along with
 * the PluginManager's four plugin lists, the connection status and the active license type. Every
 * leaf entry is wired through ClickEvents to a Menu_Click method on the form given to the most
 * recent constructor. Each helper logs and swallows its own exceptions, so a failure keeps
 * whatever was already added.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Melremex.TTU.Data;
using Melremex.TracerTU;
using TStrings = Melremex.TracerTU.Strings.TUStrings;
using Melremex.TracerTU.Logger;
using Melremex.TracerTU.Support;
using PluginInterface;

namespace TTU.support
{
    /// <summary>
    /// Holds the strip currently being filled. Each public builder resets thisMenuStrip and then
    /// calls the private Create and Add helpers, which append to it. The builders never clear the
    /// strip, so calling one twice on the same strip adds a second set of top-level menus.
    /// </summary>
    class DynamicMenu
    {
        /// <summary>
        /// Set at the start of every public builder and read by the top-level Create helpers. A
        /// helper called before any builder would find it null, and its exception would only be
        /// logged.
        /// </summary>
        MenuStrip thisMenuStrip;
        /// <summary>
        /// This field is static so the static ClickEvents and AddMenuItem can reach the form
        /// without an instance. Constructing a second DynamicMenu replaces the target for every
        /// item wired afterwards, whichever instance builds it.
        /// </summary>
        static Form1 myForm;
        /// <summary>
        /// The property reads Services.PluginManager on each access instead of caching it, so the
        /// menus reflect the plugin lists as they stand when each check runs.
        /// </summary>
        static PluginManager PluginManager { get { return Services.PluginManager; } }

        /// <summary>
        /// Only records the form whose Menu_Click receives every menu click. It must run before any
        /// builder, because ClickEvents binds to whatever form this stored.
        /// </summary>
        public DynamicMenu(Form1 a_CurrentForm)
        {
            try
            {
                myForm = a_CurrentForm;
            }
            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.cstr - " + error.Message);
            }
        }

        /// <summary>
        /// Builds the "UC400Online" layout: File, Tools and Help. This is the only builder that
        /// uses a regular rather than bold font. It never adds Utilities, even though
        /// CreateUtilitiesMenuItem has a branch that handles this mode.
        /// </summary>
        public void CreateUC400MenuOnline(MenuStrip mainMenu)
        {
            try
            {
                // The mode string is compared with Contains in the helpers. Changing the spelling
                // here silently changes which entries the helpers add.
                string currentMode = "UC400Online";

                // Stored so the top-level helpers append to this strip. It has to come before the
                // first Create call.
                thisMenuStrip = mainMenu;

                // White text is the resting colour. MenuItem_MouseLeave restores exactly this
                // value after MenuItem_MouseHover turns a top-level item black.
                thisMenuStrip.ForeColor = Color.White;

                // 8.25-point font with character set 0. The bold variant in the other builders
                // differs only in FontStyle.
                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                // Swaps the default renderer for a professional renderer driven by the
                // CustomProfessionalColors colour table, which paints the bar behind the white
                // text.
                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                // File always comes first. Because the mode is not "Error", it receives both
                // Connect and Exit.
                CreateFileMenuItem(currentMode);

                CreateToolsMenuItem();
                
                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateUC400MenuOnline - " +error.Message);
            }
        }

        /// <summary>
        /// Builds the "SCOnline" layout: File, View, Utilities (when any plugin list is non-empty),
        /// Preferences, Tools and Help.
        /// </summary>
        public void CreateSCMenuOnline(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "SCOnline";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                // Bold variant of the same 8.25-point font. Every builder except the UC400 one
                // uses it.
                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                CreateFileMenuItem(currentMode);

                CreateViewMenuItem();

                // True when any of the four plugin lists has at least one entry, or false if
                // reading them throws. This keeps Utilities from appearing when no plugin could
                // populate it.
                bool pluginsLoaded = ArePluginsLoaded();

                // In "SCOnline" mode Utilities gets Status, Controller and Equipment entries for
                // non-empty lists. Datalog is added only under an unlimited license.
                if (pluginsLoaded == true)
                {
                    CreateUtilitiesMenuItem(currentMode);
                }

                CreatePreferencesMenuItem();

                CreateToolsMenuItem();
                
                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateUC400MenuOnline - " + error.Message);
            }
        }
        
        /// <summary>
        /// Builds the "BasicOffline" layout: File, Utilities (when plugins exist), Preferences and
        /// Help. There is no View, Reports or Tools.
        /// </summary>
        public void CreateBasicMenuOffline(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "BasicOffline";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                CreateFileMenuItem(currentMode);

                // The same plugin check as the online builders. In "BasicOffline" mode, Utilities
                // never gets Datalog, because the datalog condition names only the AdvancedOnline,
                // UC400Online and SCOnline modes.
                bool pluginsLoaded = ArePluginsLoaded();

                if (pluginsLoaded == true)
                {
                    CreateUtilitiesMenuItem(currentMode);
                }

                CreatePreferencesMenuItem();

                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateBasicMenuOffline - " + error.Message);
            }
        }

        /// <summary>
        /// Builds the "BasicOnline" layout. File, View, a short Reports menu, Utilities,
        /// Preferences, Tools and Help are added in that order.
        /// </summary>
        public void CreateChillerBasicMenuOnline(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "BasicOnline";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                // Passes "BasicOnline", which CreateReportsMenuItem matches to add only the Ashrae
                // and event-log reports.
                CreateFileMenuItem(currentMode);

                CreateViewMenuItem();

                // For this mode the Reports menu holds two entries instead of the five the other
                // branch adds.
                CreateReportsMenuItem(currentMode);

                bool pluginsLoaded = ArePluginsLoaded();

                if (pluginsLoaded == true)
                {
                    // These four removals run after pluginsLoaded is computed but before
                    // CreateUtilitiesMenuItem. That helper reads the same PluginManager lists, so
                    // the names removed here are not offered as Utilities entries.
                    PluginManager.RemoveSpecificPluginFromArray("DataLog ViewLog Template");   // DataLog tab is removed for Chiller equipments...
                    PluginManager.RemoveSpecificPluginFromArray("DataLog Session Template");   // DataLog tab is removed for Chiller equipments...
                    PluginManager.RemoveSpecificPluginFromArray("Data Log Setup");  
                    PluginManager.RemoveSpecificPluginFromArray("Settings Operator Display");
                    CreateUtilitiesMenuItem(currentMode);
                }

                CreatePreferencesMenuItem();
                
                CreateToolsMenuItem();
                
                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateChillerBasicMenuOnline - " +error.Message);
            }
        }

        /// <summary>
        /// Builds the "AdvancedOnline" layout. While the connection status is
        /// NETWORK_UPDATE_INITIALIZING, View, Reports and Tools are left out, leaving File,
        /// Utilities, Preferences and Help.
        /// </summary>
        public void CreateTTUCompleteAdvMenuOnline(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "AdvancedOnline";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                CreateFileMenuItem(currentMode);

                // Services.ConnectResult is read once here and again below. If the status changes
                // between the two reads, View and Reports can disagree with Tools.
                if (Services.ConnectResult != ConnectStatus.NETWORK_UPDATE_INITIALIZING)
                {
                    CreateViewMenuItem();

                    CreateReportsMenuItem(currentMode);
                }

                bool pluginsLoaded = ArePluginsLoaded();
                
                if (pluginsLoaded == true)
                {
                    CreateUtilitiesMenuItem(currentMode);
                }
                
                CreatePreferencesMenuItem();

                // This second status check guards only Tools. It keeps Tools in its usual position
                // between Preferences and Help when it is added.
                if (Services.ConnectResult != ConnectStatus.NETWORK_UPDATE_INITIALIZING)
                {
                    CreateToolsMenuItem();
                }
                
                CreateHelpMenuItem();
            }
            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateTTUCompleteAdvMenuOnline - " + error.Message);
            }
        }

        /// <summary>
        /// Builds the "AdvancedOffline" layout: File, Utilities (when plugins exist), Preferences
        /// and Help. Utilities takes its special offline branch here.
        /// </summary>
        public void CreateAdvancedMenuOffline(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "AdvancedOffline";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                CreateFileMenuItem(currentMode);

                bool pluginsLoaded = ArePluginsLoaded();

                if (pluginsLoaded == true)
                {
                    CreateUtilitiesMenuItem(currentMode);
                }

                CreatePreferencesMenuItem();

                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateAdvancedMenuOffline - " + error.Message);
            }
        }

        /// <summary>
        /// Builds the "Error" layout with only File and Help. File receives Exit but no Connect,
        /// because CreateFileMenuItem checks for "Error".
        /// </summary>
        public void CreateErrorMenu(MenuStrip mainMenu)
        {
            try
            {
                string currentMode = "Error";

                thisMenuStrip = mainMenu;

                thisMenuStrip.ForeColor = Color.White;

                thisMenuStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

                thisMenuStrip.Renderer = new ToolStripProfessionalRenderer(new CustomProfessionalColors());

                // "Error" makes CreateFileMenuItem skip Connect, so File holds only Exit.
                CreateFileMenuItem(currentMode);
                
                CreateHelpMenuItem();
            }

            catch (Exception error)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateErrorMenu - " + error.Message);
            }
        }

        /// <summary>
        /// Adds the File top-level menu with the Alt+F shortcut and hover colouring. It then fills
        /// the menu with Connect (except in error mode) and Exit, in that order.
        /// </summary>
        private void CreateFileMenuItem(string currentmode)
        {
            try
            {
                ToolStripMenuItem fileSubmenuItem = new ToolStripMenuItem();
                fileSubmenuItem.Text = TStrings.GetString("s100342");
                fileSubmenuItem.Name = "mnuFile";
                fileSubmenuItem.Enabled = true;
                fileSubmenuItem.Checked = false;
                fileSubmenuItem.ShortcutKeys = Keys.Alt | Keys.F;

                fileSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                fileSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                // The top-level item is added to the strip before its children. If a child helper
                // fails, File still appears with whatever entries were added.
                thisMenuStrip.Items.Add(fileSubmenuItem);
                
                // Contains rather than equality means any mode string that includes "Error" loses
                // Connect. For example, "Error" drops Connect while "AdvancedOffline" keeps it.
                if (!currentmode.Contains("Error"))
                {
                    AddConnectMenuItem(fileSubmenuItem);
                }
                
                // Exit is added last in every mode, so it sits at the bottom of File.
                AddExitMenuItem(fileSubmenuItem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateFileMenuItem - " +err.Message);
            }
        }

        /// <summary>
        /// Adds the View top-level menu with Alt+V and hover colouring, holding the single
        /// view-change entry.
        /// </summary>
        private void CreateViewMenuItem()
        {
            try
            {
                ToolStripMenuItem viewSubmenuItem = new ToolStripMenuItem();
                viewSubmenuItem.Text = TStrings.GetString("s100103");
                viewSubmenuItem.Name = "mnuView";
                viewSubmenuItem.Enabled = true;
                viewSubmenuItem.Checked = false;
                viewSubmenuItem.ShortcutKeys = Keys.Alt | Keys.V;

                viewSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                viewSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                thisMenuStrip.Items.Add(viewSubmenuItem);
                
                AddViewChangeMenuItem(viewSubmenuItem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateViewMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds the Reports top-level menu with Alt+R. Its entries depend on the mode:
        /// "BasicOnline" gets two reports, and any other mode gets five.
        /// </summary>
        private void CreateReportsMenuItem(string currentmode)
        {
            try
            {
                ToolStripMenuItem reportsSubmenuItem = new ToolStripMenuItem();
                reportsSubmenuItem.Text = TStrings.GetString("s100346");
                reportsSubmenuItem.Name = "mnuReports";
                reportsSubmenuItem.Enabled = true;
                reportsSubmenuItem.Checked = false;
                reportsSubmenuItem.ShortcutKeys = Keys.Alt | Keys.R;

                reportsSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                reportsSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                thisMenuStrip.Items.Add(reportsSubmenuItem);
                
                // Reached only from the "BasicOnline" and "AdvancedOnline" builders. Only
                // "BasicOnline" contains this text, so "AdvancedOnline" takes the else branch.
                if (currentmode.Contains("BasicOnline"))
                {
                    AddAshraeReportMenuItem(reportsSubmenuItem);
                    AddEventLogsReportMenuItem(reportsSubmenuItem);
                }
                else
                {
                    // This full list fixes the on-screen order of the reports: Chiller, Ashrae,
                    // Alarms, LLID binding, Event logs.
                    AddChillerReportMenuItem(reportsSubmenuItem);
                    AddAshraeReportMenuItem(reportsSubmenuItem);
                    AddAlarmsReportMenuItem(reportsSubmenuItem);
                    AddLLIDBindingReportMenuItem(reportsSubmenuItem);
                    AddEventLogsReportMenuItem(reportsSubmenuItem);
                }   
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateReportsMenuItem - " +err.Message);
            }
        }

        /// <summary>
        /// Adds the Utilities top-level menu with Alt+U, then fills it from the plugin lists.
        /// Callers invoke it only after ArePluginsLoaded returns true. The top-level item is still
        /// added when the branch below contributes nothing.
        /// </summary>
        private void CreateUtilitiesMenuItem(string currentmode)
        {
            try
            {
                ToolStripMenuItem utilitiesSubmenuItem = new ToolStripMenuItem();
                utilitiesSubmenuItem.Text = TStrings.GetString("s100372");
                utilitiesSubmenuItem.Name = "mnuUtilities";
                utilitiesSubmenuItem.Enabled = true;
                utilitiesSubmenuItem.Checked = false;
                utilitiesSubmenuItem.ShortcutKeys = Keys.Alt | Keys.U;

                utilitiesSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                utilitiesSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                // The menu is added before any checks. For example, in "AdvancedOffline" mode with
                // no graphing plugins but some status plugins, Utilities appears with an empty
                // drop-down.
                thisMenuStrip.Items.Add(utilitiesSubmenuItem);

                // The offline branch is all-or-nothing on graphing plugins. Datalog, the
                // controller group, the TGP conversion entry and the graphic utility entry are all
                // skipped when that list is empty.
                if (currentmode.Contains("AdvancedOffline"))
                {
                    // With at least one graphing plugin, the order is Datalog, separator, an
                    // optional Controller group with its own separator, then TGP conversion and
                    // graphic utility.
                    if (PluginManager.GraphingPluginsArray.Count > 0)
                    {
                        AddDatalogMenuItem(utilitiesSubmenuItem);
                        
                        AddMenuSeparatorItem(utilitiesSubmenuItem);
                        // Both separators are named "mnuSep1", so when this block runs the
                        // drop-down holds two items with that name. A lookup by that key finds the
                        // first one.
                        if (PluginManager.ControllerPluginsArray.Count > 0)
                        {
                            AddControllerMenuItem(utilitiesSubmenuItem);
                            AddMenuSeparatorItem(utilitiesSubmenuItem);
                        }
                        
                        AddTGPConversionUtilityMenuItem(utilitiesSubmenuItem);

                        AddGraphicUtilityMenuItem(utilitiesSubmenuItem);
                    }
                }
                else
                {
                    // The online and "BasicOffline" branch adds one submenu per non-empty plugin
                    // list, in the order Status, Datalog, Controller, Equipment.
                    if (PluginManager.StatusPluginsArray.Count > 0)
                    {
                        AddStatusMenuItem(utilitiesSubmenuItem);
                    }
                    // A non-empty graphing list is necessary but not sufficient for Datalog. The
                    // test inside also requires an allowed mode and an unlimited license.
                    if (PluginManager.GraphingPluginsArray.Count > 0)
                    {
                        // For example, "SCOnline" with License_Unlimited adds Datalog, while
                        // "BasicOnline" or "BasicOffline" never does, whatever the license. The
                        // mode is matched with Contains.
                        if ((currentmode.Contains("AdvancedOnline") || currentmode.Contains("UC400Online") || currentmode.Contains("SCOnline")) && PluginHead.Plugins.ActiveLicenseType.Equals(LicenseType.License_Unlimited))
                        {
                            AddDatalogMenuItem(utilitiesSubmenuItem);
                        }
                    }
                    // Controller entries are added whenever the list is non-empty, independent of
                    // mode or license.
                    if (PluginManager.ControllerPluginsArray.Count > 0)
                    {
                        AddControllerMenuItem(utilitiesSubmenuItem);
                    }
                    
                    // Equipment comes last in this branch and likewise depends only on the list
                    // being non-empty.
                    if (PluginManager.EquipmentPluginsArray.Count > 0)
                    {
                        AddEquipmentMenuItem(utilitiesSubmenuItem);
                    }
                }
            }

            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateUtilitiesMenuItem - " +err.Message);
            }
        }

        /// <summary>
        /// Adds the Preferences top-level menu with Alt+P, holding the single user-preferences
        /// entry. Every builder except the UC400 and error ones calls it.
        /// </summary>
        private void CreatePreferencesMenuItem()
        {
            try
            {
                ToolStripMenuItem preferencesSubmenuItem = new ToolStripMenuItem();
                preferencesSubmenuItem.Text = TStrings.GetString("s100351");
                preferencesSubmenuItem.Name = "mnuPreferences";
                preferencesSubmenuItem.Enabled = true;
                preferencesSubmenuItem.Checked = false;
                preferencesSubmenuItem.ShortcutKeys = Keys.Alt | Keys.P;

                preferencesSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                preferencesSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);
                
                thisMenuStrip.Items.Add(preferencesSubmenuItem);

                AddUserPreferencesMenuItem(preferencesSubmenuItem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreatePreferencesMenuItem - " +err.Message);
            }
        }

        /// <summary>
        /// Adds Tools only when a device is present, and removes it again if it ends up with no
        /// entries. This prevents an empty top-level menu from being clickable.
        /// </summary>
        private void CreateToolsMenuItem()
        {
            try
            {
                // With no current device, nothing is added and the method returns without logging.
                IDevice theDevice = PluginHead.Plugins.Device;
                if (theDevice != null)
                {
                    ToolStripMenuItem toolsSubmenuItem = new ToolStripMenuItem();
                    toolsSubmenuItem.Text = TStrings.GetString("s100370");
                    toolsSubmenuItem.Name = "mnuTools";
                    toolsSubmenuItem.Enabled = true;
                    toolsSubmenuItem.Checked = false;
                    toolsSubmenuItem.ShortcutKeys = Keys.Alt | Keys.T;

                    toolsSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                    toolsSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                    // Tools is added to the strip first, so the emptiness check below has to
                    // remove it explicitly.
                    thisMenuStrip.Items.Add(toolsSubmenuItem);

                    //Device Discovery is offered regardless of the connect status.
                    if (PluginHead.Plugins.Connection.DeviceURI == theDevice.ConnectionInfo.DeviceURI)
                    {
                        // Device discovery is offered only when the active connection's DeviceURI
                        // matches the device's own and the device reports MSTP discovery support.
                        // Otherwise Tools stays empty and is removed.
                        if (theDevice.SupportsMSTPDiscovery())
                            AddDeviceDiscoveryMenuItem(toolsSubmenuItem);
                    }

                    //If the tools menu has no items then remove it so it can't be clicked on
                    if (toolsSubmenuItem.DropDownItems.Count < 1)
                        thisMenuStrip.Items.Remove(toolsSubmenuItem);
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateToolsMenuItem - " +err.Message);
            }
        }

        /// <summary>
        /// Adds the Help top-level menu with Alt+H. Technical info comes first and About second.
        /// Every builder ends with this call, so Help is always the rightmost menu.
        /// </summary>
        private void CreateHelpMenuItem()
        {
            try
            {
                ToolStripMenuItem helpSubmenuItem = new ToolStripMenuItem();
                helpSubmenuItem.Text = TStrings.GetString("s100353");
                helpSubmenuItem.Name = "mnuHelp";
                helpSubmenuItem.Enabled = true;
                helpSubmenuItem.Checked = false;
                helpSubmenuItem.ShortcutKeys = Keys.Alt | Keys.H;

                helpSubmenuItem.MouseHover += new EventHandler(MenuItem_MouseHover);
                helpSubmenuItem.MouseLeave += new EventHandler(MenuItem_MouseLeave);

                thisMenuStrip.Items.Add(helpSubmenuItem);
                
                AddSpecificTechInfoMenuItem(helpSubmenuItem);

                AddAboutMenuItem(helpSubmenuItem);                       
            }

            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.CreateHelpMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Builds a New submenu (Ctrl+N) holding one child entry with Ctrl+U. Only the child is
        /// wired to Menu_Click, because the parent only opens the drop-down.
        /// </summary>
        private void AddNewMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem newSubmenuitem = new ToolStripMenuItem();
                newSubmenuitem.Text = TStrings.GetString("s100801");
                newSubmenuitem.Name = "mnuNewMain";
                newSubmenuitem.Enabled = true;
                newSubmenuitem.Checked = false;
                newSubmenuitem.ShortcutKeys = Keys.Control | Keys.N;

                ToolStripMenuItem subSubMenuitem = new ToolStripMenuItem();
                subSubMenuitem.Text = TStrings.GetString("s100803");
                subSubMenuitem.Name = "mnuUC400New";
                subSubMenuitem.Enabled = true;
                subSubMenuitem.Checked = false;
                subSubMenuitem.ShortcutKeys = Keys.Control | Keys.U;
                ClickEvents(subSubMenuitem);

                newSubmenuitem.DropDownItems.Add(subSubMenuitem);

                subMenuitem.DropDownItems.Add(newSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddConnectMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends an Open entry with Ctrl+O, wired to the form's shared click handler.
        /// </summary>
        private void AddOpenMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem openSubmenuitem = new ToolStripMenuItem();
                openSubmenuitem.Text = TStrings.GetString("s100802");
                openSubmenuitem.Name = "mnuOpenMain";
                openSubmenuitem.Enabled = true;
                openSubmenuitem.Checked = false;
                openSubmenuitem.ShortcutKeys = Keys.Control | Keys.O;
                ClickEvents(openSubmenuitem);

                subMenuitem.DropDownItems.Add(openSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddConnectMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a Save entry with Ctrl+S, wired to the shared click handler.
        /// </summary>
        private void AddSaveMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem saveSubmenuitem = new ToolStripMenuItem();
                saveSubmenuitem.Text = TStrings.GetString("s100904");
                saveSubmenuitem.Name = "mnuSaveMain";
                saveSubmenuitem.Enabled = true;
                saveSubmenuitem.Checked = false;
                saveSubmenuitem.ShortcutKeys = Keys.Control | Keys.S;
                ClickEvents(saveSubmenuitem);

                subMenuitem.DropDownItems.Add(saveSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddSaveMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a Save As entry. It has no shortcut key, unlike Save.
        /// </summary>
        private void AddSaveAsMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem saveAsSubmenuitem = new ToolStripMenuItem();
                saveAsSubmenuitem.Text = TStrings.GetString("s100905");
                saveAsSubmenuitem.Name = "mnuSaveAsMain";
                saveAsSubmenuitem.Enabled = true;
                saveAsSubmenuitem.Checked = false;
                ClickEvents(saveAsSubmenuitem);

                subMenuitem.DropDownItems.Add(saveAsSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddSaveAsMenuItem - " + err.Message);
            }
        }
        
        /// <summary>
        /// Appends the Connect entry to File. CreateFileMenuItem calls it in every mode except
        /// error mode.
        /// </summary>
        private void AddConnectMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem connectSubmenuitem = new ToolStripMenuItem();
                connectSubmenuitem.Text = TStrings.GetString("s100344");
                connectSubmenuitem.Name = "mnuConnectMain";
                connectSubmenuitem.Enabled = true;
                connectSubmenuitem.Checked = false;
                // Connect takes Ctrl+C as its shortcut key.
                connectSubmenuitem.ShortcutKeys = Keys.Control | Keys.C;
                ClickEvents(connectSubmenuitem);

                subMenuitem.DropDownItems.Add(connectSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddConnectMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a Disconnect entry with Ctrl+D, wired to the shared click handler.
        /// </summary>
        private void AddDisconnectMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem disconnectSubmenuitem = new ToolStripMenuItem();
                disconnectSubmenuitem.Text = TStrings.GetString("s100345");
                disconnectSubmenuitem.Name = "mnuDisconnectMain";
                disconnectSubmenuitem.Enabled = true;
                disconnectSubmenuitem.Checked = false;
                disconnectSubmenuitem.ShortcutKeys = Keys.Control | Keys.D;
                ClickEvents(disconnectSubmenuitem);

                subMenuitem.DropDownItems.Add(disconnectSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddDisconnectMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends Exit, the one File entry present in every mode, error mode included.
        /// </summary>
        private void AddExitMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem exitSubmenuitem = new ToolStripMenuItem();
                exitSubmenuitem.Text = TStrings.GetString("s100343");
                exitSubmenuitem.Name = "mnuExit";
                exitSubmenuitem.Enabled = true;
                exitSubmenuitem.Checked = false;
                // Exit takes Ctrl+X as its shortcut key.
                exitSubmenuitem.ShortcutKeys = Keys.Control | Keys.X;
                ClickEvents(exitSubmenuitem);

                subMenuitem.DropDownItems.Add(exitSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddExitMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the user-preferences entry under Preferences with Ctrl+P. Its name,
        /// "mnuUserPreferences", is how it is identified.
        /// </summary>
        private void AddUserPreferencesMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem orgSetupSubmenuitem = new ToolStripMenuItem();
                orgSetupSubmenuitem.Text = TStrings.GetString("s100352");
                orgSetupSubmenuitem.Name = "mnuUserPreferences";
                orgSetupSubmenuitem.Enabled = true;
                orgSetupSubmenuitem.Checked = false;
                orgSetupSubmenuitem.ShortcutKeys = Keys.Control | Keys.P;
                ClickEvents(orgSetupSubmenuitem);

                subMenuitem.DropDownItems.Add(orgSetupSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddUserPreferencesMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends an Activate entry without a shortcut key, wired to the shared click handler.
        /// </summary>
        private void AddActivateMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem activateSubmenuitem = new ToolStripMenuItem();
                activateSubmenuitem.Text = TStrings.GetString("s100912");
                activateSubmenuitem.Name = "mnuActivate";
                activateSubmenuitem.Enabled = true;
                activateSubmenuitem.Checked = false;
                ClickEvents(activateSubmenuitem);

                subMenuitem.DropDownItems.Add(activateSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddActivateMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends About under Help with Ctrl+A. It is added after technical info, so it is the
        /// last Help entry.
        /// </summary>
        private void AddAboutMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem aboutSubmenuitem = new ToolStripMenuItem();
                aboutSubmenuitem.Text = TStrings.GetString("s100354");
                aboutSubmenuitem.Name = "mnuAbout";
                aboutSubmenuitem.Enabled = true;
                aboutSubmenuitem.Checked = false;
                aboutSubmenuitem.ShortcutKeys = Keys.Control | Keys.A;
                ClickEvents(aboutSubmenuitem);

                subMenuitem.DropDownItems.Add(aboutSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddAboutMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the technical-info entry under Help with Ctrl+I, as the first Help entry.
        /// </summary>
        private void AddSpecificTechInfoMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem specificTechInfoSubmenuitem = new ToolStripMenuItem();
                specificTechInfoSubmenuitem.Text = TStrings.GetString("s100355");
                specificTechInfoSubmenuitem.Name = "mnuSpecificTechInfo";
                specificTechInfoSubmenuitem.Enabled = true;
                specificTechInfoSubmenuitem.Checked = false;
                specificTechInfoSubmenuitem.ShortcutKeys = Keys.Control | Keys.I;
                ClickEvents(specificTechInfoSubmenuitem);

                subMenuitem.DropDownItems.Add(specificTechInfoSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddSpecificTechInfoMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds a Status submenu with one child per status plugin. The parent itself is not wired
        /// to Menu_Click; only the children are.
        /// </summary>
        private void AddStatusMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem statusSubmenuitem = new ToolStripMenuItem();
                statusSubmenuitem.Text = TStrings.GetString("s100373");
                statusSubmenuitem.Name = "mnuStatus";
                statusSubmenuitem.Enabled = true;
                statusSubmenuitem.Checked = false;

                // The parent is attached before the loop. If a cast or lookup fails partway, the
                // submenu keeps the children added so far, and the rest are skipped once the
                // exception is logged.
                subMenuitem.DropDownItems.Add(statusSubmenuitem);

                // Every element of StatusPluginsArray is cast to ControllerPluginsInfo. Any other
                // type throws InvalidCastException, which ends the loop.
                for (int i = 0; i < PluginManager.StatusPluginsArray.Count; i++)
                {
                    // topTabText is a string key, not display text. It goes through
                    // TStrings.GetString so the entry appears in the current language.
                    string pluginTopTabText = ((ControllerPluginsInfo)PluginManager.StatusPluginsArray[i]).topTabText;
                    string menuItemTextToAdd = TStrings.GetString(pluginTopTabText);

                    string pluginName = ((ControllerPluginsInfo)PluginManager.StatusPluginsArray[i]).pluginName;
                    
                    AddMenuItem(pluginName, menuItemTextToAdd, statusSubmenuitem);
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddStatusMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds a Datalog submenu with one child per graphing plugin, built the same way as the
        /// Status submenu. Its label comes from its own string key.
        /// </summary>
        private void AddDatalogMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem datalogSubmenuitem = new ToolStripMenuItem();
                datalogSubmenuitem.Text = TStrings.GetString("s100378");
                datalogSubmenuitem.Name = "mnuDatalog";
                datalogSubmenuitem.Enabled = true;
                datalogSubmenuitem.Checked = false;

                subMenuitem.DropDownItems.Add(datalogSubmenuitem);

                for (int i = 0; i < PluginManager.GraphingPluginsArray.Count; i++)
                {
                    string pluginTopTabText = ((ControllerPluginsInfo)PluginManager.GraphingPluginsArray[i]).topTabText;
                    string menuItemTextToAdd = TStrings.GetString(pluginTopTabText);

                    string pluginName = ((ControllerPluginsInfo)PluginManager.GraphingPluginsArray[i]).pluginName;
                    

                    AddMenuItem(pluginName, menuItemTextToAdd, datalogSubmenuitem);
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddDatalogMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds a Controller submenu with one child per controller plugin. Each child is named
        /// after its plugin and labelled from the plugin's translated tab text.
        /// </summary>
        private void AddControllerMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem controllerSubmenuitem = new ToolStripMenuItem();
                controllerSubmenuitem.Text = TStrings.GetString("s100381");
                controllerSubmenuitem.Name = "mnuController";
                controllerSubmenuitem.Enabled = true;
                controllerSubmenuitem.Checked = false;

                subMenuitem.DropDownItems.Add(controllerSubmenuitem);

                for (int i = 0; i < PluginManager.ControllerPluginsArray.Count; i++)
                {
                    string pluginTopTabText = ((ControllerPluginsInfo)PluginManager.ControllerPluginsArray[i]).topTabText;
                    string menuItemTextToAdd = TStrings.GetString(pluginTopTabText);

                    string pluginName = ((ControllerPluginsInfo)PluginManager.ControllerPluginsArray[i]).pluginName;
                    

                    AddMenuItem(pluginName, menuItemTextToAdd, controllerSubmenuitem);
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddControllerMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds an Equipment submenu with one child per equipment plugin, using the same
        /// cast-translate-add loop as the other plugin submenus.
        /// </summary>
        private void AddEquipmentMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem equipmentSubmenuitem = new ToolStripMenuItem();
                equipmentSubmenuitem.Text = TStrings.GetString("s100384");
                equipmentSubmenuitem.Name = "mnuEquipment";
                equipmentSubmenuitem.Enabled = true;
                equipmentSubmenuitem.Checked = false;

                subMenuitem.DropDownItems.Add(equipmentSubmenuitem);

                for (int i = 0; i < PluginManager.EquipmentPluginsArray.Count; i++)
                {
                    string pluginTopTabText = ((ControllerPluginsInfo)PluginManager.EquipmentPluginsArray[i]).topTabText;
                    string menuItemTextToAdd = TStrings.GetString(pluginTopTabText);

                    string pluginName = ((ControllerPluginsInfo)PluginManager.EquipmentPluginsArray[i]).pluginName;
                    

                    AddMenuItem(pluginName, menuItemTextToAdd, equipmentSubmenuitem);
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddEquipmentMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Shared by the four plugin submenus to create one clickable child. This method is static
        /// because it needs only the static ClickEvents.
        /// </summary>
        private static void AddMenuItem(string pluginName, string menuItemToAdd, ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem submenuitem = new ToolStripMenuItem();
                submenuitem.Text = menuItemToAdd;
                // Unlike the fixed entries, which use "mnu" names, a plugin entry takes the
                // plugin's own name. That name is what tells one plugin entry from another under
                // the same submenu.
                submenuitem.Name = pluginName;
                submenuitem.Enabled = true;
                submenuitem.Checked = false;
                // The handler is bound before the item joins the drop-down. If binding fails, the
                // entry is still added but does nothing when clicked.
                ClickEvents(submenuitem);

                subMenuitem.DropDownItems.Add(submenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the single entry under View, wired to the shared click handler, with no shortcut
        /// key.
        /// </summary>
        private void AddViewChangeMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem viewChangeSubmenuitem = new ToolStripMenuItem();
                viewChangeSubmenuitem.Text = TStrings.GetString("s100392");
                viewChangeSubmenuitem.Name = "mnuViewChange";
                viewChangeSubmenuitem.Enabled = true;
                viewChangeSubmenuitem.Checked = false;
                ClickEvents(viewChangeSubmenuitem);

                subMenuitem.DropDownItems.Add(viewChangeSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddViewChangeMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the Ashrae report entry. Both Reports branches include it, in second position in
        /// the full list and first in the basic one.
        /// </summary>
        private void AddAshraeReportMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem ashraeSubmenuitem = new ToolStripMenuItem();
                ashraeSubmenuitem.Text = TStrings.GetString("s100348");
                ashraeSubmenuitem.Name = "mnuAshraeReport";
                ashraeSubmenuitem.Enabled = true;
                ashraeSubmenuitem.Checked = false;
                ClickEvents(ashraeSubmenuitem);

                subMenuitem.DropDownItems.Add(ashraeSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddAshraeReportMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the event-log report entry. Both Reports branches include it, always as the last
        /// report.
        /// </summary>
        private void AddEventLogsReportMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem eventlogsSubmenuitem = new ToolStripMenuItem();
                eventlogsSubmenuitem.Text = TStrings.GetString("s100516");
                eventlogsSubmenuitem.Name = "mnuEventLogsReport";
                eventlogsSubmenuitem.Enabled = true;
                eventlogsSubmenuitem.Checked = false;
                ClickEvents(eventlogsSubmenuitem);

                subMenuitem.DropDownItems.Add(eventlogsSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddEventLogsReportMenuItem - " + err.Message);
            }
        }


        /// <summary>
        /// Appends the Chiller report entry. It appears only in the full Reports list, where it
        /// comes first.
        /// </summary>
        private void AddChillerReportMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem chillerSubmenuitem = new ToolStripMenuItem();
                chillerSubmenuitem.Text = TStrings.GetString("s100347");
                chillerSubmenuitem.Name = "mnuChillerReport";
                chillerSubmenuitem.Enabled = true;
                chillerSubmenuitem.Checked = false;
                ClickEvents(chillerSubmenuitem);

                subMenuitem.DropDownItems.Add(chillerSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddChillerReportMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the Alarms report entry, present only in the full Reports list.
        /// </summary>
        private void AddAlarmsReportMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem alarmSubmenuitem = new ToolStripMenuItem();
                alarmSubmenuitem.Text = TStrings.GetString("s100349");
                alarmSubmenuitem.Name = "mnuAlarmsReport";
                alarmSubmenuitem.Enabled = true;
                alarmSubmenuitem.Checked = false;
                ClickEvents(alarmSubmenuitem);

                subMenuitem.DropDownItems.Add(alarmSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddAlarmsReportMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the LLID binding report entry, present only in the full Reports list, just
        /// before the event logs.
        /// </summary>
        private void AddLLIDBindingReportMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem llidSubmenuitem = new ToolStripMenuItem();
                llidSubmenuitem.Text = TStrings.GetString("s100350");
                llidSubmenuitem.Name = "mnuLLIDBindingReport";
                llidSubmenuitem.Enabled = true;
                llidSubmenuitem.Checked = false;
                ClickEvents(llidSubmenuitem);

                subMenuitem.DropDownItems.Add(llidSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddLLIDBindingReportMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a retrieve-data-recorder entry wired to the shared click handler, with no
        /// shortcut key.
        /// </summary>
        private void AddRetrieveDataRecorderMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem retrieveSubmenuitem = new ToolStripMenuItem();
                retrieveSubmenuitem.Text = TStrings.GetString("s100371");
                retrieveSubmenuitem.Name = "mnuRetrieveDataRecorder";
                retrieveSubmenuitem.Enabled = true;
                retrieveSubmenuitem.Checked = false;
                ClickEvents(retrieveSubmenuitem);

                subMenuitem.DropDownItems.Add(retrieveSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddRetrieveDataRecorderMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a retrieve-data-logs entry wired to the shared click handler, with no shortcut
        /// key.
        /// </summary>
        private void AddRetrieveDataLogsMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem retrievelogSubmenuitem = new ToolStripMenuItem();
                retrievelogSubmenuitem.Text = TStrings.GetString("s100511");
                retrievelogSubmenuitem.Name = "mnuRetrieveDataLogs";
                retrievelogSubmenuitem.Enabled = true;
                retrievelogSubmenuitem.Checked = false;
                ClickEvents(retrievelogSubmenuitem);

                subMenuitem.DropDownItems.Add(retrievelogSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddRetrieveDataLogsMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Adds a horizontal divider to a drop-down. Dividers take no click handler.
        /// </summary>
        private static void AddMenuSeparatorItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripSeparator separator = new ToolStripSeparator();
                // Every divider gets this same name, so the name cannot tell two dividers in one
                // drop-down apart.
                separator.Name = "mnuSep1";

                subMenuitem.DropDownItems.Add(separator);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddMenuSeparatorItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends an entry named "mnuTgp2", wired to the shared click handler.
        /// </summary>
        private void AddTGPMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem tgpSubmenuitem = new ToolStripMenuItem();
                tgpSubmenuitem.Text = TStrings.GetString("s100108");
                tgpSubmenuitem.Name = "mnuTgp2";
                tgpSubmenuitem.Enabled = true;
                tgpSubmenuitem.Checked = false;
                ClickEvents(tgpSubmenuitem);

                subMenuitem.DropDownItems.Add(tgpSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddTGPMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the TGP conversion entry, which the offline Utilities branch adds after any
        /// controller group.
        /// </summary>
        private void AddTGPConversionUtilityMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem tgpConversionSubmenuitem = new ToolStripMenuItem();
                tgpConversionSubmenuitem.Text = TStrings.GetString("s100614");
                tgpConversionSubmenuitem.Name = "mnuTGPConvertionUtility";
                tgpConversionSubmenuitem.Enabled = true;
                tgpConversionSubmenuitem.Checked = false;
                ClickEvents(tgpConversionSubmenuitem);

                subMenuitem.DropDownItems.Add(tgpConversionSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddTGPConversionUtilityMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the graphic-utility entry. It is the last entry in the offline Utilities menu.
        /// </summary>
        private void AddGraphicUtilityMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem graphicUtilitySubmenuitem = new ToolStripMenuItem();
                graphicUtilitySubmenuitem.Text = TStrings.GetString("s100596");
                graphicUtilitySubmenuitem.Name = "mnuGraphicUtilityEditor";
                graphicUtilitySubmenuitem.Enabled = true;
                graphicUtilitySubmenuitem.Checked = false;
                ClickEvents(graphicUtilitySubmenuitem);

                subMenuitem.DropDownItems.Add(graphicUtilitySubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddGraphicUtilityMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a file-transfer entry wired to the shared click handler, with no shortcut key.
        /// </summary>
        private void AddFileTransferMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem fileTransferSubmenuitem = new ToolStripMenuItem();
                fileTransferSubmenuitem.Text = TStrings.GetString("s100129");
                fileTransferSubmenuitem.Name = "mnuTransferFiles";
                fileTransferSubmenuitem.Enabled = true;
                fileTransferSubmenuitem.Checked = false;
                ClickEvents(fileTransferSubmenuitem);

                subMenuitem.DropDownItems.Add(fileTransferSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddFileTransferMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends a backup-and-restore entry named "mnuBackupDevices", wired to the shared click
        /// handler.
        /// </summary>
        private void AddBackupRestoreMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem retrieveSubmenuitem = new ToolStripMenuItem();
                retrieveSubmenuitem.Text = TStrings.GetString("s100126");
                retrieveSubmenuitem.Name = "mnuBackupDevices";
                retrieveSubmenuitem.Enabled = true;
                retrieveSubmenuitem.Checked = false;
                ClickEvents(retrieveSubmenuitem);

                subMenuitem.DropDownItems.Add(retrieveSubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddBackupRestoreMenuItem - " + err.Message);
            }
        }

        /// <summary>
        /// Appends the device-discovery entry. Tools is kept on the strip only when this entry has
        /// been added.
        /// </summary>
        private void AddDeviceDiscoveryMenuItem(ToolStripMenuItem subMenuitem)
        {
            try
            {
                ToolStripMenuItem deviceDiscoverySubmenuitem = new ToolStripMenuItem();
                deviceDiscoverySubmenuitem.Text = TStrings.GetString("s200021");
                deviceDiscoverySubmenuitem.Name = "mnuDeviceDiscovery";
                deviceDiscoverySubmenuitem.Enabled = true;
                deviceDiscoverySubmenuitem.Checked = false;
                ClickEvents(deviceDiscoverySubmenuitem);

                subMenuitem.DropDownItems.Add(deviceDiscoverySubmenuitem);
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.AddDeviceDiscoveryMenuItem - " + err.Message);
            }
        }

        // CLICK events are handled in one single place.
        private static void ClickEvents(ToolStripMenuItem menuItem)
        {
            try
            {
                // Binds to the form stored by the most recent constructor. If no DynamicMenu has
                // been constructed, the target is null, and binding throws before the handler is
                // attached.
                object obj1 = myForm;
                Delegate obj2;
                string text1 = "Menu_Click";

                // The method is looked up by name on the form at run time, ignoring case. If the
                // form has no method matching the EventHandler signature, CreateDelegate throws,
                // the error is logged, and the item has no click behaviour.
                obj2 = Delegate.CreateDelegate(typeof(EventHandler), obj1, text1, true);
		// The cast succeeds because the delegate was created for typeof(EventHandler). Every wired
		// item raises the same method, which receives the clicked item as sender.
		menuItem.Click += (EventHandler) obj2;
            }

            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.ClickEvents - " + err.Message);
            }
        }

        /// <summary>
        /// The Utilities gate checks all four plugin lists, so one plugin of any kind is enough.
        /// For example, zero status, zero graphing, two controller and zero equipment plugins gives
        /// true.
        /// </summary>
        private static bool ArePluginsLoaded()
        {
            try
            {
                // Short-circuit evaluation stops at the first non-empty list. If reading any list
                // throws, the method logs the error and reports no plugins.
                if (PluginManager.StatusPluginsArray.Count > 0 ||
                    PluginManager.GraphingPluginsArray.Count > 0 ||
                    PluginManager.ControllerPluginsArray.Count > 0 ||
                    PluginManager.EquipmentPluginsArray.Count > 0)
                {
                    return true;
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteErrorLogItem("DynamicMenu.ArePluginsLoaded - " + err.Message);
            }

            // Reached when every list is empty or a read failed. Callers then skip Utilities
            // entirely.
            return false;
        }

        /// <summary>
        /// Attached only to top-level menus. It switches their text to black while hovered, against
        /// the white text the builders set on the strip.
        /// </summary>
        void MenuItem_MouseHover(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem m = sender as ToolStripMenuItem;
                m.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Restores white, the colour every builder gives the strip, when the pointer leaves a
        /// top-level menu.
        /// </summary>
        void MenuItem_MouseLeave(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem m = sender as ToolStripMenuItem;
                m.ForeColor = Color.White;
            }
        }
    }
}
