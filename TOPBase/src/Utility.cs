using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;  
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

namespace TOPBase {
    /// <summary>
    /// This class contains Static functions that implement common functionability in the domain 
    /// of TOPS'.  This class should not be instantiated.
    /// </summary>
    public sealed class Utility {
        private Utility() {
        }

        /// <summary>Given a generic IList of strings reduce it to a single
        /// string line separated by single char.</summary>
        /// <param name="listEle">IList of element strings.</param>
        /// <param name="sOut">Output string, or empty on error or fail.</param>
        /// <param name="cDelim">Char delimiter, separating each element.</param>
        /// <returns>Returns standard TP status codes, TP_FAIL on error.
        /// </returns>
        public static TStatus Tokenize(ICollection<string> listEle,
            out string sOut, char cDelim) {

            sOut = string.Empty;
            if (listEle == null) {
                return TStatus.InvalidParameter;
            }

            StringBuilder sb = new StringBuilder();

            foreach (string ele in listEle) {
                sb.Append(ele);
                sb.Append(cDelim);
            }

            if (sb.Length > 0)
                sOut = sb.ToString(0, sb.Length - 1);
            return TStatus.Ok;
        }

        /// <summary>Converts the defined TP_DATA_TYPE to a System Type.
        ///.</summary>
        /// <returns>Returns System.Type.
        /// </returns>
        public static System.Type ConvertToSystemType(TDataType nType) {

            // Date, DateTime and Time all map to DateTime. Any unlisted value maps to Object
            // instead of failing.
            switch (nType) {
                case TDataType.Byte:
                    return (System.Type.GetType("System.Byte"));
                case TDataType.Boolean:
                    return (System.Type.GetType("System.Boolean"));
                case TDataType.Char:
                    return (System.Type.GetType("System.Char"));
                case TDataType.Date:
                case TDataType.DateTime:
                case TDataType.Time:
                    return (System.Type.GetType("System.DateTime"));
                case TDataType.Float:
                    return (System.Type.GetType("System.Single"));
                case TDataType.Double:
                    return (System.Type.GetType("System.Double"));
                case TDataType.Integer:
                    return (System.Type.GetType("System.Int32"));
                case TDataType.String:
                    return (System.Type.GetType("System.String"));
                case TDataType.UnsignedInt:
                    return (System.Type.GetType("System.UInt32"));
                case TDataType.Short:
                    return (System.Type.GetType("System.Int16"));
                case TDataType.UnsignedShort:
                    return (System.Type.GetType("System.UInt16"));
                default:
                    break;
            }
            return (System.Type.GetType("System.Object"));
        }

        /// <summary>Given a string, parse/detokenize (split the string) into
        /// its individual components based on the given set of
        /// delimiters.</summary>
        /// <param name="sVar">Input separated string.</param>
        /// <param name="sComp">Individual components.</param>
        /// <param name="cDelims">Character delimiters, to use for splitting
        /// components.</param>
        /// <returns>Returns status code.
        /// </returns>
        public static TStatus Detokenize(string sVar, out List<string>
            sComp, char[] cDelims) {
            sComp = new List<string>();

            if (sVar != null) {
                // Split keeps empty entries, so "a,,b" gives three items, and an empty string
                // gives one empty item with Ok. Only a null input returns Error with an empty
                // list.
                string[] eachMember = sVar.Split(cDelims);

                if (eachMember != null) {
                    sComp.AddRange(eachMember);
                }
            }
            return (sComp.Count > 0) ? TStatus.Ok : TStatus.Error;
        }

        /// <summary>
        /// Given a generic object, represent it as a XML stream.
        /// </summary>
        /// <param name="o">object with (hopefully) public properties</param>
        /// <param name="sStream">String stream representation of XML document,
        /// or null on error of fail.</param>
        /// <returns>standard TP status codes, TP_FAIL on error.
        /// </returns>
        public static TStatus SerializeObjectToXmlString(Object o,
            out string sStream) {

            sStream = null;
            if (o == null) {
                return (TStatus.InvalidParameter);
            }

            try {
                XmlSerializer xSer = new XmlSerializer(o.GetType());
                // The StreamWriter is not flushed before the stream is rewound. Loading can
                // therefore see output that was not fully written, and a parse failure comes back
                // as Error.
                MemoryStream mem = new MemoryStream();
                StreamWriter sw = new StreamWriter(mem);
                xSer.Serialize(sw, o);

                mem.Position = 0;
                XmlDocument dom = new XmlDocument();
                dom.Load(mem);
                // InnerXml of the document drops any XML declaration written by the serializer.
                sStream = dom.InnerXml;

            } catch {
                return (TStatus.Error);
            }
            return (TStatus.Ok);
        }

        /// <summary>Gets associated enum value, given the enum
        /// name.</summary>
        /// <param name="tType">.Net.</param>
        /// <param name="sName">String name of enum.</param>
        /// <param name="iRtn">Associated integer value of enum.</param>
        /// <returns>Returns TRUE, FALSE on not found or
        /// failure.</returns>
        public static bool EnumNametoValue(Type tType, string sName,
            out int iRtn) {

            iRtn = 0;
            bool bRtn = true;
            try {
                // Enum.Parse accepts names and also numeric strings. The cast to int throws
                // InvalidCastException, which is not caught, when the enum's underlying type is
                // not Int32. Null or unknown names give false.
                iRtn = (int)Enum.Parse(tType, sName);
            } catch (ArgumentException) {
                bRtn = false;
            }
            return bRtn;
        }

        /// <summary>Gets associated enum name, given enum value.</summary>
        /// <param name="tType">.Net.</param>
        /// <param name="iVal">Enum value.</param>
        /// <param name="sName">String name of enum.</param>
        /// <returns>Returns TRUE, FALSE on not found or
        /// failure.</returns>
        public static bool EnumValueToName(Type tType, int iVal,
            out string sName) {
            sName = null;
            bool bRtn = false;
            try {
                // IsDefined throws when the enum's underlying type is not Int32, and the catch
                // turns that into false.
                if (Enum.IsDefined(tType, iVal)) {
                    sName = Enum.ToObject(tType, iVal).ToString();
                    bRtn = true;
                }
            } catch {
            }

            return bRtn;
        }

        /// <summary>Determines if the enum value is associated with a
        /// valid name.</summary>
        /// <param name="tType">Indicates the enum type</param>
        /// <param name="iVal">Indicate the enum value.</param>
        /// <returns>Returns TRUE, if the value is a valid enum value, FALSE
        /// otherwise.</returns>
        public static bool ValidEnumValue(Type tType, int iVal) {
            return Enum.IsDefined(tType, iVal);
        }

        /// <summary>Helper function to determine if a string is all numeric
        /// digits.</summary>
        /// <param name="sVal">Input string.</param>
        /// <returns>TRUE is is all digits, and FALSE otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public static bool IsDigit(string sVal) {

            bool bRtn = false;
            if ((sVal != null) && (sVal.Length > 0)) {
                bRtn = true;
                // Dots and minus signs are accepted anywhere and in any number, so "-", "." and
                // "1-2.3." all return true. Null or empty returns false.
                foreach (char c in sVal) {
                    if (char.IsDigit(c) == false) {
                        if (c.CompareTo('.') == 0) {
                            continue;
                        }

                        if (c.CompareTo('-') == 0) {
                            continue;
                        }
                        bRtn = false;
                        break;
                    }
                }
            }
            return bRtn;
        }

        /// <summary>This is standard method for determining if a type is really/suppose
        /// to be a rule. It should be used by all consumers.</summary>
        /// <param name="o">Indicates the RecordType.</param>
        /// <returns>TRUE is is indeeded a rule, FALSE otherwise.</returns>
        public static bool IsRuleType(Object o) {
            TRule tLook = o as TRule;
            return ((tLook != null) ? true : false);
        }
    }
}
