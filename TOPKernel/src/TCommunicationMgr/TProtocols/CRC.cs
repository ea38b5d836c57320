/*
 * Updates 8-bit and 16-bit running check values, one data value per call.
 */
namespace TOPKernel.TCommunicationMgr.TProtocols
{
    public static class CRC
    {
        public static byte Compute08(int data, byte crcValue)
        {
            int val = (crcValue ^ data);
            val = (val) ^ (val << 1) ^ (val << 2) ^ (val << 3) ^ (val << 4) ^ (val << 5) ^ (val << 6) ^ (val << 7);
            // For example, Compute08(1, 0) gives val 255 after the shifts, and the result is 254.
            return (byte)((val & 0xfe) ^ ((val >> 8) & 1));
        }

        public static int Compute16(int data, int crcValue)
        {
            int val = (int)((crcValue & 0xff) ^ data);
            return ((crcValue >> 8) ^ (val << 8) ^ (val << 3) ^ ((val & 0x0f) << 12) ^ (val >> 4) ^ (val & 0x0f)) ^ ((val & 0x0f) << 7);
        }
    }
}
