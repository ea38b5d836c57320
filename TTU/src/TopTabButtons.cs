/*
 * A bar of six fixed buttons whose selection is tracked as an index into a list of the buttons'
 * window handles, recorded at construction. Callers assign categories with UpdateButtons, which
 * shows one button per enum value. They then select a button by index through SelectedIndex or by
 * category through SelectButton. Clicks and code selection both pass through
 * customTopButton_Click, which sets the IsSelected flags and either raises SelectedIndexChanged
 * directly or goes through the setter. The setter raises SelectedIndexChanging first, where a
 * handler can cancel and restore the previous index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TTU
{
	/// <summary>
	/// User control button selection bar
	/// </summary>
	public class TopTabButtons : UserControl
	{
		#region private members

		/// <summary>
		/// -1 means no button is selected; SelectButton(Enum) and UpdateButtons reset it to -1 so
		/// that the next selection counts as a change.
		/// </summary>
		int m_selectedIndex = -1;
        private CustomTopButton customTopButton1;
        private CustomTopButton customTopButton2;
        private CustomTopButton customTopButton3;
        private CustomTopButton customTopButton4;
        private CustomTopButton customTopButton5;
        private CustomTopButton customTopButton6;
        private FlowLayoutPanel flpTopButtons;
        /// <summary>
        /// Holds the window handles of the six buttons in display order; a button's position here
        /// is its index. The initial capacity of 4 grows as the six handles are added.
        /// </summary>
        private readonly ArrayList _ctrlPointers = new ArrayList(4);
        private ToolTip tooltip;
        private System.ComponentModel.IContainer components = null;

		#endregion

		#region public methods

        public TopTabButtons()
        {
            //Need to do this or the button images will be super pixilated like they aren't 
            //getting opengl or DirectX to composite
            SetStyle(ControlStyles.DoubleBuffer, true);

            // Must run first because the next two calls read the buttons it creates; reading
            // Handle in initializeIndex creates each button's window handle.
            InitializeComponent();

            addClickEvents();
            initializeIndex();

            // Runs after the handle list exists: the setter moves from -1 to 0 and clicks the
            // first button through SelectButton.
            SelectedIndex = 0;
        }

		/// <summary>
		/// Records the handles of the buttons in display order
		/// </summary>
        private void initializeIndex()
        {
            _ctrlPointers.Add(this.customTopButton1.Handle);
            _ctrlPointers.Add(this.customTopButton2.Handle);
            _ctrlPointers.Add(this.customTopButton3.Handle);
            _ctrlPointers.Add(this.customTopButton4.Handle);
            _ctrlPointers.Add(this.customTopButton5.Handle);
            _ctrlPointers.Add(this.customTopButton6.Handle);
        }

        private void SetVisisbleToButtons(bool a_visible)
        {
            // Covers every control in the panel, not only CustomTopButton instances.
            foreach (Control ctrl in this.flpTopButtons.Controls)
                ctrl.Visible = a_visible;
        }


		/// <summary>
		/// method to select a button based on enum
		/// </summary>
		/// <param name="a_ButtonEnum"></param>
		public bool SelectButton(Enum a_ButtonEnum)
		{
            bool returnVal = false;
            foreach (Control ctrl in this.flpTopButtons.Controls)
            {
                if (ctrl is CustomTopButton)
                {
                    // object.Equals matches only an enum of the same type and value; hidden
                    // buttons are searched too.
                    if (object.Equals(((CustomTopButton)ctrl).ButtonEnum, a_ButtonEnum))
                    {
                        // Clearing the index first makes the click handler see a change, so it
                        // goes through the setter and raises both events even if this button was
                        // already selected.
                        m_selectedIndex = -1;
                        customTopButton_Click(ctrl, EventArgs.Empty);
                        returnVal = true;
                        break;
                    }
                }
            }
            return returnVal;
		}

        /// <summary>
		/// Returns the custom button at a specified index
		/// </summary>
		/// <param name="a_Index"></param>
		/// <returns></returns>
        private CustomTopButton GetCustomButton(int a_Index)
        {
            CustomTopButton returnBtn = null;
            // A negative index returns null; an index of 6 or more makes the ArrayList indexer
            // throw ArgumentOutOfRangeException.
            if (a_Index > -1)
            {
                foreach (Control ctrl in this.flpTopButtons.Controls)
                {
                    if (ctrl.Handle == (IntPtr)this._ctrlPointers[a_Index])
                    {
                        returnBtn = (CustomTopButton)ctrl;
                    }
                }
            }
            return returnBtn;
        }

        /// <summary>
		/// This method allows the calling class to update the buttons avaialble for this button bar
		/// </summary>
		/// <param name="a_Enums">Collection of enums that will be assigned to a custom button</param>
		public void UpdateButtons(ArrayList a_Enums)
		{
            // The panel stays hidden while the buttons are reassigned and is shown again at the
            // end.
            this.flpTopButtons.Visible = false;
            // All buttons are hidden here, and setting ButtonEnum below shows each one given a
            // category; selection is cleared so a later SelectedIndex or SelectButton call raises
            // events.
            SetVisisbleToButtons(false);
            #region initialize buttons

            m_selectedIndex = -1;
            int i = 0;

            foreach (Enum b in a_Enums)
            {
                // The i-th enum goes to the i-th button in handle order; a seventh enum reaches
                // GetCustomButton(6), which throws.
                CustomTopButton tb = GetCustomButton(i);
                // i is incremented before the assignment, so DisplayIndex is 1-based: the first
                // enum gives button 0 a DisplayIndex of 1.
                tb.DisplayIndex = i = i + 1;
                tb.ButtonEnum = b;
                tooltip.SetToolTip(tb, Melremex.TracerTU.Enums.TEnumInfo.GetTooltipText(b));
            }

            #endregion
            this.flpTopButtons.Visible = true;
		}

		#endregion

		#region properties
		/// <summary>
		/// current selected item index
		/// </summary>
		[Description("current selected item index")]
		public int SelectedIndex
		{
			get
			{ return m_selectedIndex; }
			set
			{
				// Equal values, and values outside 0 to 5, are ignored without raising any event.
				if (m_selectedIndex != value)
				{
					if (value > -1 && value < 6)
					{
						int oldSelectedIndex = m_selectedIndex;
						// The new index is stored before SelectedIndexChanging fires, so handlers
						// already read it from SelectedIndex; a Cancel puts the old value back.
						m_selectedIndex = value;

						this.OnSelectedIndexChanging(this, new TopButtonBarIndexChangingEventArgs(oldSelectedIndex, value));
						// Clicks the button at the stored index; the click handler finds that
						// index already stored and raises SelectedIndexChanged with equal old and
						// new values. After a Cancel back to a valid index, this marks the old
						// button as selected again.
						SelectButton();
						// Skipped when the change was cancelled. Going from 2 to 4, handlers see
						// Changing(2,4), then Changed(4,4) from the click, then Changed(2,4).
						if (oldSelectedIndex != m_selectedIndex)
							this.OnSelectedIndexChanged(this, new TopButtonBarIndexChangedEventArgs(oldSelectedIndex, m_selectedIndex));
					}
				}
			}
		}

		/// <summary>
		/// Returns a reference to the currently selected category
		/// </summary>
		public Enum SelectedCategory
		{
			get	{
                // While SelectedIndex is -1, as it is right after UpdateButtons, GetCustomButton
                // returns null and reading ButtonEnum throws NullReferenceException.
                return GetCustomButton(this.SelectedIndex).ButtonEnum;			
			}
		}

		#endregion

		#region events

		#region SelectedIndexChanging
		public delegate void SelectedIndexChangingHandler(object sender, TopButtonBarIndexChangingEventArgs e);
		public event SelectedIndexChangingHandler SelectedIndexChanging;
		public virtual void OnSelectedIndexChanging(object sender, TopButtonBarIndexChangingEventArgs e)
		{
			if (SelectedIndexChanging != null)
			{
				SelectedIndexChanging(sender, e);
			}
			// Checked after all handlers have run, so any one of them setting Cancel restores the
			// index that the setter stored before raising this event.
			if (e.Cancel)
			{
				m_selectedIndex = e.OldSelectedIndex;
			}
		}

		#endregion
																	
		#region SelectedIndexChanged

		public delegate void SelectedIndexChangedHandler(object sender, TopButtonBarIndexChangedEventArgs e);
		public event SelectedIndexChangedHandler SelectedIndexChanged;
		public virtual void OnSelectedIndexChanged(object sender, TopButtonBarIndexChangedEventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(sender, e);
		}

		#endregion

		#endregion

        /// <summary>
		/// registers the click event for all supported buttons
		/// </summary>
		private void addClickEvents()
		{
			// Hidden buttons keep the handler, so they are wired for when UpdateButtons shows
			// them.
			foreach (Control ctrl in this.flpTopButtons.Controls)
			{
				if (ctrl is CustomTopButton)
				{
					ctrl.Click += new
					System.EventHandler(customTopButton_Click);
				}
			}
		}

		/// <summary>
		/// Selects the current selected button via code
		/// </summary>
		private void SelectButton()
		{
          
			// Checks -1 and the handle count before indexing the list, then simulates a click on
			// the button whose handle matches.
			if (SelectedIndex != -1 &&  SelectedIndex < _ctrlPointers.Count)
			{
                foreach (Control ctrl in this.flpTopButtons.Controls)
                {
                    if (ctrl.Handle == (IntPtr)this._ctrlPointers[m_selectedIndex])
                    {
                        customTopButton_Click(ctrl, EventArgs.Empty);
                    }            
                }
			
			}
		}

		/// <summary>
		/// the click event of the buttons
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customTopButton_Click(object sender, EventArgs e)
		{
			if (sender is CustomTopButton)
			{
				CustomTopButton ctb = (CustomTopButton) sender;
				// Marking the clicked button and clearing every other one leaves exactly one
				// button selected.
				ctb.IsSelected = true;

                foreach (Control ctrl in this.flpTopButtons.Controls)
                {
                    if ((ctrl is CustomTopButton) && (ctrl != ctb))
                    {
                        ((CustomTopButton)ctrl).IsSelected = false;
                    }
                }
				
				// The position of the sender's handle gives the index; IntPtr compares by value,
				// so the boxed handles match.
				int index = this._ctrlPointers.IndexOf(ctb.Handle);

				// When the setter is reached, its SelectButton call enters this handler again with
				// the new index already stored. That call takes this equal branch, so the
				// recursion stops after one level.
				if (m_selectedIndex == index)
				{
					//If button is clicked but no index change occurs
					//still need to raise this event for paint to happen.
					this.OnSelectedIndexChanged(this, 
						new TopButtonBarIndexChangedEventArgs(m_selectedIndex, index));
				}
				else
				{
					//This setter will raise buttonselectedindexchanged event
					this.SelectedIndex = index;
				}
			}
		}

		#region Windows Auto Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
                if (flpTopButtons != null)
                    flpTopButtons.Dispose();
			}
			// Control.Dispose also disposes the control's child controls, which include the panel
			// and its buttons.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.flpTopButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tooltip = new System.Windows.Forms.ToolTip();
            this.customTopButton1 = new TTU.CustomTopButton();
            this.customTopButton2 = new TTU.CustomTopButton();
            this.customTopButton3 = new TTU.CustomTopButton();
            this.customTopButton4 = new TTU.CustomTopButton();
            this.customTopButton5 = new TTU.CustomTopButton();
            this.customTopButton6 = new TTU.CustomTopButton();
            this.flpTopButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpTopButtons
            // 
            this.flpTopButtons.AutoSize = true;
            this.flpTopButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpTopButtons.BackColor = System.Drawing.Color.LightGray;
            this.flpTopButtons.Controls.Add(this.customTopButton1);
            this.flpTopButtons.Controls.Add(this.customTopButton2);
            this.flpTopButtons.Controls.Add(this.customTopButton3);
            this.flpTopButtons.Controls.Add(this.customTopButton4);
            this.flpTopButtons.Controls.Add(this.customTopButton5);
            this.flpTopButtons.Controls.Add(this.customTopButton6);
            this.flpTopButtons.Location = new System.Drawing.Point(0, 0);
            this.flpTopButtons.Margin = new System.Windows.Forms.Padding(0);
            this.flpTopButtons.Name = "flpTopButtons";
            this.flpTopButtons.Size = new System.Drawing.Size(516, 23);
            this.flpTopButtons.TabIndex = 1;
            // 
            // customTopButton1
            // 
            this.customTopButton1.BackColor = System.Drawing.Color.White;
            this.customTopButton1.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton1.ButtonEnum = null;
            this.customTopButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton1.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton1.ForeColor = System.Drawing.Color.White;
            this.customTopButton1.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton1.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton1.ImageNormalMouseOver = null;
            this.customTopButton1.ImageNormalPressed = null;
            this.customTopButton1.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton1.ImageSelectedMouseOver = null;
            this.customTopButton1.ImageSelectedPressed = null;
            this.customTopButton1.IsSelected = false;
            this.customTopButton1.Location = new System.Drawing.Point(0, 0);
            this.customTopButton1.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton1.Name = "customTopButton1";
            this.customTopButton1.Size = new System.Drawing.Size(85, 23);
            this.customTopButton1.TabIndex = 0;
            this.customTopButton1.Text = "topButton1";
            // 
            // customTopButton2
            // 
            this.customTopButton2.BackColor = System.Drawing.Color.White;
            this.customTopButton2.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton2.ButtonEnum = null;
            this.customTopButton2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton2.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton2.ForeColor = System.Drawing.Color.White;
            this.customTopButton2.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton2.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton2.ImageNormalMouseOver = null;
            this.customTopButton2.ImageNormalPressed = null;
            this.customTopButton2.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton2.ImageSelectedMouseOver = null;
            this.customTopButton2.ImageSelectedPressed = null;
            this.customTopButton2.IsSelected = false;
            this.customTopButton2.Location = new System.Drawing.Point(86, 0);
            this.customTopButton2.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton2.Name = "customTopButton2";
            this.customTopButton2.Size = new System.Drawing.Size(85, 23);
            this.customTopButton2.TabIndex = 1;
            this.customTopButton2.Text = "topButton2";
            // 
            // customTopButton3
            // 
            this.customTopButton3.BackColor = System.Drawing.Color.White;
            this.customTopButton3.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton3.ButtonEnum = null;
            this.customTopButton3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton3.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton3.ForeColor = System.Drawing.Color.White;
            this.customTopButton3.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton3.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton3.ImageNormalMouseOver = null;
            this.customTopButton3.ImageNormalPressed = null;
            this.customTopButton3.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton3.ImageSelectedMouseOver = null;
            this.customTopButton3.ImageSelectedPressed = null;
            this.customTopButton3.IsSelected = false;
            this.customTopButton3.Location = new System.Drawing.Point(172, 0);
            this.customTopButton3.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton3.Name = "customTopButton3";
            this.customTopButton3.Size = new System.Drawing.Size(85, 23);
            this.customTopButton3.TabIndex = 2;
            this.customTopButton3.Text = "topButton3";
            // 
            // customTopButton4
            // 
            this.customTopButton4.BackColor = System.Drawing.Color.White;
            this.customTopButton4.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton4.ButtonEnum = null;
            this.customTopButton4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton4.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton4.ForeColor = System.Drawing.Color.White;
            this.customTopButton4.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton4.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton4.ImageNormalMouseOver = null;
            this.customTopButton4.ImageNormalPressed = null;
            this.customTopButton4.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton4.ImageSelectedMouseOver = null;
            this.customTopButton4.ImageSelectedPressed = null;
            this.customTopButton4.IsSelected = false;
            this.customTopButton4.Location = new System.Drawing.Point(258, 0);
            this.customTopButton4.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton4.Name = "customTopButton4";
            this.customTopButton4.Size = new System.Drawing.Size(85, 23);
            this.customTopButton4.TabIndex = 3;
            this.customTopButton4.Text = "topButton4";
            // 
            // customTopButton5
            // 
            this.customTopButton5.BackColor = System.Drawing.Color.White;
            this.customTopButton5.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton5.ButtonEnum = null;
            this.customTopButton5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton5.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton5.ForeColor = System.Drawing.Color.White;
            this.customTopButton5.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton5.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton5.ImageNormalMouseOver = null;
            this.customTopButton5.ImageNormalPressed = null;
            this.customTopButton5.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton5.ImageSelectedMouseOver = null;
            this.customTopButton5.ImageSelectedPressed = null;
            this.customTopButton5.IsSelected = false;
            this.customTopButton5.Location = new System.Drawing.Point(344, 0);
            this.customTopButton5.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton5.Name = "customTopButton5";
            this.customTopButton5.Size = new System.Drawing.Size(85, 23);
            this.customTopButton5.TabIndex = 4;
            this.customTopButton5.Text = "topButton5";
            // 
            // customTopButton6
            // 
            this.customTopButton6.BackColor = System.Drawing.Color.White;
            this.customTopButton6.BackgroundImage = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.customTopButton6.ButtonEnum = null;
            this.customTopButton6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.customTopButton6.FocusRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.customTopButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.customTopButton6.ForeColor = System.Drawing.Color.White;
            this.customTopButton6.ForeColorSelected = System.Drawing.Color.Black;
            this.customTopButton6.ImageNormal = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Inactive;
            this.customTopButton6.ImageNormalMouseOver = null;
            this.customTopButton6.ImageNormalPressed = null;
            this.customTopButton6.ImageSelected = global::TTU.Properties.Resources.Melremex_TTU_TopTab_Active;
            this.customTopButton6.ImageSelectedMouseOver = null;
            this.customTopButton6.ImageSelectedPressed = null;
            this.customTopButton6.IsSelected = false;
            this.customTopButton6.Location = new System.Drawing.Point(430, 0);
            this.customTopButton6.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.customTopButton6.Name = "customTopButton6";
            this.customTopButton6.Size = new System.Drawing.Size(85, 23);
            this.customTopButton6.TabIndex = 5;
            this.customTopButton6.Text = "topButton6";
            // 
            // TopTabButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpTopButtons);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TopTabButtons";
            this.Size = new System.Drawing.Size(517, 23);
            this.flpTopButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		#endregion
	}
}
