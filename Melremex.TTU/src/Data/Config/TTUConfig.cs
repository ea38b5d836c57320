/*
 * Keeps user settings for one device in an XML file stored on that device: the unit system,
 * unsealed point URIs, user-created trend ids and per-program states. The constructor downloads
 * the file through AppFileTransfer and fills the cached XmlDocument and the in-memory lists from
 * its child elements, unless the connection is serial or the device is SLTD7 or CIODEVICE. List
 * updates edit a copy of the list, rewrite one element under the tu root, upload the whole
 * document with SetTTUConfigSettings, and only then swap the copy into the field. Program states
 * are also updated from the device's TGP2ProgramStatusChanged event until UnRegisterEvents
 * detaches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using OPSupport;
using OPSupport.App;
using TOPBase;

namespace Melremex.TTU.Data.Config
{
	public class TTUConfig : ITTUConfig
	{
		#region Private Data Members
		/// <summary>
		/// Selects which list is being edited. WriteUserData maps only Points and Trends to element
		/// names; program states are written by WriteTGP2State instead.
		/// </summary>
		private enum ModifiedType
		{
			Trends,
			Points,
			TGP2Programs
		}

		/// <summary>
		/// File name and type passed to AppFileTransfer for both the download and the upload.
		/// </summary>
		private const string TTU_SETTING_FILE_TYPE = "cfg";
		private const string TTU_SETTING_FILE_NAME = "TTU.xml";
		/// <summary>
		/// Names of the child elements under the tu root, one per kind of stored list;
		/// GetTTUConfigSettings and the writers must use the same names.
		/// </summary>
		private const string TREND_ELEMENT = "userCreatedDataLogs";
		private const string UNSEALED_POINTS_ELEMENT = "unlockedFactoryPoints";
		private const string TGP_ELEMENT = "modifiedFactoryPrograms";
		/// <summary>
		/// Element for a setting held in name and value attributes; only the name units is read and
		/// written.
		/// </summary>
		private const string TTU_SETTING = "TTUSetting";

		/// <summary>
		///  The device server address
		/// </summary>
		private readonly string m_serverAddress = string.Empty;

		/// <summary>
		/// Supplies the server address and raises the program state event handled below.
		/// </summary>
		private readonly IDevice m_device;
		/// <summary>
		/// Null until the file supplies a units setting or UpdateDeviceUnit succeeds; Refresh
		/// resets it to null before reloading.
		/// </summary>
		private TUnitSystem? m_deviceUnitSystem;
		/// <summary>
		/// Cached copy of the settings file; null until a download succeeds or TTUXmlDoc creates an
		/// empty one. Every write edits this document and then uploads all of it.
		/// </summary>
		private XmlDocument m_TTUXmlDoc;

		/// <summary>
		/// In-memory mirrors of the stored lists. Update methods assign new list objects once an
		/// upload succeeds; Refresh, the loaders and DeleteAllUnsealedAndTGP2Entries clear them in
		/// place.
		/// </summary>
		private List<int> m_userCreatedTrends = new List<int>();
		private List<string> m_unsealedPoints = new List<string>();
		private List<ITGPProgramState> m_programsState = new List<ITGPProgramState>();
		/// <summary>
		/// Set once RetrieveUserCreatedTrends finishes its one-time import, after which that method
		/// returns true without doing anything.
		/// </summary>
		private bool m_IsTrendDataUpdated;

		#endregion

		#region properties

		public TUnitSystem? DeviceUnit
		{
			get { return m_deviceUnitSystem; }
		}

		/// <summary>
		/// Read-only view over the current list object; because updates swap in a new list, a view
		/// taken earlier keeps showing the old contents.
		/// </summary>
		public IList<string> UnSealedPoints
		{
			get { return m_unsealedPoints.AsReadOnly(); }
		}

		/// <summary>
		/// Chooses between two resource strings by whether any point is unsealed.
		/// </summary>
		public string PointConfigStatus
		{
			get
			{
				return TPointUtilities.GetResourceString(m_unsealedPoints.Count > 0 ? "s100481" : "s100482");
			}
		}

		public IList<int> UserCreatedTrends
		{
			get { return m_userCreatedTrends.AsReadOnly(); }
		}

		public IList<ITGPProgramState> TGP2ProgramsState
		{
			get { return m_programsState.AsReadOnly(); }
		}

		/// <summary>
		/// TTU settings file.
		/// </summary>
		private XmlDocument TTUXmlDoc
		{
			// Creates an empty document with a tu root when none was loaded, so writers always
			// find a root element and the //tu/ queries match.
			get
			{
				if (m_TTUXmlDoc == null)
				{
					m_TTUXmlDoc = new XmlDocument();
					XmlElement rootNode = m_TTUXmlDoc.CreateElement("tu");
					m_TTUXmlDoc.AppendChild(rootNode);
				}
				return m_TTUXmlDoc;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_device"></param>
		public TTUConfig(IDevice a_device)
		{
			m_device = a_device;
			// Cached for every later AppFileTransfer call in GetSettings and SetSettings.
			m_serverAddress = a_device.ConnectionInfo.Address;
			// The download is skipped for serial connections and for SLTD7 and CIODEVICE devices.
			if (m_device.ConnectionInfo.ConnectionType != ConnectionType.SERIAL 
				&& m_device.DeviceType != DeviceType.SLTD7 
				&& m_device.DeviceType != DeviceType.CIODEVICE)
			{
				GetTTUConfigSettings();
			}
			// The event hookup skips only serial and CIODEVICE, so an SLTD7 device gets program
			// state updates without a loaded file.
			if (m_device.ConnectionInfo.ConnectionType != ConnectionType.SERIAL && m_device.DeviceType != DeviceType.CIODEVICE)
			{
				m_device.TGP2ProgramStatusChanged += TGP2ProgramStatusChanged;
			}
		}

		public bool UnRegisterEvents()
		{
			// Detaches the handler attached by the constructor; returns true in every case.
			m_device.TGP2ProgramStatusChanged -= TGP2ProgramStatusChanged;
			return true;
		}

		internal bool Refresh()
		{
			// Drops the cached unit, trends, points and document, then downloads again regardless
			// of device type. Program states are replaced only if the new file has the program
			// element.
			m_deviceUnitSystem = null;
			m_userCreatedTrends.Clear();
			m_unsealedPoints.Clear();
			m_TTUXmlDoc = null;
			GetTTUConfigSettings();
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_unitSystem"></param>
		/// <returns></returns>
		public bool UpdateDeviceUnit(TUnitSystem a_unitSystem)
		{
			bool result = false;
			try
			{
				// Replaces the units setting in the cached document, then uploads it; any
				// exception is written to the console and the method returns false.
				if (WriteUnitSystem(a_unitSystem))
				{
					// write points
					SetTTUConfigSettings();
					m_deviceUnitSystem = a_unitSystem;
					result = true;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			return result;
		}

		/// <summary>
		/// Updates all the user data in m_unsealedPoints list with data from a_updatedUserData depending on UserAction
		/// </summary>
		/// <param name="a_updatedUserData"></param>
		/// <param name="a_action"></param>
		/// <returns></returns>
		public bool UpdateUnsealedPoints(List<string> a_updatedUserData, UserAction a_action)
		{
			bool result = false;
			// Empty input returns false and writes nothing.
			if (a_updatedUserData.Count > 0)
			{
				List<string> newList = null;
				// The new list becomes the field only after both the XML edit and the upload
				// succeed; otherwise the field keeps its old list.
				if (UpdateUnsealedPointsData(a_updatedUserData, ModifiedType.Points, a_action, out newList))
				{
					if (SetTTUConfigSettings())
					{
						m_unsealedPoints = newList;
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_updatedUserData"></param>
		/// <returns></returns>
		public bool UpdateUnsealedPoints(List<string> a_updatedUserData)
		{
			// Adds the given URIs, skipping any already present.
			return UpdateUnsealedPoints(a_updatedUserData, UserAction.AddToList);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_userCreatedTrends"></param>
		/// <param name="a_action"></param>
		/// <returns></returns>
		public bool UpdateUserCreatedTrends(List<int> a_userCreatedTrends, UserAction a_action)
		{
			bool result = false;
			// Empty input returns false and writes nothing.
			if (a_userCreatedTrends.Count > 0)
			{
				List<int> newList = null;
				if (UpdateUserTrendsData(a_userCreatedTrends, ModifiedType.Trends, a_action, out newList))
				{
					if (SetTTUConfigSettings())
					{
						m_userCreatedTrends = newList;
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// One-time import of the device's data log instances as user-created trends. The device is
		/// queried only when no trends are known, the connection is not serial and the device is an
		/// IPointDevice; e.g. ids 3 and 5 become uri elements 3 and 5 under userCreatedDataLogs and
		/// are uploaded. When nothing is found the import is marked done but false is returned; a
		/// failed upload leaves the flag clear so the next call tries again.
		/// </summary>
		public bool RetrieveUserCreatedTrends()
		{
			bool result = false;
			List<int> datalogs = new List<int>();

			if (m_IsTrendDataUpdated == false)
			{
				if (m_userCreatedTrends.Count == 0 && m_device.ConnectionInfo.ConnectionType != ConnectionType.SERIAL)
				{
					if (m_device is IPointDevice)
					{
						foreach (int item in ((IPointDevice)m_device).Datalogs.AppDL.GetDataLogInstanceList())
						{
							datalogs.Add(item);
						}
					}
				}

				// Remove 'already persisted items' from the list computed from GetDataLogInstanceList()  
				if (datalogs.Count > 0 && m_userCreatedTrends.Count > 0)
				{
					foreach (int item in m_userCreatedTrends)
					{
						if (datalogs.Contains(item))
						{
							datalogs.Remove(item);
						}
					}
				}

				// update the remaining items from datalogs list as user created items
				if (datalogs.Count > 0)
				{
					List<int> newList = null;
					if (UpdateUserTrendsData(datalogs, ModifiedType.Trends, UserAction.AddToList, out newList))
					{
						if (SetTTUConfigSettings())
						{
							m_userCreatedTrends = newList;
							m_IsTrendDataUpdated = true;
							result = true;
						}
					}
				}
				else
				{ m_IsTrendDataUpdated = true; }
			}
			else
			{ result = true; }
			return result;
		}

		/// <summary>
		/// Updates the a_newList list with the updated data depending on the operation specified in action
		/// </summary>
		/// <param name="a_updatedUserData"></param>
		/// <param name="a_modifiedDataType"></param>
		/// <param name="a_action"></param>
		/// <param name="a_newList"></param>
		/// <returns></returns>
		private bool UpdateUnsealedPointsData(List<string> a_updatedUserData, ModifiedType a_modifiedDataType, UserAction a_action, out List<string> a_newList)
		{
			// a_newList is always assigned, so it is an empty list when the input is empty or the
			// write fails; callers check the return value before using it.
			bool result = false;
			a_newList = new List<string>();
			if (a_updatedUserData.Count > 0)
			{
				List<string> tempList = new List<string>();
				// Copy original list
				tempList.AddRange(m_unsealedPoints);

				// AddToList appends URIs not already present, so duplicates never enter the list;
				// ReplaceExisting removes each given URI that is present.
				if (a_action == UserAction.AddToList)
				{
					foreach (var pointUri in a_updatedUserData)
					{
						if (!tempList.Contains(pointUri))
						{ tempList.Add(pointUri); }
					}

				}
				else if (a_action == UserAction.ReplaceExisting)
				{
					foreach (var pointUri in a_updatedUserData)
					{
						if (tempList.Contains(pointUri))
						{ tempList.Remove(pointUri); }
					}
				}

				// Each URI is stored as its last two path segments joined. Example:
				// /evox/point/ai/1/ is trimmed to evox/point/ai/1, split into evox, point, ai and
				// 1, and written as ai1. URIs without a slash, or whose last two segments are not
				// both non-empty, stay in the in-memory list but are not written.
				Regex regex = new Regex(@"/");
				List<string> pointsToWrite = new List<string>();
				foreach (var pointUri in tempList)
				{
					// trim '/' from the start and end of the uri
					if (regex.IsMatch(pointUri))
					{
						string[] uriSplit = regex.Split(pointUri.Trim('/'));
						// ex: evox/point/ai/1/ -> point_type(ai) point_id(1)
						if (a_modifiedDataType == ModifiedType.Points && uriSplit.Length > 1
							&& !string.IsNullOrEmpty(uriSplit[uriSplit.Length - 1])
							&& !string.IsNullOrEmpty(uriSplit[uriSplit.Length - 2]))
						{ pointsToWrite.Add(string.Format("{0}{1}", uriSplit[uriSplit.Length - 2], uriSplit[uriSplit.Length - 1])); }
					}
				}
				// Only on a successful write does the edited copy become the output list.
				if (WriteUserData(pointsToWrite, a_modifiedDataType))
				{
					a_newList = tempList;
					result = true;
				}
			}
			return result;
		}

		private bool UpdateUserTrendsData(List<int> a_updatedUserData, ModifiedType a_modifiedDataType, UserAction a_action, out List<int> a_newList)
		{
			// Same add and remove rules as UpdateUnsealedPointsData, but ids are written
			// unchanged, one uri element each, for the whole resulting list.
			bool result = false;
			a_newList = new List<int>();
			if (a_updatedUserData.Count > 0)
			{
				List<int> tempList = new List<int>();
				// Copy original list
				tempList.AddRange(m_userCreatedTrends);

				if (a_action == UserAction.AddToList)
				{
					foreach (var trendId in a_updatedUserData)
					{
						if (!tempList.Contains(trendId))
						{ tempList.Add(trendId); }
					}

				}
				else if (a_action == UserAction.ReplaceExisting)
				{
					foreach (var trendId in a_updatedUserData)
					{
						if (tempList.Contains(trendId))
						{ tempList.Remove(trendId); }
					}
				}



				if (WriteUserData(tempList, a_modifiedDataType))
				{
					a_newList = tempList;
					result = true;
				}
			}
			return result;
		}

		public bool DeleteAllUnsealedAndTGP2Entries()
		{
			bool result = false;

			// An empty list makes the writer remove the element and add nothing; each section is
			// rewritten only when its in-memory list has entries.
			if (m_unsealedPoints.Count > 0)
			{
				result = WriteUserData(new List<string>(), ModifiedType.Points);
			}
			else
			{ result = true; }

			if (result && m_programsState.Count > 0)
			{
				result = WriteTGP2State(new List<ITGPProgramState>());
			}
			else
			{ result = true; }

			// Both in-memory lists are cleared after the upload call, and the method returns the
			// upload result.
			if (result)
			{
				result = SetTTUConfigSettings();
				m_unsealedPoints.Clear();
				m_programsState.Clear();
			}

			return result;
		}

		/// <summary>
		/// When server notifies any change in TGP2ProgramStatus, we must update our XML accordingly
		/// </summary>
		/// <param name="a_TGP2ProgramName"></param>
		/// <param name="a_programState"></param>
		private void TGP2ProgramStatusChanged(String a_TGP2ProgramName, TGP2ProgramState a_programState)
		{
			// Works on a copy so m_programsState changes only after the upload succeeds.
			List<ITGPProgramState> newList = new List<ITGPProgramState>();
			newList.AddRange(m_programsState);
			// Check if we have state info of this TGP2 program
			ITGPProgramState tgp2Program =
				newList.Find((ITGPProgramState l_TGP2Info) => { return String.CompareOrdinal(l_TGP2Info.ProgramName, a_TGP2ProgramName) == 0; });
			// Names match by ordinal, case-sensitive comparison; Find returns the first match, so
			// one existing entry at most is removed.
			if (tgp2Program != null) { newList.Remove(tgp2Program); }

			// Take action only if it HAS to be saved, and not any other state
			if (a_programState != TGP2ProgramState.Original)
			{ newList.Add(new TGPProgramState(a_TGP2ProgramName, a_programState)); }

			// An Original state drops the program from the file; any other state replaces its
			// entry, e.g. a change for program P removes P's old entry and appends P with the new
			// state. The return value is ignored, so after a failed upload the cached list stays
			// as it was until the next event.
			UpdateTGP2StatusInfo(newList);
		}

		/// <summary>
		/// Update INFO file with TGP2 info
		/// </summary>
		/// <param name="l_newList"></param>
		/// <returns></returns>
		private bool UpdateTGP2StatusInfo(List<ITGPProgramState> l_newList)
		{
			// Same order as the list updates: edit the document, upload, then swap in the new
			// list.
			bool result = false;
			if (WriteTGP2State(l_newList))
			{
				if (SetTTUConfigSettings())
				{
					m_programsState = l_newList;
					result = true;
				}
			}
			return result;
		}

		#endregion public methods

		#region private methods

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_unitSystem"></param>
		/// <returns></returns>
		private bool WriteUnitSystem(TUnitSystem a_unitSystem)
		{
			bool result = false;
			if (string.IsNullOrEmpty(a_unitSystem.ToString()) == false)
			{
				// Removes every TTUSetting whose name attribute is units, then appends a new one,
				// so the document holds one units entry after each call.
				XmlNodeList nodelist = TTUXmlDoc.SelectNodes(string.Format("//tu/{0}", TTU_SETTING));
				foreach (XmlNode node in nodelist)
				{
					if (node.Attributes["name"].Value.Equals("units"))
					{
						TTUXmlDoc.DocumentElement.RemoveChild(node);
					}
				}

			// Create new element
			XmlElement configdoc = TTUXmlDoc.CreateElement(TTU_SETTING);
			configdoc.SetAttribute("name", "units");
			// The enum's name is stored, and GetTTUSettings parses that name back.
			configdoc.SetAttribute("value", a_unitSystem.ToString());

			// Insert element
			if (TTUXmlDoc.DocumentElement != null && TTUXmlDoc.DocumentElement.LastChild != null)
			{ TTUXmlDoc.DocumentElement.InsertAfter(configdoc, TTUXmlDoc.DocumentElement.LastChild); }
			else
			{ TTUXmlDoc.DocumentElement.AppendChild(configdoc); }

			result = true;
			}
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_settings"></param>
		/// <param name="a_userDataType"></param>
		/// <returns></returns>
		private bool WriteUserData<T>(List<T> a_settings, ModifiedType a_userDataType)
		{
			// Replaces one list element under the root: existing elements of that name are
			// removed, and a new one with one uri child per item is appended last only when the
			// list has items. It always returns true; failures surface as exceptions.
			string ttuSetting = string.Empty;
			if (a_userDataType == ModifiedType.Points)
			{ ttuSetting = UNSEALED_POINTS_ELEMENT; }
			else if (a_userDataType == ModifiedType.Trends)
			{ ttuSetting = TREND_ELEMENT; }

			// remove existing element
			XmlNodeList nodelist = TTUXmlDoc.SelectNodes(string.Format("//tu/{0}", ttuSetting));
			foreach (XmlNode node in nodelist)
			{
				TTUXmlDoc.DocumentElement.RemoveChild(node);
			}

			if (a_settings.Count > 0)
			{
				XmlElement configdoc = TTUXmlDoc.CreateElement(ttuSetting);
				foreach (var setting in a_settings)
				{
					XmlElement child = TTUXmlDoc.CreateElement("uri");
				// Points arrive already reduced to type plus id and trends as ints; ToString gives
				// the text the readers parse back.
				child.InnerText = setting.ToString();
				configdoc.AppendChild(child);
				}

				// Insert element
				if (TTUXmlDoc.DocumentElement != null && TTUXmlDoc.DocumentElement.LastChild != null)
				{ TTUXmlDoc.DocumentElement.InsertAfter(configdoc, TTUXmlDoc.DocumentElement.LastChild); }
				else
				{ TTUXmlDoc.DocumentElement.AppendChild(configdoc); }
			}
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="l_newList"></param>
		/// <returns></returns>
		private bool WriteTGP2State(List<ITGPProgramState> l_newList)
		{
			bool result = false;
			try
			{
				// remove existing element
				XmlNodeList nodelist = TTUXmlDoc.SelectNodes(string.Format("//tu/{0}", TGP_ELEMENT));
				foreach (XmlNode node in nodelist)
				{
					TTUXmlDoc.DocumentElement.RemoveChild(node);
				}
				// Each state becomes a program element with name and action children; action holds
				// the enum name, which GetTGP2ProgramState parses back ignoring case. An empty
				// list leaves no program element; any exception makes the method return false.
				if (l_newList.Count > 0)
				{
					XmlElement tgp2Node = TTUXmlDoc.CreateElement(TGP_ELEMENT);
					foreach (ITGPProgramState info in l_newList)
					{
						XmlElement programNode = TTUXmlDoc.CreateElement("program");
						XmlElement programNameNode = TTUXmlDoc.CreateElement("name");
						programNameNode.InnerText = info.ProgramName;
						XmlElement programStateNode = TTUXmlDoc.CreateElement("action");
						programStateNode.InnerText = info.ProgramState.ToString();
						programNode.AppendChild(programNameNode);
						programNode.AppendChild(programStateNode);
						tgp2Node.AppendChild(programNode);
					}
					// Insert element
					if (TTUXmlDoc.DocumentElement != null && TTUXmlDoc.DocumentElement.LastChild != null)
					{ TTUXmlDoc.DocumentElement.InsertAfter(tgp2Node, TTUXmlDoc.DocumentElement.LastChild); }
					else
					{ TTUXmlDoc.DocumentElement.AppendChild(tgp2Node); }
				}
				result = true;
			}
			catch
			{
				result = false;
			}
			return result;
		}

		// this is user configured setting and thus this is not device property.
		// so, cannot get the setting through device object. save in the info file.
		private void GetTTUConfigSettings()
		{
			try
			{
				// A download counts only when the status is OK and bytes were written; the stream
				// is then rewound because Load reads from the current position.
				MemoryStream stream = new MemoryStream();
				if (GetSettings(stream).Equals(TStatus.OK) && stream.Position > 0)
				{
			stream.Position = 0;
			m_TTUXmlDoc = new XmlDocument();
			// No XmlResolver, so external references in the downloaded file are not resolved.
			m_TTUXmlDoc.XmlResolver = null;
			m_TTUXmlDoc.Load(stream);
			if (m_TTUXmlDoc.DocumentElement != null)
			{
				// Each known child element is handed to its reader and other names are ignored;
				// the loaded document stays cached as the base for later writes.
				foreach (XmlElement xmlChild in m_TTUXmlDoc.DocumentElement.ChildNodes)
				{
					if (xmlChild.NodeType == XmlNodeType.Element)
					{
						if (String.CompareOrdinal(xmlChild.Name, TTU_SETTING) == 0)
						{
							GetTTUSettings(xmlChild);
						}
						if (String.CompareOrdinal(xmlChild.Name, UNSEALED_POINTS_ELEMENT) == 0)
						{
							GetUnSealedPoints(xmlChild);
						}
						if (String.CompareOrdinal(xmlChild.Name, TREND_ELEMENT) == 0)
						{
							GetTrendsData(xmlChild);
						}
						if (String.CompareOrdinal(xmlChild.Name, TGP_ELEMENT) == 0)
						{
							GetTGP2ProgramState(xmlChild);
						}
					}
				}
					}
				}
				stream.Close();
			}
			catch (Exception)
			{
				// A failure before the document has a root discards it, so the next TTUXmlDoc
				// access starts a fresh tu root; a failure after loading keeps the document and
				// whatever lists were already filled.
				if (m_TTUXmlDoc != null && m_TTUXmlDoc.DocumentElement == null)
				{ m_TTUXmlDoc = null; }
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_ttuSettingNode"></param>
		private void GetTTUSettings(XmlElement a_ttuSettingNode)
		{
			// Only the name units is used; its value is parsed case-sensitively as a TUnitSystem
			// name, and a mismatch throws, ending the load in GetTTUConfigSettings.
			if (a_ttuSettingNode.Attributes["name"] != null && a_ttuSettingNode.Attributes["value"] != null)
			{
				if (String.CompareOrdinal(a_ttuSettingNode.Attributes["name"].Value, "units") == 0)
				{
					m_deviceUnitSystem = (TUnitSystem)Enum.Parse(typeof(TUnitSystem), a_ttuSettingNode.Attributes["value"].Value);
				}
			}
		}

		private void GetUnSealedPoints(XmlElement a_element)
		{
			m_unsealedPoints.Clear();
			// A list of uri
			foreach (XmlElement uriChild in a_element.ChildNodes)
			{
				// Reverses the write format: the first two characters are the point type and the
				// rest the id, so ai1 becomes /evox/point/ai/1/. Text shorter than two characters
				// throws and ends the load.
				if (String.CompareOrdinal(uriChild.Name, "uri") == 0)
				{ m_unsealedPoints.Add(string.Format("/evox/point/{0}/{1}/", uriChild.InnerText.Substring(0, 2), uriChild.InnerText.Substring(2))); }
			}
		}

		private void GetTrendsData(XmlElement a_element)
		{
			// Every child is parsed as an int id whatever its name; non-numeric text throws and
			// ends the load.
			m_userCreatedTrends.Clear();
			// A list of trnd id's
			foreach (XmlElement idChild in a_element.ChildNodes)
			{
				m_userCreatedTrends.Add(int.Parse(idChild.InnerText));
			}
		}

		private void GetTGP2ProgramState(XmlElement a_element)
		{
			m_programsState.Clear();
			// A list of program's
			foreach (XmlElement programChild in a_element.ChildNodes)
			{
				if (String.CompareOrdinal(programChild.Name, "program") == 0)
				{
					// A program missing its name child keeps an empty name, and one missing its
					// action child keeps a null state.
					string pName = string.Empty;
					TGP2ProgramState? pState = null;
					foreach (XmlElement programUnit in programChild.ChildNodes)
					{
						if (String.CompareOrdinal(programUnit.Name, "name") == 0)
						{ pName = programUnit.InnerText; }
						if (String.CompareOrdinal(programUnit.Name, "action") == 0)
						{ pState = (TGP2ProgramState) Enum.Parse(typeof(TGP2ProgramState), programUnit.InnerText, true); }
					}
					m_programsState.Add(new TGPProgramState(pName, pState));
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		private bool SetTTUConfigSettings()
		{
			bool result = false;
			System.IO.Stream stream = new MemoryStream();
			XmlWriter xw = null;
			try
			{
				// Fragment conformance lets the document be written as is; CloseOutput false keeps
				// the memory stream open after the writer so SetSettings can still read it.
				XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
				{
					CloseOutput = false,
					ConformanceLevel = ConformanceLevel.Fragment,
					Indent = true
				};
				xw = XmlWriter.Create(stream, xmlWriterSettings);
				m_TTUXmlDoc.WriteTo(xw);
				// Pushes buffered output into the stream before it is uploaded.
				xw.Flush();
				// Only an OK transfer status makes this return true.
				result = SetSettings(stream).Equals(TStatus.OK);
			}
			catch (Exception)
			{
				result = false;
			}
			finally
			{
				// Because of CloseOutput, closing the writer leaves the stream open, so the stream
				// is closed separately.
				if (xw != null)
				{ xw.Close(); }
				stream.Close();
				stream.Dispose();
			}
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_Stream"></param>
		/// <returns></returns>
		private TStatus GetSettings(MemoryStream a_Stream)
		{
			// Starts as ConnectFailed and exceptions are swallowed, so a thrown transfer reports
			// ConnectFailed.
			TStatus result = TStatus.ConnectFailed;
			try
			{
				var fileTransfer = new AppFileTransfer { ServerAddress = m_serverAddress };
				result = fileTransfer.GetFileFromDevice(TTU_SETTING_FILE_NAME, TTU_SETTING_FILE_TYPE, a_Stream);
				System.Threading.Thread.Sleep(1);
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_Stream"></param>
		/// <returns></returns>
		private TStatus SetSettings(Stream a_Stream)
		{
			var fileTransfer = new AppFileTransfer { ServerAddress = m_serverAddress };
			// Rewinds so the upload sends the document from its first byte.
			a_Stream.Position = 0;
			return fileTransfer.SendFileToDevice(TTU_SETTING_FILE_NAME, TTU_SETTING_FILE_TYPE, a_Stream);
		}

		#endregion
	}

	/// <summary>
	/// Immutable name and state pair; the nullable state is what GetTGP2ProgramState passes when a
	/// stored entry has no action child.
	/// </summary>
	public class TGPProgramState : ITGPProgramState
	{
		#region public properties

		public string ProgramName { get; private set; }
		public TGP2ProgramState? ProgramState { get; private set; }

		#endregion public properties

		#region constructor
		public TGPProgramState(string a_programName, TGP2ProgramState? a_programState)
		{
			ProgramName = a_programName;
			ProgramState = a_programState;
		}
		#endregion

	}
}
