/*
 * Drives custom WinForms controls end to end on a real, shown form. Each test hands its body to
 * OnForm, which builds and shows the form on a UI thread and closes it afterwards. User input is
 * simulated by invoking the controls' protected On... handlers through Raise. Application.DoEvents
 * is called after changes so that layout and queued events finish before the asserts run. The
 * asserts check visibility, order, positions, painted pixels and the events each control raises.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FenraNor;
using SkinControls;
using SkinControls.TimeSpan;
using SkinControls.User_Controls;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// SkinControls (013) and FenraNor (014) controls, on a shown form under a display (Xvfb).
    /// </summary>
    public class SkinControlsTests
    {
        /// <summary>
        /// Runs the body on its own STA thread with a shown form, as a WinForms program would.
        /// </summary>
        static void OnForm(Action<Form> body)
        {
            UiThread.Run(() =>
            {
                // The form is shown before the body runs, so the controls get window handles and
                // real layout. The using block disposes the form even when an assert in the body
                // throws.
                using (var form = new Form { Width = 600, Height = 500 })
                {
                    form.Show();
                    body(form);
                    form.Close();
                }
            }, Timeout.InfiniteTimeSpan, "the form");
        }

        /// <summary>
        /// Calls a control's protected On... method, as the user's click or key would.
        /// </summary>
        static void Raise(Control c, string method, EventArgs e)
        {
            // GetMethod matches the exact runtime type of e, so a MouseEventArgs finds
            // OnMouseClick(MouseEventArgs). A missing method gives null and the call throws, and
            // an exception inside the handler arrives wrapped in TargetInvocationException.
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
            // Pumping the message queue lets any work the handler queued finish before the caller
            // asserts.
            Application.DoEvents();
        }

        static T Find<T>(Control root) where T : Control
        {
            // Searches depth first in Controls order: a control is tested before its children and
            // the first match wins. The root itself is never tested, and null means no match.
            foreach (Control c in root.Controls)
            {
                if (c is T) return (T)c;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>
        /// There are two controllers. The first has three devices: one with a High alarm, one with
        /// Failed comms and one normal. The second has one device with an override. BuildTree names
        /// them from its names array in this order, so in the tree test they are Alpha9, alpha,
        /// ALPHA10 and Delta.
        /// </summary>
        const string TreeXml =
            "<site>" +
            "<controller><unitType>SC</unitType><commState>Normal</commState><alarmState>None</alarmState><overrideState>None</overrideState>" +
            "<linkList><link><linkType>BACnet</linkType><deviceList>" +
            "<device><unitType>UC400</unitType><commState>Normal</commState><alarmState>High</alarmState><overrideState>None</overrideState></device>" +
            "<device><unitType>UC400</unitType><commState>Failed</commState><alarmState>None</alarmState><overrideState>None</overrideState></device>" +
            "<device><unitType>UC400</unitType><commState>Normal</commState><alarmState>None</alarmState><overrideState>None</overrideState></device>" +
            "</deviceList></link></linkList></controller>" +
            "<controller><unitType>SC</unitType><commState>Normal</commState><alarmState>None</alarmState><overrideState>None</overrideState>" +
            "<linkList><link><linkType>BACnet</linkType><deviceList>" +
            "<device><unitType>UC400</unitType><commState>Normal</commState><alarmState>None</alarmState><overrideState>Yes</overrideState></device>" +
            "</deviceList></link></linkList></controller>" +
            "</site>";

        /// <summary>
        /// Builds site, controllers, links and devices from TreeXml the way the node classes read it.
        /// </summary>
        static Dictionary<string, DeviceTreeDeviceUC> BuildTree(DeviceTree tree, XmlDocument doc, string[][] names, List<DeviceTreeDeviceSC> controllers)
        {
            // One 16-pixel bitmap serves for every icon state. Icons are keyed by the unitType
            // values that appear in TreeXml.
            var icon = new Bitmap(16, 16);
            tree.DeviceIconCollection["SC"] = new DeviceTreeDeviceIcons(icon, icon, icon);
            tree.DeviceIconCollection["UC400"] = new DeviceTreeDeviceIcons(icon, icon, icon);
            var site = new DeviceTreeSite { facilityID = "Site" };
            site.DeviceTreeNodeXml = doc.DocumentElement;
            tree.DeviceTreeNode = site;
            var devices = new Dictionary<string, DeviceTreeDeviceUC>();
            XmlNodeList scNodes = doc.SelectNodes("site/controller");
            for (int i = 0; i < scNodes.Count; i++)
            {
                // Controllers are named SC1, SC2 from their index. Each gets its own XML node and
                // one BACnet link, whose XML is the controller's first linkList/link node.
                DeviceTreeDeviceSC sc = site.AddSCDeviceNode("SC" + (i + 1));
                sc.DeviceTreeNodeXml = scNodes[i];
                DeviceTreeLink link = sc.AddLink("BACnet");
                link.DeviceTreeNodeXml = scNodes[i].SelectSingleNode("linkList/link");
                XmlNodeList devNodes = scNodes[i].SelectNodes("linkList/link/deviceList/device");
                for (int d = 0; d < devNodes.Count; d++)
                {
                    var uc = new DeviceTreeDeviceUC();
                    uc.DeviceTreeNodeXml = devNodes[d];
                    // names[i][d] must exist for every device node, so the jagged array has to
                    // match TreeXml: three names for the first controller and one for the second.
                    uc.buildDeviceTreeNodes(names[i][d]);
                    // The link name must match the link added above. The assert fails the build if
                    // the controller refuses the device.
                    Assert.True(sc.AddDeviceToLink(uc, "BACnet", false));
                    // Names double as dictionary keys, so a repeated name would replace the
                    // earlier device here.
                    devices[names[i][d]] = uc;
                }
                controllers.Add(sc);
            }
            // Roots are set only once the whole tree exists, level by level. The order is the
            // site, then each controller and its links (the DeviceTreeLink children of the
            // controller's first child control), then the devices.
            site.setAllDeviceTreeRoot();
            foreach (DeviceTreeDeviceSC sc in controllers)
            {
                sc.setAllDeviceTreeRoot();
                foreach (Control c in sc.Controls[0].Controls)
                    if (c is DeviceTreeLink) ((DeviceTreeLink)c).setAllDeviceTreeRoot();
            }
            foreach (DeviceTreeDeviceUC uc in devices.Values)
            {
                uc.setAllDeviceTreeRoot();
                // Each device's XML passes through the root's alarm and override change handlers,
                // so the tree has seen every device's alarm and override state before the test
                // filters it.
                tree.DeviceTreeNode.deviceAlarmChanged(uc.DeviceTreeNodeXml);
                tree.DeviceTreeNode.deviceOverrideChanged(uc.DeviceTreeNodeXml);
            }
            return devices;
        }

        [Fact]
        public void DeviceTreeShowsFiltersSortsAndSelectsDevices()
        {
            OnForm(form =>
            {
                var tree = new DeviceTree { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                var doc = new XmlDocument();
                doc.LoadXml(TreeXml);
                var controllers = new List<DeviceTreeDeviceSC>();
                var dev = BuildTree(tree, doc, new[] { new[] { "Alpha9", "alpha", "ALPHA10" }, new[] { "Delta" } }, controllers);
                // The tree is expanded after building, and again after every filter, before
                // visibility is read.
                tree.expandAll();
                Application.DoEvents();

                // Every controller and device row shows.
                Assert.All(controllers, sc => Assert.True(sc.isVisible()));
                Assert.All(dev.Values, uc => Assert.True(uc.isVisible()));
                // A device under a normal controller keeps its own lost comm state.
                Assert.Equal(DeviceTreeDisplayCommState.CommsLost, dev["alpha"].getCommState());

                // Alarm filter: only the controller and device in alarm stay.
                tree.filterDeviceTree(DeviceTreeFilterType.Alarm, "");
                tree.expandAll();
                Application.DoEvents();
                // The sort header row is looked up once. It shows while the Alarm and Override
                // filters are active and hides again under All.
                var header = Find<DeviceTreeHeaderRow>(tree);
                Assert.True(header.Visible);
                // The first controller stays because its device Alpha9 has a High alarm, even
                // though the controller's own alarm state is None. No device under the second
                // controller is in alarm.
                Assert.True(controllers[0].isVisible());
                Assert.False(controllers[1].isVisible());
                Assert.True(dev["Alpha9"].isVisible());
                Assert.False(dev["alpha"].isVisible());
                Assert.False(dev["Delta"].isVisible());

                // Override filter: the other way round.
                tree.filterDeviceTree(DeviceTreeFilterType.Override, "");
                tree.expandAll();
                Application.DoEvents();
                // Delta's override keeps the second controller. No device under the first has an
                // override.
                Assert.False(controllers[0].isVisible());
                Assert.True(controllers[1].isVisible());
                Assert.True(dev["Delta"].isVisible());
                Assert.False(dev["Alpha9"].isVisible());

                // Clicking the sort header orders the devices by name, digit runs by value, then reverses them.
                Func<string, int> pos = n => dev[n].Parent.Controls.GetChildIndex(dev[n]);
                Raise(header, "OnClick", EventArgs.Empty);
                Assert.Equal(DeviceTreeSortMode.Ascending, header.SortMode);
                // A position is the device's index among its parent's child controls. Ascending
                // order ignores case and compares digit runs as numbers: alpha, then Alpha9, then
                // ALPHA10, since 9 < 10. Plain text order would put "10" before "9".
                Assert.True(pos("alpha") < pos("Alpha9") && pos("Alpha9") < pos("ALPHA10"));
                Raise(header, "OnClick", EventArgs.Empty);
                Assert.True(pos("ALPHA10") < pos("Alpha9") && pos("Alpha9") < pos("alpha"));

                // Back to all rows; clicking a device row raises DeviceSelected with its XML.
                tree.filterDeviceTree(DeviceTreeFilterType.All, "");
                tree.expandAll();
                Application.DoEvents();
                Assert.False(header.Visible);
                Assert.True(dev["Delta"].isVisible() && dev["alpha"].isVisible());
                IDeviceTreeNode selected = null;
                DeviceTreeClickEventArgs args = null;
                tree.DeviceSelected += (s, e) => { selected = s; args = e; };
                // The click goes to the icon of the first DeviceTreeDisplayRow found under
                // ALPHA10.
                Raise(Find<DeviceTreeDisplayRow>(dev["ALPHA10"]).displayRowIcon, "OnClick", EventArgs.Empty);
                Assert.Same(dev["ALPHA10"], selected);
                Assert.Equal(DeviceTreeDisplayClickType.Select, args.ClickSourceType);
                // The event's NodeXml is the same XmlNode object the device was built from, not a
                // copy.
                Assert.Same(dev["ALPHA10"].DeviceTreeNodeXml, args.NodeXml);
                Assert.True(dev["ALPHA10"].isSelected());
            });
        }

        [Fact]
        public void TimeSpanControlsTurnTypedTextIntoTimeSpanAndBack()
        {
            OnForm(form =>
            {
                var ts = new TimeSpanControl();
                var ext = new TimeSpanExtControl();
                form.Controls.Add(ts);
                form.Controls.Add(ext);
                // Finds a text field by name anywhere under the control and takes the first hit.
                // An unknown name throws at the [0] index.
                Func<Control, string, System.Windows.Forms.TextBox> box = (c, n) => (System.Windows.Forms.TextBox)c.Controls.Find(n, true)[0];

                // Value to fields and text.
                ts.Value = new System.TimeSpan(1, 2, 3, 4);
                // The value is 1 day 2 h 3 min 4 s. The hours field shows two digits, and the
                // formatted value reads days:hours:minutes:seconds.
                Assert.Equal("02", box(ts, "txtHrs").Text);
                Assert.Equal("01:02:03:04", ts.GetFormattedValue(ts.Value));

                // Typed fields to Value: 90 minutes carry into the hours.
                int changes = 0;
                ts.ValueChanged += (s, e) => changes++;
                // Typing 90 in minutes carries one hour: 2 h 3 min becomes 3 h 30 min. The day and
                // the seconds stay, giving 1.03:30:04.
                box(ts, "txtMins").Text = "90";
                Assert.Equal(new System.TimeSpan(1, 3, 30, 4), ts.Value);
                Assert.True(changes > 0);

                // A letter is swallowed; a day count past Int32 keeps the previous value.
                var key = new KeyPressEventArgs('x');
                // The handler clears KeyChar to '\0' for keys it refuses, so reading '\0' back
                // shows the letter was refused.
                Raise(box(ts, "txtDays"), "OnKeyPress", key);
                Assert.Equal('\0', key.KeyChar);
                // 99999999999 is above Int32.MaxValue (2147483647), so the day count cannot be
                // read and Value stays at 1.03:30:04.
                box(ts, "txtDays").Text = "99999999999";
                Assert.Equal(new System.TimeSpan(1, 3, 30, 4), ts.Value);

                // The extended control shows minutes, seconds and tenths, and caps typed seconds.
                ext.Value = new System.TimeSpan(0, 0, 2, 5, 700);
                // The value is 2 min 5.7 s. Seconds show as "05", and the 700 ms show as a single
                // tenths digit, 7.
                Assert.Equal("05", box(ext, "txtSecs").Text);
                Assert.Equal("7", box(ext, "txtMilliSecs").Text);
                // Unlike the minutes above, extra seconds are not carried. 75 is cut to 59, giving
                // 2:59.7, and the minutes stay at 2.
                box(ext, "txtSecs").Text = "75";
                Assert.Equal("59", box(ext, "txtSecs").Text);
                Assert.Equal(new System.TimeSpan(0, 0, 2, 59, 700), ext.Value);
                // A minus sign is refused like a letter, so a negative span cannot be typed.
                key = new KeyPressEventArgs('-');
                Raise(box(ext, "txtSecs"), "OnKeyPress", key);
                Assert.Equal('\0', key.KeyChar);
            });
        }

        [Fact]
        public void FenraNorControlsCreateLayOutAndRaiseTheirEvents()
        {
            OnForm(form =>
            {
                // CollapsablePanel: a header click collapses it to 65 px and hides its children.
                var panel = new CollapsablePanel { Title = "Panel", Width = 300 };
                var child = new Button { Height = 200 };
                panel.Controls.Add(child);
                form.Controls.Add(panel);
                int stateChanges = 0;
                panel.PanelStateChanged += (s, e) => stateChanges++;
                // A left click at (20, 20) toggles the panel. Collapsing it hides the 200 px child
                // and sets the height to 65.
                Raise(panel, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
                Assert.Equal(CollapsablePanelState.Collapsed, panel.PanelState);
                Assert.Equal(65, panel.Height);
                Assert.False(child.Visible);
                // Space toggles the panel back, so the mouse and the keyboard each raise
                // PanelStateChanged once.
                Raise(panel, "OnKeyDown", new KeyEventArgs(Keys.Space));
                Assert.Equal(CollapsablePanelState.Expanded, panel.PanelState);
                Assert.True(child.Visible);
                Assert.Equal(2, stateChanges);
                // Drawing to a bitmap only runs the paint code. The picture is not checked, so
                // this step fails only if painting throws.
                using (var bmp = new Bitmap(300, 300))
                    panel.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 300));

                // CustomTabControl: paints its tabs; a mnemonic selects its page.
                var tabs = new CustomTabControl { UseMnemonic = true, Size = new Size(400, 200) };
                tabs.TabPages.Add(new CustomTabPage { Text = "&Alpha" });
                tabs.TabPages.Add(new CustomTabPage { Text = "&Beta" });
                form.Controls.Add(tabs);
                // Pumping messages first gives the tab control its handle and tab layout before
                // the mnemonic is tried.
                Application.DoEvents();
                int selections = 0;
                tabs.SelectedIndexChanged += (s, e) => selections++;
                using (var bmp = new Bitmap(400, 200))
                    tabs.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 200));
                // ProcessMnemonic is protected. "&Beta" marks B, and the lower-case 'b' still
                // matches: the call returns true, selects the second page and raises
                // SelectedIndexChanged once.
                Assert.True((bool)typeof(CustomTabControl).GetMethod("ProcessMnemonic", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { 'b' }));
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.Equal(1, selections);

                // StackedDataGridView: one collapsable section per table under the shared header.
                var grid = new StackedDataGridView { Size = new Size(500, 300) };
                form.Controls.Add(grid);
                // A column named apart from its bound column, and a button column with no Name.
                grid.Columns.Add(new StackedDataGridColumn { ColumnHeading = "Name", BoundColumn = "Name", Name = "PointName", Width = 120 });
                // The button column is bound to Command, which the DataTable lacks. Below, its
                // header-grid column is looked up by that bound name, while its section column is
                // found by its heading, Edit.
                grid.Columns.Add(new StackedDataGridColumn { ColumnHeading = "Edit", BoundColumn = "Command", ColumnType = StackedDataGridViewColumnTypes.Button, Width = 40 });
                grid.Columns.Add(new StackedDataGridColumn { ColumnHeading = "Value", BoundColumn = "Value" });
                var table = new DataTable();
                table.Columns.Add("Name");
                table.Columns.Add("Value");
                table.Rows.Add("Temp", "21");
                table.Rows.Add("Flow", "3");
                grid.Tables.Add(new StackedDataGridTable { DataTable = table, DataTableName = "Points" });
                Application.DoEvents();
                // The header grid holds all three columns, the button column included, and the
                // single table gets one section grid.
                Assert.Equal(3, grid.HeaderGrid.Columns.Count);
                Assert.Single(grid.DataGrids);
                // The section column keeps the Name given to it, PointName, rather than its bound
                // column name, and keeps its 120 px width.
                Assert.Equal(120, grid.DataGrids[0].Columns["PointName"].Width);
                // A header width change reaches the section's columns.
                grid.HeaderGrid.Columns["Command"].Width = 60;
                Assert.Equal(60, grid.DataGrids[0].Columns["Edit"].Width);
                // The grid's blank new-row line is left out of the count, which leaves the two
                // DataTable rows.
                Assert.Equal(2, grid.DataGrids[0].Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                int rowSelects = 0;
                grid.RowSelectChanged += (s, e) => rowSelects++;
                grid.DataGrids[0].Rows[1].Selected = true;
                Assert.True(rowSelects > 0);
                // Each section grid sits in a CollapsablePanelSimple. The cast throws if the
                // parent is anything else.
                var section = (CollapsablePanelSimple)grid.DataGrids[0].Parent;
                grid.collapseAll();
                Assert.Equal(CollapsablePanelState.Collapsed, section.PanelState);
                grid.expandAll();
                Assert.Equal(CollapsablePanelState.Expanded, section.PanelState);

                // ColorBox: a silver and a white frame around its colour.
                var box = new ColorBox { BackColor = Color.Red };
                // In a 21 px bitmap, pixel (0,0) is the silver outer frame, (1,1) is the white
                // inner frame, and the centre (10,10) is the back colour.
                form.Controls.Add(box);
                using (var bmp = new Bitmap(21, 21))
                {
                    box.DrawToBitmap(bmp, new Rectangle(0, 0, 21, 21));
                    Assert.Equal(Color.Silver.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
                }
            });
        }

        /// <summary>
        /// Builds one table with a single Name column and one row per point, in the order given,
        /// and wraps it as a named grid table.
        /// </summary>
        static StackedDataGridTable PointTable(string name, params string[] points)
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            foreach (string p in points)
                table.Rows.Add(p);
            return new StackedDataGridTable { DataTable = table, DataTableName = name };
        }

        static string Names(DataGridView section)
        {
            // Joins the first cell of each data row with commas and skips the new-row line. The
            // result shows the current display order, for example "Temp,Flow,Alarm".
            return string.Join(",", section.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));
        }

        [Fact]
        public void StackedDataGridShowsCellTextAndSortsEverySectionByItsHeader()
        {
            OnForm(form =>
            {
                // A sort asked for before the grid is shown is applied to every section when it loads.
                var grid = new StackedDataGridView { Size = new Size(500, 300) };
                // The sort is asked for before any column or table exists. The order checks below
                // show it was kept and applied to both sections once they were built.
                grid.sort(0, System.ComponentModel.ListSortDirection.Descending);
                grid.Columns.Add(new StackedDataGridColumn { ColumnHeading = "Name", BoundColumn = "Name" });
                grid.Tables.Add(PointTable("Points", "Flow", "Temp", "Alarm"));
                grid.Tables.Add(PointTable("Others", "b", "c", "a"));
                form.Controls.Add(grid);
                Application.DoEvents();
                // Sorted descending by name, Flow, Temp, Alarm shows as Temp, Flow, Alarm, and b,
                // c, a shows as c, b, a.
                Assert.Equal("Temp,Flow,Alarm", Names(grid.DataGrids[0]));
                Assert.Equal("c,b,a", Names(grid.DataGrids[1]));

                // A click on the header's column turns every section ascending.
                Raise(grid.HeaderGrid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                // Column index 0 with row index -1 is a click on the column header. It turns every
                // section ascending, reversing the descending order.
                Assert.Equal("Alarm,Flow,Temp", Names(grid.DataGrids[0]));
                Assert.Equal("a,b,c", Names(grid.DataGrids[1]));

                // The first cell paints its text (black) inside the cell padding.
                DataGridView points = grid.DataGrids[0];
                // This is the first cell's full display rectangle: with cutOverflow false, a
                // partly hidden cell still gives its whole area.
                Rectangle cell = points.GetCellDisplayRectangle(0, 0, false);
                using (var bmp = new Bitmap(points.Width, points.Height))
                {
                    points.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    // A pixel whose red channel is below 100 counts as text, so finding one
                    // anywhere in the cell shows the text was painted.
                    Assert.Contains(Enumerable.Range(cell.Left, cell.Width), x => Enumerable.Range(cell.Top, cell.Height).Any(y => bmp.GetPixel(x, y).R < 100));
                }
            });
        }

        [Fact]
        public void StackedDataGridRemovedTableOrListLeavesTheScreen()
        {
            OnForm(form =>
            {
                var grid = new StackedDataGridView { Size = new Size(500, 300) };
                form.Controls.Add(grid);
                grid.Columns.Add(new StackedDataGridColumn { ColumnHeading = "Name", BoundColumn = "Name" });
                var others = PointTable("Others", "a");
                grid.Tables.Add(PointTable("Points", "Flow"));
                grid.Tables.Add(others);
                Application.DoEvents();
                // The second section's panel and its container are kept so their membership can be
                // checked after the removal.
                Control section = grid.DataGrids[1].Parent, sections = section.Parent;

                // Its section leaves the screen and its grid the list; the other table stays.
                grid.Tables.Remove(others);
                Application.DoEvents();
                Assert.False(sections.Controls.Contains(section));
                Assert.Single(sections.Controls);
                // With the second table gone, DataGrids holds one grid, the Points section.
                Assert.Equal("Flow", Names(grid.DataGrids.Single()));

                // A list of points leaves the same way.
                var doors = new StackedDataGridList { DataListName = "Doors" };
                // The list's items are anonymous objects whose Name property fills the bound Name
                // column that Names reads.
                doors.Add(new { Name = "Front", Value = "Open" });
                grid.PointsList.Add(doors);
                Application.DoEvents();
                section = grid.DataGrids[1].Parent;
                grid.PointsList.Remove(doors);
                Application.DoEvents();
                // The removed section has no parent left, so it is off the form entirely.
                Assert.Null(section.Parent);
                Assert.Equal("Flow", Names(grid.DataGrids.Single()));
            });
        }

        /// <summary>
        /// Shows the box modally over the owner, as TMessageBox does; once painted, looks at it and clicks a button.
        /// </summary>
        static DialogResult Answer(TCustomMessagebox box, Form owner, string button, Action<TCustomMessagebox> look)
        {
            // A WinForms Timer ticks on the thread's message loop, which ShowDialog keeps running.
            // The tick can therefore inspect and click the modal box from the same thread.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            int ticks = 0;
            Exception error = null;
            timer.Tick += (s, e) =>
            {
                var btn = (Button)box.Controls.Find(button, true)[0];
                // Waits until the named button carries a DialogResult, showing the box has set up
                // its buttons. It gives up after about 5 s (100 ticks of 50 ms).
                if (btn.DialogResult != DialogResult.None || ++ticks > 100)
                {
                    timer.Stop();
                    // An assert failing inside the tick would be thrown on the message loop, not
                    // to the test. It is kept here and rethrown after the dialog closes.
                    try { look(box); }
                    catch (Exception ex) { error = ex; }
                    // Once the wait ends, the click happens even after a failed look, so
                    // ShowDialog returns and the test cannot hang.
                    btn.PerformClick();
                }
            };
            timer.Start();
            DialogResult answer = box.ShowDialog(owner);
            if (error != null)
                throw error;
            return answer;
        }

        [Fact]
        public void CustomMessageboxLaysOutItsButtonsAndIconAndReturnsTheClickedAnswer()
        {
            OnForm(form =>
            {
                Func<TCustomMessagebox, string, Control> part = (b, n) => b.Controls.Find(n, true)[0];
                // Yes, No, Cancel run leftward from the right; the message sits right of the icon.
                var box = new TCustomMessagebox { MessageText = "Save?", Title = "Controller", TMessageBoxButtons = MessageBoxButtons.YesNoCancel, TMessageBoxIcon = MessageBoxIcon.Question };
                var answer = Answer(box, form, "btn1", b =>
                {
                    // YesNoCancel fills btn1 to btn3 from the right: btn1 holds Cancel and is
                    // rightmost, btn3 holds Yes and is leftmost.
                    Assert.Equal(new[] { "Yes", "No", "Cancel" }, new[] { "btn3", "btn2", "btn1" }.Select(n => part(b, n).Text));
                    Assert.True(part(b, "btn3").Left < part(b, "btn2").Left && part(b, "btn2").Left < part(b, "btn1").Left);
                    Assert.True(part(b, "picMsgIcon").Visible);
                    // With an icon shown, the message label starts at (72, 25), to the right of
                    // the icon.
                    Assert.Equal(new Point(72, 25), part(b, "lblMessage").Location);
                });
                // Clicking btn1 returns Cancel, and by the time ShowDialog returns the box is
                // already disposed.
                Assert.Equal(DialogResult.Cancel, answer);
                Assert.True(box.IsDisposed);

                // One OK button and no icon: the message takes the icon's place.
                box = new TCustomMessagebox { MessageText = "Done" };
                // Only MessageText is set, so the default buttons and icon apply: one OK button in
                // btn1 and no icon.
                answer = Answer(box, form, "btn1", b =>
                {
                    Assert.Equal("OK", part(b, "btn1").Text);
                    Assert.False(part(b, "btn2").Visible || part(b, "btn3").Visible || part(b, "picMsgIcon").Visible);
                    Assert.Equal(part(b, "picMsgIcon").Location, part(b, "lblMessage").Location);
                });
                Assert.Equal(DialogResult.OK, answer);
            });
        }

        [Fact]
        public void ConnectInfoLaysOutAndRaisesItsClicks()
        {
            OnForm(form =>
            {
                var info = new ctlConnectInfo { Dock = DockStyle.Top, ConnectedToValue = "Building 1", ModelName = "UC600", PageHelpVisible = true };
                form.Controls.Add(info);
                Application.DoEvents();
                Func<string, Control> part = n => info.Controls.Find(n, true)[0];

                // The name and model take the left 70%; expand, collapse and help sit in the right part.
                Assert.Equal(form.ClientSize.Width, info.Width);
                // A 70/30 split gives the left panel (customPanel2) more than twice the width of
                // the right one (customPanel1), since 70 > 2 × 30.
                Assert.True(part("customPanel2").Width > 2 * part("customPanel1").Width);
                // Each of the three controls must be visible and end within customPanel1's client
                // width. The control's name is passed as the failure message.
                foreach (string n in new[] { "lblExpandAll", "lblCollapseAll", "pageHelpButton" })
                    Assert.True(part(n).Visible && part(n).Right <= part("customPanel1").ClientSize.Width, n);

                // A click with no listener is dropped; each listener gets the clicked control.
                Raise(part("lblExpandAll"), "OnClick", EventArgs.Empty);
                var clicks = new List<string>();
                info.ExpandAllClick += (s, e) => clicks.Add("expand:" + ((Control)s).Name);
                info.CollapseAllClick += (s, e) => clicks.Add("collapse:" + ((Control)s).Name);
                info.PageHelpButtonClick += (s, e) => clicks.Add("help:" + ((Control)s).Name);
                Raise(part("lblExpandAll"), "OnClick", EventArgs.Empty);
                Raise(part("lblCollapseAll"), "OnClick", EventArgs.Empty);
                Raise(part("pageHelpButton"), "OnClick", EventArgs.Empty);
                // Each event sends the clicked label or button as its sender, in click order. The
                // earlier click, raised with no listener attached, added nothing.
                Assert.Equal(new[] { "expand:lblExpandAll", "collapse:lblCollapseAll", "help:pageHelpButton" }, clicks);
            });
        }

        [Fact]
        public void PageHeaderNameCheckReportsOnlyAChangedName()
        {
            OnForm(form =>
            {
                // Set up as the plug-ins' designers do.
                var header = new TUPageHeaderControl { ConnectedToText = "Connected to:", ConnectedToValue = "--", ReadOnlyTextBox = true, SetMaxLength = 64 };
                form.Controls.Add(header);
                int updates = 0, unchanged = 0;
                header.UpdateControllerName += (s, e) => updates++;
                header.NoChangeToController += (s, e) => unchanged++;
                header.ConnectedToValue = "AHU-1";
                var label = header.Controls.Find("lblConnectedToValue", true)[0];
                var box = (System.Windows.Forms.TextBox)header.Controls.Find("txtConnectedCtrl_Name", true)[0];

                // A double-click opens the box on the current name, which is no change.
                Raise(label, "OnDoubleClick", EventArgs.Empty);
                Assert.True(box.Visible && box.Enabled && !label.Visible);
                Assert.Equal("AHU-1", box.Text);
                Assert.Equal(0, updates);
                Assert.Equal(1, unchanged);

                // A new name is reported and shown; typed back to the old one, it is not reported again.
                box.Text = "AHU-2";
                // Each change of the box's text is compared with the name. A new name raises
                // UpdateControllerName, sets ConnectedToValue and marks ConnectionValueChanged.
                Assert.Equal(1, updates);
                Assert.Equal("AHU-2", header.ConnectedToValue);
                Assert.True(header.ConnectionValueChanged);
                // Going back to AHU-1 counts as no change, so NoChangeToController is raised a
                // second time and no update is reported.
                box.Text = "AHU-1";
                Assert.Equal(1, updates);
                Assert.Equal(2, unchanged);

                // Typing stops at 64 characters.
                box.Text = new string('x', 63);
                // A TextBox's MaxLength does not hold back text set in code, so the limit is
                // tested with typed characters. The caret goes to the end of the 63 characters
                // first.
                box.SelectionStart = 63;
                var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
                // The same keyboard message for 'y' is sent twice through WndProc. The first 'y'
                // fills the 64th place and the second is refused.
                for (int i = 0; i < 2; i++)
                    wndProc.Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)'y', IntPtr.Zero) });
                Assert.Equal(new string('x', 63) + "y", box.Text);

                // Locked again: the label is back and the flag cleared; as the plug-ins set it, a double-click no longer opens the box.
                header.DisableTextbox();
                Assert.True(label.Visible && !box.Visible);
                Assert.False(header.ConnectionValueChanged);
                // DisableMouseHover is the switch the plug-ins set. With it on, a double-click
                // leaves the box hidden.
                header.DisableMouseHover = true;
                Raise(label, "OnDoubleClick", EventArgs.Empty);
                Assert.False(box.Visible);
            });
        }
    }
}
