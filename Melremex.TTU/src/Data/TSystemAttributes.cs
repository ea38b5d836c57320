/*
 * Collects the attributes of one system object from its read value and filters them per point
 * type. LoadAttributes keeps only keys that the contract's template value also has and that are
 * not on the skip list, types each from its metadata, and records a URI for it. GetProperties then
 * returns the plain numeric and boolean values and GetReferences returns the point references. For
 * output point types both leave out names found in the device's PropertyDirection.
 */
using System.Collections;
using System.Collections.Generic;
using TMetadata;
using TObjectModel;
using TOPBase;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
  internal class TSystemAttributes : IEnumerable<ISystemAttribute>
  {
    internal TSystemAttributes(ISCDevice a_scDevice)
    {
      m_scDevice = a_scDevice;
    }


    internal void LoadAttributes(TSmartValue a_smartValue, string a_parentUri, string a_parentName, string a_parentContract, IList<string> a_skipKeyList)
    {
      // The parent URI is stored before the validity check, so GetReferences uses it even when
      // nothing was loaded.
      m_parentUri = a_parentUri;
      // A template value built from the contract decides which keys are allowed.
      TSmartValue instance = TSmartValueFactory.CreateSmartValue(a_parentContract);

      if (!a_smartValue.IsValidSmartValue())
        return;

      foreach (string key in a_smartValue.ConstituantSmartValues.Keys)
      {
        if (!a_skipKeyList.Contains(key) && instance.Contains(key))
        {
          TSmartValue childSmartValue = a_smartValue.ConstituantSmartValues[key];

          if (childSmartValue.IsValidSmartValue() && childSmartValue.GetValue() != null)
          {
            DataType datatype;

            TryParseDataType(childSmartValue, out datatype);
            // Values whose metadata type is not int, real, bool or a point reference are dropped
            // here.
            if (!datatype.Equals(DataType.Invalid))
            {
              // Plain values get the parent URI without "/evox" plus the key: "/evox/cpc/cpc/2/"
              // and "setpoint" give "/cpc/cpc/2/setpoint".
              string uri = string.Format("{0}{1}", m_parentUri.Replace("/evox", string.Empty), key);

              if (datatype.Equals(DataType.Point))
              {
                // A point reference uses the referenced URI itself instead, stripped of "/evox"
                // and closed with a slash.
                uri = childSmartValue.GetValue().ToString().Replace("/evox", string.Empty) + "/";
              }

              string displayName = m_scDevice.GetEquipmentDisplayName(key);
              // The list is never cleared, so loading twice into the same object appends
              // duplicates.
              m_attributes.Add(new TSystemAttribute(key, displayName, a_parentName, uri, datatype));
            }
          }
        }
      }
    }

    internal IList<THwAttribute> GetProperties(TPointType a_pointType)
    {
      List<THwAttribute> hwAtrributes = new List<THwAttribute>();

      if (m_attributes == null)
        return hwAtrributes;

      foreach (ISystemAttribute value in m_attributes)
      {
        if (!value.DataType.Equals(DataType.Invalid) && !value.DataType.Equals(DataType.Point))
        {
          string displayName = m_scDevice.GetEquipmentDisplayName(value.Name);
          THwAttribute attribute = null;

          // For inputs, analog and binary take integer or real values and multistate takes
          // boolean. Outputs take the same types, but only names absent from PropertyDirection.
          switch (a_pointType)
          {
            case TPointType.ANALOG_INPUT:
            case TPointType.BINARY_INPUT:
              if ((value.DataType == DataType.Integer) || (value.DataType == DataType.Real))
              {
                attribute = new THwAttribute(value.Uri, false, a_pointType, displayName);
              }
              break;
            case TPointType.MULTISTATE_INPUT:
              if (value.DataType == DataType.Boolean)
              {
                attribute = new THwAttribute(value.Uri, false, a_pointType, displayName);
              }
              break;
            case TPointType.ANALOG_OUTPUT:
            case TPointType.BINARY_OUTPUT:
              if (value.DataType.Equals(DataType.Integer) || 
                value.DataType.Equals(DataType.Real))
              {
                if (!m_scDevice.PropertyDirection.ContainsKey(value.Name))
                {
                  attribute = new THwAttribute(value.Uri, false, a_pointType, displayName);
                }
              }
              break;
            case TPointType.MULTISTATE_OUTPUT:
              if (value.DataType.Equals(DataType.Boolean))
              {
                if (!m_scDevice.PropertyDirection.ContainsKey(value.Name))
                {
                  attribute = new THwAttribute(value.Uri, false, a_pointType, displayName);
                }
              }
              break;
          }
          if (attribute != null) 
          {
            hwAtrributes.Add(attribute);
          }
        }
      }

      // Results are sorted by display name using THwAttribute's comparison.
      hwAtrributes.Sort(THwAttribute.DisplayNameComparison);
      return hwAtrributes;
    }

    internal IList<IEquipmentAttribute> GetReferences(TPointType a_pointType)
    {
      List<IEquipmentAttribute> equipmentAtrributes = new List<IEquipmentAttribute>();

      foreach (ISystemAttribute value in m_attributes)
      {
        if (value.DataType.Equals(DataType.Point))
        {

          string propertyUri = value.Uri;
          string name = value.Name;
          // The full name joins the stored parent URI, which still carries "/evox", with the key
          // name.
          string fullName = m_parentUri + name;
          string displayName = m_scDevice.GetEquipmentDisplayName(value.Name);
          IEquipmentAttribute attribute = null;

          // Output types drop names present in PropertyDirection; every other point type keeps all
          // references.
          switch (a_pointType)
          {
            case TPointType.ANALOG_OUTPUT:
            case TPointType.BINARY_OUTPUT:
            case TPointType.MULTISTATE_OUTPUT:
              if (!m_scDevice.PropertyDirection.ContainsKey(name))
              {
                attribute = new TEquipmentAttribute(name, displayName, fullName, propertyUri);
              }
              break;
            default:
              attribute = new TEquipmentAttribute(name, displayName, fullName, propertyUri);
              break;
          }
          if (attribute != null)
          {
            equipmentAtrributes.Add(attribute);
          }
        }
      }
      equipmentAtrributes.Sort(new System.Comparison<IEquipmentAttribute>(TEquipmentAttribute.DisplayNameComparer));
      return equipmentAtrributes;
    }


    #region IEnumerable<ISystemAttribute> Members

    /// <summary>
    /// Enumeration runs over the loaded attributes in load order.
    /// </summary>
    IEnumerator<ISystemAttribute> IEnumerable<ISystemAttribute>.GetEnumerator()
    {
      return m_attributes.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_attributes.GetEnumerator();
    }

    #endregion

    private readonly ISCDevice m_scDevice;
    private string m_parentUri;

    private readonly List<ISystemAttribute> m_attributes = new List<ISystemAttribute>();

    /// <summary>
    /// The type comes from the metadata element type name; a "ref" counts as a point only when its
    /// value contains "/point/", and every other case stays Invalid.
    /// </summary>
    private static void TryParseDataType(TSmartValue a_smartValue, out DataType a_DataType)
    {
      a_DataType = DataType.Invalid;
      string elementTypeName = ((IEvoxMetadata)a_smartValue.Metadata).ElementTypeName;

      if (elementTypeName.Equals("int"))
      {
        a_DataType = DataType.Integer;
      }
      else if (elementTypeName.Equals("real"))
      {
        a_DataType = DataType.Real;
      }
      else if (elementTypeName.Equals("bool"))
      {
        a_DataType = DataType.Boolean;
      }
      else if (elementTypeName.Equals("ref") && a_smartValue.GetValue().ToString().Contains("/point/"))
      {
        a_DataType = DataType.Point;
      }
    }
  }
}
