using System;
using System.Reflection;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// This attribute allows you to store supported dimensions in an enum type
    /// </summary>
    public sealed class TSupportedDimensions : Attribute
    {
        #region Fields (2) 

        /// <summary>
        /// integer value that determines the default dimension
        /// </summary>
        private readonly int m_defaultDimension;

        /// <summary>
        /// string value that determines the supported dimensionality
        /// </summary>
        private readonly string m_supportedDimensions;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// TSupportedDimensions constructor
        /// </summary>
        /// <param name="a_supportedDimensions">supported dimension string value to initialize</param>
        public TSupportedDimensions(string a_supportedDimensions)
        {
            // The default dimension stays 0 with this constructor.
            m_supportedDimensions = a_supportedDimensions;
        }

        public TSupportedDimensions(string a_supportedDimensions, int a_defaultDimension)
        {
            m_supportedDimensions = a_supportedDimensions;
            m_defaultDimension = a_defaultDimension;
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (2) 

        /// <summary>
        /// Method to get the supported dimenions of the property added via the TSupportedDimensions attribute
        /// </summary>
        /// <param name="a_enum">Enum value to retrieve the attribute value for</param>
        /// <returns>the supported dimenions of the property added via the TSupportedDimensions attribute</returns>
        public static string GetSupportedDimensions(Enum a_enum)
        {
            // Look for our attribute
            MemberInfo[] memInfo = a_enum.GetType().GetMember(a_enum.ToString());

            // The enum value must be a named member; a combined or undefined value finds no member
            // and returns empty.
            if (memInfo.Length > 0)
            {
                // Pull out the description value
                object[] attrs = TEnumDescriptionAttribute.GetAttributes(a_enum, typeof(TSupportedDimensions));
                if (attrs.Length > 0)
                {
                    return ((TSupportedDimensions)attrs[0]).m_supportedDimensions;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Method to get the default dimenions of the property added via the TSupportedDimensions attribute
        /// </summary>
        /// <param name="a_enum">Enum value to retrieve the attribute value for</param>
        /// <returns>the default dimenions of the property added via the TSupportedDimensions attribute</returns>
        public static int GetDefaultDimension(Enum a_enum)
        {
            // Look for our attribute
            MemberInfo[] memInfo = a_enum.GetType().GetMember(a_enum.ToString());

            if (memInfo.Length > 0)
            {
                // Pull out the description value
                object[] attrs = TEnumDescriptionAttribute.GetAttributes(a_enum, typeof(TSupportedDimensions));
                if (attrs.Length > 0)
                {
                    // Gives 0 when the attribute was built without a default, the same result as
                    // when no attribute is present.
                    return ((TSupportedDimensions)attrs[0]).m_defaultDimension;
                }
            }

            return 0;
        }

        #endregion Methods 
    }
}
