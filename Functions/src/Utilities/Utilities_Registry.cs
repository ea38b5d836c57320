using Microsoft.Win32;

namespace Functions.Utilities
{
    public static class Utilities_Registry
    {
        #region Public Functions
        /// <summary>
        /// Opens the sub key for reading; null when it does not exist. The caller closes it.
        /// </summary>
        public static RegistryKey GetSubKey(RegistryKey a_Root, string a_SubKey)
        {
            return a_Root.OpenSubKey(a_SubKey);
        }

        /// <summary>
        /// The value stored under the name; null when there is none.
        /// </summary>
        public static object GetKeyValue(RegistryKey a_Key, string a_Name)
        {
            return a_Key.GetValue(a_Name);
        }

        /// <summary>
        /// Creates the sub key when it is missing and stores the value under the name.
        /// </summary>
        public static void CreateFlag(RegistryKey a_Root, string a_SubKey, string a_Name, object a_Value, RegistryValueKind a_Kind)
        {
            using (RegistryKey key = a_Root.CreateSubKey(a_SubKey))
            {
                key.SetValue(a_Name, a_Value, a_Kind);
            }
        }

        /// <summary>
        /// Overwrites the value of an existing sub key.
        /// </summary>
        public static void UpdateKeyValue(RegistryKey a_Root, string a_SubKey, string a_Name, object a_Value, RegistryValueKind a_Kind)
        {
            using (RegistryKey key = a_Root.OpenSubKey(a_SubKey, true))
            {
                key.SetValue(a_Name, a_Value, a_Kind);
            }
        }
        #endregion // Public Functions
    }
}
