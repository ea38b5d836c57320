/*
 * Decodes and encodes the children of an oBIX list. On decode, DecodeChildSmartValues first drops
 * unnamed children and then walks the child elements. A child whose name attribute matches an
 * existing entry is decoded in place. Every other child goes to DecodeListItem, which picks a
 * smart-value type, decodes the child with the encoder registered for the element name, and adds
 * it under its name or its position. On encode, EncodeChilds writes each child through the encoder
 * for its metadata element type, flagged as a list item, and Encode_Of writes the list's of
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TLogMgr = TOPBase.TLogMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixListEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeChildSmartValues(XmlReader a_xmlReader, ref TSmartValue a_ParentSmartValue)
        {
            var ret = TStatus.Okay;
            var listIndex = 0;
            var flag = true;
            // Entries whose smart value has no name are cleared first, so unnamed items left from
            // an earlier decode are not kept beside the ones read now.
            RemoveUnNamedChilds(ref a_ParentSmartValue);
            // The loop ends when a decode returns a non-Okay status, when the reader meets an
            // EndElement directly, or at end of input. Text, comments and other node kinds are
            // skipped.
            while (ret == TStatus.Okay & flag && a_xmlReader.Read())
            {
                if (a_xmlReader.NodeType != XmlNodeType.Whitespace)
                {
                    if (a_xmlReader.NodeType == XmlNodeType.Element)
                    {
                        string childName = null;
                        if (a_xmlReader.MoveToAttribute(TObixEncoderDecoderMappings.PropertyConstValue_NAME))
                        {
                            childName = a_xmlReader.Value;
                            childName = childName.Trim();
                        }
                        // Returning to the element makes a_xmlReader.Name below give the element
                        // name rather than the name attribute.
                        a_xmlReader.MoveToElement();
                        TSmartValue childSV = null;
                        if (childName != null && a_ParentSmartValue.Contains(childName))
                        {
                            childSV = a_ParentSmartValue.GetSmartValue(childName);
                        }
                        if (childSV != null)
                        {
                            // GetSpecializedSmartValue may swap childSV for a more specific
                            // instance. When it reports SpecialValue, the parent's entry is
                            // replaced so the decoded value lands in the object the parent holds.
                            if (SpecializeValueStatus.SpecialValue ==
                                TObixServices.GetSpecializedSmartValue(a_xmlReader, ref childSV))
                            {
                                a_ParentSmartValue.SetSmartValue(childName, childSV);
                            }
                            var encDec =
                                TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(a_xmlReader.Name);
                            if (encDec != null)
                            {
                                ret  = encDec.Decode(a_xmlReader, false, ref childSV);
                            }
                        }
                        else
                        {
                            // listIndex advances only for children not matched by name. With an
                            // existing child named a followed by two unnamed children, the unnamed
                            // ones get indexes 0 and 1.
                            ret = DecodeListItem(a_ParentSmartValue, childName, listIndex++, a_xmlReader);
                        }
                    }
                    else if (a_xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        flag = false;
                    }
                }
            }
        
            return ret;
        }


        private static void RemoveUnNamedChilds(ref TSmartValue a_ListSmartValue)
        { 
          
        if (a_ListSmartValue == null || a_ListSmartValue.Count <= 0)
        {
                return;
        }

        // Keys are collected first and removed in a second pass, so the collection is not changed
        // while its Keys are being enumerated.
        var emptyKeys = new List<string>();
        foreach (string key in a_ListSmartValue.ConstituantSmartValues.Keys)
        {
            var sv = a_ListSmartValue.GetSmartValue(key);
          
            if (sv != null && string.IsNullOrEmpty(sv.Name))
            {
                emptyKeys.Add(key);
            }
        }
          
        if (emptyKeys.Count > 0)
        {
            foreach (var key in emptyKeys)
            {
                a_ListSmartValue.ConstituantSmartValues.Remove(key);
            }
        }

        }

        /// <summary>
        /// Returns NullReference when no encoder is registered for the element name; otherwise it
        /// returns the child's decode status.
        /// </summary>
        private static TStatus DecodeListItem(TSmartValue a_svList, String a_strChildName, int a_iListIndex,
            XmlReader a_xmlReader)
        {
            var rtStat = TStatus.NullReference;
            var evoxMetadata = a_svList.Metadata as IEvoxMetadata;
            IEvoxMetadata instanceMetadata = null;
            if (a_svList.InstanceMetadata != null)
            {
                instanceMetadata = a_svList.InstanceMetadata as IEvoxMetadata;
            }

            TSmartValue childSV = null;
            // The type comes from the first source that yields a smart value: the is attribute,
            // then the instance metadata's of facet, then the metadata's of facet, then the
            // element name. A lookup that throws TNotFoundException falls through to the next
            // source.
            if (a_xmlReader.MoveToAttribute(TObixEncoderDecoderMappings.PropertyConst_IS))
            {
                var svType = a_xmlReader.Value;
                svType = svType.Trim();
                // Only the first entry of the is list is used, so "obix:Point obix:Writable"
                // becomes "obix:Point".
                var spaceIdx = svType.IndexOf(" ");
                if (spaceIdx > 0)
                {
                    svType = svType.Substring(0, spaceIdx);
                }
                try
                {
                    childSV = TSmartValueFactory.CreateSmartValue(svType);
                }
                catch (TNotFoundException)
                {
                    childSV = null;
                }
            }

            if (childSV == null && instanceMetadata != null)
            {
                var pOf = instanceMetadata.GetFacetValue(TObixEncoderDecoderMappings.PropertyConstValue_OF);

                // An of facet equal to ObjTypeName_Obj counts as giving no type, so the search
                // goes on.
                if (pOf != null && (string.CompareOrdinal(pOf, TObixEncoderDecoderMappings.ObjTypeName_Obj) != 0))
                {
                    try
                    {
                        childSV = TSmartValueFactory.CreateSmartValue(pOf);
                    }
                    catch (TNotFoundException)
                    {
                        childSV = null;
                    }
                }
            }

            string of = null;
            if (childSV == null && evoxMetadata != null)
            {
                var pof = evoxMetadata.GetFacetValue(TObixEncoderDecoderMappings.PropertyConstValue_OF);
                of = pof;
                if (pof != null && string.CompareOrdinal(of, TObixEncoderDecoderMappings.ObjTypeName_Obj) != 0)
                {
                    try
                    {
                        childSV = TSmartValueFactory.CreateSmartValue(of);
                    }
                    catch (TNotFoundException)
                    {
                        childSV = null;
                    }
                }
            }

            if (childSV == null)
            {
                a_xmlReader.MoveToElement();
                var pofType = a_xmlReader.Name;
                // A bare element name gets the obix: prefix, so "real" is looked up as
                // "obix:real". This last factory call has no catch, so a TNotFoundException here
                // leaves the method.
                if (-1 == pofType.IndexOf(":"))
                {
                    pofType = "obix:" + pofType;
                }
                childSV = TSmartValueFactory.CreateSmartValue(pofType);
            }

            a_xmlReader.MoveToElement();
            if (childSV != null)
            {
                a_xmlReader.MoveToElement();
                TObixServices.GetSpecializedSmartValue(a_xmlReader, ref childSV);
                var encDec =
                    TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(a_xmlReader.Name);

                if (encDec != null)
                {
                 
                    // The child is added whatever status its decode returns; the caller's loop
                    // then stops on a non-Okay status.
                    rtStat = encDec.Decode(a_xmlReader, false, ref childSV);
                    if (a_strChildName != null)
                    {
                        childSV.Name = a_strChildName;
                        a_svList.AddSmartValue(a_strChildName, childSV);
                    }
                    else
                    {
                        // If the index key is already taken, the current count is used instead:
                        // with keys "0", "1" and "5" present and index 1, the item is added at 3.
                        if (a_svList.ConstituantSmartValues.Contains(a_iListIndex.ToString()))
                        {
                            a_iListIndex = a_svList.ConstituantSmartValues.Count;
                        }
                        a_svList.AddSmartValue(a_iListIndex, childSV);
                    }
                }
            }
            else
            {
                // With no smart value, the element's whole subtree is read and discarded so
                // decoding continues after it.
                a_xmlReader.ReadOuterXml();
            }
            return rtStat;
        }


        /// <summary>
        /// Every child shares one parameter object with IsListItem set and ListOf taken from the
        /// list metadata's Of. Entries that are not smart values, or whose element type has no
        /// encoder, are skipped. A child without IEvoxMetadata is logged and stops the walk with
        /// NullReference, and any non-Okay encode also stops it.
        /// </summary>
        protected override TStatus EncodeChilds(XmlWriter a_xmlWriter, TSmartValue a_SV,
            TObixEncodeParameters a_encodeParams)
        {
            var rtStat = TStatus.Okay;
            var enumerator = a_SV.ConstituantSmartValues.Values.GetEnumerator();
            var obixEncodeParameters = new TObixEncodeParameters();
            obixEncodeParameters.IsListItem = true;
            obixEncodeParameters.ListOf = a_SV.Metadata.Of;
            while (rtStat == TStatus.Okay && enumerator.MoveNext())
            {
                var childSV = enumerator.Current as TSmartValue;
                if (childSV != null)
                {
                    var evoxMetadata = childSV.Metadata as IEvoxMetadata;
                    if (evoxMetadata != null)
                    {
                        var encDec =
                            TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(evoxMetadata.ElementTypeName);
                        if (encDec != null)
                        {
                            rtStat = encDec.Encode(a_xmlWriter, childSV, obixEncodeParameters);
                        }
                    }
                    else
                    {
                        TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Matadata is not attached to smart value.");
                        rtStat = TStatus.NullReference;
                    }
                }
            }
            return rtStat;
        }

        protected override TStatus Encode_Of(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            string pOf = null;
            // The instance metadata's Of takes precedence. The type metadata's Of is used when the
            // former is missing or empty. Nothing is written when both are empty or the value
            // equals ObjTypeName_Obj.
            if (a_SV.InstanceMetadata != null)
            {
                pOf = a_SV.InstanceMetadata.Of;
            }

            if (string.IsNullOrEmpty(pOf))
            {
                pOf = a_SV.Metadata.Of;
            }

            if (!string.IsNullOrEmpty(pOf))
            {
                if (string.Compare(pOf, TObixEncoderDecoderMappings.ObjTypeName_Obj, StringComparison.Ordinal) != 0)
                {
                    a_xmlWriter.WriteAttributeString(TObixEncoderDecoderMappings.PropertyConstValue_OF, pOf);
                }
            }
            return TStatus.Okay;
        }

    }
}
