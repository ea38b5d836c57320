#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TOPBase;
using TMetadata;
using TObjectModel.TObjectMgr;
using System.Diagnostics.CodeAnalysis;

#endregion //Using Directives

namespace TObjectModel
{
    /// <summary>
    /// A Smart Data is a collections of TSmartValue.
    /// </summary>
    ///
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class TSmartData : IEnumerable<TSmartValue>
    {
        /// <summary>
        /// Dictionnary of SmartValue objects. 
        /// This collection represents all the properties of this object.
        /// </summary>
        /// <seealso cref="TSmartValue"/>
        private TOrderedDictionary<string, TSmartValue> m_constituantSmartValues
            = new TOrderedDictionary<string, TSmartValue>();

        /// <summary>
        /// Dictionnary of SmartValue objects. 
        /// This collection represents all the properties of this object.
        /// </summary>
        /// <seealso cref="TSmartValue"/>
        internal TOrderedDictionary<string, TSmartValue> ConstituantSmartValues
        {
            // Returns the live dictionary itself, so callers inside the assembly can change this
            // object's properties directly.
            get
            {
                return m_constituantSmartValues;
            }
        }

        /// <summary>
        /// A collection of all property keys that this object comprises of.
        /// </summary>
        public ICollection<string> ConstituantSmartValueKeys
        {
            get
            {
                return m_constituantSmartValues.Keys;
            }
        }
        /// <summary>
        /// A collection of TSmartData objects objects.
        /// This collection represents all of the objects that are associated with
        /// this SmartData.
        /// </summary>
        /// <seealso cref="TSmartData"/>
        private TSmartDataCollection m_constituantSmartData
            = new TSmartDataCollection();

        /// <summary>
        /// A collection of TSmartData objects objects.
        /// This collection represents all of the objects that are associated with
        /// this SmartData.
        /// </summary>
        /// <seealso cref="TSmartData"/>
        public TSmartDataCollection ConstituantSmartData
        {
            get
            {
                return (m_constituantSmartData);
            }
        }

        /// <summary>
        /// Metadata of the object class. 
        /// </summary>
        /// <seealso cref="IMetadata"/>
        private IMetadata m_metadata;


        /// <summary>
        /// Metadata of the object class (metadata.server.udf.object)
        /// </summary>
        /// <seealso cref="IDeviceAttributes"/>
        public IDeviceAttributes DeviceAttributes
        {
            get { return (m_metadata); }
        }

        /// <summary>
        /// Error object associated with  this object.
        /// </summary>
        /// <seealso cref="TSmartError"/>
        /// <seealso cref="Error"/>
        TSmartError error;

        /// <summary>
        /// Error object associated with  this object.
        /// </summary>
        /// <seealso cref="TSmartError"/>
        public TSmartError Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }

        /// <summary>
        /// URI (Uniform Resource Identifier) that designates this object as a resource.
        /// </summary>
        /// <seealso cref="URI"/>
        TOPBase.URI m_instanceURI;

        /// <summary>
        /// URI (Uniform Resource Identifier) that designates this object as a resource.
        /// </summary>
        /// <seealso cref="URI"/>
        public TOPBase.URI InstanceURI
        {
            get
            {
                return (m_instanceURI);
            }
            set
            {
                // The URI is stored as a deep copy, so changing the caller's URI afterwards does
                // not change this object.
                if (value == null)
                {
                    throw (new ArgumentNullException("value"));
                }
                m_instanceURI = value.DeepCopy();
            }
        }

        /// <summary>
        /// Accessor to the metadata object.
        /// </summary>
        /// <seealso cref="Metadata"/>
        /// <seealso cref="TMetadata"/>
        public IMetadata Metadata
        {
            get
            {
                return (m_metadata);
            }
            set
            {
                m_metadata = value;
            }
        }

        /// <summary>
        /// Returns the number of properties of this object.
        /// </summary>
        public int PropertyCount
        {
            get
            {
                return (ConstituantSmartValues.Count);
            }
        }

        /// <summary>
        /// Creates an empty smart data; use TSmartDataFactory to create instances.
        /// </summary>
        internal TSmartData()
        {
        }

        /// <summary>
        /// Adds a smart value under the given relative URI.
        /// </summary>
        /// <param name="relativeURI">the relativeURI of the smartValue to be added</param>
        /// <param name="smartValue">The smart value to add</param>
        public void AddSmartValue(string relativeURI, TSmartValue smartValue)
        {
            // An explicit RelativeURI already set on the value is kept, even when it differs from
            // the key it is stored under.
            if (smartValue != null && smartValue.RelativeURI == null)
            {
                smartValue.RelativeURI = relativeURI;
            }
            // Adding a key that is already present is left to the dictionary's Add behaviour,
            // unlike AddSmartValue(int, int), which returns the existing value instead.
            ConstituantSmartValues.Add(relativeURI, smartValue);
        }

        /// <summary>
        /// Reset all of the instances of the object so that they are clean.
        /// </summary>
        public void ClearContents()
        {
            ConstituantSmartValues.Clear();
            ConstituantSmartData.Clear();
        }

        /// <summary>
        /// Removes a SmartValue from the ConstituantSmartValues list.
        /// </summary>
        /// <param name="propertyId">the property id to be removed</param>
        /// <returns></returns>
        public bool RemoveSmartValue(int propertyId)
        {
            return (RemoveSmartValue(propertyId, -1));
        }

        /// <summary>
        /// Removes a SmartValue from the ConstituantSmartValues list.
        /// </summary>
        /// <param name="propertyId">the property id of the smartvalue to be removed</param>
        /// <param name="index">the index of the smartvalue to be removed</param>
        public bool RemoveSmartValue(int propertyId, int index)
        {
            string propKey = GetSmartValueKey(propertyId, index);
            return RemoveSmartValue(propKey);
        }

        /// <summary>
        /// Removes a SmartValue from the ConstituantSmartValues list.
        /// </summary>
        /// <param name="relativeURI">the relativeURI of the smartValue to be removed</param>
        public bool RemoveSmartValue(string relativeURI)
        {
            // Reports false, rather than throwing, when the key is absent.
            if (!ConstituantSmartValues.ContainsKey(relativeURI))
            {
                return (false);
            }
            ConstituantSmartValues.Remove(relativeURI);
            return (true);
        }

        /// <summary>
        /// Replaces an existing smart value
        /// </summary>
        /// <param name="relativeURI">the relativeURI of the smarValue to be removed</param>
        /// <param name="smartValue">The new value of the smart value</param>
        /// <returns>True if the smart value was replaced, else false</returns>
        public  bool SetSmartValue(string relativeURI, TSmartValue smartValue)
        {
            // Only replaces an existing entry; it never adds a new one.
            if (!ConstituantSmartValues.ContainsKey(relativeURI))
            {
                return (false);
            }
            if (smartValue != null && smartValue.RelativeURI == null)
            {
                smartValue.RelativeURI = relativeURI;
            }
            ConstituantSmartValues[relativeURI] = smartValue;
            return (true);
        }

        /// <summary>
        /// Adds a new smartvalue object to the data
        /// </summary>
        /// <param name="metadataKey">an object pointing to metdata object e.g. metadata.bacnet.device.udf.object</param>
        /// <param name="objectURI">URI to the object this metadata describes, e.g. bacnet://0/device,81080</param>
        /// <param name="propertyId">the property identifier</param>
        public TSmartValue AddSmartValue(TMetadataKey metadataKey, URI objectURI, int propertyId)
        {
            return (AddSmartValue(metadataKey, objectURI, propertyId, -1));
        }

        /// <summary>
        /// Adds a new smartvalue object to the data 
        /// </summary>
        /// <param name="metadataKey">an object pointing to metdata object e.g. metadata.bacnet.device.udf.object</param>
        /// <param name="objectURI">URI to the object this metadata describes, e.g. bacnet://0/device,81080</param>
        /// <param name="index">the index of the smartvalue to be added</param>
        /// <param name="propertyId">the property identifier</param>
        public TSmartValue AddSmartValue(TMetadataKey metadataKey, URI objectURI, int propertyId, int index)
        {
            if (metadataKey == null)
            {
                throw new ArgumentNullException("metadataKey");
            }
            if (objectURI == null)
            {
                throw new ArgumentNullException("objectURI");
            }
            
            string strURI = objectURI.ToString();
            TSmartData smartData = null;
            
            bool isNewData = false;
            
            // First, we check if the requested object is 'this' by checking the string representations
            // of the URIs:
            if (InstanceURI != null && InstanceURI.ToString() == strURI)
            {
                smartData = this;
            }
            // Next, we check if we already have an Object mapped to this URI:
            else if (ConstituantSmartData.Contains(strURI))
            {
                smartData = ConstituantSmartData.Get(strURI);
            }
            // If not, we create one, and mark it as a new entry we have to add later
            else
            {
                isNewData = true;
                // A child created here is added to the collection only after the value has been
                // added, so if AddSmartValue throws, no half-built child is left behind.
                smartData = TSmartDataFactory.CreateSmartData(objectURI, metadataKey);
            }

            TSmartValue smart = smartData.AddSmartValue(propertyId, index);

            // if we have to add the newly created Smart data to our Constituants...
            if (isNewData)
            {
                ConstituantSmartData.Add(strURI, smartData);
            }
            return (smart);
        }

        /// <summary>
        /// Gets the metadata key identifier for the PropertyID (e.g. metadata.bacnet.device)
        /// </summary>
        /// <param name="PropertyID">The Property ID index used to build the key</param>
        /// <returns>A string representing metadata key for corresponding to the device metadata
        /// and properties.</returns>
        private string GetPropertyMetadataKey(string PropertyID)
        {
            // Builds a key of the form "<metadata namespace>/<property id>". Throws if Metadata is
            // unset.
            StringBuilder metadataKey = new StringBuilder(Metadata.Namespace);
            metadataKey.Append("/");
            metadataKey.Append(PropertyID);
            return metadataKey.ToString();
        }

        /// <summary>
        /// Convenience method to set a bunch of properties quicker
        /// </summary>
        /// <param name="properties">An array of property identifiers that are to be added</param>
        public void AddSmartValue(int[] properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            foreach (int prop in properties)
            {
                AddSmartValue(prop);
            }
        }

        /// <summary>
        /// Retrieves a TSmartvalue given a relative URI.
        /// </summary>
        /// <param name="relativeURI">The URI of the smart value</param>
        /// <returns>A SmartValue object associated with the specified URI</returns>
        /// <seealso cref="TSmartValue"/>
        /// <exception cref=" ArgumentNullException">if the relativeURI is null </exception>
        public TSmartValue GetSmartValue(string relativeURI)
        {
            if (relativeURI == null)
            {
                throw new ArgumentNullException("relativeURI");
            }
            TSmartValue smartValue = null;
            // Returns null for an unknown key instead of throwing.
            ConstituantSmartValues.TryGetValue(relativeURI, out smartValue);
            return (smartValue);
        }

        /// <summary>
        /// Accessor method to retrieve a smart value using a property Id.
        /// Note that passing this value to the setter will try to cast this object 
        /// to the matching Type implementation of the parameter id specified
        /// (for example, Status propertyID should be a TSmartBoolean...)
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        public TSmartValue GetSmartValue(int propertyId)
        {
            //This time we want the unformatted version, because it is more restrictive than the normal formatted id,
            //the formatted version would be blandly wrong converted backed into an integer
            string strFormattedKey = propertyId.ToString();

            // Uses the bare id as the key, which matches only values stored with index -1. An
            // unknown id throws from the dictionary indexer instead of returning null.
            return (ConstituantSmartValues[strFormattedKey]);
        }

        /// <summary>
        /// Creates a deep copy of this SmartData.
        /// </summary>
        /// <returns>A new copy of this object.</returns>
        /// <seealso cref="DeepCopy()"/>
        /// <seealso cref="TSmartData"/>
        public virtual TSmartData DeepCopy()
        {
            TSmartData dataCopy = new TSmartData();
            // Metadata is shared with the copy rather than duplicated.
            dataCopy.Metadata = Metadata;
            if (InstanceURI != null)
            {
                dataCopy.InstanceURI = InstanceURI.DeepCopy();
            }
            foreach (KeyValuePair<string, TSmartValue> pair in ConstituantSmartValues)
            {
                // The copy is handed the destination dictionary while that dictionary is still
                // being filled.
                TSmartValue copy = pair.Value.DeepCopy(dataCopy.ConstituantSmartValues);
                dataCopy.ConstituantSmartValues.Add(pair.Key, copy);
            }
            foreach (TSmartData child in ConstituantSmartData)
            {
                TSmartData childCopy = child.DeepCopy();
                dataCopy.ConstituantSmartData.Add(childCopy.InstanceURI.ToString(), childCopy);
            }
            if (Error != null)
            {
                dataCopy.Error = Error.DeepCopy() as TSmartError;
            }
            return (dataCopy);
        }


        #region IEnumerable<TSmartValue> Members

        /// <summary>
        /// Returns an enumerator that allows iterating over the contents of this object's data.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<TObjectModel.TObjectMgr.TSmartValue> GetEnumerator()
        {
            return new SmartDataEnumerator(this);
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion //IEnumerable Members

        /// <summary>
        /// Add a SmartValue, containing the provided value. E.g. by standard is property 85 of the Device always accessible
        /// even if this object is off-line, so simply ask data.AddSmartValue(85) to add and override it.
        /// If you want to specify additional arguments, like type etc., then data.AddSmartValue(MetadataKey, URI, 85) gives
        /// you full control.
        /// </summary>
        /// <param name="propertyId">the property id</param>
        /// <returns>the created tsmartvalue</returns>
        public TSmartValue AddSmartValue(int propertyId)
        {
            return (AddSmartValue(propertyId, -1));
        }

        /// <summary>
        /// Returns a generic SmartContainer with a reference to a live
        /// version of its property.
        /// </summary>
        /// <param name="propertyId">The property id of object</param>
        /// <param name="index">The position in the datalist of the smartvalue, -1 defaultvalue, 0 index, same as -1</param>
        /// <returns>A SmartVale Object</returns>
        public TSmartValue AddSmartValue(int propertyId, int index)
        {
            TSmartValue smartValue =
                GetSmartValue(propertyId, index);

            // Adding a property that is already present returns the existing value, so repeated
            // calls are harmless.
            if (smartValue != null)
            {
                return (smartValue);
            }

            smartValue = TSmartValueFactory.CreateSmartValue(
                GetPropertyMetadataKey(propertyId.ToString()),
                index,
                ConstituantSmartValues);

            string propKey = GetSmartValueKey(propertyId, index);
            smartValue.RelativeURI = propKey;
            ConstituantSmartValues.Add(propKey, smartValue);
            // For an array property, dependencies are added only when a specific index is
            // requested (index 0 or above), not for the default index -1.
            if (smartValue.IsVirtual)
            {
                if (!smartValue.Metadata.IsArray || index >= 0)
                {
                    AddDependencyValuesForVirtualProperty(smartValue);
                }
            }
            return (smartValue);
        }

        /// <summary>
        /// Due to that virtual properties can depend on other objects deep down in a hierarchy, we will need to
        /// make sure that these values are available when the object itself is being read.
        /// </summary>
        /// <param name="smartValue">smartValue decription or URL</param>
        private void AddDependencyValuesForVirtualProperty(TSmartValue smartValue)
        {
            TSmartValueDictionary deptDic = new TSmartValueDictionary();
            smartValue.GetAllDependencies(deptDic);

            foreach (DictionaryEntry DicEntry in deptDic)
            {

                string strDepKey = DicEntry.Key as string;

                // Dependencies already present are kept, so existing values are never overwritten
                // by dependency entries.
                if (!ConstituantSmartValues.ContainsKey(strDepKey))
                {
                    AddSmartValue(strDepKey, DicEntry.Value as TSmartValue);
                }
            }
        }

        /// <summary>
        /// Returns a property present in this object.
        /// </summary>
        /// <param name="propertyId">The propertyId of the smartvalue, e.g. "present_value"</param>
        /// <param name="index">the propertyindex, index="-1" is dedaultvalue, index="0" is the array itself, index="n" the nth value in the list.</param>
        /// <returns>The smartvalue searched for, or null if not found.</returns>
        public TSmartValue GetSmartValue(int propertyId, int index)
        {
            //This time we want the unformatted version, because it is smore restrictive than the normal formatted id,
            //the formatted version would be blandly wrong converted backed into an integer
            int unformattedPropId = propertyId;
            // Index -1 gives key "85"; index 2 gives "85/2".
            string strFormattedKey = GetSmartValueKey(unformattedPropId, index);
            TSmartValue smartValue;
            
            // Try and get a value that matched the complete, formatted key
            smartValue = GetSmartValue(strFormattedKey);

            // If the index is default or the array itself - return what we found:
            if (smartValue == null && index != -1 && index != 0)
            {
                //Not found as index in a container,
                //then it might be a indexed container with an index value

                //extract the index and remove it from the string
                strFormattedKey = GetSmartValueKey(unformattedPropId, -1);
                TSmartContainer container = GetSmartValue(strFormattedKey) as TSmartContainer;
                
                if (container != null)
                {
                    try
                    {
                        smartValue = container.GetSmartValue(index);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // An index outside the container's range gives null, the same as a missing
                        // property.
                        smartValue = null;
                    }
                }
            }
            return (smartValue);
        }

        /// <summary>
        /// Index -1 means no index part. Example: (85, -1) gives "85" and (85, 3) gives "85/3".
        /// </summary>
        private static string GetSmartValueKey(int propertyId, int index)
        {
            string propKey = propertyId.ToString();
            if (index != -1)
            {
                propKey = String.Format("{0}/{1}", propKey, index.ToString());
            }
            return propKey;
        }

        /// <summary>
        /// Retrieves a datastructure consisting of a split into list of properties as the smartdata objects (one property per smartdata object) 
        /// Each smartdata object contains the clone of the respective property (ie, the values are the same)
        /// </summary>
        /// <returns>A list of smartData objects, that each contain one of the properties that was present in the smartdata structure originally.</returns>
        public IList<TSmartData> MakePropertiesAsDataObjects()
        {
            IList<TSmartData> smallSplit = new List<TSmartData>(PropertyCount);
            foreach (KeyValuePair<string, TSmartValue> kvp in ConstituantSmartValues)
            {
                TSmartData data = new TSmartData();
                data.Metadata = Metadata;
                if (InstanceURI != null)
                {
                    data.InstanceURI = InstanceURI.DeepCopy();
                }
                // Each split object holds the same TSmartValue instance, not a clone, so changing
                // it in one object changes it in the original too.
                data.ConstituantSmartValues.Add(kvp.Key, kvp.Value);
                smallSplit.Add(data);
            }
            return (smallSplit);
        }
    }
}
