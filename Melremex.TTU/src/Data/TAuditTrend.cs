using System;
using OPSupport;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// Tracks a running min and max across samples; NaN marks a bound not yet seen, and the getters
	/// then return an empty string.
	/// </summary>
	internal class TAuditTrend : IAuditTrend
	{
		#region Private Members

		private double m_CurrentValue;
		private double m_MinValue = Double.NaN;
		private double m_MaxValue = Double.NaN;
		private String strunit = String.Empty;

		#endregion


		#region Interface Methods

		#region AU Properties
		/// <summary>
		/// Constructor for an empty trend
		/// </summary>
		public TAuditTrend()
		{
		}
		/// <summary>
		/// Constructor to initialize min, max and current value
		/// </summary>
		/// <param name="currentVal"></param>
		/// <param name="displayVal"></param>
		public TAuditTrend(double currentVal, string displayVal)
		{
			this.m_MinValue = m_MaxValue = this.CurrentValue = currentVal;
			// The unit is whatever remains after removing the value's default ToString text, every
			// dot and any leading digits, e.g. "21.5 °C" with 21.5 becomes " °C".
			this.strunit = displayVal.Replace(currentVal.ToString(), String.Empty);
			this.strunit = this.strunit.Replace(".", "").TrimStart("0123456789".ToCharArray());
		}

		/// <summary>
		/// Gets the Min value for the current trend
		/// </summary>
		public string MinValue
		{
			get 
			{ 
				if(!Double.IsNaN(m_MinValue))
					return String.Format("{0} {1}", m_MinValue.ToString(), this.strunit);
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// Gets the Max value for the current trend
		/// </summary>
		public string MaxValue
		{
			get 
			{
				if(!Double.IsNaN(m_MaxValue))
					return String.Format("{0} {1}", m_MaxValue.ToString(), this.strunit);
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// Gets or Sets the Current(Sample) value for the current trend
		/// </summary>
		public double CurrentValue
		{
			get
			{
				return m_CurrentValue;
			}
			set
			{
				// The NaN check lets the first sample set both bounds, because any comparison with
				// NaN is false.
				if (value < m_MinValue || Double.IsNaN(m_MinValue))
					m_MinValue = value;
				if (value > m_MaxValue || Double.IsNaN(m_MaxValue))
					m_MaxValue = value;

				this.m_CurrentValue = value;
			}
		}

		/// <summary>
		/// Resets Min, Max values for the current trend
		/// </summary>
		public void ResetTrend()
		{
			// After a reset both bounds equal the last sample, or 0 if none was set, rather than
			// NaN.
			this.m_MinValue = this.m_CurrentValue;
			this.m_MaxValue = this.m_CurrentValue;
		}

		/// <summary>
		/// Sets the min and max value for the current trend
		/// </summary>
		/// <param name="currentVal"></param>
		/// <param name="displayVal"></param>
		public void SetCurrentValue(double currentVal, string displayVal)
		{
			this.CurrentValue = currentVal;
			this.strunit = displayVal.Replace(currentVal.ToString(), String.Empty);
			this.strunit = this.strunit.Replace(".", "").TrimStart("0123456789".ToCharArray());
		}
		#endregion AU Properties

		#endregion

	}
}
