using System;
using System.IO;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Finds the role and keyword files of an equipment type in the Roles folder of the program:
    /// "AHU/VAV" with kind "PointsRole" is Roles/AHU_VAV_PointsRole.xml. A file that is not there
    /// gives null.
    /// </summary>
    public class RoleHelper
    {
        private static RoleHelper m_UniqueInstance;

        public static RoleHelper UniqueInstance()
        {
            if (m_UniqueInstance == null)
            {
                m_UniqueInstance = new RoleHelper();
            }
            return m_UniqueInstance;
        }

        /// <summary>
        /// The Roles folder, ending with a separator.
        /// </summary>
        public static string GetRoleDirectoryPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Roles") + Path.DirectorySeparatorChar;
        }

        public string GetKeyInfoPath(string a_strEquipment, string a_strKind = "KeywordInfo")
        {
            return GetPath(a_strEquipment, a_strKind);
        }

        public string GetPointRolePath(string a_strEquipment)
        {
            return GetPath(a_strEquipment, "PointsRole");
        }

        public string GetReportRolePath(string a_strEquipment, string a_strRoleType)
        {
            return GetPath(a_strEquipment, a_strRoleType + "_ReportRole");
        }

        public string GetScreenRolePath(string a_strEquipment, string a_strRoleType)
        {
            return GetPath(a_strEquipment, a_strRoleType + "_ScreenRole");
        }

        private static string GetPath(string a_strEquipment, string a_strKind)
        {
            string path = GetRoleDirectoryPath() + (a_strEquipment ?? string.Empty).Replace('/', '_') + "_" + a_strKind + ".xml";
            return File.Exists(path) ? path : null;
        }
    }
}
