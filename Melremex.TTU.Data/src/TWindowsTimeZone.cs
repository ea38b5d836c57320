using System;
using System.Reflection;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Class extends from System.Attribute class.  Stores a key value pair for string-to-text pairs
    /// </summary>
    public sealed class TWindowsTimeZone : Attribute
    {

        #region Properties (1) 

        /// <summary>
        /// Text property
        /// </summary>
        public string Text { get; private set; }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="text">a text string.</param>
        public TWindowsTimeZone(string text)
        {
            Text = text;
        }

        #endregion Constructors 

        // Public Methods (1) 

        /// <summary>
        /// Gets the string value associated with the given enum system value.
        /// </summary>
        /// <param name="en">Enum System Value.</param>
        /// <returns>A string representing the enum system value passed in, or the enum's name if none is found.</returns>
        public static string GetWindowsTimeZoneId(Enum en)
        {
            // The enum's name is used as a fallback, so an undecorated or undefined value still
            // gives a non-empty id.
            MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());

            if (null != memInfo && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(TWindowsTimeZone), false);

                if (null != attrs && attrs.Length > 0)
                {
                    return ((TWindowsTimeZone)attrs[0]).Text;
                }
            }

            return en.ToString();
        }
    }

}
