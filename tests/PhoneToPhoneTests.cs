/*
 * Checks how the app deals with another phone bound to the same soother. PhoneToPhoneTests runs
 * the whole app with the soother and a second phone on the radio, and watches the dialogs and the
 * record this phone advertises as connection and foreground state change. ScanBleManagerTests
 * calls ScanBleManager directly with Fake, which logs each dialog, visibility and disconnect call
 * and keeps the last advertised record. A record is ASCII text: a hash of the bound MAC, then four
 * 0/1 flags and a uuid, joined by commas. ShowDialogs is static, so it is reset in Dispose after
 * each test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElleVex.Bluetooth.Interface;
using ElleVex.Bluetooth.Manager;
using ElleVex.Bluetooth.Model;
using ElleVex.Dialog.Interface;
using ElleVex.Utils;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    // Job 13 through the app, with the soother and a second phone on the radio.
    public class PhoneToPhoneTests
    {
        // The records this phone advertises now (manufacturer id 1).
        static string Advertised() => string.Join(";", Radio.Advertisements.Select(a => Encoding.ASCII.GetString(a.ManufacturerSpecificData[OtherPhone.Company])));

        /// <summary>
        /// The screen text lists view names between spaces; padding the name keeps it from matching
        /// a longer name that contains it.
        /// </summary>
        static bool Shows(string view) => Driver.Screen().Contains(" " + view + " ");

        [Fact]
        public void AnotherPhoneWithTodaysHashRaisesTheDialogsAndTheirButtonsAct()
        {
            // The second phone hashes with the same function, so its records carry the hash this
            // app looks for.
            OtherPhone.Hash = LanteVexHashGenerator.EncryptMac;
            // The new device's address is the bound MAC, so this hash opens every record of both
            // phones.
            string hash = LanteVexHashGenerator.EncryptMac(Driver.NewDevice().Address);
            // The soother stays off so the first part runs with this phone not connected.
            Driver.DeviceAction("off");
            using (DeviceTests.Bound())
            {
                // The device control screen is in the foreground for the dialogs that follow.
                App.Cmd("openDeviceControl");

                // Not connected, in the foreground: another phone connected, then one in the background.
                Driver.PhoneAction("on connected");
                App.Until(() => Shows("dialog_ShouldDisconnect"), 25);
                Driver.PhoneAction("on background");
                App.Until(() => Shows("dialog_Secret"), 25);
                // The background record replaces the first dialog rather than stacking on it.
                Assert.False(Shows("dialog_ShouldDisconnect"));
                Driver.Click("disconnectButton");
                // Pressing disconnect makes this phone advertise the should-disconnect flag: the
                // hash followed by ",0,0,1,0,".
                Assert.StartsWith(hash + ",0,0,1,0,", Advertised());
                App.Until(() => !Shows("dialog_Secret"));

                // Connected, in the background: the other phone asks to disconnect.
                Driver.DeviceAction("on");
                // With the soother on, the app connects and advertises connected = 1.
                App.Until(() => Advertised().StartsWith(hash + ",1,0,0,0,"), 30);
                Driver.Home();
                // Going home sets the background flag.
                App.Until(() => Advertised().StartsWith(hash + ",1,1,0,0,"));
                Driver.PhoneAction("on connected disconnect");
                // The other phone's disconnect request makes the app drop its connection:
                // connected goes to 0 while background stays 1.
                App.Until(() => Advertised().StartsWith(hash + ",0,1,0,0,"));
                Driver.Resume();
                // The disconnected-by-other-phone dialog is on screen once the app is back in the
                // foreground.
                Assert.True(Shows("disconnected_by_other_phone_dialog"));
                Driver.Click("disconnected_by_other_phone_ok");
                App.Until(() => !Shows("disconnected_by_other_phone_dialog"));
                // The second phone is switched off so it is not heard after this test.
                Driver.PhoneAction("off");
            }
        }

        [Fact]
        public void TheDisconnectedByOtherPhoneDialogGivesWayToTheNextDialog()
        {
            using (new App())
            {
                App.Cmd("openDeviceControl");
                // Created with null; each call shows its dialog in place of the one on screen.
                SolnoNex.Dialog.LanteVexUserDialog dialogs = new SolnoNex.Dialog.LanteVexUserDialog(null);
                dialogs.ShowDisconnectedByOtherPhoneDialog();
                App.Until(() => Shows("disconnected_by_other_phone_dialog"));
                dialogs.ShowShouldDisconnectFromOtherPhone();
                App.Until(() => Shows("dialog_ShouldDisconnect"));
                Assert.False(Shows("disconnected_by_other_phone_dialog"));
            }
        }
    }

    // ScanBleManager's decisions on the phone records it hears (job 20).
    public class ScanBleManagerTests : System.IDisposable
    {
        const string Mac = "C0:FF:EE:00:00:01";

        // Dialogs off again, as an app starts with them.
        public void Dispose() => ScanBleManager.ShowDialogs = false;

        // The app's side of the manager: what it is asked to do, and the record it advertises.
        class Fake : IBluetoothScanManaging, IUserDialog
        {
            public List<string> Calls = new List<string>();
            /// <summary>
            /// Null means not advertising, which is what IsAdvertising reports.
            /// </summary>
            public ManufacturerInfo Advertised;

            public bool IsAdvertising() => Advertised != null;
            public void Disconnect() => Calls.Add("Disconnect");
            public void StartAdvertise(ManufacturerInfo info) => Advertised = info;
            public void StopAdvertise() => Advertised = null;
            public void UpdateAdvertiseData(ManufacturerInfo info) => Advertised = info;
            /// <summary>
            /// Logged for every record that passes the hash check, so each such record leaves one
            /// "Visible" before anything else.
            /// </summary>
            public void DeviceVisibleInAdvertise(bool visible) => Calls.Add("Visible");

            public void ShowOtherPhoneConnectedUserDialog() => Calls.Add("OtherPhoneConnected");
            public void HideOtherPhoneConnectedUserDialog() { }
            public void ShowDisconnectedByOtherPhoneDialog() => Calls.Add("DisconnectedByOtherPhone");
            public void ShowDisconnectedWhenDeviceEnterPairState() => Calls.Add("PairState");
            public void ShowShouldDisconnectFromOtherPhone() => Calls.Add("ShouldDisconnect");
            public void ShowConnectingDialog() => Calls.Add("Connecting");
            public void HideConnectingDialog() { }
            public void ShowDisconnectedDialog() => Calls.Add("Disconnected");
            public void HideDisconnectedDialog() { }
            public void HideDialog() { }
            public void Clear() { }
            public ScanBleManager Parent { get; set; }
        }

        // A manager bound to Mac, in the foreground, not connected, dialogs on.
        static ScanBleManager Manager(Fake fake)
        {
            // Fake serves as both the scan manager and the dialogs; Mac is the bound address whose
            // hash a record must carry.
            ScanBleManager manager = new ScanBleManager(fake, fake, Mac);
            ScanBleManager.ShowDialogs = true;
            return manager;
        }

        // Another phone's record: today's hash of its bound MAC, conn,bg,shouldDisconnect,monitoring, uuid.
        static byte[] Record(string flags, string uuid, string mac = Mac) => Encoding.ASCII.GetBytes(LanteVexHashGenerator.EncryptMac(mac) + "," + flags + "," + uuid);

        [Fact]
        public void EachNewRecordRaisesItsDialogOnceAndTheSameRecordIsIgnored()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            manager.CheckManufacturerDataFromScan(Record("1,0,0,0", "ab12"));
            manager.CheckManufacturerDataFromScan(Record("1,0,0,0", "ab12"));
            manager.CheckManufacturerDataFromScan(Record("0,1,0,0", "cd34"));
            manager.CheckManufacturerDataFromScan(Record("0,1,0,1", "ef56"));
            manager.CheckManufacturerDataFromScan(Record("0,1,0,1", "ef56"));
            // The first ab12 record (another phone connected while this one is not) gives Visible
            // then ShouldDisconnect, and its identical repeat only Visible. cd34 (background)
            // gives Visible then OtherPhoneConnected. ef56 (monitoring) gives Visible then
            // ShouldDisconnect, and its repeat only Visible.
            Assert.Equal(new[] { "Visible", "ShouldDisconnect", "Visible", "Visible", "OtherPhoneConnected", "Visible", "ShouldDisconnect", "Visible" }, fake.Calls);

            manager.SendShouldDisconnect();
            // The first 17 characters are the 8-character hash and ",0,0,1,0,", with only the
            // should-disconnect flag set.
            Assert.Equal(LanteVexHashGenerator.EncryptMac(Mac) + ",0,0,1,0,", fake.Advertised.GetString().Substring(0, 17));
        }

        [Fact]
        public void OurOwnEchoIsIgnored()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            // Becoming connected makes the manager start advertising, which is how the test gets
            // this phone's own record before going back to not connected.
            manager.IsConnected = true;
            ManufacturerInfo own = fake.Advertised;
            manager.IsConnected = false;
            // The service-UUID form carries the whole uuid; the manufacturer string only its first four characters.
            manager.CheckDataFromServicesUUID(own.PrepareServiceUUIDFromManucatrurerInfo());
            // Its own record, with its own uuid, passes the hash check (Visible) but raises
            // nothing.
            Assert.Equal(new[] { "Visible" }, fake.Calls);

            own.UUID = "0badcafe";
            manager.CheckDataFromServicesUUID(own.PrepareServiceUUIDFromManucatrurerInfo());
            // The same record with another uuid counts as another phone connected while this one
            // is not, so ShouldDisconnect follows.
            Assert.Equal(new[] { "Visible", "Visible", "ShouldDisconnect" }, fake.Calls);
        }

        [Fact]
        public void AJsonRecordOfTheBoundMacConnectedInTheBackgroundDisconnects()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            byte[] record = Encoding.ASCII.GetBytes("{\"Mac\":\"" + Mac + "\",\"Connection\":true,\"IsBackground\":true}");
            // The JSON form is judged by the sender's address: sent from another address it does
            // nothing, not even Visible, though it names Mac.
            manager.ReadScanData("C0:FF:EE:00:00:02", record);
            Assert.Empty(fake.Calls);
            manager.ReadScanData(Mac, record);
            Assert.Equal(new[] { "Disconnect" }, fake.Calls);
        }

        [Fact]
        public void NoDialogWhileDialogsAreOff()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            // Dialogs are turned off after Manager turned them on, so the record is still seen but
            // no dialog follows.
            ScanBleManager.ShowDialogs = false;
            manager.CheckManufacturerDataFromScan(Record("1,0,0,0", "ab12"));
            Assert.Equal(new[] { "Visible" }, fake.Calls);
        }

        [Fact]
        public void ARecordWithTheHashOfAnotherMacIsIgnored()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            // The hash check comes first: a record hashed from another MAC leaves no call at all.
            manager.CheckManufacturerDataFromScan(Record("1,0,0,0", "ab12", "C0:FF:EE:00:00:02"));
            Assert.Empty(fake.Calls);
        }

        [Fact]
        public void ShouldDisconnectWhileConnectedInTheBackgroundDisconnectsUnlessMonitoring()
        {
            Fake fake = new Fake();
            ScanBleManager manager = Manager(fake);
            manager.IsConnected = true;
            manager.CheckManufacturerDataFromScan(Record("0,0,1,0", "ab12"));
            manager.IsBackgroundMode = true;
            manager.IsMonitoringModeOn = true;
            manager.CheckManufacturerDataFromScan(Record("0,0,1,0", "cd34"));
            // Connected in the foreground, or connected in the background while monitoring, a
            // should-disconnect record only makes the device visible.
            Assert.Equal(new[] { "Visible", "Visible" }, fake.Calls);

            manager.IsMonitoringModeOn = false;
            manager.CheckManufacturerDataFromScan(Record("0,0,1,0", "ef56"));
            // In the background without monitoring it disconnects and shows the
            // disconnected-by-other-phone dialog. It also clears IsConnected and sets
            // ShouldConnectAfterDeviceVisibleInScan.
            Assert.Equal(new[] { "Visible", "Visible", "Visible", "Disconnect", "DisconnectedByOtherPhone" }, fake.Calls);
            Assert.False(manager.IsConnected);
            Assert.True(manager.ShouldConnectAfterDeviceVisibleInScan);
        }
    }
}
