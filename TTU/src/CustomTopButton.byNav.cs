/*
 * A tab-style button built on FenraNor.CustomImageButton that labels itself from an enum value and
 * sizes its width to its text. Setting ButtonEnum to a non-null value writes the text as
 * "DisplayIndex. display text" and makes the button visible. Every text change, including that
 * one, resizes the button through OnTextChanged.
 */
using PluginInterface;

using System;
using System.Windows.Forms;
using Melremex.TracerTU.Enums;

namespace TTU
{
    public class CustomTopButton : FenraNor.CustomImageButton
    {
        #region Private Variables

        private Enum m_ButtonEnum;

        //For backgrounds only
        private int m_DisplayIndex;
        internal int DisplayIndex
        {
            get { return m_DisplayIndex; }
            set { m_DisplayIndex = value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the enum.
        /// </summary>
        /// <value>The enum.</value>
        public Enum ButtonEnum
        {
            get { return m_ButtonEnum; }
            set
            {
                // A null value is ignored, keeping the previous enum, text and visibility.
                if (value != null)
                {
                    m_ButtonEnum = value;

                    string text = TEnumInfo.GetDisplayText(m_ButtonEnum);
                    // DisplayIndex is read only at this moment, so it must be set before
                    // ButtonEnum; changing it later does not update the text.
                    this.Text = string.Format("{0}. {1}", m_DisplayIndex, text);

                    this.Visible = true;
                }
            }
        }

        #endregion

        #region Constructor

        public CustomTopButton()
        {
            ResizeButton();
        }
        #endregion

        #region Postcondition

        protected override void OnTextChanged(EventArgs e)
        {
            ResizeButton();
            base.OnTextChanged(e);
        }

        #endregion

        #region Private Methods

        private void ResizeButton()
        {
            const int multiplier = 8;
            const int additional = 5;
            // About eight pixels per character plus five: the text "2. Foo" (6 characters) gives 6
            // * 8 + 5 = 53, while the height is kept.
            int size = (this.Text.Length * multiplier) + additional;
            this.Size = new System.Drawing.Size(size, base.Height);
        }

        #endregion
    }
}
