/*
 * Extends the multistate point with the settings of a multistate value point: a relinquish
 * default, a heartbeat interval and lists of alarm and fault values. Each setting is read from its
 * named child when the point is built from a smart value, and written back to the same child in
 * SetConfigDataToSmartValue after the base class has stored the state names and values. Create
 * allocates the next free multistate value index on a device and builds both the point and its
 * light status object.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Functions.Utilities;
using OPSupport;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TPointDevice = Melremex.TTU.Data.TPointDevice;

#endregion

namespace Melremex.TTU.Data
{
    #region Multi State Value Point

    internal class TMultistateVariablePoint : TMultistatePointBase, IMultistateVariablePoint
    {
        #region Constructors and Destructor

        /// <summary>Initializes a new instance of the TMultiStateVariablePoint class.</summary>
        internal TMultistateVariablePoint(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Each setting is read only if its child exists; otherwise the field initializer value
            // stays, such as 0, a zero interval or an empty list.
            if (a_pointSV.Contains("relinquishDefault"))
            {
                this.RelinquishDefault = (int)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
            }
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                this.m_heartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }
            if (a_pointSV.Contains("alarmValues"))
            {
                this.m_alarmValues = GetIntValues(a_pointSV.ConstituantSmartValues["alarmValues"]);
            }
            if (a_pointSV.Contains("faultValues"))
            {
                this.m_falutValues = GetIntValues(a_pointSV.ConstituantSmartValues["faultValues"]);
            }
        }

        /// <summary>Initializes a new instance of the TMultiStateVariablePoint class.</summary>
        internal TMultistateVariablePoint(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            // A point built from a URI is marked new and not yet modified.
            IsNew = true;
            IsModified = false;
        }

        #endregion Constructors and Destructor

        #region Public Properties

        /// <summary>
        /// Hides the base PointStatusInfo with the same light object viewed as a multistate value
        /// light.
        /// </summary>
        public IMultistateValuePointLight PointStatusInfo => (IMultistateValuePointLight)PointBaseLight;

        private int m_RelinquishDefault = 0;
        public int RelinquishDefault
        {
            get { return m_RelinquishDefault; }
            // The value is also mirrored as text onto the light object when one exists, so 3
            // becomes "3".
            set
            {
                m_RelinquishDefault = value;

                if (PointBaseLight != null)
                {
                    ((TMultistateValuePointLight)PointBaseLight).RelinquishDefault = m_RelinquishDefault.ToString();
                }
            }
        }

        private TimeSpan m_heartBeatInterval = new TimeSpan(0, 0, 0);
        public TimeSpan HeartBeatInterval
        {
            get { return m_heartBeatInterval; }
            set { m_heartBeatInterval = value; }
        }

        private ICollection<int> m_falutValues = new List<int>();
        public ICollection<int> FaultValues
        {
            get { return m_falutValues; }
            // A non-empty collection replaces the stored reference, an empty one clears the
            // current list in place, and null is ignored; AlarmValues follows the same rules.
            set { if ((value != null) && (value.Count != 0)) { m_falutValues = value; } else if ((value != null) && (value.Count == 0)) { m_falutValues.Clear(); }
            }
        }

        private ICollection<int> m_alarmValues = new List<int>();
        public ICollection<int> AlarmValues
        {
            get { return m_alarmValues; }
            set { if ((value != null) && (value.Count != 0)) { m_alarmValues = value; } else if ((value != null) && (value.Count == 0)) { m_alarmValues.Clear(); }
            }
        }
        #endregion Public Properties

        #region Protected Methods

        protected override event ValidationHandlerDelegate validate;

        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            // Set the Basic Point config info
            var result = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (TStatus.OK != result)
            {
                return result;
            }

            if (a_pointSV.Contains("relinquishDefault"))
            {
                a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(RelinquishDefault);
            }
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(HeartBeatInterval);
            }
            // SetIntValues rewrites the whole child list, so alarm and fault values removed from
            // the collections are dropped from the stored value.
            if (a_pointSV.Contains("alarmValues"))
            {
                SetIntValues(m_alarmValues, a_pointSV.ConstituantSmartValues["alarmValues"]);
            }
            if (a_pointSV.Contains("faultValues"))
            {
                SetIntValues(m_falutValues, a_pointSV.ConstituantSmartValues["faultValues"]);
            }

            return result;
        }

        #endregion Protected Methods

        #region Public Methods

        internal static TMultistateVariablePoint Create(TPointDevice a_device)
        {
            // The next free index may equal but not exceed the configured maximum for this point
            // type: with a maximum of 50, index 50 is accepted and 51 throws.
            var index = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.MULTISTATE_VALUE);
            var maxPointIndex = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/mv/"];
            if (index > maxPointIndex)
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100082"), maxPointIndex));

            var baseUri = TTUFrameworkUtility.FomatUri( "/evox/point/mv/", index.ToString());
            var name = string.Format("Multistate Value {0}", index);
            var newPoint = new TMultistateVariablePoint(a_device, baseUri);
            // The light status object is created alongside the point under the same URI and named
            // from the index, such as "Multistate Value 7".
            TMultistateValuePointLight.Create(a_device, baseUri, name);

            return newPoint;
        }

        public override IPointBase Copy(IPointBase point)
        {
            // The incoming point is ignored and a new multistate value point is created on the
            // parent device, which is then returned.
            point = ParentDevice.CreatePoint(TPointType.MULTISTATE_VALUE);
            var msvPoint = point as IMultistateVariablePoint;
            if (msvPoint != null)
            {
                // The value lists are copied into new lists so the new point does not share them
                // with this one; base.Copy then copies the state count, names and analog values.
                msvPoint.FaultValues = new List<int>(this.FaultValues);
                msvPoint.AlarmValues = new List<int>(this.AlarmValues);
                msvPoint.HeartBeatInterval = this.HeartBeatInterval;
                msvPoint.RelinquishDefault = this.RelinquishDefault;
            }
            return base.Copy(point);
        }

        public override TStatus Validate()
        {
            try
            {
                // Broken rules are cleared before this class's event and the base validation run,
                // so the list holds only the messages from this pass.
                if (base.BrokenRuleList != null)
                    base.BrokenRuleList.Clear();

                if (validate != null)
                    validate(new ValidationEventArgs());

                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TMultiStateVariablePoint.Validate: - {0}", ex.Message),
                    Functions.Utilities.LogType.ERROR);
                return TStatus.NOK;
            }
        }
        #endregion Public Methods
    }
    #endregion Multi State Value Point
}
