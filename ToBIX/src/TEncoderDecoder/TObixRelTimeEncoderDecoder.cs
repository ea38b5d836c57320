/*
 * Converts durations between XML Schema duration text and a TSmartDuration. Decoding is handed to
 * the shared base routine, and the ConvertAndSetValue override accepts a TimeSpan or a duration
 * string and stores it as a finalized value. Encoding writes the duration as the val attribute
 * unless the value is Null. Conversion failures in either direction are logged and reported as
 * TObix_InvalidParameters instead of being thrown.
 */
using System;
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixRelTimeEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        protected override TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
        {
            var ret = TStatus.TObix_InvalidParameters;
            try
            {
                ret = SetValue(ConvertInputTypeToTimeSpan(a_objVal), ref a_SV);
            }
            catch (ArgumentException argumentException)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(argumentException);
                ret = TStatus.TObix_InvalidParameters;
            }
            catch (Exception exception)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(exception);
                ret = TStatus.TObix_InvalidParameters;
            }
            return ret;
        }

        private static TStatus SetValue(TimeSpan timeSpanValue, ref TSmartValue a_SV)
        {
            var flag = TStatus.TObix_InvalidParameters;
            var smartDuration = a_SV as TSmartDuration;
            // A target that is not a TSmartDuration is left unchanged and yields
            // TObix_InvalidParameters.
            if (smartDuration != null)
            {
                smartDuration.SetValue(timeSpanValue);
                smartDuration.State = TSmartValue.TPropertyStatus.Finalized;
                flag = TStatus.Okay;
            }
            return flag;
        }

        private static TimeSpan ConvertInputTypeToTimeSpan(object a_objVal)
        {
            var type = a_objVal.GetType();
            // Input of any other type gives a zero-length duration rather than an error.
            var retVal = new TimeSpan();
            if (type.Equals(typeof(TimeSpan)))
            {
                retVal = (TimeSpan)a_objVal;
            }
            else if (type.Equals(typeof(string)))
            {
                retVal = ConvertStringValue((string)a_objVal);
            }
            return retVal;
        }

        private static TimeSpan ConvertStringValue(string strValue)
        {
            // XmlConvert.ToTimeSpan parses the xs:duration form, so "PT1H30M" gives 1 hour 30
            // minutes and "-P2D" gives minus two days. Text not in that form throws
            // FormatException, which the general handler in ConvertAndSetValue catches.
            return XmlConvert.ToTimeSpan(strValue);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV,
            TObixEncodeParameters a_encodeParams)
        {
            var ret = TStatus.Okay;
            if (a_SV.State != TSmartValue.TPropertyStatus.Null)
            {
                var relTimeValue = (TimeSpan)a_SV.GetValue();
                try
                {
                    // XmlConvert.ToString writes the xs:duration form, turning a 90-second
                    // TimeSpan into "PT1M30S".
                    var relTimeStr = XmlConvert.ToString(relTimeValue);
                    if (relTimeStr != null)
                    {
                        a_xmlWriter.WriteAttributeString(TObixEncoderDecoderMappings.PropertyConstValue_VAL,
                            relTimeStr);
                    }
                }
                catch (ArgumentException argumentException)
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(argumentException);
                    ret = TStatus.TObix_InvalidParameters;
                }
                catch (Exception exception)
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(exception);
                    ret = TStatus.TObix_InvalidParameters;
                }
            }
            return ret;
        }
    }
}
