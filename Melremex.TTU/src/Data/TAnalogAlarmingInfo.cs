/*
 * Holds an analog point's alarm limits, limit enables and deadband, and moves them between the
 * point's smart value and display units. The constructor reads highLimit, lowLimit, deadband and
 * the nested limitEnable values, and converts the numbers to display units using the parent
 * point's dimensionality. SetDataToSmartValue writes the same keys back after converting them to
 * device units. Each key is optional on both paths: a missing key leaves the property at its
 * default when reading, and leaves the smart value untouched when writing. Copy pushes the five
 * values onto another analog point's alarming info.
 */
using System;
using System.Linq;
using OPSupport;
using TOPBase;
using H = Melremex.TTU.Helper;

namespace Melremex.TTU.Data
{
    internal class TAnalogAlarmingInfo : IAnalogAlarmingInfo
    {
        /// <summary>
        /// Owning point. Its PointStatusInfo.Dimensionality is read again on every write, so a
        /// changed dimensionality affects later writes.
        /// </summary>
        private readonly TAnalogPointBase m_parentPoint;
        private float m_deadband;


        #region IAnalogAlarmingInfo Members

        public float HighLimit { get; set; }
        public float LowLimit { get; set; }

        public bool LowLimitEnable { get; set; }
        public bool HighLimitEnable { get; set; } 

        public float Deadband
        {
            get
            {
                return m_deadband;
            }
            set
            {
                // The stored value is rounded to four decimals before the comparison, so a new
                // value equal to that rounding is not assigned. For example, a stored 0.50004
                // compared with a new 0.5 keeps 0.50004.
                if ( Math.Round(m_deadband, 4) != value)
                {
                    m_deadband = value;
                }
            }
        }

        #endregion


        #region constructor

        internal TAnalogAlarmingInfo( TAnalogPointBase a_point )
        {
            this.m_parentPoint = a_point;
        }

        /// <summary>
        /// Values arrive in device units and are converted to display units by dimensionality. Each
        /// numeric constituent must hold a boxed double, or the unboxing cast throws.
        /// </summary>
        internal TAnalogAlarmingInfo( TAnalogPointBase a_point, TObjectModel.TObjectMgr.TSmartValue a_pointSv )
        {
            this.m_parentPoint = a_point;

            Dimensionality pointDimensionality = (Dimensionality)a_point.PointStatusInfo.Dimensionality;
            if ( a_pointSv.Contains("highLimit"))
            {
                double convertedVal = (double)a_pointSv.ConstituantSmartValues["highLimit"].GetValue();
                HighLimit =
                    Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay((int)pointDimensionality, convertedVal), System.Globalization.CultureInfo.InvariantCulture);
            }
            
            if ( a_pointSv.Contains("lowLimit"))
            {
                double convertedVal = (double) a_pointSv.ConstituantSmartValues["lowLimit"].GetValue();
                LowLimit =
                    Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay((int)pointDimensionality, convertedVal), System.Globalization.CultureInfo.InvariantCulture);
            }
            
            if ( a_pointSv.Contains("deadband"))
            {
                double deadbandDbl = (double)a_pointSv.ConstituantSmartValues["deadband"].GetValue();
                Dimensionality eDim = (Dimensionality)a_point.PointStatusInfo.Dimensionality;
                // For dimensionality zero or below, the deadband is stored as read, without unit
                // conversion.
                if ( ((int)eDim) > 0)
                {
                    // Dimensionalities 1 and 2 are mapped to OffsetTemperature so the deadband's offset is
                    // not added, which would happen with an absolute temperature conversion.
                    eDim = ((int)eDim == 1 || (int)eDim == 2) ? Dimensionality.OffsetTemperature : eDim;
                    // Assigns the field directly, bypassing the rounding comparison in the
                    // Deadband setter.
                    m_deadband = Convert.ToSingle(H.TUnitsHelper.GetValueForDisplay( eDim, deadbandDbl), System.Globalization.CultureInfo.InvariantCulture);

                }
                else
                {
                    m_deadband = Convert.ToSingle(deadbandDbl, System.Globalization.CultureInfo.InvariantCulture);

                }
            }


            // Both enables start false and stay false when limitEnable or either nested key is
            // missing.
            LowLimitEnable = false;
            HighLimitEnable = false;
            
            // Limit enables are optional.
            if (a_pointSv.Contains("limitEnable"))
            {
                TObjectModel.TObjectMgr.TSmartValue limitEnableSV = a_pointSv.ConstituantSmartValues["limitEnable"];
                if ( limitEnableSV != null )
                {
                    if ( limitEnableSV.Contains("lowLimitEnable"))
                    {
                        LowLimitEnable = (bool)limitEnableSV.GetSmartValue("lowLimitEnable").GetValue();
                    }

                    if (limitEnableSV.Contains("highLimitEnable"))
                    {
                        HighLimitEnable = (bool)limitEnableSV.GetSmartValue("highLimitEnable").GetValue();
                    }
                }
            }
        }


        #endregion

        #region methods

        /// <summary>
        /// Reverses the constructor: converts display values back to device units and writes only
        /// keys that already exist in a_pointSV. Absent keys are never added.
        /// </summary>
        public void SetDataToSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_pointSV)
        {
	        if(a_pointSV.Contains("limitEnable"))
	        {
		        TObjectModel.TObjectMgr.TSmartValue limitEnableSV =  a_pointSV.ConstituantSmartValues["limitEnable"];
                if (limitEnableSV != null)
                {

                    if (limitEnableSV.Contains("lowLimitEnable"))
                    {
                        limitEnableSV.GetSmartValue("lowLimitEnable").SetValue(LowLimitEnable);
                    }

                    if (limitEnableSV.Contains("highLimitEnable"))
                    {
                        limitEnableSV.GetSmartValue("highLimitEnable").SetValue(HighLimitEnable);
                    }
                }
	        }

	        if(a_pointSV.Contains("highLimit"))
	        {
		        double convertedVal = H.TUnitsHelper.GetValueForDevice( m_parentPoint.PointStatusInfo.Dimensionality, (double)this.HighLimit); 
		        a_pointSV.ConstituantSmartValues["highLimit"].SetValue(convertedVal);
	        }

	        if(a_pointSV.Contains("lowLimit"))
	        {
                double convertedVal = H.TUnitsHelper.GetValueForDevice(m_parentPoint.PointStatusInfo.Dimensionality, (double)this.LowLimit); ;
		        a_pointSV.ConstituantSmartValues["lowLimit"].SetValue(convertedVal);
	        }

	        if(a_pointSV.Contains("deadband"))
	        {

                // The deadband unit follows the constructor's rule. Negative dimensionality uses
                // the no-unit URI. Dimensionalities 1 and 2 use the offset temperature unit, so no
                // temperature offset is applied. All others, including zero, use the point's own
                // device unit.
                string strUnit;
                if (this.m_parentPoint.PointStatusInfo.Dimensionality < 0)
                {
                    strUnit = "melremex:Unit/noUnit_v1";
                }
                else
                {
                    if ((int)this.m_parentPoint.PointStatusInfo.Dimensionality == 1 || (int)this.m_parentPoint.PointStatusInfo.Dimensionality == 2)
                    {
                        strUnit = H.TUnitsHelper.GetDeviceUnit( OPSupport.Dimensionality.OffsetTemperature);
                    }
                    else
                    {
                        strUnit = H.TUnitsHelper.GetDeviceUnit(m_parentPoint.PointStatusInfo.Dimensionality);
                    }
                }

		        double convertedVal = H.TUnitsHelper.GetValueForDevice( 
                        this.m_parentPoint.PointStatusInfo.Dimensionality, strUnit, (double)this.Deadband);
		        a_pointSV.ConstituantSmartValues["deadband"].SetValue(convertedVal);
	        }
        }


        #endregion

        #region interface IPointBase
        /// <summary>
        /// Targets that are not IAnalogPointBase are left unchanged. Otherwise each value is
        /// assigned through the target's AnalogAlarmingInfo properties.
        /// </summary>
        public void Copy(IPointBase point)
        {
            if (point is IAnalogPointBase)
            {
                (point as IAnalogPointBase).AnalogAlarmingInfo.Deadband = this.Deadband;
                (point as IAnalogPointBase).AnalogAlarmingInfo.HighLimit = this.HighLimit;
                (point as IAnalogPointBase).AnalogAlarmingInfo.HighLimitEnable = this.HighLimitEnable;
                (point as IAnalogPointBase).AnalogAlarmingInfo.LowLimit = this.LowLimit;
                (point as IAnalogPointBase).AnalogAlarmingInfo.LowLimitEnable = this.LowLimitEnable;
            }
        }
        /// <summary>
        /// There are no rules to check, so this returns OK.
        /// </summary>
        public TStatus Validate()
        {
            try
            {
                return TStatus.OK;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogAlarmingInfo.Validate: - {0}", ex.Message), Functions.Utilities.LogType.Exception);
                return TStatus.Error;
            }

        }
        #endregion
    }
}
