/*
 * A vertical strip of four image buttons (status, graphing, settings, equipment) that acts as a
 * tab selector and reports which one is chosen. The selected index is a position in a list of the
 * buttons' window handles, and the selected category comes from the clicked button's Tag, which
 * SetResources assigns. User clicks, SelectButtonByCategory and SelectFirstVisibleButton all pass
 * through RightButtonBarButton_Click or the SelectedIndex setter. That setter raises a cancelable
 * Changing event, re-highlights through SelectButton, and raises Changed only if the index still
 * differs. The event-argument types carried by those events follow the control.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using FenraNor;
using Melremex.TracerTU.Enums;

namespace TTU
{
    /// <summary>
    /// Developer notes:
    /// 
    /// This user control takes charge of the selection of which right button
    /// is responsible for changing the 'CategoryScreen'.  It knows
    /// which <see cref="CustomImageButton"/> was selected by the user or 
    /// by code so that an event can be fired off to the parent 'CategoryScreen'
    /// to change views appropriately.  It also exposes some properties that
    /// enable the customization of each tab whether or not it's visible.
    /// </summary>
    public class RightButtonBar : UserControl
    {
        #region Delegates

        public delegate void SelectedIndexChangedHandler(object sender, RightButtonBarIndexChangedEventArgs e);
        public delegate void SelectedIndexChangingHandler(object sender, RightButtonBarIndexChangingEventArgs e);

        #endregion

        #region Events

        /// <summary>
        /// Raised from the SelectedIndex setter before the highlight is refreshed; SelectedIndex
        /// already holds the new value, but SelectedCategory holds it only when the change began
        /// with a click.
        /// </summary>
        public event SelectedIndexChangingHandler SelectedIndexChanging;

        /// <summary>
        /// Raised after m_selectedIndex already holds the new value. If a handler sets Cancel, the
        /// index and category go back to the old values without passing through the setter, so no
        /// further events fire. The category goes back only when the old index names a button
        /// that carries its Category tag.
        /// </summary>
        public virtual void OnSelectedIndexChanging(object sender, RightButtonBarIndexChangingEventArgs e)
        {
            if (SelectedIndexChanging != null)
            {
                // Handler
                //   prior to firing off the event, this is called.
                //   if the event comes back with a true value for Cancel, we need to 
                //   revert the selected Index back to what it was before.
                SelectedIndexChanging(sender, e);
            }
            if (e.Cancel)
            {
                // With -1 (no selection) there is no button, and GetControlByIndex would fail
                // indexing the handle list with it, so the lookup is skipped.
                Control oldCtrl = e.OldSelectedIndex >= 0 ? GetControlByIndex(e.OldSelectedIndex) : null;
                if (oldCtrl != null && oldCtrl.Tag is Category)
                {
                    m_selectedCategory = (Category) oldCtrl.Tag;
                }
                m_selectedIndex = e.OldSelectedIndex;
            }
        }

        public event SelectedIndexChangedHandler SelectedIndexChanged;
        /// <summary>
        /// Raised last in the setter, and not raised when a Changing handler cancelled.
        /// </summary>
        public virtual void OnSelectedIndexChanged(object sender, RightButtonBarIndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(sender, e);
        }

        #endregion

        #region Private Variables

        private CustomImageButton imgBtnStatus;
        private CustomImageButton imgBtnGraphing;
        private CustomImageButton imgBtnSettings;
        private CustomImageButton imgBtnEquipment;
        private ToolTip toolTip;
        private FlowLayoutPanel flpRightButtonBar;

        /// <summary>
        /// -1 means nothing is selected; it stays so until a click, a category selection or
        /// SelectFirstVisibleButton changes it.
        /// </summary>
        private int m_selectedIndex = -1; //No Selection
        /// <summary>
        /// Boxed IntPtr handles in the order added by initializeIndex: status 0, graphing 1,
        /// settings 2, equipment 3. SelectedIndex is a position in this list, and GetControlByIndex
        /// maps it back to a button.
        /// </summary>
        private readonly ArrayList _ctrlPointers = new ArrayList(4);
        /// <summary>
        /// Starts as Status even though no index is selected; it changes only when a button with a
        /// Category Tag is clicked or a cancel restores it.
        /// </summary>
        private Category m_selectedCategory = Category.Status;

        private IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs the user control for the right button tab bar.
        /// </summary>
        public RightButtonBar()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.DoubleBuffer, true);
            // Handlers are wired and the handle list filled once, here; reading Handle in
            // initializeIndex creates each button's window handle if it does not exist yet.
            addClickEvents();
            initializeIndex();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines what button to highlight.
        /// This sets the <see cref="CustomImageButton">control</see> pointers.
        /// This will update the currently selected index.
        /// </summary>
        [Description("current selected item index")]
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            private set
            {
                // Equal values do nothing, which is what stops the re-entrant call from
                // SelectButton's simulated click from looping.
                if (m_selectedIndex != value)
                {
                    int oldSelectedIndexVal = m_selectedIndex;
                    // The field changes before Changing is raised, so a cancel must roll it back
                    // inside OnSelectedIndexChanging.
                    m_selectedIndex = value;

                    //Provides an opportunity for the receptor to say Cancel the Change (i.e., disallow)
                    OnSelectedIndexChanging(this, new RightButtonBarIndexChangingEventArgs(oldSelectedIndexVal, value));
                    // Clicks the button at the current index, which is the new one or, after a
                    // cancel, the old one again, so highlight and category match the index.
                    SelectButton();
                    // Example: moving from 0 to 2 with a cancelling handler puts the field back to
                    // 0, SelectButton re-highlights button 0, and since 0 equals the old value no
                    // Changed event is raised.
                    if (oldSelectedIndexVal != m_selectedIndex)
                        OnSelectedIndexChanged(this, new RightButtonBarIndexChangedEventArgs(oldSelectedIndexVal, m_selectedIndex));
                }
            }
        }

        /// <summary>
        /// Gets the currently selected category.
        /// </summary>
        public Category SelectedCategory
        {
            get { return m_selectedCategory; }
        }

        /// <summary>
        /// Sets/Gets whether or not the status tab is visible or not.
        /// </summary>
        [Description("Status tab visible property")]
        public bool TabStatusVisible
        {
            // Reading Visible gives false while this bar or any parent is hidden, whatever was
            // last assigned.
            get { return imgBtnStatus.Visible; }
            set { imgBtnStatus.Visible = value; }
        }

        /// <summary>
        /// Sets/Gets whether or not the graphing tab is visible or not.
        /// </summary>
        [Description("Graphing tab visible property")]
        public bool TabGraphingVisible
        {
            get { return imgBtnGraphing.Visible; }
            set { imgBtnGraphing.Visible = value; }
        }

        /// <summary>
        /// Sets/Gets whether or not the settings tab is visible or not.
        /// </summary>
        [Description("Settings tab visible property")]
        public bool TabSettingsVisible
        {
            get { return imgBtnSettings.Visible; }
            set { imgBtnSettings.Visible = value; }
        }

        /// <summary>
        /// Sets/Gets whether or not the equipment tab is visible or not.
        /// </summary>
        [Description("Equipment tab visible property")]
        public bool TabEquipmentVisible
        {
            get { return imgBtnEquipment.Visible; }
            set { imgBtnEquipment.Visible = value; }
        }

        /// <summary>
        /// Selects the first button that's visible...
        /// </summary>
        public void SelectFirstVisibleButton()
        {
            // Clearing the field first makes the setter see a change even when the first visible
            // button is already selected, so the events fire again with -1 as the old index. If no
            // button reports visible, the index stays -1 and no event is raised.
            m_selectedIndex = -1;

            // Checked in fixed order status, graphing, settings, equipment; the first visible one
            // wins.
            if (imgBtnStatus.Visible)
                SelectedIndex = _ctrlPointers.IndexOf(imgBtnStatus.Handle);
            else if (imgBtnGraphing.Visible)
                SelectedIndex = _ctrlPointers.IndexOf(imgBtnGraphing.Handle);
            else if (imgBtnSettings.Visible)
                SelectedIndex = _ctrlPointers.IndexOf(imgBtnSettings.Handle);
            else if (imgBtnEquipment.Visible)
                SelectedIndex = _ctrlPointers.IndexOf(imgBtnEquipment.Handle);
        }

        /// <summary>
        /// Assigns the category and tooltip of each button.
        /// </summary>
        public void SetResources()
        {
            // Replaces the designer tooltips with TEnumInfo text.
            imgBtnStatus.Tag = Category.Status;
            // The Tags set here are what clicks copy into SelectedCategory, what
            // SelectButtonByCategory matches and what a cancelled change restores. Until this
            // runs, clicks leave the category unchanged and SelectButtonByCategory finds nothing.
            toolTip.SetToolTip(this.imgBtnStatus, TEnumInfo.GetTooltipText(Category.Status));

			imgBtnGraphing.Tag = Category.Graphing;
            toolTip.SetToolTip(this.imgBtnGraphing, TEnumInfo.GetTooltipText(Category.Graphing));

			imgBtnSettings.Tag = Category.Settings;
            toolTip.SetToolTip(this.imgBtnSettings, TEnumInfo.GetTooltipText(Category.Settings));

			imgBtnEquipment.Tag = Category.Equipment;
            toolTip.SetToolTip(this.imgBtnEquipment, TEnumInfo.GetTooltipText(Category.Equipment));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Register the control handles this instance has.
        /// </summary>
        private void initializeIndex()
        {
            // This order fixes each button's index; reordering these lines changes every index the
            // events report.
            _ctrlPointers.Add(imgBtnStatus.Handle);
            _ctrlPointers.Add(imgBtnGraphing.Handle);
            _ctrlPointers.Add(imgBtnSettings.Handle);
            _ctrlPointers.Add(imgBtnEquipment.Handle);
        }

        /// <summary>
        /// Add <see cref="Control.Click"/> events to the 
        /// <see cref="RightButtonBar"/>.
        /// </summary>
        private void addClickEvents()
        {
            foreach (Control ctrl in flpRightButtonBar.Controls)
            {
                if (ctrl is CustomImageButton)
                {
                    ctrl.Click += RightButtonBarButton_Click;
                }
            }
        }

        /// <summary>
        /// Event to respond to click events on the user control and 
        /// updates the other buttons to not be selected in the list.
        /// </summary>
        /// <param name="sender">the object the fired the event</param>
        /// <param name="e">any arguments that came along with the event.</param>
        private void RightButtonBarButton_Click(object sender, EventArgs e)
        {
            if (sender is CustomImageButton)
            {
                CustomImageButton btn = (CustomImageButton) sender;
                // The clicked button is highlighted and every other image button cleared, so after
                // the loop only the clicked one shows as selected.
                btn.IsSelected = true;

                foreach (Control ctrl in flpRightButtonBar.Controls)
                {
                    if (ctrl is CustomImageButton && ctrl != sender)
                    {
                        ((CustomImageButton) ctrl).IsSelected = false;
                    }
                }
                // Category is updated before SelectedIndex, so Changing handlers see the new
                // category on this path; a button with no Tag leaves the previous category.
                if (btn.Tag != null) m_selectedCategory = (Category) btn.Tag;
                // When reached from SelectButton, the index already equals this value and the
                // setter returns at once.
                SelectedIndex = _ctrlPointers.IndexOf(btn.Handle);
            }
        }

        /// <summary>
        /// Returns the flow-panel child whose handle equals the one stored at a_Index, or null if
        /// none matches; a_Index must lie within the handle list, or the indexer throws.
        /// </summary>
        private Control GetControlByIndex(int a_Index)
        {
            Control ctrlReturn = null;

            foreach (Control ctrl in flpRightButtonBar.Controls)
            {
                if (ctrl.Handle == (IntPtr) _ctrlPointers[a_Index])
                {
                    ctrlReturn = ctrl;
                    break;
                }
            }
            return ctrlReturn;
        }

        private void SelectButton()
        {
            // Nothing to highlight for -1 or an index past the handle list.
            if (SelectedIndex == -1 || SelectedIndex >= _ctrlPointers.Count) return;

            Control ctrlRunted = GetControlByIndex(m_selectedIndex);
            if (ctrlRunted != null)
            {
                RightButtonBarButton_Click(ctrlRunted, EventArgs.Empty);
            }
        }

        #endregion

        #region Wiring Up Methods

        /// <summary>
        /// Selects the first control whose Tag equals a_Category by the same path as a user click,
        /// so the index events fire. Visibility is not checked, so a hidden tab can be selected;
        /// with no matching Tag nothing changes.
        /// </summary>
        public void SelectButtonByCategory(Category a_Category)
        {
            foreach (Control ctrl in flpRightButtonBar.Controls)
            {
                if (ctrl.Tag != null && ctrl.Tag is Category && ctrl.Tag.Equals(a_Category))
                {
                    RightButtonBarButton_Click(ctrl, EventArgs.Empty);
                    break;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A top-down flow panel fills the bar and stacks the buttons at y 0, 38, 82 and 126
        /// (heights 38, 44, 44, 44, ending at 170). The tooltip texts set here are replaced by
        /// SetResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flpRightButtonBar = new System.Windows.Forms.FlowLayoutPanel();
            this.imgBtnStatus = new FenraNor.CustomImageButton();
            this.imgBtnGraphing = new FenraNor.CustomImageButton();
            this.imgBtnSettings = new FenraNor.CustomImageButton();
            this.imgBtnEquipment = new FenraNor.CustomImageButton();
            this.flpRightButtonBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpRightButtonBar
            // 
            this.flpRightButtonBar.Controls.Add(this.imgBtnStatus);
            this.flpRightButtonBar.Controls.Add(this.imgBtnGraphing);
            this.flpRightButtonBar.Controls.Add(this.imgBtnSettings);
            this.flpRightButtonBar.Controls.Add(this.imgBtnEquipment);
            this.flpRightButtonBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpRightButtonBar.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpRightButtonBar.Location = new System.Drawing.Point(0, 0);
            this.flpRightButtonBar.Margin = new System.Windows.Forms.Padding(0);
            this.flpRightButtonBar.Name = "flpRightButtonBar";
            this.flpRightButtonBar.Size = new System.Drawing.Size(40, 170);
            this.flpRightButtonBar.TabIndex = 4;
            // 
            // imgBtnStatus
            // 
            this.imgBtnStatus.BackColor = System.Drawing.Color.Transparent;
            this.imgBtnStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtnStatus.FocusRectangle = new System.Drawing.Rectangle(3, 5, 24, 22);
            this.imgBtnStatus.ImageNormal = Properties.Resources.tab_1_off;
            this.imgBtnStatus.ImageNormalMouseOver = null;
            this.imgBtnStatus.ImageNormalPressed = null;
            this.imgBtnStatus.ImageSelected = Properties.Resources.tab_1_on;
            this.imgBtnStatus.ImageSelectedMouseOver = null;
            this.imgBtnStatus.ImageSelectedPressed = null;
            this.imgBtnStatus.IsSelected = false;
            this.imgBtnStatus.Location = new System.Drawing.Point(0, 0);
            this.imgBtnStatus.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtnStatus.Name = "imgBtnStatus";
            this.imgBtnStatus.Size = new System.Drawing.Size(35, 38);
            this.imgBtnStatus.TabIndex = 0;
            this.toolTip.SetToolTip(this.imgBtnStatus, "Status");
            // 
            // imgBtnGraphing
            // 
            this.imgBtnGraphing.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtnGraphing.FocusRectangle = new System.Drawing.Rectangle(3, 5, 24, 22);
            this.imgBtnGraphing.ImageNormal = Properties.Resources.tab_2_off;
            this.imgBtnGraphing.ImageNormalMouseOver = null;
            this.imgBtnGraphing.ImageNormalPressed = null;
            this.imgBtnGraphing.ImageSelected = Properties.Resources.tab_2_on;
            this.imgBtnGraphing.ImageSelectedMouseOver = null;
            this.imgBtnGraphing.ImageSelectedPressed = null;
            this.imgBtnGraphing.IsSelected = false;
            this.imgBtnGraphing.Location = new System.Drawing.Point(0, 38);
            this.imgBtnGraphing.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtnGraphing.Name = "imgBtnGraphing";
            this.imgBtnGraphing.Size = new System.Drawing.Size(35, 44);
            this.imgBtnGraphing.TabIndex = 1;
            this.toolTip.SetToolTip(this.imgBtnGraphing, "Datalog graphing");
            // 
            // imgBtnSettings
            // 
            this.imgBtnSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtnSettings.FocusRectangle = new System.Drawing.Rectangle(3, 5, 24, 22);
            this.imgBtnSettings.ImageNormal = Properties.Resources.tab_3_off;
            this.imgBtnSettings.ImageNormalMouseOver = null;
            this.imgBtnSettings.ImageNormalPressed = null;
            this.imgBtnSettings.ImageSelected = Properties.Resources.tab_3_on;
            this.imgBtnSettings.ImageSelectedMouseOver = null;
            this.imgBtnSettings.ImageSelectedPressed = null;
            this.imgBtnSettings.IsSelected = false;
            this.imgBtnSettings.Location = new System.Drawing.Point(0, 82);
            this.imgBtnSettings.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtnSettings.Name = "imgBtnSettings";
            this.imgBtnSettings.Size = new System.Drawing.Size(35, 44);
            this.imgBtnSettings.TabIndex = 2;
            this.toolTip.SetToolTip(this.imgBtnSettings, "Controller Settings");
            // 
            // imgBtnEquipment
            // 
            this.imgBtnEquipment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgBtnEquipment.FocusRectangle = new System.Drawing.Rectangle(3, 5, 24, 22);
            this.imgBtnEquipment.ImageNormal = Properties.Resources.tab_4_off;
            this.imgBtnEquipment.ImageNormalMouseOver = null;
            this.imgBtnEquipment.ImageNormalPressed = null;
            this.imgBtnEquipment.ImageSelected = Properties.Resources.tab_4_on;
            this.imgBtnEquipment.ImageSelectedMouseOver = null;
            this.imgBtnEquipment.ImageSelectedPressed = null;
            this.imgBtnEquipment.IsSelected = false;
            this.imgBtnEquipment.Location = new System.Drawing.Point(0, 126);
            this.imgBtnEquipment.Margin = new System.Windows.Forms.Padding(0);
            this.imgBtnEquipment.Name = "imgBtnEquipment";
            this.imgBtnEquipment.Size = new System.Drawing.Size(35, 44);
            this.imgBtnEquipment.TabIndex = 3;
            this.toolTip.SetToolTip(this.imgBtnEquipment, "Equipment Settings");
            // 
            // RightButtonBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpRightButtonBar);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(40, 200);
            this.MinimumSize = new System.Drawing.Size(40, 170);
            this.Name = "RightButtonBar";
            this.Size = new System.Drawing.Size(40, 170);
            this.flpRightButtonBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Carries the index before and after a selection change; -1 stands for no selection.
    /// </summary>
    public class RightButtonBarIndexChangedEventArgs : EventArgs
    {
        #region Private Variables
        private readonly int m_oldIndexVal;
        private readonly int m_newIndexVal;
        #endregion

        #region Constructor
        public RightButtonBarIndexChangedEventArgs(int a_oldVal, int a_newVal)
        {
            m_oldIndexVal = a_oldVal;
            m_newIndexVal = a_newVal;
        }
        #endregion

        #region Properties
        public int OldSelectedIndex
        {
            get { return m_oldIndexVal; }
        }
        public int NewSelectedIndex
        {
            get { return m_newIndexVal; }
        }
        #endregion
    }

    /// <summary>
    /// Adds Cancel, false unless a handler sets it; OnSelectedIndexChanging reads it after all
    /// handlers have run.
    /// </summary>
    public class RightButtonBarIndexChangingEventArgs : RightButtonBarIndexChangedEventArgs
    {
        #region Private Variables
        private bool m_cancel;
        #endregion

        #region Constructor
        public RightButtonBarIndexChangingEventArgs(int a_oldVal, int a_newVal)
            : base(a_oldVal, a_newVal)
        {
        }
        #endregion

        #region Properties
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
        #endregion
    }

    public class RightButtonBarCategoryChangedEventArgs : EventArgs
    {
        private readonly Category m_Category;

        public RightButtonBarCategoryChangedEventArgs(Category a_Category)
        {
            m_Category = a_Category;
        }

        public Category SelectedCategory
        {
            get { return m_Category; }
        }
    }
}
