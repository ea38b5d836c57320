#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;
using TObjectModel.TObjectMgr;

#endregion //Using Directives

namespace TObjectModel
{
    /// <summary>
    /// Generic set of key-value pairs for TSmartValue objects.
    /// This collection maps smart value key identifiers to the smart value objects
    /// themselves.
    /// </summary>
    public class TSmartValueDictionary : DictionaryBase
    {
        /// <summary>
        /// Keep track of the key in which their are inserted.
        /// Makes the enumeration happen in the order in which entries were inserted.
        /// </summary>
        private List<object> m_orderedKeys = new List<object>();

        /// <summary>
        /// Indexer method that takes in a string and returns a smart value associated with
        /// that key.
        /// </summary>
        /// <param name="key">The key to index the dictionary by.</param>
        /// <returns>The TSmartValue associated with the key.</returns>
        public TSmartValue this[string key]
        {
            get
            {
                // A missing key returns null from the underlying Hashtable; the cast to
                // TSmartValue then also gives null.
                return (TSmartValue)Dictionary[key];
            }
            set
            {
                Dictionary[key] = value;
            }
        }

        /// <summary>
        /// Returns a keys collection of this Dictionary object.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return (m_orderedKeys);
            }
        }
        /// <summary>
        /// Returns a values collection of this Dictionary object.
        /// </summary>
        public ICollection Values
        {
            get
            {
                List<object> orderedValues = new List<object>();

                foreach (string key in m_orderedKeys)
                {
                    orderedValues.Add(Dictionary[key]);
                }
                return (orderedValues);
            }
        }

        /// <summary>
        /// Adds a new entry to this eumeratable set of key-based objects
        /// </summary>
        /// <param name="key">The index to use to plot the object.</param>
        /// <param name="value">The value of the key.</param>
        public void Add(string key, TSmartValue value)
        {
            Dictionary.Add(key, value);
        }

        /// <summary>
        /// Determines whether this Dictionary object contains a specific key.
        /// </summary>
        /// <param name="key">Key to test for.</param>
        /// <returns>A boolean, true if this dictionary contains the key, false otherwise.</returns>
        ///
        public bool Contains(string key)
        {
            return (Dictionary.Contains(key));
        }

        /// <summary>
        /// Removes an entry from this eumeratable set of key-based objects
        /// </summary>
        /// <param name="key">The index to remove.</param>
        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// Copies the elements of the Dictionary to an Array, starting at a particular
        /// Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from Dictionary.
        /// The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in Array at which copying begins.</param>
        public void CopyTo(TSmartValue[] array, int arrayIndex)
        {
            Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Called when the object is reseted (cleared)
        /// </summary>
        protected override void OnClearComplete()
        {
            m_orderedKeys.Clear();
            base.OnClearComplete();
        }

        /// <summary>
        /// Called whein there was an insertion in the dictionary
        /// </summary>
        /// <param name="key">Inserted key.</param>
        /// <param name="value">Inserted value.</param>
        protected override void OnInsertComplete(object key, object value)
        {
            // The insert and set hooks append keys to m_orderedKeys, which keeps Keys and Values
            // in insertion order; the base dictionary's own enumeration does not follow that
            // order.
            m_orderedKeys.Add(key);
            base.OnInsertComplete(key, value);
        }

        /// <summary>
        /// Called whein there was an removal in the dictionary
        /// </summary>
        /// <param name="key">Removed key.</param>
        /// <param name="value">Removed value.</param>
        protected override void OnRemoveComplete(object key, object value)
        {
            if (m_orderedKeys.Contains(key))
            {
                // Removing a key also drops it from the ordering, so a key that is added again
                // goes to the end.
                m_orderedKeys.Remove(key);
            }
            base.OnRemoveComplete(key, value);
        }

        /// <summary>
        /// Called whein there was a set (addition/change) in the dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnSetComplete(object key, object oldValue, object newValue)
        {
            // A set on an existing key keeps its position; a set on a new key appends it, the same
            // as an insert.
            if (!m_orderedKeys.Contains(key))
            {
                m_orderedKeys.Add(key);
            }
            base.OnSetComplete(key, oldValue, newValue);
        }
    }
}
