/*
 * Holds a node number, a DRN and a device object reference as one value, with equality and hashing
 * over all three fields so two instances with the same contents compare equal and hash alike, as
 * needed for use as a dictionary or set key.
 */
using System;

namespace OPSupport.App
{
    public struct BindOut : IEquatable<BindOut>
    {
        private Int32 m_nNodeNumber;
        private Int32 m_nDRN;
        private String m_sDeviceObjectRef;

        public Int32 NodeNumber
        {
            set { m_nNodeNumber = value; }
            get { return m_nNodeNumber; }
        }

        public Int32 DRN
        {
            set { m_nDRN = value; }
            get { return m_nDRN; }
        }

        public String DeviceObjectRef
        {
            set { m_sDeviceObjectRef = value; }
            get { return m_sDeviceObjectRef; }
        }

        public override bool Equals(object obj)
        {
            // A null or any object that is not a boxed BindOut is unequal.
            if (!(obj is BindOut))
            {
                return false;
            }

            return Equals((BindOut)obj);
        }

        public bool Equals(BindOut other)
        {
            if (other.GetType() != this.GetType())
            {
                return false;
            }
            // The reference strings compare by value, and two null references count as equal.
            if (other.NodeNumber == this.NodeNumber && other.DRN == this.DRN && other.DeviceObjectRef == this.DeviceObjectRef)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Fields are combined by XOR, and a null reference adds 0: node 3, DRN 5, null
            // reference gives 3 ^ 5 = 6.
            return (m_nNodeNumber.GetHashCode() ^ m_nDRN.GetHashCode() ^ (m_sDeviceObjectRef == null ? 0 : m_sDeviceObjectRef.GetHashCode()));
        }

        public static bool operator ==(BindOut br1, BindOut br2)
        {
            return br1.Equals(br2);
        }

        public static bool operator !=(BindOut br1, BindOut br2)
        {
            return !br1.Equals(br2);
        }
    }
}
