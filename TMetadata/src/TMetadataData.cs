/*
 * Holds process-wide metadata state in static fields and builds it in one pass. InitData runs five
 * loaders in a fixed order, stops at the first that does not return OK, and marks the data
 * initialized only if all succeed. The loaders fill a data-type list indexed by TDataType value, a
 * matched pair of attribute names and default values indexed by TMetadataRequest.Attrib value, a
 * product cross-reference keyed "protocol.vendor" read from XML files under Path, and the family
 * definitions loaded by FamilyManager. Lookups such as StringToAttrib, FindDataType and GetProduct
 * then read these collections, and UninitData empties or replaces the shared state so InitData can
 * rebuild it.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using TOPBase;

namespace TMetadata
{
    /// <summary>Provides all shared data.</summary>
    public sealed class TMetadataData
    {
        #region Private Type Definitions
        /// <summary>
        /// Holds one TDataTypeDef so its Match method can serve as a Predicate for List.FindIndex;
        /// whether two definitions match is decided entirely by TDataTypeDef.IsEqual.
        /// </summary>
        private class TDataTypeDefMatch
        {
            private TDataTypeDef xValue;
            public TDataTypeDefMatch(TDataTypeDef x)
            {
                xValue = x;
            }

            public bool Match(TDataTypeDef test)
            {
                return xValue.IsEqual(test);
            }
        }

        /// <summary>
        /// Predicate holder for FindDataTypeByName that matches list entries by Name and treats
        /// null entries as non-matching.
        /// </summary>
        private class TDataTypeDefMatchByName
        {
            private string sName;

            public TDataTypeDefMatchByName(string x)
            {
                sName = x;
            }

            public bool Match(TDataTypeDef test)
            {
                if (test == null)
                {
                    return false;
                }

                // string.Equals is an ordinal, case-sensitive compare, so a name differing only in
                // letter case does not match.
                return sName.Equals(test.Name);
            }
        }
        #endregion

        #region Private Members

        #region Private Static Members

        /// <summary>
        /// Set to true only by a fully successful InitData and reset to false by UninitData.
        /// </summary>
        private static bool m_isInitialized = false;

        /// <summary>
        /// Indexed by TMetadataRequest.Attrib value; the size 59 must match the loop bound in
        /// initDefaultValues. Slots left null belong to attributes that get no default.
        /// </summary>
        private static object[] m_defaults = new object[59];
        /// <summary>
        /// Attribute names in enum order, so a name's index is its Attrib value; StringToAttrib
        /// relies on this alignment.
        /// </summary>
        private static List<string> m_listdefaultNames = new List<string>();

        private static TOPBase.TRuleRepository m_rr = new TRuleRepository();
        private static Dictionary<string, IMetadata> m_metadata = new Dictionary<string, IMetadata>();
        private static TFamilyManager m_familyManager = new TFamilyManager();
        private static TMapManager m_mapManager = new TMapManager();
        /// <summary>
        /// Filled by initDataTypes so that each entry's position equals its TDataType value.
        /// </summary>
        private static List<TDataTypeDef> m_datatypes = new List<TDataTypeDef>();
        private static TFamilyMapRepository m_famRepoz = new TFamilyMapRepository();
        private static String m_sPath = String.Empty;

        /// <summary>
        /// This class only exposes this map through BACnetXRef and empties it in UninitData.
        /// </summary>
        private static Dictionary<TOPBase.TBACnetDataType, int> m_htBACnetXRef = new Dictionary<TOPBase.TBACnetDataType, int>();
        /// <summary>
        /// Keyed "protocol.vendor": a protocol folder BACnet holding a vendor folder VendorA gives
        /// the key "BACnet.VendorA". GetProduct reads it.
        /// </summary>
        private static Dictionary<string, TOPBase.TXRef> m_htProductXRef = new Dictionary<string, TOPBase.TXRef>();

        #endregion // Private Static Members

        #endregion // Private Members

        #region Class Constructors/Destructors

        /// <summary>Prevents a default instance of the TMetadataData class from being created.</summary>
        private TMetadataData() { }
        #endregion

        #region Class Methods

        /// <summary>Returns the defaults for an Attibute.</summary>
        /// <param name="defaults">Where the defaults will be written.</param>
        public static void GetDefaults(out object[] defaults)
        {
            // Clone makes a new array holding the same element references, so replacing entries in
            // the caller's copy leaves the shared defaults unchanged. Before initDefaultValues
            // runs, every entry is null.
            defaults = (object[])Defaults.Clone();
        }

        /// <summary>Uninitializes Metadata.</summary>
        public static void UninitData()
        {
            // A fresh 59-slot array of nulls replaces the old one; callers only ever received
            // clones, so none of them hold the old array.
            m_defaults = null;
            m_defaults = new object[59];
            m_listdefaultNames.Clear();

            // Replacing rather than clearing means any reference a caller took from RuleRepository
            // earlier still points to the old repository.
            m_rr = null;
            m_rr = new TRuleRepository();
            m_metadata.Clear();

            // singletons:
            m_familyManager = null;
            m_familyManager = new TFamilyManager();

            // Clearing matters because initDataTypes and initDefaultValues only append; starting
            // from empty keeps list positions equal to enum values on the next InitData.
            m_datatypes.Clear();

            m_famRepoz = null;
            m_famRepoz = new TFamilyMapRepository();

            m_htBACnetXRef.Clear();
            m_htProductXRef.Clear();

            // Path is left as it is, so InitData can be called again against the same directory.
            m_isInitialized = false;
        }

        /// <summary>Initializes MetadataData.</summary>
        /// <returns>TStatus.</returns>
        public static TStatus InitData()
        {
            // Starts as Set so that an exception from any loader, swallowed by the empty catch
            // below, still reports failure.
            TStatus nStatus = TStatus.Set;

            Trace(TMetadataTrace.TraceTypes.Progress, "TMetadataData.InitData", "Begin");

            try
            {
                // The && chain runs the loaders in this order and stops at the first non-OK
                // result, leaving later data unloaded. initProductXRef and initFamilyDef both need
                // Path to be set first.
                if (initVendorProducts() == TStatus.OK &&
                    initDataTypes() == TStatus.OK &&
                    initDefaultValues() == TStatus.OK &&
                    initProductXRef() == TStatus.OK &&
                    initFamilyDef() == TStatus.OK
                    )
                {
                    nStatus = TStatus.OK;
                }
                else
                {
                    nStatus = TStatus.Set;
                }
            }
            catch
            {
            }

            string sDesc = "End: ";
            if (nStatus == TStatus.OK)
            {
                sDesc += "OK";
                // IsInitialized becomes true only here; on failure it keeps whatever value it had
                // before.
                m_isInitialized = true;
            }
            else
            {
                sDesc += "ERROR";
            }
            Trace(TMetadataTrace.TraceTypes.Progress, "TMetadataData.InitData", sDesc);

            return nStatus;
        }

        /// <summary>Determines if the Attribute is a Device Attribute.</summary>
        /// <param name="nAttrib">Attribute.</param>
        /// <returns>"true" if Device Attribute, else "false".</returns>
        public static bool IsDeviceAttrib(TMetadataRequest.Attrib nAttrib)
        {
            // Fixed membership test over the cases below; any Attrib not listed, including Unknown
            // and Name, returns false.
            bool fOK = false;
            switch (nAttrib)
            {
                //
                // Device Attribs
                //
                case TMetadataRequest.Attrib.BundleLimit:
                case TMetadataRequest.Attrib.HasCommunicationState:
                case TMetadataRequest.Attrib.CommunicationStateId:
                case TMetadataRequest.Attrib.FamilyType:
                case TMetadataRequest.Attrib.EquipmentType:
                case TMetadataRequest.Attrib.IsUCM:
                case TMetadataRequest.Attrib.LinkType:
                case TMetadataRequest.Attrib.IsDevice:
                case TMetadataRequest.Attrib.IsTrend:
                case TMetadataRequest.Attrib.IsSchedule:
                case TMetadataRequest.Attrib.ObjectName:
                case TMetadataRequest.Attrib.ObjectType:
                case TMetadataRequest.Attrib.ObjectVersion:
                case TMetadataRequest.Attrib.FileType:
                case TMetadataRequest.Attrib.ListOfChildren:
                case TMetadataRequest.Attrib.UnusedObjects:
                case TMetadataRequest.Attrib.ForcedRotation:
                case TMetadataRequest.Attrib.IsBuildingControlPanel:
                case TMetadataRequest.Attrib.HasLoopController:
                case TMetadataRequest.Attrib.IsSubsystem:
                case TMetadataRequest.Attrib.IsLighting:
                case TMetadataRequest.Attrib.IsHVAC:
                case TMetadataRequest.Attrib.CanSetAnalog:
                    fOK = true;
                    break;

                default:
                    fOK = false;
                    break;
            }
            return fOK;
        }

        /// <summary>Determines if the Attribute is a Common Attribute.</summary>
        /// <param name="nAttrib">Attribute.</param>
        /// <returns>"true" if Common Attribute, else "false".</returns>
        public static bool IsCommonAttrib(TMetadataRequest.Attrib nAttrib)
        {
			// Only Name counts as common. IsDeviceAttrib does not list Name, so the two tests
			// never both return true.
			return (nAttrib == TMetadataRequest.Attrib.Name);
        }

        /// <summary>Determines if the Attribute is valid.</summary>
        /// <param name="sAttrib">Attribute to validate.</param>
        /// <returns>"true" if metadata exists, else "false".</returns>
        public static bool IsValidAttrib(string sAttrib)
        {
            // Uses the name list built by initDefaultValues, so every name returns false before
            // InitData. The compare is case-sensitive: "name" fails while "Name" passes.
            return DefaultNames.Contains(sAttrib);
        }

        /// <summary>Converts a string to an enumeration.</summary>
        /// <param name="sName">the Attribute name</param>
        /// <returns>Attribute</returns>
        public static TMetadataRequest.Attrib StringToAttrib(string sName)
        {
            // The position found in DefaultNames equals the Attrib value because names were added
            // in enum order. For example, a name at index 5 returns (Attrib)5.
            int index = DefaultNames.FindIndex(new TOPBase.TMatchPredicate<string>(sName).Match);
            if (index == -1)
            {
                // This is also the result for every name before InitData, when the list is still
                // empty.
                return TMetadataRequest.Attrib.Unknown;
            }

            return (TMetadataRequest.Attrib)index;
        }

        /// <summary>Finds data type.</summary>
        /// <param name="nType">Data Type</param>
        /// <param name="sName">Data Type Name</param>
        /// <returns>Index of dataype item</returns>
        public static int FindDataType(TDataType nType, string sName)
        {
            // Builds a temporary definition only so it can be compared with the stored ones.
            return FindDataType(new TDataTypeDef(nType, sName));
        }

        /// <summary>Finds data type.</summary>
        /// <param name="dt">TDataTypeDef</param>
        /// <returns>Index of datatype item</returns>
        public static int FindDataType(TDataTypeDef dt)
        {
            TDataTypeDefMatch tmp = new TDataTypeDefMatch(dt);
            // Returns -1 when nothing matches. Otherwise it returns the list position, which
            // initDataTypes makes equal to the TDataType value.
            return DataTypesList.FindIndex(
                new Predicate<TDataTypeDef>(tmp.Match));
        }

        /// <summary>Finds data type by name.</summary>
        /// <param name="sName">Data Type Name</param>
        /// <returns>Index of datatype item</returns>
        public static int FindDataTypeByName(string sName)
        {
            TDataTypeDefMatchByName tmp = new TDataTypeDefMatchByName(sName);
            // Returns the first matching position, or -1. Entries added by initDataTypes are named
            // by TDataType.ToString(), so an enum member's name finds its own type.
            return DataTypesList.FindIndex(
                new Predicate<TDataTypeDef>(tmp.Match));
        }

        /// <summary>Determines if the model is a valid product.</summary>
        /// <param name="sProtocolVendor">Protocol/Vendor.</param>
        /// <param name="sModel">Model</param>
        /// <returns>String with controller name if found, else null.</returns>
        public static string GetProduct(String sProtocolVendor, String sModel)
        {
            String sProduct = null;

            // The key must use the "protocol.vendor" form built in initProductXRef; an unknown key
            // returns null.
            if (m_htProductXRef.ContainsKey(sProtocolVendor))
            {
                TXRef xx = (TXRef)m_htProductXRef[sProtocolVendor];
                if (xx != null)
                {
                    // The result is whatever TXRef.Find returns for the model, which may itself be
                    // null.
                    sProduct = xx.Find(sModel);
                }
            }

            return sProduct;
        }

        /// <summary>Writes a trace entry.</summary>
        /// <param name="type">Trace type.</param>
        /// <param name="orig">Originator.</param>
        /// <param name="desc">Description.</param>
        public static void Trace(TMetadataTrace.TraceTypes type, string orig, string desc)
        {
            // Wraps the three parts in a TMetadataTrace and passes it to TMetadataManager.Trace.
            TMetadataManager.Trace(new TMetadataTrace(type, orig, desc));
        }

        #region Private Class Methods

        /// <summary>Initializes Vendor Products.</summary>
        /// <returns>TStatus.</returns>
        private static TStatus initVendorProducts()
        {
            // Both loaders always run, BACnet first, because neither call is short-circuited.
            TStatus nStatus = TMetadataBACnet.InitVendorProducts();
            TStatus nStatusEVOX = TMetadataEVOX.InitVendorProducts();

            // Fails only when both loaders fail. For example, BACnet returning OK while EVOX fails
            // still gives OK.
            if (nStatus != TStatus.OK && nStatusEVOX != TStatus.OK)
            {
                return TStatus.Set;
            }

            return TStatus.OK;
        }

        /// <summary>Initializes Data Type information.</summary>
        /// <returns>TStatus.</returns>
        private static TStatus initDataTypes()
        {
            try
            {
                // Counts the enum names. The loop casts each n straight to TDataType, so it
                // assumes the values run from 0 to nCount-1 with no gaps.
                int nCount = Enum.GetNames(typeof(TDataType)).GetLength(0);
                TDataTypeDef tdtd;
                for (int n = 0; n < nCount; n++)
                {
                    tdtd = new TDataTypeDef((TDataType)n, ((TDataType)n).ToString());
                    // Appended through DataTypes, so position n holds type n.
                    DataTypes.Add(tdtd);
                }

                // Writes a fixed Trace-level entry; it has no effect on the result.
                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Trace,
                                                          "Thought of the Day",
                                                          "BACNet - Apply directly to the forehead."));

                return TStatus.OK;
            }
            catch
            {
            }

            // Reached only when the loop throws; entries added before the exception stay in the
            // list.
            return TStatus.Set;
        }

        /// <summary>Initializes Default value information.</summary>
        /// <returns>TStatus.</returns>
        private static TStatus initDefaultValues()
        {
            try
            {
                // The loop bound must equal the length of m_defaults and the Attrib count. Each
                // pass adds the name first and then picks a default by attribute type.
                for (int n = 0; n < 59; n++)
                {
                    DefaultNames.Add(((TMetadataRequest.Attrib)n).ToString());
                    switch ((TMetadataRequest.Attrib)n)
                    {
                        // These attributes get no default, so their slot stays null.
                        case TMetadataRequest.Attrib.Unknown:
                        case TMetadataRequest.Attrib.ListOfChildren:
                        case TMetadataRequest.Attrib.UnusedObjects:
                        case TMetadataRequest.Attrib.DynamicName:
                        case TMetadataRequest.Attrib.EnumString:
                        case TMetadataRequest.Attrib.Read:
                        case TMetadataRequest.Attrib.Value:
                        case TMetadataRequest.Attrib.Write:
                            {
                                break;
                            }

                        case TMetadataRequest.Attrib.IsValid:
                        {
                            // IsValid is the only attribute whose default is true.
                            Defaults[n] = (bool)true;
                            break;
                        }

                        case TMetadataRequest.Attrib.IsUCM:
                        case TMetadataRequest.Attrib.IsDevice:
                        case TMetadataRequest.Attrib.IsTrend:
                        case TMetadataRequest.Attrib.IsSchedule:
                        case TMetadataRequest.Attrib.ForcedRotation:
                        case TMetadataRequest.Attrib.IsBuildingControlPanel:
                        case TMetadataRequest.Attrib.HasLoopController:
                            {
                                Defaults[n] = (bool)false;
                                break;
                            }

                        case TMetadataRequest.Attrib.FamilyType:
                            {
                                // Enum-typed attributes default to the zero member of their enum.
                                Defaults[n] = (TFamilyType)0;
                                break;
                            }

                        case TMetadataRequest.Attrib.Dimension:
                            {
                                Defaults[n] = (TDimension)0;
                                break;
                            }

                        case TMetadataRequest.Attrib.EquipmentType:
                            {
                                Defaults[n] = (TEquipmentType)0;
                                break;
                            }

                        case TMetadataRequest.Attrib.ObjectName:
                        case TMetadataRequest.Attrib.ObjectVersion:
                        case TMetadataRequest.Attrib.FileType:
                        case TMetadataRequest.Attrib.Name:
                        case TMetadataRequest.Attrib.FormatMask:
                        case TMetadataRequest.Attrib.PropertyId:
                        case TMetadataRequest.Attrib.Units:
                            {
                                // String attributes default to an empty string, not null.
                                Defaults[n] = String.Empty;
                                break;
                            }

                        case TMetadataRequest.Attrib.BundleLimit:
                        case TMetadataRequest.Attrib.CommunicationStateId:
                        case TMetadataRequest.Attrib.ObjectType:
                        case TMetadataRequest.Attrib.PropertySegment:
                        case TMetadataRequest.Attrib.RefreshFrequency:
                        case TMetadataRequest.Attrib.DataType:
                        case TMetadataRequest.Attrib.ProtocolDataType:
                        case TMetadataRequest.Attrib.VirtualType:
                            {
                                // Integer attributes in this group default to -1, while LinkType
                                // and ArrayLength below default to 0.
                                Defaults[n] = (int)-1;
                                break;
                            }

                        case TMetadataRequest.Attrib.LinkType:
                        case TMetadataRequest.Attrib.ArrayLength:
                            {
                                Defaults[n] = (int)0;
                                break;
                            }

                        case TMetadataRequest.Attrib.IsArray:
                        case TMetadataRequest.Attrib.IsList:
                        case TMetadataRequest.Attrib.IsUCMResident:
                        case TMetadataRequest.Attrib.IsReadable:
                        case TMetadataRequest.Attrib.IsWritable:
                        case TMetadataRequest.Attrib.IsException:
                        case TMetadataRequest.Attrib.IsFragile:
                        case TMetadataRequest.Attrib.ForceElementSplit:
                        case TMetadataRequest.Attrib.IsCommandable:
                        case TMetadataRequest.Attrib.HasCommunicationState:
                        case TMetadataRequest.Attrib.HasIsolatedIO:
                        case TMetadataRequest.Attrib.IsPropertyTESUIConfigurable:
                        case TMetadataRequest.Attrib.IsPropertyReadOnDiscovery:
                        case TMetadataRequest.Attrib.IsVolatile:
                        case TMetadataRequest.Attrib.IsFalsePositive:
                        case TMetadataRequest.Attrib.UploadLimitValues:
                        case TMetadataRequest.Attrib.ElementsUsed:
                        case TMetadataRequest.Attrib.ReadOneTime:
                        case TMetadataRequest.Attrib.IsSubsystem:
                        case TMetadataRequest.Attrib.IsLighting:
                        case TMetadataRequest.Attrib.IsHVAC:
                        case TMetadataRequest.Attrib.CanSetAnalog:
                        case TMetadataRequest.Attrib.RequiresCommState:
                            {
                               Defaults[n] = (bool)false;
                                break;
                            }

                        // Any Attrib value in range that has no case here ends initialization. An
                        // error trace is written and InvalidArgument is returned, so InitData
                        // fails, and DefaultNames keeps this name and all the names before it.
                        default:
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error,
                                                                          "initDefaultValues",
                                                                          "Attribute: " + ((TMetadataRequest.Attrib)n).ToString() + " not initialized."));
                                return TStatus.InvalidArgument;
                            }
                    }
                }
            }
            catch
            {
                return TStatus.Set;
            }

            return TStatus.OK;
        }

        /// <summary>Initializes Family Definition.</summary>
        /// <returns>TStatus.</returns>
        private static TStatus initFamilyDef()
        {
            // Unload runs first so that loading from Path replaces any earlier families instead of
            // adding to them. Load's status is InitData's last check.
            FamilyManager.Unload();
            return FamilyManager.Load(Path);
        }

        /// <summary>Initializes Product XRef.</summary>
        /// <returns>TStatus.</returns>
        private static TStatus initProductXRef()
        {
            try
            {
                // Throws if m_sPath is empty or missing, and the catch turns that into Set. A
                // top-level entry is kept only when its full path, upper-cased, contains "BACNET",
                // and only directories are descended into.
                foreach (string sProtocol in Directory.GetFileSystemEntries(m_sPath))
                {
                    if (sProtocol.ToUpper(CultureInfo.InvariantCulture).IndexOf("BACNET") != -1)
                    {
                        if (Directory.Exists(sProtocol))
                        {
                            string[] sVendors = Directory.GetFileSystemEntries(sProtocol);
                            // Takes the last path segment after a backslash: C:\Meta\BACnet gives
                            // "BACnet". This split assumes backslash separators.
                            string sProto = sProtocol.Substring(sProtocol.LastIndexOf('\\') + 1);
                            foreach (string sVendor in sVendors)
                            {
                                if (Directory.Exists(sVendor))
                                {
                                    string[] sFiles = Directory.GetFileSystemEntries(sVendor);

                                    foreach (string sFile in sFiles)
                                    {
                                        FileInfo f = new FileInfo(sFile);
                                        // The extension compare ignores case, so both .XML and
                                        // .xml qualify.
                                        if (String.Compare(@".xml", f.Extension, true, new CultureInfo("en-US", false)) == 0)
                                        {
                                            TXRef xx = new TXRef();
                                            // A file that fails to open is only traced and
                                            // skipped; it does not fail initialization.
                                            if (xx.Open(sFile))
                                            {
                                                String sKey = sProto + "." + sVendor.Substring(sVendor.LastIndexOf('\\') + 1);
                                                // Every XML file in one vendor folder maps to the
                                                // same key, so the last one opened successfully
                                                // replaces the earlier ones.
                                                if (m_htProductXRef.ContainsKey(sKey))
                                                {
                                                    m_htProductXRef[sKey] = xx;
                                                }
                                                else
                                                {
                                                    m_htProductXRef.Add(sProto + "." + sVendor.Substring(sVendor.LastIndexOf('\\') + 1), xx);
                                                }
                                            }
                                            else
                                            {
                                                Trace(TMetadataTrace.TraceTypes.Trace,
                                                      "TMetadataData.initProductXRef()",
                                                      "Open failure - assume not cross reference: " + sFile);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return TStatus.Set;
            }

            return TStatus.OK;
        }
        #endregion // Private Class Methods

        #endregion // Class Methods

        #region Class Properties
        /// <summary>Gets a Boolean indicating whether the metadata doe is initialized.</summary>
        public static bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        /// <summary>Gets a BACnet cross reference.</summary>
        public static Dictionary<TOPBase.TBACnetDataType, int> BACnetXRef
        {
            get { return m_htBACnetXRef; }
        }

        /// <summary>Gets a collection of datatype definitions.</summary>
        public static IList<TDataTypeDef> DataTypes
        {
            // Exposes the same list object as DataTypesList. Entries added through it are seen by
            // FindDataType and shift the positions that later entries receive.
            get { return m_datatypes; }
        }
        /// <summary>
        /// Concrete List view, needed because FindIndex is defined on List and not on IList.
        /// </summary>
        private static List<TDataTypeDef> DataTypesList
        {
            get { return m_datatypes; }
        }

        private static List<string> DefaultNames
        {
            get { return m_listdefaultNames; }
        }

        /// <summary>
        /// Kept private so outside code only ever receives copies, through GetDefaults.
        /// </summary>
        private static object[] Defaults
        {
            get { return m_defaults; }
        }

        /// <summary>Gets the FamilyManager object.</summary>
        public static TFamilyManager FamilyManager
        {
            // UninitData replaces this instance, so a reference taken before that call keeps
            // pointing to the old manager.
            get { return m_familyManager; }
        }

        private static TFamilyMapRepository FamilyMapRepository
        {
            get { return m_famRepoz; }
        }

        /// <summary>Gets the MapManager object.</summary>
        public static TMapManager MapManager
        {
            get { return m_mapManager; }
        }

        /// <summary>Gets metadata list.</summary>
        public static Dictionary<String, IMetadata> Metadata
        {
            // Returns the shared dictionary itself. UninitData clears it in place, so references
            // held by callers see it emptied.
            get { return m_metadata; }
        }

        /// <summary>Gets and sets the path to the metadata.</summary>
        public static string Path
        {
            get { return m_sPath; }
            set
            {
                // A missing directory throws DirectoryNotFoundException and leaves the old path in
                // place. Setting Path does not reload anything; InitData must run again.
                if (Directory.Exists(value) == false)
                {
                    throw new DirectoryNotFoundException(value);
                }
                m_sPath = value;
            }
        }

        /// <summary>Gets a reference to the rule set.</summary>
        public static TOPBase.TRuleRepository RuleRepository
        {
            get { return m_rr; }
        }
        #endregion
    }
}
