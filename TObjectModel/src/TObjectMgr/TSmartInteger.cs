/*
 * Stores one 32-bit integer behind the TSmartValue interface, with plain and index-checked get and
 * set, deep copy, copy into another instance, and arithmetic. Set marks the value non-null and
 * changed. An InvalidCastException from conversion is rethrown as an ArgumentException. Index -1
 * or the value's own Index addresses the value; any other index gives null on get and an exception
 * on set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
	/// <summary>
	/// A signed 32-bit integer value with change tracking.
	/// </summary>
	public class TSmartInteger : TSmartValue
	{
		#region Attributes

		int m_value;

		#endregion
		#region Constructors

		public TSmartInteger()
		{
			// m_value keeps its default of 0 until SetValue is called.
			IntrinsicDataType = TBACnetDataType.BAC_INTEGER;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartInteger(TSmartInteger value)
			: base(value)
		{
			m_value = value.m_value;
		}

		#endregion
		#region Methods

		public override object GetValue()
		{
			return m_value;
		}

		public override object GetValue(int index)
		{
			object result = null;
			// Example: with Index 3, GetValue(3) and GetValue(-1) return the integer, while
			// GetValue(2) returns null rather than throwing.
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
				// Convert.ToInt32 rounds doubles to even and can throw OverflowException or
				// FormatException, which are not wrapped.
				m_value = Convert.ToInt32(value);
				// Reached only after a successful conversion, so a failed SetValue leaves the
				// value, IsNull and State as they were.
				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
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
			// Unlike GetValue(index), an unmatched index is an error here.
			throw new ArgumentException(Resources.InvalidIndex);
		}

		public override TSmartValue DeepCopy()
		{
			// Routes through the copy constructor, which copies m_value after the base part.
			return new TSmartInteger(this);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			base.CopyTo(destination);
			(destination as TSmartInteger).m_value = m_value;
			destination.State = State;
		}

		/// <summary>
		/// Returns this value minus the argument. Example: with m_value 10,
		/// Subtract(3) returns 7.
		/// </summary>
		public override object Subtract(object value)
		{
			try
			{
				// Returns a new boxed int; m_value itself is not changed, as in Add and Multiply.
				return m_value - Convert.ToInt32(value);
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		public override object Add(object value)
		{
			try
			{
				return Convert.ToInt32(value) + m_value;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		public override object Multiply(object value)
		{
			try
			{
				// Unchecked arithmetic, so overflow wraps silently.
				return Convert.ToInt32(value) * m_value;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

		#endregion
	}
}
