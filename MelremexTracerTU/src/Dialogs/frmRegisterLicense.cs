/*
 * Lets the user pick one .lic license file and copies it into a Licenses folder under the user's
 * documents folder. Browse stores the chosen full path in lblFileName.Tag and the bare name in its
 * Text, then enables Register. Register relies on both values: it checks that the source still
 * exists, creates the target folder if needed, copies the file and closes with DialogResult.OK.
 * Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace Melremex.TracerTU.Dialogs
{
    internal class frmRegisterLicense : Form
    {
        private Panel panelMain;
        private Panel panelBrowse;
        private Label lblSelect;
        private Label lblChoose;
        private Label lblMsg;
        private Panel panelSeparator;
        private Panel panelBottomButtons;
        private Label lblFile;
        private SkinControls.BitmapButton btnRegister;
        private SkinControls.BitmapButton btnCancel;
        private SkinControls.BitmapButton btnBrowse;
        private Label lblFileName;
        private System.ComponentModel.IContainer components;

        private readonly string LICENSE_FOLDER = Functions.Utilities.Utilities_Directory.MyDocumentFolderPath + "\\Tracer TU\\Licenses\\";

        public frmRegisterLicense()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Tracer TU License Files|*.lic";
            openFileDialog.Title = "Select files";
            openFileDialog.FilterIndex = 0;
            openFileDialog.Multiselect = false;
            openFileDialog.InitialDirectory = Functions.Utilities.Utilities_Directory.MyDocumentFolderPath;

            // Cancelling the picker leaves any earlier selection and the Register state unchanged.
            if (DialogResult.Cancel == openFileDialog.ShowDialog())
                return;

            lblFileName.Text = System.IO.Path.GetFileName(openFileDialog.FileName);
            // Tag keeps the full source path for the copy, while Text keeps only the file name,
            // which becomes the name of the copy.
            lblFileName.Tag = openFileDialog.FileName;
            btnRegister.Enabled = true;
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // A null Tag means no file was ever chosen, so the click does nothing.
            if (lblFileName.Tag != null)
            {
                string fileName = lblFileName.Tag.ToString();
                if (!Functions.Utilities.Utilities_Files.fileExists(fileName))
                {
                    // The dialog stays open after this message, so the user can browse again.
                    MessageBox.Show(this, "Selected License file is not available", "License Validation", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    lblFileName.Text = null;
                    btnRegister.Enabled = false;
                    return;
                }

                if (!Functions.Utilities.Utilities_Files.folderExists(LICENSE_FOLDER))
                    Functions.Utilities.Utilities_Files.createFolder(LICENSE_FOLDER);

                string actualFileName = LICENSE_FOLDER + "\\" + lblFileName.Text;
                // Overwrite is true, so a license with the same name is replaced.
                System.IO.File.Copy(lblFileName.Tag.ToString(), actualFileName, true);

                btnRegister.Enabled = false;

                // The caller reads OK as the sign that a license file was copied.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; Register starts disabled until Browse enables it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRegisterLicense));
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelBottomButtons = new System.Windows.Forms.Panel();
            this.btnRegister = new SkinControls.BitmapButton();
            this.btnCancel = new SkinControls.BitmapButton();
            this.panelSeparator = new System.Windows.Forms.Panel();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblChoose = new System.Windows.Forms.Label();
            this.lblSelect = new System.Windows.Forms.Label();
            this.panelBrowse = new System.Windows.Forms.Panel();
            this.btnBrowse = new SkinControls.BitmapButton();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.panelBottomButtons.SuspendLayout();
            this.panelBrowse.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.panelBottomButtons);
            this.panelMain.Controls.Add(this.panelSeparator);
            this.panelMain.Controls.Add(this.lblMsg);
            this.panelMain.Controls.Add(this.lblChoose);
            this.panelMain.Controls.Add(this.lblSelect);
            this.panelMain.Controls.Add(this.panelBrowse);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(584, 268);
            this.panelMain.TabIndex = 0;
            // 
            // panelBottomButtons
            // 
            this.panelBottomButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBottomButtons.BackColor = System.Drawing.Color.Silver;
            this.panelBottomButtons.Controls.Add(this.btnRegister);
            this.panelBottomButtons.Controls.Add(this.btnCancel);
            this.panelBottomButtons.Location = new System.Drawing.Point(0, 210);
            this.panelBottomButtons.Name = "panelBottomButtons";
            this.panelBottomButtons.Size = new System.Drawing.Size(584, 58);
            this.panelBottomButtons.TabIndex = 5;
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnRegister.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnRegister.Enabled = false;
            this.btnRegister.FocusRectangleEnabled = true;
            this.btnRegister.Image = null;
            this.btnRegister.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRegister.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnRegister.ImageBorderEnabled = true;
            this.btnRegister.ImageDropShadow = true;
            this.btnRegister.ImageFocused = null;
            this.btnRegister.ImageInactive = null;
            this.btnRegister.ImageMouseOver = null;
            this.btnRegister.ImageNormal = null;
            this.btnRegister.ImagePressed = null;
            this.btnRegister.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnRegister.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnRegister.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnRegister.Location = new System.Drawing.Point(358, 17);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.OffsetPressedContent = true;
            this.btnRegister.Size = new System.Drawing.Size(90, 22);
            this.btnRegister.StretchImage = false;
            this.btnRegister.TabIndex = 14;
            this.btnRegister.Text = "Register";
            this.btnRegister.TextDropShadow = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnCancel.FocusRectangleEnabled = true;
            this.btnCancel.Image = null;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnCancel.ImageBorderEnabled = true;
            this.btnCancel.ImageDropShadow = true;
            this.btnCancel.ImageFocused = null;
            this.btnCancel.ImageInactive = null;
            this.btnCancel.ImageMouseOver = null;
            this.btnCancel.ImageNormal = null;
            this.btnCancel.ImagePressed = null;
            this.btnCancel.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnCancel.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnCancel.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnCancel.Location = new System.Drawing.Point(466, 17);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OffsetPressedContent = true;
            this.btnCancel.Size = new System.Drawing.Size(90, 24);
            this.btnCancel.StretchImage = false;
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextDropShadow = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelSeparator
            // 
            this.panelSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSeparator.BackColor = System.Drawing.Color.DimGray;
            this.panelSeparator.Location = new System.Drawing.Point(0, 206);
            this.panelSeparator.Name = "panelSeparator";
            this.panelSeparator.Size = new System.Drawing.Size(584, 4);
            this.panelSeparator.TabIndex = 4;
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMsg.Location = new System.Drawing.Point(23, 53);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(509, 13);
            this.lblMsg.TabIndex = 3;
            this.lblMsg.Text = "Use the Browse button to add the license file to this list. The file you choose w" +
                "ill be installed and registered.";
            // 
            // lblChoose
            // 
            this.lblChoose.AutoSize = true;
            this.lblChoose.Location = new System.Drawing.Point(23, 36);
            this.lblChoose.Name = "lblChoose";
            this.lblChoose.Size = new System.Drawing.Size(160, 13);
            this.lblChoose.TabIndex = 2;
            this.lblChoose.Text = "Choose the desired License File:";
            // 
            // lblSelect
            // 
            this.lblSelect.AutoSize = true;
            this.lblSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelect.Location = new System.Drawing.Point(23, 10);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(129, 15);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "Select License File";
            // 
            // panelBrowse
            // 
            this.panelBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBrowse.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelBrowse.Controls.Add(this.btnBrowse);
            this.panelBrowse.Controls.Add(this.lblFile);
            this.panelBrowse.Controls.Add(this.lblFileName);
            this.panelBrowse.Location = new System.Drawing.Point(0, 85);
            this.panelBrowse.Name = "panelBrowse";
            this.panelBrowse.Size = new System.Drawing.Size(584, 121);
            this.panelBrowse.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BorderColor = System.Drawing.Color.DarkBlue;
            this.btnBrowse.FocusRectangleEnabled = true;
            this.btnBrowse.Image = null;
            this.btnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBrowse.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btnBrowse.ImageBorderEnabled = true;
            this.btnBrowse.ImageDropShadow = true;
            this.btnBrowse.ImageFocused = null;
            this.btnBrowse.ImageInactive = null;
            this.btnBrowse.ImageMouseOver = null;
            this.btnBrowse.ImageNormal = null;
            this.btnBrowse.ImagePressed = null;
            this.btnBrowse.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btnBrowse.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btnBrowse.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btnBrowse.Location = new System.Drawing.Point(466, 29);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.OffsetPressedContent = true;
            this.btnBrowse.Size = new System.Drawing.Size(90, 24);
            this.btnBrowse.StretchImage = false;
            this.btnBrowse.TabIndex = 13;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextDropShadow = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFile.Location = new System.Drawing.Point(48, 38);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(31, 13);
            this.lblFile.TabIndex = 0;
            this.lblFile.Text = "File:";
            // 
            // lblFileName
            // 
            this.lblFileName.BackColor = System.Drawing.Color.White;
            this.lblFileName.Location = new System.Drawing.Point(89, 31);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(359, 20);
            this.lblFileName.TabIndex = 14;
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmRegisterLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 268);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmRegisterLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Tracer TU";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelBottomButtons.ResumeLayout(false);
            this.panelBrowse.ResumeLayout(false);
            this.panelBrowse.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
