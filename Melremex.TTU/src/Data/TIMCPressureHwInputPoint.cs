using System;
using System.Xml.Serialization;
using TObjectModel.TObjectMgr;
using OPSupport;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Pressure input whose linear scaling defaults are applied when it is saved.
    /// </summary>
    internal class TIMCPressureHwInputPoint : TIMCUniversalHwInput, IIMCPressureHwInputPoint
    {
        /// <summary>
        /// Default value for Minimum of X-Axis
        /// </summary>
        private const double X1_DEFAULT_VALUE = 0.25;
        /// <summary>
        /// Default value for Maximum of X-Axis
        /// </summary>
        private const double X2_DEFAULT_VALUE = 4.0;
        /// <summary>
        /// Default value for Minimum of Y-Axis
        /// </summary>
        private const double Y1_DEFAULT_VALUE = 0.0;
        /// <summary>
        /// Default value for Maximum of Y-Axis
        /// </summary>
        private const double Y2_DEFAULT_VALUE = 5.0;
        /// <summary>
        /// Default value for Maximum of Y-Axis For Duct
        /// </summary>
        private const double Y2_DEFAULT_VALUE_DUCT = 1245.0;
        /// <summary>
        /// Default value for Maximum of Y-Axis For Building
        /// </summary>
        private const double Y2_DEFAULT_VALUE_BUILDING = 4445.0;

        private OPSupport.App.XMDeviceTypes m_deviceType = OPSupport.App.XMDeviceTypes.expansion;

        private string INCHES_OF_WATER_CONTRACT = @"melremex:Unit/inH2O_v1/";

        /// <summary>
        /// Initializes a new instance of the <see cref="TIMCPressureHwInputPoint"/> class.
        /// </summary>
        /// <param name="a_referenceUri">The planned reference URI.</param>
        /// <param name="a_hwPointSV">The hardware point smart value.</param>
        /// <param name="a_hwPoints">The hardware points.</param>
        /// <param name="a_PointType">Type of the point.</param>
        /// <param name="deviceType">Type of the device.</param>
        public TIMCPressureHwInputPoint(string a_referenceUri, TSmartValue a_hwPointSV, THwPoints a_hwPoints, int a_PointType, OPSupport.App.XMDeviceTypes deviceType)
            : base(a_referenceUri, a_hwPointSV, a_hwPoints, a_PointType, TPointType.Undefined)
        {
            // Only the five-argument constructor sets the device type. The two-argument
            // constructor keeps the expansion default, so Save never applies scaling defaults for
            // it.
            this.m_deviceType = deviceType;            
            this.Validate();
        }

        public TIMCPressureHwInputPoint(TSmartValue a_hwPointSv, THwPoints a_hwPoints)
          : base(a_hwPointSv, a_hwPoints, TPointType.Undefined)
        { }
        
        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save()
        {
            // Defaults are applied only on standard devices. The ranges are inches of water
            // converted to display units, and the default of 5.0 is used when the dimensionality
            // is neither duct nor building.
            if (this.m_deviceType == OPSupport.App.XMDeviceTypes.standard)
            {
                double y2 = Y2_DEFAULT_VALUE;
                Dimensionality dimension = (Dimensionality)this.Dimensionality;
                if (dimension.Equals(OPSupport.Dimensionality.Duct))
                {
                    y2 = Y2_DEFAULT_VALUE_DUCT;
                }
                else if (dimension.Equals(OPSupport.Dimensionality.Building))
                {
                    y2 = Y2_DEFAULT_VALUE_BUILDING;
                }

                y2 = Helper.TUnitsHelper.ConvertToDisplayUnit(this.Dimensionality, INCHES_OF_WATER_CONTRACT, y2);
                // This runs before base.Save so the default coordinates are part of what gets
                // saved, and it replaces any custom scaling on every save.
                this.LinearPointsImpl.SetDefaultCoordinates(X1_DEFAULT_VALUE, X2_DEFAULT_VALUE, Y1_DEFAULT_VALUE, y2);
            }
            base.Save();
        }
    }
}
