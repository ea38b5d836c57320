using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FenraNor
{
    /// <summary>
    /// Fixed, non-collapsing panel that draws the opaque skin and a title only.
    /// </summary>
    public class CustomSimplePanel : Panel
    {
        private string _title = "";
        // build in properties from here
        [Category("Appearance"), Description("Panel's title text.")]
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }

        public CustomSimplePanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            // A top padding of 54 keeps children below the 52 px title band.
            Padding = new Padding(15, 54, 15, 20);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            InvokePaintBackground(Parent, e);

            base.OnPaintBackground(e);

            Image backImg = FenraNor.Properties.Resources.panel_bg_opaque;

            // Create a rectangle defining what part of the background image
            // the Panel uses as its Background.
            Rectangle src = new Rectangle(12, 45, 717, 152);
            // Create a rectangle defining the area within which
            // the background should be stretched.
            Rectangle dst = ClientRectangle;
            dst.Inflate(-1, -1);
            // Scale the "fourth" segment of the image to completely fill the 
            // Panel.
            Utils.drawScale9Image(e.Graphics, backImg, src, dst); //RENDER THE BACKGROUND 

            //Only show the panel title
            float start_y = (52 - e.Graphics.MeasureString(_title, this.Font).Height) / 2;
            // The title starts at x = 20 rather than CollapsablePanel's 42, because no state icon
            // is drawn here.
            float start_x = 20;

            e.Graphics.DrawString(_title, this.Font, new SolidBrush(ForeColor), start_x, start_y);
        }
    }
}
