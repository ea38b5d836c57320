using OPSupport;
using OPSupport.Roles.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using Melremex.TTU.Data;

namespace Melremex.TTU.Helper
{
    /// <summary>
    /// Static conversion state for one device. Initialize must run first: indexing ConversionTable
    /// for a dimensionality it lacks throws KeyNotFoundException in most overloads.
    /// </summary>
    public static class TUnitsHelper
    {
        /// <summary>
        /// One row per dimensionality. It holds the device unit and the user's display unit, each
        /// as a scale and offset to a shared normal value. The DefaultValue attributes do not
        /// initialise the fields; CreateConversionTable assigns them.
        /// </summary>
        public struct ConversionTableItem
        {
            /// <summary>
            /// Gets or sets the DimensionValue
            /// </summary>
            public int DimensionValue;

            /// <summary>
            /// Gets or sets the DeviceUnit
            /// </summary>
            public string DeviceUnit;

            /// <summary>
            /// Gets or sets the scale for the unit. A scale of "1" will be assumed if no scale pair provided
            /// </summary>
            [DefaultValue("1")]
            public double DeviceUnitScale;

            /// <summary>
            /// Gets or sets the scale for the unit. A scale of "1" will be assumed if no scale pair provided
            /// </summary>
            [DefaultValue("0")]
            public double DeviceUnitOffset;

            /// <summary>
            /// Gets or sets the Device Unit Symbol
            /// </summary>
            public string DevieUnitSymbol;

            /// <summary>
            /// Gets or sets the DisplayUnit
            /// </summary>
            public string DisplayUnit;

            /// <summary>
            /// Gets or sets the scale for the unit. A scale of "1" will be assumed if no scale pair provided
            /// </summary>
            [DefaultValue("1")]
            public double DisplayUnitScale;

            /// <summary>
            /// Gets or sets the scale for the unit. A scale of "1" will be assumed if no scale pair provided
            /// </summary>
            [DefaultValue("0")]
            public double DisplayUnitOffset;

            /// <summary>
            /// Gets or sets the Display Unit Symbol
            /// </summary>
            public string DisplayUnitSymbol;
        }

        /// <summary>
        /// Precision value meaning no rounding is applied
        /// </summary>
        private const int UNITS_NO_ROUNDING = -1;

        /// <summary>
        /// The generated Conversion Table
        /// </summary>
        private static Dictionary<Dimensionality, ConversionTableItem> m_ConversionTable;

        /// <summary>
        /// Gets the generated Conversion Table
        /// </summary>
        public static Dictionary<Dimensionality, ConversionTableItem> ConversionTable
        {
            get
            {
                if (m_ConversionTable == null)
                {
                    m_ConversionTable = new Dictionary<Dimensionality, ConversionTableItem>();
                }

                return m_ConversionTable;
            }
        }

        private static Dictionary<string, int> m_PrecisionMap = null;
        /// <summary>
        /// Keys are compared ordinally and are always stored with a trailing "/".
        /// </summary>
        private static Dictionary<string, string> m_cachedUnitSymbols = new Dictionary<string,string>(StringComparer.Ordinal);
        private static Dictionary<string, int> PrecisionMap
        {
            get
            {
                if (m_PrecisionMap == null)
                {
                    m_PrecisionMap = new Dictionary<string, int>();
                }
                return m_PrecisionMap;
            }
        }

        private static IPointDevice m_Device;

        /// <summary>
        /// Gets or sets the parent device
        /// </summary>
        internal static IPointDevice Device
        {
            get
            {
                return m_Device;
            }
            set
            {
                m_Device = value;
            }
        }

        /// <summary>
        /// Device is set before the table is built because CreateConversionTable reads it. Failures
        /// are only printed, which can leave the table empty.
        /// </summary>
        public static void Initialize(IPointDevice a_ParentDevice)
        {
            try
            {
                Device = a_ParentDevice;
                CreateConversionTable();
                InitiallizeUnitPrecisionMapping();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Takes the first user preference that matches. Returns an empty string when none matches.
        /// </summary>
        public static string GetDisplayUnit(Dimensionality a_dimensionality)
        {
            string unit = string.Empty;

            foreach (IDimension prefDim in OPSupport.TUserPreferences.UserDimensions)
            {
                if (prefDim.Dimensionality.Equals(a_dimensionality))
                {
                    unit = prefDim.CurrentUnit.UnitContract;
                    break;
                }
            }
            return unit;
        }

        /// <summary>
        /// 0 and negative values return empty without any lookup. The int GetDeviceUnit overload,
        /// by contrast, still looks up 0.
        /// </summary>
        public static string GetDisplayUnit(int dimensionality)
        {
            string unit = string.Empty;
            if (dimensionality > 0)
            {
                unit = GetDisplayUnit((Dimensionality)dimensionality);
            }
            return unit;
        }

        public static string GetDeviceUnit(Dimensionality a_dimensionality)
        {
            string unit = string.Empty;
            try
            {
                // An unset Device throws here; the exception is caught and an empty string is
                // returned.
                foreach (IDimension deviceDim in Device.Config.Dimensions)
                {
                    if (deviceDim.Dimensionality.Equals(a_dimensionality))
                    {
                        unit = deviceDim.CurrentUnit.UnitContract;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                unit = string.Empty;
            }

            return unit;
        }

        /// <summary>
        /// Gets the unit type (dimensional unit) for given unit and dimensionality.
        /// </summary>
        /// <param name="a_dimensionality">The dimensionality for the unit.</param>
        /// <param name="unitContractString">The contract string for the unit.</param>
        /// <returns>The IUnit type unit for the given unit and dimensionality. If unit doesn't exist, returns null.</returns>
        public static IUnit GetUnit(Dimensionality a_dimensionality, string unitContractString)
        {
            IUnit unit = null;
            try
            {
                // Returns null when Device is unset or no supported unit matches the contract
                // string.
                foreach (IDimension deviceDim in Device.Config.Dimensions)
                {
                    if (deviceDim.Dimensionality.Equals(a_dimensionality))
                    {
                        foreach (IUnit dimUnit in deviceDim.SupportedUnits)
                        {
                            if (dimUnit.UnitContract.Equals(unitContractString))
                            {
                                unit = dimUnit;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                unit = null;
            }

            return unit;
        }

        public static string GetDeviceUnit(int dimension)
        {
            string unit = string.Empty;
            try
            {
                if (dimension > -1)
                {
                    unit = GetDeviceUnit((Dimensionality)dimension);
                }
            }
            catch (Exception)
            {
                unit = string.Empty;
            }

            return unit;
        }

        /// <summary>
        /// Converts property value of a keyword to comply with the state precision.
        /// </summary>
        /// <param name="a_dimension">The dimension of the keyword</param>
        /// <param name="a_valueToConvert">Value needing to be converted</param>
        /// <param name="a_keyword">keyword name of the property</param>
        /// <param name="a_EquipmentType">device type</param>
        /// <returns>converted propert value of a keyword</returns>
        public static double GetValueForDisplay(int a_dimension, double a_valueToConvert, string a_keyword, string a_EquipmentType)
        {
            // A keyword precision takes precedence over the display unit's precision. The
            // dimensionality must already be in ConversionTable.
            TKeywordInfo KeywordInfo = TKeyHelper.UniqueInstance.GetKeywordInfo(a_EquipmentType, a_keyword);

            if (KeywordInfo != null && KeywordInfo.HasPrecision)
            {
                int iToUnitPrecision = KeywordInfo.Precision;
                Dimensionality dim = (Dimensionality)a_dimension;
                return DoConvert(ConversionTable[dim].DeviceUnitScale, ConversionTable[dim].DeviceUnitOffset,
                   ConversionTable[dim].DisplayUnitScale, ConversionTable[dim].DisplayUnitOffset,
                   a_valueToConvert, iToUnitPrecision);
            }
            else
            {
                return GetValueForDisplay(a_dimension, a_valueToConvert);
            }
        }

        public static double GetValueForDisplay(Dimensionality a_dimensionality, double ValueToConvert)
        {
            double result;

            // None and State values pass through unconverted and unrounded.
            if (a_dimensionality.Equals(Dimensionality.None) || a_dimensionality.Equals(Dimensionality.State))
            {
                result = ValueToConvert;
            }
            else if (ConversionTable.ContainsKey(a_dimensionality))
            {
                // Gives -1 when the display unit has no precision entry, which means no rounding.
                int iToUnitPrecision = GetUnitPrecision(ConversionTable[a_dimensionality].DisplayUnit);

                result = DoConvert(ConversionTable[a_dimensionality].DeviceUnitScale, ConversionTable[a_dimensionality].DeviceUnitOffset,
                                      ConversionTable[a_dimensionality].DisplayUnitScale, ConversionTable[a_dimensionality].DisplayUnitOffset,
                                      ValueToConvert, iToUnitPrecision);
            }
            else
            {
                result = ValueToConvert;
            }

            return result;
        }

        /// <summary>
        /// Converts the value to display using the given scale and offset
        /// </summary>
        /// <param name="a_dimensionality">The unit dimensionality</param>
        /// <param name="ValueToConvert">The value to convert</param>
        /// <param name="a_DeviceUnitScale">The new scale</param>
        /// <param name="a_DeviceUnitOffset">The new offset</param>
        /// <returns>the converted value</returns>
        public static double GetCustomValueForDisplay(Dimensionality a_dimensionality, double ValueToConvert, double a_DeviceUnitScale, double a_DeviceUnitOffset)
        {
            double result;

            if (a_dimensionality.Equals(Dimensionality.None))
            {
                result = ValueToConvert;
            }
            else
            {
                // The dimensionality must be present in ConversionTable, or indexing throws.
                int iToUnitPrecision = GetUnitPrecision(ConversionTable[a_dimensionality].DisplayUnit);

                // When the device and display units are the same, the value is only rounded and
                // the given scale and offset are ignored.
                if (ConversionTable[a_dimensionality].DeviceUnit.Equals(ConversionTable[a_dimensionality].DisplayUnit))
                {
                    result = iToUnitPrecision >= 0 ? Math.Round(ValueToConvert, iToUnitPrecision) : ValueToConvert;
                }
                else
                {
                    result = DoConvert(a_DeviceUnitScale, a_DeviceUnitOffset,
                                       ConversionTable[a_dimensionality].DisplayUnitScale, ConversionTable[a_dimensionality].DisplayUnitOffset,
                                       ValueToConvert, iToUnitPrecision);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the value to display using the given scale and offset
        /// </summary>
        /// <param name="dimentionality">The unit dimensionality</param>
        /// <param name="ValueToConvert">The value to convert</param>
        /// <param name="a_DeviceUnitScale">The new scale</param>
        /// <param name="a_DeviceUnitOffset">The new offset</param>
        /// <returns>the converted value</returns>
        public static double GetCustomValueForDisplay(int dimentionality, double ValueToConvert, double a_DeviceUnitScale, double a_DeviceUnitOffset)
        {
            return GetCustomValueForDisplay((Dimensionality)dimentionality, ValueToConvert, a_DeviceUnitScale, a_DeviceUnitOffset);
        }


        public static double GetValueForDisplay(int dimentionality, double ValueToConvert)
        {
            return GetValueForDisplay((Dimensionality)dimentionality, ValueToConvert);
        }

        /// <summary>
        /// The cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
        /// </summary>
        public static int GetValueForDisplay(Dimensionality dimension, int ValueToConvert)
        {
            return (int)GetValueForDisplay(dimension, (double)ValueToConvert);
        }

        public static int GetValueForDisplay(int dimentionality, int ValueToConvert)
        {
            return (int)GetValueForDisplay((Dimensionality)dimentionality, (double)ValueToConvert);
        }


        public static double GetValueForDisplay(int dimensionality, string deviceUnitContractName, double ValueToConvert)
        {
            Dimensionality dimension = (Dimensionality)dimensionality;
            // If the contract differs from the table's device unit, the dimensionality whose
            // device unit matches is used instead. If none matches, the result is None and the
            // value is returned unchanged.
            if (ConversionTable.Count > 0 && ConversionTable[dimension].DeviceUnit.Equals(deviceUnitContractName) == false)
            {
                dimension = GetDimensionForDeviceUnit(deviceUnitContractName);
            }
            return GetValueForDisplay(dimension, ValueToConvert);            
        }


        /// <summary>
        /// Converts the value to DisplayUnit from the device unit
        /// </summary>
        /// <param name="dimensionalityInt">The unit dimensionality</param>
        /// <param name="unitContractName">The name of the device unit</param>
        /// <param name="ValueToConvert">The value to Convert</param>
        /// <returns>the value in the device unit</returns>
        public static double ConvertToDisplayUnit(int dimensionalityInt, string unitContractName, double ValueToConvert)
        {
            double result;
            Dimensionality dimensionality = (Dimensionality)dimensionalityInt;

            if (dimensionality.Equals(Dimensionality.None))
            {
                result = ValueToConvert;
            }
            else
                if (ConversionTable.Count > 0 && !string.Equals(ConversionTable[dimensionality].DisplayUnit, unitContractName))
                {
                    IUnit ToUnit = GetUnit(dimensionality, unitContractName);
                    result = ToUnit == null ? ValueToConvert : DoConvert(ToUnit.Scale, ToUnit.Offset,
                                          ConversionTable[dimensionality].DisplayUnitScale, ConversionTable[dimensionality].DisplayUnitOffset,
                                          ValueToConvert, UNITS_NO_ROUNDING);

                }
                else
                {
                    result = ValueToConvert;
                }

            return result;
        }



        /// <summary>
        /// The reverse of GetValueForDisplay, going from the display unit to the device unit. It
        /// never rounds, so the device gets full precision.
        /// </summary>
        public static double GetValueForDevice(Dimensionality a_Dimensionality, double ValueToConvert)
        {
            double result;

            if (a_Dimensionality.Equals(Dimensionality.None))
            {
                result = ValueToConvert;
            }
            else if (ConversionTable[a_Dimensionality].DeviceUnit.Equals(ConversionTable[a_Dimensionality].DisplayUnit))
            {
                result = ValueToConvert;
            }
            else
            {
                result = DoConvert(ConversionTable[a_Dimensionality].DisplayUnitScale, ConversionTable[a_Dimensionality].DisplayUnitOffset,
                                   ConversionTable[a_Dimensionality].DeviceUnitScale, ConversionTable[a_Dimensionality].DeviceUnitOffset, ValueToConvert, UNITS_NO_ROUNDING);
            }

            return result;
        }

        public static double GetValueForDevice(int dimensionality, double ValueToConvert)
        {
            return GetValueForDevice((Dimensionality)dimensionality, ValueToConvert);
        }

        public static int GetValueForDevice(Dimensionality dimension, int ValueToConvert)
        {
            return (int)GetValueForDevice(dimension, (double)ValueToConvert);
        }

        public static int GetValueForDevice(int dimensionality, int ValueToConvert)
        {
            return (int)GetValueForDevice((Dimensionality)dimensionality, (double)ValueToConvert);
        }


        public static double GetValueForDevice(int dimensionality, string deviceUnitContractName, double ValueToConvert)
        {
            double result = ValueToConvert;
            // A dimensionality of 0 or less, or an empty contract, returns the input unchanged.
            if (dimensionality > 0 && !string.IsNullOrEmpty(deviceUnitContractName))
            {
                Dimensionality dimension = (Dimensionality)dimensionality;
                if (ConversionTable[dimension].DeviceUnit.Equals(deviceUnitContractName) == false)
                {
                    dimension = GetDimensionForDeviceUnit(deviceUnitContractName);
                }
                result = GetValueForDevice(dimension, ValueToConvert);
            }
            return result;
        }


        /// <summary>
        /// Retrieves the symbol for a unit contract
        /// </summary>
        /// <param name="a_UnitContract">The unit contract to retrieve the symbol for</param>
        /// <returns>The symbol of the specified unit contract</returns>
        public static string GetSymbolForUnit(string a_UnitContract)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(a_UnitContract))
            {
                // Appending "/" makes "a/b" and "a/b/" share one cache entry. Lookups that fail
                // are not cached, so metadata is queried again on each call.
                if (!a_UnitContract.EndsWith("/", StringComparison.Ordinal))
                {
                    a_UnitContract += "/";
                }

                if (!m_cachedUnitSymbols.ContainsKey(a_UnitContract))
                {
                    LoadUnitSymbol(a_UnitContract);
                }

                if (m_cachedUnitSymbols.ContainsKey(a_UnitContract))
                {
                    result = m_cachedUnitSymbols[a_UnitContract];
                }
            }
            return result;
        }

        public static string GetSymbolForDisplay(int dimensionality)
        {
            if (dimensionality > 0)
            {
                return GetSymbolForDisplayUnit((Dimensionality)dimensionality);
            }
            return string.Empty;
        }

        public static string GetSymbolForDisplayUnit(Dimensionality a_dimensionality)
        {
            if (!a_dimensionality.Equals(Dimensionality.None) && !a_dimensionality.Equals(Dimensionality.State) && ConversionTable.ContainsKey(a_dimensionality))
            {
                return ConversionTable[a_dimensionality].DisplayUnitSymbol;
            }
            return string.Empty;
        }


        public static int GetUnitPrecision(string UnitContractName)
        {
            int iToUnitPrecision = UNITS_NO_ROUNDING;

            if (!string.IsNullOrEmpty(UnitContractName))
            {
                // The same "/" normalisation as the keys stored by
                // InitiallizeUnitPrecisionMapping.
                if (!UnitContractName.EndsWith("/"))
                {
                    UnitContractName = string.Concat(UnitContractName, "/");
                }
                if (PrecisionMap.ContainsKey(UnitContractName))
                {
                    iToUnitPrecision = PrecisionMap[UnitContractName];
                }
            }
            return iToUnitPrecision;
        }

        public static int GetUnitPrecision(int dimensionality)
        {
            int iToUnitPrecision = UNITS_NO_ROUNDING;
            Dimensionality dim = (Dimensionality)dimensionality;
            if (dim != Dimensionality.None && dim != Dimensionality.State)
            {
                iToUnitPrecision = GetUnitPrecision(ConversionTable[dim].DisplayUnit);
            }
            return iToUnitPrecision;
        }


        public static int GetDimensionValue(string deviceUnit)
        {
            // Returns -1 when no device unit matches.
            int dimension = -1;

            foreach (KeyValuePair<Dimensionality, ConversionTableItem> item in ConversionTable)
            {
                if(item.Value.DeviceUnit.Equals(deviceUnit))
                {
                    dimension = item.Value.DimensionValue;
                    break;
                }
            }
            return dimension;
        }

         /// <summary>
        /// Converts value based on given parameters - This is for pure contract use. Not supported by metadata.
        /// </summary>
        /// <param name="dblFromUnitScale">Given from unit scale</param>
        /// <param name="dblFromUnitOffset">Given from unit offset</param>
        /// <param name="dblToUnitScale">Given to unit scale</param>
        /// <param name="dblToUnitOffset">Given to unit offset</param>
        /// <param name="dblValueToConvert">Value to convert</param>
        /// <returns>Converted value</returns>
        private static double DoConvert(double dblFromUnitScale, double dblFromUnitOffset, double dblToUnitScale,
            double dblToUnitOffset, double dblValueToConvert, int iToUnitPrecision)
        {
            // An OverflowException returns 0. Any other exception returns the input unconverted.
            double dblReturnValue = 0;

            try
            {
                dblReturnValue = ToUnit(dblFromUnitScale, dblFromUnitOffset, dblToUnitScale,
                                                  dblToUnitOffset, dblValueToConvert);
                // A negative precision skips rounding. Math.Round rounds halves to even, so 2.5 at
                // precision 0 gives 2. A precision above 15 throws, and the catch below then
                // returns the input.
                if (iToUnitPrecision >= 0)
                    dblReturnValue = Math.Round(dblReturnValue, iToUnitPrecision);
            }
            catch (OverflowException)
            {
                // Do nothing. Fix for OP SR 22060
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                dblReturnValue = dblValueToConvert;
            }
            return dblReturnValue;
        }

        #region Refresh

        public static void Refresh()
        {
            // Only the table is rebuilt; the precision map from Initialize is kept.
            CreateConversionTable();
        }

        private static void InitiallizeUnitPrecisionMapping()
        {
            TSmartValue precisionListSmartValue;
            try
            {
                // Without the precision list the map stays empty and no display value is rounded.
                precisionListSmartValue = TSmartValueFactory.CreateSmartValue("melremex:Unit/Precision/PrecisionList_v1/");
            }
            catch (TOPBase.TNotFoundException)
            {
                precisionListSmartValue = null;
            }
            if (precisionListSmartValue == null || precisionListSmartValue.ConstituantSmartValues.Count == 0)
                return;

            foreach (TSmartValue sm in precisionListSmartValue.ConstituantSmartValues.Values)
            {
                if (sm != null
                      && sm.Contains("unitUri")
                      && sm.Contains("precision"))
                {
                    string unit = (string)sm.GetSmartValue("unitUri").GetValue();
                    int precision = (int)sm.GetSmartValue("precision").GetValue();

                    if (!unit.EndsWith("/", StringComparison.Ordinal))
                    {
                        unit += "/";
                    }

                    // A later duplicate unit overwrites an earlier entry.
                    PrecisionMap[unit] = precision;
                }
            }
        }

        private static void CreateConversionTable()
        {
            try
            {
                // The table is cleared first, so an early return or a failure leaves it empty or
                // partly filled rather than stale.
                ConversionTable.Clear();
                if (Device == null || Device.DeviceType.Equals(DeviceType.None))
                {
                    return;
                }

                IList<IDimension> deviceDimensions = Device.Config.Dimensions;

                if (deviceDimensions != null)
                {
                    foreach (IDimension dim in deviceDimensions)
                    {
                        Dimensionality dimensionality = dim.Dimensionality;
                        IUnit deviceUnit = dim.CurrentUnit;
                        if (deviceUnit != null)
                        {
                            ConversionTableItem item = new ConversionTableItem();
                            item.DimensionValue = (int)dimensionality;
                            item.DeviceUnit = deviceUnit.UnitContract;
                            item.DeviceUnitScale = deviceUnit.Scale;
                            item.DeviceUnitOffset = deviceUnit.Offset;
                            item.DevieUnitSymbol = deviceUnit.Symbol;

                            bool displayUnitFound = false;
                            foreach (IDimension prefDim in TUserPreferences.UserDimensions)
                            {
                                if (prefDim.Dimensionality.Equals(dimensionality))
                                {
                                    IUnit displayUnit = prefDim.CurrentUnit;
                                    if (displayUnit != null)
                                    {
                                        item.DisplayUnit = displayUnit.UnitContract;
                                        item.DisplayUnitScale = displayUnit.Scale;
                                        item.DisplayUnitOffset = displayUnit.Offset;
                                        item.DisplayUnitSymbol = displayUnit.Symbol;
                                        displayUnitFound = true;
                                        break;
                                    }
                                }
                            }
                            // Without a preference, DisplayUnit stays null and scale 1 with offset
                            // 0 converts to the normal value itself.
                            if (!displayUnitFound)
                            {
                                item.DisplayUnitScale = 1.0;
                                item.DisplayUnitOffset = 0.0;
                            }

                            // Add throws on a duplicate dimensionality. The catch below then
                            // leaves the table partly filled.
                            ConversionTable.Add(dimensionality, item);
                        }
                    }
                }
            }
            catch (Exception e)    // catch all exception
            {
                Console.WriteLine(e.Message);
            }
        }

        #endregion


        private static Dimensionality GetDimensionForDeviceUnit(string deviceUnit)
        {
            Dimensionality dimension = Dimensionality.None;

            foreach (KeyValuePair<Dimensionality, ConversionTableItem> item in ConversionTable)
            {
                if (item.Value.DeviceUnit.Equals(deviceUnit))
                {
                    dimension = item.Key;
                    break;
                }
            }
            return dimension;
        }


        /// <summary>
        /// Converts Value to Normalized value based on Scale and Offset provided
        /// </summary>
        /// <param name="dblScale">Scale of unit, numerator of scale equation</param>
        /// <param name="dblOffset">Offset of unit, denominator of scale equation</param>
        /// <param name="a_value">Value to convert</param>
        /// <returns>Converted Value</returns>
        private static double ToNormal(double dblScale, double dblOffset, double a_value)
        {
            // With scale 1.8 and offset 32, a value of 100 normalises to 212.
            return a_value * dblScale + dblOffset;
        }

        /// <summary>
        /// Converts normalized value to given unit
        /// </summary>
        /// <param name="dblScale">Scale of unit, numerator of scale equation</param>
        /// <param name="dblOffset">Offset of unit, denominator of scale equation</param>
        /// <param name="a_value">Value to convert</param>
        /// <returns>Converted Value</returns>
        private static double FromNormal(double dblScale, double dblOffset, double a_value)
        {
            // A scale of 0 yields Infinity or NaN rather than an exception.
            return (a_value - dblOffset) / dblScale;
        }

        /// <summary>
        /// Converts value from one unit to another
        /// </summary>
        /// <param name="dblFromUnitScale">Given from unit scale</param>
        /// <param name="dblFromUnitOffset">Given from unit offset</param>
        /// <param name="dblToUnitScale">Given to unit scale</param>
        /// <param name="dblToUnitOffset">Given to unit offset</param>
        /// <param name="a_value">Value to convert</param>
        /// <returns>Converted value</returns>
        private static double ToUnit(double dblFromUnitScale, double dblFromUnitOffset,
            double dblToUnitScale, double dblToUnitOffset, double a_value)
        {
            // For example, from (1.8, 32) to (1, 0), a value of 100 gives 212. Converting back
            // from (1, 0) to (1.8, 32) gives 100.
            return FromNormal(dblToUnitScale, dblToUnitOffset, ToNormal(dblFromUnitScale, dblFromUnitOffset, a_value));
        }

        private static void LoadUnitSymbol(string a_UnitContract)
        {
            try
            {
                IMetadata mymeta;
                TMetadataManager.Get(a_UnitContract, out mymeta);
                if (mymeta != null)
                {
                    var evoMeta = mymeta as IEvoxMetadata;
                    if (evoMeta != null)
                    {
                        // A symbol that is not a string is cached as null, and GetSymbolForUnit
                        // then returns null rather than an empty string.
                        string symbol = ((IPropertyAttributes)evoMeta.GetChildByName("symbol")).Value as string;
                        m_cachedUnitSymbols[a_UnitContract] = symbol;
                    }
                }
            }
            catch (TOPBase.TNotFoundException)
            {
            }
        }
    }
}
