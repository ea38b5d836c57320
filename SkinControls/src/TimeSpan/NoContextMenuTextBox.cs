using System.Windows.Forms;

namespace SkinControls.TimeSpan
{
    /// <summary>
    /// Fields shown by the time span controls, from the single leading field to all five.
    /// </summary>
    public enum TimeSpanFormat
    {
        NONE,
        DAYS,
        HRS,
        MINS,
        SECS,
        DAYS_HRS,
        HRS_MINS,
        MINS_SECS,
        MINS_SECS_MILLISECS,
        DAYS_HRS_MINS,
        HRS_MINS_SECS,
        HRS_MINS_SECS_MILLISECS,
        DAYS_HRS_MINS_SECS
    }

    /// <summary>
    /// Text box that shows no context menu, so text can't be pasted into a field past its key
    /// filter.
    /// </summary>
    public class NoContextMenuTextBox : System.Windows.Forms.TextBox
    {
        public NoContextMenuTextBox()
        {
            // An empty menu replaces the default cut/copy/paste menu.
            ContextMenu = new ContextMenu();
        }
    }
}
