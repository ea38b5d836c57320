using System;
using System.Xml;
using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixAbsTimeEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV); 
        }

        /// <summary>
        /// Sets an AtomicValue's value converting it from a string to a Date time.
        /// </summary>
        protected override TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
        {  
            // Any conversion failure, including a bad timestamp format, is logged and reported as
            // FAIL instead of being thrown to the decoder.
            TStatus status = TStatus.FAIL; 
            try
            {
                status = SetValue(ConvertInputTypeToDateTime(a_objVal), ref a_SV);
            }
            catch (System.ArgumentException ae)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ae);
                status = TStatus.FAIL;
            }
            catch (Exception e)
            {
                status = TStatus.FAIL;
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            return status;
        }

        /// <summary>
        /// Sets an AtomicValue's SmartValue's value converting it from a string to a Date time.
        /// </summary>
        private static TStatus SetValue(DateTime dateTimeValue, ref TSmartValue a_SV)
        {
            // A value that is not a TSmartDateTime yields FAIL without changing anything.
            TSmartDateTime time = a_SV as TSmartDateTime;
            TStatus status = TStatus.FAIL;
            if (time != null)
            {
                time.SetValue(dateTimeValue);
                // Marks the value as coming from the remote side.
                time.State = TSmartValue.TPropertyStatus.m_REMOTE;
                status = TStatus.OK;
            }
            return status;
        }

        /// <summary>
        /// Converts between types DateTime, Date and string since these conversions are able to lose information in the translation 
        /// due to the some fields not existing in one of the 3 types.
        /// </summary>
        private static DateTime ConvertInputTypeToDateTime(object a_objVal)
        {
            // Is the object passed into SetInputTypeValue a DateTime, DateOnly, or string?
            Type a_objType = a_objVal.GetType();
            // Inputs that are neither DateTime nor string fall through to default(DateTime) rather
            // than failing.
            DateTime returnVal;
            returnVal = default(DateTime);
            if (a_objType.Equals(typeof(DateTime)))
            {
                // It's a DateTime already, simply return it.
                returnVal = (DateTime)a_objVal;
            }
            else if (a_objType.Equals(typeof(string)))
            {
                // it's a string, need to parse and covnert to DateTime
                returnVal = ConvertStringValue((string)a_objVal);
            }
            return returnVal;
        }

        /// <summary>
        /// Converts a string to a Date time.
        /// Makes sure to handle Dates as well
        /// </summary>
        private static DateTime ConvertStringValue(string strValue)
        {
            // RoundtripKind keeps the offset or UTC marker from the text, so
            // "2010-05-01T10:00:00Z" stays UTC rather than being shifted to local time. A
            // date-only string yields midnight.
            return XmlConvert.ToDateTime(strValue, XmlDateTimeSerializationMode.RoundtripKind);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            TStatus status = TStatus.OK;
            // A null-state value writes no val attribute at all, so the element carries no value.
            if (a_SV.State != TSmartValue.TPropertyStatus.m_NULL)
            {
                DateTime dateTimeVal = (DateTime)a_SV.GetValue(); // No need for culture specific
                a_xmlWriter.WriteStartAttribute("val");
                // WriteValue uses XML schema dateTime formatting, independent of the current
                // culture.
                a_xmlWriter.WriteValue(dateTimeVal);
                a_xmlWriter.WriteEndAttribute();
            }
            return status;
        }
    }
}
