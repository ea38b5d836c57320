/*
 * Reads and writes elements whose value sits in the val attribute. Decoding uses the base class's
 * shared val lookup, which falls back to the metadata value. Encoding writes val only for a
 * non-null value.
 */
using System;
using System.Xml;

using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    class TObixEnumEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            TStatus ll_operationStatus = TStatus.OK;

            // A NULL state writes no val here, because the base Encode_Null step writes
            // null="true" afterwards.
            if (a_SV.State != TSmartValue.TPropertyStatus.NULL)
            {
                // The stored value must be a String for this cast. A null value leaves val off.
                String ll_jsonValue = (String)a_SV.GetValue();
                if (ll_jsonValue != null)
                {
                    a_xmlWriter.WriteAttributeString(TObix.s_Val, ll_jsonValue);
                }
            }
            return ll_operationStatus;
        }
    }
}
