/*
 * Checks the app's own logic without a device: the JSON shape, Copy and Equals of MainCoreConf,
 * the CRC-8 that ExdCRC writes into and checks in a frame's last byte, and ToolsHelper's hex,
 * stream and Unix-time helpers. Sample() fills the configuration's fields with distinct values, so
 * a field lost along the way shows up in the compare.
 */
using System.IO;
using System.Text;
using BrivoMex.Lib;
using Newtonsoft.Json;
using SolnoNex.Data;
using Xunit;

namespace SolnoNex.Tests
{
    public class OwnLogicTests
    {
        static MainCoreConf Sample()
        {
            return new MainCoreConf
            {
                audioTypeConf = "audio2", audioTimeProgramConf = 30, audioLevelConf = 4, szumOnOffConf = true, szumisOnOffConf = false,
                nianiaOnOffConf = true, czujnikSnuOnOffConf = true, alarmOnOffConf = true, alarmMelodiaTypeConf = "a.mp3",
                alarmMelodiaTypeNameConf = "A", alarmCzyWibracjaConf = true, alarmCzuloscValueSzumisConf = 2, alarmCzuloscValueNianiaConf = 3,
                deviceAddressToBindToConf = "AA:BB:CC:DD:EE:FF", configurationChangeVersionState = 7, stateChangeVersionState = 9,
                configurationReadedFromDeviceToStorageState = true
            };
        }

        [Fact]
        public void ConfigurationKeepsItsJsonNamesAndCopiesEveryField()
        {
            string json = JsonConvert.SerializeObject(Sample());
            Assert.Contains("\"deviceAddressToBindToConf\":\"AA:BB:CC:DD:EE:FF\"", json);
            Assert.Contains("\"configurationReadedFromDeviceToStorageState\":true", json);
            Assert.Contains("\"alarmCzuloscValueNianiaConf\":3", json);

            MainCoreConf copy = new MainCoreConf();
            // Serialise, read back, Copy into a fresh object and serialise again; equal text means
            // Copy carried every serialised field.
            copy.Copy(JsonConvert.DeserializeObject<MainCoreConf>(json));
            Assert.Equal(json, JsonConvert.SerializeObject(copy));
        }

        [Fact]
        public void ConfigurationsDifferOnlyByTheirConfigurationFields()
        {
            MainCoreConf other = Sample();
            other.stateChangeVersionState++;
            other.configurationReadedFromDeviceToStorageState = false;
            // Equals ignores the state counter and the read-from-device flag. Changing an alarm
            // sensitivity makes the two differ, and null compares false rather than throwing.
            Assert.True(Sample().Equals(other));

            other.alarmCzuloscValueSzumisConf = 5;
            Assert.False(Sample().Equals(other));
            Assert.False(Sample().Equals(null));
        }

        [Fact]
        public void FrameCrcIsWrittenAndCheckedAndACorruptByteIsFound()
        {
            byte[] frame = { 0xAA, 0x01, 0x05, 0x00, 0x00 };
            // The CRC of the first length - 1 bytes goes into byte length - 1, and the check
            // recomputes it over the same span.
            ExdCRC.Crc8ModifyBufferLastByte(frame, frame.Length);
            Assert.True(ExdCRC.TestCrc8BufferLastByteOffset(frame, 0, frame.Length));

            // CRC-8/SMBUS check value of "123456789".
            byte[] check = Encoding.ASCII.GetBytes("123456789?");
            ExdCRC.Crc8ModifyBufferLastByte(check, check.Length);
            Assert.Equal(0xF4, check[9]);

            // Flipping one bit in a data byte makes the check fail.
            frame[2] ^= 0x10;
            Assert.False(ExdCRC.TestCrc8BufferLastByteOffset(frame, 0, frame.Length));

            byte[] longer = { 0x11, 0xAA, 0x01, 0x05, 0x00, 0x00, 0x99 };
            // With length 6 only indices 0 to 5 count: the CRC goes into index 5 and the trailing
            // 0x99 lies outside the span.
            ExdCRC.Crc8ModifyBufferLastByte(longer, 6);
            Assert.True(ExdCRC.TestCrc8BufferLastByteOffset(longer, 0, 6));
            // A length past the array's end is not checked up front and ends in
            // IndexOutOfRangeException.
            Assert.Throws<System.IndexOutOfRangeException>(() => ExdCRC.TestCrc8BufferLastByteOffset(frame, 0, 13));
        }

        [Fact]
        public void ToolsWriteHexAndReadStreams()
        {
            // Lower-case hex, two digits per byte, no separators.
            Assert.Equal("0200000400520001", ToolsHelper.ByteArrayToString(new byte[] { 2, 0, 0, 4, 0, 0x52, 0, 1 }));
            Assert.Equal("ff0a", ToolsHelper.ByteArrayToString(new byte[] { 0xFF, 0x0A }));
            Assert.Equal("0052,0061 02000005", ToolsHelper.ReadStreamToString(new MemoryStream(Encoding.UTF8.GetBytes("0052,0061 02000005"))));
            Assert.Equal(new byte[] { 1, 2, 3 }, ToolsHelper.ReadStreamToByte(new MemoryStream(new byte[] { 1, 2, 3 })));
            // One day after the UTC epoch is 86400 seconds.
            Assert.Equal(86400, ToolsHelper.ToUnixTime(new System.DateTime(1970, 1, 2, 0, 0, 0, System.DateTimeKind.Utc)));
        }
    }
}
