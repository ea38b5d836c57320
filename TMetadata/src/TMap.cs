using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.CodeDom.Compiler;
using System.ComponentModel;
using TOPBase;

namespace TMetadata
{
    public class TMap
    {
        #region User-generated code - should not be overwritten by SchemaCSharp.exe
        
        /* <file_before_lock> */

        #region  Loading
        public TOPBase.TStatus Load(String sFile)
        {
            TOPBase.TStatus nStat = TOPBase.TStatus.ERROR;

            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(ObjectDefinition));
                StreamReader sr = new StreamReader(sFile);
                m_map = (ObjectDefinition)xs.Deserialize(sr);

                m_FilePath = sFile;
                
                return (InitFile(sFile));
            }
            catch
            {
            }

            return nStat;
        }

        private TOPBase.TStatus CreateKey(String s)
        {
            TOPBase.TStatus nStat = TOPBase.TStatus.NONE;
            TOPBase.TProtocolType nProto = 0;
            TPanelType nUnitType = TPanelType.NONE;
            TOPBase.TFamilyType nBranchType = TOPBase.TFamilyType.NONE;
            int nNodeType = 0;
            List<String> tokens = null;
            TOPBase.Utility.Detokenize(s, out tokens, TMap.m_pathDelim);
            if (tokens.Count >= 6)
            {
                int n = -1;
                // tokens[tokens.Count - 3] will be "Communications" or "System" product..
                // OK - this is hard-coded, but we don't have any other way to tell which
                // unit type is involved..
                nProto = (TOPBase.TProtocolType)Convert.ToInt32(tokens[tokens.Count - 5]);
                // For TCP/IP, we don't know the type of device at compile time (since
                // protocol agnostic), so we apply a static type. Since protocol agnostic,
                // and a driver can't know what the remote type is, we apply a static type
                // of UC800 for all UI entities.
                if (nProto == TOPBase.TProtocolType.TCPIP_CHIL_INTERNAL)
                {
                    nUnitType = TPanelType.UC800;
                }
                else
                {
                    String sTmp = tokens[tokens.Count - 4];
                    n = sTmp.IndexOf("Product");
                    if (n != -1)
                    {
                        // Parse for the unit type
                        nUnitType = (TPanelType)Convert.ToInt32(tokens[tokens.Count - 4].Substring(n + 7, tokens[tokens.Count - 4].Length - n - 7));
                    }
                    // Attempt to lazily/graciously handle the old-style BAS_UC400/BAS_UC800 file type prefixes
                    else if (sTmp.Contains("UC400"))
                    {
                        nUnitType = TPanelType.UC400;
                    }
                    else if (sTmp.Contains("UC800"))
                    {
                        nUnitType = TPanelType.UC800;
                    }
                    else if (sTmp.Contains("SC"))
                    {
                        nUnitType = TPanelType.SC;
                    }
                    else
                    {
                        nStat = TOPBase.TStatus.ERROR;
                    }
                }
                nBranchType = (TOPBase.TFamilyType)Enum.Parse(typeof(TOPBase.TFamilyType), tokens[tokens.Count - 2].ToUpper(System.Globalization.CultureInfo.InvariantCulture));
                nNodeType = Convert.ToInt32(tokens[tokens.Count - 1].Substring(0, tokens[tokens.Count - 1].Length - 4));
                m_CacheKey = new TUIMetadataKey(nProto, 0, nUnitType, nBranchType, nNodeType);
                nStat = TOPBase.TStatus.NONE;
            }
            return nStat;
        }

        private TOPBase.TStatus InitFile(String sFile)
        {

            // Create the key
            TOPBase.TStatus nStat = CreateKey(sFile);
            if (nStat != TOPBase.TStatus.NONE)
            {
                return nStat;
            }

            // Init the properties
            foreach (ObjectDefinitionUIPropertiesUIProperty prop in m_map.UIProperties.UIProperty)
            {
                if ((nStat = InitV1(prop)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + prop.PropertyId));
                    return nStat;
                }
            }

            // Init the rules
            if (m_map.DisplayRules.CanOverrideRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.CanOverrideRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "CanOverrideRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.ControlledByRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.ControlledByRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "ControlledByRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.CurrentlyRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.CurrentlyRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "CurrentlyRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.DiagnosticPresentRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.DiagnosticPresentRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "CurrentlyRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.DiagnosticResetRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.DiagnosticResetRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "DiagnosticResetRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.NextEventRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.NextEventRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "NextEventRule"));
                    return nStat;
                }
            }
            if (m_map.DisplayRules.MemberOfRule != null)
            {
                if ((nStat = InitV1(m_map.DisplayRules.MemberOfRule)) != TOPBase.TStatus.NONE)
                {
                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMap.InitFile()", "Init failure: " + m_CacheKey.Key + "MemberOfRule"));
                    return nStat;
                }
            }

            return nStat;
        }
        #endregion  Loading

        #region  TMap Specific data
        public TUIMetadataKey CacheKey
        {
            get { return m_CacheKey; }
        }

        public TOPBase.TProtocolType ProtocolType
        {
            get { return m_CacheKey.ProtocolType; }
        }

        public Int32 VendorType
        {
            get { return m_CacheKey.VendorType; }
        }

        public TPanelType ProductType
        {
            get { return m_CacheKey.PanelType; }
        }

        public Int32 ObjectType
        {
            get { return m_CacheKey.ObjectType; }
        }

        public TOPBase.TFamilyType FamilyType
        {
            get { return m_CacheKey.FamilyType; }
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private TStatus InitV1(Object o)
        {
            TOPBase.TStatus nStat = (m_CacheKey.Key != null && o != null) ? TOPBase.TStatus.NONE : TOPBase.TStatus.ERROR;

            if (nStat == TOPBase.TStatus.NONE)
            {
                String sType = o.GetType().ToString();
                switch (sType)
                {
                    #region Rules
                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesCanOverrideRule[]":
                        ObjectDefinitionDisplayRulesCanOverrideRule[] arrOverride = o as ObjectDefinitionDisplayRulesCanOverrideRule[];
                        if (arrOverride != null && arrOverride.GetLength(0) > 0 )
                        {
                            ObjectDefinitionDisplayRulesCanOverrideRule r = arrOverride[0];
                            TOPBase.TRule rule = new TOPBase.TRule();
                            // Establish the references
                            if (r.Owners != null) rule.SetReferenceValue(CanOverride.Owners.ToString(), r.Owners);
                            if (r.Priority != null) rule.SetReferenceValue(CanOverride.Priority.ToString(), r.Priority);
                            if (r.StatusEnum != null) rule.SetReferenceValue(CanOverride.StatusEnum.ToString(), r.StatusEnum);
                            if (r.Value != null) rule.SetReferenceValue(CanOverride.Value.ToString(), r.Value);

                            // Establish the function
                            TOPBase.FncDef func = new TOPBase.FncDef();
                            func.Identifier = func.Name = Display.CanOverride.ToString();
                            func.Val = "const:System.Boolean:true";
                            rule.SetFncDef(func);

                            // Add the rule to the repository
                            if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add CanOverrideRule:" + m_CacheKey.Key));
                                return TOPBase.TStatus.ERROR;
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesMemberOfRule[]":
                        ObjectDefinitionDisplayRulesMemberOfRule[] arrMember = o as ObjectDefinitionDisplayRulesMemberOfRule[];
                        if (arrMember != null && arrMember.GetLength(0) > 0 )
                        {
                            // Create the function of the form const:System.Int32:{...}
                            TOPBase.FncDef func = new TOPBase.FncDef();
                            func.Identifier = func.Name = Display.MemberOf.ToString();
                            StringBuilder sb = new StringBuilder("const:System.Int32:{");
                            foreach (ObjectDefinitionDisplayRulesMemberOfRule r in arrMember)
                            {
                                sb.Append(r.ParentType);
                            }
                            sb.Append("}");
                            func.Val = sb.ToString();

                            if (TMap.m_rr.Add(m_CacheKey.Key, func) != TOPBase.TStatus.NONE)
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add MemberOfRule:" + m_CacheKey.Key));
                                return TOPBase.TStatus.ERROR;
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesNextEventRule[]":
                        ObjectDefinitionDisplayRulesNextEventRule[] arrNext = o as ObjectDefinitionDisplayRulesNextEventRule[];
                        if (arrNext != null && arrNext.GetLength(0) > 0 )
                        {
                            ObjectDefinitionDisplayRulesNextEventRule r = arrNext[0];
                            TOPBase.FncDef func = new TOPBase.FncDef();
                            func.Identifier = func.Name = Display.NextEvent.ToString();
                            func.Val = "const:System.Int32:" + r.StatusEnum;

                            if (TMap.m_rr.Add(m_CacheKey.Key, func) != TOPBase.TStatus.NONE)
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add MemberOfRule:" + m_CacheKey.Key));
                                return TOPBase.TStatus.ERROR;
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesCurrentlyRule[]":
                        ObjectDefinitionDisplayRulesCurrentlyRule[] arrCurrently = o as ObjectDefinitionDisplayRulesCurrentlyRule[];
                        if (arrCurrently != null && arrCurrently.GetLength(0) > 0 )
                        {
                            ObjectDefinitionDisplayRulesCurrentlyRule r = arrCurrently[0];
                            TOPBase.TRule rule = new TOPBase.TRule();
                            if (r.PropertyId != null) rule.SetReferenceValue(Currently.PropertyID.ToString(), r.PropertyId);
                            if (r.StatusEnum != null) rule.SetReferenceValue(Currently.StatusEnum.ToString(), r.StatusEnum);

                            // Establish the function
                            TOPBase.FncDef func = new TOPBase.FncDef();
                            func.Identifier = func.Name = Display.Currently.ToString();
                            func.Val = "const:System.Boolean:true";
                            rule.SetFncDef(func);

                            if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add CurrentlyRule:" + m_CacheKey.Key));
                                return TOPBase.TStatus.ERROR;
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesControlledByRule[]":
                        ObjectDefinitionDisplayRulesControlledByRule[] arrControlledBy = o as ObjectDefinitionDisplayRulesControlledByRule[];
                        if (arrControlledBy != null && arrControlledBy.GetLength(0) > 0 )
                        {
                            ObjectDefinitionDisplayRulesControlledByRule r = arrControlledBy[0];
                            TOPBase.TRule rule = new TOPBase.TRule();
                            if (r.PropertyId != null) rule.SetReferenceValue(ControlledBy.PropertyID.ToString(), r.PropertyId);
                            if (r.ArraySize != null) rule.SetReferenceValue(ControlledBy.ArraySize.ToString(), r.ArraySize);
                            if (r.Priority != null) rule.SetReferenceValue(ControlledBy.Priority.ToString(), r.Priority);

                            // Establish the function
                            TOPBase.FncDef func = new TOPBase.FncDef();
                            func.Identifier = func.Name = Display.ControlledBy.ToString();
                            func.Val = "const:System.Boolean:true";
                            rule.SetFncDef(func);

                            if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                            {
                                TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add ControlledByRule:" + m_CacheKey.Key));
                                return TOPBase.TStatus.ERROR;
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesDiagnosticResetRule[]":
                        ObjectDefinitionDisplayRulesDiagnosticResetRule[] arrDsignosticReset = o as ObjectDefinitionDisplayRulesDiagnosticResetRule[];
                        if (arrDsignosticReset != null && arrDsignosticReset.GetLength(0) > 0 )
                        {
                            foreach (ObjectDefinitionDisplayRulesDiagnosticResetRule r in arrDsignosticReset)
                            {
                                TOPBase.TRule rule = new TOPBase.TRule();

                                // Establish the function
                                TOPBase.FncDef func = new TOPBase.FncDef();
                                func.Identifier = func.Name = r.PropertyId + ":" + Display.DiagnosticReset.ToString();
                                func.Val = "const:System.Boolean:true";
                                rule.SetFncDef(func);

                                if (r.ResetValue != null && r.ResetValue.Length > 0) rule.SetReferenceValue(Diagnostic.ResetValue.ToString(), r.ResetValue);

                                if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                                {
                                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add ResetRule:" + m_CacheKey.Key));
                                    return TOPBase.TStatus.ERROR;
                                }
                            }
                        }
                        break;

                    case "TMetadata.TMap+ObjectDefinitionDisplayRulesDiagnosticPresentRule[]":
                        ObjectDefinitionDisplayRulesDiagnosticPresentRule[] arrDiagnosticPresent = o as ObjectDefinitionDisplayRulesDiagnosticPresentRule[];
                        if (arrDiagnosticPresent != null && arrDiagnosticPresent.GetLength(0) > 0 )
                        {
                            foreach (ObjectDefinitionDisplayRulesDiagnosticPresentRule r in arrDiagnosticPresent)
                            {
                                TOPBase.TRule rule = new TOPBase.TRule();

                                // Establish the function
                                TOPBase.FncDef func = new TOPBase.FncDef();
                                func.Identifier = func.Name = r.PropertyId + ":" + Display.DiagnosticPresent.ToString();
                                func.Val = "const:System.Boolean:true";
                                rule.SetFncDef(func);

                                if (r.StatusEnum != null && r.StatusEnum.Length > 0) rule.SetReferenceValue(Diagnostic.StatusEnum.ToString(), r.StatusEnum);
                                if (r.ProcessText != null && r.ProcessText.Length > 0) rule.SetReferenceValue(Diagnostic.ProcessText.ToString(), r.ProcessText);
                                if (r.NonMelremexProperty != null && r.NonMelremexProperty.Length > 0) rule.SetReferenceValue(Diagnostic.NonMelremexProperty.ToString(), r.NonMelremexProperty);

                                if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                                {
                                    TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add DiagnosticPresentRule:" + m_CacheKey.Key));
                                    return TOPBase.TStatus.ERROR;
                                }
                            }
                        }
                        break;
                    #endregion Rules

                    #region UIProperties
                    case "TMetadata.TMap+ObjectDefinitionUIPropertiesUIProperty":
                        ObjectDefinitionUIPropertiesUIProperty prop = o as ObjectDefinitionUIPropertiesUIProperty;
                        {
                            // Need to iterate across the available properties..
                            foreach (UIProperty propertyName in Enum.GetValues(UIProperty.ArrayIndex.GetType()))
                            {
                                String s = propertyName.ToString();
                                String val;
                                
                                // The property may not exist in the XML map..
                                if ((val = prop.GetValue(s)) != null)
                                {
                                    if (AddProperty(prop.DisplayId + ":" + s, val) != TOPBase.TStatus.NONE)
                                    {
                                        TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add property:" + m_CacheKey.Key + prop.PropertyId + "/" + prop.DisplayId + " (" + propertyName.ToString() + ")"));
                                        return TOPBase.TStatus.ERROR;
                                    }
                                }
                                
                                // New for 2011.12.07
                                // Queue up DynamicFieldRules since the rule can have a conditional value
                                if (propertyName == UIProperty.DynamicFieldRule)
                                {
                                    if (prop.DynamicFieldRule != null && prop.DynamicFieldRule.Length == 1)
                                    {
                                        TOPBase.TRule rule = new TOPBase.TRule();
                                        TOPBase.FncDef func = new TOPBase.FncDef();
                                        func.Identifier = func.Name = prop.DisplayId + ":" + UIProperty.DynamicFieldRule.ToString();
                                        func.Val = "const:System.Boolean:true";
                                        rule.SetFncDef(func);

                                        if (prop.DynamicFieldRule[0].PropId != null && prop.DynamicFieldRule[0].PropId.Length > 0) rule.SetReferenceValue(DynamicFieldRule.PropID.ToString(), prop.DynamicFieldRule[0].PropId);
                                        if (prop.DynamicFieldRule[0].ArrayIndex != null && prop.DynamicFieldRule[0].ArrayIndex.Length > 0) rule.SetReferenceValue(DynamicFieldRule.ArrayIndex.ToString(), prop.DynamicFieldRule[0].ArrayIndex);
                                        if (prop.DynamicFieldRule[0].Value != null && prop.DynamicFieldRule[0].Value.Length > 0) rule.SetReferenceValue(DynamicFieldRule.Value.ToString(), prop.DynamicFieldRule[0].Value);
                                        if (prop.DynamicFieldRule[0].Action != null && prop.DynamicFieldRule[0].Action.Length > 0) rule.SetReferenceValue(DynamicFieldRule.Action.ToString(), prop.DynamicFieldRule[0].Action);

                                        if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                                        {
                                            TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add DynamicFieldRule:" + m_CacheKey.Key));
                                            return TOPBase.TStatus.ERROR;
                                        }
                                    }
                                }

                                // New for 2011.12.12
                                // Queue up DynamicDimensionRules since the rule can have a conditional value
                                if (propertyName == UIProperty.DynamicDimensionRule)
                                {
                                    if (prop.DynamicDimensionRule != null && prop.DynamicDimensionRule.Length == 1)
                                    {
                                        TOPBase.TRule rule = new TOPBase.TRule();
                                        TOPBase.FncDef func = new TOPBase.FncDef();
                                        func.Identifier = func.Name = prop.DisplayId + ":" + UIProperty.DynamicDimensionRule.ToString();
                                        func.Val = "const:System.Boolean:true";
                                        rule.SetFncDef(func);

                                        if (prop.DynamicDimensionRule[0].PropId != null && prop.DynamicDimensionRule[0].PropId.Length > 0) rule.SetReferenceValue(DynamicDimensionRule.PropID.ToString(), prop.DynamicDimensionRule[0].PropId);
                                        if (prop.DynamicDimensionRule[0].StatusEnum != null && prop.DynamicDimensionRule[0].StatusEnum.Length > 0) rule.SetReferenceValue(DynamicDimensionRule.StatusEnum.ToString(), prop.DynamicDimensionRule[0].StatusEnum);

                                        if (TMap.m_rr.Add(m_CacheKey.Key, rule) != TOPBase.TStatus.NONE)
                                        {
                                            TMetadataManager.Trace(new TMetadataTrace(TMetadataTrace.TraceTypes.Error, "TMapData.InitV1()", "Failed to add DynamicDimentiaRule:" + m_CacheKey.Key));
                                            return TOPBase.TStatus.ERROR;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    #endregion UIProperties

                    default:
                        break;
                }

            }
            return nStat;
        }

        private TOPBase.TStatus AddProperty(String id, String val)
        {
            TOPBase.FncDef func = new TOPBase.FncDef();
            func.Name = func.Identifier = id;
            func.Val = "const:System.String:" + val;

            return TMap.m_rr.Add(m_CacheKey.Key, func);
        }

        public Dictionary<String, TOPBase.TRule> AllRules
        {
            get { return TMap.m_rr.GetRules(m_CacheKey.Key); }
        }

        public TOPBase.TRule Get(UIProperty n)
        {
            return Get("UIPropertyRules", n.ToString());
        }

        public TOPBase.TRule Get(Display n)
        {
            return Get("DisplayRules", n.ToString());
        }

        private TOPBase.TRule Get(String sType, String sName)
        {
            return (TMap.m_rr.Get(m_CacheKey.Key, sName));
        }
        public ObjectDefinitionDisplayRules DisplayRules
        {
            get
            {
                return m_map.DisplayRules;
            }
        }

        public ObjectDefinitionUIProperties UIProperties
        {
            get
            {
                return m_map.UIProperties;
            }
        }
        
        #region Public Interface
        private String m_FilePath = String.Empty;

        public String FilePath
        {
            get { return m_FilePath; }
        }

        public TUIPropertyEntry GetUIPropertyEntry(string a_DisplayId)
        {
            TUIPropertyEntry UIPropertyEntry = null;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.PropertyID);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        int propertyId = Convert.ToInt32(arr[2]);
                        int arrayIndex = -1;
                        rule = GetUIPropertyRule(a_DisplayId, UIProperty.ArrayIndex);
                        if (rule != null)
                        {
                            arr = rule.FncValue.Split(':');
                            if (arr.Length == 3)
                            {
                                arrayIndex = Convert.ToInt32(arr[2]);
                            }
                        }
                        UIPropertyEntry = new TUIPropertyEntry(propertyId, arrayIndex);
                    }
                }
            }
            return UIPropertyEntry;
        }

        public bool IsPropertyEditable(string a_DisplayId)
        {
            bool IsEditable = false;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.IsEditable);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        IsEditable = (arr[2] == "1");
                    }
                }
            }
            return IsEditable;
        }

        public string GetPropertyRelatedPropertyId(string a_DisplayId)
        {
            string RelatedPropertyId = String.Empty;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.RelatedPropertyID);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        RelatedPropertyId = arr[2];
                    }
                }
            }
            return RelatedPropertyId;
        }

        public string GetPropertyCompareValue(string a_DisplayId)
        {
            string CompareValue = string.Empty;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.CompareValue);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        CompareValue = arr[2];
                    }
                }
            }
            return CompareValue;
        }


        public string GetPropertyUIControlId(string a_DisplayId)
        {
            string uicontrolId = string.Empty;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.UIControlID);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        uicontrolId = arr[2];
                    }
                }
            }
            return uicontrolId;
        }

        public int GetPropertyDimension(string a_DisplayId)
        {
            // With no dimension rule the property is dimensionless (0).
            string val = "0";
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.Dimension);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        val = arr[2];
                    }
                }
            }
            return Int32.Parse(val);
        }

        public string GetPropertyStatusEnum(string a_DisplayId)
        {
            string StatusEnum = string.Empty;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.StatusEnum);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        StatusEnum = arr[2];
                    }
                }
            }
            return StatusEnum;
        }

        public string GetPropertyUpdateEnum(string a_DisplayId)
        {
            string UpdateEnum = string.Empty;
            if (!string.IsNullOrEmpty(a_DisplayId))
            {
                TRule rule = GetUIPropertyRule(a_DisplayId, UIProperty.UpdateEnum);
                if (rule != null)
                {
                    string[] arr = rule.FncValue.Split(':');
                    if (arr.Length == 3)
                    {
                        UpdateEnum = arr[2];
                    }
                }
            }
            return UpdateEnum;
        }

        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public TOPBase.TStatus GetUIPropertyRule(string sDispId, UIProperty n, DynamicDimensionRule ddr, out object oVal)
        {
            TStatus status = TStatus.VALUE_NOT_EXIST;

            TRule rule = getUIPropertyRule(sDispId + ":" + n.ToString());

            // Placeholder
            oVal = null;

            // garbage in, garbage out.
            if (rule != null)
            {
                oVal = rule.GetReferenceValue(ddr.ToString());
                status = TStatus.NONE;
            }

            return status;
        }

        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public TOPBase.TStatus GetUIPropertyRule(string sDispId, UIProperty n, DynamicFieldRule dfr, out object oVal)
        {
            TStatus status = TStatus.VALUE_NOT_EXIST;
            TRule rule = getUIPropertyRule(sDispId + ":" + n.ToString());

            // Placeholder
            oVal = null;

            // garbage in, garbage out.
            if (rule != null)
            {
                oVal = rule.GetReferenceValue(dfr.ToString());
                if (oVal != null)
                {
                    status = TStatus.NONE;
                }
            }

            return status;
        }

        public TOPBase.TRule GetUIPropertyRule(string sDispId, UIProperty n)
        {
            return getUIPropertyRule(sDispId + ":" + n.ToString());
        }

        private TOPBase.TRule getUIPropertyRule(string sId)
        {
            return TMap.m_rr.Get(m_CacheKey.Key, sId);
        }

        public TOPBase.TRule GetDisplayRule(Display nDisplay)
        {
            return TMap.m_rr.Get(m_CacheKey.Key, nDisplay.ToString());
        }

        #endregion

        #region Enumerated associations with the const:mv236:CanOverride:StatusEnum (etc) functions
        public enum CanOverride
        {
            Owners, 
            Priority,
            StatusEnum,
            Value
        }

        public enum ControlledBy
        {
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            PropertyID,
            Priority,
            ArraySize
        }


        public enum Currently
        {
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            PropertyID,
            StatusEnum
        }

        public enum Diagnostic
        {
            StatusEnum,
            ProcessText,
            NonMelremexProperty,
            ResetValue
        }

        public enum Display
        {
            CanOverride,

            Currently,

            ControlledBy,

            NextEvent,

            MemberOf,

            UnitType,

            DiagnosticReset,

            DiagnosticPresent,
        }

        public enum DynamicDimensionRule
        {
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            PropID,
            StatusEnum
        }

        public enum DynamicFieldRule
        {
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            PropID,
            Action,
            ArrayIndex,
            Value
        }

        public enum ItemType
        {
            Display,
            Item
        }

        public enum UIProperty
        {
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            PropertyID,
            IsVariable,
            Dimension,
            StatusEnum,
            ArrayIndex,
            UpdateEnum,
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            UIControlID,
            Name,
            DynamicFieldRule,
            DynamicDimensionRule,
            IsEditable,
            Filter,
            [SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
            RelatedPropertyID,
            CompareValue
        }

        #endregion Enumerated associations with the const:mv236:CanOverride:StatusEnum (etc) functions

        #region Non-CSharpSchemaExe data and types

        #region TMap-specific functions

        public static void RemoveAll()
        {
            TMap.m_rr = null;
            TMap.m_rr = new TOPBase.TRuleRepository();
        }

        #endregion

        #region Internal members
        private TUIMetadataKey m_CacheKey;
        private ObjectDefinition m_map;
        private static TOPBase.TRuleRepository m_rr = new TOPBase.TRuleRepository();
        private static readonly char[] m_pathDelim = new char[] { '\\' };
        #endregion


        #endregion


        /* </file_before_lock> */
        #endregion User-generated code

        #region Schema C# classes
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [XmlRootAttribute(Namespace="", IsNullable=false)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinition {
            
            private ObjectDefinitionDisplayRules DisplayRulesField;
            
            [NonSerialized()]
            private ObjectDefinitionUIProperties UIPropertiesField;
            
            public ObjectDefinitionDisplayRules DisplayRules {
                get {
                    return this.DisplayRulesField;
                }
                set {
                    this.DisplayRulesField = value;
                }
            }
            
            public ObjectDefinitionUIProperties UIProperties {
                get {
                    return this.UIPropertiesField;
                }
                set {
                    this.UIPropertiesField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRules {
            
            private ObjectDefinitionDisplayRulesCanOverrideRule[] canOverrideRuleField;
            
            private ObjectDefinitionDisplayRulesDiagnosticPresentRule[] diagnosticPresentRuleField;
            
            private ObjectDefinitionDisplayRulesDiagnosticResetRule[] diagnosticResetRuleField;
            
            private ObjectDefinitionDisplayRulesCurrentlyRule[] currentlyRuleField;
            
            private ObjectDefinitionDisplayRulesControlledByRule[] controlledByRuleField;

            private ObjectDefinitionDisplayRulesNextEventRule[] nextEventRuleField;

            private ObjectDefinitionDisplayRulesMemberOfRule[] memberOfRuleField;

            [XmlElementAttribute("CanOverrideRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesCanOverrideRule[] CanOverrideRule {
                get {
                    return this.canOverrideRuleField;
                }
                set {
                    this.canOverrideRuleField = value;
                }
            }
            
            [XmlElementAttribute("DiagnosticPresentRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesDiagnosticPresentRule[] DiagnosticPresentRule {
                get {
                    return this.diagnosticPresentRuleField;
                }
                set {
                    this.diagnosticPresentRuleField = value;
                }
            }
            
            [XmlElementAttribute("DiagnosticResetRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesDiagnosticResetRule[] DiagnosticResetRule {
                get {
                    return this.diagnosticResetRuleField;
                }
                set {
                    this.diagnosticResetRuleField = value;
                }
            }
            
            [XmlElementAttribute("CurrentlyRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesCurrentlyRule[] CurrentlyRule {
                get {
                    return this.currentlyRuleField;
                }
                set {
                    this.currentlyRuleField = value;
                }
            }
            
            [XmlElementAttribute("ControlledByRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesControlledByRule[] ControlledByRule {
                get {
                    return this.controlledByRuleField;
                }
                set {
                    this.controlledByRuleField = value;
                }
            }

            [XmlElementAttribute("NextEventRule", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesNextEventRule[] NextEventRule
            {
                get
                {
                    return this.nextEventRuleField;
                }
                set
                {
                    this.nextEventRuleField = value;
                }
            }

            [XmlElementAttribute("MemberOfRule", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionDisplayRulesMemberOfRule[] MemberOfRule
            {
                get
                {
                    return this.memberOfRuleField;
                }
                set
                {
                    this.memberOfRuleField = value;
                }
            }

        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesCanOverrideRule {
            
            private string valueField;
            
            private string priorityField;
            
            private string ownersField;
            
            private string statusEnumField;
            
            [XmlAttributeAttribute("Value")]
            public string Value {
                get {
                    return this.valueField;
                }
                set {
                    this.valueField = value;
                }
            }
            
            [XmlAttributeAttribute("Priority")]
            public string Priority {
                get {
                    return this.priorityField;
                }
                set {
                    this.priorityField = value;
                }
            }
            
            [XmlAttributeAttribute("Owners")]
            public string Owners {
                get {
                    return this.ownersField;
                }
                set {
                    this.ownersField = value;
                }
            }
            
            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum {
                get {
                    return this.statusEnumField;
                }
                set {
                    this.statusEnumField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesDiagnosticPresentRule {
            
            private string propertyIDField;
            
            private string processTextField;
            
            private string nonMelremexPropertyField;
            
            private string statusEnumField;

            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum
            {
                get
                {
                    return this.statusEnumField;
                }
                set
                {
                    this.statusEnumField = value;
                }
            }

            [XmlAttributeAttribute("PropertyID")]
            public string PropertyId {
                get {
                    return this.propertyIDField;
                }
                set {
                    this.propertyIDField = value;
                }
            }
            
            [XmlAttributeAttribute("ProcessText")]
            public string ProcessText {
                get {
                    return this.processTextField;
                }
                set {
                    this.processTextField = value;
                }
            }
            
            [XmlAttributeAttribute("NonMelremexProperty")]
            public string NonMelremexProperty {
                get {
                    return this.nonMelremexPropertyField;
                }
                set {
                    this.nonMelremexPropertyField = value;
                }
            }

        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesDiagnosticResetRule {
            
            private string propertyIDField;
            
            private string resetValueField;
            
            [XmlAttributeAttribute("PropertyID")]
            public string PropertyId {
                get {
                    return this.propertyIDField;
                }
                set {
                    this.propertyIDField = value;
                }
            }
            
            [XmlAttributeAttribute("ResetValue")]
            public string ResetValue {
                get {
                    return this.resetValueField;
                }
                set {
                    this.resetValueField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesCurrentlyRule {
            
            private string propertyIDField;
            
            private string statusEnumField;
            
            [XmlAttributeAttribute("PropertyID")]
            public string PropertyId {
                get {
                    return this.propertyIDField;
                }
                set {
                    this.propertyIDField = value;
                }
            }
            
            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum {
                get {
                    return this.statusEnumField;
                }
                set {
                    this.statusEnumField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesControlledByRule {

            private string propertyIDField;

            private string arraySizeField;

            private string priorityField;

            [XmlAttributeAttribute("PropertyID")]
            public string PropertyId
            {
                get
                {
                    return this.propertyIDField;
                }
                set
                {
                    this.propertyIDField = value;
                }
            }

            [XmlAttributeAttribute("Priority")]
            public string Priority
            {
                get
                {
                    return this.priorityField;
                }
                set
                {
                    this.priorityField = value;
                }
            }

            [XmlAttributeAttribute("ArraySize")]
            public string ArraySize
            {
                get
                {
                    return this.arraySizeField;
                }
                set
                {
                    this.arraySizeField = value;
                }
            }

        }

        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType = true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesNextEventRule
        {

            private string statusEnumField;

            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum
            {
                get
                {
                    return this.statusEnumField;
                }
                set
                {
                    this.statusEnumField = value;
                }
            }
        }

        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType = true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionDisplayRulesMemberOfRule
        {

            private string parentTypeField;

            [XmlAttributeAttribute("ParentType")]
            public string ParentType
            {
                get
                {
                    return this.parentTypeField;
                }
                set
                {
                    this.parentTypeField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionFileHeader {
            
            private string fileTypeField;
            
            [XmlAttributeAttribute("FileType")]
            public string FileType {
                get {
                    return this.fileTypeField;
                }
                set {
                    this.fileTypeField = value;
                }
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionUIProperties {
            
            private ObjectDefinitionUIPropertiesUIProperty[] UIPropertyField;

            [XmlElementAttribute("UIProperty", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionUIPropertiesUIProperty[] UIProperty {
                get {
                    return this.UIPropertyField;
                }
                set {
                    this.UIPropertyField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionUIPropertiesUIProperty {

            private ObjectDefinitionUIPropertiesUIPropertyDynamicFieldRule[] dynamicFieldRuleField;

            private ObjectDefinitionUIPropertiesUIPropertyDynamicDimensionRule[] dynamicDimensionRuleField;

            private string displayIDField;

            private string propertyIDField;

            private string isVariableField;

            private string dimensionField;

            private string uIControlIDField;

            private string statusEnumField;

            private string updateEnumField;

            private string isEditableField;

            private string arrayindexField;

            private string nameField;

            private string filterField;

            private string relatedPropertyId;

            private string compareValue;

            public string GetValue(string sName)
            {
                switch (sName)
                {
                    case "PropertyID":
                        return this.PropertyId;
                    case "DisplayID":
                        return this.DisplayId;
                    case "ArrayIndex":
                        return this.ArrayIndex;
                    case "Dimension":
                        return this.Dimension;
                    case "UIControlID":
                        return this.UIControlId;
                    case "StatusEnum":
                        return this.StatusEnum;
                    case "UpdateEnum":
                        return this.UpdateEnum;
                    case "IsEditable":
                        return this.IsEditable;
                    case "Name":
                        return this.Name;
                    case "IsVariable":
                        return this.IsVariable;
                    case "Filter":
                        return this.Filter;
                    case "RelatedPropertyID":
                        return this.RelatedPropertyId;
                    case "CompareValue":
                        return this.CompareValue;
                    default:
                        return null;
                }
                
            }

            [XmlElementAttribute("DynamicFieldRule", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionUIPropertiesUIPropertyDynamicFieldRule[] DynamicFieldRule
            {
                get
                {
                    return this.dynamicFieldRuleField;
                }
                set
                {
                    this.dynamicFieldRuleField = value;
                }
            }

            [XmlElementAttribute("DynamicDimensionRule", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
            public ObjectDefinitionUIPropertiesUIPropertyDynamicDimensionRule[] DynamicDimensionRule
            {
                get
                {
                    return this.dynamicDimensionRuleField;
                }
                set
                {
                    this.dynamicDimensionRuleField = value;
                }
            }

            [XmlAttributeAttribute("DisplayID")]
            public string DisplayId {
                get {
                    return this.displayIDField;
                }
                set {
                    this.displayIDField = value;
                }
            }
            
            [XmlAttributeAttribute("PropertyID")]
            public string PropertyId {
                get {
                    return this.propertyIDField;
                }
                set {
                    this.propertyIDField = value;
                }
            }
            
            [XmlAttributeAttribute("IsVariable")]
            public string IsVariable {
                get {
                    return this.isVariableField;
                }
                set {
                    this.isVariableField = value;
                }
            }
            
            [XmlAttributeAttribute("Dimension")]
            public string Dimension {
                get {
                    return this.dimensionField;
                }
                set {
                    this.dimensionField = value;
                }
            }
            
            [XmlAttributeAttribute("UIControlID")]
            public string UIControlId {
                get {
                    return this.uIControlIDField;
                }
                set {
                    this.uIControlIDField = value;
                }
            }
            
            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum {
                get {
                    return this.statusEnumField;
                }
                set {
                    this.statusEnumField = value;
                }
            }
            
            [XmlAttributeAttribute("UpdateEnum")]
            public string UpdateEnum {
                get {
                    return this.updateEnumField;
                }
                set {
                    this.updateEnumField = value;
                }
            }
            
            [XmlAttributeAttribute("IsEditable")]
            public string IsEditable {
                get {
                    return this.isEditableField;
                }
                set {
                    this.isEditableField = value;
                }
            }
            
            [XmlAttributeAttribute("arrayindex")]
            public string ArrayIndex {
                get {
                    return this.arrayindexField;
                }
                set {
                    this.arrayindexField = value;
                }
            }

            [XmlAttributeAttribute("name")]
            public string Name {
                get {
                    return this.nameField;
                }
                set {
                    this.nameField = value;
                }
            }

            [XmlAttributeAttribute("Filter")]
            public string Filter {
                get {
                    return this.filterField;
                }
                set {
                    this.filterField = value;
                }
            }

            [XmlAttributeAttribute("RelatedPropertyID")]
            public string RelatedPropertyId
            {
                get
                {
                    return this.relatedPropertyId;
                }
                set
                {
                    this.relatedPropertyId = value;
                }
            }

            [XmlAttributeAttribute("CompareValue")]
            public string CompareValue
            {
                get
                {
                    return this.compareValue;
                }
                set
                {
                    this.compareValue = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionUIPropertiesUIPropertyDynamicDimensionRule
        {

            private string propIDField;

            private string statusEnumField;

            [XmlAttributeAttribute("PropID")]
            public string PropId
            {
                get
                {
                    return this.propIDField;
                }
                set
                {
                    this.propIDField = value;
                }
            }

            [XmlAttributeAttribute("StatusEnum")]
            public string StatusEnum
            {
                get
                {
                    return this.statusEnumField;
                }
                set
                {
                    this.statusEnumField = value;
                }
            }
        }
        
        [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [SerializableAttribute()]
        [DebuggerStepThroughAttribute()]
        [DesignerCategoryAttribute("code")]
        [XmlTypeAttribute(AnonymousType=true)]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ObjectDefinitionUIPropertiesUIPropertyDynamicFieldRule {
            
            private string propIDField;
            
            private string valueField;
            
            private string actionField;
            
            private string arrayindexField;
            
            [XmlAttributeAttribute("PropID")]
            public string PropId {
                get {
                    return this.propIDField;
                }
                set {
                    this.propIDField = value;
                }
            }
            
            [XmlAttributeAttribute("Value")]
            public string Value {
                get {
                    return this.valueField;
                }
                set {
                    this.valueField = value;
                }
            }
            
            [XmlAttributeAttribute("Action")]
            public string Action {
                get {
                    return this.actionField;
                }
                set {
                    this.actionField = value;
                }
            }
            
            [XmlAttributeAttribute("arrayindex")]
            public string ArrayIndex {
                get {
                    return this.arrayindexField;
                }
                set {
                    this.arrayindexField = value;
                }
            }
        }
        #endregion Schema C# classes
    }
}
