/*
 * Holds one static FirebaseAnalytics instance for the app and reads one Remote Config flag. Init
 * must run before any LogEvent, LogPhotoEvent or LogFlashEvent call, because those use the static
 * instance without a null check. Each logging method packs its arguments into a Bundle under fixed
 * keys and logs it under the given event name. GetRemoteConfig starts a fetch whose listener
 * copies the flash_enabled flag into FlashHelper.FlashEnabled and then runs the caller's callback.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System;
using System.Threading.Tasks;

namespace SolnoNex.Core
{
    public class FirebaseAnalyticsHelper
    {
        /// <summary>
        /// Remote Config key whose boolean value becomes FlashHelper.FlashEnabled after a
        /// successful fetch.
        /// </summary>
        public const string REMOTE_CONFIG_FLASH_FLAG = "flash_enabled";

        private static volatile FirebaseAnalytics firebaseAnalytics;

        /// <summary>
        /// Only the first Init call, from either an activity or a service, obtains the instance and
        /// logs an init event with state idle; later calls do nothing.
        /// </summary>
        public static void Init(Activity gui)
        {
            if (firebaseAnalytics == null)
            {
                firebaseAnalytics = FirebaseAnalytics.GetInstance(gui);
                Bundle param = new Bundle();
                param.PutString("state", "idle");
                firebaseAnalytics.LogEvent("init", param);
            }
        }

        /// <summary>
        /// Service overload for code running outside an activity, with the same first-call-only
        /// behaviour.
        /// </summary>
        public static void Init(Service service)
        {
            if (firebaseAnalytics == null)
            {
                firebaseAnalytics = FirebaseAnalytics.GetInstance(service);
                Bundle param = new Bundle();
                param.PutString("state", "idle");
                firebaseAnalytics.LogEvent("init", param);
            }
        }

        /// <summary>
        /// Every LogEvent overload stores pname under state. The overloads differ only in whether
        /// value is a double, int or string, and whether a description is added.
        /// </summary>
        public static void LogEvent(string name, string pname)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, double pvalue)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutDouble("value", pvalue);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, int pvalue)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutInt("value", pvalue);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, string pvalue)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutString("value", pvalue);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, double pvalue, string adddsc)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutDouble("value", pvalue);
            param.PutString("description", adddsc);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, int pvalue, string adddsc)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutInt("value", pvalue);
            param.PutString("description", adddsc);
            firebaseAnalytics.LogEvent(name, param);
        }

        public static void LogEvent(string name, string pname, string pvalue, string adddsc)
        {
            Bundle param = new Bundle();
            param.PutString("state", pname);
            param.PutString("value", pvalue);
            param.PutString("description", adddsc);
            firebaseAnalytics.LogEvent(name, param);
        }

        /// <summary>
        /// Logs only a description, without the state key that LogEvent adds.
        /// </summary>
        public static void LogPhotoEvent(string eventName, string eventDescription)
        {
            Bundle param = new Bundle();
            param.PutString("description", eventDescription);
            firebaseAnalytics.LogEvent(eventName, param);
        }

        /// <summary>
        /// Defaults come from the remote_config_defaults XML resource, and the listener is
        /// registered with MainViewActivity.Current. If either call throws, the exception is
        /// swallowed and action never runs.
        /// </summary>
        public static void GetRemoteConfig(Action action)
        {
            try
            {
                FirebaseRemoteConfig.Instance.SetDefaultsAsync(Resource.Xml.remote_config_defaults);
                FirebaseRemoteConfig.Instance.Fetch().AddOnCompleteListener(MainViewActivity.Current, new CompleteListener(action));
            }
            catch (Exception)
            {

            }
        }

        private class CompleteListener : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
        {
            private Action action;

            public CompleteListener(Action action)
            {
                this.action = action;
            }

            /// <summary>
            /// Leaves action null, so OnComplete only applies the flag.
            /// </summary>
            public CompleteListener()
            {
            }

            /// <summary>
            /// The flag is copied only when the fetch succeeded; otherwise FlashHelper.FlashEnabled
            /// keeps its previous value. The callback runs in both cases.
            /// </summary>
            public void OnComplete(Android.Gms.Tasks.Task task)
            {
                if (task.IsSuccessful)
                {
                    FirebaseRemoteConfig.Instance.Activate();
                    ElleVex.Flash.FlashHelper.FlashEnabled = FirebaseRemoteConfig.Instance.GetBoolean(REMOTE_CONFIG_FLASH_FLAG);
                }

                if (action != null)
                {
                    action();
                }
            }
        }

        public static void LogFlashEvent(ElleVex.Flash.FlashEvent flashEvent, string macAddress)
        {
            Bundle param = new Bundle();
            param.PutString("mac", macAddress);
            param.PutString("flash_status", flashEvent.ToString());
            // The event time is the device's local time as formatted text, not a UTC timestamp.
            param.PutString("flash_event_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            firebaseAnalytics.LogEvent("flash_event", param);
        }
    }
}
