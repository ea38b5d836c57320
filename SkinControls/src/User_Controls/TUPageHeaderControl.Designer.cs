namespace SkinControls.User_Controls
{
    partial class TUPageHeaderControl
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
            this.txtConnectedCtrl_Name = new System.Windows.Forms.TextBox();
            this.lblConnectedTo = new System.Windows.Forms.Label();
            this.lblConnectedToValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtConnectedCtrl_Name
            // 
            this.txtConnectedCtrl_Name.BackColor = System.Drawing.Color.White;
            this.txtConnectedCtrl_Name.Location = new System.Drawing.Point(141, 22);
            this.txtConnectedCtrl_Name.Name = "txtConnectedCtrl_Name";
            this.txtConnectedCtrl_Name.Size = new System.Drawing.Size(260, 20);
            this.txtConnectedCtrl_Name.TabIndex = 1;
            this.txtConnectedCtrl_Name.TextChanged += new System.EventHandler(this.txtConnectedCtrl_Name_TextChanged);
            // 
            // lblConnectedTo
            // 
            this.lblConnectedTo.AutoSize = true;
            this.lblConnectedTo.BackColor = System.Drawing.Color.White;
            this.lblConnectedTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectedTo.ForeColor = System.Drawing.Color.Black;
            this.lblConnectedTo.Location = new System.Drawing.Point(13, 22);
            this.lblConnectedTo.Name = "lblConnectedTo";
            this.lblConnectedTo.Size = new System.Drawing.Size(122, 20);
            this.lblConnectedTo.TabIndex = 147;
            this.lblConnectedTo.Text = "Connected to:";
            this.lblConnectedTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConnectedToValue
            // 
            this.lblConnectedToValue.AutoEllipsis = true;
            this.lblConnectedToValue.BackColor = System.Drawing.Color.White;
            this.lblConnectedToValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectedToValue.ForeColor = System.Drawing.Color.Black;
            this.lblConnectedToValue.Location = new System.Drawing.Point(141, 22);
            this.lblConnectedToValue.Name = "lblConnectedToValue";
            this.lblConnectedToValue.Size = new System.Drawing.Size(263, 20);
            this.lblConnectedToValue.TabIndex = 0;
            this.lblConnectedToValue.Text = "--";
            this.lblConnectedToValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblConnectedToValue.DoubleClick += new System.EventHandler(this.EditTextbox_Click);
            this.lblConnectedToValue.MouseHover += new System.EventHandler(this.ConnectedToValue_MouseHover);
            // 
            // TUPageHeaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblConnectedToValue);
            this.Controls.Add(this.txtConnectedCtrl_Name);
            this.Controls.Add(this.lblConnectedTo);
            this.Name = "TUPageHeaderControl";
            this.Size = new System.Drawing.Size(539, 52);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtConnectedCtrl_Name;
        private System.Windows.Forms.Label lblConnectedTo;
        private System.Windows.Forms.Label lblConnectedToValue;
    }
}
