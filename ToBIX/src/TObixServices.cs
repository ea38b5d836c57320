namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;

    using TOPBase;
    using TLogMgr = TOPBase.TLogMgr;
    using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;
    using TObjectModel;
    using TObjectModel.TObjectMgr;

    using TMetadata;

    /// <summary>
    /// Provides Services regarding the Obix .
    /// </summary>
    public static class TObixServices
    {
        #region fields

        /// <summary>
        /// Counter of decoded incoming read responses.
        /// </summary>
        private static int inc;

        #endregion

        #region methods

        #region private

        /// <summary>
        /// Goes through the element and initializes the Xml writer.
        /// Could decide to get rid of some elements, depending on the metadata, and the 
        /// desired behavior of this command.
        /// </summary>
        /// <param name="a_stream">the destination stream.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>the initialized writer.</returns>
        ///
        private static XmlWriter InitializeForEncode(Stream a_stream, bool isBinary)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // The caller owns the destination stream; closing the writer must leave it open. This
            // setting applies only to the text writer, not the binary one.
            settings.CloseOutput = false;
            XmlWriter writer;
            if (isBinary)
            {
                writer = new BinaryObixXmlReaderWriter.XmlBinObixWriter(a_stream);
            }
            else
            {
                writer = XmlWriter.Create(a_stream, settings);
            }
            return writer;
        }

        /// <summary>
        /// UninInitialize a xml writer. Close the stream.
        /// </summary>
        /// <param name="a_xmlWriter">the xml writer.</param>
        private static void UnInitializeForEncode(XmlWriter a_xmlWriter)
        {
            if (null != a_xmlWriter)
            {
                a_xmlWriter.Close();
            }
        }

        /// <summary>
        /// Goes through the element and initializes the Xml Reader.
        /// </summary>
        /// <param name="a_Stream">the open stream we're reading from.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>An initialized reader.</returns>
        private static XmlReader InitializeForDecode(Stream a_Stream, bool isBinary)
        {
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Comments and whitespace are skipped, so the first Element node found by the decode
            // loops is the root object.
            xmlReaderSettings.IgnoreComments = true;
            xmlReaderSettings.IgnoreWhitespace = true;
            XmlReader reader;
            if (isBinary)
            {
                reader = new BinaryObixXmlReaderWriter.XmlBinObixReader(a_Stream);
            }
            else
            {
                reader = XmlReader.Create(a_Stream, xmlReaderSettings);
            }
            return reader;
        }

        /// <summary>
        /// Goes through the element and initializes the Xml Reader.
        /// </summary>
        /// <param name="a_Reader">the open reader we're reading from.</param>
        private static void UnInitializeForDecode(ref XmlReader a_Reader)
        {
            // Closing a reader built by XmlReader.Create with default settings also closes the
            // underlying stream.
            a_Reader.Close();
            a_Reader = null;
        }
        #endregion

        /// <summary>
        /// Determine if the response is Evox Binary
        /// </summary>
        /// <param name="theResp">The response object from an article fetch</param>
        /// <returns>if response contains binary data</returns>
        public static bool IsBinaryEvox(WebResponse theResp)
        {
            // Ordinal, case-sensitive match on the whole content type; a value with parameters
            // such as a charset does not count as binary.
            if (string.Equals(theResp.ContentType, "application/x-evox-binary"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decodes an Obix object that came as a response to a read request.
        /// </summary>
        /// <param name="a_ResponseStream">the source stream.</param>
        /// <param name="a_SV">the destination smart value.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>the status of this call.</returns>
        public static TStatus DecodeReadRequest(Stream a_ResponseStream, ref TSmartValue a_SV, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            StringBuilder str = new StringBuilder();
            // Only a name is built here, and nothing reads it; inc counts decode calls that did
            // not throw and is not thread-safe.
            str.Append("debugIncoming").Append(inc).Append(".xml");
                try
                {
                    XmlReader reader = InitializeForDecode(a_ResponseStream, isBinaryEvox);
                    if (null != reader)
                    {
                        // Content
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // With a null target, the smart value's type comes from the root
                                // element's primary 'is' contract, or else from its element name.
                                if (null == a_SV)
                                {
                                    // We default here by using the element name
                                    a_SV = BuildSmartValueForElement(reader);
                                }


                                // Specialize
                                GetSpecializedSmartValue(reader, ref a_SV);

                                // The decoder is picked by the element name as read, prefix
                                // included. With no decoder the status stays cERROR.
                                TObixEncoderDecoder obixEncDec = TEncoderDecoder.TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(reader.Name);
                                if (null != obixEncDec)
                                {
                                    retVal = obixEncDec.Decode(reader, false, ref a_SV);
                                }
                                // The reader is closed only once an element has been found; a
                                // stream with no element leaves it open.
                                UnInitializeForDecode(ref reader);
                                break;
                            }
                        }
                    }
                    inc++;
                }
                catch (XmlException e)
                {
                    TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                    retVal = TStatus.cFORMAT_VIOLATION;
                }
                catch (IOException e)
                {
                    TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                    retVal = TStatus.cCOMMUNICATION;
                }
                catch (ArgumentException e)
                {
                    TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                    retVal = TStatus.cCOMMUNICATION;
                }

            return retVal;
        }

        /// <summary>
        /// Decodes an Obix object that came as a response to a write request.
        /// </summary>
        /// <param name="a_ResponseStream">the source stream.</param>
        /// <param name="a_SV">the destination smart value.</param>
        /// <param name="a_NoEcho">If set to <c>true</c> then discard any return data sent from the write.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>the status of this call.</returns>
        public static TStatus DecodeWriteRequest(Stream a_ResponseStream, ref TSmartValue a_SV, bool a_NoEcho, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            try
            {
                XmlReader reader = InitializeForDecode(a_ResponseStream, isBinaryEvox);
                if (null != reader)
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // A Nil no-echo reply replaces the caller's value with a fresh one
                            // built from the element, returns cOK and keeps reading the following
                            // nodes.
                            if (a_NoEcho && HasWriteNoEcho(reader))
                            {
                                a_SV = BuildSmartValueForElement(reader);
                                retVal = TStatus.cOK;
                            }
                            else
                            {
                                if (null == a_SV)
                                {
                                    // We default here by using the element name
                                    a_SV = BuildSmartValueForElement(reader);
                                }

                                // Specialize
                                GetSpecializedSmartValue(reader, ref a_SV);

                                TObixEncoderDecoder obixEncDec = TEncoderDecoder.TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(reader.Name);
                                if (null != obixEncDec)
                                {
                                    retVal = obixEncDec.Decode(reader, false, ref a_SV);
                                }
                                // This closes the stream as well; on the no-echo path the loop
                                // goes on until the end of the stream and the reader is never
                                // closed.
                                UnInitializeForDecode(ref reader);
                                break;
                            }
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }
            catch (IOException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cCOMMUNICATION;
            }

            return retVal;
        }

        /// <summary>
        /// To verify if a obix write has a no echo. Can't use m_noEcho dynamically as we could have a parasite exe on this machine
        /// running a write no echo while we want to keep the returned value.
        /// </summary>
        /// <param name="a_xmlReader">The Xml Reader.</param>
        /// <returns>true if the response is an obj whose primary contract is 'obix:Nil'.</returns>
        private static bool HasWriteNoEcho(XmlReader a_xmlReader)
        {
            bool retVal = false;
            // The reader may sit on an attribute; moving back to the element makes Name the
            // element's tag.
            a_xmlReader.MoveToElement();
            string strElementName = a_xmlReader.Name;

            if (strElementName.StartsWith("obix:", StringComparison.Ordinal))
            {
                strElementName = strElementName.Substring("obix:".Length);
            }

            if (0 == string.CompareOrdinal(strElementName, TObixTag.cOBJ) && a_xmlReader.MoveToAttribute(TObixAttribute.cIS))
            {
                string strPrimaryContractName = GetPrimaryContractName(a_xmlReader);

                // The test is a case-insensitive substring match on the first contract, so for
                // example "obix:Nil/" also counts.
                if (!string.IsNullOrEmpty(strPrimaryContractName) && strPrimaryContractName.IndexOf("obix:Nil", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Encodes an Obix write request.
        /// </summary>
        /// <param name="a_WriteSteram">the destination stream.</param>
        /// <param name="a_SV">the source smart value.</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeWriteRequest(Stream a_WriteSteram, TSmartValue a_SV)
        {
            // This overload always writes text XML; because binary is false, facets are encoded.
            return EncodeWriteRequest(a_WriteSteram, a_SV, false);
        }

        /// <summary>
        /// Encodes an Obix write request.
        /// </summary>
        /// <param name="a_WriteSteram">the destination stream.</param>
        /// <param name="a_SV">the source smart value.</param>
        /// <param name="isBinaryEvox">True if data is encoded in binary format; false if data is encoded in text format</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeWriteRequest(Stream a_WriteSteram, TSmartValue a_SV, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            if (null == a_SV)
            {
                throw new ArgumentNullException("a_SV");
            }
            try
            {
                XmlWriter writer = InitializeForEncode(a_WriteSteram, isBinaryEvox);
                if (null != writer)
                {
                    if (null != a_SV.Metadata as IEvoxMetadata)
                    {
                        TObixEncoderDecoder obixEncDec = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(((IEvoxMetadata)a_SV.Metadata).ElementTypeName);
                        if (null != obixEncDec)
                        {
                            TObixEncodeParameters encodeParams = new TObixEncodeParameters();
                            // Facets are written only in text XML; the binary form leaves them
                            // out.
                            encodeParams.EncodeIsFacet = !isBinaryEvox;
                            retVal = obixEncDec.Encode(writer, a_SV, encodeParams);
                            // The writer is closed, and so flushed, only when a decoder exists;
                            // when the metadata is not IEvoxMetadata or no decoder is found,
                            // nothing is flushed and cERROR is returned.
                            UnInitializeForEncode(writer);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }
            return retVal;
        }

        /// <summary>
        /// Encodes an Obix write request to be posted; facets are always encoded.
        /// </summary>
        /// <param name="a_WriteSteram">the destination stream.</param>
        /// <param name="a_SV">the source smart value.</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeWriteRequestForPost(Stream a_WriteSteram, TSmartValue a_SV, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            if (null == a_SV)
            {
                throw new ArgumentNullException("a_SV");
            }
            try
            {
                XmlWriter writer = InitializeForEncode(a_WriteSteram, isBinaryEvox);
                if (null != writer)
                {
                    if (null != a_SV.Metadata as IEvoxMetadata)
                    {
                        TObixEncoderDecoder obixEncDec = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(((IEvoxMetadata)a_SV.Metadata).ElementTypeName);
                        if (null != obixEncDec)
                        {
                            TObixEncodeParameters encodeParams = new TObixEncodeParameters();
                            // Unlike EncodeWriteRequest, facets are encoded even for binary XML.
                            encodeParams.EncodeIsFacet = true;
                            retVal = obixEncDec.Encode(writer, a_SV, encodeParams);
                            UnInitializeForEncode(writer);
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }

            return retVal;
        }

        /// <summary>
        /// Encodes a composite batch request.
        /// </summary>
        /// <param name="a_Stream">the destination stream.</param>
        /// <param name="a_CompositeCommands">collection of commands for composite.</param>
        /// <param name="a_LobbyServerRoot">the Lobby server root.</param>
        /// <param name="a_BatchEncoderDecoder">the encoder decoder to use if more than one consecutive call is required.</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeCompositeBatchRequest(Stream a_Stream, IList<CompositeCommandParam> a_CompositeCommands, string a_LobbyServerRoot, ref TObixBatchEncoderDecoder a_BatchEncoderDecoder, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            try
            {
                XmlWriter writer = InitializeForEncode(a_Stream, isBinaryEvox);
                if (null != writer)
                {
                    // A null batch coder is created here and handed back through ref, so the
                    // caller can decode the reply with the same instance.
                    if (null == a_BatchEncoderDecoder)
                    {
                        a_BatchEncoderDecoder = new TObixBatchEncoderDecoder();
                        a_BatchEncoderDecoder._BatchType = EncDecBatchType.Composite;
                    }
                    retVal = a_BatchEncoderDecoder.EncodeCompositeBatchRequest(writer, a_LobbyServerRoot, a_CompositeCommands);
                    UnInitializeForEncode(writer);
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }

            return retVal;
        }

        /// <summary>
        /// Encodes a batch request.
        /// </summary>
        /// <param name="a_Stream">the destination stream.</param>
        /// <param name="a_SmartData">the list of smart value to read in a smart data.</param>
        /// <param name="a_LobbyServerRoot">the Lobby server root.</param>
        /// <param name="a_BatchEncoderDecoder">the encoder decoder to use if more than one consecutive call is required.</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeBatchReadRequest(Stream a_Stream, TSmartData a_SmartData, string a_LobbyServerRoot, ref TObixBatchEncoderDecoder a_BatchEncoderDecoder, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            try
            {
                XmlWriter writer = InitializeForEncode(a_Stream, isBinaryEvox);
                if (null != writer)
                {
                    if (null == a_BatchEncoderDecoder)
                    {
                        a_BatchEncoderDecoder = new TObixBatchEncoderDecoder();
                        a_BatchEncoderDecoder._BatchType = EncDecBatchType.Read;
                    }
                    retVal = a_BatchEncoderDecoder.EncodeBatchReadRequest(writer, a_LobbyServerRoot, a_SmartData);
                    UnInitializeForEncode(writer);
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }

            return retVal;
        }

        /// <summary>
        /// Encodes a batch write request.
        /// </summary>
        /// <param name="a_Stream">the destination stream.</param>
        /// <param name="a_SmartData">the list of smart value to write in a smart data.</param>
        /// <param name="a_LobbyServerRoot">the Lobby server root.</param>
        /// <param name="a_BatchEncoderDecoder">the encoder decoder to use if more than one consecutive call is required.</param>
        /// <param name="a_NoEcho">If set to <c>true</c> then discard any return data sent from the write.</param>
        ///<param name="isBinaryEvox">True if data is encoded in binary format; false if data is encoded in text format</param>
        /// <returns>the status of this call.</returns>
        public static TStatus EncodeBatchWriteRequest(Stream a_Stream, TSmartData a_SmartData, string a_LobbyServerRoot, ref TObixBatchEncoderDecoder a_BatchEncoderDecoder, bool a_NoEcho, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
                // This method has no try/catch, so an XmlException reaches the caller instead of
                // turning into cFORMAT_VIOLATION.
                XmlWriter writer = InitializeForEncode(a_Stream, isBinaryEvox);
                if (null != writer)
                {
                    if (null == a_BatchEncoderDecoder)
                    {
                        a_BatchEncoderDecoder = new TObixBatchEncoderDecoder();
                        a_BatchEncoderDecoder._BatchType = EncDecBatchType.Write;
                        // NoEcho is set only on a newly created coder; an existing coder keeps the
                        // setting it already has.
                        a_BatchEncoderDecoder.NoEcho = a_NoEcho;
                    }
                    retVal = a_BatchEncoderDecoder.EncodeBatchWriteRequest(writer, a_LobbyServerRoot, a_SmartData);
                    UnInitializeForEncode(writer);
                }

            return retVal;
        }


        /// <summary>
        /// Decodes a composite batch request.
        /// </summary>
        /// <param name="a_Stream">the source stream.</param>
        /// <param name="a_CommandParams">collection of command params.</param>
        /// <param name="a_LobbyServerRoot">the Lobby server root.</param>
        /// <param name="a_BatchEncoderDecoder">the encoder decoder.</param>
        /// <param name="isBinaryEvox">True if data is encoded in binary format; false if data is encoded in text format</param>
        /// <returns>the status of this call.</returns>
        public static TStatus DecodeCompositeBatchRequest(Stream a_Stream, IList<CompositeCommandParam> a_CommandParams, string a_LobbyServerRoot, ref TObixBatchEncoderDecoder a_BatchEncoderDecoder, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            try
            {
                // Decoding needs the coder that encoded the request; a null coder skips decoding
                // and returns cERROR.
                if (null != a_BatchEncoderDecoder)
                {
                    XmlReader reader = InitializeForDecode(a_Stream, isBinaryEvox);
                    if (null != reader)
                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Only the first element is handed over; the batch coder reads the
                                // rest of the document from there.
                                retVal = a_BatchEncoderDecoder.DecodeCompositeBatchRequest(reader, a_LobbyServerRoot, a_CommandParams);
                                break;
                            }
                        }
                        UnInitializeForDecode(ref reader);
                    }
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }
            catch (IOException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cCOMMUNICATION;
            }

            return retVal;
        }

        /// <summary>
        /// Decodes a batch request.
        /// </summary>
        /// <param name="a_Stream">the source stream.</param>
        /// <param name="a_SmartData">the list of smart value to return in a smart data.</param>
        /// <param name="a_LobbyServerRoot">the Lobby server root.</param>
        /// <param name="a_BatchEncoderDecoder">the encoder decoder.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>the status of this call.</returns>
        public static TStatus DecodeBatchRequest(Stream a_Stream, TSmartData a_SmartData, string a_LobbyServerRoot, ref TObixBatchEncoderDecoder a_BatchEncoderDecoder, bool isBinaryEvox)
        {
            TStatus retVal = TStatus.cERROR;
            try
            {
                if (null != a_BatchEncoderDecoder)
                {
                    XmlReader reader = InitializeForDecode(a_Stream, isBinaryEvox);
                    if (null != reader)
                    {
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                retVal = a_BatchEncoderDecoder.DecodeBatchRequest(reader, a_LobbyServerRoot, a_SmartData);
                                break;
                            }
                        }
                        UnInitializeForDecode(ref reader);
                    }
                }
            }
            catch (XmlException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cFORMAT_VIOLATION;
            }
            catch (IOException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                retVal = TStatus.cCOMMUNICATION;
            }

            return retVal;
        }

        /// <summary>
        /// Decodes the Lobby from the given stream.
        /// </summary>
        /// <param name="a_Stream">the source stream.</param>
        /// <param name="isBinary">Use binary Xml if true</param>
        /// <returns>the smart value.</returns>
        public static TSmartValue DecodeLobby(Stream a_Stream, bool isBinaryEvox)
        {
            TSmartValue retVal = null;
            TStatus status = TStatus.cERROR;
            try
            {
                XmlReader reader = InitializeForDecode(a_Stream, isBinaryEvox);
                if (null != reader)
                {
                    // Jump to element
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            break;
                        }
                    }

                    if (reader.NodeType == XmlNodeType.Element)
                    {
						// Find object type for the Lobby
						// What we find should most likely be useful for the Lobby.
						if ( reader.MoveToAttribute( "is" ) )
						{
							// Contracts in 'is' are separated by spaces; empty parts from repeated
							// spaces are skipped, so the first non-empty one is the primary
							// contract.
							string[] ISlist = reader.Value.Trim().Split( new char[] { ' ' } );
							string primaryIS = null;
						
							foreach( string isVal in ISlist )
							{
								string isStr = isVal;
								isStr = isStr.Trim();
								if ( isStr.Length == 0 )
								{
									continue;
								}

								primaryIS = isStr;
								break;
							}

							if( null != primaryIS )
							{
								try
								{
									// An unknown primary contract raises TNotFoundException and
									// leads to the default Lobby type below.
									retVal = TObjectModel.TSmartValueFactory.CreateSmartValue( primaryIS );
								}
								catch( TNotFoundException )
								{
									retVal = null;
								}
							}
						}
						// Moving back from the 'is' attribute to the element is needed so that
						// Name and the decoder see the element.
						reader.MoveToElement();

						// Couldn't find a "primary is"; Assume that it's a default Lobby.  Don't worry
						// about specialized; Lobby objects are fairly cookie cutter.
                        if( null == retVal )
						{
							retVal = TObjectModel.TSmartValueFactory.CreateSmartValue( "obix:Lobby" );
						}

                        if (null != retVal)
                        {
                            TObixEncoderDecoder obixEncDec = TEncoderDecoder.TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(reader.Name);
                            if (null != obixEncDec)
                            {
                                // Any status other than cOK, including a missing decoder, makes
                                // the method return null.
                                status = obixEncDec.Decode(reader, false, ref retVal);
                            }
                        }
                    }
                    UnInitializeForDecode(ref reader);
                }
            }
            catch (IOException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                status = TStatus.cCOMMUNICATION;
            }

            if (TStatus.cOK != status)
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Creates a smart value based on the element to be decoded.
        /// </summary>
        /// <param name="a_XmlReader">The Xml Reader.</param>
        /// <returns>the smart value.</returns>
        public static TSmartValue BuildSmartValueForElement(XmlReader a_XmlReader)
        {
            if (null == a_XmlReader)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            TSmartValue retVal = null;
            a_XmlReader.MoveToElement();
            string strElementName = a_XmlReader.Name;

            // Try to get a primary contract out of the 'is' attribute.
            string strContractName = null;

            // A ref element's 'is' describes its target, not the ref itself, so it is ignored and
            // the type comes from the element name.
            if (0 != string.CompareOrdinal(strElementName, TObixTag.cREF))
            {
                if (a_XmlReader.MoveToAttribute(TObixAttribute.cIS))
                {
                    strContractName = a_XmlReader.Value;
                }
            }
            a_XmlReader.MoveToElement();

            if (null != strContractName)
            {
                strContractName = strContractName.Trim();
                // Extract out the first one.
                int index = strContractName.IndexOf(" ");
                // Only a single space is searched for; a tab between contracts stays in the name,
                // and the lookup then fails and falls back to the element name.
                if (index > 0)
                {
                    strContractName = strContractName.Substring(0, index);
                }

                try
                {
                    retVal = TSmartValueFactory.CreateSmartValue(strContractName);
                }
                catch (TNotFoundException)
                {
                    retVal = null;
                }
            }

            if (null == retVal)
            {
                // A name without a prefix is looked up under the obix: prefix; for example "real"
                // becomes "obix:real". A prefixed name is looked up as it stands.
                if (-1 == strElementName.IndexOf(":"))
                {
                    strElementName = "obix:" + strElementName;
                }

                // Unlike the contract lookup above, this call is not guarded, so an unknown
                // element name throws TNotFoundException to the caller.
                retVal = TSmartValueFactory.CreateSmartValue(strElementName);
            }
            return retVal;
        }

        /// <summary>
        /// Specializes the smart value if required.
        /// </summary>
        /// <param name="a_XmlReader">The Xml Reader.</param>
        /// <param name="a_SV">the smart value to specialize.</param>
        /// <returns>a value indicating the specialization process has taken special action.</returns>
        public static SpecializeValueStatus GetSpecializedSmartValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            if (null == a_SV)
            {
                throw new ArgumentNullException("a_SV");
            }
            if (null == a_XmlReader)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            a_XmlReader.MoveToElement();
            string strElementName = a_XmlReader.Name;
            SpecializeValueStatus retVal = SpecializeValueStatus.Error;

            IEvoxMetadata evoxMD = a_SV.Metadata as IEvoxMetadata;

            if (strElementName.StartsWith("obix:", StringComparison.Ordinal))
            {
                strElementName = strElementName.Substring("obix:".Length);
            }
            string defaultMD = null != evoxMD ? evoxMD.ElementTypeName : null;

            if (null != evoxMD)
            {
                // The element name, with its obix: prefix removed, is compared case-sensitively
                // with the metadata's element type.
                if (0 != string.Compare(strElementName, evoxMD.ElementTypeName))
                {
                    // This SpecialValue for list types is always overwritten by the check that
                    // follows.
                    if(defaultMD.Contains("list"))
                    {
                        retVal = SpecializeValueStatus.SpecialValue;
                    }
                    // A mismatch is accepted only when the value was created as a plain obj; any
                    // other metadata type gives Error.
                    if (0 != string.Compare(defaultMD, TObixTag.cOBJ))
                    {
                        retVal = SpecializeValueStatus.Error;
                    }
                    else if (0 == string.Compare(strElementName, TObixTag.cERR))
                    {
                        // Problems can't be specialize as a contract.
                        retVal = SpecializeValueStatus.NoOperation;
                    }
                    else
                    {
                        // An obj value received as another element, for example "real", is
                        // replaced with the obix: type for that element.
                        CreateSpecializedSmartValue("obix:" + strElementName, ref a_SV);
                        retVal = SpecializeValueStatus.SpecialValue;
                    }
                }
                else // Element matches SV type, but check in case it is really a specialized type
                {
                    retVal = SpecializeValueStatus.NoOperation;
                    // Ignore ref objects
                    if (0 != string.CompareOrdinal(strElementName, TObixTag.cREF))
                    {

                        // this an obj because an individual element can be a 
                        // custom set of averything.
                        string strPrimaryContractName = GetPrimaryContractName(a_XmlReader);

                        if (null != strPrimaryContractName)
                        {
                            // The metadata's own contract is used first, and the first contract of
                            // its 'is' list when it has none.
                            string strPrimaryImplementedContractName = GetPrimaryImplementedContract(evoxMD);

                            // If we have a primary implemented contract that is not
                            // equal to the primary contract, then a specialization is possible.
                            if (null != strPrimaryImplementedContractName &&
                                false == EqualContractName(strPrimaryImplementedContractName, strPrimaryContractName))
                            {
                                // Try to get specialized model.  Note that method below will not change
                                // a_SV if there is no special model available.
                                TSmartValue theOriginalSV = a_SV;
                                CreateSpecializedSmartValue(strPrimaryContractName, ref a_SV);
                                // The reference test tells whether a specialized value was
                                // created; CreateSpecializedSmartValue leaves a_SV untouched when
                                // it finds no metadata.
                                if (theOriginalSV != a_SV)
                                {
                                    retVal = SpecializeValueStatus.SpecialValue;
                                }

                            }
                        }
                    }
                }
            }
            return retVal;
        }



        /// <summary>
        /// Indicates if a string is equeal to another, without caring about the '/' at the end of the URI.
        /// </summary>
        /// <param name="a_strLHS">A string.</param>
        /// <param name="a_strRHS">another string.</param>
        /// <returns>true if strings match.</returns>
        private static bool EqualContractName(string a_strLHS, string a_strRHS)
        {
            // A trailing '/' is added to both sides, so "obix:Point" and "obix:Point/" compare
            // equal; the comparison is otherwise ordinal and case-sensitive.
            bool retVal = false;
            // Make sure each string as a '/' for correct comparison happening after.
            if (!a_strRHS.EndsWith("/", StringComparison.Ordinal))
            {
                a_strRHS += "/";
            }

            if (!a_strLHS.EndsWith("/", StringComparison.Ordinal))
            {
                a_strLHS += "/";
            }

            if (string.Equals(a_strLHS, a_strRHS, StringComparison.Ordinal))
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Creates a new SmartValue of a specific class based on its contract name.
        /// The Obix Xml standard allows onthe fly customization of any pure class onto
        /// a derived class by changing the contract inside a 'is' tag. THe Lobby also 
        /// specifies a contract out of the bix contract, wich is used to infer the 
        /// required smartvalue object_derived class.
        /// </summary>
        /// <param name="a_xmlContractName">The xml contract name.</param>
        /// <param name="a_SV">The smart value to be replaced.</param>
        private static void CreateSpecializedSmartValue(string a_xmlContractName, ref TSmartValue a_SV)
        {
            TSmartValue newSV = null;
            try
            {
                IMetadata theMetadata = null;
                // A contract without registered metadata is not specialized; the caller keeps its
                // original value.
                if (TStatus.cOK == TMetadataManager.Get(a_xmlContractName, out theMetadata) && null != theMetadata)
                {
                    // Existing SV specialized with data in xml.
                    newSV = TSmartValueFactory.CreateSmartValue(a_xmlContractName);
                }
            }
            catch (TNotFoundException e)
            {
                TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            if (null != newSV)
            {
                // The new metadata wraps both the old and the specialized metadata, so the value
                // carries the old definition together with the contract's.
                IEvoxMetadata newMD = new TEvoxMetadataObjSpecialized(a_SV.Metadata as IEvoxMetadata, newSV.Metadata as IEvoxMetadata);
                newSV.Metadata = newMD;
                newSV.Name = a_SV.Name;
                newSV.State = a_SV.State;
                newSV.RelativeURI = a_SV.RelativeURI;
                newSV.IsNull = a_SV.IsNull;

                // Children of the old value are copied only where the new type does not already
                // define the key; the new type's own children win.
                foreach (string key in a_SV.ConstituantSmartValues.Keys)
                {
                    TSmartValue src = a_SV.GetSmartValue(key);

                    if (null != src && !newSV.Contains(key))
                    {
                        newSV.SetSmartValue(key, src);
                    }
                }

                // Need to free the items of the old SV. 
                a_SV.ConstituantSmartValues.Clear();
                a_SV = newSV;
            }
        }

        /// <summary>
        /// Gets the primary is of the Xml reader.
        /// </summary>
        /// <param name="a_XmlReader">The Xml Reader.</param>
        /// <returns>the primary is.</returns>
        public static string GetPrimaryContractName(XmlReader a_XmlReader)
        {
            string strContractName = null;
            if (null != a_XmlReader)
            {
                if (a_XmlReader.MoveToAttribute(TObixAttribute.cIS))
                {
                    string strIsList = a_XmlReader.Value;
                    if (null != strIsList)
                    {
                        strContractName = GetPrimaryContractName(strIsList);
                    }
                }
                a_XmlReader.MoveToElement();
            }

            return strContractName;
        }

        /// <summary>
        /// It's assumed that the serialization of the primary contract will use the 'is.' Otherwise
        /// there is no logic that will create a 'smart specialization of the value' as the starting
        /// point is the primary contract.
        /// </summary>
        /// <param name="a_strIsList">the is list.</param>
        /// <returns>the first contract name of the list.</returns>
        private static string GetPrimaryContractName(string a_strIsList)
        {
            string strContractName = null;
            if (null != a_strIsList)
            {
                a_strIsList = a_strIsList.Trim();
                string[] contracts = a_strIsList.Split(new char[] { ' ' });
                // Split always returns at least one element, so contracts[0] exists; for an empty
                // or blank list it is an empty string, not null.
                if (contracts.Length > 0)
                {
                    strContractName = contracts[0];
                }
            }
            return strContractName;
        }

        /// <summary>
        /// Gets the primary implemented contract.
        /// </summary>
        /// <param name="a_evoxMD">the evox metada.</param>
        /// <returns>the primary contract name.</returns>
        private static string GetPrimaryImplementedContract(IEvoxMetadata a_evoxMD)
        {
            string retVal = a_evoxMD.ContractName;
            if (null == retVal)
            {
                retVal = GetPrimaryContractName(a_evoxMD.Is);
            }

            return retVal;
        }

        /// <summary>
        /// Creates a smart value for a given element. The element name MUST
        /// always match the one specified in the lobby database for the metadata to be found.
        /// </summary>
        /// <param name="a_ElementName">Name of the element.</param>
        /// <returns>The newly created smart value.</returns>
        public static TSmartValue CreateSmartValueForElement(string a_ElementName)
        {
            if (null == a_ElementName)
            {
                throw new ArgumentNullException("a_ElementName");
            }

            string elementType = null;
            if (a_ElementName.StartsWith("obix:", StringComparison.Ordinal))
            {
                elementType = a_ElementName;
            }
            else
            {
                elementType = "obix:" + a_ElementName;
            }

            return TSmartValueFactory.CreateSmartValue(elementType);
        }

        /// <summary>
        /// Creates the smart value from the XML.
        /// </summary>
        /// <param name="a_Xml">The xml string.</param>
        /// <returns>a newly created TSmartValue.</returns>
        public static TSmartValue CreateSmartValueFromXml(string a_Xml)
        {
            // Create the data type.
            string rawLevelIIXml = a_Xml;

            TSmartValue retVal = null;
            if (string.IsNullOrEmpty(rawLevelIIXml))
            {
                return null;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the document from loading external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(a_Xml);
                CreateSmartValueFromXml(doc.DocumentElement, ref retVal);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Creates a smart value from XML.
        /// </summary>
        /// <param name="a_element">the element.</param>
        /// <param name="a_SV">a smart value.</param>
        private static void CreateSmartValueFromXml(XmlElement a_element, ref TSmartValue a_SV)
        {
            if (null == a_SV)
            {
                if (a_element.HasAttributes && a_element.HasAttribute("is"))
                {
                    string attVal = GetPrimaryContractName(a_element.Attributes["is"].Value);
                    if (false == string.IsNullOrEmpty(attVal))
                    {
                        IMetadata md = null;
                        if (TStatus.cOK == TMetadataManager.Get(attVal, out md) && null != md)
                        {
                            // The value is created from the 'is' contract only when metadata is
                            // registered for it; otherwise the element name decides.
                            a_SV = TSmartValueFactory.CreateSmartValue(attVal);
                        }
                    }
                }
                if (null == a_SV)
                {
                    a_SV = CreateSmartValueForElement(a_element.Name);
                    // The name is copied only on the element-name path; values created from an
                    // 'is' contract keep their default name.
                    if (a_element.HasAttribute("name") && false == string.IsNullOrEmpty(a_element.Attributes["name"].Value))
                    {
                        a_SV.Name = a_element.Attributes["name"].Value;
                    }
                }
            }

            if (null == a_SV)
            {
                return;
            }

            // Remove Child That are not here anymore.
            RemoveExtraChilds(ref a_SV, a_element);
            // Look for missing items and add them to be decoded.
            AddMissingChilds(ref a_SV, a_element);
        }


        /// <summary>
        /// Removes the extra childs.
        /// </summary>
        /// <param name="a_SV">A_SV.</param>
        /// <param name="a_element">A_element.</param>
        private static void RemoveExtraChilds(ref TSmartValue a_SV, XmlElement a_element)
        {
            if (a_SV.ConstituantSmartValues.Count > 0)
            {
                List<string> namesToRemove = new List<string>();
                foreach (TSmartValue val in a_SV.ConstituantSmartValues.Values)
                {
                    if (null != val && null != val.Name)
                    {
                        // The name is inserted into the XPath as it stands, so a name containing
                        // an apostrophe makes the expression invalid and throws.
                        if (0 == (a_element.SelectNodes(string.Format(CultureInfo.InvariantCulture, "*[@name='{0}']", val.Name)).Count))
                        {
                            // Names are collected first and removed afterwards, because the
                            // collection cannot change while it is being enumerated.
                            namesToRemove.Add(val.Name);
                        }
                    }
                }

                if (namesToRemove.Count > 0)
                {
                    foreach (string strKey in namesToRemove)
                    {
                        a_SV.ConstituantSmartValues.Remove(strKey);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the new childs that we didn't have yet.
        /// </summary>
        /// <param name="a_SV">A_SV.</param>
        /// <param name="a_element">A_element.</param>
        private static void AddMissingChilds(ref TSmartValue a_SV, XmlElement a_element)
        {
            foreach (XmlNode node in a_element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                // Children without a name attribute cannot be keyed, so they are skipped.
                if (null != child && child.Attributes["name"] != null)
                {
                    string attVal = child.Attributes["name"].Value;
                    if (false == a_SV.ConstituantSmartValues.Contains(attVal))
                    {
                        TSmartValue newVal = null;
                        // Each new child is built recursively from its own element, with its own
                        // 'is' contract or element name.
                        CreateSmartValueFromXml(child, ref newVal);
                        if (null != newVal)
                        {
                            a_SV.AddSmartValue(attVal, newVal);
                        }
                    }
                }
              
            }
        }
        #endregion
    }
}
