/*
 * Drives the app through Driver and App to check the flash that an update link starts on a bound,
 * connected soother. Results are read back from the event channels App.Wait watches: toast,
 * device, js and analytics. Each test builds its device, binds and connects it, and sets any chunk
 * refusal or version before opening the link. Only then does it wait on the events, in the order
 * the flash produces them. Results are checked on the Soother object (its image, bootloader flag
 * and advertised version bytes) and in the progress list Info() fetches once the FlashFinished
 * analytics event has arrived.
 */
using System;
using System.IO;
using System.Linq;
using ElleVex.Flash;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    // Job 14: the update link, remote config and the flash of the bound soother from assets/bin
    // (PICC through its bootloader, Nordic directly), and the rules it rests on: a refused chunk
    // sent again, the version compare, the 3 h window, flash_enabled and the link's version.
    public class FlashTests
    {
        const string Link = "app://com.lantevex.update?version=1.2.3";
        /// <summary>
        /// The first toast for an accepted link, shown before any flash outcome, so waiting for it
        /// shows the link was taken.
        /// </summary>
        const string Fetched = "The device will be updated on its next connection";
        const string Done = "Operation completed successfully";

        /// <summary>
        /// Runs the flashGetInfoListData command on the controller through Driver.Js and returns
        /// its text, which the tests search with Contains.
        /// </summary>
        static string Info() => Driver.Js("MainCoreControllerEx", "PerformCmdState", "{\"cmd\":\"flashGetInfoListData\"}");

        /// <summary>
        /// Reads the bundled firmware so the image the device ended with can be compared with it
        /// byte for byte.
        /// </summary>
        static byte[] Asset(string name) => File.ReadAllBytes(Stubs.Resources.AssetPath("bin/" + name));

        static byte[] AdvertisedVersion(Soother device) => device.ManufacturerData[Soother.Company].Skip(9).Take(4).ToArray();

        [Fact]
        public void TheLinkFlashesABoundPiccDeviceThroughItsBootloaderWithProgressAndItReportsTheNewVersion()
        {
            Soother device = Driver.NewDevice();
            using (DeviceTests.Bound())
            {
                DeviceTests.Connected();
                // The device refuses the chunk at offset 256, yet the flash must still end with
                // the whole 1024-byte asset, so the app has to send that chunk again. The refusal
                // is set before the link opens so it is in place when chunks start.
                device.RefuseChunk(256);
                Driver.Open(Link);
                Assert.NotNull(App.Wait("toast", t => t == Fetched));
                Assert.NotNull(App.Wait("device", t => t == "restarting in the bootloader"));
                // The state flag reads "flash" while the job runs and must be back to "idle" once
                // it ends.
                Assert.Equal("flash", (string)App.Cmd("flashGetStateFlag")["flashStateFlag"]);
                Assert.NotNull(App.Wait("js", t => t == "MainCoreControllerExHostDataMessageQEx(\"onDeviceFlashProccess\",null)"));

                Assert.NotNull(App.Wait("device", t => t == "chunk at 256 refused", 30));
                Assert.NotNull(App.Wait("device", t => t == "flashed 1024 bytes, version 2.0.0.6"));
                Assert.Equal(Asset("deviceflash-picc.bin.enc"), device.Image);
                Assert.False(device.Bootloader);
                Assert.Equal(new byte[] { 2, 0, 0, 6 }, AdvertisedVersion(device));
                // The progress list is read once the flash has ended: the loop adds to it unguarded.
                Assert.NotNull(App.Wait("analytics", t => t.Contains("flash_status=FlashFinished"), 40));
                string info = Info();
                Assert.Contains("Switching to bootloader", info);
                // The version entry writes the four bytes 2, 0, 0, 6 as two hex digits each.
                Assert.Contains("\"text\":\"New version: 02000006\"", info);
                Assert.Contains("\"text\":\"Uploaded: 50%\"", info);
                Assert.Contains(Done, info);
                Assert.Equal("idle", (string)App.Cmd("flashGetStateFlag")["flashStateFlag"]);
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void ANordicDeviceIsFlashedWithoutABootloaderAndARefusedChunkIsSentAgain()
        {
            // With true the device is the kind flashed directly, so no bootloader message may
            // appear in its events or in the progress list.
            Soother device = Driver.NewDevice(true);
            using (DeviceTests.Bound())
            {
                DeviceTests.Connected();
                device.RefuseChunk(288);
                Driver.Open(Link);
                Assert.NotNull(App.Wait("toast", t => t == Fetched));
                Assert.NotNull(App.Wait("device", t => t == "chunk at 288 refused"));
                Assert.NotNull(App.Wait("device", t => t == "flashed 1152 bytes, version 2.0.0.6"));
                Assert.Equal(Asset("deviceflash-nordic.bin.enc"), device.Image);
                Assert.Equal(new byte[] { 2, 0, 0, 6 }, AdvertisedVersion(device));
                Assert.NotNull(App.Wait("analytics", t => t.Contains("flash_status=FlashFinished"), 40));
                Assert.Contains(Done, Info());
                Assert.DoesNotContain("bootloader", Info());
                Assert.Null(App.Wait("device", t => t.Contains("bootloader"), 0));
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void ADeviceWithTheBundledVersionOrANewerOneIsUpToDate()
        {
            Soother device = Driver.NewDevice();
            device.Version = new byte[] { 2, 0, 0, 6 };
            using (DeviceTests.Bound())
            {
                DeviceTests.Connected();
                // 6 is the bundled version itself and 0x0A (10) a newer one; both must be reported
                // up to date, so a last byte of 10 has to count as above 6.
                foreach (byte last in new byte[] { 6, 0x0A })
                {
                    device.Version = new byte[] { 2, 0, 0, last };
                    // Clearing events keeps the second pass from matching the toasts of the first.
                    Phone.ClearEvents();
                    Driver.Open(Link);
                    Assert.NotNull(App.Wait("toast", t => t == Fetched));
                    Assert.NotNull(App.Wait("toast", t => t == "Your device is up to date"));
                }
                // Neither pass wrote an image or entered the bootloader, and the progress list
                // holds no version entry.
                Assert.Null(device.Image);
                Assert.False(device.Bootloader);
                Assert.DoesNotContain("version", Info());
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void ARequestOlderThanThreeHoursIsDroppedAtTheConnection()
        {
            Soother device = Driver.NewDevice();
            // The device is off so the link is only stored; the connection that would use it
            // happens after the start time is moved back.
            Driver.DeviceAction("off");
            using (DeviceTests.Bound())
            {
                Driver.Open(Link);
                Assert.NotNull(App.Wait("toast", t => t == Fetched));
                // One minute past the MAX_HOURS window, so the stored request must be dropped when
                // the device connects.
                FlashHelper.startTime = DateTime.Now.AddHours(-FlashHelper.MAX_HOURS).AddMinutes(-1);
                Driver.DeviceAction("on");
                DeviceTests.Connected();
                Assert.DoesNotContain("version", Info());
                Assert.Null(device.Image);
                Assert.False(device.Bootloader);
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void FlashDisabledInRemoteConfigShowsItsToastAndAWrongVersionInTheLinkDoesNothing()
        {
            using (new App())
            {
                // The finally turns flash_enabled back on even when an assertion fails, since the
                // later links here and other tests need flashing enabled.
                Driver.Config("flash_enabled", "false");
                try
                {
                    Driver.Open(Link);
                    Assert.NotNull(App.Wait("toast", t => t == "Updates are not available now"));
                    Assert.NotNull(App.Wait("analytics", t => t.Contains("flash_status=FlashDisabled")));
                }
                finally
                {
                    Driver.Config("flash_enabled", "true");
                }

                Phone.ClearEvents();
                // A link with another version is logged as UserOpenUri but gives no toast within
                // the short wait.
                Driver.Open("app://com.lantevex.update?version=1.2.4");
                Assert.NotNull(App.Wait("analytics", t => t.Contains("flash_status=UserOpenUri")));
                Assert.Null(App.Wait("toast", null, 2));
                // The right link still works afterwards, so the refused one left nothing behind.
                Driver.Open(Link);
                Assert.NotNull(App.Wait("toast", t => t == Fetched));
            }
        }
    }
}
