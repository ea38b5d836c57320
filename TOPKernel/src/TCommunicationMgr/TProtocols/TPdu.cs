/*
 * Holds a byte buffer for a protocol data unit, with a movable cursor inside a window bounded by
 * MinIndex (inclusive) and MaxIndex (exclusive); derived classes supply the typed Encode and
 * Decode members. A new instance allocates PDU_BASIC_SIZE bytes and starts the window and cursor
 * at PDU_FIRST_TAG_OFFSET, which leaves headroom in front so PutByteBefore can prepend bytes
 * later. Writes through PutByte or PutBytes advance the cursor, push MaxIndex forward and replace
 * the array with a larger one when it is full. Reads through PeekByte and NextByte log failures
 * and return 0 rather than throwing. CopyFrom, Initialize and Clear reset or replace this shared
 * index state, so any stored cursor positions become stale after them.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using TOPBase;
    using System.Diagnostics.CodeAnalysis;
    using TOPKernel.Properties;
    using TOPBase.TLogMgr;

    /// <summary>
    ///  This abstract class defines all core methods for TProtocolData implementation.
    /// </summary>
    public abstract class TPdu : IPdu
    {
        /// <summary>
        /// Size of the array allocated by the parameterless constructor and by the protected
        /// Initialize.
        /// </summary>
        public const int PDU_BASIC_SIZE = 512;
        /// <summary>
        /// Headroom left before the first data byte after Clear: 48 bytes that PutByteBefore can
        /// fill from the back.
        /// </summary>
        public const int PDU_FIRST_TAG_OFFSET = 48;
        /// <summary>
        /// Extra bytes added whenever ExpandAndCopyBuffer grows the array, on top of any requested
        /// size.
        /// </summary>
        public const int PDU_GROW_SIZE = 512;
         
        /// <summary>
        /// Backing array; it may be longer than the window, and ExpandAndCopyBuffer replaces it
        /// with a new array.
        /// </summary>
        private byte[] m_buffer;
        private TAddress m_pDestAddr;
        private TAddress m_pSrcAddr;
        /// <summary>
        /// In this class it is assigned only by CopyFrom, because the field is private.
        /// </summary>
        private bool m_bError;

        //Index of the Current position in the buffer
        private int m_iCursorIndex;
        /// <summary>
        /// Position saved by StoreCursorPosition and returned to by RestoreCursorPosition.
        /// </summary>
        private int m_iCursorResetPoint;
        /// <summary>
        /// Exclusive end of the valid data; it only moves forward through writes and backward
        /// through ChopBytes or Clear.
        /// </summary>
        private int m_iMaxIndex;
        /// <summary>
        /// Inclusive start of the valid data; PutByteBefore lowers it and ResetHeaderPointer
        /// restores it.
        /// </summary>
        private int m_iMinIndex;
        /// <summary>
        /// Protocol stack layer attached through CommLayer; nothing in this class reads it.
        /// </summary>
        private TProtocolLayer m_stackLayer;

        #region IPdu (ASN.1 Type) Methods
        /// <summary>
        /// Each encode member has an overload that takes an explicit tag, and each decode member
        /// reports its outcome as a TStatus.
        /// </summary>
        public abstract ushort NextTag();

        public abstract void EncodeNull();
        public abstract void EncodeNull(ushort tag);
        public abstract TStatus DecodeNull();
        public abstract TStatus DecodeNull(ushort tag);

        public abstract void EncodeBoolean(bool value);
        public abstract void EncodeBoolean(bool value, ushort tag);
        public abstract TStatus DecodeBoolean(out bool value);
        public abstract TStatus DecodeBoolean(out bool value, ushort tag);

        public abstract void EncodeUInt(uint value);
        public abstract void EncodeUInt(uint value, ushort tag);
        public abstract TStatus DecodeUInt(out uint value);
        public abstract TStatus DecodeUInt(out uint value, ushort tag);

        public abstract void EncodeInteger(int value);
        public abstract void EncodeInteger(int value, ushort tag);
        public abstract TStatus DecodeInteger(out int value);
        public abstract TStatus DecodeInteger(out int value, ushort tag);

        public abstract void EncodeFloat(float value);
        public abstract void EncodeFloat(float value, ushort tag);
        public abstract TStatus DecodeFloat(out float value);
        public abstract TStatus DecodeFloat(out float value, ushort tag);

        public abstract void EncodeDouble(double value);
        public abstract void EncodeDouble(double value, ushort tag);
        public abstract TStatus DecodeDouble(out double value);
        public abstract TStatus DecodeDouble(out double value, ushort tag);

        public abstract void EncodeByteString(int length, byte[] value);
        public abstract void EncodeByteString(int length, byte[] value, ushort tag);
        public abstract TStatus DecodeByteString(ref int length, ref byte[] value);
        public abstract TStatus DecodeByteString(ref int length, ref byte[] value, ushort tag);

        public abstract void EncodeString(string value);
        public abstract void EncodeString(string value, ushort tag);
        public abstract TStatus DecodeString(out string value);
        public abstract TStatus DecodeString(out string value, ushort tag);

        public abstract void EncodeBitString(int length, bool[] value);
        public abstract void EncodeBitString(int length, bool[] value, ushort tag);
        public abstract TStatus DecodeBitString(ref int length, ref bool[] value);
        public abstract TStatus DecodeBitString(ref int length, ref bool[] value, ushort tag);

        public abstract void EncodeEnumerated(uint value);
        public abstract void EncodeEnumerated(uint value, ushort tag);
        public abstract TStatus DecodeEnumerated(out uint value);
        public abstract TStatus DecodeEnumerated(out uint value, ushort tag);

        public abstract void EncodeDate(DateTime value);
        public abstract void EncodeDate(DateTime value, ushort tag);
        public abstract TStatus DecodeDate(out DateTime value);
        public abstract TStatus DecodeDate(out DateTime value, ushort tag);

        public abstract void EncodeTime(DateTime value);
        public abstract void EncodeTime(DateTime value, ushort tag);
        public abstract TStatus DecodeTime(out DateTime value);
        public abstract TStatus DecodeTime(out DateTime value, ushort tag);

        public abstract void EncodeDate(byte year, byte month, byte dayOfMonth, byte dayOfWeek);
        public abstract void EncodeDate(byte year, byte month, byte dayOfMonth, byte dayOfWeek, ushort tag);
        public abstract TStatus DecodeDate(out byte year, out byte month, out byte dayOfMonth, out byte dayOfWeek);
        public abstract TStatus DecodeDate(out byte year, out byte month, out byte dayOfMonth, out byte dayOfWeek, ushort tag);

        public abstract void EncodeTime(byte hour, byte minute, byte second, byte hundredSecond);
        public abstract void EncodeTime(byte hour, byte minute, byte second, byte hundredSecond, ushort tag);
        public abstract TStatus DecodeTime(out byte hour, out byte minute, out byte second, out byte hundredSecond);
        public abstract TStatus DecodeTime(out byte hour, out byte minute, out byte second, out byte hundredSecond, ushort tag);

        public abstract void EncodeObjectId(uint value);
        public abstract void EncodeObjectId(int objType, int objInstance);
        public abstract void EncodeObjectId(int objType, int objInstance, ushort tag);
        public abstract void EncodeObjectId(uint value, ushort tag);
        public abstract TStatus DecodeObjectId(out int objType, out int objInstance);
        public abstract TStatus DecodeObjectId(out int objType, out int objInstance, ushort tag);
        public abstract TStatus DecodeObjectId(out uint value, ushort tag);
        public abstract TStatus DecodeObjectId(out uint value);

        public abstract void EncodeOpenTag(ushort tag);
        public abstract TStatus DecodeOpenTag(ushort tag);
        public abstract void EncodeCloseTag(ushort tag);
        public abstract TStatus DecodeCloseTag(ushort tag);
        public abstract ushort DecodeAndGetChoiceTag();

        #endregion //IPdu Methods

        protected TPdu()
        {
            // Allocates the basic-size array and places the cursor and both window edges at the
            // first tag offset.
            Initialize();
        }

        protected TPdu(byte[] a_data, int a_offset, int a_length)
        {
            if (null == a_data)
            {
                throw new ArgumentNullException("a_data");
            }

            // Check and set the min index
            int iMaxIndex = a_data.Length;
            // A zero-length array is always rejected here, because 0 > -1; with a 10-byte array,
            // offset 9 passes but offset 10 throws.
            if (a_offset > iMaxIndex - 1)
            {
                throw new ArgumentOutOfRangeException("a_offset", a_offset, null);
            }
            // The window must end inside the array; with a 10-byte array, offset 4 and length 7
            // give 11 > 10 and throw.
            if (a_offset + a_length > iMaxIndex)
            {
                throw new ArgumentOutOfRangeException("a_length");
            }

            // The caller's array is used directly, so writes through this PDU change it until a
            // growth step swaps in a new array.
            m_buffer = a_data;
            CursorPosition = a_offset;
            m_iMinIndex = CursorPosition;
            m_iCursorResetPoint = CursorPosition;
            m_iMaxIndex = a_offset + a_length;
        }

        /// <summary>
        /// Chains to the range constructor so that the window covers the whole array and the cursor
        /// starts at index 0.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        protected TPdu(byte[] a_data)
            : this(a_data, 0, a_data.Length)
        {
        }

        /// <summary>
        /// Is the cursor at the end of the buffer?
        /// </summary>
        /// <returns>true if cursor is at the end of the buffer, otherwise false.</returns>
        public bool EndOfData
        {
            get
            {
                return m_iCursorIndex >= m_iMaxIndex ? true : false;
            }
        }

        /// <summary>
        /// MaxIndex minus the cursor; this can be negative when NextByte or the CursorPosition
        /// setter has moved the cursor past MaxIndex.
        /// </summary>
        public int BytesLeft
        {
            get
            {
                return m_iMaxIndex - m_iCursorIndex;
            }
        }

        /// <summary>
        /// This method removes the trailing bytes in pdu buffer.
        /// If numberOfBytes > pdu Size, then nothing is removed.
        /// If (MaxIndex - numberOfBytes < CursorIndex), then CursorIndex will be set to MaxIndex.
        /// </summary>
        /// <param name="numberOfBytes">
        /// Specify the number of bytes to be chopped. Must be int32.
        /// </param>
        public void ChopBytes(int numberOfBytes)
        {
            // Trims only when the window holds at least numberOfBytes; with MinIndex 48 and
            // MaxIndex 60, a request of 5 sets MaxIndex to 55, while a request of 13 changes
            // nothing.
            if (m_iMaxIndex - m_iMinIndex >= numberOfBytes)
            {
                m_iMaxIndex = m_iMaxIndex - numberOfBytes;

                // Keeps the cursor inside the shortened window; a cursor at 58 is pulled back to
                // 55.
                if (m_iMaxIndex < m_iCursorIndex)
                {
                    m_iCursorIndex = m_iMaxIndex;
                }
            }
        }

        public bool Error
        {
            get
            {
                return m_bError;
            }
        }

        public int CursorResetPoint
        {
            get
            {
                return m_iCursorResetPoint;
            }
        }

        /// <summary>
        /// Replaces this PDU's content and indices with the source's; a null source leaves
        /// everything unchanged.
        /// </summary>
        public void CopyFrom(IPdu source)
        {
            try
            {
                if (source != null)
                {
                    // Starts the copy at array index 0 so the source's indices stay valid when
                    // they are applied afterwards.
                    m_iMinIndex = 0;
                    CursorPosition = 0;

                    byte[] data = source.Buffer();
                    // PutBytes grows this array if the source array is larger, then copies the
                    // whole array, including bytes outside the source's window.
                    PutBytes(data.Length, 0, data);

                    m_bError = source.Error;
                    // These assignments replace the cursor and MaxIndex that PutBytes just
                    // advanced.
                    m_iCursorIndex = source.CursorPosition;
                    m_iCursorResetPoint = source.CursorResetPoint;
                    m_iMaxIndex = source.MaxIndex;
                    m_iMinIndex = source.MinIndex;
                }
            }
            catch (Exception pEx)
            {
                // A failure is logged and swallowed, which can leave this PDU partly overwritten.
                TLogManager.UniqueInstance.WriteToSystemLog(pEx);
            }
        }

        #region IPdu Methods

        public int BasicSize
        {
            get
            {
                return PDU_BASIC_SIZE;
            }
        }

        public int CursorPosition
        {
            get { return m_iCursorIndex; }
            set { m_iCursorIndex = value; }
        }

        public int FirstTagOffset
        {
            get
            {
                return TPdu.PDU_FIRST_TAG_OFFSET;
            }
        }

        public int GrowSize
        {
            get
            {
                return TPdu.PDU_GROW_SIZE;
            }
        }

        public int MinIndex
        {
            get
            {
                return m_iMinIndex;
            }
        }

        public int MaxIndex
        {
            get
            {
                return m_iMaxIndex;
            }
        }

        public int Size
        {
            get
            {
                return m_iMaxIndex - m_iMinIndex;
            }
        }

        public TAddress SourceAddress
        {
            get
            {
                return m_pSrcAddr;
            }
            // The first assignment stores the reference; later ones call Set on the instance
            // already held, so the reference is kept and another TAddress passed in does not
            // become shared.
            set
            {
                if (m_pSrcAddr == null)
                {
                    m_pSrcAddr = value;
                }
                else
                {
                    m_pSrcAddr.Set(value);
                }
            }
        }

        public TAddress DestinationAddress
        {
            get
            {
                return m_pDestAddr;
            }
            set
            {
                if (m_pDestAddr == null)
                {
                    m_pDestAddr = value;
                }
                else
                {
                    m_pDestAddr.Set(value);
                }
            }
        }

        /// <summary>
        /// Returns TEC_None on success, or TEEC_NotOk if an exception is logged; the old array is
        /// discarded, not reused.
        /// </summary>
        protected TStatus Initialize()
        {
            TStatus Status = TStatus.TEEC_NotOk;

            try
            {
                m_buffer = new byte[TPdu.PDU_BASIC_SIZE];
                // Clear only moves the indices, but the array here is new, so it starts out
                // zeroed.
                Clear();
                Status = TStatus.TEC_None;
            }
            catch (Exception pEx)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(pEx);
            }

            return Status;
        }

        /// <summary>
        /// Initialize this TPdu.
        /// </summary>
        /// <param name="remoteAddress">The remote ip address.</param>
        /// <param name="remotePort">The remote port.</param>
        /// <param name="destAddress">The destination ip address.</param>
        /// <param name="destPort">The destination port.</param>
        /// <param name="bufReceivedData">The received data.</param>
        /// <param name="packetLength">The length of the packet.</param>
        /// <returns>The status of operation</returns>
        public virtual TStatus Initialize(
            IPAddress remoteAddress,
            ushort remotePort,
            IPAddress destAddress,
            ushort destPort,
            Array bufReceivedData,
            int packetLength)
        {
            TStatus Status = TStatus.TEEC_NotOk;

            try
            {
                // Resets to a fresh basic-size array, so the received bytes are written starting
                // at PDU_FIRST_TAG_OFFSET, not at 0.
                Initialize();
                // With packetLength 500, the cursor would reach 548 > 512, so the array grows to
                // 512 + 500 + 512 = 1524, and MaxIndex ends at 548.
                PutBytes(packetLength, 0, bufReceivedData);
                // Both addresses must already be assigned; otherwise the exception is logged and
                // TEEC_NotOk is returned, although the data has already been loaded.
                m_pSrcAddr.Set(remoteAddress, (int)remotePort);
                m_pDestAddr.Set(destAddress, (int)destPort);
                Status = TStatus.TEC_None;
            }
            catch (Exception pEx)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(pEx);
            }

            return Status;
        }

        /// <summary>
        /// This method moves the Cursor to the required Index.
        /// </summary>
        /// <param name="iAmount">Amount to move Cursor by.</param>
        public void MoveCursor(int iAmount)
        {
            // Moves only if the target stays within [MinIndex, MaxIndex]; with MinIndex 48 and
            // MaxIndex 60, a cursor at 55 moved by +10 stays at 55 and no error is reported.
            int temp = m_iCursorIndex + iAmount;

            if ((temp <= m_iMaxIndex) && (temp >= m_iMinIndex))
            {
                m_iCursorIndex += iAmount;
            }
        }

        /// <summary>
        /// Gets the value of the byte pointed by the cursor.
        /// </summary>
        /// <returns>The value of the byte pointed by cursor.</returns>
        public byte NextByte()
        {
            // The cursor advances even when PeekByte failed and returned 0.
            byte value = PeekByte();
            m_iCursorIndex++;
            return value;
        }

        /// <summary>
        /// Reads at the cursor without advancing it; only the array bounds are in play, not
        /// MaxIndex, so bytes beyond the window can be read.
        /// </summary>
        public byte PeekByte()
        {
            byte result = 0;

            try
            {
                if (m_iCursorIndex <= m_buffer.Length)
                {
                    result = m_buffer[m_iCursorIndex];
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception pEx)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(pEx);
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Writes the byte to the buffer.
        /// A buffer grows in size by PDU_GROW_SIZE bytes if the cursor
        /// reaches the end of the buffer.
        /// </summary>
        /// <param name="data">The byte to be written</param>
        public void PutByte(byte data)
        {
            // Grows by PDU_GROW_SIZE alone when the next write would fall past the array end.
            if ((m_iCursorIndex + 1) > m_buffer.Length)
            {
                ExpandAndCopyBuffer(0);
            }

            m_buffer[m_iCursorIndex] = data;
            m_iCursorIndex++;

            // Extends the window when the write reaches beyond the current data; overwriting bytes
            // inside the window leaves MaxIndex unchanged.
            if (m_iCursorIndex > m_iMaxIndex)
            {
                m_iMaxIndex = m_iCursorIndex;
            }
        }

        /// <summary>
        /// Prepends a byte by lowering MinIndex without moving the cursor; once MinIndex reaches 0,
        /// further bytes are silently dropped, so after Clear there is room for 48 bytes.
        /// </summary>
        public void PutByteBefore(byte data)
        {
            if (m_iMinIndex > 0)
            {
                m_iMinIndex--;
                m_buffer[m_iMinIndex] = data;
            }
        }

        public void PutBytes(int iSize, int iStartPos, Array pBuffer)
        {
            // A zero size returns before the null check, so a null buffer with size 0 is accepted.
            if (iSize == 0)
                return;

            if (null == pBuffer)
            {
                throw new ArgumentNullException(
                    string.Format(Resources.NullReference, "PutBytes input buffer"));
            }

            // Validates the source range; copying 10 bytes from position 5 needs at least 15
            // elements.
            if ((iStartPos + iSize) > pBuffer.Length)
            {
                throw new InvalidOperationException(
                    string.Format(Resources.BufferReadOverrun, "PutBytes input"));
            }

            //If the buffer will overflow then expand it first
            if ((m_iCursorIndex + iSize) > m_buffer.Length)
            {
                // Grows by iSize plus PDU_GROW_SIZE, which is always enough to hold the copy that
                // follows.
                ExpandAndCopyBuffer(iSize);
            }

            // Array.Copy requires a source element type that can be stored as bytes; otherwise it
            // throws.
            Array.Copy(pBuffer, iStartPos, m_buffer, m_iCursorIndex, iSize);

            m_iCursorIndex += iSize;

            if (m_iCursorIndex > m_iMaxIndex)
            {
                m_iMaxIndex = m_iCursorIndex;
            }
        }

        /// <summary>
        /// Clears the current buffer setting the CursorIndex to FIRST_TAG_OFFSET and
        /// sets MinIndex and MaxIndex to FIRST_TAG_OFFSET.
        /// </summary>
        public void Clear()
        {
            m_iCursorIndex = TPdu.PDU_FIRST_TAG_OFFSET;
            m_iCursorResetPoint = TPdu.PDU_FIRST_TAG_OFFSET;
            m_iMinIndex = TPdu.PDU_FIRST_TAG_OFFSET;
            m_iMaxIndex = TPdu.PDU_FIRST_TAG_OFFSET;
        }

        /// <summary>
        /// Set the cursor to point at the beginning of the pdu buffer.
        /// In other words, the min index.
        /// </summary>
        public void ResetCursor()
        {
            m_iCursorIndex = m_iMinIndex;
        }

        /// <summary>
        /// Drops any bytes added through PutByteBefore from the window, leaving the cursor and
        /// MaxIndex where they are.
        /// </summary>
        public void ResetHeaderPointer()
        {
            m_iMinIndex = PDU_FIRST_TAG_OFFSET;
        }

        /// <summary>
        /// Resets the cursor to the stored cursor position.
        /// </summary>
        public void RestoreCursorPosition()
        {
            m_iCursorIndex = m_iCursorResetPoint;
        }

        /// <summary>
        /// Stores the current position of the cursor as the cursor reset point.
        /// </summary>
        public void StoreCursorPosition()
        {
            m_iCursorResetPoint = m_iCursorIndex;
        }

        internal TProtocolLayer CommLayer
        {
            get
            {
                return m_stackLayer;
            }
            set
            {
                m_stackLayer = value;
            }
        }

        #endregion // IPdu Methods

        /// <summary>
        /// The new array has the old length plus the requested extra plus PDU_GROW_SIZE; any array
        /// reference obtained earlier from Buffer or passed to a constructor no longer receives
        /// writes.
        /// </summary>
        private void ExpandAndCopyBuffer(int extraGrowSize)
        {
            byte[] data = new byte[m_buffer.Length + extraGrowSize + PDU_GROW_SIZE];
            m_buffer.CopyTo(data, 0);
            m_buffer = data;
        }

        #region IPdu Specific Methods

        /// <summary>
        /// Gets the pdu byte buffer
        /// </summary>
        /// <returns>Returns the byte array of the pdu.</returns>
        public byte[] Buffer()
        {
            return m_buffer;
        }

        #endregion // IPdu Specific Methods
    }
}
