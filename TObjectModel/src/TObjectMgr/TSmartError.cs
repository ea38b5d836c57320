/*
 * Holds an error result as an error class, an error code and an ErrorType kind, plus a free-text
 * message kept apart from them. GetValue renders the three fields as text by walking a static
 * member table and asking GetElementValue for each entry's current value. Adding a member
 * therefore needs both a table entry and a switch case. The fields are set as a whole through
 * SetError or SetValue, which both mark the value changed; the three properties are read-only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartError : TSmartValue
	{
		#region Attributes

		/// <summary>
		/// Keys shared by the member table and the GetElementValue switch; they must stay in step.
		/// </summary>
		private const short ERROR_CLASS = 1;
		private const short ERROR_CODE = 2;
		private const short ERROR_VALUE_TYPE = 3;

		public enum ErrorType
		{
			Unknown = 0,

			Error = 1,

			Abort = 2,

			Reject = 3
		}

		private int m_ErrorClass;
		private int m_ErrorCode;
		private ErrorType m_ErrorValueType;

		private string m_strErrorMessage;

		#endregion


		#region Constructors

		public TSmartError()
		{
			IntrinsicDataType = TBACnetDataType.BAC_ERROR;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartError(TSmartError value)
			: base(value)
		{
			m_ErrorClass = value.m_ErrorClass;
			m_ErrorCode = value.m_ErrorCode;
			m_ErrorValueType = value.m_ErrorValueType;
		}

		#endregion


		#region Methods

		/// <summary>
		/// Produces one name, colon delimiter, value group per table entry, joined by the comma
		/// delimiter from TBaseDefinitions, in the table's enumeration order. Example: class 2,
		/// code 31 and kind Error give the values 2, 31 and the enum name Error, each after its
		/// member name. ErrorMessage is not part of this text.
		/// </summary>
		public override object GetValue()
		{
			bool bFirstPass = true;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			IEnumerator<KeyValuePair<short, TElementInfo>> enumerator = m_pMemberMapTable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (!bFirstPass)
				{
					sb.Append(TBaseDefinitions.DelimiterAppCommaCharacter);
				}
				TElementInfo tElementInfo = enumerator.Current.Value;
				sb.Append(tElementInfo.MemberName);
				sb.Append(TBaseDefinitions.DelimiterAppColonCharacter);
				// Every table key has a case in GetElementValue, so the value here is never null.
				sb.Append(GetElementValue(tElementInfo.Identifier).ToString());
				bFirstPass = false;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Only -1 or this value's own Index selects the whole error; any other index yields null
		/// rather than an exception.
		/// </summary>
		public override object GetValue(int index)
		{
			object value = null;
			if (-1 == index || Index == index)
			{
				value = GetValue();
			}

			return value;
		}

		/// <summary>
		/// Takes only class, code and kind from another TSmartError. A value of another type fails
		/// the cast and is rethrown as ArgumentException, with the cast exception inside.
		/// </summary>
		public override void SetValue(object value)
		{
			try
			{
				TSmartError tSmartError = (TSmartError)value;
				m_ErrorClass = tSmartError.ErrorClass;
				m_ErrorCode = tSmartError.ErrorCode;
				m_ErrorValueType = tSmartError.ErrorValueType;
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		/// <summary>
		/// Unlike GetValue(int), a non-matching index throws here.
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

		public override TSmartValue DeepCopy()
		{
			return new TSmartError(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			// The base copy runs first, then the error fields and State are overwritten, so the
			// destination ends in the same state as this one.
			base.CopyTo(destination);
			(destination as TSmartError).m_ErrorClass = ErrorClass;
			(destination as TSmartError).m_ErrorCode = ErrorCode;
			(destination as TSmartError).m_ErrorValueType = ErrorValueType;
			destination.State = State;
		}

		/// <summary>
		/// The only public way to set the three fields directly; it marks the value non-null and
		/// changed.
		/// </summary>
		public void SetError(int errorClass, int errorCode, ErrorType errorValueType)
		{
			m_ErrorClass = errorClass;
			m_ErrorCode = errorCode;
			m_ErrorValueType = errorValueType;
			IsNull = false;
			State = TPropertyStatus.VALUE_CHANGED;
		}

		#endregion
		#region Properties

		public int ErrorClass
		{
			get { return m_ErrorClass; }
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
		}

		public ErrorType ErrorValueType
		{
			get { return m_ErrorValueType; }
		}

		public string ErrorMessage
		{
			get { return m_strErrorMessage; }
			set { m_strErrorMessage = value; }
		}

		#endregion
		/// <summary>
		/// Describes one member for the text form: its key, its display name and a nesting count,
		/// which is 0 for all three entries.
		/// </summary>
		struct TElementInfo 
		{
			public TElementInfo(short a_id, string a_name, ushort a_levels )
			{
				m_sID			= a_id;
				m_pMemberName	= a_name;
				m_usMoreLevels	= a_levels;
			}


			private short m_sID;
			private string m_pMemberName;
			private ushort m_usMoreLevels;

			public short Identifier
			{
				get{ return m_sID; }
			}

			public string MemberName
			{
				get{ return m_pMemberName; }
			}

			public ushort MoreLevels
			{
				get{ return m_usMoreLevels; }
			}

			public override bool Equals(object obj)
			{
				if( obj == null )
				{
					return false;
				}
				return Equals( (TElementInfo) obj );
			}

			public bool Equals(TElementInfo other)
			{
				return (this == other);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode() ^ m_sID ^ m_usMoreLevels;
			}

			/// <summary>
			/// Boxing each side makes the first test compare two distinct objects, so equality is
			/// decided by identifier, MoreLevels and a CompareTo on the names. A null name on
			/// either side makes the pair unequal.
			/// </summary>
			public static bool operator ==( TElementInfo left, TElementInfo right )
			{
				bool bEqual = ( (object)left == (object) right );

				if( !bEqual )
				{
					if( ( (object)left != null ) && ( (object)right != null ) )
					{
						bEqual = ( left.Identifier == right.Identifier ) && ( left.MoreLevels == right.MoreLevels) && ( (left.MemberName != null ) && (right.MemberName != null) && ( left.MemberName.CompareTo( right.MemberName ) == 0 ) );
					}
				}
				
				return bEqual;
			}

			public static bool operator !=( TElementInfo left, TElementInfo right )
			{
				return !(left == right);
			}
		}

		/// <summary>
		/// Built once for the type and shared by every instance; after construction it is only
		/// read.
		/// </summary>
		static IDictionary<short, TElementInfo> m_pMemberMapTable = privateInitializeElementMapTable();

		static IDictionary<short, TElementInfo> privateInitializeElementMapTable()
		{
			Dictionary<short, TElementInfo> map = new Dictionary<short, TElementInfo>(3);
			TElementInfo info = new TElementInfo( ERROR_CLASS, TBaseDefinitions.XmlErrorClass, 0 );
			map[ERROR_CLASS] = info;
			TElementInfo info1 = new TElementInfo( ERROR_CODE , TBaseDefinitions.XmlErrorCode, 0 );
			map[ERROR_CODE] = info1;
			TElementInfo info2 = new TElementInfo( ERROR_VALUE_TYPE , TBaseDefinitions.XmlErrorValueType, 0 );
			map[ERROR_VALUE_TYPE] = info2;

			return map;
		}

		/// <summary>
		/// Maps a member key to the current field value; an unknown key gives null.
		/// </summary>
		object GetElementValue( int a_iElementPosition )
		{
			object value = null;

			switch( a_iElementPosition )
			{
				case ERROR_CLASS :
				{
					value			= ErrorClass;
					break;
				}

				case ERROR_CODE :
				{
					value			= ErrorCode;
					break;
				}

				case ERROR_VALUE_TYPE :
				{
					value			= ErrorValueType;
					break;
				}

				default :
					break;
			}

			return value;
		}
	}
}
