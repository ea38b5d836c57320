using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

using TOPBase;
namespace OPSupport.Roles.Documents
{
	/// <summary>
	/// Holds named role groups on top of the base role document; each group's role keys are also
	/// kept as roles in the base, so adding or removing group members adds or removes those roles.
	/// </summary>
	public class GroupDocument : BaseDocument, IRoleGroup
	{

		

		/// <summary>
		/// Keyed by group name, which must be non-empty; each key maps to the item whose Name it
		/// matches when added through AddRoleGroup.
		/// </summary>
		protected Dictionary<string, RoleGroupItem> m_roleGroups = new Dictionary<string, RoleGroupItem>();

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupDocument" /> class.
		/// </summary>
		/// <param name="a_strEquipmentType">Type of the equipment.</param>
		public GroupDocument(string a_strEquipmentType) : base(a_strEquipmentType)
		{

		}
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupDocument" /> class.
		/// </summary>
		/// <param name="a_srcDoc">The a_SRC document.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public GroupDocument(GroupDocument a_srcDoc): base(a_srcDoc)
		{

			// The base constructor has already run with this argument before this check is
			// reached.
			if (a_srcDoc == null)
			{
				throw new ArgumentNullException("a_srcDoc");
			}
			if (a_srcDoc.m_roleGroups.Count > 0)
			{
				foreach (KeyValuePair<string, RoleGroupItem> kp in a_srcDoc.m_roleGroups) 
				{
					// Groups are deep-copied so edits to the copy never reach the source document.
					m_roleGroups[kp.Key] = kp.Value.DeepCopy();
				}

			}

		}


		/// <summary>
		/// Gets the list of normalized role groups added in the role
		/// </summary>
		/// <value>The role groups.</value>
		public virtual ReadOnlyCollection<RoleGroupItem> RoleGroups 
		{
			get
			{
				List<RoleGroupItem> rgi = new List<RoleGroupItem>();
				
				// Only this getter takes the lock; the editing methods change the dictionary
				// without it.
				lock (m_roleGroups)
				{
					foreach (KeyValuePair<string, RoleGroupItem> kp in m_roleGroups)
					{
						// Callers get copies, so changing a returned group does not change this
						// document; use GetRoleGroup for the live instance.
						rgi.Add(kp.Value.DeepCopy());
					}
				}
				return new ReadOnlyCollection<RoleGroupItem>(rgi);
				
			}

		}

		/// <summary>
		/// Gets the role group list.
		/// </summary>
		/// <value>The role group list.</value>
		public virtual List<string> RoleGroupList 
		{
			get 
			{
				List<string> lstRoleGroups = new List<string>();
				// Returns a new list, so callers may change it freely, but it is not ordered by
				// any group property.
				lstRoleGroups.AddRange(m_roleGroups.Keys);
				return lstRoleGroups;

			}
		}

		/// <summary>
		/// Gets the role keys for group.
		/// </summary>
		/// <param name="a_strGroupName">Name of the group.</param>
		/// <returns></returns>
		public virtual List<string> GetRoleKeysForGroup(string a_strGroupName)
		{
			List<string> lstRoleKeys = new List<string>();
			
			// An unknown group yields an empty list rather than null, which lets the group read
			// and write methods pass it on unchecked.
			if (m_roleGroups.ContainsKey(a_strGroupName))
			{
				RoleGroupItem rgi = m_roleGroups[a_strGroupName];
				lstRoleKeys.AddRange(rgi.RoleItems.Keys);

			}
			return lstRoleKeys;
		}



		/// <summary>
		/// Determines whether role group has been specified
		/// </summary>
		/// <param name="a_strGroupName">Name of the a_STR group.</param>
		/// <returns>
		///   <c>true</c> if [has role group] [the specified a_STR group name]; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool HasRoleGroup(string a_strGroupName)
		{
			// Null or empty names are rejected here, so ContainsKey is never called with null.
			return (!String.IsNullOrEmpty(a_strGroupName) && m_roleGroups.ContainsKey(a_strGroupName));
		}

		/// <summary>
		/// Determines whether the specified a_STR role member is member of Role Group specified .
		/// </summary>
		/// <param name="a_strGroupName">Name of the a_STR group.</param>
		/// <param name="a_strRoleItemName">Name of the specified member of Role Group.</param>
		/// <returns>
		///   <c>true</c> if the specified member is a member of Role Group otherwise, <c>false</c>.
		/// </returns>
		public virtual bool HasRoleItem(string a_strGroupName, string a_strRoleItemName)
		{
			// HasRoleGroup is checked first so the dictionary indexer never throws for a missing
			// group.
			return (HasRoleGroup(a_strGroupName) && !String.IsNullOrEmpty(a_strRoleItemName) && m_roleGroups[a_strGroupName].RoleItems.ContainsKey(a_strRoleItemName));
		}


		#region Editing services

		/// <summary>
		/// Adds the role group.
		/// </summary>
		/// <param name="a_RoleGroup">The a_role group.</param>
		/// <returns>if success</returns>
		public virtual bool AddRoleGroup(RoleGroupItem a_RoleGroup)
		{
			bool bAdded = false;
			// Duplicate names are refused and return false; the existing group is left unchanged.
			if (a_RoleGroup != null && !String.IsNullOrEmpty(a_RoleGroup.Name) && !HasRoleGroup(a_RoleGroup.Name))
			{
				// The group instance itself is stored, not a copy, so later changes by the caller
				// show up in this document.
				m_roleGroups.Add(a_RoleGroup.Name, a_RoleGroup);
				foreach (RoleItem ri in a_RoleGroup.RoleItems.Values)
				{
                    // A role already present is kept as is; only missing keys get a new bare
                    // RoleInfo.
                    if (!HasRoleKey(ri.RoleKey))
                    {
                        RoleInfo rri = new RoleInfo(ri.RoleKey);
                        AddRole(rri);
                    }
				}
                
				bAdded = true;
			}
			return bAdded;
		}

        /// <summary>
        /// Removes the role group.
        /// </summary>
        /// <param name="a_RoleGroupName">Name of the t_ role group.</param>
        /// <returns>
        /// if success
        /// </returns>
        public virtual bool RemoveRoleGroup(string a_RoleGroupName)
        {
            bool bSuccess = false; 
            if(HasRoleGroup(a_RoleGroupName))
            {

                // Keys are taken before the group is removed, because GetRoleKeysForGroup needs
                // the group still present.
                List<string> lstRoles = GetRoleKeysForGroup(a_RoleGroupName);


                m_roleGroups.Remove(a_RoleGroupName);

                foreach(string strRole in lstRoles)
                {
                    if(!String.IsNullOrEmpty(strRole))
                    {
                        // Every key of the group is removed as a role, even if another group also
                        // lists that key.
                        RemoveRole(strRole);
                    }
                }

                bSuccess = true;
            }

            return bSuccess;

        }
		/// <summary>
		/// Adds the role item.
		/// </summary>
		/// <param name="a_strRoleGroupName">Name of the a_STR role group.</param>
		/// <param name="a_RoleItem">The a_role item.</param>
		/// <returns>if success</returns>
		public virtual bool AddRoleItem(string a_strRoleGroupName, RoleItem a_RoleItem)
		{
			bool bAdded = false;
			// Fails for a missing group or a key already in that group; the item is keyed by its
			// RoleKey.
			if (a_RoleItem != null && !String.IsNullOrEmpty(a_strRoleGroupName) && !String.IsNullOrEmpty(a_RoleItem.RoleKey) && HasRoleGroup(a_strRoleGroupName) && !HasRoleItem(a_strRoleGroupName, a_RoleItem.RoleKey))
			{
				m_roleGroups[a_strRoleGroupName].RoleItems.Add(a_RoleItem.RoleKey, a_RoleItem);
                if (!HasRoleKey(a_RoleItem.RoleKey))
                {
                    RoleInfo ri;
                    // When a reference role knows the key, its definition is copied in; otherwise
                    // the role starts with only its key.
                    if (ReferenceEquipmentRole != null && ReferenceEquipmentRole.HasRoleKey(a_RoleItem.RoleKey))
                    {
                        ri = new RoleInfo(ReferenceEquipmentRole.GetRole(a_RoleItem.RoleKey));
                    }
                    else
                    {
                        ri = new RoleInfo(a_RoleItem.RoleKey);
                    }
					AddRole(ri);
                }
				bAdded = true;
			}
			return bAdded;
		}

		/// <summary>
		/// Removes the role item.
		/// </summary>
		/// <param name="a_strRoleGroup">The a_STR role group.</param>
		/// <param name="a_RoleKey">The a_ role key.</param>
		/// <returns>if success</returns>
		public virtual bool RemoveRoleItem(string a_strRoleGroup, string a_RoleKey)
		{
			bool bRemoved = false;
			if (HasRoleItem(a_strRoleGroup, a_RoleKey))
			{
				m_roleGroups[a_strRoleGroup].RoleItems.Remove(a_RoleKey);
				// The role is removed from the base as well, even if another group still lists the
				// key.
				RemoveRole(a_RoleKey);
				bRemoved = true;
			}
			return bRemoved;
		}
		#endregion

		#region Advanced Task
		/// <summary>
		/// Reads the keys Values.
		/// </summary>
		/// <returns>if success</returns>
		public virtual TStatus ReadValuesForGroup(string a_strGroupName, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			List<string> lstRoleKeys = GetRoleKeysForGroup(a_strGroupName);
			return ReadValueForKeys(lstRoleKeys, a_backgroundWorker, a_eventArgs);
		}

		/// <summary>
		/// Writes the values.
		/// </summary>
		/// <returns></returns>
		public virtual TStatus WriteValuesForGroup(string a_strGroupName, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			List<string> lstRoleKeys = GetRoleKeysForGroup(a_strGroupName);
			return WriteValueForKeys(lstRoleKeys, a_backgroundWorker, a_eventArgs);
		}


		/// <summary>
		/// Reads the keys Values.
		/// </summary>
		/// <returns>if success</returns>
		public virtual TStatus ReadValuesForGroups(List<string> a_GroupList, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			// Keys are concatenated in group order; a key in two groups appears twice.
			List<string> lstRoleKeys = new List<string>();
			foreach (string roleGroup in a_GroupList)
			{
				List<string> lstGroupRoleKeys = GetRoleKeysForGroup(roleGroup);
				lstRoleKeys.AddRange(lstGroupRoleKeys);
			}
			
			return ReadValueForKeys(lstRoleKeys, a_backgroundWorker, a_eventArgs);
		}

		/// <summary>
		/// Writes the values.
		/// </summary>
		/// <returns></returns>
		public virtual TStatus WriteValuesForGroups(List<string> a_GroupList, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			List<string> lstRoleKeys = new List<string>();
			foreach (string roleGroup in a_GroupList)
			{
				List<string> lstGroupRoleKeys = GetRoleKeysForGroup(roleGroup);
				lstRoleKeys.AddRange(lstGroupRoleKeys);
			}
			
			return WriteValueForKeys(lstRoleKeys, a_backgroundWorker, a_eventArgs);
		}



		#endregion


        /// <summary>
        /// Returns the live group, not a copy, or null for an unknown or empty name.
        /// </summary>
        public virtual RoleGroupItem GetRoleGroup(string a_strRoleGroupName)
        {
            RoleGroupItem rgi = null;
            if(!String.IsNullOrEmpty(a_strRoleGroupName) && m_roleGroups.ContainsKey(a_strRoleGroupName))
            {
                rgi = m_roleGroups[a_strRoleGroupName];
            }
            return rgi;
        }

		#region IRole Members

		public override IRole DeepCopy()
		{
			return new GroupDocument(this);
		}

		#endregion
	}
}
