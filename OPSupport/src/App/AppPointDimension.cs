/*
 * Plain holder for one point dimension, with each property bound to an XML element of the same
 * name for XmlSerializer; nothing is validated, unset strings stay null and Value defaults to 0.
 */
using System.Xml.Serialization;

namespace OPSupport.App
{
    [XmlRoot("AppPointDimension")]
    public class AppPointDimension
    {
        private string m_href;
        /// <summary>
        /// Dimension number, which AppPointDimensionList uses as its dictionary key.
        /// </summary>
        private int m_value;
        private string m_label;
        private string m_unit;
        private string m_symbol;

        [XmlElement("Href")]
        public string Href
        {
            get { return m_href; }
            set { m_href = value; }
        }
        [XmlElement("Label")]
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }
        [XmlElement("Unit")]
        public string Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }
        [XmlElement("Value")]
        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        [XmlElement("Symbol")]
        public string Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value;}
        }
    }
}
