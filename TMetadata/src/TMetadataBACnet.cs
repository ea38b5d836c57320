using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TOPBase;

namespace TMetadata
{
  /// <summary>
  /// Loads BACnet metadata for one vendor from folders laid out as
  /// BACnet\&lt;vendor&gt;\&lt;product&gt;, with image maps, family maps and object definitions.
  /// </summary>
  internal class TMetadataBACnet
  {
    private static TMetadataImageMap m_imageMap = new TMetadataImageMap();
    private static TMetadataBACnet m_self;   // singleton itself
    private string m_sActivePath;
    private int m_nVendor;
    private string m_sProduct;
    private ICollection<string> m_listActiveProducts;

    static string MapPath
    {
      get
      {
        return 
          TMetadataData.Path + 
          Path.DirectorySeparatorChar + 
          TProtocolType.BACnet.ToString();
      }
    }

    public int Vendor
    {
      get
      {
        return m_nVendor;
      }
      set
      {
        m_nVendor = value;
      }
    }

    // When done with the metadata, unload all maps
    public static void Uninitialize()
    {
      // unload all image maps from memory
      m_imageMap.Unload();

      // unload all family maps from memory
      TMetadataData.MapManager.Unload();
    }

    // Shortcut to create a Metadata BACnet environment
    public static TStatus Initialize(int vendor)
    {
      TStatus status = TStatus.Fail;

      TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Progress,
                                                "TMetadataBACnet.Initialize",
                                                "Begin / vendor: " + vendor.ToString()));

      // The instance is kept only while Init runs and is cleared afterwards, so each call does a
      // fresh load. Any exception leaves the status at Fail.
      if (m_self == null)
      {
        try
        {
          m_self = new TMetadataBACnet();
          m_self.Vendor = vendor;

          status = m_self.Init();
        }
        catch { }
        finally
        {
          m_self = null;
        }
      }

      TMetadataManager.Trace
      (
        new TMetadataTrace
        (
          TMetadataTrace.TraceTypes.Progress,
          "TMetadataBACnet.Initialize",
          "End / vendor: " + vendor.ToString() + " - " + status.ToString()
        )
      );

      return status;
    }

    // default the vendor and products that are loaded when this format pattern is handled
    // [\TMetadata\BACnet\##\<ProductName>]
    public static TStatus InitVendorProducts()
    {
      TStatus status = TStatus.Fail;

      try
      {
        // set path for parsing source 
        string sPath = MapPath;

        // check map path
        if (Directory.Exists(sPath))
        {
          string sVendor;
          string sProduct;

          foreach (string sDirVendor in Directory.GetDirectories(sPath))
          {
            // skip any hidden sub-folders
            DirectoryInfo diVendor = new DirectoryInfo(sDirVendor);
            if ((diVendor.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
              // get the vendor as sub-folder
              sVendor = sDirVendor.Substring(sDirVendor.LastIndexOf(Path.DirectorySeparatorChar) + 1);

              // vendor must be a number (constructed by source path)
              if (Utility.IsDigit(sVendor))
              {
                foreach (string sDirProduct in Directory.GetDirectories(sDirVendor))
                {
                  // skip any hidden sub-folders
                  DirectoryInfo diProduct = new DirectoryInfo(sDirProduct);
                  if ((diProduct.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                  {
                    // get the product as sub-folder
                    sProduct = sDirProduct.Substring(sDirProduct.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                    TMetadataScope.AddProduct(TProtocolType.BACnet, Convert.ToInt32(sVendor),
                                              sProduct);
                  }
                }
              }
            }
          }
        }

        status = TStatus.OK;
      }
      catch (DirectoryNotFoundException)
      {
        // A missing tree is treated as no products rather than an error.
        status = TStatus.OK;
      }

      return status;
    }

    public static string GetVersionXRef(int nVendor, string sProduct, string sObject, string sVer)
    {
      return m_imageMap.GetVersionForObject(nVendor, sProduct, sObject, sVer);
    }

    public static ICollection<TPanelObject> GetPanelObjects(int nVendor, string sProduct, string sVersion)
    {
      return m_imageMap.GetPanelObjects(nVendor, sProduct, sVersion);
    }

    public static string GetPanelImage(int nVendor, string sProduct, string sVersion)
    {
      return m_imageMap.GetPanelImage(nVendor, sProduct, sVersion);
    }
  
    public TStatus Init()
    {
      // Throws instead of returning a status; Initialize catches this and reports Fail.
      if (!Directory.Exists(MapPath))
      {
        throw new DirectoryNotFoundException(MapPath);
      }

      // pull the active products to load metadata for
      m_listActiveProducts = TMetadataScope.GetActive(TProtocolType.BACnet, m_nVendor);

      // check to see if scope is set
      if (m_listActiveProducts == null ||
          m_listActiveProducts.Count == 0)
      {
        // default should have been established beforehand
        return TStatus.Fail;
      }

      // iterate and load mulitiple products under the vendor folder
      foreach (string sProduct in m_listActiveProducts)
      {
        // set current product
        m_sProduct = sProduct;

        // set file location
        m_sActivePath 
          = MapPath 
          + Path.DirectorySeparatorChar
          + m_nVendor 
          + Path.DirectorySeparatorChar
          + m_sProduct;

        // parse the image map, skip the product without one
        if (loadImageMaps() != TStatus.OK)
          continue;

        // parse the family map    
        if (loadFamilyMaps() != TStatus.OK)
          return TStatus.Fail;

        // process the source xml and create the rules
        if (loadSource() != TStatus.OK)
          return TStatus.Fail;
      }

      return TStatus.OK;
    }

    private TStatus loadImageMaps()
    {
      return m_imageMap.Load(m_nVendor, m_sProduct, Path.Combine(m_sActivePath, "ImageMap"));
    }

    private TStatus loadFamilyMaps()
    {
      return parseFamilyMaps(Path.Combine(m_sActivePath, "FamilyMap"));
    }

    private static TStatus parseFamilyMaps(string path)
    {
      TStatus status = TStatus.OK;

      try
      {
        if (Directory.Exists(path))
        {
          foreach (string dirName in Directory.GetDirectories(path))
          {
            // skip any hidden sub-folders
            DirectoryInfo dir = new DirectoryInfo(dirName);
            // Hidden folders are skipped; each visible subfolder is scanned for XML map files.
            if ((dir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
              parseFamilyMapFile(dirName);
          }
        }
      }
      catch
      {
        // A map file that fails to load is only logged by the map manager; this catches folder
        // enumeration errors.
        status = TStatus.Fail;
      }

      return status;
    }

    private static void parseFamilyMapFile(string path)
    {
      foreach (string file in Directory.GetFiles(path, "*.xml"))
      {
        TMetadataData.MapManager.Load(file);
      }
    }

    private void parseDirectory(string sPath)
    {
      foreach (string sDirName in Directory.GetDirectories(sPath))
      {
        // skip any hidden sub-folders
        DirectoryInfo di = new DirectoryInfo(sDirName);
        if ((di.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
          parseImage(sDirName);
      }
    }

    private void parseImage(string dirName)
    {
      foreach (string s in Directory.GetFiles(dirName, "*.xml"))
      {
        FileInfo fi = new FileInfo(s);

        // The namespace is the file's folder path relative to the metadata root, e.g. root "C:\M"
        // and file "C:\M\BACnet\5\P\AI\x.xml" give "BACnet\5\P\AI\", ending in the separator that
        // comes before the object version.
        int length = s.LastIndexOf(Path.DirectorySeparatorChar) - TMetadataData.Path.Length;
        if (length >= 0)
        {
          string ns = s.Substring(TMetadataData.Path.Length + 1, length);
          if (ns.Length > 0)
            loadObjectDef(ns, fi);
        }
      }
    }

    private bool loadObjectDef(string ns, FileInfo fi)
    {
      bool status = false;
      string sMsg = "";

      try
      {
        ICollection<string> col = m_imageMap.GetVersionsForFile(m_nVendor, m_sProduct, fi.Name);
        // Files not listed for any version in the image map are skipped and count as success.
        if (col == null || col.Count == 0)
          return true;

        XmlSerializer xs = new XmlSerializer(typeof(ObjectDefinition));
        StreamReader sr = new StreamReader(fi.FullName);
        ObjectDefinition od = (ObjectDefinition)xs.Deserialize(sr);

        // Separators are normalised and the object version appended, e.g. "BACnet/5/P/AI/" plus
        // version "2" gives "BACnet/5/P/AI/2/".
        ns = ns.Replace('\\', '/');
        ns += od.ObjectVersion;
        ns += "/";

        TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress, "TMetadataBACnet.loadObjectDef", "Loading object: " + ns);
        // Success also requires that the rule processing registered metadata under this namespace.
        status = 
          createRules(ns, od) == TStatus.OK &&
          TMetadataData.Metadata.ContainsKey(ns);

        // The reader is closed only on the success path; an exception thrown before this leaves it
        // open.
        sr.Close();

        if (!status)
        {
          sMsg = "metadata not added to repository: " + ns;
        }
      }
      catch (Exception ex)
      {
        sMsg = ex.ToString();
      }

      TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress, "TMetadataBACnet.loadObjectDef",
                        (status) ? "OK" : sMsg);

      return status;
    }

    private static TStatus createRules(string ns, ObjectDefinition od)
    {
      TBACnetRule reader = new TBACnetRule();
      return reader.Process(ns, od);
    }

    private TStatus loadSource()
    {
      // parse the object definition folders
      parseDirectory(m_sActivePath);

      return TStatus.OK;
    }
  }
}
