namespace Melremex.TTU.Data
{
    #region Using Directives

    using OPSupport;

    #endregion

    /// <summary>
    /// Interface for Universal Hardware Input Base.
    /// </summary>
    public interface IUniversalHwInputBase : IHardwarePointBase, ILinearPointSupport, IDimensionality
    {
        /// <summary>
        /// Gets the filter value.
        /// </summary>
        /// <value>The Filter value.</value>
        int Filter { get; set; }
    }
}
