using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using TOPBase;
using TOPKernel;
using TMetadata;
using TObjectModel.TObjectMgr;
using TObjectModel;

namespace OPSupport.App
{
    /// <summary>
    /// This class provides access to role items based on their keys.
    /// It provides methods to 
    /// Read the role itmes from the unit
    /// Get the smart values for a given key
    /// Write the smart values to the unit
    /// Translate between keys and Uris
    /// </summary>
    public class AppRole : AppBase
    {
        #region Public Enum Declarations
        /// <summary>
        /// Which controller kind the role document is read for; passed to AppRoleManager.
        /// </summary>
        public enum DeviceType
        {
            UC800,
            UC400,
            SystemController,
            Chiller = UC800
        }

        /// <summary>
        /// The numeric values are explicit, so code that stores or sends them depends on this
        /// numbering staying fixed.
        /// </summary>
        public enum RoleType
        {
            Status = 0,
            Setpoints = 1,
            PurgeSetting = 2,
            FeatureSettings = 3,
            CustomRole = 4,
            ASHRAEReport = 5,
            DuplexStatus = 6,
            DuplexSetpoints = 7,
            DuplexPurgeSetting = 8,
            DuplexFeatureSettings = 9,
            DuplexASHRAEReport = 10,
            CVRStatus=11,
            CVRSetpoints = 12,
            CVRPurgeSetting = 13,
            CVRFeatureSettings = 14,
            CVRASHRAEReport = 15
        }
        #endregion Public Enum Declarations
        
        #region Private Member Data
        /// <summary>
        /// Role Information
        /// </summary>
        Dictionary<string, RoleGroup> m_roleGroups = new Dictionary<string, RoleGroup>();
        /// <summary>
        /// Each key maps to one uri; m_smartValues then maps that uri to its last read value, or
        /// null until read. Several keys may share one uri.
        /// </summary>
        Dictionary<string, string> m_keyToUri = new Dictionary<string, string>();
        Dictionary<string, TSmartValue> m_smartValues = new Dictionary<string, TSmartValue>();
        #endregion Private Member Data

        #region Public Properties
        /// <summary>
        /// Returns deep copies under the lock, so callers can change the groups without touching
        /// the cached ones.
        /// </summary>
        public ReadOnlyCollection<RoleGroup> RoleGroups
        {
            get
            {
   
                List<RoleGroup> roleGroupList = new List<RoleGroup>();
                lock (m_roleGroups)
                {
                    Dictionary<string, RoleGroup>.Enumerator roleEnumerator = m_roleGroups.GetEnumerator();
                    while (roleEnumerator.MoveNext())
                    {
                        roleGroupList.Add(roleEnumerator.Current.Value.DeepCopy());
                    }
                }
                return new ReadOnlyCollection<RoleGroup>(roleGroupList);
            } 
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Get the smart value for the specifed key
        /// </summary>
        /// <param name="a_key">Unique key identifying the desired RoleItem</param>
        /// <returns>Smart Value assocaited with the key, null if the key is defintion. or if the smart avlue has not been read</returns>
        public TSmartValue GetSmartValue(string a_key)
        {
            // Locks on m_smartValues, which also guards m_keyToUri reads here; code that changes
            // either map should hold the same lock.
            TSmartValue smartValue = null;
            lock (m_smartValues)
            {
                // Null when the key is unknown, when its uri is null, or when the value has not
                // been read yet.
                if( m_keyToUri.ContainsKey(a_key) )
                {
                    string uri = m_keyToUri[a_key];
                    if(uri != null && m_smartValues.ContainsKey(uri) )
                    {
                        smartValue = m_smartValues[uri];
                    }
                }
            }
            return smartValue;
        }

        /// <summary>
        /// Get the smart value for the specifed Uri
        /// </summary>
        /// <param name="a_strURI">Uri for the smart value</param>
        /// <returns>Smart Value assocaited with the Uri, null if the Uri is defintion. or if the smart value has not been read</returns>
        public TSmartValue GetSmartValueForUri(string a_strURI)
        {
            TSmartValue smartValue = null;
            lock (m_smartValues)
            {
                if (m_smartValues.ContainsKey(a_strURI))
                {
                    smartValue = m_smartValues[a_strURI];
                }
            }
            return smartValue;
        }

        /// <summary>
        /// Returns true if the smart value for the specifed key has an error, false otherwise
        /// </summary>
        /// <param name="a_strKey">Unique key identifying the desired RoleItem</param>
        /// <returns></returns>
        public bool HasError(string a_strKey)
        {
            bool error = false;

            TSmartValue smartValue = GetSmartValue(a_strKey);
            if (null != smartValue )
            {
                // An item counts as in error either when the value is itself a TSmartError or when
                // it carries an attached error.
                if (smartValue is TSmartError || null != smartValue.Error)
                {
                    error = true;
                }
            }

            return error;
        }

        /// <summary>
        /// Returns the error message for the smart value for the specifed key
        /// </summary>
        /// <param name="a_strKey">Unique key identifying the desired RoleItem</param>
        /// <returns>Eror message or null if no error present.</returns>
        public string GetErrorMessage(string a_strKey)
        {
            string errorMessage = null;
            
            TSmartValue smartValue = GetSmartValue(a_strKey);
            if (null != smartValue )
            {
                TSmartError error = smartValue as TSmartError;
                // A TSmartError value takes precedence over an attached error.
                if (null == error && null != smartValue.Error)
                {
                    error = smartValue.Error;
                }

                if (null != error )
                {
                    errorMessage = error.ErrorMessage;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns true if the smart value for the specifed key IsValType, false otherwise
        /// </summary>
        /// <param name="a_strKey">Unique key identifying the desired RoleItem</param>
        /// <returns></returns>
        public bool HasValue(string a_strKey)
        {
            bool hasValue = false;

            TSmartValue smartValue = GetSmartValue(a_strKey);
            if (null != smartValue)
            {
                // False when the value is unread or its metadata is not Evox metadata.
                TEvoxMetadata metadata = smartValue.Metadata as TEvoxMetadata;
                if (null != metadata )
                {
                    hasValue = metadata.IsValType();
                }
            }
            return hasValue;
         }

        /// <summary>
        /// Returns the actual value for the specifed key if present, otherwise null
        /// </summary>
        /// <param name="a_strKey">Unique key identifying the desired RoleItem</param>
        /// <returns>Value or null if not present or in error.</returns>
        public object GetObjectValue(string a_strKey)
        {
            object objectValue = null;

            TSmartValue smartValue = GetSmartValue(a_strKey);
            // Errors give null, so a null result cannot tell an unread value, an error and a null
            // value apart.
            if( null != smartValue && !(smartValue is TSmartError) && null == smartValue.Error)
            {
                objectValue = smartValue.GetValue();
            }

            return objectValue;
        }

        /// <summary>
        /// Returns true if the smart value for the specifed URI has an error, false otherwise
        /// </summary>
        /// <param name="a_strURI">Unique URI identifying the desired RoleItem</param>
        /// <returns></returns>
        public bool HasErrorForURI(string a_strURI)
        {
            bool error = false;

            TSmartValue smartValue = GetSmartValueForUri(a_strURI);
            if (null != smartValue)
            {
                if (smartValue is TSmartError || null != smartValue.Error)
                {
                    error = true;
                }
            }

            return error;
        }

        /// <summary>
        /// Returns the error message for the smart value for the specifed URI
        /// </summary>
        /// <param name="a_strURI">Unique URI</param>
        /// <returns>Eror message or null if no error present.</returns>
        public string GetErrorMessageForURI(string a_strURI)
        {
            string errorMessage = null;

            TSmartValue smartValue = GetSmartValueForUri(a_strURI);
            if (null != smartValue)
            {
                TSmartError error = smartValue as TSmartError;
                if (null == error && null != smartValue.Error)
                {
                    error = smartValue.Error;
                }

                if (null != error)
                {
                    errorMessage = error.ErrorMessage;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns true if the smart value for the specifed uri IsValType, false otherwise
        /// </summary>
        /// <param name="a_strURI">Unique URI</param>
        /// <returns></returns>
        public bool HasValueForURI(string a_strURI)
        {
            bool hasValue = false;

            TSmartValue smartValue = GetSmartValueForUri(a_strURI);
            if (null != smartValue)
            {
                TEvoxMetadata metadata = smartValue.Metadata as TEvoxMetadata;
                if (null != metadata)
                {
                    hasValue = metadata.IsValType();
                }
            }
            return hasValue;
        }

        /// <summary>
        /// Returns the actual value for the specifed Uri if present, otherwise null
        /// </summary>
        /// <param name="a_strURI">Unique URI</param>
        /// <returns>Value or null if not present or in error.</returns>
        public object GetObjectValueForURI(string a_strURI)
        {
            object objectValue = null;

            TSmartValue smartValue = GetSmartValueForUri(a_strURI);
            if (null != smartValue && !(smartValue is TSmartError) && null == smartValue.Error)
            {
                objectValue = smartValue.GetValue();
            }

            return objectValue;
        }

        /// <summary>
        /// Initialize the RoleGroups list with role group items based on the specified
        /// RoleType and DeviceType
        /// </summary>
        /// <param name="a_roleType">RoleType</param>
        /// <param name="a_deviceType">DeviceType</param>
        /// <param name="a_backgroundWorker">Background Worker, param can be null</param>
        /// <param name="a_eventArgs">Event args, param can be null</param>
        /// <returns>status flag</returns>
        public TStatus ReadRoleDocument(RoleType a_roleType, DeviceType a_deviceType, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status;
            AppRoleManager roleDoc = new AppRoleManager();
            status = roleDoc.ReadRoleDocument(ServerAddress, a_roleType, a_deviceType);
            if( TStatus.OK == status )
            {
                lock (m_roleGroups)
                {
                    foreach (RoleGroup roleGroup in roleDoc.RoleGroups)
                    {
                        m_roleGroups[roleGroup.Name] = roleGroup;
                    }
                }

                InitializeKeyURIMap();
            }

            // Cancellation is only checked after the work is done; it sets Cancel instead of the
            // result, but the work has still been applied.
            if (a_eventArgs != null && a_backgroundWorker != null )
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending )
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>
        /// Initialize the RoleGroups list with role group items in the given role doc
        /// </summary>
        /// <param name="a_RoleDoc">role documents</param>
        /// <param name="a_backgroundWorker">Background Worker, param can be null</param>
        /// <param name="a_eventArgs">Event args, param can be null</param>
        /// <returns>status flag</returns>
        public TStatus ReadRoleDocument(string a_RoleDoc, BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.OK;
            AppRoleManager roleDoc = new AppRoleManager();
            status = roleDoc.ReadRoleDocument(ServerAddress, a_RoleDoc);
            if (TStatus.OK == status)
            {
                lock (m_roleGroups)
                {
                    foreach (RoleGroup roleGroup in roleDoc.RoleGroups)
                    {
                        m_roleGroups[roleGroup.Name] = roleGroup;
                    }
                }

                InitializeKeyURIMap();
            }

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>
        /// Initialize the RoleGroups list with role group item "EquipmentRole"
        /// if present in the list, none otherwise
        /// </summary>
        /// <param name="a_backgroundWorker">Background Worker, param can be null</param>
        /// <param name="a_eventArgs">Event args, param can be null</param>
        /// <returns>status flag</returns>
        public TStatus ReadEquipmentRole(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.OK;
            AppRoleManager roleManager = new AppRoleManager();
            RoleGroup roleGroup = null;

            status = roleManager.ReadEquipmentRole(ServerAddress, ref roleGroup);
            // roleGroup is assumed set by the manager whenever it returns OK.
            if (TStatus.OK == status && roleGroup.RoleItems.Count > 0)
            {
                lock (m_roleGroups)
                {
                    m_roleGroups["EquipmentRole"] = roleGroup;
                }
                InitializeKeyURIMap();
            }

            // Unlike the other readers, this one never checks for cancellation and sets the result
            // even without a worker.
            if (a_eventArgs != null)
            {
                a_eventArgs.Result = status;
            }

            return status;
        }

        /// <summary>
        /// Read all the smart values associated with the value uri's in the role items
        /// </summary>
        /// <param name="a_backgroundWorker">Background Worker, param can be null</param>
        /// <param name="a_eventArgs">Event args, param can be null</param>
        public TStatus ReadRoleValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.OK;
            // Held for the whole read, so value lookups on other threads wait until the device
            // answers.
            lock (m_smartValues)
            {
                AppObjectRead readObj = new AppObjectRead();
                readObj.ServerAddress = ServerAddress;

                Dictionary<string, TSmartValue>.Enumerator smartValueEnumerator = m_smartValues.GetEnumerator();
                // Uris whose smart values have not been read yet
                List<string> emptyList = new List<string>();

                while (smartValueEnumerator.MoveNext())
                {
                    readObj.AddObject(smartValueEnumerator.Current.Key, smartValueEnumerator.Current.Value);
                    // A null smart value is filled in from the reader after the read
                    if (null == smartValueEnumerator.Current.Value)
                    {
                        emptyList.Add(smartValueEnumerator.Current.Key);
                    }
                }

                status = readObj.Read(null, null);
                foreach (string s in emptyList)
                {
                    m_smartValues[s] = readObj.GetObjectSmartValue(s);
                }

            }

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>
        /// Write all the smart value for which a key or uri entry is present in the role items
        /// </summary>
        /// <param name="a_backgroundWorker">Background Worker, param can be null</param>
        /// <param name="a_eventArgs">Event args, param can be null</param>
        public TStatus WriteRoleValues(BackgroundWorker a_backgroundWorker, DoWorkEventArgs a_eventArgs)
        {
            TStatus status = TStatus.OK;
            lock (m_smartValues)
            {
                AppObjectWrite writeObj = new AppObjectWrite();
                writeObj.ServerAddress = ServerAddress;

                Dictionary<string, TSmartValue>.Enumerator smartValueEnumerator = m_smartValues.GetEnumerator();
                while (smartValueEnumerator.MoveNext())
                {
                    if (null != smartValueEnumerator.Current.Value)
                    {
                        writeObj.AddObject(smartValueEnumerator.Current.Key, smartValueEnumerator.Current.Value);
                    }
                }
                status = writeObj.Write(null, null);
            }

            if (a_eventArgs != null && a_backgroundWorker != null)
            {
                if (a_backgroundWorker.WorkerSupportsCancellation == true && a_backgroundWorker.CancellationPending)
                {
                    a_eventArgs.Cancel = true;
                }
                else
                {
                    a_eventArgs.Result = status;
                }
            }

            return status;
        }

        /// <summary>
        /// Initialize the key to uri and uri to smart value maps with all
        /// the entries from the RoleGroups list
        /// </summary>
        public void InitializeKeyURIMap()
        {
            lock (m_smartValues)
            {
            m_smartValues.Clear();
            m_keyToUri.Clear();

            // RoleGroups makes deep copies, so the maps are built from copies of the groups.
            foreach (RoleGroup roleGroup in this.RoleGroups)
            {
                foreach (RoleItem roleItem in  roleGroup.RoleItems.Values)
                {
                    
                    AddRoleKeyUri(roleItem.RoleKey, roleItem.RelativeLocation);
                    if (roleItem.OverrideItem != null)
                    {
                        RoleOverrideItem overrideItem = roleItem.OverrideItem;
                        // An override pair is mapped only when both its key and uri are non-empty.
                        if (!string.IsNullOrEmpty(overrideItem.OverrideKey) && !string.IsNullOrEmpty(overrideItem.OverrideUri))
                        {
                            AddRoleKeyUri(overrideItem.OverrideKey, overrideItem.OverrideUri);
                        }

                        if (!string.IsNullOrEmpty(overrideItem.OverrideValKey) && !string.IsNullOrEmpty(overrideItem.OverrideValUri))
                        {
                            AddRoleKeyUri(overrideItem.OverrideValKey, overrideItem.OverrideValUri);
                        }
                        if (!string.IsNullOrEmpty(overrideItem.OverrideTimeRemainingKey) && !string.IsNullOrEmpty(overrideItem.OverrideTimeRemainingUri))
                        {
                            AddRoleKeyUri(overrideItem.OverrideTimeRemainingKey, overrideItem.OverrideTimeRemainingUri);
                        }
                    }
                }
            }
            }
        }
        /// <summary>
        /// Adds the specifed key and uri pair to the lookup maps.
        /// </summary>
        /// <param name="a_strKey">Key</param>
        /// <param name="a_strUri">Uri associated with the key</param>
        public void AddRoleKeyUri(string a_strKey, string a_strUri)
        {
            if (!m_keyToUri.ContainsKey(a_strKey))
            {
                m_keyToUri[a_strKey] = a_strUri;
                m_smartValues[a_strUri] = null;
            }
        }


        /// <summary>
        /// Returns the uri mapped to the specified key in the map if the key exists,otherwise null
        /// </summary>
        /// <param name="a_strKey">Key to search for</param>
        /// <returns>Uri or null</returns>
        public string GetUriForKey(string a_strKey)
        {
            string uri = null;
            if (null != m_keyToUri && !string.IsNullOrEmpty(a_strKey) && m_keyToUri.ContainsKey(a_strKey))
            {
                uri = m_keyToUri[a_strKey];
            }

            return uri;
        }

        /// <summary>
        /// Removes both uri and key to uri mapping for the specified key
        /// </summary>
        /// <param name="a_strKey">Key to remove lookups for</param>
        /// <returns>true if both items can be sucessfuly removed, false otherwise</returns>
        public bool RemoveEntriesForKey(string a_strKey)
        {
            string uri = GetUriForKey(a_strKey);
            // Short-circuits, so when the uri has no value entry the key mapping is kept and false
            // is returned. The shared uri value is removed even if other keys still point to it.
            return ( null != uri && m_smartValues.Remove(uri) && m_keyToUri.Remove(a_strKey));
        }
        #endregion Public Methods
    }
}
