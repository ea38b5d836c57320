/*
 * Provides a lighter collapsible panel whose 21-pixel header is drawn entirely in code as a
 * gradient bar with an arrow and a caption. A 22-pixel top padding keeps child controls below that
 * header. Clicking the header strip or setting PanelState runs changeState, which either shows the
 * children and turns AutoSize on, or hides them and pins the height to MinimumSize.Height; a
 * repaint follows. No state-change event is raised. With an empty Title only the parent's
 * background is painted.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace FenraNor
{
    public class CollapsablePanelSimple : Panel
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
        /// <summary>
        /// Starts Expanded, so children are visible until the first collapse.
        /// </summary>
        private CollapsablePanelState m_PanelState = CollapsablePanelState.Expanded;

        [Category("Behavior"),
           DefaultValue(typeof(CollapsablePanelState), "Expanded"),
           Description("If the panel is collapsed or expanded.")]
        public CollapsablePanelState PanelState
        {
            get { return m_PanelState; }
            set
            {
                if (m_PanelState != value)
                {
                    m_PanelState = value;
                    // Unlike CollapsablePanel, no event follows the state change.
                    changeState();
                    Invalidate();
                }
            }
        }

        [Browsable(false), Description(
           "this has been hidden from the designer deliberately")]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        [Browsable(false), Description(
           "this has been hidden from the designer deliberately")]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        public CollapsablePanelSimple()
        {
            DoubleBuffered = true;
            // ResizeRedraw repaints the whole control on resize, so the header gradient and border
            // always span the current width.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            // The 22-pixel top padding places children just below the 21-pixel header rectangle.
            Padding = new Padding(1, 22, 1, 5);
            // A minimum height of 22 keeps the header visible. changeState reuses this height as
            // the collapsed height.
            MinimumSize = new Size(Width, 22);
        }

        private void changeState()
        {
            if (m_PanelState == CollapsablePanelState.Expanded)
            {
                foreach (Control c in Controls)
                {
                    c.Visible = true;
                }

                AutoSize = true;  
            }
            else
            {
                // AutoSize is switched off first so the fixed height set below is not recomputed
                // from the contents.
                AutoSize = false;
                foreach (Control c in Controls)
                {
                    c.Visible = false;
                }
                // Keeps the current width while carrying over the 22-pixel minimum height. Height
                // is then pinned to 22, leaving only the header visible.
                MinimumSize = new Size(Width, MinimumSize.Height);
                Height = MinimumSize.Height;
                
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints the parent's background so the control blends with whatever lies behind it.
            InvokePaintBackground(Parent, e);

            base.OnPaintBackground(e);

            // With no title, neither the header bar, the arrow nor the caption is drawn, although
            // clicks in the header strip still toggle the state.
            if (_title == "")
                return;

            // Text looks antialiased, just like in VS
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The collapsed header is near-white and the expanded one is an amber tone. Both fade
            // towards a darkened variant at the bottom.
            Color topColor = m_PanelState == CollapsablePanelState.Collapsed ? Color.FromArgb(253, 253, 253) : Color.FromArgb(237, 194, 89);
            Color bottomColor = Utils.DarkenColor(topColor, 4);
            Rectangle headerRect = new Rectangle(0, 0, Bounds.Width - 1, 21);
            Blend blend = new Blend();
            LinearGradientBrush lgb = new LinearGradientBrush(headerRect, topColor, bottomColor, LinearGradientMode.Vertical);

            if (m_PanelState == CollapsablePanelState.Collapsed)
            {
                // Holds the top colour to 45% of the height, switches to the bottom colour by 55%,
                // then holds it. This gives a near-split two-tone bar.
                blend.Positions = new float[] { 0.0f, 0.45f, 0.55f, 1.0f };
                blend.Factors = new float[] { 0.0f, 0.0f, 1.0f, 1.0f };
                lgb.Blend = blend;
            }
            else
            {
                // Draw in VS-style gradient panel caption
                blend.Positions = new float[] { 0.0f, 1.0f };
                // A plain linear fade from top colour to bottom colour over the full header
                // height.
                blend.Factors = new float[] { 0.0f, 1.0f };
                lgb.Blend = blend;
            }

            e.Graphics.FillRectangle(lgb, headerRect);

            // Draw the collpase/expand arrow

            Color arrowColor;
            GraphicsPath triangle;

            if (m_PanelState == CollapsablePanelState.Collapsed)
            {
                arrowColor = Color.FromArgb(102, 102, 102);

                // Collapsed state: a right-pointing arrow with a one-pixel flat tip. Path type 0
                // starts the figure and each 1 adds a line segment.
                triangle = new GraphicsPath(new PointF[] { 
										   new PointF(9, 6),
										   new PointF(14, 10),
                                           new PointF(14, 11),
                                           new PointF(9, 15)
									   }, new byte[] { 0, 1, 1, 1 });

            }
            else
            {
                arrowColor = Color.White;
                // Expanded state: a downward-pointing triangle from (8,8) through (12,13) to
                // (17,8).
                triangle = new GraphicsPath(new Point[] { 
											   new Point(8, 8),
											   new Point(12, 13),
                                               new Point(17, 8)
										   }, new byte[] { 0, 1, 1 });
            }

            e.Graphics.FillPath(new SolidBrush(arrowColor), triangle);

            if (m_PanelState == CollapsablePanelState.Collapsed)
                // Element also has a generic outline border, but only when it's collapsed
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(215, 215, 215)), headerRect);

            // Draw caption text
            // roughly center the text in the caption
            float start_y = (21 - e.Graphics.MeasureString(_title, this.Font).Height) / 2;
            float start_x = 21;

            // Collapsed captions are grey and regular. Expanded captions are white and bold, for
            // contrast against the amber bar.
            Color captionTextColor = PanelState == CollapsablePanelState.Collapsed ?
                                   Color.FromArgb(119, 119, 119) : Color.White;
            Font captionFont = PanelState == CollapsablePanelState.Collapsed ?
                        new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular) : new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold);

            e.Graphics.DrawString(_title, captionFont, new SolidBrush(captionTextColor), start_x, start_y);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The clickable strip starts at (3,2) and is 17 pixels tall. At Width 200 it covers x
            // 3–202 and y 2–18.
            Rectangle upperPart = new Rectangle(3, 2, this.Width - 3, 17);
            if (upperPart.Contains(e.Location))
            {
                if (m_PanelState == CollapsablePanelState.Expanded)
                {
                    // Sets the field directly and then runs the same changeState and Invalidate
                    // steps as the setter.
                    m_PanelState = CollapsablePanelState.Collapsed;
                }
                else
                {
                    m_PanelState = CollapsablePanelState.Expanded;
                }
                changeState();
                Invalidate();
            }
        }
    }
}
