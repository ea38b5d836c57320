using System;
using System.Collections;
using System.Collections.Generic;
using OPSupport.App;
using TObjectModel.TObjectMgr;
using TOPBase;
using System.Linq;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// To Supply all the software points.
    /// </summary>
    internal class TSCPointsLight : TPointsLight
    {
        /// <summary>
        /// Built lazily by ShadowPtUris and reset to null by ClearSoftwarePointLightData, so the
        /// next read queries the device again.
        /// </summary>
        private List<string> m_shadowPtUris;
        /// <summary>
        /// Caches only names the resolver actually returned. Points whose lookup gave no name are
        /// not stored and are asked for again on every call.
        /// </summary>
        private Dictionary<string, string> m_displayName = new Dictionary<string, string>();  //NameForUri not called for all pts so keep track of the ones that have been called for

        /// <summary>
        /// Initializes a new instance of the <see cref="TSCPointsLight"/> class 
        /// </summary>
        /// <param name="a_device">parent device</param>
        public TSCPointsLight(TPointDevice a_device) : base(a_device)
        {
        }

        public List<string> ShadowPtUris
        {
            get
            {
                // The first read performs one device read per point type plus registry queries.
                // Later reads reuse the list until the software point data is cleared.
                return m_shadowPtUris ?? (m_shadowPtUris = GetShadowPtUris());
            }
        }

        /// <summary>
        /// Gets the read only points.
        /// </summary>
        /// <param name="a_pointType">feedback/command/parameter point type</param>
        /// <returns>points base light list</returns>
        public override ICollection<IPointBaseLight> GetPointList(TPointType a_pointType)
        {
            ICollection<IPointBaseLight> pointBaseLightList = base.GetPointList(a_pointType);

            ICollection<IPointBaseLight> listToReturn = new List<IPointBaseLight>();
            // The loop copies the base list into a new list, so callers can change the result
            // without touching the base collection.
            TSCDevice deviceObj = (TSCDevice)ParentDevice;
            foreach (TPointBaseLight pointBaseLight in pointBaseLightList)
            {
                listToReturn.Add((IPointBaseLight) pointBaseLight);
            }
            return listToReturn;
        }

        public override Dictionary<string, string> GetAllPointsName(TPointType a_pointType)
        {
           Dictionary<string, string> pointsnamedic;
            return GetAllPointsRealAndDisplayNames(a_pointType, out pointsnamedic);
        }

        /// <summary>
        /// Gets the all points real names as returned by the server along with the display names.
        /// </summary>
        /// <param name="a_pointType">type of point</param>
        /// <param name="a_namesInPoints">The names retained in the points; null when filtering is enabled.</param>
        /// <returns>Dictionary with key as name and display name as value</returns>
        public override Dictionary<string, string> GetAllPointsRealAndDisplayNames(TPointType a_pointType, out Dictionary<string, string> a_namesInPoints)
        {
            Dictionary<string, string> pointsName = new Dictionary<string, string>();
            
            TSCDevice m_device = (TSCDevice) ParentDevice;
            // With filtering on, the result holds only facility and user-created registry points
            // keyed by their "/evox" URI. The base point list is not read, so the out parameter is
            // null.
            if (m_device.FilterEnabled)
            {
                foreach (TSCRegisteredObject regObj in m_device.Registry.FacilityObjects)
                {
                    if (regObj.ObjectOwnedUri.Contains("/point/"))
                    {
                        string key = regObj.ObjectOwnedUri;
                        // Registry URIs may lack the "/evox" prefix that point keys carry. For
                        // example, "/point/x/" becomes "/evox/point/x/" so it can match keys built
                        // elsewhere.
                        if (!regObj.ObjectOwnedUri.Contains("evox"))
                        {
                            key = string.Format("/evox{0}", regObj.ObjectOwnedUri);
                        }
                        // Facility entries are added first, so on a duplicate key the facility
                        // name wins over a user-created one.
                        if (!pointsName.ContainsKey(key))
                        {
                            pointsName.Add(key, regObj.Name);
                        }
                    }
                }

                UpdateUserCreatedPts(ref pointsName);

                a_namesInPoints = null;
                return pointsName;
            }

            // Read the shadow list before the loop so any lazy device query happens once, not once
            // per point.
            List<string> shadowUris = ShadowPtUris;

            a_namesInPoints = base.GetAllPointsName(a_pointType);
            foreach (KeyValuePair<string, string> pointName in a_namesInPoints)
            {
                INameForUri nameresolver = null;
                string displayName = string.Empty;
                // Only shadow points, meaning non-facility and non-user points of types other than
                // Command and Feedback, get a resolved name. All other points keep the name the
                // base list supplied.
                if (shadowUris.Contains(pointName.Key))
                {
                    if (m_displayName.ContainsKey(pointName.Key))
                    {
                        displayName = this.m_displayName[pointName.Key];
                    }
                    else
                    {
                        // The resolver is given the URI without "/evox". If it returns null or an
                        // empty full name, the display name stays empty and nothing is cached.
                        nameresolver = m_device.GetUriNameResolver(pointName.Key.Replace("/evox", string.Empty));
                        if (nameresolver != null && !string.IsNullOrEmpty(nameresolver.FullName))
                        {
                            m_displayName.Add(pointName.Key, nameresolver.FullName);
                            displayName = nameresolver.FullName;
                        }
                    }
                }
                else
                {
                    displayName = pointName.Value;
                }

                // Add throws if a key repeats. This relies on the base dictionary having unique
                // keys.
                pointsName.Add(pointName.Key, displayName);
            }

            return pointsName;
        }

        /// <summary>
        /// Appends user-created points after facility points and skips keys that are already
        /// present. The ref modifier is not needed, since the dictionary is only mutated and never
        /// replaced.
        /// </summary>
        private void UpdateUserCreatedPts(ref Dictionary<string, string> a_pointsList)
        {
            foreach (TSCRegisteredObject regObj in ((TSCDevice)ParentDevice).Registry.UserCreatedObject)
            {
                if (regObj.ObjectOwnedUri.Contains("/point/"))
                {
                    string key = regObj.ObjectOwnedUri;
                    if (!regObj.ObjectOwnedUri.Contains("evox"))
                    {
                        key = string.Format("/evox{0}", regObj.ObjectOwnedUri);
                    }
                    if (!a_pointsList.ContainsKey(key))
                    {
                        a_pointsList.Add(key, regObj.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the points uris of all points.
        /// </summary>
        /// <returns>List with string that contains the point uri</returns>
        private List<string> GetShadowPtUris()
        {
            TSCDevice m_device = (TSCDevice)ParentDevice;

            ArrayList ptTypeUris = new ArrayList();
            foreach (TPointType ptType in Enum.GetValues(typeof(TPointType)).Cast<TPointType>().Distinct())
            {
                // Command and Feedback types are excluded, so their points never enter the shadow
                // list and never go through name resolution.
                switch (ptType)
                {
                    case TPointType.Command:
                    case TPointType.Feedback:
                        break;
                    default:
                        ptTypeUris.Add(TPointUtilitiesInternal.GetPointURIByEnumType(ptType));
                        break;
                }
            }
            List<string> ptUris = GetAllPointUris(ptTypeUris);
            
            // Removes registry-owned points from the list. Keys get the same "/evox" normalisation
            // as in GetAllPointsRealAndDisplayNames so that the comparisons match.
            foreach(TSCRegisteredObject regObj in m_device.Registry.UserCreatedObject)
            {
                if(regObj.ObjectOwnedUri.Contains("/point/"))
                {
                    string key = regObj.ObjectOwnedUri;
                    if (!regObj.ObjectOwnedUri.Contains("evox"))
                    {
                        key = string.Format("/evox{0}", regObj.ObjectOwnedUri);
                    }
                    // Remove drops only the first match. A URI that appears more than once in
                    // ptUris would keep its other copies.
                    if (ptUris.Contains(key))
                    {
                        ptUris.Remove(key);
                    }
                }
            }
            foreach (TSCRegisteredObject regObj in m_device.Registry.FacilityObjects)
            {
                if (regObj.ObjectOwnedUri.Contains("/point/"))
                {
                    string key = regObj.ObjectOwnedUri;
                    if (!regObj.ObjectOwnedUri.Contains("evox"))
                    {
                        key = string.Format("/evox{0}", regObj.ObjectOwnedUri);
                    }
                    if (ptUris.Contains(key))
                    {
                        ptUris.Remove(key);
                    }
                }
            }

            return ptUris;
         }

        /// <summary>
        /// Returns the Evox point URIs based on the passed point Type URIs
        /// </summary>
        /// <param name="a_pointTypesURI">Array list of the point type URIs</param>
        /// <returns>List of Point URI</returns>
        private List<string> GetAllPointUris(ArrayList a_pointTypesURI)
        {
            List<string> ptUrisList = new List<string>();
            foreach (string ptTypeUri in a_pointTypesURI)
            {
                // A point type whose read returns null, or has no "instances" child, adds nothing,
                // so an unreachable type yields an empty contribution rather than an error.
                TSmartValue pointValues = ((IDevice)this.ParentDevice).ReadSingleURI(ptTypeUri);
                TSmartValue instanceAttributeValues = null;
                if (pointValues != null
                    && pointValues.ConstituantSmartValues.Contains("instances"))
                {
                    instanceAttributeValues = pointValues.GetSmartValue("instances");
                }

                if (instanceAttributeValues != null)
                {
                    foreach (TSmartString value in instanceAttributeValues.ConstituantSmartValues.Values)
                    {
                        // A point URI is the type URI followed by the instance value. For example,
                        // type "/evox/pt/" with instance "3" gives "/evox/pt/3".
                        ptUrisList.Add(ptTypeUri + ((TSmartValue)value).GetValue());
                    }
                }
            }
            return ptUrisList;
        }

        /// <summary>
        /// Gets the list of indexes used for the specified point type
        /// </summary>
        /// <param name="a_pointType">Feedback or Command</param>
        /// <returns>List of indexes used </returns>
        public override ArrayList GetUsedIndexList(TPointType a_pointType)
        {
            return ParentDevice.GetUsedIndexList(a_pointType);
        }

        /// <summary>
        /// Clears the points list and initialize the object with empty index list for each point type
        /// </summary>
        public override void ClearSoftwarePointLightData()
        {
            // Clears the shadow list before the base clear, so the next ShadowPtUris access
            // rebuilds it from the device.
            this.m_shadowPtUris = null;
            base.ClearSoftwarePointLightData();
        }
    }
}
