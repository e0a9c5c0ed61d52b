/*
 * Lets C# code use the Java TransformImageView, an Android image view, and subclass it through
 * JNI. The properties, methods and constructors find Java members by "name.signature" strings in
 * the shared _members table and call them on the Java object behind this wrapper. Each overridable
 * Java method also has a static n_* callback and a lazily created delegate, so Java calls can
 * reach C# overrides. The two nested listener interfaces work both ways. Invoker classes wrap Java
 * listeners so C# can call them, and Implementor classes receive Java callbacks and raise C#
 * events. The constructors must create and register the Java object before any other member is
 * used on it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.View {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/view/TransformImageView", DoNotGenerateAcw=true)]
	public class TransformImageView : global::Android.Widget.ImageView {
		/// <summary>
		/// Cached delegate for the isCropRectChanged callback. It stays null until
		/// GetIsCropRectChangedHandler first runs, and that method then reuses it on later calls.
		/// </summary>
		static Delegate cb_isCropRectChanged;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in the Register attribute on the
		/// CropRectChanged getter. It uses the returned delegate to route Java's isCropRectChanged
		/// into a C# override. The delegate is built once, when the field is null, and returned as
		/// is after that.
		/// </summary>
		static Delegate GetIsCropRectChangedHandler ()
		{
			if (cb_isCropRectChanged == null)
				cb_isCropRectChanged = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCropRectChanged);
			return cb_isCropRectChanged;
		}

		/// <summary>
		/// Java calls this when isCropRectChanged runs on an object whose C# type overrides
		/// CropRectChanged. GetObject finds the existing managed peer for native__this.
		/// DoNotTransfer is used because the reference belongs to the calling Java frame and must
		/// not be released here. Reading the virtual property then runs the override.
		/// </summary>
		static bool n_IsCropRectChanged (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed wrapper already registered for this Java object; no new Java
			// reference is kept.
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CropRectChanged;
		}
#pragma warning restore 0169

		/// <summary>
		/// EventHelper takes these weak references by ref to hold the implementor objects behind
		/// the events. The first field backs TransformImageBoundsChanged. The second backs the five
		/// listener events, which share it. A live target is reused on later subscriptions.
		/// </summary>
		WeakReference weak_implementor_SetTransformImageBoundsChangedListener;
		/// <summary>
		/// One implementor serves LoadComplete, LoadFailure, Rotate, Scale and
		/// ShouldChangeCropRectSize. Each event adds its handler to a different field of that
		/// implementor.
		/// </summary>
		WeakReference weak_implementor_SetTransformImageListener;

		/// <summary>
		/// Reads and writes the Java instance field directly through JNI field access, so no Java
		/// getter or setter logic runs. The "Z" in the id is the JNI type code for boolean.
		/// </summary>
		[Register ("mBitmapDecoded")]
		protected bool MBitmapDecoded {
			get {
				// The id joins the Java field name and its JNI type. It must match the Java
				// declaration exactly, or the lookup fails at run time.
				const string __id = "mBitmapDecoded.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "mBitmapDecoded.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Another direct boolean field access ("Z"). Java code never sees a setter call for this
		/// change.
		/// </summary>
		[Register ("mBitmapLaidOut")]
		protected bool MBitmapLaidOut {
			get {
				const string __id = "mBitmapLaidOut.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "mBitmapLaidOut.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// Backed by a static Java field, so all instances share one value. The getter turns the
		/// returned local reference into a wrapper with TransferLocalRef, so the wrapper owns and
		/// later releases it.
		/// </summary>
		[Register ("mCropRect")]
		protected static global::Android.Graphics.RectF MCropRect {
			get {
				const string __id = "mCropRect.Landroid/graphics/RectF;";
				// GetObjectValue returns a new local reference to the field's current object,
				// which the next line hands to the wrapper.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.RectF> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCropRect.Landroid/graphics/RectF;";
				// Makes a temporary local reference for the new value. The finally block deletes
				// it after SetValue, even if the store throws, so local references do not build
				// up.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// "[F" is the JNI type of a float array. The getter returns an IList built from the array
		/// handle and takes ownership of the local reference. The setter gets a local array handle
		/// for the list, stores it in the field, and then deletes the temporary reference.
		/// </summary>
		[Register ("mCurrentImageCenter")]
		protected IList<float> MCurrentImageCenter {
			get {
				const string __id = "mCurrentImageCenter.[F";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JavaArray<float>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCurrentImageCenter.[F";
				// Converts the managed list into a Java array handle before storing it. The
				// matching DeleteLocalRef in finally releases only this temporary reference; the
				// field keeps its own.
				IntPtr native_value = global::Android.Runtime.JavaArray<float>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Static float-array field that this wrapper only reads. Each read returns a wrapper over
		/// the array the field holds at that moment.
		/// </summary>
		[Register ("mCurrentImageCorners")]
		protected static IList<float> MCurrentImageCorners {
			get {
				const string __id = "mCurrentImageCorners.[F";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return JavaArray<float>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static Matrix field, shared by all instances. It uses the same pattern as MCropRect: the
		/// getter takes ownership of the returned local reference, and the setter releases its
		/// temporary one in finally.
		/// </summary>
		[Register ("mCurrentImageMatrix")]
		protected static global::Android.Graphics.Matrix MCurrentImageMatrix {
			get {
				const string __id = "mCurrentImageMatrix.Landroid/graphics/Matrix;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mCurrentImageMatrix.Landroid/graphics/Matrix;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Static Uri field. The setter converts the managed Uri to a local JNI handle, stores it,
		/// and always deletes that handle afterwards.
		/// </summary>
		[Register ("mImageInputUri")]
		protected static global::Android.Net.Uri MImageInputUri {
			get {
				const string __id = "mImageInputUri.Landroid/net/Uri;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mImageInputUri.Landroid/net/Uri;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Static Uri field with the same ownership rules as MImageInputUri.
		/// </summary>
		[Register ("mImageOutputUri")]
		protected static global::Android.Net.Uri MImageOutputUri {
			get {
				const string __id = "mImageOutputUri.Landroid/net/Uri;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mImageOutputUri.Landroid/net/Uri;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Static int field ("I"), so the value is shared by every TransformImageView rather than
		/// kept per view.
		/// </summary>
		[Register ("mThisHeight")]
		protected static int MThisHeight {
			get {
				const string __id = "mThisHeight.I";
				return _members.StaticFields.GetInt32Value (__id);
			}
			set {
				const string __id = "mThisHeight.I";
				_members.StaticFields.SetValue (__id, value);
			}
		}

		/// <summary>
		/// Static int field ("I"), shared across instances like MThisHeight.
		/// </summary>
		[Register ("mThisWidth")]
		protected static int MThisWidth {
			get {
				const string __id = "mThisWidth.I";
				return _members.StaticFields.GetInt32Value (__id);
			}
			set {
				const string __id = "mThisWidth.I";
				_members.StaticFields.SetValue (__id, value);
			}
		}

		/// <summary>
		/// Instance field holding the Java listener object. Reading it wraps whatever Java stores
		/// there. That may be the implementor used by the LoadComplete, LoadFailure, Rotate, Scale
		/// and ShouldChangeCropRectSize events, or a listener set directly.
		/// </summary>
		[Register ("mTransformImageListener")]
		protected TransformImageView.ITransformImageListener MTransformImageListener {
			get {
				const string __id = "mTransformImageListener.Lcom/pellavex/ucrop/view/TransformImageView$TransformImageListener;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "mTransformImageListener.Lcom/pellavex/ucrop/view/TransformImageView$TransformImageListener;";
				// Converts the managed listener to a temporary local reference for the store. A
				// null listener gives a null handle, which clears the field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Lookup table for every Java member this class uses, keyed by "name.signature" strings.
		/// Passing typeof(TransformImageView) records the declared managed type. Instance calls use
		/// it to choose dispatch: a plain TransformImageView uses a virtual Java call. A C#
		/// subclass gets a non-virtual call to this class's Java method, so a base call from an
		/// override does not loop back into the override.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/TransformImageView", typeof (TransformImageView));

		/// <summary>
		/// Handle to the Java class itself. The new modifier hides the inherited member of the same
		/// name so code in this type gets this class's handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points the runtime at this class's member table, so Java.Lang.Object lookups use
		/// TransformImageView's Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the Java class and managed type at which the
		/// runtime switches between virtual and non-virtual calls for inherited members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists, for example one returned
		/// from Java. The transfer argument says whether this wrapper now owns the given reference.
		/// </summary>
		protected TransformImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/constructor[@name='TransformImageView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe TransformImageView (global::Android.Content.Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists. This happens when Java
			// created it first, for example during layout inflation, and is now building its C#
			// peer. Returning here avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// JNI arguments are built in a stack buffer, so no heap allocation is needed for a
				// single call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a Java null reference. Otherwise the handle of the
				// Java object behind the managed context is passed.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// StartCreateInstance gets the runtime type, not TransformImageView. For a C#
				// subclass it allocates that subclass's Java counterpart, so Java calls made later
				// go to the C# overrides.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", ((object) this).GetType (), __args);
				// The handle is registered before FinishCreateInstance runs the Java constructor.
				// Java callbacks made during construction can then find this managed peer instead
				// of creating another.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the managed context reachable until the JNI call finishes, so its Java
				// object is not released while its raw handle is in use.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/constructor[@name='TransformImageView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe TransformImageView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the one-argument constructor: if the Java object already exists, this
			// constructor only attaches and creates nothing.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two-slot argument buffer in the order of the Java signature: Context first,
				// AttributeSet second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				// As in the other constructors, creation is split so the managed peer is
				// registered between allocation and the Java constructor call.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				// Both reference arguments stay reachable until Java has used their handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/constructor[@name='TransformImageView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe TransformImageView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached, as in the other constructors.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Three arguments in signature order (Context, AttributeSet, int). The int
				// defStyle is passed by value, so only the two objects need KeepAlive below.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				__args [2] = new JniArgumentValue (defStyle);
				// The JNI signature string picks which Java constructor runs. It must match the
				// argument buffer.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		/// <summary>
		/// Cached delegate for the setCropRectChanged callback, created on first request.
		/// </summary>
		static Delegate cb_setCropRectChanged_Z;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the CropRectChanged setter. The runtime uses it so
		/// that Java calls to setCropRectChanged reach a C# override.
		/// </summary>
		static Delegate GetSetCropRectChanged_ZHandler ()
		{
			if (cb_setCropRectChanged_Z == null)
				cb_setCropRectChanged_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetCropRectChanged_Z);
			return cb_setCropRectChanged_Z;
		}

		/// <summary>
		/// Java's boolean arrives already converted to bool. Assigning the virtual property runs
		/// the override, or the Java setter if the property is not overridden.
		/// </summary>
		static void n_SetCropRectChanged_Z (IntPtr jnienv, IntPtr native__this, bool cropRectChanged)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CropRectChanged = cropRectChanged;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='isCropRectChanged' and count(parameter)=0]"
		public virtual unsafe bool CropRectChanged {
			// The third Register argument names the handler method. Together with
			// n_IsCropRectChanged it lets a C# override of this getter serve Java callers.
			[Register ("isCropRectChanged", "()Z", "GetIsCropRectChangedHandler")]
			get {
				const string __id = "isCropRectChanged.()Z";
				// Passing null means no arguments. The _members table chooses virtual or
				// non-virtual dispatch based on the instance's runtime type.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setCropRectChanged", "(Z)V", "GetSetCropRectChanged_ZHandler")]
			set {
				const string __id = "setCropRectChanged.(Z)V";
				// The bool goes to Java as a JNI boolean in a one-slot stack buffer.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getCurrentAngle' and count(parameter)=0]"
		public static unsafe float CurrentAngle {
			// Static Java method, so the Register attribute names no handler and C# cannot
			// override it. The value comes from the class, not from one view.
			[Register ("getCurrentAngle", "()F", "")]
			get {
				const string __id = "getCurrentAngle.()F";
				// StaticMethods calls the method on the class with no receiver; the "F" return is
				// read as float.
				return _members.StaticMethods.InvokeSingleMethod (__id, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getCurrentRotation callback.
		/// </summary>
		static Delegate cb_getCurrentRotation;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate the runtime needs to route Java's getCurrentRotation to a C#
		/// override. It is built once and then reused.
		/// </summary>
		static Delegate GetGetCurrentRotationHandler ()
		{
			if (cb_getCurrentRotation == null)
				cb_getCurrentRotation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetCurrentRotation);
			return cb_getCurrentRotation;
		}

		/// <summary>
		/// Reads the virtual CurrentRotation on the managed peer. An override's value goes back to
		/// Java as a JNI int.
		/// </summary>
		static int n_GetCurrentRotation (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentRotation;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setCurrentRotation callback.
		/// </summary>
		static Delegate cb_setCurrentRotation_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for setCurrentRotation overrides, as the getter handler
		/// does.
		/// </summary>
		static Delegate GetSetCurrentRotation_IHandler ()
		{
			if (cb_setCurrentRotation_I == null)
				cb_setCurrentRotation_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetCurrentRotation_I);
			return cb_setCurrentRotation_I;
		}

		/// <summary>
		/// The parameter keeps the Java-side name mCurrentRotation. It is the new rotation value
		/// passed from Java to the property setter.
		/// </summary>
		static void n_SetCurrentRotation_I (IntPtr jnienv, IntPtr native__this, int mCurrentRotation)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CurrentRotation = mCurrentRotation;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getCurrentRotation' and count(parameter)=0]"
		public virtual unsafe int CurrentRotation {
			// Get and set map to two separate Java methods, getCurrentRotation and
			// setCurrentRotation. Each has its own callback handler, so a subclass can override
			// either.
			[Register ("getCurrentRotation", "()I", "GetGetCurrentRotationHandler")]
			get {
				const string __id = "getCurrentRotation.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setCurrentRotation", "(I)V", "GetSetCurrentRotation_IHandler")]
			set {
				// The int value is packed into a one-slot argument buffer and passed to
				// setCurrentRotation.
				const string __id = "setCurrentRotation.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for the getCurrentScale callback.
		/// </summary>
		static Delegate cb_getCurrentScale;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getCurrentScale to a C# override.
		/// </summary>
		static Delegate GetGetCurrentScaleHandler ()
		{
			if (cb_getCurrentScale == null)
				cb_getCurrentScale = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetCurrentScale);
			return cb_getCurrentScale;
		}

		/// <summary>
		/// Returns the managed CurrentScale to Java as a JNI float.
		/// </summary>
		static float n_GetCurrentScale (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentScale;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getCurrentScale' and count(parameter)=0]"
		public virtual unsafe float CurrentScale {
			// Read-only: only getCurrentScale is bound here, so C# can override the getter but
			// there is no setter.
			[Register ("getCurrentScale", "()F", "GetGetCurrentScaleHandler")]
			get {
				const string __id = "getCurrentScale.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getExifInfo callback.
		/// </summary>
		static Delegate cb_getExifInfo;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getExifInfo to a C# override.
		/// </summary>
		static Delegate GetGetExifInfoHandler ()
		{
			if (cb_getExifInfo == null)
				cb_getExifInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExifInfo);
			return cb_getExifInfo;
		}

		/// <summary>
		/// An override's ExifInfo object becomes a new local reference. That is returned to Java,
		/// which owns it from then on.
		/// </summary>
		static IntPtr n_GetExifInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ExifInfo);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getExifInfo' and count(parameter)=0]"
		public virtual unsafe global::Com.Pellavex.Ucrop.Model.ExifInfo ExifInfo {
			// Returns an object of the model type ExifInfo bound from Java.
			[Register ("getExifInfo", "()Lcom/pellavex/ucrop/model/ExifInfo;", "GetGetExifInfoHandler")]
			get {
				const string __id = "getExifInfo.()Lcom/pellavex/ucrop/model/ExifInfo;";
				// InvokeVirtualObjectMethod returns a local reference. The next line transfers it
				// to the wrapper so it is released once.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.ExifInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getImageInputPath callback.
		/// </summary>
		static Delegate cb_getImageInputPath;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getImageInputPath to a C# override.
		/// </summary>
		static Delegate GetGetImageInputPathHandler ()
		{
			if (cb_getImageInputPath == null)
				cb_getImageInputPath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImageInputPath);
			return cb_getImageInputPath;
		}

		/// <summary>
		/// Converts the managed string returned by the override into a new Java string, whose local
		/// reference is handed back to Java.
		/// </summary>
		static IntPtr n_GetImageInputPath (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ImageInputPath);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getImageInputPath' and count(parameter)=0]"
		public virtual unsafe string ImageInputPath {
			// Strings cross as java.lang.String. The getter converts the Java string into a
			// managed string.
			[Register ("getImageInputPath", "()Ljava/lang/String;", "GetGetImageInputPathHandler")]
			get {
				const string __id = "getImageInputPath.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetString copies the text and, because of TransferLocalRef, releases the Java
				// string's local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getImageOutputPath callback.
		/// </summary>
		static Delegate cb_getImageOutputPath;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getImageOutputPath to a C# override.
		/// </summary>
		static Delegate GetGetImageOutputPathHandler ()
		{
			if (cb_getImageOutputPath == null)
				cb_getImageOutputPath = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImageOutputPath);
			return cb_getImageOutputPath;
		}

		/// <summary>
		/// Turns the override's path into a new Java string for the caller, as n_GetImageInputPath
		/// does.
		/// </summary>
		static IntPtr n_GetImageOutputPath (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ImageOutputPath);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getImageOutputPath' and count(parameter)=0]"
		public virtual unsafe string ImageOutputPath {
			// Read-only string property, converted from java.lang.String on each read with no
			// managed cache.
			[Register ("getImageOutputPath", "()Ljava/lang/String;", "GetGetImageOutputPathHandler")]
			get {
				const string __id = "getImageOutputPath.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the getInitialImageHeight callback.
		/// </summary>
		static Delegate cb_getInitialImageHeight;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getInitialImageHeight to a C# override.
		/// </summary>
		static Delegate GetGetInitialImageHeightHandler ()
		{
			if (cb_getInitialImageHeight == null)
				cb_getInitialImageHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetInitialImageHeight);
			return cb_getInitialImageHeight;
		}

		/// <summary>
		/// Returns the managed InitialImageHeight to Java as a float.
		/// </summary>
		static float n_GetInitialImageHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InitialImageHeight;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getInitialImageHeight' and count(parameter)=0]"
		public virtual unsafe float InitialImageHeight {
			// Read-only here. The matching Java setter is bound separately as
			// SetGetmInitialImageHeight.
			[Register ("getInitialImageHeight", "()F", "GetGetInitialImageHeightHandler")]
			get {
				const string __id = "getInitialImageHeight.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getInitialImageWidth callback.
		/// </summary>
		static Delegate cb_getInitialImageWidth;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getInitialImageWidth to a C# override.
		/// </summary>
		static Delegate GetGetInitialImageWidthHandler ()
		{
			if (cb_getInitialImageWidth == null)
				cb_getInitialImageWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetInitialImageWidth);
			return cb_getInitialImageWidth;
		}

		/// <summary>
		/// Returns the managed InitialImageWidth to Java as a float.
		/// </summary>
		static float n_GetInitialImageWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InitialImageWidth;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getInitialImageWidth' and count(parameter)=0]"
		public virtual unsafe float InitialImageWidth {
			// Read-only here. The matching Java setter is bound separately as
			// SetmInitialImageWidth.
			[Register ("getInitialImageWidth", "()F", "GetGetInitialImageWidthHandler")]
			get {
				const string __id = "getInitialImageWidth.()F";
				return _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
			}
		}

		/// <summary>
		/// Cached delegate for the getMaxBitmapSize callback.
		/// </summary>
		static Delegate cb_getMaxBitmapSize;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getMaxBitmapSize to a C# override.
		/// </summary>
		static Delegate GetGetMaxBitmapSizeHandler ()
		{
			if (cb_getMaxBitmapSize == null)
				cb_getMaxBitmapSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxBitmapSize);
			return cb_getMaxBitmapSize;
		}

		/// <summary>
		/// Returns the managed MaxBitmapSize to Java as an int.
		/// </summary>
		static int n_GetMaxBitmapSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxBitmapSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setMaxBitmapSize callback.
		/// </summary>
		static Delegate cb_setMaxBitmapSize_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setMaxBitmapSize to a C# override.
		/// </summary>
		static Delegate GetSetMaxBitmapSize_IHandler ()
		{
			if (cb_setMaxBitmapSize_I == null)
				cb_setMaxBitmapSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxBitmapSize_I);
			return cb_setMaxBitmapSize_I;
		}

		/// <summary>
		/// Passes the int from Java to the virtual MaxBitmapSize setter.
		/// </summary>
		static void n_SetMaxBitmapSize_I (IntPtr jnienv, IntPtr native__this, int maxBitmapSize)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxBitmapSize = maxBitmapSize;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getMaxBitmapSize' and count(parameter)=0]"
		public virtual unsafe int MaxBitmapSize {
			// getMaxBitmapSize and setMaxBitmapSize are joined into one property, but each keeps
			// its own callback handler.
			[Register ("getMaxBitmapSize", "()I", "GetGetMaxBitmapSizeHandler")]
			get {
				const string __id = "getMaxBitmapSize.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setMaxBitmapSize", "(I)V", "GetSetMaxBitmapSize_IHandler")]
			set {
				const string __id = "setMaxBitmapSize.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for the getScaleFlip callback.
		/// </summary>
		static Delegate cb_getScaleFlip;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getScaleFlip to a C# override.
		/// </summary>
		static Delegate GetGetScaleFlipHandler ()
		{
			if (cb_getScaleFlip == null)
				cb_getScaleFlip = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetScaleFlip);
			return cb_getScaleFlip;
		}

		/// <summary>
		/// Converts the override's ScaleFlip into a local reference returned to Java.
		/// </summary>
		static IntPtr n_GetScaleFlip (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ScaleFlip);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setScaleFlip callback. Its name encodes the JNI parameter type
		/// so it stays distinct from other setters.
		/// </summary>
		static Delegate cb_setScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setScaleFlip to a C# override.
		/// </summary>
		static Delegate GetSetScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_Handler ()
		{
			if (cb_setScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_ == null)
				cb_setScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_);
			return cb_setScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_;
		}

		/// <summary>
		/// Both incoming references belong to the Java caller, so each is wrapped with
		/// DoNotTransfer and neither is released here.
		/// </summary>
		static void n_SetScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scaleFlip)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Finds or creates a managed wrapper for the ScaleFlip that Java passed in. A null
			// handle gives null.
			global::Com.Pellavex.Ucrop.Model.ScaleFlip scaleFlip = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.ScaleFlip> (native_scaleFlip, JniHandleOwnership.DoNotTransfer);
			__this.ScaleFlip = scaleFlip;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getScaleFlip' and count(parameter)=0]"
		public virtual unsafe global::Com.Pellavex.Ucrop.Model.ScaleFlip ScaleFlip {
			// Takes and returns objects of the model type ScaleFlip bound from Java.
			[Register ("getScaleFlip", "()Lcom/pellavex/ucrop/model/ScaleFlip;", "GetGetScaleFlipHandler")]
			get {
				const string __id = "getScaleFlip.()Lcom/pellavex/ucrop/model/ScaleFlip;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.ScaleFlip> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setScaleFlip", "(Lcom/pellavex/ucrop/model/ScaleFlip;)V", "GetSetScaleFlip_Lcom_pellavex_ucrop_model_ScaleFlip_Handler")]
			set {
				const string __id = "setScaleFlip.(Lcom/pellavex/ucrop/model/ScaleFlip;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value goes to Java as a null reference; otherwise the object's own
					// handle is passed without a new reference.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value reachable until the Java call has used its raw handle.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getViewBitmap callback.
		/// </summary>
		static Delegate cb_getViewBitmap;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getViewBitmap to a C# override.
		/// </summary>
		static Delegate GetGetViewBitmapHandler ()
		{
			if (cb_getViewBitmap == null)
				cb_getViewBitmap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetViewBitmap);
			return cb_getViewBitmap;
		}

		/// <summary>
		/// Returns the override's Bitmap to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetViewBitmap (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ViewBitmap);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getViewBitmap' and count(parameter)=0]"
		public virtual unsafe global::Android.Graphics.Bitmap ViewBitmap {
			// Each read calls Java and wraps the returned Bitmap. The local reference passes to
			// the wrapper.
			[Register ("getViewBitmap", "()Landroid/graphics/Bitmap;", "GetGetViewBitmapHandler")]
			get {
				const string __id = "getViewBitmap.()Landroid/graphics/Bitmap;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for the clearValues callback. "arrayF" marks the float[] parameter.
		/// </summary>
		static Delegate cb_clearValues_arrayF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's clearValues to a C# override.
		/// </summary>
		static Delegate GetClearValues_arrayFHandler ()
		{
			if (cb_clearValues_arrayF == null)
				cb_clearValues_arrayF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ClearValues_arrayF);
			return cb_clearValues_arrayF;
		}

		/// <summary>
		/// Java and C# arrays are separate copies. This callback copies the Java array into a new
		/// managed array, runs the override on it, and copies the result back into the Java array.
		/// The Java caller then sees what the override wrote. A null Java array gives a null table,
		/// and nothing is copied back.
		/// </summary>
		static void n_ClearValues_arrayF (IntPtr jnienv, IntPtr native__this, IntPtr native_table)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			float[] table = (float[]) JNIEnv.GetArray (native_table, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.ClearValues (table);
			// Writes the managed values back only for a non-null array, since there is nothing to
			// copy from null.
			if (table != null)
				JNIEnv.CopyArray (table, native_table);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='clearValues' and count(parameter)=1 and parameter[1][@type='float[]']]"
		[Register ("clearValues", "([F)V", "GetClearValues_arrayFHandler")]
		public virtual unsafe void ClearValues (float[] table)
		{
			// Copies table into a new Java array. Java works on that copy, not on the managed
			// array itself.
			IntPtr native_table = JNIEnv.NewArray (table);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_table);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("clearValues.([F)V", this, __args);
			} finally {
				if (table != null) {
					// Copies whatever the Java method wrote back into the caller's array. For
					// example, with a 9-element table, all 9 floats are overwritten with Java's
					// values after the call.
					JNIEnv.CopyArray (native_table, table);
					// Releases the temporary Java array once its contents have been copied back.
					JNIEnv.DeleteLocalRef (native_table);
				}
				global::System.GC.KeepAlive (table);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getMatrixAngle' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[Register ("getMatrixAngle", "(Landroid/graphics/Matrix;)F", "")]
		public static unsafe float GetMatrixAngle (global::Android.Graphics.Matrix matrix)
		{
			// Static Java helper with no handler, so it cannot be overridden. It works only on the
			// given Matrix.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null matrix is passed to Java as a null reference. The shown code does not
				// guard against it.
				__args [0] = new JniArgumentValue ((matrix == null) ? IntPtr.Zero : ((global::Java.Lang.Object) matrix).Handle);
				return _members.StaticMethods.InvokeSingleMethod ("getMatrixAngle.(Landroid/graphics/Matrix;)F", __args);
			} finally {
				global::System.GC.KeepAlive (matrix);
			}
		}

		static Delegate cb_getMatrixScale_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		static Delegate GetGetMatrixScale_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_getMatrixScale_Landroid_graphics_Matrix_ == null)
				cb_getMatrixScale_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_F) n_GetMatrixScale_Landroid_graphics_Matrix_);
			return cb_getMatrixScale_Landroid_graphics_Matrix_;
		}

		/// <summary>
		/// Wraps Java's Matrix argument without taking ownership, then returns the value from the
		/// virtual GetMatrixScale, which may be a C# override.
		/// </summary>
		static float n_GetMatrixScale_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_matrix)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix matrix = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_matrix, JniHandleOwnership.DoNotTransfer);
			float __ret = __this.GetMatrixScale (matrix);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getMatrixScale' and count(parameter)=1 and parameter[1][@type='android.graphics.Matrix']]"
		[Register ("getMatrixScale", "(Landroid/graphics/Matrix;)F", "GetGetMatrixScale_Landroid_graphics_Matrix_Handler")]
		public virtual unsafe float GetMatrixScale (global::Android.Graphics.Matrix matrix)
		{
			// Instance method, unlike GetMatrixAngle and GetMatrixValue, so subclasses can
			// override it through n_GetMatrixScale_Landroid_graphics_Matrix_.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((matrix == null) ? IntPtr.Zero : ((global::Java.Lang.Object) matrix).Handle);
				return _members.InstanceMethods.InvokeVirtualSingleMethod ("getMatrixScale.(Landroid/graphics/Matrix;)F", this, __args);
			} finally {
				global::System.GC.KeepAlive (matrix);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getMatrixValue' and count(parameter)=2 and parameter[1][@type='android.graphics.Matrix'] and parameter[2][@type='int']]"
		[Register ("getMatrixValue", "(Landroid/graphics/Matrix;I)F", "")]
		protected static unsafe float GetMatrixValue (global::Android.Graphics.Matrix matrix, int valueIndex)
		{
			// Static and protected: for use by subclasses. The valueIndex int is passed to Java
			// unchanged and not checked here.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((matrix == null) ? IntPtr.Zero : ((global::Java.Lang.Object) matrix).Handle);
				__args [1] = new JniArgumentValue (valueIndex);
				return _members.StaticMethods.InvokeSingleMethod ("getMatrixValue.(Landroid/graphics/Matrix;I)F", __args);
			} finally {
				global::System.GC.KeepAlive (matrix);
			}
		}

		/// <summary>
		/// Cached delegate for the getmFlip callback.
		/// </summary>
		static Delegate cb_getmFlip;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's getmFlip to a C# override.
		/// </summary>
		static Delegate GetGetmFlipHandler ()
		{
			if (cb_getmFlip == null)
				cb_getmFlip = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetmFlip);
			return cb_getmFlip;
		}

		/// <summary>
		/// Calls the virtual GetmFlip and returns its Flip to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetmFlip (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetmFlip ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='getmFlip' and count(parameter)=0]"
		[Register ("getmFlip", "()Lcom/pellavex/ucrop/model/Flip;", "GetGetmFlipHandler")]
		public virtual unsafe global::Com.Pellavex.Ucrop.Model.Flip GetmFlip ()
		{
			// A regular method, not a property, following the Java name getmFlip. It returns a
			// Flip model object.
			const string __id = "getmFlip.()Lcom/pellavex/ucrop/model/Flip;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.Flip> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the init callback.
		/// </summary>
		static Delegate cb_init;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's init to a C# override of Init.
		/// </summary>
		static Delegate GetInitHandler ()
		{
			if (cb_init == null)
				cb_init = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Init);
			return cb_init;
		}

		/// <summary>
		/// Java calls this when init runs on an object whose C# type overrides Init. The override
		/// then runs with the managed peer found by handle.
		/// </summary>
		static void n_Init (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Init ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='init' and count(parameter)=0]"
		[Register ("init", "()V", "GetInitHandler")]
		protected virtual unsafe void Init ()
		{
			// Protected virtual with no arguments. Overriding it in C# replaces the Java init on
			// this object, unless the override calls base, which runs the Java version.
			const string __id = "init.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for the onImageLaidOut callback.
		/// </summary>
		static Delegate cb_onImageLaidOut;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's onImageLaidOut to a C# override.
		/// </summary>
		static Delegate GetOnImageLaidOutHandler ()
		{
			if (cb_onImageLaidOut == null)
				cb_onImageLaidOut = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnImageLaidOut);
			return cb_onImageLaidOut;
		}

		/// <summary>
		/// Forwards Java's onImageLaidOut to the managed OnImageLaidOut, so a subclass can react to
		/// it.
		/// </summary>
		static void n_OnImageLaidOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnImageLaidOut ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='onImageLaidOut' and count(parameter)=0]"
		[Register ("onImageLaidOut", "()V", "GetOnImageLaidOutHandler")]
		protected virtual unsafe void OnImageLaidOut ()
		{
			// Calls the Java onImageLaidOut. From an override, a base call reaches the Java
			// implementation without looping back.
			const string __id = "onImageLaidOut.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for the postRotate callback.
		/// </summary>
		static Delegate cb_postRotate_FFF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's postRotate to a C# override.
		/// </summary>
		static Delegate GetPostRotate_FFFHandler ()
		{
			if (cb_postRotate_FFF == null)
				cb_postRotate_FFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFF_V) n_PostRotate_FFF);
			return cb_postRotate_FFF;
		}

		/// <summary>
		/// Passes the three floats from Java unchanged to the virtual PostRotate.
		/// </summary>
		static void n_PostRotate_FFF (IntPtr jnienv, IntPtr native__this, float deltaAngle, float px, float py)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostRotate (deltaAngle, px, py);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='postRotate' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("postRotate", "(FFF)V", "GetPostRotate_FFFHandler")]
		public virtual unsafe void PostRotate (float deltaAngle, float px, float py)
		{
			// Arguments in signature order (FFF): deltaAngle, then the pivot px, py.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (deltaAngle);
			__args [1] = new JniArgumentValue (px);
			__args [2] = new JniArgumentValue (py);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("postRotate.(FFF)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the postRotateFromZero callback.
		/// </summary>
		static Delegate cb_postRotateFromZero_FFF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's postRotateFromZero to a C# override.
		/// </summary>
		static Delegate GetPostRotateFromZero_FFFHandler ()
		{
			if (cb_postRotateFromZero_FFF == null)
				cb_postRotateFromZero_FFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFF_V) n_PostRotateFromZero_FFF);
			return cb_postRotateFromZero_FFF;
		}

		/// <summary>
		/// Forwards to the virtual PostRotateFromZero with Java's three floats.
		/// </summary>
		static void n_PostRotateFromZero_FFF (IntPtr jnienv, IntPtr native__this, float deltaAngle, float px, float py)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostRotateFromZero (deltaAngle, px, py);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='postRotateFromZero' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("postRotateFromZero", "(FFF)V", "GetPostRotateFromZero_FFFHandler")]
		public virtual unsafe void PostRotateFromZero (float deltaAngle, float px, float py)
		{
			// Same argument layout as PostRotate, but calls the separate Java method
			// postRotateFromZero.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (deltaAngle);
			__args [1] = new JniArgumentValue (px);
			__args [2] = new JniArgumentValue (py);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("postRotateFromZero.(FFF)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the postScale callback.
		/// </summary>
		static Delegate cb_postScale_FFF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's postScale to a C# override.
		/// </summary>
		static Delegate GetPostScale_FFFHandler ()
		{
			if (cb_postScale_FFF == null)
				cb_postScale_FFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFF_V) n_PostScale_FFF);
			return cb_postScale_FFF;
		}

		/// <summary>
		/// Forwards the scale delta and pivot from Java to the virtual PostScale.
		/// </summary>
		static void n_PostScale_FFF (IntPtr jnienv, IntPtr native__this, float deltaScale, float px, float py)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostScale (deltaScale, px, py);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='postScale' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("postScale", "(FFF)V", "GetPostScale_FFFHandler")]
		public virtual unsafe void PostScale (float deltaScale, float px, float py)
		{
			// Arguments in signature order: deltaScale, px, py.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (deltaScale);
			__args [1] = new JniArgumentValue (px);
			__args [2] = new JniArgumentValue (py);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("postScale.(FFF)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the postScaleFromZero callback.
		/// </summary>
		static Delegate cb_postScaleFromZero_FFF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's postScaleFromZero to a C# override.
		/// </summary>
		static Delegate GetPostScaleFromZero_FFFHandler ()
		{
			if (cb_postScaleFromZero_FFF == null)
				cb_postScaleFromZero_FFF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFFF_V) n_PostScaleFromZero_FFF);
			return cb_postScaleFromZero_FFF;
		}

		/// <summary>
		/// Forwards to the virtual PostScaleFromZero with Java's three floats.
		/// </summary>
		static void n_PostScaleFromZero_FFF (IntPtr jnienv, IntPtr native__this, float deltaScale, float px, float py)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostScaleFromZero (deltaScale, px, py);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='postScaleFromZero' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("postScaleFromZero", "(FFF)V", "GetPostScaleFromZero_FFFHandler")]
		public virtual unsafe void PostScaleFromZero (float deltaScale, float px, float py)
		{
			// Same layout as PostScale, but calls postScaleFromZero.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (deltaScale);
			__args [1] = new JniArgumentValue (px);
			__args [2] = new JniArgumentValue (py);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("postScaleFromZero.(FFF)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the postTranslate callback.
		/// </summary>
		static Delegate cb_postTranslate_FF;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's postTranslate to a C# override.
		/// </summary>
		static Delegate GetPostTranslate_FFHandler ()
		{
			if (cb_postTranslate_FF == null)
				cb_postTranslate_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_PostTranslate_FF);
			return cb_postTranslate_FF;
		}

		/// <summary>
		/// Forwards the two translation deltas from Java to the virtual PostTranslate.
		/// </summary>
		static void n_PostTranslate_FF (IntPtr jnienv, IntPtr native__this, float deltaX, float deltaY)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostTranslate (deltaX, deltaY);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='postTranslate' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("postTranslate", "(FF)V", "GetPostTranslate_FFHandler")]
		public virtual unsafe void PostTranslate (float deltaX, float deltaY)
		{
			// Two float arguments in signature order (FF): deltaX, then deltaY.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (deltaX);
			__args [1] = new JniArgumentValue (deltaY);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("postTranslate.(FF)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the printMatrix callback.
		/// </summary>
		static Delegate cb_printMatrix_Ljava_lang_String_Landroid_graphics_Matrix_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's printMatrix to a C# override.
		/// </summary>
		static Delegate GetPrintMatrix_Ljava_lang_String_Landroid_graphics_Matrix_Handler ()
		{
			if (cb_printMatrix_Ljava_lang_String_Landroid_graphics_Matrix_ == null)
				cb_printMatrix_Ljava_lang_String_Landroid_graphics_Matrix_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PrintMatrix_Ljava_lang_String_Landroid_graphics_Matrix_);
			return cb_printMatrix_Ljava_lang_String_Landroid_graphics_Matrix_;
		}

		/// <summary>
		/// The Java String is copied into a managed string and the Matrix is wrapped. Neither
		/// reference is released here because both belong to the Java caller.
		/// </summary>
		static void n_PrintMatrix_Ljava_lang_String_Landroid_graphics_Matrix_ (IntPtr jnienv, IntPtr native__this, IntPtr native_logPrefix, IntPtr native_matrix)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string logPrefix = JNIEnv.GetString (native_logPrefix, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Matrix matrix = global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (native_matrix, JniHandleOwnership.DoNotTransfer);
			__this.PrintMatrix (logPrefix, matrix);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='printMatrix' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.graphics.Matrix']]"
		[Register ("printMatrix", "(Ljava/lang/String;Landroid/graphics/Matrix;)V", "GetPrintMatrix_Ljava_lang_String_Landroid_graphics_Matrix_Handler")]
		protected virtual unsafe void PrintMatrix (string logPrefix, global::Android.Graphics.Matrix matrix)
		{
			// Makes a temporary Java string for the prefix. The finally block deletes it whether
			// or not the call throws.
			IntPtr native_logPrefix = JNIEnv.NewString (logPrefix);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logPrefix);
				__args [1] = new JniArgumentValue ((matrix == null) ? IntPtr.Zero : ((global::Java.Lang.Object) matrix).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("printMatrix.(Ljava/lang/String;Landroid/graphics/Matrix;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_logPrefix);
				global::System.GC.KeepAlive (matrix);
			}
		}

		/// <summary>
		/// Cached delegate for the setGetmInitialImageHeight callback.
		/// </summary>
		static Delegate cb_setGetmInitialImageHeight_F;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setGetmInitialImageHeight to a C#
		/// override.
		/// </summary>
		static Delegate GetSetGetmInitialImageHeight_FHandler ()
		{
			if (cb_setGetmInitialImageHeight_F == null)
				cb_setGetmInitialImageHeight_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetGetmInitialImageHeight_F);
			return cb_setGetmInitialImageHeight_F;
		}

		/// <summary>
		/// Forwards Java's float to the virtual SetGetmInitialImageHeight.
		/// </summary>
		static void n_SetGetmInitialImageHeight_F (IntPtr jnienv, IntPtr native__this, float getmInitialImageHeight)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetGetmInitialImageHeight (getmInitialImageHeight);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setGetmInitialImageHeight' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setGetmInitialImageHeight", "(F)V", "GetSetGetmInitialImageHeight_FHandler")]
		public virtual unsafe void SetGetmInitialImageHeight (float getmInitialImageHeight)
		{
			// Passes the height as a single float argument.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (getmInitialImageHeight);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setGetmInitialImageHeight.(F)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the setImageFlip callback.
		/// </summary>
		static Delegate cb_setImageFlip_Lcom_pellavex_ucrop_model_Flip_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setImageFlip to a C# override.
		/// </summary>
		static Delegate GetSetImageFlip_Lcom_pellavex_ucrop_model_Flip_Handler ()
		{
			if (cb_setImageFlip_Lcom_pellavex_ucrop_model_Flip_ == null)
				cb_setImageFlip_Lcom_pellavex_ucrop_model_Flip_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetImageFlip_Lcom_pellavex_ucrop_model_Flip_);
			return cb_setImageFlip_Lcom_pellavex_ucrop_model_Flip_;
		}

		/// <summary>
		/// Wraps Java's Flip argument without taking ownership and passes it to the virtual
		/// SetImageFlip.
		/// </summary>
		static void n_SetImageFlip_Lcom_pellavex_ucrop_model_Flip_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageFlip)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pellavex.Ucrop.Model.Flip imageFlip = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.Flip> (native_imageFlip, JniHandleOwnership.DoNotTransfer);
			__this.SetImageFlip (imageFlip);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setImageFlip' and count(parameter)=1 and parameter[1][@type='com.pellavex.ucrop.model.Flip']]"
		[Register ("setImageFlip", "(Lcom/pellavex/ucrop/model/Flip;)V", "GetSetImageFlip_Lcom_pellavex_ucrop_model_Flip_Handler")]
		public virtual unsafe void SetImageFlip (global::Com.Pellavex.Ucrop.Model.Flip imageFlip)
		{
			// Null becomes a Java null, and KeepAlive keeps the Flip wrapper reachable until the
			// call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((imageFlip == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageFlip).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setImageFlip.(Lcom/pellavex/ucrop/model/Flip;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (imageFlip);
			}
		}

		/// <summary>
		/// Cached delegate for the setImageUri callback.
		/// </summary>
		static Delegate cb_setImageUri_Landroid_net_Uri_Landroid_net_Uri_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setImageUri to a C# override.
		/// </summary>
		static Delegate GetSetImageUri_Landroid_net_Uri_Landroid_net_Uri_Handler ()
		{
			if (cb_setImageUri_Landroid_net_Uri_Landroid_net_Uri_ == null)
				cb_setImageUri_Landroid_net_Uri_Landroid_net_Uri_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetImageUri_Landroid_net_Uri_Landroid_net_Uri_);
			return cb_setImageUri_Landroid_net_Uri_Landroid_net_Uri_;
		}

		/// <summary>
		/// Both Uri arguments are wrapped without ownership and passed in the same order as Java's
		/// signature.
		/// </summary>
		static void n_SetImageUri_Landroid_net_Uri_Landroid_net_Uri_ (IntPtr jnienv, IntPtr native__this, IntPtr native_imageUri, IntPtr native_outputUri)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Net.Uri imageUri = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_imageUri, JniHandleOwnership.DoNotTransfer);
			global::Android.Net.Uri outputUri = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_outputUri, JniHandleOwnership.DoNotTransfer);
			__this.SetImageUri (imageUri, outputUri);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setImageUri' and count(parameter)=2 and parameter[1][@type='android.net.Uri'] and parameter[2][@type='android.net.Uri']]"
		[Register ("setImageUri", "(Landroid/net/Uri;Landroid/net/Uri;)V", "GetSetImageUri_Landroid_net_Uri_Landroid_net_Uri_Handler")]
		public virtual unsafe void SetImageUri (global::Android.Net.Uri imageUri, global::Android.Net.Uri outputUri)
		{
			// Either Uri may be null and is then passed to Java as a null reference. Both are kept
			// alive until the call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((imageUri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageUri).Handle);
				__args [1] = new JniArgumentValue ((outputUri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) outputUri).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setImageUri.(Landroid/net/Uri;Landroid/net/Uri;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (imageUri);
				global::System.GC.KeepAlive (outputUri);
			}
		}

		/// <summary>
		/// Cached delegate for the setTransformImageBoundsChangedListener callback.
		/// </summary>
		static Delegate cb_setTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards the Java listener setter to a C# override.
		/// </summary>
		static Delegate GetSetTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_Handler ()
		{
			if (cb_setTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_ == null)
				cb_setTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_);
			return cb_setTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_;
		}

		/// <summary>
		/// Wraps the listener Java passed, so a C# override receives it as the managed interface
		/// type.
		/// </summary>
		static void n_SetTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_transformImageBoundsChangedListener)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageBoundsChangedListener transformImageBoundsChangedListener = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageBoundsChangedListener> (native_transformImageBoundsChangedListener, JniHandleOwnership.DoNotTransfer);
			__this.SetTransformImageBoundsChangedListener (transformImageBoundsChangedListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setTransformImageBoundsChangedListener' and count(parameter)=1 and parameter[1][@type='com.pellavex.ucrop.view.TransformImageView.TransformImageBoundsChangedListener']]"
		[Register ("setTransformImageBoundsChangedListener", "(Lcom/pellavex/ucrop/view/TransformImageView$TransformImageBoundsChangedListener;)V", "GetSetTransformImageBoundsChangedListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageBoundsChangedListener_Handler")]
		public virtual unsafe void SetTransformImageBoundsChangedListener (global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageBoundsChangedListener transformImageBoundsChangedListener)
		{
			// The TransformImageBoundsChanged event calls this setter with its implementor when it
			// subscribes, and with null when its last handler is removed.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object gets the handle of the Java object that implements
				// the listener interface.
				__args [0] = new JniArgumentValue (transformImageBoundsChangedListener == null ? IntPtr.Zero : ((global::Java.Lang.Object) transformImageBoundsChangedListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTransformImageBoundsChangedListener.(Lcom/pellavex/ucrop/view/TransformImageView$TransformImageBoundsChangedListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (transformImageBoundsChangedListener);
			}
		}

		/// <summary>
		/// Cached delegate for the setTransformImageListener callback.
		/// </summary>
		static Delegate cb_setTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards the Java listener setter to a C# override.
		/// </summary>
		static Delegate GetSetTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_Handler ()
		{
			if (cb_setTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_ == null)
				cb_setTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_);
			return cb_setTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_;
		}

		/// <summary>
		/// Wraps the listener Java passed and hands it to the virtual SetTransformImageListener.
		/// </summary>
		static void n_SetTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_transformImageListener)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener transformImageListener = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (native_transformImageListener, JniHandleOwnership.DoNotTransfer);
			__this.SetTransformImageListener (transformImageListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setTransformImageListener' and count(parameter)=1 and parameter[1][@type='com.pellavex.ucrop.view.TransformImageView.TransformImageListener']]"
		[Register ("setTransformImageListener", "(Lcom/pellavex/ucrop/view/TransformImageView$TransformImageListener;)V", "GetSetTransformImageListener_Lcom_pellavex_ucrop_view_TransformImageView_TransformImageListener_Handler")]
		public virtual unsafe void SetTransformImageListener (global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener transformImageListener)
		{
			// The five listener events call this with their shared implementor, and with null once
			// all five handler fields are empty.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (transformImageListener == null ? IntPtr.Zero : ((global::Java.Lang.Object) transformImageListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTransformImageListener.(Lcom/pellavex/ucrop/view/TransformImageView$TransformImageListener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (transformImageListener);
			}
		}

		/// <summary>
		/// Cached delegate for the setmInitialImageWidth callback.
		/// </summary>
		static Delegate cb_setmInitialImageWidth_F;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's setmInitialImageWidth to a C# override.
		/// </summary>
		static Delegate GetSetmInitialImageWidth_FHandler ()
		{
			if (cb_setmInitialImageWidth_F == null)
				cb_setmInitialImageWidth_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetmInitialImageWidth_F);
			return cb_setmInitialImageWidth_F;
		}

		/// <summary>
		/// Forwards Java's float to the virtual SetmInitialImageWidth.
		/// </summary>
		static void n_SetmInitialImageWidth_F (IntPtr jnienv, IntPtr native__this, float mInitialImageWidth)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetmInitialImageWidth (mInitialImageWidth);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='setmInitialImageWidth' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("setmInitialImageWidth", "(F)V", "GetSetmInitialImageWidth_FHandler")]
		public virtual unsafe void SetmInitialImageWidth (float mInitialImageWidth)
		{
			// Passes the width as a single float argument.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (mInitialImageWidth);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setmInitialImageWidth.(F)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the updateCurrentImagePoints callback.
		/// </summary>
		static Delegate cb_updateCurrentImagePoints;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that forwards Java's updateCurrentImagePoints to a C#
		/// override.
		/// </summary>
		static Delegate GetUpdateCurrentImagePointsHandler ()
		{
			if (cb_updateCurrentImagePoints == null)
				cb_updateCurrentImagePoints = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UpdateCurrentImagePoints);
			return cb_updateCurrentImagePoints;
		}

		/// <summary>
		/// Runs the managed UpdateCurrentImagePoints when Java calls the method on an overriding C#
		/// object.
		/// </summary>
		static void n_UpdateCurrentImagePoints (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Ucrop.View.TransformImageView __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UpdateCurrentImagePoints ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/class[@name='TransformImageView']/method[@name='updateCurrentImagePoints' and count(parameter)=0]"
		[Register ("updateCurrentImagePoints", "()V", "GetUpdateCurrentImagePointsHandler")]
		public virtual unsafe void UpdateCurrentImagePoints ()
		{
			// No arguments; only the method id "name.()V" is needed for the lookup.
			const string __id = "updateCurrentImagePoints.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageBoundsChangedListener']"
		[Register ("com/pellavex/ucrop/view/TransformImageView$TransformImageBoundsChangedListener", "", "Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageBoundsChangedListenerInvoker")]
		public interface ITransformImageBoundsChangedListener : IJavaObject, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageBoundsChangedListener']/method[@name='onBoundsChanged' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
			[Register ("onBoundsChanged", "(FF)V", "GetOnBoundsChanged_FFHandler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageBoundsChangedListenerInvoker, CropViewLibraryBinding")]
			void OnBoundsChanged (float p0, float p1);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageBoundsChangedListener']"
		[Register ("com/pellavex/ucrop/view/TransformImageView$TransformImageBoundsChangedListener", DoNotGenerateAcw=true)]
		internal class ITransformImageBoundsChangedListenerInvoker : global::Java.Lang.Object, ITransformImageBoundsChangedListener {

			/// <summary>
			/// Global reference to the runtime class of the wrapped Java listener, the concrete
			/// class rather than the interface. It is used for method lookups and released in
			/// Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Handle of the interface's own Java class, used by Validate to type-check incoming
			/// objects.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Returns the wrapped object's concrete class, so dispatch thresholds follow the real
			/// Java implementation.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a raw handle as the managed interface. The runtime picks this invoker when no
			/// managed implementor already exists for the object.
			/// </summary>
			public static new ITransformImageBoundsChangedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ITransformImageBoundsChangedListener> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, before the wrapper exists. It throws
			/// InvalidCastException when the Java object does not implement the listener interface,
			/// so no invalid wrapper is created.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.pellavex.ucrop.view.TransformImageView.TransformImageBoundsChangedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once. Resetting it to zero means a second Dispose
			/// does not delete it again.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference. It is turned into a global one so it
			/// outlives the current JNI frame, and the local one is deleted at once.
			/// </summary>
			public ITransformImageBoundsChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate used when Java calls onBoundsChanged on an object implemented in C#.
			/// </summary>
			static Delegate cb_onBoundsChanged_FF;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface's Register attribute. The runtime uses it to route Java calls
			/// to C# implementations of OnBoundsChanged.
			/// </summary>
			static Delegate GetOnBoundsChanged_FFHandler ()
			{
				if (cb_onBoundsChanged_FF == null)
					cb_onBoundsChanged_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_OnBoundsChanged_FF);
				return cb_onBoundsChanged_FF;
			}

			/// <summary>
			/// Finds the managed implementation of the interface for native__this and passes the
			/// two floats to it unchanged.
			/// </summary>
			static void n_OnBoundsChanged_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageBoundsChangedListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageBoundsChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnBoundsChanged (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the JNI method id. It is looked up on this object's concrete
			/// class at the first call and reused after that.
			/// </summary>
			IntPtr id_onBoundsChanged_FF;
			/// <summary>
			/// Calls the wrapped Java listener directly through raw JNI rather than through
			/// _members, using the cached method id.
			/// </summary>
			public unsafe void OnBoundsChanged (float p0, float p1)
			{
				if (id_onBoundsChanged_FF == IntPtr.Zero)
					id_onBoundsChanged_FF = JNIEnv.GetMethodID (class_ref, "onBoundsChanged", "(FF)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Calls onBoundsChanged on the Java object with the two floats in a JValue buffer.
				JNIEnv.CallVoidMethod  (Handle, id_onBoundsChanged_FF, __args);
			}

			/// <summary>
			/// Member table for the listener interface. java_class_ref reads its class handle.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/TransformImageView$TransformImageBoundsChangedListener", typeof (ITransformImageBoundsChangedListenerInvoker));
		}

		/// <summary>
		/// Subscribing makes EventHelper reuse or create the implementor held in
		/// weak_implementor_SetTransformImageBoundsChangedListener, install it with
		/// SetTransformImageBoundsChangedListener, and append the handler. Unsubscribing removes
		/// the handler, and when __IsEmpty reports no handlers left, the Java listener is set to
		/// null.
		/// </summary>
		public event global::System.EventHandler<TransformImageBoundsChangedEventArgs> TransformImageBoundsChanged {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageBoundsChangedListener, ITransformImageBoundsChangedListenerImplementor>(ref weak_implementor_SetTransformImageBoundsChangedListener, __CreateITransformImageBoundsChangedListenerImplementor, SetTransformImageBoundsChangedListener, __h => __h.Handler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageBoundsChangedListener, ITransformImageBoundsChangedListenerImplementor>(ref weak_implementor_SetTransformImageBoundsChangedListener, ITransformImageBoundsChangedListenerImplementor.__IsEmpty, __v => SetTransformImageBoundsChangedListener (null), __h => __h.Handler -= value); }
		}
		/// <summary>
		/// Factory that EventHelper calls on first subscription. It passes this view as the sender
		/// that handlers receive.
		/// </summary>
		ITransformImageBoundsChangedListenerImplementor __CreateITransformImageBoundsChangedListenerImplementor() { return new ITransformImageBoundsChangedListenerImplementor (this); }

		/// <summary>
		/// Carries the two floats from onBoundsChanged. They are named P0 and P1 by position, in
		/// the order Java passed them.
		/// </summary>
		public class TransformImageBoundsChangedEventArgs : global::System.EventArgs {

			public TransformImageBoundsChangedEventArgs (float p0, float p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			public float P0 {
				get { return p0; }
			}

			float p0;

			public float P1 {
				get { return p1; }
			}

			float p1;
		}

		/// <summary>
		/// Managed class with its own Java counterpart, named by the Register attribute. When Java
		/// calls onBoundsChanged on that object, the runtime routes it to OnBoundsChanged here.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/pellavex/ucrop/view/TransformImageView_TransformImageBoundsChangedListenerImplementor")]
		internal sealed class ITransformImageBoundsChangedListenerImplementor : global::Java.Lang.Object, IJavaObject, ITransformImageBoundsChangedListener {
			object sender;

			/// <summary>
			/// Creates the matching Java object through its no-argument constructor, in two steps
			/// like the view's constructors. Then it stores the sender passed to every handler.
			/// </summary>
			public ITransformImageBoundsChangedListenerImplementor (object sender) :
				base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/pellavex/ucrop/view/TransformImageView_TransformImageBoundsChangedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0169
			/// <summary>
			/// Raises the event with the stored sender. If no handler is attached, the call from
			/// Java is ignored.
			/// </summary>
			public void OnBoundsChanged (float p0, float p1)
			{
				// Copies the delegate to a local first, so a handler removed between the null
				// check and the call cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new TransformImageBoundsChangedEventArgs (p0, p1));
			}
#pragma warning restore 0169

			/// <summary>
			/// The multicast delegate that the TransformImageBoundsChanged event adds handlers to
			/// and removes them from.
			/// </summary>
			public EventHandler<TransformImageBoundsChangedEventArgs> Handler;
			/// <summary>
			/// Tells EventHelper when the last handler is gone, so the Java listener can be
			/// cleared.
			/// </summary>
			internal static bool __IsEmpty (ITransformImageBoundsChangedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']"
		[Register ("com/pellavex/ucrop/view/TransformImageView$TransformImageListener", "", "Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker")]
		public interface ITransformImageListener : IJavaObject, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']/method[@name='onLoadComplete' and count(parameter)=0]"
			[Register ("onLoadComplete", "()V", "GetOnLoadCompleteHandler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker, CropViewLibraryBinding")]
			void OnLoadComplete ();


			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']/method[@name='onLoadFailure' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
			[Register ("onLoadFailure", "(Ljava/lang/Exception;)V", "GetOnLoadFailure_Ljava_lang_Exception_Handler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker, CropViewLibraryBinding")]
			void OnLoadFailure (global::Java.Lang.Exception p0);


			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']/method[@name='onRotate' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("onRotate", "(F)V", "GetOnRotate_FHandler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker, CropViewLibraryBinding")]
			void OnRotate (float p0);


			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']/method[@name='onScale' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("onScale", "(F)V", "GetOnScale_FHandler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker, CropViewLibraryBinding")]
			void OnScale (float p0);


			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.view']/interface[@name='TransformImageView.TransformImageListener']/method[@name='onShouldChangeCropRectSize' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
			[Register ("onShouldChangeCropRectSize", "(FF)V", "GetOnShouldChangeCropRectSize_FFHandler:Com.Pellavex.Ucrop.View.TransformImageView/ITransformImageListenerInvoker, CropViewLibraryBinding")]
			void OnShouldChangeCropRectSize (float p0, float p1);

		}

		/// <summary>
		/// Wraps a Java TransformImageListener so C# can call its five methods. It validates the
		/// object's type and caches method ids the same way as the bounds-changed invoker.
		/// </summary>
		[Register ("com/pellavex/ucrop/view/TransformImageView$TransformImageListener", DoNotGenerateAcw=true)]
		internal class ITransformImageListenerInvoker : global::Java.Lang.Object, ITransformImageListener {

			/// <summary>
			/// Global reference to the wrapped object's concrete Java class, used for method-id
			/// lookups and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Interface class handle used only by Validate for the instance check.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Uses the wrapped object's real class as the dispatch threshold.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps a raw handle as the managed ITransformImageListener.
			/// </summary>
			public static new ITransformImageListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<ITransformImageListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException, naming both classes, before construction finishes if
			/// the object does not implement the listener interface.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.pellavex.ucrop.view.TransformImageView.TransformImageListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference once, then lets the base class release the
			/// object reference.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Turns the local class reference into a global one and deletes the local one at once.
			/// </summary>
			public ITransformImageListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java calls to onLoadComplete on C# implementations.
			/// </summary>
			static Delegate cb_onLoadComplete;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the delegate the runtime uses to route Java's onLoadComplete to a C#
			/// implementation.
			/// </summary>
			static Delegate GetOnLoadCompleteHandler ()
			{
				if (cb_onLoadComplete == null)
					cb_onLoadComplete = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLoadComplete);
				return cb_onLoadComplete;
			}

			/// <summary>
			/// Calls the managed implementation's OnLoadComplete for the Java object native__this.
			/// </summary>
			static void n_OnLoadComplete (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnLoadComplete ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the onLoadComplete method id, looked up once.
			/// </summary>
			IntPtr id_onLoadComplete;
			public unsafe void OnLoadComplete ()
			{
				if (id_onLoadComplete == IntPtr.Zero)
					id_onLoadComplete = JNIEnv.GetMethodID (class_ref, "onLoadComplete", "()V");
				// No arguments, so this CallVoidMethod overload takes no argument buffer.
				JNIEnv.CallVoidMethod  (Handle, id_onLoadComplete);
			}

			/// <summary>
			/// Cached delegate for Java calls to onLoadFailure on C# implementations.
			/// </summary>
			static Delegate cb_onLoadFailure_Ljava_lang_Exception_;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the delegate the runtime uses to route Java's onLoadFailure to a C#
			/// implementation.
			/// </summary>
			static Delegate GetOnLoadFailure_Ljava_lang_Exception_Handler ()
			{
				if (cb_onLoadFailure_Ljava_lang_Exception_ == null)
					cb_onLoadFailure_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnLoadFailure_Ljava_lang_Exception_);
				return cb_onLoadFailure_Ljava_lang_Exception_;
			}

			/// <summary>
			/// Wraps Java's exception without taking ownership and passes it to the managed
			/// OnLoadFailure.
			/// </summary>
			static void n_OnLoadFailure_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnLoadFailure (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the onLoadFailure method id.
			/// </summary>
			IntPtr id_onLoadFailure_Ljava_lang_Exception_;
			public unsafe void OnLoadFailure (global::Java.Lang.Exception p0)
			{
				if (id_onLoadFailure_Ljava_lang_Exception_ == IntPtr.Zero)
					id_onLoadFailure_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onLoadFailure", "(Ljava/lang/Exception;)V");
				JValue* __args = stackalloc JValue [1];
				// The cast to Throwable gets the Java handle of the exception. A null exception is
				// passed as a Java null.
				__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onLoadFailure_Ljava_lang_Exception_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to onRotate on C# implementations.
			/// </summary>
			static Delegate cb_onRotate_F;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the delegate that routes Java's onRotate to a C# implementation.
			/// </summary>
			static Delegate GetOnRotate_FHandler ()
			{
				if (cb_onRotate_F == null)
					cb_onRotate_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_OnRotate_F);
				return cb_onRotate_F;
			}

			/// <summary>
			/// Passes the float from Java unchanged to the managed OnRotate.
			/// </summary>
			static void n_OnRotate_F (IntPtr jnienv, IntPtr native__this, float p0)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnRotate (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the onRotate method id.
			/// </summary>
			IntPtr id_onRotate_F;
			public unsafe void OnRotate (float p0)
			{
				if (id_onRotate_F == IntPtr.Zero)
					id_onRotate_F = JNIEnv.GetMethodID (class_ref, "onRotate", "(F)V");
				JValue* __args = stackalloc JValue [1];
				// The single float is sent as a JValue in a one-slot stack buffer.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod  (Handle, id_onRotate_F, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to onScale on C# implementations.
			/// </summary>
			static Delegate cb_onScale_F;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the delegate that routes Java's onScale to a C# implementation.
			/// </summary>
			static Delegate GetOnScale_FHandler ()
			{
				if (cb_onScale_F == null)
					cb_onScale_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_OnScale_F);
				return cb_onScale_F;
			}

			/// <summary>
			/// Passes the float from Java unchanged to the managed OnScale.
			/// </summary>
			static void n_OnScale_F (IntPtr jnienv, IntPtr native__this, float p0)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnScale (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the onScale method id.
			/// </summary>
			IntPtr id_onScale_F;
			public unsafe void OnScale (float p0)
			{
				if (id_onScale_F == IntPtr.Zero)
					id_onScale_F = JNIEnv.GetMethodID (class_ref, "onScale", "(F)V");
				JValue* __args = stackalloc JValue [1];
				// The single float is sent as a JValue in a one-slot stack buffer.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod  (Handle, id_onScale_F, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to onShouldChangeCropRectSize on C# implementations.
			/// </summary>
			static Delegate cb_onShouldChangeCropRectSize_FF;
#pragma warning disable 0169
			/// <summary>
			/// Lazily creates the delegate that routes Java's onShouldChangeCropRectSize to a C#
			/// implementation.
			/// </summary>
			static Delegate GetOnShouldChangeCropRectSize_FFHandler ()
			{
				if (cb_onShouldChangeCropRectSize_FF == null)
					cb_onShouldChangeCropRectSize_FF = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPFF_V) n_OnShouldChangeCropRectSize_FF);
				return cb_onShouldChangeCropRectSize_FF;
			}

			/// <summary>
			/// Passes both floats from Java, in order, to the managed OnShouldChangeCropRectSize.
			/// </summary>
			static void n_OnShouldChangeCropRectSize_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
			{
				global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.View.TransformImageView.ITransformImageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnShouldChangeCropRectSize (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance cache of the onShouldChangeCropRectSize method id.
			/// </summary>
			IntPtr id_onShouldChangeCropRectSize_FF;
			public unsafe void OnShouldChangeCropRectSize (float p0, float p1)
			{
				if (id_onShouldChangeCropRectSize_FF == IntPtr.Zero)
					id_onShouldChangeCropRectSize_FF = JNIEnv.GetMethodID (class_ref, "onShouldChangeCropRectSize", "(FF)V");
				// Two floats in the order of the (FF) signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_onShouldChangeCropRectSize_FF, __args);
			}

			/// <summary>
			/// Member table for the TransformImageListener interface, read by java_class_ref.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/view/TransformImageView$TransformImageListener", typeof (ITransformImageListenerInvoker));
		}

		/// <summary>
		/// All five listener events share one implementor through
		/// weak_implementor_SetTransformImageListener. Each event adds to its own handler field.
		/// Removing a handler clears the Java listener only when __IsEmpty finds all five fields
		/// null. For example, after subscribing to Rotate and Scale, removing Rotate keeps the
		/// listener, and removing Scale as well clears it.
		/// </summary>
		public event EventHandler LoadComplete {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, __CreateITransformImageListenerImplementor, SetTransformImageListener, __h => __h.OnLoadCompleteHandler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, ITransformImageListenerImplementor.__IsEmpty, __v => SetTransformImageListener (null), __h => __h.OnLoadCompleteHandler -= value); }
		}

		/// <summary>
		/// Adds to or removes from OnLoadFailureHandler on the shared implementor. Handlers get the
		/// Java exception as LoadFailureEventArgs.P0.
		/// </summary>
		public event EventHandler<LoadFailureEventArgs> LoadFailure {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, __CreateITransformImageListenerImplementor, SetTransformImageListener, __h => __h.OnLoadFailureHandler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, ITransformImageListenerImplementor.__IsEmpty, __v => SetTransformImageListener (null), __h => __h.OnLoadFailureHandler -= value); }
		}

		/// <summary>
		/// Adds to or removes from OnRotateHandler on the shared implementor. Handlers get Java's
		/// float as RotateEventArgs.P0.
		/// </summary>
		public event EventHandler<RotateEventArgs> Rotate {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, __CreateITransformImageListenerImplementor, SetTransformImageListener, __h => __h.OnRotateHandler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, ITransformImageListenerImplementor.__IsEmpty, __v => SetTransformImageListener (null), __h => __h.OnRotateHandler -= value); }
		}

		/// <summary>
		/// Adds to or removes from OnScaleHandler on the shared implementor. Handlers get Java's
		/// float as ScaleEventArgs.P0.
		/// </summary>
		public event EventHandler<ScaleEventArgs> Scale {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, __CreateITransformImageListenerImplementor, SetTransformImageListener, __h => __h.OnScaleHandler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, ITransformImageListenerImplementor.__IsEmpty, __v => SetTransformImageListener (null), __h => __h.OnScaleHandler -= value); }
		}

		/// <summary>
		/// Adds to or removes from OnShouldChangeCropRectSizeHandler. Handlers get Java's two
		/// floats as P0 and P1.
		/// </summary>
		public event EventHandler<ShouldChangeCropRectSizeEventArgs> ShouldChangeCropRectSize {
			add { global::Java.Interop.EventHelper.AddEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, __CreateITransformImageListenerImplementor, SetTransformImageListener, __h => __h.OnShouldChangeCropRectSizeHandler += value); }
			remove { global::Java.Interop.EventHelper.RemoveEventHandler<ITransformImageListener, ITransformImageListenerImplementor>(ref weak_implementor_SetTransformImageListener, ITransformImageListenerImplementor.__IsEmpty, __v => SetTransformImageListener (null), __h => __h.OnShouldChangeCropRectSizeHandler -= value); }
		}

		/// <summary>
		/// Factory for the shared listener implementor, with this view as the sender of every event
		/// it raises.
		/// </summary>
		ITransformImageListenerImplementor __CreateITransformImageListenerImplementor() { return new ITransformImageListenerImplementor (this); }

		/// <summary>
		/// Carries the exception passed to onLoadFailure. It may be null if Java passed null.
		/// </summary>
		public class LoadFailureEventArgs : global::System.EventArgs {

			public LoadFailureEventArgs (global::Java.Lang.Exception p0)
			{
				this.p0 = p0;
			}

			public global::Java.Lang.Exception P0 {
				get { return p0; }
			}

			global::Java.Lang.Exception p0;
		}

		/// <summary>
		/// Carries the float from onRotate unchanged.
		/// </summary>
		public class RotateEventArgs : global::System.EventArgs {

			public RotateEventArgs (float p0)
			{
				this.p0 = p0;
			}

			public float P0 {
				get { return p0; }
			}

			float p0;
		}

		/// <summary>
		/// Carries the float from onScale unchanged.
		/// </summary>
		public class ScaleEventArgs : global::System.EventArgs {

			public ScaleEventArgs (float p0)
			{
				this.p0 = p0;
			}

			public float P0 {
				get { return p0; }
			}

			float p0;
		}

		/// <summary>
		/// Carries the two floats from onShouldChangeCropRectSize in the order Java passed them.
		/// </summary>
		public class ShouldChangeCropRectSizeEventArgs : global::System.EventArgs {

			public ShouldChangeCropRectSizeEventArgs (float p0, float p1)
			{
				this.p0 = p0;
				this.p1 = p1;
			}

			public float P0 {
				get { return p0; }
			}

			float p0;

			public float P1 {
				get { return p1; }
			}

			float p1;
		}

		/// <summary>
		/// Managed listener with a Java counterpart named by the Register attribute. Java calls on
		/// that object arrive at the five methods below, and each raises its own event.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/pellavex/ucrop/view/TransformImageView_TransformImageListenerImplementor")]
		internal sealed class ITransformImageListenerImplementor : global::Java.Lang.Object, IJavaObject, ITransformImageListener {
			object sender;

			/// <summary>
			/// Creates the Java counterpart in two steps and then stores the sender for all five
			/// events.
			/// </summary>
			public ITransformImageListenerImplementor (object sender) :
				base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/pellavex/ucrop/view/TransformImageView_TransformImageListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0169
			/// <summary>
			/// Raises LoadComplete with empty EventArgs, because onLoadComplete carries no data.
			/// </summary>
			public void OnLoadComplete ()
			{
				// Local copy so the null check and the call use the same delegate.
				var __h = OnLoadCompleteHandler;
				if (__h != null)
					__h (sender, new global::System.EventArgs ());
			}
#pragma warning restore 0169

#pragma warning disable 0169
			/// <summary>
			/// Raises LoadFailure with the exception from Java, or does nothing if no handler is
			/// attached.
			/// </summary>
			public void OnLoadFailure (global::Java.Lang.Exception p0)
			{
				var __h = OnLoadFailureHandler;
				if (__h != null)
					__h (sender, new LoadFailureEventArgs (p0));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			/// <summary>
			/// Raises Rotate with the float from Java.
			/// </summary>
			public void OnRotate (float p0)
			{
				var __h = OnRotateHandler;
				if (__h != null)
					__h (sender, new RotateEventArgs (p0));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			/// <summary>
			/// Raises Scale with the float from Java.
			/// </summary>
			public void OnScale (float p0)
			{
				var __h = OnScaleHandler;
				if (__h != null)
					__h (sender, new ScaleEventArgs (p0));
			}
#pragma warning restore 0169

#pragma warning disable 0169
			/// <summary>
			/// Raises ShouldChangeCropRectSize with both floats in order.
			/// </summary>
			public void OnShouldChangeCropRectSize (float p0, float p1)
			{
				var __h = OnShouldChangeCropRectSizeHandler;
				if (__h != null)
					__h (sender, new ShouldChangeCropRectSizeEventArgs (p0, p1));
			}
#pragma warning restore 0169

			/// <summary>
			/// One multicast field per event. They fill independently, so any mix of the five
			/// events can be subscribed to at once.
			/// </summary>
			public EventHandler OnLoadCompleteHandler;
			public EventHandler<LoadFailureEventArgs> OnLoadFailureHandler;
			public EventHandler<RotateEventArgs> OnRotateHandler;
			public EventHandler<ScaleEventArgs> OnScaleHandler;
			public EventHandler<ShouldChangeCropRectSizeEventArgs> OnShouldChangeCropRectSizeHandler;
			/// <summary>
			/// True only when all five handler fields are null. This tells EventHelper that no
			/// event still needs the Java listener, so it can set it to null.
			/// </summary>
			internal static bool __IsEmpty (ITransformImageListenerImplementor value)
			{
				return value.OnLoadCompleteHandler == null && value.OnLoadFailureHandler == null && value.OnRotateHandler == null && value.OnScaleHandler == null && value.OnShouldChangeCropRectSizeHandler == null;
			}
		}

	}
}
