using System;
using System.Collections;
using System.Collections.Generic;

using TOPBase;

namespace TMetadata
{
    /// <summary>
    /// Common metadata for a device or point. Attribute lookups go through TMetadataRequest.Attrib
    /// keys.
    /// </summary>
    public interface IMetadata : IDeviceAttributes, IPropertyAttributes
    {
        /// <summary>   Gets a value.  </summary>
        /// <param name="n">    The Attribute.</param>
        /// <returns>   The value.</returns>
        object GetValue(TMetadataRequest.Attrib n);

        /// <summary>   Gets a parameter list.  </summary>
        /// <param name="attribute">    The Attribute.</param>
        /// <returns>   The parameter list.</returns>
        IList<string> GetParmList(TMetadataRequest.Attrib attribute);

        /// <summary>   Gets the properties.  </summary>
        /// <value> The properties.</value>
        ICollection<IMetadata> Properties { get; }

        /// <summary>   Gets the number of properties.  </summary>
        /// <value> The number of properties.</value>
        int PropertyCount { get; }

        /// <summary>   Evaluates.  </summary>
        /// <param name="attribute">    The attribute to evaluate.</param>
        /// <param name="parms">        The parms.</param>
        /// <returns>   An object.  </returns>
        Object Evaluate(TMetadataRequest.Attrib attribute, Hashtable parms);

        /// <summary>   Query if this object has rule.  </summary>
        /// <param name="ruleType"> Type of the rule.</param>
        /// <returns>   true if rule, false if not.  </returns>
        bool HasRule(TMetadataRequest.Attrib ruleType);

        /// <summary>    Gets the family metadata. </summary>
        /// <param name="htParms"> if the device type is implied by where it is referenced,then a hashtable of parms will be required to determine the actual device type. Otherwise leave blank</param>
        /// <returns>   The device metadata.  </returns>
        Profile GetFamilyDef(Hashtable htParms);

        /// <summary>
        /// Kept separate from Name so that equal names in different namespaces stay distinct.
        /// </summary>
        string Namespace { get; }
    }

}
