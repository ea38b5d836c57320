/*
 * A panel that paints its own background as a vertical gradient inside a path with chosen rounded
 * corners, plus an optional one-pixel border. Each appearance property stores its value in a
 * private field and calls Invalidate when the value changes. OnPaint then reads all of them on
 * every repaint. It builds two paths with Utils: a full one for the fill and one that also takes
 * OpenBorder, used for the border. A transparent BackColor skips all of that custom drawing.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
namespace FenraNor
{
    /// <summary>
    /// This class is a custom panel that can be rounded Or flat at any/all corners. 
    /// </summary>
    public class CustomPanel : Panel, IRoundedControl
    {

        /// <summary>
        /// Radius handed to both Utils path builders; zero, combined with a hidden border, also
        /// makes OnPaint grow the working rectangle by one pixel.
        /// </summary>
        private int m_CornerRadius;
        private Corners m_RoundCorners;
        private Color m_CustomBorderColor;
        private bool m_CustomBorderVisible;
        /// <summary>
        /// Used only when building the border path, so it changes the outline but never the filled
        /// area.
        /// </summary>
        private Sides m_OpenBorder;
        /// <summary>
        /// Bottom colour of the background gradient; while it is Color.Empty, OnPaint uses
        /// BackColor for both ends, giving a solid fill.
        /// </summary>
        private Color m_BackColorShadeColor;

        public CustomPanel()
        {
            // Without this style, assigning Color.Transparent to BackColor throws, so it must be
            // set before any such assignment.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.DoubleBuffered = true;
            // The check runs once, in the constructor, so later BackColor changes do not switch
            // UserPaint on or off.
            if (this.BackColor != Color.Transparent)
            {
                //ControlStyles.UserPaint make it possible to control all draw process.
                // it has effect OnPaint() be calling. After that the OnPaintBackground() isn't call when paint()
                //This style is need when paint background with transparent.
                this.SetStyle(ControlStyles.UserPaint, true);
            }
        }
        [Category("Appearance"), DefaultValue(8), Description("Defines the radius of the controls RoundedCorners.")]
        public int CornerRadius
        {
            get
            {
                return m_CornerRadius;
            }
            set
            {
                // Returning early on an equal value avoids an Invalidate, and so a repaint, when
                // the radius is unchanged.
                if (m_CornerRadius == value)
                    return;
                m_CornerRadius = value;
                this.Invalidate();
            }
        }
        [Category("Appearance"), DefaultValue(typeof(Corners), "None"), Description("Gets/sets the corners of the control to round."), Editor(typeof(RoundCornersEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners RoundCorners
        {
            get
            {
                return m_RoundCorners;
            }
            set
            {
                if (m_RoundCorners == value)
                    return;
                m_RoundCorners = value;
                this.Invalidate();
            }

        }
        [Category("Appearance"), DefaultValue(null), Description("Defines the border color.")]
        public Color CustomBorderColor
        {
            get
            {
                return m_CustomBorderColor;
            }

            set
            {
                if (m_CustomBorderColor == value)
                    return;
                m_CustomBorderColor = value;
                this.Invalidate();
            }
        }
        [Category("Appearance"), DefaultValue(false), Description("If the custom border should show.")]
        public bool CustomBorderVisible
        {
            get
            {
                return m_CustomBorderVisible;
            }

            set
            {
                m_CustomBorderVisible = value;
            }
        }
        [Category("Appearance"), DefaultValue(typeof(Sides), "None"), Description("Gets/sets the open side of the control to round."), Editor(typeof(RoundCornersEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Sides OpenBorder
        {

            get
            {
                return m_OpenBorder;
            }
            set
            {
                if (m_OpenBorder == value)
                    return;
                m_OpenBorder = value;
                this.Invalidate();
            }

        }

        [Category("Appearance"), DefaultValue(null), Description("Shade for the shaded back color")]
        public Color BackColorShadeColor
        {

            get
            {
                return m_BackColorShadeColor;
            }
            set
            {
                if (value != m_BackColorShadeColor)
                {
                    m_BackColorShadeColor = value;
                    this.Invalidate();
                }
            }

        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // In this branch only the base background is painted: no gradient, no border, and
            // base.OnPaint is not called.
            if (this.BackColor == Color.Transparent)
            {
                base.OnPaintBackground(pevent);
            }
            else
            {
                // The parent's background is drawn first, so pixels outside the rounded path show
                // the parent rather than stale content.
                this.InvokePaintBackground(this.Parent, pevent);

                pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                
                Color topColor = this.BackColor;
                // For example, a White BackColor with an Empty shade gives White to White, which
                // is a flat fill.
                Color bottomColor = this.BackColorShadeColor != Color.Empty ? BackColorShadeColor : this.BackColor;
                Color borderColor = bottomColor;
                borderColor = CustomBorderColor;
                //create a working rectangle from the border size
                Rectangle tr = this.ClientRectangle;
                //a little tweaking to the rectangle if it's not square
                if ((CornerRadius == 0 && !CustomBorderVisible))
                    tr.Inflate(1, 1);
                // With CornerRadius 0 and no border, a 100x50 client rectangle has become
                // (-1,-1,102,52) by this point, so the fill path reaches one pixel past every
                // client edge.
                GraphicsPath rectPath = Utils.RoundRectangle(tr, CornerRadius, RoundCorners);
                // The fill uses rectPath while the border uses this path, which also depends on
                // OpenBorder.
                GraphicsPath rectPathOpen = Utils.RoundRectangleOpen(tr, CornerRadius, RoundCorners, OpenBorder);
                //paint the rectangle interior
                LinearGradientBrush backgroundBrush = new LinearGradientBrush(tr, topColor, bottomColor, LinearGradientMode.Vertical);

                // Factors 0 and 1 at positions 0 and 1 form a straight linear fade: halfway down
                // the rectangle the colour is halfway between topColor and bottomColor.
                Blend blend = new Blend();
                blend.Positions = new float[] { 0.0f, 1.0f };
                blend.Factors = new float[] { 0.0f, 1.0f };
                backgroundBrush.Blend = blend;

                pevent.Graphics.FillPath(backgroundBrush, rectPath);
                // GDI+ brushes and pens hold unmanaged handles, so each one is released as soon as
                // its drawing call returns.
                backgroundBrush.Dispose();
                //draw the outline if requested
                if (m_CustomBorderVisible)
                {
                    // The default Pen is one pixel wide, and its colour comes from
                    // CustomBorderColor, not from the shade colour.
                    Pen borderPen = new Pen(borderColor);
                    pevent.Graphics.DrawPath(borderPen, rectPathOpen);
                    borderPen.Dispose();
                    bool ended = false;
                    while (!ended && tr.Width >= 1 && tr.Height >= 1)
                    {
                        ended = rectPath.IsVisible(tr.Left, tr.Top) && rectPath.IsVisible(tr.Right, tr.Top) && rectPath.IsVisible(tr.Left, tr.Bottom) && rectPath.IsVisible(tr.Right, tr.Bottom);
                        tr.Inflate(-1, -1);
                    }
                }
                // Calling the base class OnPaint
                base.OnPaint(pevent);
            }
        }

        protected override System.Drawing.Point ScrollToControl(System.Windows.Forms.Control activeControl)
		{
            // Returning the current AutoScrollPosition keeps the scroll offset where it is when a
            // child control receives focus, instead of scrolling that child into view.
            return AutoScrollPosition;
        }

    }
}
