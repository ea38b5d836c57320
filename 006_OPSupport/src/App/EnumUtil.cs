using System;
using System.ComponentModel;

namespace OPSupport.App
{
    /// <summary>
    /// Utility to support enum 
    /// </summary>
    public class EnumUtil
    {
        /// <summary>
        /// Gets the description of the enum
        /// </summary>
        /// <param name="a_Enum">The value of the enum as one of the enum types</param>
        /// <returns>returns the enum description</returns>
        public static string GetDescription(Enum a_Enum)
        {
            // GetField returns null for a value that is not a named member, such as a combined
            // flags value, so this line then throws NullReferenceException.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])a_Enum.GetType().GetField(a_Enum.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                // Only the first DescriptionAttribute is used.
                return attributes[0].Description.ToString();
            }
            else
            {
                return a_Enum.ToString();
            }
        }
    }
}
