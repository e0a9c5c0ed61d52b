// Stand-in for Firebase Analytics, Firebase Remote Config and Play services' Task
// (Xamarin.Firebase.*, Xamarin.GooglePlayServices.Tasks). Analytics events are printed and
// recorded; remote config takes its defaults from the app's xml resource and fetches without a
// network (the Host can set a value).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        FirebaseAnalytics() { }

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public void LogEvent(string name, Bundle parameters) => Stubs.Phone.Record("analytics", name + " " + parameters);
    }
}

namespace Firebase.RemoteConfig
{
    public class FirebaseRemoteConfig : Java.Lang.Object
    {
        readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        readonly Dictionary<string, string> active = new Dictionary<string, string>();

        FirebaseRemoteConfig() { }

        public static FirebaseRemoteConfig Instance { get; } = new FirebaseRemoteConfig();

        // Values "fetched from the server": the Host sets them.
        public static Dictionary<string, string> Server { get; } = new Dictionary<string, string>();

        public Android.Gms.Tasks.Task SetDefaultsAsync(int resourceId)
        {
            lock (defaults)
            {
                foreach (var pair in Stubs.Resources.ReadDefaults(resourceId))
                {
                    defaults[pair.Key] = pair.Value;
                }
            }
            return Android.Gms.Tasks.Task.Completed(true);
        }

        /// <summary>
        /// Completes at once as a success and contacts no server; Activate then copies the Host-set
        /// Server values.
        /// </summary>
        public Android.Gms.Tasks.Task Fetch() => Android.Gms.Tasks.Task.Completed(true);

        public Android.Gms.Tasks.Task Activate()
        {
            lock (defaults)
            {
                lock (Server)
                {
                    foreach (var pair in Server)
                    {
                        active[pair.Key] = pair.Value;
                    }
                }
            }
            return Android.Gms.Tasks.Task.Completed(true);
        }

        public bool GetBoolean(string key)
        {
            lock (defaults)
            {
                string value = active.TryGetValue(key, out string a) ? a : defaults.TryGetValue(key, out string d) ? d : "false";
                // Only "true" and "1" read as true here, while Firebase also accepts forms such as
                // "yes" and "on".
                return value == "true" || value == "1";
            }
        }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener : IJavaObject
    {
        void OnComplete(Task task);
    }

    public class Task : Java.Lang.Object
    {
        Task(bool successful) { IsSuccessful = successful; }

        public bool IsSuccessful { get; }

        internal static Task Completed(bool successful) => new Task(successful);

        public Task AddOnCompleteListener(Activity activity, IOnCompleteListener listener)
        {
            // The activity is ignored here, while Play services drops an activity-scoped listener
            // when that activity stops.
            Stubs.Phone.MainLooper.Post(() => listener.OnComplete(this));
            return this;
        }
    }
}
