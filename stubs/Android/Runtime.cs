// Stand-in for Android.Runtime of Xamarin.Android: the attributes and the old-style JNIEnv calls
// that the generated bindings (001, 002) make. Each call goes to Java.Interop.JniHandles.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    // One JNI argument slot of the old-style calls: the value's bits, read back by the signature.
    public struct JValue
    {
        internal readonly long Bits;
        public JValue(IntPtr value) { Bits = value.ToInt64(); }
        public JValue(int value) { Bits = value; }
        public JValue(long value) { Bits = value; }
        public JValue(float value) { Bits = BitConverter.SingleToInt32Bits(value); }
        public JValue(double value) { Bits = BitConverter.DoubleToInt64Bits(value); }
        public JValue(bool value) { Bits = value ? 1 : 0; }
        public JValue(IJavaObject value) { Bits = value == null ? 0 : value.Handle.ToInt64(); }
    }

    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JavaArray<T>
    {
        public static IntPtr ToLocalJniHandle(System.Collections.Generic.IList<T> value) => JNIEnv.NewArray(value);
        public static System.Collections.Generic.IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => (T[])JniHandles.Get(handle);
    }

    public static class JNIEnv
    {
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
            {
                cachedJniClassHandle = JniHandles.FindClass(classname);
            }
            return cachedJniClassHandle;
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JniHandles.GetMemberID(kls, name, signature);
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => JniHandles.GetMemberID(kls, name, signature);
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) => JniHandles.GetMemberID(kls, name, signature);

        public static IntPtr GetStaticObjectField(IntPtr kls, IntPtr fieldID) => (IntPtr)JniHandles.GetField(kls, fieldID);

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JniHandles.CallMethod(jobject, jmethod, parms);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int)JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => (IntPtr)JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => JniHandles.CallMethod(jobject, jmethod, parms);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (int)JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => (IntPtr)JniHandles.CallMethod(jobject, jmethod, null);
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => (IntPtr)JniHandles.CallMethod(jclass, jmethod, parms);
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) => (IntPtr)JniHandles.CallMethod(jclass, jmethod, null);

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters) => JniHandles.NewObject(type, jniCtorSignature);
        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters) => JniHandles.NewObject(jniClassName, jniCtorSignature, new object[0]);
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) => JniHandles.NewObject(jclass, constructorId, constructorParameters);
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId) => JniHandles.NewObject(jclass, constructorId, null);
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) { }
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId) { }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static IntPtr GetObjectClass(IntPtr jobject) => JniHandles.GetObjectClass(jobject);
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => JniHandles.IsInstanceOf(obj, clazz);
        public static string GetClassNameFromInstance(IntPtr jobject) => JniHandles.GetClassName(JniHandles.GetObjectClass(jobject));

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JniHandles.Register(text);
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => JniHandles.Get(value) as string;
        public static IntPtr NewArray<T>(System.Collections.Generic.IList<T> array) => array == null ? IntPtr.Zero : JniHandles.Register(new System.Collections.Generic.List<T>(array).ToArray());
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => JniHandles.GetArray(array_ptr, element_type);
        public static void CopyArray<T>(IntPtr src, T[] dest) => Array.Copy((T[])JniHandles.Get(src), dest, dest.Length);
        public static void CopyArray<T>(T[] src, IntPtr dest) => Array.Copy(src, (T[])JniHandles.Get(dest), src.Length);
    }
}
