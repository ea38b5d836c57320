namespace TMetadata
{
  #region namespace references

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Xml;

  using TOPBase;
  using TOPBase.TLogMgr;

  #endregion

  /// <summary>
  /// Core implementation of IEvoxMetadata interface.
  /// </summary>
  public sealed class TEvoxMetadata : TMetadataBase, IEvoxMetadata
  {
    #region IEvoxMetadata   members
    ///<summary>
    /// This method is used to create metadata object for given element Name.
    /// </summary>
    /// <param name="a_ElementName">a_strElementTypeName: Name of the element type for which
    /// metadata object will be created. Element type can be 
    /// prefixed with namespace.
    /// </param>
    /// <returns>
    /// Returns null, if the given element type name is not specified
    /// in the standard evox schema.
    /// </returns>
    public static IEvoxMetadata CreateMetadata(string a_ElementName)
    {
      TEvoxMetadata pEvoxMetadata = null;

      string szElementName = a_ElementName;

      // Any namespace prefix up to the first colon is dropped, so "obix:int" and "int" both create
      // an int entry. Matching is case sensitive, so "Int" is not recognised. A null name throws a
      // NullReferenceException here.
      var iIndex = szElementName.IndexOf(":", System.StringComparison.Ordinal);
      if (-1 != iIndex)
      {
        szElementName = a_ElementName.Substring(iIndex + 1);
      }

      // Only the sixteen built-in element kinds are accepted. Any other name returns null instead
      // of throwing, so callers must check the result for null.
      switch (szElementName)
      {
        case OBIX_ELEMENT_OBJ:
        case OBIX_ELEMENT_OP:
        case OBIX_ELEMENT_BOOL:
        case OBIX_ELEMENT_INT:
        case OBIX_ELEMENT_REAL:
        case OBIX_ELEMENT_ENUM:
        case OBIX_ELEMENT_ABS_TIME:
        case OBIX_ELEMENT_REL_TIME:
        case OBIX_ELEMENT_URI:
        case OBIX_ELEMENT_REF:
        case OBIX_ELEMENT_LIST:
        case OBIX_ELEMENT_FEED:
        case OBIX_ELEMENT_ERR:
        case OBIX_ELEMENT_STR:
        case OBIX_ELEMENT_DATE:
        case OBIX_ELEMENT_TIME:
          // The element type is set only here and is never changed afterwards, so every facet
          // check for the lifetime of the entry is based on this value.
          pEvoxMetadata = new TEvoxMetadata
          {
            m_strMetaElementTypeName = szElementName
          };
          break;
        default:
          break;
      }

      return pEvoxMetadata;
    }

    /// <summary>
    /// This method is used to create metadata object for the element type
    /// of this metadata.
    /// </summary>
    /// <returns>
    /// Returns null, if the given element type name is not specified
    /// in the standard evox schema.
    /// </returns>
    public IMetadata CreateInstanceMetadata()
    {
      // The new entry copies only the element kind. Facets, children, parent and derivation links
      // are not copied, and the new entry starts out writable.
      return CreateMetadata(ElementTypeName);
    }

    ///<summary>
    /// Contract name associated with the metadata
    ///</summary>
    public string ContractName
    {
      get
      {
        return m_strContractName;
      }
      set
      {
        CheckWritable();
        m_strContractName = value;
      }
    }

    ///<summary>
    /// Parent metadata of this metadata.
    ///</summary>
    public IEvoxMetadata Parent
    {
      get
      {
        return (m_pParent);
      }

      set
      {
        CheckWritable();
        m_pParent = value;
      }
    }

    /// <summary>
    /// This property returns metadata obejct related with the current obj.
    /// </summary>
    public IEvoxMetadata OverrideOf
    {
      get
      {
        return (m_pOverrideOf);
      }

      set
      {
        CheckWritable();
        m_pOverrideOf = value;
      }
    }


    /// <summary>
    /// Element type name of the meta data object.
    /// </summary>
    public string ElementTypeName
    {
      get { return (m_strMetaElementTypeName ); }
    }

    /// <summary>
    /// SharedMetadataList of the meta data object.
    /// </summary>
    public IList<IEvoxMetadata> IsMetaList
    {
      get { return (m_metaIs); }
    }

    ///<summary>
    /// Sets the list of metadata this metadata is derived from.
    ///</summary>
    public void SetIsMetaList(IList<IEvoxMetadata> a_MetadataList)
    {
      CheckWritable();
      // The old list is always replaced rather than added to. Passing null leaves an empty list,
      // not a null one. The entries are copied, so later changes to the caller's list do not
      // affect this entry.
      m_metaIs = new List<IEvoxMetadata>();
      if (a_MetadataList != null)
      {
        foreach(IEvoxMetadata pImpMetadata in a_MetadataList)
        {
          m_metaIs.Add(pImpMetadata);
        }
      }
    }

    /// <summary>
    /// This represents the elements of which this element derived.
    /// If derived from standard obix data type, its
    /// obix:obj, or obix:op or obix:enum then it
    /// is set to one of ObixMetadataBuiltIn.
    /// </summary>
    public IEvoxMetadata ImpliedIsMeta
    {
      get
      {
        return m_ImpliedIs;
      }
      set
      {
        CheckWritable();
        m_ImpliedIs = value;
      }
    }

    ///<summary>
    /// Number of child metadata
    ///</summary>
    public int ChildCount
    {
      get
      {
        int iChildCount = 0;
        if (m_lstChilds != null)
        {
          iChildCount = m_lstChilds.Count;
        }
        return iChildCount;
      }
    }

    ///<summary>
    /// Child metadata object list
    ///</summary>
    public IList<IEvoxMetadata> Childs
    {
      get
      {
        return m_lstChilds;
      }
    }

    /// <summary>
    /// This property provides path of current metadata
    /// starting from the root of IObjectMetadataBase
    /// object.
    /// </summary>
    public string AbsoluteMetaPath
    {
      get
      {
        string strAbsPath = null;
        // A root entry takes its path from its contract name alone and ignores its own href.
        if (null == Parent)
        {
          // This is the first root.
          strAbsPath = ContractName;
        }
        else
        {
          // A child without an href gets a null path, and so does every entry below it. The path
          // is built by plain concatenation with no separator, so the href must carry any
          // separator it needs. For example, a parent path "C" and an href "/a" give "C/a".
          if (Href != null)
          {
            // Do not insert separator (.) if this 
            // metadata is orphan or detached child
            string strParentPath = m_pParent.AbsoluteMetaPath;
            if (strParentPath != null)
            {
              strAbsPath = strParentPath + Href;
            }
          }
        }
        
        // Note : strAbsPath may be null
        // if this metadata object is does not 
        // have relative meta path set
        return strAbsPath;
      }
    }

    /// <summary>
    /// This method returns value of given obix attribute.
    /// </summary>
    public string GetFacetValue(string a_Facet)
    {
      string strFacetValue = null;

      // Facets stored on this entry always take precedence over inherited ones. A facet stored as
      // an empty string still counts as present here, so it stops the inherited lookup.
      if ((m_KeyValuePair != null) && 
          (m_KeyValuePair.ContainsKey(a_Facet)))
      {
        strFacetValue = m_KeyValuePair[a_Facet] as string;
      }
      else
      {
        // Deriving from following elements will
        // automatically land the derived element
        // as type oBIX:
        // a) element of built in types.
        // b) object
        // c) operation
        // d) enumeration
        // e) unit
        // derived from metadata/property-type is automatically
        // derived from BOBJ
        if (!OBIX_FACET_HREF.Equals(a_Facet, System.StringComparison.Ordinal) && 
              (null != m_pOverrideOf))
        { 
          // Only inherited facets are looked up along the override chain. Href is never inherited,
          // because it identifies this entry's own position and copying a parent's href would make
          // two entries share one path.
          strFacetValue = m_pOverrideOf.GetFacetValue(a_Facet);
          if (strFacetValue != null)
          {
            if (string.CompareOrdinal(OBIX_FACET_IS,a_Facet) == 0)
            {
              // An overridden definition that reports "obix:obj" is narrowed to this entry's own
              // element kind when this entry is not an obj. For example, an int that overrides an
              // obj reports "is" as "obix:int" rather than "obix:obj".
              if ((string.CompareOrdinal(OBIX_ELEMENT_OBJ, ElementTypeName) != 0) &&
                  (strFacetValue != null) &&
                  (string.CompareOrdinal(NAMESPACE_PREFIX_OBIX + OBIX_ELEMENT_OBJ, strFacetValue) == 0))
              {
                strFacetValue = NAMESPACE_PREFIX_OBIX + ElementTypeName;
              }
            }
          }
        }
        
        // The lookup order is: this entry's own facets, then the override chain, then each entry
        // of the is-list in list order, then the implied built-in type. The first non-null value
        // wins, so reordering these steps changes which definition a facet comes from.
        if (null == strFacetValue)
        {
          if (OBIX_FACET_HREF != a_Facet)
          {
            if (IsMetaList != null)
            {
              // The first is-list entry that yields a non-null value wins, so the order of the
              // list set through SetIsMetaList decides which definition is used. Null entries in
              // the list are skipped.
              for (int i = 0, iCount = IsMetaList.Count; i < iCount; i++)
              {
                IEvoxMetadata pImplMetadata = IsMetaList[i];
                if (pImplMetadata != null)
                {
                  strFacetValue = pImplMetadata.GetFacetValue(a_Facet);
                  if (strFacetValue != null)
                  {
                    break;
                  }
                }
              }
            }
          }
        }
        // Handle derived from built-in types e.g. <int name="count" is="obix:Int"/>.       
        if (null == strFacetValue)
        {
          // Neither href nor is is taken from the implied built-in type. That type is the root of
          // the chain, so its is would name the built-in type itself and not what this entry
          // derives from.
          if ((ImpliedIsMeta != null) && (OBIX_FACET_HREF != a_Facet) && (OBIX_FACET_IS != a_Facet))
          {
            strFacetValue = ImpliedIsMeta.GetFacetValue(a_Facet); 
          }
        }
      }
      return strFacetValue;
    }

    /// <summary>
    /// This method is set current object's obix:attribute.
    /// </summary>
    public void SetFacetValue(string a_Facet,string a_Value)
    {
      CheckWritable();
      m_KeyValuePair[a_Facet] = a_Value;
    }

    /// <summary>This method returns the metadata object 
    /// for given child metadata name.
    /// </summary>
    public IEvoxMetadata GetChildByName(string a_ChildName)
    {
      if (a_ChildName != null)
      {
        // The search is linear and stops at the first child whose name matches exactly under
        // ordinal comparison. Children without a name never match. A null name returns null.
        for (int i = 0, iCount = m_lstChilds.Count; i < iCount; i++)
        {
          IEvoxMetadata pChildMetadata = m_lstChilds[i];
          // The child is read through IPropertyAttributes so that Name is resolved through its own
          // facet lookup. A name that a child only inherits therefore still matches.
          IPropertyAttributes pMetadata = pChildMetadata;
          if ((pChildMetadata != null) && 
            (string.CompareOrdinal(a_ChildName, pMetadata.Name) == 0))
          {
            return pChildMetadata;
          }
        }
      }
      return null;
    }

    ///<summary>
    /// Adds given child metadata to this object
    ///</summary>
    public void AddChild(IEvoxMetadata a_Kid)
    {
      CheckWritable();
      if (a_Kid == null)
      {
        throw (new ArgumentNullException("a_Kid"));
      }
      TEvoxMetadata pMetadata = a_Kid as TEvoxMetadata;
      if (pMetadata == null)
      {
        throw (new ArgumentException("Not a valid evox metadata", "a_Kid"));
      }
      // An entry may have only one parent. A child that is already attached elsewhere is rejected
      // before anything changes.
      if (pMetadata.m_pParent != null)
      {
        throw (new ArgumentException(Resource.EVOX_METADATA_CHILD_ALREADY_PARENTED));
      }
      var strChildName = pMetadata.Name;
     
      // Names must be unique among siblings. Unnamed children skip this check, so any number of
      // them can be added.
      if ((strChildName != null) && (GetChildByName(strChildName) != null))
      {
        throw (new TMetadataException(Resource.EVOX_METADATA_DUPLICATE_CHILD));
      }

      // The child is added before its parent is set. Setting the parent calls CheckWritable on the
      // child, so a child that has been locked throws at that point and is left in the list with
      // no parent.
      m_lstChilds.Add((IEvoxMetadata)pMetadata);
      pMetadata.Parent = this;
    }

    ///<summary>
    /// Checks whether this metadata is value type
    ///</summary>
    public bool IsValType()
    {
      // This asks only whether the element kind can carry a val attribute. It does not check
      // whether a value is actually set.
      return IsFacetSupported(ObixFacet.Val, ElementTypeName);
    }
    #endregion

    #region IDeviceAttributes Members

    /// <summary>
    /// This property returns value of this metadata.
    /// </summary>
    public override object Value
    {
      get
      {
        object objValue = null;
        // Reading Value on a kind that has no val attribute, such as obj, list, op or feed, throws
        // an exception instead of returning null.
        if (false == IsFacetSupported(ObixFacet.Val, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
               
        // The name is interned, but the switch compares string contents, so interning does not
        // affect which case is chosen.
        switch(string.Intern(ElementTypeName))
        {
          case OBIX_ELEMENT_BOOL:
            // A missing val makes Convert.ToBoolean(null) return false. A val that is present but
            // not "True" or "False" in any letter case throws, so the XML form "1" is rejected.
            objValue =  Convert.ToBoolean(GetFacetValue(OBIX_FACET_VAL));
            break;
          case OBIX_ELEMENT_INT:
            string strIntVal =  GetFacetValue(OBIX_FACET_VAL);
            // A missing or empty val is read as 0 and not treated as an error. A value that is not
            // an integer or is out of Int32 range still throws.
            if (string.IsNullOrEmpty(strIntVal))
            {
              objValue = 0;
            }
            else
            {
              objValue =  XmlConvert.ToInt32(strIntVal);
            }
            break;
          case OBIX_ELEMENT_REAL:
            string strRealVal =  GetFacetValue(OBIX_FACET_VAL);
            if (string.IsNullOrEmpty(strRealVal))
            {
              // The zero is boxed as a double, so callers can always unbox a real value as a
              // double.
              objValue = 0.0;
            }
            else
            {
              objValue =  XmlConvert.ToDouble(strRealVal);
            }
            break;
          case OBIX_ELEMENT_ABS_TIME:
            {
              // This is the only kind whose parse errors are caught. A missing or invalid abstime
              // is logged and returned as null instead of throwing.
              try
              {
                objValue =  XmlConvert.ToDateTime(GetFacetValue(OBIX_FACET_VAL),
                              XmlDateTimeSerializationMode.RoundtripKind);
              }
              catch (Exception eX)
              {
                objValue = null;
                TLogManager.UniqueInstance.WriteToSystemLog(eX);
              }
            }
            break;
          case OBIX_ELEMENT_REL_TIME:
            // A missing val throws an exception here. The text must be an XML duration such as
            // "PT15M".
            objValue =  XmlConvert.ToTimeSpan(GetFacetValue(OBIX_FACET_VAL));
            break;
          case OBIX_ELEMENT_TIME:
            // DateTime.Parse uses the current culture and throws on a null val. A time value is
            // given today's date.
            objValue =  DateTime.Parse(GetFacetValue(OBIX_FACET_VAL));
            break;
          case OBIX_ELEMENT_DATE:
            objValue =  DateTime.Parse(GetFacetValue(OBIX_FACET_VAL));
            break;
          case OBIX_ELEMENT_ENUM:
          case OBIX_ELEMENT_URI:
          case OBIX_ELEMENT_STR:
            // These kinds return the raw string, which may be null. Ref, err and the other kinds
            // fall through to the default and return null.
            objValue =  GetFacetValue(OBIX_FACET_VAL);
            break;
          default:
            break;
        }
        return objValue;
      }
    }

    ///<summary>
    /// Returns true if this metadata describes a list type
    ///</summary>
    public override bool IsList
    {
      get 
      {
        bool bRetVal = false;

        if (string.CompareOrdinal(OBIX_ELEMENT_LIST, ElementTypeName) == 0)
        {
          bRetVal = true;
        }
        return bRetVal;
      }
    }

    ///<summary>
    /// Returns true if this metadata represents readable object
    ///</summary>
    public override bool IsReadable
    {
      get
      {
        return true;
      }
    }

    ///<summary>
    /// Reads or writes the writable attribute value
    ///</summary>
    public override bool IsWritable
    {
      get
      {
        bool bIsWritable = false;
        string strVal =  GetFacetValue(OBIX_FACET_WRITABLE);
        // A missing or empty writable attribute counts as read-only. Any other text must parse as
        // a boolean or Convert throws.
        if ((strVal == null) || (strVal.Length ==0))
        {
          return (false);
        }
        bIsWritable = Convert.ToBoolean(strVal);
        return (bIsWritable);
      }
      set
      {
        // Every facet setter first checks that the entry is not locked and then that the facet is
        // allowed for its element kind, so a disallowed facet is never stored.
        CheckWriteAttribute(ObixFacet.Writable);
        // XmlConvert writes the XML forms "true" and "false", which Convert.ToBoolean reads back
        // when the getter runs.
        SetFacetValue(OBIX_FACET_WRITABLE,XmlConvert.ToString(value));
      }
    }

    #endregion

    #region IPropertyAttributes Members

    ///<summary>
    ///Returns the name of this metadata
    ///</summary>
    public override string Name
    {
      get
      {
        return GetFacetValue(OBIX_FACET_NAME);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Name);
        SetFacetValue(OBIX_FACET_NAME,value);
      }
    }
    /// <summary>
    /// This API is dummy class should not be used.
    /// </summary>
    public override string Namespace
    {
      get 
      { 
        return("evox");
      }
    }

    ///<summary>
    ///Reads href attribute value
    ///</summary>
    public override string Href
    {
      get
      {
        return GetFacetValue(OBIX_FACET_HREF);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Href);
        SetFacetValue(OBIX_FACET_HREF,value);
      }
    }

    ///<summary>
    ///Reads Null attribute value
    ///</summary>
    public override bool IsNull
    {
      get
      {
        // Enum and abstime count as null when the null attribute is missing. Every other kind
        // counts as non-null unless null is set explicitly.
        bool bRetVal = true;
        string strVal =  GetFacetValue(OBIX_FACET_NULL);
        if (strVal == null)
        {
          // Mark enum and abstime as null
          // when null xml attribute is not specified
          if ((string.CompareOrdinal(OBIX_ELEMENT_ENUM, ElementTypeName) ==0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, ElementTypeName) == 0))
          {
            return (true);
          }
          else
          {
            // For any derived element type, to be marked
            // null explicitly, it must have null attribute 
            // set to true. Otherwise it must contain non null
            // value
            return (false);
          }
        }
        // A null attribute that is present but not a boolean string throws an exception.
        bRetVal =  Convert.ToBoolean(strVal);
        return (bRetVal);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Null);
        SetFacetValue(OBIX_FACET_NULL,XmlConvert.ToString(value));
      }
    }
    ///<summary>
    ///Reads icon attribute value
    ///</summary>
    public override string Icon
    {
      get
      {
        return GetFacetValue(OBIX_FACET_ICON);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Icon);
        SetFacetValue(OBIX_FACET_ICON,value);
      }
    }
    ///<summary>
    ///Reads DisplayName attribute value
    ///</summary>
    public override string DisplayName
    {
      get
      {
        return GetFacetValue(OBIX_FACET_DISP_NAME);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.DisplayName);
        SetFacetValue(OBIX_FACET_DISP_NAME,value);
      }
    }

    ///<summary>
    ///Reads Status attribute value
    ///</summary>
    public override string Status
    {
      get
      {
        return GetFacetValue(OBIX_FACET_STATUS);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Status);
        SetFacetValue(OBIX_FACET_STATUS,value);
      }
    }
    
    ///<summary>
    ///Reads Of attribute value
    ///</summary>
    public override string Of
    {
      get
      {
        // Of and the other restricted facets throw on read for kinds that do not allow them,
        // instead of returning null. Callers should check IsFacetSupported first.
        if (false == IsFacetSupported(ObixFacet.Of, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_OF);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Of);
        SetFacetValue(OBIX_FACET_OF,value);
      }
    }

    ///<summary>
    ///Reads Min attribute value
    ///</summary>
    public override string Min
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Min, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_MIN);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Min);
        SetFacetValue(OBIX_FACET_MIN,value);
      }
    }

    ///<summary>
    ///Reads Max attribute value
    ///</summary>
    public override string Max
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Max, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_MAX);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Max);
        SetFacetValue(OBIX_FACET_MAX,value);
      }
    }

    ///<summary>
    ///Reads In attribute value
    ///</summary>
    public override string In
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.In, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_IN);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.In);
        SetFacetValue(OBIX_FACET_IN,value);
      }
    }

    ///<summary>
    ///Reads Out attribute value
    ///</summary>
    public override string Out
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Out, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_OUT);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Out);
        SetFacetValue(OBIX_FACET_OUT,value);
      }
    }

    ///<summary>
    ///Reads Range attribute value
    ///</summary>
    public override string Range
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Range, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_RANGE);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Range);
        SetFacetValue(OBIX_FACET_RANGE, value);
      }
    }

    ///<summary>
    ///Reads Unit attribute value
    ///</summary>
    public override string Unit
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Unit, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_UNIT);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Unit);
        SetFacetValue(OBIX_FACET_UNIT,value);
      }
    }

    ///<summary>
    ///Reads Precision attribute value
    ///</summary>
    public override int Precision
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.Precision, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        string strVal =  GetFacetValue(OBIX_FACET_PRECISION);
        // A precision that is not set anywhere in the lookup chain is returned as -1. A value that
        // is set but not numeric throws.
        if (strVal == null)
        {
          return (-1);
        }
        return (Convert.ToInt32(strVal));
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Precision);
        // Convert.ToString uses the current culture. This does not matter for an integer unless
        // the culture changes the minus sign.
        SetFacetValue(OBIX_FACET_PRECISION,Convert.ToString(value));
      }
    }

    ///<summary>
    ///Reads Display attribute value
    ///</summary>
    public override string Display
    {
      get
      {
        return GetFacetValue(OBIX_FACET_DISPLAY);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Display);
        SetFacetValue(OBIX_FACET_DISPLAY,value);
      }
    }

    ///<summary>
    ///Reads Is attribute value
    ///</summary>
    public override string Is
    {
      get
      {
        return GetFacetValue(OBIX_FACET_IS);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.Is);
        SetFacetValue(OBIX_FACET_IS,value);
      }
    }

    ///<summary>
    ///Reads TimeZone attribute value
    ///</summary>
    public override string TimeZone
    {
      get
      {
        if (false == IsFacetSupported(ObixFacet.TZ, ElementTypeName))
        {
          throw (new NotSupportedException(Resource.ATTRIB_NOT_SUPPORTED_FOR_EVOX_METADATA));
        }
        return GetFacetValue(OBIX_FACET_TZ);
      }
      set
      {
        CheckWriteAttribute(ObixFacet.TZ);
        SetFacetValue(OBIX_FACET_TZ, value);
      }
    }
    #endregion

    #region Private utilities
    /// <summary>
    /// This method validates whether object 
    /// can be updated or not.
    /// </summary>
    private void CheckWritable()
    {
      // Once MakeStatic has run, every setter, SetIsMetaList and AddChild throw until MakeWritable
      // is called.
      if (false == m_bWritableMetadata)
      {
        throw (new NotSupportedException(Resource.WRITE_OPERATION_NOT_SUPPORTED_FOR_EVOX_META));
      }
    }

    /// <summary>
    /// This method validates if the facet can be 
    /// set to current metadata object.
    /// </summary>
    private void CheckWriteAttribute(ObixFacet a_Facet)
    {
      CheckWritable();
      if (false == IsFacetSupported(a_Facet, ElementTypeName))
      {
        // This attribute is not applicable to current obix object
        throw (new NotSupportedException(Resource.SET_OPERATION_NOT_SUPPORTED));
      }
    }

    /// <summary>
    /// This method sets current metadata to 
    /// read mode.
    /// </summary>
    internal void MakeStatic()
    {
      // The lock applies to this entry only. Its children and parent keep their own state and must
      // be locked separately.
      m_bWritableMetadata = false;
    }

    /// <summary>
    /// This method sets current metadata to writable more
    /// </summary>
    internal void MakeWritable()
    {
      m_bWritableMetadata = true;
    }
    #endregion

    #region Public utilities
    /// <summary>
    /// This method is used to determine whether given 
    /// obix attrbiute is supported by the specified 
    /// obix type.
    /// </summary>
    /// <param name="a_Facet">Facet to be validated</param>
    /// <param name="a_ElementTypeName">
    /// Element type property related to meta.
    /// </param>
    public static bool IsFacetSupported(ObixFacet a_Facet, string a_ElementTypeName)
    {
      bool bIsSupported = false;
      // This method and the string overload below must list the same rules. Changing one without
      // the other lets the enum-based setters and the string-based checks disagree.
      switch (a_Facet)
      {
        // These common facets are allowed on every element kind, including kinds that
        // CreateMetadata would reject.
        case ObixFacet.Name:
        case ObixFacet.Href:
        case ObixFacet.Is:
        case ObixFacet.Null:
        case ObixFacet.Icon:
        case ObixFacet.DisplayName:
        case ObixFacet.Display:
        case ObixFacet.Writable:
        case ObixFacet.Status:
          bIsSupported = true;
          break;
        case ObixFacet.Val:
          // Val attribute is not supported for list and object
          if ((string.CompareOrdinal(OBIX_ELEMENT_BOOL,a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_STR, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_ENUM, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REL_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_URI, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Of:
          // Of attribute is only applicable to list and feed
          if ((string.CompareOrdinal(OBIX_ELEMENT_LIST, a_ElementTypeName)==0)||
            (string.CompareOrdinal(OBIX_ELEMENT_FEED, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Min:
        case ObixFacet.Max:
          if ((string.CompareOrdinal(OBIX_ELEMENT_LIST, a_ElementTypeName)==0)||
            (string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_STR, a_ElementTypeName) == 0) ||            
            (string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REL_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.In:
          // In attribute is only supported by feed and op types
          if ((string.CompareOrdinal(OBIX_ELEMENT_FEED, a_ElementTypeName)==0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_OP,a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Out:
          // Out attribute only supported by op type
          if (string.CompareOrdinal(OBIX_ELEMENT_OP,a_ElementTypeName) == 0)
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Range:
          // Range only supported by enum and bool
          if ((string.CompareOrdinal(OBIX_ELEMENT_ENUM, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_BOOL, a_ElementTypeName)==0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Unit:
          // Unit is only allowed on int and real
          if ((string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.Precision:
          // Precision is only allowed on real
          if (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0)
          {
            bIsSupported = true;
          }
          break;
        case ObixFacet.TZ:
          if ((string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        default:
          bIsSupported = false;
          break;
      }
      return bIsSupported;
    }

    /// <summary>
    /// This method is used to determine whether given 
    /// obix attrbiute is supported by the specified 
    /// obix type.
    /// </summary>
    /// <param name="a_Facet">Facet to be validated</param>
    /// <param name="a_ElementTypeName">
    /// Element type property related to meta.
    /// </param>
    public static bool IsFacetSupported(string a_Facet, string a_ElementTypeName)
    {
      bool bIsSupported = false;
      // A null facet name matches no case and returns false. Names must match exactly, so
      // "DisplayName" is not the same as "displayName".
      switch (a_Facet)
      {
        case OBIX_FACET_NAME:
        case OBIX_FACET_HREF:
        case OBIX_FACET_IS:
        case OBIX_FACET_NULL:
        case OBIX_FACET_ICON:
        case OBIX_FACET_DISP_NAME:
        case OBIX_FACET_DISPLAY:
        case OBIX_FACET_WRITABLE:
        case OBIX_FACET_STATUS:
          bIsSupported = true;
          break;
        case OBIX_FACET_VAL:
          // Val attribute is not supported for list and object
          if ((string.CompareOrdinal(OBIX_ELEMENT_BOOL,a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_STR, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_ENUM, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REL_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_URI, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_OF:
          // Of attribute is only applicable to list and feed
          if ((string.CompareOrdinal(OBIX_ELEMENT_LIST, a_ElementTypeName)==0)||
            (string.CompareOrdinal(OBIX_ELEMENT_FEED, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_MIN:
        case OBIX_FACET_MAX:
          if ((string.CompareOrdinal(OBIX_ELEMENT_LIST, a_ElementTypeName)==0)||
            (string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_STR, a_ElementTypeName) == 0) ||            
            (string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REL_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_IN:
          // In attribute is only supported by feed and op types
          if ((string.CompareOrdinal(OBIX_ELEMENT_FEED, a_ElementTypeName)==0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_OP,a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_OUT:
          // Out attribute only supported by op type
          if (string.CompareOrdinal(OBIX_ELEMENT_OP,a_ElementTypeName) == 0)
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_RANGE:
          // Range only supported by enum and bool
          if ((string.CompareOrdinal(OBIX_ELEMENT_ENUM, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_BOOL, a_ElementTypeName)==0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_UNIT:
          // Unit is only allowed on int and real
          if ((string.CompareOrdinal(OBIX_ELEMENT_INT, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_PRECISION:
          // Precision is only allowed on real
          if (string.CompareOrdinal(OBIX_ELEMENT_REAL, a_ElementTypeName) == 0)
          {
            bIsSupported = true;
          }
          break;
        case OBIX_FACET_TZ:
          if ((string.CompareOrdinal(OBIX_ELEMENT_ABS_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_TIME, a_ElementTypeName) == 0) ||
            (string.CompareOrdinal(OBIX_ELEMENT_DATE, a_ElementTypeName) == 0))
          {
            bIsSupported = true;
          }
          break;
        default:
          bIsSupported = false;
          break;
      }
      return bIsSupported;
    }

    /// <summary>
    /// List of facets supported by obix elements
    /// </summary>
    static string[] m_ObixFacetList = 
    {
      OBIX_FACET_NAME,
      OBIX_FACET_HREF,
      OBIX_FACET_IS,
      OBIX_FACET_NULL,
      OBIX_FACET_ICON,
      OBIX_FACET_DISP_NAME,
      OBIX_FACET_DISPLAY,
      OBIX_FACET_WRITABLE,
      OBIX_FACET_STATUS,
      OBIX_FACET_VAL,
      OBIX_FACET_OF,
      OBIX_FACET_MIN,
      OBIX_FACET_MAX,
      OBIX_FACET_IN,
      OBIX_FACET_OUT,
      OBIX_FACET_RANGE,
      OBIX_FACET_UNIT,
      OBIX_FACET_PRECISION,
      OBIX_FACET_TZ        
    };

    /// <summary>
    /// Gets list of facets supported by builtdin obix elements.
    /// </summary>
    public static ReadOnlyCollection<string> FacetList
    {
      get
      {
        // A new read-only wrapper is built on each call. It wraps the shared static array, so
        // callers cannot change the list through it.
        ReadOnlyCollection<string> pFacetList = new ReadOnlyCollection<string>(m_ObixFacetList);        
        return (pFacetList);
      }
    }
    #endregion

    #region Public constants
    /// <summary>
    /// Object element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_OBJ = "obj";
    /// <summary>
    /// Operation element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_OP = "op";
    /// <summary>
    /// bool element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_BOOL = "bool";
    /// <summary>
    /// int element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_INT = "int";
    /// <summary>
    /// real element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_REAL = "real";
    /// <summary>
    /// enum element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_ENUM = "enum";
    /// <summary>
    /// abstime element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_ABS_TIME = "abstime";
    /// <summary>
    /// reltime element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_REL_TIME = "reltime";
    /// <summary>
    /// uri element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_URI = "uri";
    /// <summary>
    /// ref element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_REF = "ref";
    /// <summary>
    /// list element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_LIST = "list";
    /// <summary>
    /// Feed element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_FEED = "feed";
    /// <summary>
    /// Error element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_ERR = "err";
    /// <summary>
    /// string element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_STR = "str";
    /// <summary>
    /// date element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_DATE = "date";
    /// <summary> 
    /// time element type
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_ELEMENT_TIME = "time";

    /// <summary>
    /// name facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_NAME = "name";
    /// <summary>
    /// href facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_HREF = "href";
    /// <summary>
    /// is facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_IS = "is";
    /// <summary>
    /// null facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_NULL = "null";
    /// <summary>
    /// icon facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_ICON = "icon";
    /// <summary>
    /// display name facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_DISP_NAME = "displayName";
    /// <summary>
    /// display facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_DISPLAY = "display";
    /// <summary>
    /// Writable facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_WRITABLE = "writable";
    /// <summary>
    /// Status facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_STATUS = "status";
    /// <summary>
    /// Val facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_VAL = "val";
    /// <summary>
    /// Of facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_OF = "of";
    /// <summary>
    /// Min facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_MIN = "min";
    /// <summary>
    /// Max facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_MAX = "max";
    /// <summary>
    /// In attribute
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_IN = "in";
    /// <summary>
    /// Out attribute
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_OUT = "out";
    /// <summary>
    /// Defines textual representations for a range of possible values of an obix Int value. 
    /// It says nothing about whether or not the range is limitted to the values defined at runtime.  
    /// "3:Medium,6:High,8:Super,15:Ultra,17:Mega" 
    /// "60:Medium,120:Large,180:Jumbo" 
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_RANGE = "range";
    /// <summary>
    /// Unit facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_UNIT = "unit";
    /// <summary>
    /// Precision facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_PRECISION = "precision";
    /// <summary>
    /// Timezone facet
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string OBIX_FACET_TZ = "tz";
    /// <summary>
    /// Obix namespace prefix
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string NAMESPACE_PREFIX_OBIX = "obix:";
    /// <summary>
    /// Obix namespace prefix - short
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string NAMESPACE_PREFIX_OBIX_IN_OTHER_XML = "o:";
    /// <summary>
    /// Melremex namespace prefix
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string NAMESPACE_PREFIX_MELREMEX = "melremex:";
    /// <summary>
    /// This prefix will be used for whenever an obix element is created without a name
    /// facet.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public const string EVOX_UNNAMED_ELEMENT_PREFIX = "EvoxUnNamed";
    #endregion

    #region Private Variables
    private string m_strContractName = null;
    IEvoxMetadata m_pParent = null;
    IEvoxMetadata m_pOverrideOf =null;
    List<IEvoxMetadata> m_metaIs = null;
    IEvoxMetadata m_ImpliedIs = null;
    private string m_strMetaElementTypeName = null;
    /// <summary>
    /// Child objects held in list<>
    /// </summary>
    readonly List<IEvoxMetadata> m_lstChilds = new List<IEvoxMetadata>();

    /// <summary>
    /// New entries start out writable so that they can be filled in, and are locked later through
    /// MakeStatic.
    /// </summary>
    private bool                                       m_bWritableMetadata = true;

    /// <summary>
    /// hashtable of these keywords:
    ///   "name", "href", "is", "null",
    ///   "icon", "displayName", "display", "writable", "status",
    ///   "val", "of", "min", "max", "in", "out", "range", "unit", "precision", "tz"
    /// </summary>
    readonly Dictionary<string, string> m_KeyValuePair = new Dictionary<string, string>();
    #endregion

  }
}
