/*
 * Builds the IO description of one universal hardware input or output on an IMC device. As a side
 * effect, it writes that point's entries and four device-wide tables into the device's nvData
 * configuration. The constructor runs everything once: it parses the device and point numbers out
 * of the point's reference URI and derives the logical ID. It then finds the point type through
 * the used hardware point list and picks the IO type and any coefficient string from the connected
 * sensor type. UpdateNVDataSV writes per-point slots chosen by point number and rebuilds the
 * filter, delta-to-send, UI type and comm loss tables by scanning the device's hardware points
 * channel by channel. Floats travel as eight-digit hexadecimal text, which EncodeFloat produces
 * and DecodeFloat reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OPSupport;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal class TIMCIODescription : Melremex.TTU.Data.IMC.IIMCIODescription
    {
        /// <summary>
        /// The point this description is built from. Methods cast it with as to THardwarePointBase,
        /// IDimensionality and IUC600UniversalHwInputOutput, so a point lacking one of those types
        /// makes that cast yield null and the next member access throw NullReferenceException.
        /// </summary>
        private IUC600UniversalHwInput m_IMCPoint;

        /// <summary>
        /// This value is used for the therm-RTD coefficient string.
        /// </summary>
        private string m_thermRTDVal = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
        /// <summary>
        /// Sixteen hex digits, the width of two EncodeFloat results. PWMSettings reassigns it
        /// before returning, so this initial value never reaches the configuration. m_thermRTDVal,
        /// by contrast, keeps its 32-digit initial value whenever CreateIOParmCoefficientString
        /// returns null or is not called.
        /// </summary>
        private string m_pwmSettings = "FFFFFFFFFFFFFFFF";

        /// <summary>
        /// Gets or sets a value indicating whether [calculate IO desc comm loss value].
        /// </summary>
        /// <value>
        /// <c>true</c> if [calculate IO desc comm loss value]; otherwise, <c>false</c>.
        /// </value>
        private bool CalculateIODescCommLossValue { get; set; }

        /// <summary>
        /// Gets or sets the point number.
        /// </summary>
        /// <value>
        /// The point number.
        /// </value>
        public int PointNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the service tool.
        /// </summary>
        /// <value>
        /// The type of the service tool.
        /// </value>       
        public int ServiceToolType { get; set;}

        /// <summary>
        /// Gets or sets the type of the IO.
        /// </summary>
        /// <value>
        /// The type of the IO.
        /// </value>
        public Data.IMC.IMCIOType IOType { get; set; }

        /// <summary>
        /// Gets or sets the logical ID.
        /// </summary>
        /// <value>
        /// The logical ID.
        /// </value>
        public int LogicalID { get; set; }

        /// <summary>
        /// Gets or sets the comm loss time.
        /// </summary>
        /// <value>
        /// The comm loss time.
        /// </value>
        public int CommLossTime { get; set; }

        /// <summary>
        /// Gets or sets the dimensionality.
        /// </summary>
        /// <value>
        /// The dimensionality.
        /// </value>
        public Dimensionality Dimensionality { get; set; }

        /// <summary>
        /// Gets or sets the linear points.
        /// </summary>
        /// <value>
        /// The linear points.
        /// </value>
        public ILinearPoints LinearPoints { get; set; }

        /// <summary>
        /// Gets or sets the secondary dimension.
        /// </summary>
        /// <value>
        /// The secondary dimension.
        /// </value>
        public Dimensionality SecondaryDimension { get; set; }

        /// <summary>
        /// Gets or sets the secondary points.
        /// </summary>
        /// <value>
        /// The secondary points.
        /// </value>
        public ILinearPoints SecondaryPoints { get; set; }
       
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_IMCPoint"></param>
        public TIMCIODescription(IUC600UniversalHwInput a_IMCPoint)
        {
            // Must be set before UpdateNVData, because every helper reads the point through this
            // field.
            m_IMCPoint = a_IMCPoint;
            // All properties are computed once, here. UpdateNVData is private and called nowhere
            // else in the class, so later changes to the hardware point are not reflected in this
            // instance or in the written configuration.
            UpdateNVData();
        }

        /// <summary>
        /// Order matters here. PointNumber and LogicalID must be set before UpdateNVDataSV switches
        /// on them. PopulateNVDataInfo must also run first, because it may replace m_thermRTDVal,
        /// which UpdateNVDataSV writes, and may change the point's ConnectedSensorType, which the
        /// table builders read when they meet this point in the device list.
        /// </summary>
        private void UpdateNVData()
        {
            // Reference URIs may arrive with or without the leading /evox segment; prefixing it
            // makes the segment indexes below line up either way.
            string l_IMCReferenceURI = (m_IMCPoint as THardwarePointBase).ReferenceUri;
            if (!l_IMCReferenceURI.Contains("/evox/"))
            {
                l_IMCReferenceURI = "/evox" + l_IMCReferenceURI;
            }
            // Worked example: /imc/devices/3/12/ becomes /evox/imc/devices/3/12/, which splits
            // with empty entries removed into evox, imc, devices, 3, 12. So index 3 is the device
            // number and index 4 the point number. A URI with fewer than five segments throws
            // IndexOutOfRangeException, and a non-numeric segment makes Int32.Parse throw
            // FormatException.
            string[] l_arr = l_IMCReferenceURI.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            PointNumber = Int32.Parse(l_arr[4]);
            // Device number plus 128 forms the high byte and the point number the low byte. Device
            // 3, point 12 gives (128 + 3) * 256 + 12 = 33548, which ConvertIntToHex with X4 later
            // writes as 830C. A point number above 255 would carry into the high byte.
            LogicalID = (((128 + Int32.Parse(l_arr[3])) * 256) + PointNumber);

            // Stays the enum's zero value if no used hardware point references this point.
            TPointType l_pointType = 0;

            // Each entry pairs a point URI (key) with the hardware reference it uses (value). The
            // first entry whose resolved reference equals this point's unprefixed reference URI
            // decides the point type. string.Compare here is culture-sensitive and case-sensitive.
            foreach (KeyValuePair<string, string> l_HWPOint in (m_IMCPoint as THardwarePointBase).HardwarePoints.UsedHwPtList)
            {
                if (string.Compare(TPointUtilities.GetActualRefUri(l_HWPOint.Value), (m_IMCPoint as THardwarePointBase).ReferenceUri) == 0)
                {
                    l_pointType = TPointUtilities.GetPointTypeByUri(l_HWPOint.Key);
                    break;
                }
            }
            // Passes the sensor type read before the call; for pressure inputs PopulateNVDataInfo
            // may overwrite it on the point itself.
            PopulateNVDataInfo(l_pointType, m_IMCPoint.ConnectedSensorType);
            UpdateNVDataSV();
            // Milliseconds, computed after the nvData writes, so it does not feed into them.
            CommLossTime = GetIODescCommLossValue();
            // Read through IDimensionality, so the point must implement that interface for the
            // cast to succeed.
            Dimensionality = (Dimensionality)(m_IMCPoint as IDimensionality).Dimensionality;
        }

        /// <summary>
        /// Chooses IOType from the point type first and the connected sensor type second. For the
        /// thermistor and RTD sensor types that have coefficient sets, it also replaces
        /// m_thermRTDVal with their encoded coefficients. Point types outside the input, output,
        /// binary input and binary output groups leave IOType untouched, and ServiceToolType always
        /// starts as the sensor type's numeric value.
        /// </summary>
        private void PopulateNVDataInfo(TPointType a_pointType, TUC600TUniversalHwType a_sensorType)
        {
            // Taken from the point rather than the parameter; both hold the same value when called
            // from UpdateNVData.
            ServiceToolType = (int)(m_IMCPoint.ConnectedSensorType);

            // Input points run two independent if chains: the first handles output sensor types,
            // the second input sensor types. The second chain's final else runs whenever the
            // sensor type matched none of its branches, including after the first chain already
            // set an output IOType.
            if (a_pointType == TPointType.AnalogInput || a_pointType == TPointType.MultistateInput)
            {
                if (a_sensorType == TUC600TUniversalHwType.BinaryOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_BINARY_OUTPUT_AFQ;
                }
                else if (a_sensorType == TUC600TUniversalHwType.TriStateOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_TRISTATE_OUTPUT;
                }
                else if (a_sensorType == TUC600TUniversalHwType.AnalogOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_PROPORTIONAL_OUTPUT;
                }

                // Starts a separate chain, so an output sensor type continues past this point and
                // reaches the else at the end rather than stopping here.
                if (a_sensorType == TUC600TUniversalHwType.ThermistorInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.THERMTYPE;
                }
                else if (a_sensorType == TUC600TUniversalHwType.GPThermistorInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.GP_THERMTYPE_DYN;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionThermistorInput)
                {
                    // Unlike plain GPThermistorInput, which keeps the default coefficient string,
                    // this type also gets a coefficient set.
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.GP_THERMTYPE_DYN;
                    string l_strIoParmFactor = this.CreateIOParmCoefficientString(a_sensorType);
                    // A null result keeps the previous value of m_thermRTDVal.
                    if (l_strIoParmFactor != null)
                    {
                        m_thermRTDVal = l_strIoParmFactor;
                    }
                }
                else if (a_sensorType == TUC600TUniversalHwType.ResistiveInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.UI_RESISTIVE;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionResistiveInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.GP_RESISTIVE;
                }
                else if (a_sensorType == TUC600TUniversalHwType.VDCInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.VDC_INPUT;
                }
                else if (a_sensorType == TUC600TUniversalHwType.Thermistor1Input
                    || a_sensorType == TUC600TUniversalHwType.Thermistor2Input
                    || a_sensorType == TUC600TUniversalHwType.Thermistor3Input
                    || a_sensorType == TUC600TUniversalHwType.RTD100Input)
                {
                    // Both thermistor groups get THERMTYPE_DYN and differ only in the coefficient
                    // set CreateIOParmCoefficientString picks: 32 hex digits from four encoded
                    // floats.
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.THERMTYPE_DYN;
                    string l_strIoParmFactor = this.CreateIOParmCoefficientString(a_sensorType);
                    if (l_strIoParmFactor != null)
                    {
                        m_thermRTDVal = l_strIoParmFactor;
                    }
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionThermistor3Input
                    || a_sensorType == TUC600TUniversalHwType.ExpansionThermistor1Input
                    || a_sensorType == TUC600TUniversalHwType.ExpansionThermistor2Input
                    || a_sensorType == TUC600TUniversalHwType.RTD1KP385Input)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.THERMTYPE_DYN;
                    string l_strIoParmFactor = this.CreateIOParmCoefficientString(a_sensorType);
                    if (l_strIoParmFactor != null)
                    {
                        m_thermRTDVal = l_strIoParmFactor;
                    }
                }
                else
                {
                    // A pressure input whose sensor type matched no input branch is forced to
                    // UI_RESISTIVE with service tool type 4. That type is written back to the
                    // point itself, so later readers of ConnectedSensorType, including the UI type
                    // table built in UpdateNVDataSV, see the new value.
                    if (m_IMCPoint is IIMCPressureHwInputPoint)
                    {
                        this.IOType = Data.IMC.IMCIOType.UI_RESISTIVE;
                        this.ServiceToolType = 4;
                        m_IMCPoint.ConnectedSensorType = (TUC600TUniversalHwType)this.ServiceToolType;
                    }
                }
            }
            else if (a_pointType == TPointType.AnalogOutput || a_pointType == TPointType.MultistateOutput)
            {
                // Output points only map the three output sensor types; any other sensor type
                // leaves IOType unchanged.
                if (a_sensorType == TUC600TUniversalHwType.BinaryOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_BINARY_OUTPUT_AFQ;
                    return;
                }

                if (a_sensorType == TUC600TUniversalHwType.TriStateOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_TRISTATE_OUTPUT;
                    return;
                }

                if (a_sensorType == TUC600TUniversalHwType.AnalogOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.PWM_PROPORTIONAL_OUTPUT;
                    return;
                }
            }
            else
            {
                // Binary points ignore the sensor type entirely.
                if (a_pointType == TPointType.BinaryInput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.BINARY_INPUT;
                    return;
                }

                if (a_pointType == TPointType.BinaryOutput)
                {
                    this.IOType = Melremex.TTU.Data.IMC.IMCIOType.BINARY_OUTPUT;
                }
            }
        }

        /// <summary>
        /// Returns the per-channel delta written into the delta-to-send table. It picks the value
        /// first by the hardware point's own type, found the same way UpdateNVData finds it, then
        /// by sensor type. Example: an analog input with a ResistiveInput sensor yields 40, which
        /// DeltaToSend writes as 0028. Unlisted combinations yield 0.
        /// </summary>
        private int GetDeltaValue(IHardwarePointBase a_hwPoint, TUC600TUniversalHwType a_sensorType)
        {
            int l_deltaVal = 0;

            TPointType l_pointType = 0;

            foreach (KeyValuePair<string, string> l_HWPOint in a_hwPoint.HardwarePoints.UsedHwPtList)
            {
                if (string.Compare(TPointUtilities.GetActualRefUri(l_HWPOint.Value), a_hwPoint.ReferenceUri) == 0)
                {
                    l_pointType = TPointUtilities.GetPointTypeByUri(l_HWPOint.Key);
                    break;
                }
            }
            // Only AnalogInput is checked; MultistateInput, which PopulateNVDataInfo treats
            // alongside it, gets 0.
            if (l_pointType == TPointType.AnalogInput)
            {
                // Checked before any sensor type, so a pressure point yields 44 whatever its
                // connected sensor type.
                if (a_hwPoint is IIMCPressureHwInputPoint)
                {
                    l_deltaVal = 44;
                }
                else if (a_sensorType == TUC600TUniversalHwType.GPThermistorInput || a_sensorType == TUC600TUniversalHwType.ThermistorInput)
                {
                    l_deltaVal = 10;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ResistiveInput)
                {
                    l_deltaVal = 40;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionResistiveInput)
                {
                    l_deltaVal = 80;
                }
                else if (a_sensorType == TUC600TUniversalHwType.VDCInput)
                {
                    l_deltaVal = 1;
                }
                else if (a_sensorType == TUC600TUniversalHwType.Thermistor1Input
                    || a_sensorType == TUC600TUniversalHwType.Thermistor2Input 
                    || a_sensorType == TUC600TUniversalHwType.Thermistor3Input 
                    || a_sensorType == TUC600TUniversalHwType.RTD100Input)
                {
                    l_deltaVal = 28;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionThermistorInput
                    || a_sensorType == TUC600TUniversalHwType.ExpansionThermistor3Input
                    || a_sensorType == TUC600TUniversalHwType.ExpansionThermistor1Input 
                    || a_sensorType == TUC600TUniversalHwType.ExpansionThermistor2Input 
                    || a_sensorType == TUC600TUniversalHwType.RTD1KP385Input)
                {
                    l_deltaVal = 28;
                }

            }
            else if (l_pointType == TPointType.AnalogOutput)
            {
                // Both branches, like the default, produce 0, so every analog output entry is
                // 0000.
                if (a_sensorType == TUC600TUniversalHwType.ResistiveInput)
                {
                    l_deltaVal = 0;
                }
                else if (a_sensorType == TUC600TUniversalHwType.ExpansionResistiveInput 
                    || a_sensorType == TUC600TUniversalHwType.TriStateOutput)
                {
                    l_deltaVal = 0;
                }
            }
            else if (l_pointType == TPointType.BinaryInput)
            {
                // Binary inputs always get 1, written 0001.
                l_deltaVal = 1;
            }
            else if (l_pointType == TPointType.BinaryOutput)
            {
                l_deltaVal = 0;
            }

            return l_deltaVal;
        }

        /// <summary>
        /// Writes this point's slots and the four device-wide tables into the nvData value of the
        /// device's IMC configuration. The four tables are built before the null check, so they are
        /// computed even when no configuration exists and nothing is written.
        /// </summary>
        private void UpdateNVDataSV()
        {
            // Reached through the hardware point collection's parent device, so every description
            // of the same device writes into the same configuration.
            OPSupport.App.AppIMCDeviceConfig l_IMCConfigData = m_IMCPoint.HardwarePoints.Parentdevice.Points.AppConfig.IMCDeviceConfig;

            string l_imcReferenceUri = (m_IMCPoint as THardwarePointBase).ReferenceUri;
            if (!l_imcReferenceUri.Contains("/evox/"))
            {
                l_imcReferenceUri = "/evox" + l_imcReferenceUri;
            }
            string[] l_nvDataSVArrays = l_imcReferenceUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            // Configuration is keyed by device with a trailing slash, e.g. /evox/imc/config/3/ for
            // device 3.
            string l_fullIMCRef = "/evox/imc/config/" + l_nvDataSVArrays[3] + "/";
            TSmartValue l_IMCConfig = l_IMCConfigData.IMCConfigDeviceList.GetSmartValue(l_fullIMCRef);
            string l_filter = CreateFilterConst();
            string l_deltaToSend = CreatDeltaToSendConst();
            string l_uiType = CreateUITypeConst();
            // Built without the /evox prefix. GetCommLossConst matches it with Contains, so it
            // finds references stored either with or without that prefix.
            string l_commLossRef = "/imc/devices/" + l_nvDataSVArrays[3] + "/";
            string l_commLossConst = GetCommLossConst(l_commLossRef);

            // With no configuration for this device, nothing is written and no error is raised.
            if (l_IMCConfig == null)
            {
                return;
            }

            // Every SetConfigurationData call passes this by ref, so each works on whatever the
            // previous call left in l_nvDataSV.
            TSmartValue l_nvDataSV = l_IMCConfig.GetSmartValue("nvData");

            // Slot indexes follow the point number n. Points 11 to 18 write the logical ID to 15 +
            // 2 * (n - 11) and the coefficients to 39 + n. Points 5 to 10 write the logical ID to
            // 31 + 2 * (n - 5), the coefficients to 53 + n and PWM settings to 59 + n. Points 1 to
            // 4 write only the logical ID, to 5 + 2 * n, and point 19 to 43. Any other point
            // number writes no per-point slot; point 12, for example, writes 17 and 51.
            switch (PointNumber)
            {
                case 11:
                    // The logical ID goes out as four hex digits, e.g. 33548 as 830C, and the
                    // coefficient slot as the 32 digits in m_thermRTDVal.
                    l_IMCConfigData.SetConfigurationData("15", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(15, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("50", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(50, m_thermRTDVal));
                    break;

                case 12:
                    l_IMCConfigData.SetConfigurationData("17", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(17, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("51", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(51, m_thermRTDVal));
                    break;

                case 13:
                    l_IMCConfigData.SetConfigurationData("19", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(19, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("52", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(52, m_thermRTDVal));
                    break;

                case 14:
                    l_IMCConfigData.SetConfigurationData("21", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(21, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("53", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(53, m_thermRTDVal));
                    break;

                case 15:
                    l_IMCConfigData.SetConfigurationData("23", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(23, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("54", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(54, m_thermRTDVal));
                    break;

                case 16:
                    l_IMCConfigData.SetConfigurationData("25", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(25, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("55", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(55, m_thermRTDVal));
                    break;

                case 17:
                    l_IMCConfigData.SetConfigurationData("27", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(27, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("56", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(56, m_thermRTDVal));
                    break;

                case 18:
                    l_IMCConfigData.SetConfigurationData("29", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(29, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("57", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(57, m_thermRTDVal));
                    break;

                case 5:
                    l_IMCConfigData.SetConfigurationData("31", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(31, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("58", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(58, m_thermRTDVal));
                    // Only points 5 to 10 carry PWM settings, which PWMSettings reads through a
                    // cast to IUC600UniversalHwInputOutput.
                    l_IMCConfigData.SetConfigurationData("64", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(64, PWMSettings()));
                    break;

                case 6:
                    l_IMCConfigData.SetConfigurationData("33", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(33, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("59", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(59, m_thermRTDVal));
                    l_IMCConfigData.SetConfigurationData("65", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(65, PWMSettings()));
                    break;

                case 7:
                    l_IMCConfigData.SetConfigurationData("35", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(35, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("60", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(60, m_thermRTDVal));
                    l_IMCConfigData.SetConfigurationData("66", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(66, PWMSettings()));
                    break;

                case 8:
                    l_IMCConfigData.SetConfigurationData("37", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(37, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("61", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(61, m_thermRTDVal));
                    l_IMCConfigData.SetConfigurationData("67", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(67, PWMSettings()));
                    break;

                case 9:
                    l_IMCConfigData.SetConfigurationData("39", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(39, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("62", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(62, m_thermRTDVal));
                    l_IMCConfigData.SetConfigurationData("68", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(68, PWMSettings()));
                    break;

                case 10:
                    l_IMCConfigData.SetConfigurationData("41", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(41, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    l_IMCConfigData.SetConfigurationData("63", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(63, m_thermRTDVal));
                    l_IMCConfigData.SetConfigurationData("69", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(69, PWMSettings()));
                    break;

                case 1:
                    l_IMCConfigData.SetConfigurationData("7", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(7, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    break;

                case 2:
                    l_IMCConfigData.SetConfigurationData("9", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(9, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    break;

                case 3:
                    l_IMCConfigData.SetConfigurationData("11", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(11, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    break;

                case 4:
                    l_IMCConfigData.SetConfigurationData("13", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(13, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    break;

                case 19:
                    l_IMCConfigData.SetConfigurationData("43", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(43, OPSupport.App.AppIMCDeviceConfig.ConvertIntToHex(LogicalID, "X4")));
                    break;
            }

            //CommLossConst
            l_IMCConfigData.SetConfigurationData("46", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(46, l_commLossConst));
            //DeltaToSendConst
            l_IMCConfigData.SetConfigurationData("47", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(47, l_deltaToSend));
            //UIType Const
            l_IMCConfigData.SetConfigurationData("48", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(48, l_uiType));
            //Filter Const
            l_IMCConfigData.SetConfigurationData("49", ref l_nvDataSV, l_IMCConfigData.PopulateConfigData(49, l_filter));
        }

        /// <summary>
        /// Concatenates two hex digits of filter per channel, in the order 11 to 18, 5 to 10, then
        /// 19: fifteen channels, 30 digits. The call order fixes the table layout, so reordering
        /// these calls changes which byte belongs to which channel.
        /// </summary>
        private string CreateFilterConst()
        {
            string l_filterValue = string.Empty;

            ConstFilter(11, 18, ref l_filterValue);
            ConstFilter(5, 10, ref l_filterValue);
            ConstFilter(19, 19, ref l_filterValue);

            return l_filterValue;
        }

        /// <summary>
        /// Every table builder calls this once per channel index, so the device's point list is
        /// fetched again for each channel.
        /// </summary>
        private IList<IHardwarePointBase> GetIMCHwPTList(string a_deviceUri)
        {
            return m_IMCPoint.HardwarePoints.GetAllXM70HwPoints(a_deviceUri);
        }

        /// <summary>
        /// Appends one two-digit entry per channel index from a_startIdx through a_endIdx
        /// inclusive. A channel with no matching universal input, input-output or pressure point
        /// contributes 00. When several points match, the last one in the list wins because the
        /// loop does not break. Example: a matched point with Filter 10 appends 0A.
        /// </summary>
        private void ConstFilter(int a_startIdx, int a_endIdx, ref string a_filter)
        {
            string l_IMCReferenceURI = (m_IMCPoint as THardwarePointBase).ReferenceUri;
            if (!l_IMCReferenceURI.Contains("/evox/"))
            {
                l_IMCReferenceURI = "/evox" + l_IMCReferenceURI;
            }
            string[] l_arr = l_IMCReferenceURI.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // Device URI rebuilt with the /evox prefix; the channel URIs below are built the same
            // way for comparison with hardware point reference URIs.
            string l_deviceUri = "/evox/imc/devices/" + l_arr[3] + "/";

                for (int i = a_startIdx; i <= a_endIdx; i++)
                {
                    string l_valueURI = "/evox/imc/devices/" + l_arr[3] + "/" + i.ToString() + "/";
                    string l_filterValue = "00";
                    IList<IHardwarePointBase> l_hwPointList = GetIMCHwPTList(l_deviceUri);
                    foreach (IHardwarePointBase l_hwPoint in l_hwPointList)
                    {
                        if (l_hwPoint is IIMCUniversalHwInput || l_hwPoint is IIMCUniversalHwInputOutput || l_hwPoint is IIMCPressureHwInputPoint)
                        {
                            // Exact, case-sensitive equality, so a reference URI stored without
                            // /evox or without the trailing slash is not found and the channel
                            // keeps its default.
                            if (l_hwPoint.ReferenceUri == l_valueURI)
                            {
                                l_filterValue = (l_hwPoint as IUniversalHwInputBase).Filter.ToString("X2");
                            }
                        }
                    }
                    a_filter += l_filterValue;
                }
           
        }

        /// <summary>
        /// Same channel order as the filter table but four hex digits per channel, giving 60 digits
        /// for the fifteen channels.
        /// </summary>
        private string CreatDeltaToSendConst()
        {
            string l_deltaToSendValue = string.Empty;

            DeltaToSend(11, 18, ref l_deltaToSendValue);
            DeltaToSend(5, 10, ref l_deltaToSendValue);
            DeltaToSend(19, 19, ref l_deltaToSendValue);

            return l_deltaToSendValue;
        }

        /// <summary>
        /// Comm loss const
        /// </summary>
        /// <param name="a_baseIMCRef"></param>
        /// <returns></returns>
        private string GetCommLossConst(string a_baseIMCRef)
        {
            // Builds a 20-digit table for channels 1 to 10, two hex digits each; a channel with no
            // matching configurable used point keeps the default 11.
            string l_commLossValue = string.Empty;
            for (int i = 1; i <= 10; i++)
            {
                string l_outputValue = "11";
                // The trailing slash stops channel 1's URI, e.g. /imc/devices/3/1/, from matching
                // references under channel 10, which Contains would otherwise find inside
                // /imc/devices/3/10/.
                string l_valueURI = a_baseIMCRef + i + "/";
                foreach (KeyValuePair<string, string> HWPoint in (m_IMCPoint as THardwarePointBase).HardwarePoints.UsedHwPtList)
                {
                    // A channel takes its value from a used point whose reference is configurable
                    // and lies under the channel URI. The loop does not break, so the last such
                    // point in the list decides.
                    if (TPointUtilities.IsReferenceConfigurable(HWPoint.Value, HWPoint.Key, (m_IMCPoint as THardwarePointBase).HardwarePoints.Parentdevice)
                        && HWPoint.Value.Contains(l_valueURI))
                    {
                        IPointBase l_thePoint = (m_IMCPoint as THardwarePointBase).HardwarePoints.Parentdevice.Points.GetPoint(HWPoint.Key);
                        // Twice the point's update interval plus five seconds, capped at 255 to
                        // fit two hex digits. A 30 second interval gives 65, written 41; a 200
                        // second interval gives 405, capped and written FF. Convert.ToInt32 rounds
                        // fractional seconds to the nearest integer, ties to even.
                        int l_commLossVal = Convert.ToInt32(l_thePoint.UpdateInterval.TotalSeconds) * 2 + 5;
                        if (l_commLossVal > 255) l_commLossVal = 255;
                        l_outputValue = l_commLossVal.ToString("X2");
                    }
                }
                l_commLossValue += l_outputValue;
            }
            return l_commLossValue;
        }

        /// <summary>
        /// Gets the IO desc comm loss value.
        /// </summary>
        /// <returns></returns>
        private int GetIODescCommLossValue()
        {
            // Kept only when the calculated branch finds no matching point; otherwise one branch
            // below replaces it.
            int commLossValue = 255;
            if (this.CalculateIODescCommLossValue)
            {
                // Removes /evox so Contains matches references stored with or without that prefix.
                string cfgURI = (m_IMCPoint as THardwarePointBase).ReferenceUri.Replace(@"/evox", string.Empty);
                foreach (KeyValuePair<string, string> HWPoint in (m_IMCPoint as THardwarePointBase).HardwarePoints.UsedHwPtList)
                {
                    if (HWPoint.Value.Contains(cfgURI))
                    {
                        IPointBase thePoint = (m_IMCPoint as THardwarePointBase).HardwarePoints.Parentdevice.Points.GetPoint(HWPoint.Key);
                        // Unlike the comm loss table, this uses the update interval alone, capped
                        // at 255 seconds, and the first matching point wins because of the break.
                        commLossValue = Math.Min(Convert.ToInt32(thePoint.UpdateInterval.TotalSeconds), 255);
                        break;
                    }
                }
            }
            else
            {
                // Twice MAX_SEND_TIME plus one, in seconds.
                commLossValue = (OPSupport.App.AppIMCDeviceConfig.MAX_SEND_TIME * 2) + 1; //default value
            }
            // Seconds to milliseconds, so the 255 cap becomes 255000.
            return commLossValue * 1000; //sent in ms
        }


        /// <summary>
        /// Appends four hex digits per channel from GetDeltaValue. A channel without a match
        /// contributes 0000, and the first matching point wins because the loop breaks. Binary
        /// output points are included here, unlike in the filter and UI type tables.
        /// </summary>
        private void DeltaToSend(int a_startIdx, int a_endIdx, ref string a_filter)
        {
            string l_IMCReferenceURI = (m_IMCPoint as THardwarePointBase).ReferenceUri;
            if (!l_IMCReferenceURI.Contains("/evox/"))
            {
                l_IMCReferenceURI = "/evox" + l_IMCReferenceURI;
            }
            string[] l_arr = l_IMCReferenceURI.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string l_deviceUri = "/evox/imc/devices/" + l_arr[3] + "/";

                for (int i = a_startIdx; i <= a_endIdx; i++)
                {
                    string l_valueURI = "/evox/imc/devices/" + l_arr[3] + "/" + i.ToString() + "/";
                    int l_deltaValue = 0;
                    IList<IHardwarePointBase> l_hwPointList = GetIMCHwPTList(l_deviceUri);
                    foreach (IHardwarePointBase l_hwPoint in l_hwPointList)
                    {
                        if (l_hwPoint is IIMCUniversalHwInput || l_hwPoint is IIMCUniversalHwInputOutput || l_hwPoint is IIMCPressureHwInputPoint || l_hwPoint is IIMCBinaryHwOutputPoint)
                        {
                            if (l_hwPoint.ReferenceUri == l_valueURI)
                            {
                                IUC600UniversalHwInput l_IMCUniversalInput = l_hwPoint as IUC600UniversalHwInput;
                                // ConnectedSensorType is read through an as-cast to
                                // IUC600UniversalHwInput, so the matched point must implement it
                                // for this read to succeed.
                                l_deltaValue = GetDeltaValue(l_hwPoint, l_IMCUniversalInput.ConnectedSensorType);
                                break;
                            }
                        }
                    }
                    a_filter += l_deltaValue.ToString("X4");
                }
        }

        /// <summary>
        /// Covers only channels 11 to 18 and 5 to 10, not 19, so this table holds fourteen
        /// two-digit entries, 28 digits.
        /// </summary>
        private string CreateUITypeConst()
        {
            string l_UITypeValue = string.Empty;

            UITypeConst(11, 18, ref l_UITypeValue);
            UITypeConst(5, 10, ref l_UITypeValue);

            return l_UITypeValue;
        }

        /// <summary>
        /// A channel with no matching point contributes 255, written FF. Otherwise its sensor type
        /// is written, with each thermistor group collapsed to one device value. When several
        /// points match, the last wins.
        /// </summary>
        private void UITypeConst(int a_startIdx, int a_endIdx, ref string a_filter)
        {
            string l_IMCReferenceURI = (m_IMCPoint as THardwarePointBase).ReferenceUri;
            if (!l_IMCReferenceURI.Contains("/evox/"))
            {
                l_IMCReferenceURI = "/evox" + l_IMCReferenceURI;
            }
            string[] l_arr = l_IMCReferenceURI.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string l_deviceUri = "/evox/imc/devices/" + l_arr[3] + "/";
                
                for (int i = a_startIdx; i <= a_endIdx; i++)
                {
                    string l_valueURI = "/evox/imc/devices/" + l_arr[3] + "/" + i.ToString() + "/";
                    int l_UITypeVal = 255;

                    IList<IHardwarePointBase> l_hwPointList = GetIMCHwPTList(l_deviceUri);
                    foreach (IHardwarePointBase l_hwPoint in l_hwPointList)
                    {
                        if (l_hwPoint is IIMCUniversalHwInput || l_hwPoint is IIMCUniversalHwInputOutput || l_hwPoint is IIMCPressureHwInputPoint)
                        {
                            if (l_hwPoint.ReferenceUri == l_valueURI)
                            {
                                IUC600UniversalHwInput l_IMCUniversalInput = l_hwPoint as IUC600UniversalHwInput;
                                if (l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.Thermistor1Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.Thermistor2Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.Thermistor3Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.RTD100Input)
                                {
                                    // Thermistor1 to 3 and RTD100 all report the device value of
                                    // Thermistor1Input; their differing coefficient strings are
                                    // written separately in the per-point coefficient slots.
                                    l_UITypeVal = Convert.ToInt16(TU600UniversalHwTypeDeviceValue.Thermistor1Input);
                                }
                                else if (l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.ExpansionThermistor1Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.ExpansionThermistor2Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.ExpansionThermistor3Input
                                    || l_IMCUniversalInput.ConnectedSensorType == TUC600TUniversalHwType.RTD1KP385Input)
                                {
                                    // ExpansionThermistorInput is not in this group and falls
                                    // through to its plain enum value below.
                                    l_UITypeVal = Convert.ToInt16(TU600UniversalHwTypeDeviceValue.RTD1KPlatinum1Input);
                                }
                                else
                                    l_UITypeVal = Convert.ToInt16(l_IMCUniversalInput.ConnectedSensorType);
                            }
                        }
                    }
                    // X2 pads to at least two uppercase digits, e.g. 5 to 05 and 255 to FF.
                    a_filter += l_UITypeVal.ToString("X2");
                }
        }

        /// <summary>
        /// Returns 16 hex digits: the encoded PWM voltage followed by the encoded frequency. A
        /// frequency in Hz is divided by 1000 first, so 500 Hz is sent as 0.5; other units pass
        /// through unchanged.
        /// </summary>
        private string PWMSettings()
        {
            IUC600UniversalHwInputOutput l_IMCUniversalOutputSV = this.m_IMCPoint as IUC600UniversalHwInputOutput;
            // The as-cast yields null for a point that is not IUC600UniversalHwInputOutput, and
            // this property read then throws NullReferenceException.
            double localFreq = l_IMCUniversalOutputSV.PWMFreqency;

            if (l_IMCUniversalOutputSV.PWMUnits == TPWMUnitTypes.Hz)
                localFreq = localFreq / 1000;
            // Both values are narrowed from double to float before encoding, so precision beyond
            // single precision is lost.
            m_pwmSettings = EncodeFloat((float)l_IMCUniversalOutputSV.PWMVoltage) + EncodeFloat((float)localFreq);

            return m_pwmSettings;
        }

        /// <summary>
        /// Creates the IO parameter coefficient string.
        /// </summary>
        /// <param name="inputType">Type of the input.</param>
        private string CreateIOParmCoefficientString(TUC600TUniversalHwType inputType)
        {
            // Returns 32 hex digits, four encoded floats in the order listed, for the nine sensor
            // types in the switch. Any other type gets null, which tells callers to keep
            // m_thermRTDVal.
            string l_IOParmFactor = null;

            switch (inputType)
            {
                case TUC600TUniversalHwType.Thermistor1Input:
                    l_IOParmFactor = EncodeFloat(-252.58974f) +
                                     EncodeFloat(0.24378587f) +
                                     EncodeFloat(0.00000777577f) +
                                     EncodeFloat(0.00000000103133f);
                    break;

                case TUC600TUniversalHwType.Thermistor2Input:
                    l_IOParmFactor = EncodeFloat(-246.92f) +
                                     EncodeFloat(0.2388036f) +
                                     EncodeFloat(0.000007325216f) +
                                     EncodeFloat(0.0000000007939576f);
                    break;

                case TUC600TUniversalHwType.Thermistor3Input:
                    l_IOParmFactor = EncodeFloat(-201.4267f) +
                                     EncodeFloat(0.2386012f) +
                                     EncodeFloat(-0.00004101275f) +
                                     EncodeFloat(0.000000003711655f);
                    break;

                case TUC600TUniversalHwType.RTD100Input:
                    l_IOParmFactor = EncodeFloat(-368.6024f) +
                                     EncodeFloat(0.5717034f) +
                                     EncodeFloat(-0.0002288178f) +
                                     EncodeFloat(0.00000004685113f);
                    break;

                // The expansion sets and RTD1KP385 use a zero third coefficient, which still
                // encodes to eight digits, 00000000, keeping the string 32 digits long.
                case TUC600TUniversalHwType.ExpansionThermistorInput:
                    l_IOParmFactor = EncodeFloat(0.0011269884f) +
                                     EncodeFloat(0.0002344484f) +
                                     EncodeFloat(0.0f) +
                                     EncodeFloat(0.00000008662093f);
                    break;

                case TUC600TUniversalHwType.ExpansionThermistor1Input:
                    l_IOParmFactor = EncodeFloat(0.0014703247f) +
                                     EncodeFloat(0.00023786415f) +
                                     EncodeFloat(0.0f) +
                                     EncodeFloat(0.00000010321608f);
                    break;

                case TUC600TUniversalHwType.ExpansionThermistor3Input:
                    l_IOParmFactor = EncodeFloat(0.0006115073f) +
                                     EncodeFloat(0.00022841683f) +
                                     EncodeFloat(0.0f) +
                                     EncodeFloat(0.00000007389425f);
                    break;

                case TUC600TUniversalHwType.ExpansionThermistor2Input:
                    l_IOParmFactor = EncodeFloat(0.0011523818f) +
                                     EncodeFloat(0.00021311823f) +
                                     EncodeFloat(0.0f) +
                                     EncodeFloat(0.00000009370805f);
                    break;

                case TUC600TUniversalHwType.RTD1KP385Input: //PT.385
                    l_IOParmFactor = EncodeFloat(0.001030891f) +
                                     EncodeFloat(0.00023886f) +
                                     EncodeFloat(0.0f) +
                                     EncodeFloat(0.000000157542f);
                    break;
            }

            return l_IOParmFactor;
        }

        /// <summary>
        /// Encodes the float.
        /// </summary>
        /// <param name="flt">The FLT.</param>
        private string EncodeFloat(float flt)
        {
            // BitConverter.GetBytes uses the host's byte order, so reading indexes 3 down to 0
            // puts the most significant byte first on a little-endian host. Example: 1.0f gives
            // bytes 00 00 80 3F and the string 3F800000; 0.5f gives 3F000000.
            byte[] bytes = BitConverter.GetBytes(flt);
            return bytes[3].ToString("X2") + bytes[2].ToString("X2") + bytes[1].ToString("X2") + bytes[0].ToString("X2");
        }

        /// <summary>
        /// Decodes the float.
        /// </summary>
        /// <param name="l_hexStr">The l_hex STR.</param>
        public static float DecodeFloat(string l_hexStr)
        {
            // Reverses EncodeFloat: the first hex pair fills bytes[3], so 3F800000 decodes to
            // 1.0f. A shorter string leaves the low bytes zero, so 3F80 also gives 1.0f. More than
            // four pairs drive the index below zero and throw IndexOutOfRangeException, and a
            // non-hex pair makes int.Parse throw FormatException.
            byte[] bytes = new byte[4];
            var l_hexStrList = Split(l_hexStr, 2);
            int i = 3;
            foreach (var l_item in l_hexStrList)
            {
                int value = int.Parse(l_item, System.Globalization.NumberStyles.HexNumber);
                bytes[i] = Convert.ToByte(value);
                i--;
            }
            float flt = BitConverter.ToSingle(bytes, 0);
            return flt;
        }

        /// <summary>
        /// Splits the specified string.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <param name="chunkSize">Size of the chunk.</param>
        private static IEnumerable<string> Split(string str, int chunkSize)
        {
            // Takes Length / chunkSize whole chunks, so a trailing odd character is dropped: ABC
            // yields only AB. The query is lazy and runs when DecodeFloat enumerates it.
            return Enumerable.Range(0, str.Length / chunkSize)
                .Select(i => str.Substring(i * chunkSize, chunkSize));
        }
    }
}
