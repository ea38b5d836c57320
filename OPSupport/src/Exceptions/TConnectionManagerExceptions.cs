using System;

namespace OPSupport
{
    /// <summary>
    /// The connection manager could not load its metadata or set up its communication link.
    /// </summary>
    public class TConnectionManagerInitializeException : Exception
    {
        public TConnectionManagerInitializeException(string message) : base(message) { }
    }

    /// <summary>
    /// A smart value could not be read from the controller.
    /// </summary>
    public class SmartValueReadException : Exception
    {
        public SmartValueReadException(string message) : base(message) { }
    }

    /// <summary>
    /// A smart value could not be created for a contract.
    /// </summary>
    public class SmartValueCreateException : Exception
    {
        public SmartValueCreateException(string message) : base(message) { }
    }
}
