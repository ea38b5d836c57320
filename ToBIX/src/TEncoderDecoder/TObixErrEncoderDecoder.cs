/*
 * Decodes err elements. When the target smart value is not itself an error, an err smart value is
 * created, attached as the target's Error, and the target is marked ERROR. The element is then
 * decoded into the new error, not the target. Its display attribute becomes the error message.
 */
using System.Xml;

using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    class TObixErrEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus Decode(XmlReader a_XmlReader, bool a_bPerformXmlRead, ref TSmartValue a_SV)
        {
            if(a_SV.GetType() != typeof(TSmartError))
            {
                TSmartValue le_smartErr = (TSmartError)TSmartValueFactory.CreateSmartValue(TObix.s_ObixNameSpacePrefix + TObix.s_Colon + TObix.s_Err);

                if (le_smartErr != null)
                {
                    a_SV.Error = le_smartErr as TSmartError;
                    a_SV.State = TSmartValue.TPropertyStatus.ERROR;

                    // False stops the base decoder from reading ahead past the element the reader
                    // is already on.
                    return base.Decode(a_XmlReader, false, ref le_smartErr);
                }
                else
                {
                    return TStatus.INVALID_OP;
                }
            }

            return base.Decode(a_XmlReader, a_bPerformXmlRead, ref a_SV);
        }

        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            if (a_XmlReader.MoveToAttribute(TObix.s_Display))
            {
                TSmartError smartErr = a_SV as TSmartError;

                if (smartErr != null)
                {
                    smartErr.ErrorMessage = a_XmlReader.Value;
                }

            }

            //Move the reader back to element node
            a_XmlReader.MoveToElement();

            return TStatus.OK;
        }
    }
}
