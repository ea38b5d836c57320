using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using TObjectModel;
using TObjectModel.TObjectMgr;
using System.Security.Cryptography;
using System.Collections;
using System.Text;
using TOPBase;
using OPSupport.App;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using TMetadata;

namespace OPSupport.Roles.Documents
{
    public class BaseDocument : AppBase, IRole, IRolePersistence
    {
        #region Private Members

        protected const string OVERRIDE_COMMAND_URI_FRAGMENT = "/command";
	    protected const string VALUE_URI_FRAGMENT = "/value";
	    protected const string RELINQUISH_DEFAULT_URI_FRAGMENT = "/relinquishDefault";

        protected string m_EquipmentType;
        private IRole m_refEquipmentRole;
        private Dictionary<string, List<RoleInfo>> m_RoleItems = new Dictionary<string, List<RoleInfo>>();
        private static Dictionary<string, RoleInfo> m_CustomKeys;

        private TSmartValue m_lastOverrideResult;

        private List<string> m_MergedRoleFileNames = new List<string>();
        private string m_roleFileName;

        private const string WIRELESS_URI = "/evox/config/bacnet_wireless/networks/1/enableSensor";

        #endregion

        #region Constructors

        public BaseDocument(string a_Equipment)
        {
            m_EquipmentType = a_Equipment;
        }

        public BaseDocument(BaseDocument a_srcDoc)
        {
            if (a_srcDoc == null)
            {
                throw new ArgumentNullException("a_srcDoc");
            }

            if (!String.IsNullOrEmpty(a_srcDoc.ServerAddress))
            {
                ServerAddress = a_srcDoc.ServerAddress;
            }
            CommunicationLink = a_srcDoc.CommunicationLink;
            _DeviceType = a_srcDoc._DeviceType;
            m_EquipmentType = a_srcDoc.m_EquipmentType;
            m_refEquipmentRole = a_srcDoc.m_refEquipmentRole;

            if (a_srcDoc.m_RoleItems.Count > 0)
            {
                foreach (List<RoleInfo> lstRoleItems in a_srcDoc.m_RoleItems.Values)
                {
                    foreach (RoleInfo roleInfo in lstRoleItems)
                    {
                        // The copy keeps every RoleInfo of a keyword, in the source's order.
                        if (!m_RoleItems.ContainsKey(roleInfo.Keyword))
                        {
                            m_RoleItems.Add(roleInfo.Keyword, new List<RoleInfo>());
                        }

                        m_RoleItems[roleInfo.Keyword].Add(new RoleInfo(roleInfo));
                    }
                }
            }

            RoleFileName = a_srcDoc.RoleFileName;
            foreach (string fln in a_srcDoc.MergedRoleFiles)
            {
                if (!m_MergedRoleFileNames.Contains(fln))
                {
                    m_MergedRoleFileNames.Add(fln);
                }
            }
        }

        #endregion

        #region IRole Implementation

        #region Public Members

        /// <summary>
        /// This is static and shared by every document. The getter creates the dictionary on first
        /// use, and assigning null makes the next get create a new empty one.
        /// </summary>
        public static Dictionary<string, RoleInfo> CustomKeys
        {
            get
            {
                if (m_CustomKeys == null)
                {
                    m_CustomKeys = new Dictionary<string, RoleInfo>();
                }
                return m_CustomKeys;
            }

            set { m_CustomKeys = value; }
        }

        /// <summary>
        /// EquipmentType property
        /// </summary>        
        public string EquipmentType
        {
            get
            {
                return m_EquipmentType;
            }
        }

        public string UnitType
        {
            get
            {
                string strUnitType = string.Empty;
                if (!string.IsNullOrEmpty(m_EquipmentType))
                {
                    // The unit type is the part before the first "/", so "AHU/VAV" gives "AHU". A
                    // leading "/" or no slash returns the whole string.
                    int unitTypeEndIndex = m_EquipmentType.IndexOf("/", StringComparison.Ordinal);
                    if (unitTypeEndIndex > 0)
                    {
                        strUnitType = m_EquipmentType.Substring(0, unitTypeEndIndex);
                    }
                    else
                    {
                        strUnitType = m_EquipmentType;
                    }
                }
                return strUnitType;
            }
        }

        /// <summary>
        /// AllRoleKeys property
        /// </summary>
        public List<string> AllRoleKeys
        {
            get
            {
                List<string> lstKeywords = new List<string>();
                lstKeywords.AddRange(m_RoleItems.Keys);
                return lstKeywords;
            }
        }

        public List<string> ValidRoleKeys
        {
            get
            {
                List<string> lstKeywords = new List<string>();
                foreach (List<RoleInfo> lstRoleInfo in m_RoleItems.Values)
                {
                    foreach (RoleInfo roleInfo in lstRoleInfo)
                    {
                        // Keywords with several entries are listed once for each entry that has a
                        // URI, so duplicates can appear.
                        if (!String.IsNullOrEmpty(roleInfo.Uri))
                        {
                            lstKeywords.Add(roleInfo.Keyword);
                        }
                    }
                }

                return lstKeywords;
            }
        }

        public virtual IRole ReferenceEquipmentRole
        {
            get
            {
                return m_refEquipmentRole;
            }
            set
            {
                if (value != null)
                {
                    // Null assignments are ignored silently, so once a reference role is set it
                    // cannot be cleared through this setter.
                    if (!(value is EquipmentRole))
                    {
                        throw new ArgumentException("Only Equipment role can be set as reference Equipment role");
                    }
                    m_refEquipmentRole = value;
                }
            }
        }

        /// <summary>
        /// ClearRoleDocument method
        /// </summary>
        public virtual void ClearRoleDocument()
        {
            m_RoleItems.Clear();
        }

        /// <summary>
        /// AddRole method - add sourcekeyword
        /// </summary>
        /// <param name="a_strKey"></param>
        public virtual bool AddRole(string a_strKey)
        {
            bool bAdded = false;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (!m_RoleItems.ContainsKey(a_strKey))
                {
                    m_RoleItems.Add(a_strKey, new List<RoleInfo>());
                    m_RoleItems[a_strKey].Add(new RoleInfo(a_strKey));

                    bAdded = true;
                }
            }
            return bAdded;
        }

        public bool AddRole(RoleInfo a_RoleItem)
        {
            bool bAdded = false;
            if (a_RoleItem != null && !String.IsNullOrEmpty(a_RoleItem.Keyword))
            {
                if (!HasRoleKey(a_RoleItem.Keyword))
                {
                    m_RoleItems.Add(a_RoleItem.Keyword, new List<RoleInfo>());
                    m_RoleItems[a_RoleItem.Keyword].Add(a_RoleItem);
                    bAdded = true;
                }
                // Role items with the same keyword are collected under that keyword.
                else
                {
                    // Repeated keywords add to the existing list rather than replacing it, so the
                    // list at index 0 keeps its first entry.
                    m_RoleItems[a_RoleItem.Keyword].Add(a_RoleItem);
                    bAdded = true;
                }

            }
            return bAdded;
        }

        /// <summary>
        /// RemoveSourceKeyword method - remove sourcekeyword
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public virtual bool RemoveRole(string a_strKey)
        {
            bool bRemoved = false;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    // This returns true for any non-empty key, even one that was not present.
                    m_RoleItems.Remove(a_strKey);
                }
                bRemoved = true;
            }
            return bRemoved;
        }

        public bool SetConstantValue(string a_strKey, string a_strConstantValue)
        {
            bool bSet = false;

            if (!String.IsNullOrEmpty(a_strKey) && !String.IsNullOrEmpty(a_strConstantValue))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    m_RoleItems[a_strKey][0].Constant = a_strConstantValue;
                    bSet = true;
                }
            }
            return bSet;
        }

        public bool SetConstantValue(string a_strKey, string a_strConstantValue, string a_property)
        {
            bool bSet = false;

            if (!String.IsNullOrEmpty(a_strKey) && !String.IsNullOrEmpty(a_strConstantValue))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // Matching entries have a URI containing the first entry's URI followed by
                        // the property, as in GetConstantValue. bSet is true only if an entry matched.
                        if (role.Uri != null && role.Uri.Contains(GetUri(a_strKey) + a_property))
                        {
                            role.Constant = a_strConstantValue;
                            bSet = true;
                        }
                    }
                }
            }
            return bSet;
        }

        public bool SetOverrideType(string a_strKey, string a_strOverrideType)
        {
            bool bSet = false;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    m_RoleItems[a_strKey][0].OverrideType = a_strOverrideType;
                    bSet = true;
                }
            }
            return bSet;
        }

        public bool SetOverrideType(string a_strKey, string a_strOverrideType, string a_property)
        {
            bool bSet = false;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // As in the constant setter, the result is true only if the property
                        // matched.
                        if (role.Uri != null && role.Uri.Contains(GetUri(a_strKey) + a_property))
                        {
                            role.OverrideType = a_strOverrideType;
                            bSet = true;
                        }
                    }
                }
            }
            return bSet;
        }

        /// <summary>
        /// GetOverrideType method - get override type for the specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public string GetOverrideType(string a_strKey)
        {
            string strOverride = null;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    strOverride = m_RoleItems[a_strKey][0].OverrideType;
                }
            }
            return strOverride;
        }

        public string GetOverrideType(string a_strKey, string a_property)
        {
            string strOverride = null;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        if (role.Uri.Contains(GetUri(a_strKey) + a_property))
                        {
                            strOverride = role.OverrideType;
                        }

                    }
                }
            }
            return strOverride;
        }


        /// <summary>
        /// SetUri method - sets uri for the specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <param name="a_strUri"></param>
        public virtual bool SetUri(string a_strKey, string a_strUri)
        {
            bool bSet = false;

            if (HasRoleKey(a_strKey) && m_RoleItems[a_strKey].Count > 0)
            {
                foreach (RoleInfo role in m_RoleItems[a_strKey])
                {
                    {
                        // Every pass of the loop writes index 0, so only the first entry of the
                        // keyword receives the URI, however many entries the list holds.
                        m_RoleItems[a_strKey][0].Uri = a_strUri;
                        bSet = true;
                    }

                }
            }

            return bSet;
        }

        /// <summary>
        /// SetSmartValue method -- sets smart value for specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <param name="a_value"></param>
        public virtual bool SetSmartValue(string a_strKey, TSmartValue a_value)
        {
            bool bSet = false;

            // The keyword must hold exactly one entry. Keywords with several entries are set only
            // through the overload that takes a property.
            if (HasRoleKey(a_strKey) && m_RoleItems[a_strKey].Count == 1)
            {
                m_RoleItems[a_strKey][0].SmartValue = a_value;
                bSet = true;
            }
            return bSet;
        }

        public virtual bool SetSmartValue(string a_strKey, TSmartValue a_value, string a_property)
        {
            bool bSet = false;

            if (HasRoleKey(a_strKey))
            {
                // A custom key is written into the shared static CustomKeys entry, and this path
                // returns false even though the value was stored.
                if(CustomKeys.ContainsKey(a_strKey))
                {
                    CustomKeys[a_strKey].SmartValue = a_value;
                    return bSet; 
                }
                else if (m_RoleItems[a_strKey].Count > 0)
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // The property is matched as a substring of the URI, and the first entry
                        // that contains it wins. For example, the property "value" would also
                        // match a URI containing "presentValue".
                        if (role.Uri != null && role.Uri.Contains(a_property))
                        {
                            role.SmartValue = a_value;
                            bSet = true;

                            return bSet;
                        }
                    }
                   
                }  
                
            }
            return bSet;
        }
        /// <summary>
        /// DeepCopy method - creates a deep copy of the role document and returns  
        /// an copy IRole instance
        /// </summary>        
        /// <returns></returns>
        public virtual IRole DeepCopy()
        {
            IRole refEquipRole = new BaseDocument(this);
            return refEquipRole;
        }

        /// <summary>
        /// Merge method - merges the specified role document to this role document. 
        /// </summary>
        /// <param name="a_srcRole"></param>
        /// <returns></returns>
        /// <returns></returns>
        public virtual TStatus Merge(IRole a_srcRole, ref List<string> a_lstConflictKeywords)
        {
            TStatus lStatus = TStatus.OK;

            //if self merging then return without doing anything
            if (ReferenceEquals(this, a_srcRole))
            {
                return TStatus.OK;
            }

            //First check for conflicts
            //Conflicts: 
            // case: Uri's are the same and overeides are different. one of the overrides is null
            //       source keyword is same and constant are different and one of them is null
            //       uri is different for the same key word and constant is different and one of them is null

            //get all the keywords that are common between the two role docs to check for confilicts
            foreach (string strKeyword in a_srcRole.AllRoleKeys)
            {
                // Only the first entry of each keyword is compared. Extra entries under the same
                // keyword take no part in conflict detection.
                if (HasRoleKey(strKeyword))
                {
                    RoleInfo roleInfoLHS = GetRole(strKeyword);
                    RoleInfo roleInfoRHS = a_srcRole.GetRole(strKeyword);

                    if (CheckForRoleInfoConflict(roleInfoLHS, roleInfoRHS))
                    {
                        a_lstConflictKeywords.Add(strKeyword);
                    }
                } //if (HasRoleKey(strKeyword))
            }//foreach (string strKeyword in a_srcRole.AllRoleKeys)

            //stop merging to see if we have any conflict. If we founf conflict then we return with the list of conflicted keywords
            if (a_lstConflictKeywords.Count > 0)
            {
                // -1 is the generic failure status used throughout this class. The caller reads
                // the conflicting keywords from the list it passed in, which this method appends
                // to but never clears.
                lStatus = TStatus.Error;
                return lStatus;
            }

            //now merge - assuming no conflicts
            foreach (string strKeyword in a_srcRole.AllRoleKeys)
            {
                // In the merge pass, new keywords take a copy of the source's first entry only.
                // Existing keywords can gain only an override type, never a URI or constant.
                if (!HasRoleKey(strKeyword))
                {
                    RoleInfo lRoleInfo = a_srcRole.GetRole(strKeyword);
                    if (lRoleInfo != null)
                    {
                        RoleInfo lNewRoleInfo = new RoleInfo(lRoleInfo); //this creates a deep copy.
                        AddRole(lNewRoleInfo);
                    }

                }//if (!HasRoleKey(strKeyword))
                else
                {
                    RoleInfo roleInfoLHS = GetRole(strKeyword);
                    RoleInfo roleInfoRHS = a_srcRole.GetRole(strKeyword);

                    //if the override type are different then take the non null override. there wont be two non-null overrides because that would cause a conflict.
                    if (String.CompareOrdinal(roleInfoLHS.OverrideType, roleInfoRHS.OverrideType) != 0 &&
                        !String.IsNullOrEmpty(roleInfoRHS.OverrideType) && String.IsNullOrEmpty(roleInfoLHS.OverrideType))
                    {
                        roleInfoLHS.OverrideType = roleInfoRHS.OverrideType;
                    }
                   
                } //else  (HasRoleKey(strKeyword)) 
            }//foreach (string strKeyword in a_srcRole.AllRoleKeys)

            foreach (string fln in a_srcRole.MergedRoleFiles)
            {
                if (!m_MergedRoleFileNames.Contains(fln))
                {
                    m_MergedRoleFileNames.Add(fln);
                }
            }

            // An empty type counts as missing here, while the conflict-resolving merge checks only
            // for null.
            if (String.IsNullOrEmpty(EquipmentType) && !String.IsNullOrEmpty(a_srcRole.EquipmentType))
            {
                m_EquipmentType = a_srcRole.EquipmentType;
            }

            return lStatus;
        }

        public virtual TStatus MergeWithConflictResolution(IRole a_srcRole, ref List<string> a_lstConflictedKeywordsMerged, ref List<string> a_lstKeywordsAdded)
        {
            TStatus lStatus = TStatus.OK;

            //if self merging then return without doing anything
            if (ReferenceEquals(this, a_srcRole))
            {
                return TStatus.OK;
            }

            //First check for conflicts
            //Conflicts: 
            // case: Uri's are the same and overeides are different. one of the overrides is null
            //       source keyword is same and constant are different and one of them is null
            //       uri is different for the same key word and constant is different and one of them is null

            //get all the keywords that are common between the two role docs to check for confilicts
            foreach (string strKeyword in a_srcRole.AllRoleKeys)
            {
                // Unlike Merge, this method never refuses: a conflicting keyword is recorded and
                // then resolved in place by MergeConflicts.
                if (!HasRoleKey(strKeyword))
                {
                    RoleInfo lRoleInfo = a_srcRole.GetRole(strKeyword);
                    if (lRoleInfo != null)
                    {
                        RoleInfo lNewRoleInfo = new RoleInfo(lRoleInfo); //this creates a deep copy.
                        AddRole(lNewRoleInfo);
                        a_lstKeywordsAdded.Add(strKeyword);
                    }
                }
                else //if (!HasRoleKey(strKeyword))
                {
                    RoleInfo roleInfoLHS = GetRole(strKeyword);
                    RoleInfo roleInfoRHS = a_srcRole.GetRole(strKeyword);

                    if (CheckForRoleInfoConflict(roleInfoLHS, roleInfoRHS))
                    {
                        a_lstConflictedKeywordsMerged.Add(strKeyword);
                    }

                    MergeConflicts(roleInfoLHS, roleInfoRHS);

                } //else  (HasRoleKey(strKeyword)) 
            }//foreach (string strKeyword in a_srcRole.AllRoleKeys)


            foreach (string fln in a_srcRole.MergedRoleFiles)
            {
                if (!m_MergedRoleFileNames.Contains(fln))
                {
                    m_MergedRoleFileNames.Add(fln);
                }
            }

            // Only null is replaced here, so an empty equipment type is kept, unlike Merge.
            if (EquipmentType == null && a_srcRole.EquipmentType != null)
            {
                m_EquipmentType = a_srcRole.EquipmentType;
            }

            return lStatus;
        } //MergeWithConflictResolution(IRole a_srcRole)

        /// <summary>
        /// CreateEditableCopy method
        /// </summary>
        /// <returns></returns>
        public virtual IRole CreateEditableCopy()
        {
            IRole refRoleCopy = DeepCopy();
            foreach (string strKeyword in refRoleCopy.ValidRoleKeys)
            {
                if (refRoleCopy.HasOverride(strKeyword))
                {
                    string strUri = refRoleCopy.GetPointUri(strKeyword);
                    if (!String.IsNullOrEmpty(strUri))
                    {
                        // Trailing slashes are removed before the fragment is added, and a single
                        // one is put back, so "pt/1//" becomes "pt/1/relinquishDefault/". After
                        // this the key's URI points to the relinquish default rather than to the
                        // point.
                        strUri = strUri.TrimEnd('/');
                        string strReleaseDefaultUri = strUri + RELINQUISH_DEFAULT_URI_FRAGMENT;
                        if (!strReleaseDefaultUri.EndsWith("/", StringComparison.Ordinal))
                        {
                            strReleaseDefaultUri = strReleaseDefaultUri + "/";
                        }
                        refRoleCopy.SetUri(strKeyword, strReleaseDefaultUri);
                    }
                }
            }
            return refRoleCopy;
        }

        public virtual bool SetRoleAttributes(int a_CabinetStyle, string a_BuildID)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// CheckForRoleInfoConflict method - checks the role info for incompatibilities. returns true when conflicts are found
        /// </summary>
        /// <param name="a_lhsRoleInfo"></param>
        /// <param name="a_rhsRoleInfo"></param>
        /// <returns></returns>
        private bool CheckForRoleInfoConflict(RoleInfo a_lhsRoleInfo, RoleInfo a_rhsRoleInfo)
        {
            bool bConflict = true;
            


            // Equal role infos never conflict. If the keyword, URI or constant differ, the result
            // stays true and it is a conflict.
            if (RoleInfo.AreEqual(a_lhsRoleInfo, a_rhsRoleInfo))
            {
                bConflict = false;
                return bConflict;
            }//if (RoleInfo.AreEqual(roleInfoLHS, roleInfoRHS))

            if (String.CompareOrdinal(a_lhsRoleInfo.Keyword, a_rhsRoleInfo.Keyword) == 0 && 
                String.CompareOrdinal(a_lhsRoleInfo.Uri, a_rhsRoleInfo.Uri) == 0 &&
                String.CompareOrdinal(a_lhsRoleInfo.Constant, a_rhsRoleInfo.Constant) == 0)
            {
                bConflict = false;

                if (String.CompareOrdinal(a_lhsRoleInfo.OverrideType, a_rhsRoleInfo.OverrideType) != 0)
                {
                    bConflict = true;
                    //If same uri. same keyword and same constant then singular conflict is when the override is null in one and not null in another
                    //and null could either be the uri's are different. whether the SmartValues are same has nothing to do with the conflict
                    
                    // Singular conflict
                    if (String.IsNullOrEmpty(a_lhsRoleInfo.OverrideType) || String.IsNullOrEmpty(a_rhsRoleInfo.OverrideType))
                    {
                        // Will quitely take the non-null one
                        bConflict = false;
                    }
                }
            }//if (String.CompareOrdinal(roleInfoLHS.Keyword,roleInfoRHS.Keyword) == 0 && String.CompareOrdinal(roleInfoLHS.PointUri,roleInfoRHS.PointUri) == 0)
            return bConflict;
        }//bool CheckForRoleInfoConflict(RoleInfo roleInfoLHS, RoleInfo roleInfoRHS)

        private void MergeConflicts(RoleInfo a_lhs, RoleInfo a_rhs)
        {
            // If ToFromReference reference expected Uri is different and Constants are different
            // Apply a Merge rule where Uri wins out.
            if (String.CompareOrdinal(a_lhs.Uri, a_rhs.Uri) != 0 || String.CompareOrdinal(a_lhs.Constant, a_rhs.Constant) != 0)
            {
                // The left side keeps its own URI, or else its own constant. The right side's URI
                // or constant is never copied in; the rule only makes sure the left side does not
                // hold both.
                if (!String.IsNullOrEmpty(a_lhs.Uri))
                    a_lhs.Constant = null;
                else if (!String.IsNullOrEmpty(a_lhs.Constant))
                    a_lhs.Uri = null;
            }


            // If keyword expects an NonNull OverrideType and the Override Types are different and one of them is NULL
            // Select the type which is not NULL
            if (String.CompareOrdinal(a_lhs.OverrideType, a_rhs.OverrideType) != 0 && String.IsNullOrEmpty(a_lhs.OverrideType) && 
                !String.IsNullOrEmpty(a_rhs.OverrideType) && !String.IsNullOrEmpty(a_lhs.Uri))       
            {
                a_lhs.OverrideType = a_rhs.OverrideType;
            }
        }
        #endregion

        #region Keyword Query Methods

        /// <summary>
        ///     Get the key value for the specified uri.
        ///     That is, performs a reverse lookup of the key to uri map.
        /// </summary>
        /// <param name="a_strUri">uri</param>
        /// <returns>Key associated with the uri</returns>
        public string GetKeyForUri(string a_strUri)
        {
            string strKey = null;
            if (!String.IsNullOrEmpty(a_strUri))
            {
                foreach (List<RoleInfo> lstRoleInfo in m_RoleItems.Values)
                {
                    foreach (RoleInfo roleInfo in lstRoleInfo)
                    {
                        // The break leaves only the inner list. A later keyword with the same URI
                        // replaces the result, so the last match found in enumeration order is
                        // returned.
                        if (String.CompareOrdinal(roleInfo.Uri, a_strUri) == 0)
                        {
                            strKey = roleInfo.Keyword;
                            break;
                        }
                    }
                }
            }
            return strKey;
        }

        /// <summary>
        /// GetUri method - get the Uri for the specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public string GetUri(string a_strKey)
        {
            string strUri = null;
            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    strUri = m_RoleItems[a_strKey][0].Uri;
                }
            }
            return strUri;
        }

        public string GetUri(string a_strKey, string a_property)
        {
            string strUri = null;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // With several matches, the last one wins here, while SetSmartValue and
                        // GetSmartValue take the first.
                        if (role.Uri != null && role.Uri.Contains(a_property))
                        {
                            strUri = role.Uri;
                        }
                    }
                }
            }
            return strUri;
        }

        /// <summary>
        /// GetRoleInfo method - get RoleInfo for the specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public RoleInfo GetRole(string a_strKey)
        {
            RoleInfo lRoleInfo = null;
            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    lRoleInfo = m_RoleItems[a_strKey][0];
                }
            }
            return lRoleInfo;
        }

        public RoleInfo GetRole(string a_strKey, string a_property)
        {
            RoleInfo roleInfo = null;
            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // Entries with a null URI throw here. The same applies to the property
                        // overloads of HasConstantValue, HasOverride, GetOverrideType and
                        // GetConstantValue.
                        if (role.Uri.Contains(a_property))
                        {
                            roleInfo = role;
                        }
                    }
                }
            }
            return roleInfo;
        }

        /// <summary>
        /// HasKey method - checks existence of key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public bool HasRoleKey(string a_strKey)
        {
            bool bHasKey = false;
            
            
            if (!String.IsNullOrEmpty(a_strKey))
            {
                bHasKey = m_RoleItems.ContainsKey(a_strKey);
            }
            return bHasKey;
        }

        /// <summary>
        /// HasPointForKey method - checks whether there is a valid point for
        /// the specified key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public bool HasUriForKey(string a_strKey)
        {
            bool bHasUriForKey = false;
            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    if (!String.IsNullOrEmpty(m_RoleItems[a_strKey][0].Uri))
                    {
                        bHasUriForKey = true;
                    }
                }
            }
            return bHasUriForKey;
        }

        /// <summary>
        /// HasConstantValue method - checks for constant value for key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public bool HasConstantValue(string a_strKey)
        {
            bool bHasConstant = false;

            if (HasRoleKey(a_strKey))
            {
                if (!String.IsNullOrEmpty(m_RoleItems[a_strKey][0].Constant))
                {
                    bHasConstant = true;
                }
            }
            return bHasConstant;
        }


        public bool HasConstantValue(string a_strKey, string a_property)
        {
            bool bHasConstant = false;

            if (HasRoleKey(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        if (role.Uri.Contains(a_property) && role.Constant != null)
                        {
                            bHasConstant = true;
                        }
                    }
                }
            }
            return bHasConstant;
        }


        /// <summary>
        /// HasOverrideForKey method - checks for override for key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public bool HasOverride(string a_strKey)
        {
            bool bHasOverrideKey = false;

            if (HasRoleKey(a_strKey))
            {
                if (!String.IsNullOrEmpty(m_RoleItems[a_strKey][0].OverrideType))
                {
                    bHasOverrideKey = true;
                }
            }
            return bHasOverrideKey;
        }

        public bool HasOverride(string a_strKey, string a_property)
        {
            bool bHasOverrideKey = false;

            if (HasRoleKey(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        if (role.Uri.Contains(a_property) && role.OverrideType != null)
                        {
                            bHasOverrideKey = true;
                        }
                    }
                }
            }
            return bHasOverrideKey;
        }


        /// <summary>
        /// GetPointType method - gets point type for the key
        /// </summary>
        /// <returns></returns>
        public virtual PointType GetPointType(string a_strKey)
        {
            if (!HasUriForKey(a_strKey))
            {
                return PointType.None;
            }
            TKeyPointInfo keyPointInfo = new TKeyPointInfo(GetUri(a_strKey));
            return keyPointInfo.PointType;
        }

        /// <summary>
        /// GetPointUri method - gets Point Uri for the key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public virtual string GetPointUri(string a_strKey)
        {
            if (!HasUriForKey(a_strKey))
            {
                return null;
            }
            TKeyPointInfo keyPointInfo = new TKeyPointInfo(GetUri(a_strKey));
            return keyPointInfo.PointUri;
        }

        public virtual string RoleFileName
        {
            set
            {
                m_roleFileName = value;
            }
            get
            {
                return m_roleFileName;
            }
        }

        public virtual List<string> MergedRoleFiles
        {
            get
            {
                List<string> lRoleFiles = new List<string>();
                // The current file is listed first unless it is already in the merged list, so it
                // never appears twice.
                if (!String.IsNullOrEmpty(RoleFileName) && !m_MergedRoleFileNames.Contains(RoleFileName))
                {
                    lRoleFiles.Add(RoleFileName);
                }
                lRoleFiles.AddRange(m_MergedRoleFileNames);
                return lRoleFiles;
            }
        }

        public void AddRoleFile(string a_fln)
        {
            if (!m_MergedRoleFileNames.Contains(a_fln))
            {
                m_MergedRoleFileNames.Add(a_fln);
            }
        }

        public virtual string HashMergedRoleFiles()
        {
            List<string> lFlnList = MergedRoleFiles;

            StringBuilder sb = new StringBuilder();

            SortedList lSortedList = new SortedList();

            foreach (string fln in lFlnList)
            {
                string strTemp = fln;
                // Extensions are removed so that "a.xml" and "a.rol" count as the same name. Two
                // such names in one list make SortedList.Add throw ArgumentException. A name whose
                // only dot is at position 0 keeps its dot.
                int lastDotLocation = strTemp.LastIndexOf('.');
                if (lastDotLocation > 0)
                {
                    strTemp = strTemp.Substring(0, lastDotLocation);
                }

                lSortedList.Add(strTemp, "");
            }

            // SortedList orders keys with the current culture comparer, so the hash depends on the
            // file-name set and not on the merge order.
            for (int ii = 0; ii < lSortedList.Count; ii++)
            {
                sb.Append(lSortedList.GetKey(ii));
            }

            string strThatCantDecide = sb.ToString();

            if (strThatCantDecide != null && strThatCantDecide.Length > 0)
            {
                // Encoding.Default is the system ANSI code page, so non-ASCII file names can hash
                // differently on other machines. The result is 32 lowercase hex characters, or ""
                // when there are no file names.
                byte[] hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(strThatCantDecide));

                StringBuilder sb2 = new StringBuilder();

                for (int ii = 0; ii < hash.Length; ii++)
                {
                    sb2.Append(hash[ii].ToString("x2"));
                } //for (int ii = 0; ii < hash.Length; ii++)

                return sb2.ToString();
            } //if (strThatCantDecide != null && strThatCantDecide.Length > 0)
            return "";
        } //HashMergedRoleFiles()

        /// <summary>
        /// GetSmartValue method - gets smartvalue for the key. if there
        /// is no value returns null
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public TSmartValue GetSmartValue(string a_strKey)
        {
            TSmartValue sv = null;
            if (HasRoleKey(a_strKey))
            {
                // With several entries under one keyword this returns null, so HasError and
                // GetErrorMessage report nothing for such keywords.
                if (m_RoleItems[a_strKey].Count == 1)
                {
                    sv = m_RoleItems[a_strKey][0].SmartValue;
                }
            }
            return sv;
        }

        /// <summary>
        /// This method get the smart value for the specified URI property. 
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public TSmartValue GetSmartValue(string a_strKey, string property)
        {
            TSmartValue sv = null;
            if(HasRoleKey(a_strKey))
            {
                if (m_RoleItems[a_strKey].Count > 0)
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // The first entry whose URI contains the property is returned. If the
                        // first entry does not match and the key is custom, the CustomKeys value
                        // is returned without checking the later entries.
                        if (role.Uri != null && role.Uri.Contains(property))
                        {
                            sv = role.SmartValue;
                            return sv;
                        }
                        else if(CustomKeys.ContainsKey(a_strKey))
                        {
                            sv = CustomKeys[a_strKey].SmartValue;
                            return sv;
                        }
                    }    
                }
                    
                else
                {
                    // This branch runs only when the list is empty, where index 0 throws. A
                    // keyword added through AddRole always has at least one entry.
                    sv = m_RoleItems[a_strKey][0].SmartValue;
                }
            }
            return sv;
        }

        /// <summary>
        /// GetValue method - gets the unadorned value for the key. 
        /// returns null if no value
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public object GetValue(string a_strKey)
        {
            object lvalue = null;
            // GetValue looks up the entry whose URI contains "value". Errors and non-value
            // metadata yield null rather than an exception.
            TSmartValue sv = GetSmartValue(a_strKey, "value");
            if (sv != null && !(sv is TSmartError) && sv.Error == null)
            {
                if (IsValueType(sv))
                {
                    lvalue = sv.GetValue();
                }
            }
            return lvalue;
        }

        /// <summary>
        ///  Check if the key has any errors.
        ///      Reasons the key might have errors are
        ///      1. The value was not retrieved since a) the key was not read first b) the value could not be retireved because of communication errors etc.
        ///      2. The controller reported an error in retrieving the value.
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public bool HasError(string a_strKey)
        {
            return HasError(GetSmartValue(a_strKey));
        }

        /// <summary>
        /// Get the error message associated with the key. If the key doesnt have any messages returns a null
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public string GetErrorMessage(string a_strKey)
        {
            return GetErrorMessage(GetSmartValue(a_strKey));
        }

        /// <summary>
        /// GetConstantValue method - get the constant value for the key.
        /// returns null if no constant value for that key
        /// </summary>
        /// <param name="a_strKey"></param>
        /// <returns></returns>
        public string GetConstantValue(string a_strKey)
        {
            string strConstant = null;
            if (HasConstantValue(a_strKey))
            {
                strConstant = m_RoleItems[a_strKey][0].Constant;
            }
            return strConstant;
        }

        public string GetConstantValue(string a_strKey, string a_property)
        {
            string strConstant = null;

            if (!String.IsNullOrEmpty(a_strKey))
            {
                if (m_RoleItems.ContainsKey(a_strKey))
                {
                    foreach (RoleInfo role in m_RoleItems[a_strKey])
                    {
                        // The match text is the first entry's URI followed by the property, for
                        // example "pt/1/" + "value" gives "pt/1/value".
                        if (role.Uri.Contains(GetUri(a_strKey) + a_property))
                        {
                            strConstant = role.Constant;
                        }
                    }
                }
            }
            return strConstant;
        }


        #endregion

        #region Error Checking Helper Methods

        /// <summary>
        /// IsValueType method - checks to see if the smartvalue is of type
        /// "Value, eg. Bool, Real, Enum, Int"
        ///  If an error occured returns false
        /// </summary>
        /// <param name="a_value"></param>
        /// <returns></returns>
        private bool IsValueType(TSmartValue a_value)
        {
            bool bIsValueType = false;

            if (a_value != null && a_value.Metadata != null)
            {
                IEvoxMetadata metadata = (a_value.Metadata as IEvoxMetadata);
                if (metadata != null)
                {
                    if (metadata.IsValType())
                    {
                        bIsValueType = true;
                    }
                }
            }
            return bIsValueType;
        }

        /// <summary>
        /// HasError method - checks for whether this is a error smartvalue or
        /// it has error associated with it
        /// </summary>
        /// <param name="a_value"></param>
        /// <returns></returns>
        private bool HasError(TSmartValue a_value)
        {
            bool bHasError = false;
            if (a_value != null)
            {
                if ((a_value is TSmartError) || (a_value.Error != null))
                {
                    bHasError = true;
                }
            }
            return bHasError;
        } //HasError

        /// <summary>
        /// GetErrorMessage method - returns the error message from the smartvalue
        /// if there is no error returns null.
        /// </summary>
        /// <param name="a_value"></param>
        /// <returns></returns>
        private string GetErrorMessage(TSmartValue a_value)
        {
            string strError = null;
            if (HasError(a_value))
            {
                TSmartError error = (a_value as TSmartError);
                if (error == null)
                {
                    if (a_value.Error != null)
                    {
                        error = a_value.Error;
                    }
                }
                if (error != null)
                {
                    strError = error.ErrorMessage;
                }
            }
            return strError;
        }

        #endregion

        /// <summary>
        /// ReadAllValues method
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <returns></returns>
        public virtual TStatus ReadAllValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus lStatus = TStatus.OK;
            // Locks are re-entrant on the same thread, so taking the lock again inside
            // ReadValueForKeys is allowed. Other threads are blocked for the whole controller
            // round trip.
            lock (m_RoleItems)
            {
                List<string> lstAllKeywords = new List<string>();
                lstAllKeywords.AddRange(m_RoleItems.Keys);
                lStatus = ReadValueForKeys(lstAllKeywords, a_backgroundWorker, a_eventArgs);
            } //lock (m_RoleItems)
            return lStatus;
        } //ReadAllValues

        /// <summary>
        /// WriteAllValues method.
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <returns></returns>
        public virtual TStatus WriteAllValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus lStatus = TStatus.OK;
            lock (m_RoleItems)
            {
                List<string> lstAllKeywords = new List<string>();
                lstAllKeywords.AddRange(m_RoleItems.Keys);
                lStatus = WriteValueForKeys(lstAllKeywords, a_backgroundWorker, a_eventArgs);
            } //lock (m_RoleItems) 
            return lStatus;
        } //WriteAllValues

        public virtual TStatus ReadValueForKeys(List<string> a_lstKey, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus lStatus = TStatus.OK;
            lock (m_RoleItems)
            {
                if (a_lstKey.Count > 0)
                {
                    AppObjectRead lEvoxObjectRead = new AppObjectRead();
                    lEvoxObjectRead._DeviceType = _DeviceType;
                    lEvoxObjectRead.BatchSize = BatchSize;
                    lEvoxObjectRead.ServerAddress = ServerAddress;
                    List<RoleInfo> lstReadKeywords = new List<RoleInfo>();
                    foreach (string strKeyword in a_lstKey)
                    {
                        if (m_RoleItems.ContainsKey(strKeyword))
                        {
                            foreach (RoleInfo roleInfo in m_RoleItems[strKeyword])
                            {
                                if (!String.IsNullOrEmpty(strKeyword) && m_RoleItems.ContainsKey(strKeyword))
                                {
                                    if (!String.IsNullOrEmpty(roleInfo.Uri))
                                    {
                                        //reset error if previous read had given error. if new value is read
                                        //it overrides error.
                                        ResetError(roleInfo);
                                        lstReadKeywords.Add(roleInfo);
                                        // Several keywords can share one point. The URI is
                                        // requested once, and every entry for that URI receives
                                        // the same result afterwards.
                                        if (!lEvoxObjectRead.AddedURIList.Contains(roleInfo.Uri))
                                            lEvoxObjectRead.AddObject(roleInfo.Uri);
                                    }
                                    else
                                    {
                                        if (!AllRoleKeys.Contains(strKeyword))
                                        {
                                            Debug.WriteLine("Source Kewyord" + strKeyword +
                                                            " doesn't have an associated controller point");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.WriteLine("Key word" + strKeyword + "isn't present in the Dictionary");
                        }
                    } //foreach (string strKeyword in a_lstKey)
                    // Values are assigned only when the whole batch succeeds. On failure, entries
                    // keep whatever ResetError left, which may be null.
                    lStatus = lEvoxObjectRead.Read(null, null);
                    if (lStatus == TStatus.OK)
                    {
                        foreach (RoleInfo roleInfo in lstReadKeywords)
                        {
                            roleInfo.SmartValue = lEvoxObjectRead.GetObjectSmartValue(roleInfo.Uri);
                        }
                    }
                } // if (a_lstKey.Count > 0)  
            } //lock (m_RoleItems)

            if ((a_eventArgs != null) && (a_backgroundWorker != null))
            {
                // Cancellation is checked only after the round trip, so a pending cancel does not
                // shorten the batch. It only suppresses the result.
                if ((a_backgroundWorker.WorkerSupportsCancellation == true) && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = lStatus;
                }
            }
            return lStatus;
        } //ReadValueForKeys

        public virtual TStatus WriteValueForKeys(List<string> a_lstKey, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus lStatus = TStatus.OK;
            lock (m_RoleItems)
            {
                if (a_lstKey.Count > 0)
                {
                    AppObjectWrite lEvoxObjectWrite = new AppObjectWrite();
                    lEvoxObjectWrite._DeviceType = _DeviceType;
                    lEvoxObjectWrite.BatchSize = BatchSize;
                    lEvoxObjectWrite.ServerAddress = ServerAddress;
                    List<ValueReadWriteTracker> lstWrittenObject = new List<ValueReadWriteTracker>();
                    foreach (string strKeyword in a_lstKey)
                    {
                        if(CustomKeys.ContainsKey(strKeyword))
                        {
                            RoleInfo roleInfo = CustomKeys[strKeyword];
                            ResetError(roleInfo);
                            // A custom key must already hold a value to be written. Its URI comes
                            // from the CustomKeys entry, not from the document.
                            if (roleInfo.SmartValue != null)
                            {
                            ValueReadWriteTracker valueReadWriteTracker = new ValueReadWriteTracker(roleInfo, roleInfo.Uri);
                            lstWrittenObject.Add(valueReadWriteTracker);
                            if (!lEvoxObjectWrite.AddedURIList.Contains(valueReadWriteTracker.ReadWriteUri))
                                lEvoxObjectWrite.AddObject(valueReadWriteTracker.ReadWriteUri, roleInfo.SmartValue);
                            }
                        }
                        // Every key in the list is used as a dictionary index here, so a key
                        // absent from m_RoleItems throws KeyNotFoundException, including a custom
                        // key that exists only in CustomKeys. A null key also throws before the
                        // null check inside the loop is reached.
                        foreach (RoleInfo roleInfo in m_RoleItems[strKeyword])
                        {
                            if (!String.IsNullOrEmpty(strKeyword) && m_RoleItems.ContainsKey(strKeyword))
                            {
                                if (!String.IsNullOrEmpty(roleInfo.Uri) && roleInfo.SmartValue != null)
                                {
                                    //reset error if previous read or write had given error. if 
                                    //there is new value if will override the error.
                                    ResetError(roleInfo);
                                    if (roleInfo.SmartValue != null)
                                    {
                                        ValueReadWriteTracker valueReadWriteTracker = new ValueReadWriteTracker(roleInfo, roleInfo.Uri);
                                        lstWrittenObject.Add(valueReadWriteTracker);
                                        // Duplicate URIs are sent once, with the value of the
                                        // first entry that used them. Every tracker for that URI
                                        // still receives the reply.
                                        if (!lEvoxObjectWrite.AddedURIList.Contains(valueReadWriteTracker.ReadWriteUri))
                                            lEvoxObjectWrite.AddObject(valueReadWriteTracker.ReadWriteUri, roleInfo.SmartValue);
                                    }
                                }
                            }
                        }
                    }
                    lStatus = lEvoxObjectWrite.Write(null, null);
                    if (lStatus == TStatus.OK)
                    {
                        foreach (ValueReadWriteTracker valueReadWriteTracker in lstWrittenObject)
                        {
                            valueReadWriteTracker.KeywordInfo.SmartValue = lEvoxObjectWrite.GetObjectSmartValue(valueReadWriteTracker.ReadWriteUri);
                        }

                        //the device is reset when the wirelss is enabled.
                        if (lEvoxObjectWrite.AddedURIList.Contains(WIRELESS_URI))
                        {
                            ResetController();
                        }
                    }
                } // if (a_lstKey.Count > 0) 
            } //lock (m_RoleItems) 
            if ((a_eventArgs != null) && (a_backgroundWorker != null))
            {
                if ((a_backgroundWorker.WorkerSupportsCancellation == true) && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = lStatus;
                }
            }
            return lStatus;
        } //WriteValueForKeys

        /// <summary>
        /// ResetController method - resets the controller and waits until it responds again
        /// </summary>
        private void ResetController()
        {
            AppOperation lOperation = new AppOperation();
            lOperation.ServerAddress = ServerAddress;
            lOperation.PerformOperation("/evox/config/reset",
                                        TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil"),
                                        TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil"),
                                        null, null);
            WaitForControllerResponse();
        }

        private bool WaitForControllerResponse()
        {
            bool bResponded = false;
            // The first ping comes 10 seconds after the reset. With up to 3 tries 5 seconds apart,
            // the wait is at most about 25 seconds plus the ping time. The outcome is not passed
            // back to WriteValueForKeys.
            Thread.Sleep(10000);
            int attempts = 0;
            while (attempts < 3)
            {
                try
                {
                    if (PingController())
                    {
                        attempts = 3;
                        bResponded = true;
                    }
                    else
                    {
                        attempts++;
                        Thread.Sleep(5000);
                    }
                }
                catch
                {
                    Thread.Sleep(5000);
                    attempts++;
                }
            }
            return bResponded;
        }

        private bool PingController()
        {
            try
            {
                TControllerInfo.Ping(ServerAddress);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public virtual TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// WriteRoleDocument method
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <returns></returns>
        public virtual TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// ReadRoleDocument method
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <param name="a_Stream"></param>
        /// <returns></returns>
        public virtual bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs,
                                             Stream a_Stream)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// WriteRoleDocument method
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <param name="a_Stream"></param>
        /// <returns></returns>
        public virtual bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs,
                                              Stream a_Stream)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #region Override Methods

        /// <summary>
        /// GetLastOverrideResult method
        /// </summary>
        /// <returns></returns>
        public virtual TSmartValue GetLastOverrideResult()
        {
            return m_lastOverrideResult;
        }

        /// <summary>
        /// OverrideForKey method - perfoms override functionality for the key by taking
        /// the controller point for that key and communicating to the controller.
        /// </summary>
        /// <param name="a_Key"></param>
        /// <param name="a_val"></param>
        /// <param name="a_Priority"></param>
        /// <returns></returns>
        public virtual TStatus OverrideForKey(string a_Key, int a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName)
        {
            // The value type must match the key's stored override type exactly, for example
            // "obix:int". A key with the wrong type, or with no type, returns NOT_SUPPORTED before
            // anything is sent.
            TStatus lStatus = TStatus.Error;

            //if the key is not overridable or the override type is not a valid int then return an
            //invalid operation status
            if (!CanOverride(a_Key, "obix:int"))
            {
                return TStatus.NOT_SUPPORTED;
            }

            //create the input smart value and Id a_priority
            TSmartValue svIn = CreateOverrideInput("obix:int", a_Priority, a_OverrideDuration, a_OwnerName);
            if (svIn != null)
            {
                TSmartValue value = svIn.GetSmartValue("value");
                if (value != null)
                {
                    value.SetValue(a_val);
                }
                // The last result is cleared first, so after a failed send GetLastOverrideResult
                // shows this attempt and not an earlier one.
                m_lastOverrideResult = null;

                lStatus = SendOverrideCommand(a_Key, svIn, ref m_lastOverrideResult);
            }
            return lStatus;
        }

        /// <summary>
        /// OverrideForKey method - perfoms override functionality for the key by taking
        /// the controller point for that key and communicating to the controller.
        /// </summary>
        /// <param name="a_Key"></param>
        /// <param name="a_val"></param>
        /// <param name="a_Priority"></param>
        /// <returns></returns>
        public virtual TStatus OverrideForKey(string a_Key, bool a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName)
        {
            TStatus lStatus = TStatus.Error;

            //if the key is not overridable or the override type is not a valid bool then return an
            //invalid operation status
            if (!CanOverride(a_Key, "obix:bool"))
            {
                return TStatus.NOT_SUPPORTED;
            }

            //create the input smart value and Id a_priority
            TSmartValue svIn = CreateOverrideInput("obix:bool", a_Priority, a_OverrideDuration, a_OwnerName);
            if (svIn != null)
            {
                TSmartValue value = svIn.GetSmartValue("value");
                if (value != null)
                {
                    value.SetValue(a_val);
                }
                m_lastOverrideResult = null;

                lStatus = SendOverrideCommand(a_Key, svIn, ref m_lastOverrideResult);
            }
            return lStatus;
        }

        /// <summary>
        /// OverrideForKey method - perfoms override functionality for the key by taking
        /// the controller point for that key and communicating to the controller.
        /// </summary>
        /// <param name="a_Key"></param>
        /// <param name="a_val"></param>
        /// <param name="a_Priority"></param>
        /// <returns></returns>
        public virtual TStatus OverrideForKey(string a_Key, double a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName)
        {
            TStatus lStatus = TStatus.Error;

            //if the key is not overridable or the override type is not a valid real then return an
            //invalid operation status
            if (!CanOverride(a_Key, "obix:real"))
            {
                return TStatus.NOT_SUPPORTED;
            }

            //create the input smart value and Id a_priority
            TSmartValue svIn = CreateOverrideInput("obix:real", a_Priority, a_OverrideDuration, a_OwnerName);
            if (svIn != null)
            {
                TSmartValue value = svIn.GetSmartValue("value");
                if (value != null)
                {
                    value.SetValue(a_val);
                }
                m_lastOverrideResult = null;

                lStatus = SendOverrideCommand(a_Key, svIn, ref m_lastOverrideResult);
            }
            return lStatus;
        }

        /// <summary>
        /// Release a previusly overridden key
        /// </summary>
        /// <param name="a_Key"></param>
        /// <param name="a_Priority"></param>
        /// <returns></returns>
        public virtual TStatus ReleaseForKey(string a_Key, int a_Priority)
        {
            TStatus lStatus = TStatus.NOT_SUPPORTED;

            //if the key is not overridable then return an
            //invalid operation status
            if (!HasOverride(a_Key))
            {
                return TStatus.NOT_SUPPORTED;
            }

            //create the input smart value and Id a_priority
            TSmartValue svIn = CreateOverrideInput(GetOverrideType(a_Key), a_Priority, TimeSpan.Zero, null);
            if (svIn != null)
            {
                TSmartValue value = svIn.GetSmartValue("value");
                if (value != null)
                {
                    value.State = TSmartValue.TPropertyStatus.ValueNotSet;
                }
                m_lastOverrideResult = null;

                lStatus = SendOverrideCommand(a_Key, svIn, ref m_lastOverrideResult);
            }
            return lStatus;
        }


        #region Override Helper Methods

        private bool CanOverride(string a_strKey, string a_strOverrideType)
        {
            bool bOverriddable = false;
            if (HasOverride(a_strKey) && (String.CompareOrdinal(GetOverrideType(a_strKey), a_strOverrideType) == 0))
            {
                bOverriddable = true;
            }
            return bOverriddable;
        }

        private TSmartValue CreateOverrideInput(string a_overrideType, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName)
        {
            TSmartValue overrideInput = null;
            // Any type other than the three listed yields null, and the callers then return -1
            // without sending anything.
            switch (a_overrideType)
            {
                case "obix:bool":
                    overrideInput = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:binaryCommand_v1/");
                    break;

                case "obix:real":
                    overrideInput = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:realCommand_v1/");
                    break;

                case "obix:int":
                    overrideInput = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:integerCommand_v1/");
                    break;
            }

            if (overrideInput != null)
            {
                TSmartValue priority = overrideInput.GetSmartValue("priority");
                if (priority != null)
                {
                    priority.SetValue(a_Priority);
                }

                TSmartValue ownerName = overrideInput.GetSmartValue("user");
                if(ownerName != null)
                {
                    if (String.IsNullOrEmpty(a_OwnerName))
                    {
                        ownerName.State = TSmartValue.TPropertyStatus.ValueNotSet;
                    }
                    else
                    {
                        ownerName.SetValue(a_OwnerName);
                    }
                }

                TSmartValue duration = overrideInput.GetSmartValue("overrideTime");
                if (duration != null)
                {
                    // A zero duration sends no override time, as does an empty owner name.
                    if (a_OverrideDuration == TimeSpan.Zero)
                    {
                        duration.State = TSmartValue.TPropertyStatus.ValueNotSet;
                    }
                    else
                    {
                        duration.SetValue(a_OverrideDuration);
                    }
                }
            }
            return overrideInput;
        }

        private TStatus SendOverrideCommand(string a_Key,TSmartValue a_svIn, ref TSmartValue a_svOut)
        {
            AppOperation lOperation = new AppOperation();
            lOperation.ServerAddress = ServerAddress;

            string strFragment = GetPointUri(a_Key);
            
            // GetPointUri returns null when the key has no URI, and then the generic failure
            // status is returned without sending anything.
            if (strFragment == null)
            {
                return TStatus.Error;
            }
            if(strFragment.EndsWith("/",StringComparison.Ordinal))
            {
                // Trims every trailing copy of the last character, so "a/b//" becomes "a/b" before
                // "/command" is appended. A point URI ending in more than one slash still produces
                // a single separator.
                strFragment = strFragment.TrimEnd(strFragment.ToCharArray()[strFragment.Length-1]);
            }

            strFragment = strFragment + OVERRIDE_COMMAND_URI_FRAGMENT;

            TStatus lStatus = TStatus.Error;

            lOperation.RelativeLocation = strFragment;
            lOperation.InputValue = a_svIn;
            // The output is read back from the operation, and a success status with an error reply
            // is still reported as -1.
            lOperation.OutputValue = a_svOut;

            PrintEncoding(a_svIn);

            lStatus = lOperation.PerformOperation(null, null);
            if (lStatus == TStatus.OK)
            {
                a_svOut = lOperation.OutputValue;
                if (HasError(a_svOut))
                {
                    lStatus = TStatus.Error;                    
                }
            }
            return lStatus;
        }

        #region Diagnostics
        private void PrintEncoding(TSmartValue a_sv)
        {
            MemoryStream lMemoryStream = new MemoryStream();
            // Encodes the request and writes it to the console on every override, before it is
            // sent.
            TObixServices.EncodeWriteRequest(lMemoryStream, a_sv);
            lMemoryStream.Position = 0;
            StreamReader reader = new StreamReader(lMemoryStream);
            Console.WriteLine(reader.ReadToEnd());
            reader.Close();

        }
        #endregion

        #endregion

        #endregion

        public void SetServerAddress(string a_Address)
        {
            ServerAddress = a_Address;
        }
        public string GetServerAddress()
        {
            return ServerAddress;
        }

        public virtual bool IsEqual(IRole a_role)
        {
            if (a_role == null)
            {
                return false;
            }

            // Reference equality short-cuts the check. Otherwise the key sets must match, and only
            // the first entry of each keyword is compared.
            if (this == a_role)
            {
                return true;
            }

            if (AllRoleKeys.Count != a_role.AllRoleKeys.Count)
            {
                return false;
            }

            List<string> lstKeywords = new List<string>();
            lstKeywords.AddRange(AllRoleKeys);
            foreach (string key in a_role.AllRoleKeys)
            {
                if (!lstKeywords.Contains(key))
                {
                    return false;
                }
                if (!RoleInfo.AreEqual(GetRole(key), a_role.GetRole(key)))
                {
                    return false;
                }
            }
            return true;
        }

        protected void ResetError(RoleInfo a_RoleInfo)
        {
            if (a_RoleInfo != null)
            {
                if (a_RoleInfo.SmartValue != null)
                {
                    // An error object replacing the value is dropped altogether, while an error
                    // attached to a real value is cleared and the value kept.
                    if (a_RoleInfo.SmartValue is TSmartError)
                    {
                        a_RoleInfo.SmartValue = null;
                    }
                    else if (a_RoleInfo.SmartValue.Error != null)
                    {
                        a_RoleInfo.SmartValue.Error = null;
                    }
                }
            }
        }
        #endregion
    } //class BaseDocument : IRole
} //namespace OPSupport.Roles.Documents
