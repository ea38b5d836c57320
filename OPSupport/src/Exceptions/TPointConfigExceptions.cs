/*
 * Defines the exceptions raised while configuring points, merging point configurations and
 * handling configuration files. Each type has the standard Exception constructors. The two point
 * types add one more constructor that records the offending point names in the inherited
 * Exception.Data dictionary, with each name used as both key and value, so a handler can list them
 * through Data.Keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using OPSupport.Roles.Documents;

namespace OPSupport.Exceptions
{
    /// <summary>
    /// Exceptions thrown in PointConfiguration phase
    /// </summary>
    public class TPointConfigExceptions : Exception
    {
        public TPointConfigExceptions() : base() {   }

        public TPointConfigExceptions(string message) : base(message) { }

        public TPointConfigExceptions(string message, Exception innerException) : base(message, innerException) { }
        
        protected TPointConfigExceptions(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// pointList must not be null, because the foreach would throw on it. Duplicate names are
        /// stored once: ["P1","P2","P1"] yields two Data entries.
        /// </summary>
        public TPointConfigExceptions(string message, List<string> pointList)
            : base(message)
        {                       
            foreach (string strPointName in pointList)
            {
                // Checking first avoids the ArgumentException that Data.Add raises for a key
                // already present.
                if (!Data.Contains(strPointName))
                {
                    Data.Add(strPointName, strPointName);
                }
            }            
        }
    }

    /// <summary>
    /// Subtype for the merge step, so a handler that catches TPointConfigExceptions also catches
    /// it.
    /// </summary>
    public class TMergePointConfigExceptions : TPointConfigExceptions
    {
        public TMergePointConfigExceptions() : base() { }

        public TMergePointConfigExceptions(string message) : base(message) { }

        public TMergePointConfigExceptions(string message, Exception innerException) : base(message, innerException) { }

        protected TMergePointConfigExceptions(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Calls the base with the message only, then fills Data with the same duplicate-skipping
        /// loop as the base list constructor.
        /// </summary>
        public TMergePointConfigExceptions(string message, List<string> pointList)
            : base(message)
        {
            foreach (string strPointName in pointList)
            {
                if (!Data.Contains(strPointName))
                {
                    Data.Add(strPointName, strPointName);
                }
            }            
        }       
    }

    /// <summary>
    /// Not derived from TPointConfigExceptions, so handlers for point errors do not catch it.
    /// </summary>
    public class TFileConfigExceptions : Exception
    {
        public TFileConfigExceptions() : base() { }

        public TFileConfigExceptions(string message) : base(message) { }

        public TFileConfigExceptions(string message, Exception innerException) : base(message, innerException) { }

        protected TFileConfigExceptions(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
