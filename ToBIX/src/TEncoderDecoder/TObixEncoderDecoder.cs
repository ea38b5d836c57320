using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.BinaryObixXmlReaderWriter;

using TMetadata;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    /// <summary>
    /// Base converter between smart values and oBIX XML elements. Subclasses override DecodeValue
    /// and the Encode_ facet writers, and the mappings table picks the instance for each element
    /// name.
    /// </summary>
    public class TObixEncoderDecoder
    {
        /// <summary>
        /// Attribute names recognised as facets. Attributes outside this list are still copied as
        /// instance overrides.
        /// </summary>
        private static ReadOnlyCollection<String> m_obixFacetList = TEvoxMetadata.FacetList;

        /// <summary>
        /// Decodes one element into a_SV. With a_PerformXmlRead false the reader must already sit
        /// on the element start tag. XmlException maps to MISSING_REQUIRED_DATA and any other
        /// exception to DECODE_ERROR; both are logged and not rethrown.
        /// </summary>
        public virtual TStatus Decode(XmlReader a_XmlReader, bool a_PerformXmlRead, ref TSmartValue a_SV)
        {
            TStatus ll_status = TStatus.OK;

            if (a_XmlReader == null)
            {
                throw new ArgumentNullException("a_XmlReader");
            }

            try
            {
                if (a_PerformXmlRead)
                {
                    // Skips declarations, whitespace and comments. If no element follows, nothing
                    // is decoded and OK is returned.
                    while (a_XmlReader.Read())
                    {
                        //Advance reader until we find an element node
                        if (a_XmlReader.NodeType == XmlNodeType.Element)
                        {
                            break;
                        }
                    }
                }

                if (a_XmlReader.NodeType == XmlNodeType.Element)
                {
                    ll_status = DecodeValue(a_XmlReader, ref a_SV);

                    //Decode meta instance overrides.
                    if (ll_status == TStatus.OK)
                    {
                        // Runs after DecodeValue so the attributes are read while the reader is
                        // still on the start tag.
                        ll_status = DecodeMetaInstanceOverride(a_XmlReader, ref a_SV);
                    }

                    //Decode now child values if any
                    if (ll_status == TStatus.OK && !a_XmlReader.IsEmptyElement)
                    {
                        ll_status = DecodeChildSmartValues(a_XmlReader, ref a_SV);
                    }

                    //If we failed to decode then remove any decoeded child values.
                    //We are doing decode of an element in atomic way. So if one of the child
                    //fails decode, then don't retain any of the decoded child values.
                    if (a_SV.IsInvalid)
                    {
                        // Clears the children of a smart value that ended up invalid, so it keeps
                        // no partly decoded children.
                        a_SV.ConstituantSmartValues.Clear();
                    }
                }
            }
            catch (XmlException ll_xmlException)
            {
                ll_status = TStatus.MISSING_REQUIRED_DATA;
                TLogManager.UniqueInstance.WriteToSystemLog(ll_xmlException);
            }
            catch (Exception ll_exception)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ll_exception);
                ll_status = TStatus.DECODE_ERROR;
            }

            return ll_status;
        }

        /// <summary>
        /// Base handling for container elements: null="true" marks the value NULL and stops.
        /// Otherwise the state becomes CUSTOM. Does nothing when a_SV is null.
        /// </summary>
        public virtual TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            TStatus ll_status = TStatus.OK;

            //Looking for null attribute
            bool lb_isNull = false;
            if (a_SV != null)
            {
                // XmlConvert.ToBoolean throws on text other than true/false/1/0, and Decode
                // reports that as DECODE_ERROR.
                if (a_XmlReader.MoveToAttribute(TObix.s_Null) && XmlConvert.ToBoolean(a_XmlReader.Value))
                {
                    lb_isNull = true;
                }
                //Move the reader back to element node
                a_XmlReader.MoveToElement();

                if (lb_isNull)
                {
                    a_SV.State = TSmartValue.TPropertyStatus.NULL;
                    return ll_status;
                }

                //No null then lets mark this guy's state as custom
                //Derived classes will mark these smart values as normal as soon as they parse
                //the values.
                a_SV.State = TSmartValue.TPropertyStatus.CUSTOM;
            }
            return ll_status;
        }

        /// <summary>
        /// Reads child elements up to the parent's end tag and decodes each one into
        /// a_ParentSmartValue. It stops at the first child status that is not OK.
        /// </summary>
        public virtual TStatus DecodeChildSmartValues(XmlReader a_XmlReader, ref TSmartValue a_ParentSmartValue)
        {
            TStatus ll_status = TStatus.OK;

            if (a_XmlReader == null)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            else if (a_ParentSmartValue == null)
            {
                throw new ArgumentNullException("a_ParentSmartValue");
            }

            //assuming that reader is on start tag and so advance it forward now.
            Boolean lb_bLoop = true;
            // The first Read moves off the parent's start tag. Each child's Decode leaves the
            // reader on that child's own last node.
            while (ll_status == TStatus.OK && lb_bLoop && a_XmlReader.Read())
            {
                //Ignore whitespaces.
                if (a_XmlReader.NodeType == XmlNodeType.Whitespace)
                {
                    continue;
                }

                //heuristic: An end element node signifies end of a decode and we should return to caller.
                if (a_XmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Ends the loop at the first end tag, which belongs to the parent because each
                    // child consumes its own subtree.
                    lb_bLoop = false;
                    continue;
                }

                if (a_XmlReader.NodeType == XmlNodeType.Element)
                {
                    //heuristic: If an element node has a name attribute, then it is a named smart value
                    //           otherwise, autogenerate a name for it.
                    String ls_AttributeName = null;

                    if (a_XmlReader.MoveToAttribute(TObix.s_Name))
                    {
                        ls_AttributeName = a_XmlReader.Value;
                        //A name shall not contain trailing spaces even if we have them in origninal xml.
                        ls_AttributeName = ls_AttributeName.Trim();
                    }

                    //move the reader back to element node.
                    a_XmlReader.MoveToElement();

                    //create a new element object now.
                    TSmartValue ll_SmartValue = null;
                    if (null != ls_AttributeName)
                    {
                        //See if this guy is already within parent's children.
                        if (a_ParentSmartValue.Contains(ls_AttributeName))
                        {
                            ll_SmartValue = a_ParentSmartValue.GetSmartValue(ls_AttributeName);
                        }
                    }

                    if (null == ll_SmartValue)
                    {
                        //1) Create a specicalized smartvalue if we are processing a "list" obix type
                        //2) Create a normal smartvalue if none of the specilization rules matched.

                        if (a_XmlReader.Name == TObix.s_List)
                        {
                            ll_SmartValue = TObixEncoderDecoder.CreateSmartValueForElement(a_XmlReader.Name);
                        }
                        else
                        {
                            ll_SmartValue = TObixEncoderDecoder.CreateSmartValueForElement(a_XmlReader.Name);
                        }

                        if (null != ll_SmartValue)
                        {
                            if (null != ls_AttributeName)
                            {
                                ll_SmartValue.Name = ls_AttributeName;
                                //Add this guy as a child.
                                a_ParentSmartValue.AddSmartValue(ls_AttributeName, ll_SmartValue);
                            }
                            else
                            {
                                //Unnamed smart value should be autogenerated and added to parent.
                                Int32 li_autoNameIndex = a_ParentSmartValue.ConstituantSmartValues.Count;
                                String ls_AutoGeneratedName = String.Format("{0}{1}", TObix.s_EvoxUnNamed, li_autoNameIndex);
                                ls_AttributeName = ls_AutoGeneratedName;
                                a_ParentSmartValue.AddSmartValue(ls_AutoGeneratedName, ll_SmartValue);
                            }
                        }
                    }

                    // May swap ll_SmartValue for a specialised instance. The parent entry is
                    // replaced under the same name so it points at the object that is decoded
                    // next.
                    if (SpecializeValueStatus.SpecialValue ==
                        TObixServices.GetSpecializedSmartValue(a_XmlReader, ref ll_SmartValue))
                    {
                        //Replace child smart value only when we are handling specilaized cases.
                        a_ParentSmartValue.SetSmartValue(ls_AttributeName, ll_SmartValue);
                    }

                    //dispatch the processing of smart value to the correct decoder for it.
                    if (null != ll_SmartValue)
                    {
                        // Element names without a registered decoder are skipped without decoding,
                        // and the loop goes on to the next node.
                        TObixEncoderDecoder ll_encoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(a_XmlReader.Name);
                        if (null != ll_encoderDecoder)
                        {
                            //Here we tell the decoder to not perform any further xmlreads because we already have
                            //made one.
                            ll_status = ll_encoderDecoder.Decode(a_XmlReader, false, ref ll_SmartValue);
                        }
                        else
                        {
                            SkipToEndOfElement(a_XmlReader);
                        }
                    }
                    else
                    {
                        //still move the cursor past this element.
                        SkipToEndOfElement(a_XmlReader);
                    }
                }
            }

            return ll_status;
        }

        /// <summary>
        /// Copies element attributes that differ from the type metadata into fresh instance
        /// metadata. a_SV.InstanceMetadata is set only when at least one attribute actually
        /// differs, so unchanged elements share the type metadata. Always returns OK.
        /// </summary>
        protected virtual TStatus DecodeMetaInstanceOverride(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            Boolean lb_IsInstanceMetadataCreated = false;
            IEvoxMetadata ll_metaData = a_SV.Metadata as IEvoxMetadata;
            IEvoxMetadata ll_instMetadata = ll_metaData != null ? ll_metaData.CreateInstanceMetadata() as IEvoxMetadata : null;

            List<String> ll_nonFacetAttributeList = new List<String>();
            // val is read by the value decoders, so it is never stored as a facet override.
            ll_nonFacetAttributeList.Add(TObix.s_Val);

            if (ll_metaData != null && ll_instMetadata != null)
            {
                for (Int32 li_index = 0; li_index < a_XmlReader.AttributeCount; li_index++)
                {
                    Boolean lb_acceptAttribute = false;
                    a_XmlReader.MoveToAttribute(li_index);
                    if (m_obixFacetList.Contains(a_XmlReader.Name))
                    {
                        //This loop processes only the facets having a state as defined in Obix spec.
                        //We might still have some non facet attributes.
                        if (!ll_nonFacetAttributeList.Contains(a_XmlReader.Name))
                        {
                            lb_acceptAttribute = true;
                        }
                    }
                    else //An attribute that is not a known facet.
                    {
                        lb_acceptAttribute = true;
                    }

                    if (lb_acceptAttribute)
                    {
                        //Override the meta value only if it is different from current state.
                        String ls_value = a_XmlReader.Value;
                        String ls_currentValue = ll_metaData.GetFacetValue(a_XmlReader.Name);
                        if (ls_currentValue == null ||
                            String.CompareOrdinal(ls_currentValue, ls_value) != 0)
                        {
                            //Use attribute as it is "name" attribute is always overriden.
                            ll_instMetadata.SetFacetValue(a_XmlReader.Name, ls_value);
                            lb_IsInstanceMetadataCreated = true;
                        }
                    }
                }
            }

            if (lb_IsInstanceMetadataCreated)
            {
                a_SV.InstanceMetadata = ll_instMetadata;
                // Instance metadata without an href falls back to the smart value's relative URI.
                if (ll_instMetadata.Href == null && a_SV.RelativeURI != null)
                {
                    ll_instMetadata.Href = a_SV.RelativeURI;
                }
            }

            //move back to element node.
            a_XmlReader.MoveToElement();
            return TStatus.OK;
        }

        /// <summary>
        /// Shared value decode for scalar types. The order is null="true", then the val attribute,
        /// then the metadata default value, then the metadata null flag. If none of these applies,
        /// the result is DECODE_ERROR.
        /// </summary>
        protected TStatus DecodeValueCommon(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            TStatus ll_status = TStatus.OK;

            if (a_XmlReader == null)
            {
                throw new ArgumentNullException("a_XmlReader");
            }
            else if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }

            bool lb_isNull = false;

            //check for null attribute            
            if (a_XmlReader.MoveToAttribute(TObix.s_Null) && XmlConvert.ToBoolean(a_XmlReader.Value))
            {
                lb_isNull = true;
            }

            Object ll_value = null;

            //check for val attribute
            if (a_XmlReader.MoveToAttribute(TObix.s_Val))
            {
                // The binary reader exposes a typed value object, which is taken instead of the
                // text form.
                if(a_XmlReader.GetType().Equals(typeof(XmlBinObixReader)))
                {
                    XmlBinObixReader ll_binObixXmlReader = (XmlBinObixReader)a_XmlReader;
                    ll_value = ll_binObixXmlReader.ValueObject;
                }
                else
                {
                    ll_value = a_XmlReader.Value;
                }
            }

            //Move the reader back to element node
            a_XmlReader.MoveToElement();

            if (lb_isNull)
            {
                a_SV.State = TSmartValue.TPropertyStatus.NULL;
                return ll_status;
            }

            if (null != ll_value)
            {
                ll_status = ConvertAndSetValue(ll_value,ref a_SV);
                return ll_status;
            }

            IEvoxMetadata metaData = a_SV.Metadata as IEvoxMetadata;
            if (metaData != null)
            {
                //When val is not there try looking inside meta.
                if (metaData.Value != null)
                {
                    ll_status = ConvertAndSetValue(metaData.Value, ref a_SV);
                    return ll_status;
                }
                else if (metaData.IsNull)
                {
                    a_SV.State = TSmartValue.TPropertyStatus.NULL;
                    return ll_status;
                }
            }

            return TStatus.DECODE_ERROR;
        }

        /// <summary>
        /// Helper function to convert the string value to the right type.
        /// </summary>
        /// <param name="a_Val"></param>
        /// <param name="a_SV"></param>
        /// <returns></returns>
        private static TStatus ConvertAndSetValue(String a_Val, ref TSmartValue a_SV)
        {
            TStatus ll_status = TStatus.MISSING_REQUIRED_DATA;
            TSmartString ll_SmartString = a_SV as TSmartString;

            if (ll_SmartString != null)
            {
                try
                {
                    ((TSmartValue)ll_SmartString).SetValue((Object)a_Val);
                    ((TSmartValue)ll_SmartString).State = TSmartValue.TPropertyStatus.CUSTOM;
                    ll_status = TStatus.OK;
                }
                catch (Exception ll_e)
                {
                    ll_status = TStatus.MISSING_REQUIRED_DATA;
                    TLogManager.UniqueInstance.WriteToSystemLog(ll_e);
                }
            }
            return ll_status;
        }

        /// <summary>
        /// Helper function to convert the string value to the right type.
        /// </summary>
        /// <param name="a_Val"></param>
        /// <param name="a_SV"></param>
        /// <returns></returns>
        protected virtual TStatus ConvertAndSetValue<T>(T a_Val, ref TSmartValue a_SV)
        {
            // Converts every value to text first, so typed values from the binary reader also pass
            // through the string path unless a subclass overrides this method.
            return ConvertAndSetValue(a_Val.ToString(), ref a_SV);
        }

        /// <summary>
        /// Prefixes the element name with the oBIX namespace prefix and colon unless it already has
        /// it, so the factory always receives the qualified form.
        /// </summary>
        private static TSmartValue CreateSmartValueForElement(String a_ElementName)
        {
            String ls_ElementName = null;
            if (a_ElementName.StartsWith(TObix.s_ObixNameSpacePrefix + TObix.s_Colon, StringComparison.Ordinal))
            {
                ls_ElementName = a_ElementName;
            }
            else
            {
                ls_ElementName = TObix.s_ObixNameSpacePrefix + TObix.s_Colon + a_ElementName;
            }
            return TSmartValueFactory.CreateSmartValue(ls_ElementName);
        }

        /// <summary>
        /// Leaves the reader on the last node of the current element: its end tag, or the start
        /// tag itself when the element is empty.
        /// </summary>
        private static void SkipToEndOfElement(XmlReader a_XmlReader)
        {
            if (a_XmlReader.IsEmptyElement)
            {
                return;
            }
            Int32 li_depth = a_XmlReader.Depth;
            while (a_XmlReader.Read() &&
                !(a_XmlReader.NodeType == XmlNodeType.EndElement && a_XmlReader.Depth == li_depth))
            {
            }
        }

        /// <summary>
        /// Writes one element with its attributes in a fixed order, then its children. The
        /// attributes must all be written before EncodeChilds, because XmlWriter cannot add
        /// attributes once child content has started. Without metadata nothing is written and
        /// MISSING_REQUIRED_DATA is returned.
        /// </summary>
        public virtual TStatus Encode(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;

            if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }
            else if (a_XmlWriter == null)
            {
                throw new ArgumentNullException("a_XmlWriter");
            }

            //use metadata to figureout the start element.

            IEvoxMetadata ll_EvoxMetadata = a_SV.Metadata as IEvoxMetadata;

            if (ll_EvoxMetadata != null)
            {
                a_XmlWriter.WriteStartElement(ll_EvoxMetadata.ElementTypeName);

                //Write out the attributes.
                ll_status = Encode_Val(a_XmlWriter, a_SV, a_EncodeParams);

                //Write out href facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Href(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out is facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Is(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out of facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Of(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out name facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Name(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out null facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Null(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out range facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Range(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out min facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Min(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out max facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Max(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out writable facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Writable(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out elements for children.
                if (ll_status == TStatus.OK && a_SV.Count != 0)
                {
                    //for our top level element the list need to follow is facets directly.
                    TObixEncodeParameters ll_EncodeOptions = new TObixEncodeParameters();
                    ll_status = EncodeChilds(a_XmlWriter, a_SV, ll_EncodeOptions);
                }

                // The end tag is written even after a failed step, which keeps the writer's
                // element nesting balanced.
                a_XmlWriter.WriteEndElement();
            }
            else
            {
                //Metadata is not appended
                TLogManager.UniqueInstance.WriteToSystemLog
                    ("Matadata is not attached to smart value.");
                ll_status = TStatus.MISSING_REQUIRED_DATA;
            }
            return ll_status;
        }

        /// <summary>
        /// Same as the other Encode overload, but name comes second and href is written only when
        /// a_HrefEncode is true.
        /// </summary>
        public virtual TStatus Encode(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams, Boolean a_HrefEncode)
        {
            TStatus ll_status = TStatus.OK;

            if (a_SV == null)
            {
                throw new ArgumentNullException("a_SV");
            }
            else if (a_XmlWriter == null)
            {
                throw new ArgumentNullException("a_XmlWriter");
            }

            //use metadata to figureout the start element.

            IEvoxMetadata ll_EvoxMetadata = a_SV.Metadata as IEvoxMetadata;

            if (ll_EvoxMetadata != null)
            {
                a_XmlWriter.WriteStartElement(ll_EvoxMetadata.ElementTypeName);

                //Write out the attributes.
                ll_status = Encode_Val(a_XmlWriter, a_SV, a_EncodeParams);

                if (ll_status == TStatus.OK)
                    ll_status = Encode_Name(a_XmlWriter, a_SV, a_EncodeParams);

                //Write out href if specified and if not, leave this facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Href(a_XmlWriter, a_SV, a_EncodeParams, a_HrefEncode);
                }

                //Write out is facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Is(a_XmlWriter, a_SV, a_EncodeParams);
                }
                //Write out of facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Of(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out null facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Null(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out range facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Range(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out min facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Min(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out max facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Max(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out writable facet.
                if (ll_status == TStatus.OK)
                {
                    ll_status = Encode_Writable(a_XmlWriter, a_SV, a_EncodeParams);
                }

                //Write out elements for children.
                if (ll_status == TStatus.OK && a_SV.Count != 0)
                {
                    //for our top level element the list need to follow is facets directly.
                    TObixEncodeParameters ll_EncodeOptions = new TObixEncodeParameters();
                    ll_status = EncodeChilds(a_XmlWriter, a_SV, ll_EncodeOptions);
                }

                a_XmlWriter.WriteEndElement();
            }
            else
            {
                //Metadata is not appended
                TLogManager.UniqueInstance.WriteToSystemLog
                    ("Matadata is not attached to smart value.");
                ll_status = TStatus.MISSING_REQUIRED_DATA;
            }
            return ll_status;
        }

        /// <summary>
        /// Encodes children in dictionary enumeration order and stops at the first failure. A child
        /// with no registered encoder is skipped, but a child with no metadata fails the whole
        /// encode.
        /// </summary>
        protected virtual TStatus EncodeChilds(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;
            //write out child elements.


            System.Collections.IEnumerator loEnum = a_SV.ConstituantSmartValues.Values.GetEnumerator();
            while (ll_status == TStatus.OK && loEnum.MoveNext())
            {
                TSmartValue ll_childSmartValue = loEnum.Current as TSmartValue;
                if (ll_childSmartValue != null)
                {
                    IEvoxMetadata ll_EvoxChildMetadata = ll_childSmartValue.Metadata as IEvoxMetadata;
                    if (ll_EvoxChildMetadata != null)
                    {
                        TObixEncoderDecoder ll_Encoder =
                            TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(ll_EvoxChildMetadata.ElementTypeName);

                        if (ll_Encoder != null)
                        {
                            ll_status = ll_Encoder.Encode(a_XmlWriter, ll_childSmartValue, a_EncodeParams);
                        }
                    }
                    else
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog
                            ("Matadata is not attached to smart value.");
                        ll_status = TStatus.MISSING_REQUIRED_DATA;
                    }
                }
            }

            return ll_status;
        }

        /// <summary>
        /// The name source is chosen in this order: the override parameter, then the instance
        /// facet, then the type facet, then the smart value's Name. Nothing is written if all of
        /// these are null.
        /// </summary>
        protected virtual TStatus Encode_Name(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;

            if (a_EncodeParams != null && a_EncodeParams.OverrideNameFacet != null)
            {
                a_XmlWriter.WriteAttributeString(TObix.s_Name, a_EncodeParams.OverrideNameFacet);
                return ll_status;
            }

            String ls_NameValue = null;
            if (a_SV.InstanceMetadata != null)
            {
                ls_NameValue = ((a_SV.InstanceMetadata as IEvoxMetadata).GetFacetValue(TObix.s_Name));
            }

            if (ls_NameValue == null)
            {
                ls_NameValue = (a_SV.Metadata as IEvoxMetadata).GetFacetValue(TObix.s_Name);
            }

            if (ls_NameValue == null)
            {
                ls_NameValue = a_SV.Name;
            }

            if (ls_NameValue != null)
            {
                a_XmlWriter.WriteAttributeString(TObix.s_Name, ls_NameValue);
            }

            return ll_status;
        }

        protected virtual TStatus Encode_Val(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;
            return ll_status;
        }

        protected virtual TStatus Encode_Href(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;
            return ll_status;
        }

        protected virtual TStatus Encode_Href(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams, Boolean a_HrefEncode)
        {
            TStatus ll_status = TStatus.OK;

            if ((a_HrefEncode == true) && (a_SV != null) && (String.IsNullOrEmpty(a_SV.RelativeURI) == false))
            {
                a_XmlWriter.WriteAttributeString(TObix.s_Href, a_SV.RelativeURI);
            }

            return ll_status;
        }

        protected virtual TStatus Encode_Is(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            TStatus ll_status = TStatus.OK;

            IEvoxMetadata ll_EvoxMetadata = a_SV.Metadata as IEvoxMetadata;

            if (ll_EvoxMetadata == null)
            {
                return TStatus.MISSING_REQUIRED_DATA;
            }

            // The is attribute is written only when the caller asks for it or the value is a list
            // item.
            if (a_EncodeParams == null ||
                (a_EncodeParams.EncodeIsFacet == false && a_EncodeParams.IsListItem == false))
            {
                return ll_status;
            }

            String ls_IsFacetValue = null;
            Boolean lb_IsInstanceIsUpdated = false;

            //Check if instance metadata has an updated is facet.
            if (a_SV.InstanceMetadata != null)
            {
                ls_IsFacetValue = ((a_SV.InstanceMetadata as IEvoxMetadata).GetFacetValue(TObix.s_Is));

                if (ls_IsFacetValue != null)
                {
                    lb_IsInstanceIsUpdated = true;
                }
            }

            if (ls_IsFacetValue == null)
            {
                ls_IsFacetValue = ll_EvoxMetadata.ContractName;
            }

            if (ls_IsFacetValue == null)
            {
                ls_IsFacetValue = ll_EvoxMetadata.AbsoluteMetaPath;
            }

            //If the metadata is generated by us there will already be an "is" value with the proper value.
            //avoid appending a obix:type contract again in these cases.
            Boolean lb_leaveIsFacet = true;
            // An is value equal to the qualified element type itself is not written, because it
            // adds nothing beyond the element name.
            if (ls_IsFacetValue != null && ls_IsFacetValue.Length != 0)
            {
                String ls_contractOrType = ll_EvoxMetadata.ElementTypeName;
                if (!ls_contractOrType.StartsWith(TObix.s_ObixNameSpacePrefix + TObix.s_Colon,
                    StringComparison.Ordinal))
                {
                    ls_contractOrType = TObix.s_ObixNameSpacePrefix + TObix.s_Colon + ls_contractOrType;
                }
                if (String.CompareOrdinal(ls_contractOrType, ls_IsFacetValue) == 0)
                {
                    lb_leaveIsFacet = false;
                }
            }

            if (lb_leaveIsFacet)
            {
                StringBuilder ll_isAttributeValue = new StringBuilder();
                ll_isAttributeValue.Append(ls_IsFacetValue);

                //Append more values to the "is" attribute only if the "is" overridden in Meta Instance is "not updated
                //with the is value of parent meta". 
                if (!lb_IsInstanceIsUpdated)
                {
                    String ls_moreIsValues = null;

                    //Additional "is"s are all in the meta
                    ls_moreIsValues = ll_EvoxMetadata.GetFacetValue(TObix.s_Is);

                    if (ls_moreIsValues != null && ls_moreIsValues.Length != 0)
                    {
                        if (ll_isAttributeValue.Length != 0)
                        {
                            ll_isAttributeValue.Append(' ');
                        }
                        ll_isAttributeValue.Append(ls_moreIsValues);
                    }
                }

                if (null != ll_isAttributeValue && ll_isAttributeValue.Length > 0)
                {
                    a_XmlWriter.WriteAttributeString(TObix.s_Is, ll_isAttributeValue.ToString());
                }
            }

            return ll_status;
        }

        protected virtual TStatus Encode_Null(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            if (a_SV.State == TSmartValue.TPropertyStatus.NULL)
            {
                a_XmlWriter.WriteAttributeString(TObix.s_Null, XmlConvert.ToString(true));
            }
            return TStatus.OK;
        }

        protected virtual TStatus Encode_Writable(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            Boolean lb_IsInstanceWritable = false;
            Boolean lb_IsMetaWritable = false;

            if (a_SV.InstanceMetadata != null && a_SV.Metadata != null)
            {
                lb_IsInstanceWritable = (a_SV.InstanceMetadata as IPropertyAttributes).IsWritable;
                lb_IsMetaWritable = (a_SV.Metadata as IPropertyAttributes).IsWritable;
            }

            return TStatus.OK;
        }

        protected virtual TStatus Encode_Of(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            return TStatus.OK;
        }

        protected virtual TStatus Encode_Min(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            return TStatus.OK;
        }

        protected virtual TStatus Encode_Max(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            return TStatus.OK;
        }

        protected virtual TStatus Encode_Range(XmlWriter a_XmlWriter, TSmartValue a_SV, TObixEncodeParameters a_EncodeParams)
        {
            return TStatus.OK;
        }
    }
}
