using System;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Keeps all the read write information about a particular keyword
    /// </summary>
    internal class ValueReadWriteTracker
    {
        /// <summary>
        /// This URI may differ from the keyword's own URI, and IsDifferentReadWriteUri compares the
        /// two.
        /// </summary>
        private string m_ReadWriteUri;            //CustomUri which can be real or may be object
        private RoleInfo m_RoleInfo;

        public ValueReadWriteTracker()
        {
            m_ReadWriteUri = null;
            m_RoleInfo = null;
        }

        public ValueReadWriteTracker(RoleInfo a_RoleInfo, string a_strUri)
        {
            m_ReadWriteUri = a_strUri;
            m_RoleInfo = a_RoleInfo;
        }

        /// <summary>
        /// The copy shares the same RoleInfo instance as the source. Only the reference is copied.
        /// </summary>
        public ValueReadWriteTracker(ValueReadWriteTracker a_rhs)
        {
            m_RoleInfo = a_rhs.m_RoleInfo;
            this.m_ReadWriteUri = a_rhs.m_ReadWriteUri;
        }

        /// <summary>
        /// Gets and specifies the instance of the keyword
        /// </summary>
        public RoleInfo KeywordInfo
        {
            get { return m_RoleInfo; }
            set { m_RoleInfo = value; }
        }

        /// <summary>
        /// Gets and sets the read write uri
        /// </summary>
        public string ReadWriteUri
        {
            get { return m_ReadWriteUri; }
            set { m_ReadWriteUri = value; }
        }

        /// <summary>
        /// Compares the keyword uri and the R/W uri
        /// </summary>
        private Boolean IsDifferentReadWriteUri()
        {
            String strKeywordUri = null;
            if (m_RoleInfo != null)
                strKeywordUri = m_RoleInfo.Uri;
            // An ordinal comparison, so case counts. When RoleInfo is null, a null URI compares
            // equal and gives false, while any non-null URI gives true.
            return string.CompareOrdinal(strKeywordUri, m_ReadWriteUri) != 0;
        }
        
    }
}
