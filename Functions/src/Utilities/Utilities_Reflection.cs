using System;
using System.ComponentModel;
using System.Reflection;

namespace Functions.Utilities
{
    public static class Utilities_Reflection
    {
        #region Public Functions
        /// <summary>
        /// The [Description] text of the enum member; empty when it has none.
        /// </summary>
        public static string GetDescription(Enum a_Value)
        {
            DescriptionAttribute attribute = GetAttribute<DescriptionAttribute>(a_Value);
            return (attribute == null) ? string.Empty : attribute.Description;
        }

        /// <summary>
        /// The [DefaultValue] of the enum member; null when it has none.
        /// </summary>
        public static object GeDefaultValue(Enum a_Value)
        {
            DefaultValueAttribute attribute = GetAttribute<DefaultValueAttribute>(a_Value);
            return (attribute == null) ? null : attribute.Value;
        }
        #endregion // Public Functions

        #region Private Functions
        /// <summary>
        /// Looks at every member of that value, so a member spelled several ways finds the
        /// attribute whichever spelling carries it.
        /// </summary>
        private static T GetAttribute<T>(Enum a_Value) where T : Attribute
        {
            foreach (FieldInfo field in a_Value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (a_Value.Equals(field.GetValue(null)) && Attribute.IsDefined(field, typeof(T)))
                    return (T)Attribute.GetCustomAttribute(field, typeof(T));
            }
            return null;
        }
        #endregion // Private Functions
    }
}
