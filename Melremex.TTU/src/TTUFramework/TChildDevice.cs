using OPSupport.App;
using OPSupport;
using Melremex.TTU.Data;
using IDevice = Melremex.TTU.Data.IDevice;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Contains info about a child device objects
    /// </summary>
    public class TChildDevice : IChildDevice
    {
        /// <summary>
        /// Name of device
        /// </summary>
        private string m_Name;

        /// <summary>
        /// IMC index number
        /// </summary>
        private string m_IMCIndex;

        /// <summary>
        /// Device type
        /// </summary>
        private XMDeviceTypes m_DeviceType;

        /// <summary>
        /// WCI number
        /// </summary>
        private string m_WciNumber;

        /// <summary>
        /// Child device type
        /// </summary>
        private ChildDeviceType m_ChildDeviceType;

        /// <summary>
        /// Device object
        /// </summary>
        private IDevice m_Device;

        /// <summary>
        /// Name of the child device
        /// </summary>
        public string Name
        {
            // A plain data holder: no validation, and every field may be null or default until
            // set.
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// IMC index for the child device
        /// </summary>
        public string IMCIndex
        {
            get { return m_IMCIndex; }
            set { m_IMCIndex = value; }
        }

        /// <summary>
        /// Device type of the child device
        /// </summary>
        public XMDeviceTypes DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }

        /// <summary>
        /// Wci of the child device
        /// </summary>    
        public string WciNumber
        {
            get { return m_WciNumber; }
            set { m_WciNumber = value; }
        }

        /// <summary>
        /// Child device type
        /// </summary>           
        public ChildDeviceType ChildDeviceType
        {
            get { return m_ChildDeviceType; }
            set { m_ChildDeviceType = value; }
        }

        /// <summary>
        /// Child device
        /// </summary>
        public IDevice Device
        {
            // Holds the device object for this child and may be null; nothing here keeps it
            // consistent with DeviceType or ChildDeviceType.
            get { return m_Device; }
            set { m_Device = value; }
        }
    }
}
