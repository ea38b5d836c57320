/*
 * Reads a point configuration file for a point device and checks it against that device. It
 * collects the file's dimensions and converts point values between those dimensions and the
 * device's, then writes the result to the device. Load must run first: it creates the
 * point-config, data-log and custom-report helpers that Convert and SaveToDevice use, and it fills
 * Dimensions and the unit converter's source and destination sets. Convert then rewrites software,
 * hardware and off-box device data in place, including some multipliers. SaveToDevice swaps the
 * loaded config into the device, sends it, then writes data logs and, for UC600 controllers with
 * an /index.html file, display settings and custom reports.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using TObjectModel;
    using TOPBase;
    using OPSupport;
    using OPSupport.App;
    using TTUFramework;
    using TObjectMgr = TObjectModel.TObjectMgr;
    using TDimension = OPSupport.TDimension;

    /// <summary>
    /// This class is used to read a point configuration file and send it to the device
    /// </summary>
    internal class TPointsConfigurationFile : IPointsConfigurationFile
    {
        /// <summary>Parent device</summary>
        private readonly TPointDevice m_ParentDevice;

        /// <summary>App point config device</summary>
        private IAppPointConfig m_AppPointConfig;

        /// <summary>App data log device</summary>
        private AppDataLog m_AppDataLog;

        /// <summary>
        /// Private member to hold AppCustomReport instance.
        /// </summary>
        private AppCustomReport m_appCustomReport;

        /// <summary>Unit converter</summary>
        private readonly IUnitConverter m_UnitConverter;

        #region  Properties

        /// <summary>
        /// Unit Converter
        /// </summary>
        public IUnitConverter UnitConverter
        {
            get
            {
                return m_UnitConverter;
            }
        }

        /// <summary>
        /// Get APP Point Configuration reference
        /// </summary>
        public IAppPointConfig AppPointConfig
        {
            get
            {
                // Null until Load runs, because Load creates a fresh instance on each call.
                return m_AppPointConfig;
            }
        }
        #endregion

        #region Protocol Members

        /// <summary>
        ///  Gets and sets the file name.
        /// </summary>
        public string PointConfigFileName { get; set; }

        /// <summary>
        /// Set by Load, either from the file's dimension list or from the default dimensions file;
        /// null before the first Load.
        /// </summary>
        public List<IDimension> Dimensions { get; internal set; }

        #endregion
        #region IPointsConfigurationFile Members

        /// <summary>
        /// Initializes a new instance for the given point device.
        /// </summary>
        /// <exception cref="ArgumentNullException">Exception if parentdevice is null</exception>
        internal TPointsConfigurationFile(TPointDevice a_PointDevice)
        {
            if (null == a_PointDevice)
            {
                throw new ArgumentNullException("a_PointDevice");
            }

            m_ParentDevice = a_PointDevice;
            m_UnitConverter = new TUnitConverter();
        }

        /// <summary>
        /// Load The File
        /// </summary>
        /// <exception cref="PointConfigFileException">Exception if failed while reading configuration file</exception>
        public void Load()
        {
            // Each Load replaces all three helpers, so data from an earlier Load is dropped;
            // Convert and SaveToDevice read these fields and need Load to have run first.
            m_AppDataLog = new AppDataLog(m_ParentDevice);
            m_AppPointConfig = new AppPointConfig(m_ParentDevice);
            m_appCustomReport = new AppCustomReport(m_ParentDevice);

            // A non-OK read becomes one of two errors: a controller-version-higher status maps to
            // TEUpgradeRequired, and any other failure maps to FILE_FORMAT_INVALID.
            TStatus lStatus = m_AppPointConfig.ReadPtConfigFromFile(PointConfigFileName);

            if (!lStatus.Equals(TStatus.OK))
            {
                if (lStatus == TStatus.CONTROLLER_VERSION_HIGHER_ERROR)
                {
                    throw new PointConfigFileException(PointConfigFileException.Errors.TEUpgradeRequired);
                }

                throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
            }

            // The device type stored in the file must equal the connected device's type, so a file
            // made for another controller type is rejected before anything else is read.
            if (!((IAppBase)m_AppPointConfig)._DeviceType.Equals(m_ParentDevice.DeviceType))
            {
                throw new PointConfigFileException(PointConfigFileException.Errors.DEVICE_TYPE_NOT_MATCHING);
            }

            // Data logs are read from the same file; they are written to the device later in
            // SaveToDevice.
            if (!m_AppDataLog.LoadDataLogsFromFile(PointConfigFileName).Equals(TStatus.OK))
            {
                throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
            }

            // The file's dimensions become the converter's source set. Over USB the destination is
            // this same list; on other connections it is the device's configured dimensions.
            TSmartData lDimensionSmartData = m_AppPointConfig.DimensionDataList;
            this.Dimensions = new List<IDimension>();
            // A missing or empty dimension list falls back to the defaults on disk. Dimensions was
            // already reset to an empty list, so it stays empty if the defaults file cannot be
            // loaded either.
            if (null != lDimensionSmartData && lDimensionSmartData.ConstituantSmartValueKeys.Count > 0)
            {
                foreach (TObjectMgr.TSmartValue DimensionSmartValue in lDimensionSmartData)
                {
                    this.Dimensions.Add(new TDimension(DimensionSmartValue));
                }
                // The file's dimensions are also pushed to the device as its absolute dimensions,
                // as the default path does.
                m_ParentDevice.SetAbsoluteDimensions(this.Dimensions);
            }
            else
            {
                LoadDefaultDimensions();
            }

            //Set the source Dimensions
            m_UnitConverter.AddToSource(this.Dimensions); 

            //Set the destination Dimensions
            if(m_ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.USB)
                m_UnitConverter.AddToDestination(this.Dimensions);
            else
                m_UnitConverter.AddToDestination(m_ParentDevice.Config.Dimensions);

            if (m_ParentDevice.DeviceType == DeviceType.UC600)
            {
                if (m_ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.USB || TControllerInfo.isFileExists(m_ParentDevice.ConnectionInfo.Address, "/index.html"))
                {
                    if (m_ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.USB)
                    {
                        // For network connections the product version is parsed with the invariant
                        // culture. A parse failure leaves d at 0, so "1.9" (1.9) and an unparsable
                        // value are both rejected, while "2.1" passes.
                        Double d = 0;
                        double.TryParse(m_ParentDevice.About.ProductVersion.Value.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d);
                        if (!(d >= 2))
                        {
                            throw new PointConfigFileException(PointConfigFileException.Errors.UNSUPPORTED_DEVICE_SW);
                        }
                    }
                    // The four reads run in order: custom reports, header point data, display
                    // settings, home page settings. The first one that does not return OK throws
                    // FILE_FORMAT_INVALID and stops the rest.
                    if (!m_appCustomReport.LoadCustomReportsFromFile(this.PointConfigFileName).Equals(TStatus.OK))
                    {
                        throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
                    }
                    if (!m_appCustomReport.LoadHeaderPointDataFromFile(this.PointConfigFileName).Equals(TStatus.OK))
                    {
                        throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
                    }
                    if (!((IUC600Device)m_ParentDevice).TD7DisplaySettings.ReadDisplaySettingsFromFile(this.PointConfigFileName).Equals(TStatus.OK))
                    {
                        throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
                    }
                    if (!((IUC600Device)m_ParentDevice).TD7DisplaySettings.ReadDisplayHomePageSettingsFromFile(this.PointConfigFileName).Equals(TStatus.OK))
                    {
                        throw new PointConfigFileException(PointConfigFileException.Errors.FILE_FORMAT_INVALID);
                    }
                }
            }
        }

        /// <summary>
        /// Reads DefaultDimensions.xml from the Dimensions folder under the startup directory. If
        /// the document cannot be loaded, LoadDoc returns null and Dimensions is left unchanged.
        /// </summary>
        public void LoadDefaultDimensions()
        {
            XmlDocument lDoc = LoadDoc(Functions.Utilities.Utilities_Directory.StartupDirectory + "\\Dimensions\\DefaultDimensions.xml");

            if (null != lDoc && null != lDoc.DocumentElement)
            {
                // The leading "//" lets the XPath match DimensionList elements at any depth, not
                // only at the root.
                XmlNodeList lNodeList = lDoc.DocumentElement.SelectNodes("//DimensionList/dimension");

                if (null != lNodeList)
                {
                    this.Dimensions = new List<IDimension>();
                    foreach (XmlNode lNode in lNodeList)
                    {
                        TObjectMgr.TSmartValue lDimension = null;
                        // Each node's inner XML is turned into bytes and decoded by TObixDecoder
                        // into a smart value, which is then wrapped as a TDimension.
                        TObixDecoder.DecodeReadRequest(new MemoryStream(TOfflineUtilities.ConverttoByteArray(lNode.InnerXml)), ref lDimension);
                        this.Dimensions.Add(new TDimension(lDimension));
                    }
                    m_ParentDevice.SetAbsoluteDimensions(this.Dimensions);
                }
            }
        }

        /// <summary>
        /// Convert the Software point and Hardware point as per the source and destination dimensions
        /// </summary>
        /// <param name="a_ConvertType">Conversion direction</param>
        /// <param name="a_BgWorker">Background worker reporting progress</param>
        /// <param name="a_DoArgs">Work arguments</param>
        /// <returns>Boolean value</returns>        
        public bool Convert(ConvertType a_ConvertType, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // Software points are converted only when present and non-empty; otherwise the step
            // counts as success. AbsoluteToDevice converts toward the destination dimensions, and
            // any other direction converts toward the source.
            TSmartData lSwPtSmartData = m_AppPointConfig.SWPointData;
            bool lResult = lSwPtSmartData != null && lSwPtSmartData.ConstituantSmartValueKeys.Count > 0 ? (a_ConvertType.Equals(ConvertType.AbsoluteToDevice) ? m_UnitConverter.ConvertToDestination(ref lSwPtSmartData) : m_UnitConverter.ConvertToSource(ref lSwPtSmartData)) : true;
            // Progress is reported as 50, then 75, then 100, or -1 once a step has failed; the
            // work result string is passed only with the first report.
            TTUFrameworkUtility.SetProgress(a_BgWorker, lResult ? 50 : -1, (string)a_DoArgs.Result);

            TSmartData lHwPtSmartData = m_AppPointConfig.HWPointData;
            // Because of the leading "lResult &&", a failed software conversion skips the hardware
            // and IMC conversions. For example, a software failure reports -1 and leaves the
            // hardware and IMC data untouched.
            lResult = lResult && (lHwPtSmartData != null && lHwPtSmartData.ConstituantSmartValueKeys.Count > 0 ? (a_ConvertType.Equals(ConvertType.AbsoluteToDevice) ? m_UnitConverter.ConvertToDestination(ref lHwPtSmartData) : m_UnitConverter.ConvertToSource(ref lHwPtSmartData)) : true);
            TTUFrameworkUtility.SetProgress(a_BgWorker, lResult ? 75 : -1);

            TSmartData lOffBoxDeviceSmartData = m_AppPointConfig.IMCDeviceConfig.IMCConfigDeviceList;
            lResult = lResult && (lOffBoxDeviceSmartData != null && lOffBoxDeviceSmartData.ConstituantSmartValueKeys.Count > 0 ? (a_ConvertType.Equals(ConvertType.AbsoluteToDevice) ? m_UnitConverter.ConvertToDestination(ref lOffBoxDeviceSmartData):
                                                                                m_UnitConverter.ConvertToSource(ref lOffBoxDeviceSmartData)) : true);

            // Multipliers are converted whatever lResult is, using the same direction.
            ConvertMultiplier(ref lSwPtSmartData, ref lHwPtSmartData, ref lOffBoxDeviceSmartData, a_ConvertType);

            TTUFrameworkUtility.SetProgress(a_BgWorker, lResult ? 100 : -1);
            return lResult;
        }

        /// <summary>
        /// Only software points carrying a multiplier are changed. Each is skipped if it has no
        /// dimensionality, or if it is NODIMENSION or BOOLEAN. ABSOLUTENOCONV is converted as
        /// ENGDELTARELPERCENT. The multiplier is converted only when the referenced hardware point
        /// has the Boolean service tool type, or the referenced IMC point has the RELAY type.
        /// </summary>
        private void ConvertMultiplier(ref TSmartData a_SwPtSmartData, ref TSmartData a_HwSmartData, ref TSmartData a_IMCSmartData, ConvertType a_ConvertType)
        {
            if (null == a_SwPtSmartData)
            {
                return;
            }
            foreach (TObjectMgr.TSmartValue smartValue_i in a_SwPtSmartData)
            {
                Dimensionality DimType = Dimensionality.NODIMENSION;
                if (smartValue_i.Contains("dimensionality"))
                {
                    DimType = (Dimensionality)(int)smartValue_i.ConstituantSmartValues["dimensionality"].GetValue();
                }
                if (!DimType.Equals(Dimensionality.NODIMENSION) && !DimType.Equals(Dimensionality.BOOLEAN))
                {
                    if (DimType.Equals(Dimensionality.ABSOLUTENOCONV))
                    {
                        DimType = Dimensionality.ENGDELTARELPERCENT;
                    }
                    if (smartValue_i.Contains("reference"))
                    {
                        string referenceKey = smartValue_i.ConstituantSmartValues["reference"].GetValue().ToString();
                        int devType;
                        bool isValidType = false;
                        if (referenceKey.Contains("/hardware/ui"))
                        {
                            devType = GetTypeFromHWSmartData(referenceKey, ref a_HwSmartData);
                            isValidType = devType.Equals((int)ReadWriteServiceToolType.Boolean);
                        }
                        else if (referenceKey.Contains("/imc/devices"))
                        {
                            devType = GetTypeFromIMCSmartData(referenceKey, ref a_IMCSmartData);
                            isValidType = devType.Equals((int)IMC_ServiceToolType.RELAY);
                        }

                        if (isValidType)
                        {
                            // Reached only for matching references, and the point must then
                            // contain a "multiplier" value holding a double, because the indexer
                            // and the cast do not check.
                            TObjectMgr.TSmartValue multiplierSmartValue = smartValue_i.ConstituantSmartValues["multiplier"];
                            double lValue = (double)multiplierSmartValue.GetValue();
                            double lConvertedValue = (a_ConvertType.Equals(ConvertType.AbsoluteToDevice) ? m_UnitConverter.ConvertToDestination(DimType, lValue) : m_UnitConverter.ConvertToSource(DimType, lValue));
                            multiplierSmartValue.SetValue(lConvertedValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the "type" of the hardware entry for the reference, or -1 when there is no entry
        /// or no type. For example, "/hardware/ui/3/value/" loses its trailing slash, its last
        /// slash is then at 14, and Substring(1, 14) gives "hardware/ui/3/", so the key is
        /// "/evox/hardware/ui/3/".
        /// </summary>
        private int GetTypeFromHWSmartData(string a_ReferenceKey, ref TSmartData a_HwSmartData)
        {
            int lType = -1;
            if (a_ReferenceKey.EndsWith("/"))
            {
                a_ReferenceKey = a_ReferenceKey.Remove(a_ReferenceKey.LastIndexOf("/"), 1);
            }
            string pointLookupKey = String.Format("{0}{1}", "/evox/", a_ReferenceKey.Substring(1, a_ReferenceKey.LastIndexOf("/")));

            if (null != a_HwSmartData && a_HwSmartData.ConstituantSmartValueKeys.Contains(pointLookupKey))
            {
                TObjectMgr.TSmartValue devData = a_HwSmartData.GetSmartValue(pointLookupKey);

                if (null != devData && devData.Contains("type"))
                {
                    lType = (int)devData.ConstituantSmartValues["type"].GetValue();
                }
            }
            return lType;
        }

        /// <summary>
        /// Expects at least four non-empty path segments with a numeric fourth one. For example,
        /// "/imc/devices/5/2/value" gives the key "/evox/imc/config/5/" and point 2. The first
        /// ioDesc entry with that pointNumber and a serviceToolType supplies the result; otherwise
        /// the method returns -1.
        /// </summary>
        private int GetTypeFromIMCSmartData(string a_ReferenceKey, ref TSmartData a_IMCSmartData)
        {
            int lType = -1;

            string[] lTokens = a_ReferenceKey.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            string devKey = String.Format("{0}{1}/", "/evox/imc/config/", lTokens[2]);
            int lPointNumber = System.Convert.ToInt32(lTokens[3]);

            if (a_IMCSmartData.ConstituantSmartValueKeys.Contains(devKey))
            {
                TObjectMgr.TSmartValue normalizedData = a_IMCSmartData.GetSmartValue(devKey);
                if (null != normalizedData && normalizedData.Contains("ioDesc"))
                {
                    foreach (TObjectMgr.TSmartValue ioDesc in normalizedData.ConstituantSmartValues["ioDesc"].ConstituantSmartValues.Values)
                    {
                        if (ioDesc.Contains("pointNumber"))
                        {
                            int lCurrentPointNum = (int)ioDesc.ConstituantSmartValues["pointNumber"].GetValue();

                            if (lPointNumber.Equals(lCurrentPointNum) && ioDesc.Contains("serviceToolType"))
                            {
                                lType = (int)ioDesc.ConstituantSmartValues["serviceToolType"].GetValue();
                                break;
                            }
                        }
                    }
                }
            }
            return lType;
        }

        /// <summary>
        /// This method sends the loaded configuration data, data logs, display settings and custom reports to the device.
        /// </summary>
        /// <returns>returns configuration data save status</returns>
        public bool SaveToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs)
        {
            // The previous config is kept so it can be restored if sending fails.
            IAppPointConfig lPreVAppPointConfig = m_ParentDevice.AppConfig;
            // SendConfigurationToDevice takes no config argument, so the loaded config is
            // installed on the device before the send.
            m_ParentDevice.SetAppConfigInstance(m_AppPointConfig);
            TStatus operationStatus;
            operationStatus = m_ParentDevice.SendConfigurationToDevice(a_BgWorker, a_DoArgs);
            if (operationStatus.Equals(TStatus.OK))
            {
                //Write Data Logs to device after the SendConfigurationToDevice() call since it resets the device before
                //sending the configuration and will remove all the trends.
                List<int> lNewDataLogs = m_AppDataLog.WriteAllLogsToDevice(a_BgWorker, a_DoArgs);
                // New data logs are registered as user-created trends only when the write returned
                // at least one.
                if (lNewDataLogs != null && lNewDataLogs.Count > 0)
                {
                    m_ParentDevice.TTUConfiguration.UpdateUserCreatedTrends(lNewDataLogs, UserAction.ADD);
                }

                // The first failed write below gives the status; the later writes still run.
                if (m_ParentDevice.DeviceType == DeviceType.UC600 && TControllerInfo.isFileExists(m_ParentDevice.ConnectionInfo.Address, "/index.html"))
                {
                    // Unlike Load, this check does not exempt USB connections. If the display
                    // settings are clear, they are re-read from the file so the write below has
                    // content.
                    if (((IUC600Device)m_ParentDevice).TD7DisplaySettings.IsClear)
                    {
                        ((IUC600Device)m_ParentDevice).TD7DisplaySettings.ReadDisplaySettingsFromFile(PointConfigFileName);
                        ((IUC600Device)m_ParentDevice).TD7DisplaySettings.ReadDisplayHomePageSettingsFromFile(PointConfigFileName);
                    }

                    operationStatus = ((IUC600Device)m_ParentDevice).TD7DisplaySettings.WriteDisplaySettings();
                    TStatus writeStatus = m_appCustomReport.WriteAllCustomReportsToDevice();
                    if (operationStatus.Equals(TStatus.OK))
                        operationStatus = writeStatus;
                    writeStatus = m_appCustomReport.WriteHeaderPointDataToDevice();
                    if (operationStatus.Equals(TStatus.OK))
                        operationStatus = writeStatus;
                }
            }
            else
            {
                // When the send fails, the device gets back its earlier config, and no data logs,
                // display settings or reports are written.
                m_ParentDevice.SetAppConfigInstance(lPreVAppPointConfig);
            }
            return operationStatus.Equals(TStatus.OK);
        }

        #endregion
        #region Helpers

        /// <summary>
        /// This is used to load XML file 
        /// </summary>
        /// <param name="l_FileName">Argument to load XML</param>
        /// <returns>returns xmldocument loaded</returns>
        /// <exception cref="ArgumentNullException">Exception if  filename is null</exception> 
        private static XmlDocument LoadDoc(string l_FileName)
        {
            // Null and empty names both throw, which LoadDefaultDimensions never triggers because
            // it always passes a built path.
            if (string.IsNullOrEmpty(l_FileName))
            {
                throw new ArgumentNullException("l_FileName");
            }

            XmlDocument lDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while
            // loading.
            lDoc.XmlResolver = null;
            try
            {
                lDoc.Load(l_FileName);
            }
            catch
            {
                // Any load failure, such as a missing file or malformed XML, gives null instead of
                // an exception, so callers must check the result.
                lDoc = null;
            }
            return lDoc;
        }
        #endregion
    }
}
