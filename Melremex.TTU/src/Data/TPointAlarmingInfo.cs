/*
 * Holds a point's alarm notification settings, namely notification class, event time delay, notify
 * type and the off-normal, fault and normal event enable flags, and moves them between plain
 * properties and a point smart value. UpdateDataFromSmartValue and SetDataToSmartValue each touch
 * only the children already present, so a missing child leaves its property or stored value
 * unchanged. Copy makes a separate instance with the same values.
 */
using System;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;
using Functions;

namespace Melremex.TTU.Data
{
    internal class TPointAlarmingInfo : IPointAlarmingInfo
    {
        #region Constructors and Destructor

        /// <summary>Initializes a new instance of the TPointAlarmingInfo class.</summary>
        internal TPointAlarmingInfo()
        {
            // NotifyType starts as "alarm" and keeps it unless a smart value supplies a
            // notifyType.
            NotifyType = "alarm";
        }

        /// <summary>Initializes a new instance of the TPointAlarmingInfo class.</summary>
        internal TPointAlarmingInfo(TSmartValue a_pointSv)
        {
            NotifyType = "alarm";
            // The default is set before reading so that a smart value without notifyType leaves
            // "alarm" in place.
            UpdateDataFromSmartValue(a_pointSv);
        }

        #endregion Constructors and Destructor

        #region Public Properties

        /// <summary>
        /// This property will be used to associate the point to the Notification Class.
        /// </summary>
        public int NotificationClass { get; set; }

        public TimeSpan EventTimeDelay { get; set; }

        public bool EventEnableOffNormal { get; set; }

        public bool EventEnableFault { get; set; }

        public bool EventEnableNormal { get; set; }

        public string NotifyType { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>This function will update the alarming data from the smartvalue.</summary>
        /// <param name="a_pointSv">
        ///     <paramref name="TSmartValue">a_pointSv</paramref>.
        /// </param>
        protected void UpdateDataFromSmartValue(TSmartValue a_pointSv)
        {
            if (a_pointSv.Contains("notificationClass"))
            {
                this.NotificationClass = (int)a_pointSv.ConstituantSmartValues["notificationClass"].GetValue();
            }
            if (a_pointSv.Contains("notifyType"))
            {
                // The stored value is turned into text with ToString, whatever type it holds.
                this.NotifyType = ((object)a_pointSv.ConstituantSmartValues["notifyType"].GetValue()).ToString();
            }
            if (a_pointSv.Contains("eventTimeDelay"))
            {
                this.EventTimeDelay = (TimeSpan)a_pointSv.ConstituantSmartValues["eventTimeDelay"].GetValue();
            }
            if (a_pointSv.Contains("eventEnable"))
            {
                // The three enable flags are nested children of eventEnable; each is read only
                // when present, so a flag absent from the stored value keeps false or its earlier
                // value.
                var sValEventEnble = a_pointSv.ConstituantSmartValues["eventEnable"];
                if (sValEventEnble.Contains("offNormal"))
                {
                    this.EventEnableOffNormal = (bool)sValEventEnble.ConstituantSmartValues["offNormal"].GetValue();
                }
                if (sValEventEnble.Contains("fault"))
                {
                    this.EventEnableFault = (bool)sValEventEnble.ConstituantSmartValues["fault"].GetValue();
                }
                if (sValEventEnble.Contains("normal"))
                {
                    this.EventEnableNormal = (bool)sValEventEnble.ConstituantSmartValues["normal"].GetValue();
                }
            }
        }

        /// <summary>This function will update the smartvalue from local variable.</summary>
        /// <param name="a_pointSV">
        ///     <paramref name="TSmartValue">a_pointSV</paramref>.
        /// </param>
        internal void SetDataToSmartValue(ref TSmartValue a_pointSV)
        {
            if (a_pointSV.Contains("notificationClass"))
            {
                a_pointSV.ConstituantSmartValues["notificationClass"].SetValue(this.NotificationClass);
            }
            if (a_pointSV.Contains("eventTimeDelay"))
            {
                a_pointSV.ConstituantSmartValues["eventTimeDelay"].SetValue(this.EventTimeDelay);
            }
            if (a_pointSV.Contains("eventEnable"))
            {
                var sValEventEnble = a_pointSV.ConstituantSmartValues["eventEnable"];
                if (sValEventEnble.Contains("offNormal"))
                {
                    sValEventEnble.ConstituantSmartValues["offNormal"].SetValue(this.EventEnableOffNormal);
                }
                if (sValEventEnble.Contains("fault"))
                {
                    sValEventEnble.ConstituantSmartValues["fault"].SetValue(this.EventEnableFault);
                }
                if (sValEventEnble.Contains("normal"))
                {
                    sValEventEnble.ConstituantSmartValues["normal"].SetValue(this.EventEnableNormal);
                }
            }

            // NotifyType is written last and only when non-empty, so a null or empty NotifyType
            // leaves the stored notifyType as it was.
            if (a_pointSV.Contains(("notifyType"))
                && this.NotifyType != null && this.NotifyType.Length > 0)
            {
                a_pointSV.ConstituantSmartValues["notifyType"].SetValue(this.NotifyType);
            }
        }

        /// <summary>
        /// Every property is a value type or a string, so the copy shares no changeable state with
        /// this instance.
        /// </summary>
        public IPointAlarmingInfo Copy()
        {
            return new TPointAlarmingInfo
            {
                EventEnableFault = EventEnableFault,
                EventEnableNormal = EventEnableNormal,
                EventEnableOffNormal = EventEnableOffNormal,
                EventTimeDelay = EventTimeDelay,
                NotificationClass = NotificationClass,
                NotifyType = NotifyType
            };
        }

        #endregion Public Methods
    }
}
