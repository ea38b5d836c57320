using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using SkinControls;
using Melremex.TTU.Data;
using Functions.Utilities;

namespace Plugin_Settings_UC400_Base_Module_Config
{
    partial class SaveChangesTracker
    {
        #region Win32 API methods to remove close button
        [DllImport("User32")]
        private static extern int RemoveMenu(IntPtr hMenu, int nPosition, int wFlags);

        [DllImport("User32")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("User32")]
        private static extern int GetMenuItemCount(IntPtr hWnd);

        private const int MF_BYPOSITION = 0x400;
        #endregion

        private System.Globalization.CultureInfo m_Culture = new System.Globalization.CultureInfo("en");
        Utilities_Logger m_log = new Utilities_Logger();

        #region Class Variables
        /// <summary>
        /// The <see cref="IDevice"/> for which save changes operation is being carried out.
        /// </summary>
        private IDevice m_device;

        /// <summary>
        /// A <see cref="System.Data.DataTable"/> for displaying and managing save changes.
        /// </summary>
        private System.Data.DataTable m_saveChangesDT;

        /// <summary>
        /// A <see cref="Label"/> element for displaying progress of operation.
        /// </summary>
        internal System.Windows.Forms.Label progressLabel;

        /// <summary>
        /// A <see cref="ProgressBar"/> element for displaying progress of operation.
        /// </summary>
        internal System.Windows.Forms.ProgressBar workProgressBar;

        /// <summary>
        /// A <see cref="Panel"/> element holding the status grid of operations.
        /// </summary>
        private System.Windows.Forms.Panel statusPanel;

        /// <summary>
        /// A <see cref="DataGridTextBoxColumn"/> element associated with the description column of operation data.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn Operation;

        /// <summary>
        /// A <see cref="DataGridTextBoxColumn"/> element associated with the status column of operation data.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn Status;

        /// <summary>
        /// A <see cref="Panel"/> element associated with the action panel of operation.
        /// </summary>
        private System.Windows.Forms.Panel actionPanel;

        /// <summary>
        /// A <see cref="BitmapButton"/> element associated with the close button of operation.
        /// </summary>
        private SkinControls.BitmapButton closeButton;

        /// <summary>
        /// A <see cref="DataGrid"/> element to display status of operations.
        /// </summary>
        private System.Windows.Forms.DataGrid statusDataGridView;

        /// <summary>
        /// A <see cref="DataGridTableStyle"/> element for management of save changes.
        /// </summary>
        private System.Windows.Forms.DataGridTableStyle dataGridColumnStyle;
        #endregion

        #region Windows Form Designer generated
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveChangesTracker));
            this.progressLabel = new System.Windows.Forms.Label();
            this.workProgressBar = new System.Windows.Forms.ProgressBar();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.statusDataGridView = new System.Windows.Forms.DataGrid();
            this.dataGridColumnStyle = new System.Windows.Forms.DataGridTableStyle();
            this.Operation = new System.Windows.Forms.DataGridTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridTextBoxColumn();
            this.actionPanel = new System.Windows.Forms.Panel();
            this.closeButton = new SkinControls.BitmapButton();
            this.statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusDataGridView)).BeginInit();
            this.actionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressLabel
            // 
            this.progressLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.progressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressLabel.Location = new System.Drawing.Point(12, 18);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(431, 19);
            this.progressLabel.TabIndex = 18;
            this.progressLabel.Visible = false;
            // 
            // workProgressBar
            // 
            this.workProgressBar.Location = new System.Drawing.Point(12, 37);
            this.workProgressBar.Name = "workProgressBar";
            this.workProgressBar.Size = new System.Drawing.Size(380, 23);
            this.workProgressBar.TabIndex = 17;
            this.workProgressBar.Visible = false;
            // 
            // statusPanel
            // 
            this.statusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusPanel.BackColor = System.Drawing.Color.Silver;
            this.statusPanel.Controls.Add(this.statusDataGridView);
            this.statusPanel.Location = new System.Drawing.Point(0, 82);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(452, 116);
            this.statusPanel.TabIndex = 29;
            // 
            // statusDataGridView
            // 
            this.statusDataGridView.AlternatingBackColor = System.Drawing.Color.AliceBlue;
            this.statusDataGridView.BackColor = System.Drawing.Color.White;
            this.statusDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.statusDataGridView.CaptionBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.statusDataGridView.ColumnHeadersVisible = false;
            this.statusDataGridView.DataMember = "";
            this.statusDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusDataGridView.Enabled = false;
            this.statusDataGridView.FlatMode = true;
            this.statusDataGridView.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.statusDataGridView.Location = new System.Drawing.Point(0, 0);
            this.statusDataGridView.Name = "statusDataGridView";
            this.statusDataGridView.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.statusDataGridView.PreferredColumnWidth = 200;
            this.statusDataGridView.ReadOnly = true;
            this.statusDataGridView.RowHeadersVisible = false;
            this.statusDataGridView.Size = new System.Drawing.Size(452, 116);
            this.statusDataGridView.TabIndex = 19;
            this.statusDataGridView.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {this.dataGridColumnStyle});
            // 
            // dataGridColumnStyle
            // 
            this.dataGridColumnStyle.AlternatingBackColor = System.Drawing.Color.AliceBlue;
            this.dataGridColumnStyle.BackColor = System.Drawing.Color.White;
            this.dataGridColumnStyle.ColumnHeadersVisible = false;
            this.dataGridColumnStyle.DataGrid = this.statusDataGridView;
            this.dataGridColumnStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.Operation,
            this.Status});
            this.dataGridColumnStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridColumnStyle.MappingName = "controllerSettingsData";
            this.dataGridColumnStyle.PreferredColumnWidth = 200;
            this.dataGridColumnStyle.PreferredRowHeight = 18;
            this.dataGridColumnStyle.RowHeadersVisible = false;
            // 
            // Operation
            // 
            this.Operation.Format = "";
            this.Operation.FormatInfo = null;
            this.Operation.MappingName = "Operation";
            this.Operation.Width = 205;
            // 
            // Status
            // 
            this.Status.Format = "";
            this.Status.FormatInfo = null;
            this.Status.MappingName = "Status";
            this.Status.Width = 240;
            // 
            // actionPanel
            // 
            this.actionPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.actionPanel.Controls.Add(this.closeButton);
            this.actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.actionPanel.Location = new System.Drawing.Point(0, 199);
            this.actionPanel.Name = "actionPanel";
            this.actionPanel.Size = new System.Drawing.Size(455, 38);
            this.actionPanel.TabIndex = 162;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.BackColor = System.Drawing.Color.White;
            this.closeButton.BorderColor = System.Drawing.Color.DarkBlue;
            this.closeButton.FocusRectangleEnabled = true;
            this.closeButton.Image = null;
            this.closeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.closeButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.closeButton.ImageBorderEnabled = true;
            this.closeButton.ImageDropShadow = true;
            this.closeButton.ImageFocused = null;
            this.closeButton.ImageInactive = null;
            this.closeButton.ImageMouseOver = null;
            this.closeButton.ImageNormal = null;
            this.closeButton.ImagePressed = null;
            this.closeButton.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.closeButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.closeButton.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.closeButton.Location = new System.Drawing.Point(187, 8);
            this.closeButton.Name = "btnClose";
            this.closeButton.OffsetPressedContent = true;
            this.closeButton.Size = new System.Drawing.Size(80, 22);
            this.closeButton.StretchImage = false;
            this.closeButton.TabIndex = 27;
            this.closeButton.Tag = "btnClose";
            this.closeButton.Text = "Close";
            this.closeButton.TextDropShadow = true;
            this.closeButton.UseVisualStyleBackColor = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // SaveChangesTracker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 237);
            this.Controls.Add(this.actionPanel);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.workProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveChangesTracker";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tracer BACnet Setup Tool";
            this.Load += new System.EventHandler(this.SaveChangesTracker_Load);
            this.statusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusDataGridView)).EndInit();
            this.actionPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
