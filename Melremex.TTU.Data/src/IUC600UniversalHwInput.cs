namespace Melremex.TTU.Data
{
    #region Namespaces

    using Melremex.TTU.Data;

    #endregion

    /// <summary>
    /// Interface for UC600 UniversalHwInput(UI)
    /// </summary>
    public interface IUC600UniversalHwInput : IUniversalHwInputBase, INLCSupport
    {
        /// <summary>
        /// To set mode as auto or manual
        /// </summary>
        /// <value>The m_Mode.</value>
        int Mode { get; set; }

        /// <summary>
        /// Point type
        /// </summary>
        /// <value>The m_Point type.</value>
        int PointType { get; set; }

        /// <summary>
        /// Raw value
        /// </summary>
        /// <value>The name of the m_Raw value.</value>
        double RawValue { get; set; }

        /// <summary>
        /// Gets or sets the sensor type.
        /// </summary>
        /// <value>The type of the sensor.</value>
        TUC600TUniversalHwType ConnectedSensorType { get; set; }
    }
}
