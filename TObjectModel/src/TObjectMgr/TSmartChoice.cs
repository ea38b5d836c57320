using System;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Smart value that holds one selected value out of its constituent values.
    /// </summary>
    internal class TSmartChoice : TSmartValue
    {
        /// <summary>
        /// Starts empty, so until a valid ChoiceName is set, every lookup through
        /// ConstituantSmartValues uses the empty name.
        /// </summary>
        string m_choice = String.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartChoice"/> class.
        /// </summary>
        public TSmartChoice()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartChoice"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public TSmartChoice(TSmartChoice other) :
            base(other)
        {
            // Only the selected name is copied here; the constituent values come over through the
            // base copy constructor.
            this.m_choice = other.ChoiceName;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            // All value access goes to the constituent that is currently selected, so the choice
            // must be set before use.
            return ConstituantSmartValues[ChoiceName].GetValue();
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override object GetValue(int index)
        {
            return ConstituantSmartValues[ChoiceName].GetValue(index);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void SetValue(object value)
        {
            ConstituantSmartValues[ChoiceName].SetValue(value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        public override void SetValue(object value, int index)
        {
            ConstituantSmartValues[ChoiceName].SetValue(value, index);
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            return new TSmartChoice(this);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is choice.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is choice; otherwise, <c>false</c>.
        /// </value>
        public override bool IsChoice
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the name of the choice.
        /// </summary>
        /// <value>The name of the choice.</value>
        public override string ChoiceName
        {
            get
            {
                return m_choice;
            }

            set
            {
                // A name that is not among the constituents is ignored without an error, and the
                // previous selection stays.
                if (ConstituantSmartValues.Contains(value))
                {
                    m_choice = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the choice.
        /// </summary>
        /// <value>The choice.</value>
        public override TSmartValue Choice
        {
            get
            {
                return GetSmartValue(ChoiceName);
            }
            set
            {
                // A replacement must be non-null and have the same property data type as the
                // current selection; anything else throws.
                if ((null != value) &&
                    (Choice.PropertyDataType == value.PropertyDataType))
                {
                    // Replaces the value under the current name; it never changes which
                    // alternative is selected.
                    SetSmartValue(ChoiceName, value);
                }
                else
                {
                    throw new ArgumentException(String.Format("Smart value must be {0}", Choice.PropertyDataType.ToString()),
                                                "value");
                }
            }
        }
    }
}
