using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartDouble.
    /// </summary>
    public class TSmartDouble : TSmartValue
    {
        #region Public Functions

        /// <summary>
        /// Gets a value indicating whether this instance is float.
        /// </summary>
        /// <value><c>true</c> if this instance is float; otherwise, <c>false</c>.</value>
        public bool IsFloat
        {
            get { return m_isFloat; }
            // Set at construction or by copy; it decides which of the two backing fields is in
            // use, and the other one is ignored.
            internal set { m_isFloat = value; }
        }

        /// <summary>
        /// Gets or sets the double value.
        /// </summary>
        /// <value>The double value.</value>
        private double DoubleValue
        {
            get { return m_dValue; }
            set { m_dValue = value; }
        }

        /// <summary>
        /// Gets or sets the float value.
        /// </summary>
        /// <value>The float value.</value>
        private float FloatValue
        {
            get { return m_fValue; }
            set { m_fValue = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDouble"/> class.
        /// </summary>
        public TSmartDouble()
        {
            IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_DOUBLE;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDouble"/> class.
        /// </summary>
        /// <param name="isFloating">if set to <c>true</c> [is floating].</param>
        public TSmartDouble(bool isFloating)
        {
            // True selects REAL with single precision storage, and false selects DOUBLE.
            IsFloat = isFloating;
            if (isFloating)
            {
                IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_REAL;
            }
            else
            {
                IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_DOUBLE;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartDouble"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartDouble(TSmartDouble value)
            : base(value)
        {
            IsFloat = value.IsFloat;
            // Only the active backing field is copied; the other one stays at its default of 0.
            if (IsFloat)
            {
                FloatValue = value.FloatValue;
            }
            else
            {
                DoubleValue = value.DoubleValue;
            }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            // Goes through the indexed overload with -1, so both accessors return the same boxed
            // float or double.
            return GetValue(-1);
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
            if ((-1 == index) || (Index == index))
            {
                if (IsFloat)
                {
                    // The boxed type depends on IsFloat, so callers that unbox have to check it
                    // first: a float can't be unboxed as a double.
                    data = FloatValue;
                }
                else
                {
                    data = DoubleValue;
                }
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
                if (IsFloat)
                {
                    // The invariant culture means a string must use '.' as its decimal separator
                    // on every machine locale.
                    FloatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    // A FormatException or OverflowException from the conversion is not caught and
                    // reaches the caller as it is.
                    DoubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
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
            TSmartValue value = new TSmartDouble(this);
            return value;
        }

        /// <summary>
        /// Copies the contents of itself to the supplied destination.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);

            // get the object being derived from
            TSmartDouble destinationValue = destination as TSmartDouble;

            // Float and double values cannot be copied into each other, so a mismatch throws
            // instead of converting the value.
            if(IsFloat != destinationValue.IsFloat)
            {
                throw new ArgumentException(Resources.IncompatibleStructure);
            }

            if (IsFloat)
            {
                destinationValue.FloatValue = FloatValue;
            }
            else
            {
                destinationValue.DoubleValue = DoubleValue;
            }
            // The source State is copied last so that the destination ends with the source's
            // change state.
            destination.State = State;
        }

        #endregion Public Functions

        #region Private Data

        double m_dValue;
        float m_fValue;
        bool m_isFloat;

        #endregion
    }
}
