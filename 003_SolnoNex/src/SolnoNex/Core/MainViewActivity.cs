#region Using Directives

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Firebase.Analytics;
using BrivoMex.Lib;
using Java.Interop;
using Newtonsoft.Json;
using SolnoNex.CustomView;
using SolnoNex.Dialog;
using SolnoNex.Dialog.Implementation;
using ElleVex.Bluetooth.Manager;
using ElleVex.Flash;
using LandeTro.version;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace SolnoNex.Core
{
	[IntentFilter(new[] {Intent.ActionMain}, Categories = new[] {Intent.CategoryLauncher})]
	[Activity(Label = "@string/AppTittleLabel", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
		Theme = "@style/MyAppLightFullScreenThemeStart", ConfigurationChanges =
		ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation =
		ScreenOrientation.Portrait, Icon = "@mipmap/ic_launcher")]
	[IntentFilter(new[] {Intent.ActionMain, Intent.ActionView}, Categories = new[]
	{
		Intent.CategoryLauncher, Intent.CategoryDefault,  Intent.CategoryBrowsable,
	}, DataScheme = "app", DataHost = "com.lantevex.update")]
	public class MainViewActivity : Activity
    {
        // Receives the page's answer to "onBackButtonTap" and decides whether the back press
        // leaves the app.
        public class MyValueBackButtonTapCallback : Java.Lang.Object, IValueCallback
        {
            private Activity activity;
            public MyValueBackButtonTapCallback(Activity activity)
            {
                this.activity = activity;
            }
            public void OnReceiveValue(Java.Lang.Object value)
            {
                // The result is the JSON text of the page's return value, so "null" means the page
                // returned nothing. Any other result sets the flag and re-enters OnBackPressed,
                // where the set flag makes OnActivityBackButtonHandled return false and the task
                // moves to the back.
                if (!value.ToString().Equals("null"))
                {
                    Current.BackButtonTapFlag = true;
                    activity.OnBackPressed();
                }
                else
                {
                    Current.BackButtonTapFlag = false;
                }
            }
        }

        public class HybrydMainCoreControllerExGUICallback : MainCoreControllerExGUICallback
        {
            public MainViewActivity activity = null;
            public HybrydMainCoreControllerExGUICallback(MainViewActivity activity)
            {
                this.activity = activity;
            }
            public override void SendMessageToGUIWebviewJavascript(string fname, string cmd, object param)
            {
                activity.SendMessageToGUIWebviewJavascript(fname, cmd, param, false);
            }
            public override bool IsAppBackground()
            {
                return Utilities.IsApplicationOnBackground();
            }
        }

        public class HybridWebChromeClient : WebChromeClient
        {
            #pragma warning disable CS0108, CS1591
            public HybridWebChromeClient() : base()
            {
            }
        }

        public class HybridWebViewClient : WebViewClient
        {
            public HybridWebViewClient() : base()
            {
            }
        }

        // Methods marked JavascriptInterface are called by the page on a WebView background
        // thread, not the UI thread.
        public class MyJSInterface : Java.Lang.Object
        {
            public MainViewActivity activity = null;
            public MyJSInterface(MainViewActivity activity)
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
                // Returns "language,script", for example "en," when the script is empty. Before
                // API 21 the script part is always empty.
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
                {
                    return activity.Resources.Configuration.Locale.Language + "," + activity.Resources.Configuration.Locale.Script;
                }
                else
                {
                    return activity.Resources.Configuration.Locale.Language + ",";
                }
            }
            [Export]
            [JavascriptInterface]
            public string PerformCmdState(string snewState)
            {
                return activity.PerformCmdState(snewState);
            }
        }

        public class Utilities : Application
        {
            /// <summary>
            /// Counts activities between OnStart and OnStop. Zero is treated as the app being in
            /// the background. OnCreate resets the count when the process starts.
            /// </summary>
            static int stateCounter = 0;
            public override void OnCreate()
            {
                stateCounter = 0;
            }
            public static bool IsApplicationOnBackground()
            {
                return stateCounter == 0;
            }
            public static void ActivityStarted()
            {
                stateCounter++;
            }
            public static void ActivityStopped()
            {
                stateCounter--;
            }
        }

        [BroadcastReceiver(Enabled = true)]
        public class BluetoothBroadcastReceiver : BroadcastReceiver
        {
            /// <summary>
            /// Starts at -1 so that the first broadcast always updates the toast. A missing extra
            /// reads as int.MinValue.
            /// </summary>
            int lastStatus = -1;
            public override void OnReceive(Context context, Intent intent)
            {
                if (intent != null)
                {
                    // Android raises this action when the Bluetooth adapter turns on or off.
                    if (intent.Action == "android.bluetooth.adapter.action.STATE_CHANGED")
                    {
                        var state = intent.GetIntExtra("android.bluetooth.adapter.extra.STATE", int.MinValue);
                        if (state != lastStatus)
                        {
                            CustomToast.BluetoothAndLocalizationToast.ActualizeBluetoothStatus();
                            lastStatus = state;
                        }
                    }
                }
            }
        }

        [BroadcastReceiver(Enabled = true)]
        public class GpsBroadcastReceiver : BroadcastReceiver
        {
            bool lastStatus = false;
            int count = 0;
            public override void OnReceive(Context context, Intent intent)
            {
                var state = BluetoothLEManager.IsLocalizationForBLEEnabled();
                // count == 0 forces an update on the first broadcast even when the state matches
                // the initial false.
                if ((lastStatus != state) || (count == 0))
                {
                    CustomToast.BluetoothAndLocalizationToast.ActualizeLocalizationStatus();
                    lastStatus = state;
                    count++;
                }
            }
        }

        public BluetoothBroadcastReceiver BluetoothReceiver { get; set; } = null;
        public static GpsBroadcastReceiver GpsReceiver { get; set; } = null;
        #region Private Members

        private NoPermissionDialog _noLocalizationPermissionDialog;

        public NoPermissionDialog NoLocalizationPermissionDialog
        {
            get
            {
                return _noLocalizationPermissionDialog;
            }
            set
            {
                _noLocalizationPermissionDialog = value;
            }
        }

        private NoPermissionDialog _noCameraStoragePermissionDialog;


        public NoPermissionDialog NoCameraStoragePermissionDialog
        {
            get
            {
                return _noCameraStoragePermissionDialog;
            }
            set
            {
                _noCameraStoragePermissionDialog = value;
            }
        }

        // Static and volatile because other classes and background tasks read it. Each assignment
        // notifies PropertyChangedInterface, including the null assignment on destroy.
        private static volatile MainViewActivity _current = null;
        public static MainViewActivity Current
        {
            get
            {
                return _current;
            }

            private set
            {
                _current = value;
                if (PropertyChangedInterface != null)
                {
                    PropertyChangedInterface.OnPropertyChanged();
                }
            }
        }

        public static PropertyChanged PropertyChangedInterface { set; get; }

        protected volatile bool ReadyJavascriptGUI = false;
        protected volatile bool PermissionLsGrandedAllOk = false;
        private volatile SharedPreferencesManager sharedPreferencesManager;
        public static string log_content = "Error log";
        public static string log_clear_continue = "Clear and Continue";
        public static string log_cleared = "Log cleared!";
        public static string log_continue = "Continue";
        public static string log_continue2 = "Continue!";
        public static string access_granted = "Access granted! Restart application!";
        public static string access_denied = "Access denied! Close application!";

        #endregion

        #region Lifecycle Update

        public bool BackButtonTapFlag { get; set; } = false;

        volatile bool taskWorking = true;
        volatile bool webViewLoaded = false;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Swaps the start theme declared on the activity for the normal one before the content
            // view is set.
            SetTheme(Resource.Style.MyAppLightFullScreenTheme);
            FirebaseAnalyticsHelper.Init(this);
            OnActivityInit();

            // The page stays transparent for at least 5 s. Whichever finishes last, this timer or
            // OnWebViewJavascriptReady, reveals the WebView and fills the version text. That is
            // why each one checks the other's flag.
            Task.Run(async () => {
                await Task.Delay(5000);
                taskWorking = false;

                if (webViewLoaded)
                {
                    var webView = FindViewById<WebView>(Resource.Id.webView1);
                    if (webView != null)
                    {
                        RunOnUiThread(() => {
                            SetMainContainerBackground();
                            webView.Alpha = 1.0f;
                            var versionName = Application.Context.ApplicationContext.
                                    PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionName;
                            FindViewById<TextView>(Resource.Id.version_text).Text = GetString(Resource.String.app_version) + " " + versionName + VersionUtil.GetCurrentVersion(Application.Context.ApplicationContext.PackageName);
                        });
                    }
                }
            });

            CheckIntent(Intent);
        }

        // Safe to call from any thread, because the change is posted to the UI thread.
        public void HideVersion(bool hide)
        {
            RunOnUiThread(() =>
            {
                FindViewById<TextView>(Resource.Id.version_text).Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        private void SetMainContainerBackground()
        {
            FindViewById<FullscreenRelativeLayout>(Resource.Id.mainContainer).SetBackgroundColor(Color.Black);
        }

        protected override void OnStart()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Activity onStart");
            }
            base.OnStart();
            Utilities.ActivityStarted();
            OnActivityStart();
        }

        protected override void OnResume()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Activity onResume");
            }
            base.OnResume();
            OnActivityResume();

            if (_noCameraStoragePermissionDialog != null)
            {
                _noCameraStoragePermissionDialog.OnResume();
            }
            if (_noLocalizationPermissionDialog != null)
            {
                _noLocalizationPermissionDialog.OnResume();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckIntent(intent);
        }

        private void CheckIntent(Intent intent)
        {
            if (intent != null)
            {
                if (Intent.ActionView.Equals(intent.Action))
                {
                    FirebaseAnalyticsHelper.LogFlashEvent(FlashEvent.UserOpenUri, MainCoreControllerEx.Current?.GetDeviceMac());
                    // The version query parameter may be null when the link lacks it or has no
                    // data.
                    string version = intent.Data?.GetQueryParameter(FlashHelper.VERSION);
                    PerformFlashAction(version);
                }
            }
        }

        private void PerformFlashAction(string version)
        {
            Action flashAction = () =>
            {
                var flashReady = FlashHelper.CheckDataAndStartFlash(version);
                // A flash starts only when the data is ready and flashing is enabled. Ready data
                // with flashing enabled shows "fetched". Disabled shows a message and logs
                // CantPerform. Enabled but not ready does nothing.
                if (flashReady && FlashHelper.FlashEnabled)
                {
                    ShowFlashDialog(Resource.String.flash_fetched);
                    MainCoreControllerEx.Current.OnDeviceFlash();
                }
                else if (!FlashHelper.FlashEnabled)
                {
                    ShowFlashDialog(Resource.String.flash_disabled);
                    FirebaseAnalyticsHelper.LogFlashEvent(FlashEvent.FlashDisabled, MainCoreControllerEx.Current?.GetDeviceMac());
                }
            };

            // Runs flashAction directly, or through the second callback after remote config is
            // fetched, so that FlashEnabled reflects the fetched value.
            FlashHelper.CheckFlashEnabled(flashAction, () =>
            {
                FirebaseAnalyticsHelper.GetRemoteConfig(flashAction);
            });
        }

        public void ShowFlashDialog(int textRes)
        {
            CustomToast.ToastMaker.MakeFlashToast(this, textRes);
        }

        protected override void OnPause()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Activity onPause");
            }

            base.OnPause();
            OnActivityPause();
        }

        protected override void OnStop()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Activity onStop");
            }
            base.OnStop();

            Utilities.ActivityStopped();
            OnActivityStop();
        }

        protected override void OnDestroy()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Activity onDestroy");
            }
            OnActivityDestroy();
            base.OnDestroy();
        }

        // When the page does not take the press, the task is sent to the back and the activity is
        // not finished, so the Bluetooth state survives.
        public override void OnBackPressed()
        {
            if (!OnActivityBackButtonHandled())
            {
                BackButtonTapFlag = false;
                MoveTaskToBack(false);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Code 0 matches the request made in RequestPermissionsToGrant.
            if (requestCode == 0)
            {
                if (MainServicesActivity.CheckPermissionIsGranted(this))
                {
                    PermissionLsGrandedAllOk = MainServicesActivity.CheckPermissionIsGranted(this);
                    if (PermissionLsGrandedAllOk)
                    {
                        if (_noLocalizationPermissionDialog != null)
                        {
                            _noLocalizationPermissionDialog.Hide();
                            _noLocalizationPermissionDialog = null;
                        }
                    }
                    // Re-runs the resume logic so that the scan and receivers start now that
                    // access is granted.
                    OnActivityResume();
                    if (PermissionInterface != null)
                    {
                        PermissionInterface.OnPermissionGranted(PermissionLsGrandedAllOk);
                    }
                }
                else
                {
                    if (_noLocalizationPermissionDialog == null)
                    {
                        _noLocalizationPermissionDialog = new NoPermissionDialog(NoPermissionDialogType.Localization);
                    }

                    // After the user picks "don't ask again", the rationale check returns false.
                    // The dialog must then send the user to the system settings, because the
                    // system will no longer show the request.
                    if (!ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation) || !ShouldShowRequestPermissionRationale(Manifest.Permission.AccessCoarseLocation))
                    {
                        _noLocalizationPermissionDialog.ShouldGoToOptionsScreen = true;
                    }

                    _noLocalizationPermissionDialog.Enabled = true;
                    _noLocalizationPermissionDialog.Show();
                }
            }
            else if(requestCode == PhotoManager.CAMERA_REQUEST_PERMISSION_CODE)
            {
                PhotoManager.OnRequestPermissionsResult(this);
            }
        }

        public void RequestPermissionsToGrant()
        {
            RunOnUiThread(() =>
            {
                // Runtime permissions exist only from API 23. On older versions the code only
                // shows the denied message.
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                {
                    bool granted = true;

                    foreach (var perm in MainServicesActivity.GetPermissionListToGrand())
                    {
                        if (this.CheckSelfPermission(perm) != Permission.Granted)
                        {
                            granted = false;
                        }
                    }

                    if (!granted)
                    {
                        // Asks for the whole list even if only some entries are missing.
                        RequestPermissions(MainServicesActivity.GetPermissionListToGrand(), 0);
                    }
                }
                else
                {
                    CustomToast.ToastMaker.MakeCustomLayoutToast(this, access_denied, ToastLength.Long);
                }
            });
        }

        #endregion

        // Finishes any earlier instance first, so that Current always refers to one live activity.
        public void OnActivityInit()
        {
            try
            {
                if (Current != null)
                {
                    Current.Finish();
                }
            }
            catch (Exception ex)
            {
                if (ScanBleManager.Log != null)
                {
                    ScanBleManager.Log.WriteError("Exception e: " + ex.Message);
                }
            }

            Current = this;

            sharedPreferencesManager = new SharedPreferencesManager(this);
            // The run count only grows while the day flag is unset.
            if (!sharedPreferencesManager.GetDayFlagFromPreferences())
            {
                sharedPreferencesManager.AddRunCountToSharedPreferences();
            }

            SetContentView(Resource.Layout.layout_main);

            // Both dialogs exist from the start, so OnResume can forward to them.
            _noLocalizationPermissionDialog = new NoPermissionDialog(NoPermissionDialogType.Localization);
            _noCameraStoragePermissionDialog = new NoPermissionDialog(NoPermissionDialogType.CameraStorage);

            // The GUI is initialised whether or not permissions are granted. Lifecycle messages to
            // the page are then gated on this flag.
            PermissionLsGrandedAllOk = MainServicesActivity.CheckPermissionIsGranted(this);
            InitializeGUIAfterPermissionGranted();
        }

        public void InitializeGUIAfterPermissionGranted()
        {
            MainCoreControllerEx.Current.InitGUI(this, new HybrydMainCoreControllerExGUICallback(this));
            MainServicesActivity.StartServiceOnceGUICreateRequest(this);
            OnInitWebView();
        }

        public void OnActivityStart()
        {
            if (PermissionLsGrandedAllOk)
            {
                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onStart", null, false);
                MainCoreControllerEx.Current.OnGUIStart(this);
            }
        }

        public void OnActivityResume()
        {
            if (CustomToast.BluetoothAndLocalizationToast.Activity == null)
            {
                CustomToast.BluetoothAndLocalizationToast.Activity = Current;
            }

            // Refreshes remote config on each resume while flashing is enabled.
            if (FlashHelper.CheckFlashEnabled())
            {
                FirebaseAnalyticsHelper.GetRemoteConfig(null);
            }
            CustomToast.BluetoothAndLocalizationToast.MakeToast();
            AlarmViewActivity.CancelConfigChangeNotification(this);
            PermissionLsGrandedAllOk = MainServicesActivity.CheckPermissionIsGranted(this);

            if (PermissionLsGrandedAllOk)
            {
                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onResume", null, false);
                MainCoreControllerEx.Current.OnGUIResume(this);
            }

            // Registered on every resume and unregistered on every pause, so each resume creates
            // fresh receiver instances.
            RegisterReceivers();
            
            if (MainServicesActivity.CheckPermissionIsGranted(this))
            {
                if (PermissionInterface != null)
                {
                    PermissionInterface.OnPermissionGranted(true);
                }
            }

            // Before API 23, location access is granted at install. From API 23 on, both fine and
            // coarse location must be granted before scanning.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M
                || (Current.CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted 
                && Current.CheckSelfPermission(Manifest.Permission.AccessCoarseLocation) == Permission.Granted))
            {
                MainCoreControllerEx.Current.StartScan();
            }
        }

        private void RegisterReceivers()
        {
            // A resume run again before a pause (after a permission result) replaces the
            // receivers instead of leaving the first ones registered.
            if (BluetoothReceiver != null)
            {
                UnregisterReceivers();
            }
            BluetoothReceiver = new BluetoothBroadcastReceiver();
            Current.RegisterReceiver(BluetoothReceiver, new IntentFilter("android.bluetooth.adapter.action.STATE_CHANGED"));

            // The GPS receiver is only used from API 27. Unregistering checks the same condition
            // so that the two calls stay paired.
            if ((int)Build.VERSION.SdkInt > 26)
            {
                GpsReceiver = new GpsBroadcastReceiver();
                Current.RegisterReceiver(GpsReceiver, new IntentFilter("android.location.PROVIDERS_CHANGED"));
            }
        }

        public void OnActivityPause()
        {
            if (PermissionLsGrandedAllOk)
            {
                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onPause", null, false);
                MainCoreControllerEx.Current.OnGUIPause(this);
            }

            UnregisterReceivers();
        }

        private void UnregisterReceivers()
        {
            if (BluetoothReceiver != null)
            {
                UnregisterReceiver(BluetoothReceiver);
                BluetoothReceiver = null;
            }

            if ((int)Build.VERSION.SdkInt > 26)
            {
                UnregisterReceiver(GpsReceiver);
            }
        }

        public void OnActivityStop()
        {
            if (PermissionLsGrandedAllOk)
            {
                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onStop", null, false);
                MainCoreControllerEx.Current.OnGUIStop(this);
            }
        }

        // Frees the WebView when the window goes away. Failures are ignored because the view may
        // already be torn down.
        public override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            try
            {
                WebView webview = FindViewById<WebView>(Resource.Id.webView1);
                if (webview != null)
                {
                    webview.RemoveAllViews();
                    webview.Destroy();
                }
            }
            catch (Exception)
            {

            }
        }

        public void OnActivityDestroy()
        {
            // Sent before DestroyGUI so that the page still gets the event while the controller
            // holds it.
            SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onDestroy", null, false);
            MainCoreControllerEx.Current.DestroyGUI(this);
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("onActivityDestroy");
            }

            // When the service stop reports true, the whole process is killed. Anything after that
            // point does not run.
            if (MainServicesActivity.StopServiceOnceGUIDestroyRequest(this))
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
            // A newer instance has already made itself current and finished this one.
            if (Current == this)
            {
                Current = null;
            }
        }

        public bool OnActivityBackButtonHandled()
        {
            // The flag breaks the loop with MyValueBackButtonTapCallback. The first press asks the
            // page, and the re-entered press with the flag set falls through to MoveTaskToBack.
            if (PermissionLsGrandedAllOk && !BackButtonTapFlag)
            {
                SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onBackButtonTap", null, new MyValueBackButtonTapCallback(this), false);

                if (CustomToast.BluetoothAndLocalizationToast.PairMode)
                {
                    CustomToast.BluetoothAndLocalizationToast.PairMode = false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnInitWebView()
        {
            WebView webview = this.FindViewById<WebView>(Resource.Id.webView1);
            DisplayMetrics metrics = Resources.DisplayMetrics;
            // Screens shorter than 1280 px always round the scale down. Taller screens are only
            // rescaled up to API 27, and newer ones keep the default scale.
            if (metrics.HeightPixels < 1280)
            {
                // Due to the inconsistency of display values, WEBVIEW does not have the correct data in SetInitialScale,
                // So you need to reset it for devices with the appropriate criteria
                int currentWidth = (int)(metrics.WidthPixels / Resources.DisplayMetrics.Density);
                // Floor of physical over density-independent width, where currentWidth is already
                // truncated. For example, 480 px at density 1.5 gives 320 dp, 1.5 floors to 1, and
                // the scale is 100. At 720 px and density 2.0 the scale is 200.
                int scale = (int)System.Math.Floor((double)metrics.WidthPixels / (currentWidth * 1.0));
                webview.SetInitialScale((int)(scale * 100.0));
            }
            else if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.OMr1)
            {
                int currentWidth = (int)(metrics.WidthPixels / Resources.DisplayMetrics.Density);
                // Same ratio rounded up, so 480 px at density 1.5 gives 200 here instead of 100.
                int scale = (int)System.Math.Ceiling((double)metrics.WidthPixels / (currentWidth * 1.0));
                webview.SetInitialScale((int)(scale * 100.0));
            }

            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
            {
                webview.SetLayerType(LayerType.Hardware, null);
            }
            else
            {
                webview.SetLayerType(LayerType.Software, null);
            }

            webview.Settings.JavaScriptEnabled = true;
            webview.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webview.SetWebChromeClient(new HybridWebChromeClient());
            webview.SetWebViewClient(new HybridWebViewClient());
            // Pages reach these methods as window.Host, so the name must match the page script.
            webview.AddJavascriptInterface(new MyJSInterface(this), "Host");

#if DEBUG
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
            {
                // Chrome developer console debugging, in debug builds only
                WebView.SetWebContentsDebuggingEnabled(true);
            }
#endif

            MainCoreControllerEx.Current.RegisterWebViewGUI(webview);

            string content = null;
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop)
            {
                content = ToolsHelper.ReadStreamToString(Assets.Open("view-main-r.html"));
            }
            else
            {
                content = ToolsHelper.ReadStreamToString(Assets.Open("view-main-r.html"));
            }
            string lang = this.GetString(Resource.String.file_langtpljscss);
            // Fills the placeholders in the template before loading. The resource gives the
            // language asset name, and "tplostype" becomes "android".
            content = content.Replace("langtpljscss", lang);

            content = content.Replace("tplostype", "android");
            // With the asset base URL, relative script and style paths in the page resolve to
            // files under assets.
            webview.LoadDataWithBaseURL("file:///android_asset/", content, "text/html", "UTF-8", null);
        }
        public void OnWebViewJavascriptReady()
        {
            RunOnUiThread(() =>
            {
                var webview = FindViewById<WebView>(Resource.Id.webView1);
                webview.Visibility = ViewStates.Visible;

                Task.Run(() =>
                {
                    // Waits 1 s after the page reports itself before messages are allowed to flow
                    // to it.
                    Thread.Sleep(1000);
                    RunOnUiThread(() =>
                    {
                        // Until this flag is set, the two SendMessageToGUIWebviewJavascript
                        // overloads without a callback silently drop messages unless rquireGUI is
                        // true.
                        ReadyJavascriptGUI = true;
                        SendMessageToGUIWebviewJavascript("HostDataMessageQEx", "onReady", null, false);
                        MainCoreControllerEx.Current.OnGUIReady(this);

                        // If the 5 s timer is still running, the reveal is left to that timer.
                        if(!taskWorking)
                        {
                            webview.Alpha = 1.0f;
                            var versionName = Application.Context.ApplicationContext.
                                    PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionName;
                            FindViewById<TextView>(Resource.Id.version_text).Text = GetString(Resource.String.app_version) + " " + versionName + VersionUtil.GetCurrentVersion(Application.Context.ApplicationContext.PackageName);
                            SetMainContainerBackground();
                        }

                        // Set only after the GUI is ready, so the timer's check at this point
                        // means the page has already loaded.
                        webViewLoaded = true;
                    });
                });
            });
        }

        public static void OpenCamera() 
        {
            PhotoManager.StartCamera(Current);
        }

        // Camera and photo results are handled by PhotoManager for the current activity.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            PhotoManager.OnActivityResult(Current, requestCode, resultCode, data);
        }

        // Takes a JSON object from the page and returns a JSON object. For example, {"cmd":"test"}
        // gives {"executeTimeStamp":<now>,"result":"test"}, and any other cmd gives only the
        // timestamp. Input without a "cmd" key throws KeyNotFoundException.
        public string PerformCmdState(string snewState)
        {
            var objState = JsonConvert.DeserializeObject<Dictionary<string, object>>(snewState);
            var state = new Dictionary<string, object>();
            state["executeTimeStamp"] = DateTime.Now;
            var cmd = objState["cmd"].ToString();
            if (cmd == "test")
            {
                state["result"] = "test";
            }
            var currentState = JsonConvert.SerializeObject(state);
            return currentState;
        }
        public void ConsoleWriteLog(string msg)
        {
            Console.WriteLine("MainViewActivity: " + msg);
        }

        public void SendMessageToGUIWebviewJavascript(string cmd, object param, bool rquireGUI)
        {
            if (ReadyJavascriptGUI)
            {
                RunOnUiThread(() =>
                {
                    WebView webview = FindViewById<WebView>(Resource.Id.webView1);
                    var strParams = (param == null) ? "null" : JsonConvert.SerializeObject(param);
                    // For example, cmd "onStart" with a null param builds
                    // HostDataMessageQEx("onStart",null). A non-null param is inserted as JSON.
                    var javaScriptString = string.Format("HostDataMessageQEx(\"{0}\",{1})", cmd, strParams);
                    webview.EvaluateJavascript(javaScriptString, null);
                });
            }
            else if (rquireGUI)
            {
                throw new InvalidOperationException("MainViewActivity: WebView not ready");
            }
        }
        public void SendMessageToGUIWebviewJavascript(string fname, string cmd, object param, bool rquireGUI)
        {
            if (ReadyJavascriptGUI)
            {
                RunOnUiThread(() =>
                {
                    WebView webview = FindViewById<WebView>(Resource.Id.webView1);
                    var strParams = (param == null) ? "null" : JsonConvert.SerializeObject(param);
                    // Same as the overload above, but the function name is chosen by the caller.
                    var javaScriptString = string.Format("{0}(\"{1}\",{2})", fname, cmd, strParams);
                    webview.EvaluateJavascript(javaScriptString, null);
                });
            }
            else if (rquireGUI)
            {
                throw new InvalidOperationException("MainViewActivity: WebView not ready");
            }
        }
        // Always calls HostDataMessageQEx and ignores fname and rquireGUI. It skips the ready
        // check and the UI thread switch, so it must be called on the UI thread.
        public void SendMessageToGUIWebviewJavascript(string fname, string cmd, object param, IValueCallback valueCallback, bool rquireGUI)
        {
            WebView webview = FindViewById<WebView>(Resource.Id.webView1);
            var strParams = (param == null) ? "null" : JsonConvert.SerializeObject(param);
            var javaScriptString = string.Format("HostDataMessageQEx(\"{0}\",{1})", cmd, strParams);
            webview.EvaluateJavascript(javaScriptString, valueCallback);
        }

        public IPermissionGranted PermissionInterface { get; set; } = null;

        public interface IPermissionGranted
        {
            void OnPermissionGranted(bool granted);
        } 

        public interface PropertyChanged
        {
            void OnPropertyChanged();
        }
    }
}
