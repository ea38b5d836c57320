/*
 * Paints a button from one image per interaction state, falling back to ordinary Button painting
 * when no image applies. The mouse overrides set two flags and call Invalidate, so OnPaint runs
 * again and stateImage picks an image for the new state. OnPaint then draws the parent background,
 * the image, the text and, when allowed, a focus rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SkinControls
{
    /// <summary>
    /// Button drawn from a set of images, one per state (normal, mouse over, pressed, focused,
    /// inactive). With no image for the state it paints as a plain button.
    /// </summary>
    public class BitmapButton : Button
    {
        private bool mouseOver, pressed;

        [Category("Appearance")] public Image ImageNormal { get; set; }
        [Category("Appearance")] public Image ImageMouseOver { get; set; }
        [Category("Appearance")] public Image ImagePressed { get; set; }
        [Category("Appearance")] public Image ImageFocused { get; set; }
        [Category("Appearance")] public Image ImageInactive { get; set; }
        [Category("Appearance")] public Color BorderColor { get; set; }
        [Category("Appearance")] public Color InnerBorderColor { get; set; }
        [Category("Appearance")] public Color InnerBorderColor_Focus { get; set; }
        [Category("Appearance")] public Color InnerBorderColor_MouseOver { get; set; }
        [Category("Appearance")] public Color ImageBorderColor { get; set; }
        [Category("Appearance")] public bool ImageBorderEnabled { get; set; }
        [Category("Appearance")] public bool ImageDropShadow { get; set; }
        [Category("Appearance")] public bool TextDropShadow { get; set; }
        [Category("Appearance")] public bool FocusRectangleEnabled { get; set; }
        [Category("Appearance")] public bool OffsetPressedContent { get; set; }
        [Category("Appearance")] public bool StretchImage { get; set; }

        private Image stateImage()
        {
            // Order is disabled, then pressed, then hover, then focus; a chosen state with a null
            // image drops straight to ImageNormal. For example, when pressed with ImagePressed
            // null, ImageNormal is drawn even if ImageMouseOver is set.
            Image img = !Enabled ? ImageInactive : pressed ? ImagePressed : mouseOver ? ImageMouseOver : Focused ? ImageFocused : null;
            return img ?? ImageNormal;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image img = stateImage();
            // When every image is null, the base Button paints itself.
            if (img == null)
            {
                base.OnPaint(e);
                return;
            }
            // The parent background is painted first so that transparent areas of the image show
            // the parent.
            if (Parent != null)
                InvokePaintBackground(Parent, e);
            Rectangle r = ClientRectangle;
            if (StretchImage)
                e.Graphics.DrawImage(img, r);
            else
                e.Graphics.DrawImage(img, (r.Width - img.Width) / 2, (r.Height - img.Height) / 2, img.Width, img.Height);
            // Only the text rectangle moves, because the image is already drawn.
            if (pressed && OffsetPressedContent)
                r.Offset(1, 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            if (FocusRectangleEnabled && Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -3, -3));
        }

        protected override void OnMouseEnter(EventArgs e) { mouseOver = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { mouseOver = false; Invalidate(); base.OnMouseLeave(e); }
        /// <summary>
        /// Only the left button sets pressed; any other button clears it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) { pressed = e.Button == MouseButtons.Left; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; Invalidate(); base.OnMouseUp(e); }
    }
}
