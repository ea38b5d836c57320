/*
 * Binary value point with an alarm value, heartbeat, minimum on and off times and a relinquish
 * default flag. Unlike the binary input and output interfaces, it has no hardware point.
 */
namespace Melremex.TTU.Data
{
    using System;

    using TObjectModel.TObjectMgr;

    public interface IBinaryVariablePoint : IBinaryPointBase, IPointBase, IEquatable<IPointBase>
    {
        #region Properties

        bool AlarmValue { get; set; }
        System.TimeSpan HeartBeatInterval { get; set; }
        System.TimeSpan MinOffTime { get; set; }
        System.TimeSpan MinOnTime { get; set; }
        IBinaryValuePointLight PointStatusInfo { get; }
        bool RelinquishDefaultFlag { get; set; }

        #endregion Properties
    }
}
