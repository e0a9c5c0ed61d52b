// The app's resources and assets as the built APK would hold them: ids come from the app's
// Resource class (made by aapt), values from Resources/values/*.xml, the manifest's facts from
// Properties/AndroidManifest.xml, assets from Assets/. All are read from the output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Stubs
{
    public static class Resources
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<int, (string type, string name)> names = new Dictionary<int, (string, string)>();
        static readonly Dictionary<(string type, string name), int> ids = new Dictionary<(string, string), int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, string> colors = new Dictionary<string, string>();

        public static string Root => AppContext.BaseDirectory;
        public static string PackageName { get; private set; } = "";
        public static string VersionName { get; private set; } = "";
        public static int VersionCode { get; private set; }

        public static void Load(Type resourceClass)
        {
            lock (names)
            {
                names.Clear();
                ids.Clear();
                strings.Clear();
                colors.Clear();
                foreach (Type nested in resourceClass.GetNestedTypes())
                {
                    string type = Xamarin(nested.Name);
                    foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int id = (int)field.GetValue(null);
                        names[id] = (type, field.Name);
                        ids[(type, field.Name)] = id;
                    }
                }
                foreach (string file in Directory.GetFiles(Path.Combine(Root, "Resources", "values"), "*.xml"))
                {
                    foreach (XElement element in XDocument.Load(file).Root.Elements())
                    {
                        string name = (string)element.Attribute("name");
                        if (element.Name == "string")
                        {
                            strings[name] = Unescape(element.Value);
                        }
                        else if (element.Name == "color")
                        {
                            colors[name] = element.Value.Trim();
                        }
                    }
                }
                XElement manifest = XDocument.Load(Path.Combine(Root, "Properties", "AndroidManifest.xml")).Root;
                PackageName = (string)manifest.Attribute("package");
                VersionName = (string)manifest.Attribute(android + "versionName");
                VersionCode = int.Parse((string)manifest.Attribute(android + "versionCode") ?? "1");
            }
        }

        // Xamarin's nested class names against aapt's resource types.
        static string Xamarin(string nested)
        {
            switch (nested)
            {
                case "Animation": return "anim";
                case "Attribute": return "attr";
                default: return nested.ToLowerInvariant();
            }
        }

        static string Unescape(string text) => text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        public static (string type, string name) NameOf(int id)
        {
            lock (names)
            {
                if (!names.TryGetValue(id, out var name))
                {
                    throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
                }
                return name;
            }
        }

        public static int IdOf(string type, string name)
        {
            lock (names)
            {
                return ids.TryGetValue((type, name), out int id) ? id : 0;
            }
        }

        // "@string/x" gives the string, anything else is itself.
        public static string Text(string value)
        {
            if (value != null && value.StartsWith("@string/"))
            {
                lock (names)
                {
                    return strings.TryGetValue(value.Substring(8), out string text) ? text : value;
                }
            }
            return value;
        }

        public static string GetString(int id)
        {
            var name = NameOf(id);
            lock (names)
            {
                return strings.TryGetValue(name.name, out string text) ? text : throw new Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            }
        }

        public static Color GetColor(int id)
        {
            var name = NameOf(id);
            string value;
            lock (names)
            {
                // A color id whose value is not a simple color entry gives a KeyNotFoundException
                // in this stub, where Android throws Resources.NotFoundException.
                value = colors[name.name];
            }
            return value.StartsWith("@color/") ? GetColor(IdOf("color", value.Substring(7))) : Color.ParseColor(value);
        }

        // A drawable or mipmap: its picture file, or a blank one.
        public static Drawable GetDrawable(int id)
        {
            var name = NameOf(id);
            string folder = Path.Combine(Root, "Resources", name.type);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name.name + ".*").FirstOrDefault() : null;
            Bitmap bitmap = file == null ? null : BitmapFactory.DecodeFile(file);
            return new BitmapDrawable(null, bitmap ?? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888));
        }

        public static string LayoutFile(int id) => Path.Combine(Root, "Resources", "layout", NameOf(id).name + ".xml");

        // The defaults of an xml resource of <entry><key/><value/></entry> pairs.
        public static Dictionary<string, string> ReadDefaults(int id)
        {
            XDocument doc = XDocument.Load(Path.Combine(Root, "Resources", "xml", NameOf(id).name + ".xml"));
            return doc.Root.Elements("entry").ToDictionary(e => e.Element("key").Value.Trim(), e => e.Element("value").Value.Trim());
        }

        public static string AssetPath(string path) => Path.Combine(Root, "Assets", path);
    }

    // SharedPreferences kept in a JSON-like text file of key/type/value lines.
    public class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly string file;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal SharedPreferences(string file)
        {
            this.file = file;
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split(new[] { '\t' }, 3);
                    string value = Uri.UnescapeDataString(parts[2]);
                    values[Uri.UnescapeDataString(parts[0])] = parts[1] == "s" ? value : parts[1] == "i" ? int.Parse(value) : parts[1] == "l" ? long.Parse(value) : (object)bool.Parse(value);
                }
            }
        }

        T Get<T>(string key, T defValue)
        {
            lock (values)
            {
                // A value stored under another type gives defValue in this stub, where Android's
                // SharedPreferences getters throw ClassCastException.
                return values.TryGetValue(key, out object v) && v is T t ? t : defValue;
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public bool Contains(string key) { lock (values) { return values.ContainsKey(key); } }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Save(Dictionary<string, object> changes, bool clear)
        {
            lock (values)
            {
                if (clear)
                {
                    values.Clear();
                }
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        values.Remove(change.Key);
                    }
                    else
                    {
                        values[change.Key] = change.Value;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, values.Select(v => Uri.EscapeDataString(v.Key) + "\t" + (v.Value is string ? "s" : v.Value is int ? "i" : v.Value is long ? "l" : "b") + "\t" + Uri.EscapeDataString(v.Value.ToString())));
            }
        }

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            internal Editor(SharedPreferences owner) { this.owner = owner; }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutLong(string key, long value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public bool Commit() { owner.Save(changes, clear); return true; }
            /// <summary>
            /// Apply writes the file at once on the calling thread in this stub, where Android
            /// applies in memory and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources() { }

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics => Stubs.Phone.Metrics;

        public string GetString(int id) => Stubs.Resources.GetString(id);
        /// <summary>
        /// The arguments are put in with .NET string.Format, so "{0}" placeholders are filled but
        /// Android's "%s" and "%1$s" ones are left as they are.
        /// </summary>
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => string.Format(Stubs.Resources.GetString(id), formatArgs);
        public Color GetColor(int id) => Stubs.Resources.GetColor(id);
        /// <summary>
        /// The theme is ignored in this stub, where Android uses it to resolve theme attributes in
        /// the color.
        /// </summary>
        public Color GetColor(int id, Theme theme) => Stubs.Resources.GetColor(id);
        public Drawable GetDrawable(int id) => Stubs.Resources.GetDrawable(id);
        public Drawable GetDrawable(int id, Theme theme) => Stubs.Resources.GetDrawable(id);

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager() { }

        public Stream Open(string fileName)
        {
            string path = Stubs.Resources.AssetPath(fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }

        public AssetFileDescriptor OpenFd(string fileName)
        {
            string path = Stubs.Resources.AssetPath(fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return new AssetFileDescriptor(path);
        }

        public string[] List(string path)
        {
            string folder = Stubs.Resources.AssetPath(path);
            return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
        }
    }
}
