/*
 * Common contract for analog points: a min and max range, two alarm info objects, a unit symbol
 * lookup by dimension, and RefreshValue, which takes a TSmartValue.
 */
namespace Melremex.TTU.Data
{
    using System;


    using TObjectModel;
    using TObjectModel.TObjectMgr;

    public interface IAnalogPointBase : IPointBase, IEquatable<IPointBase>
    {
        #region Methods

        string GetUnitDimensionSymbol(int a_dimension);

        void RefreshValue(TSmartValue a_pointSV);
        #endregion Methods

        #region Properties

        IAlarmRunProgramInfo AlarmRunProgramInfo { get; }
        IAnalogAlarmingInfo AnalogAlarmingInfo { get; }
        float MaxValue { get; set; }

        float MinValue { get; set; }
        /// <summary>
        /// The input, output and variable analog interfaces each redeclare this member with a type
        /// of their own.
        /// </summary>
        IAnalogPointBaseLight PointStatusInfo { get; }
        #endregion Properties
    }
}
