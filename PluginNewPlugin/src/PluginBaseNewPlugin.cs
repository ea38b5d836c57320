/*
 * Plugin class that the host loads and that hands its user interface and action handling to a
 * UC400ctlConfig control. The host calls CreateMainControl to get that control, then passes it
 * back into DoAction, which forwards the action to it. Attributes on the class declare its name,
 * description, category, controller and application type, tab placement and help topic. The
 * explicit interface members forward to the PluginBase members of the same name, including the
 * activity state such as changes, mode, data object and working control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PluginInterface;


namespace Plugin_New_Plugin
{
    /// <summary> provides a template for a new plugin integration </summary>
    [PluginIdentityAttribute("New Plugin", Description = "New Plugin View")]
    [PluginCategorizationAttribute(Category = Melremex.TracerTU.Enums.Category.Archive,
                                   SubCategory = Melremex.TracerTU.Enums.Settings.None,
                                   ApplicationType = "All",
                                   AvailableOffline = true)]
    [PluginHWControllerType("All")]
    [PluginUIAttribute(TopTabIndex = 4.0, TopTabText = "s100605", ToolTipText = "s100215",
                       HelpTopicDefault = ".\\BAS_Control_Selection.htm")]
    public class PluginBaseNewPlugin : PluginBase, IPlugin, IPluginActivity
    {
        /// <summary>
        /// Set by Dispose(bool) and not read anywhere else in this class.
        /// </summary>
        private bool        disposed = false;

        /// <summary>
        /// The host goes straight to PluginBase; this class keeps no copy of its own, and
        /// IPlugin.Host returns the base's value.
        /// </summary>
        public PluginBaseNewPlugin(IPluginHost Host) : base (Host)
        {
        }

#region IPLUGIN INTEGRATION

        /// <summary> create your plugin now and return </summary>
        /// <returns> a control that represents your working model (M) View view (V)  </returns>
        public override Control CreateMainControl()
        {
            // Each call builds a new control and passes this plugin to it; DoAction expects this
            // control back as mainControl.
            return new UC400ctlConfig(this);
        }


        public override bool DoAction(Control mainControl, ActionTypes actionType, object objInfo)
        {
            // Stays false when the control is not a UC400ctlConfig, so a null or different control
            // makes DoAction return false.
            bool result = false;

            // The as cast gives null instead of throwing when mainControl is null or another
            // control type.
            UC400ctlConfig mc = mainControl as UC400ctlConfig;
            if (mc != null)
            {
                // The result comes only from the control's own DoAction for this actionType and
                // objInfo.
                result = mc.DoAction(actionType, objInfo);
            }

            return result;
        }

        public override void Dispose()
        {
            // Calls the virtual overload with true, so a subclass can override Dispose(bool) to
            // add its own cleanup.
            Dispose(true);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // The flag makes repeated Dispose calls take effect once; the disposing argument is
            // not used here.
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// Each explicit IPlugin member below returns the PluginBase member of the same name, so
        /// callers using the interface see the base's values.
        /// </summary>
        IPluginHost IPlugin.Host
        {
            get { return base.Host; }
        }

        string IPlugin.Name
        {
            get { return base.Name; }
        }

        string IPlugin.Description
        {
            get { return base.Description; }
        }

        string IPlugin.HWControllerType
        {
            get { return base.HWControllerType; }
        }

        string IPlugin.ApplicationType
        {
            get { return base.ApplicationType; }
        }

        bool IPlugin.AvailableOffline
        {
            get { return base.AvailableOffline; }
        }

        bool IPlugin.IsActive
        {
            get { return base.IsActive; }
        }

        bool IPlugin.IsLoadable(string applicationType, string deviceType)
        {
            return base.IsLoadable(applicationType, deviceType);
        }

        Melremex.TracerTU.Enums.Category IPlugin.PluginCategory
        {
            get
            {
                return base.PluginCategory;
            }
        }

        object IPlugin.PluginSubCategory
        {
            get { return base.PluginSubCategory; }
        }

        string IPlugin.ScreenRoleDocFile
        {
            get { return base.ScreenRoleDocFile; }
        }

        double IPlugin.TopTabIndex
        {
            get { return base.TopTabIndex; }
        }

        string IPlugin.TopTabText
        {
            get { return base.TopTabText; }
        }

        string IPlugin.ToolTipText
        {
            get { return base.ToolTipText; }
        }

        /// <summary>
        /// The IPluginActivity members both read and write the base's state, so a value set through
        /// the interface changes the base's value directly.
        /// </summary>
        bool IPluginActivity.HasChanges
        {
            get { return base.HasChanges; }
            set { base.HasChanges = value; }
        }

        bool IPluginActivity.IsReloaded
        {
            get { return base.IsReloaded; }
            set { base.IsReloaded = value; }
        }

        PluginInterface.PluginMode IPluginActivity.Mode
        {
            get { return base.Mode; }
            set { base.Mode = value; }
        }

        object IPluginActivity.PluginDataObject
        {
            get { return base.PluginDataObject; }
            set { base.PluginDataObject = value; }
        }

        Control IPluginActivity.MyWorkingControl
        {
            get { return base.MyWorkingControl; }
            set { base.MyWorkingControl = value; }
        }

        /// <summary>
        /// Handlers added or removed through IMainInvoker go straight onto the base's
        /// InvokeMainRaised event.
        /// </summary>
        event EventHandler<InvokeEventArgs> IMainInvoker.InvokeMainRaised 
        {
            add { base.InvokeMainRaised += value; }
            remove { base.InvokeMainRaised -= value; }
        }

        /// <summary>
        /// Passes invokeType and message unchanged to base.InvokeMain.
        /// </summary>
        void IMainInvoker.InvokeMain(InvokeType invokeType, object message)
        {
            base.InvokeMain(invokeType, message);
        }
#endregion 

    }
}
