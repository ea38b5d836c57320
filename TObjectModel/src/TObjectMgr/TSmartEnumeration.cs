using System.Diagnostics.CodeAnalysis;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Summary description for TSmartEnumeration.
    /// </summary>
    public class TSmartEnumeration : TSmartUnsignedInteger
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartEnumeration"/> class.
        /// </summary>
        public TSmartEnumeration()
        {
            // Only the type tag differs from the base, which holds the value and does the get and
            // set work.
            IntrinsicDataType = TOPBase.TBACnetDataType.BACNET_APPLICATION_TAG_ENUMERATED;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSmartEnumeration"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TSmartEnumeration(TSmartEnumeration value)
            : base(value)
        {
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public override TSmartValue DeepCopy()
        {
            // Returns a TSmartEnumeration so the copy keeps the ENUMERATED tag instead of falling
            // back to a plain unsigned integer.
            TSmartValue smartValue = new TSmartEnumeration(this);
            return smartValue;
        }
        #endregion Public Functions
    }
}
