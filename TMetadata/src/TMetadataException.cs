using System;
using System.Runtime.Serialization;

namespace TMetadata
{
    /// <summary>
    /// Metadata could not be loaded or is not valid, with the standard exception constructors.
    /// </summary>
    public class TMetadataException : Exception
    {
        public TMetadataException() : base() { }

        public TMetadataException(string message) : base(message) { }

        public TMetadataException(string message, Exception innerException) : base(message, innerException) { }

        protected TMetadataException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A metadata attribute was evaluated but has no value.
    /// </summary>
    public class TAttributeMissingException : TMetadataException
    {
        public TAttributeMissingException() : base() { }

        public TAttributeMissingException(string message) : base(message) { }

        public TAttributeMissingException(string message, Exception innerException) : base(message, innerException) { }

        protected TAttributeMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
