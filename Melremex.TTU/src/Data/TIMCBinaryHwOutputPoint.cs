using System;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using Melremex.TTU.TTUFramework.Interface;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// TIMCBinaryHwOutputPoint points is derived from TIMCUniversalHwInput, and implements IIMCBinaryHwOutputPoint
    /// </summary>
    internal class TIMCBinaryHwOutputPoint : TIMCUniversalHwInput, IIMCBinaryHwOutputPoint
    {
        #region Constructor (lib) for internal user
        /// <summary>
        /// TIMCBinaryHwOutputPoint construct to initialize member variables with aliasreferenceURI
        /// </summary>
        /// <param name="a_referenceUri"></param>
        /// <param name="a_hwPointSV"></param>
        /// <param name="a_hwPoints"></param>
        /// <param name="a_PointType"></param>
        public TIMCBinaryHwOutputPoint(string a_referenceUri, TSmartValue a_hwPointSV, THwPoints a_hwPoints, Int32 a_PointType)
            : base(a_referenceUri, a_hwPointSV, a_hwPoints, a_PointType, TPointType.Interlock)
        {
        }

        /// <summary>
        /// TIMCBinaryHwOutputPoint construct to initialize member variables with hw data
        /// </summary>
        /// <param name="a_hwPointSV"></param>
        /// <param name="a_hwPoints"></param>
        public TIMCBinaryHwOutputPoint(TSmartValue a_hwPointSV, THwPoints a_hwPoints)
            : base(a_hwPointSV, a_hwPoints, TPointType.Interlock)
        {
        }
        #endregion
    }
}
