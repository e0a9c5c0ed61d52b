/*
 * Speaks a small request/response protocol over Bluetooth LE with a device bootloader. Each
 * request frame starts with 0xAA, then a command byte, then a one-byte rolling counter, then
 * parameters, and ends with a checksum in the last byte; it is sent through
 * BluetoothLEManager.WriteDataBlockAndRead. A reply is accepted only when its checksum holds, it
 * echoes the request counter at index 2, and its status byte at index 3 is zero. The constructor
 * chooses between two characteristic sets by probing for the Nordic read characteristic. Public
 * methods without a trailing S wrap their S counterpart in a retry loop that stops at the first
 * accepted reply.
 */
using Android.Bluetooth;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrivoMex.Lib;
using System;

namespace SolnoNex.Core
{
    class DeviceCommProtocolBoot
    {
        BluetoothLEManager bluetoothLEManager;
        BluetoothDevice device;
        /// <summary>
        /// Rolling frame counter, kept in 0..254 by the modulo 255 steps. It is static, so all
        /// instances share it and each constructor call reseeds it for every one of them.
        /// </summary>
        private static int counter = 0;
        /// <summary>
        /// True when the device exposes COMM_CHARACTERISTIC_READ_NORDIC under COMM_SERVICE. It is
        /// set once in the constructor and selects the characteristics and settings returned by the
        /// ByM getters.
        /// </summary>
        bool nordicMode = false;

        /// <summary>
        /// Service UUID used in both modes; only the read and write characteristics differ between
        /// the two sets.
        /// </summary>
        public static string COMM_SERVICE = "E9CD1514-4DDC-7162-E9CD-15144DDC7162";
        public static string COMM_CHARACTERISTIC_READ = "725783B1-8430-6BE9-7257-83B184306BE9";
        public static string COMM_CHARACTERISTIC_WRITE = "088DC48D-9B59-847A-088D-C48D9B59847A";
        //nordic
        public static string COMM_CHARACTERISTIC_READ_NORDIC = "E9CD1515-4DDC-7162-E9CD-15144DDC7162";
        public static string COMM_CHARACTERISTIC_WRITE_NORDIC = "E9CD1516-4DDC-7162-E9CD-15144DDC7162";



        public DeviceCommProtocolBoot(BluetoothLEManager _bluetoothLEManager, BluetoothDevice _device)
        {
            bluetoothLEManager = _bluetoothLEManager;
            device = _device;
            // Seeds the generator from the current Unix time cast to int and takes a non-negative
            // value, so the starting counter varies between runs started at different times; the
            // next line maps it into 0..254.
            counter = new Random((int)ToolsHelper.ToUnixTime(DateTime.Now)).Next();
            counter %= 255;
            // This probe fixes the mode for the lifetime of the instance; the info and MAC reads
            // and the Nordic flash write all depend on it.
            this.nordicMode = bluetoothLEManager.checkExistsServiceCharacteristic(device, COMM_SERVICE, COMM_CHARACTERISTIC_READ_NORDIC);
         }


        public string getCHARACTERISTICReadByM()
        {
            if (nordicMode == true)
            {
                return COMM_CHARACTERISTIC_READ_NORDIC;
            }
            else
            {
                return COMM_CHARACTERISTIC_READ;
            }
        }

        public string getCHARACTERISTICWriteByM()
        {
            if (nordicMode == true)
            {
                return COMM_CHARACTERISTIC_WRITE_NORDIC;
            }
            else
            {
                return COMM_CHARACTERISTIC_WRITE;
            }
        }


        /// <summary>
        /// Both branches return 50, so the retry count is the same in either mode. The bootloader
        /// mode switch and the PICC flash write use their own fixed counts instead.
        /// </summary>
        public int getRetryByM()
        {
            if (nordicMode == true)
            {
                return 50;
            }
            else
            {
                return 50;
            }
        }

        /// <summary>
        /// Timeout passed to WriteDataBlockAndRead by the info and MAC reads; it is 50 in both
        /// modes.
        /// </summary>
        public int getTIMEOUTByM()
        {
            if (nordicMode == true)
            {
                return 50;
            }
            else
            {
                return 50;
            }
        }




        /// <summary>
        /// Advances the shared counter once, then makes up to getRetryByM() attempts that all carry
        /// that same counter. Returns the 8-byte info payload, or null when every attempt fails.
        /// Example: a counter of 254 becomes 255, then 0 after the modulo, so the byte 255 is never
        /// sent.
        /// </summary>
        public byte[] ReadDeviceInfo()
        {
            counter++;
            counter %= 255;
            byte[] retBuf = null;
            for (int r = 0; r < getRetryByM(); r++)
            {
                retBuf = ReadDeviceInfoS(counter);
                if (retBuf != null)
                {
                    break;
                }
            }
            return retBuf;
        }

        /// <summary>
        /// Sends the 5-byte frame AA 01 counter 00 crc and expects a 13-byte reply: 4 header bytes
        /// (counter echo at index 2, status at index 3), 8 payload bytes and the checksum. The
        /// counter must already be in 0..254, because it is cast to a byte for sending but compared
        /// as an int against the echoed byte.
        /// </summary>
        public byte[] ReadDeviceInfoS(int counter)
        {
            byte[] buf = new byte[5];

            buf[0] = (byte)0xAA;
            buf[1] = (byte)0x01;
            buf[2] = (byte)counter; // licznik
            buf[3] = (byte)0x00;
            buf[4] = (byte)0x00; //crc dummy;

            // Overwrites the placeholder last byte with the checksum, so it must run after every
            // other byte of the frame is set.
            ExdCRC.Crc8ModifyBufferLastByte(buf, buf.Length);

            // Writes to the mode's write characteristic and reads the reply from its read
            // characteristic; a null result counts as a failed attempt.
            byte[] rawresult = bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), getTIMEOUTByM(), buf);
            if (rawresult == null)
            {
                return null;
            }

            try
            {
                int expectedSize = 13;
                // The checksum is tested over the first 13 bytes only, and a failing reply is
                // rejected before any field is read.
                if (ExdCRC.TestCrc8BufferLastByteOffset(rawresult, 0, expectedSize))
                {
                    byte recCounter = rawresult[2];
                    // A reply that does not echo this request's counter is not taken as its
                    // answer.
                    if (counter != recCounter)
                    {
                        return null;
                    }
                    byte c = rawresult[3];
                    if (c != 0)
                    {
                        return null;
                    }
                    // 13 - 5 = 8 bytes: the 4 header bytes and the trailing checksum are left out,
                    // so the copy takes indices 4 through 11.
                    byte[] outbuf = new byte[expectedSize - 5];
                    Buffer.BlockCopy(rawresult, 4, outbuf, 0, outbuf.Length);
                    return outbuf;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                // Any exception during validation or copying, such as an index beyond a short
                // reply, becomes null, so the retry loop just tries again.
                return null;
            }
        }


        /// <summary>
        /// Same retry pattern as ReadDeviceInfo but with command 0x07; the result is the 6-byte
        /// payload, or null.
        /// </summary>
        public byte[] ReadDeviceMAC()
        {
            counter++;
            counter %= 255;
            byte[] retBuf = null;
            for (int r = 0; r < getRetryByM(); r++)
            {
                retBuf = ReadDeviceMACS(counter);
                if (retBuf != null)
                {
                    break;
                }
            }
            return retBuf;
        }

        /// <summary>
        /// Sends the 4-byte frame AA 07 counter crc, which has no parameter byte. The reply is 11
        /// bytes, leaving 11 - 5 = 6 payload bytes at indices 4 through 9.
        /// </summary>
        public byte[] ReadDeviceMACS(int counter)
        {
            byte[] buf = new byte[4];

            buf[0] = (byte)0xAA;
            buf[1] = (byte)0x07;
            buf[2] = (byte)counter; // licznik
            buf[3] = (byte)0x00; //crc dummy;

            ExdCRC.Crc8ModifyBufferLastByte(buf, buf.Length);

            byte[] rawresult = bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), getTIMEOUTByM(), buf);
            if (rawresult == null)
            {
                return null;
            }

            try
            {
                int expectedSize = 11;
                if (ExdCRC.TestCrc8BufferLastByteOffset(rawresult, 0, expectedSize))
                {
                    byte recCounter = rawresult[2];
                    if (counter != recCounter)
                    {
                        return null;
                    }
                    byte c = rawresult[3];
                    if (c != 0)
                    {
                        return null;
                    }
                    byte[] outbuf = new byte[expectedSize - 5];
                    Buffer.BlockCopy(rawresult, 4, outbuf, 0, outbuf.Length);
                    return outbuf;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Retries a fixed 50 times regardless of getRetryByM and stops at the first non-negative
        /// result; -1 means every attempt failed.
        /// </summary>
        public int SwitchOrReadModeBootLoaderPICC(int mode)
        {
            int retBuf = -1;
            for (int r = 0; r < 50; r++)
            {
                retBuf = SwitchOrReadModeBootLoaderPICCS(mode);
                if (retBuf >= 0)
                {
                    break;
                }
            }
            return retBuf;
        }

        /// <summary>
        /// Unlike the read methods, this S method advances the shared counter itself, so every
        /// retry carries a new counter value. Sends AA 08 counter mode crc and returns the byte at
        /// index 4 of an accepted reply (0..255), or -1 on failure.
        /// </summary>
        public int SwitchOrReadModeBootLoaderPICCS(int mode)
        {
            counter++;
            counter %= 255;
            byte[] buf = new byte[5];

            buf[0] = (byte)0xAA;
            buf[1] = (byte)0x08;
            buf[2] = (byte)counter; // licznik
            buf[3] = (byte)mode;
            buf[4] = (byte)0x00; //crc dummy;

            ExdCRC.Crc8ModifyBufferLastByte(buf, buf.Length);

            // Uses the non-Nordic characteristics and a timeout of 20, whatever nordicMode is.
            byte[] rawresult = bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, COMM_CHARACTERISTIC_READ, COMM_CHARACTERISTIC_WRITE, 20, buf);
            if (rawresult == null)
            {
                return -1;
            }

            try
            {
                // The checksum covers the whole reply, whatever its length, rather than a fixed
                // expected size.
                if (ExdCRC.TestCrc8BufferLastByteOffset(rawresult, 0, rawresult.Length))
                {
                    byte recCounter = rawresult[2];
                    if (counter != recCounter)
                    {
                        return -1;
                    }
                    byte c = rawresult[3];
                    if (c != 0)
                    {
                        return -1;
                    }
                    return (int)rawresult[4];
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }


        /// <summary>
        /// Advances the counter once and retries up to 600 times with that same value. The static
        /// field is not reduced here; the S method reduces its own copy modulo 255.
        /// </summary>
        public bool PerformWriteDataFlashBootLoaderPICC(int adres, int sizeAllflash, byte[] dataf)
        {
            counter++;
            bool ret = false;
            for (int r = 0; r < 600; r++)
            {
                ret = PerformWriteDataFlashBootLoaderPICCS(adres, sizeAllflash, dataf, counter);
                if (ret == true)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a 16-byte frame: AA 09 counter at indices 0..2, adres in a two-byte field at 3,
        /// sizeAllflash in a two-byte field at 5, dataf from 7, and the checksum at 15. dataf may
        /// therefore hold at most 8 bytes; the copy runs outside the try block, so a longer array
        /// throws to the caller.
        /// </summary>
        public bool PerformWriteDataFlashBootLoaderPICCS(int adres, int sizeAllflash, byte[] dataf, int counter)
        {
            // Only the local parameter is reduced, and the echoed byte is compared against this
            // reduced value.
            counter %= 255;
            byte[] buf = new byte[16];

            buf[0] = (byte)0xAA;
            buf[1] = (byte)0x09;
            buf[2] = (byte)counter; // licznik         

            NumberConv.WriteNByteOfIntLittleEndianToBuffer(buf, 3, 2, (UInt32)adres);
            NumberConv.WriteNByteOfIntLittleEndianToBuffer(buf, 5, 2, (UInt32)sizeAllflash);

            Buffer.BlockCopy(dataf, 0, buf, 7, dataf.Length);

            buf[15] = (byte)0x00; //crc dummy;

            ExdCRC.Crc8ModifyBufferLastByte(buf, buf.Length);

            // Uses the same fixed non-Nordic characteristics and timeout of 20 as the mode switch.
            byte[] rawresult = bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, COMM_CHARACTERISTIC_READ, COMM_CHARACTERISTIC_WRITE, 20, buf);
            if (rawresult == null)
            {
                return false;
            }

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(rawresult, 0, rawresult.Length))
                {
                    byte recCounter = rawresult[2];
                    if (counter != recCounter)
                    {
                        return false;
                    }
                    byte c = rawresult[3];
                    if (c != 0)
                    {
                        return false;
                    }
                    // No payload is returned; an accepted reply with status 0 is the
                    // acknowledgement.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Nordic counterpart of the PICC write: one counter advance, then up to 100 attempts with
        /// that value.
        /// </summary>
        public bool PerformWriteDataFlashBootLoaderNordic(int adres, int sizeAllflash, byte[] dataf)
        {
            counter++;
            bool ret = false;

            for (int r = 0; r < 100; r++)
            {
                ret = this.PerformWriteDataFlashBootLoaderNordicS(adres, sizeAllflash, dataf, counter);
                if (ret == true)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a 20-byte frame with command 0x0A. It has the same header and two-byte fields as
        /// the PICC write, room for 12 data bytes at indices 7 to 18, and the checksum at 19. Uses
        /// the mode-selected characteristics and a timeout of 1.
        /// </summary>
        public bool PerformWriteDataFlashBootLoaderNordicS(int adres, int sizeAllflash, byte[] dataf, int counter)
        {
            counter %= 255;
            byte[] buf = new byte[20];

            buf[0] = (byte)0xAA;
            buf[1] = (byte)0x0A;
            buf[2] = (byte)counter; // licznik         

            NumberConv.WriteNByteOfIntLittleEndianToBuffer(buf, 3, 2, (UInt32)adres);
            NumberConv.WriteNByteOfIntLittleEndianToBuffer(buf, 5, 2, (UInt32)sizeAllflash);

            Buffer.BlockCopy(dataf, 0, buf, 7, dataf.Length);

            buf[19] = (byte)0x00; //crc dummy;

            ExdCRC.Crc8ModifyBufferLastByte(buf, buf.Length);

            byte[] rawresult = bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), 1, buf);
            if (rawresult == null)
            {
                return false;
            }

            try
            {
                // The acknowledgement is a 5-byte reply: the 4 header bytes plus the checksum.
                int expectedSize = 5;
                if (ExdCRC.TestCrc8BufferLastByteOffset(rawresult, 0, expectedSize))
                {
                    byte recCounter = rawresult[2];
                    if (counter != recCounter)
                    {
                        return false;
                    }
                    byte c = rawresult[3];
                    if (c != 0)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }



    }
}
