/*
 * Wraps an existing Java object that implements the overlay-view change listener so that managed
 * code can call it. It also holds the native entry points through which Java calls reach a managed
 * implementation. On construction the handle is checked against the interface class, and a global
 * reference to the object's own class is kept for method lookups until Dispose releases it. Each
 * listener method has two paths. The instance method caches a JNI method ID on first use and calls
 * into Java. A static n_ method, reached through a lazily created delegate from its Get...Handler,
 * resolves the managed listener for the Java this and forwards the call to it.
 */
using System;
using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']"
    [global::Android.Runtime.Register("com/pellavex/ucrop/callback/OverlayViewChangeListener", DoNotGenerateAcw = true)]
    internal class IOverlayViewChangeListenerInvoker : global::Java.Lang.Object, IOverlayViewChangeListener
    {
        /// <summary>
        /// Peer-member data for the Java interface type; java_class_ref, JniPeerMembers and
        /// ThresholdType all read from it.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/pellavex/ucrop/callback/OverlayViewChangeListener", typeof(IOverlayViewChangeListenerInvoker));

        /// <summary>
        /// Class reference of the interface itself, which Validate uses to type-check incoming
        /// handles.
        /// </summary>
        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Returns the wrapped object's concrete class, taken from class_ref set in the
        /// constructor, rather than the interface class.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Global reference to the runtime class of the wrapped object. Method IDs are looked up on
        /// it, and it stays valid until Dispose deletes it.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Returns the managed object for a Java handle, typed as the listener interface, with the
        /// given ownership transfer.
        /// </summary>
        public static IOverlayViewChangeListener GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(handle, transfer);
        }

        /// <summary>
        /// Runs as the base constructor argument. A handle whose object does not implement the
        /// interface therefore throws InvalidCastException, naming its actual class, before any
        /// wrapper state is set up.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                            JNIEnv.GetClassNameFromInstance(handle), "com.pellavex.ucrop.callback.OverlayViewChangeListener"));
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            // Zeroing the field after deletion keeps a second Dispose call from deleting the same
            // global reference twice.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        public IOverlayViewChangeListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // The class reference from GetObjectClass is local and valid only for the current
            // native frame. It is promoted to a global reference for later calls, and the local
            // one is freed at once.
            IntPtr local_ref = JNIEnv.GetObjectClass(((global::Java.Lang.Object)this).Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        /// <summary>
        /// Created on first request and reused afterwards. The Get...Handler names match the
        /// connector strings in the interface's Register attributes, which is how the runtime finds
        /// these delegates when it binds the Java methods to managed code.
        /// </summary>
        static Delegate cb_onCropMove_Landroid_graphics_RectF_;
        static Delegate GetOnCropMove_Landroid_graphics_RectF_Handler()
        {
            if (cb_onCropMove_Landroid_graphics_RectF_ == null)
                cb_onCropMove_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_OnCropMove_Landroid_graphics_RectF_);
            return cb_onCropMove_Landroid_graphics_RectF_;
        }

        /// <summary>
        /// Entry point for Java calls. Both handles are borrowed (DoNotTransfer), so neither the
        /// listener nor the rectangle wrapper takes ownership of the Java reference. The call goes
        /// to whatever managed implementation is registered for native__this.
        /// </summary>
        static void n_OnCropMove_Landroid_graphics_RectF_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnCropMove(p0);
        }

        /// <summary>
        /// Per-instance cache of the method ID; it is zero until the first call.
        /// </summary>
        IntPtr id_onCropMove_Landroid_graphics_RectF_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']/method[@name='onCropMove' and count(parameter)=1 and parameter[1][@type='android.graphics.RectF']]"
        public unsafe void OnCropMove(global::Android.Graphics.RectF p0)
        {
            // The ID is looked up once on class_ref using the JNI signature, here one RectF
            // argument and a void return, and is reused on later calls.
            if (id_onCropMove_Landroid_graphics_RectF_ == IntPtr.Zero)
                id_onCropMove_Landroid_graphics_RectF_ = JNIEnv.GetMethodID(class_ref, "onCropMove", "(Landroid/graphics/RectF;)V");
            // Arguments go into a stack-allocated JValue array that lives only for this call, with
            // one slot per parameter in declaration order.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue[1];
            __args[0] = new global::Android.Runtime.JValue(p0);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onCropMove_Landroid_graphics_RectF_, __args);
        }

        static Delegate cb_onCropRectUpdated_Landroid_graphics_RectF_Z;
        static Delegate GetOnCropRectUpdated_Landroid_graphics_RectF_ZHandler()
        {
            if (cb_onCropRectUpdated_Landroid_graphics_RectF_Z == null)
                cb_onCropRectUpdated_Landroid_graphics_RectF_Z = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLZ_V)n_OnCropRectUpdated_Landroid_graphics_RectF_Z);
            return cb_onCropRectUpdated_Landroid_graphics_RectF_Z;
        }

        /// <summary>
        /// The boolean already arrives as a managed value, so only the RectF handle needs wrapping
        /// before the call is forwarded.
        /// </summary>
        static void n_OnCropRectUpdated_Landroid_graphics_RectF_Z(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
        {
            var __this = global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnCropRectUpdated(p0, p1);
        }

        IntPtr id_onCropRectUpdated_Landroid_graphics_RectF_Z;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']/method[@name='onCropRectUpdated' and count(parameter)=2 and parameter[1][@type='android.graphics.RectF'] and parameter[2][@type='boolean']]"
        public unsafe void OnCropRectUpdated(global::Android.Graphics.RectF p0, bool p1)
        {
            if (id_onCropRectUpdated_Landroid_graphics_RectF_Z == IntPtr.Zero)
                id_onCropRectUpdated_Landroid_graphics_RectF_Z = JNIEnv.GetMethodID(class_ref, "onCropRectUpdated", "(Landroid/graphics/RectF;Z)V");
            // Two slots hold the rectangle in slot 0 and the flag in slot 1, matching the order in
            // the (Landroid/graphics/RectF;Z)V signature.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue[2];
            __args[0] = new global::Android.Runtime.JValue(p0);
            __args[1] = new global::Android.Runtime.JValue(p1);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onCropRectUpdated_Landroid_graphics_RectF_Z, __args);
        }

        static Delegate cb_onRotationChanged;
        static Delegate GetOnRotationChangedHandler()
        {
            if (cb_onRotationChanged == null)
                cb_onRotationChanged = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_OnRotationChanged);
            return cb_onRotationChanged;
        }

        /// <summary>
        /// There are no arguments to convert, so only the target listener is resolved before the
        /// call is forwarded.
        /// </summary>
        static void n_OnRotationChanged(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnRotationChanged();
        }

        IntPtr id_onRotationChanged;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']/method[@name='onRotationChanged' and count(parameter)=0]"
        public void OnRotationChanged()
        {
            if (id_onRotationChanged == IntPtr.Zero)
                id_onRotationChanged = JNIEnv.GetMethodID(class_ref, "onRotationChanged", "()V");
            // With no parameters, the call is made without an argument array.
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onRotationChanged);
        }

        static Delegate cb_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_;
        static Delegate GetOnScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_Handler()
        {
            if (cb_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_ == null)
                cb_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_OnScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_);
            return cb_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_;
        }

        /// <summary>
        /// The MotionEvent handle is wrapped without taking ownership before it reaches the managed
        /// listener.
        /// </summary>
        static void n_OnScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnScaleGestureOnCropAreaDetected(p0);
        }

        IntPtr id_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']/method[@name='onScaleGestureOnCropAreaDetected' and count(parameter)=1 and parameter[1][@type='android.view.MotionEvent']]"
        public unsafe void OnScaleGestureOnCropAreaDetected(global::Android.Views.MotionEvent p0)
        {
            if (id_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_ == IntPtr.Zero)
                id_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID(class_ref, "onScaleGestureOnCropAreaDetected", "(Landroid/view/MotionEvent;)V");
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue[1];
            __args[0] = new global::Android.Runtime.JValue(p0);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_, __args);
        }

        static Delegate cb_onZoomInAfterMove_FFF;
        static Delegate GetOnZoomInAfterMove_FFFHandler()
        {
            if (cb_onZoomInAfterMove_FFF == null)
                cb_onZoomInAfterMove_FFF = JNINativeWrapper.CreateDelegate((_JniMarshal_PPFFF_V)n_OnZoomInAfterMove_FFF);
            return cb_onZoomInAfterMove_FFF;
        }

        /// <summary>
        /// The floats are passed by value from JNI and forwarded unchanged in the same order.
        /// </summary>
        static void n_OnZoomInAfterMove_FFF(IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
        {
            var __this = global::Java.Lang.Object.GetObject<IOverlayViewChangeListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnZoomInAfterMove(p0, p1, p2);
        }

        IntPtr id_onZoomInAfterMove_FFF;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']/method[@name='onZoomInAfterMove' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
        public unsafe void OnZoomInAfterMove(float p0, float p1, float p2)
        {
            if (id_onZoomInAfterMove_FFF == IntPtr.Zero)
                id_onZoomInAfterMove_FFF = JNIEnv.GetMethodID(class_ref, "onZoomInAfterMove", "(FFF)V");
            // Three slots hold the three floats. The signature (FFF)V means three float parameters
            // and no return value, so swapping slots would swap the values Java receives.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue[3];
            __args[0] = new global::Android.Runtime.JValue(p0);
            __args[1] = new global::Android.Runtime.JValue(p1);
            __args[2] = new global::Android.Runtime.JValue(p2);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_onZoomInAfterMove_FFF, __args);
        }
    }
}
