using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using TMetadata;
using TObjectModel.TObjectMgr;
using TObjectModel.Properties;
using TOPBase;

namespace TObjectModel.TObjectMgr
{
	/// <summary>
	/// Smart value object that represents a virtual smart value.
	/// Refer TSmartValue for detailed information.
	/// </summary>
	public class TVirtualSmartValue : TSmartValue
	{
		#region Data Members
		/// <summary>
		/// Separates the property name from the index in rule parameters, e.g. "x.2".
		/// </summary>
		private static readonly char[] m_propIndexDelim = new char[] { '.' };
		private TSmartValueDictionary m_dependencyValues = new TSmartValueDictionary();
		#endregion

		#region Public Methods
		public TSmartValueDictionary DependencyValues
		{
			get
			{
				return m_dependencyValues;
			}
		}

		/// <summary>
		/// Gets all dependencies.
		/// </summary>
		/// <param name="allDependencyValues">All dependency values.</param>
		public override void GetAllDependencies(TSmartValueDictionary allDependencyValues)
		{
			if (allDependencyValues == null)
			{
				throw new ArgumentNullException("allDependencyValues");
			}

			// Duplicate keys keep the first value found, and virtual dependencies add theirs
			// recursively; a dependency cycle would recurse without end.
			if (DependencyValues != null)
			{
				foreach (DictionaryEntry de in DependencyValues)
				{
					TSmartValue val = de.Value as TSmartValue;
					String key = de.Key as String;
					if (!allDependencyValues.Contains(key))
					{
						allDependencyValues.Add(de.Key as String, val);
					}

					if (val is TVirtualSmartValue)
					{
						val.GetAllDependencies(allDependencyValues);
					}
				}
			}
		}

        /// <summary>
        /// Gets the value by evaluating the rule defined in the metadata.
        /// </summary>
        public override object GetValue()
        {
            return GetValue(-1);
        }

        /// <summary>
        /// Gets the value by evaluating the rule defined in the metadata.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override object GetValue(int index)
        {
            List<String> tokens = null;
            Object val = null;

            // A mismatched index gives null without evaluating the rule.
            if ((-1 == index) || (Index == index))
            {
                // Collect the values of all dependencies in a hash table and pass the table to evaluate.
                IList<String> dependencies = Metadata.GetParmList(
                    TMetadataRequest.Attrib.ATTRIB_PROPERTY_RULE);
                Hashtable values = new Hashtable();

                foreach (String rawDependency in dependencies)
                {
                    Int32 propertyIndex = -1;
                    String propertyName = null;

                    // A dependency of the form "name.index" refers to a constituant of the named value.
                    if (rawDependency.IndexOf(m_propIndexDelim[0]) != -1)
                    {
                        if (Utility.Detokenize(rawDependency, out tokens, m_propIndexDelim) == TStatus.GOOD)
                        {
                            // Exactly one delimiter is allowed: "a.1" is accepted, while "a.1.2"
                            // raises a metadata error.
                            if (tokens.Count != 2)
                            {
                                throw new TMetadataException(Resources.InvalidRuleProperty);
                            }

                            propertyName = tokens[0];

                            try
                            {
                                propertyIndex = Convert.ToInt32(tokens[1]);
                            }
                            catch (Exception e)
                            {
                                throw new TMetadataException(Resources.InvalidRuleProperty, e);
                            }
                        }
                        else
                        {
                            throw new TMetadataException(Resources.InvalidRuleProperty);
                        }
                    }

                    if (propertyIndex == -1)
                    {
                        // The table key is the raw parameter text, so the rule sees "x.2" rather
                        // than "x".
                        values.Add(rawDependency, GetValueOrException(DependencyValues[rawDependency]));
                    }
                    else
                    {
                        // The indexed form reads child index N of the named dependency; an unknown
                        // index throws ArgumentOutOfRangeException.
                        values.Add(rawDependency, GetValueOrException(DependencyValues[propertyName].GetSmartValue(propertyIndex)));
                    }
                }

                // pass hash table and return the value returned from method evaluate
                val = Metadata.Evaluate(TMetadataRequest.Attrib.ATTRIB_PROPERTY_RULE, values);
            }

            return val;
        }

        /// <summary>
        /// Gets the value or exception.
        /// </summary>
        /// <param name="a_SmartValue">The smart value.</param>
        /// <returns></returns>
        private static object GetValueOrException(TSmartValue a_SmartValue)
        {
            object retValue = null;
            if (a_SmartValue != null)
            {
                retValue = a_SmartValue.GetValue();
                if (a_SmartValue.Metadata != null &&
                    a_SmartValue.Metadata.IsException(retValue))
                {
                    // A value that the metadata marks as an exception value is passed to the rule
                    // as NaN.
                    retValue = Double.NaN;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns></returns>
		public override TSmartValue DeepCopy()
		{
			return new TVirtualSmartValue(this, null);
        }

        public override TSmartValue DeepCopy(TOrderedDictionary<String, TSmartValue> existingValues)
        {
            return new TVirtualSmartValue(this, existingValues);
        }

        /// <summary>
        /// Copies from this virtual smart value to the specified destination.
        /// </summary>
        /// <param name="destination">The destination.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public override void CopyTo(TSmartValue destination)
        {
            base.CopyTo(destination);
            TVirtualSmartValue destVirtual = destination as TVirtualSmartValue;

            foreach (DictionaryEntry value in DependencyValues)
            {
                // Each dependency is deep-copied without a lookup table, so the destination never
                // shares dependency instances with this value.
                TSmartValue dependencyValue = ((TSmartValue)value.Value).DeepCopy(null);

                destVirtual.DependencyValues[value.Key as String] = dependencyValue;
            }
            destination.State = this.State;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TVirtualSmartValue"/> class.
        /// </summary>
        public TVirtualSmartValue()
        {
        }

		/// <summary>
		/// Complete virtual smart value constructor with a copy.
		/// </summary>
		/// <param name="source">The source.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TVirtualSmartValue(TVirtualSmartValue source) : this(source, null)
        {}

		/// <summary>
		/// Initializes a new instance of the <see cref="TVirtualSmartValue"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="existingValues">The existing values.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        public TVirtualSmartValue(TVirtualSmartValue source, TOrderedDictionary<String, TSmartValue> existingValues) : base(source, existingValues)
        {
            // The dependencies are rebuilt after the base copy, so they are resolved against the
            // same existingValues as the children.
            m_dependencyValues = new TSmartValueDictionary();

            foreach (DictionaryEntry value in source.DependencyValues)
            {
                TSmartValue sVal = (TSmartValue)value.Value;
                TSmartValue objVal;

                // An existing instance under the same key is reused, so shared dependencies stay
                // one object in a copied graph.
                if ( (existingValues == null) ||
                    (existingValues.TryGetValue((String)value.Key, out objVal)) == false)
                {
                    objVal = sVal.DeepCopy(existingValues);
                }
                DependencyValues[value.Key as String] = objVal;
            }
        }
        #endregion
    }
}
