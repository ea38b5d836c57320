/*
 * Declares the XmlSerializer object model for one object definition document: the root
 * ObjectDefinition element with its FileHeader and DM children, and nested classes for every rule
 * element beneath DM and beneath each DMPropertyDefinition. Each class is a partial,
 * anonymous-type class whose private fields are exposed through plain get/set properties, so
 * deserialization only fills fields and no member validates or derives anything. Members marked
 * XmlAttribute map to attributes of the same name, unmarked members map to child elements, and
 * arrays marked XmlArrayItem map to a wrapper element holding repeated items. Optional attributes
 * are paired with an XmlIgnore'd Specified flag that the serializer sets on reading and consults
 * on writing. TBACnetRule reads the filled tree to build metadata rules, so renaming or retyping a
 * member here changes both the accepted XML and the rules produced.
 */
namespace TMetadata {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ObjectDefinition {
        
        /// <summary>
        /// Unmarked, so it maps to a FileHeader child element. createDeviceRules reads
        /// FileHeader.FileType without a null check, so a document without this element throws
        /// there and Process reports DATA_CVT_ERROR.
        /// </summary>
        private ObjectDefinitionFileHeader fileHeaderField;
        
        /// <summary>
        /// Read as an int attribute. createDeviceRules copies it into the ObjectType constant rule
        /// whether or not ObjectTypeSpecified is set, so a missing attribute yields the int default
        /// and is stored as "const|System.Int32|0".
        /// </summary>
        private int objectTypeField;
        
        /// <summary>
        /// Backs ObjectTypeSpecified. XmlSerializer pairs a public bool named after a member plus
        /// "Specified" with that member: it sets the flag to true when the attribute is read and
        /// writes the attribute only while the flag is true. The other Specified fields in this
        /// file whose prefix matches a member name follow the same pattern.
        /// </summary>
        private bool objectTypeFieldSpecified;
        
        /// <summary>
        /// Has no Specified companion, so the attribute is always written and reads as 0 when
        /// absent; it becomes the device-level Version constant rule.
        /// </summary>
        private int objectVersionField;
        
        /// <summary>
        /// Used for the BundleLimit rule only when BundleLimitSpecified is true. Otherwise
        /// createDeviceRules substitutes DM.DMPropertyDefinitions.Length + 1, so a definition with
        /// 40 property definitions and no BundleLimit attribute gets a limit of 41.
        /// </summary>
        private int bundleLimitField;
        
        /// <summary>
        /// This flag alone chooses between the explicit BundleLimit and the computed fallback, so
        /// assigning BundleLimit in code without also setting BundleLimitSpecified does not change
        /// the rule.
        /// </summary>
        private bool bundleLimitFieldSpecified;
        
        /// <summary>
        /// IsDevice, IsUCM, IsSubsystem, IsLighting, CanSetAnalog, IsHVAC, IsSchedule and IsTrend
        /// are bool attributes without Specified flags. An absent attribute reads as false and
        /// still produces its constant rule, so absence and an explicit false cannot be told apart
        /// downstream.
        /// </summary>
        private bool isDeviceField;
        
        private bool isUCMField;
        
        /// <summary>
        /// XmlAttributeAttribute is given no name, so the attribute name in the XML must match the
        /// property name exactly, here IsSubsystem; the same holds for every attribute in this
        /// file.
        /// </summary>
        private bool isSubsystemField;
        
        private bool isLightingField;
        
        private bool canSetAnalogField;
        
        private bool isHVACField;
        
        /// <summary>
        /// Becomes the device Description rule. An empty Name makes createVal return an empty
        /// string, so addRule reports failure and createDeviceRules returns FAILED. A missing Name
        /// leaves null, and the GetType call in addRule throws, which Process reports as
        /// DATA_CVT_ERROR.
        /// </summary>
        private string nameField;
        
        /// <summary>
        /// The IsBCP rule that createDeviceRules builds is taken from DM.IsBuildingControlPanel,
        /// not from this attribute.
        /// </summary>
        private bool isBCPField;
        
        private bool isBCPFieldSpecified;
        
        /// <summary>
        /// Written into the ProtocolType rule only when LinkTypeSpecified is true, and as 0
        /// otherwise, so LinkType="0" and a missing attribute produce the same rule.
        /// </summary>
        private int linkTypeField;
        
        private bool linkTypeFieldSpecified;
        
        /// <summary>
        /// Unmarked, so it maps to a DM child element. Almost every rule TBACnetRule builds is read
        /// through DM without a null check, starting with DM.IsBuildingControlPanel in
        /// createDeviceRules, so a missing DM element ends in an exception that Process catches.
        /// </summary>
        private ObjectDefinitionDM dmField;
    
        /// <summary>
        /// Read twice by createDeviceRules. The HasCommunicationState rule is a bool that is true
        /// only when the attribute is specified and nonzero. The HasCommunicationLimit rule
        /// receives the raw int regardless of the Specified flag. For example, 2 gives true and 2,
        /// and an absent attribute gives false and 0.
        /// </summary>
        private int hasCommunicationStateField;
        
        /// <summary>
        /// Gates only the bool HasCommunicationState rule, not the int HasCommunicationLimit copy.
        /// </summary>
        private bool hasCommunicationStateFieldSpecified;
        
        /// <summary>
        /// IsSchedule and IsTrend map one to one onto constant rules of the same names.
        /// </summary>
        private bool isScheduleField;
        
        private bool isTrendField;
        
        /// <remarks/>
        public ObjectDefinitionFileHeader FileHeader {
            get {
                return this.fileHeaderField;
            }
            set {
                this.fileHeaderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectTypeSpecified {
            get {
                return this.objectTypeFieldSpecified;
            }
            set {
                this.objectTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectVersion {
            get {
                return this.objectVersionField;
            }
            set {
                this.objectVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BundleLimit {
            get {
                return this.bundleLimitField;
            }
            set {
                this.bundleLimitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BundleLimitSpecified {
            get {
                return this.bundleLimitFieldSpecified;
            }
            set {
                this.bundleLimitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDevice {
            get {
                return this.isDeviceField;
            }
            set {
                this.isDeviceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsUCM {
            get {
                return this.isUCMField;
            }
            set {
                this.isUCMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSubsystem {
            get {
                return this.isSubsystemField;
            }
            set {
                this.isSubsystemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsLighting {
            get {
                return this.isLightingField;
            }
            set {
                this.isLightingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool CanSetAnalog {
            get {
                return this.canSetAnalogField;
            }
            set {
                this.canSetAnalogField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsHVAC {
            get {
                return this.isHVACField;
            }
            set {
                this.isHVACField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsBCP {
            get {
                return this.isBCPField;
            }
            set {
                this.isBCPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsBCPSpecified {
            get {
                return this.isBCPFieldSpecified;
            }
            set {
                this.isBCPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LinkType {
            get {
                return this.linkTypeField;
            }
            set {
                this.linkTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LinkTypeSpecified {
            get {
                return this.linkTypeFieldSpecified;
            }
            set {
                this.linkTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDM DM {
            get {
                return this.dmField;
            }
            set {
                this.dmField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HasCommunicationState {
            get {
                return this.hasCommunicationStateField;
            }
            set {
                this.hasCommunicationStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasCommunicationStateSpecified {
            get {
                return this.hasCommunicationStateFieldSpecified;
            }
            set {
                this.hasCommunicationStateFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSchedule {
            get {
                return this.isScheduleField;
            }
            set {
                this.isScheduleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsTrend {
            get {
                return this.isTrendField;
            }
            set {
                this.isTrendField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionFileHeader {
        
        /// <summary>
        /// Parsed as a byte, so an attribute value outside 0 to 255 makes deserialization throw
        /// before TBACnetRule runs. The value reaches the FileType rule typed System.Byte, for
        /// example "const|System.Byte|3".
        /// </summary>
        private byte fileTypeField;
        
        private string copyrightTextField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte FileType {
            get {
                return this.fileTypeField;
            }
            set {
                this.fileTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CopyrightText {
            get {
                return this.copyrightTextField;
            }
            set {
                this.copyrightTextField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [XmlRoot(IsNullable=false)]
    public partial class ObjectDefinitionDM {
        
        /// <summary>
        /// A single child element. When its PropertyID is null or empty, createDeviceRules writes a
        /// default into it, so after Process the deserialized tree no longer matches the file. A
        /// missing ObjectNameRule element throws in that check, and Process reports DATA_CVT_ERROR.
        /// </summary>
        private ObjectDefinitionDMObjectNameRule objectNameRuleField;
        
        /// <summary>
        /// XmlArrayItem makes this a DMPropertyDefinitions wrapper element holding
        /// DMPropertyDefinition items. createPropertiesRules walks it in document order with
        /// foreach, and its Length is the BundleLimit fallback, so the wrapper has to be present
        /// even for an object without properties.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinition[] dmPropertyDefinitionsField;
        
        /// <summary>
        /// Optional element. When present, addLoopControllerRule copies only those attributes whose
        /// Specified flags are set into a LoopControllerPresentRule TRule.
        /// </summary>
        private ObjectDefinitionDMTLCPresentRule tLCPresentRuleField;
        
        /// <summary>
        /// Optional element. When present, it becomes one equality statement comparing the property
        /// named by PropertyID with Value.
        /// </summary>
        private ObjectDefinitionDMForcedRotationRule forcedRotationRuleField;

        /// <summary>
        /// A wrapper element named UnusedObjectsRule holding items of the same name.
        /// addUnusedObjectsRule merges all items into a single TRule and files nothing when this
        /// array is null or empty.
        /// </summary>
        private ObjectDefinitionDMUnusedObjectsRule[] unusedObjectsRuleField;

        /// <summary>
        /// Null, meaning the element is absent, means no FamilyType rule and is accepted. A present
        /// but empty wrapper is rejected with DATA_CVT_ERROR by addFamilyAssignmentRule.
        /// </summary>
        private ObjectDefinitionDMFamilyAssignmentRule[] familyAssignmentRuleField;
        
        /// <summary>
        /// Each item may carry several kinds of child list at once. addListOfChildrenRule merges
        /// the lists of the same kind from every item into one reference value.
        /// </summary>
        private ObjectDefinitionDMListOfChildrenRule[] listOfChildrenRuleField;
        
        /// <summary>
        /// Without XmlAttribute, this is read from a child element such as
        /// &lt;IsBuildingControlPanel&gt;true&lt;/IsBuildingControlPanel&gt; rather than from an
        /// attribute. It supplies the device IsBCP rule.
        /// </summary>
        private bool isBuildingControlPanelField;

        /// <summary>
        /// The spelling "Assignement" is part of both the wrapper and the item element names, so
        /// XML files must use it exactly as written here.
        /// </summary>
        private ObjectDefinitionDMEquipmentTypeAssignementRule[] equipmentTypeAssignementRuleField;
        
        /// <remarks/>
        public ObjectDefinitionDMObjectNameRule ObjectNameRule {
            get {
                return this.objectNameRuleField;
            }
            set {
                this.objectNameRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("DMPropertyDefinition", IsNullable=false)]
        public ObjectDefinitionDMDMPropertyDefinition[] DMPropertyDefinitions {
            get {
                return this.dmPropertyDefinitionsField;
            }
            set {
                this.dmPropertyDefinitionsField = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDMTLCPresentRule TLCPresentRule {
            get {
                return this.tLCPresentRuleField;
            }
            set {
                this.tLCPresentRuleField = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDMForcedRotationRule ForcedRotationRule {
            get {
                return this.forcedRotationRuleField;
            }
            set {
                this.forcedRotationRuleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("UnusedObjectsRule", IsNullable=false)]
        public ObjectDefinitionDMUnusedObjectsRule[] UnusedObjectsRule {
            get {
                return this.unusedObjectsRuleField;
            }
            set {
                this.unusedObjectsRuleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EquipmentTypeAssignementRule", IsNullable=false)]
        public ObjectDefinitionDMEquipmentTypeAssignementRule[] EquipmentTypeAssignementRule {
            get {
                return this.equipmentTypeAssignementRuleField;
            }
            set {
                this.equipmentTypeAssignementRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FamilyAssignmentRule", IsNullable=false)]
        public ObjectDefinitionDMFamilyAssignmentRule[] FamilyAssignmentRule {
            get {
                return this.familyAssignmentRuleField;
            }
            set {
                this.familyAssignmentRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ListOfChildrenRule", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRule[] ListOfChildrenRule {
            get {
                return this.listOfChildrenRuleField;
            }
            set {
                this.listOfChildrenRuleField = value;
            }
        }
        
        /// <remarks/>
        public bool IsBuildingControlPanel {
            get {
                return this.isBuildingControlPanelField;
            }
            set {
                this.isBuildingControlPanelField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMObjectNameRule {
        
        /// <summary>
        /// Stored as the ObjectNameRule parameter rule. A null or empty value is replaced during
        /// createDeviceRules before the rule is added.
        /// </summary>
        private string propertyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinition {
        
        /// <summary>
        /// Optional. A FormatMask constant rule is added only when both this element and its Format
        /// attribute are present, and a failed add fails the whole property pass.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionFormatMaskRule formatMaskRuleField;
        
        /// <summary>
        /// When the element is absent, the Dimension rule is the constant 0. When it is present,
        /// DynamicPropID decides between a constant and a parameter rule.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionDimensionRule dimensionRuleField;
        
        /// <summary>
        /// XmlElement on an array means ExceptionRule elements repeat directly inside
        /// DMPropertyDefinition with no wrapper. Each one adds an equality test to the property's
        /// exception rule.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionExceptionRule[] exceptionRuleField;
        
        /// <summary>
        /// Optional bounds element. addValidationRule turns it into a three-statement rule that
        /// returns a limit name or the string "true".
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionValidationRule validationRuleField;

        /// <summary>
        /// Optional. Its VirtualType text picks which virtual-rule builder runs, and the parsed
        /// VirtualType is written as a constant rule before that builder is called.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRule virtualRuleField;

        /// <summary>
        /// Optional. A present element whose Type is 0, which is also what a missing Type attribute
        /// yields, fails with DATA_CVT_ERROR.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule elementsUsedRuleField;

        /// <summary>
        /// Optional. Its specified attributes become reference values of an EnumStringRule TRule.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionEnumStringRule enumStringRuleField;

        private ObjectDefinitionDMDMPropertyDefinitionCombinedStringRule combinedStringRuleField;

        /// <summary>
        /// Its PropertyID becomes a UserDefinedUnits parameter rule for this property.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionUserDefinedUnitsRule userDefinedUnitsRuleField;

        /// <summary>
        /// Its PropertyID becomes a DynamicName parameter rule for this property.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionDynamicNameRule dynamicNameRuleField;
     
        /// <summary>
        /// Becomes the per-property Description rule, with the same empty and null behaviour as the
        /// device-level Name.
        /// </summary>
        private string nameField;
        
        /// <summary>
        /// A string, unlike the int property IDs in most other rule classes. createPropertiesRules
        /// assigns it to m_key.Property before any rule for the property is written, and stores it
        /// as the PropertyIndex constant and the PropertyIDRule parameter. It is also embedded in
        /// the parm strings of exception, validation and virtual rules, for example
        /// "parm|System.Double|85".
        /// </summary>
        private string propertyIDField;
        
        /// <summary>
        /// Cast to TBACnetDataType to choose or build the property's TDataTypeDef. A value that
        /// createDataType does not handle makes createPropertiesRules return FAILED for the whole
        /// object. The raw int is also kept as the GlobalDataType rule.
        /// </summary>
        private int dataTypeField;
        
        /// <summary>
        /// Becomes the SegmentID constant rule, typed System.Int32.
        /// </summary>
        private int propertySegmentField;
        
        /// <summary>
        /// IsArray, IsList, IsReadable and IsWriteable are plain bool attributes copied into
        /// constant rules of the same names, and are false when absent.
        /// </summary>
        private bool isArrayField;
        
        private bool isListField;
        
        private bool isReadableField;
        
        private bool isWriteableField;
        
        /// <summary>
        /// A byte attribute, stored typed System.Byte in the RefreshFrequency rule; values above
        /// 255 fail deserialization.
        /// </summary>
        private byte refreshFrequencyField;
        
        /// <summary>
        /// IsCommandable, ForceElementSplit, IsFragile, IsTESUIConfiguration, IsolatedIO,
        /// IsVolatile and ReadOneTime each have a Specified flag. createPropertiesRules writes
        /// false when the flag is unset, so only a present attribute can switch them on.
        /// </summary>
        private bool isCommandableField;
        
        /// <summary>
        /// Set by the serializer when IsCommandable appears in the XML. createPropertiesRules tests
        /// it before reading the value.
        /// </summary>
        private bool isCommandableFieldSpecified;
        
        /// <summary>
        /// Same Specified handling as IsCommandable: the ForceElementSplit rule is false unless the
        /// attribute is present.
        /// </summary>
        private bool forceElementSplitField;
        
        private bool forceElementSplitFieldSpecified;
        
        /// <summary>
        /// The IsFragile rule is false unless the attribute is present and true.
        /// </summary>
        private bool isFragileField;
        
        private bool isFragileFieldSpecified;
        
        /// <summary>
        /// The IsTESUIConfiguration rule is false unless the attribute is present and true.
        /// </summary>
        private bool isTESUIConfigurationField;
        
        private bool isTESUIConfigurationFieldSpecified;
        
        /// <summary>
        /// The IsolatedIO rule is false unless the attribute is present and true.
        /// </summary>
        private bool isolatedIOField;
        
        private bool isolatedIOFieldSpecified;
        
        /// <summary>
        /// The IsVolatile rule is false unless the attribute is present and true.
        /// </summary>
        private bool isVolatileField;
        
        private bool isVolatileFieldSpecified;
        
        /// <summary>
        /// Has no Specified flag, so it is copied straight into the IsUCMResident rule and is false
        /// when absent.
        /// </summary>
        private bool isUCMResidentField;
        
        /// <summary>
        /// Copied into the ArrayLength rule only when ArrayLengthSpecified is set. Otherwise the
        /// rule holds 0, so an explicit ArrayLength="0" and an absent attribute look the same.
        /// </summary>
        private int arrayLengthField;
        
        private bool arrayLengthFieldSpecified;
        
        /// <summary>
        /// Has no Specified flag and goes straight into the IsFalsePositive rule.
        /// </summary>
        private bool isFalsePositiveField;
        
        /// <summary>
        /// The ReadOneTime rule is false unless the attribute is present and true.
        /// </summary>
        private bool readOneTimeField;
        
        private bool readOneTimeFieldSpecified;
        
        /// <summary>
        /// An unsigned 16-bit value, so values above 65535 fail deserialization. It is stored as
        /// the UploadLimit rule typed System.UInt16, and is 0 when absent.
        /// </summary>
        private ushort uploadLimitValuesField;

        /// <summary>
        /// A byte attribute copied into the RequiresCommState rule, and 0 when absent.
        /// </summary>
        private byte requiresCommStateField;
        
        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionFormatMaskRule FormatMaskRule {
            get {
                return this.formatMaskRuleField;
            }
            set {
                this.formatMaskRuleField = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionDimensionRule DimensionRule {
            get {
                return this.dimensionRuleField;
            }
            set {
                this.dimensionRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExceptionRule")]
        public ObjectDefinitionDMDMPropertyDefinitionExceptionRule[] ExceptionRule {
            get {
                return this.exceptionRuleField;
            }
            set {
                this.exceptionRuleField = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionValidationRule ValidationRule {
            get {
                return this.validationRuleField;
            }
            set {
                this.validationRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRule VirtualRule {
            get {
                return this.virtualRuleField;
            }
            set {
                this.virtualRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule ElementsUsedRule {
            get {
                return this.elementsUsedRuleField;
            }
            set {
                this.elementsUsedRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionEnumStringRule EnumStringRule {
            get {
                return this.enumStringRuleField;
            }
            set {
                this.enumStringRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionCombinedStringRule CombinedStringRule {
            get {
                return this.combinedStringRuleField;
            }
            set {
                this.combinedStringRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionUserDefinedUnitsRule UserDefinedUnitsRule {
            get {
                return this.userDefinedUnitsRuleField;
            }
            set {
                this.userDefinedUnitsRuleField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMDMPropertyDefinitionDynamicNameRule DynamicNameRule {
            get {
                return this.dynamicNameRuleField;
            }
            set {
                this.dynamicNameRuleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertySegment {
            get {
                return this.propertySegmentField;
            }
            set {
                this.propertySegmentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsArray {
            get {
                return this.isArrayField;
            }
            set {
                this.isArrayField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsList {
            get {
                return this.isListField;
            }
            set {
                this.isListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsReadable {
            get {
                return this.isReadableField;
            }
            set {
                this.isReadableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsWriteable {
            get {
                return this.isWriteableField;
            }
            set {
                this.isWriteableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte RefreshFrequency {
            get {
                return this.refreshFrequencyField;
            }
            set {
                this.refreshFrequencyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCommandable {
            get {
                return this.isCommandableField;
            }
            set {
                this.isCommandableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCommandableSpecified {
            get {
                return this.isCommandableFieldSpecified;
            }
            set {
                this.isCommandableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ForceElementSplit {
            get {
                return this.forceElementSplitField;
            }
            set {
                this.forceElementSplitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForceElementSplitSpecified {
            get {
                return this.forceElementSplitFieldSpecified;
            }
            set {
                this.forceElementSplitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsFragile {
            get {
                return this.isFragileField;
            }
            set {
                this.isFragileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsFragileSpecified {
            get {
                return this.isFragileFieldSpecified;
            }
            set {
                this.isFragileFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsTESUIConfiguration {
            get {
                return this.isTESUIConfigurationField;
            }
            set {
                this.isTESUIConfigurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsTESUIConfigurationSpecified {
            get {
                return this.isTESUIConfigurationFieldSpecified;
            }
            set {
                this.isTESUIConfigurationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsolatedIO {
            get {
                return this.isolatedIOField;
            }
            set {
                this.isolatedIOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsolatedIOSpecified {
            get {
                return this.isolatedIOFieldSpecified;
            }
            set {
                this.isolatedIOFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsVolatile {
            get {
                return this.isVolatileField;
            }
            set {
                this.isVolatileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsVolatileSpecified {
            get {
                return this.isVolatileFieldSpecified;
            }
            set {
                this.isVolatileFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsUCMResident {
            get {
                return this.isUCMResidentField;
            }
            set {
                this.isUCMResidentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ArrayLength {
            get {
                return this.arrayLengthField;
            }
            set {
                this.arrayLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrayLengthSpecified {
            get {
                return this.arrayLengthFieldSpecified;
            }
            set {
                this.arrayLengthFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsFalsePositive {
            get {
                return this.isFalsePositiveField;
            }
            set {
                this.isFalsePositiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReadOneTime {
            get {
                return this.readOneTimeField;
            }
            set {
                this.readOneTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadOneTimeSpecified {
            get {
                return this.readOneTimeFieldSpecified;
            }
            set {
                this.readOneTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort UploadLimitValues {
            get {
                return this.uploadLimitValuesField;
            }
            set {
                this.uploadLimitValuesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte RequiresCommState {
            get {
                return this.requiresCommStateField;
            }
            set {
                this.requiresCommStateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionFormatMaskRule {
        
        /// <summary>
        /// Copied verbatim into the FormatMask rule. Null here means no FormatMask rule is written.
        /// </summary>
        private string formatField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionDimensionRule {
        
        /// <summary>
        /// Used as a constant only when DynamicPropID is -1, and stored typed System.UInt16 in that
        /// case. A missing DimensionRule element gives the constant 0 instead.
        /// </summary>
        private ushort dimensionField;
        
        /// <summary>
        /// Only -1 selects the constant Dimension. Any other value, including the 0 that an absent
        /// attribute yields, is written as a Dimension parameter rule naming that property, for
        /// example 512 gives "parm|System.Int32|512".
        /// </summary>
        private int dynamicPropIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort Dimension {
            get {
                return this.dimensionField;
            }
            set {
                this.dimensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DynamicPropID {
            get {
                return this.dynamicPropIDField;
            }
            set {
                this.dynamicPropIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionExceptionRule {
        
        /// <summary>
        /// Formatted into a const string typed with the property's own system type and compared for
        /// equality. For example, 255 for a property whose type has full name T gives
        /// "const|T|255".
        /// </summary>
        private int exceptionValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ExceptionValue {
            get {
                return this.exceptionValueField;
            }
            set {
                this.exceptionValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionValidationRule {
        
        /// <summary>
        /// Upper bound. In the validation rule, a property value greater than this returns
        /// ExceedsUpperLimit.
        /// </summary>
        private double lessThanOrEqualToField;
        
        private bool lessThanOrEqualToFieldSpecified;
        
        /// <summary>
        /// Lower bound. A property value less than this returns ExceedsLowerLimit. With bounds 0
        /// and 100, the value -5 stops at this test, while 50 passes both tests and reaches the
        /// final "true".
        /// </summary>
        private double greaterThanOrEqualToField;
        
        private bool greaterThanOrEqualToFieldSpecified;
        
        /// <summary>
        /// Property-relative upper bound, compared as "parm|System.Double|&lt;id&gt;" with gteq, so
        /// a value equal to the referenced property already counts as exceeding the limit.
        /// </summary>
        private int lessThanPropertyIDField;
        
        private bool lessThanPropertyIDFieldSpecified;
        
        /// <summary>
        /// Property-relative lower bound, compared with lteq, so a value equal to the referenced
        /// property counts as below the limit.
        /// </summary>
        private int greaterThanPropertyIDField;
        
        private bool greaterThanPropertyIDFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double LessThanOrEqualTo {
            get {
                return this.lessThanOrEqualToField;
            }
            set {
                this.lessThanOrEqualToField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LessThanOrEqualToSpecified {
            get {
                return this.lessThanOrEqualToFieldSpecified;
            }
            set {
                this.lessThanOrEqualToFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double GreaterThanOrEqualTo {
            get {
                return this.greaterThanOrEqualToField;
            }
            set {
                this.greaterThanOrEqualToField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GreaterThanOrEqualToSpecified {
            get {
                return this.greaterThanOrEqualToFieldSpecified;
            }
            set {
                this.greaterThanOrEqualToFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LessThanPropertyID {
            get {
                return this.lessThanPropertyIDField;
            }
            set {
                this.lessThanPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LessThanPropertyIDSpecified {
            get {
                return this.lessThanPropertyIDFieldSpecified;
            }
            set {
                this.lessThanPropertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GreaterThanPropertyID {
            get {
                return this.greaterThanPropertyIDField;
            }
            set {
                this.greaterThanPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GreaterThanPropertyIDSpecified {
            get {
                return this.greaterThanPropertyIDFieldSpecified;
            }
            set {
                this.greaterThanPropertyIDFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionVirtualRule {
        
        /// <summary>
        /// An XmlElement array, so Condition elements repeat directly inside VirtualRule. Their
        /// meaning depends on VirtualType: AppChoice maps each Value to a ReferenceProperty,
        /// Condition maps a source value to a result, and Cast maps values to a truth value.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition[] conditionField;
        
        /// <summary>
        /// Calc elements are also unwrapped, and are applied in document order to one running
        /// value; addVirtualCalcRule builds one statement per element.
        /// </summary>
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc[] calcField;
        
        /// <summary>
        /// Numeric text parsed with int.Parse and cast to TVirtualType. Non-numeric text throws
        /// FormatException, which Process turns into DATA_CVT_ERROR. A number with no matching case
        /// produces only the VirtualType constant rule.
        /// </summary>
        private string virtualTypeField;
        
        /// <summary>
        /// A string. SingleSource and CombinedString parse it with int.Parse, while Condition and
        /// Cast embed it verbatim in a "parm|System.Double|..." reference.
        /// </summary>
        private string sourcePropertyIDField;
        
        /// <summary>
        /// Appended to the source reference as ".n" only when greater than 0, and the default 0
        /// adds nothing. For example, source "120" with index 2 gives "parm|System.Double|120.2".
        /// </summary>
        private int sourceIndexField;
        
        private string ifPropertyConditionField;
        
        private string thenValueField;
        
        private string elseValueField;
        
        /// <summary>
        /// Stored unchanged, possibly null, under the PartPath key of a CombinedString rule.
        /// </summary>
        private string partPathField;

        /// <summary>
        /// Required when VirtualType is AppChoice; null makes addVirtualRule return FAILED.
        /// </summary>
        private string appChoiceNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Condition")]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition[] Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Calc")]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc[] Calc {
            get {
                return this.calcField;
            }
            set {
                this.calcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VirtualType {
            get {
                return this.virtualTypeField;
            }
            set {
                this.virtualTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourcePropertyID {
            get {
                return this.sourcePropertyIDField;
            }
            set {
                this.sourcePropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceIndex {
            get {
                return this.sourceIndexField;
            }
            set {
                this.sourceIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IfPropertyCondition {
            get {
                return this.ifPropertyConditionField;
            }
            set {
                this.ifPropertyConditionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ThenValue {
            get {
                return this.thenValueField;
            }
            set {
                this.thenValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ElseValue {
            get {
                return this.elseValueField;
            }
            set {
                this.elseValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PartPath {
            get {
                return this.partPathField;
            }
            set {
                this.partPathField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppChoiceName {
            get {
                return this.appChoiceNameField;
            }
            set {
                this.appChoiceNameField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition {
        
        /// <summary>
        /// The compared value. Its double.ToString form is embedded in const strings and, for
        /// AppChoice, appended to "Choice", so a Value of 2 becomes the key "Choice2".
        /// </summary>
        private double valueField;
        
        private bool valueFieldSpecified;
        
        /// <summary>
        /// addVirtualCastRule treats a condition as the default when this attribute is present at
        /// all, judging by IsDefaultSpecified rather than by the bool. If several conditions carry
        /// it, the last one is used.
        /// </summary>
        private bool isDefaultField;
        
        private bool isDefaultFieldSpecified;
        
        /// <summary>
        /// The result of a Condition-type virtual rule for this Value when ReferenceProperty is
        /// null or empty, written as "const|System.Double|&lt;HardValue&gt;".
        /// </summary>
        private double hardValueField;
        
        private bool hardValueFieldSpecified;
        
        /// <summary>
        /// Condition rules return this property, with no index suffix, instead of HardValue.
        /// AppChoice stores it under the Choice key, and Cast rules without a source property
        /// compare this property with Value.
        /// </summary>
        private string referencePropertyField;
        
        /// <summary>
        /// Range bounds for Cast conditions. The start is tested with gt and the end with lt, both
        /// strict, and the two tests are joined with "and".
        /// </summary>
        private double rangeStartValueField;
        
        private bool rangeStartValueFieldSpecified;
        
        private double rangeEndValueField;
        
        private bool rangeEndValueFieldSpecified;
        
        /// <summary>
        /// Property-based range bounds, embedded as parm references rather than constants.
        /// </summary>
        private int rangeStartPropertyIDField;
        
        private bool rangeStartPropertyIDFieldSpecified;
        
        private int rangeEndPropertyIDField;
        
        private bool rangeEndPropertyIDFieldSpecified;
        
        /// <summary>
        /// The text "1" means true and any other text means false. A null TruthValue makes
        /// addVirtualCastRule return FAILED.
        /// </summary>
        private string truthValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double HardValue {
            get {
                return this.hardValueField;
            }
            set {
                this.hardValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HardValueSpecified {
            get {
                return this.hardValueFieldSpecified;
            }
            set {
                this.hardValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceProperty {
            get {
                return this.referencePropertyField;
            }
            set {
                this.referencePropertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RangeStartValue {
            get {
                return this.rangeStartValueField;
            }
            set {
                this.rangeStartValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeStartValueSpecified {
            get {
                return this.rangeStartValueFieldSpecified;
            }
            set {
                this.rangeStartValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double RangeEndValue {
            get {
                return this.rangeEndValueField;
            }
            set {
                this.rangeEndValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeEndValueSpecified {
            get {
                return this.rangeEndValueFieldSpecified;
            }
            set {
                this.rangeEndValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RangeStartPropertyID {
            get {
                return this.rangeStartPropertyIDField;
            }
            set {
                this.rangeStartPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeStartPropertyIDSpecified {
            get {
                return this.rangeStartPropertyIDFieldSpecified;
            }
            set {
                this.rangeStartPropertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RangeEndPropertyID {
            get {
                return this.rangeEndPropertyIDField;
            }
            set {
                this.rangeEndPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeEndPropertyIDSpecified {
            get {
                return this.rangeEndPropertyIDFieldSpecified;
            }
            set {
                this.rangeEndPropertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TruthValue {
            get {
                return this.truthValueField;
            }
            set {
                this.truthValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc {
        
        /// <summary>
        /// "=" loads the running value from PropertyID. Any other text goes through getOperator,
        /// which passes "+", "-", "*" and "/" through unchanged.
        /// </summary>
        private string operationField;
        
        /// <summary>
        /// The property whose value is combined, written as
        /// "parm|System.Double|&lt;PropertyID&gt;".
        /// </summary>
        private string propertyIDField;
        
        /// <summary>
        /// Appended as ".n" when greater than 0, so PropertyID "102" with index 2 gives
        /// "parm|System.Double|102.2".
        /// </summary>
        private int propertyIndexField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyIndex {
            get {
                return this.propertyIndexField;
            }
            set {
                this.propertyIndexField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionCombinedStringRule {
        
        /// <summary>
        /// A child element of DMPropertyDefinition with two string attributes. The CombinedString
        /// virtual rule built in TBACnetRule takes its source from VirtualRule.SourcePropertyID
        /// instead.
        /// </summary>
        private string sourcePropertyID1Field;
        
        private string sourcePropertyID2Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourcePropertyID1 {
            get {
                return this.sourcePropertyID1Field;
            }
            set {
                this.sourcePropertyID1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourcePropertyID2 {
            get {
                return this.sourcePropertyID2Field;
            }
            set {
                this.sourcePropertyID2Field = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMUnusedObjectsRule {
        
        /// <summary>
        /// XmlArrayItem without a name gives an Instance wrapper element whose items use the
        /// serializer's default element name for int. Instances from all UnusedObjectsRule items
        /// are merged into one list in document order.
        /// </summary>
        private int[] instanceField;
        
        /// <summary>
        /// Used only when the item did not match the instance branch or the blank-names branch.
        /// Each prefix is appended to the shared Prefix list in document order.
        /// </summary>
        private string byNamePrefixField;

        /// <summary>
        /// At most one item may set this to true. A second such item throws
        /// InvalidOperationException naming the namespace, which Process reports as DATA_CVT_ERROR.
        /// </summary>
        private bool blankNamesField;

        /// <summary>
        /// The instance branch runs only when this is true and Instance is non-empty.
        /// Instance.Length is read after this flag, so the flag may be true only when Instance is
        /// non-null.
        /// </summary>
        private bool byInstanceSpecifiedField;

        private bool blankNamesSpecifiedField;

        private bool byNamePrefixSpecifiedField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public int[] Instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ByNamePrefix {
            get {
                return this.byNamePrefixField;
            }
            set {
                this.byNamePrefixField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BlankNames {
            get {
                return this.blankNamesField;
            }
            set {
                this.blankNamesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByInstanceSpecified {
            get {
                return this.byInstanceSpecifiedField;
            }
            set {
                this.byInstanceSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BlankNamesSpecified {
            get {
                return this.blankNamesSpecifiedField;
            }
            set {
                this.blankNamesSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByNamePrefixSpecified {
            get {
                return this.byNamePrefixSpecifiedField;
            }
            set {
                this.byNamePrefixSpecifiedField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionUserDefinedUnitsRule {
        
        /// <summary>
        /// Becomes the UserDefinedUnits parameter rule of the owning property, typed System.String.
        /// </summary>
        private string propertyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionDynamicNameRule {
        
        /// <summary>
        /// Becomes the DynamicName parameter rule of the owning property, typed System.String.
        /// </summary>
        private string propertyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule {
        
        /// <summary>
        /// Stored under the PropertyID reference value only when non-null.
        /// </summary>
        private string propertyIDField;
        
        /// <summary>
        /// Must be nonzero. The value 0, which an absent attribute also yields, makes
        /// addElementsUsedRule return DATA_CVT_ERROR. Nonzero values are cast to TElementsUsedType.
        /// </summary>
        private int typeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMDMPropertyDefinitionEnumStringRule {
        
        /// <summary>
        /// Each of the five values in this class is copied into the EnumStringRule only when its
        /// Specified flag is set, so consumers see a missing key for an absent attribute.
        /// </summary>
        private string sourceStringPropertyIDField;
        
        private bool sourceStringPropertyIDFieldSpecified;
        
        private string sourceValuePropertyIDField;
        
        private bool sourceValuePropertyIDFieldSpecified;
        
        private string binaryStateOffTextField;
        
        private bool binaryStateOffTextFieldSpecified;
        
        private string binaryStateOnTextField;
        
        private bool binaryStateOnTextFieldSpecified;
        
        /// <summary>
        /// Stored as a boxed int under the Type key.
        /// </summary>
        private int typeField;
        
        private bool typeFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceStringPropertyID {
            get {
                return this.sourceStringPropertyIDField;
            }
            set {
                this.sourceStringPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceStringPropertyIDSpecified {
            get {
                return this.sourceStringPropertyIDFieldSpecified;
            }
            set {
                this.sourceStringPropertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceValuePropertyID {
            get {
                return this.sourceValuePropertyIDField;
            }
            set {
                this.sourceValuePropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceValuePropertyIDSpecified {
            get {
                return this.sourceValuePropertyIDFieldSpecified;
            }
            set {
                this.sourceValuePropertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BinaryStateOffText {
            get {
                return this.binaryStateOffTextField;
            }
            set {
                this.binaryStateOffTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BinaryStateOffTextSpecified {
            get {
                return this.binaryStateOffTextFieldSpecified;
            }
            set {
                this.binaryStateOffTextFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BinaryStateOnText {
            get {
                return this.binaryStateOnTextField;
            }
            set {
                this.binaryStateOnTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BinaryStateOnTextSpecified {
            get {
                return this.binaryStateOnTextFieldSpecified;
            }
            set {
                this.binaryStateOnTextFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMTLCPresentRule {
        
        /// <summary>
        /// Copied into the LoopControllerPresentRule under ObjectInstance when specified.
        /// </summary>
        private int objectInstanceField;
        
        private bool objectInstanceFieldSpecified;
        
        /// <summary>
        /// A ushort here, unlike the int ObjectType on the root, so the ObjectType reference value
        /// is a boxed ushort and must be unboxed as one.
        /// </summary>
        private ushort objectTypeField;
        
        private bool objectTypeFieldSpecified;
        
        /// <summary>
        /// An int PropertyID, copied as a reference value when specified.
        /// </summary>
        private int propertyIDField;
        
        private bool propertyIDFieldSpecified;
        
        /// <summary>
        /// A string attribute. The Specified pairing also works for reference types, so the Type
        /// key is set only when the attribute appears.
        /// </summary>
        private string typeField;
        
        private bool typeFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectInstance {
            get {
                return this.objectInstanceField;
            }
            set {
                this.objectInstanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectInstanceSpecified {
            get {
                return this.objectInstanceFieldSpecified;
            }
            set {
                this.objectInstanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectTypeSpecified {
            get {
                return this.objectTypeFieldSpecified;
            }
            set {
                this.objectTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PropertyIDSpecified {
            get {
                return this.propertyIDFieldSpecified;
            }
            set {
                this.propertyIDFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMForcedRotationRule {
        
        private bool requiredField;
        
        /// <summary>
        /// Written as the left operand "parm|System.Int32|&lt;PropertyID&gt;" of the
        /// forced-rotation statement.
        /// </summary>
        private int propertyIDField;
        
        /// <summary>
        /// The right operand of the same "==" test. PropertyID 300 with Value 1 gives
        /// parm|System.Int32|300 == const|System.Int32|1.
        /// </summary>
        private ushort valueField;
        
        private ushort frequencyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Required {
            get {
                return this.requiredField;
            }
            set {
                this.requiredField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort Frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMFamilyAssignmentRule {
        
        /// <summary>
        /// With a single FamilyAssignmentRule item this may be absent, giving a static rule from
        /// ByType. With more items, or when the single item has it, the dynamic path reads
        /// ByConfiguration on every item and a missing one throws.
        /// </summary>
        private ObjectDefinitionDMFamilyAssignmentRuleByConfiguration byConfigurationField;
        
        /// <summary>
        /// Used only in the static case, where it is cast to TFamilyType and stored as
        /// "enum|&lt;TFamilyType full name&gt;|&lt;member name&gt;".
        /// </summary>
        private byte byTypeField;
        
        private bool byTypeFieldSpecified;
        
        /// <remarks/>
        public ObjectDefinitionDMFamilyAssignmentRuleByConfiguration ByConfiguration {
            get {
                return this.byConfigurationField;
            }
            set {
                this.byConfigurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte ByType {
            get {
                return this.byTypeField;
            }
            set {
                this.byTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByTypeSpecified {
            get {
                return this.byTypeFieldSpecified;
            }
            set {
                this.byTypeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMFamilyAssignmentRuleByConfiguration {
        
        /// <summary>
        /// Inserted verbatim after "parm|System.Int32|" as the tested property.
        /// </summary>
        private string configPropertyField;
        
        /// <summary>
        /// Mapped by getOperator: "equal" becomes "==" and "unequal" becomes "!=". Text that
        /// getOperator does not know gives an empty operator, and the whole family rule fails with
        /// DATA_CVT_ERROR.
        /// </summary>
        private string comparisonField;
        
        /// <summary>
        /// Inserted verbatim after "const|System.Int32|" as the compared value.
        /// </summary>
        private string configValueField;
        
        /// <summary>
        /// The family returned when the test matches. It must be a TFamilyType value that
        /// Utility.ValidEnumValue accepts, otherwise the rule fails.
        /// </summary>
        private byte valueField;
        
        /// <summary>
        /// The first item with Default true supplies the fallback statement, and that item also
        /// still gets its own conditional statement. The attribute is named Default here but
        /// IsDefault in the equipment-type rule.
        /// </summary>
        private bool defaultField;
        
        private bool defaultFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ConfigProperty {
            get {
                return this.configPropertyField;
            }
            set {
                this.configPropertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comparison {
            get {
                return this.comparisonField;
            }
            set {
                this.comparisonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ConfigValue {
            get {
                return this.configValueField;
            }
            set {
                this.configValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultSpecified {
            get {
                return this.defaultFieldSpecified;
            }
            set {
                this.defaultFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMEquipmentTypeAssignementRule {
        
        /// <summary>
        /// Same role as in FamilyAssignmentRule, but only the first item's ByConfiguration decides
        /// whether the dynamic path is taken.
        /// </summary>
        private ObjectDefinitionDMEquipmentTypeAssignementRuleByConfiguration byConfigurationField;
        
        /// <summary>
        /// With exactly one item, this is the source of the EquipmentType rule even if
        /// ByConfiguration is also present.
        /// </summary>
        private byte byTypeField;
        
        private bool byTypeFieldSpecified;
        
        /// <remarks/>
        public ObjectDefinitionDMEquipmentTypeAssignementRuleByConfiguration ByConfiguration {
            get {
                return this.byConfigurationField;
            }
            set {
                this.byConfigurationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte ByType {
            get {
                return this.byTypeField;
            }
            set {
                this.byTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByTypeSpecified {
            get {
                return this.byTypeFieldSpecified;
            }
            set {
                this.byTypeFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMEquipmentTypeAssignementRuleByConfiguration {
        
        private string configPropertyField;
        
        private string comparisonField;
        
        private string configValueField;
        
        /// <summary>
        /// Cast to TEquipmentType after Utility.ValidEnumValue accepts it. A rejected value fails
        /// the rule with DATA_CVT_ERROR.
        /// </summary>
        private byte valueField;
        
        /// <summary>
        /// Named IsDefault here and Default in the family rule. The first item with it true
        /// supplies the fallback EquipmentType.
        /// </summary>
        private bool isDefaultField;
        
        private bool isDefaultFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ConfigProperty {
            get {
                return this.configPropertyField;
            }
            set {
                this.configPropertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comparison {
            get {
                return this.comparisonField;
            }
            set {
                this.comparisonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ConfigValue {
            get {
                return this.configValueField;
            }
            set {
                this.configValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRule {
        
        /// <summary>
        /// Each array in this class corresponds to one TListOfChildrenType key in the merged
        /// ListOfChildrenRule TRule. All of them are wrapper elements whose items share the
        /// wrapper's name.
        /// </summary>
        private ObjectDefinitionDMListOfChildrenRuleMemberList[] memberListField;
        
        private ObjectDefinitionDMListOfChildrenRuleWalkChildSearch[] walkChildSearchField;
        
        private ObjectDefinitionDMListOfChildrenRuleArrayOfReferences[] arrayOfReferencesField;
        
        private ObjectDefinitionDMListOfChildrenRuleSpecificObject[] specificObjectField;
        
        private ObjectDefinitionDMListOfChildrenRuleAllObjects[] allObjectsField;
        
        private ObjectDefinitionDMListOfChildrenRuleArrayListBoolean[] arrayListBooleanField;

        private ObjectDefinitionDMListOfChildrenRuleArrayListPosition[] arrayListPositionField;

        private ObjectDefinitionDMListOfChildrenRuleObjectReference[] objectReferenceField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("MemberList", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleMemberList[] MemberList {
            get {
                return this.memberListField;
            }
            set {
                this.memberListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("WalkChildSearch", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleWalkChildSearch[] WalkChildSearch {
            get {
                return this.walkChildSearchField;
            }
            set {
                this.walkChildSearchField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfReferences", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleArrayOfReferences[] ArrayOfReferences {
            get {
                return this.arrayOfReferencesField;
            }
            set {
                this.arrayOfReferencesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("SpecificObject", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleSpecificObject[] SpecificObject {
            get {
                return this.specificObjectField;
            }
            set {
                this.specificObjectField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AllObjects", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleAllObjects[] AllObjects {
            get {
                return this.allObjectsField;
            }
            set {
                this.allObjectsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayListBoolean", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleArrayListBoolean[] ArrayListBoolean {
            get {
                return this.arrayListBooleanField;
            }
            set {
                this.arrayListBooleanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayListPosition", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleArrayListPosition[] ArrayListPosition {
            get {
                return this.arrayListPositionField;
            }
            set {
                this.arrayListPositionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ObjectReference", IsNullable=false)]
        public ObjectDefinitionDMListOfChildrenRuleObjectReference[] ObjectReference {
            get {
                return this.objectReferenceField;
            }
            set {
                this.objectReferenceField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleMemberList {
        
        /// <summary>
        /// Stored in the item's Hashtable as a boxed int under "PropertyID".
        /// </summary>
        private int propertyIDField;
        
        /// <summary>
        /// Stored as a boxed ushort under "ChildType", so readers must unbox it with the same type.
        /// </summary>
        private ushort childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleWalkChildSearch {
        
        private int propertyIDField;
        
        /// <summary>
        /// Only WalkChildSearch items carry an ObjectType key alongside PropertyID and ChildType.
        /// </summary>
        private ushort objectTypeField;

        private ushort childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleArrayOfReferences {
        
        private int propertyIDField;
        
        /// <summary>
        /// Stored as a boxed ushort under "ArraySize".
        /// </summary>
        private ushort arraySizeField;
        
        private ushort childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ArraySize {
            get {
                return this.arraySizeField;
            }
            set {
                this.arraySizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleSpecificObject {
        
        /// <summary>
        /// SpecificObject uses int for Instance, ObjectType and ChildType, unlike the ushort
        /// ChildType of the other list kinds, so its Hashtable values are boxed ints.
        /// </summary>
        private int instanceField;

        private int objectTypeField;

        private int childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleAllObjects {
        
        /// <summary>
        /// AllObjects items carry only ObjectType and ChildType, both stored as boxed ushorts.
        /// </summary>
        private ushort objectTypeField;

        private ushort childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleArrayListBoolean {
        
        /// <summary>
        /// UCMListPropertyID, GroupListPropertyID, ArraySize and ChildType become Hashtable entries
        /// under keys equal to these property names.
        /// </summary>
        private int uCMListPropertyIDField;

        private int groupListPropertyIDField;

        private ushort arraySizeField;

        private ushort childTypeField;

        /// <summary>
        /// Optional. When present, its three IDs go into a nested Hashtable under
        /// "ChildGroupingRule"; otherwise that key is absent from the item's Hashtable.
        /// </summary>
        private ObjectDefinitionDMListOfChildrenRuleArrayListBooleanChildGroupingRule childGroupingRuleField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UCMListPropertyID {
            get {
                return this.uCMListPropertyIDField;
            }
            set {
                this.uCMListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupListPropertyID {
            get {
                return this.groupListPropertyIDField;
            }
            set {
                this.groupListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ArraySize {
            get {
                return this.arraySizeField;
            }
            set {
                this.arraySizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }

        /// <remarks/>
        public ObjectDefinitionDMListOfChildrenRuleArrayListBooleanChildGroupingRule ChildGroupingRule {
            get {
                return this.childGroupingRuleField;
            }
            set {
                this.childGroupingRuleField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleArrayListBooleanChildGroupingRule {
        
        /// <summary>
        /// All three grouping IDs are ints, copied into the nested Hashtable under their own names.
        /// </summary>
        private int groupNumberPropertyIDField;
        
        private int groupUCMListPropertyIDField;
        
        private int uCMNumberPropertyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupNumberPropertyID {
            get {
                return this.groupNumberPropertyIDField;
            }
            set {
                this.groupNumberPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupUCMListPropertyID {
            get {
                return this.groupUCMListPropertyIDField;
            }
            set {
                this.groupUCMListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UCMNumberPropertyID {
            get {
                return this.uCMNumberPropertyIDField;
            }
            set {
                this.uCMNumberPropertyIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleArrayListPosition {
        
        /// <summary>
        /// Same layout and handling as ArrayListBoolean, but stored under the ArrayListPositionRule
        /// key.
        /// </summary>
        private int uCMListPropertyIDField;
        
        private int groupListPropertyIDField;
        
        private ushort arraySizeField;
        
        private ushort childTypeField;
        
        /// <summary>
        /// Optional, handled like the ArrayListBoolean grouping rule: the nested Hashtable exists
        /// only when this element is present.
        /// </summary>
        private ObjectDefinitionDMListOfChildrenRuleArrayListPositionChildGroupingRule childGroupingRuleField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UCMListPropertyID {
            get {
                return this.uCMListPropertyIDField;
            }
            set {
                this.uCMListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupListPropertyID {
            get {
                return this.groupListPropertyIDField;
            }
            set {
                this.groupListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ArraySize {
            get {
                return this.arraySizeField;
            }
            set {
                this.arraySizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
        
        /// <remarks/>
        public ObjectDefinitionDMListOfChildrenRuleArrayListPositionChildGroupingRule ChildGroupingRule {
            get {
                return this.childGroupingRuleField;
            }
            set {
                this.childGroupingRuleField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleArrayListPositionChildGroupingRule {
        
        private int groupNumberPropertyIDField;
        
        private int groupUCMListPropertyIDField;
        
        private int uCMNumberPropertyIDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupNumberPropertyID {
            get {
                return this.groupNumberPropertyIDField;
            }
            set {
                this.groupNumberPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GroupUCMListPropertyID {
            get {
                return this.groupUCMListPropertyIDField;
            }
            set {
                this.groupUCMListPropertyIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UCMNumberPropertyID {
            get {
                return this.uCMNumberPropertyIDField;
            }
            set {
                this.uCMNumberPropertyIDField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ObjectDefinitionDMListOfChildrenRuleObjectReference {
        
        /// <summary>
        /// ObjectReference items produce a Hashtable with PropertyID as an int and ChildType as a
        /// ushort.
        /// </summary>
        private int propertyIDField;
        
        private ushort childTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ChildType {
            get {
                return this.childTypeField;
            }
            set {
                this.childTypeField = value;
            }
        }
    }
}
