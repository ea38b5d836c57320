/*
 * Declares metadata nodes arranged as a tree. Each node has a Parent and an ordered Childs list,
 * can be searched by child name, and links to an override and to a list of "is" metadata. Each
 * node also reads and writes string facets by name. The ObixFacet enum lists the facet names that
 * those string keys can take.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMetadata
{
    /// <summary>
    /// Name is fixed at 0 and the rest count up in declaration order, so inserting a member shifts
    /// every later value.
    /// </summary>
    public enum ObixFacet
    {
        Name = 0,
        Href,
        Is,
        Null,
        Icon,   
        DisplayName,   
        Display,
        Writable,    
        Status,    
        Val,    
        Of,    
        Min,    
        Max,    
        In,    
        Out,     
        Range,    
        Unit,    
        Precision,    
        TZ
    }

    public interface IEvoxMetadata : IMetadata, IDeviceAttributes, IPropertyAttributes
    {
        string AbsoluteMetaPath { get; }

        void AddChild(IEvoxMetadata a_Kid);

        int ChildCount { get; }

        IList<IEvoxMetadata> Childs { get; }

        string ContractName { get; set; }

        IMetadata CreateInstanceMetadata();

        string ElementTypeName { get; }

        IEvoxMetadata GetChildByName(string a_ChildName);

        string GetFacetValue(string a_Facet);

        IEvoxMetadata ImpliedIsMeta { get; set; }

        IList<IEvoxMetadata> IsMetaList { get; }

        void SetIsMetaList(IList<IEvoxMetadata> a_MetadataList);

        IEvoxMetadata OverrideOf { get; set; }

        IEvoxMetadata Parent { get; set; }

        void SetFacetValue(string a_Facet, string a_Value);

        bool IsValType();  
    }
}
