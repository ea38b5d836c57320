/*
 * Models a binary output point, built either from a configuration smart value or from a bare URI,
 * and holds its feedback reference, minimum on and off times, heartbeat interval, update priority
 * and relinquish-default flag. Create takes the next free binary-output index, registers the light
 * status object and returns a point marked new. The smart-value constructor reads each optional
 * field only when the value carries it. SetConfigDataToSmartValue chooses where the smart value
 * comes from, lets the base class chain fill the shared fields, then writes this class's fields.
 * Save marks the linked hardware point modified once the base save returns OK.
 */
using System;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;
using TObjectModel;

namespace Melremex.TTU.Data {
    /// <summary>
    /// Represents the binary output point.
    /// </summary>
    internal class TBinaryOutputPoint:
        TBinaryPointBase,
        IBinaryOutputPoint,
        IFeedbackData
    {
        #region Events
        /// <summary>
        /// Handlers added by InitializeValidationRules go here, and Validate raises it with a fresh
        /// ValidationEventArgs before running the base validation.
        /// </summary>
        protected override event ValidationHandlerDelegate validate;
        #endregion Event

        #region Private fields
        /// <summary>
        /// Stays zero until config data supplies heartbeatInterval; SetConfigDataToSmartValue
        /// writes it back only when the smart value has that field.
        /// </summary>
        private TimeSpan m_heartBeatInterval = new TimeSpan(0, 0, 0);
        /// <summary>
        /// 16 is kept when the smart value has no updatePriority field; the setter accepts any int
        /// without a range check.
        /// </summary>
        private int m_updatePriority = 16; // Setting default value
        /// <summary>
        /// Only the constructor sets this, from the feedback field; FeedbackValue exposes it as
        /// "True" or "False", and nothing here writes it back to a smart value.
        /// </summary>
        private bool m_feedbackValue;
        /// <summary>
        /// Read through RelinquishDefaultFlag, whose setter also pushes the value into the light
        /// status object.
        /// </summary>
        private bool m_RelinquishDefaultFlag;
        /// <summary>
        /// An empty string means no feedback reference. IsValidFeedbackReference records a broken
        /// rule for an empty value when off-normal events are enabled.
        /// </summary>
        private string m_feedbackReference = string.Empty;
        #endregion Private fields

        /// <summary>
        /// Gets the binary output point status information.
        /// </summary>
        public new IBinaryOutputPointLight PointStatusInfo { get { return (IBinaryOutputPointLight)PointBaseLight; } }

        /// <summary>
        /// Gets or sets feedback reference and always it shall be 'uri' type.
        /// </summary>
        public string FeedbackReference 
        {
            get
            {
                return m_feedbackReference;
            }
            set
            {
                m_feedbackReference = value;
            }
        }

        /// <summary>
        /// Gets reference point name eg'AI1'.
        /// </summary>
        public string FeedbackReferenceName
        {
            get
            {
                // The name is not cached: it is looked up through the parent device on every read,
                // using the stored URI and this point's type, so it follows any change to
                // FeedbackReference at once.
                return ParentDevice.GetReferenceName(m_feedbackReference, PointStatusInfo.PointType);
            }
        }

        /// <summary>
        /// Gets or sets minimum on time.
        /// </summary>
        public TimeSpan MinOnTime { get; set; }           

        /// <summary>
        /// Gets or sets minimum off time.
        /// </summary>
        public TimeSpan MinOffTime { get; set; }

        /// <summary>
        /// Gets feedback value.
        /// </summary>
        public string FeedbackValue
        {
            get
            {
                // bool.ToString gives "True" or "False".
                return m_feedbackValue.ToString();
            }
        }

        #region IBinaryOutputPoint Members
        /// <summary>
        /// Get the associated hardware point
        /// </summary>
        public IHardwarePointBase HwPoint
        {
            get
            {
                // The lookup goes through the parent device on each access; Save relies on it to
                // reach the hardware point it marks as modified.
                return ParentDeviceImpl.GetHwPoint(this);
            }
        }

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
                // The light status object keeps this flag as a string, so true becomes "True".
                m_RelinquishDefaultFlag = value;
                // The null check lets the setter run even when PointBaseLight is not set.
                if(PointBaseLight != null)
                {
                    (PointBaseLight as TBinaryOutputPointLight).RelinquishDefault = m_RelinquishDefaultFlag.ToString();
                }
            }
        }
        /// <summary>
        /// Gets or sets heartbeat interval time.
        /// </summary>
        public TimeSpan HeartBeatInterval 
        {
            get 
            { 
                return m_heartBeatInterval; 
            }
            set 
            { 
                m_heartBeatInterval = value; 
            }
        }
        /// <summary>
        /// Gets or sets update priority point.
        /// </summary>
        public int UpdatePriority 
        {
            get 
            { 
                return m_updatePriority; 
            }
            set 
            { 
                m_updatePriority = value; 
            }
        }
        #endregion IBinaryOutputPoint Members

        #region Create
        /// <summary>
        /// Create a Binary Output Point.
        /// </summary>
        /// <param name="a_device"> Device where the point belongs.</param>
        /// <returns>TBinaryOutputPoint instance</returns>
        internal static TBinaryOutputPoint Create(TPointDevice a_device)
        {
            // The next free binary-output index is checked against the maximum configured for this
            // URI prefix. The test is strictly greater, so with a maximum of 32 an index of 32 is
            // still accepted and 33 throws with the formatted resource message.
            var availablePoints = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.POINT_BINARYOUTPUT);
            var maxBinaryNumber = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/bo/"];

            if (availablePoints > maxBinaryNumber)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100077"), maxBinaryNumber));
            }

            // The URI is built from the prefix and the index; for index 5 the default name is
            // "Binary Output 5".
            string strPointURL = TTUFrameworkUtility.FomatUri("/evox/point/bo/", availablePoints.ToString());
            string strPointDefaultName = string.Format("Binary Output {0}", availablePoints);

            // The light status object is registered under the same URI before the point object is
            // constructed.
            TBinaryOutputPointLight.Create(a_device, strPointURL, strPointDefaultName);
            
            // IsNew makes SetConfigDataToSmartValue start from a fresh smart value instead of
            // reading offline config or the device.
            return new TBinaryOutputPoint(a_device, strPointURL){ IsNew=true, IsModified=false};
        }

        #endregion Create
        /// <summary>
        /// Constructor for an existing point. Each optional field is read only when present, and
        /// the casts expect bool, TimeSpan or int values, so a field of another type throws
        /// InvalidCastException out of the constructor.
        /// </summary>
        internal TBinaryOutputPoint(TPointDevice a_device, TSmartValue a_pointSV) : base(a_device, a_pointSV)
        {
            // Defaults are set first, so a relinquishDefault value read below replaces the false
            // set here.
            this.InitializeProperties();

            this.InitializeValidationRules();
            
            // Reading relinquish default property from Config Data
            if (a_pointSV.Contains("relinquishDefault"))
            {
                // This goes through the property rather than the field, so the light status object
                // gets the value too.
                this.RelinquishDefaultFlag = (bool)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
            }

            // Reading feedback property from Config Data
            if (a_pointSV.Contains("feedback"))
            {
                // This is the only place m_feedbackValue is assigned.
                m_feedbackValue = (bool)a_pointSV.ConstituantSmartValues["feedback"].GetValue();
            }

            // Reading feedbackReference property from Config Data
            if (a_pointSV.Contains("feedbackReference"))
            {
                // ToString turns the stored value into the URI string that FeedbackReferenceName
                // resolves.
                FeedbackReference = a_pointSV.ConstituantSmartValues["feedbackReference"].GetValue().ToString();                    
            }

            // Reading minOnTime property from Config Data
            if (a_pointSV.Contains("minimumOnTime"))
            {
                MinOnTime = (TimeSpan)a_pointSV.ConstituantSmartValues["minimumOnTime"].GetValue(); 
            }

            // Reading minOffTime property from Config Data
            if (a_pointSV.Contains("minimumOffTime"))
            {
                MinOffTime = (TimeSpan)a_pointSV.ConstituantSmartValues["minimumOffTime"].GetValue();
            }
            // Reading heartbeatInterval property from Config Data
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                // Assigned to the field directly; the property setter does no extra work.
                m_heartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }

            // Reading updatePriority property from Config Data
            if (a_pointSV.Contains("updatePriority"))
            {
                // The default of 16 stays when the field is absent.
                m_updatePriority = (int)a_pointSV.ConstituantSmartValues["updatePriority"].GetValue();
            }
        }
        /// <summary>
        /// Constructor used by Create. It reads no config data, so every property keeps its default
        /// until edited.
        /// </summary>
        internal TBinaryOutputPoint(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            this.InitializeProperties();

            this.InitializeValidationRules();            
        }

        #region Private methods
        /// <summary>
        /// Goes through RelinquishDefaultFlag so the light status object starts at "False" as well.
        /// </summary>
        private void InitializeProperties()
        {
            // Assigning default values for properties
            this.RelinquishDefaultFlag = false;

        }

        /// <summary>
        /// Feedback-reference checking becomes one of the handlers that Validate raises.
        /// </summary>
        private void InitializeValidationRules()
        {
            this.validate += IsValidFeedbackReference;
        }
        #endregion Private methods
        /// <summary>
        /// Order matters: pick the source value, let the base chain write the shared binary fields
        /// (a non-OK status is returned unchanged), then write this point's own fields into
        /// whichever of them the smart value contains.
        /// </summary>
        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            TStatus retVal = TStatus.OK;

            if (IsNew)
            {
                // A new point gets a fresh smart value from the factory for the binary output
                // type, because there is nothing to read yet.
                a_pointSV = TSmartValueFactory.CreateSmartValue("melremex:binaryOutput_v2");                          
            }
            else
            {
                // With an offline configuration connection the stored point data is read by URI;
                // otherwise the value is read from the device.
                if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.ConnectionOfflineConfig)
                {
                    a_pointSV = ParentDevice.AppConfig.SWPointData.GetSmartValue(PointUri);
                   
                }
                else
                {
                    a_pointSV = ParentDevice.ReadSingleURI(PointUri);                           
                }         

            }
            if (a_pointSV != null)
            {
                // The base chain writes active and inactive text, reverse polarity and the enable
                // flags before this class adds its fields.
                retVal = base.SetConfigDataToSmartValue(ref a_pointSV);
                if (retVal != TStatus.OK) // Error handling inside
                {
                    return retVal;
                }

                if (a_pointSV.Contains("reference"))
                {
                    string reference = PointStatusInfo.ReferenceUri;

                    // Only references that contain "/ui/" are changed: any "analogValue" in them
                    // becomes "binaryValue". Other references are written back unchanged.
                    if(!String.IsNullOrEmpty(reference) && reference.Contains("/ui/"))
                    {
                        reference = reference.Replace("analogValue", "binaryValue");
                    }

                    a_pointSV.ConstituantSmartValues["reference"].SetValue(reference);  
                }

                // Each field below is written only when the smart value contains it, so the set of
                // fields written depends on the smart value's contents.
                if (a_pointSV.Contains("feedbackReference"))
                {
                    a_pointSV.ConstituantSmartValues["feedbackReference"].SetValue(this.FeedbackReference);                    
                }

                if (a_pointSV.Contains("minimumOnTime"))
                {
                    a_pointSV.ConstituantSmartValues["minimumOnTime"].SetValue(MinOnTime); 
                }

                if (a_pointSV.Contains("minimumOffTime"))
                {
                    a_pointSV.ConstituantSmartValues["minimumOffTime"].SetValue(MinOffTime); 
                }
                if (a_pointSV.Contains("relinquishDefault"))
                {
                    a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(RelinquishDefaultFlag); 
                }
                if (a_pointSV.Contains("heartbeatInterval"))
                {
                    a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(HeartBeatInterval); 
                }
                if (a_pointSV.Contains("updatePriority"))
                {
                    a_pointSV.ConstituantSmartValues["updatePriority"].SetValue(UpdatePriority); 
                }
                
            }
            return retVal;
        }

        /// <summary>
        /// Copy the Point
        /// </summary>
        /// <param name="point">Instance of the Point from which to copy </param>
        /// <returns>Point instance</returns>
        public override IPointBase Copy(IPointBase point)
        {
            // The incoming argument is replaced by a new point of the same type created through
            // the parent device. The output settings are copied first, and base.Copy then adds the
            // shared binary fields.
            point = this.ParentDevice.CreatePoint((this.PointStatusInfo as TPointBaseLight).PointType);
            IBinaryOutputPoint pp = point as IBinaryOutputPoint;

            if (pp != null) 
                {
                // FeedbackValue is not among the copied settings.
                pp.FeedbackReference = this.FeedbackReference;                    
                pp.HeartBeatInterval = this.HeartBeatInterval;
                pp.MinOffTime = this.MinOffTime;
                pp.MinOnTime = this.MinOnTime;
                pp.RelinquishDefaultFlag=this.RelinquishDefaultFlag;
                pp.UpdatePriority=this.UpdatePriority;
            }
            return base.Copy(point);
        }

        /// <summary>
        /// Any exception during validation is logged and turned into TStatus.BAD instead of being
        /// rethrown.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                // execute validation specific to this class
                if (validate != null)
                {
                    // Broken rules are cleared only when there is at least one handler, just
                    // before the handlers run.
                    if (this.BrokenRuleList != null)
                    {
                        this.BrokenRuleList.Clear();
                    }
                    validate(new ValidationEventArgs());
                }
                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryOutputPoint.Validate: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                return TStatus.BAD;
            }
        }

        /// <summary>
        /// Check whether feedback reference is valid or not
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsValidFeedbackReference(ValidationEventArgs e)
        {            
            bool isValid = true;
            // This rule fails only when off-normal events are enabled and the feedback reference
            // is empty.
            if (AlarmingInfo.EventEnableOffNormal && FeedbackReference.Equals(string.Empty))
            {
                e.ErrorDescription = "Feedback Reference must be configured in order for the point to not be in a fault condition";
                isValid = false;
            }
            if (!isValid)
            {
                // BrokenRuleList maps each point to an array of messages. A new message grows that
                // array by one, so ["A"] becomes ["A", message]; a point with no entry gets a
                // one-element array.
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    // enlarge the allocated space
                    string[] errDesc = new string[this.BrokenRuleList[this].Length + 1];
                    this.BrokenRuleList[this].CopyTo(errDesc, 0);
                    errDesc[errDesc.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = errDesc;
                }
                else
                {
                    this.brokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            // On success the shared args receive a placeholder description instead of an error.
            e.ErrorDescription = "No Error !";
            return isValid;
        }

       /// <summary>
       /// Marks the linked hardware point as modified only after the base save returns OK. Any
       /// exception, including one from the hardware lookup, is logged and returned as
       /// TStatus.BADPARAM.
       /// </summary>
       public override TStatus Save()
        {
            TStatus retVal;
            try
            {
                retVal = base.Save();
                if (retVal == TStatus.OK)
                {                    
                    HwPoint.Modified = true;                    
                }
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryOutputPoint.Save: - {0}", e.Message), Functions.Utilities.LogType.FILE);
                return TStatus.BADPARAM;
            }
            return retVal;
        }
    }
}
