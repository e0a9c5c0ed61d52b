/*
 * End-to-end checks of the app shell: the page and its script objects, back handling, stored
 * settings and their version counters, device binding, screen commands, and the radio and
 * permission banners. The App class starts the app on a data folder and quits it on Dispose, which
 * also fails the test if any crash event was seen. Each test wraps its steps in an App, so every
 * launch is matched by a quit. The static helpers call the page objects through the driver and
 * read the JSON answers back as dictionaries. Passing the same data folder to a second App
 * restarts the app on the settings the first run left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    // Launches the app as the Host does, on a fresh data folder (or a given one); shut down at the end.
    public class App : IDisposable
    {
        public App(string data = null)
        {
            // Without a folder, each launch gets its own empty one under the temp path, named by a
            // GUID in "n" form, which is 32 hex digits with no hyphens.
            Data = data ?? Path.Combine(Path.GetTempPath(), "solnonex-" + Guid.NewGuid().ToString("n"));
            // Events are cleared first, so the page wait below and later waits see only this
            // launch's events.
            Phone.ClearEvents();
            Driver.Bluetooth(true);
            Driver.Location(true);
            // A null answer clears any page reply left by an earlier test; the back-button test
            // sets "exit" and resets it afterwards.
            Driver.Answer(null);
            Driver.Launch(typeof(SolnoNex.Resource).Assembly, typeof(SolnoNex.Resource), Data);
            // If the page never loads from the asset folder, the assertion message lists every
            // event recorded, to show how far the launch got.
            Assert.True(Wait("page", t => t.StartsWith("file:///android_asset/")) != null, string.Join("\n", Phone.Events()));
        }

        public string Data { get; }

        /// <summary>
        /// Returns the first matching event, or null if none comes within the time; some tests
        /// assert null to prove something did not happen.
        /// </summary>
        public static Phone.Event Wait(string kind, Func<string, bool> test, int seconds = 10) => Phone.WaitFor(kind, test, TimeSpan.FromSeconds(seconds));

        /// <summary>
        /// Polls every 50 ms and fails with "timed out" once the time is up. A condition that is
        /// already true returns at once, without sleeping.
        /// </summary>
        public static void Until(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Json.NET returns whole JSON numbers as long, so callers compare against values such as
        /// 5L, not 5.
        /// </summary>
        public static Dictionary<string, object> State(string method = "GetState") => JsonConvert.DeserializeObject<Dictionary<string, object>>(Driver.Js("MainCoreControllerEx", method));

        /// <summary>
        /// The command name is put straight between quotes to make {"cmd":"name"}, and the reply is
        /// read the same way as State.
        /// </summary>
        public static Dictionary<string, object> Cmd(string cmd) => JsonConvert.DeserializeObject<Dictionary<string, object>>(Driver.Js("MainCoreControllerEx", "PerformCmdState", "{\"cmd\":\"" + cmd + "\"}"));

        // The stored configuration (SharedPreferences "state", key "mainconf").
        public static Data.MainCoreConf Stored()
        {
            // The "state" preference is itself a JSON object, and its "mainconf" entry is another
            // JSON string, so it is deserialized twice.
            var state = JsonConvert.DeserializeObject<Dictionary<string, object>>(Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Phone.App).GetString("state", null));
            return JsonConvert.DeserializeObject<Data.MainCoreConf>((string)state["mainconf"]);
        }

        public void Dispose()
        {
            // The app quits before the crash check, so a crash during shutdown also fails the
            // test.
            Driver.Quit();
            Assert.DoesNotContain(Phone.Events(), e => e.Kind == "crash");
        }
    }

    public class AppShellTests
    {
        [Fact]
        public void StartLoadsThePageRegistersItsObjectsAndShowsTheVersionOnceThePageIsReady()
        {
            using (new App())
            {
                // The service, its notification with id 1, and the page load are all expected from
                // the launch alone, before the page says hello.
                Assert.NotNull(App.Wait("service", t => t == "MainServicesActivity created"));
                Assert.NotNull(App.Wait("notification", t => t.StartsWith("1: SolnoNex")));
                // The hello call is what makes the host send onReady and then the controller's
                // onChange.
                Driver.Js("Host", "HelloIAMJavascript");
                Assert.NotNull(App.Wait("js", t => t == "HostDataMessageQEx(\"onReady\",null)"));
                Assert.NotNull(App.Wait("js", t => t == "MainCoreControllerExHostDataMessageQEx(\"onChange\",null)"));
                Assert.Contains(Phone.RunningServices(), s => s is SolnoNex.Core.MainServicesActivity);
                var page = ((Android.Webkit.WebView)Driver.FindView("webView1")).Page;
                Assert.Contains("lang-en.js", page);
                Assert.Contains("class=\"android\"", page);
                // The version label only appears once the page is ready, so this polls for up to 8
                // s.
                App.Until(() => Driver.Screen().Contains("version_text TextView \"Version 1.0.0P\""), 8);
            }
        }

        [Fact]
        public void PageBasicsAnswerAndBackGoesToTheBackgroundOnlyWhenThePageSaysSo()
        {
            using (new App())
            {
                Driver.Js("Host", "HelloIAMJavascript");
                // The system language comes back as "en," with a trailing comma.
                Assert.Equal("en,", Driver.Js("Host", "GetLanguageFromSystem"));
                Assert.Contains("\"result\":\"test\"", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"test\"}"));
                // An unknown command is answered without a result key, and a missing "cmd" key
                // throws KeyNotFoundException.
                Assert.DoesNotContain("result", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"other\"}"));
                Assert.Throws<KeyNotFoundException>(() => Driver.Js("Host", "PerformCmdState", "{}"));
                App.Wait("js", t => t.Contains("onReady"));

                Driver.Back();
                Assert.NotNull(App.Wait("js", t => t == "HostDataMessageQEx(\"onBackButtonTap\",null)"));
                // A short pause gives the app time to move to the background if it were going to;
                // it must still be in the foreground.
                System.Threading.Thread.Sleep(300);
                Assert.NotNull(Phone.Foreground);

                // Once the page answers "exit", the same back press sends the task to the
                // background.
                Driver.Answer("\"exit\"");
                Driver.Back();
                Assert.NotNull(App.Wait("task", t => t == "moved to the background"));
                Assert.Null(Phone.Foreground);
                Driver.Answer(null);
            }
        }

        [Fact]
        public void SettingsBumpTheirVersionCountersAndSurviveARestart()
        {
            // The folder is kept outside the first using, so the second launch reopens the
            // settings the first one saved.
            string data;
            using (App app = new App())
            {
                data = app.Data;
                Driver.Js("MainCoreControllerEx", "SetState", "{\"audioLevelConf\":5,\"audioTimeProgramConf\":7.5,\"czujnikSnuOnOffConf\":false}");
                // Configuration keys bump configurationChangeVersionState (0 to 1); the state
                // counter stays at 0.
                Assert.Equal(1, App.Stored().configurationChangeVersionState);
                Assert.Equal(0, App.Stored().stateChangeVersionState);
                Driver.Js("MainCoreControllerEx", "SetState", "{\"szumOnOffConf\":true}");
                // szumOnOffConf bumps only the state counter (0 to 1); nianiaOnOffConf then bumps
                // both, giving 2 and 2.
                Assert.Equal(1, App.Stored().stateChangeVersionState);
                Driver.Js("MainCoreControllerEx", "SetState", "{\"nianiaOnOffConf\":true}");
                Assert.Equal(2, App.Stored().configurationChangeVersionState);
                Assert.Equal(2, App.Stored().stateChangeVersionState);
                // A sensitivity bumps the configuration version even when unchanged; alarm settings bump none.
                Driver.Js("MainCoreControllerEx", "SetState", "{\"alarmCzuloscValueSzumisConf\":5,\"alarmOnOffConf\":true,\"alarmMelodiaTypeConf\":\"a.mp3\"}");
                Assert.Equal(3, App.Stored().configurationChangeVersionState);
                Assert.Equal(2, App.Stored().stateChangeVersionState);

                // A value of the wrong type throws; the keys before it stay applied.
                Assert.Throws<InvalidCastException>(() => Driver.Js("MainCoreControllerEx", "SetState", "{\"audioLevelConf\":9,\"audioTypeConf\":3}"));
                // The 9 was applied before audioTypeConf failed; GetStateC reads it back as a
                // long.
                Assert.Equal(9L, App.State("GetStateC")["audioLevelConf"]);

                Driver.Js("MainCoreControllerEx", "SetStateSygnalizeChange", "{\"a\":1}");
                Driver.Js("MainCoreControllerEx", "SetStateSygnalizeChange", "{\"b\":2}");
                // Each call merges its keys into one stored object, so the later call keeps "a"
                // and adds "b".
                Assert.Equal("{\"a\":1,\"b\":2}", Driver.Js("MainCoreControllerEx", "GetStateSygnalizeChange"));
            }

            using (new App(data))
            {
                var state = App.State();
                Assert.Equal(5L, state["audioLevelConf"]);
                // 7.5 was stored, and after the restart it reads back as 8.
                Assert.Equal(8L, state["audioTimeProgramConf"]);
                Assert.Equal(true, state["szumOnOffConf"]);
                Assert.Equal("a.mp3", state["alarmMelodiaTypeConf"]);
                // The connection flag reads false after the restart, since no device is reachable.
                Assert.Equal(false, state["isConnectedToDeviceState"]);

                Driver.Js("MainCoreControllerEx", "ClearConfigDefault");
                // After the reset, audioLevelConf reads 8 rather than the 5 stored, and the
                // configuration counter goes back to 0.
                Assert.Equal(8L, App.State()["audioLevelConf"]);
                Assert.Equal(0, App.Stored().configurationChangeVersionState);
            }
        }

        [Fact]
        public void BindIgnoresEmptyAndBroadcastAddressesAndKeepsTheOneGiven()
        {
            using (new App())
            {
                // None of these four addresses, whether empty, all zero, or all F in either case,
                // is stored; the binding stays null after each one.
                foreach (string mac in new[] { "", "00:00:00:00:00:00", "FF:FF:FF:FF:FF:FF", "ff:ff:ff:ff:ff:ff" })
                {
                    Driver.Js("MainCoreControllerEx", "PerformBindToDevice", mac);
                    Assert.Null(App.State("GetStateC")["deviceAddressToBindToConf"]);
                }
                Driver.Js("MainCoreControllerEx", "PerformBindToDevice", "aa:bb:cc:dd:ee:01");
                // A usable address is written to the stored configuration, not just to the live
                // state.
                Assert.Equal("aa:bb:cc:dd:ee:01", App.Stored().deviceAddressToBindToConf);
            }
        }

        [Fact]
        public void ScreenCommandsSwitchTheVersionTextAndAnswerTheFlashQueries()
        {
            using (new App())
            {
                Driver.Js("Host", "HelloIAMJavascript");
                // Each command swaps the screen, and the version label shows only on the switch
                // view.
                App.Until(() => Driver.Screen().Contains("Version 1.0.0P"), 8);
                App.Cmd("openDeviceControl");
                App.Until(() => !Driver.Screen().Contains("version_text"));
                App.Cmd("openSwitchView");
                App.Until(() => Driver.Screen().Contains("version_text"));
                App.Cmd("showPViewFlash");
                App.Until(() => !Driver.Screen().Contains("version_text"));

                // The two flash queries answer with their own keys in the command reply.
                Assert.True(App.Cmd("flashGetStateFlag").ContainsKey("flashStateFlag"));
                Assert.True(App.Cmd("flashGetInfoListData").ContainsKey("flashInfoListData"));

                App.Cmd("openDevicePair");
                // Pair mode turns on the toast's pair flag and turns off the scan manager's
                // dialogs; closing the pair screen reverses both and also disables the toast.
                Assert.True(SolnoNex.CustomToast.BluetoothAndLocalizationToast.PairMode);
                Assert.False(ElleVex.Bluetooth.Manager.ScanBleManager.ShowDialogs);
                App.Cmd("onPairClosed");
                Assert.False(SolnoNex.CustomToast.BluetoothAndLocalizationToast.PairMode);
                Assert.False(SolnoNex.CustomToast.BluetoothAndLocalizationToast.Enable);
                Assert.True(ElleVex.Bluetooth.Manager.ScanBleManager.ShowDialogs);
            }
        }

        [Fact]
        public void BannerShowsTheSwitchedOffRadioAndItsButtonsAct()
        {
            using (new App())
            {
                App.Cmd("openDevicePair");
                Driver.Bluetooth(false);
                // The Bluetooth banner shows only once pair mode is open and the radio is off.
                App.Until(() => Driver.Screen().Contains("bluetoothCard"));
                Driver.Click("bluetoothButton");
                App.Until(() => !Driver.Screen().Contains("bluetoothCard"));
                // The banner's button turns the adapter back on, which hides the card.
                Assert.True(Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled);

                Driver.Location(false);
                App.Until(() => Driver.Screen().Contains("localizationCard"));
                // Each resume makes the banner again; one tap still does one thing.
                for (int i = 0; i < 3; i++)
                {
                    Driver.Home();
                    Driver.Resume();
                    App.Wait("task", t => t == "back in the foreground");
                    // Events are cleared on each pass, so the next wait needs a new return to the
                    // foreground, and the intent counts below see only later events.
                    Phone.ClearEvents();
                }
                App.Until(() => Driver.Screen().Contains("localizationCard"));
                Driver.Click("localizationButton");
                // An empty action run on the UI thread gives the click's work time to finish
                // before the events are counted.
                Phone.OnUi(() => { });
                // After three resumes there must still be exactly one settings intent from one
                // tap.
                Assert.Single(Phone.Events(), e => e.Kind == "intent" && e.Text == "android.settings.LOCATION_SOURCE_SETTINGS");
                Driver.Back();
                App.Until(() => Driver.Screen().Contains("localizationCard"));
                Driver.Click("infoButton");
                Phone.OnUi(() => { });
                Assert.Single(Phone.Events(), e => e.Kind == "intent" && e.Text.StartsWith("android.intent.action.VIEW https://"));
                // With location back on, leaving the browser closes the whole banner.
                Driver.Location(true);
                Driver.Back();
                App.Until(() => !Driver.Screen().Contains("toastWrapper"));
            }
        }

        [Fact]
        public void PermissionBannersShowWhatIsMissing()
        {
            using (new App())
            {
                // With fine location denied, a scan request brings up the dialog with its
                // permission button.
                Driver.Deny("ACCESS_FINE_LOCATION");
                Driver.Js("MainCoreControllerEx", "PerformDevicesScan", "true");
                App.Until(() => Driver.Screen().Contains("noPermissionCameraDialog"));
                Assert.Contains("permissionButton", Driver.Screen());
                Driver.Click("moreButton");
                Assert.NotNull(App.Wait("intent", t => t.StartsWith("android.intent.action.VIEW https://")));
                Driver.Grant("ACCESS_FINE_LOCATION");
                Driver.Back();
                App.Until(() => !Driver.Screen().Contains("noPermissionCameraDialog"));

                // With only the camera denied, the gallery shows the camera section but not the
                // storage section.
                Driver.Deny("CAMERA");
                App.Cmd("openCameraGallery");
                App.Until(() => Driver.Screen().Contains("camera_permission_section"));
                Assert.DoesNotContain("storage_permission_section", Driver.Screen());
                Driver.Click("closeButton");
                App.Until(() => !Driver.Screen().Contains("noPermissionLocalizationDialog"));
            }
        }
    }
}
