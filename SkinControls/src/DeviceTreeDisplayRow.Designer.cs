namespace SkinControls
{
    partial class DeviceTreeDisplayRow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.toolTipName = new System.Windows.Forms.ToolTip(this.components);
            this.displayRowOverride = new FenraNor.CustomImageButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.displayRowBackground = new FenraNor.CustomPanel();
            this.customTableLayoutPanel1 = new FenraNor.CustomTableLayoutPanel();
            this.displayRowIcon = new System.Windows.Forms.PictureBox();
            this.displayRowAlert = new FenraNor.CustomImageButton();
            this.displayRowCollapseBtn = new FenraNor.CustomImageButton();
            this.displayRowtext = new System.Windows.Forms.Label();
            this.lblAlarmCount = new System.Windows.Forms.Label();
            this.lblOverrideCount = new System.Windows.Forms.Label();
            this.displayRowBackground.SuspendLayout();
            this.customTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayRowIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            // 
            // displayRowOverride
            // 
            this.displayRowOverride.BackColor = System.Drawing.Color.Transparent;
            this.displayRowOverride.Cursor = System.Windows.Forms.Cursors.Hand;
            this.displayRowOverride.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.displayRowOverride.ImageNormal = global::SkinControls.Properties.Resources.icon_tree_alert_override;
            this.displayRowOverride.ImageNormalMouseOver = global::SkinControls.Properties.Resources.icon_tree_alert_override_over;
            this.displayRowOverride.ImageNormalPressed = null;
            this.displayRowOverride.ImageSelected = null;
            this.displayRowOverride.ImageSelectedMouseOver = null;
            this.displayRowOverride.ImageSelectedPressed = null;
            this.displayRowOverride.IsSelected = false;
            this.displayRowOverride.Location = new System.Drawing.Point(460, 7);
            this.displayRowOverride.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.displayRowOverride.Name = "displayRowOverride";
            this.displayRowOverride.Size = new System.Drawing.Size(16, 16);
            this.displayRowOverride.TabIndex = 2;
            this.toolTipName.SetToolTip(this.displayRowOverride, "Override");
            this.displayRowOverride.Visible = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(36, 4);
            // 
            // displayRowBackground
            // 
            this.displayRowBackground.AutoSize = true;
            this.displayRowBackground.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.displayRowBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(154)))), ((int)(((byte)(154)))));
            this.displayRowBackground.BackColorShadeColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(154)))), ((int)(((byte)(154)))));
            this.displayRowBackground.Controls.Add(this.customTableLayoutPanel1);
            this.displayRowBackground.CornerRadius = 0;
            this.displayRowBackground.CustomBorderColor = System.Drawing.Color.Empty;
            this.displayRowBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayRowBackground.Location = new System.Drawing.Point(0, 0);
            this.displayRowBackground.Margin = new System.Windows.Forms.Padding(0);
            this.displayRowBackground.Name = "displayRowBackground";
            this.displayRowBackground.Size = new System.Drawing.Size(476, 30);
            this.displayRowBackground.TabIndex = 1;
            // 
            // customTableLayoutPanel1
            // 
            this.customTableLayoutPanel1.AutoSize = true;
            this.customTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.customTableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.customTableLayoutPanel1.ColumnCount = 7;
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.customTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.customTableLayoutPanel1.Controls.Add(this.displayRowIcon, 1, 0);
            this.customTableLayoutPanel1.Controls.Add(this.displayRowAlert, 3, 0);
            this.customTableLayoutPanel1.Controls.Add(this.displayRowCollapseBtn, 0, 0);
            this.customTableLayoutPanel1.Controls.Add(this.displayRowtext, 2, 0);
            this.customTableLayoutPanel1.Controls.Add(this.displayRowOverride, 5, 0);
            this.customTableLayoutPanel1.Controls.Add(this.lblAlarmCount, 4, 0);
            this.customTableLayoutPanel1.Controls.Add(this.lblOverrideCount, 6, 0);
            this.customTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.customTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.customTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.customTableLayoutPanel1.Name = "customTableLayoutPanel1";
            this.customTableLayoutPanel1.RowCount = 1;
            this.customTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.customTableLayoutPanel1.Size = new System.Drawing.Size(476, 30);
            this.customTableLayoutPanel1.TabIndex = 0;
            // 
            // displayRowIcon
            // 
            this.displayRowIcon.BackColor = System.Drawing.Color.Transparent;
            this.displayRowIcon.Image = global::SkinControls.Properties.Resources.icon_tree_device1;
            this.displayRowIcon.Location = new System.Drawing.Point(22, 7);
            this.displayRowIcon.Margin = new System.Windows.Forms.Padding(0, 7, 0, 7);
            this.displayRowIcon.Name = "displayRowIcon";
            this.displayRowIcon.Size = new System.Drawing.Size(16, 16);
            this.displayRowIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.displayRowIcon.TabIndex = 1;
            this.displayRowIcon.TabStop = false;
            // 
            // displayRowAlert
            // 
            this.displayRowAlert.BackColor = System.Drawing.Color.Transparent;
            this.displayRowAlert.Cursor = System.Windows.Forms.Cursors.Hand;
            this.displayRowAlert.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.displayRowAlert.ImageNormal = global::SkinControls.Properties.Resources.icon_tree_alarm_warning;
            this.displayRowAlert.ImageNormalMouseOver = global::SkinControls.Properties.Resources.icon_tree_alarm_warning_over;
            this.displayRowAlert.ImageNormalPressed = null;
            this.displayRowAlert.ImageSelected = null;
            this.displayRowAlert.ImageSelectedMouseOver = null;
            this.displayRowAlert.ImageSelectedPressed = null;
            this.displayRowAlert.IsSelected = false;
            this.displayRowAlert.Location = new System.Drawing.Point(444, 7);
            this.displayRowAlert.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.displayRowAlert.MaximumSize = new System.Drawing.Size(16, 16);
            this.displayRowAlert.Name = "displayRowAlert";
            this.displayRowAlert.Size = new System.Drawing.Size(16, 16);
            this.displayRowAlert.TabIndex = 1;
            this.displayRowAlert.Visible = false;
            // 
            // displayRowCollapseBtn
            // 
            this.displayRowCollapseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.displayRowCollapseBtn.BackColor = System.Drawing.Color.Transparent;
            this.displayRowCollapseBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.displayRowCollapseBtn.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.displayRowCollapseBtn.ImageNormal = global::SkinControls.Properties.Resources.icon_tree_arrow_closed;
            this.displayRowCollapseBtn.ImageNormalMouseOver = null;
            this.displayRowCollapseBtn.ImageNormalPressed = null;
            this.displayRowCollapseBtn.ImageSelected = global::SkinControls.Properties.Resources.icon_tree_arrow_open;
            this.displayRowCollapseBtn.ImageSelectedMouseOver = null;
            this.displayRowCollapseBtn.ImageSelectedPressed = null;
            this.displayRowCollapseBtn.IsSelected = false;
            this.displayRowCollapseBtn.Location = new System.Drawing.Point(3, 6);
            this.displayRowCollapseBtn.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
            this.displayRowCollapseBtn.Name = "displayRowCollapseBtn";
            this.displayRowCollapseBtn.Size = new System.Drawing.Size(16, 16);
            this.displayRowCollapseBtn.TabIndex = 0;
            // 
            // displayRowtext
            // 
            this.displayRowtext.AutoEllipsis = true;
            this.displayRowtext.AutoSize = true;
            this.displayRowtext.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.displayRowtext.Location = new System.Drawing.Point(41, 8);
            this.displayRowtext.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.displayRowtext.MaximumSize = new System.Drawing.Size(0, 13);
            this.displayRowtext.Name = "displayRowtext";
            this.displayRowtext.Size = new System.Drawing.Size(0, 13);
            this.displayRowtext.TabIndex = 0;
            this.displayRowtext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.displayRowtext.UseMnemonic = false;
            // 
            // lblAlarmCount
            // 
            this.lblAlarmCount.AutoSize = true;
            this.lblAlarmCount.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmCount.Location = new System.Drawing.Point(460, 9);
            this.lblAlarmCount.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
            this.lblAlarmCount.Name = "lblAlarmCount";
            this.lblAlarmCount.Size = new System.Drawing.Size(0, 12);
            this.lblAlarmCount.TabIndex = 3;
            // 
            // lblOverrideCount
            // 
            this.lblOverrideCount.AutoSize = true;
            this.lblOverrideCount.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOverrideCount.Location = new System.Drawing.Point(476, 9);
            this.lblOverrideCount.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
            this.lblOverrideCount.Name = "lblOverrideCount";
            this.lblOverrideCount.Size = new System.Drawing.Size(0, 12);
            this.lblOverrideCount.TabIndex = 4;
            // 
            // DeviceTreeDisplayRow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.displayRowBackground);
            this.ForeColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(0, 30);
            this.Name = "DeviceTreeDisplayRow";
            this.Size = new System.Drawing.Size(476, 30);
            this.displayRowBackground.ResumeLayout(false);
            this.displayRowBackground.PerformLayout();
            this.customTableLayoutPanel1.ResumeLayout(false);
            this.customTableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayRowIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FenraNor.CustomTableLayoutPanel customTableLayoutPanel1;
        public System.Windows.Forms.Label displayRowtext;
        public System.Windows.Forms.PictureBox displayRowIcon;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolTip toolTipName;
        private FenraNor.CustomImageButton displayRowOverride;
        private FenraNor.CustomImageButton displayRowAlert;
        public FenraNor.CustomImageButton displayRowCollapseBtn;
        public FenraNor.CustomPanel displayRowBackground;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Label lblAlarmCount;
        private System.Windows.Forms.Label lblOverrideCount;
    }
}
