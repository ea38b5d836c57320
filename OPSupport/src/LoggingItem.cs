/*
 * Read-only description of a logged item: its URI, name and property, plus an optional unit and
 * value. Each field is set once through one of three constructors and can't be changed afterwards.
 */
using System;
using System.Windows.Forms;

namespace OPSupport
{
    public class LoggingItem
    {
        private readonly string name;
        private readonly string uri;
        private readonly string property;
        private readonly string unit;
        private readonly string value;

        public string Name
        {
            get { return name; }
        }

        public string Uri
        {
            get { return uri; }
        }

        public string Property
        {
            get { return property; }
        }

        public string Unit
        {
            get { return unit; }
        }

        public string Value
        {
            get { return value;  }
        }

        /// <summary>
        /// Leaves unit and value null; the next constructor adds only the unit.
        /// </summary>
        public LoggingItem(string aUri, string aName, string aProperty)
        {
            uri = aUri;
            name = aName;
            property = aProperty;
        }

        public LoggingItem(string aUri, string aName, string aProperty, string aUnit)
        {
            uri = aUri;
            name = aName;
            property = aProperty;
            unit = aUnit;
        }

        /// <summary>
        /// The value is the third parameter, ahead of property and unit.
        /// </summary>
        public LoggingItem(string aUri, string aName, string a_Value, string aProperty, string aUnit)
        {
            uri = aUri;
            name = aName;
            value = a_Value;
            property = aProperty;
            unit = aUnit;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Joins name and property with a dot, so name "Pump1" and property "Speed" give
        /// "Pump1.Speed"; ToString returns the name alone.
        /// </summary>
        public string DisplayString
        {
            get { return string.Format("{0}.{1}", Name, Property); }
        }
    }
}
