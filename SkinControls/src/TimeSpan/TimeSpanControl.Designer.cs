using System.Drawing;
using System.Windows.Forms;

namespace SkinControls.TimeSpan
{
	public partial class TimeSpanControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.txtDays = new SkinControls.TimeSpan.NoContextMenuTextBox();
			this.txtSign = new SkinControls.TimeSpan.NoContextMenuTextBox();
			this.txtSecs = new SkinControls.TimeSpan.NoContextMenuTextBox();
			this.txtMins = new SkinControls.TimeSpan.NoContextMenuTextBox();
			this.txtHrs = new SkinControls.TimeSpan.NoContextMenuTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.numericUpDown);
			this.panel1.Controls.Add(this.txtDays);
			this.panel1.Controls.Add(this.txtSign);
			this.panel1.Controls.Add(this.txtSecs);
			this.panel1.Controls.Add(this.txtMins);
			this.panel1.Controls.Add(this.txtHrs);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(122, 24);
			this.panel1.TabIndex = 0;
			// 
			// numericUpDown
			// 
			this.numericUpDown.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.numericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.numericUpDown.Location = new System.Drawing.Point(102, 4);
			this.numericUpDown.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
			this.numericUpDown.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
			this.numericUpDown.Name = "numericUpDown";
			this.numericUpDown.Size = new System.Drawing.Size(16, 16);
			this.numericUpDown.TabIndex = 19;
			this.numericUpDown.TabStop = false;
			this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
			// 
			// txtDays
			// 
			this.txtDays.BackColor = System.Drawing.SystemColors.Window;
			this.txtDays.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtDays.Location = new System.Drawing.Point(12, 5);
			this.txtDays.MaxLength = 3;
			this.txtDays.Name = "txtDays";
			this.txtDays.Size = new System.Drawing.Size(19, 13);
			this.txtDays.TabIndex = 10;
			this.txtDays.Text = "00";
			this.txtDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtDays.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
			this.txtDays.Leave += new System.EventHandler(this.textBox_Leave);
			this.txtDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
			this.txtDays.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
			this.txtDays.TextChanged += new System.EventHandler(this.textbox_TextChanged);
			this.txtDays.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtSign
			// 
			this.txtSign.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSign.Location = new System.Drawing.Point(6, 5);
			this.txtSign.MaxLength = 1;
			this.txtSign.Name = "txtSign";
			this.txtSign.Size = new System.Drawing.Size(9, 13);
			this.txtSign.TabIndex = 9;
			this.txtSign.Text = "+";
			this.txtSign.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSign.Visible = false;
			// 
			// txtSecs
			// 
			this.txtSecs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSecs.BackColor = System.Drawing.SystemColors.Window;
			this.txtSecs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSecs.Location = new System.Drawing.Point(81, 5);
			this.txtSecs.MaxLength = 2;
			this.txtSecs.Name = "txtSecs";
			this.txtSecs.Size = new System.Drawing.Size(18, 13);
			this.txtSecs.TabIndex = 13;
			this.txtSecs.Text = "00";
			this.txtSecs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtSecs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
			this.txtSecs.Leave += new System.EventHandler(this.textBox_Leave);
			this.txtSecs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
			this.txtSecs.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
			this.txtSecs.TextChanged += new System.EventHandler(this.textbox_TextChanged);
			this.txtSecs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtMins
			// 
			this.txtMins.BackColor = System.Drawing.SystemColors.Window;
			this.txtMins.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMins.Location = new System.Drawing.Point(59, 5);
			this.txtMins.MaxLength = 2;
			this.txtMins.Name = "txtMins";
			this.txtMins.Size = new System.Drawing.Size(18, 13);
			this.txtMins.TabIndex = 12;
			this.txtMins.Text = "00";
			this.txtMins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtMins.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
			this.txtMins.Leave += new System.EventHandler(this.textBox_Leave);
			this.txtMins.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
			this.txtMins.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
			this.txtMins.TextChanged += new System.EventHandler(this.textbox_TextChanged);
			this.txtMins.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// txtHrs
			// 
			this.txtHrs.BackColor = System.Drawing.SystemColors.Window;
			this.txtHrs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtHrs.Location = new System.Drawing.Point(37, 5);
			this.txtHrs.MaxLength = 2;
			this.txtHrs.Name = "txtHrs";
			this.txtHrs.Size = new System.Drawing.Size(18, 13);
			this.txtHrs.TabIndex = 11;
			this.txtHrs.Text = "00";
			this.txtHrs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHrs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
			this.txtHrs.Leave += new System.EventHandler(this.textBox_Leave);
			this.txtHrs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
			this.txtHrs.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
			this.txtHrs.TextChanged += new System.EventHandler(this.textbox_TextChanged);
			this.txtHrs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(10, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = ":";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(52, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 13);
			this.label2.TabIndex = 16;
			this.label2.Text = ":";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(74, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(10, 13);
			this.label3.TabIndex = 17;
			this.label3.Text = ":";
			// 
			// TimeSpanControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panel1);
			this.Name = "TimeSpanControl";
			this.Size = new System.Drawing.Size(122, 24);
			this.Load += new System.EventHandler(this.TimeSpanControl_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeSpanControl_Paint);
			this.SizeChanged += new System.EventHandler(this.TimeSpanControl_SizeChanged);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Panel panel1;
		private SkinControls.TimeSpan.NoContextMenuTextBox txtDays;
		private SkinControls.TimeSpan.NoContextMenuTextBox txtSign;
		private SkinControls.TimeSpan.NoContextMenuTextBox txtSecs;
		private SkinControls.TimeSpan.NoContextMenuTextBox txtMins;
		private SkinControls.TimeSpan.NoContextMenuTextBox txtHrs;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDown;
	}
}
