/*
 * Holds the description of one URI entry: a key, a display text, a data type name and, optionally,
 * its allowed values. The allowed values come as a plain list of labels and as a dictionary from
 * codes to labels. The constructors form a chain in which each overload sets one more field, and
 * any field not passed stays null. The public properties read and write the fields directly, with
 * no checks or copying.
 */
using System;
using System.Collections.Generic;

namespace Functions.Utilities
{
    public class UriProperties
    {
        #region Private Properties
        private String mUriKey = null;
        private String mUriDataType = null;
        private String mUriDisplay = null;
        /// <summary>
        /// Labels in display order, for example Auto, Low, Med, High; null unless given to a
        /// constructor or the setter.
        /// </summary>
        private List<String> mUriRangeList = null;
        /// <summary>
        /// Code-to-label pairs, for example "0" to "Auto"; kept apart from the list, so nothing
        /// here keeps the two in step.
        /// </summary>
        private Dictionary<String, String> mRangeCollection = null;
        #endregion // Private Properties

        #region Constructors
        public UriProperties()
        {
        }

        public UriProperties(String aUriKey)
        {
            this.mUriKey = aUriKey;
        }

        public UriProperties(String aUriKey, String aUriDisplay)
        {
            this.mUriKey = aUriKey;
            this.mUriDisplay = aUriDisplay;

        }

        public UriProperties(String aUriKey, String aUriDisplay, String aUriDataType)
        {
            this.mUriKey = aUriKey;
            this.mUriDisplay = aUriDisplay;
            this.mUriDataType = aUriDataType;
        }

        public UriProperties(String aUriKey, String aUriDisplay, String aUriDataType, List<String> aRangeList)
        {
            this.mUriKey = aUriKey;
            this.mUriDisplay = aUriDisplay;
            this.mUriDataType = aUriDataType;
            this.mUriRangeList = aRangeList;
        }

        /// <summary>
        /// The list and dictionary are stored as the caller's own references, so later changes the
        /// caller makes to them show through this object.
        /// </summary>
        public UriProperties(String aUriKey, String aUriDisplay, String aUriDataType, List<String> aRangeList, Dictionary<String, String> aRangeCollection)
        {
            this.mUriKey = aUriKey;
            this.mUriDisplay = aUriDisplay;
            this.mUriDataType = aUriDataType;
            this.mUriRangeList = aRangeList;
            this.mRangeCollection = aRangeCollection;
        }
        #endregion // Constructors

        #region Public Properties

        #region UriKey
        // UriKey
        public String UriKey
        {
            get
            {
                return this.mUriKey;
            }

            set
            {
                this.mUriKey = value;
            }
        }
        #endregion UriKey

        #region UriDisplay
        // UriDisplay
        public String UriDisplay
        {
            get
            {
                return this.mUriDisplay;
            }

            set
            {
                this.mUriDisplay = value;
            }
        }
        #endregion UriDisplay

        #region UriDataType
        // UriDataType
        public String UriDataType
        {
            get
            {
                return this.mUriDataType;
            }

            set
            {
                this.mUriDataType = value;
            }
        }
        #endregion UriDataType

        #region UriRangeList
        // UriRangeList, i.e. Auto, Low, Med, High etc...
        public List<String> UriRangeList
        {
            get
            {
                // Returns the stored list itself, not a copy, so adding to it changes this object;
                // callers must check for null.
                return this.mUriRangeList;
            }

            set
            {
                this.mUriRangeList = value;
            }
        }
        #endregion UriRangeList

        #region UriRangeCollection
        // UriRangeCollection, i.e. 0=Auto, 1=Low, 2=Med, 3=High etc...
        public Dictionary<String, String> UriRangeCollection
        {
            get
            {
                // Returns the stored dictionary itself; a lookup on a missing code throws
                // KeyNotFoundException, so TryGetValue suits unknown codes.
                return this.mRangeCollection;
            }

            set
            {
                this.mRangeCollection = value;
            }
        }
        #endregion // UriRangeCollection
        #endregion // Public Properties
    }
}
