/*
 * Wraps a byte buffer that stays null until SetValue, SetBuffer or the Length setter supplies one.
 * SetValue stores a clone of the caller's array, while SetBuffer copies into a buffer resized to
 * fit. GetValue and GetBuffer hand back the internal array, so writes through it, or through the
 * indexer, change this value without touching State.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	public class TSmartOctetString : TSmartValue
	{
		#region Attributes

		byte[] m_pbufOctet;
		int m_iCurrentPosition;
		int m_iOctetLength;

		#endregion


		#region INSTANCE_PROPERTIES
		/// <summary>
		/// Reading Length requires a buffer to exist. Array.Resize keeps the leading bytes and pads
		/// with zeros when growing; the recorded octet length is left unchanged.
		/// </summary>
		public virtual int Length
		{
			get { return (m_pbufOctet.Length); }
			set
			{
				if (value > 0)
				{
					Array.Resize(ref m_pbufOctet, value);
				}
				else
				{
					throw new ArgumentOutOfRangeException("value", value, "Must be greater than 0");
				}
			}
		}

		public byte this[int index]
		{
			get
			{
				return GetByte(index);
			}
			set
			{
				SetByte(index, value);
			}
		}

		#endregion


		#region Constructors

		public TSmartOctetString()
		{
			IntrinsicDataType = TBACnetDataType.BAC_OCTET_STRING;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartOctetString(TSmartOctetString value)
			: base(value)
		{
			if (value.m_pbufOctet != null)
			{
				// Cloning gives the copy its own buffer.
				m_pbufOctet = (byte[])value.m_pbufOctet.Clone();
			}
			m_iCurrentPosition = value.m_iCurrentPosition;
			m_iOctetLength = value.m_iOctetLength;
		}


		#endregion


		#region Methods

		public override object GetValue()
		{
			return m_pbufOctet;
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

		public override void SetValue(object value)
		{
			try
			{
				// A null value is ignored and leaves the existing buffer and state as they are.
				if (value != null)
				{
					m_pbufOctet = (byte[])((byte[])value).Clone();
					m_iOctetLength = m_pbufOctet.Length;
					IsNull = false;
					State = TPropertyStatus.VALUE_CHANGED;
				}
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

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
			return new TSmartOctetString(this);
		}

		/// <summary>
		/// With a buffer present, the requested range must lie inside it or Buffer.BlockCopy
		/// throws: a 4-byte buffer with position 2 and length 3 fails. Without a buffer the slice
		/// is zero bytes of the requested length.
		/// </summary>
		public byte[] GetByteSlice(int a_iPosition, int a_iLength)
		{
			byte[] value = new byte[a_iLength];

			/* check to see if used.  If it is empty (i.e., null) fill 
			 * with blanks
			 */
			if (m_pbufOctet != null)
			{
				Buffer.BlockCopy(m_pbufOctet, a_iPosition, value, 0, a_iLength);
			}

			return value;
		}

		/// <summary>
		/// Marks the value non-null but leaves State unchanged, unlike SetValue.
		/// </summary>
		public void SetBuffer(byte[] buffer)
		{
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}
			Array.Resize<byte>(ref m_pbufOctet, buffer.Length);
			buffer.CopyTo(m_pbufOctet, 0);
			m_iOctetLength = buffer.Length;
			IsNull = false;
		}

		public byte[] GetBuffer()
		{
			return m_pbufOctet;
		}

		/// <summary>
		/// No range check beyond the array's own, which throws IndexOutOfRangeException.
		/// </summary>
		public byte GetByte(int index)
		{
			return m_pbufOctet[index];
		}

		public void SetByte(int index, byte value)
		{
			m_pbufOctet[index] = value;
		}

		#endregion
	}
}
