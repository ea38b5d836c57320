/*
 * Builds a chiller member of a CPC from its member smart value. It derives the URI from the parent
 * URI and member index, then loads attributes under a fixed contract, skipping flowLostTimer and
 * nextSequenceNumber.
 */
using System;
using System.Collections.Generic;
using TMetadata;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    class TCPCMember : TSystemMember
    {
        private const string MEMBER_CONTRACT = "melremex:SC/cpc/cpcMember_v1";

        internal TCPCMember(string a_parentUri, string a_parentName, ISCDevice a_device, TSmartValue a_svMember) : base(a_device)
        {
            string l_memberIndex = a_svMember.ConstituantSmartValues["memberIndex"].GetValue().ToString();
            // The parent URI is used directly as a prefix, so it must end in a slash; for example,
            // parent "P/" with index 3 gives "P/3/".
            MemberUri = String.Format("{0}{1}/", a_parentUri, l_memberIndex);

            MemberName = a_svMember.ConstituantSmartValues["chillerName"].GetValue().ToString();
            MemberFullName = String.IsNullOrEmpty(a_parentName) ? MemberName : String.Format("{0}.{1}", a_parentName, MemberName);

            IList<string> l_skipNameList = new List<string>(new string[] { "flowLostTimer", "nextSequenceNumber" });
            LoadMemberAttributes(a_svMember, MEMBER_CONTRACT, l_skipNameList);
        }
    }
}
