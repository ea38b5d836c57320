/*
 * Reads the controller's dimensionality configuration and turns each dimension into an
 * AppPointDimension keyed by its integer Value, keeping the raw smart values alongside in
 * m_DimensionData. GetDimensionListFromDevice reads the list object at DIMENSION_URI, builds one
 * href per entry, fetches them all through TControllerInfo.ReadController and fills both
 * collections. GetAppPointDimension converts each smart value and looks up a unit symbol from the
 * unit string. The two list getters load lazily, DimensionListInstance loads at once, and
 * PopulateDimensionList fills the dictionary from data already in hand. Before each read, the
 * reader's ServerAddress is reset from this object's ServerAddress.
 */
using System;
using System.Collections.Generic;
using TObjectModel;
using TMetadata;
using TOPKernel;
using TOPBase;
using TOPBase.TLogMgr;
using TObjectModel.TObjectMgr;
 

namespace OPSupport.App
{
    /// <summary>
    /// List of point dimensions read from the controller.
    /// </summary>
    public class AppPointDimensionList : AppBase
    {
        /// <summary>
        /// Reader shared by every load in this object; with a null reader a load returns
        /// UNAVAILABLE and leaves an empty dictionary.
        /// </summary>
        private AppObjectRead m_ObjectReader;
        /// <summary>
        /// Keyed by dimension number; null means not yet loaded, which is what DimensionList tests
        /// before loading.
        /// </summary>
        private Dictionary<int, AppPointDimension> m_dimensionList = null;
        private const string DIMENSION_URI = "/evox/config/dimensionality";
        /// <summary>
        /// Raw dimension smart values, keyed by the same keys that become each dimension's Href;
        /// both constructors create it so DimensionDataList can test PropertyCount without a null
        /// check.
        /// </summary>
        TSmartData m_DimensionData;
        public Dictionary<int, AppPointDimension> DimensionList
        {
            get
            {
                // A failed load still leaves an empty dictionary rather than null, so later gets
                // do not retry the device.
                if (null == m_dimensionList)
                {
                    GetDimensionListFromDevice();
                }
                return this.m_dimensionList;

            }
            set
            {
                this.m_dimensionList = value;
            }
        }

        public TSmartData DimensionDataList
        {
            get
            {
                // An empty container counts as not loaded, so a load that found nothing is retried
                // on every get; PopulateDimensionList empties it without refilling, so the next
                // get after that reads from the device.
                if (m_DimensionData.PropertyCount < 1)
                {
                    GetDimensionListFromDevice();
                }
                return m_DimensionData;
            }
            set { m_DimensionData = value; }
        }

        public AppPointDimensionList(AppObjectRead a_reader)
        {
            this.m_ObjectReader = a_reader;
            this.m_DimensionData = TSmartDataFactory.CreateSmartData();
        }
        /// <summary>
        /// Only for DimensionListInstance, which sets the reader itself; m_DimensionData starts
        /// empty.
        /// </summary>
        private AppPointDimensionList()
        {
            this.m_DimensionData = TSmartDataFactory.CreateSmartData();
        }
        /// <summary>
        /// Linear search over DimensionList, which may trigger the device load; returns the Symbol
        /// of the first entry whose Unit equals a_contract, or an empty string when none does.
        /// </summary>
        public string GetSymbolForDimension(string a_contract)
        {
            foreach (KeyValuePair<int, AppPointDimension> kvp in DimensionList)
            {
                if (kvp.Value.Unit == a_contract)
                {
                    return kvp.Value.Symbol;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Loads at once instead of on first use; the reader and this object are both given
        /// a_address, which GetDimensionListFromDevice then uses.
        /// </summary>
        public static AppPointDimensionList DimensionListInstance(string a_address)
        {
            AppPointDimensionList instance = new AppPointDimensionList();
            instance.m_ObjectReader = new AppObjectRead();
            instance.m_ObjectReader.ServerAddress = a_address;
            instance.ServerAddress = a_address;
            instance.GetDimensionListFromDevice();
            return instance;
        }
        /// <summary>
        /// Returns null for a null input; otherwise dimensionality, label and unit are each copied
        /// only when present, so absent ones leave Value 0 and the strings null.
        /// </summary>
        private AppPointDimension GetAppPointDimension(TSmartValue a_DimensionSV)
        {
            AppPointDimension appDimension = null;
            if (a_DimensionSV != null)
            {
                appDimension = new AppPointDimension();
                appDimension.Href = a_DimensionSV.InstanceMetadata.Href;
                if (a_DimensionSV.ConstituantSmartValues.Contains("dimensionality"))
                {
                    appDimension.Value = (int)a_DimensionSV.ConstituantSmartValues["dimensionality"].GetValue();
                }
                if (a_DimensionSV.ConstituantSmartValues.Contains("label"))
                {
                    appDimension.Label = a_DimensionSV.ConstituantSmartValues["label"].GetValue().ToString();
                }
                if (a_DimensionSV.ConstituantSmartValues.Contains("unit"))
                {
                  appDimension.Unit = a_DimensionSV.ConstituantSmartValues["unit"].GetValue().ToString();
                }
                if (!string.IsNullOrEmpty(appDimension.Unit))
                {
                    // The symbol is derived from the unit string itself, and only when that string
                    // is non-empty.
                    appDimension.Symbol = GetUnitSymbol(appDimension.Unit);    
                }
            }
            return appDimension;
        }
        /// <summary>
        /// Reads one dimension object by href; returns null when there is no reader, when the read
        /// is not OK, or on an IOException, which is logged.
        /// </summary>
        private AppPointDimension GetDimensionFromDevice(string a_href)
        {
            try
            {
                TStatus status = TStatus.UNAVAILABLE;
                if (null != m_ObjectReader)
                {
                    m_ObjectReader.ServerAddress = ServerAddress;
                    // Clearing first makes the read fetch only this href, not URIs queued by
                    // earlier calls on the shared reader.
                    m_ObjectReader.ClearAllUri();
                    m_ObjectReader.AddObject(a_href);
                    status = m_ObjectReader.Read(null, null);
                }

                if (status != TStatus.OK)
                {
                    return null;
                }
                TSmartValue dimensionSV = m_ObjectReader.GetObjectSmartValue(a_href);
                return GetAppPointDimension(dimensionSV);
            }
            catch (System.IO.IOException ioException)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ioException);
                return null;
            }
        }

        /// <summary>
        /// Converts an already read smart value without touching the device; an IOException is
        /// logged and gives null.
        /// </summary>
        private AppPointDimension GetDimensionFromDevice(TSmartValue a_svDimension)
        {
            try
            {
                return GetAppPointDimension(a_svDimension);
            }
            catch (System.IO.IOException ioException)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ioException);
                return null;
            }
        }

        /// <summary>
        /// Replaces the dictionary up front but clears m_DimensionData only after the list read
        /// succeeds, so a failed read leaves an empty dictionary beside the old raw data. Returns
        /// the read's status when it is not OK, UNAVAILABLE on an IOException, and otherwise OK,
        /// even when ReadController returns null.
        /// </summary>
        internal TStatus GetDimensionListFromDevice()
        {
            try
            {
                TStatus status = TStatus.UNAVAILABLE;
                m_dimensionList = new Dictionary<int,AppPointDimension>();
                if (null != m_ObjectReader)
                {
                    m_ObjectReader.ServerAddress = ServerAddress;
                    m_ObjectReader.ClearAllUri();
                    m_ObjectReader.ServerAddress = ServerAddress;
                    m_ObjectReader.AddObject(DIMENSION_URI);
                    status = m_ObjectReader.Read(null, null);
                }
                
                if (status != TStatus.OK)
                {
                    return  status;
                }
                TSmartValue dimensionSV = m_ObjectReader.GetObjectSmartValue(DIMENSION_URI);

                if (m_DimensionData == null)
                {
                    m_DimensionData = TSmartDataFactory.CreateSmartData();
                }
                m_DimensionData.ClearContents();
  
                //Get all the dimensions
                System.Collections.ArrayList controllerlist = new System.Collections.ArrayList();

                // Each constituent's value is a dimension name appended to the list's relative
                // URI; for example, a RelativeURI of /a/b and a value x give /a/b/x.
                foreach (string key in dimensionSV.ConstituantSmartValues.Keys)
                {
                    string dimension = dimensionSV.ConstituantSmartValues[key].GetValue().ToString();
                    string href = dimensionSV.RelativeURI + "/" + dimension;

                    if (href != null)
                        controllerlist.Add(href);
                }
                // All hrefs are fetched in one call, and the returned container's keys are used as
                // each dimension's Href.
                TSmartData conData = TControllerInfo.ReadController(this.ServerAddress, controllerlist);
                if (conData != null)
                {
                    foreach (string key in conData.ConstituantSmartValueKeys)
                    {
                        TSmartValue dim = conData.GetSmartValue(key);
                        // For a repeated key, the first smart value is kept.
                        if (!m_DimensionData.ConstituantSmartValueKeys.Contains(key))
                        {
                            m_DimensionData.AddSmartValue(key, dim);
                        }
                        AppPointDimension appDimension = GetDimensionFromDevice(dim); 
                        appDimension.Href = key;
                        // Dimensions sharing a Value keep only the first one seen, while their
                        // smart values are still added to m_DimensionData, so the two collections
                        // can differ in count.
                        if (!m_dimensionList.ContainsKey(appDimension.Value))
                        {
                            m_dimensionList.Add(appDimension.Value, appDimension);
                        }
                    }
                }
            }
            catch (System.IO.IOException ioException)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ioException);
                return TStatus.UNAVAILABLE;
            }
            return TStatus.OK;
        }

        /// <summary>
        /// Rebuilds the dictionary from supplied data without device access; null entries are
        /// skipped, and for a duplicated Value the first is kept.
        /// </summary>
        public void PopulateDimensionList(TSmartData dimensionData)
        {
            this.m_DimensionData.ClearContents();
            if (null == this.m_dimensionList)
            {
                this.m_dimensionList = new Dictionary<int, AppPointDimension>();
            }
            this.m_dimensionList.Clear();
            foreach (string key in dimensionData.ConstituantSmartValueKeys)
            {
                TSmartValue dim = dimensionData.GetSmartValue(key);
                if (null != dim)
                {
                    AppPointDimension appDimension = GetAppPointDimension(dim);
                    if (!m_dimensionList.ContainsKey(appDimension.Value))
                    {
                        m_dimensionList.Add(appDimension.Value, appDimension);
                    }
                    
                }
            }
        }
        /// <summary>
        /// Passes the unit string to TSmartValueFactory.CreateSmartValue and reads its symbol
        /// member; a missing symbol, or an XML or IO error (logged), yields an empty string.
        /// </summary>
        private static string GetUnitSymbol(string a_contract)
        {
            string symbol = string.Empty;
            try
            {
                TSmartValue contractSV = TSmartValueFactory.CreateSmartValue(a_contract);
                if (contractSV.ConstituantSmartValues.Contains("symbol"))
                {
                    symbol = contractSV.ConstituantSmartValues["symbol"].GetValue().ToString();
                }
            }
            catch(System.Xml.XmlException e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            catch (System.IO.IOException ioException)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(ioException);
            }
            return symbol;

        }
    }
}
