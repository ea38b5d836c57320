/*
 * Declares the per-property settings a metadata node exposes: its value, its array and list shape,
 * read, write and refresh behaviour, virtual and exception flags, and string facets such as Href,
 * Unit, Min, Max and TimeZone that match ObixFacet names. Most members can be read and written,
 * but VirtualType, UploadLimitValues, RequiresCommState and HasExceptionRule are get-only.
 */
using System;

using TOPBase;

namespace TMetadata
{
    public interface IPropertyAttributes
    {
        /// <summary>
        /// Typed as object, so callers must cast to whatever type the implementation stores.
        /// </summary>
        object Value { get; set; }

        bool IsArray { get; set; }

        bool IsList { get; set; }

        bool IsUCMResident { get; set; }

        int PropertySegment { get; set; }

        bool IsReadable { get; set; }

        bool IsWritable { get; set; }

        int RefreshFrequency { get; set; }

        bool IsValid { get; set; }

        bool HasExceptionRule { get; }

        bool IsException(object param);

        int Dimension { get; set; }

        bool IsFragile { get; set; }

        string FormatMask { get; set; }

        object ElementsUsed { get; set; }

        string Name { get; set; }

        bool ForceElementSplit { get; set; }

        bool IsCommandable { get; set; }

        string PropertyId { get; set; }

        int DataType { get; set; }

        object ProtocolDataType { get; set; }

        bool HasIsolatedIO { get; set; }

        int ArrayLength { get; set; }

        bool IsPropertyTESUIConfigurable { get; set; }

        bool IsPropertyReadOnDiscovery { get; set; }

        bool IsVolatile { get; set; }

        bool IsFalsePositive { get; set; }

        /// <summary>   Gets or sets a value indicating whether this object is virtual.  </summary>
        /// <value> true if this object is virtual, false if not.</value>
        bool IsVirtual { get; set; }

        int VirtualType { get; }

        bool UploadLimitValues { get; }

        bool RequiresCommState { get; }
 
        /// <summary>
        /// Name and HasRule have the same signatures as in IDeviceAttributes, so a class
        /// implementing both interfaces meets each pair with one member unless it implements them
        /// explicitly.
        /// </summary>
        bool HasRule(TMetadataRequest.Attrib ruleType);

        string Href { get; set; }

        bool IsNull{ get; set; }

        string Icon { get; set; }

        string DisplayName { get; set; }

        string Status { get; set; }

        string Of { get; set; }

        string Min { get; set; }

        string Max { get; set; }

        string In { get; set; }

        string Out { get; set; }

        string Range { get; set; }

        string Unit { get; set; }

        /// <summary>
        /// An int, unlike the string-typed facets around it.
        /// </summary>
        int Precision { get; set; }

        string Display { get; set; }

        string Is { get; set; }

        string TimeZone { get; set; }
    }
}
