using System;
using System.Collections.Generic;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using System.Collections;

namespace OPSupport.App
{
    /*
     * sample uri for WatchService = "/evox/watchService"
     * 
     * WatchService delete:
     *  sample watch uri = /evox/watch1234/delete/increment or /evox/watch1234/delete/x What-Is Metadata.txt
     *  sample input = obix:Nil
     *  sample output = obix:Nil
     * 
     * WatchService invoke:
     *  sample uri = /evox/watchService/make
     *  sample input = obix:Nil
     *  sample output = obix:Watch
     * 
     * Watch add:
     *  sample watch uri = /evox/watch1234/add or /evox/watch1234/add/increment or /evox/watch1234/add/x What-Is Metadata.txt
     *  sample input = obix:WatchIn (elements = obix:WatchInItem)
     *  sample output = obix:WatchOut (elements = obix:WatchOutItem, href is element)
     * 
     * Watch remove:
     *  sample watch uri = /evox/watch1234/remove or /evox/watch1234/remove/increment or /evox/watch1234/remove/x What-Is Metadata.txt
     *  sample input = obix:WatchIn (elements = obix:WatchInItem)
     *  sample output = obix:Nil
     * 
     * Watch pollChanges:
     *  sample watch uri = /evox/watch1234/pollChanges or /evox/watch1234/pollChanges/increment or /evox/watch1234/pollChanges/x What-Is Metadata.txt
     *  sample input = obix:Nil
     *  sample output = obix:WatchOut (elements = obix:WatchOutItem)
     * 
     * Watch pollRefresh:
     *  sample watch uri = /evox/watch1234/pollRefresh or /evox/watch1234/pollRefresh/increment or /evox/watch1234/pollRefresh/x What-Is Metadata.txt
     *  sample input = obix:Nil
     *  sample output = obix:WatchOut (elements = obix:WatchOutItem)
     * 
    */
    public class AppWatchService
    {
        /*
         * sample uri for WatchService = "/evox/watchService"
         * 
         * WatchService delete:
         *  sample watch uri = /evox/watch1234/delete/increment or /evox/watch1234/delete/x What-Is Metadata.txt
         *  sample input = obix:Nil
         *  sample output = obix:Nil
         * 
         * WatchService invoke:
         *  sample uri = /evox/watchService/make
         *  sample input = obix:Nil
         *  sample output = obix:Watch
         * 
         * Watch add:
         *  sample watch uri = /evox/watch1234/add or /evox/watch1234/add/increment or /evox/watch1234/add/x What-Is Metadata.txt
         *  sample input = obix:WatchIn (elements = obix:WatchInItem)
         *  sample output = obix:WatchOut (elements = obix:WatchOutItem, href is element)
         * 
         * Watch remove:
         *  sample watch uri = /evox/watch1234/remove or /evox/watch1234/remove/increment or /evox/watch1234/remove/x What-Is Metadata.txt
         *  sample input = obix:WatchIn (elements = obix:WatchInItem)
         *  sample output = obix:Nil
         * 
         * Watch pollChanges:
         *  sample watch uri = /evox/watch1234/pollChanges or /evox/watch1234/pollChanges/increment or /evox/watch1234/pollChanges/x What-Is Metadata.txt
         *  sample input = obix:Nil
         *  sample output = obix:WatchOut (elements = obix:WatchOutItem)
         * 
         * Watch pollRefresh:
         *  sample watch uri = /evox/watch1234/pollRefresh or /evox/watch1234/pollRefresh/increment or /evox/watch1234/pollRefresh/x What-Is Metadata.txt
         *  sample input = obix:Nil
         *  sample output = obix:WatchOut (elements = obix:WatchOutItem)
         * 
        */

        #region Watch Service Relative Location
        private const string WATCH_SERVICE = "/evox/watchService/";
        /// <summary>
        /// MAKE is a full path rather than a suffix, because MakeWatch has no watch href yet to
        /// append it to.
        /// </summary>
        private const string MAKE = "/evox/watchService/make";
        /// <summary>
        /// DELETE, ADD and REMOVE are suffixes appended straight onto the watch href with no
        /// separator. The href therefore has to end in "/". For example, "/evox/watch1234/" + "add"
        /// gives "/evox/watch1234/add".
        /// </summary>
        private const string DELETE = "delete";
        private const string ADD = "add";
        private const string REMOVE = "remove";
        #endregion Watch Service Relative Location

        #region Watch Relative Location
        /// <summary>
        /// Like the other suffixes, these are concatenated directly onto WatchAtomRelativeLocation,
        /// so the stored href must end with a slash.
        /// </summary>
        private const string POLL_REFRESH = "pollRefresh";
        private const string POLL_CHANGES = "pollChanges";
        #endregion Watch Relative Location

        #region Private Member Variables
        private string m_serverAddress = "";
        /// <summary>
        /// The watch href stays empty until MakeWatch succeeds or a caller sets it. Every watch
        /// operation throws while it is empty.
        /// </summary>
        private string m_watchHref;
        /// <summary>
        /// This is a cache of the latest value for each watched point, keyed by the item href taken
        /// from WatchOut responses. Entries are overwritten on each poll and are never removed, not
        /// even by RemoveUriFromWatch or DeleteWatch.
        /// </summary>
        private readonly Dictionary<string, TSmartValue> m_smartValues = new Dictionary<string, TSmartValue>();
        /// <summary>
        /// This list holds only the hrefs from the most recent add or poll. It is cleared at the
        /// start of every AddToSmartValueDictionary call.
        /// </summary>
        private readonly List<string> m_changedUriList = new List<string>();
        #endregion Private Member Variables

        #region Error Handlings
        /// <summary>
        /// A key that is not in the cache reports false, the same as a healthy value. This makes it
        /// impossible to tell an unwatched uri apart from one with no error.
        /// </summary>
        public bool HasError(string a_strRelativeLocation)
        {
            bool bHasError = false;
            if (SmartValues.ContainsKey(a_strRelativeLocation))
            {
                TSmartValue Value = SmartValues[a_strRelativeLocation];
                if (Value != null)
                {
                    // An error can arrive two ways: as a TSmartError in place of the value, or as
                    // a normal value with Error set. Both count as an error here.
                    if ((Value is TSmartError) || (Value.Error != null))
                    {
                        bHasError = true;
                    }
                }
            }
            return bHasError;
        }
        #endregion Error Handlings

        #region Properties
        /// <summary>
        /// Property to get/set Server address
        /// </summary>
        public string ServerAddress
        {
            get
            {
                return m_serverAddress;
            }
            set
            {
                m_serverAddress = value;
            }
        }

        /// <summary>
        /// Property to get/set watch atom href.
        /// </summary>
        public string WatchAtomRelativeLocation
        {
            get
            {
                return m_watchHref;
            }
            set
            {
                m_watchHref = value;
            }
        }
        /// <summary>
        /// Property to get/set watch atom Constituant SmartValues.
        /// </summary>
        public Dictionary<string, TSmartValue> SmartValues
        {
            // The live dictionary is returned, not a copy. AddToSmartValueDictionary writes under
            // a lock on this same object, so a reader on another thread should lock it as well.
            get
            {
                return m_smartValues;
            }
        }
        /// <summary>
        /// List of changed Smartvalue's EVOX uri
        /// </summary>
        public List<string> ChangedUriList
        {
            // This is the live list, which is replaced in place on the next add or poll. Copy it
            // if it must outlive that call.
            get
            {
                return m_changedUriList;
            }
        }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AppWatchService()
        {
            ServerAddress = "";
            WatchAtomRelativeLocation = "";
            // The dictionary is already empty from its initializer, so this Clear has no effect.
            m_smartValues.Clear();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_serverAddress">Server address</param>
        public AppWatchService(string a_serverAddress)
        {
            ServerAddress = a_serverAddress;
            WatchAtomRelativeLocation = "";
            m_smartValues.Clear();
        }
        #endregion Constructor

        #region Watch
        #region MakeWatch
        /// <summary>
        /// Used to create a new watch atom.
        /// </summary>
        /// <returns>
        /// Status
        /// </returns>
        public TStatus MakeWatch()
        {
            // This check runs before anything is sent, so an empty address fails fast with
            // ArgumentException and not as a failed request.
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            string WatchRelativeLocation = MAKE;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:Watch");

            // The href is read from outputSmartValue whatever the status. DoOperation replaces
            // that value only on success. On failure the freshly created obix:Watch template is
            // read instead.
            TStatus status = DoOperation(WatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
            // The watch href is kept for every later add, remove, poll or delete. It must end in
            // "/" because those operations append their suffix without a separator.
            WatchAtomRelativeLocation = ((IPropertyAttributes)outputSmartValue.InstanceMetadata).Href;
            return status;
        }
        /// <summary>
        /// Used to create a new watch atom.
        /// </summary>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>
        /// Status
        /// </returns>
        public TStatus MakeWatch(string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid/Null server address");
            }
            // The address is stored on the instance before the call, so it persists for all later
            // calls even if MakeWatch fails.
            ServerAddress = a_serverAddress;
            return MakeWatch();
        }
        #endregion MakeWatch

        #region DeleteWatch
        /// <summary>
        /// Used to delete a watch atom.
        /// </summary>
        /// <returns>
        /// Status
        /// </returns>
        public TStatus DeleteWatch()
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            // For example, "/evox/watch1234/" + "delete" gives "/evox/watch1234/delete". The
            // stored href is not cleared afterwards, so a later call would still target the
            // deleted watch.
            string strWatchRelativeLocation = WatchAtomRelativeLocation + DELETE;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue outputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            return DoOperation(strWatchRelativeLocation, inputSmartvalue, ref outputSmartvalue);
        }
        /// <summary>
        /// Used to delete a watch atom.
        /// </summary>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>
        /// Status
        /// </returns>
        public TStatus DeleteWatch(string a_watchAtomRelativeLocation)
        {
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            // This permanently replaces the current watch href on the instance, not only for this
            // call.
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return DeleteWatch();
        }
        /// <summary>
        /// Used to delete a watch atom.
        /// </summary>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>
        /// Status
        /// </returns>
        public TStatus DeleteWatch(string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid/Null server address");
            }

            // Both fields are overwritten before the delete and stay set after it, whatever the
            // outcome.
            ServerAddress = a_serverAddress;
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return DeleteWatch();
        }
        #endregion DeleteWatch

        #region ReadWatch
        /// <summary>
        /// Method to read watch.
        /// </summary>
        /// <exception cref="Exception">Throws exception if read fails</exception>
        /// <returns>Returns watch smartValue</returns>
        public TSmartValue ReadWatch()
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server Address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid watch relative location");
            }

            TStatus status = TStatus.BAD_FAIL;
            AppObjectRead obj = new AppObjectRead();
            obj.ServerAddress = ServerAddress;
            obj.AddObject(WatchAtomRelativeLocation);
            // No callback or state is passed. The read completes before the status is returned.
            status = obj.Read(null, null);

            if (status != TStatus.BAD_OK)
            {
                throw new Exception("Failed reading a watch.");
            }
            // A BAD_OK status only means the request went through. The object itself can still
            // carry an error, so it is checked separately.
            if (obj.HasError(WatchAtomRelativeLocation))
            {
                throw new Exception("Failed reading a watch." + obj.GetErrorMessage(WatchAtomRelativeLocation));
            }
            return obj.GetObjectSmartValue(WatchAtomRelativeLocation);
        }
        #endregion ReadWatch

        #region isWatchExists
        /// <summary>
        /// Throws if a_watchVariable is null or empty. Any failure in ReadWatch propagates out of
        /// this method.
        /// </summary>
        public bool isWatchExists(string a_watchVariable)
        {
            bool bIsExists = false;
            if (string.IsNullOrEmpty(a_watchVariable))
            {
                throw new ArgumentNullException("a_watchVariable", "Invalid/Null watch variable");
            }
            // The stored watch href is switched to the watch service path for this read only,
            // and the previous href is put back afterwards.
            string strPrevWatchHref = WatchAtomRelativeLocation;
            WatchAtomRelativeLocation = WATCH_SERVICE;
            TSmartValue SmartVlaue;
            try
            {
                SmartVlaue = ReadWatch();
            }
            finally
            {
                WatchAtomRelativeLocation = strPrevWatchHref;
            }
            IDictionaryEnumerator oEnumerator = ((TSmartValueDictionary)SmartVlaue.ConstituantSmartValues).GetEnumerator();
            while (oEnumerator.MoveNext())
            {
                String WatchAtomSmartValueType = string.Empty;
                TSmartValue watchAtomValue = oEnumerator.Value as TSmartValue;
                if (watchAtomValue != null)
                {
                    if (watchAtomValue.InstanceMetadata != null)
                    {
                        WatchAtomSmartValueType = ((TEvoxMetadata)watchAtomValue.InstanceMetadata).ElementTypeName;
                    }
                    else
                    {
                        WatchAtomSmartValueType = ((TEvoxMetadata)watchAtomValue.Metadata).ElementTypeName;
                    }

                    // Only children whose element type is "list" are searched. This assumes the
                    // watch service object exposes its existing watches as a list.
                    if (WatchAtomSmartValueType.Equals("list"))
                    {
                        if (0 < watchAtomValue.ConstituantSmartValues.Count)
                        {
                            IDictionaryEnumerator oEnum = ((TSmartValueDictionary)watchAtomValue.ConstituantSmartValues).GetEnumerator();
                            while (oEnum.MoveNext())
                            {
                                TSmartValue watchValue = oEnum.Value as TSmartValue;
                                if (watchValue != null)
                                {
                                    // The comparison concatenates WATCH_SERVICE with the watch's
                                    // own href, so a_watchVariable must be given in that combined
                                    // form for a match.
                                    if ((WATCH_SERVICE + ((IPropertyAttributes)watchValue.InstanceMetadata).Href) == a_watchVariable)
                                    {
                                        bIsExists = true;
                                        // This break leaves only the inner loop. The outer loop
                                        // keeps scanning the remaining children, but bIsExists
                                        // stays true.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // An empty list ends the whole search with false. Any later list
                            // children are not examined.
                            bIsExists = false;
                            break;
                        }
                    }
                }
            }
            return bIsExists;
        }
        #endregion isWatchExists

        #region Watch Services
        #region AddUriToWatch
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(string a_strKey)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid watch or Watch is not created \n First create watch using 'MakeWatch' method");
            }
            TStatus eStatus;
            // For example, "/evox/watch1234/" + "add" gives "/evox/watch1234/add".
            string strWatchRelativeLocation = WatchAtomRelativeLocation + ADD;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:WatchIn");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:WatchOut");
            // The outer WatchIn comes from TSmartValueFactory, but the item is created through the
            // TConnectionManager singleton.
            TSmartValue SubInput = TConnectionManager.UniqueInstance.CreateSmartValue("obix:WatchInItem");
            SubInput.SetValue(a_strKey);
            // The uri is placed at index 0 of the "hrefs" list, so a single-uri WatchIn always
            // carries exactly one item.
            inputSmartvalue.GetSmartValue("hrefs").AddSmartValue(0, SubInput);
            eStatus = DoOperation(strWatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
            // The cache and ChangedUriList are updated only on success. A failed add leaves both
            // untouched.
            if (TStatus.BAD_OK == eStatus)
            {
                AddToSmartValueDictionary(outputSmartValue);
            }
            return eStatus;
        }
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(string a_strKey, string a_watchAtomRelativeLocation)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location.");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            // The caller's watch href replaces the stored one and stays in effect for later calls.
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return AddUriToWatch(a_strKey);
        }
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(string a_strKey, string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location.");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid/Null server address");
            }

            ServerAddress = a_serverAddress;
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            // The address and href are assigned before the call, so both persist after it, even if
            // the add fails.
            return AddUriToWatch(a_strKey);
        }
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(ArrayList a_uriList)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            // An empty list is rejected here rather than sending a WatchIn with no items.
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid watch \n Watch is not created \n First create watch using 'MakeWatch' method");
            }
            string WatchRelativeLocation = WatchAtomRelativeLocation + ADD;
            TStatus status;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:WatchIn");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:WatchOut");
            TSmartValue smartValue = inputSmartvalue.GetSmartValue("hrefs");
            int iCount = 0;
            // Every element must be a string. Any other element type throws InvalidCastException
            // during the foreach, before anything is sent.
            foreach (string strURI in a_uriList)
            {
                TSmartValue SubInput = TConnectionManager.UniqueInstance.CreateSmartValue("obix:WatchInItem");
                SubInput.SetValue(strURI);
                // Items are indexed 0..Count-1 in list order. For example, three uris go to
                // indexes 0, 1 and 2.
                smartValue.AddSmartValue(iCount, SubInput);
                iCount++;
            }
            status = DoOperation(WatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
            // The WatchOut lists the items the server actually added. Only those items enter the
            // cache.
            if (TStatus.BAD_OK == status)
            {
                AddToSmartValueDictionary(outputSmartValue);
            }
            return status;
        }
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(ArrayList a_uriList, string a_watchAtomRelativeLocation)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return AddUriToWatch(a_uriList);
        }
        /// <summary>
        /// Used to add an EVOX uri to watch. An watch is identifed by a unique EVOX uri.
        /// The dependents or variables for a UI client application are added to watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus AddUriToWatch(ArrayList a_uriList, string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid/Null server address");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            ServerAddress = a_serverAddress;
            return AddUriToWatch(a_uriList);
        }
        #endregion AddUriToWatch

        #region RemoveUriFromWatch
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(string a_strKey)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid watch \n First provide WatchAtomRelativeLocation.");
            }
            string strWatchRelativeLocation = WatchAtomRelativeLocation + REMOVE;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:WatchIn");
            // The output is obix:Nil, so nothing is read back. Removed uris stay in SmartValues
            // with their last cached value.
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue subInput = TConnectionManager.UniqueInstance.CreateSmartValue("obix:WatchInItem");
            subInput.SetValue(a_strKey);
            inputSmartvalue.GetSmartValue("hrefs").AddSmartValue(0, subInput);
            return DoOperation(strWatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
        }
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(string a_strKey, string a_watchAtomRelativeLocation)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location.");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return RemoveUriFromWatch(a_strKey);
        }
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_strKey">An EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(string a_strKey, string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_strKey))
            {
                throw new ArgumentNullException("a_strKey", "Invalid/Null uri string");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid WatchAtomRelativeLocation.");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid Server address.");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            ServerAddress = a_serverAddress;
            return RemoveUriFromWatch(a_strKey);
        }
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(ArrayList a_uriList)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid watch \n First provide WatchAtomRelativeLocation.");
            }
            string WatchRelativeLocation = WatchAtomRelativeLocation + REMOVE;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:WatchIn");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue smartValue = inputSmartvalue.GetSmartValue("hrefs");
            int iCount = 0;
            // As with add, the list must hold only strings, and the items are indexed 0..Count-1
            // in order.
            foreach (string strURI in a_uriList)
            {
                TSmartValue SubInput = TConnectionManager.UniqueInstance.CreateSmartValue("obix:WatchInItem");
                string uri = strURI;
                SubInput.SetValue(uri);
                smartValue.AddSmartValue(iCount, SubInput);
                iCount++;
            }
            return DoOperation(WatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
        }
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <param name="a_WatchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(ArrayList a_uriList, string a_WatchAtomRelativeLocation)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(a_WatchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_WatchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server address not found.");
            }
            WatchAtomRelativeLocation = a_WatchAtomRelativeLocation;
            return RemoveUriFromWatch(a_uriList);
        }
        /// <summary>
        /// Used to remove an EVOX uri from watch atom.
        /// </summary>
        /// <param name="a_uriList">List of EVOX uri</param>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus RemoveUriFromWatch(ArrayList a_uriList, string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (a_uriList == null)
            {
                throw new ArgumentNullException("a_uriList", "Empty uri list");
            }
            if (0 >= a_uriList.Count)
            {
                throw new ArgumentException("Empty uri list");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentNullException("a_watchAtomRelativeLocation", "Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentNullException("a_serverAddress", "Invalid/Null server address");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            ServerAddress = a_serverAddress;
            return RemoveUriFromWatch(a_uriList);
        }
        #endregion RemoveUriFromWatch

        #region pollRefresh
        /// <summary>
        /// Used to poll refresh for the watch atom.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <returns>Status</returns>
        public TStatus pollRefresh()
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server Address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            string WatchRelativeLocation = WatchAtomRelativeLocation + POLL_REFRESH;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:WatchOut");
            // The cache is fed from outputSmartValue even when status is BAD_FAIL. In that case it
            // is still the empty WatchOut template, which at most clears ChangedUriList.
            TStatus status = DoOperation(WatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
            AddToSmartValueDictionary(outputSmartValue);
            return status;
        }
        /// <summary>
        /// Used to poll refresh for the watch atom.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus pollRefresh(string a_watchAtomRelativeLocation)
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server Address not found.");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            // The stored href is replaced before polling, so later parameterless calls use this
            // watch.
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return pollRefresh();
        }
        /// <summary>
        /// Used to poll refresh for the watch atom.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <param name="a_WatchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus pollRefresh(string a_WatchAtomRelativeLocation, string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentException("Invalid/Null server Address");
            }
            ServerAddress = a_serverAddress;
            WatchAtomRelativeLocation = a_WatchAtomRelativeLocation;
            return pollRefresh();
        }
        #endregion pollRefresh

        #region pollChanges
        /// <summary>
        /// Used to poll for changes.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <returns>Status</returns>
        public TStatus pollChanges()
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server Address not found.");
            }
            if (string.IsNullOrEmpty(WatchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            string WatchRelativeLocation = WatchAtomRelativeLocation + POLL_CHANGES;
            TSmartValue inputSmartvalue = TSmartValueFactory.CreateSmartValue("obix:Nil");
            TSmartValue outputSmartValue = TSmartValueFactory.CreateSmartValue("obix:WatchOut");
            // As with pollRefresh, the output is parsed whether or not the operation succeeded.
            TStatus status = DoOperation(WatchRelativeLocation, inputSmartvalue, ref outputSmartValue);
            // ChangedUriList ends up holding only the uris reported in this poll, because the
            // previous list is cleared first.
            AddToSmartValueDictionary(outputSmartValue);
            return status;
        }
        /// <summary>
        /// Used to poll for changes.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <returns>Status</returns>
        public TStatus pollChanges(string a_watchAtomRelativeLocation)
        {
            if (string.IsNullOrEmpty(ServerAddress))
            {
                throw new ArgumentException("Server Address not found.");
            }
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return pollChanges();
        }
        /// <summary>
        /// Used to poll for changes.
        /// The watch atom variable list is updated in cache.
        /// Use 'Smartvalue' dictionary to get required smartvalue.
        /// </summary>
        /// <param name="a_watchAtomRelativeLocation">Watch Atom Relative Location</param>
        /// <param name="a_serverAddress">Server address</param>
        /// <returns>Status</returns>
        public TStatus pollChanges(string a_watchAtomRelativeLocation, string a_serverAddress)
        {
            if (string.IsNullOrEmpty(a_watchAtomRelativeLocation))
            {
                throw new ArgumentException("Invalid/Null watch relative location");
            }
            if (string.IsNullOrEmpty(a_serverAddress))
            {
                throw new ArgumentException("Invalid/Null server Address");
            }
            ServerAddress = a_serverAddress;
            WatchAtomRelativeLocation = a_watchAtomRelativeLocation;
            return pollChanges();
        }
        #endregion pollChanges
        #endregion Watch Services
        #endregion Watch

        #region Private Methods
        /// <summary>
        /// Used to perform an operation.
        /// </summary>
        /// <param name="a_RelativeLocation">Operation Relative Location</param>
        /// <param name="a_svOpIn">Input SmartValue</param>
        /// <param name="a_svOpOut">Output SmartValue</param>
        /// <returns>Status</returns>
        private TStatus DoOperation(string a_RelativeLocation, TSmartValue a_svOpIn, ref TSmartValue a_svOpOut)
        {
            TStatus status;
            AppOperation Operation = new AppOperation();
            Operation.ServerAddress = ServerAddress;
            Operation.RelativeLocation = a_RelativeLocation;
            Operation.InputValue = a_svOpIn;
            // The output template is passed in so the operation knows the expected contract type.
            Operation.OutputValue = a_svOpOut;
            status = Operation.PerformOperation(null, null);
            if (status != TStatus.BAD_OK)
            {
                status = TStatus.BAD_FAIL;
                Console.WriteLine("Operation failed");
            }
            else
            {
                if (Operation.HasOutputError())
                {
                    string strErrorMessage = Operation.GetOutputErrorMessage;
                    Console.WriteLine("Output error message \n" + strErrorMessage);
                    status = TStatus.BAD_FAIL;
                }
                else
                {
                    // a_svOpOut is replaced only on full success. On failure the caller keeps the
                    // template it passed in.
                    a_svOpOut = Operation.OutputValue;
                }
            }
            return status;
        }
        /// <summary>
        /// Method to add changed variables to cache.
        /// The valid output backlinks are added to smartvalue dictionary.
        /// The key of dictionary is Sub-output back link
        /// </summary>
        /// <param name="a_smartValues">Output TSmartvalue</param>
        private void AddToSmartValueDictionary(TSmartValue a_smartValues)
        {
            // The change list is cleared before parsing, so an output with no items leaves it
            // empty.
            m_changedUriList.Clear();
            IDictionaryEnumerator oEnumerator = ((TSmartValueDictionary)a_smartValues.ConstituantSmartValues).GetEnumerator();
            while (oEnumerator.MoveNext())
            {
                TSmartValue Value = oEnumerator.Value as TSmartValue;
                // Children with no constituents, such as scalar fields, are skipped. Only
                // list-like children supply items.
                if ((Value != null) && 0 < Value.ConstituantSmartValues.Count)
                {
                    IDictionaryEnumerator oEnum = ((TSmartValueDictionary)Value.ConstituantSmartValues).GetEnumerator();
                    while (oEnum.MoveNext())
                    {
                        TSmartValue tempValue = oEnum.Value as TSmartValue;
                        if (tempValue != null)
                        {
                            String uri = ((IPropertyAttributes)tempValue.InstanceMetadata).Href;
                            // The lock covers only the dictionary update and the list append, not
                            // the whole walk.
                            lock (m_smartValues)
                            {
                                // The last value wins for a duplicate href. The href is added to
                                // the change list again each time it appears.
                                if (m_smartValues.ContainsKey(uri))
                                    m_smartValues[uri] = tempValue;
                                else
                                    m_smartValues.Add(uri, tempValue);
                                m_changedUriList.Add(uri);
                            }
                        }
                    }
                }
            }
        }
        #endregion Private Methods
    }
}
