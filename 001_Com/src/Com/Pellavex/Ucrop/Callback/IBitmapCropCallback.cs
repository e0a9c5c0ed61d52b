using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <summary>
	/// <para>Listener for image cropping process</para>
	/// </summary>
	/// <java-name>com/pellavex/ucrop/callback/BitmapCropCallback</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/BitmapCropCallback", "", "Com.Pellavex.Ucrop.Callback.IBitmapCropCallbackInvoker")]
	public interface IBitmapCropCallback : global::Android.Runtime.IJavaObject {

		/// <summary>
		/// <para>Called when image cropped successfully.</para>
		/// </summary>
		/// <java-name>onBitmapCropped</java-name>
		[global::Android.Runtime.Register ("onBitmapCropped", "(Landroid/net/Uri;IIII)V", "GetOnBitmapCropped_Landroid_net_Uri_IIIIHandler:Com.Pellavex.Ucrop.Callback.IBitmapCropCallbackInvoker, CropViewLibraryBinding")]
		void OnBitmapCropped (global::Android.Net.Uri p0, int p1, int p2, int p3, int p4);

		/// <summary>
		/// <para>Called if cropping process failed.</para>
		/// </summary>
		/// <java-name>onCropFailure</java-name>
		[global::Android.Runtime.Register ("onCropFailure", "(Ljava/lang/Throwable;)V", "GetOnCropFailure_Ljava_lang_Throwable_Handler:Com.Pellavex.Ucrop.Callback.IBitmapCropCallbackInvoker, CropViewLibraryBinding")]
		void OnCropFailure (global::Java.Lang.Throwable p0);

	}
}
