using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <java-name>com/pellavex/ucrop/callback/CropBoundsChangeListener</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/CropBoundsChangeListener", "", "Com.Pellavex.Ucrop.Callback.ICropBoundsChangeListenerInvoker")]
	public interface ICropBoundsChangeListener : global::Android.Runtime.IJavaObject {

		/// <java-name>onCropAspectRatioChanged</java-name>
		[global::Android.Runtime.Register ("onCropAspectRatioChanged", "(F)V", "GetOnCropAspectRatioChanged_FHandler:Com.Pellavex.Ucrop.Callback.ICropBoundsChangeListenerInvoker, CropViewLibraryBinding")]
		void OnCropAspectRatioChanged (float p0);

	}
}
