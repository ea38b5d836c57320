/*
 * Converts numeric values between two unit systems, a source list and a destination list that each
 * map a Dimensionality to a current unit. Callers fill both lists first, then convert plain
 * numbers or smart-value trees in either direction. Each conversion looks up the unit for the
 * dimensionality in both lists, orders them by direction in GetUnits, and runs DoConvert: the
 * value is scaled and offset into a common normal form, then taken back out with the target unit's
 * scale and offset. Smart-value conversions pick a strategy from the value's relative URI, convert
 * named child fields in place, and restore a snapshot if anything throws.
 */
using System;
using System.Collections.Generic;
using TObjectModel;
using TObjectModel.TObjectMgr;
namespace OPSupport
{
	public class TUnitConverter : IUnitConverter
	{
		/// <summary>
		/// Selects which list supplies the from-unit: SourceToDestination converts from the source
		/// unit to the destination unit, and DestinationToSource converts the other way.
		/// </summary>
		private enum ConversionType
		{
			SourceToDestination,
			DestinationToSource
		}
		private const string VALUE = "value";
		private const string MINIMUM_VALUE = "minimumValue";
		private const string MAXIMUM_VALUE = "maximumValue";
		private const string LOW_LIMIT = "lowLimit";
		private const string HIGH_LIMIT = "highLimit";
		private const string COVINCREMENT = "covIncrement";
		private const string DEADBAND = "deadband";
		private const string OFFSET = "offset";
		private const string RELINQUISHDEFAULT = "relinquishDefault";
		private const string LINEAR_POINTS = "linearPts";
		private const string SECONDARY_POINTS = "secondaryPts";
		private const string SECONDARY_CONTROL = "secondaryCtrl";
		private List<IDimension> m_SourceList;
		private List<IDimension> m_DestinationList;
		/// <summary>
		/// Creates the list on first access, so later Add calls never meet a null list.
		/// </summary>
		public IList<IDimension> SourceList
		{
			get
			{
				return this.m_SourceList ?? (this.m_SourceList = new List<IDimension>());
			}
		}
		public IList<IDimension> DestinationList
		{
			get
			{
				return this.m_DestinationList ?? (this.m_DestinationList = new List<IDimension>());
			}
		}
		public void AddToSource(Dimensionality a_Dimensionality, string a_UnitContract)
		{
			IDimension item = new TDimension(a_Dimensionality, a_UnitContract);
			this.SourceList.Add(item);
		}
		/// <summary>
		/// The integer is cast to the enum unchecked, so an ID that matches no named member is
		/// still stored.
		/// </summary>
		public void AddToSource(int a_DimensionID, string a_UnitContract)
		{
			Dimensionality a_Dimensionality = (Dimensionality)a_DimensionID;
			this.AddToSource(a_Dimensionality, a_UnitContract);
		}
		/// <summary>
		/// Enum.Parse matches member names case-sensitively and throws ArgumentException for a key
		/// that is no member name.
		/// </summary>
		public void AddToSource(string a_DimensionKey, string a_UnitContract)
		{
			Dimensionality a_Dimensionality = (Dimensionality)Enum.Parse(typeof(Dimensionality), a_DimensionKey);
			this.AddToSource(a_Dimensionality, a_UnitContract);
		}
		/// <summary>
		/// Replaces the whole source list rather than appending, and keeps the caller's instance,
		/// so the caller's later changes show here. The cast throws InvalidCastException for any
		/// IList that is not a List&lt;IDimension&gt;.
		/// </summary>
		public void AddToSource(IList<IDimension> a_Dimension)
		{
			this.m_SourceList = (List<IDimension>)a_Dimension;
		}
		public void AddToDestination(Dimensionality a_Dimensionality, string a_UnitContract)
		{
			IDimension item = new TDimension(a_Dimensionality, a_UnitContract);
			this.DestinationList.Add(item);
		}
		public void AddToDestination(int a_DimensionID, string a_UnitContract)
		{
			Dimensionality a_Dimensionality = (Dimensionality)a_DimensionID;
			this.AddToDestination(a_Dimensionality, a_UnitContract);
		}
		public void AddToDestination(string a_DimensionKey, string a_UnitContract)
		{
			Dimensionality a_Dimensionality = (Dimensionality)Enum.Parse(typeof(Dimensionality), a_DimensionKey);
			this.AddToDestination(a_Dimensionality, a_UnitContract);
		}
		/// <summary>
		/// Replaces the destination list just as AddToSource does for the source list, with the
		/// same cast rule.
		/// </summary>
		public void AddToDestination(IList<IDimension> l_Dimensions)
		{
			this.m_DestinationList = (List<IDimension>)l_Dimensions;
		}
		/// <summary>
		/// Both units are looked up before either is checked, and a missing one throws instead of
		/// returning a default. The destination unit is passed to DoConvert as the from-unit.
		/// </summary>
		public double ConvertToSource(Dimensionality a_Dimensionality, double a_ValueToConvert)
		{
			IUnit iUnit = this.FindSourceUnit(a_Dimensionality);
			IUnit iUnit2 = this.FindDestinationUnit(a_Dimensionality);
			if (iUnit == null)
			{
				throw new Exception(string.Format("Dimensionality {0} not exists in the source list.", a_Dimensionality));
			}
			if (iUnit2 == null)
			{
				throw new Exception(string.Format("Dimensionality {0} not exists in the destinaion list.", a_Dimensionality));
			}
			return TUnitConverter.DoConvert(iUnit2, iUnit, a_ValueToConvert);
		}
		public double ConvertToSource(int a_DimensionID, double a_ValueToConvert)
		{
			return this.ConvertToSource((Dimensionality)a_DimensionID, a_ValueToConvert);
		}
		public double ConvertToDestination(Dimensionality a_Dimensionality, double a_ValueToConvert)
		{
			IUnit iUnit = this.FindSourceUnit(a_Dimensionality);
			IUnit iUnit2 = this.FindDestinationUnit(a_Dimensionality);
			if (iUnit == null)
			{
				throw new Exception(string.Format("Dimensionality not exists in the source list for dimensionality {0}", a_Dimensionality));
			}
			if (iUnit2 == null)
			{
				throw new Exception(string.Format("Dimensionality not exists in the destinaion list for dimensionality {0}", a_Dimensionality));
			}
			return TUnitConverter.DoConvert(iUnit, iUnit2, a_ValueToConvert);
		}
		public double ConvertToDestination(int a_DimensionID, double a_ValueToConvert)
		{
			return this.ConvertToDestination((Dimensionality)a_DimensionID, a_ValueToConvert);
		}
		/// <summary>
		/// Returns the current unit of the first source entry with this dimensionality, or null
		/// when none matches. The backing field is read directly, so the list must already exist
		/// through SourceList, an AddToSource call, or an assigned list.
		/// </summary>
		private IUnit FindSourceUnit(Dimensionality a_Dimensionality)
		{
			IDimension dimension = this.m_SourceList.Find((IDimension l_Dimension) => l_Dimension.Dimensionality.Equals(a_Dimensionality));
			IUnit result = null;
			if (dimension != null)
			{
				result = dimension.CurrentUnit;
			}
			return result;
		}
		private IUnit FindDestinationUnit(Dimensionality a_Dimensionality)
		{
			IDimension dimension = this.m_DestinationList.Find((IDimension l_Dimension) => l_Dimension.Dimensionality.Equals(a_Dimensionality));
			IUnit result = null;
			if (dimension != null)
			{
				result = dimension.CurrentUnit;
			}
			return result;
		}
		/// <summary>
		/// Locks on the smart value itself, so two conversions of the same object cannot
		/// interleave.
		/// </summary>
		public bool ConvertToSource(TSmartValue a_SmartValueToConvert)
		{
			bool result;
			lock (a_SmartValueToConvert)
			{
				result = this.ConvertSmartValue(TUnitConverter.ConversionType.DestinationToSource, a_SmartValueToConvert);
			}
			return result;
		}
		public bool ConvertToDestination(TSmartValue a_SmartValueToConvert)
		{
			bool result;
			lock (a_SmartValueToConvert)
			{
				result = this.ConvertSmartValue(TUnitConverter.ConversionType.SourceToDestination, a_SmartValueToConvert);
			}
			return result;
		}
		/// <summary>
		/// The snapshot is taken before any field changes, so a throw anywhere in the chosen branch
		/// rolls every field of this value back and yields false. The branches are tried in order
		/// (IMC, then hardware, then software point) and the first URI match wins. A value that
		/// matches none is left untouched and still reports success.
		/// </summary>
		private bool ConvertSmartValue(TUnitConverter.ConversionType a_ConversionType, TSmartValue a_SmartValueToConvert)
		{
			TSmartValue tSmartValue = new TSmartValue();
			a_SmartValueToConvert.CopyTo(tSmartValue);
			bool result;
			try
			{
				if (TUnitConverter.IsIMCSmartValue(a_SmartValueToConvert))
				{
					// Only ioDesc children that carry a dimensionality are converted. Each child
					// uses its own dimensionality, so a single IMC value can span several unit
					// pairs.
					foreach (TSmartValue current in a_SmartValueToConvert.ConstituantSmartValues["ioDesc"].ConstituantSmartValues.Values)
					{
						if (current.ConstituantSmartValues.Contains("dimensionality"))
						{
							Dimensionality a_Dimensionality = (Dimensionality)(int)current.ConstituantSmartValues["dimensionality"].GetValue();
							this.ConvertIMCSmartValue(a_ConversionType, a_Dimensionality, current);
						}
					}
					result = true;
				}
				else
				{
					if (TUnitConverter.IsHardwareSmartValue(a_SmartValueToConvert))
					{
						this.ConvertHWPointSmartValue(a_ConversionType, a_SmartValueToConvert);
						result = true;
					}
					else
					{
						if (TUnitConverter.IsValidSoftwareSmartValueToConvert(a_SmartValueToConvert))
						{
							this.ConvertSWPointSmartValue(a_ConversionType, a_SmartValueToConvert);
							result = true;
						}
						else
						{
							result = true;
						}
					}
				}
			}
			catch
			{
				result = false;
				tSmartValue.CopyTo(a_SmartValueToConvert);
			}
			return result;
		}
		/// <summary>
		/// The deep copy is taken outside the lock. On failure a fresh copy of it replaces the
		/// caller's reference, which discards earlier keys that were already converted before the
		/// failing one.
		/// </summary>
		public bool ConvertToSource(ref TSmartData a_SmartDataToConvert)
		{
			TSmartData tSmartData = a_SmartDataToConvert.DeepCopy();
			bool flag;
			lock (a_SmartDataToConvert)
			{
				flag = this.ConvertSmartData(TUnitConverter.ConversionType.DestinationToSource, a_SmartDataToConvert);
			}
			if (!flag)
			{
				a_SmartDataToConvert = tSmartData.DeepCopy();
			}
			return flag;
		}
		public bool ConvertToDestination(ref TSmartData a_SmartDataToConvert)
		{
			TSmartData tSmartData = a_SmartDataToConvert.DeepCopy();
			bool flag;
			lock (a_SmartDataToConvert)
			{
				flag = this.ConvertSmartData(TUnitConverter.ConversionType.SourceToDestination, a_SmartDataToConvert);
			}
			if (!flag)
			{
				a_SmartDataToConvert = tSmartData.DeepCopy();
			}
			return flag;
		}
		public string GetUnitSymbolFromSource(int a_DimensionalityID)
		{
			return this.GetUnitSymbolFromSource((Dimensionality)a_DimensionalityID);
		}
		/// <summary>
		/// A missing dimensionality yields an empty string here, whereas the conversion methods
		/// throw.
		/// </summary>
		public string GetUnitSymbolFromSource(Dimensionality a_Dimensionality)
		{
			IUnit iUnit = this.FindSourceUnit(a_Dimensionality);
			if (iUnit == null)
			{
				return string.Empty;
			}
			return iUnit.Symbol;
		}
		public string GetUnitSymbolFromDestination(int a_DimensionalityID)
		{
			return this.GetUnitSymbolFromDestination((Dimensionality)a_DimensionalityID);
		}
		public string GetUnitSymbolFromDestination(Dimensionality a_Dimensionality)
		{
			IUnit iUnit = this.FindDestinationUnit(a_Dimensionality);
			if (iUnit == null)
			{
				return string.Empty;
			}
			return iUnit.Symbol;
		}
		/// <summary>
		/// Converts each constituent value in key order and writes it back. It stops at the first
		/// failure, leaving earlier keys converted, and relies on the public ref overloads to
		/// restore the whole object. Exceptions from the enumeration itself are written to the
		/// console and reported as false.
		/// </summary>
		private bool ConvertSmartData(TUnitConverter.ConversionType a_ConversionType, TSmartData a_SmartDataToConvert)
		{
			bool result;
			try
			{
				result = true;
				using (IEnumerator<string> enumerator = a_SmartDataToConvert.ConstituantSmartValueKeys.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string current = enumerator.Current;
						TSmartValue smartValue = a_SmartDataToConvert.GetSmartValue(current);
						if (!this.ConvertSmartValue(a_ConversionType, smartValue))
						{
							result = false;
							break;
						}
						a_SmartDataToConvert.SetSmartValue(current, smartValue);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				result = false;
			}
			return result;
		}
		public void Clear()
		{
			this.SourceList.Clear();
			this.DestinationList.Clear();
		}
		/// <summary>
		/// Null and empty contracts both throw ArgumentNullException. Identical contract strings
		/// (ordinal comparison) return the input unchanged without building TUnit objects.
		/// </summary>
		public static double Convert(string a_FromUnitContract, string a_ToUnitContract, double a_ValueToConvert)
		{
			if (string.IsNullOrEmpty(a_FromUnitContract))
			{
				throw new ArgumentNullException("a_FromUnitContract");
			}
			if (string.IsNullOrEmpty(a_ToUnitContract))
			{
				throw new ArgumentNullException("a_ToUnitContract");
			}
			double result = a_ValueToConvert;
			if (!a_FromUnitContract.Equals(a_ToUnitContract))
			{
				IUnit fromUnit = new TUnit(a_FromUnitContract);
				IUnit toUnit = new TUnit(a_ToUnitContract);
				result = TUnitConverter.DoConvert(fromUnit, toUnit, a_ValueToConvert);
			}
			return result;
		}
		/// <summary>
		/// Converts one named child in place, and only when it exists, is non-null and is not NaN.
		/// Double.Equals treats NaN as equal to NaN, so the check skips it. The result is clamped
		/// to ±1.6999999841490037E+38.
		/// </summary>
		private static void ConvertSmartValue(string a_SubSmartValueName, IUnit a_FromUnit, IUnit a_ToUnit, TSmartValue a_SmartValueToConvert)
		{
			if (a_SmartValueToConvert.Contains(a_SubSmartValueName))
			{
				TSmartValue tSmartValue = a_SmartValueToConvert.ConstituantSmartValues[a_SubSmartValueName];
				if (tSmartValue != null)
				{
					double num = (double)tSmartValue.GetValue();
					if (!num.Equals(double.NaN))
					{
						double num2 = TUnitConverter.DoConvert(a_FromUnit, a_ToUnit, num);
						if (num2 > 1.6999999841490037E+38)
						{
							num2 = 1.6999999841490037E+38;
						}
						else
						{
							if (num2 < -1.6999999841490037E+38)
							{
								num2 = -1.6999999841490037E+38;
							}
						}
						tSmartValue.SetValue(num2);
					}
				}
			}
		}
		/// <summary>
		/// Input IO types (resistance, voltage, current; matched case-insensitively) convert only
		/// the y points of linearPts. Output types convert the x points. When secondaryPts has a
		/// defined x1, the converter also switches to PressureFluidic units and converts the y
		/// points of linearPts and both x points of secondaryPts. A missing dimensionality in
		/// either list throws from GetUnits and triggers the caller's rollback.
		/// </summary>
		private void ConvertIMCSmartValue(TUnitConverter.ConversionType a_ConversionType, Dimensionality a_Dimensionality, TSmartValue a_SmartValueToConvert)
		{
			IUnit a_SourceUnit;
			IUnit a_DestinationUnit;
			this.GetUnits(a_ConversionType, a_Dimensionality, out a_SourceUnit, out a_DestinationUnit);
			if (a_SmartValueToConvert.ConstituantSmartValues.Contains("ioType"))
			{
				string text = ((object)a_SmartValueToConvert.ConstituantSmartValues["ioType"].GetValue()).ToString();
				if (text.ToLower().Equals("resistancein") || text.ToLower().Equals("voltagein") || text.ToLower().Equals("currentin"))
				{
					TSmartValue tSmartValue = a_SmartValueToConvert.ConstituantSmartValues["linearPts"];
					TUnitConverter.ConvertSmartValue("y1", a_SourceUnit, a_DestinationUnit, tSmartValue);
					TUnitConverter.ConvertSmartValue("y2", a_SourceUnit, a_DestinationUnit, tSmartValue);
					return;
				}
				if (text.ToLower().Equals("resistanceout") || text.ToLower().Equals("voltageout") || text.ToLower().Equals("currentout"))
				{
					TSmartValue tSmartValue2 = a_SmartValueToConvert.ConstituantSmartValues["linearPts"];
					TUnitConverter.ConvertSmartValue("x1", a_SourceUnit, a_DestinationUnit, tSmartValue2);
					TUnitConverter.ConvertSmartValue("x2", a_SourceUnit, a_DestinationUnit, tSmartValue2);
					if (a_SmartValueToConvert.ConstituantSmartValues.Contains("secondaryPts"))
					{
						TSmartValue tSmartValue3 = a_SmartValueToConvert.ConstituantSmartValues["secondaryPts"];
						if (!tSmartValue3.ConstituantSmartValues["x1"].State.Equals(TSmartValue.TPropertyStatus.Undefined))
						{
							object value = tSmartValue3.ConstituantSmartValues["x1"].GetValue();
							object value2 = tSmartValue3.ConstituantSmartValues["x1"].GetValue();
							this.GetUnits(a_ConversionType, Dimensionality.PressureFluidic, out a_SourceUnit, out a_DestinationUnit);
							TUnitConverter.ConvertSmartValue("y1", a_SourceUnit, a_DestinationUnit, tSmartValue2);
							TUnitConverter.ConvertSmartValue("y2", a_SourceUnit, a_DestinationUnit, tSmartValue2);
							TUnitConverter.ConvertSmartValue("x1", a_SourceUnit, a_DestinationUnit, tSmartValue3);
							TUnitConverter.ConvertSmartValue("x2", a_SourceUnit, a_DestinationUnit, tSmartValue3);
						}
					}
				}
			}
		}
		/// <summary>
		/// A value without a dimensionality child reports None, which callers treat as "do not
		/// convert".
		/// </summary>
		private static Dimensionality GetDimensionality(TSmartValue a_SmartValue)
		{
			Dimensionality result = Dimensionality.None;
			if (a_SmartValue.ConstituantSmartValues.Contains("dimensionality"))
			{
				result = (Dimensionality)(int)a_SmartValue.ConstituantSmartValues["dimensionality"].GetValue();
			}
			return result;
		}
		/// <summary>
		/// Units are resolved before the URI is inspected, so a dimensionality missing from either
		/// list throws even when the URI matches no branch below. Analog and universal inputs
		/// convert the y points of linearPts. Analog outputs convert the x points, and with
		/// secondaryCtrl true they also convert the PressureFluidic y points and the secondaryPts x
		/// points.
		/// </summary>
		private void ConvertHWPointSmartValue(TUnitConverter.ConversionType a_ConversionType, TSmartValue a_SmartValueToConvert)
		{
			Dimensionality dimensionality = TUnitConverter.GetDimensionality(a_SmartValueToConvert);
			if (dimensionality.Equals(Dimensionality.None) || dimensionality.Equals(Dimensionality.UnconvertedUnit))
			{
				return;
			}
			IUnit a_SourceUnit;
			IUnit a_DestinationUnit;
			this.GetUnits(a_ConversionType, dimensionality, out a_SourceUnit, out a_DestinationUnit);
			if (a_SmartValueToConvert.RelativeURI.Contains("/hardware/ai/") || a_SmartValueToConvert.RelativeURI.Contains("/hardware/ui/"))
			{
				if (a_SmartValueToConvert.ConstituantSmartValues.Contains("linearPts"))
				{
					TSmartValue tSmartValue = a_SmartValueToConvert.ConstituantSmartValues["linearPts"];
					TUnitConverter.ConvertSmartValue("y1", a_SourceUnit, a_DestinationUnit, tSmartValue);
					TUnitConverter.ConvertSmartValue("y2", a_SourceUnit, a_DestinationUnit, tSmartValue);
					return;
				}
			}
			else
			{
				if (a_SmartValueToConvert.RelativeURI.Contains("/hardware/ao/"))
				{
					TSmartValue tSmartValue2 = a_SmartValueToConvert.ConstituantSmartValues["linearPts"];
					TUnitConverter.ConvertSmartValue("x1", a_SourceUnit, a_DestinationUnit, tSmartValue2);
					TUnitConverter.ConvertSmartValue("x2", a_SourceUnit, a_DestinationUnit, tSmartValue2);
					bool flag = false;
					if (a_SmartValueToConvert.ConstituantSmartValues.Contains("secondaryCtrl"))
					{
						flag = (bool)a_SmartValueToConvert.ConstituantSmartValues["secondaryCtrl"].GetValue();
					}
					if (flag)
					{
						this.GetUnits(a_ConversionType, Dimensionality.PressureFluidic, out a_SourceUnit, out a_DestinationUnit);
						TUnitConverter.ConvertSmartValue("y1", a_SourceUnit, a_DestinationUnit, tSmartValue2);
						TUnitConverter.ConvertSmartValue("y2", a_SourceUnit, a_DestinationUnit, tSmartValue2);
						TSmartValue tSmartValue3 = a_SmartValueToConvert.ConstituantSmartValues["secondaryPts"];
						TUnitConverter.ConvertSmartValue("x1", a_SourceUnit, a_DestinationUnit, tSmartValue3);
						TUnitConverter.ConvertSmartValue("x2", a_SourceUnit, a_DestinationUnit, tSmartValue3);
					}
				}
			}
		}
		/// <summary>
		/// Absolute fields (value, limits, min, max, relinquish default) use the dimensionality's
		/// own units. When the two units are equal, nothing is converted.
		/// </summary>
		private void ConvertSWPointSmartValue(TUnitConverter.ConversionType a_ConversionType, TSmartValue a_SmartValueToConvert)
		{
			Dimensionality dimensionality = TUnitConverter.GetDimensionality(a_SmartValueToConvert);
			if (!dimensionality.Equals(Dimensionality.None) && !dimensionality.Equals(Dimensionality.UnconvertedUnit))
			{
				IUnit a_SourceUnit;
				IUnit a_DestinationUnit;
				this.GetUnits(a_ConversionType, dimensionality, out a_SourceUnit, out a_DestinationUnit);
				if (!a_SourceUnit.Equals(a_DestinationUnit))
				{
					TUnitConverter.ConvertSmartValue("value", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("minimumValue", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("maximumValue", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("lowLimit", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("highLimit", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("relinquishDefault", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					// covIncrement, deadband and offset are differences, not readings, so for
					// Temperature they use the TemperatureDelta units instead. Both lists must
					// hold TemperatureDelta or GetUnits throws, and the whole value rolls back.
					if (dimensionality.Equals(Dimensionality.Temperature))
					{
						dimensionality = Dimensionality.TemperatureDelta;
					}
					this.GetUnits(a_ConversionType, dimensionality, out a_SourceUnit, out a_DestinationUnit);
					TUnitConverter.ConvertSmartValue("covIncrement", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("deadband", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
					TUnitConverter.ConvertSmartValue("offset", a_SourceUnit, a_DestinationUnit, a_SmartValueToConvert);
				}
			}
		}
		/// <summary>
		/// Only analog input, output and value points qualify. The check is a substring test on the
		/// relative URI.
		/// </summary>
		private static bool IsValidSoftwareSmartValueToConvert(TSmartValue a_SmartValue)
		{
			string relativeURI = a_SmartValue.RelativeURI;
			return relativeURI.Contains("/point/ai") || relativeURI.Contains("/point/ao") || relativeURI.Contains("/point/av");
		}
		private static bool IsHardwareSmartValue(TSmartValue a_SmartValue)
		{
			string relativeURI = a_SmartValue.RelativeURI;
			return relativeURI.Contains("/hardware/");
		}
		private static bool IsIMCSmartValue(TSmartValue a_SmartValue)
		{
			string relativeURI = a_SmartValue.RelativeURI;
			return relativeURI.Contains("/imc/");
		}
		/// <summary>
		/// Both units are required whatever the direction, so a dimensionality present in only one
		/// list always throws. The default branch covers no named ConversionType and sets both
		/// outputs to null.
		/// </summary>
		private void GetUnits(TUnitConverter.ConversionType a_ConversionType, Dimensionality a_Dimensionality, out IUnit a_FromUnit, out IUnit a_ToUnit)
		{
			IUnit iUnit;
			if ((iUnit = this.FindSourceUnit(a_Dimensionality)) == null)
			{
				throw new Exception(string.Format("Dimensionality {0} not exists in the source list.", a_Dimensionality));
			}
			IUnit iUnit2;
			if ((iUnit2 = this.FindDestinationUnit(a_Dimensionality)) == null)
			{
				throw new Exception(string.Format("Dimensionality {0} not exists in the destinaion list.", a_Dimensionality));
			}
			switch (a_ConversionType)
			{
			case TUnitConverter.ConversionType.SourceToDestination:
				a_FromUnit = iUnit;
				a_ToUnit = iUnit2;
				return;
			case TUnitConverter.ConversionType.DestinationToSource:
				a_FromUnit = iUnit2;
				a_ToUnit = iUnit;
				return;
			default:
				a_FromUnit = null;
				a_ToUnit = null;
				return;
			}
		}
		/// <summary>
		/// Two-step linear mapping: normal = value × fromScale + fromOffset, then result = (normal
		/// − toOffset) / toScale. For example, with from scale 2 and offset 10, and to scale 4 and
		/// offset 0, a value of 5 gives 20 and then 5. A zero target scale yields Infinity or NaN
		/// rather than an exception.
		/// </summary>
		private static double DoConvert(IUnit fromUnit, IUnit toUnit, double a_value)
		{
			return TUnitConverter.ToUnit(fromUnit.Scale, fromUnit.Offset, toUnit.Scale, toUnit.Offset, a_value);
		}
		private static double ToNormal(double dblScale, double dblOffset, double a_value)
		{
			return a_value * dblScale + dblOffset;
		}
		private static double FromNormal(double dblScale, double dblOffset, double a_value)
		{
			return (a_value - dblOffset) / dblScale;
		}
		private static double ToUnit(double dblFromUnitScale, double dblFromUnitOffset, double dblToUnitScale, double dblToUnitOffset, double a_value)
		{
			return TUnitConverter.FromNormal(dblToUnitScale, dblToUnitOffset, TUnitConverter.ToNormal(dblFromUnitScale, dblFromUnitOffset, a_value));
		}
	}
}
