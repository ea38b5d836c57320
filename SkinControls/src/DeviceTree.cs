using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace SkinControls
{
    /// <summary>
    /// DeviceTree control. This control is the view of the device tree - i.e. the
    /// property that gets the actual tree must be passed a valid IDeviceTreeNode object.
    /// </summary>
    public partial class DeviceTree : UserControl
    {
        public static int ROW_FILTERED_LEFT_PAD_ADD = 10;


        private IDeviceTreeNode _DeviceTreeNode = null;
        
        private Dictionary<string, DeviceTreeDeviceIcons> _DeviceIconCollection = null;

        /// <summary>
        /// This is a multiplier against the pad used for node level. We multiply that value that goes
        /// with the depth by this number. 
        /// </summary>
        public int rowLeftPadMultiplier = 20;

        /// <summary>
        /// Shift click event. This will tell an observer that a device had its override state shifted.
        /// </summary>
        public event OverrideClickedHandler OverrideClicked;
        public delegate void OverrideClickedHandler(IDeviceTreeNode sender, DeviceTreeClickEventArgs e);
        /// <summary>
        /// Alarm has been clicked.
        /// </summary>
        public event AlarmClickedHandler AlarmClicked;
        public delegate void AlarmClickedHandler(IDeviceTreeNode sender, DeviceTreeClickEventArgs e);
        /// <summary>
        /// Device Selected.
        /// </summary>
        public event DeviceSelectedHandler DeviceSelected;
        public delegate void DeviceSelectedHandler(IDeviceTreeNode sender, DeviceTreeClickEventArgs e);
        /// <summary>
        /// Device Context menu clicked.
        /// </summary>
        public event DeviceContextMenuClickedHandler DeviceContextMenuClicked;
        public delegate void DeviceContextMenuClickedHandler(IDeviceTreeNode sender, DeviceTreeClickEventArgs e);
        /// <summary>
        /// Device Right Mouse Button Clicked.
        /// </summary>
        public event DeviceRightMouseButtonClickedHandler DeviceRightMouseButtonClicked;
        public delegate void DeviceRightMouseButtonClickedHandler(IDeviceTreeNode sender, DeviceTreeRightClickEventArgs e);
        /// <summary>
        /// Device Renamed.
        /// </summary>
        public event DeviceRenamedHandler DeviceRenamed;
        public delegate void DeviceRenamedHandler(IDeviceTreeNode sender, DeviceTreeClickEventArgs e);

        public DeviceTree()
        {
            InitializeComponent();

            // Double buffering reduces flicker while pnlTree is moved on every scroll change.
            this.DoubleBuffered = true;

            this.deviceTreeHeaderRow1.SortModeChanged +=new DeviceTreeHeaderRow.SortModeChangedHandler(deviceTreeHeaderRow1_SortModeChanged);
            // The sort header stays hidden until a filter other than All is applied.
            this.deviceTreeHeaderRow1.Visible = false;

            // Events
            this.Load += new System.EventHandler(this.DeviceTree_Load);
            // Resizing the control changes the container height, so the scroll range must be
            // recomputed.
            this.Resize += new System.EventHandler(this.DeviceTree_Resize);
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
        }

        /// <summary>
        /// Handle for the actual tree. This creates one complex window using the IDeviceTreeNode
        /// template passed in. This can be null if no device tree is passed, in which case it will clear itself
        /// out.
        /// </summary>
        [Browsable(false), Description("Holds the reference to the actual tree.")]
        public IDeviceTreeNode DeviceTreeNode
        {
            get
            {
                return this._DeviceTreeNode;
            }
            set
            {
                if (this._DeviceTreeNode != null && this._DeviceTreeNode != value)
                {
                    ((UserControl)this._DeviceTreeNode).Resize -= new EventHandler(DeviceTreeNode_Resize);
                    this.pnlTree.Controls.Remove((UserControl)this._DeviceTreeNode);
                }
                this._DeviceTreeNode = value;
                // Every assignment rebuilds through buildTree, including assigning the same node
                // again; a null value adds nothing.
                this.buildTree();
            }
        }

        /// <summary>
        /// Access and set the device icon collection.
        /// </summary>
        [Browsable(false), Description("Icons to be shown for devices."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, DeviceTreeDeviceIcons> DeviceIconCollection
        {
            get
            {
                // The getter never returns null: a null assigned through the setter is replaced by
                // a new empty dictionary on the next read.
                if (this._DeviceIconCollection == null) this._DeviceIconCollection = new Dictionary<string, DeviceTreeDeviceIcons>();

                return this._DeviceIconCollection;
            }
            set
            {
                this._DeviceIconCollection = value;
            }
        }


        /// <summary>
        /// Device node has been clicked (strictly the Override box.)
        /// </summary>
        /// <param name="sender">the current node that was clicked.</param>
        /// <param name="e"></param>
        public virtual void OnOverrideClicked(IDeviceTreeNode sender, DeviceTreeClickEventArgs e)
        {
            // Each On method raises its event only when a handler is attached, so raising with no
            // subscribers does nothing.
            if (this.OverrideClicked != null)
                this.OverrideClicked(sender, e);
        }

        /// <summary>
        /// Device node has been clicked (strictly the Alarm box.)
        /// </summary>
        /// <param name="sender">the current node that was clicked.</param>
        /// <param name="e"></param>
        public virtual void OnAlarmClicked(IDeviceTreeNode sender, DeviceTreeClickEventArgs e)
        {
            if (this.AlarmClicked != null)
                this.AlarmClicked(sender, e);
        }

        /// <summary>
        /// Device has been clicked and selected.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDeviceSelected(IDeviceTreeNode sender, DeviceTreeClickEventArgs e)
        {
            if (this.DeviceSelected != null)
                this.DeviceSelected(sender, e);
        }

        /// <summary>
        /// Device context menu has been clicked.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDeviceContextMenuClicked(IDeviceTreeNode sender, DeviceTreeClickEventArgs e)
        {
            if (this.DeviceContextMenuClicked != null)
                this.DeviceContextMenuClicked(sender, e);
        }

        /// <summary>
        /// Device Right Mouse Button has been clicked.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDeviceRightMouseButtonClicked(IDeviceTreeNode sender, DeviceTreeRightClickEventArgs e)
        {
            if (this.DeviceRightMouseButtonClicked != null)
                this.DeviceRightMouseButtonClicked(sender, e);
        }

        /// <summary>
        /// Device has been renamed.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnDeviceRenamed(IDeviceTreeNode sender, DeviceTreeClickEventArgs e)
        {
            if (this.DeviceRenamed != null)
                this.DeviceRenamed(sender, e);
        }

        /// <summary>
        /// Sort mode has changed on the device tree.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceTreeHeaderRow1_SortModeChanged(object sender, DeviceTreeSortChangedEventArgs e)
        {
            // Nothing is sorted when no tree has been set; the header row that raises this event is
            // shown by filterDeviceTree whether or not a tree is present.
            if (this.DeviceTreeNode != null)
                this.DeviceTreeNode.sortDeviceTree(e.SortMode);
        }

        private void DeviceTree_Load(object sender, EventArgs e)
        {
            // The scroll area is first computed once the control has its loaded size.
            this.adjustScrollArea();
        }

        private void DeviceTree_Resize(object sender, EventArgs e)
        {
            this.adjustScrollArea();
        }

        /// <summary>
        /// Handler for resizing a device node - this happens when items
        /// are collapsed or expsanded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceTreeNode_Resize(object sender, EventArgs e)
        {
            UserControl node = sender as UserControl;
            // The root node auto-sizes with GrowAndShrink, so its height follows expand and
            // collapse. pnlTree is matched to it before the scroll area is recomputed, because
            // adjustScrollArea compares pnlTree's height.
            if (this.pnlTree.Height != node.Height)
                this.pnlTree.Height = node.Height;

            this.adjustScrollArea();
        }

        /// <summary>
        /// Handle for scroll bar on vertical. Scroll pane along with the
        /// vertical scroll.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // The tree panel is moved up by the scroll value instead of being scrolled natively,
            // so a Value of 120 puts pnlTree.Top at -120 and shows the part of the tree starting
            // 120 pixels down.
            this.pnlTree.Top = this.vScrollBar1.Value * -1;
        }

        /// <summary>
        /// Adjust the whole scroll area so the scroll 
        /// bar appears if applicable, and resizes itself appropriately.
        /// </summary>
        private void adjustScrollArea()
        {
            // The bar appears only when the tree is strictly taller than the container; equal
            // heights show no bar. For a 500 pixel tree in a 266 pixel container, Maximum becomes
            // 234.
            if (this.pnlTree.Height > this.pnlScrollContainer.Height)
            {
                this.vScrollBar1.Visible = true;
                this.vScrollBar1.Height = this.pnlScrollContainer.Height;
                // The bar and pnlTree share the container, so the bar is brought in front in case
                // they overlap before pnlTree's width is reduced below.
                this.vScrollBar1.BringToFront();

                // Height of the all device tree Container is the BIGGEST item
                // and some tree is bigger than another, you can't have the scroll so 
                // they can't view near the bottom edge, so subtract enough so they 'feel' like they
                // can view items at the bottom.
                this.vScrollBar1.Maximum = this.pnlTree.Height - this.pnlScrollContainer.Height;
            }
            else
            {
                this.vScrollBar1.Visible = false;
                this.vScrollBar1.SendToBack();
                // With the bar hidden, nothing else can move the panel back, so a tree that was
                // scrolled and then shrank is snapped back to the top here.
                this.pnlTree.Top = 0;
            }
            
            // Set the bounds of the tree (vertically - horizontall autosize)
            this.pnlTree.Width = this.pnlScrollContainer.Width - (this.vScrollBar1.Visible ? this.vScrollBar1.Width : 0);

            // Set the width of our Device tree horizontally.
            if(this.DeviceTreeNode != null)
                ((UserControl)this.DeviceTreeNode).Width = this.pnlTree.Width;
        }

        /// <summary>
        /// Build the tree. This adds the UserControl reference in the tree to this control.
        /// </summary>
        private void buildTree()
        {
            if (this.DeviceTreeNode != null)
            {
                // Every IDeviceTreeNode passed in must be a UserControl; the casts below throw
                // otherwise. Docking to the top with GrowAndShrink lets the root's height track
                // its content and raise the Resize that drives scrolling.
                this.pnlTree.Controls.Add(this.DeviceTreeNode as UserControl);
                ((UserControl)this.DeviceTreeNode).AutoSize = true;
                ((UserControl)this.DeviceTreeNode).Resize +=new EventHandler(DeviceTreeNode_Resize);

                ((UserControl)this.DeviceTreeNode).AutoSizeMode = AutoSizeMode.GrowAndShrink;
                ((UserControl)this.DeviceTreeNode).Dock = DockStyle.Top;
                
                ((UserControl)this.DeviceTreeNode).Name = "firstNode";
                ((UserControl)this.DeviceTreeNode).Width = this.pnlTree.Width;

                ((UserControl)this.DeviceTreeNode).Location = new System.Drawing.Point(0, 0);

                // Device tree root
                this.DeviceTreeNode.DeviceTreeRoot = this;
            }
        }

        /// <summary>
        /// Filter the device tree.
        /// </summary>
        public void filterDeviceTree(DeviceTreeFilterType type, string nodeValue)
        {
            // Turn On and Off the Tree Sorting Header (where you can click to sort text)
            if (type != DeviceTreeFilterType.All)
                this.deviceTreeHeaderRow1.Visible = true;
            else
                this.deviceTreeHeaderRow1.Visible = false;

            // Collapse when anything filtered
            if (type != DeviceTreeFilterType.All && this.DeviceTreeNode != null)
                this.DeviceTreeNode.collapseAll();
            
            // This fallback runs after the header and collapse steps, so a blank Device or Link
            // filter still shows the header and collapses the tree, but filters as All. nodeValue
            // must not be null for Device or Link, or Trim throws.
            if ((type == DeviceTreeFilterType.Device || type == DeviceTreeFilterType.Link) && nodeValue.Trim() == "")
                type = DeviceTreeFilterType.All;

            if (this.DeviceTreeNode != null)
            {
                this.DeviceTreeNode.filterDeviceTree(type, nodeValue);
            }
        }

        /// <summary>
        /// A device tree node has been selected (left side mouse is the main mouse button)
        /// </summary>
        /// <param name="node"></param>
        /// <param name="type"></param>
        public void deviceTreeNodeClicked(IDeviceTreeNode node, DeviceTreeClickEventArgs e)
        {
            // Determin type
            if (e.ClickSourceType == DeviceTreeDisplayClickType.Override)
                this.OnOverrideClicked(node, e);
            else if (e.ClickSourceType == DeviceTreeDisplayClickType.Alarm)
                this.OnAlarmClicked(node, e);
            else if (e.ClickSourceType == DeviceTreeDisplayClickType.Select)
                this.OnDeviceSelected(node, e);
            else if (e.ClickSourceType == DeviceTreeDisplayClickType.ContextMenu)
                this.OnDeviceContextMenuClicked(node, e);
            else if (e.ClickSourceType == DeviceTreeDisplayClickType.Renamed)
                this.OnDeviceRenamed(node, e);
        }

        /// <summary>
        /// Someone has the right mouse button clicked.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="e"></param>
        public void deviceTreeRghtMouseButtonClicked(IDeviceTreeNode node, DeviceTreeRightClickEventArgs e)
        {
            // Right clicks are routed separately because they carry DeviceTreeRightClickEventArgs
            // rather than DeviceTreeClickEventArgs.
            this.OnDeviceRightMouseButtonClicked(node, e);
        }

        /// <summary>
        /// Expand all tree components.
        /// </summary>
        public void expandAll()
        {
            if (this.DeviceTreeNode != null)
                this.DeviceTreeNode.expandAll();
        }

        /// <summary>
        /// Collapse all tree components.
        /// </summary>
        public void collapseAll()
        {
            if (this.DeviceTreeNode != null)
                this.DeviceTreeNode.collapseAll();
        }

        private void OwnerDocument_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            // NewParent is the element holding the changed node, so its ParentNode is the device
            // element passed on. This assumes NewParent and DeviceTreeNode are not null.
            if (e.NewParent.Name == "alarmState")
            {
                this.DeviceTreeNode.deviceAlarmChanged(e.NewParent.ParentNode);
            }
            else if (e.NewParent.Name == "overrideState")
            {
                this.DeviceTreeNode.deviceOverrideChanged(e.NewParent.ParentNode);
            }
        }

        public void RemoveTree()
        {
        }


    }

    /// <summary>
    /// Event arguments for a clicked tree node.
    /// </summary>
    public class DeviceTreeClickEventArgs 
        : EventArgs
    {
        private DeviceTreeDisplayClickType _ClickSourceType;
        private XmlNode _NodeXml;
        private string _ContextMenuItemText;
        private string _ContextMenuRenamedText;
        private bool _Cancel = false;

        public DeviceTreeClickEventArgs(DeviceTreeDisplayClickType type)
            : base()
        {
            this._ClickSourceType = type;
        }

        public DeviceTreeClickEventArgs(DeviceTreeDisplayClickType type, string str)
            : base()
        {
            this._ClickSourceType = type;
            // The text goes into only one field, chosen by type; for any type other than
            // ContextMenu or Renamed it is dropped and both text properties stay null.
            if (type == DeviceTreeDisplayClickType.ContextMenu)
                this._ContextMenuItemText = str;
            else if (type == DeviceTreeDisplayClickType.Renamed)
            {
                this._ContextMenuRenamedText = str;
            }
        }

        public DeviceTreeDisplayClickType ClickSourceType
        {
            get
            {
                return this._ClickSourceType;
            }
        }

        /// <summary>
        /// Cancel this event from being handled by the consumers. 
        /// </summary>
        public bool Cancel
        {
            get
            {
                return this._Cancel;
            }
            set
            {
                this._Cancel = value;
            }
        }

        /// <summary>
        /// Xml node of the selected node.
        /// If this is null, it will not have an actual reference in the IDeviceTree.
        /// </summary>
        public XmlNode NodeXml
        {
            get
            {
                return this._NodeXml;
            }
            set
            {
                this._NodeXml = value;
            }
        }

        /// <summary>
        /// If the event click source type is renamed, the name that it renamed to.
        /// </summary>
        public string ContextMenuRenamedText
        {
            get
            {
                return this._ContextMenuRenamedText;
            }
        }

        /// <summary>
        /// If the event click source type is ContextMenu, the item text of the clicked item here.
        /// </summary>
        public string ContextMenuItemText
        {
            get
            {
                return this._ContextMenuItemText;
            }
        }
    }

    /// <summary>
    /// Comparer for names / text of nodes.
    /// </summary>
    public class DeviceTreeComparer
        : IComparer<IDeviceTreeNode>
    {
        public DeviceTreeSortMode SortMode
        {
            get;
            set;
        }

        public bool CaseSensitive
        {
            get;
            set;
        }

        /// <summary>
        /// Descending order is produced by swapping the arguments, not by negating the result.
        /// NodeName must not be null in the case-insensitive branch, because ToLower is called on
        /// it.
        /// </summary>
        public int Compare(IDeviceTreeNode x, IDeviceTreeNode y)
        {
            if (this.CaseSensitive)
            {
                // Any SortMode other than Ascending sorts descending.
                if (this.SortMode == DeviceTreeSortMode.Ascending)
                    return new StringLogicalComparer().Compare(x.NodeName, y.NodeName);
                else
                    return new StringLogicalComparer().Compare(y.NodeName, x.NodeName);
            }
            else
            {
                if (this.SortMode == DeviceTreeSortMode.Ascending)
                    return new StringLogicalComparer().Compare(x.NodeName.ToLower(), y.NodeName.ToLower());
                else
                    return new StringLogicalComparer().Compare(y.NodeName.ToLower(), x.NodeName.ToLower());
            }
        }
    }

    /// <summary>
    /// Device Icons used within the device tree.
    /// </summary>
    public class DeviceTreeDeviceIcons
    {
        /// <summary>
        /// This class only holds the image references and never disposes them.
        /// </summary>
        private Image _active;
        private Image _inactive;
        private Image _wink;

        /// <summary>
        /// All three images stay null until they are set through the properties.
        /// </summary>
        public DeviceTreeDeviceIcons()
        {

        }

        public DeviceTreeDeviceIcons(Image active, Image inactive, Image wink)
        {
            this._active = active;
            this._inactive = inactive;
            this._wink = wink;
        }

        public Image Active
        {
            get
            {
                return this._active;
            }
            set
            {
                this._active = value;
            }
        }

        public Image Inactive
        {
            get
            {
                return this._inactive;
            }
            set
            {
                this._inactive = value;
            }
        }

        public Image Wink
        {
            get
            {
                return this._wink;
            }
            set
            {
                this._wink = value;
            }
        }
    }
}
