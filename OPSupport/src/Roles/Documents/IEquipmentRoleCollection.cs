using System.Collections.Generic;

using TObjectModel;

namespace OPSupport.Roles.Documents
{
	/// <summary>EquipmentRoleCollection interface</summary>
	public interface IEquipmentRoleCollection : IRolePersistence
	{
		#region properties
		///	<summary>List of all Roles stored</summary>
		List<IRole> AllRoles { get; }
		#endregion
		
		#region methods to get Roles
		///	<summary>Get equipment roles by equipment type</summary>
		///	<returns>List of EquipmentRoles with given equipment type.</returns>
		List<IRole> GetByEquipmentType(string a_strEquipmentType);
		///	<summary>Get equipment roles by equipment name</summary>
		///	<returns>List of EquipmentRoles with given equipment name.</returns>
		List<IRole> GetByEquipmentName(string a_strEquipmentName);
		///	<summary>Get equipment roles by unique ID</summary>
		///	<returns>List of EquipmentRoles with given unique ID.</returns>
		List<IRole> GetByMelremexID(string a_strMelremexID);
		#endregion
		
		#region methods to add/remove/clear Roles
		///	<summary>Add a role to the collection</summary>
		bool AddRole(IRole a_EquipmentRole);
		///	<summary>Clear all Roles from collection</summary>
		///	<returns>c_bPASS if successful</returns>
		bool ClearAll();
		///	<summary>Remove a Role from the collection</summary>
		///	<returns>c_bPASS if successful</returns>
		bool Remove(IRole a_equipmentRole);
		///	<summary>Remove Roles of given equipment type</summary>
		///	<returns>c_bPASS if successful</returns>
		bool RemoveByEquipmentType(string a_strEquipmentType);
		///	<summary>Remove Roles of given equipment name</summary>
		///	<returns>c_bPASS if successful</returns>
		bool RemoveByEquipmentName(string a_strEquipmentName);
		///	<summary>Remove Role of given unique ID</summary>
		///	<returns>c_bPASS if successful</returns>
		bool RemoveByMelremexID(string a_strMelremexID);
		#endregion
		
		#region methods for smart comms for all Roles
		///	<summary>Set the IpAddress of the controller</summary>
		void SetServerAddress(string a_Address);
		///	<summary>Get the IpAddress of the controller</summary>
		string GetServerAddress();
		#endregion
	}
}
