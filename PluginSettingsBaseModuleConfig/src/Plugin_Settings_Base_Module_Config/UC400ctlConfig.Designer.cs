namespace Plugin_Settings_Base_Module_Config
{
    partial class UC400ctlConfig
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC400ctlConfig));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblUnitName = new System.Windows.Forms.Label();
            this.txtUnitName = new System.Windows.Forms.TextBox();
            this.bwObjectRead = new System.ComponentModel.BackgroundWorker();
            this.devicePanel = new System.Windows.Forms.Panel();
            this.maintableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.dateTimeDropDownPanel = new FenraNor.CollapsablePanel();
            this.dtServerDate = new System.Windows.Forms.DateTimePicker();
            this.dtServerTime = new System.Windows.Forms.DateTimePicker();
            this.lblServerDate = new System.Windows.Forms.Label();
            this.protocolDropDownPanel = new FenraNor.CollapsablePanel();
            this.deviceIDGroupBox = new System.Windows.Forms.GroupBox();
            this.defaultDeviceIDLabel = new System.Windows.Forms.Label();
            this.rotaryDialValue = new System.Windows.Forms.Label();
            this.rotaryDialSettingLabel = new System.Windows.Forms.Label();
            this.resetControllerLabel = new System.Windows.Forms.Label();
            this.btnReset = new SkinControls.BitmapButton();
            this.btnClearController = new SkinControls.BitmapButton();
            this.deviceIDValue = new SkinControls.TextBox.NumericTextBox();
            this.currentDeviceIDValue = new System.Windows.Forms.Label();
            this.currentDeviceIDLabel = new System.Windows.Forms.Label();
            this.softSetCheckBox = new System.Windows.Forms.CheckBox();
            this.protocolLabel = new System.Windows.Forms.Label();
            this.baudRateValue = new System.Windows.Forms.ComboBox();
            this.unitsDropDownPanel = new FenraNor.CollapsablePanel();
            this.unitSourceGroupBox = new System.Windows.Forms.GroupBox();
            this.defaultUnitsGroupBox = new System.Windows.Forms.GroupBox();
            this.lblMaxSupportedTerminationsValue = new System.Windows.Forms.Label();
            this.lblOfString = new System.Windows.Forms.Label();
            this.lblTotalTerminationsUsedValue = new System.Windows.Forms.Label();
            this.lblXMTerminationsAddedValue = new System.Windows.Forms.Label();
            this.lblControllerTerminationsValue = new System.Windows.Forms.Label();
            this.lblTotalTerminationsUsed = new System.Windows.Forms.Label();
            this.lblXMTerminationsAdded = new System.Windows.Forms.Label();
            this.lblTerminationsOnBaseControl = new System.Windows.Forms.Label();
            this.btnGo = new SkinControls.BitmapButton();
            this.cbActions = new System.Windows.Forms.ComboBox();
            this.xmPanel = new System.Windows.Forms.Panel();
            this.ncGroupBox = new System.Windows.Forms.GroupBox();
            this.customSingleBorderPanelTimeZone = new FenraNor.CustomSingleBorderPanel();
            this.lblTimeZone = new System.Windows.Forms.Label();
            this.cb_timeZone = new System.Windows.Forms.ComboBox();
            this.customSingleBorderPanelDayLight = new FenraNor.CustomSingleBorderPanel();
            this.chkBoxDayLightSaving = new System.Windows.Forms.CheckBox();
            this.dayLightSettingsPanel = new System.Windows.Forms.Panel();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblDayLightEnd = new System.Windows.Forms.Label();
            this.lblDayLightStart = new System.Windows.Forms.Label();
            this.dt_DaylightEnd = new System.Windows.Forms.DateTimePicker();
            this.dt_DaylightStart = new System.Windows.Forms.DateTimePicker();
            this.monthEndComboBox = new System.Windows.Forms.ComboBox();
            this.dayEndComboBox = new System.Windows.Forms.ComboBox();
            this.numWeekEndComboBox = new System.Windows.Forms.ComboBox();
            this.monthStartComboBox = new System.Windows.Forms.ComboBox();
            this.dayStartComboBox = new System.Windows.Forms.ComboBox();
            this.numWeekStartComboBox = new System.Windows.Forms.ComboBox();
            this.collapseAllBitmapButton = new System.Windows.Forms.Label();
            this.expandAllBitmapButton = new System.Windows.Forms.Label();
            this.actionPanel = new FenraNor.CustomScale9Panel();
            this.cancelButton = new SkinControls.BitmapButton();
            this.saveButton = new SkinControls.BitmapButton();
            this.pageHelpButton = new FenraNor.CustomImageButton();
            this.bwSaveConfig = new System.ComponentModel.BackgroundWorker();
            this.tuPageHeaderControl = new SkinControls.User_Controls.TUPageHeaderControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblEquipmentType = new System.Windows.Forms.Label();
            this.devicePanel.SuspendLayout();
            this.maintableLayoutPanel.SuspendLayout();
            this.mainflowLayoutPanel.SuspendLayout();
            this.dateTimeDropDownPanel.SuspendLayout();
            this.protocolDropDownPanel.SuspendLayout();
            this.deviceIDGroupBox.SuspendLayout();
            this.unitsDropDownPanel.SuspendLayout();
            this.customSingleBorderPanelTimeZone.SuspendLayout();
            this.customSingleBorderPanelDayLight.SuspendLayout();
            this.dayLightSettingsPanel.SuspendLayout();
            this.actionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUnitName
            // 
            this.lblUnitName.AutoSize = true;
            this.lblUnitName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitName.Location = new System.Drawing.Point(25, 119);
            this.lblUnitName.Name = "lblUnitName";
            this.lblUnitName.Size = new System.Drawing.Size(45, 17);
            this.lblUnitName.TabIndex = 16;
            this.lblUnitName.Text = "Name";
            // 
            // txtUnitName
            // 
            this.txtUnitName.Location = new System.Drawing.Point(25, 135);
            this.txtUnitName.MaxLength = 64;
            this.txtUnitName.Name = "txtUnitName";
            this.txtUnitName.Size = new System.Drawing.Size(430, 22);
            this.txtUnitName.TabIndex = 4;
            this.txtUnitName.TextChanged += new System.EventHandler(this.txtUnitName_TextChanged);
            this.txtUnitName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnitName_KeyPress);
            this.txtUnitName.Validating += new System.ComponentModel.CancelEventHandler(this.txtUnitName_Validating);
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
            this.mainflowLayoutPanel.Controls.Add(this.dateTimeDropDownPanel);
            this.mainflowLayoutPanel.Controls.Add(this.protocolDropDownPanel);
            this.mainflowLayoutPanel.Controls.Add(this.unitsDropDownPanel);
            this.mainflowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainflowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.mainflowLayoutPanel.Name = "mainflowLayoutPanel";
            this.mainflowLayoutPanel.Size = new System.Drawing.Size(1150, 702);
            this.mainflowLayoutPanel.TabIndex = 2;
            // 
            // dateTimeDropDownPanel
            // 
            this.dateTimeDropDownPanel.BackColor = System.Drawing.Color.Transparent;
            this.dateTimeDropDownPanel.Controls.Add(this.dtServerDate);
            this.dateTimeDropDownPanel.Controls.Add(this.dtServerTime);
            this.dateTimeDropDownPanel.Controls.Add(this.lblServerDate);
            this.dateTimeDropDownPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.dateTimeDropDownPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateTimeDropDownPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dateTimeDropDownPanel.HeaderArea = new System.Drawing.Rectangle(3, 3, 941, 0);
            this.dateTimeDropDownPanel.IsNumbered = false;
            this.dateTimeDropDownPanel.Location = new System.Drawing.Point(3, 3);
            this.dateTimeDropDownPanel.MinimumSize = new System.Drawing.Size(500, 65);
            this.dateTimeDropDownPanel.Name = "dateTimeDropDownPanel";
            this.dateTimeDropDownPanel.Padding = new System.Windows.Forms.Padding(15, 54, 17, 20);
            this.dateTimeDropDownPanel.PanelNumber = "0";
            this.dateTimeDropDownPanel.Size = new System.Drawing.Size(941, 105);
            this.dateTimeDropDownPanel.TabIndex = 5;
            this.dateTimeDropDownPanel.TabStop = true;
            this.dateTimeDropDownPanel.Title = "";
            this.dateTimeDropDownPanel.Visible = false;
            this.dateTimeDropDownPanel.Click += new System.EventHandler(this.Panel_Click);
            // 
            // dtServerDate
            // 
            this.dtServerDate.CustomFormat = "dddd , MMMM dd, yyyy ";
            this.dtServerDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtServerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtServerDate.Location = new System.Drawing.Point(17, 70);
            this.dtServerDate.Name = "dtServerDate";
            this.dtServerDate.Size = new System.Drawing.Size(238, 23);
            this.dtServerDate.TabIndex = 6;
            this.dtServerDate.ValueChanged += new System.EventHandler(this.dtServerDate_ValueChanged);
            // 
            // dtServerTime
            // 
            this.dtServerTime.CustomFormat = "hh:mm:ss tt";
            this.dtServerTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtServerTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtServerTime.Location = new System.Drawing.Point(261, 70);
            this.dtServerTime.Name = "dtServerTime";
            this.dtServerTime.ShowUpDown = true;
            this.dtServerTime.Size = new System.Drawing.Size(110, 23);
            this.dtServerTime.TabIndex = 7;
            this.dtServerTime.ValueChanged += new System.EventHandler(this.dtServerTime_ValueChanged);
            // 
            // lblServerDate
            // 
            this.lblServerDate.AutoSize = true;
            this.lblServerDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServerDate.Location = new System.Drawing.Point(14, 54);
            this.lblServerDate.Name = "lblServerDate";
            this.lblServerDate.Size = new System.Drawing.Size(81, 17);
            this.lblServerDate.TabIndex = 80;
            this.lblServerDate.Text = "Date / Time";
            // 
            // protocolDropDownPanel
            // 
            this.protocolDropDownPanel.BackColor = System.Drawing.Color.Transparent;
            this.protocolDropDownPanel.Controls.Add(this.deviceIDGroupBox);
            this.protocolDropDownPanel.Controls.Add(this.protocolLabel);
            this.protocolDropDownPanel.Controls.Add(this.baudRateValue);
            this.protocolDropDownPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.protocolDropDownPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.protocolDropDownPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.protocolDropDownPanel.HeaderArea = new System.Drawing.Rectangle(3, 114, 941, 0);
            this.protocolDropDownPanel.IsNumbered = false;
            this.protocolDropDownPanel.Location = new System.Drawing.Point(3, 114);
            this.protocolDropDownPanel.MinimumSize = new System.Drawing.Size(500, 65);
            this.protocolDropDownPanel.Name = "protocolDropDownPanel";
            this.protocolDropDownPanel.Padding = new System.Windows.Forms.Padding(15, 54, 17, 20);
            this.protocolDropDownPanel.PanelNumber = "0";
            this.protocolDropDownPanel.Size = new System.Drawing.Size(941, 270);
            this.protocolDropDownPanel.TabIndex = 8;
            this.protocolDropDownPanel.TabStop = true;
            this.protocolDropDownPanel.Title = "";
            this.protocolDropDownPanel.Visible = false;
            this.protocolDropDownPanel.Click += new System.EventHandler(this.Panel_Click);
            // 
            // deviceIDGroupBox
            // 
            this.deviceIDGroupBox.Controls.Add(this.defaultDeviceIDLabel);
            this.deviceIDGroupBox.Controls.Add(this.rotaryDialValue);
            this.deviceIDGroupBox.Controls.Add(this.rotaryDialSettingLabel);
            this.deviceIDGroupBox.Controls.Add(this.btnReset);
            this.deviceIDGroupBox.Controls.Add(this.deviceIDValue);
            this.deviceIDGroupBox.Controls.Add(this.currentDeviceIDValue);
            this.deviceIDGroupBox.Controls.Add(this.currentDeviceIDLabel);
            this.deviceIDGroupBox.Controls.Add(this.softSetCheckBox);
            this.deviceIDGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deviceIDGroupBox.Location = new System.Drawing.Point(17, 108);
            this.deviceIDGroupBox.Name = "deviceIDGroupBox";
            this.deviceIDGroupBox.Size = new System.Drawing.Size(332, 144);
            this.deviceIDGroupBox.TabIndex = 92;
            this.deviceIDGroupBox.TabStop = false;
            this.deviceIDGroupBox.Text = "Device ID";
            // 
            // defaultDeviceIDLabel
            // 
            this.defaultDeviceIDLabel.AutoSize = true;
            this.defaultDeviceIDLabel.Location = new System.Drawing.Point(176, 56);
            this.defaultDeviceIDLabel.Name = "defaultDeviceIDLabel";
            this.defaultDeviceIDLabel.Size = new System.Drawing.Size(127, 17);
            this.defaultDeviceIDLabel.TabIndex = 141;
            this.defaultDeviceIDLabel.Text = "(Default Device ID)";
            this.defaultDeviceIDLabel.Visible = false;
            // 
            // rotaryDialValue
            // 
            this.rotaryDialValue.AutoSize = true;
            this.rotaryDialValue.Location = new System.Drawing.Point(149, 56);
            this.rotaryDialValue.Name = "rotaryDialValue";
            this.rotaryDialValue.Size = new System.Drawing.Size(23, 17);
            this.rotaryDialValue.TabIndex = 140;
            this.rotaryDialValue.Text = "---";
            // 
            // rotaryDialSettingLabel
            // 
            this.rotaryDialSettingLabel.AutoSize = true;
            this.rotaryDialSettingLabel.Location = new System.Drawing.Point(17, 56);
            this.rotaryDialSettingLabel.Name = "rotaryDialSettingLabel";
            this.rotaryDialSettingLabel.Size = new System.Drawing.Size(126, 17);
            this.rotaryDialSettingLabel.TabIndex = 139;
            this.rotaryDialSettingLabel.Text = "Rotary Dial Setting";
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.BackColor = System.Drawing.Color.White;
            this.btnReset.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnReset.FocusRectangleEnabled = true;
            this.btnReset.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnReset.Image = null;
            this.btnReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReset.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnReset.ImageBorderEnabled = true;
            this.btnReset.ImageDropShadow = true;
            this.btnReset.ImageFocused = null;
            this.btnReset.ImageInactive = null;
            this.btnReset.ImageMouseOver = null;
            this.btnReset.ImageNormal = null;
            this.btnReset.ImagePressed = null;
            this.btnReset.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnReset.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnReset.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnReset.Location = new System.Drawing.Point(188, 110);
            this.btnReset.Name = "btnReset";
            this.btnReset.OffsetPressedContent = true;
            this.btnReset.Size = new System.Drawing.Size(138, 22);
            this.btnReset.StretchImage = false;
            this.btnReset.TabIndex = 12;
            this.btnReset.Text = "Remove Soft Set ID";
            this.btnReset.TextDropShadow = true;
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Visible = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // deviceIDValue
            // 
            this.deviceIDValue.AllowNegative = true;
            this.deviceIDValue.DigitsInGroup = 0;
            this.deviceIDValue.Flags = 0;
            this.deviceIDValue.Location = new System.Drawing.Point(30, 109);
            this.deviceIDValue.MaxDecimalPlaces = 0;
            this.deviceIDValue.MaxLength = 7;
            this.deviceIDValue.MaxWholeDigits = 7;
            this.deviceIDValue.Name = "deviceIDValue";
            this.deviceIDValue.Prefix = "";
            this.deviceIDValue.RangeMax = 4194302D;
            this.deviceIDValue.RangeMin = 0D;
            this.deviceIDValue.Size = new System.Drawing.Size(137, 23);
            this.deviceIDValue.TabIndex = 11;
            this.deviceIDValue.TextChanged += new System.EventHandler(this.deviceIDValue_TextChanged);
            this.deviceIDValue.Validating += new System.ComponentModel.CancelEventHandler(this.deviceIDValue_Validating);
            // 
            // currentDeviceIDValue
            // 
            this.currentDeviceIDValue.AutoSize = true;
            this.currentDeviceIDValue.Location = new System.Drawing.Point(149, 24);
            this.currentDeviceIDValue.Name = "currentDeviceIDValue";
            this.currentDeviceIDValue.Size = new System.Drawing.Size(23, 17);
            this.currentDeviceIDValue.TabIndex = 2;
            this.currentDeviceIDValue.Text = "---";
            // 
            // currentDeviceIDLabel
            // 
            this.currentDeviceIDLabel.AutoSize = true;
            this.currentDeviceIDLabel.Location = new System.Drawing.Point(17, 24);
            this.currentDeviceIDLabel.Name = "currentDeviceIDLabel";
            this.currentDeviceIDLabel.Size = new System.Drawing.Size(119, 17);
            this.currentDeviceIDLabel.TabIndex = 1;
            this.currentDeviceIDLabel.Text = "Current Device ID";
            // 
            // softSetCheckBox
            // 
            this.softSetCheckBox.AutoSize = true;
            this.softSetCheckBox.Location = new System.Drawing.Point(15, 86);
            this.softSetCheckBox.Name = "softSetCheckBox";
            this.softSetCheckBox.Size = new System.Drawing.Size(178, 21);
            this.softSetCheckBox.TabIndex = 10;
            this.softSetCheckBox.Text = "Use Software Device ID";
            this.softSetCheckBox.UseVisualStyleBackColor = true;
            this.softSetCheckBox.CheckedChanged += new System.EventHandler(this.softSetCheckBox_CheckedChanged);
            // 
            // protocolLabel
            // 
            this.protocolLabel.AutoSize = true;
            this.protocolLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.protocolLabel.Location = new System.Drawing.Point(18, 54);
            this.protocolLabel.Name = "protocolLabel";
            this.protocolLabel.Size = new System.Drawing.Size(60, 17);
            this.protocolLabel.TabIndex = 89;
            this.protocolLabel.Text = "Protocol";
            // 
            // baudRateValue
            // 
            this.baudRateValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.baudRateValue.FormattingEnabled = true;
            this.baudRateValue.Location = new System.Drawing.Point(50, 72);
            this.baudRateValue.Name = "baudRateValue";
            this.baudRateValue.Size = new System.Drawing.Size(171, 25);
            this.baudRateValue.TabIndex = 9;
            this.baudRateValue.SelectedIndexChanged += new System.EventHandler(this.baudRateValue_SelectionChangeCommitted);
            // 
            // unitsDropDownPanel
            // 
            this.unitsDropDownPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.unitsDropDownPanel.BackColor = System.Drawing.Color.Transparent;
            this.unitsDropDownPanel.Controls.Add(this.unitSourceGroupBox);
            this.unitsDropDownPanel.Controls.Add(this.defaultUnitsGroupBox);
            this.unitsDropDownPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.unitsDropDownPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.unitsDropDownPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.unitsDropDownPanel.HeaderArea = new System.Drawing.Rectangle(3, 390, 941, 0);
            this.unitsDropDownPanel.IsNumbered = false;
            this.unitsDropDownPanel.Location = new System.Drawing.Point(3, 390);
            this.unitsDropDownPanel.MinimumSize = new System.Drawing.Size(500, 65);
            this.unitsDropDownPanel.Name = "unitsDropDownPanel";
            this.unitsDropDownPanel.Padding = new System.Windows.Forms.Padding(15, 54, 17, 20);
            this.unitsDropDownPanel.PanelNumber = "0";
            this.unitsDropDownPanel.Size = new System.Drawing.Size(941, 237);
            this.unitsDropDownPanel.TabIndex = 16;
            this.unitsDropDownPanel.TabStop = true;
            this.unitsDropDownPanel.Title = "";
            this.unitsDropDownPanel.Visible = false;
            this.unitsDropDownPanel.Click += new System.EventHandler(this.Panel_Click);
            // 
            // unitSourceGroupBox
            // 
            this.unitSourceGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.unitSourceGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.unitSourceGroupBox.Location = new System.Drawing.Point(19, 57);
            this.unitSourceGroupBox.Name = "unitSourceGroupBox";
            this.unitSourceGroupBox.Size = new System.Drawing.Size(108, 89);
            this.unitSourceGroupBox.TabIndex = 93;
            this.unitSourceGroupBox.TabStop = false;
            this.unitSourceGroupBox.Text = "Device Units";
            // 
            // defaultUnitsGroupBox
            // 
            this.defaultUnitsGroupBox.AutoSize = true;
            this.defaultUnitsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.defaultUnitsGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.defaultUnitsGroupBox.Location = new System.Drawing.Point(172, 57);
            this.defaultUnitsGroupBox.Name = "defaultUnitsGroupBox";
            this.defaultUnitsGroupBox.Padding = new System.Windows.Forms.Padding(10, 5, 15, 5);
            this.defaultUnitsGroupBox.Size = new System.Drawing.Size(25, 26);
            this.defaultUnitsGroupBox.TabIndex = 94;
            this.defaultUnitsGroupBox.TabStop = false;
            this.defaultUnitsGroupBox.Visible = false;
            // 
            // lblMaxSupportedTerminationsValue
            // 
            this.lblMaxSupportedTerminationsValue.Location = new System.Drawing.Point(0, 0);
            this.lblMaxSupportedTerminationsValue.Name = "lblMaxSupportedTerminationsValue";
            this.lblMaxSupportedTerminationsValue.Size = new System.Drawing.Size(100, 23);
            this.lblMaxSupportedTerminationsValue.TabIndex = 0;
            // 
            // lblOfString
            // 
            this.lblOfString.Location = new System.Drawing.Point(0, 0);
            this.lblOfString.Name = "lblOfString";
            this.lblOfString.Size = new System.Drawing.Size(100, 23);
            this.lblOfString.TabIndex = 0;
            // 
            // lblTotalTerminationsUsedValue
            // 
            this.lblTotalTerminationsUsedValue.Location = new System.Drawing.Point(0, 0);
            this.lblTotalTerminationsUsedValue.Name = "lblTotalTerminationsUsedValue";
            this.lblTotalTerminationsUsedValue.Size = new System.Drawing.Size(100, 23);
            this.lblTotalTerminationsUsedValue.TabIndex = 0;
            // 
            // lblXMTerminationsAddedValue
            // 
            this.lblXMTerminationsAddedValue.Location = new System.Drawing.Point(0, 0);
            this.lblXMTerminationsAddedValue.Name = "lblXMTerminationsAddedValue";
            this.lblXMTerminationsAddedValue.Size = new System.Drawing.Size(100, 23);
            this.lblXMTerminationsAddedValue.TabIndex = 0;
            // 
            // lblControllerTerminationsValue
            // 
            this.lblControllerTerminationsValue.Location = new System.Drawing.Point(0, 0);
            this.lblControllerTerminationsValue.Name = "lblControllerTerminationsValue";
            this.lblControllerTerminationsValue.Size = new System.Drawing.Size(100, 23);
            this.lblControllerTerminationsValue.TabIndex = 0;
            // 
            // lblTotalTerminationsUsed
            // 
            this.lblTotalTerminationsUsed.Location = new System.Drawing.Point(0, 0);
            this.lblTotalTerminationsUsed.Name = "lblTotalTerminationsUsed";
            this.lblTotalTerminationsUsed.Size = new System.Drawing.Size(100, 23);
            this.lblTotalTerminationsUsed.TabIndex = 0;
            // 
            // lblXMTerminationsAdded
            // 
            this.lblXMTerminationsAdded.Location = new System.Drawing.Point(0, 0);
            this.lblXMTerminationsAdded.Name = "lblXMTerminationsAdded";
            this.lblXMTerminationsAdded.Size = new System.Drawing.Size(100, 23);
            this.lblXMTerminationsAdded.TabIndex = 0;
            // 
            // lblTerminationsOnBaseControl
            // 
            this.lblTerminationsOnBaseControl.Location = new System.Drawing.Point(0, 0);
            this.lblTerminationsOnBaseControl.Name = "lblTerminationsOnBaseControl";
            this.lblTerminationsOnBaseControl.Size = new System.Drawing.Size(100, 23);
            this.lblTerminationsOnBaseControl.TabIndex = 0;
            // 
            // btnGo
            // 
            this.btnGo.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnGo.FocusRectangleEnabled = true;
            this.btnGo.Image = null;
            this.btnGo.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnGo.ImageBorderEnabled = true;
            this.btnGo.ImageDropShadow = true;
            this.btnGo.ImageFocused = null;
            this.btnGo.ImageInactive = null;
            this.btnGo.ImageMouseOver = null;
            this.btnGo.ImageNormal = null;
            this.btnGo.ImagePressed = null;
            this.btnGo.InnerBorderColor = System.Drawing.Color.LightGray;
            this.btnGo.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnGo.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnGo.Location = new System.Drawing.Point(0, 0);
            this.btnGo.Name = "btnGo";
            this.btnGo.OffsetPressedContent = true;
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.StretchImage = false;
            this.btnGo.TabIndex = 0;
            this.btnGo.TextDropShadow = true;
            // 
            // cbActions
            // 
            this.cbActions.Location = new System.Drawing.Point(0, 0);
            this.cbActions.Name = "cbActions";
            this.cbActions.Size = new System.Drawing.Size(121, 25);
            this.cbActions.TabIndex = 0;
            // 
            // xmPanel
            // 
            this.xmPanel.Location = new System.Drawing.Point(0, 0);
            this.xmPanel.Name = "xmPanel";
            this.xmPanel.Size = new System.Drawing.Size(200, 100);
            this.xmPanel.TabIndex = 0;
            // 
            // ncGroupBox
            // 
            this.ncGroupBox.Location = new System.Drawing.Point(0, 0);
            this.ncGroupBox.Name = "ncGroupBox";
            this.ncGroupBox.Size = new System.Drawing.Size(200, 100);
            this.ncGroupBox.TabIndex = 0;
            this.ncGroupBox.TabStop = false;
            // 
            // customSingleBorderPanelTimeZone
            // 
            this.customSingleBorderPanelTimeZone.BorderSide = FenraNor.Sides.Bottom;
            this.customSingleBorderPanelTimeZone.Controls.Add(this.lblTimeZone);
            this.customSingleBorderPanelTimeZone.Controls.Add(this.cb_timeZone);
            this.customSingleBorderPanelTimeZone.CustomBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.customSingleBorderPanelTimeZone.Location = new System.Drawing.Point(11, 97);
            this.customSingleBorderPanelTimeZone.Name = "customSingleBorderPanelTimeZone";
            this.customSingleBorderPanelTimeZone.Size = new System.Drawing.Size(914, 57);
            this.customSingleBorderPanelTimeZone.TabIndex = 92;
            this.customSingleBorderPanelTimeZone.Visible = false;
            this.customSingleBorderPanelTimeZone.Click += new System.EventHandler(this.Panel_Click);
            // 
            // lblTimeZone
            // 
            this.lblTimeZone.AutoSize = true;
            this.lblTimeZone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeZone.Location = new System.Drawing.Point(2, 11);
            this.lblTimeZone.Name = "lblTimeZone";
            this.lblTimeZone.Size = new System.Drawing.Size(72, 17);
            this.lblTimeZone.TabIndex = 88;
            this.lblTimeZone.Text = "TimeZone";
            // 
            // cb_timeZone
            // 
            this.cb_timeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_timeZone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cb_timeZone.Location = new System.Drawing.Point(19, 27);
            this.cb_timeZone.Name = "cb_timeZone";
            this.cb_timeZone.Size = new System.Drawing.Size(350, 25);
            this.cb_timeZone.TabIndex = 83;
            this.cb_timeZone.SelectedIndexChanged += new System.EventHandler(this.cb_timeZone_SelectedIndexChanged);
            // 
            // customSingleBorderPanelDayLight
            // 
            this.customSingleBorderPanelDayLight.BorderSide = FenraNor.Sides.Bottom;
            this.customSingleBorderPanelDayLight.Controls.Add(this.chkBoxDayLightSaving);
            this.customSingleBorderPanelDayLight.Controls.Add(this.dayLightSettingsPanel);
            this.customSingleBorderPanelDayLight.CustomBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.customSingleBorderPanelDayLight.Location = new System.Drawing.Point(11, 160);
            this.customSingleBorderPanelDayLight.Name = "customSingleBorderPanelDayLight";
            this.customSingleBorderPanelDayLight.Size = new System.Drawing.Size(914, 194);
            this.customSingleBorderPanelDayLight.TabIndex = 91;
            this.customSingleBorderPanelDayLight.Visible = false;
            this.customSingleBorderPanelDayLight.Click += new System.EventHandler(this.Panel_Click);
            // 
            // chkBoxDayLightSaving
            // 
            this.chkBoxDayLightSaving.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBoxDayLightSaving.Location = new System.Drawing.Point(6, 16);
            this.chkBoxDayLightSaving.Name = "chkBoxDayLightSaving";
            this.chkBoxDayLightSaving.Size = new System.Drawing.Size(150, 20);
            this.chkBoxDayLightSaving.TabIndex = 85;
            this.chkBoxDayLightSaving.Text = "Use Daylight Saving Time";
            this.chkBoxDayLightSaving.CheckedChanged += new System.EventHandler(this.chkBoxDayLightSaving_CheckedChanged);
            // 
            // dayLightSettingsPanel
            // 
            this.dayLightSettingsPanel.Controls.Add(this.lblEndTime);
            this.dayLightSettingsPanel.Controls.Add(this.lblStartTime);
            this.dayLightSettingsPanel.Controls.Add(this.lblDayLightEnd);
            this.dayLightSettingsPanel.Controls.Add(this.lblDayLightStart);
            this.dayLightSettingsPanel.Controls.Add(this.dt_DaylightEnd);
            this.dayLightSettingsPanel.Controls.Add(this.dt_DaylightStart);
            this.dayLightSettingsPanel.Controls.Add(this.monthEndComboBox);
            this.dayLightSettingsPanel.Controls.Add(this.dayEndComboBox);
            this.dayLightSettingsPanel.Controls.Add(this.numWeekEndComboBox);
            this.dayLightSettingsPanel.Controls.Add(this.monthStartComboBox);
            this.dayLightSettingsPanel.Controls.Add(this.dayStartComboBox);
            this.dayLightSettingsPanel.Controls.Add(this.numWeekStartComboBox);
            this.dayLightSettingsPanel.Location = new System.Drawing.Point(0, 42);
            this.dayLightSettingsPanel.Name = "dayLightSettingsPanel";
            this.dayLightSettingsPanel.Size = new System.Drawing.Size(840, 143);
            this.dayLightSettingsPanel.TabIndex = 90;
            this.dayLightSettingsPanel.Click += new System.EventHandler(this.Panel_Click);
            // 
            // lblEndTime
            // 
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndTime.Location = new System.Drawing.Point(445, 73);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(68, 17);
            this.lblEndTime.TabIndex = 15;
            this.lblEndTime.Text = "End Time";
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartTime.Location = new System.Drawing.Point(6, 73);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(73, 17);
            this.lblStartTime.TabIndex = 14;
            this.lblStartTime.Text = "Start Time";
            // 
            // lblDayLightEnd
            // 
            this.lblDayLightEnd.AutoSize = true;
            this.lblDayLightEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDayLightEnd.Location = new System.Drawing.Point(445, 9);
            this.lblDayLightEnd.Name = "lblDayLightEnd";
            this.lblDayLightEnd.Size = new System.Drawing.Size(33, 17);
            this.lblDayLightEnd.TabIndex = 13;
            this.lblDayLightEnd.Text = "End";
            // 
            // lblDayLightStart
            // 
            this.lblDayLightStart.AutoSize = true;
            this.lblDayLightStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDayLightStart.Location = new System.Drawing.Point(3, 9);
            this.lblDayLightStart.Name = "lblDayLightStart";
            this.lblDayLightStart.Size = new System.Drawing.Size(38, 17);
            this.lblDayLightStart.TabIndex = 12;
            this.lblDayLightStart.Text = "Start";
            // 
            // dt_DaylightEnd
            // 
            this.dt_DaylightEnd.CustomFormat = "hh:mm tt";
            this.dt_DaylightEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dt_DaylightEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt_DaylightEnd.Location = new System.Drawing.Point(479, 97);
            this.dt_DaylightEnd.Name = "dt_DaylightEnd";
            this.dt_DaylightEnd.ShowUpDown = true;
            this.dt_DaylightEnd.Size = new System.Drawing.Size(88, 23);
            this.dt_DaylightEnd.TabIndex = 11;
            this.dt_DaylightEnd.ValueChanged += new System.EventHandler(this.dayLightSavingTime_ValueChanged);
            // 
            // dt_DaylightStart
            // 
            this.dt_DaylightStart.CustomFormat = "hh:mm tt";
            this.dt_DaylightStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dt_DaylightStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt_DaylightStart.Location = new System.Drawing.Point(26, 97);
            this.dt_DaylightStart.Name = "dt_DaylightStart";
            this.dt_DaylightStart.ShowUpDown = true;
            this.dt_DaylightStart.Size = new System.Drawing.Size(89, 23);
            this.dt_DaylightStart.TabIndex = 10;
            this.dt_DaylightStart.ValueChanged += new System.EventHandler(this.dayLightSavingTime_ValueChanged);
            // 
            // monthEndComboBox
            // 
            this.monthEndComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.monthEndComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthEndComboBox.FormattingEnabled = true;
            this.monthEndComboBox.Location = new System.Drawing.Point(714, 28);
            this.monthEndComboBox.Name = "monthEndComboBox";
            this.monthEndComboBox.Size = new System.Drawing.Size(80, 25);
            this.monthEndComboBox.TabIndex = 9;
            this.monthEndComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
            // 
            // dayEndComboBox
            // 
            this.dayEndComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dayEndComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dayEndComboBox.FormattingEnabled = true;
            this.dayEndComboBox.Location = new System.Drawing.Point(585, 28);
            this.dayEndComboBox.Name = "dayEndComboBox";
            this.dayEndComboBox.Size = new System.Drawing.Size(90, 25);
            this.dayEndComboBox.TabIndex = 8;
            this.dayEndComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
            // 
            // numWeekEndComboBox
            // 
            this.numWeekEndComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numWeekEndComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numWeekEndComboBox.FormattingEnabled = true;
            this.numWeekEndComboBox.Location = new System.Drawing.Point(479, 28);
            this.numWeekEndComboBox.Name = "numWeekEndComboBox";
            this.numWeekEndComboBox.Size = new System.Drawing.Size(70, 25);
            this.numWeekEndComboBox.TabIndex = 7;
            this.numWeekEndComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
            // 
            // monthStartComboBox
            // 
            this.monthStartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.monthStartComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthStartComboBox.FormattingEnabled = true;
            this.monthStartComboBox.Location = new System.Drawing.Point(270, 28);
            this.monthStartComboBox.Name = "monthStartComboBox";
            this.monthStartComboBox.Size = new System.Drawing.Size(80, 25);
            this.monthStartComboBox.TabIndex = 6;
            this.monthStartComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
            // 
            // dayStartComboBox
            // 
            this.dayStartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dayStartComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dayStartComboBox.FormattingEnabled = true;
            this.dayStartComboBox.Location = new System.Drawing.Point(140, 28);
            this.dayStartComboBox.Name = "dayStartComboBox";
            this.dayStartComboBox.Size = new System.Drawing.Size(90, 25);
            this.dayStartComboBox.TabIndex = 5;
            this.dayStartComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
            // 
            // numWeekStartComboBox
            // 
            this.numWeekStartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.numWeekStartComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numWeekStartComboBox.FormattingEnabled = true;
            this.numWeekStartComboBox.Location = new System.Drawing.Point(26, 28);
            this.numWeekStartComboBox.Name = "numWeekStartComboBox";
            this.numWeekStartComboBox.Size = new System.Drawing.Size(70, 25);
            this.numWeekStartComboBox.TabIndex = 4;
            this.numWeekStartComboBox.SelectedIndexChanged += new System.EventHandler(this.dayLightSavingComboBox_SelectedIndexChanged);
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
            this.actionPanel.BackgroundImage = global::Plugin_Settings_Base_Module_Config.Properties.Resources.button_bar_bg;
            this.actionPanel.Controls.Add(this.cancelButton);
            this.actionPanel.Controls.Add(this.saveButton);
            this.actionPanel.Controls.Add(this.resetControllerLabel);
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
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.TextDropShadow = true;
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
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
            this.saveButton.Location = new System.Drawing.Point(955, 10);
            this.saveButton.Name = "saveButton";
            this.saveButton.OffsetPressedContent = true;
            this.saveButton.Size = new System.Drawing.Size(110, 23);
            this.saveButton.StretchImage = false;
            this.saveButton.TabIndex = 18;
            this.saveButton.Text = "Save";
            this.saveButton.TextDropShadow = true;
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new System.EventHandler(this.saveAll);
            // 
            // resetControllerLabel
            // 
            this.resetControllerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.resetControllerLabel.BackColor = System.Drawing.Color.Transparent;
            this.resetControllerLabel.Location = new System.Drawing.Point(13, 9);
            this.resetControllerLabel.Name = "resetControllerLabel";
            this.resetControllerLabel.Size = new System.Drawing.Size(172, 28);
            this.resetControllerLabel.TabIndex = 139;
            this.resetControllerLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.resetControllerLabel_MouseClick);
            // 
            // btnClearController
            // 
            this.btnClearController.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearController.BackColor = System.Drawing.Color.White;
            this.btnClearController.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnClearController.FocusRectangleEnabled = true;
            this.btnClearController.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearController.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnClearController.Image = null;
            this.btnClearController.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClearController.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnClearController.ImageBorderEnabled = true;
            this.btnClearController.ImageDropShadow = true;
            this.btnClearController.ImageFocused = null;
            this.btnClearController.ImageInactive = null;
            this.btnClearController.ImageMouseOver = null;
            this.btnClearController.ImageNormal = null;
            this.btnClearController.ImagePressed = null;
            this.btnClearController.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnClearController.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnClearController.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnClearController.Location = new System.Drawing.Point(788, 91);
            this.btnClearController.Name = "btnClearController";
            this.btnClearController.OffsetPressedContent = true;
            this.btnClearController.Size = new System.Drawing.Size(109, 20);
            this.btnClearController.StretchImage = false;
            this.btnClearController.TabIndex = 140;
            this.btnClearController.Text = "Clear Controller";
            this.btnClearController.TextDropShadow = true;
            this.btnClearController.UseVisualStyleBackColor = false;
            this.btnClearController.Visible = false;
            this.btnClearController.Click += new System.EventHandler(this.btnClearController_Click);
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
            // bwSaveConfig
            // 
            this.bwSaveConfig.WorkerReportsProgress = true;
            this.bwSaveConfig.WorkerSupportsCancellation = true;
            this.bwSaveConfig.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSaveConfig_DoWork);
            this.bwSaveConfig.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwSaveConfig_ProgressChanged);
            this.bwSaveConfig.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSaveConfig_RunWorkerCompleted);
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
            // lblEquipmentType
            // 
            this.lblEquipmentType.Location = new System.Drawing.Point(0, 0);
            this.lblEquipmentType.Name = "lblEquipmentType";
            this.lblEquipmentType.Size = new System.Drawing.Size(100, 23);
            this.lblEquipmentType.TabIndex = 140;
            // 
            // UC400ctlConfig
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnClearController);
            this.Controls.Add(this.tuPageHeaderControl);
            this.Controls.Add(this.actionPanel);
            this.Controls.Add(this.devicePanel);
            this.Controls.Add(this.collapseAllBitmapButton);
            this.Controls.Add(this.expandAllBitmapButton);
            this.Controls.Add(this.pageHelpButton);
            this.Controls.Add(this.txtUnitName);
            this.Controls.Add(this.lblUnitName);
            this.Controls.Add(this.lblEquipmentType);
            this.Name = "UC400ctlConfig";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 10, 5);
            this.Size = new System.Drawing.Size(1196, 936);
            this.Load += new System.EventHandler(this.ctlMain_Load);
            this.Click += new System.EventHandler(this.UC400ctlConfig_Click);
            this.Resize += new System.EventHandler(this.ctlMain_Resize);
            this.devicePanel.ResumeLayout(false);
            this.maintableLayoutPanel.ResumeLayout(false);
            this.mainflowLayoutPanel.ResumeLayout(false);
            this.dateTimeDropDownPanel.ResumeLayout(false);
            this.dateTimeDropDownPanel.PerformLayout();
            this.protocolDropDownPanel.ResumeLayout(false);
            this.protocolDropDownPanel.PerformLayout();
            this.deviceIDGroupBox.ResumeLayout(false);
            this.deviceIDGroupBox.PerformLayout();
            this.unitsDropDownPanel.ResumeLayout(false);
            this.unitsDropDownPanel.PerformLayout();
            this.customSingleBorderPanelTimeZone.ResumeLayout(false);
            this.customSingleBorderPanelTimeZone.PerformLayout();
            this.customSingleBorderPanelDayLight.ResumeLayout(false);
            this.dayLightSettingsPanel.ResumeLayout(false);
            this.dayLightSettingsPanel.PerformLayout();
            this.actionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private FenraNor.CustomImageButton pageHelpButton;
        private System.Windows.Forms.Label lblUnitName;
        private System.Windows.Forms.TextBox txtUnitName;
        private System.ComponentModel.BackgroundWorker bwObjectRead;
        private System.Windows.Forms.Label collapseAllBitmapButton;
        private System.Windows.Forms.Label expandAllBitmapButton;
        private System.Windows.Forms.Panel devicePanel;
        private SkinControls.BitmapButton cancelButton;
        private SkinControls.BitmapButton saveButton;
        private SkinControls.BitmapButton btnClearController;
        private System.Windows.Forms.TableLayoutPanel maintableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel mainflowLayoutPanel;
        private FenraNor.CollapsablePanel dateTimeDropDownPanel;
        private System.Windows.Forms.DateTimePicker dtServerDate;
        private System.Windows.Forms.DateTimePicker dtServerTime;
        private System.Windows.Forms.Label lblServerDate;
        private FenraNor.CollapsablePanel unitsDropDownPanel;
        private System.Windows.Forms.GroupBox unitSourceGroupBox;
        private System.Windows.Forms.GroupBox defaultUnitsGroupBox;
        private FenraNor.CustomScale9Panel actionPanel;
        private System.Windows.Forms.Label lblTimeZone;
        private System.Windows.Forms.Panel dayLightSettingsPanel;
        private System.Windows.Forms.ComboBox monthEndComboBox;
        private System.Windows.Forms.ComboBox dayEndComboBox;
        private System.Windows.Forms.ComboBox numWeekEndComboBox;
        private System.Windows.Forms.ComboBox monthStartComboBox;
        private System.Windows.Forms.ComboBox dayStartComboBox;
        private System.Windows.Forms.ComboBox numWeekStartComboBox;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblDayLightEnd;
        private System.Windows.Forms.Label lblDayLightStart;
        private System.Windows.Forms.Label resetControllerLabel;
        private System.Windows.Forms.DateTimePicker dt_DaylightEnd;
        private System.Windows.Forms.DateTimePicker dt_DaylightStart;
        private FenraNor.CustomSingleBorderPanel customSingleBorderPanelDayLight;
        private FenraNor.CustomSingleBorderPanel customSingleBorderPanelTimeZone;
        private System.Windows.Forms.ComboBox cb_timeZone;
        private System.Windows.Forms.CheckBox chkBoxDayLightSaving;
        private SkinControls.BitmapButton btnGo;
        private System.Windows.Forms.ComboBox cbActions;
        private System.Windows.Forms.Label lblMaxSupportedTerminationsValue;
        private System.Windows.Forms.Label lblOfString;
        private System.Windows.Forms.Label lblTotalTerminationsUsedValue;
        private System.Windows.Forms.Label lblXMTerminationsAddedValue;
        private System.Windows.Forms.Label lblControllerTerminationsValue;
        private System.Windows.Forms.Label lblTotalTerminationsUsed;
        private System.Windows.Forms.Label lblXMTerminationsAdded;
        private System.Windows.Forms.Label lblTerminationsOnBaseControl;
        private System.Windows.Forms.Panel xmPanel;
        private FenraNor.CollapsablePanel protocolDropDownPanel;
        private System.Windows.Forms.GroupBox deviceIDGroupBox;
        private System.Windows.Forms.Label defaultDeviceIDLabel;
        private System.Windows.Forms.Label rotaryDialValue;
        private System.Windows.Forms.Label rotaryDialSettingLabel;
        private SkinControls.BitmapButton btnReset;
        private SkinControls.TextBox.NumericTextBox deviceIDValue;
        private System.Windows.Forms.Label currentDeviceIDValue;
        private System.Windows.Forms.Label currentDeviceIDLabel;
        private System.Windows.Forms.CheckBox softSetCheckBox;
        private System.Windows.Forms.Label protocolLabel;
        private System.Windows.Forms.ComboBox baudRateValue;
        private System.ComponentModel.BackgroundWorker bwSaveConfig;
        private SkinControls.User_Controls.TUPageHeaderControl tuPageHeaderControl;
        private System.Windows.Forms.GroupBox ncGroupBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblEquipmentType;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
