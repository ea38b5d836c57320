/*
 * Extends the analog point contract with a heartbeat interval, multiplier, relinquish default,
 * update priority and a broken-rule dictionary.
 */
namespace Melremex.TTU.Data
{
    using System;

    using TObjectModel.TObjectMgr;

    using TOPBase;

    public interface IAnalogOutputPoint : IAnalogPointBase, IPointBase, IEquatable<IPointBase>
    {
        #region Methods

        /// <summary>
        /// Exposed as a method, unlike the HwPoint property on the input and binary point
        /// interfaces.
        /// </summary>
        IHardwarePointBase GetHwPoint();
        #endregion

        #region Properties

        System.TimeSpan HeartBeatInterval { get; set; }
        double Multiplier { get; set; }
        /// <summary>
        /// Redeclares PointStatusInfo with its own type, hiding the member of the same name on
        /// IAnalogPointBase.
        /// </summary>
        IAnalogOutputPointLight PointStatusInfo { get; }

        float RelinquishDefault { get; set; }
        int UpdatePriority { get; set; }
        System.Collections.Generic.Dictionary<Object, String[]> HwPointBrokenRuleList { get; }
        #endregion Properties
    }
}
