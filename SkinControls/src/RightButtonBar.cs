/*
 * Presents four image buttons stacked vertically as a single-choice bar and tracks which one is
 * selected as a zero-based index. The constructor builds the buttons, hooks every button's Click
 * to one shared handler, and then records the buttons in a list whose order defines the indices. A
 * user click and a write to SelectedIndex both end in that same handler, which marks one button
 * selected and clears the rest. The index setter raises SelectedIndexChanged only when the value
 * changes, which also stops the handler and the setter from calling each other endlessly.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using FenraNor;

namespace SkinControls
{
    public class RightButtonBar : UserControl
    {
        /***************************************************************************
         * File        Name: RightButtonBar
         * Class       Name: RightButtonBar
         * Created    Date: 20090123
         * Modified   Date: 20090123
         * Description: control being used for right toolbar
         *******************************************************************************/
        /// <summary>
        /// control being used for right toolbar
        /// </summary>
        public RightButtonBar()
        {
            InitializeComponent();
            // WinForms accepts a transparent BackColor only when this style is on, so it must be
            // set before the assignment below; reversing the order throws an ArgumentException.
            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            this.DoubleBuffered = true;
            this.BackColor = Color.Transparent;


            // Must follow InitializeComponent, because Controls is empty until the designer code
            // adds the buttons.
            addClickEvents();
            // Each button is stored by reference. List order fixes the indices:
            // imgBtn1 is 0 through imgBtn4 is 3.
            initializeIndex();
        }

        [Description("current selected item index")]
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Writing the current value does nothing, so no event is raised and the buttons
                // are not re-synced.
                if (_selectedIndex != value)
                {
                    int oldIndex = _selectedIndex;
                    _selectedIndex = value;
                    // The event fires before SelectButton runs, so handlers see the new index
                    // while the buttons still show the old selection.
                    OnSelectedIndexChanged(this, new RightButtonBarIndexChangedEventArgs(oldIndex, value));
                    // Values of 4 or more are stored and reported but leave the buttons untouched,
                    // and -1 is skipped inside SelectButton.
                    SelectButton();
                }
            }
        }

        public delegate void SelectedIndexChangedHandler(object sender,
            RightButtonBarIndexChangedEventArgs e);

        public event SelectedIndexChangedHandler SelectedIndexChanged;

        public virtual void OnSelectedIndexChanged(object sender,
            RightButtonBarIndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(sender, e);
        }

        #region Private Members

        private int _selectedIndex = -1;
        /// <summary>
        /// Maps each index to its button and is filled once by initializeIndex. Controls cannot
        /// serve for this, because the designer adds the buttons in reverse order, with imgBtn4
        /// first.
        /// </summary>
        private ArrayList _ctrlPointers = new ArrayList(4);

        /// <summary>
        /// add Click event for custom button
        /// </summary>
        private void addClickEvents()
        {
            foreach (Control c in this.Controls)
            {
                if (c is CustomImageButton)
                {
                    ((CustomImageButton)c).Click += new EventHandler(RightButtonBarButton_Click);
                }
            }
        }

        /// <summary>
        /// initialize array for pointers in control
        /// </summary>
        private void initializeIndex()
        {
            _ctrlPointers.Add(imgBtn1);
            _ctrlPointers.Add(imgBtn2);
            _ctrlPointers.Add(imgBtn3);
            _ctrlPointers.Add(imgBtn4);
        }

        /// <summary>
        /// Select button based on existing index number
        /// </summary>
        private void RightButtonBarButton_Click(object sender, EventArgs e)
        {
            if (sender is CustomImageButton)
            {
                ((CustomImageButton)sender).IsSelected = true;
                // Example: clicking imgBtn3 while the index is 0 sets the index to 2 and raises
                // (0, 2). The setter's SelectButton then re-enters this handler for imgBtn3, where
                // the index already equals 2, so the setter returns at once and only the deselect
                // loop runs. A sender that is not in the list gives -1.
                SelectedIndex = _ctrlPointers.IndexOf(sender);
            }
            // Clears IsSelected on every other button, leaving the sender as the only selected
            // one.
            foreach (Control c in this.Controls)
            {
                if (c is CustomImageButton && c != sender)
                {
                    ((CustomImageButton)c).IsSelected = false;
                }
            }
        }

        /// <summary>
        /// select button on new selectedindex
        /// </summary>
        private void SelectButton()
        {
            if (SelectedIndex == -1)
                return;
            // Keeps the list lookup from going past the last button.
            if (SelectedIndex < _ctrlPointers.Count)
            {
                foreach (Control c in this.Controls)
                {
                    // Buttons are matched by reference, the same identity stored in
                    // initializeIndex.
                    if (c == (Control)_ctrlPointers[_selectedIndex])
                    {
                        // Goes through the click handler so that a programmatic selection updates
                        // the buttons the same way a user click does.
                        RightButtonBarButton_Click(c, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion



        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imgBtn4 = new FenraNor.CustomImageButton();
            this.imgBtn3 = new FenraNor.CustomImageButton();
            this.imgBtn2 = new FenraNor.CustomImageButton();
            this.imgBtn1 = new FenraNor.CustomImageButton();
            this.SuspendLayout();
            // 
            // imgBtn4
            // 
            this.imgBtn4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn4.FocusRectangle = new System.Drawing.Rectangle(3, 10, 24, 22);
            this.imgBtn4.ImageNormal = global::SkinControls.Properties.Resources.tab_4_off;
            this.imgBtn4.ImageNormalMouseOver = null;
            this.imgBtn4.ImageNormalPressed = null;
            this.imgBtn4.ImageSelected = global::SkinControls.Properties.Resources.tab_4_on;
            this.imgBtn4.ImageSelectedMouseOver = null;
            this.imgBtn4.ImageSelectedPressed = null;
            this.imgBtn4.IsSelected = false;
            this.imgBtn4.Location = new System.Drawing.Point(0, 112);
            this.imgBtn4.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtn4.Name = "imgBtn4";
            this.imgBtn4.Size = new System.Drawing.Size(35, 44);
            this.imgBtn4.TabIndex = 3;
            this.toolTip1.SetToolTip(this.imgBtn4, "Equipment Settings");
            // 
            // imgBtn3
            // 
            this.imgBtn3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn3.FocusRectangle = new System.Drawing.Rectangle(3, 11, 24, 22);
            this.imgBtn3.ImageNormal = global::SkinControls.Properties.Resources.tab_3_off;
            this.imgBtn3.ImageNormalMouseOver = null;
            this.imgBtn3.ImageNormalPressed = null;
            this.imgBtn3.ImageSelected = global::SkinControls.Properties.Resources.tab_3_on;
            this.imgBtn3.ImageSelectedMouseOver = null;
            this.imgBtn3.ImageSelectedPressed = null;
            this.imgBtn3.IsSelected = false;
            this.imgBtn3.Location = new System.Drawing.Point(0, 71);
            this.imgBtn3.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtn3.Name = "imgBtn3";
            this.imgBtn3.Size = new System.Drawing.Size(35, 44);
            this.imgBtn3.TabIndex = 2;
            this.toolTip1.SetToolTip(this.imgBtn3, "Controller Settings");
            // 
            // imgBtn2
            // 
            this.imgBtn2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn2.FocusRectangle = new System.Drawing.Rectangle(3, 11, 24, 22);
            this.imgBtn2.ImageNormal = global::SkinControls.Properties.Resources.tab_2_off;
            this.imgBtn2.ImageNormalMouseOver = null;
            this.imgBtn2.ImageNormalPressed = null;
            this.imgBtn2.ImageSelected = global::SkinControls.Properties.Resources.tab_2_on;
            this.imgBtn2.ImageSelectedMouseOver = null;
            this.imgBtn2.ImageSelectedPressed = null;
            this.imgBtn2.IsSelected = false;
            this.imgBtn2.Location = new System.Drawing.Point(0, 33);
            this.imgBtn2.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtn2.Name = "imgBtn2";
            this.imgBtn2.Size = new System.Drawing.Size(35, 44);
            this.imgBtn2.TabIndex = 1;
            this.toolTip1.SetToolTip(this.imgBtn2, "Datalog graphing");
            // 
            // imgBtn1
            // 
            this.imgBtn1.BackColor = System.Drawing.Color.Transparent;
            this.imgBtn1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtn1.FocusRectangle = new System.Drawing.Rectangle(3, 5, 24, 22);
            this.imgBtn1.ImageNormal = global::SkinControls.Properties.Resources.tab_1_off;
            this.imgBtn1.ImageNormalMouseOver = null;
            this.imgBtn1.ImageNormalPressed = null;
            this.imgBtn1.ImageSelected = global::SkinControls.Properties.Resources.tab_1_on;
            this.imgBtn1.ImageSelectedMouseOver = null;
            this.imgBtn1.ImageSelectedPressed = null;
            this.imgBtn1.IsSelected = false;
            this.imgBtn1.Location = new System.Drawing.Point(0, 0);
            this.imgBtn1.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtn1.Name = "imgBtn1";
            this.imgBtn1.Size = new System.Drawing.Size(35, 38);
            this.imgBtn1.TabIndex = 0;
            this.toolTip1.SetToolTip(this.imgBtn1, "Status");
            // 
            // RightButtonBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.imgBtn4);
            this.Controls.Add(this.imgBtn3);
            this.Controls.Add(this.imgBtn2);
            this.Controls.Add(this.imgBtn1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "RightButtonBar";
            this.Size = new System.Drawing.Size(35, 156);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
        private CustomImageButton imgBtn1;
        private CustomImageButton imgBtn2;
        private CustomImageButton imgBtn3;
        private CustomImageButton imgBtn4;
        private ToolTip toolTip1;
    }

}
