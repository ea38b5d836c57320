/*
 * Builds named role groups for a chiller by reading a role XML file from the application's
 * Roles\UC800 folder and, when the controller reports equipment variables, merging those variables
 * in. Each public ReadRoleDocument first asks the controller for its variable list under
 * /evox/var/, and turns each variable href into a role item whose location is that URI plus the
 * href. The file is then parsed keyword by keyword. With no equipment items, the file's own uri is
 * used; otherwise a keyword is kept only if the controller has a variable of that name, and it
 * takes its location from that variable. Parsed groups accumulate in m_roleGroups across calls,
 * and RoleGroups hands out deep copies of them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using ToBIX;

namespace OPSupport.App
{
    internal class AppRoleManager : AppBase
    {
        #region Constants

        /// <summary>
        /// Groups keyed by group name and shared by every read on this instance. A name already
        /// present is never replaced, so for each name the first document read wins. RoleGroups
        /// locks this dictionary while copying it.
        /// </summary>
        private readonly Dictionary<string, RoleGroup> m_roleGroups = new Dictionary<string, RoleGroup>();
        public AppRoleManager()
        {

        }

        // Full uri to be appended with relative uri
        private static readonly string CHILLER_EQUIPMENT_ROLE_URI = "/evox/var/";

        #endregion
        
        #region Public Functions

        /// <summary>
        /// Maps a role type to its file name for the Chiller device type only. Any other device
        /// type, or a role type with no case, gives null, and ReadRoleDocument_Local then returns
        /// Fail without opening a file. The Duplex and CVR role types pick their own files but go
        /// through the same parsing.
        /// </summary>
        private static string GetLocalRoleName(AppRole.RoleType a_roleType, AppRole.DeviceType a_deviceType)
        {
            string roleFileName;

            if(a_deviceType == AppRole.DeviceType.Chiller)
            {
                switch (a_roleType)
                {
                    case AppRole.RoleType.Status:
                        roleFileName = "ChillerStatusRole.xml";
                        break;
                    case AppRole.RoleType.Setpoints:
                        roleFileName = "ChillerSetpointRole.xml";
                        break;
                    case AppRole.RoleType.PurgeSetting:
                        roleFileName = "ChillerPurgeRole.xml";
                        break;
                    case AppRole.RoleType.FeatureSettings:
                        roleFileName = "ChillerFeatureSettingsRole.xml";
                        break;
                    case AppRole.RoleType.ASHRAEReport:
                        roleFileName = "ChillerAshraeReportRole.xml";
                        break;
                    case AppRole.RoleType.DuplexStatus:
                        roleFileName = "DuplexChillerStatusRole.xml";
                        break;
                    case AppRole.RoleType.DuplexSetpoints:
                        roleFileName = "DuplexChillerSetpointRole.xml";
                        break;
                    case AppRole.RoleType.DuplexFeatureSettings:
                        roleFileName = "DuplexChillerFeatureSettingsRole.xml";
                        break;
                    case AppRole.RoleType.DuplexPurgeSetting:
                        roleFileName = "DuplexChillerPurgeRole.xml";
                        break;
                    case AppRole.RoleType.DuplexASHRAEReport:
                        roleFileName = "DuplexAshraeReportRole.xml";
                        break;
                //CVR Start
                    case AppRole.RoleType.CVRStatus:
                        roleFileName = "CVRChillerStatusRole.xml";
                        break;
                    case AppRole.RoleType.CVRSetpoints:
                        roleFileName = "CVRChillerSetpointRole.xml";
                        break;
                    case AppRole.RoleType.CVRFeatureSettings:
                        roleFileName = "CVRChillerFeatureSettingsRole.xml";
                        break;
                    case AppRole.RoleType.CVRPurgeSetting:
                        roleFileName = "CVRChillerPurgeRole.xml";
                        break;
                    case AppRole.RoleType.CVRASHRAEReport:
                        roleFileName = "CVRAshraeReportRole.xml";
                        break;
                //CVR End

                    default:
                        roleFileName = null;
                        break;
                }
            }
            else
            {
                roleFileName = null;
            }

            return roleFileName;
        }

        /// <summary>
        /// Returns a cloned readonly list of all the roles
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<RoleGroup> RoleGroups
        {
            get
            {
                // Each group is deep-copied under the lock, so callers can change the returned
                // groups without touching m_roleGroups. Before any read the list is empty.
                List<RoleGroup> roleGroups = new List<RoleGroup>();

                lock (m_roleGroups)
                {
                    foreach (KeyValuePair<string, RoleGroup> pair in m_roleGroups)
                    {
                        roleGroups.Add(pair.Value.DeepCopy());
                    }
                }

                return new ReadOnlyCollection<RoleGroup>(roleGroups);
            }
        }

        /// <summary>
        /// Reads the controller's equipment role first and ignores its status. On any failure that
        /// group comes back empty, so the file is parsed without merging rather than the whole call
        /// failing.
        /// </summary>
        public TStatus ReadRoleDocument(string a_serverAddress,
            AppRole.RoleType a_roleType, AppRole.DeviceType a_deviceType)
        {
            // Passed as null so ReadEquipmentRoleForChiller creates a fresh, empty group for this
            // call only.
            RoleGroup equipmentRolegrp = null;

            ReadEquipmentRoleForChiller(a_serverAddress, ref equipmentRolegrp);

            return ReadRoleDocument_Local(a_roleType, a_deviceType, equipmentRolegrp);
        }

        /// <summary>
        /// Reads the device specific as well as equipment role
        /// </summary>
        /// <param name="a_serverAddress"></param>
        /// <param name="a_roleType"></param>
        /// <returns></returns>
        public TStatus ReadRoleDocument(string a_serverAddress, string a_RoleDoc)
        {
            // Same flow as the overload above, but the caller names the role file directly instead
            // of going through GetLocalRoleName; a null name yields Fail.
            RoleGroup equipmentRolegrp = null;

            ReadEquipmentRoleForChiller(a_serverAddress, ref equipmentRolegrp);

            return ReadRoleDocument_Local(a_RoleDoc, equipmentRolegrp);
        }

        /// <summary>
        /// Reads the Equipment Role of the chiller from the controller
        /// </summary>
        public TStatus ReadEquipmentRole(string a_serverAddress, ref RoleGroup equipmentRoleGroup)
        {
            // the code may need to change based on if equipment has multiple roles as in air handler equipment.
            return ReadEquipmentRoleForChiller(a_serverAddress, ref equipmentRoleGroup);
        }

        /// <summary>
        /// used in local file case
        /// </summary>
        /// <param name="a_roleType"></param>
        /// <param name="a_deviceType"></param>
        /// <param name="a_equipmentRole"></param>
        /// <returns></returns>
        private TStatus ReadRoleDocument_Local(AppRole.RoleType a_roleType, AppRole.DeviceType a_deviceType, RoleGroup a_equipmentRole)
        {
            string roleFileName = GetLocalRoleName(a_roleType, a_deviceType);
            return ReadRoleDocument_Local(roleFileName, a_equipmentRole);
        }

        /// <summary>
        /// Returns OK once the file has been read to its end, even if no group or item was added,
        /// and Fail only when a_RoleFile is null. The parser expects each group element to be
        /// followed by its keyword elements, and each keyword may be followed by override elements
        /// that belong to it.
        /// </summary>
        private TStatus ReadRoleDocument_Local(string a_RoleFile, RoleGroup a_equipmentRole)
        {
            TStatus status = TStatus.Fail;
            bool ShouldDoMerge = true;

            // Merging is off when the controller gave no variables, and a failed controller read
            // also leads here because the caller's group is then empty.
            if (a_equipmentRole == null || a_equipmentRole.RoleItems.Count <= 0)
            {
                ShouldDoMerge = false;
            }

            if (a_RoleFile != null)
            {
                XmlTextReader xtr = new XmlTextReader(System.Windows.Forms.Application.StartupPath +
                    "\\Roles\\UC800\\" + a_RoleFile);
                // With no resolver, external references in the file, such as a DTD, are not
                // fetched.
                xtr.XmlResolver = null;

                // group is the group being filled; roleItem is the last keyword item, to which a
                // following override element attaches.
                RoleGroup group = null;
                RoleItem roleItem = null;

                while (xtr.Read())
                {
                    if (xtr.NodeType == XmlNodeType.Element)
                    {
                        if (xtr.Name == "group")
                        {
                            // A new group ends the previous keyword, so an override that comes
                            // right after a group element is ignored.
                            roleItem = null;;

                            // A group is stored only when the next group element starts, or after
                            // the loop for the last one. A group whose name is already in
                            // m_roleGroups is dropped together with its items.
                            if (group != null && !m_roleGroups.ContainsKey(group.Name))
                            {
                                m_roleGroups.Add(group.Name, group);
                            }

                            group = new RoleGroup();
                            group.Name = xtr.GetAttribute("name");

                            string strAccessLevel = xtr.GetAttribute("AccessLevel");
                            if (!string.IsNullOrEmpty(strAccessLevel))
                            {
                                // Convert.ToInt32 throws FormatException for a non-numeric
                                // AccessLevel. When the attribute is absent or empty, AccessLevel
                                // is left unset.
                                group.AccessLevel = Convert.ToInt32(strAccessLevel);
                            }
                        }
                        else if (xtr.Name == "keyword")
                        {
                            RoleItem item = null;

                            string name = xtr.GetAttribute("name");
                            string uri = xtr.GetAttribute("uri");
                            string defaultVal = xtr.GetAttribute("default");
                            string units = xtr.GetAttribute("UnitOfDefault");

                            // Without merging, every keyword becomes an item. Its location,
                            // default and unit are taken only when the file gives a non-empty uri,
                            // so a keyword without a uri yields an item with just its name.
                            if (!ShouldDoMerge)
                            {
                                item = new RoleItem(name);

                                if (!string.IsNullOrEmpty(uri))
                                {
                                    item.RelativeLocation = uri;
                                    item.DefaultValue = defaultVal;
                                    item.UnitsOfDefault = units;
                                }
                            }
                            else
                            {
                                // With merging, a keyword whose name matches no controller
                                // variable yields no item. Example: a keyword named x/ matching
                                // controller href x/ gets location /evox/var/x/, and a keyword
                                // with no matching href is dropped.
                                if (a_equipmentRole != null && a_equipmentRole.RoleItems.ContainsKey(name))
                                {
                                    RoleItem eqRoleItem = a_equipmentRole.RoleItems[name];

                                    item = new RoleItem(name);
                                    item.RelativeLocation = eqRoleItem.RelativeLocation;
                                    // The default value and unit always come from the file, even
                                    // when merging.
                                    item.DefaultValue = defaultVal;                                    
                                    item.UnitsOfDefault = units;
                                }
                            }

                            // A keyword that comes before any group element is not stored, yet it
                            // still becomes roleItem below.
                            if (item != null && group != null)
                            {
                                if (!group.RoleItems.ContainsKey(item.RoleKey))
                                {
                                    group.RoleItems.Add(item.RoleKey, item);
                                }
                                else
                                {
                                    // On a duplicate key the first item stays in the group. The
                                    // second is only reported to the console, but it still becomes
                                    // roleItem.
                                    Console.WriteLine("Duplicate URI found = {0}", item.RoleKey);
                                }
                            }

                            // Null when the keyword was skipped, so override elements under a
                            // dropped keyword are ignored.
                            roleItem = item;
                        }
                        else if (xtr.Name == "override" && roleItem != null)
                        {
                            // Overrides are resolved only when merging, since their URIs come from
                            // the controller's variables.
                            if (ShouldDoMerge && a_equipmentRole != null)
                            {
                                // GetXmlAttrib returns null for a missing attribute and leaves the
                                // reader on the element.
                                string eqoverrideKey = GetXmlAttrib(xtr, "overrideKey");

                                // The whole override is skipped unless its overrideKey is a known
                                // variable. The time-remaining and value keys are optional, and
                                // each URI stays unset when its key is missing or unknown.
                                if (a_equipmentRole.RoleItems.ContainsKey(eqoverrideKey))
                                {
                                    RoleOverrideItem overrideItem = new RoleOverrideItem();
                                    overrideItem.OverrideKey = eqoverrideKey;
                                    if (!string.IsNullOrEmpty(overrideItem.OverrideKey) &&
                                        a_equipmentRole.RoleItems.ContainsKey(overrideItem.OverrideKey))
                                    {
                                        overrideItem.OverrideUri = a_equipmentRole.RoleItems[overrideItem.OverrideKey].RelativeLocation;
                                    }

                                    overrideItem.OverrideTimeRemainingKey = GetXmlAttrib(xtr, "timeRemainingKey");
                                    if (!string.IsNullOrEmpty(overrideItem.OverrideTimeRemainingKey) &&
                                        a_equipmentRole.RoleItems.ContainsKey(overrideItem.OverrideTimeRemainingKey))
                                    {
                                        overrideItem.OverrideTimeRemainingUri = a_equipmentRole.RoleItems[overrideItem.OverrideTimeRemainingKey].RelativeLocation;
                                    }

                                    overrideItem.OverrideValKey = GetXmlAttrib(xtr, "valueKey");
                                    if (!string.IsNullOrEmpty(overrideItem.OverrideValKey) &&
                                        a_equipmentRole.RoleItems.ContainsKey(overrideItem.OverrideValKey))
                                    {
                                        overrideItem.OverrideValUri = a_equipmentRole.RoleItems[overrideItem.OverrideValKey].RelativeLocation;
                                    }

                                    // A later override element under the same keyword replaces
                                    // this one.
                                    roleItem.OverrideItem = overrideItem;
                                }
                            }
                        }
                    }
                }
                xtr.Close();

                // The last group has no following group element to store it, so it is added here.
                if (group != null)
                {
                    if (!m_roleGroups.ContainsKey(group.Name))
                    {
                        m_roleGroups.Add(group.Name, group);
                    }                    
                }

                status = TStatus.OK;
            }

            return status;
        }

        /// <summary>
        /// Returns the role group list out of the role obtained through reading the controller
        /// </summary>
        /// <param name="a_serverAddress"></param>
        /// <param name="equipmentRole"></param>
        /// <returns></returns>
        private TStatus ReadEquipmentRoleForChiller(string a_serverAddress,
           ref RoleGroup a_equpmentRoleGroup)
        {
            // the code may need to change based on if equipment has multiple roles as in air handler equipment.

            if (a_equpmentRoleGroup == null)
            {
                // Created only when the caller passed null. A group the caller supplies keeps its
                // items, and the controller's variables are added to it.
                a_equpmentRoleGroup = new RoleGroup(); // the blade is empty blade not a null blade! 
            }

            // Build the equipment role for the Chiller .
            
            // Make extra Request to get equipment Role
            AppObjectRead equipmentRoleReadObj = new AppObjectRead();
            equipmentRoleReadObj.ServerAddress = a_serverAddress;
            // The single read of /evox/var/ goes over this object's communication link from
            // AppBase.
            equipmentRoleReadObj.CommunicationLink = CommunicationLink;
            equipmentRoleReadObj.AddObject(CHILLER_EQUIPMENT_ROLE_URI);
            TStatus status = equipmentRoleReadObj.Read();

            // Fill the role items details from the smart data object
            if (status != TStatus.OK)
                return status;

            // The request as a whole can succeed while the /evox/var/ object itself reports an
            // error. Both failures return before any item is added, so the group stays as it was.
            if (equipmentRoleReadObj.HasError(CHILLER_EQUIPMENT_ROLE_URI))
            {
                return TStatus.Fail;
            }

            TSmartValue smartVal = equipmentRoleReadObj.GetObjectSmartValue(CHILLER_EQUIPMENT_ROLE_URI);

            // check for the tag "variables" OR tag "EvoxUnNamed2"
            // eaither one of the tags will exists depending upon the Content-Concept type.
            TSmartValue level1GroupData = null;
            if (smartVal.Contains("variables"))
            {
                level1GroupData = smartVal.GetSmartValue("variables");
            }
            else if (smartVal.Contains("EvoxUnNamed2"))
            {
                level1GroupData = smartVal.GetSmartValue("EvoxUnNamed2");
            }
            // If neither child exists, the method still returns OK with no items added, which
            // turns merging off for the caller.
            if (level1GroupData != null)
            {
                // Get the Individual variables.
                foreach (TSmartValue level2GroupData in level1GroupData.ConstituantSmartValues.Values)
                {
                    // Each variable's href is both the item key and the suffix of its location: an
                    // href of x/ gives key x/ and location /evox/var/x/. Variables without an href
                    // are skipped.
                    string href = level2GroupData.InstanceMetadata.Href;

                    if (href != null)
                    {
                        RoleItem item = new RoleItem(href);
                        item.RoleKey = href;
                        item.RelativeLocation = CHILLER_EQUIPMENT_ROLE_URI + href;

                        a_equpmentRoleGroup.RoleItems.Add(href, item);
                    }
                }
            }

            return status;
        }
        #endregion

        #region Utility Functions

        /// <summary>
        /// Gets the xml attribute and moves back to the current element
        /// </summary>
        /// <param name="a_reader"></param>
        /// <param name="a_strAttrib"></param>
        /// <returns></returns>
        private static string GetXmlAttrib(XmlReader a_reader,
            string a_strAttrib)
        {
            // Returns null when the attribute is absent. Either way the reader ends on the
            // element, so later calls and the parse loop start from the same node.
            string strRetVal = null;

            // Move to the required attribute
            if (a_reader.MoveToAttribute(a_strAttrib))
                strRetVal = a_reader.Value;

            // Move back to the element
            a_reader.MoveToElement();

            return strRetVal;
        }
        #endregion
    }
}
