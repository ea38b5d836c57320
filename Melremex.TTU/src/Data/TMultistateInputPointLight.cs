using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a MultistateInputPoint.
    /// </summary>
    internal class TMultistateInputPointLight : TMultistatePointBaseLight, IMultistateInputPointLight
    {
        private TPointReference m_reference;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a_device">Device that contains the point.</param>
        /// <param name="a_pointSV">Point object SV used to create Multistate Input Point object.</param>
        internal TMultistateInputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Only the smart-value constructor sets the reference. It stays null for points built
            // by Create.
            m_reference = new TPointReference(a_pointSV, (IPointDevice)a_device);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="a_device">Device that contains the point.</param>
        /// <param name="a_pointUri">Point uri</param>
        /// <param name="a_pointName">Point name</param>
        private TMultistateInputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            :base(a_device, a_pointUri, a_pointName)
        {}

        /// <summary>
        /// Returns the point type of the Multistate input point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.MultistateInput; }
        }

        /// <summary>
        /// Gets the minor type for the multistate input point.
        /// </summary>
        public override TPointMinorType MinorType
        {
            get { return TPointMinorType.Input; }
        }

        /// <summary>
        /// These pass through to the base, because input points are never overridden here.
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
        /// Factory method for lightweight multistate input value object creation
        /// </summary>
        /// <param name="a_device">device</param>
        /// <param name="a_pointUri">point uri</param>
        /// <param name="a_pointName">point name</param>
        internal static TMultistateInputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            // The state texts start empty, so Value shows the fault text for index 0 and an empty
            // string otherwise.
            return new TMultistateInputPointLight(a_device, a_pointUri, a_pointName);
        }
    }
}
