/*
 * Keeps one process-wide controller between an Android activity that hosts a WebView, a background
 * service and a device communication controller. The activity and the service each register
 * through their Init and Destroy calls: shared setup runs once when the first of them arrives, and
 * teardown runs only after both have left. Configuration lives in a MainCoreConf object that is
 * loaded from and saved to a JSON string in the default shared preferences. Page script reads and
 * changes it through the exported JavaScript methods, which bump version counters and push the new
 * configuration to the device controller. The service drives a periodic loop that advances device
 * communication and tells the page to refresh when the serialized state changes, while device
 * events are routed either to page messages or to alarm screens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Widget;
using Android.App;
using Java.Lang;
using Newtonsoft.Json;
using Android.Preferences;
using Android.OS;
using Android.Content.Res;
using Android.Graphics;
using Newtonsoft.Json.Linq;
using Android;
using Android.Content.PM;
using Android.Webkit;
using Java.Interop;
using Android.Views.InputMethods;
using SolnoNex.Data;
using ElleVex.Bluetooth.Manager;
using BrivoMex.Lib;
using Environment = Android.OS.Environment;

namespace SolnoNex.Core
{
    /// <summary>
    /// Controler MainCore
    /// </summary>
    public class MainCoreControllerEx : Java.Lang.Object, MainViewActivity.IPermissionGranted, MainViewActivity.PropertyChanged
    {
        /// <summary>
        /// Single instance, created by the static constructor. The shown code never reassigns it,
        /// so Current returns the same object for the life of the process.
        /// </summary>
        private static volatile MainCoreControllerEx _current;
        public static MainCoreControllerEx Current
        {
            get
            {
                    return _current;
            }
        }

        public const string LANTEVEX_GOOGLE_ADDRESS_PL = "http://play.google.com/store/apps/details?id=com.lantevex.SolnoNex";
        public const string LANTEVEX_GOOGLE_ADDRESS_EN = "http://play.google.com/store/apps/details?id=com.lantevex.world.SolnoNex";

        /// <summary>
        /// Starts as the base callback, whose send does nothing and whose background check returns
        /// true, so calls made before InitGUI or after DestroyGUI have no effect on a view. InitGUI
        /// swaps in the view's subclass.
        /// </summary>
        private volatile MainCoreControllerExGUICallback guiCallback = new MainCoreControllerExGUICallback();
        /// <summary>
        /// The base type has no members beyond a constructor, so this reference is only stored and
        /// reset.
        /// </summary>
        private volatile MainCoreControllerExServiceCallback serviceCallback = new MainCoreControllerExServiceCallback();

        /// <summary>
        /// Replaced in InitCommon and set to null in DestroyCommon. Most members call it without a
        /// null check, so they depend on InitCommon having run; OnDeviceFlash and StartScan do
        /// check for null.
        /// </summary>
        private volatile DeviceCommController deviceCommController = new DeviceCommController();

        /// <summary>
        /// Persisted as JSON under the preference key "state". Its "mainconf" entry holds the
        /// configuration serialized as a JSON string of its own, so the configuration is encoded
        /// twice inside the stored value.
        /// </summary>
        private volatile Dictionary<string, object> stateCurrent = new Dictionary<string, object>();
        /// <summary>
        /// Records that shared setup has run. The GUI and service flags below act as a two-holder
        /// count that decides when shared teardown may run.
        /// </summary>
        private volatile bool initedController = false;
        private volatile bool initedControllerGUI = false;
        private volatile bool initedControllerService = false;
        /// <summary>
        /// Ends up as the process Application.Context. Preferences, the media list, toasts and the
        /// config-change notification all go through it.
        /// </summary>
        private volatile Context applicationContext = null;
        private volatile Context applicationContextGUI = null;
        private volatile Context applicationContextService = null;
        /// <summary>
        /// Null only until ReadState runs. ProccessCurrentStateToObject then always leaves a
        /// non-null value, falling back to defaults.
        /// </summary>
        private volatile MainCoreConf confCurent = null;
        /// <summary>
        /// Last GetState and GetStateC results that the monitor loop compared against. They start
        /// empty, so the first loop after InitCommon always sends both onChange and onChangeC.
        /// </summary>
        private volatile string performStandardMonitorLoopToGUIPSState = "";
        private volatile string performStandardMonitorLoopToGUIPSStateC = "";
        /// <summary>
        /// True means the app is not on screen, which selects the longer service-loop sleep. It
        /// stays true until a lifecycle hook asks the GUI callback.
        /// </summary>
        private volatile bool backgroundModeApp = true;
        /// <summary>
        /// One-off flags shared with the page: script merges values in and reads them back, and
        /// native code sets changeViewToAlarmOrNianiaView when an alarm is accepted. These flags
        /// are not persisted.
        /// </summary>
        private volatile Dictionary<string, object> stateSygnalizeChange = new Dictionary<string, object>();

        /// <summary>
        /// Serializes ReadState and WriteState so loading and saving the preference value never
        /// interleave.
        /// </summary>
        private volatile System.Object monitorLockSync = new System.Object();

        public MainCoreControllerEx()
        {

        }

        static MainCoreControllerEx()
        {
            _current = new MainCoreControllerEx();
        }

        /// <summary>
        /// Init common
        /// </summary>
        public void InitCommon(Context currentContext)
        {
            // Builds a fresh device controller, registers this object as the activity's
            // property-change and permission handler, resets all cached state, and then loads the
            // configuration. This must follow the context assignment in InitGUI or InitService,
            // because ReadState reads preferences through applicationContext.
            deviceCommController = new DeviceCommController();

            // Set on the static hook even when no activity exists yet, so OnPropertyChanged can
            // attach the permission handler once an activity appears.
            MainViewActivity.PropertyChangedInterface = this;

            if (MainViewActivity.Current != null)
            {
                MainViewActivity.Current.PermissionInterface = this;
            }

            // Clears values left from an earlier Init/Destroy cycle before ReadState reloads them
            // from preferences.
            stateCurrent = new Dictionary<string, object>();
            confCurent = null;
            performStandardMonitorLoopToGUIPSState = "";
            performStandardMonitorLoopToGUIPSStateC = "";
            backgroundModeApp = true;

            ReadState();
        }

        /// <summary>
        /// Destroy common
        /// </summary>
        public void DestroyCommon(Context currentContext)
        {
            // Reached only from DestroyGUI or DestroyService once neither holder remains. The
            // field stays null until the next InitCommon.
            deviceCommController.Destroy();
            deviceCommController = null;
        }

        public string GetDeviceMac()
        {
            // Returns null before a configuration is loaded. It can also be null or empty when no
            // device has been bound.
            if(confCurent != null)
            {
                return confCurent.deviceAddressToBindToConf;
            }

            return null;
        }

        /// <summary>
        /// Init GUI
        /// </summary>
        public void InitGUI(Activity currentContext, MainCoreControllerExGUICallback _guiCallback)
        {
            applicationContextGUI = currentContext;
            applicationContext = currentContext.ApplicationContext;
            // This second assignment wins, so applicationContext is always the process
            // Application.Context rather than the activity's.
            applicationContext = Android.App.Application.Context;

            guiCallback = _guiCallback;

            initedControllerGUI = true;

            // The lock makes the check-and-set of initedController atomic across GUI and service
            // threads. Example: activity init, then service init. The first call sets the flag and
            // runs InitCommon; the second sees true and only stores its context and callback.
            lock (this)
            {
                if (initedController == false)
                {
                    initedController = true;
                    InitCommon(currentContext);
                }
            }
        }

        /// <summary>
        /// Init service
        /// </summary>
        public void InitService(Service currentContext, MainCoreControllerExServiceCallback _serviceCallback)
        {
            // Service counterpart of InitGUI, with the same run-once rule for InitCommon.
            applicationContextService = currentContext;
            applicationContext = currentContext.ApplicationContext;
            applicationContext = Android.App.Application.Context;

            serviceCallback = _serviceCallback;

            initedControllerService = true;

            lock (this)
            {
                if (initedController == false)
                {
                    initedController = true;
                    InitCommon(currentContext);
                }
            }
        }

        /// <summary>
        /// Destroy GUI
        /// </summary>
        public void DestroyGUI(Activity currentContext)
        {
            applicationContextGUI = null;
            // Restores the no-op callback, so later lifecycle checks report background and page
            // messages are dropped.
            guiCallback = new MainCoreControllerExGUICallback();

            // Cleared before the lock so the teardown check below already sees the GUI as gone.
            // Example: with both holders up, DestroyGUI keeps shared state because the service
            // flag is still true; a later DestroyService finds both false and calls DestroyCommon.
            initedControllerGUI = false;

            lock (this)
            {
                if (initedController == true)
                {
                    if (initedControllerGUI == false && initedControllerService == false)
                    {
                        initedController = false;
                        DestroyCommon(currentContext);
                    }
                }
            }
        }

        /// <summary>
        /// Destroy service
        /// </summary>
        public void DestroyService(Service currentContext)
        {
            // Mirrors DestroyGUI: whichever holder leaves last triggers DestroyCommon.
            applicationContextService = null;
            serviceCallback = new MainCoreControllerExServiceCallback();

            initedControllerService = false;

            lock (this)
            {
                if (initedController == true)
                {
                    if (initedControllerGUI == false && initedControllerService == false)
                    {
                        initedController = false;
                        DestroyCommon(currentContext);
                    }
                }
            }
        }

        /// <summary>
        /// Register WebView GUI
        /// </summary>
        public void RegisterWebViewGUI(WebView webView)
        {
            // Exposes this object to page script under the name given here. Only members marked
            // with Export and JavascriptInterface are callable from the page.
            webView.AddJavascriptInterface(this, "MainCoreControllerEx");
        }

        /// <summary>
        /// On GUI ready
        /// </summary>
        public void OnGUIReady(Activity currentContext)
        {
            try
            {
                // Prompts the page to pull state once it is ready. Any exception from the view's
                // callback is swallowed so the lifecycle call still completes.
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// On service on
        /// </summary>
        public void OnServiceScreenOn(Service currentContext)
        {
            // Every screen and GUI lifecycle hook re-asks the GUI callback and forwards the
            // result. After DestroyGUI the base callback answers true, so the device controller is
            // told the app is in background.
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }

        /// <summary>
        /// On service off
        /// </summary>
        public void OnServiceScreenOff(Service currentContext)
        {
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }
        
        /// <summary>
        /// Null check because this may be called after DestroyCommon has cleared the field.
        /// </summary>
        public void OnDeviceFlash()
        {
            if (deviceCommController != null)
            {
                deviceCommController.SetFlashRequired();
            }
        }
        
        /// <summary>
        /// On GUI start
        /// </summary>
        public void OnGUIStart(Activity currentContext)
        {
            // Same refresh as the service screen hooks, driven by activity start.
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }

        /// <summary>
        /// On GUI resume
        /// </summary>
        public void OnGUIResume(Activity currentContext)
        {
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }

        /// <summary>
        /// On GUI pause
        /// </summary>
        public void OnGUIPause(Activity currentContext)
        {
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }

        /// <summary>
        /// On GUI stop
        /// </summary>
        public void OnGUIStop(Activity currentContext)
        {
            backgroundModeApp = guiCallback.IsAppBackground();
            deviceCommController.AppGoToBackgroundMode(backgroundModeApp);
        }

        /// <summary>
        /// On service boot request service start
        /// </summary>
        public bool OnServiceBootRequestServiceStart(Context currentContext)
        {
            // Always answers false, whatever the context.
            return false;
        }
        
        /// <summary>
        /// On service should background wotk
        /// </summary>
        public bool OnServiceShouldBackgroundWork(Context currentContext)
        {
            // Always answers false.
            return false;
        }
        
        /// <summary>
        /// On service should show notifications // hide
        /// </summary>
        public bool OnServiceNotifyMessageServiceHide(Context currentContext)
        {
            // Always answers true.
            return true;
        }

        public void OnServiceLoopInterrupt(Service currentContext)
        {
            // Clears the device controller's ContinueFlashing flag when the service loop is
            // interrupted.
            deviceCommController.ContinueFlashing = false;
        }

        /// <summary>
        /// On service loop, dont forgot about real service sleep or other
        /// </summary>
        public void OnServiceLoop(Service currentContext)
        {
            // One iteration, which the service calls repeatedly: advance device communication,
            // notify the page of any serialized-state change, then sleep on the calling thread.
            deviceCommController.PerformLoop();
            
            PerformStandardMonitorLoopToGUI();

            // Here is service loop, but for different battery design we more, and if app not runned on screen we make little loop
            if (backgroundModeApp == true)
            {
                // In background this gives about one iteration per second; in foreground the 250
                // ms sleep gives about four, plus the time spent in PerformLoop.
                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                System.Threading.Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Read state
        /// </summary>
        protected void ReadState()
        {
            lock (monitorLockSync)
            {
                string sStateRead = null;

                // If the value is missing or is not valid JSON, the catch leaves an empty
                // dictionary. JSON null deserializes to null and is replaced by the check below.
                sStateRead = PreferenceManager.GetDefaultSharedPreferences(applicationContext).GetString("state", null);

                try
                {
                    Dictionary<string, object> newState = JsonConvert.DeserializeObject<Dictionary<string, object>>(sStateRead);
                    stateCurrent = newState;
                }
                catch (System.Exception e)
                {
                    stateCurrent = new Dictionary<string, object>();
                }

                if (stateCurrent == null)
                {
                    stateCurrent = new Dictionary<string, object>();
                }

                // Runs inside the lock, so any device-controller setup it triggers also happens
                // while the lock is held.
                ProccessCurrentStateToObject();
            }
        }

        /// <summary>
        /// Write state
        /// </summary>
        protected void WriteState()
        {
            lock (monitorLockSync)
            {
                // Copies the configuration into the dictionary first, so the saved JSON reflects
                // the latest edits.
                ProccessObjectToCurrentState();
                
                var storedString = JsonConvert.SerializeObject(stateCurrent);

                ISharedPreferencesEditor editor = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(applicationContext).Edit();
                // Clear removes every other entry in the default preferences before the put, so
                // after each write that store holds only "state". Commit writes synchronously
                // while the lock is still held.
                editor.Clear();
                editor.PutString("state", storedString);
                editor.Commit();
            }
        }

        /// <summary>
        /// Proccess current state to object
        /// </summary>
        protected void ProccessCurrentStateToObject()
        {
            try
            {
                // A missing "mainconf" key, a non-string value or bad JSON throws and falls back
                // to defaults. Example: on first launch stateCurrent is empty, the lookup throws,
                // defaults are used with no bound address, and device setup below is skipped.
                confCurent = JsonConvert.DeserializeObject<MainCoreConf>((string)stateCurrent["mainconf"]);
            }
            catch (System.Exception e)
            {
                confCurent = getDefaultConf();
            }

            if(confCurent == null)
            {
                confCurent = getDefaultConf();
            }

            // Device communication starts only when an address is bound. Without permission it
            // requests location permission instead, and OnPermissionGranted completes the same
            // setup later.
            if (string.IsNullOrEmpty(confCurent.deviceAddressToBindToConf) == false)
            {
                if (MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current) == true)
                {
                    deviceCommController.Init();
                    deviceCommController.InitMainConf(confCurent, stateCurrent);

                    deviceCommController.EventDeviceCommDo += DeviceCommControllerEventListener;
                }
                else
                {
                    MyPermission.LocalizationPermission.CheckPermission();
                }
            }
        }

        /// <summary>
        /// Proccess object to current state
        /// </summary>
        protected void ProccessObjectToCurrentState()
        {
            // Only the "mainconf" key is refreshed; other keys loaded from preferences are kept as
            // they were.
            stateCurrent["mainconf"] = JsonConvert.SerializeObject(confCurent);
        }

        /// <summary>
        /// Set default conf
        /// </summary>
        protected MainCoreConf getDefaultConf()
        {
            // Defaults are 60 for the audio program time, 8 for the level, 5 for both
            // sensitivities, no bound device and zero version counters. They are used on first
            // launch, on an unreadable configuration, by ClearConfigDefault, and as the base for
            // alarm tests.
            MainCoreConf conf = new MainCoreConf
            {
                audioTypeConf = "audio1",
                audioTimeProgramConf = 60,
                audioLevelConf = 8,
                szumOnOffConf = false,
                szumisOnOffConf = true,
                nianiaOnOffConf = false,
                czujnikSnuOnOffConf = true,
                alarmOnOffConf = false,
                alarmMelodiaTypeConf = "default",
                alarmMelodiaTypeNameConf = "default",
                alarmCzyWibracjaConf = true,
                alarmCzuloscValueSzumisConf = 5,
                alarmCzuloscValueNianiaConf = 5,
                deviceAddressToBindToConf = null,
                configurationChangeVersionState = 0,
                stateChangeVersionState = 0,
                configurationReadedFromDeviceToStorageState = false
            };

            return conf;
        }

        /// <summary>
        /// Perform standard monitor loop to GUI
        /// </summary>
        protected void PerformStandardMonitorLoopToGUI()
        {
            // Change detection compares the full serialized JSON. GetState also carries live
            // device readings while GetStateC carries configuration only. Example: a battery
            // change alters only GetState, so only onChange is sent; audioLevelConf going from 8
            // to 9 alters both, so both messages are sent.
            string nState = GetState();
            if (performStandardMonitorLoopToGUIPSState != nState)
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
                performStandardMonitorLoopToGUIPSState = nState;
            }

            string nStateC = GetStateC();
            if (performStandardMonitorLoopToGUIPSStateC != nStateC)
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChangeC", null);
                performStandardMonitorLoopToGUIPSStateC = nStateC;
            }
        }

        /// <summary>
        /// Subscribed wherever the device controller is initialized. It maps device event names
        /// onto page messages and alarm screens.
        /// </summary>
        protected void DeviceCommControllerEventListener(object sender, DeviceCommController.DeviceCommEventArgs e)
        {
            if (e.EventType == "onChangeFromDevice")
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
            }
            else if (e.EventType == "onChangeFromDeviceConfiguration")
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChangeC", null);
            }
            else if (e.EventType == "onChangeFromDeviceCryDetectedAlarmOnAndNianiaOn")
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
                // Passes false here; the test path in PlayTestAlarmSettings passes true.
                AlarmViewActivity.ShowSelfByAnyContextDeviceCryDetectedAlarmOnAndNianiaOn(confCurent, false);
            }                
            else if (e.EventType == "onChangeFromDeviceNoComm")
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
                AlarmViewActivity.ShowSelfByAnyContextDeviceNoCommDetected(confCurent, false);
            }
            else if (e.EventType == "onChangeFromDeviceReturnComm")
            {
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", "onChange", null);
                // Requires e.Flag to hold a boxed bool for this event.
                AlarmViewActivity.ShowSelfByAnyContextDeviceReturnCommDetected(confCurent, false, (bool)e.Flag);
            }
            else if (e.EventType == "onDifferentConfingBetweenDevices")
            {
                // Shows only a notification; the page receives no message for this event.
                AlarmViewActivity.ShowConfigChangeNotification(applicationContext);
            }
            else
            {
                // Any other event is forwarded with its name as the command and its data as the
                // parameter.
                guiCallback.SendMessageToGUIWebviewJavascript("MainCoreControllerExHostDataMessageQEx", e.EventType, e.Data);
            }
        }

        public void PerformUserActionAcceptFromAlarmView(string openmode)
        {
            // Acts only on "alarm-cry"; other values change nothing. When niania is on it switches
            // szum off, bumps the state version so the device picks up the change, flags the page
            // to switch view, forces one connect-and-update loop, and persists.
            if (openmode == "alarm-cry")
            {
                if (confCurent.nianiaOnOffConf == true)
                {
                    confCurent.szumOnOffConf = false;
                }

                confCurent.stateChangeVersionState++;

                stateSygnalizeChange["changeViewToAlarmOrNianiaView"] = true;
                deviceCommController.SetForceConnectUpdateStateConfOneLoop(true);
                WriteState();
            }
        }

        public void OpenCamera()
        {
            // Tests the camera feature through the singleton's context; without a camera it shows
            // a toast instead.
            if (MainCoreControllerEx.Current.applicationContext.PackageManager.HasSystemFeature
                (Android.Content.PM.PackageManager.FeatureCamera))
            {
                MainViewActivity.OpenCamera();
            }
            else
            {
                Toast.MakeText(MainCoreControllerEx.Current.applicationContext, Resource.String.no_found_camera_toast_message, ToastLength.Short).Show();
            }
        }

        [Export]
        [JavascriptInterface]
        public void SetStateSygnalizeChange(string snewState)
        {
            // Merges the incoming keys: matching keys are overwritten and keys absent from the
            // input are kept.
            Dictionary<string, object> newState = JsonConvert.DeserializeObject<Dictionary<string, object>>(snewState);

            foreach (string keyConf in newState.Keys)
            {
                stateSygnalizeChange[keyConf] = newState[keyConf];
            }
        }

        [Export]
        [JavascriptInterface]
        public string GetStateSygnalizeChange()
        {
            return JsonConvert.SerializeObject(stateSygnalizeChange);
        }
          
        [Export]
        [JavascriptInterface]
        public void PerformDevicesScan(bool s)
        {
            // With permission, initializes the device controller lazily, using the same steps as
            // ProccessCurrentStateToObject, before passing s to the scan. Without permission, it
            // requests permission only when s is true, so a stop request never prompts.
            if (MainServicesActivity.CheckPermissionIsGranted(MainViewActivity.Current) == true)
            {
                if (deviceCommController.IsInitialized == false)
                {
                    deviceCommController.Init();
                    deviceCommController.InitMainConf(confCurent, stateCurrent);
                    deviceCommController.EventDeviceCommDo += DeviceCommControllerEventListener;
                }

                deviceCommController.ScanUpdateGuiRequestedScanDeviceProccess(s);
            }
            else
            {
                if (s == true)
                {
                    MyPermission.LocalizationPermission.CheckPermission();
                }
            }
        }

        [Export]
        [JavascriptInterface]
        public void ClearConfigDefault()
        {
            // Replaces the whole configuration, including the bound address and both version
            // counters, then persists it and pushes it to the device controller.
            confCurent = getDefaultConf();

            WriteState();
            deviceCommController.UpdateMainConf(confCurent, stateCurrent);
        }

        [Export]
        [JavascriptInterface]
        public void PerformBindToDevice(string dmacadres)
        {
            // Rejects null, empty, all-zero and all-FF addresses. ToUpper makes lowercase forms
            // match, so "ff:ff:ff:ff:ff:ff" returns with nothing changed. Any other string is
            // stored unchanged.
            if (dmacadres == null ||
                dmacadres.ToUpper().Equals("00:00:00:00:00:00") == true ||
                dmacadres.ToUpper().Equals("FF:FF:FF:FF:FF:FF") == true ||
                dmacadres.ToUpper().Equals("") == true)
            {
                return;
            }

            // Binding bumps neither version counter; it is only persisted and pushed.
            confCurent.deviceAddressToBindToConf = dmacadres;

            WriteState();
            deviceCommController.UpdateMainConf(confCurent, stateCurrent);
        }

        [Export]
        [JavascriptInterface]
        public void SetState(string snewState)
        {
            // Configuration and state flags raise the matching version counters once at the end.
            // The force flag is passed to the device controller when a sensitivity actually
            // changes.
            bool shouldForceSwitchETH = false;
            bool shouldUpdateConfiguration = false;
            bool shouldUpdateState = false;

            // Newtonsoft yields long for JSON integers inside an object dictionary, hence the
            // Convert calls rather than casts.
            Dictionary<string, object> newState = JsonConvert.DeserializeObject<Dictionary<string, object>>(snewState);

            foreach (string keyConf in newState.Keys)
            {
                // Audio settings and the sleep sensor mark the configuration as changed only when
                // the value differs.
                if(keyConf == "audioTypeConf")
                {
                    if (confCurent.audioTypeConf != (string)newState[keyConf])
                    {
                        confCurent.audioTypeConf = (string)newState[keyConf];
                        shouldUpdateConfiguration = true;
                    }
                }
                else if (keyConf == "audioTimeProgramConf")
                {
                    if (confCurent.audioTimeProgramConf != Convert.ToInt32(newState[keyConf]))
                    {
                        confCurent.audioTimeProgramConf = Convert.ToInt32(newState[keyConf]);
                        shouldUpdateConfiguration = true;
                    }
                }
                else if (keyConf == "audioLevelConf")
                {
                    if (confCurent.audioLevelConf != Convert.ToInt32(newState[keyConf]))
                    {
                        confCurent.audioLevelConf = Convert.ToInt32(newState[keyConf]);
                        shouldUpdateConfiguration = true;
                    }
                }
                else if (keyConf == "czujnikSnuOnOffConf")
                {
                    if (confCurent.czujnikSnuOnOffConf != Convert.ToBoolean(newState[keyConf]))
                    {
                        confCurent.czujnikSnuOnOffConf = Convert.ToBoolean(newState[keyConf]);
                        shouldUpdateConfiguration = true;
                    }
                }
                else if (keyConf == "szumisOnOffConf")
                {
                    // szumis and niania changes bump both counters.
                    if (confCurent.szumisOnOffConf != Convert.ToBoolean(newState[keyConf]))
                    {
                        confCurent.szumisOnOffConf = Convert.ToBoolean(newState[keyConf]);
                        shouldUpdateConfiguration = true;
                        shouldUpdateState = true;
                    }
                }
                else if (keyConf == "nianiaOnOffConf")
                {
                    if (confCurent.nianiaOnOffConf != Convert.ToBoolean(newState[keyConf]))
                    {
                        confCurent.nianiaOnOffConf = Convert.ToBoolean(newState[keyConf]);
                        shouldUpdateConfiguration = true;
                        shouldUpdateState = true;
                    }
                }
                else if (keyConf == "szumOnOffConf")
                {
                    // szum changes bump only the state counter.
                    if (confCurent.szumOnOffConf != Convert.ToBoolean(newState[keyConf]))
                    {
                        confCurent.szumOnOffConf = Convert.ToBoolean(newState[keyConf]);
                        shouldUpdateState = true;
                    }
                }
                else if (keyConf == "alarmOnOffConf")
                {
                    // Alarm presentation settings are stored unconditionally and raise no counter.
                    // They are still saved, because the object is non-empty.
                    confCurent.alarmOnOffConf = Convert.ToBoolean(newState[keyConf]);
                }
                else if (keyConf == "alarmMelodiaTypeConf")
                {
                    confCurent.alarmMelodiaTypeConf = (string)newState[keyConf];
                }
                else if (keyConf == "alarmMelodiaTypeNameConf")
                {
                    confCurent.alarmMelodiaTypeNameConf = (string)newState[keyConf];
                }
                else if (keyConf == "alarmCzyWibracjaConf")
                {
                    confCurent.alarmCzyWibracjaConf = Convert.ToBoolean(newState[keyConf]);
                }
                else if (keyConf == "alarmCzuloscValueSzumisConf")
                {
                    // The analytics event and the force flag fire only on a real change, but the
                    // assignment and the configuration flag run every time. Example: going from 5
                    // to 7 logs "crysensor_sensitivity_szumis_change_7" with last_value 7;
                    // resending 7 logs nothing but still bumps configurationChangeVersionState.
                    if(confCurent.alarmCzuloscValueSzumisConf != Convert.ToInt32(newState[keyConf]))
                    {
                        FirebaseAnalyticsHelper.LogEvent("crysensor_sensitivity_szumis_change_" + Convert.ToInt32(newState[keyConf]).ToString(),
                            "last_value", Convert.ToInt32(newState[keyConf]));
                        shouldForceSwitchETH = true;
                    }

                    confCurent.alarmCzuloscValueSzumisConf = Convert.ToInt32(newState[keyConf]);
                    shouldUpdateConfiguration = true;
                }
                else if (keyConf == "alarmCzuloscValueNianiaConf")
                {
                    if (confCurent.alarmCzuloscValueNianiaConf != Convert.ToInt32(newState[keyConf]))
                    {
                        FirebaseAnalyticsHelper.LogEvent("crysensor_sensitivity_niania_change_" + Convert.ToInt32(newState[keyConf]).ToString(),
                            "last_value", Convert.ToInt32(newState[keyConf]));
                        shouldForceSwitchETH = true;
                    }

                    confCurent.alarmCzuloscValueNianiaConf = Convert.ToInt32(newState[keyConf]);
                    shouldUpdateConfiguration = true;
                }
            }

            // Each counter rises at most once per call. Example: from defaults,
            // {"szumisOnOffConf":false,"szumOnOffConf":true} adds 1 to each counter.
            if (shouldUpdateConfiguration == true)
            {
                confCurent.configurationChangeVersionState++;
            }

            if (shouldUpdateState)
            {
                confCurent.stateChangeVersionState++;
            }

            // Any non-empty object saves and pushes, even one with only unknown keys; an empty
            // object does nothing.
            if (newState.Count > 0)
            {
                WriteState();
                deviceCommController.UpdateMainConf(confCurent, stateCurrent, shouldForceSwitchETH);
            }
        }

        [Export]
        [JavascriptInterface]
        public string GetStateC()
        {
            // Configuration-only snapshot. It omits the version counters and
            // configurationReadedFromDeviceToStorageState, so changing only those does not trigger
            // onChangeC.
            Dictionary<string, object> newState = new Dictionary<string, object>
            {
                ["audioTypeConf"] = confCurent.audioTypeConf,
                ["audioTimeProgramConf"] = confCurent.audioTimeProgramConf,
                ["audioLevelConf"] = confCurent.audioLevelConf,
                ["szumOnOffConf"] = confCurent.szumOnOffConf,
                ["szumisOnOffConf"] = confCurent.szumisOnOffConf,
                ["nianiaOnOffConf"] = confCurent.nianiaOnOffConf,
                ["czujnikSnuOnOffConf"] = confCurent.czujnikSnuOnOffConf,
                ["alarmOnOffConf"] = confCurent.alarmOnOffConf,
                ["alarmMelodiaTypeConf"] = confCurent.alarmMelodiaTypeConf,
                ["alarmMelodiaTypeNameConf"] = confCurent.alarmMelodiaTypeNameConf,
                ["alarmCzyWibracjaConf"] = confCurent.alarmCzyWibracjaConf,
                ["alarmCzuloscValueSzumisConf"] = confCurent.alarmCzuloscValueSzumisConf,
                ["alarmCzuloscValueNianiaConf"] = confCurent.alarmCzuloscValueNianiaConf,
                ["deviceAddressToBindToConf"] = confCurent.deviceAddressToBindToConf
            };

            string result = JsonConvert.SerializeObject(newState);

            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Get stateC: " + result);
            }

            return result;
        }

        [Export]
        [JavascriptInterface]
        public string GetState()
        {
            // Same configuration fields plus live readings from the device controller, which must
            // be non-null here.
            Dictionary<string, object> newState = new Dictionary<string, object>
            {
                ["audioTypeConf"] = confCurent.audioTypeConf,
                ["audioTimeProgramConf"] = confCurent.audioTimeProgramConf,
                ["audioLevelConf"] = confCurent.audioLevelConf,
                ["szumOnOffConf"] = confCurent.szumOnOffConf,
                ["szumisOnOffConf"] = confCurent.szumisOnOffConf,
                ["nianiaOnOffConf"] = confCurent.nianiaOnOffConf,
                ["czujnikSnuOnOffConf"] = confCurent.czujnikSnuOnOffConf,
                ["alarmOnOffConf"] = confCurent.alarmOnOffConf,
                ["alarmMelodiaTypeConf"] = confCurent.alarmMelodiaTypeConf,
                ["alarmMelodiaTypeNameConf"] = confCurent.alarmMelodiaTypeNameConf,
                ["alarmCzyWibracjaConf"] = confCurent.alarmCzyWibracjaConf,
                ["alarmCzuloscValueSzumisConf"] = confCurent.alarmCzuloscValueSzumisConf,
                ["alarmCzuloscValueNianiaConf"] = confCurent.alarmCzuloscValueNianiaConf,
                ["deviceAddressToBindToConf"] = confCurent.deviceAddressToBindToConf,
                ["isConnectedToDeviceState"] = deviceCommController.IsConnectedToDeviceState,
                ["configurationReadedFromDeviceState"] = deviceCommController.ConfigurationReadedFromDeviceState,
                ["isSzumOnState"] = deviceCommController.IsSzumOnState,
                ["isSzumOnCyckleState"] = deviceCommController.IsSzumOnCyckleState,
                ["isCzujnikSnuTriggeredState"] = deviceCommController.IsCzujnikSnuTriggeredState,
                ["isDevicePairingState"] = deviceCommController.IsDevicePairingState,
                ["audioTimeLeftState"] = deviceCommController.AudioTimeLeftState,
                ["audioTimeLeftCyckleState"] = deviceCommController.AudioTimeLeftCyckleState,
                ["batteryStateState"] = deviceCommController.BatteryStateState,
                ["bluetoothBLESupportedState"] = deviceCommController.BluetoothBLESupported,
                ["bluetoothBLEEnabledState"] = deviceCommController.BluetoothBLEEnabled,
                ["localizationForBLEEnabledState"] = deviceCommController.LocalizationForBLEEnabled,
                ["deviceCommModeWorkState"] = deviceCommController.DeviceCommModeWork,
                ["stateConnectionFlagVState"] = deviceCommController.StateConnectionFlagVState
            };

            string result = JsonConvert.SerializeObject(newState);

            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Get state: " + result);
            }
                        
            return result;
        }
        
        [Export]
        [JavascriptInterface]
        public string GetDeviceScanList()
        {
            // Serializes whatever list the device controller reports in ready mode.
            return JsonConvert.SerializeObject(deviceCommController.GetDeviceListInReadyMode());
        }

        [Export]
        [JavascriptInterface]
        public string GetMediaListOnDevice()
        {
            // Lists media through applicationContext, so it needs an Init call first.
            return JsonConvert.SerializeObject(MediaMp3Mp4PlayerHelper.GetMediaMp3Mp4List(applicationContext));
        }

        [Export]
        [JavascriptInterface]
        public void PlayTestAlarmSettings(string snewState)
        {
            // Builds a throwaway configuration from defaults plus the three alarm keys, all of
            // which must be present. The stored configuration is untouched, and true marks this as
            // a test rather than a real alarm.
            MainCoreConf confAlarmTest = getDefaultConf();
            Dictionary<string, object> newState = JsonConvert.DeserializeObject<Dictionary<string, object>>(snewState);

            confAlarmTest.alarmMelodiaTypeConf = (string)newState["alarmMelodiaTypeConf"];
            confAlarmTest.alarmMelodiaTypeNameConf = (string)newState["alarmMelodiaTypeNameConf"];
            confAlarmTest.alarmCzyWibracjaConf = Convert.ToBoolean(newState["alarmCzyWibracjaConf"]);

            AlarmViewActivity.ShowSelfByAnyContextDeviceCryDetectedAlarmOnAndNianiaOn(confAlarmTest, true);
        }
        
        [Export]
        [JavascriptInterface]
        public string PerformCmdState(string snewState)
        {
            // Requires a "cmd" key. The branches are checked independently, but their names
            // differ, so at most one runs. The reply always carries executeTimeStamp in local
            // time; only the two flash queries add data, and the other commands just toggle UI
            // flags.
            Dictionary<string, object> newState = JsonConvert.DeserializeObject<Dictionary<string, object>>(snewState);
            Dictionary<string, object> retState = new Dictionary<string, object>();

            retState["executeTimeStamp"] = DateTime.Now;

            string cmdType = newState["cmd"].ToString();

            if (cmdType == "flashGetStateFlag")
            {
                retState["flashStateFlag"] = deviceCommController.GetFlashStateFlag();
            }

            if (cmdType == "flashGetInfoListData")
            {
                retState["flashInfoListData"] = deviceCommController.GetFlashGetInfoListData();
            }

            // Hides the location dialog and disables the bluetooth/location toast and scan dialogs
            // before opening the camera.
            if (cmdType.Equals("openCameraGallery"))
            {
                if(MainViewActivity.Current.NoLocalizationPermissionDialog != null)
                {
                    MainViewActivity.Current.NoLocalizationPermissionDialog.Hide();
                }

                CustomToast.BluetoothAndLocalizationToast.Enable = false;
                ScanBleManager.ShowDialogs = false;

                OpenCamera();
            }

            if (cmdType.Equals("showPViewFlash"))
            {
                MainViewActivity.Current.HideVersion(true);
            }

            if (cmdType.Equals("openDevicePair"))
            {
                CustomToast.BluetoothAndLocalizationToast.PairMode = true;
                CustomToast.BluetoothAndLocalizationToast.Enable = true;
                ScanBleManager.ShowDialogs = false;
            }

            // Scan dialogs, the toast and the location dialog are enabled only when the device
            // controller reports a paired address; the camera/storage dialog is always disabled
            // and hidden.
            if (cmdType.Equals("openDeviceControl"))
            {
                MainViewActivity.Current.HideVersion(true);

                ScanBleManager.ShowDialogs = !(string.IsNullOrEmpty(deviceCommController.PairedDeviceAddress));
                CustomToast.BluetoothAndLocalizationToast.Enable = !(string.IsNullOrEmpty(deviceCommController.PairedDeviceAddress));

                if (MainViewActivity.Current.NoLocalizationPermissionDialog != null &&
                    !(string.IsNullOrEmpty(deviceCommController.PairedDeviceAddress)))
                {
                    MainViewActivity.Current.NoLocalizationPermissionDialog.Enabled = true;
                }

                if (MainViewActivity.Current.NoCameraStoragePermissionDialog != null)
                {
                    MainViewActivity.Current.NoCameraStoragePermissionDialog.Enabled = false;
                    MainViewActivity.Current.NoCameraStoragePermissionDialog.Hide();
                }
            }

            if (cmdType.Equals("openSwitchView"))
            {
                ScanBleManager.ShowDialogs = false;
                CustomToast.BluetoothAndLocalizationToast.Enable = false;
                MainViewActivity.Current.HideVersion(false);
            }

            // The toast needs both a paired and a bound address, while the location dialog is
            // disabled only when both are empty. Pair mode is cleared and scan dialogs are
            // re-enabled unconditionally.
            if (cmdType.Equals("onPairClosed"))
            {
                CustomToast.BluetoothAndLocalizationToast.Enable = !(string.IsNullOrEmpty(deviceCommController.PairedDeviceAddress)) &&
                    !(string.IsNullOrEmpty(confCurent.deviceAddressToBindToConf));

                if (CustomToast.BluetoothAndLocalizationToast.PairMode == true)
                {
                    CustomToast.BluetoothAndLocalizationToast.PairMode = false;
                }

                if (MainViewActivity.Current.NoLocalizationPermissionDialog != null &&
                    string.IsNullOrEmpty(deviceCommController.PairedDeviceAddress) &&
                    string.IsNullOrEmpty(confCurent.deviceAddressToBindToConf))
                {
                    MainViewActivity.Current.NoLocalizationPermissionDialog.Enabled = false;
                    MainViewActivity.Current.NoLocalizationPermissionDialog.Hide();
                }

                ScanBleManager.ShowDialogs = true;
            }

            return JsonConvert.SerializeObject(retState);
        }

        public void OnPermissionGranted(bool granted)
        {
            // Denial is ignored. On grant, this finishes the setup that
            // ProccessCurrentStateToObject deferred, only if the controller is not yet
            // initialized, and then tries a scan.
            if (granted == true)
            {
                if (deviceCommController.IsInitialized == false)
                {
                    deviceCommController.Init();
                    deviceCommController.InitMainConf(confCurent, stateCurrent);

                    deviceCommController.EventDeviceCommDo += DeviceCommControllerEventListener;

                    StartScan();
                }
            }
        }

        public void StartScan()
        {
            // Scans only in pair mode with location enabled for BLE; otherwise it does nothing.
            if (CustomToast.BluetoothAndLocalizationToast.PairMode == true && BluetoothLEManager.IsLocalizationForBLEEnabled() == true)
            {
                if (deviceCommController != null)
                {
                    deviceCommController.ScanUpdateGuiRequestedScanDeviceProccess(true);
                }
            }
        }
        
        public void OnPropertyChanged()
        {
            // Keeps the permission callback attached to whichever activity instance is current
            // when the hook fires.
            if(MainViewActivity.Current != null)
            {
                MainViewActivity.Current.PermissionInterface = this;
            }
        }
    }

    /// <summary>
    /// Default GUI callback: sending does nothing and IsAppBackground returns true. The view
    /// overrides both, and DestroyGUI restores this base form.
    /// </summary>
    public class MainCoreControllerExGUICallback
    {
        /// <summary>
        /// Send message to GUI webview javascript
        /// </summary>
        public virtual void SendMessageToGUIWebviewJavascript(string fname, string cmd, object param)
        {
            // In view imple!
        }

        /// <summary>
        /// Is app background
        /// </summary>
        public virtual bool IsAppBackground()
        {
            // In view imple!
            return true;
        }
    }

    /// <summary>
    /// Has no members beyond an empty constructor; the controller only stores and resets it.
    /// </summary>
    public class MainCoreControllerExServiceCallback
    {
        public MainCoreControllerExServiceCallback()
        {
        }
    }
}
