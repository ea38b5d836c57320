using System;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Implementation of the IUC600BinaryHwOutputPoint interface
    /// </summary>
    class TUC600BinaryHwOutputPoint : TBinaryHwPointBase, IUC600BinaryHwOutputPoint
    {
        /// <summary>
        /// Constructor with a reference uri string. 
        /// </summary>
        /// <param name="a_referenceUri">Uri of the object.</param>
        public TUC600BinaryHwOutputPoint(
            string a_referenceUri,
            IHwPoints a_hwPoints) : base(a_referenceUri, a_hwPoints)
        {
        }

        /// <summary>
        /// Constructor with a parameter of type TSmartValue.
        /// </summary>
        /// <param name="a_hwPointSV">TSmartValue of the type that implements IBinaryhWOutputPoint.</param>
        public TUC600BinaryHwOutputPoint(TSmartValue a_hwPointSV, IHwPoints a_hwPoints) : base(a_hwPointSV, a_hwPoints)
        {
        }
    }
}
