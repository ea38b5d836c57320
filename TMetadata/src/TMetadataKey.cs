namespace TMetadata
{
    using System;
    using System.Collections.Generic;
    using TOPBase;

    /// <summary>
    /// UOS Key definition
    /// </summary>
    public class TMetadataKey
    {
        #region Key components

        /// <summary>
        /// Ordinal positions of components within the UOS key
        /// </summary>
        public enum Component
        {
            /// <summary>Protocol</summary>
            Protocol,
            /// <summary>Vendor</summary>
            Vendor,
            /// <summary>Product</summary>
            Product,
            /// <summary>Object</summary>
            Object,
            /// <summary>Version</summary>
            Version,
            /// <summary>Map</summary>
            Map,
            /// <summary>Property</summary>
            Property,
            /// <summary>Attribute</summary>
            Attribute,
        };

        #endregion

        #region Member variables

        /// <summary>
        /// Full key text as components joined by '/'. Null until the first component or key is set.
        /// </summary>
        private string m_key;       /// UOS key
        /// <summary>
        /// When set, every read of Key resolves Product from this model first.
        /// </summary>
        private string m_model;     /// Model number reported by device
        /// <summary>
        /// Holds the translated version returned by GetPanelImage, not the value the caller
        /// assigned.
        /// </summary>
        private string m_panelVersion;      /// Panel version number reported by device


        /// <summary>
        /// Delimiter between the components of the key
        /// </summary>
        private static readonly Char[] m_keyDelim = { '/' };

        #endregion

        /// <summary>
        /// Operating system version of device. Translation occurs from panel version to object version.
        /// For example, panel version 5.1 may be object version 3.9 after transformation.
        /// </summary>
        public string PanelVersion
        {
            get { return m_panelVersion; }
            // Vendor and Product must already be in the key, because the translation looks up by
            // them. An unknown panel throws, and the stored version is left unchanged.
            set
            {
                // Panel version should always be translated to metadata (object) version
                string md_panel_version = TMetadataBACnet.GetPanelImage(Vendor, Product, value);
                if (md_panel_version == null)
                    throw new TNotFoundException(Properties.Resources.PanelNotFound);

                m_panelVersion = md_panel_version;
            }
        }

        public string Map
        {
            get { return (string)getAt(Component.Map); }
            set { setAt(Component.Map, value); }
        }

        public string Property
        {
            get { return (string)getAt(Component.Property); }
            set { setAt(Component.Property, value); }
        }

        public string Attribute
        {
            get { return (string)getAt(Component.Attribute); }
            set { setAt(Component.Attribute, value); }
        }

        #region Accessors

        /// <summary>
        /// UOS key in text representation
        /// </summary>
        public string Key
        {
            // Reading Key has side effects. Each read re-resolves Product from Model and Version
            // from PanelVersion, and rewrites m_key. If either lookup fails, the result is ""
            // rather than a partial key.
            get
            {
                // Verify model and panel version before safe to use key
                if (Model != null)
                {
                    if (SetProductFromModel() != 0)
                        return "";
                }
                if (PanelVersion != null)
                {
                    if (SetObjectVersionFromPanel() != 0)
                        return "";
                }

                return m_key == null ? "" : this.m_key;
            }
            set
            {
                // The key is accepted only if it has at least four components, a known protocol, a
                // numeric vendor, a non-empty product and object, and a product registered in
                // TMetadataScope.
                if (IsValid(value))
                    this.m_key = value;
                else
                    throw new ArgumentException("Invalid key string format");
            }
        }


        /// <summary>
        /// Model number of device
        /// </summary>
        public string Model
        {
            get { return m_model; }
            set { m_model = value; }
         }

        /// <summary>
        /// Network protocol
        /// </summary>
        public TProtocolType Protocol
        {
            get { return getProtocol(m_key); }
            set { setAt(Component.Protocol, value.ToString()); }
        }

        /// <summary>
        /// Integer representation of vendor
        /// </summary>
        public int Vendor
        {
            get
            {
                // This is -1 when the key is unset, the vendor slot is missing, or it is not
                // numeric, since GetComponent returns null for all of these.
                object o = getAt(Component.Vendor);
                if (o == null)
                    return -1;

                return (int)o;
            }
            set { setAt(Component.Vendor, value.ToString()); }
        }

        /// <summary>
        /// Product name. For example, MTCC-16U
        /// </summary>
        public string Product
        {
            get { return (string)getAt(Component.Product); }
            set { setAt(Component.Product, value); }
        }

        /// <summary>
        /// Network object. Typically known as object for BACnet or command for LON
        /// </summary>
        public string Object
        {
            get { return (string)getAt(Component.Object); }
            set { setAt(Component.Object, value); }
        }

        /// <summary>
        /// Metadata version of panel object
        /// </summary>
        internal string Version
        {
            get { return (string)getAt(Component.Version); }
            set { setAt(Component.Version, value); }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Sets value of component in the UOS key;
        /// </summary>
        private TStatus setAt(Component nComp, string sValue)
        {
            // Returns GeneralFailure if tokenizing fails or throws. Callers in this class ignore
            // the status.
            List<string> tokens = null;

            try
            {
                // A null key starts as bare delimiters, so the first component set has empty slots
                // around it.
                if (m_key == null)
                    m_key = "///";

                if (Utility.Detokenize(m_key, out tokens, m_keyDelim) == TStatus.Ok)
                {
                    int count = tokens.Count;
                    int index = (int)nComp;
                    // An empty value on the last component drops it. On an earlier component it
                    // blanks that slot. Past the end it adds nothing, so no trailing padding is
                    // created.
                    if (string.IsNullOrEmpty(sValue))
                    {
                        // Trim off empty components
                        if (index == count - 1)
                            tokens.RemoveAt(index);

                        // Don't add padded components
                        else if (index < count - 1)
                            tokens[index] = sValue;
                    }
                    else
                    {
                        // If resolved count is less than index then pad with empty components.
                        if (index >= count)
                        {
                            // For example, with 2 tokens, setting Object (index 3) adds 3 - 2 + 1
                            // = 2 empty tokens. That gives 4 tokens, and slot 3 is then
                            // overwritten.
                            int pad_count = (index - count) + 1;
                            for (int i = 0; i < pad_count; i++)
                                tokens.Add("");
                        }

                        tokens[index] = sValue;
                    }

                    string key = null;
                    if (Utility.Tokenize(tokens, out key, m_keyDelim[0]) == TStatus.Ok)
                    {
                        m_key = key;
                        // When Version is the last component, a trailing '/' is appended. For
                        // example, "BACNET/5/P/O/3.9" becomes "BACNET/5/P/O/3.9/".
                        if (nComp == Component.Version)
                            if (((int)nComp + 1) == tokens.Count)
                                m_key += m_keyDelim[0].ToString();

                        return TStatus.Ok;
                    }
                }
            }
            catch
            {
            }

            return TStatus.GeneralFailure;
        }

        /// <summary>
        /// Gets value of component in UOS key
        /// </summary>
        private object getAt(Component nComp)
        {
            // The boxed result depends on the component. Protocol and Vendor come back as int, and
            // the others as string.
            if (m_key == null)
                return null;

            return TMetadataKey.GetComponent(nComp, m_key);
        }

        /// <summary>
        /// Get protocol component of UOS key
        /// </summary>
        private static TProtocolType getProtocol(string sKey)
        {
            if (sKey == null)
                return TProtocolType.NONE;

            // This is null when the first token is not a TProtocolType name, so an unrecognised
            // protocol reads as NONE.
            object o = GetComponent(Component.Protocol, sKey);
            if (o == null)
                return TProtocolType.NONE;

            return (TProtocolType)o;
        }

        /// <summary>
        /// Check whether a component is empty or not present
        /// </summary>
        private static bool isEmpty(Component nComp, string sKey)
        {
            object o = GetComponent(nComp, sKey);
            return o == null || ((string)o).Length == 0;
        }

        private static int getComponentCount(string sKey)
        {
            List<string> tokens = null;
            // An empty key counts as zero components, so it fails the minimum count in IsValid.
            if (sKey.Length == 0 || 
                (Utility.Detokenize(sKey, out tokens, m_keyDelim) != TStatus.Ok))
                return 0;

            return tokens.Count;
        }

        /// <summary>
        /// Get value of UOS key component
        /// </summary>
        /// <param name="nComp">Component to read</param>
        /// <param name="sKey">UOS key text</param>
        /// <returns>Component value or null</returns>
        public static object GetComponent(Component nComp, string sKey)
        {
            List<string> tokens = null;

            // A missing index, an unparsable vendor or an unknown protocol name all end up as null
            // through the catch below.
            try
            {
                if (Utility.Detokenize(sKey, out tokens, m_keyDelim) == TStatus.Ok)
                {
                    if (nComp == Component.Protocol)
                    {
                        int nvalue = 0;
                        if (Utility.EnumNametoValue(typeof(TProtocolType), tokens[0], out nvalue))
                            return nvalue;
                    }
                    else
                    {
                        // Translate vendor to it's numeric value
                        if (nComp == Component.Vendor)
                            return Convert.ToInt32(tokens[1]);

                        // Relies on the Component ordinals matching the token positions in the
                        // key. Reordering the enum changes the key layout.
                        return tokens[(int)nComp];
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Verify that metadata retrieved for the key will yield valid results.
        /// </summary>
        public static bool IsValid(string sKey)
        {
            // Minmum requirement for a valid key is to have at least four components

            if (getComponentCount(sKey) < (int)Component.Version)
                return false;

            // Component.Version has the value 4, so the check above requires Protocol, Vendor,
            // Product and Object to be present.
            object o = GetComponent(Component.Protocol, sKey);
            if (o == null)
                return false;

            TProtocolType protocol = (TProtocolType)o;
            if (protocol == TProtocolType.NONE)
                return false;

            o = GetComponent(Component.Vendor, sKey);
            if (o == null)
                return false;

            // Product component is mandatory and must not be empty
            if (isEmpty(Component.Product, sKey))
                return false;

            // Object component is mandatory and must not be empty
            if (isEmpty(Component.Object, sKey))
                return false;

            int nVendor = (int)o;

            // Registration in TMetadataScope is required. A well-formed key for an unregistered
            // product is rejected.
            if (!TMetadataManager.IsProductActive(protocol, nVendor, (string)GetComponent(TMetadataKey.Component.Product, sKey)))
                return false;

            return true;
        }


        /// <summary>
        /// Verify that key instance can metadata
        /// </summary>
        public bool IsValid()
        {
            // Goes through the Key getter, so Model and PanelVersion resolution runs, and may
            // rewrite Product and Version, before validation.
            return IsValid(Key);
        }

        /// <summary>
        /// Set product component of UOS key from model.
        /// </summary>
        TStatus SetProductFromModel()
        {
            try
            {
                // The lookup key is the protocol name and vendor number joined by '.', for example
                // "BACNET.5".
                string product = TMetadataManager.GetProduct(Protocol + "." + Vendor.ToString(), Model);
                if (product != null)
                {
                    setAt(Component.Product, product);
                }
                else
                {
                    TMetadataManager.Trace(
                                    new TMetadataTrace(TMetadataTrace.TraceTypes.Error,
                                                                "TMetadataKey.SetProductFromModel",
                                                                "failed to determine product"));
                    // This is NotResolved when no product maps to the model. It is GeneralFailure
                    // when the lookup throws, for example when Protocol or Model is unusable.
                    return TStatus.NotResolved;
                }

                return TStatus.Ok;
            }
            catch
            {
                TMetadataManager.Trace(
                      new TMetadataTrace(TMetadataTrace.TraceTypes.Error,
                                                  "TMetadataKey.SetProductFromModel",
                                                  "missing attributes to determine product"));
            }

            return TStatus.GeneralFailure;
        }


        /// <summary>
        /// Convert panel version to object version.
        /// </summary>
        TStatus SetObjectVersionFromPanel()
        {
            try
            {
                // All four of Vendor, Product, Object and the translated PanelVersion must be
                // present. The cross-reference used is the BACnet one.
                string version = TMetadataBACnet.GetVersionXRef(Vendor, Product, Object, PanelVersion);
                if (version != null)
                {
                    setAt(Component.Version, version);
                }
                else
                {
                    TMetadataManager.Trace(new TMetadataTrace(
                                           TMetadataTrace.TraceTypes.Error,
                                           "Metadata.TMetadataKey.SetObjectVersion",
                                           "failed to determine object version"));
                    return TStatus.NotResolved;
                }


                return TStatus.Ok;
            }
            catch
            {
                TMetadataManager.Trace(new TMetadataTrace(
                                       TMetadataTrace.TraceTypes.Error,
                                       "Metadata.TMetadataKey.SetObjectVersion",
                                       "failed to convert panel version to object def. version"));
            }

            return TStatus.GeneralFailure;
        }

        #endregion
    }
}
