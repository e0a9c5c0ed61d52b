// Stand-in for the JVM behind JNI: a handle table (handle -> Java-side object, and its managed peer)
// and the dispatch of the bindings' calls to the Java side. Each Java class that a binding names is a
// plain class in stubs/JavaLibs marked [JavaClass("java/class/Name")], its methods and fields named
// as in Java; platform objects (Context, Canvas, Paint, Uri ...) are their own Java side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Java.Interop;
using Android.Runtime;

namespace Java.Interop
{
    // Marks a class in stubs/JavaLibs as the Java side of the named Java class.
    [AttributeUsage(AttributeTargets.Class)]
    sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static class JniHandles
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static readonly object sync = new object();
        static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        static readonly Dictionary<IntPtr, WeakReference<Java.Lang.Object>> peers = new Dictionary<IntPtr, WeakReference<Java.Lang.Object>>();
        static readonly ConditionalWeakTable<object, object> handles = new ConditionalWeakTable<object, object>();
        static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr>();
        static readonly Dictionary<string, List<Type>> bindings = new Dictionary<string, List<Type>>();
        static long next = 0x1000;

        // A Java class: its name and its Java-side type (null when nothing here plays it).
        sealed class JniClass
        {
            public JniClass(string name, Type type) { Name = name; Type = type; }
            public string Name { get; }
            public Type Type { get; }
        }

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

        // The managed object for a handle: the object itself when it is of the asked type, else its
        // bound peer, else a new peer made through the binding type's (IntPtr, JniHandleOwnership) ctor.
        internal static object GetPeer(IntPtr handle, Type type)
        {
            object target = Get(handle);
            if (target == null || type.IsInstanceOfType(target))
            {
                return target;
            }
            lock (sync)
            {
                if (peers.TryGetValue(handle, out WeakReference<Java.Lang.Object> peer) && peer.TryGetTarget(out Java.Lang.Object value) && type.IsInstanceOfType(value))
                {
                    return value;
                }
                Type peerType = PeerType(target, type);
                return peerType == null ? null : Activator.CreateInstance(peerType, Members, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
            }
        }

        // The managed peer of a Java-side object, for the Java side's own use.
        internal static T PeerOf<T>(object value) where T : class => GetPeer(Register(value), typeof(T)) as T;

        // The binding type that wraps a Java-side object: for an interface its invoker (the third
        // argument of its [Register]), else the binding class of the object's Java class or a base.
        static Type PeerType(object target, Type type)
        {
            if (type.IsInterface)
            {
                string invoker = type.GetCustomAttribute<RegisterAttribute>()?.Connector;
                return string.IsNullOrEmpty(invoker) ? null : type.Assembly.GetType(invoker.Replace('/', '+'));
            }
            return JavaNames(target).SelectMany(Bindings).FirstOrDefault(t => !t.IsInterface && type.IsAssignableFrom(t));
        }

        // The types of the loaded assemblies (those built on these stand-ins) that [Register] the Java name.
        static List<Type> Bindings(string name)
        {
            lock (sync)
            {
                if (!bindings.TryGetValue(name, out List<Type> list) || list.Count == 0)
                {
                    string stubs = typeof(JniHandles).Assembly.GetName().Name;
                    list = bindings[name] = AppDomain.CurrentDomain.GetAssemblies()
                        .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                        .SelectMany(a => a.GetTypes())
                        .Where(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == name)
                        .ToList();
                }
                return list;
            }
        }

        // The Java class names an object answers to: those of its classes, then of its interfaces.
        static IEnumerable<string> JavaNames(object value)
        {
            for (Type type = value.GetType(); type != null; type = type.BaseType)
            {
                yield return JavaName(type);
            }
            foreach (Type type in value.GetType().GetInterfaces())
            {
                yield return JavaName(type);
            }
        }

        static string JavaName(Type type) => type.GetCustomAttribute<JavaClassAttribute>(false)?.Name ?? type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? type.FullName;

        internal static IntPtr FindClass(string name)
        {
            lock (sync)
            {
                if (!classes.TryGetValue(name, out IntPtr handle))
                {
                    Type type = typeof(JniHandles).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<JavaClassAttribute>(false)?.Name == name);
                    handle = classes[name] = Register(new JniClass(name, type));
                }
                return handle;
            }
        }

        static JniClass Class(string name) => (JniClass)Get(FindClass(name));

        // A method or field id is the interned "name.signature" string, as the JniPeerMembers ids.
        internal static IntPtr GetMemberID(IntPtr kls, string name, string signature) => Register(string.Intern(name + "." + signature));

        internal static IntPtr GetObjectClass(IntPtr self) => FindClass(JavaNames(Get(self)).First());

        internal static bool IsInstanceOf(IntPtr self, IntPtr kls) => Get(self) is object value && JavaNames(value).Contains(((JniClass)Get(kls)).Name);

        internal static string GetClassName(IntPtr kls) => ((JniClass)Get(kls)).Name;

        internal static object GetField(IntPtr kls, IntPtr fieldID) => Field(Get(kls), (string)Get(fieldID));

        internal static object GetField(IntPtr self, string className, string encodedMember) => Field(self == IntPtr.Zero ? Class(className) : Get(self), encodedMember);

        internal static void SetField(IntPtr self, string className, string encodedMember, object value)
        {
            Split(encodedMember, out string name, out string signature);
            object target = self == IntPtr.Zero ? Class(className) : Get(self);
            TypeOf(target, name, out object instance).GetField(name, Members).SetValue(instance, value is IntPtr handle ? Get(handle) : value);
        }

        static object Field(object target, string encodedMember)
        {
            Split(encodedMember, out string name, out string signature);
            return Encode(signature[0], TypeOf(target, name, out object instance).GetField(name, Members).GetValue(instance));
        }

        internal static unsafe object CallMethod(IntPtr self, string className, string encodedMember, JniArgumentValue* parameters)
        {
            return Invoke(self == IntPtr.Zero ? Class(className) : Get(self), encodedMember, Arguments(encodedMember, (long*)parameters));
        }

        // The old JNIEnv calls: self is an object, or a class for a static method.
        internal static unsafe object CallMethod(IntPtr self, IntPtr methodID, JValue* parameters)
        {
            string encoded = (string)Get(methodID);
            return Invoke(Get(self), encoded, Arguments(encoded, (long*)parameters));
        }

        static object Invoke(object target, string encodedMember, object[] arguments)
        {
            Split(encodedMember, out string name, out string signature);
            MethodInfo method = TypeOf(target, name, out object instance).GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length);
            if (method == null)
            {
                throw new NotSupportedException("No Java side for " + encodedMember);
            }
            object result = method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return Encode(signature[signature.IndexOf(')') + 1], result);
        }

        // The type whose member is asked for, and the instance (null for a class's static member).
        static Type TypeOf(object target, string name, out object instance)
        {
            instance = target is JniClass ? null : target;
            Type type = target is JniClass kls ? kls.Type : target?.GetType();
            return type ?? throw new NotSupportedException("No Java side for " + name);
        }

        static void Split(string encodedMember, out string name, out string signature)
        {
            int dot = encodedMember.IndexOf('.');
            name = encodedMember.Substring(0, dot);
            signature = encodedMember.Substring(dot + 1);
        }

        // JniArgumentValue and JValue are both one 64-bit slot: read them as such.
        internal static unsafe object[] Arguments(string signature, JniArgumentValue* parameters) => Arguments(signature, (long*)parameters);

        // The arguments by the signature's parameter types: "(IZLjava/lang/String;[F)V" -> int, bool, string, float[].
        static unsafe object[] Arguments(string signature, long* parameters)
        {
            List<object> values = new List<object>();
            int i = signature.IndexOf('(') + 1;
            while (signature[i] != ')')
            {
                values.Add(Decode(signature[i], parameters[values.Count]));
                while (signature[i] == '[')
                {
                    i++;
                }
                i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
            }
            return values.ToArray();
        }

        static object Decode(char type, long bits)
        {
            switch (type)
            {
                case 'Z': return bits != 0;
                case 'I': return (int)bits;
                case 'J': return bits;
                case 'F': return BitConverter.Int32BitsToSingle((int)bits);
                case 'D': return BitConverter.Int64BitsToDouble(bits);
                default: return Get(new IntPtr(bits));
            }
        }

        // A result as the caller casts it: the exact primitive type, or an object's handle.
        static object Encode(char type, object value)
        {
            switch (type)
            {
                case 'V': return null;
                case 'Z': return (bool)value;
                case 'I': return Convert.ToInt32(value);
                case 'J': return Convert.ToInt64(value);
                case 'F': return Convert.ToSingle(value);
                case 'D': return Convert.ToDouble(value);
                default: return Register(value);
            }
        }

        internal static IntPtr NewObject(string className, string signature, object[] arguments)
        {
            Type type = Class(className).Type ?? throw new NotSupportedException("No Java side for " + className);
            ConstructorInfo constructor = type.GetConstructors(Members).First(c => c.GetParameters().Length == arguments.Length);
            return Register(constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, arguments, null));
        }

        internal static IntPtr NewObject(Type type, string signature) => throw new NotSupportedException(type.FullName);

        internal static unsafe IntPtr NewObject(IntPtr kls, IntPtr constructorID, JValue* parameters)
        {
            string encoded = (string)Get(constructorID);
            return NewObject(GetClassName(kls), encoded, Arguments(encoded, (long*)parameters));
        }

        // A Java array as a managed array of the element type (Java-side objects become their peers).
        internal static Array GetArray(IntPtr handle, Type elementType)
        {
            if (!(Get(handle) is Array source))
            {
                return null;
            }
            Array result = Array.CreateInstance(elementType, source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                result.SetValue(Managed(source.GetValue(i), elementType), i);
            }
            return result;
        }

        // Java calling a managed listener: the interface method registered under the Java name, with
        // the Java-side arguments turned into managed ones.
        internal static void CallManaged(object listener, string javaName, params object[] arguments)
        {
            MethodInfo method = listener.GetType().GetInterfaces().SelectMany(i => i.GetMethods()).First(m => m.GetCustomAttribute<RegisterAttribute>()?.Name == javaName);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = arguments.Select((a, i) => Managed(a, parameters[i].ParameterType)).ToArray();
            method.Invoke(listener, BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        static object Managed(object value, Type type) => value == null || type.IsInstanceOfType(value) ? value : GetPeer(Register(value), type);
    }
}
