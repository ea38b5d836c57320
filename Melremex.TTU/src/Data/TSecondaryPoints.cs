/*
 * Holds two (X, Y) point pairs for a parent hardware point and moves them between a TSmartValue
 * and memory. Each setter flags the parent Modified on change. For analog outputs, IMC inputs and
 * UC600 universal points, X values are converted between device and display pressure units through
 * TUnitsHelper. For PWM outputs and resistive 3K/10K sensors, Y values are held 1000 times larger
 * than on the device. Both transfer methods bracket their work with ScaleDownSecondaryPts and
 * ScaleUpSecondaryPts, so Y is at device scale while it is read or written.
 */
using System;
using System.Globalization;
using System.Linq;
using TObjectModel.TObjectMgr;
using Melremex.TTU.Helper;
namespace Melremex.TTU.Data
{
    internal class TSecondaryPoints : ISecondaryPoints
    {
        /// <summary>
        /// The owning point. Its type and sensor settings choose the unit conversion and Y scaling,
        /// and the setters raise its Modified flag.
        /// </summary>
        readonly THardwarePointBase m_parentHwPoint;

        private double m_x1;
        public double X1
        {
            get { return m_x1; }
            set
            {
                // The comparison is exact for doubles, so any different value, however small the
                // difference, marks the parent Modified.
                if(m_x1 == value)
                    return;
                m_x1 = value;
                m_parentHwPoint.Modified = true;
            }
        }

        private double m_y1;
        public double Y1
        {
            get { return m_y1; }
            set
            {
                if(m_y1 == value)
                    return;
                m_y1 = value;
                m_parentHwPoint.Modified = true;
            }
        }

        private double m_x2;
        public double X2
        {
            get { return m_x2; }
            set
            {
                if(m_x2 == value)
                    return;
                m_x2 = value;
                m_parentHwPoint.Modified = true;
            }
        }

        private double m_y2;
        public double Y2
        {
            get { return m_y2; }
            set
            {
                if(m_y2 == value)
                    return;
                m_y2 = value;
                m_parentHwPoint.Modified = true;
            }
        }

        #region Constructors

        public TSecondaryPoints(THardwarePointBase a_hwPoint)
        {
            // All four values start at 0 until UpdateSecondaryPoints runs.
            m_parentHwPoint = a_hwPoint;
        }

        public TSecondaryPoints(THardwarePointBase a_hwPoint, TSmartValue a_secondaryPtSV)
        {
            m_parentHwPoint = a_hwPoint;

            UpdateSecondaryPoints(a_secondaryPtSV);
        }

        #endregion Constructors

        #region Public Methods
        public void UpdateSecondaryPoints(TSmartValue a_secondaryPtSV)
        {
            // A null smart value leaves all four values unchanged.
            if(a_secondaryPtSV == null)
                return;

            // Scaling down first lets a Y value whose key is missing from the smart value survive:
            // it is divided here and multiplied back at the end. Because the scaling goes through
            // the property setters, a non-zero Y also marks the parent Modified.
            ScaleDownSecondaryPts();

            double dTemp;

            // Parsed with the invariant culture, so "1.5" reads the same in any locale. A missing
            // key or a failed parse keeps the current value.
            if(a_secondaryPtSV.Contains("x1") &&
                double.TryParse(a_secondaryPtSV.ConstituantSmartValues["x1"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dTemp) == true)
            {
                double dValue = dTemp;
                // X values from the device are converted to display pressure units only for these
                // three parent kinds; any other parent keeps the raw number.
                if(m_parentHwPoint is TAnalogHwOutputPoint || m_parentHwPoint is TIMCHwInput || m_parentHwPoint is IUC600UniversalHwInputOutput)
                {
                    dValue = TUnitsHelper.GetValueForDisplay(TTrendingStatus.LOCAL_UNIT_TYPES.PRESSURE, dTemp);
                }
                m_x1 = dValue;
            }

            if(a_secondaryPtSV.Contains("x2") &&
                double.TryParse(a_secondaryPtSV.ConstituantSmartValues["x2"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dTemp) == true)
            {
                double dValue = dTemp;

                if(m_parentHwPoint is TAnalogHwOutputPoint || m_parentHwPoint is TIMCHwInput || m_parentHwPoint is IUC600UniversalHwInputOutput)
                {
                    dValue = TUnitsHelper.GetValueForDisplay(TTrendingStatus.LOCAL_UNIT_TYPES.PRESSURE, dTemp);
                }

                m_x2 = dValue;
            }

            if(a_secondaryPtSV.Contains("y1") &&
                double.TryParse(a_secondaryPtSV.ConstituantSmartValues["y1"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dTemp) == true)
            {
                double dValue = dTemp;
                // Y is stored as read and then scaled by ScaleUpSecondaryPts below, so a PWM
                // output y1 of 2.5 ends up as 2500.
                m_y1 = dValue;
            }

            if(a_secondaryPtSV.Contains("y2") &&
                double.TryParse(a_secondaryPtSV.ConstituantSmartValues["y2"].GetValue().ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dTemp) == true)
            {
                double dValue = dTemp;
                m_y2 = dValue;
            }

            ScaleUpSecondaryPts();
        }

        public void SetHwConfigDataToSmartValue(TSmartValue a_SecondarySV)
        {
            // Y1 and Y2 are brought to device scale for writing and then restored: 2500 is written
            // as 2.5 and held again as 2500. No null check is made here, so a null a_SecondarySV
            // throws on Contains.
            ScaleDownSecondaryPts();

            if(a_SecondarySV.Contains("x1"))
            {
                double dValue = X1;
                if(m_parentHwPoint is TAnalogHwOutputPoint || m_parentHwPoint is TIMCHwInput || m_parentHwPoint is IUC600UniversalHwInputOutput)
                {
                    // This reverses the display conversion in UpdateSecondaryPoints, so X goes
                    // back to device pressure units.
                    dValue = TUnitsHelper.GetValueForDevice(TTrendingStatus.LOCAL_UNIT_TYPES.PRESSURE, X1);
                }
                a_SecondarySV.ConstituantSmartValues["x1"].SetValue(dValue);
            }

            if(a_SecondarySV.Contains("x2"))
            {
                double dValue = X2;

                if(m_parentHwPoint is TAnalogHwOutputPoint || m_parentHwPoint is TIMCHwInput || m_parentHwPoint is IUC600UniversalHwInputOutput)
                {
                    dValue = TUnitsHelper.GetValueForDevice(TTrendingStatus.LOCAL_UNIT_TYPES.PRESSURE, X2);
                }

                a_SecondarySV.ConstituantSmartValues["x2"].SetValue(dValue);
            }

            if(a_SecondarySV.Contains("y1"))
            {
                double dTemp = Y1;
                a_SecondarySV.ConstituantSmartValues["y1"].SetValue(dTemp);
            }

            if(a_SecondarySV.Contains("y2"))
            {
                double dTemp = Y2;
                a_SecondarySV.ConstituantSmartValues["y2"].SetValue(dTemp);
            }

            ScaleUpSecondaryPts();
        }

        /// <summary>
        /// The else-if chain tests the parent type once. An analog output that is not PWM gets no
        /// scaling, and a TIMCHwInput is scaled only for ResistiveAn3K, not ResistiveAn10K.
        /// </summary>
        private void ScaleDownSecondaryPts()
        {
            if(m_parentHwPoint is TAnalogHwOutputPoint)
            {
                if((m_parentHwPoint as TAnalogHwOutputPoint).OutputType == THwAnalogOutputType.PWM)
                {
                    Y1 /= 1000;
                    Y2 /= 1000;
                    return;
                }
            }
            else if(m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                IUC600UniversalHwInputOutput uooTemp = m_parentHwPoint as IUC600UniversalHwInputOutput;
                if(uooTemp.ConnectedSensorType == TUC600TUniversalHwType.ResistiveAn3K || uooTemp.ConnectedSensorType == TUC600TUniversalHwType.ResistiveAn10K)
                {
                    Y1 /= 1000;
                    Y2 /= 1000;
                    return;
                }
            }
            else if(m_parentHwPoint is TIMCHwInput)
            {
                if((m_parentHwPoint as TIMCHwInput).ConnectedSensorType == TIMCInputType.ResistiveAn3K)
                {
                    Y1 /= 1000;
                    Y2 /= 1000;
                }
            }
        }

        /// <summary>
        /// Must mirror ScaleDownSecondaryPts case for case, so that a down/up pair brings Y back to
        /// the same scale.
        /// </summary>
        private void ScaleUpSecondaryPts()
        {
            if(m_parentHwPoint is TAnalogHwOutputPoint)
            {
                if((m_parentHwPoint as TAnalogHwOutputPoint).OutputType == THwAnalogOutputType.PWM)
                {
                    Y1 *= 1000;
                    Y2 *= 1000;
                    return;
                }
            }
            else if(m_parentHwPoint is IUC600UniversalHwInputOutput)
            {
                IUC600UniversalHwInputOutput uooTemp = m_parentHwPoint as IUC600UniversalHwInputOutput;
                if(uooTemp.ConnectedSensorType == TUC600TUniversalHwType.ResistiveAn3K || uooTemp.ConnectedSensorType == TUC600TUniversalHwType.ResistiveAn10K)
                {
                    Y1 *= 1000;
                    Y2 *= 1000;
                    return;
                }
            }
            else if(m_parentHwPoint is TIMCHwInput)
            {
                if((m_parentHwPoint as TIMCHwInput).ConnectedSensorType == TIMCInputType.ResistiveAn3K)
                {
                    Y1 *= 1000;
                    Y2 *= 1000;
                }
            }
        }



        #endregion Public Methods
    }
}
