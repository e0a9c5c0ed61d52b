/*
 * Builds fixed-format request frames for a Bluetooth LE device, sends each one through
 * BluetoothLEManager, and parses the framed reply into bytes, a success flag or a settings object.
 * Every public operation goes through one of three retry loops. Each loop bumps a shared rolling
 * counter, calls the matching single-attempt method (the names ending in S or S2) with it, and
 * asks ReadWriteErrorChecker whether to stop. Each attempt writes header 0xAA, a command byte and
 * the counter, and finishes the frame with the CRC helper. It then checks the reply's CRC, its
 * counter echo and, for most commands, a status byte at index 3. The constructor picks the
 * characteristic pair and the retry count once; a missing reply is reported through
 * WriteReadErrorFlag, which the loops read and then clear.
 */
using Android.Bluetooth;
using BrivoMex.Lib;
using LandeTro;
using System;

namespace SolnoNex.Core
{
    public class DeviceCommProtocol
    {
        /// <summary>
        /// Service identifier passed on every WriteDataBlockAndRead call, in both modes.
        /// </summary>
        public static string COMM_SERVICE = "E9CD1514-4DDC-7162-E9CD-15144DDC7162";
        /// <summary>
        /// Read characteristic used when the constructor did not find
        /// COMM_CHARACTERISTIC_READ_NORDIC under COMM_SERVICE.
        /// </summary>
        public static string COMM_CHARACTERISTIC_READ = "725783B1-8430-6BE9-7257-83B184306BE9";
        public static string COMM_CHARACTERISTIC_WRITE = "088DC48D-9B59-847A-088D-C48D9B59847A";


        /// <summary>
        /// Its presence under COMM_SERVICE is what the constructor probes to set nordicMode, which
        /// selects this read characteristic and the matching write one below.
        /// </summary>
        public static string COMM_CHARACTERISTIC_READ_NORDIC = "E9CD1515-4DDC-7162-E9CD-15144DDC7162";
        public static string COMM_CHARACTERISTIC_WRITE_NORDIC = "E9CD1516-4DDC-7162-E9CD-15144DDC7162";

        /// <summary>
        /// Rolling request counter kept in 0..254. It is static, so all instances share it, and
        /// each constructor call reseeds it for every instance.
        /// </summary>
        private static int counter = 0;

        /// <summary>
        /// Only ever assigned from the checker's ErrorCounter, so its value carries over from one
        /// loop call to the next on the same instance.
        /// </summary>
        private int errorCounter;
        /// <summary>
        /// Set by a single attempt when the transport returns no reply at all, read by the checker
        /// in the same loop iteration, and cleared once the loop ends.
        /// </summary>
        private bool writeReadErrorFlag = false;

        private BluetoothLEManager bluetoothLEManager;
        private BluetoothDevice device;
        private bool nordicMode;



        private bool WriteReadErrorFlag
        {
            get
            {
                return writeReadErrorFlag;
            }
            set
            {
                writeReadErrorFlag = value;
            }
        }




        /// <summary>
        /// Stores the manager and device, clears the error flag, seeds the shared counter and
        /// decides the protocol variant once; later calls never re-probe the device.
        /// </summary>
        public DeviceCommProtocol(BluetoothLEManager _bluetoothLEManager, BluetoothDevice _device)
        {
            this.bluetoothLEManager = _bluetoothLEManager;
            this.device = _device;
            this.WriteReadErrorFlag = false;

            // Random.Next() is non-negative, so the modulo keeps the start value in 0..254; for
            // example, a draw of 1000 gives 1000 % 255 = 235.
            counter = new Random((int)ToolsHelper.ToUnixTime(DateTime.Now)).Next();
            counter %= 255;


            // Fixed for the object's lifetime, this drives which characteristic pair and which
            // retry count every later call uses.
            nordicMode = bluetoothLEManager.checkExistsServiceCharacteristic(device, COMM_SERVICE, COMM_CHARACTERISTIC_READ_NORDIC);

        }


        /// <summary>
        /// Returns the read characteristic for the mode detected at construction.
        /// </summary>
        public string getCHARACTERISTICReadByM()
        {
            if (nordicMode)
            {
                return COMM_CHARACTERISTIC_READ_NORDIC;
            }
            return COMM_CHARACTERISTIC_READ;
        }

        public string getCHARACTERISTICWriteByM()
        {
            if (nordicMode)
            {
                return COMM_CHARACTERISTIC_WRITE_NORDIC;
            }
            return COMM_CHARACTERISTIC_WRITE;
        }

        /// <summary>
        /// Upper bound on attempts per loop call: 10 in Nordic mode, 20 otherwise.
        /// </summary>
        public int getRetryByM()
        {
            if (nordicMode)
            {
                return 10;
            }
            return 20;
        }

        /// <summary>
        /// Timeout argument passed to WriteDataBlockAndRead; it is the same in both modes.
        /// </summary>
        public int getTIMEOUTByM()
        {
            return 100;
        }

        public void handleOkComm()
        {
        }

        public void handleErrorComm()
        {
        }



        /// <summary>
        /// Retries ReadDeviceInfoS through the byte loop; returns the 8 payload bytes, or null if
        /// no attempt produced a valid reply.
        /// </summary>
        public byte[] ReadDeviceInfo()
        {
            return this.CreateByteLoopAndHandleWriteReadErrors(ACTION_DEVICE_READ_INFO);
        }

        /// <summary>
        /// Single attempt: sends the 5-byte info request and expects a 13-byte reply. The counter
        /// must be in 0..255, because only its low byte is sent, while the echo check compares
        /// against the full int.
        /// </summary>
        public byte[] ReadDeviceInfoS(int counter)
        {
            byte[] byteRequest = new byte[5];

            byteRequest[0] = 0xAA; // HEADER
            byteRequest[1] = 0x01; // requestInfo - way to gain info
            byteRequest[2] = (byte)(counter);
            byteRequest[3] = (byte)0x00; // fixed value
            byteRequest[4] = (byte)0x00; // crc8LAST


            // Runs only after every other byte is set, so the value it writes into the last slot
            // covers the final frame contents.
            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);


            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, this.getCHARACTERISTICReadByM(), this.getCHARACTERISTICWriteByM(),
                this.getTIMEOUTByM(), byteRequest);

            // A null reply is the only case that raises WriteReadErrorFlag; CRC, echo and status
            // failures just return null.
            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;
                return null;
            }

            // Expected reply length passed to the CRC test: the header, command, counter and
            // status bytes, 8 payload bytes, and a final CRC byte.
            int sizeOfData = 13;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {

                    byte counterResponse = result[2];
                    // Rejects a reply whose echoed counter differs, for example one left over from
                    // an earlier exchange.
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    if (result[3] != 0)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    // 13 - 5 = 8 bytes, copied from reply indices 4 to 11, which skips the 4
                    // leading bytes and the trailing CRC.
                    byte[] responseSn = new byte[sizeOfData - 5];

                    Buffer.BlockCopy(result, 4, responseSn, 0, (int)(responseSn.Length));
                    this.handleOkComm();
                    return responseSn;
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                // Any exception raised while checking or copying the reply, such as
                // Buffer.BlockCopy on a buffer that is too short, becomes a null result.
                this.handleErrorComm();
                return null;
            }
        }



        /// <summary>
        /// Retries ReadDeviceMACS through the byte loop; returns 6 bytes or null.
        /// </summary>
        public byte[] ReadDeviceMAC()
        {
            return this.CreateByteLoopAndHandleWriteReadErrors(ACTION_DEVICE_READ_MAC);
        }

        /// <summary>
        /// Single attempt with a 4-byte request (command 0x07) and no argument byte; the reply is
        /// checked as 11 bytes.
        /// </summary>
        public byte[] ReadDeviceMACS(int counter)
        {
            byte[] byteRequest = new byte[4];

            byteRequest[0] = 0xAA; // HEADER
            byteRequest[1] = 0x07; // 0x07 - way to gain mac
            byteRequest[2] = (byte)(counter);
            byteRequest[3] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(),
                 this.getTIMEOUTByM(), byteRequest);

            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;
                return null;
            }


            int sizeOfData = 11;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {

                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    if (result[3] != 0)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    // 11 - 5 = 6 bytes, copied from reply indices 4 to 9.
                    byte[] responseSn = new byte[sizeOfData - 5];

                    Buffer.BlockCopy(result, 4, responseSn, 0, (int)(responseSn.Length));
                    this.handleOkComm();
                    return responseSn;
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return null;
            }
        }




        /// <summary>
        /// Sends the requested pair mode with retries; returns true only if some attempt's reply
        /// reports status 0.
        /// </summary>
        public bool PerformChangePairMode(bool pairMode)
        {
            return this.CreateBoolLoopAndHandleWriteReadErrors(ACTION_PERFORM_CHANGE_PAIR_MODE, pairMode, null);
        }


        /// <summary>
        /// Single attempt: byte 3 carries 1 for true and 0 for false, and the reply is a 5-byte
        /// frame whose index 3 is the device's status.
        /// </summary>
        public bool PerformChangePairModeS(int counter, bool pairMode)
        {
            byte[] byteRequest = new byte[5];

            byteRequest[0] = 0xAA; // HEADER
            byteRequest[1] = 0x02; // requestResetPairs - 0x02 - info for reset pairs
            byteRequest[2] = (byte)(counter);
            byteRequest[3] = (byte)(pairMode == true ? 1 : 0); // pairMode
            byteRequest[4] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);

            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;

                return false;
            }

            // A bool reply is the header, command, counter echo, status byte and CRC.
            int sizeOfData = 5;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return false;
                    }

                    byte operationResult = (result[3]);
                    // Success is reported to the hook as soon as the frame validates, even when
                    // the status byte then turns the result into false.
                    this.handleOkComm();
                    return operationResult == 0;
                }
                else
                {
                    this.handleErrorComm();
                    return false;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return false;
            }
        }




        /// <summary>
        /// Passes cfg through the bool loop, which casts it back to DeviceResponseRequest; only the
        /// three activity flags are used.
        /// </summary>
        public bool PerformChangeMode(DeviceResponseRequest cfg)
        {
            return this.CreateBoolLoopAndHandleWriteReadErrors(ACTION_PERFORM_CHANGE_MODE, false, cfg);
        }

        /// <summary>
        /// Single attempt that reduces the three activity flags on cfg to one on/off byte.
        /// </summary>
        public bool PerformChangeModeS(int counter, DeviceResponseRequest cfg)
        {
            byte[] byteRequest = new byte[5];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x03; // requestChangeMode - 0x03 - contains info on how to change mode

            byteRequest[2] = (byte)(counter);

            // The byte is 0 only when all three flags are false; for example, szumienieOn = true
            // alone gives 1.
            byteRequest[3] = (byte)((cfg.szumienieOrCykleActive == false
                && cfg.szumienieOn == false
                && cfg.cykleActive == false) ? 0 : 1); // 0 only when all of these params are false


            byteRequest[4] = (byte)0x00; // crc8LAST



            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);

            if (result == null)
            {
                this.handleErrorComm();
                // Writes the backing field directly; this has the same effect as going through
                // WriteReadErrorFlag.
                this.writeReadErrorFlag = true;
                return false;
            }

            int sizeOfData = 5;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {

                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return false;
                    }

                    byte operationResult = (result[3]);
                    this.handleOkComm();
                    return operationResult == 0;
                }
                else
                {
                    this.handleErrorComm();
                    return false;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return false;
            }
        }






        /// <summary>
        /// Retries ReadDeviceStateS through the response loop; the cast is safe because that action
        /// only ever yields a DeviceResponseRequest or null.
        /// </summary>
        public DeviceResponseRequest ReadDeviceState()
        {
            return (DeviceResponseRequest)this.CreateDeviceResponseLoopAndHandleWriteReadErrors(ACTION_DEVICE_READ_STATE);
        }

        /// <summary>
        /// Single attempt: 4-byte request (command 0x04), 13-byte reply. Unlike the other reads,
        /// index 3 holds data here rather than a status byte.
        /// </summary>
        public DeviceResponseRequest ReadDeviceStateS(int counter)
        {
            byte[] byteRequest = new byte[4];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x04; // requestDeviceState - 0x04 request for information about device state 

            byteRequest[2] = (byte)(counter);

            byteRequest[3] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, this.getCHARACTERISTICReadByM(),
                getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);

            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;
                return null;
            }

            int sizeOfData = 13;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }
                    try
                    {
                        DeviceResponseRequest realtimeInfo = new DeviceResponseRequest();

                        // Layout after the echo: [3] szumienieOn, [4] cryDetected, [5]
                        // cykleActive, [6-7] timeLeftSzumienie, [8-9] timeLeftCyckle, [10]
                        // batteryState, [11] pairMode, with the CRC last.
                        realtimeInfo.szumienieOn = (result[3]) > 0;
                        realtimeInfo.cryDetected = result[4];
                        realtimeInfo.cykleActive = (result[5]) > 0;
                        // Two bytes are read starting at index 6; if the helper is little-endian
                        // as named, bytes 0x2C 0x01 give 0x012C = 300.
                        realtimeInfo.timeLeftSzumienie = (int)NumberConv.ReadNByteOfIntLittleEndianFromBuffer(result, 6, 2);
                        realtimeInfo.timeLeftCyckle = (int)NumberConv.ReadNByteOfIntLittleEndianFromBuffer(result, 8, 2);
                        realtimeInfo.batteryState = result[10];
                        realtimeInfo.pairMode = (result[11]) > 0;


                        // Derived locally rather than read from the reply, so it matches exactly
                        // the flag test that PerformChangeModeS uses when sending.
                        realtimeInfo.szumienieOrCykleActive = realtimeInfo.szumienieOn || realtimeInfo.cykleActive;

                        this.handleOkComm();

                        return realtimeInfo;
                    }
                    catch (Exception)
                    {
                        // The inner catch turns a failure while decoding the fields into null,
                        // just like the outer one.
                        this.handleErrorComm();
                        return null;
                    }
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return null;
            }
        }




        /*
         *
         * 
         *  Device CFG
         *  
         * 
         * 
         */


        public class DeviceResponseRequestCfg : DeviceResponseBase
        {
            /// <summary>
            /// Sent as a single byte, so only values 0..255 round-trip unchanged.
            /// </summary>
            public int volume;
            public bool crySensor;
            public int audioType;
            public bool nianiaMode;
            /// <summary>
            /// Sent and read as a 2-byte field, so values are limited to 0..65535.
            /// </summary>
            public int cccTime;
            public int cpsTime;
            public int cwsTime;


        }


        /// <summary>
        /// Writes the full configuration with retries; returns true only if some attempt's reply
        /// carries status 0.
        /// </summary>
        public bool WriteDeviceCfg(DeviceResponseRequestCfg cfg)
        {
            return this.CreateBoolLoopAndHandleWriteReadErrors(ACTION_WRITE_DEVICE_CFG, false, cfg);
        }

        /// <summary>
        /// Single attempt with a 14-byte frame: [3] volume, [4] crySensor, [5] audioType, [6-7]
        /// cccTime, [8-9] cpsTime, [10-11] cwsTime, [12] nianiaMode, and the CRC at [13].
        /// </summary>
        public bool WriteDeviceCfgS(int counter, DeviceResponseRequestCfg cfg)
        {

            byte[] byteRequest = new byte[14];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x05; // requestChangeCfg - 0x05 contains info how to change cfg

            byteRequest[2] = (byte)(counter);

            // Under C#'s default unchecked conversion, values above 255 keep only their low byte;
            // for example, 300 is sent as 44.
            byteRequest[3] = (byte)(cfg.volume);

            byteRequest[4] = (byte)(cfg.crySensor == true ? 1 : 0);
            byteRequest[5] = (byte)(cfg.audioType);

            // Each time field is cast to uint and written into 2 bytes, so only values that fit in
            // 0..65535 survive.
            NumberConv.WriteNByteOfIntLittleEndianToBuffer(byteRequest, 6, 2, (uint)cfg.cccTime);
            NumberConv.WriteNByteOfIntLittleEndianToBuffer(byteRequest, 8, 2, (uint)cfg.cpsTime);
            NumberConv.WriteNByteOfIntLittleEndianToBuffer(byteRequest, 10, 2, (uint)cfg.cwsTime);

            byteRequest[12] = (byte)(cfg.nianiaMode == true ? 1 : 0);

            byteRequest[13] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();
                this.writeReadErrorFlag = true;
                return false;
            }

            int sizeOfData = 5;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return false;
                    }

                    byte operationResult = (result[3]);
                    this.handleOkComm();
                    return operationResult == 0;
                }
                else
                {
                    this.handleErrorComm();
                    return false;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return false;
            }
        }

        /// <summary>
        /// Retries ReadDeviceCfgS; the cast to DeviceResponseRequestCfg holds because that action
        /// returns only that type or null.
        /// </summary>
        public DeviceResponseRequestCfg ReadDeviceCfg()
        {
            return (DeviceResponseRequestCfg)this.CreateDeviceResponseLoopAndHandleWriteReadErrors(ACTION_READ_DEVICE_CFG);
        }

        /// <summary>
        /// Single attempt: 4-byte request (command 0x06), 15-byte reply that carries a status byte
        /// before the settings.
        /// </summary>
        public DeviceResponseRequestCfg ReadDeviceCfgS(int counter)
        {
            byte[] byteRequest = new byte[4];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x06; // requestDeviceCfg - 0x06 request made for cfg

            byteRequest[2] = (byte)(counter);

            byteRequest[3] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();

                this.WriteReadErrorFlag = true;
                return null;
            }

            int sizeOfData = 15;

            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }

                    DeviceResponseRequestCfg whole = new DeviceResponseRequestCfg();

                    byte operationResult = (result[3]);
                    // A nonzero status discards the reply even though its CRC and counter checked
                    // out.
                    if (operationResult != 0)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    // Reply offsets run one higher than in the write frame because of the status
                    // byte: [4] volume, [5] crySensor, [6] audioType, [7-8], [9-10] and [11-12]
                    // for the three times, and [13] nianiaMode.
                    whole.volume = result[4];
                    whole.crySensor = result[5] > 0;
                    whole.audioType = result[6];

                    whole.cccTime = (int)NumberConv.ReadNByteOfIntLittleEndianFromBuffer(result, 7, 2);
                    whole.cpsTime = (int)NumberConv.ReadNByteOfIntLittleEndianFromBuffer(result, 9, 2);
                    whole.cwsTime = (int)NumberConv.ReadNByteOfIntLittleEndianFromBuffer(result, 11, 2);

                    whole.nianiaMode = result[13] > 0;


                    this.handleOkComm();
                    return whole;
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return null;
            }
        }



        /// <summary>
        /// Shared by the two extra-settings command pairs: 0x0B/0x0C carry only sensitiveSzumis,
        /// while 0x0D/0x0E carry all six fields.
        /// </summary>
        public class DeviceResponseRequestAddCfg : DeviceResponseBase
        {
            public int sensitiveSzumis;
            public int sensitiveSzumisT1;
            public int sensitiveSzumisT2;

            public int sensitiveNiania;
            public int sensitiveNianiaT1;
            public int sensitiveNianiaT2;

        }

        /// <summary>
        /// Action keys compared by string equality inside the three loops to choose the
        /// single-attempt method.
        /// </summary>
        public static readonly string ACTION_DEVICE_READ_INFO = "ACTION_DEVICE_READ_INFO";

        public static readonly string ACTION_PERFORM_CHANGE_PAIR_MODE = "ACTION_PERFORM_CHANGE_PAIR_MODE";

        public static readonly string ACTION_PERFORM_CHANGE_MODE = "ACTION_PERFORM_CHANGE_MODE";

        public static readonly string ACTION_DEVICE_RESPONSE_REQUEST_ADD_CFG = "ACTION_DEVICE_RESPONSE_REQUEST_ADD_CFG";

        public static readonly string ACTION_DEVICE_READ_MAC = "ACTION_DEVICE_READ_MAC";

        public static readonly string ACTION_DEVICE_READ_STATE = "ACTION_DEVICE_READ_STATE";

        public static readonly string ACTION_READ_DEVICE_CFG = "ACTION_READ_DEVICE_CFG";

        public static readonly string ACTION_READ_DEVICE_ADD_CFG = "ACTION_READ_DEVICE_ADD_CFG";

        public static readonly string ACTION_WRITE_DEVICE_CFG = "ACTION_WRITE_DEVICE_CFG";

        public static readonly string ACTION_WRITE_DEVICE_ADD_CFG = "ACTION_WRITE_DEVICE_ADD_CFG";


        public static readonly string ACTION_WRITE_DEVICE_ADD_CFG2 = "ACTION_WRITE_DEVICE_ADD_CFG2";

        public static readonly string ACTION_READ_DEVICE_ADD_CFG2 = "ACTION_READ_DEVICE_ADD_CFG2";


        /// <summary>
        /// Empty common base, so one loop method can return any read result and the public wrappers
        /// cast it to the concrete type.
        /// </summary>
        public class DeviceResponseBase { }

        /// <summary>
        /// Used both as the parsed state reply and as the input to PerformChangeMode.
        /// </summary>
        public class DeviceResponseRequest : DeviceResponseBase
        {
            /// <summary>
            /// Not a separate byte on the wire: it is computed on read and tested together with the
            /// two other flags on write.
            /// </summary>
            public bool szumienieOrCykleActive;

            public bool szumienieOn;
            public int cryDetected;
            public bool cykleActive;
            public int batteryState;

            public int timeLeftSzumienie;
            public int timeLeftCyckle;

            public bool pairMode;

        }



        /// <summary>
        /// Retries ReadDeviceAddCfgS and casts the result to DeviceResponseRequestAddCfg.
        /// </summary>
        public DeviceResponseRequestAddCfg ReadDeviceAddCfg()
        {
            return (DeviceResponseRequestAddCfg)this.CreateDeviceResponseLoopAndHandleWriteReadErrors(ACTION_READ_DEVICE_ADD_CFG);
        }

        /// <summary>
        /// Single attempt with command 0x0C; the 6-byte reply carries the status at [3] and a
        /// single value at [4].
        /// </summary>
        public DeviceResponseRequestAddCfg ReadDeviceAddCfgS(int counter)
        {
            byte[] byteRequest = new byte[4];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x0C; // requestDeviceAddCfg - 0x0C request made for add cfg

            byteRequest[2] = (byte)(counter);


            byteRequest[3] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, this.getCHARACTERISTICReadByM(),
                getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();

                this.WriteReadErrorFlag = true;
                return null;
            }

            int sizeOfData = 6;
            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {

                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }

                    DeviceResponseRequestAddCfg whole = new DeviceResponseRequestAddCfg();

                    byte operationResult = (result[3]);
                    if (operationResult != 0)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    // This reply fills only sensitiveSzumis; the other five fields keep their
                    // default of 0.
                    whole.sensitiveSzumis = result[4];


                    this.handleOkComm();
                    return whole;
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return null;
            }
        }

        /// <summary>
        /// Sends sensitiveSzumis with retries through the bool loop.
        /// </summary>
        public bool WriteDeviceAddCfg(DeviceResponseRequestAddCfg cfg)
        {
            return this.CreateBoolLoopAndHandleWriteReadErrors(ACTION_WRITE_DEVICE_ADD_CFG, false, cfg);
        }

        /// <summary>
        /// Single attempt: 5-byte frame (command 0x0B) whose only argument byte is sensitiveSzumis,
        /// truncated to a byte.
        /// </summary>
        public bool WriteDeviceAddCfgS(int counter, DeviceResponseRequestAddCfg cfg)
        {
            byte[] byteRequest = new byte[5];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x0B; // requestChangeAddCfg - 0x0B contains info how to change add cfg

            byteRequest[2] = (byte)(counter);

            byteRequest[3] = (byte)(cfg.sensitiveSzumis);

            byteRequest[4] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                 COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;

                return false;
            }

            int sizeOfData = 5;
            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return false;
                    }

                    byte operationResult = (result[3]);
                    this.handleOkComm();
                    return operationResult == 0;
                }
                else
                {
                    this.handleErrorComm();
                    return false;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return false;
            }
        }






        /// <summary>
        /// Retries ReadDeviceAddCfgS2 under its own action key and casts the result.
        /// </summary>
        public DeviceResponseRequestAddCfg ReadDeviceAddCfg2()
        {
            return (DeviceResponseRequestAddCfg)this.CreateDeviceResponseLoopAndHandleWriteReadErrors(ACTION_READ_DEVICE_ADD_CFG2);
        }

        /// <summary>
        /// Single attempt with command 0x0E; the 11-byte reply carries the status plus six 1-byte
        /// fields.
        /// </summary>
        public DeviceResponseRequestAddCfg ReadDeviceAddCfgS2(int counter)
        {
            byte[] byteRequest = new byte[4];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x0E; // requestDeviceAddCfg2 - 0x0E request made for add cfg 2

            byteRequest[2] = (byte)(counter);


            byteRequest[3] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);

            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device, COMM_SERVICE, this.getCHARACTERISTICReadByM(),
                getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;

                return null;
            }

            int sizeOfData = 11;
            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {

                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return null;
                    }

                    DeviceResponseRequestAddCfg whole = new DeviceResponseRequestAddCfg();

                    byte operationResult = (result[3]);
                    if (operationResult != 0)
                    {
                        this.handleErrorComm();
                        return null;
                    }


                    // Order on the wire is T1, T2, then the base value, first for the Szumis group
                    // at [4-6] and then for the Niania group at [7-9].
                    whole.sensitiveSzumisT1 = result[4];
                    whole.sensitiveSzumisT2 = result[5];
                    whole.sensitiveSzumis = result[6];

                    whole.sensitiveNianiaT1 = result[7];
                    whole.sensitiveNianiaT2 = result[8];
                    whole.sensitiveNiania = result[9];


                    this.handleOkComm();
                    return whole;
                }
                else
                {
                    this.handleErrorComm();
                    return null;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return null;
            }
        }

        /// <summary>
        /// Sends all six extra settings with retries through the bool loop.
        /// </summary>
        public bool WriteDeviceAddCfg2(DeviceResponseRequestAddCfg cfg)
        {
            return this.CreateBoolLoopAndHandleWriteReadErrors(ACTION_WRITE_DEVICE_ADD_CFG2, false, cfg);
        }

        /// <summary>
        /// Single attempt: 10-byte frame (command 0x0D), with the six values at [3-8] in the same
        /// T1, T2, base order the read uses; each value is truncated to a byte.
        /// </summary>
        public bool WriteDeviceAddCfgS2(int counter, DeviceResponseRequestAddCfg cfg)
        {
            byte[] byteRequest = new byte[10];

            byteRequest[0] = 0xAA; // HEADER

            byteRequest[1] = 0x0D; // requestChangeAddCfg2 - 0x0D contains info how to change add cfg 2

            byteRequest[2] = (byte)(counter);

            byteRequest[3] = (byte)(cfg.sensitiveSzumisT1);
            byteRequest[4] = (byte)(cfg.sensitiveSzumisT2);
            byteRequest[5] = (byte)(cfg.sensitiveSzumis);

            byteRequest[6] = (byte)(cfg.sensitiveNianiaT1);
            byteRequest[7] = (byte)(cfg.sensitiveNianiaT2);
            byteRequest[8] = (byte)(cfg.sensitiveNiania);

            byteRequest[9] = (byte)0x00; // crc8LAST

            ExdCRC.Crc8ModifyBufferLastByte(byteRequest, (int)byteRequest.Length);


            var result = this.bluetoothLEManager.WriteDataBlockAndRead(device,
                COMM_SERVICE, getCHARACTERISTICReadByM(), getCHARACTERISTICWriteByM(), this.getTIMEOUTByM(), byteRequest);
            if (result == null)
            {
                this.handleErrorComm();
                this.WriteReadErrorFlag = true;

                return false;
            }

            int sizeOfData = 5;
            try
            {
                if (ExdCRC.TestCrc8BufferLastByteOffset(result, 0, sizeOfData) == true)
                {
                    byte counterResponse = result[2];
                    if (counter != counterResponse)
                    {
                        this.handleErrorComm();
                        return false;
                    }

                    byte operationResult = (result[3]);
                    this.handleOkComm();
                    return operationResult == 0;
                }
                else
                {
                    this.handleErrorComm();
                    return false;
                }
            }
            catch (Exception)
            {
                this.handleErrorComm();
                return false;
            }
        }













        /// <summary>
        /// Retry loop for the four object-returning reads: it runs up to getRetryByM() attempts and
        /// returns the last attempt's result, which may be null.
        /// </summary>
        public DeviceResponseBase CreateDeviceResponseLoopAndHandleWriteReadErrors(string action)
        {
            // The counter advances once per call, not once per attempt, so every retry reuses the
            // same value; from 254 it goes to 255 % 255 = 0.
            counter++;
            counter %= 255;

            DeviceResponseBase result = null;
            DeviceResponseBase result2 = null;

            for (int i = 0; i < this.getRetryByM(); i++)
            {
                // Keeps the previous attempt's result, so the checker sees both the current and
                // the prior outcome.
                result2 = result;
                // An action with no branch leaves result at null, so the loop just runs the
                // checker until it stops or attempts run out.
                if (action == ACTION_DEVICE_READ_STATE)
                {
                    result = this.ReadDeviceStateS(counter);
                }
                else if (action == ACTION_READ_DEVICE_CFG)
                {
                    result = this.ReadDeviceCfgS(counter);
                }
                else if (action == ACTION_READ_DEVICE_ADD_CFG)
                {
                    result = this.ReadDeviceAddCfgS(counter);
                }
                else if (action == ACTION_READ_DEVICE_ADD_CFG2)
                {
                    result = this.ReadDeviceAddCfgS2(counter);
                }

                // Receives the flag set by this attempt. The checker's returned count replaces
                // errorCounter, and its two break flags end the loop early.
                CompareResult compareResult = ReadWriteErrorChecker.CheckError(result, result2, i, this.errorCounter, this.WriteReadErrorFlag);
                this.errorCounter = compareResult.ErrorCounter;

                if (compareResult.BreakLoopCounterFull == true)
                {
                    break;
                }
                if (compareResult.BreakLoopNotNullOrTrue == true)
                {
                    break;
                }
            }

            // Cleared after the loop, so a missing reply in this call does not reach the next loop
            // call's checker.
            this.WriteReadErrorFlag = false;
            return result;
        }

        /// <summary>
        /// Same retry scheme as the object loop, for the two byte-array reads.
        /// </summary>
        public byte[] CreateByteLoopAndHandleWriteReadErrors(string action)
        {
            counter++;
            counter %= 255;

            byte[] result = null;
            byte[] result2 = null;

            for (int i = 0; i < this.getRetryByM(); i++)
            {
                result2 = result;
                if (action == ACTION_DEVICE_READ_INFO)
                {
                    result = this.ReadDeviceInfoS(counter);
                }
                // A separate if rather than else-if; this only works because the two action keys
                // differ.
                if (action == ACTION_DEVICE_READ_MAC)
                {
                    result = this.ReadDeviceMACS(counter);
                }


                CompareResult compareResult = ReadWriteErrorChecker.CheckError(result, result2, i, this.errorCounter, this.WriteReadErrorFlag);
                this.errorCounter = compareResult.ErrorCounter;
                if (compareResult.BreakLoopCounterFull == true)
                {
                    break;
                }
                if (compareResult.BreakLoopNotNullOrTrue == true)
                {
                    break;
                }
            }


            this.WriteReadErrorFlag = false;
            return result;
        }

        /// <summary>
        /// Same retry scheme for the five write and mode commands. pairMode is used only by the
        /// pair-mode action, and cfg is cast to the type its action expects.
        /// </summary>
        public bool CreateBoolLoopAndHandleWriteReadErrors(string action, bool pairMode, DeviceResponseBase cfg)
        {
            counter++;
            counter %= 255;

            bool result = false;
            bool result2 = false;

            for (int i = 0; i < this.getRetryByM(); i++)
            {
                result2 = result;
                if (action == ACTION_PERFORM_CHANGE_PAIR_MODE)
                {
                    result = this.PerformChangePairModeS(counter, pairMode);
                }
                else if (action == ACTION_PERFORM_CHANGE_MODE)
                {
                    // The cast throws InvalidCastException if cfg is some other DeviceResponseBase
                    // type, and the loop does not catch it.
                    result = this.PerformChangeModeS(counter, (DeviceResponseRequest)cfg);
                }
                else if (action == ACTION_WRITE_DEVICE_ADD_CFG)
                {
                    result = this.WriteDeviceAddCfgS(counter, (DeviceResponseRequestAddCfg)cfg);
                }
                else if (action == ACTION_WRITE_DEVICE_ADD_CFG2)
                {
                    result = this.WriteDeviceAddCfgS2(counter, (DeviceResponseRequestAddCfg)cfg);
                }
                else if (action == ACTION_WRITE_DEVICE_CFG)
                {
                    result = this.WriteDeviceCfgS(counter, (DeviceResponseRequestCfg)cfg);
                }



                // For bools, a failed attempt gives false, so result2 is false on the first pass
                // and after each failure.
                CompareResult compareResult = ReadWriteErrorChecker.CheckError(result, result2, i, this.errorCounter, this.WriteReadErrorFlag);
                this.errorCounter = compareResult.ErrorCounter;
                if (compareResult.BreakLoopCounterFull == true)
                {
                    break;
                }

                if (compareResult.BreakLoopNotNullOrTrue == true)
                {
                    break;
                }
            }


            this.WriteReadErrorFlag = false;
            return result;
        }

    }
}
