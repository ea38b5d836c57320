/*
 * Filters typed characters so the text stays a plain decimal number. OnKeyPress builds the text
 * the key would produce, replacing any selection, and isValidText checks it against the sign rule,
 * the culture's decimal separator, the whole-digit count and the decimal places. A key whose
 * result fails the check is swallowed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace SkinControls.TextBox
{
    /// <summary>
    /// Text box that takes only a number: digits, a leading '-' when AllowNegative, and up to
    /// MaxDecimalPlaces decimals, with at most MaxWholeDigits digits before the point.
    /// </summary>
    public class NumericTextBox : System.Windows.Forms.TextBox
    {
        [Category("Behavior")] public bool AllowNegative { get; set; }
        [Category("Behavior")] public int MaxWholeDigits { get; set; }
        [Category("Behavior")] public int MaxDecimalPlaces { get; set; }
        [Category("Behavior")] public double RangeMin { get; set; }
        [Category("Behavior")] public double RangeMax { get; set; }
        [Category("Behavior")] public int DigitsInGroup { get; set; }
        [Category("Behavior")] public string Prefix { get; set; }
        [Category("Behavior")] public int Flags { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Control characters such as Backspace are never checked.
            if (e.Handled || char.IsControl(e.KeyChar))
                return;
            // For example, Text "12.3" with the caret at 2 and no selection, and the key '5',
            // gives "125.3".
            string text = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            e.Handled = !isValidText(text);
        }

        private bool isValidText(string text)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (AllowNegative && text.StartsWith("-"))
                text = text.Substring(1);
            string[] parts = text.Split(new[] { sep }, StringSplitOptions.None);
            // Two separators fail. With MaxDecimalPlaces 0 any decimal digit fails, but "12."
            // passes.
            if (parts.Length > 2 || (parts.Length == 2 && parts[1].Length > MaxDecimalPlaces))
                return false;
            // A value of zero or less means no limit.
            if (MaxWholeDigits > 0 && parts[0].Length > MaxWholeDigits)
                return false;
            // A '-' that is left here, because it is not leading or AllowNegative is false, fails.
            foreach (string p in parts)
                foreach (char c in p)
                    if (!char.IsDigit(c))
                        return false;
            return true;
        }
    }
}
