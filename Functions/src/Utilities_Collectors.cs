/*
 * Builds string collections with and without duplicates, and compares byte arrays by content. Most
 * methods catch exceptions, write them to the console and return an empty list or null.
 * createUniqueStringArray copies its input into an array and removes duplicates through
 * makeUniqueStringList, whose Hashtable keys come back in hash order. CreateUniqueOrderedList
 * keeps first-seen order and drops empty entries.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;

namespace Functions.Utilities
{
    public static class Utilities_Collectors
    {
        #region Public Functions
        /// <summary>
        /// Creates an ArrayList holding the strings of the given array.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static ArrayList createStringArrayList(string[] s)
        {
            ArrayList aryList = new ArrayList();

            try
            {
                // A null array throws inside the ArrayList constructor; the exception is caught
                // and the empty list created above is returned.
                aryList = new ArrayList(s);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return aryList;
        }

        /// <summary>
        /// Returns the distinct strings of the given array.
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static ICollection makeUniqueStringList(string[] a)
        {
            if (a == null)
                return null;

            try
            {
                // Assigning each string as a key collapses duplicates. A null element throws
                // ArgumentNullException, so the method returns null.
                Hashtable h = new Hashtable();

                foreach (string result in a)
                    h[result] = null;

                // Keys is a live view of the table, in hash order rather than input order; for
                // example, {"b","a","b"} gives "a" and "b" in an unspecified order.
                return h.Keys;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        public static ArrayList createUniqueStringArray(Collection<string> totalCategoryList)
        {
            ArrayList aryList = new ArrayList();

            try
            {
                string[] aString = new string[totalCategoryList.Count];
                totalCategoryList.CopyTo(aString, 0);
                // If the input holds a null string, this returns null and the next CopyTo throws;
                // the catch then leaves the empty list.
                ICollection aCollection = makeUniqueStringList(aString);
                Array aArray = Array.CreateInstance(typeof(string), totalCategoryList.Count);
                aCollection.CopyTo(aArray, 0);
                // The result holds each distinct string once, in the Hashtable's order; a null
                // input collection also ends in an empty list.
                aryList = new ArrayList(aCollection);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return aryList;
        }

        public static ReadOnlyCollection<string> CreateUniqueOrderedList(Collection<string> aCollection)
        {
            List<string> list = new List<string>();

            try
            {
                foreach (string item in aCollection)
                {
                    // Skips null and empty entries and keeps the first occurrence of each string;
                    // List.Contains is a linear search. For example, {"b","a","","b"} gives
                    // ["b","a"].
                    if (!String.IsNullOrEmpty(item) && !list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // Wrapped read-only, so callers cannot change the result; a null input yields an empty
            // collection.
            return new ReadOnlyCollection<string>(list);

        }

        /// <summary>
        /// This method compares two byte arrays (b1 and b2) and returns true if they are equal.
        /// </summary>
        /// <param name="b1">
        ///     A <see cref="Byte"/>
        /// </param>
        /// <param name="b2">
        ///     A <see cref="Byte"/>
        /// </param>
        /// <returns>
        ///     A <see cref="System.Boolean"/>
        /// </returns>
        public static bool areByteArraysEqual(byte[] b1, byte[] b2)
        {
            try
            {
                // Two null arrays count as equal; exactly one null, or different lengths, count as
                // unequal.
                if (b1 == null && b2 == null)
                {
                    return true;
                }
                else if ((b1 == null || b2 == null))
                {
                    return false;
                }
                else if (b1.Length != b2.Length)
                {
                    return false;
                }
                else
                {
                    // Compares element by element and stops at the first difference; for example,
                    // {1,2,3} and {1,2,4} differ at index 2.
                    for (int i = 0; i < b1.Length; i++)
                    {
                        if (b1[i] != b2[i])
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return true;
        }
        #endregion // Public Functions
    }
}
