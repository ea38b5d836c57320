using System;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Attribute used to decorate EVOX Property Name with a string
    /// consisting of all point types supported
    /// </summary>
    public sealed class TSupports : Attribute
    {
        #region Fields (2) 

        /// <summary>
        /// the name of the supported attribute
        /// </summary>
        readonly string m_name;

        /// <summary>
        /// a string consisting of all point types supported
        /// </summary>
        private readonly string m_supportedPoints;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Constructor used to initialize the Supports attribute
        /// </summary>
        /// <param name="a_supportedPoints">a string consisting of all point types supported</param>
        public TSupports(string a_supportedPoints, string a_evoxPropertyName)
        {
            // Supports does a substring match on this string, so it must not be null.
            m_supportedPoints = a_supportedPoints;
            m_name = a_evoxPropertyName;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// gets the EVOX Property name
        /// </summary>
        public string EvoxPropertyName
        {
            get { return m_name; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        /// <summary>
        /// Determines if the supported points contain the Point type.
        /// </summary>
        /// <param name="a_pointType">Point type in question</param>
        /// <returns>returns true, if supported point type is found, otherwise false</returns>
        public bool Supports(TPointType a_pointType)
        {
            bool isSupported = false;
            // Variable types and Unknown are never reported as supported. The matching is by
            // substring, so "AI" also matches text such as "MAIN".
            switch (a_pointType)
            {
                case TPointType.Analog_Input:
                    if (m_supportedPoints.Contains("AI"))
                    {
                        isSupported = true;
                    }
                    break;
                case TPointType.Analog_Output:
                    if (m_supportedPoints.Contains("AO"))
                    {
                        isSupported = true;
                    }
                    break;
                case TPointType.Binary_Input:
                    if (m_supportedPoints.Contains("BI"))
                    {
                        isSupported = true;
                    }
                    break;
                case TPointType.Binary_Output:
                    if (m_supportedPoints.Contains("BO"))
                    {
                        isSupported = true;
                    }
                    break;
                case TPointType.MultiState_Input:
                    if (m_supportedPoints.Contains("MI"))
                    {
                        isSupported = true;
                    }
                    break;
                case TPointType.MultiState_Output:
                    if (m_supportedPoints.Contains("MO"))
                    {
                        isSupported = true;
                    }
                    break;
            }

            return isSupported;
        }

        #endregion Methods 
    }


}
