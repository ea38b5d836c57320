using System;
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;
using OPSupport.App;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// One UC800 setpoint as it is backed up: its URI, value, display text and display name.
    /// </summary>
    internal class TUC800SetPoint : IDisposable
    {
        internal string Href { get; set; }
        internal object Value { get; set; }
        internal string Display { get; set; }
        internal string DisplayName { get; set; }

        /// <summary>
        /// Reads the smart value at the URI; null when the read fails.
        /// </summary>
        internal static TSmartValue GetSetPointValue(string a_href, string a_serverAddress)
        {
            AppObjectRead l_read = new AppObjectRead();
            l_read.ServerAddress = a_serverAddress;
            l_read.AddObject(a_href);
            if (l_read.Read(null, null) != TStatus.eOK)
            {
                return null;
            }
            return l_read.GetObjectSmartValue(a_href);
        }

        /// <summary>
        /// Reads the setpoint at the URI; null when it cannot be read or the device answers an
        /// error. With a_withDisplay the display text and name are taken too.
        /// </summary>
        internal static TUC800SetPoint GetSetPoint(string a_href, string a_serverAddress, bool a_withDisplay)
        {
            TSmartValue l_value = GetSetPointValue(a_href, a_serverAddress);
            if (l_value == null || l_value is TSmartError)
            {
                return null;
            }
            TUC800SetPoint l_setPoint = new TUC800SetPoint { Href = a_href, Value = l_value.GetValue() };
            if (a_withDisplay && l_value.InstanceMetadata != null)
            {
                l_setPoint.Display = l_value.InstanceMetadata.Display;
                l_setPoint.DisplayName = l_value.InstanceMetadata.DisplayName;
            }
            return l_setPoint;
        }

        /// <summary>
        /// Writes the setpoint as the attributes Restore reads back: Href, Value, Display and
        /// DisplayName.
        /// </summary>
        internal static void ConvertToXML(TUC800SetPoint a_setPoint, ref XmlElement a_node)
        {
            a_node.SetAttribute("Href", a_setPoint.Href);
            a_node.SetAttribute("Value", Convert.ToString(a_setPoint.Value, System.Globalization.CultureInfo.InvariantCulture));
            a_node.SetAttribute("Display", a_setPoint.Display ?? string.Empty);
            a_node.SetAttribute("DisplayName", a_setPoint.DisplayName ?? string.Empty);
        }

        public void Dispose()
        {
            Value = null;
        }
    }
}
