using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='Flip']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/model/Flip", DoNotGenerateAcw=true)]
	public sealed partial class Flip : global::Java.Lang.Enum {

		/// <summary>
		/// Each constant is read from the Java enum's static field. The runtime hands back the
		/// same peer for the same Java object, so the constants compare by reference.
		/// </summary>
		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='Flip']/field[@name='HORIZONALLY']"
		[Register ("HORIZONALLY")]
		public static global::Com.Pellavex.Ucrop.Model.Flip Horizonally {
			get {
				const string __id = "HORIZONALLY.Lcom/pellavex/ucrop/model/Flip;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.Flip> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='Flip']/field[@name='NONE']"
		[Register ("NONE")]
		public static global::Com.Pellavex.Ucrop.Model.Flip None {
			get {
				const string __id = "NONE.Lcom/pellavex/ucrop/model/Flip;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.Flip> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='Flip']/field[@name='VERTICALLY']"
		[Register ("VERTICALLY")]
		public static global::Com.Pellavex.Ucrop.Model.Flip Vertically {
			get {
				const string __id = "VERTICALLY.Lcom/pellavex/ucrop/model/Flip;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Ucrop.Model.Flip> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/model/Flip", typeof (Flip));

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

		internal Flip (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
