/*
 * Keeps a list of EquipmentRole documents, lets callers find or remove them by equipment type,
 * name or Melremex id using exact ordinal matches, and stores them all as one XML file whose root
 * element is "roles". To read, the file "equipment.role" of type "cfg" is copied from the device
 * into memory. Each "role" element is cut out into its own stream and parsed by a new
 * EquipmentRole, which is then appended to the list. To write, this class puts the XML declaration
 * and the "roles" tags around fragments that each role writes straight into the same stream, and
 * the result is sent to the device. The server address is kept on the collection and passed down
 * to every role so that their device reads use it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.ServiceProcess;
using System.ComponentModel;
using TOPKernel;
using TOPBase;
using System.IO;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using System.Xml;
using System.Linq;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Summary description for EquipmentRoleCollection.cs
    /// </summary>
    public class EquipmentRoleCollection : OPSupport.App.AppBase, IEquipmentRoleCollection, IRolePersistence
    {
        #region Private Const
        /// <summary>
        /// Written as the first line by the stream writers, because each EquipmentRole writes only
        /// a fragment with no declaration of its own.
        /// </summary>
        private const string XML_VERSION = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

        private const string ELE_ROLES = "roles";
        /// <summary>
        /// Must match the element name each EquipmentRole writes, since the reader selects the
        /// root's children by this name.
        /// </summary>
        private const string ELE_ROLE = "role";
        
        
        /// <summary>
        /// Read from each role element before parsing, because EquipmentRole's own reader takes the
        /// name and Melremex id from the element but gets its type only from its constructor.
        /// </summary>
        private const string ATTR_EQUIP_TYPE = "equipmentType";
        #endregion

        #region Private Fields
        /// <summary>
        /// Roles are kept in the order they were added, and AddRole does not reject duplicates, so
        /// several entries can share a type, name or id.
        /// </summary>
        private List<EquipmentRole> m_equipmentRoles = new List<EquipmentRole>();

        private List<EquipmentRole> m_KeylessPoints = new List<EquipmentRole>();
        #endregion

        #region Constructor
        /// <summary>
        /// This device type is given to every EquipmentRole created while reading a role file.
        /// </summary>
        public EquipmentRoleCollection(DeviceType a_DeviceType)
        {
            _DeviceType = a_DeviceType;
        }

        public EquipmentRoleCollection()
        {
        }
        #endregion

        #region Constants
        /// <summary>
        /// File type and file name used by the overloads with no stream argument, both to fetch the
        /// file from the device and to send it.
        /// </summary>
        private const string UC400_EQUIP_ROLE_FILE_TYPE = "cfg";
        private const string UC400_EQUIP_ROLE_FILE = "equipment.role";
        #endregion

        #region Properties

        public virtual List<IRole> AllRoles
        {
            get
            {
                // A new list is built on every call, so adding to or removing from the result
                // leaves the collection unchanged, but the role objects themselves are shared.
                List<IRole> roleList = new List<IRole>();
                roleList.AddRange(m_equipmentRoles.ToArray());

                return roleList;
            }
        }
        #endregion

        #region Get Methods
        //1. Just to make this aligned at the high level with EquipmentRoleCollection, we need to present a translate
        //microapp concepts toEquipmentRolecollection concepts
        //MicroApp: Cabinet Style - EquipmentRoleCollection: EquipmentType.
        public virtual List<IRole> GetByEquipmentType(string a_strEquipmentType)
        {
            // The match is ordinal and case-sensitive, so "VAV" does not find "vav". A null
            // argument matches roles whose type is null, because CompareOrdinal(null, null) is 0,
            // but it does not match roles whose type is empty.
            List<IRole> roleList = new List<IRole>();

            foreach (EquipmentRole er in m_equipmentRoles)
            {
                if (String.CompareOrdinal(a_strEquipmentType, er.EquipmentType) == 0)
                {
                    roleList.Add(er);
                }
            }

            return roleList;

        }

        public virtual List<IRole> GetByEquipmentName(string a_strEquipmentName)
        {
            // Same exact ordinal match as GetByEquipmentType, applied to EquipmentName.
            List<IRole> roleList = new List<IRole>();

            foreach (EquipmentRole er in m_equipmentRoles)
            {
                if (String.CompareOrdinal(a_strEquipmentName , er.EquipmentName) == 0)
                {
                    roleList.Add(er);
                }
            }

            return roleList;
        }

        public virtual List<IRole> GetByMelremexID(string a_strMelremexID)
        {
            // Same exact ordinal match, applied to the Melremex id (the "build/hash" string that
            // EquipmentRole sets).
            List<IRole> roleList = new List<IRole>();

            foreach (EquipmentRole er in m_equipmentRoles)
            {
                if (String.CompareOrdinal(a_strMelremexID, er.MelremexId) == 0)
                {
                    roleList.Add(er);
                }
            }

            return roleList;
        }

        #endregion

        #region Add Methods
        public virtual bool AddRole(IRole a_EquipmentRole)
        {
            bool bRetVal = false;
            // A null role returns false without throwing, while a role of any other IRole type
            // throws. The same instance can be added twice.
            if (a_EquipmentRole != null)
            {
                EquipmentRole er = a_EquipmentRole as EquipmentRole;
                if (er == null)
                {
                    throw new ArgumentException("Only Equipment role is allowed to be added.");
                }

                m_equipmentRoles.Add(er);
                bRetVal = true;
            }

            return bRetVal;
        }
        #endregion

        #region Remove Methods
        public virtual bool ClearAll()
        {
            // Empties only the role list. The server address stays as it is.
            m_equipmentRoles.Clear();

            return true;
        }

        public virtual bool Remove(IRole a_equipmentRole)
        {
            bool bRetVal = false;
            if (a_equipmentRole != null)
            {
                EquipmentRole newRole = a_equipmentRole as EquipmentRole;
                // Any other IRole type throws, and a null argument returns false.
                EquipmentRole removeRole = null;

                if (newRole == null)
                {
                    throw new ArgumentException("Only Equipment role is allowed to be removed.");
                }

                //Still need to loop to find the one to be removed since
                //EquipmentRole.Equal() can be overridden to be something other than Reference Comparison
                foreach (EquipmentRole roledoc in m_equipmentRoles)
                {
                    // The loop stops at the first match, so only one entry is removed even if the
                    // same role was added twice.
                    if (roledoc == newRole)
                    {
                        removeRole = roledoc;
                        break;
                    }
                }
               
                if (removeRole != null)
                {
                    m_equipmentRoles.Remove(removeRole);
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Remove exactly EquipmentType Role document.  No ToLower/ToUpper handling.
        /// </summary>
        /// <param name="a_strEquipmentType"></param>
        /// <returns></returns>
        public virtual bool RemoveByEquipmentType(string a_strEquipmentType)
        {
            // Matches are gathered first and removed afterwards, because removing from the list
            // inside the foreach over it would throw. Unlike GetByEquipmentType, a null argument
            // removes nothing and returns false.
            bool bRetVal = false;
            if (a_strEquipmentType != null)
            {
                List<EquipmentRole> removeRoleList = new List<EquipmentRole>();

                foreach (EquipmentRole er in m_equipmentRoles)
                {
                    if (String.CompareOrdinal(er.EquipmentType, a_strEquipmentType) == 0)
                    {
                        removeRoleList.Add(er);
                    }
                }

                if (removeRoleList.Count > 0)
                {
                    foreach (EquipmentRole er in removeRoleList)
                    {
                        m_equipmentRoles.Remove(er);
                    }
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        public virtual bool RemoveByEquipmentName(string a_strEquipmentName)
        {
            // Same two-pass removal as RemoveByEquipmentType. A null name returns false.
            bool bRetVal = false;
            if (a_strEquipmentName != null)
            {
                List<EquipmentRole> removeRoleList = new List<EquipmentRole>();

                foreach (EquipmentRole er in m_equipmentRoles)
                {
                    if (String.CompareOrdinal(er.EquipmentName, a_strEquipmentName) == 0)
                    {
                        removeRoleList.Add(er);
                    }
                }

                if (removeRoleList.Count > 0)
                {
                    foreach (EquipmentRole er in removeRoleList)
                    {
                        m_equipmentRoles.Remove(er);
                    }
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        public virtual bool RemoveByMelremexID(string a_strMelremexID)
        {
            // Same two-pass removal as RemoveByEquipmentType. A null id returns false.
            bool bRetVal = false;
            if (a_strMelremexID != null)
            {
                List<EquipmentRole> removeRoleList = new List<EquipmentRole>();

                foreach (EquipmentRole er in m_equipmentRoles)
                {
                    if (String.CompareOrdinal(er.MelremexId, a_strMelremexID) == 0)
                    {
                        removeRoleList.Add(er);
                    }
                }

                if (removeRoleList.Count > 0)
                {
                    foreach (EquipmentRole er in removeRoleList)
                    {
                        m_equipmentRoles.Remove(er);
                    }
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        #endregion

        public virtual void SetServerAddress(string a_Address)
        {
            // Stored here so that roles created later by ReadRoleDocument receive it, and also
            // pushed into every existing role.
            ServerAddress = a_Address;

            if (m_equipmentRoles != null && m_equipmentRoles.Count > 0)
            {
                foreach (EquipmentRole role in m_equipmentRoles)
                {
                    ((IRole)role).SetServerAddress(a_Address);
                }
            }
        }

        public virtual string GetServerAddress()
        {
            return ServerAddress;
        }

        /// <summary>
        /// Implement ReadRoleDocument using GetFileFromDevice method in AppFileTransfer class.
        /// The equipment role file is fetched from the device and read into this collection.
        /// </summary>
        /// <param name="a_backgroundWorker"></param>
        /// <param name="a_eventArgs"></param>
        /// <returns></returns>
        public virtual TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.NotOK;

            //1. Request file from device
            AppFileTransfer afr = new AppFileTransfer();
            afr.ServerAddress = this.ServerAddress;

            MemoryStream ms = new MemoryStream();
            // The whole device file is copied into memory before any parsing starts.
            status = afr.GetFileFromDevice(UC400_EQUIP_ROLE_FILE, UC400_EQUIP_ROLE_FILE_TYPE, ms);
            if (status == TStatus.OK)
            {
                // Rewinds so parsing starts at the first byte, whatever position the transfer left
                // the stream at.
                ms.Position = 0;
                // The worker arguments are passed as null so the inner call does not set Result or
                // Cancel. This method sets them itself below.
                if (ReadRoleDocument(null, null, ms))
                {
                    // Reading appends to the list without clearing it, so this pass also reaches
                    // roles that were already in the collection.
                    if (!String.IsNullOrEmpty(ServerAddress) && m_equipmentRoles.Count > 0)
                    {
                        foreach (EquipmentRole er in m_equipmentRoles)
                        {
                            ((IRole)er).SetServerAddress(ServerAddress);
                        }
                    }
                    status = TStatus.OK;
                }
                else
                {
                    status = TStatus.NotOK;
                }
            }

            //2. Close stream and release it
            ms.Close();
            ms = null;

            // When cancellation is pending, only Cancel is set and Result is left unset. Otherwise
            // Result carries the status. Every overload here follows this pattern.
            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending == true)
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

        public virtual TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.NotOK;
            
            //1. Create stream and write the .XML to this stream
            MemoryStream ms = new MemoryStream();
            // The whole document is built in memory first, so nothing is sent to the device unless
            // writing succeeds. A new MemoryStream is writable, so this call returns true.
            if (WriteRoleDocument(null, null, ms))
            {
                //2. Set specified stream's position to BEGIN - 0
                ms.Position = 0;

                //3. Send this .XML stream to device
                AppFileTransfer afr = new AppFileTransfer();
                afr.ServerAddress = this.ServerAddress;
                // The status from the transfer becomes this method's result. If the write fails,
                // the initial NotOK is kept.
                status = afr.SendFileToDevice(UC400_EQUIP_ROLE_FILE, UC400_EQUIP_ROLE_FILE_TYPE, ms);
            }

            //4. Close stream and release it
            ms.Close();
            ms = null;

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending == true)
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

        //Copy RoleContentModel - ReadRoleDocument()
        public virtual bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            bool bRetVal = false;

            if (a_Stream != null)
            {
                try
                {
                    // Only a FileStream has a name, which is used below for RoleFileName. With any
                    // other stream, RoleFileName is left unset.
                    FileStream fs = a_Stream as FileStream;

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(a_Stream);

                    // The document's last child is taken as the root, which skips a leading XML
                    // declaration or comment. Only direct "role" children of the root are read.
                    XmlNodeList nodeList = doc.ChildNodes[doc.ChildNodes.Count - 1].SelectNodes(ELE_ROLE);

                    if (nodeList.Count > 0)
                    {
                        foreach (XmlNode node in nodeList)
                        {
                            string strEquipmentType = null;
                            XmlAttribute attr = node.Attributes[ATTR_EQUIP_TYPE];
                            if (attr != null)
                            {
                                strEquipmentType = attr.Value;
                            }

                            // Each role element is serialized again to UTF-8 in its own stream,
                            // because EquipmentRole.ReadRoleDocument loads a whole document and
                            // treats its last child, here the role element, as its root.
                            string strOuterXml = node.OuterXml;
                            byte[] byteOuterXml = UTF8Encoding.UTF8.GetBytes(strOuterXml);
                            MemoryStream msOuterXml = new MemoryStream(); //Created MemoryStream object 'ms'
                            msOuterXml.Write(byteOuterXml, 0, byteOuterXml.Length);
                            msOuterXml.Position = 0;

                            // The type is null when the attribute is missing. The collection's
                            // device type goes to the role so its later device reads use it.
                            IRole role = new EquipmentRole(strEquipmentType, _DeviceType);
                            if (String.IsNullOrEmpty(ServerAddress) == false)
                            {
                                // Set before the role parses, because EquipmentRole's keyword pass
                                // checks keywords against the device only when it has a server
                                // address.
                                role.SetServerAddress(ServerAddress);
                            }

                            // A role that fails to parse is not added, and the loop goes on with
                            // the next element.
                            bRetVal = ((IRolePersistence)role).ReadRoleDocument(null, null, msOuterXml);

                            if (bRetVal)
                            {
                                //JIRA00163: Fixed bug to have EquipmentRole read from .XML not dirtied.
                                if (fs != null)
                                {
                                    role.RoleFileName = Path.GetFileName(fs.Name);
                                }

                                AddRole(role);
                            }

                            msOuterXml.Close();
                            msOuterXml = null;
                        } 

                    }
                }
                catch (XmlException)
                {
                    // Malformed outer XML makes Load throw before any role is added, so the
                    // collection is unchanged and the result is false.
                    bRetVal = false;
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

        //Copy RoleContentModel - WriteRoleDocument()
        public virtual bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
        {
            bool bRetVal = false;

            if (a_Stream.CanWrite)
            {
                // The StreamWriter is not disposed, because disposing it would close the caller's
                // stream.
                StreamWriter sw = new StreamWriter(a_Stream);
                sw.WriteLine(XML_VERSION);
                sw.WriteLine("<roles>");

                // This flush is needed because each role writes directly to a_Stream through its
                // own XmlWriter. Without it, the buffered header would land after the role
                // fragments.
                sw.Flush();

                foreach (EquipmentRole role in m_equipmentRoles)
                {
                    // EquipmentRole's writer does not close its output and writes a fragment with
                    // no declaration, so one fragment per role can follow another in the same
                    // stream.
                    role.WriteRoleDocument(null, null, a_Stream);
                }

                bRetVal = true;
                sw.WriteLine();
                // Written after the roles, so the document is well-formed only if every role
                // fragment was written fully.
                sw.WriteLine("</roles>");

                sw.Flush();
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
        /// Same layout as the three-argument overload, except that each entry of the dictionary
        /// argument becomes an XML comment before the closing tag. The key is the point and the
        /// value is its name.
        /// </summary>
        public virtual bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream, Dictionary<string, string> m_KeylessPoints)
        {
            bool bRetVal = false;

            if (a_Stream.CanWrite)
            {
                StreamWriter sw = new StreamWriter(a_Stream);
                sw.WriteLine(XML_VERSION);
                sw.WriteLine("<roles>");

                sw.Flush();

                foreach (EquipmentRole role in m_equipmentRoles)
                {

                    role.WriteRoleDocument(null, null, a_Stream);
                }

                bRetVal = true;
                sw.WriteLine();


                foreach (var pair in m_KeylessPoints.OrderBy(entry => entry.Value) // if not done already, order the results by Keyword
                            .ToDictionary(pair => pair.Key, pair => pair.Value)) //convert to dictionary
                {
                    // For example, the entry {"AV1": "Zone Temp"} gives <!-- point: "AV1" named:
                    // "Zone Temp" has no key associated with it -->.
                    sw.WriteLine("<!-- point: \"" + pair.Key + "\" named: \"" + pair.Value + "\" has no key associated with it -->");

                }

                bRetVal = true;

                sw.WriteLine("</roles>");

                sw.Flush();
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
    }
}
