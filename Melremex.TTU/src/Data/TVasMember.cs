/*
 * Creates VAS members by matching the first type in the smart value's metadata against the
 * comma-separated type list that the reflection helper returns for each VasMemberType value. The
 * constructor records URI, name and type and builds the dotted full name. It then loads attributes
 * with that first metadata type as the contract, skipping includeInAutoComm.
 */
using System;
using System.Collections.Generic;
using Melremex.TTU.Data;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    class TVasMember : TSystemMember
    {
        public virtual VasMemberType MemberType { get; private set; }

        internal TVasMember(string a_memberUri, string a_memberName, string a_ParentName, ISCDevice a_device,
                            VasMemberType a_vasMemberType, TSmartValue a_svMember) : base(a_device)
        {
            MemberUri = a_memberUri;
            MemberName = a_memberName;
            MemberType = a_vasMemberType;
            MemberFullName = String.IsNullOrEmpty(a_ParentName) ? MemberName : String.Format("{0}.{1}", a_ParentName, MemberName);
            
            string[] l_types = a_svMember.InstanceMetadata.Is.Split(new char[] {' '});
            List<string> l_skipNameList = new List<string>(new string[] { "includeInAutoComm" });
            // The contract keeps any trailing slash, unlike the trimmed type used for matching in
            // CreateVasMember.
            LoadMemberAttributes(a_svMember, l_types[0], l_skipNameList);
        }

        /// <summary>
        /// Returns null when the smart value is invalid or no enum value lists its type. Enum
        /// values are tried in declaration order, and the first exact, case-sensitive match wins.
        /// </summary>
        internal static ISystemMember CreateVasMember(string a_memberUri, string a_memberName, string a_parentName,
                                                      ISCDevice a_Device, TSmartValue a_memberSV)
        {
            ISystemMember l_vasMember = null;

            //determine member type
            if (TTUFrameworkUtility.IsValidSmartValue(a_memberSV))
            {
                //get member type
                string l_memberType = a_memberSV.InstanceMetadata.Is.Split(new char[] { ' ' })[0];
                l_memberType = l_memberType.TrimEnd(new char[] { '/' });

                //compare with the types listed in each member type's default value
                foreach (VasMemberType l_vasMemberType in Enum.GetValues(typeof(VasMemberType)))
                {
                    object l_xmlInfo = Functions.Utilities.Utilities_Reflection.GeDefaultValue(l_vasMemberType);
                    if (l_xmlInfo != null)
                    {
                        bool l_found = false;
                        // Each candidate is trimmed, so a list written as "a, b" still matches
                        // "b".
                        foreach (string l_mType in l_xmlInfo.ToString().Split(new char[] { ',' }))
                        {
                            if (l_memberType.Equals(l_mType.Trim()))
                            {
                                l_vasMember = new TVasMember(a_memberUri, a_memberName, a_parentName, a_Device, l_vasMemberType, a_memberSV);
                                l_found = true;
                                break;
                            }
                        }

                        // Ends the outer loop once a member is built, so a type listed under two
                        // enum values gets only the first.
                        if (l_found)
                            break;
                    }
                }
            }
            return l_vasMember;
        }
    }
}
