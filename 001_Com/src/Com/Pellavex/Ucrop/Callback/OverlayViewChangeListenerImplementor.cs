/*
 * Turns calls on the Java overlay-view listener into .NET delegate invocations. The constructor
 * creates a Java peer for this managed object. When Java invokes one of the five listener methods,
 * the matching public delegate field is called with the stored sender and a new event-args object
 * that wraps the call's arguments. A method whose delegate field is null does nothing. The sender
 * given to the constructor is passed unchanged to every handler.
 */
using System;
using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.ucrop.callback']/interface[@name='OverlayViewChangeListener']"
    [global::Android.Runtime.Register("mono/com/pellavex/ucrop/callback/OverlayViewChangeListenerImplementor")]
    internal sealed class IOverlayViewChangeListenerImplementor : global::Java.Lang.Object, IOverlayViewChangeListener
    {
        /// <summary>
        /// The object handed to every handler as its sender argument; it is set once, in the
        /// constructor.
        /// </summary>
        object sender;

        /// <summary>
        /// The Java peer is built in two steps around the base constructor: the start call yields a
        /// local reference, and ownership of it passes to this wrapper. FinishCreateInstance then
        /// runs the Java no-argument constructor on that handle.
        /// </summary>
        public IOverlayViewChangeListenerImplementor(object sender) : base(global::Android.Runtime.JNIEnv.StartCreateInstance("mono/com/pellavex/ucrop/callback/OverlayViewChangeListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance(Handle, "()V");
            this.sender = sender;
        }

        public EventHandler<CropMoveEventArgs> OnCropMoveHandler;

        public void OnCropMove(global::Android.Graphics.RectF p0)
        {
            // Copying the field into a local before the null check means the delegate that gets
            // invoked is the same one that was tested, even if the field is cleared in between.
            var __h = OnCropMoveHandler;
            if (__h != null)
                __h(this.sender, new CropMoveEventArgs(p0));
        }

        public EventHandler<CropRectUpdatedEventArgs> OnCropRectUpdatedHandler;

        public void OnCropRectUpdated(global::Android.Graphics.RectF p0, bool p1)
        {
            var __h = OnCropRectUpdatedHandler;
            if (__h != null)
                __h(this.sender, new CropRectUpdatedEventArgs(p0, p1));
        }

        public EventHandler OnRotationChangedHandler;

        public void OnRotationChanged()
        {
            var __h = OnRotationChangedHandler;
            if (__h != null)
                __h(this.sender, new EventArgs());
        }

        public EventHandler<ScaleGestureOnCropAreaDetectedEventArgs> OnScaleGestureOnCropAreaDetectedHandler;

        public void OnScaleGestureOnCropAreaDetected(global::Android.Views.MotionEvent p0)
        {
            var __h = OnScaleGestureOnCropAreaDetectedHandler;
            if (__h != null)
                __h(this.sender, new ScaleGestureOnCropAreaDetectedEventArgs(p0));
        }

        public EventHandler<ZoomInAfterMoveEventArgs> OnZoomInAfterMoveHandler;

        public void OnZoomInAfterMove(float p0, float p1, float p2)
        {
            var __h = OnZoomInAfterMoveHandler;
            if (__h != null)
                __h(this.sender, new ZoomInAfterMoveEventArgs(p0, p1, p2));
        }

        internal static bool __IsEmpty(IOverlayViewChangeListenerImplementor value)
        {
            // True only when no handler is attached to any of the five callbacks.
            return value.OnCropMoveHandler == null && value.OnCropRectUpdatedHandler == null && value.OnRotationChangedHandler == null && value.OnScaleGestureOnCropAreaDetectedHandler == null && value.OnZoomInAfterMoveHandler == null;
        }
    }
}
