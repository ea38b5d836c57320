using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using TMetadata;
using TOPBase;
using TObjectModel.Properties;

namespace TObjectModel.TObjectMgr
{
    /// <summary>
    /// Smart value object represents the value associated to each property.
    /// </summary>
    public class TSmartValue : ICache
    {
        /// <summary>
        /// Property status enum represents the state of the property value.
        /// </summary>
        public enum TPropertyStatus
        {
            /// <summary>
            /// This value is the default of m_state, so a new value reports VALUE_NOT_EXIST until
            /// it is set.
            /// </summary>
            VALUE_NOT_EXIST,
            VALUE_CHANGED,
            VALUE_REFRESHED,
            VALUE_NOMINAL,
            ON_LINE_ERROR,
            OPTIONAL_PROPERTY_NOT_SUPPORTED,
            VALUE_DEFAULT,
            /// <summary>
            /// The value is null: the oBIX encoders write null="true" and no val for it.
            /// </summary>
            NULL,

            // Names the parts use for the states above.
            Invalid = VALUE_NOT_EXIST,
            Finalized = VALUE_REFRESHED, m_REMOTE = VALUE_REFRESHED, ePROPERTY_LOCAL = VALUE_REFRESHED,
            CUSTOM = VALUE_REFRESHED, Valid = VALUE_REFRESHED, VALID = VALUE_CHANGED, GOOD = VALUE_REFRESHED,
            BeingReadSucceeded = VALUE_REFRESHED, OUT_OF_SERVICE = VALUE_REFRESHED,
            ERROR = ON_LINE_ERROR, InError = ON_LINE_ERROR, Fail = ON_LINE_ERROR,
            NOT_SUPPORTED = OPTIONAL_PROPERTY_NOT_SUPPORTED,
            Default = VALUE_DEFAULT,
            Null = NULL, m_NULL = NULL, ePROPERTY_NONE = NULL, NoStatus = NULL, Undefined = NULL, NotDefined = NULL,
            Uninitialized = NULL, NOT_INITIALIZED = NULL, notInitialised = NULL, NotInstantiated = NULL, NotRead = NULL,
            ValueNotSet = NULL, notPresent = NULL, enMissing = NULL, eNOT_AVAILABLE = NULL, pstNotLoaded = NULL,
            Unconfigured = NULL, NotUsed = NULL, Unused = NULL, READONLY = NULL
        }


        #region Helper Functions
        /// <summary>
        /// Child values keyed by name or by decimal index string; never null, since the field is
        /// initialised and has no setter.
        /// </summary>
        public TSmartValueDictionary ConstituantSmartValues
        {
            get
            {
                return this.m_constituantSmartValues;
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public virtual Int32 Count
        {
            get
            {
                return ConstituantSmartValues.Count;
            }
        }
        #endregion

        #region Accessors and Mutators
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TSmartValue"/> is dirty.
        /// </summary>
        /// <value><c>true</c> if dirty; otherwise, <c>false</c>.</value>
        public Boolean Dirty
        {
            get
            {
                Boolean retVal = false;
                if (m_state == TPropertyStatus.VALUE_CHANGED)
                {
                    retVal = true;
                }
                return retVal;
            }
            set
            {
                // Setting false does nothing; the state only leaves VALUE_CHANGED when a different
                // State is assigned.
                if(value)
                {
                    m_state = TPropertyStatus.VALUE_CHANGED;
                }
            }
        }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>The error.</value>
        public TSmartError Error
        {
            get
            {
                return m_pError;
            }
            set
            {
                m_pError = value;
                // Assigning a non-null error marks the value refreshed; assigning null clears the
                // error but leaves the state as it is.
                if (value != null)
                {
                    m_state = TPropertyStatus.VALUE_REFRESHED;
                }
            }
        }
        private TSmartError m_pError;

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public Int32 Index
        {
            get
            {
                return this.m_index;
            }
            set
            {
                this.m_index = value;
            }
        }

        private TSmartValueDictionary m_constituantSmartValues = new TSmartValueDictionary();
        private Boolean m_isNull = true;
        /// <summary>
        /// -1 is the wildcard index that the index-checked get and set methods treat as "this
        /// value".
        /// </summary>
        private Int32 m_index = -1;

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public TBACnetDataType IntrinsicDataType
        {
            get
            {
                return this.m_instrinsicDataType;
            }
            internal set
            {
                this.m_instrinsicDataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public virtual TBACnetDataType ElementDataType
        {
            get
            {
                return TBACnetDataType.BACNET_DATA_TYPE_INVALID;
            }
            set
            {
            }
        }

        private TBACnetDataType m_instrinsicDataType = TBACnetDataType.BACNET_DATA_TYPE_INVALID;

        /// <summary>
        /// Gets a value indicating whether this <see cref="TSmartValue"/> is invalid.
        /// </summary>
        /// <value><c>true</c> if invalid; otherwise, <c>false</c>.</value>
        public Boolean IsInvalid
        {
            get
            {
                Boolean retVal = false;
                if (m_state == TPropertyStatus.VALUE_NOT_EXIST)
                {
                    retVal = true;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is null.
        /// </summary>
        /// <value><c>true</c> if this instance is null; otherwise, <c>false</c>.</value>
        public Boolean IsNull
        {
            get
            {
                return this.m_isNull;
            }
            set
            {
                this.m_isNull = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is choice.
        /// </summary>
        /// <value><c>true</c> if this instance is choice; otherwise, <c>false</c>.</value>
        public virtual Boolean IsChoice
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the name of the choice.
        /// </summary>
        /// <value>The name of the choice.</value>
        public virtual String ChoiceName
        {
            get
            {
                throw new InvalidOperationException();
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets or sets the choice.
        /// </summary>
        /// <value>The choice.</value>
        public virtual TSmartValue Choice
        {
            get
            {
                throw new InvalidOperationException();
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>The metadata.</value>
        public IMetadata Metadata
        {
            get
            {
                return m_metadata;
            }
            set
            {
                this.m_metadata = value;
            }
        }
        private IMetadata m_metadata;

        public IMetadata InstanceMetadata
        {
            get
            {
                return m_instanceMeta;
            }
            set
            {
                this.m_instanceMeta = value;
            }
        }

        private IMetadata m_instanceMeta;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get
            {
                return m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public Int32 Priority
        {
            get
            {
                return m_priority;
            }
            set
            {
                this.m_priority = value;
            }
        }

        public IPropertyAttributes PropertyAttributes
        {
            get
            {
                // The attributes the device sent for this instance (href, display, ...) when the
                // decoder kept them, otherwise those of the contract.
                return (IPropertyAttributes)(m_instanceMeta ?? m_metadata);
            }
        }

        private String m_name;
        private Int32 m_priority;

        /// <summary>
        /// Gets or sets the type of the property data.
        /// </summary>
        /// <value>The type of the property data.</value>
        public String PropertyDataType
        {
            get
            {
                return this.m_propertyDataType;
            }
            internal set
            {
                this.m_propertyDataType = value;
            }
        }

        private String m_propertyDataType;

        /// <summary>
        /// Gets or sets the relative URI.
        /// </summary>
        /// <value>The relative URI.</value>
        public String RelativeURI
        {
            get
            {
                return this.m_relativeURI;
            }
            set
            {
                this.m_relativeURI = value;
            }
        }
        private String m_relativeURI;

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public TPropertyStatus State
        {
            get
            {
                TPropertyStatus retStatus = this.m_state;

                // A value with no own state takes the state of its first child whose state is not
                // VALUE_NOT_EXIST, in dictionary order.
                if ((Count > 0) && (retStatus == TPropertyStatus.VALUE_NOT_EXIST))
                {
                    foreach (String key in ConstituantSmartValues.Keys)
                    {
                        // GetSmartValue throws for a missing key; keys come from the same
                        // dictionary, so that cannot happen here.
                        TSmartValue smartValue = GetSmartValue(key);
                        if (smartValue != null)
                        {
                            if (retStatus == TPropertyStatus.VALUE_NOT_EXIST)
                            {
                                retStatus = smartValue.State;
                            }
                        }
                    }
                }
                return retStatus;
            }
            set
            {
                this.m_state = value;
            }
        }
        private TPropertyStatus m_state;

        /// <summary>
        /// Gets the value as int.
        /// </summary>
        /// <value>The value as int.</value>
        public virtual Int32 ValueAsInt
        {
            get
            {
                throw new InvalidCastException();
            }
            set
            {
                throw new InvalidCastException();
            }
        }
        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Initialized a new instance of the TSmartValue
        /// </summary>
        public TSmartValue()
        {
        }

        public TSmartValue(TSmartValue smartValue) : this(smartValue, null)
        {}

		/// <summary>
		/// Initializes a new instance of the <see cref="TSmartValue"/> class.
		/// </summary>
		/// <param name="smartValue">The smart value.</param>
        /// <param name="existingValues">The existing smart values.</param>
        public TSmartValue(TSmartValue smartValue, TOrderedDictionary<String, TSmartValue>existingValues)
        {
            if (smartValue == null)
            {
                throw new ArgumentNullException("smartValue");
            }

            Index = smartValue.Index;
            // Through the State getter, a source whose own state is VALUE_NOT_EXIST passes on a
            // child's state rather than its own.
            State = smartValue.State;
            Priority = smartValue.Priority;

            if (smartValue.Error != null)
            {
                // The error is cloned so the copy and the source never share one error object;
                // assigning it also sets the state to VALUE_REFRESHED.
                Error = new TSmartError(smartValue.Error);
            }

            IsNull = smartValue.IsNull;
            Name = smartValue.Name;
            RelativeURI = smartValue.RelativeURI;
            // The cache fields are copied, so a copy starts with the source's cache setup and
            // expiry.
            LastClientRead = smartValue.LastClientRead;
            CacheFrequency = smartValue.CacheFrequency;
            IsCached = smartValue.IsCached;
            IsExpired = smartValue.IsExpired;

            // Metadata objects are shared by reference, not cloned.
            Metadata = smartValue.Metadata;
            InstanceMetadata = smartValue.InstanceMetadata;

        	PropertyDataType = smartValue.PropertyDataType;
            IntrinsicDataType = smartValue.IntrinsicDataType;

            // Runs last, so children are copied after the scalar fields.
            CopyDictionary(smartValue.ConstituantSmartValues, existingValues);
        }

        private void CopyDictionary(TSmartValueDictionary sourceDictionary,
            TOrderedDictionary<String, TSmartValue> existingValues)
        {
            foreach (DictionaryEntry value in sourceDictionary)
            {
                TSmartValue objectValue;
                String key = value.Key as String;
                // Children whose key is already in existingValues reuse that instance, so shared
                // sub-values stay shared in the copy; all others are deep-copied.
                if ((existingValues == null) ||
                    (String.IsNullOrEmpty(key)) ||
                    (!existingValues.TryGetValue(key, out objectValue)))
                {
                    // Passing existingValues on lets nested virtual values reuse the same
                    // instances.
                    objectValue = (value.Value as TSmartValue).DeepCopy(existingValues);
                }

                ConstituantSmartValues[(String)value.Key] = objectValue;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets all dependencies.
        /// </summary>
        /// <param name="allDependencyValues">All dependency values.</param>
        public virtual void GetAllDependencies(TSmartValueDictionary allDependencyValues)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(string.Format(Resources.NotImpl, sf.GetMethod().Name));
        }

        /// <summary>
        /// Contains the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public virtual bool Contains(Int32 index)
        {
            // Integer indices are stored as their decimal string, e.g. index 3 is key "3".
            return Contains(index.ToString());
        }

        /// <summary>
        /// Determines if the value object contains a given sub property specified by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool Contains(String key)
        {
            return ConstituantSmartValues.Contains(key);
        }

        /// <summary>
        /// Sets the smart value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        public virtual void SetSmartValue(Int32 index, TSmartValue value)
        {
            SetSmartValue(index.ToString(), value);
        }

        /// <summary>
        /// Sets the smart value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetSmartValue(String key, TSmartValue value)
        {
            ConstituantSmartValues[key] = value;
        }

        /// <summary>
        /// Dumps the complete value object.
        /// </summary>
        /// <returns></returns>
        public String Dump()
        {
            StringBuilder sb = new StringBuilder();
            DumpPopulate(this, sb, null, 0);
            return sb.ToString();
        }

        /// <summary>
        /// Dumps the populate.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="sb">The sb.</param>
        /// <param name="key">The key.</param>
        /// <param name="level">The level.</param>
        private void DumpPopulate(TSmartValue value, StringBuilder sb, String key, Int32 level)
        {
            // Each nesting level indents by three spaces, e.g. level 2 gives six spaces.
            String tabs = new String(' ', level * 3);
            level++;
            sb.AppendFormat(Resources.OutputSmartValue, tabs, value.Name, value.GetType().Name, key);
            sb.Append("\n");

            if (value.ConstituantSmartValues != null)
            {
                foreach (DictionaryEntry subProperty in value.ConstituantSmartValues)
                {
                    TSmartValue smartVal = (TSmartValue)subProperty.Value;
                    DumpPopulate(smartVal, sb, subProperty.Key as String, level);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is virtual.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is virtual; otherwise, <c>false</c>.
        /// </returns>
        public Boolean IsVirtual
        {
            get
            {
                Boolean retValue = false;
                if (Metadata != null)
                {
                    retValue = Metadata.IsVirtual;
                }

                return retValue;
            }
        }

        /// <summary>
        /// Subtracts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public virtual object Subtract(object value)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(String.Format(Resources.NotImpl, sf.GetMethod().Name));
        }

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public virtual object Add(object value)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(String.Format(Resources.NotImpl, sf.GetMethod().Name));
        }

        /// <summary>
        /// Multiplies the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public virtual object Multiply(object value)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(String.Format(Resources.NotImpl, sf.GetMethod().Name));
        }
      
        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
        public virtual TSmartValue DeepCopy()
        {
            return new TSmartValue(this);
        }

        public virtual TSmartValue DeepCopy(TOrderedDictionary<String, TSmartValue> existingValues)
        {
            return DeepCopy();
        }

        /// <summary>
        /// Copies from this smart value to the specified destination.
        /// </summary>
        /// <param name="destination">The destination.</param>
        public virtual void CopyTo(TSmartValue destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            Type destinationType = destination.GetType();

            // Source and destination must have the exact same runtime type; a subclass does not
            // count as a match.
            if ( ! (this.GetType()).Equals(destinationType))
            {
                throw new ArgumentException(Resources.IncompatibleStructure);
            }

            IDictionaryEnumerator enumOriginal = ConstituantSmartValues.GetEnumerator();

            while (enumOriginal.MoveNext())
            {
                String key = enumOriginal.Key as String;
                // Only keys present in both are copied; the destination neither gains nor loses
                // children.
                if (destination.ConstituantSmartValues.Contains(key))
                {
                    TSmartValue destinationValue = destination.ConstituantSmartValues[key];
                    ConstituantSmartValues[key].CopyTo(destinationValue);
                }
            }
        }

        /// <summary>
		/// Compares the specified source.
        /// </summary>
		/// <param name="source">The source.</param>
        /// <returns></returns>
		public bool CompareStructure(TSmartValue source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			bool areSame = true;
			DoCompare(source, ref areSame);

			return areSame;
        }

		private void DoCompare(TSmartValue source, ref bool areSame)
		{
			if ( ! (this.GetType()).Equals(source.GetType()))
			{
				areSame = false;
				return;
			}

			// Equal counts plus every key of this value found in the source means the key sets are
			// the same; only types and shape are compared, not values.
			if (this.Count == source.Count)
			{
				foreach (DictionaryEntry entry in ConstituantSmartValues)
				{
					TSmartValue mine = entry.Value as TSmartValue;
					// A missing key throws TNotFoundException here only if the dictionary indexer
					// throws; otherwise a null result counts as a mismatch.
					TSmartValue theirs = source.ConstituantSmartValues[entry.Key.ToString()];
					if (theirs == null)
					{
						areSame = false;
						return;
					}

					mine.DoCompare(theirs, ref areSame);
					if ( ! areSame)
					{
						return;
					}
				}
			}
			else
			{
				areSame = false;
				return;
			}
		}

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public virtual Object GetValue()
        {
            return null;
        }

        /// <summary>
        /// Gets the part value.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public object GetValuePart(String path)
        {
            object valPart = null;

            if (path != null)
            {
                TSmartValue value = GetSmartValuePart(path);
                if (value != null)
                {
                    valPart = value.GetValue();
                }
            }

            return valPart;
        }

        /// <summary>
        /// Gets the smart value part.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public TSmartValue GetSmartValuePart(String path)
        {
            TSmartValue part = this;

            if (path != null)
            {
                // A path such as "a/b/c" walks down one child per segment; an empty segment looks
                // up the key "".
                String[] tokens = path.Split(new char[]{'/'});

                foreach (String token in tokens)
                {
                    // GetSmartValue throws TNotFoundException for an unknown segment, so the null
                    // check stops the walk only when a stored child is itself null.
                    part = part.GetSmartValue(token);

                    if (part == null)
                    {
                        break;
                    }
                }
            }

            return part;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public virtual Object GetValue(Int32 index)
        {
            return null;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="value">The value.</param>
        public virtual void SetValuePart(String path, Object value)
        {
            // A null path or a null value does nothing; an unknown path segment throws during the
            // lookup.
            if (path != null && value != null)
            {
                TSmartValue part = GetSmartValuePart(path);
                if (part != null)
                {
                    part.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
		public virtual void SetValue(Object value)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(string.Format(Resources.NotImpl, sf.GetMethod().Name));
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="index">The index.</param>
        public virtual void SetValue(Object value, Int32 index)
        {
            StackFrame sf = new StackFrame();
            throw new NotImplementedException(string.Format(Resources.NotImpl, sf.GetMethod().Name));
        }

        /// <summary>
        /// Adds the smart value.
        /// </summary>
        /// <param name="value">The value.</param>
        public virtual void AddSmartValue(TSmartValue value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The child's Name becomes its key, and adding a duplicate name fails in the
            // dictionary Add.
            AddSmartValue(value.Name, value);
        }

        /// <summary>
        /// Adds the smart value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        public virtual void AddSmartValue(Int32 index, TSmartValue value)
        {
            AddSmartValue(index.ToString(), value);
        }

        /// <summary>
        /// Adds the smart value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public virtual void AddSmartValue(String name, TSmartValue value)
        {
            ConstituantSmartValues.Add(name, value);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        protected virtual void Clear()
        {
            ConstituantSmartValues.Clear();
        }

        /// <summary>
        /// Gets the smart value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public virtual TSmartValue GetSmartValue(String name)
        {
            if ( ! ConstituantSmartValues.Contains(name))
            {
                throw new TNotFoundException(string.Format(Resources.NotFound, name));
            }

            return ConstituantSmartValues[name];
        }

        /// <summary>
        /// Gets the smart value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public virtual TSmartValue GetSmartValue(Int32 index)
        {
            TSmartValue smartValue = null;

            try
            {
                smartValue = GetSmartValue(index.ToString());
            }
            catch (TNotFoundException)
            {
                // The not-found error becomes an out-of-range error for integer lookups.
                throw new ArgumentOutOfRangeException("index");
            }
            return smartValue;
        }

        /// <summary>
        /// Gets the choice smart value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public TSmartValue GetChoiceSmartValue(String name)
        {
            TSmartValue smartValue = null;
            TSmartValue value = GetSmartValue(name);
            // A non-choice child gives null rather than an exception.
            if (value.IsChoice)
            {
                smartValue = value.Choice;
            }
            return smartValue;
        }
        #endregion

        #region Cache Information
        /// <summary>
        /// Gets or sets the last client read.
        /// </summary>
        /// <value>The last client read.</value>
        public DateTime LastClientRead
        {
            get
            {
                return this.m_lastClientRead;
            }
            set
            {
                this.m_lastClientRead = value;
            }
        }
        private DateTime m_lastClientRead;

        /// <summary>
        /// Gets or sets the cache frequency.
        /// </summary>
        /// <value>The cache frequency.</value>
        public TimeSpan CacheFrequency
        {
            get
            {
                return this.m_cacheFrequency;
            }
            private set
            {
                this.m_cacheFrequency = value;
            }
        }
        private TimeSpan m_cacheFrequency;

        /// <summary>
        /// Gets a value indicating whether this instance is expired.
        /// </summary>
        /// <value><c>true</c> if this instance is expired; otherwise, <c>false</c>.</value>
        public Boolean IsExpired
        {
            get
            {
                return this.m_isExpired;
            }
            private set
            {
                this.m_isExpired = value;
            }
        }
        private Boolean m_isExpired;

        /// <summary>
        /// Gets a value indicating whether this instance is cached.
        /// </summary>
        /// <value><c>true</c> if this instance is cached; otherwise, <c>false</c>.</value>
        public Boolean IsCached
        {
            get
            {
                return this.m_isCached;
            }
            private set
            {
                this.m_isCached = value;
            }
        }
        private Boolean m_isCached;

        /// <summary>
        /// Setups the cache.
        /// </summary>
        /// <param name="a_CacheFrequency">The cache frequency.</param>
        /// <returns></returns>
        public Boolean SetupCache(TimeSpan a_CacheFrequency)
        {
            // The expiry flag is cleared every time the cache is set up; the method always returns
            // true.
            IsCached = true;
            IsExpired = false;
            CacheFrequency = a_CacheFrequency;
            return true;
        }
        #endregion
    }
}
