/*
 * Converts floating-point values between XML and a TSmartDouble. Decoding is handed to the shared
 * base routine. The ConvertAndSetValue override turns a float, double or string into a double,
 * also accepting the NaN and infinity spellings held in TObixEncoderDecoderMappings, and stores it
 * as a finalized value. Encoding writes the number as the val attribute unless the smart value is
 * Null, and writes nothing for the is attribute.
 */
using System;
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixRealEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        /// <summary>
        /// Returns TObix_InvalidParameters and changes nothing when the target is not a
        /// TSmartDouble.
        /// </summary>
        private static TStatus SetValue(double a_dblVal, ref TSmartValue a_SV)
        {
            var flag = TStatus.TObix_InvalidParameters;
            var smartDouble = a_SV as TSmartDouble;
            if (smartDouble != null)
            {
                smartDouble.SetValue(a_dblVal);
                smartDouble.State = TSmartValue.TPropertyStatus.Finalized;
                flag = TStatus.Okay;
            }
            return flag;
        }

        protected override TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
        {
            var ret = TStatus.TObix_InvalidParameters;
            try
            {
                ret = SetValue(ConvertInputTypeToDouble(a_objVal), ref a_SV);
            }
            catch (FormatException formatException)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(formatException);
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(string.Format("Invalid value received - {0} for obix:real, Smart Value Name - {1} ", a_objVal, a_SV.Name));
                ret = TStatus.TObix_InvalidParameters;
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

        private static double ConvertInputTypeToDouble(object a_objVal)
        {
            var type = a_objVal.GetType();
            var retDblVal = 0.0;
            if (type.Equals(typeof(float)))
            {
                retDblVal = (float)a_objVal;
            }
            else if (type.Equals(typeof(double)))
            {
                retDblVal = (double)a_objVal;
            }
            else if (type.Equals(typeof(string)))
            {
                retDblVal = ConvertStringValue((string)a_objVal);
            }
            // Other input types, including int, return 0.0 without error.
            return retDblVal;
        }

        private static double ConvertStringValue(string a_strVal)
        {
            var dblValue = 0.0;
            try
            {
                dblValue = XmlConvert.ToDouble(a_strVal);
            }
            catch (FormatException)
            {
                var isException = true;
                if (string.Compare(a_strVal, TObixEncoderDecoderMappings.NaN, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    dblValue = double.NaN;
                    isException = false;
                }
                else if (string.Compare(a_strVal, TObixEncoderDecoderMappings.Inf, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    dblValue = double.PositiveInfinity;
                    isException = false;
                }
                else if (string.Compare(a_strVal, TObixEncoderDecoderMappings.MinusInf, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    dblValue = double.NegativeInfinity;
                    isException = false;
                }
                if (isException)
                {
                    // Any other string rethrows the original FormatException with its stack trace,
                    // for ConvertAndSetValue to log.
                    throw;
                }
            }
            return dblValue;
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            var ret = TStatus.Okay;
            if (a_SV.State != TSmartValue.TPropertyStatus.Null)
            {
                var dblValue = (double)a_SV.GetValue();
                a_xmlWriter.WriteStartAttribute(TObixEncoderDecoderMappings.PropertyConstValue_VAL);
                // WriteValue(double) writes the invariant XML Schema form, so 2.5 becomes "2.5"
                // and positive infinity becomes "INF" whatever the culture.
                a_xmlWriter.WriteValue(dblValue);
                a_xmlWriter.WriteEndAttribute();
            }
            return ret;
        }

        /// <summary>
        /// Writes nothing and reports Okay, so no is attribute is emitted for this type.
        /// </summary>
        protected override TStatus Encode_Is(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            return TStatus.Okay;
        }
    }
}
