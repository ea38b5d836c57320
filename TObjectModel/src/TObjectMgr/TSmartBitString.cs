using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{

    /// <summary>
    /// Summary description for TSmartBitString.
    /// </summary>
    public class TSmartBitString : TSmartValue
    {
        #region PrivateFields

        bool[] m_bitstring;

        #endregion

        #region setters/getters

        /// <summary>
        /// Gets or sets the bit string length.
        /// </summary>
        /// <value>The length.</value>
        public virtual int Length
        {
            get
            {
                // An array that was never set counts as length 0 rather than throwing.
                return (m_bitstring == null) ? 0 : m_bitstring.Length;
            }

            set
            {
                // Array.Resize keeps the existing bits up to the new length and fills new
                // positions with false; a negative value throws.
                Array.Resize(ref m_bitstring, value);
                IsNull = false;
                State = TPropertyStatus.VALUE_CHANGED;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value></value>
        public bool this[int index]
        {
            get
            {
                return GetBit(index);
            }
            set
            {
                SetBit(index, value);
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartBitString"/> class.
        /// </summary>
        public TSmartBitString()
        {
            IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_BIT_STRING;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartBitString"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartBitString(TSmartBitString value)
            : base(value)
        {
            if (value.Length > 0)
            {
                // The bits are copied into a new array so that the copy never shares storage with
                // the source; an empty source leaves the array null.
                m_bitstring = new bool[value.Length];
                value.m_bitstring.CopyTo(m_bitstring, 0);
            }
        }

        #endregion

        #region public Functions

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override object GetValue(int index)
        {
            object
                data = null;
            // -1 or this value's own Index returns the whole bit array; any other index returns
            // null rather than throwing.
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
            // Returns the internal array itself, so callers that write to it change this value
            // without any change being recorded.
            return m_bitstring;
        }


        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            try
            {
                if (null != value)
                {
                    // Anything that is not a bool[] throws InvalidCastException, which is rethrown
                    // as ArgumentException below.
                    bool[] newValue = (bool[])value;
                    Array.Resize(ref m_bitstring, newValue.Length);
                    // The bits are copied into this value's own array, so later changes to the
                    // caller's array do not reach it.
                    newValue.CopyTo(m_bitstring, 0);
                    IsNull = false;
                    State = TPropertyStatus.VALUE_CHANGED;
                }
                else
                {
                    // A null input only marks the value null and keeps the old bits and State
                    // unchanged.
                    IsNull = true;
                }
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
            TSmartValue value = new TSmartBitString(this);
            return value;
        }


        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);
            TSmartBitString destinationValue = destination as TSmartBitString;
            // The clone already holds every bit, so the CopyTo that follows writes the same bits a
            // second time.
            destinationValue.m_bitstring = (m_bitstring == null) ? null : (bool[])m_bitstring.Clone();
            if (m_bitstring != null)
            {
                m_bitstring.CopyTo(destinationValue.m_bitstring, 0);
            }
            // The source State overwrites whatever the base copy or the field writes produced on
            // the destination.
            destination.State = State;
        }

        /// <summary>
        /// Sets the bit.
        /// </summary>
        /// <param name="bitNum">The bit num.</param>
        /// <param name="bitValue">The bit value.</param>
        public void SetBit(int bitNum, bool bitValue)
        {
            // SetBit and GetBit do not check the range and do not record a change; an index
            // outside Length throws from the array.
            m_bitstring[bitNum] = bitValue;
        }

        /// <summary>
        /// Gets the bit.
        /// </summary>
        /// <param name="bitNum">The bit num.</param>
        /// <returns></returns>
        public bool GetBit(int bitNum)
        {
            return m_bitstring[bitNum];
        }

        /// <summary>
        /// Gets the unused bits count.
        /// </summary>
        /// <value>The unused bits.</value>
        public int UnusedBits
        {
            get
            {
                // Pads the bit count up to whole octets, for example a Length of 10 rounds up to
                // 16, which leaves 6 unused bits.
                return ((Length + 7) / 8) * 8 - Length;
            }
        }

        /// <summary>
        /// Gets the bit string in the form of Boolean array.
        /// </summary>
        /// <returns></returns>
        public bool[] Get()
        {
            return m_bitstring;
        }

        /// <summary>
        /// Determines whether this instance is empty bit string.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is empty bit string; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEmptyBitString()
        {
            bool bIsEmptyBit = true;
            
            // The loop needs the array to exist, so it depends on Length having been set or a
            // value assigned first.
            foreach (bool currentBit in m_bitstring)
            {
                if (currentBit == true)
                {
                    bIsEmptyBit = false;
                    break;
                }
            }
            
            return bIsEmptyBit;
        }


        #endregion Public Functions
    }
}
