namespace Melremex.TTU.Data
{
    #region Namespaces

    using OPSupport;
    using Melremex.TTU.Data;

    #endregion

    /// <summary>
    /// Interface for UC600 UniversalHwInputoutput(UI)
    /// <remarks>
    /// UI for UC600 Universal IO
    /// </remarks>
    /// </summary>
    public interface IUC600UniversalHwInputOutput : IUC600UniversalHwInput
    {
        /// <summary>
        /// Gets the IsSecondaryPoints.
        /// </summary>
        /// <value>The m_Sec linear points.</value>
        ISecondaryPoints SecLinearPoints { get; }

        /// <summary>
        /// Gets or sets a value indicating whether secondary control is enabled
        /// </summary>
        /// <value>The m_Secondary control.</value>
        bool SecondaryControl { get; set; }

        /// <summary>
        /// Gets or sets the secondary dimension.
        /// </summary>
        /// <value>The m_Secondary dimension.</value>
        int SecondaryDimension { get; set; }

        /// <summary>
        /// Gets or sets the PWM Freqency.
        /// </summary>
        /// <value>The m_PWM freqency.</value>
        double PWMFreqency { get; set; }

        /// <summary>
        /// Gets or sets the PWM Voltage.
        /// </summary>
        /// <value>The m_PWM voltage.</value>
        double PWMVoltage { get; set; }

        /// <summary>
        /// Format of the PWM value.
        /// </summary>
        /// <value>The m_PWM unit.</value>
        TPWMUnitTypes PWMUnits { get; set; }

        /// <summary>
        /// Nearest values for LinearValueTable  
        /// </summary>
        /// <param name="a_pwmValue">value to be converted</param>
        /// <param name="a_pwmUnit">PWM Unit tpye</param>
        /// <returns>The nearest PWM value</returns>
        double NearestPWMValue(
            double a_pwmValue,
            TPWMUnitTypes a_pwmUnit);

        /// <summary>
        /// To determime the point is used as output point or not
        /// </summary>
        /// <returns>true/false</returns>
        bool IsUsedbyOutputPoint();
    }
}
