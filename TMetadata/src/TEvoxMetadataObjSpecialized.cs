using System;
using System.Collections.Generic;
using System.Diagnostics;
using TOPBase;

namespace TMetadata
{
    // TEvoxMetadataObjSpecialized extends the md:obj element 
    // with the definition of the md:elem it contains
    // Use to own the controller-related properties
    // with Dspec= as controller extensions. For 
    // example, ENUM_MAPS=
    /// <summary>
    /// TEvoxMetadataObjSpecialized extends the md:obj element 
    /// with the definition of the md:elem it contains
    /// <para>
    /// version 1 - first release
    /// </para>
    /// </summary>
    public class TEvoxMetadataObjSpecialized : TMetadataBase, IEvoxMetadata
    {
        /// <summary>
        /// Both references are checked in the constructor and never reassigned, so every member can
        /// use them without a null check.
        /// </summary>
        private IEvoxMetadata m_baseMetadata; // not NULL
        private IEvoxMetadata m_specializedMetadata; // not NULL
        /// <summary>
        /// Constructor
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        /// <param name="a_MetaBase">The metadata object this object is extended from. Not null.</param>
        /// <param name="a_SpecializedMetadata">The metadata object this object is specialized with. Not null.</param>
        public TEvoxMetadataObjSpecialized(IEvoxMetadata a_MetaBase, IEvoxMetadata a_SpecializedMetadata)
        {
            if (null == a_MetaBase)
                throw new ArgumentNullException("a_MetaBase");
            if (null == a_SpecializedMetadata)
                throw new ArgumentNullException("a_SpecializedMetadata");
            // Only "obj" or "list" base elements can be specialized; any other element type makes
            // construction fail.
            if (0 != String.CompareOrdinal("obj", a_MetaBase.ElementTypeName) 
                && 0!= String.CompareOrdinal("list", a_MetaBase.ElementTypeName))
                throw new ArgumentException(Resource.SpecializationNotValid);
            m_baseMetadata = a_MetaBase;
            m_specializedMetadata = a_SpecializedMetadata;
        }
        // IEvoxMetadata Members
        /// <summary>
        /// AbsoluteMetaPath
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public string AbsoluteMetaPath
        {
            get
            {
                return m_baseMetadata.AbsoluteMetaPath;
            }
        }
        /// <summary>
        /// AddChild
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public void AddChild(IEvoxMetadata a_Kid)
        {
            StackFrame beingCalled = new StackFrame();
            // This wrapper is read-only; any mutator throws NotSupportedException, with the
            // calling member's name taken from the current stack frame.
            throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
        }
        /// <summary>
        /// Childs
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public int ChildCount
        {
            get
            {
                return m_baseMetadata.ChildCount;
            }
        }
        /// <summary>
        /// Childs
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IList<IEvoxMetadata> Childs
        {
            get
            {
                return m_baseMetadata.Childs;
            }
        }
        /// <summary>
        /// ContractName
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public string ContractName
        {
            get
            {
                return m_baseMetadata.ContractName;
            }
            set
            {
                StackFrame beingCalled = new StackFrame();
                throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
            }
        }
        /// <summary>
        /// CreateInstanceMetadata
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IMetadata CreateInstanceMetadata()
        {
            // Instances are created from the specialization, so new instance metadata follows the
            // specialized type rather than the base obj or list.
            return m_specializedMetadata.CreateInstanceMetadata();
        }
        /// <summary>
        /// ElementTypeName
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public string ElementTypeName
        {
            get
            {
                // Reports the specialized element type even though the constructor only checks
                // that the base is "obj" or "list".
                return m_specializedMetadata.ElementTypeName;
            }
        }
        /// <summary>
        /// GetChildByName
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IEvoxMetadata GetChildByName(string a_ChildName)
        {
            return m_baseMetadata.GetChildByName(a_ChildName);
        }
        /// <summary>
        /// GetFacetValue
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public string GetFacetValue(string a_Facet)
        {
            // Returns null when neither element type supports the facet.
            string value = null;
            // The base takes precedence: a facet supported by both element types is always read
            // from the base, never from the specialization.
            if(TEvoxMetadata.IsFacetSupported(a_Facet, m_baseMetadata.ElementTypeName))
            {
                value = m_baseMetadata.GetFacetValue(a_Facet);
            }
            else if(TEvoxMetadata.IsFacetSupported(a_Facet, m_specializedMetadata.ElementTypeName))
            {
                value = m_specializedMetadata.GetFacetValue(a_Facet);
            }
            return value;
        }
        /// <summary>
        /// ImpliedIsMeta
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IEvoxMetadata ImpliedIsMeta
        {
            get
            {
                StackFrame beingCalled = new StackFrame();
                throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
            }
            set
            {
                StackFrame beingCalled = new StackFrame();
                throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
            }
        }
        /// <summary>
        /// IsMetaList
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IList<IEvoxMetadata> IsMetaList
        {
            get
            {
                return m_baseMetadata.IsMetaList;
            }
        }
        /// <summary>
        /// SetIsMetaList
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public void SetIsMetaList(IList<IEvoxMetadata> a_MetadataList)
        {
            StackFrame beingCalled = new StackFrame();
            throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
        }
        /// <summary>
        /// OverrideOf
        /// <para>
        /// versoin 1 - first release
        /// </para>
        /// </summary>
        public IEvoxMetadata OverrideOf
        {
            get
            {
                return m_baseMetadata.OverrideOf;
            }
            set
            {
                StackFrame beingCalled = new StackFrame();
                throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
            }
        }
        /// <summary>
        /// Parent
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public IEvoxMetadata Parent
        {
            get
            {
                return m_baseMetadata.Parent;
            }
            set
            {
                StackFrame beingCalled = new StackFrame();
                throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
            }
        }
        /// <summary>
        /// SetFacetValue
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public void SetFacetValue(string a_Facet, string a_Value)
        {
            StackFrame beingCalled = new StackFrame();
            throw new System.NotSupportedException(String.Format(Resource.InterfaceNotSupported, beingCalled.GetMethod().Name, ClassName));
        }
        /// <summary>
        /// IsValType
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public bool IsValType()
        {
            return m_specializedMetadata.IsValType();
        }
        // IMetadata Members
        /// <summary>
        /// Value
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override object Value
        {
            get
            {
                return m_specializedMetadata.Value;
            }
        }
        /// <summary>
        /// IsList
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override bool IsList
        {
            get
            {
                return m_specializedMetadata.IsList;
            }
        }
        /// <summary>
        /// IsReadable
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override bool IsReadable
        {
            get
            {
                // Always readable, whatever either wrapped object reports.
                return true;
            }
        }
        /// <summary>
        /// IsWritable
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override bool IsWritable
        {
            get
            {
                return m_baseMetadata.IsWritable;
            }
        }
        /// <summary>
        /// Name
        /// <para>
        /// previous method - get_Name
        /// </para>
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Name
        {
            get
            {
                // The base must also implement IPropertyAttributes; otherwise this cast throws
                // InvalidCastException.
                return ((IPropertyAttributes)m_baseMetadata).Name;
            }
        }
        /// <summary>
        /// Href
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Href
        {
            get { return m_baseMetadata.Href; }
        }
        /// <summary>
        /// IsNull
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override bool IsNull
        {
            get { return m_baseMetadata.IsNull; }
        }
        /// <summary>
        /// Icon
        /// <para>
        /// previous method - get_Icon
        /// </para>
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Icon
        {
            get { return m_baseMetadata.Icon; }
        }
        /// <summary>
        /// DisplayName
        /// <para>
        /// previous method - get_DisplayName
        /// </para>
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string DisplayName
        {
            get { return m_baseMetadata.DisplayName; }
        }
        /// <summary>
        /// Status
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Status
        {
            get { return m_baseMetadata.Status; }
        }
        /// <summary>
        /// Of
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Of
        {
            get { return m_specializedMetadata.Of; }
        }
        /// <summary>
        /// Min
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Min
        {
            get { return m_specializedMetadata.Min; }
        }
        /// <summary>
        /// Max
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Max
        {
            get { return m_specializedMetadata.Max; }
        }
        /// <summary>
        /// In
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string In
        {
            get { return m_specializedMetadata.In; }
        }
        /// <summary>
        /// Out
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Out
        {
            get { return m_specializedMetadata.Out; }
        }
        /// <summary>
        /// Range
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Range
        {
            get { return m_specializedMetadata.Range; }
        }
        /// <summary>
        /// Unit
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Unit
        {
            get { return m_specializedMetadata.Unit; }
        }
        /// <summary>
        /// Precision
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override int Precision
        {
            get { return m_specializedMetadata.Precision; }
        }
        /// <summary>
        /// Display
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Display
        {
            get { return m_baseMetadata.Display; }
        }
        /// <summary>
        /// Is
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Is
        {
            get { return m_specializedMetadata.Is; }
        }
        /// <summary>
        /// Namespace.
        ///  OBIX specified, TNet ignored.
        /// <para>
        /// version 1 - first release
        /// </para>
        /// </summary>
        public override string Namespace
        {
            get
            {
                // Always reports "evox", whatever namespace either wrapped object carries.
                return "evox";
            }
        }
    }
}
