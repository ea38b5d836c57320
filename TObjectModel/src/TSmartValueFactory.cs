using System;
using System.Collections.Generic;

using TOPBase;
using TMetadata;
using TObjectModel.TObjectMgr;

namespace TObjectModel
{
    /// <summary>
    /// This class creates Smart Values.
    /// </summary>
    /// <remarks>NOTE: This class is not thread-safe. Caller is responsible for synchronization.</remarks>
    public sealed class TSmartValueFactory
    {
        /// <summary>
        /// Constructs the mapping of data type to text representation.
        /// </summary>
        /// <remarks>
        /// Each mapping is the <see cref="TBACnetDataType"/> value's
        /// numeric form as text.
        /// </remarks>
        /// <returns>The constructed map.</returns>
        private static Dictionary<TBACnetDataType, string> BuildBACnetDataTypeTextMap()
        {
            // Each enum member maps to its numeric value as text; for example a member with value
            // 9 maps to "9".
            Dictionary<TBACnetDataType, string> retVals = new Dictionary<TBACnetDataType, string>();
            // Enum.GetValues returns one entry per member name; names sharing one number set the
            // same entry again.
            foreach (TBACnetDataType dataType in Enum.GetValues(typeof(TBACnetDataType)))
            {
                retVals[dataType] = ((int)dataType).ToString();
            }
            return retVals;
        }

        /// <summary>
        /// Mapping of data type to text representation. Read-only.
        /// </summary>
        public static IDictionary<TBACnetDataType, string> BACnetDataTypeTextMap
        {
            get
            {
                return m_BACnetDataTypeTextMap;
            }
        }

        /// <summary>
        /// Mapping of data type to text representation.
        /// </summary>
        private static Dictionary<TBACnetDataType, string> m_BACnetDataTypeTextMap = BuildBACnetDataTypeTextMap();

        /// <summary>
        /// Private constructor to avoid class instantiation.
        /// Prevents inadvertant inheritance of this class as well because
        /// default implicit constructor is public.
        /// </summary>
        private TSmartValueFactory()
        {
        }

        /// <summary>
        /// Creates a Smart-Value based on specified metadata key.
        /// </summary>
        /// <param name="metadataKey">metadata search key.</param>
        /// <returns>new decorated smart value</returns>
        /// <remarks>Caller must supply a valid metadata key.</remarks>
        public static TSmartValue CreateSmartValue(string metadataKey)
        {
            return TSmartValueFactory.CreateSmartValue(metadataKey, -1, null);
        }

        /// <summary>
        /// Creates a Smart-Value based on specified metadata key.
        /// </summary>
        /// <param name="metadataKey">metadata search key.</param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>new decorated smart value</returns>
        /// <remarks>Caller must supply a valid metadata key.</remarks>
        public static TSmartValue CreateSmartValue(string metadataKey, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            return TSmartValueFactory.CreateSmartValue(metadataKey, -1, existingValues);
        }

        /// <summary>
        /// Creates a Smart-Value based on specified metadata.
        /// </summary>
        /// <param name="metadataKey">metadata search key.</param>
        /// <param name="index">element index</param>
        /// <returns>new decorated smart value</returns>
        /// <remarks>Caller must supply a valid metadata key.</remarks>
        public static TSmartValue CreateSmartValue(string metadataKey, int index)
        {
            return TSmartValueFactory.CreateSmartValue(metadataKey, index, null);
        }

        /// <summary>
        /// Creates a Smart-Value based on specified metadata.
        /// </summary>
        /// <param name="metadataKey">metadata search key.</param>
        /// <param name="index">element index</param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>new decorated smart value</returns>
        public static TSmartValue CreateSmartValue(string metadataKey, int index, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            TSmartValue smartValue = null;

            IMetadata metadata = TApplicationUtility.GetMetadata(metadataKey);
            
            // Dispatches on the runtime type name, so a subclass of TBACnetMetadata or
            // TEvoxMetadata falls to the default branch and yields null.
            switch (metadata.GetType().FullName)
            {
                case "TMetadata.TBACnetMetadata":
                    // For array metadata, index 0 stands for the element count, so it is always an
                    // Unsigned value whatever the element type is.
                    if ((metadata.IsArray) && (index == 0))
                    {
                        smartValue = CreateSmartValue(TBACnetDataType.Unsigned);
                    }
                    else if ((metadata.IsArray) && (index > 0))
                    {
                        TBACnetDataType dataType = (TBACnetDataType)metadata.ProtocolDataType;

                        if (!metadata.IsList)
                        {
                            smartValue = TSmartValueFactory.CreateSmartValue(dataType);
                        }
                        else
                        {
                            smartValue = CreateSmartValue(dataType, 0, false, true, false, null, existingValues);
                        }
                    }
                    else
                    {
                        // A negative index, or non-array metadata, builds the whole property
                        // value, including virtual values and full arrays.
                        smartValue = TSmartValueFactory.CreateSmartValue(metadata, existingValues);
                    }

                    // Metadata is set here as well as in CreateSmartValue(IMetadata, ...) because
                    // the element branches above do not set it.
                    smartValue.Metadata = metadata;
                    break;
                case "TMetadata.TEvoxMetadata":
                    smartValue = TSmartValueEvoxFactory.CreateSmartValue(metadata as TEvoxMetadata);
                    break;
                default:
                    smartValue = null;
                    break;
            }

            // Index is set on every path, including -1 for whole-property values; an unrecognized
            // metadata type leaves smartValue null, and this line then throws
            // NullReferenceException.
            smartValue.Index = index;

            return smartValue;
        }

        /// <summary>
        /// Creates a virtual smart value which will lazily evaluate its required value.
        /// </summary>
        /// <param name="metadata">metadata for the virtual smart value</param>
        /// <param name="allDependencies">
        /// Dictionary of all cumulative dependent smart values which can
        /// be composed when creating the virtual smart value. Required to
        /// allow a single instance of non-entity-referential (that is obtained
        /// externally) a dependent values to be added.
        /// </param>
        /// <returns>a smart value for the virtual smart value</returns>
        private static TSmartValue CreateVirtualSmartValue(IMetadata metadata, TSmartValueDictionary allDependencies)
        {
            return CreateVirtualSmartValue(metadata, allDependencies, null);
        }

        /// <summary>
        /// Creates a virtual smart value which will lazily evaluate its required value.
        /// </summary>
        /// <param name="metadata">metadata for the virtual smart value</param>
        /// <param name="allDependencies">
        /// Dictionary of all cumulative dependent smart values which can
        /// be composed when creating the virtual smart value. Required to
        /// allow a single instance of non-entity-referential (that is obtained
        /// externally) a dependent values to be added.
        /// </param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>a smart value for the virtual smart value</returns>
        private static TSmartValue CreateVirtualSmartValue(IMetadata metadata, TSmartValueDictionary allDependencies, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            TVirtualSmartValue vsmartValue = new TVirtualSmartValue();

            vsmartValue.IntrinsicDataType = (TBACnetDataType)metadata.ProtocolDataType;
            // The indexer throws KeyNotFoundException for a ProtocolDataType number that is not a
            // defined TBACnetDataType member.
            vsmartValue.PropertyDataType = BACnetDataTypeTextMap[vsmartValue.IntrinsicDataType];

            /* add virtual smart value into dependency tree */
            allDependencies[metadata.PropertyId] = vsmartValue;

            /* enumerate dependencies and create associations */
            TBACnetMetadata bacMetadata = metadata as TBACnetMetadata;
            // bacMetadata is null, and this line throws, when the metadata is not TBACnetMetadata;
            // virtual values therefore need BACnet metadata.
            string parentNamespace = bacMetadata.ParentNamespace;
            ICollection<string> keys = bacMetadata.GetParmList(TMetadataRequest.Attrib.Parameters);
            // A null parameter list yields a virtual value with no dependencies.
            if (keys != null)
            {
                string key;
                int dotIndex;
                TSmartValue smartValue = default(TSmartValue);
                foreach (string value in keys)
                {
                    key = value;

                    /* processing for binary operator virtual property which can be array with index (e.g. foo.5) */
                    dotIndex = value.IndexOf('.');
                    if (dotIndex != -1)
                    {
                        key = value.Substring(0, dotIndex);
                    }

                    /* search for dependency within existing values first */
                    if (existingValues != null && existingValues.TryGetValue(key, out smartValue))
                    {
                        if (!allDependencies.Contains(key))
                        {
                            allDependencies[key] = smartValue;
                        }
                    }
                    /* otherwise look in dependency dictionary */
                    else if (allDependencies.Contains(key))
                    {
                        smartValue = allDependencies[key];
                    }
                    /* otherwise create a new smart value for the dependency */
                    else
                    {
                        // Dependencies are looked up as siblings in the same parent namespace, for
                        // example "parent/foo".
                        IMetadata dependencyMetadata = TApplicationUtility.GetMetadata(parentNamespace + "/" + key);

                        if (dependencyMetadata.IsVirtual)
                        {
                            // The recursive call registers the new virtual value in
                            // allDependencies itself, so it is not added again here.
                            smartValue = CreateVirtualSmartValue(dependencyMetadata, allDependencies, existingValues);
                        }
                        else
                        {
                            smartValue = CreateSmartValue(dependencyMetadata, existingValues);
                            allDependencies[key] = smartValue;
                        }

                        // An indexed reference such as "foo.5" must name an array property. The
                        // check runs after the dependency has been created, so that value stays in
                        // allDependencies even when this throws.
                        if (dotIndex != -1 && !dependencyMetadata.IsArray)
                        {
                            throw new TMetadataException(
                                string.Format(Properties.Resources.ArrayExpected, key));
                        }

                        // Metadata is set only on newly created dependencies; reused values keep
                        // the metadata they already have.
                        smartValue.Metadata = dependencyMetadata;
                    }

                    // Add throws if the same key appears twice in the parameter list, for example
                    // "foo.1" and "foo.2" both resolve to "foo".
                    vsmartValue.DependencyValues.Add(key, smartValue);
                }
            }

            return vsmartValue;
        }

        /// <summary>
        /// Creates a Smart-Value based on specified BACnetDataType value.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <returns>new decorated smart value</returns>
        /// <remarks>Caller must supply a valid type.</remarks>
        public static TSmartValue CreateSmartValueByDataType(string dataType)
        {
            // Convert.ToInt32 throws FormatException for non-numeric text; a number that is not
            // defined in the enum is still cast and then reaches the default branch below.
            return TSmartValueFactory.CreateSmartValue((TBACnetDataType)Convert.ToInt32(dataType));
        }

        /// <summary>
        /// Creates a Smart-Value based on specified BACnetDataType value.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <returns>new decorated smart value</returns>
        /// <remarks>Caller must supply a valid type.</remarks>
        public static TSmartValue CreateSmartValue(TBACnetDataType dataType)
        {
            TSmartValue value = null;

            switch (dataType)
            {
                case TBACnetDataType.Boolean:
                    {
                        value = new TSmartBoolean();
                        break;
                    }
                case TBACnetDataType.Unsigned:
                    {
                        value = new TSmartUnsignedInteger();
                        break;
                    }
                case TBACnetDataType.Signed:
                    {
                        value = new TSmartInteger();
                        break;
                    }
                case TBACnetDataType.Real:
                    {
                        // Real maps to TSmartDouble(true) and Double maps to the parameterless
                        // form, as in CreateSmartValuePrimitive.
                        value = new TSmartDouble(true);
                        break;
                    }
                case TBACnetDataType.Double:
                    {
                        value = new TSmartDouble();
                        break;
                    }
                case TBACnetDataType.OctetString:
                    {
                        value = new TSmartOctetString();
                        break;
                    }
                case TBACnetDataType.CharacterString:
                    {
                        value = new TSmartString();
                        break;
                    }
                // These types are all BACnet bit strings and share one value class.
                case TBACnetDataType.BitString:
                case TBACnetDataType.StatusFlags:
                case TBACnetDataType.EventTransitionBits:
                case TBACnetDataType.LimitEnable:
                    {
                        value = new TSmartBitString();
                        break;
                    }
                // Every named BACnet enumeration uses the generic enumeration value.
                case TBACnetDataType.Enumerated:
                case TBACnetDataType.EventState:
                case TBACnetDataType.Reliability:
                case TBACnetDataType.EngineeringUnits:
                case TBACnetDataType.Polarity:
                case TBACnetDataType.BinaryPV:
                case TBACnetDataType.ObjectType:
                case TBACnetDataType.DeviceStatus:
                case TBACnetDataType.Segmentation:
                case TBACnetDataType.EventType:
                case TBACnetDataType.NotifyType:
                case TBACnetDataType.LifeSafetyState:
                case TBACnetDataType.LifeSafetyMode:
                case TBACnetDataType.Action:
                case TBACnetDataType.FileAccessMethod:
                case TBACnetDataType.ProgramState:
                case TBACnetDataType.ProgramRequest:
                case TBACnetDataType.ProgramError:
                case TBACnetDataType.LoggingType:
                case TBACnetDataType.Maintenance:
                case TBACnetDataType.SilencedState:
                case TBACnetDataType.LifeSafetyOperation:
                case TBACnetDataType.DoorStatus:
                case TBACnetDataType.DoorValue:
                case TBACnetDataType.LockStatus:
                case TBACnetDataType.AccessEvent:
                    {
                        value = new TSmartEnumeration();
                        break;
                    }
                case TBACnetDataType.Date:
                    {
                        value = new TSmartDate();
                        break;
                    }
                case TBACnetDataType.Time:
                    {
                        value = new TSmartTime();
                        break;
                    }
                case TBACnetDataType.ObjectId:
                    {
                        value = new TSmartObjectId();
                        break;
                    }
                case TBACnetDataType.DateTime:
                    {
                        value = new TSmartDateTime();
                        break;
                    }
                case TBACnetDataType.DeviceObjectReference:
                    {
                        value = new TSmartDeviceObjectReference();
                        break;
                    }
                case TBACnetDataType.DeviceObjectPropertyReference:
                    {
                        value = new TSmartDeviceObjectPropertyReference();
                        // Both reference kinds share one class, so IntrinsicDataType records which
                        // encoding is meant.
                        value.IntrinsicDataType = TBACnetDataType.DeviceObjectPropertyReference;
                        break;
                    }
                case TBACnetDataType.ObjectPropertyReference:
                    {
                        value = new TSmartDeviceObjectPropertyReference();
                        value.IntrinsicDataType = TBACnetDataType.ObjectPropertyReference;
                        break;
                    }
                case TBACnetDataType.PropertyReference:
                    {
                        value = new TSmartObjectPropertyReference();
                        break;
                    }
                case TBACnetDataType.ObjectConstant:
                case TBACnetDataType.ObjectConstantReal:
                case TBACnetDataType.ObjectConstantUnsigned:
                case TBACnetDataType.ObjectConstantSigned:
                case TBACnetDataType.ObjectConstantBoolean:
                case TBACnetDataType.ObjectConstantEnumerated:
                    {
                        value = new TSmartObjectConstant();
                        break;
                    }
                case TBACnetDataType.AnalogLimitBlock:
                    {
                        value = new TSmartAnalogLimitBlock();
                        break;
                    }
                case TBACnetDataType.ScheduleMember:
                    {
                        // A schedule member starts out null but already holds a
                        // device-object-property reference, so setting it later does not need a
                        // separate create step.
                        TSmartDeviceObjectPropertyReference devObjPropRef =
                            TSmartValueFactory.CreateSmartValue(TBACnetDataType.DeviceObjectPropertyReference) as TSmartDeviceObjectPropertyReference;
                        value = new TSmartScheduleMember
                        {
                            PropertyReference = devObjPropRef,
                            IsNull = true
                        };
                        break;
                    }
                case TBACnetDataType.Error:
                    {
                        value = new TSmartError();
                        break;
                    }
                default:
                    {
                        TDataTypeDef def;
                        bool isAvailable = false;
                        // Types not listed above are built from their registered schema. A missing
                        // definition, or one without a schema, throws TNotFoundException.
                        if (TMetadataManager.GetDataTypeDef(dataType, out def) == TStatus.Success)
                        {
                            IDataTypeSchema schema = def.Schema;
                            if (schema != null)
                            {
                                isAvailable = true;

                                value = TSmartValueFactory.CreateSmartValue(schema);
                                // The schema path can return null, for example when the schema
                                // matches no known shape; value then stays null and the
                                // PropertyDataType line below throws.
                                if (value != null)
                                {
                                    value.IntrinsicDataType = dataType;
                                }
                            }
                        }

                        if (!isAvailable)
                        {
                            throw new TNotFoundException(string.Format(Properties.Resources.SchemaNotAvailable, dataType.ToString()));
                        }
                        else
                        {
                            break;
                        }
                    }
            }

            // This is applied after every case, so the text form always overrides whatever the
            // created class set.
            value.PropertyDataType = BACnetDataTypeTextMap[dataType];

            return value;
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified protocol data type and attributes.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <param name="arraySize">array size (-1 implies no array)</param>
        /// <param name="isArray">specifies if is an array</param>
        /// <param name="isList">specifies if value is a list</param>
        /// <returns>newly created Smart-Value</returns>
        public static TSmartValue CreateSmartValue(TBACnetDataType dataType, int arraySize, bool isArray, bool isList)
        {
            return TSmartValueFactory.CreateSmartValue(dataType, arraySize, isArray, isList, null);
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified protocol data type and attributes.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <param name="arraySize">array size (-1 implies no array)</param>
        /// <param name="isArray">specifies if is an array</param>
        /// <param name="isList">specifies if value is a list</param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>newly created Smart-Value</returns>
        public static TSmartValue CreateSmartValue(TBACnetDataType dataType, int arraySize, bool isArray, bool isList, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            return CreateSmartValue(dataType, arraySize, isArray, isList, false, null, existingValues);
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified protocol data type and attributes.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <param name="arraySize">array size (-1 implies no array)</param>
        /// <param name="isArray">specifies if is an array</param>
        /// <param name="isList">specifies if value is a list</param>
        /// <param name="isVirtual">specifies if value is virtual</param>
        /// <param name="metadata">required if value is virtual</param>
        /// <returns>newly created Smart-Value</returns>
        public static TSmartValue CreateSmartValue(TBACnetDataType dataType, int arraySize, bool isArray, bool isList, bool isVirtual, IMetadata metadata)
        {
            return CreateSmartValue(dataType, arraySize, isArray, isList, isVirtual, metadata, null);
        }
        
        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified protocol data type and attributes.
        /// </summary>
        /// <param name="dataType">data type</param>
        /// <param name="arraySize">array size (-1 implies no array)</param>
        /// <param name="isArray">specifies if is an array</param>
        /// <param name="isList">specifies if value is a list</param>
        /// <param name="isVirtual">specifies if value is virtual</param>
        /// <param name="metadata">required if value is virtual</param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>newly created Smart-Value</returns>
        public static TSmartValue CreateSmartValue(TBACnetDataType dataType, int arraySize, bool isArray, bool isList, bool isVirtual, IMetadata metadata, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            TSmartValue smartValue = null;

            // A negative array size means a single value. Virtual values get a fresh dependency
            // dictionary because a shared one is not supplied here.
            if (arraySize < 0)
            {
                if (isVirtual)
                {
                    TSmartValueDictionary allDependencies = new TSmartValueDictionary();
                    smartValue = CreateVirtualSmartValue(metadata, allDependencies, existingValues);
                }
                else
                {
                    smartValue = TSmartValueFactory.CreateSmartValue(dataType);
                }
            }
            else if (isArray)
            {
                TSmartArray arrayValue = new TSmartArray();
                arrayValue.PropertyDataType = BACnetDataTypeTextMap[dataType];
                arrayValue.DefinedLength = arraySize;

                // An array size of 0 gives an empty array that still knows its element type, so
                // elements can be added later.
                if (arraySize > 0)
                {
                    if (isList)
                    {
                        // For an array of lists, each slot gets an empty list of the element type;
                        // isVirtual is not used on this path.
                        for (int i = 1; i <= arraySize; i++)
                        {
                            TSmartList listValue = new TSmartList();
                            listValue.PropertyDataType = BACnetDataTypeTextMap[dataType];
                            listValue.ElementDataType = dataType;
                            arrayValue.AddToContainer(listValue);
                        }
                    }
                    else
                    {
                        arrayValue.ElementDataType = dataType;
                        
                        TSmartValue element;
                        for (int i = 1; i <= arraySize; i++)
                        {
                            if (isVirtual)
                            {
                                // Each virtual element gets its own dependency dictionary, but
                                // they reuse the same existingValues instances.
                                TSmartValueDictionary allDependencies = new TSmartValueDictionary();
                                element = CreateVirtualSmartValue(metadata, allDependencies, existingValues);
                            }
                            else
                            {
                                element = CreateSmartValue(dataType);
                            }
                            
                            arrayValue.AddToContainer(element);
                        }
                    }
                }
                else
                {
                    arrayValue.ElementDataType = dataType;
                }

                smartValue = arrayValue;
            }
            else if (isList)
            {
                TSmartList listValue = new TSmartList();
                listValue.ElementDataType = dataType;

                smartValue = listValue;
            }

            return smartValue;
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified <see cref="TDataTypeDef"/> object.
        /// </summary>
        /// <param name="dataType">data type information</param>
        /// <returns>newly created Smart-Value</returns>
        public static TSmartValue CreateSmartValue(TDataTypeDef dataType)
        {
            if (dataType == null)
            {
                throw new ArgumentNullException("dataType");
            }

            TSmartValue value = null;

            IDataTypeSchema schema = dataType.Schema;
            if (schema != null)
            {
                value = TSmartValueFactory.CreateSmartValue(schema);
            }
            else
            {
                // A definition without a schema cannot be built; unlike the data-type overload,
                // the message has no type name filled in.
                throw new TNotFoundException(Properties.Resources.SchemaNotAvailable);
            }

            return value;
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified <see cref="IMetadata"/> object.
        /// </summary>
        /// <param name="metadata">metadata to create value for</param>
        /// <returns>newly created Smart-Value</returns>
        internal static TSmartValue CreateSmartValue(IMetadata metadata)
        {
            return TSmartValueFactory.CreateSmartValue(metadata, null);
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified <see cref="IMetadata"/> object.
        /// </summary>
        /// <param name="metadata">metadata to create value for</param>
        /// <param name="existingValues">
        /// Ordered dictionary of existing smart values keyed with property IDs.
        /// Virtual properties rely on the existence of values which are
        /// being depended upon when constructing a virtual smart value. Passing
        /// null implies that none of those values are available.
        /// </param>
        /// <returns>newly created Smart-Value</returns>
        internal static TSmartValue CreateSmartValue(IMetadata metadata, TOrderedDictionary<string, TSmartValue> existingValues)
        {
            TBACnetDataType dataType = (TBACnetDataType)metadata.ProtocolDataType;

            int arraySize = -1;

            bool isArray = metadata.IsArray;
            bool isList = metadata.IsList;
            bool isVirtual = metadata.IsVirtual;

            // Array length takes priority over the list flag; a list that is not an array becomes
            // an empty list (size 0).
            if (isArray)
            {
                arraySize = metadata.ArrayLength;
            }
            else if (isList)
            {
                arraySize = 0;
            }

            TSmartValue value = CreateSmartValue(dataType, arraySize, isArray, isList, isVirtual, metadata, existingValues);
            // This throws NullReferenceException if the call above returned null, for example when
            // isVirtual is true without any array or list flags.
            value.Metadata = metadata;

            return value;
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on specified <see cref="IDataTypeSchema"/> object.
        /// </summary>
        /// <param name="schema">data type schema</param>
        /// <returns>newly created Smart-Value</returns>
        internal static TSmartValue CreateSmartValue(IDataTypeSchema schema)
        {
            TSmartValue smartValue = null;

            if (schema.IsArray)
            {
                // A bit or octet string with no protocol type (-1) is one value of fixed length,
                // not an array of separate elements.
                if (schema.DataType == TDataType.BitString && (int)schema.ProtocolDataType == -1)
                {
                    smartValue = new TSmartBitString
                    {
                        Length = schema.ArraySize
                    };
                }
                else if (schema.DataType == TDataType.OctetString && (int)schema.ProtocolDataType == -1)
                {
                    smartValue = new TSmartOctetString
                    {
                        Length = schema.ArraySize
                    };
                }
                else
                {
                    TSmartArray smartArray = new TSmartArray();
                    smartValue = smartArray;

                    // This is the same object as smartArray; it is used through the container
                    // interface.
                    TSmartContainer container = smartValue as TSmartContainer;
                    int arraySize = schema.ArraySize;
                    IDataTypeSchema[] schemaElements = schema.GetElements();

                    if (schemaElements != null)
                    {
                        TSmartValue composedValue = null;

                        // Each of the arraySize slots gets its own freshly built composite, so
                        // slots never share element instances.
                        for (int i = 1; i <= arraySize; i++)
                        {
                            composedValue = new TSmartValue();

                            composedValue.IntrinsicDataType = schema.ElementDataType;
                            composedValue.PropertyDataType = BACnetDataTypeTextMap[schema.ElementDataType];

                            TSmartValue element = null;

                            foreach (IDataTypeSchema schemaElement in schemaElements)
                            {
                                element = TSmartValueFactory.CreateSmartValue(schemaElement);
                                composedValue.AddSmartValue(element);
                            }

                            container.AddToContainer(composedValue);
                        }
                    }
                    else
                    {
                        TSmartValue element = null;

                        for (int i = 1; i <= arraySize; i++)
                        {
                            element = TSmartValueFactory.CreateSmartValuePrimitive(schema.DataType);

                            container.AddToContainer(element);
                        }
                    }

                    // ElementDataType is set after filling; the fixed-length bit and octet string
                    // branches never set it.
                    smartArray.ElementDataType = schema.ElementDataType;
                }
            }
            else if (schema.IsVariableLenArray)
            {
                if (schema.DataType == TDataType.BitString && (int)schema.ProtocolDataType == -1)
                {
                    smartValue = new TSmartBitString();
                }
                else if (schema.DataType == TDataType.OctetString && (int)schema.ProtocolDataType == -1)
                {
                    smartValue = new TSmartOctetString();
                }
                else
                {
                    TSmartList smartList = new TSmartList();
                    IDataTypeSchema[] schemas = schema.GetElements();

                    if (schemas != null)
                    {
                        // The list keeps one template element built from the sub-schemas, and
                        // SmartValuePart holds it.
                        TSmartValue elements = new TSmartValue();

                        elements.IntrinsicDataType = schema.ElementDataType;
                        elements.PropertyDataType = BACnetDataTypeTextMap[schema.ElementDataType];

                        TSmartValue element = null;

                        foreach (IDataTypeSchema subSchema in schemas)
                        {
                            element = TSmartValueFactory.CreateSmartValue(subSchema);
                            elements.AddSmartValue(element);
                        }

                        smartList.SmartValuePart = elements;
                    }
                    else
                    {
                        smartList.SmartValuePart = TSmartValueFactory.CreateSmartValuePrimitive(schema.DataType);
                    }

                    smartValue = smartList;

                    smartValue.ElementDataType = schema.ElementDataType;
                }
            }
            else if (schema.IsChoice)
            {
                TSmartChoice choice = new TSmartChoice();
                IDataTypeSchema[] elements = schema.GetElements();

                TSmartValue element;

                // elements is used without a null check, so a choice schema with no elements
                // throws here.
                foreach (IDataTypeSchema subSchema in elements)
                {
                    element = TSmartValueFactory.CreateSmartValue(subSchema);
                    choice.AddSmartValue(element);
                }

                // Set after all alternatives are added; the chosen name is taken as given from the
                // schema and is not checked against them.
                choice.ChoiceName = schema.DefaultChoice;
                
                smartValue = choice;
            }
            else if (schema.IsComplex)
            {
                smartValue = new TSmartValue();
                IDataTypeSchema[] schemas = schema.GetElements();

                TSmartValue element = null;

                // Complex schemas need a non-null element list; it is not null-checked.
                foreach (IDataTypeSchema subSchema in schemas)
                {
                    element = TSmartValueFactory.CreateSmartValue(subSchema);
                    smartValue.AddSmartValue(element);
                }
            }
            else if (schema.IsNamedPrimitive)
            {
                smartValue = TSmartValueFactory.CreateSmartValuePrimitive(schema.DataType);
            }
            else if (schema.IsPrimitive)
            {
                smartValue = TSmartValueFactory.CreateSmartValuePrimitive(schema.DataType);
            }
            else if (schema.IsSystemEnum)
            {
                // If none of these schema shapes matches, the result stays null and the caller
                // gets null.
                smartValue = new TSmartEnumeration();
            }

            if (smartValue != null)
            {
                // Name copies the schema's name, so elements inside composite values keep their
                // field names.
                smartValue.Name = schema.Name;
            }

            return smartValue;
        }

        /// <summary>
        /// Creates an instance of a Smart-Value based on 
        /// specified <see cref="TDataType"/> object.
        /// </summary>
        /// <param name="type">data type</param>
        /// <returns>newly created primitive Smart-Value</returns>
        public static TSmartValue CreateSmartValuePrimitive(TDataType type)
        {
            TSmartValue value = null;

            switch (type)
            {
                case TDataType.Null:
                    {
                        value = new TSmartNull();
                        break;
                    }
                case TDataType.Boolean:
                    {
                        value = new TSmartBoolean();
                        break;
                    }
                case TDataType.Byte:
                    {
                        value = new TSmartByte();
                        break;
                    }
                case TDataType.Date:
                    {
                        value = new TSmartDate();
                        break;
                    }
                case TDataType.DateTime:
                    {
                        value = new TSmartDateTime();
                        break;
                    }
                case TDataType.Double:
                    {
                        value = new TSmartDouble();
                        break;
                    }
                case TDataType.Float:
                    {
                        value = new TSmartDouble(true);
                        break;
                    }
                case TDataType.Integer:
                // TDataType.SignedInteger shares the value of Integer.
                    {
                        value = new TSmartInteger();
                        break;
                    }
                case TDataType.String:
                // TDataType.CharacterString shares the value of String.
                    {
                        value = new TSmartString();
                        break;
                    }
                case TDataType.Time:
                    {
                        value = new TSmartTime();
                        break;
                    }
                case TDataType.UnsignedInteger:
                case TDataType.UnsignedShort:
                    {
                        value = new TSmartUnsignedInteger();
                        break;
                    }
                case TDataType.BitString:
                    {
                        value = new TSmartBitString();
                        break;
                    }
                case TDataType.OctetString:
                    {
                        value = new TSmartOctetString();
                        break;
                    }
                case TDataType.ObjectId:
                    {
                        value = new TSmartObjectId();
                        break;
                    }
                case TDataType.DeviceObject:
                    {
                        value = new TSmartDeviceObjectReference();
                        break;
                    }
                case TDataType.ObjectProperty:
                    {
                        value = new TSmartDeviceObjectPropertyReference();
                        // IntrinsicDataType is set so the two reference kinds, which share one
                        // class, can be told apart later.
                        value.IntrinsicDataType = TBACnetDataType.ObjectPropertyReference;
                        break;
                    }
                case TDataType.ObjectDeviceProperty:
                    {
                        value = new TSmartDeviceObjectPropertyReference();
                        value.IntrinsicDataType = TBACnetDataType.DeviceObjectPropertyReference;
                        break;
                    }
                default:
                    {
                        // Types with no primitive mapping, such as enumerations, are rejected here
                        // and must go through the schema path.
                        throw new NotSupportedException(
                            string.Format(Properties.Resources.DataTypeNotSupported, type));
                    }
            }

            return value;
        }
    }
}
