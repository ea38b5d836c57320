/*
 * Contract for a component configuration that saves itself to XML and loads itself back.
 */
using System.Xml;

namespace BrilaLio
{
    public interface IComponentConfig
    {
        IComponentParameters Parameters { get; set; }
        bool Save(XmlWriter outputStream);
        bool Load(XmlReader inputStream);
    }
}
