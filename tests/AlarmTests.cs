using System;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void MelodyListHasTheDefaultFirstThenTheSounds()
        {
            using (new App())
            {
                Assert.Equal("[{\"id\":\"default\",\"nazwa\":\"Default\"},{\"id\":\"lullaby.mp3\",\"nazwa\":\"lullaby\"},{\"id\":\"rain.mp3\",\"nazwa\":\"rain\"},{\"id\":\"waves.mp3\",\"nazwa\":\"waves\"}]",
                    Driver.Js("MainCoreControllerEx", "GetMediaListOnDevice"));
            }
        }

        [Fact]
        public void TestAlarmPlaysTheChosenMelodyWithoutNotificationAndLeavesTheSettingsAlone()
        {
            using (new App())
            {
                Driver.Js("MainCoreControllerEx", "SetState", "{\"alarmMelodiaTypeConf\":\"rain.mp3\",\"alarmCzyWibracjaConf\":false}");
                Driver.Js("MainCoreControllerEx", "PlayTestAlarmSettings", "{\"alarmMelodiaTypeConf\":\"waves.mp3\",\"alarmMelodiaTypeNameConf\":\"waves\",\"alarmCzyWibracjaConf\":true}");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity created"));
                Assert.NotNull(App.Wait("sound", t => t == "play waves.mp3"));
                Assert.NotNull(App.Wait("vibrate", t => t.EndsWith("repeat 6")));
                Assert.Contains("\"resultOpenMode\":\"alarm-cry\"", Driver.Js("Host", "PerformCmdState", "{\"cmd\":\"requestOpenMode\"}"));

                Driver.Js("Host", "OpenMainActivity");
                Assert.NotNull(App.Wait("activity", t => t == "AlarmViewActivity destroyed"));
                App.Until(() => Phone.Foreground is SolnoNex.Core.MainViewActivity);
                Assert.DoesNotContain(Phone.Events(), e => e.Kind == "notification" && !e.Text.StartsWith("1:"));
                Assert.Equal("rain.mp3", App.Stored().alarmMelodiaTypeConf);
                Assert.Equal(0, App.Stored().stateChangeVersionState);
                Assert.Equal("{}", Driver.Js("MainCoreControllerEx", "GetStateSygnalizeChange"));
            }
        }
    }
}
