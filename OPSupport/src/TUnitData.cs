/*
 * Holds a controller's unit-identification data (order, model, serial and tag numbers plus a
 * BACnet time source) read from the controller's unit-data node. Construction with a non-empty URI
 * reads the node once. The properties then expose each entry with its display metadata, and
 * SaveUnitData copies four of the values back into the read tree and writes it to the controller.
 * BACnetTimeSource is read-only and never written back.
 */
using System;
using System.Threading;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
namespace OPSupport
{
	public class TUnitData : IUnitData
	{
		/// <summary>
		/// A struct, so the properties of TUnitData return copies. Changing Value on a returned
		/// item has no effect until the whole item is assigned back through the setter.
		/// </summary>
		public struct UnitDataItem
		{
			private string m_DisplayName;
			private string m_Display;
			private object m_Value;
			public string DisplayName
			{
				get
				{
					return this.m_DisplayName;
				}
				set
				{
					this.m_DisplayName = value;
				}
			}
			public string Display
			{
				get
				{
					return this.m_Display;
				}
				set
				{
					this.m_Display = value;
				}
			}
			public object Value
			{
				get
				{
					return this.m_Value;
				}
				set
				{
					this.m_Value = value;
				}
			}
		}
		/// <summary>
		/// The tree from the last successful read, reused as the write payload. It stays null if no
		/// read returned data.
		/// </summary>
		public TSmartValue m_svRead;
		private readonly TEvoxURI m_InstanceURI;
		private TUnitData.UnitDataItem m_orderNumber;
		private TUnitData.UnitDataItem m_modelNumber;
		private TUnitData.UnitDataItem m_serialNumber;
		private TUnitData.UnitDataItem m_tagNumber;
		private TUnitData.UnitDataItem m_BACnetTimeSource;
		public TUnitData.UnitDataItem OrderNumber
		{
			get
			{
				return this.m_orderNumber;
			}
			set
			{
				this.m_orderNumber = value;
			}
		}
		public TUnitData.UnitDataItem ModelNumber
		{
			get
			{
				return this.m_modelNumber;
			}
			set
			{
				this.m_modelNumber = value;
			}
		}
		public TUnitData.UnitDataItem SerialNumber
		{
			get
			{
				return this.m_serialNumber;
			}
			set
			{
				this.m_serialNumber = value;
			}
		}
		public TUnitData.UnitDataItem TagNumber
		{
			get
			{
				return this.m_tagNumber;
			}
			set
			{
				this.m_tagNumber = value;
			}
		}
		public TUnitData.UnitDataItem BACnetTimeSource
		{
			get
			{
				return this.m_BACnetTimeSource;
			}
		}
		public TUnitData(string a_InstanceURI)
		{
			if (a_InstanceURI == null)
			{
				throw new ArgumentNullException("a_InstanceURI");
			}
			if (a_InstanceURI != string.Empty)
			{
				if (!a_InstanceURI.StartsWith("http://", StringComparison.Ordinal))
				{
					a_InstanceURI = "http://" + a_InstanceURI;
				}
				this.m_InstanceURI = new TEvoxURI(a_InstanceURI);
				this.ReadLobbyUnitData();
				Thread.Sleep(1);
			}
		}
		/// <summary>
		/// When the controller returns nothing, every item keeps its previous value. Only keys
		/// present in the response update their item, so absent keys also keep old values.
		/// </summary>
		public void ReadLobbyUnitData()
		{
			this.m_svRead = OPSupport.App.TControllerInfo.ReadController(this.m_InstanceURI.ToString(), "/evox/config/unitData/");
			if (this.m_svRead != null)
			{
				if (this.m_svRead.Contains("orderNumber"))
				{
					this.m_orderNumber = TUnitData.SetUnitDataItem(this.m_orderNumber, this.m_svRead.GetSmartValue("orderNumber"));
				}
				if (this.m_svRead.Contains("modelNumber"))
				{
					this.m_modelNumber = TUnitData.SetUnitDataItem(this.m_modelNumber, this.m_svRead.GetSmartValue("modelNumber"));
				}
				if (this.m_svRead.Contains("serialNumber"))
				{
					this.m_serialNumber = TUnitData.SetUnitDataItem(this.m_serialNumber, this.m_svRead.GetSmartValue("serialNumber"));
				}
				if (this.m_svRead.Contains("tagNumber"))
				{
					this.m_tagNumber = TUnitData.SetUnitDataItem(this.m_tagNumber, this.m_svRead.GetSmartValue("tagNumber"));
				}
				if (this.m_svRead.Contains("BACnetTimeSource"))
				{
					this.m_BACnetTimeSource = TUnitData.SetUnitDataItem(this.m_BACnetTimeSource, this.m_svRead.GetSmartValue("BACnetTimeSource"));
				}
			}
		}
		/// <summary>
		/// The item is passed by value, so the updated copy must be returned and assigned by the
		/// caller. Instance metadata takes precedence over the value's general metadata.
		/// </summary>
		private static TUnitData.UnitDataItem SetUnitDataItem(TUnitData.UnitDataItem a_unitDataItem, TSmartValue a_sv)
		{
			a_unitDataItem.Value = a_sv.GetValue();
			TMetadata.IMetadata instanceMetadata = a_sv.InstanceMetadata;
			if (instanceMetadata != null)
			{
				a_unitDataItem.DisplayName = instanceMetadata.DisplayName;
				a_unitDataItem.Display = instanceMetadata.Display;
			}
			else
			{
				a_unitDataItem.DisplayName = a_sv.Metadata.DisplayName;
				a_unitDataItem.Display = a_sv.Metadata.Display;
			}
			return a_unitDataItem;
		}
		/// <summary>
		/// Any exception, including the one raised when no read has produced m_svRead, makes the
		/// update report false.
		/// </summary>
		private bool UpdateUnitData()
		{
			bool result;
			try
			{
				if (this.m_svRead.Contains("orderNumber"))
				{
					this.m_svRead.ConstituantSmartValues["orderNumber"].SetValue(this.m_orderNumber.Value);
				}
				if (this.m_svRead.Contains("modelNumber"))
				{
					this.m_svRead.ConstituantSmartValues["modelNumber"].SetValue(this.m_modelNumber.Value);
				}
				if (this.m_svRead.Contains("tagNumber"))
				{
					this.m_svRead.ConstituantSmartValues["tagNumber"].SetValue(this.m_tagNumber.Value);
				}
				if (this.m_svRead.Contains("serialNumber"))
				{
					this.m_svRead.ConstituantSmartValues["serialNumber"].SetValue(this.m_serialNumber.Value);
				}
			}
			catch (Exception)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}
		/// <summary>
		/// Returns true only when the local values were copied into the tree and the controller
		/// write reports TStatus.Success.
		/// </summary>
		public bool SaveUnitData()
		{
			bool result;
			if (this.UpdateUnitData())
			{
				if (OPSupport.App.TControllerInfo.WriteController(this.m_InstanceURI.ToString(), "/evox/config/unitData/", this.m_svRead) == TStatus.Success)
				{
					result = true;
					return result;
				}
				result = false;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
