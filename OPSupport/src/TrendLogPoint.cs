/*
 * Mutable pairing of a trend log, given by its URI and name, with the point it records and that
 * point's property. All fields start null and are set through the properties.
 */
using System.Windows.Forms;

namespace OPSupport
{
    public class TrendLogPoint
    {
        private string logUri;
        private string logName;
        private string pointUri;
        private string pointName;
        private string property;

        public string LogUri
        {
            get { return logUri; }
            set { logUri = value; }
        }

        public string LogName
        {
            get { return logName; }
            set { logName = value; }
        }

        public string PointUri
        {
            get { return pointUri; }
            set { pointUri = value; }
        }

        public string PointName
        {
            get { return pointName; }
            set { pointName = value; }
        }

        public string Property
        {
            get { return property; }
            set { property = value; }
        }

        /// <summary>
        /// The string form is the log name alone, or null if it was never set.
        /// </summary>
        public override string ToString()
        {
            return LogName;
        }
    }
}
