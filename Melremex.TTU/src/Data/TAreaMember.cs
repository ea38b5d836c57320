/*
 * Builds an area member from a member smart value by following its memberRef on the device to find
 * the real URI and display name. It then loads the member's attributes under the contract named
 * first in its instance metadata. The V1 and V2 subclasses differ only in which keys they skip
 * while loading.
 */
using System;
using System.Collections.Generic;
using TMetadata;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    abstract class TAreaMember : TSystemMember
    {
        protected TAreaMember(string a_memberUri, string a_ParentName, ISCDevice a_device, TSmartValue a_svMember, List<string> a_skipNameList) : base(a_device)
        {
            // The memberRef value is a path below /evox, so it is prefixed before the single-URI
            // read.
            string l_mrefUri = "/evox" + a_svMember.ConstituantSmartValues["memberRef"].GetValue();
            TSmartValue l_tempMemberRef = a_device.ReadSingleURI(l_mrefUri);
            if (l_tempMemberRef != null)
            {
                // A reference flagged as a point resolves to its attributeReference URI and key.
                // Otherwise the caller's URI is kept with the referenced name, and a failed read
                // leaves the name as "------".
                if (l_tempMemberRef.ConstituantSmartValues.Contains("isPoint") && (bool)l_tempMemberRef.ConstituantSmartValues["isPoint"].GetValue())
                {
                    MemberUri = l_tempMemberRef.ConstituantSmartValues["attributeReference"].GetValue().ToString();
                    MemberName = l_tempMemberRef.ConstituantSmartValues["key"].GetValue().ToString();
                }
                else
                {
                    MemberUri = a_memberUri;
                    MemberName = l_tempMemberRef.ConstituantSmartValues["name"].GetValue().ToString();
                }
            }
            else
            {
                MemberUri = a_memberUri;
                MemberName = "------";
            }

            // For example, parent "Floor1" and member "ZoneA" give "Floor1.ZoneA"; an empty or
            // null parent gives just "ZoneA".
            MemberFullName = String.IsNullOrEmpty(a_ParentName) ? MemberName : String.Format("{0}.{1}", a_ParentName, MemberName);

            string[] l_types = a_svMember.InstanceMetadata.Is.Split(new char[] { ' ' });
            string l_memberContract = (l_types.Length > 0) ? l_types[0] : "melremex:SC/area/areaMember_v1";

            LoadMemberAttributes(a_svMember, l_memberContract, a_skipNameList);
        }
    }

    class TAreaMemberV1 : TAreaMember
    {
        internal TAreaMemberV1(string a_memberUri, string a_ParentName, ISCDevice a_device, TSmartValue a_svMember)
            : base(a_memberUri, a_ParentName, a_device, a_svMember, new List<string>(new string[] { "memberIndex", "memberType" })) {}
    }

    class TAreaMemberV2 : TAreaMember
    {
        internal TAreaMemberV2(string a_memberUri, string a_ParentName, ISCDevice a_device, TSmartValue a_svMember)
            : base(a_memberUri, a_ParentName, a_device, a_svMember, new List<string>()) { }
    }
}
