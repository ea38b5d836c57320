using System;
using System.Xml;
using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
    /// <summary>
    /// Encoderdecoder for OBIX boolean type.
    /// </summary>
    internal class TObixBoolEncoderDecoder : TObixEncoderDecoder
    {
        /// <summary>
        /// Decodes replies from a get/write a_request
        /// </summary>       
        public override TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
        {
            return DecodeValueCommon(a_XmlReader, ref a_SV);
        }

        /// <summary>
        /// Helper function to Sets an AtomicValue's value converting it from a string to a bool.
        /// </summary>
        protected override TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
        {
            // Parsing errors, for example a string that is not a valid boolean, are logged and
            // turned into FAIL.
            TStatus status = TStatus.FAIL;
            try
            {
                status = SetValue(ConvertInputTypeToBool(a_objVal), ref a_SV);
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
        /// Sets a SmartBoolean's value from a bool value.
        /// </summary>
        private static TStatus SetValue(bool boolValue, ref TSmartValue a_SV)
        {
            TStatus status = TStatus.FAIL;
            // Succeeds only when the target is a TSmartBoolean; otherwise FAIL and the value is
            // left unchanged.
            TSmartBoolean smartBool = a_SV as TSmartBoolean;
            if (smartBool != null)
            {
                smartBool.SetValue(boolValue);
                smartBool.State = TSmartValue.TPropertyStatus.m_REMOTE;
                status = TStatus.OK;
            }
            return status;
        }

        /// <summary>
        /// Converts a bool or string input to a bool.
        /// </summary>
        private static bool ConvertInputTypeToBool(object a_objVal)
        {
            // Is the object passed in a bool or a string?
            Type a_objType = a_objVal.GetType();
            // Types other than bool or string return false silently, which cannot be told apart
            // from a real false.
            bool returnVal = false;
            if (a_objType.Equals(typeof(bool)))
            {
                // It's a bool already, simply return it.
                returnVal = (bool)a_objVal;
            }
            else if (a_objType.Equals(typeof(string)))
            {
                // it's a string, need to parse and covnert to bool
                returnVal = ConvertStringValue((string)a_objVal);
            }
            return returnVal;
        }

        /// <summary>
        /// Converts a string to a bool.
        /// </summary>
        private static bool ConvertStringValue(string strValue)
        {
            // Accepts only the XML schema forms "true", "false", "1" and "0" (surrounding
            // whitespace allowed); "True" or "yes" throws FormatException and ends up as FAIL.
            return XmlConvert.ToBoolean(strValue);
        }

        protected override TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            TStatus status = TStatus.OK;
            // A null-state value is encoded without a val attribute.
            if (a_SV.State != TSmartValue.TPropertyStatus.m_NULL)
            {
                bool boolVal = (bool)a_SV.GetValue();
                // XmlConvert writes lowercase "true" or "false", the form the decoder reads back.
                a_xmlWriter.WriteAttributeString("val", XmlConvert.ToString(boolVal));// No need for culture specific
            }
            return status;
        }
    }
}
