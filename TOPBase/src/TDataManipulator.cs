/*
 * Packs and unpacks multi-byte values in byte buffers: it appends slices and big-endian words at a
 * moving offset, copies slices out, and assembles or splits words, ints, 32-bit longs and floats.
 * Methods that take a ref offset advance it past what they wrote or read, so successive calls walk
 * through one buffer. Long and float conversions go through private explicit-layout structs that
 * overlay four bytes on the value, so their byte order follows the platform's endianness.
 */
using System;
using System.Runtime.InteropServices;

namespace TOPBase
{
    public sealed class TDataManipulator
    {
        public static void AppendPacketSlice(
                    byte[] a_bufBuffer,
                    ref int a_offset,
                    byte[] a_bufPacketSlice)
        {
            // A null slice is skipped and the offset is left unchanged; the destination must have
            // room, since Buffer.BlockCopy throws otherwise.
            if (a_bufPacketSlice != null)
            {
                Buffer.BlockCopy(a_bufPacketSlice, 0, a_bufBuffer, a_offset, a_bufPacketSlice.Length);
                a_offset += a_bufPacketSlice.Length;
            }
        }

        public static void AppendWordInBuffer(byte[] a_bufBuffer, ref int a_offset, ushort a_usValue)
        {
            if (a_bufBuffer == null)
            {
                throw new ArgumentNullException("a_bufBuffer");
            }
            // Rejects an offset that leaves fewer than two bytes; Length-2 is the last offset
            // accepted.
            if (a_bufBuffer.Length - 2 < a_offset)
            {
                throw new ArgumentOutOfRangeException("a_offset");
            }
            // Writes big-endian: 0x1234 stores 0x12 then 0x34, and the offset advances by 2.
            a_bufBuffer[a_offset++] = Convert.ToByte((a_usValue & 0xFF00) >> 8);
            a_bufBuffer[a_offset++] = Convert.ToByte((a_usValue & 0x00FF));
        }

        /// <summary>
        /// Copies a_length bytes starting at a_offset into a new array and moves the offset past
        /// them.
        /// </summary>
        public static byte[] GetPacketSlice(byte[] a_data, ref int a_offset, ushort a_length)
        {
            byte[] data = new byte[a_length];
            Buffer.BlockCopy(a_data, a_offset, data, 0, a_length);
            a_offset = (ushort)(a_offset + a_length);
            return data;
        }

        public static ushort MakeWord(byte low, byte high)
        {
            // The first argument is the low byte: MakeWord(0x34, 0x12) gives 0x1234.
            return (ushort)(low + (high << 8));
        }

        public static int MakeInt(byte low, byte high)
        {
            return (high << 8) + low;
        }

        public static long MakeLong(byte a_first, byte a_second, byte a_third, byte a_fourth)
        {
            // On a little-endian platform a_first becomes the least significant byte, so (0x01,
            // 0x02, 0x03, 0x04) gives 0x04030201; the upper four bytes of the long stay zero.
            ByteToLong convert = new ByteToLong(a_first, a_second, a_third, a_fourth);
            return convert.m_data;
        }

        public static ushort MakeLittleEndianWord(byte[] a_data, ref ushort a_offset)
        {
            if (a_data == null)
            {
                throw new ArgumentNullException("a_data");
            }
            if (a_data.Length - 2 < a_offset)
            {
                throw new ArgumentOutOfRangeException("a_offset");
            }
            // Reads a_data[a_offset] as the low byte and the byte after it as the high byte;
            // unlike the float reader, this leaves a_offset where it was.
            ushort nOffset = (ushort)(a_offset + 1);
            return MakeWord(a_data[a_offset], a_data[nOffset]);
        }

        public static float MakeLittleEndianFloat(byte[] a_data, ref ushort a_offset)
        {
            if (a_data == null)
            {
                throw new ArgumentNullException("a_data");
            }
            if (a_data.Length - 4 < a_offset)
            {
                throw new ArgumentOutOfRangeException("a_offset");
            }
            // Each read advances a_offset, so it ends four bytes further on.
            byte first = a_data[a_offset++];
            byte second = a_data[a_offset++];
            byte third = a_data[a_offset++];
            byte fourth = a_data[a_offset++];

            ByteToFloat convertion = new ByteToFloat(first, second, third, fourth);
            return convertion.m_fFloatData;
        }

        public static void MakeBytesFromLong(long a_data,
                                      ref byte a_first, ref byte a_second,
                                      ref byte a_third, ref byte a_fourth)
        {
            ByteToLong convert = new ByteToLong(a_data);
            a_first = convert.m_tByteData.m_ucFirstByte;
            a_second = convert.m_tByteData.m_ucSecondByte;
            a_third = convert.m_tByteData.m_ucThirdByte;
            a_fourth = convert.m_tByteData.m_ucFourthByte;
        }

        /// <summary>
        /// Only bits 0-31 matter here: for 0x12345678, LowWord is 0x5678 and HighWord is 0x1234.
        /// </summary>
        public static ushort LowWord(ulong a_first)
        {
            return (ushort)(a_first & 0xFFFF);
        }

        public static ushort HighWord(ulong a_first)
        {
            return (ushort)(0xFFFF & (a_first >> 16));
        }

        public static byte LowByte(ushort a_first)
        {
            return (byte)((long)a_first & 0xFF);
        }

        public static byte HighByte(ushort a_first)
        {
            return (byte)((long)(a_first & 0xFF00) >> 8);
        }

        public static byte LowByte(int value)
        {
            return (byte)(value & 0xFF);
        }

        public static byte HighByte(int value)
        {
            return (byte)((value & 0xFF00) >> 8);
        }

        public static bool IsExceptionFloatValue(float a_value)
        {
            // True for NaN and for positive or negative infinity.
            return (Single.IsInfinity(a_value) | Single.IsNaN(a_value));
        }

        #region Private Structures
        /// <summary>
        /// Four bytes in declaration order; placed at offset 0 in the overlay structs, they occupy
        /// the value's first four bytes in memory.
        /// </summary>
        private struct ByteData
        {
            public ByteData(byte a_first, byte a_second, byte a_third, byte a_fourth)
            {
                m_ucFirstByte = a_first;
                m_ucSecondByte = a_second;
                m_ucThirdByte = a_third;
                m_ucFourthByte = a_fourth;
            }

            //Datamembers
            public byte m_ucFirstByte;
            public byte m_ucSecondByte;
            public byte m_ucThirdByte;
            public byte m_ucFourthByte;
        }

        [StructLayout(LayoutKind.Explicit)]
        private struct ByteToLong
        {
            public ByteToLong(byte a_first, byte a_second, byte a_third, byte a_fourth)
            {
                // m_data is zeroed before the bytes are written because both share offset 0;
                // reversing these two assignments would overwrite the four bytes with zero.
                m_data = 0;
                m_tByteData = new ByteData(a_first, a_second, a_third, a_fourth);
            }
            public ByteToLong(long a_data)
            {
                // Here the empty byte view is assigned first, so the long written afterwards is
                // what remains.
                m_tByteData = new ByteData();
                m_data = a_data;
            }

            [FieldOffset(0)]
            public long m_data;
            [FieldOffset(0)]
            public ByteData m_tByteData;
        }

        [StructLayout(LayoutKind.Explicit)]
        private struct ByteToFloat
        {
            public ByteToFloat(byte a_ucFirstByte, byte a_ucSecondByte, byte a_ucThirdByte, byte a_ucFourthByte)
            {
                m_fFloatData = 0;
                m_tByteData = new ByteData(a_ucFirstByte, a_ucSecondByte, a_ucThirdByte, a_ucFourthByte);
            }

            public ByteToFloat(float a_fFloatData)
            {
                m_fFloatData = a_fFloatData;
                m_tByteData = new ByteData();
            }

            [FieldOffset(0)]
            public float m_fFloatData;
            [FieldOffset(0)]
            public ByteData m_tByteData;
        }

        #endregion

        #region Constructor
        private TDataManipulator()
        {
        }
        #endregion
    }
}
