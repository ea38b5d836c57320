/*
 * Immutable pairing of a property ID with an array index, kept in one KeyValuePair whose key is
 * the ID and whose value is the index, both read through getters.
 */
using System;
using System.Collections.Generic;

namespace TMetadata
{
  public class TUIPropertyEntry
  { 
    private KeyValuePair<int, int> m_Data;

    /*
     * m_Data
     * key = PropertyID
     * value = Array Index
     */

    public TUIPropertyEntry(int a_PropertyID, int a_ArrayIndex)
    {
      this.m_Data = new KeyValuePair<int, int>(a_PropertyID, a_ArrayIndex);
    }

    public int PropertyId
    {
      get
      {
        return this.m_Data.Key;
      }
    }

    public int ArrayIndex
    {
      get
      {
        return this.m_Data.Value;
      }
    }
  }
}
