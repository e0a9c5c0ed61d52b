/*
 * Exposes the Java class BubbleShader and its nested enum ArrowPosition to C# by forwarding each
 * member to the Java object over JNI. Calls from C# look up a Java method ID once, cache it in a
 * static field, pack arguments into a stack-allocated JValue array and call the Java method on
 * Handle. Calls from Java run the other way: each Register attribute names a static handler
 * getter, which builds and caches a delegate to an n_ method. That method finds the managed object
 * behind the Java reference and invokes the matching virtual member, so a C# subclass override
 * also runs when Java calls it.
 */
using System;
using Android.Runtime;
using Android.Graphics;
using Java.Lang;

namespace Com.Github.Siyamed.Shapeimageview.Shader
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']"
	[Register("com/github/siyamed/shapeimageview/shader/BubbleShader", DoNotGenerateAcw = true)]
	public class BubbleShader : ShaderHelper
	{

		/// <summary>
		/// Gives the base class the Java class used for nonvirtual calls when the runtime type is a
		/// subclass.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every wrapper method compares GetType() with this value to choose between a normal
		/// virtual JNI call and a nonvirtual call into this Java class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof(BubbleShader); }
		}

		/// <summary>
		/// Holds the Java class reference once class_ref has looked it up, so later reads of
		/// class_ref skip the lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/siyamed/shapeimageview/shader/BubbleShader", ref java_class_handle);
			}
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes over that
		/// reference or leaves it with the caller.
		/// </summary>
		protected BubbleShader(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI ID of the no-argument Java constructor, filled on the first construction of a
		/// plain BubbleShader.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/constructor[@name='BubbleShader' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public BubbleShader () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so a nonzero Handle here means a Java object is
			// already bound to this wrapper, and creating a second one must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass, the Java instance is created from the subclass's own type, so
			// Java calls on it reach the subclass overrides and do not stop at the plain Java
			// class.
			if (GetType () != typeof (BubbleShader)) {
				SetHandle  (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split in two so Handle is set before the Java constructor body runs;
				// calls back into managed code during construction can then find this object.
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// For the exact type, the constructor ID is looked up once and reused; the local
			// reference from StartCreateInstance is handed to the wrapper by TransferLocalRef.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static Delegate cb_getTriangleHeightPx;
#pragma warning disable 0169
		/// <summary>
		/// Builds the Java-to-C# delegate for getTriangleHeightPx on first request and caches it,
		/// so every later request returns the same delegate instance.
		/// </summary>
		static Delegate GetGetTriangleHeightPxHandler ()
		{
			if (cb_getTriangleHeightPx == null)
				cb_getTriangleHeightPx = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetTriangleHeightPx);
			return cb_getTriangleHeightPx;
		}

		/// <summary>
		/// Entry point when Java calls getTriangleHeightPx: it resolves the managed wrapper without
		/// taking over the reference and reads the virtual property, which may be a subclass
		/// override.
		/// </summary>
		static int n_GetTriangleHeightPx (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).TriangleHeightPx;
		}
#pragma warning restore 0169

		static Delegate cb_setTriangleHeightPx_I;
#pragma warning disable 0169
		static Delegate GetSetTriangleHeightPx_IHandler ()
		{
			if (cb_setTriangleHeightPx_I == null)
				cb_setTriangleHeightPx_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTriangleHeightPx_I);
			return cb_setTriangleHeightPx_I;
		}

		/// <summary>
		/// Java-side setter entry; p0 is the int Java passed and is written through the virtual
		/// property.
		/// </summary>
		static void n_SetTriangleHeightPx_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).TriangleHeightPx = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method IDs for the getter and setter, each filled on its first use.
		/// </summary>
		static IntPtr id_getTriangleHeightPx;
		static IntPtr id_setTriangleHeightPx_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/property[@name='TriangleHeightPx']"
		public virtual unsafe int TriangleHeightPx {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/property[@name='TriangleHeightPx']/getter"
			[Register ("getTriangleHeightPx", "()I", "GetGetTriangleHeightPxHandler")]
			get {
				// The getter caches its ID against class_ref, then picks the call style: exact
				// type calls virtually, and a subclass calls the Java getter nonvirtually so an
				// override that reads base.TriangleHeightPx doesn't loop back into itself.
				if (id_getTriangleHeightPx == IntPtr.Zero)
					id_getTriangleHeightPx = JNIEnv.GetMethodID (class_ref, "getTriangleHeightPx", "()I");
				// In the nonvirtual branch the method ID is looked up against ThresholdClass on
				// every call, not read from the cache.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getTriangleHeightPx);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTriangleHeightPx", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/property[@name='TriangleHeightPx']/setter"
			[Register ("setTriangleHeightPx", "(I)V", "GetSetTriangleHeightPx_IHandler")]
			set {
				if (id_setTriangleHeightPx_I == IntPtr.Zero)
					id_setTriangleHeightPx_I = JNIEnv.GetMethodID (class_ref, "setTriangleHeightPx", "(I)V");
				// One JValue slot holds the int for the Java call; it lives on this method's stack
				// frame only.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTriangleHeightPx_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTriangleHeightPx", "(I)V"), __args);
			}
		}

		static Delegate cb_calculate_IIFFFFF;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy delegate caching as the other handlers; the Func/Action type must match the
		/// Java signature (IIFFFFF)V, two ints then five floats.
		/// </summary>
		static Delegate GetCalculate_IIFFFFFHandler ()
		{
			if (cb_calculate_IIFFFFF == null)
				cb_calculate_IIFFFFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, float, float, float, float, float>) n_Calculate_IIFFFFF);
			return cb_calculate_IIFFFFF;
		}

		/// <summary>
		/// Java's calculate call lands here and is forwarded unchanged, with all seven arguments in
		/// order, to the virtual C# Calculate.
		/// </summary>
		static void n_Calculate_IIFFFFF (IntPtr jnienv, IntPtr native__this, int p0, int p1, float p2, float p3, float p4, float p5, float p6)
		{
			Java.Lang.Object.GetObject<BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Calculate (p0, p1, p2, p3, p4, p5, p6);
		}
#pragma warning restore 0169

		static IntPtr id_calculate_IIFFFFF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/method[@name='calculate' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='float'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='float'] and parameter[7][@type='float']]"
		[Register ("calculate", "(IIFFFFF)V", "GetCalculate_IIFFFFFHandler")]
		public override unsafe void Calculate (int p0, int p1, float p2, float p3, float p4, float p5, float p6)
		{
			// Overrides the base class's Calculate and forwards it to Java; the method ID is
			// resolved once against this class.
			if (id_calculate_IIFFFFF == IntPtr.Zero)
				id_calculate_IIFFFFF = JNIEnv.GetMethodID (class_ref, "calculate", "(IIFFFFF)V");
			// Arguments are packed in the order of the JNI signature, two ints at slots 0 and 1
			// and five floats at slots 2 to 6; reordering them would pass values to the wrong Java
			// parameters.
			JValue* __args = stackalloc JValue [7];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			__args [5] = new JValue (p5);
			__args [6] = new JValue (p6);
			// A subclass calls the Java implementation nonvirtually, so calling base.Calculate
			// from an override reaches Java's code and does not dispatch back to the override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_calculate_IIFFFFF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "calculate", "(IIFFFFF)V"), __args);
		}

		static Delegate cb_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_;
#pragma warning disable 0169
		static Delegate GetDraw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_Handler ()
		{
			if (cb_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_ == null)
				cb_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_);
			return cb_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_;
		}

		/// <summary>
		/// Java draw callback: each of the three native references is wrapped without taking it
		/// over, since the references stay with the Java caller, and then the virtual Draw is
		/// called.
		/// </summary>
		static void n_Draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader __this = global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The canvas and both paints are wrapped separately; p1 and p2 keep their order and go
			// to Draw's second and third parameters.
			global::Android.Graphics.Canvas p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Paint p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Paint p2 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.Draw (p0, p1, p2);
		}
#pragma warning restore 0169

		static IntPtr id_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/method[@name='draw' and count(parameter)=3 and parameter[1][@type='android.graphics.Canvas'] and parameter[2][@type='android.graphics.Paint'] and parameter[3][@type='android.graphics.Paint']]"
		[Register ("draw", "(Landroid/graphics/Canvas;Landroid/graphics/Paint;Landroid/graphics/Paint;)V", "GetDraw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_Handler")]
		public override unsafe void Draw (global::Android.Graphics.Canvas p0, global::Android.Graphics.Paint p1, global::Android.Graphics.Paint p2)
		{
			// The Java draw method is found by its full signature, so the canvas and two paint
			// argument types must stay in this order.
			if (id_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_ == IntPtr.Zero)
				id_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_ = JNIEnv.GetMethodID (class_ref, "draw", "(Landroid/graphics/Canvas;Landroid/graphics/Paint;Landroid/graphics/Paint;)V");
			// Each JValue is built from a wrapper object and carries that object's Java reference
			// to the call.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_draw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "draw", "(Landroid/graphics/Canvas;Landroid/graphics/Paint;Landroid/graphics/Paint;)V"), __args);
		}

		static Delegate cb_getArrowPosition;
#pragma warning disable 0169
		static Delegate GetGetArrowPositionHandler ()
		{
			if (cb_getArrowPosition == null)
				cb_getArrowPosition = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetArrowPosition);
			return cb_getArrowPosition;
		}

		/// <summary>
		/// Return path to Java: the managed result is turned into a new local JNI reference, which
		/// is what a native method must return to its Java caller.
		/// </summary>
		static IntPtr n_GetArrowPosition (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetArrowPosition ());
		}
#pragma warning restore 0169

		static IntPtr id_getArrowPosition;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/method[@name='getArrowPosition' and count(parameter)=0]"
		[Register ("getArrowPosition", "()Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;", "GetGetArrowPositionHandler")]
		public virtual unsafe global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition GetArrowPosition ()
		{
			// The return value comes back as a local reference; TransferLocalRef makes the
			// returned ArrowPosition wrapper take it over, so the caller need not release it.
			if (id_getArrowPosition == IntPtr.Zero)
				id_getArrowPosition = JNIEnv.GetMethodID (class_ref, "getArrowPosition", "()Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;");
			// Both branches return the same enum type and differ only in whether a subclass gets
			// nonvirtual dispatch.
			if (GetType () == ThresholdType)
				return Java.Lang.Object.GetObject<Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (JNIEnv.CallObjectMethod  (Handle, id_getArrowPosition), JniHandleOwnership.TransferLocalRef);
			else
				return Java.Lang.Object.GetObject<Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getArrowPosition", "()Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;")), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_reset;
#pragma warning disable 0169
		static Delegate GetResetHandler ()
		{
			if (cb_reset == null)
				cb_reset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Reset);
			return cb_reset;
		}

		/// <summary>
		/// Java's reset call is passed on to the virtual Reset, so a C# override runs.
		/// </summary>
		static void n_Reset (IntPtr jnienv, IntPtr native__this)
		{
			Java.Lang.Object.GetObject<BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Reset ();
		}
#pragma warning restore 0169

		static IntPtr id_reset;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public override void Reset ()
		{
			// Reset takes no arguments, so no JValue array is needed; the ID is cached on first
			// use like the other members.
			if (id_reset == IntPtr.Zero)
				id_reset = JNIEnv.GetMethodID (class_ref, "reset", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_reset);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "reset", "()V"));
		}

		static Delegate cb_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_;
#pragma warning disable 0169
		static Delegate GetSetArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_Handler ()
		{
			if (cb_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_ == null)
				cb_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_);
			return cb_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_;
		}

		/// <summary>
		/// The incoming enum reference belongs to the Java caller, so it is wrapped with
		/// DoNotTransfer before being passed to SetArrowPosition.
		/// </summary>
		static void n_SetArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader __this = global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition p0 = global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetArrowPosition (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader']/method[@name='setArrowPosition' and count(parameter)=1 and parameter[1][@type='com.github.siyamed.shapeimageview.shader.BubbleShader.ArrowPosition']]"
		[Register ("setArrowPosition", "(Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;)V", "GetSetArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_Handler")]
		public virtual unsafe void SetArrowPosition (global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition p0)
		{
			// setArrowPosition is resolved by a signature naming the nested Java enum class
			// BubbleShader$ArrowPosition, with a dollar sign between the outer and inner class
			// names.
			if (id_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_ == IntPtr.Zero)
				id_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_ = JNIEnv.GetMethodID (class_ref, "setArrowPosition", "(Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;)V");
			JValue* __args = stackalloc JValue [1];
			// The JValue carries the Java reference of the enum wrapper p0.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setArrowPosition_Lcom_github_siyamed_shapeimageview_shader_BubbleShader_ArrowPosition_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setArrowPosition", "(Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;)V"), __args);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader.ArrowPosition']"
		[global::Android.Runtime.Register ("com/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition", DoNotGenerateAcw=true)]
		public sealed class ArrowPosition : global::Java.Lang.Enum
		{
			/// <summary>
			/// ArrowPosition wraps a Java enum constant; instances come from Left, Right, ValueOf,
			/// Values or Java callbacks, since this constructor is internal.
			/// </summary>
			internal ArrowPosition (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The nested class keeps its own cached class handle, separate from the outer
					// BubbleShader one.
					return JNIEnv.FindClass ("com/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold values for the enum wrapper; the class is sealed, so GetType() always
			/// equals ThresholdType here.
			/// </summary>
			protected override nint ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ArrowPosition); }
			}

			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader.ArrowPosition']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;", "")]
			public static unsafe global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition ValueOf (string p0)
			{
				// valueOf is static on the Java side, so its ID comes from GetStaticMethodID and
				// the call goes to the class, not to an instance.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;");
				// The C# string is copied into a new Java string local reference that this method
				// owns and must release.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// A name matching no Java constant makes the Java valueOf throw; the finally block
				// still frees native_p0 in that case.
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The returned constant's local reference is taken over by the wrapper.
					global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition __ret = global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader.ArrowPosition']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;", "")]
			public static unsafe global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition[] Values ()
			{
				// Calls Java's static values() and turns the returned Java array into a C#
				// ArrowPosition array, taking over the array's local reference.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;");
				return (global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader.ArrowPosition']/field[@name='LEFT']"
			[Register ("LEFT")]
			public static global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition Left {
				get {
					// The static field ID for LEFT is cached; each read then fetches the field
					// again and wraps the returned reference in an ArrowPosition.
					if (LEFT_jfieldId == IntPtr.Zero)
						LEFT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LEFT", "Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;");
					return global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (JNIEnv.GetStaticObjectField (class_ref, LEFT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			static IntPtr LEFT_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='BubbleShader.ArrowPosition']/field[@name='RIGHT']"
			[Register ("RIGHT")]
			public static global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition Right {
				get {
					// Same pattern as Left: the RIGHT field ID is looked up once, and every read
					// gets the current Java object through a new local reference that the wrapper
					// takes over.
					if (RIGHT_jfieldId == IntPtr.Zero)
						RIGHT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RIGHT", "Lcom/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition;");
					return global::Java.Lang.Object.GetObject<global::Com.Github.Siyamed.Shapeimageview.Shader.BubbleShader.ArrowPosition> (JNIEnv.GetStaticObjectField (class_ref, RIGHT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			static IntPtr RIGHT_jfieldId;
		}
	}
}
