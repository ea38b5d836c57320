using System;
using System.Runtime.Serialization;

namespace OPSupport.App
{
    /// <summary>
    /// Defines the exception used by the LLID Binding Interface.
    /// </summary>
    [Serializable]
    public class TLLIDBindingInterfaceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the TLLIDBindingInterfaceException class.
        /// </summary>
        public TLLIDBindingInterfaceException() { }
        /// <summary>
        /// Initializes a new instance of the TLLIDBindingInterfaceException class.
        /// </summary>
        /// <param name="message">Exception message to store.</param>
        public TLLIDBindingInterfaceException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the TLLIDBindingInterfaceException class.
        /// </summary>
        /// <param name="message">Exception message to store.</param>
        /// <param name="innerException">Inner exception to store.</param>
        public TLLIDBindingInterfaceException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the TLLIDBindingInterfaceException class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TLLIDBindingInterfaceException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }


}
