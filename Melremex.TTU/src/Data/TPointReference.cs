namespace Melremex.TTU.Data
{
    using TObjectModel.TObjectMgr;

    /// <summary>
    /// A termination a point can refer to: its URI, and the name the device gives that URI.
    /// </summary>
    internal class TPointReference : IPointReference
    {
        private readonly IPointDevice m_device;

        internal TPointReference(string a_referenceUri, IPointDevice a_device)
        {
            ReferenceUri = a_referenceUri;
            m_device = a_device;
        }

        /// <summary>
        /// Takes the URI from the point's "reference" element; a point without one has none.
        /// </summary>
        internal TPointReference(TSmartValue a_pointSV, IPointDevice a_device)
            : this(a_pointSV.Contains("reference") ? a_pointSV.ConstituantSmartValues["reference"].GetValue().ToString() : null, a_device)
        {
        }

        public string Reference
        {
            get { return m_device.GetReferenceName(ReferenceUri, TPointType.Unknown); }
        }

        public string ReferenceUri { get; set; }
    }
}
