#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using TOPBase;
using TOPBase.TLogMgr;

#endregion Using Directives
namespace TMetadata
{
	#region TMetadataEVOX

    public sealed class TMetadataEVOX
    {
        private static String MetaPath
        {
            get
            {
                // nameof: the protocol value has other names, whose ToString would pick any one.
                return System.IO.Path.Combine(TMetadataData.Path,
                    nameof(TProtocolType.eProtocol_EVOX));
            }
        }
        private TMetadataEVOX()
		{
        }

		/// <summary>
        /// 
        /// </summary>
        /// <param name="vendor"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		public static TStatus Initialize(Int32 vendor)
		{
			StackFrame frame = new StackFrame();
			string baselabel = frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name;
			string strvendor = vendor.ToString();
			TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Progress,baselabel, "Begin / vendor: " + strvendor));			
            try
            {
                m_ContractLoadStack.Clear();
                // Read metadata dictionary
                m_vendorInitStatus = ReadMetaDataDictionary();
                // Load Metadata only if metadata dictionary is loaded successfully
                if (m_vendorInitStatus == TStatus.eOK)
                {
                    IEnumerator<KeyValuePair<String, String>> dictItr = m_htMetaDirectory.GetEnumerator();
                    while (dictItr.MoveNext())
                    {
                        try
                        {
                            // Eagerly preload all metadata
                            // Update the status accordingly.
                            // Not haleted if loading fail
                            IEvoxMetadata metaData = GetMetadata(dictItr.Current.Key);
                            if (metaData == null)
                            {
                                string strError = String.Format(CultureInfo.CurrentCulture, Resource.EvoxMetadataLoadFailedFor, dictItr.Current.Key);
                                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                                m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
                            }
                        }
                        catch (TMetadataException err)
                        {
                            string strError = String.Format(CultureInfo.CurrentCulture, Resource.EvoxMetadataLoadFailedFor, dictItr.Current.Key);
                            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(err);
                            m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
                        }
                    }
                }
            }
            catch (SystemException sysErr)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(sysErr);
				m_vendorInitStatus = TStatus.eFAIL;
            }
            m_ContractLoadStack.Clear();
			TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Progress,baselabel, "End / vendor: " + strvendor));
			return m_vendorInitStatus;
		}
        public static TStatus InitVendorProducts()
        {
            TMetadataScope.AddProduct(TProtocolType.eProtocol_EVOX, -1, "evox");
            return TStatus.eOK;
        }
        #region Metadata Registration

        private static void RegisterMetadata(String a_strContractName,IMetadata a_metaObj)
        {
            if (!(a_strContractName.EndsWith("/", StringComparison.Ordinal)))
            {
                a_strContractName += "/";
            }
            TMetadataData.Metadata[a_strContractName] = a_metaObj;
        }
        private static IMetadata FindMetadata(string a_strContractName)
        {
            if (!(a_strContractName.EndsWith("/", StringComparison.Ordinal)))
            {
                a_strContractName += "/";
            }
            IMetadata a_Metadata = null;
            if (TMetadataData.Metadata.ContainsKey(a_strContractName) == true)
            {
                a_Metadata = TMetadataData.Metadata[a_strContractName];
            }
            return a_Metadata;
        }

        private static IEvoxMetadata FindOptimalMatchMetaForURI(String a_strContractUri)
        {
            IEvoxMetadata foundMeta = null;

            if ((TMetadataData.Metadata != null) && (TMetadataData.Metadata.Count > 0))
            {
                if (!(a_strContractUri.EndsWith("/", StringComparison.Ordinal)))
                {
                    a_strContractUri += "/";
                }

                IEnumerator<KeyValuePair<String, IMetadata>> enumContract = TMetadataData.Metadata.GetEnumerator();
                while (enumContract.MoveNext())
                {
                    string strContract = enumContract.Current.Key;
                    if (a_strContractUri.StartsWith(strContract, StringComparison.Ordinal))
                    {

                        IEvoxMetadata currMeta = enumContract.Current.Value as IEvoxMetadata;

                        if (foundMeta == null)
                        {
                            foundMeta = currMeta;
                        }
                        else if (currMeta.ContractName.Length > foundMeta.ContractName.Length)
                        {
                            foundMeta = currMeta;
                        }
                    }
                }
            }

            return foundMeta;
        }

        private static IEvoxMetadata FindChildMetaDataForUri(String a_strUri, IEvoxMetadata a_mdParent)
        {
            IEvoxMetadata ChildMetadata = null;

            if ((a_strUri == null) || (a_strUri.Length == 0))
            {
                return ChildMetadata;
            }

            String strSubUriSubstring = null;
            String strSubUri = null;
            String strSubUriRemains = null;
            int nSlash = a_strUri.IndexOf("/");
            if (nSlash != -1)
            {
                strSubUriSubstring = a_strUri.Substring(0, nSlash + 1);
                strSubUri = strSubUriSubstring.TrimEnd('/');
                strSubUriRemains = a_strUri.Substring(nSlash + 1);
            }
            else
            {
                strSubUri = a_strUri;
                strSubUriSubstring = a_strUri + '/';
                strSubUriRemains = null;
            }
            if ((strSubUriSubstring == null) || (strSubUriSubstring.Length == 0))
            {
                return ChildMetadata;
            }

            if(a_mdParent.ChildCount >= 1)
            {
                int nChildCount = a_mdParent.ChildCount;
                int childIter = 0;
                for(; (childIter < nChildCount) && (ChildMetadata == null); ++childIter)
                {
                    IEvoxMetadata mdChild = a_mdParent.Childs[childIter];
                    if(mdChild != null)
                    {
                       string strHref = mdChild.Href;
                        if((strHref != null) && (strHref.Length > 0))
                        {
                            if((strSubUriSubstring == strHref) || (strSubUri == strHref))
                            {
                                if((strSubUriRemains == null) || (strSubUriRemains.Length == 0))
                                {
                                    ChildMetadata = mdChild;
                                }
                                else
                                {
                                    ChildMetadata = FindChildMetaDataForUri(strSubUriRemains, mdChild);
                                }
                            }
                        }
                    }
                }
            }
            if (ChildMetadata != null)
            {
                return ChildMetadata;
            }
            if (a_mdParent.OverrideOf != null)
            {
                ChildMetadata = FindChildMetaDataForUri(a_strUri, a_mdParent.OverrideOf);
                if (ChildMetadata != null)
                {
                    return ChildMetadata;
                }
            }
            IList<IEvoxMetadata> isMetaList = a_mdParent.IsMetaList;
            if (isMetaList != null && isMetaList.Count > 0)
            {
                int IsCount = isMetaList.Count;
                for (int i = 0; ((ChildMetadata == null) && (i < IsCount)); ++i)
                {
                    IEvoxMetadata isOf = isMetaList[i];
                    if (isOf != null)
                    {
                        ChildMetadata = FindChildMetaDataForUri(a_strUri, isOf);
                    }
                }
            }
            return ChildMetadata;
        }
        #endregion Metadata Registration
        #region API for Metadata Access

        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings")]
        public static TStatus GetMetadata(String a_Uri, out IMetadata a_Metadata)
        {
            a_Metadata = null;
            if (!String.IsNullOrEmpty(a_Uri))
            {
                IEvoxMetadata optimalMatchMeta = FindOptimalMatchMetaForURI(a_Uri);
                if (optimalMatchMeta != null)
                {
                    string contractName = null;
                    string relativeUri = null;
                    contractName = optimalMatchMeta.ContractName;
                    if (a_Uri.Length >= contractName.Length)
                    {
                        relativeUri = a_Uri.Substring(contractName.Length);
                        relativeUri = relativeUri.TrimStart('/');
                    }
                    if ((relativeUri == null) || (relativeUri.Length == 0))
                    {
                        a_Metadata = optimalMatchMeta;
                    }
                    else
                    {
                        a_Metadata = FindChildMetaDataForUri(relativeUri, optimalMatchMeta);
                    }
                }
            }
            if (a_Metadata == null)
            {
                return TStatus.eE_URI_NOT_FOUND;
            }
            return TStatus.eOK;
        }
        #endregion API for Metadata Access
        #region Data Dictionary access

        private static TStatus ReadMetaDataDictionary()
        {
            TStatus result = TStatus.eFAIL;
            if (!String.IsNullOrEmpty(MetaPath) &&
                Directory.Exists(MetaPath))
            {
                TEvoxMetadataExtractor tExtrator = new TEvoxMetadataExtractor();
                if ((tExtrator.Extract(MetaPath) == TStatus.eOK) &&
                    (tExtrator.MetaDictionary.Count > 0))
                    {
                        foreach (KeyValuePair<String, String> tmetaEntry in tExtrator.MetaDictionary)
                        {
                            m_htMetaDirectory[tmetaEntry.Key] = tmetaEntry.Value;
                        }
                        result = TStatus.eOK;
                    }
                }
            if (result != TStatus.eOK)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Unable to load matadata from path -" + MetaPath);
            }
            return result;
        }
        #endregion Data Dictionray Access

        #region Metadata Load/Parse

#if DEBUG
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", 
            "CA1031:DoNotCatchGeneralExceptionTypes")]
#endif
        private static IEvoxMetadata GetMetadata(String a_Contract)
        {
            // First look in cache. If found return
            IEvoxMetadata meta = null;
            meta = FindMetadata(a_Contract) as IEvoxMetadata;
            if (meta != null)
            {
                return meta;
            }
            // Push the context on stack
            m_ContractLoadStack.Push(a_Contract);
            // Load it & register
            String strFullPath = GetMetaFilePath(a_Contract);
            if (String.IsNullOrEmpty(strFullPath))
            {
                m_ContractLoadStack.Pop();
                return null;
            }
            try
            {
				TextReader reader = new StreamReader(strFullPath);
                XmlTextReader xmlReader = new XmlTextReader(strFullPath);
                xmlReader.XmlResolver = null;
                meta = LoadMetaData(xmlReader);
                xmlReader.Close();
                reader.Close();
                reader.Dispose();
                reader = null;
            }
            catch (Exception sysErr)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(sysErr);
				m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
            }
            if (meta != null)
            {
                RegisterMetadata(meta.ContractName, meta);
            }
            // Pop the context from stack

            m_ContractLoadStack.Pop();
            return meta;
        }
        private static String GetMetaFilePath(String a_strContract)
        {
            String strPath = null;
            String metadataFilePath = null;
            // First try to find a match without any modifier
            if (m_htMetaDirectory.ContainsKey(a_strContract))
            {
                metadataFilePath = m_htMetaDirectory[a_strContract];
            }
            else
            {
                if (a_strContract.EndsWith("/", StringComparison.Ordinal))
                {
                    a_strContract = a_strContract.TrimEnd('/');
                }
                else
                {
                    a_strContract += '/';
                }

                if (m_htMetaDirectory.ContainsKey(a_strContract))
                {
                    metadataFilePath = m_htMetaDirectory[a_strContract];
                }
            }
            if (!String.IsNullOrEmpty(metadataFilePath))
            {
                strPath = metadataFilePath;
                if (!File.Exists(strPath))
                {
                    strPath = null;
                }
            }
            return strPath;
        }
        private static IEvoxMetadata LoadMetaData(XmlTextReader a_xmlReader)
        {
            IEvoxMetadata metadata = null;
            try
            {
                while (a_xmlReader.Read())
                {
                    if (a_xmlReader.NodeType == XmlNodeType.Whitespace)
                    {
                        continue;
                    }
                    if (a_xmlReader.NodeType == XmlNodeType.Element)
                    {
                        metadata = CreateMetaDataInstance(a_xmlReader.Name);
                        if (metadata == null)
                        {
                            continue;
                        }
                        // Preload HREF on contract
                        InitializeHREF(metadata, a_xmlReader, null, true);
                        InitializeMetaFacets(metadata, a_xmlReader);
                        InitializeIsList(metadata);
                        InitializeOverrideOf(metadata, null);
                        InitializeNullOverride(metadata, a_xmlReader);
                        InitializeImpliedIs(metadata);
                        if (!a_xmlReader.IsEmptyElement)
                        {
                            LoadChildMetaData(metadata, a_xmlReader);
                        }
                        (metadata as TEvoxMetadata).MakeStatic();
                    }
                }
            }
            catch (Exception e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                throw new TMetadataException(Resource.EvoxMetadataLoadFailed);
            }
            return metadata;
        }
        /// <summary>
        /// Load the child facets under a parent node
        /// </summary>
        /// <param name="a_xmlTextReader"></param>
        /// <param name="a_ParentMetaObj"></param>
        private static void LoadChildMetaData(IEvoxMetadata a_ParentMetaObj,
                            XmlTextReader a_xmlTextReader)
        {
            if ((a_xmlTextReader == null) || (a_ParentMetaObj == null))
            {
                return;
            }
            while (a_xmlTextReader.Read())
            {
                if (a_xmlTextReader.NodeType == XmlNodeType.Whitespace)
                {
                    continue;
                }
                if (a_xmlTextReader.NodeType == XmlNodeType.Element)
                {
                    IEvoxMetadata met = CreateMetaDataInstance(a_xmlTextReader.Name);
                    if (met == null)
                    {
                        continue;
                    }
                    InitializeHREF(met, a_xmlTextReader,
                        a_ParentMetaObj.GetFacetValue("href"), false);
                    InitializeMetaFacets(met, a_xmlTextReader);
                    InitializeIsList(met);
                    InitializeOverrideOf(met, a_ParentMetaObj);
                    InitializeNullOverride(met, a_xmlTextReader);
                    InitializeImpliedIs(met);
                    if (!a_xmlTextReader.IsEmptyElement)
                    {
                        LoadChildMetaData(met, a_xmlTextReader);
                    }
                    a_ParentMetaObj.AddChild(met);
                    (met as TEvoxMetadata).MakeStatic();
                }
                else if (a_xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    // Stop if end of parent node is reached.
                    break;
                }
            }
        }
        private static void InitializeHREF(IEvoxMetadata a_metaObj,
            XmlTextReader a_xmlTextReader,
            String a_strParentHREF, bool b_Contract)
        {
            bool isAttrib = a_xmlTextReader.MoveToAttribute("href");
            String strFacetVal = null;
            if (isAttrib)
            {
                strFacetVal = a_xmlTextReader.Value;
                // Remove extraneous spaces
                strFacetVal = strFacetVal.Trim();
            }
            // Move back
            a_xmlTextReader.MoveToElement();
            if (!isAttrib)
            {
                return;
            }
            // In case of evox contract, href is the name of contract itself.
            if (b_Contract)
            {
                a_metaObj.ContractName = strFacetVal;
            }
            else
            {
                // Remove the contract name -> path = /obix/xyz/href;
                if ((a_strParentHREF == null) || (a_strParentHREF.Length == 0))
                {
                    a_metaObj.SetFacetValue("href", strFacetVal);
                }
                else
                {
                    int nIndex = strFacetVal.LastIndexOf(a_strParentHREF);
                    // if not present store the entire path
                    if (nIndex < 0)
                    {
                        a_metaObj.SetFacetValue("href", strFacetVal);
                    }
                    else
                    {
                        // Find the right end of a_strParentHREF to trim
                        int nIndxEnd = nIndex + a_strParentHREF.Length;
                        String strUri = strFacetVal.Substring(nIndxEnd);
                        a_metaObj.SetFacetValue("href", strUri);
                    }
                }
            }

        }

        /// <summary>
        /// Load the meta facets.
        /// </summary>
        /// <param name="a_metaObj">MetaObject to be filled.</param>
        /// <param name="a_xmlTextReader">XML Text Reader</param>
        private static void InitializeMetaFacets(IEvoxMetadata a_metaObj,
                                             XmlTextReader a_xmlTextReader)
        {
            if ((a_metaObj == null) || (!a_xmlTextReader.HasAttributes))
            {
                return;
            }
            ReadOnlyCollection<String> facetList = TEvoxMetadata.FacetList;
            foreach (String strFacet in facetList)
            {
                // Skip 'href' -> contract & path are initialized seperately.
                if (string.CompareOrdinal("href", strFacet) == 0)
                {
                    continue;
                }
                if (a_xmlTextReader.MoveToAttribute(strFacet))
                {
                    a_metaObj.SetFacetValue(strFacet, a_xmlTextReader.Value);
                }
            }
            a_xmlTextReader.MoveToElement();
            // Trigger user-defined facet in attribute list;
            for (int nCount = 0; nCount < a_xmlTextReader.AttributeCount; nCount++)
            {
                a_xmlTextReader.MoveToAttribute(nCount);
                if (!facetList.Contains(a_xmlTextReader.Name))
                {
                    a_metaObj.SetFacetValue(a_xmlTextReader.Name, a_xmlTextReader.Value);
                }
            }
            a_xmlTextReader.MoveToElement();
        }
        private static void InitializeIsList(IEvoxMetadata a_metaObj)
        {
            String strIsList = a_metaObj.GetFacetValue("is");
            if (strIsList == null)
            {
                return;
            }
            // If its a 'ref' facet (of obix:xyz), dont prebuild the ISMeta.
            // ref's facet as well as it's contract structure is defined in 
            // meta, as is a proper notion of obix:ref.
            if (string.CompareOrdinal("ref", a_metaObj.ElementTypeName) == 0 && "obix:ref" != a_metaObj.ContractName)
            {
                return;
            }
            strIsList = strIsList.Trim();
            if (strIsList.Length >= 1)
            {
                List<IEvoxMetadata> tmpIsMetaList = new List<IEvoxMetadata>();
                String[] tmpIsListSplit = strIsList.Split(' ');
                int nIsCount = tmpIsListSplit.Length;
                for (int i = 0; i < nIsCount; i++)
                {
                    tmpIsListSplit[i] = tmpIsListSplit[i].Trim();
                    if (tmpIsListSplit[i].Length >0)
                    {
                        IEvoxMetadata isMeta = GetMetadata(tmpIsListSplit[i]);
                        if (isMeta != null)
                        {
                            tmpIsMetaList.Add(isMeta);
                        }
                        else
                        {
                            String strContractStack = GetContractLoadStack();
                            string strError = String.Format(CultureInfo.CurrentCulture, "Unable to load referenced metadata {0}.\r\n Contract Reference Stack - {1} ", tmpIsListSplit[i], strContractStack);
                            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                            m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
                        }
                    }
                }
                if ((tmpIsMetaList != null) && tmpIsMetaList.Count > 0)
                {
                    a_metaObj.SetIsMetaList(tmpIsMetaList);
                }
            }
        }
        private static void InitializeOverrideOf(IEvoxMetadata a_meta, IEvoxMetadata a_parentMeta)
        {
            // If there were no parent meta, then there shouldn't be any overrides either.
            // BUT in case of a contract, everything is marked as parent-meta = null; Hence 
            // an exception related to parent meta is likely; so nothing is looked up without
            // a parent meta, whether or not the Name property is set.
            if (a_parentMeta == null)
            {
                return;
            }
            IEvoxMetadata foundMeta = null;
            // Step 1 -> Look in override's child & isControlPts first.
            if (a_parentMeta.OverrideOf != null)
            {
                IEvoxMetadata overrideOf = a_parentMeta.OverrideOf;
                while (foundMeta == null && overrideOf != null)
                {
                    foundMeta = overrideOf.GetChildByName(((IPropertyAttributes)a_meta).Name);
                    overrideOf = overrideOf.OverrideOf;
                }
                if (foundMeta != null)
                {
                    a_meta.OverrideOf = foundMeta;
                    return;
                }
                overrideOf = a_parentMeta.OverrideOf;
                while (foundMeta == null && overrideOf != null)
                {
                    // Look in 'is' list then also.
                    IList<IEvoxMetadata> overrideIsList = overrideOf.IsMetaList;
                    if (overrideIsList != null)
                    {
                        int nlistCount = overrideIsList.Count;
                        for (int overrideIsCount = 0; ((foundMeta == null) && (overrideIsCount < nlistCount)); ++overrideIsCount)
                        {
                            IEvoxMetadata overRideIsMeta = overrideIsList[overrideIsCount];
                            if (overRideIsMeta != null)
                            {
                                foundMeta = overRideIsMeta.GetChildByName(((IPropertyAttributes)a_meta).Name);
                            }
                        }
                    }
                    overrideOf = overrideOf.OverrideOf;
                }
                if (foundMeta != null)
                {
                    a_meta.OverrideOf = foundMeta;
                    return;
                }
            }
            IList<IEvoxMetadata> isMetaList = a_parentMeta.IsMetaList;
            if (isMetaList != null && isMetaList.Count > 0)
            {
                int IsCount = isMetaList.Count;
                for (int i = 0; ((foundMeta == null) && (i < IsCount)); ++i)
                {
                    IEvoxMetadata isOf = isMetaList[i];
                    if (isOf != null)
                    {
                        foundMeta = isOf.GetChildByName(((IPropertyAttributes)a_meta).Name);
                    }
                }
            }
            a_meta.OverrideOf = foundMeta;
        }
        private static void InitializeImpliedIs(IEvoxMetadata a_meta)
        {
            if (string.CompareOrdinal("obix:obj", a_meta.ContractName) == 0)
            {
                return;
            }

            if ((a_meta.OverrideOf == null) && (a_meta.IsMetaList == null || a_meta.IsMetaList.Count == 0))
            {
                string strIsFacet = "obix:" + a_meta.ElementTypeName;
                IEvoxMetadata impliedMeta = GetMetadata(strIsFacet);
                if (impliedMeta != null)
                {
                    a_meta.ImpliedIsMeta = impliedMeta;
                }
                else
                {
                    String strContractStack = GetContractLoadStack();
                    string strError = String.Format(CultureInfo.CurrentCulture, "Unable to load implied referenced metadata {0}.\r\n Contract Reference Stack - {1} ", strIsFacet, strContractStack);
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                    m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
                }
            }
            else if (a_meta.OverrideOf != null)
            {
                // Cant do generics here -> cannot compare objects of the type a_meta.OverrideOf.ElementTypeName; 
                // so compare ordinally!
                IEvoxMetadata overrideOf = a_meta.OverrideOf;
                if (string.CompareOrdinal("obj", overrideOf.ElementTypeName) == 0)
                {
                    // Bug 6211. Search in MT & Assign. 
                    // If it were as simple as to compare overrideOf.ElementTypeName with 'obj', then this would not be 
                    // necessary, as ElementType is set already.
                    if (string.CompareOrdinal(a_meta.OverrideOf.ElementTypeName, a_meta.ElementTypeName) != 0)
                    {
                        string strIsFacet = "obix:" + a_meta.ElementTypeName;
                        IEvoxMetadata impliedMeta = GetMetadata(strIsFacet);
                        if (impliedMeta != null)
                        {
                            a_meta.ImpliedIsMeta = impliedMeta;
                        }
                        else
                        {
                            String strContractStack = GetContractLoadStack();
                            string strError = String.Format(CultureInfo.CurrentCulture, "Unable to load implied referenced metadata {0}.\r\n Contract Reference Stack - {1} ", strIsFacet, strContractStack);
                            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                            m_vendorInitStatus = TStatus.eFAIL_INVALID_METADATA;
                        }
                    }
                }

            }
        }
        private static void InitializeNullOverride(IEvoxMetadata a_metaObj, XmlTextReader a_xmlTextReader)
        {

            if ((a_metaObj != null) && (a_xmlTextReader != null) && (a_xmlTextReader.HasAttributes))
            {
                // If we have a val attribute, then null is deemed false -> if null 
                // attribute exists, then go with it; 
                // All 'val' facet derived are null = false
                if (a_xmlTextReader.MoveToAttribute("val"))
                {
                    // MoveToAttribute resets to original, hence check for null
                    if (!a_xmlTextReader.MoveToAttribute("null"))
                    {
                        a_metaObj.SetFacetValue("null", "false");
                    }
                }
                a_xmlTextReader.MoveToElement();
            }
        }

        private static IEvoxMetadata CreateMetaDataInstance(String a_strElementName)
        {
            return TEvoxMetadata.CreateMetadata(a_strElementName);
        }
        /// <summary>
        /// Used to print the proper debug error message.
        /// </summary>
        /// <returns></returns>
        /// 
        private static String GetContractLoadStack()
        {
            StringBuilder strStackBuilder = new StringBuilder("");
            if (m_ContractLoadStack.Count > 0)
            {
                String[] ctStack = m_ContractLoadStack.ToArray();
                foreach (String strContract in ctStack)
                {
                    strStackBuilder.AppendFormat("\r\n {0}", strContract);
                }
            }
            return strStackBuilder.ToString();
        }
        #endregion Metadata Load/Parse
        private static Dictionary<String, String> m_htMetaDirectory = new Dictionary<String, String>();

        private static Stack<String> m_ContractLoadStack = new Stack<String>();
        private static TStatus m_vendorInitStatus = TStatus.eOK;
	}
	#endregion TMetadataEVOX
}
