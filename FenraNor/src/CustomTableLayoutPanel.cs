using System.Windows.Forms;

namespace FenraNor
{
  /// <summary>
  /// This is the User Control that will be the tablelayout panel for the application
  /// </summary>
  public class CustomTableLayoutPanel : TableLayoutPanel
  {
    /// <summary>
    /// This is the constructor for the CustomTableLayoutPanel User Control.
    /// </summary>
    public CustomTableLayoutPanel()
    {
      // Double buffering and transparent back colour let the panel show the custom tab control's
      // background.
      DoubleBuffered = true;  //Enables double buffering
      //Enables transparency
      SetStyle(ControlStyles.SupportsTransparentBackColor, true );
    }
  }
}
