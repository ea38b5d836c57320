/*
 * Draws a control's look into a 32-bit ARGB bitmap: a background fill, a rounded shape made from
 * four corner arcs and a center rectangle, and the control's text centered inside it. A second
 * method decodes a Base64 string into a Bitmap. On failure each method prints the exception
 * message and returns what it has, null if the Bitmap was never created. The returned bitmap
 * belongs to the caller.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Functions.Utilities;
using System.IO;

namespace Functions.Utilities
{
    public static class Utilities_Image
    {

        public static Bitmap GetRoundedRectangle(Control ImageSetting)
        {
            // Corner arcs are drawn inside 10×10 boxes inset 5 pixels from the edges.
            Size size = new System.Drawing.Size(10, 10);

            int X = 5;
            int Y = 5;
            int Width = ImageSetting.Width;
            int Height = ImageSetting.Height;
            // Right and Bottom place the far corner boxes 5 pixels inside the edge. For a 100×40
            // control, Right = 100 − (5 + 10) = 85 and Bottom = 40 − 15 = 25.
            int Right = Convert.ToInt32(Width - (X + size.Width));
            int Bottom = Convert.ToInt32(Height - (Y + size.Height));
            float stepAngle = 90f;

            Bitmap bitmap = null;

            try
            {
                // A width or height of zero makes the Bitmap constructor throw, and the catch
                // leaves bitmap null.
                bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                SolidBrush mainBrush;

                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                Rectangle rectangle = new Rectangle(0, 0, Width, Height);
                SolidBrush brush1 = new SolidBrush(ImageSetting.BackColor);
                // The whole image gets the control's BackColor first, so the area outside the
                // rounded path is not transparent.
                graphics.FillRectangle(brush1, rectangle);
                brush1.Dispose();

                Rectangle leftCorner = new Rectangle(X, Y, size.Width, size.Height);
                Rectangle rightCorner = new Rectangle(Right, Y, size.Width, size.Height);
                Rectangle bottomLeftCorner = new Rectangle(X, Bottom, size.Width, size.Height);
                Rectangle bottomRightCorner = new Rectangle(Right, Bottom, size.Width, size.Height);

                // For a 100×40 control this sits at (5, 10), 5 + 85 = 90 wide and 25 − 5 = 20
                // high; it also serves as the text layout box.
                Rectangle center = new Rectangle(X, size.Width, X + Right, Bottom - Y);

                GraphicsPath path = new GraphicsPath();
                // Each arc sweeps 90°, starting at 180, 270, 90 and 360 degrees, giving the
                // top-left, top-right, bottom-left and bottom-right quarter circles.
                path.AddArc(leftCorner, 180, stepAngle);
                path.AddArc(rightCorner, 270, stepAngle);
                path.AddRectangle(center);
                path.AddArc(bottomLeftCorner, 90, stepAngle);
                path.AddArc(bottomRightCorner, 360, stepAngle);

                Color colour = ImageSetting.BackColor;
                mainBrush = new SolidBrush(colour);

                // Closes every open figure so FillPath fills the arcs as closed shapes.
                path.CloseAllFigures();

                graphics.FillPath(mainBrush, path);
                mainBrush.Dispose();

                if (ImageSetting.Text.Length > 0)
                {
                    SolidBrush textBrush = new SolidBrush(ImageSetting.ForeColor);
                    StringFormat sFormat = new StringFormat();
                    sFormat.Alignment = StringAlignment.Center;
                    sFormat.Trimming = StringTrimming.EllipsisCharacter;
                    sFormat.LineAlignment = StringAlignment.Center;
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                    // Text is centered both ways in the center rectangle and cut with an ellipsis
                    // if it doesn't fit.
                    graphics.DrawString(ImageSetting.Text, ImageSetting.Font, textBrush, center, sFormat);
                    textBrush.Dispose();
                    sFormat.Dispose();
                }
                graphics.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return bitmap;
        }

        /// <summary>
        ///  This function creates and displays an image from a Base/64 String
        /// </summary>
        /// <param name="data"> the  Base64String</param>
        /// <returns>Bitmap displayed</returns>
        public static Bitmap CreateDeserializedImageFromBase64String(string data)
        {
            Bitmap imgBitMap = null;
            try
            {
                // Bad Base64 throws FormatException and non-image bytes make Bitmap throw
                // ArgumentException; both are caught and null is returned. The stream stays open
                // because a Bitmap built from a stream reads from it while the image lives.
                MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(data));
                imgBitMap = new Bitmap(memoryStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return imgBitMap;
        }
    }
}
