/*
 * Looks up Windows Forms controls by Name among the direct children of a Panel, with one method
 * per control type, and finds a menu item by display text through nested ToolStrip menus. The
 * typed finders share one pattern. A null control or a null or empty name gives null. Otherwise
 * the first direct child of the wanted type whose Name equals the given name exactly is returned,
 * and nested children are never searched.
 */
using System;
using System.Windows.Forms;
using SkinControls;
using SkinControls.TimeSpan;

namespace Functions.Utilities {
    /// <summary>
    /// Summary description for Utilities_Finder.
    /// </summary>
    public static class Utilities_Finder {

        /// <summary>
        /// control must be a Panel: the cast sits before the try, so any other control type throws
        /// InvalidCastException to the caller instead of returning null. The Name comparison is
        /// case-sensitive, the first match wins, and null means no direct child matched.
        /// </summary>
        public static Button findButton(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            Button sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is Button && name.Equals(c.Name))
                    {
                        return (Button)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Follows the rules of findButton: the Panel cast happens outside the try, the Name must
        /// match exactly and only direct children are checked.
        /// </summary>
        public static ComboBox findCombobox(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            ComboBox sbfound = null;
            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is ComboBox && name.Equals(c.Name))
                    {
                        return (ComboBox)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Follows the rules of the other finders; a Label nested inside a child panel is not
        /// found.
        /// </summary>
        public static Label findLabel(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            Label sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is Label && name.Equals(c.Name))
                    {
                        return (Label)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Finds a Panel that is a direct child of the given Panel; reaching deeper panels takes
        /// repeated calls.
        /// </summary>
        public static Panel findPanel(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            Panel sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is Panel && name.Equals(c.Name))
                    {
                        return (Panel)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Follows the rules of the other finders; the Name must match exactly, case included.
        /// </summary>
        public static TextBox findTextBox(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            TextBox sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is TextBox && name.Equals(c.Name))
                    {
                        return (TextBox)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Follows the rules of the other finders, applied to DateTimePicker children.
        /// </summary>
        public static DateTimePicker findDatetimePicker(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            DateTimePicker sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is DateTimePicker && name.Equals(c.Name))
                    {
                        return (DateTimePicker)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Matches the custom TimeSpanControl type from SkinControls.TimeSpan; otherwise it follows
        /// the rules of the other finders.
        /// </summary>
        public static TimeSpanControl findTimeSpan(Control control, String name)
        {
            if (control == null) return (null);
            if (name == null) return (null);
            if (!(name.Length > 0)) return (null);

            Panel pa = (Panel)control;
            TimeSpanControl sbfound = null;

            try
            {
                foreach (Control c in pa.Controls)
                {
                    if (c is TimeSpanControl && name.Equals(c.Name))
                    {
                        return (TimeSpanControl)c;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return sbfound;
        }

        /// <summary>
        /// Searches depth-first by display Text, not Name, so an item's own match beats anything in
        /// its submenus. Any item that is not a menu item is skipped,
        /// and the search goes on with the next item at this level.
        /// </summary>
        public static ToolStripItem findToolStripMenuItem(ToolStripItemCollection tio, String name)
        {
            try
            {
                ToolStripMenuItem ts;
                foreach (ToolStripItem tsi in tio)
                {
                    if (!(tsi is ToolStripMenuItem))
                        continue;

                    ts = (ToolStripMenuItem)tsi;
                    // A null name never matches because Equals(null) is false, so the search then
                    // visits every item and returns null.
                    if (ts.Text.Equals(name))
                    {
                        return ts;
                    }

                    // The recursion goes as deep as the menus are nested. A failure at any level
                    // is caught in that call, so that branch yields null and the search continues
                    // at the level above.
                    ToolStripItem subTSI = findToolStripMenuItem(ts.DropDownItems, name);
                    if (subTSI != null)
                        return subTSI;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return null;
        }
    }
}
