/*
 * About dialog showing a resource bitmap, a version label read from the host configuration, and an
 * OK button, also triggered by Enter, that closes it with an OK result.
 */
using System;
using System.Windows.Forms;

namespace Melremex.TracerTU.Dialogs
{
    /// <summary>
    /// About box: the About image and the version the host configuration carries.
    /// </summary>
    internal class FormInfo : Form
    {
        private PictureBox picAbout;
        private Label lblVersion;
        private SkinControls.BitmapButton btnOK;

        public FormInfo()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the label.
            lblVersion.Text = PluginInterface.PluginHead.HostConfig.CurrentTUversion;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.picAbout = new System.Windows.Forms.PictureBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnOK = new SkinControls.BitmapButton();
            ((System.ComponentModel.ISupportInitialize)(this.picAbout)).BeginInit();
            this.SuspendLayout();
            // 
            // picAbout
            // 
            this.picAbout.Image = global::TServices.Properties.Resources.TU_Help_About;
            this.picAbout.Location = new System.Drawing.Point(0, 0);
            this.picAbout.Name = "picAbout";
            this.picAbout.Size = new System.Drawing.Size(400, 200);
            this.picAbout.TabIndex = 0;
            this.picAbout.TabStop = false;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(12, 212);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(270, 20);
            this.lblVersion.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(298, 210);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormInfo
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(400, 246);
            this.Controls.Add(this.picAbout);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Tracer TU";
            ((System.ComponentModel.ISupportInitialize)(this.picAbout)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
