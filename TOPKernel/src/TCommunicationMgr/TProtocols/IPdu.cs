/*
 * Declares the contract for a protocol data unit. It is a byte buffer with a settable cursor,
 * source and destination addresses, and paired Encode/Decode members for primitives, strings,
 * dates, times, object ids and open/close tags. Nearly every value type has an untagged overload
 * and one that takes a ushort tag. That is the same type NextTag and DecodeAndGetChoiceTag return.
 * Encoders return void while decoders return TStatus. Initialize fills an instance from a received
 * buffer plus the sender's and recipient's addresses and ports.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols {
    using System;
    using System.Net;
    using TOPBase;
    using TObjectModel.TObjectMgr;
    
    /// <summary>The Pdu interface.</summary>
    public interface IPdu {
        ushort NextTag();
        bool EndOfData {
            get;
        }
        int BytesLeft {
            get;
        }
        void ChopBytes(int numberOfBytes);
        /// <summary>
        /// Encoders return nothing, so this read-only flag is the only member declared here through
        /// which an encoding problem could be observed.
        /// </summary>
        bool Error {
            get;
        }
        /// <summary>
        /// Read-only here, while CursorPosition below can be both read and set directly.
        /// </summary>
        int CursorResetPoint {
            get;
        }
        /// <summary>
        /// Accepts any IPdu implementation as the source, so copying is expressed through this
        /// interface rather than a concrete type.
        /// </summary>
        void CopyFrom(IPdu source);
        int BasicSize {
            get;
        }
        byte[] Buffer();
        byte NextByte();
        int CursorPosition {
            get;
            set;
        }
        /// <summary>
        /// Both addresses use TAddress and are settable, while Initialize below takes IPAddress
        /// values plus separate ushort ports.
        /// </summary>
        TAddress SourceAddress {
            get;
            set;
        }
        TAddress DestinationAddress {
            get;
            set;
        }
        int FirstTagOffset {
            get;
        }
        int GrowSize {
            get;
        }
        int MinIndex {
            get;
        }
        int MaxIndex {
            get;
        }
        int Size {
            get;
        }
        /// <summary>
        /// Initializes the Pdu with received data.
        /// </summary>
        /// <param name="remoteAddress">The address of the remote sender of the data.</param>
        /// <param name="remotePort">The port number of the remote sender of the data.</param>
        /// <param name="destAddress">The address of the intended recipient of the data.</param>
        /// <param name="destPort">The port number of the intended recipient of the data.</param>
        /// <param name="bufReceivedData">The data buffer to insert into the Pdu.</param>
        /// <param name="packetLength">The length of the packet to insert into the Pdu.</param>
        TStatus Initialize(IPAddress remoteAddress,
            ushort remotePort,
            IPAddress destAddress,
            ushort destPort,
            System.Array bufReceivedData,
            int packetLength);
        /// <summary>
        /// Takes a signed int, so the signature allows moving the cursor backward as well as
        /// forward.
        /// </summary>
        void MoveCursor(int iAmount);
        byte PeekByte();
        void PutByte(byte data);
        void PutByteBefore(byte data);
        /// <summary>
        /// Parameter order is size, then start position, then the source array, which is untyped
        /// like the buffer Initialize accepts.
        /// </summary>
        void PutBytes(int iSize, int iStartPos, System.Array pBuffer);
        void ResetCursor();
        void ResetHeaderPointer();
        /// <summary>
        /// Paired with StoreCursorPosition below; neither carries a value in its signature, so any
        /// saved position is held inside the instance.
        /// </summary>
        void RestoreCursorPosition();
        void StoreCursorPosition();
        /// <summary>
        /// Every encoder from here on returns void, while each matching decoder returns TStatus.
        /// </summary>
        void EncodeNull();
        void EncodeNull(ushort tag);
        TStatus DecodeNull();
        TStatus DecodeNull(ushort tag);
        void EncodeBoolean(bool value);
        void EncodeBoolean(bool value, ushort tag);
        TStatus DecodeBoolean(out bool value);
        TStatus DecodeBoolean(out bool value, ushort tag);
        void EncodeUInt(uint value);
        void EncodeUInt(uint value, ushort tag);
        TStatus DecodeUInt(out uint value);
        TStatus DecodeUInt(out uint value, ushort tag);
        void EncodeInteger(int value);
        void EncodeInteger(int value, ushort tag);
        TStatus DecodeInteger(out int value);
        TStatus DecodeInteger(out int value, ushort tag);
        void EncodeFloat(float value);
        void EncodeFloat(float value, ushort tag);
        TStatus DecodeFloat(out float value);
        TStatus DecodeFloat(out float value, ushort tag);
        void EncodeDouble(double value);
        void EncodeDouble(double value, ushort tag);
        TStatus DecodeDouble(out double value);
        TStatus DecodeDouble(out double value, ushort tag);
        void EncodeByteString(int length, byte[] value);
        void EncodeByteString(int length, byte[] value, ushort tag);
        /// <summary>
        /// Length and array are ref parameters, so callers must assign both before the call and may
        /// receive different values back.
        /// </summary>
        TStatus DecodeByteString(ref int length, ref byte[] value);
        TStatus DecodeByteString(ref int length, ref byte[] value, ushort tag);
        void EncodeString(string value);
        void EncodeString(string value, ushort tag);
        /// <summary>
        /// Unlike the byte-string and bit-string decoders, this and the scalar decoders use out, so
        /// no initial value is needed.
        /// </summary>
        TStatus DecodeString(out string value);
        TStatus DecodeString(out string value, ushort tag);
        void EncodeBitString(int length, bool[] value);
        void EncodeBitString(int length, bool[] value, ushort tag);
        TStatus DecodeBitString(ref int length, ref bool[] value);
        TStatus DecodeBitString(ref int length, ref bool[] value, ushort tag);
        void EncodeEnumerated(uint value);
        void EncodeEnumerated(uint value, ushort tag);
        TStatus DecodeEnumerated(out uint value);
        TStatus DecodeEnumerated(out uint value, ushort tag);
        void EncodeDate(DateTime value);
        void EncodeDate(DateTime value, ushort tag);
        TStatus DecodeDate(out DateTime value);
        TStatus DecodeDate(out DateTime value, ushort tag);
        void EncodeTime(DateTime value);
        void EncodeTime(DateTime value, ushort tag);
        TStatus DecodeTime(out DateTime value);
        TStatus DecodeTime(out DateTime value, ushort tag);
        /// <summary>
        /// These overloads take each date part as a byte, alongside the DateTime overloads above;
        /// the time overloads below follow the same pattern with a hundredths field.
        /// </summary>
        void EncodeDate(byte year, byte month, byte dayOfMonth, byte dayOfWeek);
        void EncodeDate(byte year, byte month, byte dayOfMonth, byte dayOfWeek, ushort tag);
        TStatus DecodeDate(out byte year, out byte month, out byte dayOfMonth, out byte dayOfWeek);
        TStatus DecodeDate(out byte year, out byte month, out byte dayOfMonth, out byte dayOfWeek, ushort tag);
        void EncodeTime(byte hour, byte minute, byte second, byte hundredSecond);
        void EncodeTime(byte hour, byte minute, byte second, byte hundredSecond, ushort tag);
        TStatus DecodeTime(out byte hour, out byte minute, out byte second, out byte hundredSecond);
        TStatus DecodeTime(out byte hour, out byte minute, out byte second, out byte hundredSecond, ushort tag);
        /// <summary>
        /// An object id can be written either as one uint or as a separate int type and instance
        /// pair, each with a tagged variant.
        /// </summary>
        void EncodeObjectId(uint value);
        void EncodeObjectId(int objType, int objInstance);
        void EncodeObjectId(int objType, int objInstance, ushort tag);
        void EncodeObjectId(uint value, ushort tag);
        TStatus DecodeObjectId(out int objType, out int objInstance);
        TStatus DecodeObjectId(out int objType, out int objInstance, ushort tag);
        TStatus DecodeObjectId(out uint value, ushort tag);
        TStatus DecodeObjectId(out uint value);
        /// <summary>
        /// Open and close tag members carry no value, only the tag; the decode side returns TStatus
        /// like other decoders.
        /// </summary>
        void EncodeOpenTag(ushort tag);
        TStatus DecodeOpenTag(ushort tag);
        void EncodeCloseTag(ushort tag);
        TStatus DecodeCloseTag(ushort tag);
        /// <summary>
        /// Returns the tag itself as a ushort rather than a TStatus, unlike every other decoder
        /// here.
        /// </summary>
        ushort DecodeAndGetChoiceTag();
    }
}
