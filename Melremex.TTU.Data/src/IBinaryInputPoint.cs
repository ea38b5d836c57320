/*
 * Adds an alarm value, the linked hardware point and its own PointStatusInfo type to the binary
 * point contract.
 */
namespace Melremex.TTU.Data
{
    using System;

    public interface IBinaryInputPoint : IBinaryPointBase, IPointBase, IEquatable<IPointBase>
    {
        #region Properties

        bool AlarmValue { get; set; }

        IHardwarePointBase HwPoint { get; }
        IBinaryInputPointLight PointStatusInfo { get; }
        #endregion Properties
    }
}
