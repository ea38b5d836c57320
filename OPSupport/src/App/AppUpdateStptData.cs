/*
 * Static helpers that take a value written as report text and store it into a typed smart-value
 * property, translating display wording, time units or measurement units into the form the
 * property's contract expects. Each Update method casts the given TSmartValue to the concrete type
 * it needs, parses the string and calls SetValue only when the result differs from the current
 * value. Failures print a generic console message and return false. Enum updates share a static
 * cache of ranges keyed by contract range name. Real updates read unitTonnage, which callers set
 * beforehand when flow-per-ton units are used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using TOPBase;
using TMetadata;
using TObjectModel.TObjectMgr;
using TOPKernel;

namespace OPSupport.App
{
    /// <summary>
    /// AppUpdateStptData class contains functions which simply update the types of properties used by the chiller application.
    /// <remarks>These properties are represented by the TSmartBoolean, TSmartString, TSmartDouble and TSmartDuration classes.</remarks>
    /// </summary>
    public class AppUpdateStptData
    {
        /// <summary>
        /// Enum ranges keyed by the property's Range contract name; an entry is added only after
        /// ReadRangesFromContract succeeds, so a failed read is attempted again on the next call
        /// with that name.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, AppRange> m_enumRanges = new Dictionary<string, AppRange>();

        /// <summary>
        /// Multiplier that UpdateRealProperty applies to gpm/ton and lpm/ton report values; while
        /// it stays 0, any such value becomes 0.
        /// </summary>
        public static int unitTonnage = 0;

        /// <summary>
        /// Report unit labels compared exactly and case-sensitively with aReportUnits in
        /// UpdateRelTimeProperty.
        /// </summary>
        private const string repSeconds = "sec";
        private const string repMinutes = "minutes";
        private const string repHours = "hrs";
        private const string repHoursMinutes = "hrs:mins";
        private const string repMinutesSeconds = "mins:secs";

        /// <summary>
        /// Contracts accepted by ContractIsReltime; each ends with a slash, which is why the lookup
        /// appends one to its input before comparing.
        /// </summary>
        private static string[] reltimeContracts = new string[] {
            "melremex:LargeUC/reltime/hours_v1/",
            "melremex:LargeUC/reltime/minutes_v1/",
            "melremex:LargeUC/reltime/seconds_v1/",
            "melremex:LargeUC/reltime/hrsMins_v1/",
            "melremex:LargeUC/reltime/minsSecs_v1/"
        };

        /// <summary>
        /// Enum range name plus the report phrases and the display names they are translated to
        /// before the range lookup.
        /// </summary>
        private const string coolingHeatingUnits = "melremex:Enumeration/CoolingHeatingMode";
        private const string reportHotWater = "Hot Water";
        private const string reportChilledWater = "Chilled Water";
        private const string ucHeating = "Heating";
        private const string ucCooling = "Cooling";

        private const string waterCutout = "Evaporator Leaving Water Temp Cutout";
        private const string refrigCutout = "Low Refrigerant Temperature Cutout";

        /// <summary>
        /// Lockout range and its report-to-display name pairs.
        /// </summary>
        private const string PanelLockoutUnits = "melremex:Enumeration/NotLocked_Locked";
        private const string reportLocked = "Locked";
        private const string reportNotLoacked = "Not Locked";
        private const string ucLocked = "Locked Out";
        private const string ucNotLocked = "Not Locked Out";

        /// <summary>
        /// Staging sequence range and its report-to-display name pairs.
        /// </summary>
        private const string StagingSequenceUnits = "melremex:Enumeration/stagingsequence";
        private const string reportStaging = "Combined Start";
        private const string uStaging = "Combined";
        private const string reportBal = "Balanced Starts and Hours";
        private const string ucBal = "Balanced";

        private const string RELTIME_HOURS = "melremex:LargeUC/reltime/hours_v1/";
        private const string RELTIME_MINUTES = "melremex:LargeUC/reltime/minutes_v1/";
        private const string RELTIME_SECONDS = "melremex:LargeUC/reltime/seconds_v1/";
        private const string RELTIME_HOURS_MINUTES = "melremex:LargeUC/reltime/hrsMins_v1/";
        private const string RELTIME_MINUTES_SECONDS = "melremex:LargeUC/reltime/minsSecs_v1/";

        /// <summary>
        /// Maps a display name to its enum value string and stores it in a TSmartString. The range
        /// comes from the cache or is read from the contract via serveraddress on first use of that
        /// name. Report wording is translated first, e.g. "Hot Water" under CoolingHeatingMode
        /// becomes "Heating" before the lookup.
        /// </summary>
        public static bool UpdateEnumProperty(TSmartValue aSM, string aNewValue, string serveraddress)
        {
            string ContractUnit = aSM.InstanceMetadata.Range;
            // Without a Range contract name there is no enumeration to look up.
            if (ContractUnit == null)
                return false;

            AppRange range;
            if (m_enumRanges.ContainsKey(ContractUnit))
            {
                range = m_enumRanges[ContractUnit];
            }
            else
            {
                range = new AppRange(ContractUnit, serveraddress);
                // Only a successful read is cached; on failure nothing is stored and the call
                // returns false.
                if (range.ReadRangesFromContract() == TStatus.eSUCCESS)
                    m_enumRanges.Add(ContractUnit, range);
                else
                {
                    Console.WriteLine("Unexpected situation encountered.");
                    return false;
                }
            }

            //Modified to convert special report versions of Cooling/Heating and Locked/Not Locked to the corresponding contract version.
            if (ContractUnit.Equals(coolingHeatingUnits))
            {
                // For cooling/heating, any text other than the two report phrases is rejected,
                // whereas the lockout and staging branches pass other text unchanged to the
                // lookup.
                if (aNewValue.Equals(reportHotWater))
                    aNewValue = ucHeating;
                else if (aNewValue.Equals(reportChilledWater))
                    aNewValue = ucCooling;
                else
                {
                    Console.WriteLine("Unexpected situation encountered.");
                    return false;
                }
            }
            else if (ContractUnit.Equals(PanelLockoutUnits))
            {
                if (aNewValue.Equals(reportLocked))
                    aNewValue = ucLocked;
                else if (aNewValue.Equals(reportNotLoacked))
                    aNewValue = ucNotLocked;
            }
            //Modified to convert special report versions of Staging and Balanced to the corresponding contract version.
            else if (ContractUnit.Equals(StagingSequenceUnits))
            {
                // These are two separate ifs, but "Combined" never equals the second phrase, so at
                // most one replacement applies.
                if (aNewValue.Equals(reportStaging))
                    aNewValue = uStaging;
                if (aNewValue.Equals(reportBal))
                    aNewValue = ucBal;
            }
            // A null result means no display name in the range matched, which is treated as a
            // failure.
            string eValue = range.FindEnumValueForDisplayName(aNewValue);
            if (eValue == null)
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }

            TSmartString ss = aSM as TSmartString;
            if (ss != null)
            {
                // The comparison is an ordinal string comparison, so an identical value causes no
                // SetValue call.
                if ((string)ss.GetValue() != eValue)
                    ss.SetValue(eValue);
            }
            else
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only "true" or "false" in any casing; "TRUE" stores true, while "1" or "yes"
        /// returns false. The property must be a TSmartBoolean.
        /// </summary>
        public static bool UpdateBoolProperty(TSmartValue aSM, string aNewValue)
        {
            TSmartBoolean sb = aSM as TSmartBoolean;
            if (sb != null)
            {
                bool oldValue = (bool)sb.GetValue();
                if (aNewValue.Equals("true", StringComparison.InvariantCultureIgnoreCase) ||
                    aNewValue.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Convert.ToBoolean ignores case, matching the case-insensitive check above.
                    bool newValue = Convert.ToBoolean(aNewValue);
                    if (oldValue != newValue)
                        sb.SetValue(newValue);
                }
                else
                {
                    Console.WriteLine("Unexpected situation encountered.");
                    return false;
                }
            }
            else
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the text unchanged, writing only when it differs ordinally from the current
        /// value; fails only when the property is not a TSmartString.
        /// </summary>
        public static bool UpdateStringProperty(TSmartValue aSM, string aNewValue)
        {
            TSmartString ss = aSM as TSmartString;
            if (ss != null)
            {
                if ((string)ss.GetValue() != aNewValue)
                    ss.SetValue(aNewValue);
            }
            else
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the report value to seconds and stores it as a TimeSpan. For example, "1:30" in
        /// hrs:mins gives 1*3600 + 30*60 = 5400 seconds, the same as "90" in minutes. The
        /// property's Is contract must equal one of reltimeContracts, with or without a trailing
        /// slash.
        /// </summary>
        public static bool UpdateRelTimeProperty(TSmartValue aSM, string aNewValue, string aReportUnits)
        {
            TSmartDuration sd = aSM as TSmartDuration;
            // Only the contract is validated here; sd, the cast result, is first used when the old
            // value is read below.
            if (!ContractIsReltime(aSM.InstanceMetadata.Is))
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }

            double newSeconds = 0;
            if (aReportUnits.Equals(repHours))
                newSeconds = Convert.ToDouble(aNewValue, System.Globalization.CultureInfo.InvariantCulture) * 60 * 60;
            else if (aReportUnits.Equals(repMinutes))
                newSeconds = Convert.ToDouble(aNewValue, System.Globalization.CultureInfo.InvariantCulture) * 60;
            else if (aReportUnits.Equals(repSeconds))
                newSeconds = Convert.ToDouble(aNewValue, System.Globalization.CultureInfo.InvariantCulture);
            else if (aReportUnits.Equals(repHoursMinutes))
            {
                // Colon forms need a colon in the value; each side is parsed as Int16 with the
                // current culture.
                int index = aNewValue.IndexOf(':');
                Int16 hours = Convert.ToInt16(aNewValue.Substring(0, index));
                int mins = Convert.ToInt16(aNewValue.Substring(index + 1));
                // Minutes are not limited to 0–59: "2:75" gives 7200 + 4500 = 11700 seconds.
                newSeconds = (hours * 60 * 60) + (mins * 60);
            }
            else if (aReportUnits.Equals(repMinutesSeconds))
            {
                int index = aNewValue.IndexOf(':');
                Int16 mins = Convert.ToInt16(aNewValue.Substring(0, index));
                int secs = Convert.ToInt16(aNewValue.Substring(index + 1));
                newSeconds = (mins * 60) + (secs);
            }
            else
            {
                Console.WriteLine("Unexpected situation encountered.");
                return false;
            }
            TimeSpan newSpan = TimeSpan.FromSeconds(newSeconds);

            // Equal spans are left alone so unchanged input causes no SetValue.
            TimeSpan oldSpan = (TimeSpan)sd.GetValue();
            if (!oldSpan.Equals(newSpan))
                sd.SetValue(newSpan);
            return true;
        }

        /// <summary>
        /// Parses the number with thousands commas removed and invariant culture, so "1,234.5"
        /// becomes 1234.5. Flow-per-ton units are scaled by unitTonnage: 2.4 gpm/ton with a tonnage
        /// of 500 gives 1200. When the contract unit equals reportContract the value is stored
        /// directly; otherwise it is converted with the property's precision. It returns true
        /// whenever no exception is thrown.
        /// </summary>
        public static bool UpdateRealProperty(TSmartValue aSM, string aNewValue, string aReportUnits, string reportContract)
        {
            TSmartDouble td = aSM as TSmartDouble;
            object oldValue = td.GetValue();
            float newValue = Convert.ToSingle(aNewValue.Replace(",", ""), CultureInfo.InvariantCulture);
            string contractUnits = aSM.InstanceMetadata.Unit;
            int precision = aSM.InstanceMetadata.Precision;

            if (aReportUnits.Equals("gpm/ton") || aReportUnits.Equals("lpm/ton"))
                newValue *= unitTonnage;

            double contractMin = Convert.ToDouble(aSM.InstanceMetadata.Min, System.Globalization.CultureInfo.InvariantCulture);
            double contractMax = Convert.ToDouble(aSM.InstanceMetadata.Max, System.Globalization.CultureInfo.InvariantCulture);

            if (contractUnits.Equals(reportContract))
            {
                // The current value is compared as float, the same type as the parsed value.
                if (Convert.ToSingle(aSM.GetValue(), CultureInfo.InvariantCulture) != newValue)
                    aSM.SetValue(newValue);
            }
            else
            {
                // ConvertUnit takes the report unit first, then the contract unit, and rounds
                // according to the metadata precision.
                double convertedValue = AppUnitConversion.ConvertUnit(reportContract, contractUnits, newValue, precision);
                if (Convert.ToDouble(aSM.GetValue(), CultureInfo.InvariantCulture) != convertedValue)
                    aSM.SetValue((float)convertedValue);
            }
            return true;
        }

        public static bool UpdateIntProperty(TSmartValue aSM, string aNewValue, string aReportUnits, string reportContract)
        {
            // Commas and spaces are removed before parsing, so "12 000" and "12,000" both give
            // 12000; parsing uses the current culture.
            int newValue = Convert.ToInt32(aNewValue.Replace(",", "").Replace(" ", ""));
            string contractUnits = aSM.InstanceMetadata.Unit;

            double contractMin = Convert.ToInt32(aSM.InstanceMetadata.Min);
            double contractMax = Convert.ToInt32(aSM.InstanceMetadata.Max);

            if (contractUnits.Equals(reportContract))
            {
                if ((int)aSM.GetValue() != newValue)
                    aSM.SetValue(newValue);
            }
            else
            {
                // Conversion uses precision 0, and the cast to int drops any fraction toward zero.
                int convertedValue = (int)AppUnitConversion.ConvertUnit(reportContract, contractUnits, newValue, 0);
                if ((int)aSM.GetValue() != convertedValue)
                    aSM.SetValue(convertedValue);
            }
            return true;
        }

        /// <summary>
        /// Appends a trailing slash if absent, then requires an exact, case-sensitive match with an
        /// entry of reltimeContracts.
        /// </summary>
        private static bool ContractIsReltime(string aContract)
        {
            if (!aContract.EndsWith("/"))
                aContract += "/";
            foreach (string aString in reltimeContracts)
            {
                if (aString.Equals(aContract))
                    return true;
            }
            return false;
        }
    }
}
