/*
 * Drives the app end to end around its alarm screen and checks what it leaves behind. Tests call
 * the app's script-facing controllers through Driver.Js, make a simulated device cry or go off and
 * on with Driver.DeviceAction, and move the app away and back with Driver.Home and Driver.Resume.
 * They then look for "activity", "sound", "vibrate" and "notification" events recorded by Phone.
 * Phone.ClearEvents is called before a step whose events must not be confused with earlier ones of
 * the same text.
 */
using System;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    public class AlarmTests
    {
        // The app bound and connected to the device, with these settings on and the noise playing.
        static App Monitoring(Soother device, string settings)
        {
            App app = DeviceTests.Bound();
            DeviceTests.Connected();
            Driver.Js("MainCoreControllerEx", "SetState", settings);
            App.Until(() => device.NoiseOn);
            DeviceTests.Connected();
            return app;
        }

        [Fact]
        public void MelodyListHasTheDefaultFirstThenTheSounds()
        {
            using (new App())
            {
                // The sounds follow "default" in ordinal name order, because the stub
                // AssetManager.List sorts the asset folder's entries that way.
                Assert.Equal("[{\"id\":\"default\",\"nazwa\":\"Default\"},{\"id\":\"lullaby.mp3\",\"nazwa\":\"lullaby\"},{\"id\":\"rain.mp3\",\"nazwa\":\"rain\"},{\"id\":\"waves.mp3\",\"nazwa\":\"waves\"}]",
                    Driver.Js("MainCoreControllerEx", "GetMediaListOnDevice"));
            }
        }

        [Fact]
        public void TestAlarmPlaysTheChosenMelodyWithoutNotificationAndLeavesTheSettingsAlone()
        {
            using (new App())
            {
                // The stored melody is rain.mp3 while the test plays waves.mp3, so the later
                // checks can tell whether the test settings leaked into storage.
                Driver.Js("MainCoreControllerEx", "SetState", "{\"alarmMelodiaTypeConf\":\"rain.mp3\",\"alarmCzyWibracjaConf\":false}");
                Driver.Js("MainCoreControllerEx", "PlayTestAlarmSettings", "{\"alarmMelodiaTypeConf\":\"waves.mp3\",\"alarmMelodiaTypeNameConf\":\"waves\",\"alarmCzyWibracjaConf\":true}");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                Assert.NotNull(App.Wait("sound", t => t == "play waves.mp3"));
                Assert.NotNull(App.Wait("vibrate", t => t.EndsWith("repeat 6")));
                Assert.Contains("\"resultOpenMode\":\"alarm-cry\"", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"requestOpenMode\"}"));
                // Away and back within its first second: the melody plays on, no second one starts.
                Driver.Home();
                Driver.Resume();
                // A second play started by the return would show up within this pause and break
                // Assert.Single below.
                System.Threading.Thread.Sleep(500);
                Assert.Single(Phone.Events(), e => e.Kind == "sound" && e.Text == "play waves.mp3");

                Driver.Js("Host", "OpenMainActivity");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity destroyed"));
                App.Until(() => Phone.Foreground is SolnoNex.Core.MainViewActivity);
                // Notification texts start with their id and a colon, so this allows only the one
                // with id 1.
                Assert.DoesNotContain(Phone.Events(), e => e.Kind == "notification" && !e.Text.StartsWith("1:"));
                Assert.Equal("rain.mp3", App.Stored().alarmMelodiaTypeConf);
                Assert.Equal(0, App.Stored().stateChangeVersionState);
                // "{}" here means the test alarm signalled no state change to the page.
                Assert.Equal("{}", Driver.Js("MainCoreControllerEx", "GetStateSygnalizeChange"));
            }
        }

        [Fact]
        public void ACryWhileMonitoringOpensTheAlarmAndAcceptingItStopsTheNoise()
        {
            Soother device = Driver.NewDevice();
            using (Monitoring(device, "{\"nianiaOnOffConf\":true,\"szumOnOffConf\":true}"))
            {
                Driver.DeviceAction("cry");
                Assert.NotNull(App.Wait("notification", t => t.EndsWith(": SolnoNex is watching - Your baby is crying")));
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                // With no melody set in these settings, the alarm sound is the system notification
                // sound.
                Assert.NotNull(App.Wait("sound", t => t == "play content://settings/system/notification"));
                Assert.NotNull(App.Wait("vibrate", t => t.EndsWith("repeat 6")));
                Assert.Contains("\"resultOpenMode\":\"alarm-cry\"", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"requestOpenMode\"}"));

                Driver.Js("Host", "OpenMainActivity");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity destroyed"));
                App.Until(() => Phone.Foreground is SolnoNex.Core.MainViewActivity);
                // Accepting the alarm switches the noise off in the app's state, which is what
                // later turns it off on the device.
                Assert.Equal(false, App.State("GetStateC")["szumOnOffConf"]);
                Assert.Contains("\"changeViewToAlarmOrNianiaView\":true", Driver.Js("MainCoreControllerEx", "GetStateSygnalizeChange"));
                // The bumped state version sends the noise off to the device.
                App.Until(() => !device.NoiseOn);

                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void AnotherCryWithinTheMinuteOpensNoSecondAlarm()
        {
            Soother device = Driver.NewDevice();
            using (Monitoring(device, "{\"alarmOnOffConf\":true,\"szumOnOffConf\":true}"))
            {
                Driver.DeviceAction("cry");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                Driver.Js("Host", "OpenMainActivity");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity destroyed"));
                // Here only the alarm is on, not the monitor: closing the alarm leaves the noise
                // on the device, unlike the previous test.
                DeviceTests.Connected();
                Assert.True(device.NoiseOn);

                // Without clearing, the Wait below would find the first alarm's "created" event
                // and pass wrongly.
                Phone.ClearEvents();
                Driver.DeviceAction("cry");
                // The short third argument bounds the wait, so the test ends soon after no second
                // alarm appears.
                Assert.Null(App.Wait("activity", t => t == "AlarmViewActivity created", 4));
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void NoAlarmWhenNeitherAlarmNorMonitorIsOn()
        {
            Soother device = Driver.NewDevice();
            using (Monitoring(device, "{\"szumOnOffConf\":true}"))
            {
                Driver.DeviceAction("cry");
                Assert.Null(App.Wait("activity", t => t == "AlarmViewActivity created", 4));
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void LosingTheDeviceInTheBackgroundRaisesTheNoContactAlarmAfterAMinuteAndItsReturnClosesIt()
        {
            Soother device = Driver.NewDevice();
            using (Monitoring(device, "{\"alarmOnOffConf\":true,\"szumOnOffConf\":true}"))
            {
                // A cry alarm is open when contact is lost: the no-contact alarm takes its place.
                Driver.DeviceAction("cry");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                // Events are cleared after the cry alarm opens, so the "created" awaited below can
                // only come from the no-contact alarm.
                Phone.ClearEvents();
                Driver.Home();
                Driver.DeviceAction("off");
                DateTime off = DateTime.Now;
                Assert.NotNull(App.Wait("notification", t => t.EndsWith(": SolnoNex is watching - No contact with the device"), 90));
                // The alarm must not come sooner than about a minute after contact is lost; the
                // wait of 90 leaves room for that minute.
                Assert.True(DateTime.Now - off >= TimeSpan.FromSeconds(59));
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                Assert.Contains("\"resultOpenMode\":\"alarm-nocomm\"", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"requestOpenMode\"}"));

                Phone.ClearEvents();
                Driver.DeviceAction("on");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity destroyed", 30));
                DeviceTests.LetGo();
            }
        }

        [Fact]
        public void ADeviceComingBackWithOtherSettingsInTheBackgroundGivesItsNoticeUntilTheAppResumes()
        {
            Soother device = Driver.NewDevice();
            using (Monitoring(device, "{\"alarmOnOffConf\":true,\"szumOnOffConf\":true}"))
            {
                Driver.Home();
                Driver.DeviceAction("off");
                System.Threading.Thread.Sleep(3000);
                Driver.DeviceAction("on");
                string text = ": SolnoNex alarm - The device settings were changed on another phone";
                Assert.NotNull(App.Wait("notification", t => t.EndsWith(text), 60));
                // FindLast takes the latest matching notice, whose id must match the cancellation
                // that follows the resume.
                System.Threading.Thread.Sleep(2000);
                Phone.Event notice = Phone.Events().FindLast(e => e.Kind == "notification" && e.Text.EndsWith(text));

                Driver.Resume();
                // The id is the text before the first colon, the same prefix the "cancelled" event
                // carries.
                string id = notice.Text.Substring(0, notice.Text.IndexOf(':'));
                Assert.NotNull(App.Wait("notification", t => t == id + ": cancelled"));
                // The returning device's settings have replaced the app's, so the noise shows as
                // off.
                Assert.Equal(false, App.State("GetStateC")["szumOnOffConf"]);
                DeviceTests.LetGo();
            }
        }
    }
}
