/*
 * Encodes OBIX XML, fed in through the standard XmlWriter calls, into a compact binary stream
 * written by a BinaryWriter. Each started element and each attribute becomes a record on a stack.
 * A record is held back until its value is known, and it is written when the next attribute, a
 * child element or the end of its element arrives; a record written because something follows it
 * gets the TypeElement bit. Values are parsed from their text, numbers and times are packed into
 * the smallest fitting size, and a header byte combines the type code with a size option. Strings
 * go into a table that lasts as long as the writer, so a repeated string is written as a two-byte
 * index. Attribute text must come through WriteString between WriteStartAttribute and the next
 * structural call, and a "val" attribute must come before the element's other attributes.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using System.IO;
using System.Security.Permissions;



namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.BinaryObixXmlReaderWriter
{
    public partial class XmlBinObixWriter : XmlWriter
    {
        /// <summary>
        /// Destination for every encoded byte. Close closes it and Flush flushes it, so a
        /// BinaryWriter passed in by the caller is closed along with this writer.
        /// </summary>
        private BinaryWriter writer;
        /// <summary>
        /// Reported through WriteState. The matching calls move it to Prolog, Element, Attribute or
        /// Closed. It is set to Error just before an encoding failure throws, or when a value fails
        /// to parse.
        /// </summary>
        private WriteState writeState = WriteState.Start;
        private XmlSpace xmlSpace = XmlSpace.Default;
        /// <summary>
        /// Three-letter language name of the current culture at construction time; it is only
        /// reported through XmlLang and is never written to the stream.
        /// </summary>
        private string xmlLang = System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName;
        /// <summary>
        /// Records for the open elements, innermost on top. While an attribute waits for its value,
        /// its one facet sits above the innermost element; WriteString puts attribute text into
        /// whichever record is on top.
        /// </summary>
        private Stack obixObjFacets = new Stack();
        /// <summary>
        /// Every distinct string encoded so far, in first-use order. EncodeObixString looks values
        /// up here and writes a repeat as its index instead of its bytes. The table is never
        /// cleared, so indexes run across the whole output.
        /// </summary>
        private ArrayList stringStore = new ArrayList();

        /// <summary>
        /// Wraps the given BinaryWriter as is; constructing writes nothing.
        /// </summary>
        public XmlBinObixWriter(BinaryWriter writer)
        {
            this.writer = writer;
        }

        public XmlBinObixWriter(Stream stream)
        {
            this.writer = new BinaryWriter(stream);
        }

        /// <summary>
        /// The BinaryWriter made here over the opened file is owned by this writer and is closed in
        /// Close.
        /// </summary>
        public XmlBinObixWriter(string fileName)
        {
            // FileMode.Create makes the file, or truncates an existing one.
            FileStream fs = File.Open(fileName, FileMode.Create);
            this.writer = new BinaryWriter(fs);
        }

        /// <summary>
        /// Private method to push a ObixObjFacet onto the stack.
        /// </summary>
        /// <param name="node">Node to be added to the stack.</param>
        void Push(ObixObjFacet node)
        {
            this.obixObjFacets.Push(node);
        }
        /// <summary>
        /// Private method to peek at the topmost item on the stack without popping it off.
        /// </summary>
        /// <returns>The item on the top of the stack, or null.</returns>
        ObixObjFacet Peek()
        {
            ObixObjFacet node = null;
            // Returning null on an empty stack lets WriteStartElement treat the root element as
            // having no parent.
            if (obixObjFacets.Count > 0)
            {
                node = (ObixObjFacet)obixObjFacets.Peek();
            }
            return node;
        }
        /// <summary>
        /// Private method to pop and return the topmost item on the stack.
        /// </summary>
        /// <returns>The item on the top of the stack, or null.</returns>
        ObixObjFacet Pop()
        {
            ObixObjFacet node = null;
            if (obixObjFacets.Count > 0)
            {
                node = (ObixObjFacet)obixObjFacets.Pop();
            }
            return node;
        }
        /// <summary>
        /// Private method to create the header portion of an OBIX object.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        ObixObjFacet CreateObj(string name)
        {
            ObixObjFacet oof = new ObixObjFacet();
            // Type 1 marks an element record. The Value set in each case is what gets encoded if
            // no "val" attribute replaces it, so an int or real without val is written as 0 and a
            // bool as false.
            oof.Type = 1;
            // Names are matched exactly and case-sensitively, and only the names listed below are
            // accepted.
            switch (name)
            {
                case ("obj"):
                    oof.Code = ObixEncoding.ObjCode;               
                    // Records with a null Value (obj, list, op, feed, ref, err, childrenEnd) are
                    // written by FlushObjFacet as their code byte alone.
                    oof.Value = null;
                    break;
                case ("bool"):
                    oof.Code = ObixEncoding.BoolCode;               
                    oof.Value = "false";
                    break;
                case ("int"):
                    oof.Code = ObixEncoding.IntCode;               
                    oof.Value = "0";
                    break;
                case ("real"):
                    oof.Code = ObixEncoding.RealCode;               
                    oof.Value = "0";
                    break;
                case ("str"):
                    oof.Code = ObixEncoding.StrCode;               
                    oof.Value = "";
                    break;
                case ("enum"):
                    oof.Code = ObixEncoding.EnumCode;               
                    oof.Value = "";
                    break;
                case ("abstime"):
                    oof.Code = ObixEncoding.AbstimeCode;               
                    // The default abstime and date are the minimum DateTime formatted by the
                    // current culture; DateTime.Parse in the encoders reads them back under that
                    // same culture.
                    oof.Value = Convert.ToString(new DateTime());
                    break;
                case ("reltime"):
                    oof.Code = ObixEncoding.ReltimeCode;               
                    oof.Value = "PT0H";             //"duration";
                    break;
                case ("date"):
                    oof.Code = ObixEncoding.DateCode;               
                    oof.Value = Convert.ToString(new DateTime().ToShortDateString());
                    break;
                case ("time"):
                    oof.Code = ObixEncoding.TimeCode;               
                    oof.Value = "00:00:00";         //"time";
                    break;
                case ("list"):
                    oof.Code = ObixEncoding.ListCode;               
                    oof.Value = null;
                    break;
                case ("uri"):
                    oof.Code = ObixEncoding.UriCode;               
                    oof.Value = ""; //"anyURI";
                    break;
                case ("op"):
                    oof.Code = ObixEncoding.OpCode;               
                    oof.Value = null;
                    break;
                case ("feed"):
                    oof.Code = ObixEncoding.FeedCode;               
                    oof.Value = null;
                    break;
                case ("ref"):
                    oof.Code = ObixEncoding.RefCode;               
                    oof.Value = null;
                    break;
                case ("err"):
                    oof.Code = ObixEncoding.ErrCode;               
                    oof.Value = null;
                    break;
                // WriteEndElement creates this record to close the children of an element that had
                // any; it is written at once and never pushed.
                case ("childrenEnd"):
                    oof.Code = ObixEncoding.ChildrenEndCode;               
                    oof.Value = null;
                    break;
                default:
                    // The state is set to Error before throwing so WriteState reports the failure.
                    // WriteStartElement calls this before it flushes anything, so an unknown name
                    // throws with nothing written.
                    writeState = WriteState.Error;
                    throw new InvalidOperationException("Invalid Obix element sent: " + name);
            }
            return oof;
        }
        /// <summary>
        /// Private method to create an OBIX attribute object.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns> 
        ObixObjFacet CreateFacet(string name)
        {
            ObixObjFacet oof = new ObixObjFacet();
            // Type 2 marks an attribute facet. The record on top of the stack, which is always an
            // element at each call site, is stored as the facet's element; FlushObjFacet needs it
            // to encode min and max.
            oof.Type = 2;
            ObixObjFacet oofp = Peek();
            oof.FacetElement = oofp; // contains this facets element value
            switch (name)
            {
                // WriteStartElement writes hasChildren as a single marker byte, and it needs no
                // value.
                case ("hasChildren"):
                    oof.Code = ObixEncoding.HasChildrenCode;               
                    oof.Value = null; // "bool"
                    break;
                case ("name"):
                    oof.Code = ObixEncoding.NameCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("href"):
                    oof.Code = ObixEncoding.HrefCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("is"):
                    oof.Code = ObixEncoding.IsCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("of"):
                    oof.Code = ObixEncoding.OfCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("in"):
                    oof.Code = ObixEncoding.InCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("out"):
                    oof.Code = ObixEncoding.OutCode;               
                    oof.Value = ""; // "string"
                    break;
                // A null facet goes through the bool encoder, so its text must parse as true or
                // false.
                case ("null"):
                    oof.Code = ObixEncoding.NullCode;                
                    oof.Value = ""; // "string"
                    break;
                case ("icon"):
                    oof.Code = ObixEncoding.IconCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("displayName"):
                    oof.Code = ObixEncoding.DisplayNameCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("display"):
                    oof.Code = ObixEncoding.DisplayCode;               
                    oof.Value = ""; // "string"
                    break;
                case ("writable"):
                    oof.Code = ObixEncoding.WritableCode;               
                    oof.Value = "false"; // "bool"
                    break;
                // min and max start as "0", but FlushObjFacet encodes them according to the type
                // of the element they belong to.
                case ("min"):
                    oof.Code = ObixEncoding.MinCode;               
                    oof.Value = "0"; // "parent"
                    break;
                case ("max"):
                    oof.Code = ObixEncoding.MaxCode;               
                    oof.Value = "0"; // "parent"
                    break;
                case ("unit"):
                    oof.Code = ObixEncoding.UnitCode;               
                    oof.Value = ""; // "uri"
                    break;
                case ("precision"):
                    oof.Code = ObixEncoding.PrecisionCode;               
                    oof.Value = "0";
                    break;
                case ("range"):
                    oof.Code = ObixEncoding.RangeCode;               
                    oof.Value = ""; // "uri"
                    break;
                case ("tz"):
                    oof.Code = ObixEncoding.TzCode;               
                    oof.Value = ""; // "string"
                    break;
                // The status text is encoded by EncodeObixStatus, which accepts only the names it
                // maps and throws on any other text.
                case ("status"):
                    oof.Code = ObixEncoding.StatusCode;
                    oof.Value = "ok";
                    break;
                default:
                    // Any other non-empty name becomes a custom facet that keeps its name. Its
                    // value type must be set through WriteValue(CustomFacetType) before it is
                    // flushed, or EncodeCustomFacet throws.
                    if (!string.IsNullOrEmpty(name))
                    {
                        oof.Code = ObixEncoding.CustomCode;               
                        oof.Value = null;
                        oof.Name = name;
                    }
                    else
                    {
                        writeState = WriteState.Error;
                        throw new InvalidOperationException("Null or empty Obix facet sent:"); //no name is not good
                    }      
                    break;
            }
            return oof;
        }
        /// <summary>
        /// Private method to flush an object or a facet to the binary stream.  This method also
        /// does type conversions and binary encoding.
        /// </summary>
        /// <param name="oof">ObixObjFacet to write.</param>
        private void FlushObjFacet(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            // The code is masked with PrimaryMask before a case is chosen, so only the bits that
            // mask keeps decide the case. Most encoders still write the full, unmasked code byte.
            byte code = Convert.ToByte(oof.Code & ObixEncoding.PrimaryMask);
            // Type 1 records are elements and Type 2 records are attribute facets. A record of any
            // other type leaves outBytes null and throws below.
            if(oof.Type == 1)
            {
                switch (code)
                {
                    #region Object Types

                    // Records without a value are a single byte holding the full code, which keeps
                    // any TypeElement bit set by WriteStartElement or WriteStartAttribute.
                    case (ObixEncoding.ObjCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.BoolCode):
                        outBytes = EncodeObixBool(oof);
                        break;
                    case (ObixEncoding.IntCode):
                        outBytes = EncodeObixInt(oof);
                        break;
                    case (ObixEncoding.RealCode):
                        outBytes = EncodeObixReal(oof);
                        break;
                    case (ObixEncoding.StrCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    // enum and uri values are encoded like strings, so they share the string table
                    // and its back-references.
                    case (ObixEncoding.EnumCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.UriCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.AbstimeCode):
                        outBytes = EncodeObixAbstime(oof);
                        break;
                    case (ObixEncoding.ReltimeCode):
                        outBytes = EncodeObixReltime(oof);
                        break;
                    case (ObixEncoding.DateCode):
                        outBytes = EncodeObixDate(oof);
                        break;
                    case (ObixEncoding.TimeCode):
                        outBytes = EncodeObixTime(oof);
                        break;
                    case (ObixEncoding.ListCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.OpCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.FeedCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.RefCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.ErrCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    case (ObixEncoding.ChildrenEndCode):
                        outBytes = new byte[1];
                        outBytes[0] = oof.Code;
                        break;
                    default:
                        writeState = WriteState.Error;
                        break;
                    #endregion
                }
            }

            if (oof.Type == 2)
            {
                switch (code)
                {
                    #region Facet Types
                    // The hasChildren marker always writes the bare HasChildrenCode, whatever bits
                    // are set on the record.
                    case (ObixEncoding.HasChildrenCode):
                        outBytes = new byte[1];
                        outBytes[0] = ObixEncoding.HasChildrenCode;
                        break;
                    case (ObixEncoding.NameCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.HrefCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.IsCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.OfCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.InCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.OutCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.NullCode):
                        outBytes = EncodeObixBool(oof);
                        break;
                    case (ObixEncoding.DisplayNameCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.DisplayCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.IconCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.WritableCode):
                        outBytes = EncodeObixBool(oof);
                        break;
                    // min and max follow their element's type. Int, str and list elements encode
                    // them as integers, and a real element as a real. The time and date types use
                    // the matching encoder. Any other element type leaves outBytes null, so the
                    // method throws.
                    case (ObixEncoding.MinCode):
                        {
                            byte parentCode;
                            // FacetElement is the element that was under this facet when
                            // CreateFacet ran.
                            parentCode = Convert.ToByte(oof.FacetElement.Code & ObixEncoding.PrimaryMask);
                            switch (parentCode)
                            {
                                case (ObixEncoding.IntCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                case (ObixEncoding.RealCode):
                                    outBytes = EncodeObixReal(oof);
                                    break;
                                case (ObixEncoding.StrCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                case (ObixEncoding.AbstimeCode):
                                    outBytes = EncodeObixAbstime(oof);
                                    break;
                                case (ObixEncoding.ReltimeCode):
                                    outBytes = EncodeObixReltime(oof);
                                    break;
                                case (ObixEncoding.DateCode):
                                    outBytes = EncodeObixDate(oof);
                                    break;
                                case (ObixEncoding.TimeCode):
                                    outBytes = EncodeObixTime(oof);
                                    break;
                                case (ObixEncoding.ListCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                default:
                                    writeState = WriteState.Error;
                                    outBytes = null;
                                    break;
                            }
                            break;
                        }
                    case (ObixEncoding.MaxCode):
                        {
                            byte parentCode;
                            parentCode = Convert.ToByte(oof.FacetElement.Code & ObixEncoding.PrimaryMask);
                            switch (parentCode)
                            {
                                case (ObixEncoding.IntCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                case (ObixEncoding.RealCode):
                                    outBytes = EncodeObixReal(oof);
                                    break;
                                case (ObixEncoding.StrCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                case (ObixEncoding.AbstimeCode):
                                    outBytes = EncodeObixAbstime(oof);
                                    break;
                                case (ObixEncoding.ReltimeCode):
                                    outBytes = EncodeObixReltime(oof);
                                    break;
                                case (ObixEncoding.DateCode):
                                    outBytes = EncodeObixDate(oof);
                                    break;
                                case (ObixEncoding.TimeCode):
                                    outBytes = EncodeObixTime(oof);
                                    break;
                                case (ObixEncoding.ListCode):
                                    outBytes = EncodeObixInt(oof);
                                    break;
                                default:
                                    writeState = WriteState.Error;
                                    outBytes = null;
                                    break;
                            }
                            break;
                        }
                    case (ObixEncoding.UnitCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.PrecisionCode):
                        outBytes = EncodeObixInt(oof);
                        break;
                    case (ObixEncoding.RangeCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.TzCode):
                        outBytes = EncodeObixString(oof);
                        break;
                    case (ObixEncoding.StatusCode):
                        outBytes = EncodeObixStatus(oof);
                        break;
                    case (ObixEncoding.StatusCode + 4):
                        outBytes = EncodeObixStatus(oof);
                        break;
                    // Custom facets produce a compound record of code, name and typed value, built
                    // by EncodeCustomFacet.
                    case (ObixEncoding.CustomCode):
                        outBytes = EncodeCustomFacet(oof);
                        break;
                    default:
                        writeState = WriteState.Error;
                        break;
                    #endregion
                }                
            }

            // The record is marked written before the null check, so WriteEndElement does not
            // flush it again even when encoding failed.
            oof.Flushed = true;
            // Encoders that cannot parse or fit the value return null. That null is turned into an
            // InvalidOperationException here, after the state is set to Error.
            if (outBytes != null)
            {
                writer.Write(outBytes);
            }
            else
            {
                // if we didn't get any values, something is wrong
                writeState = WriteState.Error;
                throw new InvalidOperationException("Invalid Obix value sent: " + code.ToString("x") + ", " + oof.Value);
            }
        }
        /// <summary>
        /// Private method to encode custom facets.
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private byte[] EncodeCustomFacet(ObixObjFacet oof)
        {
            // The layout is the facet's code byte, then the name encoded as a str object, then the
            // value encoded as an object of CustomFacetValueType. For an unseen name "x" with int
            // value 5 this gives [code][StrCode, 78, 00][IntCode, 05].
            byte[] outBytes = new byte[1];
            outBytes[0] = oof.Code;

            // The name goes through EncodeObixString, so it joins the string table and a repeated
            // name becomes a three-byte index.
            ObixObjFacet oof2 = CreateObj("str");
            oof2.Value = oof.Name;
            byte[] tagBytes = EncodeObixString(oof2);
            // CustomFacetValueType is set only by WriteValue(CustomFacetType). A null or unlisted
            // type name falls to the default case and throws.
            string valueType = oof.CustomFacetValueType;
            byte[] valueBytes = null;
            switch (valueType)
            {
                case ("bool"):
                    // Each case builds a throwaway object record so the value carries the object
                    // code of its declared type rather than the facet's code.
                    oof2 = CreateObj("bool");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixBool(oof2);
                    break;
                case ("int"):
                    oof2 = CreateObj("int");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixInt(oof2);
                    break;
                case ("str"):
                    oof2 = CreateObj("str");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixString(oof2);
                    break;
                case ("real"):
                    oof2 = CreateObj("real");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixReal(oof2);
                    break;
                case ("enum"):
                    oof2 = CreateObj("enum");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixString(oof2);
                    break;
                case ("uri"):
                    oof2 = CreateObj("uri");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixString(oof2);
                    break;
                case ("abstime"):
                    oof2 = CreateObj("abstime");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixAbstime(oof2);
                    break;
                case ("reltime"):
                    oof2 = CreateObj("reltime");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixReltime(oof2);
                    break;
                case ("time"):
                    oof2 = CreateObj("time");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixTime(oof2);
                    break;
                case ("date"):
                    oof2 = CreateObj("date");
                    oof2.Value = oof.Value;
                    valueBytes = EncodeObixDate(oof2);
                    break;
                default:
                    writeState = WriteState.Error;
                    throw new InvalidOperationException("Invalid Obix custom facet sent: " + oof.Name);
            }
            if (valueBytes == null)
            {
                writeState = WriteState.Error;
                throw new InvalidOperationException("Invalid Obix custom facet value sent: " + valueType + ", " + oof.Value);                
            }
            byte[] returnBytes = new byte[outBytes.Length + tagBytes.Length + valueBytes.Length];
            outBytes.CopyTo(returnBytes, 0);
            // The name starts at offset 1, right after the single code byte, and the value follows
            // both.
            tagBytes.CopyTo(returnBytes, 1);
            valueBytes.CopyTo(returnBytes, tagBytes.Length + outBytes.Length);
            return returnBytes;
        }
        /// <summary>
        /// Private method to encode an OBIX time object.
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private byte[] EncodeObixTime(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            byte encodeOption = 0;
            try
            {
                // TimeSpan.Parse reads clock text such as "01:02:03". Unparseable text is caught
                // below and the method returns null.
                TimeSpan time = TimeSpan.Parse(oof.Value);
                // Only the millisecond component is tested. Without milliseconds the time is
                // written as whole seconds in four big-endian bytes with option 0: "01:02:03" is
                // 3723 seconds, bytes 00 00 0E 8B. Otherwise it is written as nanoseconds in eight
                // bytes with option 1.
                if (time.Milliseconds == 0)
                {
                    outBytes = new byte[5];
                    long val = new UInt32();
                    // Dividing ticks by TicksPerSecond gives the count of whole seconds. Wrapping
                    // it back in a TimeSpan just holds that count in Ticks, which the next line
                    // reads.
                    TimeSpan seconds = TimeSpan.FromTicks(time.Ticks / TimeSpan.TicksPerSecond);
                    val = (uint)seconds.Ticks;
                    outBytes = new byte[5];
                    uint valToEncode = Convert.ToUInt32(val);
                    outBytes[1] = (byte)(valToEncode >> 24);
                    outBytes[2] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[3] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[4] = (byte)(valToEncode & 0xFF);
                }
                else 
                {
                    outBytes = new byte[9];
                    long val = new Int64();
                    // One tick is 100 ns, so 0.5 s, which is 5,000,000 ticks, becomes 500,000,000.
                    val = time.Ticks * 100;
                    encodeOption = 1;
                    outBytes = new byte[9];
                    ulong valToEncode = Convert.ToUInt64(val);
                    outBytes[1] = (byte)(valToEncode >> 56);
                    outBytes[2] = (byte)((valToEncode & 0xFF000000000000) >> 48);
                    outBytes[3] = (byte)((valToEncode & 0xFF0000000000) >> 40);
                    outBytes[4] = (byte)((valToEncode & 0xFF00000000) >> 32);
                    outBytes[5] = (byte)((valToEncode & 0xFF000000) >> 24);
                    outBytes[6] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[7] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[8] = (byte)(valToEncode & 0xFF);
                }
                if (outBytes != null)
                {
                    // The size option is OR'd into the header code byte, so a reader can tell the
                    // four-byte form from the eight-byte form.
                    outBytes[0] = (byte)(oof.Code | encodeOption);
                }
                
            }
            catch (System.FormatException)
            {
                writeState = WriteState.Error;
            }
            return outBytes;
        }
        /// <summary>
        /// Private method to encode an OBIX date object.
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private byte[] EncodeObixDate(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            try
            {
                // DateTime.Parse uses the current culture, the same one CreateObj used to format
                // the default date.
                DateTime date = DateTime.Parse(oof.Value);
                    // The layout is the code byte, the year in two big-endian bytes, then one byte
                    // each for month and day. Any time of day in the text is dropped.
                    outBytes = new byte[5];
                    if(outBytes != null)
                    {
                        ushort year = Convert.ToUInt16(date.Year);
                        outBytes[1] = (byte)(year >> 8);
                        outBytes[2] = (byte)(year & 0xFF);
                        byte month = Convert.ToByte(date.Month);
                        outBytes[3] = month;
                        byte day = Convert.ToByte(date.Day);
                        outBytes[4] = day;
                        if (outBytes != null)
                        {
                            outBytes[0] = (byte)(oof.Code);
                        }
                    }             
            }
            catch (System.FormatException)
            {
                writeState = WriteState.Error;
            }
            return outBytes;
        }
        /// <summary>
        /// Private method to encode an OBIX relative time object.
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private byte[] EncodeObixReltime(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            byte encodeOption = 0;
            try
            {
                // XmlConvert.ToTimeSpan reads an xs:duration. For example, "PT1H30M" is 5400 s; it
                // has no milliseconds and fits 32 bits, so it is written as 00 00 15 18 with
                // option 0.
                TimeSpan time = XmlConvert.ToTimeSpan(oof.Value);
                // compare this to the maximum number of seconds supported by 32 bits
                TimeSpan maxSeconds = new TimeSpan(Int32.MaxValue * TimeSpan.TicksPerSecond);
                // Durations above Int32.MaxValue seconds, or with a millisecond part, take the
                // eight-byte nanosecond form with option 1.
                if ((time <= maxSeconds) && (time.Milliseconds == 0))
                {
                    outBytes = new byte[5];
                    int val = new Int32();
                    // Integer division drops any ticks below a whole second.
                    TimeSpan seconds = TimeSpan.FromTicks(time.Ticks / TimeSpan.TicksPerSecond);
                    val = (Int32)seconds.Ticks;
                    encodeOption = 0;
                    outBytes = new byte[5];
                    int valToEncode = Convert.ToInt32(val);
                    outBytes[1] = (byte)(valToEncode >> 24);
                    outBytes[2] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[3] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[4] = (byte)(valToEncode & 0xFF);
                }
                else
                {
                    outBytes = new byte[9];
                    Int64 val = new Int64();
                    val = time.Ticks * 100;
                    encodeOption = 1;
                    outBytes = new byte[9];
                    Int64 valToEncode = Convert.ToInt64(val);
                    outBytes[1] = (byte)(valToEncode >> 56);
                    outBytes[2] = (byte)((valToEncode & 0xFF000000000000) >> 48);
                    outBytes[3] = (byte)((valToEncode & 0xFF0000000000) >> 40);
                    outBytes[4] = (byte)((valToEncode & 0xFF00000000) >> 32);
                    outBytes[5] = (byte)((valToEncode & 0xFF000000) >> 24);
                    outBytes[6] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[7] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[8] = (byte)(valToEncode & 0xFF);
                }
                if (outBytes != null)
                {
                    outBytes[0] = (byte)(oof.Code | encodeOption);
                }
            }
            catch (System.FormatException)
            {
                writeState = WriteState.Error;
            }
            return outBytes;
        }
        /// <summary>
        /// Private method to return OBIX absolute time as an array of bytes.
        /// </summary>
        /// <param name="oof"></param>
        /// <returns>OBIX abstime as an array of bytes.</returns>
        private byte[] EncodeObixAbstime(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            byte encodeOption = 0;
            try
            {
                // A parsed time without an offset is taken as local and converted to UTC before it
                // is measured.
                DateTime date = DateTime.Parse(oof.Value).ToUniversalTime();
                //over 16 bits but less than 32 bits can be encoded using 32 bits
                DateTime maxSeconds = DateTime.SpecifyKind(new DateTime(Int32.MaxValue * TimeSpan.TicksPerSecond + 630822816000000000).ToUniversalTime(), DateTimeKind.Utc);
                DateTime minSeconds = DateTime.SpecifyKind(new DateTime(Int32.MinValue * TimeSpan.TicksPerSecond + 630822816000000000), DateTimeKind.Utc);
                if (date >= minSeconds && date <= maxSeconds)
                {
                    outBytes = new byte[5];
                    int val = new Int32();
                    //DateTime is in UniversalTime to deal with abstimes
                    val = (Int32)((date.Ticks - 630822816000000000) / TimeSpan.TicksPerSecond);
                    encodeOption = 0;
                    outBytes = new byte[5];
                    int valToEncode = Convert.ToInt32(val);
                    outBytes[1] = (byte)(valToEncode >> 24);
                    outBytes[2] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[3] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[4] = (byte)(valToEncode & 0xFF);
                }
                else
                {
                    outBytes = new byte[9];
                    Int64 val = new Int64();
                    // Outside the 32-bit range the value is the ticks from the same offset times
                    // 100, i.e. nanoseconds, written in eight big-endian bytes with option 1.
                    val = ((date.Ticks - 630822816000000000) * 100) ;
                    encodeOption = 1;
                    outBytes = new byte[9];
                    Int64 valToEncode = Convert.ToInt64(val);
                    outBytes[1] = (byte)(valToEncode >> 56);
                    outBytes[2] = (byte)((valToEncode & 0xFF000000000000) >> 48);
                    outBytes[3] = (byte)((valToEncode & 0xFF0000000000) >> 40);
                    outBytes[4] = (byte)((valToEncode & 0xFF00000000) >> 32);
                    outBytes[5] = (byte)((valToEncode & 0xFF000000) >> 24);
                    outBytes[6] = (byte)((valToEncode & 0xFF0000) >> 16);
                    outBytes[7] = (byte)((valToEncode & 0xFF00) >> 8);
                    outBytes[8] = (byte)(valToEncode & 0xFF);
                }
                if (outBytes != null)
                {
                    outBytes[0] = (byte)(oof.Code | encodeOption);
                }
            }
            catch (System.FormatException)
            {
                writeState = WriteState.Error;
            }
            return outBytes;
        }
        /// <summary>
        /// Private method to encode an OBIX status facet value
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private byte[] EncodeObixStatus(ObixObjFacet oof)
        {
            byte[] outBytes = new byte[1];
            // The TypeElement bit that WriteStartAttribute may have set is saved here, because the
            // code is overwritten below and the bit is OR'd back at the end.
            byte moreBit = (byte)(oof.Code & ObixEncoding.TypeElement);
            // The name selects an offset of 0 to 6 from StatusCode; for example, "alarm" gives
            // StatusCode + 4. Matching is case-sensitive, and only these seven names are accepted.
            // The record's Code is rewritten as a side effect.
            switch (oof.Value)
            {
                case ("disabled"):
                    oof.Code = ObixEncoding.StatusCode;
                    break;
                case ("fault"):
                    oof.Code = ObixEncoding.StatusCode + 1;
                    break;
                case ("down"):
                    oof.Code = ObixEncoding.StatusCode + 2;
                    break;
                case ("unackedAlarm"):
                    oof.Code = ObixEncoding.StatusCode + 3;
                    break;
                case ("alarm"):
                    oof.Code = ObixEncoding.StatusCode + 4;
                    break;
                case ("unacked"):
                    oof.Code = ObixEncoding.StatusCode + 5;
                    break;
                case ("overridden"):
                    oof.Code = ObixEncoding.StatusCode + 6;
                    break;
                default:
                    outBytes[0] = 0xff; //Code in ObixEncoding is always 31 or less
                    writeState = WriteState.Error;
                    break;
            }
            if (outBytes[0] == 0xff)
            {
                throw new InvalidOperationException("Invalid OBIX status facet value sent: " + oof.Value);
            }
            // The single output byte is the status code plus the saved TypeElement bit.
            outBytes[0] = (byte)(oof.Code | moreBit);
            return outBytes;
        }
        /// <summary>
        /// Method to encode an OBIX string into a byte array.
        /// </summary>
        /// <param name="oof">ObixObjFacet object to encode.</param>
        /// <returns>A byte array containing the encoded object.</returns>
        private byte[] EncodeObixString(ObixObjFacet oof)
        {
            byte[] returnBytes;
            // A value already in the table is written as three bytes: the code with UnexpectedCode
            // OR'd in, then the table index in two big-endian bytes. Values are never added twice,
            // so LastIndexOf finds the only entry. The record's Code keeps the added bit.
            if (this.stringStore.Contains(oof.Value))
            {
                oof.Code |= ObixEncoding.UnexpectedCode;
                returnBytes = new byte[3];
                int index = this.stringStore.LastIndexOf(oof.Value);
                returnBytes[1] = (byte)(index >> 8);
                returnBytes[2] = (byte)(index & 0xFF);
                
            }
            else
            {
                // A new value is added to the table before encoding. It is written as the code
                // byte, its UTF-8 bytes and a 0x00 terminator: "abc" as the first string gives
                // [code, 61, 62, 63, 00], and a later "abc" gives [code|UnexpectedCode, 00, 00].
                this.stringStore.Add(oof.Value);
                byte[] outBytes = System.Text.Encoding.UTF8.GetBytes(oof.Value);
                returnBytes = new byte[outBytes.Length + 2];
                outBytes.CopyTo(returnBytes, 1);
                returnBytes[returnBytes.Length -1] = 0x00;
            }
            // The code byte is written last so that it includes the UnexpectedCode bit set above.
            returnBytes[0] = oof.Code;
            return returnBytes;
        }
        /// <summary>
        /// Private method to encode an OBIX bool as a binary value
        /// </summary>
        /// <param name="oof"></param>
        /// <returns></returns>
        private static byte[] EncodeObixBool(ObixObjFacet oof)
        {
            // Being static, this method leaves writeState alone; FlushObjFacet sets Error when it
            // returns null.
            byte[] outBytes = null;
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case; other text, such
                // as "1", throws FormatException and leaves the result null. The bool is OR'd into
                // the code byte, so the whole value is one byte: the code for false, the code plus
                // 1 for true.
                byte booleanByte = Convert.ToByte(Convert.ToBoolean(oof.Value));
                outBytes = new byte[1];
                outBytes[0] = (byte)(oof.Code | booleanByte);
            }
            catch (System.FormatException)
            {
                //no catch needed, validation already has happened for booleans
            }
            return outBytes;
        }
        /// <summary>
        /// Method to encapsulate encoding OBIX int values in the compact binary format.
        /// </summary>
        /// <param name="oof">ObixObj or Facet object to translate</param>
        /// <returns>Byte array containing the encoded object.</returns>
        private static byte[] EncodeObixInt(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            //Default integer options, these will change if a smaller encoding is found to work
            byte encodeOption = 0;
            // XmlConvert.ToDecimal reads xs:decimal text, which has no exponent form, so text like
            // "1E3" fails to parse.
            try
            {
                // Convert the element value to an integer value.
                Decimal integerValue = XmlConvert.ToDecimal(oof.Value);
                // Check for the optimum encoding
                if ((((integerValue >= 0) & (integerValue <= 255))))
                {
                    // The tiers are 0..255 in one byte (option 0), 256..65535 in two (option 1),
                    // negatives down to Int32.MinValue and 65536..Int32.MaxValue in four (option
                    // 2), and the rest of the Int64 range in eight (option 3). A negative takes at
                    // least four bytes: -1 is [code|2, FF, FF, FF, FF].
                    encodeOption = 0;
                    outBytes = new byte[2];
                    outBytes[1] = Convert.ToByte(integerValue);
                }
                else if (((integerValue > 255) & (integerValue <= 65535)))
                {
                    // For example, 300 is 0x012C, so it encodes as [code|1, 01, 2C].
                    encodeOption = 1;
                    outBytes = new byte[3];
                    UInt16 outInt16 = Convert.ToUInt16(integerValue);
                    outBytes[1] = (byte)((outInt16 & 0xFF00) >> 8);
                    outBytes[2] = (byte)(outInt16 & 0xFF);
                }
                else if (((integerValue >= Int32.MinValue & integerValue < 0) | (integerValue > UInt16.MaxValue) & (integerValue <= Int32.MaxValue)))
                {
                    encodeOption = 2;
                    outBytes = new byte[5];
                    //Convert the integer to a 32 bit integer and insert 4 bytes into the output array
                    Int32 outInteger = Convert.ToInt32(integerValue);
                    //See the ObixEncodingSpecification_V1.0.doc released with Tridium Niagara R3 for this conversion.
                    outBytes[1] = (byte)((outInteger & 0xFF000000) >> 24);
                    outBytes[2] = (byte)((outInteger & 0xFF0000) >> 16);
                    outBytes[3] = (byte)((outInteger & 0xFF00) >> 8);
                    outBytes[4] = (byte)(outInteger & 0xFF);
                }
                else if (((integerValue >= Int64.MinValue & integerValue < Int32.MinValue) | (integerValue > Int32.MaxValue) & (integerValue <= Int64.MaxValue)))
                {
                    // A value outside the Int64 range matches no tier, leaves outBytes null and
                    // makes FlushObjFacet throw.
                    encodeOption = 3;
                    outBytes = new byte[9];
                    //Convert the integer to a 64 bit integer and insert 8 bytes into the output array
                    Int64 outInteger = Convert.ToInt64(integerValue);
                    //See the ObixEncodingSpecification_V1.0.doc released with Tridium Niagara R3 for this conversion.
                    outBytes[1] = (byte)(outInteger >> 56);
                    outBytes[2] = (byte)((outInteger & 0xFF000000000000) >> 48);
                    outBytes[3] = (byte)((outInteger & 0xFF0000000000) >> 40);
                    outBytes[4] = (byte)((outInteger & 0xFF00000000) >> 32);
                    outBytes[5] = (byte)((outInteger & 0xFF000000) >> 24);
                    outBytes[6] = (byte)((outInteger & 0xFF0000) >> 16);
                    outBytes[7] = (byte)((outInteger & 0xFF00) >> 8);
                    outBytes[8] = (byte)(outInteger & 0xFF);
                }
                if (outBytes != null)
                 {
                    outBytes[0] = (byte)(oof.Code | encodeOption);
                }
            }
            catch (System.FormatException) 
            {
            }
            // A null result, from unparseable or out-of-range text, is turned into an exception by
            // FlushObjFacet.
            return outBytes;
        }
        /// <summary>
        /// Method to encapsulate encoding OBIX real values to the compact binary
        /// format.
        /// </summary>
        /// <param name="oof">ObixObjFacet object to be translated</param>
        /// <returns>A byte array containing the translated real value.  Returns
        /// null if a real value could not be created.</returns>
        /// <remarks>Encoding is based on ObixEncodingSpecification_V1.0.doc released with
        /// Tridium's R3 Niagara software distribution.</remarks>
        private byte[] EncodeObixReal(ObixObjFacet oof)
        {
            byte[] outBytes = null;
            //Default encoding options, these will change if a larger encoding is needed
            byte encodeOption = 0;
            try
            {
                // Convert the element value to a real value.
                double realValue = XmlConvert.ToDouble(oof.Value);
                // Check for the optimum encoding
                bool isNot_A_Number = (double.IsNaN(realValue) || double.IsInfinity(realValue) || double.IsNegativeInfinity(realValue));
                
                // A value that a float holds exactly takes 32 bits; any other takes 64. No value out
                // of the float range is held exactly.
                if (((float)realValue == realValue) | isNot_A_Number)
                {
                    // The four-byte form is the IEEE single with BitConverter's byte order
                    // reversed, which is big-endian on a little-endian machine: 0.5 gives [code,
                    // 3F, 00, 00, 00]. NaN never equals itself, which is why it needs the explicit
                    // test.
                    outBytes = new byte[5];
                    byte[] floatToEncode = BitConverter.GetBytes((float)realValue);
                    outBytes[1] = floatToEncode[3];
                    outBytes[2] = floatToEncode[2];
                    outBytes[3] = floatToEncode[1];
                    outBytes[4] = floatToEncode[0];
                }
                else
                {
                    // 0.1 has no exact float, so it takes the double form with option 1: [code|1,
                    // 3F, B9, 99, 99, 99, 99, 99, 9A].
                    encodeOption = 1;
                    outBytes = new byte[9];
                    byte[] floatToEncode = BitConverter.GetBytes(realValue);
                    outBytes[1] = floatToEncode[7];
                    outBytes[2] = floatToEncode[6];
                    outBytes[3] = floatToEncode[5];
                    outBytes[4] = floatToEncode[4];
                    outBytes[5] = floatToEncode[3];
                    outBytes[6] = floatToEncode[2];
                    outBytes[7] = floatToEncode[1];
                    outBytes[8] = floatToEncode[0];
                }
                if (outBytes != null)
                {
                    outBytes[0] = (byte)(oof.Code | encodeOption);
                }
            }
            catch (System.FormatException)
            {
                writeState = WriteState.Error;
            }
            return outBytes;
        }
        #region "XmlWriter OverRides"
        public override WriteState WriteState
        {
            get { return this.writeState; }
        }

        public override XmlSpace XmlSpace
        {
            get { return this.xmlSpace; }
        }

        public override string XmlLang
        {
            get { return this.xmlLang; }
        }

        /// <summary>
        /// Nothing is done here. Records still on the stack are not written, so every element must
        /// be closed with WriteEndElement.
        /// </summary>
        public override void WriteEndDocument()
        {
        }


        /// <summary>
        /// Comments, processing instructions and base64 or BinHex content produce no output.
        /// </summary>
        public override void WriteComment(string text)
        {
        }

        /// <summary>
        /// Only the state changes; no header or prolog bytes are written.
        /// </summary>
        public override void WriteStartDocument()
        {
            this.writeState = WriteState.Prolog;
        }

        public override void WriteStartDocument(bool standalone)
        {
            this.writeState = WriteState.Prolog;
        }

        public override void WriteDocType(string name, string pubid, string sysid, string subset)
        {
            this.writeState = WriteState.Prolog;
        }

        /// <summary>
        /// The new record is created first, so an unknown name throws before anything is written.
        /// If the record on top is still pending, it is flushed with the TypeElement bit. When that
        /// record was an attribute facet, it is popped, and the element below gets the hasChildren
        /// marker. A parent already flushed, because of an earlier child, gets no second marker.
        /// </summary>
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            ObixObjFacet oofp = Peek();
            ObixObjFacet oofRec = CreateObj(localName);
            if ((oofp != null) && (oofp.Flushed == false))
            {
                oofp.Code |= ObixEncoding.TypeElement;
                FlushObjFacet(oofp);
                // see if we've got a facet or object
                if (oofp.Type == 2)
                {
                    Pop();
                    oofp = Peek();
                }
                // HasChildren tells WriteEndElement to close this element with a childrenEnd byte.
                oofp.HasChildren = true;
                ObixObjFacet oofCh = CreateFacet("hasChildren");
                FlushObjFacet(oofCh);
            }

            // The new element stays unflushed so that its "val" and other attributes can still be
            // attached.
            Push(oofRec);
            this.writeState = WriteState.Element;
        }

        /// <summary>
        /// Flushes a pending last facet without the TypeElement bit. Then it flushes the element if
        /// no attribute or child has written it yet, writes childrenEnd if the element had
        /// children, and pops it. For example, &lt;int val="5"/&gt; ends here as [IntCode, 05].
        /// </summary>
        public override void WriteEndElement()
        {
            ObixObjFacet oofp = Peek();
            if (oofp.Type == 2)
            {
                FlushObjFacet(oofp);
                Pop();
                oofp = Peek();
            }
            if (oofp.Flushed == false)
            {
                FlushObjFacet(oofp);
            }
            if (oofp.HasChildren == true)
            {
                ObixObjFacet eofp = CreateObj("childrenEnd");
                FlushObjFacet(eofp);
            }
            Pop();
        }

        public override void WriteFullEndElement()
        {
            this.WriteEndElement();
        }

        /// <summary>
        /// A "val" attribute on a pending element writes nothing; the next WriteString sets the
        /// element's own Value. Any other attribute first flushes the top record with the
        /// TypeElement bit, writing the element header with its value or the previous facet, then
        /// pushes a facet for this name. So &lt;int val="5" name="a"/&gt; gives
        /// [IntCode|TypeElement, 05] then [NameCode, 61, 00]. A "val" after another attribute finds
        /// a facet on top and becomes a custom facet.
        /// </summary>
        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            ObixObjFacet oofp = Peek();
            if (!((localName.Equals("val")) & (oofp.Type == 1)))
            {
                oofp.Code |= ObixEncoding.TypeElement;
                FlushObjFacet(oofp);
                if (oofp.Type == 2)
                {
                    Pop();
                }
                ObixObjFacet oofc = CreateFacet(localName);
                if (oofc != null)
                {
                    Push(oofc);
                }
            }
            this.writeState = WriteState.Attribute;
        }
            
        /// <summary>
        /// The facet stays on the stack unwritten. It is flushed by the next attribute, child
        /// element or end of element, after WriteString has set its value.
        /// </summary>
        public override void WriteEndAttribute()
        {
            this.writeState = WriteState.Element;
        }

        public override void WriteProcessingInstruction(string name, string text)
        {
        }

        public override void WriteEntityRef(string name)
        {
            // The five predefined XML entities map to their characters; any other name yields a
            // space.
            char ch = ' ';

            switch (name)
            {
                case "amp":
                    ch = '&';
                    break;
                case "lt":
                    ch = '<';
                    break;
                case "gt":
                    ch = '>';
                    break;
                case "quot":
                    ch = '\"';
                    break;
                case "apos":
                    ch = '\'';
                    break;
            }

            Write(ch);
        }

        public override void WriteCData(string text)
        {
            // Do the same as text to avoid escaping CDATA contents
            Write(text);
        }

        public override void WriteCharEntity(char ch)
        {
            Write(ch);
        }

        public override void WriteWhitespace(string ws)
        {
            Write(ws);
        }

        /// <summary>
        /// In attribute state the text replaces the Value of the top record rather than appending
        /// to it; that record is the facet being written or, for "val", the element itself. Several
        /// WriteString calls within one attribute keep only the last.
        /// </summary>
        public override void WriteString(string text)
        {
            if (this.writeState == WriteState.Attribute)
            {
                ObixObjFacet oofp = Peek();
                oofp.Value = text;
            }
            else
            {
                Write(text);
            }
        }

        public override void WriteSurrogateCharEntity(char lowChar, char highChar)
        {
            Write(lowChar);
            Write(highChar);
        }

        public override void WriteChars(char[] buffer, int index, int count)
        {
            Write(buffer, index, count);
        }

        public override void WriteRaw(char[] buffer, int index, int count)
        {
            Write(buffer, index, count);
        }

        public override void WriteRaw(string data)
        {
            Write(data);
        }

        public override void WriteBase64(byte[] buffer, int index, int count)
        {
        }

        public override void WriteBinHex(byte[] buffer, int index, int count)
        {
        }

        /// <summary>
        /// Closes the BinaryWriter and the stream or file it wraps; records still pending on the
        /// stack are not written.
        /// </summary>
        public override void Close()
        {
            writer.Close();
            this.writeState = WriteState.Closed;
        }

        public override void Flush()
        {
            writer.Flush();
        }

        /// <summary>
        /// Namespaces are not tracked, so no prefix is ever found.
        /// </summary>
        public override string LookupPrefix(string ns)
        {
            return String.Empty;
        }

        /// <summary>
        /// These bypass the OBIX encoding and write the text in BinaryWriter's length-prefixed
        /// string format; any namespace argument is ignored.
        /// </summary>
        public override void WriteNmToken(string name)
        {
            writer.Write(name);
        }

        public override void WriteName(string name)
        {
            writer.Write(name);
        }

        public override void WriteQualifiedName(string localName, string ns)
        {
            writer.Write(localName);
        }
        #region "Added for LONWorks XML SSD Support"
        /// <summary>
        /// New read-only type added for handling extended message encoding with types
        /// not in the usual obix specification.  This subclass looks very much like 
        /// the XmlWriter.WriteValue method, except it handles our extended types to express
        /// our single property selector (SPS) encoding.
        /// </summary>
        /// <param name="value"></param>
        public override void WriteValue(Object value)
        {
            // Only a CustomFacetType is intercepted. Its type name is stored on the top record for
            // EncodeCustomFacet, and its value goes through WriteString. It must therefore be
            // written inside the custom attribute, for example WriteStartAttribute("foo"), then
            // WriteValue with TypeName "int" and Value "7", then WriteEndAttribute.
            if (value is CustomFacetType)
            {
                ObixObjFacet oofp = Peek();
                CustomFacetType cf = (CustomFacetType)value;
                oofp.CustomFacetValueType = cf.TypeName;
                this.WriteString(cf.Value);
            }
            else
            {
                base.WriteValue(value);
            }
        }
        /// <summary>
        /// New class added for handling an encoding of OBIX facets using C#
        /// types that wouldn't work with vanilla OBIX.
        /// </summary>
        public class CustomFacetType
        {
            /// <summary>
            /// TypeName must be one of the names EncodeCustomFacet switches on (bool, int, str,
            /// real, enum, uri, abstime, reltime, time, date); Value is text that the matching
            /// encoder can parse.
            /// </summary>
            private string typeName;
            private string facetValue;
            public string Value
            {
                get { return facetValue; }
                set { facetValue = value; }
            }
            public string TypeName
            {
                get { return typeName; }
                set { typeName = value; }
            }
        }
        #endregion

        /// <summary>
        /// One pending or written record: an element (Type 1) or an attribute facet (Type 2),
        /// holding the code byte the encoders start from, its text value and the flags that drive
        /// flushing.
        /// </summary>
        private class ObixObjFacet
        {
            /// <summary>
            /// 1 for an element, 2 for an attribute facet; it is 0 from the constructor until
            /// CreateObj or CreateFacet sets it.
            /// </summary>
            private byte type;
            /// <summary>
            /// Starts as an ObixEncoding code and is later OR'd with TypeElement or UnexpectedCode,
            /// or given a status offset, by the writer and the encoders.
            /// </summary>
            private byte code;
            /// <summary>
            /// Text of the value, parsed by the encoder that the code selects; it is null for
            /// records that carry no value.
            /// </summary>
            private string objFacetValue;
            private bool flushed = false; //Flagged true once it is encoded
            private bool hasChildren = false;
            private ObixObjFacet facetElement = null; //FacetElement for this facet if one exists
            private string name; //Attribute name
            private string customFacetValueType; //Secondary type for custom facets
            /// <summary>
            /// Property to access the nested C# CustomFacetValueType instances.
            /// </summary>
            public string CustomFacetValueType
            {
                set { this.customFacetValueType = value; }
                get { return this.customFacetValueType; }
            }
            /// <summary>
            /// Property to access the attribute name.
            /// </summary>
            public string Name
            {
                set { this.name = value; }
                get { return this.name; }
            }
            /// <summary>
            /// Property to access the flag to see if this object has children.
            /// </summary>
            public bool HasChildren
            {
                set { this.hasChildren = value; }
                get { return this.hasChildren; }
            }
            /// <summary>
            /// Property to access the objects type.
            /// </summary>
            public byte Type
            {
                set { this.type = value; }
                get { return this.type; }
            }
            /// <summary>
            /// Property to access the objects code.
            /// </summary>
            public byte Code
            {
                set { this.code = value; }
                get { return this.code; }
            }
            /// <summary>
            /// Property to access the raw encoded value.
            /// </summary>
            public string Value
            {
                set { this.objFacetValue = value; }
                get { return this.objFacetValue; }
            }
            /// <summary>
            /// Property to access the flag to see if this object has been written or not.
            /// </summary>
            public bool Flushed
            {
                set { this.flushed = value; }
                get { return this.flushed; }
            }
            /// <summary>
            /// Property to access the objects value entry.
            /// </summary>
            public ObixObjFacet FacetElement
            {
                set { this.facetElement = value; }
                get { return this.facetElement; }
            }
            public ObixObjFacet()
            {
                this.type = 0;
                this.code = 0;
                this.objFacetValue = null;
                this.hasChildren = false;
                this.name = null;
                this.customFacetValueType = null;
            }
        }
        #endregion
    }
}
