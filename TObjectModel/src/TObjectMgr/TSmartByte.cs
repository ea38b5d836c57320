using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartByte.
    /// </summary>
    public class TSmartByte : TSmartValue
    {
        #region Private Data

        byte m_value;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartByte"/> class.
        /// </summary>
        public TSmartByte()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartByte"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartByte(TSmartByte value)
            : base(value)
        {
            // The base copy constructor handles the common state; only the byte itself is copied
            // here.
            m_value = value.m_value;
        }

        #endregion

        #region Public Functions


        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            return m_value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override object GetValue(int index)
        {
            object
                data = null;
            // -1 or this value's own Index returns the byte; any other index returns null instead
            // of throwing.
            if ((-1 == index) || (Index == index))
            {
                data = GetValue();
            }
            return data;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            try
            {
                // Convert.ToByte turns null into 0, and values outside 0–255 throw
                // OverflowException, which is not caught here.
                m_value = Convert.ToByte(value);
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
            // Writes accept only -1 or this value's Index; any other index throws instead of being
            // ignored the way reads are.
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
            TSmartValue sValue = new TSmartByte(this);
            return sValue;
        }

        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);
            TSmartByte destinationValue = destination as TSmartByte;
            // The cast with as assumes the destination is a TSmartByte; any other type leads to a
            // NullReferenceException here.
            destinationValue.m_value = m_value;
            destination.State = State;
        }

        #endregion Public Functions
    }
}
