/*
 * Encodes and decodes oBIX date values for TSmartDate objects. Decoding is handed to the base
 * DecodeValueCommon, while ConvertAndSetValue turns an incoming value into a DateTime and stores
 * it on the smart value with local state. Encoding writes the stored DateTime back as a "val"
 * attribute holding only the calendar date.
 */
using System;
using System.Xml;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder
{
	/// <summary>
	/// This class will be encoding and decoding OBIX fragements of an obix type Date.
	/// </summary>
	internal class TObixDateEncoderDecoder : TObixEncoderDecoder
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
				// Any failure while converting or storing is logged and reported as eOBJECT_ERROR
				// rather than thrown, including a null value (GetType throws) and a string that
				// DateTime.Parse rejects.
				status = SetValue(ConvertInputTypeToDate(a_objVal), ref a_SV);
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

			// Only a TSmartDate is updated; any other smart value type is left unchanged and
			// eOBJECT_ERROR is returned.
			TSmartDate smartDate = a_SV as TSmartDate;

            if (smartDate != null)
            {
                smartDate.SetValue(dateValue);
                // Marking the value local lets Encode_Val write it back, because that method skips
                // values whose state is ePROPERTY_NONE.
                smartDate.State = TSmartValue.TPropertyStatus.ePROPERTY_LOCAL;
                status = TOPBase.TStatus.eOK;
            }

			return status;
		}

		private static DateTime ConvertInputTypeToDate(Object a_objVal)
		{
			Type valueType = a_objVal.GetType();
			DateTime dateValue;
			// Strings are parsed with DateTime.Parse under the current culture; values of any
			// unlisted type fall through to the default DateTime, midnight at the start of year
			// one.
			if (valueType.Equals(typeof(byte)))
				dateValue = (DateTime)a_objVal;
			else if (valueType.Equals(typeof(DateTime)))
				dateValue = (DateTime)a_objVal;
			else if (valueType.Equals(typeof(string)))
				dateValue = ConvertStringValue((string)a_objVal);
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
            // The val attribute keeps only the zero-padded year-month-day, so any time of day is
            // dropped. GetValue must return a DateTime, or the cast throws InvalidCastException
            // out of this method, which has no catch.
            TOPBase.TStatus status = TOPBase.TStatus.eOK;

            // Only overwrite the xml if it exists.
            if (a_SV.State != TSmartValue.TPropertyStatus.ePROPERTY_NONE)
            {

                // Grab the raw date value.
                DateTime dateValue = (DateTime)a_SV.GetValue();

                // Write the name attribute.
                a_xmlWriter.WriteStartAttribute("val");

                // Convert the date to a Obix date.
                string strDateValue = dateValue.ToString("yyyy-MM-dd");

                // Write the value.
                a_xmlWriter.WriteValue(strDateValue);

                // Close off the attribute.
                a_xmlWriter.WriteEndAttribute();
            }

            return status;

        }
	}
}
