namespace Melremex.TTU.Data
{
    #region Using Directives

    using OPSupport;

    #endregion
    /// <summary>
    /// Interface for Universal input 
    /// </summary>
    public interface IUniversalHwInput : IUniversalHwInputBase
    {
        /// <summary>
        /// Gets the type of the sensor.
        /// </summary>
        TUniversalHwInputType ConnectedSensorType { get; set; }
    }
}
