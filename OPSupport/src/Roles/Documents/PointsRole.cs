/*
 * Loads a points role for one equipment type. It finds the role file through RoleHelper, parses
 * the XML, creates a role group for each recognised point-type group element, and collects that
 * group's PropDef property definitions. It then asks the point configuration for the point
 * instances on the device. For each group present, it joins every instance URI with every property
 * definition to create roles and role items. Order matters: groups and their definition lists must
 * exist before definitions are read, and URIs are built only after a successful load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using OPSupport.App;
using TOPBase;

namespace OPSupport.Roles.Documents
{
	/// <summary>
	/// Outside callers cannot add or remove groups, because those overrides return false. Merging
	/// throws, so the group set comes only from the role file and the device.
	/// </summary>
	public class PointsRole : GroupDocument
	{
        #region Class constants

	    /// <summary>
	    /// XML element and attribute names read from the points role file.
	    /// </summary>
	    private const string ELE_GROUP = "group";

        private const string ELE_PROP_DEF = "PropDef";

        private const string ATTR_NAME = "name";
        
        private const string ATTR_VAL = "val";

        private const string ATTR_OVERRIDE_TYPE = "overrideType";

        private const string ATTR_DISPLAY_ID = "displayID";
        #endregion

        #region Point Lib Constants
    
		/// <summary>
		/// Point-type group names. A file group is accepted only if its name attribute matches one
		/// of these exactly, compared ordinally.
		/// </summary>
		private const string ANALOG_INPUT = "Analog Input";

        private const string ANALOG_OUTPUT = "Analog Output";

		private const string ANALOG_VALUE = "Analog Value";

        private const string BINARY_INPUT = "Binary Input";

        private const string BINARY_OUTPUT = "Binary Output";

		private const string BINARY_VALUE = "Binary Value";

        private const string MULTI_STATE_INPUT = "Multi-State Input";

        private const string MULTI_STATE_OUTPUT = "Multi-State Output";

		private const string MULTI_STATE_VALUE = "Multi-State Value";
        #endregion

		/// <summary>
		/// LoadRoleDocument walks this list to look up each type's group element and its PropDef
		/// children.
		/// </summary>
		private static string[] m_strPoitnsGorups = 
			new string[] { 
			ANALOG_INPUT, 
			ANALOG_OUTPUT, 
			ANALOG_VALUE, 
			BINARY_INPUT, 
			BINARY_OUTPUT, 
			BINARY_VALUE, 
			MULTI_STATE_INPUT, 
			MULTI_STATE_OUTPUT, 
			MULTI_STATE_VALUE
			 };



        /// <summary>
        /// Maps each point-type group name to the type string passed to GetUriListForPtType. Its
        /// keys are the same names accepted by IsValidPointRoleGroup.
        /// </summary>
        private static Dictionary<string,string> m_PointTypeUri = CreatePointTypeUriMap();

      
        private static Dictionary<string, string> CreatePointTypeUriMap()
        {
            return new Dictionary<string, string>
            {
                { ANALOG_INPUT, "/evox/point/ai"} ,
                { ANALOG_OUTPUT, "/evox/point/ao"},
                { ANALOG_VALUE, "/evox/point/av"},
                { BINARY_INPUT,  "/evox/point/bi"},
                { BINARY_OUTPUT,  "/evox/point/bo"},
                { BINARY_VALUE,  "/evox/point/bv"},
                { MULTI_STATE_INPUT, "/evox/point/mi"},
                { MULTI_STATE_OUTPUT, "/evox/point/mo"},
                { MULTI_STATE_VALUE, "/evox/point/mv"}
            };
             
        }


        #region Points Role infos

        /// <summary>
        /// Gets the analog input.
        /// </summary>
        /// <value>The analog input.</value>
        public virtual RoleGroupItem AnalogInput
        {
            // These getters return the group instance stored in the document, not a copy. A type
            // the file did not declare yields null. The RoleGroups property returns deep copies
            // instead.
            get
            {
                return GetRoleGroup(ANALOG_INPUT);
            }

        }

        /// <summary>
        /// Gets the analog output.
        /// </summary>
        /// <value>The analog output.</value>
        public virtual RoleGroupItem AnalogOutput
        {
            get
            {
                return GetRoleGroup(ANALOG_OUTPUT);
            }

        }

        /// <summary>
        /// Gets the analog value.
        /// </summary>
        /// <value>The analog value.</value>
        public virtual RoleGroupItem AnalogValue
        {


            get
            {
                return GetRoleGroup(ANALOG_VALUE);
            }

        }

        /// <summary>
        /// Gets the binary input.
        /// </summary>
        /// <value>The binary input.</value>
        public virtual RoleGroupItem BinaryInput
        {
            get
            {
                return GetRoleGroup(BINARY_INPUT);
            }

        }

        /// <summary>
        /// Gets the binary output.
        /// </summary>
        /// <value>The binary output.</value>
        public virtual RoleGroupItem BinaryOutput
        {
            get
            {
                return GetRoleGroup(BINARY_OUTPUT);
            }

        }

        /// <summary>
        /// Gets the binary value.
        /// </summary>
        /// <value>The binary value.</value>
        public virtual RoleGroupItem BinaryValue
        {
            get
            {
                return GetRoleGroup(BINARY_VALUE);
            }

        }

        /// <summary>
        /// Gets the multi state input.
        /// </summary>
        /// <value>The multi state input.</value>
        public virtual RoleGroupItem MultiStateInput
        {
            get
            {
                return GetRoleGroup(MULTI_STATE_INPUT);
            }

        }

        /// <summary>
        /// Gets the multi state output.
        /// </summary>
        /// <value>The multi state output.</value>
        public virtual RoleGroupItem MultiStateOutput
        {
            get
            {
                return GetRoleGroup(MULTI_STATE_OUTPUT);
            }

        }

        /// <summary>
        /// Gets the multi state value.
        /// </summary>
        /// <value>The multi state value.</value>
        public virtual RoleGroupItem MultiStateValue
        {
            get
            {
                return GetRoleGroup(MULTI_STATE_VALUE);
            }

        }

        #endregion

		/// <summary>
		/// Property definitions per group name. CreateRoleGroups creates an empty list for each
		/// group, LoadRoleDocument fills it from PropDef elements, and InitUris reads it to build
		/// role keys.
		/// </summary>
		private Dictionary<string, List<SWPointPropDef>> m_PointTypePropDefs = new Dictionary<string, List<SWPointPropDef>>();

		/// <summary>
		/// Created by the field initializer, so a copied PointsRole gets its own new AppPointConfig
		/// rather than the source's.
		/// </summary>
		private IAppPointConfig m_PointConfiguration = new AppPointConfig();

		public virtual IAppPointConfig PointConfig
		{
			get
			{
				return m_PointConfiguration;
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PointsRole" /> class.
		/// </summary>
		/// <param name="a_strEquipmentType">Type of the equipment.</param>
		public PointsRole(string a_strEquipmentType) : base(a_strEquipmentType)
		{

		}


		/// <summary>
		/// Initializes a new instance of the <see cref="PointsRole" /> class.
		/// </summary>
		/// <param name="a_srcDoc">The a_SRC document.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public PointsRole(PointsRole a_srcDoc) : base(a_srcDoc)
		{

			if (a_srcDoc == null)
			{
				throw new ArgumentNullException("a_srcDoc");
			}
			// Builds new lists with a new SWPointPropDef per entry, so the copy and the source
			// never share a list. Empty source lists are still added as empty entries.
			foreach (KeyValuePair<string, List<SWPointPropDef>> kp in a_srcDoc.m_PointTypePropDefs)
			{
				List<SWPointPropDef> lstSwpProps = new List<SWPointPropDef>();
				if (kp.Value.Count > 0)
				{
					foreach (SWPointPropDef swpp in kp.Value)
					{
						lstSwpProps.Add(new SWPointPropDef(swpp));
					}
				}
				m_PointTypePropDefs.Add(kp.Key, lstSwpProps);
			}

		}

		#region Role Hnalder

		/// <summary>
		/// Reads the role document.
		/// </summary>
		/// <param name="a_backgroundWorker">The a_background worker.</param>
		/// <param name="a_eventArgs">The a_event args.</param>
		/// <returns>operation status</returns>
		public override TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			// Stays DHS_FAIL when opening the file throws anything other than
			// FileNotFoundException, or when loading or URI setup fails.
			TStatus tStatus = TStatus.DHS_FAIL;
			string roleFilePath = RoleHelper.UniqueInstance().GetPointRolePath(this.EquipmentType);
		
			// An empty path from RoleHelper means no points role file exists for this equipment
			// type.
			if (String.IsNullOrEmpty(roleFilePath))
			{
				tStatus = TStatus.DHS_NOT_FOUND;
			}
			else
			{
				FileStream stream = null;
				try
				{
					stream = File.OpenRead(roleFilePath);
				}
				catch (FileNotFoundException)
				{
					tStatus = TStatus.DHS_NOT_FOUND;
				}
				catch (Exception)
				{

				}
				if (stream != null)
				{
					// The stream overload succeeds only if both the XML load and the device URI
					// setup succeed. It also writes a bool Result, which the block below replaces
					// with this TStatus.
					if (ReadRoleDocument(a_backgroundWorker, a_eventArgs, stream))
					{
						tStatus = TStatus.DHS_SUCCESS;
					}
					stream.Close();

				}
			}


			// Only with both a worker and event args: a pending cancellation sets Cancel instead
			// of Result. The returned status is the same either way.
			if (a_eventArgs != null && a_backgroundWorker != null)
			{
				if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
				{
					a_eventArgs.Cancel = true;
				}
				else
				{
					a_eventArgs.Result = tStatus;
				}
			}
			return tStatus;
		}

		/// <summary>
		/// Reads the role document.
		/// </summary>
		/// <param name="a_backgroundWorker">The a_background worker.</param>
		/// <param name="a_eventArgs">The a_event args.</param>
		/// <param name="a_Stream">The a_ stream.</param>
		/// <returns>if success</returns>
		public override bool ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
		{
			bool bSuccess = false;
			// The device is queried only after a successful parse. A malformed file therefore
			// returns false without contacting the device.
			if (LoadRoleDocument(a_Stream))
			{
				bSuccess = InitPointsUris();
			}

			if (a_eventArgs != null && a_backgroundWorker != null)
			{
				if (a_backgroundWorker.WorkerSupportsCancellation && a_backgroundWorker.CancellationPending)
				{
					a_eventArgs.Cancel = true;
				}
				else
				{
					a_eventArgs.Result = bSuccess;
				}
			}
			return bSuccess;
		}
		#endregion

		#region IRole Members

		public override IRole DeepCopy()
		{
			return new PointsRole(this);
		}

		public override TStatus Merge(IRole a_srcRole, ref List<string> a_lstConflictKeywords)
		{
			throw new NotImplementedException("Not implemented for Points role");
		}

		public override TStatus MergeWithConflictResolution(IRole a_srcRole, ref List<string> a_lstConflictedKeywordsMerged, ref List<string> a_lstKeywordsAdded)
		{
			throw new NotImplementedException("Not implemented for Points role");
		}
		#endregion

		/// <summary>
		/// Returning false blocks group changes from outside. CreateRoleGroups calls
		/// base.AddRoleGroup directly to get past this override.
		/// </summary>
		public override bool AddRoleGroup(RoleGroupItem a_RoleGroup)
		{
			return false;
		}

		public override bool RemoveRoleGroup(string a_RoleGroupName)
		{
			return false;
		}

		/// <summary>
		/// A null stream returns false. Only XmlException is caught here, so other exceptions reach
		/// the caller.
		/// </summary>
		private bool LoadRoleDocument(Stream a_Stream)
		{

		

			bool bSuccess = false;
			if (a_Stream != null)
			{
				try
				{
                    

                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, the load does not fetch external DTDs or entities
                    // referenced by the file.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(a_Stream);

                    // assume that the last child is always the role node
                    XmlNode roleNode = xmlDoc.ChildNodes[xmlDoc.ChildNodes.Count - 1];

                    
                    // Must run before the loop below. The loop indexes m_PointTypePropDefs
                    // directly, and entries exist only for groups created here.
                    CreateRoleGroups(roleNode);
                    
					foreach (string pointType in m_strPoitnsGorups)
					{
						// For example, "Analog Input" gives the XPath group[@name='Analog Input'],
						// which is searched only among the role node's direct children; the first
						// match is used.
						string strPointGroupXPath = String.Format("{0}[@name='{1}']", ELE_GROUP, pointType);
						XmlNode pointRoleGroupNode = roleNode.SelectSingleNode(strPointGroupXPath);
						// Requiring the group in m_roleGroups guarantees CreateRoleGroups made its
						// definition list, so the indexer below finds the key.
						if (pointRoleGroupNode != null && m_roleGroups.ContainsKey(pointType))
						{
							
							List<SWPointPropDef> lstSWPointPropDef = m_PointTypePropDefs[pointType];
                            XmlNodeList lstNodes = pointRoleGroupNode.SelectNodes(ELE_PROP_DEF);
							if (lstNodes != null && lstNodes.Count > 0)
							{
								foreach (XmlNode nd in lstNodes)
								{
                                    
									// A PropDef without val is skipped. overrideType and displayID
									// are optional and stay unset when absent.
									if (nd.Attributes[ATTR_VAL] != null)
									{
										SWPointPropDef  swpointPropDef = new SWPointPropDef();
										swpointPropDef.PropertyUri =  nd.Attributes[ATTR_VAL].Value;
										if (nd.Attributes[ATTR_OVERRIDE_TYPE] != null)
										{
											swpointPropDef.OverrideType = nd.Attributes[ATTR_OVERRIDE_TYPE].Value; 
										}

										if (nd.Attributes[ATTR_DISPLAY_ID] != null)
										{
											swpointPropDef.DisplayID = nd.Attributes[ATTR_DISPLAY_ID].Value; 
										}
										lstSWPointPropDef.Add(swpointPropDef);


									}
								}

							}
						}

					}
					// Success does not depend on how many groups or definitions were found. A file
					// with no valid groups still returns true.
					bSuccess = true;
				}
				catch (XmlException)
				{
					bSuccess = false;
				}
			}
			return bSuccess;
		}

        /// <summary>
        /// Only group elements directly under the root are considered. Names outside the nine point
        /// types are ignored.
        /// </summary>
        private void CreateRoleGroups(XmlNode a_RootNode)
        {
            if (a_RootNode == null)
            {
                return;
            }
       

                XmlNodeList lstNode = a_RootNode.SelectNodes(ELE_GROUP);

                if (lstNode != null && lstNode.Count > 0)
                {
                    foreach (XmlNode nd in lstNode)
                    {
                        if (nd.Attributes[ATTR_NAME] != null && IsValidPointRoleGroup(nd.Attributes[ATTR_NAME].Value))
                        {
                            RoleGroupItem rpi = new RoleGroupItem();
                            rpi.Name = nd.Attributes[ATTR_NAME].Value;
                            if (nd.Attributes[ATTR_DISPLAY_ID] != null)
                            {
                                rpi.DisplayID = nd.Attributes[ATTR_DISPLAY_ID].Value;
                            }
                            // Calls the GroupDocument version, bypassing this class's override
                            // that returns false. The new group has no items yet, so no roles are
                            // added at this point.
                            base.AddRoleGroup(rpi);

                            // Starts each group with an empty list so that later indexing by group
                            // name always finds an entry.
                            List<SWPointPropDef> lstSWPointPropDef = new List<SWPointPropDef>();
                            m_PointTypePropDefs.Add(rpi.Name, lstSWPointPropDef);
                        }
                    }
                }
        }
		/// <summary>
		/// Determines whether [is valid point role group] [the specified a_STR role group].
		/// </summary>
		/// <param name="a_strRoleGroup">The a_STR role group.</param>
		/// <returns>
		///   <c>true</c> if [is valid point role group] [the specified a_STR role group]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsValidPointRoleGroup(string a_strRoleGroup)
		{

			bool bVal = false;
			if (!String.IsNullOrEmpty(a_strRoleGroup))
			{
				// The comparison is case-sensitive: "Analog Input" passes, "analog input" does
				// not.
				bVal = String.CompareOrdinal(a_strRoleGroup, ANALOG_INPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, ANALOG_OUTPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, ANALOG_VALUE) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, BINARY_INPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, BINARY_OUTPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, BINARY_VALUE) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, MULTI_STATE_INPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, MULTI_STATE_OUTPUT) == 0 ||
					   String.CompareOrdinal(a_strRoleGroup, MULTI_STATE_VALUE) == 0;

			}
			return bVal;
		}

		private bool InitPointsUris()
		{

			bool bSuccess = false;
			if (m_PointConfiguration != null)
			{
				// The configuration takes its server address and device type from this document.
				// It must receive them before GetPointInstancesFromDevice runs.
				m_PointConfiguration.ServerAddress = ServerAddress;
				m_PointConfiguration._DeviceType = _DeviceType;
				// If the device query does not report DHS_SUCCESS, no URIs are built and the
				// method returns false.
				if (m_PointConfiguration.GetPointInstancesFromDevice() == TStatus.DHS_SUCCESS)
				{
					foreach (KeyValuePair<string, string> kp in m_PointTypeUri)
					{
						// Types missing from the role file are skipped, so InitUris only receives
						// groups that have a definition list.
						if (m_roleGroups.ContainsKey(kp.Key))
						{
							InitUris(kp.Key, m_PointConfiguration.GetUriListForPtType(kp.Value));
                        }
					}
                    bSuccess = true;
				}
			}
			return bSuccess;
		}

		private void InitUris(string a_strGroup, IList<string> a_lstUris)
		{
			// Returns early on an empty group name or an empty URI list, leaving the group with no
			// items.
			if (String.IsNullOrEmpty(a_strGroup) || a_lstUris == null  || a_lstUris.Count <= 0)
			{
				return;
			}
			List<SWPointPropDef> lstSWPointPropDef = m_PointTypePropDefs[a_strGroup];
			// Every instance URI is paired with every definition. For example, 3 instances and 2
			// definitions give 6 role keys in the group.
			foreach (string uri in a_lstUris)
			{
				if (!String.IsNullOrEmpty(uri))
				{
					foreach(SWPointPropDef swpropDef in lstSWPointPropDef)
					{
						string propUri = swpropDef.PropertyUri;
						if (!String.IsNullOrEmpty(propUri))
						{
							// This removes the slash doubling, but only when the URI ends with
							// "/". "a/b/" + "/c" becomes "a/b/c" and "a/b" + "/c" stays "a/b/c",
							// while "a/b" + "c" becomes "a/bc".
							if (uri.EndsWith("/", StringComparison.Ordinal))
							{
								propUri = propUri.TrimStart(new char[] {'/'});
							}
							string oBjProp = uri + propUri;
						    // The combined string serves both as the role key and as its URI.
						    AddRole(oBjProp);
						    SetUri(oBjProp, oBjProp);
                            if (!String.IsNullOrEmpty(swpropDef.OverrideType))
                            {
                                SetOverrideType(oBjProp, swpropDef.OverrideType);
                            }
                            RoleItem ri = new RoleItem(oBjProp);
                            if (!String.IsNullOrEmpty(swpropDef.DisplayID))
                            {
                                ri.DisplayID = swpropDef.DisplayID; 
                            }
                            // Uses the inherited AddRoleItem, which returns false without adding
                            // when the group already holds this key.
                            AddRoleItem(a_strGroup, ri);
                        }
                    }
                }
			}

		}

	}
}
