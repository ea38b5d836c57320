/*
 * Converts integer values between XML and a TSmartInteger. Decoding is handed to the shared base
 * routine. The ConvertAndSetValue override turns a raw byte, short, int, long or string into an
 * int and stores it as a finalized value. Encoding writes the integer as the val attribute unless
 * the smart value is in the Null state.
 */
using System;
using System.Xml;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    internal class TObixIntEncoderDecoder : TObixEncoderDecoder
    {
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        /// <summary>
        /// Conversion and storage failures are logged and returned as TObix_InvalidParameters
        /// instead of being thrown. A long of 3000000000 overflows Convert.ToInt32, a string such
        /// as "12a" fails XmlConvert.ToInt32, and a null input fails at GetType; all three land in
        /// the general catch.
        /// </summary>
        protected override TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
        {
            var ret = TStatus.TObix_InvalidParameters;
            try
            {
                ret = SetValue(ConvertInputTypeToInt(a_objVal), ref a_SV);
            }
            catch (ArgumentException argumentException)
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(argumentException);
                ret = TStatus.TObix_InvalidParameters;
            }
            catch (Exception exception)
            {
                ret = TStatus.TObix_InvalidParameters;
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog((exception)); 
            }
            return ret;
        }

        private static TStatus SetValue(int intValue, ref TSmartValue a_SV)
        {
            var flag = TStatus.TObix_InvalidParameters;
            var smartInteger = a_SV as TSmartInteger;
            // A target that is not a TSmartInteger is left untouched and yields
            // TObix_InvalidParameters.
            if (smartInteger != null)
            {
                smartInteger.SetValue(intValue);
                smartInteger.State = TSmartValue.TPropertyStatus.Finalized;
                flag = TStatus.Okay;
            }
            return flag;
        }

        private static int ConvertInputTypeToInt(object a_objVal)
        {
            var type = a_objVal.GetType();
            var num = 0;
            if (type.Equals(typeof(byte)))
            {
                num = Convert.ToInt32((byte) a_objVal);
            }
            else if (type.Equals(typeof(short)))
            {
                num = Convert.ToInt32((short) a_objVal);
            }
            else if (type.Equals(typeof(int)))
            {
                num = (int) a_objVal;
            }
            else if (type.Equals(typeof(long)))
            {
                num = Convert.ToInt32((long) a_objVal);
            }
            else if (type.Equals(typeof(string)))
            {
                num = ConvertStringValue((string) a_objVal);
            }
            // Any type other than the five tested falls through and returns 0 without error.
            return num;
        }

        private static int ConvertStringValue(string strValue)
        {
            return XmlConvert.ToInt32(strValue);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            var ret = TStatus.Okay;
            if (a_SV.State != TSmartValue.TPropertyStatus.Null)
            {
                var intValue = (int) a_SV.GetValue();
                a_xmlWriter.WriteStartAttribute(TObixEncoderDecoderMappings.PropertyConstValue_VAL);
                // WriteValue(int) writes the invariant XML form, so -42 is written as "-42"
                // whatever the culture.
                a_xmlWriter.WriteValue(intValue);
                a_xmlWriter.WriteEndAttribute();
            }
            return ret;
        }
    }
}
