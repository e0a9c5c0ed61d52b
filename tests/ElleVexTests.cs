/*
 * Unit checks of the phone record that is encoded as a string or a service UUID, the MAC helpers,
 * the MAC hash, and the flash version and time checks. The assembly attribute below turns off
 * parallel test runs. Tests in all three files share static state such as the phone events, the
 * toast flags and FlashHelper.startTime.
 */
using System;
using ElleVex.Bluetooth.Mac;
using ElleVex.Bluetooth.Model;
using ElleVex.Flash;
using ElleVex.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolnoNex.Tests
{
    public class ElleVexTests
    {
        [Fact]
        public void PhoneRecordRoundTripsThroughItsAdvertisedString()
        {
            ManufacturerInfo info = new ManufacturerInfo() { Mac = "12:AB:34:CD", Connection = true, IsBackground = false, ShouldDisconnect = true, IsMonitoringModeOn = true, UUID = "abcd1234" };
            // The colons are dropped from the MAC, the flags become 1 or 0, and only the first
            // four characters of the UUID are kept.
            Assert.Equal("12AB34CD,1,0,1,1,abcd", info.GetString());

            ManufacturerInfo parsed = ManufacturerInfo.CreateFromString(info.GetString());
            Assert.Equal("12AB34CD", parsed.Mac);
            Assert.True(parsed.Connection);
            Assert.False(parsed.IsBackground);
            Assert.True(parsed.ShouldDisconnect);
            Assert.True(parsed.IsMonitoringModeOn);
            Assert.Equal("abcd", parsed.UUID);
        }

        [Fact]
        public void PhoneRecordWithWrongFieldCountIsRefused()
        {
            // Five fields or an empty string give null, but a non-numeric flag throws
            // FormatException.
            Assert.Null(ManufacturerInfo.CreateFromString("12AB34CD,1,0,1,abcd"));
            Assert.Null(ManufacturerInfo.CreateFromString(""));
            Assert.Throws<FormatException>(() => ManufacturerInfo.CreateFromString("12AB34CD,x,0,1,1,abcd"));
        }

        [Fact]
        public void PhoneRecordRoundTripsThroughServiceUuidAndBadPatternIsRefused()
        {
            ManufacturerInfo info = new ManufacturerInfo() { Mac = "12AB34CD", Connection = false, IsBackground = true, ShouldDisconnect = false, IsMonitoringModeOn = true, UUID = "0123456789ab" };
            string uuid = info.PrepareServiceUUIDFromManucatrurerInfo();
            // The UUID form keeps the full UUID, so parsing it back gives "0123456789ab" and not a
            // shortened one.
            Assert.Equal("12AB34CD-0000-1000-0000-10000123456789ab", uuid);

            ManufacturerInfo parsed = ManufacturerInfo.CreateFromUUIDString(uuid);
            Assert.False(parsed.Connection);
            Assert.True(parsed.IsBackground);
            Assert.True(parsed.IsMonitoringModeOn);
            Assert.Equal("0123456789ab", parsed.UUID);

            // A UUID starting with BAD_PATTERN is refused, and a record with nothing set produces
            // no UUID.
            Assert.Null(ManufacturerInfo.CreateFromUUIDString(ManufacturerInfo.BAD_PATTERN + "-0000-1000-8000-00805F9B34FB"));
            Assert.Null(new ManufacturerInfo().PrepareServiceUUIDFromManucatrurerInfo());
        }

        [Fact]
        public void MacAddressIsCompletedAndStripped()
        {
            Assert.Equal("AA:BB:CC:DD:EE:FF", ManufacturerInfo.CompleteMacAddress("AABBCCDDEEFF"));
            // Lowercase input with colons comes back uppercase, with the same colons.
            Assert.Equal("AA:BB:CC:DD:EE:FF", ManufacturerInfo.CompleteMacAddress("aa:bb:cc:dd:ee:ff"));
            Assert.Equal("AABBCCDDEEFF", BluetoothMacAddress.GetLeastSignificantBytes("AA:BB:CC:DD:EE:FF"));
            Assert.Null(BluetoothMacAddress.GetLeastSignificantBytes(null));
        }

        [Fact]
        public void TodaysMacHashMatchesOnlyItsOwnMac()
        {
            string hash = LanteVexHashGenerator.EncryptMac("AA:BB:CC:DD:EE:FF");
            Assert.Equal(8, hash.Length);
            // The hash is the same for the colon and plain forms of one MAC, and does not match a
            // different MAC.
            Assert.Equal(hash, LanteVexHashGenerator.EncryptMac("AABBCCDDEEFF"));
            Assert.True(LanteVexHashGenerator.CheckMac(hash, "AABBCCDDEEFF"));
            Assert.False(LanteVexHashGenerator.CheckMac(hash, "AABBCCDDEE00"));
            Assert.False(LanteVexHashGenerator.CheckMac(hash, null));
            Assert.Null(LanteVexHashGenerator.EncryptMac(""));
        }

        [Fact]
        public void FlashStartsOnlyForTheKnownVersionAndExpiresAfterThreeHours()
        {
            Assert.False(FlashHelper.CheckDataAndStartFlash("1.2.4"));
            Assert.False(FlashHelper.CheckDataAndStartFlash(null));
            Assert.True(FlashHelper.CheckDataAndStartFlash("1.2.3"));
            Assert.False(FlashHelper.CheckFlashTimeElapsed());

            // A start time one minute more than MAX_HOURS ago counts as elapsed, while
            // DateTime.MinValue is treated as not elapsed.
            FlashHelper.startTime = DateTime.Now.AddHours(-FlashHelper.MAX_HOURS).AddMinutes(-1);
            Assert.True(FlashHelper.CheckFlashTimeElapsed());

            FlashHelper.startTime = DateTime.MinValue;
            Assert.False(FlashHelper.CheckFlashTimeElapsed());
        }
    }
}
