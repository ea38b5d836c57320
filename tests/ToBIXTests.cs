/*
 * Checks the oBIX services both ways. Smart values are encoded to write-request XML and compared
 * as text, and read replies are decoded into smart values, including nested objects, lists, null
 * and err. The file also writes an element tree through the binary oBIX writer and reads it back.
 * It compares the result with the source XML through a walk of elements, attributes and end tags.
 * Metadata is loaded in the constructor because values are created from obix contracts.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using TMetadata;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.BinaryObixXmlReaderWriter;
using Xunit;

namespace TTU.Tests
{
    /// <summary>
    /// Shares the collection so this class never loads metadata at the same time as the other
    /// metadata test classes.
    /// </summary>
    [Collection("TMetadata")]
    public class ToBIXTests
    {
        // The metadata is loaded the way TConnectionManager.InitMeta does, from the run folder.
        public ToBIXTests()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "OP", "Metadata", "trunk");
            Assert.Equal(TStatus.eOK, TMetadataManager.Initialize(path, null));
            Assert.Equal(TStatus.eOK, TMetadataManager.SetVendorProductActive(TProtocolType.ETOBIX, -1, "evox"));
            Assert.Equal(TStatus.eOK, TMetadataManager.InitVendor(TProtocolType.ETOBIX, -1));
        }

        /// <summary>
        /// A null name leaves the element without a name attribute, as the single-value encodings
        /// below show.
        /// </summary>
        static TSmartValue Value(string type, object value, string name = null)
        {
            TSmartValue sv = TSmartValueFactory.CreateSmartValue("obix:" + type);
            sv.SetValue(value);
            sv.Name = name;
            return sv;
        }

        static string EncodeWrite(TSmartValue sv)
        {
            var stream = new MemoryStream();
            Assert.Equal(TStatus.Ok, TObixServices.EncodeWriteRequest(stream, sv));
            string xml = Encoding.UTF8.GetString(stream.ToArray());
            // Keeps only the text after the XML declaration's closing ?>, so assertions compare
            // the element alone.
            return xml.Substring(xml.IndexOf("?>") + 2);
        }

        static TSmartValue DecodeRead(string xml, TSmartValue sv = null)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            // sv is passed by ref. With null, the decoder builds a value from the reply. With an
            // existing value, the reply fills that object, as in the err case below.
            Assert.Equal(TStatus.Ok, TObixServices.DecodeReadRequest(stream, ref sv, false));
            return sv;
        }

        [Fact]
        public void WriteRequestEncodesEachObixValue()
        {
            // Decimals use a point, booleans are lower case, and & is escaped as &amp;.
            Assert.Equal("<real val=\"21.5\" />", EncodeWrite(Value("real", 21.5)));
            Assert.Equal("<int val=\"-7\" />", EncodeWrite(Value("int", -7)));
            Assert.Equal("<bool val=\"true\" />", EncodeWrite(Value("bool", true)));
            Assert.Equal("<str val=\"a&amp;b\" />", EncodeWrite(Value("str", "a&b")));
            Assert.Equal("<enum val=\"on\" />", EncodeWrite(Value("enum", "on")));
            // abstime is written as a UTC timestamp ending in Z.
            Assert.Equal("<abstime val=\"2020-01-02T03:04:05Z\" />", EncodeWrite(Value("abstime", new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc))));
            // reltime uses the duration form, so five minutes becomes PT5M.
            Assert.Equal("<reltime val=\"PT5M\" />", EncodeWrite(Value("reltime", TimeSpan.FromMinutes(5))));

            TSmartValue nullReal = TSmartValueFactory.CreateSmartValue("obix:real");
            nullReal.State = TSmartValue.TPropertyStatus.NULL;
            // A NULL state writes null="true" and no val attribute.
            Assert.Equal("<real null=\"true\" />", EncodeWrite(nullReal));

            TSmartValue obj = TSmartValueFactory.CreateSmartValue("obix:obj");
            obj.AddSmartValue("t", Value("real", 1.5, "t"));
            obj.AddSmartValue("s", Value("str", "x", "s"));
            // Children appear in the order they were added, each with val before name.
            Assert.Equal("<obj><real val=\"1.5\" name=\"t\" /><str val=\"x\" name=\"s\" /></obj>", EncodeWrite(obj));

            // The list is built by decoding, and encoding it again must keep the of attribute and
            // both items.
            TSmartValue list = DecodeRead("<list of=\"obix:int\"><int val=\"1\"/><int val=\"2\"/></list>");
            Assert.Equal("<list of=\"obix:int\"><int val=\"1\" /><int val=\"2\" /></list>", EncodeWrite(list));
        }

        [Fact]
        public void ReadReplyDecodesEachObixValue()
        {
            Assert.Equal(21.5, DecodeRead("<real val=\"21.5\" unit=\"obix:units/celsius\"/>").GetValue());
            // Convert.ToInt32 lets the assertion pass whatever integer type the decoder stores.
            Assert.Equal(-7, Convert.ToInt32(DecodeRead("<int val=\"-7\"/>").GetValue()));
            Assert.Equal(true, DecodeRead("<bool val=\"true\"/>").GetValue());
            Assert.Equal("hi", DecodeRead("<str val=\"hi\"/>").GetValue());
            Assert.Equal("on", DecodeRead("<enum val=\"on\" range=\"/obix/r/\"/>").GetValue());
            // Converted to UTC before comparing, since the decoded DateTime may come back in local
            // time.
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), ((DateTime)DecodeRead("<abstime val=\"2020-01-02T03:04:05Z\"/>").GetValue()).ToUniversalTime());
            Assert.Equal(TimeSpan.FromMinutes(5), DecodeRead("<reltime val=\"PT5M\"/>").GetValue());

            TSmartValue list = DecodeRead("<list of=\"obix:int\"><int val=\"1\"/><int val=\"2\"/></list>");
            Assert.Equal(2, list.Count);

            // Named children are reached by name through two levels; the href on the root does not
            // affect the values.
            TSmartValue obj = DecodeRead("<obj href=\"/obix/p/\"><real name=\"t\" val=\"1.5\"/><obj name=\"c\"><str name=\"s\" val=\"x\"/></obj></obj>");
            Assert.Equal(1.5, obj.GetSmartValue("t").GetValue());
            Assert.Equal("x", obj.GetSmartValue("c").GetSmartValue("s").GetValue());

            TSmartValue nullReal = DecodeRead("<real null=\"true\"/>");
            Assert.Equal(TSmartValue.TPropertyStatus.NULL, nullReal.State);

            // A point that answers with an err keeps its value object, marked in error.
            TSmartValue point = DecodeRead("<err display=\"no such point\"/>", TSmartValueFactory.CreateSmartValue("obix:real"));
            Assert.Equal(TSmartValue.TPropertyStatus.ERROR, point.State);
            Assert.Equal("no such point", point.Error.ErrorMessage);
        }

        // Walks a reader the way the decoders do: elements with their attributes, and end tags.
        static string Walk(XmlReader reader)
        {
            var text = new StringBuilder();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    text.Append("}");
                }
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    // Read before moving to the attributes, because IsEmptyElement no longer
                    // reflects the element once the reader sits on an attribute.
                    bool empty = reader.IsEmptyElement;
                    text.Append(reader.Name).Append("(");
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        text.Append(reader.Name).Append("=").Append(reader.Value).Append(";");
                    }
                    // Moves back to the element so the next Read continues after it instead of
                    // from an attribute.
                    reader.MoveToElement();
                    // A self-closing element ends with ")". An open one ends with "){" and is
                    // closed by the "}" written at its end tag, so <a/> and <a></a> walk
                    // differently. Text and whitespace nodes add nothing.
                    text.Append(empty ? ")" : "){");
                }
            }
            return text.ToString();
        }

        [Fact]
        public void BinaryObixTreeReadsBackEqual()
        {
            // One tree covers every element kind and many attributes, so a difference in any name,
            // value or attribute order shows up in the walk.
            const string xml =
                "<obj name=\"root\" href=\"/obix/point/\" is=\"obix:Point\" status=\"alarm\">" +
                "<real val=\"21.5\" name=\"temp\" unit=\"obix:units/celsius\" min=\"-40\" max=\"100\" precision=\"1\" writable=\"true\"/>" +
                "<int val=\"300\" name=\"count\" status=\"overridden\" displayName=\"Count\"/>" +
                "<bool val=\"false\" name=\"on\" null=\"true\"/>" +
                "<list name=\"names\" of=\"obix:str\"><str val=\"temp\"/><str val=\"x\"/></list>" +
                "<obj name=\"child\"><enum val=\"auto\" name=\"mode\" range=\"/obix/range/\"/><ref name=\"link\" href=\"/obix/point/\"/></obj>" +
                "<uri val=\"/obix/about/\" name=\"about\"/>" +
                // More digits than a float holds.
                "<real val=\"21.123456789\" name=\"exact\"/>" +
                "<err name=\"fault\" display=\"bad\"/>" +
                "</obj>";
            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var stream = new MemoryStream();
            var writer = new XmlBinObixWriter(stream);
            // WriteTo sends the DOM element through the binary writer as ordinary XmlWriter calls.
            doc.DocumentElement.WriteTo(writer);
            writer.Flush();

            var reader = new XmlBinObixReader(new MemoryStream(stream.ToArray()));
            // Both sides are walked the same way, so the binary form must give back every
            // attribute value as text, e.g. 21.123456789 with all its digits.
            Assert.Equal(Walk(XmlReader.Create(new StringReader(xml))), Walk(reader));

            // A time before 1932 keeps its year.
            var timeStream = new MemoryStream();
            var time = new XmlDocument();
            time.LoadXml("<abstime val=\"1900-01-01T00:00:00Z\"/>");
            time.DocumentElement.WriteTo(new XmlBinObixWriter(timeStream));
            // The year must come back as 1900 in the read-back text.
            Assert.Contains("1900", Walk(new XmlBinObixReader(new MemoryStream(timeStream.ToArray()))));

            // Written over a longer file, the file holds the new document alone.
            string file = Path.GetTempFileName();
            // Fills the file with 4096 zero bytes first, so leftover bytes would show if the
            // writer did not shorten the file.
            File.WriteAllBytes(file, new byte[4096]);
            var fileWriter = new XmlBinObixWriter(file);
            doc.DocumentElement.WriteTo(fileWriter);
            fileWriter.Close();
            // Close flushes the file writer, and the file must then equal the bytes written to the
            // memory stream.
            Assert.Equal(stream.ToArray(), File.ReadAllBytes(file));
            File.Delete(file);
        }
    }
}
