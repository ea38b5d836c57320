#region Using Directives
using System;
using TMetadata;
using TOPBase;
using System.Diagnostics.CodeAnalysis;


#endregion //Using Directives

namespace TObjectModel
{
    /// <summary>
    /// This class manage the frequent conversion to/from usual ids (like device.type and device.instance) 
    /// and the BACnet Object Identifier (currently the result of ((type<<22)+instance).
    /// </summary>
    public sealed class TApplicationUtility
    {
        private TApplicationUtility()
        {
        }
        #region Constants

        /// <summary>
        /// Bit mask to extract the Alarm Object Instance 
        /// (the 24 LSB).
        /// </summary>
        public const uint ALARM_OBJECT_INSTANCE_MASK = 0x00FFFFFF;

        /// <summary>
        /// Shift to extract the Alarm Object Type
        /// (shift the 8 MSB by 24).
        /// </summary>
        public const int ALARM_OBJECT_TYPE_SHIFT_BITS = 0x00000018;

        /// <summary>
        /// Bit mask to extract the Object Instance 
        /// (the 22 LSB).
        /// </summary>
        public const uint OBJECT_INSTANCE_MASK = 0x003FFFFF;

        /// <summary>
        /// Shift to extract the Object Type
        /// (shift the 10 MSB by 22).
        /// </summary>
        public const int OBJECT_TYPE_SHIFT_BITS = 0x00000016;

        #endregion //Constants

        /// <summary>
        /// Extracts the type from an integer object identifier.
        /// </summary>
        /// <param name="objectIdentifier">Object identifier to get the type from.</param>
        /// <returns>The object type of the object identifier.</returns>
        /// <seealso cref="OBJECT_TYPE_SHIFT_BITS"/>
        public static int GetObjectType(uint objectIdentifier)
        {
            // The type is the bits above bit 22, so no mask is needed. Example: 0x02000005 >> 22 =
            // 8.
            return (int)(objectIdentifier >> OBJECT_TYPE_SHIFT_BITS);
        }

        /// <summary>
        /// Extracts the instance from an integer object identifier.
        /// </summary>
        /// <param name="objectIdentifier">Object identifier to extract the instance from.</param>
        /// <returns>The object instance of the object identifier.</returns>
        /// <seealso cref="OBJECT_INSTANCE_MASK"/>
        public static int GetObjectInstance(uint objectIdentifier)
        {
            // Keeps the low 22 bits. Example: 0x02000005 & 0x3FFFFF = 5.
            return ((int)objectIdentifier & (int)OBJECT_INSTANCE_MASK);
        }

        /// <summary>
        /// Generates the BACnet device identifier from the device instance.
        /// </summary>
        /// <param name="a_deviceInstance">Device instance to generate the identifier from.</param>
        /// <returns>The object identifier as an integer.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If there is an error generating the object identifier.</exception>
        public static uint GetBACnetDeviceIdentifier(int a_deviceInstance)
        {
            // Check for valid values for the object instance.
            if ((a_deviceInstance > OBJECT_INSTANCE_MASK) || (a_deviceInstance < 0))
            {
                // The instance must fit in 22 bits, that is 0 to 4194303, or it would spill into
                // the type bits.
                throw (new ArgumentOutOfRangeException("a_deviceInstance", a_deviceInstance, null));
            }

            // Example: type 8 and instance 81080 give (8 << 22) + 81080 = 33635448.
            return ((uint)((TObjectType.Device << OBJECT_TYPE_SHIFT_BITS) + a_deviceInstance));
        }

        /// <summary>
        /// Creates an identifier from the provided type and instnance.
        /// </summary>
        /// <param name="a_tObjectType">The type to create an object identifier from.</param>
        /// <param name="a_iObjectInstance">The instance to create an object identifier from.</param>
        /// <returns>The object identifier as an integer.</returns>
        public static uint GetObjectIdentifier(int a_tObjectType, int a_iObjectInstance)
        {
            // Nothing is range-checked here: an instance at or above 2^22 carries into the type
            // field, and a type of 1024 or more overflows 32 bits.
            return ((uint)((a_tObjectType << OBJECT_TYPE_SHIFT_BITS) + a_iObjectInstance));
        }

        /// <summary>
        /// Gets the type of an alarm object from an integer object identifier.
        /// </summary>
        /// <param name="objectIdentifier">Object Identifier to get the alarm type from.</param>
        /// <returns>The object type of the alarm object identifier.</returns>
        /// <seealso cref="ALARM_OBJECT_TYPE_SHIFT_BITS"/>
        public static int GetAlarmObjectType(uint objectIdentifier)
        {
            // Alarm identifiers use an 8-bit type above a 24-bit instance, unlike the 10/22 split
            // used for ordinary objects.
            return ((int)(objectIdentifier >> ALARM_OBJECT_TYPE_SHIFT_BITS));
        }

        /// <summary>
        /// Extracts the instance of alarm object from an integer object identifier.
        /// </summary>
        /// <param name="objectIdentifier">Object Identifier to extract the instance from.</param>
        /// <returns>The object instance of the alarm object identifier.</returns>
        /// <seealso cref="ALARM_OBJECT_INSTANCE_MASK"/>
        public static int GetAlarmObjectInstance(uint objectIdentifier)
        {
            // Keeps the low 24 bits, e.g. 0x05000010 gives 16.
            return ((int)objectIdentifier & (int)ALARM_OBJECT_INSTANCE_MASK);
        }

        /// <summary>
        /// Builds an alarm object identifier from an object type and
        /// an alarm instance.
        /// </summary>
        /// <param name="objectType">The object type.</param>
        /// <param name="objectInstance">The alarm instance.</param>
        /// <returns>The alarm object identifier built.</returns>
        public static uint GetAlarmObjectIdentifier(int objectType, int objectInstance)
        {
            // Unchecked like GetObjectIdentifier: an instance at or above 2^24 corrupts the type
            // field.
            return ((uint)((objectType << ALARM_OBJECT_TYPE_SHIFT_BITS) + objectInstance));
        }

        /// <summary>
        /// Gets the <see cref="IMetadata"/> from a URI. Helper method.
        /// </summary>
        /// <param name="uri">URI as string.</param>
        /// <returns>The metadata object, if successful.</returns>
        /// <exception cref="TMetadataException">If metadata has not been initialized.</exception>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
        public static IMetadata GetMetadata(string uri)
        {
            IMetadata metadata = null;

            TStatus status = TMetadataManager.Get(uri, out metadata);

            // A missing key is reported as not found; any other failure status is reported as
            // metadata not being initialised.
            if (status == TStatus.M_META_DATA_NOT_FOUND)
            {
                throw new TNotFoundException(String.Format(
                    Properties.Resources.MetadataNotFound, uri));
            }
            else if (status != TStatus.M_SUCCESS)
            {
                throw new TMetadataException(Properties.Resources.MetadataNotInitialized);
            }

            return (metadata);
        }
    }
}
