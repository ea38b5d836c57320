namespace SkinControls
{
    partial class DeviceTreeLink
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
            this.pnlLink = new FenraNor.CustomPanel();
            this.SuspendLayout();
            // 
            // pnlLink
            // 
            this.pnlLink.AutoSize = true;
            this.pnlLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLink.BackColorShadeColor = System.Drawing.Color.Empty;
            this.pnlLink.CornerRadius = 0;
            this.pnlLink.CustomBorderColor = System.Drawing.Color.Empty;
            this.pnlLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLink.Location = new System.Drawing.Point(0, 0);
            this.pnlLink.Margin = new System.Windows.Forms.Padding(0);
            this.pnlLink.Name = "pnlLink";
            this.pnlLink.Size = new System.Drawing.Size(394, 0);
            this.pnlLink.TabIndex = 0;
            // 
            // DeviceTreeLink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLink);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DeviceTreeLink";
            this.Size = new System.Drawing.Size(394, 235);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FenraNor.CustomPanel pnlLink;
    }
}
