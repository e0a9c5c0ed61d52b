// Stand-in for Java.Interop of Xamarin.Android: the peer-member caches that the generated bindings
// (001, 002) call. Every call goes to JniHandles, which plays the JVM (handle table and dispatch
// to the managed replacements of the Java libraries in stubs/JavaLibs).
using System;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    // One JNI argument slot: the value's bits, read back by the method's signature.
    public struct JniArgumentValue
    {
        internal readonly long Bits;
        public JniArgumentValue(IntPtr value) { Bits = value.ToInt64(); }
        public JniArgumentValue(JniObjectReference value) { Bits = value.Handle.ToInt64(); }
        public JniArgumentValue(int value) { Bits = value; }
        public JniArgumentValue(long value) { Bits = value; }
        public JniArgumentValue(float value) { Bits = BitConverter.SingleToInt32Bits(value); }
        public JniArgumentValue(double value) { Bits = BitConverter.DoubleToInt64Bits(value); }
        public JniArgumentValue(bool value) { Bits = value ? 1 : 0; }
    }

    public sealed class JniType
    {
        /// <summary>
        /// Any name gets a class handle here, even one with no Java side behind it, whereas
        /// Java.Interop throws for a class the JVM cannot find.
        /// </summary>
        internal JniType(string name) { Name = name; PeerReference = new JniObjectReference(JniHandles.FindClass(name)); }
        internal string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        JniType peerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        internal string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => peerType ??= new JniType(JniPeerTypeName);
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        static IntPtr HandleOf(IJavaPeerable self) => ((IJavaObject)self).Handle;

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;
            internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                return new JniObjectReference(JniHandles.NewObject(members.JniPeerTypeName, constructorSignature, JniHandles.Arguments(constructorSignature, parameters)));
            }

            /// <summary>
            /// The body is empty here because StartCreateInstance has already built the whole
            /// object with its arguments; in Java.Interop this step runs the constructor when Start
            /// only allocated the object.
            /// </summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            unsafe object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return JniHandles.CallMethod(HandleOf(self), members.JniPeerTypeName, encodedMember, parameters);
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke(encodedMember, self, parameters);
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Invoke(encodedMember, self, parameters));
            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Invoke(encodedMember, self, parameters);
            public unsafe float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float)Invoke(encodedMember, self, parameters);
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Invoke(encodedMember, self, parameters);
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers members;
            internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

            public unsafe float InvokeSingleMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return (float)JniHandles.CallMethod(IntPtr.Zero, members.JniPeerTypeName, encodedMember, parameters);
            }
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers members;
            internal JniInstanceFields(JniPeerMembers members) { this.members = members; }

            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => new JniObjectReference((IntPtr)JniHandles.GetField(HandleOf(self), members.JniPeerTypeName, encodedMember));
            public int GetInt32Value(string encodedMember, IJavaPeerable self) => (int)JniHandles.GetField(HandleOf(self), members.JniPeerTypeName, encodedMember);
            public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => (bool)JniHandles.GetField(HandleOf(self), members.JniPeerTypeName, encodedMember);
            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => JniHandles.SetField(HandleOf(self), members.JniPeerTypeName, encodedMember, value.Handle);
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => JniHandles.SetField(HandleOf(self), members.JniPeerTypeName, encodedMember, value);
            public void SetValue(string encodedMember, IJavaPeerable self, bool value) => JniHandles.SetField(HandleOf(self), members.JniPeerTypeName, encodedMember, value);
            public void SetValue(string encodedMember, IJavaPeerable self, float value) => JniHandles.SetField(HandleOf(self), members.JniPeerTypeName, encodedMember, value);
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;
            internal JniStaticFields(JniPeerMembers members) { this.members = members; }

            public JniObjectReference GetObjectValue(string encodedMember) => new JniObjectReference((IntPtr)JniHandles.GetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember));
            public int GetInt32Value(string encodedMember) => (int)JniHandles.GetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember);
            public bool GetBooleanValue(string encodedMember) => (bool)JniHandles.GetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember);
            public void SetValue(string encodedMember, JniObjectReference value) => JniHandles.SetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember, value.Handle);
            public void SetValue(string encodedMember, int value) => JniHandles.SetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember, value);
            public void SetValue(string encodedMember, bool value) => JniHandles.SetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember, value);
            public void SetValue(string encodedMember, float value) => JniHandles.SetField(IntPtr.Zero, members.JniPeerTypeName, encodedMember, value);
        }
    }

    public static class EventHelper
    {
        public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = null;
            if (implementor == null || (impl = implementor.Target as TImplementor) == null)
            {
                impl = creator();
                implementor = new WeakReference(impl, true);
                setListener(impl);
            }
            add(impl);
        }

        public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
            where TImplementor : Java.Lang.Object, TInterface
        {
            TImplementor impl = implementor == null ? null : implementor.Target as TImplementor;
            if (impl == null)
            {
                return;
            }
            remove(impl);
            if (empty(impl))
            {
                unsetListener(default(TInterface));
                implementor = null;
            }
        }
    }

    public static class TypeManager
    {
        /// <summary>
        /// The body is empty here, so no package lookups are registered, unlike Xamarin.Android,
        /// which keeps them for mapping Java types to managed ones.
        /// </summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
        }

        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            string entry = Array.Find(mappings, m => m.StartsWith(javaType + ":"));
            return entry?.Substring(javaType.Length + 1);
        }
    }
}
