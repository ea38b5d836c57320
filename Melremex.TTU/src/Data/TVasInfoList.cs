/*
 * Lists the VAS instances on a device with their names and whether each has members. It reads the
 * instance list, queues four URIs per instance, fetches them all in one batch read, then builds
 * one info object per instance. The TVasInfo2 variant is chosen only for UC800P devices.
 * Membership is checked across the VAV, AHU and vent member lists in that order, stopping at the
 * first non-empty one, and each result is appended to the inherited InfoList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TObjectModel;
using TObjectModel.TObjectMgr;
using Melremex.TTU.Data;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data
{
    class TVasInfoList : TSystemInfoList
    {
        private const string VAS_URI = "/evox/vas/vas/";
        private const string NAME = "name";
        private const string VAS_VAV_MEMBERLIST = "vasVavMemberList";
        private const string VAS_AHU_MEMBERLIST = "vasAhuMemberList";
        private const string VAS_VENT_MEMBERLIST = "vasVentMemberList";

        #region constructors
        internal TVasInfoList(ISCDevice a_SCDevice) : base(a_SCDevice) {}
        #endregion
        
        #region protected methods
        protected override void LoadInfoList()
        {
            // l_list keeps the trimmed instance names in read order; l_URIList holds the four
            // batch URIs queued for each of them.
            List<string> l_list = new List<string>();
            ArrayList l_URIList = new ArrayList();

            TSmartValue l_svInstances = m_SCDevice.ReadSingleURI(VAS_URI);
            if (TTUFrameworkUtility.IsValidSmartValue(l_svInstances))
            {
                TSmartValue l_svInstanceList = TTUFrameworkUtility.GetValidSmartValue(l_svInstances, "instances");
                if (l_svInstanceList == null)
                {
                    // A valid read with no instances entry ends loading with nothing added.
                    return;
                }

                foreach (object l_obj in l_svInstanceList.ConstituantSmartValues.Values)
                {
                    // Each instance is cast to TSmartString and its trailing slash is trimmed so
                    // the URIs below can add their own; for example, instance "2/" gives
                    // "/evox/vas/vas/2/name".
                    string l_vasInstance = ((TSmartString)l_obj).GetValue().ToString().TrimEnd(new char[] { '/' }); 
                    l_list.Add(l_vasInstance);

                    l_URIList.Add(String.Format("{0}{1}/{2}", VAS_URI, l_vasInstance, NAME));
                    l_URIList.Add(String.Format("{0}{1}/{2}", VAS_URI, l_vasInstance, VAS_VAV_MEMBERLIST));
                    l_URIList.Add(String.Format("{0}{1}/{2}", VAS_URI, l_vasInstance, VAS_AHU_MEMBERLIST));
                    l_URIList.Add(String.Format("{0}{1}/{2}", VAS_URI, l_vasInstance, VAS_VENT_MEMBERLIST));
                }
            }

            TSmartData l_sdgVasInfo = null;
            TStatus l_status = m_SCDevice.ReadUserConfiguredBatchURI(l_URIList, out l_sdgVasInfo);
            // The batch must return OK, be non-null and report no error; otherwise no info objects
            // are added.
            if (l_status == TStatus.OK && l_sdgVasInfo != null && l_sdgVasInfo.Error == null)
            {
                foreach (string l_instance in l_list)
                {
                    TVasInfo l_vasInfo;
                    if (!m_SCDevice.SCVersion.Equals(SCVersion.UC800P))
                    {
                        l_vasInfo = new TVasInfo1(m_SCDevice);
                    }
                    else
                    {
                        l_vasInfo = new TVasInfo2(m_SCDevice);
                    }

                    // Results are looked up in the batch data with the same key format used to
                    // queue the read.
                    string l_vasName = String.Format("{0}{1}/{2}", VAS_URI, l_instance, NAME);
                    TSmartValue l_sv = l_sdgVasInfo.GetSmartValue(l_vasName);
                    if (TTUFrameworkUtility.IsValidSmartValue(l_sv))
                    {
                        // Uri and Name are set only when the name came back valid; the info object
                        // is added either way.
                        l_vasInfo.Uri = String.Format("{0}{1}/", VAS_URI, l_instance);
                        l_vasInfo.Name = l_sv.GetValue().ToString();
                    }

                    // Records whether a non-empty member list has been found, so later lists are
                    // skipped. An empty or invalid list lets the next one be checked, and if all
                    // three are invalid, HasMembers is never assigned here.
                    bool l_hasMembers = false;

                    //get vas VAV members
                    string l_vavMemberList = String.Format("{0}{1}/{2}", VAS_URI, l_instance, VAS_VAV_MEMBERLIST);
                    TSmartValue l_sv_vavMembers = l_sdgVasInfo.GetSmartValue(l_vavMemberList);
                    if (TTUFrameworkUtility.IsValidSmartValue(l_sv_vavMembers))
                    {
                        l_hasMembers = l_vasInfo.HasMembers = (l_sv_vavMembers.Count > 0);
                    }

                    //if no VAV members, get vas AHU members
                    if (!l_hasMembers)
                    {
                        string l_ahuMemberList = String.Format("{0}{1}/{2}", VAS_URI, l_instance, VAS_AHU_MEMBERLIST);
                        TSmartValue l_sv_ahuMembers = l_sdgVasInfo.GetSmartValue(l_ahuMemberList);
                        if (TTUFrameworkUtility.IsValidSmartValue(l_sv_ahuMembers))
                        {
                            l_hasMembers = l_vasInfo.HasMembers = (l_sv_ahuMembers.Count > 0);
                        }
                    }

                    //if no VAV or AHU members, get vas VENT members
                    if (!l_hasMembers)
                    {
                        string l_ventMemberList = String.Format("{0}{1}/{2}", VAS_URI, l_instance, VAS_VENT_MEMBERLIST);
                        TSmartValue l_sv_ventMembers = l_sdgVasInfo.GetSmartValue(l_ventMemberList);
                        if (TTUFrameworkUtility.IsValidSmartValue(l_sv_ventMembers))
                        {
                            l_vasInfo.HasMembers = (l_sv_ventMembers.Count > 0);
                        }
                    }

                    InfoList.Add(l_vasInfo);
                }
            }
        }
        #endregion
    }
}
