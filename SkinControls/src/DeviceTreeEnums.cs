using System;
using System.Windows.Forms;
using System.Xml;

namespace SkinControls
{
    public enum DeviceTreePanelState
    {
        Expanded,
        Collapsed
    }

    public enum DeviceTreeFilterType
    {
        All,
        Alarm,
        Override,
        Device,
        Link
    }

    public enum DeviceTreeSortMode
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// Level inside the tree; TierOne is the top.
    /// </summary>
    public enum DeviceTreeDisplayTier
    {
        TierOne,
        TierTwo,
        TierThree,
        TierFour
    }

    public enum DeviceTreeDisplayClickType
    {
        Select,
        Override,
        Alarm,
        ContextMenu,
        Renamed
    }

    public enum DeviceTreeDisplayRowBorderType
    {
        None,
        Single,
        Double
    }

    public enum DeviceTreeDisplayOverride
    {
        No,
        None = No,
        Yes,
        Active = Yes
    }

    /// <summary>
    /// Ordered by severity: the nodes keep the larger value of their children's alarms.
    /// </summary>
    public enum DeviceTreeDisplayAlarm
    {
        None,
        Unknown,
        Warning,
        Medium,
        High
    }

    /// <summary>
    /// A device shows the smaller of its own and its controller's comm state, so a lost state
    /// orders below a normal one.
    /// </summary>
    public enum DeviceTreeDisplayCommState
    {
        Failed,
        CommsLost = Failed,
        Normal,
        NormalComms = Normal
    }

    /// <summary>
    /// What the Site, SC, Link and UC nodes of a device tree share.
    /// </summary>
    public interface IDeviceTreeNode
    {
        DeviceTree DeviceTreeRoot { get; set; }
        string NodeName { get; }
        DeviceTreeDisplayCommState getCommState();
        DeviceTreePanelState getPanelState();
        bool isSelected();
        bool isVisible();
        void setSelected(bool value);
        void setVisibility(bool value);
        void clearSelection();
        void expandAll();
        void collapseAll();
        void filterDeviceTree(DeviceTreeFilterType type, string nodeValue);
        void sortDeviceTree(DeviceTreeSortMode mode);
        void dockNode(DockStyle dock);
        void nodeSelected(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e);
        void alarmClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e);
        void overrideClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e);
        void contextMenuClicked(DeviceTreeDisplayRow row, DeviceTreeClickEventArgs e);
        void rightMouseClick(DeviceTreeDisplayRow row, DeviceTreeRightClickEventArgs e);
        void openAlarmChildNodes();
        void openOverrideChildNodes();
        void deviceAlarmChanged(XmlNode deviceXmlNode);
        void deviceOverrideChanged(XmlNode deviceXmlNode);
        void updateAlarmCount();
        void updateOverrideCount();
    }

    /// <summary>
    /// Carries the sort mode the header row changed to.
    /// </summary>
    public class DeviceTreeSortChangedEventArgs : EventArgs
    {
        public DeviceTreeSortChangedEventArgs(DeviceTreeSortMode mode)
        {
            SortMode = mode;
        }

        public DeviceTreeSortMode SortMode { get; private set; }
    }
}
