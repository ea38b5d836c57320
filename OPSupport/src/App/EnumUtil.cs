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
            // Other names share a member's value, so the member that carries the description is
            // looked up by value; a value with no described member gives its name.
            DescriptionAttribute[] attributes = new DescriptionAttribute[0];
            foreach (System.Reflection.FieldInfo field in a_Enum.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if (field.GetValue(null).Equals(a_Enum) && field.IsDefined(typeof(DescriptionAttribute), false))
                {
                    attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                }
            }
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
