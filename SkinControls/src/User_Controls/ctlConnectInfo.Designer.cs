namespace SkinControls.User_Controls
{
    partial class ctlConnectInfo
    {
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
                if (customTableLayoutPanelInfo != null)
                    customTableLayoutPanelInfo.Dispose();
                if (customPanel1 != null)
                    customPanel1.Dispose();
                if (customPanel2 != null)
                    customPanel2.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.customTableLayoutPanelInfo = new FenraNor.CustomTableLayoutPanel();
            this.customPanel1 = new FenraNor.CustomPanel();
            this.lblExpandAll = new System.Windows.Forms.Label();
            this.lblCollapseAll = new System.Windows.Forms.Label();
            this.pageHelpButton = new FenraNor.CustomImageButton();
            this.customPanel2 = new FenraNor.CustomPanel();
            this.lblConnectedTo = new System.Windows.Forms.Label();
            this.lblModelName = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblConnectedToValue = new System.Windows.Forms.Label();
            this.customTableLayoutPanelInfo.SuspendLayout();
            this.customPanel1.SuspendLayout();
            this.customPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // customTableLayoutPanelInfo
            // 
            this.customTableLayoutPanelInfo.ColumnCount = 2;
            this.customTableLayoutPanelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.customTableLayoutPanelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.customTableLayoutPanelInfo.Controls.Add(this.customPanel1, 1, 0);
            this.customTableLayoutPanelInfo.Controls.Add(this.customPanel2, 0, 0);
            this.customTableLayoutPanelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customTableLayoutPanelInfo.Location = new System.Drawing.Point(0, 0);
            this.customTableLayoutPanelInfo.Name = "customTableLayoutPanelInfo";
            this.customTableLayoutPanelInfo.RowCount = 1;
            this.customTableLayoutPanelInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.customTableLayoutPanelInfo.Size = new System.Drawing.Size(739, 100);
            this.customTableLayoutPanelInfo.TabIndex = 0;
            // 
            // customPanel1
            // 
            this.customPanel1.BackColorShadeColor = System.Drawing.Color.Empty;
            this.customPanel1.Controls.Add(this.lblExpandAll);
            this.customPanel1.Controls.Add(this.lblCollapseAll);
            this.customPanel1.Controls.Add(this.pageHelpButton);
            this.customPanel1.CornerRadius = 0;
            this.customPanel1.CustomBorderColor = System.Drawing.Color.Empty;
            this.customPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customPanel1.Location = new System.Drawing.Point(520, 3);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.Size = new System.Drawing.Size(216, 94);
            this.customPanel1.TabIndex = 144;
            // 
            // lblExpandAll
            // 
            this.lblExpandAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExpandAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblExpandAll.Image = global::SkinControls.Properties.Resources.icon_expand_all;
            this.lblExpandAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblExpandAll.Location = new System.Drawing.Point(52, 67);
            this.lblExpandAll.Margin = new System.Windows.Forms.Padding(0);
            this.lblExpandAll.Name = "lblExpandAll";
            this.lblExpandAll.Size = new System.Drawing.Size(73, 13);
            this.lblExpandAll.TabIndex = 144;
            this.lblExpandAll.Text = "expand all";
            this.lblExpandAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblExpandAll.Click += new System.EventHandler(this.lblExpandAll_Click);
            // 
            // lblCollapseAll
            // 
            this.lblCollapseAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCollapseAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCollapseAll.Image = global::SkinControls.Properties.Resources.icon_collapse_all;
            this.lblCollapseAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCollapseAll.Location = new System.Drawing.Point(131, 67);
            this.lblCollapseAll.Margin = new System.Windows.Forms.Padding(0);
            this.lblCollapseAll.Name = "lblCollapseAll";
            this.lblCollapseAll.Size = new System.Drawing.Size(73, 13);
            this.lblCollapseAll.TabIndex = 145;
            this.lblCollapseAll.Text = "collapse all";
            this.lblCollapseAll.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCollapseAll.Click += new System.EventHandler(this.lblCollapseAll_Click);
            // 
            // pageHelpButton
            // 
            this.pageHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pageHelpButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pageHelpButton.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.pageHelpButton.ForeColorSelected = System.Drawing.Color.Black;
            this.pageHelpButton.ImageNormal = global::SkinControls.Properties.Resources.icon_help;
            this.pageHelpButton.ImageNormalMouseOver = null;
            this.pageHelpButton.ImageNormalPressed = null;
            this.pageHelpButton.ImageSelected = null;
            this.pageHelpButton.ImageSelectedMouseOver = null;
            this.pageHelpButton.ImageSelectedPressed = null;
            this.pageHelpButton.IsSelected = false;
            this.pageHelpButton.Location = new System.Drawing.Point(190, 29);
            this.pageHelpButton.Margin = new System.Windows.Forms.Padding(3, 15, 10, 3);
            this.pageHelpButton.Name = "pageHelpButton";
            this.pageHelpButton.Size = new System.Drawing.Size(16, 16);
            this.pageHelpButton.TabIndex = 143;
            this.pageHelpButton.Visible = false;
            this.pageHelpButton.Click += new System.EventHandler(this.pageHelpButton_Click);
            // 
            // customPanel2
            // 
            this.customPanel2.BackColorShadeColor = System.Drawing.Color.Empty;
            this.customPanel2.Controls.Add(this.lblConnectedTo);
            this.customPanel2.Controls.Add(this.lblModelName);
            this.customPanel2.Controls.Add(this.lblModel);
            this.customPanel2.Controls.Add(this.lblConnectedToValue);
            this.customPanel2.CornerRadius = 0;
            this.customPanel2.CustomBorderColor = System.Drawing.Color.Empty;
            this.customPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customPanel2.Location = new System.Drawing.Point(3, 3);
            this.customPanel2.Name = "customPanel2";
            this.customPanel2.Size = new System.Drawing.Size(511, 94);
            this.customPanel2.TabIndex = 145;
            // 
            // lblConnectedTo
            // 
            this.lblConnectedTo.AutoSize = true;
            this.lblConnectedTo.BackColor = System.Drawing.Color.White;
            this.lblConnectedTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectedTo.ForeColor = System.Drawing.Color.Black;
            this.lblConnectedTo.Location = new System.Drawing.Point(13, 27);
            this.lblConnectedTo.Name = "lblConnectedTo";
            this.lblConnectedTo.Size = new System.Drawing.Size(128, 24);
            this.lblConnectedTo.TabIndex = 142;
            this.lblConnectedTo.Text = "Connected to:";
            this.lblConnectedTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModelName
            // 
            this.lblModelName.Location = new System.Drawing.Point(65, 67);
            this.lblModelName.Name = "lblModelName";
            this.lblModelName.Size = new System.Drawing.Size(181, 16);
            this.lblModelName.TabIndex = 141;
            this.lblModelName.Text = "Tracer UC800® CenTraVac® Build";
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.BackColor = System.Drawing.Color.Transparent;
            this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModel.Location = new System.Drawing.Point(14, 67);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(39, 13);
            this.lblModel.TabIndex = 140;
            this.lblModel.Text = "Model:";
            // 
            // lblConnectedToValue
            // 
            this.lblConnectedToValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConnectedToValue.AutoEllipsis = true;
            this.lblConnectedToValue.BackColor = System.Drawing.Color.White;
            this.lblConnectedToValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectedToValue.ForeColor = System.Drawing.Color.Black;
            this.lblConnectedToValue.Location = new System.Drawing.Point(145, 27);
            this.lblConnectedToValue.Name = "lblConnectedToValue";
            this.lblConnectedToValue.Size = new System.Drawing.Size(347, 24);
            this.lblConnectedToValue.TabIndex = 138;
            this.lblConnectedToValue.Text = "--";
            this.lblConnectedToValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlConnectInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.customTableLayoutPanelInfo);
            this.Name = "ctlConnectInfo";
            this.Size = new System.Drawing.Size(739, 100);
            this.customTableLayoutPanelInfo.ResumeLayout(false);
            this.customPanel1.ResumeLayout(false);
            this.customPanel2.ResumeLayout(false);
            this.customPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private FenraNor.CustomTableLayoutPanel customTableLayoutPanelInfo;
        private FenraNor.CustomImageButton pageHelpButton;
        private FenraNor.CustomPanel customPanel1;
        private System.Windows.Forms.Label lblExpandAll;
        private System.Windows.Forms.Label lblCollapseAll;
        private FenraNor.CustomPanel customPanel2;
        private System.Windows.Forms.Label lblConnectedToValue;
        private System.Windows.Forms.Label lblModelName;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblConnectedTo;
    }
}
