/*
 * Common binary point contract: Active and InActive flags, polarity reversal, a value-to-text map
 * and a text lookup for a given bool.
 */
namespace Melremex.TTU.Data
{
    using System;

    public interface IBinaryPointBase : IPointBase, IEquatable<IPointBase>
    {
        #region Properties

        bool Active { get; set; }
        /// <summary>
        /// Keyed by bool, so it can hold at most two entries.
        /// </summary>
        System.Collections.Generic.Dictionary<bool, string> AvailableValueList { get; }
        
        /// <summary>
        /// Gets or sets the inactive.
        /// </summary>
        /// <value>The inactive.</value>
        bool InActive { get; set; }

        IBinaryPointBaseLight PointStatusInfo { get; }

        bool ReversePolarity { get; set; }
        #endregion Properties

        #region Methods
        string GetValueText(bool a_value);
        #endregion
    }
}
