namespace TMetadata {
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMForcedRotationRule {
        
        private int propertyIDField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMTLCPresentRule {
        
        private int typeField;
        
        private bool typeFieldSpecified;
        
        private int propertyIDField;
        
        private bool propertyIDFieldSpecified;
        
        private int objectTypeField;
        
        private bool objectTypeFieldSpecified;
        
        private int objectInstanceField;
        
        private bool objectInstanceFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PropertyIDSpecified {
            get {
                return this.propertyIDFieldSpecified;
            }
            set {
                this.propertyIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectTypeSpecified {
            get {
                return this.objectTypeFieldSpecified;
            }
            set {
                this.objectTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ObjectInstance {
            get {
                return this.objectInstanceField;
            }
            set {
                this.objectInstanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectInstanceSpecified {
            get {
                return this.objectInstanceFieldSpecified;
            }
            set {
                this.objectInstanceFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMObjectNameRule {
        
        private string propertyIDField;
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMTracerSummitSiteNameRule {
        
        private string propertyIDField;
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMUnusedObjectsRule {
        
        private int[] instanceField;
        
        private bool blankNamesField;
        
        private string byNamePrefixField;
        
        private bool byInstanceField;
        
        private bool byInstanceFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("Instance", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int[] Instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool BlankNames {
            get {
                return this.blankNamesField;
            }
            set {
                this.blankNamesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ByNamePrefix {
            get {
                return this.byNamePrefixField;
            }
            set {
                this.byNamePrefixField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ByInstance {
            get {
                return this.byInstanceField;
            }
            set {
                this.byInstanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByInstanceSpecified {
            get {
                return this.byInstanceFieldSpecified;
            }
            set {
                this.byInstanceFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMDMPropertyDefinition {
        
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRule virtualRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionValidationRule validationRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionInitializationRule initializationRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionFormatMaskRule formatMaskRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionDescalingRule descalingRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionDimensionRule dimensionRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionDynamicNameRule dynamicNameRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule elementsUsedRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionExceptionRule[] exceptionRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionUserDefinedUnitsRule userDefinedUnitsRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionEnumStringRule enumStringRuleField;
        
        private ObjectDefinitionDMDMPropertyDefinitionDelimiterRule delimiterRuleField;
        
        private string propertyIDField;
        
        private string nameField;
        
        private int dataTypeField;
        
        private bool isArrayField;
        
        private int arrayLengthField;
        
        private bool arrayLengthFieldSpecified;
        
        private bool isFalsePositiveField;
        
        private bool isFalsePositiveFieldSpecified;
        
        private bool isListField;
        
        private bool isReadableField;
        
        private bool isWriteableField;
        
        private int refreshFrequencyField;
        
        private int sourceValuePropertyIDField;
        
        private bool sourceValuePropertyIDFieldSpecified;
        
        private int sourceStringPropertyIDField;
        
        private bool sourceStringPropertyIDFieldSpecified;
        
        private int variableNameField;
        
        private bool variableNameFieldSpecified;
        
        private bool isTESUIConfigurationField;
        
        private bool isTESUIConfigurationFieldSpecified;
        
        private bool isCommandableField;
        
        private bool isCommandableFieldSpecified;
        
        private bool isUCMResidentField;
        
        private int propertySegmentField;
        
        private bool isolatedIOField;
        
        private bool isolatedIOFieldSpecified;
        
        private bool forceElementSplitField;
        
        private bool forceElementSplitFieldSpecified;
        
        private bool isVolatileField;
        
        private bool isVolatileFieldSpecified;
        
        private bool isFragileField;
        
        private bool isFragileFieldSpecified;
        
        private bool readOneTimeField;
        
        private bool readOneTimeFieldSpecified;
        
        private bool uploadLimitValuesField;
        
        private bool requiresCommStateField;
        
        public ObjectDefinitionDMDMPropertyDefinition() {
            this.isArrayField = false;
            this.isListField = false;
            this.isReadableField = true;
            this.isWriteableField = false;
            this.refreshFrequencyField = 0;
            this.isUCMResidentField = false;
            this.propertySegmentField = 0;
            this.uploadLimitValuesField = false;
            this.requiresCommStateField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRule VirtualRule {
            get {
                return this.virtualRuleField;
            }
            set {
                this.virtualRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionValidationRule ValidationRule {
            get {
                return this.validationRuleField;
            }
            set {
                this.validationRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionInitializationRule InitializationRule {
            get {
                return this.initializationRuleField;
            }
            set {
                this.initializationRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionFormatMaskRule FormatMaskRule {
            get {
                return this.formatMaskRuleField;
            }
            set {
                this.formatMaskRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionDescalingRule DescalingRule {
            get {
                return this.descalingRuleField;
            }
            set {
                this.descalingRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionDimensionRule DimensionRule {
            get {
                return this.dimensionRuleField;
            }
            set {
                this.dimensionRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionDynamicNameRule DynamicNameRule {
            get {
                return this.dynamicNameRuleField;
            }
            set {
                this.dynamicNameRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule ElementsUsedRule {
            get {
                return this.elementsUsedRuleField;
            }
            set {
                this.elementsUsedRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ExceptionRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionExceptionRule[] ExceptionRule {
            get {
                return this.exceptionRuleField;
            }
            set {
                this.exceptionRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionUserDefinedUnitsRule UserDefinedUnitsRule {
            get {
                return this.userDefinedUnitsRuleField;
            }
            set {
                this.userDefinedUnitsRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionEnumStringRule EnumStringRule {
            get {
                return this.enumStringRuleField;
            }
            set {
                this.enumStringRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionDelimiterRule DelimiterRule {
            get {
                return this.delimiterRuleField;
            }
            set {
                this.delimiterRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsArray {
            get {
                return this.isArrayField;
            }
            set {
                this.isArrayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ArrayLength {
            get {
                return this.arrayLengthField;
            }
            set {
                this.arrayLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArrayLengthSpecified {
            get {
                return this.arrayLengthFieldSpecified;
            }
            set {
                this.arrayLengthFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsFalsePositive {
            get {
                return this.isFalsePositiveField;
            }
            set {
                this.isFalsePositiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsFalsePositiveSpecified {
            get {
                return this.isFalsePositiveFieldSpecified;
            }
            set {
                this.isFalsePositiveFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsList {
            get {
                return this.isListField;
            }
            set {
                this.isListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsReadable {
            get {
                return this.isReadableField;
            }
            set {
                this.isReadableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsWriteable {
            get {
                return this.isWriteableField;
            }
            set {
                this.isWriteableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int RefreshFrequency {
            get {
                return this.refreshFrequencyField;
            }
            set {
                this.refreshFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceValuePropertyID {
            get {
                return this.sourceValuePropertyIDField;
            }
            set {
                this.sourceValuePropertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceValuePropertyIDSpecified {
            get {
                return this.sourceValuePropertyIDFieldSpecified;
            }
            set {
                this.sourceValuePropertyIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceStringPropertyID {
            get {
                return this.sourceStringPropertyIDField;
            }
            set {
                this.sourceStringPropertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceStringPropertyIDSpecified {
            get {
                return this.sourceStringPropertyIDFieldSpecified;
            }
            set {
                this.sourceStringPropertyIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int VariableName {
            get {
                return this.variableNameField;
            }
            set {
                this.variableNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VariableNameSpecified {
            get {
                return this.variableNameFieldSpecified;
            }
            set {
                this.variableNameFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsTESUIConfiguration {
            get {
                return this.isTESUIConfigurationField;
            }
            set {
                this.isTESUIConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsTESUIConfigurationSpecified {
            get {
                return this.isTESUIConfigurationFieldSpecified;
            }
            set {
                this.isTESUIConfigurationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsCommandable {
            get {
                return this.isCommandableField;
            }
            set {
                this.isCommandableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCommandableSpecified {
            get {
                return this.isCommandableFieldSpecified;
            }
            set {
                this.isCommandableFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsUCMResident {
            get {
                return this.isUCMResidentField;
            }
            set {
                this.isUCMResidentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int PropertySegment {
            get {
                return this.propertySegmentField;
            }
            set {
                this.propertySegmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsolatedIO {
            get {
                return this.isolatedIOField;
            }
            set {
                this.isolatedIOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsolatedIOSpecified {
            get {
                return this.isolatedIOFieldSpecified;
            }
            set {
                this.isolatedIOFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ForceElementSplit {
            get {
                return this.forceElementSplitField;
            }
            set {
                this.forceElementSplitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForceElementSplitSpecified {
            get {
                return this.forceElementSplitFieldSpecified;
            }
            set {
                this.forceElementSplitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsVolatile {
            get {
                return this.isVolatileField;
            }
            set {
                this.isVolatileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsVolatileSpecified {
            get {
                return this.isVolatileFieldSpecified;
            }
            set {
                this.isVolatileFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsFragile {
            get {
                return this.isFragileField;
            }
            set {
                this.isFragileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsFragileSpecified {
            get {
                return this.isFragileFieldSpecified;
            }
            set {
                this.isFragileFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReadOneTime {
            get {
                return this.readOneTimeField;
            }
            set {
                this.readOneTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReadOneTimeSpecified {
            get {
                return this.readOneTimeFieldSpecified;
            }
            set {
                this.readOneTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadLimitValues {
            get {
                return this.uploadLimitValuesField;
            }
            set {
                this.uploadLimitValuesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RequiresCommState {
            get {
                return this.requiresCommStateField;
            }
            set {
                this.requiresCommStateField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMDMPropertyDefinitionVirtualRule {
        
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc[] calcField;
        
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition[] conditionField;
        
        private ObjectDefinitionDMDMPropertyDefinitionVirtualRuleComplex[] complexField;
        
        private string virtualTypeField;
        
        private string sourcePropertyIDField;
        
        private int sourceIndexField;
        
        private bool sourceIndexFieldSpecified;
        
        private string initialValueField;
        
        private string partPathField;
        
        private string appChoiceNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("Calc", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc[] Calc {
            get {
                return this.calcField;
            }
            set {
                this.calcField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Condition", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition[] Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Complex", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleComplex[] Complex {
            get {
                return this.complexField;
            }
            set {
                this.complexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VirtualType {
            get {
                return this.virtualTypeField;
            }
            set {
                this.virtualTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourcePropertyID {
            get {
                return this.sourcePropertyIDField;
            }
            set {
                this.sourcePropertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceIndex {
            get {
                return this.sourceIndexField;
            }
            set {
                this.sourceIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceIndexSpecified {
            get {
                return this.sourceIndexFieldSpecified;
            }
            set {
                this.sourceIndexFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string InitialValue {
            get {
                return this.initialValueField;
            }
            set {
                this.initialValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PartPath {
            get {
                return this.partPathField;
            }
            set {
                this.partPathField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc {
        
        private string propertyIDField;
        
        private string operationField;
        
        private int propertyIndexField;
        
        private bool propertyIndexFieldSpecified;
        
        private double constantValueField;
        
        public ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCalc() {
            this.constantValueField = 1;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyID {
            get {
                return this.propertyIDField;
            }
            set {
                this.propertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PropertyIndex {
            get {
                return this.propertyIndexField;
            }
            set {
                this.propertyIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PropertyIndexSpecified {
            get {
                return this.propertyIndexFieldSpecified;
            }
            set {
                this.propertyIndexFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public double ConstantValue {
            get {
                return this.constantValueField;
            }
            set {
                this.constantValueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMDMPropertyDefinitionVirtualRuleCondition {
        
        private string valueField;
        
        private string hardValueField;
        
        private string truthValueField;
        
        private string referencePropertyField;
        
        private bool isDefaultField;
        
        private bool isDefaultFieldSpecified;
        
        private string rangeStartValueField;
        
        private string rangeEndValueField;
        
        private string rangeStartPropertyIDField;
        
        private string rangeEndPropertyIDField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HardValue {
            get {
                return this.hardValueField;
            }
            set {
                this.hardValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TruthValue {
            get {
                return this.truthValueField;
            }
            set {
                this.truthValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReferenceProperty {
            get {
                return this.referencePropertyField;
            }
            set {
                this.referencePropertyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RangeStartValue {
            get {
                return this.rangeStartValueField;
            }
            set {
                this.rangeStartValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RangeEndValue {
            get {
                return this.rangeEndValueField;
            }
            set {
                this.rangeEndValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RangeStartPropertyID {
            get {
                return this.rangeStartPropertyIDField;
            }
            set {
                this.rangeStartPropertyIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RangeEndPropertyID {
            get {
                return this.rangeEndPropertyIDField;
            }
            set {
                this.rangeEndPropertyIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ObjectDefinitionDMDMPropertyDefinitionVirtualRuleComplex {
        
        private int sourceOffsetIntoDataField;
        
        private bool sourceOffsetIntoDataFieldSpecified;
        
        private int sourceNumberOfBytesField;
        
        private bool sourceNumberOfBytesFieldSpecified;
        
        private int ordinalPositionField;
        
        private bool ordinalPositionFieldSpecified;
        
        private int bitPositionField;
        
        private bool bitPositionFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceOffsetIntoData {
            get {
                return this.sourceOffsetIntoDataField;
            }
            set {
                this.sourceOffsetIntoDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceOffsetIntoDataSpecified {
            get {
                return this.sourceOffsetIntoDataFieldSpecified;
            }
            set {
                this.sourceOffsetIntoDataFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SourceNumberOfBytes {
            get {
                return this.sourceNumberOfBytesField;
            }
            set {
                this.sourceNumberOfBytesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SourceNumberOfBytesSpecified {
            get {
                return this.sourceNumberOfBytesFieldSpecified;
            }
            set {
                this.sourceNumberOfBytesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OrdinalPosition {
            get {
                return this.ordinalPositionField;
            }
            set {
                this.ordinalPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OrdinalPositionSpecified {
            get {
                return this.ordinalPositionFieldSpecified;
            }
            set {
                this.ordinalPositionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int BitPosition {
            get {
                return this.bitPositionField;
            }
            set {
                this.bitPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BitPositionSpecified {
            get {
                return this.bitPositionFieldSpecified;
            }
            set {
                this.bitPositionFieldSpecified = value;
            }
        }
    }
}
