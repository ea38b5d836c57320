/*
 * Models a universal hardware input point. It adds a connected sensor type and sensor-specific
 * linear points on top of the filter, dimensionality and linear-point state held by its base
 * class. When built from a smart value, the base constructor first reads filter and
 * dimensionality, then this class reads the sensor type and linear points. Writing back goes the
 * other way through SetHwConfigDataToSmartValue. Validate runs four registered rule handlers
 * against one shared ValidationEventArgs, each recording failures into BrokenRuleList, and then
 * defers to the base check.
 */
using System;
using Functions.Utilities;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Universal input whose checks and serialization depend on ConnectedSensorType; the filter,
    /// dimensionality and linear points it checks live in the base class.
    /// </summary>
    internal class TUniversalHwInput : TUniversalHwInputBase, IUniversalHwInput

    {
        /// <summary>
        /// Starts as NONE, which IsValidTerminationType rejects, so a sensor type must come from
        /// the setter or a parsed "type" entry before the point validates.
        /// </summary>
        private TUniversalHwInputType m_connectedSensorType = TUniversalHwInputType.NONE;
        /// <summary>
        /// Handlers added in InitializeValidationRules are invoked by Validate here; their bool
        /// results are discarded, so outcomes are carried only by BrokenRuleList.
        /// </summary>
        internal override event ValidationHandlerDelegate validate;
        #region IUniversalHwInput Members

        [TSupports("AI,MI", "rawValue")]
        public double RawValue { get; set; }

        public override THwPointTypes HwPointType
        {
            get
            {
                return THwPointTypes.UNIVERSAL_INPUT;
            }
        }

        public TUniversalHwInputType ConnectedSensorType
        {
            get { return m_connectedSensorType; }
            // Only a real change sets Modified, so assigning the current value leaves the point
            // unmodified.
            set
            {
                if (m_connectedSensorType == value)
                {
                    return;
                }
                m_connectedSensorType = value;
                Modified = true;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Built from a reference URI alone, so the sensor type stays NONE and the linear points
        /// are the base's default set.
        /// </summary>
        public TUniversalHwInput(string a_referenceUri, THwPoints a_hwPoints, TPointType a_pointType = TPointType.STANDARD) : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            InitializeValidationRules();
        }

        /// <summary>
        /// The base constructor has already read filter and dimensionality from the smart value;
        /// the rules are registered and the sensor type and linear points are read here.
        /// </summary>
        public TUniversalHwInput(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.STANDARD) : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
            InitializeValidationRules();
            UpdateConfigFromSmartValue(a_hwPointSV);
        }
        #endregion

        private void InitializeValidationRules()
        {
            // Order matters: IsValidSensorValues clears BrokenRuleList, so it must run first or it
            // would wipe failures recorded by the rules registered after it.
            validate += IsValidSensorValues;
            validate += IsValidSensorOutputValues;
            validate += IsValidFilterValue;
            validate += IsValidTerminationType;
        }

        /// <summary>
        /// Fields are written directly rather than through the setters, so loading a stored point
        /// does not mark it Modified.
        /// </summary>
        private void UpdateConfigFromSmartValue(TSmartValue a_hwPointSV)
        {
            int valueInt;

            //m_connectedSensorType
            if (a_hwPointSV.Contains("type"))
            {
                // The value is parsed from its string form; if it is not an integer the type keeps
                // its current value, NONE for a new point, and any parsed int is cast even if no
                // enum member matches it.
                if (int.TryParse(a_hwPointSV.ConstituantSmartValues["type"].GetValue().ToString(), out valueInt))
                {
                    m_connectedSensorType = (TUniversalHwInputType)(valueInt);
                }
            }

            //Next update the Linear Points
            if (a_hwPointSV.Contains("linearPts"))
            {
                // Replaces the default linear points the base constructor created with a set built
                // from the stored "linearPts" entry.
                LinearPointsImpl = new TLinearPoints(this, a_hwPointSV.GetSmartValue("linearPts"));
            }

        }

        /// <summary>
        /// Runs after the base has written filter and dimensionality; each entry here is written
        /// only when the target smart value already has that key.
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);

            //Set hwSpecific elements
            //m_connectedSensorType
            if (a_hwPointSV.Contains("type"))
            {
                a_hwPointSV.ConstituantSmartValues["type"].SetValue(ConnectedSensorType);
            }
            //LinearPoints
            if (ConnectedSensorType == TUniversalHwInputType.NONE)
            {
                // With no sensor type, the point's own linear points are replaced by a NONE set,
                // so this write also changes the object, not just the output.
                LinearPointsImpl = new TLinearPoints(this, THwInputType.NONE);
            }
            // Dry contact, high-temperature-low and sensor-temperature inputs skip the linear
            // points; NONE still passes this test, so the freshly reset set from above is what
            // gets written.
            if (!(ConnectedSensorType == TUniversalHwInputType.DRY_CONTACT
                || ConnectedSensorType == TUniversalHwInputType.HIGH_TEMPERATURE_LOW
                || ConnectedSensorType == TUniversalHwInputType.SENSOR_TEMPERATURE)
                && a_hwPointSV.Contains("linearPts"))
            {
                LinearPointsImpl.SetHwConfigDataToSmartValue(a_hwPointSV.ConstituantSmartValues["linearPts"]);
            }
        }

        /// <summary>
        /// Builds a default universal input from an empty type template and swaps it in for the
        /// point registered under this reference URI.
        /// </summary>
        public override void ResetHwPoint(string a_terminationType)
        {
            string strTemp = TPointUtilities.GetActualRefUri(ReferenceUri);
            // The lookup key gets "/evox" prefixed when missing, e.g. "/a/b" becomes "/evox/a/b";
            // the new point is given the unprefixed ReferenceUri.
            if (!strTemp.StartsWith("/evox"))
                strTemp = "/evox" + strTemp;
            TSmartValue hwPointSV = TSmartValueFactory.CreateSmartValue("melremex:uc400/universalHwInput_v1/");
            IHardwarePointBase existingPoint = HardwarePoints.GetHwPoint(strTemp, TPointType.STANDARD);
            THardwarePointBase newHwPoint = new TUniversalHwInput(hwPointSV, HardwarePoints, TPointType.STANDARD);
            newHwPoint.ReferenceUri = ReferenceUri;
            newHwPoint.Modified = true;
            // If the looked-up point is not in the list, nothing is replaced and the new point is
            // dropped.
            if (HardwarePoints.HwPointList.Contains(existingPoint))
            {
                HardwarePoints.HwPointList.Remove(existingPoint);
                HardwarePoints.HwPointList.Add(newHwPoint);
            }
        }
        #region IHardwarePoint Members

        /// <summary>
        /// Any exception from a rule or from the base check is logged and turned into
        /// VALIDATION_FAILED instead of propagating.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    // One ValidationEventArgs is shared by every handler. ErrorDescription
                    // therefore ends with the last handler's text, and a later passing rule
                    // overwrites an earlier failure with "No Error !". BrokenRuleList keeps every
                    // failure message.
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TUniversalHwInput.Validate: - {0}", e.Message), LogType.Error);
                return TStatus.VALIDATION_FAILED;
            }
        }

        #endregion

        #region Underlying Object Validation Handlers

        /// <summary>
        /// Fails only when the sensor type is NONE or AI_INVALID, taking its message from the
        /// resource string "HardwareTypeValidationMessage".
        /// </summary>
        private bool IsValidTerminationType(ValidationEventArgs e)
        {
            bool isValid = true;

            if (ConnectedSensorType == TUniversalHwInputType.NONE || ConnectedSensorType == TUniversalHwInputType.AI_INVALID)
            {
                e.ErrorDescription = TPointUtilities.GetResourceString("HardwareTypeValidationMessage");
                isValid = false;
            }

            if (!isValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {

                    // Appends by copying into an array one longer: ["x"] plus "y" gives ["x",
                    // "y"], keeping messages from rules that ran earlier.
                    string[] arrErrDesc = new string[this.BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(arrErrDesc, 0);
                    arrErrDesc[arrErrDesc.Length - 1] = e.ErrorDescription;

                    BrokenRuleList[this] = arrErrDesc;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }

            e.ErrorDescription = "No Error !";
            return isValid;

        }


        /// <summary>
        /// Runs first and so resets BrokenRuleList for the whole pass; it checks only resistive
        /// temperature inputs with linear points present.
        /// </summary>
        private bool IsValidSensorValues(ValidationEventArgs e)
        {
            if (BrokenRuleList != null)
            {
                BrokenRuleList.Clear();
            }
            bool isValid = true;
            if ((ConnectedSensorType == TUniversalHwInputType.RESISTIVE_TEMPERATURE) && (LinearPoints != null))
            {
                // Y1 and Y2 must lie in -1000000..1000000 inclusive: Y1 = -40 and Y2 = 150 pass,
                // while Y2 = 2000000 fails.
                if (LinearPoints.Y1 < -1000000.0 || LinearPoints.Y1 > 1000000.0 || LinearPoints.Y2 < -1000000.0 || LinearPoints.Y2 > 1000000.0)
                {
                    e.ErrorDescription = "Sensor Value Low/High must be within the range of -1000000 to 1000000";
                    isValid = false;
                }
            }
            // If the validation fails - set object into the exceptions dictionary/List

            if (!isValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {

                    string[] arrErrDesc = new string[this.BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(arrErrDesc, 0);
                    arrErrDesc[arrErrDesc.Length - 1] = e.ErrorDescription;

                    BrokenRuleList[this] = arrErrDesc;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return isValid;
        }

        /// <summary>
        /// Checks the input-side values X1 and X2 against the range for the sensor type; other
        /// types, and a null LinearPoints, pass.
        /// </summary>
        private bool IsValidSensorOutputValues(ValidationEventArgs e)
        {
            bool isValid = true;

            //First let us validate the LinerPoints based on connected Sensor
            switch (ConnectedSensorType)
            {
                case TUniversalHwInputType.RESISTIVE_TEMPERATURE:
                    if (LinearPoints != null)
                    {
                        if ((LinearPoints.X1 < 0.0) || (LinearPoints.X1 > 100000.0) || (LinearPoints.X2 < 0.0) || (LinearPoints.X2 > 100000.0))
                        {
                            e.ErrorDescription = "The Valid Resistance Range is between 0 to 100000";
                            isValid = false;
                        }
                    }
                    break;
                case TUniversalHwInputType.CURRENT:
                    if (LinearPoints != null)
                    {
                        // Bounds are inclusive: for a current input, X1 = 4 and X2 = 20 pass,
                        // while X2 = 20.5 or X1 = -1 fails.
                        if ((LinearPoints.X1 < 0.0) || (LinearPoints.X1 > 20.0) || (LinearPoints.X2 < 0.0) || (LinearPoints.X2 > 20.0))
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            isValid = false;
                        }
                    }
                    break;
                case TUniversalHwInputType.VOLTAGE:
                    if (LinearPoints != null)
                    {
                        if ((LinearPoints.X1 < 0.0) || (LinearPoints.X1 > 10.0) || (LinearPoints.X2 < 0.0) || (LinearPoints.X2 > 10.0))
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            isValid = false;
                        }
                    }
                    break;
            }// Switch ConnectedSensorType

            // If the validation fails - set object into the exceptions dictionary/List

            if (!isValid)
            {
                // Same append as the other rules, here through brokenRuleList.
                if (brokenRuleList.ContainsKey(this))
                {

                    string[] arrErrDesc = new string[this.brokenRuleList[this].Length + 1];
                    brokenRuleList[this].CopyTo(arrErrDesc, 0);
                    arrErrDesc[arrErrDesc.Length - 1] = e.ErrorDescription;

                    brokenRuleList[this] = arrErrDesc;
                }
                else
                {
                    brokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return isValid;
        }

        /// <summary>
        /// The filter weight must be 0..99 inclusive, e.g. 99 passes and 100 fails;
        /// HIGH_TEMPERATURE_LOW inputs skip the check entirely.
        /// </summary>
        private bool IsValidFilterValue(ValidationEventArgs e)
        {
            bool isValid = true;
            //Check if the Filter Weight is a valid one
            if (ConnectedSensorType != TUniversalHwInputType.HIGH_TEMPERATURE_LOW)
            {
                if ((Filter < 0) || (Filter > 99))
                {
                    e.ErrorDescription = "The value for the Filter Weight must be within the range of 0 to 99";
                    isValid = false;
                }
            }
            // If the validation fails - set object into the exceptions dictionary/List

            if (!isValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] arrErrDesc = new string[this.BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(arrErrDesc, 0);
                    arrErrDesc[arrErrDesc.Length - 1] = e.ErrorDescription;

                    BrokenRuleList[this] = arrErrDesc;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            // A passing rule still overwrites the shared ErrorDescription set by an earlier
            // failing rule.
            e.ErrorDescription = "No Error !";
            return isValid;
        }
        #endregion
    }
}
