using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <java-name>com/pellavex/ucrop/callback/ImageAngleChangeListener</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/ImageAngleChangeListener", "", "Com.Pellavex.Ucrop.Callback.IImageAngleChangeListenerInvoker")]
	public interface IImageAngleChangeListener : global::Android.Runtime.IJavaObject {

		/// <java-name>onAngleChanged</java-name>
		[global::Android.Runtime.Register ("onAngleChanged", "(F)V", "GetOnAngleChanged_FHandler:Com.Pellavex.Ucrop.Callback.IImageAngleChangeListenerInvoker, CropViewLibraryBinding")]
		void OnAngleChanged (float p0);

	}
}
