using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace FenraNor
{
    /// <summary>
    /// Drawing helpers shared by the skinned controls.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Draws img into dst as a scale-9 image: center is the stretchable centre of the image,
        /// the four corners keep their size, the edges stretch along one axis.
        /// </summary>
        public static void drawScale9Image(Graphics g, Image img, Rectangle center, Rectangle dst)
        {
            int[] sx = { 0, center.Left, center.Right, img.Width };
            int[] sy = { 0, center.Top, center.Bottom, img.Height };
            int[] dx = { dst.Left, dst.Left + center.Left, dst.Right - (img.Width - center.Right), dst.Right };
            int[] dy = { dst.Top, dst.Top + center.Top, dst.Bottom - (img.Height - center.Bottom), dst.Bottom };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Rectangle s = Rectangle.FromLTRB(sx[i], sy[j], sx[i + 1], sy[j + 1]);
                    Rectangle d = Rectangle.FromLTRB(dx[i], dy[j], dx[i + 1], dy[j + 1]);
                    if (s.Width > 0 && s.Height > 0 && d.Width > 0 && d.Height > 0)
                        g.DrawImage(img, d, s, GraphicsUnit.Pixel);
                }
        }

        /// <summary>
        /// Closed outline of r with the given corners rounded by radius.
        /// </summary>
        public static GraphicsPath RoundRectangle(Rectangle r, int radius, Corners corners)
        {
            return RoundRectangleOpen(r, radius, corners, Sides.None);
        }

        /// <summary>
        /// Outline of r with the given corners rounded; the open sides are left out.
        /// </summary>
        public static GraphicsPath RoundRectangleOpen(Rectangle r, int radius, Corners corners, Sides open)
        {
            GraphicsPath path = new GraphicsPath();
            int d = radius * 2;
            r = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
            // Corners in drawing order, each followed by the side after it.
            Corners[] cs = { Corners.TopLeft, Corners.TopRight, Corners.BottomRight, Corners.BottomLeft };
            Sides[] sides = { Sides.Top, Sides.Right, Sides.Bottom, Sides.Left };
            Point[] pts = { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
            Point[] arcs = { new Point(r.Left, r.Top), new Point(r.Right - d, r.Top), new Point(r.Right - d, r.Bottom - d), new Point(r.Left, r.Bottom - d) };
            for (int i = 0; i < 4; i++)
            {
                if (d > 0 && (corners & cs[i]) != 0)
                    path.AddArc(arcs[i].X, arcs[i].Y, d, d, 180 + 90 * i, 90);
                else
                    path.AddLine(pts[i], pts[i]);
                if ((open & sides[i]) != 0)
                    path.StartFigure();
            }
            if (open == Sides.None)
                path.CloseFigure();
            else if ((open & Sides.Left) == 0)
                path.AddLine(path.GetLastPoint(), new PointF(r.Left, r.Top + (d > 0 && (corners & Corners.TopLeft) != 0 ? radius : 0)));
            return path;
        }

        /// <summary>
        /// Darkens a colour by the given percentage.
        /// </summary>
        public static Color DarkenColor(Color color, int percent)
        {
            return Color.FromArgb(color.A, color.R * (100 - percent) / 100, color.G * (100 - percent) / 100, color.B * (100 - percent) / 100);
        }
    }

    /// <summary>
    /// Design-time editor of the Corners and Sides properties.
    /// </summary>
    public class RoundCornersEditor : UITypeEditor
    {
    }
}
