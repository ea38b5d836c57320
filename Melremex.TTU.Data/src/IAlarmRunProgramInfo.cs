/*
 * Declares four read-write Boolean flags and a Copy method that takes an IPointBase. Two of the
 * flags are limit enables that also appear on IAnalogAlarmingInfo.
 */
namespace Melremex.TTU.Data
{
    using System;

    public interface IAlarmRunProgramInfo
    {
        #region Methods

        void Copy(IPointBase point);
        #endregion Methods

        #region Properties

        Boolean Fault { get; set; }

        Boolean HighLimitEnable { get; set; }

        Boolean LowLimitEnable { get; set; }

        Boolean Normal { get; set; }

        #endregion Properties
    }
}
