/*
 * Provides a small colour swatch whose BackColor is the selected colour. It paints a silver outer
 * frame and a white inner border around a fill of BackColor, and a click opens a ColorDialog that
 * can replace that colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenraNor
{
    public class ColorBox : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public ColorBox()
        {
            InitializeComponent();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            InvokePaintBackground(Parent, e);

            // Three nested fills. On the default 21×21 size they are silver at (0,0) 21×21, white
            // at (1,1) 19×19, and BackColor at (2,2) 17×17.
            Rectangle r = this.ClientRectangle;
            SolidBrush b = new SolidBrush(System.Drawing.Color.Silver);
            e.Graphics.FillRectangle(b, r);



            r = this.ClientRectangle;
            r.Width -= 2;
            r.Height -= 2;
            r.X++;
            r.Y++;
            b = new SolidBrush(System.Drawing.Color.White);
            e.Graphics.FillRectangle(b, r);

            r.Width -= 2;
            r.Height -= 2;
            r.X++;
            r.Y++;
            // With the default Transparent BackColor this fill adds nothing, so the white layer
            // shows through.
            b = new SolidBrush(this.BackColor);
            e.Graphics.FillRectangle(b, r);
            b.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            ColorDialog diag = new ColorDialog();
            // The dialog opens preset to the current colour. Only OK replaces it; cancelling
            // leaves BackColor unchanged.
            diag.Color = this.BackColor;
            if (diag.ShowDialog().Equals(DialogResult.OK))
            {
                this.BackColor = diag.Color;
            }

        }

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
            this.SuspendLayout();
            // 
            // ColorBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ColorBox";
            this.Size = new System.Drawing.Size(21, 21);
            this.ResumeLayout(false);

        }



        #endregion
    }
}
