// The phone: plays Android's part for the app. One UI looper runs every lifecycle callback; the
// activity stack, started services, registered receivers, permissions, notifications and the
// event list (toasts, dialogs, notifications, sounds, scripts ...) that the Host prints and tests
// read. The manifest's part is read from the [Activity]/[Service]/[IntentFilter] attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Stubs
{
    public static class Phone
    {
        public class Event
        {
            public Event(string kind, string text) { Kind = kind; Text = text; }
            public string Kind { get; }
            public string Text { get; }
            public override string ToString() => "[" + Kind + "] " + Text;
        }

        static readonly object sync = new object();
        static readonly List<Event> events = new List<Event>();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();
        // The notification id each foreground service put up.
        static readonly Dictionary<Service, int> foreground = new Dictionary<Service, int>();
        static readonly HashSet<string> denied = new HashSet<string>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static int startId;
        static int process;
        static readonly AsyncLocal<int> processOfThread = new AsyncLocal<int>();
        static bool background;

        public static Looper MainLooper { get; private set; }
        public static Looper Looper => MainLooper;
        public static PhoneApplication App { get; private set; }
        public static Assembly AppAssembly { get; private set; }
        public static Type ResourceClass { get; private set; }
        public static string DataFolder { get; private set; }
        public static bool Killed { get; private set; }
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels with density 3, whatever the machine, where
        /// Android reports the real device's display.
        /// </summary>
        public static DisplayMetrics Metrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, ScaledDensity = 3f, DensityDpi = 480 };

        // Answers a script that a WebView evaluates, as the page would ("null" when unset).
        public static Func<string, string> ScriptAnswer { get; set; }

        // The picture the gallery returns to ACTION_GET_CONTENT.
        public static string GalleryFile { get; set; }

        public static event Action<Event> Recorded;

        // The default data folder: a setting (SOLNONEX_DATA), else ~/.solnonex.
        public static string DefaultDataFolder => System.Environment.GetEnvironmentVariable("SOLNONEX_DATA") ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".solnonex");

        // Starts the app as Android does, in a new process: the application, then the MainLauncher
        // activity.
        public static void Launch(Assembly app, Type resourceClass, string dataFolder)
        {
            if (AppAssembly != null)
            {
                NewProcess(app);
            }
            else
            {
                // An exception no app code catches ends the app on a phone: it is recorded as a
                // crash; one from a process that has ended is gone with it.
                System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e =>
                {
                    if (processOfThread.Value == process && !Killed)
                    {
                        Crash(e);
                    }
                    return true;
                });
            }
            processOfThread.Value = ++process;
            AppAssembly = app;
            ResourceClass = resourceClass;
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Killed = false;
            background = false;
            MainLooper = new Looper("main");
            MainLooper.Post(() => SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper)));
            App = new PhoneApplication();
            Resources.Load(resourceClass);
            Type main = Activities().First(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
            StartActivity(new Intent(App, main) { Action = Intent.ActionMain });
        }

        // Ends the run: every activity and service is destroyed, the looper stops.
        public static void Shutdown()
        {
            if (MainLooper == null)
            {
                return;
            }
            if (!Killed)
            {
                try
                {
                    MainLooper.Invoke(() =>
                    {
                        foreach (Activity activity in Stack().AsEnumerable().Reverse())
                        {
                            Destroy(activity);
                        }
                        foreach (Service service in RunningServices())
                        {
                            DestroyService(service);
                        }
                        return true;
                    });
                }
                catch (Exception e)
                {
                    Crash(e);
                }
            }
            Kill();
            lock (sync)
            {
                stack.Clear();
                services.Clear();
                receivers.Clear();
                notifications.Clear();
                foreground.Clear();
                denied.Clear();
                dialogs.Clear();
            }
        }

        // A new process starts the app's static state afresh: static fields go back to their
        // defaults and the static constructors run again.
        static void NewProcess(Assembly app)
        {
            string[] platform = { "System", "Microsoft", "Newtonsoft", "SkiaSharp", "AndroidStubs", "netstandard", "mscorlib" };
            IEnumerable<Assembly> own = new[] { app }.Concat(app.GetReferencedAssemblies().Where(n => !platform.Any(p => n.Name.StartsWith(p))).Select(Assembly.Load));
            foreach (Type type in own.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer != null)
                {
                    System.Reflection.Emit.DynamicMethod rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                    System.Reflection.Emit.ILGenerator il = rerun.GetILGenerator();
                    il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                    il.Emit(System.Reflection.Emit.OpCodes.Ret);
                    ((Action)rerun.CreateDelegate(typeof(Action)))();
                }
            }
        }

        static void Kill()
        {
            Killed = true;
            Radio.EndProcess();
            MainLooper?.Quit();
        }

        public static void Record(string kind, string text)
        {
            Event e = new Event(kind, text);
            lock (events)
            {
                events.Add(e);
                Monitor.PulseAll(events);
            }
            Recorded?.Invoke(e);
        }

        public static void Crash(Exception e) => Record("crash", e.ToString());

        public static List<Event> Events()
        {
            lock (events)
            {
                return new List<Event>(events);
            }
        }

        public static void ClearEvents()
        {
            lock (events)
            {
                events.Clear();
            }
        }

        // Waits until an event of the kind whose text satisfies the test has been recorded.
        public static Event WaitFor(string kind, Func<string, bool> test, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            lock (events)
            {
                int seen = 0;
                while (true)
                {
                    for (; seen < events.Count; seen++)
                    {
                        if (events[seen].Kind == kind && (test == null || test(events[seen].Text)))
                        {
                            return events[seen];
                        }
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                    {
                        return null;
                    }
                    Monitor.Wait(events, left);
                }
            }
        }

        // Runs the action on the UI thread and waits for it.
        public static T OnUi<T>(Func<T> func) => MainLooper.Invoke(func);
        public static void OnUi(Action action) => MainLooper.Invoke(() => { action(); return true; });

        public static Activity Foreground
        {
            get
            {
                lock (sync)
                {
                    return background || stack.Count == 0 ? null : stack[stack.Count - 1];
                }
            }
        }

        public static Activity Top
        {
            get
            {
                lock (sync)
                {
                    return stack.Count == 0 ? null : stack[stack.Count - 1];
                }
            }
        }

        public static List<Activity> Stack()
        {
            lock (sync)
            {
                return new List<Activity>(stack);
            }
        }

        public static List<Service> RunningServices()
        {
            lock (sync)
            {
                return services.Values.ToList();
            }
        }

        public static Dictionary<int, Notification> Notifications()
        {
            lock (sync)
            {
                return new Dictionary<int, Notification>(notifications);
            }
        }

        static IEnumerable<Type> Activities() => AppAssembly.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>() != null);

        // The activity that answers an intent: the named one, else the one whose intent filter
        // takes the action, data scheme and host. Null: another app's job.
        static Type Resolve(Intent intent)
        {
            if (intent.Component != null)
            {
                return intent.Component;
            }
            foreach (Type type in Activities())
            {
                foreach (IntentFilterAttribute filter in type.GetCustomAttributes<IntentFilterAttribute>())
                {
                    if (!filter.Actions.Contains(intent.Action))
                    {
                        continue;
                    }
                    // Only the action, data scheme and host are matched, and the first match wins;
                    // Android also checks categories and MIME types and lets the user choose when
                    // several activities match.
                    if (intent.Data == null ? filter.DataScheme == null : filter.DataScheme == intent.Data.Scheme && (filter.DataHost == null || filter.DataHost == intent.Data.Host))
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        public static void StartActivity(Intent intent) => StartActivity(null, intent, -1);

        static void StartActivity(Activity caller, Intent intent, int requestCode)
        {
            MainLooper.Post(() =>
            {
                Type type = Resolve(intent);
                if (type == null)
                {
                    OtherApp(caller, intent, requestCode);
                    return;
                }
                background = false;
                LaunchMode mode = type.GetCustomAttribute<ActivityAttribute>().LaunchMode;
                Activity top = Top;
                Activity existing = Stack().LastOrDefault(a => a.GetType() == type);
                if (existing != null && ((mode == LaunchMode.SingleTop && existing == top) || mode == LaunchMode.SingleInstance || mode == LaunchMode.SingleTask))
                {
                    bool wasTop = existing == top;
                    if (wasTop && top.IsResumed)
                    {
                        top.Pause();
                    }
                    else if (!wasTop)
                    {
                        top?.Pause();
                        lock (sync)
                        {
                            // The existing activity only moves to the top here, and the activities
                            // above it stay; Android destroys those for singleTask.
                            stack.Remove(existing);
                            stack.Add(existing);
                        }
                    }
                    existing.PerformNewIntent(intent);
                    // Here the new intent replaces the activity's intent; on Android, getIntent
                    // keeps the original unless the activity calls setIntent.
                    existing.Intent = intent;
                    Show(existing);
                    if (!wasTop)
                    {
                        top?.Stop();
                    }
                    return;
                }
                if (top != null && top.IsResumed)
                {
                    top.Pause();
                }
                Activity activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                activity.Caller = caller;
                activity.RequestCode = requestCode;
                lock (sync)
                {
                    stack.Add(activity);
                }
                Record("activity", type.Name + " created");
                // The saved state is always null here: activities are never rebuilt from a bundle,
                // as Android does after a configuration change.
                activity.PerformCreate(null);
                if (!activity.IsFinishing)
                {
                    Show(activity);
                }
                if (top != null && top != activity && top.IsStarted)
                {
                    top.Stop();
                }
            });
        }

        static void Show(Activity activity)
        {
            if (!activity.IsStarted)
            {
                activity.PerformStart();
            }
            if (!activity.IsResumed)
            {
                activity.PerformResume();
            }
            MainLooper.Post(Frame);
        }

        // A frame: the foreground activity's views laid out on the screen (Layouts.Pass). One is
        // drawn after an activity shows and before each of the user's actions (Driver).
        public static void Frame()
        {
            View content = Foreground?.ContentView;
            if (content != null)
            {
                Layouts.Pass(content, Metrics.WidthPixels, Metrics.HeightPixels);
            }
        }

        // The dialogs on the screen, the last shown on top.
        public static void Showing(Dialog dialog, bool shown)
        {
            lock (sync)
            {
                dialogs.Remove(dialog);
                if (shown)
                {
                    dialogs.Add(dialog);
                }
            }
        }

        public static List<Dialog> Dialogs()
        {
            lock (sync)
            {
                return new List<Dialog>(dialogs);
            }
        }

        // Another app takes the intent (chooser, settings, browser): ours goes behind it until the
        // user comes back (back, resume). The gallery (also picked in a chooser) answers at once
        // with its picture.
        static void OtherApp(Activity caller, Intent intent, int requestCode)
        {
            Record("intent", intent.Action + (intent.Data != null ? " " + intent.Data : "") + Extras(intent));
            Activity top = Foreground;
            Intent target = intent.Action == Intent.ActionChooser ? (Intent)intent.Extras[Intent.ExtraIntent] : intent;
            if (target.Action == Intent.ActionGetContent && caller != null)
            {
                string file = GalleryFile;
                Intent data = file == null ? null : new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file)));
                top?.Pause();
                caller.PerformActivityResult(requestCode, data == null ? Result.Canceled : Result.Ok, data);
                if (top != null)
                {
                    Show(top);
                }
                return;
            }
            if (top != null)
            {
                background = true;
                top.Stop();
            }
        }

        static string Extras(Intent intent)
        {
            string text = "";
            foreach (var pair in intent.Extras)
            {
                text += " " + pair.Key + "=" + (pair.Value is Intent inner ? "{" + inner.Action + " " + inner.Type + Extras(inner) + " }" : pair.Value);
            }
            return text;
        }

        public static void StartActivityForResult(Activity caller, Intent intent, int requestCode) => StartActivity(caller, intent, requestCode);

        public static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            MainLooper.Post(() =>
            {
                if (activity.IsDestroyed)
                {
                    return;
                }
                bool wasTop = activity == Top;
                lock (sync)
                {
                    stack.Remove(activity);
                }
                if (wasTop)
                {
                    activity.Pause();
                    Activity below = Top;
                    if (below != null && !background)
                    {
                        Show(below);
                    }
                }
                Destroy(activity);
            });
        }

        static void Destroy(Activity activity)
        {
            activity.Pause();
            activity.Stop();
            if (!activity.IsDestroyed)
            {
                activity.IsDestroyed = true;
                activity.PerformDestroy();
                Record("activity", activity.GetType().Name + " destroyed");
            }
            lock (sync)
            {
                stack.Remove(activity);
            }
        }

        // The task goes to the background (home button, MoveTaskToBack).
        public static bool MoveTaskToBack(Activity activity)
        {
            MainLooper.Post(() =>
            {
                Activity top = Top;
                background = true;
                Record("task", "moved to the background");
                if (top != null)
                {
                    top.Pause();
                    top.Stop();
                }
            });
            // The activity argument is ignored and the result is always true; Android's
            // moveTaskToBack returns false when the task is not moved.
            return true;
        }

        // The task comes back to the foreground.
        public static void Resume()
        {
            MainLooper.Post(() =>
            {
                background = false;
                Activity top = Top;
                if (top != null)
                {
                    Record("task", "back in the foreground");
                    Show(top);
                }
            });
        }

        public static void Home() => MoveTaskToBack(Top);

        // Back: the foreground activity handles it; from another app it returns to ours.
        public static void Back()
        {
            MainLooper.Post(() =>
            {
                if (background)
                {
                    Resume();
                }
                else
                {
                    Foreground?.OnBackPressed();
                }
            });
        }

        public static ComponentName StartService(Intent intent)
        {
            MainLooper.Post(() =>
            {
                Service service;
                lock (sync)
                {
                    services.TryGetValue(intent.Component, out service);
                }
                if (service == null)
                {
                    service = (Service)Activator.CreateInstance(intent.Component);
                    lock (sync)
                    {
                        services[intent.Component] = service;
                    }
                    Record("service", intent.Component.Name + " created");
                    service.OnCreate();
                }
                // The flags are always 0 and the value OnStartCommand returns is ignored; Android
                // uses that value to decide whether to restart the service after its process is
                // killed.
                service.OnStartCommand(intent, 0, ++startId);
            });
            // A ComponentName comes back at once, before the service exists; Android gives null
            // when no such service is found.
            return new ComponentName(App, intent.Component);
        }

        public static bool StopService(Intent intent)
        {
            Service service;
            lock (sync)
            {
                services.TryGetValue(intent.Component, out service);
            }
            if (service != null)
            {
                StopSelf(service);
            }
            return service != null;
        }

        // Never on the calling thread: posted to the UI thread.
        public static void StopSelf(Service service) => MainLooper.Post(() => DestroyService(service));

        static void DestroyService(Service service)
        {
            lock (sync)
            {
                if (!services.TryGetValue(service.GetType(), out Service running) || running != service)
                {
                    return;
                }
                services.Remove(service.GetType());
            }
            service.OnDestroy();
            Record("service", service.GetType().Name + " destroyed");
        }

        public static void StartForeground(Service service, int id, Notification notification)
        {
            lock (sync)
            {
                foreground[service] = id;
            }
            Notify(id, notification);
        }

        // With removeNotification the notification the service put up with StartForeground goes.
        public static void StopForeground(Service service, bool removeNotification)
        {
            int id;
            bool wasForeground;
            lock (sync)
            {
                wasForeground = foreground.Remove(service, out id);
            }
            if (wasForeground && removeNotification)
            {
                CancelNotification(id);
            }
        }

        public static void Notify(int id, Notification notification)
        {
            lock (sync)
            {
                notifications[id] = notification;
            }
            Record("notification", id + ": " + notification.Title + " - " + notification.Text);
        }

        public static void CancelNotification(int id)
        {
            bool removed;
            lock (sync)
            {
                removed = notifications.Remove(id);
            }
            if (removed)
            {
                Record("notification", id + ": cancelled");
            }
        }

        // A tap on a notification opens its intent (or its first action's).
        public static bool TapNotification(int id)
        {
            Notification notification;
            lock (sync)
            {
                notifications.TryGetValue(id, out notification);
            }
            PendingIntent pending = notification?.ContentIntent ?? notification?.Actions.FirstOrDefault()?.Intent;
            if (pending == null)
            {
                return false;
            }
            StartActivity(pending.Intent);
            return true;
        }

        public static Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (sync)
            {
                receivers.Add((receiver, filter));
            }
            // This is always null here; Android returns the current sticky broadcast that matches
            // the filter, if there is one.
            return null;
        }

        public static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (sync)
            {
                if (receivers.RemoveAll(r => r.receiver == receiver) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        public static void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (sync)
            {
                // Receivers are chosen by action alone; Android's filter matching also checks
                // categories and data.
                targets = receivers.Where(r => r.filter.HasAction(intent.Action)).Select(r => r.receiver).ToList();
            }
            foreach (BroadcastReceiver receiver in targets)
            {
                MainLooper.Post(() => receiver.OnReceive(App, intent));
            }
        }

        public static void Deny(string permission)
        {
            lock (sync)
            {
                denied.Add(permission);
            }
        }

        public static void Grant(string permission)
        {
            lock (sync)
            {
                denied.Remove(permission);
            }
        }

        public static Permission CheckSelfPermission(string permission)
        {
            lock (sync)
            {
                // Every permission counts as granted until Deny is called, while on Android
                // dangerous permissions start out denied.
                return denied.Contains(permission) ? Permission.Denied : Permission.Granted;
            }
        }

        // The system's dialog covers the activity; the user answers: what is denied stays denied.
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Record("permissions", "asked: " + string.Join(", ", permissions));
            MainLooper.Post(() =>
            {
                bool resumed = activity.IsResumed;
                activity.Pause();
                activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(CheckSelfPermission).ToArray());
                if (resumed)
                {
                    activity.PerformResume();
                }
            });
        }

        /// <summary>
        /// This is true whenever the permission is denied; Android also gives false before the
        /// first request and after the user asks not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(string permission) => CheckSelfPermission(permission) == Permission.Denied;

        public static void KillProcess()
        {
            Record("process", "killed");
            // Code after this call keeps running; Android's killProcess on its own process ends it
            // at once.
            Kill();
        }
    }

    // The application object and the context behind every activity and service.
    public class PhoneApplication : Application
    {
        readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
        readonly Android.Content.Res.Resources resources = new Android.Content.Res.Resources();
        readonly Android.Content.Res.AssetManager assets = new Android.Content.Res.AssetManager();
        readonly PhonePackageManager packageManager = new PhonePackageManager();
        readonly ContentResolver contentResolver = new ContentResolver();
        readonly Android.App.NotificationManager notificationManager = new Android.App.NotificationManager();
        readonly Android.OS.Vibrator vibrator = new Android.OS.Vibrator();
        readonly Android.Bluetooth.BluetoothManager bluetoothManager = new Android.Bluetooth.BluetoothManager();
        readonly Android.Locations.LocationManager locationManager = new Android.Locations.LocationManager();
        readonly Android.Hardware.Camera2.CameraManager cameraManager = new Android.Hardware.Camera2.CameraManager();

        public override Context ApplicationContext => this;
        public override Android.Content.Res.AssetManager Assets => assets;
        public override Android.Content.Res.Resources Resources => resources;
        public override PackageManager PackageManager => packageManager;
        public override string PackageName => Stubs.Resources.PackageName;
        public override ContentResolver ContentResolver => contentResolver;

        public override Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return notificationManager;
                case VibratorService: return vibrator;
                case BluetoothService: return bluetoothManager;
                case LocationService: return locationManager;
                case CameraService: return cameraManager;
                // Only these five services exist here, and any other name gives null; Android
                // returns managers for many more names.
                default: return null;
            }
        }

        public override Permission CheckSelfPermission(string permission) => Phone.CheckSelfPermission(permission);

        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                // The file creation mode is ignored here.
                if (!preferences.TryGetValue(name, out SharedPreferences prefs))
                {
                    prefs = new SharedPreferences(Path.Combine(Phone.DataFolder, "shared_prefs", name + ".json"));
                    preferences[name] = prefs;
                }
                return prefs;
            }
        }

        public override void StartActivity(Intent intent) => Phone.StartActivity(intent);
        public override ComponentName StartService(Intent service) => Phone.StartService(service);
        public override bool StopService(Intent service) => Phone.StopService(service);
        public override void SendBroadcast(Intent intent) => Phone.SendBroadcast(intent);
        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Phone.RegisterReceiver(receiver, filter);
        public override void UnregisterReceiver(BroadcastReceiver receiver) => Phone.UnregisterReceiver(receiver);
    }

    class PhonePackageManager : PackageManager
    {
        /// <summary>
        /// The flags are ignored, and any package name gets an answer carrying this app's version;
        /// Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public override PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { PackageName = packageName, VersionName = Resources.VersionName, VersionCode = Resources.VersionCode };
        /// <summary>
        /// Only the camera and Bluetooth LE features are reported, whatever the machine; Android
        /// answers from the device's hardware.
        /// </summary>
        public override bool HasSystemFeature(string name) => name == FeatureCamera || name == FeatureBluetoothLe;
    }
}
