/*
 * Carries one device state change event: the device's URI, its vendor id and a flag set saying
 * what changed. Its internal constructor fixes the change type, and URI and Vendor are set
 * afterwards. Dispatch hands the whole object to DeviceStateChangeEvent on the associated Link.
 */
using System;
using TOPBase;

namespace TOPKernel.TCommunicationMgr
{
    public class DeviceStateChangeEventArgs : LinkEventArgs
    {
        private URI m_uri = null;
        public URI URI 
        { 
            get
            {
                return m_uri;
            }
            set
            {
                m_uri = value;
            }
        }

        private int m_vendorId = 0;
        public int Vendor
        {
            get
            {
                return m_vendorId;
            }
            set
            {
                m_vendorId = value;
            }
        }

        /// <summary>
        /// Each value is a distinct power of two, so one Type can hold several changes at once. For
        /// example, CommRestore | VendorChange gives 12.
        /// </summary>
        [Flags]
        public enum Types
        {
            None = 0,
            NewDevice = 1,
            CommLoss = 2,
            CommRestore = 4,
            VendorChange = 8,
            AddressChange = 16,
        }

        private Types m_type = Types.None;
        public Types Type
        {
            get
            {
                return m_type;
            }
            internal set
            {
                m_type = value;
            }
        }

        internal override void Dispatch()
        {
            Link.DeviceStateChangeEvent(this);
        }

        /// <summary>
        /// Only internal code creates these objects. URI stays null and Vendor stays 0 until they
        /// are set.
        /// </summary>
        internal DeviceStateChangeEventArgs(Types type)
        {
            m_type = type;
        }
    }
}
