/*
 * Binds a Java image view that handles crop gestures, so managed code can set its target aspect
 * ratio, switch touch, scale and rotate handling, reset it, rotate it and start a crop-and-save.
 * Calls from managed code go out through _members as virtual JNI calls keyed by name-and-signature
 * strings. Each overridable member also has a static n_ callback and a Get...Handler factory named
 * in its Register attribute. When a managed subclass overrides a member, Java reaches the override
 * through that callback, which finds the peer for the Java this and calls the virtual member. The
 * constructor binds the handle before the Java constructor finishes so that such callbacks can
 * find the peer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.View {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/view/GestureCropImageView", DoNotGenerateAcw=true)]
	public class GestureCropImageView : global::Com.Pellavex.Ucrop.View.TransformImageView {
		/// <summary>
		/// Every member below shares this table. The ids passed to it carry the JNI signature, so a
		/// changed Java signature breaks the lookup at run time rather than at build time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/GestureCropImageView", typeof (GestureCropImageView));

		/// <summary>
		/// The new modifier hides the base view's class_ref, so this class reports its own Java
		/// class rather than its parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the runtime which Java class and managed type
		/// these bindings belong to. When the object is a managed subclass, virtual calls are then
		/// made non-virtually on this Java class, so an override that calls base does not loop back
		/// into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java view that already exists, and no Java constructor runs here.
		/// </summary>
		protected GestureCropImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/constructor[@name='GestureCropImageView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe GestureCropImageView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A handle that is already set means the Java side created this object and bound the
			// peer first, so a second Java view must not be built.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context goes to Java as a null reference instead of failing here.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// When this is a managed subclass, the Java object is allocated as that subclass's
				// Java type, and its constructor runs only in FinishCreateInstance. Calling
				// SetHandle between the two lets overrides called from the Java constructor find
				// this peer.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the context wrapper alive until the JNI call has returned, so its handle
				// is not released while Java still uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Holds the delegate for the getter callback, which is built on first request and then
		/// reused.
		/// </summary>
		static Delegate cb_getTargetAspectRatio;
#pragma warning disable 0169
		static Delegate GetGetTargetAspectRatioHandler ()
		{
			// The delegate is built on the first request, which the runtime makes when it
			// registers a managed subclass that overrides the getter.
			if (cb_getTargetAspectRatio == null)
				cb_getTargetAspectRatio = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetTargetAspectRatio);
			return cb_getTargetAspectRatio;
		}

		/// <summary>
		/// Java calls this entry point for an overriding subclass. Its shape, _JniMarshal_PP_F,
		/// takes the JNI environment and this pointers and returns a float.
		/// </summary>
		static float n_GetTargetAspectRatio (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the calling JNI frame.
			// The lookup returns the existing peer for that Java object.
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual property dispatches to the subclass override, which is the
			// reason this callback exists.
			return __this.TargetAspectRatio;
		}
#pragma warning restore 0169

		/// <summary>
		/// Holds the setter callback delegate. Its type ends in F_V, meaning one float in and
		/// nothing back, which matches the (F)V signature.
		/// </summary>
		static Delegate cb_setTargetAspectRatio_F;
#pragma warning disable 0169
		/// <summary>
		/// Later requests get the same delegate back, so registration does not build a new one each
		/// time.
		/// </summary>
		static Delegate GetSetTargetAspectRatio_FHandler ()
		{
			if (cb_setTargetAspectRatio_F == null)
				cb_setTargetAspectRatio_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetTargetAspectRatio_F);
			return cb_setTargetAspectRatio_F;
		}

		static void n_SetTargetAspectRatio_F (IntPtr jnienv, IntPtr native__this, float value)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigning through the virtual property runs the subclass's setter override with the
			// value that came from Java.
			__this.TargetAspectRatio = value;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors forward to the Java getTargetAspectRatio and setTargetAspectRatio. No
		/// range check on the ratio is made here.
		/// </summary>
		public virtual unsafe float TargetAspectRatio {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='getTargetAspectRatio' and count(parameter)=0]"
			[Register ("getTargetAspectRatio", "()F", "GetGetTargetAspectRatioHandler")]
			get {
				const string __id = "getTargetAspectRatio.()F";
				try {
					// There are no arguments, so the argument pointer is null, and the Java float
					// is returned unchanged.
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='setTargetAspectRatio' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setTargetAspectRatio", "(F)V", "GetSetTargetAspectRatio_FHandler")]
			set {
				const string __id = "setTargetAspectRatio.(F)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The float is packed into a one-slot stack buffer that lives only for the
					// duration of this call.
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// The touch, scale and rotate flags below repeat the same pattern with boolean
		/// marshalling: _PP_Z returns a JNI boolean and _PPZ_V takes one.
		/// </summary>
		static Delegate cb_isTouchEnabled;
#pragma warning disable 0169
		static Delegate GetIsTouchEnabledHandler ()
		{
			if (cb_isTouchEnabled == null)
				cb_isTouchEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsTouchEnabled);
			return cb_isTouchEnabled;
		}

		static bool n_IsTouchEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TouchEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_setTouchEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetTouchEnabled_ZHandler ()
		{
			if (cb_setTouchEnabled_Z == null)
				cb_setTouchEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetTouchEnabled_Z);
			return cb_setTouchEnabled_Z;
		}

		static void n_SetTouchEnabled_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TouchEnabled = value;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes the Java touch flag. Nothing is cached on the managed side, so each
		/// access is a JNI call and also sees changes that Java made itself.
		/// </summary>
		public virtual unsafe bool TouchEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='isTouchEnabled' and count(parameter)=0]"
			[Register ("isTouchEnabled", "()Z", "GetIsTouchEnabledHandler")]
			get {
				const string __id = "isTouchEnabled.()Z";
				try {
					// InvokeVirtualBooleanMethod converts the JNI boolean to a C# bool.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='setTouchEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setTouchEnabled", "(Z)V", "GetSetTouchEnabled_ZHandler")]
			set {
				const string __id = "setTouchEnabled.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isScaleEnabled;
#pragma warning disable 0169
		static Delegate GetIsScaleEnabledHandler ()
		{
			if (cb_isScaleEnabled == null)
				cb_isScaleEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsScaleEnabled);
			return cb_isScaleEnabled;
		}

		static bool n_IsScaleEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScaleEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_setScaleEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetScaleEnabled_ZHandler ()
		{
			if (cb_setScaleEnabled_Z == null)
				cb_setScaleEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetScaleEnabled_Z);
			return cb_setScaleEnabled_Z;
		}

		static void n_SetScaleEnabled_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScaleEnabled = value;
		}
#pragma warning restore 0169

		/// <summary>
		/// Has the same shape as TouchEnabled, bound to isScaleEnabled and setScaleEnabled.
		/// </summary>
		public virtual unsafe bool ScaleEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='isScaleEnabled' and count(parameter)=0]"
			[Register ("isScaleEnabled", "()Z", "GetIsScaleEnabledHandler")]
			get {
				const string __id = "isScaleEnabled.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='setScaleEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setScaleEnabled", "(Z)V", "GetSetScaleEnabled_ZHandler")]
			set {
				const string __id = "setScaleEnabled.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isRotateEnabled;
#pragma warning disable 0169
		static Delegate GetIsRotateEnabledHandler ()
		{
			if (cb_isRotateEnabled == null)
				cb_isRotateEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsRotateEnabled);
			return cb_isRotateEnabled;
		}

		static bool n_IsRotateEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RotateEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_setRotateEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetRotateEnabled_ZHandler ()
		{
			if (cb_setRotateEnabled_Z == null)
				cb_setRotateEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetRotateEnabled_Z);
			return cb_setRotateEnabled_Z;
		}

		static void n_SetRotateEnabled_Z (IntPtr jnienv, IntPtr native__this, bool value)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RotateEnabled = value;
		}
#pragma warning restore 0169

		/// <summary>
		/// Has the same shape again, bound to isRotateEnabled and setRotateEnabled.
		/// </summary>
		public virtual unsafe bool RotateEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='isRotateEnabled' and count(parameter)=0]"
			[Register ("isRotateEnabled", "()Z", "GetIsRotateEnabledHandler")]
			get {
				const string __id = "isRotateEnabled.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='setRotateEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setRotateEnabled", "(Z)V", "GetSetRotateEnabled_ZHandler")]
			set {
				const string __id = "setRotateEnabled.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callbacks for the no-argument void methods below use _PP_V, so only the environment and
		/// this pointers cross JNI.
		/// </summary>
		static Delegate cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Reset);
			return cb_reset;
		}

		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual Reset, so a managed override runs when Java code calls reset.
			__this.Reset ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public virtual unsafe void Reset ()
		{
			// Forwards to the Java reset with no arguments, and what it restores is decided on the
			// Java side.
			const string __id = "reset.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_resetScale;
#pragma warning disable 0169
		static Delegate GetResetScaleHandler ()
		{
			if (cb_resetScale == null)
				cb_resetScale = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetScale);
			return cb_resetScale;
		}

		static void n_ResetScale (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetScale ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='resetScale' and count(parameter)=0]"
		[Register ("resetScale", "()V", "GetResetScaleHandler")]
		public virtual unsafe void ResetScale ()
		{
			// Forwards to the Java resetScale. Like Reset, it takes and returns nothing, so any
			// effect shows only in the view's later state.
			const string __id = "resetScale.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_setImageToWrapCropBounds;
#pragma warning disable 0169
		static Delegate GetSetImageToWrapCropBoundsHandler ()
		{
			if (cb_setImageToWrapCropBounds == null)
				cb_setImageToWrapCropBounds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_SetImageToWrapCropBounds);
			return cb_setImageToWrapCropBounds;
		}

		static void n_SetImageToWrapCropBounds (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetImageToWrapCropBounds ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='setImageToWrapCropBounds' and count(parameter)=0]"
		[Register ("setImageToWrapCropBounds", "()V", "GetSetImageToWrapCropBoundsHandler")]
		public virtual unsafe void SetImageToWrapCropBounds ()
		{
			// Forwards to the Java setImageToWrapCropBounds, with no arguments and no result.
			const string __id = "setImageToWrapCropBounds.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Holds the rotation callback delegate, shaped _PPF_V like the aspect-ratio setter's.
		/// </summary>
		static Delegate cb_postRotate_F;
#pragma warning disable 0169
		static Delegate GetPostRotate_FHandler ()
		{
			if (cb_postRotate_F == null)
				cb_postRotate_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_PostRotate_F);
			return cb_postRotate_F;
		}

		/// <summary>
		/// deltaAngle arrives as a raw JNI float and is passed to the virtual PostRotate unchanged.
		/// </summary>
		static void n_PostRotate_F (IntPtr jnienv, IntPtr native__this, float deltaAngle)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostRotate (deltaAngle);
		}
#pragma warning restore 0169

		/// <summary>
		/// Turns the image by deltaAngle degrees about the centre of the crop frame.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='postRotate' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("postRotate", "(F)V", "GetPostRotate_FHandler")]
		public virtual unsafe void PostRotate (float deltaAngle)
		{
			const string __id = "postRotate.(F)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// deltaAngle is sent as given, with no clamping or wrapping here; for example, 450
				// reaches Java as 450, not 90.
				__args [0] = new JniArgumentValue (deltaAngle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Holds the six-argument callback delegate. _JniMarshal_PPLILIZZ_V spells out the native
		/// shape: environment and this, then object, int, object, int, bool, bool.
		/// </summary>
		static Delegate cb_cropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ;
#pragma warning disable 0169
		static Delegate GetCropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZHandler ()
		{
			if (cb_cropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ == null)
				cb_cropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILIZZ_V) n_CropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ);
			return cb_cropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ;
		}

		/// <summary>
		/// Java passes the compress format and the callback as raw handles, and the ints and bools
		/// as plain values.
		/// </summary>
		static void n_CropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, int p3, bool p4, bool p5)
		{
			global::Com.Pellavex.Ucrop.View.GestureCropImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.GestureCropImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer is used because this reference belongs to Java's call frame, so the
			// wrapper must not take it over.
			global::Android.Graphics.Bitmap.CompressFormat p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap.CompressFormat> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Pellavex.Ucrop.Callback.IBitmapCropCallback p2 = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Callback.IBitmapCropCallback> (native_p2, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method, so a managed override receives the arguments in Java's
			// order.
			__this.CropAndSaveImage (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		/// <summary>
		/// Crops the image to the frame, compresses it and saves it to the output Uri given to
		/// SetImageUri. The result reaches p2 on the UI thread.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='GestureCropImageView']/method[@name='cropAndSaveImage' and count(parameter)=6 and parameter[1][@type='android.graphics.Bitmap.CompressFormat'] and parameter[2][@type='int'] and parameter[3][@type='com.pellavex.ucrop.callback.BitmapCropCallback'] and parameter[4][@type='int'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean']]"
		[Register ("cropAndSaveImage", "(Landroid/graphics/Bitmap$CompressFormat;ILcom/pellavex/ucrop/callback/BitmapCropCallback;IZZ)V", "GetCropAndSaveImage_Landroid_graphics_Bitmap_CompressFormat_ILcom_pellavex_ucrop_callback_BitmapCropCallback_IZZHandler")]
		public virtual unsafe void CropAndSaveImage (global::Android.Graphics.Bitmap.CompressFormat p0, int p1, global::Com.Pellavex.Ucrop.Callback.IBitmapCropCallback p2, int p3, bool p4, bool p5)
		{
			const string __id = "cropAndSaveImage.(Landroid/graphics/Bitmap$CompressFormat;ILcom/pellavex/ucrop/callback/BitmapCropCallback;IZZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				// p0 and p2 are references. A null for either goes to Java as a null reference,
				// and any check on them is left to the Java method.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Slots must follow the order in the signature string. Because p1 and p3 share a
				// type, as do p4 and p5, a swap here would not be caught by any type check.
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (p5);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps both wrappers alive until Java has returned, so their handles stay valid
				// for the whole call.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
			}
		}
	}
}
