/*
 * Moves string values between XML and a smart value: decoding uses the shared base routine, and
 * encoding writes the string as the val attribute.
 */
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
	internal class TObixStrEncoderDecoder : TObixEncoderDecoder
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
                var strVal = (string) a_SV.GetValue();
                // Nothing is written for a null string, while an empty string is still written as
                // an empty val attribute.
                if (strVal != null)
                {
                    a_xmlWriter.WriteAttributeString(TObixEncoderDecoderMappings.PropertyConstValue_VAL, strVal);
                }
            }
            return ret;
        }
    }
}
