/*
 * Maps an oBIX reference between its href attribute and the string value of a smart value.
 * DecodeValue resolves the value first from the element's attributes and then from the value's
 * metadata. Encode_Val writes the stored string as href, and Encode_Href and Encode_Is are
 * overridden to write nothing.
 */
using System.Xml;
using TMetadata;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixRefEncoderDecoder : TObixEncoderDecoder
    {
        /// <summary>
        /// The order of precedence is: a true null attribute (even if href is present), then an
        /// href attribute, then metadata marked IsNull, then an href facet. If none applies, the
        /// result is NullReference and the value is untouched.
        /// </summary>
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            var ret = TStatus.Okay;
            var nullValSet = false;
            string href = null;
            if (a_XmlReader.MoveToAttribute(TObixEncoderDecoderMappings.PropertyConstValue_NULL))
            {
                // XmlConvert.ToBoolean accepts true, false, 1 and 0. Any other text throws
                // FormatException, which is not caught here.
                if (XmlConvert.ToBoolean(a_XmlReader.Value))
                {
                    nullValSet = true;
                }
            }
            if (a_XmlReader.MoveToAttribute(TObixEncoderDecoderMappings.PropertyConstValue_HREF))
            {
                href = a_XmlReader.Value;
            }
            // Both attributes are read before the reader is returned to the element, so callers
            // continue from the element node.
            a_XmlReader.MoveToElement();
            if (nullValSet)
            {
                a_SV.State = TSmartValue.TPropertyStatus.Null;
                return ret;
            }
            if (href != null)
            {
                a_SV.SetValue(href);
                a_SV.State = TSmartValue.TPropertyStatus.Finalized;
                return ret;
            }
            var evoxMetadata = a_SV.Metadata as IEvoxMetadata;
            if (evoxMetadata != null)
            {
                if (evoxMetadata.IsNull)
                {
                    a_SV.SetValue(null);
                    a_SV.State = TSmartValue.TPropertyStatus.Null;
                    return ret;
                }
                var fHref = evoxMetadata.GetFacetValue(TObixEncoderDecoderMappings.PropertyConstValue_HREF);
                if (fHref != null)
                {
                    a_SV.SetValue(fHref);
                    a_SV.State = TSmartValue.TPropertyStatus.Finalized;
                    return ret;
                }
            }
            return TStatus.NullReference;
        }
   
        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV,
            TObixEncodeParameters a_encodeParams)
        {
            var ret = TStatus.Okay;
            if (a_SV.State != TSmartValue.TPropertyStatus.Null)
            {
                var refVal = (string) a_SV.GetValue();
                // A null string writes no href even though the state is not Null.
                if (refVal != null)
                {
                    a_xmlWriter.WriteAttributeString(TObixEncoderDecoderMappings.PropertyConstValue_HREF, refVal);
                }
            }
            return ret;
        }

        protected override TStatus Encode_Href(XmlWriter a_xmlWriter, TSmartValue a_SV,
            TObixEncodeParameters a_encodeParams)
        {
            return TStatus.Okay;
        }

        protected override TStatus Encode_Is(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            return TStatus.Okay;
        }
    }
}
