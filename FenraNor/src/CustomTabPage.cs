using System.Windows.Forms;

namespace FenraNor
{
  /// <summary>
  /// This is the User Control that will be the TabPage for the application
  /// </summary>
  public class CustomTabPage : TabPage
  {
    public CustomTabPage()
    {
      // Allows a transparent BackColor, so the page can show what lies behind it.
      SetStyle( ControlStyles.SupportsTransparentBackColor, true );
      DoubleBuffered = true;
    }
  }
}
