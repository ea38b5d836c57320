/*
 * Implements SC controller behaviour on top of TPointDevice. It reports the device type and
 * version, routes and checks files for transfer, restarts the controller, and builds equipment,
 * system, attribute and display-name lookups from controller reads and local XML files. The CPC,
 * area and VAS lists, the display-name map and the direction map are built on first access and
 * then kept for the device's lifetime. The WCI wireless calls depend on order: ReadSCWCIDetails
 * fills SCWCIList, and SelectedWCINumber must be set before the open, close, exit, create and join
 * operations, because each builds its URI from that number. Firmware checks parse the latest
 * firmware file name and the device product version into numbers and compare them.
 */
namespace Melremex.TTU.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Xml;
	using Functions.Utilities;
	using OPSupport;
	using Melremex.TTU.TTUFramework.Interface;
	using TObjectModel.TObjectMgr;
	using TOPBase;
	using App = OPSupport.App;
	using OPSupport.Exceptions;

	/// <summary>
	/// Summary description for TSCDevice.
	/// </summary>
	/// <remarks>
	/// This class provides all implementation specific to SC controllers.
	/// </remarks>
	class TSCDevice : TPointDevice, ISCDevice
	{
		#region Constants

		/// <summary>
		/// Created once in the constructor for this device. GetUriNameResolver, RefreshUriName and
		/// GetDeviceSpecificReferenceName all delegate to it.
		/// </summary>
		private readonly TUriNameResolver m_uriNameResolver;

		#endregion

		#region Member Variables

		/// <summary>
		/// Each of these three lists stays null until its property is first read, and is then built
		/// once and reused.
		/// </summary>
		ISystemInfoList m_cpcInfoList;
		ISystemInfoList m_vasInfoList;
		ISystemInfoList m_areaInfoList;

		/// <summary>
		/// Filled once through EquipmentPtsDisplayNames and never rebuilt by this class afterwards.
		/// </summary>
		private Dictionary<string, string> m_displayNames;
		/// <summary>
		/// Maps a trimmed key name to its direction text; filled once through PropertyDirection.
		/// </summary>
		private Dictionary<string, string> m_direction;

		/// <summary>
		/// Replaced by a new list on every ReadSCWCIDetails call, and null until the first call.
		/// SCWCIList returns it as it stands.
		/// </summary>
		private ArrayList scWCIList;
		/// <summary>
		/// Root for every WCI read and operation. Operations append the selected number and an
		/// action: number "2" with "open" gives "/evox/wci/2/open".
		/// </summary>
		private const string wciUri = "/evox/wci/";
		/// <summary>
		/// Written only through SelectedWCINumber, which also copies the value into
		/// WCIInfo.WCILinkNumber.
		/// </summary>
		private string wciNumber;
        /// <summary>
        /// Holds the result of the latest IsWCICommUp call and is reset at the start of each call.
        /// </summary>
        private bool wciCommStatus = false;

		#endregion

        #region Properties

		public override OPSupport.DeviceType DeviceType
		{
			get { return OPSupport.DeviceType.SC; }
		}


        /// <summary>
        /// Gets the version of the SC - v1 , v2 or v3
        /// </summary> 
		public SCVersion SCVersion
		{
            get
            {
			    // Starts at v3, so any product version that does not begin with v1, v2 or v3 (for
			    // example "v4.0" or an empty string) reports v3.
			    SCVersion version = SCVersion.v3;
			    // Lower-cased first, so "V2.1" and "v2.1" both map to v2.
			    string productVersion = this.About.ProductVersion.Value.ToString().ToLower();
			    if (productVersion.StartsWith("v1"))
			    { 
				    version = SCVersion.v1;
			    }	
			    else if (productVersion.StartsWith("v2"))
			    {
				    version = SCVersion.v2;
			    }	
			    else if (productVersion.StartsWith("v3"))
			    {
				    version = SCVersion.v3;
			    }

                return version;
            }
		}

		/// <summary>
		/// Returns true only when WCI support is on and the given WCI number answers its
		/// shortAddress read.
		/// </summary>
		public bool IsWCICommUp(string a_scWCINumber)
		{
            // Reset first, so a success from an earlier call cannot carry over when this read
            // fails or WCI support is off.
            this.wciCommStatus = false;
            if (HasWCISupport == true)
            {
                // For WCI number "5" this reads "/evox/wci/5/shortAddress" from the controller at
                // this device's address.
                TSmartValue value = App.TControllerInfo.ReadController(this.ConnectionInfo.Address, wciUri + a_scWCINumber + "/shortAddress");
                if (value != null && App.TControllerInfo.IsValidSmartValue(value))
                {
                    // A valid reply counts as up unless its state is exactly Fail.
                    if (value.State != TSmartValue.TPropertyStatus.Fail)
                    {
                        wciCommStatus = true;
                    }
                }
            }
            return this.wciCommStatus;
		}

		public bool IsWirelessBoardUp
		{
			get
			{
                bool connectionStatus = false;
                if (HasWCISupport == true)
                {
                    // Reads the WCI collection root. The board counts as up only when the
                    // collection has at least one child.
                    TSmartValue value = App.TControllerInfo.ReadController(this.ConnectionInfo.Address, wciUri);
                    if (value != null && App.TControllerInfo.IsValidSmartValue(value))
                    {
                        if (value.Count > 0)
                        {
                            connectionStatus = true;
                        }
                        else
                        {
                            connectionStatus = false;
                        }
                    }
                }
                return connectionStatus;
			}
		}

		public override bool DisableNotificationClassForDatalog
		{
			get
			{
				bool disable = false;
				// RemoteTAV connections never disable the class. Any other connection disables it
				// when the product version starts with "v1", in any letter case.
				if (!this.ConnectionInfo.ConnectionType.Equals(ConnectionType.RemoteTAV)) 
				{
					if (this.About.ProductVersion.Value.ToString().StartsWith("v1", true, CultureInfo.InvariantCulture)) 
					{
						disable = true;
					}
				}
				return disable;
			}
		}

		/// <summary>
		/// Built in the constructor from the device URI. It supplies the user-created objects used
		/// by GetAvailablePointURIs, GetReferences, ClearSoftwarePointsData and
		/// AddBackRevertedPoint.
		/// </summary>
		internal TSCRegistry Registry { get; private set; }

		public ISystemInfoList CPCInfoList
		{
			// The first read constructs the list with this device; later reads return the same
			// instance.
			get { return m_cpcInfoList ?? (m_cpcInfoList = new TCPCInfoList(this)); }
		}

		public ISystemInfoList AreaInfoList
		{
			get { return m_areaInfoList ?? (m_areaInfoList = new TAreaInfoList(this)); }
		}

		public ISystemInfoList VasInfoList
		{
			get { return m_vasInfoList ?? (m_vasInfoList = new TVasInfoList(this)); }
		}

		public bool FilterEnabled
		{
			// Comes from the global user preferences, so it is the same for every device.
			get { return TUserPreferences.FilterEnabled; }
		}

		public Dictionary<string, string> EquipmentPtsDisplayNames
		{
			// The first read loads the XML files and the controller's user keys. A failed load
			// yields an empty map, which is cached too, so it is not retried.
			get { return m_displayNames ?? (m_displayNames = GetDisplayNames()); }
		}

		public Dictionary<string, string> PropertyDirection
		{
			// Same caching as the display names: an empty map from a failed load is kept as well.
			get { return m_direction ?? (m_direction = GetRWDirection()); }
		}

		/// <summary>
		/// Sent with Password to the connection manager in Refresh. The constructor starts it as an
		/// empty string.
		/// </summary>
		public string UserId { get; set; }

		public string Password { get; set; }

		public ArrayList SCWCIList
		{
			get { return this.scWCIList; }
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Relative folder used for this device type's backups.
		/// </summary>
		public override string BackupSubpath
		{
			get { return "SC\\"; }
		}

		#endregion

		#region Construction

		/// <summary>
		/// Creates a TSCDevice object that implements SC device functions.
		/// </summary>
		public TSCDevice()
		{
		}

		/// <summary>
		/// Creates a device object that encapsulates SC specific methods.
		/// </summary>
		/// <param name="a_ConnectionInfo">IConnectionInfo object that represents a device.</param>
		/// <remarks>
		/// No online references to this device are made in this constructor.
		/// </remarks>
		public TSCDevice(IConnectionInfo a_ConnectionInfo) : base(a_ConnectionInfo)
		{			 
			// Set the user id to zero length string. We dont want
			// to set it to null. When we save to file, we dont want
			// any UserId (which we wont have, if we are offline) to
			// have a name of "<null>"
			UserId = string.Empty;
            //We should set PointsLightImpl first. This is used/needed by Registry
            ConnectionInfo = a_ConnectionInfo;
			// Registry and the other helpers below all take this device or its URI, so
			// ConnectionInfo must already be assigned above.
			PointsLightImpl = new TSCPointsLight(this);
			Registry = new TSCRegistry(ConnectionInfo.DeviceURI.ToString());
			m_uriNameResolver = new TUriNameResolver(this);

		    // Session data logging and trends are per-device helpers bound to this instance.
		    SessionDataLogger = new TPointDeviceSessionDataLogger(this);
		    Trends = new TPointDeviceTrends(this);
		}

		#endregion

        /// <summary>
        /// Clears the local software point data and the loaded points, then reloads user-created
        /// points. The registry is refreshed only if that reload returns Ok, and the light point
        /// data is cleared either way. The first failing status is returned, or Ok.
        /// </summary>
        public override TStatus ClearSoftwarePointsData()
		{
            AppConfig.SWPointData.ClearContents();
			this.PointsImpl.Clear();

			TStatus status = this.AppConfig.RefreshUserCreatedPts();

			if (status == TStatus.Ok)
			{
				status = this.Registry.RefreshUserCreatedObjects();
			}

			this.PointsLight.ClearSoftwarePointLightData();	

			return status;
		}

        #region IDevice Members

		#region Variables

		/// <summary>
		/// Collects the owned URI of each registry entry flagged as a user-created point and skips
		/// all other entries. The list is empty when there are none.
		/// </summary>
		internal override ArrayList GetAvailablePointURIs()
		{
			System.Collections.ArrayList pointURIs = new ArrayList();

			foreach (TSCRegisteredObject regObj in this.Registry.UserCreatedObject)
			{
				if (regObj.IsUserCreatedPoint)
				{
					pointURIs.Add(regObj.ObjectOwnedUri);
				}
			}

			return pointURIs;
		}

		#endregion Variables

		#region File Transfer

		/// <summary>
		/// Maps a file name to a destination name by its extension alone: "fw.BIN" gives "app" and
		/// "logic.bc" gives "tgp".
		/// </summary>
		public override string GetLocationForFileTransfer(string fileNameWithExtension)
		{
			// based on the file extension, set the location.
			// bin files to be delivered to the app directory
			// bc files to tgp

			string fileExtention = Path.GetExtension(fileNameWithExtension);
			#region SC File routing
		          
			// The comparison ignores case, so ".BIN" or ".ZIP" is routed like ".bin" or ".zip".
			switch (fileExtention.ToLower())
			{
				case ".bin":
					return("app");
				case ".bc":
					return("tgp");
                case ".zip":
                    return "zip";
				// Every other extension, including the empty one of a name without an extension,
				// goes to "updates"; ".tgz" and ".scfw" land here.
				default:
					return("updates");
			}
		
			#endregion
		
		}

		/// <summary>
		/// Throws on a null or empty name or a missing file, and returns false for extensions that
		/// IsValidFileExtension rejects. Zip files are unpacked and their contents checked; every
		/// other accepted extension passes without a content check.
		/// </summary>
		public override bool IsFileValidForTransfer(string a_FileName)
		{
			// validate input params
			if(String.IsNullOrEmpty(a_FileName))
			{
				throw new ArgumentNullException("a_FileName");
			}

			if(!File.Exists(a_FileName))
			{
				throw new FileNotFoundException("File not found.", a_FileName);
			}

			bool isValid = false;
			string fileName = Path.GetFileName(a_FileName);
			string extension = Path.GetExtension(fileName);

			if(!IsValidFileExtension(extension))
			{
				return isValid;
			}

			if(extension.ToLower().Equals(".zip")) // add restrictions based on T-code
			{
				// Uses a temp folder named after the zip: "pkg.zip" unpacks into a "pkg" folder
				// under the temp path.
				string unzipPath = String.Format("{0}\\{1}\\",
					Path.GetTempPath(), Path.GetFileNameWithoutExtension(fileName));
				try
				{
					// Any folder left from an earlier check is removed first, so old files cannot
					// satisfy the checks below.
					if(Directory.Exists(unzipPath))
					{
						Utilities_Files.deleteFolder(unzipPath);
					}

					// If unpacking throws, the empty catch below swallows it and isValid stays
					// false.
					Utilities_Files.UnZip(a_FileName, unzipPath);

					// A plain package is valid only when backup.tgz sits at the top level of the
					// unpacked folder.
					isValid = File.Exists(String.Format("{0}{1}", unzipPath, "backup.tgz"));
					// A zip whose name contains "wci" in any case has the backup.tgz result
					// overwritten. It is valid only if one of the three .BIN images is present, so
					// "WCI_update.zip" holding just backup.tgz gives false.
					if(Path.GetFileNameWithoutExtension(a_FileName).ToLower().Contains("wci"))
					{
						isValid = File.Exists(string.Format("{0}{1}", unzipPath, "FREESTAR.BIN")) ||
						          File.Exists(string.Format("{0}{1}", unzipPath, "FSPFLASH.BIN")) ||
						          File.Exists(string.Format("{0}{1}", unzipPath, "ST9FLASH.BIN"));
					}

				}
				catch(Exception)
				{
				}
				finally
				{
					// Runs whether or not the checks succeed, so the unpacked files never stay in
					// the temp path.
					if(Directory.Exists(unzipPath))
					{
						Utilities_Files.deleteFolder(unzipPath);
					}
				}
			}
			else
			{
				// Accepted non-zip extensions such as ".bc" or ".tgz" are valid without looking
				// inside the file.
				isValid = true;
			}
			return isValid;
		}

		#endregion

		public override bool Reset(BackgroundWorker a_bgWorker, DoWorkEventArgs a_eventArgs )
		{
            
            // Progress is reported through the supplied worker, so no event handler is attached
            // here.
            return App.TControllerInfo.RestartSCApp(this.ConnectionInfo.Address, a_bgWorker,a_eventArgs);
		}

        public override bool Reset()
        {
            // The handler is attached only while this blocking restart runs. It copies the
            // controller's progress and status text into this device's properties.
            App.TControllerInfo.RestartProgressChanged += ControllerInfoOnRestartProgressChanged;
    
            bool success = App.TControllerInfo.RestartSCApp(this.ConnectionInfo.Address,null, null);
           
            App.TControllerInfo.RestartProgressChanged -= ControllerInfoOnRestartProgressChanged;
            // Progress is set to 1 after the call returns, whether the restart succeeded or not.
            FileTransferProgress = 1;
            return success;
        }

		#region Refresh Device

		public override void Refresh()
		{
		    // The base refresh runs first; the credentials are then registered for this address.
		    base.Refresh();
			//need this cookie to be transfered with graphic, so they can successfully login.  Startup does not know userName/password
			TConnectionManager.UniqueInstance.SetNetworkCredentials(this.ConnectionInfo.Address, UserId, Password);

		}

		#endregion

        /// <summary>
        /// Controller Info on Restart Progress.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="eventArgs">event arguments.</param>
		private void ControllerInfoOnRestartProgressChanged(object sender, EventArgs eventArgs)
		{
            // Reads the shared controller info's current values instead of anything in the event
            // arguments; it is only attached during Reset().
            FileTransferProgress = App.TControllerInfo.Progress;
            FileTransferStatusText = App.TControllerInfo.StatusText;
		}

		/// <summary>
		/// IsValidFileExtension. Valid file extension for SC.
		/// </summary>
		/// <param name="a_FileExtension">file extension.</param>
		/// <returns>Flag - true/false.</returns>
		public override bool IsValidFileExtension(string a_FileExtension)
		{
			// Validate input params
			if (String.IsNullOrEmpty(a_FileExtension))
			{
				// A null or empty extension throws instead of returning false.
				throw new ArgumentNullException("a_FileExtension");
			}

			// Compared lower-case and with the leading dot, so ".ZIP" passes. ".bin" is not in
			// this list, so IsFileValidForTransfer returns false for .bin files even though
			// GetLocationForFileTransfer routes them.
			return a_FileExtension.ToLower().Equals(".bc") ||
				a_FileExtension.ToLower().Equals(".zip") ||
                a_FileExtension.ToLower().Equals(".tgz") ||	
				a_FileExtension.ToLower().Equals(".scfw") || 
				a_FileExtension.ToLower().Equals(".scos") ||
				a_FileExtension.ToLower().Equals(".mod");
		}

		public INameForUri GetUriNameResolver(string a_uri)
		{
            // The result may be null; GetDeviceSpecificReferenceName turns null into an empty
            // name.
            return m_uriNameResolver.GetNameForUri(a_uri);
		}

        protected override void RefreshUriName(string a_Uri)
        {
            m_uriNameResolver.RefreshUriName(a_Uri);
        }

        public override void RefreshUserCreatedObjects()
        {
            Registry.RefreshUserCreatedObjects();
        }

		public IEnumerable<ISoftwareReference> GetReferences(string a_ownerUri)
		{
            // Each registry entry owned by the URI is wrapped in a TSoftwareReference, and the
            // result is a new list.
            List<TSCRegisteredObject> scReferences = this.Registry.QueryForOwner(a_ownerUri);
	        IList<ISoftwareReference> references = new List<ISoftwareReference>();
        	
	        foreach (TSCRegisteredObject scReference in scReferences)
	        {
				ISoftwareReference currentReference = new TSoftwareReference(scReference);

				references.Add(currentReference);
	        }
			return references;
		}

		public IList<IEquipmentAttribute> GetEquipmentAttributes(string a_ownerUri)
		{
            List<IEquipmentAttribute> attributes = new List<IEquipmentAttribute>();

            // Owner "/equipment/ahu1" reads "/evox/equipment/ahu1/attributes". Each child's "key"
            // value becomes the attribute's last URI segment.
            TSmartValue smartValue = ReadSingleURI("/evox" + a_ownerUri + "/attributes");

            foreach (string key in smartValue.ConstituantSmartValues.Keys)
            {
                string attributeValue =  smartValue.ConstituantSmartValues[key].ConstituantSmartValues["key"].GetValue().ToString();
                string attributeURI = a_ownerUri + "/" + attributeValue;
                string attributeReferenceURI = string.Empty;

                // "attributeReference" is preferred over "reference"; when a child has neither,
                // the reference URI stays empty.
                if (smartValue.ConstituantSmartValues[key].Contains("attributeReference"))
	            {
                    attributeReferenceURI = smartValue.ConstituantSmartValues[key].ConstituantSmartValues["attributeReference"].GetValue().ToString();
	            }
                else if (smartValue.ConstituantSmartValues[key].Contains("reference"))
                {
                    attributeReferenceURI = smartValue.ConstituantSmartValues[key].ConstituantSmartValues["reference"].GetValue().ToString();
                }

                // Falls back to the raw key when no display name is known for it.
                string name = EquipmentPtsDisplayNames.ContainsKey(attributeValue) ? EquipmentPtsDisplayNames[attributeValue] : attributeValue;

                TEquipmentAttribute attribute = new TEquipmentAttribute(attributeValue, name, attributeURI, attributeReferenceURI);
                attributes.Add(attribute);
            }

            // Sorted by display name through the comparer on TEquipmentAttribute.
            attributes.Sort(TEquipmentAttribute.DisplayNameComparer);

            return attributes;
		}

        #region Display Name Resolution

        private Dictionary<string, string> GetDisplayNames()
        {
			Dictionary<string,string> displayNames = new Dictionary<string, string>();

			try
			{
                // Files are read in this order, and the first definition of a key wins. Earlier
                // files therefore override later ones, and all files override the controller's
                // user keys.
                string[] metadataFiles = {"GraphicUtility\\SCMETADATA\\EquipmentKeyNameSCMetadata.xml",
                                          "GraphicUtility\\SCMETADATA\\ApplicationObjectSCMetadata.xml",
                                          "Roles\\Roles Mapping\\UC400KeyNames.xml"};

			    foreach (string metadataFile in metadataFiles)
			    {
			        string fileLocation = string.Format("{0}\\{1}", Utilities_Directory.StartupDirectory, metadataFile);
                    if (File.Exists(fileLocation))
                    {
                        XmlDocument equipmentKeyNameList = new XmlDocument();
                        // With no resolver, loading does not fetch external DTDs or entities
                        // referenced by the XML.
                        equipmentKeyNameList.XmlResolver = null;
                        equipmentKeyNameList.Load(fileLocation);

                        XmlNodeList equipmentKeyNameNodes = equipmentKeyNameList.SelectNodes("//KeyNameDefinition");
                        foreach (XmlNode equipmentPointKeyNameNode in equipmentKeyNameNodes)
                        {
                            // A node missing KeyName or UIDisplayName throws here. The catch below
                            // then empties the whole map, including entries already loaded.
                            string pointKeyName = equipmentPointKeyNameNode.Attributes["KeyName"].Value;
                            string pointDisplayName = equipmentPointKeyNameNode.Attributes["UIDisplayName"].Value;
                            if (!displayNames.ContainsKey(pointKeyName))
                            {
                                displayNames.Add(pointKeyName, pointDisplayName);
                            }
                        }
                    }
                    else
                    {
                        // A missing file is only logged to the console, and the remaining files
                        // are still read.
                        Console.WriteLine(string.Format("File {0} not found", fileLocation));
                    }
			    }

                // User keys can only add key names that none of the files defined.
                AddUserKeyNames(ref displayNames);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				// Any failure discards everything collected so far, so callers get either a full
				// map or an empty one.
				displayNames.Clear();
			}

			return displayNames;
        }

        private void AddUserKeyNames(ref Dictionary<string, string> a_displayNames)
        {
            try
            {
                // Children of the userKeys collection are looked up by index strings "0", "1", and
                // so on, up to Count - 1.
                TSmartValue userKeysLocation = ReadSingleURI("/evox/equipment/userKeys/");
                if(userKeysLocation != null)
                {
					for(int userkeyIndex = 0; userkeyIndex < userKeysLocation.ConstituantSmartValues.Count; ++userkeyIndex)
                    {
                        TSmartValue userKey = userKeysLocation.ConstituantSmartValues[userkeyIndex.ToString()];
                        // Entries lacking either keyName or displayName are skipped.
                        if(userKey.ConstituantSmartValues.Contains("keyName") && userKey.ConstituantSmartValues.Contains("displayName"))
                        {
                            string pointKeyName = userKey.ConstituantSmartValues["keyName"].GetValue().ToString();
                            string pointDisplayName = userKey.ConstituantSmartValues["displayName"].GetValue().ToString();
                            if(!a_displayNames.ContainsKey(pointKeyName))
                            {
                                a_displayNames.Add(pointKeyName, pointDisplayName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are caught here, so entries added before the failure stay in the caller's
                // map and GetDisplayNames does not clear it.
                Console.WriteLine(ex.Message);
            }
        }

        #endregion

        #region Read/Write Direction

        private Dictionary<string, string> GetRWDirection()
        {
			Dictionary<string, string> direction = new Dictionary<string, string>();

			try
			{
                // Reads one fixed file under the startup directory. A missing file leaves the map
                // empty.
                string fileLocation = string.Format("{0}\\{1}", Utilities_Directory.StartupDirectory, "Roles\\Roles Mapping\\TTUPropertyDirection.xml");
                if (File.Exists(fileLocation))
                {
                    XmlDocument equipmentKeyNameList = new XmlDocument();
                    equipmentKeyNameList.XmlResolver = null;
                    equipmentKeyNameList.Load(fileLocation);

                    XmlNodeList directionNodes = equipmentKeyNameList.SelectNodes("//KeyDirectionDefinition");
                    foreach (XmlNode directionNode in directionNodes)
                    {
                        // Keys and directions are trimmed, and the first definition of a key wins.
                        string pointKeyName = directionNode.Attributes["KeyName"].Value.Trim();
                        string pointDirection = directionNode.Attributes["Direction"].Value.Trim();
                        if (!direction.ContainsKey(pointKeyName))
                        {
                            direction.Add(pointKeyName, pointDirection);
                        }
                    }
                }
                else
                {
                    Console.WriteLine(string.Format("File {0} not found", fileLocation));
                }
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				// Any failure, such as a node missing an attribute, empties the whole map.
				direction.Clear();
			}
			return direction;
        }

        #endregion

        #region Get Equipments and Systems

        public IList<KeyValuePair<string, string>> GetEquipments(string a_equipmentUri)
        {
            // Each child of the collection holds an equipment URI, which is read in turn. Only
            // equipment with a "name" child is listed.
            TSmartValue smartValue = this.ReadSingleURI(a_equipmentUri);
            List<KeyValuePair<string, string>> equipments = new List<KeyValuePair<string, string>>();
            foreach (TSmartString eValue in smartValue.ConstituantSmartValues.Values)
            {
                string uri = eValue.GetValue().ToString();

                TSmartValue constituantSmartValue = this.ReadSingleURI(uri);

                if (constituantSmartValue.Contains("name"))
                {
                    string name = constituantSmartValue.ConstituantSmartValues["name"].GetValue().ToString();

                    if (uri.Contains("/evox") || uri.Contains("evox"))
                    {
                        // Removes every "/evox" and then every remaining "evox":
                        // "/evox/equipment/ahu1" becomes "/equipment/ahu1".
                        uri = uri.Replace("/evox", string.Empty).Replace("evox", string.Empty);
                    }

                    KeyValuePair<string, string> value = new KeyValuePair<string, string>(uri, name);
                    equipments.Add(value);
                }
            }

            // Sorted by name with string.CompareTo, which compares by the current culture.
            equipments.Sort(ComparePointsByName);

            return equipments;
        }

        private static int ComparePointsByName(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
        {
            // Orders pairs by their Value (the display name), ignoring the URI key.
            return x.Value.CompareTo(y.Value);
        }

        public IList<KeyValuePair<string, string>> GetSystems(string a_sysUri)
        {
            List<KeyValuePair<string, string>> systemChildren = new List<KeyValuePair<string, string>>();

            // A null read or one without an "instances" child leaves areaSmartValue null, and the
            // method returns an empty list.
            TSmartValue areaPath = this.ReadSingleURI(a_sysUri);

            TSmartValue areaSmartValue = null;

            if (areaPath != null && areaPath.ConstituantSmartValues.Contains("instances"))
            {
                areaSmartValue = areaPath.GetSmartValue("instances");
            }

            if (areaSmartValue != null)
            {
                foreach (TSmartString eValue in areaSmartValue.ConstituantSmartValues.Values)
                {
                    // Instance "3/" under "/evox/area" gives "/evox/area/3/", and the display name
                    // is read from "/evox/area/3/name".
                    string name = eValue.GetValue().ToString().TrimEnd('/');
                    string areaEvoxUri = a_sysUri + "/" + name + "/";

                    TSmartValue areaNames = this.ReadSingleURI(areaEvoxUri + "name");

                    // An instance whose name read returns null is left out of the list.
                    if (areaNames != null)
                    {
                        string displayName = areaNames.GetValue().ToString();

                        KeyValuePair<string, string> item = new KeyValuePair<string, string>(areaEvoxUri, displayName);
                        systemChildren.Add(item);
                    }
                }
            }

            systemChildren.Sort(ComparePointsByName);

            return systemChildren;
        }

        #endregion //Get Equipments and Systems

        #region Helpers

        protected override string GetDeviceSpecificReferenceName(string a_referenceUri, TPointType a_pointType)
        {
            INameForUri nameResolver = GetUriNameResolver(a_referenceUri);
            // An empty string is returned when no resolver result exists for the URI.
            return nameResolver == null ? string.Empty : nameResolver.FullName;
        }

        #endregion

        #region Point Reversion

        protected override void AddBackRevertedPoint(string pointUri, IPointBase a_RevertedPoint)
        {
            // We did not add back revert points into user created object list
            if (!this.Registry.IsUserCreatedPoint(a_RevertedPoint.PointUri))
            {
                this.Registry.UserCreatedObject.Add(new TSCRegisteredObject(a_RevertedPoint.PointStatusInfo.Name, a_RevertedPoint.PointUri));
            }
        }
        #endregion

        #region Remote connection

        /// <summary>
        /// Provides if a device should allow for remote connection directly by ipaddress or not.
        /// </summary>
        /// <param name="a_DeviceURI">uri of remote device.</param>
        /// <returns></returns>
        public override RemoteConnectionStatus IsRemoteConnectionSupported(string a_DeviceURI)
        {
            RemoteConnectionStatus status = RemoteConnectionStatus.Unknown;
            // Both sides are compared as strings after the input passes through TEvoxURI.
            if (new TOPBase.TEvoxURI(a_DeviceURI).ToString() == this.ConnectionInfo.DeviceURI.ToString())
            {
                status = RemoteConnectionStatus.AlreadyConnected;
            }
            else if ((a_DeviceURI.EndsWith("/") == false) && a_DeviceURI + "/" == this.ConnectionInfo.DeviceURI.ToString())
            {
                status = RemoteConnectionStatus.AlreadyConnected;
            }
            else if (a_DeviceURI.Contains("/bacnet") == true)
            {
                status = RemoteConnectionStatus.AlreadyConnected;
            }
            else
            {
                status = RemoteConnectionStatus.Possibly;
            }
            return status;
        }

        #endregion

        public TPointType GetPointTypeByUri(string a_uri)
        {
            // URIs that already contain "/point/" are passed through unchanged.
            if (a_uri.Contains("/point/") == false)
            {
                if (a_uri.EndsWith("/"))
                {
                    // Removed the '/' at the end of uri,because this '/' is actually  removed from device URI
                    a_uri = a_uri.TrimEnd('/');
                }
                // "/equipment/ahu1/spaceTemp/" is trimmed to "/equipment/ahu1/spaceTemp", and its
                // parent is read as "evox/equipment/ahu1". The read value is then used as the
                // point URI.
                a_uri = this.ReadSingleURI("evox" + a_uri.Substring(0, a_uri.LastIndexOf("/"))).GetValue().ToString();
            }

            return TPointUtilities.GetPointTypeByUri(a_uri);
        }    

        #endregion

		public TOPBase.TStatus ReadSCWCIDetails()
		{ 
			TOPBase.TStatus functionStatus = TOPBase.TStatus.Fail;
			try
			{
					// A new list on each call, so a failed read leaves SCWCIList empty rather than
					// holding the previous result.
					scWCIList = new ArrayList();
					TSmartValue value = App.TControllerInfo.ReadController(this.ConnectionInfo.Address, wciUri);
					if(value != null && App.TControllerInfo.IsValidSmartValue(value)) 
					{
						foreach (string eKey in value.ConstituantSmartValues.Keys)
						{
							string uri = value.GetSmartValue(eKey).GetValue().ToString();
							// Only the first '/'-separated segment of each child value is kept:
							// "12/abc" adds "12".
							string[] bacAddress = uri.Split('/');
							scWCIList.Add(bacAddress[0]);
						}
						// Ok only when the read returned a valid value; this method does not check
						// HasWCISupport itself.
						functionStatus = TOPBase.TStatus.Ok;
					}
				return functionStatus;
			}
			catch(Exception ex)
			{
                // Exceptions are logged and reported as Fail instead of being thrown.
                TPointUtilities.Log.writeLog(string.Format("TSCDevice.ReadSCWCIDetails: - {0}", ex.Message), Functions.Utilities.LogType.Error);
				return functionStatus;
			}
		}

		public override TOPBase.TStatus OpenNetwork()
		{
            App.AppOperation appOperation = new App.AppOperation();
			appOperation.ServerAddress = this.ConnectionInfo.Address;

            
            // The open request carries range 1 and timer 3600. It goes to the selected WCI, which
            // is concatenated into the URI as it stands.
            TSmartValue value = TObjectModel.TSmartValueFactory.CreateSmartValue("melremex:wciOpenNet_v1");
			value.ConstituantSmartValues["range"].SetValue(1);
			value.ConstituantSmartValues["timer"].SetValue(3600);
			return appOperation.PerformOperation(wciUri + this.SelectedWCINumber + "/open", value, null, null, null);

		}

		public override TOPBase.TStatus CloseNetwork()
		{

			App.AppOperation appOperation = new App.AppOperation();
			appOperation.ServerAddress = this.ConnectionInfo.Address;

            // The close request sends a single integer value of 1.
            TSmartValue value = TObjectModel.TSmartValueFactory.CreateSmartValue("obix:int");
			value.SetValue(1);
			return appOperation.PerformOperation(wciUri + this.SelectedWCINumber + "/close", value, null, null, null);
		}

		public override TOPBase.TStatus ExitNetwork()
		{
            App.AppOperation appOperation = new App.AppOperation();
			appOperation.ServerAddress = this.ConnectionInfo.Address;

			// Exit, create and join send no payload and differ only in the action appended to the
			// WCI URI.
			return appOperation.PerformOperation(wciUri + this.SelectedWCINumber + "/exit", null, null, null, null);
		}

		public override TOPBase.TStatus CreateNetwork()
		{

            App.AppOperation appOperation = new App.AppOperation();
			appOperation.ServerAddress = this.ConnectionInfo.Address;

			return appOperation.PerformOperation(wciUri + this.SelectedWCINumber + "/create", null, null, null, null);

		}

		public override TOPBase.TStatus JoinNetwork()
		{
            App.AppOperation appOperation = new App.AppOperation();
			appOperation.ServerAddress = this.ConnectionInfo.Address;

			return appOperation.PerformOperation(wciUri + this.SelectedWCINumber + "/join", null, null, null, null);

		}

		public string SelectedWCINumber
		{
			get{ return this.wciNumber;}

			set
			{
				// The same number is copied into WCIInfo.WCILinkNumber, so both stay in step.
				this.wciNumber = value;
				WCIInfo.WCILinkNumber = value;
			}
		}

		public string GetEquipmentDisplayName(string a_Key)
		{
			// Returns the key itself when no display name is known; reading the property may
			// trigger the one-time load.
			if (this.EquipmentPtsDisplayNames.ContainsKey(a_Key) == false)
			{
				return a_Key;
			}
			else
			{
				return EquipmentPtsDisplayNames[a_Key];
			}
		}
        //Get Equipment name for equipment URL
        public string GetGenericEquipmentDisplayName(string a_uri)
        {
            string equipmentDisplayName = string.Empty;
            App.AppObjectRead payload = new App.AppObjectRead();
            payload.ServerAddress = this.ConnectionInfo.Address;
            payload.AddObject(a_uri);
            // A read that does not return Ok leaves the result as an empty string.
            if (payload.Read(null, null).Equals(TStatus.Ok))
            {
                equipmentDisplayName = payload.GetObjectValue(a_uri).ToString();
                if (!string.IsNullOrEmpty(equipmentDisplayName))
                {
                    //Removing object types attached after "|" symbol for equipments.
                    //Format of string to be removed will like following : "Chiller Pump VFD|series:VFD/VFD 150HP-1.0VSD|melremex:compressorVFD_v1|melremex:equipmentVFD_v1|melremex:equipmentCompressor_v1|melremex:equipmentBase_v1"
                    equipmentDisplayName = Regex.Replace(equipmentDisplayName, @"(.*)\|[^\|]*$", "$1");
                }
            }
            return equipmentDisplayName;
        }
        protected override bool CheckVersionMatch(string a_scVersionDetails)
        {
            int deviceMajorNum = 0, deviceMinorNum = 0, devicePatch = 0;
            int fileMajorNum = 0, fileMinorNum = 0, filePatch = 0;
            string filePattern = string.Empty;

            string[] pcvVersionNum = null;
            string[] splitNumbers = null;
            // Only file names containing "SC-firmware-Part1" are parsed.
            // "SC-firmware-Part1-v6.10.2.scoz.tgz" gives the parts "6", "10", "2".
            if (a_scVersionDetails.Contains("SC-firmware-Part1"))
            {
                filePattern = "SC-firmware-Part1-v";
                splitNumbers = a_scVersionDetails.Replace(filePattern, string.Empty).Replace(".scoz.tgz", string.Empty).Split('.');
                //Changes made for release and development tag removal.
                string productVersion = string.Empty;
                // "v6.10.2 (release)" becomes "6.10.2". A product version tagged neither release
                // nor development leaves productVersion empty, so the device numbers stay 0.
                if (this.About.ProductVersion.Value.ToString().ToLower().Contains("release"))
                {
                    productVersion = this.About.ProductVersion.Value.ToString().Replace(" (release)", string.Empty);
                }
                else if (this.About.ProductVersion.Value.ToString().ToLower().Contains("development"))
                {
                    productVersion = this.About.ProductVersion.Value.ToString().Replace(" (development)", string.Empty);
                }
                // Removes every "v", not just a leading one.
                productVersion = productVersion.Replace("v", string.Empty);
                pcvVersionNum = productVersion.Split('.');
                if (pcvVersionNum != null)
                {
                    if (pcvVersionNum.Length >= 3)
                    {
                        int.TryParse(pcvVersionNum[0], out deviceMajorNum);
                        int.TryParse(pcvVersionNum[1], out deviceMinorNum);
                        int.TryParse(pcvVersionNum[2], out devicePatch);
                    }
                    else
                        if (pcvVersionNum.Length >= 2)
                        {
                            int.TryParse(pcvVersionNum[0], out deviceMajorNum);
                            int.TryParse(pcvVersionNum[1], out deviceMinorNum);
                            //This has been added for version compatability between SC-Test and SC-S.
                            devicePatch = 0;
                        }
                }
            }
            if (splitNumbers != null && splitNumbers.Length > 2)
            {
                // Parts that fail to parse stay 0.
                int.TryParse(splitNumbers[0], out fileMajorNum);
                int.TryParse(splitNumbers[1], out fileMinorNum);
                int.TryParse(splitNumbers[2], out filePatch);
            }
            else
                if (splitNumbers.Length > 1)
                {
                    fileMinorNum = 0;
                    int.TryParse(splitNumbers[0], out fileMajorNum);
                    int.TryParse(splitNumbers[1], out filePatch);
                }
            return CompareDeviceFileVersion(deviceMajorNum, deviceMinorNum, devicePatch, fileMajorNum, fileMinorNum, filePatch);
        }
        /// <summary>
        /// Has Latest Firmware.
        /// </summary>
        /// <returns>Flag to indicate support.</returns>
        public override bool? HasLatestFirmware()
        {
            bool? macthed = null;
            // No latest file, or one not ending in ".tgz", returns null. Otherwise only the file
            // name is checked, and any exception during the check also returns null.
            if (!string.IsNullOrEmpty(this.LatestFirmwareFile) && this.LatestFirmwareFile.ToLower().EndsWith(".tgz"))
            {
                try
                {
                    macthed = this.CheckVersionMatch(System.IO.Path.GetFileName(this.LatestFirmwareFile));
                }
                catch (XmlException)
                {
                    return null;
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return macthed;
        }

        public override Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            Dictionary<string,string> deviceFirmwareVersions = new Dictionary<string,string>();
            // Holds exactly one entry, the raw product version text.
            deviceFirmwareVersions.Add("Product Version", this.About.ProductVersion.Value.ToString());
            return deviceFirmwareVersions;
        }

        public override string getDefaultFirmwareLocation()
        {
            // The SC subfolder of the shared default firmware location.
            return string.Format("{0}\\{1}", Utilities_Files.GetDefaultFirmwareLocation(),FIRMWARE_FOLDER);
        }
        private const string FIRMWARE_FOLDER = "SC";

        #region IFirmwareInfo Members

        protected override List<IChildDevice> GetWirelessDevices()
        {
            List<IChildDevice> childDeviceList = new List<IChildDevice>();
            // Returns an empty list when WCI support is off or the WCI list cannot be read.
            if (this.HasWCISupport == true)
            {
                if (ReadSCWCIDetails() == TStatus.Ok)
                {
                    foreach (string wciNumber in this.SCWCIList)
                    {
                        // Only WCIs whose shortAddress read succeeds become child devices, each
                        // named "WCI for " plus the BACnet name.
                        if (IsWCICommUp(wciNumber) == true)
                        {
                            IChildDevice wirelessDevice = new TTU.TTUFramework.TChildDevice();
                            wirelessDevice.ChildDeviceType = ChildDeviceType.WCI;
                            wirelessDevice.Name = "WCI for " + BacnetName;
                            wirelessDevice.WciNumber = wciNumber;
                            childDeviceList.Add(wirelessDevice);
                        }
                    }
                }
            }
            return childDeviceList;
        }

        public override void PopulateChildDevices()
        {
            // Replaces the child list on each call instead of adding to the previous one.
            m_ChildDeviceList = new List<IChildDevice>();
            m_ChildDeviceList.AddRange(GetWirelessDevices());
        }

        #endregion IFirmwareInfo Members

        #region IDevice Members

        /// <summary>
        /// These explicit IDevice members only forward to the class members of the same name, so
        /// both paths share one value and one set of event handlers.
        /// </summary>
        double IDevice.FileTransferProgress
        {
            get
            {
                return FileTransferProgress;
            }

            set
            {
                FileTransferProgress = value;
            }
        }

        double IDevice.BackupProgress
        {
            get { return BackupProgress; }
            set { BackupProgress = value; }
        }

        string IDevice.FileTransferStatusText
        {
            get
            {
                return FileTransferStatusText;
            }

            set
            {
                FileTransferStatusText = value;
            }
        }

        event EventHandler IDevice.FileTransferProgressChanged
        {
            add { FileTransferProgressChanged += value; }
            remove { FileTransferProgressChanged -= value; }
        }

        event EventHandler IDevice.BackupProgressChanged
        {
            add { BackupProgressChanged += value; }
            remove { BackupProgressChanged -= value; }
        }

        void IDevice.TGP2Program_StatusChanged(string a_TGP2ProgramName, TGP2ProgramState a_programState)
        {
            // Forwards the status change unchanged to the method of the same name.
            TGP2Program_StatusChanged(a_TGP2ProgramName, a_programState);
        }

        event TGP2ProgramStatus IDevice.TGP2ProgramStatusChanged
        {
            add { TGP2ProgramStatusChanged += value; }
            remove { TGP2ProgramStatusChanged -= value; }
        }

        #endregion
    }
}
