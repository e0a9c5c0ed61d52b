// Stand-in for Android.Content (and .PM, .Res) of Xamarin.Android: contexts, intents, receivers,
// shared preferences, package manager and resources, as far as the app calls them.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string CameraService = "camera";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => Application.Context;
        public virtual AssetManager Assets => Application.Context.Assets;
        public virtual Resources Resources => Application.Context.Resources;
        public virtual PackageManager PackageManager => Application.Context.PackageManager;
        public virtual string PackageName => Application.Context.PackageName;
        public virtual ContentResolver ContentResolver => Application.Context.ContentResolver;

        public string GetString(int resId) => Resources.GetString(resId);
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual Java.Lang.Object GetSystemService(string name) => Application.Context.GetSystemService(name);
        public virtual Permission CheckSelfPermission(string permission) => Application.Context.CheckSelfPermission(permission);
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Application.Context.GetSharedPreferences(name, mode);

        public virtual void StartActivity(Intent intent) => Application.Context.StartActivity(intent);
        public virtual ComponentName StartService(Intent service) => Application.Context.StartService(service);
        public virtual bool StopService(Intent service) => Application.Context.StopService(service);
        public virtual void SendBroadcast(Intent intent) => Application.Context.SendBroadcast(intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Application.Context.RegisterReceiver(receiver, filter);
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Application.Context.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
        ReorderToFront = 0x00020000,
        ClearTask = 0x00008000,
        GrantReadUriPermission = 0x00000001,
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { ClassName = type.FullName; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Type Component { get; set; }
        public IDictionary<string, object> Extras => extras;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) => this;

        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { extras[name] = value; return this; }

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out object v) && v is int i ? i : defaultValue;

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.extras[ExtraIntent] = target;
            chooser.extras[ExtraTitle] = title;
            return chooser;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        long GetLong(string key, long defValue);
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    public interface IDialogInterface : IJavaObject
    {
        void Dismiss();
        void Cancel();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public virtual Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
        KeyboardHidden = 0x20,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public abstract class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";

        public abstract PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags);
        public abstract bool HasSystemFeature(string name);
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        public AssetFileDescriptor(string path) { FilePath = path; Length = new FileInfo(path).Length; }
        internal string FilePath { get; }
        public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor(FilePath);
        public long StartOffset => 0;
        public long Length { get; }
        public void Close() { }
    }

    public class TypedArray : Java.Lang.Object
    {
        public void Recycle() { }
    }
}
