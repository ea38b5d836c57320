#define CODE_ANALYSIS

namespace TOPBase {
    using System;
    using System.Xml;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;

    /// <summary>
    /// Summary description for TRuleRepository.
    /// </summary>
    public class TRuleRepository {

        /// <summary>
        /// m_htRule hash table containing repository of rules
        /// </summary>
        /// Microsoft.Design CA1006:DoNotNestGenericTypesInMemberSignatures
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        Dictionary<string, Dictionary<string, TRule>> m_htRule = new
            Dictionary<string, Dictionary<string, TRule>>();

        #region Attribute Members

        /// <summary>Stored attributes from document element after
        /// a call to parse (Load). This could the value of id, name,
        /// or other custom attributes. A consumer can use this value
        /// to test which attributes were defined in the string, and which
        /// where not.</summary>
        XmlAttributeCollection m_docAttributes;

        #endregion

        #region Properties

        /// <summary>Accesses the rule repository.</summary>
        /// <returns>Returns the rules, keyed by name space.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected Dictionary<string, Dictionary<string, TRule>>
            RuleRepository {
            get {
                return m_htRule;
            }
        }
        #endregion

        #region Methods
        /// <summary>Opens the repository.</summary>
        /// <returns>Returns the error code.</returns>
        public virtual TStatus Open() {
            return (TStatus.Ok);
        }

        /// <summary>Called when compiler closes. Clears the repository
        /// while shutting down/closing compiling.</summary>
        /// <returns>Returns the error code.</returns>
        public virtual TStatus Close() {
            // Removes every namespace and rule, so Get returns null afterwards until Load or Add
            // runs again.
            RuleRepository.Clear();
            return (TStatus.Ok);
        }

        #endregion

        #region ILoadState members

        /// <summary>Loads the repository designated by the file.</summary>
        /// <param name="sFile">Indicates the file to open.</param>
        /// <returns>Returns the status.</returns>
        public TStatus Load(string sFile) {

            // Stays Error unless the file opens, is read, parses and every "rules" element loads.
            // Any exception from parsing is swallowed and reported as Error.
            TStatus Rtn = TStatus.Error;
            TFile tStream = new TFile();

            if (tStream.Open(sFile) == true) {

                string sIn;
                if (tStream.Read(out sIn)) {
                    try {
                        XmlDocument doc = new XmlDocument();
                        // Setting XmlResolver to null stops the parser from fetching external DTDs
                        // or entities named in the file, so only the text already read is used.
                        doc.XmlResolver = null;
                        doc.LoadXml(sIn);
                        // Kept from the last successful parse only. A later failed Load leaves the
                        // attributes of the earlier document in place.
                        m_docAttributes = doc.DocumentElement.Attributes;
                        // Parsing starts from the document element, so an XML declaration or
                        // other nodes before it are skipped. checkNode walks that element's
                        // children and reaches every "rules" element beneath it.
                        Rtn = checkNode(doc.DocumentElement);

                    } catch {
                    }
                }
                tStream.Close();
            }
            return Rtn;
        }

        /// <summary>Access internal stored values for attributes expected
        /// from the document element.</summary>
        /// <returns>Returns the status.</returns>
        public TStatus GetParentAttribute(string attrib, out string val) {
            val = null;
            try {
                // A missing attribute makes the indexer return null, so reading Value throws and
                // the method returns Error rather than Ns. Ns comes back only when the attribute
                // exists with a null value.
                val = (m_docAttributes != null) ?
                    m_docAttributes[attrib].Value : null;
                return ((val != null) ? TStatus.Ok : TStatus.Ns);
            } catch { }
            return TStatus.Error;
        }

        /// <summary>Helper function for recurse node parse.</summary>
        /// <param name="node">Indicates the node to check or parse.</param>
        /// <returns>Returns the status.</returns>
        TStatus checkNode(XmlNode node) {

            TStatus Rtn = TStatus.Ok;
            string sCompare = "rules";

            // Depth-first walk. A "rules" element is loaded and then also searched for nested
            // "rules" elements, and the first failure stops the whole walk.
            foreach (XmlNode xNode in node.ChildNodes) {

                // Add rules to repository!
                if ((string.CompareOrdinal(sCompare, xNode.Name) == 0) &&
                    (addRules(xNode) != TStatus.Ok)) {
                    Rtn = TStatus.Error;
                    break;
                }

                if (checkNode(xNode) != TStatus.Ok) {
                    Rtn = TStatus.Error;
                    break;
                }
            }
            return Rtn;
        }

        TStatus addRules(XmlNode x) {
            try {
                // A "rules" element without an "ns" attribute throws here, and the catch turns
                // that into Error, which aborts the load.
                if (x.Attributes["ns"].Value != null) {

                    foreach (XmlNode ruleKids in x) {
                        TRule tRule = new TRule();

                        // Children whose markup contains "<!", such as comments and CDATA, are
                        // skipped rather than parsed as rules.
                        if (ruleKids.OuterXml.IndexOf("<!",
                            StringComparison.CurrentCulture) == (-1)) {
                            if (tRule.Initialize(
                                ruleKids.OuterXml) == TStatus.Ok) {
                                tRule.SetRepository(this);
                                // A rule id repeated within one namespace makes Dictionary.Add
                                // throw, so Add returns Error and the rest of this "rules" element
                                // is not loaded. Rules added before that stay in the store.
                                if (Add(x.Attributes["ns"].Value, tRule) ==
                                    TStatus.Error) {
                                    return TStatus.Error;
                                }
                            } else
                                return TStatus.Error;
                        }
                    }
                    return TStatus.Ok;
                }
            } catch { }
            return TStatus.Error;
        }

        /// <summary>Adds the Rule for a particular mode.</summary>
        /// <param name="sNS">Name space to add to.</param>
        /// <param name="def">Function writer to use when non non-default
        /// function expression handler is used.</param>
        /// <returns>Returns the status.</returns>
        public virtual TStatus Add(string sNS, FncDef def) {
            try {
                TRule tRule = new TRule();
                tRule.SetFncDef(def);
                if (tRule.Initialize() == TStatus.Ok) {
                    return (Add(sNS, tRule));
                }
            } catch { }
            return (TStatus.Error);
        }

        /// <summary>Adds the Rule.</summary>
        /// <param name="sNS">Name space to add to.</param>
        /// <param name="rule">Indicates the rule to add.</param>
        /// <returns>Returns the status.</returns>
        public virtual TStatus Add(string sNS, TRule rule) {
            TStatus Rtn = TStatus.Error;
            try {
                Dictionary<string, TRule> tRepository = null;
                // Name space?
                if ((RuleRepository.ContainsKey(sNS)) == false) {
                    tRepository = new Dictionary<string, TRule>();
                    RuleRepository.Add(sNS, tRepository);
                }

                tRepository = RuleRepository[sNS];

                string sKey = null;
                // A rule that cannot report an id is not stored and the call returns Error.
                if (rule.GetId(out sKey) == TStatus.Ok) {
                    tRepository.Add(sKey, rule);
                    Rtn = TStatus.Ok;
                }
            } catch {
                Rtn = TStatus.Error;
            }
            return (Rtn);
        }

        /// <summary>Finds a particular rule of a particular mode.</summary>
        /// <param name="sNS">Indicates the namespace.</param>
        /// <param name="sId">Indicates the rule to find.</param>
        /// <returns>Returns the <c>TRule</c> at the index.</returns>
        public virtual TRule Get(string sNS, string sId) {

            TRule tRtn = null;

            // Returns null for an unknown namespace or an unknown id. It never throws for a
            // missing key.
            if ((RuleRepository.ContainsKey(sNS)) == true) {
                Dictionary<string, TRule> tRepository = RuleRepository[sNS];
                if ((tRepository != null) && (tRepository.ContainsKey(sId) ==
                    true)) {
                    tRtn = tRepository[sId];
                }
            }
            return (tRtn);
        }

        public Dictionary<string, TRule> GetRules(string sNS) {
            Dictionary<string, TRule> tRepository = null;


            // Returns the live inner dictionary, not a copy, so callers that change it change the
            // store.
            if ((RuleRepository.ContainsKey(sNS)) == true) {
                tRepository = RuleRepository[sNS];
            }
            return tRepository;
        }

        /// <summary>Gets the names of all the name spaces.</summary>
        /// <remarks> A name space can contain a collection of rules.</remarks>
        public string[] GetNamespaces() {
            Dictionary<string, Dictionary<string, TRule>>.KeyCollection kCol =
                RuleRepository.Keys;
            string[] sAry = new string[kCol.Count];

            int iCount = 0;
            foreach (object obj in kCol) {
                sAry[iCount++] = obj.ToString();
            }
            return sAry;
        }

        /// <summary>
        /// Merges the parameters of every rule in the namespace without duplicates, in order of
        /// first appearance. listParms stays null when the namespace is unknown or no rule has
        /// parameters, yet the status is still Ok. The first rule whose GetParameters fails ends
        /// the call with Error.
        /// </summary>
        public TStatus GetParameters(string sNS, out List<string> listParms) {
            listParms = null;
            try {
                Dictionary<string, TRule> tRepository = GetRules(sNS);
                if (tRepository != null) {
                    List<string> parms = null;
                    foreach (string key in tRepository.Keys) {

                        TRule tRule = tRepository[key];
                        if (tRule != null) {
                            parms = null;
                            if (tRule.GetParameters(out parms) == TStatus.Ok) {
                                if (parms != null) {
                                    foreach (string parm in parms) {
                                        if (listParms == null) {
                                            listParms = new List<string>();
                                        }
                                        if (!listParms.Contains(parm)) {
                                            listParms.Add(parm);
                                        }
                                    }
                                }
                            } else {
                                return TStatus.Error;
                            }
                        }
                    }
                }
                return TStatus.Ok;
            } catch { }
            return TStatus.Error;
        }

        #endregion
    }
}
