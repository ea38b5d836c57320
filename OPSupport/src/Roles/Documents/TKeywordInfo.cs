/*
 * Holds per-keyword metadata loaded from an equipment's keyword info XML, plus the low and high
 * limits found under its validation rules. TKeyHelper feeds each XML attribute into
 * SetAttributeValue and each validation rule child node into SetRule. The public properties then
 * read the stored attribute strings back, and the Has* checks tell whether a value is present and
 * non-empty. TStptLimit describes one limit as a name with optional scale and offset, or as a
 * plain value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// One limit. Name comes from the rule's key attribute and Value from val; each field stays
    /// null when the rule omitted it.
    /// </summary>
    public class TStptLimit 
    {
        private string name;
        private double? m_value;
        private double? scale;
        private double? offset;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        public double? Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public double? Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public double? Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// A Scale other than 1 adds a percentage prefix, and an Offset is appended, with a plus
        /// sign when positive (a negative Offset keeps its own minus). Example: Name "Max", Scale
        /// 0.5 and Offset 2 give "50% Max+ 2"; Offset -3 instead gives "50% Max-3".
        /// </summary>
        public override string ToString()
        {
            string retValue = Name;
            
            //if scale has been set then
            if (Scale != null)
            {
                if (Scale != 1)
                {
                    retValue = Scale * 100 + "% " + Name;
                }
            }

            if (Offset != null)
            {
                retValue += (Offset > 0 ? "+ " : "") + Offset;
            }
            
            // Falls back to Value only when Name is null and neither a scale other than 1 nor an
            // offset was applied. A null Value then yields an empty string.
            return retValue ?? Value.ToString();   
        }
    }
    /// <summary>
    /// Holds information about each keyword
    /// </summary>
    public class TKeywordInfo
    {
        //Attibute values in xml
        private const string ATTRB_NAME = "name";
        private const string ATTRB_MIN_VALUE = "minValue";
        private const string ATTRB_MAX_VALUE = "maxValue";
        private const string ATTRB_DEFAULT_VALUE = "defaultValue";
        private const string ATTRB_DATA_TYPE = "dataType";
        private const string ATTRB_PRECISION = "precision";
        private const string ATTRB_DIMENSION = "dimension";
        private const string ATTRB_UNITS = "units";
        private const string ATTRB_PROPERTY_CLASS = "propertyClass";
        private const string ATTRB_WRITABLE = "writable";
        private const string ATTRB_DISPLAY_ID = "displayID";
        private const string ATTRB_DISPLAY_NAME = "displayName";        

        //holds the keyword info attribute values
        private Dictionary<string, string> m_KeywordInfoAttrib = new Dictionary<string, string>(StringComparer.Ordinal);

        //Validation Rules
        public List<TStptLimit> LowLimit;
        /// <summary>
        /// Both lists stay null until SetRule sees the first rule of that kind, so readers must
        /// check for null.
        /// </summary>
        public List<TStptLimit> HighLimit;        

        public TKeywordInfo()
        {            
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="a_Rhs"></param>
        public TKeywordInfo(TKeywordInfo a_Rhs)
        {
            // Copies only the attribute values; LowLimit and HighLimit are left null in the copy.
            foreach (string strKey in a_Rhs.m_KeywordInfoAttrib.Keys)
            {
                this.m_KeywordInfoAttrib[strKey] = a_Rhs.m_KeywordInfoAttrib[strKey];
            }
        }

        #region Check Availability of Attributes

        /// <summary>
        /// Each Has* property is true only when the attribute was loaded with a non-empty value, so
        /// an empty attribute in the XML counts as absent.
        /// </summary>
        public bool HasDimension
        {
            get
            {
                return HasNotNullAttribute(ATTRB_DIMENSION);
            }
        }

        public bool HasMin
        {
            get
            {
                return HasNotNullAttribute(ATTRB_MIN_VALUE);
            }
        }

        public bool HasMax
        {
            get
            {
                return HasNotNullAttribute(ATTRB_MAX_VALUE);
            }
        }

        public bool HasDefault
        {
            get
            {
                return HasNotNullAttribute(ATTRB_DEFAULT_VALUE);
            }
        }

        public bool HasPrecision
        {
            get
            {
                return HasNotNullAttribute(ATTRB_PRECISION);
            }
        }

        public bool HasUnits
        {
            get
            {
                return HasNotNullAttribute(ATTRB_UNITS);
            }
        }

        public bool HasPropertyClass
        {
            get
            {
                return HasNotNullAttribute(ATTRB_PROPERTY_CLASS);
            }
        }

        public bool HasWritable
        {
            get
            {
                return HasNotNullAttribute(ATTRB_WRITABLE);
            }
        }

        public bool HasDisplayID
        {
            get
            {
                return HasNotNullAttribute(ATTRB_DISPLAY_ID);
            }
        }

        public bool HasDisplayName
        {
            get
            {
                return HasNotNullAttribute(ATTRB_DISPLAY_NAME);
            }
        }

        #endregion

        #region Access the Attributes

        /// <summary>
        /// Value of the name attribute, which TKeyHelper uses as the lookup key for this keyword.
        /// Like the other accessors, it returns null for an attribute never set and returns an
        /// empty string as is.
        /// </summary>
        public string Keyword
        {
            get
            {
                return GetAttributeValue(ATTRB_NAME);
            }
        }

        public string Dimension
        {
            get
            {
                return GetAttributeValue(ATTRB_DIMENSION);
            }
        }

        public string Min
        {
            get
            {
                return GetAttributeValue(ATTRB_MIN_VALUE);
            }
        }

        public string Max
        {
            get
            {
                return GetAttributeValue(ATTRB_MAX_VALUE);
            }
        }

        /// <summary>
        /// Returns -1 when precision is missing or empty. Otherwise Convert.ToInt32 parses the text
        /// and throws FormatException if it is not an integer.
        /// </summary>
        public int Precision
        {
            get
            {
                if (!HasPrecision)
                {
                    return -1;
                }
                return Convert.ToInt32(m_KeywordInfoAttrib[ATTRB_PRECISION]);
            }
        }

        public string Default
        {
            get
            {
                return GetAttributeValue(ATTRB_DEFAULT_VALUE);
            }
        }

        public string Units
        {
            get
            {
                return GetAttributeValue(ATTRB_UNITS);
            }
        }

        public string PropertyClass
        {
            get
            {
                return GetAttributeValue(ATTRB_PROPERTY_CLASS);
            }
        }

        /// <summary>
        /// A missing attribute gives null, which Convert.ToBoolean turns into false. Text other
        /// than true or false (any case) throws FormatException.
        /// </summary>
        public bool Writable
        {
            get
            {
                return Convert.ToBoolean(GetAttributeValue(ATTRB_WRITABLE));
            }
        }

        public string DisplayID
        {
            get
            {
                return GetAttributeValue(ATTRB_DISPLAY_ID);
            }
        }

        public string DisplayName
        {
            get
            {
                return GetAttributeValue(ATTRB_DISPLAY_NAME);
            }
            // Overwrites the loaded value, which also makes HasDisplayName true for any non-empty
            // value.
            set
            {
                SetAttributeValue(ATTRB_DISPLAY_NAME, value);
            }
        }
        #endregion

        #region Private helper functions

        /// <summary>
        /// Requires both presence and a non-empty value, while GetAttributeValue checks presence
        /// only.
        /// </summary>
        private bool HasNotNullAttribute(string a_strAttrb)
        {
            return (m_KeywordInfoAttrib.ContainsKey(a_strAttrb) && !string.IsNullOrEmpty(m_KeywordInfoAttrib[a_strAttrb]));
        }

        private string GetAttributeValue(string a_strAttrib)
        {
            if (m_KeywordInfoAttrib.ContainsKey(a_strAttrib))
            {
                return m_KeywordInfoAttrib[a_strAttrib];
            }
            return null;
        }
        #endregion

        //internal function to call from TKeyHelper
        internal void SetAttributeValue(string a_strAttrib, string a_Val)
        {
            // The attribute store is keyed ordinally by XML attribute name. This overwrites rather
            // than adds, so a repeated name keeps the last value.
            m_KeywordInfoAttrib[a_strAttrib] = a_Val;
        }
        

        /// <summary>
        /// Turns one validation rule node into a TStptLimit and appends it to LowLimit or HighLimit
        /// by element name ("lowlimit" or "highlimit", case-sensitive). Any other element name
        /// builds the limit but stores nothing.
        /// </summary>
        internal void SetRule(XmlNode attr)
        {

            // Exceptions are swallowed, and the limit is added only after all parsing, so a rule
            // with a non-numeric scale, offset or val is dropped whole. Non-element children such
            // as comments have null Attributes, throw on the first lookup and are skipped the same
            // way.
            try //Handle any unexpected error as this is a rather complex operation
            {
                if (attr != null)
                {
                    TStptLimit retValue = new TStptLimit();
                  
                    if (attr.Attributes["key"] != null)
                    {
                        retValue.Name = attr.Attributes["key"].Value.ToString();
                    }
                    if (attr.Attributes["scale"] != null)
                    {
                        // Invariant culture means the XML must use a dot as decimal separator, for
                        // example "0.5", whatever the machine's locale.
                        retValue.Scale = Convert.ToDouble(attr.Attributes["scale"].Value, CultureInfo.InvariantCulture);
                    }
                    if (attr.Attributes["offset"] != null)
                    {
                        retValue.Offset = Convert.ToDouble(attr.Attributes["offset"].Value, CultureInfo.InvariantCulture);
                    }
                    if (attr.Attributes["val"] != null)
                    {
                        retValue.Value = Convert.ToDouble(attr.Attributes["val"].Value, CultureInfo.InvariantCulture);
                    }
                    if (attr.Name == "lowlimit")
                    {
                        if (this.LowLimit != null)
                        {
                            this.LowLimit.Add(retValue);
                        }
                        else
                        {
                            this.LowLimit = new List<TStptLimit>();
                            this.LowLimit.Add(retValue);
                        }
                    }
                    else if (attr.Name == "highlimit")
                    {
                        if (this.HighLimit != null)
                        {
                            this.HighLimit.Add(retValue);
                        }
                        else
                        {
                            this.HighLimit = new List<TStptLimit>();
                            this.HighLimit.Add(retValue);
                        }
                    }                    
                }
            }
            catch (Exception )
            {
            }            
        }        
    }
}
