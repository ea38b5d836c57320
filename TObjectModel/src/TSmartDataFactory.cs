#region Using Directives

using System;
using TOPBase;
using TMetadata;

#endregion //Using Directives

namespace TObjectModel
{
    /// <summary>
    /// Factory for SmartData objects.
    /// This class cannot be instantiated.
    /// </summary>
    public sealed class TSmartDataFactory
    {
        /// <summary>
        /// Private constructor to prevent instance creation
        /// </summary>
        private TSmartDataFactory()
        {
        }

        /// <summary>
        /// Create SmartData from InstanceURI information
        /// </summary>
        public static TSmartData CreateSmartData(
            URI instanceURI, TMetadataKey metadataKey)
        {
            if (instanceURI == null)
            {
                throw (new ArgumentNullException("instanceURI"));
            }
            TSmartData smartData = 
                CreateSmartData(metadataKey);

            // Check for consistency
            TBACnetURI bacnetURI = instanceURI as TBACnetURI;
            // A URI that names only a device skips the type check; any other BACnet URI must carry
            // the same object type as the metadata.
            if (bacnetURI != null && !bacnetURI.DeviceOnly &&
                bacnetURI.ObjectType != smartData.Metadata.ObjectType)
            {
                throw new ArgumentException(String.Format(
                    "URI object type ({0}) must equal key type ({1})",
                     bacnetURI.ObjectType, smartData.Metadata.ObjectType),
                     "instanceURI");
            }

            // Set last, so no smart data is built for a URI that does not match the metadata.
            smartData.InstanceURI = instanceURI;
            return (smartData);
        }

        /// <summary>
        /// Create SmartData based on input arguments
        /// </summary>
        public static TSmartData CreateSmartData()
        {
            return (new TSmartData());
        }

        /// <summary>
        /// Create SmartData based on input arguments
        /// </summary>
        public static TSmartData CreateSmartData(TMetadataKey metadataKey)
        {
            // Check inputs
            if (metadataKey == null)
            {
                throw (new ArgumentNullException("metadataKey"));
            }

            TSmartData smartData = new TSmartData();
            // Throws TNotFoundException or TMetadataException when the metadata cannot be
            // resolved.
            IMetadata metadata = TApplicationUtility.GetMetadata(metadataKey.Key);
            
            smartData.Metadata = metadata;            
            return (smartData);
        }
    }
}
