/*
 * Exports data: WriteXML saves a DataSet to an XML file with its schema.
 * CreateTabDelimitedTextFile asks the user for a file and turns each table bound to a DataGrid
 * into tab-separated text through TableToString. SaveDataGridData then writes that text, either
 * overwriting the file or appending to it, and offers to open the result in Notepad.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace Functions.Utilities
{
    public static class Utilities_DataGrid
    {
        #region Public Functions
        /// <summary>
        /// Saves the data in a dataset to an XML file on the disk.
        /// </summary>
        /// <param name="ds">
        /// A <see cref="DataSet"/>
        /// </param>
        /// <param name="xmlFileName">
        /// A <see cref="System.String"/>
        /// </param>
        public static void WriteXML(DataSet ds, String xmlFileName)
        {
            if (ds == null) return;
            // WriteSchema puts the schema before the data, so ReadXml can rebuild the tables with
            // their column types.
            ds.WriteXml(xmlFileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Writes a DataSet out to a file with tabs.
        /// </summary>
        /// <param name="dg"></param>
        /// <param name="fileName"></param>
        public static void CreateTabDelimitedTextFile(DataGrid dg, string fileName, Boolean IsAppendToFile)
        {
            if (dg == null) return;
            if (fileName == null) return;

            SaveFileDialog dialog = new SaveFileDialog();

            dialog.InitialDirectory = Application.StartupPath;
            dialog.Filter = "Text Files (*.txt)|*.txt| All files (*.*)|*.*";
            dialog.RestoreDirectory = true;
            dialog.Title = "Export to File";
            dialog.CheckFileExists = false;

            dialog.FileName = fileName;
            // FilterIndex counts from 1, so 2 preselects "All files".
            dialog.FilterIndex = 2;
            // When appending, no overwrite warning is shown, because the existing file is extended
            // rather than replaced.
            if (IsAppendToFile) dialog.OverwritePrompt = false;
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                DataTable tbl = null;

                if (dg.DataSource != null)
                {
                    // Exact type comparison: an object of a class derived from DataSet or
                    // DataTable matches neither branch, and nothing is written.
                    if (dg.DataSource.GetType() == typeof(DataSet))
                    {
                        DataSet ds = (DataSet)dg.DataSource;
                        if (ds.Tables.Count > 0)
                        {
                            StringBuilder dgData = new StringBuilder(String.Empty);

                            foreach (DataTable data in ds.Tables)
                            {
                                dgData.Append(TableToString(data, dg));
                                // Two line breaks separate one table's text from the next.
                                dgData.Append("\r\n\r\n");  // adds a CR/LF to the end of each table's data.
                            }
                            if (dgData.ToString() != String.Empty) SaveDataGridData(dgData.ToString(), dialog.FileName, IsAppendToFile);
                        }
                    }
                    else
                    {
                        if (dg.DataSource.GetType() == typeof(DataTable)) tbl = (DataTable)dg.DataSource;
                        if (tbl != null) SaveDataGridData(TableToString(tbl, dg), dialog.FileName, IsAppendToFile);
                    }
                }
            }
        }
        #endregion // Public Functions

        #region Private Functions
        /// <summary>
        /// Requires a grid table style whose mapping name equals the table name; the number of its
        /// column styles sets how many leading table columns are exported, by position.
        /// </summary>
        private static String TableToString(DataTable dt, DataGrid dg)
        {
            StringBuilder sb = new StringBuilder(dt.TableName + "\r\n");
            String sTab = String.Empty;

            int ColumnCount = dg.TableStyles[dt.TableName].GridColumnStyles.Count;

            // An empty table gives its name followed by a "Table was empty!" line instead of a
            // header.
            if (dt.Rows.Count > 0)       // is there any data in the Table?
            {
                #region Header Labels
                for (int i = 0; i < ColumnCount; i++)
                {
                    DataColumn dc = dt.Columns[i];

                    // Guid and byte[] columns are left out. sTab is empty until the first written
                    // value, so tabs only fall between values; for example, Id (Guid), Name and
                    // Age give "Name\tAge".
                    if (dc.DataType != typeof(System.Guid))
                        if (dc.DataType != typeof(Byte[]))
                        {
                            sb.Append(sTab + dc.ColumnName);
                            sTab = "\t";
                        }
                }
                #endregion

                sb.Append("\r\n");

                #region Table columns data
                foreach (DataRow dr in dt.Rows)
                {
                    // Reset for each row so that no row starts with a tab.
                    sTab = String.Empty;
                    for (int i = 0; i < ColumnCount; i++)
                    {
                        DataColumn dc = dt.Columns[i];

                        if (dc.DataType != typeof(System.Guid))
                            if (dc.DataType != typeof(Byte[]))
                            {
                                // A DBNull value writes only the separator, so later values stay
                                // under their headers.
                                if (!Convert.IsDBNull(dr[dc.ColumnName]))
                                    sb.Append(sTab + dr[dc.ColumnName]);
                                else
                                    sb.Append(sTab ?? "");

                                sTab = "\t";
                            }
                    }
                    sb.Append("\r\n");
                }
                #endregion
            }
            else
                sb.Append("\r\n---> Table was empty!");

            return sb.ToString();
        }

        private static void SaveDataGridData(String strData, String strFileName, Boolean IsAppendToFile)
        {
            TextWriter writer = null;

            try
            {
                FileStream fStream;

                // An existing file is appended to or emptied and rewritten; a new file is created.
                if (File.Exists(strFileName))
                {
                    // Check to see if we need to append to the file (i.e. add to end of file
                    if (IsAppendToFile)
                        fStream = new FileStream(strFileName, FileMode.Append);
                    else
                    {
                        // just open the file, and reset the length to 0.  i.e. writing over it.
                        fStream = new FileStream(strFileName, FileMode.Open);
                        // SetLength(0) cuts the old contents, so a shorter export leaves no
                        // trailing text behind.
                        fStream.SetLength(0);
                    }
                }
                else
                {
                    fStream = new FileStream(strFileName, FileMode.Create);
                }

                writer = new StreamWriter(fStream);

                writer.Write(strData);
            }
            finally
            {
                // Writer is null only when opening the file failed; that exception still
                // propagates after this block, and no message is shown.
                if (writer != null)
                {
                    writer.Flush();
                    // Closing the writer also closes the FileStream underneath it.
                    writer.Close();

                    if (MessageBox.Show("DataGrid Data has been saved to: " + strFileName + "\n\nDo you want to launch NotePad to view the file?", 
                        "Save DataGrid Data As", 
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The path is quoted so Notepad gets it as one argument even when it
                        // contains spaces.
                        Utilities_App.launchApp(Application.StartupPath, "notepad.exe", "\"" + strFileName + "\"");
                    }
                }
            }
        }
        #endregion // Private Functions

    }
}
