/*
 * Shows one communication link as a node in a device tree: a header row (linkDispRow) sits at the
 * top of pnlLink, and a device control for each device is added below it. Because pnlLink.AutoSize
 * is turned off, changeSiteNodeDisplay sets the panel height by hand, using the header height plus
 * the children's heights when the header is expanded. Alarm and override summaries are read with
 * XPath from the link's XML node, so DeviceTreeNodeXml must be set before the count, alarm or
 * Link-filter methods run. Selection, filtering, sorting and expand/collapse move between the
 * header row, the child list and the parent tree through IDeviceTreeNode calls and the
 * SelectedLink and LinkStateChanged events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FenraNor;


namespace SkinControls
{
    public partial class DeviceTreeLink : UserControl, IDeviceTreeNode
    {
        #region Private global variables
        /// <summary>
        /// Link XML that the relative XPath queries run against ("deviceList/device/...",
        /// "linkType" and the link's own state nodes); it stays null until the property is set, and
        /// the query methods dereference it without a check.
        /// </summary>
        private XmlNode _DeviceTreeNodeXml = null;                          // deviceTreeNodeXML item

        /// <summary>
        /// Backing store for PanelState; the height calculation and getPanelState read the header
        /// row's PanelState instead of this field.
        /// </summary>
        private DeviceTreePanelState _PanelState = DeviceTreePanelState.Expanded;

        private string _NodeName;                                           // name of the link
        private string _DeviceURI;                                          // URI to the current XML link

        /// <summary>
        /// Header row whose PanelState decides whether pnlLink shows only the header or the header
        /// plus the devices, and whose state is sent out in LinkStateChanged.
        /// </summary>
        private DeviceTreeDisplayRow linkDispRow = new DeviceTreeDisplayRow();           // displays the column names as a header
        /// <summary>
        /// Child devices, kept alongside pnlLink.Controls; sortDeviceTree rebuilds the control
        /// order from this list, and the height calculation sums its Control heights.
        /// </summary>
        private List<IDeviceTreeNode> nodeChildren = new List<IDeviceTreeNode>();       // this holds the device controller lists
        private DeviceTree _DeviceTreeRoot;                                 // root node for Device Tree
        /// <summary>
        /// Set when a child device reports a selection or a selected device is added;
        /// clearSelection resets it recursively.
        /// </summary>
        private bool _IsSelectedLink = false;                               // used to update to selected mode
        /// <summary>
        /// Value returned by isVisible(); filterDeviceTree sets it together with the header's
        /// Visible.
        /// </summary>
        private bool _isVisible = true;                                     // used to show or hide this link and all child devices
        /// <summary>
        /// True after any filter other than All; expandAll and collapseAll then act only while the
        /// header row is visible.
        /// </summary>
        private bool _isFiltered;                                           // used to determine if the filter has changed

        /// <summary>
        /// Height of the collapsed panel; 30 until buildLinkTreeNodes copies the header row's real
        /// height.
        /// </summary>
        private int linkDisplayRowHeight = 30;   
        
        #endregion
        #region Constructors
        public DeviceTreeLink()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            // Turned off so that changeSiteNodeDisplay alone controls the panel height.
            pnlLink.AutoSize = false;

            // Each expand or collapse of the header row resizes this control and raises
            // LinkStateChanged through stateSettingsChanged.
            linkDispRow.PanelStateChanged += new DeviceTreeDisplayRow.PanelStateChangedHandler(linkDispRow_PanelStateChanged);

            Load += new EventHandler(DeviceTreeLink_Load);
        }

        /// <summary>
        /// The parent is only known once the control sits in the tree, so the header takes the
        /// communication state of the nearest IDeviceTreeNode ancestor at load time; with no such
        /// ancestor the header keeps its own state.
        /// </summary>
        void DeviceTreeLink_Load(object sender, EventArgs e)
        {
            IDeviceTreeNode parentNode = getParentNode();

            if (parentNode != null)
            {
                DeviceTreeDisplayCommState parentPanelState = getParentNode().getCommState();
                linkDispRow.PanelCommState = parentPanelState;
            }
        }



        #endregion

        #region Device Tree Events and Delegates
        public delegate void SelectedLinkHandler(object sender, EventArgs e);
        public event SelectedLinkHandler SelectedLink;

        public delegate void LinkStateChangedHandler(object sender, DeviceTreeStateChangedEventArgs e);
        public event LinkStateChangedHandler LinkStateChanged;

        /// <summary>
        /// Forwards the header row's state change so the panel height and any LinkStateChanged
        /// listeners follow it.
        /// </summary>
        void linkDispRow_PanelStateChanged(object sender, EventArgs e)
        {
            stateSettingsChanged();
        }
        #endregion

        #region Override Properties

        [Browsable(false)]
        [Description("XmlNode for this tree node.")]
        public XmlNode DeviceTreeNodeXml
        {
            get
            {
                return _DeviceTreeNodeXml;
            }
            set
            {
                _DeviceTreeNodeXml = value;
            }
        }

        [Browsable(false)]
        [Description("Panel state can be expanded/collapsed")]
        [DefaultValue(typeof(DeviceTreePanelState), "Expanded")]
        public DeviceTreePanelState PanelState
        {
            // Stores the value and recomputes the height; the header row's own PanelState is not
            // changed here.
            set
            {
                _PanelState = value;

                changeSiteNodeDisplay();
            }
            get
            {
                return _PanelState;
            }
        }

        [Browsable(false)]
        [Description("This property is set if this is the parent of the current selected device")]
        public bool IsSelectedLink
        {
            get { return _IsSelectedLink; }
        }

        [Description("Node text that appears. This is also used for sorting purposes.")]
        public string NodeName
        {
            get
            {
                return _NodeName;
            }
        }

        [Browsable(false)]
        [Description("The root node which is Device Tree")]
        public DeviceTree DeviceTreeRoot
        {
            get
            {
                return _DeviceTreeRoot;
            }
            set
            {
                _DeviceTreeRoot = value;
            }
        }
        #endregion

        #region Event Driven Properties
        /// <summary>
        /// Raises SelectedLink only when a handler is attached; sender is passed through unchanged.
        /// </summary>
        protected virtual void OnSelectedLink(object sender, EventArgs e)
        {
            if (SelectedLink != null)
            {
                SelectedLink(sender, e);
            }
        }

        /// <summary>
        /// Raises LinkStateChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnLinkStateChanged(object sender, DeviceTreeStateChangedEventArgs e)
        {
            if (LinkStateChanged != null)
            {
                LinkStateChanged(sender, e);
            }
        }


        #endregion

        #region Codehandling Functions

        /// <summary>
        /// Builds the header first so that its real height is captured before any devices are
        /// added. With a null controllerArray the link has no devices, so the header is made
        /// non-collapsible and left expanded. Otherwise it stays collapsed, as buildLinkPanel set
        /// it.
        /// </summary>
        public void buildLinkTreeNodes(string commLink, string[,] controllerArray)
        {
            // Also adds the "Protocol:" help entry, so a second call on the same control makes the
            // dictionary Add throw for a duplicate key.
            UserControl linkPanel = buildLinkPanel(commLink);
            linkDisplayRowHeight = linkDispRow.Height;
            
            pnlLink.Controls.Add(linkPanel);

            if( controllerArray != null)
                addDeviceNodes(controllerArray);
            else
            {
                linkDispRow.IsCollapsablePoint = false;
                linkDispRow.PanelState = DeviceTreePanelState.Expanded;
            }
        }

        /// <summary>
        /// Sets up the shared header row instead of creating a new one; commLink becomes both the
        /// displayed text and NodeName.
        /// </summary>
        private UserControl buildLinkPanel(string commLink)
        {
            linkDispRow.displayRowIcon.Image = global::SkinControls.Properties.Resources.icon_tree_port;
            linkDispRow.IsCollapsablePoint = true;               
            linkDispRow.PanelText = commLink;

            _NodeName = commLink;

            linkDispRow.Dock = DockStyle.Top;

            linkDispRow.PanelState = DeviceTreePanelState.Collapsed;
            linkDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierFour;

            setupHelpPanel(commLink);

            return linkDispRow;
        }

        /// <summary>
        /// True when any device's overrideState text is something other than NONE or NO, in any
        /// letter case.
        /// </summary>
        bool getChildOverrideState()
        {
            return getChildDeviceState("overrideState");
        }

        /// <summary>
        /// Returns the highest alarm among the devices, compared in enum order, and None when no
        /// device has an alarmState node. Text is upper-cased before matching. An unrecognised
        /// value keeps temp from the previous match. For example, "warning", "No", "High" gives
        /// None, then Warning, then High.
        /// </summary>
        DeviceTreeDisplayAlarm getChildAlarmState()
        {
            XmlNodeList foundNodes = _DeviceTreeNodeXml.SelectNodes("deviceList/device/alarmState");

            DeviceTreeDisplayAlarm childDispAlarmState = DeviceTreeDisplayAlarm.None;
            DeviceTreeDisplayAlarm temp = childDispAlarmState;

            if (foundNodes.Count != 0)
            {
                for (int i = 0; i < foundNodes.Count; i++)
                {
                    if (foundNodes[i].InnerText.ToUpper() != "NONE" &&
                        foundNodes[i].InnerText.ToUpper() != "NO")
                    {

                        if (foundNodes[i].InnerText.ToUpper() == "UNKNOWN")
                            temp = DeviceTreeDisplayAlarm.Unknown;
                        else if (foundNodes[i].InnerText.ToUpper() == "WARNING")
                            temp = DeviceTreeDisplayAlarm.Warning;
                        else if (foundNodes[i].InnerText.ToUpper() == "MEDIUM")
                            temp = DeviceTreeDisplayAlarm.Medium;
                        else if (foundNodes[i].InnerText.ToUpper() == "HIGH")
                            temp = DeviceTreeDisplayAlarm.High;

                        // Keeps the running maximum, so a lower alarm later in the list never
                        // lowers the result.
                        childDispAlarmState = (childDispAlarmState < temp) ? temp : childDispAlarmState;
                    }
                }
            }

            return childDispAlarmState;
        }

        /// <summary>
        /// Stops at the first device whose nodeName text is neither NONE nor NO; returns false for
        /// an empty match list.
        /// </summary>
        bool getChildDeviceState(string nodeName)
        {
            XmlNodeList foundNodes = _DeviceTreeNodeXml.SelectNodes("deviceList/device/" + nodeName);

            if (foundNodes.Count != 0)
            {
                for (int i = 0; i < foundNodes.Count; i++)
                {
                    if (foundNodes[i].InnerText.ToUpper() != "NONE" &&
                        foundNodes[i].InnerText.ToUpper() != "NO")
                        return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Counts the devices with an active nodeName value, then adds one if the link's own first
        /// nodeName child is active. For example, devices "HIGH", "NO", "Warning" and a link value
        /// "None" give 2.
        /// </summary>
        int countChildDeviceStateInclusive(string nodeName)
        {
            int stateCount = 0;
            XmlNodeList foundNodes = _DeviceTreeNodeXml.SelectNodes("deviceList/device/" + nodeName);

            if (foundNodes.Count != 0)
            {
                for (int i = 0; i < foundNodes.Count; i++)
                {
                    if (foundNodes[i].InnerText.ToUpper() != "NONE" &&
                        foundNodes[i].InnerText.ToUpper() != "NO")
                        stateCount++;
                }
            }

            // Second query, relative to the link node itself; only its first match is counted.
            foundNodes = _DeviceTreeNodeXml.SelectNodes(nodeName);
            
            if (foundNodes.Count != 0)
            {
                if (foundNodes[0].InnerText.ToUpper() != "NONE" &&
                    foundNodes[0].InnerText.ToUpper() != "NO")
                    stateCount++;
            }

            return stateCount;
        }

        void setupHelpPanel(string commlink)
        {
           // Dictionary.Add throws if the "Protocol:" key is already present, so this runs once
           // per header row.
           Dictionary<string, string> rowHelp = linkDispRow.DeviceTreeRowHelpValues;
           
            rowHelp.Add("Protocol:", commlink);

            linkDispRow.createHelpHover();
        }

        /// <summary>
        /// Collapsed shows only the header height. Expanded adds the height of each child that is a
        /// Control. For example, a 30 header with devices of 40 and 55 gives 125.
        /// </summary>
        void changeSiteNodeDisplay()
        {
            if (linkDispRow.PanelState == DeviceTreePanelState.Collapsed)
            {
                pnlLink.Height = linkDisplayRowHeight;
            }
            else
            {
                int displaySize =  linkDisplayRowHeight;
                
                foreach (IDeviceTreeNode child in nodeChildren)
                {
                    if (child is Control)
                    {
                        displaySize += ((Control)child).Height;
                    }
                }
                pnlLink.Height = displaySize;
            }
        }

        /// <summary>
        /// Rows whose column 0 is null are skipped. Column 1 is assigned as the device URI before
        /// column 0 is passed to buildDeviceTreeNodes. pnlLink is not resized here; the height
        /// changes on the next header state change or AddThisDevice call.
        /// </summary>
        public void  addDeviceNodes(string[,] controllerArray)
        {
            for (int i = 0; i < controllerArray.GetLength(0); i++)
            {
                if (controllerArray[i, 0] != null)
                {
                    DeviceTreeDeviceUC devUC = new DeviceTreeDeviceUC();
                    devUC.Dock = DockStyle.Bottom;
                    devUC.AutoSize = true;
                    devUC.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    devUC.SelectedDeviceUC += new DeviceTreeDeviceUC.SelectedDeviceUCHandler(device_SelectedDeviceUC);
                    devUC.deviceURI = controllerArray[i,1];
                    devUC.buildDeviceTreeNodes(controllerArray[i, 0]);
                    pnlLink.Controls.Add(devUC);
                    nodeChildren.Add(devUC);
                }
            }
        }

        /// <summary>
        /// Adding a device that is already selected marks the link as selected without raising
        /// SelectedLink; the panel is resized right away so the new device shows when the link is
        /// expanded.
        /// </summary>
        public void AddThisDevice(DeviceTreeDeviceUC aDev)
        {
            aDev.Dock = DockStyle.Bottom;
            aDev.AutoSize = true;
            aDev.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            if (aDev.isSelected())
            {
                _IsSelectedLink = true;
            }
            aDev.SelectedDeviceUC += new DeviceTreeDeviceUC.SelectedDeviceUCHandler(device_SelectedDeviceUC);
            aDev.Visible = true;
            pnlLink.Controls.Add(aDev);
            nodeChildren.Add(aDev);
            changeSiteNodeDisplay();
        }

        public void RemoveDevice(DeviceTreeDeviceUC a_Device)
        {
            // Unsubscribing with a new delegate instance works because delegates compare equal by
            // target and method.
            a_Device.SelectedDeviceUC -= new DeviceTreeDeviceUC.SelectedDeviceUCHandler(device_SelectedDeviceUC);
            a_Device.Visible = false;

            IDeviceTreeNode deviceToRemove = null;

            foreach (IDeviceTreeNode node in nodeChildren)
            {
                // The list entry is matched by reference, so siblings sharing the same name stay
                // in the list.
                if (node == a_Device)
                {
                    deviceToRemove = node;
                    break;
                }
            }

            if (deviceToRemove != null)
                nodeChildren.Remove(deviceToRemove);

            // The control is taken out of the panel before delete and Dispose, so the panel never
            // holds a disposed child.
            pnlLink.Controls.Remove(a_Device);
            a_Device.delete();
            a_Device.Dispose();
        }
        #endregion
        #region Codehandling Functions for IDeviceTreeNode

        /// <summary>
        /// On the first selection inside this link, the link expands and raises SelectedLink; later
        /// selections only clear the selection flag on sibling devices. Any exception, such as a
        /// sender of another type, is shown in a message box.
        /// </summary>
        void device_SelectedDeviceUC(object sender, EventArgs e)
        {
            try
            {
                DeviceTreeDeviceUC deviceUC = (DeviceTreeDeviceUC)sender;

                if (_IsSelectedLink)
                    clearOtherDeviceSelections(deviceUC);
                else
                {
                    _IsSelectedLink = true;

                    if (linkDispRow.PanelState != DeviceTreePanelState.Expanded)
                        linkDispRow.PanelState = DeviceTreePanelState.Expanded;

                    OnSelectedLink(this, e);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Compares by reference and skips the sender, so only the other devices are deselected.
        /// </summary>
        private void clearOtherDeviceSelections(DeviceTreeDeviceUC device)
        {
            
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                if (nodeChildren[i] != device)
                {
                    if (nodeChildren[i].isSelected())
                        nodeChildren[i].setSelected(false);
                }
            }
        }



        #endregion

        #region IDeviceTreeNode Members



      
        /// <summary>
        /// Resizes first so that listeners handling LinkStateChanged see the final height.
        /// </summary>
        public void stateSettingsChanged()
        {
            changeSiteNodeDisplay();
            OnLinkStateChanged(this, new DeviceTreeStateChangedEventArgs(linkDispRow.PanelState));
        }

        /// <summary>
        /// This hides the whole row.
        /// </summary>
        public void setVisibility(bool value)
        {
            this.Visible = value;
        }

        /// <summary>
        /// This method is used to check if the first child is collapsed
        /// </summary>
        public bool isFirstChildCollapsed()
        {
            // An empty link counts as not collapsed.
            if (nodeChildren.Count > 0)
                return (nodeChildren[0].getPanelState() == DeviceTreePanelState.Collapsed);
            else
                return false;
        }

        public DeviceTreePanelState getPanelState()
        {
            return linkDispRow.PanelState;
        }


        /// <summary>
        /// Walks up the Parent chain and returns the first IDeviceTreeNode found. It returns null
        /// on reaching the DeviceTree, running out of parents, or after 99 steps.
        /// </summary>
        public IDeviceTreeNode getParentNode()
        {
            IDeviceTreeNode foundParent = null;
            int loopCount = 0;

            Control prntCntrl = Parent;

            while (!(prntCntrl is DeviceTree) && (loopCount < 99) && (prntCntrl != null))
            {
                if (prntCntrl is IDeviceTreeNode)
                {
                    foundParent = (IDeviceTreeNode)prntCntrl;
                    break;
                }
                prntCntrl = prntCntrl.Parent;
                loopCount++;
            }

            return foundParent;
        }

        public bool isSelected()
        {
            return _IsSelectedLink;
        }

        public void setSelected(bool value)
        {
            _IsSelectedLink = value;
        }

        /// <summary>
        /// This sets the IsSelectedLink property to false
        /// </summary>
        public void clearSelection()
        {
            _IsSelectedLink = false;

            if (nodeChildren.Count != 0)
            {
                foreach (IDeviceTreeNode child in nodeChildren)
                {
                    child.clearSelection();
                }
            }
        }

        /// <summary>
        /// All restores the header and its padding; this needs DeviceTreeRoot to be set, since its
        /// rowLeftPadMultiplier is read. Alarm, Override and Device hide the header but force it
        /// expanded, so the matching devices still show without the link row. Link compares this
        /// link's linkType text with nodeValue, ignoring case. With no linkType node, nothing but
        /// the filtered flags changes. Every branch except an unmatched type passes the filter on
        /// to the children.
        /// </summary>
        public void filterDeviceTree(DeviceTreeFilterType type, string nodeValue)
        {
            if (type == DeviceTreeFilterType.All)
            {
                linkDispRow.Visible = true;
                _isVisible = true;
                _isFiltered = false;

                linkDispRow.displayRowBackground.Padding = new Padding(DeviceTreeRoot.rowLeftPadMultiplier * 2, 0, 0, 0);

                linkDispRow.IsFiltered = false;

                for (int i = 0; i < nodeChildren.Count; i++)
                {
                   nodeChildren[i].filterDeviceTree(type, nodeValue); 
                }
            }
            else
            {
                _isFiltered = true;

                if (type == DeviceTreeFilterType.Alarm ||
                    type == DeviceTreeFilterType.Override ||
                    type == DeviceTreeFilterType.Device)
                {
                    linkDispRow.Visible = false;
                    _isVisible = false;
                    linkDispRow.PanelState = DeviceTreePanelState.Expanded;

                    for (int i = 0; i < nodeChildren.Count; i++)
                    {
                        nodeChildren[i].filterDeviceTree(type, nodeValue);
                    }
                }
                else if (type == DeviceTreeFilterType.Link)
                {
                    XmlNodeList foundNodes = _DeviceTreeNodeXml.SelectNodes("linkType");

                    if (foundNodes.Count > 0)
                    {
                        if (foundNodes[0].InnerText.ToUpper() == nodeValue.ToUpper())
                        {
                            linkDispRow.Visible = true;
                            _isVisible = true;

                            // A matching link is shown with a fixed 16-pixel indent instead of the
                            // root-based padding.
                            linkDispRow.displayRowBackground.Padding = new Padding(16, 0, 0, 0);

                            for (int i = 0; i < nodeChildren.Count; i++)
                            {
                                nodeChildren[i].filterDeviceTree(type, nodeValue);
                            }
                            
                        }
                        else
                        {
                            linkDispRow.Visible = false;
                            _isVisible = false;

                            for (int i = 0; i < nodeChildren.Count; i++)
                            {
                                nodeChildren[i].filterDeviceTree(type, nodeValue);
                            }
                        }
                    }
                }

                // Set for every type other than All, including ones no branch above handles.
                linkDispRow.IsFiltered = true;

            }

        }

        /// <summary>
        /// Takes each child out of the panel and sorts its own subtree, then sorts the list with
        /// DeviceTreeComparer. The children are then docked at the bottom and added back in sorted
        /// order, so the list order becomes the control order.
        /// </summary>
        public void sortDeviceTree(DeviceTreeSortMode mode)
        {
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                pnlLink.Controls.Remove(nodeChildren[i] as DeviceTreeDeviceUC);
                nodeChildren[i].sortDeviceTree(mode);
            }

            DeviceTreeComparer dTreeComparer = new DeviceTreeComparer();
            dTreeComparer.SortMode = mode;
            nodeChildren.Sort(dTreeComparer);

            for (int i = 0; i < nodeChildren.Count; i++)
            {
                nodeChildren[i].dockNode(DockStyle.Bottom);
                pnlLink.Controls.Add(nodeChildren[i] as DeviceTreeDeviceUC);
            }
        }

        public void dockNode(DockStyle dock)
        {
            this.Dock = dock;
        }

        public DeviceTreeDisplayCommState getCommState()
        {
            return linkDispRow.PanelCommState;
        }

        public void overrideClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            openOverrideChildNodes();
        }

        /// <summary>
        /// Unlike getParentNode, this passes over intermediate tree nodes and stops only at a
        /// DeviceTree, a null parent, or after 99 steps.
        /// </summary>
        public DeviceTree getDeviceTreeRoot()
        {
            DeviceTree foundRoot = null;

            int loopCount = 0;
            
            Control prntCntrl = Parent;

            while ((loopCount < 99) && (prntCntrl != null))
            {
                if (prntCntrl is DeviceTree)
                {
                    foundRoot = (DeviceTree)prntCntrl;
                    break;
                }
                prntCntrl = prntCntrl.Parent;
                loopCount++;
            }

            return foundRoot;
        }

        /// <summary>
        /// Expands only when the header shows an override and is collapsed, so an expanded link is
        /// left as it is.
        /// </summary>
        public void openOverrideChildNodes()
        {
           if(  (linkDispRow.PanelOverrideState == DeviceTreeDisplayOverride.Yes) &&
                (linkDispRow.PanelState == DeviceTreePanelState.Collapsed))
              linkDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        public void alarmClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            openAlarmChildNodes();
        }

        /// <summary>
        /// Expands a collapsed link only when its alarm state ranks above None.
        /// </summary>
        public void openAlarmChildNodes()
        {
            if ( (linkDispRow.PanelAlarmState > DeviceTreeDisplayAlarm.None) &&
                (linkDispRow.PanelState == DeviceTreePanelState.Collapsed))
                linkDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        public void nodeSelected(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            
        }

        /// <summary>
        /// Must run after DeviceTreeRoot is set, or the children receive null.
        /// </summary>
        public void setAllDeviceTreeRoot()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].DeviceTreeRoot = _DeviceTreeRoot;
                }
            }
        }

        /// <summary>
        /// Same indent as the All filter: twice the root's multiplier; needs _DeviceTreeRoot to be
        /// set.
        /// </summary>
        public void setDefaultRowPadding()
        {
            linkDispRow.displayRowBackground.Padding = new Padding(_DeviceTreeRoot.rowLeftPadMultiplier * 2, 0, 0, 0);
        }

        public void contextMenuClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            
        }

        /// <summary>
        /// While a filter is active, only links whose header is visible are expanded; hidden links
        /// keep their state.
        /// </summary>
        public void expandAll()
        {
            if (_isFiltered && (linkDispRow.Visible == true))
                linkDispRow.PanelState = DeviceTreePanelState.Expanded;
            else if (!_isFiltered)
                linkDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        /// <summary>
        /// Same visibility rule as expandAll, applied to collapsing.
        /// </summary>
        public void collapseAll()
        {
            if (_isFiltered && (linkDispRow.Visible == true))
                linkDispRow.PanelState = DeviceTreePanelState.Collapsed;
            else if (!_isFiltered)
                linkDispRow.PanelState = DeviceTreePanelState.Collapsed;
        }

        public bool isVisible()
        {
            return _isVisible;
        }

        public void rightMouseClick(DeviceTreeDisplayRow row, DeviceTreeRightClickEventArgs e)
        {

        }

        #endregion

        #region IDeviceTreeNode Members
        public void wink(bool isOn)
        {
             
        }
        /// <summary>
        /// Passes the changed device XML to every child; the link keeps no alarm state of its own
        /// here.
        /// </summary>
        public void deviceAlarmChanged(XmlNode deviceXmlNode)
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].deviceAlarmChanged(deviceXmlNode);
                }
            }
        }

        /// <summary>
        /// Updates the parent's counts first and then recomputes its own from the XML. For example,
        /// devices "HIGH" and "NO" with a link value of "None" give a count of 1 and an alarm state
        /// of High.
        /// </summary>
        public void updateAlarmCount()
        {
            IDeviceTreeNode parentNode = getParentNode();
            if (parentNode != null)
                parentNode.updateAlarmCount();

            linkDispRow.ChildAlarmCount = countChildDeviceStateInclusive("alarmState");
            linkDispRow.PanelAlarmState = getChildAlarmState();
        }

        /// <summary>
        /// Passes the changed device XML to every child without changing the link.
        /// </summary>
        public void deviceOverrideChanged(XmlNode deviceXmlNode)
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].deviceOverrideChanged(deviceXmlNode);
                }
            }
        }

        /// <summary>
        /// Updates the parent first; then the count covers devices and the link itself, while the
        /// Yes/No flag reflects only the devices.
        /// </summary>
        public void updateOverrideCount()
        {
            IDeviceTreeNode parentNode = getParentNode();
            if (parentNode != null)
                parentNode.updateOverrideCount();

            linkDispRow.ChildOverrideCount = countChildDeviceStateInclusive("overrideState");
            linkDispRow.PanelOverrideState = (getChildOverrideState() == true) ? DeviceTreeDisplayOverride.Yes : DeviceTreeDisplayOverride.No;               
        }
        #endregion

        #region IDeviceTreeNode Members


        public void rename()
        {
            
        }

        #endregion

        #region IDeviceTreeNode Members


        public void deviceNameChange(string newName)
        {
            
        }

        #endregion

        #region IDeviceTreeNode Members



        public string deviceURI
        {
            get { return _DeviceURI; }
            set {_DeviceURI = value; }
        }

        #endregion

        #region IDeviceTreeNode Members

        /// <summary>
        /// Always false for a link.
        /// </summary>
        public bool initialSelection()
        {
            return false;
        }

        #endregion


    }

    /// <summary>
    /// Arguments for a right click on a row: the row's XML node, the context menu to show, and a
    /// Cancel flag that starts false.
    /// </summary>
    public class DeviceTreeRightClickEventArgs : EventArgs
    {
        private XmlNode _NodeXml;
        private ContextMenuStrip _DeviceContextMenu;
        private bool _Cancel = false;

        public DeviceTreeRightClickEventArgs() : base()
        {
        }

        public bool Cancel
        {
            get
            {
                return _Cancel;
            }
            set
            {
                _Cancel = value;
            }
        }

        public XmlNode NodeXml
        {
            get
            {
                return _NodeXml;
            }
            set
            {
                _NodeXml = value;
            }
        }

        public ContextMenuStrip DeviceContextMenu
        {
            get
            {
                return _DeviceContextMenu;
            }
            set
            {
                _DeviceContextMenu = value;
            }
        }
    }
}
