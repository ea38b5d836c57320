/*
 * Models a binary variable point, which carries an alarm value, relinquish-default flag, heartbeat
 * interval and minimum on and off times. Create takes the next free binary-variable index,
 * registers the light status object and returns a new point. The config constructor reads each
 * optional field only when present. Unlike the output point, SetConfigDataToSmartValue does not
 * choose a source; it lets the base chain act on the given value and then writes its own fields
 * into it.
 */
using System;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Represents the binary variable point.
    /// </summary>
    internal class TBinaryVariablePoint :
        TBinaryPointBase,
        IBinaryVariablePoint
    {
        /// <summary>
        /// Read through RelinquishDefaultFlag, whose setter also updates the light status object.
        /// </summary>
        private bool m_RelinquishDefaultFlag;

        #region
        /// <summary>
        /// Validate raises this event before the base validation.
        /// </summary>
        protected override event ValidationHandlerDelegate validate;
        #endregion

        /// <summary>
        /// Constructor for an existing point; the casts expect bool or TimeSpan values and throw on
        /// a mismatch.
        /// </summary>
        internal TBinaryVariablePoint(TPointDevice a_device, TSmartValue a_pointSV) : base(a_device, a_pointSV)
        {
            // Defaults come first, so the config values read below replace them.
            this.InitializeProperties();

            if (a_pointSV.Contains("alarmValue"))
            {
                this.AlarmValue = (bool)a_pointSV.ConstituantSmartValues["alarmValue"].GetValue();
            }

            if (a_pointSV.Contains("relinquishDefault"))
            {
                // Set through the property so the light status object also receives the value.
                this.RelinquishDefaultFlag = (bool)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
            }

            if (a_pointSV.Contains("heartbeatInterval"))
            {
                this.HeartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }

            if (a_pointSV.Contains("minimumOnTime"))
            {
                this.MinOnTime = (TimeSpan)a_pointSV.ConstituantSmartValues["minimumOnTime"].GetValue();
            }

            if (a_pointSV.Contains("minimumOffTime"))
            {
                this.MinOffTime = (TimeSpan)a_pointSV.ConstituantSmartValues["minimumOffTime"].GetValue();
            }
        }
        /// <summary>
        /// Constructor for a new point: it sets IsNew itself, so Create does not need to.
        /// </summary>
        internal TBinaryVariablePoint(TPointDevice a_device, string a_relativeURI) : base(a_device, a_relativeURI)
        {
            this.InitializeProperties();

            IsNew = true;
            IsModified = false;
        }

        /// <summary>
        /// Called by both constructors, so every point starts with a false flag and a zero
        /// heartbeat.
        /// </summary>
        private void InitializeProperties()
        {
            // Assigning default values for properties
            RelinquishDefaultFlag = false;

            this.HeartBeatInterval = new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Gets point status information.
        /// </summary>
        public new IBinaryValuePointLight PointStatusInfo
        {
            get
            {
                return (IBinaryValuePointLight)PointBaseLight;
            }
        }

        /// <summary>
        /// Get or sets alarm value.
        /// </summary>
        public bool AlarmValue { get; set; }

        #region IBinaryVariablePoint Members   
     
        /// <summary>
        /// Gets or sets relinquish default flag.
        /// </summary>
        public bool RelinquishDefaultFlag
        {
            get
            {
                return m_RelinquishDefaultFlag;
            }
            set
            {
                // The light status object keeps the flag as a string, so true becomes "True".
                m_RelinquishDefaultFlag = value;
                // The null check lets the setter run even when PointBaseLight is not set.
                if(PointBaseLight != null)
                {
                    (PointBaseLight as TBinaryValuePointLight).RelinquishDefault = m_RelinquishDefaultFlag.ToString();
                }
            }
        }

        /// <summary>
        /// Gets or sets heartbeat interval time.
        /// </summary>
        public TimeSpan HeartBeatInterval { get; set; }
       
        /// <summary>
        /// Gets or sets minimum on time.
        /// </summary>
        public TimeSpan MinOnTime { get; set; }

        /// <summary>
        /// Gets or sets minimum off time.
        /// </summary>
        public TimeSpan MinOffTime { get; set; }
        #endregion IBinaryVariablePoint Members

        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            // The base chain writes the shared binary fields first; a non-OK status is returned
            // before anything of this class is written.
            TStatus retVal = base.SetConfigDataToSmartValue(ref a_pointSV);

            if (retVal != TStatus.OK)
            {
                return retVal;
            }

            // Each field is written only when the smart value contains it.
            if (a_pointSV.Contains("relinquishDefault"))
            {
                a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(RelinquishDefaultFlag);
            }

            if (a_pointSV.Contains("heartbeatInterval"))
            {
                a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(HeartBeatInterval);
            }

            if (a_pointSV.Contains("minimumOnTime"))
            {
                a_pointSV.ConstituantSmartValues["minimumOnTime"].SetValue(MinOnTime);
            }

            if (a_pointSV.Contains("minimumOffTime"))
            {
                a_pointSV.ConstituantSmartValues["minimumOffTime"].SetValue(MinOffTime);
            }

            if (a_pointSV.Contains("alarmValue"))
            {
                a_pointSV.ConstituantSmartValues["alarmValue"].SetValue(AlarmValue);
            }
            // Reaching this point always returns OK; fields missing from the smart value are
            // skipped without any error.
            return TStatus.OK;
        }

        /// <summary>
        /// Copy the Point
        /// </summary>
        /// <param name="point">Instance of the Point from which to copy </param>
        /// <returns>Point instance</returns>
        public override IPointBase Copy(IPointBase point)
        {
            // The argument is replaced by a new point of the same type, and base.Copy then fills
            // in the shared binary fields.
            point = ParentDevice.CreatePoint((PointStatusInfo as TPointBaseLight).PointType);

            var pp = point as IBinaryVariablePoint;
            if (pp != null)
            {
                pp.HeartBeatInterval = this.HeartBeatInterval;
                pp.MinOffTime = this.MinOffTime;
                pp.MinOnTime = this.MinOnTime;
                pp.RelinquishDefaultFlag = this.RelinquishDefaultFlag;
                pp.AlarmValue = this.AlarmValue;
            }
            return base.Copy(point);
        }

        public override TStatus Validate()
        {
            try
            {
                // Clearing first stops messages from piling up over repeated Validate calls.
                if (this.BrokenRuleList != null)
                {
                    this.BrokenRuleList.Clear();
                }
                // execute validation specific to this class
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryVariablePoint.Validate: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                // Exceptions are logged and reported as TStatus.BAD.
                return TStatus.BAD;
            }
        }

        #region Create
        /// <summary>
        /// Create an Binary Variable Point.
        /// </summary>
        /// <param name="a_device"> Device where the point belongs.</param>
        /// <returns>TBinaryVariablePoint instance</returns>
        internal static TBinaryVariablePoint Create(TPointDevice a_device)
        {
            // The test is strictly greater than the configured maximum, so an index equal to the
            // maximum is still created.
            var availablePoints = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.POINT_BINARYVARIABLE);
            var maxBinaryValuePoints = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/bv/"];

            if (availablePoints > maxBinaryValuePoints)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100081"), maxBinaryValuePoints));
            }

            var strPointURL = TTUFrameworkUtility.FomatUri("/evox/point/bv/", availablePoints.ToString());
            // For index 7 the default name is "Binary Value 7".
            var strPointDefaultName = string.Format("Binary Value {0}", availablePoints);

            // The light status object is registered under the URI before the point object is
            // created.
            TBinaryValuePointLight.Create(a_device, strPointURL, strPointDefaultName);
            
            return new TBinaryVariablePoint(a_device, strPointURL);
        }
        #endregion Create
    }
}
