/*
 * Extends a universal hardware input with output settings: an optional set of secondary linear
 * points, plus a PWM peak voltage and a pulse width kept as PWMFreqency together with PWMUnits.
 * The smart-value constructor and Refresh read these settings from a device smart value, and
 * SetHwConfigDataToSmartValue writes them back, marking the fields NotUsed where they don't apply.
 * Both constructors subscribe the voltage and pulse-width validators to the validate event, which
 * Validate raises after the base check. The validators append their messages to BrokenRuleList,
 * and any entry in that list turns the result into eVALIDATION_ERROR.
 */
using System.Collections.Generic;
using System.Globalization;
using Functions;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;


namespace Melremex.TTU.Data
{
	/// <summary>
	/// Summary description for TUniversalHwInputOutput
	/// </summary>
	internal class TUC600UniversalHwInputOutput : TUC600UniversalHwInput, IUC600UniversalHwInputOutput
	{

		/// <summary>
		/// Stays null until secondary control is switched on through the setter, a Refresh finds
		/// "secondaryPts", or the constructor loads "secondaryPts"; readers must check it for null.
		/// </summary>
		private TSecondaryPoints m_SecLinearPoints;
		/// <summary>
		/// The smart-value constructor assigns this field directly, so loading a saved value
		/// neither sets Modified nor creates secondary points.
		/// </summary>
		private bool m_SecondaryControl;

		/// <summary>
		/// Validate raises this multicast event with one shared ValidationEventArgs, so every
		/// handler sees and can overwrite the same ErrorDescription.
		/// </summary>
		internal override event THardwarePointBase.ValidationHandlerDelegate validate;


		/// <summary>
		/// Secondary linear points
		/// </summary>
		public ISecondaryPoints SecLinearPoints
		{
			get { return this.m_SecLinearPoints; }
		}

		/// <summary>
		/// Secondary linear points
		/// Must be used internal only!
		/// </summary>
		internal TSecondaryPoints SecLinearPointsImpl
		{
			get { return this.m_SecLinearPoints; }
			set { this.m_SecLinearPoints = value; }
		}

		/// <summary>
		/// Is Secondary control for this point
		/// </summary>
		public bool SecondaryControl
		{
			get
			{
				return  m_SecondaryControl;
			}
			set
			{
				m_SecondaryControl = value;

				// Switching on creates the points only once. Switching off keeps the existing
				// points, so turning control back on restores them.
				if (m_SecondaryControl == true)
				{
					if (this.SecLinearPoints == null)
					{
                        this.m_SecLinearPoints = new TSecondaryPoints(this);
					}
				}
				// Set on every assignment, even when the value is unchanged.
				Modified = true;
			}
		}

		/// <summary>
		/// Dimension of the secondary linear points
		/// </summary>
		public int SecondaryDimension {get; set;}

		/// <summary>
		/// universal PWM frequency
		/// </summary>
		public double PWMFreqency { get; set; }

		/// <summary>
		/// universal PWM peak voltage
		/// </summary>
		public TPWMUnitTypes PWMUnits { get; set; }

		/// <summary>
		/// universal PWM peak voltage
		/// </summary>
		public double PWMVoltage { get; set; }

		/// <summary>
		/// Is this universal input being used by an PWM point
		/// </summary>
		public override bool UsedByPWMType
		{
			get { return ConnectedSensorType == TUC600TUniversalHwType.PWM; }
		}


		#region New constructors

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_referenceUri"></param>
		/// <param name="a_hwPoints"></param>
		/// <param name="a_pointType"></param>
        public TUC600UniversalHwInputOutput(string a_referenceUri, 
            THwPoints a_hwPoints, TPointType a_pointType = TPointType.TTU_UC600OutputType)
            : base(a_referenceUri, a_hwPoints, a_pointType)
		{
			// Voltage is subscribed before frequency, so frequency runs last and its return value
			// is the one Validate receives.
			this.validate += OnIsValidPWMVoltage;
			this.validate += OnIsValidPWMFrequency;
		}
		#endregion


		#region Old constructors support

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_hwPointSV"></param>
		/// <param name="a_hwPoints"></param>
		/// <param name="a_pointType"></param>
        public TUC600UniversalHwInputOutput(TSmartValue a_hwPointSV, 
            IHwPoints a_hwPoints, TPointType a_pointType = TPointType.TTU_UC600OutputType)
            : base(a_hwPointSV, a_hwPoints, a_pointType)
		{
            this.validate += OnIsValidPWMVoltage;
            this.validate += OnIsValidPWMFrequency;

			#region secondary control related props update
			if (a_hwPointSV.Contains("secondaryCtrl"))
			{
				m_SecondaryControl = (bool)a_hwPointSV.ConstituantSmartValues["secondaryCtrl"].GetValue();
			}

			// This reads the field assigned just above; the getter has no side effects.
			if (SecondaryControl)
			{
				((TLinearPoints)this.LinearPoints).UpdateLinearPoints(a_hwPointSV.GetSmartValue("linearPts"));
				if (a_hwPointSV.Contains("secondaryPts"))
				{
					// When "secondaryPts" is absent, the points stay null until the setter or
					// Refresh creates them.
					this.m_SecLinearPoints = new TSecondaryPoints(this, a_hwPointSV.GetSmartValue("secondaryPts"));
				}
			}
			#endregion

			#region pwm voltage and frequency update
			if (a_hwPointSV.Contains("pwmVoltage"))
			{
				// InvariantCulture makes a textual value such as "7.5" parse the same way under
				// any locale.
				PWMVoltage = System.Convert.ToDouble(a_hwPointSV.ConstituantSmartValues["pwmVoltage"].GetValue(), CultureInfo.InvariantCulture);
			}

			if (a_hwPointSV.Contains("pwmFrequency"))
			{
				double pwmFreq = System.Convert.ToDouble(a_hwPointSV.ConstituantSmartValues["pwmFrequency"].GetValue(), CultureInfo.InvariantCulture);
				//load value as ms (everything is stored in ms and only converted to seconds if needed)
				if (pwmFreq < 1)
				{
					// The smart value holds seconds; values below 1 are taken as milliseconds. For
					// example, 0.25 becomes 250 ms and 5 stays 5 s.
					PWMFreqency = pwmFreq * 1000;
					PWMUnits = TPWMUnitTypes.Millisecond;
				}
				else
				{
					PWMFreqency = pwmFreq;
					PWMUnits = TPWMUnitTypes.Second;
				}
			}
			#endregion
		}
		#endregion


        /// <summary>
        /// Refresh actual point from smart value
        /// </summary>
        /// <param name="a_hwPointSV"></param>
		public override void Refresh(TSmartValue a_hwPointSV)
		{
            // The base refresh runs first; only the secondary points are handled here.
            base.Refresh(a_hwPointSV);
            if (a_hwPointSV != null)
            {
                //secondary point refresh
                if (m_SecondaryControl && a_hwPointSV.Contains("secondaryPts"))
                {
                    TSmartValue secPointSV = a_hwPointSV.GetSmartValue("secondaryPts");
                    // Covers secondary control that was switched on while "secondaryPts" was
                    // missing when the point was built.
                    if (m_SecLinearPoints == null)
                    {
                        m_SecLinearPoints = new TSecondaryPoints(this);
                    }
                    m_SecLinearPoints.UpdateSecondaryPoints(secPointSV);
                }
            }
		}

 
		#region Secondary Point Related
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            // The base writes its data first, so the values set below take precedence for the keys
            // they share.
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);
            //secondary control stuff
            if (a_hwPointSV != null)
            {
                if (a_hwPointSV.Contains("secondaryCtrl"))
                {
                    a_hwPointSV.ConstituantSmartValues["secondaryCtrl"].SetValue(this.SecondaryControl);
                    if (this.SecondaryControl)
                    {
                        if (a_hwPointSV.Contains("secondaryDimension"))
                        {
                            // The dimension written is the constant 6 whenever secondary control
                            // is on.
                            int dimension = 6;
                            a_hwPointSV.ConstituantSmartValues["secondaryDimension"].SetValue(dimension);
                        }
                    }
                    else
                    {
                        a_hwPointSV.ConstituantSmartValues["secondaryDimension"].SetValue(0);
                    }
                }

                if (a_hwPointSV.Contains("secondaryPts"))
                {
                    // The points are serialised only when they exist and control is on. Otherwise
                    // the four endpoints are marked NotUsed rather than given values.
                    if (this.m_SecLinearPoints != null && this.SecondaryControl)
                    {
                        this.m_SecLinearPoints.SetHwConfigDataToSmartValue(a_hwPointSV.ConstituantSmartValues["secondaryPts"]);
                    }
                    else
                    {
                        a_hwPointSV.ConstituantSmartValues["secondaryPts"].ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.NotUsed;
                        a_hwPointSV.ConstituantSmartValues["secondaryPts"].ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.NotUsed;
                        a_hwPointSV.ConstituantSmartValues["secondaryPts"].ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.NotUsed;
                        a_hwPointSV.ConstituantSmartValues["secondaryPts"].ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.NotUsed;
                    }
                }

                #region pwm voltage and frequency update
                // The PWM fields are written only for a PWM connection; for any other type they
                // are marked NotUsed.
                if (this.ConnectedSensorType == TUC600TUniversalHwType.PWM)
                {
                    if (a_hwPointSV.Contains("pwmVoltage"))
                    {
                        a_hwPointSV.ConstituantSmartValues["pwmVoltage"].SetValue(PWMVoltage);
                    }

                    if (a_hwPointSV.Contains("pwmFrequency"))
                    {
                        //save value as ms or s, different from controller, 
                        //store value as ms, always convert to ms if needed when read
                        double val = PWMFreqency;
                        if (PWMUnits == TPWMUnitTypes.Millisecond)
                        {
                            // This mirrors the constructor's below-1 rule, so values round-trip:
                            // 250 ms is saved as 0.25 and read back as 250 ms, and 30 s is saved
                            // as 30. The validator rejects 1000 ms or more, which would otherwise
                            // save as 1 and be read back as 1 s.
                            val /= 1000;
                        }
                        a_hwPointSV.ConstituantSmartValues["pwmFrequency"].SetValue(val);
                    }
                }
                else
                {
                    if (a_hwPointSV.Contains("pwmVoltage"))
                    {
                        a_hwPointSV.ConstituantSmartValues["pwmVoltage"].State = TSmartValue.TPropertyStatus.NotUsed;
                    }

                    if (a_hwPointSV.Contains("pwmFrequency"))
                    {
                        a_hwPointSV.ConstituantSmartValues["pwmFrequency"].State = TSmartValue.TPropertyStatus.NotUsed;
                    }

                }
                #endregion
            }
        }

        #endregion

		/// <summary>
		/// This function will return true if currently this input type is one that is available to PO.
		/// </summary>
		/// <returns></returns>
		public bool IsUsedbyOutputPoint()
		{
			bool retValue = false;
			// Analog output, binary output and PWM connections count as output uses; every other
			// sensor type returns false.
			if ((this.ConnectedSensorType == TUC600TUniversalHwType.AnalogOutput) ||
				(this.ConnectedSensorType == TUC600TUniversalHwType.BinaryOutput) ||
				(this.ConnectedSensorType == TUC600TUniversalHwType.PWM))
			{
				retValue = true;
			}

			return retValue;
		}


		/// <summary>
		/// Validates all hardware point objects. Uses the Validate
		/// methods of the respective objects..
		/// </summary>
		/// <returns></returns>
		public override TStatus Validate()
		{
			try
			{
				// When handlers are subscribed, as both constructors do, the base status is
				// replaced on the next step, and only BrokenRuleList carries base failures
				// forward.
				TStatus status = base.Validate();

				//evaluate the validation handlers
				if (this.validate != null)
				{
					// A multicast delegate with a return value yields only the last handler's
					// result. A voltage failure therefore still reaches the caller through the
					// BrokenRuleList check below.
					status = this.validate(new ValidationEventArgs()) == true ? TStatus.eOK : TStatus.eERR;
				}

				//if broke rules exist, some validation rules were broken
				if (this.brokenRuleList != null && this.brokenRuleList.Count > 0)
				{
					// Any entry in the list causes this, including one added by an earlier check
					// or by the base validation.
					status = TStatus.eVALIDATION_ERROR;
				}
				
				return status;
			}
			catch (System.Exception e)
			{
				// Any exception is logged and reported as a validation error rather than thrown.
				TPointUtilities.Log.writeLog(string.Format("TUniversalHwInput.Validate: - {0}", e.Message), Functions.Utilities.LogType.eERROR);
				return TStatus.eVALIDATION_ERROR;
			}
		}

		/// <summary>
		/// set to nearest PWM value
		/// </summary>
		/// <param name="a_pwmValue"></param>
		/// <param name="a_pwmUnit"></param>
		/// <returns></returns>
		public double NearestPWMValue(double a_pwmValue, TPWMUnitTypes a_pwmUnit)
		{
			// For a unit that is neither Millisecond nor Second, the result stays 0.
			double tempVal = 0.0;
			if (a_pwmUnit == TPWMUnitTypes.Millisecond)
			{
				if (a_pwmValue <= 999)
				{
					// Rounds down to a multiple of 12.5: 130 gives 125, and 999 gives 999 − 11.5 =
					// 987.5. Values above 999 are returned unchanged.
					tempVal = a_pwmValue - (a_pwmValue % 12.5);
				}
				else
				{
					tempVal = a_pwmValue;
				}
			}
			else if (a_pwmUnit == TPWMUnitTypes.Second)
			{
				// Rounds down to a multiple of 0.5; for example, 7.3 gives 7.
				tempVal = a_pwmValue - (a_pwmValue % 0.5);
			}

			return tempVal;
		}

		#region implementation of validate event handler

		private bool OnIsValidPWMVoltage(ValidationEventArgs e)
		{
			bool retValue = true;

			if (this.ConnectedSensorType == TUC600TUniversalHwType.PWM )
			{
				// Both ends are allowed: 0 and 10 pass, while 10.1 fails.
				if (this.PWMVoltage < 0.0 || this.PWMVoltage > 10.0)
				{
					e.ErrorDescription = "The value for the Peak Voltage must be within the range of 0 to 10";
					retValue = false;
				}
			}

			if (retValue == false)
			{
				if (this.BrokenRuleList.ContainsKey(this))
				{
					// The arrays have fixed length, so adding a message means copying into an
					// array one slot longer and storing it back under this point's key.
					string[] brokenRuleListArray = new string[this.BrokenRuleList[this].Length + 1];

					this.BrokenRuleList[this].CopyTo(brokenRuleListArray, 0);
					brokenRuleListArray[brokenRuleListArray.Length - 1] = e.ErrorDescription;

					this.BrokenRuleList[this] = brokenRuleListArray;
				}
				else
				{
					this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
				}

				return false;
			}
			else
			{
				// Because the event args are shared, a passing handler that runs later overwrites
				// an earlier failure's description. The message survives only in BrokenRuleList.
				e.ErrorDescription = "No Error !";
				return retValue;
			}
		}


		private bool OnIsValidPWMFrequency(ValidationEventArgs e)
		{
			bool retValue = true;

			if (this.ConnectedSensorType == TUC600TUniversalHwType.PWM)
			{
				if (PWMUnits == TPWMUnitTypes.Second)
				{
					// Seconds must be 1 to 60 inclusive.
					if (PWMFreqency < 1 || PWMFreqency > 60)
					{
						e.ErrorDescription = "The value for the Total Pulse width must be within the range of 1 to 60 seconds";

						retValue = false;
					}
				}
				else
				{
					// Milliseconds must be at least 12.5 and below 1000, so 999.9 passes and 1000
					// fails.
					if (PWMFreqency < 12.5 || PWMFreqency >= 1000)
					{
						e.ErrorDescription = "The value for the Total Pulse width must be within the range of 12.5 to 999 ms";

						retValue = false;
					}
				}
			}

			if (retValue == false)
			{
				if (this.BrokenRuleList.ContainsKey(this))
				{
					string[] brokenRuleListArray = new string[this.BrokenRuleList[this].Length + 1];

					this.BrokenRuleList[this].CopyTo(brokenRuleListArray, 0);
					brokenRuleListArray[brokenRuleListArray.Length - 1] = e.ErrorDescription;

					this.BrokenRuleList[this] = brokenRuleListArray;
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
				return retValue;
			}
		}
		#endregion
	}
}
