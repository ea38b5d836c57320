using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using SkinControls;
using Melremex.TTU.Data;
using Functions.Utilities;


namespace Plugin_Settings_UC400_Base_Module_Config
{
    /// <summary>
    /// The generic <see cref="SaveChangesTracker"/> to track the completion progress of operations. 
    /// </summary>
    public partial class SaveChangesTracker : Form
    {
        #region Constructors
        public SaveChangesTracker(IPointDevice a_device)
        {
            try
            {
                m_device = a_device;
                InitializeComponent();
                this.workProgressBar.Visible = true;
                this.progressLabel.Visible = true;
                closeButton.Enabled = true;
                if (m_device is IUC600Device)
                {
                    int delta = 20;
                    this.Height += delta;
                    this.statusPanel.Height += delta;
                    this.statusDataGridView.Height += delta;
             
                }
            }
            catch (Exception ex)
            {
                m_log.writeLog(string.Format("SaveChangesTracker() - {0}", ex.Message), LogType.FILE);
            }
        }
        #endregion


        #region Public Methods
        private void CreateDisplayData()
        {
            System.Data.DataSet statusDataSet = new DataSet();
            m_saveChangesDT = new DataTable("controllerSettingsData");
            m_saveChangesDT.Columns.Add(new DataColumn("Operation", typeof(string)));
            m_saveChangesDT.Columns.Add(new DataColumn("Status", typeof(string)));

            if (m_device is Melremex.TTU.Data.IUC600Device)
            {
                DataRow dtime = m_saveChangesDT.NewRow();
                dtime["Operation"] = "Date and Time";
                dtime["Status"] = "Not Started";
                m_saveChangesDT.Rows.Add(dtime);
            }
            DataRow ai = m_saveChangesDT.NewRow();
            ai["Operation"] = "Saving Protocol Info";
            ai["Status"] = "Not Started";
            m_saveChangesDT.Rows.Add(ai);

            DataRow ao = m_saveChangesDT.NewRow();
            ao["Operation"] = "Converting Analog Points";
            ao["Status"] = "Not Started";
            m_saveChangesDT.Rows.Add(ao);

            DataRow datalog = m_saveChangesDT.NewRow();
            datalog["Operation"] = "Converting Datalogs";
            datalog["Status"] = "Not Started";
            m_saveChangesDT.Rows.Add(datalog);

            DataRow dataRow = m_saveChangesDT.NewRow();
            dataRow["Operation"] = "Converting Hardware Points";
            dataRow["Status"] = "Not Started";
            m_saveChangesDT.Rows.Add(dataRow);

            DataRow msv = m_saveChangesDT.NewRow();
            msv["Operation"] = "Converting Multistate Points";
            msv["Status"] = "Not Started";
            m_saveChangesDT.Rows.Add(msv);

       
            m_saveChangesDT.AcceptChanges();
            statusDataSet.Tables.Add(m_saveChangesDT);
            statusDataGridView.DataSource = statusDataSet.Tables["controllerSettingsData"];
            m_saveChangesDT.AcceptChanges();
        }

        public void UpdateProgress(int a_progressLevel, string a_msg)
        {
            workProgressBar.Visible = true;
            progressLabel.Visible = true;
            progressLabel.Text = a_msg;
            if (!(a_progressLevel > 100))
                workProgressBar.Value = a_progressLevel;

            if (a_progressLevel == 100)
            {
                (actionPanel.Controls["btnClose"] as BitmapButton).Enabled = true;

                if (!(a_msg.Contains("Error"))) 
                {
                    foreach (DataRow row in m_saveChangesDT.Rows)
                        row["Status"] = "Completed";
                }
                m_saveChangesDT.AcceptChanges();
                workProgressBar.Visible = false;
            }
            else if (a_progressLevel >= 85)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Converting Hardware Points'");
                rows[0]["Status"] = "Completed";
                m_saveChangesDT.AcceptChanges();

                rows = m_saveChangesDT.Select("Operation = 'Converting Multistate Points'");
                rows[0]["Status"] = "In Progress...";
                m_saveChangesDT.AcceptChanges();

            }
            else if (a_progressLevel >= 70)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Converting Hardware Points'");
                rows[0]["Status"] = " In Progress... ";
                m_saveChangesDT.AcceptChanges();

                rows = m_saveChangesDT.Select("Operation = 'Converting Analog Points'");
                rows[0]["Status"] = " Completed ";
                m_saveChangesDT.AcceptChanges();

                rows = m_saveChangesDT.Select("Operation = 'Converting Datalogs'");
                rows[0]["Status"] = " Completed ";
                m_saveChangesDT.AcceptChanges();

            }
            else if (a_progressLevel >= 40)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Converting Datalogs'");
                rows[0]["Status"] = " In Progress... ";
                m_saveChangesDT.AcceptChanges();

            }
            else if (a_progressLevel >= 20)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Converting Analog Points'");
                rows[0]["Status"] = " In Progress...";
                m_saveChangesDT.AcceptChanges();

            }
            else if (a_progressLevel >= 10)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Saving Protocol Info'");
                rows[0]["Status"] = " Completed ";
                m_saveChangesDT.AcceptChanges();
            }
            else if(a_progressLevel >= 5 && m_device is Melremex.TTU.Data.IUC600Device)
            {
                DataRow[] rows = m_saveChangesDT.Select("Operation = 'Date and Time'");
                rows[0]["Status"] = " Completed ";
                m_saveChangesDT.AcceptChanges();
            }

        }
        #endregion


        #region Events

        private void SaveChangesTracker_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Remove the close button from the form
                IntPtr hMenu = GetSystemMenu(this.Handle, false);
                int menuItemCount = GetMenuItemCount(hMenu);
                RemoveMenu(hMenu, menuItemCount - 1, MF_BYPOSITION);

                // Change the cursor to Wait
                this.Cursor = Cursors.WaitCursor;

                // Disable close button
                this.closeButton.Enabled = false;

                // Process Data and Continue
                CreateDisplayData();
                progressLabel.Visible = true;
                this.Cursor = Cursors.Default;
            }

            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                m_log.writeLog(string.Format("SaveChangesTracker - {0}", ex.Message), LogType.FILE);
            }
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
