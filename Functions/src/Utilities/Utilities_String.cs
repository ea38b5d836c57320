using System;
using System.Globalization;
using System.Text;

namespace Functions.Utilities
{
    public static class Utilities_String
    {
        #region Public Functions
        /// <summary>
        /// Turns the "\n" escapes a string table holds into line breaks. Null stays null.
        /// </summary>
        public static string retrieveCleanFormattedStringFromResource(string a_String)
        {
            return (a_String == null) ? null : a_String.Replace("\\n", Environment.NewLine);
        }

        public static string retrieveCleanFormattedStrFromResource(string a_String)
        {
            return retrieveCleanFormattedStringFromResource(a_String);
        }

        /// <summary>
        /// Number of bytes the text takes in UTF-8, as the device stores names. Null counts 0.
        /// </summary>
        public static int GetByteCount(string a_String)
        {
            return (a_String == null) ? 0 : Encoding.UTF8.GetByteCount(a_String);
        }

        /// <summary>
        /// "true" in any case gives true; anything else gives false.
        /// </summary>
        public static bool StringToBool(string a_String)
        {
            bool result;
            return bool.TryParse(a_String, out result) && result;
        }

        /// <summary>
        /// Reads the TimeSpan.ToString form ("hh:mm:ss"); text that does not parse gives zero.
        /// </summary>
        public static TimeSpan StringToTimeSpan(string a_String)
        {
            TimeSpan result;
            return TimeSpan.TryParse(a_String, CultureInfo.InvariantCulture, out result) ? result : TimeSpan.Zero;
        }

        public static string[] splitString(string a_String, char a_Separator)
        {
            return a_String.Split(a_Separator);
        }
        #endregion // Public Functions
    }
}
