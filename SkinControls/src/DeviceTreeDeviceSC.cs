/*
 * Shows one device in a device tree as a collapsible group: a header row (deviceDispRow) docked at
 * the top, a row for the device itself (deviceDispSelf) docked at the bottom, and one
 * DeviceTreeLink child per communication link, all inside pnlDevice. Alarm, override, comm-state
 * and type data are read with XPath from the device's XmlNode. The device's own values sit
 * directly under that node, and descendant devices sit under linkList/link/deviceList/device.
 * Filtering, sorting, expanding, selection clearing and alarm or override changes are applied here
 * and then passed down through nodeChildren, while clicks go up to the DeviceTree root found
 * through the Parent chain. The header's expand state drives the visibility of the self row and
 * the links through its PanelStateChanged event. DeviceTreeNodeXml and DeviceTreeRoot are read
 * without null checks by the state and root-setup methods, and deviceID appears in the hover only
 * if it is set before buildDeviceTreeNodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using FenraNor;
using SkinControls.Properties;

namespace SkinControls
{
    /// <summary>
    /// Implements IDeviceTreeNode so the tree and parent nodes can drive it like any other node;
    /// its only children are DeviceTreeLink controls added through addLinkNodes.
    /// </summary>
    public class DeviceTreeDeviceSC : UserControl, IDeviceTreeNode
    {
        /// <summary>
        /// Raised with this control as sender when the self row is picked, or when a link below is
        /// picked while this device was not yet selected.
        /// </summary>
        public delegate void SelectedDeviceSCHandler(object sender, EventArgs e);
        public event SelectedDeviceSCHandler SelectedDeviceSC;
        /// <summary>
        /// A public delegate field rather than an event, so outside code assigns or combines it
        /// directly; OnDeviceSCStateChanged invokes it only when it is non-null.
        /// </summary>
        public delegate void DeviceSCStateChangedHandler(object sender, DeviceTreeStateChangedEventArgs e);
        public DeviceSCStateChangedHandler DeviceSCStateChanged;

        /// <summary>
        /// The alarm, override, deviceAlarmChanged and setAllDeviceTreeRoot paths call SelectNodes
        /// or Equals on this without a null check; filterDeviceTree skips its XML tests when it is
        /// null.
        /// </summary>
        private XmlNode _DeviceTreeNodeXml = null;
        /// <summary>
        /// Header row: collapsible and collapsed at build time. Its PanelState decides whether the
        /// self row and the link children are shown.
        /// </summary>
        private DeviceTreeDisplayRow deviceDispRow = new DeviceTreeDisplayRow();
        /// <summary>
        /// Row for the device itself, docked below the links; clicking it selects this whole node.
        /// </summary>
        private DeviceTreeDisplayRow deviceDispSelf = new DeviceTreeDisplayRow();
        /// <summary>
        /// Link children, in the order used for recursion and, after sortDeviceTree, in sorted
        /// order; each entry is also a control in pnlDevice.
        /// </summary>
        private List<IDeviceTreeNode> nodeChildren = new List<IDeviceTreeNode>();
        /// <summary>
        /// True once the self row or a link below has been picked; clearSelection resets it.
        /// </summary>
        private bool _IsSelectedDeviceSC = false;
        private string _NodeName;
        private string _DeviceURI;
        /// <summary>
        /// -1 means no ID, which keeps the Device ID line out of the self row's hover.
        /// </summary>
        private int _DeviceID = -1;
        /// <summary>
        /// Set by any filter other than All; expandAll and collapseAll then only change a header
        /// that is still visible.
        /// </summary>
        private bool _isFiltered = false;
        /// <summary>
        /// Last filter applied; changeSiteNodeDisplay shows the self row only under All or Device.
        /// </summary>
        private DeviceTreeFilterType _filterType = DeviceTreeFilterType.All;
        /// <summary>
        /// Root tree. It supplies the padding multiplier and the icon collection, and it receives
        /// clicks; the click handlers resolve it from the Parent chain if it is unset.
        /// </summary>
        private DeviceTree _DeviceTreeRoot;
        public String scName = "";

        private CustomPanel pnlDevice;
        private IContainer components = null;

        /// <summary>
        /// Handlers are wired here, so every expand or collapse of the header and every click on
        /// the self row reach this control from the start.
        /// </summary>
        public DeviceTreeDeviceSC()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            deviceDispRow.PanelStateChanged +=new DeviceTreeDisplayRow.PanelStateChangedHandler(deviceDispRow_PanelStateChanged);
            deviceDispSelf.SelectedNode +=new DeviceTreeDisplayRow.SelectedNodeHandler(deviceDispSelf_SelectedNode);
        }

        /// <summary>
        /// Every expand or collapse of the header re-applies visibility to the self row and the
        /// links.
        /// </summary>
        private void deviceDispRow_PanelStateChanged(object sender, EventArgs e)
        {
            stateSettingsChanged();
        }

        #region Public Members

        /// <summary>
        /// XmlNode for this tree node.
        /// </summary>
        [Browsable(false)]
        [Description("XmlNode for this tree node.")]
        public XmlNode DeviceTreeNodeXml
        {
            get { return _DeviceTreeNodeXml; }
            set { _DeviceTreeNodeXml = value; }
        }

        /// <summary>
        /// This property is set if this is the parent of the current selected device
        /// </summary>
        [Browsable(false)]
        [Description("This property is set if this is the parent of the current selected device")]
        public bool IsSelectedDeviceSC
        {
            get { return _IsSelectedDeviceSC; }
            // Setting this marks only the header row. The self row keeps its own selected flag,
            // which deviceDispSelf_SelectedNode and clearSelection manage.
            set
            {
                _IsSelectedDeviceSC = value;
                deviceDispRow.IsSelectedNode = _IsSelectedDeviceSC;
            }
        }

        /// <summary>
        /// Node text that appears. This is also used for sorting purposes.
        /// </summary>
        [Description("Node text that appears. This is also used for sorting purposes.")]
        public string NodeName
        {
            // Set only by buildDevicePanel; later renames change the shown text but not this
            // value.
            get { return _NodeName; }
        }

        /// <summary>
        /// The root node which is Device Tree
        /// </summary>
        [Browsable(false)]
        [Description("The root node which is Device Tree")]
        public DeviceTree DeviceTreeRoot
        {
            get { return _DeviceTreeRoot; }
            set { _DeviceTreeRoot = value; }
        }

        protected virtual void OnSelectedDeviceSC(object sender, EventArgs e)
        {
            if (SelectedDeviceSC != null)
                SelectedDeviceSC(sender, e);
        }

        protected virtual void OnDeviceSCStateChanged(object sender, DeviceTreeStateChangedEventArgs e)
        {
            if (DeviceSCStateChanged != null)
                DeviceSCStateChanged(sender, e);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Builds both rows from the controller name: the header is added first, docked top, then
        /// the self row, docked bottom. When aSetSelected is true the device is marked selected as
        /// if its row were clicked, which raises SelectedDeviceSC during the build. Call this once
        /// per control, because the hover setup uses Dictionary.Add, which throws if the Controller
        /// Name key is already present.
        /// </summary>
        public void buildDeviceTreeNodes(string controllerName, bool aSetSelected)
        {
            UserControl tmp = buildDevicePanel(controllerName);
            pnlDevice.Controls.Add(tmp);
            UserControl tmp2 = buildOwnDevicePanel(controllerName, aSetSelected);
            pnlDevice.Controls.Add(tmp2);
        }

        /// <summary>
        /// Configures the header: collapsed, tier two, auto-sizing and marked as the collapsible
        /// point. It also records the controller name as NodeName.
        /// </summary>
        private UserControl buildDevicePanel(string controllerName)
        {
            deviceDispRow.displayRowIcon.Image = Resources.icon_tree_device1;
            deviceDispRow.removeDisplayRowIcon();
            deviceDispRow.PanelText = controllerName;
            _NodeName = controllerName;
            deviceDispRow.Dock = DockStyle.Top;
            deviceDispRow.PanelState = DeviceTreePanelState.Collapsed;
            deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierTwo;
            deviceDispRow.AutoSize = true;
            deviceDispRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            deviceDispRow.IsCollapsablePoint = true;

            setupDefaultPanelHover(controllerName);
            return deviceDispRow;
        }

        private UserControl buildOwnDevicePanel(string controllerName, bool aSetSelected)
        {
            deviceDispSelf.removeCollapseButton();
            deviceDispSelf.displayRowIcon.Image = Resources.icon_tree_device1;
            deviceDispSelf.PanelText = controllerName;
            deviceDispSelf.Dock = DockStyle.Bottom;
            deviceDispSelf.PanelState = DeviceTreePanelState.Expanded;
            deviceDispSelf.PanelRenderTier = DeviceTreeDisplayTier.TierFour;
            deviceDispSelf.AutoSize = true;
            deviceDispSelf.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // buildDevicePanel has just set the header to collapsed, so when built through
            // buildDeviceTreeNodes the self row starts hidden.
            if (deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                deviceDispSelf.Visible = false;
            // Preselection goes through the same handler as a click, so listeners see
            // SelectedDeviceSC before this row is returned and added to the panel.
            if (aSetSelected)
            {
                deviceDispSelf_SelectedNode(this,EventArgs.Empty);
            }
            setupOwnPanelHover(controllerName);
            return deviceDispSelf;
        }

        /// <summary>
        /// Counts only descendant devices; the device's own overrideState is read by
        /// getOverrideState instead.
        /// </summary>
        private bool getChildOverrideState()
        {
            return getChildDeviceState("overrideState");
        }

        /// <summary>
        /// Combines the device's own alarmState with every alarmState under
        /// linkList/link/deviceList/device into one level for the header. The own value only sets
        /// the starting level, and each descendant's level replaces it if larger in the enum's
        /// numeric order. Texts are compared upper-cased, NONE and NO mean no alarm, and text
        /// outside the four named levels adds nothing. Example: own WARNING with descendants NO and
        /// HIGH gives High if High's value is above Warning's.
        /// </summary>
        private DeviceTreeDisplayAlarm getChildAlarmState()
        {
            DeviceTreeDisplayAlarm returnValue = DeviceTreeDisplayAlarm.None;
            DeviceTreeDisplayAlarm tmpRetValue = returnValue;
            XmlNodeList tmpNodeValue = _DeviceTreeNodeXml.SelectNodes("alarmState");
            if (tmpNodeValue.Count != 0)
            {
                if (tmpNodeValue[0].InnerText.ToUpper() != "NONE" && tmpNodeValue[0].InnerText.ToUpper() != "NO")
                {
                    if (tmpNodeValue[0].InnerText.ToUpper() == "UNKNOWN")
                        returnValue = DeviceTreeDisplayAlarm.Unknown;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "WARNING")
                        returnValue = DeviceTreeDisplayAlarm.Warning;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "MEDIUM")
                        returnValue = DeviceTreeDisplayAlarm.Medium;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "HIGH")
                        returnValue = DeviceTreeDisplayAlarm.High;
                }
            }

            tmpNodeValue = _DeviceTreeNodeXml.SelectNodes("linkList/link/deviceList/device/alarmState");
            if (tmpNodeValue.Count != 0)
            {
                for (int i = 0; i < tmpNodeValue.Count; i++)
                {
                    if (tmpNodeValue[i].InnerText.ToUpper() != "NONE" && tmpNodeValue[i].InnerText.ToUpper() != "NO")
                    {
                        if (tmpNodeValue[i].InnerText.ToUpper() == "UNKNOWN")
                            tmpRetValue = DeviceTreeDisplayAlarm.Unknown;
                        else if (tmpNodeValue[i].InnerText.ToUpper() == "WARNING")
                            tmpRetValue = DeviceTreeDisplayAlarm.Warning;
                        else if (tmpNodeValue[i].InnerText.ToUpper() == "MEDIUM")
                            tmpRetValue = DeviceTreeDisplayAlarm.Medium;
                        else if (tmpNodeValue[i].InnerText.ToUpper() == "HIGH")
                            tmpRetValue = DeviceTreeDisplayAlarm.High;

                        // tmpRetValue is not reset per item, but it already holds a level merged
                        // earlier, so an unrecognised text cannot raise the result.
                        returnValue = returnValue < tmpRetValue ? tmpRetValue : returnValue;
                    }
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Returns true as soon as one descendant device has this element with text other than NONE
        /// or NO, in any case. Returns false when there are none or all are off; the device's own
        /// element is not consulted.
        /// </summary>
        private bool getChildDeviceState(string nodeName)
        {
            XmlNodeList tmpNodeValue = _DeviceTreeNodeXml.SelectNodes("linkList/link/deviceList/device/" + nodeName);
            if (tmpNodeValue.Count != 0)
            {
                for (int i = 0; i < tmpNodeValue.Count; i++)
                {
                    if (tmpNodeValue[i].InnerText.ToUpper() != "NONE" && tmpNodeValue[i].InnerText.ToUpper() != "NO")
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the descendant device elements that are on, plus one if the device's own first
        /// element is on. Example: own alarmState HIGH with descendants NO, WARNING and Medium
        /// gives 3.
        /// </summary>
        private int countChildDeviceStateInclusive(string nodeName)
        {
            int retValue = 0;
            XmlNodeList tmpNodeValue = _DeviceTreeNodeXml.SelectNodes("linkList/link/deviceList/device/" + nodeName);
            if (tmpNodeValue.Count != 0)
            {
                for (int i = 0; i < tmpNodeValue.Count; i++)
                {
                    if (tmpNodeValue[i].InnerText.ToUpper() != "NONE" && tmpNodeValue[i].InnerText.ToUpper() != "NO")
                        retValue++;
                }
            }
            tmpNodeValue = _DeviceTreeNodeXml.SelectNodes(nodeName);
            if (tmpNodeValue.Count != 0)
            {
                if (tmpNodeValue[0].InnerText.ToUpper() != "NONE" && tmpNodeValue[0].InnerText.ToUpper() != "NO")
                    retValue++;
            }

            return retValue;
        }

        private bool getOverrideState()
        {
            return getDeviceState("overrideState");
        }


        /// <summary>
        /// Reads only the device's own alarm level, from its first alarmState child; a missing
        /// element, NONE or NO all give None.
        /// </summary>
        private DeviceTreeDisplayAlarm getAlarmState()
        {
            XmlNodeList tmpNodeValue = _DeviceTreeNodeXml.SelectNodes("alarmState");
            DeviceTreeDisplayAlarm returnValue = DeviceTreeDisplayAlarm.None;
            if (tmpNodeValue.Count != 0)
            {
                if (tmpNodeValue[0].InnerText.ToUpper() != "NONE" && tmpNodeValue[0].InnerText.ToUpper() != "NO")
                {
                    if (tmpNodeValue[0].InnerText.ToUpper() == "UNKNOWN")
                        returnValue = DeviceTreeDisplayAlarm.Unknown;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "WARNING")
                        returnValue = DeviceTreeDisplayAlarm.Warning;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "MEDIUM")
                        returnValue = DeviceTreeDisplayAlarm.Medium;
                    else if (tmpNodeValue[0].InnerText.ToUpper() == "HIGH")
                        returnValue = DeviceTreeDisplayAlarm.High;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// True when the first direct child element with this name exists and is not NONE or NO in
        /// any case.
        /// </summary>
        private bool getDeviceState(string nodeName)
        {
            XmlNodeList tmpNodeValue = _DeviceTreeNodeXml.SelectNodes(nodeName);
            if (tmpNodeValue.Count != 0)
            {
                if (tmpNodeValue[0].InnerText.ToUpper() != "NONE" && tmpNodeValue[0].InnerText.ToUpper() != "NO")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the controller name to the header's help values, then has the row build its hover
        /// from them.
        /// </summary>
        private void setupDefaultPanelHover(string controllerName)
        {
            Dictionary<string, string> tmpRows = deviceDispRow.DeviceTreeRowHelpValues;
            tmpRows.Add("Controller Name:", controllerName);
            deviceDispRow.createHelpHover();
        }

        /// <summary>
        /// The Device ID line is added only when deviceID was set before the build; a later change
        /// to deviceID does not reach the hover.
        /// </summary>
        private void setupOwnPanelHover(string controllerName)
        {
            Dictionary<string, string> tmpRows = deviceDispSelf.DeviceTreeRowHelpValues;
            tmpRows.Add("Controller Name:", controllerName);
            if (_DeviceID != -1)
            {
                tmpRows.Add("Device ID:", _DeviceID.ToString());
            }
            deviceDispSelf.createHelpHover();
        }

        private void setupHelpPanel(Dictionary<string, string> helpRows)
        {
            helpRows.Add("Online/offline status:", "Test");
        }

        /// <summary>
        /// Applies the header's expand state and the current filter to visibility. The self row
        /// shows only when the filter is All or Device and the header is expanded. Every link child
        /// is shown or hidden by the header's state alone, whatever the filter.
        /// </summary>
        private void changeSiteNodeDisplay()
        {
            if (_filterType == DeviceTreeFilterType.All || _filterType == DeviceTreeFilterType.Device)
            {
                if (deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                    deviceDispSelf.Visible = false;
                else
                    deviceDispSelf.Visible = true;
            }
            else
                deviceDispSelf.Visible = false;
            
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                if (deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                    nodeChildren[i].setVisibility(false);
                else
                    nodeChildren[i].setVisibility(true);
            }
        }

        #endregion

        #region Tree Node Methods

        /// <summary>
        /// Adds a DeviceTreeLink control to the device tree
        /// </summary>
        /// <param name="commLink">The communication link name</param>
        public void addLinkNodes(string commLink, string[,] controllerArray)
        {
            // Each link is subscribed for selection and built from the name and the controller
            // array. It is hidden if the header is collapsed, to match changeSiteNodeDisplay, and
            // then becomes both a panel control and a nodeChildren entry.
            DeviceTreeLink link = new DeviceTreeLink();
            link.SelectedLink += new DeviceTreeLink.SelectedLinkHandler(link_SelectedLink);
            link.buildLinkTreeNodes(commLink, controllerArray);
            link.Dock = DockStyle.Bottom;
            link.AutoSize = true;
            link.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            if (deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                link.Visible = false;
            pnlDevice.Controls.Add(link);
            nodeChildren.Add(link);
        }

        /// <summary>
        /// Adds A Link and return a reference to the Link object
        /// </summary>
        /// <param name="commLink">The communication link name</param>
        public DeviceTreeLink AddLink(string commLink)
        {
            // Looks the new link up by name after adding it. With duplicate names, the first
            // matching link in pnlDevice.Controls is returned, which may be an older one.
            addLinkNodes(commLink, null);
            return GetLinkTreeNodeByName(commLink);
        }

        /// <summary>
        /// Accepts only DeviceTreeDeviceUC nodes and returns false for anything else. An existing
        /// link with that name takes the device; otherwise a new link is made only when aCreateLink
        /// is true, and false is returned when it is not.
        /// </summary>
        public bool AddDeviceToLink(IDeviceTreeNode aDev, string aLinkName, bool aCreateLink) 
        {
            bool returnValue = false;
            if (aDev is DeviceTreeDeviceUC)
            {
                DeviceTreeDeviceUC device = (DeviceTreeDeviceUC)aDev;
                DeviceTreeLink link = GetLinkTreeNodeByName(aLinkName);
                if (link != null)
                {
                    link.AddThisDevice(device);
                    return true;
                }
                else if (aCreateLink)
                {
                    DeviceTreeLink tmpLink = AddLink(aLinkName);
                    tmpLink.AddThisDevice(device);
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Scans the panel's controls rather than nodeChildren and returns the first DeviceTreeLink
        /// whose NodeName matches exactly, case included, or null.
        /// </summary>
        private DeviceTreeLink GetLinkTreeNodeByName(string a_LinkName)
        {
            foreach (Control ctrl in pnlDevice.Controls)
            {
                if (ctrl is DeviceTreeLink)
                {
                    DeviceTreeLink link = (DeviceTreeLink)ctrl;
                    if (link.NodeName == a_LinkName)
                    {
                        return link;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the device from every link with the given name; the links themselves stay in
        /// nodeChildren and the panel. Nodes that are not DeviceTreeDeviceUC are ignored.
        /// </summary>
        public void RemoveDevice(IDeviceTreeNode a_Device, string a_LinkName)
        {
            if (a_Device is DeviceTreeDeviceUC)
            {
                foreach (Control ctrl in pnlDevice.Controls)
                {
                    if (ctrl is DeviceTreeLink)
                    {
                        DeviceTreeLink link = (DeviceTreeLink)ctrl;
                        if (link.NodeName == a_LinkName)
                        {
                            link.RemoveDevice((DeviceTreeDeviceUC)a_Device);
                        }
                    }
                }
            }

        }

        #endregion

        #region Tree Node Events

        /// <summary>
        /// Runs for clicks on the self row and for preselection. Both rows are marked selected and
        /// all selected links are cleared; passing null leaves the self row's own selection intact.
        /// </summary>
        private void deviceDispSelf_SelectedNode(object sender, EventArgs e)
        {
            _IsSelectedDeviceSC = true;
            deviceDispRow.IsSelectedNode = _IsSelectedDeviceSC;
            deviceDispSelf.IsSelectedNode = IsSelectedDeviceSC;
            clearOtherLinkSelections(null);
            OnSelectedDeviceSC(this, e);
        }

        /// <summary>
        /// If this device is already selected, only the other links and the self row are
        /// deselected, and no event is raised. Otherwise the device becomes selected, its header is
        /// expanded so its links show, and SelectedDeviceSC is raised; this branch does not clear
        /// other links.
        /// </summary>
        private void link_SelectedLink(object sender, EventArgs e)
        {
            DeviceTreeLink tmp = (DeviceTreeLink)sender;
            if (_IsSelectedDeviceSC)
                clearOtherLinkSelections(tmp);
            else
            {
                _IsSelectedDeviceSC = true;
                deviceDispRow.IsSelectedNode = _IsSelectedDeviceSC;
                if (deviceDispRow.PanelState != DeviceTreePanelState.Expanded)
                    deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
                OnSelectedDeviceSC(this, e);
            }
        }
        #endregion
        
        #region IDeviceTreeNode Members

        /// <summary>
        /// With a link given, the self row is deselected and every other selected child is cleared,
        /// leaving that link alone. With null, the self row is left as it is and all selected
        /// children are cleared.
        /// </summary>
        private void clearOtherLinkSelections(DeviceTreeLink link)
        {
            if (deviceDispSelf.IsSelectedNode && link != null)
                deviceDispSelf.IsSelectedNode = false;
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                if (nodeChildren[i] != link && nodeChildren[i].isSelected())
                    nodeChildren[i].clearSelection();
            }
        }

        /// <summary>
        /// Mirrors the self row's text onto the header and refreshes the header's hover; NodeName
        /// stays unchanged.
        /// </summary>
        public void deviceSelfRowRenamed()
        {
            deviceDispRow.PanelText = deviceDispSelf.PanelText;
            deviceDispRow.updateHelpHover();
        }

        public void stateSettingsChanged()
        {
            changeSiteNodeDisplay();
        }

        public void setVisibility(bool value)
        {
            this.Visible = value;
        }

        /// <summary>
        /// Returns false when there are no links; otherwise reports the collapse state of the first
        /// link only.
        /// </summary>
        public bool isFirstChildCollapsed()
        {
            if (nodeChildren.Count > 0)
                return (nodeChildren[0].getPanelState() == DeviceTreePanelState.Collapsed);
            else
                return false;
        }

        public DeviceTreePanelState getPanelState()
        {
            return deviceDispRow.PanelState;
        }

        /// <summary>
        /// Walks up at most 99 Parent levels and returns the first ancestor that is an
        /// IDeviceTreeNode. The walk stops with null at the DeviceTree itself or at a null parent,
        /// so a device with no node between it and the tree gets null.
        /// </summary>
        public IDeviceTreeNode getParentNode()
        {
            IDeviceTreeNode returnValue = null;
            int levelCounter = 0;
            Control tmpControl = this.Parent;
            while (!(tmpControl is DeviceTree) && levelCounter < 99 && tmpControl != null)
            {
                if (tmpControl is IDeviceTreeNode)
                {
                    returnValue = (IDeviceTreeNode)tmpControl;
                    break;
                }
                tmpControl = tmpControl.Parent;
                levelCounter++;
            }
            return returnValue;
        }

        /// <summary>
        /// Always true, whatever _IsSelectedDeviceSC holds, so any caller that tests this before
        /// calling clearSelection will clear this node.
        /// </summary>
        public bool isSelected()
        {
            return true;
        }

        public void setSelected(bool value)
        {
            IsSelectedDeviceSC = value;
        }

        /// <summary>
        /// Clears the device on both rows and then recurses into every link child, so one call
        /// deselects the whole subtree.
        /// </summary>
        public void clearSelection()
        {
            _IsSelectedDeviceSC = false;
            deviceDispSelf.IsSelectedNode = _IsSelectedDeviceSC;
            deviceDispRow.IsSelectedNode = _IsSelectedDeviceSC;
            if (nodeChildren.Count != 0)
            {
                foreach (IDeviceTreeNode tmpNode in nodeChildren)
                {
                    tmpNode.clearSelection();
                }
            }
        }

        /// <summary>
        /// Filter All restores the normal layout and recurses into every child unconditionally. Any
        /// other filter marks the node as filtered. If XML is present, it decides header visibility
        /// from the device and its descendants and recurses only while the header is visible. Both
        /// rows get their IsFiltered flag in either branch, even when the XML is null.
        /// </summary>
        public void filterDeviceTree(DeviceTreeFilterType type, string nodeValue)
        {
            _filterType = type;
            bool condTrue = false;
            if (type == DeviceTreeFilterType.All)
            {
                _isFiltered = false;
                deviceDispRow.Visible = true;
                deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierTwo;
                // Needs DeviceTreeRoot set. The left padding is one multiple of the root's
                // rowLeftPadMultiplier, and the self row copies the header's padding.
                deviceDispRow.displayRowBackground.Padding = new System.Windows.Forms.Padding(_DeviceTreeRoot.rowLeftPadMultiplier * 1, 0, 0, 0);
                deviceDispSelf.displayRowBackground.Padding = deviceDispRow.displayRowBackground.Padding;
                // The self row is only re-shown here; a collapsed header leaves it as it was until
                // changeSiteNodeDisplay runs on the next header state change.
                if(deviceDispRow.PanelState == DeviceTreePanelState.Expanded)
                    deviceDispSelf.Visible = true;

                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].filterDeviceTree(type, nodeValue);
                }
                deviceDispRow.IsFiltered = false;
                deviceDispSelf.IsFiltered = false;
            }
            else
            {
                _isFiltered = true;
                if (_DeviceTreeNodeXml != null)
                {
                    // Alarm and Override share one test and differ only in the element name
                    // searched.
                    if (type == DeviceTreeFilterType.Alarm || type == DeviceTreeFilterType.Override)
                    {
                        string nodeToSearchFor = "alarmState";
                        if (type == DeviceTreeFilterType.Override)
                            nodeToSearchFor = "overrideState";

                        XmlNodeList tmpOverrideAlarm = _DeviceTreeNodeXml.SelectNodes(nodeToSearchFor);
                        // When the device has no own element of that name, none of this runs: the
                        // header keeps its current visibility and the children are not filtered.
                        if (tmpOverrideAlarm.Count > 0)
                        {
                            // The header shows if its own element or any descendant device's
                            // element is on, meaning not NONE or NO. Example: own NO with one
                            // descendant HIGH sets condTrue back to true.
                            condTrue = true;
                            if (tmpOverrideAlarm[0].InnerText.ToUpper() == "NONE" || tmpOverrideAlarm[0].InnerText.ToUpper() == "NO")
                                condTrue = false;
                            XmlNodeList tmpSubOverrideAlarmList = _DeviceTreeNodeXml.SelectNodes("linkList/link/deviceList/device/" + nodeToSearchFor);
                            if (tmpSubOverrideAlarmList.Count > 0)
                            {
                                for (int lCount = 0; lCount < tmpSubOverrideAlarmList.Count; lCount++)
                                {
                                    if (tmpSubOverrideAlarmList[lCount].InnerText.ToUpper() != "NONE" && tmpSubOverrideAlarmList[lCount].InnerText.ToUpper() != "NO")
                                        condTrue = true;
                                }
                            }

                            deviceDispRow.Visible = condTrue;
                            if (deviceDispRow.Visible)
                            {
                                deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierThree;
                                deviceDispRow.displayRowBackground.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                                for (int i = 0; i < nodeChildren.Count; i++)
                                {
                                    nodeChildren[i].filterDeviceTree(type, nodeValue);
                                }
                            }
                        }
                    }
                    else if (type == DeviceTreeFilterType.Device || type == DeviceTreeFilterType.Link)
                    {
                        // For Device the descendant path becomes
                        // linkList/link/deviceList/device/unitType, and for Link it becomes
                        // linkList/link/linkType. The device's own unitType is checked in both
                        // cases.
                        string nodeName = "deviceList/device/unitType";
                        if (type == DeviceTreeFilterType.Link)
                            nodeName = "linkType";
                        string subNodeName = "linkList/link/" + nodeName;

                        XmlNodeList tmpDeviceType = _DeviceTreeNodeXml.SelectNodes("unitType");
                        // Starts visible and is turned off only by an own unitType that differs
                        // from nodeValue; a missing own unitType leaves it visible. Any matching
                        // descendant turns it back on. Comparisons upper-case nodeValue, so it
                        // must be non-null here. Example: nodeValue abc, own XYZ and one link
                        // device ABC gives visible.
                        condTrue = true;
                        if (tmpDeviceType.Count > 0)
                        {
                            if (tmpDeviceType[0].InnerText.ToUpper() != nodeValue.ToUpper())
                                condTrue = false;
                        }
                                
                        XmlNodeList tmpSubDeviceTypeList = _DeviceTreeNodeXml.SelectNodes(subNodeName);
                        if (tmpSubDeviceTypeList.Count > 0)
                        {
                            for (int lCount = 0; lCount < tmpSubDeviceTypeList.Count; lCount++)
                            {
                                if (tmpSubDeviceTypeList[lCount].InnerText.ToUpper() == nodeValue.ToUpper())
                                    condTrue = true;
                            }
                        }
                        deviceDispRow.Visible = condTrue;
                        if (deviceDispRow.Visible)
                        {
                            // Both cases drop the header to tier three with no left padding; the
                            // Device filter also clears the self row's padding.
                            if (type == DeviceTreeFilterType.Link)
                            {
                                deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierThree;
                                deviceDispRow.displayRowBackground.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                            }
                            else
                            {
                                deviceDispRow.PanelRenderTier = DeviceTreeDisplayTier.TierThree;
                                deviceDispRow.displayRowBackground.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                                deviceDispSelf.displayRowBackground.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                            }

                            for (int i = 0; i < nodeChildren.Count; i++)
                            {
                                nodeChildren[i].filterDeviceTree(type, nodeValue);
                            }
                        }
                    }
                }
                deviceDispRow.IsFiltered = true;   
                deviceDispSelf.IsFiltered = true;   
            }
        }

        /// <summary>
        /// Pulls each link out of the panel and sorts it recursively, then sorts nodeChildren with
        /// DeviceTreeComparer in the given mode and re-adds the links bottom-docked in that order.
        /// The remove and re-add make the panel's control order, and so the docked layout, follow
        /// the sorted list; the header and the self row are not moved.
        /// </summary>
        public void sortDeviceTree(DeviceTreeSortMode mode)
        {
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                pnlDevice.Controls.Remove(nodeChildren[i] as DeviceTreeLink);
                nodeChildren[i].sortDeviceTree(mode);
            }
            DeviceTreeComparer tmpComparer = new DeviceTreeComparer();
            tmpComparer.SortMode = mode;
            nodeChildren.Sort(tmpComparer);
            for (int i = 0; i < nodeChildren.Count; i++)
            {
                nodeChildren[i].dockNode(DockStyle.Bottom);
                pnlDevice.Controls.Add(nodeChildren[i] as DeviceTreeLink);
            }
        }

        public void dockNode(DockStyle dock)
        {
            Dock = dock;
        }

        /// <summary>
        /// Reports the header's comm state, which setAllDeviceTreeRoot sets from the commState
        /// element.
        /// </summary>
        public DeviceTreeDisplayCommState getCommState()
        {
            return deviceDispRow.PanelCommState;
        }

        public void overrideClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            openOverrideChildNodes();
        }

        public void alarmClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            openAlarmChildNodes();
        }

        /// <summary>
        /// Walks up at most 99 Parent levels to the first DeviceTree ancestor; returns null if none
        /// is found within that depth.
        /// </summary>
        public DeviceTree getDeviceTreeRoot()
        {
            DeviceTree returnValue = null;
            int levelCounter = 0;
            Control tmpControl = this.Parent;
            while (levelCounter < 99 && tmpControl != null)
            {
                if (tmpControl is DeviceTree)
                {
                    returnValue = (DeviceTree)tmpControl;
                    break;
                }
                tmpControl = tmpControl.Parent;
                levelCounter++;
            }
            return returnValue;
        }

        /// <summary>
        /// Expands the header only when it shows an override and is collapsed; otherwise nothing
        /// changes.
        /// </summary>
        public void openOverrideChildNodes()
        {
            if (deviceDispRow.PanelOverrideState == DeviceTreeDisplayOverride.Yes && deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        /// <summary>
        /// Expands only when the header's alarm state is above zero and the header is collapsed.
        /// </summary>
        public void openAlarmChildNodes()
        {
            if (deviceDispRow.PanelAlarmState > 0 && deviceDispRow.PanelState == DeviceTreePanelState.Collapsed)
                deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
        }

        /// <summary>
        /// Resolves the root on first use and stores it, and throws if there is no DeviceTree
        /// ancestor. The device's XML is attached to the click arguments before the root is told.
        /// </summary>
        public void nodeSelected(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");

            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        /// <summary>
        /// Hands this node's root to each direct link child, then sets comm state and icons from
        /// the XML. Any commState text other than NORMAL, in any case, shows as Failed; with no
        /// commState element the rows keep what they had. The unitType text is used as-is, case
        /// included, as the key into the root's DeviceIconCollection, so DeviceTreeRoot and
        /// DeviceTreeNodeXml must be set first.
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

            XmlNodeList tmpCommState = _DeviceTreeNodeXml.SelectNodes("commState");
            if (tmpCommState.Count != 0)
            {
                DeviceTreeDisplayCommState tmpDispCommState = (tmpCommState[0].InnerText.ToUpper() == "NORMAL") ? DeviceTreeDisplayCommState.Normal : DeviceTreeDisplayCommState.Failed;
                deviceDispRow.PanelCommState = tmpDispCommState;
                deviceDispSelf.PanelCommState = tmpDispCommState;
            }
            XmlNodeList tmpDeviceType = _DeviceTreeNodeXml.SelectNodes("unitType");
            if (tmpDeviceType.Count != 0)
            {
                deviceDispRow.DeviceIcons = DeviceTreeRoot.DeviceIconCollection[tmpDeviceType[0].InnerText];
                deviceDispSelf.DeviceIcons = DeviceTreeRoot.DeviceIconCollection[tmpDeviceType[0].InnerText];
            }
        }

        private void setDefaultRowPadding()
        {
            deviceDispRow.displayRowBackground.Padding = new System.Windows.Forms.Padding(_DeviceTreeRoot.rowLeftPadMultiplier * 1, 0, 0, 0);
            deviceDispSelf.displayRowBackground.Padding = new System.Windows.Forms.Padding(_DeviceTreeRoot.rowLeftPadMultiplier * 1, 0, 0, 0);
        }

        /// <summary>
        /// Routes like nodeSelected: context menu clicks reach the root through
        /// deviceTreeNodeClicked, with this device's XML attached.
        /// </summary>
        public void contextMenuClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e)
        {
            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");

            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeNodeClicked(this, e);
        }

        /// <summary>
        /// Under an active filter only a visible header is expanded, so a header hidden by the
        /// filter keeps its state; the links are expanded recursively in every case.
        /// </summary>
        public void expandAll()
        {
            if (_isFiltered)
            {
                if(deviceDispRow.Visible)
                    deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
            }
            else
                deviceDispRow.PanelState = DeviceTreePanelState.Expanded;
            
            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].expandAll();
                }
            }
        }

        /// <summary>
        /// Mirrors expandAll: under a filter a hidden header keeps its state, while every child is
        /// still collapsed.
        /// </summary>
        public void collapseAll()
        {
            if (_isFiltered)
            {
                if (deviceDispRow.Visible)
                    deviceDispRow.PanelState = DeviceTreePanelState.Collapsed;
            }
            else
                deviceDispRow.PanelState = DeviceTreePanelState.Collapsed;

            if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].collapseAll();
                }
            }
        }

        /// <summary>
        /// Visibility follows the header row, which filterDeviceTree toggles; the control's own
        /// Visible is not consulted.
        /// </summary>
        public bool isVisible()
        {
            return deviceDispRow.Visible;
        }

        /// <summary>
        /// Right clicks on the header row are ignored; only those on the self row reach the root,
        /// with the device's XML attached.
        /// </summary>
        public void rightMouseClick(DeviceTreeDisplayRow row, DeviceTreeRightClickEventArgs e)
        {
            if (row == deviceDispRow) return;  

            if (DeviceTreeRoot == null)
                DeviceTreeRoot = getDeviceTreeRoot();
            if (DeviceTreeRoot == null)
                throw new Exception("Device tree root not found.");

            e.NodeXml = DeviceTreeNodeXml;
            DeviceTreeRoot.deviceTreeRghtMouseButtonClicked(this, e);
        }

        /// <summary>
        /// Only the self row winks; the header is unchanged.
        /// </summary>
        public void wink(bool isOn)
        {
            deviceDispSelf.wink(isOn);
        }


        /// <summary>
        /// When the changed node is this device's XML, the self row gets the device's own alarm
        /// level. The header gets the inclusive alarm count and the combined level, and the
        /// children are not visited. Otherwise the change is passed to every link child.
        /// DeviceTreeNodeXml must be non-null, since Equals is called on it.
        /// </summary>
        public void deviceAlarmChanged(XmlNode deviceXmlNode)
        {
            if (DeviceTreeNodeXml.Equals(deviceXmlNode))
            {
                deviceDispSelf.PanelAlarmState = getAlarmState();
                deviceDispRow.ChildAlarmCount = countChildDeviceStateInclusive("alarmState");
                deviceDispRow.PanelAlarmState = getChildAlarmState();
            }
            else if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].deviceAlarmChanged(deviceXmlNode);
                }
            }
        }

        /// <summary>
        /// Refreshes only the header from the current XML; the self row is left as it is.
        /// </summary>
        public void updateAlarmCount()
        {
            deviceDispRow.ChildAlarmCount = countChildDeviceStateInclusive("alarmState");
            deviceDispRow.PanelAlarmState = getChildAlarmState();
        }

        /// <summary>
        /// Routes overrides the same way deviceAlarmChanged routes alarms. The self row shows the
        /// device's own overrideState. The header's Yes or No comes from descendants only, while
        /// its count also includes the device itself. Example: own override on with no descendant
        /// overrides gives a count of 1 and a header of No.
        /// </summary>
        public void deviceOverrideChanged(XmlNode deviceXmlNode)
        {
            if (DeviceTreeNodeXml.Equals(deviceXmlNode))
            {
                deviceDispSelf.PanelOverrideState = getOverrideState() ? DeviceTreeDisplayOverride.Yes : DeviceTreeDisplayOverride.No;
                deviceDispRow.ChildOverrideCount = countChildDeviceStateInclusive("overrideState");
                deviceDispRow.PanelOverrideState = getChildOverrideState() ? DeviceTreeDisplayOverride.Yes : DeviceTreeDisplayOverride.No;
            }
            else if (nodeChildren.Count > 0)
            {
                for (int i = 0; i < nodeChildren.Count; i++)
                {
                    nodeChildren[i].deviceOverrideChanged(deviceXmlNode);
                }
            }
        }

        /// <summary>
        /// Refreshes only the header's override count and its descendant-based Yes or No.
        /// </summary>
        public void updateOverrideCount()
        {
            deviceDispRow.ChildOverrideCount = countChildDeviceStateInclusive("overrideState");
            deviceDispRow.PanelOverrideState = getChildOverrideState() ? DeviceTreeDisplayOverride.Yes : DeviceTreeDisplayOverride.No;
        }


        #endregion

        #region IDeviceTreeNode Members

        public void rename()
        {
            deviceDispSelf.rename();
        }

        /// <summary>
        /// Sets the header text directly while the self row goes through nameChange; NodeName is
        /// not updated.
        /// </summary>
        public void deviceNameChange(string newName)
        {
            deviceDispRow.PanelText = newName;
            deviceDispSelf.nameChange(newName);
        }

        /// <summary>
        /// Stored value only; nothing in this control reads it.
        /// </summary>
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

        /// <summary>
        /// Read only by the self row's hover setup, and only at build time.
        /// </summary>
        public int deviceID
        {
            get
            {
                return _DeviceID;
            }
            set
            {
                _DeviceID = value;
            }
        }

        /// <summary>
        /// Always true for this node type.
        /// </summary>
        public bool initialSelection()
        {
            return true;
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer components; child controls are handled by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlDevice docks at the top and grows and shrinks with its content, so this control's
        /// height follows the rows and links added to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlDevice = new CustomPanel();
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
            this.pnlDevice.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDevice.Name = "pnlDevice";
            this.pnlDevice.Size = new Size(244, 0);
            this.pnlDevice.TabIndex = 0;
            // 
            // DeviceTreeDeviceSC
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlDevice);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DeviceTreeDeviceSC";
            this.Size = new Size(244, 201);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        
    }
}
