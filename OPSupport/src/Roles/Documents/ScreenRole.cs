using System;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Screen role: groups of keywords for one equipment type and screen type.
    /// </summary>
    public class ScreenRole : GroupDocument
    {
        private string m_screenRoleType;

        /// <summary>
        /// Gets the type of the role.
        /// </summary>
        public string RoleType
        {
            get { return m_screenRoleType; }
        }

        public ScreenRole(string a_strEquipmentType, string a_screenRoleType)
            : base(a_strEquipmentType)
        {
            m_screenRoleType = a_screenRoleType;
        }

        public ScreenRole(ScreenRole a_srcDoc) : base(a_srcDoc)
        {
            m_screenRoleType = a_srcDoc.m_screenRoleType;
        }
    }
}
