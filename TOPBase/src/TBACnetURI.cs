/*
 * Parses and builds BACnet addresses of the form scheme/device/type/instance[/property[/index]],
 * keeping each part in its own field and caching a Uri built from them. Every public setter marks
 * the address dirty, and Identifier rebuilds the cached Uri from ToString the next time it is
 * read. The string constructor hands the raw identity to the base class first, then Initialize
 * splits it into fields and clears the dirty flag. Setting any object part turns a device-only
 * address into an object address, and no public member turns it back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using TOPBase.Properties;

namespace TOPBase
{
    /// <summary>
    /// BACnet address written as scheme/device/type/instance[/property[/index]]. The object id
    /// packs the type into the top 10 bits and the instance into the low 22 bits.
    /// </summary>
    [Serializable]
    public class TBACnetURI : URI
    {
        #region Constructors

        public TBACnetURI() :
            base()
        {
            // Sets the field directly instead of through Scheme, so a new address does not start
            // out marked dirty.
            m_scheme = DefaultScheme;
        }

        /// <summary>
        /// Creates an object address; assigning ObjectId marks the address dirty and clears
        /// DeviceOnly.
        /// </summary>
        public TBACnetURI(int deviceInstance, uint objectType, uint objectInstance) :
            this()
        {
            DeviceInstance = deviceInstance;
            // For example, type 2 and instance 5 give (2 << 22) | 5 = 0x00800005.
            ObjectId = (objectType << 22) | (objectInstance);
        }

        /// <summary>
        /// Creates a device-only address, for example device 1234, which ToString renders as
        /// scheme/1234.
        /// </summary>
        public TBACnetURI(int deviceInstance) :
            this()
        {
            DeviceInstance = deviceInstance;
            DeviceOnly = true;
        }

        /// <summary>
        /// The base constructor receives the raw string before Initialize parses it, so a malformed
        /// identity raises ArgumentException from Initialize after base construction has run.
        /// </summary>
        public TBACnetURI(string identity) :
            base(identity)
        {
            Initialize(identity);
        }


        /// <summary>
        /// Copies every field so the copy keeps the same dirty state and cached parts.
        /// </summary>
        public TBACnetURI(TBACnetURI uri) :
            base(uri)
        {
            // With a null source nothing is copied, and m_scheme stays null because this
            // constructor chains to base(uri) rather than to the default constructor.
            if (uri != null)
            {
                DeviceOnly = uri.DeviceOnly;
                m_dirty = uri.m_dirty;
                m_scheme = uri.m_scheme;
                m_deviceId = uri.m_deviceId;
                m_objectId = uri.m_objectId;
                m_property = uri.m_property;
                m_propertyIndex = uri.m_propertyIndex;
            }
        }
        #endregion

        #region Constant

        /// <summary>
        /// Marks an unset property index; ObjectType also returns it for a device-only address.
        /// </summary>
        [NonSerialized]
        private const int IndexUndefined = -1;
        /// <summary>
        /// The top 10 bits of the object id hold the type; InstanceMask below covers the remaining
        /// low 22 bits.
        /// </summary>
        [NonSerialized]
        private const uint ObjectTypeMask = 0xffc00000;
        [NonSerialized]
        private const uint InstanceMask = 0x3fffff;
        /// <summary>
        /// OR-ed into the device id, so DeviceInstance strips it again with InstanceMask.
        /// </summary>
        [NonSerialized]
        private const int DeviceTypeMask = 0x02000000;
        /// <summary>
        /// Scheme for addresses built without a string; the string constructor takes the scheme
        /// from the first segment instead.
        /// </summary>
        [NonSerialized]
        private const string DefaultScheme = "bacnet:8";

        #endregion

        #region Public Properties

        /// <summary>
        /// Raw device id including the device-type bits; any write marks the cached Uri stale.
        /// </summary>
        public uint DeviceId
        {
            get
            {
                return m_deviceId;
            }
            set
            {
                m_deviceId = value;
                Dirty = true;
            }
        }

        public int DeviceInstance
        {
            get
            {
                // Only the low 22 bits are kept, so the device-type bits never show in the
                // instance.
                return (int)DeviceId & (int)InstanceMask;
            }
            set
            {
                // The value is OR-ed in without masking, so 1234 becomes 0x020004D2 and the getter
                // returns 1234 again.
                DeviceId = (uint)(DeviceTypeMask | value);
            }
        }

        /// <summary>
        /// Decimal text of DeviceInstance; the setter uses Convert.ToInt32, so non-numeric text
        /// throws FormatException and null gives device 0.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return Convert.ToString(DeviceInstance);
            }
            set
            {
                DeviceInstance = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// The setter is private, so only the constructors, Initialize and the object setters
        /// change it.
        /// </summary>
        public bool DeviceOnly
        {
            get
            {
                return m_deviceOnly;
            }
            private set
            {
                m_deviceOnly = value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string DeviceUri
        {
            // Returns null for a device-only address; otherwise scheme/device/type/instance
            // without the property.
            get
            {
                string uri = null;
                if (!DeviceOnly)
                {
                    StringBuilder sb = new StringBuilder(Scheme);
                    sb.Append("/");
                    sb.Append(DeviceInstance);
                    sb.Append("/");
                    sb.Append(ObjectType);
                    sb.Append("/");
                    sb.Append(ObjectInstance);
                    uri = sb.ToString();
                }
                return uri;
            }
        }

        /// <summary>
        /// True when some part changed after m_identifier was last built; cleared by BuildIdentity
        /// and at the end of Initialize.
        /// </summary>
        private bool Dirty
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        }


        /// <summary>
        /// Rebuilds the cached Uri only after some part has changed.
        /// </summary>
        public override Uri Identifier
        {
            get
            {
                if (Dirty)
                {
                    BuildIdentity();
                }
                return m_identifier;
            }
        }

        public int ObjectType
        {
            get
            {
                int type = IndexUndefined;
                if (!DeviceOnly)
                {
                    // Gives -1 for a device-only address.
                    type = (int)((ObjectId & ObjectTypeMask) >> 22);
                }
                return type;
            }
            set
            {
                // Keeps the instance bits and replaces the type; only the low 10 bits of value
                // survive the shift, so type 3 with instance 5 gives 0x00C00005.
                uint oid = ObjectId & InstanceMask;
                oid = oid | ((uint)value << 22);
                ObjectId = oid;
                DeviceOnly = false;
            }
        }

        /// <summary>
        /// Packed type and instance; the ObjectType and ObjectInstance setters each rebuild it from
        /// the other part.
        /// </summary>
        public uint ObjectId
        {
            get
            {
                return m_objectId;
            }
            set
            {
                m_objectId = value;
                Dirty = true;
                // Setting any object part turns the address into an object address.
                DeviceOnly = false;
            }
        }

        public int ObjectInstance
        {
            get
            {
                return (int)ObjectId & (int)InstanceMask;
            }
            set
            {
                // The instance must fit in 22 bits, so the range is 0 to 0x3fffff.
                if (value > InstanceMask || value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Keeps the type bits and replaces the instance, so type 2 with new instance 7
                // gives 0x00800007.
                uint oid = ObjectId & ObjectTypeMask;
                oid = oid | (uint)value;
                ObjectId = oid;
                DeviceOnly = false;
            }
        }

        public string ObjectName
        {
            get
            {
                return Convert.ToString(ObjectInstance);
            }
            set
            {
                // Convert.ToInt32 throws FormatException for non-numeric text; the range check
                // repeats the one in ObjectInstance.
                int instance = Convert.ToInt32(value);
                if (instance > InstanceMask || instance < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                ObjectInstance = instance;
                Dirty = true;
            }
        }

        /// <summary>
        /// Starts at the value that ToString treats as unset, and ToString writes it only for
        /// object addresses.
        /// </summary>
        public int Property
        {
            get
            {
                return m_property;
            }
            set
            {
                m_property = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// IndexUndefined (-1) means no index segment; any other value is appended after the
        /// property in ToString.
        /// </summary>
        public int PropertyIndex
        {
            get
            {
                return m_propertyIndex;
            }
            set
            {
                m_propertyIndex = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Written as-is as the first segment by ToString and DeviceUri.
        /// </summary>
        public string Scheme
        {
            get
            {
                return m_scheme;
            }
            set
            {
                m_scheme = value;
                Dirty = true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Uses the copy constructor, so the copy keeps the source's dirty flag and cached parts.
        /// </summary>
        public override URI DeepCopy()
        {
            return new TBACnetURI(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Needs at least scheme/device. A third part that is empty stays device-only, but an
        /// object type needs an instance after it. A number that cannot be parsed becomes
        /// ArgumentException.
        /// </summary>
        private void Initialize(string identity)
        {
            // Split keeps empty segments, so "bacnet:8/5/" yields three parts with an empty third
            // and stays device-only.
            string[] parts = identity.Split('/');

            int length = parts.Length;
            if (length < 2)
            {
                throw new ArgumentException(Resources.IllegalBACnetURI);
            }
            try
            {
                m_scheme = parts[0];

                if (parts[1].Length == 0)
                {
                    throw new ArgumentException(Resources.IllegalBACnetURI);
                }

                // Text such as "x" raises FormatException, turned into ArgumentException below;
                // negative or too-large numbers raise OverflowException, which is not caught here.
                uint deviceId = Convert.ToUInt32(parts[1]);
                // The device id from the string is stored together with the device-type bits.
                DeviceId = (uint)DeviceTypeMask | deviceId;

                DeviceOnly = true;

                // Object parsing starts when there are more than three parts or a non-empty third
                // one; "bacnet:8/5//" has four parts with an empty third and is rejected just
                // below.
                if (length > 3 || (length == 3 && parts[2].Length != 0))
                {
                    if (parts[2].Length == 0)
                    {
                        throw new ArgumentException(Resources.IllegalBACnetURI);
                    }

                    uint type = Convert.ToUInt32(parts[2]);

                    if (length < 4 || parts[3].Length == 0)
                    {
                        throw new ArgumentException(Resources.IllegalBACnetURI);
                    }
                    uint instance = Convert.ToUInt32(parts[3]);
                    // For "bacnet:8/5/2/5" this gives 0x00800005, and assigning ObjectId already
                    // clears DeviceOnly.
                    ObjectId = (type << 22) | instance;

                    DeviceOnly = false;

                    if (length >= 5)
                    {
                        if (parts[4].Length == 0)
                        {
                            throw new ArgumentException(Resources.IllegalBACnetURI);
                        }
                        // Property and index are set through their fields, so they do not touch
                        // Dirty.
                        m_property = Convert.ToInt32(parts[4]);
                    }
                    if (length >= 6)
                    {
                        if (parts[5].Length == 0)
                        {
                            throw new ArgumentException(Resources.IllegalBACnetURI);
                        }
                        m_propertyIndex = Convert.ToInt32(parts[5]);
                    }
                }
                // The identifier comes from the base constructor, so nothing needs rebuilding yet.
                Dirty = false;
            }
            catch (FormatException ex)
            {
                throw new ArgumentException(Resources.IllegalBACnetURI, ex);
            }
        }

        private void BuildIdentity()
        {
            // The ToString output is passed to Uri, which throws UriFormatException if the text is
            // not a valid absolute URI.
            m_identifier = new Uri(ToString());
            Dirty = false;
        }

        /// <summary>
        /// Device 5, type 2, instance 5, property 85 and index -1 give "bacnet:8/5/2/5/85"; a
        /// device-only address gives "bacnet:8/5".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Scheme);
            sb.Append("/");
            sb.Append(DeviceInstance);
            if (!DeviceOnly)
            {
                sb.Append("/");
                sb.Append(ObjectType);
                sb.Append("/");
                sb.Append(ObjectInstance);

                // This value in Property means no property was set, so the property and index
                // segments are left out.
                if (Property != 42949672)
                {
                    sb.Append("/");
                    sb.Append(Property);
                }
                if (PropertyIndex != IndexUndefined)
                {
                    sb.Append("/");
                    sb.Append(PropertyIndex);
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Data Member

        private string m_scheme;
        private uint m_deviceId;
        private int m_property = 42949672;
        private int m_propertyIndex = IndexUndefined;
        private uint m_objectId;
        private bool m_dirty = false;
        /// <summary>
        /// Starts true, so a fresh address renders as scheme/device until an object part is set.
        /// </summary>
        private bool m_deviceOnly = true;

        #endregion
    }
}
