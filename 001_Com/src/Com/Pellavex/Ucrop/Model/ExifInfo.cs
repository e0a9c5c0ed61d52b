/*
 * Wraps a Java object that has no members bound here, so managed code can hold it, pass it back to
 * Java or use only what Java.Lang.Object itself offers.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Pellavex.Ucrop.Model {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.ucrop.model']/class[@name='ExifInfo']"
	[global::Android.Runtime.Register ("com/pellavex/ucrop/model/ExifInfo", DoNotGenerateAcw=true)]
	public partial class ExifInfo : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/pellavex/ucrop/model/ExifInfo", typeof (ExifInfo));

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
		/// This wraps a Java instance that already exists. With no public constructor, only this
		/// path or a subclass produces a peer.
		/// </summary>
		protected ExifInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
