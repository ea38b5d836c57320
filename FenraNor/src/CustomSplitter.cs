/*
 * A splitter that draws a centred thumb image and shows a narrow grey panel as a drag indicator.
 * On mouse down the indicator is sized to the splitter and its offset within the form is computed.
 * It is then added to the form. Mouse moves place it at the cursor's X in form coordinates, and
 * mouse up removes it again. The offset field is shared state between these handlers and is
 * rebuilt on each press.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace FenraNor
{
    public class CustomSplitter : Splitter
    {
        /// <summary>
        /// The drag indicator, 2 pixels wide; it has a parent only between mouse down and mouse up,
        /// so one instance is reused for every drag.
        /// </summary>
        private Panel pnl = new Panel();
        [
            Browsable(true),
            Category("Appearance"),
            Description("Sets the background image on the control.")
        ]
        public override Image BackgroundImage
        {
            // The image is kept in a private field rather than passed to the base property;
            // Invalidate then queues a repaint.
            set
            {
                _BackgroundImage = value;
                this.Invalidate();
            }
            get
            {
                return _BackgroundImage;
            }
        }
        private Image _BackgroundImage;


        [
            Browsable(true),
            Category("Appearance"),
            DefaultValue(ImageLayout.Tile),
            Description("Sets the background image layout on the control.")
        ]
        public override ImageLayout BackgroundImageLayout
        {
            set
            {
                _BackgroundImageLayout = value;
                this.Invalidate();
            }
            get
            {
                return _BackgroundImageLayout;
            }
        }
        private ImageLayout _BackgroundImageLayout;


        [
            Browsable(true),
            Category("Appearance"),
            Description("Sets the thumb image on the control.")
        ]
        public Image ThumbImage
        {
            set
            {
                _ThumbImage = value;
                this.Invalidate();
            }
            get
            {
                return _ThumbImage;
            }
        }
        private Image _ThumbImage;


        public CustomSplitter()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            pnl.BackColor = Color.FromArgb(215, 215, 215);
            // The height here comes from the splitter's size at construction; OnMouseDown sets it
            // again to the current height.
            pnl.Size = new System.Drawing.Size(2, this.Size.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_ThumbImage != null)
            {
                System.Drawing.Graphics gp = e.Graphics;
                // The thumb is centred on the splitter's height in client coordinates; for
                // Height 100 and a 20 pixel image, it is drawn at y = 50
                // - 10 = 40.
                System.Drawing.Point loc = new Point(0, this.Height / 2 - _ThumbImage.Height / 2);
                // The image is drawn at its natural size, flush with the left edge (x = 0).
                gp.DrawImage(_ThumbImage, loc);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // calculateOffsetInForm adds into pnlOffset, so it must be cleared first or offsets
            // from earlier drags would pile up.
            pnlOffset = System.Drawing.Point.Empty;
            pnl.Height = this.Height;
            Form frm = this.FindForm();
            if (frm != null)
            {
                calculateOffsetInForm(frm);
                frm.Controls.Add(pnl);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            System.Drawing.Point loc = pnlOffset;
            // For example, a splitter at (200,10) inside a panel at (5,40) gives an offset of
            // (5,40); with the mouse at X 1, the indicator lands at (206,50).
            loc.Offset(this.Location);
            loc.Offset(e.Location.X,0);
            // BringToFront keeps the indicator above the form's other controls while it moves.
            pnl.BringToFront();
            pnl.Location = loc;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Form frm = this.FindForm();
            if (frm != null)
                frm.Controls.Remove(pnl);
            base.OnMouseUp(e);
        }
        /// <summary>
        /// This holds the sum of the Locations of every ancestor between the splitter and the form,
        /// which turns the splitter's own Location into form client coordinates.
        /// </summary>
        private System.Drawing.Point pnlOffset;
        private void calculateOffsetInForm(Form frm)
        {
            int safe = 0;
            Control parent = this.Parent;

            // The counter stops the walk after 99 ancestors, even if the form is never reached.
            while (parent != null && parent != frm && safe < 99)
            {
                pnlOffset.Offset(parent.Location);
                parent = parent.Parent;
                safe +=1;
            }
        }

    }
}
