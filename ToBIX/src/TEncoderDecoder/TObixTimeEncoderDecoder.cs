/*
 * Encodes and decodes oBIX time values for TSmartTime objects. Decoding is handed to the base
 * DecodeValueCommon, while ConvertAndSetValue turns an incoming string or TimeSpan into a DateTime
 * and stores it on the smart value with local state. Encoding writes the time-of-day part of that
 * DateTime back as a "val" attribute.
 */
using System;
using System.Xml;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
	/// <summary>
	/// This class will be encoding and decoding OBIX fragements of an obix type Time.
	/// </summary>
	internal class TObixTimeEncoderDecoder : TObixEncoderDecoder
	{
		public override TOPBase.TStatus DecodeValue(XmlReader a_XmlReader, ref TSmartValue a_SV)
		{
			return DecodeValueCommon(a_XmlReader, ref a_SV);
		}

		protected override TOPBase.TStatus ConvertAndSetValue<T>(T a_objVal, ref TSmartValue a_SV)
		{
			TOPBase.TStatus status = TOPBase.TStatus.eOBJECT_ERROR;

			try
			{
				// Conversion and storing failures are logged and mapped to eOBJECT_ERROR: a null
				// value fails in GetType, a bad string fails in DateTime.Parse, and an
				// out-of-range TimeSpan fails in DateTime.Add.
				status = SetValue(ConvertInputTypeToDateTime(a_objVal), ref a_SV);
			}
			catch (ArgumentException e)
			{
				TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
				status = TOPBase.TStatus.eOBJECT_ERROR;
			}
			catch (Exception e)
			{
				status = TOPBase.TStatus.eOBJECT_ERROR;
				TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(e);
			}

			return status;
		}

		private static TOPBase.TStatus SetValue(DateTime dateValue, ref TSmartValue a_SV)
		{
			TOPBase.TStatus status = TOPBase.TStatus.eOBJECT_ERROR;
			// Only a TSmartTime is updated; any other smart value type is left unchanged and
			// eOBJECT_ERROR is returned.
			TSmartTime timeValue = a_SV as TSmartTime;
            if (timeValue != null)
            {
                timeValue.SetValue(dateValue);
                // Setting the local state is what makes Encode_Val emit the value later; it skips
                // anything still at ePROPERTY_NONE.
                timeValue.State = TSmartValue.TPropertyStatus.ePROPERTY_LOCAL;
                status = TOPBase.TStatus.eOK;
            }
			return status;
		}

		private static DateTime ConvertInputTypeToDateTime(Object a_objVal)
		{
			Type valueType = a_objVal.GetType();
			DateTime dateValue;
			if (valueType.Equals(typeof(byte)))
				dateValue = (DateTime)a_objVal;
			else if (valueType.Equals(typeof(string)))
				dateValue = ConvertStringValue((string)a_objVal);
			else if (valueType.Equals(typeof(TimeSpan)))
			{
				TimeSpan tsSpan = ((TimeSpan)a_objVal);
				// The span is added to the default DateTime, so a TimeSpan of 13:05:09 becomes
				// 13:05:09 on day one of year one. A negative span throws
				// ArgumentOutOfRangeException, which the ArgumentException catch handles.
				dateValue = new DateTime();
				dateValue = dateValue.Add(tsSpan);
			}
			else
				dateValue = new DateTime();

			return dateValue;
		}

		private static DateTime ConvertStringValue(string strValue)
		{
			return System.DateTime.Parse(strValue);
		}

        // Override the core routine to encode an attribute.
        protected override TOPBase.TStatus Encode_Val(XmlWriter a_xmlWriter, TSmartValue a_SV, TObixEncodeParameters a_encodeParams)
        {
            // The 24-hour "HH:mm:ss" format drops the date part, so a stored 1:05:09 PM is written
            // as "13:05:09", and the default DateTime from an unlisted input type is written as
            // "00:00:00".
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            // Only overwrite the xml if it exists.
            if (a_SV.State != TSmartValue.TPropertyStatus.ePROPERTY_NONE)
            {

                // Grab the raw time value.
                DateTime timeValue = (DateTime)a_SV.GetValue();

                // Write the name attribute.
                a_xmlWriter.WriteStartAttribute("val");

                // Convert the date to a Obix time.
                string strTimeValue = timeValue.ToString("HH:mm:ss");

                // Write the value.
                a_xmlWriter.WriteValue(strTimeValue);

                // Close off the attribute.
                a_xmlWriter.WriteEndAttribute();
            }

            return status;

        }
	}
}
