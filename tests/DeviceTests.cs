/*
 * Covers the app's work with the simulated soother: scanning and binding, connecting and reading
 * state, pushing settings, retrying after bad replies, restarting a scan, and the Bluetooth
 * re-init toast. Bound, Connected and LetGo are the shared steps, used in that order. A test makes
 * its device with Driver.NewDevice, opens the app through Bound, waits in Connected, and calls
 * LetGo before the app is disposed. Two tests drive BluetoothLEManager and DeviceCommProtocol
 * directly inside a running App, so they can corrupt replies and count requests.
 */
using System;
using System.Threading;
using Android.Bluetooth;
using BrivoMex.Lib;
using SolnoNex.Core;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    // Jobs 7-10 and the Bluetooth re-init toast, through the app with the simulated soother, and
    // the protocol rules they rest on.
    public class DeviceTests
    {
        // The app with the soother bound to it (by a first launch), its page ready.
        internal static App Bound()
        {
            // The first launch only stores the binding and quits. The second launch, on the same
            // folder, starts already bound.
            string data;
            using (App first = new App())
            {
                data = first.Data;
                Driver.Js("MainCoreControllerEx", "PerformBindToDevice", Driver.Device.Address);
            }
            // The app is returned undisposed; the caller's using quits it.
            App app = new App(data);
            Driver.Js("Host", "HelloIAMJavascript");
            Assert.NotNull(App.Wait("js", t => t.Contains("onReady")));
            return app;
        }

        // Connected and read, then a few more rounds of the service loop, so that what the page
        // sets next is not taken back by the first reads.
        internal static void Connected()
        {
            // Connecting can take longer than the default, so this waits up to 20 s.
            App.Until(() => (bool)App.State()["isConnectedToDeviceState"], 20);
            int requests = Driver.Device.Requests;
            // For example, at 10 requests this waits until the device has seen 16.
            App.Until(() => Driver.Device.Requests >= requests + 6);
        }

        // Before the app quits: the device goes into pair mode and the app lets it go, as given up
        // to another phone. A link still open would be dropped by the app's own shutdown and start
        // its 60 s no-contact task; on a phone the app's KillProcess ends it, here it outlives the
        // app and, with noise, niania or alarm on, throws on a pool thread (the controller's event
        // is null after Destroy), which ends the test run.
        internal static void LetGo()
        {
            Driver.DeviceAction("pair on");
            // Waits until the app reports the link as gone.
            App.Until(() => !(bool)App.State()["isConnectedToDeviceState"]);
        }

        /// <summary>
        /// Shortcut for calls on the controller object.
        /// </summary>
        static string Js(string method, string argument = null) => Driver.Js("MainCoreControllerEx", method, argument);

        [Fact]
        public void ScanListsTheDeviceInPairModeBindingMarksItAndStoppingEndsTheScan()
        {
            Soother device = Driver.NewDevice();
            // Only a device in pair mode is listed by the scan.
            device.SetPair(true);
            using (new App())
            {
                Driver.Js("Host", "HelloIAMJavascript");
                Assert.NotNull(App.Wait("js", t => t.Contains("onReady")));
                Js("PerformDevicesScan", "true");
                string scan = "MainCoreControllerExHostDataMessageQEx(\"onDeviceScanProccess\",";
                Assert.NotNull(App.Wait("js", t => t == scan + "\"start\")"));
                Assert.NotNull(App.Wait("js", t => t == scan + "\"complete/C0:FF:EE:00:00:01\")"));
                // The end of the scan is waited for up to 35 s, longer than the earlier waits.
                Assert.NotNull(App.Wait("js", t => t == scan + "\"complete\")", 35));
                Assert.Equal("[{\"id\":\"C0:FF:EE:00:00:01\",\"ids\":\"C0:FF:EE:00:00:01\",\"nazwa\":\"RN_SZM_01\",\"version\":\"2.0.0.5\",\"pairmode\":true,\"currentbind\":false}]", Js("GetDeviceScanList"));

                Js("PerformBindToDevice", "C0:FF:EE:00:00:01");
                // Binding marks the listed entry and stores the address.
                Assert.Contains("\"currentbind\":true", Js("GetDeviceScanList"));
                Assert.Equal("C0:FF:EE:00:00:01", App.Stored().deviceAddressToBindToConf);

                Js("PerformDevicesScan", "false");
                Assert.NotNull(App.Wait("js", t => t == scan + "\"end\")"));
                // Stopping ends the scan and empties the list.
                Assert.Equal("[]", Js("GetDeviceScanList"));
            }
        }

        [Fact]
        public void BoundDeviceComingIntoRangeIsConnectedTakenOutOfPairModeAndRead()
        {
            Soother device = Driver.NewDevice();
            // The device is off while Bound runs, so it comes into range only after the events are
            // cleared.
            Driver.DeviceAction("off");
            device.SetPair(true);
            device.Volume = 3;
            device.AudioType = 2;
            device.CpsTime = 30;
            device.Niania = true;
            device.Sensitivity = new byte[] { 30, 5, 3, 3, 1, 50 };
            using (Bound())
            {
                Phone.ClearEvents();
                device.Mode(true);
                Driver.DeviceAction("on");
                // After connecting, the app takes the device out of pair mode.
                Assert.NotNull(App.Wait("device", t => t == "pair off"));
                Connected();
                Assert.False(device.Pair);

                var state = App.State();
                Assert.Equal(false, state["isDevicePairingState"]);
                Assert.Equal(true, state["isSzumOnState"]);
                Assert.Equal(true, state["szumOnOffConf"]);
                Assert.Equal("highhigh", state["batteryStateState"]);
                Assert.Equal(3L, state["audioLevelConf"]);
                // The device's audio type 2 shows as "audio3"; the page names run one above the
                // device's numbers.
                Assert.Equal("audio3", state["audioTypeConf"]);
                Assert.Equal(30L, state["audioTimeProgramConf"]);
                Assert.Equal(true, state["nianiaOnOffConf"]);
                Assert.Equal(3L, state["alarmCzuloscValueSzumisConf"]);
                Assert.Equal(4L, state["alarmCzuloscValueNianiaConf"]);
                Assert.NotNull(App.Wait("js", t => t == "MainCoreControllerExHostDataMessageQEx(\"onChange\",null)"));
                Assert.NotNull(App.Wait("js", t => t == "MainCoreControllerExHostDataMessageQEx(\"onChangeC\",null)"));
                LetGo();
            }
        }

        [Fact]
        public void SettingsReachTheDeviceConfigurationSensitivityAndMode()
        {
            Soother device = Driver.NewDevice();
            using (Bound())
            {
                Connected();
                Js("SetState", "{\"audioLevelConf\":5,\"audioTypeConf\":\"audio4\",\"audioTimeProgramConf\":30}");
                Assert.NotNull(App.Wait("device", t => t.StartsWith("configuration: volume 5")));
                // "audio4" reaches the device as type 3, matching the offset seen above; the other
                // fields must keep their expected values.
                Assert.Equal((5, 3, 30, 720, 60, true, false), (device.Volume, device.AudioType, device.CpsTime, device.CccTime, device.CwsTime, device.CrySensor, device.Niania));
                // Changing only configuration keys sends no sensitivity write within 1 s.
                Assert.Null(App.Wait("device", t => t.StartsWith("sensitivity"), 1));

                Js("SetState", "{\"alarmCzuloscValueSzumisConf\":2}");
                Assert.NotNull(App.Wait("device", t => t.StartsWith("sensitivity")));
                // A sensitivity setting sends its own write, and the device then holds exactly
                // these bytes.
                Assert.Equal(new byte[] { 30, 5, 10, 7, 1, 10 }, device.Sensitivity);

                Assert.False(device.NoiseOn);
                Js("SetState", "{\"szumOnOffConf\":true}");
                // The 30 in the message is the audioTimeProgramConf set above.
                Assert.NotNull(App.Wait("device", t => t == "noise on for 30 min"));
                Assert.True(device.NoiseOn && device.CycleOn);
                LetGo();
            }
        }

        [Fact]
        public void StateBytesAndEveryBatteryLevelShowInGetState()
        {
            Soother device = Driver.NewDevice();
            device.CpsTime = 2;
            device.Mode(true);
            using (Bound())
            {
                Connected();
                var state = App.State();
                Assert.Equal(true, state["isSzumOnState"]);
                Assert.Equal(true, state["isSzumOnCyckleState"]);
                // A cps time of 2 is 120 s; the range allows up to 10 s to pass before the read.
                Assert.InRange((long)state["audioTimeLeftState"], 110L, 120L);
                // The cycle range is 43,190 to 43,200 s, which is 720 min minus up to 10 s.
                Assert.InRange((long)state["audioTimeLeftCyckleState"], 720 * 60 - 10L, 720 * 60L);

                string[] names = { "critical", "low", "medium", "highmedium", "high", "highhigh" };
                // Battery levels 0 to 5 map in order onto the six names, and each one is waited
                // for.
                for (int level = 0; level < names.Length; level++)
                {
                    device.Battery = level;
                    App.Until(() => (string)App.State()["batteryStateState"] == names[level]);
                }
                // Level 9 is outside that table. After four more requests give the app time to
                // read it, the state still shows "highhigh", the same as level 5.
                device.Battery = 9;
                int requests = device.Requests;
                App.Until(() => device.Requests >= requests + 4);
                Assert.Equal("highhigh", App.State()["batteryStateState"]);
                LetGo();
            }
        }

        [Fact]
        public void AReplyWithABadCrcOrAWrongCounterIsRefusedAndTheRequestRepeated()
        {
            Soother device = Driver.NewDevice();
            device.Battery = 2;
            using (new App())
            {
                BluetoothLEManager manager = new BluetoothLEManager();
                manager.Init();
                ManualResetEventSlim ready = new ManualResetEventSlim();
                manager.EventServiceDiscovered += (sender, e) => ready.Set();
                BluetoothDevice link = manager.GetBluetoothDeviceByMAC(device.Address);
                manager.ConnectToDevice(link, true);
                // Service discovery must finish within 5 s before the protocol is used.
                Assert.True(ready.Wait(5000));
                DeviceCommProtocol protocol = new DeviceCommProtocol(manager, link);

                int requests = device.Requests;
                device.CorruptNextReply("crc");
                Assert.Equal(2, protocol.ReadDeviceState().batteryState);
                // The reply with the bad CRC is refused and the read is sent again, so the device
                // sees two requests and the answer is still level 2.
                Assert.Equal(requests + 2, device.Requests);

                device.SetPair(true);
                device.CorruptNextReply("counter");
                Assert.True(protocol.PerformChangePairMode(false));
                // The same applies to a wrong counter: two more requests, after which the mode
                // change succeeds.
                Assert.Equal(requests + 4, device.Requests);
                Assert.False(device.Pair);
                manager.Destroy();
            }
        }

        // A scan begun again runs for its own time, not to the end of the first one; with
        // Bluetooth off, stopping the phone's advertising does nothing.
        [Fact]
        public void AScanBegunAgainRunsItsOwnTimeAndAdvertisingStopsQuietlyWithBluetoothOff()
        {
            using (new App())
            {
                BluetoothLEManager manager = new BluetoothLEManager();
                manager.Init();
                manager.BeginScanningForDevices(2000, true, true, true);
                Thread.Sleep(1000);
                manager.BeginScanningForDevices(3000, true, true, true);
                // The second scan started 1 s in and runs 3 s, to 4 s. At 2.8 s it is still on,
                // even though the first scan would have ended at 2 s.
                Thread.Sleep(1800);
                Assert.True(manager.IsScanning);
                manager.StopScanningForDevices();

                Driver.Bluetooth(false);
                // A new, uninitialized manager stops advertising with Bluetooth off, and the test
                // only needs this to return without throwing.
                new BluetoothLEManager().StopAdvertise();
                manager.Destroy();
            }
        }

        [Fact]
        public void ADeviceThatNeverAnswersBringsTheReinitToastAfterAMinuteAndItsButtonSwitchesBluetoothOff()
        {
            Driver.NewDevice();
            Driver.DeviceAction("stuck");
            using (Bound())
            {
                App.Cmd("openDeviceControl");
                // The trailing space matches the toast view itself, not its
                // "reinit_ble_toast_button". The wait is up to 100 s.
                App.Until(() => Driver.Screen().Contains("reinit_ble_toast "), 100);
                Assert.False((bool)App.State()["isConnectedToDeviceState"]);
                Driver.Click("reinit_ble_toast_button");
                Assert.False(BluetoothAdapter.DefaultAdapter.IsEnabled);
                // Turning Bluetooth off makes the Bluetooth banner appear.
                App.Until(() => Driver.Screen().Contains("bluetoothCard"));

                // Off the device screen the banners are off, and the toast asked for again stays hidden.
                App.Cmd("openSwitchView");
                SolnoNex.CustomToast.BluetoothAndLocalizationToast.MakeRestartToast();
                Assert.DoesNotContain("reinit_ble_toast ", Driver.Screen());
            }
        }
    }
}
