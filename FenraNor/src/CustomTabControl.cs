using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;


namespace FenraNor
{
  /// <summary>
  /// A tab control that paints its own tabs.
  /// </summary>
  public class CustomTabControl : TabControl
  {
    private Image _TabUnselectedImage = null;
    private Image _TabSelectedImage = null;
    private bool _UseMnemonic = false;
    private TabControlDisplayManager _DisplayManager = TabControlDisplayManager.Custom;


    /// <summary>
    /// This is the constructor for the CustomTabControl User Control.
    /// </summary>
    public CustomTabControl()
    {
      // The field starts as Custom, so every new instance takes this branch.
      if(_DisplayManager.Equals(TabControlDisplayManager.Custom))
      {
        //paint the tabs yo
        SetStyle(ControlStyles.UserPaint, true);
        // A width of 0 leaves tab widths to the control; only the height is fixed at 30.
        ItemSize = new Size(0, 30); //changing this will prevent you from getting the fake control to resize its tabs.
      }
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      // The end cap width depends on the control's size, so the whole control repaints on resize.
      ResizeRedraw = true;
    }


    /// <summary>
    /// The way the tab control should be rendered. DEFAULT: Custom
    /// </summary>
    [
      DefaultValue(typeof(TabControlDisplayManager), "Custom"),
      Description("gets or sets how the control is rendered")
    ]
    public TabControlDisplayManager DisplayManager
    {
      get { return _DisplayManager; }
      set
      {
        // Styles and ItemSize are only touched when the mode actually changes.
        if(_DisplayManager != value)
        {
          _DisplayManager = value;
          if(_DisplayManager.Equals(TabControlDisplayManager.Custom))
          {
            //paint the tabs yo
            SetStyle(ControlStyles.UserPaint, true);
            ItemSize = new Size(0, 30);
          }
          else
          {
            //let the control do its thing.
            SetStyle(ControlStyles.UserPaint, false);
            // Drops the 30 pixel height set for custom painting.
            ItemSize = new Size(0, 0);
          }
        }
      }
    }

    /// <summary>
    /// The image drawn behind unselected tabs.
    /// </summary>
    [
      Category("Appearance"),
      DefaultValue(typeof(Image), "null"),
      Description("Sets the lighter color of the unselected tab gradient.")
    ]
    public Image TabUnselectedImage
    {
      get { return _TabUnselectedImage; }
      set
      {
        // A reference comparison: assigning the same image skips the repaint.
        if(_TabUnselectedImage == value) return;
        _TabUnselectedImage = value;
        Invalidate();
      }
    }

    /// <summary>
    /// The image drawn behind the selected tab.
    /// </summary>
    [
      Category("Appearance"),
      DefaultValue(typeof(Image), "null"),
      Description("Sets the darker color of the selected tab gradient.")
    ]
    public Image TabSelectedImage
    {
      get { return _TabSelectedImage; }
      set
      {
        if(_TabSelectedImage == value) return;
        _TabSelectedImage = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Allows you to use the mnemonics specified in the tabs collection.
    /// </summary>
    [
      Category("Appearance"),
      DefaultValue(false),
      Description("If true, the first character of the child tab pages will be used as the mnemonic key.")
    ]
    public bool UseMnemonic
    {
      get { return _UseMnemonic; }
      set { _UseMnemonic = value; }
    }

    protected override bool ProcessMnemonic(char charCode)
    {
      if(!UseMnemonic)
        return base.ProcessMnemonic(charCode);

      foreach(TabPage page in TabPages)
      {
        // IsMnemonic matches the character that follows '&' in the page text. Returning true
        // consumes the key.
        if(IsMnemonic(charCode, page.Text))
        {
          SelectedTab = page;
          Focus();
          return true;
        }
      }
      // With mnemonics on and no page matching, the key is not passed to the base handler.
      return false;
    }

    /// <summary>
    /// Paints the parent's background and content into this control's graphics, so the area around
    /// the tabs shows whatever lies behind the control.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
      InvokePaintBackground(Parent, pevent);
      InvokePaint(Parent, pevent);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      PaintAllTheTabs(e);
      if(TabCount > 0)
        paintTabEndCap(e);
      // Dividers are painted after all tabs. Each tab's fill runs one pixel past its right edge,
      // and the dividers must sit on top of the neighbouring fills.
      painAllTabDividers(e);
    }

    /// <summary>
    /// This method will paint all of the tabs in the tab control.
    /// </summary>
    /// <param name="e">PaintEventArgs e.</param>
    private void PaintAllTheTabs(PaintEventArgs e)
    {
      if(TabCount > 0)
      {
        for(int i = 0; i < TabCount; i++)
        {
          PaintTab(e, i);
        }
      }
    }

    /// <summary>
    /// This method will paint the dividers between all tabs.
    /// </summary>
    /// <param name="e">PaintEventArgs e.</param>
    private void painAllTabDividers(PaintEventArgs e)
    {
      if(TabCount > 0)
      {
        for(int i = 0; i < TabCount; i++)
        {
          PaintTabDivider(e, i);
        }
      }
    }

    /// <summary>
    /// This method will paint a divider between tabs.
    /// </summary>
    /// <param name="e">PaintEventArgs e.</param>
    /// <param name="index">index of the tab.</param>
    private void PaintTabDivider(PaintEventArgs e, int index)
    {
      // The selected tab gets no divider. Its neighbours also skip the edge that touches it, so
      // the selected tab's outline stays unbroken.
      if(index == SelectedIndex) return;
      Rectangle tabrect = GetTabRect(index);
      Color shadow = Color.FromArgb(62, 61, 61);
      Color light = Color.FromArgb(167, 167, 167);
      Pen p = new Pen(shadow);
      GraphicsPath pathc = new GraphicsPath();
      pathc.Reset();
      // the first tab in the collection
      if(index == 0)
      {
        if(SelectedIndex != index + 1)
        {
          pathc.AddLine(tabrect.Right - 1, tabrect.Top - 1, tabrect.Right - 1, tabrect.Bottom - 1);
          e.Graphics.DrawPath(p, pathc);
        }
      }
      // last tab in the collection
      else if(index == TabCount - 1)
      {
        // The last tab gets a dark line at Right and a light line one pixel further out, giving a
        // two-tone outer edge.
        pathc.AddLine(tabrect.Right, tabrect.Top - 1, tabrect.Right, tabrect.Bottom - 1);
        e.Graphics.DrawPath(p, pathc);
        p.Color = light;
        pathc.Reset();
        pathc.AddLine(tabrect.Right + 1, tabrect.Top - 1, tabrect.Right + 1, tabrect.Bottom - 1);
        e.Graphics.DrawPath(p, pathc);
        if(index - 1 != SelectedIndex)
        {
          pathc.Reset();
          pathc.AddLine(tabrect.Left, tabrect.Top - 1, tabrect.Left, tabrect.Bottom - 1);
          e.Graphics.DrawPath(p, pathc);
        }
      }
      // any tab that's not the first or last.
      else
      {
        // Middle tabs get a dark right edge and a light left edge. Each edge is left out when the
        // adjacent tab is the selected one.
        if(SelectedIndex != index + 1)
        {
          pathc.AddLine(tabrect.Right - 1, tabrect.Top - 1, tabrect.Right - 1, tabrect.Bottom - 1);
          e.Graphics.DrawPath(p, pathc); 
        }
        if(SelectedIndex != index - 1)
        {
          p.Color = light;
          pathc.Reset();
          pathc.AddLine(tabrect.Left, tabrect.Top - 1, tabrect.Left, tabrect.Bottom - 1);
          e.Graphics.DrawPath(p, pathc);          
        }
      }
      p.Dispose();
    }

    /// <summary>
    /// This method will paint the back, border, text and focus of the tab.
    /// </summary>
    /// <param name="e">PaintEventsArgs e.</param>
    /// <param name="index">index of the tab.</param>
    private void PaintTab(PaintEventArgs e, int index)
    {
      //Get the path object for our little tabs
      GraphicsPath path = GetPath(index); //This is for the border
      GraphicsPath fillpath = GetFillPath(index); //This is for the fill
      //Paint the back and border of each tab
      PaintTabBackground(e.Graphics, index, fillpath);
      PaintTabBorder(e.Graphics, index, path);
      //Paint the text of each tab
      PaintTabText(e.Graphics, index);
      paintTabFocus(e.Graphics, index);
    }

    /// <summary>
    /// This method will paint the area to the right of the last tab.
    /// </summary>
    /// <param name="e">PaintEventArgs e.</param>
    private void paintTabEndCap(PaintEventArgs e)
    {
      // With no selection there is no page width to size the end cap from.
      if(SelectedIndex == -1) return;
      Rectangle tabrect = (TabCount == 0) ? GetTabRect(TabCount - 1) : GetTabRect(TabCount - 1);
      int controlwidth = TabPages[SelectedIndex].Bounds.Width;
      // The end cap spans from the last tab's right edge to the selected page's width plus 3. For
      // example, a page 400 wide and a last tab at Left 300, Width 80 give 400 - 380 + 3 = 23.
      int imagewidth = controlwidth - (tabrect.Left + tabrect.Width) + 3;
      if(_TabUnselectedImage != null)
      {
        // Nearest neighbour stretches the image without smoothing. The setting stays on this
        // Graphics for the rest of the paint pass.
        e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
        // The image starts 2 pixels above the tab rectangle and ends at its bottom, lining up with
        // the tab tops that GetPath draws at Top - 2.
        e.Graphics.DrawImage( _TabUnselectedImage, new Rectangle(tabrect.Right, tabrect.Top - 2, imagewidth, tabrect.Height + 2 ) );
      }
      Pen p = new Pen( Color.Black );
      GraphicsPath path = new GraphicsPath();
      path.Reset();
      path.AddLine(tabrect.Right, tabrect.Top - 2, (tabrect.Right + imagewidth), tabrect.Top - 2);
      path.AddLine(tabrect.Right + imagewidth, tabrect.Top - 2, (tabrect.Right + imagewidth), tabrect.Bottom);
      path.AddLine(tabrect.Right + imagewidth, tabrect.Bottom, (tabrect.Right), tabrect.Bottom);
      e.Graphics.DrawPath(p, path );
      p.Dispose();
    }

    /// <summary>
    /// This method will paint the background of a tab.
    /// </summary>
    /// <param name="graph">current graphics object.</param>
    /// <param name="index">index of the tab.</param>
    /// <param name="path">path of the tab.</param>
    private void PaintTabBackground(Graphics graph, int index, GraphicsPath path)
    {
      // The image is stretched over the fill path's bounding box rather than clipped to the path.
      Rectangle r = new Rectangle((int)path.GetBounds().Left, (int)path.GetBounds().Top, (int)path.GetBounds().Width, (int)path.GetBounds().Height);
      Image i = _TabUnselectedImage;
      Brush b = new LinearGradientBrush(r, Color.Wheat, SystemColors.ControlLight, LinearGradientMode.Vertical);
      if(index == SelectedIndex)
      {
        b = new LinearGradientBrush(r, SystemColors.Control, SystemColors.ControlDark, LinearGradientMode.Vertical);
        i = _TabSelectedImage;
      }
      // An image, when set, replaces the gradient fill.
      if(i != null)
      {
        graph.DrawImage(i, r.Left, r.Top, r.Width, r.Height);
      }
      else
        graph.FillPath(b, path);
      b.Dispose();
    }

    /// <summary>
    /// This method will paint the border of the tab.
    /// </summary>
    /// <param name="graph">Current graphics object.</param>
    /// <param name="index">index of the tab.</param>
    /// <param name="path">path of the tab</param>
    private void PaintTabBorder(Graphics graph, int index, GraphicsPath path)
    {
      Pen p = new Pen(Color.Black);
      // hilite selected tab border
      if(index == SelectedIndex)
      {
        p = new Pen(Color.Black);
      }
      graph.DrawPath(p, path);
      p.Dispose();
    }

    /// <summary>
    /// This method will paint the text of a tab.
    /// </summary>
    /// <param name="graph">Current graphics object.</param>
    /// <param name="index">index of the tab.</param>
    private void PaintTabText(Graphics graph, int index)
    {
      Rectangle tabrect = GetTabRect(index);
      string newstring = " ";
      string exstring = TabPages[index].Text;
      int totalwidth = (int)graph.MeasureString(newstring + exstring, Font).Width;
      int pluswidth = (int)graph.MeasureString(newstring, Font).Width;
      int height = (int)graph.MeasureString(exstring, Font).Height;
      Font newfont = this.Font;
      SolidBrush brush = new SolidBrush(Color.White);
      StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
      // Only the selected tab renders '&' as an underline. On other tabs the first '&' is removed,
      // and any further ones print as-is because the default format shows no prefix.
      if(UseMnemonic && SelectedIndex == index)
        format.HotkeyPrefix = HotkeyPrefix.Show;
      else if(UseMnemonic && exstring.IndexOf('&') >= 0)
        exstring = exstring.Remove(exstring.IndexOf('&'), 1);
      if(SelectedIndex == index)
      {
        brush.Color = Color.Black;
        newfont = new Font( Font.FontFamily, Font.Size, FontStyle.Underline);
      }
      // The text is drawn as a leading space in newfont, then the title, with both centred
      // together. For a tab 100 wide and a total width of 60, the space starts at Left + 21.
      graph.DrawString(newstring, newfont, brush, (tabrect.Width - totalwidth) / 2 + tabrect.Left + 1, (tabrect.Height - height) / 2 + tabrect.Top );
      graph.DrawString(exstring, Font, brush, (tabrect.Width - totalwidth) / 2 + tabrect.Left + pluswidth - 1, (tabrect.Height - height) / 2 + tabrect.Top, format);
      brush.Dispose();
    }

    /// <summary>
    /// This method will show the focus rectangle on the selected tab.
    /// </summary>
    /// <param name="g">current graphics object.</param>
    /// <param name="index">index of the tab.</param>
    private void paintTabFocus(Graphics g, int index)
    {
      Rectangle rect = GetTabRect(index);
      // The focus rectangle is inset 2 pixels inside the tab.
      rect.Inflate(-2, -2);
      // The focus rectangle appears only on the selected tab, and only while the control is
      // focused, cues are shown and it is a tab stop.
      if(Focused && ShowFocusCues && TabStop)
        if(SelectedIndex == index)
      ControlPaint.DrawFocusRectangle(g, rect);
    }

    /// <summary>
    /// This method will return a graphics object for the border of the tab.
    /// </summary>
    /// <param name="index">index of the tab.</param>
    /// <returns>a graphicspath object of the rectangle.</returns>
    private GraphicsPath GetPath(int index)
    {
      GraphicsPath path = new GraphicsPath();
      path.Reset();
      Rectangle tabrect = GetTabRect(index);
      // the first tab in the collection
      if(index == 0)
      {
        // The first tab's top starts 2 pixels left of its rectangle.
        path.AddLine(tabrect.Left - 2, tabrect.Top - 2, tabrect.Right, tabrect.Top - 2); // TOP
        // Unselected tabs close the top line as its own figure and then add a separate bottom
        // line. This draws top and bottom with no sides; the dividers supply the sides.
        if(SelectedIndex != 0)
        {
          path.CloseFigure();
          path.AddLine(tabrect.Right - 1, tabrect.Bottom, tabrect.Left - 2, tabrect.Bottom); // BOTTOM
        }
      }
      // any tab that is not the first one.
      else
      {
        // The selected tab has only a top line, so it opens into the page below.
        if(index == SelectedIndex)
        {
          path.AddLine(tabrect.Left, tabrect.Top - 2, tabrect.Right, tabrect.Top - 2); // TOP
        }
        else
        {
          path.AddLine(tabrect.Left, tabrect.Top - 2, tabrect.Right, tabrect.Top - 2); // TOP
          path.CloseFigure();
          if(TabCount == index + 1)
            path.AddLine(tabrect.Right, tabrect.Bottom, tabrect.Left, tabrect.Bottom); // BOTTOM
          else
            path.AddLine(tabrect.Right - 1, tabrect.Bottom, tabrect.Left, tabrect.Bottom); // BOTTOM
        }
      }
      return path;
    }

    /// <summary>
    /// This method will return a graphics object for the tab.
    /// </summary>
    /// <param name="index">index of the tab.</param>
    /// <returns>a graphicspath object of the rectangle.</returns>
    private GraphicsPath GetFillPath(int index)
    {
      GraphicsPath path = new GraphicsPath();
      path.Reset();
      Rectangle tabrect = GetTabRect(index);
      // the first tab in the collection
      if(index == 0)
      {
        // The fill reaches 2 pixels above the tab and 1 past its right edge, covering the outline
        // drawn at Top - 2.
        path.AddLine(tabrect.Left - 2, tabrect.Top - 2, tabrect.Right + 1, tabrect.Top - 2); // TOP
        path.AddLine(tabrect.Right + 1, tabrect.Top - 2, tabrect.Right + 1, tabrect.Bottom); // RIGHT
        path.AddLine(tabrect.Right + 1, tabrect.Bottom, tabrect.Left, tabrect.Bottom); // BOTTOM
      }
      // any tab that is not the first one.
      else
      {
        if(index == SelectedIndex)
        {
          path.AddLine(tabrect.Left, tabrect.Top - 2, tabrect.Right + 1, tabrect.Top - 2); // TOP
          path.AddLine(tabrect.Right + 1, tabrect.Top - 2, tabrect.Right + 1, tabrect.Bottom); // RIGHT
          path.AddLine(tabrect.Right + 1, tabrect.Bottom, tabrect.Left, tabrect.Bottom); // BOTTOM
        }
        else
        {
          path.AddLine(tabrect.Left, tabrect.Top - 2, tabrect.Right + 1, tabrect.Top - 2); // TOP
          path.AddLine(tabrect.Right + 1, tabrect.Top - 2, tabrect.Right + 1, tabrect.Bottom); // RIGHT
          path.AddLine(tabrect.Right + 1, tabrect.Bottom, tabrect.Left, tabrect.Bottom); // BOTTOM
        }
      }
      return path;
    }
  }
}
