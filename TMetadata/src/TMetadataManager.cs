using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.IO;
using TOPBase;

/// <summary>
/// Define shared TOPBase classes and interfaces for metadata
/// </summary>
namespace TMetadata
{
    /// <summary>
    /// The primary access point for metadata.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    public sealed class TMetadataManager
    {
        #region Definitions

        /// <summary>
        /// Provides a callback method to receive trace and error/debugging information
        /// </summary>
        /// <param name="o">Trace object</param>
        public delegate void TraceHandler(TMetadataTrace o);

        #endregion


        #region member variables

        /// <summary>
        /// Shared by every caller in the process. Initialize and TraceCallback replace it, and
        /// Uninitialize clears it.
        /// </summary>
        private static TraceHandler m_delTrace;
        /// <summary>
        /// Defaults to every trace type (0x0F), so nothing is filtered until SetTraceScope is
        /// called.
        /// </summary>
        private static int m_traceScope = TMetadataTrace.AllTrace;

        #endregion
 
        #region Constructor

        /// <summary>
        /// Private constructor to disallow instantiation
        /// </summary>
        private TMetadataManager()
        {
        }
        #endregion
   
        #region Public Properties

        /// <summary>
        /// Specifies trace callback reference
        /// </summary>
        public static TraceHandler TraceCallback
        {
            get { return m_delTrace; }
            set { m_delTrace = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The scope is a bitmask of TraceTypes values. A scope of 0 suppresses every trace.
        /// </summary>
        public static void SetTraceScope(int scope)
        {
            m_traceScope = scope;
        }

        /// <summary>
        /// Initialize static resources for application. Path is a fully qualified path to metadata files and
        /// trace callback is an event handler which receives error, trace and debug statements.
        /// </summary>
        public static TStatus Initialize(string path, TraceHandler handler)
        {
            // The path must be set before InitData, which loads from it.
            TMetadataData.Path = path;
            m_delTrace = handler;

            return TMetadataData.InitData();
        }

        /// <summary>
        /// Unload static resources. Before shutting down the application user should call this function.
        /// </summary>
        public static void Uninitialize()
        {
            if (TMetadataData.IsInitialized)
                TMetadataData.UninitData();

            // Runs even when data was never initialized. Scope registrations are cleared, so
            // products must be added and activated again after reinitializing.
            TMetadataBACnet.Uninitialize();
            TMetadataScope.RemoveAll();
            // Cleared last, so traces raised during teardown still reach the caller.
            m_delTrace = null;
        }

        /// <summary>
        /// Open vendor metadata. Vendors that are not initialized will not
        /// be available for metadata retrieval via the Get/4 functions.
        /// </summary>
        public static TStatus InitVendor(TProtocolType protocol, int vendor)
        {
            // Only BACnet and EVOX vendors can be opened. Any other protocol returns
            // UnsupportedCmd without side effects.
            switch (protocol)
            {
                case TProtocolType.BACNET:
                    return TMetadataBACnet.Initialize(vendor);
                case TProtocolType.EVOX:
                    return TMetadataEVOX.Initialize(vendor);
                default:
                    return TStatus.UnsupportedCmd;
            }
        }

        /// <summary>
        /// Look up metadata content for key. No metadata is returned in the output if
        /// no Def is found. The key encapsulates a vendor object def
        /// </summary>
        public static TStatus Get(TMetadataKey key, out IMetadata md)
        {
            TStatus status = TStatus.GeneralFailure;
            md = null;

            if (key != null)
                status = Get(key.Key, out md);

            return status;
        }

        /// <summary>
        /// Look up metadata content for key ID. No metadata is returned in the output if
        /// no attributes is found.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
        public static TStatus Get(string uri, out IMetadata md)
        {
            md = null;
            // A null or empty uri, or no loaded metadata, yields NotFound without consulting EVOX.
            if (!String.IsNullOrEmpty(uri) && TMetadataData.Metadata != null)
            {
                // The loaded dictionary is searched first, and EVOX metadata only when it has no
                // entry.
                TMetadataData.Metadata.TryGetValue(uri, out md);
                if (md == null)
                {
                    // Check to see if it's an EVOX type
                    TMetadataEVOX.GetMetadata(uri, out md);
                }
            }

            if (md == null)
            {
                return TStatus.NotFound;
            }

            return TStatus.Ok;
        }

        public static TStatus GetPCasFamilyDef(TFamilyType type, out Profile fd)
        {
            fd = null;
            // PCas definitions are stored at the family type value plus 100. For example, type 3
            // is fetched as 103.
            return TMetadataData.FamilyManager.Get(Convert.ToInt32(type) + 100, out fd);
        }

        public static TStatus GetFamilyDef(TFamilyType type, out Profile fd)
        {
            fd = null;
            return TMetadataData.FamilyManager.Get((int)type, out fd);
        }

        public static TStatus GetFamilyDef(TFamilyType type, out string buffer)
        {
            Profile fd = null;
            buffer = null;

            // This is NotFound only when the definition is missing. A serialization failure
            // returns the serializer's status without a trace.
            if (GetFamilyDef(type, out fd) == TStatus.Ok)
                return Utility.SerializeObjectToXmlString(fd, out buffer);

            TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                "TMetadataManager.GetFamilyDef",
                                "Family type " + type.ToString() + " not found");

            return TStatus.NotFound;
        }

        public static TMapManager MapManager
        {
            get { return TMetadataData.MapManager; }
        }

        public static Dictionary<string, IMetadata> AllMetadata
        {
            get { return TMetadataData.Metadata; }
        }

        public static TRuleRepository Repository
        {
            get { return TMetadataData.RuleRepository; }
        }


        #region Vendor-Product Scope

        ///<summary>
        /// Bring a product of a vendor into scope
        ///</summary>
        public static TStatus SetVendorProductActive(TProtocolType protocol, int vendor, string product)
        {
            return TMetadataScope.SetActive(protocol, vendor, product);
        }

        public static ICollection<string> GetVendorProducts(TProtocolType protocol, int vendor)
        {
            return TMetadataScope.GetProducts(protocol, vendor);
        }

        public static bool IsProductActive(TProtocolType protocol, int vendor, string product)
        {
            return TMetadataScope.IsActive(protocol, vendor, product);
        }

        public static bool IsObjectActive(TProtocolType protocol, int vendor, string product, string obj, string ver)
        {
            bool b = false;
            if (IsProductActive(protocol, vendor, product))
            {
                // Only BACnet objects are checked against the version cross-reference. Other
                // protocols always report false, even for an active product.
                if (protocol == TProtocolType.BACNET)
                {
                    b = (TMetadataBACnet.GetVersionXRef(vendor, product, obj, ver) != null);
                }
            }

            return b;
        }
        #endregion

        public static IList<TDataTypeDef> DataTypeList
        {
            get { return TMetadataData.DataTypes; }
        }

        public static TStatus GetDataTypeDef(TBACnetDataType type, out TDataTypeDef dtd)
        {
            dtd = null;

            // Matching is by the enum member name, so a renamed member no longer finds its
            // definition.
            int index = TMetadataData.FindDataTypeByName(type.ToString());
            if (index != -1)
            {
                dtd = TMetadataData.DataTypes[index];
                return TStatus.Ok;
            }

            TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                "TMetadataManager.GetDataTypeDef",
                                "Data type definition " + type.ToString() + " not found");

            return TStatus.NotFound;
        }

        #endregion


        #region Internal methods

        /// <summary>
        /// Get product name from model number (from both device identity and UI specified)
        /// </summary>
        public static string GetProduct(string sProtocolVendor, string sModel)
        {
            return TMetadataData.GetProduct(sProtocolVendor, sModel);
        }

        /// <summary>
        /// Get all panel objects and their version from a panel image file
        /// </summary>
        public static ICollection<TPanelObject> GetPanelObjects(int nVendor, string sProduct, string sVersion)
        {
            return TMetadataBACnet.GetPanelObjects(nVendor, sProduct, sVersion);
        }
        #endregion

        #region Trace

        /// <summary>
        /// Determines what amount of trace information to return to a user
        /// as defined by the caller. 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        static public void Trace(TMetadataTrace o)
        {
            // A trace is delivered only when its type shares a bit with the current scope and a
            // handler is set. Otherwise it is dropped silently.
            if (o != null)
            {
                // Match if not zero... Type is positively set to disallow trace.
                if (((int)(o.Type) & m_traceScope) != 0)
                    if (m_delTrace != null)
                        m_delTrace(o);
            }
        }
        #endregion

        #region Save family def

        ///<summary>
        /// Writes family definition to disk as determined by data file path
        ///</summary>
        public static bool SaveFamilyDef(TFamilyType a_FamilyType)
        {
            bool b_Success = true;

            Profile profile = null;
            if (GetFamilyDef(a_FamilyType, out profile) == TStatus.Ok)
            {
                if (profile != null)
                {
                    // Only overwrites an existing file and never creates one. A missing file
                    // returns false.
                    if(File.Exists(profile.FilePath))
                    {
                        // Ensure file is not read only
                        File.SetAttributes(profile.FilePath, FileAttributes.Normal);

                        XmlSerializer xs_Xml = new XmlSerializer(typeof(Profile));
                        // I/O and serialization exceptions propagate to the caller rather than
                        // returning false.
                        using (StreamWriter sw_Writer = new StreamWriter(profile.FilePath))
                        {
                            xs_Xml.Serialize(sw_Writer, profile);
                        }
                    }
                    else
                    {
                        b_Success = false;
                    }
                }
                else
                {
                    b_Success = false;
                }
            }
            else
            {
                b_Success = false;
            }

            return b_Success;
        }

        #endregion
    }
}
