/*
 * Shows a full-screen alarm over the lock screen with sound, optional vibration and an HTML page
 * in a WebView. Static ShowSelf methods store the alarm mode and configuration in static fields,
 * start the activity as a new task and post a notification unless testing; the close paths cancel
 * that notification and clear the active flag. Lifecycle events reach the page's
 * HostDataMessageQEx function only after the page has called back through the Host bridge. Resume
 * starts the sound, and a touch or key press after its first second stops it; accepting from the
 * page reports to MainCoreControllerEx and opens MainViewActivity if needed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;
using AndroidX.AppCompat.App;
using Android.Webkit;
using BrivoMex.Lib;
using System.Collections.Generic;
using Android.Graphics;
using Newtonsoft.Json;
using System.Resources;
using Android.Media;
using Java.Interop;
using SolnoNex.Data;

namespace SolnoNex.Core
{
    [Activity(Label = "@string/AppTittleLabel", Theme = "@style/MyAppLightFullScreenThemeStart", LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class AlarmViewActivity : Activity
    {
        /// <summary>
        /// The alarm screen that currently owns the alarm state. OnActivityInit sets it, and it is
        /// cleared when that screen closes or is destroyed, so close and destroy logic act only for
        /// this screen.
        /// </summary>
        private volatile static AlarmViewActivity _current = null;
        /// <summary>
        /// Shared across screen instances, unlike ringTone and vVibrator. startPlayAlarm creates a
        /// player only while this is null, and stopPlayAlarm releases it and sets it back to null.
        /// </summary>
        private volatile static MediaPlayer mediaPlayer;
        /// <summary>
        /// Configuration passed by the last ShowSelf call; startPlayAlarm reads the melody setting
        /// and the vibration switch from it.
        /// </summary>
        private volatile static MainCoreConf _confCurent;
        /// <summary>
        /// Raised by a ShowSelf method before the screen starts and lowered by the close paths,
        /// OpenMainActivity or the current screen's destroy; while it is raised, a further call for
        /// the same mode opens nothing.
        /// </summary>
        private volatile static bool _activityActive = false;
        /// <summary>
        /// When true, the alarm posts no notification and OpenMainActivity does not report
        /// acceptance to the controller.
        /// </summary>
        private volatile static bool _testPlay = false;
        /// <summary>
        /// Id of the alarm notification, cancelled by every path that ends the alarm; a test play
        /// leaves it unchanged.
        /// </summary>
        private volatile static int notificationLastID = 0;
        /// <summary>
        /// Holds idle, alarm-cry or alarm-nocomm; it decides whether a new alarm replaces the open
        /// one and is returned to the page by requestOpenMode.
        /// </summary>
        private volatile static string openMode = "idle";

        /// <summary>
        /// Set once the page calls HelloIAMJavascript; until then, messages to the page are dropped
        /// or, when required, throw.
        /// </summary>
        protected volatile bool ReadyJavascriptGUI;
        /// <summary>
        /// Time the sound last started; stopPlayAlarm ignores calls made less than one second
        /// later.
        /// </summary>
        protected DateTime lastPlayMedia = DateTime.MinValue;

        protected volatile Ringtone ringTone;
        protected volatile Vibrator vVibrator;

        /// <summary>
        /// Once set, this screen never restarts its sound, even on a later resume; a new screen
        /// instance starts with it false.
        /// </summary>
        protected volatile bool stoppedPlayByUserAction = false;

        /// <summary>
        /// Id of the configuration-change notification, kept apart from the alarm notification id.
        /// </summary>
        private volatile static int lastNotificationID = 0;

        public static AlarmViewActivity Current { get { return _current; } }
        public static int LastNotifiCationID { get { return lastNotificationID; } set { lastNotificationID = value; } }

        public static void ShowConfigChangeNotification(Context context)
        {
            LastNotifiCationID = NotificationHelper.SendNotificationWithMainViewAction(context, typeof(MainViewActivity),
                context.GetString(Resource.String.AleAppTittleLabelInterupt),
                context.GetString(Resource.String.NotificationConfigurationChange_Info));
        }
        public static void CancelConfigChangeNotification(Context context)
        {
            // Zero means no configuration-change notification has been sent, so there is nothing
            // to cancel.
            if (LastNotifiCationID != 0)
            {
                NotificationHelper.CancelNotification(context, LastNotifiCationID);
            }
        }

        public static void ShowSelfByAnyContextDeviceCryDetectedAlarmOnAndNianiaOn(MainCoreConf confCurent, bool testPlay)
        {
            // An open alarm of another kind is closed first so this one can replace it, while an
            // open alarm of the same kind is kept and nothing more happens. Closing acts only once
            // a screen has set itself as current.
            if (_activityActive && openMode != "alarm-cry") CloseSelfByAnyContextClearAlarm();

            if (!_activityActive)
            {
                openMode = "alarm-cry";
                _testPlay = testPlay;

                // The flag is raised before the activity is started, so a second call arriving
                // before the screen is created starts no second one.
                _activityActive = true;
                _confCurent = confCurent;

                Context context = Application.Context;
                Intent intent = new Intent(context, typeof(AlarmViewActivity));
                // NewTask is needed because the application context is not an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);

                // Each real alarm posts a new notification and keeps its id so the close paths can
                // cancel it.
                if (!testPlay) notificationLastID = NotificationHelper.SendNotificationNoActionEveryNew(context, typeof(AlarmViewActivity),
                        context.GetString(Resource.String.NotificationAlarmWorkTittle),
                        context.GetString(Resource.String.NotificationAlarmCry)
                    );
            }
        }

        public static void ShowSelfByAnyContextDeviceNoCommDetected(MainCoreConf confCurent, bool testPlay)
        {
            // Same replacement rule as the cry alarm: another mode is closed first and the same
            // mode is kept.
            if (_activityActive && openMode != "alarm-nocomm") CloseSelfByAnyContextClearAlarm();

            if (!_activityActive)
            {
                openMode = "alarm-nocomm";
                _testPlay = testPlay;

                _activityActive = true;
                _confCurent = confCurent;

                Context context = Application.Context;
                Intent intent = new Intent(context, typeof(AlarmViewActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);

                if (!testPlay) notificationLastID = NotificationHelper.SendNotificationNoActionEveryNew(context, typeof(AlarmViewActivity),
                        context.GetString(Resource.String.NotificationAlarmWorkTittle),
                        context.GetString(Resource.String.NotificationAlarmNoComm)
                    );
            }
        }

        public static void ShowSelfByAnyContextDeviceReturnCommDetected(MainCoreConf confCurent, bool testPlay, bool closeMainViewActivity)
        {
            // Only a no-communication alarm ends when communication returns; a cry alarm stays
            // open.
            if (_activityActive && openMode == "alarm-nocomm") CloseSelfByAnyContextClearAlarmAfterCommunicationReturn(closeMainViewActivity);
        }

        public static void CloseSelfByAnyContextClearAlarm()
        {
            // Nothing happens until a screen has registered itself in OnActivityInit; errors
            // raised while closing are swallowed.
            if (_activityActive && _current != null)
            {
                try
                {
                    NotificationHelper.CancelNotification(Application.Context, notificationLastID);

                    _activityActive = false;

                    openMode = "idle";

                    if (_current != null)
                    {
                        _current.Finish();
                        // The closed screen no longer counts as current, so neither its late
                        // OnDestroy nor the next screen's OnActivityInit clears the next alarm.
                        _current = null;
                    }
                } catch (Exception)
                {
                }
            }
        }

        public static void CloseSelfByAnyContextClearAlarmAfterCommunicationReturn(bool moveTaskToBack)
        {
            CloseSelfByAnyContextClearAlarm();

            // moveTaskToBack both enables this step and is passed on, so when it is true the main
            // screen's task goes to the background after the alarm closes.
            if(MainViewActivity.Current != null && moveTaskToBack)
            {
                try
                {
                    MainViewActivity.Current.MoveTaskToBack(moveTaskToBack);
                } catch (Exception)
                {
                }
            }
        }

        //Note that FindViewById needs to be after SetContentView
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Switches from the theme named in the Activity attribute to the full-screen theme
            // before OnActivityInit inflates the layout.
            this.SetTheme(Resource.Style.MyAppLightFullScreenTheme);

            OnActivityInit();
        }

        //Method to control changes onto activity coming to foreground
        protected override void OnStart()
        {
            base.OnStart();
            OnActivityStart();
        }

        //Method to control changes onto activity being provided with focus
        protected override void OnResume()
        {
            base.OnResume();
            OnActivityResume();
        }

        //Method to control changes onto activity going to background
        protected override void OnPause()
        {
            base.OnPause();
            OnActivityPause();
        }

        //Method to control activity leaving the screen
        protected override void OnStop()
        {
            base.OnStop();
            OnActivityStop();
        }

        protected override void OnDestroy()
        {
            OnActivityDestroy();
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // OnActivityBackButtonHandled always returns false, so after the page is notified the
            // default back handling finishes the screen and OnActivityDestroy cancels the alarm.
            if (OnActivityBackButtonHandled())
            {
                return;
            }
            base.OnBackPressed();
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Any key press counts as the user noticing the alarm and tries to stop the sound; the
            // key is still handled normally.
            OnActivityUserActionDetect();
            return base.OnKeyDown(keyCode, e);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            OnActivityUserActionDetect();
            return base.OnTouchEvent(e);
        }

        public void OnActivityInit()
        {
            // Finishes an earlier screen still registered as current before this one takes its
            // place, since only one screen can be current.
            CloseSelfByAnyContextClearAlarm();

            _current = this;

            SetContentView(Resource.Layout.WebviewMainActivity);

            // These flags let the alarm turn the screen on, appear over the lock screen and keep
            // the display awake while it shows.
            Window.AddFlags(
                Android.Views.WindowManagerFlags.KeepScreenOn |
                Android.Views.WindowManagerFlags.ShowWhenLocked |
                Android.Views.WindowManagerFlags.TurnScreenOn |
                Android.Views.WindowManagerFlags.DismissKeyguard);

            OnInitWebView();
        }

        public void OnActivityStart()
        {
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onStart", null, false);
        }

        public void OnActivityResume()
        {
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onResume", null, false);

            // Sound starts on every resume unless the user already stopped it on this screen.
            startPlayAlarm();
        }

        public void OnActivityPause()
        {
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onPause", null, false);

            // Pausing stops the sound only if it has played for at least a second; it then also
            // keeps the sound from restarting on the next resume.
            stopPlayAlarm(true, false);
        }

        public void OnActivityStop()
        {
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onStop", null, false);
        }

        public void OnActivityDestroy()
        {
            // Cancels the alarm notification when the current screen goes away by any route,
            // including when the system finishes it. A screen already closed for a newer alarm
            // leaves that alarm's notification and flag alone.
            if (_current == this)
            {
                NotificationHelper.CancelNotification(Application.Context, notificationLastID);

                _activityActive = false;
            }

            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onDestroy", null, false);

            try
            {
                FindViewById<WebView>(Resource.Id.HybridWebViewOneMain).Destroy();
            }
            catch (Exception)
            {
            }

            if (_current == this)
            {
                _current = null;
            }
        }

        public bool OnActivityBackButtonHandled()
        {
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onBackButtonTap", null, false);
            return false;
        }

        public void OnActivityUserActionDetect()
        {
            stopPlayAlarm(false, true);
        }

        public void startPlayAlarm()
        {
            if (stoppedPlayByUserAction) return;

            lastPlayMedia = DateTime.Now;

            // A null melody setting means no sound at all; vibration below is still handled.
            if (_confCurent.alarmMelodiaTypeConf != null)
            {
                // A new player or ringtone starts only when neither is playing yet, so a resume
                // after a pause that did not stop the sound keeps the one already playing.
                if (ringTone == null && mediaPlayer == null)
                {
                    // The value default picks the system notification sound; any other value is a
                    // file name under the sounds folder of the app assets.
                    if (_confCurent.alarmMelodiaTypeConf != "default")
                    {
                        mediaPlayer = new MediaPlayer();
                        try
                        {
                            // For example, a setting of x.mp3 reads sounds/x.mp3; the descriptor's
                            // offset and length locate the sound inside the app package.
                            Android.Content.Res.AssetFileDescriptor afd = _current.Assets.OpenFd("sounds/" + _confCurent.alarmMelodiaTypeConf);
                            mediaPlayer.SetDataSource(afd.FileDescriptor, afd.StartOffset, afd.Length);
                            afd.Close();

                            mediaPlayer.SetVolume(1.0f, 1.0f);

                            mediaPlayer.Prepare();
                        }
                        catch (Exception)
                        {
                            // If the asset cannot be opened or prepared, the player is dropped and
                            // the default notification sound plays instead, so the alarm still
                            // makes a sound.
                            mediaPlayer = null;
                            PlayDefaultSound();
                        }

                        if (mediaPlayer != null)
                            mediaPlayer.Prepared += (s, a) =>
                            {
                                mediaPlayer.Start();
                            };
                    } else
                    {
                        PlayDefaultSound();
                    }
                }
            }

            if (_confCurent.alarmCzyWibracjaConf)
            {
                vVibrator = (Vibrator)GetSystemService(Context.VibratorService);
                // vVibrator is kept only when the device has vibration hardware, so stopPlayAlarm
                // has something to cancel.
                if (vVibrator.HasVibrator)
                {
                    // Android reads the pattern as alternating off and on times in milliseconds:
                    // wait 100, vibrate 200, wait 300, and so on up to vibrating 1000. Repeat
                    // index 6 loops back to the 700 ms pause after the end, so vibration continues
                    // until stopPlayAlarm cancels it.
                    var pattern = new long[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
                    vVibrator.Vibrate(pattern, 6);
                }
                else vVibrator = null;
            }
        }

        public void PlayDefaultSound()
        {
            // Uses the device's default notification sound; the Ringtone is kept in ringTone so
            // stopPlayAlarm can stop it.
            var alert = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            ringTone = RingtoneManager.GetRingtone(this, alert);
            ringTone.Play();
        }

        public void stopPlayAlarm(bool pauseAcitvity, bool userActivity)
        {
            // Stops only when at least a second has passed since startPlayAlarm. Example: the
            // sound starts at 10.0 s; a touch at 10.4 s does nothing, but a touch at 11.2 s stops
            // sound and vibration for good on this screen. The flag is set whether the call came
            // from a pause or from the user.
            if (DateTime.Now - lastPlayMedia >= TimeSpan.FromMilliseconds(1000))
            {
                stoppedPlayByUserAction = true;
                if (ringTone != null)
                {
                    ringTone.Stop();
                    ringTone = null;
                }
                if (vVibrator != null)
                {
                    vVibrator.Cancel();
                    vVibrator = null;
                }
                if (mediaPlayer != null)
                {
                    try
                    {
                        // Stop is called only on a playing player, while Release runs in either
                        // case; on success the static field is cleared so the next startPlayAlarm
                        // creates a fresh player. Errors are swallowed.
                        if (mediaPlayer != null && mediaPlayer.IsPlaying)
                        {
                            mediaPlayer.Stop();
                        }
                        mediaPlayer.Release();
                        mediaPlayer = null;
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        public void OnInitWebView()
        {
            WebView webView = FindViewById<WebView>(Resource.Id.HybridWebViewOneMain);

            DisplayMetrics metrics = this.Resources.DisplayMetrics;
            // width is the screen width in density-independent units, and the zoom is the density
            // rounded up. Example: 1080 px at density 2.625 gives width 411, 1080/411 = 2.63
            // rounds up to 3, and the initial scale is 300 percent.
            int width = (int)(metrics.WidthPixels / this.Resources.DisplayMetrics.Density);
            int zoomLevel = (int)Math.Ceiling((double)metrics.WidthPixels / (width * 1f));

            webView.SetInitialScale(zoomLevel * 100);

            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.Settings.AllowFileAccess = true;
            webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.Normal);
            webView.Settings.CacheMode = CacheModes.NoCache;
            webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webView.SetLayerType(LayerType.Hardware, null);

            webView.SetWebChromeClient(new HybridWebChromeClient());
            webView.SetWebViewClient(new HybridWebViewClient());
            // The bridge object is exposed to the page as Host, through which the page signals
            // readiness, logs, asks for the language, queries the mode and accepts the alarm.
            webView.AddJavascriptInterface(new MyJSInterface(this), "Host");

            MainCoreControllerEx.Current.RegisterWebViewGUI(webView);

            string generatedWebContent = null;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                generatedWebContent = ToolsHelper.ReadStreamToString(this.Assets.Open("view-alarm-r.html"));
            else generatedWebContent = ToolsHelper.ReadStreamToString(this.Assets.Open("view-alarm-r.html"));

            string localizationJson = GetString(Resource.String.LocJScriptTplLangStringsCommon);
            // The page template contains the placeholders langtpljscss and tplostype; every
            // occurrence of the first is replaced by the localized string resource and every
            // occurrence of the second by android.
            generatedWebContent = generatedWebContent.Replace("langtpljscss", localizationJson);
            generatedWebContent = generatedWebContent.Replace("tplostype", "android");

            // Using the assets folder as the base URL lets relative paths in the page load their
            // files from the app assets.
            webView.LoadDataWithBaseURL("file:///android_asset/", generatedWebContent, "text/html", "UTF-8", null);

            webView.Touch += WebViewOnTouchEvent;
        }

        public void WebViewOnTouchEvent(object sender, View.TouchEventArgs e)
        {
            OnActivityUserActionDetect();
            // Handled stays false, so the WebView still processes the touch after the sound has
            // been stopped.
            e.Handled = false;
        }

        //JavaScript (WebViewJavaScriptInterface)
        public void OnWebViewJavascriptReady()
        {
            // The page calls this through the bridge off the UI thread, so the flag, the
            // visibility change and the onReady message are run on the UI thread; messages sent
            // before this point were dropped.
            RunOnUiThread(() => {
                ReadyJavascriptGUI = true;

                FindViewById<WebView>(Resource.Id.HybridWebViewOneMain).Visibility = ViewStates.Visible;

                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onReady", null, false);
            });
        }

        public string PerformCmdState(string snewState)
        {
            Dictionary<string, Object> newState = JsonConvert.DeserializeObject<Dictionary<string, Object>>(snewState);
            Dictionary<string, Object> resultCmd = new Dictionary<string, Object>();

            resultCmd.Add("executeTimeStamp", DateTime.Now);

            // A request without a cmd key throws KeyNotFoundException back to the bridge caller.
            // Example: {"cmd":"requestOpenMode"} during a cry alarm returns executeTimeStamp plus
            // resultOpenMode alarm-cry, and an unknown cmd returns only the timestamp.
            string cmd = newState["cmd"].ToString();

            if (cmd == "test")
            {
                resultCmd.Add("result", "test");
            }
            if (cmd == "requestOpenMode")
            {
                resultCmd.Add("resultOpenMode", openMode);
            }

            return JsonConvert.SerializeObject(resultCmd);
        }

        public void ConsoleWriteLog(string msg)
        {
            System.Console.WriteLine("AlarmViewActivity: " + msg);
        }

        public void OpenMainActivity()
        {
            // openMode is not reset here, so it still names the accepted alarm when it is passed
            // to the controller below.
            NotificationHelper.CancelNotification(Application.Context, notificationLastID);
            _activityActive = false;

            Finish();
            // As in CloseSelfByAnyContextClearAlarm, the finished screen is no longer current.
            _current = null;

            // Acceptance is reported in both branches; MainViewActivity is started as a new task
            // only when no instance is current.
            if (MainViewActivity.Current == null)
            {
                if(!_testPlay) MainCoreControllerEx.Current.PerformUserActionAcceptFromAlarmView(openMode);

                Context context = Application.Context;
                Intent intent = new Intent(context, typeof(MainViewActivity));
                intent.AddFlags(ActivityFlags.NewTask);
                context.StartActivity(intent);
            } else
            {
                if (!_testPlay) MainCoreControllerEx.Current.PerformUserActionAcceptFromAlarmView(openMode);
            }
        }

        public void SendMessageToGUIWebviewJavascript(string cmd, object param, bool rquireGUI)
        {
            if (ReadyJavascriptGUI)
            {
                RunOnUiThread(() => {
                    WebView webview = FindViewById<WebView>(Resource.Id.HybridWebViewOneMain);

                    // Example: cmd onReady with a null param produces
                    // HostDataMessageQEx("onReady",null); any other param is serialized to JSON as
                    // the second argument.
                    string sparam = param == null ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    string js = string.Format("HostDataMessageQEx(\"{0}\",{1})", cmd, sparam);
                    webview.EvaluateJavascript(js, null);
                });

                return;
            }

            // Before the page is ready, the message is lost unless rquireGUI is true, in which
            // case this throws instead; every lifecycle call in this class passes false.
            if (rquireGUI)
            {
                throw new System.InvalidOperationException("MainViewActivity: WebView not ready");
            }
        }

        /// <summary>
        /// Same as the overload above, but the page function is named by fname; every call in this
        /// class passes HostDataMessageQEx.
        /// </summary>
        public void SendMessageToGUIWebviewJavascript(string fname, string cmd, object param, bool rquireGUI)
        {
            if (ReadyJavascriptGUI)
            {
                RunOnUiThread(() => {
                    WebView webview = FindViewById<WebView>(Resource.Id.HybridWebViewOneMain);

                    string sparam = param == null ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    string js = string.Format("{0}(\"{1}\",{2})", fname, cmd, sparam);
                    webview.EvaluateJavascript(js, null);
                });

                return;
            }

            if (rquireGUI)
            {
                throw new System.InvalidOperationException("MainViewActivity: WebView not ready");
            }
        }

        public class HybridWebChromeClient : WebChromeClient
        {
            
        }

        public class HybridWebViewClient : WebViewClient
        {

        }

        /// <summary>
        /// The page calls these methods through the WebView's JavaScript bridge on a background
        /// thread, and each one forwards straight to the activity.
        /// </summary>
        public class MyJSInterface : Java.Lang.Object
        {
            public AlarmViewActivity activity;

            public MyJSInterface(AlarmViewActivity activity)
            {
                this.activity = activity;
            }

            [Export]
            [JavascriptInterface]
            public void HelloIAMJavascript()
            {
                activity.OnWebViewJavascriptReady();
            }

            [Export]
            [JavascriptInterface]
            public void ConsoleLog(string msg)
            {
                activity.ConsoleWriteLog(msg);
            }

            [Export]
            [JavascriptInterface]
            public string GetLanguageFromSystem()
            {
                // Returns the language and the script joined by a comma, for example en, for
                // English when the locale names no script.
                return activity.Resources.Configuration.Locale.Language + "," + activity.Resources.Configuration.Locale.Script;
            }

            [Export]
            [JavascriptInterface]
            public void OpenMainActivity()
            {
                activity.OpenMainActivity();
            }

            [Export]
            [JavascriptInterface]
            public string PerformCmdState(string snewState)
            {
                return activity.PerformCmdState(snewState);
            }
        }
    }
}
