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

        // A shown view by its id's name, else by its tag: a user touches only what is on the screen.
        public static View FindView(string idName) => OnScreen(idName) ?? throw new InvalidOperationException("no view " + idName + " on the screen");

        static View OnScreen(string idName)
        {
            int id = Resources.IdOf("id", idName);
            return Phone.OnUi(() => Find<View>(Phone.Foreground?.ContentView, v => (id != 0 ? v.Id == id : v.Tag?.ToString() == idName) && Shown(v)));
        }

        // A view is shown when it and all its parents are visible.
        static bool Shown(View view)
        {
            for (View v = view; v != null; v = v.Parent as View)
            {
                if (v.Visibility != ViewStates.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        // Each of the user's actions comes after a frame is drawn (Phone.Frame).
        static T Act<T>(Func<T> action) => Phone.OnUi(() => { Phone.Frame(); return action(); });

        public static bool Click(string idName)
        {
            View view = FindView(idName);
            return Act(() => view.PerformClick());
        }

        public static void Seek(string idName, int progress)
        {
            SeekBar bar = (SeekBar)FindView(idName);
            Act(() => { bar.Drag(progress); return true; });
        }

        // Taps the item at the position of a grid (its item click) or of a RecyclerView (its item
        // view, or the first child that takes the click).
        public static bool Item(string idName, int position)
        {
            View view = FindView(idName);
            return Act(() =>
            {
                if (view is GridView grid)
                {
                    return position < grid.Adapter.Count && grid.PerformItemClick(grid.Adapter.GetView(position, null, grid), position, grid.Adapter.GetItemId(position));
                }
                View item = ((ViewGroup)view).GetChildAt(position);
                return item != null && item.Visibility == ViewStates.Visible && Press(item);
            });
        }

        static bool Press(View view)
        {
            if (view.PerformClick())
            {
                return true;
            }
            ViewGroup group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                if (group.GetChildAt(i).Visibility == ViewStates.Visible && Press(group.GetChildAt(i)))
                {
                    return true;
                }
            }
            return false;
        }

        // Taps the yes (positive) or no (negative) button of the dialog on top.
        public static bool Dialog(bool yes)
        {
            return Act(() =>
            {
                AlertDialog dialog = Phone.Dialogs().OfType<AlertDialog>().LastOrDefault(d => d.Buttons.Count > 0);
                dialog?.Click(yes ? AlertDialog.ButtonPositive : AlertDialog.ButtonNegative);
                return dialog != null;
            });
        }

        // Drags a view with one finger from its middle onto the middle of another, as a drag's
        // touch events come, each after a frame: down, a first move, the move onto the target, a
        // rest there, up. The target is where the user saw it before the drag, else where the
        // first move has shown it (the trash).
        public static void Drag(string idName, string targetIdName)
        {
            View view = FindView(idName);
            View target = OnScreen(targetIdName);
            float[] start = Act(() => Middle(view));
            Touch(view, MotionEventActions.Down, start);
            Touch(view, MotionEventActions.Move, start);
            target = target ?? FindView(targetIdName);
            float[] end = Act(() => Middle(target));
            Touch(view, MotionEventActions.Move, end);
            Touch(view, MotionEventActions.Move, end);
            Touch(view, MotionEventActions.Up, end);
        }

        static void Touch(View view, MotionEventActions action, float[] at)
        {
            Act(() =>
            {
                float[] place = Middle(view);
                view.DispatchTouchEvent(new MotionEvent(action, at[0] - place[0] + view.Width / 2, at[1] - place[1] + view.Height / 2, at[0], at[1]));
                return true;
            });
        }

        // A view's middle on the screen.
        static float[] Middle(View view)
        {
            float[] at = { view.Width / 2f, view.Height / 2f };
            for (View v = view; v != null; v = v.Parent as View)
            {
                at[0] += v.GetX();
                at[1] += v.GetY();
            }
            return at;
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

        // The latest soother in range (the Host puts one there at start); a new one takes its
        // place on the radio, with its address and name.
        public static Soother Device { get; private set; }

        public static Soother NewDevice(bool nordic = false)
        {
            Soother old = Device;
            if (old != null)
            {
                Radio.Remove(old);
            }
            Device = new Soother(old?.Address ?? "C0:FF:EE:00:00:01", old?.Name ?? "RN_SZM_01", nordic);
            Radio.Add(Device);
            return Device;
        }

        // One more soother in range beside the others, with the next address and name.
        static Soother AnotherDevice()
        {
            int number = Convert.ToInt32(Device.Address.Substring(Device.Address.Length - 2), 16) + 1;
            Device = new Soother("C0:FF:EE:00:00:" + number.ToString("X2"), "RN_SZM_" + number.ToString("D2"), false);
            Radio.Add(Device);
            return Device;
        }

        // What the user does to the latest soother: off, on, pair on, pair off, cry, noise on,
        // noise off (its own button); stuck (its radio
        // hangs: it advertises but answers no connection until switched off); nordic (a Nordic
        // one instead); new (one more in range, which the later actions act on). Gives what to print.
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
                case "noise on":
                case "noise off":
                    Device.Mode(action == "noise on");
                    return null;
                case "stuck":
                    Device.Hang();
                    return null;
                case "nordic":
                    return "device: " + NewDevice(true);
                case "new":
                    return "device: " + AnotherDevice();
                default:
                    return "unknown device action: " + action;
            }
        }

        // A second phone beside this one, bound to the soother in range (null: none).
        public static OtherPhone SecondPhone { get; private set; }

        // on [connected] [background] [disconnect] [monitoring]: a second phone advertising that
        // record, in place of the last one; off: it goes; nothing: the phone records on the air,
        // this phone's and the second's. Gives what to print.
        public static string PhoneAction(string action)
        {
            string[] words = action.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Join("\n", Radio.Advertisements.Select(a => "this phone: " + Encoding.ASCII.GetString(a.ManufacturerSpecificData[OtherPhone.Company]))
                    .Append("second phone: " + (SecondPhone?.Record ?? "off")));
            }
            if (words[0] != "on" && words[0] != "off")
            {
                return "unknown phone action: " + action;
            }
            if (SecondPhone != null)
            {
                Radio.Remove(SecondPhone);
                SecondPhone = null;
            }
            if (words[0] == "off")
            {
                return null;
            }
            SecondPhone = new OtherPhone("5A:0E:00:00:00:02", Device.Address, words.Contains("connected"), words.Contains("background"), words.Contains("disconnect"), words.Contains("monitoring"));
            Radio.Add(SecondPhone);
            return "second phone: " + SecondPhone.Record;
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
            string id = view.Id != View.NoId ? Resources.NameOf(view.Id).name + " " : view.Tag != null ? view.Tag + " " : "";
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

        static T Find<T>(View view, Func<T, bool> test = null) where T : View
        {
            if (view is T found && (test == null || test(found)))
            {
                return found;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    T child = Find<T>(group.GetChildAt(i), test);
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
                case "item":
                    return Item(words[1], int.Parse(words[2])) ? null : "(nothing happens)";
                case "drag":
                    Drag(words[1], words[2]);
                    return null;
                case "dialog":
                    return Dialog(words[1] == "yes") ? null : "(no dialog)";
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
                case "phone":
                    return PhoneAction(rest);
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
