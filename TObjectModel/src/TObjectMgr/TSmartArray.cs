using System;
using System.Diagnostics.CodeAnalysis;

using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartArray.
    /// </summary>
    public class TSmartArray : TSmartContainer
    {
        #region Private Data

        /// <summary>
        /// Zero means the array has no fixed length and still accepts AddSmartValue; any other
        /// value blocks further additions.
        /// </summary>
        private int m_definedLength;

        #endregion
        /// <summary>
        /// Gets the defined length.
        /// </summary>
        /// <value>The length of the defined.</value>
        public int DefinedLength
        {
            get { return m_definedLength; }
            internal set { m_definedLength = value; }
        }

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartArray"/> class.
        /// </summary>
        public TSmartArray()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartArray"/> class.
        /// </summary>
        /// <param name="smartArray">The smart array.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartArray(TSmartArray smartArray)
            : base(smartArray)
        {
            // The base copy constructor copies the elements; the fixed length has to be carried
            // over here or the copy would accept additions again.
            DefinedLength = smartArray.DefinedLength;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Override of the SmartContainer function
        /// </summary>
        public override void SetValue(object value, int index)
        {
            // A null result means the index names no element, so this throws rather than growing
            // the array.
            TSmartValue smartValue = GetSmartValue(index);
            if (null == smartValue)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            smartValue.SetValue(value);
            // The change is marked on the array itself as well as on the element, so change
            // tracking sees the container as modified.
            State = TSmartValue.TPropertyStatus.VALUE_CHANGED;
            IsNull = false;
        }



        /// <summary>
        /// Adds the smart value.
        /// </summary>
        /// <param name="value">The value.</param>
        public override void AddSmartValue(TSmartValue value)
        {
            // A nonzero defined length means the array is already fully populated, so any addition
            // throws NotSupportedException.
            if (DefinedLength != 0)
            {
                string dataTypeOfSchemaElement = String.Empty;
                // The element type is only added to the message when an element schema is present;
                // otherwise that slot stays empty.
                if (null != SmartValuePart)
                {
                    dataTypeOfSchemaElement = SmartValuePart.IntrinsicDataType.ToString();
                }
                throw new NotSupportedException(string.Format("{0}: {1}, {2}", Resources.ArrayFixed, IntrinsicDataType, dataTypeOfSchemaElement));
            }
            base.AddSmartValue(value);
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            return new TSmartArray(this);
        }

        #endregion Public Functions
    }
}
