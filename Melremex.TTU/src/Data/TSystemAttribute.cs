/*
 * Immutable description of one system attribute: key name, URI, data type, and a display name that
 * falls back to the key name when empty.
 */
using System;

namespace Melremex.TTU.Data
{
  internal class TSystemAttribute : ISystemAttribute
  {
    public TSystemAttribute(string a_name, string a_displayName, string a_parentName,
      string a_uri, DataType a_dataType)
    {
      Name = a_name;
      Uri = a_uri;
      DataType = a_dataType;

      m_displayName = a_displayName;
      // FullName is fixed here from the fallback display name: parent "Zone1", name "temp" and no
      // display name give "Zone1.temp".
      FullName = string.IsNullOrEmpty(a_parentName) ? DisplayName : string.Format("{0}.{1}", a_parentName, DisplayName);
    }

    #region ISystemAttribute Members

    public string Name { get; private set; }

    public string FullName { get; private set; }

    public string Uri { get; private set; }

    public DataType DataType { get; private set; }

    public string DisplayName
    {
      get
      {
        if (string.IsNullOrEmpty(m_displayName))
          return Name;
        
        return m_displayName;
      }
    }

    #endregion

    private readonly string m_displayName;
  }
}
