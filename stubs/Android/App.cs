// Stand-in for Android.App of Xamarin.Android: the application, activities, services, dialogs and
// notifications. What the phone would do (lifecycle, screen, notification shade) is played by
// Stubs.Phone.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public static Context Context => Stubs.Phone.App;

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnCreate() { }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public class Activity : ContextWrapper
    {
        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Intent Intent { get; set; }
        public virtual Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        internal View ContentView { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnDetachedFromWindow() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void SetContentView(int layoutResID) { ContentView = Stubs.Layouts.Inflate(this, layoutResID, null); }
        public virtual void SetContentView(View view) { ContentView = view; }
        public virtual void SetTheme(int resid) { }
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        public View FindViewById(int id) => FindViewById<View>(id);

        public void RunOnUiThread(Action action) => Stubs.Phone.Looper.Run(action);
        public virtual void Finish() => Stubs.Phone.Finish(this);
        public virtual bool MoveTaskToBack(bool nonRoot) => Stubs.Phone.MoveTaskToBack(this);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Stubs.Phone.StartActivityForResult(this, intent, requestCode);
        /// <summary>
        /// This stub stores nothing, so these values never reach the caller's OnActivityResult.
        /// Android keeps the result and delivers it when the activity finishes.
        /// </summary>
        public virtual void SetResult([GeneratedEnum] Result resultCode) { }
        public virtual void SetResult([GeneratedEnum] Result resultCode, Intent data) { }
        public void RequestPermissions(string[] permissions, int requestCode) => Stubs.Phone.RequestPermissions(this, permissions, requestCode);
        public virtual bool ShouldShowRequestPermissionRationale(string permission) => Stubs.Phone.ShouldShowRequestPermissionRationale(permission);

        public IWindowManager WindowManager => Window.WindowManager;

        // Called by Stubs.Phone, which plays Android's activity manager.
        internal Activity Caller;
        internal int RequestCode;
        internal bool IsStarted;
        internal bool IsResumed;
        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() { IsStarted = true; OnStart(); }
        internal void PerformResume() { IsResumed = true; OnResume(); }
        internal void Pause() { if (IsResumed) { IsResumed = false; OnPause(); } }
        internal void Stop() { Pause(); if (IsStarted) { IsStarted = false; OnStop(); } }
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public abstract class Service : ContextWrapper
    {
        public Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }

        public void StartForeground(int id, Notification notification) => Stubs.Phone.StartForeground(this, id, notification);
        public void StopForeground(bool removeNotification) => Stubs.Phone.StopForeground(this, removeNotification);
        public void StopSelf() => Stubs.Phone.StopSelf(this);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Icon { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public bool ShowWhenLocked { get; set; }
        public bool TurnScreenOn { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        public virtual void Show() { IsShowing = true; Stubs.Phone.Showing(this, true); Stubs.Phone.Record("dialog", Describe()); }
        public virtual void Dismiss() { IsShowing = false; Stubs.Phone.Showing(this, false); }
        public virtual void Cancel() => Dismiss();
        public virtual void Hide() => Dismiss();
        internal virtual string Describe() => GetType().Name;
    }

    public class AlertDialog : Dialog
    {
        internal string Title;
        internal string Message;
        internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> Buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

        AlertDialog(Context context) : base(context) { }

        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;

        internal override string Describe() => Title + ": " + Message + " [" + string.Join("|", new List<(string, EventHandler<DialogClickEventArgs>)>(Buttons.Values).ConvertAll(b => b.Item1)) + "]";

        // Plays a tap on one of the dialog's buttons.
        public void Click(int which)
        {
            // The dialog is dismissed before the handler runs, so the handler sees IsShowing as
            // false. On Android the button's listener runs first and the dismiss follows.
            Dismiss();
            if (Buttons.TryGetValue(which, out var button))
            {
                button.handler?.Invoke(this, new DialogClickEventArgs(which));
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetTitle(int titleId) { dialog.Title = dialog.Context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetMessage(int messageId) { dialog.Message = dialog.Context.GetString(messageId); return this; }
            /// <summary>
            /// The flag is ignored in this stub. On Android, false stops Back and taps outside the
            /// dialog from cancelling it.
            /// </summary>
            public Builder SetCancelable(bool cancelable) { return this; }
            /// <summary>
            /// The view is dropped here, whereas Android shows it as the dialog's body.
            /// </summary>
            public Builder SetView(View view) { return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[ButtonPositive] = (text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(dialog.Context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons[ButtonNegative] = (text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(dialog.Context.GetString(textId), handler);
            /// <summary>
            /// Each call returns the same dialog, whereas Android's Create builds a new one every
            /// time.
            /// </summary>
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1,
        Secret = -1,
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000,
        OneShot = 0x40000000,
    }

    public class Notification : Java.Lang.Object
    {
        public const string CategoryAlarm = "alarm";
        public const string CategoryService = "service";

        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public List<Action> Actions { get; } = new List<Action>();

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent) { Title = title; Intent = intent; }
            public string Title { get; }
            public PendingIntent Intent { get; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            /// <summary>
            /// From here on, the icon, visibility, category, priority, channel and defaults are
            /// dropped. A built notification keeps only its title, text, content intent and
            /// actions, whereas Android keeps them all.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder AddAction(Action action) { notification.Actions.Add(action); return this; }
            public Builder SetVisibility(NotificationVisibility visibility) => this;
            public Builder SetCategory(string category) => this;
            public Builder SetPriority(int priority) => this;
            public Builder SetChannelId(string channelId) => this;
            public Builder SetDefaults(NotificationDefaults defaults) => this;
            public Notification Build() => notification;
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// Name and importance are not kept in this stub, unlike Android.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }
        public string Id { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal NotificationManager() { }
        public void Notify(int id, Notification notification) => Stubs.Phone.Notify(id, notification);
        public void Cancel(int id) => Stubs.Phone.CancelNotification(id);
        /// <summary>
        /// This registers nothing, and Notify in this stub does not check channels. Recent Android
        /// drops notifications posted to a channel that was never created.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }
    }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        public Intent Intent { get; }
        /// <summary>
        /// requestCode and flags are ignored, and each call gives a new object. Android matches
        /// pending intents by request code and intent, and with UpdateCurrent it replaces the
        /// extras of an existing one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}
