// The user's hands: what a user does to the phone (start the app, what the page calls, taps,
// back/home, links, switches, permissions) and to the soother beside it, one method each. The Host reads them as typed
// commands (Execute); tests call the same methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Stubs
{
    public static class Driver
    {
        public static void Launch(Assembly app, Type resourceClass, string dataFolder) => Phone.Launch(app, resourceClass, dataFolder);

        public static void Quit() => Phone.Shutdown();

        // Calls a method of an object that the foreground page has registered (AddJavascriptInterface),
        // from another thread, as the page's script would. Gives the method's answer.
        public static string Js(string objectName, string method, string argument = null)
        {
            WebView webView = Phone.OnUi(() => Find<WebView>(Phone.Foreground?.ContentView));
            if (webView == null)
            {
                throw new InvalidOperationException("no page in the foreground");
            }
            Java.Lang.Object target = webView.GetJavascriptInterface(objectName) ?? throw new InvalidOperationException("no object " + objectName);
            MethodInfo info = target.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetCustomAttribute<JavascriptInterfaceAttribute>() != null)
                ?? throw new InvalidOperationException("no method " + objectName + "." + method);
            ParameterInfo[] parameters = info.GetParameters();
            object[] args = parameters.Length == 0 ? new object[0] : new[] { Convert.ChangeType(argument, parameters[0].ParameterType) };
            try
            {
                return Task.Run(() => info.Invoke(target, args)).Result?.ToString();
            }
            catch (AggregateException e) when (e.InnerException is TargetInvocationException t)
            {
                throw t.InnerException;
            }
        }

        public static View FindView(string idName)
        {
            int id = Resources.IdOf("id", idName);
            View view = Phone.OnUi(() => Phone.Foreground?.FindViewById(id));
            return view ?? throw new InvalidOperationException("no view " + idName + " on the screen");
        }

        public static bool Click(string idName)
        {
            View view = FindView(idName);
            return Phone.OnUi(() => view.PerformClick());
        }

        public static void Seek(string idName, int progress)
        {
            SeekBar bar = (SeekBar)FindView(idName);
            Phone.OnUi(() => bar.Drag(progress));
        }

        public static void Back() => Phone.Back();

        public static void Home() => Phone.Home();

        public static void Resume() => Phone.Resume();

        public static void Open(string uri) => Phone.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));

        public static void Deny(string permission) => Phone.Deny(Permission(permission));

        public static void Grant(string permission) => Phone.Grant(Permission(permission));

        static string Permission(string name) => name.Contains('.') ? name : "android.permission." + name.ToUpperInvariant();

        public static void Gallery(string file) => Phone.GalleryFile = System.IO.Path.GetFullPath(file);

        public static bool Tap(int notificationId) => Phone.TapNotification(notificationId);

        public static void Bluetooth(bool on) => Radio.SetEnabled(on);

        public static void Location(bool on) => Radio.SetLocationEnabled(on);

        // The soother in range (the Host puts one there at start); a new one takes the old one's
        // place on the radio.
        public static Soother Device { get; private set; }

        public static Soother NewDevice(bool nordic = false)
        {
            if (Device != null)
            {
                Radio.Remove(Device);
            }
            Device = new Soother("C0:FF:EE:00:00:01", "RN_SZM_01", nordic);
            Radio.Add(Device);
            return Device;
        }

        // What the user does to the soother: off, on, pair on, pair off, cry; stuck (its radio
        // hangs: it advertises but answers no connection until switched off); nordic (a Nordic
        // one instead). Gives what to print.
        public static string DeviceAction(string action)
        {
            switch (action)
            {
                case "off":
                case "on":
                    Device.Power(action == "on");
                    return null;
                case "pair on":
                case "pair off":
                    Device.SetPair(action == "pair on");
                    return null;
                case "cry":
                    Device.Cry();
                    return null;
                case "stuck":
                    Device.Hang();
                    return null;
                case "nordic":
                    return "device: " + NewDevice(true);
                default:
                    return "unknown device action: " + action;
            }
        }

        // A remote config value on the server (e.g. flash_enabled false); the app gets it at its next fetch.
        public static void Config(string key, string value)
        {
            lock (Firebase.RemoteConfig.FirebaseRemoteConfig.Server)
            {
                Firebase.RemoteConfig.FirebaseRemoteConfig.Server[key] = value;
            }
        }

        // What the page's script gives back to the scripts the app evaluates ("null" by default).
        public static void Answer(string value) => Phone.ScriptAnswer = value == null || value == "null" ? null : (Func<string, string>)(script => value);

        // The foreground activity's visible views: id, class and text, one a line.
        public static string Screen()
        {
            return Phone.OnUi(() =>
            {
                Activity activity = Phone.Foreground;
                if (activity == null)
                {
                    return "(no activity in the foreground)";
                }
                StringBuilder text = new StringBuilder(activity.GetType().Name + "\n");
                Describe(activity.ContentView, 1, text);
                return text.ToString().TrimEnd();
            });
        }

        static void Describe(View view, int depth, StringBuilder text)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            string id = view.Id == View.NoId ? "" : Resources.NameOf(view.Id).name + " ";
            string shown = view is TextView t && !string.IsNullOrEmpty(t.Text) ? " \"" + t.Text + "\"" : "";
            if (id != "" || shown != "")
            {
                text.Append(new string(' ', depth * 2) + id + view.GetType().Name + shown + "\n");
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Describe(group.GetChildAt(i), depth + 1, text);
                }
            }
        }

        static T Find<T>(View view) where T : View
        {
            if (view is T found)
            {
                return found;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    T child = Find<T>(group.GetChildAt(i));
                    if (child != null)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        // One typed command line (README lists them); gives what to print.
        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }
            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            switch (words[0])
            {
                case "js":
                    return Js(words[1], words[2], words.Length > 3 ? words[3] : null) ?? "(no answer)";
                case "click":
                    return Click(words[1]) ? null : "(nothing happens)";
                case "seek":
                    Seek(words[1], int.Parse(words[2]));
                    return null;
                case "back":
                    Back();
                    return null;
                case "home":
                    Home();
                    return null;
                case "resume":
                    Resume();
                    return null;
                case "open":
                    Open(rest);
                    return null;
                case "screen":
                    return Screen();
                case "deny":
                    Deny(words[1]);
                    return null;
                case "grant":
                    Grant(words[1]);
                    return null;
                case "gallery":
                    Gallery(rest);
                    return null;
                case "bluetooth":
                    Bluetooth(words[1] == "on");
                    return null;
                case "location":
                    Location(words[1] == "on");
                    return null;
                case "device":
                    return DeviceAction(rest);
                case "config":
                    Config(words[1], words[2]);
                    return null;
                case "answer":
                    Answer(rest);
                    return null;
                case "tap":
                    return Tap(int.Parse(words[1])) ? null : "(no such notification)";
                default:
                    return "unknown command: " + words[0];
            }
        }
    }
}
