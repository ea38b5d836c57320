/*
 * Turns a binary oBIX byte stream into XmlReader nodes. Each Read call settles the node on top of
 * a stack and then takes one header byte. It masks that byte with 0x7c to choose an object
 * handler, which pushes an element node. For value types, the handler decodes the payload into a
 * "val" attribute. If the header's more bit is set, facet headers follow, and a second handler
 * table turns them into attributes. Every inline string is appended to a shared store, so later
 * headers can refer back to it by index, and bytes must be consumed strictly in stream order.
 * Decoders report failure by returning null, which moves readState to Error.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;
using System.Net;
using System.Globalization;
using System.Collections.Generic;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.BinaryObixXmlReaderWriter
{
    public class XmlBinObixReader : XmlReader
    {
        /// <summary>
        /// All decoders read from this one reader, so each decode consumes its payload bytes
        /// immediately after the header that selected it.
        /// </summary>
        BinaryReader reader;
        /// <summary>
        /// One element on the stack. The OrderedDictionary keeps attributes in insertion order, so
        /// the positions used by currentAttribute and GetAttribute(int) follow the order in which
        /// "val" and the facets were read.
        /// </summary>
        private class Node
        {
            internal XmlNodeType nodeType;
            internal bool isEnd = false;
            internal bool isEmpty = false;
            internal string name = String.Empty;
            /// <summary>
            /// Nodes built by CreateElementNode keep this empty string, because decoded values go
            /// into the "val" attribute; as a result NodeType and HasValue never see text on them.
            /// </summary>
            internal object value = String.Empty;
            internal OrderedDictionary attributes = new System.Collections.Specialized.OrderedDictionary();
            /// <summary>
            /// -1 means the reader is positioned on the element itself; any other value is a
            /// position in attributes.
            /// </summary>
            internal int currentAttribute = -1;
            internal XmlSpace xmlSpace = XmlSpace.Default;
            internal string xmlLang = CultureInfo.CurrentCulture.ThreeLetterISOLanguageName;
            internal string xmlBase = String.Empty;
        }

        private static void Main()
        {
        }

        /// <summary>
        /// Stack of open element nodes; the top is the current node, and Count - 1 gives the Depth.
        /// </summary>
        Stack nodes = new Stack();
        XmlNameTable nameTable = new NameTable();
        /// <summary>
        /// Every inline string is appended here in decoding order, whether it is an element value,
        /// a facet or a custom key, and an index-encoded string is looked up by position: after
        /// inline "a" then "b", index 1 yields "b".
        /// </summary>
        ArrayList stringStore = new ArrayList();
        /// <summary>
        /// Starts at Initial and becomes Interactive on the first Read. Decoders set it to Error,
        /// the end of the stream sets EndOfFile, and Close sets Closed; most members return
        /// defaults in any state except Interactive.
        /// </summary>
        ReadState readState = ReadState.Initial;

        /// <summary>
        /// Both handler tables must be filled before the first Read, because Read and ReadFacets
        /// index them by header code.
        /// </summary>
        public XmlBinObixReader(BinaryReader reader)
        {
            this.reader = reader;

            PopulateObixHandlerDictionary();
            PopulateObixFacetHandlerDictionary();
        }

        public XmlBinObixReader(string source)
        {
            // FileMode.Open requires the file to exist; the stream is released only through Close,
            // which closes the BinaryReader.
            FileStream fileStream = File.Open(source, FileMode.Open);
            reader = new BinaryReader(fileStream);

            PopulateObixHandlerDictionary();
            PopulateObixFacetHandlerDictionary();
        }

        public XmlBinObixReader(Stream stream)
        {
            reader = new BinaryReader(stream);

            PopulateObixHandlerDictionary();
            PopulateObixFacetHandlerDictionary();
        }

        private void Push(Node node)
        {
            nodes.Push(node);
        }

        /// <summary>
        /// Returns null on an empty stack instead of throwing; members that dereference Peek()
        /// directly expect a node to be present.
        /// </summary>
        private Node Peek()
        {
            Node node = null;

            if (nodes.Count > 0)
            {
                node = ((Node)nodes.Peek());
            }

            return node;
        }

        private Node Pop()
        {
            Node node = null;

            if (nodes.Count > 0)
            {
                node = ((Node)nodes.Pop());
            }

            return node;
        }

        // BIX FACET STUFF
        Dictionary<byte, ReadFacetHandleDelegate> ObixFacetHandlers;
        /// <summary>
        /// The handler receives the whole header byte, because most facet values take their
        /// encoding, or the value itself, from bits 0-1.
        /// </summary>
        delegate void ReadFacetHandleDelegate(Node node, byte facet);

        /// <summary>
        /// Keys are facet codes, that is, bits 2-6 of the header. 0x4c and 0x50 both produce
        /// "status" and differ only in which group of status names bits 0-1 select.
        /// </summary>
        private void PopulateObixFacetHandlerDictionary()
        {
            ObixFacetHandlers = new Dictionary<byte, ReadFacetHandleDelegate>()
			{
				{ 0x08, new ReadFacetHandleDelegate(HandleNameFacet) },
				{ 0x0c, new ReadFacetHandleDelegate(HandleHrefFacet) },
				{ 0x10, new ReadFacetHandleDelegate(HandleIsFacet) },
				{ 0x14, new ReadFacetHandleDelegate(HandleOfFacet) },
				{ 0x18, new ReadFacetHandleDelegate(HandleInFacet) },
				{ 0x1c, new ReadFacetHandleDelegate(HandleOutFacet) },
				{ 0x20, new ReadFacetHandleDelegate(HandleNullFacet) },
				{ 0x24, new ReadFacetHandleDelegate(HandleIconFacet) },
				{ 0x28, new ReadFacetHandleDelegate(HandleDislaynameFacet) },
				{ 0x2c, new ReadFacetHandleDelegate(HandleDisplayFacet) },
				{ 0x30, new ReadFacetHandleDelegate(HandleWritableFacet) },
				{ 0x34, new ReadFacetHandleDelegate(HandleMinFacet) },
				{ 0x38, new ReadFacetHandleDelegate(HandleMaxFacet) },
				{ 0x3c, new ReadFacetHandleDelegate(HandleUnitFacet) },
				{ 0x40, new ReadFacetHandleDelegate(HandlePrecisionFacet) },
				{ 0x44, new ReadFacetHandleDelegate(HandleRangeFacet) },
				{ 0x48, new ReadFacetHandleDelegate(HandleTimezoneFacet) },
				{ 0x4c, new ReadFacetHandleDelegate(HandleStatus0Facet) },
				{ 0x50, new ReadFacetHandleDelegate(HandleStatus1Facet) },
				{ 0x54, new ReadFacetHandleDelegate(HandleCustomFacet) }
			};
        }

        private void HandleNameFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "name");
        }

        private void HandleHrefFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "href");
        }

        private void HandleIsFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "is");
        }

        private void HandleOfFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "of");
        }

        private void HandleInFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "in");
        }

        private void HandleOutFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "out");
        }

        /// <summary>
        /// A bool facet carries its value in the header's low bits and reads no further bytes.
        /// </summary>
        private void HandleNullFacet(Node node, byte facet)
        {
            AddBoolAttribute(node, facet, "null");
        }

        private void HandleIconFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "icon");
        }

        private void HandleDislaynameFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "displayName");
        }

        private void HandleDisplayFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "display");
        }

        private void HandleWritableFacet(Node node, byte facet)
        {
            AddBoolAttribute(node, facet, "writable");
        }

        /// <summary>
        /// How min and max are decoded depends on the element's name, so these facets only decode
        /// for the element types listed in AddMinMaxAttribute.
        /// </summary>
        private void HandleMinFacet(Node node, byte facet)
        {
            AddMinMaxAttribute(node, facet, "min");
        }

        private void HandleMaxFacet(Node node, byte facet)
        {
            AddMinMaxAttribute(node, facet, "max");
        }

        private void HandleUnitFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "unit");
        }

        private void HandlePrecisionFacet(Node node, byte facet)
        {
            AddIntAttribute(node, facet, "precision");
        }

        private void HandleRangeFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "range");
        }

        private void HandleTimezoneFacet(Node node, byte facet)
        {
            AddStringAttribute(node, facet, "tz");
        }

        /// <summary>
        /// The same low-bit value gives a different status name in group 0 than in group 1; see
        /// DecodeStatus.
        /// </summary>
        private void HandleStatus0Facet(Node node, byte facet)
        {
            AddStatusAttribute(node, facet, 0);
        }

        private void HandleStatus1Facet(Node node, byte facet)
        {
            AddStatusAttribute(node, facet, 1);
        }

        /// <summary>
        /// The key uses the next byte as its own string header, so it can be inline or a store
        /// index. A second header then selects the value's decoder by code. For example, 0x08
        /// followed by an inline key and a bool header with low bits 1 stores key=true.
        /// </summary>
        private void HandleCustomFacet(Node node, byte facet)
        {
            String key = DecodeString(reader.ReadByte());
            Object value = null;

            byte nextByte = reader.ReadByte();

            // These codes match the object header codes; any other code leaves value null and
            // leads to Error.
            switch ((byte)(nextByte & 0x7c))
            {
                case 0x08: /* bool */
                    value = DecodeBool(nextByte);
                    break;
                case 0x0c: /* int */
                    value = DecodeInteger(nextByte);
                    break;
                case 0x10: /* real */
                    value = DecodeReal(nextByte);
                    break;
                case 0x14: /* str */
                    value = DecodeString(nextByte);
                    break;
                case 0x18: /* enum */
                    value = DecodeString(nextByte);
                    break;
                case 0x1c: /* uri */
                    value = DecodeString(nextByte);
                    break;
                case 0x20: /* abstime */
                    value = DecodeAbstime(nextByte);
                    break;
                case 0x24: /* reltime */
                    value = DecodeReltime(nextByte);
                    break;
                case 0x28: /* date */
                    value = DecodeDate(nextByte);
                    break;
                case 0x2c: /* time */
                    value = DecodeTime(nextByte);
                    break;
            }

            // The non-short-circuit | tests both operands. Either one being null sets Error and
            // adds nothing. A key already present makes OrderedDictionary.Add throw
            // ArgumentException.
            if (key == null |  value == null)
            {
                readState = ReadState.Error;
                return;
            }

            node.attributes.Add(key, value);
            nameTable.Add(key);
        }

        /// <summary>
        /// Reads facet headers for the top node for as long as the more bit is set. Each handler
        /// consumes its payload before the next header byte is read. An unknown code sets Error,
        /// but the loop still continues if that header's more bit is set.
        /// </summary>
        private void ReadFacets()
        {
            Node node = Peek();

            bool moreBit;
            bool isEmpty = false;

            try
            {
                do
                {
                    byte obixFacetHeader = reader.ReadByte();
                    moreBit = ((obixFacetHeader & 0x80) == 0x80);
                    byte facetCode = (byte)(obixFacetHeader & 0x7c);

                    // Code 0x04, HasChildrenCode in the writer's table, has no handler and carries
                    // no payload; it only sets the local flag.
                    if (facetCode == 0x04)
                    {
                        isEmpty = true;
                    }
                    else
                    {
                        try
                        {
                            ObixFacetHandlers[facetCode].Invoke(node, obixFacetHeader);
                        }
                        catch (KeyNotFoundException)
                        {
                            readState = ReadState.Error;
                        }
                    }
                } while (moreBit);
            }
            catch (EndOfStreamException)
            {
                readState = ReadState.Error;
            }

            // When no 0x04 facet was seen, the node is marked empty, and the next Read pops it;
            // otherwise it stays open until a 0x44 end code. For example, name then 0x04 leaves
            // the element open for children.
            if (!isEmpty)
            {
                node.isEmpty = true;
            }
        }

        /// <summary>
        /// The element's type name picks the payload decoder; str and list also read an integer.
        /// Any other type, such as obj or bool, yields null and Error. Successful values are stored
        /// as their ToString text.
        /// </summary>
        private void AddMinMaxAttribute(Node node, byte facet, string p)
        {
            String type = node.name;
            Object value = null;

            switch (type)
            {
                case "int":
                    value = DecodeInteger(facet);
                    break;
                case "real":
                    value = DecodeReal(facet);
                    break;
                case "abstime":
                    value = DecodeAbstime(facet);
                    break;
                case "date":
                    value = DecodeDate(facet);
                    break;
                case "time":
                    value = DecodeTime(facet);
                    break;
                case "reltime":
                    value = DecodeReltime(facet);
                    break;
                case "str":
                    value = DecodeInteger(facet);
                    break;
                case "list":
                    value = DecodeInteger(facet);
                    break;
            }

            if ( value == null)
            {
                readState = ReadState.Error;
                return;
            }

            node.attributes.Add(p, value.ToString());
            nameTable.Add(p);
        }

        /// <summary>
        /// Reads no bytes. Low bits 0 give false and 1 gives true; 2 or 3 decode to null and set
        /// Error.
        /// </summary>
        private void AddBoolAttribute(Node node, byte facet, string p)
        {
            Object value = DecodeBool(facet);

            if (value == null)
            {
                readState = ReadState.Error;
                return;
            }

            node.attributes.Add(p, value);
            nameTable.Add(p);
        }

        private void AddIntAttribute(Node node, byte facet, string p)
        {
            Object value = DecodeInteger(facet);
            if (value == null)
            {
                readState = ReadState.Error;
                return;
            }

            node.attributes.Add(p, value);
            nameTable.Add(p);
        }

        private void AddStatusAttribute(Node node, byte facet, int p)
        {
            String value = DecodeStatus(facet, p);
            if (value == null)
            {
                readState = ReadState.Error;
                return;
            }

            node.attributes.Add("status", value);
            nameTable.Add("status");
        }

        /// <summary>
        /// The value is decoded even when the key already exists, so its bytes are consumed and an
        /// inline string still enters the store; only the first occurrence is kept.
        /// </summary>
        private void AddStringAttribute(Node node, byte facet, String key)
        {
            String value = DecodeString(facet);

            if (value == null)
            {
                readState = ReadState.Error;
                return;
            }

            if (!node.attributes.Contains(key))
            {
                node.attributes.Add(key, value);
                nameTable.Add(value);
            }
        }

        /// <summary>
        /// Precedence is: attribute cursor in range gives Attribute, then a non-empty node value
        /// gives Text, then isEnd gives EndElement, and otherwise the node's own stored type is
        /// returned.
        /// </summary>
        public override XmlNodeType NodeType
        {
            get
            {
                if (readState != ReadState.Interactive || nodes.Count <= 0)
                {
                    return XmlNodeType.None;
                }

                Node lastNode = Peek();
                XmlNodeType nodeType = lastNode.nodeType;

                if (lastNode.currentAttribute > -1 && lastNode.currentAttribute < lastNode.attributes.Count)
                {
                    nodeType = XmlNodeType.Attribute;
                }
                else if (!String.IsNullOrEmpty(lastNode.value.ToString()))
                {
                    nodeType = XmlNodeType.Text;
                }
                else if (lastNode.isEnd)
                {
                    nodeType = XmlNodeType.EndElement;
                }

                return nodeType;
            }
        }

        public override string Name
        {
            get
            {
                if (readState != ReadState.Interactive || nodes.Count <= 0)
                {
                    return String.Empty;
                }

                Node lastNode = Peek();
                string name = lastNode.name;

                if (NodeType == XmlNodeType.Attribute)
                {
                    // The keys are copied into an array because OrderedDictionary's integer
                    // indexer returns values, not keys.
                    string[] attributeKeys = new string[lastNode.attributes.Count];
                    lastNode.attributes.Keys.CopyTo(attributeKeys, 0);
                    name = attributeKeys[lastNode.currentAttribute];
                }

                return name;
            }
        }

        public override string LocalName
        {
            get
            {
                // Split(':')[1] takes only the second piece, so "a:b:c" gives "b".
                if (Name.IndexOf(':') > -1)
                {
                    return Name.Split(':')[1];
                }

                return Name;
            }
        }

        public override string Prefix
        {
            get
            {
                if (Name.IndexOf(':') > -1)
                {
                    return Name.Split(':')[0];
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// No namespaces are tracked, so every node reports an empty namespace.
        /// </summary>
        public override string NamespaceURI
        {
            get { return String.Empty; }
        }

        public override string BaseURI
        {
            get
            {
                if (readState == ReadState.Interactive && nodes.Count > 0)
                {
                    return Peek().xmlBase;
                }

                return String.Empty;
            }
        }

        public override XmlSpace XmlSpace
        {
            get
            {
                if (readState == ReadState.Interactive &&  nodes.Count > 0)
                {
                    return Peek().xmlSpace;
                }

                return XmlSpace.Default;
            }
        }

        public override string XmlLang
        {
            get
            {
                if (readState == ReadState.Interactive && nodes.Count > 0)
                {
                    return Peek().xmlLang;
                }

                return CultureInfo.CurrentCulture.ThreeLetterISOLanguageName;
            }
        }

        public override XmlNameTable NameTable
        {
            get { return nameTable; }
        }

        public override ReadState ReadState
        {
            get { return readState; }
        }

        /// <summary>
        /// The root element is depth 0, and an attribute sits one level below its element, so a
        /// root attribute reports 1.
        /// </summary>
        public override int Depth
        {
            get
            {
                if (readState != ReadState.Interactive)
                {
                    return 0;
                }

                int depth = nodes.Count > 0 ? nodes.Count - 1 : 0;

                Node lastNode = Peek();

                if (lastNode != null && lastNode.currentAttribute != -1)
                {
                    depth = depth + 1;
                }

                return depth;
            }
        }

        public override string Value
        {
            get
            {
                string value;
                object asObject = ValueObject;

                // Bools are lowercased to "true"/"false"; other values use plain ToString, so
                // numbers and DateTime values follow the current culture's formatting.
                if (asObject is bool)
                {
                    value = asObject.ToString().ToLower();
                }
                else
                {
                    value = asObject.ToString();
                }

                return value;
            }
        }

        /// <summary>
        /// Returns the decoded object rather than text. Depending on the decoder, that is a bool,
        /// byte, int, long, float, double, DateTime, TimeSpan or string; for example, an integer
        /// with encoding 0 comes back as a byte.
        /// </summary>
        public Object ValueObject
        {
            get
            {
                Node node = Peek();

                if (readState != ReadState.Interactive || node == null)
                {
                    return String.Empty;
                }

                Object value = node.value;

                if (node.currentAttribute > -1 && node.currentAttribute < node.attributes.Count)
                {
                    value = node.attributes[node.currentAttribute];
                }

                return value;
            }
        }

        public override bool HasValue
        {
            get
            {
                if (readState != ReadState.Interactive)
                {
                    return false;
                }

                // Looks only at the node's own value and ignores the attribute cursor.
                return (!String.IsNullOrEmpty(Peek().value.ToString()));
            }
        }

        public override bool IsEmptyElement
        {
            get
            {
                // Set by ReadFacetsOrEnd when there is no more bit, or by ReadFacets when no 0x04
                // facet appeared.
                return Peek().isEmpty;
            }
        }

        public override int AttributeCount
        {
            get
            {
                if (readState != ReadState.Interactive)
                {
                    return 0;
                }

                Node node = Peek();
                int attributeCount = 0;
                
                if (node != null)
                {
                    attributeCount = node.attributes.Count;
                }

                return attributeCount;
            }
        }

        public override bool IsDefault
        {
            get { return false; }
        }

        public override string GetAttribute(string name)
        {
            Node node = Peek();

            if (node == null || readState != ReadState.Interactive)
            {
                return string.Empty;
            }

            // OrderedDictionary's string indexer returns null for a missing key, so an unknown
            // name gives null, while a non-interactive reader gives an empty string.
            return node.attributes[name] == null ? null : node.attributes[name].ToString();
        }

        public override string GetAttribute(string name, string namespaceURI)
        {
            return GetAttribute(name);
        }

        public override string GetAttribute(int i)
        {
            Node node = Peek();

            if (node == null || readState != ReadState.Interactive)
            {
                return string.Empty;
            }

            // An index outside 0..Count-1 makes OrderedDictionary throw
            // ArgumentOutOfRangeException.
            return node.attributes[i].ToString();
        }

        public override String this[int i]
        {
            get { return GetAttribute(i); }
        }

        public override String this[string name]
        {
            get { return GetAttribute(name); }
        }

        public override String this[string name, string namespaceURI]
        {
            get { return GetAttribute(name, namespaceURI); }
        }

        public override bool MoveToAttribute(string name)
        {
            Node node = Peek();

            if (node == null || readState != ReadState.Interactive)
            {
                return false;
            }

            String value = null;

            // Stored values are never null, because every adder rejects null first, so a non-null
            // lookup means the key exists.
            if (node.attributes[name] != null)
            {
                value = node.attributes[name].ToString();
            }

            if (value != null)
            {
                string[] attributeKeys = new string[node.attributes.Count];
                node.attributes.Keys.CopyTo(attributeKeys, 0);
                // Array.IndexOf finds the key's insertion position, which is the position the
                // cursor uses.
                MoveToAttribute(Array.IndexOf(attributeKeys, name));
                return true;
            }

            return false;
        }

        public override bool MoveToAttribute(string name, string ns)
        {
            return MoveToAttribute(name);
        }

        public override void MoveToAttribute(int i)
        {
            if (readState != ReadState.Interactive)
            {
                return;
            }
            
            Node node = Peek();

            // Only the upper bound is checked: an index at or past Count leaves the cursor
            // unchanged, and -1 returns it to the element.
            if (i < node.attributes.Count)
            {
                node.currentAttribute = i;
            }                
        }

        public override bool MoveToFirstAttribute()
        {
            if (readState != ReadState.Interactive)
            {
                return false;
            }

            if (Peek().attributes.Count > 0)
            {
                MoveToAttribute(0);
                return true;
            }

            return false;
        }

        public override bool MoveToNextAttribute()
        {
            if (readState != ReadState.Interactive)
            {
                return false;
            }

            Node node = Peek();

            // From -1 this moves to position 0, so repeated calls walk every attribute starting
            // from the element; the call at the last attribute returns false.
            if (node != null && node.currentAttribute + 1 < node.attributes.Count)
            {
                node.currentAttribute++;
                return true;
            }

            return false;
        }

        public override bool MoveToElement()
        {
            if (readState != ReadState.Interactive)
            {
                return false;
            }

            Node node = Peek();

            if (node.currentAttribute != -1)
            {
                node.currentAttribute = -1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Before reading the next header, Read resolves the current top node: end and empty nodes
        /// are popped, and an open element is flagged isEnd. Trace for obj(0x04 facet), int without
        /// facets, 0x44: Read 1 pushes obj; Read 2 flags obj and pushes the empty int; Read 3 pops
        /// int, and HandleEndChildren replaces obj with a fresh end node; Read 4 pops that node.
        /// </summary>
        public override bool Read()
        {
            bool result = false;

            if (readState == ReadState.Initial)
            {
                readState = ReadState.Interactive;
            }

            Node node = Peek();

            if (node != null)
            {
                if (node.isEnd)
                {
                    Pop();
                }
                else if (node.isEmpty)
                {
                    Pop();
                }
                else
                {
                    node.isEnd = true;
                }
            }

            try
            {
                byte objectHeader = reader.ReadByte();
                result = HandleRead(objectHeader);
            }
            catch (EndOfStreamException)
            {
                readState = ReadState.EndOfFile;
            }

            return result;
        }

        // OBIX OBJECT STUFF
        Dictionary<byte, ReadHandleDelegate> ObixObjectHandlers;
        /// <summary>
        /// Returns true when the element, its value and its facets decoded without Error.
        /// </summary>
        delegate bool ReadHandleDelegate(byte objHeader);


        private void PopulateObixHandlerDictionary()
        {
            // Keys are object codes, the same values as ObjCode through ChildrenEndCode in the
            // writer's table.
            ObixObjectHandlers = new Dictionary<byte, ReadHandleDelegate>()
			{
				{ 0x04, new ReadHandleDelegate(HandleObixObj) },
				{ 0x08, new ReadHandleDelegate(HandleObixBool) },
				{ 0x0c, new ReadHandleDelegate(HandleObixInt) },
				{ 0x10, new ReadHandleDelegate(HandleObixReal) },
				{ 0x14, new ReadHandleDelegate(HandleObixString) },
				{ 0x18, new ReadHandleDelegate(HandleObixEnum) },
				{ 0x1c, new ReadHandleDelegate(HandleObixUri) },
				{ 0x20, new ReadHandleDelegate(HandleObixAbstime) },
				{ 0x24, new ReadHandleDelegate(HandleObixReltime) },
				{ 0x28, new ReadHandleDelegate(HandleObixDate) },
				{ 0x2c, new ReadHandleDelegate(HandleObixTime) },
				{ 0x30, new ReadHandleDelegate(HandleObixList) },
				{ 0x34, new ReadHandleDelegate(HandleObixOp) },
				{ 0x38, new ReadHandleDelegate(HandleObixFeed) },
				{ 0x3c, new ReadHandleDelegate(HandleObixRef) },
				{ 0x40, new ReadHandleDelegate(HandleObixErr) },
				{ 0x44, new ReadHandleDelegate(HandleEndChildren) }
			};
        }

        /// <summary>
        /// Types without a value payload: only the more bit decides whether facets are read.
        /// </summary>
        bool HandleSimpleType(byte objHeader, string type)
        {
            bool moreBit = ((objHeader & 0x80) == 0x80);
            Node elementNode = CreateElementNode(type);
    
            return ReadFacetsOrEnd(elementNode, moreBit);
        }

        delegate Object DecodeDelegate(byte objHeader);

        bool HandleComplexType(byte objHeader, string type, DecodeDelegate routine)
        {
            bool moreBit = ((objHeader & 0x80) == 0x80);
            Node elementNode = CreateElementNode(type);

            // The value payload directly follows the header, so it is decoded before any facets.
            // && skips the facets after a failed value, but the node has already been pushed.
            return (PopulateElementValue(elementNode, objHeader, routine) && ReadFacetsOrEnd(elementNode, moreBit));
        }

        bool HandleObixObj(byte objHeader)
        {
            return HandleSimpleType(objHeader, "obj");
        }

        bool HandleObixList(byte objHeader)
        {
            return HandleSimpleType(objHeader, "list");
        }

        bool HandleObixOp(byte objHeader)
        {
            return HandleSimpleType(objHeader, "op");
        }

        bool HandleObixFeed(byte objHeader)
        {
            return HandleSimpleType(objHeader, "feed");
        }

        bool HandleObixRef(byte objHeader)
        {
            return HandleSimpleType(objHeader, "ref");
        }

        bool HandleObixErr(byte objHeader)
        {
            return HandleSimpleType(objHeader, "err");
        }

        bool HandleObixBool(byte objHeader)
        {
            return HandleComplexType(objHeader, "bool", DecodeBool);
        }

        bool HandleObixInt(byte objHeader)
        {
            return HandleComplexType(objHeader, "int", DecodeInteger);
        }

        bool HandleObixReal(byte objHeader)
        {
            return HandleComplexType(objHeader, "real", DecodeReal);
        }

        bool HandleObixString(byte objHeader)
        {
            return HandleComplexType(objHeader, "str", DecodeString);
        }

        bool HandleObixEnum(byte objHeader)
        {
            return HandleComplexType(objHeader, "enum", DecodeString);
        }

        bool HandleObixUri(byte objHeader)
        {
            return HandleComplexType(objHeader, "uri", DecodeString);
        }

        bool HandleObixAbstime(byte objHeader)
        {
            return HandleComplexType(objHeader, "abstime", DecodeAbstime);
        }

        bool HandleObixReltime(byte objHeader)
        {
            return HandleComplexType(objHeader, "reltime", DecodeReltime);
        }

        bool HandleObixDate(byte objHeader)
        {
            return HandleComplexType(objHeader, "date", DecodeDate);
        }

        bool HandleObixTime(byte objHeader)
        {
            return HandleComplexType(objHeader, "time", DecodeTime);
        }

        /// <summary>
        /// Expects an open element on the stack. It swaps that element for a new node with the same
        /// name and no attributes, flagged isEnd, so NodeType reports EndElement.
        /// </summary>
        bool HandleEndChildren(byte objHeader)
        {
            Node lastNode = Peek();
            Pop();

            lastNode = CreateElementNode(lastNode.name);
            lastNode.isEnd = true;

            return true; 
        }

        bool HandleRead(byte objHeader)
        {
            bool result = false;

            // The mask drops the more bit and the encoding bits, so for example 0x8d and 0x0c both
            // choose the int handler.
            byte objectHeaderCode = (byte)(objHeader & 0x7c);

            try
            {
                result = ObixObjectHandlers[objectHeaderCode].Invoke(objHeader);
            }
            catch (KeyNotFoundException)
            {
                // An unknown code sets Error and makes Read return false, without consuming any
                // payload.
                readState = ReadState.Error;
            }               

            return result;
        }
  
        bool PopulateElementValue(Node elementNode, byte objHeader, DecodeDelegate decodeRoutine)
        {
            string val = "val";
            Object value = decodeRoutine(objHeader);

            if (value == null)
            {
                readState = ReadState.Error;
                return false;
            }

            // The decoded value becomes the "val" attribute, not the node's value, so callers
            // reach it through the attribute methods.
            elementNode.attributes.Add(val, value);
            nameTable.Add(val);
            return true;
        }

        Node CreateElementNode(string test)
        {
            Node elementNode = new Node();
            elementNode.nodeType = XmlNodeType.Element;
            elementNode.name = test;
            nameTable.Add(elementNode.name);
            // The node is pushed at once, so ReadFacets, which works on Peek(), attaches facets to
            // this node.
            Push(elementNode);

            return elementNode;
        }

        bool ReadFacetsOrEnd(Node elementNode, bool moreBit)
        {
            if (moreBit)
            {
                ReadFacets();
            }
            else
            {
                elementNode.isEmpty = true;
            }

            // Because readState is persistent, an Error set by the value decoder or by any earlier
            // step also makes this return false.
            if (readState == ReadState.Error)
            {
                return false;
            }

            return true;
        }

        Object DecodeBool(byte objHeader)
        {
            Object value = null;

            // The value lives in bits 0-1 of the header, so no bytes are read: 0 is false, 1 is
            // true, and 2 or 3 give null.
            if ((objHeader & 3) == 0)
            {
                value = false;
            }
            else if ((objHeader & 3) == 1)
            {
                value = true;
            }

            return value;
        }

        Object DecodeInteger(byte objHeader)
        {
            Object value = null;
            // Bits 0-1 choose the width: 0 is one unsigned byte, kept as a byte; 1 is two
            // big-endian bytes, so 0x01 0x2C gives 256+44=300; 2 is a 4-byte int; 3 is an 8-byte
            // long.
            byte encoding = (byte)(objHeader & 3);
            try
            {
                if (encoding == 0)
                {
                    value = reader.ReadByte();
                }
                else if (encoding == 1)
                {
                    byte highestOrderByte = reader.ReadByte();
                    byte lowestOrderByte = reader.ReadByte();
                    value = ((highestOrderByte * 256) + lowestOrderByte);
                }
                else if (encoding == 2)
                {
                    int intVal = (int)reader.ReadInt32();
                    // BinaryReader reads little-endian, and NetworkToHostOrder turns the
                    // big-endian wire value into host order.
                    value = IPAddress.NetworkToHostOrder(intVal);
                }
                else if (encoding == 3)
                {
                    long longVal = (long)reader.ReadInt64();
                    value = IPAddress.NetworkToHostOrder(longVal);
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        Object DecodeReal(byte objHeader)
        {
            Object value = null;
            byte encoding = (byte)(objHeader & 3);
            try
            {
                if (encoding == 0)
                {
                    byte[] buffer = reader.ReadBytes(4);
                    // ReadBytes returns a shorter array at the end of the stream instead of
                    // throwing, so the length check turns truncation into the same null result.
                    if (buffer.Length != 4)
                    {
                        throw new EndOfStreamException();
                    }
                    // Reversing the big-endian bytes puts them in the order BitConverter reads on
                    // a little-endian host. Encodings 2 and 3 leave the value null.
                    Array.Reverse(buffer);
                    value = BitConverter.ToSingle(buffer, 0);
                }
                else if (encoding == 1)
                {
                    byte[] buffer = reader.ReadBytes(8);
                    if (buffer.Length != 8)
                    {
                        throw new EndOfStreamException();
                    }
                    Array.Reverse(buffer);
                    value = BitConverter.ToDouble(buffer, 0);
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        Object DecodeAbstime(byte objHeader)
        {
            Object value = null;
            byte encoding = (byte)(objHeader & 3);
            try
            {
                if (encoding == 0)
                {
                    int time = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    // Encoding 0 is signed seconds: each second is 10,000,000 ticks added to the
                    // fixed base tick count, so 60 lands 600,000,000 ticks after that base.
                    DateTime date = new DateTime((time * 10000000L) + 630822816000000000);
                    value = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                }
                else if (encoding == 1)
                {
                    long time = IPAddress.NetworkToHostOrder(reader.ReadInt64());
                    // Encoding 1 counts nanoseconds. Dividing by 100 gives 100 ns ticks and drops
                    // any remainder below one tick.
                    DateTime date = new DateTime((time / 100) + 630822816000000000);
                    value = DateTime.SpecifyKind(date, DateTimeKind.Utc);
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        Object DecodeReltime(byte objHeader)
        {
            Object value = null;
            byte encoding = (byte)(objHeader & 3);
            try
            {
                if (encoding == 0)
                {
                    int time = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    // The same units as abstime but with no base offset: 90 seconds gives a
                    // TimeSpan of 1:30, and negative values give negative spans.
                    value = new TimeSpan(time * 10000000L);
                }
                else if (encoding == 1)
                {
                    long time = IPAddress.NetworkToHostOrder(reader.ReadInt64());
                    value = new TimeSpan(time / 100);
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        /// <summary>
        /// Decodes exactly as DecodeReltime does, returning the time as a TimeSpan.
        /// </summary>
        Object DecodeTime(byte objHeader)
        {
            Object value = null;
            byte encoding = (byte)(objHeader & 3);
            try
            {
                if (encoding == 0)
                {
                    int time = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    value = new TimeSpan(time * 10000000L);
                }
                else if (encoding == 1)
                {
                    long time = IPAddress.NetworkToHostOrder(reader.ReadInt64());
                    value = new TimeSpan(time / 100);
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        /// <summary>
        /// Ignores the header's encoding bits and always reads a 2-byte big-endian year, a month
        /// byte and a day byte. An impossible date such as month 13 throws
        /// ArgumentOutOfRangeException inside DateTime and becomes null.
        /// </summary>
        Object DecodeDate(byte objHeader)
        {
            Object value;

            try
            {
                Int16 year = IPAddress.NetworkToHostOrder(reader.ReadInt16());
                byte month = reader.ReadByte();
                byte day = reader.ReadByte();
                value = new DateTime(year, month, day);
            }
            catch (EndOfStreamException)
            {
                value = null;
            }
            catch (ArgumentOutOfRangeException)
            {
                value = null;
            }

            return value;
        }

        string DecodeString(byte objHeader)
        {
            String value = null;
            byte encoding = (byte)(objHeader & 3);

            try
            {
                if (encoding == 0)
                {
                    // Encoding 0 is UTF-8 up to a zero byte, and the terminator is not kept: 0x68
                    // 0x69 0x00 gives "hi". A lone 0x00 gives an empty string, which is still
                    // stored and counted.
                    var decoder = Encoding.UTF8.GetDecoder();

                    ArrayList buffer = new ArrayList();

                    byte byteValue = reader.ReadByte();

                    while (byteValue != 0)
                    {
                        buffer.Add(byteValue);
                        byteValue = reader.ReadByte();
                    }
                    
                    var bytes = (byte[])buffer.ToArray(typeof(byte));
                    var charArray = new char[decoder.GetCharCount(bytes, 0, bytes.Length)];
                    decoder.GetChars(bytes, 0, bytes.Length, charArray, 0);
                    value = new String(charArray);
                    stringStore.Add(value);
                }
                else if (encoding == 1)
                {
                    // Encoding 1 is a 16-bit big-endian position in stringStore. An out-of-range
                    // index, or encoding 2 or 3, returns null.
                    short index = IPAddress.NetworkToHostOrder(reader.ReadInt16());
                    if (index >= 0 && index < stringStore.Count)
                    {
                        value = (string)stringStore[index];
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }

            return value;
        }

        /// <summary>
        /// Bits 0-1 and the group select the name. Group 1 with bits 3 has no name and returns
        /// null, which the caller turns into Error.
        /// </summary>
        private static String DecodeStatus(byte facet, int p)
        {

            String value = null;

            switch ((byte)(facet & 0x03))
            {case 0:
                    if (p == 0)
                    {
                        value = "disabled";
                    }
                    else if (p == 1)
                    {
                        value = "alarm";
                    }
                    break;
                case 1:
                    if (p == 0)
                    {
                        value = "fault";
                    }
                    else if (p == 1)
                    {
                        value = "unacked";
                    }
                    break;
                case 2:
                    if (p == 0)
                    {
                        value = "down";
                    }
                    else if (p == 1)
                    {
                        value = "overridden";
                    }
                    break;
                case 3:
                    if (p == 0)
                    {
                        value = "unackedAlarm";
                    }
                    break;
            }

            return value;
        }

        public override bool EOF
        {
            get {
                return readState == ReadState.EndOfFile;
            }
        }

        public override void Close()
        {
            // Closing the BinaryReader also closes the underlying stream, and the Closed state
            // makes the state-checking members return their defaults.
            reader.Close();
            readState = ReadState.Closed;
        }

        public override bool ReadAttributeValue()
        {
            if (readState != ReadState.Interactive)
            {
                return false;
            }

            // Tests the top node's stored nodeType, not the attribute cursor.
            if (Peek().nodeType == XmlNodeType.Attribute)
            {
                return true;
            }

            return false;
        }

        public override string LookupNamespace(string prefix)
        {
            throw new NotSupportedException();
        }

        public override char QuoteChar
        {
            get { throw new NotSupportedException(); }
        }

        public override void ResolveEntity()
        {
            throw new NotSupportedException();
        }

        public override bool HasAttributes
        {
            get
            {
                if (readState != ReadState.Interactive)
                {
                    return false;
                }

                return (Peek().attributes.Count != 0);
            }
        }

        /// <summary>
        /// Pops the current node without reading any bytes, so its children left in the stream are
        /// returned by the following Read calls.
        /// </summary>
        public override void Skip()
        {
            if (readState != ReadState.Interactive)
            {
                return;
            }

            Pop();
        }
    }
}
