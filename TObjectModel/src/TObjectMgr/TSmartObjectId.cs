/*
 * Stores a packed object identifier as one uint and derives the object type and instance from it
 * through TApplicationUtility. Set packs a type and an instance, SetValue accepts anything
 * Convert.ToUInt32 handles, and both mark the value changed. The ObjectId property writes the
 * field without touching IsNull or State.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartObjectId : TSmartValue
	{
		#region Attributes

		uint m_tObjectIdentifier;

		#endregion

		#region INSTANCE_PROPERTIES

		public uint ObjectId
		{
			get { return m_tObjectIdentifier; }
			set { m_tObjectIdentifier = value; }
		}

		public int ObjectType
		{
			get { return TApplicationUtility.GetObjectType(m_tObjectIdentifier); }
		}

		public int ObjectInstance
		{
			get { return TApplicationUtility.GetObjectInstance(m_tObjectIdentifier); }
		}
		#endregion
		#region Constructors
		public TSmartObjectId()
		{
			IntrinsicDataType = TBACnetDataType.BAC_OBJECT_ID;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartObjectId(TSmartObjectId value)
			: base(value)
		{
			m_tObjectIdentifier = value.m_tObjectIdentifier;
		}

		#endregion
		#region Methods

		/// <summary>
		/// -1 or this value's own Index returns the identifier; any other index yields null.
		/// </summary>
		public override object GetValue(int index)
		{
			object result = null;
			if (-1 == index || Index == index)
			{
				result = GetValue();
			}

			return result;
		}

		public override object GetValue()
		{
			return m_tObjectIdentifier;
		}

		public override void SetValue(object value)
		{
			try
			{
				// Convert.ToUInt32 turns null into 0 and throws OverflowException for negative
				// numbers or FormatException for unparsable strings. Only InvalidCastException is
				// rewrapped as ArgumentException.
				m_tObjectIdentifier = Convert.ToUInt32(value);
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		/// <summary>
		/// A non-matching index throws rather than being ignored.
		/// </summary>
		public override void SetValue(object value, int index)
		{
			if (-1 == index || Index == index)
			{
				SetValue(value);
				return;
			}
			throw new ArgumentException(Resources.InvalidIndex);
		}

		/// <summary>
		/// Packs through the same helper that the ObjectType and ObjectInstance getters unpack
		/// with.
		/// </summary>
		public void Set(int a_tObjectType, int a_iObjectInstance)
		{
			m_tObjectIdentifier = TApplicationUtility.GetObjectIdentifier(a_tObjectType, a_iObjectInstance);
			IsNull = false;
			State = TPropertyStatus.VALUE_CHANGED;
		}

		public override TSmartValue DeepCopy()
		{
			return new TSmartObjectId(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			// The base copy runs first, then the identifier and State are set, so the destination
			// matches this one.
			base.CopyTo(destination);
			(destination as TSmartObjectId).m_tObjectIdentifier = m_tObjectIdentifier;
			destination.State = State;
		}
		#endregion
	}
}
