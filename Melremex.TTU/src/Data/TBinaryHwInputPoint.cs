using Melremex.TTU;
using System;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// This class represents a Binary HW Input point.
	/// </summary>
	internal class TBinaryHwInputPoint : TBinaryHwPointBase, IBinaryHwInputPoint
	{
		/// <summary>
		/// Gets the type of the hardware point.
		/// </summary>
		/// <value>
		/// The type of the hardware point.
		/// </value>
		public override THwPointTypes HwPointType
		{
			get
			{
				// This value is the same for every instance, whichever constructor built it. Input
				// and output points both derive from TBinaryHwPointBase, so this value tells the
				// two kinds apart when a point is handled through the base type.
				return THwPointTypes.BIHwInput;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TBinaryHwInputPoint"/> class.
		/// </summary>
		/// <param name="a_referenceUri">Uri reference value.</param>
		/// <param name="a_hwPoints">HW points object for the point.</param>
		public TBinaryHwInputPoint(string a_referenceUri, IHwPoints a_hwPoints)
			: base(a_referenceUri, a_hwPoints)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TBinaryHwInputPoint"/> class.
		/// </summary>
		/// <param name="a_hwPointSV">The hw point SV.</param>
		/// <param name="a_hwPoints">HW points object for the point.</param>
		public TBinaryHwInputPoint(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
			: base(a_hwPointSV, a_hwPoints)
		{
		}
	}
}
