using System.Windows.Forms;
using Melremex.TracerTU.Logger;

namespace Melremex.TracerTU.Dialogs
{
    /// <summary>
    /// Helper class for launching modal dialogs
    /// </summary>
    internal static class DialogLauncher
    {

        /// <summary>
        /// Launches the about dialog box
        /// </summary>
        /// <returns></returns>
        internal static DialogResult LaunchAbout()
        {
            LogWriter.WriteAppLogItem("Launching about");
            DialogResult retval;
            // The using block disposes the dialog once its result is read.
            using (Melremex.TracerTU.Dialogs.FormInfo formInfo = new FormInfo())
                retval = formInfo.ShowDialog();

            return retval;
        }

        /// <summary>
        /// Launches the register license dialog box.
        /// </summary>
        /// <returns></returns>
        internal static DialogResult ShowLicenseDialogRegister()
        {
            return new Melremex.TracerTU.Dialogs.frmRegisterLicense().ShowDialog();
        }

        /// <summary>
        /// Launches the device discovery dialog box.
        /// </summary>
        /// <returns></returns>
        internal static DialogResult LaunchDeviceDiscovery()
        {
            LogWriter.WriteAppLogItem("Launching device discovery Dialog");
            DialogResult dr;
            // DeviceDiscovery throws ArgumentNullException when this device is null.
            Melremex.TTU.Data.IDevice device = PluginInterface.PluginHead.Plugins.Device;
            // Closing a form shown with ShowDialog hides it without disposing it, so the using
            // block disposes it.
            using (Melremex.TracerTU.Dialogs.DeviceDiscovery discoveryDlg = new Melremex.TracerTU.Dialogs.DeviceDiscovery(device))
                dr = discoveryDlg.ShowDialog();

            return dr;
        }
    }
}
