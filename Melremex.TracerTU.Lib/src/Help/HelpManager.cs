using System;
using System.Windows.Forms;
using Functions.Utilities;

namespace Melremex.TracerTU.Help
{
	/// <summary>
	/// Holds one compiled help file path per help type and opens it in the HTML Help viewer.
	/// </summary>
	public static class HelpManager
	{
		/// <summary>
		/// Call once from the app to initalize the 
		/// connect help file name.
		/// </summary>
		/// <param name="a_ControlsHelpFile">
		/// The help file.
		/// </param>
		public static void SetConnectHelp(string a_ControlsHelpFile)
		{
            // Setters may be called more than once; the last call wins.
            m_ConnectHelpPath = HelpPath(a_ControlsHelpFile);
		}

		/// <summary>
		/// Call once from the app to initalize the 
		/// controls help file name.
		/// </summary>
		/// <param name="a_ControlsHelpFile">
		/// The help file.
		/// </param>
		public static void SetControlsHelp(string a_ControlsHelpFile)
		{
            m_ControlsHelpPath = HelpPath(a_ControlsHelpFile);
		}

		/// <summary>
		/// Call once from the app to initalize the 
		/// chiller help file name.
		/// </summary>
		/// <param name="a_ControlsHelpFile">
		/// The help file.
		/// </param>
		public static void SetChillerHelp(string a_ControlsHelpFile)
		{
            m_ChillerHelpPath = HelpPath(a_ControlsHelpFile);
        }

        private static string HelpPath(string a_ControlsHelpFile)
        {
            // HelpDirectory is concatenated directly, so it must end with a path separator; ".chm"
            // is appended to the bare name, e.g. "Chiller" becomes "<HelpDirectory>Chiller.chm".
            return string.Format(@"{0}{1}.chm", Utilities_Directory.HelpDirectory, a_ControlsHelpFile);
		}


		/// <summary>
		/// Show Specified Help via the HTML Help Viewer.
		/// </summary>
		/// <param name="a_HelpType">Specified Help Type.</param>
		public static void ShowHelp(HelpType a_HelpType)
		{
			// HELP API WON'T WORK UNLESS THERE IS A FORM ATTACHED

            switch (a_HelpType)
			{
				// A help type whose setter was never called is skipped silently rather than
				// opening a viewer.
				case HelpType.Chiller: if (m_ChillerHelpPath != null)
					{
						System.Windows.Forms.Help.ShowHelp(hForm, m_ChillerHelpPath);
					}
					break;
				case HelpType.Controls: if (m_ControlsHelpPath != null)
					{
						System.Windows.Forms.Help.ShowHelp(hForm, m_ControlsHelpPath);
					}
                    break;
				case HelpType.Connect: if (m_ConnectHelpPath != null)
					{
						System.Windows.Forms.Help.ShowHelp(hForm, m_ConnectHelpPath);
					}
					break;
			}
		}

        /// <summary>
        /// Show Specified Help via the HTML Help Viewer.
        /// </summary>
        /// <param name="a_HelpType">Specified Help Type.</param>
        /// <param name="a_HelpTopic">Specified What is to be displayed.</param>
        public static void ShowHelp(HelpType a_HelpType, string a_HelpTopic)
        {
            // HELP API WON'T WORK UNLESS THERE IS A FORM ATTACHED

            switch (a_HelpType)
            {
                case HelpType.Chiller:
                    if (m_ChillerHelpPath != null)
                    {
                        // HelpNavigator.Topic treats the topic as a page path inside the .chm
                        // file.
                        System.Windows.Forms.Help.ShowHelp(hForm, m_ChillerHelpPath, HelpNavigator.Topic, a_HelpTopic);
                    }
                    break;
                case HelpType.Controls:
                    if (m_ControlsHelpPath != null)
                    {
						System.Windows.Forms.Help.ShowHelp(hForm, m_ControlsHelpPath, HelpNavigator.Topic, a_HelpTopic);
                    }
                    break;
                case HelpType.Connect:
                    if (m_ConnectHelpPath != null)
                    {
						System.Windows.Forms.Help.ShowHelp(hForm, m_ConnectHelpPath, HelpNavigator.Topic, a_HelpTopic);
                    }
                    break;
            }
        }

		private static string m_ChillerHelpPath;
		private static string m_ControlsHelpPath;
		private static string m_ConnectHelpPath;

		/// <summary>
		/// Empty form so help will come to top
		/// </summary>
		private static readonly Form hForm;

		/// <summary>
		/// Help.ShowHelp needs a parent control with a handle; CreateControl forces the handle so
		/// the viewer has an owner and comes to the front.
		/// </summary>
		static HelpManager()
		{
			// Help API fails unless there is a Form associated with it
			hForm = new Form();
			hForm.CreateControl();
		}
	}
}
