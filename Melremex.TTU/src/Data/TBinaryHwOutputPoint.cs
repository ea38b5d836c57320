using Melremex.TTU;
using System;
using System.Linq;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// This class represents a Binary HW Output point which captures the Type and Triac information on top
	/// of the Binary HW Input point information
	/// </summary>
	internal class TBinaryHwOutputPoint : TBinaryHwPointBase, IBinaryHwOutputPoint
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
				// This value is fixed for every instance and does not depend on OutputType.
				return THwPointTypes.BIHwOutput;
			}
		}

		/// <summary>
		/// Gets or sets the type of the output.
		/// </summary>
		/// <value>
		/// The type of the output. Valid types are defined in the TBinaryHwOutputType enum.
		/// </value>
		public TBinaryHwOutputType OutputType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the modulating triac.
		/// </summary>
		/// <value>
		/// The modulating triac.
		/// </value>
		[TSupports("AI,MI", "modulatingTriac")]
		public int ModulatingTriac
		{
			get;
			set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TBinaryHwOutputPoint"/> class.
		/// </summary>
		/// <param name="a_referenceUri">Uri reference value.</param>
		/// <param name="a_hwPoints">HW points object for the point.</param>
		public TBinaryHwOutputPoint(string a_referenceUri, IHwPoints a_hwPoints)
			: base(a_referenceUri, a_hwPoints)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TBinaryHwOutputPoint"/> class.
		/// </summary>
		/// <param name="a_hwPointSV">The hw point SV.</param>
		/// <param name="a_hwPoints">HW points object for the point.</param>
		public TBinaryHwOutputPoint(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
			: base(a_hwPointSV, a_hwPoints)
		{
			// This point supports type and modulating triac, need to populate from the smart value
			Int32 fieldValue;

			// Each field is read only when the smart value contains it and its text parses as an
			// integer. Otherwise the property keeps its default of zero. Both reads share
			// fieldValue.
			if (a_hwPointSV.Contains("type") && Int32.TryParse(a_hwPointSV.ConstituantSmartValues["type"].GetValue().ToString(), out fieldValue))
			{
				// The cast does not check that the number is a defined TBinaryHwOutputType member,
				// so any parsed integer is stored.
				this.OutputType = (TBinaryHwOutputType)fieldValue;
			}

			if (a_hwPointSV.Contains("modulatingTriac") && Int32.TryParse(a_hwPointSV.ConstituantSmartValues["modulatingTriac"].GetValue().ToString(), out fieldValue))
			{
				this.ModulatingTriac = fieldValue;
			}
		}

		/// <summary>
		/// Sets the hw config data from element to smart value.
		/// </summary>
		/// <param name="a_hwPointSV">The hw point smart value.</param>
		protected override void SetHwConfigDataToSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
		{
			// This writes only into a field that already exists. A null smart value, or one
			// without modulatingTriac, is left unchanged and no field is added.
			if (a_hwPointSV != null && a_hwPointSV.Contains("modulatingTriac"))
			{
				a_hwPointSV.ConstituantSmartValues["modulatingTriac"].SetValue(Convert.ToInt32(this.ModulatingTriac));
			}
		}
	}
}
