/*
 * Reads a saved points configuration XML file into in-memory collections: software points,
 * hardware points, IMC devices, data logs and dimensions. It also locates the config and role
 * files that sit beside a given file, reads URIs from the controller and applies point edits.
 * PopulateSmartDataFromFile does the full load in a fixed order: controller type, then software
 * points (which fill m_hardwareList and m_usedHwPtList), then hardware points (which add triac
 * mappings to m_usedHwPtList without replacing existing keys), then IMC devices, data logs and
 * dimensions. Each XML element's inner XML is decoded into a TSmartValue by TObixDecoder and
 * stored under its href or name. The smaller Populate...FromFile methods each repeat one of those
 * sections on its own, mostly returning status codes where the full load throws
 * TPointConfigExceptions. Controller-side reads and operations go through AppObjectRead and
 * AppOperation using the class's ServerAddress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Xml;
using OPSupport.Exceptions;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;
using System.Linq;

namespace OPSupport.App
{
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        /// <summary>
        /// Extension, without the dot, of the points config file that sits beside a .bc, .tgp2 or
        /// .xml file; FindPtConfigFileForTGP appends it after the dot it keeps, so site.tgp2
        /// becomes site.xml.
        /// </summary>
        private static readonly string POINT_FILE_EXT = "xml";
        /// <summary>
        /// Extension, without the dot, of the role file that sits beside a points config;
        /// FindRoleFileForPtConfig turns site.xml into site.role.
        /// </summary>
        private static readonly string ROLE_FILE_EXT = "role";

        /// <summary>
        /// This method read the Point Config (XML) Fileand fills the collection in class.
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <param name="l_swPtData">Software point data</param>
        /// <param name="l_hwPtData">Hardware point data</param>
        /// <param name="l_dataLogData">Datalog data</param>
        /// <param name="l_dimensions">List of dimensions</param>
        /// <returns>Returns status of the operation.</returns>
        /// <see cref="TStatusCodes" />
        TStatus PopulateSmartDataFromFile(string ptConfigFileName, ref TSmartData l_swPtData,
                                                 ref TSmartData l_hwPtData, ref TSmartData l_dataLogData, List<TDimension> l_dimensions)
        {
            // A missing file is reported as a status, while every later failure, including a bad
            // load, is wrapped in TPointConfigExceptions. The ref collections are cleared section
            // by section, so an early return or throw can leave some of them already cleared and
            // others untouched.
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };


            // XmlResolver is null, so the loader has no resolver for external resources named in
            // the file. Any load error, such as malformed XML, is rethrown with the method name in
            // the message.
            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in Point config file load! ", ex);
            }

            //To Find out controller type
            m_ControllerType = DeviceType.UC400;
            // The controller type defaults to DeviceType.UC400 and keeps that value when the file
            // has no ControllerInfo node or an empty ControllerType. A name that Enum.Parse does
            // not know, or a ControllerInfo without a ControllerType child, throws and is wrapped
            // as a control type load failure.
            try
            {
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNode ctlnode =
                        xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/ControllerInfo");
                    if (ctlnode != null)
                    {
                        string cttype = ctlnode.SelectSingleNode("ControllerType").InnerText;

                        if (!String.IsNullOrEmpty(cttype))
                        {
                            // Surrounding whitespace is removed before parsing, so " UC400 " still
                            // parses; the match on the name is case-sensitive.
                            m_ControllerType = (DeviceType)Enum.Parse(typeof(DeviceType), cttype.Trim());

                            // A stored Undefined value is mapped back to the default, so
                            // m_ControllerType is never Undefined after this method;
                            // PopulateCtlInfoFromFile does not apply this mapping.
                            if (m_ControllerType == DeviceType.Undefined)
                            {
                                //To handle configs saved from earlier version, since m_ControllerType cannot
                                //be undefined.
                                m_ControllerType = DeviceType.UC400;
                            }
                        }
                     }

                    // _DeviceType mirrors the parsed type and is copied into the IMC device config
                    // further down, so this section must run before the IMC section.
                    _DeviceType = m_ControllerType;
                }
                   
            }
            catch (Exception ex)
            {

                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception Control Type Load! ", ex);
            }

            //Reads the S/W points config using OBIX split
            l_swPtData.ClearContents();
            try
            {
                // The IMC device config object is created here when missing, so the IMC section
                // below always has an instance to update.
                if (m_appIMCDeviceConfig == null)
                {
                    m_appIMCDeviceConfig = new AppIMCDeviceConfig();
                }

                // The SoftwarePoints element is required. Without it the method returns
                // C_OP_SUPPORT_INVALID_FILE after l_swPtData was cleared but before the hardware,
                // IMC, data log and dimension collections are touched.
                if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/SoftwarePoints") == null)
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE;
                }
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNodeList swPoints = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/SoftwarePoints/point");
                    // Both lists are rebuilt from scratch on every load: m_hardwareList collects
                    // each non-blank reference, and m_usedHwPtList maps normalized software point
                    // hrefs to their references.
                    m_hardwareList.Clear();
                    m_usedHwPtList.Clear();
                    if (swPoints != null)
                    {
                        bool isR410Controller = false;
                        // The version check runs only for a connected device of type UC400. With
                        // no device, another type or an offline connection, isR410Controller stays
                        // false and no outSelect restriction applies.
                        if (_TDevice != null && _TDevice.DeviceType == DeviceType.UC400 && _TDevice.ConnectionInfo.ConnectionType != ConnectionType.Offline)
                        {
                            try
                            {
                                //Check the application software version to detect an R410 controller
                                TAbout.AboutSoftware outputService = _TDevice.About.ApplicationSoftware;
                                TAbout.AboutItem serviceVersion = outputService.Version;
                                // The version text is parsed with the invariant culture and
                                // truncated toward zero, so "3.9" gives 3 and sets the flag, while
                                // "4.0" gives 4 and leaves it false. A lookup or parse failure is
                                // only logged, so the flag stays false and the load goes on.
                                isR410Controller = (int)Double.Parse(serviceVersion.Value.ToString(), CultureInfo.InvariantCulture) < 4;
                            }
                            catch (Exception ex)
                            {
                                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
                            }
                        }

                        foreach (XmlNode point in swPoints)
                        {
                            // The point's inner XML is used twice: CreateSmartValueFromXml builds
                            // the initial value, and DecodeReadRequest then fills that same value
                            // by reference from the text converted to bytes.
                            string smartValueXmlString = point.InnerXml;

                            var localSmartValue = TObixServices.CreateSmartValueFromXml(smartValueXmlString);
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(smartValueXmlString)),
                                  ref localSmartValue);
                            //store the href into SmartValueCollection
                            string href = point.Attributes["href"].Value; // BIX 1.1 format
                            // The check runs on the href as written, before the trailing slash is
                            // added. A point whose index is over the limit for its type, or whose
                            // type or index cannot be resolved, stops the load with
                            // C_OP_SUPPORT_PT_MAX_LIMIT_EXCEEDED and leaves l_swPtData partly
                            // filled.
                            if (!CheckForMaxPointIndex(href))
                            {
                                return TStatus.C_OP_SUPPORT_PT_MAX_LIMIT_EXCEEDED;
                            }

                            //checking the reference value.
                            string referencepath = String.Empty;
                            if (localSmartValue.ConstituantSmartValues.Contains("reference"))
                            {
                                referencepath = localSmartValue.ConstituantSmartValues["reference"].GetValue().ToString();
                                // Blank references are ignored. A non-blank one goes into
                                // m_hardwareList in its original form, so "/hardware/ai/2" is
                                // listed as written but is stored in the smart value and in
                                // m_usedHwPtList as "/hardware/ai/2/".
                                if (referencepath.Trim().Length > 0)
                                {
                                    m_hardwareList.Add(referencepath);

                                    if (!referencepath.EndsWith("/")) // For R211 SW Point config compatibility
                                    {
                                        // Both the smart value and the local copy get the slash,
                                        // so m_usedHwPtList records the same normalized reference
                                        // that the point itself now holds.
                                        localSmartValue.ConstituantSmartValues["reference"].SetValue(referencepath + "/");
                                        referencepath += "/";
                                    }
                                }
                            }

                            // With the flag set, any reference into /hardware/outSelect ends the
                            // load with the same C_OP_SUPPORT_PT_MAX_LIMIT_EXCEEDED status used
                            // for an out-of-range index. This check sees the reference after slash
                            // normalization.
                            if (isR410Controller)
                            {   
                                //For R410 controller --> Point outSelect is not supported.
                                if (referencepath.Contains("/hardware/outSelect"))
                                {
                                    return TStatus.C_OP_SUPPORT_PT_MAX_LIMIT_EXCEEDED;
                                }
                            }

                            // A point saved without a value member gets one from
                            // GetSmartValueForPointValue, built from the href before it is
                            // normalized, so every stored software point carries a value member.
                            if (!localSmartValue.ConstituantSmartValues.Contains("value")) //for R211 controller backward compatibility
                            {
                                localSmartValue.AddSmartValue("value", GetSmartValueForPointValue(href));
                            }

                            // Hrefs are keyed with a trailing slash: "/x/av/3" and "/x/av/3/" in
                            // the file both end up under "/x/av/3/" in l_swPtData and
                            // m_usedHwPtList.
                            if (!href.EndsWith("/"))
                            {
                                href += "/";
                            }
                       
                            l_swPtData.AddSmartValue(href, localSmartValue);
                            // Only points that reference hardware get an entry in m_usedHwPtList.
                            // These entries exist before the hardware section runs, and that
                            // section adds a triac mapping only when its key is not already
                            // present.
                            if (!string.IsNullOrEmpty(referencepath))
                            {
                                m_usedHwPtList.Add(href, referencepath);
                            }
                        }
                    }
                }
            }
             
            catch (Exception ex)
            {
               // Any failure in the software point section, including a missing href or a decode
               // error, surfaces as one wrapped exception. Lists already cleared or partly filled
               // are not restored.
               throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in S/W Point Load ! ", ex);
            }

            //Reads the H/W points config using OBIX split
            l_hwPtData.ClearContents();
            try
            {
                if (xmlDoc.DocumentElement != null)
                {
                    // Hardware points are decoded into a fresh value from their inner XML alone.
                    // They are stored under their href exactly as written, with no trailing slash
                    // added, unlike software points.
                    XmlNodeList hwPoints = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/HardwarePoints/point");
                    if (hwPoints != null)
                    {
                        foreach (XmlNode point in hwPoints)
                        {
                            TSmartValue localSmartValue = null;
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(point.InnerXml)),
                                  ref localSmartValue);
                            l_hwPtData.AddSmartValue(point.Attributes["href"].Value, localSmartValue);//store the href into SmartValueCollection

                            //Store the triac setting to update the existing incTriac and decTriac.
                            string href = point.Attributes["href"].Value;
                            if (!String.IsNullOrEmpty(href))
                            {
                                // Only hrefs containing modTri get extra mappings: each positive
                                // incTriac or decTriac number i is recorded as a used binary
                                // output. For href "/hardware/modTri/1/" with incTriac 3, the key
                                // "/hardware/modTri/1/incTriac/" maps to
                                // "/hardware/bo/3/binaryValue/". A number of 0 or less adds
                                // nothing.
                                if (href.Contains("modTri"))
                                {
                                     
                                    if (localSmartValue.ConstituantSmartValues.Contains("incTriac"))
                                    {
                                        int i = (int)localSmartValue.ConstituantSmartValues["incTriac"].GetValue();
                                        if (i > 0)
                                        {
                                            string incPath = String.Format("/hardware/bo/{0}/binaryValue/", i);
                                            string ptMapIndex = String.Format("{0}incTriac/", href);

                                            // An existing key is kept, so a mapping already
                                            // recorded under the same triac key is neither
                                            // overwritten nor added twice.
                                            if ((incPath.Trim().Length > 0) && (!m_usedHwPtList.ContainsKey(ptMapIndex)))
                                            {
                                                m_usedHwPtList.Add(ptMapIndex, incPath);
                                            }
                                        }
                                    }

                                    if (localSmartValue.ConstituantSmartValues.Contains("decTriac"))
                                    {
                                        int i = (int)localSmartValue.ConstituantSmartValues["decTriac"].GetValue();
                                        if (i > 0)
                                        {
                                            string decPath = String.Format("/hardware/bo/{0}/binaryValue/", i);
                                            string ptMapIndex = String.Format("{0}decTriac/", href);

                                            if ((decPath.Trim().Length > 0) && (!m_usedHwPtList.ContainsKey(ptMapIndex)))
                                            {
                                                m_usedHwPtList.Add(ptMapIndex, decPath);
                                            }
                                        }
                                    }

                                 }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in H/W points Load! ", ex);
            }

            try
            {
                // The IMC config takes ServerAddress only when one is set, so an empty address
                // leaves its previous address in place. _DeviceType is copied every time from the
                // controller section above.
                if (!string.IsNullOrEmpty(ServerAddress))
                {
                    m_appIMCDeviceConfig.ServerAddress = ServerAddress;
                }
                m_appIMCDeviceConfig._DeviceType = _DeviceType;
                // The IMC section is optional. When present, each device is decoded like a
                // software point and passed to UpdateIMCDeviceConfig with its href as written;
                // unlike PopulateIMCDeviceDetailsFromFile, nothing here clears IMCConfigDeviceList
                // first.
                if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/IMCDeviceConfig") != null)
                {
                    XmlNodeList imcDevice = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/IMCDeviceConfig/device");
                    if (imcDevice != null)
                    {
                        foreach (XmlNode device in imcDevice)
                        {
                            string smartValueXmlString = device.InnerXml;

                            var localSmartValue = TObixServices.CreateSmartValueFromXml(smartValueXmlString);
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(smartValueXmlString)),
                                  ref localSmartValue);
                            string href = device.Attributes["href"].Value; // BIX 1.1 format
                            m_appIMCDeviceConfig.UpdateIMCDeviceConfig(href, localSmartValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in IMC Device Load! ", ex);
            }

            //Reads the Data log config using OBIX split
            try
            {
                // Data logs are keyed by name, not href: the first str child of the log's obj
                // element whose name attribute is "name" supplies the key from its val attribute.
                // A log with no such child is decoded but not stored, and a log with no obj child
                // throws.
                l_dataLogData.ClearContents();
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNodeList dataLogNodeList = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/DataLogs/datalog");
                    if (dataLogNodeList != null)
                    {
                        foreach (XmlNode logElement in dataLogNodeList)
                        {
                            TSmartValue dataLogElement = null;
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(logElement.InnerXml)),
                                                          ref dataLogElement);

                            //use name as key rather than href
                            XmlNodeList dataLogItem = logElement.SelectSingleNode("obj").SelectNodes("str");
                            foreach (XmlNode datalogAttribute in dataLogItem)
                            {
                                if (datalogAttribute.Attributes["name"].Value == "name")
                                {
                                    l_dataLogData.AddSmartValue(datalogAttribute.Attributes["val"].Value.ToString(),
                                                                dataLogElement); //store the href into SmartValueCollection
                                    break;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in Datalog Load! ", ex);
            }

            //Reads the Dimension config using OBIX split
            try
            {
                // Both the class's m_DimensionsData and the caller's l_dimensions are emptied
                // before reading, so afterwards they reflect only this file.
                m_DimensionsData.ClearContents();
                l_dimensions.Clear();
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNodeList dimensions =
                        xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/DimensionList/dimension");
                    if (dimensions != null)
                    {
                        foreach (XmlNode dimension in dimensions)
                        {
                            TSmartValue localSmartValue = null;
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(dimension.InnerXml)),
                                  ref localSmartValue);
                            // When the decoded metadata has no href, the element's href attribute
                            // is written into it, so the value's own metadata matches the key it
                            // is stored under in m_DimensionsData.
                            if (String.IsNullOrEmpty(((TMetadata.IPropertyAttributes)localSmartValue.InstanceMetadata).Href))
                            {
                                ((TMetadata.IPropertyAttributes)localSmartValue.InstanceMetadata).Href = dimension.Attributes["href"].Value;
                            }

                            var dim = new TDimension(localSmartValue);
                            // l_dimensions keeps one TDimension per dimensionality, the first one
                            // met in file order, while m_DimensionsData still receives every
                            // dimension element.
                            if (FindDimension(l_dimensions, dim.Dimensionality) == null)
                            {
                                l_dimensions.Add(dim);  //store the href into SmartValueCollection
                            }
                            m_DimensionsData.AddSmartValue(dimension.Attributes["href"].Value, localSmartValue);
                        }
                    }
                }
                // m_IsControllerDimensionsUsed is reset to false whenever this section completes,
                // even when the file has no dimension elements.
                m_IsControllerDimensionsUsed = false;
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.PopulateSmartDataFromFile() --> Exception in Dimension Load! ", ex);
            }
            // Success is returned only after all six sections (controller, software, hardware,
            // IMC, data logs, dimensions) complete; an early return or throw never carries this
            // status.
            return TStatus.C_OP_SUPPORT_SUCCESS;
        }

        /// <summary>
        /// Returns true only when the href has a positive trailing index and its type prefix has a
        /// limit in m_maxPoints that the index does not exceed; every other case returns false. For
        /// "/x/av/12/" the index is 12 and the type is "/x/av/", so a limit of 10 gives false and a
        /// limit of 20 gives true.
        /// </summary>
        private bool CheckForMaxPointIndex(string a_pointURI)
        {
            bool status = false;
            if (!string.IsNullOrEmpty(a_pointURI))
            {
                int point_index = GetPointIndex(a_pointURI);

                if (point_index > 0)
                {
                    // The type is the href text before the first occurrence of the index digits,
                    // with its trailing slash included.
                    string pointType = a_pointURI.Substring(0, a_pointURI.IndexOf(point_index.ToString()));

                    // m_maxPoints is filled lazily and refilled whenever it holds fewer than 9
                    // entries. The limits come from GetMaximumPoints when there is no device or it
                    // is offline, and from GetMaximumPointsFromDevice otherwise.
                    if (m_maxPoints.Count < 9)//There are only 9 types of points. Even if its R110(no point limit)
                    {
                        if (_TDevice == null || _TDevice.ConnectionInfo.ConnectionType == ConnectionType.Offline)
                        {
                            GetMaximumPoints();
                        }
                        else
                        {
                            GetMaximumPointsFromDevice();
                        }
                    }

                    // A type with no entry in m_maxPoints falls through to the false result, so
                    // the caller treats an unknown point type as over the limit.
                    if (m_maxPoints.ContainsKey(pointType))
                    {
                        var maxIndex = (int)m_maxPoints[pointType];
                        if (point_index > maxIndex)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }

                    }
                }
            }
            return status;
        }

        /// <summary>
        /// This method sends the IMC Device configuration to the device.
        /// </summary>
        /// <returns></returns>
        public TStatus SendIMCDeviceConfigToDevice()
        {
            //Local variable declarations
            TStatus status;

            // Sends the reference list held by m_appIMCDeviceConfig through that object's own send
            // method, passing false for both flags, and returns its status. In this code the
            // instance is created by PopulateSmartDataFromFile or
            // PopulateIMCDeviceDetailsFromFile; any exception, including one from a null instance,
            // is wrapped in TPointConfigExceptions.
            try
            {
                status = m_appIMCDeviceConfig.SendIMCDeviceConfigToDevice(m_appIMCDeviceConfig.IMCDevicesReferenceList, false, false);
                return status;
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.SendIMCDeviceConfigToDevice() --> Exception ", ex);
            }
        }

        /// <summary>
        /// Returns the number after the last slash, ignoring trailing slashes, or 0 otherwise.
        /// "/x/av/12/" trims to "/x/av/12" and gives 12. "/x/av/ab" fails conversion and gives 0.
        /// "12" and "/12" have no slash after position 0 and give 0. A null href, or a number too
        /// large for an int, throws inside the try and also gives 0.
        /// </summary>
        private int GetPointIndex(string a_pointRUI)
        {
            int ptIndex = 0;
            try
            {
                string ptString = a_pointRUI.TrimEnd('/');
                int indexPos = ptString.LastIndexOf('/');
                if (indexPos > 0)
                {
                    ptIndex = Convert.ToInt32(ptString.Substring(indexPos + 1));
                }
            }
            catch
            {
            }

            return ptIndex;
        }

        /// <summary>
        /// This method read the Point Config (XML) File and populates sw Point SmartData
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <param name="l_swPtData">Sw Point data</param>
        /// <returns>Returns status of the operation.</returns>
        /// <see cref="TStatusCodes" />
        TStatus PopulateSwPointsFromFile(string ptConfigFileName, ref TSmartData l_swPtData)
        {
            // Repeats the software point section of PopulateSmartDataFromFile on its own. It
            // reports an unreadable file as C_OP_SUPPORT_INVALID_FILE instead of throwing, skips
            // the max index and outSelect checks, and lets decode errors propagate unwrapped.
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };

            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                return TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            //Reads the S/W points config using OBIX split
            l_swPtData.ClearContents();
            if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/SoftwarePoints") == null)
            {
                return TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            if (xmlDoc.DocumentElement != null)
            {
                var swPoints =
                    xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/SoftwarePoints/point");
                // A null node list is reported as C_OP_SUPPORT_NO_SUCH_FILE before the two
                // hardware lists are cleared, so they keep their previous contents.
                if (swPoints == null)
                {
                    return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
                }
                m_hardwareList.Clear();
                m_usedHwPtList.Clear();
                foreach (XmlNode point in swPoints)
                {
                    string smartValueXmlString = point.InnerXml;

                    var localSmartValue = TObixServices.CreateSmartValueFromXml(smartValueXmlString);
                    TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(smartValueXmlString)),
                                              ref localSmartValue);

                    //checking the reference value.
                    string referencepath = String.Empty;
                    if (localSmartValue.ConstituantSmartValues.Contains("reference"))
                    {
                        referencepath = localSmartValue.ConstituantSmartValues["reference"].GetValue().ToString();
                        if (referencepath.Trim().Length > 0)
                        {
                            m_hardwareList.Add(referencepath);

                            // The slash is added only to the stored smart value while
                            // referencepath keeps its original text. So m_usedHwPtList here
                            // records the reference as written, whereas PopulateSmartDataFromFile
                            // records it with the slash.
                            if (!referencepath.EndsWith("/"))// For R211 SW Point config compatibility
                            {
                                localSmartValue.ConstituantSmartValues["reference"].SetValue(referencepath + "/");
                            }
                        }
                    }

                    //store the href into SmartValueCollection
                    string href = point.Attributes["href"].Value; // BIX 1.1 format

                    if (!localSmartValue.ConstituantSmartValues.Contains("value")) //for R211 controller backward compatibility
                    {
                        localSmartValue.AddSmartValue("value", GetSmartValueForPointValue(href));
                    }

                    // The href is normalized after the value member was built from the original
                    // text, the same order as in PopulateSmartDataFromFile.
                    if (!href.EndsWith("/"))
                    {
                        href += "/";
                    }
                   
                    l_swPtData.AddSmartValue(href, localSmartValue);

                    if (!string.IsNullOrEmpty(referencepath))
                    {
                        m_usedHwPtList.Add(href, referencepath);
                    }
                }
            }
            return TStatus.C_OP_SUPPORT_SUCCESS;
        }

        /// <summary>
        /// This method read the Point Config (XML) File and populates IMC Device details
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <returns>Returns status of the operation.</returns>
        /// <see cref="TStatusCodes" />
        TStatus PopulateIMCDeviceDetailsFromFile(string ptConfigFileName)
        {
            // Rebuilds only m_appIMCDeviceConfig.IMCConfigDeviceList from the file. A load failure
            // returns C_OP_SUPPORT_INVALID_FILE and leaves the list untouched.
            TStatus status = TStatus.C_OP_SUPPORT_SUCCESS;
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };

            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                status = TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            //Reads the IMC Device config using OBIX split
            if (status.Equals(TStatus.C_OP_SUPPORT_SUCCESS))
            {
                // ServerAddress and _DeviceType are copied only when the instance is created here;
                // an existing instance keeps the settings it already had.
                if (m_appIMCDeviceConfig == null)
                {
                    m_appIMCDeviceConfig = new AppIMCDeviceConfig();
                    if (!string.IsNullOrEmpty(ServerAddress))
                    {
                        m_appIMCDeviceConfig.ServerAddress = ServerAddress;
                    }
                    m_appIMCDeviceConfig._DeviceType = _DeviceType;
                }

                //clears all the smartvalues in the collection
                m_appIMCDeviceConfig.IMCConfigDeviceList.ClearContents();
                // A file without an IMCDeviceConfig section is accepted: the list stays empty and
                // success is returned.
                if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/IMCDeviceConfig") == null)
                {
                    return TStatus.C_OP_SUPPORT_SUCCESS;
                }
                //add all the smartvalues in the collection
                if (xmlDoc.DocumentElement != null)
                {
                    var imcDevice =
                        xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/IMCDeviceConfig/device");
                    if (imcDevice != null)
                    {
                        foreach (XmlNode device in imcDevice)
                        {
                            string smartValueXmlString = device.InnerXml;

                            var localSmartValue = TObixServices.CreateSmartValueFromXml(smartValueXmlString);
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(smartValueXmlString)),
                                  ref localSmartValue);
                            string href = device.Attributes["href"].Value; // BIX 1.1 format
                            // Each device goes straight into IMCConfigDeviceList keyed by its href
                            // as written. A device without an href throws, and the exception is
                            // not wrapped.
                            m_appIMCDeviceConfig.IMCConfigDeviceList.AddSmartValue(href, localSmartValue);
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// This method read the Point Config (XML) File and populates Smart Data
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <param name="l_hwPtData">gw Point data</param>
        /// <returns>Returns status of the operation.</returns>
        /// <see cref="TStatusCodes" />
        static TStatus PopulateHwPointsFromFile(string ptConfigFileName, ref TSmartData l_hwPtData)
        {
            // Being static, it touches only the caller's collection. Hardware points are decoded
            // and stored under their href without the triac mapping into m_usedHwPtList that
            // PopulateSmartDataFromFile performs. When the load fails, l_hwPtData is not cleared.
            TStatus status = TStatus.C_OP_SUPPORT_SUCCESS;
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };

            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                status = TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            //Reads the H/W points config using OBIX split
            if (status.Equals(TStatus.C_OP_SUPPORT_SUCCESS))
            {
                l_hwPtData.ClearContents();

                if (xmlDoc.DocumentElement != null)
                {
                    var hwPoints =
                        xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/HardwarePoints/point");
                    // Unlike the software reader, a null node list here returns
                    // C_OP_SUPPORT_INVALID_FILE, and only after the collection has been cleared.
                    if (hwPoints == null)
                    {
                        return TStatus.C_OP_SUPPORT_INVALID_FILE;
                    }
                    foreach (XmlNode point in hwPoints)
                    {
                        TSmartValue localSmartValue = null;
                        TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(point.InnerXml)),
                                  ref localSmartValue);
                        l_hwPtData.AddSmartValue(point.Attributes["href"].Value, localSmartValue);//store the href into SmartValueCollection
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// This method reads the PointConfigFile and fetches the dimensionality informaion
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <param name="a_DimensionsData">Dimensions SmartDataCollection</param>
        /// <returns>Returns status of the operation.</returns>
        /// <see cref="TStatusCodes" />
        static TStatus PopulateDimensionalityFromFile(string ptConfigFileName, ref TSmartData a_DimensionsData)
        {
            // Static counterpart of the dimension section: it fills only the caller's collection,
            // keyed by href. It neither fills in empty metadata hrefs nor builds TDimension
            // entries. The collection is cleared only when the file loaded and has a root element,
            // so a failed load leaves it as it was.
            TStatus status = TStatus.C_OP_SUPPORT_SUCCESS;
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };

            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                status = TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            //Reads the Dimension config using OBIX split
            if (status.Equals(TStatus.C_OP_SUPPORT_SUCCESS) && xmlDoc.DocumentElement != null)
            {
                a_DimensionsData.ClearContents();

                var dimensions =
                        xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/DimensionList/dimension");
                if (dimensions != null)
                {
                    foreach (XmlNode dimension in dimensions)
                    {
                        TSmartValue localSmartValue = null;
                        TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(dimension.InnerXml)),
                                    ref localSmartValue);
                        a_DimensionsData.AddSmartValue(dimension.Attributes["href"].Value, localSmartValue);//store the href into SmartValueCollection
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// This method read the Point Config (XML) File and populates Ctl Info
        /// </summary>
        /// <param name="ptConfigFileName">Point config file name with qualified path.</param>
        /// <returns>Returns status of the operation.</returns>
        TStatus PopulateCtlInfoFromFile(string ptConfigFileName)
        {
            // Sets only m_ControllerType, starting from DeviceType.UC400. Unlike the full load, it
            // keeps an Undefined value, leaves _DeviceType alone, and lets a bad ControllerType
            // name or a missing ControllerType child throw unwrapped. When the file fails to load,
            // m_ControllerType keeps its previous value and C_OP_SUPPORT_INVALID_FILE is returned.
            if (!File.Exists(ptConfigFileName))
            {
                return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
            }

            //Local variable declarations
            var xmlDoc = new XmlDocument { XmlResolver = null };
            var status = TStatus.C_OP_SUPPORT_SUCCESS;

            try
            {
                xmlDoc.Load(ptConfigFileName);
            }
            catch (Exception)
            {
                status = TStatus.C_OP_SUPPORT_INVALID_FILE;
            }

            //To Find out controller type using XML Split
            if (status.Equals(TStatus.C_OP_SUPPORT_SUCCESS))
            {
                m_ControllerType = DeviceType.UC400;
                if (xmlDoc.DocumentElement != null)
                {
                    XmlNode ctlnode =
                        xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/ControllerInfo");
                    if (ctlnode != null)
                    {
                        string cttype = ctlnode.SelectSingleNode("ControllerType").InnerText;
                        if (!String.IsNullOrEmpty(cttype))
                        {
                            m_ControllerType = (DeviceType)Enum.Parse(typeof(DeviceType), cttype.Trim());
                        }
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// This method read the URI from the controller.
        /// </summary>
        /// <returns>Returns status of the operation.</returns>
        TStatus ReadSingleURI(string uriToRead, out TSmartValue a_smartvalue)
        {
            //Read the value from the Device
            var appRead = new AppObjectRead { ServerAddress = ServerAddress };
            // A fresh AppObjectRead reads one URI from ServerAddress without setting _DeviceType.
            // The out value is fetched from the reader whether or not the read succeeded, so the
            // returned status has to be checked alongside it.
            appRead.AddObject(uriToRead);
            TStatus status = appRead.Read(null, null);
            a_smartvalue = appRead.GetObjectSmartValue(uriToRead);
            return status;
        }

        /// <summary>
        /// This method read the batch URI from the controller.
        /// </summary>
        /// <returns>Returns status of the operation.</returns>
        TStatus ReadBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData)
        {
            // a_smartData stays null unless Read returns C_COM_SUCCESS, a communication status
            // rather than one of the C_OP_SUPPORT codes the file readers use. Each ArrayList item
            // is cast to string by the foreach, so a non-string item throws InvalidCastException.
            a_smartData = null;

            //Read the value from the Device
            var appRead = new AppObjectRead { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
            foreach (string uri in a_UrisToRead)
            {
                appRead.AddObject(uri);
            }

            TStatus status = appRead.Read(null, null);
            if (status.Equals(TStatus.C_COM_SUCCESS))
            {
                a_smartData = appRead.SmartdataCollection;
            }
            return status;
        }

        TStatus ReadUserConfiguredBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData)
        {
            // Same as ReadBatchURI, except that the reads go through BatchRead with the argument
            // 25 instead of Read; the out collection is again null unless the status is
            // C_COM_SUCCESS.
            a_smartData = null;

            //Read the value from the Device
            var appRead = new AppObjectRead { ServerAddress = ServerAddress, _DeviceType = _DeviceType };
            foreach (string uri in a_UrisToRead)
            {
                appRead.AddObject(uri);
            }

            TStatus status = appRead.BatchRead(25);
            if (status.Equals(TStatus.C_COM_SUCCESS))
            {
                a_smartData = appRead.SmartdataCollection;
            }
            return status;
        }

        static bool IsValidSmartValue(TSmartValue a_SmartValue)
        {
            // A value counts as valid only when it exists, is not a TSmartError instance, and has
            // no Error set; the null test comes first, so the other two never run on null.
            return (a_SmartValue != null && !(a_SmartValue is TSmartError) && a_SmartValue.Error == null);
        }

        /// <summary>
        /// This method converts the string value to a smart value
        /// </summary>
        /// <param name="value">The string representation of the value that needs to be converted into a smart value</param>
        /// <returns>The smart value that has been converted</returns>
        private static TSmartValue ConvertToSmartValue(string value)
        {
            // Parses the string as XML, skipping comments and whitespace, and converts only the
            // first element into a smart value; it returns null when the text holds no element.
            // The element's name selects the encoder/decoder from TObixEncoderDecoderMappings.
            // Without a mapping, the value from BuildSmartValueForElement and
            // GetSpecializedSmartValue is returned undecoded.
            TSmartValue smartValue = null;
            var settings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true
            };
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(value));
            var reader = XmlReader.Create(stream, settings);
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element) continue;
                smartValue = TObixServices.BuildSmartValueForElement(reader);
                TObixServices.GetSpecializedSmartValue(reader, ref smartValue);
                TObixEncoderDecoder encoderDecoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(reader.Name);
                if (encoderDecoder != null)
                {
                    encoderDecoder.Decode(reader, false, ref smartValue);
                }
                // The reader and stream are closed inside the loop, just before the break, because
                // processing stops at the first element.
                reader.Close();
                stream.Close();
                break;
            }
            return smartValue;
        }
        #region Public Static Methods
        /// <summary>
        /// Maps a .bc, .tgp2 or .xml path, matched case-insensitively, to the .xml file beside it.
        /// "site.TGP2" yields "site.xml", and an .xml input yields itself. ptConfigFilePath is set
        /// only when that file exists; otherwise C_OP_SUPPORT_NO_SUCH_FILE is returned and the ref
        /// value stays unchanged.
        /// </summary>
        public static TStatus FindPtConfigFileForTGP(ref string ptConfigFilePath, string tgpFilePath)
        {
            try
            {
                //configfile path  cannot be less than 3 characters
                if (tgpFilePath.Length < 3)
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                int extension = tgpFilePath.LastIndexOf('.');
                // A leading dot, as in ".bc", is rejected here. A path with no dot gives -1, so
                // the whole path is taken as the extension and fails the check below. A null path
                // throws at the length check and is wrapped.
                if (extension == 0)
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                //check for tgp extension in the path
                string fileext = tgpFilePath.Substring(extension + 1);
                if (!(fileext.Equals("bc", StringComparison.InvariantCultureIgnoreCase) ||
                      fileext.Equals("tgp2", StringComparison.InvariantCultureIgnoreCase) || 
                      fileext.Equals("xml", StringComparison.InvariantCultureIgnoreCase)))
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                // Substring keeps the dot, so only the text after it is replaced.
                string configPath = tgpFilePath.Substring(0, extension + 1) + POINT_FILE_EXT;
                if (File.Exists(configPath))
                {
                    ptConfigFilePath = configPath;
                    return TStatus.C_OP_SUPPORT_SUCCESS;
                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.FindPtConfigFileForTGP() ", ex);
            }
            return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
        }

        /// <summary>
        /// Same checks as FindPtConfigFileForTGP, but the input must end in .xml in any case.
        /// "site.xml" maps to "site.role", and roleFilePath is set only when that file exists.
        /// </summary>
        public static TStatus FindRoleFileForPtConfig(ref string roleFilePath, string ptConfigFilePath)
        {
            try
            {
                //configfile path  cannot be less than 3 characters
                if (ptConfigFilePath.Length < 3)
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                int extension = ptConfigFilePath.LastIndexOf('.');
                if (extension == 0)
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                //check for config.xml extension in the path
                var fileext = ptConfigFilePath.Substring(extension + 1);
                if (!fileext.Equals(POINT_FILE_EXT, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TStatus.C_OP_SUPPORT_INVALID_FILE_PATH;
                }
                string rolePath = ptConfigFilePath.Substring(0, extension + 1) + ROLE_FILE_EXT;
                if (File.Exists(rolePath))
                {
                    roleFilePath = rolePath;
                    return TStatus.C_OP_SUPPORT_SUCCESS;
                }
            }
            catch (Exception ex)
            {
                throw new TPointConfigExceptions("AppPointConfig.CleanDeviceConfiguration() ", ex);
            }
            return TStatus.C_OP_SUPPORT_NO_SUCH_FILE;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Merges the dimensions present in the latest config with the existing.
        /// </summary>
        /// <param name="l_srcDimensions"></param>
        /// <param name="l_destDimensions"></param>
        /// <returns></returns>
        private bool MergeDimension(List<TDimension> l_srcDimensions, List<TDimension> l_destDimensions)
        {
            // Adds to l_destDimensions each source dimension whose Dimensionality is not there
            // yet. It returns false if any source shares a dimensionality with a destination entry
            // but has a different UnitContract. Conflicting destination entries are kept, and the
            // loop does not stop at the first conflict. Because additions happen during the loop,
            // two source entries of one dimensionality meet each other: the first is added and the
            // second is checked against it.
            bool status = true;
            foreach (TDimension srcDim in l_srcDimensions)
            {
                TDimension destDim = FindDimension(l_destDimensions, srcDim.Dimensionality);
                if (destDim == null)
                {
                    l_destDimensions.Add(srcDim);
                }
                else
                {
                    // Ordinal comparison is case-sensitive, so unit contracts that differ only in
                    // case count as a conflict.
                    if (string.CompareOrdinal(srcDim.CurrentUnit.UnitContract, destDim.CurrentUnit.UnitContract) != 0)
                    {
                        status = false;
                    }
                    
                }
            }
            return status;
        }
        private static TDimension FindDimension(List<TDimension> a_Dimensionlist, Dimensionality a_dimensionality)
        {
             // Returns the first entry with the given dimensionality, or null when none matches;
             // callers use null as the not-found signal.
             return a_Dimensionlist.Find(delegate(TDimension nextDim) { return nextDim.Dimensionality == a_dimensionality; });
        }
        #endregion Private methods

        #region IAppPointConfig Members

        /// <summary>
        /// This method updates the S/W Point list with the provided values.
        /// </summary>
        /// <param name="a_ListofPoints">S/W Point list</param>
        /// <returns>True / False</returns>
        public bool UpdateSWPointValues(IList<ISWPoint>a_ListofPoints)
        {
            // Writes each point's Value into the matching property of its entry in m_swPtData,
            // found by the point's Uri and by the description text of its Property enum. A missing
            // URI or property sets the point's error and makes the result false. A rejected value
            // sets BadDataFormat but leaves the result true. A null list returns true, null
            // entries are skipped, and later points are still processed after an error.
            bool result = true;
            if (a_ListofPoints != null)
            {
                foreach (ISWPoint nextPoint in a_ListofPoints)
                {
                    if (nextPoint != null)
                    {
                        //Find the raw of the SWPoint
                        string pointuri = nextPoint.Uri;
                        
                        //Get the Property string for the corresponding enum type.
                        string property = EnumUtil.GetDescription(nextPoint.Property);

                        // Lookup is by exact key, with no trailing-slash normalization of the
                        // point's Uri, although the software point readers store their hrefs with
                        // a trailing slash.
                        if (!m_swPtData.ConstituantSmartValueKeys.Contains(pointuri))
                        {
                            //The URI is not valid
                            (nextPoint as SWPoint).SetError(SWPointError.UriNotFound);
                            result = false;
                        }
                        else
                        {
                            TSmartValue rawdata = m_swPtData.GetSmartValue(pointuri);
                            if (!rawdata.Contains(property))
                            {
                                //Property value is not valid.
                                (nextPoint as SWPoint).SetError(SWPointError.PropertyNotFound);
                                result = false;
                            }
                            else
                            {
                                //Inside the raw find the property smartdata value and update it
                                TSmartValue dataToBeUpdated = rawdata.GetSmartValue(property);
                                try
                                {
                                    // Both catch blocks map any SetValue failure to BadDataFormat.
                                    // Because the result flag is not changed, callers see these
                                    // failures only through each point's error.
                                    dataToBeUpdated.SetValue(nextPoint.Value);
                                }
                                catch (ArgumentException)
                                {
                                    //The data types did not match
                                    (nextPoint as SWPoint).SetError(SWPointError.BadDataFormat);
                                }
                                catch (Exception)
                                {
                                    //The data types did not match
                                    (nextPoint as SWPoint).SetError(SWPointError.BadDataFormat);
                                }
                            }
                        }
                    }
                }
            }
            return result;
       }

        /// <summary>
        /// Creates a new Datalog in the controller
        /// </summary>
        /// <returns></returns>
        public string CreateNewDataLog()
        {
            // Asks the controller to create a trend log by invoking the URI built by URI.Add from
            // "evox/trend/log" and "/make", with a Nil input. Null is returned when the status is
            // not C_COM_SUCCESS, or when the result value is a TSmartError or carries an Error.
            AppOperation operation = new AppOperation() { ServerAddress = ServerAddress };

            TSmartValue input = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue result = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TStatus status = operation.PerformOperation(URI.Add("evox/trend/log", "/make"), input, result, null, null);
            if (status != TStatus.C_COM_SUCCESS)
            {
                return null;
            }
            if (result != null)
            {
                if (result is TSmartError || result.Error != null)
                {
                    return null;
                }
            }
            // The returned string comes from operation.OutputValue, not from the result value
            // checked above.
            return operation.OutputValue.GetValue().ToString();
        }
        #endregion IAppPointConfig Members
    }
}
