/*
 * Lets a WinForms user edit a TimeSpan in separate digit boxes for days, hours, minutes, seconds
 * and tenths of a second, with a borderless spin button beside them. The stored Value is the
 * shared state. setValue writes it into the boxes according to mFormat, and textbox_TextChanged
 * parses the boxes back into Value. The bStarted flag stops each of those paths from re-running
 * the other. A spin step or an Up/Down key adds or subtracts one unit of the focused field, and
 * the result is kept only if it lies within MinValue..MaxValue. SizeChanged fixes the height and a
 * minimum width, and Paint draws a one-pixel border in BorderColor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SkinControls.TimeSpan
{
    using TimeSpan = System.TimeSpan;
    using TextBox = System.Windows.Forms.TextBox;

    public class TimeSpanExtControl : UserControl
    {
        #region Variables

        /// <summary>
        /// Re-entrancy flag. The Value setter sets it while setValue writes the boxes, so the
        /// TextChanged events those writes raise do not re-parse half-updated boxes.
        /// textbox_TextChanged sets it while it assigns Value, so the setter does not rewrite the
        /// boxes the user is typing in.
        /// </summary>
        private bool bStarted = false;
        /// <summary>
        /// Shown by label1..label3 through setSeparator. label4 always shows ".", and
        /// GetFormattedValue uses a literal ':' instead of this.
        /// </summary>
        private char mSeparator = ':';
        /// <summary>
        /// The MinValue setter refuses negative values, so this lower bound is never below zero.
        /// </summary>
        private TimeSpan mMinValue = new TimeSpan(0, 0, 0, 0, 0);
        /// <summary>
        /// textbox_TextChanged also clamps typed hours, minutes and seconds to this value's Hours,
        /// Minutes and Seconds components; with this default the caps are 23, 59 and 59.
        /// </summary>
        private TimeSpan mMaxValue = new TimeSpan(9999999, 23, 59, 59, 999);
        /// <summary>
        /// Height 20 is forced and width 70 is the minimum in TimeSpanControl_SizeChanged; the
        /// constructor applies this size first.
        /// </summary>
        private Size controlSize = new Size(70, 20);
        
        /// <summary>
        /// Hosts every child box, label and the spin button. It is inset one pixel on each side so
        /// the border painted on the control stays visible.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private NoContextMenuTextBox txtDays;
        /// <summary>
        /// Holds "+" or "-". When it reads "-", every parse of the boxes negates the result.
        /// </summary>
        private NoContextMenuTextBox txtSign;
        private NoContextMenuTextBox txtSecs;
        private NoContextMenuTextBox txtMins;
        private NoContextMenuTextBox txtHrs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Used only as a spin button. Its own number matters only when compared with
        /// previousNumericUpDownControlValue to tell up from down.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDown;
        /// <summary>
        /// Holds tenths of a second; a digit d stands for d * 100 milliseconds wherever the boxes
        /// are parsed into a TimeSpan.
        /// </summary>
        private NoContextMenuTextBox txtMilliSecs;
        
        /// <summary>
        /// A read-only text box showing the "." between seconds and tenths.
        /// </summary>
        private NoContextMenuTextBox label4;
        private System.Drawing.Color mBorderColor = System.Drawing.Color.FromArgb(149, 179, 223);
        private TimeSpan mValue = new TimeSpan(0, 0, 0, 0, 0);
        /// <summary>
        /// Picks which boxes setValue fills and which layout GetFormattedValue returns.
        /// </summary>
        private TimeSpanFormat mFormat = TimeSpanFormat.MINS_SECS_MILLISECS;
        /// <summary>
        /// The spin counter after the last step, kept so the next ValueChanged can tell the step's
        /// direction.
        /// </summary>
        private int previousNumericUpDownControlValue = 0;
        #endregion

        #region Properties and Events

        /// <summary>
        /// Raised by the Value setter on every assignment, even an equal one.
        /// numericUpDown_ValueChanged also raises it itself after each spin step.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// There is no range check here; only the spin path checks isValidValue before assigning.
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                return mValue;
            }
            set
            {
                // Stored before the render so that setValue, which reads Value, sees the new
                // value.
                mValue = value;
                if(!bStarted)
                {
                    bStarted = true;
                    this.setValue(); 
                    bStarted = false;
                }
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Values not strictly greater than MinValue are silently ignored. For example, with
        /// MinValue 00:00:10, setting 00:00:10 leaves MaxValue unchanged.
        /// </summary>
        public TimeSpan MaxValue
        {
            get
            {
                return mMaxValue;
            }
            set
            {
                if (value > MinValue)
                    mMaxValue = value;
            }
        }

        /// <summary>
        /// Accepted only when non-negative and strictly below MaxValue, otherwise ignored. Each
        /// setter checks against the other bound, so to move the range from 0..1h to 2h..3h set
        /// MaxValue to 3h before MinValue to 2h.
        /// </summary>
        public TimeSpan MinValue
        {
            get
            {
                return mMinValue;
            }
            set
            {
                if (value < MaxValue && value >= TimeSpan.Zero)
                {
                    mMinValue = value;
                }
            }
        }

        /// <summary>
        /// Re-renders the current value in the new layout; visibility and positions of the boxes
        /// are left as they are.
        /// </summary>
        private TimeSpanFormat Format
        {
            get
            {
                return mFormat;
            }
            set
            {
                mFormat = value;
                this.setValue();
            }
        }

        /// <summary>
        /// Pushed into the separator labels at once through setSeparator.
        /// </summary>
        public char Separator
        {
            get
            {
                return mSeparator;
            }
            set
            {
                mSeparator = value;
                this.setSeparator();
            }
        }

        /// <summary>
        /// Invalidate makes the next Paint redraw the border in the new colour.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return mBorderColor;
            }

            set
            {
                mBorderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Copied into the six input boxes; the separator labels and label4 keep their own colour.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }

            set
            {
                base.ForeColor = value;
                txtDays.ForeColor = value;
                txtHrs.ForeColor = value;
                txtMins.ForeColor = value;
                txtSecs.ForeColor = value;
                txtMilliSecs.ForeColor = value;
                txtSign.ForeColor = value;
            }
        }

        /// <summary>
        /// Copied into the six input boxes, so they blend with the control's background.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
                txtDays.BackColor = value;
                txtHrs.BackColor = value;
                txtMins.BackColor = value;
                txtSecs.BackColor = value;
                txtMilliSecs.BackColor = value;
                txtSign.BackColor = value;
            }
        }

        /// <summary>
        /// Copied into the six input boxes; their sizes and positions are not adjusted.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
                txtDays.Font = value;
                txtHrs.Font = value;
                txtMins.Font = value;
                txtSecs.Font = value;
                txtMilliSecs.Font = value;
                txtSign.Font = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// SizeChanged is already wired by InitializeComponent, so assigning Size runs
        /// TimeSpanControl_SizeChanged.
        /// </summary>
        public TimeSpanExtControl()
        	: base()
        {
            this.InitializeComponent();

            this.Size = controlSize;
            panel1.Location = new Point(1, 1);
            panel1.Size = new Size(this.Width - 2, this.Height - 2);
            numericUpDown.Top = 1;
            // Right-aligns the spin button with a 2-pixel gap: width 70 minus (16 + 2) puts its
            // left edge at 52.
            numericUpDown.Left = this.Width - (numericUpDown.Width + 2);

            txtMilliSecs.Text = "0";
            // Overrides the designer's MaxLength of 2, so getPaddedString pads tenths to a single
            // digit, for example "3" rather than "03".
            txtMilliSecs.MaxLength = 1;

            SetUIProps();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Vertically centres the minutes, seconds and tenths boxes, label3, label4 and the spin
        /// button. For example, a height of 20 and a box height of 13 give a top of 3.
        /// </summary>
        private void SetUIProps()
        {
            int xTopDays = (Height - txtDays.Height) / 2;
            int xTopLabels = (Height - label1.Height) / 2;
            int xTopNumeric = (Height - numericUpDown.Height) / 2;
            txtMins.Top = txtSecs.Top = txtMilliSecs.Top = xTopDays;
            label3.Top = label4.Top = xTopLabels;
            numericUpDown.Top = xTopNumeric;
            // Keeps the "." from being edited.
            label4.ReadOnly = true;
        }

        /// <summary>
        /// Left-pads with '0' up to the box's MaxLength, so with MaxLength 3 "5" becomes "005" and
        /// "" becomes "000". Longer text is left as is, never cut. When MaxLength is 0, only empty
        /// or one-character text is padded, to two characters.
        /// </summary>
        private static string getPaddedString(TextBoxBase aTextBox, string aValue)
        {
            string paddedString = aValue;

            if (aTextBox.MaxLength > 0)
            {
                paddedString = aValue.PadLeft(aTextBox.MaxLength, '0');
            }
            else
            {
                if (aValue.Length <= 1)
                    paddedString = aValue.PadLeft(2, '0');
            }

            return paddedString;
        }

        /// <summary>
        /// The leading field of each format takes a Total* value truncated to int, so it also
        /// carries the larger units; the inner fields take the plain component. For example, 1 day
        /// 2:05 in HRS_MINS shows hours "26" and minutes "05". When called from anywhere but the
        /// Value setter, bStarted is false, so each box write below re-parses all boxes into Value.
        /// </summary>
        private void setValue()
        {
            TimeSpan tsValue = Value;
            // Fields that the format does not use are reset too, so hidden boxes add nothing when
            // every box is parsed together.
            txtDays.Text = txtHrs.Text = txtMins.Text = txtSecs.Text = "00";

            // default milliseconds value is 0
            txtMilliSecs.Text = "0";

            switch (mFormat)
            {
                case TimeSpanFormat.DAYS:
                    txtDays.Text = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
                    break;
                case TimeSpanFormat.HRS:
                    txtHrs.Text = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
                    break;
                case TimeSpanFormat.MINS:
                    txtMins.Text = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString());
                    break;
                case TimeSpanFormat.SECS:
                    txtSecs.Text = getPaddedString(txtSecs, ((int)tsValue.TotalSeconds).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS:
                    txtHrs.Text = getPaddedString(txtHrs, tsValue.Hours.ToString());
                    txtDays.Text = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
                    break;
                case TimeSpanFormat.HRS_MINS:
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    txtHrs.Text = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
                    break;
                case TimeSpanFormat.MINS_SECS:
                    txtSecs.Text = getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    txtMins.Text = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString());
                    break;
                case TimeSpanFormat.MINS_SECS_MILLISECS:
                    txtSecs.Text = getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    // Tenths come from whole division: 750 ms gives 750 / 100 = 7.
                    txtMilliSecs.Text = getPaddedString(txtMilliSecs, (tsValue.Milliseconds / 100).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS_MINS:
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    txtHrs.Text = getPaddedString(txtHrs, tsValue.Hours.ToString());
                    txtDays.Text = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
                    break;
                case TimeSpanFormat.HRS_MINS_SECS:
                    txtSecs.Text = getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    txtHrs.Text = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
                    break;
                case TimeSpanFormat.HRS_MINS_SECS_MILLISECS:
                    txtSecs.Text = getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    txtHrs.Text = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
                    txtMilliSecs.Text = getPaddedString(txtMilliSecs, (tsValue.Milliseconds / 100).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS_MINS_SECS:
                // NONE renders the same as the full days-to-seconds layout, including tenths.
                case TimeSpanFormat.NONE:
                    txtSecs.Text = getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    txtMins.Text = getPaddedString(txtMins, tsValue.Minutes.ToString());
                    txtHrs.Text = getPaddedString(txtHrs, tsValue.Hours.ToString());
                    txtDays.Text = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
                    txtMilliSecs.Text = getPaddedString(txtMilliSecs, (tsValue.Milliseconds / 100).ToString());
                    break;
            }
        }

        /// <summary>
        /// Hides all four separator labels and repeats the vertical centring done in SetUIProps.
        /// </summary>
        private void resetUI(TimeSpanFormat aFormat)
        {
            label1.Visible = false;
            label2.Visible = false;
            label3.Visible = false;
            label4.Visible = false;

            Point Days_Location, Hrs_Location, Mins_Location, Secs_Location;
            Size Days_Size;

            Size controlSize = new Size(16, 13);
            int xTopDays = (Height - txtDays.Height) / 2;
            int xTopLabels = (Height - label1.Height) / 2;
            int xTopNumeric = (Height - numericUpDown.Height) / 2;
            txtMins.Top = txtSecs.Top = txtMilliSecs.Top = xTopDays;
            label3.Top = label4.Top = xTopLabels;
            numericUpDown.Top = xTopNumeric;
        }

        /// <summary>
        /// Focuses one box chosen by the format and selects its text. The spin and arrow-key paths
        /// step whatever box is the ActiveControl, so this decides which field they change first.
        /// </summary>
        private void setFocus(TimeSpanFormat aFormat)
        {
            switch (aFormat)
            {
                case TimeSpanFormat.DAYS:
                    txtDays.Focus();
                    txtDays.SelectAll();
                    break;
                case TimeSpanFormat.HRS:
                case TimeSpanFormat.DAYS_HRS:
                    txtHrs.Focus();
                    txtHrs.SelectAll();
                    break;
                case TimeSpanFormat.MINS:
                case TimeSpanFormat.HRS_MINS:
                case TimeSpanFormat.DAYS_HRS_MINS:
                    txtMins.Focus();
                    txtMins.SelectAll();
                    break;
                case TimeSpanFormat.SECS:
                case TimeSpanFormat.MINS_SECS:
                case TimeSpanFormat.MINS_SECS_MILLISECS:
                    txtMins.Focus();
                    txtMins.SelectAll();
                    break;
                case TimeSpanFormat.HRS_MINS_SECS:
                case TimeSpanFormat.DAYS_HRS_MINS_SECS:
                case TimeSpanFormat.NONE:
                    txtSecs.Focus();
                    txtSecs.SelectAll();
                    break;
            }
        }

        /// <summary>
        /// Overload for layouts without tenths; the tenths box is hidden.
        /// </summary>
        private void setVisibleProp(bool bDays, bool bHrs, bool bMins, bool bSecs)
        {
            setVisibleProp(bDays, bHrs, bMins, bSecs, false);
        }

        /// <summary>
        /// Only the five numeric boxes are switched; the separators and the sign box are untouched.
        /// </summary>
        private void setVisibleProp(bool bDays, bool bHrs, bool bMins, bool bSecs, bool bMilliSecs)
        {
            txtDays.Visible = bDays;
            txtHrs.Visible = bHrs;
            txtMins.Visible = bMins;
            txtSecs.Visible = bSecs;
            txtMilliSecs.Visible = bMilliSecs;
        }

        private static void setTextBoxSettings(TextBox aTextbox, Point aLocation, Size aSize, HorizontalAlignment aTextAlignment, int aTextMaxLen)
        {
            aTextbox.Size = aSize;
            aTextbox.Location = aLocation;
            aTextbox.TextAlign = aTextAlignment;
            aTextbox.MaxLength = aTextMaxLen;
        }

        /// <summary>
        /// label4 always shows "." whatever Separator is, because it sits before the tenths digit.
        /// </summary>
        private void setSeparator()
        {
            label1.Text = Convert.ToString(mSeparator);
            label2.Text = Convert.ToString(mSeparator);
            label3.Text = Convert.ToString(mSeparator);
            label4.Text = Convert.ToString(".");
        }

        /// <summary>
        /// Both bounds are inclusive. With the default bounds, 00:00:00 passes and -00:00:01 fails.
        /// </summary>
        private bool isValidValue(TimeSpan aTimeSpanValue)
        {
            if ((aTimeSpanValue >= mMinValue) && (aTimeSpanValue <= mMaxValue))
                return true;
            else
                return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// If focus is nowhere or on the spin button itself, it is first moved to the format's
        /// default box. The field to step is then taken from the ActiveControl's Name.
        /// </summary>
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.ActiveControl == null || (this.ActiveControl != null && this.ActiveControl is System.Windows.Forms.NumericUpDown))
                setFocus(mFormat);

            int currentNumericUpDownControlValue = Convert.ToInt32(numericUpDown.Value);
            bool bIncrementCurrentField, bDecrementCurrentField;

            // Direction comes from comparing the counter with its last value: 5 then 6 is an
            // increment, and 6 then 5 is a decrement.
            if (currentNumericUpDownControlValue - previousNumericUpDownControlValue > 0)
            {
                bIncrementCurrentField = true;
                bDecrementCurrentField = false;
            }
            else
            {
                bIncrementCurrentField = false;
                bDecrementCurrentField = true;
            }

            // Every box is read, hidden ones included, so the stepped value keeps all units. For
            // example, minutes "02", seconds "30" and tenths "5" give 00:02:30.500, and an Up step
            // on txtSecs gives 00:02:31.500.
            TextBox txtbox = this.ActiveControl as TextBox;
            if (txtbox != null)
            {
                txtbox.SelectAll();
                int seconds = Convert.ToInt32(string.IsNullOrEmpty(txtSecs.Text) ? "0" : txtSecs.Text);
                int minutes = Convert.ToInt32(string.IsNullOrEmpty(txtMins.Text) ? "0" : txtMins.Text);
                int hours = Convert.ToInt32(string.IsNullOrEmpty(txtHrs.Text) ? "0" : txtHrs.Text);
                int days = Convert.ToInt32(string.IsNullOrEmpty(txtDays.Text) ? "0" : txtDays.Text);
                int milliseconds = Convert.ToInt32(string.IsNullOrEmpty(txtMilliSecs.Text) ? "0" : txtMilliSecs.Text);
                TimeSpan currentValue = new TimeSpan(days, hours, minutes, seconds, milliseconds * 100);

                if (txtSign.Text == "-")
                    currentValue = currentValue.Negate();

                // On the sign box a step flips the sign whatever the direction. The value was
                // already negated once above, so negating it again turns "-" into "+" and back.
                if (string.CompareOrdinal(txtbox.Name, "txtSign") == 0)
                {
                    currentValue = currentValue.Negate();
                }
                else
                {
                    // A box whose Name matches none of the branches below keeps a zero step, so
                    // the value is unchanged.
                    TimeSpan addOrSubtract = new TimeSpan();

                    if (string.CompareOrdinal(txtbox.Name, "txtDays") == 0)
                        addOrSubtract = new TimeSpan(1, 0, 0, 0);
                    else if (string.CompareOrdinal(txtbox.Name, "txtHrs") == 0)
                        addOrSubtract = new TimeSpan(0, 1, 0, 0);
                    else if (string.CompareOrdinal(txtbox.Name, "txtMins") == 0)
                        addOrSubtract = new TimeSpan(0, 0, 1, 0);
                    else if (string.CompareOrdinal(txtbox.Name, "txtSecs") == 0)
                        addOrSubtract = new TimeSpan(0, 0, 0, 1);
                    else if (string.CompareOrdinal(txtbox.Name, "txtMilliSecs") == 0)
                        addOrSubtract = new TimeSpan(0, 0, 0, 0, 100);

                    if (bIncrementCurrentField)
                        currentValue = currentValue.Add(addOrSubtract);
                    else if (bDecrementCurrentField)
                        currentValue = currentValue.Subtract(addOrSubtract);
                }
                // An out-of-range result is dropped, and Value and the boxes keep their previous
                // contents.
                if (isValidValue(currentValue))
                {
                    Value = currentValue;
                }
                // Re-pads the focused box to its MaxLength after the edit.
                txtbox.Text = txtbox.Text.PadLeft(txtbox.MaxLength, '0');
            }

            // Saved so the next event can compare against it to find the direction.
            previousNumericUpDownControlValue = currentNumericUpDownControlValue;

            // Listeners are notified after every spin step, whether or not Value was assigned
            // above.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Parses all boxes into a new Value unless a render or parse pass is already running. Days
        /// and tenths are not clamped.
        /// </summary>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            if (!bStarted)
            {
                TimeSpan currentValue;
                try
                {
                    int days = string.IsNullOrEmpty(txtDays.Text) ? 0 : Convert.ToInt32(txtDays.Text);
                    int hours = string.IsNullOrEmpty(txtHrs.Text) ? 0 : Convert.ToInt32(txtHrs.Text);
                    // Example with the default MaxValue: typing "75" in txtMins becomes 59, and
                    // the box text is replaced with "59". That write raises this handler again,
                    // which parses the clamped boxes.
                    if (hours > MaxValue.Hours)
                    {
                        hours = MaxValue.Hours;
                        txtHrs.Text = MaxValue.Hours.ToString();
                    }

                    int minutes = string.IsNullOrEmpty(txtMins.Text) ? 0 : Convert.ToInt32(txtMins.Text);
                    if (minutes > MaxValue.Minutes)
                    {
                        minutes = MaxValue.Minutes;
                        txtMins.Text = MaxValue.Minutes.ToString();
                    }


                    int seconds = string.IsNullOrEmpty(txtSecs.Text) ? 0 : Convert.ToInt32(txtSecs.Text);
                    if (seconds > MaxValue.Seconds)
                    {
                        seconds = MaxValue.Seconds;
                        txtSecs.Text = MaxValue.Seconds.ToString();
                    }

                    int milliSeconds = string.IsNullOrEmpty(txtMilliSecs.Text) ? 0 : Convert.ToInt32(txtMilliSecs.Text);

                    currentValue = new TimeSpan(days, hours, minutes, seconds, milliSeconds * 100);
                    
                }
                catch(OverflowException ex)
                {
                    Console.WriteLine(ex.Message);
                    currentValue = this.Value;
                    this.setValue();
                   
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Console.WriteLine(ex.Message);
                    currentValue = this.Value;
                    this.setValue();

                }
                if (txtSign.Text == "-")
                    currentValue = currentValue.Negate();

                // Assigned under bStarted so the setter raises ValueChanged without rewriting the
                // boxes while the user types.
                bStarted = true;
                Value = currentValue; //represent same timespan in all other selected formats also
                bStarted = false;
            }

            TextBox aSenderTextbox = sender as TextBox;
            if (aSenderTextbox != null)
            {
                // In the full days layout the control widens with the day digits: 118 pixels for
                // up to three digits, plus 6 for each extra one. For example, "12345" gives 118 +
                // 2 * 6 = 130. Setting Width raises SizeChanged, which moves the panel and spin
                // button.
                if ((aSenderTextbox == txtDays) && ((mFormat == TimeSpanFormat.NONE) || (mFormat == TimeSpanFormat.DAYS_HRS_MINS_SECS)))
                {
                    int xWidthToSet = 118;
                    if (aSenderTextbox.Text.Length > 3)
                        xWidthToSet += (aSenderTextbox.Text.Length - 3) * 6;
                    this.Width = xWidthToSet;
                }
            }
        }

        /// <summary>
        /// Rebuilds the signed value from the boxes and range-checks it. The result changes neither
        /// e.Cancel nor any field.
        /// </summary>
        private void textbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int seconds = Convert.ToInt32(txtSecs.Text);
            int minutes = Convert.ToInt32(txtMins.Text);
            int hours = Convert.ToInt32(txtHrs.Text);
            int days = Convert.ToInt32(txtDays.Text);
            int milliSec = Convert.ToInt32(txtMilliSecs.Text);
            
            TimeSpan tsValue = new TimeSpan(days, hours, minutes, seconds, milliSec);
            if (txtSign.Text == "-")
                tsValue = tsValue.Negate();

            if (!isValidValue(tsValue))
            {
            }
        }

        /// <summary>
        /// Up and Down move the spin counter, whose ValueChanged handler then steps the field of
        /// the focused box. The box's text is reselected so the next keystroke replaces it.
        /// </summary>
        private void textbox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox aSenderTextbox = sender as TextBox;

            if (e.KeyCode == Keys.Down)
            {
                numericUpDown.Value--;
                if(aSenderTextbox != null)
                    aSenderTextbox.SelectAll();
            }
            else if (e.KeyCode == Keys.Up)
            {
                numericUpDown.Value++;
                if (aSenderTextbox != null)
                    aSenderTextbox.SelectAll();
            }
        }

        /// <summary>
        /// The sign box accepts only '+' and '-', while the other boxes accept digits and
        /// Backspace. Any other key has its KeyChar replaced by character 0, the value of
        /// Keys.None.
        /// </summary>
        private void textbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox aTextbox = sender as TextBox;
            if (aTextbox != null)
            {
                if (string.CompareOrdinal(aTextbox.Name, "txtSign") == 0)
                {
                    if ((e.KeyChar != '+') && (e.KeyChar != '-') )
                    {
                        e.KeyChar = Convert.ToChar(Keys.None); //not allow
                    }
                }
                else
                {
                    if (char.IsDigit(e.KeyChar) || (e.KeyChar == Convert.ToChar(Keys.Back)))
                    {
                        //allow
                    }
                    else
                    {
                        e.KeyChar = Convert.ToChar(Keys.None);	//not allow
                    }
                }
            }
        }

        /// <summary>
        /// Selects the whole text of the focused box on click, so typed digits replace it instead
        /// of being appended.
        /// </summary>
        private void textbox_MouseClick(object sender, MouseEventArgs e)
        {
            TextBox aTextbox = this.ActiveControl as TextBox;
            if (aTextbox != null)
                aTextbox.SelectAll();
        }

        /// <summary>
        /// Pads the field as it loses focus, for example minutes "5" becomes "05"; the sign box is
        /// left as typed.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            TextBox aSenderTextbox = sender as TextBox;
            
            if (aSenderTextbox != null)
            {
                if (string.CompareOrdinal(aSenderTextbox.Name, "txtSign") != 0)
                {
                    aSenderTextbox.Text = getPaddedString(aSenderTextbox, aSenderTextbox.Text);
                }
                aSenderTextbox.DeselectAll();
            }

            // When focus has moved to the spin button, it is handed back to this box so the spin
            // step in numericUpDown_ValueChanged still targets it.
            if(this.ActiveControl is NumericUpDown) //being passed to numericUpDown in next instance
                this.ActiveControl = aSenderTextbox;
        }

        /// <summary>
        /// Forces the height to 20 and a width of at least 70, then re-fits the inset panel and
        /// right-aligns the spin button. Setting Height or Width inside this handler raises
        /// SizeChanged again, and that second pass finds nothing to change.
        /// </summary>
        private void TimeSpanControl_SizeChanged(object sender, EventArgs e)
        {
            int xHeightToSet = controlSize.Height;
            int xWidthToSet = controlSize.Width;

            Control yCurrentControl = sender as Control;
            if (yCurrentControl != null)
            {
                if (yCurrentControl.Height != xHeightToSet)
                    yCurrentControl.Height = xHeightToSet;

                if (yCurrentControl.Width < xWidthToSet)
                {
                    yCurrentControl.Width = xWidthToSet;
                }

                panel1.Size = new Size(this.Width - 2, this.Height - 2);
                numericUpDown.Left = this.Width - (numericUpDown.Width + 2);
                numericUpDown.Top = 1;

            }
            Invalidate();
        }

        /// <summary>
        /// Builds an open polyline that traces the rectangle clockwise from the top-left. The fifth
        /// point, (0,1), brings the left edge back up next to the start. For example, 69 by 19
        /// gives (0,0), (69,0), (69,19), (0,19), (0,1), then all points are shifted by the left and
        /// top edges.
        /// </summary>
        private static Point[] border_Get(int nLeftEdge, int nTopEdge, int nWidth, int nHeight)
        {
            int nRightEdge = nWidth;
            int nBottomEdge = nHeight;

            Point[] pts = new Point[] // Top, Right, Bottom, Left
            {
                new Point(0, 0),
                new Point(nRightEdge, 0),
                new Point(nRightEdge, nBottomEdge),
                new Point(0, nBottomEdge),
                //To close the rectangle coordinates
                new Point(0, 1)
            };

            for (int i = 0; i < pts.Length; i++)
            {
                pts[i].Offset(nLeftEdge, nTopEdge);
            }

            return pts;
        }

        /// <summary>
        /// Width - 1 and Height - 1 keep the right and bottom lines inside the client area. The pen
        /// is disposed after the single DrawLines call.
        /// </summary>
        private void paint_Border(PaintEventArgs e)
        {
            if (e == null)
                return;

            if (e.Graphics == null)
                return;

            System.Drawing.Pen p = new Pen(BorderColor, 1.0f);

            Point[] pts = border_Get(0, 0, Width - 1, Height - 1);

            e.Graphics.DrawLines(p, pts);

            p.Dispose();
        }

        private void TimeSpanControl_Paint(object sender, PaintEventArgs e)
        {
            paint_Border(e);
        }
        
        /// <summary>
        /// Gives the default box focus when the control first loads, so keys and spin steps work at
        /// once.
        /// </summary>
        private void TimeSpanControl_Load(object sender, EventArgs e)
        {
            this.setFocus(Format);
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Formats any given TimeSpan, not just Value, in the layout of the current format. Units
        /// are joined with a literal ':' and a "." comes before tenths, padded to each box's
        /// current MaxLength. For example, MINS_SECS_MILLISECS with 00:02:05.300 gives "02:05.3".
        /// The full days layout gives days padded to 3, as in "001:02:03:04", with no tenths.
        /// </summary>
        public string GetFormattedValue(TimeSpan tsValue)
        {
            string retVal = string.Empty;

            switch (mFormat)
            {
                case TimeSpanFormat.DAYS:
                    retVal = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
                    break;
                case TimeSpanFormat.HRS:
                    retVal = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
                    break;
                case TimeSpanFormat.MINS:
                    retVal = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString());
                    break;
                case TimeSpanFormat.SECS:
                    retVal = getPaddedString(txtSecs, ((int)tsValue.TotalSeconds).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS:
                    retVal = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" + getPaddedString(txtHrs, tsValue.Hours.ToString());
                    break;
                case TimeSpanFormat.HRS_MINS:
                    retVal = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString()) + ":" + getPaddedString(txtMins, tsValue.Minutes.ToString());
                    break;
                case TimeSpanFormat.MINS_SECS:
                    retVal = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString()) + ":" + getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    break;
                case TimeSpanFormat.MINS_SECS_MILLISECS:
                    retVal = getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":" + getPaddedString(txtSecs, tsValue.Seconds.ToString()) + "."
                                + getPaddedString(txtMilliSecs, (tsValue.Milliseconds / 100).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS_MINS:
                    retVal = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" + getPaddedString(txtHrs, tsValue.Hours.ToString()) + ":"
                                + getPaddedString(txtMins, tsValue.Minutes.ToString());
                    break;
                case TimeSpanFormat.HRS_MINS_SECS:
                    retVal = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString()) + ":" + getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":"
                                + getPaddedString(txtSecs, tsValue.Seconds.ToString());
                    break;
                case TimeSpanFormat.HRS_MINS_SECS_MILLISECS:
                    retVal = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString()) + ":" + getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":"
                                + getPaddedString(txtSecs, tsValue.Seconds.ToString()) + "." + getPaddedString(txtMilliSecs, (tsValue.Milliseconds / 100).ToString());
                    break;
                case TimeSpanFormat.DAYS_HRS_MINS_SECS:
                case TimeSpanFormat.NONE:
                    retVal = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" + getPaddedString(txtHrs, tsValue.Hours.ToString()) + ":"
                                + getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":" + getPaddedString(txtSecs, tsValue.Seconds.ToString()); 
                    break;
            }

            return retVal;
        }
        #endregion

        /// <summary>
        /// Disposes the components container when disposing from code, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. Only the minutes, seconds and tenths boxes, label3, label4 and the spin
        /// button start visible. The days, hours and sign boxes and label1 and label2 are hidden
        /// and placed at negative coordinates. The five numeric boxes share the same six handlers,
        /// while txtSign gets no event handlers here. AutoValidate is disabled on the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtMilliSecs = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtDays = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtSign = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtSecs = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtMins = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.txtHrs = new SkinControls.TimeSpan.NoContextMenuTextBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.txtMilliSecs);
            this.panel1.Controls.Add(this.numericUpDown);
            this.panel1.Controls.Add(this.txtDays);
            this.panel1.Controls.Add(this.txtSign);
            this.panel1.Controls.Add(this.txtSecs);
            this.panel1.Controls.Add(this.txtMins);
            this.panel1.Controls.Add(this.txtHrs);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(70, 24);
            this.panel1.TabIndex = 0;
            // 
            // numericUpDown
            // 
            this.numericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.numericUpDown.Location = new System.Drawing.Point(53, 4);
            this.numericUpDown.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.numericUpDown.Minimum = new decimal(new int[] {
            9999999,
            0,
            0,
            -2147483648});
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(16, 16);
            this.numericUpDown.TabIndex = 19;
            this.numericUpDown.TabStop = false;
            this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-300, -40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = ":";
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-520, -40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = ":";
            this.label2.Visible = false;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = ":";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.SystemColors.Window;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label4.Location = new System.Drawing.Point(39, 4);
            this.label4.MaxLength = 2;
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(3, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = ".";
            // 
            // txtMilliSecs
            // 
            this.txtMilliSecs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMilliSecs.BackColor = System.Drawing.SystemColors.Window;
            this.txtMilliSecs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMilliSecs.Location = new System.Drawing.Point(42, 5);
            this.txtMilliSecs.MaxLength = 2;
            this.txtMilliSecs.Name = "txtMilliSecs";
            this.txtMilliSecs.Size = new System.Drawing.Size(8, 13);
            this.txtMilliSecs.TabIndex = 21;
            this.txtMilliSecs.Text = "0";
            this.txtMilliSecs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
            this.txtMilliSecs.Leave += new System.EventHandler(this.textBox_Leave);
            this.txtMilliSecs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            this.txtMilliSecs.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            this.txtMilliSecs.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtMilliSecs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
            // 
            // txtDays
            // 
            this.txtDays.BackColor = System.Drawing.SystemColors.Window;
            this.txtDays.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDays.Location = new System.Drawing.Point(-15, -50);
            this.txtDays.MaxLength = 3;
            this.txtDays.Name = "txtDays";
            this.txtDays.Size = new System.Drawing.Size(19, 13);
            this.txtDays.TabIndex = 10;
            this.txtDays.Text = "00";
            this.txtDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDays.Visible = false;
            this.txtDays.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
            this.txtDays.Leave += new System.EventHandler(this.textBox_Leave);
            this.txtDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            this.txtDays.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            this.txtDays.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtDays.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
            // 
            // txtSign
            // 
            this.txtSign.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSign.Location = new System.Drawing.Point(-60, -50);
            this.txtSign.MaxLength = 1;
            this.txtSign.Name = "txtSign";
            this.txtSign.Size = new System.Drawing.Size(9, 13);
            this.txtSign.TabIndex = 9;
            this.txtSign.Text = "+";
            this.txtSign.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSign.Visible = false;
            // 
            // txtSecs
            // 
            this.txtSecs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSecs.BackColor = System.Drawing.SystemColors.Window;
            this.txtSecs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSecs.Location = new System.Drawing.Point(25, 5);
            this.txtSecs.MaxLength = 2;
            this.txtSecs.Name = "txtSecs";
            this.txtSecs.Size = new System.Drawing.Size(18, 13);
            this.txtSecs.TabIndex = 13;
            this.txtSecs.Text = "00";
            this.txtSecs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
            this.txtSecs.Leave += new System.EventHandler(this.textBox_Leave);
            this.txtSecs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            this.txtSecs.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            this.txtSecs.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtSecs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
            // 
            // txtMins
            // 
            this.txtMins.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMins.BackColor = System.Drawing.SystemColors.Window;
            this.txtMins.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMins.Location = new System.Drawing.Point(2, 5);
            this.txtMins.MaxLength = 2;
            this.txtMins.Name = "txtMins";
            this.txtMins.Size = new System.Drawing.Size(18, 13);
            this.txtMins.TabIndex = 12;
            this.txtMins.Text = "00";
            this.txtMins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMins.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
            this.txtMins.Leave += new System.EventHandler(this.textBox_Leave);
            this.txtMins.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            this.txtMins.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            this.txtMins.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtMins.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
            // 
            // txtHrs
            // 
            this.txtHrs.BackColor = System.Drawing.SystemColors.Window;
            this.txtHrs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtHrs.Location = new System.Drawing.Point(-370, -50);
            this.txtHrs.MaxLength = 2;
            this.txtHrs.Name = "txtHrs";
            this.txtHrs.Size = new System.Drawing.Size(18, 13);
            this.txtHrs.TabIndex = 11;
            this.txtHrs.Text = "00";
            this.txtHrs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHrs.Visible = false;
            this.txtHrs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textbox_MouseClick);
            this.txtHrs.Leave += new System.EventHandler(this.textBox_Leave);
            this.txtHrs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_KeyPress);
            this.txtHrs.Validating += new System.ComponentModel.CancelEventHandler(this.textbox_Validating);
            this.txtHrs.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtHrs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_KeyDown);
            // 
            // TimeSpanExtControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Name = "TimeSpanExtControl";
            this.Size = new System.Drawing.Size(70, 24);
            this.Load += new System.EventHandler(this.TimeSpanControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeSpanControl_Paint);
            this.SizeChanged += new System.EventHandler(this.TimeSpanControl_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
