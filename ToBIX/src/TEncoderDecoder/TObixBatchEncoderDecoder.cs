using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using TPluginInterface;
using static TOPKernel.TCommand;




namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    /// <summary>
    /// Builds one obix:BatchIn request from many read, write or invoke entries and later decodes
    /// the matching BatchOut reply. The reply is matched by position, so the same instance must
    /// encode and then decode, and entries are never removed from the ordered list once added.
    /// </summary>
    public class TObixBatchEncoderDecoder
    {
        /// <summary>
        /// Only the Write and Composite values change behaviour here. They decide whether URIs get
        /// the no-echo query and whether replies are checked for obix:Nil.
        /// </summary>
        private EncDecBatchType m_batchType;

        public EncDecBatchType _BatchType
        {
            get { return m_batchType; }
            set { m_batchType = value; }
        }

        /// <summary>
        /// Takes effect only together with a matching batch type: Write for read, write and invoke
        /// batches, Composite for composite batches.
        /// </summary>
        private bool m_noEcho = false;

        public bool NoEcho
        {
            get { return m_noEcho; }
            set { m_noEcho = value; }
        }

        // Contains the list of uri from which the Serve response needs to be decoded.
        private List<OrderedBatchListElement> m_BatchUriOrderdList = new List<OrderedBatchListElement>();

        //Class to hold the output smart value and temporarily , encoded batch uri. These are used for Batch, control, and history-rollup
        private class OrderedBatchListElement
        {
            /// <summary>
            /// The key the caller used, which is also the key under which a decoded value is stored
            /// back into the smart data.
            /// </summary>
            public string m_strActualUri;
            /// <summary>
            /// The full server URI written into the request; it is used only in decode error logs.
            /// </summary>
            public string m_strBatchUri;
            /// <summary>
            /// May be null for reads. In that case the decoder builds a value from the reply
            /// element and stores it here.
            /// </summary>
            public TSmartValue m_smartValue; 
        }
        /// <summary>
        /// Writes a list element of type obix:BatchIn with one obix:Read entry per constituent key,
        /// in key order. Each entry is also appended to the ordered list that decoding walks.
        /// </summary>
        public TOPBase.TStatus EncodeBatchReadRequest(XmlWriter a_XmlWriter,string a_LobbyServerRoot , TSmartData a_SmartData)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            // Check for null arguments.
            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }

            if (a_SmartData == null)
            {
                throw new ArgumentNullException("a_SmartData");
            }
            if (a_XmlWriter == null) 
            {
                throw new ArgumentNullException("a_XmlWriter");
            }
            try
            {
                // Write the root batch element.
                status = status = WriteBatchIn(a_XmlWriter);
                
                // Encode the request for each smart value in the array.
                if (status.Equals(TOPBase.TStatus.eOK))
                {
                    // Unlike write and invoke, this loop does not stop on a failed entry. The
                    // status returned is only that of the last entry.
                    foreach (string strConstSV in a_SmartData.ConstituantSmartValueKeys)
                    {
                        TSmartValue oSV = a_SmartData.GetSmartValue(strConstSV);
                        status = EncodeReadRequest(a_XmlWriter, a_LobbyServerRoot, strConstSV, oSV);
                    }

                    // Write the end element of the batch.
                    a_XmlWriter.WriteEndElement();
                    
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eINTERNAL_ERROR;
            }
            return status;
        }
        // Encode the contents of a smart value as an OBIX read request.
        private TOPBase.TStatus EncodeReadRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, string a_relativeUri, TSmartValue a_SmartValue)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            if (a_relativeUri == null)
            {
                throw new ArgumentNullException("a_relativeUri");
            }
           
            try
            {
                //Create complete server uri
                String strServerUri = GetServerRelativeUri(a_LobbyServerRoot, a_relativeUri);

                // The URI goes in the val attribute with a trailing slash, for example root
                // "lobby" and key "a/b" give "/lobby/a/b/".
                a_XmlWriter.WriteStartElement("uri");
                a_XmlWriter.WriteAttributeString("val", strServerUri);
                a_XmlWriter.WriteAttributeString("is", "obix:Read");

                // Write the closing element.
                a_XmlWriter.WriteEndElement();
                
                {
                    OrderedBatchListElement obj = new OrderedBatchListElement();
                    obj.m_strActualUri = a_relativeUri;
                    obj.m_strBatchUri = strServerUri;
                    obj.m_smartValue = a_SmartValue;
                    m_BatchUriOrderdList.Add(obj);
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eINTERNAL_ERROR;
            }

            return status;
        }

        /// <summary>
        /// Writes an obix:Write entry per constituent key. It stops at the first entry that fails
        /// but still closes the list, so the request may hold only a prefix of the keys.
        /// </summary>
        public TOPBase.TStatus EncodeBatchWriteRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, TSmartData a_SmartData)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            
            // Check for null arguments.
            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }

            if (a_SmartData == null)
            {
                throw new ArgumentNullException("a_SmartData");
            }
            if (a_XmlWriter == null) 
            {
                throw new ArgumentNullException("a_XmlWriter");
            }
            try
            {

                // Write the root batch element.
                status = status = WriteBatchIn(a_XmlWriter);
                 
                // Encode the request for each smart value in the array.
                if (status.Equals(TOPBase.TStatus.eOK))
                {
                    // Encode the request for each smart value in the array.
                    foreach (String strConstSV in a_SmartData.ConstituantSmartValueKeys)
                    {

                        TSmartValue oSV = a_SmartData.GetSmartValue(strConstSV);
                        status = EncodeWriteRequest(a_XmlWriter, a_LobbyServerRoot, strConstSV, oSV);
                        if (!status.Equals(TOPBase.TStatus.eOK))
                            break; // breaks out of foreach(..)...
                    }

                    // Write the end element of the batch.
                    a_XmlWriter.WriteEndElement();       
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }

            return status;
        }
       

       // Encode the contents of a smart value as an obix write request.
        private TOPBase.TStatus EncodeWriteRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, string a_relativeUri, TSmartValue a_SmartValue)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            if (a_relativeUri == null)
            {
                throw new ArgumentNullException("a_relativeUri");
            }

            if (a_SmartValue == null)
            {
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            else
            {
                // Encode the request.
                try
                {
                    //Create complete server uri
                    String strServerUri = GetServerRelativeUri(a_LobbyServerRoot, a_relativeUri);
                    // With no-echo, the URI becomes for example "/lobby/a/?noecho=1"; the trailing
                    // slash is removed before the query is added. The noecho URI is also what gets
                    // stored as the batch URI.
                    if((EncDecBatchType.Write==_BatchType || EncDecBatchType.Composite==_BatchType) && NoEcho)
                        strServerUri=GetNoEchoUri(strServerUri);
                    a_XmlWriter.WriteStartElement("uri");
                    a_XmlWriter.WriteAttributeString("val", strServerUri);
                    a_XmlWriter.WriteAttributeString("is", "obix:Write");
                     //Encode the smart value. Because of the contract of the Batch-Building method, the
                     //user should send us a smart value of type 'Write' already set up.
                    IEvoxMetadata objMeta = a_SmartValue.Metadata as IEvoxMetadata;
                    // If the metadata is not IEvoxMetadata, or no encoder exists for its type
                    // name, the entry is written with no value child and is still recorded as
                    // successful.
                    if (objMeta != null)
                    {
                        TObixEncoderDecoder objSVEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(objMeta.ElementTypeName);
                        if (objSVEncoderDecoder != null)
                        {// For write request while encoding smart value we need to use 'in' instead of 'val'
                            TObixEncodeParameters objEnCodeSVParams = new TObixEncodeParameters();
                            objEnCodeSVParams.OverrideNameFacet = "in";                          
                            status = objSVEncoderDecoder.Encode(a_XmlWriter, a_SmartValue, objEnCodeSVParams);
                        }
                        
                    }
                    // All done. Write the closing element.
                    a_XmlWriter.WriteEndElement();

                    {
                        OrderedBatchListElement obj = new OrderedBatchListElement();
                        obj.m_strActualUri = a_relativeUri;
                        obj.m_strBatchUri = strServerUri;
                        obj.m_smartValue = a_SmartValue;
                        m_BatchUriOrderdList.Add(obj);
                    }
                }
                // Catch XML exceptions related to malformed XML.
                catch (XmlException e)
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                    status = TOPBase.TStatus.eENCODING_ERROR;
                }
                // Catch all other exceptions.
                catch (SystemException e)
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                    status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
                }
            }

            return status;
        }

        // BatchIn=["Invoke" to the server] This specialization of obix:BatchIn is used to perform a batch of invoke requests.
        // a_InputSmartData and a_OutputSmartData should not be null. Even if the operation doesn't have input parameters, a_SmartData should still be valid
        public TOPBase.TStatus EncodeBatchInvokeRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, TSmartData a_InputSmartData, TSmartData a_OutputSmartData)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            
            // Check for null arguments.
            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }

            if (a_InputSmartData == null)
            {
                throw new ArgumentNullException("a_InputSmartData");
            }
            if (a_OutputSmartData == null)
            {
                throw new ArgumentNullException("a_OutputSmartData");
            }
            if (a_XmlWriter == null) 
            {
                throw new ArgumentNullException("a_XmlWriter");
            }
            try
            {
                // Write the root batch element.
                status = status = WriteBatchIn(a_XmlWriter);
                
                if (status.Equals(TOPBase.TStatus.eOK))
                {
                    // Encode the request for each smart value in the array.
                    foreach (string strConstSV in a_InputSmartData.ConstituantSmartValueKeys)
                    {

                        TSmartValue oInSV = a_InputSmartData.GetSmartValue(strConstSV);
                        int nListCount = m_BatchUriOrderdList.Count;
                        status = EncodeInvokeRequest(a_XmlWriter, a_LobbyServerRoot, strConstSV, oInSV);
                        if (m_BatchUriOrderdList.Count > nListCount)
                            m_BatchUriOrderdList[nListCount].m_smartValue = a_OutputSmartData.GetSmartValue(strConstSV);
                        if (!status.Equals(TOPBase.TStatus.eOK))
                            break; // breaks out of foreach(..)...
                    }

                    // Write the end element of the batch.
                    a_XmlWriter.WriteEndElement();
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }

            return status;
        }
       
        

        // Encode the contents of a smart value as an Invoke request.
        private TOPBase.TStatus EncodeInvokeRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, string a_relativeUri, TSmartValue a_InputSV)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            if (a_relativeUri == null)
            {
                throw new ArgumentNullException("a_relativeUri");
            }

            // Encode the request.
            try
            {
                //Create complete server uri
                String strServerUri = GetServerRelativeUri(a_LobbyServerRoot, a_relativeUri);
                // Checks for the Write batch type rather than an invoke-specific one, so invoke
                // entries only get no-echo when the type is Write or Composite.
                if ((EncDecBatchType.Write == _BatchType || EncDecBatchType.Composite == _BatchType) && NoEcho)
                    strServerUri = GetNoEchoUri(strServerUri);
                a_XmlWriter.WriteStartElement("uri");
                a_XmlWriter.WriteAttributeString("val", strServerUri);
                a_XmlWriter.WriteAttributeString("is", "obix:Invoke");

                IEvoxMetadata objMeta = a_InputSV.Metadata as IEvoxMetadata;
                if (objMeta != null)
                {
                    TObixEncoderDecoder objSVEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(objMeta.ElementTypeName);
                    if (objSVEncoderDecoder != null)
                    { 
                        TObixEncodeParameters objEnCodeSVParams = new TObixEncodeParameters();
                        objEnCodeSVParams.OverrideNameFacet = "in";
                        status = objSVEncoderDecoder.Encode(a_XmlWriter, a_InputSV, objEnCodeSVParams);
                    }
                }
                // All done. Write the closing element.
                a_XmlWriter.WriteEndElement();
                {
                    OrderedBatchListElement obj = new OrderedBatchListElement();
                    obj.m_strActualUri = a_relativeUri;
                    obj.m_strBatchUri = strServerUri;
                    obj.m_smartValue = a_InputSV;
                    m_BatchUriOrderdList.Add(obj);
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }

            return status;
        }

        /// <summary>
        /// Each command's key is passed to the per-kind encoder, which resolves it and, for write
        /// and invoke entries with no-echo, adds the noecho query, for example "/a?noecho=1".
        /// </summary>
        public TOPBase.TStatus EncodeCompositeBatchRequest(XmlWriter a_XmlWriter, string a_LobbyServerRoot, IList<CompositeCommandParam> a_CommandParams)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            if (a_XmlWriter == null)
            {
                throw new ArgumentNullException("a_XmlWriter");
            }

            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }

            if (a_CommandParams == null)
            {
                throw new ArgumentNullException("a_CommandParams");
            }

            try
            {
                // Write the root batch element.
                status = status = WriteBatchIn(a_XmlWriter);

                // Encode the request for each smart value in the array.
                if (status.Equals(TOPBase.TStatus.eOK))
                {
                    // Encode the request for each smart value in the array.
                    foreach (CompositeCommandParam cmdPara in a_CommandParams)
                    {
                        TSmartValue oSV = cmdPara.InputSV;
                        // A command type other than READ, WRITE or INVOKE writes nothing and
                        // leaves the status unchanged.
                        switch (cmdPara.CommandType)
                        {
                            case CommandType.READ:
                                status = EncodeReadRequest(a_XmlWriter, a_LobbyServerRoot, cmdPara.RelativeURI, oSV);
                                break;
                            case CommandType.WRITE:
                                status = EncodeWriteRequest(a_XmlWriter, a_LobbyServerRoot, cmdPara.RelativeURI, oSV);
                                break;
                            case CommandType.INVOKE:
                                status = EncodeInvokeRequest(a_XmlWriter, a_LobbyServerRoot, cmdPara.RelativeURI, oSV);
                                break;
                        }
                        if (!status.Equals(TOPBase.TStatus.eOK))
                            break; // breaks out of foreach(..)...
                    }

                    // Write the end element of the batch.
                    a_XmlWriter.WriteEndElement();
                }
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }

            return status;
        }

        // This method is used to decode all batch operations.
        public TOPBase.TStatus DecodeBatchRequest(XmlReader a_XmlReader,string a_LobbyServerRoot, TSmartData a_SmartData)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            bool bKeepGoing = true;

            if (a_XmlReader == null)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }
            if (a_SmartData == null)
            {
                throw new ArgumentNullException("a_SmartData");
            }
            try
            {
                
                if (!ValidateBatchOut(a_XmlReader)) return TOPBase.TStatus.eENCODING_ERROR;

                List<OrderedBatchListElement>.Enumerator itrList = m_BatchUriOrderdList.GetEnumerator();
                // Traverse the xml for each smart value in the array.
                while ((status == TOPBase.TStatus.eOK) && bKeepGoing && a_XmlReader.Read())
                {
                    if (a_XmlReader.NodeType != XmlNodeType.Whitespace)
                    {
                        
                        if (a_XmlReader.NodeType == XmlNodeType.Element)
                        {
                            string strBatchUriElementName = a_XmlReader.Name;

                            // No attribute was visited here, so this call has no visible effect.
                            // The following code depends on the reader still being on the element.
                            a_XmlReader.MoveToElement();
                       
                            if (!itrList.MoveNext())
                            {
                                status = TOPBase.TStatus.eENCODING_ERROR;
                                bKeepGoing = false;
                                break;
                            }
                            
                            OrderedBatchListElement objBatchElement = itrList.Current;

                            // Find the smart value for the current name element.
                            TSmartValue objSV = null;                       
                            objSV = objBatchElement.m_smartValue;
                            // For reads that were given no smart value, a value is built from the
                            // reply element and registered under the caller's key.
                            if (objSV == null) // If smart value exists .. no need to create it again.
                            {
                                objBatchElement.m_smartValue= objSV = TObixServices.BuildSmartValueForElement(a_XmlReader);
                                // Add to collection of constituent smart values.
                                if (objSV != null)
                                    a_SmartData.SetSmartValue(objBatchElement.m_strActualUri, objSV);     
                            }

                            // An obix:Nil obj reply counts as success for a no-echo write, and the
                            // value is left undecoded.
                            if ((EncDecBatchType.Write == _BatchType) && NoEcho)
                            {
                                // if not an fatal error, check the WriteNoEcho flag
                                if (HasWriteNoEcho(a_XmlReader))
                                {
                               
                                    // If we get here, the no echo successfully succeeded.
                                    status = TOPBase.TStatus.eOK;
                                    continue;// skip the remain steps, go to while.
                                }
                            }
                        
                            // Check the name to see if it's an error object. If it is, mark the state
                            // as in error and the got to next item
                            if (-1 == strBatchUriElementName.IndexOf("err", StringComparison.Ordinal)
                                && objSV != null)
                            {
                                // Check for good, bad, or down value type in the constituent smart value ...
                                
                                SpecializeValueStatus eStatus = TObixServices.GetSpecializedSmartValue(a_XmlReader, ref objSV);
                                // A special value such as a down state replaces the smart value,
                                // and the replacement is written back both to the caller's data
                                // and to the list entry.
                                if (SpecializeValueStatus.NoOperation != eStatus)
                                {
                                    if (SpecializeValueStatus.SpecialValue == eStatus)
                                    {
                                        // Set the down state.
                                        a_SmartData.SetSmartValue(objBatchElement.m_strActualUri, objSV);
                                        objBatchElement.m_smartValue=objSV;
                                    }
                                    else if (SpecializeValueStatus.Error == eStatus)
                                    {
                                        // Get the status from the error object.
                                        status = TOPBase.TStatus.eENCODING_ERROR;
                                        bKeepGoing = false;
                                        continue;
                                    }
                                }
                            }

                            // Move through the smart value's constituents to decode the XML.
                            if (objSV != null)
                            {
                                // Get the encoder/decoder.
                                TObixEncoderDecoder objEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(a_XmlReader.Name);
                                // If an encoder/decoder exists ...
                                if (objEncoderDecoder != null)
                                {
                                    // Decode the object.
                                    status = objEncoderDecoder.Decode(a_XmlReader, false, ref objSV);
                                    // A decode failure is logged, and the non-OK status also ends
                                    // the loop.
                                    if (status != TOPBase.TStatus.eOK)
                                    {
                                        String strError = String.Format("{0} Error occured while decoding Batch response for URI {1}", status.ToString(), objBatchElement.m_strBatchUri);
                                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                                    }
                                }
                            }
                        }
                        // Check for any closing elements.
                        else if (a_XmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            bKeepGoing = false;
                        }
                    }
                }
            
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }
            
            return status;
        }

        //Decodes the responsea obtained from a complete Composite query and puts the constituent object into the order in the list
        //A BatchOut can either contain errors or corresponding obix objects including failover responses. When a resource is in error or down, a null value is returned        
        public TOPBase.TStatus DecodeCompositeBatchRequest(XmlReader a_XmlReader, string a_LobbyServerRoot, IList<CompositeCommandParam> a_CommandParams)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            bool bKeepGoing = true;

            if (a_XmlReader == null)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            if (a_LobbyServerRoot == null)
            {
                throw new ArgumentNullException("a_LobbyServerRoot");
            }
            if (a_CommandParams == null)
            {
                throw new ArgumentNullException("a_CommandParams");
            }
            try
            {

                if (!ValidateBatchOut(a_XmlReader)) return TOPBase.TStatus.eENCODING_ERROR;

                IEnumerator<CompositeCommandParam> itrList = a_CommandParams.GetEnumerator();
                // Traverse the xml for each smart value in the array.
                while ((status == TOPBase.TStatus.eOK) && bKeepGoing && a_XmlReader.Read())
                {
                    if (a_XmlReader.NodeType != XmlNodeType.Whitespace)
                    {

                        if (a_XmlReader.NodeType == XmlNodeType.Element)
                        {
                            String strURI = null;                           
                            // Get the name for the current element.
                            string strBatchUriElementName = a_XmlReader.Name;
                            // The element name is read before moving to the attribute, because
                            // Name then refers to the attribute.
                            if (a_XmlReader.MoveToAttribute("href"))
                            {
                                strURI = a_XmlReader.Value;
                            }
                            a_XmlReader.MoveToElement();

                           if (!itrList.MoveNext())
                            {
                                status = TOPBase.TStatus.eENCODING_ERROR;
                                bKeepGoing = false;
                                break;
                            }

                            CompositeCommandParam objBatchElement = itrList.Current;

                            if (strURI != null)
                            {
                                //Check if the URI is same for the request and response. If not return since further decoding an dprocessing is of no use
                                string strCmdRelativeUri = objBatchElement.RelativeURI;
                                if (strURI.EndsWith("/") && !strCmdRelativeUri.EndsWith("/"))
                                    strCmdRelativeUri = String.Format("{0}/", strCmdRelativeUri);
                                if (string.CompareOrdinal(strCmdRelativeUri,strURI) != 0)
                                {
                                    status = TOPBase.TStatus.eENCODING_ERROR;
                                    bKeepGoing = false;
                                }
                                else
                                {
                                    // Find the smart value for the current name element.
                                    TSmartValue objSV = null;
                                    objSV = objBatchElement.OutputSV;
                                    // The built value is stored on the command param as its output
                                    // value; there is no smart-data collection in this method.
                                    if (objSV == null) // If smart value exists .. no need to create it again.
                                    {
                                        objSV = TObixServices.BuildSmartValueForElement(a_XmlReader);
                                        objBatchElement.OutputSV = objSV;
                                    }

                                    if ((EncDecBatchType.Composite == _BatchType) && NoEcho)
                                    {
                                        // if not an fatal error, check the WriteNoEcho flag
                                        if (HasWriteNoEcho(a_XmlReader))
                                        {
                                            // If we get here, the no echo successfully succeeded.
                                            status = TOPBase.TStatus.eOK;
                                            continue;// skip the remain steps, go to while.
                                        }
                                    }

                                    // Check the name to see if it's an error object. If it is, mark the state
                                    // as in error and the got to next item
                                    if (-1 == strBatchUriElementName.IndexOf("err", StringComparison.Ordinal)
                                        && objSV != null)
                                    {
                                        // Check for good, bad, or down value type in the constituent smart value ...

                                        SpecializeValueStatus eStatus = TObixServices.GetSpecializedSmartValue(a_XmlReader, ref objSV);
                                        if (SpecializeValueStatus.NoOperation != eStatus)
                                        {
                                            if (SpecializeValueStatus.SpecialValue == eStatus)
                                            {
                                                // Set the down state.
                                                objBatchElement.OutputSV = objSV;
                                            }
                                            else if (SpecializeValueStatus.Error == eStatus)
                                            {
                                                // Get the status from the error object.
                                                status = TOPBase.TStatus.eENCODING_ERROR;
                                                bKeepGoing = false;
                                                continue;
                                            }
                                        }
                                    }

                                    // Move through the smart value's constituents to decode the XML.
                                    if (objSV != null)
                                    {
                                        // Get the encoder/decoder.
                                        TObixEncoderDecoder objEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(a_XmlReader.Name);
                                        // If an encoder/decoder exists ...
                                        if (objEncoderDecoder != null)
                                        {
                                            // Decode the object.
                                            status = objEncoderDecoder.Decode(a_XmlReader, false, ref objSV);
                                            if (status != TOPBase.TStatus.eOK)
                                            {
                                                String strError = String.Format("{0} Error occured while decoding Batch response for URI {1}", status.ToString(), objBatchElement.RelativeURI);
                                                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(strError);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                status = TOPBase.TStatus.eENCODING_ERROR;
                                bKeepGoing = false;
                            }
                        }
                        // Check for any closing elements.
                        else if (a_XmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            bKeepGoing = false;
                        }
                    }// end if white space reader. 
                }

            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODING_ERROR;
            }
            // Catch all other exceptions.
            catch (SystemException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eENCODE_OBJECT_ERROR;
            }

            return status;
        }

        

        

        
       
        /// <summary>
        /// Leaves the list element open; each caller must close it with WriteEndElement.
        /// </summary>
        private static TOPBase.TStatus WriteBatchIn(XmlWriter a_XmlWriter)
        {
            TOPBase.TStatus status = TOPBase.TStatus.eOK;
            try
            {
                // Create the root element and insert it at the beginning of the batch in request.
                a_XmlWriter.WriteStartElement("list");
                a_XmlWriter.WriteAttributeString("is", "obix:BatchIn");
            }
            // Catch XML exceptions related to malformed XML.
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TOPBase.TStatus.eINTERNAL_ERROR;
            }
            return status;
        }
        /// <summary>
        /// A key starting with "/" is used as it is. Otherwise the lobby root is given a leading
        /// and a trailing slash, then prefixed. For example "lobby" and "x" give "/lobby/x/". The
        /// result always ends in "/".
        /// </summary>
        private static string GetServerRelativeUri(string a_strLobby, string a_relativeUri)
        {
            String strLocalName = null;
            // Check if this is an absolute path
            if (a_relativeUri.StartsWith("/", StringComparison.Ordinal))
            {
                // If it is an absolute path, then the URI is used as-is
                strLocalName = a_relativeUri;
            }
            else
            {
                // If it isn't an absolute path, then the URI must be prepended by
                // the lobby URI that was encoded.  Since it does not start with a
                // slash, we need to insert one in between.
                if (!a_strLobby.StartsWith("/", StringComparison.Ordinal))
                {
                    a_strLobby = "/" + a_strLobby;
                }
                if (!a_strLobby.EndsWith("/", StringComparison.Ordinal))
                {
                    a_strLobby = a_strLobby + "/";
                }
                strLocalName = a_strLobby + a_relativeUri;
            }

            //Obix servers require the URI string should end in forward slash
            if (!strLocalName.EndsWith("/", StringComparison.Ordinal))
            {
                strLocalName = strLocalName + "/";
            }

            return strLocalName;
        }
        /// <summary>
        /// Accepts any element whose name contains "list". Its is attribute, if present, must
        /// contain "obix:BatchOut", and a missing attribute is accepted. The reader is returned to
        /// the element either way, and a reader not on an element is rejected.
        /// </summary>
        private static bool ValidateBatchOut(XmlReader a_xmlReader)
        {
            bool bIsValidBatchOut = false;
            if (a_xmlReader.NodeType == XmlNodeType.Element)
            {
                // The element must be a "list" element.
                if (-1 != a_xmlReader.Name.IndexOf("list", StringComparison.Ordinal))
                {
                    // Extract the "is" attribute. The is attribute must be "obix:BatchOut"
                    if (a_xmlReader.MoveToAttribute("is"))
                    {
                        if (a_xmlReader.Value.Contains("obix:BatchOut"))
                            bIsValidBatchOut = true;
                    }
                    else
                    {
                        bIsValidBatchOut = true;
                    }
                }
                else
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(string.Format("Invalid Batch response received <list> was expected but {0} has received", a_xmlReader.Name));
                }
                // Move the XML cursor back to the element for further decoding.
                a_xmlReader.MoveToElement();
            }

            return bIsValidBatchOut;
        }
        /// <summary>
        /// For example "/a/b/" gives "/a/b?noecho=1". TrimEnd removes every trailing slash, not
        /// just one.
        /// </summary>
        private static string GetNoEchoUri(string a_Uri)
        {
            if (a_Uri.EndsWith("/", StringComparison.Ordinal))
                a_Uri = a_Uri.TrimEnd('/');
            a_Uri += "?noecho=1";
            return a_Uri;
        }
        /// <summary>
        /// True only for an obj element, with or without the "obix:" prefix, whose primary contract
        /// contains "obix:Nil", compared case-insensitively. This moves the reader onto the is
        /// attribute. Callers return to the while loop, whose Read moves past it.
        /// </summary>
        private static bool HasWriteNoEcho(XmlReader a_xmlReader)
        {
            bool bContractFound = false;
            a_xmlReader.MoveToElement();
            string elementName = a_xmlReader.Name;
            // No echo check .. Get the element name without the prefix.
            if (elementName.StartsWith("obix:", StringComparison.Ordinal))
            {
                // Everything after the prefix
                elementName = elementName.Substring("obix:".Length);
            }
            // If the current element is an "obj" element, then the "is" is an attribute.
            if (string.CompareOrdinal(elementName, "obj") == 0)
            {
                if (a_xmlReader.MoveToAttribute("is"))
                {
                    string strContractName = TObixServices.GetPrimaryContractName(a_xmlReader);
                    if (!String.IsNullOrEmpty(strContractName) && (-1 != strContractName.IndexOf("obix:Nil", StringComparison.OrdinalIgnoreCase)))
                        bContractFound = true;
                }
            }
            return bContractFound;
        }
    }
}
