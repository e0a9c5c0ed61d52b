namespace BrivoMex.Lib
{
    /// <summary>
    /// CRC-8 of the soother's frames, kept in the frame's last byte. The algorithm is CRC-8/SMBUS:
    /// polynomial 0x07, initial value 0x00, no reflection, no final xor.
    /// </summary>
    public static class ExdCRC
    {
        private static byte Crc8(byte[] buf, int offset, int count)
        {
            byte crc = 0;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buf[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x80) != 0 ? (byte)((crc << 1) ^ 0x07) : (byte)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Writes the CRC of buf[0..len-2] into buf[len-1].
        /// </summary>
        public static void Crc8ModifyBufferLastByte(byte[] buf, int len)
        {
            buf[len - 1] = Crc8(buf, 0, len - 1);
        }

        /// <summary>
        /// True when buf[offset+len-1] holds the CRC of the len-1 bytes before it.
        /// </summary>
        public static bool TestCrc8BufferLastByteOffset(byte[] buf, int offset, int len)
        {
            return buf[offset + len - 1] == Crc8(buf, offset, len - 1);
        }
    }
}
