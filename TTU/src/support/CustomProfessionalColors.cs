using System.Drawing;
using System.Windows.Forms;
using PluginInterface;

namespace TTU.support
{
    /// <summary>
    /// The colour table behind the menu renderer, from the host's palette (Startup.loadPalletteColors):
    /// dark bars for the white menu text, the accent colour under the pointer (the hover handlers turn
    /// that text black).
    /// </summary>
    class CustomProfessionalColors : ProfessionalColorTable
    {
        static Color Bar { get { return PluginHead.Plugins.ColorPallette.background1; } }
        static Color DropDown { get { return PluginHead.Plugins.ColorPallette.background2; } }
        static Color Accent { get { return PluginHead.Plugins.ColorPallette.accent1; } }

        public override Color MenuStripGradientBegin { get { return Bar; } }
        public override Color MenuStripGradientEnd { get { return Bar; } }
        public override Color ToolStripDropDownBackground { get { return DropDown; } }
        public override Color ImageMarginGradientBegin { get { return DropDown; } }
        public override Color ImageMarginGradientMiddle { get { return DropDown; } }
        public override Color ImageMarginGradientEnd { get { return DropDown; } }
        public override Color MenuItemSelected { get { return Accent; } }
        public override Color MenuItemSelectedGradientBegin { get { return Accent; } }
        public override Color MenuItemSelectedGradientEnd { get { return Accent; } }
        public override Color MenuItemPressedGradientBegin { get { return DropDown; } }
        public override Color MenuItemPressedGradientEnd { get { return DropDown; } }
        public override Color MenuItemBorder { get { return Accent; } }
        public override Color MenuBorder { get { return Bar; } }
    }
}
