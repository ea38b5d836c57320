namespace Melremex.TTU.Data
{
    /// <summary>
    /// The parts of a reference to a point on another BACnet device. Device and instance count as
    /// valid until a lookup finds otherwise.
    /// </summary>
    internal class TPointReferenceDetails : IPointReferenceDetails
    {
        internal TPointReferenceDetails(string a_deviceId, string a_instance, string a_pointId, string a_pointType)
        {
            DeviceId = a_deviceId;
            Instance = a_instance;
            PointId = a_pointId;
            PointType = a_pointType;
            ValidDevice = true;
            ValidInstance = true;
        }

        public string DeviceName { get; set; }
        public string PointName { get; set; }
        public string DeviceId { get; set; }
        public string PointId { get; set; }
        public string Instance { get; set; }
        public string PointType { get; set; }
        public bool ValidDevice { get; set; }
        public bool ValidInstance { get; set; }
    }
}
