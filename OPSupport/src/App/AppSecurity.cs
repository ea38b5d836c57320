using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;


namespace OPSupport.App
{
    /// <summary>
    /// This class is used to manage the Security information for UC devices.
    /// Contains the Logic code for getting user information from the device(online) or a user xml(offline) 
    /// and adding or deleting user instances and sending the new user instances to a device.     
    /// </summary>
    public class AppSecurity : AppBase
    {
        #region Public Members

        /// <summary>
        /// The list of Standard User instance collections
        /// (TSmartData) where each standar user is a collection of
        /// the standard uesr attributes(TSmartValues).
        /// </summary>
        public TSmartData m_StdUsersList;
        /// <summary>
        /// The list of Admin User instance collections
        /// where each Admin user is a collection of the Admin uesr attributes.
        /// </summary>
        public TSmartData m_AdminUsersList;
        #endregion

        #region Private Members
        /// <summary>
        /// This stores the list of all users(Mapping of uri with respective
        /// user sv) read from the device or an xml.
        /// </summary>
        public Dictionary<string, TSmartValue> m_UsersRefList = new Dictionary<string, TSmartValue>();
        
        /// <summary>
        /// This is flag which is set if controller has the user support
        /// </summary>
        private bool m_IsControllerSupportSecurity;

        /// <summary>
        /// This is constant containing the server address of evox security data
        /// </summary>
        private const string EVOX_URL_STR = "/evox/";
        /// <summary>
        /// This is constant containing the user information of the evox
        /// </summary>
        private const string USERS_STR = "/evox/user/user/";
        /// <summary>
        /// This is constant containing the deleteDefault information of the users in evox
        /// </summary>
        private const string DEF_USER_DELETE_STR = "/evox/user/user/deleteDefault/";
        /// <summary>
        /// This is constant containing the search user information in evox
        /// </summary>
        private const string SEARCH_USER = "/evox/user/user/search/";
        /// <summary>
        /// This is constant containing the admin user information for poking the users of nonOdUsers
        /// </summary>
        private const string ADMIN_USERS_STR = "/evox/user/nonOdUsers/";
        /// <summary>
        /// This is constant containing the standard user information for poking the users of odUsers
        /// </summary>
        private const string STD_USERS_STR = "/evox/user/odUsers/";
        /// <summary>
        /// This is constant containing the user information for make the user creation
        /// </summary>
        private const string USER_MAKE_STR = "/evox/user/user/make/";
        /// <summary>
        /// This is constant containing the default user information for make the default user creation
        /// </summary>
        private const string DEF_USER_MAKE_STR = "/evox/user/user/makeDefault/";
        /// <summary>
        /// This is constant containing the odUser user information for make the odUser user creation
        /// </summary>
        private const string OD_USER_MAKE_STR = "/evox/user/user/makeOdUser/";
        #endregion
        
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public AppSecurity()
        {
            // Both user collections exist from construction on, so GetUsersListFromDevice can
            // clear them without null checks.
            Initialize();
        }
        #endregion

        #region Public Interfaces
        /// <summary>
        /// This gets and sets whether controller has for supporting user access
        /// </summary>
        public bool IsControllerSupportSecurity
        {
            get { return m_IsControllerSupportSecurity; }
            set { m_IsControllerSupportSecurity = value; }
        }

        /// <summary>
        /// This method checks whether top-level controller has user support 
        /// </summary>
        /// <param name="a_ServerAddress">The server address of the device to fetch top-level data</param>
        /// <returns>Returns true is there is user support.Otherwise false</returns>
        public bool CheckControllerSupportforSecurity(string a_ServerAddress)
        {
            TSmartValue l_TopLevelSV = null;
            //default
            m_IsControllerSupportSecurity = false;

            // Support is decided only by a "user" child under the top-level "/evox/" object; a
            // failed read (null) counts as no support.
            l_TopLevelSV = TControllerInfo.ReadController(a_ServerAddress, EVOX_URL_STR);
            if ((l_TopLevelSV != null) && (l_TopLevelSV.ConstituantSmartValues.Contains("user")))
            {
                m_IsControllerSupportSecurity = true;
            }
            return m_IsControllerSupportSecurity;
        }

        /// <summary>
        /// This method gets the list of users(odUser or nonOdUsers) with its respective urimapping 
        /// from controller and populated it under AppSecurity object
        /// </summary>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus GetUsersListFromDevice()
        {
            TStatus l_StatusCode = TStatus.FAIL;

            TSmartValue l_DeviceSVs;

            // The assignment keeps the read status, so a failed read of the user list is returned
            // unchanged.
            if ((l_StatusCode = ReadSingleURI(USERS_STR, out l_DeviceSVs)) == TStatus.OK)
            {
                if (l_DeviceSVs != null)
                {
                    ArrayList l_RequestUrisAl = new ArrayList();

                    // resetting the collection values
                    m_AdminUsersList.ClearContents();
                    m_StdUsersList.ClearContents();
                    m_UsersRefList.Clear();

                    // Each "instances" child holds a user's relative reference, which is joined
                    // onto USERS_STR to form the uri read in the batch.
                    TSmartValue l_UsersListSV = l_DeviceSVs.GetSmartValue("instances");

                    foreach (string l_SvKey in l_UsersListSV.ConstituantSmartValues.Keys)
                    {
                        string l_DeviceUserRef = URI.Add(USERS_STR, l_UsersListSV.ConstituantSmartValues[l_SvKey].GetValue().ToString());
                        l_RequestUrisAl.Add(l_DeviceUserRef);
                    }

                    TSmartData l_UsersRefColl = null;
                    //Get the user objects mapping to corresponding URI keys
                    if ((l_StatusCode = ReadBatchURI(l_RequestUrisAl, out l_UsersRefColl)) == TStatus.OK)
                    {
                        foreach (string l_DeviceUserRef in l_UsersRefColl.ConstituantSmartValueKeys)
                        {
                            TSmartValue l_DeviceUser = l_UsersRefColl.GetSmartValue(l_DeviceUserRef);
                            // Add throws ArgumentException if the batch returns the same uri
                            // twice.
                            m_UsersRefList.Add(l_DeviceUserRef, l_DeviceUser);
                        }
                    }

                    foreach (KeyValuePair<string, TSmartValue> l_UserCollPair in m_UsersRefList)
                    {
                        // Each user is put in exactly one list by its "administrator" flag; a user
                        // without that child throws KeyNotFoundException.
                        if (Convert.ToBoolean(l_UserCollPair.Value.ConstituantSmartValues["administrator"].GetValue()))
                        {
                            m_AdminUsersList.AddSmartValue(l_UserCollPair.Key, l_UserCollPair.Value);
                        }
                        else
                        {
                            m_StdUsersList.AddSmartValue(l_UserCollPair.Key, l_UserCollPair.Value);
                        }
                    }
                }
                else
                {
                    l_StatusCode = TStatus.FAIL;
                }
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the make API for a particular user(Standard/Admin user) with the a_SVIn TSmartValue with “Admin” key
        /// returns the new User instance created under the reference out variable
        /// </summary>
        /// <param name="a_Reference">The controller reference of the user is returned under this out variable</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus CreateUserInstanceInDevice(out string a_Reference)
        {
            TStatus l_StatusCode = TStatus.FAIL;
            // An obix:Nil value is made and then emptied, because the device throws when given
            // obix:Nil as input.
            TSmartValue l_SVInReplica = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            TSmartValue l_SVReference = null;
            a_Reference = null;

            //the obix:Nil svin if passed will throw an exception in the device, so emptying it out
            l_SVInReplica.ConstituantSmartValues.Clear();

            if ((l_StatusCode = PostOperationToController(USER_MAKE_STR, l_SVInReplica, l_SVOut, out l_SVReference)) == TStatus.OK)
            {
                if (l_SVOut.Error == null)
                {
                    // The reference the device returns is relative to "/evox", so "/evox" is put
                    // in front to form the cache key.
                    if (l_SVReference != null && (l_SVReference.GetValue() != null))
                    {
                        a_Reference = l_SVReference.GetValue().ToString();
                        //if new instance created successfully, read the corresponding user instance in the client
                        if (!string.IsNullOrEmpty(a_Reference))
                        {
                            TSmartValue l_DeviceUser = null;
                            ReadSingleURI("/evox" + a_Reference, out l_DeviceUser);
                            // The user is cached only if the read returned a value and the key is
                            // not yet present, so repeated creates do not throw on a duplicate
                            // key.
                            if (l_DeviceUser != null && (!m_UsersRefList.ContainsKey("/evox" + a_Reference)))
                            {
                                m_UsersRefList.Add("/evox" + a_Reference, l_DeviceUser);
                            }
                        }
                        else
                        {
                            // When the device returns an empty reference, instance 1 is used as
                            // the created user.
                            a_Reference = "/user/user/1/";
                            TSmartValue l_DeviceUser = null;
                            ReadSingleURI("/evox" + a_Reference, out l_DeviceUser);
                            if (l_DeviceUser != null && (!m_UsersRefList.ContainsKey("/evox" + a_Reference)))
                            {
                                m_UsersRefList.Add("/evox" + a_Reference, l_DeviceUser);
                            }
                        
                        }
                    }
                }
                else
                {
                    // Reached only when the status was OK but the output carries an error, so the
                    // call is reported as FAIL.
                    if (l_StatusCode == TStatus.OK)
                    {
                        l_StatusCode = TStatus.FAIL;
                    }
                }
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the makeDefault API of the controller with the a_SVIn TSmartValue a Default user instance is created with just
        /// the visiblity,primarySite,AccessLevel with Open,Local and Access Level2 respectively.
        /// returns the new default User instance created under the reference out variable
        /// </summary>
        /// <param name="a_Reference">The controller reference of the default user is returned under this out variable</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus CreateDefaultUserInstanceInDevice(out string a_Reference)
        {
            TStatus l_StatusCode = TStatus.FAIL;
            TSmartValue l_SVInReplica = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            TSmartValue l_SVReference = null;
            a_Reference = null;

            //the obix:Nil svin if passed will throw an exception in the device, so emptying it out
            l_SVInReplica.ConstituantSmartValues.Clear();

            if ((l_StatusCode = PostOperationToController(DEF_USER_MAKE_STR, l_SVInReplica, l_SVOut, out l_SVReference)) == TStatus.OK)
            {
                // A null reference with an OK status is turned into FAIL; a non-null reference
                // with a null value keeps OK with a_Reference still null.
                if (l_SVReference != null)
                {
                    if (l_SVReference.GetValue() != null)
                    {
                        a_Reference = l_SVReference.GetValue().ToString();
                        //if new instance created successfully, read the corresponding user instance in the client
                        TSmartValue l_DeviceUser = null;
                        ReadSingleURI("/evox" + a_Reference, out l_DeviceUser);
                        // No duplicate check here: if this uri is already cached Add throws, and a
                        // failed read adds a null user.
                        m_UsersRefList.Add("/evox" + a_Reference, l_DeviceUser);
                    }
                }
                else
                {
                    if (l_StatusCode == TStatus.OK)
                    {
                        l_StatusCode = TStatus.FAIL;
                    }
                }
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the makeOdUser API of the controller with the a_SVIn TSmartValue a OdUser user instance is created where the instance number should be
        /// 1 and just the visiblity,primarySite,AccessLevel with Open,Local and Access Level2 respectively and the user Name is set as System.
        /// returns the new OdUser User instance created under the reference out variable
        /// </summary>
        /// <param name="a_Reference">The controller reference of the OdUser is returned under this out variable</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus CreateOdUserInstanceInDevice(out string a_Reference)
        {
            TStatus l_StatusCode = TStatus.FAIL;
            TSmartValue l_SVInReplica = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            TSmartValue l_SVReference = null;
            a_Reference = null;

            //the obix:Nil svin if passed will throw an exception in the device, so emptying it out
            l_SVInReplica.ConstituantSmartValues.Clear();

            if ((l_StatusCode = PostOperationToController(OD_USER_MAKE_STR, l_SVInReplica, l_SVOut, out l_SVReference)) == TStatus.OK)
            {
                if (l_SVReference != null)
                {
                    if (l_SVReference.GetValue() != null)
                    {
                        a_Reference = l_SVReference.GetValue().ToString();
                        //if OdUser instance created successfully, read the correspodning user instance in the client
                        TSmartValue l_DeviceUser = null;
                        ReadSingleURI("/evox" + a_Reference, out l_DeviceUser);
                        // Same as the default-user path: a duplicate key throws and a failed read
                        // caches null.
                        m_UsersRefList.Add("/evox" + a_Reference, l_DeviceUser);
                    }
                }
                else
                {
                    if (l_StatusCode == TStatus.OK)
                    {
                        l_StatusCode = TStatus.FAIL;
                    }
                }
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the delete API for a particular user instance and removes it from the user list.
        /// </summary>
        /// 
        /// <param name="a_InstanceNo">The numeric user key(row) to the which the poke has to happen is passed as input</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus DeleteUserInstanceInDevice(int a_InstanceNo)
        {
            TStatus l_StatusCode = TStatus.FAIL;
            TSmartValue l_SVInReplica = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            // Builds "/evox/user/user/{n}/delete/" from the instance number.
            l_StatusCode = PostOperationToController(URI.Add(USERS_STR, a_InstanceNo + "/delete/"), l_SVInReplica, l_SVOut);
            // Success is judged from the output error only; a failed post status is returned as-is
            // even after the cache entry was removed.
            if (l_SVOut.Error == null)
            {
                //removing the corresponding user instance from the controller
                m_UsersRefList.Remove(URI.Add(USERS_STR, a_InstanceNo + "/"));
            }
            else
            {
                return TStatus.FAIL;
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the deleteDefault API of the controller with the a_SVIn TSmartValue which deletes the Default User instance in the controller.
        /// </summary>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus DeleteDefaultUserInstanceInDevice()
        {
            TStatus l_StatusCode = TStatus.FAIL;
            TSmartValue l_SVInReplica = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            l_StatusCode = PostOperationToController(DEF_USER_DELETE_STR, l_SVInReplica, l_SVOut);
            if (l_SVOut.Error == null)
            {
                string temp_DeviceUserRef = "";
                foreach (KeyValuePair<string, TSmartValue> l_UserCollPair in m_UsersRefList)
                {
                    // The cached user whose userId is "Public" is the one removed; the indexer
                    // throws if a cached user has no "userId" entry.
                    if ((l_UserCollPair.Value.ConstituantSmartValues["userId"] != null) && (l_UserCollPair.Value.ConstituantSmartValues["userId"].GetValue()).ToString().Equals("Public"))
                    {
                        temp_DeviceUserRef = l_UserCollPair.Key;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(temp_DeviceUserRef))
                {
                    m_UsersRefList.Remove(temp_DeviceUserRef);
                }
            }
            else
            {
                return TStatus.FAIL;
            }

            return l_StatusCode;
        }

        /// <summary>
        /// This method invokes the search API with the “userId” as the key for searching user with a particular userId
        /// if the input TSmartValue is null it is a wildcard search for all users.
        /// </summary>
        /// <param name="userName">The userName to be search for is passed as an input</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus SearchUserInstanceInDevice(string userName)
        {
            TSmartValue l_userId = TConnectionManager.UniqueInstance.CreateStringSmartValue();
            l_userId.SetValue(userName);
            TSmartValue l_SVOut = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:UC/user_v1/");

            // The post status is ignored; only an error on the output decides the result.
            PostOperationToController(SEARCH_USER, l_userId, l_SVOut);

            if (l_SVOut.Error == null)
            {
                return TStatus.OK;
            }
            else
            {
                return TStatus.FAIL;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Initializes all the collections and object needed for UserAccess
        /// </summary>
        private void Initialize()
        {
            m_StdUsersList = TSmartDataFactory.CreateSmartData();
            m_AdminUsersList = TSmartDataFactory.CreateSmartData();
            this._DeviceType = DeviceType.Undefined;
        }

        /// <summary>
        /// This method gets the users information from a device(without passing the set of user objects 
        /// to be read)and reads the non-collection object 
        /// </summary>
        /// <param name="uriToRead">The uri to be read is passed as an input</param>
        /// <param name="a_smartvalue">The corresponding read value is returned under the out variable</param>
        /// <returns> Returns the status of the call. Zero if success otherwise non-zero</returns>
        private TStatus ReadSingleURI(string uriToRead, out TSmartValue a_smartvalue)
        {
            TStatus l_StatusCode = TStatus.FAIL;

            AppObjectRead l_OPSupport = new AppObjectRead();

            l_OPSupport.ServerAddress = this.ServerAddress;
            a_smartvalue = null;

            l_OPSupport.AddObject(uriToRead);

            // A per-uri error turns an OK status into FAIL and is logged, so callers get no value
            // for that uri.
            l_StatusCode = l_OPSupport.Read(null, null);

            if (l_OPSupport.HasError(uriToRead))
            {
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(l_OPSupport.GetErrorMessage(uriToRead));

                if (l_StatusCode == TStatus.OK)
                {
                    l_StatusCode = TStatus.FAIL;
                }
            }

            if (l_StatusCode.Equals(TStatus.OK))
            {
                a_smartvalue = l_OPSupport.GetObjectSmartValue(uriToRead);
            }

            return l_StatusCode;
        }

        /// <summary>
        /// This method gets the users information from a device(with passing the set of users objects 
        /// to be read as a smartdata)
        /// </summary>
        /// <param name="a_UrisToRead">Thel ist of uri'a are passed as an input</param>
        /// <param name="a_smartData">The corresponding values are returned with its uri mapping under the out variable </param>
        /// <returns> Returns the status of the call. Zero if success otherwise non-zero</returns>
        private TStatus ReadBatchURI(ArrayList a_UrisToRead, out TSmartData a_smartData)
        {
            TStatus l_StatusCode = TStatus.FAIL;

            AppObjectRead l_OPSupport = new AppObjectRead();

            l_OPSupport.ServerAddress = this.ServerAddress;
            // The device type is passed along so the reader can size its batches; the single-uri
            // read does not pass it.
            l_OPSupport._DeviceType = this._DeviceType;
            a_smartData = null;

            foreach (string l_str in a_UrisToRead)
            {
                l_OPSupport.AddObject(l_str);
            }

            l_StatusCode = l_OPSupport.Read(null, null);


            // Per-uri errors are only logged here and do not change the returned status, so a
            // partly failed batch can still return OK with fewer users.
            foreach (string l_Key in l_OPSupport.AddedURIList)
            {
                if (l_OPSupport.HasError(l_Key))
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(l_OPSupport.GetErrorMessage(l_Key));
                }
            }

            if (l_StatusCode.Equals(TStatus.OK))
            {
                a_smartData = l_OPSupport.SmartdataCollection;
            }
            return l_StatusCode;
        }
        
        /// <summary>
        /// This method posts an event to the device (with out getting a reference back from the controller).
        /// Used when the operation cannot be performed with batches
        /// </summary>
        /// <param name="a_URI">The URI on which the operation is to be peformed</param>
        /// <param name="a_SVIn">The input value to the operation to be done</param>
        /// <param name="a_SVOut">The output value for the controller from the operation to be done</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        private TStatus PostOperationToController(string a_URI, TSmartValue a_SVIn, TSmartValue a_SVOut)
        {
            AppOperation l_Operation = new AppOperation();
            l_Operation.ServerAddress = this.ServerAddress;
            return l_Operation.PerformOperation(a_URI, a_SVIn, a_SVOut, null, null);
        }

        /// <summary>
        /// This method posts an event to the device (with getting a reference back from the controller).
        /// Used when the operation cannot be performed with batches
        /// </summary>
        /// <param name="a_URI">The URI on which the operation is to be peformed</param>
        /// <param name="a_SVIn">The input value to the operation to be done</param>
        /// <param name="a_SVOut">The output value for the controller from the operation to be done</param>
        /// <param name="a_SVReference">The reference value from the controller from the operation to be done</param>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        private TStatus PostOperationToController(string a_URI, TSmartValue a_SVIn, TSmartValue a_SVOut, out TSmartValue a_SVReference)
        {
            AppOperation l_Operation = new AppOperation();
            l_Operation.ServerAddress = this.ServerAddress;
            TStatus l_StatusCode = l_Operation.PerformOperation(a_URI, a_SVIn, a_SVOut, null, null);
            a_SVReference = l_Operation.OutputValue;
            return l_StatusCode;
        }
        #endregion

        #region File Loading Saving Functions
        /// <summary>
        /// This method gets all the user objects read from the device and writes them
        /// to the controller in one go (Happens during login and controller identification, credentials scenario)
        /// </summary>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus SendUsersListToDevice()
        {
            AppObjectWrite l_OPSupport = new AppObjectWrite();
            l_OPSupport.ServerAddress = this.ServerAddress;
            TStatus l_StatusCode = TStatus.FAIL;

            // With no cached users nothing is written and FAIL is returned.
            if (this.m_UsersRefList.Keys.Count > 0)
            {
                foreach (string l_Key in m_UsersRefList.Keys)
                {
                    l_OPSupport.AddObject(l_Key, m_UsersRefList[l_Key]);
                }

                // All cached users are written in one request; any per-user error turns the result
                // into FAIL.
                l_StatusCode = l_OPSupport.Write(null, null);

                foreach (string l_UserRef in m_UsersRefList.Keys)
                {
                    if (l_OPSupport.HasError(l_UserRef))
                    {
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(l_OPSupport.GetErrorMessage(l_UserRef));
                        if (l_StatusCode == TStatus.OK)
                        {
                            l_StatusCode = TStatus.FAIL;
                        }
                    }
                }
                //if default user is already present no need to delete it from the device since it might have set the corresponding
                //access level for pages which is already mapped to the respective roles.

                if ((l_StatusCode == TStatus.OK) && (SearchUserInstanceInDevice("Public") == TStatus.OK))
                {
                    l_StatusCode = DeleteDefaultUserInstanceInDevice();
                }
            }
            return l_StatusCode;
        }

        /// <summary>
        /// This method Converts a String into a byte
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static byte[] ConverttoByteArray(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        #region SupportOfflineMode
        /// <summary>
        /// This method is for Writing the user details into a system directory (Security.xml) for offline support.
        /// </summary>
        /// <returns>Returns the status of the call. Zero if success otherwise non-zero</returns>
        public TStatus SendUsersListToFile(string l_fileName)
        {
            try
            {
                // Save the temp device file to use it later 
                string l_fileNameDevice = Path.Combine(Path.GetTempPath(),"temp_Security.xml");

                Byte[] data;
                FileStream file = File.Create(l_fileNameDevice);

                // Each user is wrapped in a <user href="..."> element whose href is the cache key,
                // around its oBIX encoding.
                data = ConverttoByteArray("<Security>\r\n");
                file.Write(data, 0, data.Length);

                if (this != null)
                {
                    foreach (string l_key in m_UsersRefList.Keys)
                    {
                        data = ConverttoByteArray("<user href=\"" + l_key + "\">\r\n");
                        file.Write(data, 0, data.Length);
                        TSmartValue NewSV = m_UsersRefList[l_key];
                        TObixEncoder.EncodeWriteRequest(file, NewSV);
                        data = ConverttoByteArray("\r\n</user>\r\n");
                        file.Write(data, 0, data.Length);
                    }
                }

                data = ConverttoByteArray("</Security>\r\n");
                file.Write(data, 0, data.Length);

                file.Flush();
                file.Close();

                TOfflineUtilities.UpdatePtConfigFile(
                    l_fileName, l_fileNameDevice, TPtConfigInfo.Security, null);

                // On an exception anywhere above, the stream stays open and the temp file is left
                // behind, and only FAIL is returned.
                File.Delete(l_fileNameDevice);
            }
            catch (Exception)
            {
                return TStatus.FAIL;
            }
            return TStatus.OK;
        }
        #endregion

        #endregion
    }
}
