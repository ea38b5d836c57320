using TObjectModel.TObjectMgr;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// One keyword of a role: its URI on the controller, a constant or override type when the role
    /// gives one, and the value last read or to be written.
    /// </summary>
    public class RoleInfo
    {
        public RoleInfo(string a_strKeyword)
        {
            Keyword = a_strKeyword;
        }

        public RoleInfo(RoleInfo a_rhs)
        {
            Keyword = a_rhs.Keyword;
            Uri = a_rhs.Uri;
            Constant = a_rhs.Constant;
            OverrideType = a_rhs.OverrideType;
            SmartValue = (a_rhs.SmartValue != null) ? a_rhs.SmartValue.DeepCopy() : null;
        }

        public string Keyword { get; set; }
        public string Uri { get; set; }
        public string Constant { get; set; }
        public string OverrideType { get; set; }
        public TSmartValue SmartValue { get; set; }

        /// <summary>
        /// Two role infos are equal when keyword, URI and constant match.
        /// </summary>
        public static bool AreEqual(RoleInfo a_lhs, RoleInfo a_rhs)
        {
            if (a_lhs == null || a_rhs == null)
            {
                return a_lhs == a_rhs;
            }
            return a_lhs.Keyword == a_rhs.Keyword && a_lhs.Uri == a_rhs.Uri && a_lhs.Constant == a_rhs.Constant;
        }
    }
}
