/*
 * DeviceTreeSite is the top tier of the device tree. It is a user control whose inner panel holds
 * a header row for the site and the device controller nodes added under it. Children are created
 * by addDeviceNodes or AddSCDeviceNode and are recorded in nodeChildren. Most IDeviceTreeNode
 * operations, such as filter, sort, expand, collapse, selection clearing and alarm or override
 * changes, are forwarded to each child in list order. Toggling the header row's state shows or
 * hides the children. The header is built from facilityID when DeviceTreeNodeXml is assigned, so
 * facilityID must be set before that.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design ;
using System.Collections.Generic ;
using System.Timers;
using FenraNor;
using System.Xml;
using System.Xml.XPath;
using System.Media;
using System.Collections;

namespace SkinControls
{
    public class DeviceTreeSite : UserControl, IDeviceTreeNode
    {
        private string _NodeName;
        private string _DeviceURI;
        /// <summary>
        /// Header row for the site; its PanelState is the site's collapsed or expanded state, read
        /// by the add, display and filter methods.
        /// </summary>
        private DeviceTreeDisplayRow siteDispRow = new DeviceTreeDisplayRow();
        private XmlNode _DeviceTreeNodeXml = null;
        /// <summary>
        /// Child nodes in display order; sortDeviceTree reorders this list and re-adds the controls
        /// to match it, and isFirstChildCollapsed reads its first entry.
        /// </summary>
        private List<IDeviceTreeNode> nodeChildren = new List<IDeviceTreeNode>();
        private DeviceTree _DeviceTreeRoot;
        /// <summary>
        /// True while a filter other than All is active; it stops expandAll from changing the
        /// hidden header's state.
        /// </summary>
        private bool _isFiltered;
        /// <summary>
        /// Copied into the header text and NodeName only when the header is built or SiteNameChange
        /// runs; assigning the field alone changes neither.
        /// </summary>
        public string facilityID = "";
        public ArrayList installedDevices;
        /// <summary>
        /// Protocol tables handed to each new device node by addDeviceNodes; a null table means no
        /// port node is added for that protocol.
        /// </summary>
        public string[,] bacnetArray;
        public string[,] lonArray;
        public string[,] modbusArray;
        /// <summary>
        /// The device node added most recently by either add method.
        /// </summary>
        private IDeviceTreeNode _activeSCNode = null;
        private CustomPanel pnlSite;
        private IContainer components = null;

        public DeviceTreeSite()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            // Header state changes are routed to stateSettingsChanged, which shows or hides every
            // child to match the new state.
            siteDispRow.PanelStateChanged += new DeviceTreeDisplayRow.PanelStateChangedHandler(siteDispRow_PanelStateChanged);
        }

        private void siteDispRow_PanelStateChanged(object sender, EventArgs e)
        {
            stateSettingsChanged();
        }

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
                // The XML content is not read here; assigning the property only triggers the
                // header build, which uses the current facilityID.
                _DeviceTreeNodeXml = value;
                buildDeviceTreeNodes();
            }
        }

        [Browsable(false)]
        [Description("The root node which is DeviceTree")]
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

        [Description("Node text that appears. This is also used for sorting purposes.")]
        public string NodeName
        {
            get
            {
                return _NodeName;
            }
        }

        [Browsable(false)]
        public IDeviceTreeNode ActiveSCNode
        {
            get
            {
                return _activeSCNode;
            }
            internal set
            {
                _activeSCNode = value;
            }
        }

        public void buildDeviceTreeNodes()
        {
            UserControl ctrlDevice = buildSitePanel();
            pnlSite.Controls.Add(ctrlDevice);
        }

        private UserControl buildSitePanel()
        {
            // The header starts Expanded, so children added afterwards remain visible until the
            // user collapses the site.
            siteDispRow.displayRowIcon.Image = Properties.Resources.icon_tree_location;

            // Hide expansion button
            siteDispRow.displayRowCollapseBtn.Visible = false;

            siteDispRow.PanelText = facilityID;
            // NodeName keeps the value facilityID had at build time; it is used for sorting.
            _NodeName = facilityID;
            siteDispRow.PanelCommState = DeviceTreeDisplayCommState.Normal;
            siteDispRow.Dock = DockStyle.Top;
            siteDispRow.PanelState = DeviceTreePanelState.Expanded;
            siteDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierOne;

            return siteDispRow;
        }

        private void changeSiteNodeDisplay()
        {
            // Collapsed hides each child and any other state shows it, so the children always
            // follow the header.
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                if (siteDispRow.PanelState == DeviceTreePanelState.Collapsed)
                    nodeChildren[i].setVisibility(false);
                else
                    nodeChildren[i].setVisibility(true);
            }
        }

        /// <summary>
        /// Builds a separate header row with only the site icon, the tier and docking set; it has
        /// no text, no state and no state-change handler.
        /// </summary>
        private UserControl buildDisabledSitePanel()
        {
            DeviceTreeDisplayRow dispRow = new DeviceTreeDisplayRow();

            dispRow.displayRowIcon.Image = Properties.Resources.icon_tree_location;
            dispRow.PanelRenderTier = DeviceTreeDisplayTier.TierOne;

            // Hide expansion button
            dispRow.displayRowCollapseBtn.Visible = false;
            dispRow.Dock = DockStyle.Top;

            return dispRow;
        }
        /// <summary>
        /// Adds a device node for the given controller, along with its port link nodes.
        /// </summary>
        /// <param name="controllerName">The name of the controller to add.</param>
        /// <remarks></remarks>
        public void addDeviceNodes(string controllerName)
        {
            // The selection handler is attached before the node is built, so this site can clear
            // sibling selections whenever this device is selected.
            DeviceTreeDeviceSC devicePanel = new DeviceTreeDeviceSC();
            devicePanel.SelectedDeviceSC += new DeviceTreeDeviceSC.SelectedDeviceSCHandler(this.device_SelectedDeviceSC);
            devicePanel.deviceURI = _DeviceURI;
            devicePanel.buildDeviceTreeNodes(controllerName, true);
            
            // Port nodes are added in a fixed order, BACnet then LON then ModBus, and only for the
            // tables that are non-null.
            if(bacnetArray != null)
            {
                devicePanel.addLinkNodes("BACnet Port", bacnetArray);
            }
            if(lonArray != null)
            {
                devicePanel.addLinkNodes("LON Port", lonArray);
            }
            if(modbusArray != null)
            {
                devicePanel.addLinkNodes("ModBus Port", modbusArray);
            }

            // Device nodes dock to the bottom while the header docks to the top, so the auto-sized
            // panel stacks the devices below the header row.
            devicePanel.Dock = DockStyle.Bottom;
           
            devicePanel.AutoSize = true;
            devicePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // A node added while the site is collapsed starts hidden, matching what
            // changeSiteNodeDisplay would do on the next state change.
            if (siteDispRow.PanelState == DeviceTreePanelState.Collapsed)
                devicePanel.Visible = false;
                         
            pnlSite.Controls.Add(devicePanel);
            nodeChildren.Add(devicePanel);

            ActiveSCNode = devicePanel;

        }

        /// <summary>
        /// Differs from addDeviceNodes: no deviceURI is set, no port nodes are added, the whole
        /// subtree is expanded afterwards and the new node is returned.
        /// </summary>
        public DeviceTreeDeviceSC AddSCDeviceNode(string controllerName)
        {
            DeviceTreeDeviceSC devicePanel = new DeviceTreeDeviceSC();
            devicePanel.SelectedDeviceSC += new DeviceTreeDeviceSC.SelectedDeviceSCHandler(this.device_SelectedDeviceSC);

            devicePanel.buildDeviceTreeNodes(controllerName, true);

            devicePanel.Dock = DockStyle.Bottom;
            devicePanel.AutoSize = true;
            devicePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            if (siteDispRow.PanelState == DeviceTreePanelState.Collapsed)
                devicePanel.Visible = false;

            pnlSite.Controls.Add(devicePanel);
            nodeChildren.Add(devicePanel);

            // Expands every child, and also the header unless a filter is active.
            expandAll();

            _activeSCNode = devicePanel;

            return devicePanel;
        }

        private void device_SelectedDeviceSC(object sender, EventArgs e)
        {
            // The sender must be a DeviceTreeDeviceSC; each other child that reports a selection
            // has it cleared, so a newly selected device removes the selection from its siblings.
            DeviceTreeDeviceSC currentDeviceSC = (DeviceTreeDeviceSC)sender;

            for (int i = 0; i < nodeChildren.Count; i++)
            {
                if (nodeChildren[i] != currentDeviceSC)
                {
                    if (nodeChildren[i].isSelected())
                        nodeChildren[i].clearSelection();
                }
            }
        }

        public void stateSettingsChanged()
        {
            changeSiteNodeDisplay();
        }

        public void setVisibility(bool value)
        {
            this.Visible = value;
        }

        public bool isFirstChildCollapsed() 
        {
            // Only the first child is checked, and a site with no children reports false.
            if (nodeChildren.Count > 0)
                return nodeChildren[0].getPanelState() == DeviceTreePanelState.Collapsed;
            else
                return false;
        }

        public DeviceTreePanelState getPanelState()
        {
            return siteDispRow.PanelState;
        }

        /// <summary>
        /// As the tree's top node the site has no parent; it reports itself as always selected and
        /// ignores setSelected.
        /// </summary>
        public IDeviceTreeNode getParentNode()
        {
            return null;
        }

        public bool isSelected()
        {
            return true;
        }

        public void setSelected(bool value)
        {
        }

        public void clearSelection()
        {
            if (nodeChildren.Count != 0)
            {
                foreach (IDeviceTreeNode node in nodeChildren)
                {
                    node.clearSelection();
                }
            }
        }

        public void filterDeviceTree(DeviceTreeFilterType type, string nodeValue)
        {
            // The All filter shows the header and clears the filtered flag. Any other filter hides
            // the header and forces it to Expanded, the state in which the add and display methods
            // leave children visible.
            if (type == DeviceTreeFilterType.All)
            {
                this.siteDispRow.Visible = true;
                this._isFiltered = false;
            }
            else
            {
                siteDispRow.Visible = false;
                siteDispRow.PanelState = DeviceTreePanelState.Expanded;
                this._isFiltered = true;
            }

            for (int i = 0; i < nodeChildren.Count; i++)
            {
                // Each child applies the same filter type and value to its own subtree.
                nodeChildren[i].filterDeviceTree(type, nodeValue);
            }
        }

        public void sortDeviceTree(DeviceTreeSortMode mode)
        {
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                // Each child is detached from the panel and sorts its own subtree first. Entries
                // that are not DeviceTreeDeviceSC cast to null here.
                this.pnlSite.Controls.Remove(nodeChildren[i] as DeviceTreeDeviceSC);
                nodeChildren[i].sortDeviceTree(mode);
            }

            DeviceTreeComparer comp = new DeviceTreeComparer();
            comp.SortMode = mode;
            // The comparer is given the requested mode, and then the children are re-added in
            // sorted order so that the control collection follows nodeChildren.
            nodeChildren.Sort(comp);

            for (int i = 0; i < nodeChildren.Count; i++)
            {
                nodeChildren[i].dockNode(DockStyle.Bottom);
                this.pnlSite.Controls.Add(nodeChildren[i] as DeviceTreeDeviceSC);
            }
        }

        public void dockNode(DockStyle dock)
        {
        }

        public DeviceTreeDisplayCommState getCommState()
        {
            return siteDispRow.PanelCommState;
        }


        public void overrideClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
        }

        public void alarmClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
        }

        public DeviceTree getDeviceTreeRoot()
        {
            DeviceTree dtRoot = null;


            int count = 0;
            Control p = this.Parent;
            // Walks up the control parents, at most 99 levels, and returns the first DeviceTree
            // found, or null if none is found; the DeviceTreeRoot property is not consulted.
            while (count < 99 && p != null)
            {
                if (p is DeviceTree)
                {
                    dtRoot = (DeviceTree)p;
                    break;
                }

                p = p.Parent;
                count++;
            }

            return dtRoot;
        }

        public void openOverrideChildNodes()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    // Forwards the request to each child, which decides which of its own nodes to
                    // open.
                    nodeChildren[i].openOverrideChildNodes();
                }
            }
        }

        public void openAlarmChildNodes()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].openAlarmChildNodes();
                }
            }
        }

        public void nodeSelected(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
        }

        /// <summary>
        /// Sets this parent node for all sub nodes (child) in order for them to display the control's context menu.
        /// </summary>
        public void setAllDeviceTreeRoot()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    // Copies the current root onto the children present now; children added later
                    // need another call.
                    nodeChildren[i].DeviceTreeRoot = _DeviceTreeRoot;
                }
            }
        }

        public void contextMenuClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
        }

        public void expandAll()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].expandAll();
                }
            }

            // When filtered, the header stays hidden in its forced Expanded state, so only the
            // children are expanded.
            if(_isFiltered == false)
                siteDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        /// <summary>
        /// Collapses each child's subtree but leaves the site header's own state unchanged.
        /// </summary>
        public void collapseAll()
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].collapseAll();
                }
            }
        }

        public bool isVisible()
        {
            // Reports the header row's visibility, which filtering toggles, rather than the
            // control's own Visible.
            return siteDispRow.Visible;
        }

        public void rightMouseClick(DeviceTreeDisplayRow row, DeviceTreeRightClickEventArgs e)
        {
        }

        public void wink(bool isOn)
        {
        }

        public void deviceAlarmChanged(XmlNode deviceXmlNode)
        {
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    // The same XML node is passed to every child; each child decides whether the
                    // node concerns it.
                    nodeChildren[i].deviceAlarmChanged(deviceXmlNode);
                }
            }
        }

        public void updateAlarmCount()
        {
        }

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

        public void updateOverrideCount()
        {
        }

        public void rename()
        {
        }

        public void deviceNameChange(string newName)
        {
        }

        /// <summary>
        /// Keeps the field, the header text and the sort name in step when the site is renamed.
        /// </summary>
        public void SiteNameChange(string newName)
        {
            this.facilityID = newName;
            siteDispRow.PanelText = this.facilityID;

            _NodeName = this.facilityID;
        }

        public string deviceURI
        {
            get
            {
                return _DeviceURI;
            }
            set
            {
                _DeviceURI = value;
            }
        }

        public bool initialSelection()
        {
            // Always true for a site.
            return true; 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: pnlSite is docked top, auto-sizes to grow and shrink, and starts at
        /// zero height, so its height comes entirely from the header and device nodes added to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlSite = new CustomPanel();
            this.SuspendLayout();
            // 
            // pnlSite
            // 
            this.pnlSite.AutoSize = true;
            this.pnlSite.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlSite.BackColorShadeColor = Color.Empty;
            this.pnlSite.CornerRadius = 0;
            this.pnlSite.CustomBorderColor = Color.Empty;
            this.pnlSite.Dock = DockStyle.Top;
            this.pnlSite.Location = new Point(0, 0);
            this.pnlSite.Margin = new Padding(0);
            this.pnlSite.Name = "pnlSite";
            this.pnlSite.Size = new Size(150, 0);
            this.pnlSite.TabIndex = 0;
            // 
            // DeviceTreeSite
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlSite);
            this.Margin = new Padding(0);
            this.Name = "DeviceTreeSite";
            this.Size = new Size(150, 240);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
