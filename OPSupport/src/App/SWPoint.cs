using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace OPSupport.App
{
    /// <summary>
    /// This class implements the ISWPoint interface. This represents a Collaboration point and its properties
    /// </summary>
    public class SWPoint : ISWPoint
    {

        /// <summary>
        /// This gets the Collaboration point uri/key e.g. melremex:app/site_sw/new_CA_Point_1
        /// </summary>
        public String Uri { get; private set; }

        /// <summary>
        /// This gets the property of the Collaboration point.
        /// e.g. PointProperty.Description 
        /// </summary>
        public PointProperty Property { get; private set; }

        /// <summary>
        /// This gets the updated value of the property.
        /// e.g. 23.23, "New Point", true  
        /// Value should be set depending on the PointProperty.
        /// e.g. PointProperty.Out should have 23.23, PointProperty.Name should have "New Point" and PointObsolete should have true.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// This gets the error of the controller when update is performed from the Controller to the Tool for the collaboration points.
        /// The value will be null if there is no error in the controller to be sent to the Tool.
        /// The error object should be set only for reads where in some non Primitive properties do not have aright Value.
        /// e.g. Dates do not have the right format or Properties which throw exception in the device on Save/Write.
        /// </summary>
        public SWPointError Error { get; private set; }
        
        /// <summary>
        /// Creates an instance of the SWPoint class using the uri and the property value.
        /// </summary>
        /// <param name="a_Key">key to be created with Uri + Property</param>
        /// <param name="a_Value">the update of the property</param>
        /// <returns>Created SWPoint object</returns>
        /// <exception cref="ArgumentException">If the the key is not valid or if the point property is not found byt parsing the key </exception>
        public static ISWPoint Create(String a_Key, object a_Value)
        {
            // The key is split at its last non-empty '/' segment; that segment must match a
            // PointProperty description or an ArgumentException is thrown.
            return new SWPoint(a_Key, a_Value);
        }

        /// <summary>
        /// Creates an instance of the SWPoint class using the uri and the property value.
        /// </summary>
        /// <param name="a_Uri">uri of the collaboration point</param>
        /// <param name="a_Property">the property to be set</param>
        /// <param name="a_Value">the update of the property</param>
        /// <returns>Created SWPoint object</returns>
        /// <exception cref="ArgumentException">If the the key is not valid or if the point property is not found byt parsing the key </exception>
        public static ISWPoint Create(String a_Uri, PointProperty a_Property, object a_Value)
        {
            return new SWPoint(a_Uri, a_Property, a_Value);
        }

        /// <summary>
        /// Constructs an instance of the SWPoint class using the uri and the property value.
        /// </summary>
        /// <param name="a_Key">key to be created with Uri + Property</param>
        /// <param name="a_Value">the update of the property</param>
        private SWPoint(String a_Key, object a_Value)
        {
            // Both null and an empty key raise ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(a_Key))
            {
                throw new ArgumentNullException("a_Key");
            }

            string l_Uri = string.Empty;
            PointProperty l_Property = PointProperty.Undefined;
            String[] l_KeyArray;
            Regex l_digits = new Regex("[0-9]");
            // RemoveEmptyEntries drops the trailing empty piece, so "a/b/Out/" and "a/b/Out" both
            // yield "Out" as the last segment.
            l_KeyArray = a_Key.Split(new Char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

           
            // A key made only of slashes splits to nothing; no exception is thrown and Uri,
            // Property and Value stay unset.
            if (l_KeyArray.Length > 0)
            {
                String l_Prop = l_KeyArray[l_KeyArray.Length - 1].ToString();
                // Any digit in the last segment rejects the key before the description lookup, so
                // a uri ending in an instance number such as "new_CA_Point_1" fails here instead
                // of matching a property.
                if (l_digits.IsMatch(l_Prop))
                {
			        // This is neccessary to throw the correct exception if there is a digit
			        throw new ArgumentException(string.Format("The key : '{0}'is invalid. Property not found in the key when parsed.", a_Key));
                }
                bool l_matchFound = false;
                foreach (Enum l_val in Enum.GetValues(typeof(PointProperty)))
                {
                    String l_DescValue = EnumUtil.GetDescription(l_val);
                    // The comparison is ordinal and case-sensitive against the Description
                    // attribute, or the member name when it has none.
                    if (l_Prop.Equals(l_DescValue))
                    {
                        l_Property = (PointProperty)l_val;
                        // LastIndexOf finds the property text, so for "app/site/pt/Out" the uri
                        // becomes "app/site/pt/"; when the key ends with "/" the slash is cut off
                        // too and Update adds it back.
                        l_Uri = a_Key.Substring(0, a_Key.LastIndexOf(l_Prop));
                        l_matchFound = true;
                        break;
                    }
                }
                if (!l_matchFound)
                {
                    throw new ArgumentException(String.Format("The key : '{0}'is invalid. Found the property '{1}' in the which has no match for point properties", a_Key, l_Prop));
                }
                Update(l_Uri, l_Property, a_Value);
            }
        }

        /// <summary>
        /// Constructs an instance of the SWPoint class using the uri and the property value.
        /// </summary>
        /// <param name="a_Uri">updated uri of the collaboration point</param>
        /// <param name="a_Property">the property to be set</param>
        /// <param name="a_Value">the update of the property</param>
        private SWPoint(String a_Uri, PointProperty a_Property, object a_Value)
        {
            if (string.IsNullOrEmpty(a_Uri))
            {
                throw new ArgumentNullException("a_Uri");
            }
            Update(a_Uri, a_Property, a_Value);
        }

        /// <summary>
        /// Update the properties in the collaboration point
        /// </summary>
        /// <param name="a_Uri">updated uri of the collaboration point</param>
        /// <param name="a_Property">the property to be set</param>
        /// <param name="a_Value">the update of the property</param>
        private void Update(String a_Uri, PointProperty a_Property, object a_Value)
        {
            // Uri always ends with "/", so "app/pt" and "app/pt/" are stored the same way.
            Uri = a_Uri.EndsWith("/") ? a_Uri : a_Uri + "/";
            Property = a_Property;
            Value = a_Value;            
        }

        /// <summary>
        /// Internal for Bacnet purpose only
        /// </summary>
        internal void SetError(SWPointError a_Error)
        {
            Error = a_Error;
        }
    }
}
