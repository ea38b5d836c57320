using System;

namespace TOPBase
{
    /// <summary>
    /// An object, value or definition looked up by name, URI or key was not found.
    /// </summary>
    public class TNotFoundException : Exception
    {
        public TNotFoundException(string message) : base(message) { }

        public TNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
