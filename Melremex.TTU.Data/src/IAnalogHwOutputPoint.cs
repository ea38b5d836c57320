namespace Melremex.TTU.Data
{
    public interface IAnalogHwOutputPoint : IAnalogHwPointBase, IHardwarePointBase, ILinearPointSupport, IDimensionality
    {

        #region Properties
        /// <summary>
        /// The output signal type. It works together with SecondaryControl and SecLinearPoints.
        /// </summary>
        THwAnalogOutputType OutputType { get; set; }

        /// <summary>
        /// Gets the secondary linear points.
        /// </summary>
        /// <value>The secondary linear points.</value>
        ISecondaryPoints SecLinearPoints { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [secondary control].
        /// </summary>
        /// <value><c>true</c> if [secondary control]; otherwise, <c>false</c>.</value>
        bool SecondaryControl { get; set; }
        #endregion
    }
}
