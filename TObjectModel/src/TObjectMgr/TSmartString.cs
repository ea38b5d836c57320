using System;
using System.Collections.Generic;

using TOPBase;
using TObjectModel.Properties;
using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
	/// <summary>
	/// Smart value object that represents the string data 
	/// type abstraction.
	/// </summary>
	public class TSmartString : TSmartValue
	{
		#region Constructor and Destructor

		/// <summary>
		/// Initialized a new instance of the TSmartString
		/// </summary>
		public TSmartString()
		{
			// The intrinsic type is fixed here; the copy constructor takes it from the source
			// through the base copy.
			IntrinsicDataType = TBACnetDataType.BACNET_CHARACTER_STRING;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TSmartString"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartString(TSmartString value) : base(value)
		{
			// A null string stays null in the copy, so a copied value keeps reporting a null
			// GetValue.
			if (value.m_String != null)
			{
				m_String = string.Copy(value.m_String);
			}
		}

		#endregion

		#region Data Members
		private String m_String;
		#endregion

		#region Public Methods
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
		public override object GetValue(Int32 index)
		{
			Object value = null;

			// An index of -1 means "the whole value"; any other index must match this value's own
			// Index, otherwise null is returned rather than an exception.
			if ((-1 == index) || (Index == index))
			{
				value = GetValue();
			}
			return value;
		}

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
		public override object GetValue()
		{
			return this.m_String;
		}

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
		public override void SetValue(object value)
		{
			// Convert.ToString turns a null argument into an empty string, so after SetValue(null)
			// the stored string is empty, not null, and IsNull is still cleared.
			this.m_String = Convert.ToString(value);
			this.IsNull = false;
			this.State = TPropertyStatus.VALUE_CHANGED;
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

			// Unlike GetValue(index), a mismatched index on the set path throws instead of being
			// ignored.
			throw new ArgumentException(Resources.InvalidIndex);
		}

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
		public override TSmartValue DeepCopy()
		{
			return new TSmartString(this);
		}

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="destination">The destination.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			// The base call checks that the destination is not null and has exactly this runtime
			// type, so the cast below cannot yield null.
			base.CopyTo(destination);
			(destination as TSmartString).m_String = this.m_String;
			destination.State = this.State;
		}

		#endregion

	}
}
