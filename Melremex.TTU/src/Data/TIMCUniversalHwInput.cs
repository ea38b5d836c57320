/*
 * Represents one universal hardware input on an expansion module and moves its settings between
 * the module's smart values and this point object. The first constructor takes the point's filter
 * from a two-character slice of a hex string in nvData. It reads the sensor type, dimensionality
 * and linear scaling from the ioDesc entry whose pointNumber equals the index in the reference
 * URI. Save builds a fresh IO description from the current point state. It then either replaces
 * the matching ioDesc entry of the configured module or appends the description at a free index.
 * ResetHwPoint asks the IMC configuration to remove this point's description.
 */
using System;
using System.Globalization;
using Functions.Utilities;
using OPSupport.App;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal class TIMCUniversalHwInput : TUC600UniversalHwInput, IIMCUniversalHwInput
    {
        private readonly THwPoints m_hwPoints;
        /// <summary>
        /// Both the nvData and the ioDesc lookups use the point index, which is the fifth non-empty
        /// segment of the reference URI. A URI with fewer segments makes the index access throw.
        /// </summary>
        public TIMCUniversalHwInput(string a_referenceUri, TSmartValue a_hwPointSV, THwPoints a_hwPoints, int a_PointType, TPointType a_pointType = TPointType.Unconfigured)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            m_hwPoints = a_hwPoints;
            // nvData
                if (a_hwPointSV.Contains("nvData"))
                {
                    var l_nvDataSmartValue = a_hwPointSV.GetSmartValue("nvData");
                    var l_configData = string.Empty;
                    // Keeps the data string of the first nvData entry whose index is 49. If no
                    // entry matches, l_configData stays empty.
                    foreach (string l_nvDataKey in l_nvDataSmartValue.ConstituantSmartValues.Keys)
                    {
                        var l_index = l_nvDataSmartValue.ConstituantSmartValues[l_nvDataKey];
                        if (l_index.ConstituantSmartValues["index"].GetValue().ToString() == "49")
                        {
                            l_configData = l_index.ConstituantSmartValues["data"].GetValue().ToString();
                            break;
                        }
                    }
                    // For a URI whose non-empty segments are a, b, c, d and 12, the point index is
                    // 12.
                    var pointIndex = int.Parse(a_referenceUri.Split(new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries)[4]); ;
                    int l_hexFilterValue = 255; // default
                    // Each point index reads two hex characters of the data string. Points 11 to
                    // 18 read offsets 0 to 14, points 5 to 10 read offsets 16 to 26, and point 19
                    // reads offset 28. Example: point 13 reads characters 4 and 5, so data
                    // starting 0A0B1E gives 1E, which is 30. Any other index keeps the default. A
                    // mapped index with a data string that is too short, including an empty one,
                    // makes Substring throw.
                    switch (pointIndex)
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

                    // A slice of FF parses to 255 and is treated like the default, so Filter keeps
                    // the value the base class gave it.
                    if (l_hexFilterValue != 255)
                    {
                        Filter = l_hexFilterValue;
                    }
                }
            // ioDesc
                if (a_hwPointSV.Contains("ioDesc"))
                {
                    var l_ioDescList = a_hwPointSV.GetSmartValue("ioDesc");
                    // An empty ioDesc list skips the point index parse and the search entirely.
                    if (l_ioDescList.ConstituantSmartValues.Count > 0)
                    {
                        var pointIndex = int.Parse(a_referenceUri.Split(new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries)[4]);
                        foreach (string l_ioDescKey in l_ioDescList.ConstituantSmartValues.Keys)
                        {
                            var l_ioDesc = l_ioDescList.ConstituantSmartValues[l_ioDescKey];
                            // The first entry whose pointNumber equals the URI's point index
                            // supplies the sensor type. It also supplies dimensionality and linear
                            // points when those keys are present; later entries are not examined.
                            if ((int)l_ioDesc.ConstituantSmartValues["pointNumber"].GetValue() == pointIndex)
                            {
                                ConnectedSensorType =
                                    (TUC600TUniversalHwType)l_ioDesc.ConstituantSmartValues["serviceToolType"].GetValue();
                                if (l_ioDesc.Contains("dimensionality"))
                                {
                                    Dimensionality = (int)l_ioDesc.ConstituantSmartValues["dimensionality"].GetValue();
                                }
                                // linear
                                if (l_ioDesc.Contains("linearPts"))
                                {
                                    LinearPointsImpl = new TLinearPoints(this,
                                        l_ioDesc.GetSmartValue("linearPts"));
                                }
                                break;
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Builds the input from the point smart value through the base constructor only, so no
        /// nvData or ioDesc parsing runs.
        /// </summary>
        public TIMCUniversalHwInput(TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.Unconfigured)
            : base(a_hwPointSV, a_hwPoints, a_pointType)
        {
        }

        public override void Refresh(TSmartValue a_hwPointSV)
        {
            // UC300 don't have this, in the future this may be the case.
            if (a_hwPointSV.Contains("ioDesc"))
            {
            }
        }

        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
        }

        /// <summary>
        /// Creates a new imcIoDescription_v1 smart value from a TIMCIODescription of this point and
        /// stores it in the ioDesc list of the configured module. Returns without writing anything
        /// when that module has no configuration entry.
        /// </summary>
        public override void Save()
        {
            var l_appIMCDeviceConfig = HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig;
            // make sure the path is correct
            var l_refUri = ReferenceUri;
            // With the /evox prefix in place, the fourth non-empty segment names the module, and
            // the config path is built as /evox/imc/config/<segment>/.
            if (!l_refUri.Contains("/evox/")) { l_refUri = "/evox" + l_refUri; }
            var l_uriTokenized = l_refUri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var l_configPath = "/evox/" + "imc/" + "config/"
                                + l_uriTokenized[3] + "/";
            var l_imcDeviceSV = l_appIMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(l_configPath);
            if (l_imcDeviceSV == null)
            {
                return;
            }
            var l_currentIMCIODescriptionInSV = new TIMCIODescription(this);
            // ioType is stored as the string form of the value that GeDefaultValue returns for the
            // description's IOType.
            var l_ioType = Functions.Utilities.Utilities_Reflection.GeDefaultValue(l_currentIMCIODescriptionInSV.IOType).ToString();
            var l_ioDescSV = l_imcDeviceSV.GetSmartValue("ioDesc");
            var l_IOSmartValue = TSmartValueFactory.CreateSmartValue("melremex:imcIoDescription_v1");
            l_IOSmartValue.ConstituantSmartValues["pointNumber"].SetValue(l_currentIMCIODescriptionInSV.PointNumber);
            l_IOSmartValue.ConstituantSmartValues["serviceToolType"].SetValue(l_currentIMCIODescriptionInSV.ServiceToolType);
            l_IOSmartValue.ConstituantSmartValues["ioType"].SetValue(l_ioType);
            l_IOSmartValue.ConstituantSmartValues["logicalID"].SetValue(l_currentIMCIODescriptionInSV.LogicalID);
            l_IOSmartValue.ConstituantSmartValues["commLossTime"].SetValue(l_currentIMCIODescriptionInSV.CommLossTime);
            l_IOSmartValue.ConstituantSmartValues["dimensionality"].
                SetValue(l_currentIMCIODescriptionInSV.Dimensionality);
            // For temperature, thermostat, None and Unconfigured sensor types, x1, x2, y1 and y2
            // are written as unconfigured. Every other type copies this point's linear points into
            // the new value. When LinearPoints is null, linearPts is left as the factory created
            // it.
            if (LinearPoints != null)
            {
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
                        ConnectedSensorType == TUC600TUniversalHwType.Unconfigured)
                {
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
                    LinearPointsImpl.SetHwConfigDataToSmartValue(l_IOSmartValue.ConstituantSmartValues["linearPts"]);
                }
            }
            // Whenever the schema includes secondaryPts, its x1, x2, y1 and y2 are marked
            // unconfigured, whatever the sensor type.
            if (l_IOSmartValue.Contains("secondaryPts"))
            {
                var l_secondaryPtsSmartvalue = l_IOSmartValue.ConstituantSmartValues["secondaryPts"];
                if (l_secondaryPtsSmartvalue != null)
                {
                    l_secondaryPtsSmartvalue.ConstituantSmartValues["x1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                    l_secondaryPtsSmartvalue.ConstituantSmartValues["x2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                    l_secondaryPtsSmartvalue.ConstituantSmartValues["y1"].State = TSmartValue.TPropertyStatus.Unconfigured;
                    l_secondaryPtsSmartvalue.ConstituantSmartValues["y2"].State = TSmartValue.TPropertyStatus.Unconfigured;
                }
            }
            string l_key = null;
            // If an existing entry has the same point number, the new description replaces it
            // under the same key. Otherwise the description is added under the index that
            // GetAvailableIndex returns.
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
                l_ioDescSV.AddSmartValue(AppIMCDeviceConfig.GetAvailableIndex(ref l_ioDescSV), l_IOSmartValue);
            }
            else
            {
                l_ioDescSV.SetSmartValue(l_key, l_IOSmartValue);
            }
        }

        public override void ResetHwPoint(string a_terminationType)
        {
            // Removes this point's description from the IMC configuration; nothing happens when
            // HardwarePoints is null.
            if (HardwarePoints != null)
            {
                HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig.RemoveDescriptionForPoint(ReferenceUri, true);
            }
        }
    }
}
