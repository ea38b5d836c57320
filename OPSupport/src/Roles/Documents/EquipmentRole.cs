using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.ComponentModel;
using TOPKernel;
using TOPBase;
using System.IO;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using System.Xml;
using TMetadata;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Summary description for EquipmentRole.cs
    /// </summary>
    public class EquipmentRole : OPSupport.Roles.Documents.BaseDocument
    {
        #region Private Const
	    private const string ELE_ROLE = "role";
        private const string ELE_ROLE_ITEM = "roleitem";
        private const string ATTR_NAME = "name";
        private const string ATTR_MELREMEX_ID = "melremexID";
        private const string ATTR_EQUIP_TYPE = "equipmentType";
        private const string ATTR_KEYWORD = "keyword";
        private const string ATTR_URI = "uri";
        private const string ATTR_VAL = "val";
        private const string ATTR_OVERRIDE_TYPE = "overrideType";
        private const string MELREMEX_ID_FORMAT = "{0}/{1}";
        #endregion

        private string m_equipmentName;
        private string m_melremexID;

        #region Properties
        //Treat EquipmentType as Read Only

        public string EquipmentName
        {
            get
            {
                return m_equipmentName;
            }
            set
            {
                m_equipmentName = value;
            }
        }

        public string MelremexId
        {
            get
            {
                return m_melremexID;
            }
            set
            {
                m_melremexID = value;
            }
        }
        #endregion

        #region Constructor
        public EquipmentRole(string a_strEquipmentType)
            : this(a_strEquipmentType, DeviceType.Undefined)
        {
            
        }

        public EquipmentRole(string a_strEquipmentType, DeviceType a_DeviceType)
            : base(a_strEquipmentType)
        {
            _DeviceType = a_DeviceType;
        }

        public EquipmentRole(EquipmentRole a_srcDoc)
            : base(a_srcDoc)
        {
            if (a_srcDoc == null)
            {
                throw new ArgumentNullException("a_srcDoc");
            }
            m_equipmentName = a_srcDoc.m_equipmentName;
            m_melremexID = a_srcDoc.m_melremexID;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a new EquipmentRole built by the copy constructor, so the name and Melremex id
        /// are carried over along with whatever the base copy brings.
        /// </summary>
        public override IRole DeepCopy()
        {
            return new EquipmentRole(this);
        }

        /// <summary>
        /// Null or empty on either side counts as "unknown" and never blocks a merge. Only two
        /// non-empty values that differ ordinally (case-sensitive) make the roles unmergeable. The
        /// checks run in order type, name, Melremex id, and stop at the first mismatch. a_srcRole
        /// must not be null.
        /// </summary>
        public bool CanMergeEquipmentRole(EquipmentRole a_srcRole)
        {
            bool retVal = true;

            //Treat Equipment Document Type as Read Only, thereby never configurable by Users
            //For EquipmentType, only need to consider empty or same, not same or overlap, since there
            //is no SubEquipmentType to differentiate such info.
            retVal = String.IsNullOrEmpty(EquipmentType) || String.IsNullOrEmpty(a_srcRole.EquipmentType) ||
                String.CompareOrdinal(EquipmentType, a_srcRole.EquipmentType) == 0;
            
            //For EquipmentName, treat as same if could not tell from it, else if defined as non-equal, treat as not merge-able
            if (retVal)
            {
                retVal = String.IsNullOrEmpty(EquipmentName) || String.IsNullOrEmpty(a_srcRole.EquipmentName) ||
                    String.CompareOrdinal(EquipmentName, a_srcRole.EquipmentName) == 0;
            }

            // For MelremexID, same handling as EquipmentName
            if (retVal)
            {
                retVal = String.IsNullOrEmpty(MelremexId) || String.IsNullOrEmpty(a_srcRole.MelremexId) ||
                    String.CompareOrdinal(MelremexId, a_srcRole.MelremexId) == 0;
            }


            return retVal;
        }

        //Assume in mergeable state.  
        public void MergeEquipmentRoleInfo(EquipmentRole a_srcRole)
        {
            //Merge EquipmentName using String.Empty as defined default value
            if (String.IsNullOrEmpty(EquipmentName) && !String.IsNullOrEmpty(a_srcRole.EquipmentName))
            {
                m_equipmentName = a_srcRole.EquipmentName;
            }

            if (String.IsNullOrEmpty(m_melremexID) && !String.IsNullOrEmpty(a_srcRole.MelremexId))
            {
                m_melremexID = a_srcRole.MelremexId;
            }

            
        }

        public override TStatus Merge(IRole a_srcRole, ref List<string> a_lstConflictKeywords)
        {
            TStatus status = TStatus.NotOK;

            // Merging a role into itself is a no-op that reports success.
            if (this == a_srcRole)
            {
                return TStatus.OK;
            }

            EquipmentRole srcRole = a_srcRole as EquipmentRole;

            if (srcRole == null)
            {
                throw new ArgumentException("Only equipment roles can be merged");
            }

            // Returns NotOK without touching keywords when type, name or Melremex id conflict, so
            // a rejected merge leaves this role unchanged.
            if (!CanMergeEquipmentRole(srcRole))
            {
                return status;
            }


            //Call base class to merge keywords firsts
            status = base.Merge(a_srcRole, ref a_lstConflictKeywords);

            // Name and Melremex id are taken over only after the keyword merge succeeds, so a
            // failed keyword merge does not leave the role half-updated here.
            if (status == TStatus.OK)
            {
                MergeEquipmentRoleInfo(srcRole);
            }

            return status;


        }

        /// <summary>
        /// Same guard sequence as Merge, but keyword conflicts go to the base class resolver. The
        /// two ref lists receive the conflicted keywords that were merged and the keywords that
        /// were added.
        /// </summary>
        public override TStatus MergeWithConflictResolution(IRole a_srcRole, ref List<string> a_lstConflictedKeywordsMerged, ref List<string> a_lstKeywordsAdded)
        {
            TStatus status = TStatus.NotOK;

            if (this == a_srcRole)
            {
                return TStatus.OK;
            }

            EquipmentRole srcRole = a_srcRole as EquipmentRole;

            if (srcRole == null)
            {
                throw new ArgumentException("Only equipment roles can be merged");
            }

            // Identity mismatches return NotOK before any keyword is changed.
            if (!CanMergeEquipmentRole(srcRole))
            {
                return status;
            }


            //Call base class to merge keywords firsts
            status = base.MergeWithConflictResolution(a_srcRole, ref a_lstConflictedKeywordsMerged, ref a_lstKeywordsAdded);

            if (status == TStatus.OK)
            {
                MergeEquipmentRoleInfo(srcRole);
            }

            return status;


        }

        /// <summary>
        /// A null cabinet style leaves EquipmentType untouched, while an empty one returns false
        /// before the Melremex id is set. A blank or whitespace-only build id clears MelremexId.
        /// Otherwise it becomes "&lt;trimmed build id&gt;/&lt;hash of merged role files&gt;", for
        /// example " B12 " gives "B12/&lt;hash&gt;".
        /// </summary>
        public bool SetRoleAttributes(string a_CabinetStyle,
                                 string a_BuildID)
        {
            
            bool bRetVal = true;
            if(a_CabinetStyle != null)
            {
                string tmpCabinetStyle = a_CabinetStyle;
                if(!string.IsNullOrEmpty(tmpCabinetStyle))
                {
                    m_EquipmentType = tmpCabinetStyle;
                }
                else
                {
                    return false;
                }
            }

            //BuildID should be a MD5 hashcode of all UC400 Role Info in the UC400 Build
            if (String.IsNullOrEmpty(a_BuildID) || String.IsNullOrEmpty(a_BuildID.Trim()))
            {
                MelremexId = "";
            }
            else
            {
                // The null test is redundant here because the branch above already excludes null
                // and whitespace, but it keeps the Trim call from throwing.
                MelremexId = String.Format(MELREMEX_ID_FORMAT, a_BuildID == null ? String.Empty : a_BuildID.Trim(), HashMergedRoleFiles());
            }


            return bRetVal;
        }

        /// <summary>
        /// This method set role attributes we can derive from UC400 Device
        /// This is used by save device role on new upload
        /// </summary>
        /// <param name="a_CabinetStyle"></param>
        /// <param name="a_BuildID"></param>
        /// <returns></returns>
        public override bool SetRoleAttributes(int a_CabinetStyle,
                                 string a_BuildID)
        {

            bool bRetVal = true;
            if (a_CabinetStyle > 0)
            {
                string tmpCabinetStyle = OPSupport.App.TControllerInfo.GetCabinetStyleString(a_CabinetStyle);
                if (!string.IsNullOrEmpty(tmpCabinetStyle))
                {
                    m_EquipmentType = tmpCabinetStyle;
                }
                else
                {
                    return false;
                }
            }

            //BuildID should be a MD5 hashcode of all UC400 Role Info in the UC400 Build
            if (String.IsNullOrEmpty(a_BuildID) || String.IsNullOrEmpty(a_BuildID.Trim()))
            {
                MelremexId = "";
            }
            else
            {
                MelremexId = String.Format(MELREMEX_ID_FORMAT, a_BuildID == null ? String.Empty : a_BuildID.Trim(), HashMergedRoleFiles());
            }


            return bRetVal;
        }

        public override bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            bool bRetVal = false;

            if (a_Stream != null)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(a_Stream);

                    // The last top-level node is taken as the root, which skips an XML declaration
                    // or leading comments that come before the element.
                    XmlNode root = doc.ChildNodes[doc.ChildNodes.Count - 1];

                    XmlAttribute attr = root.Attributes[ATTR_NAME];
                    if (attr != null)
                    {
                        EquipmentName = attr.Value;
                    }

                    attr = root.Attributes[ATTR_MELREMEX_ID];
                    if (attr != null)
                    {
                        MelremexId = attr.Value;
                    }



                    // Only direct "roleitem" children are read. Items with no keyword are dropped,
                    // and for duplicate keywords the first occurrence wins.
                    XmlNodeList childNodes = root.SelectNodes(ELE_ROLE_ITEM);

                    if (childNodes.Count > 0)
                    {
                        foreach (XmlNode node in childNodes)
                        {
                            RoleInfo ri = null;
                            GetRoleInfo(ref ri, node);
                            if (ri != null && HasRoleKey(ri.Keyword) == false)
                            {
                                AddRole(ri);
                            }



                        }
                    }

                    //Call AddTUOnlyKeywords function to fill all Melremex only keywords
                    AddTUOnlyKeywords(a_Stream);

                    bRetVal = true;
                }
                catch (XmlException)
                {
                    bRetVal = false;
                }
               
            }

            // When cancellation is pending, Cancel is set and Result is left unset; otherwise
            // Result carries the success flag. The flag is still returned in both cases.
            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending == true)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = bRetVal;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Fills in keywords defined in the per-equipment-type "Keywords" file that the role
        /// document did not list. When a server address is set and the device read succeeds, any
        /// keyword the device gave no value for is removed, because it could not be written back.
        /// Every exception is swallowed, so a missing or bad file leaves the role as it was after
        /// the document read.
        /// </summary>
        private void AddTUOnlyKeywords(Stream a_Stream)
        {
            try
            {
                //Create XIMLDocument from Keywords
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                //Try to find right keywords configuration file to load
                string configFilePath = RoleHelper.UniqueInstance().GetKeyInfoPath(this.EquipmentType, "Keywords");

                if (String.IsNullOrEmpty(configFilePath) == false)
                {
                    FileStream fsDocFile = null;
                    // The file stream is never disposed on this path, so the file handle stays
                    // open until finalization.
                    fsDocFile = File.OpenRead(configFilePath);
                    doc.Load(fsDocFile);

                    //Retrieve all keywords from XML file
                    //Something like: ProjectLabel, BMS_CAO_ENGINEERING, Property, Net
                    XmlNode xmlRoot = doc.ChildNodes[doc.ChildNodes.Count - 1];
                    List<string> lstAllRoleKeys = new List<string>();
                    // Keywords are taken from the children of the root's first child element only.
                    XmlNodeList lstKeywords = xmlRoot.ChildNodes[0].ChildNodes;
                    if (lstKeywords.Count > 0)
                    {
                        foreach (XmlNode node in lstKeywords)
                        {
                            //Retrieve KeyName and DefaultDescription
                            //KeyName = ProjectLabel, DefaultDescription = BMS_CAO_ENGINEERING
                            RoleInfo ri = null;
                            GetRoleInfo(ref ri, node);
                            if (ri != null && HasRoleKey(ri.Keyword) == false)
                            {
                                AddRole(ri);
                            }

                            // Nodes without a keyword give no RoleInfo and are skipped here.
                            if (ri != null)
                            {
                                lstAllRoleKeys.Add(ri.Keyword);
                            }

                        }
                    }

                    //Check all Role Keywords one time through device
                    //Need to remove keyword from role.  A Keyword that we can't find, we shouldn't
                    //display them as we can't write them back to the device.
                    if (String.IsNullOrEmpty(ServerAddress) == false && ReadValueForKeys(lstAllRoleKeys, null, null) == TStatus.OK)
                    {
                        foreach (string strKeyword in lstAllRoleKeys)
                        {
                            if (GetSmartValue(strKeyword) == null)
                            {
                                RemoveRole(strKeyword);
                            }
                        }
                    }
                }


            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Writes one "role" element as an XML fragment with no declaration, and leaves the stream
        /// open so the collection can write several roles into a shared "roles" wrapper. a_Stream
        /// must not be null.
        /// </summary>
        public override bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            bool bRetVal = false;

            if (a_Stream.CanWrite)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CloseOutput = false;
                settings.OmitXmlDeclaration = true;
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.Indent = true;

                XmlWriter writer = XmlWriter.Create(a_Stream, settings);

                if (writer != null)
                {
                    writer.WriteStartElement(ELE_ROLE);
                    
                    // The attributes are always written, as empty strings when the value is unset,
                    // so the reader can tell them apart from absent attributes.
                    writer.WriteAttributeString(ATTR_EQUIP_TYPE, String.IsNullOrEmpty(EquipmentType) ? String.Empty : EquipmentType);

                    writer.WriteAttributeString(ATTR_NAME, String.IsNullOrEmpty(EquipmentName) ? String.Empty : EquipmentName);

                    writer.WriteAttributeString(ATTR_MELREMEX_ID, String.IsNullOrEmpty(MelremexId) ? String.Empty : MelremexId);


                    List<string> sortedRoleKeys = AllRoleKeys;
                    // Sorting gives a stable keyword order, so the output depends on content
                    // rather than insertion order. The sort assumes AllRoleKeys returns a list
                    // this method may reorder.
                    sortedRoleKeys.Sort();
                    
                    foreach (string strKey in sortedRoleKeys)
                    {
                        //Write out only the one with URI attached
                        if (HasUriForKey(strKey) == true || HasConstantValue(strKey) == true)
                        {
                            writer.WriteStartElement(ELE_ROLE_ITEM);
                            writer.WriteAttributeString(ATTR_KEYWORD, strKey);

                            // When a keyword has both, the constant wins and the URI is not
                            // written.
                            if (HasConstantValue(strKey) == true)
                            {
                                writer.WriteAttributeString(ATTR_VAL, GetConstantValue(strKey));
                            }
                            else
                            {
                                writer.WriteAttributeString(ATTR_URI, GetUri(strKey));
                            }

                            if (HasOverride(strKey))
                            {
                                writer.WriteAttributeString(ATTR_OVERRIDE_TYPE, GetOverrideType(strKey));
                            }
                            writer.WriteEndElement();
                        }

                    }

                    // Close flushes the writer. Because CloseOutput is false, the caller's stream
                    // stays open.
                    writer.Close();

                    bRetVal = true;
                }
            }

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending == true)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = bRetVal;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Sets a_RoleInfo to null unless the node carries a non-empty "keyword" attribute. The
        /// uri, val and overrideType attributes are optional, and each is copied only when present.
        /// </summary>
        private void GetRoleInfo(ref RoleInfo a_RoleInfo, XmlNode a_Node)
        {
            a_RoleInfo = null;

            if (a_Node != null)
            {
                XmlAttribute attr = a_Node.Attributes[ATTR_KEYWORD];

                if (attr != null && !string.IsNullOrEmpty(attr.Value))
                {
                    a_RoleInfo = new RoleInfo(attr.Value);

                    attr = a_Node.Attributes[ATTR_URI];

                    if (attr != null)
                    {
                        a_RoleInfo.Uri = attr.Value;
                    }

                    attr = a_Node.Attributes[ATTR_VAL];

                    if (attr != null)
                    {
                        a_RoleInfo.Constant = attr.Value;
                    }

                    attr = a_Node.Attributes[ATTR_OVERRIDE_TYPE];

                    if (attr != null)
                    {
                        a_RoleInfo.OverrideType = attr.Value;
                    }

                }

            }

        }

        /// <summary>
        /// Keys with no URI are silently skipped, so the result may have fewer entries than
        /// a_keyList. Duplicate keys in a_keyList make Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, TKeyPointInfo> GetKeyPointInfo(List<string> a_keyList)
        {
            Dictionary<string, TKeyPointInfo> keyInfo = new Dictionary<string, TKeyPointInfo>();
            foreach (string key in a_keyList)
            {
                if (HasUriForKey(key))
                {
                    TKeyPointInfo pointInfo = new TKeyPointInfo(GetUri(key));
                    keyInfo.Add(key, pointInfo);
                }
            }

            return keyInfo;
        }

        /// <summary>
        /// Reads display metadata for each point in one batched device read. Analog points map to
        /// their dimensionality (units), multi-state points to their state texts, and binary points
        /// to a list holding the active text at index 1 and the inactive text at index 2. Other
        /// point types are skipped. If the read fails, an empty dictionary is returned.
        /// </summary>
        public Dictionary<string, TSmartValue> GetKeyDisplayProperties(Dictionary<string, TKeyPointInfo> keyInfo, 
                                                                       BackgroundWorker a_bw, 
                                                                       DoWorkEventArgs a_ea)
        {
            Dictionary<string, TSmartValue> keyMetaData = new Dictionary<string, TSmartValue>();
            Dictionary<string, string> keyPropUris = new Dictionary<string,string>();

            // Create a URI map
            AppObjectRead appObjectRead = new AppObjectRead();
            appObjectRead._DeviceType = this._DeviceType;
            appObjectRead.BatchSize = BatchSize;
            appObjectRead.ServerAddress = ServerAddress;

            foreach (string key in keyInfo.Keys)
            {
                TKeyPointInfo pointInfo = keyInfo[key];
                switch (pointInfo.PointType)
                {
                    case PointType.AnalogInput:
                    case PointType.AnalogOutput:
                    case PointType.AnalogValue:
                        {
                            string uri = pointInfo.PointUri + "dimensionality/";
                            keyPropUris.Add(key, uri);
                            appObjectRead.AddObject(uri);
                        }
                        break;
                    case PointType.BinaryInput:
                    case PointType.BinaryOutput:
                    case PointType.BinaryValue:
                        {
                            string uri = pointInfo.PointUri + "activeText/";
                            keyPropUris.Add(key, uri);
                            appObjectRead.AddObject(uri);

                            // inactiveText is queued for the batch but not put in keyPropUris, so
                            // it is fetched here and looked up by URI later.
                            uri = pointInfo.PointUri + "inactiveText/";
                            appObjectRead.AddObject(uri);
                        }
                        break;
                    case PointType.MultiStateInput:
                    case PointType.MultiStateOutput:
                    case PointType.MultiStateValue:
                        {
                            string uri = pointInfo.PointUri + "stateText/";
                            keyPropUris.Add(key, uri);
                            appObjectRead.AddObject(uri);
                        }
                        break;
                }
            }

            TStatus status = appObjectRead.Read(a_bw, a_ea);

            if (status == TStatus.OK)
            {
                foreach (string key in keyPropUris.Keys)
                {
                    TSmartValue smartValue = appObjectRead.GetObjectSmartValue(keyPropUris[key]);
                    if (smartValue != null)
                    {
                        // did we get a smartlist we need to append for binary types?  We can't tell a state from a vector until here
                        PointType PointType = keyInfo[key].PointType;
                        // Binary entries are always wrapped in a list even if only activeText came
                        // back; in that case index 2 stays unset.
                        if (PointType == PointType.BinaryInput || PointType == PointType.BinaryOutput || PointType == PointType.BinaryValue)
                        {
                            TSmartList inactiveActiveSmartList = new TSmartList();
                            inactiveActiveSmartList.SetSmartValue(1, smartValue);
                            string uri = keyInfo[key].PointUri + "inactiveText/";
                            smartValue = appObjectRead.GetObjectSmartValue(uri);
                            if (smartValue != null)
                            {
                                inactiveActiveSmartList.SetSmartValue(2, smartValue);
                            }
                            keyMetaData.Add(key, inactiveActiveSmartList);
                        }
                        else
                        {
                            // dimension or text object only
                            keyMetaData.Add(key, smartValue);
                        }
                    }
                }
            }

            return keyMetaData;
        }
        #endregion
    }
}
