using System.Collections.Generic;
using System.Linq;
using OPSupport;
using Functions.Utilities;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// This class holds the list of all AU Trends from the device
	/// </summary>
	internal class TAuditTrends : IAuditTrends
	{
		//Hold the Dictionary of Trend Values
		Dictionary<string, TAuditTrend> TrendList = new Dictionary<string,TAuditTrend>();

		#region Public Methods
		/// <summary>
		/// Add the new trend to trend list
		/// </summary>
		/// <param name="uri"></param>
		/// <param name="currentVal"></param>
		/// <param name="displayVal"></param>
		/// <returns></returns>
		public IAuditTrend Add(string uri, double currentVal, string displayVal)
		{
			// An existing trend only takes the new sample; its unit text from the first call is
			// kept and displayVal is ignored.
			if (this.TrendList.ContainsKey(uri))
				this.TrendList[uri].CurrentValue = currentVal;
			else
				this.TrendList[uri] = new TAuditTrend(currentVal, displayVal);

			return this.TrendList[uri];
		}

		/// <summary>
		/// Get the IAU Trend corresponds to the Trend object
		/// </summary>
		/// <param name="uri"></param>
		/// <returns></returns>
		public IAuditTrend get(string uri)
		{
			// An unknown uri gets an empty trend added to the list, so lookups grow the
			// dictionary.
			if (!this.TrendList.ContainsKey(uri))
				this.TrendList[uri] = new TAuditTrend();

			return this.TrendList[uri];
		}

		/// <summary>
		/// Resets Min, Max values for each Trend value in list
		/// </summary>
		public void ResetAllTrend()
		{
			foreach (TAuditTrend trend in this.TrendList.Values)
			{
				trend.ResetTrend();
			}
		}


		public void ClearAll()
		{
			this.TrendList.Clear();
		}
		#endregion
	}
}
