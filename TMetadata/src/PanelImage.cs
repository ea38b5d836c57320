/*
 * Defines the XML serialization layout of a panel image file: a PanelImage root with Vendor and
 * Image attributes, FileHeader children, and a SupportedObjects list of Object items, each with
 * Type and Version attributes and its text as Value. NewDataSet wraps several PanelImage elements.
 */
using System;
using System.Xml.Serialization;

namespace TMetadata
{
    public class PanelImage
    {
        [XmlElement("FileHeader", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PanelImageFileHeader[] FileHeader { get; set; }

        /// <summary>
        /// With no name given, the array element takes the property name, so the XML is a
        /// SupportedObjects element holding Object children.
        /// </summary>
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Object", typeof(PanelImageSupportedObjectsObject), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PanelImageSupportedObjectsObject[] SupportedObjects { get; set; }

        [XmlAttribute("Vendor")]
        public string Vendor { get; set; }

        [XmlAttribute("Image")]
        public string Image { get; set; }
    }

    public class PanelImageFileHeader
    {
        [XmlAttribute("FileType")]
        public string FileType { get; set; }
    }

    public class PanelImageSupportedObjectsObject
    {
        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("Version")]
        public string Version { get; set; }

        /// <summary>
        /// The element's inner text, not an attribute, fills Value.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    public class NewDataSet
    {
        [XmlElement("PanelImage")]
        public PanelImage[] Items { get; set; }
    }
}
