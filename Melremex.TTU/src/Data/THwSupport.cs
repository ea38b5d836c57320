using System.Collections.Generic;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Implementation class for Hardware Support.
    /// </summary>
    /// <remarks>This class represents the functionality to support Hardware points.</remarks>
    public class THwSupport : IHwSupport
    {
        #region Properties

        /// <summary>
        /// Gets the XM Modules information.
        /// </summary>
        public IExpansionModules XMSupport { get; private set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="THwSupport"/> class.
        /// </summary>
        /// <param name="a_pointDevice">Device to which this class belogns to.</param>
        public THwSupport(IPointDevice a_pointDevice)
        {
            // The expansion-module support is bound to the owning device once, at construction,
            // and is never replaced afterwards.
            XMSupport = new TExpansionModules(a_pointDevice);
        }

        #endregion Constructor

        /// <summary>
        /// Gets the supported hardware points for the point type.
        /// </summary>
        /// <param name="a_pointType">The point type.</param>
        /// <returns>The supported hardware points for the specified point type.</returns>
        public ICollection<THwPointTypes> GetSupportedHwPoints(TPointType a_pointType)
        {
            // A point type without a case gets an empty collection, never null, so callers can
            // iterate without checking.
            ICollection<THwPointTypes> supportedPoints = new List<THwPointTypes>();
            // These sets mirror the AddSupported/GetSupported overrides in the UC600 device, so a
            // change here should be made there too to keep the two views in step.
            switch (a_pointType)
            {
                // APR and MPR share the same three input kinds, matching the analog and
                // multi-state input lists of the device.
                case TPointType.APR:
                    supportedPoints.Add(THwPointTypes.UC600_Universals);
                    supportedPoints.Add(THwPointTypes.UC600_Thermistor);
                    supportedPoints.Add(THwPointTypes.UC600_DAT);
                    break;
                // BOC and MOC accept only the thermistor kind.
                case TPointType.BOC:
                    supportedPoints.Add(THwPointTypes.UC600_Thermistor);
                    break;
                case TPointType.BIR:
                    supportedPoints.Add(THwPointTypes.UC600_Universals);
                    supportedPoints.Add(THwPointTypes.UC600_Thermistor);
                    supportedPoints.Add(THwPointTypes.UC600_Relays);
                    break;
                case TPointType.BOR:
                    supportedPoints.Add(THwPointTypes.UC600_Relays);
                    break;
                case TPointType.MPR:
                    supportedPoints.Add(THwPointTypes.UC600_Universals);
                    supportedPoints.Add(THwPointTypes.UC600_Thermistor);
                    supportedPoints.Add(THwPointTypes.UC600_DAT);
                    break;
                case TPointType.MOC:
                    supportedPoints.Add(THwPointTypes.UC600_Thermistor);
                    break;
            }
            return supportedPoints;
        }
    }
}
