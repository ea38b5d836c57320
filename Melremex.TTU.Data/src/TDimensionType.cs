namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Type of Dimension 
    /// </summary>
    public enum TDimensionType
    {
        /// <summary>
        /// Celcius
        /// </summary>
        SI,

        /// <summary>
        /// Farenhite
        /// </summary>
        IP,

        /// <summary>
        /// Custom Dimension
        /// </summary>
        Custom
    }
}
