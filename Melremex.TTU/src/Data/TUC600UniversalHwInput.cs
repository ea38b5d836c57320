/*
 * Models a universal hardware input and converts between a stored hardware smart value and a
 * specific connected sensor type. Loading goes through the TSmartValue constructor. It reads the
 * device 'type' code, and for the generic thermistor or RTD codes it picks the known curve whose
 * four nonlinear coefficients all lie within 1% of the stored ones. Saving goes through
 * SetHwConfigDataToSmartValue, which folds the specific type back into the generic device code,
 * writes or resets the linear points and writes that curve's coefficient set. Both constructors
 * subscribe four validators to the validate event, and Validate raises that event before returning
 * the base result. The validators report failures by appending messages to a rule list keyed by
 * this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TObjectModel;
using Functions;
using System.Windows.Forms;
using System.Drawing.Design;
using TMetadata;
using OPSupport;
using System.Globalization;
using TOPBase;
using TOPKernel;
using TSmartValue = TObjectModel.TObjectMgr.TSmartValue;

namespace Melremex.TTU.Data
{
    internal class TUC600UniversalHwInput : TUniversalHwInputBase, IUC600UniversalHwInput
    {
        /// <summary>
        /// Starts as NotUsed, so an input built without a stored 'type' entry fails
        /// IsValidTerminationType until a sensor type is assigned.
        /// </summary>
        private TUC600TUniversalHwType m_ConnectedSensorType = TUC600TUniversalHwType.NotUsed;
        /// <summary>
        /// Coefficients A to D of the 2252 thermistor curve, compared against stored coefficients
        /// by GetUIDisplayThermistorType; each tolerance band is 1% of the target value itself.
        /// </summary>
        const double Thermistor2252_nlcA = 0.0014703247;
        const double Thermistor2252_nlcB = 0.000237864151;
        const double Thermistor2252_nlcC = 0.0;
        const double Thermistor2252_nlcD = 1.03216081E-07;

        // The following nlc values can be used to identify the 20K sensor
        const double Thermistor20k_nlcA = 0.00115238177;
        const double Thermistor20k_nlcB = 0.000213118226;
        const double Thermistor20k_nlcC = 0.0;
        const double Thermistor20k_nlcD = 9.37080529E-08;

        // The following nlc values can be used to identify the 100K sensor
        const double Thermistor100k_nlcA = 0.000611507276;
        const double Thermistor100k_nlcB = 0.000228416829;
        const double Thermistor100k_nlcC = 0.0;
        const double Thermistor100k_nlcD = 7.38942489E-08;

        // The following nlc values can be used to identify the 10K type III sensor
        const double Thermistor10k_typeIII_nlcA = 0.00103089097;
        const double Thermistor10k_typeIII_nlcB = 0.000238859997;
        const double Thermistor10k_typeIII_nlcC = 0.0;
        const double Thermistor10k_typeIII_nlcD = 1.57542004E-07;

        // The following nlc values can be used to identify the 10K sensor
        const double Thermistor10k_nlcA = 0.0011269884950241;
        const double Thermistor10k_nlcB = 0.000234448400868308;
        const double Thermistor10k_nlcC = 0.0;
        const double Thermistor10k_nlcD = 8.66209290506116E-08;

        // The following nlc values can be used to identify the RTD 375 1K sensor
        const double RTD375_1k_nlcA = -252.58974;
        const double RTD375_1k_nlcB = 0.243785873;
        /// <summary>
        /// Unlike the thermistor sets, every RTD set has a nonzero C, so C gets a real 1% band here
        /// instead of requiring an exact zero.
        /// </summary>
        const double RTD375_1k_nlcC = 7.77577E-06;
        const double RTD375_1k_nlcD = 1.03133E-09;

        // The following nlc values can be used to identify the RTD 385 1K sensor
        const double RTD385_1k_nlcA = -246.919998;
        const double RTD385_1k_nlcB = 0.238803595;
        const double RTD385_1k_nlcC = 7.32521585E-06;
        const double RTD385_1k_nlcD = 7.93957622E-10;

        // The following nlc values can be used to identify the RTD 672 1K sensor
        const double RTD672_1k_nlcA = -201.426697;
        const double RTD672_1k_nlcB = 0.238601193;
        const double RTD672_1k_nlcC = -4.10127504E-05;
        const double RTD672_1k_nlcD = 3.71165498E-09;

        // The following nlc values can be used to identify the RTD BALCO 1K sensor
        const double RTDBalco_1k_nlcA = -368.602386;
        const double RTDBalco_1k_nlcB = 0.571703374;
        const double RTDBalco_1k_nlcC = -0.000228817793;
        const double RTDBalco_1k_nlcD = 4.6851131E-08;

        /// <summary>
        /// Backing store for ReferencingSwPointType; the getter can overwrite it for pressure
        /// sensors.
        /// </summary>
        private TPointType m_swPointType;

        [TSupports("AI,MI", "mode")]
        public int Mode { get; set; }

        [TSupports("AI,MI", "rawValue")]
        public double RawValue { get; set; }

        public int PointType { get; set; }

        /// <summary>
        /// Declared as an override of the base event and raised in this class only by Validate;
        /// each handler reports its failure by appending its message to the rule list keyed by this
        /// instance.
        /// </summary>
        internal override event THardwarePointBase.ValidationHandlerDelegate validate;

        /// <summary>
        /// The validators use this point type to decide which linear-point axis is the sensor side
        /// and which is the output side.
        /// </summary>
        public override TPointType ReferencingSwPointType
        {
            get
            {
                // The getter stores PT_AI for the three pressure types. A value set earlier, for
                // example PT_MI, is therefore replaced on the first read while such a sensor is
                // connected, and it stays PT_AI even if the sensor type changes later.
                if (ConnectedSensorType == TUC600TUniversalHwType.Pressure4_20mA ||
                   ConnectedSensorType == TUC600TUniversalHwType.Pressure0_10V ||
                   ConnectedSensorType == TUC600TUniversalHwType.Pressure0_5V)
                {
                    m_swPointType = TPointType.PT_AI;
                }
                return m_swPointType;
            }
            set
            {
                m_swPointType = value;
            }
        }

        public INonLinearCoefficients NonLinearCoefficients { get; set; }

        /// <summary>
        /// Plain accessor with no range check, so it can hold any integer cast to the enum,
        /// including 255 from an unmatched curve.
        /// </summary>
        public TUC600TUniversalHwType ConnectedSensorType
        {
            get
            {
                return m_ConnectedSensorType;
            }
            set
            {
                m_ConnectedSensorType = value;
            }
        }

        #region Constructors

        /// <summary>
        /// Builds an input from a reference URI without reading stored configuration, so
        /// ConnectedSensorType stays NotUsed and no linear points are loaded here.
        /// </summary>
        public TUC600UniversalHwInput(string a_referenceUri, THwPoints a_hwPoints,
        TPointType a_pointType = default(TPointType))
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            // Handlers run in this order on each Validate call: sensor values, sensor outputs,
            // filter weight, termination type.
            this.validate += new ValidationHandlerDelegate(this.IsValidSensorValues);
            this.validate += new ValidationHandlerDelegate(this.IsValidSensorOutputValues);
            this.validate += new ValidationHandlerDelegate(this.IsValidFilterValue);
            this.validate += new ValidationHandlerDelegate(this.IsValidTerminationType);
        }

        /// <summary>
        /// Builds an input from a stored hardware smart value. It subscribes the same four
        /// validators, derives ConnectedSensorType from 'type' and, when present, from 'nlc', and
        /// loads linear points from 'linearPts'.
        /// </summary>
        public TUC600UniversalHwInput(TSmartValue a_hwPointSV, IHwPoints a_hwPoints,
    TPointType a_pointType = default(TPointType))
            : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
            this.validate += new ValidationHandlerDelegate(this.IsValidSensorValues);
            this.validate += new ValidationHandlerDelegate(this.IsValidSensorOutputValues);
            this.validate += new ValidationHandlerDelegate(this.IsValidFilterValue);
            this.validate += new ValidationHandlerDelegate(this.IsValidTerminationType);

            // Without a 'type' entry, ConnectedSensorType keeps its NotUsed default.
            if (a_hwPointSV.Contains("type"))
            {
                int connectedThermistorType;
                // If the 'type' text does not parse as an integer, TryParse leaves
                // connectedThermistorType at 0 and the nlc lookup is skipped, so the sensor type
                // becomes the enum value 0.
                if (Int32.TryParse(((object)a_hwPointSV.ConstituantSmartValues["type"].GetValue()).ToString(), out connectedThermistorType))
                {
                    // Only the generic Thermistor and RTD device codes are refined by curve
                    // matching. Any other code, or a thermistor or RTD code with no 'nlc' entry,
                    // is cast to TUC600TUniversalHwType unchanged.
                    if (a_hwPointSV.Contains("nlc"))
                    {
                        TSmartValue nlcSv = a_hwPointSV.GetSmartValue("nlc");
                        // The invariant culture makes a stored string such as "0.00147" parse the
                        // same way whatever the system locale's decimal separator is.
                        double nlc_A = Convert.ToDouble(((object)nlcSv.ConstituantSmartValues["A"].GetValue()), CultureInfo.InvariantCulture);
                        double nlc_B = Convert.ToDouble(((object)nlcSv.ConstituantSmartValues["B"].GetValue()), CultureInfo.InvariantCulture);
                        double nlc_C = Convert.ToDouble(((object)nlcSv.ConstituantSmartValues["C"].GetValue()), CultureInfo.InvariantCulture);
                        double nlc_D = Convert.ToDouble(((object)nlcSv.ConstituantSmartValues["D"].GetValue()), CultureInfo.InvariantCulture);
                        if (connectedThermistorType == Convert.ToInt32(TU600UniversalHwTypeDeviceValue.Thermistor))
                        {
                            // The generic thermistor code is replaced by the first matching
                            // thermistor curve's type.
                            connectedThermistorType = GetUIDisplayThermistorType(nlc_A, nlc_B, nlc_C, nlc_D);
                        }
                        else if (connectedThermistorType == Convert.ToInt32(TU600UniversalHwTypeDeviceValue.RTD))
                        {
                            // An RTD code with no matching curve becomes 255, the same fallback
                            // the thermistor lookup uses.
                            connectedThermistorType = GetUIDisplayRTDType(nlc_A, nlc_B, nlc_C, nlc_D);
                        }
                    }
                }
                m_ConnectedSensorType = (TUC600TUniversalHwType)connectedThermistorType;
            }

            // Linear points are loaded only when a 'linearPts' entry is stored; the range
            // validators skip their checks while LinearPoints is null.
            if (a_hwPointSV.Contains("linearPts"))
            {
                LinearPointsImpl = new TLinearPoints(this,
                    a_hwPointSV.GetSmartValue("linearPts"));
            }
        }

        /// <summary>
        /// Tests the known thermistor curves in a fixed order and returns the type of the first one
        /// that matches within 1% on every coefficient. For example, with A = 0.00147, B =
        /// 0.000238, C = 0.0 and D = 1.032E-07, the 2252 test passes: A is off by about 3.2E-07
        /// against a band of about 1.47E-05, so the result is Thermistor2252.
        /// </summary>
        private int GetUIDisplayThermistorType(double a_A, double a_B, double a_C, double a_D)
        {
            // 255 is returned when none of the five thermistor curves matches within 1%, and the
            // constructor then casts it straight to TUC600TUniversalHwType.
            int connectedThermistorType = 255; // fail safe default 0xFF

            // At most one thermistor curve can match, because no two A targets have overlapping
            // bands. The closest pair, 20k and 10k, are about 2.5E-05 apart, while their bands add
            // up to about 2.3E-05.
            if (IsCloseEnoughMatch(a_A, Thermistor2252_nlcA, a_B, Thermistor2252_nlcB, a_C, Thermistor2252_nlcC, a_D, Thermistor2252_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.Thermistor2252);
            }
            else if (IsCloseEnoughMatch(a_A, Thermistor20k_nlcA, a_B, Thermistor20k_nlcB, a_C, Thermistor20k_nlcC, a_D, Thermistor20k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.Thermistor20k);
            }
            else if (IsCloseEnoughMatch(a_A, Thermistor100k_nlcA, a_B, Thermistor100k_nlcB, a_C, Thermistor100k_nlcC, a_D, Thermistor100k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.Thermistor100k);
            }
            else if (IsCloseEnoughMatch(a_A, Thermistor10k_typeIII_nlcA, a_B, Thermistor10k_typeIII_nlcB, a_C, Thermistor10k_typeIII_nlcC, a_D, Thermistor10k_typeIII_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.Thermistor10kTypeIII);
            }
            else if (IsCloseEnoughMatch(a_A, Thermistor10k_nlcA, a_B, Thermistor10k_nlcB, a_C, Thermistor10k_nlcC, a_D, Thermistor10k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.Thermistor10k);
            }

            return connectedThermistorType;
        }

        /// <summary>
        /// Same first-match lookup over the four RTD curves. With A = -250.0 none matches: it is
        /// 2.59 from the RTD375 target, outside that band of about 2.53, and 3.08 from the RTD385
        /// target, outside its band of about 2.47, so the result is 255.
        /// </summary>
        private int GetUIDisplayRTDType(double a_A, double a_B, double a_C, double a_D)
        {
            int connectedThermistorType = 255; // fail safe default 0xFF

            if (IsCloseEnoughMatch(a_A, RTD375_1k_nlcA, a_B, RTD375_1k_nlcB, a_C, RTD375_1k_nlcC, a_D, RTD375_1k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.RTD375_1k);
            }
            else if (IsCloseEnoughMatch(a_A, RTD385_1k_nlcA, a_B, RTD385_1k_nlcB, a_C, RTD385_1k_nlcC, a_D, RTD385_1k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.RTD385_1k);
            }
            else if (IsCloseEnoughMatch(a_A, RTD672_1k_nlcA, a_B, RTD672_1k_nlcB, a_C, RTD672_1k_nlcC, a_D, RTD672_1k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.RTD672_1k);
            }
            else if (IsCloseEnoughMatch(a_A, RTDBalco_1k_nlcA, a_B, RTDBalco_1k_nlcB, a_C, RTDBalco_1k_nlcC, a_D, RTDBalco_1k_nlcD) == true)
            {
                connectedThermistorType = Convert.ToInt32(TUC600TUniversalHwType.RTDBalco_1k);
            }

            return connectedThermistorType;
        }

        /// <summary>
        /// Checks A, B, C and D in that order and returns false at the first pair whose absolute
        /// difference exceeds 1% of the absolute target. A difference exactly equal to the band
        /// still passes.
        /// </summary>
        private bool IsCloseEnoughMatch(double coefA, double targetCoefA, double coefB, double targetCoefB
            , double coefC, double targetCoefC, double coefD, double targetCoefD)
        {
            // Taking Math.Abs of the target keeps the band positive for the negative RTD A values;
            // for a target of -252.58974 the band is 2.5258974.
            double delta = Math.Abs(coefA - targetCoefA);
            double percentageOfTarget = 0.01 * Math.Abs(targetCoefA); // 1% of target
            if (delta > percentageOfTarget)
                return false;

            delta = Math.Abs(coefB - targetCoefB);
            percentageOfTarget = 0.01 * Math.Abs(targetCoefB); // 1% of target
            if (delta > percentageOfTarget)
                return false;

            // Every thermistor target has C = 0, so the tolerance here is 0 and only an exact 0.0
            // passes. Any nonzero C rejects all thermistor curves.
            delta = Math.Abs(coefC - targetCoefC);
            percentageOfTarget = 0.01 * Math.Abs(targetCoefC); // 1% of target
            if (delta > percentageOfTarget)
                return false;

            delta = Math.Abs(coefD - targetCoefD);
            percentageOfTarget = 0.01 * Math.Abs(targetCoefD); // 1% of target
            if (delta > percentageOfTarget)
                return false;

            return true;
        }

        /// <summary>
        /// Writes this input's configuration into a hardware smart value, the reverse of the
        /// smart-value constructor. The base data is written first, then 'type', the linear points
        /// and 'nlc', and each entry is written only if the smart value already contains it.
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            // Call the base class function first.
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);

            // Set the value of the particular 'type'
            if (a_hwPointSV.Contains("type"))
            {
                // The specific RTD and thermistor types listed here are written as the generic
                // device codes, which the constructor expands again by matching 'nlc'. Every other
                // type is written as its own enum value.
                if (ConnectedSensorType == TUC600TUniversalHwType.RTD375_1k ||
                    ConnectedSensorType == TUC600TUniversalHwType.RTD385_1k ||
                    ConnectedSensorType == TUC600TUniversalHwType.RTD672_1k ||
                    ConnectedSensorType == TUC600TUniversalHwType.RTDBalco_1k)
                {
                    a_hwPointSV.ConstituantSmartValues["type"].SetValue(TU600UniversalHwTypeDeviceValue.RTD);
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor2252 ||
                   ConnectedSensorType == TUC600TUniversalHwType.Thermistor20k ||
                   ConnectedSensorType == TUC600TUniversalHwType.Thermistor100k ||
                   ConnectedSensorType == TUC600TUniversalHwType.Thermistor10kTypeIII)
                {
                    a_hwPointSV.ConstituantSmartValues["type"].SetValue(TU600UniversalHwTypeDeviceValue.Thermistor);
                }
                else
                {
                    a_hwPointSV.ConstituantSmartValues["type"].SetValue(ConnectedSensorType);
                }
            }
            // A NotUsed input gets fresh linear points of input type Unused, replacing any loaded
            // ones. The step below then resets them rather than writing them, because NotUsed is
            // not one of the linear types.
            if (ConnectedSensorType == TUC600TUniversalHwType.NotUsed)
            {
                LinearPointsImpl = new TLinearPoints(this, THwInputType.Unused);
            }
            // Only resistance, universal voltage and current, current and pressure types write
            // their linear points into the stored entry.
            if (a_hwPointSV.Contains("linearPts"))
            {
                if (ConnectedSensorType == TUC600TUniversalHwType.Resistance ||
                    ConnectedSensorType == TUC600TUniversalHwType.Universal0_10 ||
                   ConnectedSensorType == TUC600TUniversalHwType.Universal4_20 ||
                    ConnectedSensorType == TUC600TUniversalHwType.Current0_20mA ||
                    ConnectedSensorType == TUC600TUniversalHwType.Pressure4_20mA ||
                    ConnectedSensorType == TUC600TUniversalHwType.Pressure0_10V ||
                    ConnectedSensorType == TUC600TUniversalHwType.Pressure0_5V)
                {
                    LinearPointsImpl.SetHwConfigDataToSmartValue(
                        a_hwPointSV.ConstituantSmartValues["linearPts"]);
                }
                else
                {
                    // Types without linear scaling, such as thermistors and RTDs, have their
                    // stored linear-point values reset instead of keeping earlier scaling.
                    LinearPointsImpl.ResetHwConfigValues(
                        a_hwPointSV.ConstituantSmartValues["linearPts"]);
                }
            }

            // Each known curve writes its four coefficients and returns; any other type marks all
            // four entries Undefined. Some written strings differ slightly from the matching
            // constants, but every one lies within the 1% band IsCloseEnoughMatch uses, so a
            // reload maps each written set back to the same type.
            if (a_hwPointSV.Contains("nlc"))
            {
                TSmartValue nlcSv = a_hwPointSV.ConstituantSmartValues["nlc"];
                // Thermistor10k is written here and is among the curves recognised on load, so
                // a reload maps it back to Thermistor10k.
                if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor10k)
                {
                    // Arguments go in the order D, C, B, A to match SetHwNLCoefficients; passing
                    // them as A to D would store 8.66E-08 as A.
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("8.66209290506116E-08", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.0", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.000234448400868308", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.0011269884950241", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor10kTypeIII)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("1.57542E-07", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.0", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.00023886", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.001030891", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.RTD375_1k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("0.00000000103133", CultureInfo.InvariantCulture),
                                                       Convert.ToDouble("0.00000777577", CultureInfo.InvariantCulture),
                                                       Convert.ToDouble(" 0.243785873", CultureInfo.InvariantCulture),
                                                       Convert.ToDouble("-252.589740", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.RTD385_1k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("0.0000000007939576", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("0.000007325216", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("0.2388036", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("-246.92", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.RTD672_1k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("0.000000003711655", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("-0.00004101275", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("0.2386012", CultureInfo.InvariantCulture),
                                                    Convert.ToDouble("-201.4267", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.RTDBalco_1k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("0.00000004685113", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("-0.0002288178", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("0.5717034", CultureInfo.InvariantCulture),
                                                        Convert.ToDouble("-368.6024", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor2252)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("1.03216083607676E-07", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.0", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.000237864145468106", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.0014703247420102", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor20k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("9.37080543540889E-08", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.0", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.000213118230609769", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.00115238173286864", CultureInfo.InvariantCulture));
                    return;
                }
                else if (ConnectedSensorType == TUC600TUniversalHwType.Thermistor100k)
                {
                    SetHwNLCoefficients(nlcSv, Convert.ToDouble("7.38942515054613E-08", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.0", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.000228416824399428", CultureInfo.InvariantCulture),
                                                      Convert.ToDouble("0.000611507271700945", CultureInfo.InvariantCulture));
                    return;
                }
                else
                {
                    // Unrecognised types leave the coefficient entries present but mark them
                    // Undefined.
                    ResetHwNLCoefficients(nlcSv);
                    return;
                }
            }
        }

        /// <summary>
        /// Writes into whichever of the 'A' to 'D' entries exist and skips missing ones without
        /// error. The parameters run D, C, B, A, the reverse of the entry names.
        /// </summary>
        private void SetHwNLCoefficients(TSmartValue a_nlcSv, double a_D, double a_C, double a_B, double a_A)
        {
            if (a_nlcSv.Contains("A"))
            {
                a_nlcSv.ConstituantSmartValues["A"].SetValue(a_A);
            }
            if (a_nlcSv.Contains("B"))
            {
                a_nlcSv.ConstituantSmartValues["B"].SetValue(a_B);
            }
            if (a_nlcSv.Contains("C"))
            {
                a_nlcSv.ConstituantSmartValues["C"].SetValue(a_C);
            }
            if (a_nlcSv.Contains("D"))
            {
                a_nlcSv.ConstituantSmartValues["D"].SetValue(a_D);
            }
        }

        /// <summary>
        /// Marks each existing 'A' to 'D' entry Undefined through its State property.
        /// </summary>
        private void ResetHwNLCoefficients(TSmartValue a_nlcSv)
        {
            if (a_nlcSv.Contains("A"))
            {
                a_nlcSv.ConstituantSmartValues["A"].State = TSmartValue.TPropertyStatus.Undefined;
            }
            if (a_nlcSv.Contains("B"))
            {
                a_nlcSv.ConstituantSmartValues["B"].State = TSmartValue.TPropertyStatus.Undefined;
            }
            if (a_nlcSv.Contains("C"))
            {
                a_nlcSv.ConstituantSmartValues["C"].State = TSmartValue.TPropertyStatus.Undefined;
            }
            if (a_nlcSv.Contains("D"))
            {
                a_nlcSv.ConstituantSmartValues["D"].State = TSmartValue.TPropertyStatus.Undefined;
            }
        }

        #endregion

        /// <summary>
        /// Raises the validate event, then returns the base result. An exception from any handler
        /// skips the remaining handlers and the base check, is logged as a warning and yields
        /// BADARG. A handler that returns false stops neither the other handlers nor the base call.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    // All handlers in one raise share this single ValidationEventArgs, so each
                    // overwrites ErrorDescription and only the last handler's text remains; that
                    // text is "No Error !" when the last handler passes.
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(string.Format(
                    "TUniversalHwInput.Validate: - {0}", e.Message), Functions.Utilities.LogType.WARN);
                return TStatus.BADARG; // the validation failed due to invalid arguments
            }
        }

        /// <summary>
        /// Returns true at once, adding nothing, for TIMCPressureHwInputPoint instances and
        /// differential-pressure point types. Otherwise it rejects NotUsed and NotUsedZero with the
        /// localized HardwareTypeValidationMessage.
        /// </summary>
        private bool IsValidTerminationType(ValidationEventArgs e)
        {
            bool retVal = true;
            if ((this is TIMCPressureHwInputPoint) || (this.ReferencingSwPointType == TPointType.PT_DIFFP)) { return true; }

            if (this.ConnectedSensorType == TUC600TUniversalHwType.NotUsed || ConnectedSensorType.Equals(TUC600TUniversalHwType.NotUsedZero))
            {
                e.ErrorDescription = TPointUtilities.GetResourceString("HardwareTypeValidationMessage");
                retVal = false;
            }
            if (!retVal)
            {
                // Appends rather than replaces: the existing array for this instance is copied
                // into one that is one slot longer, with the new message last. Two earlier
                // messages therefore become three.
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] tempMsgArr = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempMsgArr, 0);
                    tempMsgArr[tempMsgArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempMsgArr;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
                return retVal;
            }
        }

        /// <summary>
        /// Clears the shared rule list before checking, which is why it is subscribed first. If it
        /// ran later it would erase messages the earlier handlers had just added.
        /// </summary>
        private bool IsValidSensorValues(ValidationEventArgs e)
        {
            if (this.BrokenRuleList != null)
            {
                this.BrokenRuleList.Clear();
            }
            bool retVal = true;
            if (this.LinearPoints != null)
            {
                // For AI and MI point types the sensor side is X; for every other point type the
                // axes swap and Y is checked. Bounds are inclusive, so X1 = 1000000 passes and
                // 1000000.5 fails.
                if (ReferencingSwPointType == TPointType.PT_AI || ReferencingSwPointType == TPointType.PT_MI)
                {
                    if (this.LinearPoints.X1 < -1000000 || this.LinearPoints.X1 > 1000000 ||
                    this.LinearPoints.X2 < -1000000 || this.LinearPoints.X2 > 1000000)
                    {
                        e.ErrorDescription = "Sensor Value Low/High must be within the range of -1000000 to 1000000";
                        retVal = false;
                    }
                }
                else
                {
                    if (this.LinearPoints.Y1 < -1000000 || this.LinearPoints.Y1 > 1000000 ||
                    this.LinearPoints.Y2 < -1000000 || this.LinearPoints.Y2 > 1000000)
                    {
                        e.ErrorDescription = "Sensor Value Low/High must be within the range of -1000000 to 1000000";
                        retVal = false;
                    }
                }
            }

            if (!retVal)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] tempMsgArr = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempMsgArr, 0);
                    tempMsgArr[tempMsgArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempMsgArr;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
                return retVal;
            }
        }

        /// <summary>
        /// Checks the output side of the linear scaling against a range chosen by sensor type: 0 to
        /// 100000 for Resistance, 0 to 20 for Current0_20mA and Pressure4_20mA, and 0 to 10 for
        /// Universal0_10 and Pressure0_10V. Other sensor types pass unchecked.
        /// </summary>
        private bool IsValidSensorOutputValues(ValidationEventArgs e)
        {
            bool retVal = true;
            if (this.ConnectedSensorType == TUC600TUniversalHwType.Resistance)
            {
                if (this.LinearPoints != null)
                {
                    // The axis choice mirrors IsValidSensorValues: for AI and MI the output side
                    // is Y, otherwise X. For example, Y2 = 120000 fails on an AI point but is not
                    // checked here on other point types.
                    if (ReferencingSwPointType == TPointType.PT_AI || ReferencingSwPointType == TPointType.PT_MI)
                    {
                        if (this.LinearPoints.Y1 < 0 || this.LinearPoints.Y1 > 100000 ||
                        this.LinearPoints.Y2 < 0 || this.LinearPoints.Y2 > 100000)
                        {
                            e.ErrorDescription = "The Valid Resistance Range is between 0 to 100000";
                            retVal = false;
                        }
                    }
                    else
                    {
                        if (this.LinearPoints.X1 < 0 || this.LinearPoints.X1 > 100000 ||
                        this.LinearPoints.X2 < 0 || this.LinearPoints.X2 > 100000)
                        {
                            e.ErrorDescription = "The Valid Resistance Range is between 0 to 100000";
                            retVal = false;
                        }
                    }
                }
            }
            else if ((this.ConnectedSensorType == TUC600TUniversalHwType.Current0_20mA) ||
                    (this.ConnectedSensorType == TUC600TUniversalHwType.Pressure4_20mA))
            {
                if (this.LinearPoints != null)
                {
                    // Secondary control is read through whichever of the two input-output
                    // interfaces this instance implements, and is false when it implements
                    // neither.
                    bool isSecondaryControl = (this is IIMCUniversalHwInputOutput) ? ((IIMCUniversalHwInputOutput)this).SecondaryControl :
                        (this is IUC600UniversalHwInputOutput) ? ((IUC600UniversalHwInputOutput)this).SecondaryControl :
                        false;

                    // With secondary control on, only the secondary points' Y values are checked,
                    // and a null secondary set passes. LinearPoints must still be non-null to
                    // reach this branch, but its own values are not range-checked.
                    if (isSecondaryControl)
                    {
                        ISecondaryPoints sp = (this is IIMCUniversalHwInputOutput) ? ((IIMCUniversalHwInputOutput)this).SecLinearPoints :
                            (this is IUC600UniversalHwInputOutput) ? ((IUC600UniversalHwInputOutput)this).SecLinearPoints : null;

                        // Example: secondary Y1 = 4 and Y2 = 21 fails because Y2 exceeds 20, while
                        // Y1 = 0 and Y2 = 20 passes because both bounds are inclusive.
                        if ((sp != null) && (sp.Y1 < 0 || sp.Y1 > 20 || sp.Y2 < 0 || sp.Y2 > 20))
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            retVal = false;
                        }
                    }
                    else if (ReferencingSwPointType == TPointType.PT_AI || ReferencingSwPointType == TPointType.PT_MI)
                    {
                        if (this.LinearPoints.Y1 < 0 || this.LinearPoints.Y1 > 20 ||
                        this.LinearPoints.Y2 < 0 || this.LinearPoints.Y2 > 20)
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            retVal = false;
                        }
                    }
                    else
                    {
                        if (this.LinearPoints.X1 < 0 || this.LinearPoints.X1 > 20 ||
                        this.LinearPoints.X2 < 0 || this.LinearPoints.X2 > 20)
                        {
                            e.ErrorDescription = "The Valid Output Current Range is between 0 to 20";
                            retVal = false;
                        }
                    }
                }
            }
            else if ((this.ConnectedSensorType == TUC600TUniversalHwType.Universal0_10) ||
                    (this.ConnectedSensorType == TUC600TUniversalHwType.Pressure0_10V))
            {
                if (this.LinearPoints != null)
                {
                    bool isSecondaryControl = (this is IIMCUniversalHwInputOutput) ? ((IIMCUniversalHwInputOutput)this).SecondaryControl :
                        (this is IUC600UniversalHwInputOutput) ? ((IUC600UniversalHwInputOutput)this).SecondaryControl :
                        false;

                    if (isSecondaryControl)
                    {
                        ISecondaryPoints sp = (this is IIMCUniversalHwInputOutput) ? ((IIMCUniversalHwInputOutput)this).SecLinearPoints :
                            (this is IUC600UniversalHwInputOutput) ? ((IUC600UniversalHwInputOutput)this).SecLinearPoints : null;

                        if ((sp != null) && (sp.Y1 < 0 || sp.Y1 > 10 || sp.Y2 < 0 || sp.Y2 > 10))
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            retVal = false;
                        }
                    }
                    else if (ReferencingSwPointType == TPointType.PT_AI || ReferencingSwPointType == TPointType.PT_MI)
                    {
                        if (this.LinearPoints.Y1 < 0 || this.LinearPoints.Y1 > 10 ||
                        this.LinearPoints.Y2 < 0 || this.LinearPoints.Y2 > 10)
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            retVal = false;
                        }
                    }
                    else
                    {
                        if (this.LinearPoints.X1 < 0 || this.LinearPoints.X1 > 10 ||
                        this.LinearPoints.X2 < 0 || this.LinearPoints.X2 > 10)
                        {
                            e.ErrorDescription = "The Valid Output Voltage Range is between 0 to 10";
                            retVal = false;
                        }
                    }
                }
            }

            if (!retVal)
            {
                if (brokenRuleList.ContainsKey(this))
                {
                    string[] tempMsgArr = new String[brokenRuleList[this].Length + 1];
                    brokenRuleList[this].CopyTo(tempMsgArr, 0);
                    tempMsgArr[tempMsgArr.Length - 1] = e.ErrorDescription;
                    brokenRuleList[this] = tempMsgArr;
                }
                else
                {
                    brokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
                return retVal;
            }
        }

        /// <summary>
        /// Filter weight must lie in 0 to 99 inclusive, so 99 passes and 100 fails; this check runs
        /// for every sensor type.
        /// </summary>
        private bool IsValidFilterValue(ValidationEventArgs e)
        {
            bool retVal = true;
            if (this.Filter < 0 || this.Filter > 99)
            {
                e.ErrorDescription = "The value for the Filter Weight must be within the range of 0 to 99";
                retVal = false;
            }

            if (!retVal)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] tempMsgArr = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempMsgArr, 0);
                    tempMsgArr[tempMsgArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempMsgArr;
                }
                else
                {
                    BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }

                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
                return retVal;
            }
        }
    }
}
