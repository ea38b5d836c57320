using System;
using System.Drawing;
using System.Windows.Forms;

namespace SkinControls
{
    /// <summary>
    /// Sort header shown over a filtered tree. Each click flips the sort order, starting with
    /// Ascending, and raises SortModeChanged.
    /// </summary>
    public class DeviceTreeHeaderRow : UserControl
    {
        public delegate void SortModeChangedHandler(object sender, DeviceTreeSortChangedEventArgs e);
        public event SortModeChangedHandler SortModeChanged;

        private DeviceTreeSortMode _SortMode = DeviceTreeSortMode.Descending;
        private Label lblHeader = new Label();

        public DeviceTreeHeaderRow()
        {
            BackColor = Color.FromArgb(154, 154, 154);
            lblHeader.Dock = DockStyle.Fill;
            lblHeader.ForeColor = Color.White;
            lblHeader.Text = "Name";
            lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            lblHeader.ImageAlign = ContentAlignment.MiddleRight;
            lblHeader.Cursor = Cursors.Hand;
            lblHeader.Click += (s, e) => OnClick(e);
            Controls.Add(lblHeader);
        }

        public DeviceTreeSortMode SortMode
        {
            get { return _SortMode; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            _SortMode = _SortMode == DeviceTreeSortMode.Ascending ? DeviceTreeSortMode.Descending : DeviceTreeSortMode.Ascending;
            lblHeader.Image = _SortMode == DeviceTreeSortMode.Ascending ? Properties.Resources.sort_arrow_up : Properties.Resources.sort_arrow_down;
            if (SortModeChanged != null)
                SortModeChanged(this, new DeviceTreeSortChangedEventArgs(_SortMode));
        }
    }

    /// <summary>
    /// Hover panel of a tree row: the skinned title panel, growing to fit the table put in it.
    /// </summary>
    public class DeviceTreeHoverPanel : FenraNor.CustomSimplePanel
    {
        public DeviceTreeHoverPanel()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Screen position of the panel, set each time it is shown.
        /// </summary>
        public Point ScreenLocacion { get; set; }
    }
}
