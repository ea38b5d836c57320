using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Helper class to get key name, key min, key max etc
    /// </summary>
    public class TKeyHelper
    {
        /// <summary>
        /// Created lazily on first access with no locking, so first use from two threads at once
        /// could build two instances.
        /// </summary>
        private static TKeyHelper m_uniqueInstance;

        /// <summary>
        /// Outer key is the equipment type and inner key is the keyword name; both use ordinal,
        /// case-sensitive comparison.
        /// </summary>
        private Dictionary<string, Dictionary<string, TKeywordInfo>> m_equpmentKeyInfo;                //holds the keyword info for each equipment

        private TKeyHelper()
        {
            m_equpmentKeyInfo = new Dictionary<string, Dictionary<string, TKeywordInfo>>(StringComparer.Ordinal);
        }

        /// <summary>
        /// Access the unique instance
        /// </summary>
        public static TKeyHelper UniqueInstance
        {
            get
            {
                if (m_uniqueInstance == null)
                {
                    m_uniqueInstance = new TKeyHelper();
                }
                return m_uniqueInstance;
            }
        }

        /// <summary>
        /// Gets the keyword information or null if the info cannot be found by asking helper
        /// which is intialized for this keyword
        /// </summary>
        public TKeywordInfo GetKeywordInfo(string a_EquipmentType, string a_Keyword)
        {
            TKeywordInfo lInfo = null;

            // Each equipment type is loaded at most once, on the first lookup for it.
            if (!m_equpmentKeyInfo.ContainsKey(a_EquipmentType))
            {
                InitializeForEquipment(a_EquipmentType);
            }

            // Always true after initialization, because an entry is stored even when no file is
            // found.
            if (m_equpmentKeyInfo.ContainsKey(a_EquipmentType))
            {
                if (m_equpmentKeyInfo[a_EquipmentType].ContainsKey(a_Keyword))
                {
                    lInfo = m_equpmentKeyInfo[a_EquipmentType][a_Keyword];
                }
            }

            // Null when the equipment has no keyword file, the file fails to parse, or the keyword
            // is not listed.
            return lInfo;
        }

        /// <summary>
        /// Initializes an equipment (checks the default location for an equipment 
        /// configuration file)
        /// </summary>
        /// <param name="a_strEquipment">Equipment type name</param>
        private void InitializeForEquipment(string a_strEquipment)
        {
            //initialize the equipment configuration
            Dictionary<string, TKeywordInfo> keyInfoDict = new Dictionary<string, TKeywordInfo>(StringComparer.Ordinal);
            // The empty dictionary is registered before loading, so a missing or broken file is
            // never retried; that equipment keeps an empty keyword set.
            m_equpmentKeyInfo[a_strEquipment] = keyInfoDict;

            string keyInfoPath = RoleHelper.UniqueInstance().GetKeyInfoPath(a_strEquipment);
            // A null or empty path leaves the equipment with no keywords rather than raising an
            // error.
            if (!string.IsNullOrEmpty(keyInfoPath))
            {
                InitializeKeywordInfoFromFile(keyInfoPath, keyInfoDict);
            }
        }

        /// <summary>
        ///     Parses the keywordInfo xml file 
        /// </summary>
        /// <param name="a_strPath">Path to file</param>
        /// <param name="keyInfoDict">Keyword dictionary info</param>
        private void InitializeKeywordInfoFromFile(string a_strPath, Dictionary<string, TKeywordInfo> keyInfoDict)
        {
            // A missing file is treated like an empty one and adds no keywords.
            if (!File.Exists(a_strPath))
            {
                return;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTDs are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(a_strPath);
                XmlElement element = doc.DocumentElement;
                if (element != null)
                {
                    // Only direct "keyword" children of the root element are read.
                    XmlNodeList nodeeleList = element.SelectNodes("keyword");
                    foreach (XmlNode node in nodeeleList)
                    {
                        TKeywordInfo keyInfo = new TKeywordInfo();
                        //Load the attributes first
                        foreach (XmlAttribute attr in node.Attributes)
                        {
                            // All attributes are copied as raw strings; parsing happens later in
                            // the property getters.
                            keyInfo.SetAttributeValue(attr.Name, attr.Value);
                        }

                        // Keyed by the "name" attribute. A later duplicate replaces the earlier
                        // entry, and a keyword with no name gives a null key, which makes the
                        // dictionary throw.
                        keyInfoDict[keyInfo.Keyword] = keyInfo;

                        //Load the Validation Rules
                        XmlNodeList xlRules = node.SelectNodes("ValidationRules");
                        foreach (XmlNode xlNode in xlRules)
                        {
                            if (xlNode != null)
                            {
                                foreach (XmlNode child in xlNode.ChildNodes)
                                {
                                    // Each child of a ValidationRules element becomes a low or
                                    // high limit; other element names are ignored by SetRule.
                                    keyInfo.SetRule(child);
                                }                                
                            }
                        }
                    }
                }
            }
            catch (XmlException)
            {
                return;
            }
        }

    }
}
