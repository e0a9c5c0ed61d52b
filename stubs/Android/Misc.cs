// Stand-in for smaller parts of Xamarin.Android: Android.Util, Android.Net, Android.Preferences,
// Android.Provider, Android.Manifest, Android.Text.Format and the framework's Android.Resource.
using System;
using System.IO;
using Android.Content;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public int DensityDpi { get; set; }

        internal void CopyFrom(DisplayMetrics other)
        {
            WidthPixels = other.WidthPixels;
            HeightPixels = other.HeightPixels;
            Density = other.Density;
            ScaledDensity = other.ScaledDensity;
            DensityDpi = other.DensityDpi;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                default: return value;
            }
        }
    }

    public static class Log
    {
        /// <summary>
        /// These write to the console and return 0; Android's Log methods return the number of
        /// bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) { Console.WriteLine(tag + ": " + msg); return 0; }
        public static int Error(string tag, string msg) { Console.WriteLine(tag + ": " + msg); return 0; }
        public static int Info(string tag, string msg) { Console.WriteLine(tag + ": " + msg); return 0; }
    }

    public class Size : Java.Lang.Object
    {
        public Size(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public class SparseArray : Java.Lang.Object
    {
        readonly System.Collections.Generic.SortedDictionary<int, Java.Lang.Object> values = new System.Collections.Generic.SortedDictionary<int, Java.Lang.Object>();
        public void Put(int key, Java.Lang.Object value) => values[key] = value;
        public int Size() => values.Count;
        public int KeyAt(int index) => System.Linq.Enumerable.ElementAt(values.Keys, index);
    }

    // A Java byte[] as an object.
    public sealed class JavaBytes : Java.Lang.Object
    {
        internal JavaBytes(byte[] bytes) { Bytes = bytes; }
        internal byte[] Bytes { get; }
    }

    public class SparseIntArray : Java.Lang.Object
    {
        readonly System.Collections.Generic.Dictionary<int, int> values = new System.Collections.Generic.Dictionary<int, int>();
        public void Append(int key, int value) => values[key] = value;
        public int Get(int key) => values.TryGetValue(key, out int v) ? v : 0;
    }
}

namespace Android.Net
{
    // A Uri: file:// Uris name files on this machine; content:// Uris of the FileProvider name files
    // under the app's data folder.
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly System.Uri uri;
        readonly string text;

        Uri(string text)
        {
            this.text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public string Scheme => uri?.Scheme;
        public string Host => uri?.Host;
        public string Path => uri == null ? text : System.Uri.UnescapeDataString(uri.AbsolutePath);

        public string GetQueryParameter(string key)
        {
            if (uri == null || string.IsNullOrEmpty(uri.Query))
            {
                return null;
            }
            foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (System.Uri.UnescapeDataString(kv[0]) == key)
                {
                    return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "";
                }
            }
            return null;
        }

        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri other && other.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => (context ?? Android.App.Application.Context).GetSharedPreferences(Android.App.Application.Context.PackageName + "_preferences", FileCreationMode.Private);
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class MediaStore
    {

        public static class Images
        {
            public static class Media
            {
                public static Android.Graphics.Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    using (Stream stream = cr.OpenInputStream(url))
                    {
                        return Android.Graphics.BitmapFactory.DecodeStream(stream);
                    }
                }
            }
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string Camera = "android.permission.CAMERA";
            public const string ForegroundService = "android.permission.FOREGROUND_SERVICE";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string Vibrate = "android.permission.VIBRATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    // The framework's own resources, with the ids Android gives them.
    public class Resource
    {
        public class Id
        {
            public const int Message = 16908299;
        }
    }
}

namespace Android.Text.Format
{
    public static class Formatter
    {
    }
}

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TargetApiAttribute : Attribute
    {
    }
}
