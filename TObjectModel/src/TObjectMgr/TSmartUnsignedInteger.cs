using System;
using System.Collections.Generic;

using TOPBase;
using TObjectModel.Properties;
using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
	/// <summary>
	/// Smart value object that represents the unsigned ineteger 
	/// data type abstraction.
	/// </summary>
	public class TSmartUnsignedInteger : TSmartValue
	{
		#region Constructor and Destructor

        /// <summary>
        /// Initialized a new instance of the TSmartUnsignedInteger
        /// </summary>
        public TSmartUnsignedInteger()
		{
			// The unsigned type is fixed here and carried to copies through the base copy
			// constructor.
			IntrinsicDataType = TBACnetDataType.BACNET_UNSIGNED_INTEGER;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TSmartUnsignedInteger"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartUnsignedInteger(TSmartUnsignedInteger value) : base(value)
		{
			m_value = value.m_value;
		}

		#endregion

		#region Data Members
		private UInt32 m_value;
		#endregion

		#region Public Methods
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
		public override object GetValue()
		{
			return this.m_value;
		}

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
		public override object GetValue(Int32 index)
		{
			Object value = null;

			if ((-1 == index) || (Index == index))
			{
				value = GetValue();
			}
			return value;
		}



        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
		public override void SetValue(object value)
		{
			try
			{
				// Convert.ToUInt32 throws OverflowException for negative or too-large input and
				// FormatException for bad strings; only InvalidCastException is wrapped.
				this.m_value = Convert.ToUInt32(value);
				this.IsNull = false;
				this.State = TPropertyStatus.VALUE_CHANGED;
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(string.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
		public override void SetValue(Object value, Int32 index)
		{
			if ((-1 == index) || (Index == index))
			{
				SetValue(value);
				return;
			}

			throw new ArgumentException(Resources.InvalidIndex);
		}

		/// <summary>
		/// Deeps the copy.
		/// </summary>
		/// <returns></returns>
		public override TSmartValue DeepCopy()
		{
			return new TSmartUnsignedInteger(this);
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="destination">The destination.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			base.CopyTo(destination);
			(destination as TSmartUnsignedInteger).m_value = this.m_value;
			destination.State = this.State;
		}



        /// <summary>
        /// Subtracts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
		public override object Subtract(object value)
		{
			try
			{
				// This value minus the argument, in unchecked UInt32 arithmetic,
				// e.g. 3 - 5 wraps to 4294967294.
				return (this.m_value - Convert.ToUInt32(value));
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(string.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
		public override object Add(object value)
		{
			try
			{
				// In unchecked UInt32 arithmetic a sum above 4294967295 wraps around instead of
				// throwing.
				return (Convert.ToUInt32(value) + this.m_value);
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(string.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}

        /// <summary>
        /// Multiplies the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
		public override object Multiply(object value)
		{
			try
			{
				// In unchecked UInt32 arithmetic the product wraps modulo 2^32.
				return (Convert.ToUInt32(value) * this.m_value);
			}
			catch (InvalidCastException e)
			{
				throw new ArgumentException(string.Format(Resources.ArgumentInvalid, "value", e.Message), e);
			}
		}
		#endregion
	}
}
