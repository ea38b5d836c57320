/*
 * Shows a caption and a controller name as a label that the user can double-click to edit in a
 * text box, or as a text box alone when ShowOnlyTextBox is set. Edits are compared with the
 * ControllerName baseline, which comes from the label when editing starts, from ConnectedToValue
 * in text-box-only mode, or from the current text through ResetTextBackColor. TextChanged forwards
 * to the Leave handler, so each keystroke reruns the comparison: different text updates the label,
 * tints the box and raises UpdateControllerName, and matching text raises NoChangeToController.
 * DisableTextbox returns to label view and clears the changed flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SkinControls.Properties;
namespace SkinControls.User_Controls
{
    public partial class TUPageHeaderControl : UserControl
    {
        /// <summary>
        /// To make the user to click on the controller label to enable manual controller name change.
        /// </summary>
        private string m_tempCtrlName = String.Empty;
        private char[] m_trimmers = new char[] {' '};
        /// <summary>
        /// Baseline for the comparison; it is set only in ConnectedToValue, ResetTextBackColor and
        /// EditTextbox_Click, never by the comparison itself.
        /// </summary>
        private string ControllerName { get; set; }

        //Event to make other pages aware that the controller name has been changed
        public event EventHandler UpdateControllerName;

        public event EventHandler NoChangeToController;

        /// <summary>
        /// An all in one user-control that allows the user to enter/edit/save the 
        /// controller name change.
        /// </summary>
        public TUPageHeaderControl()
        {
            InitializeComponent();
            txtConnectedCtrl_Name.Visible = false;
            // The text box starts hidden, so the control opens in label view until ShowOnlyTextBox
            // or a double-click reveals it.
            txtConnectedCtrl_Name.MaxLength = 64;
        }

        #region Properties
        public string ConnectedToText
        {
            get { return lblConnectedTo.Text; }
            set { lblConnectedTo.Text = value; }
        }

        public string ConnectedToValue
        {
            get { return lblConnectedToValue.Text; }
            set 
            {
                // ControllerName is set before the text because setting the text raises
                // TextChanged; with the baseline already equal, the handler takes the no-change
                // branch, so a value set in code is not flagged as an edit.
                if (ShowOnlyTextBox) {
                    ControllerName = value;
                    txtConnectedCtrl_Name.Text = value;
                }
                lblConnectedToValue.Text = value; 
            }
        }

        public bool ConnectionValueChanged
        {
            get { return m_bConnectionValueChanged; }
            private set { m_bConnectionValueChanged = value; }
        }

        public int SetMaxLength
        {
            get { return txtConnectedCtrl_Name.MaxLength; }
            set { txtConnectedCtrl_Name.MaxLength = value;}
        }

        public bool ResetTextBackColor
        {
            set {
                // True accepts the current text as the new baseline, so later comparisons start
                // from it; false does nothing.
                if(value) {
                    txtConnectedCtrl_Name.BackColor = Color.White; 
                    ControllerName = txtConnectedCtrl_Name.Text;
                }
            }
        }

        public bool DisableMouseHover
        {
            set
            {
                if (value){
                    // Removal matches the designer's subscriptions because delegates for the same
                    // method on the same instance compare equal.
                    lblConnectedToValue.MouseHover -= new EventHandler(ConnectedToValue_MouseHover);
                    lblConnectedToValue.DoubleClick -= new EventHandler(EditTextbox_Click);

                }
                else
                {
                    lblConnectedToValue.MouseHover += new EventHandler(ConnectedToValue_MouseHover);
                    lblConnectedToValue.DoubleClick += new EventHandler(EditTextbox_Click);  
                }
            }
        }

        public bool ReadOnlyTextBox
        {
            get { return !txtConnectedCtrl_Name.Enabled; }
            set
            {
                if(value)
                    txtConnectedCtrl_Name.Enabled = false;
                else
                    txtConnectedCtrl_Name.Enabled = true;
            }
        }

        private bool m_bConnectionValueChanged = false;
        private bool m_showTextBox = false;
        /// <summary>
        /// Property to show only textbox.
        /// </summary>
        public bool ShowOnlyTextBox 
        {
            private get { return m_showTextBox; }
            set {
                m_showTextBox = value;
                if (value)
                {
                    lblConnectedToValue.Visible = false;
                    txtConnectedCtrl_Name.Visible = true;
                    txtConnectedCtrl_Name.BringToFront();
                }
                else
                {
                    lblConnectedToValue.Visible = true;
                    txtConnectedCtrl_Name.Visible = false;
                    txtConnectedCtrl_Name.SendToBack();
                }
            }
        }

    #endregion       

        #region Events

        private void UpdateDeviceName(object sender, EventArgs e)
        {
            if (UpdateControllerName != null)
                UpdateControllerName(sender, e);
        }

        void ConnectedToValue_MouseHover(object sender, EventArgs e)
        {
            // A new ToolTip is built on every hover, showing the resource message as an info
            // balloon.
            ToolTip tptDeviceName = new ToolTip();
            tptDeviceName.ToolTipIcon = ToolTipIcon.Info;
            tptDeviceName.IsBalloon = true;
            tptDeviceName.SetToolTip(this.lblConnectedToValue, Resources.ToolTipMessage);
        }

        void EditTextbox_Click(object sender, EventArgs e)
        {
            //Set the variables in both the label and text box
            ControllerName = lblConnectedToValue.Text;
            txtConnectedCtrl_Name.Text = lblConnectedToValue.Text;

            //Set the textbox to visible, to allow user entry
            txtConnectedCtrl_Name.Visible = txtConnectedCtrl_Name.Enabled = true;
            // The limit goes back to 64 here, replacing any value given through SetMaxLength.
            txtConnectedCtrl_Name.MaxLength = 64;
            txtConnectedCtrl_Name.BackColor = Color.White;
            txtConnectedCtrl_Name.Focus();

            //Set the current label as invisible
            lblConnectedToValue.Visible = lblConnectedToValue.Enabled = false;

            // This handler is attached when editing starts and detached in DisableTextbox.
            txtConnectedCtrl_Name.Leave += new EventHandler(ConnectedCtrl_Name_Leave);
        }

        void ConnectedCtrl_Name_Leave(object sender, EventArgs e)
        {
            m_tempCtrlName = txtConnectedCtrl_Name.Text;
            // Example: with baseline "A1", typing "A12" copies it to the label, tints the box
            // AliceBlue and raises UpdateControllerName; deleting back to "A1" takes the else
            // branch, but the changed flag stays true until DisableTextbox.
            if (!m_tempCtrlName.Equals(ControllerName))
            {
                lblConnectedToValue.Text = m_tempCtrlName;
                txtConnectedCtrl_Name.BackColor = Color.AliceBlue;
                m_bConnectionValueChanged = true;
                UpdateDeviceName(sender, e);
            }
            else
            {
                // White is restored only when NoChangeToController has a subscriber, so without
                // one the box stays AliceBlue after the text matches the baseline again.
                if (NoChangeToController != null)
                {
                    txtConnectedCtrl_Name.BackColor = Color.White;
                    NoChangeToController(sender, e);
                }
            }
        }

        public void DisableTextbox()
        {
            // In text-box-only mode the box must stay visible, so nothing is reset, not even the
            // changed flag.
            if (ShowOnlyTextBox) return;
            //Show the label
            lblConnectedToValue.Enabled = lblConnectedToValue.Visible = true;
            lblConnectedToValue.BackColor = Color.White;

            txtConnectedCtrl_Name.Leave -= new EventHandler(ConnectedCtrl_Name_Leave);

            //Hide the text box
            txtConnectedCtrl_Name.Enabled = txtConnectedCtrl_Name.Visible = false;
            txtConnectedCtrl_Name.BackColor = Color.White;
            m_bConnectionValueChanged = false;
        }

        private void txtConnectedCtrl_Name_TextChanged(object sender, EventArgs e)
        {
            // Forwarding makes every keystroke, not only losing focus, run the comparison and
            // raise one of the two events.
            ConnectedCtrl_Name_Leave(sender, e);
        }     
        #endregion
    }
}
