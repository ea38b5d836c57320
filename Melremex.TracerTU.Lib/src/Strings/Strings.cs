/*
 * Loads localized strings from file-based .resources files in the "I18N Resources" folder under
 * the application's startup directory, using the culture from Utilities_Globalization. TUStrings
 * holds one shared instance for base name "TTU_strings", created when that class is first used,
 * and every lookup goes through it.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using Functions.Utilities;
using Melremex.TracerTU.Logger;

namespace Melremex.TracerTU.Strings
{
	/// <summary>
	/// Manage Strings & provide String Retrieval.
	/// </summary>
	internal class Strings
	{
		private readonly ResourceManager	m_StringResource;
        private readonly CultureInfo		currentCulture;
		/// <summary>
        /// Constructs a Strings object from a relative or absolute 
		/// file path. 
		/// Prerequisite: The file exists.
		/// </summary>
        /// <param name="a_ResourceID">The file path.</param>
        internal Strings(string a_ResourceID)
        {
            // An empty ID is rejected as well as null, both with ArgumentNullException.
            if (String.IsNullOrEmpty(a_ResourceID))
                throw new ArgumentNullException("a_ResourceID");

            currentCulture = Utilities_Globalization.getCulturalInfo();
            m_StringResource = ResourceManager.CreateFileBasedResourceManager(a_ResourceID,
                                Application.StartupPath + @"\I18N Resources",
                                null);
        }

        internal string GetString(string strID)
        {
            // The raw resource text for the current culture is passed through Utilities_String
            // before being returned.
            return Utilities_String.retrieveCleanFormattedStringFromResource(m_StringResource.GetString(strID,
                                                                                                        currentCulture));
        }
    }

    public static class TUStrings
    {
        public static string GetString(string strID)
        {
            return resourceStrings.GetString(strID);
        }
        private static readonly Strings resourceStrings = new Strings("TTU_strings");
    }
}
