/*
 * Supplies two helpers for the device tree. One is an event argument that carries a panel state,
 * fixed when it is constructed. The other is a string comparer that orders digit runs by numeric
 * value rather than character by character, using the Windows StrCmpLogicalW function.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Timers;
using SkinControls.Properties;  // for embedded resources

namespace SkinControls
{
    /// <summary>
    /// Immutable event data: the panel state is set once in the constructor and exposed read-only.
    /// </summary>
    public class DeviceTreeStateChangedEventArgs : EventArgs
    {
        private DeviceTreePanelState _PanelState;

        public DeviceTreeStateChangedEventArgs(DeviceTreePanelState state)
        {
            _PanelState = state;
        }

        public DeviceTreePanelState PanelState
        {
            get
            {
                return _PanelState;
            }
        }
    }

    class StringLogicalComparer : System.Collections.IComparer, IComparer<string> 
    {
        /// <summary>
        /// StrCmpLogicalW returns a negative, zero or positive value like other comparers, so its
        /// result is passed through unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string x, string y);

        public int Compare(object x, object y) 
        {
            return StrCmpLogicalW(x.ToString(), y.ToString());
        }

        public int Compare(string x, string y)
        {
            // shlwapi.dll exists only on Windows; elsewhere digit runs are padded to one width, so
            // that they compare by value, and the names compare ignoring case.
            try { return StrCmpLogicalW(x, y); }
            catch (DllNotFoundException)
            {
                // Example: "node9" and "node10" become "node000…0009" and "node000…0010", so node9
                // sorts first; runs longer than 20 digits are left unpadded.
                Func<string, string> pad = s => System.Text.RegularExpressions.Regex.Replace(s, @"\d+", m => m.Value.PadLeft(20, '0'));
                return string.Compare(pad(x), pad(y), StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
