using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
	/// <java-name>com/pellavex/ucrop/callback/OverlayViewChangeListener</java-name>
	[global::Android.Runtime.Register ("com/pellavex/ucrop/callback/OverlayViewChangeListener", "", "Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker")]
	public interface IOverlayViewChangeListener : global::Android.Runtime.IJavaObject {

		/// <java-name>onCropMove</java-name>
		[global::Android.Runtime.Register ("onCropMove", "(Landroid/graphics/RectF;)V", "GetOnCropMove_Landroid_graphics_RectF_Handler:Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker, CropViewLibraryBinding")]
		void OnCropMove (global::Android.Graphics.RectF p0);

		/// <java-name>onCropRectUpdated</java-name>
		[global::Android.Runtime.Register ("onCropRectUpdated", "(Landroid/graphics/RectF;Z)V", "GetOnCropRectUpdated_Landroid_graphics_RectF_ZHandler:Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker, CropViewLibraryBinding")]
		void OnCropRectUpdated (global::Android.Graphics.RectF p0, bool p1);

		/// <java-name>onRotationChanged</java-name>
		[global::Android.Runtime.Register ("onRotationChanged", "()V", "GetOnRotationChangedHandler:Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker, CropViewLibraryBinding")]
		void OnRotationChanged ();

		/// <java-name>onScaleGestureOnCropAreaDetected</java-name>
		[global::Android.Runtime.Register ("onScaleGestureOnCropAreaDetected", "(Landroid/view/MotionEvent;)V", "GetOnScaleGestureOnCropAreaDetected_Landroid_view_MotionEvent_Handler:Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker, CropViewLibraryBinding")]
		void OnScaleGestureOnCropAreaDetected (global::Android.Views.MotionEvent p0);

		/// <java-name>onZoomInAfterMove</java-name>
		[global::Android.Runtime.Register ("onZoomInAfterMove", "(FFF)V", "GetOnZoomInAfterMove_FFFHandler:Com.Pellavex.Ucrop.Callback.IOverlayViewChangeListenerInvoker, CropViewLibraryBinding")]
		void OnZoomInAfterMove (float p0, float p1, float p2);

	}
}
