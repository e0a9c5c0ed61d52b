/*
 * Converts unsigned integers to and from runs of bytes in a caller-supplied array, either
 * big-endian (most significant byte at the lowest index) or little-endian. Writers take an array,
 * a start offset and a value, and store each byte using masks and shifts. Readers reverse the
 * writers, so writing and then reading with the same width, byte order and offset returns the
 * value's low bytes. The FindMinimalLength methods give the fewest bytes that hold a value, and
 * that count can serve as n for the N-byte writers and readers. Every method is static and keeps
 * no state, and none checks bounds, so the array indexer throws when offset plus width passes the
 * array's end.
 */
namespace BrivoMex.Lib
{
    /// <summary>
    /// A writer and a reader of the same width and byte order undo each other over the bytes they
    /// cover; for example, To4BytesFromInt followed by From4BytesToUnsignedLong at the same offset
    /// returns the original uint.
    /// </summary>
    public class NumberConv
    {
        #region writing functions
        /// <summary>
        /// writes 16bits (2 bytes) from short into a byte array
        /// </summary>
        /// <param name="b">byte array to write to</param>
        /// <param name="offset">where in the array to write the result</param>
        /// <param name="w">the number we want to write (will be 2 bytes!)</param>
        public static void To2BytesFromShort(byte[] b, int offset, ushort w)
        {
            // The high byte goes first: for w = 0x1234 at offset 0, b[0] = 0x12 and b[1] = 0x34.
            b[offset] = (byte)((w & 0xFF00) >> 8);
            b[1 + offset] = (byte)(w & 0xFF);
        }

        /// <summary>
        /// Only the low 16 bits of w are written and higher bits are masked away, so 0x12345 stores
        /// 0x23 then 0x45.
        /// </summary>
        public static void To2BytesFromInt(byte[] b, int offset, uint w)
        {
            b[offset] = (byte)((w & 0xFF00) >> 8);
            b[1 + offset] = (byte)(w & 0xFF);
        }

        public static void To2BytesFromShortLittleEndian(byte[] b, int offset, ushort w)
        {
            // Stores the same bytes as To2BytesFromShort in reverse order, so 0x1234 gives
            // b[offset] = 0x34 and b[offset+1] = 0x12. The higher index is written first, so an
            // offset at the array's last slot throws before anything is stored.
            b[offset + 1] = (byte)((w & 0xFF00) >> 8);
            b[offset] = (byte)(w & 0xFF);
        }

        public static void To2BytesFromIntLittleEndian(byte[] b, int offset, uint w)
        {
            b[offset + 1] = (byte)((w & 0xFF00) >> 8);
            b[offset] = (byte)(w & 0xFF);
        }

        /// <summary>
        /// Stores the low 24 bits of d, and the top byte is discarded: 0x0A0B0C gives 0x0A, 0x0B,
        /// 0x0C.
        /// </summary>
        public static void To3BytesFromInt(byte[] b, int offset, uint d)
        {
            b[offset] = (byte)((d & 0xFF0000) >> 16);
            b[offset + 1] = (byte)((d & 0xFF00) >> 8);
            b[offset + 2] = (byte)(d & 0xFF);
        }

        /// <summary>
        /// Mirrors To3BytesFromInt, so 0x0A0B0C gives 0x0C, 0x0B, 0x0A starting at offset.
        /// </summary>
        public static void To3BytesFromIntLittleEndian(byte[] b, int offset, uint d)
        {
            b[offset + 2] = (byte)((d & 0xFF0000) >> 16);
            b[offset + 1] = (byte)((d & 0xFF00) >> 8);
            b[offset] = (byte)(d & 0xFF);
        }

        public static void To4BytesFromInt(byte[] b, int offset, uint d)
        {
            b[offset] = (byte)((d & 0xFF000000) >> 24);
            b[offset + 1] = (byte)((d & 0xFF0000) >> 16);
            b[offset + 2] = (byte)((d & 0xFF00) >> 8);
            b[offset + 3] = (byte)(d & 0xFF);
        }

        /// <summary>
        /// Although d is a ulong, only its low 32 bits are written, giving the same four bytes as
        /// To4BytesFromInt; 0x100000002 stores 00 00 00 02.
        /// </summary>
        public static void To4BytesFromLong(byte[] b, int offset, ulong d)
        {
            b[offset] = (byte)((d & 0xFF000000) >> 24);
            b[offset + 1] = (byte)((d & 0xFF0000) >> 16);
            b[offset + 2] = (byte)((d & 0xFF00) >> 8);
            b[offset + 3] = (byte)(d & 0xFF);
        }

        public static void To4BytesFromIntLittleEndian(byte[] b, int offset, uint d)
        {
            b[offset + 3] = (byte) ((d & 0xFF000000) >> 24);
            b[offset + 2] = (byte) ((d & 0xFF0000) >> 16);
            b[offset + 1] = (byte) ((d & 0xFF00) >> 8);
            b[offset] = (byte) (d & 0xFF);
        }

        /// <summary>
        /// Writes only the low 32 bits of d, least significant byte at offset, so 0x100000002
        /// stores 02 00 00 00.
        /// </summary>
        public static void To4BytesFromLongLittleEndian(byte[] b, int offset, ulong d)
        {
            b[offset + 3] = (byte)((d & 0xFF000000) >> 24);
            b[offset + 2] = (byte)((d & 0xFF0000) >> 16);
            b[offset + 1] = (byte)((d & 0xFF00) >> 8);
            b[offset] = (byte)(d & 0xFF);
        }

        /// <summary>
        /// Writes the low 48 bits as six big-endian bytes and drops the two highest bytes of l. The
        /// masks are 64-bit literals, so each mask and shift happens in 64-bit arithmetic.
        /// </summary>
        public static void To6bytesFromLong(byte[] b, int offset, ulong l)
        {
            b[offset] = (byte) ((l & 0xFF0000000000) >> 40);
            b[offset + 1] = (byte) ((l & 0xFF00000000) >> 32);
            b[offset + 2] = (byte) ((l & 0xFF000000) >> 24);
            b[offset + 3] = (byte) ((l & 0xFF0000) >> 16);
            b[offset + 4] = (byte) ((l & 0xFF00) >> 8);
            b[offset + 5] = (byte) (l & 0xFF);
        }

        public static void To6bytesFromLongLittleEndian(byte[] b, int offset, ulong l)
        {
            b[offset + 5] = (byte)((l & 0xFF0000000000) >> 40);
            b[offset + 4] = (byte)((l & 0xFF00000000) >> 32);
            b[offset + 3] = (byte)((l & 0xFF000000) >> 24);
            b[offset + 2] = (byte)((l & 0xFF0000) >> 16);
            b[offset + 1] = (byte)((l & 0xFF00) >> 8);
            b[offset] = (byte)(l & 0xFF);
        }

        /// <summary>
        /// Writes all eight bytes of l, most significant first, so 0x0102030405060708 yields 01 02
        /// 03 04 05 06 07 08.
        /// </summary>
        public static void To8bytesFromLong(byte[] b, int offset, ulong l)
        {
            b[offset] = (byte) ((l & 0xFF00000000000000) >> 56);
            b[offset + 1] = (byte) ((l & 0xFF000000000000) >> 48);
            b[offset + 2] = (byte) ((l & 0xFF0000000000) >> 40);
            b[offset + 3] = (byte) ((l & 0xFF00000000) >> 32);
            b[offset + 4] = (byte) ((l & 0xFF000000) >> 24);
            b[offset + 5] = (byte) ((l & 0xFF0000) >> 16);
            b[offset + 6] = (byte) ((l & 0xFF00) >> 8);
            b[offset + 7] = (byte) (l & 0xFF);
        }

        public static void To8bytesFromLongLittleEndian(byte[] b, int offset, ulong l)
        {
            // Writes the eight bytes in reverse order, so 0x0102030405060708 yields 08 07 06 05 04
            // 03 02 01 from offset.
            b[offset + 7] = (byte) ((l & 0xFF00000000000000) >> 56);
            b[offset + 6] = (byte) ((l & 0xFF000000000000) >> 48);
            b[offset + 5] = (byte) ((l & 0xFF0000000000) >> 40);
            b[offset + 4] = (byte) ((l & 0xFF00000000) >> 32);
            b[offset + 3] = (byte) ((l & 0xFF000000) >> 24);
            b[offset + 2] = (byte) ((l & 0xFF0000) >> 16);
            b[offset + 1] = (byte) ((l & 0xFF00) >> 8);
            b[offset] = (byte) (l & 0xFF);
        }
        #endregion

        #region reading functions

        public static uint From2BytesToInt(byte[] b, int offset)
        {
            // b[offset] is shifted into bits 8 to 15 and b[offset+1] fills bits 0 to 7, so bytes
            // 0x12, 0x34 return 0x1234.
            uint result = (uint) (b[offset] & 0xFF) << 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            return result;
        }

        public static uint From2BytesToIntLittleEndian(byte[] b, int offset)
        {
            uint result = (uint)(b[offset + 1] & 0xFF) << 8;
            result |= (uint)(b[offset] & 0xFF);
            return result;
        }

        public static uint From3BytesToInt(byte[] b, int offset)
        {
            // Builds the value one byte at a time: it takes a byte, shifts left 8 and ORs in the
            // next. Bytes 0x0A 0x0B 0x0C give 0x0A0B, then 0x0A0B00 | 0x0C = 0x0A0B0C.
            uint result = (uint) (b[offset] & 0xFF) << 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[2 + offset] & 0xFF);
            return result;
        }

        public static uint From3BytesToIntLittleEndian(byte[] b, int offset)
        {
            // Starts from b[offset+2], the most significant byte in little-endian order, and works
            // down to b[offset].
            uint result = (uint)(b[2 + offset] & 0xFF) << 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[offset] & 0xFF);
            return result;
        }

        public static ulong From4BytesToUnsignedLong(byte[] b, int offset)
        {
            // The whole value is assembled in uint arithmetic and only widened to ulong on return,
            // so the result is at most 0xFFFFFFFF; bytes FF FF FF FF return 4294967295.
            return (uint)(((((uint)(b[offset] & 0xFF) << 8) | (uint)(b[1 + offset] & 0xFF)) << 8 | (uint)(b[2 + offset] & 0xFF)) << 8 | (uint)(b[3 + offset] & 0xFF));
        }

        public static ulong From4BytesToUnsignedLongLittleEndian(byte[] b, int offset)
        {
            // Same uint assembly, reading b[offset+3] as the most significant byte and b[offset]
            // as the least.
            return (uint)(((((uint)(b[3 + offset] & 0xFF) << 8) | (uint)(b[2 + offset] & 0xFF)) << 8 | (uint)(b[1 + offset] & 0xFF)) << 8 | (uint)(b[offset] & 0xFF));
        }

        public static ulong From6BytesToLong(byte[] b, int offset)
        {
            // The first byte is cast to ulong before any shift, so the later shifts, which lift it
            // to bit 40, run in 64 bits and keep its bits. Bytes 01 02 03 04 05 06 return
            // 0x010203040506.
            ulong result = (ulong)(b[offset] & 0xFF) << 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[2 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[3 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[4 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[5 + offset] & 0xFF);
            return result;
        }

        public static ulong From6BytesToLongLittleEndian(byte[] b, int offset)
        {
            // Same as From6BytesToLong but starting from b[offset+5], so bytes 06 05 04 03 02 01
            // return 0x010203040506.
            ulong result = (ulong)(b[5 + offset] & 0xFF) << 8;
            result |= (uint)(b[4 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[3 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[2 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[offset] & 0xFF);
            return result;
        }

        public static ulong From8BytesToLong(byte[] b, int offset)
        {
            // Eight shifts of 8 in total move b[offset] into bits 56 to 63; bytes 01 through 08
            // return 0x0102030405060708.
            ulong result = (ulong) (b[offset] & 0xFF) << 8;
            result |= (uint) (b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[2 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[3 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[4 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[5 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[6 + offset] & 0xFF);
            result <<= 8;
            result |= (uint) (b[7 + offset] & 0xFF);
            return result;
        }

        public static ulong From8BytesToLongLittleEndian(byte[] b, int offset)
        {
            // b[offset+7] ends in the top byte and b[offset] in the lowest.
            ulong result = (ulong)(b[7 + offset] & 0xFF) << 8;
            result |= (uint)(b[6 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[5 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[4 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[3 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[2 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[1 + offset] & 0xFF);
            result <<= 8;
            result |= (uint)(b[offset] & 0xFF);
            return result;
        }


        #endregion


        #region
        /// <summary>
        /// checks what is the minimal amount of bytes needed for representation of
        /// given ushort value (at least 1, at most 2)
        /// </summary>
        /// <param name="l">number to check</param>
        public static uint FindMinimalLengthShort(ushort l)
        {
            // A value fits in one byte when nothing remains after shifting out its low 8 bits; 0
            // and 0xFF both return 1, and 0x100 returns 2.
            if ((l >> 8) == 0)
                return 1;
            return 2;
        }

        /// <summary>
        /// checks what is the minimal amount of bytes needed for representation of
        /// given uint value (at least 1, at most 4)
        /// </summary>
        /// <param name="l">number to check</param>
        public static uint FindMinimalLengthInt(uint l)
        {
            // Tests widths from smallest upward and returns at the first shift that leaves zero.
            // For 0x12345, >>8 and >>16 are nonzero and >>24 is zero, so it returns 3.
            if ((l >> 8) == 0)
                return 1;
            if ((l >> 16) == 0)
                return 2;
            if ((l >> 24) == 0)
                return 3;
            return 4;
        }

        /// <summary>
        /// checks what is the minimal amount of bytes for representation of
        /// given ulong value (at least 1, at most 8)
        /// </summary>
        /// <param name="l">number to check</param>
        public static uint FindMinimalLengthLong(ulong l)
        {
            // Uses the same cascade over eight widths: 0x100000000 is nonzero after >>32 and zero
            // after >>40, so it returns 5.
            if ((l >> 8) == 0)
                return 1;
            if ((l >> 16) == 0)
                return 2;
            if ((l >> 24) == 0)
                return 3;
            if ((l >> 32) == 0)
                return 4;
            if ((l >> 40) == 0)
                return 5;
            if ((l >> 48) == 0)
                return 6;
            if ((l >> 56) == 0)
                return 7;
            return 8;
        }

        #endregion

        #region 

        /// <summary>
        /// persist n bytes of a long number without the trailing zeroes
        /// </summary>
        /// <param name="l">the number from which we want to extract n trailing bytes</param>
        public static byte[] WriteNByteOfLongToBufferM(int n, ulong l)
        {
            // n sets both the array length and how many low-order bytes of l are kept. n = 0
            // returns an empty array, and a negative n makes the allocation throw.
            byte[] result = new byte[n]; //new byte array of length n
            int j = n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // i counts byte significance from n-1 down to 0 while j - i walks the array from 0
                // to n-1, so the most significant kept byte lands at index 0. For n = 3 and l =
                // 0x0A0B0C the result is 0x0A, 0x0B, 0x0C; with n = 2 the 0x0A is lost. C# masks a
                // ulong shift count to six bits, so an n above 8 repeats low bytes instead of
                // padding with zero.
                result[j - i] = (byte)(((ulong)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static byte[] WriteNByteOfIntToBufferM(int n, uint l)
        {
            byte[] result = new byte[n]; //new byte array of length n
            int j = n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // The same walk as the ulong version; a uint shift count is masked to five bits,
                // so an n above 4 repeats low bytes.
                result[j - i] = (byte)(((uint)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static byte[] WriteNByteOfShortToBufferM(int n, ushort l)
        {
            byte[] result = new byte[n]; //new byte array of length n
            int j = n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // l is promoted to int before shifting, so for n of 3 or 4 the extra leading bytes
                // come out zero.
                result[j - i] = (byte)(((ushort)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static void WriteNByteOfLongToBuffer(byte[] buffer, int offset, int n, ulong l)
        {
            // j is the index of the last byte written. With offset 4, n = 2 and l = 0x1234,
            // buffer[4] = 0x12 and buffer[5] = 0x34, and no other byte of the buffer is changed.
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                buffer[j - i] = (byte)(((ulong)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static ulong ReadNByteOfLongFromBuffer(byte[] buffer, int offset, int n)
        {
            ulong l = 0;
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // Each byte is widened to ulong before shifting, so bits up to 63 survive. With n
                // = 2, buffer bytes 0x12, 0x34 return 0x1234, and n = 0 returns 0 without reading
                // the buffer.
                l |= ((ulong)(buffer[j - i] & 0xFF)) << (i * 8);
            }
            return l;
        }

        public static void WriteNByteOfIntToBuffer(byte[] buffer, int offset, int n, uint l)
        {
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                buffer[j - i] = (byte)(((uint)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static uint ReadNByteOfIntFromBuffer(byte[] buffer, int offset, int n)
        {
            uint l = 0;
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // Shifts in uint, so n = 4 fills all 32 bits; bytes 0x0A 0x0B 0x0C with n = 3
                // return 0x0A0B0C.
                l |= (uint)(buffer[j - i] & 0xFF) << (i * 8);
            }
            return l;
        }

        public static void WriteNByteOfShortToBuffer(byte[] buffer, int offset, int n, ushort l)
        {
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                buffer[j - i] = (byte)(((ushort)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static ushort ReadNByteOfShortFromBuffer(byte[] buffer, int offset, int n)
        {
            ushort l = 0;
            int j = offset + n - 1;
            for (var i = (n - 1); i >= 0; i--)
            {
                // The shift happens in int and the cast to ushort discards anything above bit 15,
                // so with n = 3 the byte at offset contributes nothing.
                l |= (ushort)((buffer[j - i] & 0xFF) << (i * 8));
            }
            return l;
        }

        #endregion

        #region little endian

        /// <summary>
        /// persist n bytes of a long number without the trailing zeroes
        /// </summary>
        /// <param name="l">the number from which we want to extract n trailing bytes</param>
        public static byte[] WriteNByteOfLongLittleEndianToBufferM(int n, ulong l)
        {
            byte[] result = new byte[n]; //new byte array of length n
            for (var i = 0; i < n; i++)
            {
                // The least significant byte goes first: result[i] holds bits 8i to 8i+7, so n = 3
                // and 0x0A0B0C give 0x0C, 0x0B, 0x0A. Bytes above n are dropped.
                result[i] = (byte)(((ulong)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static byte[] WriteNByteOfIntLittleEndianToBufferM(int n, uint l)
        {
            byte[] result = new byte[n]; //new byte array of length n
            for (var i = 0; i < n; i++)
            {
                // Same layout for a uint: n = 2 and 0x0A0B0C give 0x0C, 0x0B.
                result[i] = (byte)(((uint)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static byte[] WriteNByteOfShortLittleEndianToBufferM(int n, ushort l)
        {
            byte[] result = new byte[n]; //new byte array of length n
            for (var i = 0; i < n; i++)
            {
                // l is promoted to int for the shift, so with n above 2 the extra trailing bytes
                // are zero.
                result[i] = (byte)(((ushort)((l >> (i * 8)) & 0xFF)));
            }
            return result;
        }

        public static void WriteNByteOfLongLittleEndianToBuffer(byte[] buffer, int offset, int n, ulong l)
        {
            for (var i = 0; i < n; i++)
            {
                // buffer[offset + i] receives byte i of l, counting from the least significant.
                // ReadNByteOfLongLittleEndianFromBuffer with the same offset and n reads it back.
                buffer[offset + i] = (byte)(((ulong)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static ulong ReadNByteOfLongLittleEndianFromBuffer(byte[] buffer, int offset, int n)
        {
            ulong l = 0;
            for (var i = 0; i < n; i++)
            {
                // Byte i is shifted up by 8i, so buffer bytes 0x34, 0x12 with n = 2 return 0x1234.
                l |= ((ulong)(buffer[offset + i] & 0xFF)) << (i * 8);
            }
            return l;
        }

        public static void WriteNByteOfIntLittleEndianToBuffer(byte[] buffer, int offset, int n, uint l)
        {
            for (var i = 0; i < n; i++)
            {
                // Writes n bytes from offset, least significant first; bytes outside that range
                // are left unchanged.
                buffer[offset + i] = (byte)(((uint)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static uint ReadNByteOfIntLittleEndianFromBuffer(byte[] buffer, int offset, int n)
        {
            uint l = 0;
            for (var i = 0; i < n; i++)
            {
                // Widens each byte to uint before shifting; bytes 0x0C 0x0B 0x0A with n = 3 return
                // 0x0A0B0C.
                l |= (uint)(buffer[offset + i] & 0xFF) << (i * 8);
            }
            return l;
        }

        public static void WriteNByteOfShortLittleEndianToBuffer(byte[] buffer, int offset, int n, ushort l)
        {
            for (var i = 0; i < n; i++)
            {
                buffer[offset + i] = (byte)(((ushort)((l >> (i * 8)) & 0xFF)));
            }
        }

        public static ushort ReadNByteOfShortLittleEndianFromBuffer(byte[] buffer, int offset, int n)
        {
            ushort l = 0;
            for (var i = 0; i < n; i++)
            {
                // The int result is cast to ushort, so with n = 3 the byte at offset + 2 is lost.
                l |= (ushort)((buffer[offset + i] & 0xFF) << (i * 8));
            }
            return l;
        }

        #endregion
    }
}
