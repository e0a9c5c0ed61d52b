/*
 * Exposes a Java Android view object to managed code by forwarding every field, property and
 * method to the Java object through JNI. Managed-to-Java calls look up members in the shared
 * _members table by "name.signature" strings and pack their arguments into stack-allocated
 * JniArgumentValue slots. Each overridable member also has a cached static delegate and an n_
 * method, which route Java-side calls back to the managed peer so that overrides in managed
 * subclasses run. The five events share one listener implementor, held through a weak reference
 * and installed into the OverlayViewChangeListener property, which is the single listener slot on
 * the Java object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.View {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='OverlayView']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/view/OverlayView", DoNotGenerateAcw=true)]
	public class OverlayView : global::Android.Views.View {

		/// <summary>
		/// Each Register name ties the constant to the Java class's static field of that name.
		/// Because these are C# const values, the value (false here) is copied into any managed
		/// code that reads it when that code is built.
		/// </summary>
		[Register ("DEFAULT_CIRCLE_DIMMED_LAYER")]
		public const bool DefaultCircleDimmedLayer = false;

		/// <summary>
		/// The grid defaults are two columns and two rows. Setting the counts on a live view
		/// through SetCropGridColumnCount or SetCropGridRowCount does not change these constants.
		/// </summary>
		[Register ("DEFAULT_CROP_GRID_COLUMN_COUNT")]
		public const int DefaultCropGridColumnCount = 2;

		[Register ("DEFAULT_CROP_GRID_ROW_COUNT")]
		public const int DefaultCropGridRowCount = 2;

		/// <summary>
		/// Freestyle crop, the crop frame and the crop grid all default to true. These constants
		/// only mirror the Java values and are not read anywhere in this class.
		/// </summary>
		[Register ("DEFAULT_FREESTYLE_CROP_ENABLED")]
		public const bool DefaultFreestyleCropEnabled = true;

		[Register ("DEFAULT_SHOW_CROP_FRAME")]
		public const bool DefaultShowCropFrame = true;

		[Register ("DEFAULT_SHOW_CROP_GRID")]
		public const bool DefaultShowCropGrid = true;

		/// <summary>
		/// This table is shared by every instance and is keyed to the Java class name, so method
		/// and field IDs are looked up against that class. Every id string below has the form
		/// "javaName.JniSignature", for example "setCropGridRowCount.(I)V" for a method that takes
		/// one int and returns void.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/OverlayView", typeof (OverlayView));

		/// <summary>
		/// This property reads and writes a protected Java float-array field on each access. The
		/// managed side keeps no copy between calls.
		/// </summary>
		[Register ("mCropGridCenter")]
		protected IList<float> MCropGridCenter {
			get {
				// "[F" is the JNI type descriptor for float[], so the lookup matches only a field
				// of exactly that Java type.
				const string __id = "mCropGridCenter.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef hands the local reference returned by the field read to the
				// JavaArray wrapper. The wrapper then owns that reference and releases it, so this
				// getter does not delete it.
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCropGridCenter.[F";
				// This builds a local JNI reference to a Java float array that holds the list's
				// values. A null list yields a null handle, which stores null into the field.
				IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The local reference is deleted in finally, whether or not SetValue throws.
					// Leaked local references fill the thread's limited JNI local-reference table.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// This works exactly like MCropGridCenter, with the same id pattern and the same reference
		/// ownership, but it targets the Java field mCropGridCorners.
		/// </summary>
		[Register ("mCropGridCorners")]
		protected IList<float> MCropGridCorners {
			get {
				const string __id = "mCropGridCorners.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaArray<float>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCropGridCorners.[F";
				IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// "I" is the JNI descriptor for int. Reads and writes go straight to the Java field
		/// without marshalling an object, so no reference needs releasing.
		/// </summary>
		[Register ("mThisHeight")]
		protected int MThisHeight {
			get {
				const string __id = "mThisHeight.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "mThisHeight.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// This mirrors MThisHeight for the Java int field mThisWidth.
		/// </summary>
		[Register ("mThisWidth")]
		protected int MThisWidth {
			get {
				const string __id = "mThisWidth.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "mThisWidth.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// This is the raw JNI class handle for the Java class named in _members. It is resolved
		/// once per process through the peer type.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base View which Java class and which managed
		/// type mark the boundary of this wrapper. Together they let calls from managed subclasses
		/// reach this class's Java implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer argument decides whether the wrapper takes ownership of the handle it is given.
		/// </summary>
		protected OverlayView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe OverlayView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// The handle is already set when the runtime is building this managed object for a
			// Java instance that already exists. In that case no second Java object may be
			// created, so the constructor returns at once.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// There is one slot per Java constructor parameter. A null context is passed to
				// Java as a null reference, not rejected here.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
				// StartCreateInstance allocates the Java object using GetType(), so a managed
				// subclass gets an instance of its own Java-side class. The handle must be set
				// before FinishCreateInstance runs the Java constructor, because that constructor
				// can call overridable methods back into this object.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// KeepAlive keeps the managed context reachable until the JNI call has finished
				// with its raw handle. Without it, the context could be collected mid-call.
				global::System.GC.KeepAlive (context);
			}
		}

		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe OverlayView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";

			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
				// attrs is cast to Java.Lang.Object to reach its handle. An IAttributeSet
				// implementation that is not a Java.Lang.Object makes this throw
				// InvalidCastException.
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe OverlayView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";

			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : context.Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// defStyle is passed to the Java constructor as a plain JNI int, with no
				// conversion.
				__args [2] = new JniArgumentValue (defStyle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// This cache holds the delegate that Java native-method registration uses for
		/// isAllowCropAreaMove. The same lazy pattern repeats for every overridable member below.
		/// </summary>
		static Delegate cb_isAllowCropAreaMove;
		static Delegate GetIsAllowCropAreaMoveHandler ()
		{
			// The delegate is created on first request and then reused, so each handler getter
			// returns the same delegate after the first call. JNINativeWrapper wraps the marshal
			// method so that managed exceptions are handled before control returns to Java.
			if (cb_isAllowCropAreaMove == null)
				cb_isAllowCropAreaMove = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsAllowCropAreaMove));
			return cb_isAllowCropAreaMove;
		}

		/// <summary>
		/// Java calls this when a managed subclass's Java object has isAllowCropAreaMove invoked.
		/// It finds the managed peer and calls the virtual property, which runs the subclass
		/// override if there is one.
		/// </summary>
		static bool n_IsAllowCropAreaMove (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference belongs to the calling Java frame. The
			// wrapper must not delete it.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AllowCropAreaMove;
		}

		static Delegate cb_setAllowCropAreaMove_Z;
		static Delegate GetSetAllowCropAreaMove_ZHandler ()
		{
			if (cb_setAllowCropAreaMove_Z == null)
				cb_setAllowCropAreaMove_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetAllowCropAreaMove_Z));
			return cb_setAllowCropAreaMove_Z;
		}

		/// <summary>
		/// The bool received from Java is assigned to the virtual property, so a managed override
		/// of the setter sees every Java-side call.
		/// </summary>
		static void n_SetAllowCropAreaMove_Z (IntPtr jnienv, IntPtr native__this, bool mAllowCropAreaMove)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AllowCropAreaMove = mAllowCropAreaMove;
		}

		/// <summary>
		/// The Java getter and setter are bound to one virtual property. Overriding either accessor
		/// in a subclass changes what Java callers get as well.
		/// </summary>
		public virtual unsafe bool AllowCropAreaMove {
			// The third Register argument names the static method above that supplies the native
			// callback. It is used only when a subclass overrides this accessor.
			[Register ("isAllowCropAreaMove", "()Z", "GetIsAllowCropAreaMoveHandler")]
			get {
				const string __id = "isAllowCropAreaMove.()Z";
				// For a direct instance this is an ordinary virtual Java call. For a managed
				// subclass the call is made non-virtually into this class's Java method, so
				// base.AllowCropAreaMove from an override reaches Java instead of re-entering the
				// override.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setAllowCropAreaMove", "(Z)V", "GetSetAllowCropAreaMove_ZHandler")]
			set {
				const string __id = "setAllowCropAreaMove.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// "(Z)V" takes one JNI boolean and returns void. The managed bool is packed into
				// the single slot.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getCropViewRect;
		static Delegate GetGetCropViewRectHandler ()
		{
			if (cb_getCropViewRect == null)
				cb_getCropViewRect = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCropViewRect));
			return cb_getCropViewRect;
		}

		static IntPtr n_GetCropViewRect (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle makes a new local reference that is returned to Java. Java then
			// owns it, which is why it is not deleted here.
			return JNIEnv.ToLocalJniHandle (__this.CropViewRect);
		}

		/// <summary>
		/// This property is get-only. The rectangle comes from Java on every read, and a null Java
		/// result becomes null here.
		/// </summary>
		public virtual unsafe global::Android.Graphics.RectF CropViewRect {
			[Register ("getCropViewRect", "()Landroid/graphics/RectF;", "GetGetCropViewRectHandler")]
			get {
				const string __id = "getCropViewRect.()Landroid/graphics/RectF;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject takes ownership of the returned local reference. It may return an
				// existing managed wrapper for the same Java object instead of a new one.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDrawCorners;
		static Delegate GetGetDrawCornersHandler ()
		{
			if (cb_getDrawCorners == null)
				cb_getDrawCorners = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetDrawCorners));
			return cb_getDrawCorners;
		}

		static bool n_GetDrawCorners (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DrawCorners;
		}

		static Delegate cb_setDrawCorners_Z;
		static Delegate GetSetDrawCorners_ZHandler ()
		{
			if (cb_setDrawCorners_Z == null)
				cb_setDrawCorners_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetDrawCorners_Z));
			return cb_setDrawCorners_Z;
		}

		static void n_SetDrawCorners_Z (IntPtr jnienv, IntPtr native__this, bool drawCorners)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DrawCorners = drawCorners;
		}

		/// <summary>
		/// DrawCorners follows the same getter and setter pattern as AllowCropAreaMove, with
		/// "getDrawCorners.()Z" and "setDrawCorners.(Z)V" as its ids.
		/// </summary>
		public virtual unsafe bool DrawCorners {
			[Register ("getDrawCorners", "()Z", "GetGetDrawCornersHandler")]
			get {
				const string __id = "getDrawCorners.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setDrawCorners", "(Z)V", "GetSetDrawCorners_ZHandler")]
			set {
				const string __id = "setDrawCorners.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_isFreestyleCropEnabled;
		static Delegate GetIsFreestyleCropEnabledHandler ()
		{
			if (cb_isFreestyleCropEnabled == null)
				cb_isFreestyleCropEnabled = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsFreestyleCropEnabled));
			return cb_isFreestyleCropEnabled;
		}

		static bool n_IsFreestyleCropEnabled (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FreestyleCropEnabled;
		}

		static Delegate cb_setFreestyleCropEnabled_Z;
		static Delegate GetSetFreestyleCropEnabled_ZHandler ()
		{
			if (cb_setFreestyleCropEnabled_Z == null)
				cb_setFreestyleCropEnabled_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetFreestyleCropEnabled_Z));
			return cb_setFreestyleCropEnabled_Z;
		}

		static void n_SetFreestyleCropEnabled_Z (IntPtr jnienv, IntPtr native__this, bool freestyleCropEnabled)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FreestyleCropEnabled = freestyleCropEnabled;
		}

		/// <summary>
		/// This property is a Java boolean getter and setter pair. Its starting value on a new view
		/// is set by Java, not by DefaultFreestyleCropEnabled.
		/// </summary>
		public virtual unsafe bool FreestyleCropEnabled {
			[Register ("isFreestyleCropEnabled", "()Z", "GetIsFreestyleCropEnabledHandler")]
			get {
				const string __id = "isFreestyleCropEnabled.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setFreestyleCropEnabled", "(Z)V", "GetSetFreestyleCropEnabled_ZHandler")]
			set {
				const string __id = "setFreestyleCropEnabled.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate cb_getOverlayViewChangeListener;
		static Delegate GetGetOverlayViewChangeListenerHandler ()
		{
			if (cb_getOverlayViewChangeListener == null)
				cb_getOverlayViewChangeListener = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetOverlayViewChangeListener));
			return cb_getOverlayViewChangeListener;
		}

		static IntPtr n_GetOverlayViewChangeListener (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed listener is converted to a new local reference for Java. A null listener
			// is returned as a null handle.
			return JNIEnv.ToLocalJniHandle (__this.OverlayViewChangeListener);
		}

		static Delegate cb_setOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_;
		static Delegate GetSetOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_Handler ()
		{
			if (cb_setOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_ == null)
				cb_setOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_));
			return cb_setOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_;
		}

		static void n_SetOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native__callback)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java listener reference is wrapped without taking ownership. Depending on the
			// object, the result may be an existing managed implementor or a new wrapper around a
			// Java-side implementation.
			var callback = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener> (native__callback, JniHandleOwnership.DoNotTransfer);
			__this.OverlayViewChangeListener = callback;
		}

		/// <summary>
		/// This is the single Java listener slot. The events further down install their shared
		/// implementor here, so assigning this property yourself replaces whatever those events
		/// installed.
		/// </summary>
		public virtual unsafe global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener OverlayViewChangeListener {
			[Register ("getOverlayViewChangeListener", "()Lcom/pellavex/ucrop/callback/OverlayViewChangeListener;", "GetGetOverlayViewChangeListenerHandler")]
			get {
				const string __id = "getOverlayViewChangeListener.()Lcom/pellavex/ucrop/callback/OverlayViewChangeListener;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setOverlayViewChangeListener", "(Lcom/pellavex/ucrop/callback/OverlayViewChangeListener;)V", "GetSetOverlayViewChangeListener_Lcom_pellavex_ucrop_callback_OverlayViewChangeListener_Handler")]
			set {
				const string __id = "setOverlayViewChangeListener.(Lcom/pellavex/ucrop/callback/OverlayViewChangeListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value clears the Java listener. A non-null value must derive from
					// Java.Lang.Object, or the cast throws before Java is called.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_calculateDxDy;
		static Delegate GetCalculateDxDyHandler ()
		{
			if (cb_calculateDxDy == null)
				cb_calculateDxDy = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_CalculateDxDy));
			return cb_calculateDxDy;
		}

		/// <summary>
		/// Java calls this for a managed override of calculateDxDy. The managed float[] result is
		/// copied into a new Java float array, and Java receives a local reference to it.
		/// </summary>
		static IntPtr n_CalculateDxDy (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.CalculateDxDy ());
		}

		/// <summary>
		/// The call returns a pair of floats computed on the Java side. Each call crosses JNI and
		/// allocates a new managed array.
		/// </summary>
		[Register ("calculateDxDy", "()[F", "GetCalculateDxDyHandler")]
		public virtual unsafe float[] CalculateDxDy ()
		{
			const string __id = "calculateDxDy.()[F";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray copies the returned Java float[] into a managed float[] and releases the
			// local reference, because ownership was transferred.
			return (float[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (float));
		}

		static Delegate cb_drawCropGrid_Landroid_graphics_Canvas_;
		static Delegate GetDrawCropGrid_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_drawCropGrid_Landroid_graphics_Canvas_ == null)
				cb_drawCropGrid_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_DrawCropGrid_Landroid_graphics_Canvas_));
			return cb_drawCropGrid_Landroid_graphics_Canvas_;
		}

		/// <summary>
		/// Java calls this while drawing. The canvas is wrapped with DoNotTransfer because the Java
		/// caller keeps ownership of it for the duration of the call.
		/// </summary>
		static void n_DrawCropGrid_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer);
			__this.DrawCropGrid (canvas);
		}

		/// <summary>
		/// This is protected and virtual so subclasses can replace or extend grid drawing. An
		/// override that wants the Java drawing as well should call base.DrawCropGrid with the same
		/// canvas.
		/// </summary>
		[Register ("drawCropGrid", "(Landroid/graphics/Canvas;)V", "GetDrawCropGrid_Landroid_graphics_Canvas_Handler")]
		protected virtual unsafe void DrawCropGrid (global::Android.Graphics.Canvas canvas)
		{
			const string __id = "drawCropGrid.(Landroid/graphics/Canvas;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null canvas is sent to Java as a null reference. What Java then does with it
				// is not handled here.
				__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : canvas.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (canvas);
			}
		}

		static Delegate cb_drawDimmedLayer_Landroid_graphics_Canvas_;
		static Delegate GetDrawDimmedLayer_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_drawDimmedLayer_Landroid_graphics_Canvas_ == null)
				cb_drawDimmedLayer_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_DrawDimmedLayer_Landroid_graphics_Canvas_));
			return cb_drawDimmedLayer_Landroid_graphics_Canvas_;
		}

		static void n_DrawDimmedLayer_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer);
			__this.DrawDimmedLayer (canvas);
		}

		/// <summary>
		/// The dimmed-layer drawing has the same overridable shape as DrawCropGrid. An override
		/// that skips base leaves the Java drawing of that layer undone.
		/// </summary>
		[Register ("drawDimmedLayer", "(Landroid/graphics/Canvas;)V", "GetDrawDimmedLayer_Landroid_graphics_Canvas_Handler")]
		protected virtual unsafe void DrawDimmedLayer (global::Android.Graphics.Canvas canvas)
		{
			const string __id = "drawDimmedLayer.(Landroid/graphics/Canvas;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((canvas == null) ? IntPtr.Zero : canvas.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (canvas);
			}
		}

		static Delegate cb_init;
		static Delegate GetInitHandler ()
		{
			if (cb_init == null)
				cb_init = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Init));
			return cb_init;
		}

		static void n_Init (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Init can be reached from Java during construction. A managed override may therefore
			// run before managed subclass constructors have finished.
			__this.Init ();
		}

		/// <summary>
		/// "init.()V" takes no arguments, so no argument buffer is allocated and null is passed.
		/// </summary>
		[Register ("init", "()V", "GetInitHandler")]
		protected virtual unsafe void Init ()
		{
			const string __id = "init.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_onBoundsChanged_FF;
		static Delegate GetOnBoundsChanged_FFHandler ()
		{
			if (cb_onBoundsChanged_FF == null)
				cb_onBoundsChanged_FF = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPFF_V (n_OnBoundsChanged_FF));
			return cb_onBoundsChanged_FF;
		}

		/// <summary>
		/// The two floats arrive already unmarshalled as JNI floats and are handed on in the same
		/// order, width then height.
		/// </summary>
		static void n_OnBoundsChanged_FF (IntPtr jnienv, IntPtr native__this, float width, float height)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBoundsChanged (width, height);
		}

		/// <summary>
		/// Width and height are packed into two float slots in that order. Swapping them changes
		/// the meaning on the Java side, because "(FF)V" carries no names.
		/// </summary>
		[Register ("onBoundsChanged", "(FF)V", "GetOnBoundsChanged_FFHandler")]
		public virtual unsafe void OnBoundsChanged (float width, float height)
		{
			const string __id = "onBoundsChanged.(FF)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (width);
			__args [1] = new JniArgumentValue (height);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_onShouldChangeCropRectSize_FF;
		static Delegate GetOnShouldChangeCropRectSize_FFHandler ()
		{
			if (cb_onShouldChangeCropRectSize_FF == null)
				cb_onShouldChangeCropRectSize_FF = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPFF_V (n_OnShouldChangeCropRectSize_FF));
			return cb_onShouldChangeCropRectSize_FF;
		}

		static void n_OnShouldChangeCropRectSize_FF (IntPtr jnienv, IntPtr native__this, float width, float height)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnShouldChangeCropRectSize (width, height);
		}

		/// <summary>
		/// This has the same two-float shape as OnBoundsChanged but dispatches to the Java method
		/// onShouldChangeCropRectSize. The order is width then height.
		/// </summary>
		[Register ("onShouldChangeCropRectSize", "(FF)V", "GetOnShouldChangeCropRectSize_FFHandler")]
		public virtual unsafe void OnShouldChangeCropRectSize (float width, float height)
		{
			const string __id = "onShouldChangeCropRectSize.(FF)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (width);
			__args [1] = new JniArgumentValue (height);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_processStyledAttributes_Landroid_content_res_TypedArray_;
		static Delegate GetProcessStyledAttributes_Landroid_content_res_TypedArray_Handler ()
		{
			if (cb_processStyledAttributes_Landroid_content_res_TypedArray_ == null)
				cb_processStyledAttributes_Landroid_content_res_TypedArray_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_ProcessStyledAttributes_Landroid_content_res_TypedArray_));
			return cb_processStyledAttributes_Landroid_content_res_TypedArray_;
		}

		static void n_ProcessStyledAttributes_Landroid_content_res_TypedArray_ (IntPtr jnienv, IntPtr native__this, IntPtr native_typedArray)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var typedArray = global::Java.Lang.Object.GetObject<global::Android.Content.Res.TypedArray> (native_typedArray, JniHandleOwnership.DoNotTransfer);
			__this.ProcessStyledAttributes (typedArray);
		}

		/// <summary>
		/// The TypedArray is passed by handle only. Its lifetime, including when it is recycled,
		/// stays with whoever obtained it.
		/// </summary>
		[Register ("processStyledAttributes", "(Landroid/content/res/TypedArray;)V", "GetProcessStyledAttributes_Landroid_content_res_TypedArray_Handler")]
		protected virtual unsafe void ProcessStyledAttributes (global::Android.Content.Res.TypedArray typedArray)
		{
			const string __id = "processStyledAttributes.(Landroid/content/res/TypedArray;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null TypedArray becomes a null Java reference. KeepAlive below keeps the
				// managed wrapper alive until the call returns.
				__args [0] = new JniArgumentValue ((typedArray == null) ? IntPtr.Zero : typedArray.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (typedArray);
			}
		}

		static Delegate cb_rotateFrame;
		static Delegate GetRotateFrameHandler ()
		{
			if (cb_rotateFrame == null)
				cb_rotateFrame = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_RotateFrame));
			return cb_rotateFrame;
		}

		static void n_RotateFrame (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RotateFrame ();
		}

		/// <summary>
		/// RotateFrame is an argument-free void call. Overrides are routed back to managed code
		/// through n_RotateFrame.
		/// </summary>
		[Register ("rotateFrame", "()V", "GetRotateFrameHandler")]
		public virtual unsafe void RotateFrame ()
		{
			const string __id = "rotateFrame.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate cb_setCircleDimmedLayer_Z;
		static Delegate GetSetCircleDimmedLayer_ZHandler ()
		{
			if (cb_setCircleDimmedLayer_Z == null)
				cb_setCircleDimmedLayer_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetCircleDimmedLayer_Z));
			return cb_setCircleDimmedLayer_Z;
		}

		static void n_SetCircleDimmedLayer_Z (IntPtr jnienv, IntPtr native__this, bool circleDimmedLayer)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCircleDimmedLayer (circleDimmedLayer);
		}

		/// <summary>
		/// Only a setter is bound for this flag, so managed code cannot read the current value
		/// through this class.
		/// </summary>
		[Register ("setCircleDimmedLayer", "(Z)V", "GetSetCircleDimmedLayer_ZHandler")]
		public virtual unsafe void SetCircleDimmedLayer (bool circleDimmedLayer)
		{
			const string __id = "setCircleDimmedLayer.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (circleDimmedLayer);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropFrameColor_I;
		static Delegate GetSetCropFrameColor_IHandler ()
		{
			if (cb_setCropFrameColor_I == null)
				cb_setCropFrameColor_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropFrameColor_I));
			return cb_setCropFrameColor_I;
		}

		static void n_SetCropFrameColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropFrameColor (color);
		}

		/// <summary>
		/// The color is passed to Java unchanged as a JNI int.
		/// </summary>
		[Register ("setCropFrameColor", "(I)V", "GetSetCropFrameColor_IHandler")]
		public virtual unsafe void SetCropFrameColor (int color)
		{
			const string __id = "setCropFrameColor.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (color);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropFrameStrokeWidth_I;
		static Delegate GetSetCropFrameStrokeWidth_IHandler ()
		{
			if (cb_setCropFrameStrokeWidth_I == null)
				cb_setCropFrameStrokeWidth_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropFrameStrokeWidth_I));
			return cb_setCropFrameStrokeWidth_I;
		}

		static void n_SetCropFrameStrokeWidth_I (IntPtr jnienv, IntPtr native__this, int width)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropFrameStrokeWidth (width);
		}

		/// <summary>
		/// The stroke width is an int here and is passed unchanged, so the managed caller does any
		/// conversion of units.
		/// </summary>
		[Register ("setCropFrameStrokeWidth", "(I)V", "GetSetCropFrameStrokeWidth_IHandler")]
		public virtual unsafe void SetCropFrameStrokeWidth (int width)
		{
			const string __id = "setCropFrameStrokeWidth.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (width);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropGridColor_I;
		static Delegate GetSetCropGridColor_IHandler ()
		{
			if (cb_setCropGridColor_I == null)
				cb_setCropGridColor_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropGridColor_I));
			return cb_setCropGridColor_I;
		}

		static void n_SetCropGridColor_I (IntPtr jnienv, IntPtr native__this, int color)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropGridColor (color);
		}

		/// <summary>
		/// The grid color goes to Java as a raw int, like SetCropFrameColor, but targets the method
		/// setCropGridColor.
		/// </summary>
		[Register ("setCropGridColor", "(I)V", "GetSetCropGridColor_IHandler")]
		public virtual unsafe void SetCropGridColor (int color)
		{
			const string __id = "setCropGridColor.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (color);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropGridColumnCount_I;
		static Delegate GetSetCropGridColumnCount_IHandler ()
		{
			if (cb_setCropGridColumnCount_I == null)
				cb_setCropGridColumnCount_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropGridColumnCount_I));
			return cb_setCropGridColumnCount_I;
		}

		static void n_SetCropGridColumnCount_I (IntPtr jnienv, IntPtr native__this, int cropGridColumnCount)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropGridColumnCount (cropGridColumnCount);
		}

		/// <summary>
		/// The column count is passed unchecked. Zero or negative values reach Java as they are.
		/// </summary>
		[Register ("setCropGridColumnCount", "(I)V", "GetSetCropGridColumnCount_IHandler")]
		public virtual unsafe void SetCropGridColumnCount (int cropGridColumnCount)
		{
			const string __id = "setCropGridColumnCount.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (cropGridColumnCount);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropGridRowCount_I;
		static Delegate GetSetCropGridRowCount_IHandler ()
		{
			if (cb_setCropGridRowCount_I == null)
				cb_setCropGridRowCount_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropGridRowCount_I));
			return cb_setCropGridRowCount_I;
		}

		static void n_SetCropGridRowCount_I (IntPtr jnienv, IntPtr native__this, int cropGridRowCount)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropGridRowCount (cropGridRowCount);
		}

		/// <summary>
		/// The row count is passed unchecked, like the column count.
		/// </summary>
		[Register ("setCropGridRowCount", "(I)V", "GetSetCropGridRowCount_IHandler")]
		public virtual unsafe void SetCropGridRowCount (int cropGridRowCount)
		{
			const string __id = "setCropGridRowCount.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (cropGridRowCount);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCropGridStrokeWidth_I;
		static Delegate GetSetCropGridStrokeWidth_IHandler ()
		{
			if (cb_setCropGridStrokeWidth_I == null)
				cb_setCropGridStrokeWidth_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetCropGridStrokeWidth_I));
			return cb_setCropGridStrokeWidth_I;
		}

		static void n_SetCropGridStrokeWidth_I (IntPtr jnienv, IntPtr native__this, int width)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCropGridStrokeWidth (width);
		}

		/// <summary>
		/// This pairs with SetCropFrameStrokeWidth and sends an int width for the grid lines.
		/// </summary>
		[Register ("setCropGridStrokeWidth", "(I)V", "GetSetCropGridStrokeWidth_IHandler")]
		public virtual unsafe void SetCropGridStrokeWidth (int width)
		{
			const string __id = "setCropGridStrokeWidth.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (width);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setCurrentCropAreaWithAspectRatio_FFI;
		static Delegate GetSetCurrentCropAreaWithAspectRatio_FFIHandler ()
		{
			if (cb_setCurrentCropAreaWithAspectRatio_FFI == null)
				cb_setCurrentCropAreaWithAspectRatio_FFI = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPFFI_V (n_SetCurrentCropAreaWithAspectRatio_FFI));
			return cb_setCurrentCropAreaWithAspectRatio_FFI;
		}

		/// <summary>
		/// Java hands over two floats and an int. They are forwarded in the same order, touchX,
		/// touchY, index.
		/// </summary>
		static void n_SetCurrentCropAreaWithAspectRatio_FFI (IntPtr jnienv, IntPtr native__this, float touchX, float touchY, int index)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrentCropAreaWithAspectRatio (touchX, touchY, index);
		}

		/// <summary>
		/// "(FFI)V" means two floats then an int. A call with touchX 10, touchY 20 and index 3
		/// fills slots 0, 1 and 2 with those values in that order.
		/// </summary>
		[Register ("setCurrentCropAreaWithAspectRatio", "(FFI)V", "GetSetCurrentCropAreaWithAspectRatio_FFIHandler")]
		public virtual unsafe void SetCurrentCropAreaWithAspectRatio (float touchX, float touchY, int index)
		{
			const string __id = "setCurrentCropAreaWithAspectRatio.(FFI)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (touchX);
			__args [1] = new JniArgumentValue (touchY);
			__args [2] = new JniArgumentValue (index);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setDimmedColor_I;
		static Delegate GetSetDimmedColor_IHandler ()
		{
			if (cb_setDimmedColor_I == null)
				cb_setDimmedColor_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetDimmedColor_I));
			return cb_setDimmedColor_I;
		}

		static void n_SetDimmedColor_I (IntPtr jnienv, IntPtr native__this, int dimmedColor)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDimmedColor (dimmedColor);
		}

		/// <summary>
		/// The dimmed color is sent as a raw int through "setDimmedColor.(I)V".
		/// </summary>
		[Register ("setDimmedColor", "(I)V", "GetSetDimmedColor_IHandler")]
		public virtual unsafe void SetDimmedColor (int dimmedColor)
		{
			const string __id = "setDimmedColor.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dimmedColor);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setImageAreaRect_Landroid_graphics_RectF_;
		static Delegate GetSetImageAreaRect_Landroid_graphics_RectF_Handler ()
		{
			if (cb_setImageAreaRect_Landroid_graphics_RectF_ == null)
				cb_setImageAreaRect_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetImageAreaRect_Landroid_graphics_RectF_));
			return cb_setImageAreaRect_Landroid_graphics_RectF_;
		}

		static void n_SetImageAreaRect_Landroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageAreaRect)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var imageAreaRect = global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (native_imageAreaRect, JniHandleOwnership.DoNotTransfer);
			__this.SetImageAreaRect (imageAreaRect);
		}

		/// <summary>
		/// Only the RectF's handle is passed, so Java works on the same Java rectangle object the
		/// caller holds.
		/// </summary>
		[Register ("setImageAreaRect", "(Landroid/graphics/RectF;)V", "GetSetImageAreaRect_Landroid_graphics_RectF_Handler")]
		public virtual unsafe void SetImageAreaRect (global::Android.Graphics.RectF imageAreaRect)
		{
			const string __id = "setImageAreaRect.(Landroid/graphics/RectF;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null rectangle is passed to Java as a null reference. The KeepAlive in finally
				// keeps the wrapper and its handle valid for the whole call.
				__args [0] = new JniArgumentValue ((imageAreaRect == null) ? IntPtr.Zero : imageAreaRect.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (imageAreaRect);
			}
		}

		static Delegate cb_setImageRotated_Z;
		static Delegate GetSetImageRotated_ZHandler ()
		{
			if (cb_setImageRotated_Z == null)
				cb_setImageRotated_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetImageRotated_Z));
			return cb_setImageRotated_Z;
		}

		static void n_SetImageRotated_Z (IntPtr jnienv, IntPtr native__this, bool imageRotated)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetImageRotated (imageRotated);
		}

		/// <summary>
		/// The rotation flag is forwarded as a JNI boolean. No managed state is kept.
		/// </summary>
		[Register ("setImageRotated", "(Z)V", "GetSetImageRotated_ZHandler")]
		public virtual unsafe void SetImageRotated (bool imageRotated)
		{
			const string __id = "setImageRotated.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (imageRotated);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setShowCropFrame_Z;
		static Delegate GetSetShowCropFrame_ZHandler ()
		{
			if (cb_setShowCropFrame_Z == null)
				cb_setShowCropFrame_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetShowCropFrame_Z));
			return cb_setShowCropFrame_Z;
		}

		static void n_SetShowCropFrame_Z (IntPtr jnienv, IntPtr native__this, bool showCropFrame)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetShowCropFrame (showCropFrame);
		}

		/// <summary>
		/// The frame visibility flag is forwarded to Java. DefaultShowCropFrame is not consulted
		/// here.
		/// </summary>
		[Register ("setShowCropFrame", "(Z)V", "GetSetShowCropFrame_ZHandler")]
		public virtual unsafe void SetShowCropFrame (bool showCropFrame)
		{
			const string __id = "setShowCropFrame.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (showCropFrame);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setShowCropGrid_Z;
		static Delegate GetSetShowCropGrid_ZHandler ()
		{
			if (cb_setShowCropGrid_Z == null)
				cb_setShowCropGrid_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetShowCropGrid_Z));
			return cb_setShowCropGrid_Z;
		}

		static void n_SetShowCropGrid_Z (IntPtr jnienv, IntPtr native__this, bool showCropGrid)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetShowCropGrid (showCropGrid);
		}

		/// <summary>
		/// The grid visibility flag is forwarded the same way as SetShowCropFrame.
		/// </summary>
		[Register ("setShowCropGrid", "(Z)V", "GetSetShowCropGrid_ZHandler")]
		public virtual unsafe void SetShowCropGrid (bool showCropGrid)
		{
			const string __id = "setShowCropGrid.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (showCropGrid);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setTargetAspectRatio_F;
		static Delegate GetSetTargetAspectRatio_FHandler ()
		{
			if (cb_setTargetAspectRatio_F == null)
				cb_setTargetAspectRatio_F = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPF_V (n_SetTargetAspectRatio_F));
			return cb_setTargetAspectRatio_F;
		}

		static void n_SetTargetAspectRatio_F (IntPtr jnienv, IntPtr native__this, float targetAspectRatio)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTargetAspectRatio (targetAspectRatio);
		}

		/// <summary>
		/// The aspect ratio is sent as a single JNI float. Zero, negative or NaN values are passed
		/// through unchecked.
		/// </summary>
		[Register ("setTargetAspectRatio", "(F)V", "GetSetTargetAspectRatio_FHandler")]
		public virtual unsafe void SetTargetAspectRatio (float targetAspectRatio)
		{
			const string __id = "setTargetAspectRatio.(F)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (targetAspectRatio);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate cb_setupCropBounds;
		static Delegate GetSetupCropBoundsHandler ()
		{
			if (cb_setupCropBounds == null)
				cb_setupCropBounds = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_SetupCropBounds));
			return cb_setupCropBounds;
		}

		static void n_SetupCropBounds (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.OverlayView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetupCropBounds ();
		}

		/// <summary>
		/// setupCropBounds takes no arguments. Overrides are reached from Java through
		/// n_SetupCropBounds.
		/// </summary>
		[Register ("setupCropBounds", "()V", "GetSetupCropBoundsHandler")]
		public virtual unsafe void SetupCropBounds ()
		{
			const string __id = "setupCropBounds.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}


		/// <summary>
		/// Adding the first handler to any of the five events creates one implementor, sets it as
		/// OverlayViewChangeListener, and subscribes the handler to its crop-move delegate. Later
		/// additions to any of these events reuse that implementor while it is still alive.
		/// </summary>
		public event EventHandler<global::Com.Pellavex.Ucrop.Callback.CropMoveEventArgs> CropMove {
			add {
				// AddEventHandler reads the weak reference, calls the factory and the listener
				// setter only when no live implementor exists, and then attaches the handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						__CreateIOverlayViewChangeListenerImplementor,
						__v => OverlayViewChangeListener = __v,
						__h => __h.OnCropMoveHandler += value);
			}
			remove {
				// After the handler is detached, __IsEmpty is checked. Only when no handler
				// remains on any of the implementor's delegates is the Java listener cleared to
				// null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor.__IsEmpty,
						__v => OverlayViewChangeListener = null,
						__h => __h.OnCropMoveHandler -= value);
			}
		}

		/// <summary>
		/// The implementor is given this view as its sender, so handlers receive this OverlayView
		/// as the sender argument.
		/// </summary>
		global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor __CreateIOverlayViewChangeListenerImplementor ()
		{
			return new global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor (this);
		}	
		/// <summary>
		/// All five events share this weak reference to the current implementor. The view does not
		/// keep the implementor alive through it; the implementor stays reachable while Java holds
		/// it as the listener.
		/// </summary>
		WeakReference weak_implementor___SetOverlayViewChangeListener;


		/// <summary>
		/// This event shares the implementor and the listener slot with CropMove and attaches to
		/// its crop-rect-updated delegate.
		/// </summary>
		public event EventHandler<global::Com.Pellavex.Ucrop.Callback.CropRectUpdatedEventArgs> CropRectUpdated {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						__CreateIOverlayViewChangeListenerImplementor,
						__v => OverlayViewChangeListener = __v,
						__h => __h.OnCropRectUpdatedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor.__IsEmpty,
						__v => OverlayViewChangeListener = null,
						__h => __h.OnCropRectUpdatedHandler -= value);
			}
		}


		/// <summary>
		/// RotationChanged uses a plain EventHandler with no custom arguments, but it is installed
		/// through the same shared implementor as the other events.
		/// </summary>
		public event EventHandler RotationChanged {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						__CreateIOverlayViewChangeListenerImplementor,
						__v => OverlayViewChangeListener = __v,
						__h => __h.OnRotationChangedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor.__IsEmpty,
						__v => OverlayViewChangeListener = null,
						__h => __h.OnRotationChangedHandler -= value);
			}
		}


		/// <summary>
		/// This event attaches to the implementor's scale-gesture delegate. Removing its last
		/// handler clears the listener only if the other four events have no handlers either.
		/// </summary>
		public event EventHandler<global::Com.Pellavex.Ucrop.Callback.ScaleGestureOnCropAreaDetectedEventArgs> ScaleGestureOnCropAreaDetected {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						__CreateIOverlayViewChangeListenerImplementor,
						__v => OverlayViewChangeListener = __v,
						__h => __h.OnScaleGestureOnCropAreaDetectedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor.__IsEmpty,
						__v => OverlayViewChangeListener = null,
						__h => __h.OnScaleGestureOnCropAreaDetectedHandler -= value);
			}
		}


		/// <summary>
		/// ZoomInAfterMove is the last of the five events sharing the implementor. Its add and
		/// remove follow the same create-or-reuse and clear-when-empty rules.
		/// </summary>
		public event EventHandler<global::Com.Pellavex.Ucrop.Callback.ZoomInAfterMoveEventArgs> ZoomInAfterMove {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						__CreateIOverlayViewChangeListenerImplementor,
						__v => OverlayViewChangeListener = __v,
						__h => __h.OnZoomInAfterMoveHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListener, global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor>(
						ref weak_implementor___SetOverlayViewChangeListener,
						global::Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerImplementor.__IsEmpty,
						__v => OverlayViewChangeListener = null,
						__h => __h.OnZoomInAfterMoveHandler -= value);
			}
		}

	}
}
