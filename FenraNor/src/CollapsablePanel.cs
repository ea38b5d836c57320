/*
 * Provides a WinForms panel with a painted header that switches between expanded and collapsed.
 * When collapsed it hides its child controls and shrinks to a fixed 65-pixel height. A header
 * click, the Space key and the PanelState setter all lead to changeState, then a repaint, then the
 * PanelStateChanged event. OnPaintBackground paints the parent's background and stretches part of
 * a panel image over the control. It then draws an open or closed icon and the title, either as
 * plain text or after a row of digit images, one per character of PanelNumber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FenraNor
{
    public class CollapsablePanel : Panel
    {
        /// <summary>
        /// Raised after every state change made by a header click, the Space key or the PanelState
        /// setter. It is not raised for the initial Expanded state.
        /// </summary>
        public event PanelStateChangedHandler PanelStateChanged;
        public delegate void PanelStateChangedHandler(object sender, EventArgs e);
        private Image pnl_icn_open = FenraNor.Properties.Resources.collapse_pnl_icn;
        private Image pnl_icn_closed = FenraNor.Properties.Resources.collapse_pnl_icn_closed;
        /// <summary>
        /// The null check means nothing is called when there are no subscribers. Derived classes
        /// can override this to react before or instead of the handlers.
        /// </summary>
        protected virtual void OnPanelStateChanged(object sender, EventArgs e)
        {
            if (PanelStateChanged != null)
            {
                PanelStateChanged(sender, e);
            }
        }

        /// <summary>
        /// Source image for the stretched background. Only the src rectangle chosen in
        /// OnPaintBackground is used.
        /// </summary>
        private Image _pnl_Img = FenraNor.Properties.Resources.panel_bg;

        /// <summary>
        /// Hidden from the property grid because the visible background comes from _pnl_Img in
        /// OnPaintBackground.
        /// </summary>
        [Browsable(false), Description(
           "deliberately hidden from the designer")]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        [Browsable(false), Description(
           "deliberately hidden from the designer")]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        [Browsable(false), Description(
           "deliberately hidden from the designer")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        private string _title = "";
        private Rectangle _headerArea = new Rectangle();

        // build in properties from here
        [Category("Appearance"), Description("Panel's title text.")]
        public string Title
        {
            get { return _title; }
            set
            {
                // Assigning an equal title skips the repaint.
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }
        private CollapsablePanelState m_PanelState = CollapsablePanelState.Expanded;
        [Category("Behavior"),
           DefaultValue(typeof(CollapsablePanelState), "Expanded"),
           Description("If the panel is collapsed or expanded.")]
        public CollapsablePanelState PanelState
        {
            get { return m_PanelState; }
            set
            {
                // The equality guard keeps a repeated assignment from re-running changeState or
                // raising PanelStateChanged twice.
                if (m_PanelState != value)
                {
                    m_PanelState = value;
                    changeState();
                    Invalidate();
                    this.OnPanelStateChanged(this, EventArgs.Empty);
                }

            }
        }

        private bool _IsNumbered = false;
        private string _PanelNumber = "0";

        /// <summary>
        /// Maps each character '0' to '9' to its digit image. It is filled once by the constructor,
        /// and a second fill would throw on the duplicate keys.
        /// </summary>
        private Dictionary<Char, Image> panelNumDict = new Dictionary<char, Image>();

        [Category("Appearance"), Description("Is this panel going to show a number in the header.")]
        public bool IsNumbered
        {
            // Changing this does not call Invalidate, so the new value appears at the next
            // repaint.
            get { return _IsNumbered; }
            set { _IsNumbered = value; }
        }

        [Category("Appearance"), Description("What is the panel number if this panel IsNumbered.")]
        public string PanelNumber
        {
            get { return _PanelNumber; }
            // Every character must be a digit '0' to '9'. Any other character makes the dictionary
            // lookup in OnPaintBackground throw KeyNotFoundException during painting.
            set { _PanelNumber = value; }
        }

        [Category("Appearance"), Description("Panel's Header Area")]
        public Rectangle HeaderArea
        {
            // OnPaintBackground overwrites this on every paint, so a value set from outside lasts
            // only until the next repaint.
            get { return _headerArea; }
            set { _headerArea = value; }
        }


        public CollapsablePanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            DoubleBuffered = true;
            BackColor = Color.Transparent;
            // The 54-pixel top padding keeps child controls below the 52-pixel header band that
            // OnPaintBackground uses to centre the title.
            Padding = new Padding(15, 54, 17, 20);
            // The 65-pixel minimum height matches the collapsed height set in changeState.
            MinimumSize = new Size(Width, 65);
            populateNumberImgDict();
            TabStop = true;
            SetStyle(ControlStyles.Selectable, true);
            Focus();
        }

        // this handles the show/hide automagically
        protected virtual void changeState()
        {
            if (m_PanelState == CollapsablePanelState.Expanded)
            {
                foreach (Control c in Controls)
                {
                    c.Visible = true;
                }
                AutoSize = true;
                // An expanded panel is not selectable, while a collapsed one is, so only a
                // collapsed panel takes focus for the Space-key toggle.
                SetStyle(ControlStyles.Selectable, false);
            }
            else
            {
                // AutoSize is turned off before hiding the children and fixing the height, so the
                // panel keeps the 65-pixel height instead of sizing to its contents.
                AutoSize = false;
                foreach (Control c in Controls)
                {
                    c.Visible = false;
                }
                Height = 65;
                SetStyle(ControlStyles.Selectable, true);
            }
        }

        private void populateNumberImgDict()
        {
            panelNumDict.Add('0', FenraNor.Properties.Resources.nbr_0);
            panelNumDict.Add('1', FenraNor.Properties.Resources.nbr_1);
            panelNumDict.Add('2', FenraNor.Properties.Resources.nbr_2);
            panelNumDict.Add('3', FenraNor.Properties.Resources.nbr_3);
            panelNumDict.Add('4', FenraNor.Properties.Resources.nbr_4);
            panelNumDict.Add('5', FenraNor.Properties.Resources.nbr_5);
            panelNumDict.Add('6', FenraNor.Properties.Resources.nbr_6);
            panelNumDict.Add('7', FenraNor.Properties.Resources.nbr_7);
            panelNumDict.Add('8', FenraNor.Properties.Resources.nbr_8);
            panelNumDict.Add('9', FenraNor.Properties.Resources.nbr_9);
        }

        // this code draws the rounded panel and the collapse/expand icon
        // and it also draws the panel number images
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Paints the parent's background first so the transparent panel shows what lies behind
            // it. This is skipped in the designer.
            if (!DesignMode) InvokePaintBackground(Parent, e);

            base.OnPaintBackground(e);

            // Create a rectangle defining what part of the background image
            // the Panel uses as its Background.
            Rectangle src = new Rectangle(12, 45, 717, 152);
            // Create a rectangle defining the area within which
            // the background should be stretched.
            Rectangle dst = ClientRectangle;
            // Shrinks the target by one pixel on each side. For a 300×200 client area the image
            // fills (1,1) to (299,199).
            dst.Inflate(-1, -1);
            // Scale the "fourth" segment of the image to completely fill the 
            // Panel.
            Utils.drawScale9Image(e.Graphics, _pnl_Img, src, dst);

            Image _open_closed_Img = pnl_icn_open;

            if (m_PanelState == CollapsablePanelState.Collapsed)
                _open_closed_Img = pnl_icn_closed;
            e.Graphics.DrawImage(_open_closed_Img, 16, 16, _open_closed_Img.Width, _open_closed_Img.Height);

            // Centres the title in the 52-pixel header band. A 16-pixel-high title gives start_y =
            // (52 − 16) / 2 = 18.
            float start_y = (52 - e.Graphics.MeasureString(_title, this.Font).Height) / 2;
            float start_x = 42;

            float txtWidth = e.Graphics.MeasureString(_title, this.Font).Width;
            float txtHeight = e.Graphics.MeasureString(_title, this.Font).Height;
            // Uses Bounds, which is in parent coordinates. The header strip starts one text height
            // below the panel's top and is one text height tall.
            _headerArea = new Rectangle(Bounds.X, (int)(Bounds.Y + txtHeight), Width, (int)(txtHeight));

            if (!_IsNumbered)
                e.Graphics.DrawString(_title, this.Font, new SolidBrush(ForeColor), start_x, start_y);
            else
            {
                Image currentImg = null;
                float x = start_x + 5;
                // Vertically centres the digits in the 52-pixel band, using the '0' image's height
                // for every digit.
                float y = (52 - panelNumDict['0'].Height) / 2;
                for (int i = 0; i < _PanelNumber.Length; i++)
                {
                    // Digits are drawn left to right starting at x = 47. With "12" and
                    // 14-pixel-wide images they land at 47 and 61, leaving x = 75.
                    currentImg = panelNumDict[_PanelNumber[i]];
                    e.Graphics.DrawImage(currentImg, x, y, currentImg.Width, currentImg.Height);
                    x += currentImg.Width;
                }
                // The title then starts 10 pixels after the last digit, at 85 in the example
                // above.
                start_x = (x + 10);

                // Reserves room for two text lines, centred in the 52-pixel band.
                start_y = (52 - e.Graphics.MeasureString(_title, this.Font).Height * 2) / 2;
                // A title with more than one word gets 70% of its measured width, for example 100
                // becomes 70. WordBreak then wraps it onto the second line of the two-line
                // rectangle.
                txtWidth = _title.Split(' ').Length > 1 ? txtWidth - txtWidth * 0.3f : txtWidth;
                Rectangle demoRect = new Rectangle((int)start_x, (int)start_y, (int)txtWidth, (int)(txtHeight * 2));
                TextFormatFlags flags = TextFormatFlags.WordBreak;
                TextRenderer.DrawText(e.Graphics, _title, this.Font, demoRect, ForeColor, flags);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The clickable header strip lies 8 pixels in from the top, left and right edges and
            // is 34 pixels tall. At Width 300 it covers x 8–291 and y 8–41.
            Rectangle upperPart = new Rectangle(8, 8, Width - 16, 34);
            if (upperPart.Contains(e.Location))
            {
                if (m_PanelState == CollapsablePanelState.Expanded)
                {
                    // Writes the field directly, bypassing the setter's guard. It then repeats the
                    // setter's order of steps: changeState, Invalidate, then the event.
                    m_PanelState = CollapsablePanelState.Collapsed;
                }
                else
                {
                    m_PanelState = CollapsablePanelState.Expanded;
                }
                changeState();
                Invalidate();
                OnPanelStateChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Goes through the PanelState setter, so changeState, repaint and
                // PanelStateChanged all run.
                if (PanelState == CollapsablePanelState.Collapsed)
                {
                    PanelState = CollapsablePanelState.Expanded;
                }
                else if (PanelState == CollapsablePanelState.Expanded)
                {
                    PanelState = CollapsablePanelState.Collapsed;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CollapsablePanel
            this.TabStop = true;
            this.ResumeLayout(false);

        }
    }
}
