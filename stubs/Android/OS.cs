// Stand-in for Android.OS of Xamarin.Android: build facts (an API 28 phone), bundles, handlers on
// the one UI looper, storage folders, the process, vibration.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        O = 26,
        OMr1 = 27,
        P = 28,
        Pie = 28,
        Q = 29,
    }

    public static class Build
    {
        public static string Manufacturer => "Stand-in";
        public static string Model => "Phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Release => "9";
        }
    }

    public interface IParcelable : IJavaObject
    {
    }

    public interface IBinder : IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void PutString(string key, string value) => values[key] = value;
        public void PutInt(string key, int value) => values[key] = value;
        public void PutDouble(string key, double value) => values[key] = value;
        public string GetString(string key) => values.TryGetValue(key, out object v) ? v as string : null;
        public override string ToString() => "{" + string.Join(", ", System.Linq.Enumerable.Select(values, p => p.Key + "=" + p.Value)) + "}";
    }

    // A message loop on its own thread: the UI thread of the phone, or a HandlerThread's loop.
    public class Looper : Java.Lang.Object
    {
        readonly List<(DateTime due, long seq, Action action)> queue = new List<(DateTime, long, Action)>();
        readonly System.Threading.Thread thread;
        long seq;
        bool quit;

        internal Looper(string name)
        {
            thread = new System.Threading.Thread(Loop) { IsBackground = true, Name = name };
            thread.Start();
        }

        public static Looper MainLooper => Stubs.Phone.MainLooper;

        internal bool IsCurrentThread => System.Threading.Thread.CurrentThread == thread;

        internal void Post(Action action, long delayMillis = 0)
        {
            lock (queue)
            {
                queue.Add((DateTime.Now.AddMilliseconds(delayMillis), seq++, action));
                System.Threading.Monitor.PulseAll(queue);
            }
        }

        // As Activity.RunOnUiThread: at once on this thread, else posted.
        internal void Run(Action action)
        {
            if (IsCurrentThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        // Runs the action on this thread and waits for it (the Host and tests drive the app so).
        internal T Invoke<T>(Func<T> func)
        {
            if (IsCurrentThread)
            {
                return func();
            }
            T result = default(T);
            Exception error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        internal void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }

        internal void Quit()
        {
            lock (queue)
            {
                quit = true;
                queue.Clear();
                System.Threading.Monitor.PulseAll(queue);
            }
        }

        void Loop()
        {
            while (true)
            {
                Action next = null;
                lock (queue)
                {
                    while (next == null)
                    {
                        if (quit)
                        {
                            return;
                        }
                        int first = -1;
                        for (int i = 0; i < queue.Count; i++)
                        {
                            if (first < 0 || queue[i].due < queue[first].due || (queue[i].due == queue[first].due && queue[i].seq < queue[first].seq))
                            {
                                first = i;
                            }
                        }
                        if (first < 0)
                        {
                            System.Threading.Monitor.Wait(queue);
                            continue;
                        }
                        TimeSpan wait = queue[first].due - DateTime.Now;
                        if (wait > TimeSpan.Zero)
                        {
                            System.Threading.Monitor.Wait(queue, wait);
                            continue;
                        }
                        next = queue[first].action;
                        queue.RemoveAt(first);
                    }
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    Stubs.Phone.Crash(e);
                }
            }
        }
    }

    // The UI thread's SynchronizationContext, as Xamarin.Android sets it: an await on the UI
    // thread goes on there.
    internal sealed class LooperSynchronizationContext : System.Threading.SynchronizationContext
    {
        readonly Looper looper;
        internal LooperSynchronizationContext(Looper looper) { this.looper = looper; }
        public override void Post(System.Threading.SendOrPostCallback d, object state) => looper.Post(() => d(state));
        public override void Send(System.Threading.SendOrPostCallback d, object state) => looper.Invoke(() => { d(state); return true; });
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        public Handler() { looper = Looper.MainLooper; }
        public Handler(Looper looper) { this.looper = looper; }
        public bool Post(Action action) { looper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { looper.Post(action, delayMillis); return true; }
    }

    public class HandlerThread : Java.Lang.Object
    {
        readonly string name;
        Looper looper;
        public HandlerThread(string name) { this.name = name; }
        public void Start() { looper = new Looper(name); }
        public Looper Looper => looper;
        public bool QuitSafely() { looper?.Quit(); return true; }
        public void Join() { }
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Stubs.Phone.DataFolder, "external", type));
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Stubs.Phone.DataFolder, "external"));
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        public static void KillProcess(int pid) => Stubs.Phone.KillProcess();
    }

    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator() { }
        public bool HasVibrator => true;
        public void Vibrate(long milliseconds) => Stubs.Phone.Record("vibrate", milliseconds + " ms");
        public void Vibrate(long[] pattern, int repeat) => Stubs.Phone.Record("vibrate", string.Join(",", pattern) + " repeat " + repeat);
        public void Cancel() => Stubs.Phone.Record("vibrate", "cancel");
    }

    public class ParcelUuid : Java.Lang.Object, IParcelable
    {
        public ParcelUuid(Java.Util.UUID uuid) { Uuid = uuid; }
        public Java.Util.UUID Uuid { get; }
        public static ParcelUuid FromString(string uuid) => new ParcelUuid(Java.Util.UUID.FromString(uuid));
        public override string ToString() => Uuid.ToString();
        public override bool Equals(object obj) => obj is ParcelUuid other && other.Uuid.Equals(Uuid);
        public override int GetHashCode() => Uuid.GetHashCode();
    }
}
