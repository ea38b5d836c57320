/*
 * Shows a message dialog with a label, an optional system icon and up to three buttons, configured
 * through MessageText, Title, TMessageBoxButtons and TMessageBoxIcon. The icon and button setters
 * only store their choices. OnPaint applies them, so they take effect at the first paint and are
 * applied again on every repaint. Each of the three buttons reports its own DialogResult through
 * one shared click handler, which closes and disposes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using FenraNor;

namespace SkinControls
{
    /*****************************************************

     * File        Name:  TCustomMessagebox.cs

     * Class       Name:  TCustomMessagebox

     * Created    Date:  Nov 25 2009

     * Modified   Date:  Nov 25 2009

     * Description:      custom messagebox

     *****************************************************/
    /// <summary>
    /// custom messagebox
    /// </summary>
    public class TCustomMessagebox : Form
    {
        #region Public Properties

        /// <summary>
        /// Passes straight through to the label, so it can be read back or changed at any time.
        /// </summary>
        public string MessageText
        {
            get { return lblMessage.Text;  }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// Maps to the form caption; if it is never set, the caption from InitializeComponent is
        /// shown.
        /// </summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Only stored here; setMessageBoxButtons reads it on the next paint.
        /// </summary>
        public MessageBoxButtons TMessageBoxButtons
        {
            get { return _messageBoxButtons; }
            set { _messageBoxButtons = value; }
        }

        public MessageBoxIcon TMessageBoxIcon
        {
            get { return _messageBoxIcon; }
            set { _messageBoxIcon = value; }
        }


        #endregion


        #region Public Members

        /// <summary>
        /// initializes a new instance of the TCustomMessagebox class
        /// </summary>
        public TCustomMessagebox()
        {
            InitializeComponent();
        }

        #endregion


        #region Private Members

        /// <summary>
        /// These defaults give a single OK button and no icon when the caller sets neither
        /// property.
        /// </summary>
        private MessageBoxButtons _messageBoxButtons = MessageBoxButtons.OK;
        private MessageBoxIcon _messageBoxIcon = MessageBoxIcon.None;

        /// <summary>
        /// set icon type
        /// </summary>
        private void setMessageBoxIcon()
        {
            try
            {
                // In the MessageBoxIcon enum, Error and Stop share Hand's value, Warning shares
                // Exclamation's, and Information shares Asterisk's, so those names land in the
                // same cases.
                switch (TMessageBoxIcon)
                {
                    case MessageBoxIcon.Hand:
                        {
                            bmpIconImage = System.Drawing.SystemIcons.Error.ToBitmap();
                            break;
                        }
                    case MessageBoxIcon.Question:
                        {
                            bmpIconImage = System.Drawing.SystemIcons.Question.ToBitmap();
                            break;
                        }
                    case MessageBoxIcon.Exclamation:
                        {
                            bmpIconImage = System.Drawing.SystemIcons.Warning.ToBitmap();
                            break;
                        }
                    case MessageBoxIcon.Asterisk:
                        {
                            bmpIconImage = System.Drawing.SystemIcons.Information.ToBitmap();
                            break;
                        }
                    // None, and any value not matched above, leaves bmpIconImage as it was, which
                    // is null unless an earlier paint set it.
                    default:
                        {
                            break;
                        }
                }
                if (bmpIconImage != null)
                {
                    picMsgIcon.Visible = true;
                    picMsgIcon.Image = bmpIconImage;
                    // Leaves room for the 40-pixel icon at x 20: the text starts at 72, which is
                    // 12 pixels past the icon's right edge at 60.
                    lblMessage.Location = new Point(72, 25);
                    picMsgIcon.BringToFront();
                }
                else
                {
                    picMsgIcon.Visible = false;
                    picMsgIcon.SendToBack();
                    // With no icon, the label moves to the icon's position (20, 26) and takes the
                    // space the icon would use.
                    lblMessage.Location = picMsgIcon.Location;
                }
            }
            catch (Exception) 
            {
                // Any failure while building or showing the icon falls back to the no-icon layout,
                // so the message text still shows.
                picMsgIcon.Visible = false;
                picMsgIcon.SendToBack();
                lblMessage.Location = picMsgIcon.Location;
            }
            finally
            {
                // Runs on every path, so the label is drawn above the picture box.
                lblMessage.BringToFront();  
            }
        }

        private void setMessageBoxButtons()
        {
            // The buttons are anchored bottom-right, with btn1 rightmost at x 460, btn2 at 364 and
            // btn3 at 268. In every case below, the Cancel, No, Ignore or lone OK button sits at
            // the right edge and the others fill in leftwards. Values with no case leave the
            // buttons with their designer text and visibility.
            switch (TMessageBoxButtons)
            {
                case MessageBoxButtons.OK:
                    {
                        btn1.Visible = true;
                        btn2.Visible = btn3.Visible = false;
                        btn1.Text = "OK";
                        btn1.DialogResult = DialogResult.OK;
                        break;
                    }
                case MessageBoxButtons.OKCancel:
                    {
                        btn1.Visible = btn2.Visible = true;
                        btn3.Visible = false;
                        btn2.Text = "OK";
                        btn2.DialogResult = DialogResult.OK;
                        btn1.Text = "Cancel";
                        btn1.DialogResult = DialogResult.Cancel;
                        break;
                    }
                case MessageBoxButtons.YesNo:
                    {
                        btn1.Visible = btn2.Visible = true;
                        btn3.Visible = false;
                        btn2.Text = "Yes";
                        btn2.DialogResult = DialogResult.Yes;
                        btn1.Text = "No";
                        btn1.DialogResult = DialogResult.No;
                        break;
                    }
                case MessageBoxButtons.YesNoCancel:
                    {
                        btn3.Visible = btn2.Visible = btn1.Visible = true;
                        btn3.Text = "Yes";
                        btn3.DialogResult = DialogResult.Yes;
                        btn2.Text = "No";
                        btn2.DialogResult = DialogResult.No;
                        btn1.Text = "Cancel";
                        btn1.DialogResult = DialogResult.Cancel;
                        break;
                    }
                case MessageBoxButtons.RetryCancel:
                    {
                        btn1.Visible = btn2.Visible = true;
                        btn3.Visible = false;
                        btn2.Text = "Retry";
                        btn2.DialogResult = DialogResult.Retry;
                        btn1.Text = "Cancel";
                        btn1.DialogResult = DialogResult.Cancel;
                        break;
                    }
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        btn3.Visible = btn2.Visible = btn1.Visible = true;
                        btn3.Text = "Abort";
                        btn3.DialogResult = DialogResult.Abort;
                        btn2.Text = "Retry";
                        btn2.DialogResult = DialogResult.Retry;
                        btn1.Text = "Ignore";
                        btn1.DialogResult = DialogResult.Ignore;
                        break;
                    }
            }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Every button's Click is wired to this handler, so the cast holds. The button's own
            // DialogResult, set in setMessageBoxButtons, becomes the form's result.
            this.DialogResult = ((BitmapButton)sender).DialogResult;
            this.Close();
            // The form is disposed as soon as it closes, so the result has to be taken from
            // ShowDialog's return value rather than read from the form afterwards.
            this.Dispose();
        }
        #endregion


        #region Protected members

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, then the icon and buttons are set up from the current
            // properties, so changes made before the form is shown take effect at the first paint.
            base.OnPaint(e);
            setMessageBoxIcon();
            setMessageBoxButtons();
        }

        #endregion


        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the bitmap made from the chosen system icon; it stays null while no icon case has
        /// matched.
        /// </summary>
        private Bitmap bmpIconImage;
        private CustomScale9Panel cScalePnlBottomButtons;
        private PictureBox picMsgIcon;
        private Label lblMessage;
        private BitmapButton btn2;
        private BitmapButton btn1;
        private BitmapButton btn3;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (bmpIconImage != null) bmpIconImage.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cScalePnlBottomButtons = new FenraNor.CustomScale9Panel();
            this.btn2 = new SkinControls.BitmapButton();
            this.btn1 = new SkinControls.BitmapButton();
            this.btn3 = new SkinControls.BitmapButton();
            this.picMsgIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.cScalePnlBottomButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMsgIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // cScalePnlBottomButtons
            // 
            this.cScalePnlBottomButtons.BackgroundImage = global::SkinControls.Properties.Resources.button_bar_bg;
            this.cScalePnlBottomButtons.Controls.Add(this.btn2);
            this.cScalePnlBottomButtons.Controls.Add(this.btn1);
            this.cScalePnlBottomButtons.Controls.Add(this.btn3);
            this.cScalePnlBottomButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cScalePnlBottomButtons.Location = new System.Drawing.Point(0, 108);
            this.cScalePnlBottomButtons.Margin = new System.Windows.Forms.Padding(0);
            this.cScalePnlBottomButtons.Name = "cScalePnlBottomButtons";
            this.cScalePnlBottomButtons.Scale9Rectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.cScalePnlBottomButtons.Size = new System.Drawing.Size(568, 40);
            this.cScalePnlBottomButtons.TabIndex = 2;
            // 
            // btn2
            // 
            this.btn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn2.BorderColor = System.Drawing.Color.DarkBlue;
            this.btn2.FocusRectangleEnabled = true;
            this.btn2.Image = null;
            this.btn2.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btn2.ImageBorderEnabled = true;
            this.btn2.ImageDropShadow = true;
            this.btn2.ImageFocused = null;
            this.btn2.ImageInactive = null;
            this.btn2.ImageMouseOver = null;
            this.btn2.ImageNormal = null;
            this.btn2.ImagePressed = null;
            this.btn2.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btn2.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btn2.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btn2.Location = new System.Drawing.Point(364, 9);
            this.btn2.Name = "btn2";
            this.btn2.OffsetPressedContent = true;
            this.btn2.Size = new System.Drawing.Size(90, 23);
            this.btn2.StretchImage = false;
            this.btn2.TabIndex = 10;
            this.btn2.Text = "Button 2";
            this.btn2.TextDropShadow = true;
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // btn1
            // 
            this.btn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn1.BorderColor = System.Drawing.Color.DarkBlue;
            this.btn1.FocusRectangleEnabled = true;
            this.btn1.Image = null;
            this.btn1.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btn1.ImageBorderEnabled = true;
            this.btn1.ImageDropShadow = true;
            this.btn1.ImageFocused = null;
            this.btn1.ImageInactive = null;
            this.btn1.ImageMouseOver = null;
            this.btn1.ImageNormal = null;
            this.btn1.ImagePressed = null;
            this.btn1.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btn1.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btn1.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btn1.Location = new System.Drawing.Point(460, 9);
            this.btn1.Name = "btn1";
            this.btn1.OffsetPressedContent = true;
            this.btn1.Size = new System.Drawing.Size(90, 23);
            this.btn1.StretchImage = false;
            this.btn1.TabIndex = 9;
            this.btn1.Text = "Button1";
            this.btn1.TextDropShadow = true;
            this.btn1.UseVisualStyleBackColor = true;
            this.btn1.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // btn3
            // 
            this.btn3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn3.BorderColor = System.Drawing.Color.DarkBlue;
            this.btn3.FocusRectangleEnabled = true;
            this.btn3.Image = null;
            this.btn3.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.btn3.ImageBorderEnabled = true;
            this.btn3.ImageDropShadow = true;
            this.btn3.ImageFocused = null;
            this.btn3.ImageInactive = null;
            this.btn3.ImageMouseOver = null;
            this.btn3.ImageNormal = null;
            this.btn3.ImagePressed = null;
            this.btn3.InnerBorderColor = System.Drawing.Color.DarkSeaGreen;
            this.btn3.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.btn3.InnerBorderColor_MouseOver = System.Drawing.Color.Gold;
            this.btn3.Location = new System.Drawing.Point(268, 9);
            this.btn3.Name = "btn3";
            this.btn3.OffsetPressedContent = true;
            this.btn3.Size = new System.Drawing.Size(90, 23);
            this.btn3.StretchImage = false;
            this.btn3.TabIndex = 8;
            this.btn3.Text = "Button 3";
            this.btn3.TextDropShadow = true;
            this.btn3.UseVisualStyleBackColor = true;
            this.btn3.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // picMsgIcon
            // 
            this.picMsgIcon.Location = new System.Drawing.Point(20, 26);
            this.picMsgIcon.Name = "picMsgIcon";
            this.picMsgIcon.Size = new System.Drawing.Size(40, 40);
            this.picMsgIcon.TabIndex = 3;
            this.picMsgIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(72, 25);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(475, 40);
            this.lblMessage.TabIndex = 4;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TCustomMessagebox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(568, 148);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.picMsgIcon);
            this.Controls.Add(this.cScalePnlBottomButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TCustomMessagebox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tracer TU";
            this.cScalePnlBottomButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMsgIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
