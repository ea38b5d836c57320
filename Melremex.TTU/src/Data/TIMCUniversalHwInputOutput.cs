/*
 * Turns one module point's smart-value tree into the settings of a universal input/output point,
 * and writes them back. The constructor takes the point number from the fifth segment of the
 * reference URI and uses it three times: to pick a two-character filter byte from nvData entry 49,
 * to pick this point's PWM nvData entry, and to find the matching ioDesc entry for sensor type,
 * dimensionality and scaling points. Refresh repeats the ioDesc part on a newer tree and updates
 * the existing scaling objects instead of replacing them. Save goes the other way: it builds a
 * fresh ioDesc entry from a TIMCIODescription of the point and stores it in the module's config.
 * ResetHwPoint asks that same config to drop the point's description.
 */
using System;
using System.Globalization;
using Functions.Utilities;
using OPSupport.App;
using TObjectModel;
using TObjectModel.TObjectMgr;
using Functions;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Universal point that can act as input or output. It also reads PWM voltage and frequency and
    /// the secondary scaling points.
    /// </summary>
    internal class TIMCUniversalHwInputOutput : TUC600UniversalHwInputOutput, IIMCUniversalHwInputOutput
    {
        /// <summary>
        /// Only the reference URI, the points collection and the point type go to the base
        /// constructor. Everything read from a_hwPointSV is applied afterwards, so these
        /// assignments override what the base set. If the URI has fewer than five segments, or the
        /// fifth is not numeric, the constructor throws from the array index or int.Parse.
        /// </summary>
        public TIMCUniversalHwInputOutput(string a_referenceUri, TSmartValue a_hwPointSV, THwPoints a_hwPoints, int a_PointType, TPointType a_pointType = TPointType.Unconfigured)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            // nvData
            if (a_hwPointSV.Contains("nvData"))
            {
                // l_configData stays empty when no entry has index 49. l_pwmconfigData stays empty
                // for points that have no PWM entry. Both empty states are tested below, so they
                // do not cause a throw.
                var l_nvDataSmartValue = a_hwPointSV.GetSmartValue("nvData");
                var l_configData = string.Empty;
                var l_pwmconfigData = string.Empty;
                // The point number from the fifth URI segment picks which nvData entry holds this
                // point's PWM data.
                var l_pointSel = int.Parse(a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]);

                // First pass. The index is compared by its string form, so any stored value that
                // prints as "49" matches, and the first such entry wins.
                foreach (string l_nvDataKey in l_nvDataSmartValue.ConstituantSmartValues.Keys)
                {
                    var l_index = l_nvDataSmartValue.ConstituantSmartValues[l_nvDataKey];
                    if (l_index.ConstituantSmartValues["index"].GetValue().ToString() == "49")
                    {
                        l_configData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                        break;
                    }
                }

                // A second pass is needed because it stops on a different entry than the filter
                // search. For a point outside 5–10 the switch never matches, so every entry is
                // visited and l_pwmconfigData stays empty.
                foreach (string l_nvDataKey in l_nvDataSmartValue.ConstituantSmartValues.Keys) 
                {
                    var l_index = l_nvDataSmartValue.ConstituantSmartValues[l_nvDataKey];
                    var l_indexVal = l_index.ConstituantSmartValues["index"].GetValue().ToString();
                    // The switch sits inside the loop, so each entry is tested against the one
                    // index tied to this point. For example, point 7 accepts only the entry whose
                    // index is "66".
                    switch (l_pointSel)
                    {
                        // Points 5–10 map to nvData indexes 64–69. Other points get no PWM data
                        // and PWM values are left unset.
                        case 5:
                            if (l_indexVal == "64") //CSP for AO-5
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }
                            break;
                        case 6:
                            if (l_indexVal == "65") //CSP for AO-6
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }

                            break;
                        case 7:
                            if (l_indexVal == "66") //CSP for AO-7
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }

                            break;
                        case 8:
                            if (l_indexVal == "67") //CSP for AO-8
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }

                            break;
                        case 9:
                            if (l_indexVal == "68") //CSP for AO-9
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }
                            break;
                        case 10:
                            if (l_indexVal == "69") //CSP for AO-10
                            {
                                l_pwmconfigData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            }
                            break;
                    }

                    // The scan stops at the first matching entry. Once l_pwmconfigData is set,
                    // later entries are not examined.
                    if(!String.IsNullOrEmpty(l_pwmconfigData))
                    {
                        break;
                    }
                }

                // PWM data is used only if it is exactly 16 hex characters: 8 for voltage, then 8
                // for frequency. Any other length is ignored.
                if (l_pwmconfigData.Length == 16)
                {
                    //1st 4 bytes for the PWM Voltage
                    string l_pwmVoltage = l_pwmconfigData.Substring(0, 8);
                    //2nd 4 bytes for the PWM Frequency
                    string l_pwmFreq = l_pwmconfigData.Substring(8, 8);

                    PWMVoltage = Convert.ToDouble(TIMCIODescription.DecodeFloat(l_pwmVoltage), CultureInfo.InvariantCulture);
                    PWMFreqency = Convert.ToDouble(TIMCIODescription.DecodeFloat(l_pwmFreq), CultureInfo.InvariantCulture);
                    // Values below 1 are taken as kHz and shown in Hz, so 0.5 becomes 500 Hz.
                    // Values of 1 or more stay in kHz.
                    if (PWMFreqency < 1)
                    {
                        PWMFreqency = PWMFreqency * 1000;
                        PWMUnits = TPWMUnitTypes.HZ;
                    }
                    else
                    {
                        // Example: a decoded frequency of 2.5 keeps the value 2.5 with units KHZ,
                        // while 0.25 becomes 250 with units HZ.
                        PWMUnits = TPWMUnitTypes.KHZ;
                    }
                }
                // The point number is parsed again from the same URI segment, so it always equals
                // l_pointSel.
                var l_pointIndex = int.Parse(a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]); ;
                // The filter layout is the same as for inputs: 255 means none, and an empty entry
                // 49 leaves the filter unset.
                int l_hexFilterValue = 255; // default
                // Example: point 6 reads characters 18–19, and if they were "1E" the filter would
                // become 30. A non-empty entry 49 that is shorter than the offset plus two still
                // makes Substring throw ArgumentOutOfRangeException, so point 19 needs at least 30
                // characters.
                switch (string.IsNullOrEmpty(l_configData) ? 0 : l_pointIndex)
                {
                    case 11:
                        l_hexFilterValue = int.Parse(l_configData.Substring(0, 2), NumberStyles.HexNumber);
                        break;
                    case 12:
                        l_hexFilterValue = int.Parse(l_configData.Substring(2, 2), NumberStyles.HexNumber);
                        break;
                    case 13:
                        l_hexFilterValue = int.Parse(l_configData.Substring(4, 2), NumberStyles.HexNumber);
                        break;
                    case 14:
                        l_hexFilterValue = int.Parse(l_configData.Substring(6, 2), NumberStyles.HexNumber);
                        break;
                    case 15:
                        l_hexFilterValue = int.Parse(l_configData.Substring(8, 2), NumberStyles.HexNumber);
                        break;
                    case 16:
                        l_hexFilterValue = int.Parse(l_configData.Substring(10, 2), NumberStyles.HexNumber);
                        break;
                    case 17:
                        l_hexFilterValue = int.Parse(l_configData.Substring(12, 2), NumberStyles.HexNumber);
                        break;
                    case 18:
                        l_hexFilterValue = int.Parse(l_configData.Substring(14, 2), NumberStyles.HexNumber);
                        break;
                    case 5:
                        l_hexFilterValue = int.Parse(l_configData.Substring(16, 2), NumberStyles.HexNumber);
                        break;
                    case 6:
                        l_hexFilterValue = int.Parse(l_configData.Substring(18, 2), NumberStyles.HexNumber);
                        break;
                    case 7:
                        l_hexFilterValue = int.Parse(l_configData.Substring(20, 2), NumberStyles.HexNumber);
                        break;
                    case 8:
                        l_hexFilterValue = int.Parse(l_configData.Substring(22, 2), NumberStyles.HexNumber);
                        break;
                    case 9:
                        l_hexFilterValue = int.Parse(l_configData.Substring(24, 2), NumberStyles.HexNumber);
                        break;
                    case 10:
                        l_hexFilterValue = int.Parse(l_configData.Substring(26, 2), NumberStyles.HexNumber);
                        break;
                    case 19:
                        l_hexFilterValue = int.Parse(l_configData.Substring(28, 2), NumberStyles.HexNumber);
                        break;
                }
                // A parsed 255 cannot be told apart from the default. A stored 0xFF byte therefore
                // leaves Filter unassigned by this constructor.
                if (l_hexFilterValue != 255)
                {
                    Filter = l_hexFilterValue;
                }
            }
            // The ioDesc block runs whether or not nvData exists. An ioDesc list with no entries
            // leaves sensor type, dimensionality and scaling as they were.
            if (a_hwPointSV.Contains("ioDesc"))
            {
                var l_ioDescList = a_hwPointSV.GetSmartValue("ioDesc");
                if (l_ioDescList.ConstituantSmartValues.Count > 0)
                {
                    // The point number is parsed again here because this block does not depend on
                    // the nvData block having run.
                    var l_pointIndex = int.Parse(a_referenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]);
                    foreach (string l_ioDescKey in l_ioDescList.ConstituantSmartValues.Keys)
                    {
                        var l_ioDesc = l_ioDescList.ConstituantSmartValues[l_ioDescKey];
                        // Only the first entry whose pointNumber equals the URI's point number is
                        // applied. Entries for other points on the same module are skipped.
                        if ((int)l_ioDesc.ConstituantSmartValues["pointNumber"].GetValue() == l_pointIndex)
                        {
                            // ConnectedSensorType is what Save later tests to decide whether to
                            // write the linear points or mark them Unconfigured.
                            ConnectedSensorType =
                                (TUC600TUniversalHwType)l_ioDesc.ConstituantSmartValues["serviceToolType"].GetValue();
                            if (l_ioDesc.Contains("dimensionality"))
                            {
                                Dimensionality = (int)l_ioDesc.ConstituantSmartValues["dimensionality"].GetValue();
                            }
                            // Secondary control is switched on only when the stored secondary x1
                            // is configured. This read never switches it off.
                            if (l_ioDesc.Contains("secondaryPts") && l_ioDesc.ConstituantSmartValues["secondaryPts"].GetSmartValue("x1").State !=
                                    TSmartValue.TPropertyStatus.Unconfigured)
                            {
                                SecondaryControl = true;
                            }
                            // linear
                            if (l_ioDesc.Contains("linearPts"))
                            {
                                // The linear points object is created only when the entry carries
                                // linearPts; otherwise LinearPointsImpl is not assigned here.
                                // Refresh and Save both use LinearPointsImpl without creating it.
                                LinearPointsImpl = new TLinearPoints(this,
                                    l_ioDesc.GetSmartValue("linearPts"));
                            }
                            // secondary
                            if (SecondaryControl)
                            {
                                // The secondary points object exists only when SecondaryControl is
                                // true. Save and Refresh rely on it when they use it.
                                SecLinearPointsImpl = new TSecondaryPoints(this, l_ioDesc.GetSmartValue("secondaryPts"));
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This overload hands the whole smart value to the base and does no nvData or ioDesc
        /// parsing of its own. Filter, PWM and scaling values come only from what the base
        /// constructor does.
        /// </summary>
        public TIMCUniversalHwInputOutput(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.Unconfigured)
            : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
        }

        /// <summary>
        /// Same save path as the input point, but it also writes the secondary dimension, flag and
        /// points. There is no null check on the module config, so an unconfigured module throws.
        /// </summary>
        public override void Save()
        {
            // HardwarePoints and its Parentdevice chain must be non-null, or this line throws
            // NullReferenceException.
            var l_appIMCDeviceConfig = HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig;
            // make sure the path is correct
            var l_refUri = ReferenceUri;
            // Example: a reference URI "/a/b/c/d/7" lacks "/evox/", so it becomes
            // "/evox/a/b/c/d/7". That splits into evox, a, b, c, d, 7, and token 3 "c" gives the
            // config path "/evox/imc/config/c/".
            if (!l_refUri.Contains("/evox/")) { l_refUri = "/evox" + l_refUri; }
            var l_uriTokenized = l_refUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var l_configPath = "/evox/" + "imc/" + "config/"
                                + l_uriTokenized[3] + "/";
            var l_imcDeviceSV = l_appIMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(l_configPath);
            // The description object reads this point's current state. Its PointNumber is written
            // into the new entry and is also used below to find the entry to replace.
            var l_currentIMCIODescriptionInSV = new TIMCIODescription(this);
            // ioType is stored as the string form of what Utilities_Reflection.GeDefaultValue
            // returns for the description's IOType.
            var l_ioType = Functions.Utilities.Utilities_Reflection.GeDefaultValue(l_currentIMCIODescriptionInSV.IOType).ToString();
            var l_ioDescSV = l_imcDeviceSV.GetSmartValue("ioDesc");
            // The entry is built from a fresh factory value rather than copied from the stored
            // one. Fields not set below keep the factory defaults, and nothing is carried over
            // from the existing entry.
            var l_IOSmartValue = TSmartValueFactory.CreateSmartValue("melremex:imcIoDescription_v1");
            l_IOSmartValue.ConstituantSmartValues["pointNumber"].SetValue(l_currentIMCIODescriptionInSV.PointNumber);
            l_IOSmartValue.ConstituantSmartValues["serviceToolType"].SetValue(l_currentIMCIODescriptionInSV.ServiceToolType);
            l_IOSmartValue.ConstituantSmartValues["ioType"].SetValue(l_ioType);
            l_IOSmartValue.ConstituantSmartValues["logicalID"].SetValue(l_currentIMCIODescriptionInSV.LogicalID);
            l_IOSmartValue.ConstituantSmartValues["commLossTime"].SetValue(l_currentIMCIODescriptionInSV.CommLossTime);
            l_IOSmartValue.ConstituantSmartValues["dimensionality"].
                SetValue(l_currentIMCIODescriptionInSV.Dimensionality);
            // The secondary dimension is saved as 6 when secondary control is on and 0 when it is
            // off.
            if (SecondaryControl)
            {
                l_IOSmartValue.ConstituantSmartValues["secondaryDimension"].
                    SetValue(6);
            }
            else
            {
                l_IOSmartValue.ConstituantSmartValues["secondaryDimension"].
                    SetValue(0);
            }
            // When LinearPoints is null the whole block is skipped. Even the temperature and
            // unconfigured types then do not get their linearPts marked Unconfigured.
            if (LinearPoints != null)
            {
                // This list also includes TemperatureLTGWaterIntlc, which the input save does not
                // clear.
                if (ConnectedSensorType == TUC600TUniversalHwType.TemperatureOutSide ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureLTG ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureLid ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureDuct ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureWaterIntlc ||
                        ConnectedSensorType == TUC600TUniversalHwType.LowTempThermostat ||
                        ConnectedSensorType == TUC600TUniversalHwType.HighTempThermostat ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureReturn ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureSuction ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureSpace ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureWaterEntering ||
                        ConnectedSensorType == TUC600TUniversalHwType.None ||
                        ConnectedSensorType == TUC600TUniversalHwType.Unconfigured ||
                        ConnectedSensorType == TUC600TUniversalHwType.TemperatureLTGWaterIntlc)
                {
                    // Marking all four values Unconfigured instead of writing numbers saves these
                    // sensor types with no linear scale.
                    var l_linearPtsSmartvalue = l_IOSmartValue.ConstituantSmartValues["linearPts"];
                    if (l_linearPtsSmartvalue != null)
                    {
                        l_linearPtsSmartvalue.ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                        l_linearPtsSmartvalue.ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                        l_linearPtsSmartvalue.ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                        l_linearPtsSmartvalue.ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                    }
                }
                else
                {
                    // Any other sensor type copies the current linear points into the new entry's
                    // linearPts. LinearPointsImpl must be non-null here, even though only
                    // LinearPoints was checked.
                    LinearPointsImpl.SetHwConfigDataToSmartValue(l_IOSmartValue.ConstituantSmartValues["linearPts"]);
                }
                // secondaryCtrl and the secondary points are written only when LinearPoints is
                // non-null. Otherwise they keep the factory defaults.
                if (l_IOSmartValue.Contains("secondaryCtrl"))
                {
                    // secondaryCtrl is written only if the factory schema contains it.
                    // secondaryDimension above is set without that check.
                    l_IOSmartValue.ConstituantSmartValues["secondaryCtrl"].SetValue(SecondaryControl);
                }
                if (SecondaryControl)
                {
                    if (l_IOSmartValue.Contains("secondaryPts") && SecLinearPointsImpl != null)
                    {
                        // If SecondaryControl was set on a point that loaded no secondary points,
                        // SecLinearPointsImpl can be null here.
                        SecLinearPointsImpl.SetHwConfigDataToSmartValue(l_IOSmartValue.ConstituantSmartValues["secondaryPts"]);
                    }
                }
                else
                {
                    // With secondary control off, any secondary points the factory created are
                    // marked Unconfigured. On the next constructor or Refresh read, that
                    // Unconfigured x1 keeps SecondaryControl from being switched on.
                    if (l_IOSmartValue.Contains("secondaryPts"))
                    {
                        var l_linearPtsSmartvalue = l_IOSmartValue.ConstituantSmartValues["secondaryPts"];
                        if (l_linearPtsSmartvalue != null)
                        {
                            l_linearPtsSmartvalue.ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                            l_linearPtsSmartvalue.ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                            l_linearPtsSmartvalue.ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                            l_linearPtsSmartvalue.ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                        }
                    }
                }

            }
            // The first entry with the same point number is the one replaced. Any later duplicates
            // for that point are left as they are.
            string l_key = null;
            foreach (string l_configSv in l_ioDescSV.ConstituantSmartValues.Keys)
            {
                if ((int)l_ioDescSV.ConstituantSmartValues[l_configSv].ConstituantSmartValues["pointNumber"].
                    GetValue() == l_currentIMCIODescriptionInSV.PointNumber)
                {
                    l_key = l_configSv;
                    break;
                }
            }
            if (l_key == null)
            {
                // A point with no entry yet is added under the key that GetAvailableIndex returns
                // for the current list.
                l_ioDescSV.AddSmartValue(AppIMCDeviceConfig.GetAvailableIndex(ref l_ioDescSV), l_IOSmartValue);
            }
            else
            {
                // An existing entry keeps its key, and its value is swapped for the newly built
                // one.
                l_ioDescSV.SetSmartValue(l_key, l_IOSmartValue);
            }
        }

        /// <summary>
        /// Removes this point's stored description through the module config, keyed by the
        /// reference URI. If HardwarePoints is null the call does nothing.
        /// </summary>
        public override void ResetHwPoint(string a_terminationType)
        {
            if (HardwarePoints != null)
            {
                var l_imcInterface = HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig;
                l_imcInterface.RemoveDescriptionForPoint(ReferenceUri, true);

            }
        }

        /// <summary>
        /// Updates the existing scaling objects in place, creating the secondary points if missing.
        /// LinearPointsImpl must already exist if the entry has linearPts.
        /// </summary>
        public override void Refresh(TSmartValue a_hwPointSV)
        {
            // Refresh re-reads only dimensionality, the secondary flag and the scaling points. It
            // does not assign ConnectedSensorType, Filter or the PWM values. With no ioDesc, or an
            // empty list, nothing changes.
            if (a_hwPointSV.Contains("ioDesc"))
            {
                var l_ioDescList = a_hwPointSV.GetSmartValue("ioDesc");
                if (l_ioDescList.ConstituantSmartValues.Count > 0)
                {
                    // The point number comes from the ReferenceUri property here, not a
                    // constructor argument. The same fifth-segment rule applies, and a short or
                    // non-numeric URI throws the same way.
                    var l_pointIndex = int.Parse(ReferenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[4]);
                    foreach (string l_ioDescKey in l_ioDescList.ConstituantSmartValues.Keys)
                    {
                        var l_ioDesc = l_ioDescList.ConstituantSmartValues[l_ioDescKey];
                        if ((int)l_ioDesc.ConstituantSmartValues["pointNumber"].GetValue() == l_pointIndex)
                        {
                            if (l_ioDesc.Contains("dimensionality"))
                            {
                                Dimensionality = (int)l_ioDesc.ConstituantSmartValues["dimensionality"].GetValue();
                            }
                            if (l_ioDesc.Contains("secondaryPts") && l_ioDesc.ConstituantSmartValues["secondaryPts"].GetSmartValue("x1").State !=
                                    TSmartValue.TPropertyStatus.Unconfigured)
                            {
                                // As in the constructor, SecondaryControl is never cleared here,
                                // so a point that had it keeps it.
                                SecondaryControl = true;
                            }
                            // linear
                            if (l_ioDesc.Contains("linearPts"))
                            {
                                // UpdateLinearPoints changes the existing object rather than
                                // creating a new one, so the same LinearPointsImpl instance
                                // survives every refresh.
                                LinearPointsImpl.UpdateLinearPoints(
                                    l_ioDesc.GetSmartValue("linearPts"));
                            }
                            // secondary
                            if (SecondaryControl)
                            {
                                // The secondary object can be missing when this refresh has just
                                // switched SecondaryControl on. It is therefore built the first
                                // time and updated in place afterwards.
                                if (SecLinearPointsImpl == null)
                                {
                                    SecLinearPointsImpl = new TSecondaryPoints(this, l_ioDesc.GetSmartValue("secondaryPts"));
                                }
                                else
                                {
                                    SecLinearPointsImpl.UpdateSecondaryPoints(l_ioDesc.GetSmartValue("secondaryPts"));
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
