using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <java-name>com/pellavex/ucrop/callback/ImageBoundsChangeListener</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/ImageBoundsChangeListener", "", "Com.Pellavex.Ucrop.Callback.IImageBoundsChangeListenerInvoker")]
	public interface IImageBoundsChangeListener : global::Android.Runtime.IJavaObject {

		/// <java-name>onImageBoundsChange</java-name>
		[global::Android.Runtime.Register ("onImageBoundsChange", "(Landroid/graphics/RectF;)V", "GetOnImageBoundsChange_Landroid_graphics_RectF_Handler:Com.Pellavex.Ucrop.Callback.IImageBoundsChangeListenerInvoker, CropViewLibraryBinding")]
		void OnImageBoundsChange (global::Android.Graphics.RectF p0);

	}
}
