/*
 * A composite control for editing a TimeSpan in up to four digit boxes (days, hours, minutes,
 * seconds) with separator labels between them and a borderless spinner at the right edge. The
 * Value setter pushes the span into the boxes through setValue, and typing in a box flows back
 * through textbox_TextChanged, which parses all four boxes into Value. The bStarted flag keeps
 * these two paths from feeding each other. Format decides which boxes resetUI shows and lays out.
 * Arrow keys and the spinner step the focused box's unit in numericUpDown_ValueChanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SkinControls.TimeSpan
{
	using TextBox = System.Windows.Forms.TextBox;

	public partial class TimeSpanControl : UserControl
	{
		/// <summary>
		/// Re-entrancy guard: while true, box text changes are not parsed back into Value, and the
		/// Value setter does not rewrite the boxes.
		/// </summary>
		private bool bStarted;
		private char mSeparator = ':';
		private System.TimeSpan mMinValue = new System.TimeSpan(0, 0, 0, 0);
		/// <summary>
		/// Default upper bound; only the spinner path checks it through isValidValue, so typed
		/// values and direct Value assignments are not clamped.
		/// </summary>
		private System.TimeSpan mMaxValue = new System.TimeSpan(9999999, 23, 59, 59);
		/// <summary>
		/// Fixed layout size: SizeChanged forces the height to 20 and keeps the width at 118 or
		/// more.
		/// </summary>
		private Size controlSize = new Size(118, 20);
		private Color mBorderColor = Color.FromArgb(149, 179, 223);
		private System.TimeSpan mValue = new System.TimeSpan(0, 0, 0, 0);
		private TimeSpanFormat mFormat = TimeSpanFormat.DAYS_HRS_MINS_SECS;
		/// <summary>
		/// Last spinner value seen; numericUpDown_ValueChanged compares against it to tell an up
		/// step from a down step.
		/// </summary>
		private int previousNumericUpDownControlValue = 0;

		public event System.EventHandler ValueChanged = null;

		public System.TimeSpan Value
		{
			get { return mValue; }

			// The span is stored as given, without checking MinValue or MaxValue.
			set
			{
				mValue = value;
				// When TextChanged is already assigning Value (bStarted true), the boxes already
				// hold the typed text, so they are not rewritten; ValueChanged is still raised.
				if (!bStarted)
				{
					// Set before setValue because each box assignment raises TextChanged, which
					// would otherwise parse the half-updated boxes back into Value.
					bStarted = true;
					setValue();
					bStarted = false;
				}
				if (null != ValueChanged)
					ValueChanged(this, new System.EventArgs());
			}
		}

		public System.TimeSpan MaxValue
		{
			get { return mMaxValue; }
			// The new maximum is ignored unless it is strictly greater than the current MinValue.
			set
			{
				System.TimeSpan tsTemp = value;
				if (tsTemp > this.MinValue)
					mMaxValue = value;
				else
					return;
			}
		}

		public System.TimeSpan MinValue
		{
			get { return mMinValue; }
			set
			{
				System.TimeSpan tsTemp = value;
				// Accepted only when below MaxValue and not negative; otherwise the old minimum is
				// kept.
				if ((tsTemp < this.MaxValue) && (tsTemp >= System.TimeSpan.Zero))
				{
					mMinValue = value;
				}
			}
		}

		public TimeSpanControl()
		{
			InitializeComponent();

			// Shrinking from the designer's 122x24 raises SizeChanged, which also lays out the
			// boxes.
			this.Size = controlSize;
			// The panel is inset by one pixel on each side so the border drawn in Paint stays
			// visible around it.
			panel1.Location = new Point(1, 1);
			panel1.Size = new Size(this.Width - 2, this.Height - 2);
			numericUpDown.Top = 1;
			numericUpDown.Left = this.Width - (numericUpDown.Width + 2);
			this.resetUI(this.mFormat);
		}

		public char Separator
		{
			get { return mSeparator; }

			set
			{
				mSeparator = value;
				// Only the labels change; GetFormattedValue still joins with a literal colon.
				setSeparator();
			}
		}

		public Color BorderColor
		{
			get { return mBorderColor; }
			set
			{
				mBorderColor = value;
				this.Invalidate();
			}
		}

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// Child boxes get the colour explicitly so every visible field matches the
				// control.
				base.ForeColor = value;
				txtDays.ForeColor = value;
				txtHrs.ForeColor = value;
				txtMins.ForeColor = value;
				txtSecs.ForeColor = value;
				txtSign.ForeColor = value;
			}
		}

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
				txtSign.BackColor = value;
			}
		}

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
				txtSign.Font = value;
			}
		}

		//Format Property
		public TimeSpanFormat Format
		{
			get { return mFormat; }
			set
			{
				// Boxes are laid out first so setValue fills the boxes that are now visible and
				// uses their new MaxLength for padding.
				mFormat = value;
				resetUI(mFormat);
				// The previous flag is restored rather than cleared, so a change made during a
				// parse does not reopen parsing early; ValueChanged is not raised here.
				bool lbWasStarted = bStarted;
				bStarted = true;
				setValue();
				bStarted = lbWasStarted;
			}
		}

		//Utilities
		private static string getPaddedString(TextBoxBase aTextBox, string aValue)
		{
			// resetUI gives the leftmost box MaxLength 0 and the others 2, so the leftmost box is
			// padded only to two digits and never cut, e.g. "5" becomes "05" and "123" stays
			// "123".
			string ret = aValue;
			if (aTextBox.MaxLength <= 0)
			{
				if (aValue.Length <= 1)
				{
					ret = aValue.PadLeft(2, '0');
				}
			}
			else
			{
				// With MaxLength 2, "7" becomes "07"; a value already at or beyond MaxLength is
				// returned as is.
				ret = aValue.PadLeft(aTextBox.MaxLength, '0');
			}
			return ret;
		}

		//UI State Management
		private void setValue()
		{
			System.TimeSpan ts = this.Value;
			// All boxes are zeroed first so hidden boxes read as 0 when TextChanged later rebuilds
			// the span from all four.
			this.txtSecs.Text = this.txtMins.Text = this.txtHrs.Text = this.txtDays.Text = "00";//reset all to zero(0), just for precautionery

			switch (mFormat)
			{
				case TimeSpanFormat.DAYS:
					// A single-field format shows the whole span in that unit, truncated toward
					// zero, e.g. 1 day 6 hours in DAYS shows "01".
					this.txtDays.Text = getPaddedString(this.txtDays, ((int)ts.TotalDays).ToString());
					break;
				case TimeSpanFormat.HRS:
					this.txtHrs.Text = getPaddedString(this.txtHrs, ((int)ts.TotalHours).ToString());
					break;
				case TimeSpanFormat.MINS:
					this.txtMins.Text = getPaddedString(this.txtMins, ((int)ts.TotalMinutes).ToString());
					break;
				case TimeSpanFormat.SECS:
					this.txtSecs.Text = getPaddedString(this.txtSecs, ((int)ts.TotalSeconds).ToString());
					break;
				case TimeSpanFormat.DAYS_HRS:
					// The leftmost visible box carries the truncated total and the others carry
					// components; 1 day 2 hours 5 minutes in HRS_MINS shows "26" and "05".
					this.txtHrs.Text = getPaddedString(this.txtHrs, ts.Hours.ToString());
					this.txtDays.Text = getPaddedString(this.txtDays, ((int)ts.TotalDays).ToString());
					break;

				case TimeSpanFormat.HRS_MINS:
					this.txtMins.Text = getPaddedString(this.txtMins, ts.Minutes.ToString());
					this.txtHrs.Text = getPaddedString(this.txtHrs, ((int)ts.TotalHours).ToString());
					break;
				case TimeSpanFormat.MINS_SECS:
					this.txtSecs.Text = getPaddedString(this.txtSecs, ts.Seconds.ToString());
					this.txtMins.Text = getPaddedString(this.txtMins, ((int)ts.TotalMinutes).ToString());
					break;

				case TimeSpanFormat.DAYS_HRS_MINS:
					this.txtMins.Text = getPaddedString(this.txtMins, ts.Minutes.ToString());
					this.txtHrs.Text = getPaddedString(this.txtHrs, ts.Hours.ToString());
					this.txtDays.Text = getPaddedString(this.txtDays, ((int)ts.TotalDays).ToString());
					break;
				case TimeSpanFormat.HRS_MINS_SECS:
					this.txtSecs.Text = getPaddedString(this.txtSecs, ts.Seconds.ToString());
					this.txtMins.Text = getPaddedString(this.txtMins, ts.Minutes.ToString());
					this.txtHrs.Text = getPaddedString(this.txtHrs, ((int)ts.TotalHours).ToString());
					break;
				case TimeSpanFormat.DAYS_HRS_MINS_SECS:
				case TimeSpanFormat.NONE:
					this.txtSecs.Text = getPaddedString(this.txtSecs, ts.Seconds.ToString());
					this.txtMins.Text = getPaddedString(this.txtMins, ts.Minutes.ToString());
					this.txtHrs.Text = getPaddedString(this.txtHrs, ts.Hours.ToString());
					this.txtDays.Text = getPaddedString(this.txtDays, ((int)ts.TotalDays).ToString());
					break;
			}
		}

		private void resetUI(TimeSpanFormat aFormat)
		{
			label1.Visible = false;
			label2.Visible = false;
			label3.Visible = false;

			Size labelSize = new Size(16, 13);

			//Bring the textboxes and separators in the middle on the control
			int lTextboxHeight = (this.Height - this.txtDays.Height) / 2;
			int labelTopValue = ((this.Height - label1.Height) / 2);
			switch (aFormat)
			{
				case TimeSpanFormat.DAYS:
					// One box fills the space from x=4 up to just left of the spinner,
					// right-aligned with no length limit.
					setTextBoxSettings(txtDays, new Point(4, lTextboxHeight), new Size(this.Width - (this.numericUpDown.Width + 6), this.Height), HorizontalAlignment.Right, 0);
					setVisibleProp(true, false, false, false);
					break;
				case TimeSpanFormat.HRS:
					setTextBoxSettings(txtHrs, new Point(4, lTextboxHeight), new Size(this.Width - (this.numericUpDown.Width + 6), this.Height), HorizontalAlignment.Right, 0);
					setVisibleProp(false, true, false, false);
					break;
				case TimeSpanFormat.MINS:
					setTextBoxSettings(txtMins, new Point(4, lTextboxHeight), new Size(this.Width - (this.numericUpDown.Width + 6), this.Height), HorizontalAlignment.Right, 0);
					setVisibleProp(false, false, true, false);
					break;
				case TimeSpanFormat.SECS:
					setTextBoxSettings(txtSecs, new Point(4, lTextboxHeight), new Size(this.Width - (this.numericUpDown.Width + 6), this.Height), HorizontalAlignment.Right, 0);
					setVisibleProp(false, false, false, true);
					break;


				case TimeSpanFormat.DAYS_HRS:
					// Multi-field layouts are built from the spinner leftwards: the smallest unit
					// gets a 16-pixel box with a two-digit limit, a label goes left of it, and the
					// leftmost box stretches from x=4 up to 6 pixels before the last label.
					Point hrPoint = new Point();
					hrPoint.X = this.numericUpDown.Left - labelSize.Width;
					hrPoint.Y = lTextboxHeight;
					setTextBoxSettings(txtHrs, hrPoint, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = hrPoint.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point dayPoint = new Point(4, lTextboxHeight);
					Size daySize = new Size(label1.Left - 6, this.Height);
					setTextBoxSettings(txtDays, dayPoint, daySize, HorizontalAlignment.Right, 0);

					setVisibleProp(true, true, false, false);
					break;
				case TimeSpanFormat.HRS_MINS:
					Point minPoint = new Point();
					minPoint.X = this.numericUpDown.Left - labelSize.Width;
					minPoint.Y = lTextboxHeight;
					setTextBoxSettings(txtMins, minPoint, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = minPoint.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point hourPoint = new Point(4, lTextboxHeight);
					Size hourSize = new Size(label1.Left - 6, this.Height);
					setTextBoxSettings(txtHrs, hourPoint, hourSize, HorizontalAlignment.Right, 0);

					setVisibleProp(false, true, true, false);
					break;
				case TimeSpanFormat.MINS_SECS:
					Point secPoint = new Point();
					secPoint.X = this.numericUpDown.Left - labelSize.Width;
					secPoint.Y = lTextboxHeight;
					setTextBoxSettings(txtSecs, secPoint, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = secPoint.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point minPointMinsSec = new Point(4, lTextboxHeight);
					Size minSizeminsSec = new Size(label1.Left - 6, this.Height);
					setTextBoxSettings(txtMins, minPointMinsSec, minSizeminsSec, HorizontalAlignment.Right, 0);

					setVisibleProp(false, false, true, true);
					break;

				case TimeSpanFormat.DAYS_HRS_MINS:
					Point thirdPoint = new Point();
					thirdPoint.X = this.numericUpDown.Left - labelSize.Width;
					thirdPoint.Y = lTextboxHeight;
					setTextBoxSettings(txtMins, thirdPoint, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = thirdPoint.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point secondPoint = new Point();
					secondPoint.X = label1.Left - labelSize.Width;
					secondPoint.Y = lTextboxHeight;
					setTextBoxSettings(txtHrs, secondPoint, labelSize, HorizontalAlignment.Center, 2);

					label2.Left = secondPoint.X - label2.Width;
					label2.Top = labelTopValue;
					label2.Visible = true;

					Point firstPoint = new Point(4, lTextboxHeight);
					Size firstrSize = new Size(label2.Left - 6, this.Height);
					setTextBoxSettings(txtDays, firstPoint, firstrSize, HorizontalAlignment.Right, 0);

					setVisibleProp(true, true, true, false);
					break;

				case TimeSpanFormat.HRS_MINS_SECS:
					Point secPointHrsMinSec = new Point();
					secPointHrsMinSec.X = this.numericUpDown.Left - labelSize.Width;
					secPointHrsMinSec.Y = lTextboxHeight;
					setTextBoxSettings(txtSecs, secPointHrsMinSec, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = secPointHrsMinSec.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point minPointHrsMinSec = new Point();
					minPointHrsMinSec.X = label1.Left - labelSize.Width;
					minPointHrsMinSec.Y = lTextboxHeight;
					setTextBoxSettings(txtMins, minPointHrsMinSec, labelSize, HorizontalAlignment.Center, 2);

					label2.Left = minPointHrsMinSec.X - label2.Width;
					label2.Top = labelTopValue;
					label2.Visible = true;

					Point hrPointHrsMinSec = new Point(4, lTextboxHeight);
					Size hrSizeHrsMinSec = new Size(label2.Left - 6, this.Height);
					setTextBoxSettings(txtHrs, hrPointHrsMinSec, hrSizeHrsMinSec, HorizontalAlignment.Right, 0);

					setVisibleProp(false, true, true, true);
					break;


				case TimeSpanFormat.DAYS_HRS_MINS_SECS:
				case TimeSpanFormat.NONE:
					// At width 118 with the spinner at x=100 and 10-pixel labels, seconds sit at
					// 84, minutes at 58 and hours at 32, leaving the days box 16 pixels wide
					// starting at 4.
					Point point = new Point();
					point.X = this.numericUpDown.Left - labelSize.Width;
					point.Y = lTextboxHeight;
					setTextBoxSettings(txtSecs, point, labelSize, HorizontalAlignment.Center, 2);

					label1.Left = point.X - label1.Width;
					label1.Top = labelTopValue;
					label1.Visible = true;

					Point point2 = new Point();
					point2.X = label1.Left - labelSize.Width;
					point2.Y = lTextboxHeight;
					setTextBoxSettings(txtMins, point2, labelSize, HorizontalAlignment.Center, 2);

					label2.Left = point2.X - label2.Width;
					label2.Top = labelTopValue;
					label2.Visible = true;

					Point point3 = new Point();
					point3.X = label2.Left - labelSize.Width;
					point3.Y = lTextboxHeight;
					setTextBoxSettings(txtHrs, point3, labelSize, HorizontalAlignment.Center, 2);

					label3.Left = point3.X - label3.Width;
					label3.Top = labelTopValue;
					label3.Visible = true;

					Point point4 = new Point(4, lTextboxHeight);
					Size size = new Size(label3.Left - 6, this.Height);
					setTextBoxSettings(txtDays, point4, size, HorizontalAlignment.Right, 0);

					setVisibleProp(true, true, true, true);
					break;
			}
		}

		/// <summary>
		/// Focuses and selects the rightmost visible box, the smallest unit, so typing or stepping
		/// starts there.
		/// </summary>
		private void setFocus(TimeSpanFormat aFormat)
		{
			switch (aFormat)
			{
				case TimeSpanFormat.DAYS:
					this.txtDays.Focus();
					this.txtDays.SelectAll();
					break;

				case TimeSpanFormat.HRS:
				case TimeSpanFormat.DAYS_HRS:
					this.txtHrs.Focus();
					this.txtHrs.SelectAll();
					break;
				case TimeSpanFormat.MINS:
				case TimeSpanFormat.HRS_MINS:
				case TimeSpanFormat.DAYS_HRS_MINS:
					this.txtMins.Focus();
					this.txtMins.SelectAll();
					break;
				case TimeSpanFormat.SECS:
				case TimeSpanFormat.MINS_SECS:
				case TimeSpanFormat.HRS_MINS_SECS:
				case TimeSpanFormat.DAYS_HRS_MINS_SECS:
				case TimeSpanFormat.NONE:
					this.txtSecs.Focus();
					this.txtSecs.SelectAll();
					break;
			}
		}

		private void setVisibleProp(bool bDays, bool bHrs, bool bMins, bool bSecs)
		{
			this.txtDays.Visible = bDays;
			this.txtHrs.Visible = bHrs;
			this.txtMins.Visible = bMins;
			this.txtSecs.Visible = bSecs;
		}

		/// <summary>
		/// MaxLength 0 marks the leftmost box, which getPaddedString pads only to two digits.
		/// </summary>
		private static void setTextBoxSettings(TextBox aTextbox, Point aLocation, Size aSize, HorizontalAlignment aTextAlignment, int aTextMaxLen)
		{
			aTextbox.Size = aSize;
			aTextbox.Location = aLocation;
			aTextbox.TextAlign = aTextAlignment;
			aTextbox.MaxLength = aTextMaxLen;
		}

		private void setSeparator()
		{
			label1.Text = System.Convert.ToString(mSeparator);
			label2.Text = System.Convert.ToString(mSeparator);
			label3.Text = System.Convert.ToString(mSeparator);
		}

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		private bool isValidValue(System.TimeSpan aTimeSpanValue)
		{
			if (aTimeSpanValue >= mMinValue && aTimeSpanValue <= mMaxValue)
				return true;
			else
				return false;
		}

		//Events
		private void numericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// When nothing inside is focused, or the spinner itself is, focus goes to the
			// smallest-unit box so the step has a field to apply to.
			if (this.ActiveControl == null || (this.ActiveControl != null && this.ActiveControl is NumericUpDown))
				setFocus(this.mFormat);

			int currentValue = System.Convert.ToInt32(this.numericUpDown.Value);
			bool isUpArrow;
			bool isDownArrow;
			// The spinner only supplies direction: going from 3 to 4 is up, 4 to 3 is down; a zero
			// difference counts as down.
			if ((currentValue - previousNumericUpDownControlValue) > 0)
			{
				isUpArrow = true;
				isDownArrow = false;
			}
			else
			{
				isUpArrow = false;
				isDownArrow = true;
			}

			TextBox loActiveTextbox = this.ActiveControl as TextBox;
			if (loActiveTextbox != null)
			{
				loActiveTextbox.SelectAll();
				// The span is rebuilt from every box rather than taken from Value, so edits not
				// yet parsed are included; empty boxes count as zero.
				int loSecs = System.Convert.ToInt32(string.IsNullOrEmpty(txtSecs.Text) ? "0" : txtSecs.Text);
				int loMins = System.Convert.ToInt32(string.IsNullOrEmpty(txtMins.Text) ? "0" : txtMins.Text);
				int loHrs = System.Convert.ToInt32(string.IsNullOrEmpty(txtHrs.Text) ? "0" : txtHrs.Text);
				int loDays = System.Convert.ToInt32(string.IsNullOrEmpty(txtDays.Text) ? "0" : txtDays.Text);

				System.TimeSpan ts = new System.TimeSpan(loDays, loHrs, loMins, loSecs);
				if (this.txtSign.Text == "-")
					ts = ts.Negate();

				// Stepping while the sign box is active flips the sign instead of adding a unit.
				if (string.CompareOrdinal(loActiveTextbox.Name, "txtSign") == 0)
				{
					ts = ts.Negate();
				}
				else
				{
					System.TimeSpan loDelta = new System.TimeSpan();
					// The step is one unit of the active box: one day, hour, minute or second; any
					// other active box gives a zero step.
					if (string.CompareOrdinal(loActiveTextbox.Name, "txtDays") == 0)
						loDelta = new System.TimeSpan(1, 0, 0, 0);
					else if (string.CompareOrdinal(loActiveTextbox.Name, "txtHrs") == 0)
						loDelta = new System.TimeSpan(0, 1, 0, 0);
					else if (string.CompareOrdinal(loActiveTextbox.Name, "txtMins") == 0)
						loDelta = new System.TimeSpan(0, 0, 1, 0);
					else if (string.CompareOrdinal(loActiveTextbox.Name, "txtSecs") == 0)
						loDelta = new System.TimeSpan(0, 0, 0, 1);

					if (isUpArrow)
						ts = ts.Add(loDelta);
					else if (isDownArrow)
						ts = ts.Subtract(loDelta);
				}

				// A step that would leave the MinValue..MaxValue range is dropped, leaving Value
				// unchanged.
				if (isValidValue(ts))
				{
					this.Value = ts;
				}

				// Padding to MaxLength leaves the leftmost box untouched, since its MaxLength is
				// 0.
				loActiveTextbox.Text = loActiveTextbox.Text.PadLeft(loActiveTextbox.MaxLength, '0');
			}

			previousNumericUpDownControlValue = currentValue;
			// This is raised in addition to the one the Value setter raises when the step was
			// accepted.
			if (null != ValueChanged)
				ValueChanged(this, new System.EventArgs());
		}

		private void textbox_TextChanged(object sender, System.EventArgs e)
		{
			// Skipped while setValue or the Value setter is writing the boxes, so only user edits
			// are parsed.
			if (!bStarted)
			{
				System.TimeSpan ts;
				try
				{
					// Empty boxes count as zero, so clearing a box mid-edit gives a valid span.
					int days = string.IsNullOrEmpty(this.txtDays.Text) ? 0 : System.Convert.ToInt32(this.txtDays.Text);
					int hrs = string.IsNullOrEmpty(this.txtHrs.Text) ? 0 : System.Convert.ToInt32(this.txtHrs.Text);
					int mins = string.IsNullOrEmpty(this.txtMins.Text) ? 0 : System.Convert.ToInt32(this.txtMins.Text);
					int secs = string.IsNullOrEmpty(this.txtSecs.Text) ? 0 : System.Convert.ToInt32(this.txtSecs.Text);

					ts = new System.TimeSpan(days, hrs, mins, secs);
				}
				catch (System.OverflowException oe)
				{
					System.Console.WriteLine(oe.Message); //Integer cannot exceed 2147483647.
					ts = this.Value;
					this.setValue();
				}
				catch (System.ArgumentOutOfRangeException aoe)
				{
					System.Console.WriteLine(aoe.Message);
					ts = this.Value;
					this.setValue();
				}
				if (this.txtSign.Text == "-")
					ts = ts.Negate();
				// Assigning with the guard set raises ValueChanged without setValue rewriting the
				// box being typed in.
				bStarted = true;
				this.Value = ts;
				bStarted = false;
			}

			TextBox loTextBox = sender as TextBox;
			if (loTextBox != null)
			{
				if (loTextBox == txtDays &&
					(mFormat == TimeSpanFormat.NONE ||
					mFormat == TimeSpanFormat.DAYS_HRS_MINS_SECS))
				{
					// In the four-field layout the control widens by 6 pixels for each days digit
					// beyond three, e.g. "12345" gives 118 + 2*6 = 130; the resize relays out and
					// gives the days box the extra room.
					int loMinWidth = 118;
					if (loTextBox.Text.Length > 3)
						loMinWidth = loMinWidth + ((loTextBox.Text.Length - 3) * 6);

					this.Width = loMinWidth;
				}
			}
		}

		private void textbox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int secs = System.Convert.ToInt32(this.txtSecs.Text);
			int mins = System.Convert.ToInt32(this.txtMins.Text);
			int hrs = System.Convert.ToInt32(this.txtHrs.Text);
			int days = System.Convert.ToInt32(this.txtDays.Text);

			System.TimeSpan ts = new System.TimeSpan(days, hrs, mins, secs);
			if (this.txtSign.Text == "-")
				ts = ts.Negate();
			if (this.isValidValue(ts) == false)
			{
			}
		}

		private void textbox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox loTextBox = sender as TextBox;
			// Arrow keys move the spinner instead of the caret; the resulting ValueChanged
			// performs the step on this box, which stays focused.
			if (e.KeyCode == Keys.Down)
			{
				this.numericUpDown.Value--;
				if (loTextBox != null)
					loTextBox.SelectAll();
			}
			else if (e.KeyCode == Keys.Up)
			{
				this.numericUpDown.Value++;
				if (loTextBox != null)
					loTextBox.SelectAll();
			}
		}

		private void textbox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			TextBox loTextBox = sender as TextBox;
			if (loTextBox != null)
			{
				if (string.CompareOrdinal(loTextBox.Name, "txtSign") == 0)
				{
					if (e.KeyChar != '+' &&
						e.KeyChar != '-')
					{
						// Keys.None is zero, so the character becomes '\0' and the box inserts
						// nothing.
						e.KeyChar = System.Convert.ToChar(Keys.None);
					}
				}
				else
				{
					// Only digits and Backspace get through to the unit boxes.
					if (char.IsDigit(e.KeyChar)
						|| e.KeyChar == System.Convert.ToChar(Keys.Back))
					{
					}
					else
					{
						e.KeyChar = System.Convert.ToChar(Keys.None);
					}
				}
			}
		}

		private void textbox_MouseClick(object sender, MouseEventArgs e)
		{
			TextBox loActiveTextbox = this.ActiveControl as TextBox;
			// A click selects the whole field so the next digits replace it.
			if (loActiveTextbox != null)
				loActiveTextbox.SelectAll();
		}

		private void textBox_Leave(object sender, System.EventArgs e)
		{
			TextBox loTextBox = sender as TextBox;
			if (loTextBox != null)
			{
				if (string.CompareOrdinal(loTextBox.Name, "txtSign") != 0)
				{
					// The sign box is not padded; unit boxes are zero-padded as focus leaves them.
					loTextBox.Text = getPaddedString(loTextBox, loTextBox.Text);
				}

				loTextBox.DeselectAll();
			}

			// When focus went to the spinner, it is handed back to the box that lost it so the
			// step applies to that field.
			if (this.ActiveControl is NumericUpDown)
				this.ActiveControl = loTextBox;
		}

		private void TimeSpanControl_SizeChanged(object sender, System.EventArgs e)
		{
			int ctrHght = controlSize.Height;
			int ctrWidth = controlSize.Width;

			Control ctrDateTime = sender as Control;
			if (ctrDateTime != null)
			{
				// Height is pinned to 20 and width kept at 118 or more; these assignments raise
				// SizeChanged again, which repeats the work below.
				if (ctrDateTime.Height != ctrHght)
					ctrDateTime.Height = ctrHght;
				if (ctrDateTime.Width < ctrWidth)
				{
					ctrDateTime.Width = ctrWidth;
				}

				// The panel stays inset by one pixel and the spinner stays 2 pixels from the right
				// edge, as in the constructor.
				this.panel1.Size = new Size(this.Width - 2, this.Height - 2);
				this.numericUpDown.Left = this.Width - (this.numericUpDown.Width + 2);
				this.numericUpDown.Top = 1;
			}

			// The layout depends on Width and the spinner position, so it is rebuilt after every
			// resize, and the border is redrawn.
			this.resetUI(mFormat);
			this.Invalidate();
		}

		private static Point[] border_Get(int nLeftEdge, int nTopEdge, int nWidth, int nHeight)
		{
			// The width and height arguments are used directly as right and bottom coordinates.
			int nRight = nWidth;
			int nBottom = nHeight;

			Point[] aPoints = {
            	new Point( 0, 0 ),
            	new Point( nRight, 0 ),
                new Point( nRight, nBottom ),
                new Point( 0, nBottom ),
                /*
                 * The line from the end to the beginning
                 * (0, 0 ) again.  However, if it is the exact
                 * same spot, DrawLines silently fails (it
                 * doesn't draw anything).  Therefore, I
                 * have to put this little hack in place.
                 */
                new Point( 0, 1 )
            };
			for (int nIndex = 0; nIndex < aPoints.Length; nIndex++)
			{
				aPoints[nIndex].Offset(nLeftEdge, nTopEdge);
			}
			return aPoints;
		}

		private void paint_Border(PaintEventArgs e)
		{
			if (e == null)
				return;

			//paint any borders we should have
			if (e.Graphics == null)
				return;

			Pen pen = new Pen(this.BorderColor, 1);
			// Passing Width-1 and Height-1 puts the border on the last visible column and row; at
			// 118x20 the corners are (0,0), (117,0), (117,19) and (0,19).
			Point[] aPointsControl = border_Get(0, 0, this.Width - 1, this.Height - 1);
			e.Graphics.DrawLines(pen, aPointsControl);
			// The pen is created per paint and released once the lines are drawn.
			pen.Dispose();
		}

		private void TimeSpanControl_Paint(object sender, PaintEventArgs e)
		{
			paint_Border(e);
		}

		private void TimeSpanControl_Load(object sender, System.EventArgs e)
		{
			setFocus(this.mFormat);
		}


		/// <summary>
		/// Formats any span with the current Format and the boxes' padding rules, without changing
		/// Value or the boxes; 1 day 2 hours 3 minutes 4 seconds in the four-field format gives
		/// "01:02:03:04".
		/// </summary>
		public string GetFormattedValue(System.TimeSpan tsValue)
		{
			string lsValue = string.Empty;
			switch (mFormat)
			{
				case TimeSpanFormat.DAYS:
					lsValue = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString());
					break;
				case TimeSpanFormat.HRS:
					lsValue = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString());
					break;
				case TimeSpanFormat.MINS:
					lsValue = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString());
					break;
				case TimeSpanFormat.SECS:
					lsValue = getPaddedString(txtSecs, ((int)tsValue.TotalSeconds).ToString());
					break;

				case TimeSpanFormat.DAYS_HRS:
					// Parts are always joined with a colon, regardless of Separator.
					lsValue = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" +
							  getPaddedString(txtHrs, tsValue.Hours.ToString());
					break;
				case TimeSpanFormat.HRS_MINS:
					lsValue = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString()) + ":" +
							  getPaddedString(txtMins, tsValue.Minutes.ToString());
					break;
				case TimeSpanFormat.MINS_SECS:
					lsValue = getPaddedString(txtMins, ((int)tsValue.TotalMinutes).ToString()) + ":" +
							  getPaddedString(txtSecs, tsValue.Seconds.ToString());
					break;

				case TimeSpanFormat.DAYS_HRS_MINS:
					lsValue = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" +
							  getPaddedString(txtHrs, tsValue.Hours.ToString()) + ":" +
							  getPaddedString(txtMins, tsValue.Minutes.ToString());
					break;
				case TimeSpanFormat.HRS_MINS_SECS:
					lsValue = getPaddedString(txtHrs, ((int)tsValue.TotalHours).ToString()) + ":" +
							  getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":" +
							  getPaddedString(txtSecs, tsValue.Seconds.ToString());
					break;
				case TimeSpanFormat.DAYS_HRS_MINS_SECS:
				case TimeSpanFormat.NONE:
					lsValue = getPaddedString(txtDays, ((int)tsValue.TotalDays).ToString()) + ":" +
							  getPaddedString(txtHrs, tsValue.Hours.ToString()) + ":" +
							  getPaddedString(txtMins, tsValue.Minutes.ToString()) + ":" +
							  getPaddedString(txtSecs, tsValue.Seconds.ToString());
					break;
			}
			return lsValue;
		}
	}
}
