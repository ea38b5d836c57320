/*
 * Stores named lookup objects in a four-level nested dictionary: protocol, then product name, then
 * family type, then map name. The private getProduct, getFamily and getMap each walk one level
 * further and return null as soon as a level is missing. AddMap creates any missing levels before
 * adding the entry. GetMap reads an entry back and returns null when any part of the path is
 * absent.
 */
using System.Collections.Generic;
using TOPBase;

namespace TMetadata
{
    public class TFamilyMapRepository
    {
        private Dictionary<TProtocolType, Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>>> m_repos =
            new Dictionary<TProtocolType, Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>>>();

        //Map Structure
        //  Protocol
        //      ProductType
        //          FamilyType
        //              Key[Map_Name] and object[Param Lookup Reference] 
        //                  Example:
        //                     BACNetEnumParams.cs has ray of enum.
        //                     AR6600BACNet.xml has FDDefAttribute vType=ENUM_PROFILE and vData="CTRL_MODE". 
        //                     The Map will have key = CTRL_MODE and value = DisScale object to BACNetEnumParams.CTRL_MODE 

        private Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>> getProduct(TProtocolType protocol)
        {
            Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>> retVal = null;
            // A missing level is reported as null rather than by throwing, and AddMap relies on
            // this to decide which levels to create.
            if (m_repos.ContainsKey(protocol))
            {
                retVal = m_repos[protocol];
            }
            return retVal;
        }

        private Dictionary<TFamilyType, Dictionary<string, object>> getFamily(TProtocolType protocol, string product)
        {
            Dictionary<TFamilyType, Dictionary<string, object>> retVal = null;
            Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>> repo = getProduct(protocol);
            // Once the protocol level exists, a null product makes ContainsKey throw
            // ArgumentNullException.
            if (repo != null && repo.ContainsKey(product))
            {
                retVal = repo[product];
            }

            return retVal;
        }

        private Dictionary<string, object> getMap(TProtocolType protocol, string product, TFamilyType type)
        {
            Dictionary<string, object> retVal = null;
            Dictionary<TFamilyType, Dictionary<string, object>> family = getFamily(protocol, product);
            if (family != null && family.ContainsKey(type))
            {
                retVal = family[type];
            }
            return retVal;
        }

        public TStatus AddMap(TProtocolType protocol, string product, TFamilyType type, string name, object def)
        {
            //Assume failed.
            TStatus status = TStatus.TESTFAIL;

            try
            {
                Dictionary<string, object> map = getMap(protocol, product, type);
                // Levels are created outermost first, so each new dictionary is attached to its
                // parent before the next lookup; for a new protocol, all three levels are created
                // in turn.
                if (map == null)
                {
                    Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>> protocolMap = getProduct(protocol);
                    if (protocolMap == null)
                    {
                        protocolMap = new Dictionary<string, Dictionary<TFamilyType, Dictionary<string, object>>>();
                        m_repos.Add(protocol, protocolMap);
                    }

                    Dictionary<TFamilyType, Dictionary<string, object>> familyMap = getFamily(protocol, product);
                    if (null == familyMap)
                    {
                        familyMap = new Dictionary<TFamilyType, Dictionary<string, object>>();
                        protocolMap.Add(product, familyMap);
                    }

                    map = getMap(protocol, product, type);
                    if (map == null)
                    {
                        map = new Dictionary<string, object>();
                        familyMap.Add(type, map);
                    }
                }

                // Dictionary.Add throws when the name is already in the map, so a duplicate leaves
                // the first object in place and AddMap returns TESTFAIL.
                map.Add(name, def);

                //Everything passed
                status = TStatus.OK;

            }
            catch
            {
                //Do nothing.
            }

            // Any exception, such as a duplicate or null name, is swallowed and reported only as
            // TESTFAIL.
            return status;
        }

        public object GetMap(TProtocolType protocol, string product, TFamilyType type, string name)
        {
            object retObj = null;
            Dictionary<string, object> map = getMap(protocol, product, type);
            // Unlike in AddMap, exceptions here are not caught, so a null name, or a null product
            // once the protocol is present, throws.
            if (map != null && map.ContainsKey(name))
            {
                retObj = map[name];
            }

            return retObj;
        }
    }
}
