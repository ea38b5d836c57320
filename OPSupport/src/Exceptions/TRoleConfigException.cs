/*
 * Exception for role configuration errors. It has only the standard message, inner exception and
 * serialization constructors and adds no data of its own.
 */
using System;
using System.Runtime.Serialization;

namespace OPSupport.Exceptions
{
    public class TRoleConfigException : Exception
    {
        public TRoleConfigException() : base() { }

        public TRoleConfigException(string message) : base(message) { }

        public TRoleConfigException(string message, Exception innerException) : base(message, innerException) { }

        protected TRoleConfigException(SerializationInfo info, StreamingContext context) : base(info, context) { }        
    }   
}
