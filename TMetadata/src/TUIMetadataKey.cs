/*
 * Holds five identifying values for a UI control and builds their text key once, in the
 * constructor, by joining them with '/' in a fixed order: protocol, vendor, panel type, family
 * type, object type. Enum values appear by their names and integers in decimal. All properties are
 * read-only, so the key never goes out of step with the stored values.
 */
using TOPBase;

namespace TMetadata
{
    /// <summary>
    /// This class is used by .Net CodeDom assembly to locate dynamic user controls by a key. It is used
    /// for metadata in the UI.
    /// </summary>
    public class TUIMetadataKey
    {
        private TProtocolType m_ProtocolType;
        private int m_VendorType;
        private TPanelType m_PanelType;
        private TFamilyType m_FamilyType;
        private int m_ObjectType;

        private string m_Key;

        public TUIMetadataKey(TProtocolType a_ProtocolType, int  a_VendorType, TPanelType a_PanelType, 
                              TFamilyType a_FamilyType, int a_ObjectType)
        {
            m_ProtocolType = a_ProtocolType;
            m_VendorType = a_VendorType;
            m_PanelType = a_PanelType;
            m_FamilyType = a_FamilyType;
            m_ObjectType = a_ObjectType;

            // The key text comes from the same five values in the same order in both constructors;
            // changing the order or separator in one and not the other would give different keys
            // for equal inputs.
            m_Key = string.Format("{0}/{1}/{2}/{3}/{4}", m_ProtocolType, m_VendorType, m_PanelType, m_FamilyType, m_ObjectType);   
        }

        /// <summary>
        /// Same as the five-argument constructor with the protocol fixed to BACNET.
        /// </summary>
        public TUIMetadataKey(int a_VendorType, TPanelType a_PanelType,
                              TFamilyType a_FamilyType, int a_ObjectType)
        {
            m_ProtocolType = TProtocolType.BACNET;
            m_VendorType = a_VendorType;
            m_PanelType = a_PanelType;
            m_FamilyType = a_FamilyType;
            m_ObjectType = a_ObjectType;

            m_Key = string.Format("{0}/{1}/{2}/{3}/{4}", m_ProtocolType, m_VendorType, m_PanelType, m_FamilyType, m_ObjectType);
        }

        public string Key
        {
            get { return m_Key; }
        }
        public TProtocolType ProtocolType
        {
            get { return m_ProtocolType; }
        }
        public int VendorType
        {
            get { return m_VendorType; }
        }
        public TPanelType PanelType
        {
            get { return m_PanelType; }
        }
        public TFamilyType FamilyType
        {
            get { return m_FamilyType; }
        }
        public int ObjectType
        {
            get { return m_ObjectType; }
        }
    }
}
