/*
 * Holds panel image definitions in memory, keyed by vendor number and then product name, each
 * entry a list of PanelImage objects deserialized from XML files. Load fills one vendor/product
 * list from every XML file in a directory, and Unload empties the whole map. Most query methods
 * fetch that list through GetPanelImageList and search it by the Image attribute, an object's Type
 * or an object's text. GetPanelImage instead treats Image values as decimals and picks the largest
 * one not above a requested version, with a fallback for versions past the last.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

using TOPBase;
using TOPBase.TLogMgr;
#endregion Using Directives
namespace TMetadata
{
    #region TMetadataImageMap

    /// <summary>
    /// Metadata image map class
    /// </summary>
    public class TMetadataImageMap
    {
        #region Data Members

        /// <summary>
        /// Images
        /// </summary>
        private Dictionary<int, Dictionary<string, List<PanelImage>>> m_htImages = new Dictionary<int, Dictionary<string, List<PanelImage>>>();
        #endregion Data Members
        #region Methods

        /// <summary>
        /// Unload
        /// </summary>
        public void Unload()
        {
            // Drops every vendor entry, so later queries return null until Load runs again.
            m_htImages.Clear();
        }
        #region Load Support
        /// <summary>
        /// Load
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sPath"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public TStatus Load(Int32 nVendor, String sProduct, String sPath)
        {
            // Starts at eOK; only a caught exception changes it, and the first failure ends the
            // file loop.
            TStatus result = TStatus.eOK;
            try
            {
                // A missing or unreadable directory throws here and is caught at the end, giving
                // eFAIL; a directory without XML files leaves the map unchanged and returns eOK.
                String[] fnList = Directory.GetFiles(sPath, "*.xml");
                foreach (String fName in fnList)
                {
                    FileInfo f = new FileInfo(fName);
                    // A three-letter wildcard such as *.xml can also match longer extensions on
                    // Windows, so the extension is checked again, ignoring case.
                    if (String.Compare(".xml", f.Extension, true, new CultureInfo("en-US", false)) == 0)
                    {
                        try
                        {
                            // Each file must have a PanelImage root element laid out as that class
                            // declares.
                            XmlSerializer xs = new XmlSerializer(typeof(PanelImage));
                            StreamReader r = new StreamReader(f.FullName);
                            PanelImage p = (PanelImage)xs.Deserialize(r);
                            Dictionary<string, List<PanelImage>> d = null;
                            // The vendor's product table and the product's list are created on
                            // first use; otherwise files are appended to what is already there, so
                            // loading the same directory twice stores each image twice.
                            if (!m_htImages.ContainsKey(nVendor))
                            {
                                d = new Dictionary<string, List<PanelImage>>();
                                m_htImages.Add(nVendor, d);
                                result = TStatus.eOK;
                            }
                            d = m_htImages[nVendor];
                            if (result == TStatus.eOK)
                            {
                                List<PanelImage> l = null;
                                if (!d.ContainsKey(sProduct))
                                {
                                    l = new List<PanelImage>();
                                    d.Add(sProduct, l);
                                    result = TStatus.eOK;
                                }
                                l = d[sProduct];
                                if (result == TStatus.eOK)
                                {
                                    l.Add(p);
                                }
                            }
                            r.Close();
                        }
                        catch (Exception)
                        {
                            // A file that cannot be opened or deserialized fails the whole load;
                            // images from files read earlier stay in the map.
                            result = TStatus.eFAIL;
                        }
                    }
                    if (result != TStatus.eOK)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                result = TStatus.eFAIL;
            }
            return result;
        }
        #endregion Load Support

        /// <summary>
        /// Get versions for file
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sFile"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ICollection<String> GetVersionsForFile(Int32 nVendor, String sProduct, String sFile)
        {
            // Collects the Image value of each stored image for the vendor and product that lists
            // sFile as an object's text; the break adds each image at most once.
            List<String> l = null;
            try
            {
                Dictionary<string, List<PanelImage>> d = null;
                if (m_htImages.ContainsKey(nVendor))
                {
                    d = m_htImages[nVendor];
                }
                if (d == null)
                {
                    return l;
                }
                if (d.ContainsKey(sProduct))
                {
                    List<PanelImage> _l = d[sProduct];
                    if (_l != null)
                    {
                        l = new List<String>();
                        foreach (PanelImage p in _l)
                        {
                            foreach (PanelImageSupportedObjectsObject o in p.SupportedObjects)
                            {
                                // CompareTo is a culture-sensitive comparison, not an ordinal one.
                                if (sFile.CompareTo(o.Value) == 0)
                                {
                                    l.Add(p.Image);
                                    break;
                                }
                            }
                        }
                        // No match gives null rather than an empty list, as does an unknown vendor
                        // or product.
                        if (l.Count == 0)
                        {
                            l = null;
                        }
                    }
                }
            }
            catch
            {
            }
            // Exceptions, for instance from an image without SupportedObjects, are swallowed
            // above, and whatever l held at that moment is returned.
            return l;
        }
        /// <summary>
        /// Get panel image list
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <returns></returns>
        private List<PanelImage> GetPanelImageList(Int32 nVendor, String sProduct)
        {
            // Returns the list stored in the map itself, so changes a caller makes to it show up
            // in later lookups; null when vendor or product is unknown.
            List<PanelImage> result = null;
            if (m_htImages.ContainsKey(nVendor))
            {
                Dictionary<string, List<PanelImage>> d = m_htImages[nVendor];
                if (d != null)
                {
                    if (d.ContainsKey(sProduct))
                    {
                        result = d[sProduct];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get version for object
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sObject"></param>
        /// <param name="sImage"></param>
        /// <returns></returns>
        public String GetVersionForObject(Int32 nVendor, String sProduct, String sObject, String sImage)
        {
            List<PanelImage> l = GetPanelImageList(nVendor, sProduct);
            if (l == null)
            {
                return null;
            }
            // Images are scanned in load order; an image whose Image matches but has no object of
            // type sObject does not end the search, so a later image with the same Image value can
            // still supply the Version.
            foreach (PanelImage p in l)
            {
                if (p.Image == sImage)
                {
                    foreach (PanelImageSupportedObjectsObject o in p.SupportedObjects)
                    {
                        if (o.Type == sObject)
                        {
                            return o.Version;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Get image def
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sVersion"></param>
        /// <returns></returns>
        public PanelImage GetImageDef(Int32 nVendor, String sProduct, String sVersion)
        {
            List<PanelImage> l = GetPanelImageList(nVendor, sProduct);
            if (l == null)
            {
                return null;
            }
            foreach (PanelImage p in l)
            {
                // The sVersion argument is matched against the Image attribute; the first match in
                // load order wins.
                if (p.Image == sVersion)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Get panel objects
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sVersion"></param>
        /// <returns></returns>
        public ICollection<TPanelObject> GetPanelObjects(Int32 nVendor, String sProduct, String sVersion)
        {
            List<TPanelObject> result = null;
            List<PanelImage> l = GetPanelImageList(nVendor, sProduct);
            PanelImage pImageDef = null;
            if (l != null)
            {
                foreach (PanelImage p in l)
                {
                    if (p.Image == sVersion)
                    {
                        pImageDef = p;
                        break;
                    }
                }
            }
            if (pImageDef != null)
            {
                result = new List<TPanelObject>();
                // Each supported object becomes a TPanelObject from its text, Type and Version; an
                // image with an empty list gives an empty collection, and no matching image gives
                // null.
                foreach (PanelImageSupportedObjectsObject o in pImageDef.SupportedObjects)
                {
                    TPanelObject tPanelObject = new TPanelObject(o.Value, o.Type, o.Version);
                    result.Add(tPanelObject);
                }
            }
            return result;
        }
        /// <summary>
        /// Get panel image
        /// </summary>
        /// <param name="nVendor"></param>
        /// <param name="sProduct"></param>
        /// <param name="sVersion"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public String GetPanelImage(Int32 nVendor, String sProduct, String sVersion)
        {
            String result = null;
            Decimal dVersion;
            try
            {
                // Convert.ToDecimal parses with the current culture; text it cannot parse makes
                // the method return null.
                dVersion = Convert.ToDecimal(sVersion);
            }
            catch
            {
                return null;
            }
            List<PanelImage> l = GetPanelImageList(nVendor, sProduct);
            if (l == null || l.Count == 0)
            {
                return null;
            }
            Decimal[] a = new Decimal[l.Count];
            Decimal dImage;
            if (l != null)
            {
                for (int i = 0; i < l.Count; ++i)
                {
                    try
                    {
                        // Every stored Image must also parse as a decimal; a single unparsable one
                        // makes the whole lookup return null.
                        dImage = Convert.ToDecimal(l[i].Image);
                    }
                    catch
                    {
                        return null;
                    }
                    a[i] = dImage;
                }
            }
            // Sorting ascending lets the loop below find the largest image not above the requested
            // version.
            Array.Sort<Decimal>(a);
            Int32 l1 = a.Length;
            Int32 n, _n;
            // Stops at n when a[n] equals the version or when the version lies strictly between
            // a[n] and a[n+1]. Example: images 1.0, 2.0, 3.5 and version 3.2 stop at n = 1 and
            // give 2.0; a version below 1.0 or above 3.5 runs the loop to the end.
            for (n = 0, _n = 0; n < l1; ++n)
            {
                if (dVersion == a[n])
                {
                    break;
                }
                _n = n + 1;
                if (dVersion > a[n] && _n < l1 && dVersion < a[_n])
                {
                    break;
                }
            }
            if (n < l1)
            {
                result = a[n].ToString();
            }
            else
            {
                // Past the end, Decimal.ToInt32 truncates both values toward zero and the largest
                // image is returned only if their whole parts agree: with images 1.0, 2.0, 3.5,
                // version 3.9 gives 3.5, while 4.2 or 0.5 give null.
                Int32 j = Decimal.ToInt32(a[l1 - 1]);
                if (Decimal.ToInt32(dVersion) == j)
                {
                    result = a[l1 - 1].ToString();
                }
            }
            return result;
        }
        #endregion Methods
    }
    #endregion TMetadataImageMap
}
