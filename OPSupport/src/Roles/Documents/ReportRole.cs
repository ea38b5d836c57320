/*
 * Reads and writes a report role as XML, in a file located by equipment type and report role type.
 * On reading, each group element becomes a role group and each keyword element a role item, each
 * with its display ID and order. When a reference equipment role is set, only keywords it knows
 * are kept, their role info is copied from it, and groups left empty are dropped. Writing emits a
 * role element with equipment and screen type attributes, then the groups and keywords with the
 * same attribute names the reader expects.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;
using TOPBase;
using System.ComponentModel;
using System.Collections.ObjectModel;
namespace OPSupport.Roles.Documents
{
	public class ReportRole : GroupDocument
	{

        #region Class constants

        /// <summary>
        /// Chooses which report role file is used, together with the equipment type. It is written
        /// out as the screenType attribute.
        /// </summary>
        private string m_reportRoleType; 

        private const string ELE_ROLE = "role";

        private const string ELE_GROUP = "group";

        private const string ELE_KEYWORD = "keyword";

        private const string ATTR_EQUIP_TYPE = "equipmentType";

        private const string ATTR_SCRN_TYPE = "screenType";
        private const string ATTR_NAME = "name";

        private const string ATTR_DISPLAY_ID = "displayID";

        private const string ATTR_ORDER = "order";
        #endregion


        /// <summary>
        /// Gets the type of the role.
        /// </summary>
        /// <value>The type of the role.</value>
        public string RoleType 
        {
            get 
            {
                return m_reportRoleType;
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportRole" /> class.
		/// </summary>
		/// <param name="a_strEquipmentType">Type of the equipment.</param>
		public ReportRole(string a_strEquipmentType, string a_reportRoleType)
            : base(a_strEquipmentType)
		{
            // The report role type is fixed at construction and has no setter.
            m_reportRoleType = a_reportRoleType;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ReportRole" /> class.
		/// </summary>
		/// <param name="a_srcDoc">The a_SRC document.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public ReportRole(ReportRole a_srcDoc): base(a_srcDoc)
		{

			if (a_srcDoc == null)
			{
				throw new ArgumentNullException("a_srcDoc");
			}
			// The base constructor has already copied the groups. This copies only the report role
			// type.
			m_reportRoleType = a_srcDoc.m_reportRoleType;
		}



		#region IRole Members

		public override IRole DeepCopy()
		{
			return new ReportRole(this);
		}

		public override TStatus Merge(IRole a_srcRole, ref List<string> a_lstConflictKeywords)
		{
			throw new NotImplementedException("Not implemented for Report role");
		}

		public override TStatus MergeWithConflictResolution(IRole a_srcRole, ref List<string> a_lstConflictedKeywordsMerged, ref List<string> a_lstKeywordsAdded)
		{
			throw new NotImplementedException("Not implemented for Reports role");
		}
		#endregion


		#region Role Hnalder


		/// <summary>
		/// Reads the role document.
		/// </summary>
		/// <param name="a_backgroundWorker">The a_background worker.</param>
		/// <param name="a_eventArgs">The a_event args.</param>
		/// <returns>operation status</returns>
		public override TStatus ReadRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			TStatus tStatus = TStatus.DHS_FAIL;
			// The same path is used for reading and writing, so both depend on EquipmentType and
			// RoleType.
			string roleFilePath = RoleHelper.UniqueInstance().GetReportRolePath(this.EquipmentType, this.RoleType);
		
			if (String.IsNullOrEmpty(roleFilePath))
			{
				tStatus = TStatus.DHS_NOT_FOUND;
			}
			else
			{
				FileStream stream = null;
				try
				{
					// Other open failures leave the status at DHS_FAIL with no stream.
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
					if (ReadRoleDocument(a_backgroundWorker, a_eventArgs, stream))
					{
						tStatus = TStatus.DHS_SUCCESS;
					}
					stream.Close();

				}
			}


			// A pending cancellation sets Cancel rather than Result. Result replaces the bool the
			// stream overload stored.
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
		/// Writes the role document.
		/// </summary>
		/// <param name="a_backgroundWorker">The a_background worker.</param>
		/// <param name="a_eventArgs">The a_event args.</param>
		/// <returns>operation status</returns>
		public override TStatus WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
		{
			TStatus tStatus = TStatus.DHS_FAIL;
			string roleFilePath = RoleHelper.UniqueInstance().GetReportRolePath(this.EquipmentType, this.RoleType);
		
			if (String.IsNullOrEmpty(roleFilePath))
			{
				tStatus = TStatus.DHS_NOT_FOUND;
			}
			else
			{
				FileStream stream = null;
				try
				{
					// File.Create truncates an existing file, so the previous contents are
					// replaced even if the write later fails.
					stream = File.Create(roleFilePath);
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
					// CloseOutput is false in the stream overload, so this method still owns the
					// stream and closes it.
					if (WriteRoleDocument(a_backgroundWorker, a_eventArgs, stream))
					{
						tStatus = TStatus.DHS_SUCCESS;
					}
					stream.Close();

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
			if (a_Stream != null)
			{
				try
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(a_Stream);
                    // assume that the last child is always the role node
                    XmlNode roleNode = xmlDoc.ChildNodes[xmlDoc.ChildNodes.Count - 1];

					// Only group elements directly under the last top-level node are loaded.
					XmlNodeList lstNode = roleNode.SelectNodes(ELE_GROUP);
					if (lstNode.Count > 0)
					{
						foreach (XmlNode nd in lstNode)
						{
							LoadGroup(nd);
						}
					}
					// Success does not depend on any group being added. XmlException yields false,
					// and other exceptions, such as a FormatException from a non-numeric order,
					// propagate.
					bSuccess = true;
				}
				catch (XmlException)
				{
					bSuccess = false;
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
					a_eventArgs.Result = bSuccess;
				}
			}
			return bSuccess;
		}



		private void LoadGroup(XmlNode a_GroupNode)
		{
			RoleGroupItem rgi = new RoleGroupItem();
			// Without a name attribute the group keeps a null name. AddRoleGroup then rejects it,
			// so the group is silently dropped.
			if (a_GroupNode.Attributes[ATTR_NAME] != null)
			{
				rgi.Name = a_GroupNode.Attributes[ATTR_NAME].Value;
			}
			if (a_GroupNode.Attributes[ATTR_DISPLAY_ID] != null)
			{
				rgi.DisplayID = a_GroupNode.Attributes[ATTR_DISPLAY_ID].Value;
			}
            if (a_GroupNode.Attributes[ATTR_ORDER] != null)
            {
                // XmlConvert parses culture-independently. A missing order attribute becomes -1.
                rgi.Order = XmlConvert.ToInt32(a_GroupNode.Attributes[ATTR_ORDER].Value);
            }
            else
            {
                rgi.Order = -1; 
            }
			XmlNodeList lstNode = a_GroupNode.SelectNodes(ELE_KEYWORD);

			if (lstNode.Count > 0)
			{
				foreach (XmlNode nd in lstNode)
				{
					RoleItem ri = new RoleItem(nd.Attributes[ATTR_NAME].Value);
					if (nd.Attributes[ATTR_DISPLAY_ID] != null)
					{
						ri.DisplayID = nd.Attributes[ATTR_DISPLAY_ID].Value;
					}
                    if (nd.Attributes[ATTR_ORDER] != null)
                    {
                        ri.Order = XmlConvert.ToInt32(nd.Attributes[ATTR_ORDER].Value);
                    }
                    else
                    {
                        ri.Order = -1; 
                    }
                    // Without a reference role every keyword is kept, and AddRoleGroup later
                    // creates a bare RoleInfo for each key the document lacks.
                    if (ReferenceEquipmentRole == null)
                    {
                        rgi.RoleItems.Add(ri.RoleKey, ri);
                    }
                    else
                    {
                        string strRoleKey = ri.RoleKey;
                        // With a reference role, unknown keywords are dropped. Known ones get a
                        // RoleInfo built from the reference role, unless this document already has
                        // that key.
                        if (ReferenceEquipmentRole.HasRoleKey(strRoleKey))
                        {

                            if (!HasRoleKey(strRoleKey))
                            {
                                RoleInfo roleInf = new RoleInfo(ReferenceEquipmentRole.GetRole(strRoleKey));
                                AddRole(roleInf);
                            }
                            rgi.RoleItems.Add(ri.RoleKey, ri);
                        }
                    }
		        }
			}
            // With a reference role, a group whose keywords were all dropped is not added.
            // AddRoleGroup also ignores a group whose name is already present.
            if (ReferenceEquipmentRole == null || rgi.RoleItems.Count > 0)
            {
                AddRoleGroup(rgi);
            }
		}


		/// <summary>
		/// Writes the role document.
		/// </summary>
		/// <param name="a_backgroundWorker">The a_background worker.</param>
		/// <param name="a_eventArgs">The a_event args.</param>
		/// <param name="a_Stream">The a_ stream.</param>
		/// <returns>operation status</returns>
		public override bool WriteRoleDocument(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs, Stream a_Stream)
		{
			bool bSuccess = false;
			// A non-writable stream returns false without writing anything.
			if (a_Stream.CanWrite)
			{
				XmlWriterSettings xmlSettings = new XmlWriterSettings();
				// Leaves the stream open so that the path-based overload can close the stream it
				// created.
				xmlSettings.CloseOutput = false;
				xmlSettings.OmitXmlDeclaration = true;
				xmlSettings.Indent = true;
				XmlWriter xmlWriter = XmlWriter.Create(a_Stream, xmlSettings);
				if (xmlWriter != null)
				{
					xmlWriter.WriteStartElement(ELE_ROLE);

					xmlWriter.WriteAttributeString(ATTR_EQUIP_TYPE, this.EquipmentType);
					xmlWriter.WriteAttributeString(ATTR_SCRN_TYPE, this.RoleType);
					// RoleGroups builds deep copies under a lock, so writing works from a snapshot
					// of the groups.
					ReadOnlyCollection<RoleGroupItem> lstRoleGroup = RoleGroups;
					if (lstRoleGroup.Count > 0)
					{
						foreach (RoleGroupItem rgi in lstRoleGroup)
						{
							StoreGoup(rgi, xmlWriter);
						}

					}
					xmlWriter.WriteEndElement();
					// Closing the writer flushes the buffered XML to the stream before success is
					// reported.
					xmlWriter.Close();
					bSuccess = true;
				}

			}
			return bSuccess;
		}

		private void StoreGoup(RoleGroupItem a_RoleGroup, XmlWriter a_xmlWriter)
		{
			a_xmlWriter.WriteStartElement(ELE_GROUP);
			a_xmlWriter.WriteAttributeString(ATTR_NAME, a_RoleGroup.Name);
			a_xmlWriter.WriteAttributeString(ATTR_DISPLAY_ID, a_RoleGroup.DisplayID);
            // Groups loaded without an order attribute hold -1, so they are written back with
            // order="-1".
            a_xmlWriter.WriteAttributeString(ATTR_ORDER, Convert.ToString(a_RoleGroup.Order));
			// Keywords are written in dictionary enumeration order. Their Order values are stored
			// as attributes but do not control this sequence.
			foreach (KeyValuePair<string, RoleItem> kp in a_RoleGroup.RoleItems)
			{
				a_xmlWriter.WriteStartElement(ELE_KEYWORD);
				a_xmlWriter.WriteAttributeString(ATTR_NAME, kp.Value.RoleKey);
				a_xmlWriter.WriteAttributeString(ATTR_DISPLAY_ID, kp.Value.DisplayID);
                a_xmlWriter.WriteAttributeString(ATTR_ORDER, Convert.ToString(kp.Value.Order));
				a_xmlWriter.WriteEndElement();
			}
			a_xmlWriter.WriteEndElement();
		}

		#endregion
	}
}
