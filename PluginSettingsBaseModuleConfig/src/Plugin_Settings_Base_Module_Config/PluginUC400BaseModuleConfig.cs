/*
 * Plugin that gives the host a UC400ctlConfig as its main control and hands each action the host
 * sends on to that control, returning the control's answer as the requery flag. UnitItem pairs a
 * unit with the text shown for it.
 */
using System.Windows.Forms;
using Functions.Utilities;
using OPSupport;
using PluginInterface;
using Melremex.TTU.Data;
using Plugin_Settings_UC400_Base_Module_Config;

namespace Plugin_Settings_Base_Module_Config
{
    /// <summary>
    /// Pairs a unit with its display text; both are set once, in the constructor.
    /// </summary>
    internal class UnitItem
    {
        public UnitItem(IUnit a_Unit, string a_Display)
        {
            Unit = a_Unit;
            Display = a_Display;
        } 

        public IUnit Unit { get; private set; }
        public string Display { get; private set; }

    }

    /// <summary>
    /// A <see cref="IPlugin"/> implementation with which all UC400/200 point devices can be configured.
    /// </summary>
    [PluginIdentityAttribute("Settings Base Module Config", Description = "Settings UC400 Base Module Config")]
    [PluginCategorizationAttribute(Category = Melremex.TracerTU.Enums.Category.SETTINGS,
                                 SubCategory = Melremex.TracerTU.Enums.Settings.CONTROLLER,
                                 ApplicationType = "All", AvailableOffline = true)]
    [PluginHWControllerTypeAttribute("All")]
    [PluginUIAttribute(TopTabIndex = 4, TopTabText = "s100382", ToolTipText = "s100215",
                             HelpTopicDefault = "." + @"\" + "Controller_Settings.htm")]
    public class PluginUC400BaseModuleConfig : PluginBase, IPlugin, IPluginActivity
    {
        private bool disposed = false;

        public PluginUC400BaseModuleConfig(IPluginHost Host)
            : base(Host)
        {
        }
        // OUTPUT
        // The user interface this plugin wants added to the UI
        public override Control CreateMainControl()
        {
            // Each call creates a new control and passes this plugin to it.
            return new UC400ctlConfig(this);
        }

        public override bool DoAction(Control mainControl, ActionTypes actionType, object objInfo)
        {
            bool reQuery = false;
            // A control of any other type gives null here, so nothing is done and false is
            // returned.
            UC400ctlConfig thisCtl = mainControl as UC400ctlConfig;

            if (thisCtl != null)
                reQuery = thisCtl.DoAction(actionType, objInfo);

            return reQuery;
        }

        public override void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes every later call return at once, so disposing twice does no
            // harm.
            if (!disposed)
            {
                if (disposing)
                {
                }
                disposed = true;
            }
        }
    }
}
