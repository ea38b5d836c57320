/*
 * Builds the BAS control page of this configuration control and tracks the user's edits on it.
 * Known point keys are read from keyList.xml and narrowed to those the device role maps to points
 * the device actually has. They are shown as checkbox rows in a setpoint box and a sensor box,
 * under an optional master box for the LocalorRemoteControlCommand point. A checked row means the
 * point is in service; each toggle is compared against the device state and recorded in
 * changedKeyList, which outlives panel rebuilds and is replaced when the key list is rebuilt.
 * DoAction routes the host's save, cancel and paging requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Functions.Utilities;
using OPSupport.App;
using OPSupport.Roles.Documents;
using PluginInterface;
using SkinControls;
using TObjectModel.TObjectMgr;
using TOPBase;
using Melremex.TTU.Data;
using Melremex.TTU.Data.Config;
using Melremex.TracerTU.Help;
using TResources;
using FenraNor;
using Functions;

namespace Plugin_New_Plugin
{
    public partial class UC400ctlConfig : UserControl, PluginInterface.IConfigSaveToFile
    {
        #region Private Variables

        /// <summary>
        /// Role key of the master point; when the device has it as a binary point, it gets its own
        /// box and gates whether every other row can be edited.
        /// </summary>
        private const string MASTER_KEY_NAME = "LocalorRemoteControlCommand";
        private IConfig deviceConfig;
        /// <summary>
        /// Entries read from keyList.xml as (KeyName, DisplayName, is-sensor flag); refilled on
        /// each BuildKeyListForDevice call.
        /// </summary>
        private List<Tuple<string, string, bool>> sourceKeyList;
        /// <summary>
        /// Keys present on the device, mapped to (device point name, out-of-service state read from
        /// the device, is-sensor flag); this is the baseline that edits are compared with.
        /// </summary>
        private Dictionary<string, Tuple<string, bool, bool>> presentKeyList;
        /// <summary>
        /// Pending edits by key. For ordinary points Item2 is the new out-of-service value; for the
        /// master key Item2 is the new enable state instead. Panel rebuilds read it so pending
        /// edits are redrawn.
        /// </summary>
        private Dictionary<string, Tuple<string, bool>> changedKeyList;

        #endregion

        #region Main Window Controls

        private System.Windows.Forms.GroupBox BASControlSetpointList;
        private System.Windows.Forms.GroupBox BASControlSensorList;
        private System.Windows.Forms.GroupBox BASControlMasterBox;
        /// <summary>
        /// Running layout cursor shared by the builder methods: it holds the group-box position
        /// while boxes are placed, then is reset to 20 and used as the row position inside each
        /// box.
        /// </summary>
        int xValue;
        int yValue;
        /// <summary>
        /// Current master state, taken from a pending edit if one exists, otherwise from the
        /// device; it decides whether rows are enabled.
        /// </summary>
        bool enableBASControl;
        /// <summary>
        /// Set to true by CreateMasterGroupBox only when the master point exists and is binary;
        /// while false, rows stay enabled whatever enableBASControl holds.
        /// </summary>
        bool needsBASMasterControlBox = false;

        #endregion

        #region Main Window Methods
        
        public bool DoAction(ActionTypes actionType, object objInfo)
        {
            bool success = false;

            switch (actionType)
            {
                case ActionTypes.Save:
                    // The host and plugin change flags are cleared only when the save reports
                    // success, so a failed save leaves the page marked as changed.
                    success = SaveChanges();
                    if (success)
                    {
                        m_Host.ActiveDevice.hasChanges = false;
                        m_Plugin.HasChanges = false;
                    }
                    break;
                case ActionTypes.RequestDataSource:
                    success = true;
                    break;
                case ActionTypes.Cancel:
                    // A failed cancel returns false and leaves the change flags set.
                    success = CancelChanges();
                    if (success)
                    {
                        m_Host.ActiveDevice.hasChanges = false;
                        m_Plugin.HasChanges = false;
                    }
                    break;
                case ActionTypes.AllowTabIn:
                    success = true;
                    break;
                case ActionTypes.AllowTabOut:
                    // Next and Prior are the PageDown and PageUp keys; each scrolls the device
                    // panel by one panel height. AutoScrollPosition reads back negative but is set
                    // with positive values, hence Math.Abs. Example: scrolled 200 down with a
                    // 300-high panel, Next sets 500.
                    if ((Keys)objInfo == Keys.Next)
                    {
                        devicePanel.AutoScrollPosition = new Point(0, Math.Abs(devicePanel.AutoScrollPosition.Y) + devicePanel.Height);
                    }
                    else if ((Keys)objInfo == Keys.Prior)
                    {
                        devicePanel.AutoScrollPosition = new Point(0, Math.Abs(devicePanel.AutoScrollPosition.Y) - devicePanel.Height);
                    }
                    success = true;
                    break;
            }

            return success;
        }

        private bool CancelChanges()
        {
            try
            {
                // Rebuilding the key list rereads the device state and replaces changedKeyList, so
                // every pending edit is discarded before the panel is rebuilt from device values.
                BuildKeyListForDevice();
                BuildBASControlPanel();
                ResetChangeTracking();
                LoadControls();
                // Tracking is reset again after LoadControls so loading the controls leaves no
                // change state behind before the buttons are refreshed.
                ResetChangeTracking();
                EnableButtons();    
                return true;
            }
            catch (Exception e)
            {
                // Errors are only written to the console; the caller sees false.
                Console.Write(String.Format("UC400ctlConfig - CancelChanges : {0}", e.Message));
                return false;
            }
        }

        private void BuildBASControlPanel()
        {
            needsBASMasterControlBox = false;
            // Group boxes start at (10, 50). The master box is placed at that point, and the
            // setpoint box goes under it when it is shown. Example: master height 50 at y 50 puts
            // the setpoint box at 50 + 50 + 10 = 110.
            xValue = 10;
            yValue = 50;
            // need to have the master box on all time
            CreateMasterGroupBox();

            // BAS setpoint panel
            var relevantItems = presentKeyList.Where(p => p.Value.Item3.Equals(false));
            // Setpoints are entries whose is-sensor flag is false and sensors those where it is
            // true. Both queries are lazy, so they read presentKeyList when enumerated.
            var relevantSensors = presentKeyList.Where(p => p.Value.Item3.Equals(true));
            if (needsBASMasterControlBox)
            {
                yValue = BASControlMasterBox.Height + 10;
                yValue += BASControlMasterBox.Location.Y;
            }
            else
            {
                yValue = 50;
            }
            BASControlSetpointList.Location = new Point(xValue, yValue);
            // From here yValue is a position inside the group box: the first header row sits 20
            // below its top.
            yValue = 20;
            BASControlSetpointList.Controls.Clear();
            PopulateGroupBoxFromList(relevantItems, BASControlSetpointList);
            BASControlSetpointList.Text = "Setpoints";

            // BAS sensor panel
            yValue = BASControlSetpointList.Location.Y;
            yValue += BASControlSetpointList.Height + 10;
            BASControlSensorList.Location = new Point(xValue, yValue);
            yValue = 20;
            BASControlSensorList.Controls.Clear();
            PopulateGroupBoxFromList(relevantSensors, BASControlSensorList);
            BASControlSensorList.Text = "Sensors";

            overrideExpanderPanel.Focus();
        }

        private void CreateMasterGroupBox()
        {
            // reset master box
            BASControlMasterBox.Location = new Point(xValue, yValue);
            // The box is cleared and hidden on every rebuild, so it stays hidden whenever the
            // master key or its point is missing or the point is not binary.
            BASControlMasterBox.Controls.Clear();
            BASControlMasterBox.Visible = false;
            if (deviceRole != null && deviceRole.HasRoleKey(MASTER_KEY_NAME))
            {
                IPointDevice device = (IPointDevice)m_Host.Device;
                if (device != null)
                {
                    IPointBase enableBASControlPoint = device.Points.GetPoint(deviceRole.GetPointUri(MASTER_KEY_NAME));
                    if (enableBASControlPoint != null && enableBASControlPoint is IBinaryPointBase)
                    {
                        needsBASMasterControlBox = true;
                        overrideExpanderPanel.Controls.Add(BASControlMasterBox);
                        BASControlMasterBox.Visible = true;
                        // The master value is read at the point URI plus REL_DEFAULT_URI_FRAGMENT;
                        // TrackMasterControl compares against the same path.
                        string reliquishedPath = enableBASControlPoint.PointUri + REL_DEFAULT_URI_FRAGMENT;
                        bool enableCheck = (bool)device.ReadSingleURI(reliquishedPath).GetValue();
                        // A pending master edit takes priority over the device value, so
                        // rebuilding the panel after a toggle keeps the user's choice.
                        enableBASControl = changedKeyList.ContainsKey(MASTER_KEY_NAME) ? changedKeyList[MASTER_KEY_NAME].Item2 : enableCheck;

                        string name = ((IBinaryPointBase)enableBASControlPoint).PointStatusInfo.Name + " (Enable BAS Control)";

                        yValue = 20;
                        Label statusLabel = new Label();
                        statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        statusLabel.Width = 375;
                        statusLabel.Text = name;
                        statusLabel.Location = new Point(xValue, yValue);
                        BASControlMasterBox.Controls.Add(statusLabel);
                        CheckBox configureCheckBox = new CheckBox();
                        configureCheckBox.CheckAlign = ContentAlignment.MiddleCenter;
                        // The tag lets the select/unselect handlers find the checkbox; unlike the
                        // rows, this box is wired to masterCheckBox_CheckedChanged.
                        configureCheckBox.Tag = MASTER_KEY_NAME;
                        configureCheckBox.Location = new Point(400, yValue);
                        configureCheckBox.Checked = enableBASControl;
                        configureCheckBox.CheckedChanged += new EventHandler(masterCheckBox_CheckedChanged);
                        BASControlMasterBox.Controls.Add(configureCheckBox);
                        BASControlMasterBox.Height = 50;
                        BASControlMasterBox.Width = Parent.Width - 100;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a group box with header controls and one row per point, skipping the master key.
        /// Height is 25 per point plus two rows plus 40. Example: 3 points give 25 * 5 + 40 = 165,
        /// and an empty list gives 90 with a single notice label.
        /// </summary>
        private void PopulateGroupBoxFromList(IEnumerable<KeyValuePair<string, Tuple<string, bool, bool>>> pointList, GroupBox groupBox)
        {
            if (pointList.Any())
            {
                AddHeaderControlsToGroup(groupBox);

                foreach (var point in pointList)
                {
                    var keyName = point.Key;
                    if (!keyName.Equals(MASTER_KEY_NAME))
                    {
                        // The row's state comes from the device baseline unless a pending edit for
                        // the key exists, which lets edits survive rebuilds.
                        bool outOfService = presentKeyList[keyName].Item2;
                        if (changedKeyList.ContainsKey(keyName)) 
                        {
                            outOfService = changedKeyList[keyName].Item2;
                        }

                        // The row label is the device point's status name, not the DisplayName
                        // from keyList.xml.
                        AddControlsToGroupForPoint(groupBox, keyName, presentKeyList[keyName].Item1, outOfService);
                    }
                }
            }
            else
            {
                noControlPointsLabel = new System.Windows.Forms.Label();
                noControlPointsLabel.AutoSize = true;
                noControlPointsLabel.Location = new System.Drawing.Point(xValue, yValue);
                noControlPointsLabel.Name = "noSetpointsLabel";
                noControlPointsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                noControlPointsLabel.Text = "No recognized points present on device.";
                noControlPointsLabel.Width = 375;
                groupBox.Controls.Add(noControlPointsLabel);
                yValue += 25;
            }

            groupBox.Height = (25 * (pointList.Count() + 2)) + 40;
            groupBox.Width = Parent.Width - 100;
        }

        /// <summary>
        /// Adds one label and checkbox row at the current yValue and advances it by 25. The
        /// checkbox is checked when the point is in service. It is enabled when there is no master
        /// box or the master is enabled.
        /// </summary>
        private void AddControlsToGroupForPoint(GroupBox targetGroupBox, string keyName, string displayName, bool outOfService) 
        {
                Label statusLabel = new Label();
                statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                statusLabel.Width = 375;
                statusLabel.Text = displayName;
                statusLabel.Location = new Point(xValue, yValue);
                targetGroupBox.Controls.Add(statusLabel);
                CheckBox configureCheckBox = new CheckBox();
                configureCheckBox.CheckAlign = ContentAlignment.MiddleCenter;
                // The key stored in Tag is how change tracking and the select buttons identify the
                // row.
                configureCheckBox.Tag = keyName;
                configureCheckBox.Location = new Point(400, yValue);
                configureCheckBox.Checked = !outOfService;
                configureCheckBox.Enabled = !needsBASMasterControlBox || enableBASControl;
                configureCheckBox.CheckedChanged += new EventHandler(controlCheckBox_CheckedChanged);
                targetGroupBox.Controls.Add(configureCheckBox);
                yValue += 25;
        }

        /// <summary>
        /// Places Select All and Unselect All at the cursor, the column headings 40 below them, and
        /// leaves yValue 25 lower for the first row. Example: starting at 20 the headings sit at 60
        /// and the first row at 85.
        /// </summary>
        private void AddHeaderControlsToGroup(GroupBox targetGroupBox) 
        {
            Button selectAllButton = new Button();
            selectAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            selectAllButton.Text = "Select All";
            selectAllButton.Width = 85;
            selectAllButton.Height = 20;
            selectAllButton.Location = new Point(xValue + 15, yValue);
            selectAllButton.Click += new EventHandler(selectAllClick);

            Button unselectAllButton = new Button();
            unselectAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            unselectAllButton.Text = "Unselect All";
            unselectAllButton.Width = 85;
            unselectAllButton.Height = 20;
            unselectAllButton.Location = new Point(xValue + 110, yValue);
            unselectAllButton.Click += new EventHandler(unselectAllClick);

            yValue += 40;
            Label configNameLabel = new Label();
            configNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            configNameLabel.Width = 375;
            configNameLabel.Text = "Point Name";
            configNameLabel.Location = new Point(xValue, yValue);
            targetGroupBox.Controls.Add(configNameLabel);
            Label configOperatorLabel = new Label();
            configOperatorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            configOperatorLabel.Width = 100;
            configOperatorLabel.Text = "BAS Control";
            configOperatorLabel.Location = new Point(xValue + 390, yValue);
            targetGroupBox.Controls.Add(configOperatorLabel);
            selectAllButton.Enabled = !needsBASMasterControlBox || enableBASControl;
            unselectAllButton.Enabled = !needsBASMasterControlBox || enableBASControl;
            targetGroupBox.Controls.Add(selectAllButton);
            targetGroupBox.Controls.Add(unselectAllButton);
            yValue += 25;

        }

        /// <summary>
        /// Marks the page as changed and enables save and cancel whenever the header reports a
        /// controller name update.
        /// </summary>
        private void TUPageHeaderControl_UpdateControllerName(object sender, EventArgs e)
        {
                // Enable the save and cancel buttons to allow the user to save or cancel changes
                saveButton.Enabled = cancelButton.Enabled = true;

                m_Plugin.HasChanges = true;
        }

        private void controlCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checkbox events raised while controls are being loaded are ignored, so programmatic
            // loads are not recorded as edits.
            if (!controlLoadInProgress)
            {
                CheckBox objChkBox = sender as CheckBox;
                if (objChkBox != null)
                {
                    if (TrackChangeControl(objChkBox))
                    {
                        m_ControlChanged = true;
                        EnableButtons();
                    }

                }
            }
        }

        /// <summary>
        /// Records the master edit, stores the new state in enableBASControl, then rebuilds the
        /// whole panel so every row and select button picks up the new enabled state.
        /// </summary>
        private void masterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                CheckBox objChkBox = sender as CheckBox;
                if (objChkBox != null)
                {
                    m_ControlChanged = TrackMasterControl(objChkBox);
                    if (m_ControlChanged)
                    {
                        EnableButtons();
                    }
                    enableBASControl = objChkBox.Checked;
                    BuildBASControlPanel();
                }
            }
        }

        /// <summary>
        /// Checks every tagged checkbox in the clicked button's own group box. Each checkbox that
        /// actually changes raises controlCheckBox_CheckedChanged, which does the change tracking.
        /// </summary>
        private void selectAllClick(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                var objButton = sender as Button;
                if (objButton != null)
                {
                    var objParent = objButton.Parent as GroupBox;
                    if (objParent != null)
                    { 
                        foreach (var obj in objParent.Controls)
                        {
                            if (obj is CheckBox)
                            {
                                var objChkBox = obj as CheckBox;
                                if (objChkBox.Tag != null)
                                {
                                        objChkBox.Checked = true;
                                    
                                }
                            }
                        }
                    }
                    // If the bulk change left no pending edits, for example when every box already
                    // matched the device, tracking is reset.
                    if (!changedKeyList.Any())
                    {
                        ResetChangeTracking();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of selectAllClick: clears every tagged checkbox in the button's group box and
        /// lets the per-checkbox handler track each change.
        /// </summary>
        private void unselectAllClick(object sender, EventArgs e)
        {
            if (!controlLoadInProgress)
            {
                var objButton = sender as Button;
                if (objButton != null)
                {
                    var objParent = objButton.Parent as GroupBox;
                    if (objParent != null)
                    {
                        foreach (var obj in objParent.Controls)
                        {
                            if (obj is CheckBox)
                            {
                                var objChkBox = obj as CheckBox;
                                if (objChkBox.Tag != null)
                                {
                                    objChkBox.Checked = false;

                                }
                            }
                        }
                    }
                    if (!changedKeyList.Any())
                    {
                        ResetChangeTracking();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the box now differs from the device. Because checked means in service,
        /// a difference shows as Checked equal to the stored out-of-service flag. Example: a point
        /// out of service (true) shows unchecked; checking it makes true == true, so the edit is
        /// recorded with out-of-service false.
        /// </summary>
        private bool TrackChangeControl(CheckBox checkBox)
        {
            bool success = false;
            string keyName = checkBox.Tag.ToString();

            if (checkBox != null && keyName != null)
            {
                success = checkBox.Checked == presentKeyList[keyName].Item2;
            }

            if (success)
            {
                checkBox.BackColor = changedColor;

                if (!changedKeyList.ContainsKey(keyName))
                {
                    // An existing entry is kept rather than overwritten. With two states, a second
                    // toggle returns the box to the device value and removes the entry instead.
                    changedKeyList.Add(keyName, new Tuple<string, bool>(presentKeyList[keyName].Item1.ToString(), !checkBox.Checked));
                }
            }
            else
            {
                checkBox.BackColor = Color.White;

                if (changedKeyList.ContainsKey(keyName))
                {
                    changedKeyList.Remove(keyName);
                }
            }

            // Once the last pending edit is undone, tracking is reset so the page no longer counts
            // as changed.
            if (!changedKeyList.Any())
            {
                ResetChangeTracking();
            }

            return success;
        }

        /// <summary>
        /// Compares the master checkbox against the live device value, not against presentKeyList,
        /// and records the new enable state itself (not inverted) under the master key.
        /// </summary>
        private bool TrackMasterControl(CheckBox checkBox)
        {
            bool success = false;
            if (checkBox != null)
            {
                IPointDevice device = (IPointDevice)m_Host.Device;
                string pointRootPath = deviceRole.GetPointUri(MASTER_KEY_NAME);
                TSmartValue devicePointResult = device.ReadSingleURI(pointRootPath + REL_DEFAULT_URI_FRAGMENT);
                
                success = !(checkBox.Checked == (bool)(devicePointResult.GetValue()));
            }

            if (success)
            {
                checkBox.BackColor = changedColor;

                if (!changedKeyList.ContainsKey(MASTER_KEY_NAME))
                {
                    // Relies on the master key also being in presentKeyList, which needs it listed
                    // in keyList.xml and present on the device.
                    changedKeyList.Add(MASTER_KEY_NAME, new Tuple<string, bool>(presentKeyList[MASTER_KEY_NAME].Item1.ToString(), checkBox.Checked));
                }
            }
            else
            {
                checkBox.BackColor = Color.White;

                if (changedKeyList.ContainsKey(MASTER_KEY_NAME))
                {
                    changedKeyList.Remove(MASTER_KEY_NAME);
                }
            }

            return success;

        }

        #endregion

        #region Key List Methods

        private void BuildKeyListForDevice()
        {
            // Replacing changedKeyList here drops every pending edit; callers rebuild the panel
            // after this.
            changedKeyList = new Dictionary<string, Tuple<string, bool>>();
            PopulateSourceKeyList();
            presentKeyList.Clear();

            IPointDevice device = (IPointDevice)m_Host.Device;

            foreach (Tuple<string, string, bool> point in sourceKeyList)
            {
                // A key is kept only if the role defines it and the device resolves its point URI.
                // For duplicate keys in keyList.xml the first entry wins.
                if (deviceRole != null && deviceRole.HasRoleKey(point.Item1))
                {
                    IPointBase keyNameTester = device.Points.GetPoint(deviceRole.GetPointUri(point.Item1));
                    if (keyNameTester != null && !presentKeyList.ContainsKey(point.Item1))
                    {
                        presentKeyList.Add(point.Item1, new Tuple<string, bool, bool>(keyNameTester.PointStatusInfo.Name, keyNameTester.PointStatusInfo.OutOfService, point.Item3));
                    }
                }
            }
        }

        private void PopulateSourceKeyList()
        {
            sourceKeyList = new List<Tuple<string, string, bool>>();
            XmlDocument xd = new XmlDocument();
            // A null resolver stops the document from loading external resources such as DTDs
            // while the file is parsed.
            xd.XmlResolver = null;
            try
            {
                // The relative name is resolved against the process's current directory.
                xd.Load("keyList.xml");
            }
            catch (Exception)
            {
                // Any load failure, including malformed XML, is reported as a missing key list
                // file.
                throw (new System.IO.FileNotFoundException("Could not populate key list, please verify keyList is present."));
            }

            foreach (XmlNode node in xd.SelectNodes("/keyNameList/point"))
            {
                // Each point node needs KeyName, DisplayName and Sensor attributes. A missing one
                // throws InvalidOperationException, and a Sensor value other than true or false
                // (any case) makes bool.Parse throw.
                sourceKeyList.Add(new Tuple<string,string,bool>(ExtractAttributeFromNode(node, "KeyName"), ExtractAttributeFromNode(node, "DisplayName"), bool.Parse(ExtractAttributeFromNode(node, "Sensor"))));
            }

        }

        /// <summary>
        /// Returns the attribute's value, or throws when the node has no attributes or lacks this
        /// one; an empty attribute value is returned as is.
        /// </summary>
        private static string ExtractAttributeFromNode(XmlNode node, string attribute)
        {
            if (node.Attributes != null)
            {
                var attrib = node.Attributes[attribute];
                if (attrib != null)
                {
                    return attrib.Value;
                }
            }
            throw (new InvalidOperationException("Attribute " + attribute + " not found."));
        }

        #endregion

    }
}
