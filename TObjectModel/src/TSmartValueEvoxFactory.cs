/*
 * Builds a tree of TSmartValue objects from Evox metadata in two passes. DoMixin first copies the
 * metadata tree into TEvoxMetaDataHolder nodes. While doing so, MixContract and MixChilds merge
 * each node's facet list (IsMetaList) and OverrideOf contract into it, joining children that share
 * a name. CreateSmartValueTree then walks the finished holders depth first. For each one it picks
 * a value class from the element type name, applies the metadata default and attaches the child
 * values under their names. The only state shared across the recursion is each holder's facet
 * flag, which keeps MixContract from mixing a holder's facet list more than once.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using TObjectModel.TObjectMgr;
using TMetadata;
using TOPBase;
using System.Diagnostics.CodeAnalysis;


#endregion //Using Directives
namespace TObjectModel
{
    /// <summary>
    /// Factory for TSmartValue objects
    /// AutoGenerate metadata included.
    /// </summary>
    public sealed class TSmartValueEvoxFactory
    {
        /// <summary>
        /// Private Consutructor prevents creation
        /// </summary>
        private TSmartValueEvoxFactory()
        {
            //do nothing
        }

        /// <summary>
        /// Mutable node of the merged metadata tree. It keeps the source metadata, that metadata's
        /// name, a facet-mixing flag and the child holders built or merged under it.
        /// </summary>
        private class TEvoxMetaDataHolder
        {
            public TEvoxMetaDataHolder( IEvoxMetadata a_evoxMeta )
            {
                m_metaRef = a_evoxMeta;
                // A null metadata leaves the name null, so FindChildByName can never match this
                // holder.
                if ( null != a_evoxMeta )
                {
                    m_strMetaName = ((IPropertyAttributes)a_evoxMeta).Name;
                }
            }

            public TEvoxMetaDataHolder FindChildByName( string a_strChildName )
            {
                // Searches only the direct children, in order, comparing names ordinally
                // (case-sensitive) and returning the first match. A null or empty name returns
                // null without searching.
                if ( false == String.IsNullOrEmpty( a_strChildName ))
                {
                    if ( null != m_Childs )
                    {
                        int nicChilds = m_Childs.Count;
                        for ( int icChild = 0 ; icChild < nicChilds ; icChild++ )
                        {
                            TEvoxMetaDataHolder aChildHolder = m_Childs[icChild];
                            if (( null != aChildHolder ) && ( String.CompareOrdinal( a_strChildName, aChildHolder.m_strMetaName ) == 0 ))
                            {
                                return aChildHolder;
                            }
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// The name is read once in the constructor through IPropertyAttributes, and all name
            /// matching during the mixin uses this cached value.
            /// </summary>
            public string m_strMetaName = null;
            public IEvoxMetadata m_metaRef = null;
            public bool m_bIsFacetProcessed = false;
            /// <summary>
            /// Starts as an empty list, so holders built here always pass the callers' null checks
            /// on m_Childs.
            /// </summary>
            public List<TEvoxMetaDataHolder> m_Childs = new List<TEvoxMetaDataHolder>();
        };

        /// <summary>
        /// Mix in of components
        /// </summary>
        private static void MixChilds( TEvoxMetaDataHolder a_DestMetaHolder, IEvoxMetadata a_srcMeta )
        {
            // Merges source children into the destination by name. A source child whose name
            // already exists there is mixed into that holder; any other child gets a new holder
            // from DoMixin, appended at the end. Example: destination "a","b" plus source "b","c"
            // merges into "b" and appends "c", giving "a","b","c".
            IList<IEvoxMetadata> srcChilds = a_srcMeta.Childs;

            if (( null == srcChilds ) || ( 0 == srcChilds.Count ))
                return;

            // might still have some junk
            int nicSrcChilds = srcChilds.Count;
            for ( int icSrcChilds = 0 ; icSrcChilds < nicSrcChilds ; icSrcChilds++ )
            {
                bool bMaybeCreateChild = true;
                IEvoxMetadata srcChild = srcChilds[icSrcChilds];
                if ( null == srcChild )
                    continue;
                // Unnamed source children are skipped, since they could not be matched by name
                // against existing holders.
                if ( null == ((IPropertyAttributes)srcChild).Name )
                    continue;

                TEvoxMetaDataHolder dstChild = a_DestMetaHolder.FindChildByName( ((IPropertyAttributes)srcChild).Name );
                if ( null != dstChild )
                {
                    // mix in new member type definition.
                    bMaybeCreateChild = false;

                    // merge data member definition
                    MixContract( dstChild, srcChild );
                }

                if ( true == bMaybeCreateChild )
                {
                    TEvoxMetaDataHolder newChild = DoMixin( srcChild );
                    if ( null != newChild )
                    {
                        a_DestMetaHolder.m_Childs.Add( newChild );
                    }
                }
            }
        }

        /// <summary>
        /// Mix in a contract definition to the target
        /// </summary>
        /// <param name="a_DestMetaHolder">TEvoxMetaDataHolder - target of the mixin</param>
        /// <param name="a_srcMeta">IEvoxMetaData - holder of base contract interface (maybe direct mixin ?)</param>
        private static void MixContract( TEvoxMetaDataHolder a_DestMetaHolder, IEvoxMetadata  a_srcMeta )
        {
            // process the childs of this child     
            MixChilds( a_DestMetaHolder, a_srcMeta );

            // Facets and the override are followed only when the source has a parent. For a source
            // with no parent, only its children are mixed.
            IEvoxMetadata parentMeta = ( a_srcMeta as TEvoxMetadata ).Parent;
            if ( null != parentMeta )
            {
                IList<IEvoxMetadata> facets = a_srcMeta.IsMetaList;
                if (( null != facets ) && ( 0 < facets.Count ))
                {
                    if ( false == a_DestMetaHolder.m_bIsFacetProcessed )
                    {
                        // The flag is set before recursing, so a nested facet reached through the
                        // loop below cannot mix another facet list into this same holder.
                        a_DestMetaHolder.m_bIsFacetProcessed = true;
                        int nicFacets = facets.Count;
                        for ( int icFacet = 0 ; icFacet < nicFacets ; icFacet++ )
                        {
                            IEvoxMetadata facet = facets[icFacet];

                            if ( null != facet )
                            {
                                MixContract( a_DestMetaHolder, facet );
                            }
                        }
                        // test string based facet then enum restriction.
                        a_DestMetaHolder.m_bIsFacetProcessed = true;
                    }
                }

                IEvoxMetadata overrideOf = a_srcMeta.OverrideOf;
                if ( null != overrideOf )
                {
                    // The override is mixed after the facets. Its children whose names already
                    // exist merge into those holders instead of being added twice.
                    MixContract( a_DestMetaHolder, overrideOf); // here it should be a contract since their is no direct override
                }
            }
        }

        /// <summary>
        /// Handle Mixing for an EvoxMetadata. This should get us our EvoxCOntract 
        /// Holding all of the interface we want.
        /// </summary>
        /// <param name="a_meta">IEvoxMetadata - holder of all metadata for this object</param>
        /// <returns></returns>
        private static TEvoxMetaDataHolder DoMixin( IEvoxMetadata a_meta )
        {
            // Returns null only for a null input. Otherwise the new holder receives, in order:
            // holders built recursively for its non-null children, then the facets, then the
            // override.
            TEvoxMetaDataHolder returnTreeHolder = null;
            if ( null != a_meta )
            {
                returnTreeHolder = new TEvoxMetaDataHolder( a_meta );

                IList<IEvoxMetadata> elementChilds = a_meta.Childs;

                // process the childs of this guy
                if ( null != elementChilds )
                {
                    int nicChilds = elementChilds.Count;
                    for ( int icChild = 0 ; icChild < nicChilds ; icChild++ )
                    {
                        IEvoxMetadata child = elementChilds[icChild];
                        if ( null != child )
                        {
                            TEvoxMetaDataHolder childHolder = DoMixin( child );
                            if ( null != childHolder )
                            {
                                returnTreeHolder.m_Childs.Add( childHolder );
                            }
                        }
                    }
                }
                // mixin the facets.
                IList<IEvoxMetadata> facets = a_meta.IsMetaList;
                // Unlike in MixContract, facets here are mixed regardless of parent and flag. The
                // flag is set only after the loop, so the first nested facet list reached through
                // MixContract can still be mixed during it.
                if ( null != facets )
                {
                    int nicFacets = facets.Count;
                    for ( int icFacets = 0 ; icFacets < nicFacets ; icFacets++ )
                    {
                        IEvoxMetadata facet = facets[icFacets];

                        if ( null != facet )
                        {
                            MixContract( returnTreeHolder, facet );
                        }
                    }
                    // test string based facet then enum restriction.
                    returnTreeHolder.m_bIsFacetProcessed = true;
                }

                // mixin the override
                IEvoxMetadata overrideOf = a_meta.OverrideOf;
                if ( null != overrideOf )
                {
                    MixContract( returnTreeHolder, overrideOf );
                }
            }
            return returnTreeHolder;
        }

        /// <summary>
        /// Create a ctualized TSmartValue from a Meta element type name.
        /// </summary>
        /// <param name="a_meta">The metadata whose element type name tells which SmartValue to create.</param>
        /// <returns>A TSmartValue for the indicated element type, or a null if the element type was not found.</returns>
        private static TSmartValue CreateSmartValueForMetaElementType(IEvoxMetadata a_meta)
        {
            // below switch is because we don't have a real TSmartValueType Factory and are using a fixed switch
            string mapStr = a_meta.ElementTypeName;
            TSmartValue smartValue = null;

            // Maps the element type name to a concrete value class and an IntrinsicDataType.
            // Several names share a class: "ref", "str", "enum" and "uri" all produce TSmartString
            // and differ only in data type. Unrecognized names, including null, fall to default
            // and return null.
            switch (mapStr)
            {
                case "obj":
                    smartValue = new TSmartValue();
                    smartValue.IntrinsicDataType = TBACnetDataType.OBJECT;
                    break;
                case "list":
                    smartValue = new TSmartValue();
                    smartValue.IntrinsicDataType = TBACnetDataType.LIST;
                    break;
                case "op":
                    smartValue = new TSmartValue();
                    smartValue.IntrinsicDataType = TBACnetDataType.OPERATOR;
                    break;
                case "feed":
                    smartValue = new TSmartValue();
                    smartValue.IntrinsicDataType = TBACnetDataType.FEED;
                    break;
                case "ref":
                    smartValue = new TSmartString();
                    smartValue.IntrinsicDataType = TBACnetDataType.REF;
                    break;
                case "err":
                    smartValue = new TSmartError();
                    smartValue.IntrinsicDataType = TBACnetDataType.BACNET_ERROR;
                    break;
                case "bool":
                    smartValue = new TSmartBoolean();
                    smartValue.IntrinsicDataType = TBACnetDataType.BOOLEAN;
                    break;
                case "int":
                    smartValue = new TSmartInteger();
                    smartValue.IntrinsicDataType = TBACnetDataType.SIGNED_INT;
                    break;
                case "real":
                    smartValue = new TSmartDouble(false);
                    smartValue.IntrinsicDataType = TBACnetDataType.REAL;
                    break;
                case "str":
                    smartValue = new TSmartString();
                    smartValue.IntrinsicDataType = TBACnetDataType.CHARACTER_STRING;
                    break;
                case "enum":
                    smartValue = new TSmartString();
                    smartValue.IntrinsicDataType = TBACnetDataType.ENUMERATED;
                    break;
                case "abstime":
                    smartValue = new TSmartDateTime();
                    smartValue.IntrinsicDataType = TBACnetDataType.ABSOLUTE_TIME;
                    break;
                case "reltime":
                    smartValue = new TSmartDuration();
                    smartValue.IntrinsicDataType = TBACnetDataType.RELTIVE_TIME;
                    break;
                case "uri":
                    smartValue = new TSmartString();
                    smartValue.IntrinsicDataType = TBACnetDataType.URI;
                    break;
                case "date":
                    smartValue = new TSmartDate();
                    smartValue.IntrinsicDataType = TBACnetDataType.DATE; 
                    break;
                case "time":
                    smartValue = new TSmartTime();
                    smartValue.IntrinsicDataType = TBACnetDataType.TIME;
                    break;
                default:
                    break;
            }
            return smartValue;
        }

        /// <summary>
        /// Value types take meta.Value. A "ref" takes its Href only when it is non-null. Every
        /// other type keeps whatever its constructor set. In every case the state ends as
        /// VALUE_DEFAULT, even when no value was assigned.
        /// </summary>
        private static void InitializeWithMetaDefault( ref TSmartValue a_value )
        {
            // Relies on Metadata implementing IEvoxMetadata; CreateSmartValueTree assigns the
            // holder's IEvoxMetadata just before calling here.
            IEvoxMetadata meta = a_value.Metadata as IEvoxMetadata;

            // value based object
            if ( true == meta.IsValType() )
            {
                object defVal = meta.Value;

                a_value.SetValue( defVal );
            }
            else if ( 0 == ( String.CompareOrdinal( "ref", meta.ElementTypeName ) ))
            {
                string hrefVal = meta.Href;

                if ( null != hrefVal )
                {
                    a_value.SetValue( hrefVal );
                }
            }
            // Set after SetValue, so this state is what remains on the value once initialization
            // returns.
            a_value.State = TSmartValue.TPropertyStatus.VALUE_DEFAULT;
        }
        /// <summary>
        /// Create the Tree of SmartValue to represent the required Evox object.
        /// </summary>
        /// <param name="a_metaHolder">TEvoxMetaDataHolder - holder of the mixed in metadata for unraveling.</param>
        /// <returns></returns>
        private static TSmartValue CreateSmartValueTree( TEvoxMetaDataHolder a_metaHolder )
        {
            // Name and Metadata must be set before InitializeWithMetaDefault, because that method
            // reads a_value.Metadata.
            TSmartValue returnVal = CreateSmartValueForMetaElementType( a_metaHolder.m_metaRef );

            // extra bits of housekeeping..assuming mixin was done already
            returnVal.Name =  ((IPropertyAttributes)a_metaHolder.m_metaRef).Name;
            returnVal.Metadata = a_metaHolder.m_metaRef;

            InitializeWithMetaDefault( ref returnVal );

            if ( null != a_metaHolder.m_Childs )
            {
                // depth first instantiate the rest of the members
                int nicChilds = a_metaHolder.m_Childs.Count;
                // Children are created in holder order, and each child's whole subtree is finished
                // before the next sibling starts.
                for ( int icChild = 0 ; icChild < nicChilds ; icChild++ )
                {
                    TEvoxMetaDataHolder childHolder = a_metaHolder.m_Childs[icChild];
                    if ( null != childHolder )
                    {
                        TSmartValue childSmartValue = CreateSmartValueTree( childHolder );
                        if ( null != childSmartValue )
                        {
                            if ( null != childSmartValue.Name )
                            {
                                // Named children are keyed by their metadata name, so the
                                // resulting keys follow the merged holder names.
                                returnVal.AddSmartValue( childSmartValue.Name, childSmartValue);
                            }
                            else
                            {
                                // An unnamed child's key is built from the number of values
                                // already added. Example: after "x" and "y", the next unnamed
                                // child gets "EvoxUnNamed2".
                                int counter = returnVal.ConstituantSmartValues.Count;
                                string unNamedKey = String.Format("{0}{1}", "EvoxUnNamed", counter);
                                returnVal.AddSmartValue(unNamedKey, childSmartValue);
                            }
                        }
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Create SmartValue from meta contract holder.
        /// </summary>
        /// <param name="a_Meta">IEvoxMetadata - to suck in</param>
        /// <returns>TSmartValue</returns>
        public static TSmartValue CreateSmartValue( IEvoxMetadata a_Meta )
        {
            // first create a mixed in tree.
            TSmartValue newVal = null;
            if ( null != a_Meta )
            {
                // The whole metadata tree is merged before any value is created, so
                // CreateSmartValueTree sees all facet and override members already in place.
                TEvoxMetaDataHolder mixedTreeHolder = DoMixin( a_Meta );

                if ( null != mixedTreeHolder )
                {
                    // recursively create the object from the meta data.
                    newVal = CreateSmartValueTree( mixedTreeHolder );
                }
            }
            // Null when a_Meta is null; otherwise the root of the value tree built from the merged
            // holders.
            return newVal;
        }
    }
}
