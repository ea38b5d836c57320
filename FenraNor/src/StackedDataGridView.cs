/*
 * Shows several data sources as a vertical stack of collapsible sections that share one column
 * header strip at the top. Tables and PointsList hold the sources, and their change events make
 * addTables and addLists build one section per new source and remove the sections whose source has
 * left. Each section is a CustomDataGridView with its own headers hidden, and its columns are
 * built from Columns. The header grid is where users resize and sort, and those changes are copied
 * to every grid in dataGrids; a thin line is drawn on the form while a column border is dragged.
 * addAllColumns reads each column's width from the header column of the same name, so Columns
 * needs to be filled before sources are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using FenraNor.Properties;

namespace FenraNor
{
    /// <summary>
    /// Specifies a usercontrol like Grid view.
    /// </summary>
    [DesignerSerializer(typeof(StackedDataGridSerializer), typeof(CodeDomSerializer))]
    [DefaultProperty("Columns")]
    public class StackedDataGridView : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Set only between ISupportInitialize.BeginInit and EndInit, the span in which
        /// designer-generated code sets properties.
        /// </summary>
        internal bool intializing;
        private StackedDataGridColumnCollection _Columns;
        private StackedDataGridTableCollection _Tables;
        private StackedDataGridListCollection _PointsList;
        /// <summary>
        /// Handler types for this control's four events; the sender and arguments are passed on
        /// unchanged from the section grid that raised the grid event.
        /// </summary>
        public delegate void RowSelectChangedHandler(object sender, EventArgs e);
        public delegate void CellContentClickHandler(object sender, DataGridViewCellEventArgs e);
        public delegate void CellContentDoubleClickHandler(object sender, DataGridViewCellEventArgs e);
        public delegate void ToolTipDisplayHandler(object sender, DataGridViewCellToolTipTextNeededEventArgs e);
        /// <summary>
        /// Sources and columns that already have UI built for them. The add methods skip anything
        /// listed here, and the remove paths compare these lists against the public collections to
        /// find what has left.
        /// </summary>
        List<StackedDataGridTable> existingTables = new List<StackedDataGridTable>();
        List<StackedDataGridList> existingLists = new List<StackedDataGridList>();
        List<StackedDataGridColumn> existingColumns = new List<StackedDataGridColumn>();
        /// <summary>
        /// Holds one section grid per table or list, in the order the sections were added; header
        /// width changes and sorts are pushed to each of these.
        /// </summary>
        List<DataGridView> dataGrids = new List<DataGridView>();

        /// <summary>
        /// Read only when a section grid is created, through the cell style builders, so changing
        /// it later leaves existing sections with their old selection colors.
        /// </summary>
        private bool _StackedDataGridRowSelectEnable;

        private CustomDataGridView dataGridViewHeaders;
        private CustomPanel customPanel1;
        private CustomPanel pnlContent;
        private FlowLayoutPanel flowLayoutPanel1;
        private IContainer components = null;

        /// <summary>
        /// Raised when selected row is changed.
        /// </summary>
        public event RowSelectChangedHandler RowSelectChanged;

        /// <summary>
        /// Stores the first selected row of the sending grid as the row scrollToSelectedRow scrolls
        /// to, then raises RowSelectChanged. The cast holds because only section grids call this.
        /// _SelectedRow is refreshed only while RowSelectChanged has at least one handler.
        /// </summary>
        protected virtual void OnRowSelectChanged(object sender, EventArgs e)
        {

            if (RowSelectChanged != null)
            {
                DataGridView g = (DataGridView)sender;
                if (g.SelectedRows.Count != 0)
                    _SelectedRow = g.SelectedRows[0];

                RowSelectChanged(sender, e);
            }
        }

        /// <summary>
        /// Raised when the contents of any cell is clicked.
        /// </summary>
        public event CellContentClickHandler CellContentClick;

        protected virtual void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CellContentClick != null)
                CellContentClick(sender, e);
        }

        /// <summary>
        /// Raised when the any cell is clicked.
        /// </summary>
        public event CellContentDoubleClickHandler CellContentDoubleClick;

        /// <summary>
        /// Raised from each section grid's CellDoubleClick, so it fires for a double click anywhere
        /// in a cell, not only on the cell's content.
        /// </summary>
        protected virtual void OnCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CellContentDoubleClick != null)
                CellContentDoubleClick(sender, e);
        }

        /// <summary>
        /// Forwards each section grid's CellToolTipTextNeeded event, so a handler can set
        /// e.ToolTipText for the cell.
        /// </summary>
        public event ToolTipDisplayHandler CellToolTipNeeded;

        protected virtual void OnCellToolTipNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (CellToolTipNeeded != null)
                CellToolTipNeeded(sender, e);
        }


        /// <summary>
        /// Created on first access, so this getter never returns null; ShouldSerializeColumns
        /// depends on that.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(StackedDataGridColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue(null), Description("Contains all the columns.")]
        public StackedDataGridColumnCollection Columns
        {
            get
            {
                if (_Columns == null)
                {
                    _Columns = new StackedDataGridColumnCollection(this);
                }
                return _Columns;
            }
        }


        [Browsable(false)]
        [Description("Contains all the tables.")]
        public StackedDataGridTableCollection Tables
        {
            get
            {
                if (_Tables == null)
                {
                    _Tables = new StackedDataGridTableCollection(this);
                }
                return _Tables;
            }
        }

        [Browsable(false)]
        [Description("Contains all the Lists.")]
        public StackedDataGridListCollection PointsList
        {
            get
            {
                if (_PointsList == null)
                {
                    _PointsList = new StackedDataGridListCollection(this);
                }
                return _PointsList;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy. Callers see sections added or removed later,
        /// and any change they make to it alters which grids receive header widths and sorts.
        /// </summary>
        [Browsable(false)]
        [Description("Gets the list of data grids in the control.")]
        public List<DataGridView> DataGrids
        {
            get
            {
                return dataGrids;
            }
        }

        [Browsable(true)]
        [Description("Enable row selection highlight.")]
        public bool StackedDataGridRowSelectEnable
        {
            get
            {
                return _StackedDataGridRowSelectEnable;
            }
            set
            {
                _StackedDataGridRowSelectEnable = value;
            }
        }

        /// <summary>
        /// Set to true by dgw_Click when any section grid is clicked.
        /// </summary>
        [Browsable(false)]
        public bool GridClicked
        {
            get
            {
                return _GridClicked;
            }
        }

        [Browsable(false)]
        [Description("Gets the header grid")]
        public CustomDataGridView HeaderGrid
        {
            get { return dataGridViewHeaders; }
        }

        /// <summary>
        /// The row last reported through a section grid's selection or click; scrollToSelectedRow
        /// scrolls to it.
        /// </summary>
        private DataGridViewRow _SelectedRow;
        /// <summary>
        /// Sum of the ancestor locations from calculateOffsetInForm, used to place the resize line
        /// in form coordinates.
        /// </summary>
        private Point pnlOffset;
        /// <summary>
        /// Direction of a pending sort requested through sort(), applied at Load.
        /// </summary>
        private ListSortDirection sortColDirection;

        public StackedDataGridView()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);

            // Events are wired only outside design mode, so in the designer the collections can
            // change without any sections being built.
            if (!DesignMode)
            {
                // These collection handlers are what build and tear down the sections.
                Tables.CollectionChanged += Tables_CollectionChanged;
                PointsList.CollectionChanged += Lists_CollectionChanged;
                Columns.CollectionChanged += Columns_CollectionChanged;

                flowLayoutPanel1.Resize += flowLayoutPanel1_Resize;
                dataGridViewHeaders.ColumnWidthChanged += dataGridViewHeaders_ColumnWidthChanged;
                dataGridViewHeaders.ColumnHeaderMouseClick += dataGridViewHeaders_Sorted;
                dataGridViewHeaders.MouseDown += dataGridViewHeaders_MouseDown;
                dataGridViewHeaders.MouseMove += dataGridViewHeaders_MouseMove;
                dataGridViewHeaders.MouseUp += dataGridViewHeaders_MouseUp;

                pnl.MouseUp += pnl_MouseUp;
                Load += StackedDataGridView_Load;

                // pnl is the 2-pixel resize line shown while a header column border is dragged. It
                // starts hidden and sits on the form only during a drag.
                pnl.BackColor = Color.FromArgb(215, 215, 215);
                pnl.Size = new Size(2, Size.Height);
                pnl.Visible = false;

                // pnl2 is a small marker that scrollToSelectedRow moves into a grid, so the outer
                // panel has a control to scroll to.
                pnl2.Size = new Size(5, 5);
                pnl2.Name = "pnl2";
                pnl2.Visible = false;
            }
        }

        /// <summary>
        /// Applies the sort requested through sort() once the control loads, then spreads it to the
        /// sections through dataGridViewHeaders_Sorted. If sortColIdx is still -1, nothing happens.
        /// Example: with 3 header columns, sort(1, Descending) sorts header column 1 descending,
        /// and then each section with rows.
        /// </summary>
        private void StackedDataGridView_Load(object sender, EventArgs e)
        {
            if (sortColIdx != -1 && sortColIdx < dataGridViewHeaders.Columns.Count)
            {
                dataGridViewHeaders.Sort(dataGridViewHeaders.Columns[sortColIdx], sortColDirection);
                dataGridViewHeaders_Sorted(this, e);
            }
        }


        private bool _GridClicked = false;
        Panel pnl = new Panel();
        private Panel pnl2 = new Panel();
        /// <summary>
        /// -1 means no sort has been requested; otherwise it is a column index set by sort() or by
        /// the last header sort.
        /// </summary>
        private int sortColIdx = -1;
        /// <summary>
        /// Direction of the header's current sort, reused by RetainSortOrder.
        /// </summary>
        private ListSortDirection sortOrder;

        void ISupportInitialize.BeginInit()
        {
            intializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            intializing = false;
        }

        /// <summary>
        /// Adds a header column for each entry of Columns not yet listed in existingColumns, so
        /// repeated change events add each column only once.
        /// </summary>
        private void addColumns(CustomDataGridView grid)
        {
            for (int j = 0; j < Columns.Count; j++)
            {
                if (!existingColumns.Contains(Columns[j]))
                {
                    DataGridViewColumn col;

                    col = getColumn(Columns[j]);
                    grid.Columns.Add(col);

                    existingColumns.Add(Columns[j]);
                }
            }

        }

        /// <summary>
        /// Builds the full column set for a new section grid. Every column except the last copies
        /// its width from the header column of the same name, which must already exist. The last
        /// column fills the remaining width and has no divider. After that comes type-specific
        /// setup: Override and the two image-pair types get their images, CheckBox columns become
        /// editable, and Button columns show their heading as text.
        /// </summary>
        private void addAllColumns(CustomDataGridView grid)
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            for (int j = 0; j < Columns.Count; j++)
            {
                DataGridViewColumn col;

                col = getColumn(Columns[j]);
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                if (j == Columns.Count - 1)
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    col.DividerWidth = 0;
                }
                else
                   col.Width = dataGridViewHeaders.Columns[col.Name].Width; 

                if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.Override)
                {
                    ((DataGridViewImageButtonColumn)col).ButtonImageNormal = Resources.icon_manual_override;
                    style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    col.DefaultCellStyle = style;
                    grid.Columns.Add(col);

                }
                else
                    if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.Alarm)
                    {

                        ((DataGridViewValueImagePairsColumn)(col)).Image1 = Resources.icon_tree_alarm_unknown;
                        ((DataGridViewValueImagePairsColumn)(col)).Image1Text = "0";

                        ((DataGridViewValueImagePairsColumn)(col)).Image2 = Resources.icon_tree_alarm_immediate;
                        ((DataGridViewValueImagePairsColumn)(col)).Image2Text = "1";

                        ((DataGridViewValueImagePairsColumn)(col)).Image3 = Resources.icon_tree_alarm_warning;
                        ((DataGridViewValueImagePairsColumn)(col)).Image3Text = "2";

                        ((DataGridViewValueImagePairsColumn)(col)).Image4 = Resources.icon_tree_alarm_lowpriority;
                        ((DataGridViewValueImagePairsColumn)(col)).Image4Text = "3";

                        ((DataGridViewValueImagePairsColumn)(col)).Image5 = Resources.icon_tree_alarm_normal;
                        ((DataGridViewValueImagePairsColumn)(col)).Image5Text = "4";

                        ((DataGridViewValueImagePairsColumn)(col)).Image6 = Resources.alarm_immediate_16_inactive;
                        ((DataGridViewValueImagePairsColumn)(col)).Image6Text = "5";

                        ((DataGridViewValueImagePairsColumn)(col)).Image7 = Resources.alarm_warning_16_inactive;
                        ((DataGridViewValueImagePairsColumn)(col)).Image7Text = "6";

                        ((DataGridViewValueImagePairsColumn)(col)).Image8 = Resources.alarm_lowpriority_16_inactive;
                        ((DataGridViewValueImagePairsColumn)(col)).Image8Text = "7";

                        ((DataGridViewValueImagePairsColumn)(col)).Image9 = Resources.alarm_normal_16_inactive;
                        ((DataGridViewValueImagePairsColumn)(col)).Image9Text = "8";

                        col.DefaultCellStyle = style;
                        grid.Columns.Add(col);
                    }
                    else
                        if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.BindStatus)
                        {
                            ((DataGridViewValueImagePairsColumn)(col)).Image1 = Resources.icon_LLID_greencircle;
                            ((DataGridViewValueImagePairsColumn)(col)).Image1Text = "0";

                            ((DataGridViewValueImagePairsColumn)(col)).Image2 = Resources.icon_LLID_redsquare;
                            ((DataGridViewValueImagePairsColumn)(col)).Image2Text = "1";

                            ((DataGridViewValueImagePairsColumn)(col)).Image3 = Resources.icon_LLID_yellowtriangle;
                            ((DataGridViewValueImagePairsColumn)(col)).Image3Text = "2";

                            ((DataGridViewValueImagePairsColumn)(col)).Image4 = Resources.icon_LLID_redx;
                            ((DataGridViewValueImagePairsColumn)(col)).Image4Text = "3";

                            ((DataGridViewValueImagePairsColumn)(col)).Image5 = Resources.icon_LLID_circles;
                            ((DataGridViewValueImagePairsColumn)(col)).Image5Text = "4";

                            col.DefaultCellStyle = style;
                            grid.Columns.Add(col);
                        }
                        else
                            if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.CheckBox)
                            {
                                // getColumn makes every column read-only, so check box columns are
                                // switched back here to let users tick them.
                                col.DefaultCellStyle = style;
                                col.ReadOnly = false;
                                grid.Columns.Add(col);
                            }
                            else
                                if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.Button)
                                {
                                    ((DataGridViewButtonColumn)col).DefaultCellStyle.NullValue = null;
                                    ((DataGridViewButtonColumn)col).Text = Columns[j].ColumnHeading;
                                    ((DataGridViewButtonColumn)col).UseColumnTextForButtonValue = true;
                                    ((DataGridViewButtonColumn)col).Width = Columns[j].Width;
                                    if (string.IsNullOrEmpty(Columns[j].Name))
                                        ((DataGridViewButtonColumn)col).Name = Columns[j].ColumnHeading;

                                    grid.Columns.Add(col);
                                }
                                else
                                    if (Columns[j].ColumnType == StackedDataGridViewColumnTypes.Image)
                                    {
                                        ((DataGridViewImageColumn)col).DefaultCellStyle.NullValue = null;
                                        grid.Columns.Add(col);
                                    }
                                    else
                                    {
                                        grid.Columns.Add(col);
                                    }

            }
        }

        /// <summary>
        /// Copies the heading, bound column and visibility into a new grid column of the matching
        /// type, and uses BoundColumn as the name when Name is empty. A Width of 0 means fill:
        /// Width 120 gives a fixed 120-pixel column, while Width 0 shares the leftover space. Every
        /// column starts read-only with a 2-pixel divider.
        /// </summary>
        private DataGridViewColumn getColumn(StackedDataGridColumn col)
        {
            DataGridViewColumn dataGridViewColumn = getTypedColumnInstance(col);
            dataGridViewColumn.HeaderText = col.ColumnHeading;
            dataGridViewColumn.DataPropertyName = col.BoundColumn;
            if (string.IsNullOrEmpty(col.Name))
                dataGridViewColumn.Name = dataGridViewColumn.DataPropertyName;
            else
                dataGridViewColumn.Name = col.Name;
            dataGridViewColumn.ReadOnly = true;
            dataGridViewColumn.DividerWidth = 2;

            if (col.Width != 0)
            {
                dataGridViewColumn.Width = col.Width;
                dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
            }
            else
                dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dataGridViewColumn.Visible = col.Visible;

            return dataGridViewColumn;
        }

        /// <summary>
        /// Alarm and BindStatus share one column class and differ only in the images addAllColumns
        /// assigns. Any type not matched here gets a text box column.
        /// </summary>
        private DataGridViewColumn getTypedColumnInstance(StackedDataGridColumn col)
        {
            if (col.ColumnType == StackedDataGridViewColumnTypes.TextBox)
                return new DataGridViewTextBoxColumn();
            else
                if (col.ColumnType == StackedDataGridViewColumnTypes.CheckBox)
                    return new DataGridViewCheckBoxColumn();
                else
                    if (col.ColumnType == StackedDataGridViewColumnTypes.Override)
                        return new DataGridViewImageButtonColumn();
                    else
                        if (col.ColumnType == StackedDataGridViewColumnTypes.Alarm)
                            return new DataGridViewValueImagePairsColumn();
                        else
                            if (col.ColumnType == StackedDataGridViewColumnTypes.BindStatus)
                                return new DataGridViewValueImagePairsColumn();
                            else
                                if (col.ColumnType == StackedDataGridViewColumnTypes.Button)
                                    return new DataGridViewButtonColumn();
                                else
                                    if (col.ColumnType == StackedDataGridViewColumnTypes.Image)
                                        return new DataGridViewImageColumn();
                                    else
                                        return new DataGridViewTextBoxColumn();

        }

        /// <summary>
        /// Builds a collapsible section for each table not yet shown, holding a grid bound to the
        /// table's DataTable, and appends it to the flow panel. Only the first table ever added
        /// opens expanded; adding three tables at once leaves the second and third collapsed. The
        /// check is on existingTables, so the first list section is decided separately in addLists.
        /// </summary>
        private void addTables()
        {
            if (Tables.Count == 0)
                return;

            for (int j = 0; j < Tables.Count; j++)
            {
                if (!existingTables.Contains(Tables[j]))
                {

                    CollapsablePanelSimple simpleCollapsablePanel = getNewCollapsablePanelSimple();

                    CustomDataGridView dgw = getNewDataGridView();
                    // AutoGenerateColumns is off, so binding before addAllColumns creates no
                    // columns of its own; only the columns from Columns appear.
                    dgw.DataSource = Tables[j].DataTable;
                    dgw.Font = Font;
                    addAllColumns(dgw);

                    simpleCollapsablePanel.Title = Tables[j].DataTableName;
                    if (simpleCollapsablePanel.Title == "")
                        simpleCollapsablePanel.Padding = new Padding(1, 0, 1, 1);
                    simpleCollapsablePanel.Controls.Add(dgw);

                    dataGrids.Add(dgw);
                    flowLayoutPanel1.Controls.Add(simpleCollapsablePanel);
                    simpleCollapsablePanel.PanelState = existingTables.Count == 0 ? CollapsablePanelState.Expanded : CollapsablePanelState.Collapsed;
                    existingTables.Add(Tables[j]);
                }
            }
        }

        /// <summary>
        /// Works like addTables but for PointsList entries. Each entry is itself the data source,
        /// and it is cast to StackedDataGridList for its name and for tracking.
        /// </summary>
        private void addLists()
        {
            if (PointsList.Count == 0)
                return;

            for (int j = 0; j < PointsList.Count; j++)
            {
                if (!existingLists.Contains((StackedDataGridList)PointsList[j]))
                {

                    CollapsablePanelSimple simpleCollapsablePanel = getNewCollapsablePanelSimple();

                    CustomDataGridView dgw = getNewDataGridView();
                    dgw.DataSource = PointsList[j];
                    dgw.Font = Font;
                    addAllColumns(dgw);

                    simpleCollapsablePanel.Title = ((StackedDataGridList)PointsList[j]).DataListName;
                    if (simpleCollapsablePanel.Title == "")
                        simpleCollapsablePanel.Padding = new Padding(1, 0, 1, 1);

                    simpleCollapsablePanel.Controls.Add(dgw);

                    dataGrids.Add(dgw);
                    flowLayoutPanel1.Controls.Add(simpleCollapsablePanel);
                    simpleCollapsablePanel.PanelState = existingLists.Count == 0 ? CollapsablePanelState.Expanded : CollapsablePanelState.Collapsed;
                    existingLists.Add((StackedDataGridList)PointsList[j]);
                }
            }
        }

        /// <summary>
        /// Creates a section panel as wide as the flow panel, using a bold copy of this control's
        /// font. It starts collapsed, and the caller sets the real state after adding it.
        /// </summary>
        private CollapsablePanelSimple getNewCollapsablePanelSimple()
        {
            CollapsablePanelSimple pnl = new CollapsablePanelSimple();
            pnl.AutoSize = true;
            pnl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            pnl.BackColor = flowLayoutPanel1.BackColor;
            pnl.Margin = new Padding(0);
            pnl.ForeColor = Color.White;
            pnl.Font = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            pnl.Width = flowLayoutPanel1.Width;
            pnl.PanelState = CollapsablePanelState.Collapsed;

            return pnl;
        }

        /// <summary>
        /// Creates a section grid. Its header row is hidden because dataGridViewHeaders shows the
        /// headings. Its scroll bars are off because pnlContent scrolls the whole stack, and its
        /// cell and selection events are routed to this control's handlers.
        /// </summary>
        private CustomDataGridView getNewDataGridView()
        {
            CustomDataGridView dgw = new CustomDataGridView();

            dgw.Margin = new Padding(0);

            dgw.AutoGenerateColumns = false;
            dgw.ColumnHeadersVisible = false;
            dgw.DataError += dgw_DataError;
            dgw.DataBindingComplete += dgw_DataBindingComplete;
            dgw.SelectionChanged += dgw_SelectionChanged;
            dgw.CellContentClick += dgw_CellContentClick;
            dgw.CellDoubleClick += dgw_CellDoubleClick;
            dgw.Click += dgw_Click;
            dgw.CellToolTipTextNeeded += dgw_CellToolTipTextNeeded;
            dgw.AllowUserToResizeRows = false;
            dgw.AllowUserToOrderColumns = false;
            dgw.ScrollBars = ScrollBars.None;
            dgw.AllowUserToResizeColumns = false;
            dgw.MultiSelect = false;
            dgw.StandardTab = true;
            dgw.Dock = DockStyle.Top;
            dgw.Width = flowLayoutPanel1.Width;
            dgw.GridColor = Color.White;
            dgw.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The styles are built per grid, so the selection colors follow
            // StackedDataGridRowSelectEnable as it stands at this moment.
            dgw.DefaultCellStyle = getDefaultCellStyle();
            dgw.AlternatingRowsDefaultCellStyle = getAlternatingRowsDefaultCellStyle();
            dgw.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            // Mono sizes rows without the cell padding, leaving no room for the text; the template
            // row holds it (under .NET the row sizing replaces this height).
            dgw.RowTemplate.Height += dgw.DefaultCellStyle.Padding.Vertical;

            dgw.MultiSelect = false;
            dgw.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            return dgw;
        }

        /// <summary>
        /// Handling the event and cancelling it keeps a bad cell value from coming out of the grid
        /// as an error.
        /// </summary>
        private void dgw_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //For Undefined exceptions
            e.Cancel = true;
        }

        private void dgw_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            OnCellContentDoubleClick(sender, e);
        }

        private void dgw_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            OnCellToolTipNeeded(sender, e);
        }

        private void dgw_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            OnCellContentClick(sender, e);
        }

        /// <summary>
        /// A click is treated as a selection change as well, so clicking the row that is already
        /// selected still raises RowSelectChanged.
        /// </summary>
        private void dgw_Click(object sender, EventArgs e)
        {
            _GridClicked = true;
            OnRowSelectChanged(sender, e);
        }

        private void dgw_SelectionChanged(object sender, EventArgs e)
        {
            OnRowSelectChanged(sender, e);
        }

        private DataGridViewCellStyle getDefaultCellStyle()
        {
            DataGridViewCellStyle DefaultCellStyle = new DataGridViewCellStyle();
            DefaultCellStyle.BackColor = Color.FromArgb(238, 239, 237);
            DefaultCellStyle.ForeColor = Color.Black;
            DefaultCellStyle.SelectionBackColor = _StackedDataGridRowSelectEnable ? Color.FromArgb(194, 214, 239) : Color.FromArgb(238, 239, 237);
            DefaultCellStyle.SelectionForeColor = Color.Black;
            DefaultCellStyle.Padding = new Padding(5, 3, 5, 3);

            return DefaultCellStyle;
        }

        private DataGridViewCellStyle getAlternatingRowsDefaultCellStyle()
        {
            DataGridViewCellStyle DefaultCellStyle = new DataGridViewCellStyle();
            DefaultCellStyle.BackColor = Color.White;
            DefaultCellStyle.ForeColor = Color.Black;
            DefaultCellStyle.SelectionBackColor = _StackedDataGridRowSelectEnable ? Color.FromArgb(194, 214, 239) : Color.White;
            DefaultCellStyle.SelectionForeColor = Color.Black;

            return DefaultCellStyle;
        }

        /// <summary>
        /// Sizes the grid to show all its rows without scrolling of its own; for example, 5 rows of
        /// 29 pixels give a 145-pixel grid. The first row's height is used for every row. With no
        /// rows the height is left unchanged. The selection is cleared so that no row shows as
        /// selected after binding.
        /// </summary>
        private void dgw_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            CustomDataGridView dgw = (CustomDataGridView)sender;
            if (dgw.Rows.Count > 0)
            {
                dgw.Height = dgw.Rows.Count * dgw.Rows[0].Height;
                dgw.ClearSelection();
            }

        }

        /// <summary>
        /// On Add, addTables builds only the missing sections. For any other action the loop walks
        /// existingTables from the end, because entries are removed inside it, and drops each table
        /// that is no longer in Tables together with its section.
        /// </summary>
        private void Tables_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                addTables();
            }
            else
            {
                for (int i = existingTables.Count - 1; i >= 0; i--)
                {
                    if (!Tables.Contains(existingTables[i]))
                    {
                        StackedDataGridTable t = existingTables[i];
                        // The loop breaks right after Remove because changing dataGrids during a
                        // foreach over it would break the enumeration. Disposing the grid's section
                        // takes it out of the flow panel; only removed, Mono would still paint it
                        // without a parent.
                        foreach (DataGridView c in dataGrids)
                        {
                            // The section is found by comparing each grid's DataSource with the
                            // table's DataTable; the grid's parent is the section panel.
                            if (c.DataSource == t.DataTable)
                            {
                                c.Parent.Dispose();
                                dataGrids.Remove(c);
                                break;
                            }
                        }
                        existingTables.Remove(t);
                    }
                }
            }
        }

        /// <summary>
        /// Same as Tables_CollectionChanged but for PointsList; here a grid matches when its
        /// DataSource is the list object itself.
        /// </summary>
        private void Lists_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {

            if (e.Action == CollectionChangeAction.Add)
            {
                addLists();
            }
            else
            {


                for (int i = existingLists.Count - 1; i >= 0; i--)
                {
                    if (!PointsList.Contains(existingLists[i]))
                    {
                        StackedDataGridList t = existingLists[i];
                        foreach (DataGridView c in dataGrids)
                        {
                            if (c.DataSource == t)
                            {
                                c.Parent.Dispose();
                                dataGrids.Remove(c);
                                break;
                            }
                        }
                        existingLists.Remove(t);
                    }
                }
            }


        }

        /// <summary>
        /// Any change to Columns, including a removal, only adds the header columns still missing;
        /// section grids that were already built are not touched.
        /// </summary>
        private void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            addColumns(dataGridViewHeaders);
        }


        /// <summary>
        /// Keeps every section as wide as the flow panel. The MinimumSize width is set as well, so
        /// the section's grow-and-shrink auto-sizing cannot narrow it below the panel width.
        /// </summary>
        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {

            foreach (Control pnl in flowLayoutPanel1.Controls)
            {
                if (pnl is CollapsablePanelSimple)
                {
                    CollapsablePanelSimple cps = (CollapsablePanelSimple)pnl;
                    cps.Width = flowLayoutPanel1.Width;
                    cps.MinimumSize = new Size(flowLayoutPanel1.Width, cps.MinimumSize.Height);
                }
            }
        }

        /// <summary>
        /// Copies every header column width to the column of the same name in each section (a
        /// button column with no Name is named by its heading there), and also to a column with
        /// that name plus "1" when one exists.
        /// </summary>
        private void dataGridViewHeaders_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            int idx = 0;
            foreach (DataGridViewColumn col in dataGridViewHeaders.Columns)
            {
                for (int i = 0; i < dataGrids.Count; i++)
                {
                    (dataGrids[i].Columns[col.Name] ?? dataGrids[i].Columns[col.HeaderText]).Width = col.Width;
                    // A section column whose name is the header name followed by "1" gets the same
                    // width.
                    if (dataGrids[i].Columns[col.Name + "1"] != null)
                        dataGrids[i].Columns[col.Name + "1"].Width = col.Width;                        
                }

                idx++;
            }

        }

        /// <summary>
        /// Applies the header's sort to every section that has rows. Grids with no rows are
        /// skipped. The direction is kept in sortOrder for RetainSortOrder, and the column index is
        /// kept in sortColIdx. Called after a header click and at Load, not from the header's
        /// Sorted event, which Mono does not raise for a grid without rows.
        /// </summary>
        private void dataGridViewHeaders_Sorted(object sender, EventArgs e)
        {
            // There is nothing to apply until the header has a sorted column.
            if (dataGridViewHeaders.SortedColumn == null)
                return;

            for (int i = 0; i < dataGrids.Count; i++)
            {
                sortOrder = (dataGridViewHeaders.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);

                // Grids with no rows are left unsorted.
                if (dataGrids[i].Rows.Count > 0)
                {
                    dataGrids[i].Sort(dataGrids[i].Columns[dataGridViewHeaders.SortedColumn.Name], sortOrder);
                    sortColIdx = dataGrids[i].Columns[dataGridViewHeaders.SortedColumn.Name].Index;
                }
            }
        }

        /// <summary>
        /// Reapplies the header's sorted column and sortOrder to each section that has rows, for
        /// example after a section's data has been reloaded. Any exception thrown while sorting,
        /// such as a section lacking that column, is caught and discarded.
        /// </summary>
        public void RetainSortOrder()
        {
            try
            {
                for (int i = 0; i < dataGrids.Count; i++)
                {
                    if (dataGrids[i].Rows.Count > 0)
                    {
                        if (dataGridViewHeaders.SortedColumn != null)
                        {
                            dataGrids[i].Sort(dataGrids[i].Columns[dataGridViewHeaders.SortedColumn.Name], sortOrder);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Ends a resize-line drag by taking the line off the form and hiding it. MouseDown shows
        /// the line only after finding a form, so FindForm is expected to return one here.
        /// </summary>
        private void dataGridViewHeaders_MouseUp(object sender, MouseEventArgs e)
        {
            if (pnl.Visible)
            {
                Form frm = this.FindForm();
                frm.Controls.Remove(pnl);
                pnl.Visible = false;
            }
        }

        /// <summary>
        /// Places the line at the mouse X: the ancestor offset plus this control's Location plus
        /// e.X, with its top level with the control. For example, offset (15,25), Location (3,4)
        /// and e.X 100 give (118,29).
        /// </summary>
        private void dataGridViewHeaders_MouseMove(object sender, MouseEventArgs e)
        {
            if (pnl.Visible)
            {
                Point pnlPos = pnlOffset;
                pnlPos.Offset(this.Location);
                pnlPos.Offset(e.Location.X, 0);
                pnl.BringToFront();
                pnl.Location = pnlPos;
            }
        }

        /// <summary>
        /// Starts a drag only when the header shows the column-resize cursor, meaning the press is
        /// on a column border. The offset is cleared first because calculateOffsetInForm adds to
        /// it. The line is made as tall as the whole control.
        /// </summary>
        private void dataGridViewHeaders_MouseDown(object sender, MouseEventArgs e)
        {

            pnlOffset = Point.Empty;
            pnl.Height = this.Height;

            Form frm = this.FindForm();
            if (frm != null)
            {
                if (dataGridViewHeaders.Cursor == Cursors.SizeWE)
                {
                    calculateOffsetInForm(frm);
                    frm.Controls.Add(pnl);
                    pnl.Visible = true;
                }
            }

        }


        /// <summary>
        /// Adds up the Location of each ancestor from Parent up to the form, not counting the form
        /// itself, which gives the parent's origin in form coordinates. The walk also stops at a
        /// null parent or after 99 levels. For example, a parent at (10,20) inside a panel at (5,5)
        /// gives (15,25).
        /// </summary>
        private void calculateOffsetInForm(Form frm)
        {
            int cnt = 0;
            Control lClimb = this.Parent;

            while (lClimb != null && lClimb != frm && cnt < 99)
            {
                pnlOffset.Offset(lClimb.Location);
                lClimb = lClimb.Parent;
                cnt += 1;
            }

        }

        /// <summary>
        /// The line lies under the cursor during a drag, so a release over the line ends the drag
        /// the same way.
        /// </summary>
        private void pnl_MouseUp(object sender, MouseEventArgs e)
        {
            dataGridViewHeaders_MouseUp(sender, e);
        }

        /// <summary>
        /// Hook used by designer serialization; Columns is created on first access, so this returns
        /// true.
        /// </summary>
        private bool ShouldSerializeColumns()
        {
            return Columns != null;
        }


        /// <summary>
        /// Expands all and shows child grids
        /// </summary>
        public void expandAll()
        {
            // Sets every section in the flow panel to Expanded; other controls in the panel are
            // skipped.
            foreach (Control pnl in flowLayoutPanel1.Controls)
            {
                if (pnl is CollapsablePanelSimple)
                {
                    ((CollapsablePanelSimple)pnl).PanelState = CollapsablePanelState.Expanded;
                }
            }
        }

        /// <summary>
        /// Collapses all and hides child grids
        /// </summary>
        public void collapseAll()
        {
            foreach (Control pnl in flowLayoutPanel1.Controls)
            {
                if (pnl is CollapsablePanelSimple)
                {
                    ((CollapsablePanelSimple)pnl).PanelState = CollapsablePanelState.Collapsed;
                }
            }
        }

        /// <summary>
        /// Sorts a column in ascending or descending order
        /// </summary>
        /// <param name="idx">The idx to be sorted by.</param>
        /// <param name="sort">The order.</param>
        public void sort(int idx, ListSortDirection sort)
        {
            // Only records the request, and Load applies it later. Load then uses it only if idx
            // is below the header's column count.
            if (!(dataGridViewHeaders.Columns.Count < idx))
            {
                sortColIdx = idx;
                sortColDirection = sort;
            }
        }

        /// <summary>
        /// Scrolls down to the selected row
        /// </summary>
        public void scrollToSelectedRow()
        {
            // A row Index of -1 means the row is no longer in a grid, so there is nothing to
            // scroll to.
            if (_SelectedRow == null || _SelectedRow.Index == -1)
                return;

            // Without a vertical scroll bar, every row is already in view. Otherwise pnl2 is moved
            // to the row's top inside its grid, for example row 6 at a height of 29 gives y 174,
            // and pnlContent scrolls it into view. This assumes all rows share the selected row's
            // height.
            if (pnlContent.VerticalScroll.Visible)
            {
                pnl2.Height = _SelectedRow.Height;
                if (!_SelectedRow.DataGridView.Contains(pnl2))
                    _SelectedRow.DataGridView.Controls.Add(pnl2);

                pnl2.Location = new Point(0, _SelectedRow.Index * _SelectedRow.Height);
                pnlContent.ScrollControlIntoView(pnl2);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the header grid as a 23-pixel strip along the top, with customPanel1 filling
        /// the rest. Inside it, pnlContent scrolls a top-down, non-wrapping flow panel that grows
        /// with its sections. The header grid allows no user-added rows, so it shows only column
        /// headers, and user resizes and sorts start there.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            this.customPanel1 = new CustomPanel();
            this.pnlContent = new CustomPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.dataGridViewHeaders = new CustomDataGridView();
            this.customPanel1.SuspendLayout();
            this.pnlContent.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewHeaders)).BeginInit();
            this.SuspendLayout();
            // 
            // customPanel1
            // 
            this.customPanel1.BackColor = Color.White;
            this.customPanel1.BackColorShadeColor = Color.Empty;
            this.customPanel1.Controls.Add(this.pnlContent);
            this.customPanel1.CornerRadius = 1;
            this.customPanel1.CustomBorderColor = Color.FromArgb(215, 215, 215);
            this.customPanel1.CustomBorderVisible = true;
            this.customPanel1.Dock = DockStyle.Fill;
            this.customPanel1.Location = new Point(0, 23);
            this.customPanel1.Margin = new Padding(0);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.OpenBorder = Sides.Top;
            this.customPanel1.Padding = new Padding(1);
            this.customPanel1.RoundCorners = Corners.All;
            this.customPanel1.Size = new Size(516, 224);
            this.customPanel1.TabIndex = 1;
            // 
            // pnlContent
            // 
            this.pnlContent.AutoScroll = true;
            this.pnlContent.BackColor = Color.White;
            this.pnlContent.BackColorShadeColor = Color.Empty;
            this.pnlContent.Controls.Add(this.flowLayoutPanel1);
            this.pnlContent.CornerRadius = 1;
            this.pnlContent.CustomBorderColor = Color.FromArgb(215, 215, 215);
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(1, 1);
            this.pnlContent.Margin = new Padding(0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.OpenBorder = Sides.Bottom;
            this.pnlContent.RoundCorners = Corners.TopLeft;
            this.pnlContent.Size = new Size(514, 222);
            this.pnlContent.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = Color.Transparent;
            this.flowLayoutPanel1.Dock = DockStyle.Top;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(514, 0);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // dataGridViewHeaders
            // 
            this.dataGridViewHeaders.AllowUserToAddRows = false;
            this.dataGridViewHeaders.AllowUserToDeleteRows = false;
            this.dataGridViewHeaders.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewHeaders.BackgroundColor = Color.LightGray;
            this.dataGridViewHeaders.BorderStyle = BorderStyle.None;
            this.dataGridViewHeaders.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dataGridViewHeaders.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = Color.Black;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = Color.White;
            headerCellStyle.Padding = new Padding(5, 0, 5, 0);
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridViewHeaders.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridViewHeaders.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewHeaders.Dock = DockStyle.Top;
            this.dataGridViewHeaders.EnableHeadersVisualStyles = false;
            this.dataGridViewHeaders.Location = new Point(0, 0);
            this.dataGridViewHeaders.Margin = new Padding(0);
            this.dataGridViewHeaders.Name = "dataGridViewHeaders";
            this.dataGridViewHeaders.ReadOnly = true;
            this.dataGridViewHeaders.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.dataGridViewHeaders.RowHeadersVisible = false;
            this.dataGridViewHeaders.RowTemplate.Height = 23;
            this.dataGridViewHeaders.RowTemplate.ReadOnly = true;
            this.dataGridViewHeaders.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dataGridViewHeaders.ScrollBars = ScrollBars.None;
            this.dataGridViewHeaders.Size = new Size(516, 23);
            this.dataGridViewHeaders.TabIndex = 0;
            // 
            // StackedDataGridView
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.customPanel1);
            this.Controls.Add(this.dataGridViewHeaders);
            this.Margin = new Padding(4);
            this.Name = "StackedDataGridView";
            this.Size = new Size(516, 247);
            this.customPanel1.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            ((ISupportInitialize)(this.dataGridViewHeaders)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
