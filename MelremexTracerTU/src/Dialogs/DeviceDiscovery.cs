/*
 * Runs a BACnet device scan over addresses 0 to 127, either the whole span or a range the user
 * enters, through the parent device's Discovery object on a BackgroundWorker. Load subscribes to
 * DeviceDiscovered and sets the range defaults. btnStart_Click validates the range, switches the
 * dialog into its running layout, clears the tree and starts the worker, whose DoWork hands the
 * worker itself to Discovery.Start. The progress and completion handlers then update the labels on
 * the UI thread. The discoveryStarted flag and btnClose.Enabled are the shared state that keeps
 * the Start/Cancel button and Close in step; btnClose_Click unsubscribes before the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SkinControls;

namespace Melremex.TracerTU.Dialogs
{
    /// <summary>
    /// This Dialog is used to discover BACnet Devices
    /// </summary>
    public class DeviceDiscovery : Form
    {
        #region Private Data Members

        /// <summary>
        /// Selects what btnStart does: false starts a discovery, true cancels the running one.
        /// </summary>
        private bool discoveryStarted = false;
        /// <summary>
        /// Assigned once in the constructor; its Discovery object supplies Start, DoClearTree and
        /// the DeviceDiscovered event used below.
        /// </summary>
        private Melremex.TTU.Data.IDevice m_ParentDevice;
        private BitmapButton btnClose;
        private BitmapButton btnStart;
        private ProgressBar pbDiscovery;
        private Label lblStatus;
        private Label lblStatusText;
        private Label lblDevicesFoundLabel;
        private Label lblDeviceFound;
        private FenraNor.CustomScale9Panel actionPanel;
        /// <summary>
        /// The designer limits both range boxes to three digits, no negatives and 0 to 127, but
        /// btnStart_Click still checks the parsed values itself.
        /// </summary>
        private SkinControls.TextBox.NumericTextBox txtStartID;
        private SkinControls.TextBox.NumericTextBox txtEndID;
        /// <summary>
        /// Raised only by the DeviceDiscovered handler and shown by the progress and completion
        /// handlers.
        /// </summary>
        private int devicesFound = 0;
        /// <summary>
        /// InitializeComponent turns on progress reporting and cancellation and wires the three
        /// worker handlers below.
        /// </summary>
        private BackgroundWorker bgDiscovery;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton btnAllDevices;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton btnRange;
        private System.Windows.Forms.Label labelCancellingDiscovery;
        private System.Windows.Forms.Label lblOverallStatus;

        #endregion

        #region constructor

        /// <summary>
        /// Use this constructor to pass a class that provides the discovery mechanism.
        /// </summary>
        /// <param name="a_parentDevice"></param>
        public DeviceDiscovery(Melremex.TTU.Data.IDevice a_parentDevice)
        {
            // Every handler dereferences m_ParentDevice.Discovery, so a null device is refused
            // here rather than failing later.
            if (a_parentDevice == null)
            {
                throw new System.ArgumentNullException("a_parentDevice");
            }
            m_ParentDevice = a_parentDevice;

            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Starts the discovery process. 
        /// </summary>
        private void btnStart_Click(object sender, System.EventArgs e)
        {
            if (!discoveryStarted)
            {
                // Reset before validation, so even a rejected range clears the count from the
                // previous run.
                devicesFound = 0; 
                // Check to see if discovery on specific devices
                if (!btnAllDevices.Checked)
                {
                    // TryParse overwrites these defaults, with 0 on failure, so only the success
                    // flags decide validity. Example: start 60 and end 10 both parse but are
                    // rejected because start exceeds end.
                    int start = 0;
                    int end = 127;
                    bool isInt1 = int.TryParse(txtStartID.Text, out start);
                    bool isInt2 = int.TryParse(txtEndID.Text, out end);
                    if (isInt1 && isInt2 && start <= end && start >= 0 && start <= 127 && end >= 0 && end <= 127)
                    {
                        //ok
                    }
                    else
                    {
                        MessageBox.Show("Start must not be greater than end and both must be between 0 and 127.");
                        return;
                    }
                }    
                // The same button now acts as Cancel, and RunWorkerCompleted restores its text.
                btnStart.Text = "Cancel Discovery";
                // Close stays disabled until RunWorkerCompleted, and DeviceDiscovery_KeyDown uses
                // this to block Alt+F4 as well.
                btnClose.Enabled = false;
                // Set before the worker starts so a second click goes to the cancel branch.
                discoveryStarted = true;
                labelCancellingDiscovery.Visible = true;
                pbDiscovery.Visible = true;
                lblDeviceFound.Visible = true;
                lblDeviceFound.Visible = true;
                lblStatus.Visible = true;
                lblStatusText.Visible = true;
                lblOverallStatus.Visible = true;
                lblDevicesFoundLabel.Visible = true;
                // clear tree first
                m_ParentDevice.Discovery.DoClearTree();
                // RunWorkerAsync throws if the worker is still busy. The discoveryStarted flag and
                // the disabled button during a cancel keep this click from reaching it while a run
                // is active.
                bgDiscovery.RunWorkerAsync();
            }
            else
            {
                // Cancel
                btnStart.Enabled = false;
                // CancelAsync only requests cancellation. The UI is reset in RunWorkerCompleted,
                // and disabling the button keeps a second cancel from being sent.
                bgDiscovery.CancelAsync();
            }
        }

        #endregion

        #region background worker event handlers

        /// <summary>
        /// Runs on a worker thread and returns only when Discovery.Start returns. Nothing else here
        /// calls ReportProgress or reads CancellationPending, so progress and cancellation depend
        /// on Start using the worker and arguments passed to it.
        /// </summary>
        private void bgDiscovery_DoWork(object sender, DoWorkEventArgs e)
        {                  
            if (btnAllDevices.Checked)
            {
                m_ParentDevice.Discovery.IsRetrieveAllEnabled = true;
                // The full scan uses 0 to 127, the same bounds the range check in btnStart_Click
                // enforces.
                m_ParentDevice.Discovery.Start(0, 127, bgDiscovery, e);
            }
            else
            {
                // btnStart_Click checked this text before starting the worker.
                int start = Convert.ToInt32(txtStartID.Text);
                int end = Convert.ToInt32(txtEndID.Text);
                // Example: with the Load defaults left unchanged, Start receives 0 and 60.
                m_ParentDevice.Discovery.Start(start, end, bgDiscovery, e);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync, so controls can
        /// be updated here. ProgressBar.Value throws if ProgressPercentage is outside 0 to 100.
        /// </summary>
        private void bgDiscovery_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // used to update progress bar

            if ((e.UserState is string) && !string.IsNullOrEmpty(e.UserState.ToString()))
            {
                // A null, empty or non-string state leaves the previous status text in place.
                lblStatusText.Text = e.UserState.ToString();
            }

            pbDiscovery.Value = e.ProgressPercentage;

            // The DeviceDiscovered handler only counts, so the count reaches the screen here.
            lblDeviceFound.Text = devicesFound.ToString();
            // A zero percentage leaves the designer's "Starting link discovery" text; any positive
            // value switches the label.
            if (e.ProgressPercentage > 0)
            {
                lblOverallStatus.Text = "Discovering Link";
            }
        }

        /// <summary>
        /// Raised on the UI thread after DoWork returns, whether it finished, was cancelled or
        /// threw.
        /// </summary>
        private void bgDiscovery_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lblDeviceFound.Text = devicesFound.ToString();

            // Cancellation is recognised either from the worker's Cancelled flag or from a Result
            // of "Cancelled".
            if (e.Cancelled || e.Error != null || (string)e.Result == "Cancelled")
            {
                // An exception from Start is shown as a cancel too. The test order matters,
                // because reading Result throws when Cancelled is true or Error is set, and the ||
                // stops before Result in those cases.
                lblStatusText.Text = "Discovery Cancelled";
                pbDiscovery.Value = 0;
            }
            else
            {
                lblStatusText.Text = "Discovery Completed";

                // Forces the bar to full even if the last reported percentage was lower.
                pbDiscovery.Value = 100;
            }

            // Hides the progress controls but leaves the status text and device count visible, so
            // the outcome stays on screen.
            lblOverallStatus.Visible = false;
            pbDiscovery.Visible = false;
            lblOverallStatus.Visible = false;
            labelCancellingDiscovery.Visible = false;
            btnStart.Text = "Start Discovery";
            btnStart.Enabled = true;
            // Reset so the next click starts a new discovery.
            discoveryStarted = false;
            // Also lets Alt+F4 through again, since DeviceDiscovery_KeyDown checks this flag.
            btnClose.Enabled = true;
        }

        #endregion     

        #region Private Methods

        /// <summary>
        /// Runs when the form first loads, so the subscription exists before any discovery can
        /// start.
        /// </summary>
        private void DeviceDiscovery_Load(object sender, System.EventArgs e)
        {
            // Subscribed on load and removed in btnClose_Click. With no control box, that button
            // is the usual way out.
            m_ParentDevice.Discovery.DeviceDiscovered += Discovery_DeviceDiscovered;
            txtStartID.Text = "0";
            // Replaces the designer's end value of 127.
            txtEndID.Text = "60";
        }

        /// <summary>
        /// Touches no control, only the counter, which the progress and completion handlers copy to
        /// lblDeviceFound.
        /// </summary>
        private void Discovery_DeviceDiscovered(Melremex.TTU.Data.DeviceDiscoveredEventArgs e)
        {
            if (e.DiscoveredDevice != null)
            {
                // Events without a device are not counted.
                devicesFound++;
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // IsBusy stays true from RunWorkerAsync until RunWorkerCompleted has been raised.
            if (bgDiscovery != null && bgDiscovery.IsBusy)
            {
                // This is only a request. The form closes without waiting for the worker to
                // finish.
                bgDiscovery.CancelAsync();
            }
            // Detached so the device's event no longer holds a reference to this closed form.
            m_ParentDevice.Discovery.DeviceDiscovered -= Discovery_DeviceDiscovered;
            Close();
        }

        /// <summary>
        /// Neither handler reads the Checked value, so each one acts on any change to its button.
        /// </summary>
        private void btnAllDevices_CheckedChanged(object sender, System.EventArgs e)
        {
            txtEndID.Enabled = false;
            txtStartID.Enabled = false;
        }
        private void btnRange_CheckedChanged(object sender, System.EventArgs e)
        {
            txtEndID.Enabled = true;
            txtStartID.Enabled = true;
        }

        /// <summary>
        /// KeyPreview is on, so the form sees Alt+F4 before its controls. The key is marked handled
        /// while Close is disabled during discovery.
        /// </summary>
        private void DeviceDiscovery_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (btnClose.Enabled == false && (e.Alt && e.KeyCode == Keys.F4))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Designer Region

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        // Required designer variable.
		private System.ComponentModel.IContainer components = null;

		#region Windows Designer
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceDiscovery));
            this.pbDiscovery = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.lblDevicesFoundLabel = new System.Windows.Forms.Label();
            this.lblDeviceFound = new System.Windows.Forms.Label();
            this.bgDiscovery = new System.ComponentModel.BackgroundWorker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRange = new System.Windows.Forms.RadioButton();
            this.btnAllDevices = new System.Windows.Forms.RadioButton();
            this.txtStartID = new SkinControls.TextBox.NumericTextBox();
            this.txtEndID = new SkinControls.TextBox.NumericTextBox();
            this.labelCancellingDiscovery = new System.Windows.Forms.Label();
            this.lblOverallStatus = new System.Windows.Forms.Label();
            this.actionPanel = new FenraNor.CustomScale9Panel();
            this.btnStart = new SkinControls.BitmapButton();
            this.btnClose = new SkinControls.BitmapButton();
            this.groupBox1.SuspendLayout();
            this.actionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbDiscovery
            // 
            this.pbDiscovery.Location = new System.Drawing.Point(36, 266);
            this.pbDiscovery.Margin = new System.Windows.Forms.Padding(4);
            this.pbDiscovery.Name = "pbDiscovery";
            this.pbDiscovery.Size = new System.Drawing.Size(693, 38);
            this.pbDiscovery.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbDiscovery.TabIndex = 31;
            this.pbDiscovery.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(32, 202);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(118, 17);
            this.lblStatus.TabIndex = 32;
            this.lblStatus.Text = "Discovery Status ";
            this.lblStatus.Visible = false;
            // 
            // lblStatusText
            // 
            this.lblStatusText.AutoSize = true;
            this.lblStatusText.Location = new System.Drawing.Point(197, 202);
            this.lblStatusText.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(0, 17);
            this.lblStatusText.TabIndex = 33;
            this.lblStatusText.Visible = false;
            // 
            // lblDevicesFoundLabel
            // 
            this.lblDevicesFoundLabel.AutoSize = true;
            this.lblDevicesFoundLabel.Location = new System.Drawing.Point(32, 234);
            this.lblDevicesFoundLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDevicesFoundLabel.Name = "lblDevicesFoundLabel";
            this.lblDevicesFoundLabel.Size = new System.Drawing.Size(106, 17);
            this.lblDevicesFoundLabel.TabIndex = 34;
            this.lblDevicesFoundLabel.Text = "Devices Found ";
            this.lblDevicesFoundLabel.Visible = false;
            // 
            // lblDeviceFound
            // 
            this.lblDeviceFound.AutoSize = true;
            this.lblDeviceFound.Location = new System.Drawing.Point(197, 234);
            this.lblDeviceFound.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDeviceFound.Name = "lblDeviceFound";
            this.lblDeviceFound.Size = new System.Drawing.Size(16, 17);
            this.lblDeviceFound.TabIndex = 35;
            this.lblDeviceFound.Text = "0";
            this.lblDeviceFound.Visible = false;
            // 
            // bgDiscovery
            // 
            this.bgDiscovery.WorkerReportsProgress = true;
            this.bgDiscovery.WorkerSupportsCancellation = true;
            this.bgDiscovery.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgDiscovery_DoWork);
            this.bgDiscovery.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgDiscovery_ProgressChanged);
            this.bgDiscovery.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgDiscovery_RunWorkerCompleted);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnRange);
            this.groupBox1.Controls.Add(this.btnAllDevices);
            this.groupBox1.Controls.Add(this.txtStartID);
            this.groupBox1.Controls.Add(this.txtEndID);
            this.groupBox1.Location = new System.Drawing.Point(36, 15);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(444, 139);
            this.groupBox1.TabIndex = 151;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Device Range";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(221, 95);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 17);
            this.label2.TabIndex = 154;
            this.label2.Text = "to";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 95);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 17);
            this.label1.TabIndex = 153;
            this.label1.Text = "from";
            // 
            // btnRange
            // 
            this.btnRange.AutoSize = true;
            this.btnRange.Location = new System.Drawing.Point(40, 53);
            this.btnRange.Margin = new System.Windows.Forms.Padding(4);
            this.btnRange.Name = "btnRange";
            this.btnRange.Size = new System.Drawing.Size(384, 21);
            this.btnRange.TabIndex = 152;
            this.btnRange.Text = "Limit discovery to range of device rotary MAC addresses";
            this.btnRange.UseVisualStyleBackColor = true;
            this.btnRange.CheckedChanged += new System.EventHandler(this.btnRange_CheckedChanged);
            // 
            // btnAllDevices
            // 
            this.btnAllDevices.AutoSize = true;
            this.btnAllDevices.Checked = true;
            this.btnAllDevices.Location = new System.Drawing.Point(40, 25);
            this.btnAllDevices.Margin = new System.Windows.Forms.Padding(4);
            this.btnAllDevices.Name = "btnAllDevices";
            this.btnAllDevices.Size = new System.Drawing.Size(96, 21);
            this.btnAllDevices.TabIndex = 151;
            this.btnAllDevices.TabStop = true;
            this.btnAllDevices.Text = "All devices";
            this.btnAllDevices.UseVisualStyleBackColor = true;
            this.btnAllDevices.CheckedChanged += new System.EventHandler(this.btnAllDevices_CheckedChanged);
            // 
            // txtStartID
            // 
            this.txtStartID.AllowNegative = false;
            this.txtStartID.DigitsInGroup = 0;
            this.txtStartID.Enabled = false;
            this.txtStartID.Flags = 65536;
            this.txtStartID.Location = new System.Drawing.Point(139, 90);
            this.txtStartID.Margin = new System.Windows.Forms.Padding(4);
            this.txtStartID.MaxDecimalPlaces = 0;
            this.txtStartID.MaxWholeDigits = 3;
            this.txtStartID.Name = "txtStartID";
            this.txtStartID.Prefix = "";
            this.txtStartID.RangeMax = 127D;
            this.txtStartID.RangeMin = 0D;
            this.txtStartID.Size = new System.Drawing.Size(51, 22);
            this.txtStartID.TabIndex = 149;
            this.txtStartID.Text = "0";
            // 
            // txtEndID
            // 
            this.txtEndID.AllowNegative = false;
            this.txtEndID.DigitsInGroup = 0;
            this.txtEndID.Enabled = false;
            this.txtEndID.Flags = 65536;
            this.txtEndID.Location = new System.Drawing.Point(253, 90);
            this.txtEndID.Margin = new System.Windows.Forms.Padding(4);
            this.txtEndID.MaxDecimalPlaces = 0;
            this.txtEndID.MaxWholeDigits = 3;
            this.txtEndID.Name = "txtEndID";
            this.txtEndID.Prefix = "";
            this.txtEndID.RangeMax = 127D;
            this.txtEndID.RangeMin = 0D;
            this.txtEndID.Size = new System.Drawing.Size(51, 22);
            this.txtEndID.TabIndex = 150;
            this.txtEndID.Text = "127";
            // 
            // labelCancellingDiscovery
            // 
            this.labelCancellingDiscovery.AutoSize = true;
            this.labelCancellingDiscovery.Location = new System.Drawing.Point(32, 319);
            this.labelCancellingDiscovery.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCancellingDiscovery.Name = "labelCancellingDiscovery";
            this.labelCancellingDiscovery.Size = new System.Drawing.Size(510, 17);
            this.labelCancellingDiscovery.TabIndex = 152;
            this.labelCancellingDiscovery.Text = "Cancelling discovery ends the process and only displays devices already found.";
            this.labelCancellingDiscovery.Visible = false;
            // 
            // lblOverallStatus
            // 
            this.lblOverallStatus.AutoSize = true;
            this.lblOverallStatus.Location = new System.Drawing.Point(32, 170);
            this.lblOverallStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOverallStatus.Name = "lblOverallStatus";
            this.lblOverallStatus.Size = new System.Drawing.Size(146, 17);
            this.lblOverallStatus.TabIndex = 153;
            this.lblOverallStatus.Text = "Starting link discovery";
            this.lblOverallStatus.Visible = false;
            // 
            // actionPanel
            // 
            this.actionPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.actionPanel.BackgroundImage = global::TServices.Properties.Resources.button_bar_bg;
            this.actionPanel.Controls.Add(this.btnStart);
            this.actionPanel.Controls.Add(this.btnClose);
            this.actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.actionPanel.Location = new System.Drawing.Point(0, 371);
            this.actionPanel.Margin = new System.Windows.Forms.Padding(0);
            this.actionPanel.Name = "actionPanel";
            this.actionPanel.Scale9Rectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.actionPanel.Size = new System.Drawing.Size(805, 49);
            this.actionPanel.TabIndex = 148;
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnStart.FocusRectangleEnabled = true;
            this.btnStart.Image = null;
            this.btnStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStart.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnStart.ImageBorderEnabled = true;
            this.btnStart.ImageDropShadow = true;
            this.btnStart.ImageFocused = null;
            this.btnStart.ImageInactive = null;
            this.btnStart.ImageMouseOver = null;
            this.btnStart.ImageNormal = null;
            this.btnStart.ImagePressed = null;
            this.btnStart.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnStart.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnStart.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnStart.Location = new System.Drawing.Point(483, 12);
            this.btnStart.Margin = new System.Windows.Forms.Padding(4);
            this.btnStart.Name = "btnStart";
            this.btnStart.OffsetPressedContent = true;
            this.btnStart.Size = new System.Drawing.Size(152, 28);
            this.btnStart.StretchImage = false;
            this.btnStart.TabIndex = 30;
            this.btnStart.Text = "Start Discovery";
            this.btnStart.TextDropShadow = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnClose.FocusRectangleEnabled = true;
            this.btnClose.Image = null;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnClose.ImageBorderEnabled = true;
            this.btnClose.ImageDropShadow = true;
            this.btnClose.ImageFocused = null;
            this.btnClose.ImageInactive = null;
            this.btnClose.ImageMouseOver = null;
            this.btnClose.ImageNormal = null;
            this.btnClose.ImagePressed = null;
            this.btnClose.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnClose.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnClose.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnClose.Location = new System.Drawing.Point(659, 12);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.OffsetPressedContent = true;
            this.btnClose.Size = new System.Drawing.Size(120, 28);
            this.btnClose.StretchImage = false;
            this.btnClose.TabIndex = 29;
            this.btnClose.Text = "Close";
            this.btnClose.TextDropShadow = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // DeviceDiscovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(805, 420);
            this.ControlBox = false;
            this.Controls.Add(this.lblOverallStatus);
            this.Controls.Add(this.labelCancellingDiscovery);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.actionPanel);
            this.Controls.Add(this.lblDeviceFound);
            this.Controls.Add(this.lblDevicesFoundLabel);
            this.Controls.Add(this.lblStatusText);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pbDiscovery);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "DeviceDiscovery";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Discover BACnet Devices";
            this.Load += new System.EventHandler(this.DeviceDiscovery_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DeviceDiscovery_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.actionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #endregion
    }
}
