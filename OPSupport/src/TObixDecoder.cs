/*
 * Decodes an oBIX XML read response from a stream into a smart value. It reads forward to the
 * first element and creates a smart value for that element when the caller passed null. It then
 * hands the reader to the encoder/decoder registered for that element's name. Only this first
 * element is dispatched: afterwards the reader is closed and the loop ends.
 */
using System.IO;
using System.Xml;
using TOPBase;
using TOPKernel;
using TObjectModel.TObjectMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;

namespace OPSupport
{
    public class TObixDecoder
    {
        public static TStatus DecodeReadRequest(Stream a_ResponseStream, ref TSmartValue a_SV)
        {
            TStatus lStatus = TStatus.UNSUCCESSFUL;
            try
            {
                XmlReaderSettings lSettings = new XmlReaderSettings();
                lSettings.IgnoreComments = true;
                lSettings.IgnoreWhitespace = true;

                XmlReader lReader = XmlReader.Create(a_ResponseStream, lSettings);
                while (lReader.Read())
                {
                    if (lReader.NodeType == XmlNodeType.Element)
                    {
                        if (a_SV == null)
                        {
                            a_SV = TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TObixServices.BuildSmartValueForElement(lReader);
                            TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TObixServices.GetSpecializedSmartValue(lReader, ref a_SV);
                        }
                    

                        // If no decoder is registered for the element name, the status stays
                        // UNSUCCESSFUL, and a_SV keeps whatever value was built above.
                        TObixEncoderDecoder lObixEncoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(lReader.Name);
                        if (lObixEncoderDecoder != null)
                        {                            
                            lStatus = lObixEncoderDecoder.Decode(lReader, false, ref a_SV);

                        }
                        lReader.Close();
                        break;
                    }
                }
            }
            catch (XmlException e)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
                // Both failures are logged first; malformed XML maps to INVALID_PARAMETER, and
                // stream read failures in the catch below map to INVALID_CONNECTION.
                lStatus = TStatus.INVALID_PARAMETER;
            }
            catch (IOException ioe)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ioe);
                lStatus = TStatus.INVALID_CONNECTION;
            }
            return lStatus;

        }
    }
}
