/*
 * Moves URI text between XML and a smart value, decoding through the shared base routine and
 * encoding the stored string as the val attribute.
 */
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixUriEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            var ret = TStatus.Okay;
            if (a_SV.State != TSmartValue.TPropertyStatus.Null)
            {
                var uriVal = (string)a_SV.GetValue();
                // A Null state or a null string writes no val attribute. The text is written as
                // stored, without checking that it is a valid URI.
                if (uriVal != null)
                {
                    a_xmlWriter.WriteAttributeString(TObixEncoderDecoderMappings.PropertyConstValue_VAL, uriVal);
                }
            }
            return ret;
        }
    }
}
