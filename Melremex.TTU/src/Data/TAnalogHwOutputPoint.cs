/*
 * Models an analog output hardware point: it reads its output type, secondary-control flag and
 * primary and secondary linear point sets from a smart value, writes them back when saved, and
 * checks them against range rules. Building from a smart value runs the base class loader first
 * and then this class's loader. Saving reaches SetHwConfigDataToSmartValue, which may first swap
 * in default point sets before the base writes the linear points. Validate fires the rule handlers
 * in the order they were subscribed. They share one event-args object and a BrokenRuleList
 * dictionary keyed by this point, and the base Validate chain turns that into the final status.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using TOPBase;
    using Melremex.TTU.Helper;

    /// <summary>
    /// Adds output type, secondary-control data and range validation on top of the analog base,
    /// whose LinearPointsImpl holds the primary points that these rules check.
    /// </summary>
    class TAnalogHwOutputPoint : TAnalogHwPointBase, IAnalogHwOutputPoint
    {
        /// <summary>
        /// Stays eUnknown until a parsable "type" entry is loaded or OutputType is set; while it is
        /// eUnknown the termination-type rule fails.
        /// </summary>
        private THwAnalogOutputType m_outputType = THwAnalogOutputType.eUnknown;
        /// <summary>
        /// Switches the validation rules and Refresh from the primary linear points to the
        /// secondary point set.
        /// </summary>
        private bool m_secondaryControl;
        private int m_secondaryDimension;
        /// <summary>
        /// Secondary point set; it is null until secondary control is loaded with "secondaryPts",
        /// switched on through the setter, or reset on save.
        /// </summary>
        private TSecondaryPoints m_secLinearPoints;

        /// <summary>
        /// Holds this class's rule handlers; Validate invokes them as one multicast delegate and
        /// discards the returned bool.
        /// </summary>
        internal override event ValidationHandlerDelegate validate;

        public TAnalogHwOutputPoint(string a_referenceUri, THwPoints a_hwPoints, TPointType a_pointType = TPointType.ePhysical)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            // Each constructor must subscribe the rules, or Validate finds no handlers and checks
            // nothing from this class.
            InitializeValidationRules();
        }

        public TAnalogHwOutputPoint(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.ePhysical)
            : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
            // Rules are subscribed before the config is read, so the order of these two calls has
            // no effect on the loaded values.
            InitializeValidationRules();
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        private void InitializeValidationRules()
        {
            this.validate += new ValidationHandlerDelegate(IsValidSensorRequestValues);
            this.validate += new ValidationHandlerDelegate(IsValidSensorOutputs);
            this.validate += new ValidationHandlerDelegate(IsValidTransducerLimts);
            this.validate += new ValidationHandlerDelegate(IsValidTransducerOutputs);
            this.validate += new ValidationHandlerDelegate(IsTransducerLimtLowLessThanHigh);
            this.validate += IsValidTerminationType;
        }

        private void UpdateConfigFromSmartValue(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            int type;
            // The value goes through ToString and TryParse, so a stored string such as "2" and a
            // boxed int 2 are both accepted; anything unparsable leaves the type unchanged.
            if (a_hwPointSV.Contains("type") && int.TryParse(a_hwPointSV.ConstituantSmartValues["type"].GetValue().ToString(), out type))
            {
                m_outputType = (THwAnalogOutputType)type;
            }

            if (a_hwPointSV.Contains("secondaryCtrl"))
            {
                m_secondaryControl = (bool)a_hwPointSV.ConstituantSmartValues["secondaryCtrl"].GetValue();
                // Linear points are refreshed only when the "secondaryCtrl" entry exists, whatever
                // its value.
                this.LinearPointsImpl.UpdateLinearPoints(a_hwPointSV.GetSmartValue("linearPts"));
            }

            // Create instance of Secondary Points obj
            if (SecondaryControl && a_hwPointSV.Contains("secondaryPts"))
            {
                // Secondary points are created only when the flag just loaded is true and the
                // entry exists; otherwise the field keeps its previous value.
                m_secLinearPoints = new TSecondaryPoints(this, a_hwPointSV.GetSmartValue("secondaryPts"));
            }
        }

        /// <summary>
        /// The base refresh updates the primary linear points first; the secondary set is refreshed
        /// only while secondary control is on.
        /// </summary>
        public override void Refresh(TSmartValue a_hwPointSV)
        {
            base.Refresh(a_hwPointSV);

            // A null smart value or secondary control being off ends the refresh after the base
            // step.
            if ((a_hwPointSV == null) || !(SecondaryControl))
            {
                return;
            }

            TSmartValue secondaryPointSV = a_hwPointSV.GetSmartValue("secondaryPts");
            m_secLinearPoints.UpdateSecondaryPoints(secondaryPointSV);
        }

        /// <summary>
        /// Writes this point's settings into the given smart value; only entries that already exist
        /// in it are written, so its shape is never extended.
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            // Update Linear Points
            if ((OutputType == THwAnalogOutputType.eUnknown) || (OutputType == THwAnalogOutputType.eDig))
            {
                // For unknown or digital output types, both point sets are replaced with fresh
                // defaults before the base call writes "linearPts", so the stored linear values
                // are reset.
                LinearPointsImpl = new TLinearPoints(this, THwInputType.eUnknown);
                m_secLinearPoints = new TSecondaryPoints(this);
            }

            // The base call writes the analog value, the linear points and the dimensionality
            // first; the entries below are written on top of that.
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);
            if (a_hwPointSV == null)
            {
                return;
            }

            if (a_hwPointSV.Contains("type"))
            {
                // The enum is stored as its integer value, the same form that
                // UpdateConfigFromSmartValue parses back.
                a_hwPointSV.ConstituantSmartValues["type"].SetValue(System.Convert.ToInt32(OutputType));
            }

            if (a_hwPointSV.Contains("secondaryCtrl"))
            {
                a_hwPointSV.ConstituantSmartValues["secondaryCtrl"].SetValue(SecondaryControl);

                if (SecondaryControl)
                {
                    if (a_hwPointSV.Contains("secondaryDimension"))
                    {
                        // Setting Secondary dimension value with Temperature Point always whenever Secondary Control set to true.
                        // Since there are no UI inputs from user.
                        int tempDimensionality = 6;
                        // The SecondaryDimension property is not read here, so any value set
                        // through it is not saved.
                        a_hwPointSV.ConstituantSmartValues["secondaryDimension"].SetValue(tempDimensionality);
                    }
                }
                else
                {
                    // A switched-off secondary control always stores a secondary dimension of 0.
                    a_hwPointSV.ConstituantSmartValues["secondaryDimension"].SetValue(0);
                }
            }

            if (a_hwPointSV.Contains("secondaryPts"))
            {
                if (m_secLinearPoints != null)
                {
                    // Skipped when no secondary set exists, which leaves the stored "secondaryPts"
                    // entry as it was.
                    m_secLinearPoints.SetHwConfigDataToSmartValue(a_hwPointSV.ConstituantSmartValues["secondaryPts"]);
                }
            }
        }

        // ***************************************************************************
        // This function is used to Reset a selected Hardware point when:
        // 1) there is a change in the Termination type by the user, in that case
        //    the Termination Type is passsed as a string object.
        // 2) there is a Change applied into the PendingList config XML.
        //    In this case, Recall this function with TerminationType value as empty
        // ***************************************************************************
        public override void ResetHwPoint(string a_terminationType)
        {
            // Builds the hardware URI by adding the fixed prefix only when it is missing, so a URI
            // that already has it is not prefixed twice.
            string actualHardwareURI = TPointUtilities.GetActualRefUri(this.ReferenceUri);
            if (actualHardwareURI.StartsWith("/evox") == false)
            {
                actualHardwareURI = "/evox" + actualHardwareURI;
            }
            // A fresh template smart value gives the replacement point default settings.
            TSmartValue hwPointSV = TSmartValueFactory.CreateSmartValue("melremex:uc400/analogHwOutput_v1/");
            IHardwarePointBase oldHwPoint = this.HardwarePoints.GetHwPoint(actualHardwareURI);
            // The replacement is built from the template, so its output type, flags and points
            // come only from the template defaults.
            THardwarePointBase analogOutpoint = new TAnalogHwOutputPoint(hwPointSV, this.HardwarePoints);
            // The replacement keeps this point's reference URI and is flagged Modified so that it
            // is saved.
            analogOutpoint.ReferenceUri = this.ReferenceUri;
            analogOutpoint.Modified = true;
            // The swap happens only when the old point is found in the list; otherwise the new
            // point is dropped. Remove then Add moves the point to the end of the list.
            if (this.HardwarePoints.HwPointList.Contains(oldHwPoint))
            {
                this.HardwarePoints.HwPointList.Remove(oldHwPoint);
                this.HardwarePoints.HwPointList.Add(analogOutpoint);
            }
        }

        #region Validation Routines

        /// <summary>
        /// Runs the rule handlers with one shared event-args object, then returns the base status;
        /// any exception is logged and reported as INCOMPLETE.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    ValidationEventArgs vArgs = new ValidationEventArgs();
                    // Handlers run in subscription order, and each one overwrites
                    // ErrorDescription, so afterwards it holds only the last handler's message.
                    validate(vArgs);
                }
                if (brokenRuleList != null)
                {
                    int ruleCount = brokenRuleList.Count;
                }
                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogHwOutputPoint.Validate: - {0}", ex.Message), Functions.Utilities.LogType.eDebug);
                return TStatus.INCOMPLETE;
            }
        }

        /// <summary>
        /// Fails only for an eUnknown output type, taking its message from a resource string; like
        /// the other rules, it appends the message to this point's entry.
        /// </summary>
        private bool IsValidTerminationType(ValidationEventArgs e)
        {
            bool isValid = true;

            if (this.OutputType == THwAnalogOutputType.eUnknown)
            {
                e.ErrorDescription = TPointUtilities.GetResourceString("HardwareTypeValidationMessage");
                isValid = false;
            }

            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    // Appends by copying into an array one slot longer; for example, an existing
                    // ["A"] becomes ["A", message].
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        /// <summary>
        /// Among the rules added in this class, this one runs first and clears BrokenRuleList, so
        /// the later rules append to an empty list; if it ran later, it would discard their
        /// messages.
        /// </summary>
        private bool IsValidSensorRequestValues(ValidationEventArgs e)
        {
            if (BrokenRuleList != null)
            {
                BrokenRuleList.Clear();
            }
            bool isValid = true;

            // Applies only to 4-20 mA and 0-10 V outputs; other types always pass.
            if (OutputType == THwAnalogOutputType.e4To20MA || OutputType == THwAnalogOutputType.e0To10V)
            {
                if (LinearPoints != null)
                {
                    // The bounds are inclusive: for example, X1 = 1000000 passes and X2 = -1000001
                    // fails.
                    if (LinearPoints.X1 < -1000000 || LinearPoints.X1 > 1000000 || LinearPoints.X2 < -1000000 || LinearPoints.X2 > 1000000)
                    {
                        e.ErrorDescription = "Sensor Request Low/High must be within the range of -1000000 to 1000000";
                        isValid = false;
                    }
                }
            }

            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        /// <summary>
        /// Checks the output ends Y1 and Y2 against the electrical range of the output type: 0 to
        /// 10 for 0-10 V and 0 to 20 for 4-20 mA. Other types pass.
        /// </summary>
        private bool IsValidSensorOutputs(ValidationEventArgs e)
        {
            bool isValid = true;

            /* Linear point validation*/
            if (OutputType == THwAnalogOutputType.e0To10V)
            {
                if (LinearPoints != null)
                {
                    // With secondary control on, the secondary set's outputs are checked instead
                    // of the primary ones; the outer null test is still on LinearPoints.
                    if (SecondaryControl)
                    {
                        // Inclusive bounds: for example, Y1 = 0 and Y2 = 10 pass, and Y2 = 10.5
                        // fails.
                        if (SecLinearPoints.Y1 < 0 || SecLinearPoints.Y1 > 10 || SecLinearPoints.Y2 < 0 || SecLinearPoints.Y2 > 10)
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            isValid = false;
                        }
                    }
                    else
                    {
                        if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 10 || LinearPoints.Y2 < 0 || LinearPoints.Y2 > 10)
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            isValid = false;
                        }
                    }
                }
            }
            else if (OutputType == THwAnalogOutputType.e4To20MA)
            {
                if (LinearPoints != null)
                {
                    if (SecondaryControl)
                    {
                        // The lower bound is 0 rather than 4, so for example Y1 = 2 passes and Y2
                        // = 21 fails.
                        if (SecLinearPoints.Y1 < 0 || SecLinearPoints.Y1 > 20 || SecLinearPoints.Y2 < 0 || SecLinearPoints.Y2 > 20)
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            isValid = false;
                        }
                    }
                    else
                    {
                        if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 20 || LinearPoints.Y2 < 0 || LinearPoints.Y2 > 20)
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            isValid = false;
                        }
                    }
                }
            }

            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        /// <summary>
        /// Checks the secondary input limits X1 and X2 against a pressure range chosen from the
        /// current pressure display unit; it runs only with secondary control on and a 0-10 V or
        /// 4-20 mA output.
        /// </summary>
        private bool IsValidTransducerLimts(ValidationEventArgs e)
        {
            bool isValid = true;

            /* Linear point validation*/
            if (SecondaryControl)
            {
                if ((OutputType == THwAnalogOutputType.e0To10V) || (OutputType == THwAnalogOutputType.e4To20MA))
                {   //added for V3 requirement for Analog Out enhanced
                    if (SecLinearPoints != null)
                    {
                        // The unit string is matched on "psi" first and then on "kPa"; any other
                        // display unit skips the check, so the rule passes.
                        if (TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.ePressure).Contains("psi") == true)
                        {
                            // In psi, for example, X1 = 0 and X2 = 50 pass, and X2 = 60 fails.
                            if (SecLinearPoints.X1 < 0 || SecLinearPoints.X1 > 50 || SecLinearPoints.X2 < 0 || SecLinearPoints.X2 > 50)
                            {
                                e.ErrorDescription = "The Transducer Limit Low/High Value Range is between 0 to 50 psi";
                                isValid = false;

                            }
                        }
                        else if (TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.ePressure).Contains("kPa") == true)
                        {
                            // The kPa bound of 344.7 is the same pressure as the 50 psi bound.
                            if (SecLinearPoints.X1 < 0 || SecLinearPoints.X1 > 344.7 || SecLinearPoints.X2 < 0 || SecLinearPoints.X2 > 344.7)
                            {
                                e.ErrorDescription = "The Transducer Limit Low/High Value Range is between 0 to 344.7 kPa";
                                isValid = false;

                            }
                        }
                    }
                }
            }
            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        /// <summary>
        /// Applies the same pressure ranges as IsValidTransducerLimts, but to the primary
        /// LinearPoints outputs Y1 and Y2 rather than the secondary points; it requires a secondary
        /// set to exist.
        /// </summary>
        private bool IsValidTransducerOutputs(ValidationEventArgs e)
        {
            bool isValid = true;

            /* Linear point validation*/
            if (SecondaryControl)
            {
                if ((OutputType == THwAnalogOutputType.e0To10V) || (OutputType == THwAnalogOutputType.e4To20MA))
                {    //added for V3 requirement for Analog Out enhanced
                    if (SecLinearPoints != null)
                    {
                        if (TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.ePressure).Contains("psi") == true)
                        {
                            // With psi display, for example, Y1 = 5 and Y2 = 45 pass, and Y1 = -1
                            // fails.
                            if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 50 || LinearPoints.Y2 < 0 || LinearPoints.Y2 > 50)
                            {
                                e.ErrorDescription = "The Transducer Output Low/High Value Range is between 0 to 50 psi";
                                isValid = false;
                            }
                        }
                        else if (TUnitsHelper.GetDisplayUnit(OPSupport.Dimensionality.ePressure).Contains("kPa") == true)
                        {
                            if (LinearPoints.Y1 < 0 || LinearPoints.Y1 > 344.7 || LinearPoints.Y2 < 0 || LinearPoints.Y2 > 344.7)
                            {
                                e.ErrorDescription = "The Transducer Output Low/High Value Range is between 0 to 344.7 kPa";
                                isValid = false;
                            }
                        }
                    }
                }
            }
            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        /// <summary>
        /// Requires the secondary low limit not to exceed the high one, under the same
        /// secondary-control and output-type conditions as the other transducer rules.
        /// </summary>
        private bool IsTransducerLimtLowLessThanHigh(ValidationEventArgs e)
        {
            bool isValid = true;

            /* Linear point validation*/
            if (SecondaryControl)
            {
                if ((OutputType == THwAnalogOutputType.e0To10V) || (OutputType == THwAnalogOutputType.e4To20MA))
                {   //added for V3 requirement for Analog Out enhanced
                    if (SecLinearPoints != null)
                    {
                        // Only a strictly greater low value fails: X1 = 30 and X2 = 20 fails,
                        // while X1 = X2 = 20 passes.
                        if (SecLinearPoints.X1 > SecLinearPoints.X2)
                        {
                            e.ErrorDescription = "Transducer Limit Low Value Should be less than its Transducer Limit High Value";
                            isValid = false;
                        }
                    }
                }
            }
            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        #endregion Validation Routines

        /// <summary>
        /// Always reports eOutput, whatever the output type.
        /// </summary>
        public override THwPointTypes HwPointType
        {
            get
            {
                return THwPointTypes.eOutput;
            }
        }

        #region V3 specific support

        /// <summary>
        /// [TSupports("BI", "binaryValue")]
        /// BooleanValue
        /// PV
        /// writable
        /// </summary>
        [TSupports("BI", "binaryValue")]
        public bool BinaryValue
        {
            get;
            set;
        }

        /// <summary>
        /// AnalogValue
        /// PV
        /// writable
        /// [TSupports("AI,MI", "rawValue")]
        /// </summary>
        [TSupports("AI,MI", "rawValue")]
        public double RawValue
        {
            get;
            set;
        }

        /// <summary>
        /// The setter marks the point Modified even when the new value equals the old one.
        /// </summary>
        public THwAnalogOutputType OutputType
        {
            get
            {
                return this.m_outputType;
            }
            set
            {
                this.m_outputType = value;

                Modified = true;
            }
        }

        /// <summary>
        /// Turning the flag on creates an empty secondary set if none exists; turning it off keeps
        /// the existing set, which is then ignored by the rules and by Refresh.
        /// </summary>
        public bool SecondaryControl
        {
            get
            {
                return this.m_secondaryControl;
            }
            set
            {
                m_secondaryControl = value;
                if (m_secondaryControl && SecLinearPoints == null)
                {
                    m_secLinearPoints = new TSecondaryPoints(this);
                }

                Modified = true;
            }
        }

        /// <summary>
        /// Read-only view of the secondary set; it can be null, which the transducer rules test
        /// before use.
        /// </summary>
        public ISecondaryPoints SecLinearPoints
        {
            get
            {
                return this.m_secLinearPoints;
            }
        }

        /// <summary>
        /// Marks the point Modified only when the value actually changes.
        /// </summary>
        public int SecondaryDimension
        {
            get
            {
                return m_secondaryDimension;
            }
            set
            {
                if (this.m_secondaryDimension != value)
                {
                    this.m_secondaryDimension = value;
                    Modified = true;
                }
            }
        }
        #endregion
    }
}
