/*
 * Holds the header byte constants the binary oBIX writer builds its headers from, plus three Write
 * overloads that pass characters, strings and character ranges straight to the writer field of the
 * same partial class. Object codes and facet codes share one number space, and only a byte's
 * position in the stream tells them apart.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX.BinaryObixXmlReaderWriter
{
    public partial class XmlBinObixWriter
    {
        /// <summary>
        /// Header byte codes of the binary oBIX encoding, as XmlBinObixReader reads them: bit 7 is
        /// the more bit, bits 2-6 the code, bits 0-1 the value encoding.
        /// </summary>
        private static class ObixEncoding
        {
            /// <summary>
            /// 0x80 is bit 7 alone, the bit the reader tests to decide whether more facet headers
            /// follow.
            /// </summary>
            public const byte TypeElement = 0x80;
            public const byte PrimaryMask = 0x7c;
            public const byte UnexpectedCode = 0x01;

            /// <summary>
            /// Codes step by 4 because the code sits in bits 2-6: ObjCode 0x04 is code 1 shifted
            /// left two, IntCode 0x0c is code 3, which leaves bits 0-1 free for the value encoding.
            /// </summary>
            public const byte ObjCode = 0x04;
            public const byte BoolCode = 0x08;
            public const byte IntCode = 0x0c;
            public const byte RealCode = 0x10;
            public const byte StrCode = 0x14;
            public const byte EnumCode = 0x18;
            public const byte UriCode = 0x1c;
            public const byte AbstimeCode = 0x20;
            public const byte ReltimeCode = 0x24;
            public const byte DateCode = 0x28;
            public const byte TimeCode = 0x2c;
            public const byte ListCode = 0x30;
            public const byte OpCode = 0x34;
            public const byte FeedCode = 0x38;
            public const byte RefCode = 0x3c;
            public const byte ErrCode = 0x40;
            public const byte ChildrenEndCode = 0x44;

            /// <summary>
            /// These reuse the object code values, so 0x08 means BoolCode in an object header but
            /// NameCode in a facet header; the reader keeps a separate handler table for each.
            /// </summary>
            public const byte HasChildrenCode = 0x04;
            public const byte NameCode = 0x08;
            public const byte HrefCode = 0x0c;
            public const byte IsCode = 0x10;
            public const byte OfCode = 0x14;
            public const byte InCode = 0x18;
            public const byte OutCode = 0x1c;
            public const byte NullCode = 0x20;
            public const byte IconCode = 0x24;
            public const byte DisplayNameCode = 0x28;
            public const byte DisplayCode = 0x2c;
            public const byte WritableCode = 0x30;
            public const byte MinCode = 0x34;
            public const byte MaxCode = 0x38;
            public const byte UnitCode = 0x3c;
            public const byte PrecisionCode = 0x40;
            public const byte RangeCode = 0x44;
            public const byte TzCode = 0x48;
            public const byte StatusCode = 0x4c;
            public const byte CustomCode = 0x54;
        }

        private void Write(char ch)
        {
            writer.Write(ch);
        }

        private void Write(string text)
        {
            writer.Write(text);
        }

        private void Write(char[] buffer, int index, int count)
        {
            writer.Write(buffer, index, count);
        }
    }
}
