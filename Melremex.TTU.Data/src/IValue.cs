namespace Melremex.TTU.Data
{
    using OPSupport;

    /// <summary>
    /// Represents a value which has dimensionality.
    /// </summary>
    public interface IValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        double Value { get; set; }

        /// <summary>
        /// Gets the device value.
        /// </summary>
        /// <value>The device value.</value>
        double DeviceValue { get; }

        /// <summary>
        /// Gets the unit symbol.
        /// </summary>
        /// <value>The unit symbol.</value>
        string UnitSymbol { get; }

        /// <summary>
        /// Gets the dimensionality.
        /// </summary>
        /// <value>The dimensionality.</value>
        Dimensionality Dimensionality { get; }
    }
}
