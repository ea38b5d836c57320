namespace Melremex.TTU.Data
{
    public interface IAnalogHwInputPoint : IAnalogHwPointBase, IHardwarePointBase, ILinearPointSupport, IDimensionality
    {
        #region Properties

        /// <summary>
        /// Gets or sets the type of the connected sensor.
        /// </summary>
        /// <value>The type of the connected sensor.</value>
        THwInputType ConnectedSensorType { get; set; }
        /// <summary>
        /// An input filter setting whose range is defined by the implementing point.
        /// </summary>
        int Filter { get; set; }
        #endregion Properties
    }
}
