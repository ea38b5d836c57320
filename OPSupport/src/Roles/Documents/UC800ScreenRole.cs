/*
 * Loads a screen role from an XML file that RoleHelper locates for the equipment type and role
 * type. The path-based ReadRoleDocument opens the file and hands the stream to the stream-based
 * overload, which turns each group element under the root into a RoleGroupItem through LoadGroup;
 * GetRoleItem and LoadOverrideInfo build each keyword's RoleItem. When ReferenceEquipmentRole is
 * set, only keywords it knows are kept and their RoleInfo is copied from it. Otherwise each
 * keyword registers a new RoleInfo with its own uri. Writing is not implemented.
 */
using System;
using System.Xml;
using System.IO;
using System.ComponentModel;
using TOPBase;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// UC800 screen role document
    /// </summary>
    public class UC800ScreenRole : ScreenRole
    {
        /// <summary>
        /// Element and attribute names in the role XML; node selection and attribute lookup match
        /// them case-sensitively.
        /// </summary>
        const string ELE_GROUP = "group";
        const string ELE_ROLES = "roles";
        const string ELE_OVERRIDE = "override";        
        const string ELE_KEYWORD = "keyword";
        const string ATTR_NAME = "name";
        const string ATTR_URI = "uri";
        const string ATTR_ACCESSLEVEL = "AccessLevel";
        const string ATTR_OVERRIDEKEY = "overrideKey";
        const string ATTR_VALUEKEY = "valueKey";
        const string ATTR_TIMEREMAININGKEY = "timeRemainingKey";
        const string ATTR_DEFAULT = "default";
        const string ATTR_UNITOFDEFAULT = "UnitOfDefault";

        /// <summary>
        /// Constructor
        /// </summary>
        public UC800ScreenRole(string a_strEquipmentType, string a_screenRoleType)
            : base(a_strEquipmentType, a_screenRoleType)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="a_srcDoc"></param>
        public UC800ScreenRole(ScreenRole a_srcDoc) : base(a_srcDoc)
        {
            // The null check runs only after the base copy constructor has received a_srcDoc.
            if (a_srcDoc == null)
            {
                throw new ArgumentNullException("a_srcDoc");
            }
        }

        #region IRoleDocument implementation

        /// <summary>
        /// Get the deep copy of the role
        /// </summary>
        /// <returns></returns>
        public override IRole DeepCopy()
        {
            return new UC800ScreenRole(this);
        }

        /// <summary>
        /// Read the role document
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        public override TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {            
            // Stays FAIL when the file cannot be opened for a reason other than
            // FileNotFoundException, or when parsing returns false.
            TStatus status = TStatus.FAIL;            
            // A null or empty path yields FILE_NOT_FOUND without touching the disk.
            string strRolePath =RoleHelper.UniqueInstance().GetScreenRolePath(EquipmentType, RoleType);
            if (string.IsNullOrEmpty(strRolePath))
            {
                status = TStatus.FILE_NOT_FOUND;                
            }
            else
            {
                FileStream stream = null;                
                try
                {
                    stream = File.OpenRead(strRolePath);
                }
                catch (FileNotFoundException)
                {
                    status = TStatus.FILE_NOT_FOUND;
                }
                catch (Exception)
                {
                }
                if (stream != null)
                {
                    // The stream overload also writes a bool into a_eventArgs.Result. The block
                    // below runs afterwards and replaces it with this TStatus unless cancellation
                    // is pending.
                    if (ReadRoleDocument(a_backgroundWorker, a_eventArgs, stream))
                    {
                        status = TStatus.OK;
                    }
                    stream.Close();
                }
            }

            // Reports to the worker only when both worker and arguments are given. A pending
            // cancellation sets Cancel and leaves Result as it was.
            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;                    
                }
            }
            return status;                   
        }

        /// <summary>
        /// Throws NotImplementedException, so callers cannot write UC800 screen roles.
        /// </summary>
        public override TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            throw new NotImplementedException("Method is not implemented for UC800");
        }
        /// <summary>
        /// Convenience function to be called when the role needs to updated in a steam object
        /// </summary>
        /// <returns></returns>
        public override bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            // Returns false for a null stream or malformed XML. Other exceptions raised while
            // loading groups, such as a FormatException from a non-integer AccessLevel, reach the
            // caller.
            bool blnSuccess = false;
            if (a_Stream != null)
            {
                try
                {
                    FileStream lFileStream = a_Stream as FileStream;

                    XmlDocument Doc = new XmlDocument();
                    // With no resolver, DTDs and external entities referenced by the file are not
                    // fetched.
                    Doc.XmlResolver = null;

                    Doc.Load(a_Stream);

                    // Only direct group children of the root are read, in document order. A
                    // keyword repeated in a later group finds its RoleInfo already registered and
                    // does not add another.
                    XmlNodeList list = Doc.DocumentElement.SelectNodes(ELE_GROUP);
                    if (list.Count > 0)
                    {
                        foreach (XmlNode node in list)
                        {
                            LoadGroup(node);
                        }
                    }

                    // RoleFileName is recorded only for file streams, and only after every group
                    // has loaded.
                    if (lFileStream != null)
                    {
                        RoleFileName = System.IO.Path.GetFileName(lFileStream.Name);
                    }
                    blnSuccess = true;
                }
                catch (XmlException)
                {
                    blnSuccess = false;
                }
            }

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = blnSuccess;
                }
            }

            return blnSuccess;
        }

        /// <summary>
        /// Builds one RoleGroupItem from a group element and adds it to the role, unless filtering
        /// by the reference equipment role left it empty.
        /// </summary>
        private void LoadGroup(XmlNode a_GroupNode)
        {
            RoleGroupItem groupItem = new RoleGroupItem();

            if (a_GroupNode.Attributes[ATTR_NAME] != null)
            {
                groupItem.Name = a_GroupNode.Attributes[ATTR_NAME].Value;
            }
            // Every group gets order -1; no order is read from the XML.
            groupItem.Order = -1;

            if (a_GroupNode.Attributes[ATTR_ACCESSLEVEL] != null)
            {
                // XmlConvert.ToInt32 parses culture-independently and throws FormatException on
                // non-integer text.
                groupItem.AccessLevel = XmlConvert.ToInt32(a_GroupNode.Attributes[ATTR_ACCESSLEVEL].Value);
            }

            //Read the keywords in this group
            XmlNodeList list = a_GroupNode.SelectNodes(ELE_KEYWORD);
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    // Reset for each keyword, so a keyword without a uri attribute registers a
                    // RoleInfo with a null Uri instead of inheriting the previous keyword's uri.
                    string strUri = null;
                    RoleItem roleItem = GetRoleItem(node, ref strUri);
                    if (roleItem != null)
                    {
                        string strRoleKey = roleItem.RoleKey;
                        // With no reference equipment role, every named keyword is kept. It gets a
                        // RoleInfo with its own uri unless HasRoleKey already reports the key.
                        if (ReferenceEquipmentRole == null)
                        {
                            groupItem.RoleItems.Add(strRoleKey, roleItem);
                            if (!HasRoleKey(strRoleKey))
                            {
                                RoleInfo info = new RoleInfo(strRoleKey);
                                info.Uri = strUri;
                                AddRole(info);
                            }
                        }
                        else if (ReferenceEquipmentRole.HasRoleKey(strRoleKey))//and effective
                        {
                            // With a reference role, keywords it lacks are dropped. Kept ones copy
                            // the RoleInfo for the keyword and for each override key from the
                            // reference role, so the uri attribute in the screen XML is not used.
                            CopyRoleInfoFromEquipmentRole(strRoleKey);
                            //copy over role key from equipment role
                            if (roleItem.OverrideItem != null)
                            {
                                CopyRoleInfoFromEquipmentRole(roleItem.OverrideItem.OverrideKey);
                                CopyRoleInfoFromEquipmentRole(roleItem.OverrideItem.OverrideValKey);
                                CopyRoleInfoFromEquipmentRole(roleItem.OverrideItem.OverrideTimeRemainingKey);
                            }
                            groupItem.RoleItems.Add(roleItem.RoleKey, roleItem);
                        }
                    }
                }
            }
            // Example: with a reference role, a group whose three keywords are all unknown to it
            // keeps an empty RoleItems and is not added. Without a reference role, even an empty
            // group is added.
            if (ReferenceEquipmentRole == null || groupItem.RoleItems.Count > 0)
            {
                AddRoleGroup(groupItem);
            }        
        }

        /// <summary>
        /// Copy the role info from equipment roles
        /// </summary>
        /// <param name="a_strRoleKey"></param>
        private void CopyRoleInfoFromEquipmentRole(string a_strRoleKey)
        {
            // Does nothing for a missing reference role, a null or empty key, a key the reference
            // role lacks, or a key already registered here, so a repeated override key is copied
            // once.
            if (ReferenceEquipmentRole == null || string.IsNullOrEmpty(a_strRoleKey))
            {
                return;
            }

            if (ReferenceEquipmentRole.HasRoleKey(a_strRoleKey) && !HasRoleKey(a_strRoleKey))
            {
                 // Adds a new RoleInfo built from the reference role's entry, not the entry
                 // itself.
                 RoleInfo roleInfo = new RoleInfo(ReferenceEquipmentRole.GetRole(a_strRoleKey));
                 AddRole(roleInfo);
            }
        }
        /// <summary>
        /// Gets the role item
        /// </summary>
        /// <param name="a_KeywordNode"></param>
        /// <returns></returns>
        private RoleItem GetRoleItem(XmlNode a_KeywordNode, ref string a_Uri)
        {
            // A keyword without a name attribute returns null, and LoadGroup skips it.
            if (a_KeywordNode.Attributes[ATTR_NAME] == null)
            {
                return null;
            }
            //Handling of keyword atrributes
            RoleItem roleItem = new RoleItem(a_KeywordNode.Attributes[ATTR_NAME].Value);
            if (a_KeywordNode.Attributes[ATTR_DEFAULT] != null)
            {
                roleItem.DefaultValue = a_KeywordNode.Attributes[ATTR_DEFAULT].Value;
            }
            if (a_KeywordNode.Attributes[ATTR_UNITOFDEFAULT] != null)
            {
                roleItem.UnitsOfDefault = a_KeywordNode.Attributes[ATTR_UNITOFDEFAULT].Value;
            }
            if (a_KeywordNode.Attributes[ATTR_URI] != null)
            {
                // a_Uri is written only when the attribute exists; otherwise the caller's value is
                // left unchanged.
                a_Uri = a_KeywordNode.Attributes[ATTR_URI].Value;
            }

            //Handling of override attributes
            if (a_KeywordNode.HasChildNodes)
            {
                // Only the first override child is read, and any further override elements are
                // ignored.
                XmlNodeList overrideList = a_KeywordNode.SelectNodes(ELE_OVERRIDE);
                if (overrideList.Count > 0)
                {
                    LoadOverrideInfo(roleItem, overrideList[0]);
                }
            }
            return roleItem;
        }

        /// <summary>
        /// Loads the override information from the node into role item
        /// </summary>
        /// <param name="a_RoleItem"></param>
        /// <param name="a_OverrideNode"></param>
        private void LoadOverrideInfo(RoleItem a_RoleItem, XmlNode a_OverrideNode)
        {
            string strOverrideKey = null;
            string strValKey = null;
            string strTimeRemainingKey = null;

            if (a_OverrideNode.Attributes[ATTR_OVERRIDEKEY] != null)
            {
                strOverrideKey = a_OverrideNode.Attributes[ATTR_OVERRIDEKEY].Value;
            }

            if (a_OverrideNode.Attributes[ATTR_VALUEKEY] != null)
            {
                strValKey = a_OverrideNode.Attributes[ATTR_VALUEKEY].Value;
            }

            if (a_OverrideNode.Attributes[ATTR_TIMEREMAININGKEY] != null)
            {
                strTimeRemainingKey = a_OverrideNode.Attributes[ATTR_TIMEREMAININGKEY].Value;
            }

            // An override item is attached only when at least one of the three keys is non-empty,
            // and missing keys stay null in it. Example: only overrideKey="K" gives OverrideKey
            // "K" with the other two null.
            if (!string.IsNullOrEmpty(strOverrideKey) || !string.IsNullOrEmpty(strValKey) || !string.IsNullOrEmpty(strTimeRemainingKey))
            {
                RoleOverrideItem overrideItem = new RoleOverrideItem();
                overrideItem.OverrideKey = strOverrideKey;
                overrideItem.OverrideValKey = strValKey;
                overrideItem.OverrideTimeRemainingKey = strTimeRemainingKey;
                a_RoleItem.OverrideItem = overrideItem;
            }
        }

        #endregion

        /// <summary>
        /// Write the role document
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        public override bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            // Throws NotImplementedException, like the path-based write.
            throw new NotImplementedException("Method is not implemented for UC800");
        }
    }
}
