/*
 * Converts one deserialized ObjectDefinition into entries in the shared TMetadataData stores: rule
 * definitions in RuleRepository, data type definitions in DataTypes with a BACnetXRef index, and
 * TBACnetMetadata objects in Metadata. Process records the namespace and runs createDeviceRules,
 * which writes a rule for each device-level attribute plus the family, equipment, forced-rotation,
 * list-of-children, unused-objects and loop-controller rules, then registers device metadata. Only
 * if that succeeds does createPropertiesRules walk the DMPropertyDefinitions, make sure each data
 * type exists, point m_key at the property and write its rules and metadata. Simple rules are
 * FncDef objects whose values are pipe-separated "kind|type|value" strings; richer ones are TRule
 * objects carrying named reference values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TOPBase;
using System.Diagnostics.CodeAnalysis;

namespace TMetadata
{
	/// <summary>
	/// Process overwrites m_od, m_ns and m_key on each call, so every method below works on the
	/// definition passed to the most recent call. AttribNames is indexed by the integer value of
	/// TMetadataRequest.Attrib from 0 through COUNT; any position with no named enum member appears
	/// there as its number.
	/// </summary>
	internal class TBACnetRule
	{
		#region Member variables

        //List used to define names used in the TMetadataRequest.Attrib enum, one per value (the name TBACnetMetadata reads back)
        static string[] AttribNames = Enumerable.Range(0, (int)TMetadataRequest.Attrib.COUNT + 1).Select(n => ((TMetadataRequest.Attrib)n).ToString()).ToArray();

        private Hashtable m_htRules = new Hashtable();	
		/// <summary>
		/// The deserialized tree being converted. createDeviceRules writes a default ObjectNameRule
		/// PropertyID back into it.
		/// </summary>
		private ObjectDefinition m_od;
		/// <summary>
		/// Key is set to the namespace by Process, and Property is set per definition by
		/// createPropertiesRules. addRule and the property-level builders file rules under
		/// m_key.Key, while the device-level builders file under m_ns.
		/// </summary>
		private TMetadataKey m_key = new TMetadataKey();
		/// <summary>
		/// Namespace of the current definition. It is the key for device metadata and is passed as
		/// the second argument when property metadata is set.
		/// </summary>
		private string m_ns;

		#endregion

		#region Public methods

        /// <summary>
        /// Process assigns its od argument to the same field, so a value set here lasts only until
        /// the next Process call.
        /// </summary>
        public ObjectDefinition ObjDef
        {
            get { return m_od; }
            set { m_od = value; }
        }

        public Hashtable Rules
		{
			get	{ return m_htRules; }
		}

        //TBACnetRule::Process - encompasses the processing of the metadata XML file and parsing out the individual details.
        public TStatus Process(string ns, ObjectDefinition od)
		{
			TStatus nRV = TStatus.FAILED;
            // The try block covers both passes, so any exception caused by the data, such as a
            // missing element, a failed int.Parse or a repeated BlankNames item, becomes
            // DATA_CVT_ERROR instead of propagating.
            try
            {

                TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
                    "TBACnetRule.Process", "Begin: " + ns);
                m_od = od;
                m_ns = ns;
                // Must be set before createDeviceRules, because addRule files every constant
                // device rule under m_key.Key.
                m_key.Key = ns;

                // The && short-circuits, so createPropertiesRules runs only after
                // createDeviceRules returns OK. Any non-OK status from either pass, DATA_CVT_ERROR
                // included, collapses to FAILED here.
                nRV = ((createDeviceRules() == TStatus.OK) && (createPropertiesRules() == TStatus.OK))
                        ? TStatus.OK
                        : TStatus.FAILED;

                TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
                    "TBACnetRule.Process", "End: " + nRV.ToString());
            }
            catch (Exception e)
            {
                nRV = TStatus.DATA_CVT_ERROR; //any unhandled exceptions should prevent the loading 
                TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                    "TBACnetRule.Process", "End: Unhandled exception: " + e.Message + "-" + ns);
            }
			return nRV;
		}
		#endregion

        #region createDeviceRules(...)
        //createDeviceRules - is a method used to read in the metadata "ObjectDefinition" section - a.k.a. "ObjectType"
        //createDeviceRules - inner workings populates the "TMetadata" object, of type TMetadata
        private TStatus createDeviceRules()
		{
			TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
				"TBACnetRule.createDeviceRules", "Begin");
			// The chain stops at the first addRule that returns false and falls through to the
			// final FAILED; addRule has already traced which rule failed. The runtime type of each
			// value names the type in the stored string, so an ObjectVersion of 4 becomes
			// "const|System.Int32|4" and a missing LinkType becomes "const|System.Int32|0".
			if
			(
				//populate TMetadata structure & move to Rule repository
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.ObjectType], m_od.ObjectType) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.Version], m_od.ObjectVersion) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsDevice], m_od.IsDevice) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsUCM], m_od.IsUCM) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsSubsystem], m_od.IsSubsystem) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsLighting], m_od.IsLighting) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsHVAC], m_od.IsHVAC) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.CanSetAnalog], m_od.CanSetAnalog) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.ProtocolType],
						(m_od.LinkTypeSpecified ? m_od.LinkType : 0)) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.FileType], m_od.FileHeader.FileType) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.HasCommunicationState],
						(m_od.HasCommunicationStateSpecified ? m_od.HasCommunicationState != 0 : false)) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.HasCommunicationLimit],
						m_od.HasCommunicationState) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsSchedule], m_od.IsSchedule) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsTrend], m_od.IsTrend) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.Description], m_od.Name) &&
				addRule("const",
						AttribNames[(int)TMetadataRequest.Attrib.IsBCP], m_od.DM.IsBuildingControlPanel)
			)
			{
				// Falls back to the property count plus one, so 25 DMPropertyDefinition items give
				// a BundleLimit of 26; this reads DMPropertyDefinitions, so that wrapper must be
				// present.
				if (!addRule("const",
							 AttribNames[(int)TMetadataRequest.Attrib.BundleLimit],
						     m_od.BundleLimitSpecified ? m_od.BundleLimit : m_od.DM.DMPropertyDefinitions.Length + 1))
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
									    "TBACnetRule.createDeviceRules",
										"Failed to add BundleLimit - " + m_ns);
					return TStatus.FAILED;
				}

                //BACnetObject Name == FieldSegment 77
                if ((m_od.DM.ObjectNameRule.PropertyID == null) || 
                    (m_od.DM.ObjectNameRule.PropertyID.Length == 0))
                {
                    // The default is written into m_od itself, so callers see the changed
                    // ObjectNameRule after Process returns.
                    m_od.DM.ObjectNameRule.PropertyID = "77";
                }
				// Stored with kind "parm" rather than "const", giving "parm|System.String|77" when
				// the default was used.
				if (!addRule("parm",
							 AttribNames[(int)TMetadataRequest.Attrib.ObjectNameRule],
							 m_od.DM.ObjectNameRule.PropertyID))
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
									    "TBACnetRule.createDeviceRules",
										"Failed to add ObjectNameRule - " + m_ns);
					return TStatus.FAILED;
				}

				//Now consult object specific rule information
				if ((addFamilyAssignmentRule() == TStatus.OK) &&
                    (addEquipmentTypeRule() == TStatus.OK) &&
					(addForcedRotationRule() == TStatus.OK) &&
					(addListOfChildrenRule() == TStatus.OK) &&
					(addUnusedObjectsRule() == TStatus.OK) &&
                    addLoopControllerRule() == TStatus.OK
				)
				{
					//Create metadata and add it to the metadata repository
					TStatus nRV = TStatus.FAILED;
					// Device metadata is created only after every device-level rule above has been
					// added. Set receives the namespace and a null second argument, whereas
					// property metadata passes m_ns there.
					TBACnetMetadata md = new TBACnetMetadata();
					if (md.Set(m_ns, null) == TStatus.OK)
					{
						// Device metadata is keyed by the bare namespace.
						TMetadataData.Metadata.Add(m_ns, md);
						nRV = TStatus.OK;
					}

					TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
										"TBACnetRule.createDeviceRules", "End: " + nRV.ToString());
					return nRV;
				} //if
			}

			// Reached when the first rule chain or any object-specific builder fails. Their
			// specific status, such as DATA_CVT_ERROR, is replaced by FAILED here.
			return TStatus.FAILED;
		} //createDeviceRule();
        #endregion

        #region addLoopControllerRule
        /// <summary>
        /// Returns OK without filing anything when TLCPresentRule is absent. Otherwise it builds a
        /// TRule whose reference values exist only for attributes marked as specified, so consumers
        /// must treat a missing key as not given.
        /// </summary>
        private TStatus addLoopControllerRule()
        {
            if (m_od.DM.TLCPresentRule != null)
            {
                TRule rule = new TRule();
                FncDef fd = new FncDef();
                fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.LoopControllerPresentRule).ToString();
                fd.Name = fd.Identifier;
                rule.SetFncDef(fd);
                
                if (m_od.DM.TLCPresentRule.ObjectInstanceSpecified == true)
                {
                    rule.SetReferenceValue("ObjectInstance", m_od.DM.TLCPresentRule.ObjectInstance);
                }
                if (m_od.DM.TLCPresentRule.ObjectTypeSpecified == true)
                {
                    rule.SetReferenceValue("ObjectType", m_od.DM.TLCPresentRule.ObjectType);
                }
                if (m_od.DM.TLCPresentRule.PropertyIDSpecified == true)
                {
                    rule.SetReferenceValue("PropertyID", m_od.DM.TLCPresentRule.PropertyID);
                }
                if (m_od.DM.TLCPresentRule.TypeSpecified == true)
                {
                    rule.SetReferenceValue("Type", m_od.DM.TLCPresentRule.Type);
                }

                // Filed under m_ns like the other device-level rules, not under m_key.Key.
                return TMetadataData.RuleRepository.Add(m_ns, rule);
            }

            return TStatus.OK;
        }
        #endregion

        #region addUnusedObjectsRule
        /// <summary>
        /// Merges every UnusedObjectsRule item into one TRule with up to three reference values: an
        /// Instance list, a BlankName flag and a Prefix list. The repository entry is added only
        /// when the array has at least one item.
        /// </summary>
        private TStatus addUnusedObjectsRule()
        {
            TStatus nRV = TStatus.OK;
            FncDef fd = new FncDef();
            fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.UnusedObjectsRule).ToString();
            fd.Name = fd.Identifier;
            TRule rule = new TRule();
            rule.SetFncDef(fd);

            object item = null;

            if (m_od.DM.UnusedObjectsRule != null &&
                m_od.DM.UnusedObjectsRule.Length > 0)
            {
                foreach (ObjectDefinitionDMUnusedObjectsRule uor in m_od.DM.UnusedObjectsRule)
                {
                    // Each item takes only the first branch it matches, in the order instance,
                    // blank names, prefix. Items {3,4}, {7} and prefix "Spare" give Instance
                    // [3,4,7] and Prefix ["Spare"].
                    if (uor.ByInstanceSpecified == true &&
                        uor.Instance.Length > 0)
                    {
                        List<int> inst;
                        string sKey = TOPBase.TUnusedObjectsType.Instance.ToString();
                        item = rule.GetReferenceValue(sKey);
                        if (item != null)
                        {
                            // An earlier item already stored a list under this key, so it is
                            // extended in place rather than replaced.
                            inst = item as List<int>;
                        }
                        else
                        {
                            // The first instance item creates the list, sized for its own entries;
                            // later items grow it.
                            inst = new List<int>(uor.Instance.Length);
                        }

                        foreach (int i in uor.Instance)
                        {
                            inst.Add(i);
                        }
                        //Side Effect For Speed
                        rule.SetReferenceValue(sKey, inst);
                    }
                    else if (uor.BlankNames == true)
                    {
                        string sKey = TOPBase.TUnusedObjectsType.BlankName.ToString();
                        item = rule.GetReferenceValue(sKey);
                        if (item != null)
                        {
                            // A second BlankNames item throws; Process catches the exception and
                            // reports DATA_CVT_ERROR for the whole definition.
                            throw new InvalidOperationException(string.Format("Multiple {0}: {1}", sKey, m_ns));
                        }

                        rule.SetReferenceValue(sKey, true);
                        
                    }
                    else if (uor.ByNamePrefix != null)
                    {
                        List<string> prefix;
                        string sKey = TOPBase.TUnusedObjectsType.Prefix.ToString();
                        item = rule.GetReferenceValue(sKey);
                        if (item != null)
                        {
                            prefix = item as List<string>;
                        }
                        else
                        {
                            prefix = new List<string>();
                        }

                        prefix.Add(uor.ByNamePrefix);
                        //Side Effect For Speed
                        rule.SetReferenceValue(sKey, prefix);
                    }
                }
                
          
                // Items exist at this point, so a rule is filed even if no item matched any
                // branch, leaving a TRule with only its FncDef.
                nRV = TMetadataData.RuleRepository.Add(m_ns, rule);
            }

            return nRV;
        }
        #endregion 

        #region addForcedRotationRule
        /// <summary>
        /// Absent element returns OK. Otherwise it builds one statement, parm == const: PropertyID
        /// 300 with Value 1 gives Var1 "parm|System.Int32|300" and Var2 "const|System.Int32|1",
        /// with no index suffix because createRuleParm gets 0.
        /// </summary>
        private TStatus addForcedRotationRule()
	    {
		    if (m_od.DM.ForcedRotationRule != null)
		    {
                TOPBase.FncDef fd = new TOPBase.FncDef();
                fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.ForcedRotationRule).ToString();
                fd.Name = fd.Identifier;
                fd.Statement = new TOPBase.FncDef.StatementDef[1];
                fd.Statement[0] = new TOPBase.FncDef.StatementDef();
                fd.Statement[0].Var1 = createRuleParm(typeof(System.Int32).ToString(),
                    m_od.DM.ForcedRotationRule.PropertyID.ToString(), 0);
                fd.Statement[0].Operation = "==";
                fd.Statement[0].Var2 = "const|" + typeof(System.Int32).ToString() + "|" + m_od.DM.ForcedRotationRule.Value;

                // The FncDef itself is filed, without being wrapped in a TRule.
                return TMetadataData.RuleRepository.Add(m_ns, fd);
		    }

		    return TStatus.OK;
	    }
        #endregion

        #region addListOfChildrenRule
        /// <summary>
        /// Builds one TRule for all ListOfChildrenRule items. Each child-list kind becomes a
        /// reference value keyed by its TListOfChildrenType name, holding a List&lt;Hashtable&gt;
        /// with one Hashtable per XML item. Lists are fetched with GetRefList and stored back, so
        /// the same kind from several items ends up in one list in document order.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
		private TStatus addListOfChildrenRule()
		{
            // A present but empty array still files a rule, one that has no reference values.
            if (m_od.DM.ListOfChildrenRule != null)
            {
                TRule rule = new TRule();
                FncDef fd = new FncDef();
                fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.ListOfChildrenRule).ToString();
                fd.Name = fd.Identifier;
                rule.SetFncDef(fd);

                string key;
                foreach (ObjectDefinitionDMListOfChildrenRule r in m_od.DM.ListOfChildrenRule)
                {
                    List<Hashtable> lstHash;
                    TOPBase.TListOfChildrenType lstType;

                    if (r.MemberList != null)
                    {
                        lstType = TListOfChildrenType.MemberListRule;
                        key = lstType.ToString();
                        // Two ListOfChildrenRule items with one MemberList entry each produce a
                        // single MemberListRule list of two Hashtables.
                        lstHash = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleMemberList item in r.MemberList)
                        {
                            Hashtable hash = new Hashtable();
                            // The Hashtable values keep the declared types, int for PropertyID and
                            // ushort for ChildType, so readers must unbox them with those exact
                            // types.
                            hash.Add("PropertyID", item.PropertyID);
                            hash.Add("ChildType", item.ChildType);
                            lstHash.Add(hash);
                        }

                        // Storing the list back is what makes a newly created list visible in the
                        // rule; a list that already existed is the same object and is simply
                        // re-set.
                        rule.SetReferenceValue(key, (object)lstHash);
                    }

                    if (r.WalkChildSearch != null)
                    {
                        lstType = TListOfChildrenType.WalkChildSearch;
                        key = lstType.ToString();//"WalkChildSearch";
                        List<Hashtable> htchildList;

                        htchildList = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleWalkChildSearch walkChildRule in r.WalkChildSearch)
                        {
                            Hashtable walkChild = new Hashtable();
                            walkChild.Add("PropertyID", walkChildRule.PropertyID);
                            walkChild.Add("ChildType", walkChildRule.ChildType);
                            // Only this kind adds an ObjectType key next to PropertyID and
                            // ChildType.
                            walkChild.Add("ObjectType", walkChildRule.ObjectType);
                            htchildList.Add(walkChild);
                        }

                        rule.SetReferenceValue(key, htchildList);

                    }

                    if (r.SpecificObject != null)
                    {
                        lstType = TListOfChildrenType.SpecificObjectRule;
                        key = lstType.ToString();
                        List<Hashtable> specificObject;
                        specificObject = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleSpecificObject specificRule in r.SpecificObject)
                        {
                            Hashtable walkChild = new Hashtable();
                            // SpecificObject values are ints, unlike the ushort ChildType of the
                            // other kinds.
                            walkChild.Add("Instance", specificRule.Instance);
                            walkChild.Add("ObjectType", specificRule.ObjectType);
                            walkChild.Add("ChildType", specificRule.ChildType);
                            specificObject.Add(walkChild);
                        }
                        rule.SetReferenceValue(key, specificObject);
                    }

                    if (r.ArrayOfReferences != null)
                    {
                        lstType = TListOfChildrenType.ArrayOfReferencesRule;
                        key = lstType.ToString();
                        List<Hashtable> arrayOfReferencesList;
                        arrayOfReferencesList = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleArrayOfReferences arrayOfReferences in r.ArrayOfReferences)
                        {//<ListOfChildrenRule type="ArrayOfReferences" ArraySize="8" PropertyID="120" ChildType="1"/> 
                            Hashtable ht = new Hashtable();
                            ht.Add("PropertyID", arrayOfReferences.PropertyID);
                            // ArraySize and ChildType are boxed ushorts, and PropertyID is a boxed
                            // int.
                            ht.Add("ArraySize", arrayOfReferences.ArraySize);
                            ht.Add("ChildType", arrayOfReferences.ChildType);
                            arrayOfReferencesList.Add(ht);
                        }
                        rule.SetReferenceValue(key, arrayOfReferencesList);
                    }

                    if (r.AllObjects != null)
                    {
                        lstType = TListOfChildrenType.AllObjectsRule;
                        key = lstType.ToString();
                        List<Hashtable> allObjectsList;
                        allObjectsList = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleAllObjects value1 in r.AllObjects)
                        {//<ListOfChildrenRule type="AllObjects" ObjectType="2" ChildType="2"/> 
                            Hashtable ht = new Hashtable();
                            // AllObjects entries carry only ObjectType and ChildType.
                            ht.Add("ObjectType", value1.ObjectType);
                            ht.Add("ChildType", value1.ChildType);
                            allObjectsList.Add(ht);
                        }
                        rule.SetReferenceValue(key, allObjectsList);
                    }

                    if (r.ArrayListBoolean != null)
                    {
                        lstType = TListOfChildrenType.ArrayListBooleanRule;
                        key = lstType.ToString();
                        List<Hashtable> childListBoolean;
                        childListBoolean = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleArrayListBoolean boolRule in r.ArrayListBoolean)
                        {
       //Sample Rule
       //    <ListOfChildrenRule type="ArrayListBoolean" 
       //          UCMListPropertyID="590" 
       //          GroupListPropertyID="592" 
       //          ArraySize="252" 
       //          ChildType="1">
       //     <ChildGroupingRule GroupUCMListPropertyID="592" 
       //          GroupNumberPropertyID="593" 
       //          UCMNumberPropertyID="591"/>
                            Hashtable ht = new Hashtable();
                            // Key names match the XML attribute names, so readers can look them up
                            // by the same text.
                            ht.Add("UCMListPropertyID", boolRule.UCMListPropertyID);
                            ht.Add("GroupListPropertyID", boolRule.GroupListPropertyID);
                            ht.Add("ArraySize", boolRule.ArraySize);
                            ht.Add("ChildType", boolRule.ChildType);

                            if (boolRule.ChildGroupingRule != null)
                            {
                                Hashtable hash = new Hashtable();
                                hash.Add("GroupNumberPropertyID", boolRule.ChildGroupingRule.GroupNumberPropertyID);
                                hash.Add("GroupUCMListPropertyID", boolRule.ChildGroupingRule.GroupUCMListPropertyID);
                                hash.Add("UCMNumberPropertyID", boolRule.ChildGroupingRule.UCMNumberPropertyID);
                                // The nested grouping Hashtable is added only when the XML item
                                // has a ChildGroupingRule element, so readers must check for the
                                // key.
                                ht.Add("ChildGroupingRule", hash);
                            }

                            childListBoolean.Add(ht);
                        }

                        rule.SetReferenceValue(key, childListBoolean);

                    }

                    if (r.ArrayListPosition != null)
                    {
                        lstType = TListOfChildrenType.ArrayListPositionRule;
                        key = lstType.ToString();
                        List<Hashtable> childListPosition;
                        childListPosition = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleArrayListPosition positionRule in r.ArrayListPosition)
                        {
//Sample Rule
//    <ListOfChildrenRule type="ArrayListPosition" 
//          UCMListPropertyID="596" 
//          GroupListPropertyID="598" 
//          ArraySize="250" ChildType="2">
//     <ChildGroupingRule GroupUCMListPropertyID="598" 
//          GroupNumberPropertyID="599" 
//          UCMNumberPropertyID="597"/>
//    </ListOfChildrenRule>
                            Hashtable ht = new Hashtable();
                            ht.Add("UCMListPropertyID", positionRule.UCMListPropertyID);
                            ht.Add("GroupListPropertyID", positionRule.GroupListPropertyID);
                            ht.Add("ArraySize", positionRule.ArraySize);
                            ht.Add("ChildType", positionRule.ChildType);

                            if (positionRule.ChildGroupingRule != null)
                            {
                                Hashtable hash = new Hashtable();
                                hash.Add("GroupNumberPropertyID", positionRule.ChildGroupingRule.GroupNumberPropertyID);
                                hash.Add("GroupUCMListPropertyID", positionRule.ChildGroupingRule.GroupUCMListPropertyID);
                                hash.Add("UCMNumberPropertyID", positionRule.ChildGroupingRule.UCMNumberPropertyID);
                                // Same optional nesting as the ArrayListBoolean case.
                                ht.Add("ChildGroupingRule", hash);
                            }

                            childListPosition.Add(ht);
                        }

                        rule.SetReferenceValue(key, childListPosition);

                    }

                    if (r.ObjectReference != null)
                    {
//Sample Rule
//   <ListOfChildrenRule type="ObjectReference" PropertyID="1282" ChildType="1" />
                        lstType = TOPBase.TListOfChildrenType.ObjectReferenceRule;
                        // ObjectReference entries carry only PropertyID and ChildType.
                        key = lstType.ToString();
                        List<Hashtable> objectRef;
                        objectRef = GetRefList(key, rule);

                        foreach (ObjectDefinitionDMListOfChildrenRuleObjectReference refs in r.ObjectReference)
                        {
                            Hashtable ht = new Hashtable();
                            ht.Add("PropertyID", refs.PropertyID);
                            ht.Add("ChildType", refs.ChildType);
                            objectRef.Add(ht);
                        }

                        rule.SetReferenceValue(key, objectRef);
                    }
                }

                // One repository entry under m_ns covers every list kind from every item.
                return TMetadataData.RuleRepository.Add(m_ns, rule);
            }

            return TStatus.OK;
		}
        #endregion

        #region addFamilyAssignmentRule(...)
		/// <summary>
		/// Produces the FamilyType rule. With no family elements it does nothing. With one item
		/// without ByConfiguration it writes a static enum constant. Otherwise it writes an
		/// if/elseif chain with one statement per item plus a trailing default statement.
		/// </summary>
		private TStatus addFamilyAssignmentRule()
		{
            // A missing FamilyAssignmentRule wrapper is accepted and only traced.
            if (m_od.DM.FamilyAssignmentRule == null)
			{//nothing to see move on
                TMetadataData.Trace(TMetadataTrace.TraceTypes.Trace, 
                    "TBACnetRule.addFamilyAssignmentRule",
					"FamilyAssignmentRule is null");
				return TStatus.OK;
			}

            // GetLength(0) of a one-dimensional array equals its Length.
            int iListLength = m_od.DM.FamilyAssignmentRule.GetLength(0);
			if (iListLength > 0)
			{
                // Static case: ByType is cast to TFamilyType and stored as "enum|<TFamilyType full
                // name>|<member name>".
                if (iListLength == 1 &&
                    m_od.DM.FamilyAssignmentRule[0].ByConfiguration == null)
                {//static assignment - no configurability
                    this.addRule("enum", AttribNames[(int)TMetadataRequest.Attrib.FamilyType],
                                (TFamilyType)m_od.DM.FamilyAssignmentRule[0].ByType);
                }
                else if (iListLength > 0)
                {//Dynamic Rule
                    int iDefaultValue = -1; //the specification should always have a default rule
                    int j = 0;
                    // The first item whose ByConfiguration.Default is true supplies the fallback
                    // family. Every item must have ByConfiguration here, or this loop throws.
                    foreach (ObjectDefinitionDMFamilyAssignmentRule far in m_od.DM.FamilyAssignmentRule)
                    {
                        if (far.ByConfiguration.Default == true)
                        {//save off the default value, since its part of the switch statement
                            iDefaultValue = Convert.ToInt32(far.ByConfiguration.Value);
                            break;
                        }
                        j += 1;
                    }

                    j = 0;
                    FncDef fd = new FncDef();
                    string strType = typeof(TFamilyType).ToString();
                    int iType = 0;
                    // One slot per item plus one for the default when one was found; three items,
                    // one of them default, give four statements.
                    int iListSize = iListLength + (iDefaultValue == -1 ? 0 : 1);
                    string strOp = "";
                    
                    fd.Identifier = AttribNames[(int)TMetadataRequest.Attrib.FamilyType];
                    fd.Name = fd.Identifier;
                    fd.Statement = new FncDef.StatementDef[iListSize];

                    foreach (ObjectDefinitionDMFamilyAssignmentRule far in m_od.DM.FamilyAssignmentRule)
                    {
                        iType = Convert.ToInt32(far.ByConfiguration.Value);
                        strOp = getOperator(far.ByConfiguration.Comparison);
                        // An item with an unknown family value or an unmapped Comparison abandons
                        // the whole rule with DATA_CVT_ERROR before anything is filed.
                        if (TOPBase.Utility.ValidEnumValue((typeof(TFamilyType)), iType) == true &&
                            strOp.Length > 0)
                        {
                            fd.Statement[j] = new FncDef.StatementDef();
                            // Statement identifiers are 1-based text: "1", "2", and so on.
                            fd.Statement[j].Identifier = (j + 1).ToString();
                            // ConfigProperty "150", Comparison "equal" and ConfigValue "2" give
                            // "parm|System.Int32|150" == "const|System.Int32|2", returning the
                            // family named by Value.
                            fd.Statement[j].Var1 = "parm|" + typeof(System.Int32).ToString() + "|" + 
                                                                far.ByConfiguration.ConfigProperty;
                            fd.Statement[j].Operation = strOp;
                            fd.Statement[j].Var2 = "const|" + typeof(System.Int32).ToString() + "|" + 
                                                                far.ByConfiguration.ConfigValue;
                            fd.Statement[j].Return = "enum|" + strType + "|" + ((TFamilyType)iType).ToString();
                            // The last listed item gets "else" and all earlier ones "elseif"; with
                            // three items the conjunctions are elseif, elseif, else.
                            fd.Statement[j].Conj = (j == (iListLength - 1)) ? "else" : "elseif";
                        }
                        else
                        {
                            TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                "TBACnetRule.addFamilyTypeRule",
                                "Invalid family data.  Type: " + iType.ToString() + 
                                    " op: " + strOp);
                            return TStatus.DATA_CVT_ERROR;
                        }
                        j += 1;
                    } //foreach

                    //Create Default Rule - should be there
                    if (iDefaultValue != -1)
                    {
                        // The default statement has no operands and only returns the fallback
                        // family with HasDefaultValue set; it follows the last conditional
                        // statement.
                        fd.Statement[j] = new FncDef.StatementDef();
                        fd.Statement[j].Identifier = (j + 1).ToString();
                        fd.Statement[j].Return = "enum|" + strType + "|" + ((TFamilyType)iDefaultValue).ToString();
                        fd.Statement[j].HasDefaultValue = true;
                    }
                    else 
                    {//this should have been checked
                        // Without a Default item the statement array has no extra slot, and the
                        // chain ends at the last conditional statement.
                        TMetadataData.Trace(TMetadataTrace.TraceTypes.Trace, 
                            "TBACnetRule.addFamilyTypeRule",
                            "No default family type found");
                    }
					
                    // Filed under m_ns, the device-level key.
                    if (TMetadataData.RuleRepository.Add(m_ns, fd) != TStatus.OK)
					{
						TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
							"TBACnetRule.addFamilyTypeRule",
							"Failed to write rule to repository");
						return TStatus.FAILED;
					}
                }
				else
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
						"TBACnetRule.addFamilyTypeRule",
						"ByConfiguration but no child elements found");
					return TStatus.DATA_CVT_ERROR;
				}
			}
			else
			{
				TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
					"TBACnetRule.addFamilyTypeRule", "No family rule found");
				return TStatus.DATA_CVT_ERROR;
			}

			return TStatus.OK;
		} //addFamilyTypeRule(...)
        #endregion

        #region addEquipmentTypeRule(...)
		/// <summary>
		/// Produces the EquipmentType rule using the same shape as the family rule, but single-item
		/// and dynamic selection differ and the default is marked with IsDefault.
		/// </summary>
		private TStatus addEquipmentTypeRule()
		{
			//Bug#13480: Some objects don't have an explicit equipment assignment rule
			if (m_od.DM.EquipmentTypeAssignementRule == null)
			{
				TMetadataData.Trace(TMetadataTrace.TraceTypes.Trace, 
										"TBACnetRule.addEquipmentTypeRule", 
										"EquipmentTypeAssignmentRule is null");
				return TStatus.OK;
			}

            if (m_od.DM.EquipmentTypeAssignementRule != null)
            {
                int iListLength = m_od.DM.EquipmentTypeAssignementRule.GetLength(0);
                // A single item is always treated as static and uses ByType, even when it also has
                // ByConfiguration.
                if (iListLength == 1)
                {//static assignment - no configurability - there are no dynamic rule "cases"
                    this.addRule("enum", AttribNames[(int)TMetadataRequest.Attrib.EquipmentType],
                                (TOPBase.TEquipmentType)m_od.DM.EquipmentTypeAssignementRule[0].ByType);
                }
                else if (m_od.DM.EquipmentTypeAssignementRule[0].ByConfiguration != null)
                {//Dynamic Rule
                    // Only the first item's ByConfiguration is tested; with several items and none
                    // on the first, the method returns OK without an EquipmentType rule.
                    if (iListLength > 0)
                    {
                        int iDefaultValue = -1; //the specification should always have a default rule
                        int j = 0;
                        foreach (ObjectDefinitionDMEquipmentTypeAssignementRule eqPtr in m_od.DM.EquipmentTypeAssignementRule)
                        {
                            // The attribute is IsDefault here, unlike Default in the family rule;
                            // the first true item supplies the fallback.
                            if (eqPtr.ByConfiguration.IsDefault == true)
                            {//save off the default value, since its part of the switch statement
                                iDefaultValue = Convert.ToInt32(eqPtr.ByConfiguration.Value);
                                break;
                            }
                            j += 1;
                        }

                        j = 0;
                        FncDef fd = new FncDef();
                        string strType = typeof(TEquipmentType).ToString(); 
                        int iType = 0;
                        int iListSize = iListLength + (iDefaultValue == -1 ? 0 : 1);
                        string strOp = "";
                        
                        fd.Identifier = AttribNames[(int)TMetadataRequest.Attrib.EquipmentType];
                        fd.Name = fd.Identifier;
                        fd.Statement = new FncDef.StatementDef[iListSize];

                        foreach (ObjectDefinitionDMEquipmentTypeAssignementRule eqPtr in m_od.DM.EquipmentTypeAssignementRule)
                        {
                            iType = Convert.ToInt32(eqPtr.ByConfiguration.Value);
                            strOp = getOperator(eqPtr.ByConfiguration.Comparison);
                            // Both the enum value and the operator must be valid, or the whole
                            // rule is dropped with DATA_CVT_ERROR.
                            if (TOPBase.Utility.ValidEnumValue((typeof(TOPBase.TEquipmentType)), iType) == true &&
                                strOp.Length > 0)
                            {
                                fd.Statement[j] = new FncDef.StatementDef();
                                fd.Statement[j].Identifier = (j + 1).ToString();
                                fd.Statement[j].Var1 = "parm|" + typeof(System.Int32).ToString() + "|" + 
                                                                    eqPtr.ByConfiguration.ConfigProperty;
                                fd.Statement[j].Operation = strOp;
                                fd.Statement[j].Var2 = "const|" + typeof(System.Int32).ToString() + "|" + 
                                                                    eqPtr.ByConfiguration.ConfigValue;
                                fd.Statement[j].Return = "enum|" + strType + "|" + ((TEquipmentType)iType).ToString();
                                // The same conjunction scheme as the family rule: "else" on the
                                // last listed item, "elseif" before it.
                                fd.Statement[j].Conj = (j == (iListLength - 1)) ? "else" : "elseif";
                            }
                            else
                            {
                                TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                                "TBACnetRule.addEquipmentTypeRule",
                                                "Invalid equipment data.  Type: " + iType.ToString() + 
                                                    " op: " + strOp);
                                return TStatus.DATA_CVT_ERROR;
                            }
                            j += 1;
                        } //foreach

                        //Create Default Rule - should be there
                        if (iDefaultValue != -1)
                        {
                            // The fallback statement only returns the default equipment type, with
                            // HasDefaultValue set.
                            fd.Statement[j] = new FncDef.StatementDef();
                            fd.Statement[j].Identifier = (j + 1).ToString();
                            fd.Statement[j].Return = "enum|" + strType + "|" + 
                                ((TEquipmentType)iDefaultValue).ToString();
                            fd.Statement[j].HasDefaultValue = true;
                        }
                        else 
                        {//this should have been checked
                            TMetadataData.Trace(TMetadataTrace.TraceTypes.Trace, 
                                                        "TBACnetRule.addEquipmentTypeRule",
                                                        "No default equipment type found");
                        }
						
                        // Filed under m_ns with the other device-level rules.
                        if (TMetadataData.RuleRepository.Add(m_ns, fd) != TStatus.OK)
                        {
                            TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                                        "TBACnetRule.addEquipmentTypeRule",
                                                        "Failed to write rule to repository");
                            return TStatus.FAILED;
                        }
                    }
                    else
                    {
                        TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                                        "TBACnetRule.addEquipmentTypeRule",
                                                        "ByConfiguration but no child elements found");
                        return TStatus.DATA_CVT_ERROR;
                    }
                } //eqRule.ByConfiguration != null
            }//if EquipmentTypeAssignementRule != null
            else
            {
                TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                                        "TBACnetRule.addEquipmentTypeRule",
                                        "No equipement rule found");
                return TStatus.DATA_CVT_ERROR;
            }

            return TStatus.OK;
		} //addEquipmentTypeRule(...)

		/// <summary>
		/// Maps a Comparison or Calc operation to the operator token used in FncDef statements. The
		/// words "equal" and "unequal" become "==" and "!=", and "=", "+", "-", "/" and "*" pass
		/// through. Anything else, null included, is traced and returns an empty string, which the
		/// family and equipment builders treat as invalid.
		/// </summary>
		private static string getOperator(string sComparison)
		{
			switch (sComparison)
			{
				case "equal":
					return "==";
				case "unequal":
					return "!=";
                case "=":
                    return "=";
                case "-":
                    return "-";
                case "+":
                    return "+";
                case "/":
                    return "/";
                case "*":
                    return "*";
				default:
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.getOperator",
										"Invalid comparison: " + sComparison);
					break;
			} //switch

			return "";
		} //getOperator

		/// <summary>
		/// Makes sure dtd is in DataTypes and returns its index through iIdx. A newly added type is
		/// also recorded in BACnetXRef. When the definition is already present, iIdx receives the
		/// existing index and BACnetXRef is left untouched.
		/// </summary>
		private static TStatus AddDataType(TBACnetDataType nType, 
												TDataTypeDef dtd, 
												ref int iIdx)
		{
			iIdx = TMetadataData.FindDataType(dtd);
			if (iIdx == -1)
			{//not in the list add it
				TMetadataData.DataTypes.Add(dtd);
				// The second lookup confirms the add and gives the index that the cross reference
				// and the DataTypeIndex rule use.
				if ((iIdx = TMetadataData.FindDataType(dtd)) == - 1)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.AddDataType",
										"Failed to set data type " + 
											nType.ToString() + 
											" in repository");
					return TStatus.FAILED;
				}

				//Add it to my cross reference
				TMetadataData.BACnetXRef.Add(nType, iIdx);
				// Re-checks that the cross-reference entry for nType is present after the add.
				if (TMetadataData.BACnetXRef.ContainsKey(nType) == false)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.AddDataType",
										"Failed to add data type to cross reference:" + nType.ToString());
					return TStatus.FAILED;
				}
			}

			return TStatus.OK;
		} //AddDataType
		#endregion

		#region createPropertiesRules(...)
		/// <summary>
		/// For each DMPropertyDefinition in order: ensures its data type is defined and indexed,
		/// points m_key.Property at the property, writes its constant and parameter rules, adds the
		/// optional sub-rules, then creates and registers the property's TBACnetMetadata.
		/// </summary>
		private TStatus createPropertiesRules()
		{
			TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
				"TBACnetRule.createPropertiesRules", "Begin");
			TDataTypeDef dtDef;
			// Reused across iterations; AddDataType overwrites it for every property before it is
			// stored as DataTypeIndex.
			int iCrossIdx = 0;
			//The property definitions describe the behavior of a property
			foreach (ObjectDefinitionDMDMPropertyDefinition propDef in m_od.DM.DMPropertyDefinitions)
			{
				//Should we store this entry for later reference
				if (createDataType(((TBACnetDataType)(propDef.DataType)), out dtDef) == TStatus.FAILED)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.createPropertiesRules",
										"Failed to create data type: " + 
										  ((TBACnetDataType)(propDef.DataType)).ToString());
					return TStatus.FAILED;
				}

				// createDataType may return a definition already in DataTypes, in which case
				// AddDataType just finds its index.
				if (AddDataType(((TBACnetDataType)(propDef.DataType)), dtDef, ref iCrossIdx) != TStatus.OK)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
						"TBACnetRule.createPropertiesRules",
						"Failed to add data type: " + ((TBACnetDataType)(propDef.DataType)).ToString());
					return TStatus.FAILED;
				}

				//Write out the rules for the property
				m_key.Property = propDef.PropertyID;
				// If any rule in this chain is not added, the rest of this property, its metadata
				// included, is skipped and the loop moves on to the next definition; addRule has
				// already traced the failure.
				if 
				(
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.Description], 
								propDef.Name) &&//Name = Description
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.PropertyIndex], 
								propDef.PropertyID) &&
					addRule("parm",
							AttribNames[(int)TMetadataRequest.Attrib.PropertyIDRule], 
								propDef.PropertyID) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.DataTypeIndex], 
								iCrossIdx) &&//points to a datatype in DataTypeBase
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.GlobalDataType], 
								propDef.DataType) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.SegmentID], 
								propDef.PropertySegment) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.IsArray], 
								propDef.IsArray) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.IsList], 
								propDef.IsList) &&//an array that is relocatable
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.IsReadable], 
								propDef.IsReadable) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.IsWriteable], 
								propDef.IsWriteable) &&
					addRule("const",
							AttribNames[(int)TMetadataRequest.Attrib.RefreshFrequency], 
								propDef.RefreshFrequency) 
						)
				{										
					// Unspecified optional flags become false and an unspecified ArrayLength
					// becomes 0, so these rules exist for every processed property.
					if (addRule("const", AttribNames[(int)TMetadataRequest.Attrib.ForceElementSplit],
							(propDef.ForceElementSplitSpecified == true ? propDef.ForceElementSplit : false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsCommandable],
							(propDef.IsCommandableSpecified == true ? propDef.IsCommandable : false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsFragile],
							(propDef.IsFragileSpecified == true ? propDef.IsFragile: false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsTESUIConfiguration],
							(propDef.IsTESUIConfigurationSpecified == true ? propDef.IsTESUIConfiguration: false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsolatedIO],
							(propDef.IsolatedIOSpecified == true ? propDef.IsolatedIO: false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsVolatile],
							(propDef.IsVolatileSpecified == true ? propDef.IsVolatile: false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsUCMResident], propDef.IsUCMResident) && 
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.ArrayLength],
							(propDef.ArrayLengthSpecified == true ? propDef.ArrayLength: 0)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.IsFalsePositive], propDef.IsFalsePositive) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.ReadOneTime],
							(propDef.ReadOneTimeSpecified == true ? propDef.ReadOneTime: false)) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.UploadLimit], propDef.UploadLimitValues) &&
						addRule("const", AttribNames[(int)TMetadataRequest.Attrib.RequiresCommState], propDef.RequiresCommState)
					)
					{
						// A failed Dimension rule ends the whole pass with FAILED, unlike the
						// chains above.
						if (addDimensionRule(propDef.DimensionRule) != TStatus.OK)
						{
							return TStatus.FAILED;
						}

						// Runs only when both FormatMaskRule and its Format exist; a failed add
						// then returns FAILED.
						if 
						(
							((propDef.FormatMaskRule != null) && (propDef.FormatMaskRule.Format != null)) && 
							(addRule("const", AttribNames[(int)TMetadataRequest.Attrib.FormatMask], propDef.FormatMaskRule.Format) == false)
						)
						{
							return TStatus.FAILED;
						}

                        // The system type taken from the data type's schema sets the operand types
                        // of the exception rule and the return type of virtual rules.
                        System.Type theType = TOPBase.Utility.ConvertToSystemType(dtDef.Schema.DataType);

						// The sub-builders run in this order and stop at the first non-OK result;
						// when one fails, the property keeps the rules written so far but gets no
						// metadata, and the loop continues.
						if
						(
                            ((addExceptionRule(propDef.ExceptionRule, theType) == TStatus.OK) &&
                             (addValidationRule(propDef.ValidationRule) == TStatus.OK) &&
                             (addVirtualRule(propDef.VirtualRule, theType) == TStatus.OK)) &&
                             (addElementsUsedRule(propDef.ElementsUsedRule) == TStatus.OK) &&
							 (addEnumStringRule(propDef.EnumStringRule) == TStatus.OK)
						)
						{
							// Fails only when one of these optional elements is present and adding
							// its parameter rule fails; absent elements are skipped.
							if 
							(
                                 ((propDef.UserDefinedUnitsRule != null) &&
								  (addRule("parm",
										   AttribNames[(int)TMetadataRequest.Attrib.UserDefinedUnits],
										    propDef.UserDefinedUnitsRule.PropertyID)==false)) ||
								((propDef.DynamicNameRule != null) &&
								 (addRule("parm",
										  AttribNames[(int)TMetadataRequest.Attrib.DynamicName],
										  propDef.DynamicNameRule.PropertyID) == false))
							)
							{
								return TStatus.FAILED;
							}

							// Property metadata is keyed by the current m_key.Key, with m_ns
							// passed as the second argument to Set.
							TBACnetMetadata md = new TBACnetMetadata();
							if (md.Set(m_key.Key, m_ns) == TStatus.OK)
							{
								TMetadataData.Metadata.Add(m_key.Key, md);
								// Checks that the entry is actually present after the add before
								// moving to the next property.
								if (TMetadataData.Metadata.ContainsKey(m_key.Key) == false)
								{
								TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
													"TBACnetRule.createPropertiesRules",
													"Failed to added to metadata list");
								return TStatus.FAILED;
								}
							}
							else
							{
								TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
													"TBACnetRule.createPropertiesRules",
													"Failed to init (set) metadata object");
								return TStatus.FAILED;
							}
						} //if
					} //if
				} //if
			}//foreach

			TMetadataData.Trace(TMetadataTrace.TraceTypes.Progress,
			"TBACnetRule.createPropertiesRules", "End: OK");
		// Reached after the last definition, including when some properties were skipped by a
		// failed rule chain.
		return TStatus.OK;
		} //createPropertiesRules();

        #region addDimensionRule(...)
        /// <summary>
        /// Examples: no DimensionRule element gives "const|System.Int32|0"; DynamicPropID -1 with
        /// Dimension 3 gives "const|System.UInt16|3"; DynamicPropID 512 gives the parameter rule
        /// "parm|System.Int32|512".
        /// </summary>
        private TStatus addDimensionRule(ObjectDefinitionDMDMPropertyDefinitionDimensionRule dr)
        {
            TMetadataRequest.Attrib nDim = TMetadataRequest.Attrib.Dimension;

            TStatus nRV = TStatus.OK;
            if (dr != null && dr.DynamicPropID != -1)
            {
                if (this.addRule("parm", AttribNames[(int)nDim], dr.DynamicPropID) == false)
                {
                    nRV = TStatus.FAILED;
                }
            }
            else if (this.addRule("const", AttribNames[(int)nDim], dr == null ? 0 : dr.Dimension) == false)
            {//the dr==null accomodates the old behavior whereby Dimension == 0 indicated static with value: 0
                nRV = TStatus.FAILED;
            }

            return nRV;
        }
        #endregion

        #region addElementsUsedRule(...)
        /// <summary>
        /// An absent element files nothing, and the caller relies on defaults elsewhere; a present
        /// element needs a nonzero Type.
        /// </summary>
        private TStatus addElementsUsedRule(ObjectDefinitionDMDMPropertyDefinitionElementsUsedRule eur)
		{
			//Let the default value handle it
			if (eur != null)
			{
				// Zero is also what an absent Type attribute yields, so the attribute is
				// effectively required.
				if (eur.Type == 0)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
						"TBACnetRule.addElementsUsedRule()",
						"missing type");
					return TStatus.DATA_CVT_ERROR;
				}

                TRule rule = new TRule();
                FncDef fd = new FncDef();
                fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.ElementsUsedRule).ToString();
                fd.Name = fd.Identifier;
                rule.SetFncDef(fd);
                // The Type reference value is stored as a boxed TElementsUsedType.
                rule.SetReferenceValue("Type", (TElementsUsedType)eur.Type);

                if (eur.PropertyID != null)
                {
                    rule.SetReferenceValue("PropertyID", eur.PropertyID);
                }

                // Filed under the property key, m_key.Key.
                return TMetadataData.RuleRepository.Add(m_key.Key, rule);
			}

			return TStatus.OK;
		} //addElementsUsedRule
		
        #endregion

        #region addEnumStringRule(...)
        /// <summary>
        /// When the element is present a rule is filed, even if none of its attributes was
        /// specified; each reference value exists only for a specified attribute.
        /// </summary>
        private TStatus addEnumStringRule(ObjectDefinitionDMDMPropertyDefinitionEnumStringRule esr)
		{
			if (esr == null)
			{
				return TStatus.OK;
			}

            TOPBase.TRule rule = new TOPBase.TRule();
            if (esr.BinaryStateOffTextSpecified == true)
            {
                rule.SetReferenceValue("BinaryStateOffText", esr.BinaryStateOffText);
            }
            if (esr.BinaryStateOnTextSpecified == true)
            {
                rule.SetReferenceValue("BinaryStateOnText", esr.BinaryStateOnText);
            }
            if (esr.SourceStringPropertyIDSpecified == true)
            {
                rule.SetReferenceValue("SourceStringPropertyID", esr.SourceStringPropertyID);
            }
            if (esr.SourceValuePropertyIDSpecified == true)
            {
                rule.SetReferenceValue("SourceValuePropertyID", esr.SourceValuePropertyID);
            }
            if (esr.TypeSpecified == true)
            {
                rule.SetReferenceValue("Type", esr.Type);
            }

            TOPBase.FncDef fd = new FncDef();
            fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.EnumStringRule).ToString();
            fd.Name = fd.Identifier;
            rule.SetFncDef(fd);

            // Filed under the property key.
            return TMetadataData.RuleRepository.Add(m_key.Key, rule);
		} //addEnumStringRule
        #endregion

        #region addExceptionRule(...)
		/// <summary>
		/// Builds an if/elseif chain returning true when the property equals any listed value, then
		/// false. Values 0 and 255 on property "85" with type T give: parm|T|85 == const|T|0 → true
		/// (elseif); == const|T|255 → true (else); then false.
		/// </summary>
		private TStatus addExceptionRule(ObjectDefinitionDMDMPropertyDefinitionExceptionRule[] exRule, System.Type dataType)
		{	
			if (exRule == null || exRule.GetLength(0) == 0)
			{
				return TStatus.OK;
			}

			int iListSize = exRule.GetLength(0);
			FncDef rule = new FncDef();
			rule.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.ExceptionRule).ToString();
			rule.Name = rule.Identifier;
			// One extra slot for the closing statement that returns false.
			rule.Statement = new FncDef.StatementDef[iListSize+1];
            int j = 0;
			foreach (ObjectDefinitionDMDMPropertyDefinitionExceptionRule item in exRule)
			{
				rule.Statement[j] = new FncDef.StatementDef();
				rule.Statement[j].Identifier = (j + 1).ToString();
				// The property under conversion is the left operand of every test.
				rule.Statement[j].Var1 = string.Format("parm|{0}|{1}", dataType.FullName, m_key.Property);
				rule.Statement[j].Operation = "==";
				rule.Statement[j].Var2 = string.Format("const|{0}|{1}", dataType.FullName, item.ExceptionValue);
				rule.Statement[j].Return = "const|System.Boolean|true";
				// "else" marks the last value test and "elseif" the ones before it.
				rule.Statement[j].Conj = (j == iListSize - 1) ? "else" : "elseif";
				j++;
			} //foreach

			rule.Statement[j] = new FncDef.StatementDef();
			rule.Statement[j].Identifier = (j + 1).ToString();
            rule.Statement[j].Return = "const|System.Boolean|false";

			return TMetadataData.RuleRepository.Add(m_key.Key, rule);
		} //addExceptionRule
		#endregion

        #region addValidationRule(...)
		/// <summary>
		/// Builds a three-statement rule that returns "ExceedsLowerLimit", "ExceedsUpperLimit" or
		/// "true" for the property's value.
		/// </summary>
		private TStatus addValidationRule(ObjectDefinitionDMDMPropertyDefinitionValidationRule vRule)
		{
			if (vRule == null)
			{
				return TStatus.OK;
			}

			FncDef rule = new FncDef();
			rule.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.ValidationRule).ToString();
			rule.Name = rule.Identifier;
			// Slot 0 holds the lower test, slot 1 the upper test and slot 2 the closing "true".
			rule.Statement = new FncDef.StatementDef[3];
			//if there is any validation rule there will be less than the higher point and greater than the lower point
			//there *should* be an upper and a lower limit - if both are absent return FALSE
			if (vRule.GreaterThanOrEqualTo != null)
			{
				//we have an absolute GE; check for an absolute LE
				rule.Statement[0] = new FncDef.StatementDef();
				// With constant bounds 0 and 100, a value of -5 matches this lt test and returns
				// ExceedsLowerLimit.
				rule.Statement[0].Identifier = "1";
				rule.Statement[0].Var1 = "parm|" + typeof(double).ToString() + "|" + m_key.Property;
				rule.Statement[0].Operation = "lt";
                rule.Statement[0].Var2 = "const|" + typeof(double).ToString() + "|" + vRule.GreaterThanOrEqualTo; 
                rule.Statement[0].Return = "const|System.String|ExceedsLowerLimit";
				rule.Statement[0].Conj = "elseif";

				rule.Statement[1] = new FncDef.StatementDef();
				// A value of 150 with the same bounds fails the lower test and matches this gt
				// test, returning ExceedsUpperLimit.
				rule.Statement[1].Identifier = "2";
				rule.Statement[1].Var1 = "parm|" + typeof(double).ToString() + "|" + m_key.Property;
				rule.Statement[1].Operation = "gt";
                rule.Statement[1].Var2 = "const|" + typeof(double).ToString() + "|" + vRule.LessThanOrEqualTo; 
                rule.Statement[1].Return = "const|System.String|ExceedsUpperLimit";
				rule.Statement[1].Conj = "else";
			} //if
			else if (vRule.GreaterThanPropertyID != null)
			{
				//we have a property GE check for a property LE
				rule.Statement[0] = new FncDef.StatementDef();
				rule.Statement[0].Identifier = "1";
				rule.Statement[0].Var1 = "parm|" + typeof(double).ToString() + "|" + m_key.Property;
				// The property-bounded form uses lteq and gteq, so a value equal to the referenced
				// property already reports the limit as exceeded.
				rule.Statement[0].Operation = "lteq";
                rule.Statement[0].Var2 = "parm|" + typeof(double).ToString() + "|" + vRule.GreaterThanPropertyID; 
                rule.Statement[0].Return = "const|System.String|ExceedsLowerLimit";
				rule.Statement[0].Conj = "elseif";

				rule.Statement[1] = new FncDef.StatementDef();
				rule.Statement[1].Identifier = "2";
				rule.Statement[1].Var1 = "parm|" + typeof(double).ToString() + "|" + m_key.Property;
				rule.Statement[1].Operation = "gteq";
                rule.Statement[1].Var2 = "parm|" + typeof(double).ToString() + "|" + vRule.LessThanPropertyID; 
                rule.Statement[1].Return = "const|System.String|ExceedsUpperLimit";
				rule.Statement[1].Conj = "else";
			} //else if

			if (rule.Statement[0] != null)
			{
				// The closing statement has no Identifier or operands and returns the string
				// "true" when neither limit test matched.
				rule.Statement[2] = new FncDef.StatementDef();
                rule.Statement[2].Return = "const|System.String|true";

				return TMetadataData.RuleRepository.Add(m_key.Key, rule);
			}

			return TStatus.OK;
		} //addValidationRule
        #endregion

        #region addVirtualRule(...)
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToInt32(System.String)")]
		private TStatus addVirtualRule(ObjectDefinitionDMDMPropertyDefinitionVirtualRule vRule, System.Type nDataType)
		{
			if (vRule == null)
			{
				return TStatus.OK;
			}

			// int.Parse throws on non-numeric text; Process catches the exception and reports
			// DATA_CVT_ERROR.
			int iVirtualType = int.Parse(vRule.VirtualType);
			addRule("const", AttribNames[(int)TMetadataRequest.Attrib.VirtualType], iVirtualType);
			
			TVirtualType vType = (TVirtualType)iVirtualType;
			switch (vType)
			{
				// Stores the choice name and one "Choice<Value>" key per condition; a Condition
				// with Value 2 and ReferenceProperty "310" gives "Choice2" → "310".
				case TVirtualType.AppChoice:
                    if (vRule.AppChoiceName != null)
                    {
                        FncDef fd = new FncDef();
                        fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
                        fd.Name = fd.Identifier;
                        TRule rule = new TRule();
                        rule.SetFncDef(fd);
                        rule.SetReferenceValue("VirtualType", vType);
                        rule.SetReferenceValue("AppChoiceName", vRule.AppChoiceName);

						if (vRule.Condition != null)
						{
							int iCondLength = vRule.Condition.GetLength(0);
							for (int i = 0; i < iCondLength; i++)
							{
                                rule.SetReferenceValue("Choice" + vRule.Condition[i].Value, vRule.Condition[i].ReferenceProperty);
							} //for
						} //if

                        return TMetadataData.RuleRepository.Add(m_key.Key, rule);
                    } //if
                    else
                    {
                        TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                            "TBACnetRule.addVirtualRule()",
                            "SourcePropertyId == null");
                        return TStatus.FAILED;
                    }
				// Calculation rules are built as FncDef statement chains in addVirtualCalcRule.
				case TVirtualType.Calculation:
					return addVirtualCalcRule(vRule, nDataType);
				case TVirtualType.CombinedString:
                    if (vRule.SourcePropertyID != null)
                    {
                        FncDef fd = new FncDef();
                        fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
                        fd.Name = fd.Identifier;
                        TRule rule = new TRule();
                        rule.SetFncDef(fd);
                        rule.SetReferenceValue("VirtualType", vType);
                        // SourcePropertyID is stored as a parsed int, and PartPath as given,
                        // possibly null.
                        rule.SetReferenceValue("SourcePropertyID", int.Parse(vRule.SourcePropertyID));
                        rule.SetReferenceValue("PartPath", vRule.PartPath);

						return TMetadataData.RuleRepository.Add(m_key.Key, rule);
                    } //if
                    else
                    {
                        TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                            "TBACnetRule.addVirtualRule()",
                            "SourcePropertyId == null");
                        return TStatus.FAILED;
                    }
				// Condition rules map the source value to a result in addVirtualConditionRule.
				case TVirtualType.Condition:
					return addVirtualConditionRule(vRule, nDataType);
				case TVirtualType.SingleSource:
                    if (vRule.SourcePropertyID != null)
                    {
                        FncDef fd = new FncDef();
                        fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
                        fd.Name = fd.Identifier;
                        TRule rule = new TRule();
                        rule.SetFncDef(fd);
                        rule.SetReferenceValue("VirtualType", vType);
                        // SingleSource rules hold only the type and the parsed source property.
                        rule.SetReferenceValue("SourcePropertyID", int.Parse(vRule.SourcePropertyID));
						return TMetadataData.RuleRepository.Add(m_key.Key, rule);
                    } //if
                    else
                    {
                        TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
                            "TBACnetRule.addVirtualRule()",
                            "SourcePropertyId == null");
                        return TStatus.FAILED;
                    }
                case TVirtualType.Cast:
					return addVirtualCastRule(vRule);
                // These types need no rule beyond the VirtualType constant already written.
                case TVirtualType.Constant:
				case TVirtualType.CurrentDate:
				case TVirtualType.CurrentTime:
					return TStatus.OK;
				default:
					return TStatus.OK;
			} //switch
		} //addVirtualRule
		#endregion

        #region addVirtualCalcRule(...)
		/// <summary>
		/// Builds one statement per Calc element that updates a running value named
		/// "ref|System.Double|&lt;property&gt;". Calc [= 100], [+ 101], [* 102 index 2] gives: ref
		/// = parm|System.Double|100; ref + parm|System.Double|101; ref * parm|System.Double|102.2.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToInt32(System.String)")]
		private TStatus addVirtualCalcRule(ObjectDefinitionDMDMPropertyDefinitionVirtualRule vRule, System.Type nDataType)
		{
			if (vRule.Calc != null &&
				vRule.Calc.GetLength(0) > 0)
			{
				FncDef fd = new FncDef();
				fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
				fd.Name = fd.Identifier;
				// The return type is the property's own system type, while the operands are typed
				// System.Double.
				fd.ReturnType = nDataType.ToString();
				//Note the first reference is special
				string var1 = "ref|" + typeof(double).ToString() + "|" + m_key.Property;
				fd.Statement = new FncDef.StatementDef[vRule.Calc.GetLength(0)];
				int iLength = vRule.Calc.GetLength(0);
				string strEqual = "=";
				for (int i = 0; i < iLength; i++)
				{
					fd.Statement[i] = new FncDef.StatementDef();
					fd.Statement[i].Identifier = (i + 1).ToString();
					// The ordinal comparison matches only the exact text "=", which loads the
					// running value instead of combining into it.
					if (String.CompareOrdinal(vRule.Calc[i].Operation, strEqual)==0)
					{
						fd.Statement[i].Var1 = var1;
						fd.Statement[i].Operation = "=";
						fd.Statement[i].Var2 = createRuleParm(typeof(double).ToString(),
																vRule.Calc[i].PropertyID,
																vRule.Calc[i].PropertyIndex);
						var1 = fd.Statement[i].Var1;
					}
					else
					{
						fd.Statement[i].Var1 = var1;
						// Other operations pass through getOperator, so "+", "-", "*" and "/" are
						// kept as they are.
						fd.Statement[i].Operation = getOperator(vRule.Calc[i].Operation);
						fd.Statement[i].Var2 = createRuleParm(typeof(double).ToString(),
																vRule.Calc[i].PropertyID,
																vRule.Calc[i].PropertyIndex);
					}
				}

				// Filed under the property key; a missing or empty Calc list instead returns
				// DATA_CVT_ERROR.
				return TMetadataData.RuleRepository.Add(m_key.Key, fd);
			}

			TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
								"TBACnetRule.addVirtualCalcRule()",
								"Calc object = null");
			return TStatus.DATA_CVT_ERROR;
		} //addVirtualCalcRule
		#endregion

        #region addVirtualConditionRule(...)
		/// <summary>
		/// Builds one equality statement per Condition comparing the source property with Value and
		/// returning either ReferenceProperty or HardValue; the conditions are evaluated in
		/// document order.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToInt32(System.String)")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="prop")]
		private TStatus addVirtualConditionRule(ObjectDefinitionDMDMPropertyDefinitionVirtualRule vRule, System.Type nDataType)
		{
			if (vRule.Condition != null)
			{
				// The source reference carries SourceIndex as a ".n" suffix when it is greater
				// than 0.
				string var1 = createRuleParm(typeof(double).ToString(),
										      vRule.SourcePropertyID,
										      vRule.SourceIndex);
				int iListLength = vRule.Condition.GetLength(0);
				FncDef fd = new FncDef();
				fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
				fd.Name = fd.Identifier;
				fd.ReturnType = nDataType.ToString();
				fd.Statement = new FncDef.StatementDef[iListLength];

				for (int i = 0; i < iListLength; i++)
				{
                    fd.Statement[i] = new FncDef.StatementDef();
					fd.Statement[i].Identifier = (i + 1).ToString();
					fd.Statement[i].Var1 = var1;
					fd.Statement[i].Operation = "==";
                    fd.Statement[i].Var2 = "const|" + typeof(double).ToString() + "|" + vRule.Condition[i].Value;

                    // A non-empty ReferenceProperty takes precedence over HardValue and is
                    // returned as a parm reference with no index.
                    if (vRule.Condition[i].ReferenceProperty != null &&
                        vRule.Condition[i].ReferenceProperty.Length > 0)
                    {
                        fd.Statement[i].Return = createRuleParm(typeof(double).ToString(),
                                                                vRule.Condition[i].ReferenceProperty, 0);
                    }
                    else
                    {
                        fd.Statement[i].Return = "const|" + typeof(double).ToString() + "|" + vRule.Condition[i].HardValue;
                    }

                    // With three conditions the conjunctions are elseif, else and none, so the
                    // last statement has no conjunction.
                    if (i < (iListLength - 1))
					{
                        fd.Statement[i].Conj = (i < (iListLength - 2)) ? "elseif" : "else";
					}
				} //for

				return TMetadataData.RuleRepository.Add(m_key.Key, fd);
			} //if
			else
			{
				TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
									"TBACnetRule.addVirtualConditionRule",
									"Condition object == null");
				return TStatus.FAILED;
			}
		} //addVirtualConditionRule
		#endregion

        #region addVirtualCastRule(...)
		/// <summary>
		/// Builds a bool-returning chain from Condition elements: each non-default condition tests
		/// the source property, or its own ReferenceProperty when there is no source, and returns
		/// its TruthValue; a closing statement returns the default condition's TruthValue.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToInt32(System.String)")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="prop")]
		private TStatus addVirtualCastRule(ObjectDefinitionDMDMPropertyDefinitionVirtualRule vRule)
		{
			if (vRule.Condition != null)
			{
				string var1 = null;
				// Without SourcePropertyID, var1 stays null and each condition tests its
				// ReferenceProperty instead.
				if (vRule.SourcePropertyID != null)
				{
					var1 = createRuleParm(typeof(double).ToString(),
										  vRule.SourcePropertyID,
										  vRule.SourceIndex);
				}

				int iDefault = -1;
				int iListLength = vRule.Condition.Length;
				int iRangeCount = 0;
				for (int jjj = 0; jjj < iListLength; jjj ++)
				{
					// No break, so the last condition with IsDefault present becomes the default.
					if (vRule.Condition[jjj].IsDefaultSpecified)
					{
						iDefault = jjj;
					}

					if (vRule.Condition[jjj].RangeEndValue != null || vRule.Condition[jjj].RangeEndPropertyID != null)
					{
						iRangeCount++;
					}

				} //for

				// A Cast rule without a default condition is rejected.
				if (iDefault == -1)
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.addVirtualCastRule()",
										"No default value found");
					return TStatus.FAILED;
				}

				FncDef fd = new FncDef();
				fd.Identifier = ((TMetadataRequest.Attrib)TMetadataRequest.Attrib.VirtualRule).ToString();
				fd.Name = fd.Identifier;
				// Sized with room for the extra lt statements that range conditions add.
				fd.Statement = new FncDef.StatementDef[iListLength + iRangeCount];
				int iSecondStatement = 0;

				int lll;
				for (lll = 0; lll < iListLength; lll ++)
				{
					// Checked for every condition, the default one included, before any statement
					// is built for it.
					if (vRule.Condition[lll].TruthValue == null)
					{
						TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
											"TBACnetRule.addVirtualCastRule()",
											"TruthValue == null");
						return TStatus.FAILED;
					}

					// The default condition produces no test of its own; it only supplies the
					// closing statement.
					if (lll != iDefault)
					{
						fd.Statement[iSecondStatement] = new FncDef.StatementDef();
						fd.Statement[iSecondStatement].Identifier = (iSecondStatement + 1).ToString();
						if (var1 != null)
						{
							fd.Statement[iSecondStatement].Var1 = var1;
							if (vRule.Condition[lll].Value != null)
							{
								// Source "200" with Value 1 and TruthValue "1" gives
								// parm|System.Double|200 == const|System.Double|1 returning
								// const|System.Boolean|true.
								fd.Statement[iSecondStatement].Operation = "==";
								fd.Statement[iSecondStatement].Var2 = "const|" + typeof(double).ToString() + 
																	  "|" + vRule.Condition[lll].Value;
								fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
																		(vRule.Condition[lll].TruthValue.Equals("1") == true ? "true" : "false");
							}
							else if (vRule.Condition[lll].RangeStartValue != null)
							{
								fd.Statement[iSecondStatement].Operation = "gt";
								fd.Statement[iSecondStatement].Var2 = "const|" + typeof(double).ToString() + 
																	  "|" + vRule.Condition[lll].RangeStartValue;
								if (vRule.Condition[lll].RangeEndValue == null)
								{
									fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
																		 (vRule.Condition[lll].TruthValue.Equals("1") == true ? "true" : "false");
								}
								else
								{
									// A range becomes two statements joined with "and": gt on the
									// start and then lt on the end.
									fd.Statement[iSecondStatement].Conj = "and";
									iSecondStatement++;
									fd.Statement[iSecondStatement] = new FncDef.StatementDef();
									fd.Statement[iSecondStatement].Identifier = (iSecondStatement + 1).ToString();
									fd.Statement[iSecondStatement].Var1 = var1;
									fd.Statement[iSecondStatement].Operation = "lt";
									fd.Statement[iSecondStatement].Var2 = "const|" + typeof(double).ToString() +
										                                "|" + vRule.Condition[lll].RangeEndValue;
									fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
										                                    (vRule.Condition[lll].TruthValue.Equals("1") == true ? "true" : "false");
								}
							}
							else if (vRule.Condition[lll].RangeStartPropertyID != null)
							{
								fd.Statement[iSecondStatement].Operation = "gt";
								fd.Statement[iSecondStatement].Var2 = string.Format("parm|{0}|{1}",
																				   typeof(double).ToString(),
																				   vRule.Condition[lll].RangeStartPropertyID); 
								if (vRule.Condition[lll].RangeEndPropertyID == null)
								{
									fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
																		 (vRule.Condition[lll].TruthValue.Equals("1") == true ? "true" : "false");
								}
								else
								{
									fd.Statement[iSecondStatement].Conj = "and";
									iSecondStatement++;
									fd.Statement[iSecondStatement] = new FncDef.StatementDef();
									fd.Statement[iSecondStatement].Identifier = (iSecondStatement + 1).ToString();
									fd.Statement[iSecondStatement].Var1 = var1;
									fd.Statement[iSecondStatement].Operation = "lt";
									fd.Statement[iSecondStatement].Var2 = "parm|" + typeof(double).ToString() +
																		 "|" + vRule.Condition[lll].RangeEndPropertyID;
									fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
																		    (vRule.Condition[lll].TruthValue.Equals("1") == true ? "true" : "false");
								}
							}
						}
						else
						{
							if (vRule.Condition[lll].ReferenceProperty != null)
							{
								// Index -1 is not greater than 0, so the reference gets no suffix.
								fd.Statement[iSecondStatement].Var1 = createRuleParm(typeof(double).ToString(),
																						vRule.Condition[lll].ReferenceProperty,
                                                                                        -1);
								fd.Statement[iSecondStatement].Operation = "eq";
								fd.Statement[iSecondStatement].Var2 = string.Format("const|{0}|{1}", 
                                                                                    typeof(double).ToString(), 
                                                                                    vRule.Condition[lll].Value);
								fd.Statement[iSecondStatement].Return = string.Format("const|{0}|{1}", 
                                                                                    typeof(bool).ToString(),
																					(vRule.Condition[lll].TruthValue.Equals("1")==true? "true" : "false"));
							}
						}
						
						// "else" only when this condition is the last in the list, otherwise
						// "elseif".
						fd.Statement[iSecondStatement].Conj = (lll == iListLength - 1) ? "else" : "elseif";
						iSecondStatement++; 
					}
				} //for

				// The closing statement has no operands and returns the default condition's truth
				// value.
				fd.Statement[iSecondStatement] = new FncDef.StatementDef();
				fd.Statement[iSecondStatement].Identifier = (iSecondStatement + 1).ToString();
                
                
				fd.Statement[iSecondStatement].Return = "const|" + typeof(bool).ToString() + "|" +
					                                   (vRule.Condition[iDefault].TruthValue.Equals("1") == true ? "true" : "false");

				return TMetadataData.RuleRepository.Add(m_key.Key, fd);
			}

			TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
								"TBACnetRule.addVirtualCastRule",
								"Condition object == null");
			return TStatus.FAILED;
		} //addVirtualCastRule
		#endregion

        #region createRuleParam
        //New method to construct a TVariant var statement that is backwards compatible.
        //When the PropertyIndex is greater than 0 it will add the extended syntax
        private static string createRuleParm(string type, string prop, int index)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("parm|");
            sb.Append(type);
            sb.Append("|");
            sb.Append(prop);
            
            // Only a positive index adds the suffix: ("System.Double", "120", 2) gives
            // "parm|System.Double|120.2", while index 0 or -1 gives "parm|System.Double|120".
            if (index > 0)
            {
                sb.Append(".");
                sb.Append(index);
            }

            return sb.ToString();
        }
        #endregion 
		#endregion

		#region create data types
		/// <summary>
		/// Looks up a type by its TBACnetDataType name and builds it when missing; a newly built
		/// type is added to DataTypes but not to BACnetXRef; returns null when it cannot be built.
		/// </summary>
		private TDataTypeDef GetDataType(TBACnetDataType nType)
		{
			int iIndex = TMetadataData.FindDataTypeByName(nType.ToString());
			TDataTypeDef dt = null;
			if (iIndex == -1)
			{
				if (createDataType(nType, out dt) == TStatus.OK)
				{
					TMetadataData.DataTypes.Add(dt);
				}
				else
				{
					TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
										"TBACnetRule.GetDataType()",
										"Failed to create " + nType.ToString() + " data type");
				}
			}
			else
			{
				dt = TMetadataData.DataTypes[iIndex];
			}

			return dt;
		} //GetDataType

		/// <summary>
		/// Returns the definition already in DataTypes when its name is found, so each type is
		/// built once; otherwise it builds one from the switch. Composite types fetch their parts
		/// through GetDataType, which can add those parts to DataTypes as a side effect; this
		/// method does not add the result itself.
		/// </summary>
		private TStatus createDataType(TBACnetDataType nBACnetType, out TDataTypeDef data)
		{
			TStatus nRV = TStatus.OK;
			data = null;
			
			int iIndex = TMetadataData.FindDataTypeByName(nBACnetType.ToString());
			if (iIndex != -1)
			{
				data = TMetadataData.DataTypes[iIndex];
				return nRV;
			}

			switch (nBACnetType)
			{
				case TBACnetDataType.BACnetNull:
					// BACnetNull uses the two-argument constructor, without the extra arguments
					// the other simple types pass.
					data = new TDataTypeDef(TDataType.NULL, nBACnetType.ToString());
					break;
				case TBACnetDataType.BACnetBoolean:
					data = new TDataTypeDef(TDataType.TBOOLEAN, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetUnsigned:
					data = new TDataTypeDef(TDataType.TUNSIGNED, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetSigned:
					data = new TDataTypeDef(TDataType.TINT, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetReal:
					data = new TDataTypeDef(TDataType.TREAL, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetDouble:
					data = new TDataTypeDef(TDataType.TDOUBLE, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetOctetString:
					data = new TDataTypeDef(TDataType.TOCTETSTRING, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetString:
					data = new TDataTypeDef(TDataType.TSTRING, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetBitstring:
				// These flag types all share the bitstring representation.
				case TBACnetDataType.BACnetLimitEnableFlags:
				case TBACnetDataType.BACnetSV2Flags:
				case TBACnetDataType.BACnetStatusFlags:
					data = new TDataTypeDef(TDataType.TBITSTRING, nBACnetType.ToString(), 0, nBACnetType);
					break;
				// All enumeration-like types are represented as unsigned integers.
				case TBACnetDataType.BACnetEnumeration:
				case TBACnetDataType.BACnetBinaryPV:
				case TBACnetDataType.BACnetPolarity:
				case TBACnetDataType.BACnetActionOnStartup:
				case TBACnetDataType.BACnetLoopControlType:
				case TBACnetDataType.BACnetEventState:
				case TBACnetDataType.BACnetEventType:
				case TBACnetDataType.BACnetReliability:
				case TBACnetDataType.BACnetEngineeringUnits:
				case TBACnetDataType.BACnetMessagePriority:
				case TBACnetDataType.BACnetCommunicationStates:
				case TBACnetDataType.BACnetDiagnosticCode:
				case TBACnetDataType.BACnetSummaryListType:
				case TBACnetDataType.BACnetDiagnosticState:
				case TBACnetDataType.BACnetEnrollListType:
				case TBACnetDataType.BACnetOverrideType:
				case TBACnetDataType.BACnetCountryCode:
				case TBACnetDataType.BACnetModemType:
				case TBACnetDataType.BACnetActivity:
				case TBACnetDataType.BACnetAPDUSize:
				case TBACnetDataType.BACnetVAVPosState:
				case TBACnetDataType.BACnetPairNumber:
				case TBACnetDataType.BACnetSiteNumber:
				case TBACnetDataType.BACnetIPConfigurationType:
				case TBACnetDataType.BACnetEchoBacAction:
				case TBACnetDataType.BACnetChannelValue:
					data = new TDataTypeDef(TDataType.TUNSIGNED, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetDate:
					data = new TDataTypeDef(TDataType.TDATE, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetTime:
					data = new TDataTypeDef(TDataType.TTIME, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetObjectIdentifier:
					data = new TDataTypeDef(TDataType.TOBJECTID, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetDateTime:
					data = new TDataTypeDef(TDataType.TDATETIME, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetObjectReference:
					data = new TDataTypeDef(TDataType.TOBJECTREFERENCE, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetReferencePoint:
					{
						// A three-field structure: object id, property id and property index.
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[3] {new TDataTypeSchema(TDataType.TOBJECTID, 
																					 "Object"), 
																		new TDataTypeSchema(TDataType.TUNSIGNED, 
																					 "PropertyID"),
																		new TDataTypeSchema(TDataType.TUNSIGNED, 
																					 "PropertyIndex")};
						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetSessionObject:
					data = new TDataTypeDef(TDataType.TSESSIONID, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetPropertyReference:
					data = new TDataTypeDef(TDataType.TPROPERTYREFERENCE, nBACnetType.ToString(), 0, nBACnetType);
					break;
				// Composite cases that depend on another type set FAILED first and reset it to OK
				// only when the dependency is available.
				case TBACnetDataType.BACnetOptimalStartReference:
					{
						nRV = TStatus.FAILED;
						if (GetDataType(TBACnetDataType.BACnetPropertyReference) != null)
						{
							IDataTypeSchema[] propertySchema = new IDataTypeSchema[4] {
																	new TDataTypeSchema(TDataType.TPROPERTYREFERENCE, "PropertyReference"),
																	new TDataTypeSchema(TDataType.TINT, "StartAdvance"),
																	new TDataTypeSchema(TDataType.TINT, "StopDelay"),
																	TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																									   "MemberFlags",
																									   16,
																									   TBACnetDataType.NO_TYPE)};
							data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetLimitClass:
					{
						IDataTypeSchema[] propertySchema = new IDataTypeSchema[4] {
																	new TDataTypeSchema(TDataType.TREAL, "Limit"),
																	new TDataTypeSchema(TDataType.TUNSIGNED, "EntryClass"),
																	new TDataTypeSchema(TDataType.TOBJECTID, "ExpandedMessage"),
																	new TDataTypeSchema(TDataType.TUNSIGNED, "ExitClass")};
						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetDaterange:
					{
						IDataTypeSchema[] schema = new IDataTypeSchema[2] {new TDataTypeSchema(TDataType.TDATE, "BeginDate"), 
																new TDataTypeSchema(TDataType.TDATE, "EndDate")};
						data = new TDataTypeDef(schema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetDimensionInfo:
					{
						// The five numeric and unit fields are wrapped as one nested DimensionInfo
						// schema beside UnitsConfiguration.
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[5]{
																		new TDataTypeSchema(TDataType.TREAL, "Multiplier"), 
																		new TDataTypeSchema(TDataType.TREAL,  "Offset"), 
																		new TDataTypeSchema(typeof(TEngineeringUnits), 
																					 "Units"),
																		new TDataTypeSchema(TDataType.TSHORT, 
																					 "FormatWidth"),
																		new TDataTypeSchema(TDataType.TSHORT, 
																					 "FormatPrecision")
																		};
						IDataTypeSchema dimensionInfo = 
							TDataTypeSchema.MakeDataTypeSchema(propertySchema, 
														  "DimensionInfo", 12, TBACnetDataType.NO_TYPE);
						propertySchema = new IDataTypeSchema[2] { 
															 TDataTypeSchema.MakeDataTypeSchema(typeof(TUnitCategory),
															                               "UnitsConfiguration"),
															 dimensionInfo};
						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetDatetimeRange:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef dateRrangeType =
							GetDataType(TBACnetDataType.BACnetDaterange);
						TDataTypeDef calendarReferenceType =
							GetDataType(TBACnetDataType.BACnetObjectIdentifier);

						IDataTypeSchema[] propertySchema = new IDataTypeSchema[2] { dateRrangeType.Schema.CopySchema("DateRange"), 
																   calendarReferenceType.Schema.CopySchema("CalendarReference")};
						TDataTypeChoiceSchema periodSchema = new TDataTypeChoiceSchema(propertySchema, "Period");
						periodSchema.DefaultChoice = propertySchema[0].Name;
						TDataTypeDef eventTransitionType = 
							GetDataType(TBACnetDataType.BACnetTimeValue);

						if (dateRrangeType != null && 
							calendarReferenceType != null &&
							eventTransitionType != null)
						{
							propertySchema = new IDataTypeSchema[3] {
																periodSchema, 
																TDataTypeSchema.MakeDataTypeSchema(eventTransitionType.Schema, "EventList", 
																			   -1,
																			   TBACnetDataType.BACnetTimeValue),
																new TDataTypeSchema(TDataType.TUINT, "EventPriority")
																};
							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);					
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetTimeValue:
					{
						IDataTypeSchema[] propertySchema = 
							new IDataTypeSchema[4] {
										new TDataTypeSchema(TDataType.TREAL, "AnalogValue"),
										new TDataTypeSchema(TDataType.TUNSIGNED, "LimitTime"),
										new TDataTypeSchema(TDataType.TUNSIGNED, "Duration"),
										new TDataTypeSchema(TDataType.NULL, "Null")};
						
						// A choice schema whose DefaultChoice names one member, here "Null".
						TDataTypeChoiceSchema valueType = new TDataTypeChoiceSchema(propertySchema, "Value");
						valueType.DefaultChoice = "Null";
						propertySchema = new IDataTypeSchema[3] {
															valueType, 
															new TDataTypeSchema(TDataType.TTIME, "Time"),
															new TDataTypeSchema(typeof(TSummitTodEventType), 
																		 "EventType")
															};

						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
						nRV = TStatus.OK; 
					}
					break;
				case TBACnetDataType.BACnetModemConfiguration:
					{
						nRV = TStatus.FAILED;
						IDataTypeSchema[] schema = new IDataTypeSchema[5] 
							{
								new TDataTypeSchema(TDataType.TOBJECTID, "Device"), 
								new TDataTypeSchema(TDataType.TSTRING, "PhoneNumber"), 
								new TDataTypeSchema(typeof(SummitModemProtocol), "Protocol"), 
								new TDataTypeSchema(TDataType.TBOOLEAN, "UsePredialSequence"), 
								new TDataTypeSchema(TDataType.TBOOLEAN, "UsePostdialSequence")
							};
						data = new TDataTypeDef(schema, nBACnetType.ToString(), 0, nBACnetType);
						nRV = TStatus.OK; 
					}
					break;
				case TBACnetDataType.BACnetLSP_Process:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef statusDef = GetDataType(TBACnetDataType.BACnetVTSession);
						
						if (statusDef != null)
						{
							IDataTypeSchema datumSchema = new TDataTypeChoiceSchema(new IDataTypeSchema[]{ 
																     TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																								   "Status", 
																								   2, 
																								   TBACnetDataType.NO_TYPE),
																	new TDataTypeSchema(TDataType.TBOOLEAN, "Boolean"),
																	new TDataTypeSchema(TDataType.TREAL, "Real"),
																	new TDataTypeSchema(TDataType.TUNSIGNED, "Enum"),
																	new TDataTypeSchema(TDataType.TUNSIGNED, "Unsigned"),
																	new TDataTypeSchema(TDataType.TINT, "Signed"),
																	TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																								"Bitstring", 
																								-1,
																								TBACnetDataType.NO_TYPE),
																	new TDataTypeSchema(TDataType.NULL, "Null"),
																	statusDef.Schema.CopySchema("Error"),
																	new TDataTypeSchema(TDataType.TREAL, "TimeChange")}, "LogDatum");
							datumSchema.DefaultChoice = "Null";

							TDataTypeDef timestampDef = 
								GetDataType(TBACnetDataType.BACnetDateTime);

							TDataTypeDef statusFlagsDef = 
								GetDataType(TBACnetDataType.BACnetStatusFlags);

							if (timestampDef != null && statusFlagsDef != null)
							{
								IDataTypeSchema[] propertySchema = 
									new IDataTypeSchema[3] {
											new TDataTypeSchema(timestampDef.Schema, "Timestamp"),
											new TDataTypeSchema(statusFlagsDef.Schema, "StatusFlags"),
											datumSchema};
								data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
								nRV = TStatus.OK; 
							}
						}
					}
					break;
				case TBACnetDataType.BACnetWeekNDay:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef dateRangeType =
							GetDataType(TBACnetDataType.BACnetDaterange);

						if (dateRangeType != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[3] {
															TDataTypeSchema.MakeDataTypeSchema(TDataType.TDATE, 
																						 "Date"),
															dateRangeType.Schema.CopySchema("DateRange"), 
															TDataTypeSchema.MakeDataTypeSchema(TDataType.TOCTETSTRING,
																						 "WeekNDay",
																						 3,
																						 TBACnetDataType.NO_TYPE)};
								

							IDataTypeSchema schema = new TDataTypeChoiceSchema(propertySchema, 
															  nBACnetType.ToString());
							schema.DefaultChoice = "DateRange";
							data = new TDataTypeDef(schema, nBACnetType.ToString(), 0, nBACnetType);
	                        nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetTimeStamp:
					{
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[3]{
															new TDataTypeSchema(TDataType.TTIME, "Time"),
															new TDataTypeSchema(TDataType.TUNSIGNED, "SequenceNumber"),
                                                            new TDataTypeSchema(TDataType.TDATETIME, "DateTime")
		                                                                    };

						IDataTypeSchema schema = new TDataTypeChoiceSchema(propertySchema, 
														  nBACnetType.ToString());
						schema.DefaultChoice = "DateTime";
						data = new TDataTypeDef(schema, nBACnetType.ToString(), 0, nBACnetType);
						nRV = TStatus.OK; 
					}
					break;
				case TBACnetDataType.ANY:
					{
						// A choice over the primitive types, named AnyPrimitive, whose default
						// choice is "Null".
						IDataTypeSchema schema =
							new TDataTypeChoiceSchema(new IDataTypeSchema[] { 
															new TDataTypeSchema(TDataType.NULL, "Null"), 
															new TDataTypeSchema(TDataType.TBOOLEAN, "Boolean"),
															new TDataTypeSchema(TDataType.TUNSIGNED, "Unsigned"),
															new TDataTypeSchema(TDataType.TINT, "Signed"),
															new TDataTypeSchema(TDataType.TREAL, "Real"),
															new TDataTypeSchema(TDataType.TDOUBLE, "Double"),
															new TDataTypeSchema(TDataType.TOCTETSTRING, "OctetString"),
                                                            new TDataTypeSchema(TDataType.TSTRING, "String"),
															new TDataTypeSchema(TDataType.TBITSTRING, "Bitstring"),
															new TDataTypeSchema(typeof(TDataType), "Enum"),
															new TDataTypeSchema(TDataType.TDATE, "Date"),
                                                            new TDataTypeSchema(TDataType.TTIME, "Time"),
															new TDataTypeSchema(TDataType.TOBJECTID, "ObjectId")}, 
																			"AnyPrimitive");
						schema.DefaultChoice = "Null";
						data = new TDataTypeDef(schema, nBACnetType.ToString(), 0, nBACnetType);
						nRV = TStatus.OK; 
						break;
					}
				case TBACnetDataType.BACnetSequenceDef:
					{
						nRV = TStatus.FAILED;
						// The sequence definition pairs a time with a copy of the ANY choice named
						// "Value".
						TDataTypeDef anyDef = GetDataType(TBACnetDataType.ANY);
						if (anyDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2]{
																	new TDataTypeSchema(TDataType.TTIME, "Time"), 
																	anyDef.Schema.CopySchema("Value")};
	
							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetSpecialEvent:
					{
						nRV = TStatus.FAILED;
						// Both the calendar-entry and the sequence-definition types must be
						// obtainable before the special event type is built.
						TDataTypeDef calendarEntryType = GetDataType(TBACnetDataType.BACnetWeekNDay);
						TDataTypeDef sequenceDefType = GetDataType(TBACnetDataType.BACnetSequenceDef);

						if (calendarEntryType != null && sequenceDefType != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2] {
															calendarEntryType.Schema.CopySchema("CalendarEntry"),
															new TDataTypeSchema(TDataType.TOBJECTID, "CalendarReference")};
							IDataTypeSchema periodSchema = new TDataTypeChoiceSchema(propertySchema, "Period");
							periodSchema.DefaultChoice = "CalendarReference";
							propertySchema = new IDataTypeSchema[3] {
															periodSchema,
															TDataTypeSchema.MakeDataTypeSchema(sequenceDefType.Schema, "EventList", -1,
																						 TBACnetDataType.BACnetSequenceDef),
															new TDataTypeSchema(TDataType.TUNSIGNED, "EventPriority")};
							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetListOfTypeOut2:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef timeSequenceDataDef =
							GetDataType(TBACnetDataType.BACnetSequenceDef);
						
						if (timeSequenceDataDef != null)
						{
							// Reuses the SequenceDef schema with the five-argument constructor
							// rather than defining new fields.
							data = new TDataTypeDef(timeSequenceDataDef.Schema,
													nBACnetType.ToString(),
													-1,
													TBACnetDataType.BACnetSequenceDef,
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetHVACoverride:
					{
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[3]{
						new TDataTypeSchema(typeof(LM_HVAC_OVERID), "State"),
						new TDataTypeSchema(TDataType.TREAL, "Percent"),
						new TDataTypeSchema(TDataType.TREAL, "Flow")
					};

						data = new TDataTypeDef(propertySchema, 
												nBACnetType.ToString(), 
												0, 
												nBACnetType);
						nRV = TStatus.OK; 
					}
					break;
				case TBACnetDataType.BACnetCOVSubscription:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef covSubsKeyDef =
							GetDataType(TBACnetDataType.BACnetPropertyReference);
						if (covSubsKeyDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[3]{
																		covSubsKeyDef.Schema.CopySchema("PropertyReference"), 
																		new TDataTypeSchema(TDataType.TUNSIGNED, "OnPriority"), 
																		new TDataTypeSchema(TDataType.TUNSIGNED, "OffPriority")
							};
							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetExtendedReference:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef prRef = GetDataType(TBACnetDataType.BACnetPropertyReference);
						if (prRef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2]{
																			prRef.Schema.CopySchema("PropertyReference"),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																										 "MemberFlags",
																										 8,
																										 TBACnetDataType.NO_TYPE)
							};

							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetFlaggedObjectReference:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef objRef = GetDataType(TBACnetDataType.BACnetObjectReference);
						if (objRef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2]{
																			objRef.Schema.CopySchema("ObjectReference"),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																										 "Flags",
																										 8,
																										 TBACnetDataType.NO_TYPE)
							};

							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetVAVReference:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef vavRef = GetDataType(TBACnetDataType.BACnetObjectReference);
						if (vavRef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[5]{
																			new TDataTypeSchema(vavRef.Schema, "VAVID"),
																			new TDataTypeSchema(typeof(SummitOperatingMode), "Mode"),
																			new TDataTypeSchema(TDataType.TUNSIGNED, "Priority"),
																			new TDataTypeSchema(TDataType.TINT, "CfmCapacity"),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																										 "Flags",
																										 8,
																										 TBACnetDataType.NO_TYPE)
							};

							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetModeSetpoint:
					{
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[2]{
																		new TDataTypeSchema(TDataType.TREAL, "Setpoint"),
																		new TDataTypeSchema(typeof(SummitOperatingMode), "Mode")
						};
						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetNotificationClassList:
					{
						nRV = TStatus.FAILED;
						if (GetDataType(TBACnetDataType.BACnetObjectReference) != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[7]{
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TBITSTRING,
																										 "Flags",
																										 8,
																										 TBACnetDataType.NO_TYPE),
																			new TDataTypeSchema(TDataType.TUNSIGNED, "AckTimeout"),
																			new TDataTypeSchema(TDataType.TUNSIGNED, "NoAckChainClass"),
																			new TDataTypeSchema(TDataType.TSTRING, "Description"),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TOBJECTREFERENCE,
																										 "AlwaysList",
																										 -1,
																										 TBACnetDataType.BACnetObjectReference),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TOBJECTREFERENCE,
																										 "TrueList",
																										 -1,
																										 TBACnetDataType.BACnetObjectReference),
																			TDataTypeSchema.MakeDataTypeSchema(TDataType.TOBJECTREFERENCE,
																										 "FalseList",
																										 -1,
																										 TBACnetDataType.BACnetObjectReference)
							};

							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetVTSession:
					{
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[3]{
										new TDataTypeSchema(TDataType.TINT, "Class"),
										new TDataTypeSchema(TDataType.TINT, "Code"),
										new TDataTypeSchema(TDataType.TINT, "ValueType")
						};
						data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
					}
					break;
				case TBACnetDataType.BACnetReadRange:
				case TBACnetDataType.BACnetPhysicalPort:
				case TBACnetDataType.BACnetPortPermission:
				case TBACnetDataType.BACnetSilenceLevel:
				case TBACnetDataType.BACnetUnsigned8Array:
                case TBACnetDataType.BACnetCoolingSequenceMode:
                case TBACnetDataType.BACnetHeatingSequenceMode:
					// These types are all represented as unsigned integers.
					data = new TDataTypeDef(TDataType.TUNSIGNED, nBACnetType.ToString(), 0, nBACnetType);
					break;
				case TBACnetDataType.BACnetAddress:
					{
						IDataTypeSchema [] propertySchema = new IDataTypeSchema[2] {
																		TDataTypeSchema.MakeDataTypeSchema(TDataType.TINT,
																									"Length"),
																		TDataTypeSchema.MakeDataTypeSchema(TDataType.TBYTEARRAY,
																									 "Address",
																									 -1,
																									 TBACnetDataType.BACnetOctetString)};
						data = new TDataTypeDef(propertySchema, TBACnetDataType.BACnetAddress.ToString()); 
					}
					break;
				case TBACnetDataType.BACnetMACAddress:
					{
						TDataTypeDef addrDef = GetDataType(TBACnetDataType.BACnetAddress);
						nRV = TStatus.FAILED;
						if (addrDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[4] {
												new TDataTypeSchema(addrDef.Schema, "Address"), 
												new TDataTypeSchema(TDataType.TUINT, "NetworkNumber"), 
												new TDataTypeSchema(TDataType.TUINT, "PortNumber"),
												TDataTypeSchema.MakeDataTypeSchema(TDataType.TBYTEARRAY,
																			 "IPAddress",
																			 4,
																			 TBACnetDataType.NO_TYPE)
											};
							data = new TDataTypeDef(propertySchema, TBACnetDataType.BACnetAddress.ToString()); 
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetAddressBinding:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef IDDef = GetDataType(TBACnetDataType.BACnetObjectIdentifier);
						TDataTypeDef macAddrDef = GetDataType(TBACnetDataType.BACnetMACAddress);

						if (macAddrDef != null && IDDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2] {
																			new TDataTypeSchema(IDDef.Schema, "Device"), 
																			new TDataTypeSchema(macAddrDef.Schema, "Address")
							};
							data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetRecipient:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef objRefDef = 
							GetDataType(TBACnetDataType.BACnetObjectIdentifier);
						
						TDataTypeDef macAddrDef = 
							GetDataType(TBACnetDataType.BACnetMACAddress);
						if (objRefDef != null && macAddrDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2] {
																			new TDataTypeSchema(objRefDef.Schema, "Device"),
																			new TDataTypeSchema(macAddrDef.Schema, "Address")
							};
							data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetRecipientProcess:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef recipientDef = 
							GetDataType(TBACnetDataType.BACnetRecipient);

						if (recipientDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[2] {
																			new TDataTypeSchema(recipientDef.Schema, "RecipientValue"),
																			new TDataTypeSchema(typeof(TBACnetRecipientEnumeration), 
																						  "RecipientEnum")
							};
							data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetCOVSubscriptionSpecification:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef recipientDef = 
							GetDataType(TBACnetDataType.BACnetRecipient);

						if (recipientDef != null)
						{
							IDataTypeSchema [] propertySchema = new IDataTypeSchema[3] {
																			new TDataTypeSchema(recipientDef.Schema, "RecipientValue"),
																			new TDataTypeSchema(typeof(TBACnetRecipientEnumeration), 
																						  "RecipientEnum"),
																			new TDataTypeSchema(TDataType.TUNSIGNED, 
																						  "ProcessIdentifier")
							};
							data = new TDataTypeDef(propertySchema, nBACnetType.ToString(), 0, nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetDestination:
					{
						nRV = TStatus.FAILED;
				
						TDataTypeDef validDaysDef =
							GetDataType(TBACnetDataType.BACnetBitstring);
						TDataTypeDef timeDef =
							GetDataType(TBACnetDataType.BACnetTime);
						TDataTypeDef recipientType =
							GetDataType(TBACnetDataType.BACnetRecipientProcess);
						
						if (validDaysDef != null && timeDef != null && recipientType != null)
						{
							IDataTypeSchema[] propertySchema = new IDataTypeSchema[7] {
																		  new TDataTypeSchema(validDaysDef.Schema, "ValidDays"),
																		  new TDataTypeSchema(timeDef.Schema, "FromTime"),
																		  new TDataTypeSchema(timeDef.Schema, "ToTime"),
																		  new TDataTypeSchema(recipientType.Schema, "Recipient"),
																		  new TDataTypeSchema(TDataType.TUNSIGNED, "ProcessIdentifier"),
																		  new TDataTypeSchema(TDataType.TBOOLEAN, "IssuedConfirmedNotifications"),
																		  new TDataTypeSchema(validDaysDef.Schema, "Transitions")
																		  };

							data= new TDataTypeDef(propertySchema, 
												   nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				case TBACnetDataType.BACnetListOfTypeOut:
					{
						nRV = TStatus.FAILED;
						TDataTypeDef oReferenceDef =
							GetDataType(TBACnetDataType.BACnetSigned);
						if (oReferenceDef != null)
						{
							IDataTypeSchema[] propertySchema = new IDataTypeSchema[3] {
										new TDataTypeSchema(oReferenceDef.Schema, "List"),
										new TDataTypeSchema(TDataType.TUINT, "BoundingTag"),
										new TDataTypeSchema(typeof(TBACnetDataType), "ItemType")
										};
							data = new TDataTypeDef(propertySchema, 
													nBACnetType.ToString(), 
													0, 
													nBACnetType);
							nRV = TStatus.OK; 
						}
					}
					break;
				default:
					{
						// Any type not handled above fails, and createPropertiesRules then fails
						// the whole object.
						nRV = TStatus.FAILED;
						TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
												   "TBACnetRule.createDataType",
												   "PTYPE not found/not supported - " + nBACnetType.ToString());
					}
					break;				
			}

			return nRV;
		} //createDataType
		#endregion

		#region Private methods
		
		//create a TVariant constant string of the form "const|DATA_TYPE|VALUE"
		private static string createVal(string type, string dataType, string val)
		{
			// Returned unchanged, an empty string, when any part is empty; addRule treats that as
			// failure.
			string strRV = string.Empty;

			if (type.Length > 0 && dataType.Length > 0 && val.Length > 0)
			{
                // A value typed System.Boolean that TOPBase.Utility.IsDigit accepts is rewritten:
                // "0" becomes "false" and any other accepted value becomes "true".
                if ((string.CompareOrdinal(typeof(bool).ToString(), dataType) == 0) &&
                    (TOPBase.Utility.IsDigit(val) == true))
                {
                    val = (string.CompareOrdinal(val, "0")==0 ? "false" : "true");
                }
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(type);
                sb.Append("|");
                sb.Append(dataType);
				sb.Append("|");
				sb.Append(val);
                
                strRV = sb.ToString();
			}

			return strRV;
		}

		/// <summary>
		/// Files one FncDef named and identified by name under m_key.Key, with its Val built by
		/// createVal. For example, addRule("const", "Version", 4) stores "const|System.Int32|4".
		/// </summary>
		private bool addRule(string type, string name, object oVal)
		{
			FncDef rule = new FncDef();
			rule.Identifier = name;
			rule.Name = name;
			// The type part is the runtime type's full name, such as System.Int32, System.UInt16,
			// System.String or the enum's full name, so a null oVal throws here.
			rule.Val = createVal(type, oVal.GetType().ToString(), oVal.ToString()); 
			// Both conditions must hold: a non-empty Val and a successful repository add.
			bool fRV = (((rule.Val.Length > 0) && 
				        (TMetadataData.RuleRepository.Add(m_key.Key, rule)) == TStatus.OK) 
							? true
							: false);
			if (fRV == false)
			{
				TMetadataData.Trace(TMetadataTrace.TraceTypes.Error,
						"TBACnetRule.addRule()",
						m_key.Key + name + " failed to add to repository");
			}

			return fRV;
		}

		//Hashtables returned here must be added back into the rule object
		private static List<Hashtable> GetRefList(string refName, TOPBase.TRule rule)
		{
            List<Hashtable> list;
            // The stored list itself is returned, so callers add to it in place; a new list
            // becomes visible only after SetReferenceValue.
            object value = rule.GetReferenceValue(refName);
            if (value != null)
            {
                list = value as List<Hashtable>;
            }
            else
            {
                list = new List<Hashtable>();
            }

			return list;
		}
		#endregion
	}
}
