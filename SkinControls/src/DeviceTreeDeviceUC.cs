/*
 * Shows one leaf device in a device tree by setting up a single DeviceTreeDisplayRow and placing
 * it in an inner panel. The row gets the controller name, an icon, help-hover values, and alarm,
 * override and comm states read from child elements of the device's XmlNode. The rotary setting
 * and deviceID must be set before building, because the help panel reads them during the build.
 * Clicks on the row go up to the enclosing DeviceTree, which is found lazily by walking Parent
 * links, with the device XML attached. Filtering and state updates read DeviceTreeNodeXml, and
 * padding reads DeviceTreeRoot, so both must be assigned before those calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

namespace SkinControls
{
    public class DeviceTreeDeviceUC : UserControl, IDeviceTreeNode
    {
        /// <summary>
        /// Set by buildDevicePanel and by deviceNameChange; it is exposed read-only through
        /// NodeName.
        /// </summary>
        private string _NodeName;
        private string _DeviceURI;
        /// <summary>
        /// Source of the alarmState, overrideState, unitType and commState child elements, which
        /// drive visibility, icons and states; assign it before filtering or state updates.
        /// </summary>
        private XmlNode _DeviceTreeNodeXml = null;
        /// <summary>
        /// Click handlers fill this in lazily through getDeviceTreeRoot. filterDeviceTree,
        /// setDefaultRowPadding and setAllDeviceTreeRoot read it directly, so it must already be
        /// set before those are called.
        /// </summary>
        private DeviceTree _DeviceTreeRoot;
        /// <summary>
        /// The one row this leaf displays; buildDevicePanel configures and returns this same
        /// instance.
        /// </summary>
        private DeviceTreeDisplayRow deviceDispRow = new DeviceTreeDisplayRow();
        private bool _IsSelectedDeviceUC = false;
        public object Tag;
        /// <summary>
        /// Stays null unless a non-negative rotary setting is passed; null means no rotary line in
        /// the help hover.
        /// </summary>
        private string _DeviceRotarySetting = null;
        public event SelectedDeviceUCHandler SelectedDeviceUC;
        public delegate void SelectedDeviceUCHandler(object sender, EventArgs e);
        /// <summary>
        /// Sentinels read by setupHelpPanel: -2 shows no Device ID, -1 uses the rotary setting as
        /// the Device ID, and any other value is shown as is.
        /// </summary>
        private int _DeviceID = -2;
        private FenraNor.CustomPanel pnlDevice;
        private IContainer components = null;


        public DeviceTreeDeviceUC()
        {
            InitializeComponent();
            DoubleBuffered = true;
            // Relays a selection made on the row as SelectedDeviceUC, with this control as the
            // sender.
            deviceDispRow.SelectedNode += new DeviceTreeDisplayRow.SelectedNodeHandler(deviceDispRow_SelectedNode);
        }

        #region Properties

        /// <summary>XmlNode for this tree node.</summary>
        [Browsable(false), Description("XmlNode for this tree node.")]
        public XmlNode DeviceTreeNodeXml
        {
            get { return _DeviceTreeNodeXml; }
            set { _DeviceTreeNodeXml = value; }
        }

        /// <summary>This property is set if this is the parent of the current selected device</summary>
        [Browsable(false), Description("This property is set if this is the parent of the current selected device")]
        public bool IsSelectedDeviceUC
        {
            get { return _IsSelectedDeviceUC; }
            set
            {
                // The backing field is written first because changeSelectedState copies it onto
                // the row.
                _IsSelectedDeviceUC = value;
                changeSelectedState();
            }
        }

        /// <summary>Node text that appears. This is also used for sorting purposes.</summary>
        [Description("Node text that appears. This is also used for sorting purposes.")]
        public string NodeName
        {
            get { return _NodeName; }
        }

        /// <summary>The root node which is Device Tree</summary>
        [Browsable(false), Description("The root node which is Device Tree")]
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

        /// <summary>The context menu for the UC node</summary>
        [Browsable(false), Description("The context menu for the UC node")]
        public ContextMenuStrip DeviceContextMenuStrip { get; set;}

        protected virtual void OnSelectedDeviceUC(object sender, EventArgs e)
        {
            // Raised only when at least one handler is subscribed.
            if (SelectedDeviceUC != null) SelectedDeviceUC(sender, e);
        }

        /// <summary>
        /// The rotary setting is stored before building so setupHelpPanel can add it. A negative
        /// value keeps the previous setting, which is null on a fresh control. IsConnectionPoint is
        /// applied after the row is built.
        /// </summary>
        public void buildDeviceTreeNodes(string controllerName, bool aIsConnectionPoint, int aRotarySetting)
        {
            if (aRotarySetting >= 0)
            {
                _DeviceRotarySetting = aRotarySetting.ToString();
            }
            buildDeviceTreeNodes(controllerName);
            deviceDispRow.IsConnectionPoint = aIsConnectionPoint;

        }

        /// <summary>This will add the device to the panel. It uses the building of the device from the device panel</summary>
        /// <param name="controllerName"> This is the Name of the controller</param>
        public void buildDeviceTreeNodes(string controllerName)
        {
            // buildDevicePanel always returns the shared deviceDispRow, and setupHelpPanel uses
            // Dictionary.Add, which throws on duplicate keys. So build only once per instance.
            UserControl dev = buildDevicePanel(controllerName);
            pnlDevice.Controls.Add(dev);
        }

        public void delete()
        {
            // Removes and disposes every UserControl child of the inner panel, which includes the
            // display row.
            foreach (Control ctl in pnlDevice.Controls)
            {
                if (ctl is UserControl)
                {
                    pnlDevice.Controls.Remove(ctl);
                    ctl.Dispose();
                }
            }
        }

        private void checkForIsConnectionPoint()
        {
            // Goes through setSelected so the row's highlight is updated before listeners hear
            // about the selection.
            setSelected(true);
            OnSelectedDeviceUC(this, EventArgs.Empty);
        }

        private UserControl buildDevicePanel(string controllerName)
        {
            deviceDispRow.displayRowIcon.Image = SkinControls.Properties.Resources.icon_tree_device2;
            // A leaf has no children, so the collapse button is hidden.
            deviceDispRow.displayRowCollapseBtn.Visible = false;
            deviceDispRow.PanelText = controllerName;
            _NodeName = controllerName;
            deviceDispRow.Dock = DockStyle.Top;
            deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
            deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierFour;
            deviceDispRow.AutoSize = true;
            deviceDispRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Runs last because createHelpHover builds the hover from the values added here.
            setupHelpPanel(controllerName);

            return deviceDispRow;
        }

        private bool getOverrideState()
        {
            // True when the first overrideState element exists and is neither NONE nor NO.
            return getDeviceState("overrideState");
        }

        private DeviceTreeDisplayAlarm getAlarmState()
        {
            // Only the first alarmState element counts. If it is missing, NONE or NO, the result
            // is None. UNKNOWN, WARNING, MEDIUM and HIGH map to their levels, and any other text,
            // such as "LOW", also stays None.
            XmlNodeList allAlarmNodes = _DeviceTreeNodeXml.SelectNodes("alarmState");
            DeviceTreeDisplayAlarm alarmState = DeviceTreeDisplayAlarm.None;
            if (allAlarmNodes.Count != 0)
            {
                if (allAlarmNodes[0].InnerText.ToUpper() != "NONE" && allAlarmNodes[0].InnerText.ToUpper() != "NO") //found an alarm
                {
                    if (allAlarmNodes[0].InnerText.ToUpper() == "UNKNOWN")
                        alarmState = DeviceTreeDisplayAlarm.Unknown;
                    else if (allAlarmNodes[0].InnerText.ToUpper() == "WARNING")
                        alarmState = DeviceTreeDisplayAlarm.Warning;
                    else if (allAlarmNodes[0].InnerText.ToUpper() == "MEDIUM")
                        alarmState = DeviceTreeDisplayAlarm.Medium;
                    else if (allAlarmNodes[0].InnerText.ToUpper() == "HIGH")
                        alarmState = DeviceTreeDisplayAlarm.High;
                }
            }

            return alarmState;

        }

        private bool getDeviceState(string nodeName)
        {
            // Comparison ignores case through ToUpper. For example, "yes" gives true, "No" gives
            // false, and a missing element gives false.
            XmlNodeList allXmlNodes = _DeviceTreeNodeXml.SelectNodes(nodeName);
            if (allXmlNodes.Count != 0)
            {
                if (allXmlNodes[0].InnerText.ToUpper() != "NONE" && allXmlNodes[0].InnerText.ToUpper() != "NO")
                    return true;
            }
            return false;
        }

        private void setupHelpPanel(string controllerName)
        {
            // Example: with deviceID 12 and rotary 3, the keys are Controller Name, Device ID "12"
            // and Rotary Address "3". With deviceID -1 and rotary 3, both Device ID and Rotary
            // Address are "3".
            Dictionary<string, string> allItems = deviceDispRow.DeviceTreeRowHelpValues;
            allItems.Add("Controller Name:", controllerName);
            if (_DeviceID == -2)
            {
                //Do nothing
            }
            else if (_DeviceID == -1)
            {
                if (_DeviceRotarySetting != null)
                {
                    allItems.Add("Device ID:", _DeviceRotarySetting);
                }
            }
            else
            {
                allItems.Add("Device ID:", _DeviceID.ToString());
            }
            if (_DeviceRotarySetting != null)
            {
                allItems.Add("Rotary Address:", _DeviceRotarySetting);
            }
            deviceDispRow.createHelpHover();
        }

        private void deviceDispRow_SelectedNode(object sender, EventArgs e)
        {
            // Writes the field directly instead of using the property, so changeSelectedState is
            // not run and the row's IsSelectedNode is not written here.
            _IsSelectedDeviceUC = true;
            OnSelectedDeviceUC(this, e);
        }

        private void changeSelectedState()
        {
            // Keeps the row's highlight in step with this control's selection flag.
            deviceDispRow.IsSelectedNode = _IsSelectedDeviceUC;
        }

        #endregion

        #region IDeviceTreeNode Members

        /// <summary>
        /// Panel-state changes need no handling on a leaf.
        /// </summary>
        public void stateSettingsChanged(DeviceTreePanelState state) { }

        public void setVisibility(bool value)
        {
            Visible = value;
        }

        /// <summary>
        /// A leaf has no children, so there is never a collapsed first child.
        /// </summary>
        public bool isFirstChildCollapsed() { return false; }

        public DeviceTreePanelState getPanelState()
        {
            return deviceDispRow.PanelState;
        }

        public IDeviceTreeNode getParentNode()
        {
            // Walks up the ancestors and returns the nearest one that implements IDeviceTreeNode.
            // It returns null if it meets the DeviceTree root, runs out of parents, or passes 99
            // hops.
            IDeviceTreeNode parent = null;
            int ii = 0;
            Control next = this.Parent;
            while (!(next is DeviceTree) && ii < 99 && next != null)
            {
                if (next is IDeviceTreeNode)
                {
                    parent = (IDeviceTreeNode)next;
                    break;
                }
                next = next.Parent;
                ii++;
            }
            return parent;
        }

        public bool isSelected()
        {
            return _IsSelectedDeviceUC;
        }

        public void setSelected(bool value)
        {
            // Goes through the property so the row's highlight is updated as well.
            this.IsSelectedDeviceUC = value;
        }

        public void clearSelection()
        {
            this.setSelected(false);
        }

        public void filterDeviceTree(DeviceTreeFilterType type, string nodeValue)
        {
            // All restores the row and its default indent of rowLeftPadMultiplier times 3. For
            // example, a multiplier of 10 gives 30 pixels.
            if(type == DeviceTreeFilterType.All)
            {
                deviceDispRow.Visible = true;
                deviceDispRow.displayRowBackground.Padding = new Padding((_DeviceTreeRoot.rowLeftPadMultiplier * 3), 0, 0, 0);
                deviceDispRow.IsFiltered = false;
            }
            else if (type == DeviceTreeFilterType.Alarm || type == DeviceTreeFilterType.Override)
            {
                string nodeName = "alarmState";
                if (type == DeviceTreeFilterType.Override)
                    nodeName = "overrideState";
                // If the chosen element is missing, the row's visibility is left unchanged. NONE
                // or NO hides the row, and any other value shows it without indent.
                XmlNodeList alarmNodeList = _DeviceTreeNodeXml.SelectNodes(nodeName);
                if (alarmNodeList.Count > 0)
                {
                    if (alarmNodeList[0].InnerText.ToUpper() == "NONE" || alarmNodeList[0].InnerText.ToUpper() == "NO")
                        deviceDispRow.Visible = false;
                    else
                    {
                        deviceDispRow.Visible = true;
                        deviceDispRow.displayRowBackground.Padding = new Padding(0, 0, 0, 0);
                    }
                }
            }
            else if (type == DeviceTreeFilterType.Device)
            {
                XmlNodeList deviceType = _DeviceTreeNodeXml.SelectNodes("unitType");
                if (deviceType.Count > 0)
                {
                    // The unitType text and the filter value are compared without regard to case.
                    if (deviceType[0].InnerText.ToUpper() != nodeValue.ToUpper())
                        deviceDispRow.Visible = false;
                    else
                    {
                        deviceDispRow.Visible = true;
                        deviceDispRow.displayRowBackground.Padding = new Padding(0, 0, 0, 0);
                    }
                }
            }
            else if (type == DeviceTreeFilterType.Link)
            {
                IDeviceTreeNode controllerNode = this.getParentNode();
                if (controllerNode != null)
                {
                    // In Link mode the device follows its controller's visibility. Its indent is
                    // the multiplier minus 3, so a multiplier of 10 gives 7.
                    if (controllerNode.isVisible()) //get controller to filter out if there are no alarms 
                        deviceDispRow.Visible = true;
                    else
                        deviceDispRow.Visible = false;
                }
                else
                    deviceDispRow.Visible = true;
                deviceDispRow.displayRowBackground.Padding = new Padding((_DeviceTreeRoot.rowLeftPadMultiplier * 1) - 3, 0, 0, 0);
            }

            // Every type except All marks the row as filtered.
            if (type != DeviceTreeFilterType.All)
                deviceDispRow.IsFiltered = true;
            else
                deviceDispRow.IsFiltered = false;
        }

        /// <summary>
        /// A single leaf has nothing to sort.
        /// </summary>
        public void sortDeviceTree(DeviceTreeSortMode mode)
        {
        }

        public void dockNode(DockStyle dock)
        {
            this.Dock = dock;
        }

        /// <summary>
        /// This returns the current Comm State for the node
        /// </summary>
        /// <returns></returns>
        public DeviceTreeDisplayCommState getCommState()
        {
            return deviceDispRow.PanelCommState;
        }

        //START TREE CLICK EVENTS

        public void overrideClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            // The root is resolved on first use. If no DeviceTree is among the ancestors, an
            // exception is thrown. The node XML tells the root which device was clicked.
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");
            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        public void alarmClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");
            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        public DeviceTree getDeviceTreeRoot()
        {
            // Returns the first DeviceTree ancestor within 99 hops. Unlike getParentNode, it walks
            // past intermediate IDeviceTreeNode controls.
            DeviceTree root = null;
            int ii = 0;
            Control next = this.Parent;
            while (ii < 99 && next != null) // checking for null in the scenario that I accidentally wrote a tree that didn't have a DeviceTreeController as a root node.
            {
                if (next is DeviceTree)
                {
                    root = (DeviceTree)next;
                    break;
                }
                next = next.Parent;
                ii++;
            }
            return root;
        }

        public void openOverrideChildNodes()
        {
            //never should do anything here... leaf node.
        }

        public void openAlarmChildNodes()
        {
            //never should do anything here... leaf node.
        }

        public void nodeSelected(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            // Follows the same lookup-and-forward pattern as overrideClicked, so the root handles
            // every left-click type in one place.
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");
            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        public void setAllDeviceTreeRoot()
        {
            // "NORMAL" gives NormalComms and any other text gives CommsLost. With a parent node,
            // the state whose integer value is smaller wins, so the parent's state can override
            // the device's own.
            XmlNodeList commStateList = _DeviceTreeNodeXml.SelectNodes("commState");
            if (commStateList.Count != 0)
            {
                IDeviceTreeNode parent = getParentNode();
                DeviceTreeDisplayCommState commState = commStateList[0].InnerText.ToUpper() == "NORMAL" ? DeviceTreeDisplayCommState.NormalComms : DeviceTreeDisplayCommState.CommsLost;
                if (parent != null)
                {
                    DeviceTreeDisplayCommState parentComm = getParentNode().getCommState();
                    deviceDispRow.PanelCommState = (int)parentComm < (int)commState ? parentComm : commState;
                }
                else
                    deviceDispRow.PanelCommState = commState;
            }

            XmlNodeList unitTypeList = _DeviceTreeNodeXml.SelectNodes("unitType");
            if (unitTypeList.Count != 0)
            {
                // The raw unitType text is used as the key into the root's icon collection,
                // without changing case, so DeviceTreeRoot must be set first.
                deviceDispRow.DeviceIcons = DeviceTreeRoot.DeviceIconCollection[unitTypeList[0].InnerText];
            }
        }

        private void setDefaultRowPadding()
        {
            // Same indent as the All filter: the multiplier times 3.
            deviceDispRow.displayRowBackground.Padding = new Padding((_DeviceTreeRoot.rowLeftPadMultiplier * 3), 0, 0, 0);
        }

        //RIGHT MOUSE BUTTON CLICK
        public void contextMenuClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            // Forwards to the root exactly like the left-click handlers.
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");
            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        public void expandAll()
        {

        }

        public void collapseAll()
        {

        }
        /// <summary>
        /// Reports the row's visibility, which filterDeviceTree controls, rather than the control's
        /// own Visible.
        /// </summary>
        public bool isVisible()
        {
            return deviceDispRow.Visible;
        }

        public void rightMouseClick(DeviceTreeDisplayRow row, DeviceTreeRightClickEventArgs e)
        {
            // Besides the node XML, the right-click event carries this node's context menu, and it
            // goes to the root's right-click handler.
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");
            e.NodeXml = DeviceTreeNodeXml;
            e.DeviceContextMenu = DeviceContextMenuStrip;
            DeviceTreeRoot.deviceTreeRghtMouseButtonClicked(this, e);

        }

        public void wink(bool isOn)
        {
            // Blinking is handled by the row.
            deviceDispRow.wink(isOn);
        }

        public void deviceAlarmChanged(XmlNode deviceXmlNode)
        {
            // Other devices' changes are ignored. XmlNode does not override Equals, so this is a
            // reference-identity check. The parent recounts before the row's alarm state is
            // refreshed.
            if (DeviceTreeNodeXml.Equals(deviceXmlNode))
            {
                IDeviceTreeNode parent = getParentNode();
                if (parent != null)
                    parent.updateAlarmCount();
                deviceDispRow.PanelAlarmState = getAlarmState();
            }
        }

        public void updateAlarmCount()
        {
        }

        public void deviceOverrideChanged(XmlNode deviceXmlNode)
        {
            // Same identity check as for alarms. The parent recounts overrides, then the row shows
            // Active or None from getOverrideState.
            if (DeviceTreeNodeXml.Equals(deviceXmlNode))
            {
                IDeviceTreeNode parent = getParentNode();
                if (parent != null)
                {
                    parent.updateOverrideCount();
                }
                deviceDispRow.PanelOverrideState = getOverrideState() ? DeviceTreeDisplayOverride.Active : DeviceTreeDisplayOverride.None;
            }
        }

        public void updateOverrideCount()
        {

        }

        public void rename()
        {
            // The row handles the rename.
            deviceDispRow.rename();
        }

        public void deviceNameChange(string newName)
        {
            // The row text, the stored name and the help value are all updated. The indexer
            // replaces the existing "Controller Name:" entry, and then the hover is rebuilt.
            deviceDispRow.nameChange(newName);
            _NodeName = newName;
            deviceDispRow.DeviceTreeRowHelpValues["Controller Name:"] = newName;
            deviceDispRow.updateHelpHover();
        }

        public string deviceURI
        {
            get { return _DeviceURI; }
            set { _DeviceURI = value; }
        }

        //END TREE CLICK EVENTS

        //NEW ADD ONS    

        public int deviceID
        {
            // Read by setupHelpPanel, so set it before building; -2 and -1 are sentinels, as
            // described on the field.
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }

        #endregion

        #region IDeviceTreeNode2 Members


        public bool initialSelection()
        {
            // Always true for this leaf.
            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, if any, before the base control.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The inner panel docks to the top and grows and shrinks with its content, so its height
        /// follows the display row.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlDevice = new FenraNor.CustomPanel();
            this.SuspendLayout();
            // 
            // pnlDevice
            // 
            this.pnlDevice.AutoSize = true;
            this.pnlDevice.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.pnlDevice.BackColorShadeColor = Color.Empty;
            this.pnlDevice.CornerRadius = 0;
            this.pnlDevice.CustomBorderColor = Color.Empty;
            this.pnlDevice.Dock = DockStyle.Top;
            this.pnlDevice.Location = new Point(0, 0);
            this.pnlDevice.Margin = new Padding(0);
            this.pnlDevice.Name = "pnlDevice";
            this.pnlDevice.Size = new Size(244, 0);
            this.pnlDevice.TabIndex = 0;
            // 
            // DeviceTreeDeviceUC
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlDevice);
            this.Margin = new Padding(0);
            this.Name = "DeviceTreeDeviceSC";
            this.Size = new Size(244, 201);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
