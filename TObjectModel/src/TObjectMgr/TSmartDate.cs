using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;
using TOPBase;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartDate.
    /// </summary>
    public class TSmartDate : TSmartValue
    {
        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDate"/> class.
        /// </summary>
        public TSmartDate()
        {
            IntrinsicDataType = TBACnetDataType.BACNET_APPLICATION_TAG_DATE;
            // A new date starts with every field except the year set to 255, the value that
            // GetValue(out) reports as S_PSEUDO_OBJECT.
            m_tDate = new DateTime(0);
            // The year is taken from DateTime tick 0, which is year 1.
            Year = m_tDate.Year;
            Month = MaxByte;
            DayOfMonth = MaxByte;
            DayOfWeek = MaxByte;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDate"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartDate(TSmartDate value)
            : base(value)
        {
            // DateTime is a value type, so assigning it copies it; the separate fields are copied
            // because they can hold wildcards the DateTime cannot.
            m_tDate = value.m_tDate;
            Year = value.Year;
            Month = value.Month;
            DayOfMonth = value.DayOfMonth;
            DayOfWeek = value.DayOfWeek;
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
            return m_tDate;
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
                // Only the date part is kept, so any time of day in the input is dropped.
                m_tDate = new DateTime(newVal.Year, newVal.Month, newVal.Day);
                Year = newVal.Year;
                Month = newVal.Month;
                DayOfMonth = newVal.Day;
                // Sunday is stored as 7, so weekdays run from 1 for Monday to 7 for Sunday instead
                // of .NET's 0 to 6.
                DayOfWeek = (m_tDate.DayOfWeek == System.DayOfWeek.Sunday) ? 7 : (int)m_tDate.DayOfWeek;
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
            TSmartValue value = new TSmartDate(this);
            return value;
        }

        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);
            TSmartDate destinationValue = destination as TSmartDate;
            // Copies both the DateTime and the separate fields, because after a wildcard set they
            // do not agree with each other.
            destinationValue.m_tDate = m_tDate;
            destinationValue.Year = Year;
            destinationValue.Month = Month;
            destinationValue.DayOfMonth = DayOfMonth;
            destinationValue.DayOfWeek = DayOfWeek;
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
        #endregion

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="a_Year">A_ year.</param>
        /// <param name="a_Month">A_ month.</param>
        /// <param name="a_DayOfMonth">A_ day of month.</param>
        /// <param name="a_DayOfWeek">A_ day of week.</param>
        public void SetValue(int a_Year, byte a_Month, byte a_DayOfMonth, byte a_DayOfWeek)
        {
            // The raw fields are stored before validation, so wildcard values stay readable even
            // when the DateTime is reset.
            Year = a_Year;
            Month = a_Month;
            DayOfMonth = a_DayOfMonth;
            DayOfWeek = a_DayOfWeek;
            // m_tDate param must be set due to validation criteria
            if ((a_Year != MaxByte) && (a_Month >= 1) && (a_Month <= 12) && (a_DayOfMonth >= 1)
                && (a_DayOfMonth <= DateTime.DaysInMonth(a_Year, a_Month)))
            {
                // For example, 2024, 3, 15 builds 15 March 2024; the day of week argument is
                // stored as given and never checked against the date.
                m_tDate = new DateTime(a_Year, a_Month, a_DayOfMonth);
                
                IsNull = false;
            }
            else
            {
				// This is not error
				// Unknown wildcard value 255 is used as indication of 
				// Smart Date wildcard gauge that then forces IsNull to true
                m_tDate = new DateTime(0);
                // Any wildcard field makes the whole date null, but the raw fields keep their
                // values.
                IsNull = true;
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
        /// <param name="index">The index.</param>
        public void SetValue(int a_Year, byte a_Month, byte a_DayOfMonth, byte a_DayOfWeek, int index)
        {
            // Accepts only -1 or this value's Index; any other index throws.
            if ((-1 == index) || (Index == index))
            {
                SetValue(a_Year, a_Month, a_DayOfMonth, a_DayOfWeek);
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
        /// <param name="a_Date">A_ date.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public TStatus GetValue(int index, out object a_Date)
        {
            TStatus status = TStatus.S_OK;
            a_Date = null;
            if ((-1 == index) || (Index == index))
            {
                status = GetValue(out a_Date);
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
        /// <param name="a_Date">A_ date.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public TStatus GetValue(out object a_Date)
        {
            TStatus status = TStatus.S_OK;
            // The DateTime is returned even for an unspecified date; the status is what tells the
            // caller to ignore it.
            a_Date = m_tDate;

            // A month or day of month outside its valid range
            // marks an unspecified date
            if ((Month > 12) || (DayOfMonth > 31))
            {
                // Only month and day are tested, so a wildcard year or day of week alone still
                // gives S_OK.
                status = TStatus.S_PSEUDO_OBJECT;
            }
            return status;
        }
        #endregion Public Functions

        #region Private Data

        private DateTime m_tDate;
        private const byte MaxByte = 255;
        private int m_Year;
        private int m_Month;
        private int m_DayOfMonth;
        private int m_DayOfWeek;
        #endregion
    }
}
