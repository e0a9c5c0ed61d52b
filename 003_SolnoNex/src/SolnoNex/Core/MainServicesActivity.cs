/*
 * Runs the app's long-lived foreground service and links it to MainCoreControllerEx. OnCreate
 * registers screen on and off receivers and hands the instance to the controller. OnStartCommand
 * posts the foreground notification and starts one worker thread, which calls OnServiceLoop while
 * keepLoop is true and stops the service when the loop ends. Teardown, from OnDestroy or a manual
 * GUI request, unregisters the receivers, ends and joins the loop, destroys the controller's
 * service state and clears the static instance. Static helpers start or stop the service based on
 * that instance and check runtime permissions.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using BrivoMex.Lib;
using AndroidX.Core.App;
using SolnoNex.Data;
using ElleVex.Bluetooth.Manager;
using System;
using System.Threading;
using static Android.Content.PM.PackageManager;

namespace SolnoNex.Core
{
    [Service(Enabled = true, Exported = true)]
    public class MainServicesActivity : Service
    {
        /// <summary>
        /// Android 9 is API level 28, and from there the list adds ForegroundService and
        /// AccessFineLocation. Example: API 27 gets the 7-item list and API 30 the 9-item one.
        /// </summary>
        public static string[] GetPermissionListToGrand()
        {
            string[] permissionList = MainServicesActivity.PermissionListToGrand_LT_9;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
            {
                permissionList = MainServicesActivity.PermissionListToGrand_EQ_GT_9;
            }

            return permissionList;
        }

        public static string[] PermissionListToGrand_EQ_GT_9 = new string[] {
            Android.Manifest.Permission.Bluetooth,
            Android.Manifest.Permission.BluetoothAdmin,
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessNetworkState,
            Android.Manifest.Permission.AccessWifiState,
            Android.Manifest.Permission.Internet,
            Android.Manifest.Permission.Vibrate,
            Android.Manifest.Permission.ForegroundService,
            Android.Manifest.Permission.AccessFineLocation
        };

        public static string[] PermissionListToGrand_LT_9 = new string[] {
            Android.Manifest.Permission.Bluetooth,
            Android.Manifest.Permission.BluetoothAdmin,
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessNetworkState,
            Android.Manifest.Permission.AccessWifiState,
            Android.Manifest.Permission.Internet,
            Android.Manifest.Permission.Vibrate
        };

        public static bool CheckPermissionIsGranted(Context context)
        {
            // Below API 23, permissions are granted at install time, so the answer is true. From
            // 23 on, each listed permission must be granted, and a null context counts as not
            // granted.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                foreach (string permission in GetPermissionListToGrand())
                {
                    if (context == null || context.CheckSelfPermission(permission) != Android.Content.PM.Permission.Granted)
                        return false;
                }
            }
            else return true;

            return true;
        }

        /// <summary>
        /// Same rule for a caller-supplied list; an empty list yields true.
        /// </summary>
        public static bool CheckPermissionIsGranted(Context context, string[] permissionsList)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                foreach (string permission in permissionsList)
                {
                    if (context == null || context.CheckSelfPermission(permission) != Android.Content.PM.Permission.Granted)
                        return false;
                }
            }
            else return true;

            return true;
        }

        private volatile static MainServicesActivity _current = null;

        /// <summary>
        /// Loop condition for the worker thread; OnActivityInit sets it and both stop methods clear
        /// it.
        /// </summary>
        protected volatile bool keepLoop = false;

        /// <summary>
        /// Non-null from StartThread until StopServiceInternalThreadWait joins the thread.
        /// </summary>
        protected volatile Thread threadS = null;

        protected volatile MainServicesActivityActionScreenOn mainServicesActivityActionScreenOn = null;

        protected volatile MainServicesActivityActionScreenOff mainServicesActivityActionScreenOff = null;

        public static MainServicesActivity Current { get { return _current; } }

        public static void StartServiceOnce(Context context)
        {
            // _current is set only in OnCreate, so two calls made before the service exists both
            // send a start command; Android delivers both to one instance, and StartThread ignores
            // the second.
            if (_current == null)
            {
                context.StartService(new Intent(context, typeof(MainServicesActivity)));
            }
        }

        public static void StopServiceOnce(Context context)
        {
            if (_current != null)
            {
                context.StopService(new Intent(context, typeof(MainServicesActivity)));
            }
        }

        public static bool StartServiceOnceGUICreateRequest(Context context)
        {
            if (_current == null)
            {
                context.StartService(new Intent(context, typeof(MainServicesActivity)));
            }

            return true;
        }

        public static bool StopServiceOnceGUIDestroyRequest(Context context)
        {
            if (_current != null)
            {
                // When the controller wants work to continue in the background, the service stays
                // up and false is returned; otherwise the instance is torn down in place and true
                // is returned. With no running instance, the request counts as done.
                if (!MainCoreControllerEx.Current.OnServiceShouldBackgroundWork(context))
                {
                    _current.PerformOnDestroyManual();

                    return true;
                }
                else return false;
            }

            return true;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override bool OnUnbind(Intent intent)
        {
            return true;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            StartForeground(1, NotificationHelper.BuildNotificationWhenServiceStarted(this));

            StartThread();

            // When the controller's OnServiceNotifyMessageServiceHide returns true,
            // MainDummyServicesActivity is started as well.
            if (MainCoreControllerEx.Current.OnServiceNotifyMessageServiceHide(this))
            {
                MainDummyServicesActivity.StartServiceOnce(this);
            }

            // Sticky asks Android to recreate the service after it is killed.
            return StartCommandResult.Sticky;
        }

        //Methods used to control service lifecycle
        public override void OnCreate()
        {
            base.OnCreate();

            FirebaseAnalyticsHelper.Init(this);

            this.mainServicesActivityActionScreenOn = new MainServicesActivityActionScreenOn(this);
            this.mainServicesActivityActionScreenOff = new MainServicesActivityActionScreenOff(this);

            IntentFilter filterScreenUnlock = new IntentFilter();
            // SCREEN_ON and SCREEN_OFF broadcasts reach only receivers registered at run time, so
            // registration happens here rather than in the manifest.
            filterScreenUnlock.AddAction("android.intent.action.SCREEN_ON");
            RegisterReceiver(this.mainServicesActivityActionScreenOn, filterScreenUnlock);

            IntentFilter filterScreenOff = new IntentFilter();
            filterScreenOff.AddAction("android.intent.action.SCREEN_OFF");
            RegisterReceiver(this.mainServicesActivityActionScreenOff, filterScreenOff);

            // Runs after the receivers exist. Android calls OnCreate before OnStartCommand, so
            // keepLoop is already true when the thread starts.
            OnActivityInit();
        }

        public override void OnDestroy()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Services onDestroy");
            }

            try
            {
                // Wrapped because PerformOnDestroyManual and OnDestroy can both run for one
                // instance, and Android throws for a receiver that is no longer registered.
                UnregisterReceiver(this.mainServicesActivityActionScreenOn);
                UnregisterReceiver(this.mainServicesActivityActionScreenOff);
            }
            catch (Exception)
            {
            }

            OnActivityDestroy();

            base.OnDestroy();
        }

        /// <summary>
        /// Tears down like OnDestroy but without base.OnDestroy; stopping the worker thread makes
        /// it call StopSelf, so Android later runs OnDestroy as well.
        /// </summary>
        public void PerformOnDestroyManual()
        {
            if (ScanBleManager.Log != null)
            {
                ScanBleManager.Log.WriteLog("Services onDestroy manual");
            }

            try
            {
                UnregisterReceiver(this.mainServicesActivityActionScreenOn);
                UnregisterReceiver(this.mainServicesActivityActionScreenOff);
            }
            catch (Exception)
            {
            }

            OnActivityDestroy();
        }

        public void OnActivityInit()
        {
            _current = this;
            keepLoop = true;
            MainCoreControllerEx.Current.InitService(this, new HybrydMainCoreControllerExServiceCallback(this));
        }

        /// <summary>
        /// Signals the loop to end without waiting. threadS stays set, so StartThread starts no new
        /// loop until StopServiceInternalThreadWait clears it.
        /// </summary>
        public void StopServiceInternalThread()
        {
            if (threadS != null)
            {
                keepLoop = false;
                MainCoreControllerEx.Current.OnServiceLoopInterrupt(this);
            }
        }

        public void StopServiceInternalThreadWait()
        {
            if (threadS != null)
            {
                keepLoop = false;
                MainCoreControllerEx.Current.OnServiceLoopInterrupt(this);
                // Join blocks the caller until the running OnServiceLoop call returns and the loop
                // sees keepLoop false; the thread then removes the notification and calls StopSelf
                // before ending.
                threadS.Join();
                threadS = null;
            }
        }

        public void OnActivityDestroy()
        {
            StopServiceInternalThreadWait();
            // Runs only after the loop has been joined, so no OnServiceLoop call overlaps
            // DestroyService.
            MainCoreControllerEx.Current.DestroyService(this);
            _current = null;
        }

        public void OnActivityScreenOn()
        {
            MainCoreControllerEx.Current.OnServiceScreenOn(this);
        }

        public void OnActivityScreenOff()
        {
            MainCoreControllerEx.Current.OnServiceScreenOff(this);
        }

        //Thread
        public void StartThread()
        {
            // A second start command while the loop runs starts no second loop.
            if (threadS != null)
            {
                return;
            }
            threadS = new Thread(new ThreadStart(() =>
            {
                while (keepLoop)
                {
                    MainCoreControllerEx.Current.OnServiceLoop(this);
                }

                // Reached only after keepLoop is cleared; the notification is removed and the
                // service asks to be stopped from this worker thread.
                StopForeground(true);
                StopSelf();
            }));

            threadS.Start();
        }

        //Hybryd callback and broadcast receivers
        public class HybrydMainCoreControllerExServiceCallback : MainCoreControllerExServiceCallback
        {
            public MainServicesActivity activity;

            public HybrydMainCoreControllerExServiceCallback(MainServicesActivity activity)
            {
                this.activity = activity;
            }
        }

        /// <summary>
        /// Both receivers only forward the screen event to the service, which passes it on to the
        /// controller.
        /// </summary>
        public class MainServicesActivityActionScreenOn : BroadcastReceiver
        {
            public MainServicesActivity activity;

            public MainServicesActivityActionScreenOn(MainServicesActivity activity)
            {
                this.activity = activity;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                activity.OnActivityScreenOn();
            }
        }

        public class MainServicesActivityActionScreenOff : BroadcastReceiver
        {
            public MainServicesActivity activity;

            public MainServicesActivityActionScreenOff(MainServicesActivity activity)
            {
                this.activity = activity;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                activity.OnActivityScreenOff();
            }
        }
    }
}
