using System;
using System.Collections.Generic;
using System.ComponentModel;

using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.Roles.Documents
{
	/// <summary>
	/// This interface class will do some of the following operation for the equipment role
	///	- Create a new role
	///	- Create a new role from an existing role
	///	- Get all the role keys
	///	- Add a new key to the role
	///	- Delete an existing key from the role
	///	- Get Specific role based on key
	///	- Set Specific role based on key
	/// </summary>
	public interface IRole : IRolePersistence
	{
		#region Properties

		///<summary>Equipment type for this Role instance</summary>
		string EquipmentType { get; }
		///<summary>Unit type for this Role instance</summary>
		string UnitType { get; }
		///<summary>List of all Role keys in this Role instance</summary>
		List<string> AllRoleKeys { get; }
		///<summary>List of all valid Role keys in this Role instance</summary>
		List<string> ValidRoleKeys { get; }
		///<summary>Reference Role for this instance of Role</summary>
		IRole ReferenceEquipmentRole { get; set; }

		#endregion

		/// <summary>
		/// clears the equipment role document.
		/// </summary>
		void ClearRoleDocument();

		/// <summary>
		/// Adds a new role to the current role document
		///	
		///	This method will be mainly used from the UI to add ann new role to the existing roles
		///	As the values coming in are all user enteres values and no chance for manipulation
		///	</summary>
		/// <param name="a_strKey"> name of the role </param>
		/// <returns> true if successful</returns>
		bool AddRole(string a_strKey);
		/// <summary>
		/// Adds a whole RoleInfo item rather than only a key.
		/// </summary>
		bool AddRole(RoleInfo a_RoleItem);

		/// <summary>
		/// sets the equipment role uri for a specific equipment role
		/// </summary>
		/// <param name="a_strKey"> name of the role </param>
		/// <param name="a_strUri"> uri of the role </param>
		/// <returns>returns true in case of success</returns>
		bool SetUri(string a_strKey, string a_strUri);
		/// <summary>
		/// Stores a constant for the key; HasConstantValue and GetConstantValue read it back.
		/// </summary>
		bool SetConstantValue(string a_strKey, string a_strConstantValue);
		/// <summary>
		/// The override type is kept as a string per key and read back by GetOverrideType.
		/// </summary>
		bool SetOverrideType(string a_strKey, string a_strOverrideType);
		string GetOverrideType(string a_strKey);

		/// <summary>
		/// gets the equipment role related to the equipment role
		/// </summary>
		/// <param name="a_strKey"> name of the role </param>
		/// <returns>the role information for the key</returns>
		RoleInfo GetRole(string a_strKey);

		/// <summary>
		/// removes an equipment role from collection
		/// </summary>
		/// <param name="a_strKey"> name of the role</param>
		/// <returns>returns true in case of success</returns>
		bool RemoveRole(string a_strKey);

		/// <summary>
		/// Sets the smart value for the key to the moment of object creation
		///	
		/// caution : Handle with care...
		/// 	1. the value should be in proper order ie [{Value}{quality}{[timestamp stuff]}]
		///		2. proper format oterwise you shall get execption from object model
		///	note : you cannot use this to modify the Uri
		/// </summary>
		/// <param name="a_strKey">the key to be used </param>
		/// <param name="a_value">the value to be set</param>
		/// <returns>returns true in case of success</returns>
		bool SetSmartValue(string a_strKey, TSmartValue a_value);

		/// <summary>
		/// deep copy
		/// </summary>
		/// <returns>deep copied object</returns>
		IRole DeepCopy();

		/// <summary>
		/// Merge this role with other
		///	
		/// This method will take the role sent as an arg and merge it with this role 
		///	
		///	Merge only means that those keys not present in this role and present inside a_srcRole
		///	will be added to this role. Changes in general are not reflected, IOW
		///	only keys that are present inside a_srcRoles and not present in this document
		///	will be merged.
		///	
		/// in fact the merge is done by iterating over a_srcRole
		/// invoking HasRole against this role, using the input key of the role
		/// from a_srcRole and invoking AddRole against this role, passing the input key
		/// from a_srcRole.
		/// </summary>
		/// <param name="a_srcRole">the role whose contents will be merged with this one</param>
		/// <param name="a_lstConflictKeywords">a list of keys that were not being merged</param>
		/// <returns>c_bPass</returns>
		TStatus Merge(IRole a_srcRole, ref List<string> a_lstConflictKeywords);
		/// <summary>
		/// Unlike Merge, conflicting keys are merged as well and reported in
		/// a_lstConflictedKeywordsMerged, while newly added keys go to a_lstKeywordsAdded; both
		/// lists are supplied by the caller.
		/// </summary>
		TStatus MergeWithConflictResolution(IRole a_srcRole,
			ref List<string> a_lstConflictedKeywordsMerged, ref List<string> a_lstKeywordsAdded);

		/// <summary>
		/// create editable copy (for merge etc )
		/// </summary>
		/// <returns>EquipmentRoleCollection</returns>
		IRole CreateEditableCopy();

		/// <summary>
		/// Sets Role Document attributes
		/// </summary>
		/// <param name="a_CabinetStyle">CabinetType attribute value</param>
		/// <param name="a_BuildID">BuildId attribute value</param>
		/// <returns>c_bPass</returns>
		bool SetRoleAttributes(int a_CabinetStyle, string a_BuildID);
		#region Get* methods

		/// <summary>
		/// Reverse lookup of GetUri, from a point URI back to its role key.
		/// </summary>
		string GetKeyForUri(string a_strUri);

		string GetUri(string a_strKey);

		/// <summary>
		/// Checks if a role key exists in this role
		/// </summary>
		/// <param name="a_strKey">the key to check</param>
		/// <returns>true if exists</returns>
		bool HasRoleKey(string a_strKey);

		/// <summary>
		/// A key can exist without a URI, so check this before relying on GetUri.
		/// </summary>
		bool HasUriForKey(string a_strKey);

		TSmartValue GetSmartValue(string a_strKey);
		
		/// <summary>
		/// Same lookup as the one-argument overload but for a single named property of the point.
		/// </summary>
		TSmartValue GetSmartValue(string a_strKey, string a_property);

		object GetValue(string a_strKey);

		/// <summary>
		/// Each key may carry its own error; GetErrorMessage returns the text for it.
		/// </summary>
		bool HasError(string a_strKey);

		string GetErrorMessage(string a_strKey);

		bool HasConstantValue(string a_strKey);

		string GetConstantValue(string a_strKey);

		bool HasOverride(string a_strKey);

		/// <summary>
		/// Returns PointType.None when the type is undefined.
		/// </summary>
		PointType GetPointType(string a_strKey);
		/// <summary>
		/// Point URI of the key, which may differ from the URI reported by GetUri.
		/// </summary>
		string GetPointUri(string a_strKey);

		#endregion

		#region role filename and merged role filenames

		///	<summary>RoleFileName</summary>
		string RoleFileName { get; set; }
		///	<summary>MergedRoleFiles</summary>
		List<string> MergedRoleFiles { get; }
		///	<summary>pinch merged role file field</summary>
		string HashMergedRoleFiles();
		#endregion

		#region value transfer methods

		/// <summary>
		/// reads content of the equipment role document 
		/// </summary>
		/// <param name="a_backgroundWorker">The background worker</param>
		/// <param name="a_eventArgs">evemt args from the caller of this method</param>
		/// <returns>TStatus</returns>
		TStatus ReadAllValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>
		/// Writes the object's datamodel back to the hardware
		///	if the object is in "Offline" mode, it will throw exception
		/// </summary>
		/// <param name="a_backgroundWorker">The background worker</param>
		/// <param name="a_eventArgs">evemt args from the caller of this method</param>
		/// <returns>TStatus</returns>
		TStatus WriteAllValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>
		/// Reads the values from the hardware for the keys given
		///	Performs the data model update for the specific keys
		/// </summary>
		/// <param name="a_lstKey">List of keys whose data will be refreshed from the 
		/// hardware</param>
		/// <param name="a_backgroundWorker">The background worker</param>
		/// <param name="a_eventArgs">evemt args from the caller of this method</param>
		/// <returns>TStatus</returns>
		TStatus ReadValueForKeys(List<string> a_lstKey,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		/// <summary>
		/// Writes the values to the the eqp for specific keys</summary>
		/// <param name="a_lstKey">LIst of keys whose data will be refreshed from the 
		/// hardware</param>
		/// <param name="a_backgroundWorker">The background worker</param>
		/// <param name="a_eventArgs">evemt args from the caller of this method</param>
		/// <returns>TStatus</returns>
		TStatus WriteValueForKeys(List<string> a_lstKey,
			BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs);

		#endregion
		#region overrides

		/// <summary>OverrideForKey</summary>
		TStatus OverrideForKey(string a_Key, int a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName);
		/// <summary>OverrideForKey</summary>
		TStatus OverrideForKey(string a_Key, bool a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName);
		/// <summary>OverrideForKey</summary>
		TStatus OverrideForKey(string a_Key, double a_val, int a_Priority, TimeSpan a_OverrideDuration, string a_OwnerName);
		/// <summary>ReleaseForKey</summary>
		TStatus ReleaseForKey(string a_Key, int a_Priority);
		/// <summary>GetLastOverrideResult</summary>
		TSmartValue GetLastOverrideResult();
		#endregion

		#region smart comms related methods for this role

		///	<summary>Set the IpAddress of the controller</summary>
		void SetServerAddress(string a_Address);
		///	<summary>Get the IpAddress of the controller</summary>
		string GetServerAddress();
		#endregion

		/// <summary>IsEqual</summary>
		bool IsEqual(IRole a_role);
	}
}
