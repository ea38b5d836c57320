/*
 * Converts a value between two unit contracts looked up in TMetadataManager. Both contracts must
 * resolve to IEvoxMetadata whose is attribute names obix:Unit. Different contracts must also share
 * the same first dimension token. The input is mapped to a normal value with its unit's scale and
 * offset, then mapped out with the inverse of the target unit's figures, and the result is
 * optionally rounded.
 */
using System;
using System.Globalization;

using TMetadata;
using TObjectModel;
using TOPBase;

namespace OPSupport.App
{
	public class AppUnitConversion
	{
		/// <summary>
		/// Throws ArgumentException for empty names, unknown contracts, non-unit contracts or
		/// mismatched dimensions. A negative a_iPrecision skips rounding. Otherwise decimal.Round
		/// rounds midpoints to even, so 2.5 at precision 0 gives 2, and a precision above 28
		/// throws.
		/// </summary>
		public static double ConvertUnit(string a_strInContract,
			string a_strOutContract, double a_inputValue, int a_iPrecision)
		{
			double convVal = 0;

			if (string.IsNullOrEmpty(a_strInContract) ||
				string.IsNullOrEmpty(a_strOutContract))
			{
				throw new ArgumentException("invalid arguments passed");
			}

			IMetadata fromContract = null;
			IMetadata toContract = null;

			TStatus status = TMetadataManager.Get(a_strInContract, out fromContract);

			if (status != TStatus.OK)
			{
				throw new ArgumentException("Invalid Input unit");
			}

			status = TMetadataManager.Get(a_strOutContract, out toContract);
			if (status != TStatus.OK)
			{
				throw new ArgumentException("Invalid output unit");
			}

			IEvoxMetadata evoxFrmContract = fromContract as IEvoxMetadata;
			IEvoxMetadata evoxToContract = toContract as IEvoxMetadata;

			if (evoxFrmContract == null || !IsUnitContract(evoxFrmContract))
			{
				throw new ArgumentException("Invalid Input unit");
			}

			if (evoxToContract == null || !IsUnitContract(evoxToContract))
			{
				throw new ArgumentException("Invalid output unit");
			}

			// Same contract: there is no conversion, and with a negative precision the result is
			// the input unchanged.
			if (String.CompareOrdinal(a_strInContract, a_strOutContract) == 0)
			{
				// same contracts
				convVal = a_inputValue;
				if (a_iPrecision >= 0)
				{
					// The cast to decimal throws OverflowException for NaN or for values outside
					// decimal's range.
					convVal = Convert.ToDouble(decimal.Round(
						(decimal)a_inputValue, a_iPrecision), CultureInfo.InvariantCulture);
				}
			}
			else
			{
				// The same-contract test above is ordinal and case-sensitive, so names differing
				// only in case come here and need matching dimensions.
				if (!CheckDimensionCompability(evoxFrmContract, evoxToContract))
				{
					throw new ArgumentException(
						@"Incompatible unit conversion requested");
				}

				convVal = ToUnit(evoxFrmContract, evoxToContract, a_inputValue);
				if (a_iPrecision >= 0)
				{
					convVal = Convert.ToDouble(decimal.Round(
						(decimal)convVal, a_iPrecision));
				}
			}
			return convVal;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="a_fromUnit"></param>
		/// <param name="a_toUnit"></param>
		/// <returns></returns>
		private static bool CheckDimensionCompability(IEvoxMetadata a_fromUnit,
			IEvoxMetadata a_toUnit)
		{
			bool areCompatible = false;

			// Units are compatible only when both have a dimension and the tokens match exactly; a
			// unit without a dimension is never compatible with another contract.
			string fromDimension = GetDimentionContract(a_fromUnit);
			string toDimension = GetDimentionContract(a_toUnit);

			if (!String.IsNullOrEmpty(fromDimension) && !String.IsNullOrEmpty(toDimension))
			{
				if (String.CompareOrdinal(fromDimension, toDimension) == 0)
				{
					areCompatible = true;
				}
			}

			return areCompatible;
		}

		/// <summary>
		/// Get the direct dimension of the given contract
		/// </summary>
		/// <param name="a_evoxMetadata"></param>
		/// <returns></returns>
		private static string GetDimentionContract(IEvoxMetadata a_evoxMetadata)
		{
			string dimentionContract = null;

			if (a_evoxMetadata != null)
			{
				// Get the dimenstion Xml tag.
				IEvoxMetadata evoxDimXmlTag = a_evoxMetadata.GetChildByName(
					@"dimension");

				if (evoxDimXmlTag != null)
				{
					// Get the is attribute.
					string dimIsAttribute = evoxDimXmlTag.Is;

					if (!String.IsNullOrEmpty(dimIsAttribute))
					{
						// Takes the first non-blank, space-separated token of the dimension's is
						// attribute: an is value of " a b" gives a.
						string[] isItems = dimIsAttribute.Split(new char[] { ' ' });

						// trimmed in the for loop
						foreach (string isItem in isItems)
						{
							string trimIsItem = isItem.Trim();
							if (!String.IsNullOrEmpty(trimIsItem))
							{
								dimentionContract = trimIsItem;
								break;
							}
						}
					}

				}
			}

			return dimentionContract;
		}

		/// <summary>
		/// compare the given contract with native unit contract
		/// </summary>
		/// <param name="a_evoxMetadata"></param>
		/// <returns></returns>
		private static bool IsUnitContract(IEvoxMetadata a_evoxMetadata)
		{
			string isString = a_evoxMetadata.Is;

			bool retVal = false;

			if (String.IsNullOrEmpty(isString))
			{
				retVal = false;
			}
			else if (isString.Contains(@"obix:Unit"))
			{
				retVal = true;
			}
			else
			{
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// get the scale from evoxmetadata
		/// </summary>
		/// <param name="a_evoxUnitMetadata"></param>
		/// <returns></returns>
		private static double GetScale(IEvoxMetadata a_evoxUnitMetadata)
		{
			// A missing scale counts as 1 and a missing offset as 0, so a unit with neither
			// converts values unchanged.
			double scale = 1;

			if (a_evoxUnitMetadata != null)
			{
				IMetadata mdScaleTag = a_evoxUnitMetadata.GetChildByName(@"scale");

				if (mdScaleTag != null)
				{
					scale = (double)mdScaleTag.Value;
				}
			}
			return scale;
		}

		/// <summary>
		/// get the offset from evoxmetadata
		/// </summary>
		/// <param name="a_evoxUnitMetadata"></param>
		/// <returns></returns>
		private static double GetOffset(IEvoxMetadata a_evoxUnitMetadata)
		{
			double offset = 0;

			if (a_evoxUnitMetadata != null)
			{
				IMetadata mdOffsetTag = a_evoxUnitMetadata.GetChildByName(@"offset");

				if (mdOffsetTag != null)
				{
					offset = (double)mdOffsetTag.Value;
				}
			}

			return offset;
		}

		/// <summary>
		/// To convert the value to normal
		/// </summary>
		/// <param name="a_evoxMetadata"></param>
		/// <param name="a_value"></param>
		/// <returns></returns>
		private static double ToNormal(IEvoxMetadata a_evoxMetadata, double a_value)
		{
			double scale = GetScale(a_evoxMetadata);
			double offset = GetOffset(a_evoxMetadata);

			return (a_value * scale) + offset;
		}

		/// <summary>
		/// From normal
		/// </summary>
		/// <param name="a_evoxMetadata"></param>
		/// <param name="a_value"></param>
		/// <returns></returns>
		private static double FromNormal(IEvoxMetadata a_evoxMetadata, double a_value)
		{
			double scale = GetScale(a_evoxMetadata);
			double offset = GetOffset(a_evoxMetadata);

			return (a_value - offset) / scale;
		}

		private static double ToUnit(IEvoxMetadata a_fromMeta,
			IEvoxMetadata a_toMeta, double a_value)
		{
			// Example: from a unit with scale 2 and offset 10, the value 5 becomes normal 20. Into
			// a unit with scale 4 and offset 0, 20 becomes 5. A target scale of 0 makes the
			// division give infinity or NaN rather than throw.
			return FromNormal(a_toMeta, ToNormal(a_fromMeta, a_value));
		}
	}
}
