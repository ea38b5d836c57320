using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;

using TOPBase;

namespace OPSupport.Roles.Documents
{
	/// <summary>IRoleGroup</summary>
	public interface IRoleGroup : IRole, IRolePersistence
	{
		#region RoleGroup Manipulation Methods

		/// <summary>RoleGroups Read-Only Collection</summary>
		ReadOnlyCollection<RoleGroupItem> RoleGroups { get; }

		/// <summary>Strings of RoleGroup List</summary>
		List<string> RoleGroupList { get; }

		/// <summary>GetRoleGroup</summary>
		RoleGroupItem GetRoleGroup(string a_strRoleGroupName);

		/// <summary>GetRoleKeysForGroup</summary>
		List<string> GetRoleKeysForGroup(string a_strGroupName);

		/// <summary>HasRoleGroup</summary>
		bool HasRoleGroup(string a_strGroupName);

		/// <summary>HasRoleItem</summary>
		bool HasRoleItem(string a_strGroupName, string a_strRoleItemName);

		/// <summary>AddRoleGroup</summary>
		bool AddRoleGroup(RoleGroupItem a_RoleGroup);

		/// <summary>RemoveRoleGroup</summary>
		bool RemoveRoleGroup(string a_RoleGroupName);

		/// <summary>AddRoleItem</summary>
		bool AddRoleItem(string a_strRoleGroupName, RoleItem a_RoleItem);

		/// <summary>RemoveRoleItem</summary>
		bool RemoveRoleItem(string a_strRoleGroup, string a_RoleKey);

		#endregion

		#region value transfer methods

		/// <summary>ReadValuesForGroup</summary>
		TStatus ReadValuesForGroup(string a_strGroupName,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>WriteValuesForGroup</summary>
		TStatus WriteValuesForGroup(string a_strGroupName,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>ReadValuesForGroups</summary>
		TStatus ReadValuesForGroups(List<string> a_GroupList,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>WriteValuesForGroups</summary>
		TStatus WriteValuesForGroups(List<string> a_GroupList,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);
		#endregion
	};
}
