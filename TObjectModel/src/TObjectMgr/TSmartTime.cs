using System;
using System.Collections.Generic;

using TOPBase;
using TObjectModel.Properties;
using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
	/// <summary>
	/// Smart value object that represents the smart time 
	/// data type abstraction.
	/// </summary>
	public class TSmartTime : TSmartValue
	{
		#region Constructors and Destructor

		/// <summary>
		/// Initialized a new instance of the TSmartTime
		/// </summary>
		public TSmartTime()
		{
			// Same rule as the string type: the intrinsic type is set only by the default
			// constructor and carried over by the base copy.
			IntrinsicDataType = TBACnetDataType.BACNET_TIME;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TSmartTime"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public TSmartTime(TSmartTime value) : base(value)
		{
			// Hour, Minute, Second and HundredSecond are copied separately from m_tTime because
			// they can hold out-of-range bytes that m_tTime does not.
			m_tTime = value.m_tTime;
			Hour = value.Hour;
			Minute = value.Minute;
			Second = value.Second;
			HundredSecond = value.HundredSecond;
		}

		#endregion

		#region Data Members
		private DateTime m_tTime;
		/// <summary>
		/// Upper bound of the Byte fields given to the four-part SetValue.
		/// </summary>
		private const Byte MaxByte = 255;
		private int m_Hour;
		private int m_Minute;
		private int m_Second;
		private int m_HundredSecond;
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
			return this.m_tTime;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
		public override void SetValue(object value)
		{
			try
			{
				// Only the time of day is kept; the date part of the input is discarded.
				DateTime dateTime = Convert.ToDateTime(value);

				// The date is pinned to 1 Jan 1900 and milliseconds are cut to whole hundredths,
				// e.g. 12:30:45.678 is stored as 12:30:45.670.
				m_tTime = new DateTime(
					1900,
					1,
					1,
					dateTime.Hour,
					dateTime.Minute,
					dateTime.Second,
					(dateTime.Millisecond / 10) * 10);

				Hour = m_tTime.Hour;
				Minute = m_tTime.Minute;
				Second = m_tTime.Second;
				// After the rounding above, Millisecond / 10 gives 0..99, e.g. 670 ms becomes 67.
				HundredSecond = m_tTime.Millisecond / 10;

				IsNull = false;
				State = TPropertyStatus.VALUE_CHANGED;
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
			return new TSmartTime(this);
		}

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="destination">The destination.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
		{
			base.CopyTo(destination);
			(destination as TSmartTime).m_tTime = m_tTime;
			(destination as TSmartTime).Hour = Hour;
			(destination as TSmartTime).Minute = Minute;
			(destination as TSmartTime).Second = Second;
			(destination as TSmartTime).HundredSecond = HundredSecond;
			destination.State = State;
		}

        /// <summary>
        /// Gets the hour.
        /// </summary>
        /// <value>The hour.</value>
		public int Hour
		{
            get
            {
                return this.m_Hour;
            }
            private set
            {
                this.m_Hour = value;
            }
        }

        /// <summary>
        /// Gets the minute.
        /// </summary>
        /// <value>The minute.</value>
		public int Minute
		{
            get
            {
                return this.m_Minute;
            }
            private set
            {
                this.m_Minute = value;
            }
        }

        /// <summary>
        /// Gets the second.
        /// </summary>
        /// <value>The second.</value>
		public int Second
		{
            get
            {
                return this.m_Second;
            }
            private set
            {
                this.m_Second = value;
            }
        }

        /// <summary>
        /// Gets the hundred second.
        /// </summary>
        /// <value>The hundred second.</value>
		public int HundredSecond
		{
            get
            {
                return this.m_HundredSecond;
            }
            private set
            {
                this.m_HundredSecond = value;
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="a_Hour">A_ hour.</param>
        /// <param name="a_Minute">A_ minute.</param>
        /// <param name="a_Second">A_ second.</param>
        /// <param name="a_HundredSecond">A_ hundred second.</param>
		public void SetValue(Byte a_Hour,
							 Byte a_Minute,
							 Byte a_Second,
							 Byte a_HundredSecond)
		{
			// The raw parts are stored even when out of range, so callers can still read exactly
			// what was supplied.
			Hour = a_Hour;
			Minute = a_Minute;
			Second = a_Second;
			HundredSecond = a_HundredSecond;

			// The value starts as null and becomes non-null only when a DateTime can be built from
			// the parts.
			IsNull = true;

			// A range check on hour, minute and second decides whether a DateTime is built.
			if (a_Hour <= 23 && a_Minute <= 59 && a_Second <= 59)
			{
				int millisecond = 0;
				// A hundredths part above 99 is not rejected; it falls back to 0 ms while the raw
				// byte stays in HundredSecond.
				if (a_HundredSecond <= 99)
				{
					millisecond = a_HundredSecond * 10;
				}
				m_tTime = new DateTime(1900, 1, 1, a_Hour, a_Minute, a_Second, millisecond);
				IsNull = false;
			}
			else
			{
				// Out-of-range parts leave m_tTime at DateTime.MinValue (tick 0) and IsNull true,
				// but State is still set to VALUE_CHANGED below.
				m_tTime = new DateTime(0);
			}

			State = TPropertyStatus.VALUE_CHANGED;
		}

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="a_Hour">A_ hour.</param>
        /// <param name="a_Minute">A_ minute.</param>
        /// <param name="a_Second">A_ second.</param>
        /// <param name="a_HundredSecond">A_ hundred second.</param>
        /// <param name="index">The index.</param>
		public void SetValue(Byte a_Hour,
							 Byte a_Minute,
							 Byte a_Second,
							 Byte a_HundredSecond,
							 Int32 index)
		{
			if ((-1 == index) || (Index == index))
			{
				SetValue(a_Hour, a_Minute, a_Second, a_HundredSecond);
				return;
			}

			throw new ArgumentException(Resources.InvalidIndex);
		}

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="a_DateTime">The a_ date time.</param>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
		public TStatus GetValue(Int32 index, out Object a_DateTime)
		{
			TStatus status = TStatus.GOOD;

			a_DateTime = null;
			if ((-1 == index) || (Index == index))
			{
				status = GetValue(out a_DateTime);
			}
			else
			{
				status = TStatus.INVALID_ARRAY_INDEX;
			}

			return status;
		}

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="a_DateTime">The a_ date time.</param>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
		public TStatus GetValue(out Object a_DateTime)
		{
			TStatus status = TStatus.GOOD;
			// The stored time is returned even when the status reports invalid parts.
			a_DateTime = (Object)m_tTime;
			// The same hour, minute and second test as the four-part SetValue; an out-of-range
			// hundredths part does not lead to an error status.
			if ((Hour > 23) || (Minute > 59) || (Second > 59))
			{
				status = TStatus.INVALID_DATA_TYPE;
			}

			return status;
		}

		#endregion
	}
}
