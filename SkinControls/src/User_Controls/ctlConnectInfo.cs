/*
 * Shows a header strip with what the host is connected to and a model caption, plus expand-all,
 * collapse-all and help clickables. Each property reads or writes one designer-built child control
 * or the tooltip, so a change shows at once. Clicks on the two labels and the help button are
 * relayed outward as this control's own events, with the clicked child as sender.
 */
using System;
using System.Windows.Forms;

namespace SkinControls.User_Controls
{
    public partial class ctlConnectInfo : UserControl
    {
        /// <summary>
        /// InitializeComponent must run first, because every property below reads or writes a child
        /// control that it creates.
        /// </summary>
        public ctlConnectInfo()
        {
            InitializeComponent();
        }

        #region Events
        public event EventHandler ExpandAllClick;
        public event EventHandler CollapseAllClick;
        public event EventHandler PageHelpButtonClick;
        #endregion

        #region Properties

        public string ConnectedToValue
        {
            get { return lblConnectedToValue.Text; }
            set { lblConnectedToValue.Text = value; }
        }

        /// <summary>
        /// Sets the "Model:" caption label; the model name itself goes through ModelName.
        /// </summary>
        public string ModelText
        {
            get { return lblModel.Text; }
            set { lblModel.Text = value; }
        }

        public string ExpandAllText
        {
            get { return lblExpandAll.Text; }
            set { lblExpandAll.Text = value; }
        }

        /// <summary>
        /// The text is stored in the shared toolTip component, keyed by the label, rather than on
        /// the label itself.
        /// </summary>
        public string ExpandAllToolTip
        {
            get { return toolTip.GetToolTip(lblExpandAll); }
            set { toolTip.SetToolTip(lblExpandAll, value); }
        }

        public string CollapseAllToolTip
        {
            get { return toolTip.GetToolTip(lblCollapseAll); }
            set { toolTip.SetToolTip(lblCollapseAll, value); }
        }
        public string CollapseAllText
        {
            get { return lblCollapseAll.Text; }
            set { lblCollapseAll.Text = value; }
        }

        public string ModelName
        {
            get { return lblModelName.Text; }
            set { lblModelName.Text = value; }
        }

        /// <summary>
        /// The designer starts the help button hidden, so a host must set this to true to show it.
        /// </summary>
        public bool PageHelpVisible
        {
            get { return pageHelpButton.Visible; }
            set { pageHelpButton.Visible = value; }
        }

        public bool ExpandAllButtonVisible
        {
            get { return lblExpandAll.Visible; }
            set { lblExpandAll.Visible = value; }
        }

        public bool CollapseAllButtonVisible
        {
            get { return lblCollapseAll.Visible; }
            set { lblCollapseAll.Visible = value; }
        }
        #endregion

        #region Events Handlers

        private void lblExpandAll_Click(object sender, EventArgs e)
        {
            // Raises nothing when no handler is subscribed; the sender is the label, and a fresh
            // empty EventArgs replaces the click's arguments.
            if (ExpandAllClick != null)
                ExpandAllClick(sender, new EventArgs());
        }

        private void lblCollapseAll_Click(object sender, EventArgs e)
        {
            if (CollapseAllClick != null)
                CollapseAllClick(sender, new EventArgs());
        }

        private void pageHelpButton_Click(object sender, EventArgs e)
        {
            // Unlike the label handlers, this passes the incoming EventArgs through unchanged.
            if (PageHelpButtonClick != null)
                PageHelpButtonClick(sender, e);
        }
        #endregion
    }
}
