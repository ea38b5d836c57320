/*
 * Binary hardware point that adds only a boolean value to the base point; it loads nothing from
 * the smart value except its relative URI.
 */
namespace Melremex.TTU.Data
{
    using Melremex.TTU.Helper;

    class TBinaryHwPointBase : THardwarePointBase, IBinaryHwPointBase
    {
        public TBinaryHwPointBase(string a_referenceUri, IHwPoints a_hwPoints)
            : base(a_referenceUri, a_hwPoints)
        {
        }

        /// <summary>
        /// Only RelativeURI is taken from the smart value, so BinaryValue starts false.
        /// </summary>
        public TBinaryHwPointBase(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
            : base(a_hwPointSV.RelativeURI, a_hwPoints)
        {
        }

        #region V3 specific support

        /// <summary>
        /// [TSupports("BI,BO", "binaryValue")]
        /// BooleanValue
        /// PV
        /// writable
        /// </summary>


        [TSupports("BI,BO", "binaryValue")]
        public bool BinaryValue
        {
            get;
            set;
        }


        #endregion
    }
}
