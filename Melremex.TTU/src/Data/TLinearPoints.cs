/*
 * Holds the two calibration points (X1, Y1) and (X2, Y2) of one hardware point and moves them
 * between that point's TSmartValue and this object. UpdateLinearPoints reads the x1, x2, y1 and y2
 * constituents into the fields, converting them with TUnitsHelper.GetValueForDisplay, and
 * SetHwConfigDataToSmartValue writes them back through GetValueForDevice. Which axis is converted,
 * and with which unit, depends on the parent's runtime type, its dimensionality and its
 * SecondaryControl flag. For exponential-curve parents, both transfers first divide one axis by
 * SCALING_FACTOR_KILO and multiply it again at the end, so the stored coordinates on that axis are
 * the smart-value figures times that factor. Changes made through the four properties mark the
 * parent point as modified.
 */
using System;
using System.Globalization;
using Melremex.TTU.Helper;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Represents linear point support interface
    /// </summary>
    internal class TLinearPoints : ILinearPoints
    {
        /// <summary>
        /// parent pt, which linear points belongs to
        /// </summary>
        private readonly IHardwarePointBase m_parentHwPoint;
 
        /// <summary>
        /// x1 coordinates
        /// </summary>
        private double m_x1;
 
        /// <summary>
        /// y1 coordinates
        /// </summary>
        private double m_y1;
 
        /// <summary>
        /// x2 coordinates
        /// </summary>
        private double m_x2;
 
        /// <summary>
        /// y2 coordinates
        /// </summary>
        private double m_y2;

        /// <summary>
        /// Gets or sets X1 coordinate
        /// </summary>
        public double X1
        {
            // Returns the stored field as is, so for scaled parents this is the value times
            // SCALING_FACTOR_KILO, not the smart-value figure.
            get { return m_x1; }
            set
            {
                // The comparison is exact. Assigning an identical value leaves the parent's
                // Modified flag alone, while any other value sets it, even one that differs only
                // by floating-point rounding.
                if (m_x1 == value)
                {
                    return;
                }
                m_x1 = value;
                // This class only ever sets the flag to true. The scaling helpers assign through
                // these setters too, so a load or save that rescales a non-zero value also raises
                // the flag.
                m_parentHwPoint.Modified = true;
            }
        }
 
        /// <summary>
        /// Gets or sets Y1 coordinate
        /// </summary>
        public double Y1
        {
            get { return m_y1; }
            set
            {
                // Same guard as X1: the parent is flagged only when Y1 actually changes.
                if (m_y1 == value)
                {
                    return;
                }
                m_y1 = value;
                m_parentHwPoint.Modified = true;
            }
        }
 
        /// <summary>
        /// Gets or sets X2 coordinate
        /// </summary>
        public double X2
        {
            get { return m_x2; }
            set
            {
                // Same guard as X1: the parent is flagged only when X2 actually changes.
                if (m_x2 == value)
                {
                    return;
                }
                m_x2 = value;
                m_parentHwPoint.Modified = true;
            }
        }
 
        /// <summary>
        /// Gets or sets Y2 coordinate
        /// </summary>
        public double Y2
        {
            get { return m_y2; }
            set
            {
                // The test is written the other way round from the other three setters but behaves
                // the same: an equal value neither writes the field nor flags the parent.
                if (m_y2 != value)
                {
                    m_y2 = value;
                    m_parentHwPoint.Modified = true;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TLinearPoints" /> class.
        /// </summary>
        /// <param name="a_hwPoint">hw pt</param>
        public TLinearPoints(THardwarePointBase a_hwPoint)
        {
            // Fields keep their 0.0 defaults until something sets them. The parent reference is
            // readonly, so every later type test in this class sees the same point for the
            // object's whole life.
            m_parentHwPoint = a_hwPoint;
        }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="TLinearPoints"/> class.
        /// </summary>
        /// <param name="a_hwPoint">hw pt</param>
        /// <param name="a_linearPtSV">linear pts smart value</param>
        public TLinearPoints(THardwarePointBase a_hwPoint, TSmartValue a_linearPtSV) : this(a_hwPoint)
        {
            // Initial values therefore go through the same display conversion and scaling as a
            // later reload. The scaling step reads the parent's LinearPoints property, so its
            // result depends on whether the parent already holds a LinearPoints object at this
            // moment.
            UpdateLinearPoints(a_linearPtSV);
        }

        /// <summary>
        /// Update linear points data
        /// </summary>
        /// <param name="a_linearPtSV">linear smart value</param>
        public void UpdateLinearPoints(TSmartValue a_linearPtSV)
        {
            // A null smart value is a no-op: no field changes, no scaling runs and the parent is
            // not flagged.
            if (null == a_linearPtSV)
            {
                return;
            }

            double value;
            // Stays 0 when the parent does not implement IDimensionality, and 0 is then what
            // TUnitsHelper receives for every dimensionality-based conversion.
            int dimenstionality = 0;
            // Taken from SecondaryControl on the three parent kinds that expose it. Every other
            // parent counts as not I4, so the I4Percentage branches below never apply to it.
            bool isI4Point = false;

            // These tests run in a fixed order and the first match wins, so a parent matching
            // several types only reads SecondaryControl from the first.
            if (m_parentHwPoint is TAnalogHwOutputPoint)
            {
                isI4Point = ((TAnalogHwOutputPoint)m_parentHwPoint).SecondaryControl;
            }
            else if (m_parentHwPoint is TIMCHwInput)
            {
                isI4Point = ((TIMCHwInput)m_parentHwPoint).SecondaryControl;
            }
            else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                isI4Point = ((IUC600UniversalHwInputOutput)m_parentHwPoint).SecondaryControl;
            }

            if (m_parentHwPoint is IDimensionality)
            {
                dimenstionality = ((IDimensionality)m_parentHwPoint).Dimensionality;
            }
            // Brings the current fields back to unscaled form before loading. A key missing from
            // the smart value then keeps its old value once ScaleUpLinearPts multiplies it again
            // at the end, while keys that are present get replaced and then scaled up.
            ScaleDownLinerPts();

            // Each coordinate is loaded only when its key exists, so a smart value that holds only
            // x1 and y1 leaves X2 and Y2 as they were.
            if (a_linearPtSV.Contains("x1"))
            {
                // The value is parsed from its string form with NumberStyles.Any and the invariant
                // culture, so "1,234.5" gives 1234.5. If parsing fails, the field is left
                // unchanged and no error is raised.
                if (Double.TryParse(a_linearPtSV.ConstituantSmartValues["x1"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    double x1Val = value;

                    // X is converted for display only on output-side parents: analog outputs, IMC
                    // points of type AnalogHwOutput and UC600 points used by an output point. For
                    // inputs the raw value is kept.
                    if (m_parentHwPoint is TAnalogHwOutputPoint)
                    {
                        x1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    else if (m_parentHwPoint is TIMCHwInput)
                    {
                        if (((TIMCHwInput)m_parentHwPoint).PointType == (int)TIMCPointType.AnalogHwOutput)
                        {
                            x1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
                    {
                        if (((IUC600UniversalHwInputOutput)m_parentHwPoint).IsUsedbyOutputPoint())
                        {
                            x1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    // Writing the field directly, instead of the X1 property, keeps the load
                    // itself from flagging the parent. Only the scaling steps around it go through
                    // the setters.
                    m_x1 = x1Val;
                }
            }
            // Same handling as x1: output-side parents get the display conversion and all others
            // keep the parsed value.
            if (a_linearPtSV.Contains("x2"))
            {
                if (Double.TryParse(a_linearPtSV.ConstituantSmartValues["x2"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    double x2Val = value;
                    if (m_parentHwPoint is TAnalogHwOutputPoint)
                    {
                        x2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    else if (m_parentHwPoint is TIMCHwInput)
                    {
                        if (((TIMCHwInput)m_parentHwPoint).PointType == (int)TIMCPointType.AnalogHwOutput)
                        {
                            x2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
                    {
                        if (((IUC600UniversalHwInputOutput)m_parentHwPoint).IsUsedbyOutputPoint())
                        {
                            x2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    m_x2 = x2Val;
                }
            }
            // On the Y axis, inputs are converted by the parent's dimensionality. Outputs are
            // converted only when they are I4 points, and then with the I4Percentage unit instead
            // of the dimensionality.
            if (a_linearPtSV.Contains("y1"))
            {
                if (Double.TryParse(a_linearPtSV.ConstituantSmartValues["y1"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    double y1Val = value;
                    // Analog hardware inputs are tested first, so such a parent always takes the
                    // dimensionality conversion and skips the later branches of this chain.
                    if (m_parentHwPoint is TAnalogHwInputPoint)
                    {
                        y1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    else if (m_parentHwPoint is TAnalogHwOutputPoint)
                    {
                        // A plain analog output (not I4) keeps the parsed Y value unconverted.
                        if (isI4Point)
                        {
                            y1Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
                    {
                        // A UC600 universal point acts as an output when it is used by an output
                        // point, and is then converted only if it is I4. Otherwise it is treated
                        // as an input and converted by dimensionality.
                        if (((IUC600UniversalHwInputOutput)m_parentHwPoint).IsUsedbyOutputPoint())
                        {
                            if (isI4Point)
                            {
                                y1Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                            }
                        }
                        else
                        {
                            y1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInput)
                    {
                        y1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    else if (m_parentHwPoint is TIMCHwInput)
                    {
                        // Example: an IMC point of type AnalogHwInput with SecondaryControl true
                        // is converted with I4Percentage, and with SecondaryControl false it is
                        // converted by dimensionality. An AnalogHwOutput point is converted only
                        // when I4, and any other IMC point type keeps the raw value.
                        TIMCHwInput timcHwInput = (TIMCHwInput)m_parentHwPoint;
                        if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwInput
                            && isI4Point)
                        {
                            y1Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                        }
                        else if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwInput)
                        {
                            y1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                        // This is a separate if, not part of the chain above. It cannot overlap
                        // the input branches because PointType holds a single value.
                        if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwOutput)
                        {
                            if (isI4Point)
                            {
                                y1Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                            }
                        }
                    }
                    else if (m_parentHwPoint is TUniversalHwInput)
                    {
                        y1Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }

                    // Stored directly, as with X, so only the surrounding scaling can raise the
                    // parent's Modified flag.
                    m_y1 = y1Val;
                }
            }
            if (a_linearPtSV.Contains("y2"))
            {
                if (Double.TryParse(a_linearPtSV.ConstituantSmartValues["y2"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    double y2Val = value;
                    // Unlike the y1 block, this test stands apart from the chain that follows. A
                    // TAnalogHwInputPoint parent is converted here and is then still tested
                    // against the remaining branches below.
                    if (m_parentHwPoint is TAnalogHwInputPoint)
                    {
                        y2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    if (m_parentHwPoint is TAnalogHwOutputPoint)
                    {
                        if (isI4Point)
                        {
                            y2Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
                    {
                        if (((IUC600UniversalHwInputOutput)m_parentHwPoint).IsUsedbyOutputPoint())
                        {
                            if (isI4Point)
                            {
                                y2Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                            }
                        }
                        else
                        {
                            y2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                    }
                    else if (m_parentHwPoint is IUC600UniversalHwInput)
                    {
                        y2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    else if (m_parentHwPoint is TIMCHwInput)
                    {
                        // Same IMC rules as for y1: I4 analog inputs use I4Percentage, other
                        // analog inputs use dimensionality, and analog outputs are converted only
                        // when I4.
                        TIMCHwInput timcHwInput = (TIMCHwInput)m_parentHwPoint;
                        if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwInput
                            && isI4Point)
                        {
                            y2Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                        }
                        else if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwInput)
                        {
                            y2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                        }
                        if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwOutput)
                        {
                            if (isI4Point)
                            {
                                y2Val = TUnitsHelper.GetValueForDisplay((int)TUnitType.I4Percentage, value);
                            }
                        }
                    }
                    else if (m_parentHwPoint is TUniversalHwInput)
                    {
                        y2Val = TUnitsHelper.GetValueForDisplay(dimenstionality, value);
                    }
                    // Stored directly, so a successful parse replaces the old Y2 even when no
                    // conversion branch applied.
                    m_y2 = y2Val;
                }
            }
            // Multiplies the scaled axis by SCALING_FACTOR_KILO again. Example: an exponential
            // universal input loaded with x1 = 2 ends with X1 = 2 times the factor, while its Y
            // values are left unscaled.
            ScaleUpLinearPts();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TLinearPoints"/> class.
        /// </summary>
        /// <param name="a_hwPoint">hw pt.</param>
        /// <param name="a_hwInput">the hw input type</param>
        public TLinearPoints(THardwarePointBase a_hwPoint, THwInputType a_hwInput)
        {
            // This overload never reads a smart value and never scales. It writes the fields
            // directly, so the parent is not flagged as modified.
            m_parentHwPoint = a_hwPoint;
            // A temperature setpoint gets a fixed default pair of points. These values are used as
            // they are, with no unit conversion.
            if (a_hwInput == THwInputType.TemperatureSetpoint)
            {
                m_x1 = 188.479996;
                m_y1 = 30.0;
                m_x2 = 889.400024;
                m_y2 = 10.0;
            }
            else if (a_hwInput == THwInputType.NoneAssigned)
            {
                // Unassigned inputs get the identity line through (0, 0) and (100, 100), so 50
                // maps to 50.
                m_x1 = 0.0;
                m_y1 = 0.0;
                m_x2 = 100.0;
                m_y2 = 100.0;
            }
            else
            {
                // Any other input type starts with all four coordinates at zero.
                m_x1 = 0.0;
                m_y1 = 0.0;
                m_x2 = 0.0;
                m_y2 = 0.0;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TLinearPoints"/> class.
        /// </summary>
        /// <param name="a_hwPoint">hw pt.</param>
        /// <param name="a_hwInput">the hw input type</param>
        /// <param name="a_dimensionality">the dimensionality</param>
        public TLinearPoints(IHardwarePointBase a_hwPoint, THwInputType a_hwInput, int a_dimensionality)
        {
            // Same defaults as the previous overload, except that a temperature setpoint picks its
            // Y values from the display unit of the given dimensionality. This overload also
            // accepts any IHardwarePointBase instead of requiring THardwarePointBase.
            m_parentHwPoint = a_hwPoint;
            if (a_hwInput == THwInputType.TemperatureSetpoint)
            {
                m_x1 = 188.479996;
                m_x2 = 889.400024;
                // With a dimensionality of 0 or less, no Y values are chosen, so the result is
                // (X1, 0) and (X2, 0) for a temperature setpoint.
                if (a_dimensionality > 0)
                {
                    // The choice compares the display-unit identifier string exactly. Every other
                    // unit, including an unknown one, falls back to the values in the else branch.
                    if (TUnitsHelper.GetDisplayUnit(a_dimensionality).Equals("melremex:Unit/degF_v1/"))
                    {
                        m_y1 = 86.0;
                        m_y2 = 50.0;
                    }
                    else
                    {
                        m_y1 = 30.0;
                        m_y2 = 10.0;
                    }
                }
            }
            else if (a_hwInput == THwInputType.NoneAssigned)
            {
                m_x1 = 0.0;
                m_y1 = 0.0;
                m_x2 = 100.0;
                m_y2 = 100.0;
            }
            else
            {
                m_x1 = 0.0;
                m_y1 = 0.0;
                m_x2 = 0.0;
                m_y2 = 0.0;
            }
        }

        /// <summary>
        /// Sets the default coordinates.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="y2">The y2.</param>
        public void SetDefaultCoordinates(double x1, double x2, double y1, double y2)
        {
            // The parameter order is x1, x2, y1, y2, not point by point. The fields are written
            // directly, so there is no scaling, no conversion and no Modified flag on the parent.
            m_x1 = x1;
            m_x2 = x2;
            m_y1 = y1;
            m_y2 = y2;
        }

        /// <summary>
        /// Update the data from linear points object to linear point smartValue
        /// </summary>
        /// <param name="a_linearSV">linear smart value</param>
        internal void SetHwConfigDataToSmartValue(TSmartValue a_linearSV)
        {
            // Same setup as UpdateLinearPoints: dimensionality defaults to 0 and the I4 flag comes
            // from SecondaryControl on the three parent kinds that have it.
            int dimenstionality = 0;
            bool isI4Point = false;

            if (m_parentHwPoint is TAnalogHwOutputPoint)
            {
                isI4Point = ((TAnalogHwOutputPoint)m_parentHwPoint).SecondaryControl;
            }
            else if (m_parentHwPoint is TIMCHwInput)
            {
                isI4Point = ((TIMCHwInput)m_parentHwPoint).SecondaryControl;
            }
            else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                isI4Point = ((IUC600UniversalHwInputOutput)m_parentHwPoint).SecondaryControl;
            }

            if (m_parentHwPoint is IDimensionality)
            {
                dimenstionality = ((IDimensionality)m_parentHwPoint).Dimensionality;
            }

            // Unscales the fields first so the device conversion and the smart value see the
            // unscaled figures. ScaleUpLinearPts at the end restores the stored values.
            ScaleDownLinerPts();
            // Only keys the smart value already contains are written. The indexer is not used for
            // a missing key.
            if (a_linearSV.Contains("x1"))
            {
                double x1Val = X1;
                // X is converted to device units for active analog outputs and for parents
                // referenced by an analog-output or setpoint software point. The cast requires
                // that any parent reporting HwOutput is a TAnalogHwOutputPoint. The && part is
                // evaluated only when HwOutput matches.
                if ((m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwOutput)
                    && ((TAnalogHwOutputPoint)m_parentHwPoint).OutputType != THwAnalogOutputType.NotUsed)
                    || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogOutput) || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogValueSetpoint))
                {
                    x1Val = TUnitsHelper.GetValueForDevice(dimenstionality, X1);
                }
                else if (m_parentHwPoint is TIMCHwInput && ((TIMCHwInput)m_parentHwPoint).PointType == (int)TIMCPointType.AnalogHwOutput)
                {
                    x1Val = TUnitsHelper.GetValueForDevice(dimenstionality, X1);
                }

                // X1 reads the unscaled field at this point, since the scaling step ran just
                // before.
                a_linearSV.ConstituantSmartValues["x1"].SetValue(x1Val);
            }
            if (a_linearSV.Contains("x2"))
            {
                double x2Val = X2;
                if ((m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwOutput)
                    && ((TAnalogHwOutputPoint)m_parentHwPoint).OutputType != THwAnalogOutputType.NotUsed)
                    || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogOutput) || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogValueSetpoint))
                {
                    x2Val = TUnitsHelper.GetValueForDevice(dimenstionality, X2);
                }
                else if (m_parentHwPoint is TIMCHwInput && ((TIMCHwInput)m_parentHwPoint).PointType == (int)TIMCPointType.AnalogHwOutput)
                {
                    x2Val = TUnitsHelper.GetValueForDevice(dimenstionality, X2);
                }

                a_linearSV.ConstituantSmartValues["x2"].SetValue(x2Val);
            }
            // Mirrors the load rules: input parents (with a connected sensor type other than
            // NotUsed, or referenced by an analog-input point) use dimensionality, while outputs
            // are converted only when I4. The first matching branch wins, and the cast requires
            // that any parent reporting HwInput is a TAnalogHwInputPoint.
            if (a_linearSV.Contains("y1"))
            {
                double y1Val = Y1;
                if ((m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwInput)
                    && ((TAnalogHwInputPoint)m_parentHwPoint).ConnectedSensorType != THwInputType.NotUsed)
                    || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogInput))
                {
                    y1Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y1);
                }
                else if (m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwOutput) || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogOutput))
                {
                    if (isI4Point)
                    {
                        y1Val = TUnitsHelper.GetValueForDevice((int)TUnitType.I4Percentage, Y1);
                    }
                }
                else if (m_parentHwPoint is TIMCHwInput)
                {
                    TIMCHwInput timcHwInput = (TIMCHwInput)m_parentHwPoint;
                    if (timcHwInput.PointType == (int) TIMCPointType.AnalogHwInput
                        && isI4Point)
                    {
                        y1Val = TUnitsHelper.GetValueForDevice((int) TUnitType.I4Percentage, Y1);
                    }
                    else if (timcHwInput.PointType == (int) TIMCPointType.AnalogHwInput)
                    {
                        y1Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y1);
                    }
                    if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwOutput)
                    {
                        if (isI4Point)
                        {
                            y1Val = TUnitsHelper.GetValueForDevice((int)TUnitType.I4Percentage, Y1);
                        }
                    }
                }
                else if (m_parentHwPoint is TUniversalHwInput)
                {
                    y1Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y1);
                }
                a_linearSV.ConstituantSmartValues["y1"].SetValue(y1Val);
            }
            // Same branch order as y1, using Y2.
            if (a_linearSV.Contains("y2"))
            {
                double y2Val = Y2;
                if ((m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwInput)
                    && ((TAnalogHwInputPoint)m_parentHwPoint).ConnectedSensorType != THwInputType.NotUsed)
                    || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogInput))
                {
                    y2Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y2);
                }
                else if (m_parentHwPoint.HwPointType.Equals(THwPointTypes.HwOutput) || m_parentHwPoint.ReferencingSwPointType.Equals(TPointType.AnalogOutput))
                {
                    if (isI4Point)
                    {
                        y2Val = TUnitsHelper.GetValueForDevice((int)TUnitType.I4Percentage, Y2);
                    }
                }
                else if (m_parentHwPoint is TIMCHwInput)
                {
                    TIMCHwInput timcHwInput = (TIMCHwInput)m_parentHwPoint;
                    if (timcHwInput.PointType == (int) TIMCPointType.AnalogHwInput
                        && isI4Point)
                    {
                        y2Val = TUnitsHelper.GetValueForDevice((int) TUnitType.I4Percentage, Y2);
                    }
                    else if (timcHwInput.PointType == (int) TIMCPointType.AnalogHwInput)
                    {
                        y2Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y2);
                    }
                    if (timcHwInput.PointType == (int)TIMCPointType.AnalogHwOutput)
                    {
                        if (isI4Point)
                        {
                            y2Val = TUnitsHelper.GetValueForDevice((int)TUnitType.I4Percentage, Y2);
                        }
                    }
                }
                else if (m_parentHwPoint is TUniversalHwInput)
                {
                    y2Val = TUnitsHelper.GetValueForDevice(dimenstionality, Y2);
                }
                a_linearSV.ConstituantSmartValues["y2"].SetValue(y2Val);
            }
            // Multiplies the scaled axis back up. Because it assigns through the setters, it may
            // flag the parent, as ScaleDownLinerPts may have done.
            ScaleUpLinearPts();
        }

        /// <summary>
        /// Resets the hw config values.
        /// </summary>
        /// <param name="a_linearSV">The a_linear SV.</param>
        internal void ResetHwConfigValues(TSmartValue a_linearSV)
        {
            // Marks all four constituents as Default without touching their values or this
            // object's fields. Unlike the other methods, it does not check Contains, so all four
            // keys must exist in the smart value.
            a_linearSV.ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.Default;
            a_linearSV.ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.Default;
            a_linearSV.ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.Default;
            a_linearSV.ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.Default;
        }

        /// <summary>
        /// Scales down Linear Point values, in respect of  Linear points
        /// declaration range.
        /// </summary>
        private void ScaleDownLinerPts()
        {
            // Divides one axis by SCALING_FACTOR_KILO, chosen by parent type. For
            // exponential-curve inputs it is the X axis, and for non-I4 exponential outputs it is
            // Y. Parents that match no branch are left as they are. Example: an X1 equal to 3
            // times the factor becomes 3.
            if (m_parentHwPoint is TUniversalHwInput)
            {
                TUniversalHwInput linerPtsOwnerHwPt = m_parentHwPoint as TUniversalHwInput;

                // Universal inputs scale only when the parent holds a LinearPoints object. If it
                // does not, both directions skip, so the two steps still cancel out.
                if (linerPtsOwnerHwPt.ConnectedSensorType == TUniversalHwInputType.ExponentialCurve &&
                    linerPtsOwnerHwPt.LinearPoints != null)
                { 
                    X1 = X1 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                    X2 = X2 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                } 
            }
            else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                IUC600UniversalHwInputOutput i_linerPtsOwnerHwPt = m_parentHwPoint as IUC600UniversalHwInputOutput;

                // UC600 input/output points also scale for NAEngUnits, but only on the output
                // side. On the input side only ExponentialCurve scales X.
                if ((i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve ||
                    i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.NAEngUnits) &&
                    i_linerPtsOwnerHwPt.LinearPoints != null)
                {                         
                    // An exponential curve referenced by an analog-input point scales the X axis.
                    if (i_linerPtsOwnerHwPt.ReferencingSwPointType == TPointType.AnalogInput &&
                        i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve)
                    {
                        X1 = X1 / THardwarePointConstants.SCALING_FACTOR_KILO;
                        X2 = X2 / THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                    else if ((i_linerPtsOwnerHwPt.ReferencingSwPointType == TPointType.AnalogOutput ||
                        i_linerPtsOwnerHwPt.ReferencingSwPointType.Equals(TPointType.AnalogValueSetpoint)) && i_linerPtsOwnerHwPt.SecondaryControl == false)
                    {
                        // Output or setpoint use without secondary control scales the Y axis, for
                        // either the exponential or the NAEngUnits sensor type.
                        Y1 = Y1 / THardwarePointConstants.SCALING_FACTOR_KILO;
                        Y2 = Y2 / THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                }
            }
            else if (m_parentHwPoint is IUC600UniversalHwInput)
            {
                IUC600UniversalHwInput tc_linerPtsOwnerHwPt = m_parentHwPoint as IUC600UniversalHwInput;

                // UC600 pure inputs follow the same rule as universal inputs: X is scaled only for
                // exponential curves, and only when LinearPoints is set.
                if (tc_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve &&
                    tc_linerPtsOwnerHwPt.LinearPoints != null)
                { 
                    X1 = X1 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                    X2 = X2 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                } 
            }
            else if (m_parentHwPoint is TAnalogHwOutputPoint)
            {
                TAnalogHwOutputPoint linerPtsOwnerHwPt = m_parentHwPoint as TAnalogHwOutputPoint;

                // Analog outputs have no LinearPoints test here, unlike the input branches. Y is
                // scaled for exponential outputs unless they are I4.
                if (linerPtsOwnerHwPt.OutputType == THwAnalogOutputType.Exponential &&
                    linerPtsOwnerHwPt.SecondaryControl == false)
                { 
                    Y1 = Y1 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                    Y2 = Y2 / THardwarePointConstants.SCALING_FACTOR_KILO; 
                } 
            }
            else if (m_parentHwPoint is TIMCHwInput)
            {
                TIMCHwInput linerPtsOwnerHwPt = m_parentHwPoint as TIMCHwInput;

                // IMC points scale only for exponential curves: X for inputs, and Y for outputs
                // that are not I4.
                if (linerPtsOwnerHwPt.ConnectedSensorType == TIMCInputType.ExponentialCurve)
                {
                    if (linerPtsOwnerHwPt.PointType == (int)TIMCPointType.AnalogHwInput)
                    {
                        X1 = X1 / THardwarePointConstants.SCALING_FACTOR_KILO;
                        X2 = X2 / THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                    else if (linerPtsOwnerHwPt.PointType == (int)TIMCPointType.AnalogHwOutput
                        && linerPtsOwnerHwPt.SecondaryControl == false)
                    {
                        Y1 = Y1 / THardwarePointConstants.SCALING_FACTOR_KILO;
                        Y2 = Y2 / THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                }
            }
        }

        /// <summary>
        /// Scales up Linear Point values, in respect of  Linear points
        /// declaration range.
        /// </summary>
        private void ScaleUpLinearPts()
        {
            // The exact inverse of ScaleDownLinerPts: the same parent tests choose the same axis,
            // which is then multiplied instead of divided, so a load or save leaves values it did
            // not replace unchanged.
            if (m_parentHwPoint is TUniversalHwInput)
            {
                TUniversalHwInput linerPtsOwnerHwPt = m_parentHwPoint as TUniversalHwInput;

                if (linerPtsOwnerHwPt.ConnectedSensorType == TUniversalHwInputType.ExponentialCurve &&
                    linerPtsOwnerHwPt.LinearPoints != null)
                { 
                    X1 = X1 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                    X2 = X2 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                }
            }
            else if (m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                IUC600UniversalHwInputOutput i_linerPtsOwnerHwPt = m_parentHwPoint as IUC600UniversalHwInputOutput;

                // The sensor-type test sits in the inner conditions here rather than the outer
                // one, but the combined conditions match ScaleDownLinerPts, so both steps pick the
                // same axis.
                if (i_linerPtsOwnerHwPt.LinearPoints != null)
                {
                    if (i_linerPtsOwnerHwPt.ReferencingSwPointType == TPointType.AnalogInput &&
                        i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve)
                    {
                        X1 = X1 * THardwarePointConstants.SCALING_FACTOR_KILO;
                        X2 = X2 * THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                    else if ((i_linerPtsOwnerHwPt.ReferencingSwPointType == TPointType.AnalogOutput ||
                        i_linerPtsOwnerHwPt.ReferencingSwPointType.Equals(TPointType.AnalogValueSetpoint)) &&
                        (i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve ||
                        i_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.NAEngUnits) &&
                        i_linerPtsOwnerHwPt.SecondaryControl == false)
                    {
                        Y1 = Y1 * THardwarePointConstants.SCALING_FACTOR_KILO;
                        Y2 = Y2 * THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                }
            }
            else if (m_parentHwPoint is IUC600UniversalHwInput)
            {
                IUC600UniversalHwInput tc_linerPtsOwnerHwPt = m_parentHwPoint as IUC600UniversalHwInput;

                if (tc_linerPtsOwnerHwPt.ConnectedSensorType == TUC600TUniversalHwType.ExponentialCurve &&
                    tc_linerPtsOwnerHwPt.LinearPoints != null)
                { 
                    X1 = X1 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                    X2 = X2 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                }
            }
            else if (m_parentHwPoint is TAnalogHwOutputPoint)
            {
                TAnalogHwOutputPoint linerPtsOwnerHwPt = m_parentHwPoint as TAnalogHwOutputPoint;

                // Must stay in step with the matching branch in ScaleDownLinerPts. If these
                // conditions drifted apart, every load or save would shrink or grow Y1 and Y2 by
                // the factor.
                if (linerPtsOwnerHwPt.OutputType == THwAnalogOutputType.Exponential &&
                    linerPtsOwnerHwPt.SecondaryControl == false)
                { 
                    Y1 = Y1 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                    Y2 = Y2 * THardwarePointConstants.SCALING_FACTOR_KILO; 
                }
            }
            else if (m_parentHwPoint is TIMCHwInput)
            {
                TIMCHwInput linerPtsOwnerHwPt = m_parentHwPoint as TIMCHwInput;

                // Same IMC rules as the scale-down step, applied in reverse.
                if (linerPtsOwnerHwPt.ConnectedSensorType == TIMCInputType.ExponentialCurve)
                {
                    if (linerPtsOwnerHwPt.PointType == (int)TIMCPointType.AnalogHwInput)
                    {
                        X1 = X1 * THardwarePointConstants.SCALING_FACTOR_KILO;
                        X2 = X2 * THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                    else if (linerPtsOwnerHwPt.PointType == (int)TIMCPointType.AnalogHwOutput
                        && linerPtsOwnerHwPt.SecondaryControl == false)
                    {
                        Y1 = Y1 * THardwarePointConstants.SCALING_FACTOR_KILO;
                        Y2 = Y2 * THardwarePointConstants.SCALING_FACTOR_KILO;
                    }
                }
            }
        }
    }
}
