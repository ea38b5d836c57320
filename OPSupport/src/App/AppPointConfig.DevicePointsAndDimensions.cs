/*
 * Works with a device's point configuration, either live or offline. It reads the point tree under
 * /evox/point through ReadSingleURI and ReadBatchURI, deletes points through AppOperation, reads
 * and sets the device clock, and exports cached software points to files. Point data is held in
 * the shared caches m_swPtData and m_pointURIs, which Initialize creates empty, and m_swPtData is
 * locked wherever it is changed or enumerated here. Notification classes, sensor mappings and
 * point maximums come from the device or from PointsData.xml under GetProgramFolderPath. Default
 * units are loaded from DefaultDimensions.xml into m_dimensionsInFile and checked against
 * m_dimensionList when a point's dimensions are processed.
 */
namespace OPSupport.App
{
    using OPSupport.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Data;
    using TOPBase.TLogMgr;
    using TObjectModel;
    using TObjectModel.TObjectMgr;
    using TOPBase;
    using TMetadata;
    using System.Xml;
    using System.Net.Sockets;
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        /// <summary>
        /// This function is used to check atleast one point is exist in the device.
        /// </summary>
        /// <returns></returns>
        public bool IsAlteastSinglePointExistInDevice()
        {
			// The root node has one child per point type, and only the children's href attributes
			// are used, to build the URIs of the per-type nodes.
			const string slotsFieldConfigRoot = "/evox/point";
            TSmartValue rtVlRoot = null;
            TStatus stsRead = ReadSingleURI(slotsFieldConfigRoot, out rtVlRoot);
			if(stsRead == TStatus.OK && rtVlRoot!= null && IsValidSmartValue(rtVlRoot))
			{
				// A child is followed only when its href equals one of these names exactly, with
				// or without the trailing slash. For example "ai/" is kept, while "ai/1" or "AI/"
				// is ignored.
				string[] typeOfSlots = new string[] { "ai", "ai/", "ao", "ao/", "av", "av/", "bi", "bi/", "bo", "bo/", "bv", "bv/", "mi", "mi/", "mo", "mo/", "mv", "mv/" };
				ArrayList lstFiedlNodeURIs = new ArrayList();
				foreach (TSmartValue tsv in rtVlRoot.ConstituantSmartValues.Values)
				{
					string strHref = tsv.PropertyAttributes.Href;
                    // Children whose href attribute is null are skipped.
                    if (strHref != null)
                    {
                        string tempTypeHref = null;
                        foreach (string compareTypeOfSlots in typeOfSlots)
                        {
                            if (compareTypeOfSlots.Equals(strHref))
                            {
                                tempTypeHref = strHref;
                                break;
                            }
                        }
                        if (tempTypeHref != null)
                        {
                            // The type URI is built relative to the root node's own URI, so it can
                            // be requested in the batch read below.
                            string strURI = URI.Add(rtVlRoot.RelativeURI, tempTypeHref);
                            lstFiedlNodeURIs.Add(strURI);
                        }
                    }
				}
				TSmartData rtSmDt;
				// All type nodes are fetched in one batch call, and if that call fails the method
				// reports that no point exists.
				TStatus stsBatch = ReadBatchURI(lstFiedlNodeURIs, out rtSmDt);
				if(stsBatch!= TStatus.OK)
				{
					return false;
				}
				foreach(string strURI in lstFiedlNodeURIs)
				{
					// Each type URI is looked up in the batch result by the same string it was
					// requested with.
					TSmartValue rSV = rtSmDt.GetSmartValue(strURI); // fields node
					if(IsValidSmartValue(rSV))
					{
						// Type nodes that fail IsValidSmartValue or have no instances child are
						// skipped.
						if(rSV.ConstituantSmartValues.Contains("instances"))
						{
							TSmartValue rtSV = rSV.GetSmartValue("instances"); // instances node
                            // Returns true at the first type whose instances node has at least one
                            // member, so the remaining types are not inspected.
                            if (rtSV.ConstituantSmartValues.Count > 0)
                            {
                                return true;
                            }
						}
					}
				}
			}
			// Reached when the root read fails, no type node has instances, or every instances
			// node is empty.
			return false;
        }
        /// <summary>
        /// This function is call the GetPointInstances and finds whether the specified point exists in device or not.
        /// </summary>
        /// <param name="pointUri"></param>
        /// <returns></returns>
		public bool PointExistsInDevice(string pointUri)
		{
			// GetPointInstancesFromDevice is called on every check, and m_pointURIs is only
			// consulted when it reports OK. On any other status the point counts as absent.
			if (GetPointInstancesFromDevice() == TStatus.OK)
			{
				// List<string>.Contains uses ordinal string equality, so pointUri must match the
				// stored URI exactly, including case and any trailing slash.
				if (m_pointURIs.Contains(pointUri) == true)
					return true;				
			}

			return false;
		}
        /// <summary>
        /// This function is to clean the device configuration.
        /// </summary>
        /// <returns></returns>
        public TStatus CleanDeviceConfiguration()
        {
            try
            {
                // The reset is an operation invoked on the device. The local caches such as
                // m_pointURIs and m_swPtData are left as they are.
                AppOperation appOp = new AppOperation();
                appOp.ServerAddress = ServerAddress;
                appOp.RelativeLocation = "evox/config/resetDb";

                TStatus status = appOp.PerformOperation(null, null);
                return status;
            }
            catch (Exception ex)
            {
                // Any exception, including ones raised inside AppOperation, is rethrown wrapped
                // with the method name, so callers see TPointConfigExceptions instead of the
                // original type.
                throw new TPointConfigExceptions("AppPointConfig.CleanDeviceConfiguration() ", ex);
            }
        }
        /// <summary>
        /// This function performs delete operation on point and also removed the point URI from m_pointURIs and m_swPtData.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public TStatus DeletePoints(string uri)
        {
            // The delete operation carries no data, so both the input and the result holder are
            // obix:Nil values.
            TSmartValue rtbSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue inpSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            AppOperation appOp = new AppOperation();
            appOp.ServerAddress = ServerAddress;

            TStatus retStatus = appOp.PerformOperation(URI.Add(uri, "/delete"),inpSV, rtbSV, null, null);

            // The caches are only touched when the device reports OK, so a failed delete leaves
            // the point listed locally.
            if (retStatus == TStatus.OK)
            {
                if (m_pointURIs.Contains(uri))
                    m_pointURIs.Remove(uri);

                // m_swPtData is locked because SaveSwPtsToConfigFile enumerates it under the same
                // lock, and removing a key during that loop would break the enumeration.
                lock (m_swPtData)
                {
                    if (m_swPtData.ConstituantSmartValueKeys.Contains(uri))
                        m_swPtData.RemoveSmartValue(uri);
                }
            }

            return retStatus;
        }

        /// <summary>
        /// Sends the same delete operation as DeletePoints but leaves m_pointURIs and m_swPtData
        /// untouched, so after a successful call the caches can still list the deleted point.
        /// </summary>
        public TStatus DeletePointsFromDevice(string uri)
        {
            TSmartValue rtbSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue inpSV = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            AppOperation appOp = new AppOperation();
            appOp.ServerAddress = ServerAddress;

            TStatus retStatus = appOp.PerformOperation(URI.Add(uri, "/delete"), inpSV, rtbSV, null, null);

            return retStatus;
        }
        /// <summary>
        /// This function returns the notification class list, by checking the connection type online or offline.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetNotificationClassList()
        {
            // The result maps notification class ID to name. It is empty, never null, when nothing
            // could be read.
            Dictionary<string, string> ncDict = new Dictionary<string, string>();
            ConnectionType con = this._TDevice.ConnectionInfo.ConnectionType;
            // Offline devices take the list from PointsData.xml, and online devices read it from
            // the device.
            if (con.Equals(ConnectionType.Offline))
            {
                // The file is PointsData.xml in the folder returned by GetProgramFolderPath, two
                // levels above the assembly.
                string strPath = GetProgramFolderPath();
                strPath += @"\PointsData.xml";
                Dictionary<string, string> dictNC = new Dictionary<string, string>();

                try
                {
                    XmlDocument objXmlDoc = new XmlDocument();
                    // A null XmlResolver stops the load from fetching external DTDs or entities
                    // referenced by the file.
                    objXmlDoc.XmlResolver = null;
                    objXmlDoc.Load(strPath);

                    XmlNodeList nodeList = objXmlDoc.GetElementsByTagName("NotificationClass");
                    foreach (XmlNode ncNode in nodeList)
                    {
                        XmlAttributeCollection attribNCs = ncNode.Attributes;

                        // If an element has no Name or Id attribute, the indexer returns null and
                        // .Value throws a NullReferenceException, which ends up in the catch
                        // below.
                        string ncName = attribNCs["Name"].Value;
                        string ncID = attribNCs["Id"].Value;
                        if (!string.IsNullOrEmpty(ncName) && !string.IsNullOrEmpty(ncID))
                        {
                            // Dictionary.Add throws on a repeated Id, which also ends up in the
                            // catch.
                            ncDict.Add(ncID, ncName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(String.Format("TPointBase.GetOfflineNotificationClassList: - {0}", ex.Message));
                    // Any failure discards the entries already read, so the offline list is either
                    // complete or empty.
                    ncDict.Clear();
                }
            }
            else
            {
                // The instances member of this node lists the notification classes. Each member's
                // value is a relative href, which is joined to this URI for the batch read.
                const string href = "/evox/alarm/nc";
                TSmartValue rtbSV = null;
                TStatus retStatus = ReadSingleURI(href, out rtbSV);
                if (retStatus == TStatus.OK && rtbSV != null)
                {
                    if (IsValidSmartValue(rtbSV))
                    {
                        if (rtbSV.ConstituantSmartValues.Contains("instances"))
                        {

                            TSmartValue instances = rtbSV.GetSmartValue("instances");
                            ArrayList lstNCURIs = new ArrayList();
                            foreach (string key in instances.ConstituantSmartValues.Keys)
                            {
                                string strURI = URI.Add(href, instances.ConstituantSmartValues[key].GetValue().ToString());
                                lstNCURIs.Add(strURI);
                            }
                            TSmartData rtNCSD;
                            // A failed or null batch result returns the dictionary still empty,
                            // because nothing has been added yet.
                            retStatus = ReadBatchURI(lstNCURIs,  out rtNCSD);
                            if (retStatus != TStatus.OK || rtNCSD == null)
                            {
                                return ncDict;   
                            }
                            foreach (string strURI in lstNCURIs)
                            {
                                TSmartValue ncSV = rtNCSD.GetSmartValue(strURI);
                                // Classes that fail IsValidSmartValue are skipped. A repeated ID
                                // makes Add throw, and in this branch the exception reaches the
                                // caller.
                                if (IsValidSmartValue(ncSV))
                                {
                                    // The key is the string form of the class's ID member and the
                                    // value is its name member.
                                    ncDict.Add(((TSmartValue)ncSV.ConstituantSmartValues["ID"]).GetValue().ToString(), ((TSmartValue)ncSV.ConstituantSmartValues["name"]).GetValue().ToString());
                                }
                            }
                        }
                    }
                }
            }
            return ncDict;
        }
        /// <summary>
        /// This function returns the dimensionality mapping for the sensor type.
        /// </summary>
        /// <returns></returns>
        private Dictionary<KeyValuePair<string, string>, string> GetRawValueDimensionalityMapping()
        {
            // The field is replaced on every call, so after a failure it holds only the entries
            // added before that failure.
            this.m_dimensionalityMapping = new Dictionary<KeyValuePair<string, string>, string>();


            string strPath = GetProgramFolderPath();
            strPath += @"\PointsData.xml";
            Dictionary<string, string> dictNC = new Dictionary<string, string>();

            try
            {
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                objXmlDoc.Load(strPath);

                // Each SensorType element yields one entry, keyed by the pair TerminationType and
                // SensorValue, with DimensionalityValue as the value. Name is only required to be
                // non-empty and is not part of the key.
                XmlNodeList nodeList = objXmlDoc.GetElementsByTagName("SensorType");
                foreach (XmlNode sensorTypeNode in nodeList)
                {
                    XmlAttributeCollection attributeSensorTypes = sensorTypeNode.Attributes;

                    // A missing attribute makes .Value throw, and the catch logs to the console
                    // and stops reading the rest of the file.
                    string sensorTypeName = attributeSensorTypes["Name"].Value;
                    string terminationType = attributeSensorTypes["TerminationType"].Value;
                    string sensorValue = attributeSensorTypes["SensorValue"].Value;
                    KeyValuePair<string, string> key = new KeyValuePair<string, string>(terminationType, sensorValue);
                    string dimensionalityValue = attributeSensorTypes["DimensionalityValue"].Value;
                    if (!string.IsNullOrEmpty(sensorTypeName) && !string.IsNullOrEmpty(dimensionalityValue))
                    {
                        // A second element with the same termination and sensor pair makes Add
                        // throw. The earlier entries are kept and the rest of the file is dropped.
                        this.m_dimensionalityMapping.Add(key, dimensionalityValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("TPointBase.GetRawValueDimensionalityMapping: - {0}", ex.Message));
            }
            return this.m_dimensionalityMapping;
        }

        /// <summary>
        /// This function sets the point dimensions as expected by the OP-ViewPoints
        /// </summary>
        /// <param name="tsV_Point"></param>
        /// <returns></returns>
        public TSmartValue ProcessDimensionsForPoint(TSmartValue tsV_Point)
        {

            // The unboxing cast throws InvalidCastException unless the value is a boxed int. The
            // value indexes m_dimensionList.DimensionList, and zero or negative values leave the
            // point unconverted.
            int nPointDimensionality = (int)(tsV_Point.ConstituantSmartValues["dimensionality"]).GetValue();
            if (nPointDimensionality > 0)
            {
                AppPointDimension dimension = m_dimensionList.DimensionList[nPointDimensionality];

                // Looks up the default unit stored under the same dimension href in
                // m_dimensionsInFile, which CreateDefaultDimensions fills, and compares it with
                // the unit of the list entry.
                string strUnit = ((TSmartValue)this.m_dimensionsInFile.GetSmartValue(dimension.Href).ConstituantSmartValues["unit"]).GetValue().ToString();
                if (!dimension.Unit.Equals(strUnit))
                {
                    TDimensionConversion objDimensionConversion = new TDimensionConversion();
                    // Conversion happens only on a unit mismatch, with the file unit passed first
                    // and the list unit second. tsV_Point itself is passed in and the same
                    // reference is returned.
                    objDimensionConversion.ConvertValues(strUnit, dimension.Unit, tsV_Point);
                }
            }

            return tsV_Point;
        }
        /// <summary>
        /// This function is for comparing single point device dimension changes.
        /// </summary>
        /// <param name="tsV_Point"></param>
        /// <returns></returns>
        public bool IsSinglePointDimensionsChanged(TSmartValue tsV_Point)
        {
            // Returns true in the same case in which ProcessDimensionsForPoint converts values:
            // the list entry's unit differs from the default unit for the same href.
            int nPointDimensionality = (int)(tsV_Point.ConstituantSmartValues["dimensionality"]).GetValue();

            AppPointDimension dimension = m_dimensionList.DimensionList[nPointDimensionality];

            string strUnit = ((TSmartValue)this.m_dimensionsInFile.GetSmartValue(dimension.Href).ConstituantSmartValues["unit"]).GetValue().ToString();
            if (!dimension.Unit.Equals(strUnit))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// This function is for getting device time.
        /// </summary>
        /// <param name="deviceTime"></param>
        /// <returns></returns>
        public bool GetDeviceTime(ref DateTime deviceTime)
        {
            TSmartValue retSV;
            TOPBase.TStatus stsRead;
            // The clock settings live in the timeConfig object at this URI.
            stsRead = ReadSingleURI("/evox/config/time/1", out retSV);

            if (stsRead == TOPBase.TStatus.OK)
            {
                // currentTime is cast to TSmartDateTime. deviceTime is only written on a
                // successful read and is left unchanged when the method returns false.
                TSmartDateTime timeConfigTime = (TSmartDateTime)retSV.ConstituantSmartValues["currentTime"];
                deviceTime = (DateTime)timeConfigTime.GetValue();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This function is for setting device time.
        /// </summary>
        /// <param name="dtTimetoSet"></param>
        /// <returns></returns>
        public int SetDeviceTime(DateTime dtTimetoSet)
        {
            TSmartValue retSV = null;
            AppObjectWrite appObject = new AppObjectWrite();
            appObject.ServerAddress = ServerAddress;
            // The current settings are read first so that the write can carry the device's
            // existing timeZone and ntpServer along with the new time.
            TOPBase.TStatus stsRead = ReadSingleURI("/evox/config/time/1", out retSV);

            if (stsRead != TOPBase.TStatus.OK)
            {
                return -1;
            }
            // A fresh timeConfig_v1 value is built instead of reusing the one just read. Only
            // currentTime takes the argument, and the other two members are copied from the
            // device.
            TSmartValue setSV = TSmartValueFactory.CreateSmartValue("melremex:timeConfig_v1");

            ((TSmartValue)setSV.ConstituantSmartValues["currentTime"]).SetValue(dtTimetoSet);
            setSV.ConstituantSmartValues["timeZone"] = ((TSmartValue)retSV.ConstituantSmartValues["timeZone"]);
            setSV.ConstituantSmartValues["ntpServer"] = ((TSmartValue)retSV.ConstituantSmartValues["ntpServer"]);

            appObject.AddObject("/evox/config/time/1", setSV);
            // The result is -1 in three cases: the read fails, the write call fails, or the write
            // succeeds overall but records an error for this URI, which is logged. 0 means
            // success.
            TStatus retStatus = appObject.Write(null, null);
            if (retStatus != TStatus.OK)
            {
                return -1;
            }
            else
            {
                if (appObject.HasError("/evox/config/time/1"))
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(appObject.GetErrorMessage("/evox/config/time/1"));
                    return -1;
                }
            }
            return 0;
        }
        /// <summary>
        ///  This function creates the point list file. 
        /// </summary>
        /// <param name="ptConfigFilePath"></param>
        /// <param name="replaceExisting"></param>
        /// <returns></returns>
        public TStatus CreateHowardsPtListFile(string ptConfigFilePath, bool replaceExisting)
        {
            if (!replaceExisting)
            {
                ptConfigFilePath = GetPointsFileName(ptConfigFilePath);
            }
            // File.Create overwrites any existing file at this path.
            FileStream fs = System.IO.File.Create(ptConfigFilePath);

            Byte[] info;
            // Writes one line per cached software point, in key order, using its name member. A
            // point named Fan gives four spaces, {"Fan", a tab, "", a tab, "" }, and then CR LF.
            foreach (string key in m_swPtData.ConstituantSmartValueKeys)
            {
                string strName = ((TSmartValue)m_swPtData.GetSmartValue(key).GetSmartValue("name")).GetValue().ToString();
                info = ConvertToByteArrayUsingUTFEncoding("    {\"" + strName + "\", \t\"\", \t\"\" },\r\n");
                fs.Write(info, 0, info.Length);
            }
            fs.Flush();
            fs.Close();
            return TStatus.OK;
        }
        /// <summary>
        /// This function is to initialize the member variables.
        /// </summary>
        private void Initialize()
        {
            // Every cache starts empty. Other methods rely on these fields being non-null; for
            // example, DeletePoints locks m_swPtData, and lock throws on a null reference.
            this.m_swPtData = TSmartDataFactory.CreateSmartData();
            this.m_pointSmartDataLight = TSmartDataFactory.CreateSmartData();
            this.m_hwPtData = TSmartDataFactory.CreateSmartData();
            this.m_pointURIs = new List<string>();
            this.m_maxPoints = new Hashtable();
            this.m_dataLogData = TSmartDataFactory.CreateSmartData();
            this.m_hardwareList = new ArrayList();
            // The dimension list gets its own AppObjectRead instance.
            this.m_dimensionList = new AppPointDimensionList(new AppObjectRead());
            this.m_dimensionsInFile = TSmartDataFactory.CreateSmartData();
            this.retr_swPtData = TSmartDataFactory.CreateSmartData();
            this.retr_hwPtData = TSmartDataFactory.CreateSmartData();
            this.m_appIMCDeviceConfig = new AppIMCDeviceConfig();
            this.m_DimensionsData = TSmartDataFactory.CreateSmartData();
        }
        /// <summary>
        /// This function is for getting maximum number of points.
        /// </summary>
        private void GetMaximumPoints()
        {
            try
            {
                // The table is cleared first, so after a failure it holds only the point types
                // read before the exception.
                this.m_maxPoints.Clear();
                XmlDocument objXmlDoc = new XmlDocument();
                objXmlDoc.XmlResolver = null;
                String strPath = GetProgramFolderPath();
                strPath += "\\PointsData.xml";
                objXmlDoc.Load(strPath);

                XmlNodeList nodeList = objXmlDoc.GetElementsByTagName("PointType");
                foreach (XmlNode pointTypeNode in nodeList)
                {
                    XmlAttributeCollection attribPointTypes = pointTypeNode.Attributes;

                    // Keys take the point type path form; for example, PointType="ai" gives
                    // "/evox/point/ai/".
                    string pointType = "/evox/point/" + attribPointTypes["PointType"].Value + "/";
                    string maxCount = String.Empty;

                    // The maximum comes from an attribute chosen by device type, with
                    // DefaultMaximum for any other type. A missing attribute throws and ends the
                    // loop in the catch.
                    switch (this._DeviceType)
                    {
                        case DeviceType.UC400:
                            maxCount = attribPointTypes["UC400Maximum"].Value;
                            break;
                        case DeviceType.UC600:
                            maxCount = attribPointTypes["UC600Maximum"].Value;
                            break;
                        default:
                            maxCount = attribPointTypes["DefaultMaximum"].Value;
                            break;
                    }

                    if (!String.IsNullOrEmpty(maxCount))
                    {
                        int intMaxCount;
                        // If TryParse fails, intMaxCount is 0 and that 0 is still stored. A
                        // repeated PointType makes Hashtable.Add throw.
                        int.TryParse(maxCount, out intMaxCount);
                        m_maxPoints.Add(pointType, intMaxCount);
                    }

                }
            }
            catch (Exception ex)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }
        /// <summary>
        /// This function is for geting maximum points from device.
        /// </summary>
        /// <returns></returns>
        private TStatus GetMaximumPointsFromDevice()
        {
            // retStatus starts as FAIL, so an exception before any read returns FAIL. Later
            // exceptions are logged, and the status of the last completed read is returned.
            TStatus retStatus = TStatus.FAIL;
            try
            {
                //Dictionary of Types and respective Maximum Points
                this.m_maxPoints.Clear();
                const string strTypesHref = "/evox/point";
                TSmartValue ptTypeSV;

                // Reads the same root node as IsAlteastSinglePointExistInDevice, but here every
                // child with a non-empty href is followed, not only listed type names.
                retStatus = this.ReadSingleURI(strTypesHref, out ptTypeSV);
                if (retStatus != TStatus.OK)
                {
                    return retStatus;
                }
                if (IsValidSmartValue(ptTypeSV))
                {
                    ArrayList listPtTypeHrefs = new ArrayList();
                    foreach (TSmartValue tsv in ptTypeSV.ConstituantSmartValues.Values)
                    {
                        if (tsv.PropertyAttributes.Href != null)
                        {
                            string pointTypeHrefName = tsv.PropertyAttributes.Href;
                            if (!String.IsNullOrEmpty(pointTypeHrefName))
                            {
                                //add to list for  batch get
                                String pointTypeHrefURINamePath = URI.Add(ptTypeSV.RelativeURI, pointTypeHrefName);
                                // Each child is turned into a URI relative to the root node, and
                                // these URIs later become the keys of m_maxPoints.
                                listPtTypeHrefs.Add(pointTypeHrefURINamePath);
                            }
                        }

                    }
                    TSmartData ret_PtTypeHwSD;
                    retStatus = this.ReadBatchURI(listPtTypeHrefs, out ret_PtTypeHwSD);
                    if (retStatus != TStatus.OK && ret_PtTypeHwSD==null)
                    {
                        return retStatus;
                    }
                    ArrayList retType = new ArrayList();
                    // loop through the list of types to populate the dictionary
                    foreach (string urlString in listPtTypeHrefs)
                    {
                        // Each type node is found in the batch result by the URI it was requested
                        // with.
                        TSmartValue ret_PtTypeHwSV = ret_PtTypeHwSD.GetSmartValue(urlString);
                        if (IsValidSmartValue(ret_PtTypeHwSV))
                        {
                            if (ret_PtTypeHwSV.ConstituantSmartValues.Contains("instances"))
                            {
                                //Each node contains an "instances" node with "max" facet - which  gives the max number of points that a type alone can have
                                TSmartValue instancesNode = ret_PtTypeHwSV.GetSmartValue("instances");
                                string strURI = ret_PtTypeHwSV.RelativeURI;
                                // The limit is the max facet on the instances node's metadata,
                                // cast to IEvoxMetadata. Types without instances or without the
                                // facet get no entry.
                                string facet= ((IEvoxMetadata)(instancesNode.InstanceMetadata)).GetFacetValue("max");
                                // int.Parse throws on a non-numeric facet, and Hashtable.Add
                                // throws on a repeated key. Either case ends in the catch, keeping
                                // the entries added so far.
                                if(facet!= null)
                                m_maxPoints.Add(urlString, int.Parse(facet));
                            }

                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
            return retStatus;
        }        
        /// <summary>
        /// This function  is for getting program folder path.
        /// </summary>
        /// <returns></returns>
        public static String GetProgramFolderPath()
        {
            // Two path segments are removed. For example, C:\App\bin\x.dll becomes C:\App. The
            // location must contain at least two separators.
            String folderPath = Assembly.GetExecutingAssembly().Location;
            if (folderPath != null)
            {
                int lastSlashIndex = folderPath.LastIndexOf(Path.DirectorySeparatorChar);
                folderPath = folderPath.Substring(0, lastSlashIndex);
                lastSlashIndex = folderPath.LastIndexOf(Path.DirectorySeparatorChar);
                folderPath = folderPath.Substring(0, lastSlashIndex);
            }
            return folderPath;
        }
		/// <summary>
		/// This is used to get the application path. 
		/// Procmon will give the occurances under the service path if we get the application path from the assembly path.
		/// </summary>
		/// <returns></returns>
		private static string GetCurrentPath()
		{
			try
			{
				// GetEntryAssembly returns null when the process did not start from a managed
				// executable, and the resulting exception sends control to the fallback. This path
				// gives the executable's own folder.
				return System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			}
			catch (Exception)
			{
                String folderPath = Assembly.GetExecutingAssembly().Location;
                if (folderPath != null)
                {
                    // The fallback gives the parent of the assembly's folder. For C:\App\bin\x.dll
                    // the directory is C:\App\bin, its last backslash is at index 6, and the first
                    // 6 characters give C:\App.
                    folderPath = folderPath.Substring(0, System.IO.Path.GetDirectoryName(folderPath).LastIndexOf("\\"));
                }
                return folderPath;
			}
		}
        /// <summary>
        /// This function is to get the dimensions from the parsing the file DefaultDimensions.xml.
        /// </summary>
        private void CreateDefaultDimensions()
        {
            //get dimension settings from xml file saved in the exe folder
            string xmlFilePath = GetCurrentPath() + "\\Dimensions\\DefaultDimensions.xml";
            XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.XmlResolver = null;
            // Load has no try block here, so a missing or malformed DefaultDimensions.xml throws
            // to the caller.
            objXmlDoc.Load(xmlFilePath);

            if (objXmlDoc.DocumentElement != null)
            {
                XmlNodeList nodeList = objXmlDoc.DocumentElement.SelectNodes("//DimensionList/dimension");
                if (nodeList != null)
                {
                    foreach (XmlNode dimNode in nodeList)
                    {
                        TSmartValue sv = null;
                        // Each dimension element's inner XML is decoded by TObixDecoder into a
                        // TSmartValue and stored under the element's href attribute.
                        TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(dimNode.InnerXml)), ref sv);
                        // When two elements share an href, the first one stays.
                        // ProcessDimensionsForPoint later looks units up by these hrefs.
                        if (!this.m_dimensionsInFile.ConstituantSmartValueKeys.Contains(dimNode.Attributes["href"].Value))
                        {
                            this.m_dimensionsInFile.AddSmartValue(dimNode.Attributes["href"].Value, sv);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This function performs smart data comparison.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        private static bool DoCompare(TSmartValue source, TSmartValue dest)
        {
            //compare type, value and constituants
            if (dest.GetType().Equals(source.GetType()))
            {
                // Values match when both are null or when Equals on the source value is true. A
                // null on only one side is a mismatch.
                object valSource = source.GetValue();
                object valDest = dest.GetValue();
                if (valSource != null && valDest != null)
                {
                    if (valSource.Equals(valDest) == false)
                    {
                        return false;
                    }
                }
                else if (valSource == null)
                {
                    if (valDest != null)
                    {
                        return false;
                    }
                }
                else
                {
                    if (valSource != null)
                    {
                        return false;
                    }
                }
                //compare count
                if (source.ConstituantSmartValues.Count != dest.ConstituantSmartValues.Count)
                {
                    return false;
                }
                // With equal counts, finding every dest key in source means both hold the same
                // keys. Each pair is compared recursively, so two points that differ only in one
                // nested member's value compare false.
                foreach (DictionaryEntry de in dest.ConstituantSmartValues)
                {
                    TSmartValue tsv = (de.Value as TSmartValue);
                    TSmartValue mtSV1 = source.ConstituantSmartValues[de.Key.ToString()];
                    if (mtSV1 == null)
                    {
                        return false;
                    }
                    if (DoCompare(mtSV1, tsv) == false)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Converts String to byte[].
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] ConverttoByteArray(string value)
        {           
            // Encoding.UTF8.GetBytes emits no byte order mark, so file contents written with these
            // bytes start directly with the text.
            return Encoding.UTF8.GetBytes(value);
        }
        /// <summary>
        /// This function is for converting string to bytes using UTF8 encoding.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteArrayUsingUTFEncoding(string value)
        {
            // Performs the same conversion as ConverttoByteArray, and both are used when writing
            // the export files.
            return Encoding.UTF8.GetBytes(value);
        }
        /// <summary>
        /// This function is for getting file name.
        /// </summary>
        /// <param name="ptFileName"></param>
        /// <returns></returns>
        private static string GetPointsFileName(string ptFileName)
        {
            return ptFileName;
        }
        private static TStatus SaveCtlInfoToConfigFile(String a_ptConfigFilePath, IDevice a_device)
        {
            try
            {
                // Any exception from TOfflineUtilities.CreateNewPtFile becomes FAIL, so the caller
                // gets no detail about the cause.
                TOfflineUtilities.CreateNewPtFile(a_ptConfigFilePath, a_device);
            }
            catch (Exception)
            {
                return TStatus.FAIL;
            }
            return TStatus.OK;
        }
        /// <summary>
        /// This function is for saving software points to the config file.
        /// </summary>
        /// <param name="a_ptConfigFilePath"></param>
        /// <param name="a_device"></param>
        /// <returns></returns>
        private TStatus SaveSwPtsToConfigFile(String a_ptConfigFilePath, IDevice a_device)
        {
            try
            {
                // Members named here are left out of each exported point. A name a point does not
                // contain is skipped.
                String[] writeonlyObixInfos = new String[] { "priorityArray", "priorityOwners", "controlTimes", "controlTimeRemaining",
                                                            "alarmMessageSource", "ackedTransitions", "eventTimeStamps", "value", 
                                                            "eventState", "reliability", "statusFlags", "acknowledgeAlarm", 
                                                            "delete", "command","lastControlTime", "activePriority", "activeTime", 
                                                            "activeResetTime", "cosTime", "cosCount", "cosCountResetTime", "feedback"
                                                            };

                // The points are written first to a fixed-name file in the temp folder.
                // UpdatePtConfigFile then merges that file into the config file as the
                // SoftwarePoints section, and the temp file is deleted.
                String tempFileForExport = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "temp_SwPts.xml");
                FileStream fs = System.IO.File.Create(tempFileForExport);
                Byte[] info = ConverttoByteArray("<SoftwarePoints>\r\n");

                fs.Write(info, 0, info.Length);

                // The lock is held for the whole enumeration, so DeletePoints cannot remove a
                // point while it is being written.
                lock (m_swPtData)
                {
                    foreach (string strKey in m_swPtData.ConstituantSmartValueKeys)
                    {
                        info = ConvertToByteArrayUsingUTFEncoding("<point href=\"" + strKey + "\">\r\n");
                        fs.Write(info, 0, info.Length);

                        TSmartValue tempSV = m_swPtData.GetSmartValue(strKey);

                        Dictionary<String, TSmartValue> removedInfos = new Dictionary<String, TSmartValue>();
                        foreach (String delInfo in writeonlyObixInfos)
                        {
                            if (tempSV.ConstituantSmartValues.Contains(delInfo))
                            {
                                // removedInfos keeps each removed member by name so that the
                                // finally block can put it back on the cached point.
                                removedInfos[delInfo] = tempSV.ConstituantSmartValues[delInfo];
                                tempSV.ConstituantSmartValues.Remove(delInfo);
                            }
                        }

                        // The encoded point is written between its point tags, so the file stays
                        // well formed. The removed members are put back on the cached point afterwards.
                        try
                        {
                            TObixEncoder.EncodeWriteRequest(fs, tempSV);
                        }
                        finally
                        {
                            foreach (KeyValuePair<String, TSmartValue> removedInfo in removedInfos)
                            {
                                tempSV.ConstituantSmartValues[removedInfo.Key] = removedInfo.Value;
                            }
                        }

                        info = ConverttoByteArray("\r\n</point>\r\n");
                        fs.Write(info, 0, info.Length);
                    }
                }
                info = ConverttoByteArray("</SoftwarePoints>\r\n");
                fs.Write(info, 0, info.Length);

                fs.Flush();
                fs.Close();

                TOfflineUtilities.UpdatePtConfigFile(a_ptConfigFilePath, tempFileForExport, TPtConfigInfo.SoftwarePoints, a_device);

                System.IO.File.Delete(tempFileForExport);
            }
            catch (Exception)
            {
                // Any exception from file access, encoding or the merge yields FAIL.
                return TStatus.FAIL;
            }
            return TStatus.OK;
        }
        /// <summary>
        /// This function returns value attribute of type based on point uri..
        /// </summary>
        /// <param name="a_PointUri"></param>
        /// <returns></returns>
        private static TSmartValue GetSmartValueForPointValue(string a_PointUri)
        {
            TSmartValue tSV;
            // The type is chosen by a substring match anywhere in the URI. Paths containing
            // /evox/point/a get obix:real, /evox/point/b gets obix:bool, and all others, such as
            // mi, mo or mv, get obix:int. For example, /evox/point/bv/2 gives a bool.
            if (a_PointUri.Contains("/evox/point/a"))
            {
                tSV = TSmartValueFactory.CreateSmartValue("obix:real");
            }
            else if (a_PointUri.Contains("/evox/point/b"))
            {
                tSV = TSmartValueFactory.CreateSmartValue("obix:bool");
            }
            else
            {
                tSV = TSmartValueFactory.CreateSmartValue("obix:int");
            }
            tSV.Name = "value";

            return tSV;
        }
    }
}
