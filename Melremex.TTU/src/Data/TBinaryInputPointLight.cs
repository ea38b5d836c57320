using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a BinaryInputPoint.
    /// </summary>
    internal class TBinaryInputPointLight : TBinaryPointBaseLight, IBinaryInputPointLight
    {
        /// <summary>
        /// Built only by the smart-value constructor. The URI-based constructor leaves it null.
        /// </summary>
        private TPointReference m_reference;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a_device">Device that contains the point.</param>
        /// <param name="a_pointSV">Point object SV used to create BinaryInputPoint object.</param>
        internal TBinaryInputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            m_reference = new TPointReference(a_pointSV, (IPointDevice)a_device);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a_device">Device that contains the point.</param>
        /// <param name="a_pointUri">Point uri</param>
        /// <param name="a_pointName">Point name</param>
        private TBinaryInputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        { }

        /// <summary>
        /// Gets the point type for the binary input point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.BinaryInput; }
        }

        /// <summary>
        /// Gets the minor type for the binary input point.
        /// </summary>
        public override TPointMinorType MinorType
        {
            get { return TPointMinorType.Input; }
        }

        /// <summary>
        /// These pass straight to the base. An input point has no override info of its own.
        /// </summary>
        public override string StatusAsString
        {
            get
            {
                return base.StatusAsString;
            }
        }

        public override TPointControlState ControlState
        {
            get { return base.ControlState; }
        }

        public override TPointControlState AWBControlState
        {
            get { return base.AWBControlState; }
        }

        /// <summary>
        /// Builds a point from URI and name alone, with no state text, value or reference data.
        /// </summary>
        internal static TBinaryInputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TBinaryInputPointLight(a_device, a_pointUri, a_pointName);
        }
    }
}
