using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TOPBase
{
	public class TRule
	{
		#region Private members

		private readonly static string[] sValidOps = {"==", "!=", "or", "and", "=", "+", "-", "/", "%", "gt", "gteq", "lt", "lteq", "$", "*"};

		private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(FncDef));

		private FncDef m_FncDef;
		private TRuleRepository m_repository;
		private Hashtable m_htRef;
		private Hashtable m_htxFncDelegates;
		private List<string> m_listParm;
		private readonly static char[] m_paramDelim = new[] {'|'};
		private readonly static char[] m_commaDelim = new[] { ',' };

		#endregion


		#region Internal/Public methods

		public void SetFncDef(FncDef x) { m_FncDef = x;  }
		public void SetRepository(TRuleRepository r) { m_repository = r; }

		public TStatus Initialize(string node)
		{
			try
			{
				// the following took forever to figure out.
				// simply must use string to get encoded string and not byte[].

				StringReader memReader = new StringReader(node);
				var obj = m_serializer.Deserialize(memReader);
                m_FncDef = (FncDef) obj;
				
				return Initialize();
			}
			catch {}
			return TStatus.InvalidData;
		}

		public TStatus Initialize()
		{
			if (m_FncDef == null)
				return TStatus.Error;

			// get the parameters used in this rule.
			getParameters();	

			// check for processes;
			if (m_FncDef.Proc != null)
			{
				const string sInit = "init";

				// check for pre-process statements.
				foreach (FncDef.ProcDef p in m_FncDef.Proc)
				{
					// Statements of every process are initialized. Only "init" processes are also
					// run, and they run here once with no input parameters.
					if (p.Statements == null)
						continue;
					foreach (FncDef.StatementDef s in p.Statements)
						initStmt(s);

					if (string.CompareOrdinal(sInit, p.Type) == 0)
					{
						object oResult = null;
						evalStmts(p.Statements, ref oResult, null);
					}
				}
			}

			// do this just in case someone calls in here w/o checking first.
			if (m_FncDef.Val != null && m_FncDef.Statement == null)
				return TStatus.Ok;
			
			if (m_FncDef.Statement != null)
			{
				foreach (FncDef.StatementDef s in m_FncDef.Statement)
					initStmt(s);
			}
			return TStatus.Ok;
		}

		// returns the name of the rule used for signaling an internal rule to eval.
		public string Name { get { return m_FncDef.Name; } }

		public string FncValue { get { return m_FncDef.Val; } }

		// returns the count in the rule for the statements the user expects to be present.
		// up to the user to use appropriately as she retrieves them in order.
		public int StatementCount
		{
			get
			{
				if (m_FncDef == null || m_FncDef.Statement == null)
					return 0;
				// The count of top-level statements only. Process statements are not included.
				return m_FncDef.Statement.GetLength(0);
			}
		}

		public bool HasReferences { get { return m_htRef != null && m_htRef.Count > 0; } }

		public TStatus SetReferenceValue(string key, object val)
		{
			try
			{
				if (m_htRef == null)
					m_htRef = new Hashtable();
	
				// Setting an existing key overwrites its value instead of failing.
				if (m_htRef.ContainsKey(key))
					m_htRef[key] = val;
				else
					m_htRef.Add(key, val);
	
				return TStatus.Ok;
			}
			catch {}
			return TStatus.Error;
		}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
            public object GetReferenceValue(string key)
		{
			object oResult = null;
			if (m_htRef != null && m_htRef.ContainsKey(key))
				oResult = m_htRef[key];
			return oResult;
		}

		public bool HasParameters { get { return m_listParm != null && m_listParm.Count > 0; } }

		public TStatus GetParameters(out List<string> listParms)
		{
			listParms = null;
			TStatus status = TStatus.Ok;
			if (listParms == null)
				status = getParameters();

			if (status == TStatus.Ok)
				listParms = m_listParm;
			return status;
		}

		private TStatus getParameters()
		{
			FncDef fnc = m_FncDef;

			// check for processes;
			if (fnc.Proc != null)
			{
				foreach (FncDef.ProcDef p in fnc.Proc)
				{
                    if (p.Statements != null)
                    {
                        foreach (FncDef.StatementDef s in p.Statements)
                        {
                            if ((s.Var1 != null && processParm(s.Var1) != TStatus.Ok) ||
                                (s.Var2 != null && processParm(s.Var2) != TStatus.Ok) ||
                                (s.Return != null && processParm(s.Return) != TStatus.Ok)
                                )
                                return TStatus.Error;
                        }
                    }
				}
			}
            else
            {
                // The constant Val is scanned for parameters only when the rule has no processes.
                if (fnc.Val != null && processParm(fnc.Val) != TStatus.Ok)
                    return TStatus.Error;
            }

			// check for statement based variables.
			if (fnc.Statement != null)
			{
				foreach (FncDef.StatementDef s in fnc.Statement)
				{
					if ((s.Var1 != null && processParm(s.Var1) != TStatus.Ok)	||
						(s.Var2 != null && processParm(s.Var2) != TStatus.Ok)	||
						(s.Return != null && processParm(s.Return) != TStatus.Ok)
						)
						return TStatus.Error;
				}
			}

			return TStatus.Ok;
		}

		// the tokens we expect are like this.
		// parm|double|cInterestRate
		// fncs|CalcPMT|payment
		private TStatus processParm(string sParm)
		{
			try
			{
				if (sParm == null)
					return TStatus.Error;

				if (sParm.IndexOf("parm|") == 0)    // parameter string
				{
					if (m_listParm == null)
						m_listParm = new List<string>();

					List<string> list = null;

					if (TStatus.Ok == Utility.Detokenize(sParm, out list, m_paramDelim))
					{
						// Tokens must have exactly three parts (kind|type|name), or the parameter
						// is reported NotFound.
						if (list.Count != 3)
							return TStatus.NotFound;

						string sName = list[2];
						if (!m_listParm.Contains(sName))
							m_listParm.Add(sName);
					}
				}
				else if (sParm.IndexOf("fnc|") == 0)	// function type
				{
					// check for repository and possibly fix this with a warning or something.
					if (m_repository == null)
						return TStatus.Error;

					List<string> listParm = null;

					if (TStatus.Ok == Utility.Detokenize(sParm, out listParm, m_paramDelim))
					{
						if (listParm.Count != 3)
							return TStatus.NotFound;

						TRule rule = m_repository.Get(listParm[1], listParm[2]);
						if (rule == null)
							return TStatus.Ok;

						List<string> list;
						if (TStatus.Ok != rule.GetParameters(out list))
							return TStatus.Error;

						if (list == null)
							return TStatus.Ok;

						if (list.Count > 0 && m_listParm == null)
							m_listParm = new List<string>();

						foreach (string s in list)
						{
							if (!m_listParm.Contains(s))
								m_listParm.Add(s);
						}
					}
				}
            }
			catch { return TStatus.Error; }
			return TStatus.Ok;
		}

		// fix things
		private TStatus initStmt(FncDef.StatementDef sd)
		{
			if (m_FncDef == null)
				return TStatus.Error;

			// can be missing in some cases (e.g. else);
			if (!IsValidOperator(sd.Operation) && !IsConditional(sd))
				return TStatus.Error;

			// Enum operands are resolved once here and cached in Val1/Val2, so later evaluations
			// reuse the parsed value.
			if (IsEnum(sd, 0))
			{
				object o = sd.Val1;
				if (eval(sd, 0, ref o, null, null) == TStatus.Error)
					return TStatus.Error;
				sd.Val1 = o;
			}


			if (IsEnum(sd, 1))
			{
				object o = sd.Val2;
				if (eval(sd, 1, ref o, null, null) == TStatus.Error)
					return TStatus.Error;
				sd.Val2 = o;
			}

			// only initialize the val if referenced in val1. val2 doesn't count since it's always input.
			string s = GetComponent(sd.Var1, VarComponent.Name);
			// Reference names from Var1/Var2 are registered with a null value so the table exists
			// before any assignment. Names with an empty name part are skipped.
			if (GetReferenceValue(s) == null)
			{
				// only do this if it's a ref not a const.
				if (IsReference(sd.Var1))
					if (s != null && s.Length > 0)
						SetReferenceValue(s, null);

				// here too.
				s = GetComponent(sd.Var2, VarComponent.Name);
				if (IsReference(sd.Var2))
					if (s != null && s.Length > 0)
						SetReferenceValue(s, null);
			}
			return TStatus.Ok;
		}

		public string ConvertToXML()
		{
			string sResult = "";
			try
			{
				var serializer = new XmlSerializer(typeof (FncDef));
				var tw = new StringWriter();
				serializer.Serialize(tw, m_FncDef);
				sResult = tw.ToString();
				if (sResult.Length > 0)
				{
					// Drops everything before the root element, such as the XML declaration.
					sResult = sResult.Substring(sResult.IndexOf("<FncDef"));
				}
				tw.Close();
			}
			catch {}
			return sResult;
		}

		public TStatus SetxFnc(string sName, XFnc x)
		{
			try
			{
				if (m_htxFncDelegates == null)
					m_htxFncDelegates = new Hashtable();

				// Hashtable.Add throws on a duplicate name, so registering the same function twice
				// returns Error.
				m_htxFncDelegates.Add(sName, x);
				return TStatus.Ok;
			}
			catch{ }
			return TStatus.Error;
		}

		public TStatus GetId(out string id)
		{
			id = null;
			if (m_FncDef == null)
				return TStatus.Error;

			id = m_FncDef.Identifier;	// might be null;
			return TStatus.Ok;
		}

		public TStatus SetValue(string sVarName, object value)
		{
			if (sVarName == null)
				return TStatus.InvalidParameter;

			if (m_FncDef.Statement == null)
				return TStatus.Error;

			foreach (FncDef.StatementDef s in m_FncDef.Statement)
			{
				if (0 == string.CompareOrdinal(sVarName, s.Var1))
					s.Val1 = value;

				if (0 == string.CompareOrdinal(sVarName, s.Var2))
					s.Val2 = value;
			}
			return TStatus.Ok;
		}

		public FncDef.StatementDef GetStatementDef(int iIdx)
		{
			if (iIdx >= m_FncDef.Statement.GetLength(0))
				return null;

			return m_FncDef.Statement[iIdx];
		}

		public bool IsConstant()
		{
			return m_FncDef.Val != null;
		}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
            public TStatus Result(out object x, Hashtable htParm)
		{
			TStatus status = TStatus.Ok;
			x = null;
			try
			{
				// see if we have a constant to return.
				if (m_FncDef.Val != null)
					return eval(m_FncDef.Val, ref x, htParm, null);

				// check for statements to evaluate.
				if ((m_FncDef.Statement != null && m_FncDef.Statement.Length > 0) ||
					(m_FncDef.Proc != null && m_FncDef.Proc.Length > 0))
				{
					// pre-eval.
					status = evalProcess("pre", htParm);
					if (status != TStatus.Ok)
						return status;

					if (m_FncDef.Statement != null)
						status = evalStmts(m_FncDef.Statement, ref x, htParm);

					// post eval
					if (TStatus.Ok == status)
						status = evalProcess("post", htParm);
					else
						evalProcess("post", htParm);
				}
				else if (m_htRef != null && m_htRef.Count > 0) // no statements and the rule is used for data input.
				{
					// A rule with no statements or processes hands back its whole reference table,
					// so it can act as a data holder.
					x = m_htRef;
				}
				else
				{
					return TStatus.Error;
				}

				// convert to the FncDef return type if we didn't end up with it as a type.
				// the object may be an enum in which case no conversion is necessary.
				if (m_FncDef.ReturnType != null && x != null && x.GetType().ToString() != m_FncDef.ReturnType)
					x = Convert.ChangeType(x, Type.GetType(m_FncDef.ReturnType));
			}
			catch
			{
				status = TStatus.Error;
			}
			return status;
		}

		private TStatus evalProcess(string sProc, Hashtable htParm)
		{
			if (m_FncDef.Proc != null)
			{
				foreach (FncDef.ProcDef p in m_FncDef.Proc)
				{
					if (0 == string.CompareOrdinal(p.Type, sProc))
					{
						object o = 0;
						return evalStmts(p.Statements, ref o, htParm);
					}
				}
			}
			return TStatus.Ok;
		}

		// note 'x' may ultimately be ignored if we don't have any conditional operations to evaluate.

		private TStatus evalStmts(FncDef.StatementDef[] stmts, ref object x, Hashtable htParm)
		{
			int idx = 0;
			// Slot i holds the value of statement i (0-based), while "stmt|type|N" tokens count
			// from 1, so "stmt|bool|2" reads oResults[1].
			object[] oResults = new object[stmts.Length];

			const string sAnd = "and";
			const string sElse = "else";
			const string sOr = "or";

			// for statements that don't require any input just eval and return.
			// no conditional operators are allowed for these rules.

            if (htParm == null)
			{
				// With no input parameters, the first statement flagged HasDefaultValue
				// short-circuits the rule. Its Return is evaluated and nothing else runs.
				bool bReturn = false;
				foreach (FncDef.StatementDef statement in stmts)
				{
					if (statement.HasDefaultValue)
					{
						eval(statement.Return, ref x, htParm, oResults);
						bReturn = true;
						break;
					}
				}
				if (bReturn)
					return TStatus.Ok;
			}

			foreach (FncDef.StatementDef statement in stmts)
			{
				// see if we have an "else" clause as the prev condition. Then we know to just return because
				// it was the else that was triggered not the return after the previous evaluation.
				if (idx > 0 && stmts[idx - 1].Conj != null && 0 == string.CompareOrdinal(sElse, stmts[idx - 1].Conj))
				{
					// this is the only case in which individual results are returned.
					eval(statement.Return, ref x, htParm, oResults);
					oResults[idx] = x;
					idx++;
					continue;
				}
			
				// calc stuff for each which could end up being the "return" value at the end.

				TStatus status = calcResult(statement, ref x, htParm, oResults);
				if (status != TStatus.Ok)
					return TStatus.Error;

				oResults[idx] = x;	// lets us go back to above idx's (which will be "1" indexed).

				// check for any conditional return.

				if (IsConditional(statement))
				{
					// only care if x is false
					bool bResult = (bool)x;

					// check the prev's so we handle logical ops.
					if (idx > 0)
					{
						// Walks back over the earlier results and folds them into bResult by each
						// statement's Conj ("and" / "or"). The nearest statement is applied first.
						// A statement whose Conj is neither leaves bResult unchanged.
						for (int i = idx - 1; i >= 0; i--)
						{
							// and is easiest.
							if (0 == string.CompareOrdinal(sAnd, stmts[i].Conj))
                                bResult = bResult && (bool)oResults[i];
							else if (0 == string.CompareOrdinal(sOr, stmts[i].Conj))
                                bResult = bResult || (bool)oResults[i];
						}
					}

					// at this point we have the cumulative result of the prev conditional and the current one.
					// so if it's false then we want to return the result at this site which is a constant (for now).
					if (bResult)
						return eval(statement.Return, ref x, htParm, oResults);
				}
				idx++;
			}
			return TStatus.Ok;
		}

		private TStatus calcResult(FncDef.StatementDef sd, ref object retVal, Hashtable htParm, object[] oResult)
		{
			object val1 = null;
			object val2 = null;

			TStatus status = evalVars(sd, ref val1, ref val2, htParm, oResult);
			if (status == TStatus.Ok)
			{
				// special handling.
	            switch(sd.Operation)
	            {
	                case "==":
	                    retVal = val1.Equals(val2);
	                    break;
	                case "!=":
	                    retVal = !val1.Equals(val2);
	                    break;
	                case "or":
	                    retVal = ((bool) val1 || (bool) val2);
	                    break;
	                case "and":
	                    retVal = ((bool) val1 && (bool) val2);
	                    break;
	                case "=":
	                    // A reference assignment writes val2 into the reference table under the
	                    // name part of Var1. The write only happens when the table already exists
	                    // and the name is non-empty.
	                    if (IsReferenceAssign(sd))
	                    {
	                        if (m_htRef == null)
	                            break;
	                        string s = GetComponent(sd.Var1, VarComponent.Name);
	                        if ((s.Length > 0))
	                        {
	                            m_htRef[s] = val2;
	                            retVal = m_htRef[s];
	                        }
	                    }
	                    else
	                    {
	                        retVal = val2;
	                        // The assignment is also mirrored into val1 for the remaining handling
	                        // of this statement.
	                        val1 = val2; // in case further operations on val1 (e.g. val1 = payment; then val1 += 10;)
	                    }
	                    break;
	                case "$": // string contains
	                    // "$" is substring containment and accepts only two strings. Any other
	                    // operand type is an Error.
	                    const string sString = "System.String";
	                    if ((0 == string.CompareOrdinal(sString, val1.GetType().ToString())) &&
	                        (0 == string.CompareOrdinal(sString, val2.GetType().ToString())))
	                        retVal = ((string) val1).IndexOf((string) val2) != -1;
	                    else // strings only
	                        return TStatus.Error;
	                    break;
	                default:
	                    retVal = calc(val1, val2, sd.Operation);
	                    break;
	            }
			}

			// A null result from any operator, including a failed evaluation of the operands,
			// turns the statement into an Error.
			if (status != TStatus.Ok)
				return TStatus.Error;
			if (retVal == null)
				return TStatus.Error;

			return TStatus.Ok;
		}

		private static bool IsReference(string var)
		{
			return var.StartsWith("ref|", StringComparison.Ordinal);
		}

		// either:
		// ref|double|iInterestRate
		// or fnc|double|name|param1... paramN
		// this returns the appropriate valid evaluation and then we can invoke that change.
		private static bool IsReferenceAssign(FncDef.StatementDef sd)
		{
            return (sd != null) && (sd.Var1.StartsWith("ref", StringComparison.Ordinal));
		}

		// note: if either are errors we end up with an error for the whole statement which limits what we can do.
		private TStatus evalVars(FncDef.StatementDef sd, ref object val1, ref object val2, Hashtable htParm, object[] oResult)
		{
			// For a reference assignment only the right-hand side is evaluated, because the left
			// side is the target.
			if (0 == string.CompareOrdinal(sd.Operation, "=") && IsReferenceAssign(sd)) // just check for the value to assign to this reference
				return eval(sd, 1, ref val2, htParm, oResult);

			// this is how we do calculations of two arguments.

			if (eval(sd, 0, ref val1, htParm, oResult) == TStatus.Ok &&
				eval(sd, 1, ref val2, htParm, oResult) == TStatus.Ok)
			{
				// different types mean one of them is an enum so we convert the non enum to that type?
				if (val1.GetType() != val2.GetType())
					convertVal(val1, ref val2);
				return TStatus.Ok;
			}
			return TStatus.Error;
		}

		private static bool IsElseCondition(FncDef.StatementDef sd)
		{
			return IsConditional(sd) && sd.Operation == null && sd.Return != null;
		}

		private static bool IsValidOperator(string sOp)
		{
			bool bRet = false;
			foreach (string s in sValidOps)
			{
				if (0 == string.CompareOrdinal(s, sOp))
				{
					bRet = true;
					break;
				}
			}
			return bRet;
		}

		// if we're dealing with an enum all bets are off.
		private static object calc(object val1, object val2, string sOp)
		{
			object retVal = null;
			// An operator or type not listed leaves retVal null, which calcResult reports as
			// Error.
			switch (val1.GetType().ToString())
			{
				case "System.Single":
					switch (sOp)
					{
						case "*":
							// Each arithmetic result is converted back to val1's type. For the
							// integer cases ChangeType throws OverflowException when the value
							// does not fit: Int16 30000 + 30000 gives the int 60000 and fails, and
							// UInt16 1 - 2 gives the int -1 and fails. Integer "/" and "%" by zero
							// throw. All of these reach the catch in Result as Error.
							retVal = Convert.ChangeType((float) val1*(float) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((float) val1 + (float) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((float)val1 % (float)val2, val1.GetType());
							break;
						case "-":
							retVal = Convert.ChangeType((float) val1 - (float) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((float) val1/(float) val2, val1.GetType());
							break;
						// The comparison operators return a bool rather than a value of val1's
						// type.
						case "gt":
							retVal = (float) val1 > (float) val2;
							break;
						case "gteq":
							retVal = (float) val1 >= (float) val2;
							break;
						case "lt":
							retVal = (float) val1 < (float) val2;
							break;
						case "lteq":
							retVal = (float) val1 <= (float) val2;
							break;
					}
					break;
				case "System.Double":
					switch (sOp)
					{
						case "*":
							retVal = Convert.ChangeType((double) val1*(double) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((double) val1 + (double) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((double)val1 % (double)val2, val1.GetType());
							break;
						case "-":
							retVal = Convert.ChangeType((double) val1 - (double) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((double) val1/(double) val2, val1.GetType());
							break;
						case "gt":
							retVal = (double) val1 > (double) val2;
							break;
						case "gteq":
							retVal = (double) val1 >= (double) val2;
							break;
						case "lt":
							retVal = (double) val1 < (double) val2;
							break;
						case "lteq":
							retVal = (double) val1 <= (double) val2;
							break;
					}
					break;
				case "System.Int32":
					switch (sOp)
					{
						case "*":
							retVal = Convert.ChangeType((int) val1*(int) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((int) val1 + (int) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((int)val1 % (int)val2, val1.GetType());
							break;
						case "-":
							retVal = Convert.ChangeType((int) val1 - (int) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((int) val1/(int) val2, val1.GetType());
							break;
						case "gt":
							retVal = (int) val1 > (int) val2;
							break;
						case "gteq":
							retVal = (int) val1 >= (int) val2;
							break;
						case "lt":
							retVal = (int) val1 < (int) val2;
							break;
						case "lteq":
							retVal = (int) val1 <= (int) val2;
							break;
					}
					break;
				case "System.UInt32":
					switch (sOp)
					{
						case "*":
							retVal = Convert.ChangeType((uint) val1*(uint) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((uint) val1 + (uint) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((uint)val1 % (uint)val2, val1.GetType());
							break;
						case "-":
							// uint arithmetic stays in uint and wraps silently in the default
							// unchecked context: 1 - 2 gives 4294967295.
							retVal = Convert.ChangeType((uint) val1 - (uint) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((uint) val1/(uint) val2, val1.GetType());
							break;
						case "gt":
							retVal = (uint) val1 > (uint) val2;
							break;
						case "gteq":
							retVal = (uint) val1 >= (uint) val2;
							break;
						case "lt":
							retVal = (uint) val1 < (uint) val2;
							break;
						case "lteq":
							retVal = (uint) val1 <= (uint) val2;
							break;
					}
					break;
				case "System.Int16":
					switch (sOp)
					{
						case "*":
							retVal = Convert.ChangeType((short) val1*(short) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((short) val1 + (short) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((short)val1 % (short)val2, val1.GetType());
							break;
						case "-":
							retVal = Convert.ChangeType((short) val1 - (short) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((short) val1/(short) val2, val1.GetType());
							break;
						case "gt":
							retVal = (short) val1 > (short) val2;
							break;
						case "gteq":
							retVal = (short) val1 >= (short) val2;
							break;
						case "lt":
							retVal = (short) val1 < (short) val2;
							break;
						case "lteq":
							retVal = (short) val1 <= (short) val2;
							break;
					}
					break;
				case "System.UInt16":
					switch (sOp)
					{
						case "*":
							retVal = Convert.ChangeType((ushort) val1*(ushort) val2, val1.GetType());
							break;
						case "+":
							retVal = Convert.ChangeType((ushort) val1 + (ushort) val2, val1.GetType());
							break;
						case "%":
							retVal = Convert.ChangeType((ushort)val1 % (ushort)val2, val1.GetType());
							break;
						case "-":
							retVal = Convert.ChangeType((ushort) val1 - (ushort) val2, val1.GetType());
							break;
						case "/":
							retVal = Convert.ChangeType((ushort) val1/(ushort) val2, val1.GetType());
							break;
						case "gt":
							retVal = (ushort) val1 > (ushort) val2;
							break;
						case "gteq":
							retVal = (ushort) val1 >= (ushort) val2;
							break;
						case "lt":
							retVal = (ushort) val1 < (ushort) val2;
							break;
						case "lteq":
							retVal = (ushort) val1 <= (ushort) val2;
							break;
					}
					break;
				case "System.Char":
				case "System.Byte":
					throw new InvalidOperationException();
			}
			return retVal;
		}

        public static bool IsEnum(FncDef.StatementDef sd, int iVal)
        {
            bool bResult = false;
            List<string> list;
            if (sd != null && (Utility.Detokenize(sd.Var(iVal), out list, m_paramDelim) == TStatus.Ok))
            {
                bResult = (0 == string.CompareOrdinal("enum", list[0]));
            }
            return bResult;
        }

		private TStatus eval(string sVar, ref object oVal, Hashtable htParm, object[] oResult)
		{
			TStatus result = TStatus.Error;
			try
			{
				List<string> sComp;
				if (TStatus.Ok == Utility.Detokenize(sVar, out sComp, m_paramDelim))
				{
					if (sComp.Count < 3)
						return result;

					switch (sComp[0])
					{
						// if the string isn't a literal (does it contain a ?) then we have the type of the constant
						// in the string as well. Then we just convert it into the appropriate type based on this.
						// the token would look like this: const|double|5.4
						case "const":
                            // "const|double|5.4" converts the third token to the named type.
                            // "const|int|{1,2,3}" strips the first and last characters and yields
                            // an object[] of converted items.
                            if (sComp[2].IndexOf('{') == -1)  // if single const
                            {
                                oVal = Convert.ChangeType(sComp[2], Type.GetType(sComp[1]));
                                return TStatus.Ok;
                            }
                            if (sComp[2].IndexOf('}') != -1) // array of consts
						    {
						        try
						        {
						            List<string> listConsts = null;
                                    sComp[2] = sComp[2].Substring(1, sComp[2].Length - 2);    // remove the brackets
						            if (TStatus.Ok == Utility.Detokenize(sComp[2], out listConsts, m_commaDelim))
						            {
						                oVal = new object[listConsts.Count];
						                for (int i = 0; i < listConsts.Count; i++)
						                    ((object[]) oVal)[i] = Convert.ChangeType(listConsts[i], Type.GetType(sComp[1]));
						            }
                                    return TStatus.Ok;
						        }
						        catch {}
						        return TStatus.InvalidData;
						    }
			                break;
						// these influence rules
						case "parm":
							if (htParm != null)
								oVal = htParm[sComp[2]];

							// this may not be an issue but if we had to get it from the repository and treat it like a const or enum then we could end up with
							// something that needs to be converted to the correct type.

							if (oVal != null && oVal.GetType().ToString() != sComp[1])
								oVal = Convert.ChangeType(oVal, Type.GetType(sComp[1]));

							return oVal == null ? TStatus.ParameterNotFound : TStatus.Ok;

						case "enum":
							return evalEnum(sComp, ref oVal);
						// these contribute small pieces to rules;
						// this is a result of previous statements.
						case "stmt":
                            if (oResult == null)
                                return TStatus.InvalidData;

							// Statement references are 1-based. Out-of-range indexes fall through
							// to Error.
							int iStmt = Convert.ToInt32(sComp[2]) - 1;
							if (iStmt > -1 && iStmt < oResult.GetLength(0))
							{
								oVal = oResult[iStmt];
								return oVal == null ? TStatus.Error : TStatus.Ok;
							}
							break;
						// this type of reference makes it possible to read the EngineData as well.
						case "ref":
							if (m_htRef != null)
								oVal = m_htRef[sComp[2]];
							
							return oVal == null ? TStatus.ParameterNotFound : TStatus.Ok;
						case "fnc":
							if (m_repository != null)
							{
								TRule f = m_repository.Get(sComp[1], sComp[2]);
								if (f != null)
								{
									// A nested rule receives this rule's parameter values through
									// CopyParms before it is evaluated with the same input table.
									if (TStatus.Ok == f.CopyParms(this))
										return f.Result(out oVal, htParm);
								}
							}
							break;
						case "xfnc":
							return processxFnc(sComp, ref oVal);
					}
				}
			}
			catch{}
			return result;
		}

		private TStatus processxFnc(List<string> sComp, ref object oVal)
		{
			int count = sComp.Count;
			if (m_htxFncDelegates != null && count > 1)
			{
				// sComp[1] should contain the name of the function in 'fnc()' format;
				int iPos = sComp[1].IndexOf("(");
				int iPosEnd = sComp[1].IndexOf(")");
				if (iPos != -1 && iPosEnd != -1)
				{
					string FncName = sComp[1].Substring(0, iPos);
					string parms = sComp[1].Substring(iPos+1, iPosEnd - iPos - 1);
					XFnc del = (XFnc)m_htxFncDelegates[FncName];
					if (del != null)
					{
						object o = null;
						List<string> list;
						if (parms.Length > 0 && 
							TStatus.Ok != Utility.Detokenize(parms, out list, m_commaDelim))
						    return TStatus.Error;

						oVal = del.Invoke(o);
						return TStatus.Ok;
					}
				}
			}
			return TStatus.Error;
		}

		private TStatus eval(int iStmt, int iVal, ref object oVal, Hashtable htRef, object[] oResult)
		{
			return eval(GetStatementDef(iStmt), iVal, ref oVal, htRef, oResult);
		}

		private TStatus eval(FncDef.StatementDef sd, int iVal, ref object oVal, Hashtable htRef, object[] oResult)
		{
			if (sd != null)
			{
				// A value already stored on the statement, such as an enum resolved in initStmt or
				// a value set through SetValue, takes precedence over parsing the Var token.
				if (sd.Val(iVal) != null)
				{
					oVal = sd.Val(iVal);
					return TStatus.Ok;
				}
				return eval(sd.Var(iVal), ref oVal, htRef, oResult);	
			}
			return TStatus.Error;
		}


		private static TStatus evalEnum(List<string> sComp, ref object oVal)
		{
			TStatus status = TStatus.Error;
			oVal = null;
			if (sComp.Count == 3)
			{
				try
				{
					// Type.GetType must resolve the name in sComp[1], otherwise parsing fails and
					// Error is returned with oVal null.
					oVal = Enum.Parse(Type.GetType(sComp[1]), sComp[2]);
					status = TStatus.Ok;
				}
				catch {}
			}
			return status;
		}

		// (varType, dataType, name)
		private enum VarComponent
		{
			VarType = 0,
			DataType = 1,
			Name = 2
		};


		private static string GetComponent(string var, VarComponent component)
		{
			List<string> list;
			// Returns "" unless the token has exactly three '|' parts.
			return (Utility.Detokenize(var, out list, m_paramDelim) == TStatus.Ok && list.Count == 3) ? list[(int)component] : "";
		}
		public TStatus CopyParms(TRule rule)
		{
			if (rule == null)
				return TStatus.InvalidParameter;

			int count = rule.StatementCount;

			// copy the rulle assocd. with each parameter.
			for (int i = 0; i < count; i++)
			{
				// get statement.
                FncDef.StatementDef stmt = rule.GetStatementDef(i);
				if (stmt != null)
				{
					// Values are copied from the other rule's statements into this rule's
					// statements whose Var tokens match exactly.
					if (stmt.Var1.IndexOf("parm") != -1)
						SetValue(stmt.Var1, stmt.Val1);
					if (stmt.Var2.IndexOf("parm") != -1)
						SetValue(stmt.Var2, stmt.Val2);
				}
			}
			return TStatus.Ok;
		}

		private static TStatus convertVal(object val1, ref object val2)
		{
			try
			{
				val2 = Convert.ChangeType(val2, val1.GetType());
				return TStatus.Ok;
			}
			catch {}
			return TStatus.Error;
		}

		public static bool IsConditional(FncDef.StatementDef sd)
		{
			// A conditional needs a Return, an operator other than "=", and a non-empty Var2.
			return (sd != null &&
					sd.Return != null &&
					sd.Operation != null &&
					0 != string.CompareOrdinal(sd.Operation, "=") &&
					sd.Var2 != null && sd.Var2.Length > 0);
		}
		#endregion
	}
}
