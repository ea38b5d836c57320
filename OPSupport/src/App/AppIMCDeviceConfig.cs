/*
 * Manages the configuration of IMC device instances on a controller through URI reads, batched
 * writes and posted operations, all sent to the inherited ServerAddress. Two local collections
 * share one set of keys, the instance config URIs: a config list and a map from each URI to its
 * derived device type. A separate discovered-device list is guarded by a lock. Full sends go
 * through SendIMCDeviceConfigToDevice, which deletes, creates, writes, applies and may restart, in
 * that order. The offline save edits only the local collections. Each nvData entry carries an
 * index field and hex-text data; type defaults and point removal upsert entries by that field and
 * patch fixed-width slices of packed strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Text;
using System.Collections.Generic;

using TOPBase;

using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
	/// <summary>
	/// Derives from AppBase, which supplies ServerAddress and _DeviceType; each read, write or
	/// operation builds a fresh helper pointed at ServerAddress.
	/// </summary>
	public class AppIMCDeviceConfig : AppBase
	{
		private const string EVOX_URL_STR = "/evox/";
		/// <summary>
		/// Every instance config URI is built from this prefix and an instance number, and the
		/// make, delete and apply operation paths are joined onto it.
		/// </summary>
		private const string IMC_CONFIG_STR = "/evox/imc/config/";
		private const string IMC_MAKE_STR = "makeInstance/";
		private const string IMC_DELETE_STR = "deleteInstance/";
		private const string IMC_APPLY_STR = "applyInstance/";

		/// <summary>
		/// Discovered devices are listed under this path; joined with IMC_DEVICES_STATUS_STR it
		/// gives the status resource read by GetDeviceStatus.
		/// </summary>
		private const string IMC_DEVICES_STR = "/evox/imc/devices/";
		private const string IMC_DEVICES_STATUS_STR = "status/";
		/// <summary>
		/// Read by GetSkipAndErrorCount for its errorCount and skipCount members.
		/// </summary>
		private const string IMC_DEVICES_IMC_STR = "/evox/imc/";

		/// <summary>
		/// Config values keyed by instance config URI; UpdateIMCDeviceConfig and the delete methods
		/// keep it in step with m_IMCDevicesReferenceList.
		/// </summary>
		private TSmartData m_IMCConfigDeviceList;
		private TSmartData m_IMCDiscoveredDeviceList;
		/// <summary>
		/// Maps each instance config URI to the type GetIMCDeviceType derives from its config
		/// value; GetDeviceType, GetIMCType and the offline XM70 check read it.
		/// </summary>
		private Dictionary<string, XMDeviceTypes> m_IMCDevicesReferenceList;
		/// <summary>
		/// Keys of the discovered list in the order they were added; it and
		/// m_IMCDiscoveredDeviceList are changed only under m_LockObject.
		/// </summary>
		private ArrayList m_IMCDiscoveredDevicesRefList;
		private int m_skipCount = 0;
		private int m_errCount = 0;

		/// <summary>
		/// Public, static and mutable; every default builder formats it with "X2", so 10 becomes
		/// "0A" and a value above 255 gives more than two hex digits.
		/// </summary>
		public static int MAX_SEND_TIME = 10;
		/// <summary>
		/// Guards only the discovered list and its key list, not the config collections.
		/// </summary>
		private Object m_LockObject = new Object();
		/// <summary>
		/// Null means not yet computed; the getter fills it from the reference list on first read.
		/// </summary>
		private bool? m_offlineXM70support = null;
		private bool m_unsavedChangesExist = false;

		public AppIMCDeviceConfig()
		{
			// Collections are created here, so every accessor returns a collection from
			// construction on.
			this.Initialize();
		}

		public TSmartData IMCConfigDeviceList
		{
			get { return m_IMCConfigDeviceList; }
			set { m_IMCConfigDeviceList = value; }
		}

		public virtual TSmartData IMCDiscoveredDeviceList
		{
			get { return m_IMCDiscoveredDeviceList; }
		}

		public Dictionary<string, XMDeviceTypes> IMCDevicesReferenceList
		{
			get { return m_IMCDevicesReferenceList; }
		}

		public ArrayList IMCDiscoveredDevicesRefList
		{
			get { return m_IMCDiscoveredDevicesRefList; }
		}

		public int SkipCount
		{
			get{ return m_skipCount; }
		}

		public int ErrorCount
		{
			get { return m_errCount; }
		}

		public bool? OfflineXM70support
		{
			get
			{
				// The result is cached after the first read, even when it is false, so instances
				// loaded later do not change it until the setter puts null back.
				if (m_offlineXM70support == null)
				{
					m_offlineXM70support = this.GetXM70OfflineSupportStatus();
				}
				return m_offlineXM70support;
			}
			set
			{
				m_offlineXM70support = value;
			}
		}

		private void Initialize()
		{
			m_IMCConfigDeviceList = TSmartDataFactory.CreateSmartData();
			m_IMCDiscoveredDeviceList = TSmartDataFactory.CreateSmartData();
			m_IMCDevicesReferenceList = new Dictionary<string, XMDeviceTypes>();
			m_IMCDiscoveredDevicesRefList = new ArrayList();
			// _DeviceType is inherited; it starts Undefined and is copied into the write and
			// batch-read helpers.
			_DeviceType = DeviceType.Undefined;
		}

		/// <summary>
		/// True when any referenced instance is typed XM70; an empty reference list gives false.
		/// </summary>
		private bool GetXM70OfflineSupportStatus()
		{
			bool status = false;
			foreach (KeyValuePair<string, XMDeviceTypes> val in m_IMCDevicesReferenceList)
			{
				if (val.Value == XMDeviceTypes.XM70)
				{
					status = true;
					break;
				}
			}
			return status;
		}
		public bool UnsavedChangesExist
		{
			get { return m_unsavedChangesExist; }
			// SendIMCDeviceConfigToDevice clears this when it reaches its last step, whatever
			// status that step returns.
			set { m_unsavedChangesExist = value; }
		}
		/// <summary>
		/// Reads the instance list, then every instance config in one batch, and rebuilds both
		/// local collections from the result. The clears happen before the batch read, so a failed
		/// batch leaves both empty. A config value without an "instances" member gives FAIL and
		/// leaves them untouched.
		/// </summary>
		public TStatus GetIMCDevicesListFromDevice()
		{
			TStatus status;
			TObjectMgr.TSmartValue configList;
			if (TStatus.OK == (status = this.ReadSingleURI(IMC_CONFIG_STR, out configList)))
			{
				if (configList !=null && configList.Contains("instances"))
				{
					ArrayList urisToRead = new ArrayList();
					m_IMCDevicesReferenceList.Clear();
					m_IMCConfigDeviceList.ClearContents();
					TObjectMgr.TSmartValue instances = configList.GetSmartValue("instances");
					foreach (string instanceNum in instances.ConstituantSmartValues.Keys)
					{
						// Each member's value is an instance number, joined to IMC_CONFIG_STR with
						// URI.Add to form the config URI to read.
						string refUri = TOPBase.URI.Add(IMC_CONFIG_STR, instances.ConstituantSmartValues[instanceNum].GetValue().ToString());
						urisToRead.Add(refUri);
					}

					TSmartData tempSmartData;
					if (TStatus.OK == (status = ReadBatchURI(urisToRead, out tempSmartData)))
					{
						// The batch collection replaces the local config list itself rather than
						// being copied into it.
						m_IMCConfigDeviceList = tempSmartData;
						foreach (string key in m_IMCConfigDeviceList.ConstituantSmartValueKeys)
						{
							TObjectMgr.TSmartValue imcValue = m_IMCConfigDeviceList.GetSmartValue(key);
							// Dictionary.Add throws on a repeated key; the reference list was
							// cleared above, so only repeats within this batch could collide.
							m_IMCDevicesReferenceList.Add(key, GetIMCDeviceType(imcValue));
						}
					}
				}
				else
				{
					status = TStatus.FAIL;
				}
			}
			return status;
		}

		/// <summary>
		/// Reads one instance config and upserts it into both local collections; an OK read that
		/// yields null becomes FAIL and changes nothing.
		/// </summary>
		public TStatus GetIMCDeviceDetailsFromDevice(string a_imcDeviceUri)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue imcValue = null;
			if (TStatus.OK == (status = ReadSingleURI(a_imcDeviceUri, out imcValue)))
			{
				if (imcValue!=null)
				{
					UpdateIMCDeviceConfig(a_imcDeviceUri, imcValue);
				}
				else
				{
					status = TStatus.FAIL;
				}
			}
			return status;
		}
		
		/// <summary>
		/// Rebuilds the discovered list. Keys present in the previous list are kept whatever their
		/// content, while a new key is added only when its value has an hwNum member whose state is
		/// not NotRead. The lists are cleared before the reads, so a failed batch leaves them empty
		/// and the old keys are forgotten; on the next call they count as new.
		/// </summary>
		public virtual TStatus GetIMCDiscoveredDevicesListFromDevice()
		{
			ArrayList urisToRead = new ArrayList();

			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue deviceList = null;
			if (TStatus.OK == (status = ReadSingleURI(IMC_DEVICES_STR, out deviceList)))
			{
				//Populate discovered iMC device list
				if (deviceList !=null)
				{
					TObjectMgr.TSmartValue devices;
					TSmartData tempSmartData;
					ArrayList knownKeys;
					lock (m_LockObject)
					{
						// A copy is taken under the lock so the membership checks below work on a
						// stable snapshot.
						knownKeys = new ArrayList(m_IMCDiscoveredDevicesRefList);
						m_IMCDiscoveredDeviceList.ClearContents();
						m_IMCDiscoveredDevicesRefList.Clear();
					}
					devices = deviceList.GetSmartValue("devices");
					foreach (string uriKey in devices.ConstituantSmartValues.Keys)
					{
						string refUri = TOPBase.URI.Add(IMC_DEVICES_STR, devices.ConstituantSmartValues[uriKey].GetValue().ToString());
						urisToRead.Add(refUri);
					}

					tempSmartData = null;
					if (TStatus.OK == (status = ReadBatchURI(urisToRead, out tempSmartData)))
					{
						foreach (string key in tempSmartData.ConstituantSmartValueKeys)
						{
							TObjectMgr.TSmartValue imcValue = tempSmartData.GetSmartValue(key);
							if (!knownKeys.Contains(key))
							{
								// A newly seen device with an unread hwNum stays out until a later
								// poll returns it.
								if (imcValue.ConstituantSmartValues.Contains("hwNum"))
								{
									TObjectMgr.TSmartValue hwValue = imcValue.ConstituantSmartValues["hwNum"];
									if (hwValue != null && hwValue.State != TObjectMgr.TSmartValue.TPropertyStatus.NotRead)
									{
										lock (m_LockObject)
										{
											m_IMCDiscoveredDeviceList.AddSmartValue(key, imcValue);
											m_IMCDiscoveredDevicesRefList.Add(key);
										}
									}
								}
							}
							else
							{
								lock (m_LockObject)
								{
									m_IMCDiscoveredDeviceList.AddSmartValue(key, imcValue);
									// Keeps a key from being listed twice within this pass.
									if (!m_IMCDiscoveredDevicesRefList.Contains(key))
									{
										m_IMCDiscoveredDevicesRefList.Add(key);
									}
								}
							}
						}
					}
				}
				else
				{
					status = TStatus.FAIL;
				}
			}
			return status;
		}

		/// <summary>
		/// Reads the same instance list as GetIMCDevicesListFromDevice but returns only the config
		/// URIs and leaves local state unchanged; the list is empty, not null, when the read fails.
		/// </summary>
		private TStatus GetIMCDevicesReferencesFromDevice(out ArrayList a_IMCReferenceList)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue configList = null;
			a_IMCReferenceList = new ArrayList();
			if (TStatus.OK == (status = this.ReadSingleURI(IMC_CONFIG_STR, out configList)))
			{
				if ( configList !=null )
				{
					TObjectMgr.TSmartValue instances = configList.GetSmartValue("instances");
					foreach (string instanceNum in instances.ConstituantSmartValues.Keys)
					{
						string refUri = TOPBase.URI.Add(IMC_CONFIG_STR, instances.ConstituantSmartValues[instanceNum].GetValue().ToString());
						a_IMCReferenceList.Add(refUri);
					}
				}
				else
				{
					status = TStatus.FAIL;
				}
			}
			return status;
		}

		/// <summary>
		/// All four overloads post the same make operation and differ only in the request's
		/// instance and value members. This one clears every member, so the request carries no
		/// instance number and no config. The reference text comes from the operation output: an OK
		/// post without output becomes FAIL, and output with a null value keeps OK but leaves
		/// a_Reference null.
		/// </summary>
		public TStatus CreateIMCDeviceInstanceInDevice(out string a_Reference)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue imcMakeValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcMakeConfigInstance_v1.value);
			TObjectMgr.TSmartValue imcMakeValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			TObjectMgr.TSmartValue svOut = null;
			a_Reference = null;

			imcMakeValIn.ConstituantSmartValues.Clear();

			//Send the request using operation
			if (TStatus.OK == (status = PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_MAKE_STR), imcMakeValIn, imcMakeValOut, out svOut)))
			{
				if (svOut != null)
				{
					if (svOut.GetValue() != null)
					{
						a_Reference = svOut.GetValue().ToString();
					}
				}
				else if (status == TStatus.OK)
				{
					status = TStatus.FAIL;
				}
			}
			return status;

		}

		/// <summary>
		/// Requests a given instance number without a config value by setting instance and dropping
		/// the value member; SendIMCDeviceConfigToDevice uses this form for new instances.
		/// </summary>
		public TStatus CreateIMCDeviceInstanceInDevice(int a_InstanceNumber, out string a_Reference)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue imcMakeValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcMakeConfigInstance_v1.value);
			TObjectMgr.TSmartValue imcMakeValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			TObjectMgr.TSmartValue svOut = null;
			a_Reference = null;
			
			imcMakeValIn.ConstituantSmartValues["instance"].SetValue(a_InstanceNumber);
			imcMakeValIn.ConstituantSmartValues.Remove("value");

			//Send the request using operation
			if (TStatus.OK == (status = PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_MAKE_STR), imcMakeValIn, imcMakeValOut, out svOut)))
			{
				if (svOut != null)
				{
					if (svOut.GetValue() != null)
					{
						a_Reference = svOut.GetValue().ToString();
					}
				}
				else if (status == TStatus.OK)
				{
					status = TStatus.FAIL;
				}
			}
			return status;

		}

		/// <summary>
		/// Sends a config value without an instance number by setting value and dropping the
		/// instance member.
		/// </summary>
		public TStatus CreateIMCDeviceInstanceInDevice( TObjectMgr.TSmartValue a_IMCConfiguration, out string a_Reference)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue imcMakeValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcMakeConfigInstance_v1.value);
			TObjectMgr.TSmartValue imcMakeValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			TObjectMgr.TSmartValue svOut = null;
			a_Reference = null;

			imcMakeValIn.SetSmartValue("value", a_IMCConfiguration);
			imcMakeValIn.ConstituantSmartValues.Remove("instance");

			//Send the request using operation
			if (TStatus.OK == (status = PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_MAKE_STR), imcMakeValIn, imcMakeValOut, out svOut)))
			{
				if (svOut != null)
				{
					if (svOut.GetValue() != null)
					{
						a_Reference = svOut.GetValue().ToString();
					}
				}
				else if (status == TStatus.OK)
				{
					status = TStatus.FAIL;
				}
			}
			return status;

		}

		/// <summary>
		/// Sends both the instance number and the config. Unlike the other overloads, an OK post
		/// with no output keeps OK and leaves a_Reference null, while output with a null value
		/// becomes FAIL.
		/// </summary>
		public TStatus CreateIMCDeviceInstanceInDevice(int a_InstanceNumber, TObjectMgr.TSmartValue a_IMCConfiguration, out string a_Reference)
		{
			TStatus status = TStatus.FAIL;
			TObjectMgr.TSmartValue imcMakeValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcMakeConfigInstance_v1.value);
			TObjectMgr.TSmartValue imcMakeValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			TObjectMgr.TSmartValue svOut = null;
			a_Reference = null;
			
			imcMakeValIn.ConstituantSmartValues["instance"].SetValue(a_InstanceNumber);
			imcMakeValIn.SetSmartValue("value", a_IMCConfiguration);

			//Send the request using operation
			if (TStatus.OK == (status = PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_MAKE_STR), imcMakeValIn, imcMakeValOut, out svOut)) && svOut != null)
			{
				if (svOut.GetValue() != null)
				{
					a_Reference = svOut.GetValue().ToString();
				}
				else if (status == TStatus.OK)
				{
					status = TStatus.FAIL;
				}
			}
			return status;

		}

		/// <summary>
		/// Posts the instance number as an integer to the delete operation; the local collections
		/// are not touched here.
		/// </summary>
		public TStatus DeleteIMCDeviceInstanceInDevice(int a_InstanceNo)
		{
			TObjectMgr.TSmartValue a_DeleteValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_int.value);
			TObjectMgr.TSmartValue a_DeleteValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			a_DeleteValIn.SetValue(a_InstanceNo);
			return PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_DELETE_STR), a_DeleteValIn, a_DeleteValOut);

		}
		
		/// <summary>
		/// Posts the instance number to the apply operation; the send path calls it for every
		/// requested instance after an OK write.
		/// </summary>
		public TStatus ApplyIMCDeviceInstanceInDevice(int a_InstanceNo)
		{
			TObjectMgr.TSmartValue a_ApplyValIn = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_int.value);
			TObjectMgr.TSmartValue a_ApplyValOut = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.obix_Nil.value);
			a_ApplyValIn.SetValue(a_InstanceNo);
			return PostOperationToController(URI.Add(IMC_CONFIG_STR, IMC_APPLY_STR), a_ApplyValIn, a_ApplyValOut);
		
		}

		/// <summary>
		/// Takes config URIs; the three segments of IMC_CONFIG_STR come first, so element 3 of the
		/// split is the instance number. Each device delete is followed by removal of that key from
		/// both local collections. The first failure returns at once, and earlier deletions stay
		/// done on both sides. int.Parse throws if that segment is not numeric. An empty list posts
		/// nothing and returns the initial FAIL.
		/// </summary>
		public TStatus DeleteIMCDeviceInstanceInDevice(ArrayList a_DeviceInstanceList)
		{
			TStatus status = TStatus.FAIL;
			foreach (string instanceKey in a_DeviceInstanceList )
			{
				string[] instanceNumStrArr = instanceKey.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				if (TStatus.OK != (status = DeleteIMCDeviceInstanceInDevice(int.Parse(instanceNumStrArr[3]))))
				{
					return status;
				}
				m_IMCDevicesReferenceList.Remove(instanceKey);
				m_IMCConfigDeviceList.RemoveSmartValue(instanceKey);
			}
			return status;
		}

		/// <summary>
		/// Removes the listed URIs from both local collections only, with no device call;
		/// Dictionary.Remove ignores a key it does not hold.
		/// </summary>
		public TStatus DeleteIMCDeviceInstanceFromFile(ArrayList a_DeviceInstanceList)
		{
			TStatus status = TStatus.FAIL;
			foreach (string instanceKey in a_DeviceInstanceList)
			{
				m_IMCDevicesReferenceList.Remove(instanceKey);
				m_IMCConfigDeviceList.RemoveSmartValue(instanceKey);
			}
			return status;
		}

		public TStatus SendIMCDeviceConfigToDevice(Dictionary<string, XMDeviceTypes> a_DeviceInstanceList, bool a_deleteInstance, bool a_DOIMCRestart)
		{
			// Passes null for the background worker and its arguments.
			return SendIMCDeviceConfigToDevice(a_DeviceInstanceList, a_deleteInstance, null, null, a_DOIMCRestart);
		}

		/// <summary>
		/// Sends the IMC device configuration to device.
		/// </summary>
		/// <param name="a_DeviceInstanceList">The IMC configuration list.</param>
		/// <param name="a_deleteInstance">if set to <c>true</c> [delete instance].</param>
		/// <param name="a_BgWorker">The BG worker.</param>
		/// <param name="a_DoArgs">The do arguments.</param>
		public TStatus SendIMCDeviceConfigToDevice(Dictionary<string, XMDeviceTypes> a_DeviceInstanceList, bool a_deleteInstance, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, bool a_DoIMCRestart)
		{
			TStatus status;
			bool bCancelled;
			AppObjectWrite appObjWrite = new AppObjectWrite();
			appObjWrite.ServerAddress = ServerAddress;
			appObjWrite._DeviceType = this._DeviceType;
			ArrayList currentInstancesList;
			TSmartData newInstancesList = TSmartDataFactory.CreateSmartData();
			// Starts from the caller's flag and is forced true when any instance is deleted or
			// created, so such changes end in a restart once the write and all applies succeed.
			bool doIMCRestart = a_DoIMCRestart;
			// Progress trace: 10 at the start, 20 after reading references, then with deletion on,
			// up to 10 more spread over the existing instances plus 10 after deleting. It jumps to
			// 50, adds up to 10 spread over the requested instances, then +10, +10, +5 and +5, and
			// ends at 100 or -1. With two existing instances the delete branch gives 25, 30 and
			// 40.
			double progressBarPos = 10;

			
			// Each progress call can report cancellation, and each one returns FAIL at once,
			// leaving any device changes already made in place.
			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)progressBarPos, "Sending IMC configuration to the device...", out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			//Get the list of available IMC devices
			if (TStatus.OK != (status = GetIMCDevicesReferencesFromDevice(out currentInstancesList)))
			{
				return status;
			}

			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 10), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			#region Check and delete instances

			if (a_deleteInstance)
			{
				ArrayList instancesToDelete = new ArrayList();
				int totalCount = currentInstancesList.Count;
				foreach (string refUri in currentInstancesList)
				{
					// An instance on the device that is missing from the requested keys is
					// deleted; the key strings must match the device's URI form exactly for this
					// test.
					if (!a_DeviceInstanceList.ContainsKey(refUri))
					{
						instancesToDelete.Add(refUri);
					}
					// totalCount is non-zero whenever this line runs, because the loop iterates
					// over that many items.
					progressBarPos = progressBarPos + (10.0 / totalCount);
					Utility.SetProgress(a_BgWorker, a_DoArgs, (int)progressBarPos, out bCancelled);
					if (bCancelled)
					{
						return TStatus.FAIL;
					}
				}

				if (instancesToDelete.Count > 0)
				{
					// A failed delete ends the method with that status before any create or write.
					if (TStatus.OK != (status = DeleteIMCDeviceInstanceInDevice(instancesToDelete)))
					{
						return status;
					}
					doIMCRestart = true;
				}

				Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 10), out bCancelled);
				if (bCancelled)
				{
					return TStatus.FAIL;
				}
			}
			#endregion
			// Progress is set to 50 whether or not the delete branch ran.
			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = 50), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			//Populate the new config list
			if (a_DeviceInstanceList.Count < 1)
			{
				return TStatus.OK;
			}

			int totalConfigCount = a_DeviceInstanceList.Keys.Count;
			foreach (string instancekey in a_DeviceInstanceList.Keys)
			{
				if (!currentInstancesList.Contains(instancekey))
				{
					//New config set it to blank to create new instance
					string newRef = null;
					string[] instanceNumStrArr = instancekey.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
					// Creating first means the combined write below targets an instance the device
					// already holds; the number again comes from element 3 of the split key.
					if (TStatus.OK != (status = CreateIMCDeviceInstanceInDevice(int.Parse(instanceNumStrArr[3]), out newRef)))
					{
						return status;
					}
					doIMCRestart = true;
				}

				//If new instance i.e new instance was created then fetch definition from default config
				TObjectMgr.TSmartValue imcConfigValue = m_IMCConfigDeviceList.GetSmartValue(instancekey);

				// With no local config, defaults for the requested type are built on a fresh
				// value; adding it to newInstancesList gets it stored locally after an OK write.
				if (imcConfigValue == null)
				{
					//Create a new value and populate with defaults
					imcConfigValue = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcConfiguration_v1.value);
					PopulateDefaultIMCConfigValues(ref imcConfigValue, a_DeviceInstanceList[instancekey]);
					newInstancesList.AddSmartValue(instancekey, imcConfigValue);
				}
				else
				{
					// Modify the config only if the device types are not same else just write back the same value
					if (a_DeviceInstanceList[instancekey] != GetIMCDeviceType(imcConfigValue))
					{
						// nvData is emptied first, so only the new type's defaults remain, with
						// keys reassigned from 0 by GetAvailableIndex; the positional key lookups
						// in the patch helpers depend on that layout.
						TObjectMgr.TSmartValue nvData = imcConfigValue.GetSmartValue("nvData");
						if (nvData != null)
						{
							nvData.ConstituantSmartValues.Clear();
						}
						PopulateDefaultIMCConfigValues(ref imcConfigValue, a_DeviceInstanceList[instancekey]);
					}
					// A same-type value is added unchanged, so it is written back as it is and
					// stored locally again.
					newInstancesList.AddSmartValue(instancekey, imcConfigValue);
				}

				// Every requested instance is queued for one combined write, and its key is
				// checked later through AddedURIList.
				appObjWrite.AddObject(instancekey, imcConfigValue);

				Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + (10.0 / totalConfigCount)), out bCancelled);
				if (bCancelled)
				{
					return TStatus.FAIL;
				}
			}

			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 10), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}
			// One write covers all queued instances; its status decides whether the local update
			// and the apply step run.
			status = appObjWrite.Write(null, null);

			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 10), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			//Apply write now to devices
			if (status == TStatus.OK)
			{
				foreach (string instanceKey in newInstancesList.ConstituantSmartValueKeys)
				{
					TObjectMgr.TSmartValue newInstanceValue = newInstancesList.GetSmartValue(instanceKey);
					UpdateIMCDeviceConfig(instanceKey, newInstanceValue);
				}

				foreach (string instanceKey in a_DeviceInstanceList.Keys)
				{
					string[] instanceNumStrArr = instanceKey.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
					if (TStatus.OK != (status = this.ApplyIMCDeviceInstanceInDevice(int.Parse(instanceNumStrArr[3]))))
					{
						return status;
					}
				}
			}

			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 5), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			// The restart runs only when the write and every apply succeeded; its failure returns
			// at once.
			if (status == TStatus.OK && doIMCRestart)
			{
				if (TStatus.OK != (status = TControllerInfo.RestartIMCDevice(ServerAddress)))
				{
					return status;
				}
			}

			Utility.SetProgress(a_BgWorker, a_DoArgs, (int)(progressBarPos = progressBarPos + 5), out bCancelled);
			if (bCancelled)
			{
				return TStatus.FAIL;
			}

			//All the URIs that are written should be listed to local device config
			foreach (string instanceKey in appObjWrite.AddedURIList)
			{
				//Check for error
				if (appObjWrite.HasError(instanceKey))
				{
					TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(appObjWrite.GetErrorMessage(instanceKey));
					if (status == TStatus.OK)
					{
						status = TStatus.FAIL;
					}
					continue;
				}

				TObjectMgr.TSmartValue imcConfigValue = appObjWrite.GetObjectSmartValue(instanceKey);
				if (m_IMCConfigDeviceList.GetSmartValue(instanceKey) != imcConfigValue)
				{
					m_IMCConfigDeviceList.SetSmartValue(instanceKey, imcConfigValue);
				}
			}
			// Final progress is 100 on success and -1 otherwise; a cancel at this point still
			// gives FAIL.
			Utility.SetProgress(a_BgWorker, a_DoArgs, (status.Equals(TStatus.OK)) ? 100 : -1, out bCancelled);
			if (bCancelled)
			{
				status = TStatus.FAIL;
			}
			// Reached only past every early return, and clears the flag even when status is FAIL.
			this.UnsavedChangesExist = false;
			return status;
		}
		
		
		/// <summary>
		/// Offline counterpart of the send: it removes local instances that are not requested and
		/// adds or updates the requested ones, changing only the local collections. Nothing is sent
		/// to the device, and the status returned is always OK.
		/// </summary>
		public TStatus SaveIMCDeviceConfigForOffline(Dictionary<string, XMDeviceTypes> a_DeviceInstanceList)
		{
			TStatus status = TStatus.OK;
			ArrayList instancesToDelete = new ArrayList();
			foreach (string key in m_IMCDevicesReferenceList.Keys)
			{
				if (!a_DeviceInstanceList.ContainsKey(key))
				{
					instancesToDelete.Add(key);
				}
			}

			if (instancesToDelete.Count > 0)
			{
				DeleteIMCDeviceInstanceFromFile(instancesToDelete);
			}

			//populate the new config list
			if (a_DeviceInstanceList.Count < 1)
			{
				return TStatus.OK;
			}

			foreach (string instancekey in a_DeviceInstanceList.Keys)
			{
				TObjectMgr.TSmartValue imcConfigValue = m_IMCConfigDeviceList.GetSmartValue(instancekey);

				if (imcConfigValue == null)
				{
					//Create a new value and populate with defaults
					imcConfigValue = TConnectionManager.UniqueInstance.CreateSmartValue(eTypeCatalog.melremex_imcConfiguration_v1.value);
					PopulateDefaultIMCConfigValues(ref imcConfigValue, a_DeviceInstanceList[instancekey]);
					// UpdateIMCDeviceConfig also adds the URI to the reference list with its
					// derived type.
					UpdateIMCDeviceConfig(instancekey, imcConfigValue);
				}
				else
				{
					// As in the online send, defaults are applied only when the type changes.
					// Existing entries whose index is set by the defaults are
					// overwritten, and other entries are kept.
					if (a_DeviceInstanceList[instancekey] != GetIMCDeviceType(imcConfigValue))
					{
						PopulateDefaultIMCConfigValues(ref imcConfigValue, a_DeviceInstanceList[instancekey]);
					}
					UpdateIMCDeviceConfig(instancekey, imcConfigValue);
				}
			}
			return status;
		}
		
		/// <summary>
		/// Upserts into both collections so the config list and the reference list keep the same
		/// keys; the type is derived again from the value on every call.
		/// </summary>
		public void UpdateIMCDeviceConfig(string a_IMCUri, TObjectMgr.TSmartValue a_SVIMCDeviceConfig)
		{
			if (!m_IMCConfigDeviceList.ConstituantSmartValueKeys.Contains(a_IMCUri))
			{
				m_IMCConfigDeviceList.AddSmartValue(a_IMCUri, a_SVIMCDeviceConfig);
			}
			else
			{
				m_IMCConfigDeviceList.SetSmartValue(a_IMCUri, a_SVIMCDeviceConfig);
			}
			
			if (!m_IMCDevicesReferenceList.ContainsKey(a_IMCUri))
			{
				m_IMCDevicesReferenceList.Add(a_IMCUri, GetIMCDeviceType(a_SVIMCDeviceConfig));
			}
			else
			{
				m_IMCDevicesReferenceList[a_IMCUri] = GetIMCDeviceType(a_SVIMCDeviceConfig);
			}
		}

		/// <summary>
		/// Returns the status value's text, or null when the read fails or yields no value.
		/// </summary>
		public string GetDeviceStatus()
		{
			TObjectMgr.TSmartValue status = null;
			string devStatus = null;
			if (TStatus.OK == ReadSingleURI(URI.Add(IMC_DEVICES_STR,IMC_DEVICES_STATUS_STR), out status))
			{
				if (status != null)
				{
					devStatus = status.GetValue().ToString();
				}
			}
			return devStatus;
		}

		/// <summary>
		/// Refreshes both counters from the device; after a failed read they keep their previous
		/// values. The direct (int) casts need the members to hold boxed ints.
		/// </summary>
		public TStatus GetSkipAndErrorCount()
		{
			TObjectMgr.TSmartValue errCount = null;
			TStatus deviceStatus = ReadSingleURI(IMC_DEVICES_IMC_STR, out errCount);

			if (deviceStatus == TStatus.OK)
			{
				if (errCount != null)
				{
					m_errCount = (int)errCount.ConstituantSmartValues["errorCount"].GetValue();
					m_skipCount = (int)errCount.ConstituantSmartValues["skipCount"].GetValue();
				}
			}
			return deviceStatus;
		}

		/// <summary>
		/// Types other than XM32, XM30 and XM70 leave the value as it is.
		/// </summary>
		private void PopulateDefaultIMCConfigValues(ref TObjectMgr.TSmartValue a_SvIMCConfig, XMDeviceTypes a_XMDeviceType)
		{
			if (a_XMDeviceType == XMDeviceTypes.XM32)
			{
				PopulateXM32DefaultValues(ref a_SvIMCConfig);
			}
			else if (a_XMDeviceType == XMDeviceTypes.XM30)
			{
				PopulateXM30DefaultValues(ref a_SvIMCConfig);
			}
			else if (a_XMDeviceType == XMDeviceTypes.XM70)
			{
				PopulateXM70DefaultValues(ref a_SvIMCConfig);
			}
		}

		/// <summary>
		/// Sets the required hardware and software fields, then upserts nvData entries by their
		/// index field, so the call order only decides which key each new entry gets. Filling an
		/// empty nvData gives keys 0 to 14 in call order, which puts index 17 at key 14, the key
		/// ResetXM30CommLossNvData reads.
		/// </summary>
		private void PopulateXM30DefaultValues(ref TObjectMgr.TSmartValue a_SvIMCConfig)
		{
			a_SvIMCConfig.ConstituantSmartValues["reqHwNum"].SetValue(0x00D04E0D);
			a_SvIMCConfig.ConstituantSmartValues["reqSwNum"].SetValue(0x001F8);
			a_SvIMCConfig.ConstituantSmartValues["minHwRev"].SetValue(0x0001);
			a_SvIMCConfig.ConstituantSmartValues["minSwRev"].SetValue(0x0000);

			TObjectMgr.TSmartValue svNVData = a_SvIMCConfig.GetSmartValue("nvData");

			SetConfigurationData("22", ref svNVData, PopulateConfigData(22, 0xFF));
			SetConfigurationData("23", ref svNVData, PopulateConfigData(23, 0xFF));
			SetConfigurationData("24", ref svNVData, PopulateConfigData(24, 0xFF));
			SetConfigurationData("25", ref svNVData, PopulateConfigData(25, 0xFF));
			
			SetConfigurationData("7", ref svNVData, PopulateConfigData(7, 0xFFFF));
			SetConfigurationData("9", ref svNVData, PopulateConfigData(9, 0xFFFF));
			SetConfigurationData("11", ref svNVData, PopulateConfigData(11, 0xFFFF));
			SetConfigurationData("13", ref svNVData, PopulateConfigData(13, 0xFFFF));

			SetConfigurationData("18", ref svNVData, PopulateConfigData(18, 0xFFFF));
			SetConfigurationData("19", ref svNVData, PopulateConfigData(19, 0xFFFF));
			SetConfigurationData("20", ref svNVData, PopulateConfigData(20, 0xFFFF));
			SetConfigurationData("21", ref svNVData, PopulateConfigData(21, 0xFFFF));

			SetConfigurationData("15", ref svNVData, PopulateConfigData(15, 0x01));
			// MAX_SEND_TIME of 10 becomes "0A" and goes through the string overload unchanged.
			SetConfigurationData("16", ref svNVData, PopulateConfigData(16, ConvertIntToHex(MAX_SEND_TIME, "X2")));
			// 0x11111111 formats as "11111111", eight characters, enough for the two-character
			// patches at offsets 0, 2, 4 and 6 made by ResetXM30CommLossNvData.
			SetConfigurationData("17", ref svNVData, PopulateConfigData(17, 0x11111111));
		}

		/// <summary>
		/// Same pattern as the XM30 builder with another set of indexes; each of indexes 25 to 28
		/// holds "11", and point removal restores these one per point.
		/// </summary>
		private void PopulateXM32DefaultValues(ref TObjectMgr.TSmartValue a_SvIMCConfig)
		{
            a_SvIMCConfig.ConstituantSmartValues["reqHwNum"].SetValue(0x00D04E09);
            a_SvIMCConfig.ConstituantSmartValues["reqSwNum"].SetValue(0x0020C);
            a_SvIMCConfig.ConstituantSmartValues["minHwRev"].SetValue(0x0001);
            a_SvIMCConfig.ConstituantSmartValues["minSwRev"].SetValue(0x0001);
			
			TObjectMgr.TSmartValue svNVData = a_SvIMCConfig.GetSmartValue("nvData");

			SetConfigurationData("7", ref svNVData, PopulateConfigData(7, 0xFFFF));
			SetConfigurationData("9", ref svNVData, PopulateConfigData(9, 0xFFFF));
			SetConfigurationData("11", ref svNVData, PopulateConfigData(11, 0xFFFF));
			SetConfigurationData("13", ref svNVData, PopulateConfigData(13, 0xFFFF));
			SetConfigurationData("15", ref svNVData, PopulateConfigData(15, 0xFFFF));
			SetConfigurationData("17", ref svNVData, PopulateConfigData(17, 0xFFFF));
			SetConfigurationData("19", ref svNVData, PopulateConfigData(19, 0xFFFF));
			SetConfigurationData("21", ref svNVData, PopulateConfigData(21, 0xFFFF));

			SetConfigurationData("22", ref svNVData, PopulateConfigData(22, 0x01));
			SetConfigurationData("23", ref svNVData, PopulateConfigData(23, ConvertIntToHex(MAX_SEND_TIME, "X2")));
			SetConfigurationData("24", ref svNVData, PopulateConfigData(24, 0x0F));
			
			SetConfigurationData("25", ref svNVData, PopulateConfigData(25, 0x11));
			SetConfigurationData("26", ref svNVData, PopulateConfigData(26, 0x11));
			SetConfigurationData("27", ref svNVData, PopulateConfigData(27, 0x11));
			SetConfigurationData("28", ref svNVData, PopulateConfigData(28, 0x11));
		}
		
		private void PopulateXM70DefaultValues(ref TObjectMgr.TSmartValue a_SvIMCConfig)
		{
			a_SvIMCConfig.ConstituantSmartValues["reqHwNum"].SetValue(0x00D04E5F);
			a_SvIMCConfig.ConstituantSmartValues["reqSwNum"].SetValue(0x0022E);
			a_SvIMCConfig.ConstituantSmartValues["minHwRev"].SetValue(0x0001);
			a_SvIMCConfig.ConstituantSmartValues["minSwRev"].SetValue(0x0000);

			TObjectMgr.TSmartValue svNVData = a_SvIMCConfig.GetSmartValue("nvData");			
			// The nvData defaults are shared with RemoveDescriptionForXM70, which reapplies them
			// when the last point is removed.
			UpdateXM70NvDataDefaultValues(ref svNVData);
		}

		/// <summary>
		/// XM70 defauls for new configuration or addition of a point
		/// </summary>
		/// <param name="svNVData">NVData is the data member which holds the XM configuration</param>
		private void UpdateXM70NvDataDefaultValues(ref TObjectMgr.TSmartValue svNVData)
		{
			// Odd indexes 7 to 43 get "FFFF". Filling an empty nvData in this order puts index 46
			// at key 21, 47 at key 22, 48 at key 23 and 49 at key 24, the keys the XM70 patch
			// helpers read.
			SetConfigurationData("7", ref svNVData, PopulateConfigData(7, 0xFFFF));
			SetConfigurationData("9", ref svNVData, PopulateConfigData(9, 0xFFFF));
			SetConfigurationData("11", ref svNVData, PopulateConfigData(11, 0xFFFF));
			SetConfigurationData("13", ref svNVData, PopulateConfigData(13, 0xFFFF));
			SetConfigurationData("15", ref svNVData, PopulateConfigData(15, 0xFFFF));
			SetConfigurationData("17", ref svNVData, PopulateConfigData(17, 0xFFFF));
			SetConfigurationData("19", ref svNVData, PopulateConfigData(19, 0xFFFF));
			SetConfigurationData("21", ref svNVData, PopulateConfigData(21, 0xFFFF));
			SetConfigurationData("23", ref svNVData, PopulateConfigData(23, 0xFFFF));
			SetConfigurationData("25", ref svNVData, PopulateConfigData(25, 0xFFFF));
			SetConfigurationData("27", ref svNVData, PopulateConfigData(27, 0xFFFF));
			SetConfigurationData("29", ref svNVData, PopulateConfigData(29, 0xFFFF));
			SetConfigurationData("31", ref svNVData, PopulateConfigData(31, 0xFFFF));
			SetConfigurationData("33", ref svNVData, PopulateConfigData(33, 0xFFFF));
			SetConfigurationData("35", ref svNVData, PopulateConfigData(35, 0xFFFF));
			SetConfigurationData("37", ref svNVData, PopulateConfigData(37, 0xFFFF));
			SetConfigurationData("39", ref svNVData, PopulateConfigData(39, 0xFFFF));
			SetConfigurationData("41", ref svNVData, PopulateConfigData(41, 0xFFFF));
			SetConfigurationData("43", ref svNVData, PopulateConfigData(43, 0xFFFF));

			SetConfigurationData("44", ref svNVData, PopulateConfigData(44, 0x01));
			SetConfigurationData("45", ref svNVData, PopulateConfigData(45, ConvertIntToHex(MAX_SEND_TIME, "X2")));

			// The packed strings are patched at fixed offsets later: index 46 in 2-character steps
			// up to offset 18, 47 in 4-character steps up to 56, 48 in 2-character steps up to 26,
			// and 49 up to 28. Each must be at least offset plus width long, for example 20
			// characters for index 46.
			SetConfigurationData("46", ref svNVData, PopulateConfigData(46, "11111111111111111111"));
			SetConfigurationData("47", ref svNVData, PopulateConfigData(47, "000000000000000000000000000000000000000000000000000000000000"));
			SetConfigurationData("48", ref svNVData, PopulateConfigData(48, "FFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("49", ref svNVData, PopulateConfigData(49, "000000000000000000000000000000"));
			SetConfigurationData("50", ref svNVData, PopulateConfigData(50, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("51", ref svNVData, PopulateConfigData(51, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("52", ref svNVData, PopulateConfigData(52, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("53", ref svNVData, PopulateConfigData(53, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("54", ref svNVData, PopulateConfigData(54, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("55", ref svNVData, PopulateConfigData(55, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("56", ref svNVData, PopulateConfigData(56, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("57", ref svNVData, PopulateConfigData(57, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("58", ref svNVData, PopulateConfigData(58, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("59", ref svNVData, PopulateConfigData(59, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("60", ref svNVData, PopulateConfigData(60, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("61", ref svNVData, PopulateConfigData(61, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("62", ref svNVData, PopulateConfigData(62, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("63", ref svNVData, PopulateConfigData(63, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
			SetConfigurationData("64", ref svNVData, PopulateConfigData(64, "FFFFFFFFFFFFFFFF"));
			SetConfigurationData("65", ref svNVData, PopulateConfigData(65, "FFFFFFFFFFFFFFFF"));
			SetConfigurationData("66", ref svNVData, PopulateConfigData(66, "FFFFFFFFFFFFFFFF"));
			SetConfigurationData("67", ref svNVData, PopulateConfigData(67, "FFFFFFFFFFFFFFFF"));
			SetConfigurationData("68", ref svNVData, PopulateConfigData(68, "FFFFFFFFFFFFFFFF"));
			SetConfigurationData("69", ref svNVData, PopulateConfigData(69, "FFFFFFFFFFFFFFFF"));	
		}
	
		/// <summary>
		/// Finds the nvData entry whose index field text equals a_ValueRef and replaces it; when
		/// nothing matches, the new entry is appended under the next free key. Only the first match
		/// is replaced.
		/// </summary>
		public void SetConfigurationData(string a_ValueRef, ref TObjectMgr.TSmartValue a_svNVData, TObjectMgr.TSmartValue a_svchildData)
		{
			string key = null;
			foreach (string index in a_svNVData.ConstituantSmartValues.Keys)
			{
				if (a_svNVData.ConstituantSmartValues[index].ConstituantSmartValues["index"].GetValue().ToString() == a_ValueRef)
				{
					key = index;
					break;
				}
			}
			if (key == null)
			{
				a_svNVData.AddSmartValue(GetAvailableIndex(ref a_svNVData), a_svchildData);
			}
			else
			{
				a_svNVData.SetSmartValue(key, a_svchildData);
			}
		}

		/// <summary>
		/// Gets an available index on an array smart value
		/// </summary>
		public static string GetAvailableIndex(ref TObjectMgr.TSmartValue a_DescSV)
		{
			// Starts at the member count and counts up past taken keys: with keys "0", "1" and "3"
			// the count is 3, "3" is taken, so "4" is returned; with keys "0" to "2" it returns
			// "3".
			int index = a_DescSV.ConstituantSmartValues.Count;
			while (a_DescSV.ConstituantSmartValues.Contains(index.ToString())) 
			{
				index++;
			}
			return index.ToString();
		}

		/// <summary>
		/// Classifies a point URI by its instance's type: element 2 of the split is the instance
		/// and element 3 the point. XM70 gives "PRESS" for point 19 and "XM70" otherwise, ECM gives
		/// "ECMVar", and any other type gives "XM". A missed lookup leaves outVal at the enum's
		/// default value, which then goes to the ECM test.
		/// </summary>
		public string GetIMCType(string a_refUri)
		{
			string pointType = string.Empty;
			string[] sArray = a_refUri.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
			string configUri = IMC_CONFIG_STR + sArray[2] + "/";
			XMDeviceTypes outVal = XMDeviceTypes.Undefined;
			if (IMCDevicesReferenceList.TryGetValue(configUri, out outVal) && outVal == XMDeviceTypes.XM70)
			{
				if (sArray[3] == "19")
				{
					pointType = "PRESS";
				}
				else
				{
					pointType = "XM70";
				}
			}
			else if (outVal == XMDeviceTypes.ECM)
			{
				pointType = "ECMVar";
			}
			else
			{
				pointType = "XM";
			}
			return pointType;
		}

		/// <summary>
		/// Looks up by instance config URI; an unknown URI gives Undefined.
		/// </summary>
		public XMDeviceTypes GetDeviceType(string a_pointURI)
		{
			XMDeviceTypes deviceType = XMDeviceTypes.Undefined;
			if (m_IMCDevicesReferenceList.ContainsKey(a_pointURI))
			{
				deviceType = m_IMCDevicesReferenceList[a_pointURI];
			}
			return deviceType;
		}

		/// <summary>
		/// Like SetConfigurationData but never appends: an index with no entry leaves nvData
		/// unchanged.
		/// </summary>
		public void SetConfigurationDataIfExists(string a_ValueRef, ref TObjectMgr.TSmartValue a_svNVData, TObjectMgr.TSmartValue a_svchildData)
		{
			string key = null;
			foreach (string index in a_svNVData.ConstituantSmartValues.Keys)
			{
				if (a_svNVData.ConstituantSmartValues[index].ConstituantSmartValues["index"].GetValue().ToString() == a_ValueRef)
				{
					key = index;
					break;
				}
			}
			if (key != null)
			{
				a_svNVData.SetSmartValue(key, a_svchildData);
			}
		}

		/// <summary>
		/// Removes only the first entry whose index field matches; the removal happens after the
		/// loop, so the collection is not changed while it is being enumerated.
		/// </summary>
		public void RemoveConfigurationDataIfExists(string a_ValueRef, ref TObjectMgr.TSmartValue a_svNVData)
		{
			string key = null;
			foreach (string index in a_svNVData.ConstituantSmartValues.Keys)
			{
				if (a_svNVData.ConstituantSmartValues[index].ConstituantSmartValues["index"].GetValue().ToString() == a_ValueRef)
				{
					key = index;
					break;
				}
			}
			if (key != null)
			{
				a_svNVData.ConstituantSmartValues.Remove(key);
			}
		}

		/// <summary>
		/// Builds one nvData entry and stores the integer as upper-case hex of at least two digits,
		/// for example 0xFFFF gives "FFFF" and 0x01 gives "01".
		/// </summary>
		public TObjectMgr.TSmartValue PopulateConfigData(int a_Index, int a_Value)
		{
			TObjectMgr.TSmartValue svChild = TSmartValueFactory.CreateSmartValue(eTypeCatalog.melremex_imcDeviceIndex_v1.value);
			svChild.ConstituantSmartValues["index"].SetValue(a_Index);
			svChild.ConstituantSmartValues["data"].SetValue(ConvertIntToHex(a_Value, "X2"));
			return svChild;
		}

		/// <summary>
		/// Stores the text as given, for packed values longer than an int can hold.
		/// </summary>
		public TObjectMgr.TSmartValue PopulateConfigData(int a_Index, string a_Value)
		{
			TObjectMgr.TSmartValue svChild = TSmartValueFactory.CreateSmartValue(eTypeCatalog.melremex_imcDeviceIndex_v1.value);
			svChild.ConstituantSmartValues["index"].SetValue(a_Index);
			svChild.ConstituantSmartValues["data"].SetValue(a_Value);
			return svChild;

		}

		/// <summary>
		/// Gives the same form as IMC_CONFIG_STR plus an instance and a slash, so the result
		/// matches reference-list keys.
		/// </summary>
		public static string GetUriForIndex(string a_Index)
		{
			return String.Format("/evox/imc/config/{0}/", a_Index);
		}

		/// <summary>
		/// Takes a dotted reference name: for a name starting with ECM the instance is element 1,
		/// otherwise element 2. For example "ECM.4.ECMVar2" and "A.B.4.UIO3" both give instance 4's
		/// config URI. A name with too few parts throws IndexOutOfRangeException.
		/// </summary>
		public static string GetConfigUriForReferenceName(string a_Name)
		{
			string[] refNameSplit = a_Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (a_Name.StartsWith("ECM"))
			{
				return String.Format("/evox/imc/config/{0}/", refNameSplit[1]);
			}
			else
			{
				return String.Format("/evox/imc/config/{0}/", refNameSplit[2]);
			}
		}

		/// <summary>
		/// Same split as GetConfigUriForReferenceName, aimed at the discovered-devices path.
		/// </summary>
		public static string GetDeviceUriForReferenceName(string a_Name)
		{
			string[] refNameSplit = a_Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (a_Name.StartsWith("ECM"))
			{
				return String.Format("/evox/imc/devices/{0}/", refNameSplit[1]);
			}
			else
			{
				return String.Format("/evox/imc/devices/{0}/", refNameSplit[2]);
			}
		}

		/// <summary>
		/// Adds the point number by removing "ECMVar" or "UIO" from the next element, so
		/// "A.B.4.UIO3" gives instance 4, point 3. Replace removes every occurrence, not only a
		/// prefix.
		/// </summary>
		public static string GetPointConfigUriForReferenceName(string a_Name)
		{
			string[] refNameSplit = a_Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (a_Name.StartsWith("ECM"))
			{
				return String.Format("/evox/imc/config/{0}/{1}/", refNameSplit[1], refNameSplit[2].Replace("ECMVar", ""));
			}
			else
			{
				{
					return String.Format("/evox/imc/config/{0}/{1}/", refNameSplit[2], refNameSplit[3].Replace("UIO", ""));
				}
			}
		}

		/// <summary>
		/// Device-path twin of GetPointConfigUriForReferenceName, with the same split rules.
		/// </summary>
		public static string GetPointDeviceUriForReferenceName(string a_Name)
		{
			string[] refNameSplit = a_Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (a_Name.StartsWith("ECM"))
			{
				return String.Format("/evox/imc/devices/{0}/{1}/", refNameSplit[1], refNameSplit[2].Replace("ECMVar", ""));
			}
			else
			{
				{
					return String.Format("/evox/imc/devices/{0}/{1}/", refNameSplit[2], refNameSplit[3].Replace("UIO", ""));
				}
			}
		}

		/// <summary>
		/// Expects a point config URI in the form GetPointConfigUriForReferenceName builds, so
		/// element 3 of the split is the instance and element 4 the point number. It returns false
		/// only when the instance is unknown locally or has no config value. Otherwise it returns
		/// true, whether or not a matching point was found.
		/// </summary>
		public bool RemoveDescriptionForPoint(string a_RefUri, bool a_UriOnly)
		{
			string[] uriSplit = a_RefUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string deviceUri = GetUriForIndex(uriSplit[3]);

			if (!m_IMCDevicesReferenceList.ContainsKey(deviceUri))
			{
				return false;
			}
             
			XMDeviceTypes devType = this.m_IMCDevicesReferenceList[deviceUri];
			TObjectMgr.TSmartValue svConfigValue = m_IMCConfigDeviceList.GetSmartValue(deviceUri);

			if (svConfigValue == null)
			{
				return false;
			}

			// XM70 points go to their own handler, and this method returns true whatever that
			// handler reports.
			if (devType == XMDeviceTypes.XM70)
			{
				this.RemoveDescriptionForXM70(svConfigValue, int.Parse(uriSplit[4]));
				return true;
			}

			TObjectMgr.TSmartValue ioDesc = svConfigValue.GetSmartValue("ioDesc");
			TObjectMgr.TSmartValue nvData = svConfigValue.GetSmartValue("nvData");

			// Removes the first ioDesc entry whose pointNumber matches, then resets that point's
			// nvData entries; the break right after keeps the enumeration from continuing over the
			// changed collection.
			foreach (string indexKey in ioDesc.ConstituantSmartValues.Keys)
			{
				int ptNumber = (int)ioDesc.ConstituantSmartValues[indexKey].ConstituantSmartValues["pointNumber"].GetValue();
				int keyToRemove = int.Parse(uriSplit[4]);
				if (ptNumber == keyToRemove)
				{
					ioDesc.ConstituantSmartValues.Remove(indexKey);
					//NVData
					if (keyToRemove == 1)
					{
						// Points 1 to 4 share a pattern: entries 7, 9, 11 and 13 go back to
						// "FFFF". XM32 then resets two more entries, while any other type resets
						// two, drops a third if present and patches the packed entry at offset
						// (point - 1) * 2.
						this.SetConfigurationData("7", ref nvData, PopulateConfigData(7, 0xFFFF));
						if (devType == XMDeviceTypes.XM32)
						{
							this.SetConfigurationData("15", ref nvData, PopulateConfigData(15, 0xFFFF));
							this.SetConfigurationData("25", ref nvData, PopulateConfigData(25, 0x11));
						}
						else
						{
							this.SetConfigurationData("18", ref nvData, PopulateConfigData(18, 0xFFFF));
							this.SetConfigurationData("22", ref nvData, PopulateConfigData(22, 0xFF));
							this.RemoveConfigurationDataIfExists("26", ref nvData);
							// Offset 0 patches the first two characters of the packed string for
							// point 1; points 2, 3 and 4 use 2, 4 and 6.
							this.ResetXM30CommLossNvData(ref nvData, 0);
						}
					}
					else if (keyToRemove == 2)
					{
						this.SetConfigurationData("9", ref nvData, PopulateConfigData(9, 0xFFFF));
						if (devType == XMDeviceTypes.XM32)
						{
							this.SetConfigurationData("17", ref nvData, PopulateConfigData(17, 0xFFFF));
							this.SetConfigurationData("26", ref nvData, PopulateConfigData(26, 0x11));
						}
						else
						{
							this.SetConfigurationData("19", ref nvData, PopulateConfigData(19, 0xFFFF));
							this.SetConfigurationData("23", ref nvData, PopulateConfigData(23, 0xFF));
							this.RemoveConfigurationDataIfExists("27", ref nvData);
							this.ResetXM30CommLossNvData(ref nvData, 2);
						}
					}
					else if (keyToRemove == 3)
					{
						this.SetConfigurationData("11", ref nvData, PopulateConfigData(11, 0xFFFF));
						if (devType == XMDeviceTypes.XM32)
						{
							this.SetConfigurationData("19", ref nvData, PopulateConfigData(19, 0xFFFF));
							this.SetConfigurationData("27", ref nvData, PopulateConfigData(27, 0x11));
						}
						else
						{
							this.SetConfigurationData("20", ref nvData, PopulateConfigData(20, 0xFFFF));
							this.SetConfigurationData("24", ref nvData, PopulateConfigData(24, 0xFF));
							this.RemoveConfigurationDataIfExists("28", ref nvData);
							this.ResetXM30CommLossNvData(ref nvData, 4);
						}
					}
					else if (keyToRemove == 4)
					{
						this.SetConfigurationData("13", ref nvData, PopulateConfigData(13, 0xFFFF));
						if (devType == XMDeviceTypes.XM32)
						{
							this.SetConfigurationData("21", ref nvData, PopulateConfigData(21, 0xFFFF));
							this.SetConfigurationData("28", ref nvData, PopulateConfigData(28, 0x11));
						}
						else
						{
							this.SetConfigurationData("21", ref nvData, PopulateConfigData(21, 0xFFFF));
							this.SetConfigurationData("25", ref nvData, PopulateConfigData(25, 0xFF));
							this.RemoveConfigurationDataIfExists("29", ref nvData);
							this.ResetXM30CommLossNvData(ref nvData, 6);
						}
					}
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Removes the matching ioDesc entry. If other points remain, it resets that point's nvData
		/// entries and patches its slices of the packed entries at indexes 46 to 49. If it was the
		/// last point, all XM70 defaults are reapplied. Returns false only when no point matched.
		/// </summary>
		private bool RemoveDescriptionForXM70(TObjectMgr.TSmartValue a_configValue, int a_ptNumber)
		{
			bool isSuccess = false;
			TObjectMgr.TSmartValue ioDesc = a_configValue.GetSmartValue("ioDesc");
			TObjectMgr.TSmartValue nvData = a_configValue.GetSmartValue("nvData");

			foreach (string indexVal in ioDesc.ConstituantSmartValues.Keys)
			{
				int ptNumber = (int)ioDesc.ConstituantSmartValues[indexVal].ConstituantSmartValues["pointNumber"].GetValue();
				if (ptNumber == a_ptNumber)
				{
					ioDesc.ConstituantSmartValues.Remove(indexVal);
					if (ioDesc.ConstituantSmartValues.Keys.Count > 0)
					{
						// Offsets follow the packed layouts. Comm-loss uses (point - 1) * 2 for
						// points 1 to 10. Delta uses 4-character slots: points 11 to 18 at 0 to
						// 28, points 5 to 10 at 32 to 52 and point 19 at 56. UI types and filters
						// use 2-character slots in the same order, and filters also give point 19
						// slot 28. A point outside 1 to 19 changes no nvData but still counts as
						// success.
						switch (a_ptNumber)
						{
							case 1:
								this.SetConfigurationData("7", ref nvData, PopulateConfigData(7, 0xFFFF));
								this.UpdateCommLossNvData(ref nvData, 0);
								break;
							case 2:
								this.SetConfigurationData("9", ref nvData, PopulateConfigData(9, 0xFFFF));
								this.UpdateCommLossNvData(ref nvData, 2);
								break;
							case 3:
								this.SetConfigurationData("11", ref nvData, PopulateConfigData(11, 0xFFFF));
								this.UpdateCommLossNvData(ref nvData, 4);
								break;
							case 4:
								this.SetConfigurationData("13", ref nvData, PopulateConfigData(13, 0xFFFF));
								this.UpdateCommLossNvData(ref nvData, 6);
								break;
							case 5:
								this.SetConfigurationData("31", ref nvData, PopulateConfigData(31, 0xFFFF));
								this.SetConfigurationData("58", ref nvData, PopulateConfigData(58, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("64", ref nvData, PopulateConfigData(64, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 8);
								this.UpdateDeltaNvData(ref nvData, 32);
								this.UpdateUITypesNvData(ref nvData, 16);
								this.UpdateFiltersNvData(ref nvData, 16);
								break;
							case 6:
								this.SetConfigurationData("33", ref nvData, PopulateConfigData(33, 0xFFFF));
								this.SetConfigurationData("59", ref nvData, PopulateConfigData(59, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("65", ref nvData, PopulateConfigData(65, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 10);
								this.UpdateDeltaNvData(ref nvData, 36);
								this.UpdateUITypesNvData(ref nvData, 18);
								this.UpdateFiltersNvData(ref nvData, 18);
								break;
							case 7:
								this.SetConfigurationData("35", ref nvData, PopulateConfigData(35, 0xFFFF));
								this.SetConfigurationData("60", ref nvData, PopulateConfigData(60, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("66", ref nvData, PopulateConfigData(66, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 12);
								this.UpdateDeltaNvData(ref nvData, 40);
								this.UpdateUITypesNvData(ref nvData, 20);
								this.UpdateFiltersNvData(ref nvData, 20);
								break;
							case 8:
								this.SetConfigurationData("37", ref nvData, PopulateConfigData(37, 0xFFFF));
								this.SetConfigurationData("61", ref nvData, PopulateConfigData(61, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("67", ref nvData, PopulateConfigData(67, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 14);
								this.UpdateDeltaNvData(ref nvData, 44);
								this.UpdateUITypesNvData(ref nvData, 22);
								this.UpdateFiltersNvData(ref nvData, 22);
								break;
							case 9:
								this.SetConfigurationData("39", ref nvData, PopulateConfigData(39, 0xFFFF));
								this.SetConfigurationData("62", ref nvData, PopulateConfigData(62, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("68", ref nvData, PopulateConfigData(68, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 16);
								this.UpdateDeltaNvData(ref nvData, 48);
								this.UpdateUITypesNvData(ref nvData, 24);
								this.UpdateFiltersNvData(ref nvData, 24);
								break;
							case 10:
								this.SetConfigurationData("41", ref nvData, PopulateConfigData(41, 0xFFFF));
								this.SetConfigurationData("63", ref nvData, PopulateConfigData(63, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.SetConfigurationData("69", ref nvData, PopulateConfigData(69, "FFFFFFFFFFFFFFFF"));
								this.UpdateCommLossNvData(ref nvData, 18);
								this.UpdateDeltaNvData(ref nvData, 52);
								this.UpdateUITypesNvData(ref nvData, 26);
								this.UpdateFiltersNvData(ref nvData, 26);
								break;
							case 11:
								this.SetConfigurationData("15", ref nvData, PopulateConfigData(15, 0xFFFF));
								this.SetConfigurationData("50", ref nvData, PopulateConfigData(50, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 0);
								this.UpdateUITypesNvData(ref nvData, 0);
								this.UpdateFiltersNvData(ref nvData, 0);
								break;
							case 12:
								this.SetConfigurationData("17", ref nvData, PopulateConfigData(17, 0xFFFF));
								this.SetConfigurationData("51", ref nvData, PopulateConfigData(51, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 4);
								this.UpdateUITypesNvData(ref nvData, 2);
								this.UpdateFiltersNvData(ref nvData, 2);
								break;
							case 13:
								this.SetConfigurationData("19", ref nvData, PopulateConfigData(19, 0xFFFF));
								this.SetConfigurationData("52", ref nvData, PopulateConfigData(52, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 8);
								this.UpdateUITypesNvData(ref nvData, 4);
								this.UpdateFiltersNvData(ref nvData, 4);
								break;
							case 14:
								this.SetConfigurationData("21", ref nvData, PopulateConfigData(21, 0xFFFF));
								this.SetConfigurationData("53", ref nvData, PopulateConfigData(53, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 12);
								this.UpdateUITypesNvData(ref nvData, 6);
								this.UpdateFiltersNvData(ref nvData, 6);
								break;
							case 15:
								this.SetConfigurationData("23", ref nvData, PopulateConfigData(23, 0xFFFF));
								this.SetConfigurationData("54", ref nvData, PopulateConfigData(54, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 16);
								this.UpdateUITypesNvData(ref nvData, 8);
								this.UpdateFiltersNvData(ref nvData, 8);
								break;
							case 16:
								this.SetConfigurationData("25", ref nvData, PopulateConfigData(25, 0xFFFF));
								this.SetConfigurationData("55", ref nvData, PopulateConfigData(55, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 20);
								this.UpdateUITypesNvData(ref nvData, 10);
								this.UpdateFiltersNvData(ref nvData, 10);
								break;
							case 17:
								this.SetConfigurationData("27", ref nvData, PopulateConfigData(27, 0xFFFF));
								this.SetConfigurationData("56", ref nvData, PopulateConfigData(56, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 24);
								this.UpdateUITypesNvData(ref nvData, 12);
								this.UpdateFiltersNvData(ref nvData, 12);
								break;
							case 18:
								this.SetConfigurationData("29", ref nvData, PopulateConfigData(29, 0xFFFF));
								this.SetConfigurationData("57", ref nvData, PopulateConfigData(57, "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"));
								this.UpdateDeltaNvData(ref nvData, 28);
								this.UpdateUITypesNvData(ref nvData, 14);
								this.UpdateFiltersNvData(ref nvData, 14);
								break;
							case 19:
								this.SetConfigurationData("42", ref nvData, PopulateConfigData(42, 0xFFFF));
								this.SetConfigurationData("43", ref nvData, PopulateConfigData(43, 0xFFFF));
								this.UpdateDeltaNvData(ref nvData, 56);
								this.UpdateFiltersNvData(ref nvData, 28);
								break;
						}
						isSuccess = true;
					}
					else
					{
						// With no points left, the whole XM70 default set replaces the per-point
						// entries.
						this.UpdateXM70NvDataDefaultValues(ref nvData);
						isSuccess = true;
					}
					break;
				}
			}
			return isSuccess;
		}

		/// <summary>
		/// Reads the entry at collection key "14", not by index field, patches two characters at
		/// ptIndex with "11" and stores the result as index 17. Key 14 is where index 17 lands when
		/// PopulateXM30DefaultValues fills an empty nvData.
		/// </summary>
		private void ResetXM30CommLossNvData(ref TObjectMgr.TSmartValue svNVData, int ptIndex)
		{
			string commLossData = svNVData.ConstituantSmartValues["14"].ConstituantSmartValues["data"].GetValue().ToString();
			commLossData = UpdateDefaultNvValues(ref commLossData, ptIndex, "11");
			this.SetConfigurationData("17", ref svNVData, PopulateConfigData(17, commLossData));
		}

		/// <summary>
		/// Reads key "21", the position of index 46 in an XM70 nvData filled from empty, patches
		/// "11" at ptIndex and writes the result back as index 46.
		/// </summary>
		private void UpdateCommLossNvData(ref TObjectMgr.TSmartValue svNVData, int ptIndex)
		{
			string nvCommLoss = svNVData.ConstituantSmartValues["21"].ConstituantSmartValues["data"].GetValue().ToString();
			nvCommLoss = this.UpdateDefaultNvValues(ref nvCommLoss, ptIndex, "11");
			this.SetConfigurationData("46", ref svNVData, PopulateConfigData(46, nvCommLoss));
		}

		/// <summary>
		/// Same approach for the delta string: key "22" holds index 47 in that layout, and the
		/// patch is four zeros.
		/// </summary>
		private void UpdateDeltaNvData(ref TObjectMgr.TSmartValue svNVData, int ptIndex)
		{
			string nvDelta = svNVData.ConstituantSmartValues["22"].ConstituantSmartValues["data"].GetValue().ToString();
			nvDelta = this.UpdateDefaultNvValues(ref nvDelta, ptIndex, "0000");
			this.SetConfigurationData("47", ref svNVData, PopulateConfigData(47, nvDelta));
		}

		/// <summary>
		/// UI types: key "23" holds index 48, and two characters become "FF".
		/// </summary>
		private void UpdateUITypesNvData(ref TObjectMgr.TSmartValue svNVData, int ptIndex)
		{
			string nvUITypes = svNVData.ConstituantSmartValues["23"].ConstituantSmartValues["data"].GetValue().ToString();
			nvUITypes = this.UpdateDefaultNvValues(ref nvUITypes, ptIndex, "FF");
			this.SetConfigurationData("48", ref svNVData, PopulateConfigData(48, nvUITypes));
		}

		/// <summary>
		/// Filters: key "24" holds index 49, and two characters become "00".
		/// </summary>
		private void UpdateFiltersNvData(ref TObjectMgr.TSmartValue svNVData, int ptIndex)
		{
			string nvFilters = svNVData.ConstituantSmartValues["24"].ConstituantSmartValues["data"].GetValue().ToString();
			nvFilters = this.UpdateDefaultNvValues(ref nvFilters, ptIndex, "00");
			this.SetConfigurationData("49", ref svNVData, PopulateConfigData(49, nvFilters));
		}

		/// <summary>
		/// Reads one URI through a fresh read helper. A per-URI error is logged and turns OK into
		/// FAIL, and a_smartvalue is set only on OK, so it is null on every failure.
		/// </summary>
		private TStatus ReadSingleURI(string uriToRead, out TObjectMgr.TSmartValue a_smartvalue)
		{
			//Output the controller value
			TStatus opStatus = TStatus.FAIL;
			AppObjectRead appObjRead = new AppObjectRead();
			appObjRead.ServerAddress = ServerAddress;

			a_smartvalue = null;

			//Make sure the ref is added as a valid uri
			appObjRead.AddObject(uriToRead);
			opStatus = appObjRead.Read(null, null);
			if (appObjRead.HasError(uriToRead))
			{
				TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(appObjRead.GetErrorMessage(uriToRead));
				if (opStatus == TStatus.OK)
				{
					opStatus = TStatus.FAIL;
				}
			}
			if (opStatus.Equals(TStatus.OK))
			{
				a_smartvalue = appObjRead.GetObjectSmartValue(uriToRead);
			}
			return opStatus;
		}

		/// <summary>
		/// Reads all URIs in one request. Per-URI errors are logged but do not change the returned
		/// status, so a caller can get OK while some URIs are in error; the collection is handed
		/// back only on OK.
		/// </summary>
		private TStatus ReadBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData)
		{
			//Output the controller value
			TStatus opStatus = TStatus.FAIL;
			AppObjectRead appObjRead = new AppObjectRead();
			appObjRead.ServerAddress = ServerAddress;
			appObjRead._DeviceType = this._DeviceType;
			a_smartData = null;
			foreach (string uri in a_UrisToRead)
			{
				appObjRead.AddObject(uri);
			}

			opStatus = appObjRead.Read(null, null);
			foreach (string uri in appObjRead.AddedURIList)
			{
				//Check for error
				if (appObjRead.HasError(uri))
				{
					TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(appObjRead.GetErrorMessage(uri));
					continue;
				}
			}

			if (opStatus.Equals(TStatus.OK))
			{
				a_smartData = appObjRead.SmartdataCollection;
			}
			return opStatus;
		}

		/// <summary>
		/// Posts an operation and returns only its status; the output value is not passed back.
		/// </summary>
		private TStatus PostOperationToController(string a_URI, TObjectMgr.TSmartValue a_SVIn, TObjectMgr.TSmartValue a_SVOut)
		{
			AppOperation app = new AppOperation();
			app.ServerAddress = ServerAddress;

			//POST action and wait for result
			TStatus opStatus = app.PerformOperation(a_URI, a_SVIn, a_SVOut, null, null);

			return opStatus;
		}

		/// <summary>
		/// Also hands back the helper's OutputValue, which the make calls read the new instance
		/// reference from.
		/// </summary>
		private TStatus PostOperationToController(string a_URI, TObjectMgr.TSmartValue a_SVIn, TObjectMgr.TSmartValue a_SVOut, out TObjectMgr.TSmartValue a_SVReference)
		{
			AppOperation app = new AppOperation();
			app.ServerAddress = ServerAddress;

			//POST action and wait for result
			TStatus opStatus = app.PerformOperation(a_URI, a_SVIn, a_SVOut, null, null);
			a_SVReference = app.OutputValue;
			return opStatus;
		}

		/// <summary>
		/// a_Length is a .NET numeric format string, for example 10 with "X2" gives "0A".
		/// </summary>
		public static string ConvertIntToHex(int a_Value, string a_Length)
		{
			return a_Value.ToString(a_Length);
		}

		/// <summary>
		/// Parses hex text, for example "0A" gives 10; text that is not hex throws FormatException.
		/// </summary>
		public static int ConvertHexToInt(string a_Value)
		{
			return int.Parse(a_Value, System.Globalization.NumberStyles.HexNumber);
		}

		/// <summary>
		/// Prefers reqHwNum, found on config values, over hwNum, found on discovered values. The
		/// member's text is parsed as a decimal int and cast to the enum. With neither member, or a
		/// reqHwNum that maps to Undefined, the result is XM30; an hwNum that maps to Undefined
		/// stays Undefined. Text that is not a decimal integer throws.
		/// </summary>
		public static XMDeviceTypes GetIMCDeviceType(TObjectMgr.TSmartValue a_imcConfigVal)
		{
			XMDeviceTypes deviceType = XMDeviceTypes.XM30;
			if (a_imcConfigVal.ConstituantSmartValues.Contains("reqHwNum"))
			{
				deviceType = (XMDeviceTypes)int.Parse(a_imcConfigVal.ConstituantSmartValues["reqHwNum"].GetValue().ToString());
				if (deviceType == XMDeviceTypes.Undefined)
				{
					deviceType = XMDeviceTypes.XM30;
				}
			}
			else if (a_imcConfigVal.ConstituantSmartValues.Contains("hwNum"))
			{
				deviceType = (XMDeviceTypes)int.Parse(a_imcConfigVal.ConstituantSmartValues["hwNum"].GetValue().ToString());
			}
			return deviceType;
		}

		/// <summary>
		/// Overwrites defaultValue.Length characters at index, for example "0A0B0C" with index 2
		/// and "FF" becomes "0AFF0C". The length is unchanged. If index plus that length passes the
		/// end, StringBuilder.Remove throws ArgumentOutOfRangeException. The ref argument itself is
		/// left as it was, and the result is returned.
		/// </summary>
		private string UpdateDefaultNvValues(ref string nvVariable, int index, string defaultValue)
		{
			StringBuilder updatedNvVariable = new StringBuilder();
			updatedNvVariable.Append(nvVariable);
			updatedNvVariable.Remove(index, defaultValue.Length);
			updatedNvVariable.Insert(index, defaultValue);
			return updatedNvVariable.ToString();
		}
	}
}
