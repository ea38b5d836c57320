using System;
using System.Windows.Forms;
using Melremex.TracerTU.Enums;

namespace PluginInterface
{
    //All the required interfaces to be bundled together here as IPlugin has to share all the Interface
    //at the same time it hase to extend IPluginHost too
    [CLSCompliant(false)]
    public interface IPlugin : IPluginActivity, IMainInvoker
    {

        //plugins
        IPluginHost Host { get; }

        //The plugin name for each respective plugin
        string Name { get; }

        //description of the plugin
        string Description { get; }

        /// <summary>
        /// Together with ApplicationType, describes which controller and application this plug-in
        /// targets.
        /// </summary>
        string HWControllerType { get; }

        string ApplicationType { get; }

        //Constant telling if the plugin can work on offline mode or not, 
        //Fix , offline usage will not allow the access to even the base plugins like connect device and device scrren etc..
        //Dynamic , available offline is checked always while navigating to the plugin, but relatively offline neat than fix.
        bool AvailableOffline { get; }

        //Constant telling the plugin is active or not. if Active the application will load the plugin and start working.
        bool IsActive { get; }

        /// <summary>
        /// Called by the host with the connected device's types so unsuitable plug-ins are not
        /// loaded.
        /// </summary>
        bool IsLoadable(string applicationType, string deviceType);

        //The plugin Category which may be ControlView, FileManagement, Configuration, TraceView etc..
        Category PluginCategory { get; }

        //Additional Category, Sub categories of the plugin loading
        //The object can hold anyobject where the plugin when checxkes are based on the Category, they will see if 
        //they have any sub-categories so it can check
        Object PluginSubCategory { get; }

        //Help Document name containing the html document title name
        string ScreenRoleDocFile { get; }

        //To Plugin name in the sequential order
        double TopTabIndex { get; }

        //Top tabe of the plugin to display, this will be used to group a similar type of plugin
        string TopTabText { get; }

        //A help text to the plugin to be displayed as the tooltip
        string ToolTipText { get; }

        //A help topic to be attached to the control as HelpActivator attached property to the ContorlView
        string HelpTopic { get; }

        //Create the plugin screen
        Control CreateMainControl();


        /// <summary>
        /// Allows the plugin to bypass the host control and get manual control on the DoAction
        /// while the host having the Save|Cancel buttons enabled for the plugin.
        /// </summary>
        /// <returns></returns>
        bool DoAction(Control mainControl, ActionTypes actionType, Object objInfo);

        //Dispose all the resources and controls held by the plugin so that it can release the memory
        void Dispose();
    }

    //Action types determines what action is being performed such as saving, canceling, Message passing,
    //checking for any changes etc.. this is just a constant defination to tell the host what is the nature of the
    //call to the plugin ( DoAction method) and act based on this action type
    public enum ActionTypes
    {
        /// <summary>
        /// KeyDown passes key events through objInfo so a plug-in can handle shortcuts.
        /// </summary>
        None,
        Save,
        Cancel,
        Message,
        KeyDown,
        REFRESH,
        DTU_GENERATE,
        MOUSE_WHEEL,
        // Other spellings: 015's DoAction, a copy of 009's, has these where 009 has SAVE,
        // DTU_GENERATE, CANCEL, REFRESH and MOUSE_WHEEL.
        SAVE = Save,
        CANCEL = Cancel,
        AllowTabIn = REFRESH,
        RequestDataSource = DTU_GENERATE,
        AllowTabOut = MOUSE_WHEEL
    }


    

}
