/*
 * Shows one row of the device tree: a collapse arrow, an icon, a text label, and alarm and
 * override badges with count labels, and paints its own bottom border and connection-point marker.
 * Property setters push state into the child controls: tier, expand state and selection choose
 * colours and border type through adjustBackgroundForTier, while the alarm and override setters
 * choose badge images and column widths. Clicks on the icon, text and table are forwarded to the
 * background click handler, which finds the nearest IDeviceTreeNode ancestor and lets it approve,
 * through cancellable event args, a selection, expand toggle, alarm or override click, menu item
 * or rename. Hovering the text or icon starts a background worker that waits briefly; if not
 * cancelled, the hover panel is attached to the owning form. That panel has content only after
 * createHelpHover or updateHelpHover has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Threading;
using FenraNor;

namespace SkinControls
{
    public partial class DeviceTreeDisplayRow : UserControl
    {
        /// <summary>
        /// For the four tiers it handles, adjustBackgroundForTier overwrites this on every tier,
        /// state or selection change, so a value set here lasts only until the next such change. It
        /// is read only by the background paint handler, and the setter does not repaint.
        /// </summary>
        private DeviceTreeDisplayRowBorderType _PanelBorderType = DeviceTreeDisplayRowBorderType.None;
        [Browsable(false),
        Description("Border type of the tree row. Single, Double or No bottom border.")]
        public DeviceTreeDisplayRowBorderType PanelBorderType
        {
            get
            {
                return _PanelBorderType;
            }
            set
            {
                _PanelBorderType = value;
            }
        }
        /// <summary>
        /// Setting the tier recolours the row at once. TierOne always gets the grey background and
        /// a Double border, whatever the state or selection, and its branch leaves the text and
        /// count colours as they were.
        /// </summary>
        private DeviceTreeDisplayTier _PanelRenderTier = DeviceTreeDisplayTier.TierOne;
        [Browsable(false),
        Description("Tier refers to the level inside the tree. The top most level is TierOne.")]
        public DeviceTreeDisplayTier PanelRenderTier
        {
            get
            {
                return _PanelRenderTier;
            }
            set
            {
                _PanelRenderTier = value;
                adjustBackgroundForTier();
            }
        }

        /// <summary>
        /// The setter works in a fixed order: colours for the new state, then the arrow button's
        /// selected image, then PanelStateChanged, then a repaint. Handlers of the event therefore
        /// see the row already recoloured. The event fires even when the assigned value equals the
        /// old one.
        /// </summary>
        private DeviceTreePanelState _PanelState = DeviceTreePanelState.Collapsed;
        [Browsable(false),
        Description("Indicates if the tree node is expanded or collapsed.")]
        public DeviceTreePanelState PanelState
        {
            get
            {
                return _PanelState;
            }
            set
            {
                _PanelState = value;
                adjustBackgroundForTier();
                checkCollapseButton();
                OnPanelStateChanged(this, EventArgs.Empty);
                this.Invalidate();
            }
        }
        public delegate void PanelStateChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised on every PanelState assignment, including those made by the arrow button and by
        /// clicks on collapsable rows.
        /// </summary>
        public event PanelStateChangedHandler PanelStateChanged;

        /// <summary>
        /// The click handlers write the backing field directly and then call OnSelectedNode and
        /// adjustBackgroundForTier themselves. This public setter only recolours and never raises
        /// SelectedNode. Nothing in this class sets the flag back to false.
        /// </summary>
        private bool _IsSelectedNode = false;
        [Browsable(false),
        Description("Sets or gets the selected property for this tree node. Only set this from the parent and not from inside the class.")]
        public bool IsSelectedNode
        {
            get
            {
                return _IsSelectedNode;
            }
            set
            {
                _IsSelectedNode = value;
                adjustBackgroundForTier();
            }
        }
        public delegate void SelectedNodeHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised after the parent node accepts a click on this row as a selection, and for
        /// TierFour rows after an accepted alarm or override click.
        /// </summary>
        public event SelectedNodeHandler SelectedNode;

        /// <summary>
        /// Owned by this row, but while shown it is added to the top-level form's Controls rather
        /// than to the row, and removed again by removeHoverHelp.
        /// </summary>
        DeviceTreeHoverPanel helpPanel = new DeviceTreeHoverPanel();

        /// <summary>
        /// setPanelText also overwrites this, so after each PanelText assignment the hover title
        /// equals the row text until it is set again here.
        /// </summary>
        private String _helpTitle = "";
        [Browsable(false),
            Description("Sets or gets the title of the hover panel's title/Device name")]
        public string DeviceTreeRowHelpTitle
        {
            get
            {
                return _helpTitle;
            }
            set
            {
                _helpTitle = value;
            }
        }

        /// <summary>
        /// Read-only reference: callers add pairs to this dictionary. The pairs appear in the hover
        /// only when createHelpHover or updateHelpHover next rebuilds the panel, and rows follow
        /// the dictionary's enumeration order.
        /// </summary>
        private Dictionary<String, String> _helpValues = new Dictionary<String, String> ();
        [Browsable(false),
        Description("Gets the dictionary instance of the values per row of the hover panel. Add key/value pairs to display in the panel.")]
        public Dictionary<String, String> DeviceTreeRowHelpValues
        {
            get
            {
                return _helpValues;
            }
        }

        /// <summary>
        /// Setting the text updates both the label and the hover title string. The hover panel's
        /// own Title is copied only in createHelpHover.
        /// </summary>
        private String _PanelText;
        [Browsable(false),
        Description("Gets or sets the text for the node which are site, link or device names.")]
        public String PanelText
        {
            get
            {
                return _PanelText;
            }
            set
            {
                _PanelText = value;
                setPanelText();
            }
        }

        /// <summary>
        /// Only decides whether the paint handler draws the dark triangle at the left edge. The
        /// setter does not invalidate, so the change shows at the next repaint.
        /// </summary>
        private bool _IsConnectionPoint;
        [Browsable(false),
        Description("Gets or sets if the node/device is the connection point.")]
        public bool IsConnectionPoint
        {
            get
            {
                return _IsConnectionPoint;
            }
            set
            {
                _IsConnectionPoint = value;
            }
        }

        /// <summary>
        /// The badge images depend on ChildAlarmCount as it stands when this is assigned, so set
        /// ChildAlarmCount first.
        /// </summary>
        DeviceTreeDisplayAlarm _PanelAlarmState = DeviceTreeDisplayAlarm.None;
        [Browsable(false),
        Description("Gets or sets the alarm state for the node/device.")]
        public DeviceTreeDisplayAlarm PanelAlarmState
        {
            get
            {
                return _PanelAlarmState;
            }
            set
            {
                _PanelAlarmState = value;
                setAlarmDisplay();
            }
        }

        /// <summary>
        /// setDeviceIcon reads this to choose between the active and inactive image, but assigning
        /// it does not rerun that. The icon follows a new comm state only at the next DeviceIcons
        /// assignment.
        /// </summary>
        DeviceTreeDisplayCommState _PanelCommState = DeviceTreeDisplayCommState.Normal;
        [Browsable(false),
        Description("Gets or sets the communication state for the node/device.")]
        public DeviceTreeDisplayCommState PanelCommState
        {
            get
            {
                return _PanelCommState;
            }
            set
            {
                _PanelCommState = value;
            }
        }

        /// <summary>
        /// setOverrideDisplay reads ChildOverrideCount when this is assigned, so set the count
        /// before the state.
        /// </summary>
        DeviceTreeDisplayOverride _PanelOverrideState = DeviceTreeDisplayOverride.No;
        [Browsable(false),
        Description("Gets or sets the override state for the node/device.")]
        public DeviceTreeDisplayOverride PanelOverrideState
        {
            get
            {
                return _PanelOverrideState;
            }
            set
            {
                _PanelOverrideState = value;
                setOverrideDisplay();
            }
        }

        /// <summary>
        /// Assigning a menu copies its items into the row's own menu, with click handlers that lead
        /// back to this row. Assigning null leaves the existing copy untouched, since the rebuild
        /// returns early on null.
        /// </summary>
        ContextMenuStrip _PanelContextMenuStrip = null;
        [Browsable(false),
        Description("Gets or sets the context menu for this node/device.")]
        public ContextMenuStrip PanelContextMenuStrip
        {
            get
            {
                return _PanelContextMenuStrip;
            }
            set
            {
                _PanelContextMenuStrip = value;
                buildAndAssignContextMenuStrip();
            }
        }

        /// <summary>
        /// Fallback images for setDeviceIcon, used when the parent is not a device node or supplies
        /// no image for the current comm state.
        /// </summary>
        Image iconUnknownActive = Properties.Resources.icon_tree_future_device;
        Image iconUnknownInactive = Properties.Resources.icon_tree_future_device_inactive;
        /// <summary>
        /// Write-only. Assigning it chooses and sizes the icon at once; wink later reads Wink and
        /// Active from the same object.
        /// </summary>
        DeviceTreeDeviceIcons _DeviceIcons = null;
        [Browsable(false),
        Description("Sets the device icons to be displayed if this is device node.")]
        public DeviceTreeDeviceIcons DeviceIcons
        {
            set
            {
                _DeviceIcons = value;
                setDeviceIcon();
            }
        }

        /// <summary>
        /// rename puts this box in column 2 in place of the text label, and txtBox_LostFocus puts
        /// the label back.
        /// </summary>
        System.Windows.Forms.TextBox deviceEditBox = new System.Windows.Forms.TextBox();
        /// <summary>
        /// This count also changes how setAlarmDisplay sizes the badge, but only at the next
        /// PanelAlarmState assignment.
        /// </summary>
        int _childAlarmCount = 0;
        [Browsable(false),
        Description("sets the number of child  devices with alarm including itself")]
        public int ChildAlarmCount
        {
            get
            {
                return _childAlarmCount;
            }
            set
            {
                _childAlarmCount = value;
                // Only a positive count writes the label, for example "(3)". A zero or negative
                // value leaves the label text unchanged.
                if (value > 0)
                    lblAlarmCount.Text = "("+value+")";
            }
        }

        /// <summary>
        /// Only stored here. setOverrideDisplay reads it the next time PanelOverrideState is
        /// assigned and writes the "(n)" label then.
        /// </summary>
        int _childOverrideCount = 0;
        [Browsable(false),
        Description("sets the number of override state child devices including itself")]
        public int ChildOverrideCount
        {
            get
            {
                return _childOverrideCount;
            }
            set
            {
                _childOverrideCount = value;
            }
        }

        /// <summary>
        /// When true, a click on the row toggles expand/collapse instead of asking the parent node
        /// to select it.
        /// </summary>
        bool _isCollapsablePoint = false;
        [Browsable(false),
        Description("distinguish between selectable and collapsable panels")]
        public bool IsCollapsablePoint
        {
            get
            {
                return _isCollapsablePoint;
            }
            set
            {
                _isCollapsablePoint = value;
            }
        }

        /// <summary>
        /// Only true has an effect. Each assignment of true adds
        /// DeviceTree.ROW_FILTERED_LEFT_PAD_ADD to the background's current left padding once more.
        /// False returns before touching the padding.
        /// </summary>
        bool _isFiltered = false;
        [Browsable(false),
        Description("to add extra padding to the left when ever the tree is filtered")]
        public bool IsFiltered
        {
            get
            {
                return _isFiltered;
            }
            set
            {
                _isFiltered = value;
                adjustFilteredPadding();
            }

        }

        public DeviceTreeDisplayRow()
        {
            // Must run first, because every handler attached below belongs to a control the
            // designer code creates.
            InitializeComponent();
            this.DoubleBuffered = true;
            helpPanel.Visible = false;
            helpPanel.BackColor = System.Drawing.Color.Transparent;
            // The random suffix makes it likely, though not certain, that the hover panels of
            // different rows on the same form get different names.
            Random dtHelpRandom = new Random();
            helpPanel.Name = "helpPanel" + (dtHelpRandom.Next(100000));
            //manage the clicking events
            displayRowCollapseBtn.Click += new EventHandler(displayRowCollapseBtn_Click);
            // The background click handler is the single selection and toggle path. The icon, text
            // label and table panel forward their clicks to it through InvokeOnClick.
            displayRowBackground.Click += new EventHandler(DeviceTreeDisplayRow_Click);
            displayRowIcon.Click += new EventHandler(displayRowIcon_Click);
            // MouseClick tells the buttons apart: a left click is forwarded as a background click
            // and a right click asks for a context menu.
            displayRowIcon.MouseClick += new MouseEventHandler(displayRowIcon_MouseClick);
            displayRowtext.MouseClick += new MouseEventHandler(displayRowtext_MouseClick);
            customTableLayoutPanel1.Click += new EventHandler(customTableLayoutPanel1_Click);
            //manage hover
            displayRowtext.MouseEnter += new EventHandler(displayRowtext_MouseEnter);
            // Leaving the text or icon cancels a pending wait and detaches the hover panel.
            displayRowtext.MouseLeave += new EventHandler(displayRowtext_MouseLeave);
            displayRowIcon.MouseEnter += new EventHandler(displayRowIcon_MouseEnter);
            displayRowIcon.MouseLeave += new EventHandler(displayRowIcon_MouseLeave);
            //hover handler
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            //alert responder
            displayRowOverride.Click += new EventHandler(displayRowOverride_Click);
            displayRowAlert.Click += new EventHandler(displayRowAlert_Click);
            //border paint
            displayRowBackground.Paint += new PaintEventHandler(displayRowBackground_Paint);
            //stylise rename edit box
            styliseEditBox();
        }
        /// <summary>
        /// The parent node sees the alarm click first and may cancel it. If it does not, and the
        /// row is TierFour, the row marks itself selected, raises SelectedNode and recolours. A row
        /// with no IDeviceTreeNode ancestor ignores the click.
        /// </summary>
        private void displayRowAlert_Click(object sender, EventArgs e)
        {
            IDeviceTreeNode parentNode = getDeviceTreeParentNode();
            if (parentNode != null)
            {
                DeviceTreeClickEventArgs arg = new DeviceTreeClickEventArgs(DeviceTreeDisplayClickType.Alarm);
                parentNode.alarmClicked(this, arg);
                if (!arg.Cancel)
                {
                    //Select if Device is selected
                    if (PanelRenderTier == DeviceTreeDisplayTier.TierFour)
                    {
                        _IsSelectedNode = true;
                        OnSelectedNode(this, EventArgs.Empty);
                        adjustBackgroundForTier();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the alarm click, except the parent is called through overrideClicked with
        /// an Override click type.
        /// </summary>
        private void displayRowOverride_Click(object sender, EventArgs e)
        {
            IDeviceTreeNode parentNode = getDeviceTreeParentNode();
            if (parentNode != null)
            {
                DeviceTreeClickEventArgs arg = new DeviceTreeClickEventArgs(DeviceTreeDisplayClickType.Override);
                parentNode.overrideClicked(this, arg);
                if (!arg.Cancel)
                {
                    //Select if Device is selected
                    if (PanelRenderTier == DeviceTreeDisplayTier.TierFour)
                    {
                        _IsSelectedNode = true;
                        OnSelectedNode(this, EventArgs.Empty);
                        adjustBackgroundForTier();
                    }
                }
            }
        }

        /// <summary>
        /// e.Cancelled reflects the e.Cancel set in waitBeforeShowingHelp, so a wait cancelled by
        /// the mouse leaving shows nothing.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
                showHelp();
        }

        /// <summary>
        /// Runs on the worker thread and only sleeps and polls for cancellation; it touches no
        /// controls.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            waitBeforeShowingHelp(worker, e);
        }

        /// <summary>
        /// The button is flipped first and the state derived from it. When the PanelState setter
        /// then calls checkCollapseButton, the button already matches and is left alone.
        /// </summary>
        private void displayRowCollapseBtn_Click(object sender, EventArgs e)
        {
            displayRowCollapseBtn.IsSelected = !displayRowCollapseBtn.IsSelected;
            if (displayRowCollapseBtn.IsSelected)
                PanelState = DeviceTreePanelState.Expanded;
            else 
                PanelState = DeviceTreePanelState.Collapsed;
        }

        /// <summary>
        /// Three outcomes: a collapsable row with a parent node toggles expansion as the arrow
        /// does; any other row with a parent node asks for selection; a row without an
        /// IDeviceTreeNode ancestor does nothing.
        /// </summary>
        private void DeviceTreeDisplayRow_Click(object sender, EventArgs e)
        {
            IDeviceTreeNode parentNode = getDeviceTreeParentNode();
            if (parentNode != null && _isCollapsablePoint)
            {
                removeHoverHelp();
                displayRowCollapseBtn.IsSelected = !displayRowCollapseBtn.IsSelected;
                if (displayRowCollapseBtn.IsSelected)
                    PanelState = DeviceTreePanelState.Expanded;
                else
                    PanelState = DeviceTreePanelState.Collapsed;
            }
            else if (parentNode != null)
            {
                // Focus is taken before the early return below. That test groups as (already
                // selected and parent not DeviceTreeDeviceSC) or (parent is DeviceTreeDeviceSC and
                // collapsable), because && binds tighter than ||.
                this.Focus();
                //fix for event handling double device select colour diff issue
                if (IsSelectedNode && !(parentNode is DeviceTreeDeviceSC ) || (parentNode is DeviceTreeDeviceSC) && IsCollapsablePoint )
                    return;
                DeviceTreeClickEventArgs arg = new DeviceTreeClickEventArgs(DeviceTreeDisplayClickType.Select);
                // The parent may set Cancel to veto the selection, in which case the row keeps its
                // current look.
                parentNode.nodeSelected(this, arg);
                if (!arg.Cancel)
                {
                    if (!_isCollapsablePoint)
                    {
                        // On an accepted selection, the hover is removed, the flag is set
                        // directly, SelectedNode is raised and the colours are reapplied.
                        removeHoverHelp();
                        _IsSelectedNode = true;
                        OnSelectedNode(this, EventArgs.Empty);
                        adjustBackgroundForTier();
                    }
                }
            }
        }
        /// <summary>
        /// Forwards a plain click on the icon to the background handler.
        /// </summary>
        private void displayRowIcon_Click(object sender, EventArgs e)
        {
            this.InvokeOnClick(displayRowBackground, e);
        }
        /// <summary>
        /// A left click is forwarded as a background click. A right click asks the parent node for
        /// a menu anchored on the icon.
        /// </summary>
        private void displayRowIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.InvokeOnClick(displayRowBackground, e);
            }
            else if (e.Button == MouseButtons.Right)
            {
                getContextMenu((Control)sender);
            }
        }
        /// <summary>
        /// Same routing for the text label as for the icon.
        /// </summary>
        private void displayRowtext_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.InvokeOnClick(displayRowBackground, e);
            }
            else if (e.Button == MouseButtons.Right)
            {
                getContextMenu((Control)sender);
            }
        }

        /// <summary>
        /// The parent node fills DeviceContextMenu on the args. Assigning that menu to
        /// PanelContextMenuStrip copies its items into contextMenuStrip1 and attaches the copy to
        /// the label, which is why the label's ContextMenuStrip can be shown right after. Show
        /// takes the point relative to src, and src.Location is the point passed. A null menu or a
        /// cancel shows nothing.
        /// </summary>
        private void getContextMenu(Control src)
        {
            IDeviceTreeNode parentNode = getDeviceTreeParentNode();
            if (parentNode != null)
            {
                this.Focus();
                DeviceTreeRightClickEventArgs arg = new DeviceTreeRightClickEventArgs();
                parentNode.rightMouseClick(this, arg);
                if (arg.DeviceContextMenu != null && !arg.Cancel)
                {
                    removeHoverHelp();
                    PanelContextMenuStrip = arg.DeviceContextMenu;
                    displayRowtext.ContextMenuStrip.Show(src, src.Location);
                }
            }
        }
        /// <summary>
        /// Clicks on the table itself, outside its child controls, count as row clicks.
        /// </summary>
        private void customTableLayoutPanel1_Click(object sender, EventArgs e)
        {
            this.InvokeOnClick(displayRowBackground, e);
        }

        private void displayRowtext_MouseEnter(object sender, EventArgs e)
        {
            // Starts a wait only when none is running; RunWorkerAsync on a busy worker throws
            // InvalidOperationException.
            if (!backgroundWorker1.IsBusy)
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }

        private void displayRowtext_MouseLeave(object sender, EventArgs e)
        {
            removeHoverHelp();
        }

        private void displayRowIcon_MouseEnter(object sender, EventArgs e)
        {
            if (!backgroundWorker1.IsBusy)
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }

        private void displayRowIcon_MouseLeave(object sender, EventArgs e)
        {
            removeHoverHelp();
        }
        /// <summary>
        /// Cancels any pending wait, then detaches the hover panel from the form and hides it.
        /// Without a form, only the cancel happens.
        /// </summary>
        private void removeHoverHelp()
        {
            if (backgroundWorker1.IsBusy)
                backgroundWorker1.CancelAsync();
            Form thisForm = this.FindForm();
            if (thisForm != null)
            {
                thisForm.Controls.Remove(helpPanel);
                helpPanel.Visible = false;
                helpPanel.SendToBack();
            }
        }

        /// <summary>
        /// Only the item's Text reaches the parent node, so menu items are identified by their
        /// caption.
        /// </summary>
        private void contextMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            IDeviceTreeNode parentNode = getDeviceTreeParentNode();
            if (parentNode != null)
            {
                parentNode.contextMenuClicked(this,
                                new DeviceTreeClickEventArgs(DeviceTreeDisplayClickType.ContextMenu, item.Text));
            }
        }
        /// <summary>
        /// Empty frame callback passed to ImageAnimator.Animate in wink.
        /// </summary>
        private void deviceWinked_frameChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Ends an edit started by rename. Unchanged text skips the parent node. A changed name
        /// goes to contextMenuClicked as a Renamed click with the new text. Unless cancelled, it
        /// becomes PanelText, DeviceTreeDeviceSC parents are told through deviceSelfRowRenamed, and
        /// the hover is rebuilt.
        /// </summary>
        private void txtBox_LostFocus(object sender, EventArgs e)
        {
            if (displayRowtext.Text != deviceEditBox.Text)
            {
                IDeviceTreeNode parentNode = getDeviceTreeParentNode();
                if (parentNode != null)
                {
                    DeviceTreeClickEventArgs arg = new DeviceTreeClickEventArgs(DeviceTreeDisplayClickType.Renamed, deviceEditBox.Text);
                    parentNode.contextMenuClicked(this, arg);
                    if (!arg.Cancel)
                    {
                        PanelText = deviceEditBox.Text;
                        if (parentNode is DeviceTreeDeviceSC)
                        {
                            ((DeviceTreeDeviceSC)parentNode).deviceSelfRowRenamed();
                        }
                        updateHelpHover();
                    }
                }
            }
            // In every case the edit box is removed and the label returns to column 2, row 0.
            customTableLayoutPanel1.Controls.Remove(deviceEditBox);
            customTableLayoutPanel1.Controls.Add(displayRowtext, 2, 0);

        }
        //border paint
        void displayRowBackground_Paint(object sender, PaintEventArgs e)
        {
            // Coordinates come from this control's ClientRectangle. The background is docked Fill
            // at (0, 0) with no margin, so it covers the same area.
            Rectangle rect = this.ClientRectangle;
            if (_IsConnectionPoint)
            {
                // Triangle with corners (0, 4), (8, Bottom/2) and (0, Bottom-4). For the 30-pixel
                // row that is (0, 4), (8, 15) and (0, 26), a marker pointing right.
                GraphicsPath connectPointer = new GraphicsPath(new Point[]{
                                        new Point(0, 4),
                                        new Point(8, rect.Bottom / 2),
                                        new Point(0, rect.Bottom-4)
                                      },
                                      new byte[] { 
                                        (byte)PathPointType.Start,
                                        (byte)PathPointType.Line,
                                        (byte)PathPointType.Line
                                      });
                e.Graphics.FillPath(new SolidBrush(Color.FromArgb(51, 51, 51)), connectPointer);
            }
            if (_PanelBorderType != DeviceTreeDisplayRowBorderType.None)
            {
                // For a 30-pixel row, the line at Bottom - 1 lies on y = 29, the last visible
                // pixel row.
                Pen borderPen = new Pen(Color.FromArgb(203, 203, 203));
                e.Graphics.DrawLine(borderPen, new Point(rect.Left, rect.Bottom - 1), new Point(rect.Right, rect.Bottom - 1));
                // Collapsed TierThree rows also get a lighter line near the bottom and an outline
                // two pixels shorter than the row.
                if (_PanelRenderTier == DeviceTreeDisplayTier.TierThree && _PanelState == DeviceTreePanelState.Collapsed)
                {
                    borderPen.Color = Color.FromArgb(228, 228, 228);
                    e.Graphics.DrawLine(borderPen, new Point(rect.Left, rect.Bottom - 2), new Point(rect.Right, rect.Bottom-1));
                    borderPen.Color = Color.FromArgb(193, 193, 193);
                    e.Graphics.DrawRectangle(borderPen, rect.Left, rect.Top, rect.Width, rect.Height-2);

                }
                // Double adds a darker line just above the bottom line, at y = 28 for a 30-pixel
                // row.
                if (_PanelBorderType == DeviceTreeDisplayRowBorderType.Double)
                {
                    borderPen.Color = Color.FromArgb(123, 123, 123);
                    e.Graphics.DrawLine(borderPen, new Point(rect.Left, rect.Bottom - 2), new Point(rect.Right, rect.Bottom - 2));
                }
            }
        }

        protected virtual void OnSelectedNode(object sender, EventArgs e)
        {
            // The event field is null when nothing is subscribed, hence the check.
            if (SelectedNode != null)
                SelectedNode(sender, e);
        }

        protected virtual void OnPanelStateChanged(object sender, EventArgs e)
        {
            // Same null check as OnSelectedNode: no subscribers means a null delegate.
            if (PanelStateChanged != null)
                PanelStateChanged(sender, e);
        }

        //implement logic when change in panel state occurs
        private void checkCollapseButton()
        {
            // Brings the arrow's selected image in line with PanelState when the state is set from
            // outside rather than by the arrow itself.
            if (PanelState == DeviceTreePanelState.Expanded && !displayRowCollapseBtn.IsSelected)
                displayRowCollapseBtn.IsSelected = true;
            else if (PanelState == DeviceTreePanelState.Collapsed && displayRowCollapseBtn.IsSelected)
                displayRowCollapseBtn.IsSelected = false;
        }

        //manage the colours based on state and tier
        public void adjustBackgroundForTier()
        {
            // Each tier branch sets the background's BackColor and BackColorShadeColor, the text
            // and count label colours, and the border type. The blue selected look with no border
            // appears only for expanded, selected TierTwo and TierThree rows. The gold look
            // appears for selected TierFour rows.
            if (_PanelRenderTier == DeviceTreeDisplayTier.TierOne)
            {
                displayRowBackground.BackColor = Color.FromArgb(154, 154, 154);
                displayRowBackground.BackColorShadeColor = Color.FromArgb(154, 154, 154);
                _PanelBorderType = DeviceTreeDisplayRowBorderType.Double;
            }
            else if (_PanelRenderTier == DeviceTreeDisplayTier.TierTwo)
            {
                // Example: a selected but collapsed TierTwo row stays grey with a Double border;
                // only expanded and selected gives blue.
                if (_PanelState == DeviceTreePanelState.Collapsed || !_IsSelectedNode)
                {
                    displayRowBackground.BackColor = Color.FromArgb(154, 154, 154);
                    displayRowBackground.BackColorShadeColor = Color.FromArgb(154, 154, 154);
                    displayRowtext.ForeColor = Color.White;
                    lblAlarmCount.ForeColor = Color.White;
                    lblOverrideCount.ForeColor = Color.White;
                    _PanelBorderType = DeviceTreeDisplayRowBorderType.Double;
                }
                else
                {
                    displayRowBackground.BackColor = Color.FromArgb(182, 207, 237);
                    displayRowBackground.BackColorShadeColor = Color.FromArgb(151, 185, 225);
                    displayRowtext.ForeColor = Color.White;
                    lblAlarmCount.ForeColor = Color.White;
                    lblOverrideCount.ForeColor = Color.White;
                    _PanelBorderType = DeviceTreeDisplayRowBorderType.None;
                }
            }
            else if (_PanelRenderTier == DeviceTreeDisplayTier.TierThree)
            {
                // A collapsed TierThree row ignores selection: it gets the light background and a
                // Single border.
                if (_PanelState == DeviceTreePanelState.Collapsed)
                {
                    displayRowBackground.BackColor = Color.FromArgb(253, 253, 253);
                    displayRowBackground.BackColorShadeColor = Color.FromArgb(239, 239, 239);
                    displayRowtext.ForeColor = Color.Black;
                    lblAlarmCount.ForeColor = Color.FromArgb(51, 51, 51);
                    lblOverrideCount.ForeColor = Color.FromArgb(51, 51, 51);
                    _PanelBorderType = DeviceTreeDisplayRowBorderType.Single;
                }
                else
                {
                    if (!_IsSelectedNode)
                    {
                        displayRowBackground.BackColor = Color.FromArgb(228, 228, 228);
                        displayRowBackground.BackColorShadeColor = Color.FromArgb(228, 228, 228);
                        displayRowtext.ForeColor = Color.Black;
                        lblAlarmCount.ForeColor = Color.FromArgb(51, 51, 51);
                        lblOverrideCount.ForeColor = Color.FromArgb(51, 51, 51);
                        _PanelBorderType = DeviceTreeDisplayRowBorderType.Single;
                    }
                    else
                    {
                        displayRowBackground.BackColor = Color.FromArgb(182, 207, 237);
                        displayRowBackground.BackColorShadeColor = Color.FromArgb(151, 185, 225);
                        displayRowtext.ForeColor = Color.White;
                        lblAlarmCount.ForeColor = Color.White;
                        lblOverrideCount.ForeColor = Color.White;
                        _PanelBorderType = DeviceTreeDisplayRowBorderType.None;
                    }
                }
            }
            else if (_PanelRenderTier == DeviceTreeDisplayTier.TierFour)
            {
                // The selected colours are skipped when the parent node is a DeviceTreeLink. The
                // parent lookup walks up the control tree on each call.
                if (_IsSelectedNode && !(getDeviceTreeParentNode() is DeviceTreeLink))
                {
                    displayRowBackground.BackColor = Color.FromArgb(237, 194, 89);
                    displayRowBackground.BackColorShadeColor = Color.FromArgb(230, 175, 57);
                    displayRowtext.ForeColor = Color.White;
                    lblAlarmCount.ForeColor = Color.White;
                    lblOverrideCount.ForeColor = Color.White;
                    _PanelBorderType = DeviceTreeDisplayRowBorderType.None;
                }
                else
                {
                    displayRowBackground.BackColor = Color.FromArgb(228, 228, 228);
                    displayRowBackground.BackColorShadeColor = Color.FromArgb(228, 228, 228);
                    displayRowtext.ForeColor = Color.Black;
                    lblAlarmCount.ForeColor = Color.FromArgb(51, 51, 51);
                    lblOverrideCount.ForeColor = Color.FromArgb(51, 51, 51);
                    _PanelBorderType = DeviceTreeDisplayRowBorderType.Single;
                }
            }
        }

        /// <summary>
        /// Starts from the unknown-device image for the comm state. The supplied icon replaces it
        /// only when the parent is DeviceTreeDeviceSC or DeviceTreeDeviceUC, icons were given, and
        /// the matching image is not null.
        /// </summary>
        private void setDeviceIcon()
        {
            Image tempIcon = _PanelCommState == DeviceTreeDisplayCommState.Normal? iconUnknownActive: iconUnknownInactive;
            IDeviceTreeNode deviceParentNode = getDeviceTreeParentNode();
            if ((deviceParentNode is DeviceTreeDeviceSC || deviceParentNode is DeviceTreeDeviceUC) &&
                _DeviceIcons != null)
            {
                Image iIcon = PanelCommState == DeviceTreeDisplayCommState.Normal ? _DeviceIcons.Active : _DeviceIcons.Inactive;
                tempIcon = iIcon == null ? tempIcon : iIcon;
            }
            displayRowIcon.Image = tempIcon;
            // The picture box takes the chosen image's pixel size, replacing the designer's 16x16.
            displayRowIcon.Width = displayRowIcon.Image.Width;
            displayRowIcon.Height = displayRowIcon.Image.Height;
        }

        /// <summary>
        /// Walks up Parent links and returns the first ancestor implementing IDeviceTreeNode. It
        /// returns null if it meets a DeviceTree first, runs out of parents, or checks 99 ancestors
        /// with no match. The DeviceTree test comes first, so a DeviceTree is never returned.
        /// </summary>
        private IDeviceTreeNode getDeviceTreeParentNode()
        {
            IDeviceTreeNode returnNode = null;
            int i = 0;
            Control parent = this.Parent;
            while (!(parent is DeviceTree) && i < 99 && parent != null)
            {
                if (parent is IDeviceTreeNode)
                {
                    returnNode = (IDeviceTreeNode)parent;
                    break;
                }
                parent = parent.Parent;
                i++;
            }
            return returnNode;
        }
        //tooltip hover 
        private void waitBeforeShowingHelp(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Makes 100 passes, each sleeping 1 ms unless cancellation is pending, so the delay is
            // at least about 100 ms and can be longer depending on the system timer. After a
            // cancel, e.Cancel is set and the remaining passes skip sleeping, so the method
            // returns almost at once.
            for (int i = 0; i < 100; i++)
            {
                if ((worker.CancellationPending == true))
                {
                    e.Cancel = true;
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
        }


        private void showHelp()
        {

            IDeviceTreeNode dTN = getDeviceTreeParentNode();

            // Rows with no parent node, and rows whose parent is a DeviceTreeSite, never show a
            // hover.
            if (dTN == null || dTN is DeviceTreeSite)
                return;

            Form thisForm = this.FindForm();
            if (thisForm != null)
            {
                // The popup starts at the right edge of the text label, 8 pixels above it, in the
                // label's parent coordinates. Adding each ancestor's Location up to the form turns
                // that into form coordinates. A label at (41, 8) that is 100 wide gives (141, 0)
                // before the offsets. The loop stops at the form or when no parent is left.
                Point popUpLocation = new Point(displayRowtext.Location.X + displayRowtext.Width, displayRowtext.Location.Y - 8);
                Control parentControl = displayRowtext.Parent;
                while (parentControl != null && parentControl != thisForm)
                {
                    popUpLocation.Offset(parentControl.Location);
                    parentControl = parentControl.Parent;
                }
                helpPanel.Location = popUpLocation;
                thisForm.Controls.Add(helpPanel);

                // A panel shorter than the form whose bottom-right corner falls outside the client
                // area is moved up by the overshoot. Example: panel bottom 520 with client bottom
                // 480 moves the panel up 40.
                if (helpPanel.Height < thisForm.Height && !thisForm.ClientRectangle.Contains(helpPanel.Right, helpPanel.Bottom))
                {
                    helpPanel.Location = new Point(helpPanel.Location.X,
                        helpPanel.Location.Y - (helpPanel.Bottom - thisForm.ClientRectangle.Bottom));
                }

                // ScreenLocacion is given the form's DesktopLocation plus the panel's position.
                // Horizontally the frame border width is added; vertically the caption height and
                // frame border height are added.
                Point newHPanel = new Point(thisForm.DesktopLocation.X + helpPanel.Bounds.Left
                        + SystemInformation.FrameBorderSize.Width,
                    thisForm.DesktopLocation.Y + helpPanel.Bounds.Top + SystemInformation.CaptionHeight
                            + SystemInformation.FrameBorderSize.Height);
                helpPanel.ScreenLocacion = newHPanel;
                helpPanel.Visible = true;
                helpPanel.BringToFront();
            }
        }

        /// <summary>
        /// Builds a two-column grid: key i in column 0, right-anchored, and its value in column 1,
        /// left-anchored. Odd rows (i = 1, 3, ...) wrap both labels in light grey panels that fill
        /// their cells, which gives alternating shading.
        /// </summary>
        private CustomTableLayoutPanel createTableContainer()
        {
            CustomTableLayoutPanel tableLayoutPanel1 = new CustomTableLayoutPanel();
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.Name = "helpTable";
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            int CaptionLabelMax = 0, valueLabelMax = 0;
            Label captionLabel1, valueLable1;
            // Keys and Values enumerate in the same order for an unchanged dictionary, so
            // arrKeys[i] and arrVals[i] belong to the same pair.
            String[] arrKeys = new String[_helpValues.Count];
            _helpValues.Keys.CopyTo(arrKeys, 0);
            String[] arrVals = new String[_helpValues.Count];
            _helpValues.Values.CopyTo(arrVals, 0);
            for (int i = 0; i < _helpValues.Count; i++)
            {
                captionLabel1 = getCaptionLabel(arrKeys[i]);
                valueLable1 = getValueLabel(arrVals[i]);
                if (i % 2 != 0)
                {
                    TableLayoutPanel arrCaption = new TableLayoutPanel();
                    arrCaption.Margin = Padding.Empty;
                    arrCaption.AutoSize = true;
                    arrCaption.Dock = DockStyle.Fill;
                    arrCaption.BackColor = Color.FromArgb(238, 238, 238);
                    arrCaption.Controls.Add(captionLabel1, 0, 0);
                    TableLayoutPanel arrValue = new TableLayoutPanel();
                    arrValue.Margin = Padding.Empty;
                    arrValue.Dock = DockStyle.Fill;
                    arrValue.AutoSize = true;
                    arrValue.BackColor = Color.FromArgb(238, 238, 238);
                    arrValue.Controls.Add(valueLable1, 0, 0);
                    tableLayoutPanel1.Controls.Add(arrCaption, 0, i);
                    tableLayoutPanel1.Controls.Add(arrValue, 1, i);
                }
                else
                {
                    tableLayoutPanel1.Controls.Add(captionLabel1, 0, i);
                    tableLayoutPanel1.Controls.Add(valueLable1, 1, i);
                }
                // Tracks the widest caption and the widest value, using the Width each label has
                // at this point.
                CaptionLabelMax = captionLabel1.Width > CaptionLabelMax ? captionLabel1.Width : CaptionLabelMax;
                valueLabelMax = valueLable1.Width > valueLabelMax ? valueLable1.Width : valueLabelMax;
            }
            // Each column is its widest label plus 10. Example: captions 40 and 65 wide give
            // column 0 a width of 75.
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, CaptionLabelMax+10));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, valueLabelMax+10));
            for (int i = 0; i < tableLayoutPanel1.RowCount; i++)
            {
                tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));
            }
            return tableLayoutPanel1;
        }

        /// <summary>
        /// Width is the measured text width in this row's Font, truncated, plus twice the left
        /// margin of 3. Text measuring 50.7 gives 50 + 6 = 56. The right anchor puts captions
        /// against the value column.
        /// </summary>
        private Label getCaptionLabel(string val)
        {
            Graphics captionGraph = this.CreateGraphics();
            Label captionLabel = new Label();
            captionLabel.AutoSize = true;
            captionLabel.Margin = new Padding(3, 3, 3, 3);
            captionLabel.Text = val;
            captionLabel.Width = (int)captionGraph.MeasureString(val, this.Font).Width + captionLabel.Margin.Left * 2;
            captionLabel.Anchor = AnchorStyles.Right;
            return captionLabel;
        }

        /// <summary>
        /// Measured the same way as getCaptionLabel, but anchored left so values start at the
        /// column boundary.
        /// </summary>
        private Label getValueLabel(string val)
        {
            Graphics captionGraph = this.CreateGraphics();
            Label valueLable = new Label();
            valueLable.AutoSize = true;
            valueLable.Margin = new Padding(3, 3, 3, 3);
            valueLable.Text = val;
            valueLable.Width = (int)captionGraph.MeasureString(val, this.Font).Width + valueLable.Margin.Left * 2;
            valueLable.Anchor = AnchorStyles.Left;
            return valueLable;
        }

        private void setPanelText()
        {
            // The hover title string follows the row text. The hover panel shows it only after the
            // next createHelpHover.
            displayRowtext.Text = _PanelText;
            //for hover
            _helpTitle = _PanelText;
        }

        /*
         * set the image incase of alarms
         */
        private void setAlarmDisplay()
        {
            // With child alarms, the badge switches to 12x12 images and the default cursor, gets a
            // top margin of 10, and its column narrows to 12. The severity branches below then
            // pick the _sml images.
            if (_childAlarmCount > 0)
           {
                displayRowAlert.ImageNormal = Properties.Resources.icon_tree_alarm_warning_sml;
                displayRowAlert.ImageNormalMouseOver = Properties.Resources.icon_tree_alarm_warning_sml;
                displayRowAlert.Width = 12;
                displayRowAlert.Height = 12;
                displayRowAlert.Visible = true;
                displayRowAlert.Margin = new Padding(0, 10, 0, 0);
                this.customTableLayoutPanel1.ColumnStyles[3].Width = 12;
                displayRowAlert.Cursor = Cursors.Default;
           }

            // Severity picks the image set: Unknown uses the unknown images, Warning the normal
            // ones, Medium the warning ones, and High the immediate ones, each with its own
            // tooltip.
            if (_PanelAlarmState == DeviceTreeDisplayAlarm.Unknown)
            {
                displayRowAlert.ImageNormal = _childAlarmCount > 0? Properties.Resources.icon_tree_alarm_unknown_sml : Properties.Resources.icon_tree_alarm_unknown;
                displayRowAlert.ImageNormalMouseOver = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_unknown_sml : Properties.Resources.icon_tree_alarm_unknown_over;
                toolTipName.SetToolTip(displayRowAlert, "Unknown Alarm");
            }
            else if (_PanelAlarmState == DeviceTreeDisplayAlarm.Warning)
            {
                displayRowAlert.ImageNormal = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_normal_sml : Properties.Resources.icon_tree_alarm_normal;
                displayRowAlert.ImageNormalMouseOver = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_normal_sml  : Properties.Resources.icon_tree_alarm_normal_over;
                toolTipName.SetToolTip(displayRowAlert, "Warning Alarm");

            }
            else if (_PanelAlarmState == DeviceTreeDisplayAlarm.Medium)
            {
                displayRowAlert.ImageNormal = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_warning_sml : Properties.Resources.icon_tree_alarm_warning;
                displayRowAlert.ImageNormalMouseOver = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_warning_sml : Properties.Resources.icon_tree_alarm_warning_sml_over;
                toolTipName.SetToolTip(displayRowAlert, "Medium Alarm");

            }
            else if (_PanelAlarmState == DeviceTreeDisplayAlarm.High)
            {
                displayRowAlert.ImageNormal = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_immediate_sml : Properties.Resources.icon_tree_alarm_immediate; 
                displayRowAlert.ImageNormalMouseOver = _childAlarmCount > 0 ? Properties.Resources.icon_tree_alarm_immediate_sml : Properties.Resources.icon_tree_alarm_immediate_over;
                toolTipName.SetToolTip(displayRowAlert, "High Alarm");
            }

            // The row's own state has the last word on visibility. A row with child alarms but
            // state None ends with the badge hidden, undoing the Visible = true above.
            if (_PanelAlarmState != DeviceTreeDisplayAlarm.None)
                displayRowAlert.Visible = true;
            else
                displayRowAlert.Visible = false;
            // Column widths are recomputed after every alarm change.
            checkDeviceStatusesAlignment();

        }

        private void setOverrideDisplay()
        {
            // Child overrides give a small badge with the default cursor, column 5 narrowed to 12,
            // and an "(n)" count label.
            if(_childOverrideCount > 0)
            {
                displayRowOverride.ImageNormal = Properties.Resources.icon_tree_info_override_off;
                displayRowOverride.ImageNormalMouseOver = Properties.Resources.icon_tree_info_override_off;
                displayRowOverride.Width = 12;
                displayRowOverride.Height = 12;
                displayRowOverride.Visible = true;
                displayRowOverride.Margin = new Padding(0, 10, 0, 0);
                this.customTableLayoutPanel1.ColumnStyles[5].Width = 12;
                displayRowOverride.Cursor = Cursors.Default;
                lblOverrideCount.Text = "("+_childOverrideCount+")";
            }
            else if (_PanelOverrideState == DeviceTreeDisplayOverride.No)
            {
                displayRowOverride.Visible = false;
                lblOverrideCount.Text = "";
            }
            else displayRowOverride.Visible = true;
            checkDeviceStatusesAlignment(); 
        }
        /// <summary>
        /// Adjusts the badge columns only when there are no child overrides. With child alarms,
        /// column 5 becomes 30. With neither, column 5 becomes 33, and column 3 becomes 22 whenever
        /// the row's own alarm state is not None. Child overrides keep the widths set by
        /// setOverrideDisplay and setAlarmDisplay.
        /// </summary>
        private void checkDeviceStatusesAlignment()
        {
            if(_childOverrideCount ==0 && _childAlarmCount>0)
                customTableLayoutPanel1.ColumnStyles[5].Width = 30;
            else if (_childOverrideCount == 0 && _childAlarmCount == 0)
            {
                if (_PanelOverrideState == DeviceTreeDisplayOverride.No && _PanelAlarmState !=DeviceTreeDisplayAlarm.None)
                {
                    customTableLayoutPanel1.ColumnStyles[5].Width = 33;
                    customTableLayoutPanel1.ColumnStyles[3].Width = 22;
                }
                else if (_PanelAlarmState == DeviceTreeDisplayAlarm.None)
                {
                    customTableLayoutPanel1.ColumnStyles[5].Width = 33;
                }
                else
                {
                    customTableLayoutPanel1.ColumnStyles[5].Width = 33;
                    customTableLayoutPanel1.ColumnStyles[3].Width = 22;
                }
            }
        }
        /// <summary>
        /// Copies only menu items, by text, and separators. Other item types are dropped, and
        /// submenus, images and the source items' own Click handlers are not carried over. Each
        /// copied item calls contextMenuItem_Click.
        /// </summary>
        private void buildAndAssignContextMenuStrip()
        {
            if (PanelContextMenuStrip == null)
                return;
            contextMenuStrip1.Items.Clear();
            foreach (ToolStripItem t_strip in PanelContextMenuStrip.Items)
            {
                if (t_strip is ToolStripMenuItem)
                {
                    ToolStripMenuItem strip = new ToolStripMenuItem();
                    strip.Text = t_strip.Text;
                    strip.Click += new EventHandler(contextMenuItem_Click);
                    contextMenuStrip1.Items.Add(strip);
                }
                else if (t_strip is ToolStripSeparator)
                {
                    contextMenuStrip1.Items.Add(new ToolStripSeparator());
                }
            }
            // When the menu closes, contextMenuStrip1_Closed detaches it from the icon and label.
            contextMenuStrip1.Closed += new ToolStripDropDownClosedEventHandler(contextMenuStrip1_Closed);
            displayRowIcon.ContextMenuStrip = contextMenuStrip1;
            displayRowtext.ContextMenuStrip = contextMenuStrip1;
        }

        /// <summary>
        /// Setting PanelContextMenuStrip to null runs buildAndAssignContextMenuStrip, which returns
        /// at once, so only the two detach assignments do anything.
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            PanelContextMenuStrip = null;
            displayRowIcon.ContextMenuStrip = null;
            displayRowtext.ContextMenuStrip = null;
        }

        /// <summary>
        /// The box has no border and is anchored left and right so it stretches across column 2.
        /// Its top margin of 8 matches the label's. The LostFocus handler attached here is what
        /// ends a rename.
        /// </summary>
        private void styliseEditBox()
        {
            deviceEditBox.LostFocus += new EventHandler(txtBox_LostFocus);
            deviceEditBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                         System.Windows.Forms.AnchorStyles.Right;
            deviceEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            deviceEditBox.Margin = new Padding( 4, 8, 4, 0);
            deviceEditBox.Name = "dispayRowEditBox";
        }

        private void adjustFilteredPadding()
        {
            if (!IsFiltered)
                return;
            // With a left padding of p, the new left padding is p +
            // DeviceTree.ROW_FILTERED_LEFT_PAD_ADD; top, right and bottom stay as they were.
            int rowPadding = IsFiltered ? displayRowBackground.Padding.Left + DeviceTree.ROW_FILTERED_LEFT_PAD_ADD : displayRowBackground.Padding.Left - DeviceTree.ROW_FILTERED_LEFT_PAD_ADD;
            int topPadding = displayRowBackground.Padding.Top;
            int rightPad = displayRowBackground.Padding.Right;
            int bottomPad = displayRowBackground.Padding.Bottom;
            displayRowBackground.Padding = new System.Windows.Forms.Padding(rowPadding, topPadding, rightPad, bottomPad);
        } 
        //admin function - not for inherited classes
        public void createHelpHover()
        {
            // Copies the help title into the panel and adds a new grid of the help values inside
            // an auto-sized holder placed at the panel's top-left padding. Nothing is cleared
            // first; updateHelpHover clears before calling this.
            displayRowtext.Visible = true;
            helpPanel.Title = _helpTitle;
            CustomTableLayoutPanel hTable = createTableContainer();
            CustomPanel hConn = new CustomPanel();
            hConn.AutoSize = true;
            hConn.Name = "helpTablePanel";
            hConn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            hConn.Location = new Point(helpPanel.Padding.Left, helpPanel.Padding.Top);
            hConn.Controls.Add(hTable);
            helpPanel.Controls.Add(hConn);
        }

        public void updateHelpHover()
        {
            // Clearing first keeps one grid in the panel when it is rebuilt after a title or value
            // change, as after a rename.
            helpPanel.Controls.Clear();
            createHelpHover();
        }
        /// <summary>
        /// Removes the icon and gives its column a width of 0. The arrow's right margin drops from
        /// 3 to 0 and its column shrinks from 22 to 18.
        /// </summary>
        public void removeDisplayRowIcon()
        {
            //remove the icon only 
            customTableLayoutPanel1.Controls.Remove(displayRowIcon);
            customTableLayoutPanel1.ColumnStyles[1].Width = 0;
            //change the collapse borders and the padding
            displayRowCollapseBtn.Margin = new Padding(0, 6, 0,0);
            customTableLayoutPanel1.ColumnStyles[0].Width = 18;
        }

        /// <summary>
        /// The arrow leaves the table, but column 0 stays in place as empty space 23 wide.
        /// </summary>
        public void removeCollapseButton()
        {
            //remove the collapse button only 
            customTableLayoutPanel1.Controls.Remove(displayRowCollapseBtn);
            customTableLayoutPanel1.ColumnStyles[0].Width = 23;
        }

       //wink the device
        public void wink(bool isWinked)
        {
            // True swaps in the Wink image when one is given and starts ImageAnimator on animated
            // images. False restores Active, not the comm-state image setDeviceIcon chose. Both
            // paths read _DeviceIcons, so DeviceIcons must be assigned first.
            if (isWinked)
            {
                Image tempIcon = displayRowIcon.Image;
                tempIcon = _DeviceIcons.Wink == null ? tempIcon : _DeviceIcons.Wink;
                displayRowIcon.Image = tempIcon;
                displayRowIcon.Width = displayRowIcon.Image.Width;
                displayRowIcon.Height = displayRowIcon.Image.Height;
                if (ImageAnimator.CanAnimate(displayRowIcon.Image))
                    ImageAnimator.Animate(displayRowIcon.Image, new EventHandler(deviceWinked_frameChanged));
            }
            else
            {
                displayRowIcon.Image = _DeviceIcons.Active;
                displayRowIcon.Width = _DeviceIcons.Active.Width;
                displayRowIcon.Height = _DeviceIcons.Active.Height;
            }
        }

        /// <summary>
        /// Puts the edit box in column 2 in place of the label, filled with the current text, then
        /// focuses it and selects all. The edit ends when the box loses focus.
        /// </summary>
        public void rename()
        {
            deviceEditBox.Text = displayRowtext.Text;
            customTableLayoutPanel1.Controls.Remove(displayRowtext);
            customTableLayoutPanel1.Controls.Add(deviceEditBox, 2, 0);
            deviceEditBox.Focus();
            deviceEditBox.SelectAll();
        }
        /// <summary>
        /// Same effect as assigning PanelText. The parent node is not told, and the hover panel is
        /// not rebuilt.
        /// </summary>
        public void nameChange(string newName)
        {
            PanelText = newName;
        }
    }
}
