/*
 * Keeps a static registry of known product names, grouped by protocol and then by vendor number,
 * each with an active flag that starts false. AddProduct registers products, SetActive and
 * SetAllActive switch flags on, and IsActive, IsAllActive, GetProducts and GetActive read them
 * back. Every lookup goes through GetVendor, which returns null for a protocol that has never had
 * a product added; the readers treat that null as "not present" and answer false or null.
 * RemoveAll empties the registry, so products must be added again before any can be activated.
 */
using System;
using System.Collections.Generic;
using TOPBase;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Define shared TOPBase classes and interfaces for metadata
/// </summary>
namespace TMetadata
{
    /// <summary>
    /// Determine scope and visibility of metadata. This class provides
    /// the functionality for the UI to filter what products are disclosed
    /// in the navigation tree. The default is off.
    /// </summary>
    public sealed class TMetadataScope
    {
        /// <summary>
        /// Outer key is the protocol and inner key the vendor number; each list keeps its products
        /// in the order AddProduct added them. The lists are shared by every caller of this class.
        /// </summary>
        static Dictionary<TProtocolType, Dictionary<int, List<TVendorProduct>>>
            m_htVendorProducts = new Dictionary<TProtocolType, Dictionary<int, List<TVendorProduct>>>();

        /// <summary>
        /// One registered product name and whether it is in scope; AddProduct always creates it
        /// inactive.
        /// </summary>
        class TVendorProduct
        {
            private string m_sName;
            private bool m_bActive;

            public string Name
            {
                get { return m_sName; }
                set { m_sName = value; }
            }

            public bool Active
            {
                get { return m_bActive; }
                set { m_bActive = value; }
            }
        }

        /// <summary>
        /// Restricted access to constructor. TMetadataScope to be accessed via static functions
        /// </summary>
        private TMetadataScope() { }


        /// <summary>
        /// Remove all vendor-product containers
        /// </summary>
        public static void RemoveAll()
        {
            // Clearing the outer dictionary drops every vendor list and active flag with it, so
            // IsActive returns false for every product until products are added and activated
            // again.
            m_htVendorProducts.Clear();
        }


        /// <summary>
        /// Bring all of the products for a vendor into scope
        /// </summary>
        public static TStatus SetAllActive(TProtocolType nProtocol, int nVendor)
        {
            // GetProducts gives null when either the protocol or the vendor was never registered,
            // which maps to NotFound.
            ICollection<string> products = GetProducts(nProtocol, nVendor);
            if (products == null)
                return TStatus.NotFound;

            foreach (string p in products)
            {
                // Stops at the first failure; products activated before it stay active, so a
                // GeneralFailure can leave the vendor partly in scope.
                if (SetActive(nProtocol, nVendor, p) != TStatus.Ok)
                    return TStatus.GeneralFailure;
            }

            return TStatus.Ok;
        }

        /// <summary>
        /// Determine whether vendor-product pairings are all in-scope
        /// </summary>
        public static bool IsAllActive(TProtocolType nProtocol, int nVendor)
        {
            List<TVendorProduct> vendorProduct = null;
            Dictionary<int, List<TVendorProduct>> vendors = GetVendor(nProtocol);

            // An unregistered protocol or vendor counts as not all active.
            if (vendors != null)
            {
                if (vendors.ContainsKey(nVendor))
                    vendorProduct = vendors[nVendor];

                // if the vendor is not yet populated then it is not in any scope 
                if (vendorProduct == null || vendorProduct.Count == 0)
                    return false;

                // A single inactive product makes the answer false; true needs every registered
                // entry of that vendor to be active.
                foreach (TVendorProduct vp in vendorProduct)
                {
                    if (vp.Active == false)
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Bring a product of a vendor into scope
        /// </summary>
        public static TStatus SetActive(TProtocolType nProtocol, int nVendor, string sProduct)
        {
            try
            {
                // A product name not registered through AddProduct is rejected with BadArg before
                // any flag is touched.
                if (!IsValid(nProtocol, nVendor, sProduct))
                    return TStatus.BadArg;


                Dictionary<int, List<TVendorProduct>> vendors = GetVendor(nProtocol);
                if (vendors != null)
                {
                    List<TVendorProduct> vendorProduct = null;
                    if (vendors.ContainsKey(nVendor))
                        vendorProduct = vendors[nVendor];

                    if (vendorProduct != null)
                    {
                        foreach (TVendorProduct vp in vendorProduct)
                        {
                            // Ordinal comparison is case-sensitive, so "abc" does not match a
                            // product registered as "ABC". Only the first entry with a matching
                            // name is flagged.
                            if (String.CompareOrdinal(vp.Name, sProduct) == 0)
                            {
                                vp.Active = true;
                                return TStatus.Ok;
                            }
                        }
                    }
                }

                return TStatus.NotFound;
            }
            catch
            {
                // for any reason, key not found for example
            }

            return TStatus.GeneralFailure;
        }

        /// <summary>
        /// A vendor counts as valid once it has a product list under that protocol, whether or not
        /// any product is active.
        /// </summary>
        public static bool IsValid(TProtocolType nProtocol, int nVendor)
        {
            return GetProducts(nProtocol, nVendor) != null;
        }

        /// <summary>
        /// Checks registration only; the active flag is not consulted here.
        /// </summary>
        public static bool IsValid(TProtocolType nProtocol, int nVendor, string sProduct)
        {
            if (IsValid(nProtocol, nVendor))
            {
                Dictionary<int, List<TVendorProduct>> vendors = GetVendor(nProtocol);
                if (vendors != null)
                {
                    List<TVendorProduct> vendorProduct = null;
                    if (vendors.ContainsKey(nVendor))
                        vendorProduct = vendors[nVendor];

                    if (vendorProduct != null)
                    {
                        foreach (TVendorProduct vp in vendorProduct)
                        {
                            if (String.CompareOrdinal(vp.Name, sProduct) == 0)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether a product is in scope or not
        /// </summary>
        public static bool IsActive(TProtocolType nProtocol, int nVendor, string sProduct)
        {
            // Used by TMetadataManager.IsProductActive, which TMetadataKey.IsValid consults, so a
            // key naming an inactive product is rejected there.
            try
            {
                Dictionary<int, List<TVendorProduct>> vendors = GetVendor(nProtocol);
                if (vendors != null)
                {
                    List<TVendorProduct> vendorProduct = null;
                    if (vendors.ContainsKey(nVendor))
                        vendorProduct = vendors[nVendor];

                    if (vendorProduct == null)
                        return false;

                    foreach (TVendorProduct vp in vendorProduct)
                    {
                        // The first entry with a matching name decides the result, even when the
                        // same name appears again later in the list.
                        if (String.CompareOrdinal(vp.Name, sProduct) == 0)
                            return vp.Active;
                    }
                }
            }
            catch
            {
                // for any reason, key not found for example
            }

            return false;
        }

        /// <summary>
        /// Return the object that contains information about the vendors affects by scope-active
        /// products
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        private static Dictionary<int, List<TVendorProduct>> GetVendor(TProtocolType nProtocol)
        {
            Dictionary<int, List<TVendorProduct>> vendor = null;

            if (m_htVendorProducts.ContainsKey(nProtocol))
            {
                // The stored inner dictionary is returned as is, so callers that change it change
                // the shared registry.
                vendor = m_htVendorProducts[nProtocol] as Dictionary<int, List<TVendorProduct>>;
            }

            return vendor;
        }


        /// <summary>
        /// Get all of the product names for a vendor
        /// </summary>
        public static ICollection<string> GetProducts(TProtocolType nProtocol, int nVendor)
        {
            // Null here means the protocol or vendor is unknown, which is different from an empty
            // collection.
            ICollection<string> names = null;
            Dictionary<int, List<TVendorProduct>> vendor = GetVendor(nProtocol);

            if (vendor != null)
            {
                List<TVendorProduct> vendorProduct = null;
                if (vendor.ContainsKey(nVendor))
                    vendorProduct = vendor[nVendor];

                if (vendorProduct != null)
                {
                    // A new list of names is built on each call, so callers can change it without
                    // affecting the registry.
                    names = new List<string>();
                    foreach (TVendorProduct vp in vendorProduct)
                    {
                        names.Add(vp.Name);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// Get all active product names for a vendor
        /// </summary>
        public static ICollection<string> GetActive(TProtocolType nProtocol, int nVendor)
        {
            ICollection<string> names = null;
            Dictionary<int, List<TVendorProduct>> vendor = GetVendor(nProtocol);

            if (vendor != null)
            {
                List<TVendorProduct> vendorProduct = null;
                if (vendor.ContainsKey(nVendor))
                    vendorProduct = vendor[nVendor];

                if (vendorProduct != null)
                {
                    names = new List<string>();
                    foreach (TVendorProduct vp in vendorProduct)
                    {
                        // A known vendor with no active products yields an empty collection, not
                        // null.
                        if (vp.Active)
                            names.Add(vp.Name);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// Create a known vendor-product association
        /// </summary>
        public static void AddProduct(TProtocolType nProtocol, int nVendor, string sProduct)
        {
            Dictionary<int, List<TVendorProduct>> vendor = null;

            // Missing protocol and vendor containers are created on first use, so products can be
            // added in any order.
            if (!m_htVendorProducts.ContainsKey(nProtocol))
            {
                vendor = new Dictionary<int, List<TVendorProduct>>();
                m_htVendorProducts.Add(nProtocol, vendor);
            }

            vendor = m_htVendorProducts[nProtocol];

            List<TVendorProduct> vendorProduct = null;
            if (!vendor.ContainsKey(nVendor))
            {
                vendorProduct = new List<TVendorProduct>();
                vendor.Add(nVendor, vendorProduct);
            }

            vendorProduct = vendor[nVendor];

            // No check for an existing entry with the same name, so adding a name twice creates
            // two entries; the new entry always starts inactive and needs SetActive to enter
            // scope.
            TVendorProduct newProduct = new TVendorProduct();
            newProduct.Name = sProduct;
            newProduct.Active = false;
            vendorProduct.Add(newProduct);
        }
    }
}
