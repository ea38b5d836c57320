namespace Melremex.TTU.Data
{
    using System;

    using Functions.Utilities;

    /// <summary>
    /// A software analog input point that may be bound to a hardware point and scaled by
    /// Multiplier.
    /// </summary>
    public interface IAnalogInputPoint : IAnalogPointBase, IPointBase, IEquatable<IPointBase>
    {
        #region Properties
        /// <summary>
        /// Gets or sets the associated multi state point URI.
        /// </summary>
        /// <value>The associated multi state point URI.</value>
        string AssociatedMultiStatePointUri { get; set; }

        /// <summary>
        /// The bound hardware point. It may be absent when the input is not tied to hardware.
        /// </summary>
        IHardwarePointBase HwPoint { get; }

        double Multiplier { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Determines whether [has associated MI point].
        /// </summary>
        /// <returns><c>true</c> if [has associated MI point]; otherwise, <c>false</c>.</returns>
        bool HasAssociatedMIPoint();

        #endregion Methods

        /// <summary>
        /// This hides IAnalogPointBase.PointStatusInfo with a more specific light type.
        /// </summary>
        IAnalogInputPointLight PointStatusInfo { get; }
    }
}
