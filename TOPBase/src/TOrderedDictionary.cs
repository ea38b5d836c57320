/*
 * Dictionary that keeps its entries in insertion order by storing KeyValuePair items in a
 * KeyedCollection keyed by each pair's Key. Lookups go through the collection's key index, while
 * in-place replacement uses its list positions. A missing key gives a default value from the
 * indexer instead of throwing, and Keys and Values return fresh lists in insertion order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TOPBase
{
    public class TOrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private KeyedValuePairCollection<TKey, TValue> keyPairs =
            new KeyedValuePairCollection<TKey, TValue>();

        #region IDictionary<TKey,TValue> Members


        public TValue this[TKey key]
        {
            get
            {
                // A missing key yields default(TValue), e.g. 0 or null, so callers cannot tell an
                // absent key from a stored default.
                if (!keyPairs.Contains(key))
                {
                    return default(TValue);
                }
                KeyValuePair<TKey, TValue> keyPair = keyPairs[key];
                return keyPair.Value;
            }
            set
            {
                // Replaces the pair at its existing position so insertion order is kept; a key
                // that is not yet present is added at the end.
                if (!keyPairs.Contains(key))
                {
                    keyPairs.Add(new KeyValuePair<TKey, TValue>(key, value));
                    return;
                }
                // Example: with keys a, b, c, setting b replaces the pair at index 1, so
                // enumeration still gives a, b, c.
                KeyValuePair<TKey, TValue> keyPair = keyPairs[key];
                int index = keyPairs.IndexOf(keyPair);
                keyPairs[index] = new KeyValuePair<TKey, TValue>(key, value);
            }
        }


        public ICollection<TKey> Keys
        {
            get
            {
                // Snapshot built on each call; editing the returned list does not change the
                // dictionary.
                ICollection<TKey> keys = new List<TKey>();
                foreach (KeyValuePair<TKey, TValue> pair in keyPairs)
                {
                    keys.Add(pair.Key);
                }
                return keys;
            }
        }


        public ICollection<TValue> Values
        {
            get
            {
                ICollection<TValue> rv = new List<TValue>();
                foreach (KeyValuePair<TKey, TValue> pair in keyPairs)
                {
                    rv.Add(pair.Value);
                }
                return rv;
            }
        }


        public void Add(TKey key, TValue value)
        {
            // A key already present makes the KeyedCollection throw ArgumentException, unlike the
            // indexer setter, which replaces the existing value.
            keyPairs.Add(new KeyValuePair<TKey, TValue>(key, value));
        }


        public bool ContainsKey(TKey key)
        {
            return keyPairs.Contains(key);
        }


        public bool Remove(TKey key)
        {
            if (!keyPairs.Contains(key))
            {
                return false;
            }
            keyPairs.Remove(key);
            return true;
        }


        public bool TryGetValue(TKey key, out TValue value)
        {
            if (!keyPairs.Contains(key))
            {
                value = default(TValue);
                return false;
            }
            value = keyPairs[key].Value;
            return true;
        }


        /// <summary>
        /// A foreach over the dictionary binds to this public non-generic method, so items arrive
        /// typed as object; the generic enumerator is the explicit implementation below.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return keyPairs.GetEnumerator();
        }
        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            keyPairs.Add(item);
        }

        public void Clear()
        {
            keyPairs.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // This resolves to the item overload, so both key and value must match, not just the
            // key.
            return keyPairs.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            keyPairs.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Like Contains, this removes a pair only when key and value both match; Remove(TKey)
            // removes by key alone.
            return keyPairs.Remove(item);
        }

        public int Count
        {
            get
            {
                return keyPairs.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return keyPairs.GetEnumerator();
        }

        #endregion

        #region Nested type: KeyedValuePairCollection

        internal class KeyedValuePairCollection<TypeKey, TypeValue> : KeyedCollection<TypeKey, KeyValuePair<TypeKey, TypeValue>>
        {
            #region KeyedCollection<TKey,TValue> Members

            /// <summary>
            /// Supplies the key under which the collection indexes each pair, which is what makes
            /// keyPairs[key] and Contains(key) work.
            /// </summary>
            protected override TypeKey GetKeyForItem(KeyValuePair<TypeKey, TypeValue> item)
            {
                return item.Key;
            }

            #endregion
        }

        #endregion
    }
}
