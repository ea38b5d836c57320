/*
 * Describes a VAS system read from a device. An abstract base fixes the system type, base URI and
 * contract, and two version-specific subclasses choose which attribute keys to skip and which
 * member lists to read. Each subclass's LoadMembers builds list URIs from Uri, reads them from the
 * device and passes each result to the shared LoadMembers. That method resolves a URI and name for
 * every entry through TryParseMemberUriAndName, inventing an indexed URI where none is found, and
 * adds each result as a member. Version 1 reads one VAV list; version 2 reads AHU, VAV and vent
 * lists.
 */
using System;
using System.Collections.Generic;
using TObjectModel.TObjectMgr;
using Functions.Utilities;

namespace Melremex.TTU.Data
{
    internal abstract class TVasInfo : TSystemInfo
    {
        #region TSystemInfo

        public override SystemType Type
        {
            get
            {
                return SystemType.Vas;
            }
        }

        #endregion TSystemInfo

        #region Fields & Properties

        internal TVasVersion VasVersion { get; private set; }

        #endregion Fields & Properties

        protected TVasInfo(ISCDevice a_SCDevice, TVasVersion a_VasVersion)
            : base(a_SCDevice)
        {
            this.VasVersion = a_VasVersion;

            m_myBaseUri = "/evox/vas/vas/";
            // The contract comes from the version value each subclass passes in, so the two
            // subclasses get different contracts through the same constructor.
            m_myBaseContract = Utilities_Reflection.GeDefaultValue(this.VasVersion).ToString();
        }

        /// <summary>
        /// Follows the entry's memberRef, prefixed with "/evox", to read the full member record. A
        /// point gives its attributeReference as the URI and its key as the name. Any other record
        /// gives only its name, and the URI stays empty. A null read gives the name "------", also
        /// with an empty URI.
        /// </summary>
        protected void TryParseMemberUriAndName(ISCDevice a_device, TSmartValue a_svMember, out string a_memberUri, out string a_memberName)
        {
            a_memberUri = string.Empty;

            //Read the full member information.
            string l_memberURI = string.Concat("/evox", a_svMember.ConstituantSmartValues["memberRef"].GetValue());
            TSmartValue l_memberSV = a_device.ReadSingleURI(l_memberURI);

            if (l_memberSV != null)
            {
                // A missing isPoint field counts as not a point; when the field is present, its
                // value is cast directly to bool.
                if (l_memberSV.ConstituantSmartValues.Contains("isPoint") &&
                    (bool)l_memberSV.ConstituantSmartValues["isPoint"].GetValue())
                {
                    //Read the reference fields.
                    //if a point, the point's reference and key are needed.
                    a_memberUri = l_memberSV.ConstituantSmartValues["attributeReference"].GetValue().ToString();
                    a_memberName = l_memberSV.ConstituantSmartValues["key"].GetValue().ToString();
                    return;
                }

                a_memberName = l_memberSV.ConstituantSmartValues["name"].GetValue().ToString();
                return;
            }

            // The empty URI left here makes LoadMembers build an index-based URI for this entry.
            a_memberName = "------";
        }

        protected void LoadMembers(TSmartValue l_pointSV)
        {
            // An invalid point value adds no members.
            if (TTUFrameworkUtility.IsValidSmartValue(l_pointSV))
            {
                int l_memberIndex = 0;
                foreach (string l_memberKey in l_pointSV.ConstituantSmartValues.Keys)
                {
                    TSmartValue l_memberSV = l_pointSV.ConstituantSmartValues[l_memberKey];

                    string l_memberURI, l_memberName;
                    this.TryParseMemberUriAndName(m_scDevice, l_memberSV, out l_memberURI, out l_memberName);

                    // An empty URI means the member record was not a point or could not be read.
                    // The entry's own memberIndex is used when present; otherwise the previous
                    // index plus one is used. Example: for RelativeURI
                    // "/evox/vas/vas/vasVavMemberList/", two entries without memberIndex get
                    // ".../vasVavMemberList/1/" and ".../2/". After an entry with memberIndex 5,
                    // the next entry without one gets 6.
                    if (string.IsNullOrEmpty(l_memberURI))
                    {
                        TSmartValue l_memberIndexSV = TTUFrameworkUtility.GetValidSmartValue(l_memberSV, "memberIndex");
                        l_memberIndex = l_memberIndexSV != null ? (int)l_memberIndexSV.GetValue() : ++l_memberIndex;
                        // Every "/evox" occurrence is stripped, so the built URI has the same form
                        // as the attributeReference values returned for points.
                        l_memberURI = string.Format("{0}{1}/",
                                    l_pointSV.RelativeURI.Replace("/evox", string.Empty),
                                    l_memberIndex);
                    }

                    // The system's own Name is passed with every member.
                    AddMember(TVasMember.CreateVasMember(l_memberURI, l_memberName, Name, m_scDevice, l_memberSV));
                }
            }
        }
    }

    internal class TVasInfo1 : TVasInfo
    {
        // Constructors and destructors
        // ------------------------------------------------------------------

        public TVasInfo1(ISCDevice a_SCDevice)
            : base(a_SCDevice, TVasVersion.Version1_V2)
        {
            //  Success
        }

        protected override void LoadAttributes()
        {
            // Add key names that must not be added (key names on enumerated values must not be added)

            m_skipKeyNamesList = new List<string> {
				"spaceTempAverage",
	            "spaceTempMinimum",
	            "spaceTempMaximum",
	            "ventOptVavAirflowGross",
	            "diagnosticAlarmPresent",
	            "ductPressOptMaxPos",
            };

            base.LoadAttributes();
        }

        protected override void LoadMembers()
        {
            // Nothing is read from the device unless HasMembers is true. Version 1 has a single
            // VAV member list.
            if (HasMembers)
            {
                string l_pointURI = string.Format("{0}{1}", Uri, "vasVavMemberList/");

                TSmartValue l_pointSV = m_scDevice.ReadSingleURI(l_pointURI);
                LoadMembers(l_pointSV);
            }
        }
    }

    internal class TVasInfo2 : TVasInfo
    {
        private const string VAS_VAV_MEMBERLIST = "vasVavMemberList/";
        private const string VAS_AHU_MEMBERLIST = "vasAhuMemberList/";
        private const string VAS_VENT_MEMBERLIST = "vasVentMemberList/";

        // Constructors and destructors
        // ------------------------------------------------------------------

        public TVasInfo2(ISCDevice a_SCDevice)
            : base(a_SCDevice, TVasVersion.Version2_V1)
        {
            //  Success
        }

        protected override void LoadAttributes()
        {
            // Add key names that must not be added (key names on enumerated values must not be added)

            m_skipKeyNamesList = new List<string> {
				"spaceTempAverage",
	            "spaceTempMinimum",
	            "spaceTempMaximum",
	            "ventOptVavAirflowGross",
	            "diagnosticAlarmPresent",
	            "ductPressOptMaxPos",
                "vasAhuMemberListSerialNumber",
                "vasVavMemberListSerialNumber",
                "vasVentMemberListSerialNumber"
            };

            base.LoadAttributes();
        }

        protected override void LoadMembers()
        {
            if (HasMembers)
            {
                // The lists are read one after another, so members are added in the order AHU,
                // VAV, vent. A list whose read is not a valid value adds nothing, and the
                // remaining lists are still read.
                string[] l_memberLists = { VAS_AHU_MEMBERLIST, VAS_VAV_MEMBERLIST, VAS_VENT_MEMBERLIST };
                foreach (string l_memberList in l_memberLists)
                {
                    string l_pointURI = string.Format("{0}{1}", Uri, l_memberList);
                    // Each list is read separately, but the index fallback restarts at zero in
                    // each shared LoadMembers call.
                    TSmartValue l_pointSV = m_scDevice.ReadSingleURI(l_pointURI);

                    LoadMembers(l_pointSV);
                }
            }
        }
    }
}
