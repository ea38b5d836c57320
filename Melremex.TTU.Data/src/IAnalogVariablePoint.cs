/*
 * Adds a heartbeat interval and a float relinquish default to the analog point, and redeclares
 * PointStatusInfo as IAnalogValuePointLight.
 */
namespace Melremex.TTU.Data
{
    using System;

    using TObjectModel.TObjectMgr;

    public interface IAnalogVariablePoint : IAnalogPointBase, IPointBase, IEquatable<IPointBase>
    {
        #region Properties

        System.TimeSpan HeartBeatInterval { get; set; }
        IAnalogValuePointLight PointStatusInfo { get; }
        float RelinquishDefault { get; set; }

        #endregion Properties
    }
}
