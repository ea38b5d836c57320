/*
 * Settings page for a unit controller. It loads the device's configuration into editable fields,
 * tracks which fields differ from the stored values and writes the differences back. The Load
 * event posts start, which sets up strings and icons, builds one unit combo box per shown
 * dimension and one radio button per unit system, then runs bwObjectRead; that worker's completion
 * calls LoadControls to fill the fields. Each edit handler recomputes a per-area change flag and
 * calls EnableButtons, which turns Save and Cancel on while any flag is set. SaveChanges validates
 * the input, stages values into m_Config and runs bwSaveConfig under a modal progress window; the
 * completion handler reloads the fields and clears the flags. Every handler shares
 * controlLoadInProgress, so values the code sets itself are not counted as user edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using FenraNor;

using Functions;
using Functions.Utilities;

using OPSupport;
using OPSupport.App;

using PluginInterface;

using SkinControls;

using Melremex.TTU.Data;
using Melremex.TTU.Data.Config;
using Melremex.TracerTU.Help;
using Melremex.TracerTU.Strings;

using TObjectModel.TObjectMgr;

using Weeks = Melremex.TTU.Data.RecurrenceValues.Weeks;
using Days = Melremex.TTU.Data.RecurrenceValues.Days;
using Months = Melremex.TTU.Data.RecurrenceValues.Months;

namespace Plugin_Settings_Base_Module_Config
{
    public partial class UC400ctlConfig : UserControl , IConfigSaveToFile
    {
        #region Construction
        /// <summary>
        /// Needs a plugin whose Host.Device implements IUCDevice, because the cast below throws
        /// otherwise. Only plugin, host, device and string resources are wired here. Everything
        /// that reads the configuration is deferred to start, which runs after the control has
        /// loaded.
        /// </summary>
        public UC400ctlConfig(IPlugin plugin)
        {
            m_Plugin = plugin;
            m_Host = plugin.Host;
            m_UCDevice = (IUCDevice)m_Host.Device;
            InitializeComponent();
            // For right-to-left regional cultures the four pickers get custom formats with their
            // fields written in reverse order. For example, the time picker's format lists the
            // am/pm designator first, then seconds, minutes and hours.
            if (Utilities_Globalization.RegionalCulture.TextInfo.IsRightToLeft)
            {
                dtServerDate.CustomFormat = " yyyy ,dd MMMM , dddd";
                dtServerTime.CustomFormat = "tt ss:mm:hh";
                dt_DaylightStart.CustomFormat = "tt mm:hh";
                dt_DaylightEnd.CustomFormat = "tt mm:hh";
            }
            // Replaces the field's default "en" culture with the regional one. resetLanguage may
            // replace it again with the host's language choice, and every later GetString call
            // passes whichever culture is current.
            thisCulture = Utilities_Globalization.getCulturalInfo();
            // A file-based ResourceManager reads .resources files with this base name from the
            // I18N Resources folder beside the executable. All label, title, tooltip and message
            // text in this control comes from it.
            m_stringRes = ResourceManager.CreateFileBasedResourceManager("Settings_Base_Module_Config", Application.StartupPath + "\\I18N Resources", null);
            tuPageHeaderControl.DisableMouseHover = true;
        }
        #endregion
        #region Members

        #region Methods
        /// <summary>
        /// Gives the expand, collapse, reset, save and cancel buttons their tooltips from the
        /// resource file, after passing each string through the shared string cleaner. Any failure,
        /// such as a missing resource, is reported through the host's error dialog rather than
        /// thrown.
        /// </summary>
        private void installHelpLinks()
        {
            try
            {
                toolTip.SetToolTip(expandAllBitmapButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString(@"s100003", thisCulture)));
                toolTip.SetToolTip(collapseAllBitmapButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString(@"s100004", thisCulture)));
                toolTip.SetToolTip(btnReset, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString(@"s100035", thisCulture)));
                toolTip.SetToolTip(saveButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString(@"s100036", thisCulture)));
                toolTip.SetToolTip(cancelButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString(@"s100037", thisCulture)));
            }
            catch (Exception ec)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ec.Message);
            }
        }
        /// <summary>
        /// Switches the thread's UI culture and thisCulture to the host's language only when its
        /// two-letter code differs from the current one. It then always relabels the page through
        /// resetUI, so the labels follow the culture even when nothing was switched.
        /// </summary>
        private void resetLanguage()
        {
            try
            {
                string sCurrentLanguge = Utilities_Globalization.get2LetterISOLanguageName();
                if (!m_Host.languageSelection.Equals(sCurrentLanguge))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_Host.languageSelection);
                    thisCulture = new CultureInfo(m_Host.languageSelection);
                }
                resetUI();
            }
            catch (Exception e)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, e.Message);
            }
        }
        /// <summary>
        /// Sets every fixed caption from the resource file in thisCulture. The default-units group
        /// box is deliberately left with an empty caption.
        /// </summary>
        private void resetUI()
        {
            try
            {
                lblUnitName.Text = m_stringRes.GetString("s100002", thisCulture);
                expandAllBitmapButton.Text = m_stringRes.GetString("s100000", thisCulture);
                collapseAllBitmapButton.Text = m_stringRes.GetString("s100001", thisCulture);
                dateTimeDropDownPanel.Title = m_stringRes.GetString("s100005", thisCulture);
                lblServerDate.Text = m_stringRes.GetString("s100008", thisCulture);
                unitsDropDownPanel.Title = m_stringRes.GetString("s100009", thisCulture);
                protocolDropDownPanel.Title = m_stringRes.GetString("s100013", thisCulture);
                protocolLabel.Text = m_stringRes.GetString("s100014", thisCulture);
                unitSourceGroupBox.Text = m_stringRes.GetString("s100122", thisCulture);
                defaultUnitsGroupBox.Text = string.Empty;
                deviceIDGroupBox.Text = m_stringRes.GetString("s100015", thisCulture);
                currentDeviceIDLabel.Text = m_stringRes.GetString("s100016", thisCulture);
                softSetCheckBox.Text = m_stringRes.GetString("s100017", thisCulture);
                saveButton.Text = m_stringRes.GetString("s100161", thisCulture);
                cancelButton.Text = m_stringRes.GetString("s100020", thisCulture);
                rotaryDialSettingLabel.Text = m_stringRes.GetString("s100140", thisCulture);
                defaultDeviceIDLabel.Text = m_stringRes.GetString("s100141", thisCulture);
                // Starts empty so the rotary-dial label stays blank when the device has no About
                // data or reading it fails. PopulateProtocolInfo and btnReset_Click later copy
                // this label's text into the device-ID fields.
                string sRotaryDialValue = "";
                // The rotary read has its own try, so a failure here is only written to the
                // console and does not skip the remaining captions or raise the outer error
                // dialog.
                try
                {
                    if( m_Host.Device.About != null ) sRotaryDialValue = m_Host.Device.About.RotarySettings.Value.ToString();
                }catch( Exception ecc ){ Console.WriteLine( ecc.Message );}
                rotaryDialValue.Text = sRotaryDialValue;
            }
            catch (Exception e)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, e.Message);
            }
        }
        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Child panels are disposed explicitly,
        /// alongside the designer's components container, before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (components != null)
                        components.Dispose();
                    if (null != dateTimeDropDownPanel)
                        dateTimeDropDownPanel.Dispose();
                    if (null != unitsDropDownPanel)
                        unitsDropDownPanel.Dispose();
                    if (null != protocolDropDownPanel)
                        protocolDropDownPanel.Dispose();
                    if (mainflowLayoutPanel != null)
                        mainflowLayoutPanel.Dispose();
                    if (devicePanel != null)
                        devicePanel.Dispose();
                    if (null != actionPanel)
                        actionPanel.Dispose();
                    
                    if (devicePanel != null)
                        devicePanel.Dispose();
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }

        /// <summary>
        /// Loads the help icon as an embedded resource of SkinControls.dll from the Plugins\lib
        /// folder. When the image is not found, the button keeps its designer image; any exception
        /// goes to the host error dialog.
        /// </summary>
        public void initResources()
        {
            try
            {

                Image imgHelpIcon = Utilities_Assembly.getImageFromAssembly(Application.StartupPath + @"\Plugins\lib\SkinControls.dll", @"SkinControls.icon_graphic_files.screen_icons.icon_help.png");
                if (imgHelpIcon != null)
                    pageHelpButton.ImageNormal = imgHelpIcon;
            }
            catch (Exception e)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, e.Message);
            }
        }

        private void ctlMain_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        /// <summary>
        /// Stretches the device, table and flow panels to the control's width, then makes each
        /// collapsible panel 25 pixels narrower with a minimum height of 65. For example, a control
        /// 800 pixels wide gives panels 775 pixels wide.
        /// </summary>
        private void ResizeControls()
        {
            devicePanel.Width = Width;
            maintableLayoutPanel.Width = devicePanel.Width;
            mainflowLayoutPanel.Width = devicePanel.Width;

            int iWidth = mainflowLayoutPanel.Width - 25;

            dateTimeDropDownPanel.MinimumSize = new Size(iWidth, 65);
            unitsDropDownPanel.MinimumSize = new Size(iWidth, 65);                        
            protocolDropDownPanel.MinimumSize = new Size(iWidth, 65);

            dateTimeDropDownPanel.Width = iWidth;
            unitsDropDownPanel.Width = iWidth;           
            protocolDropDownPanel.Width = iWidth;
        }

        //Called initially when displaying the plugin.
        private void ctlMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Posting start asynchronously lets the Load event return first, so start runs
                // once the control exists and the message loop is free.
                ControlsHelper.InvokeAsynchronously(this, new MethodInvoker(start));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs the page set-up in a fixed order. Strings and icons come first. The panel list is
        /// filled next. m_Config is taken from the device before the unit controls are built. The
        /// read worker starts last, and its completion fills the controls. The finally-like loop
        /// after the try still runs when set-up fails, so the listed panels are shown collapsed
        /// either way.
        /// </summary>
        public void start()
        {
            CollapsablePanel cpnlObj = null;

            try
            {
                // Both the plugin and the host's active device start with no pending changes.
                // Load-time values are not user edits; the read worker's completion may set these
                // back to true when unit configuration is forced.
                m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = false;
                // The date/time panel and the Cancel button are used only in live mode.
                // Offline, Save takes Cancel's place further down.
                cancelButton.Visible = dateTimeDropDownPanel.Visible = (m_Host.ModeChoice == m_Host.ModeLive);
                Cursor = Cursors.WaitCursor;
                initResources();
                resetLanguage();
                installHelpLinks();
                Cursor = Cursors.Default;

                // filteredCategoryList names the panels that expand-all, collapse-all and the
                // visibility loop below act on. The units panel is listed in every mode, while the
                // date/time and protocol panels are added only in live mode.
                filteredCategoryList.Add(unitsDropDownPanel.Name);

                if (m_Host.ModeChoice == m_Host.ModeLive)
                {
                    filteredCategoryList.Add(dateTimeDropDownPanel.Name);
                    filteredCategoryList.Add(protocolDropDownPanel.Name);
                    // Only UC600-series devices get the time-zone and daylight-saving sub-panels,
                    // which SaveUC600TimeConfig and LoadDayLightSettings rely on.
                    if (m_UCDevice.DeviceType == OPSupport.DeviceType.UC600_Series)
                    {
                        this.dateTimeDropDownPanel.Controls.Add(this.customSingleBorderPanelTimeZone);
                        this.dateTimeDropDownPanel.Controls.Add(this.customSingleBorderPanelDayLight);
                    }
                }
                if (m_Host.ModeChoice == m_Host.ModeLive)
                {
                    // The connection address is kept for NotifyDeviceNameChange, which pairs it
                    // with the device name when setting the plugin title. Offline it stays null.
                    mServerAddress = m_Host.FacilityInfo.connectAddress;
                }
                else
                {
                    saveButton.Location = cancelButton.Location;
                }

                // Re-read here rather than trusted from the constructor, so the device current at
                // start time is the one used from now on.
                m_UCDevice = (IUCDevice)m_Host.Device;
                m_Config = m_UCDevice.Config;

                // Both builders must finish before bwObjectRead completes. LoadUnits and
                // LoadUnitSystem index m_unitsComboBoxMap and m_UnitSystemRadioMap by key, and a
                // missing entry would throw KeyNotFoundException.
                BuildUnitsGroup();
                BuildDimensionGroup();

                // The worker only decides hasPoints and, offline, captures the IMC configuration.
                // Its RunWorkerCompleted handler then calls LoadControls, so the fields are filled
                // after this method has returned.
                bwObjectRead.RunWorkerAsync();
                ResizeControls();

            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ex.Message);
                m_Host.disableNavigationButtonsAndMenus = false;
            }

            //Make sure all panels are visible
            foreach (string sPanelName in filteredCategoryList)
            {
                // Panels are found by name inside the flow layout. Names whose panel is not found
                // are skipped, and any panel that was expanded is collapsed before being shown.
                cpnlObj = (CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, sPanelName);
                if (cpnlObj != null)
                {
                    if (cpnlObj.PanelState == CollapsablePanelState.Expanded)
                    {
                        cpnlObj.PanelState = CollapsablePanelState.Collapsed;
                    }
                    cpnlObj.Visible = true;
                }
            }
            // Sets Save and Cancel from the change flags, which are still all false at this point,
            // so both buttons start disabled.
            EnableButtons();
        }
        private void pageHelpButton_Click(object sender, EventArgs e)
        {
            HelpManager.ShowHelp(HelpType.Content, m_Plugin.HelpTopic);
        }
        #region Private
        /// <summary>
        /// Re-reads the device name from the device's name URI rather than from the text box. It
        /// then sets the plugin title from the server address and that name, and refills the header
        /// using the s100049 format with the name as its argument. Nothing changes when the read
        /// returns null or an error.
        /// </summary>
        private void NotifyDeviceNameChange()
        {
            TSmartValue propVal = this.m_Host.Device.ReadSingleURI("/evox/config/bacnet_global/name");
            if (propVal != null && propVal.Error == null)
            {
                string sName = (string)propVal.GetValue();
                string[] Params = new string[] { mServerAddress, sName };
                this.m_Plugin.InvokeMain(InvokeType.setPluginTitle, Params);
                string strHeader = this.m_stringRes.GetString("s100049", thisCulture);
                if (strHeader != null)
                {
                    this.tuPageHeaderControl.ConnectedToValue = string.Format(strHeader, sName);
                }
            }
        }
        private void saveAll(object sender, EventArgs e)
        {
            SaveChanges();
        }
        #endregion
        #region Public
        /// <summary>
        /// The header's name edit is written before the page's other changes. SaveChanges can still
        /// refuse its own part through validation or the duplicate-name check.
        /// </summary>
        public void SaveAll()
        {
            UpdateDeviceName();
            SaveChanges();
        }
        public void SaveConfigurationToFile()
        {
        }
        /// <summary>
        /// Raised when the header's name is edited. It bypasses EnableButtons and enables Save and
        /// Cancel directly, so they stay on even while every change flag is false.
        /// </summary>
        private void TUPageHeaderControl_UpdateControllerName(object sender, EventArgs e)
        {
            this.saveButton.Enabled = this.cancelButton.Enabled = true;
            ((IPluginActivity)this.m_Plugin).HasChanges = true;
        }

        /// <summary>
        /// Does nothing unless the header reports an edited name. Otherwise it writes that name to
        /// the device, lets the plugin refresh its name display, disables Save and Cancel, clears
        /// HasChanges, shows a success message and locks the header text box again.
        /// </summary>
        private void UpdateDeviceName()
        {
            if (this.tuPageHeaderControl.ConnectionValueChanged)
            {
                this.m_Host.Device.SaveConfiguration(this.tuPageHeaderControl.ConnectedToValue, this.tuPageHeaderControl.ConnectionValueChanged);           
                
                PluginBase plugin = this.m_Plugin as PluginBase;
                plugin.NotifyDeviceNameChange();

                this.saveButton.Enabled = this.cancelButton.Enabled = false;
                this.m_Plugin.HasChanges = false;
                String string_message = String.Format("Controller name : {0} updated successfully", this.tuPageHeaderControl.ConnectedToValue);
                this.m_Plugin.InvokeMain(PluginInterface.InvokeType.showInfoMsg, string_message);
                this.tuPageHeaderControl.DisableTextbox();
            }
        }

        #endregion
        #region Privates
        /// <summary>
        /// Returns false without saving when the name is too long, duplicated, or fails validation
        /// of the UC600 time settings or the device ID. Otherwise it stages dates, units, baud rate
        /// and device ID into m_Config and runs bwSaveConfig while a modal progress window is open.
        /// The result returned is bChangesSavedSuffessfully as it stands after ShowDialog returns,
        /// which the worker's completion handler sets.
        /// </summary>
        private bool SaveChanges()
        {
            // The limit is counted in bytes by the shared utility, not in characters. A name whose
            // byte count is 65 is refused even if it has fewer characters.
            if (Utilities_String.GetByteCount(txtUnitName.Text) > 64)
            {
                MessageBox.Show(this, "Device name has exceeded the maximum length of characters. Please revise the name before saving", "Error",
                 MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtUnitName.Focus();
                return false;
            }
            // The name is trimmed for the lookup and the message, and the message is built from
            // two resource parts around that name.
            if (IsDuplicateControllerName(txtUnitName.Text.Trim()))
            {
                string sMessage = m_stringRes.GetString("DuplicateNamePart1", thisCulture) + txtUnitName.Text.Trim() + m_stringRes.GetString("DuplicateNamePart2", thisCulture);
                MessageBox.Show(sMessage, "Tracer TU", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtUnitName.Focus();
                return false;
            }
            bool bContinue = true;
            bool bUnitConversionFailed = false;
            Cursor = Cursors.WaitCursor;
            // Writes the picker value as local time for every live device whose date or time was
            // edited. For UC600 devices, SaveUC600TimeConfig then replaces it with the UTC value.
            if (m_Host.ModeChoice.Equals(m_Host.ModeLive) && m_bDateTimeChanged)
            {
                m_Config.Time.CurrentTime = m_selectedDateTime;
            }
            // A false result here means the daylight-saving rule was rejected. The cursor is
            // restored and nothing after this point, including units and protocol, is staged.
            if (m_Host.ModeChoice.Equals(m_Host.ModeLive) && m_UCDevice.DeviceType.Equals(OPSupport.DeviceType.UC600_Series))
            {
                bool saveTimeConfig = SaveUC600TimeConfig();
                if (saveTimeConfig == false)
                {
                    Cursor = Cursors.Default;
                    return false;
                }
            }
            // Only combos whose selection differs from the dimension's stored unit are copied into
            // m_NewUnits, keyed by dimensionality. The save worker applies this map either through
            // point conversion or directly to the dimensions.
            if (m_bUnitsChanged)
            {
                foreach (ComboBox cboUnits in m_unitsComboBoxMap.Values)
                {

                    if (TrackChangeUnits(cboUnits))
                    {
                        TDimension dim = cboUnits.Tag as TDimension;

                        if (dim != null)
                        {
                            IUnit currentUnit = cboUnits.SelectedValue as IUnit;
                            m_NewUnits[dim.Dimensionality] = currentUnit;
                        }
                    }
                }
            }
            // The rate is parsed from the combo's displayed text. Text that is not an integer
            // would make int.Parse throw here, outside any try.
            if (m_bBaudRateChanged)
            {
                if (!bUnitConversionFailed && bContinue)
                {
                    m_Config.BacnetMstp.BaudRate = int.Parse(baudRateValue.Text);
                }
            }
            // Soft-set mode stores the typed ID; with the box unchecked, null is stored, which
            // returns the device to its rotary-dial ID. Whether the save actually goes ahead
            // depends on the validation result kept in bContinue.
            if (m_bDeviceIDChanged)
            {
                bContinue = ValidateDeviceID();
                if (!bUnitConversionFailed) m_Config.BacnetGlobal.DeviceID = softSetCheckBox.Checked ? deviceIDValue.Text : null;
            }
            // Cleared before any early return, so a stopped save reports false. The background
            // completion handler sets it to true only when the save succeeds.
            bChangesSavedSuffessfully = false;
            if (bUnitConversionFailed)
            {
                TMessageBox.Show(m_stringRes.GetString("s100154", thisCulture), m_stringRes.GetString("s100024", thisCulture), TMessageBoxButtons.OK,
                                 TMessageBoxIcon.Warning);
                bContinue = false;
            }
            if (!bContinue)
            {
                Cursor = Cursors.Default;
                return bChangesSavedSuffessfully;
            }
            // The window is also the IProgressCallback the worker and progress handlers drive.
            // Cancel is disabled, and the title names unit conversion only when units changed on a
            // device that has points.
            Utilities_ProgressWindow progWindow = new Utilities_ProgressWindow();
            progWindow.CancelSupported = false;
            progWindow.Text = (m_bUnitsChanged && hasPoints) ? "Converting device units" : "Saving changes";
            m_ProgCallback = (IProgressCallback)progWindow;

            m_Plugin.InvokeMain(InvokeType.startProgressBar, string.Empty);

            bwSaveConfig.RunWorkerAsync();
            // ShowDialog blocks here while bwSaveConfig runs. The window is ended through
            // m_ProgCallback.End in bwSaveConfig_RunWorkerCompleted, which also sets the result
            // returned below.
            progWindow.ShowDialog(this);
            Cursor = Cursors.Default;
            return bChangesSavedSuffessfully;
        }
        /// <summary>
        /// Always false offline. Live, it asks the device registry which object owns the name. A
        /// failed operation, an output error, or no objectOwned entry all count as no duplicate.
        /// </summary>
        public bool IsDuplicateControllerName(string name)
        {
            if (m_UCDevice.ConnectionInfo.ConnectionType == OPSupport.ConnectionType.OFFLINE) return false;
            // check here for unique name
            AppOperation oOperation = new AppOperation();

            oOperation.ServerAddress = m_UCDevice.ConnectionInfo.Address;
            oOperation.RelativeLocation = "/evox/registry/queryForName/";
            oOperation.InputValue = TConnectionManager.UniqueInstance.CreateStringSmartValue();
            oOperation.InputValue.SetValue(name);
            if (oOperation.PerformOperation(null, null) == TOPBase.TStatus._OK)
            {
                if (!oOperation.HasOutputError())
                {
                    if (oOperation.OutputValue.ConstituantSmartValues.Contains("objectOwned"))
                    {
                        string str = oOperation.OutputValue.ConstituantSmartValues["objectOwned"].GetValue().ToString();
                        // An owner path containing alarm/nc or /config/bacnet_global is not
                        // treated as a clash, which lets the controller keep its own name. Any
                        // other owner makes the name a duplicate.
                        if (str.Contains("alarm/nc") || str.Contains("/config/bacnet_global"))
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Safe to call from the save worker's thread. When called off the UI thread it re-invokes
        /// itself through Invoke, and the nested call then reads SelectedValue on the UI thread.
        /// Returns an empty string for a null combo or no selection.
        /// </summary>
        public static string ReadComboBox(ComboBox a_ComboBox)
        {
            if (null == a_ComboBox)
            {
                return string.Empty;
            }
            if (a_ComboBox.InvokeRequired)
            {
                return (string)a_ComboBox.Invoke(new Func<string>(() => ReadComboBox(a_ComboBox)));
            }
            if (a_ComboBox.SelectedValue != null)
            {
                return a_ComboBox.SelectedValue.ToString();
            }
            return String.Empty;
        }

        /// <summary>
        /// Only acts when the time configuration supports UC600 fields; otherwise it reports
        /// success without change. The time-zone combo value has the form name,offset, e.g.
        /// "LONDON,0" gives TimeZone "LONDON" and offset 0. A value without a comma makes
        /// timeSlots[1] throw.
        /// </summary>
        private bool SaveUC600TimeConfig()
        {
            if (m_Config.Time is IUC600TimeConfig)
            {
                IUC600TimeConfig configTime = m_Config.Time as IUC600TimeConfig;

                string timeZonevalue = ReadComboBox(this.cb_timeZone);
                string[] timeSlots = null;
                // With no selection, the time zone falls back to the LONDON entry with a zero
                // offset.
                if (string.IsNullOrEmpty(timeZonevalue))
                {
                    timeZonevalue = "LONDON,0";
                }
                timeSlots = timeZonevalue.Split(',');
                m_Config.Time.TimeZone = timeSlots[0];
                configTime.TimeZoneOffset = Convert.ToInt32(timeSlots[1]);

                // With daylight saving on, the rule is validated first. A start equal to the end
                // aborts the whole save by returning false.
                if (this.chkBoxDayLightSaving.Checked)
                {
                    if (ValidateDayLightSettings())
                    {
                        SaveDayLightSettings();
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // With daylight saving off, both recurrence objects are emptied and still
                    // assigned, so the device receives cleared start and end rules.
                    this.m_StartRecurrence.Clear();
                    this.m_EndRecurrence.Clear();

                    configTime.DayLightStart = this.m_StartRecurrence;
                    configTime.DayLightEnd = this.m_EndRecurrence;
                }

                // UC600 devices are given UTC. When the time was changed, this overwrites the local
                // time assigned in SaveChanges, so the picker value is converted before it is saved.
                if (m_bDateTimeChanged)
                {
                    DateTime serverDateTimeInUtc = configTime.ConvertToUtcTime(m_selectedDateTime);
                    m_Config.Time.CurrentTime = serverDateTimeInUtc;
                }
            }
            return true;
        }
        //Initial load of the screen.
        private void LoadControls()
        {
            try
            {
                // Set while the code itself writes field values. Every change handler checks it,
                // so the writes below do not count as user edits.
                controlLoadInProgress = true;   //Helps while doing intial load
                string name = m_Config.BacnetGlobal.Name;
                if (!string.IsNullOrEmpty(name))
                {
                    txtUnitName.Text = name;
                    this.tuPageHeaderControl.ConnectedToValue = string.Format(@"{0}", name);
                }
                else
                {
                    txtUnitName.Text = string.Empty;
                    this.tuPageHeaderControl.ConnectedToValue = string.Empty;
                }
                // The return value is discarded here, so only the text box highlight is refreshed.
                // The change flags themselves are reset by the callers of this method.
                TrackChangeServerName();

                // In live mode the current time is fetched from the device before the pickers are
                // filled. Offline the date pickers are left as they are.
                if (m_Host.ModeChoice == m_Host.ModeLive)
                {
                    m_UCDevice.GetCurrentTime();
                    if (m_Config.Time is IUC600TimeConfig)
                    {
                        System.DateTime timeInTimezone = ((IUC600TimeConfig)m_Config.Time).GetTimeZoneTime();
                        // A device time earlier than the picker's MinDate would make setting Value
                        // throw ArgumentOutOfRangeException, so the value is clamped to MinDate.
                        if (timeInTimezone < dtServerTime.MinDate)
                        {
                            timeInTimezone = dtServerTime.MinDate;
                        }                
                        // Both pickers and both stored times get the same value, so
                        // TrackChangeDeviceTime reports no change right after loading.
                        dtServerDate.Value = dtServerTime.Value = m_selectedDateTime = m_currentDateTime = timeInTimezone;
                    }
                    else
                    {
                        dtServerDate.Value = dtServerTime.Value = m_selectedDateTime = m_currentDateTime = m_Config.Time.CurrentTime;
                    }
                    TrackChangeDeviceTime();
                    if (m_UCDevice.DeviceType == OPSupport.DeviceType.UC600_Series)
                    {
                        PopulateTimeZoneSettings();
                        string timezoneDescription = ((IUC600TimeConfig)m_Config.Time).GetCurrentTimeZoneDescription(m_Config.Time.TimeZone);
                        // When the device has no description for its zone, the default Greenwich
                        // entry is searched for instead. FindString returns -1 when nothing
                        // matches, which leaves the combo without a selection.
                        cb_timeZone.SelectedIndex = cb_timeZone.FindString(string.IsNullOrEmpty(timezoneDescription) ? m_defaultTimeZone : timezoneDescription);
                        LoadDayLightSettings();
                        this.dayLightSettingsPanel.Enabled = this.chkBoxDayLightSaving.Checked;
                    }

                    PopulateProtocolInfo();
                    TrackChangeDeviceID();
                    TrackChangesBaudRate();
                    
                }
                //Offline
                else
                {
                    // Offline the name cannot be edited: the box is disabled, its highlight is
                    // cleared and its change flag is reset.
                    txtUnitName.BackColor = Color.White;
                    m_bServerNameChanged = false;
                    txtUnitName.Enabled = false;
                }

                // Unit controls are filled only when the configuration has dimensions. The stored
                // unit system is decided first, then the combos are filled, then the editing state
                // is set from that system.
                if (m_Config.Dimensions.Count > 0)
                {
                    LoadUnitSystem();
                    LoadUnits();
                    EnableDisableUnitsEditing(m_currentUnitSystem);
                    TrackChangeUnits();
                }
                // Cleared before the package check, so the visibility changes below are done with
                // user-edit tracking back on.
                controlLoadInProgress = false;
                // Connections named package, in any letter case, hide the name box and label and
                // show the equipment-type label in their place.
                if (m_Host.Device.ConnectionInfo != null && m_Host.Device.ConnectionInfo.ConnectionName.Equals("package", StringComparison.CurrentCultureIgnoreCase))
                {
                    txtUnitName.Visible = false;
                    lblUnitName.Visible = false;
                    lblEquipmentType.Visible = true;
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ex.Message);
            }
        }
        /// <summary>
        /// Once m_bUnitsChanged is true it is not recomputed here. It stays set even if the
        /// selection goes back to the stored unit, until ResetChangeTracking clears it.
        /// </summary>
        private void unitsComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (!controlLoadInProgress)
                {
                    ComboBox cbo = (System.Windows.Forms.ComboBox)sender;
                    if (cbo.SelectedItem != null)
                    {
                        if (!m_bUnitsChanged)
                        {
                            m_bUnitsChanged = TrackChangeUnits(cbo);
                        }
                        EnableButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("unitsComboBox_SelectionChangeCommitted - {0}", ex.Message));
            }
        }
        /// <summary>
        /// Ignores clicks from controls that are not radio buttons or whose Tag is not a
        /// TUnitSystem. Otherwise it moves the combos to that system's defaults, then recomputes
        /// the units flag across every combo.
        /// </summary>
        private void UnitSystemRadioButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!(sender is RadioButton)) return;
                object tag = ((RadioButton)sender).Tag;
                if (tag == null || !(tag is TUnitSystem)) return;                
                TUnitSystem unitSystem = (TUnitSystem)tag;

                SwitchUnits(unitSystem);
                m_bUnitsChanged = TrackChangeUnits();
                EnableButtons();
                m_selectedUnitSystem = unitSystem;
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("UnitSystemRadioButton_Click - {0}", ex.Message));
            }

        }
        /// <summary>
        /// A non-empty stored device ID means soft-set mode: the ID is shown and can be edited. An
        /// empty ID means rotary-dial mode: both ID fields show the dial reading and editing is
        /// off.
        /// </summary>
        private void PopulateProtocolInfo()
        {
            string dId = m_Config.BacnetGlobal.DeviceID;
            if (!string.IsNullOrEmpty(dId))
            {
                // Device ID is in SoftSet mode 
                currentDeviceIDValue.Text = dId;
                softSetCheckBox.Checked = true;
                deviceIDValue.Text = dId;
                deviceIDValue.Enabled = true;
                defaultDeviceIDLabel.Visible = false;
            }
            else
            {
                // Device ID is in RotaryDial Mode 
                deviceIDValue.Text = string.Empty;

                //We need the "current" Device id and the dial setting to show the Default ID.
                currentDeviceIDValue.Text = deviceIDValue.Text = rotaryDialValue.Text;
                deviceIDValue.Enabled = softSetCheckBox.Checked = false;
                // The default-ID label appears only when a dial reading was obtained in resetUI.
                if( rotaryDialValue.Text.Length > 0 ) defaultDeviceIDLabel.Visible = true;
            }
            //Fill the BaudRate
            baudRateValue.DataSource = m_Config.ApplicableBaudRates;
            int baudRate = m_Config.BacnetMstp.BaudRate;
            // The stored rate is selected only when it is one of the applicable rates. Otherwise
            // the combo keeps the first bound item, which TrackChangesBaudRate will then compare
            // against the stored rate.
            if (m_Config.ApplicableBaudRates.Contains(baudRate))
            {
                baudRateValue.SelectedItem = baudRate;
            }
        }
        /// <summary>
        /// Offline edits are ignored entirely, and so are changes made while loading. Otherwise the
        /// new date is combined with the time picker's time and compared against the loaded device
        /// time.
        /// </summary>
        private void dtServerDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_Host.ModeChoice == m_Host.ModeOffline) return;
                if (!controlLoadInProgress)
                {
                    DateTimePicker dtp = sender as DateTimePicker;
                    if (dtp != null)
                    {
                        DateTime date = dtp.Value;
                        DateTime time = dtServerTime.Value;
                        SetDeviceTime(date, time);
                        m_bDateTimeChanged = TrackChangeDeviceTime();
                        EnableButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("dtServerDate_ValueChanged - {0}", ex.Message));
            }
        }
        private void dtServerTime_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_Host.ModeChoice == m_Host.ModeOffline) return;
                if (!controlLoadInProgress)
                {
                    DateTimePicker dtp = sender as DateTimePicker;
                    if (dtp != null)
                    {
                        DateTime time = dtp.Value;
                        DateTime date = dtServerDate.Value;
                        SetDeviceTime(date, time);
                        m_bDateTimeChanged = TrackChangeDeviceTime();
                        EnableButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("dtServerTime_ValueChanged - {0}", ex.Message));
            }
        }
        /// <summary>
        /// Takes year, month and day from the date picker and hour, minute and second from the time
        /// picker; milliseconds are dropped. The result only becomes a device value when
        /// SaveChanges runs.
        /// </summary>
        private void SetDeviceTime(DateTime date, DateTime time)
        {
            //Preserve the date information (year, month, day) of the DateTime
            DateTime selectedTime = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
            m_selectedDateTime = selectedTime;
        }
        #region Change tracking and button click handling 
        /// <summary>
        /// Acts only when the header's name was edited. It locks the header text box and re-reads
        /// the name from the device, falling back to an empty string when the read fails. It then
        /// clears HasChanges.
        /// </summary>
        private void RevertControllerName()
        {
            if (this.tuPageHeaderControl.ConnectionValueChanged)
            {
                string ControllerNameInDevice = string.Empty;
                this.tuPageHeaderControl.DisableTextbox();
                TSmartValue sv = m_Host.Device.ReadSingleURI("/evox/config/bacnet_global/name");
                if (sv != null && sv.Error == null)
                {
                    ControllerNameInDevice = (string)sv.GetValue();
                }
                this.m_Plugin.HasChanges = false;
                this.tuPageHeaderControl.ConnectedToValue = ControllerNameInDevice;
            }

        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            RevertControllerName();
            CancelChanges();
        }
        #endregion
        /// <summary>
        /// Reloads every field from m_Config, which discards the user's edits, and returns false
        /// only when something throws. The second reset clears any flag a handler may set during
        /// the reload. EnableButtons then disables Save and Cancel.
        /// </summary>
        private bool CancelChanges()
        {
            bool bStatus;

            try
            {
                ResetChangeTracking();
                LoadControls();
                ResetChangeTracking();
                EnableButtons();
                bStatus = true;
            }
            catch (Exception e)
            {
                Console.Write(string.Format("UC400ctlConfig - CancelChanges : {0}", e.Message));
                bStatus = false;
            }
            return bStatus;
        }
        /// <summary>
        /// Runs on a worker thread, so status messages and the name box lock are posted to the UI
        /// thread. Live, hasPoints comes from a device query; offline, it comes from the stored
        /// point data's property count, and the IMC device configuration is captured.
        /// </summary>
        private void bwObjectRead_DoWork(object sender, DoWorkEventArgs e)
        {
            ControlsHelper.InvokeAsynchronously(this, delegate()
                {
                    m_Plugin.InvokeMain(InvokeType.showInfoMsg, m_stringRes.GetString("s100147", thisCulture) + "...25% completed.");
                    m_Plugin.InvokeMain(InvokeType.setMarqueeProgressVisibility, true);
                }
                );
            ControlsHelper.InvokeAsynchronously(this, delegate()
                {
                    EnableControllerNameFieldForEditing(false);
                }
                 );

            IPointDevice objPointDevice = m_Host.Device as IPointDevice;
            if (m_Host.ModeChoice == m_Host.ModeLive)
            {
                // In live mode a point device without AppConfig would throw here, since only the
                // device itself is null-checked.
                if (objPointDevice != null && objPointDevice.AppConfig.IsAlteastSinglePointExistInDevice())
                {
                    hasPoints = true;
                }
            }
            else if (m_Host.ModeChoice == m_Host.ModeOffline)
            {
                if (objPointDevice != null && objPointDevice.AppConfig != null && objPointDevice.AppConfig.SWPointData != null && objPointDevice.AppConfig.SWPointData.PropertyCount != 0)
                {
                    hasPoints = true;
                }
            }
            if (m_Host.ModeChoice == m_Host.ModeLive)
            {
                ControlsHelper.InvokeAsynchronously(this, delegate()
                    {
                        m_Plugin.InvokeMain(InvokeType.showInfoMsg, @"Reading IMC Devices...50% completed.");
                        m_Plugin.InvokeMain(InvokeType.setMarqueeProgressVisibility, true);
                    }
                    );
            }
            else
            {
                if (objPointDevice != null && objPointDevice.AppConfig != null && objPointDevice.AppConfig.IMCDeviceConfig != null)
                {
                    m_appImcDeviceConfig = objPointDevice.AppConfig.IMCDeviceConfig;
                }
            }
        }
        /// <summary>
        /// Runs after the read worker finishes. It unlocks the name box, fills the controls, and
        /// re-enables host navigation. It then forces unit configuration where none has been
        /// stored: live with no points and no recorded device unit, or offline on a UC400 device
        /// whose unit configuration was never saved.
        /// </summary>
        private void bwObjectRead_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ControlsHelper.InvokeAsynchronously(this, delegate()
                {
                    EnableControllerNameFieldForEditing(true);
                }
                 );
            ControlsHelper.InvokeAsynchronously(this, delegate()
                {
                    m_Plugin.InvokeMain(InvokeType.showInfoMsg, m_stringRes.GetString("s100148", thisCulture) + "...75% completed.");
                    m_Plugin.InvokeMain(InvokeType.setMarqueeProgressVisibility, true);
                    //Some changes (unit changes) occur in the background - need for Save and cancel buttons to be enabled by then
                    m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = false;
                }
                );

            LoadControls();  //Resume load of previously progressbar-cleared screen. Initial Load.
            m_Host.disableNavigationButtonsAndMenus = false;
            controlLoadInProgress = false;

            if (m_Plugin.Host.ModeChoice == m_Plugin.Host.ModeLive)
            {
                // Forcing marks the page as changed, so EnableButtons below enables Save even
                // though no field was edited.
                if (!hasPoints && !m_Plugin.Host.Device.TTUConfiguration.DeviceUnit.HasValue)
                {
                    m_bUnitConfigForced = true;
                    m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = true;
                }
            }
            else if (m_Plugin.Host.ModeChoice == m_Plugin.Host.ModeOffline)
            {
                if (m_Plugin.Host.Device is IUC400Device)
                {
                    IUC400Device objDev = (IUC400Device)m_Plugin.Host.Device;
                    if (!objDev.IsUnitConfigurationSaved)
                    {
                        m_bUnitConfigForced = true;
                        m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = true;
                    }
                }
            }

            try
            {
                // A forced unit configuration expands the units panel so the user sees what needs
                // saving.
                if (m_bUnitConfigForced)
                {
                    unitsDropDownPanel.PanelState = CollapsablePanelState.Expanded;
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ex.Message);
            }
            devicePanel.Visible = true;
            EnableButtons();

            ControlsHelper.InvokeAsynchronously(this, delegate()
                {
                    m_Plugin.InvokeMain(InvokeType.showInfoMsg, string.Empty);
                    m_Plugin.InvokeMain(InvokeType.setMarqueeProgressVisibility, false);
                }
                    );
        }
        /// <summary>
        /// The device panel is hidden while the panels collapse. Showing it again sits outside the
        /// try, so it runs even after an error.
        /// </summary>
        private void collapseAllBitmapButton_Click(object sender, EventArgs e)
        {
            try
            {
                devicePanel.Visible = false;
                CollapsablePanel cpnlObj = null;
                foreach (string sName in filteredCategoryList)
                {
                    cpnlObj = (CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, sName);
                    if (cpnlObj == null)
                    {
                        continue;
                    }

                    if (cpnlObj.PanelState == CollapsablePanelState.Expanded)
                    {
                        cpnlObj.PanelState = CollapsablePanelState.Collapsed;
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("collapseAllBitmapButton_Click - {0}", ex.Message));
            }
            devicePanel.Visible = true;
        }
        private void expandAllBitmapButton_Click(object sender, EventArgs e)
        {
            try
            {
                devicePanel.Visible = false;
                CollapsablePanel cpnlObj = null;
                foreach (string sName in filteredCategoryList)
                {
                    cpnlObj = (CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, sName);
                    if (cpnlObj == null)
                    {
                        continue;
                    }

                    if (cpnlObj.PanelState == CollapsablePanelState.Collapsed)
                    {
                        cpnlObj.PanelState = CollapsablePanelState.Expanded;
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("expandAllBitmapButton_Click - {0}", ex.Message));
            }
            devicePanel.Visible = true;
        }
        /// <summary>
        /// The ID box is enabled to match the check box even while loading. The change flag is only
        /// recomputed for user edits.
        /// </summary>
        private void softSetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                m_bDeviceIDChanged = TrackChangeDeviceID();
                EnableButtons();
            }
            deviceIDValue.Enabled = softSetCheckBox.Checked;
        }
        /// <summary>
        /// Offline input is not checked. For an invalid ID, ValidateDeviceID has already warned the
        /// user and restored the text, and no flag is recomputed.
        /// </summary>
        private void deviceIDValue_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                if (m_Host.ModeChoice == m_Host.ModeOffline) return;
                if (!controlLoadInProgress)
                {
                    if (ValidateDeviceID())
                    {
                        HandleIntValueTextChange(deviceIDValue);
                        m_bDeviceIDChanged = TrackChangeDeviceID();
                        EnableButtons();
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("deviceIDValue_Validating - {0}", ex.Message));
            }
        }
        /// <summary>
        /// Only checks that the text parses as an int. An empty box fails the parse as well, and
        /// then the user is warned and the box is restored to the stored ID.
        /// </summary>
        private void HandleIntValueTextChange(System.Windows.Forms.TextBox a_textBox)
        {
            int result;
            // Convert.ToInt32 turns a null stored ID into 0, so in rotary-dial mode the restore
            // value is "0".
            int iold = Convert.ToInt32(m_Config.BacnetGlobal.DeviceID);
            if (!int.TryParse(a_textBox.Text, out result))
            {
                string value = m_stringRes.GetString("s100051", thisCulture);
                if (value != null)
                    value = string.Format(value, MaxSoftsetID);
                TMessageBox.Show(value, Application.ProductName, TMessageBoxButtons.OK, TMessageBoxIcon.Warning);
                a_textBox.Text = Convert.ToString(iold);
            }
        }
        /// <summary>
        /// An empty name shows the s100042 warning. A name starting with whitespace, matched by
        /// unitNameRegex on the text box, shows s100032 and restores the stored name. Used by the
        /// save worker through Invoke, and it only allows the name into m_Config when it returns
        /// true.
        /// </summary>
        private bool ValidateUnitName(string a_strUnitName)
        {
            bool bValue = true;
            if (string.IsNullOrEmpty(a_strUnitName))
            {
                TMessageBox.Show(m_stringRes.GetString("s100042", thisCulture), Application.ProductName, TMessageBoxButtons.OK, TMessageBoxIcon.Warning);
                bValue = false;
            }
            else if (unitNameRegex.IsMatch(txtUnitName.Text))
            {
                TMessageBox.Show(m_stringRes.GetString("s100032", thisCulture), Application.ProductName, TMessageBoxButtons.OK, TMessageBoxIcon.Warning);
                txtUnitName.Text = m_Config.BacnetGlobal.Name;
                bValue = false;
            }
            return bValue;
        }
        /// <summary>
        /// Blocks a space typed into an empty box. The invalid-character list is empty, so the loop
        /// never blocks any other key.
        /// </summary>
        private void txtUnitName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (string.IsNullOrEmpty(txtUnitName.Text) && e.KeyChar.ToString().Equals(" ")) e.Handled = true;
            else
            {
                foreach (char ch in unitNameInvlaidChar)
                {
                    if (ch == e.KeyChar)
                    {
                        e.Handled = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Save and Cancel are enabled, and the plugin and active device are marked changed, while
        /// any one of the change flags or the forced-unit flag is set. When all are clear, both
        /// buttons are disabled and the changes state is cleared.
        /// </summary>
        private void EnableButtons()
        {
            if (m_bUnitsChanged || m_bServerNameChanged || m_bDeviceIDChanged || m_bBaudRateChanged || m_bDateTimeChanged ||
                m_bImcChanged || m_bUnitConfigForced || m_timeZoneChanged || m_dayLightSavingChanged || m_notificationClassChanged)
            {
                cancelButton.Enabled = saveButton.Enabled  = true;
                m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = true;
            }
            else
            {
                cancelButton.Enabled = saveButton.Enabled = false;
                m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = false;
            }
        }
        private void txtUnitName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!controlLoadInProgress)
                {
                    m_bServerNameChanged = TrackChangeServerName();
                    EnableButtons();
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("txtUnitName_TextChanged - {0}", ex.Message));
            }
        }
        /// <summary>
        /// On an invalid name it asks a Yes/No question built as header, blank line, then message.
        /// Either answer restores the stored name; Yes also selects the text and returns focus to
        /// the box.
        /// </summary>
        private void txtUnitName_Validating(object sender, CancelEventArgs e)
        {
            string str;
            if (!IsValidName(out str))
            {
                var header = m_stringRes.GetString("s100145", thisCulture);
                string strFormat = m_stringRes.GetString("UnitNameState", thisCulture);
                if (strFormat != null)
                {
                    string msg = string.Format(strFormat, str);
                    var caption = m_stringRes.GetString("s100146", thisCulture);
                    if (TMessageBox.Show(this, string.Format("{0}{1}{1}{2}", header, Environment.NewLine, msg), caption,
                        TMessageBoxButtons.YesNo, TMessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.txtUnitName.Text = this.m_Config.BacnetGlobal.Name;
                        this.txtUnitName.SelectAll();
                        this.txtUnitName.Focus();
                    }
                    else
                    {
                        this.txtUnitName.Text = this.m_Config.BacnetGlobal.Name;
                    }
                }
            }
        }
        /// <summary>
        /// On success the out value is the typed name. On failure it carries the message text from
        /// the resource file instead. A leading-whitespace name also restores the stored name in
        /// the box.
        /// </summary>
        private bool IsValidName(out string a_strUnitName)
        {
            bool bValue = true;
            a_strUnitName = txtUnitName.Text;
            if (string.IsNullOrEmpty(a_strUnitName))
            {
                a_strUnitName = m_stringRes.GetString("s100042", thisCulture);
                bValue = false;
            }
            else if (unitNameRegex.IsMatch(a_strUnitName))
            {
                a_strUnitName = m_stringRes.GetString("s100032", thisCulture);
                txtUnitName.Text = m_Config.BacnetGlobal.Name;
                bValue = false;
            }
            return bValue;
        }
        /// <summary>
        /// Checks the value on every keystroke. A non-numeric keystroke triggers the warning and
        /// restores the stored ID before the flag is recomputed.
        /// </summary>
        private void deviceIDValue_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!controlLoadInProgress)
                {
                    HandleIntValueTextChange(deviceIDValue);
                    m_bDeviceIDChanged = TrackChangeDeviceID();
                    EnableButtons();
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("deviceIDValue_TextChanged - {0}", ex.Message));
            }
        }

        /// <summary>
        /// Entry point for host actions. SAVE and CANCEL clear the changes state only when they
        /// succeed. DTU_GENERATE and REFRESH are accepted without doing anything, and unknown
        /// actions return false.
        /// </summary>
        public bool DoAction(PluginInterface.ActionTypes actionType, object objInfo)
        {
            bool bStatus = false;
            switch (actionType)
            {
                case PluginInterface.ActionTypes.SAVE:
                    bStatus = SaveChanges();
                    if (bStatus) m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = false;
                    break;
                case ActionTypes.DTU_GENERATE:
                    bStatus = true;
                    break;
                case PluginInterface.ActionTypes.CANCEL:
                    bStatus = CancelChanges();
                    if (bStatus) m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = false;
                    break;
                case PluginInterface.ActionTypes.REFRESH:
                    bStatus = true;
                    break;
                case PluginInterface.ActionTypes.MOUSE_WHEEL:
                    // objInfo must be a Keys value. Page Down and Page Up scroll by one panel
                    // height. AutoScrollPosition reads back a negative Y but is set with a
                    // positive one, hence Math.Abs.
                    if ((Keys)objInfo == Keys.Next)
                    {
                        devicePanel.AutoScrollPosition = new Point(0, Math.Abs(devicePanel.AutoScrollPosition.Y) + devicePanel.Height);
                    }
                    else if ((Keys)objInfo == Keys.Prior)
                    {
                        devicePanel.AutoScrollPosition = new Point(0, Math.Abs(devicePanel.AutoScrollPosition.Y) - devicePanel.Height);
                    }
                    bStatus = true;
                    break;
                default:
                    break;
            }
            return bStatus;
        }

        /// <summary>
        /// Clears the device ID in the configuration and shows rotary-dial mode. The dial reading
        /// becomes the current ID and the default-ID label is shown.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            try
            {
                m_Config.ResetDeviceID();
                softSetCheckBox.Checked = false;
                deviceIDValue.Enabled = false;
                deviceIDValue.Text = string.Empty;

                //We need the "current" Device id and the dial setting to show the Default ID.
                currentDeviceIDValue.Text = rotaryDialValue.Text;
                defaultDeviceIDLabel.Visible = true;
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("btnReset_Click - {0}", ex.Message));
            }
        }

        private void devicePanel_Scroll(object sender, ScrollEventArgs e)
        {
            //Bug in windows, scrolling (mouse wheel or scroll bar) is broken on the panel
            //if it does NOT contain the input focus.  Set the focus here to fix that.
            devicePanel.Focus();
        }
        /// <summary>
        /// Drives the progress window from the save handlers. Thread abort and interrupt exceptions
        /// are swallowed, so the save is not broken by them.
        /// </summary>
        private void UpdateProgress(string a_sMsg, int a_nStepVal)
        {
            try
            {
                m_ProgCallback.SetText(a_sMsg);
                m_ProgCallback.StepTo(a_nStepVal);

                if (m_ProgCallback.IsAborting)
                {
                    return;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
        }
        /// <summary>
        /// Ignored during load; otherwise it compares the chosen rate with the stored one and
        /// updates Save and Cancel.
        /// </summary>
        private void baudRateValue_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                m_bBaudRateChanged = TrackChangesBaudRate();
                EnableButtons();
            }
        }
        private void resetControllerLabel_DoubleClick(object sender, EventArgs e)
        {
            this.showResetButtonIfOnline();
        }
        private void resetControllerLabel_MouseClick(object sender, MouseEventArgs e)
        {
            this.showResetButtonIfOnline();
        }
        /// <summary>
        /// Shows the clear-controller button only when the device's product name contains a fixed
        /// marker text and the connection is not offline. Once shown it is not hidden here.
        /// </summary>
        private void showResetButtonIfOnline()
        {
            IPointDevice dev = (IPointDevice)this.m_Host.Device;

            if (dev != null && dev.About.ProductName.Value.ToString().Contains("BCI"))
            {
                IConnectionInfo conn = dev.ConnectionInfo;
                if (conn != null)
                {
                    if (conn.ConnectionType != OPSupport.ConnectionType.OFFLINE)
                    {
                        this.btnClearController.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then clears the device database. On success it blanks the name
        /// fields and refreshes the host's title and tree. On any other status it shows the s100139
        /// warning.
        /// </summary>
        private void btnClearController_Click(object sender, EventArgs e)
        {
            string question = this.m_stringRes.GetString("s100136", thisCulture);
            string caption = this.m_stringRes.GetString("s100137", thisCulture);
            DialogResult applyConfirmResult = TMessageBox.Show(this, question, caption, TMessageBoxButtons.YesNo, TMessageBoxIcon.Information);
            if (applyConfirmResult == DialogResult.Yes)
            {
                Cursor cur = this.Cursor;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    IUCDevice l_device = (IUCDevice)this.m_Host.Device;
                    // The previous cursor comes back right after the call so the result dialogs
                    // are not shown with a wait cursor. The wait cursor is set again for the UI
                    // refresh.
                    TOPBase.TStatus result = l_device.ClearDeviceDb();
                    this.Cursor = cur;
                    if (result == TOPBase.TStatus._OK)
                    {
                        this.Cursor = Cursors.WaitCursor;

                        this.txtUnitName.Text = string.Empty;
                        this.txtUnitName.BackColor = Color.White;
                        this.tuPageHeaderControl.ConnectedToValue = string.Empty;
                        
                        // Posted to the UI thread. UC400 devices are marked as cleared. The name
                        // is then re-read from m_Config and pushed to the device and the plugin
                        // title, a full reset type is requested, and the parent tree node is
                        // refreshed.
                        ControlsHelper.InvokeAsynchronously(this, delegate()
                        {
                            if (this.m_Host.Device is IUC400Device) (this.m_Host.Device as IUC400Device).MarkConfigurationCleared();
                            this.m_Host.ActiveDevice.hasChanges = false;
                            this.m_Plugin.HasChanges = false;
                            string name = this.m_Config.BacnetGlobal.Name;
                            this.m_Host.Device.BacnetName = name;
                            string[] pluginName = new string[] { l_device.ConnectionInfo.Address, name };
                            this.m_Plugin.InvokeMain(PluginInterface.InvokeType.setPluginTitle, pluginName);
                            this.m_Plugin.InvokeMain(PluginInterface.InvokeType.refreshPluginTitle, string.Empty);
                            this.m_Plugin.InvokeMain(PluginInterface.InvokeType.setResetType, "full");
                            this.m_Plugin.InvokeMain(InvokeType.refreshParentTreeNodeAtIndex, this.m_Plugin.Name);
                            this.m_Host.ActiveDevice.hasChanges = false;
                            this.m_Plugin.HasChanges = false;
                        }
                        );

                        string message = this.m_stringRes.GetString("Configuration_Clear_Warning", thisCulture);
                        string formattedMessage = Utilities_String.retrieveCleanFormattedStrFromResource(message);
                        string caption1 = this.m_stringRes.GetString("Configuration_Clear_Warning_Title", thisCulture);
                        MessageBox.Show(this, formattedMessage, caption1, MessageBoxButtons.OK);
                    }
                    else
                    {
                        TMessageBox.Show(this, this.m_stringRes.GetString("s100139", thisCulture), m_stringRes.GetString("s100024", thisCulture), TMessageBoxButtons.OK,
                          TMessageBoxIcon.Warning);
                        
                    }
                }
                finally
                {
                    // Restores the cursor captured before the clear, even if ClearDeviceDb or the
                    // UI updates throw.
                    this.Cursor = cur;
                }
            }
        }
        /// <summary>
        /// For each dimension not marked as hidden, it adds a label and a drop-down of that
        /// dimension's supported units. The drop-down's Tag is the dimension and its value member
        /// is the unit, which is what TrackChangeUnits and SaveChanges read.
        /// </summary>
        private void BuildUnitsGroup()
        {
            try
            {
                int iPointer = 0;
                defaultUnitsGroupBox.Controls.Clear();
                foreach (IDimension oDim in m_Config.Dimensions)
                {
                    TDimension dim = (TDimension)oDim;

                    if (IsUnSupportedDimension(dim)) continue;

                    List<UnitItem> items = new List<UnitItem>();
                    IList<IUnit> units = dim.SupportedUnits;
                    foreach (IUnit unit in units)
                    {
                        items.Add(new UnitItem(unit, Melremex.TracerTU.Strings.TUnitStrings.GetDisplayName(unit.UnitContract)));
                    }

                    Label lbl = new Label()
                    {
                        Text = TDimensionStrings.GetDisplayName((int)dim.Dimensionality)
                    };
                    // Each dimension takes 55 pixels: the label sits 30 below the previous combo
                    // and its combo 25 below the label. So the first label is at y 30 and its
                    // combo at 55, and the second label is at 85 and its combo at 110.
                    iPointer = iPointer + 30;
                    lbl.Location = new Point(10, iPointer);
                    lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    lbl.Width = 200;
                    defaultUnitsGroupBox.Controls.Add(lbl);

                    // Each combo gets its own BindingContext before it is parented, so the
                    // DataSource binding is active at once and SelectedValue can be set in
                    // LoadUnits.
                    ComboBox cbo = new ComboBox()
                    {
                        BindingContext = new BindingContext(),
                        DataSource = items,
                        DisplayMember = "Display",
                        ValueMember = "Unit",
                        Width = 300
                    };
                    iPointer = iPointer + 25;
                    cbo.Location = new Point(25, iPointer);
                    cbo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    cbo.SelectionChangeCommitted += new EventHandler(unitsComboBox_SelectionChangeCommitted);
                    cbo.Tag = dim;

                    cbo.DropDownStyle = ComboBoxStyle.DropDownList;

                    defaultUnitsGroupBox.Controls.Add(cbo);

                    // Keyed by dimensionality, so a repeated dimensionality replaces the earlier
                    // entry in the map while its controls stay in the group box.
                    m_unitsComboBoxMap[dim.Dimensionality] = cbo;
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, string.Format("BuildDimensionGroup - {0}", ex.Message));
            }
        }
        /// <summary>
        /// Creates one radio button per TUnitSystem value, 20 pixels apart, labelled I-P for IP and
        /// by enum name otherwise. Custom starts checked until LoadUnitSystem selects the stored
        /// system.
        /// </summary>
        private void BuildDimensionGroup()
        {
            int iYPointer = 0;
            foreach (TUnitSystem unitSystem in Enum.GetValues(typeof(TUnitSystem)))
            {
                RadioButton rdoUnitSystem = new RadioButton()
                {
                    Name = string.Format("{0}RadioButton", unitSystem),
                    Text = unitSystem == TUnitSystem.IP ? "I-P" : unitSystem.ToString(),
                    Tag = unitSystem
                };

                iYPointer = iYPointer + 20;
                rdoUnitSystem.Location = new Point(10, iYPointer);
                rdoUnitSystem.Click += new EventHandler(UnitSystemRadioButton_Click);
                if (unitSystem == TUnitSystem.Custom) rdoUnitSystem.Checked = true;

                unitSourceGroupBox.Controls.Add(rdoUnitSystem);
                m_UnitSystemRadioMap[unitSystem] = rdoUnitSystem;
            }
        }
        private bool IsUnSupportedDimension(TDimension a_dimension)
        {
            return (a_dimension.IsNonShowDimension);
        }
        #region Change Tracking

        /// <summary>
        /// Compares the stored name with the box ordinally, so case differences count as changes. A
        /// null stored name is unequal even to an empty box.
        /// </summary>
        private bool TrackChangeServerName()
        {
            string oldRecord = m_Config.BacnetGlobal.Name;
            string newRecord = txtUnitName.Text;
            bool bHasChanged = (string.CompareOrdinal(oldRecord, newRecord) != 0);
            txtUnitName.BackColor = bHasChanged ? changedColor : Color.White;
            return bHasChanged;
        }
        /// <summary>
        /// In soft-set mode it compares the stored ID with the box. In rotary mode it reports a
        /// change whenever an ID is stored, because saving would clear it. The box highlight
        /// follows the result.
        /// </summary>
        private bool TrackChangeDeviceID()
        {
            bool bHasChanged;
            if (softSetCheckBox.Checked)
            {
                // SoftSet should be the new device ID value 
                bHasChanged = (string.CompareOrdinal(m_Config.BacnetGlobal.DeviceID, deviceIDValue.Text) != 0);
            }
            else
            {
                // RotaryDial should be set back 
                bHasChanged = (!string.IsNullOrEmpty(m_Config.BacnetGlobal.DeviceID));
            }
            deviceIDValue.BackColor = bHasChanged ? changedColor : Color.White;
            return bHasChanged;
        }
        /// <summary>
        /// Compares the combined picker value with the time loaded from the device, and highlights
        /// both pickers alike.
        /// </summary>
        private bool TrackChangeDeviceTime()
        {
            bool bHasChanged = (m_selectedDateTime != m_currentDateTime);
            dtServerDate.BackColor = bHasChanged ? changedColor : Color.White;
            dtServerTime.BackColor = bHasChanged ? changedColor : Color.White;
            return bHasChanged;
        }
        /// <summary>
        /// Combines the result for every combo, and visits every one of them so each gets its
        /// highlight refreshed.
        /// </summary>
        private bool TrackChangeUnits()
        {
            bool bHasChanged = false;
            foreach (ComboBox cboUnits in m_unitsComboBoxMap.Values)
            {
                bool bTempChanged = TrackChangeUnits(cboUnits);
                // Because == binds tighter than &, this reads (false == bHasChanged) &
                // bTempChanged, which turns the result true at the first changed combo.
                if (false == bHasChanged & bTempChanged)
                {
                    bHasChanged = bTempChanged;
                }
            }
            return bHasChanged;
        }
        /// <summary>
        /// A combo with no Tag, a non-dimension Tag or no selected unit is treated as unchanged.
        /// Otherwise the selected and stored units are compared by UnitContract ordinally.
        /// </summary>
        private bool TrackChangeUnits(System.Windows.Forms.ComboBox a_cboUnits)
        {
            //Items with no tag are ignored in changed-tracking.
            if (a_cboUnits.Tag == null) return false;

            bool bHasChanged = false;
            TDimension dim = a_cboUnits.Tag as TDimension;

            if (dim != null)
            {
                IUnit currentUnit = a_cboUnits.SelectedValue as IUnit;
                if( currentUnit != null )
                { 
                    IUnit oldUnit = dim.CurrentUnit;
                    bHasChanged = (string.CompareOrdinal(currentUnit.UnitContract, oldUnit.UnitContract) != 0);
                }
            }

            a_cboUnits.BackColor = bHasChanged ? changedColor : Color.White;
            return bHasChanged;
        }
        /// <summary>
        /// Unchanged when nothing is selected, and then the highlight is not touched. Otherwise the
        /// stored rate's text is compared with the combo text, e.g. a stored 38400 against "76800"
        /// is a change.
        /// </summary>
        private bool TrackChangesBaudRate()
        {
            bool bHasChanged = false;
            if (baudRateValue.SelectedValue != null)
            {
                bHasChanged = !m_Config.BacnetMstp.BaudRate.ToString().Equals(baudRateValue.Text);
                baudRateValue.BackColor = bHasChanged ? changedColor : Color.White;
            }
            return bHasChanged;
        }
        #endregion
        
        #region Unit Settings
        /// <summary>
        /// Selects each shown dimension's stored unit in its combo and refreshes its highlight. The
        /// combos must already exist in m_unitsComboBoxMap.
        /// </summary>
        private void LoadUnits()
        {
            foreach (IDimension oDim in m_Config.Dimensions)
            {
                TDimension dim = (TDimension)oDim;
                if (IsUnSupportedDimension(dim)) continue;
                m_unitsComboBoxMap[dim.Dimensionality].SelectedValue = dim.CurrentUnit;
                TrackChangeUnits(m_unitsComboBoxMap[dim.Dimensionality]);
            }
        }
        /// <summary>
        /// With no unit system recorded for the device, all units matching the IP defaults selects
        /// IP, and otherwise all matching the SI defaults selects SI. When neither matches, the
        /// existing selection is left as is. When IP and SI defaults both match, IP wins because it
        /// is checked first.
        /// </summary>
        private void LoadUnitSystem()
        {
            var unitSysType = m_Host.Device.TTUConfiguration.DeviceUnit;
                
            if (!unitSysType.HasValue) { 
                if( IsIPUnitSystem(m_Config.Dimensions) )
                {
                    m_currentUnitSystem = TUnitSystem.IP;
                    m_selectedUnitSystem = m_currentUnitSystem;
                    m_UnitSystemRadioMap[m_currentUnitSystem].Checked = true;
                    return;
                }
                if( IsSIUnitSystem(m_Config.Dimensions) )
                {
                    m_currentUnitSystem = TUnitSystem.SI;
                    m_selectedUnitSystem = m_currentUnitSystem;
                    m_UnitSystemRadioMap[m_currentUnitSystem].Checked = true;
                    return;
                }
            }

            // With a recorded system, SI or IP is taken as recorded and then reduced to Custom if
            // any shown dimension's unit differs from that system's default. Any other recorded
            // value tries IP then SI matching.
            unitSysType = m_Host.Device.TTUConfiguration.DeviceUnit;
            if (unitSysType.HasValue) {

                if (m_Host.Device.TTUConfiguration.DeviceUnit.Value == TUnitSystem.SI) {
                    m_currentUnitSystem = TUnitSystem.SI;
                }
                    
                else if (m_Host.Device.TTUConfiguration.DeviceUnit.Value == TUnitSystem.IP) {
                    m_currentUnitSystem = TUnitSystem.IP;
                }
                else
                {
                    if (IsIPUnitSystem(m_Config.Dimensions))
                    {
                        m_currentUnitSystem = TUnitSystem.IP;
                        m_selectedUnitSystem = m_currentUnitSystem;
                        m_UnitSystemRadioMap[m_currentUnitSystem].Checked = true;
                        return;
                    }
                    if (IsSIUnitSystem(m_Config.Dimensions))
                    {
                        m_currentUnitSystem = TUnitSystem.SI;
                        m_selectedUnitSystem = m_currentUnitSystem;
                        m_UnitSystemRadioMap[m_currentUnitSystem].Checked = true;
                        return;
                    }
                }

                // Check for Custom system if not matching to that of SI+IP and set to Custom
                if (m_currentUnitSystem == TUnitSystem.SI || m_currentUnitSystem == TUnitSystem.IP)
                {
                    if (!IsUnitSystemMatches(m_currentUnitSystem, m_Config.Dimensions))
                    {
                        m_currentUnitSystem = TUnitSystem.Custom;
                    }
                }

                m_selectedUnitSystem = m_currentUnitSystem;
                m_UnitSystemRadioMap[m_currentUnitSystem].Checked = true;
            }
        }
        /// <summary>
        /// Custom always matches. For SI or IP, the first shown dimension whose current unit
        /// differs from that system's default makes it fail. Dimensions with no current unit are
        /// skipped.
        /// </summary>
        private bool IsUnitSystemMatches(TUnitSystem a_unitSystem, IList<IDimension> a_DimensionList)
        {
            if( a_unitSystem == TUnitSystem.Custom )
            {
                //Trivially true.
                return true;
            }

            bool bMatches = true;
            foreach (IDimension oDim in a_DimensionList)
            {
                TDimension dimension = (TDimension)oDim;
                if (IsUnSupportedDimension(dimension)) continue;

                IUnit defaultUnitForCurrentUnitSystemType = null;
                if (a_unitSystem == TUnitSystem.SI)
                {
                    defaultUnitForCurrentUnitSystemType = dimension.DefaultSIUnit;
                }
                else if (a_unitSystem == TUnitSystem.IP)
                {
                    defaultUnitForCurrentUnitSystemType = dimension.DefaultIPUnit;
                }

                if (dimension.CurrentUnit != null &&
                    string.CompareOrdinal(dimension.CurrentUnit.UnitContract, defaultUnitForCurrentUnitSystemType.UnitContract) != 0)
                {
                    bMatches = false;
                    break;
                }
            }
            return bMatches;
        }
        /// <summary>
        /// True unless some dimension has both a default IP unit and a current unit that differ, so
        /// an empty list also counts as IP. Unlike IsUnitSystemMatches, hidden dimensions are
        /// included. An exception is reported and the result found so far is returned.
        /// </summary>
        private bool IsIPUnitSystem(IList<IDimension> a_DimensionList)
        {
            bool bMatches = true;
            IUnit ipUnit = null;
            try
            {
                foreach (IDimension oDim in a_DimensionList)
                {
                    TDimension dimension = (TDimension)oDim;
                    ipUnit = dimension.DefaultIPUnit;
                    if (ipUnit != null && dimension.CurrentUnit != null && string.CompareOrdinal(dimension.CurrentUnit.UnitContract, ipUnit.UnitContract) != 0)
                    {
                        bMatches = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ex.Message);
            }
            return bMatches;
        }
        /// <summary>
        /// Same test as IsIPUnitSystem against each dimension's default SI unit.
        /// </summary>
        private bool IsSIUnitSystem(IList<IDimension> a_DimensionList)
        {
            bool bMatches = true;
            IUnit siUnit = null;
            try
            {
                foreach (IDimension oDim in a_DimensionList)
                {
                    TDimension dimension = (TDimension)oDim;
                    siUnit = dimension.DefaultSIUnit;
                    if (siUnit != null && dimension.CurrentUnit != null && string.CompareOrdinal(dimension.CurrentUnit.UnitContract, siUnit.UnitContract) != 0)
                    {
                        bMatches = false;
                        break;
                    }
                }
            }
            catch( Exception ex )
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ex.Message);
            }
            return bMatches;
        }
        /// <summary>
        /// For IP or SI, every shown combo is set to that system's default unit and re-highlighted.
        /// Custom keeps the current selections and only unlocks the combos.
        /// </summary>
        private void SwitchUnits(TUnitSystem a_UnitSystem)
        {
            if (a_UnitSystem != TUnitSystem.Custom)
            {
                //Switch units
                foreach (IDimension oDim in m_Config.Dimensions)
                {
                    TDimension dim = (TDimension)oDim;
                    if (IsUnSupportedDimension(dim)) continue;
                    if (a_UnitSystem == TUnitSystem.IP)
                    {
                        m_unitsComboBoxMap[dim.Dimensionality].SelectedValue = dim.DefaultIPUnit;
                    }
                    else if (a_UnitSystem == TUnitSystem.SI)
                    {
                        m_unitsComboBoxMap[dim.Dimensionality].SelectedValue = dim.DefaultSIUnit;
                    }
                    m_bUnitsChanged = TrackChangeUnits(m_unitsComboBoxMap[dim.Dimensionality]);
                }
            }
            EnableDisableUnitsEditing(a_UnitSystem);
        }
        /// <summary>
        /// hasPoints is forced false during both loops and restored afterwards. As a result the
        /// radio buttons are all enabled, and the unit combos are enabled only when the system is
        /// Custom.
        /// </summary>
        private void EnableDisableUnitsEditing(TUnitSystem a_UnitSystem)
        {
            bool savedPointStatus = hasPoints;
            hasPoints = false;
            foreach (RadioButton rbtn in m_UnitSystemRadioMap.Values)
            {
                rbtn.Enabled = !hasPoints;
            }
            foreach (ComboBox cbo in m_unitsComboBoxMap.Values)
            {
                cbo.Enabled = !hasPoints && (a_UnitSystem == TUnitSystem.Custom);
            }
            hasPoints = savedPointStatus;

        }
        #endregion
        /// <summary>
        /// Clears the user-edit flags but not m_bUnitConfigForced. That flag is only cleared after
        /// a successful save.
        /// </summary>
        private void ResetChangeTracking()
        {
            m_bServerNameChanged = false;
            m_bDeviceIDChanged = false;
            m_bBaudRateChanged = false;
            m_bDateTimeChanged = false;
            m_bImcChanged = false;
            m_bUnitsChanged = false;
            m_dayLightSavingChanged = false;
            m_timeZoneChanged = false;
            m_notificationClassChanged = false;
        }

        private void EnableControllerNameFieldForEditing(bool a_enable)
        {
            this.txtUnitName.Enabled = a_enable;
        }

        /// <summary>
        /// The combos are bound to enum names, so each selection is parsed back to its numeric
        /// value. SelectedValue must not be null, or ToString throws.
        /// </summary>
        public bool ValidateDayLightSettings()
        {
            bool bValue = false;
            int intNumWeekStart = (int)Enum.Parse(typeof(Weeks), numWeekStartComboBox.SelectedValue.ToString());
            int intNumWeekEnd = (int)Enum.Parse(typeof(Weeks), numWeekEndComboBox.SelectedValue.ToString());
            int intMonthStart = (int)Enum.Parse(typeof(Months), monthStartComboBox.SelectedValue.ToString());
            int intMonthEnd = (int)Enum.Parse(typeof(Months), monthEndComboBox.SelectedValue.ToString());
            int indDayStart = (int)Enum.Parse(typeof(Days), dayStartComboBox.SelectedValue.ToString());
            int indDayEnd = (int)Enum.Parse(typeof(Days), dayEndComboBox.SelectedValue.ToString());

            // A start identical to the end is rejected with the s100162 message: same month, week
            // and day, and picker values equal down to the date. That message is fetched without a
            // culture, so the thread's UI culture is used.
            if (intMonthStart == intMonthEnd
                && intNumWeekStart == intNumWeekEnd
                && indDayStart == indDayEnd
                && DateTime.Compare(dt_DaylightStart.Value, dt_DaylightEnd.Value) == 0)
            {
                MessageBox.Show(m_stringRes.GetString("s100162"));
            }
            else
            {
                bValue = true;
            }
            return bValue;
        }

        /// <summary>
        /// Builds each rule's ByDay as the week number followed by the day code, ByMonth as the
        /// combo index plus one, and ByHour and ByMinute from the time picker. It then stores both
        /// rules on the UC600 time configuration.
        /// </summary>
        public void SaveDayLightSettings()
        {
            StringBuilder sbStart = new StringBuilder();

            // Unselected parts are left out of ByDay, so with no week chosen the string holds only
            // the day code.
            if (numWeekStartComboBox.SelectedIndex >= 0)
                sbStart.Append((int)Enum.Parse(typeof(Weeks), numWeekStartComboBox.SelectedValue.ToString()));

            if (dayStartComboBox.SelectedIndex >= 0)
                sbStart.Append(RecurrenceValues.GetDayCode(dayStartComboBox.SelectedValue));

            m_StartRecurrence.ByDay = sbStart.ToString();

            // Months are taken by position, e.g. the third entry gives "3". With no month
            // selected, the previous ByMonth is kept.
            if (monthStartComboBox.SelectedIndex >= 0)
                m_StartRecurrence.ByMonth = String.Format("{0}", monthStartComboBox.SelectedIndex + 1);
            m_StartRecurrence.ByHour = dt_DaylightStart.Value.Hour.ToString();
            m_StartRecurrence.ByMinute = dt_DaylightStart.Value.Minute.ToString();

            StringBuilder sbEnd = new StringBuilder();

            if (numWeekEndComboBox.SelectedIndex >= 0)
                sbEnd.Append((int)Enum.Parse(typeof(Weeks), numWeekEndComboBox.SelectedValue.ToString()));

            if (dayEndComboBox.SelectedIndex >= 0)
                sbEnd.Append(RecurrenceValues.GetDayCode(dayEndComboBox.SelectedValue));

            m_EndRecurrence.ByDay = sbEnd.ToString();

            if (monthEndComboBox.SelectedIndex >= 0)
                m_EndRecurrence.ByMonth = String.Format("{0}", monthEndComboBox.SelectedIndex + 1);
            m_EndRecurrence.ByHour = dt_DaylightEnd.Value.Hour.ToString();
            m_EndRecurrence.ByMinute = dt_DaylightEnd.Value.Minute.ToString();

            ((IUC600TimeConfig)m_Config.Time).DayLightStart = this.m_StartRecurrence;
            ((IUC600TimeConfig)m_Config.Time).DayLightEnd = this.m_EndRecurrence;

        }

        /// <summary>
        /// Any daylight-saving edit sets the flag without comparing against the stored rule, and it
        /// stays set until ResetChangeTracking.
        /// </summary>
        private void dayLightSavingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                m_dayLightSavingChanged = true;
                EnableButtons();
            }
        }
        private void dayLightSavingTime_ValueChanged(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                m_dayLightSavingChanged = true;
                EnableButtons();
            }
        }

        /// <summary>
        /// Like the daylight handlers, any user selection marks the zone as changed without
        /// comparing it to the stored zone.
        /// </summary>
        private void cb_timeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                m_timeZoneChanged = true;
                EnableButtons();
            }
        }

        /// <summary>
        /// The settings panel follows the check box even during load. Only user clicks set the
        /// change flag.
        /// </summary>
        private void chkBoxDayLightSaving_CheckedChanged(object sender, EventArgs e)
        {
            this.dayLightSettingsPanel.Enabled = this.chkBoxDayLightSaving.Checked;
            if (!controlLoadInProgress)
            {
                m_dayLightSavingChanged = true;
                EnableButtons();
            }
        }
        /// <summary>
        /// Daylight saving counts as on only when both rules have ByDay and ByMonth. All six combos
        /// are rebound to enum names before any text is set. The same day, month and week reading
        /// is applied to the start and end rules.
        /// </summary>
        private void LoadDayLightSettings()
        {
            m_StartRecurrence = ((IUC600TimeConfig)m_Config.Time).DayLightStart;
            m_EndRecurrence = ((IUC600TimeConfig)m_Config.Time).DayLightEnd;

            if (!((string.IsNullOrEmpty(m_StartRecurrence.ByDay)) || (string.IsNullOrEmpty(m_StartRecurrence.ByMonth)) || (string.IsNullOrEmpty(m_EndRecurrence.ByDay)) ||
                (string.IsNullOrEmpty(m_EndRecurrence.ByMonth))))
            {
                chkBoxDayLightSaving.Checked = true;

                numWeekStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Weeks)), null);
                if (!string.IsNullOrEmpty(m_StartRecurrence.ByDay))
                {
                    // Uses the last week value whose digits appear in ByDay, e.g. ByDay "2SU"
                    // selects the week whose value is 2.
                    foreach (int week in Enum.GetValues(typeof(Weeks)))
                    {
                        if (m_StartRecurrence.ByDay.Contains(week.ToString()))
                        {
                            numWeekStartComboBox.Text = Enum.GetName(typeof(Weeks), week);
                        }
                    }
                }

                numWeekEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Weeks)), null);
                if (!string.IsNullOrEmpty(m_EndRecurrence.ByDay))
                {
                    foreach (int week in Enum.GetValues(typeof(Weeks)))
                    {
                        if (m_EndRecurrence.ByDay.Contains(week.ToString()))
                        {
                            numWeekEndComboBox.Text = Enum.GetName(typeof(Weeks), week);
                        }
                    }
                }

                dayStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Days)), null);
                if (!string.IsNullOrEmpty(m_StartRecurrence.ByDay))
                {
                    dayStartComboBox.Text = String.Format(RecurrenceValues.GetDayName(m_StartRecurrence.ByDay));
                }

                dayEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Days)), null);
                if (!string.IsNullOrEmpty(m_EndRecurrence.ByDay))
                {
                    dayEndComboBox.Text = String.Format(RecurrenceValues.GetDayName(m_EndRecurrence.ByDay));
                }

                monthStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Months)), null);
                if (!string.IsNullOrEmpty(m_StartRecurrence.ByMonth))
                {
                    // A ByMonth that does not parse leaves the month combo on its first bound
                    // entry. The initial value of 1 is overwritten by TryParse in every case.
                    int month = 1; //default Jan
                    if (int.TryParse(m_StartRecurrence.ByMonth, out month))
                    {
                        monthStartComboBox.Text = Enum.GetName(typeof(Months), month);
                    }
                }

                monthEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Months)), null);
                if (!string.IsNullOrEmpty(m_EndRecurrence.ByMonth))
                {
                    int month = 1; //default Jan
                    if (int.TryParse(m_EndRecurrence.ByMonth, out month))
                    {
                        monthEndComboBox.Text = Enum.GetName(typeof(Months), month);
                    }
                }

                // Only the picker's hour and minute change, while its date part stays. A missing
                // hour or minute becomes zero; if both are missing the picker keeps its value.
                if (!string.IsNullOrEmpty(m_StartRecurrence.ByHour) && !string.IsNullOrEmpty(m_StartRecurrence.ByMinute)) //Both Hour & Min not empty
                {
                    dt_DaylightStart.Value = new DateTime(dt_DaylightStart.Value.Year, dt_DaylightStart.Value.Month, dt_DaylightStart.Value.Day, Convert.ToInt32(m_StartRecurrence.ByHour),
                        Convert.ToInt32(m_StartRecurrence.ByMinute), 0);
                }
                else if (!(string.IsNullOrEmpty(m_StartRecurrence.ByHour))) //Hour Not empty but Min is Empty.
                {
                    dt_DaylightStart.Value = new DateTime(dt_DaylightStart.Value.Year, dt_DaylightStart.Value.Month, dt_DaylightStart.Value.Day, Convert.ToInt32(m_StartRecurrence.ByHour),
                        0, 0);
                }
                else if (!(string.IsNullOrEmpty(m_StartRecurrence.ByMinute))) //Hour Empty but Min not empty
                {
                    dt_DaylightStart.Value = new DateTime(dt_DaylightStart.Value.Year, dt_DaylightStart.Value.Month, dt_DaylightStart.Value.Day, 0,
                        Convert.ToInt32(m_StartRecurrence.ByMinute), 0);
                }

                if (!string.IsNullOrEmpty(m_EndRecurrence.ByHour) && !string.IsNullOrEmpty(m_EndRecurrence.ByMinute)) //Both Hour & Min not empty
                {
                    dt_DaylightEnd.Value = new DateTime(dt_DaylightEnd.Value.Year, dt_DaylightEnd.Value.Month, dt_DaylightEnd.Value.Day, Convert.ToInt32(m_EndRecurrence.ByHour), Convert.ToInt32(m_EndRecurrence.ByMinute), 0);
                }
                else if (!(string.IsNullOrEmpty(m_EndRecurrence.ByHour))) //Hour Not empty but Min is Empty.
                {
                    dt_DaylightEnd.Value = new DateTime(dt_DaylightEnd.Value.Year, dt_DaylightEnd.Value.Month, dt_DaylightEnd.Value.Day, Convert.ToInt32(m_EndRecurrence.ByHour), 0,
                        0);
                }
                else if (!(string.IsNullOrEmpty(m_EndRecurrence.ByMinute))) //Hour Empty but Min not empty
                {
                    dt_DaylightEnd.Value = new DateTime(dt_DaylightEnd.Value.Year, dt_DaylightEnd.Value.Month, dt_DaylightEnd.Value.Day, 0, Convert.ToInt32(m_EndRecurrence.ByMinute),
                        0);
                }
            }
            else
            {
                // With daylight saving off, the pickers show defaults: start week value 2 and end
                // week value 1, the day named for code SU for both, months 3 and 11, and 02:00
                // today for both times.
                chkBoxDayLightSaving.Checked = false;
                    numWeekStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Weeks)), null);
                    numWeekEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Weeks)), null);
                    dayStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Days)), null);
                    dayEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Days)), null);
                    monthStartComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Months)), null);
                    monthEndComboBox.DataSource = new BindingSource(Enum.GetNames(typeof(Months)), null);
                    numWeekStartComboBox.Text = Enum.GetName(typeof(Weeks), 2);
                    numWeekEndComboBox.Text = Enum.GetName(typeof(Weeks), 1);
                    dayEndComboBox.Text = dayStartComboBox.Text = String.Format(RecurrenceValues.GetDayName("SU"));
                    monthStartComboBox.Text = Enum.GetName(typeof(Months), 3);
                    monthEndComboBox.Text = Enum.GetName(typeof(Months), 11);
                    dt_DaylightStart.Value = dt_DaylightEnd.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 2, 0, 0);
            }
        }
        /// <summary>
        /// Binds the zones offered by the UC600 time configuration, shown by description and valued
        /// by key. SaveUC600TimeConfig expects that key to read name,offset.
        /// </summary>
        private void PopulateTimeZoneSettings()
        {
            cb_timeZone.DisplayMember = "value";
            cb_timeZone.ValueMember = "key";
            cb_timeZone.DataSource = new BindingSource(new List<KeyValuePair<string, string>>(((IUC600TimeConfig)m_Config.Time).GetTimeOffset()), null);
        }
        private void UC400ctlConfig_Click(object sender, EventArgs e)
        {
            this.maintableLayoutPanel.Focus();
        }
        private void Panel_Click(object sender, EventArgs e)
        {
            this.maintableLayoutPanel.Focus();
        }
        #endregion
        #endregion

        #region SaveConfig
        /// <summary>
        /// Runs on the worker thread and returns its overall success in e.Result. Nothing is saved
        /// if a load is still in progress. The name is validated and copied on the UI thread
        /// through Invoke because it reads and may change the text box.
        /// </summary>
        private void bwSaveConfig_DoWork(object sender, DoWorkEventArgs e)
        {
  
            BackgroundWorker bw = (BackgroundWorker)sender;
            m_ProgCallback.Begin(0, 100);
            m_ProgCallback.StepTo(0);

            bool status = true;
            if (!controlLoadInProgress)
            {
                if (m_Host.ModeChoice.Equals(m_Host.ModeLive) && m_bServerNameChanged)
                {
                    Invoke(new MethodInvoker(() => { if (ValidateUnitName(txtUnitName.Text)) m_Config.BacnetGlobal.Name = txtUnitName.Text; }));
                }

                // Devices with points have their points converted to the new units through the
                // device. Otherwise the staged units are simply assigned to the configuration's
                // dimensions.
                if (status && m_bUnitsChanged)
                {
                    if(hasPoints)
                    {
                        status = m_UCDevice.SavePointWithNewUnits(bw, e, m_NewUnits);
                    }
                    else
                    {
                        IConfig config = m_UCDevice.Config;
                        foreach (IDimension dimension in config.Dimensions)
                        {
                            if (m_NewUnits.ContainsKey(dimension.Dimensionality))
                            {
                                dimension.CurrentUnit = m_NewUnits[dimension.Dimensionality];
                            }
                        }
                    }
                }

                // Captured before saving: a live device with no recorded unit system is being
                // configured for the first time. After a successful save, the completion handler
                // uses this to request a full title and tree refresh.
                m_IsUserSavesConfigToCleanDevice = m_Host.ModeChoice.Equals(m_Host.ModeLive) && !m_UCDevice.TTUConfiguration.DeviceUnit.HasValue;
                bw.ReportProgress(90, (hasPoints && m_bUnitsChanged) ? "Converting device units..." : "Saving config...");
                // The unit-conversion status is kept, so a failed point conversion is still
                // reported as failure.
                status = m_UCDevice.SaveConfig() && status;


                if (status)
                {
                    if (m_Host.ModeChoice.Equals(m_Host.ModeLive))
                    {
                        // Live only: after a successful save the selected unit system is recorded
                        // on the device, and a failure there also fails the save.
                        status = m_Host.Device.TTUConfiguration.UpdateDeviceUnit(m_selectedUnitSystem);
                    }
                }
            }
            e.Result = status;
        }
        /// <summary>
        /// Runs once the worker ends. A successful save reloads the fields, clears all flags and
        /// reports success. A failed save shows the failure message. A thrown exception is reported
        /// as unknown, and the result stays false in both failure cases.
        /// </summary>
        private void bwSaveConfig_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runtime is resumed only after a unit change on a device with points, the same
                // case in which the worker converted points.
                if (m_bUnitsChanged && hasPoints)
                {
                    m_UCDevice.TGP.ResumeRuntime();
                }
                m_ProgCallback.StepTo(100);
                m_ProgCallback.End();

                // If DoWork threw, e.Error is set and reading e.Result would rethrow, so that
                // case goes to the else branch without reading it.
                if (e.Error == null && e.Result is bool)
                {
                    bool status = (bool)e.Result;
                    if (status)
                    {
                        if (m_bServerNameChanged && m_Host.ModeChoice.Equals(m_Host.ModeLive)) NotifyDeviceNameChange();
                        m_bUnitConfigForced = false;
                        LoadControls();
                        ResetChangeTracking();
                        EnableButtons();
                        string statusMsg = m_Host.ModeChoice.Equals(m_Host.ModeLive) ? m_stringRes.GetString("s100025", thisCulture) : m_stringRes.GetString("s100158", thisCulture);
                        m_Plugin.InvokeMain(InvokeType.showInfoMsg, statusMsg);
                        m_Plugin.InvokeMain(InvokeType.resetPluginRegions, m_Host.Device);
                        bChangesSavedSuffessfully = status;
                        m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = false;
                        if (m_IsUserSavesConfigToCleanDevice)
                        {
                            this.m_Plugin.InvokeMain(PluginInterface.InvokeType.refreshPluginTitle, string.Empty);
                            this.m_Plugin.InvokeMain(PluginInterface.InvokeType.setResetType, "full");
                            this.m_Plugin.InvokeMain(InvokeType.refreshParentTreeNodeAtIndex, m_Plugin.Name);
                        }
                    }
                    else
                    {
                        // Live and offline use different failure texts. The same text appears both
                        // as the status message and in an error dialog.
                        string statusMsg = m_stringRes.GetString(m_Host.ModeChoice.Equals(m_Host.ModeLive) ? @"s100021" : @"s100159", thisCulture);
                        bChangesSavedSuffessfully = status;
                        m_Plugin.InvokeMain(InvokeType.showInfoMsg, statusMsg);
                        m_Plugin.InvokeMain(InvokeType.showErrorDlg, statusMsg);
                    }
                }
                else
                {
                    bChangesSavedSuffessfully = false;
                    m_Plugin.InvokeMain(InvokeType.showInfoMsg, "Unknown error while saving the changes");
                }
                m_Plugin.InvokeMain(InvokeType.stopProgressBar, string.Empty);

                Cursor = Cursors.Default;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Uses the worker's text when it sends a string and shows a generic saving message
        /// otherwise. An empty string on a device with points becomes the unit-conversion message.
        /// </summary>
        private void bwSaveConfig_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                String state = "Saving changes to the device...";
                if (e.UserState is string)
                {
                    state = (string)e.UserState;
                    if (string.IsNullOrEmpty(state) && hasPoints)
                    {
                        state = "Converting device units...";
                    }
                }
                UpdateProgress(state, e.ProgressPercentage);
                m_ProgCallback.StepTo(e.ProgressPercentage);

            }
            catch (Exception ec)
            {
                m_Plugin.InvokeMain(InvokeType.showErrorDlg, ec.Message);
            }
        }
        #endregion
        
        /// <summary>
        /// Accepts digits only, with an empty box read as 0, within 0 to MaxSoftsetID (4194302).
        /// "4194303" or "12a" warn and restore the current ID. A digit string beyond the int range
        /// makes Convert.ToInt32 throw OverflowException, which is not caught here.
        /// </summary>
        private bool ValidateDeviceID()
        {
            bool bValue = !deviceIDValueRegex.IsMatch(deviceIDValue.Text);
            if (bValue)
            {
                int digitValue = string.IsNullOrEmpty(deviceIDValue.Text) ? 0 : Convert.ToInt32( deviceIDValue.Text);
                bValue = ( 0 <= digitValue ) && !( digitValue > MaxSoftsetID );
            }
            if (!bValue)
            {
                string value = m_stringRes.GetString("s100051", thisCulture);
                if( value != null )
                    value = string.Format(value, MaxSoftsetID);
                TMessageBox.Show(value, Application.ProductName, TMessageBoxButtons.OK, TMessageBoxIcon.Warning);
                deviceIDValue.Text = currentDeviceIDValue.Text;
            }
            return bValue;
        }
        #region Members
        /// <summary>
        /// Replaced in the constructor and possibly again by resetLanguage. Every resource lookup
        /// that passes a culture uses this one.
        /// </summary>
        private CultureInfo thisCulture = new CultureInfo(@"en");

        private const string DELETE = "Delete";

        /// <summary>
        /// Taken from the device in start and shared by loading, change tracking and saving.
        /// Methods that read it assume start has run.
        /// </summary>
        private IConfig m_Config;

        private readonly ResourceManager m_stringRes;
        
        private bool disposed;
        private readonly IPlugin m_Plugin;
        private readonly IPluginHost m_Host;
        private readonly bool showMessageDialog = true;
        
        /// <summary>
        /// While true, change handlers ignore events raised by code that sets field values. It is
        /// set and cleared around LoadControls.
        /// </summary>
        private bool controlLoadInProgress;
        /// <summary>
        /// The live connection address, used in the plugin title; it is null offline.
        /// </summary>
        private string mServerAddress;

        //ChangeTracking
        private bool m_bServerNameChanged;
        private bool m_bDeviceIDChanged;
        private bool m_bBaudRateChanged;
        private bool m_bDateTimeChanged;
        private bool m_bImcChanged;
        private bool m_bUnitsChanged;
        private bool m_bUnitConfigForced;
        private bool m_notificationClassChanged;

        private AppIMCDeviceConfig m_appImcDeviceConfig;
        /// <summary>
        /// The description searched for in the zone combo when the device has no description for
        /// its zone.
        /// </summary>
        private const string m_defaultTimeZone = "(GMT) Greenwich Mean Time: Dublin, Edinburgh, Lisbon, London";
        
        /// <summary>
        /// Matches names whose first character is whitespace; such names are refused.
        /// </summary>
        private readonly Regex unitNameRegex = new Regex(@"^[\s]");
        /// <summary>
        /// Matches any non-digit character, so a sign, a space or a decimal point makes a device ID
        /// invalid.
        /// </summary>
        private readonly Regex deviceIDValueRegex = new Regex(@"[^0-9]");
        /// <summary>
        /// 2 to the 22nd power minus 2, i.e. 4194302, the largest soft-set ID the validators
        /// accept.
        /// </summary>
        private readonly int MaxSoftsetID = (int)(Math.Pow(2, 22) - 2);

        /// <summary>
        /// The characters blocked by txtUnitName_KeyPress. The array is empty, so only the
        /// leading-space rule applies.
        /// </summary>
        private static readonly char[] unitNameInvlaidChar = new char[0];

        /// <summary>
        /// The pickers' combined date and time, compared against m_currentDateTime, which is the
        /// time loaded from the device.
        /// </summary>
        private DateTime m_selectedDateTime;
        private DateTime m_currentDateTime;
        /// <summary>
        /// Highlight given to any field that differs from its stored value; unchanged fields go
        /// back to white.
        /// </summary>
        private readonly Color changedColor = Color.FromArgb(233, 244, 254);

        /// <summary>
        /// Set by bwObjectRead when the device has points. A unit change on such a device converts
        /// its points during save and resumes runtime afterwards.
        /// </summary>
        bool hasPoints = false;

        //Units        
        private TUnitSystem m_currentUnitSystem = TUnitSystem.Custom;
        /// <summary>
        /// The system the user chose, recorded on the device after a live save, while
        /// m_currentUnitSystem is the one detected at load.
        /// </summary>
        private TUnitSystem m_selectedUnitSystem = TUnitSystem.Custom;

        /// <summary>
        /// Names of the collapsible panels that start, expand-all and collapse-all act on; filled
        /// once in start.
        /// </summary>
        private readonly ArrayList filteredCategoryList = new ArrayList();
        /// <summary>
        /// The daylight-saving start and end rules, read in LoadDayLightSettings and rewritten by
        /// SaveDayLightSettings or cleared by SaveUC600TimeConfig.
        /// </summary>
        private IRecurrenceSchedule m_StartRecurrence = null;
        private IRecurrenceSchedule m_EndRecurrence = null;
        bool m_timeZoneChanged = false;
        bool m_dayLightSavingChanged = false;

        /// <summary>
        /// One unit combo per shown dimensionality and one radio button per unit system, filled by
        /// the build methods and looked up by key afterwards.
        /// </summary>
        private readonly Dictionary<Dimensionality, ComboBox> m_unitsComboBoxMap = new Dictionary<Dimensionality, ComboBox>();
        private readonly Dictionary<TUnitSystem, RadioButton> m_UnitSystemRadioMap = new Dictionary<TUnitSystem, RadioButton>();

        /// <summary>
        /// The progress window of the save in progress, set by SaveChanges before the worker
        /// starts.
        /// </summary>
        private IProgressCallback m_ProgCallback = null;

        /// <summary>
        /// Units staged by SaveChanges per dimensionality and applied by the save worker.
        /// </summary>
        private Dictionary<Dimensionality, IUnit> m_NewUnits = new Dictionary<Dimensionality, IUnit>();
        private string m_IMC_DEVICES_STR = @"/imc/devices/";
        /// <summary>
        /// Whether the save was the first configuration of a device with no recorded unit system.
        /// </summary>
        private bool m_IsUserSavesConfigToCleanDevice = false;
        private IUCDevice m_UCDevice;
        /// <summary>
        /// The result SaveChanges returns after its modal progress window closes; the save
        /// completion handler sets it.
        /// </summary>
        private bool bChangesSavedSuffessfully = false;
        #endregion
        #endregion
                
    }
}
