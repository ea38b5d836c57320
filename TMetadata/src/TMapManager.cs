using System;
using System.Collections.Generic;
using TOPBase;

namespace TMetadata
{
  /// <summary>
  /// This class manages the TMap objects.  The map determines the layout for the
  /// UI for a particular device.  Maps are cached by their key; when no map exists
  /// for a specific vendor, the common map (vendor 0) is used instead.
  /// </summary>

  public class TMapManager
  {
    private Dictionary<string, TMap> m_MapCache = new Dictionary<string,TMap>();

    public void Unload()
    {
      // clear the device layout cache 
      m_MapCache.Clear();

      // unload all maps from their repository
      TMap.RemoveAll();
    }

    // loads the specified map
    public TStatus Load(string a_Path)
    {     
      // Stays Fail on an empty path, a failed load or any exception; exceptions are logged, never
      // rethrown.
      TStatus opresult = TStatus.Fail;

      if (!String.IsNullOrEmpty(a_Path))
      {
        // load the TMap into memory
        try
        {
          TMap map = new TMap();
          if(map.Load(a_Path) == TStatus.OK)
          {
            // add the layout to the layout cache
            m_MapCache.Add(map.CacheKey.Key, map);

            // check for a the new layout in the layout cache
            opresult = m_MapCache.ContainsKey(map.CacheKey.Key) ? TStatus.OK : TStatus.Fail;
          }
        }
        catch (Exception ex)
        {
           TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
        }
      }

      // report back to caller
      return opresult;
    }

    // Gets a map (ui structure) for the given key
    public TStatus GetMap(TUIMetadataKey a_Key, out TMap a_Map)
    {
      // ElementNotFound, not Fail, is what the overload below reads as the cue to try the vendor 0
      // map.
      TStatus opresult = TStatus.ElementNotFound;

      // set up some defaults
      a_Map = null;

      // Lookup is by the key string only, so two keys that build the same string share one map.
      if (m_MapCache.ContainsKey(a_Key.Key) == true)
      {
        a_Map = m_MapCache[a_Key.Key];
        opresult = TStatus.OK;
      }

      // return the operation result
      return opresult;
    }

    // Overload so you can call getmap for the get map without specific key
    // being created.  Determines least specific key to get Map.
    // The least specific key for UI map is PrimaryKey Vendor to 0
    public TStatus GetMap(Int32 a_VendorType, TPanelType a_PanelType, TFamilyType a_FamilyType, Int32 a_ObjectType, out TMap a_Map)
    {
      // Example: vendor 5 with no map of its own for this panel, family and object type falls back
      // to the vendor 0 map for the same three.
      TStatus opresult = TStatus.Fail;
      TUIMetadataKey key = new TUIMetadataKey(a_VendorType, a_PanelType, a_FamilyType, a_ObjectType);
     
      if (!String.IsNullOrEmpty(key.Key))
      {
        // Try to get the map
        opresult = this.GetMap(key, out a_Map);

        // We couldn't find a Map, try resolving key to a less specific key
        if ((a_Map == null) && (opresult == TStatus.ElementNotFound))
        {
          // Make less specific key by setting the VendorType to zero
          TUIMetadataKey newDefKey = new TUIMetadataKey(0, a_PanelType, a_FamilyType, a_ObjectType);

          // Try to get the map
          opresult = this.GetMap(newDefKey, out a_Map);
        }
      }
      else
      {
        // TUIMetadataKey string is empty
        opresult = TStatus.KeyNotFound;
        // Empty key string: no lookup is tried, and KeyNotFound is returned instead of
        // ElementNotFound.
        a_Map = null;
      }

        
      // return the operation result
      return opresult;
    }
  }
}
