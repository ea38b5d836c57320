/*
 * A Windows Forms page that shows a device's name and a collapsible BAS control panel, and saves
 * pending master-enable and out-of-service edits back to the device. On Load, start runs on the UI
 * thread: it sets the language, reads deviceRole and deviceConfig, builds the key list and the
 * panel, and then starts a background worker that checks whether the device has points. The
 * worker's completion handler fills the labels through LoadControls and shows the panel. Edits are
 * tracked in m_ControlChanged and changedKeyList, and EnableButtons copies that flag to the
 * buttons and to the host and plugin dirty flags. SaveChanges writes the pending edits, clears the
 * tracking and rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Functions.Utilities;
using OPSupport;
using OPSupport.App;
using PluginInterface;
using TOPBase;
using TObjectModel.TObjectMgr;
using TObjectModel;
using TResources;
using Melremex.TTU.Data;
using Melremex.TTU.Data.Config;
using System.Globalization;
using FenraNor;
using OPSupport.Roles.Documents;
using Melremex.TracerTU.Help;
using SkinControls;
using SkinControls.User_Controls;
using Functions;


namespace Plugin_New_Plugin
{
	public partial class UC400ctlConfig : System.Windows.Forms.UserControl, IConfigSaveToFile
	{
        /// <summary>
        /// Only builds the designer controls. m_Plugin, m_Host and m_stringRes stay null, so the
        /// load, save and language methods need the plugin constructor.
        /// </summary>
        public UC400ctlConfig()
        {
            InitializeComponent();
        }

        public UC400ctlConfig(IPlugin plugin) 
		{
            // m_Plugin and m_Host are readonly, so this constructor is the only place they are
            // set. Every later method reaches the device and the host flags through m_Host.
            m_Plugin = plugin;
			m_Host = plugin.Host;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// thisCulture starts as the culture from the globalization helper and may later be
			// replaced by resetLanguage. Every GetString call on this page passes it.
			thisCulture = Utilities_Globalization.getCulturalInfo();

            // Localized strings come from the "New_Plugin" .resources files in the I18N Resources
            // folder under the application directory.
            m_stringRes = System.Resources.ResourceManager.CreateFileBasedResourceManager("New_Plugin", Application.StartupPath + "\\I18N Resources", null);
		}

		#region Initialize Methods
      
        // Purpose: Install tooltips for all the appropriate buttons and controls
        private void installHelpLinks()
        {
            // A failure in any lookup is logged through the plugin, and the tooltips after it are
            // not set.
            try
            {
                toolTip.SetToolTip(this.expandAllBitmapButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString("s100003", thisCulture)));
                toolTip.SetToolTip(this.collapseAllBitmapButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString("s100004", thisCulture)));

                toolTip.SetToolTip(this.saveButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString("s100036", thisCulture)));
                toolTip.SetToolTip(this.cancelButton, Utilities_String.retrieveCleanFormattedStrFromResource(m_stringRes.GetString("s100037", thisCulture)));
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, exc.Message);
            }
        }

        // Purpose: Reset the language
        private void resetLanguage()
        {
            try
            {
                // Example: if the current two-letter language is "en" and the host selects "de",
                // both the thread UI culture and thisCulture become "de". If the two match,
                // nothing changes and thisCulture keeps the value set in the constructor.
                String twoLetterLanguageSelection = Utilities_Globalization.get2LetterISOLanguageName();
                // The UI culture is switched only when the host's language differs from the
                // current two-letter language.
                if (!m_Host.languageSelection.Equals(twoLetterLanguageSelection))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_Host.languageSelection);
                    thisCulture = new CultureInfo(m_Host.languageSelection);
                }

                // resetUI runs in both cases, so the labels always take whatever culture
                // thisCulture now holds.
                resetUI();
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, exc.Message);
            }

        }

        // Purpose: Reset static UI string to the defined language
        private void resetUI()
        {
            try
            {
                // An exception from any lookup jumps to the outer handler, and the labels after it
                // keep their designer text.
                this.lblUnitNameLabel.Text = m_stringRes.GetString(LOC.s100002, thisCulture);
                this.expandAllBitmapButton.Text = m_stringRes.GetString(LOC.s100000, thisCulture);
                this.collapseAllBitmapButton.Text = m_stringRes.GetString(LOC.s100001, thisCulture);

                this.saveButton.Text = m_stringRes.GetString(LOC.s100019, thisCulture);
                this.cancelButton.Text = m_stringRes.GetString(LOC.s100020, thisCulture);

                // The About read has its own try, so a failure there is only written to the
                // console and the label texts already set stay.
                try
                {
                    if (m_Host.Device.About != null)
                    {
                        m_Host.Device.About.RotarySettings.Value.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, exc.Message);
            }
        }

        #endregion
        
        #region Class Dispose (Release the class)

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // The disposed flag makes every call after the first do nothing.
            if (!this.disposed)
            {    
                // Child panels and the component container are released only when disposing is
                // true, not on a finalizer pass.
                if (disposing)
                {
                    if (components != null) 
                    {
                        components.Dispose();
                    }

                    if (this.mainflowLayoutPanel != null)
                    {
                        this.mainflowLayoutPanel.Dispose();
                    }

                    if (this.devicePanel != null) 
                    {
                        this.devicePanel.Dispose();
                    }                    

                    if (this.actionPanel != null)
                    {
                        this.actionPanel.Dispose();
                    }

                    if (this.devicePanel != null)
                    {
                        this.devicePanel.Dispose();
                    }
                }
                // base.Dispose runs for both values of disposing, and it runs before the flag is
                // set.
                base.Dispose(disposing);
                this.disposed = true;
            }
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary> 
		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC400ctlConfig));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.topLabel = new System.Windows.Forms.Label();
            this.lblUnitNameLabel = new System.Windows.Forms.Label();
            this.lblUnitName = new System.Windows.Forms.Label();
            this.bwObjectRead = new System.ComponentModel.BackgroundWorker();
            this.devicePanel = new System.Windows.Forms.Panel();
            this.maintableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.overrideExpanderPanel = new FenraNor.CollapsablePanel();
            this.collapseAllBitmapButton = new System.Windows.Forms.Label();
            this.expandAllBitmapButton = new System.Windows.Forms.Label();
            this.actionPanel = new FenraNor.CustomScale9Panel();
            this.cancelButton = new SkinControls.BitmapButton();
            this.saveButton = new SkinControls.BitmapButton();
            this.pageHelpButton = new FenraNor.CustomImageButton();
            this.tuPageHeaderControl = new SkinControls.User_Controls.TUPageHeaderControl();
            this.presentKeyList = new System.Collections.Generic.Dictionary<string, System.Tuple<string, bool, bool>>();
            this.BASControlSetpointList = new System.Windows.Forms.GroupBox();
            this.BASControlSensorList = new System.Windows.Forms.GroupBox();
            this.BASControlMasterBox = new System.Windows.Forms.GroupBox();
            this.devicePanel.SuspendLayout();
            this.maintableLayoutPanel.SuspendLayout();
            this.mainflowLayoutPanel.SuspendLayout();
            this.actionPanel.SuspendLayout();
            this.overrideExpanderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topLabel
            // 
            this.topLabel.AutoEllipsis = true;
            this.topLabel.BackColor = System.Drawing.Color.White;
            this.topLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.topLabel.ForeColor = System.Drawing.Color.Black;
            this.topLabel.Location = new System.Drawing.Point(13, 45);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(405, 20);
            this.topLabel.TabIndex = 15;
            // 
            // lblUnitNameLabel
            // 
            this.lblUnitNameLabel.AutoSize = true;
            this.lblUnitNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitNameLabel.Location = new System.Drawing.Point(25, 119);
            this.lblUnitNameLabel.Name = "lblUnitNameLabel";
            this.lblUnitNameLabel.Size = new System.Drawing.Size(45, 17);
            this.lblUnitNameLabel.TabIndex = 16;
            this.lblUnitNameLabel.Text = "Name";
            // 
            // lblUnitName
            // 
            this.lblUnitName.AutoSize = true;
            this.lblUnitName.Location = new System.Drawing.Point(25, 135);
            this.lblUnitName.Name = "lblUnitName";
            this.lblUnitName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitName.Size = new System.Drawing.Size(430, 22);
            this.lblUnitName.TabIndex = 17;
            // 
            // bwObjectRead
            // 
            this.bwObjectRead.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwObjectRead_DoWork);
            this.bwObjectRead.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwObjectRead_RunWorkerCompleted);
            // 
            // devicePanel
            // 
            this.devicePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.devicePanel.AutoScroll = true;
            this.devicePanel.BackColor = System.Drawing.Color.Transparent;
            this.devicePanel.Controls.Add(this.maintableLayoutPanel);
            this.devicePanel.Location = new System.Drawing.Point(10, 166);
            this.devicePanel.Margin = new System.Windows.Forms.Padding(0);
            this.devicePanel.Name = "devicePanel";
            this.devicePanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.devicePanel.Size = new System.Drawing.Size(1176, 718);
            this.devicePanel.TabIndex = 113;
            this.devicePanel.TabStop = true;
            this.devicePanel.Visible = false;
            this.devicePanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.devicePanel_Scroll);
            // 
            // maintableLayoutPanel
            // 
            this.maintableLayoutPanel.ColumnCount = 1;
            this.maintableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.maintableLayoutPanel.Controls.Add(this.mainflowLayoutPanel, 0, 0);
            this.maintableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.maintableLayoutPanel.Location = new System.Drawing.Point(10, 0);
            this.maintableLayoutPanel.Name = "maintableLayoutPanel";
            this.maintableLayoutPanel.RowCount = 1;
            this.maintableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.maintableLayoutPanel.Size = new System.Drawing.Size(1156, 708);
            this.maintableLayoutPanel.TabIndex = 0;
            // 
            // mainflowLayoutPanel
            // 
            this.mainflowLayoutPanel.AutoScroll = true;
            this.mainflowLayoutPanel.Controls.Add(this.overrideExpanderPanel);
            this.mainflowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainflowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.mainflowLayoutPanel.Name = "mainflowLayoutPanel";
            this.mainflowLayoutPanel.Size = new System.Drawing.Size(1150, 702);
            this.mainflowLayoutPanel.TabIndex = 2;
            // 
            // overrideExpanderPanel
            // 
            this.overrideExpanderPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.overrideExpanderPanel.BackColor = System.Drawing.Color.Transparent;
            this.overrideExpanderPanel.Controls.Add(this.BASControlSetpointList);
            this.overrideExpanderPanel.Controls.Add(this.BASControlSensorList);
            this.overrideExpanderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.overrideExpanderPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.overrideExpanderPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.overrideExpanderPanel.IsNumbered = false;
            this.overrideExpanderPanel.Location = new System.Drawing.Point(3, 3);
            this.overrideExpanderPanel.MinimumSize = new System.Drawing.Size(500, 65);
            this.overrideExpanderPanel.Name = "overrideExpanderPanel";
            this.overrideExpanderPanel.Padding = new System.Windows.Forms.Padding(15, 54, 17, 20);
            this.overrideExpanderPanel.PanelNumber = "0";
            this.overrideExpanderPanel.Size = new System.Drawing.Size(941, 237);
            this.overrideExpanderPanel.TabIndex = 118;
            this.overrideExpanderPanel.TabStop = true;
            this.overrideExpanderPanel.Title = "BAS Control Selection";
            this.overrideExpanderPanel.Visible = false;
            this.overrideExpanderPanel.Click += new System.EventHandler(this.Panel_Click);
            // 
            // collapseAllBitmapButton
            // 
            this.collapseAllBitmapButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.collapseAllBitmapButton.BackColor = System.Drawing.Color.White;
            this.collapseAllBitmapButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.collapseAllBitmapButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.collapseAllBitmapButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.collapseAllBitmapButton.Image = ((System.Drawing.Image)(resources.GetObject("collapseAllBitmapButton.Image")));
            this.collapseAllBitmapButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.collapseAllBitmapButton.Location = new System.Drawing.Point(1076, 91);
            this.collapseAllBitmapButton.Name = "collapseAllBitmapButton";
            this.collapseAllBitmapButton.Size = new System.Drawing.Size(73, 13);
            this.collapseAllBitmapButton.TabIndex = 112;
            this.collapseAllBitmapButton.Text = "collapse all";
            this.collapseAllBitmapButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.collapseAllBitmapButton.Click += new System.EventHandler(this.collapseAllBitmapButton_Click);
            // 
            // expandAllBitmapButton
            // 
            this.expandAllBitmapButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.expandAllBitmapButton.BackColor = System.Drawing.Color.White;
            this.expandAllBitmapButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.expandAllBitmapButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expandAllBitmapButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.expandAllBitmapButton.Image = ((System.Drawing.Image)(resources.GetObject("expandAllBitmapButton.Image")));
            this.expandAllBitmapButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.expandAllBitmapButton.Location = new System.Drawing.Point(990, 91);
            this.expandAllBitmapButton.Name = "expandAllBitmapButton";
            this.expandAllBitmapButton.Size = new System.Drawing.Size(73, 13);
            this.expandAllBitmapButton.TabIndex = 111;
            this.expandAllBitmapButton.Text = "expand all";
            this.expandAllBitmapButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.expandAllBitmapButton.Click += new System.EventHandler(this.expandAllBitmapButton_Click);
            // 
            // actionPanel
            // 
            this.actionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.actionPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.actionPanel.BackgroundImage = global::Plugin_New_Plugin.Properties.Resources.button_bar_bg;
            this.actionPanel.Controls.Add(this.cancelButton);
            this.actionPanel.Controls.Add(this.saveButton);
            this.actionPanel.Location = new System.Drawing.Point(0, 893);
            this.actionPanel.Name = "actionPanel";
            this.actionPanel.Scale9Rectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.actionPanel.Size = new System.Drawing.Size(1196, 44);
            this.actionPanel.TabIndex = 139;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.BackColor = System.Drawing.Color.White;
            this.cancelButton.BorderColor = System.Drawing.Color.DarkBlue;
            this.cancelButton.FocusRectangleEnabled = true;
            this.cancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelButton.Image = null;
            this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cancelButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.cancelButton.ImageBorderEnabled = true;
            this.cancelButton.ImageDropShadow = true;
            this.cancelButton.ImageFocused = null;
            this.cancelButton.ImageInactive = null;
            this.cancelButton.ImageMouseOver = null;
            this.cancelButton.ImageNormal = null;
            this.cancelButton.ImagePressed = null;
            this.cancelButton.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.cancelButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.cancelButton.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.cancelButton.Location = new System.Drawing.Point(1071, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.OffsetPressedContent = true;
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.StretchImage = false;
            this.cancelButton.TabIndex = 138;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.TextDropShadow = true;
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tuPageHeaderControl
            // 
            this.tuPageHeaderControl.BackColor = System.Drawing.Color.Transparent;
            this.tuPageHeaderControl.ConnectedToText = "Connected to:";
            this.tuPageHeaderControl.ConnectedToValue = "--";
            this.tuPageHeaderControl.Location = new System.Drawing.Point(10, 30);
            this.tuPageHeaderControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tuPageHeaderControl.Name = "tuPageHeaderControl";
            this.tuPageHeaderControl.ReadOnlyTextBox = true;
            this.tuPageHeaderControl.SetMaxLength = 64;
            this.tuPageHeaderControl.Size = new System.Drawing.Size(542, 52);
            this.tuPageHeaderControl.TabIndex = 140;
            this.tuPageHeaderControl.UpdateControllerName += new System.EventHandler(this.TUPageHeaderControl_UpdateControllerName);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.BackColor = System.Drawing.Color.White;
            this.saveButton.BorderColor = System.Drawing.Color.DarkBlue;
            this.saveButton.FocusRectangleEnabled = true;
            this.saveButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.saveButton.Image = null;
            this.saveButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.saveButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.saveButton.ImageBorderEnabled = true;
            this.saveButton.ImageDropShadow = true;
            this.saveButton.ImageFocused = null;
            this.saveButton.ImageInactive = null;
            this.saveButton.ImageMouseOver = null;
            this.saveButton.ImageNormal = null;
            this.saveButton.ImagePressed = null;
            this.saveButton.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.saveButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.saveButton.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.saveButton.Location = new System.Drawing.Point(975, 10);
            this.saveButton.Name = "saveButton";
            this.saveButton.OffsetPressedContent = true;
            this.saveButton.Size = new System.Drawing.Size(90, 23);
            this.saveButton.StretchImage = false;
            this.saveButton.TabIndex = 137;
            this.saveButton.Text = "Save";
            this.saveButton.TextDropShadow = true;
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new System.EventHandler(this.saveAll);
            // 
            // pageHelpButton
            // 
            this.pageHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pageHelpButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pageHelpButton.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.pageHelpButton.ForeColorSelected = System.Drawing.Color.Black;
            this.pageHelpButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pageHelpButton.ImageNormal")));
            this.pageHelpButton.ImageNormalMouseOver = null;
            this.pageHelpButton.ImageNormalPressed = null;
            this.pageHelpButton.ImageSelected = null;
            this.pageHelpButton.ImageSelectedMouseOver = null;
            this.pageHelpButton.ImageSelectedPressed = null;
            this.pageHelpButton.IsSelected = false;
            this.pageHelpButton.Location = new System.Drawing.Point(1130, 49);
            this.pageHelpButton.Name = "pageHelpButton";
            this.pageHelpButton.Size = new System.Drawing.Size(16, 16);
            this.pageHelpButton.TabIndex = 130;
            this.pageHelpButton.Click += new System.EventHandler(this.pageHelpButton_Click);
            // 
            // UC400ctlConfig
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.actionPanel);
            this.Controls.Add(this.devicePanel);
            this.Controls.Add(this.tuPageHeaderControl);
            this.Controls.Add(this.collapseAllBitmapButton);
            this.Controls.Add(this.expandAllBitmapButton);
            this.Controls.Add(this.pageHelpButton);
            this.Controls.Add(this.topLabel);
            this.Controls.Add(this.lblUnitNameLabel);
            this.Controls.Add(this.lblUnitName);
            this.Name = "UC400ctlConfig";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 10, 5);
            this.Size = new System.Drawing.Size(1196, 936);
            this.Load += new System.EventHandler(this.ctlMain_Load);
            this.Click += new System.EventHandler(this.UC400ctlConfig_Click);
            this.Resize += new System.EventHandler(this.ctlMain_Resize);
            this.devicePanel.ResumeLayout(false);
            this.maintableLayoutPanel.ResumeLayout(false);
            this.mainflowLayoutPanel.ResumeLayout(false);
            this.actionPanel.ResumeLayout(false);
            this.overrideExpanderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion		

        #region Load and Resize Events

        // Purpose: Load the help button image
        public void initResources()
        {
            try
            {
                // The help icon comes from a resource embedded in the SkinControls library under
                // Plugins\lib. When no image comes back, the designer image stays.
                System.Drawing.Image image = Functions.Utilities.Utilities_Assembly.getImageFromAssembly(System.Windows.Forms.Application.StartupPath
                 + "\\Plugins\\lib\\SkinControls.dll", "SkinControls.icon_graphic_files.screen_icons.icon_help.png");
                if (image != null)
                {
                    pageHelpButton.ImageNormal = image;
                }
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, exc.Message);
            }
        }

        private void ctlMain_Resize(object sender, System.EventArgs e)
        {
            ResizeControls();
        }

        // Resize all the main controls
        private void ResizeControls()
        {
            // The child panel is kept 25 px narrower than the flow panel so that its scrollbar
            // does not cover the content.
            devicePanel.Width = this.Width;
            maintableLayoutPanel.Width = devicePanel.Width; 
            mainflowLayoutPanel.Width = devicePanel.Width;

            // Example: with this control at 1196 px, devicePanel, the table panel and the flow
            // panel become 1196 and nchildpanelWidth is 1171. MinimumSize is lowered before Width
            // is set, so a shrinking width is not clamped up by the older minimum.
            int nchildpanelWidth = mainflowLayoutPanel.Width - 25;

            overrideExpanderPanel.MinimumSize = new System.Drawing.Size(nchildpanelWidth, 65);
            overrideExpanderPanel.Width = nchildpanelWidth;
        }

        private void ctlMain_Load(object sender, System.EventArgs e)
        {
            try
            {
                // start is handed to ControlsHelper.InvokeAsynchronously on this control. Only a
                // failure to hand it over is caught here, and it is written to the console.
                ControlsHelper.InvokeAsynchronously(this, new MethodInvoker(start));
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread after Load. It builds the key lists and the panel before the
        /// background read starts, and later steps rely on deviceRole and deviceConfig being set
        /// here.
        /// </summary>
        public void start()
        {
            try
            {
                // Both dirty flags are cleared first, so the page opens with no pending changes.
                m_Plugin.HasChanges = m_Host.ActiveDevice.hasChanges = false;

                // The cancel button is shown only in live mode.
                cancelButton.Visible = m_Host.ModeChoice == m_Host.ModeLive;

                this.Cursor = Cursors.WaitCursor;
                initResources();
                // resetLanguage sets thisCulture before installHelpLinks and the progress title
                // look up their strings.
                resetLanguage();

                // The cast throws for a device that is not an IUCDevice, and the catch below
                // handles it. A null device leaves deviceRole and deviceConfig with their earlier
                // values, which are null on a first load, so the later steps that use them fail
                // and the failure is logged.
                IUCDevice device = (IUCDevice)m_Host.Device;
                if (device != null)
                {
                    deviceRole = device.EquipmentRole;
                    deviceConfig = device.Config;
                }

                BuildKeyListForDevice();
                BuildBASControlPanel();

                installHelpLinks();
                this.Cursor = Cursors.Default;
                // Each id in filteredCategoryList is looked up by name in mainflowLayoutPanel by
                // the visibility loop below and by the expand-all and collapse-all handlers.
                filteredCategoryList.Add("overrideExpanderPanel");

                if (m_Host.ModeChoice == m_Host.ModeLive)
                {
                    // In live mode the host's connect address is kept in mServerAddress.
                    mServerAddress = m_Host.FacilityInfo.connectAddress;
                }
                else
                {
                    // Outside live mode the save button takes the cancel button's place.
                    saveButton.Location = cancelButton.Location;
                }

                var progressWindow = new Utilities_ProgressWindow();
                progressWindow.CancelSupported = false;
                progressWindow.Text = m_stringRes.GetString(LOC.s100022, thisCulture);

                // The worker starts only after the key list and the panel exist. Its completion
                // handler then calls LoadControls and re-enables navigation.
                bwObjectRead.RunWorkerAsync();

                ResizeControls();
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, exc.Message);
                // If the failure came before RunWorkerAsync, the completion handler that normally
                // re-enables navigation never runs, so it is done here.
                m_Host.disableNavigationButtonsAndMenus = false;
            }

            // This runs even when startup threw, so the page is still made visible.
            foreach (String panelID in filteredCategoryList)
            {
                // A registered id with no matching panel is skipped. A panel that is found is
                // collapsed and made visible, although the completion handler later expands
                // overrideExpanderPanel.
                FenraNor.CollapsablePanel panel = (FenraNor.CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, panelID);
                if (panel != null)
                {
                    if (panel.PanelState == CollapsablePanelState.Expanded)
                    {
                        panel.PanelState = CollapsablePanelState.Collapsed;
                    }
                    panel.Visible = true;
                }
            }

            devicePanel.Visible = true;

            // On a first load m_ControlChanged is false, so save and cancel start disabled.
            EnableButtons();

            // The header's name box is made read-only and its hover behaviour is turned off.
            tuPageHeaderControl.DisableTextbox();
            tuPageHeaderControl.DisableMouseHover = true;

            overrideExpanderPanel.Focus();
        }

        #endregion

        #region Main Button Click Methods

        // Purpose: Event catch for help
        private void pageHelpButton_Click(object sender, System.EventArgs e)
        {
            // Opens the instructional help for the topic the plugin reports.
            HelpManager.ShowHelp(HelpType.Instructional, m_Plugin.HelpTopic);
        }

        private void saveAll(object sender, System.EventArgs e)
        {
            // The button handler and the public SaveAll both run SaveChanges and discard its
            // result.
            SaveChanges();
        }

        public void SaveAll()
        { 
            SaveChanges();
        }

        public void SaveConfigurationToFile()
        {
        }

        #endregion
        
        #region Save Methods

        /// <summary>
        /// Writes the master enable to its relinquish default, then each pending out-of-service
        /// flag. Success stays false when nothing changed, so the error message also appears then.
        /// The panel is always rebuilt afterwards from fresh device data.
        /// </summary>
        private bool SaveChanges()
        {
            // While controlLoadInProgress is set, nothing is written and no message is shown, but
            // the rebuild at the end still runs.
            bool Success = false;

            if (!this.controlLoadInProgress)
            {
                if (m_ControlChanged)
                {
                    bool saveSuccessful = true;
                    // Every write below goes through this device, so it must implement
                    // IPointDevice.
                    IPointDevice device = m_Host.Device as IPointDevice;
                    
                    if (needsBASMasterControlBox)
                    {
                        // The current relinquish default is read from the device, set to
                        // enableBASControl and written back through a write object that targets
                        // the device's connection address. The value read is reused as the value
                        // written, so the write carries the same TSmartBoolean object.
                        string pointRootPath = deviceRole.GetPointUri(MASTER_KEY_NAME);
                        AppObjectWriteNoEcho relinquishPoint = new AppObjectWriteNoEcho(pointRootPath + "/relinquishDefault");
                        TSmartBoolean devicePointResult = (TSmartBoolean)device.ReadSingleURI(pointRootPath + REL_DEFAULT_URI_FRAGMENT);
                        devicePointResult.SetValue(enableBASControl);
                        relinquishPoint.ServerAddress = device.ConnectionInfo.Address;
                        relinquishPoint.SetValue(devicePointResult);
                        // Any status other than TStatus.OK marks the save as failed, but the
                        // out-of-service writes below still run.
                        if (!relinquishPoint.Write(null, null).Equals(TStatus.OK)) 
                        {
                            saveSuccessful = false;
                        }
                    }

                    // The master key is skipped here because it was written above. Example: with
                    // the master key and two other keys pending, the master goes through the
                    // relinquish default and the other two through SetOutOfServiceOnDevice. A key
                    // whose point is not found fails the save, and the remaining keys are still
                    // written.
                    foreach (string keyName in changedKeyList.Keys)
                    {
                        if (!keyName.Equals(MASTER_KEY_NAME))
                        {
                            string pointPath = deviceRole.GetPointUri(keyName);
                            IPointBase point = device.Points.GetPoint(pointPath);

                            if (point != null)
                            {
                                // Each pending value is already the out-of-service flag to write.
                                point.PointStatusInfo.SetOutOfServiceOnDevice(changedKeyList[keyName].Item2, false);
                            }
                            else
                            {
                                saveSuccessful = false;
                            }
                        }
                    }

                    Success = saveSuccessful;
                }

                // The error text depends on the mode: s100021 in live mode, s100159 otherwise. It
                // is shown in a box and also written to the plugin log.
                if (!Success)
                {
                    String errorWritingMsg = string.Empty;

                    if (m_Host.ModeChoice.Equals(m_Host.ModeLive))
                    {
                        errorWritingMsg = m_stringRes.GetString(LOC.s100021, thisCulture);
                    }
                    else
                    {
                        errorWritingMsg = m_stringRes.GetString(LOC.s100159, thisCulture);
                    }

                    TMessageBox.Show(this, errorWritingMsg, Application.ProductName, TMessageBoxButtons.OK, TMessageBoxIcon.Error);
                    m_Plugin.InvokeMain(InvokeType.Write, errorWritingMsg);
                }
                else
                {
                    // Set all the change tracking variables to default value
                    m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = false;
                    // This clears m_ControlChanged and changedKeyList. The labels are then
                    // reloaded and the buttons disabled, in that order.
                    ResetChangeTracking();
                    LoadControls();
                    EnableButtons();


                    // The success text is s100025 in live mode and s100158 otherwise. The box
                    // title uses s100022, the same key as the progress window.
                    String SaveSuccessMsg = null;
                    if (m_Host.ModeChoice.Equals(m_Host.ModeLive))
                    {
                        SaveSuccessMsg = m_stringRes.GetString(LOC.s100025, thisCulture);
                    }
                    else
                    {
                        SaveSuccessMsg = m_stringRes.GetString(LOC.s100158, thisCulture);
                    }

                    TMessageBox.Show(this, SaveSuccessMsg, m_stringRes.GetString(LOC.s100022, thisCulture), TMessageBoxButtons.OK, TMessageBoxIcon.Information);
                }
            }

            BuildKeyListForDevice();
            BuildBASControlPanel();
            overrideExpanderPanel.Focus();

            // The result is false both when a write failed and when nothing was pending.
            return Success;
        }

        #endregion

        #region LoadControls Methods
        // Purpose: To write all of the equipment information to the screen
        private void LoadControls()
        {
            try
            {
                // Suppresses checkbox handlers while fields are filled. The flag is cleared even if
                // an exception is thrown.
                controlLoadInProgress = true;

                // Set the Name and Label fields
                
                String name = this.deviceConfig.BacnetGlobal.Name;
                    
                // A null or empty name clears all three labels. Example: the name "AHU-1" sets the
                // header value and lblUnitName to "AHU-1", and topLabel to the s100049 text
                // followed by " AHU-1". If that lookup returns null, topLabel keeps its previous
                // text.
                if (!String.IsNullOrEmpty(name))
                {
                    tuPageHeaderControl.ConnectedToValue = String.Format("{0}", name);

                    //Sync up the lblUnitName label with the tuPageHeaderControl.
                    lblUnitName.Text = name;
                    String outString = m_stringRes.GetString(LOC.s100049, thisCulture);
                  
                    if (outString != null)
                    {
                        topLabel.Text = outString + " " + name;
                    }
                }
                else
                {
                    tuPageHeaderControl.ConnectedToValue = String.Empty;
                    lblUnitName.Text = String.Empty;
                    topLabel.Text = String.Empty;
                }

                controlLoadInProgress = false;
           }
            catch (Exception e)
            {
                // A null deviceConfig, possible when start found no device, throws here and is
                // only logged.
                m_Plugin.InvokeMain(InvokeType.Write, e.Message);
            }
            finally
            {
                controlLoadInProgress = false;
            }
        }

        #endregion
        
        #region cancelBtn_Click Method

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Discarding edits is handled by CancelChanges.
            CancelChanges();
        }

        #endregion

        #region BWObjectRead Method

        // Purpose: Main background worker thread controller
        //          Read the point configuration configuration
        private void bwObjectRead_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a worker thread, so status updates are sent to the UI thread.
            ControlsHelper.InvokeAsynchronously(this, new MethodInvoker(delegate()
            {
                // These status calls are queued to the UI thread. The rest of this handler runs on
                // the worker thread.
                m_Plugin.InvokeMain(InvokeType.Status, m_stringRes.GetString(LOC.s100147, thisCulture) + "...25% completed.");
                m_Plugin.InvokeMain(InvokeType.ProgressBarMax, true);
            }));
            IPointDevice device = m_Host.Device as IPointDevice;

            // In live mode the answer comes from AppConfig's point check. In offline mode it comes
            // from whether SWPointData has any properties. In any other mode hasPoints keeps its
            // current value.
            if (m_Host.ModeChoice == m_Host.ModeLive)
            {                
                if (device.AppConfig.IsAlteastSinglePointExistInDevice())
                {
                    hasPoints = true;
                }
            }
            else if (m_Host.ModeChoice == m_Host.ModeOffline)
            {
                if (device.AppConfig != null && device.AppConfig.SWPointData != null &&
                    device.AppConfig.SWPointData.PropertyCount > 0)
                {
                    hasPoints = true;
                }
            }

        }

        // Purpose: Configuration of controls after the background worked called above to read point configuration has finished
        private void bwObjectRead_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // The status and flag updates are queued through ControlsHelper, while LoadControls
            // and the panel changes below run directly in this handler.
            ControlsHelper.InvokeAsynchronously(this, new MethodInvoker(delegate()
            {
                //Set progress bar to 75% complete for load
                m_Plugin.InvokeMain(InvokeType.Status, m_stringRes.GetString(LOC.s100148, thisCulture) + "...75% completed.");
                m_Plugin.InvokeMain(InvokeType.ProgressBarMax, true);
                m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = false;
            }));

            LoadControls();

            // Navigation is re-enabled and controlLoadInProgress is cleared, so SaveChanges may
            // write from now on.
            m_Host.disableNavigationButtonsAndMenus = false; 
            controlLoadInProgress = false;

            //Set the expandable panel to Expanded on loading the plugin for the very first time.
            overrideExpanderPanel.PanelState = CollapsablePanelState.Expanded;
            devicePanel.Visible = true; 

            // This sets the buttons and dirty flags to match m_ControlChanged after the load.
            EnableButtons();


            //Set progress bar to 100% complete for load
            ControlsHelper.InvokeAsynchronously(this, new MethodInvoker(delegate()
            {
                // The status text is cleared and the progress bar is stopped.
                m_Plugin.InvokeMain(InvokeType.Status, string.Empty);
                m_Plugin.InvokeMain(InvokeType.ProgressBarMax, false);
            }));
        }

        #endregion

        #region Panel Click Events - collapseAll, expandAll

        private void collapseAllBitmapButton_Click(object sender, EventArgs e)
        {
            try
            {
                // devicePanel is hidden while panel states change. The last line is outside the
                // try, so the panel is shown again even after an exception.
                this.devicePanel.Visible = false;
                foreach (String panelID in filteredCategoryList)
                {
                    FenraNor.CollapsablePanel panel = (FenraNor.CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, panelID);
                    
                    // Only expanded panels are collapsed. A missing panel is skipped.
                    if ( panel != null && panel.PanelState == CollapsablePanelState.Expanded)
                    {
                        panel.PanelState = CollapsablePanelState.Collapsed;
                    }
                }
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, "collapseAllBitmapButton_Click - " + exc.Message);
            }
            this.devicePanel.Visible = true;
        }


        private void expandAllBitmapButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors collapse all: the panel is hidden during the change and is always shown
                // again.
                this.devicePanel.Visible = false;
                foreach (String panelID in filteredCategoryList)
                {
                    FenraNor.CollapsablePanel panel = (FenraNor.CollapsablePanel)Utilities_Finder.findPanel(mainflowLayoutPanel, panelID);
                    
                    // Only collapsed panels are expanded. A missing panel is skipped.
                    if (panel != null && panel.PanelState == CollapsablePanelState.Collapsed)
                    {
                        panel.PanelState = CollapsablePanelState.Expanded;
                    }
                }
            }
            catch (Exception exc)
            {
                m_Plugin.InvokeMain(InvokeType.Write, "expandAllBitmapButton_Click - " + exc.Message);
            }
            this.devicePanel.Visible = true;
        }

        #endregion
        
        #region Controls Enabled State Methods

        /// <summary>
        /// The save and cancel buttons and both dirty flags always follow m_ControlChanged
        /// together.
        /// </summary>
        private void EnableButtons()
        {
            if (m_ControlChanged)
            {
                //Enable the save and cancel buttons to allow the user to save or cancel changes
                saveButton.Enabled = cancelButton.Enabled = true;
                m_Host.ActiveDevice.hasChanges = m_Plugin.HasChanges = true;
            }
            else
            {
                saveButton.Enabled = cancelButton.Enabled = false;
                m_Host.ActiveDevice.hasChanges = false;
                m_Plugin.HasChanges = false;
            }
        }

        #endregion

        #region Miscellaneous Events

        private void devicePanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Gives devicePanel the keyboard focus whenever it scrolls.
            devicePanel.Focus();
        }

        private void UpdateProgress(string a_sMsg, int a_nStepVal)
        {
            try
            {
                // Sends the text and the step to m_ProgCallback. A thread abort or interrupt
                // during the update is swallowed, and any other exception reaches the caller.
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

        private void UC400ctlConfig_Click(object sender, EventArgs e)
        {
            // A click on the page itself or on the expander moves focus to the table panel.
            maintableLayoutPanel.Focus();
        }

        private void Panel_Click(object sender, EventArgs e)
        {
            maintableLayoutPanel.Focus();
        }
        #endregion

        #region Change Tracking Methods

        /// <summary>
        /// Clears pending edits and marks the page clean. changedKeyList must already exist, which
        /// BuildKeyListForDevice guarantees.
        /// </summary>
        private void ResetChangeTracking()
        {
            m_ControlChanged = false;
            changedKeyList.Clear();
            EnableButtons();
        }

        #endregion

        #region Private Variables

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only by the plugin constructor. It reads the "New_Plugin" resource files under "I18N
        /// Resources".
        /// </summary>
        private readonly System.Resources.ResourceManager m_stringRes;
        private System.Windows.Forms.Label topLabel;
        private System.Windows.Forms.Label lblUnitNameLabel;
        private System.Windows.Forms.Label lblUnitName;
        /// <summary>
        /// Set during LoadControls and cleared when the read completes. While it is true,
        /// SaveChanges writes nothing.
        /// </summary>
        private bool controlLoadInProgress;
        private System.ComponentModel.BackgroundWorker bwObjectRead;
        private System.Windows.Forms.Label collapseAllBitmapButton;
        private System.Windows.Forms.Label expandAllBitmapButton;
        private System.Windows.Forms.Panel devicePanel;

        /// <summary>
        /// "en" is only a starting value, because both constructors replace it.
        /// </summary>
        private CultureInfo thisCulture = new CultureInfo("en");
        private readonly PluginInterface.IPlugin m_Plugin = null;
		private readonly PluginInterface.IPluginHost m_Host = null;
		private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Appended to the master point's URI to read its relinquish default during a save.
        /// </summary>
        private readonly string REL_DEFAULT_URI_FRAGMENT = "/relinquishDefault";

        /// <summary>
        /// Background colour for a checkbox whose value differs from the device.
        /// </summary>
        private readonly System.Drawing.Color changedColor = System.Drawing.Color.FromArgb(233, 244, 254);
        #endregion

        #region Private Variables and Control Declarations

        /// <summary>
        /// Holds the connect address in live mode. In other modes it is not set.
        /// </summary>
        private string mServerAddress;
        private CustomImageButton pageHelpButton;
        private BitmapButton cancelButton;
        private BitmapButton saveButton;
        /// <summary>
        /// True while edits are pending. It drives EnableButtons and gates the writes in
        /// SaveChanges.
        /// </summary>
        bool m_ControlChanged = false;
        #endregion 

        #region Variables

        /// <summary>
        /// Ids of the collapsible panels that the visibility, expand-all and collapse-all loops
        /// find by name.
        /// </summary>
        private readonly ArrayList filteredCategoryList = new ArrayList();

        /// <summary>
        /// Set in start from the device's equipment role. SaveChanges maps each key name to a point
        /// URI through it.
        /// </summary>
        private IRole deviceRole;

        #endregion

        #region Private Variables

        private IProgressCallback m_ProgCallback = null;
        
        #endregion

        #region Main Window Controls

        private System.Windows.Forms.TableLayoutPanel maintableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel mainflowLayoutPanel;
        private FenraNor.CustomScale9Panel actionPanel;
        /// <summary>
        /// Set to true by the background read when the device reports points.
        /// </summary>
        private bool hasPoints;
        private FenraNor.CollapsablePanel overrideExpanderPanel;
        private TUPageHeaderControl tuPageHeaderControl;
        private Label noControlPointsLabel;

        #endregion 
        
        #region Private Variables and Control Declarations
        
        /// <summary>
        /// Guards Dispose so it releases resources only once.
        /// </summary>
        private bool disposed;

        #endregion
    }
}
