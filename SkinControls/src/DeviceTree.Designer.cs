namespace SkinControls
{
    partial class DeviceTree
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
            this.pnlScrollContainer = new FenraNor.CustomPanel();
            this.pnlTree = new FenraNor.CustomPanel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.deviceTreeHeaderRow1 = new SkinControls.DeviceTreeHeaderRow();
            this.pnlScrollContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlScrollContainer
            // 
            this.pnlScrollContainer.BackColorShadeColor = System.Drawing.Color.Empty;
            this.pnlScrollContainer.Controls.Add(this.pnlTree);
            this.pnlScrollContainer.Controls.Add(this.vScrollBar1);
            this.pnlScrollContainer.CornerRadius = 0;
            this.pnlScrollContainer.CustomBorderColor = System.Drawing.Color.Empty;
            this.pnlScrollContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScrollContainer.Location = new System.Drawing.Point(0, 20);
            this.pnlScrollContainer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlScrollContainer.Name = "pnlScrollContainer";
            this.pnlScrollContainer.Size = new System.Drawing.Size(267, 266);
            this.pnlScrollContainer.TabIndex = 1;
            // 
            // pnlTree
            // 
            this.pnlTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlTree.BackColorShadeColor = System.Drawing.Color.Empty;
            this.pnlTree.CornerRadius = 0;
            this.pnlTree.CustomBorderColor = System.Drawing.Color.Empty;
            this.pnlTree.Location = new System.Drawing.Point(0, 0);
            this.pnlTree.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTree.MinimumSize = new System.Drawing.Size(0, 30);
            this.pnlTree.Name = "pnlTree";
            this.pnlTree.Size = new System.Drawing.Size(250, 30);
            this.pnlTree.TabIndex = 4;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar1.LargeChange = 6;
            this.vScrollBar1.Location = new System.Drawing.Point(250, 0);
            this.vScrollBar1.Maximum = 5;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 266);
            this.vScrollBar1.TabIndex = 0;
            // 
            // deviceTreeHeaderRow1
            // 
            this.deviceTreeHeaderRow1.Dock = System.Windows.Forms.DockStyle.Top;
            this.deviceTreeHeaderRow1.Location = new System.Drawing.Point(0, 0);
            this.deviceTreeHeaderRow1.Name = "deviceTreeHeaderRow1";
            this.deviceTreeHeaderRow1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.deviceTreeHeaderRow1.Size = new System.Drawing.Size(267, 20);
            this.deviceTreeHeaderRow1.TabIndex = 0;
            // 
            // DeviceTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlScrollContainer);
            this.Controls.Add(this.deviceTreeHeaderRow1);
            this.Name = "DeviceTree";
            this.Size = new System.Drawing.Size(267, 286);
            this.pnlScrollContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DeviceTreeHeaderRow deviceTreeHeaderRow1;
        private FenraNor.CustomPanel pnlScrollContainer;
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private FenraNor.CustomPanel pnlTree;
    }
}
