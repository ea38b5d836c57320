/*
 * Shows modal message dialogs built on TCustomMessagebox, with Show overloads shaped like
 * MessageBox.Show. Each overload creates a new box and sets its text, and then whichever of title,
 * buttons and icon it was given. It turns the TMessageBoxButtons and TMessageBoxIcon values into
 * the matching Windows Forms enums through the two private mapping methods. It returns the
 * DialogResult from ShowDialog. The overloads that take an owner make the dialog modal to that
 * window; the others show it without an explicit owner.
 */
using System.Windows.Forms;
using SkinControls;
namespace Functions.Utilities
{
    /// <summary>
    /// Stateless: every call builds and shows its own dialog, so nothing carries over between
    /// calls.
    /// </summary>
    public static class TMessageBox
    {
        #region Functions

        #region Show Functions

        /// <summary>
        /// Only the message text is set here; title, buttons and icon stay at whatever the new
        /// TCustomMessagebox starts with.
        /// </summary>
        public static DialogResult Show(string text)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;

            return box.ShowDialog();
        }

        public static DialogResult Show(string text, string title)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            return box.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TMessageBoxButtons buttons)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            // The box takes the Windows Forms enum, so the caller's value is converted first; an
            // unknown value becomes OK.
            box.TMessageBoxButtons = GetMapMessageboxButton(buttons);
            return box.ShowDialog();
        }

        public static DialogResult Show(string text, string title, TMessageBoxButtons buttons, TMessageBoxIcon icon)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            box.TMessageBoxButtons = GetMapMessageboxButton(buttons);
            box.TMessageBoxIcon = GetMapMessageboxIcon(icon);
            return box.ShowDialog();
        }

        /// <summary>
        /// ShowDialog(owner) ties the dialog to the given window, which stays disabled until the
        /// dialog closes.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            return box.ShowDialog(owner);
        }

        public static DialogResult Show(IWin32Window owner, string text, string title)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            return box.ShowDialog(owner);
        }

        public static DialogResult Show(IWin32Window owner, string text, string title, TMessageBoxButtons buttons)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            box.TMessageBoxButtons = GetMapMessageboxButton(buttons);
            return box.ShowDialog(owner);
        }

        public static DialogResult Show(IWin32Window owner, string text, string title, TMessageBoxButtons buttons, TMessageBoxIcon icon)
        {
            TCustomMessagebox box = new TCustomMessagebox();
            box.MessageText = text;
            box.Title = title;
            box.TMessageBoxButtons = GetMapMessageboxButton(buttons);
            box.TMessageBoxIcon = GetMapMessageboxIcon(icon);
            return box.ShowDialog(owner);
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Maps the four known button sets one-to-one by name; any other value, such as a cast
        /// integer, falls back to a single OK button.
        /// </summary>
        private static MessageBoxButtons GetMapMessageboxButton(TMessageBoxButtons messageBoxButton)
        {
            MessageBoxButtons buttonToSend;

            switch (messageBoxButton)
            {
                case TMessageBoxButtons.OK:
                    buttonToSend = MessageBoxButtons.OK;
                    break;
                case TMessageBoxButtons.OKCancel:
                    buttonToSend = MessageBoxButtons.OKCancel;
                    break;
                case TMessageBoxButtons.YesNo:
                    buttonToSend = MessageBoxButtons.YesNo;
                    break;
                case TMessageBoxButtons.YesNoCancel:
                    buttonToSend = MessageBoxButtons.YesNoCancel;
                    break;
                default:
                    buttonToSend = MessageBoxButtons.OK;
                    break;
            }
            return buttonToSend;
        }

        /// <summary>
        /// Maps to the older Windows Forms names, which share values with the newer ones: Asterisk
        /// equals Information, Exclamation equals Warning and Hand equals Error. Any value not
        /// listed gives no icon.
        /// </summary>
        private static MessageBoxIcon GetMapMessageboxIcon(TMessageBoxIcon messageboxIcon)
        {
            MessageBoxIcon iconToSend;

            switch (messageboxIcon)
            {
                case TMessageBoxIcon.Information:
                    iconToSend = MessageBoxIcon.Asterisk;
                    break;
                case TMessageBoxIcon.Question:
                    iconToSend = MessageBoxIcon.Question;
                    break;
                case TMessageBoxIcon.Warning:
                    iconToSend = MessageBoxIcon.Exclamation;
                    break;
                case TMessageBoxIcon.Error:
                    iconToSend = MessageBoxIcon.Hand;
                    break;
                default:
                    iconToSend = MessageBoxIcon.None;
                    break;
            }
            return iconToSend;
        }
        #endregion // End of Private Functions
        #endregion // End of Functions
    }
}
