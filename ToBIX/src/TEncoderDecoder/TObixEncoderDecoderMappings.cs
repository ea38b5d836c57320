/*
 * Builds a single lookup table from oBIX element name to converter instance, created lazily on
 * first access to UniqueInstance and then only read. The decoder looks up each child element by
 * its reader name and the encoder by the metadata's element type name, so both the bare and the
 * prefixed spelling must resolve to the same converter. The table holds one instance per type, and
 * that instance serves every caller in the process.
 */
using System;
using System.Collections.Generic;

using TOPBase;
using TObjectModel;
using TOPBase.TLogMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    /// <summary>
    /// Process-wide table from oBIX element name to converter. Each type is registered both bare
    /// and with the namespace prefix, and both keys share one instance.
    /// </summary>
    public class TObixEncoderDecoderMappings
    {
        /// <summary>
        /// A const initialiser must be a compile-time constant, so every TObix value used here is
        /// itself a const.
        /// </summary>
        public const String PropertyConstValue_NAME = TObix.s_Name;
        public const String PropertyConstValue_HREF = TObix.s_Href;
        public const String PropertyConstValue_VAL = TObix.s_Val;
        public const String PropertyConstValue_NULL = TObix.s_Null;
        public const String PropertyConstValue_OF = "of";
        public const String PropertyConst_IS = TObix.s_Is;
        /// <summary>
        /// The prefixed name of the obj element, built from the same prefix and colon that
        /// privateInitialize uses for its keys.
        /// </summary>
        public const String ObjTypeName_Obj = TObix.s_ObixNameSpacePrefix + TObix.s_Colon + TObix.s_Obj;
        /// <summary>
        /// These three spellings are the forms XmlConvert uses for not-a-number and the two
        /// infinities.
        /// </summary>
        public const String NaN = "NaN";
        public const String Inf = "INF";
        public const String MinusInf = "-INF";

        /// <summary>
        /// Created when the type is initialised, so it exists before any thread reaches the lock in
        /// UniqueInstance.
        /// </summary>
        private static object m_syncRoot = new object();

        private static TObixEncoderDecoderMappings m_pUniqueInstance = null;
        
        /// <summary>
        /// Filled only by privateInitialize, which runs inside the lock. After that, the shown code
        /// only reads it.
        /// </summary>
        private Dictionary<String, TObixEncoderDecoder> m_encoderDecoderMap = null;

        public static TObixEncoderDecoderMappings UniqueInstance
        {
            get
            {
                // The lock makes concurrent first calls build the table only once. If
                // initialisation fails, the property returns null and the next call tries again.
                lock (SyncRoot)
                {
                    if (null == m_pUniqueInstance)
                    {
                        // The field is assigned before privateInitialize runs, so the instance is
                        // visible only after initialisation returns and the lock is released.
                        m_pUniqueInstance = new TObixEncoderDecoderMappings();
                        if (m_pUniqueInstance.privateInitialize() != TStatus.OK)
                        {
                            m_pUniqueInstance = null;
                        }
                    }
                }
                return m_pUniqueInstance;
            }
        }

        /// <summary>
        /// Publicly exposed, so other code that locks on this object will block first-time
        /// construction of the table.
        /// </summary>
        public static object SyncRoot
        {
            get
            {
                return m_syncRoot;
            }
        }

        /// <summary>
        /// Returns null for unknown element names. Callers treat that as "skip".
        /// </summary>
        public TObixEncoderDecoder GetEncoderDecoder(String a_ObixElementType)
        {
            TObixEncoderDecoder ll_encDec = null;

            // The list name is always registered, so this indexer read finds an entry. The
            // ContainsKey branch below then assigns the same instance.
            if (a_ObixElementType == TObix.s_List)
            {
                ll_encDec = m_encoderDecoderMap[a_ObixElementType];
            }
            
            // Dictionary uses the default string comparer, which is ordinal and case-sensitive.
            // For example, "int" and the prefixed form match, but "Int" or a name with another
            // prefix finds nothing.
            if (m_encoderDecoderMap.ContainsKey(a_ObixElementType))
            {
                ll_encDec = m_encoderDecoderMap[a_ObixElementType];
            }
            
            return ll_encDec;
        }

        private TStatus privateInitialize()
        {
            // A fresh dictionary is made on each call, so entries from an earlier failed attempt
            // are not kept.
            m_encoderDecoderMap = new Dictionary<string, TObixEncoderDecoder>();

            // For example, with prefix "obix", the int converter is found under both "int" and
            // "obix:int".
            String ls_ObixNSPrefixWithColon = TObix.s_ObixNameSpacePrefix + TObix.s_Colon;

            // One variable is reused for all entries. Each new instance is created just before its
            // pair of Adds, which ties both keys to that instance.
            TObixEncoderDecoder ll_encDec = null;
            // Sixteen converters are registered, giving thirty-two keys. Any state a converter
            // keeps in its fields is shared by every decode and encode that looks it up.
            ll_encDec = new TObixObjEncoderDecoder();
            // Dictionary.Add throws on a duplicate key, so each name constant must be distinct.
            m_encoderDecoderMap.Add(TObix.s_Obj, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Obj, ll_encDec);
            
            ll_encDec = new TObixOpEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Op, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Op, ll_encDec);
           
            ll_encDec = new TObixListEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_List, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_List, ll_encDec);
                
            ll_encDec = new TObixBoolEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Bool, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Bool, ll_encDec);
            
            ll_encDec = new TObixIntEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Int, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Int, ll_encDec);
            
            ll_encDec = new TObixRealEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Real, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Real, ll_encDec);
            
            ll_encDec = new TObixStrEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Str, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Str, ll_encDec);
            
            ll_encDec = new TObixEnumEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Enum, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Enum, ll_encDec);
            
            ll_encDec = new TObixAbsTimeEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Abstime, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Abstime, ll_encDec);
            
            ll_encDec = new TObixRelTimeEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Reltime, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Reltime, ll_encDec);
            
            ll_encDec = new TObixUriEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Uri, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Uri, ll_encDec);
            
            ll_encDec = new TObixRefEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Ref, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Ref, ll_encDec);
            
            ll_encDec = new TObixErrEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Err, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Err, ll_encDec);

            ll_encDec = new TObixFeedEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Feed, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Feed, ll_encDec);

            ll_encDec = new TObixDateEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Date, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Date, ll_encDec);

            ll_encDec = new TObixTimeEncoderDecoder();
            m_encoderDecoderMap.Add(TObix.s_Time, ll_encDec);
            m_encoderDecoderMap.Add(ls_ObixNSPrefixWithColon + TObix.s_Time, ll_encDec);

            // Returns OK whenever it finishes. A duplicate key surfaces as an exception from the
            // UniqueInstance getter, not as a status.
            return TStatus.OK;
        }
    }
}
