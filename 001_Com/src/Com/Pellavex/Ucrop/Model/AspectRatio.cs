/*
 * Exposes a Java aspect-ratio object to managed code: the public constructor creates the Java
 * instance from a title and two floats, and the two properties read those floats back through JNI
 * calls. Every call goes through the shared _members table, which finds Java members by their
 * name-and-signature id strings. Instances that Java already holds are wrapped through the
 * internal handle constructor, which creates no new Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='AspectRatio']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/model/AspectRatio", DoNotGenerateAcw=true)]
	public sealed partial class AspectRatio : global::Java.Lang.Object {
		/// <summary>
		/// There is one table per class, keyed on the JNI class name. Each id string passed to it
		/// below must match the Java member's signature exactly, or the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/model/AspectRatio", typeof (AspectRatio));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal AspectRatio (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='AspectRatio']/constructor[@name='AspectRatio' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register (".ctor", "(Ljava/lang/String;FF)V", "")]
		public unsafe AspectRatio (string aspectRatioTitle, float aspectRatioX, float aspectRatioY) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/String;FF)V";

			// A non-zero handle means the peer is already bound to a Java object, so creating
			// another one here would leave two Java objects for one peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_aspectRatioTitle = JNIEnv.NewString (aspectRatioTitle);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_aspectRatioTitle);
				__args [1] = new JniArgumentValue (aspectRatioX);
				__args [2] = new JniArgumentValue (aspectRatioY);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The Java string made from the title is a local reference owned here, so it is
				// freed whether or not creation throws.
				JNIEnv.DeleteLocalRef (native_aspectRatioTitle);
			}
		}

		public unsafe float AspectRatioX {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='AspectRatio']/method[@name='getAspectRatioX' and count(parameter)=0]"
			[Register ("getAspectRatioX", "()F", "")]
			get {
				const string __id = "getAspectRatioX.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public unsafe float AspectRatioY {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='AspectRatio']/method[@name='getAspectRatioY' and count(parameter)=0]"
			[Register ("getAspectRatioY", "()F", "")]
			get {
				const string __id = "getAspectRatioY.()F";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
	}
}
