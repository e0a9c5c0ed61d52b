// Stand-in for the JVM behind JNI: a handle table (handle -> Java-side object, and its managed peer).
// The dispatch to the Java libraries' replacements comes with those replacements.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Java.Interop;
using Android.Runtime;

namespace Java.Interop
{
    public static class JniHandles
    {
        static readonly object sync = new object();
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        static readonly Dictionary<IntPtr, WeakReference<Java.Lang.Object>> peers = new Dictionary<IntPtr, WeakReference<Java.Lang.Object>>();
        static readonly ConditionalWeakTable<object, object> handles = new ConditionalWeakTable<object, object>();
        static long next = 0x1000;

        // The handle of a Java-side object; the same object always gets the same handle.
        public static IntPtr Register(object value)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }
            lock (sync)
            {
                if (handles.TryGetValue(value, out object known))
                {
                    return (IntPtr)known;
                }
                IntPtr handle = new IntPtr(next += 8);
                objects[handle] = value;
                handles.Add(value, handle);
                return handle;
            }
        }

        public static object Get(IntPtr handle)
        {
            lock (sync)
            {
                return handle != IntPtr.Zero && objects.TryGetValue(handle, out object value) ? value : null;
            }
        }

        internal static void BindPeer(IntPtr handle, Java.Lang.Object peer)
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }
            lock (sync)
            {
                peers[handle] = new WeakReference<Java.Lang.Object>(peer);
            }
        }

        internal static object GetPeer(IntPtr handle, Type type)
        {
            lock (sync)
            {
                if (handle != IntPtr.Zero && peers.TryGetValue(handle, out WeakReference<Java.Lang.Object> peer) && peer.TryGetTarget(out Java.Lang.Object value))
                {
                    return value;
                }
            }
            object target = Get(handle);
            return type.IsInstanceOfType(target) ? target : null;
        }

        internal static IntPtr FindClass(string name) => throw new NotSupportedException(name);
        internal static IntPtr GetMemberID(IntPtr kls, string name, string signature) => throw new NotSupportedException(name);
        internal static object GetField(IntPtr kls, IntPtr fieldID) => throw new NotSupportedException();
        internal static object GetField(IntPtr self, string className, string encodedMember) => throw new NotSupportedException(encodedMember);
        internal static void SetField(IntPtr self, string className, string encodedMember, object value) => throw new NotSupportedException(encodedMember);
        internal static unsafe object CallMethod(IntPtr self, string className, string encodedMember, JniArgumentValue* parameters) => throw new NotSupportedException(encodedMember);
        internal static unsafe object CallMethod(IntPtr self, IntPtr methodID, JValue* parameters) => throw new NotSupportedException();
        internal static unsafe object[] Arguments(string signature, JniArgumentValue* parameters) => throw new NotSupportedException(signature);
        internal static IntPtr NewObject(string className, string signature, object[] arguments) => throw new NotSupportedException(className);
        internal static IntPtr NewObject(Type type, string signature) => throw new NotSupportedException(type.FullName);
        internal static unsafe IntPtr NewObject(IntPtr kls, IntPtr constructorID, JValue* parameters) => throw new NotSupportedException();
        internal static IntPtr GetObjectClass(IntPtr self) => throw new NotSupportedException();
        internal static bool IsInstanceOf(IntPtr self, IntPtr kls) => throw new NotSupportedException();
        internal static string GetClassName(IntPtr kls) => throw new NotSupportedException();
    }
}
