/*
 * Resolves human-readable names for point URIs by asking the server's nameForUri operation and
 * caching one result per URI string. GetNameForUri serves from the cache and, on a miss, calls
 * RetrieveNameForUri. That method performs the operation, parses the reply into a TNameForUri and
 * may override its display name from the device's EquipmentPtsDisplayNames table or from a
 * separate read of an equipment name object. RefreshUriName evicts matching cache entries so the
 * next lookup goes back to the server. TNameForUri then joins owner, object or display name, and
 * property into dotted full names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using TOPBase;
using OPSupport;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using System.Collections;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Holds a per-device cache of resolved names; entries stay until RefreshUriName removes them.
    /// </summary>
    internal class TUriNameResolver
    {
        /// <summary>
        /// Keyed by the exact URI string passed in, with no normalization, so a URI with and
        /// without the "/evox" prefix are separate entries.
        /// </summary>
        private readonly Dictionary<string, TNameForUri> m_nameForUriList;
        /// <summary>
        /// Supplies the server address for every request and the EquipmentPtsDisplayNames lookup
        /// table.
        /// </summary>
        private TSCDevice m_device;

        /// <summary> 
        /// Gets the name for URI including the ObjectName, DeviceName and the queried URIs Name
        /// </summary>
        /// <param name="a_uri"></param>
        /// <returns></returns>
        public TNameForUri GetNameForUri(string a_uri)
        {
            // After a failed server call nothing is stored, and null is returned.
            if (!m_nameForUriList.ContainsKey(a_uri))
            {
                RetrieveNameForUri(a_uri);
            }
            TNameForUri nameForUri;
            // TryGetValue rather than the indexer, so a URI whose retrieval failed yields null
            // instead of throwing KeyNotFoundException.
            m_nameForUriList.TryGetValue(a_uri, out nameForUri);
            return nameForUri;
        }

        public void RefreshUriName(string a_uri)
        {
            // Stripping "/evox" lets the substring test below match keys stored either way. This
            // is a substring match, so refreshing "/a/point/1" also evicts "/evox/a/point/1" and
            // "/a/point/10".
            string uri = a_uri.Replace("/evox", string.Empty);
            // Keys are collected first because removing from a Dictionary while enumerating its
            // Keys throws InvalidOperationException.
            ArrayList keysToRemove = new ArrayList();

            foreach(string key in m_nameForUriList.Keys)
            {
                if (key.Contains(uri))
                {
                    keysToRemove.Add(key);
                }
            }
            foreach (string key in keysToRemove)
            {
                m_nameForUriList.Remove(key);
            }
        }

        /// <summary>
        /// Retrieves the NameForUri from server through AppOperation
        /// </summary>
        /// <param name="a_uri"></param>
        private void RetrieveNameForUri(string a_uri)
        {
            // Input carries the URI to resolve; the second value is the output template the
            // operation fills in.
            TSmartValue uriRetrieve = TConnectionManager.UniqueInstance.CreateSmartValue("obix:uri");
            TSmartValue displayNameAttrRetrieve = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:nameForUri_v2");
            uriRetrieve.SetValue(a_uri);

            // Read the name for the URI
            AppOperation nameForUriRetrival = new AppOperation();
            nameForUriRetrival.ServerAddress = m_device.ConnectionInfo.Address;
            // Only a successful operation touches the cache; any other status leaves it unchanged.
            if (nameForUriRetrival.PerformOperation("/evox/config/nameForUri/", uriRetrieve, displayNameAttrRetrieve, null, null) == TStatus.OK)
            {
                TNameForUri nameResolver = null;
                string name = string.Empty;
                nameResolver = new TNameForUri(nameForUriRetrival.OutputValue);
                // Reference URIs, those ending in "Ref" or containing "Ref/", with a non-empty
                // object name take this branch. Other URIs fall through to the localized or
                // owner-based checks.
                if ((a_uri.EndsWith("Ref") || a_uri.Contains("Ref/")) && !string.IsNullOrEmpty(nameResolver.ObjectName))
                {
                    if (nameForUriRetrival.OutputValue.Contains("objectName") &&
                        nameForUriRetrival.OutputValue.Contains("ownerUri"))
                    {
                        // Reference names get "Ref" appended unless the URI contains "/cpc". For
                        // example, objectName "Fan1" on "/x/Fan1Ref" becomes "Fan1Ref".
                        string objName = nameForUriRetrival.OutputValue.ConstituantSmartValues["objectName"].GetValue().ToString();
                        if(!a_uri.Contains("/cpc"))
                        {
                            objName += "Ref";
                        }
                        // The edited name is written back into the reply, and the reply is
                        // re-parsed at 626, so ObjectName reflects the suffix.
                        nameForUriRetrival.OutputValue.ConstituantSmartValues["objectName"].SetValue(objName);

                        string ownerUri = nameForUriRetrival.OutputValue.ConstituantSmartValues["ownerUri"].GetValue().ToString();
                        nameForUriRetrival.OutputValue.ConstituantSmartValues["ownerUri"].SetValue(ownerUri);
                        nameResolver = new TNameForUri(nameForUriRetrival.OutputValue);
                        // A missing table entry leaves name empty, so the server-supplied names
                        // are kept.
                        if(m_device.EquipmentPtsDisplayNames.ContainsKey(nameResolver.ObjectName))
                        {
                            name = m_device.EquipmentPtsDisplayNames[nameResolver.ObjectName];
                        }
                        else
                        {
                            name = string.Empty;
                        }
                    }
                }
                else if (nameResolver.ObjectNameLocalized && !string.IsNullOrEmpty(nameResolver.ObjectName))
                {
                    // For localized object names, the object name is the key into the device's
                    // display-name table.
                    if (m_device.EquipmentPtsDisplayNames.ContainsKey(nameResolver.ObjectName))
                    {
                        name = m_device.EquipmentPtsDisplayNames[nameResolver.ObjectName];
                        // An empty table entry for a generic point under equipment falls back to
                        // reading the equipment's own name object from the server.
                        if (string.IsNullOrEmpty(name) && a_uri.Contains("generic/") && a_uri.Contains("equipment/"))
                        {
                            // Drops the last path segment. For example, "/s/equipment/generic/p1"
                            // gives "/s/equipment/generic", and with ObjectName "AHU" the read URI
                            // becomes "/evox/s/equipment/generic/AHU/name".
                            string equipmentUri = a_uri.Substring(0, a_uri.LastIndexOf("/"));
                            if (!equipmentUri.Contains(nameResolver.ObjectName))
                            {
                                if (equipmentUri.EndsWith("/"))
                                {
                                    // Avoids a doubled slash when the remaining path already ends
                                    // in one.
                                    equipmentUri = string.Format("/evox{0}{1}/name", equipmentUri, nameResolver.ObjectName);
                                }
                                else
                                {
                                    equipmentUri = string.Format("/evox{0}/{1}/name", equipmentUri, nameResolver.ObjectName);
                                }
                            }
                            else
                            {
                                // The object name is already in the path, so its name object is
                                // read directly.
                                equipmentUri = string.Format("/evox{0}/name", equipmentUri);
                            }
                            
                            string readUri = equipmentUri;

                            // Perform read
                            AppObjectRead appRead = new AppObjectRead();
                            appRead.ServerAddress = m_device.ConnectionInfo.Address;
                            appRead.AddObject(readUri);
                            // A failed read leaves name empty and the server names stand.
                            TStatus result = appRead.Read(null, null);
                            if (result.Equals(TStatus.OK))
                            {
                                string value = appRead.GetObjectValue(readUri).ToString();
                                if (!string.IsNullOrEmpty(value))
                                {
                                    // Keeps everything before the last '|'. For example, "Pump
                                    // A|x" becomes "Pump A" and "a|b|c" becomes "a|b"; a value
                                    // with no '|' is unchanged.
                                    name = Regex.Replace(value, "(.*)\\|[^\\|]*$", "$1");
                                }
                            }
                        }
                    }
                }
                else if (nameResolver.OwnerUri != null && doesEquipmentReqCheck(nameResolver.OwnerUri) && !string.IsNullOrEmpty(nameResolver.PropertyName))
                {
                    if (m_device.EquipmentPtsDisplayNames.ContainsKey(nameResolver.PropertyName))
                    {
                        name = m_device.EquipmentPtsDisplayNames[nameResolver.PropertyName];
                    }
                    if (!string.IsNullOrEmpty(name))
                    {
                        nameResolver.SetDisplayName(name);
                    }
                }
                // Applies an override found by any branch above; with no override the resolver
                // keeps the server's names.
                if (!string.IsNullOrEmpty(name))
                {
                    nameResolver.SetDisplayName(name);
                }
                // Assigning over an existing key rather than calling Add avoids the duplicate-key
                // exception if the URI was stored meanwhile.
                if (!m_nameForUriList.ContainsKey(a_uri))
                {
                    m_nameForUriList.Add(a_uri, nameResolver);
                }
                else
                {
                    m_nameForUriList[a_uri] = nameResolver;
                }
            }
        }

        /// <summary>
        /// Case-sensitive substring tests anywhere in the URI, so any owner URI containing "area",
        /// "vas" or "cpc" returns true.
        /// </summary>
        private bool doesEquipmentReqCheck(string uri)
        {
            if (uri.Contains("area"))
            {
                return true;
            }
            if(uri.Contains("vas"))
            {
                return true;
            }
            if (uri.Contains("cpc"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates an instance of the UriNameResolver class.
        /// </summary>
        /// <param name="a_device">Device associated with this UriNameResolver. UriNameResolver is supported by SC and SCSim devices.</param>
        internal TUriNameResolver(TSCDevice a_device)
        {
            m_device = a_device;
            // The cache starts empty; nothing is fetched until the first GetNameForUri.
            m_nameForUriList = new Dictionary<string, TNameForUri>();
        }
    }

    /// <summary>
    /// Fields missing from the server reply stay null. FullName and FullNameKeybased treat a
    /// missing owner or object name as empty.
    /// </summary>
    internal class TNameForUri : INameForUri
    {
        /// <summary>
        /// Set only through SetDisplayName; when non-empty, FullName uses it in place of
        /// ObjectName.
        /// </summary>
        private string m_displayName;
        /// <summary>
        /// Starts empty so the PropertyName getter can call Trim even when the reply has no
        /// propertyName field.
        /// </summary>
        internal string propertyName = string.Empty;

        /// <summary>
        /// Gets the device name.
        /// </summary>
        /// <value>The name of the device.</value>
        internal string DeviceName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the object name.
        /// </summary>
        /// <value>The name of the object.</value>
        internal string ObjectName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the owner.
        /// </summary>
        /// <value>The name of the owner.</value>
        internal string OwnerName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the owner URI.
        /// </summary>
        /// <value>The owner URI.</value>
        internal string OwnerUri
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get 
            {
                StringBuilder propName = new StringBuilder("");

                // A whitespace-only value yields empty. One trailing slash is dropped, so "temp/"
                // gives "temp" and "a/b/" gives "a/b".
                if (propertyName.Trim() != string.Empty)
                {
                    if (propertyName.EndsWith("/"))
                    {
                        propName.Append(propertyName.Remove(propertyName.LastIndexOf("/")));
                    }
                    else
                    {
                        propName.Append(propertyName);
                    }

                }
                return propName.ToString();
            }
            private set
            {
                propertyName = value;
            }
        }

        /// <summary>
        /// Gets whether the object name is localized.
        /// </summary>
        /// <value>True if the object name is localized.</value>
        public bool ObjectNameLocalized
        {
            get;
            private set;
        }

        /// <summary>
        /// This property is used in Monitoring tree
        /// </summary>
        /// <value>The name of the short.</value>
        public string ShortName
        {
            get
            {
                // Returns ObjectName unchanged, so it is null when the reply had no objectName.
                return ObjectName;
            }
        }

        /// <summary>
        /// Gets the full name whether it is localized with keys or not.
        /// </summary>
        /// <value>The name of the full.</value>
        public string FullNameKeybased
        {
            get
            {
                StringBuilder nameStrBldr = new StringBuilder("");
                // The owner is omitted when its URI is "/facility" or its name is blank.
                if (OwnerUri != "/facility" && (OwnerName ?? string.Empty).Trim() != string.Empty)
                {
                    nameStrBldr.Append(OwnerName);
                }
                if ((ObjectName ?? string.Empty).Trim() != string.Empty)
                {
                    nameStrBldr.Append("." + ObjectName);
                }
                if (PropertyName.Trim() != string.Empty)
                {
                    if (PropertyName.EndsWith("/"))
                    {
                        nameStrBldr.Append("." + PropertyName.Remove(PropertyName.LastIndexOf("/")));
                    }
                    else
                    {
                        nameStrBldr.Append("." + PropertyName);
                    }
                }
                // Trimming dots removes the leading separator left when the owner is omitted. For
                // example, owner skipped, object "AHU", property "temp" gives ".AHU.temp", which
                // becomes "AHU.temp".
                return nameStrBldr.ToString().Trim(new char[] { '.' });
            }
        }

        /// <summary>
        /// Gets the name of the full.
        /// </summary>
        /// <value>The name of the full.</value>
        public string FullName
        {
            get
            {
                StringBuilder nameStrBldr = new StringBuilder("");
                if (OwnerUri != "/facility" && (OwnerName ?? string.Empty).Trim() != string.Empty)
                {
                    nameStrBldr.Append(OwnerName);
                }
                // The display name replaces the object name. For example, owner "Bldg1", display
                // "Supply Fan", object "SF1" and property "status" give "Bldg1.Supply Fan.status".
                if (!string.IsNullOrEmpty(m_displayName))
                {
                    nameStrBldr.Append("." + m_displayName.Trim());
                }
                else if (!string.IsNullOrEmpty(ObjectName))
                {
                    nameStrBldr.Append("." + ObjectName.Trim());
                }
                // The property is appended only when an object name exists, even if a display name
                // was set.
                if (PropertyName.Trim() != string.Empty && !string.IsNullOrEmpty(ObjectName))
                {
                    if (PropertyName.EndsWith("/"))
                    {
                        nameStrBldr.Append("." + PropertyName.Remove(PropertyName.LastIndexOf("/")));
                    }
                    else
                    {
                        nameStrBldr.Append("." + PropertyName);
                    }
                }
                return nameStrBldr.ToString().Trim(new char[] { '.' });
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TNameForUri"/> class from a SmartValue.
        /// </summary>
        /// <param name="a_nameForUri">SmartValue.</param>
        internal TNameForUri(TSmartValue a_nameForUri)
        {
            if (a_nameForUri.Contains("deviceName"))
            {
                DeviceName = a_nameForUri.ConstituantSmartValues["deviceName"].GetValue().ToString();
            }
            if (a_nameForUri.Contains("objectName"))
            {
                ObjectName = a_nameForUri.ConstituantSmartValues["objectName"].GetValue().ToString();
            }
            if (a_nameForUri.Contains("ownerName"))
            {
                OwnerName = a_nameForUri.ConstituantSmartValues["ownerName"].GetValue().ToString();
            }
            if (a_nameForUri.Contains("propertyName"))
            {
                PropertyName = a_nameForUri.ConstituantSmartValues["propertyName"].GetValue().ToString();
            }
            if (a_nameForUri.Contains("ownerUri"))
            {
                OwnerUri = a_nameForUri.ConstituantSmartValues["ownerUri"].GetValue().ToString();
            }
            if (a_nameForUri.Contains("objectNameLocalize"))
            {
                // Cast to bool, so the reply value must be boolean or an InvalidCastException is
                // thrown.
                ObjectNameLocalized = (bool)a_nameForUri.ConstituantSmartValues["objectNameLocalize"].GetValue();
            }
        }
        internal void SetDisplayName(string displayName)
        {
            // Null or empty input is ignored, so an earlier display name is kept.
            if (string.IsNullOrEmpty(displayName))
                return;
            m_displayName = displayName;
        }
    }
}
