/*
 * Holds application-wide static state and entry points: the licence record, the shared plugin
 * manager, the connection result and UI flags. It also routes dialog, utility and help requests to
 * the launcher and help classes. All members are static, so every caller reads and writes the same
 * values, and the forced shutdown sets its flag before asking the application to exit.
 */
using System;

using System.Windows.Forms;


using Melremex.TracerTU.Dialogs;
using Melremex.TracerTU.Enums;
using Melremex.TracerTU.Logger;
using Melremex.TracerTU.Help;
using Melremex.TracerTU.Support;
using PluginInterface;

namespace Melremex.TracerTU
{
    /// <summary>
    /// Licence details held as strings; EndDate defaults to today's date formatted with the current
    /// culture's settings when the instance is created.
    /// </summary>
    class ActiveLicenseInfo
    {
        public string Customer;
        public string PCID;
        public string Company = "Melremex";
        public string Version = "4.0";
        public string StartDate;
        public string EndDate = DateTime.Today.ToString();
        public string ProductID = "-1";
    }      
    
    public class Services
    {
        private static ConnectStatus m_ConnectResult;

        /// <summary>
        /// Single licence record shared by the assembly; code that fills it writes into this
        /// instance.
        /// </summary>
        internal static ActiveLicenseInfo ActiveLicenseInfo = new ActiveLicenseInfo();

        /// <summary>
        /// The one PluginManager instance shared across the application;
        /// PluginManager.GetPluginInfo reads some results back through this field.
        /// </summary>
        public static PluginManager PluginManager = new PluginManager();
        
        public static bool DeviceTreeVisible = false;
        public static bool performExtremeExit = false;

        /// <summary>
        /// Thin wrapper over the static field, so the last value set is what every reader sees.
        /// </summary>
        public static ConnectStatus ConnectResult
        {
            get
            {
                return m_ConnectResult;
            }
            set
            {
                m_ConnectResult = value;
            }
        }

        private static bool m_TGELoadingInProgress = false;

        /// <summary>
        /// Values of Dialog not listed below fall through and return DialogResult.Cancel without
        /// showing anything.
        /// </summary>
        public static DialogResult Show(Dialog a_Dialog)
        {
                       
            DialogResult dRes = DialogResult.Cancel;
            switch (a_Dialog)
            {
                case Dialog.About:                    
                    dRes = DialogLauncher.LaunchAbout();
                    break;
                case Dialog.RegisterLicense:
                    dRes = DialogLauncher.ShowLicenseDialogRegister();
                    break;
                case Dialog.DeviceDiscovery:
                    dRes = DialogLauncher.LaunchDeviceDiscovery();
                    break;
            }

            return dRes;
        }

        public static void Show(Utility a_Utility, object[] a_Params)
        {
        }

        /// <summary>
        /// Forwards with a null parameter array.
        /// </summary>
        public static void Show(Utility a_Utility)
        {
            Show(a_Utility, null);
        }

        public static bool Close(Utility a_Utility)
        {
            bool bRes = true;

            return bRes;
        }

        public static void ShowHelp()
        {
            HelpManager.ShowHelp(HelpType.Contents);
        }

        public static void ShowHelp(string a_HelpTopic)
        {
            HelpManager.ShowHelp(HelpType.Contents, a_HelpTopic);
        }

        /// <summary>
        /// The flag is set before Application.Exit so it already reads true while open forms
        /// receive their closing events; an exception is logged rather than thrown.
        /// </summary>
        public static void PerformExtremeMeasureDisconnect()
        {
            try
            {
                performExtremeExit = true;
                Application.Exit();
            }
            catch (Exception ex)
            {
                LogWriter.WriteErrorLogItem("Form1.performExtremeMeasureDisconnect - " + ex.Message);
            }
        }
    }    
}
