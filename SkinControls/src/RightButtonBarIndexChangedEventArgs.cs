using System;

namespace SkinControls
{
    /***************************************************************************
     * File        Name: RightButtonBarIndexChangedEventArgs
     * Class       Name: RightButtonBarIndexChangedEventArgs
     * Created    Date: 20090123
     * Modified   Date: 20090123
     * Description: custom class for rightbuttonbar events args
     *******************************************************************************/
    /// <summary>
    /// custom class for rightbuttonbar events args
    /// </summary>
    public class RightButtonBarIndexChangedEventArgs : EventArgs
    {
        /// <summary>
        /// OldSelectedIndex is -1 when nothing was selected before.
        /// </summary>
        private int oldIndexVal;
        private int newIndexVal;

        public RightButtonBarIndexChangedEventArgs(int oldVal, int newVal)
        {
            this.oldIndexVal = oldVal;
            this.newIndexVal = newVal;
        }

        public int OldSelectedIndex
        {
            get { return oldIndexVal; }
        }

        /// <summary>
        /// This is the value assigned to SelectedIndex. It can be -1 or beyond the last tab.
        /// </summary>
        public int NewSelectedIndex
        {
            get { return newIndexVal; }
        }
    }
}
