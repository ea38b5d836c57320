/*
 * Holds a constant that is either a literal value in SmartValue or a property reference. The
 * choice and the literal's type are packed into one int, ModeAndType: the mode sits in the bits
 * under EMODE_MASK and the type in the low byte under EAOC_TYPE_MASK. IsReference, IsNullRef and
 * ConstantType decode it. SetupConstant maps a constant data type to a mode and type pair and then
 * calls SetupSmartValue, which creates or replaces the literal to match.
 */
using System.Diagnostics.CodeAnalysis;
using TOPBase;

namespace TObjectModel.TObjectMgr
{
	public class TSmartObjectConstant : TSmartValue
	{
		/// <summary>
		/// Mode flags occupy bits 8 to 10, so they never overlap the type byte.
		/// </summary>
		public enum Mode
		{
			EMODE_NULL			= 0x0000,

			EMODE_CONST			= 0x0100,

			EMODE_REFERENCE		= 0x0200,

			EMODE_MASK			= 0x0700
		}

		public enum Type
		{
			EAOC_NONE			= 0x0000,

			EAOC_REAL			= 4,

			EAOC_INTEGER		= 3,

			EAOC_UNSIGNED_INT	= 2,

			EAOC_BOOLEAN		= 1,

			EAOC_ENUMERATION	= 9,

			EAOC_TYPE_MASK		= 0xFF
		}

		#region Attributes

		/// <summary>
		/// Packed mode and type; for example, EMODE_CONST | EAOC_REAL is 0x0100 | 4 = 0x0104.
		/// </summary>
		int m_Choice;

		TSmartDeviceObjectPropertyReference m_PropertyReference;

		TSmartValue m_SmartValue;

		#endregion

		#region INSTANCE_PROPERTIES
		
		public int ModeAndType
		{
			get
			{
				return m_Choice;
			}
			set
			{
				m_Choice = value;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}
		public TSmartDeviceObjectPropertyReference PropertyReference
		{
			get
			{
				return m_PropertyReference;
			}
			set
			{
				m_PropertyReference = value;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}
		public TSmartValue SmartValue
		{
			get
			{
				return m_SmartValue;
			}
			set
			{
				m_SmartValue = value;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
		}
		#endregion
		#region Constructors

		[SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
		public TSmartObjectConstant()
		{
            IntrinsicDataType = TBACnetDataType.BAC_OBJECT_CONSTANT;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		[SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
		public TSmartObjectConstant(TSmartObjectConstant objectConstant)
			: base(objectConstant)
		{
			m_Choice = objectConstant.ModeAndType;
			TSmartDeviceObjectPropertyReference refObject = objectConstant.PropertyReference;
			if (refObject != null)
			{
				// Both parts are copied rather than shared, so editing the copy leaves the source
				// intact.
				m_PropertyReference = new TSmartDeviceObjectPropertyReference(refObject);
			}
			TSmartValue value = objectConstant.SmartValue;
			if (value != null)
			{
				m_SmartValue = value.DeepCopy();
			}
		}

		#endregion

		#region Methods

		public override TSmartValue DeepCopy()
		{
			return new TSmartObjectConstant(this);
		}

		/// <summary>
		/// A reference constant, or one with no literal yet, reads as null.
		/// </summary>
		public override object GetValue()
		{
			object result = null;
			if (!IsReference && SmartValue != null)
			{
				result = SmartValue.GetValue();
			}

			return result;
		}

		public override object GetValue(int index)
		{
			object result = null;
			if (-1 == index || Index == index)
			{
				result = GetValue();
			}

			return result;
		}

		public TBACnetDataType ConstantType
		{
			// Example: 0x0104 & 0xFF = 4, which is then cast to TBACnetDataType.
			get { return (TBACnetDataType)(ModeAndType & (int)Type.EAOC_TYPE_MASK); }
		}

		public bool IsReference
		{
			// Example: 0x0104 & 0x0700 = 0x0100, so a constant-mode value is not a reference; 0 in
			// those bits is what IsNullRef reports.
			get { return ((ModeAndType & (int)Mode.EMODE_MASK) == (int)Mode.EMODE_REFERENCE); }
		}

		public bool IsNullRef
		{
			get { return ((ModeAndType & (int)Mode.EMODE_MASK) == (int)Mode.EMODE_NULL); }
		}

		/// <summary>
		/// Each typed case stores its Mode and Type pair before calling SetupSmartValue, so that
		/// call's type check sees the new pair, and returns that call's status. BAC_OBJECT_CONSTANT
		/// and unlisted types leave ModeAndType as it was and report STATUS_GOOD. In every case the
		/// constant is marked non-null and changed.
		/// </summary>
		public TStatus SetupConstant(TBACnetDataType propertyType)
		{
			TStatus status = TStatus.STATUS_UNSPECIFIED;
			switch (propertyType)
			{
				case TBACnetDataType.BAC_OBJECT_CONSTANT_BOOLEAN:
					ModeAndType = (int)Mode.EMODE_CONST | (int)Type.EAOC_BOOLEAN;
					status = SetupSmartValue(TBACnetDataType.BAC_BOOLEAN);
					break;
				case TBACnetDataType.BAC_OBJECT_CONSTANT_INTEGER:
					ModeAndType = (int)Mode.EMODE_CONST | (int)Type.EAOC_INTEGER;
					status = SetupSmartValue(TBACnetDataType.BAC_INTEGER);
					break;
				case TBACnetDataType.BAC_OBJECT_CONSTANT_UNSIGNED:
					ModeAndType = (int)Mode.EMODE_CONST | (int)Type.EAOC_UNSIGNED_INT;
					status = SetupSmartValue(TBACnetDataType.BAC_UNSIGNED);
					break;
				case TBACnetDataType.BAC_OBJECT_CONSTANT_ENUM:
					ModeAndType = (int)Mode.EMODE_CONST | (int)Type.EAOC_ENUMERATION;
					status = SetupSmartValue(TBACnetDataType.BAC_ENUM);
					break;
				case TBACnetDataType.BAC_OBJECT_CONSTANT_REAL:
					ModeAndType = (int)Mode.EMODE_CONST | (int)Type.EAOC_REAL;
					status = SetupSmartValue(TBACnetDataType.BAC_REAL);
					break;
				case TBACnetDataType.BAC_OBJECT_CONSTANT:
				default:
					status = TStatus.STATUS_GOOD;
					break;
			}
			IsNull = false;
			State = TPropertyStatus.VALUE_CHANGED;

			return status;
		}

		/// <summary>
		/// Keeps only the mode bits and ORs in the whole data-type value, dropping the previous
		/// type byte.
		/// </summary>
		void SetConstantType(TBACnetDataType propertyType)
		{
			ModeAndType = (ModeAndType & (int)Mode.EMODE_MASK) 
				| (int)propertyType;
		}

		/// <summary>
		/// Accepts only the five scalar types, and only when the stored type is BAC_NULL or already
		/// equals propertyType. Otherwise it returns STATUS_UNSPECIFIED and changes nothing.
		/// </summary>
		public TStatus SetupSmartValue(TBACnetDataType propertyType)
		{
			TStatus status = TStatus.STATUS_UNSPECIFIED;
			bool matchType = (TBACnetDataType.BAC_BOOLEAN == propertyType ||
				TBACnetDataType.BAC_ENUM == propertyType ||
				TBACnetDataType.BAC_INTEGER == propertyType ||
				TBACnetDataType.BAC_UNSIGNED == propertyType ||
				TBACnetDataType.BAC_REAL == propertyType);
			TBACnetDataType constType = ConstantType;
			bool sameType = (TBACnetDataType.BAC_NULL == constType 
				|| propertyType == constType);

			if (matchType && sameType)
			{
				// A first literal with no property reference also forces the mode to EMODE_CONST.
				if (null == SmartValue)
				{
					SmartValue = TSmartValueFactory.CreateSmartValue(propertyType);
					SetConstantType(propertyType);
					if (PropertyReference == null)
					{
						ModeAndType = ((int)Mode.EMODE_CONST | (int)(propertyType));
					}
				}
				else if (SmartValue.IntrinsicDataType != propertyType)
				{
					// An existing literal of another type is replaced, and the current mode bits
					// are kept.
					SmartValue = TSmartValueFactory.CreateSmartValue(propertyType);
					SetConstantType(propertyType);
				}
				// The literal is marked non-null but VALUE_NOT_EXIST, while the constant itself is
				// marked changed.
				SmartValue.IsNull = false;
				SmartValue.State = TPropertyStatus.VALUE_NOT_EXIST;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
				status = TStatus.STATUS_GOOD;
			}

			return status;
		}

		#endregion
	}
}
