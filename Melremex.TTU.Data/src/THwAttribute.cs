/*
 * Lists the writable properties of a reference point's object type that a new point of a given
 * major type can be attached to. GetAvailableProperties maps the reference point's type to an
 * object-type string and builds a smart value from it. It then walks that value's child values,
 * keeping those whose dimensionality and value kind fit. Each kept property becomes a
 * THwAttribute, and the list is sorted by display name, the same order CompareTo gives.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using OPSupport;
    public class THwAttribute : IComparable<THwAttribute>
    {

        /// <summary>
        /// Object-type identifiers passed to TSmartValueFactory.CreateSmartValue;
        /// GetAvailableProperties picks one per reference TPointType.
        /// </summary>
        private const string ANALOG_INPUT_OBJECT = "melremex:analogInput_v2";
        private const string ANALOG_OUTPUT_OBJECT = "melremex:analogOutput_v2";
        private const string ANALOG_VALUE_OBJECT = "melremex:analogValue_v2";
        private const string BINARY_INPUT_OBJECT = "melremex:binaryInput_v2";
        private const string BINARY_OUTPUT_OBJECT = "melremex:binaryOutput_v2";
        private const string BINARY_VALUE_OBJECT = "melremex:binaryValue_v2";
        private const string MULTISTATE_INPUT_OBJECT = "melremex:multiStateInput_v1";
        private const string MULTISTATE_OUTPUT_OBJECT = "melremex:multiStateOutput_v2";
        private const string MULTISTATE_VALUE_OBJECT = "melremex:multiStateValue_v2";

        /// <summary>
        /// Keys into ConstituantSmartValues; the dimensionality and reliability children are read
        /// or skipped rather than offered as properties.
        /// </summary>
        private const string DIMENSIONALITY_ATTRIBUTE = "dimensionality";
        private const string VALUE_ATTRIBUTE = "value";
        private const string RELIABILITY_ATTRIBUTE = "reliability";

        #region Public Properties
        public string Attribute { get; set; }
        public bool Used { get; set; }
        // Point type for which this property can be attached
        public TPointType UsedByType { get; private set; }
        public string DisplayName { get; set; }
        public string RefPtKey { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Chains to the five-argument constructor with string.Empty, so RefPtKey is never null
        /// from this path.
        /// </summary>
        public THwAttribute(string a_attributeName, bool a_used, TPointType a_ptType, string a_displayName)
            : this(a_attributeName, a_used, a_ptType, a_displayName, string.Empty)
        {

        }

        public THwAttribute(string a_attributeName, bool a_used, TPointType a_ptType, string a_displayName, string a_refPtKey)
        {
            this.Attribute = a_attributeName;
            this.Used = a_used;
            this.UsedByType = a_ptType;
            this.DisplayName = a_displayName;
            this.RefPtKey = a_refPtKey;
        }

        #region Public Functions

        /// <summary>
        /// Result depends only on the type parsed from a_refPointUri and on a_createdPointType;
        /// every returned entry has Used false and UsedByType set to that reference type.
        /// </summary>
        public static List<THwAttribute> GetAvailableProperties(string a_refPointUri, TPointMajorType a_createdPointType)
        {
            List<THwAttribute> retList = new List<THwAttribute>();
            TPointType refPointType = TPointUtilities.GetPointTypeByUri(a_refPointUri);
            // Stays null for any reference type outside the nine cases, which yields an empty
            // list.
            TSmartValue smartValue = null;

            //Get list of points to add to ref
            switch (refPointType)
            {
                case TPointType.Analog_Input:
                    smartValue = TSmartValueFactory.CreateSmartValue(ANALOG_INPUT_OBJECT);
                    break;
                case TPointType.Analog_Output:
                    smartValue = TSmartValueFactory.CreateSmartValue(ANALOG_OUTPUT_OBJECT);
                    break;
                case TPointType.Analog_Variable:
                    smartValue = TSmartValueFactory.CreateSmartValue(ANALOG_VALUE_OBJECT);
                    break;
                case TPointType.Binary_Input:
                    smartValue = TSmartValueFactory.CreateSmartValue(BINARY_INPUT_OBJECT);
                    break;
                case TPointType.Binary_Output:
                    smartValue = TSmartValueFactory.CreateSmartValue(BINARY_OUTPUT_OBJECT);
                    break;
                case TPointType.Binary_Variable:
                    smartValue = TSmartValueFactory.CreateSmartValue(BINARY_VALUE_OBJECT);
                    break;
                case TPointType.MultiState_Input:
                    smartValue = TSmartValueFactory.CreateSmartValue(MULTISTATE_INPUT_OBJECT);
                    break;
                case TPointType.MultiState_Output:
                    smartValue = TSmartValueFactory.CreateSmartValue(MULTISTATE_OUTPUT_OBJECT);
                    break;
                case TPointType.MultiState_Variable:
                    smartValue = TSmartValueFactory.CreateSmartValue(MULTISTATE_VALUE_OBJECT);
                    break;
            }

            if (smartValue != null)
            {
                // Zero is the default when the object has no dimensionality child.
                Dimensionality dimensionality = (Dimensionality)0;
                TSmartValue dimensionalityValue = smartValue.ConstituantSmartValues[DIMENSIONALITY_ATTRIBUTE];
                if (dimensionalityValue != null)
                {
                    dimensionality = (Dimensionality)dimensionalityValue.GetValue();
                }

                foreach (string key in smartValue.ConstituantSmartValues.Keys)
                {
                    if (key == DIMENSIONALITY_ATTRIBUTE || key == RELIABILITY_ATTRIBUTE)
                    {
                        continue;
                    }

                    TSmartValue smartValueAttribute = smartValue.ConstituantSmartValues[key];
                    // Read-only children are never offered.
                    if (!smartValueAttribute.PropertyAttributes.IsWritable)
                    {
                        continue;
                    }

                    Dimensionality propertyDimensionality = (Dimensionality)0;
                    TSmartValue propertyDimensionalityValue = smartValueAttribute.ConstituantSmartValues[DIMENSIONALITY_ATTRIBUTE];
                    if (propertyDimensionalityValue != null)
                    {
                        propertyDimensionality = (Dimensionality)propertyDimensionalityValue.GetValue();
                    }

                    // Zero on the property means no restriction. For example, a property with
                    // dimensionality 0 passes for any object, while a property with a nonzero
                    // dimensionality is kept only when it equals the object's own value.
                    if (!propertyDimensionality.Equals((Dimensionality)0))
                    {
                        if (!propertyDimensionality.Equals(dimensionality))
                        {
                            continue;
                        }
                    }

                    // GetType is compared exactly, so subclasses of these smart types do not
                    // match, and children of any other type are dropped.
                    Type type = smartValueAttribute.GetType();
                    if (type == typeof(TSmartDouble) || type == typeof(TSmartInteger))
                    {
                        // Numeric properties go to analog, multistate or unknown points; Boolean
                        // ones go only to binary or unknown points. With Unknown, both kinds are
                        // returned.
                        if (a_createdPointType == TPointMajorType.Analog || a_createdPointType == TPointMajorType.MultiState || a_createdPointType == TPointMajorType.Unknown)
                        {
                            // DisplayName is the resource string looked up by the property key,
                            // and it also drives the final sort.
                            retList.Add(new THwAttribute(key, false, refPointType, TPointUtilities.GetResourceString(key)));
                        }
                    }
                    else if (type == typeof(TSmartBoolean))
                    {
                        if (a_createdPointType == TPointMajorType.Binary || a_createdPointType == TPointMajorType.Unknown)
                        {
                            retList.Add(new THwAttribute(key, false, refPointType, TPointUtilities.GetResourceString(key)));
                        }
                    }
                }
            }
            retList.Sort(DisplayNameComparison);
            return retList;
        }

        #endregion Public Functions

        #region Interface Implementations

        /// <summary>
        /// Uses string.CompareTo, which is a culture-sensitive comparison of DisplayName.
        /// </summary>
        public static Comparison<THwAttribute> DisplayNameComparison = delegate(THwAttribute obj1, THwAttribute obj2)
        {
            return obj1.DisplayName.CompareTo(obj2.DisplayName);
        };

        /// <summary>
        /// Orders by the property key instead of its localized display name.
        /// </summary>
        public static Comparison<THwAttribute> NameComparison = delegate(THwAttribute obj1, THwAttribute obj2)
        {
            return obj1.Attribute.CompareTo(obj2.Attribute);
        };

        /// <summary>
        /// Gives the same ordering as DisplayNameComparison, so sorting with the default comparer
        /// matches GetAvailableProperties.
        /// </summary>
        public int CompareTo(THwAttribute a_other)
        {
            return DisplayName.CompareTo(a_other.DisplayName);
        }

        #endregion
    }
}
