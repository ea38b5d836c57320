using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;
using TOPBase;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartDateTime.
    /// </summary>
    public class TSmartDateTime : TSmartValue
    {
        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDateTime"/> class.
        /// </summary>
        public TSmartDateTime()
        {
            // No date fields are set here, so they start at 0 and the DateTime is tick 0;
            // GetValue(out) reports that state as S_PSEUDO_OBJECT because a month of 0 fails its
            // range test.
            IntrinsicDataType = TBACnetDataType.BACNET_APPLICATION_TAG_DATETIME;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDateTime"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartDateTime(TSmartDateTime value)
            : base(value)
        {
            // Copies the DateTime together with the separate fields, which can hold wildcards the
            // DateTime cannot represent.
            m_tDateTime = value.m_tDateTime;
            Year = value.Year;
            Month = value.Month;
            DayOfMonth = value.DayOfMonth;
            DayOfWeek = value.DayOfWeek;
            Hour = value.Hour;
            Minute = value.Minute;
            Second = value.Second;
            HundredSecond = value.HundredSecond;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override object GetValue(int index)
        {
            object
                data = null;
            if ((-1 == index) || (Index == index))
            {
                data = GetValue();
            }
            return data;
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            return m_tDateTime;
        }


        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            try
            {
                DateTime newVal = Convert.ToDateTime(value);
                // Milliseconds are cut down to whole hundredths, for example 987 ms becomes 980
                // ms, so the value matches the hundredths field.
                m_tDateTime = new DateTime(newVal.Year,
                                           newVal.Month,
                                           newVal.Day,
                                           newVal.Hour,
                                           newVal.Minute,
                                           newVal.Second,
                                           newVal.Millisecond / 10 * 10, newVal.Kind);
                Year = m_tDateTime.Year;
                Month = m_tDateTime.Month;
                DayOfMonth = m_tDateTime.Day;
                // Sunday is stored as 7, so weekdays run from 1 for Monday to 7 for Sunday instead
                // of .NET's 0 to 6.
                DayOfWeek = (m_tDateTime.DayOfWeek == System.DayOfWeek.Sunday) ? 7 : (int)m_tDateTime.DayOfWeek;
                Hour = m_tDateTime.Hour;
                Minute = m_tDateTime.Minute;
                Second = m_tDateTime.Second;
                // For example, 980 ms gives a HundredSecond of 98.
                HundredSecond = m_tDateTime.Millisecond / 10;
                IsNull = false;
                State = TPropertyStatus.VALUE_CHANGED;
            }
            catch (InvalidCastException e)
            {
                throw new ArgumentException(String.Format(Resources.ArgumentInvalid, "value", e.Message), e);
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        public override void SetValue(object value, int index)
        {
            if ((-1 == index) || (Index == index))
            {
                SetValue(value);
            }
            else
            {
                throw new ArgumentException(Resources.InvalidIndex);
            }
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            TSmartValue value = new TSmartDateTime(this);
            return value;
        }

        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
		public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);
            TSmartDateTime destinationValue = destination as TSmartDateTime;
            // Copies both the DateTime and the separate fields, because after a wildcard set they
            // do not agree with each other.
            destinationValue.m_tDateTime = m_tDateTime;
            destinationValue.Year = Year;
            destinationValue.Month = Month;
            destinationValue.DayOfMonth = DayOfMonth;
            destinationValue.DayOfWeek = DayOfWeek;
            destinationValue.Hour = Hour;
            destinationValue.Minute = Minute;
            destinationValue.Second = Second;
            destinationValue.HundredSecond = HundredSecond;
            destination.State = State;
        }

        #region Public Access to Private Data

        /// <summary>
        /// Gets the Year.
        /// </summary>
        /// <value>The Year.</value>
        public int Year
        {
            get
            {
                return m_Year;
            }
            private set
            {
                m_Year = value;
            }
        }

        /// <summary>
        /// Gets the Month.
        /// </summary>
        /// <value>The Month.</value>
        public int Month
        {
            get
            {
                return m_Month;
            }
            private set
            {
                m_Month = value;
            }
        }

        /// <summary>
        /// Gets the DayOfMonth.
        /// </summary>
        /// <value>The DayOfMonth.</value>
        public int DayOfMonth
        {
            get
            {
                return m_DayOfMonth;
            }
            private set
            {
                m_DayOfMonth = value;
            }
        }

        /// <summary>
        /// Gets the DayOfWeek.
        /// </summary>
        /// <value>The DayOfWeek.</value>
        public int DayOfWeek
        {
            get
            {
                return m_DayOfWeek;
            }
            private set
            {
                m_DayOfWeek = value;
            }
        }

        /// <summary>
        /// Gets the Hour.
        /// </summary>
        /// <value>The Hour.</value>
        public int Hour
        {
            get
            {
                return m_Hour;
            }
            private set
            {
                m_Hour = value;
            }
        }

        /// <summary>
        /// Gets the Minute.
        /// </summary>
        /// <value>The Minute.</value>
        public int Minute
        {
            get
            {
                return m_Minute;
            }
            private set
            {
                m_Minute = value;
            }
        }

        /// <summary>
        /// Gets the Second.
        /// </summary>
        /// <value>The Second.</value>
        public int Second
        {
            get
            {
                return m_Second;
            }
            private set
            {
                m_Second = value;
            }
        }

        /// <summary>
        /// Gets the HundredSecond.
        /// </summary>
        /// <value>The HundredSecond.</value>
        public int HundredSecond
        {
            get
            {
                return m_HundredSecond;
            }
            private set
            {
                m_HundredSecond = value;
            }
        }
        #endregion

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="a_Year">A_ year.</param>
        /// <param name="a_Month">A_ month.</param>
        /// <param name="a_DayOfMonth">A_ day of month.</param>
        /// <param name="a_DayOfWeek">A_ day of week.</param>
        /// <param name="a_Hour">A_ hour.</param>
        /// <param name="a_Minute">A_ minute.</param>
        /// <param name="a_Second">A_ second.</param>
        /// <param name="a_HundredSecond">A_ hundred second.</param>
        public void SetValue(int a_Year,
                             byte a_Month,
                             byte a_DayOfMonth,
                             byte a_DayOfWeek,
                             byte a_Hour,
                             byte a_Minute,
                             byte a_Second,
                             byte a_HundredSecond)
        {
            // The raw fields are stored first so wildcard bytes stay readable even when the
            // DateTime is reset to tick 0.
            Year = a_Year;
            Month = a_Month;
            DayOfMonth = a_DayOfMonth;
            DayOfWeek = a_DayOfWeek;
            Hour = a_Hour;
            Minute = a_Minute;
            Second = a_Second;
            HundredSecond = a_HundredSecond;

        	// This is not error
        	// Unknown wildcard value 255 is used as indication of 
        	// Smart Time wildcard gauge that then forces IsNull to true
        	IsNull = true;

        	// Check if values are not in wildcard range
            if ((Year <= 9999) && (a_Month >= 1) && (a_Month <= 12) && (a_DayOfMonth >= 1) &&
                (a_Hour <= 23) && (a_Minute <= 59) && (a_Second <= 59) &&
                (a_DayOfMonth <= DateTime.DaysInMonth(Year, a_Month)))
            {
                // The name says tenths, but the value is milliseconds: for example, hundredths 45
                // become 450 ms.
                int tTenthOfSecond = 0;
                // A hundredths wildcard above 99 does not make the value null; it only sets the
                // milliseconds to 0.
                if (a_HundredSecond <= 99)
                {
                    tTenthOfSecond = a_HundredSecond * 10;
                }
                m_tDateTime = new DateTime(Year,
                                           a_Month,
                                           a_DayOfMonth,
                                           a_Hour,
                                           a_Minute,
                                           a_Second,
                                           tTenthOfSecond);
                // Reached only when every checked field is in range; the day of week is never
                // checked against the date.
                IsNull = false;
            }
            else
            {
				// Unknown wildcard value 255 is used as indication of 
				// Smart Time wildcard gauge that then forces IsNull to true
				m_tDateTime = new DateTime(0);
            }

            State = TPropertyStatus.VALUE_CHANGED; 
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="a_Year">A_ year.</param>
        /// <param name="a_Month">A_ month.</param>
        /// <param name="a_DayOfMonth">A_ day of month.</param>
        /// <param name="a_DayOfWeek">A_ day of week.</param>
        /// <param name="a_Hour">A_ hour.</param>
        /// <param name="a_Minute">A_ minute.</param>
        /// <param name="a_Second">A_ second.</param>
        /// <param name="a_HundredSecond">A_ hundred second.</param>
        /// <param name="index">The index.</param>
        public void SetValue(int a_Year, byte a_Month, byte a_DayOfMonth, byte a_DayOfWeek, byte a_Hour, byte a_Minute, byte a_Second, byte a_HundredSecond, int index)
        {
            // Accepts only -1 or this value's Index; any other index throws.
            if ((-1 == index) || (Index == index))
            {
                SetValue(a_Year, a_Month, a_DayOfMonth, a_DayOfWeek, a_Hour, a_Minute, a_Second, a_HundredSecond);
            }
            else
            {
                throw new ArgumentException(Resources.InvalidIndex);
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="a_DateTime">A_ date time.</param>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
		public TStatus GetValue(int index, out object a_DateTime)
        {
            TStatus status = TStatus.S_OK;
            a_DateTime = null;
            if ((-1 == index) || (Index == index))
            {
                status = GetValue(out a_DateTime);
            }
            else
            {
                // An unmatched index is reported as a status code instead of an exception, and the
                // out value stays null.
                status = TStatus.S_UNSUPPORTED_INDEX;
            }
            return status;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="a_DateTime">A_ date time.</param>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
		public TStatus GetValue(out object a_DateTime)
        {
            TStatus status = TStatus.S_OK;
            // The DateTime is returned even for an unspecified value; the status is what tells the
            // caller to ignore it.
            a_DateTime = m_tDateTime;
            // A date or time field outside its valid range
            // marks an unspecified date time

           if ( (Month < 1) || (Month > 12) ||
            	(DayOfMonth < 1) || (DayOfMonth > 31) || 
				(Hour > 59) || (Minute > 59) || (Second > 59))
           {
               // Year, day of week and hundredths are not checked here, so wildcards in those
               // fields alone still give S_OK.
               status = TStatus.S_PSEUDO_OBJECT;
           }
            return status;
        }
        #endregion Public Functions

        #region Private Data

        private DateTime m_tDateTime;
        private const byte MaxByte = 255;
        private int m_Year;
        private int m_Month;
        private int m_DayOfMonth;
        private int m_DayOfWeek;
        private int m_Hour;
        private int m_Minute;
        private int m_Second;
        private int m_HundredSecond;
        #endregion
    }
}
