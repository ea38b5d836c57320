using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using TOPBase;

/// <summary>
/// Define shared classes and interfaces for metadata
/// </summary>
namespace TMetadata
{
    #region TMetadataRequest object

    /// <summary>
    /// This class defines the mechanism Points use to query the metadata on an as needed
    /// basis. Instead of requiring metadata to be constantly obtained the identify 
    /// property provides a means to query the metadata for specific information
    /// as the caller decides. The identify property should not be called
    /// when invoked as a sub-query for the point class. This design is to avoid
    /// infinite looping
    /// </summary>
    public class TMetadataRequest
    {
        #region Member variables

        /// <summary>
        /// The caller's Hashtable is kept by reference, not copied, and may be null.
        /// </summary>
        private Hashtable m_parms;       /// Preliminary value to further qualify search
        private Attrib m_req;            /// Representative enum of what is being requested
        private object m_rule;           /// Definition of rule evaluator executed after determining ap-properties
        private object m_value;
        private string m_ruleReference;
        #endregion

        #region Attribute enumeration

        /// <summary>
        /// This enumeration defines each property the point may request.
        /// </summary>
        public enum Attrib
        {
            /// <summary>
            /// Error inserted into the enumeration to catch errors that might not
            /// otherwise be logged. Point types should not send the error
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Values are ordinal. Inserting a member shifts every later value, so new members
            /// belong just before COUNT.
            /// </summary>
            BundleLimit,
            HasCommunicationState,
            CommunicationStateId,
            FamilyType,
            EquipmentType,
            IsUCM,
            LinkType,
            IsDevice,
            IsTrend,
            IsSchedule,
            ObjectName,
            ObjectType,
            ObjectVersion,
            FileType,
            ListOfChildren,
            UnusedObjects,
            ForcedRotation,
            IsBuildingControlPanel,
            Name,
            HasLoopController,
            IsArray,
            IsList,
            IsUCMResident,
            PropertySegment,
            IsReadable,
            IsWritable,
            RefreshFrequency,
            IsValid,
            IsException,
            Dimension,
            IsFragile,
            FormatMask,
            ForceElementSplit,
            IsCommandable,
            PropertyId,
            DataType,
            ProtocolDataType,
            HasIsolatedIO,
            ArrayLength,
            IsPropertyTESUIConfigurable,
            IsPropertyReadOnDiscovery,
            IsVolatile,
            IsFalsePositive,
            UploadLimitValues,
            VirtualType,
            Units,
            DynamicName,
            EnumString,
            ElementsUsed,
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="OneTime")]
            ReadOneTime,
            Read,
            Value,
            Write,
            IsSubsystem,
            IsLighting,
            IsHVAC,
            CanSetAnalog,
            RequiresCommState,
            /// <summary>
            /// Stays equal to the number of members before it while it remains the last entry.
            /// </summary>
            COUNT,
            // Other names the rule builder and callers use; each shares the value of the member
            // it stands for.
            Version = ObjectVersion,
            ProtocolType = LinkType,
            HasCommunicationLimit = CommunicationStateId,
            Description = Name,
            IsBCP = IsBuildingControlPanel,
            ObjectNameRule = ObjectName,
            LoopControllerPresentRule = HasLoopController,
            UnusedObjectsRule = UnusedObjects,
            ForcedRotationRule = ForcedRotation,
            ListOfChildrenRule = ListOfChildren,
            PropertyIndex = PropertyId,
            PropertyIDRule = Read,
            DataTypeIndex = DataType,
            GlobalDataType = ProtocolDataType,
            SegmentID = PropertySegment,
            IsWriteable = IsWritable,
            IsTESUIConfiguration = IsPropertyTESUIConfigurable,
            IsolatedIO = HasIsolatedIO,
            UploadLimit = UploadLimitValues,
            UserDefinedUnits = Units,
            ElementsUsedRule = ElementsUsed,
            EnumStringRule = EnumString,
            ExceptionRule = IsException,
            ValidationRule = IsValid,
            VirtualRule = Value,
            ATTRIB_PROPERTY_RULE = Value,
            Parameters = Value,
        };
        #endregion

        #region Constructor

        /// <summary>
        /// Create an ap-property request
        /// </summary>
        /// <param name="attributes">Requested attribute</param>
        /// <param name="parameters">Hashtable list of specifications to refine search</param>
        public TMetadataRequest(Attrib attributes, Hashtable parameters)
        {
            // No validation. Unknown and COUNT are accepted like any other value.
            m_req = attributes;
            m_parms = parameters;
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Get the hashtable of qualifying parameters for the request. The hashtable
        /// key and value pairs determine the specification of the request
        /// </summary>
        public Hashtable Parameters
        {
            get { return m_parms; }
        }
        
        /// <summary>
        /// Type of request. Request types are defined by TMetadataRequest.Attrib enumeration
        /// </summary>
        public Attrib Request
        {
            get { return m_req; }
            set { m_req = value; }
        }

        public string RuleReference
        {
            get { return m_ruleReference; }
            set { m_ruleReference = value; }
        }

        /// <summary>
        /// Resultant value generated by resolving ap-property
        /// </summary>
        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Rule body resulting from request
        /// </summary>
        public object Rule
        {
            set { m_rule = value; }
            get { return m_rule; }
        }
        #endregion   
    }
    #endregion

}
