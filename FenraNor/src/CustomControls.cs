/*
 * Supplies WinForms controls with fixed appearance settings: a grid preset with visible headers,
 * single full-row selection and alternating row colors, a double-buffered group box, a panel that
 * draws its background image through a nine-slice helper, and a panel that paints a one-pixel line
 * along one chosen edge. Each control holds its own settings, and the two panels read their
 * properties only while painting, so a changed property shows at the next repaint.
 */
namespace FenraNor
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Design;

    public class CustomDataGridViewStandalone : CustomDataGridView 
    {

        public CustomDataGridViewStandalone()
        {
            this.Margin = new Padding(0);
            // With automatic generation off, callers must add columns themselves before binding,
            // otherwise the bound data has no columns to appear in.
            this.AutoGenerateColumns = false;
            this.ColumnHeadersVisible = true;
            this.BorderStyle = BorderStyle.None;
            this.AllowUserToResizeRows = false;
            this.AllowUserToOrderColumns = false;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ScrollBars = ScrollBars.Both;
            AllowUserToResizeColumns = true;
            MultiSelect = false;
            // Tab moves focus to the next control instead of to the next cell.
            StandardTab = true;
            GridColor = Color.White;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;


            // Both styles set the selection colors equal to the normal colors, so a selected row
            // looks the same as an unselected row of the same shade.
            this.DefaultCellStyle = getDefaultCellStyle(); 
            this.AlternatingRowsDefaultCellStyle = getAlternatingRowsDefaultCellStyle();            

            
        }    

        private DataGridViewCellStyle getDefaultCellStyle()
        {
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            defaultStyle.BackColor = Color.FromArgb(238,239,237);
            defaultStyle.ForeColor = Color.Black;
            defaultStyle.SelectionBackColor = Color.FromArgb(238, 239, 237);
            defaultStyle.SelectionForeColor = Color.Black;
            // Padding order is left, top, right, bottom, giving 5 pixels of space on the left and
            // bottom of each cell.
            defaultStyle.Padding = new Padding(5, 0, 0, 5);
            return defaultStyle;   
        }

        private DataGridViewCellStyle getAlternatingRowsDefaultCellStyle()
        {
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            defaultStyle.BackColor = Color.White;
            defaultStyle.ForeColor = Color.Black;
            defaultStyle.SelectionBackColor = Color.White;
            defaultStyle.SelectionForeColor = Color.Black;
            defaultStyle.Padding = new Padding(5, 0, 0, 5);
            return defaultStyle;
        }
    }

    public class CustomGroupBox : GroupBox
    {
        public CustomGroupBox()
        {
            this.DoubleBuffered = true;
        }
    }

    public class CustomScale9Panel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Holds insets rather than a rectangle in the usual sense: X and Y are the left and top
        /// margins, Width and Height the right and bottom margins, all in background-image pixels.
        /// </summary>
        private System.Drawing.Rectangle _Scale9Rectangle;
        public CustomScale9Panel()
        {
            // ResizeRedraw repaints the whole control on every resize, which the stretched image
            // needs because its layout depends on the client size.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            this.DoubleBuffered = true;
        }

        [Description("x,y coordinates are for top,left and width,height are for righ,bottom of the scale 9 relative to the background image size.")]
        public System.Drawing.Rectangle Scale9Rectangle
        {
            get { return _Scale9Rectangle; }
            set { _Scale9Rectangle = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.BackgroundImage == null)
                base.OnPaintBackground(e);
            else
            {
                // Painting the parent's background first lets a transparent BackColor and
                // transparent image pixels show what lies behind the panel.
                this.InvokePaintBackground(this.Parent, e);
                base.OnPaintBackground(e);
                // The centre keeps the insets as its position and takes what remains as its size;
                // for a 100x60 image and Scale9Rectangle (10,8,12,6) it is (10,8,78,46). When the
                // insets together reach the image size, width or height comes out zero or
                // negative.
                Rectangle centerRectangle = new Rectangle(_Scale9Rectangle.X, 
                    _Scale9Rectangle.Y,
                    this.BackgroundImage.Width - _Scale9Rectangle.X - _Scale9Rectangle.Width,
                    this.BackgroundImage.Height - _Scale9Rectangle.Y - _Scale9Rectangle.Height);
                // Passes the image's stretchable centre rectangle and this control's ClientRectangle.
                // ClientRectangle is in this panel's own coordinates, so the target area starts at
                // the panel's origin wherever the panel is placed.
                Utils.drawScale9Image(e.Graphics, this.BackgroundImage, centerRectangle, this.ClientRectangle);
            }

        }
    }

    public class CustomSingleBorderPanel : System.Windows.Forms.Panel
    {
        private Color _CustomBorderColor;
        /// <summary>
        /// Defaults to None, which draws nothing; only Top, Bottom, Left and Right produce a path.
        /// </summary>
        private Sides _BorderSide = Sides.None;
        public CustomSingleBorderPanel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.DoubleBuffered = true;
        }

        [Description("Side to be painted")]
        public Sides BorderSide
        {
            get { return _BorderSide; }
            set { _BorderSide = value; }
        }

        [Description("color that the border is painted")]
        public Color CustomBorderColor
        {
            get { return _CustomBorderColor; }
            set { _CustomBorderColor = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Base painting runs first so the line is drawn over the background rather than under
            // it.
            base.OnPaintBackground(e);
            // The field starts as Color.Empty, so no border appears until a color is assigned.
            if (_CustomBorderColor != Color.Empty)
            {
                GraphicsPath gp = null;
                if (_BorderSide == Sides.Top)
                {
                    gp = new GraphicsPath(new PointF[] { new PointF(this.ClientRectangle.Left, (float)this.ClientRectangle.Top), new PointF(this.ClientRectangle.Right, (float)this.ClientRectangle.Top) }, new byte[] { (byte)PathPointType.Start, (byte)PathPointType.Line });
                } 
                else if (_BorderSide == Sides.Bottom)
                {
                    // Bottom and Right are one past the last pixel, so those lines are moved in by
                    // one to stay inside the client area; Top and Left already name the first
                    // pixel.
                    gp = new GraphicsPath(new PointF[] { new PointF(this.ClientRectangle.Left, (float)this.ClientRectangle.Bottom - 1), new PointF(this.ClientRectangle.Right, (float)this.ClientRectangle.Bottom - 1) }, new byte[] { (byte)PathPointType.Start, (byte)PathPointType.Line });
                }
                else if (_BorderSide == Sides.Right)
                {
                    gp = new GraphicsPath(new PointF[] { new PointF(this.ClientRectangle.Right - 1, (float)this.ClientRectangle.Top), new PointF(this.ClientRectangle.Right - 1, (float)this.ClientRectangle.Bottom) }, new byte[] { (byte)PathPointType.Start, (byte)PathPointType.Line });
                }
                else if (_BorderSide == Sides.Left)
                {
                    gp = new GraphicsPath(new PointF[] { new PointF(this.ClientRectangle.Left, (float)this.ClientRectangle.Top), new PointF(this.ClientRectangle.Left, (float)this.ClientRectangle.Bottom) }, new byte[] { (byte)PathPointType.Start, (byte)PathPointType.Line });
                }
                if (gp != null)
                    e.Graphics.DrawPath(new Pen(_CustomBorderColor, 1f), gp);
            }
        }
    }
}
