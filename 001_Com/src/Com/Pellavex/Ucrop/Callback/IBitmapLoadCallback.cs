using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <summary>
	/// <para>Listener for image loading process</para>
	/// </summary>
	/// <java-name>com/pellavex/ucrop/callback/BitmapLoadCallback</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/BitmapLoadCallback", "", "Com.Pellavex.Ucrop.Callback.IBitmapLoadCallbackInvoker")]
	public interface IBitmapLoadCallback : global::Android.Runtime.IJavaObject {

		/// <java-name>onBitmapLoaded</java-name>
		[global::Android.Runtime.Register ("onBitmapLoaded", "(Landroid/graphics/Bitmap;Lcom/pellavex/ucrop/model/ExifInfo;Ljava/lang/String;Ljava/lang/String;)V", "GetOnBitmapLoaded_Landroid_graphics_Bitmap_Lcom_pellavex_ucrop_model_ExifInfo_Ljava_lang_String_Ljava_lang_String_Handler:Com.Pellavex.Ucrop.Callback.IBitmapLoadCallbackInvoker, CropViewLibraryBinding")]
		void OnBitmapLoaded (global::Android.Graphics.Bitmap p0, global::Com.Pellavex.Ucrop.Model.ExifInfo p1, string p2, string p3);

		/// <java-name>onFailure</java-name>
		[global::Android.Runtime.Register ("onFailure", "(Ljava/lang/Exception;)V", "GetOnFailure_Ljava_lang_Exception_Handler:Com.Pellavex.Ucrop.Callback.IBitmapLoadCallbackInvoker, CropViewLibraryBinding")]
		void OnFailure (global::Java.Lang.Exception p0);

	}
}
