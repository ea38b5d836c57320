/*
 * Pairs two TSmartObjectId values, a device and an object, and exposes the packed identifier,
 * instance and type of each through wrapper properties. The wrappers read through to the current
 * Device or Object and fall back to defaults when it is null. The uint setters write into the
 * existing TSmartObjectId rather than replacing it, and only then mark this value changed. The
 * copy constructor deep-copies both ids, so the copy shares neither with its source.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartDeviceObjectReference : TSmartValue
	{
		TSmartObjectId m_Device = new TSmartObjectId();
		TSmartObjectId m_Object = new TSmartObjectId();

		#region INSTANCE_PROPERTIES

		public TSmartObjectId Device
		{
			get
			{
				return m_Device;
			}
			// Replacing the whole id does not touch IsNull or State, unlike the DeviceId setter.
			set
			{
				m_Device = value;
			}
		}

		public uint DeviceId
		{
			get
			{ 
				// Default returned when no device id is set, built with the same packing helper
				// that TSmartObjectId uses.
				uint identifier = TApplicationUtility.GetObjectIdentifier(-1, 0); 
				TSmartObjectId obj = Device; 
				if (obj != null) 
				{ 
					identifier = obj.ObjectId; 
				};
				return identifier;
			}
			set 
			{
				// With no device id the assignment is dropped and the state is left alone.
				TSmartObjectId obj = Device; 
				if (obj != null) 
				{ 
					obj.SetValue(value);
					IsNull = false;
					State = TPropertyStatus.VALUE_CHANGED;
				}
			}
		}

		public int DeviceInstance
		{
			get 
			{ 
				// -1 stands for "no device"; ObjectInstance and ObjectType use the same convention
				// for a missing object id.
				int instance = -1; 
				TSmartObjectId id = Device; 
				if (id != null)				
				{ 
					instance = id.ObjectInstance; 
				}; 
				return instance; 
			}
		}

		public TSmartObjectId Object
		{
			get
			{
				return m_Object;
			}
			set
			{
                m_Object = value;
			}
		}

		public uint ObjectId
		{
			get
			{ 
				uint identifier = TApplicationUtility.GetObjectIdentifier(-1, 0); 
				TSmartObjectId obj = Object; 
				if (obj != null) 
				{ 
					identifier = obj.ObjectId; 
				};
				return identifier;
			}
			set 
			{
				TSmartObjectId obj = Object; 
				if (obj != null) 
				{ 
					obj.SetValue(value);
					IsNull = false;
					State = TPropertyStatus.VALUE_CHANGED;
				}
			}
		}

		public int ObjectInstance
		{
			get 
			{ 
				int instance = -1; 
				TSmartObjectId id = Object; 
				if (id != null) 
				{ 
					instance = id.ObjectInstance; 
				}; 
				return instance; 
			}
		}

		public int ObjectType
		{
			get 
			{ 
				int type = -1; 
				TSmartObjectId id = Object; 
				if (id != null) 
				{ 
					type = id.ObjectType; 
				}
				return type; 
			}
		}

		/// <summary>
		/// Passes the raw value straight to TSmartObjectId.GetValue and SetValue, so that class's
		/// conversion rules and exceptions apply here.
		/// </summary>
		public object ObjectValue
		{
			get 
			{ 
				object val = null; 
				TSmartObjectId id = Object; 
				if (id != null) 
				{ 
					val = id.GetValue(); 
				}
				return val; 
			}
			set 
			{ 
				TSmartObjectId id = Object; 
				if (id != null) 
				{
					id.SetValue(value);
					IsNull = false;
					State = TPropertyStatus.VALUE_CHANGED;
				}
			}
		}
		#endregion
		#region Constructors

		public TSmartDeviceObjectReference()
		{
            IntrinsicDataType = TBACnetDataType.BAC_REFERENCE;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartDeviceObjectReference(TSmartDeviceObjectReference value)
			: base(value)
		{
			TSmartObjectId smartId = value.Device;
			if (smartId != null)
			{
				Device = smartId.DeepCopy() as TSmartObjectId;
			}

			smartId = value.Object;
			if (smartId != null)
			{
				Object = smartId.DeepCopy() as TSmartObjectId;
			}
		}

		#endregion

		public override TSmartValue DeepCopy()
		{
			return new TSmartDeviceObjectReference(this);
		}
	}
}
