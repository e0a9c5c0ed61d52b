/*
 * Exposes a Java class's build settings to managed code as C# constants, except the debug flag,
 * which is read from the Java class's static field through JNI on each access. One static
 * peer-members object, built from the Java class name and this managed type, serves the field
 * read, the class handle and the construction of new instances.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='APPLICATION_ID']"
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = "com.pellavex.ucrop";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = "debug";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public static bool Debug {
			get {
				// The part after the dot is the JNI type signature, and "Z" is the JNI signature
				// for boolean, which is why GetBooleanValue reads it.
				const string __id = "DEBUG.Z";

			try {
				// The value is not cached, so every access crosses into the loaded Java class.
				var __v = _members.StaticFields.GetBooleanValue (__id);
				return __v;
			} finally {
			}
		}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='FLAVOR']"
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = "";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[global::Android.Runtime.Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = "com.pellavex.ucrop";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='VERSION_CODE']"
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 22;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/field[@name='VERSION_NAME']"
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = "2.2.0-native";
		/// <summary>
		/// This object ties the managed type to its Java class name, so that field reads, class
		/// handles and constructor calls all resolve against that one Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/BuildConfig", typeof (BuildConfig));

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

		/// <summary>
		/// Wraps a Java object that already exists; transfer states whether this wrapper takes over
		/// the JNI reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.ucrop']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle may already be set at this point; returning here avoids creating a second
			// Java object.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Uses the runtime type of this object, not a fixed type, when starting creation. The
			// handle must be set from the new instance before FinishCreateInstance completes
			// construction.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
