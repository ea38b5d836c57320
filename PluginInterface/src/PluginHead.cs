/*
 * Holds the process-wide plugin host and plugin collection as static state, created together in
 * the static constructor before any member is first used. The one PluginHost is handed out twice,
 * as IPluginHost through Plugins and as IHostConfiguration through HostConfig, so settings written
 * through one are read through the other. CreateMainWindow fills two parallel language lists.
 */
using System.Collections;
using OPSupport;

namespace PluginInterface
{
	public static class PluginHead
	{
		/// <summary>
		/// Public and writable, but the collection keeps the host it was given in the static
		/// constructor, so assigning a new host here leaves the loaded plugins on the old one.
		/// </summary>
		static public PluginHost ms_Host;
		static private PluginCollection ms_Plugins;
		/// <summary>
		/// Entries are paired by index with ms_Langcodes, so each display name and its code must be
		/// added together to keep the pairing.
		/// </summary>
		static private ArrayList ms_Langs;// Setup arraylist for language choices
		static private ArrayList ms_Langcodes;// Setup arraylist for language codes
		private static bool ms_DeveloperFlagForSessionLogging;
		#region PluginHead
		static PluginHead()
		{
			ms_Langs = new ArrayList();
			ms_Langcodes = new ArrayList();
			ms_DeveloperFlagForSessionLogging = false; // 0 masks session logging at developer level

			ms_Host = new PluginHost();
			ms_Plugins = new PluginCollection(ms_Host);
		}

		/// <summary>
		/// Appends the 24 name and code pairs without clearing first, so calling it twice leaves
		/// each pair listed twice.
		/// </summary>
		public static void CreateMainWindow()
		{
			// Language Support required sections   - Begin
			//First Item is the visible portion (to user) and second item is the underlying value which is used in code.
			ms_Langs.Add("Arabic");
			ms_Langcodes.Add("ar");
			ms_Langs.Add("Chinese (Simplified)");
			ms_Langcodes.Add("zh-CHS");
			ms_Langs.Add("Chinese (Traditional)");
			ms_Langcodes.Add("zh-CHT");
			ms_Langs.Add("English");
			ms_Langcodes.Add("en");
			ms_Langs.Add("French (France)");
			ms_Langcodes.Add("fr-FR");
			ms_Langs.Add("German");
			ms_Langcodes.Add("de");
			ms_Langs.Add("Italian");
			ms_Langcodes.Add("it");
			ms_Langs.Add("Japanese");
			ms_Langcodes.Add("ja");
			ms_Langs.Add("Korean");
			ms_Langcodes.Add("ko");
			ms_Langs.Add("Portuguese (Brazilian)");
			ms_Langcodes.Add("pt-BR");
			ms_Langs.Add("Portuguese (Portugal)");
			ms_Langcodes.Add("pt-PT");
			ms_Langs.Add("Spanish (Spain)");
			ms_Langcodes.Add("es-ES");
			ms_Langs.Add("Spanish (Mexican)");
			ms_Langcodes.Add("es-MX");
			ms_Langs.Add("Thai");
			ms_Langcodes.Add("th");
			ms_Langs.Add("Czech");
			ms_Langcodes.Add("cs");
			ms_Langs.Add("Dutch");
			ms_Langcodes.Add("nl");
			ms_Langs.Add("Greek");
			ms_Langcodes.Add("el");
			ms_Langs.Add("Hebrew");
			ms_Langcodes.Add("he");
			ms_Langs.Add("Hungarian");
			ms_Langcodes.Add("hu");
			ms_Langs.Add("Norwegian");
			ms_Langcodes.Add("nn");
			ms_Langs.Add("Polish");
			ms_Langcodes.Add("pl");
			ms_Langs.Add("Romanian");
			ms_Langcodes.Add("ro");
			ms_Langs.Add("Russian");
			ms_Langcodes.Add("ru");
			ms_Langs.Add("Swedish");
			ms_Langcodes.Add("sv");
			// Language Support required sections   - End
		}
		#endregion
		
		public static string ProductID { get { return "2"; } }
		public static IPluginHost Plugins { get { return ms_Host; } }
		public static IHostConfiguration HostConfig { get { return ms_Host; } }
		public static PluginCollection LoadedPlugins { get { return ms_Plugins; } }

		public static bool DeveloperFlagForSessionLoggingEnabled { get { return PluginHead.ms_DeveloperFlagForSessionLogging; } set { PluginHead.ms_DeveloperFlagForSessionLogging = value; } }
	} // End of Class
}
