using System;
using System.Collections.Generic;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using TOPBase;
using OPSupport;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Wraps the application registry for one server address and caches the owner queries for
    /// user-created and facility objects.
    /// </summary>
    internal sealed class TSCRegistry
    {
        readonly IAppRegistry m_AppRegistry;

        /// <summary>
        /// Gets or sets the device for which this is the registry.
        /// </summary>
        /// <value>The parent device.</value>
        public TSCDevice ParentDevice
        {
            get
            {
                return m_parentDevice;
            }
            set
            {
                m_parentDevice = value;
            }
        }

        /// <summary>
        /// Gets the user created objects registry
        /// </summary>
        /// <value>The user created objects.</value>
        public List<TSCRegisteredObject> UserCreatedObject
        {
            get
            {
                // User-created objects are those whose owner is the empty string. The list is
                // cached after the first query, and only RefreshUserCreatedObjects replaces it.
                return m_userCreatedObject ?? (m_userCreatedObject = QueryForOwner(string.Empty));
            }
        }

        /// <summary>
        /// Gets the list of facility objects
        /// </summary>
        /// <value>The facility created objects.</value>
        public List<TSCRegisteredObject> FacilityObjects
        {
            get
            {
                // Cached on first use with no refresh method, so facility objects added later are
                // not seen by this instance.
                return m_facilityCreatedObject ?? (m_facilityCreatedObject = QueryForOwner("/facility"));
            }
        }

        /// <summary>
        /// Queries for URI.
        /// </summary>
        /// <param name="a_uri">The URI.</param>
        /// <returns></returns>
        public TSCRegisteredObject QueryForUri(string a_uri)
        {
            TSCRegisteredObject objectToReturn = null;
            TSmartValue regObj;
            // Returns null when the registry status is not OK. Callers must check for null.
            if (m_AppRegistry.QueryForUri(a_uri, out regObj).Equals(TStatus.OK))
            {
                objectToReturn = new TSCRegisteredObject(regObj);
            }
            return objectToReturn;
        }
        
        /// <summary>
        /// Queries for name.
        /// </summary>
        /// <param name="a_name">The name.</param>
        /// <returns></returns>
        public TSCRegisteredObject QueryForName(string a_name)
        {
            TSCRegisteredObject objectToReturn = null;
            TSmartValue regObj;
            if (m_AppRegistry.QueryForName(a_name, out regObj).Equals(TStatus.OK))
            {
                objectToReturn = new TSCRegisteredObject(regObj);
            }
            return objectToReturn;
        }

        /// <summary>
        /// Queries for owner.
        /// </summary>
        /// <param name="a_uri">The URI.</param>
        /// <returns></returns>
        public List<TSCRegisteredObject> QueryForOwner(string a_uri)
        {
            List<TSCRegisteredObject> listToReturn = new List<TSCRegisteredObject>();
            TSmartValue ownerRegObj;
            // A failed query gives an empty list, not null, so the cached properties can never
            // stay null after their first read.
            if (m_AppRegistry.QueryForOwner(a_uri, out ownerRegObj).Equals(TStatus.OK))
            {
                foreach (TSmartValue regObj in ownerRegObj.ConstituantSmartValues.Values)
                {
                    listToReturn.Add(new TSCRegisteredObject(regObj));
                }
            }
            return listToReturn;
        }

        /// <summary>
        /// Refreshes the user created objects.
        /// </summary>
        /// <returns></returns>
        public TStatus RefreshUserCreatedObjects()
        {
            // Replaces the cached user-created list. The facility cache is left as it was.
            m_userCreatedObject = QueryForOwner(string.Empty);
            return TStatus.OK;
        }

        /// <summary>
        /// To check with the given URI is user created URI or not
        /// </summary>
        /// <param name="a_uri"></param>
        /// <returns></returns>
        public bool IsUserCreatedPoint(string a_uri)
        {
            if (a_uri.Contains("evox"))
            {
                // Strips everything up to and including "evox" so the URI matches registry form.
                // For example, "/evox/point/a/" becomes "/point/a/".
                a_uri = a_uri.Remove(0, a_uri.IndexOf("evox") + 4);
            }
            // An exact string match is required, so the argument needs the trailing "/" that
            // ObjectOwnedUri always has.
            return UserCreatedObject.Find(l_registryObject => l_registryObject.ObjectOwnedUri == a_uri) != null;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TSCRegistry"/> class.
        /// </summary>
        /// <param name="a_ServerAddress">The server address.</param>
        internal TSCRegistry(string a_ServerAddress)
        {
            m_AppRegistry = AppFactory.CreateAppRegistry(a_ServerAddress);
        }

        TSCDevice m_parentDevice;
        List<TSCRegisteredObject> m_userCreatedObject;
        List<TSCRegisteredObject> m_facilityCreatedObject;
    }

    /// <summary>
    /// Any of the three fields stays null when the registry value lacks that child, so callers such
    /// as Contains on ObjectOwnedUri fail on such entries.
    /// </summary>
    internal class TSCRegisteredObject
    {
        /// <summary>
        /// Gets the object's name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the owner.
        /// </summary>
        /// <value>The name of the owner.</value>
        public string Owner
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public string ObjectOwnedUri
        {
            get;
            private set;
        }

        /// <summary>
        /// To check the object is User created point or not..
        /// </summary>
        /// <returns></returns>
        public bool IsUserCreatedPoint
        {
            get
            {
                return ObjectOwnedUri.Contains("/point/");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSCRegisteredObject"/> class.
        /// </summary>
        /// <param name="a_regObj">Registry object.</param>
        internal TSCRegisteredObject(TSmartValue a_regObj)
        {
            if (a_regObj.Contains("name"))
            {
                Name = a_regObj.ConstituantSmartValues["name"].GetValue().ToString();
            }
            if (a_regObj.Contains("owner"))
            {
                Owner = a_regObj.ConstituantSmartValues["owner"].GetValue().ToString();
            }
            if (a_regObj.Contains("objectOwned"))
            {
                string owner = a_regObj.ConstituantSmartValues["objectOwned"].GetValue().ToString();
                // Normalised to end with "/" so exact comparisons with point URIs stay consistent,
                // for example "/point/a" becomes "/point/a/".
                if (!owner.EndsWith("/"))
                {
                    owner += "/";
                }
                ObjectOwnedUri = owner;
            }
        }

        /// <summary>
        /// Unlike the registry constructor, this one does not add a trailing "/", so the caller
        /// must supply it when matching is needed.
        /// </summary>
        internal TSCRegisteredObject(string a_name, string a_uri)
        {
            Name = a_name;
            Owner = string.Empty;
            if (a_uri.Contains("evox"))
            {
                a_uri = a_uri.Remove(0, a_uri.IndexOf("evox") + 4);
            }
            ObjectOwnedUri = a_uri;
        }
    }
}
