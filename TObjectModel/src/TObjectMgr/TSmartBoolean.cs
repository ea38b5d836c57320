using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartBoolean.
    /// </summary>
    public class TSmartBoolean : TSmartValue
    {
        #region Private Data

        bool m_bValue;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartBoolean"/> class.
        /// </summary>
        public TSmartBoolean()
        {
            IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_BOOLEAN;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartBoolean"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartBoolean(TSmartBoolean value)
            : base(value)
        {
            m_bValue = value.m_bValue;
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
            // -1 or this value's own Index returns the flag; any other index returns null instead
            // of throwing.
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
            return m_bValue;
        }


        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            try
            {
                   // Convert.ToBoolean treats null as false, so null sets false and clears IsNull;
                   // text other than "True" or "False" throws FormatException, which is not caught
                   // here.
                   m_bValue = Convert.ToBoolean(value);
                    IsNull = false;
                    State = TPropertyStatus.VALUE_CHANGED;
            }
            catch (InvalidCastException e)
            {
                // Only cast failures are wrapped as ArgumentException; format errors pass through
                // unchanged.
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
            TSmartValue smartValue = new TSmartBoolean(this);
            return smartValue;
        }

        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);

            // get the object being derived from
            TSmartBoolean destinationValue = destination as TSmartBoolean;
            // The cast with as assumes the destination is a TSmartBoolean; any other type leads to
            // a NullReferenceException here.
            destinationValue.m_bValue = m_bValue;
            // The State is copied last so that the destination ends with the source's change
            // state.
            destination.State = State;
        }
        #endregion Public Functions
    }
}
