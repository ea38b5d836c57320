#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;
using TOPBase;
using System.Diagnostics.CodeAnalysis;


#endregion //Using Directives

namespace TObjectModel
{
    /// <summary>
    /// Class used to conglomerate a collection of TSmartData objects.
    /// </summary>
    public class TSmartDataCollection : IEnumerable<TSmartData>
    {
        /// <summary>
        /// Keyed by the string form of the object URI; Dictionary does not keep insertion order, so
        /// enumeration order is not the order in which objects were added.
        /// </summary>
        private Dictionary<string, TSmartData> m_smartDataObjects
                    = new Dictionary<string, TSmartData>();

        /// <summary>
        /// Dictionary of SmartData objects which represent the objects 
        /// affiliated with this SmartDataCollection.
        /// </summary>
        private Dictionary<string, TSmartData> SmartDataObjects
        {
            get
            {
                return (m_smartDataObjects);
            }
        }

        /// <summary>
        /// Returns the number of SmartData objects associated with this
        /// data collection.
        /// </summary>
        /// <seealso cref="SmartDataObjects"/>
        public int Count
        {
            get
            {
                return (SmartDataObjects.Count);
            }
        }

        /// <summary>
        /// Clears all collected data.
        /// </summary>
        public void Clear()
        {
            m_smartDataObjects.Clear();
        }

        /// <summary>
        /// Determines whether the SmartDataCollection contains a 
        /// specific object.
        /// </summary>
        /// <param name="objectUri">The object URI to locate in the SmartDataCollection.</param>
        /// <returns>true if the SmartDataCollection contains an element with the specified key; otherwise, false.</returns>
        /// <seealso cref="SmartDataObjects"/>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId="0#")]
        public bool Contains(string objectUri)
        {
            return (SmartDataObjects.ContainsKey(objectUri));
        }

        /// <summary>
        /// Retrieves a SmartData by providing an identifying string.
        /// </summary>
        /// <param name="objectUri">The object URI to locate in the SmartData collection.</param>
        /// <returns>The SmartData identified by the index.</returns>
        /// <seealso cref="TSmartData"/>
        /// <exception cref="TNotFoundException">Thrown if the object URI can not be found.</exception>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId="0#")]
        public TSmartData Get(string objectUri)
        {
            try
            {
                // A missing key is turned into TNotFoundException, with the original
                // KeyNotFoundException kept as the inner exception.
                return (SmartDataObjects[objectUri]);
            }
            catch (KeyNotFoundException ex)
            {
                throw new TNotFoundException(
                    String.Format(Properties.Resources.NotFound, objectUri), ex);
            }
        }

        /// <summary>
        /// Adds a SmartData to the SmartDataCollection.
        /// </summary>
        /// <param name="objectUri">Key representing the object.</param>
        /// <param name="smartData">The SmartData to be added to the SmartDataCollection.</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId="0#")]
        public void Add(string objectUri, TSmartData smartData)
        {
            // A duplicate URI throws ArgumentException from Dictionary.Add, and a null key throws
            // ArgumentNullException.
            SmartDataObjects.Add(objectUri, smartData);
        }

        #region IEnumerable<SmartData> Members

        /// <summary>
        /// The IEnumerator implementation for this class, locates each object and 
        /// returns an iterator over the objects associated with this SmartDataCollection.
        /// </summary>
        public System.Collections.Generic.IEnumerator<TSmartData> GetEnumerator()
        {
            // Iterates over the live value collection, so changing the collection during
            // enumeration makes the dictionary enumerator throw.
            foreach (TSmartData data in SmartDataObjects.Values)
            {
                yield return data;
            }
        }

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Provides the IEnumerator interface at a lower level that is 
        /// defined by the IEnumerator<SmartData> interface.
        /// </summary>
        /// <returns>An IEnumerator iterator for this SmartDataCollection.</returns>
        /// <seealso cref="IEnumerator"/>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        #endregion //IEnumerable Members
    }
}
