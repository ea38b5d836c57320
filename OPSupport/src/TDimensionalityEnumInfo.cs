using System;

namespace OPSupport
{
    #region TDimensionalityEnumInfo

    /// <summary>
    /// Class to store Dimensionality Enum Contract and Default Unit.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    class TDimensionalityEnumInfo : Attribute
    {
        /// <summary>
        /// Contract.
        /// </summary>
        public String Contract { get; set; }
        /// <summary>
        /// Default SI Unit.
        /// </summary>
        public String DefaultSIUnit { get; set; }
        /// <summary>
        /// Default IP Unit.
        /// </summary>
        public String DefaultIPUnit { get; set; }
        /// <summary>
        /// Unit in which the controller supports the enum
        /// </summary>
        public String DefaultControllerUnit { get; set; }

        /// <summary>
        /// Static method to get Contract for the passed enum.
        /// </summary>
        /// <param name="a_Enum">Enum from which to get attribute.</param>
        /// <returns>Contract as a string.</returns>
        internal static String GetContract(Enum a_Enum)
        {
            String contract = String.Empty;
            try
            {
                object[] attributes = GetCustomAttributes(a_Enum);
                if (attributes != null && attributes.Length > 0 &&
                     attributes[0] is TDimensionalityEnumInfo)
                {
                    contract = (attributes[0] as TDimensionalityEnumInfo).Contract;
                }
            }
            catch (Exception )
            {
                contract = String.Empty;
            }
            return contract;
        }

        /// <summary>
        /// Static method to get Default SI Unit for the passed enum.
        /// </summary>
        /// <param name="a_Enum">Enum from which to get attribute.</param>
        /// <returns>Default SI Unit as a string.</returns>
        internal static String GetDefaultSIUnit(Enum a_Enum)
        {
            String unit = String.Empty;
            try
            {
                object[] attributes = GetCustomAttributes(a_Enum);
                if (attributes != null && attributes.Length > 0 &&
                     attributes[0] is TDimensionalityEnumInfo)
                {
                    unit = (attributes[0] as TDimensionalityEnumInfo).DefaultSIUnit;
                }
            }
            catch (Exception )
            {
                unit = null;
            }
            return unit;
        }

        /// <summary>
        /// Static method to get Default IP Unit for the passed enum.
        /// </summary>
        /// <param name="a_Enum">Enum from which to get attribute.</param>
        /// <returns>Default IP Unit as a string.</returns>
        internal static String GetDefaultIPUnit(Enum a_Enum)
        {
            String unit = String.Empty;
            try
            {
                object[] attributes = GetCustomAttributes(a_Enum);
                if (attributes != null && attributes.Length > 0 &&
                     attributes[0] is TDimensionalityEnumInfo)
                {
                    unit = (attributes[0] as TDimensionalityEnumInfo).DefaultIPUnit;
                }
            }
            catch (Exception )
            {
                unit = null;
            }
            return unit;
        }

        /// <summary>
        /// Static method to get Default Controller Unit for the passed enum.
        /// </summary>
        /// <param name="a_Enum">Enum from which to get attribute.</param>
        /// <returns>Default Controller Unit as a string.</returns>
        internal static String GetDefaultControllerUnit(Enum a_Enum)
        {
            String unit = String.Empty;
            try
            {
                object[] attributes = GetCustomAttributes(a_Enum);
                if (attributes != null && attributes.Length > 0 &&
                     attributes[0] is TDimensionalityEnumInfo)
                {
                    unit = (attributes[0] as TDimensionalityEnumInfo).DefaultControllerUnit;
                }
            }
            catch (Exception )
            {
                unit = String.Empty;
            }
            return unit;
        }

        /// <summary>
        /// Common method to get custom attributes for an enum.
        /// </summary>
        /// <param name="a_Enum">Enum to get instance and attrbues.</param>
        /// <returns>Array of objects</returns>
        private static object[] GetCustomAttributes(Enum a_Enum)
        {
            object[] attributes = null;
            // Other names share a member's value, so the member that carries the attribute is
            // looked up by value. A value that is not a defined member matches none, and this
            // returns null.
            foreach (System.Reflection.FieldInfo field in a_Enum.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if (field.GetValue(null).Equals(a_Enum) && field.IsDefined(typeof(TDimensionalityEnumInfo), false))
                {
                    attributes = field.GetCustomAttributes(typeof(TDimensionalityEnumInfo), false);
                }
            }
            return attributes;
        }
    }

    #endregion
}
