/*
 * Exposes a Java frame-layout view to C#, so managed code can create it, read its crop image view,
 * overlay view and rotation, and call its hide, load, reset and listener methods across JNI. Each
 * wrapper member of the outer class looks up its Java method in one shared static member table,
 * keyed by name and JNI signature. It packs any arguments into a stack buffer and invokes the Java
 * side. Paired static n_ callbacks let Java call back into managed overrides of the same members.
 * They are created lazily by handler methods named in Register attributes. A nested invoker class
 * wraps Java objects that implement the overlay-change callback interface but have no managed
 * peer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.View
{
    /// <summary>
    /// DoNotGenerateAcw=true means no Java wrapper class is generated for this type. The Java class
    /// com.pellavex.ucrop.view.UCropView must already be present in the app, and this class only
    /// binds to it.
    /// </summary>
    [global::Android.Runtime.Register("com/pellavex/ucrop/view/UCropView", DoNotGenerateAcw=true)]
    public class UCropView : global::Android.Widget.FrameLayout {

        /// <summary>
        /// JNI class handle for the Java peer type, read from the shared member table. It is
        /// declared new so it hides the base class's member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returns the shared member table, so method lookups for instances of this type go to this
        /// Java class rather than to the frame layout.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType identify this binding's Java class and managed type.
        /// The runtime compares an instance's actual type against them to choose between virtual
        /// and non-virtual dispatch.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Single static table that caches JNI method IDs under "name.signature" keys. Every
        /// wrapper constructor, property and method of the outer class goes through it. The Java
        /// class name here and in the class's Register attribute name the same class.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/UCropView", typeof (UCropView));

        /// <summary>
        /// Used when the runtime wraps a Java object that already exists. The transfer value says
        /// whether this wrapper takes over the given reference or only borrows it.
        /// </summary>
        protected UCropView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : 
                base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/constructor[@name='UCropView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe UCropView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means the Java object already exists and this managed peer is
            // being attached to it, so creating a second Java object is skipped.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                // Arguments live in a stack buffer sized to the constructor's parameter count. A
                // null context or attribute set is sent as a zero handle, which Java receives as
                // null.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
                // Creation is split in two. StartCreateInstance produces the Java object for the
                // runtime type, which may be a managed subclass. FinishCreateInstance completes
                // construction with the same signature and arguments.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", ((object) this).GetType (), __args);
                // The handle is attached between the two halves, so this managed object is already
                // the peer of the Java object when construction finishes. TransferLocalRef hands
                // the local reference over to the wrapper.
                SetHandle (__r.Handle,  JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
            } finally {
                // Keeps the managed wrappers reachable until the JNI calls return, so their Java
                // references are not released partway through.
                global::System.GC.KeepAlive (context);
                global::System.GC.KeepAlive (attrs);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/constructor[@name='UCropView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe UCropView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same guard and two-step creation as the two-argument constructor; only the signature
            // and the extra int differ.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
                // The style attribute travels as a plain JNI int. It needs no KeepAlive below
                // because it is not a managed wrapper.
                __args [2] = new JniArgumentValue (defStyleAttr);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", ((object) this).GetType (), __args);
                SetHandle (__r.Handle,  JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
            } finally {
                global::System.GC.KeepAlive (context);
                global::System.GC.KeepAlive (attrs);
            }
        }

        /// <summary>
        /// Cached delegate for Java-to-managed calls of getCropImageView. It stays null until the
        /// handler below first runs.
        /// </summary>
        static Delegate cb_getCropImageView;
        /// <summary>
        /// Java enters here when a managed subclass overrides CropImageView. It finds the managed
        /// peer without taking ownership of the borrowed this reference, reads the property, and
        /// returns a new local reference for Java.
        /// </summary>
        static IntPtr n_GetCropImageView (IntPtr jnienv, IntPtr native__this)
        {
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CropImageView);
        }

        /// <summary>
        /// Named in the getter's Register attribute. It creates the wrapping delegate on first call
        /// and returns that same instance on every later call.
        /// </summary>
        static Delegate GetGetCropImageViewHandler ()
        {
            if (cb_getCropImageView == null) {
                cb_getCropImageView = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCropImageView));
            }

            return cb_getCropImageView;
        }

        /// <summary>
        /// Virtual so a managed subclass can override it. The Register attribute ties the getter to
        /// getCropImageView and to GetGetCropImageViewHandler, through which Java reaches such an
        /// override.
        /// </summary>
        public virtual unsafe global::Com.Pellavex.Ucrop.View.GestureCropImageView CropImageView {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='getCropImageView' and count(parameter)=0]"
            [Register ("getCropImageView", "()Lcom/pellavex/ucrop/view/GestureCropImageView;", "GetGetCropImageViewHandler")]
            get {
                const string __id = "getCropImageView.()Lcom/pellavex/ucrop/view/GestureCropImageView;";
                try {
                    // __id is both the lookup key and the Java method name plus signature. The
                    // method ID is resolved once and reused from the member table on later calls.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef makes the returned wrapper own the call's local reference.
                    // An existing managed peer for the same Java object is reused, and a zero
                    // handle yields null.
                    return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Same lazy pattern as the crop image view callback, but the delegate returns a JNI int,
        /// so no reference conversion is involved.
        /// </summary>
        static Delegate cb_getCurrentRotation;
        static int n_GetCurrentRotation (IntPtr jnienv, IntPtr native__this)
        {
            return global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CurrentRotation;
        }

        static Delegate GetGetCurrentRotationHandler ()
        {
            if (cb_getCurrentRotation == null) {
                cb_getCurrentRotation = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetCurrentRotation));
            }

            return cb_getCurrentRotation;
        }

        /// <summary>
        /// Forwards to getCurrentRotation. The int comes back by value, so unlike the object
        /// getters there is no handle to wrap or own.
        /// </summary>
        public virtual unsafe int CurrentRotation {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='getCurrentRotation' and count(parameter)=0]"
            [Register ("getCurrentRotation", "()I", "GetGetCurrentRotationHandler")]
            get {
                const string __id = "getCurrentRotation.()I";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Callback pair for Java reading OverlayChangedInterface through a managed override. The
        /// result becomes a fresh local reference, as with the other object getters.
        /// </summary>
        static Delegate cb_getOverlayChangedInterface;
        static IntPtr n_GetOverlayChangedInterface (IntPtr jnienv, IntPtr native__this)
        {
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OverlayChangedInterface);
        }

        static Delegate GetGetOverlayChangedInterfaceHandler ()
        {
            if (cb_getOverlayChangedInterface == null) {
                cb_getOverlayChangedInterface = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetOverlayChangedInterface));
            }

            return cb_getOverlayChangedInterface;
        }

        /// <summary>
        /// Unlike the other pairs, this handler refers to the n_ method declared after it.
        /// </summary>
        static Delegate cb_setOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_;
#pragma warning disable 0169
        static Delegate GetSetOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_Handler ()
        {
            if (cb_setOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_ == null) {
                cb_setOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_ = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_));
            }

            return cb_setOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_;
        }

        /// <summary>
        /// Java calls this when a managed subclass overrides the setter. Both this and the listener
        /// arrive as borrowed references, so the wrappers obtained here own neither.
        /// </summary>
        static void n_SetOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_overlayChangedInterface)
        {
            var __this = global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // A listener with no managed peer is wrapped by the invoker class named in the
            // interface's Register attribute. A zero handle gives null.
            var overlayChangedInterface = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface> (native_overlayChangedInterface, JniHandleOwnership.DoNotTransfer);
            __this.OverlayChangedInterface = overlayChangedInterface;
        }
#pragma warning restore 0169

        // Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='UCropView.OverlayChangedInterface']"
        [global::Android.Runtime.Register ("com/pellavex/ucrop/view/UCropView$OverlayChangedInterface", DoNotGenerateAcw=true)]
        internal class IOverlayChangedInterfaceInvoker : global::Java.Lang.Object, global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface {

            /// <summary>
            /// Member table for the callback interface itself. It supplies java_class_ref, which is
            /// used only to check incoming handles in Validate.
            /// </summary>
            static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/UCropView$OverlayChangedInterface", typeof (IOverlayChangedInterfaceInvoker));

            /// <summary>
            /// Global reference to the wrapped object's actual Java class. It is taken per instance
            /// in the constructor, released in Dispose, and used for method ID lookups instead of
            /// the interface.
            /// </summary>
            IntPtr class_ref;

            static IntPtr java_class_ref {
                get {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get {
                    return _members;
                }
            }

            /// <summary>
            /// Reports the object's own class, not the interface, as the dispatch threshold.
            /// </summary>
            protected override IntPtr ThresholdClass {
                get {
                    return class_ref;
                }
            }

            protected override global::System.Type ThresholdType {
                get {
                    return _members.ManagedPeerType;
                }
            }

            /// <summary>
            /// Converts a raw handle to the interface type through the runtime's peer lookup,
            /// honouring the given ownership.
            /// </summary>
            public static global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface> (handle, transfer);
            }

            /// <summary>
            /// Runs before the base constructor sees the handle. A Java object that does not
            /// implement the interface is rejected with InvalidCastException naming its real class,
            /// and no wrapper is produced.
            /// </summary>
            static IntPtr Validate (IntPtr handle)
            {
                if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
                    throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                                global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.pellavex.ucrop.view.UCropView.OverlayChangedInterface"));
                return handle;
            }

            /// <summary>
            /// Deletes the class global reference, then zeroes it, so a repeated Dispose skips the
            /// delete. The base dispose runs last.
            /// </summary>
            protected override void Dispose (bool disposing)
            {
                if (this.class_ref != IntPtr.Zero)
                    global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
                this.class_ref = IntPtr.Zero;
                base.Dispose (disposing);
            }

            /// <summary>
            /// GetObjectClass returns a local reference valid only for the current JNI frame. It is
            /// promoted to a global reference and the local one is freed at once.
            /// </summary>
            public IOverlayChangedInterfaceInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
            {
                IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
                this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
            }

            /// <summary>
            /// Handler named in the interface's OnAutoChange Register attribute. Through
            /// n_OnAutoChange, Java reaches a managed implementation of the interface by looking up
            /// its peer and calling its method.
            /// </summary>
            static Delegate cb_onAutoChange;
            static void n_OnAutoChange (IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnAutoChange ();
            }

            static Delegate GetOnAutoChangeHandler ()
            {
                if (cb_onAutoChange == null) {
                    cb_onAutoChange = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_OnAutoChange));
                }

                return cb_onAutoChange;
            }

            /// <summary>
            /// Method ID for onAutoChange, resolved on first call and kept for this invoker's
            /// lifetime. It is per instance because class_ref can differ between wrapped objects.
            /// </summary>
            IntPtr id_onAutoChange;
            public void OnAutoChange ()
            {
                if (id_onAutoChange == IntPtr.Zero)
                    id_onAutoChange = JNIEnv.GetMethodID (class_ref, "onAutoChange", "()V");
                // A plain virtual JNI call, so the wrapped object's own Java implementation of
                // onAutoChange runs.
                JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAutoChange);
            }

            /// <summary>
            /// onChange follows the onAutoChange pattern: a cached callback delegate for managed
            /// implementations and a lazily resolved method ID for wrapped Java objects.
            /// </summary>
            static Delegate cb_onChange;
            static void n_OnChange (IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<UCropView.IOverlayChangedInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                __this.OnChange ();
            }

            static Delegate GetOnChangeHandler ()
            {
                if (cb_onChange == null) {
                    cb_onChange = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_OnChange));
                }

                return cb_onChange;
            }

            IntPtr id_onChange;
            public void OnChange ()
            {
                if (id_onChange == IntPtr.Zero)
                    id_onChange = JNIEnv.GetMethodID (class_ref, "onChange", "()V");
                JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onChange);
            }

        }

        /// <summary>
        /// The third Register argument names the invoker type used to wrap Java implementations.
        /// Each method's connector string names its handler on that invoker and the assembly
        /// holding it.
        /// </summary>
        [global::Android.Runtime.Register ("com/pellavex/ucrop/view/UCropView$OverlayChangedInterface", "", "Com.Pellavex.Ucrop.View.UCropView/IOverlayChangedInterfaceInvoker")]
        public interface IOverlayChangedInterface : IJavaObject {

            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='UCropView.OverlayChangedInterface']/method[@name='onAutoChange' and count(parameter)=0]"
            [Register ("onAutoChange", "()V", "GetOnAutoChangeHandler:Com.Pellavex.Ucrop.View.UCropView/IOverlayChangedInterfaceInvoker, CropViewLibraryBinding")]
            void OnAutoChange ();

            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='UCropView.OverlayChangedInterface']/method[@name='onChange' and count(parameter)=0]"
            [Register ("onChange", "()V", "GetOnChangeHandler:Com.Pellavex.Ucrop.View.UCropView/IOverlayChangedInterfaceInvoker, CropViewLibraryBinding")]
            void OnChange ();

        }

        /// <summary>
        /// The getter and setter map to two separate Java methods. The getter wraps the returned
        /// listener, and the setter passes the listener's handle.
        /// </summary>
        public virtual unsafe global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface OverlayChangedInterface {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='getOverlayChangedInterface' and count(parameter)=0]"
            [Register ("getOverlayChangedInterface", "()Lcom/pellavex/ucrop/view/UCropView$OverlayChangedInterface;", "GetGetOverlayChangedInterfaceHandler")]
            get {
                const string __id = "getOverlayChangedInterface.()Lcom/pellavex/ucrop/view/UCropView$OverlayChangedInterface;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.UCropView.IOverlayChangedInterface> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='setOverlayChangedInterface' and count(parameter)=1 and parameter[1][@type='com.pellavex.ucrop.view.UCropView.OverlayChangedInterface']]"
            [Register ("setOverlayChangedInterface", "(Lcom/pellavex/ucrop/view/UCropView$OverlayChangedInterface;)V", "GetSetOverlayChangedInterface_Lcom_pellavex_ucrop_view_UCropView_OverlayChangedInterface_Handler")]
            set {
                const string __id = "setOverlayChangedInterface.(Lcom/pellavex/ucrop/view/UCropView$OverlayChangedInterface;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // A null value is sent to Java as a zero handle. A managed implementation must
                    // derive from Java.Lang.Object, or this cast throws InvalidCastException.
                    __args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the listener wrapper alive until Java has received its reference.
                    GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Callback pair letting Java reach a managed override of OverlayView.
        /// </summary>
        static Delegate cb_getOverlayView;
        static IntPtr n_GetOverlayView (IntPtr jnienv, IntPtr native__this)
        {
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OverlayView);
        }

        static Delegate GetGetOverlayViewHandler ()
        {
            if (cb_getOverlayView == null) {
                cb_getOverlayView = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetOverlayView));
            }

            return cb_getOverlayView;
        }

        /// <summary>
        /// Calls getOverlayView. Ownership of the returned local reference passes to the wrapper,
        /// as in CropImageView.
        /// </summary>
        public virtual unsafe global::Com.Pellavex.Ucrop.View.OverlayView OverlayView {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='getOverlayView' and count(parameter)=0]"
            [Register ("getOverlayView", "()Lcom/pellavex/ucrop/view/OverlayView;", "GetGetOverlayViewHandler")]
            get {
                const string __id = "getOverlayView.()Lcom/pellavex/ucrop/view/OverlayView;";
                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        /// <summary>
        /// Callback pair for getmGestureCropImageView, which is bound as a plain method rather than
        /// a property.
        /// </summary>
        static Delegate cb_getmGestureCropImageView;
        static IntPtr n_GetmGestureCropImageView (IntPtr jnienv, IntPtr native__this)
        {
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetmGestureCropImageView ());
        }

        static Delegate GetGetmGestureCropImageViewHandler ()
        {
            if (cb_getmGestureCropImageView == null) {
                cb_getmGestureCropImageView = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetmGestureCropImageView));
            }

            return cb_getmGestureCropImageView;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='getmGestureCropImageView' and count(parameter)=0]"
        [Register ("getmGestureCropImageView", "()Lcom/pellavex/ucrop/view/GestureCropImageView;", "GetGetmGestureCropImageViewHandler")]
        public virtual unsafe global::Com.Pellavex.Ucrop.View.GestureCropImageView GetmGestureCropImageView ()
        {
            // Calls getmGestureCropImageView, a different Java method from getCropImageView
            // although both return GestureCropImageView. Which object each one returns is decided
            // on the Java side.
            const string __id = "getmGestureCropImageView.()Lcom/pellavex/ucrop/view/GestureCropImageView;";
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Callback for hideCorners. The delegate type declares the flag as a C# bool, so
        /// n_HideCorners_Z receives it already converted.
        /// </summary>
        static Delegate cb_hideCorners_Z;
        static void n_HideCorners_Z (IntPtr jnienv, IntPtr native__this, bool hide)
        {
            global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HideCorners (hide);
        }

        static Delegate GetHideCorners_ZHandler ()
        {
            if (cb_hideCorners_Z == null) {
                cb_hideCorners_Z = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_HideCorners_Z));
            }

            return cb_hideCorners_Z;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='hideCorners' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("hideCorners", "(Z)V", "GetHideCorners_ZHandler")]
        public virtual unsafe void HideCorners (bool hide)
        {
            const string __id = "hideCorners.(Z)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A one-slot stack buffer carries the flag, which the call sends as a Java
                // boolean.
                __args [0] = new JniArgumentValue (hide);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
            }
        }

        /// <summary>
        /// Callback pair for a managed override of LoadImageWithRotation. The int argument is
        /// handed straight through.
        /// </summary>
        static Delegate cb_loadImageWithRotation_I;
        static void n_LoadImageWithRotation_I (IntPtr jnienv, IntPtr native__this, int rotationToAdd)
        {
            global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LoadImageWithRotation (rotationToAdd);
        }

        static Delegate GetLoadImageWithRotation_IHandler ()
        {
            if (cb_loadImageWithRotation_I == null) {
                cb_loadImageWithRotation_I = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_LoadImageWithRotation_I));
            }

            return cb_loadImageWithRotation_I;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='loadImageWithRotation' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("loadImageWithRotation", "(I)V", "GetLoadImageWithRotation_IHandler")]
        public virtual unsafe void LoadImageWithRotation (int rotationToAdd)
        {
            // rotationToAdd is neither checked nor normalised here. For example, -90 reaches Java
            // as -90.
            const string __id = "loadImageWithRotation.(I)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (rotationToAdd);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
            }
        }

        /// <summary>
        /// Callback pair for a managed override of ResetCropImageView.
        /// </summary>
        static Delegate cb_resetCropImageView_Z;
        static void n_ResetCropImageView_Z (IntPtr jnienv, IntPtr native__this, bool setRotationToZero)
        {
            global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ResetCropImageView (setRotationToZero);
        }

        static Delegate GetResetCropImageView_ZHandler ()
        {
            if (cb_resetCropImageView_Z == null) {
                cb_resetCropImageView_Z = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_ResetCropImageView_Z));
            }

            return cb_resetCropImageView_Z;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='resetCropImageView' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("resetCropImageView", "(Z)V", "GetResetCropImageView_ZHandler")]
        public virtual unsafe void ResetCropImageView (bool setRotationToZero)
        {
            // Sends setRotationToZero as a Java boolean. Nothing changes on the managed side.
            const string __id = "resetCropImageView.(Z)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (setRotationToZero);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
            }
        }

        /// <summary>
        /// Callback pair for SetListenersToViews, which takes no arguments and returns nothing.
        /// </summary>
        static Delegate cb_setListenersToViews;
        static void n_SetListenersToViews (IntPtr jnienv, IntPtr native__this)
        {
            global::Java.Lang.Object.GetObject<UCropView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetListenersToViews ();
        }

        static Delegate GetSetListenersToViewsHandler ()
        {
            if (cb_setListenersToViews == null) {
                cb_setListenersToViews = Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SetListenersToViews));
            }

            return cb_setListenersToViews;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='UCropView']/method[@name='setListenersToViews' and count(parameter)=0]"
        [Register ("setListenersToViews", "()V", "GetSetListenersToViewsHandler")]
        public virtual unsafe void SetListenersToViews ()
        {
            // Passes null for the argument buffer because the Java method has no parameters.
            const string __id = "setListenersToViews.()V";
            try {
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
            } finally {
            }
        }

    }
}
