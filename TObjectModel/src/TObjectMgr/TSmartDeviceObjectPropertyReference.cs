/*
 * Holds a reference to one property of an object: a nested TSmartDeviceObjectReference plus a
 * property identifier and an array index. Each setter marks the value non-null and VALUE_CHANGED
 * so holders see the edit. The copy constructor deep-copies the nested reference, so the copy and
 * its source can change independently.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartDeviceObjectPropertyReference : TSmartValue
	{
		#region Attributes

		/// <summary>
		/// Starts as an empty reference, so ObjectReference is non-null on a new instance; the
		/// setter keeps it non-null by rejecting null.
		/// </summary>
		private TSmartDeviceObjectReference m_objectReference = new TSmartDeviceObjectReference();
		/// <summary>
		/// Defaults for a new instance; the setters or the copy constructor replace both.
		/// </summary>
		private int		m_propertyIdentifier = 42949672;
		private int		m_propertyIndex = -1;

		#endregion

		#region INSTANCE_PROPERTIES

		public TSmartDeviceObjectReference ObjectReference
		{
			get { return m_objectReference; }
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_objectReference = value; 
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}

		public int PropertyIdentifier
		{
			get { return m_propertyIdentifier; }
			set 
			{
				m_propertyIdentifier = value; 				
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}

		public int PropertyIndex
		{
			get { return m_propertyIndex; }
			set 
			{
				m_propertyIndex = value; 				
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}
		#endregion

		#region Constructors

		public TSmartDeviceObjectPropertyReference()
		{
            IntrinsicDataType = TBACnetDataType.BAC_DEVICE_OBJECT_PROPERTY_REFERENCE;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartDeviceObjectPropertyReference(TSmartDeviceObjectPropertyReference propertyReference)
			: base(propertyReference)
		{
			// If the source holds no reference, the copy keeps its own freshly created empty one
			// instead of null.
			TSmartDeviceObjectReference temp = propertyReference.ObjectReference;
			if (temp != null)
			{
				 m_objectReference = temp.DeepCopy() as TSmartDeviceObjectReference;
			}

			m_propertyIdentifier = propertyReference.PropertyIdentifier;
			m_propertyIndex = propertyReference.PropertyIndex;
		}

		#endregion

		public override TSmartValue DeepCopy()
		{
			return new TSmartDeviceObjectPropertyReference(this);
		}
	}
}
