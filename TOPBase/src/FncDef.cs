/*
 * Describes a function as XML-serializable data: its id, name, val and rtntype attributes, its own
 * stmt elements, and any proc elements. Each proc element carries a type attribute and its own
 * list of stmt elements. StatementDef models one statement with id, two variables, op, rtn and
 * conj attributes, plus two object values and a default flag. Variables and values are held in
 * fixed two-slot arrays, so they can be reached by name or by index 0 or 1.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using TOPBase.Properties;

namespace TOPBase
{
    public class FncDef
    {
        /// <summary>
        /// One statement; the public parameterless constructor lets XmlSerializer create instances
        /// while reading stmt elements.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class StatementDef
        {
            public StatementDef()
            {
            }

            [XmlAttribute("id")]
            public string Identifier
            {
                get { return m_id; }
                set { m_id = value; }
            }

            [XmlAttribute("var1")]
            public string Var1
            {
                // Reads slot 0 of m_var, which starts as an empty string rather than null.
                get { return m_var[0]; }
                set { m_var[0] = value; }
            }

            [XmlAttribute("var2")]
            public string Var2
            {
                get { return m_var[1]; }
                set { m_var[1] = value; }
            }

            /// <summary>
            /// Index-based access to Var1 (0) or Var2 (1); any other index, e.g. -1 or 2, throws
            /// ArgumentOutOfRangeException before the array is touched.
            /// </summary>
            public string Var(int index)
            {
                if (index < 0 || index > 1)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return index == 0 ? Var1 : Var2;
            }

            [XmlAttribute("op")]
            public string Operation
            {
                get { return m_op; }
                set { m_op = value; }
            }

            [XmlAttribute("rtn")]
            public string Return
            {
                get { return m_rtn; }
                set { m_rtn = value; }
            }

            [XmlAttribute("conj")]
            public string Conj
            {
                get { return m_conj; }
                set { m_conj = value; }
            }

            /// <summary>
            /// Val1, Val2 and HasDefaultValue carry no XmlAttribute, so none of them is filled from
            /// the attributes above; Val1 and Val2 start as null.
            /// </summary>
            public object Val1
            {
                get { return m_val[0]; }
                set { m_val[0] = value; }
            }

            public object Val2
            {
                get { return m_val[1]; }
                set { m_val[1] = value; }
            }

            public bool HasDefaultValue
            {
                get { return m_hasDefaultValue; }
                set { m_hasDefaultValue = value; }
            }

            /// <summary>
            /// Same 0/1 mapping as Var, applied to the object values.
            /// </summary>
            public object Val(int index)
            {
                if (index < 0 || index > 1)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return index == 0 ? Val1 : Val2;
            }

            /// <summary>
            /// Both arrays are fixed at two slots; the properties and index accessors only ever use
            /// slots 0 and 1.
            /// </summary>
            private string[] m_var = new string[] { "", "" };
            private object[] m_val = new object[2];
            private string m_id;
            private string m_op;
            private string m_rtn;
            private string m_conj;
            private bool m_hasDefaultValue;
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class ProcDef
        {
            public ProcDef()
            {
            }

            [XmlAttribute("type")]
            public string Type
            {
                get { return m_type; }
                set { m_type = value; }
            }

            /// <summary>
            /// Each stmt child of a proc element becomes one entry, in document order; the array is
            /// null until assigned.
            /// </summary>
            [XmlElement("stmt")]
            public StatementDef[] Statements
            {
                get { return m_stmt; }
                set { m_stmt = value; }
            }

            private string m_type;
            private StatementDef[] m_stmt;
        }

        [XmlAttribute("id")]
        public string Identifier
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlAttribute("val")]
        public string Val
        {
            get { return m_val; }
            set { m_val = value; }
        }

        [XmlAttribute("rtntype")]
        public string ReturnType
        {
            get { return m_rtntype; }
            set { m_rtntype = value; }
        }

        /// <summary>
        /// Statements directly under the function; these share the element name stmt with the lists
        /// inside each ProcDef but are kept apart by nesting.
        /// </summary>
        [XmlElement("stmt")]
        public StatementDef[] Statement
        {
            get { return m_stmt; }
            set { m_stmt = value; }
        }

        [XmlElement("proc")]
        public ProcDef[] Proc
        {
            get { return m_proc; }
            set { m_proc = value; }
        }

        private StatementDef[] m_stmt;
        private ProcDef[] m_proc;
        private string m_id;
        private string m_name;
        private string m_val;
        private string m_rtntype;
    }
}
